/*
 * Extends the web control Style with four menu settings stored as strings.
 */
namespace Prisaza.Controls.Menues
{
	public class SlidingMenuStyle : System.Web.UI.WebControls.Style
	{
		/// <summary>
		/// Kept in plain fields, outside the base Style's ViewState; SlideDelay and
		/// SlideSmootheness stay null until set, RememberOpenGroup defaults to the text "true" and
		/// ClientAPIInclude to "Collapsed".
		/// </summary>
		private string _slideDelay;
		private string _slideSmootheness;
		private string _rememberOpenGroup = "true";
		private string _clientAPIInclude = "Collapsed";

		public SlidingMenuStyle() {}

		public string SlideDelay
		{
			get { return _slideDelay; }
			set { _slideDelay = value; }
		}

		public string SlideSmootheness
		{
			get { return _slideSmootheness; }
			set { _slideSmootheness = value; }
		}

		public string RememberOpenGroup
		{
			get { return _rememberOpenGroup; }
			set { _rememberOpenGroup = value; }
		}

		public string ClientAPIInclude
		{
			get { return _clientAPIInclude; }
			set { _clientAPIInclude = value; }
		}
	}
}
