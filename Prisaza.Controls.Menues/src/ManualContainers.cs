/*
 * Two plain naming-container controls whose inner markup becomes child controls, since
 * ParseChildren(false) stops it from being read as properties.
 */
namespace Prisaza.Controls.Menues
{
	using System.ComponentModel;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	
	[
	ToolboxItem(false),
	ParseChildren(false),
	ControlBuilder(typeof(ManualHeaderBuilder))
	]
	public class ManualHeader : System.Web.UI.Control, INamingContainer
	{
		public ManualHeader()
		{
		}
	}
	[
	ToolboxItem(false),
	ParseChildren(false)
	]
	public class ManualCanvas : System.Web.UI.Control, INamingContainer
	{
		public ManualCanvas()
		{
		}
	}
}
