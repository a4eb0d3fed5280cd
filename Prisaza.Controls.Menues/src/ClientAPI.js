<script language="javascript">
/*
SlidingMenu client API: what a page's own script may call, for example from a header's
GroupHeaderStyle OnClickOverride.
*/
//##STARTDEBUG##
function wm_3_Debug(message) {
	if (window.console) {
		window.console.log('SlidingMenu: ' + message);
	}
}
//##ENDDEBUG##

// Opens the group whose header has the given id, as a click on that header does.
function wm_3_OpenGroup(headerId) {
	//##DEBUG##wm_3_Debug('opening ' + headerId + ', open now: ' + wm_3_GToOpen[wm_3_MenuIndex(headerId)]);
	wm_3_StartSlide(headerId);
}

// Returns the header id of the open group of the menu with the given id, or null.
function wm_3_GetOpenGroup(menuId) {
	for (var i = 0; i < wm_3_n_GCs.length; i++) {
		if (wm_3_n_GCs[i] == menuId) {
			return wm_3_GToOpen[i];
		}
	}
	//##DEBUG##wm_3_Debug('no menu ' + menuId);
	return null;
}
</script>
