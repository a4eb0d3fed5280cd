/*
 * Maps child tag names of a SlidingMenu to their types, compared case-insensitively. Data-bound
 * and manual groups become DataBound and AddManualGroup controls. The three style tags become
 * SlidingMenuStyle, GroupHeaderStyle and GroupCanvasStyle objects.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;

namespace Prisaza.Controls.Menues
{
	/// <summary>
	/// Summary description for SlidingmenuBuilder.
	/// </summary>

	public class SlidingMenuBuilder : ControlBuilder
	{
		public SlidingMenuBuilder()
		{

		}
		public override Type GetChildControlType( string tagName,IDictionary attributes )
		{
			if((string.Compare(tagName,"DataBound",true)==0))
				return typeof( DataBound );
			else if((string.Compare(tagName,"AddManualGroup",true)==0))
				return typeof( AddManualGroup );
			else if((string.Compare(tagName,"SlidingMenuStyle",true)==0))
				return typeof( SlidingMenuStyle );
			else if((string.Compare(tagName,"GroupHeaderStyle",true)==0))
				return typeof( GroupHeaderStyle );
			else if((string.Compare(tagName,"GroupCanvasStyle",true)==0))
				return typeof( GroupCanvasStyle );
			// Any other tag name yields null, so no type is mapped for it.
			return null;
		}
	}
}
