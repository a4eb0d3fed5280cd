/*
 * Holds the background and scrollbar settings of a group canvas as strings, each paired with a
 * flag recording whether it was ever assigned. MergeWith fills in only the unassigned settings
 * from another instance, so explicitly set values take precedence over inherited ones. Instances
 * are serializable so they can be held in ViewState, as CanvasTemplateContainer does.
 */
using System;

namespace Prisaza.Controls.Menues
{	
	/// <summary>
	/// Serializable lets the view state formatter persist instances together with their change
	/// flags, so precedence is kept across postbacks.
	/// </summary>
	[Serializable]
	public class GroupCanvasStyle
	{
		/// <summary>
		/// Defaults used until a value is set or merged: empty background, horizontal scrollbar
		/// "hidden", vertical "auto", and null for every scrollbar color.
		/// </summary>
		private string _backgroundColor = "";
		private string _backgroundImage = "";
		private string _horisontalScrollbar = "hidden";
		private string _verticalScrollbar = "auto";
		private string _scrollbar3dlightColor = null;
		private string _scrollbarArrowColor = null;
		private string _scrollbarBaseColor = null;
		private string _scrollbarDarkshadowColor = null;
		private string _scrollbarFaceColor = null;
		private string _scrollbarHighlightColor = null;
		private string _scrollbarShadowColor = null;
		private string _scrollbarTrackColor = null;

		/// <summary>
		/// One flag per setting, raised by its setter even when the assigned value equals the
		/// default; MergeWith reads these flags, not the values, to decide what to overwrite.
		/// </summary>
		private bool _backgroundColorChanged = false;
		private bool _backgroundImageChanged = false;
		private bool _horisontalScrollbarChanged = false;
		private bool _verticalScrollbarChanged = false;
		private bool _scrollbar3dlightColorChanged = false;
		private bool _scrollbarArrowColorChanged = false;
		private bool _scrollbarBaseColorChanged = false;
		private bool _scrollbarDarkshadowColorChanged = false;
		private bool _scrollbarFaceColorChanged = false;
		private bool _scrollbarHighlightColorChanged = false;
		private bool _scrollbarShadowColorChanged = false;
		private bool _scrollbarTrackColorChanged = false;

		public GroupCanvasStyle() {}

		public string BackgroundColor
		{
			get { return _backgroundColor; }
			set 
			{ 
				_backgroundColor = value;
				_backgroundColorChanged = true;
			}
		}

		public string BackGroundImage
		{
			get { return _backgroundImage; }
			set 
			{ 
				_backgroundImage = value;
				_backgroundImageChanged = true;

			}
		}

		public string HorisontalScrollbar
		{
			get { return _horisontalScrollbar; }
			set 
			{ 
				_horisontalScrollbar = value;
				_horisontalScrollbarChanged = true;
			}
		}

		public string VerticalScrollbar
		{
			get { return _verticalScrollbar; }
			set 
			{ 
				_verticalScrollbar = value;
				_verticalScrollbarChanged = true;
			}
		}

		public string Scrollbar3dlightColor
		{
			get { return _scrollbar3dlightColor; }
			set 
			{ 
				_scrollbar3dlightColor = value;
				_scrollbar3dlightColorChanged = true;
			}
		}

		public string ScrollbarArrowColor
		{
			get { return _scrollbarArrowColor; }
			set 
			{ 
				_scrollbarArrowColor = value;
				_scrollbarArrowColorChanged = true;
			}
		}

		public string ScrollbarBaseColor
		{
			get { return _scrollbarBaseColor; }
			set 
			{ 
				_scrollbarBaseColor = value;
				_scrollbarBaseColorChanged = true;
			}
		}

		public string ScrollbarDarkshadowColor
		{
			get { return _scrollbarDarkshadowColor; }
			set 
			{ 
				_scrollbarDarkshadowColor = value;
				_scrollbarDarkshadowColorChanged = true;
			}
		}

		public string ScrollbarFaceColor
		{
			get { return _scrollbarFaceColor; }
			set 
			{ 
				_scrollbarFaceColor = value;
				_scrollbarFaceColorChanged = true;
			}
		}

		public string ScrollbarHighlightColor
		{
			get { return _scrollbarHighlightColor; }
			set 
			{ 
				_scrollbarHighlightColor = value;
				_scrollbarHighlightColorChanged = true;
			}
		}

		public string ScrollbarShadowColor
		{
			get { return _scrollbarShadowColor; }
			set 
			{ 
				_scrollbarShadowColor = value;
				_scrollbarShadowColorChanged = true;
			}
		}

		public string ScrollbarTrackColor
		{
			get { return _scrollbarTrackColor; }
			set 
			{ 
				_scrollbarTrackColor = value;
				_scrollbarTrackColorChanged = true;
			}
		}

		/// <summary>
		/// Copies each setting from gcs whose flag here is still false. The copy goes through the
		/// setters, so every flag is true afterwards and a second MergeWith changes nothing.
		/// Example: BackgroundColor set to "red" here and "blue" in gcs stays "red";
		/// VerticalScrollbar never set here and "scroll" in gcs becomes "scroll". gcs is read only
		/// where a flag is false, so a null gcs throws NullReferenceException unless all twelve
		/// flags are already set.
		/// </summary>
		public void MergeWith(GroupCanvasStyle gcs)
		{
			if (!this._backgroundColorChanged) {this.BackgroundColor = gcs.BackgroundColor;}
			if (!this._backgroundImageChanged) {this.BackGroundImage = gcs.BackGroundImage;}
			if (!this._horisontalScrollbarChanged) {this.HorisontalScrollbar = gcs.HorisontalScrollbar;}
			if (!this._verticalScrollbarChanged) {this.VerticalScrollbar = gcs.VerticalScrollbar;}
			if (!this._scrollbar3dlightColorChanged) {this.Scrollbar3dlightColor = gcs.Scrollbar3dlightColor;}
			if (!this._scrollbarArrowColorChanged) {this.ScrollbarArrowColor = gcs.ScrollbarArrowColor;}
			if (!this._scrollbarBaseColorChanged) {this.ScrollbarBaseColor = gcs.ScrollbarBaseColor;}
			if (!this._scrollbarDarkshadowColorChanged) {this.ScrollbarDarkshadowColor = gcs.ScrollbarDarkshadowColor;}
			if (!this._scrollbarFaceColorChanged) {this.ScrollbarFaceColor = gcs.ScrollbarFaceColor;}
			if (!this._scrollbarHighlightColorChanged) {this.ScrollbarHighlightColor = gcs.ScrollbarHighlightColor;}
			if (!this._scrollbarShadowColorChanged) {this.ScrollbarShadowColor = gcs.ScrollbarShadowColor;}
			if (!this._scrollbarTrackColorChanged) {this.ScrollbarTrackColor = gcs.ScrollbarTrackColor;}
		}
	}
}
