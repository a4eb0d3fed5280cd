<script language="javascript">
// SlidingMenu: what the uplevel scripts share. The page declares, one entry per menu in one
// order, wm_3_n_GCs (the menu's element id), wm_3_GToOpen (header id of the open group),
// wm_3_slideDelay, wm_3_slideSmootheness, wm_3_GCBorderWidth, wm_3_rememberOpenGroup,
// wm_3_isSliding and wm_3_timer.

// The index of the menu that holds the element with the given id, or -1.
function wm_3_MenuIndex(elementId) {
	var el = document.getElementById(elementId);
	while (el) {
		for (var i = 0; i < wm_3_n_GCs.length; i++) {
			if (el.id == wm_3_n_GCs[i]) {
				return i;
			}
		}
		el = el.parentNode;
	}
	return -1;
}

// Sets the style size so that the element's outer size is width by height (null leaves one as
// it is), whichever box model the browser applies.
function wm_3_SetSize(el, width, height) {
	if (width != null) {
		el.style.width = width + 'px';
		el.style.width = Math.max(0, width - (el.offsetWidth - width)) + 'px';
	}
	if (height != null) {
		el.style.height = height + 'px';
		el.style.height = Math.max(0, height - (el.offsetHeight - height)) + 'px';
	}
}

// Lays out menu i: its groups are the elements of its div, in order, each a header followed by
// a canvas. Headers are stacked from the top; the height the headers leave is split between the
// canvas of openId, which keeps (steps - step) / steps of it, and the canvas of nextId, which
// gets the rest. Every other canvas is closed.
function wm_3_Layout(i, openId, nextId, step, steps) {
	var menu = document.getElementById(wm_3_n_GCs[i]);
	if (!menu) {
		return;
	}
	var groups = menu.children;
	var width = menu.clientWidth;
	var free = menu.clientHeight;
	for (var j = 0; j < groups.length; j++) {
		free -= groups[j].children[0].offsetHeight;
	}
	free = Math.max(0, free);
	var grown = Math.round(free * step / steps);
	var top = 0;
	for (var j = 0; j < groups.length; j++) {
		var header = groups[j].children[0];
		var canvas = groups[j].children[1];
		var height = 0;
		if (header.id == nextId) {
			height = grown;
		} else if (header.id == openId) {
			height = free - grown;
		}
		header.style.left = '0px';
		header.style.top = '0px';
		wm_3_SetSize(header, width, null);
		if (canvas) {
			canvas.style.left = '0px';
			canvas.style.top = header.offsetHeight + 'px';
			wm_3_SetSize(canvas, width, height);
		}
		groups[j].style.left = '0px';
		groups[j].style.top = top + 'px';
		wm_3_SetSize(groups[j], width, header.offsetHeight + height);
		top += header.offsetHeight + height;
	}
}

// Writes the open header ids of the menus that remember their open group into the hidden
// field that the server reads on postback, comma separated.
function wm_3_WriteSubmitFields() {
	var open = [];
	for (var i = 0; i < wm_3_n_GCs.length; i++) {
		if (wm_3_rememberOpenGroup[i] == true) {
			open.push(wm_3_GToOpen[i]);
		}
	}
	document.getElementById('wm_3_submitFields').value = open.join(',');
}
</script>
