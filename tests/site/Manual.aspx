<%@ Page Language="C#" %>
<%@ Register TagPrefix="wm" Namespace="Prisaza.Controls.Menues" Assembly="Prisaza.SlidingMenu" %>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		try { Before.Text = Menu1.Groups.Count.ToString(); }
		catch (Exception error) { Before.Text = error.Message; }
		if (Request.QueryString["open"] != null) Menu1.GroupToOpen = Request.QueryString["open"];
		if (Request.QueryString["bind"] != null) DataBind();
	}

	void Page_PreRenderComplete(object sender, EventArgs e)
	{
		foreach (Prisaza.Controls.Menues.SlidingMenuGroup group in Menu1.Groups)
			After.Text += group.GroupIndex + "=" + group.GroupHeader.UniqueID + ";";
	}
</script>
<html>
<body>
<form runat="server">
<wm:SlidingMenu id="Menu1" runat="server">
	<GroupHeaderStyle BorderColor="#3366cc" BackgroundColor="#eeeeee" />
	<AddManualGroup>
		<GroupHeaderStyle BackgroundColor="#ffcc00" />
		<GroupHeader>Header1</GroupHeader><GroupCanvas>Canvas1</GroupCanvas>
	</AddManualGroup>
	<AddManualGroup>
		<GroupHeaderStyle OpenThisGroupAtStartup="true" />
		<GroupHeader>Header2</GroupHeader><GroupCanvas>Canvas2</GroupCanvas>
	</AddManualGroup>
	<AddManualGroup><GroupHeader>
		<i>Header3</i>
	</GroupHeader><GroupCanvas>Canvas3</GroupCanvas></AddManualGroup>
</wm:SlidingMenu>
<wm:SlidingMenu id="Menu3" runat="server">
	<AddManualGroup><GroupHeader>Alone</GroupHeader><GroupCanvas>Lonely canvas</GroupCanvas></AddManualGroup>
</wm:SlidingMenu>
<p>Before: <asp:Label id="Before" runat="server" /></p>
<p>After: <asp:Label id="After" runat="server" /></p>
</form>
</body>
</html>
