/*
 * Naming container for a group header template, carrying its data item and a GroupHeaderStyle kept
 * in ViewState under its own key.
 */
using System.ComponentModel;
using System.Web.UI;

namespace Prisaza.Controls.Menues
{
	[ToolboxItem(false)]
	public class HeaderTemplateContainer : Control, INamingContainer
	{
		private object _dataItem;

		public HeaderTemplateContainer(object dataItem) 
		{
			_dataItem = dataItem;
		}

		public object DataItem
		{
			get { return _dataItem; }
			set { _dataItem = value; }
		}

		public GroupHeaderStyle GroupHeaderStyles
		{
			get 
			{ 
				// Recreated whenever the stored entry is null, so this getter never returns null.
				if (this.ViewState["_groupHeaderStyles"] == null) 
				{ 
					this.ViewState["_groupHeaderStyles"] = new GroupHeaderStyle(); 
				} 
				return (GroupHeaderStyle) this.ViewState["_groupHeaderStyles"]; 
			}
			set {this.ViewState["_groupHeaderStyles"] = value;}
		}
	}
}
