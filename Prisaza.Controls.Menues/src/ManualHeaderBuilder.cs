/*
 * A control builder that makes the page parser drop whitespace-only literal text from the content
 * of the controls that use it.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Prisaza.Controls.Menues
{
	/// <summary>
	/// Summary description for ManualHeaderBuilder.
	/// </summary>

	public class ManualHeaderBuilder : ControlBuilder
	{
		public ManualHeaderBuilder()
		{

		}
		public override bool AllowWhitespaceLiterals()
		{
			return false;
		}
	}
}
