/*
 * Holds the look and client script handlers of a group header as strings, plus a startup-open
 * flag, each paired with a flag raised whenever its setter runs. MergeWith lets explicitly
 * assigned values win and fills the rest from another instance, following the same scheme as
 * GroupCanvasStyle.
 */
using System;

namespace Prisaza.Controls.Menues
{
	[Serializable]
	public class GroupHeaderStyle
	{
		/// <summary>
		/// Defaults: border width "1", style "solid", color "#000000", height "25", aligned
		/// "center" and "middle"; the three handler strings start as null.
		/// </summary>
		private bool _openThisGroupAtStartup = false;
		private string _backgroundColor = "";
		private string _backgroundImage = "";
		private string _borderWidth = "1";
		private string _borderStyle = "solid";
		private string _borderColor = "#000000";
		private string _height = "25";
		private string _horisontalAlign = "center";
		private string _verticalAlign = "middle";
		private string _onMouseOver = null;
		private string _onMouseOut = null;
		private string _onClickOverride = null;

		/// <summary>
		/// Raised by each setter regardless of the value assigned, including false or a string
		/// equal to the default.
		/// </summary>
		private bool _openThisGroupAtStartupChanged = false;
		private bool _backgroundColorChanged = false;
		private bool _backgroundImageChanged = false;
		private bool _borderWidthChanged = false;
		private bool _borderStyleChanged = false;
		private bool _borderColorChanged = false;
		private bool _heightChanged = false;
		private bool _horisontalAlignChanged = false;
		private bool _verticalAlignChanged = false;
		private bool _onMouseOverChanged = false;
		private bool _onMouseOutChanged = false;
		private bool _onClickOverrideChanged = false;

		public GroupHeaderStyle() {}

		public bool OpenThisGroupAtStartup
		{
			get { return _openThisGroupAtStartup; }
			set 
			{ 
				_openThisGroupAtStartup = value;
				_openThisGroupAtStartupChanged = true;
			}
		}

		public string BackgroundColor
		{
			get { return _backgroundColor; }
			set 
			{ 
				_backgroundColor = value;
				_backgroundColorChanged = true;
			}
		}

		public string BackgroundImage
		{
			get { return _backgroundImage; }
			set 
			{ 
				_backgroundImage = value;
				_backgroundImageChanged = true;
			}
		}

		public string BorderWidth
		{
			get { return _borderWidth; }
			set 
			{ 
				_borderWidth = value;
				_borderWidthChanged = true;
			}
		}

		public string BorderStyle
		{
			get { return _borderStyle; }
			set 
			{ 
				_borderStyle = value;
				_borderStyleChanged = true;
			}
		}

		public string BorderColor
		{
			get { return _borderColor; }
			set 
			{ 
				_borderColor = value;
				_borderColorChanged = true;
			}
		}

		public string Height
		{
			get { return _height; }
			set 
			{ 
				_height = value;
				_heightChanged = true;
			}
		}

		public string HorisontalAlign
		{
			get { return _horisontalAlign; }
			set 
			{ 
				_horisontalAlign = value;
				_horisontalAlignChanged = true;
			}
		}

		public string VerticalAlign
		{
			get { return _verticalAlign; }
			set 
			{ 
				_verticalAlign = value;
				_verticalAlignChanged = true;
			}
		}

		public string OnMouseOver
		{
			get { return _onMouseOver; }
			set 
			{ 
				_onMouseOver = value;
				_onMouseOverChanged = true;
			}
		}

		public string OnMouseOut
		{
			get { return _onMouseOut; }
			set 
			{ 
				_onMouseOut = value;
				_onMouseOutChanged = true;
			}
		}

		public string OnClickOverride
		{
			get { return _onClickOverride; }
			set 
			{ 
				_onClickOverride = value;
				_onClickOverrideChanged = true;
			}
		}

		/// <summary>
		/// Copies from ghs each setting whose flag is still false, going through the setters, so
		/// those flags become true and a repeat merge copies nothing. Example: BorderWidth set to
		/// "2" here keeps "2", while Height never set here takes ghs.Height. A null ghs throws
		/// NullReferenceException at the first unset setting.
		/// </summary>
		public void MergeWith(GroupHeaderStyle ghs)
		{
			if (!this._backgroundColorChanged) {this.BackgroundColor = ghs.BackgroundColor;}
			if (!this._backgroundImageChanged) {this.BackgroundImage = ghs.BackgroundImage;}
			if (!this._borderColorChanged) {this.BorderColor = ghs.BorderColor;}
			if (!this._borderStyleChanged) {this.BorderStyle = ghs.BorderStyle;}
			if (!this._borderWidthChanged) {this.BorderWidth = ghs.BorderWidth;}
			if (!this._heightChanged) {this.Height = ghs.Height;}
			if (!this._horisontalAlignChanged) {this.HorisontalAlign = ghs.HorisontalAlign;}
			if (!this._verticalAlignChanged) {this.VerticalAlign = ghs.VerticalAlign;}
			if (!this._onMouseOverChanged) {this.OnMouseOver = ghs.OnMouseOver;}
			if (!this._onMouseOutChanged) {this.OnMouseOut = ghs.OnMouseOut;}
			if (!this._onClickOverrideChanged) {this.OnClickOverride = ghs.OnClickOverride;}
		}
	}
}
