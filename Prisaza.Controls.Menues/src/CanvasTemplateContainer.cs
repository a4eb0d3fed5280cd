/*
 * Naming container for a group canvas template: it carries the bound data item and lazily creates
 * a GroupCanvasStyle kept in ViewState, so the styles round-trip with the page.
 */
using System.ComponentModel;
using System.Web.UI;

namespace Prisaza.Controls.Menues
{
	[ToolboxItem(false)]
	public class CanvasTemplateContainer : Control, INamingContainer
	{
		private object _dataItem;

		public CanvasTemplateContainer(object dataItem) 
		{
			_dataItem = dataItem;
		}

		public object DataItem
		{
			get { return _dataItem; }
			set { _dataItem = value; }
		}

		public GroupCanvasStyle GroupCanvasStyles
		{
			get 
			{ 
				// Created on first read, and again after null is assigned, so this getter never
				// returns null.
				if (this.ViewState["_groupCanvasStyles"] == null) 
				{ 
					this.ViewState["_groupCanvasStyles"] = new GroupCanvasStyle(); 
				} 
				return (GroupCanvasStyle) this.ViewState["_groupCanvasStyles"];
			}
			set {this.ViewState["_groupCanvasStyles"] = value;}
		}
	}
}
