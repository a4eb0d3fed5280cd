#!/usr/bin/env bash
# Serves a site folder that uses Prisaza.SlidingMenu on Mono's ASP.NET: fastcgi-mono-server4
# behind nginx, both on 127.0.0.1. Usage: bash example/serve.sh [site folder] [port]
# The site folder defaults to example/ and the port to 8080; fastcgi listens on the next port.
# Stopping this script (Ctrl-C or a signal) stops both servers.
set -eu
root=$(cd "$(dirname "$0")/.." && pwd)
site=$(cd "${1:-$root/example}" && pwd)
port=${2:-8080}
fcgi_port=$((port + 1))

dotnet build "$root/Prisaza.Controls.Menues/Prisaza.SlidingMenu.csproj" -nologo -v q -clp:NoSummary >&2
mkdir -p "$site/bin"
cp "$root"/Prisaza.Controls.Menues/bin/Debug/net48/*.dll "$site/bin/"

scratch=$(mktemp -d)
chmod 755 "$scratch"
# A fresh registry holds no licence key, so the control runs as freeware.
export MONO_REGISTRY_PATH="$scratch/registry" MONO_IOMAP=all
cat > "$scratch/nginx.conf" <<CONF
daemon off;
pid $scratch/nginx.pid;
error_log $scratch/nginx-error.log;
events {}
http {
	access_log off;
	client_body_temp_path $scratch/client_body;
	fastcgi_temp_path $scratch/fastcgi_temp;
	proxy_temp_path $scratch/proxy_temp;
	uwsgi_temp_path $scratch/uwsgi_temp;
	scgi_temp_path $scratch/scgi_temp;
	server {
		listen 127.0.0.1:$port;
		root $site;
		index Default.aspx;
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_index Default.aspx;
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_param PATH_INFO "";
			fastcgi_pass 127.0.0.1:$fcgi_port;
		}
	}
}
CONF

pids=()
stop() {
	kill "${pids[@]}" 2>/dev/null || true
	wait 2>/dev/null || true
	rm -rf "$scratch"
}
trap stop EXIT
trap 'exit 0' INT TERM

fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$fcgi_port \
	/printlog=false > "$scratch/fastcgi.log" 2>&1 &
pids+=($!)
nginx -e "$scratch/nginx-error.log" -p "$scratch" -c "$scratch/nginx.conf" &
pids+=($!)
echo "http://127.0.0.1:$port/"
wait -n
