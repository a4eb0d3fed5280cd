using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Prisaza.Controls.Menues
{
	[ToolboxItem(false)]

	public class DataBound : System.Web.UI.WebControls.WebControl, INamingContainer
	{
		private SlidingMenuGroupEventHandler _groupDataBoundDelegate;
		private IEnumerable _dataSource;
		private ITemplate _headerTemplate;
		private ITemplate _canvasTemplate;
		private bool _allreadyDataBound = false;
		private string _openThisGroupAtStartup = null;
		private int _groupCount = 0;
		internal ArrayList _groups;
		
		public DataBound()
		{

		}

		public event SlidingMenuGroupEventHandler GroupDataBound
		{
			// Synchronized accessors lock the instance while the delegate is combined.
			[MethodImplAttribute(MethodImplOptions.Synchronized)] 
			add
			{
				this._groupDataBoundDelegate += value;
			}
			[MethodImplAttribute(MethodImplOptions.Synchronized)] 
			remove
			{
				this._groupDataBoundDelegate -= value;
			}
		}

		public IEnumerable DataSource
		{
			get
			{
				return this._dataSource;
			}
			set
			{
				this._dataSource = value;
			}
		}

		[
			TemplateContainer(typeof(HeaderTemplateContainer))
		]
		public ITemplate HeaderTemplate
		{
			get
			{
				return this._headerTemplate;
			}
			set
			{
				this._headerTemplate = value;
			}
		}

		[
			TemplateContainer(typeof(CanvasTemplateContainer))
		]
		public ITemplate CanvasTemplate
		{
			get
			{
				return this._canvasTemplate;
			}
			set
			{
				this._canvasTemplate = value;
			}
		}

		/// <summary>
		/// Resolution order: the remembered submitted group, then the last header flagged to open,
		/// then the last header when the parent marks its last template, else "none". Values are
		/// cached, so later changes to the groups are not seen.
		/// </summary>
		public string OpenThisGroupAtStartup
		{
			get
			{
				//if it has already been done, return the cached value
				if(_openThisGroupAtStartup != null)
					return _openThisGroupAtStartup;
				
				string firstGroup = "";
				string selectedByUsere = null;

				
				//find the firstgroup wich has the custom- or global atribute "OpenThisGroupAtStartup" set to true
				foreach(Control group in this.Controls)
				{
					//for each group found
					if(group is HeaderTemplateContainer)
					{
						//always retrive the first group (incase nothing else is defined)
						firstGroup = group.UniqueID;

						//if DataBound OpenThisGroupAtStartup==true override the global setting
						if( ((HeaderTemplateContainer)group).GroupHeaderStyles.OpenThisGroupAtStartup == true )
							selectedByUsere = group.UniqueID;
						
						//unless RememberOpenGroup=="false" override local- and global settings
						//with the value found in the hidden field 
						if(((SlidingMenu)this.Parent).SlidingMenuStyles.RememberOpenGroup!="false" &&
							((SlidingMenu)this.Parent).GroupSubmitted(group.UniqueID) )
						{
							//cache whats been put into the local method
							this._openThisGroupAtStartup = group.UniqueID;
							//return this value
							return group.UniqueID;
						}
					}
					
				}

				if(selectedByUsere!=null)
				{
					//cache whats been put into the local method
					this._openThisGroupAtStartup=selectedByUsere;
					//return the last group that was found with the custom atribute set to true
					return selectedByUsere;
				}
	
				//if the parent menu flags its last template use the group found last
				if(((SlidingMenu)this.Parent)._lastTemplate == true)
				{
					//cache whats been put into the local method
					this._openThisGroupAtStartup = firstGroup;
					return firstGroup;
				}
				
				//cache whats been put into the local method
				this._openThisGroupAtStartup="none";
				
				return "none";

			} 
			set
			{
				//a value has been set manually
				this._openThisGroupAtStartup = value;
			}
		}
		public int GroupCount
		{
			get
			{
				return _groupCount;
			}
			set
			{
				_groupCount = value;
			}
		}

		/// <summary>
		/// Do manual databinding
		/// </summary>
		/// <param name="e"></param>
		protected override void OnDataBinding(EventArgs e)
		{
			// The guard stops a second DataBind from rebuilding and duplicating the groups.
			if(!_allreadyDataBound)
			{
				base.OnDataBinding(e) ;
				this.Controls.Clear() ;

				if ( !this.IsTrackingViewState )
				{
					this.TrackViewState();
				}

				this.CreateControlHierarchy(true) ;
				_allreadyDataBound=true;
			}
			// Set even on repeated calls so CreateChildControls does not rebuild from ViewState
			// afterwards.
			this.ChildControlsCreated=true;

		}

		protected override void CreateChildControls()
		{
			this.TrackViewState();
			this.CreateControlHierarchy(false) ;
			// Set flag if composition is complete/ don't execute twice.
			this.ChildControlsCreated = true ;

		}


		/// <summary>
		/// Both templates must be set; InstantiateIn on a null template throws.
		/// </summary>
		protected void CreateControlHierarchy(bool useDataSource)
		{
			this._groups = new ArrayList();
			IEnumerable dataSource;
			int initialItemCount;

			int index = 0;

			if (useDataSource) 
			{
				dataSource = _dataSource;
			}
			else  
			{
				// the case where useDataSource == false happens after postback, or when the block is never bound
				// we need to be able to reconstitute the state of the control
				// so that it can handle the posted back-event
				// Hence the ViewState for _itemCount; a block never bound has no count and no groups.
				initialItemCount = ViewState["_itemCount"] == null ? 0 : (int)ViewState["_itemCount"];
				// Yields null items, so template bindings to data must not run here; only the
				// control tree is rebuilt so posted events and state map back.
				dataSource = new DummyDataSource(initialItemCount);
			}
			
			_groups = new ArrayList();
			IEnumerator enumDataSource=dataSource.GetEnumerator();
			while (enumDataSource.MoveNext()) 
			{
				HeaderTemplateContainer headerContent = new HeaderTemplateContainer(enumDataSource.Current);
				CanvasTemplateContainer canvasContent = new CanvasTemplateContainer(enumDataSource.Current);

				// Header and canvas are added as adjacent pairs; Render relies on this order to
				// open a group div with a header and close it after the canvas.
				this.Controls.Add(headerContent);
				this.Controls.Add(canvasContent);

				HeaderTemplate.InstantiateIn(headerContent);
				CanvasTemplate.InstantiateIn(canvasContent);
				
						
				if (useDataSource) 
				{
					// The handler runs before DataBind so it can change containers or styles that
					// binding then uses.
					if(_groupDataBoundDelegate != null)
						_groupDataBoundDelegate(
							this,
							new SlidingMenuGroupEventArgs(index, headerContent, canvasContent)
							) ;
					// we need to manually databind the header and the canvas
					headerContent.DataBind();
					canvasContent.DataBind();
				}

				this._groups.Add(new SlidingMenuGroup(index, headerContent, canvasContent)); 

				index ++;
			}
			if (useDataSource) 
			{
				// Stores the count, e.g. 3 items saves 3, so the postback rebuild creates 3 empty
				// pairs.
				ViewState["_itemCount"] = index;
			}
			this.GroupCount = index;

			// populate the group collection of the parent menu
			((SlidingMenu)this.Parent).PopulateSlidingMenuGroupCollection();

		}

		protected override void Render(HtmlTextWriter output)
		{
			#region Render
			bool renderThisCanvas=false;

			foreach(Control gc in this.Controls)
			{
				#region render 1 groups content
				if(gc is HeaderTemplateContainer)
				{
					renderThisCanvas=false;
					
					#region render GroupHeader
					if(((SlidingMenu)this.Parent).Browser==BrowserEnum.Uplevel)
					{
						output.WriteBeginTag("div");
						output.WriteAttribute("id", "wm_G_" + gc.UniqueID);
						// Outer group div opened here is closed by the second end tag after its
						// canvas.
						output.WriteAttribute("style", "position:absolute;overflow-x:hidden;overflow-y:hidden");
						output.Write(HtmlTextWriter.TagRightChar);
					}
				
					//fetch the groupcontrol
					HeaderTemplateContainer groupContainer = (HeaderTemplateContainer)gc;
					//get groupheader styles
					GroupHeaderStyle ghs;
					ghs = groupContainer.GroupHeaderStyles;
					//merge the group headerstyles with the global setting
					ghs.MergeWith( ((SlidingMenu)this.Parent).GroupHeaderStyles);
				
					//split the styles into two string that we can work with.
					string sGH;
					
					System.Text.StringBuilder sb = new System.Text.StringBuilder("");
					//override the position attr
					sb.Append("position:absolute;");
					sb.Append("cursor:hand;");

					sb.Append("overflow-y:hidden;");
					sb.Append("overflow-x:hidden;");

					//we need to specify background by hand to be able to overrude  
					//the default "background-color" or background="" attributes
					sb.Append("background:");
					if(ghs.BackgroundImage!=String.Empty)
						sb.Append("url('" + ghs.BackgroundImage + "')");
					else
						sb.Append(ghs.BackgroundColor);
					//and the borders
					sb.Append(";border-style:");
					sb.Append(ghs.BorderStyle);
					sb.Append(";border-width:");
					sb.Append(ghs.BorderWidth);
					sb.Append(";border-color:");
					sb.Append(ghs.BorderColor);
					//we need to specify height by hand to be able to overrude "height" attribute
					sb.Append(";height:");
					sb.Append(ghs.Height);
					sb.Append(";");

					sGH = sb.ToString();
					
					if(((SlidingMenu)this.Parent).Browser==BrowserEnum.Uplevel)
					{
						output.WriteBeginTag("div");
						output.WriteAttribute("id", "wm_GH_" + gc.UniqueID);
						if(ghs.OnClickOverride!=null)
							output.WriteAttribute("onclick", ghs.OnClickOverride);
						else
							output.WriteAttribute("onclick", "wm_3_StartSlide(this.id)");
						if(ghs.OnMouseOver!=null)
							output.WriteAttribute("onmouseover", ghs.OnMouseOver);
						if(ghs.OnMouseOut!=null)
							output.WriteAttribute("onmouseout", ghs.OnMouseOut);
						output.WriteAttribute("style", sGH);
						output.Write(HtmlTextWriter.TagRightChar);
						
						output.WriteBeginTag("table");
						output.WriteAttribute("border", "0");
						output.WriteAttribute("cellpadding", "0");
						output.WriteAttribute("cellspacing", "0");
						output.WriteAttribute("width", "100%");
						output.WriteAttribute("height", "100%");
						output.Write(HtmlTextWriter.TagRightChar);

						output.WriteFullBeginTag("tr");
						output.WriteBeginTag("td");
						output.WriteAttribute("align", ghs.HorisontalAlign);
						output.WriteAttribute("valign", ghs.VerticalAlign);
						output.Write(HtmlTextWriter.TagRightChar);

						gc.RenderControl(output);

						output.WriteEndTag("td");
						output.WriteEndTag("tr");
						
						output.WriteEndTag("table");
						output.WriteEndTag("div");
					
					}
					else
					{
						output.WriteFullBeginTag("tr");
						output.WriteBeginTag("td");
						output.WriteAttribute("align", ghs.HorisontalAlign);
						if(ghs.VerticalAlign!=null)
							output.WriteAttribute("valign", ghs.VerticalAlign);
						output.WriteAttribute("height", ghs.Height);
						if(ghs.BackgroundImage!=String.Empty)
							output.WriteAttribute("background", ghs.BackgroundImage);
						else
							output.WriteAttribute("bgcolor", ghs.BackgroundColor);
						output.Write(HtmlTextWriter.TagRightChar);
						output.WriteBeginTag("a");
						output.WriteAttribute("href", "javascript:wm_3_SlideSubmit('wm_GH_" + gc.UniqueID + "')");

						output.Write(HtmlTextWriter.TagRightChar);

						gc.RenderControl(output);

						output.WriteEndTag("a");
						output.WriteEndTag("td");
						output.WriteEndTag("tr");
						
						// Downlevel shows a canvas only when the header just before it matches
						// GroupToOpen; the flag is reset at each header.
						if("wm_GH_" + gc.UniqueID == ((SlidingMenu)this.Parent).GroupToOpen)
							renderThisCanvas=true;
					}
					#endregion
					
				}
				else if(gc is CanvasTemplateContainer)
				{
					#region render GroupCanvas
					//fetch the groupcontrol
					CanvasTemplateContainer groupContainer = (CanvasTemplateContainer)gc;
					//get groupcanvas styles
					GroupCanvasStyle gcs;
					gcs = groupContainer.GroupCanvasStyles;
					//merge the canvasstyle with the global setting
					gcs.MergeWith( ((SlidingMenu)this.Parent).GroupCanvasStyles);
				
					string sGC;
					
					System.Text.StringBuilder sb = new System.Text.StringBuilder("");
					//we need to specify position by hand to be able to overrude default-attributes
					sb.Append("position:absolute");
					//and the other stuff
					sb.Append(";overflow-y:");
					sb.Append(gcs.VerticalScrollbar);
					sb.Append(";overflow-x:");
					sb.Append(gcs.HorisontalScrollbar);
					//we need to specify background by hand to be able to overrude default-attributes
					sb.Append(";background:");
					if(gcs.BackGroundImage!=String.Empty)
						sb.Append("url('" + gcs.BackGroundImage + "')");
					else
						sb.Append(gcs.BackgroundColor);
					//lets hack in some more
					//scrollbar-3dlight-color
					//scrollbar-arrow-color
					//scrollbar-base-color
					//scrollbar-darkshadow-color
					//scrollbar-face-color
					//scrollbar-highlight-color
					//scrollbar-shadow-color
					//scrollbar-track-color
					if(gcs.Scrollbar3dlightColor!=null)
					{
						sb.Append(";scrollbar-3dlight-color:");
						sb.Append(gcs.Scrollbar3dlightColor);
					}
					if(gcs.ScrollbarArrowColor!=null)
					{
						sb.Append(";scrollbar-arrow-color:");
						sb.Append(gcs.ScrollbarArrowColor);
					}
					if(gcs.ScrollbarBaseColor!=null)
					{
						sb.Append(";scrollbar-base-color:");
						sb.Append(gcs.ScrollbarBaseColor);
					}
					if(gcs.ScrollbarDarkshadowColor!=null)
					{
						sb.Append(";scrollbar-darkshadow-color:");
						sb.Append(gcs.ScrollbarDarkshadowColor);
					}
					if(gcs.ScrollbarFaceColor!=null)
					{
						sb.Append(";scrollbar-face-color:");
						sb.Append(gcs.ScrollbarFaceColor);
					}
					if(gcs.ScrollbarHighlightColor!=null)
					{
						sb.Append(";scrollbar-highlight-color:");
						sb.Append(gcs.ScrollbarHighlightColor);
					}
					if(gcs.ScrollbarShadowColor!=null)
					{
						sb.Append(";scrollbar-shadow-color:");
						sb.Append(gcs.ScrollbarShadowColor);
					}
					if(gcs.ScrollbarTrackColor!=null)
					{
						sb.Append(";scrollbar-track-color:");
						sb.Append(gcs.ScrollbarTrackColor);
					}
					sGC = sb.ToString();
				
					if(((SlidingMenu)this.Parent).Browser==BrowserEnum.Uplevel)
					{
						output.WriteBeginTag("div");
						output.WriteAttribute("id", "wm_GCV_" + gc.UniqueID);
						output.WriteAttribute("style", sGC);
						output.Write(HtmlTextWriter.TagRightChar);

						//Render the groupcontrols
						gc.RenderControl(output);

						output.WriteEndTag("div");
						// Closes both the canvas div and the outer group div opened at the header.
						output.WriteEndTag("div");
					}
					else
					{
						if(renderThisCanvas)
						{

							output.RenderBeginTag(HtmlTextWriterTag.Tr);
							output.WriteBeginTag("td");
							output.WriteAttribute("valign", "top");
	
							if(gcs.BackGroundImage!=String.Empty)
								output.WriteAttribute("background", gcs.BackGroundImage);
							else
								output.WriteAttribute("bgcolor", gcs.BackgroundColor);
					
							output.Write(HtmlTextWriter.TagRightChar);
						
							//Render the groupcontrols
							gc.RenderControl(output);
							
							output.WriteEndTag("td");
							output.RenderEndTag();
							((SlidingMenu)this.Parent)._canvasAllreadyWritten=true;
						}

					}
					#endregion
				}
				#endregion
				
			}
		}
		#endregion
	}


	#region dummyDataSource
	/// <summary>
	/// DummyDataSource is just an empty class that is used to hold the number of items that we need to recreate items after a postback.
	/// </summary>
	internal sealed class DummyDataSource : System.Collections.IEnumerable {
		private int _itemCount;

		public DummyDataSource(int itemCount) {
			this._itemCount = itemCount;
		}

		public System.Collections.IEnumerator GetEnumerator() {
			return new DummyDataSourceEnumerator(this._itemCount);
		}

		private class DummyDataSourceEnumerator : System.Collections.IEnumerator {
			private int _count;
			private int _index;

			public DummyDataSourceEnumerator(int count) {
				this._count = count;
				this._index = -1;
			}

			public object Current {
				get {
					return null;
				}
			}

			public bool MoveNext() {
				this._index++;
				return (this._index < _count);
			}

			public void Reset() {
				this._index = -1;
			}

		}

	}
	#endregion

}
