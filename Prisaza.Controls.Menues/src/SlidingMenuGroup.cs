/*
 * Pairs a header control and a canvas control with the index of their group; all three can be
 * replaced after construction.
 */
namespace Prisaza.Controls.Menues
{
	public class SlidingMenuGroup
	{
		private int _index;
		private System.Web.UI.Control _header;
		private System.Web.UI.Control _canvas;

		public SlidingMenuGroup(int index, System.Web.UI.Control header, System.Web.UI.Control canvas)
		{
			_index	= index;
			_header	= header;
			_canvas	= canvas;
		}

		public int GroupIndex
		{
			get { return _index; }
			set { _index = value; }
		}

		public System.Web.UI.Control GroupHeader
		{
			get { return _header; }
			set { _header = value; }
		}

		public System.Web.UI.Control GroupCanvas
		{
			get { return _canvas; }
			set { _canvas = value; }
		}
	}
}
