/*
 * Defines the group event signature and its arguments: a zero-based group index and the group's
 * header and canvas template containers. DataBound raises this event for each data item before
 * data-binding those containers, so a handler can still change them.
 */
using System;

namespace Prisaza.Controls.Menues
{

	#region Groupevents
	
	public delegate void SlidingMenuGroupEventHandler(object sender, SlidingMenuGroupEventArgs e); 

	//sent by eventhanlder always
	public class SlidingMenuGroupEventArgs : System.EventArgs 
	{ 
		//MEMBERS
		private int _index;
		private HeaderTemplateContainer _header;
		private CanvasTemplateContainer _canvas;

		public SlidingMenuGroupEventArgs(int index, HeaderTemplateContainer header, CanvasTemplateContainer canvas)
		{
			this._index = index;
			this._header = header;
			this._canvas = canvas;
		}
		public int GroupIndex
		{
			get{return this._index;}
			set{this._index = value;}
		}
		public HeaderTemplateContainer GroupHeader
		{
			get{return this._header;}
			set{this._header = value;}
		}
		public CanvasTemplateContainer GroupCanvas
		{
			get{return this._canvas;}
			set{this._canvas = value;}
		}
	}
	#endregion
}
