<%@ Page Language="C#" %>
<%@ Register TagPrefix="wm" Namespace="Prisaza.Controls.Menues" Assembly="Prisaza.SlidingMenu" %>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		Menu1.SlidingMenuStyles.ClientAPIInclude = Request.QueryString["mode"];
	}
</script>
<html>
<body>
<form runat="server">
<wm:SlidingMenu id="Menu1" runat="server">
	<AddManualGroup><GroupHeader>Header1</GroupHeader><GroupCanvas>Canvas1</GroupCanvas></AddManualGroup>
	<AddManualGroup>
		<GroupHeaderStyle OpenThisGroupAtStartup="true" />
		<GroupHeader>Header2</GroupHeader><GroupCanvas>Canvas2</GroupCanvas>
	</AddManualGroup>
	<AddManualGroup><GroupHeader>Header3</GroupHeader><GroupCanvas>Canvas3</GroupCanvas></AddManualGroup>
</wm:SlidingMenu>
</form>
<pre id="log"></pre>
<script>
	// Logs each canvas height and the open group, slides to the first real group, and logs again.
	function state() {
		var groups = document.getElementById('Menu1').children, heights = [];
		for (var i = 0; i < groups.length; i++) heights.push(groups[i].children[1].offsetHeight);
		return heights.join(',') + ' ' + wm_3_GToOpen[0] + ' ' + document.getElementById('wm_3_submitFields').value;
	}
	window.onload = function () {
		var log = document.getElementById('log');
		log.textContent = 'start ' + state();
		wm_3_StartSlide('wm_GH_Menu1$ctl00$ctl00');
		setTimeout(function () { log.textContent += '\nend ' + state(); }, 2000);
	};
</script>
</body>
</html>
