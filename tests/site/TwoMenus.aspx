<%@ Page Language="C#" %>
<%@ Register TagPrefix="wm" Namespace="Prisaza.Controls.Menues" Assembly="Prisaza.SlidingMenu" %>
<script runat="server">
	void Page_Load(object sender, EventArgs e)
	{
		if (Request.QueryString["forget"] != null)
		{
			Menu1.SlidingMenuStyles.RememberOpenGroup = "false";
			Menu2.SlidingMenuStyles.RememberOpenGroup = "false";
		}
		if (Request.QueryString["plain"] == null) Menu2.GroupDataBound += Bound;
		if (!IsPostBack && Request.QueryString["unbound"] == null)
		{
			Menu2.DataSource = Request.QueryString["empty"] != null ? new string[0] : new string[] { "Products", "Services", "Contact" };
			Menu2.DataBind();
		}
	}

	void Bound(object sender, Prisaza.Controls.Menues.SlidingMenuGroupEventArgs e)
	{
		Raised.Text += e.GroupIndex + "=" + e.GroupHeader.DataItem + ";";
	}
</script>
<html>
<body>
<form runat="server">
<wm:SlidingMenu id="Menu1" runat="server">
	<AddManualGroup><GroupHeader>HeaderA</GroupHeader><GroupCanvas>CanvasA</GroupCanvas></AddManualGroup>
	<AddManualGroup><GroupHeader>HeaderB</GroupHeader><GroupCanvas>CanvasB</GroupCanvas></AddManualGroup>
</wm:SlidingMenu>
<wm:SlidingMenu id="Menu2" runat="server">
	<DataBound>
		<HeaderTemplate><%# Container.DataItem %></HeaderTemplate>
		<CanvasTemplate>All about <%# Container.DataItem %>.</CanvasTemplate>
	</DataBound>
</wm:SlidingMenu>
<p>Raised: <asp:Label id="Raised" runat="server" /></p>
</form>
</body>
</html>
