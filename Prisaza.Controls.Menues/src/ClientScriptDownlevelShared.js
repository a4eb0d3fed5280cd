<script language="javascript">
// SlidingMenu downlevel: a header link posts the page with the clicked header id. The loader
// cuts every comment and joins the lines, so each statement ends with a semicolon.

// The field keeps the open header ids of the page's menus; the clicked id follows a '.', or
// stands alone when the list is empty.
function wm_3_SlideSubmit(headerId) {
	var field = document.getElementById('wm_3_submitFields');
	if (field.value == '') {
		field.value = headerId;
	} else {
		field.value = field.value + '.' + headerId;
	}
	field.form.submit();
}
</script>
