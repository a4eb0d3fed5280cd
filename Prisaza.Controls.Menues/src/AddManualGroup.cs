/*
 * Renders one hand-written group of a SlidingMenu. The page parser, steered by
 * AddManualGroupBuilder, passes header, canvas and style children to AddParsedSubObject. Header
 * and canvas join the control tree and are remembered. Style objects only replace the style
 * properties. At render time the group merges its styles with those of the parent SlidingMenu,
 * which the code casts without a check, and builds CSS strings. It then writes absolutely
 * positioned divs for uplevel browsers, or table rows for downlevel ones.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;

namespace Prisaza.Controls.Menues
{
	/// <summary>
	/// Summary description for AddManualGroup.
	/// </summary>
	[ParseChildren(false)]
	[ToolboxItem(false)]
	[ControlBuilder( typeof(AddManualGroupBuilder) )]
	
	public class AddManualGroup : WebControl, INamingContainer
	{
		/// <summary>
		/// Both style fields are created lazily in their getters, so the style properties never
		/// return null, even when no style tag was parsed or null was assigned.
		/// </summary>
		private GroupHeaderStyle _groupHeaderStyles;
		private GroupCanvasStyle _groupCanvasStyles;
		/// <summary>
		/// Render reads UniqueID from both GroupHeader and GroupCanvas, so the group markup is
		/// expected to supply both a header tag and a canvas tag.
		/// </summary>
		private Control _groupHeader;
		private Control _groupCanvas;
		private int _groupIndex;


		public AddManualGroup()
		{
		}

		public GroupHeaderStyle GroupHeaderStyles
		{
			get
			{
				if(_groupHeaderStyles==null)
					_groupHeaderStyles = new GroupHeaderStyle();
				return _groupHeaderStyles;
			}
			set{_groupHeaderStyles=value;}
		}
		public GroupCanvasStyle GroupCanvasStyles
		{
			get
			{
				if(_groupCanvasStyles==null)
					_groupCanvasStyles = new GroupCanvasStyle();
				return _groupCanvasStyles;
			}
			set{_groupCanvasStyles=value;}
		}
		public Control GroupHeader
		{
			get{return _groupHeader;}
			set{_groupHeader=value;}
		}
		public Control GroupCanvas
		{
			get{return _groupCanvas;}
			set{_groupCanvas=value;}
		}
		public int GroupIndex
		{
			get{return _groupIndex;}
			set{_groupIndex=value;}
		}
		
		
		/// <summary>
		/// Header and canvas are added to Controls so they get UniqueIDs and render in the tree.
		/// Any other parsed object, such as literal text, is dropped.
		/// </summary>
		protected override void AddParsedSubObject(Object obj)
		{
			if(obj is ManualHeader)
			{
				this.Controls.Add((Control)obj);
				this.GroupHeader = (Control)obj;
			}
			else if(obj is ManualCanvas)
			{
				this.Controls.Add((Control)obj);
				this.GroupCanvas = (Control)obj;
			}
			else if(obj is GroupHeaderStyle)
			{
				// A parsed style object replaces the whole property, so a second style tag of the
				// same kind overrides the first.
				this.GroupHeaderStyles = (GroupHeaderStyle)obj;
			}
			else if(obj is GroupCanvasStyle)
			{
				this.GroupCanvasStyles = (GroupCanvasStyle)obj;
			}
		}

		/// <summary>
		/// The base tag is never rendered; this method writes all of the group's markup itself.
		/// </summary>
		protected override void Render(HtmlTextWriter output)
		{
			#region render group header
			//render GroupHeaderStyles into something useful
			
			//merge the header styles with the global setting
			this.GroupHeaderStyles.MergeWith(((SlidingMenu)this.Parent).GroupHeaderStyles);

			//split the styles into two string that we can work with.
			string sHeader;
			string sCanvas;

			// The uplevel header CSS is built by hand so the values here override default
			// attributes. With BackgroundImage "a.gif" it reads
			// "position:absolute;cursor:hand;overflow-y:hidden;overflow-x:hidden;background:url('a.gif');border-style:…;height:…".
			// Without an image, the background color is used instead.
			System.Text.StringBuilder sb = new System.Text.StringBuilder("");
			//override the position attr
			sb.Append("position:absolute;");
			sb.Append("cursor:hand;");
			sb.Append("overflow-y:hidden;");
			sb.Append("overflow-x:hidden;");
			//we need to specify background by hand to be able to overrude  
			//the default "background-color" or background="" attributes
			sb.Append("background:");
			// A non-empty background image always wins over the background color.
			if(GroupHeaderStyles.BackgroundImage!=String.Empty)
				sb.Append("url('" + GroupHeaderStyles.BackgroundImage + "')");
			else
				sb.Append(GroupHeaderStyles.BackgroundColor);
			//and the borders
			sb.Append(";border-style:");
			sb.Append(GroupHeaderStyles.BorderStyle);
			sb.Append(";border-width:");
			sb.Append(GroupHeaderStyles.BorderWidth);
			sb.Append(";border-color:");
			sb.Append(GroupHeaderStyles.BorderColor);
			//we need to specify height by hand to be able to overrude "height" attribute
			sb.Append(";height:");
			sb.Append(GroupHeaderStyles.Height);
			
			sHeader = sb.ToString();


			//merge the canvasstyle with the global setting
			this.GroupCanvasStyles.MergeWith(((SlidingMenu)this.Parent).GroupCanvasStyles);
			
			// Building the canvas CSS starts only after the canvas styles have been merged with
			// the parent's global canvas styles.
			sb = new System.Text.StringBuilder("");
			//we need to specify position by hand to be able to overrude default-attributes
			sb.Append("position:absolute");
			//and the other stuff
			sb.Append(";overflow-y:");
			sb.Append(GroupCanvasStyles.VerticalScrollbar);
			sb.Append(";overflow-x:");
			sb.Append(GroupCanvasStyles.HorisontalScrollbar);
			//we need to specify background by hand to be able to overrude default-attributes
			sb.Append(";background:");
			if(GroupCanvasStyles.BackGroundImage!=String.Empty)
				sb.Append("url('" + GroupCanvasStyles.BackGroundImage + "')");
			else
				sb.Append(GroupCanvasStyles.BackgroundColor);
			//lets hack in some more
			//scrollbar-3dlight-color
			//scrollbar-arrow-color
			//scrollbar-base-color
			//scrollbar-darkshadow-color
			//scrollbar-face-color
			//scrollbar-highlight-color
			//scrollbar-shadow-color
			//scrollbar-track-color
			if(GroupCanvasStyles.Scrollbar3dlightColor!=null)
			{
				// Each scrollbar color is appended only when it is set, so unset colors are left
				// out. The leading ";" keeps every declaration separate from the one before it.
				sb.Append(";scrollbar-3dlight-color:");
				sb.Append(GroupCanvasStyles.Scrollbar3dlightColor);
			}
			if(GroupCanvasStyles.ScrollbarArrowColor!=null)
			{
				sb.Append(";scrollbar-arrow-color:");
				sb.Append(GroupCanvasStyles.ScrollbarArrowColor);
			}
			if(GroupCanvasStyles.ScrollbarBaseColor!=null)
			{
				sb.Append(";scrollbar-base-color:");
				sb.Append(GroupCanvasStyles.ScrollbarBaseColor);
			}
			if(GroupCanvasStyles.ScrollbarDarkshadowColor!=null)
			{
				sb.Append(";scrollbar-darkshadow-color:");
				sb.Append(GroupCanvasStyles.ScrollbarDarkshadowColor);
			}
			if(GroupCanvasStyles.ScrollbarFaceColor!=null)
			{
				sb.Append(";scrollbar-face-color:");
				sb.Append(GroupCanvasStyles.ScrollbarFaceColor);
			}
			if(GroupCanvasStyles.ScrollbarHighlightColor!=null)
			{
				sb.Append(";scrollbar-highlight-color:");
				sb.Append(GroupCanvasStyles.ScrollbarHighlightColor);
			}
			if(GroupCanvasStyles.ScrollbarShadowColor!=null)
			{
				sb.Append(";scrollbar-shadow-color:");
				sb.Append(GroupCanvasStyles.ScrollbarShadowColor);
			}
			if(GroupCanvasStyles.ScrollbarTrackColor!=null)
			{
				sb.Append(";scrollbar-track-color:");
				sb.Append(GroupCanvasStyles.ScrollbarTrackColor);
			}
				
			// sHeader and sCanvas are used only on the uplevel path; the downlevel markup writes
			// plain HTML attributes instead.
			sCanvas = sb.ToString();

		
			// The parent's Browser setting selects the markup: positioned divs driven by client
			// script, or table rows with submit links.
			if(((SlidingMenu)this.Parent).Browser==BrowserEnum.Uplevel)
			{
				//output header-style 
				output.AddAttribute(HtmlTextWriterAttribute.Id, "wm_GH_"+GroupHeader.UniqueID);
				// The attributes queued with AddAttribute attach to the div opened by
				// RenderBeginTag further down. By default a click calls wm_3_StartSlide with the
				// div id "wm_GH_" plus the header UniqueID. An OnClickOverride replaces that call
				// entirely.
				if(GroupHeaderStyles.OnClickOverride!=null)
					output.AddAttribute(HtmlTextWriterAttribute.Onclick, GroupHeaderStyles.OnClickOverride);
				else
					output.AddAttribute(HtmlTextWriterAttribute.Onclick, "wm_3_StartSlide(this.id)");
				if(GroupHeaderStyles.OnMouseOver!=null)
					output.AddAttribute("onmouseover", GroupHeaderStyles.OnMouseOver);
				if(GroupHeaderStyles.OnMouseOut!=null)
					output.AddAttribute("onmouseout", GroupHeaderStyles.OnMouseOut);
				output.AddAttribute(HtmlTextWriterAttribute.Style, sHeader);
				output.RenderBeginTag(HtmlTextWriterTag.Div);
				// With no vertical alignment the header renders directly. Otherwise it is wrapped
				// in a full-size single-cell table, so the cell's align and valign can position
				// it.
				if(GroupHeaderStyles.VerticalAlign==null)
				{
					GroupHeader.RenderControl(output);
				}
				else
				{
					output.WriteBeginTag("table");
					output.WriteAttribute("border", "0");
					output.WriteAttribute("cellpadding", "0");
					output.WriteAttribute("cellspacing", "0");
					output.WriteAttribute("width", "100%");
					output.WriteAttribute("height", "100%");
					output.Write(HtmlTextWriter.TagRightChar);

					output.WriteFullBeginTag("tr");
					output.WriteBeginTag("td");
					output.WriteAttribute("align", GroupHeaderStyles.HorisontalAlign);
					output.WriteAttribute("valign", GroupHeaderStyles.VerticalAlign);
					output.Write(HtmlTextWriter.TagRightChar);

					GroupHeader.RenderControl(output);

					output.WriteEndTag("td");
					output.WriteEndTag("tr");
					output.WriteEndTag("table");
				}
				output.RenderEndTag();
			}
			else
			{
				//output header-style 
				output.WriteFullBeginTag("tr");
				// The downlevel header is a table row; its alignment, height and background are
				// written as HTML attributes, not CSS.
				output.WriteBeginTag("td");
				output.WriteAttribute("id", "wm_GH_"+GroupHeader.UniqueID);
				output.WriteAttribute("align", GroupHeaderStyles.HorisontalAlign);
				if(GroupHeaderStyles.VerticalAlign!=null)
					output.WriteAttribute("valign", GroupHeaderStyles.VerticalAlign);
				output.WriteAttribute("height", GroupHeaderStyles.Height);
				if(GroupHeaderStyles.BackgroundImage!=String.Empty)
					output.WriteAttribute("background", GroupHeaderStyles.BackgroundImage);
				else
					output.WriteAttribute("bgcolor", GroupHeaderStyles.BackgroundColor);
				output.Write(HtmlTextWriter.TagRightChar);
				output.WriteBeginTag("a");
				// For a header whose UniqueID is h1, the link calls wm_3_SlideSubmit('wm_GH_h1').
				// That is the same id the uplevel div carries and the value GroupToOpen is
				// compared with below.
				output.WriteAttribute("href", "javascript:wm_3_SlideSubmit('wm_GH_" + GroupHeader.UniqueID + "')");
				output.Write(HtmlTextWriter.TagRightChar);
				GroupHeader.RenderControl(output);
				output.WriteEndTag("a");
				output.WriteEndTag("td");
				output.WriteEndTag("tr");
			}
			#endregion

			#region render group canvas
			//output canvas-style

			if(((SlidingMenu)this.Parent).Browser==BrowserEnum.Uplevel)
			{
				// The canvas id uses the prefix wm_GCV_ and the canvas UniqueID, alongside the
				// header's wm_GH_ id.
				output.AddAttribute(HtmlTextWriterAttribute.Id, "wm_GCV_" + GroupCanvas.UniqueID);
				output.AddAttribute(HtmlTextWriterAttribute.Style, sCanvas);
				output.RenderBeginTag(HtmlTextWriterTag.Div);
				GroupCanvas.RenderControl(output);
				output.RenderEndTag();
			}
			else
			{
				// Downlevel, only the open group writes its canvas: the parent's GroupToOpen must
				// equal this header's wm_GH_ id. Every other group writes nothing for its canvas.
				if(((SlidingMenu)this.Parent).GroupToOpen == "wm_GH_"+GroupHeader.UniqueID)
				{
					// This queued id attaches to the tr opened by the next RenderBeginTag, not to
					// the td.
					output.AddAttribute(HtmlTextWriterAttribute.Id, "wm_GCV_" + GroupCanvas.UniqueID);
					output.RenderBeginTag(HtmlTextWriterTag.Tr);
					output.WriteBeginTag("td");
					output.WriteAttribute("valign", "top");
	
					if(GroupCanvasStyles.BackGroundImage!=String.Empty)
						output.WriteAttribute("background", GroupCanvasStyles.BackGroundImage);
					else
						output.WriteAttribute("bgcolor", GroupCanvasStyles.BackgroundColor);
					
					output.Write(HtmlTextWriter.TagRightChar);
					
					GroupCanvas.RenderControl(output);
					
					output.WriteEndTag("td");
					output.RenderEndTag();
					((SlidingMenu)this.Parent)._canvasAllreadyWritten=true;
				}
			}
			#endregion
		}
	}
}
