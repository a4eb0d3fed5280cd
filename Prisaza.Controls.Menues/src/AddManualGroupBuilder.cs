/*
 * Maps child tag names inside an AddManualGroup, compared case-insensitively, to the header,
 * canvas and style types that AddManualGroup.AddParsedSubObject later sorts.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;

namespace Prisaza.Controls.Menues
{
	/// <summary>
	/// Summary description for AddManualGroupBuilder.
	/// </summary>

	public class AddManualGroupBuilder : ControlBuilder
	{
		public AddManualGroupBuilder()
		{
		}
		public override Type GetChildControlType( string tagName,IDictionary attributes )
		{
			if((string.Compare(tagName,"GroupHeader",true)==0))
				return typeof( ManualHeader );
			else if((string.Compare(tagName,"GroupCanvas",true)==0))
				return typeof( ManualCanvas );
			else if((string.Compare(tagName,"GroupHeaderStyle",true)==0))
				return typeof( GroupHeaderStyle );
			else if((string.Compare(tagName,"GroupCanvasStyle",true)==0))
				return typeof( GroupCanvasStyle );
			// Any other tag name yields null, so no type is mapped for it.
			return null;
		}
	}
}
