<%@ Page Language="C#" %>
<%@ Register TagPrefix="wm" Namespace="Prisaza.Controls.Menues" Assembly="Prisaza.SlidingMenu" %>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		if (!IsPostBack)
		{
			Menu2.DataSource = new string[] { "Products", "Services", "Contact" };
			Menu2.DataBind();
		}
	}
</script>
<html>
<head><title>SlidingMenu example</title></head>
<body>
<form id="Form1" runat="server">
<table><tr><td valign="top">
<wm:SlidingMenu id="Menu1" runat="server">
	<SlidingMenuStyle BorderColor="#3366cc" />
	<GroupHeaderStyle BorderColor="#3366cc" />
	<GroupCanvasStyle />
	<AddManualGroup>
		<GroupHeaderStyle />
		<GroupCanvasStyle />
		<GroupHeader>Header1</GroupHeader>
		<GroupCanvas>Canvas1</GroupCanvas>
	</AddManualGroup>
	<AddManualGroup>
		<GroupHeaderStyle OpenThisGroupAtStartup="true" />
		<GroupCanvasStyle />
		<GroupHeader>Header2</GroupHeader>
		<GroupCanvas>Canvas2</GroupCanvas>
	</AddManualGroup>
	<AddManualGroup>
		<GroupHeaderStyle />
		<GroupCanvasStyle />
		<GroupHeader>Header3</GroupHeader>
		<GroupCanvas>Canvas3</GroupCanvas>
	</AddManualGroup>
</wm:SlidingMenu>
</td><td valign="top">
<wm:SlidingMenu id="Menu2" runat="server">
	<SlidingMenuStyle BorderColor="#cc6633" />
	<GroupHeaderStyle BorderColor="#cc6633" BackgroundColor="#ffeecc" />
	<DataBound>
		<HeaderTemplate><%# Container.DataItem %></HeaderTemplate>
		<CanvasTemplate>All about <%# Container.DataItem %>.</CanvasTemplate>
	</DataBound>
</wm:SlidingMenu>
</td></tr></table>
</form>
</body>
</html>
