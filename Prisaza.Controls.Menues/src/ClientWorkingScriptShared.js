<script language="javascript">
// SlidingMenu uplevel slide. The loader cuts every comment and joins the lines, so each
// statement ends with a semicolon.

// Opens the group whose header has the given id: the open canvas shrinks while this one grows,
// in wm_3_slideSmootheness steps, one every wm_3_slideDelay ms.
function wm_3_StartSlide(headerId) {
	var i = wm_3_MenuIndex(headerId);
	if (i < 0 || wm_3_isSliding[i] == true || wm_3_GToOpen[i] == headerId) {
		return;
	}
	var openId = wm_3_GToOpen[i];
	var steps = parseInt(wm_3_slideSmootheness[i], 10);
	if (!(steps > 0)) {
		steps = 1;
	}
	var step = 0;
	wm_3_isSliding[i] = true;
	wm_3_timer[i] = window.setInterval(function () {
		step++;
		wm_3_Layout(i, openId, headerId, step, steps);
		if (step >= steps) {
			window.clearInterval(wm_3_timer[i]);
			wm_3_timer[i] = null;
			wm_3_GToOpen[i] = headerId;
			wm_3_isSliding[i] = false;
			wm_3_WriteSubmitFields();
		}
	}, parseInt(wm_3_slideDelay[i], 10));
}
</script>
