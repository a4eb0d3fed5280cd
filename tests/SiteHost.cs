/*
 * Starts the site server once per test collection and lets tests fetch pages, post forms back and
 * read a page's DOM after its scripts ran. The constructor finds the repository root, picks a
 * port, launches the serve script and polls until a page answers. Get and PostBack both go through
 * Send, and Dispose stops the script's process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

// Serves the test pages in tests/site through example/serve.sh (fastcgi-mono-server4 behind
// nginx) on a free loopback port, and stops it when the tests end.
public class SiteHost : IDisposable
{
    /// <summary>
    /// Sent as the User-Agent when a request asks for uplevel rendering, and given to Chromium so
    /// that its pages are served the same way.
    /// </summary>
    public const string Uplevel = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";
    readonly Process server;
    readonly string url;

    public SiteHost()
    {
        string root = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "example/serve.sh"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
        int port = FreePort();
        var start = new ProcessStartInfo("bash", "example/serve.sh tests/site " + port);
        start.WorkingDirectory = root;
        start.UseShellExecute = false;
        start.RedirectStandardOutput = true;
        server = Process.Start(start);
        // The script's first line of output becomes the base URL. Paths are appended to it
        // directly, so it must end with a separator.
        url = server.StandardOutput.ReadLine();
        Stopwatch waited = Stopwatch.StartNew();
        while (true)
        {
            // Polls every half second and swallows failures until 180 seconds have passed or the
            // script has exited; then the last failure is rethrown.
            try { Get("Scripts.aspx", false); return; }
            catch (Exception) { if (waited.Elapsed.TotalSeconds > 180 || server.HasExited) throw; }
            System.Threading.Thread.Sleep(500);
        }
    }

    static int FreePort()
    {
        while (true)
        {
            // Port 0 lets the OS choose a free port. The port above it must also bind, or the loop
            // picks again.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var next = new TcpListener(IPAddress.Loopback, port + 1);
            try { next.Start(); }
            catch (SocketException) { continue; }
            next.Stop();
            return port;
        }
    }

    public void Dispose()
    {
        Process.Start("kill", server.Id.ToString()).WaitForExit();
        server.WaitForExit();
    }

    public string Get(string path, bool uplevel)
    {
        return Send(path, uplevel, null);
    }

    // Posts the page back as its form would, with the given wm_3_submitFields.
    public string PostBack(string path, bool uplevel, string page, string submitFields)
    {
        var form = new StringBuilder();
        // Only hidden inputs written with name, id and value in that order are posted. Each value
        // is HTML-decoded, then URL-encoded, except that wm_3_submitFields is replaced by the
        // given text. For example, name="a" value="x&amp;y" becomes a=x%26y&.
        foreach (Match m in Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
        {
            string value = m.Groups[1].Value == "wm_3_submitFields" ? submitFields : HttpUtility.HtmlDecode(m.Groups[2].Value);
            form.Append(m.Groups[1].Value + "=" + HttpUtility.UrlEncode(value) + "&");
        }
        return Send(path, uplevel, form.ToString());
    }

    string Send(string path, bool uplevel, string form)
    {
        var request = (HttpWebRequest)WebRequest.Create(url + path);
        if (uplevel) request.UserAgent = Uplevel;
        if (form != null)
        {
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            byte[] body = Encoding.UTF8.GetBytes(form);
            using (Stream s = request.GetRequestStream()) s.Write(body, 0, body.Length);
        }
        try
        {
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream())) return reader.ReadToEnd();
        }
        catch (WebException e) when (e.Response != null)
        {
            throw new Exception(new StreamReader(e.Response.GetResponseStream()).ReadToEnd(), e);
        }
    }

    // The page's DOM after its scripts ran, in headless Chromium reporting MSIE 6.
    public string DumpDom(string path)
    {
        string profile = Path.Combine(Path.GetTempPath(), "chromium-" + Guid.NewGuid().ToString("N"));
        // Each run gets its own profile folder, deleted afterwards. The virtual time budget lets
        // page timers run for up to 5000 ms of virtual time before the DOM is printed.
        var start = new ProcessStartInfo("chromium", "--headless --no-sandbox --disable-gpu --no-first-run"
            + " --disable-background-networking --disable-component-update --disable-sync"
            + " --user-data-dir=" + profile + " --user-agent=\"" + Uplevel + "\""
            + " --virtual-time-budget=5000 --dump-dom " + url + path);
        start.UseShellExecute = false;
        start.RedirectStandardOutput = true;
        start.RedirectStandardError = true;
        using (Process chromium = Process.Start(start))
        {
            // Standard error is read and thrown away so that a full error pipe cannot stall
            // Chromium while standard output is read to its end.
            chromium.ErrorDataReceived += delegate { };
            chromium.BeginErrorReadLine();
            string dom = chromium.StandardOutput.ReadToEnd();
            chromium.WaitForExit();
            Directory.Delete(profile, true);
            return dom;
        }
    }
}

/// <summary>
/// Binds SiteHost to the "site" collection. xUnit creates one instance, passes it to each test
/// class in the collection and disposes it after the last test.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<SiteHost> { }
