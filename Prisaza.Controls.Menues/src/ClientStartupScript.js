<script language="javascript">
// SlidingMenu startup: uplevel pages declare wm_3_n_GCs and get every menu laid out with the
// group of wm_3_GToOpen open; downlevel pages declare only wm_3_GToOpen. Both write the open
// header ids into the hidden field that the server reads on postback.
if (typeof wm_3_n_GCs != 'undefined') {
	for (var wm_3_i = 0; wm_3_i < wm_3_n_GCs.length; wm_3_i++) {
		wm_3_Layout(wm_3_i, wm_3_GToOpen[wm_3_i], null, 0, 1);
	}
	wm_3_WriteSubmitFields();
} else if (typeof wm_3_GToOpen != 'undefined') {
	document.getElementById('wm_3_submitFields').value = wm_3_GToOpen.join(',');
}
</script>
