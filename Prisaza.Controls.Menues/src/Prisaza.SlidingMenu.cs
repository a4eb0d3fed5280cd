/*
 * Renders a sliding menu of groups, each a header plus a canvas, built from child tags that are
 * either manual groups or data-bound blocks. Parsing keeps those children in markup order and
 * stores the style objects; data binding hands DataSource to the block held in DataBounds.
 * PreRender chooses uplevel or downlevel output from the requesting browser, then registers the
 * client scripts, per-menu client arrays and the hidden field wm_3_submitFields. Render picks the
 * group to open at startup and writes every group in order. On postback that hidden field carries
 * the header ids reported by the client, and GroupSubmitted and Render read them to reopen a
 * group.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Reflection;
using System.IO;
using System.Text;
using System.Collections;
using System.Drawing.Design;

namespace Prisaza.Controls.Menues
{
	// ParseChildren(false) makes the page parser pass each nested tag to AddParsedSubObject
	// instead of mapping tags to properties, so the order of groups in markup becomes the order in
	// Controls.
	[ 
	ParseChildren(false),
	LicenseProvider(typeof(Prisaza.Controls.Menues.SMLicenseProvider)),
	Designer(typeof(Prisaza.Controls.Menues.SlidingMenuDesigner)),
	TypeConverter(typeof(SlidingMenuConverter)),

	ControlBuilder(typeof(Prisaza.Controls.Menues.SlidingMenuBuilder)),
    ToolboxData("<{0}:SlidingMenu runat=\"server\">\r\n" +
        "\t<SlidingMenuStyle BorderColor=\"#3366cc\" /><!--Global properties for the SlidingMenu, eg. Width & Height & SlidingDelay-->\r\n" +
        "\t<GroupHeaderStyle BorderColor=\"#3366cc\" /><!--Default styles for all GroupHeaders-->\r\n" +
        "\t<GroupCanvasStyle /><!--Default Styles for all GroupCanvas's-->\r\n" +
        "\t<AddManualGroup>\r\n" +
        "\t\t<GroupHeaderStyle /><!--Styles for the GroupHeader of this Group-->\r\n" +
        "\t\t<GroupCanvasStyle /><!--Styles for the GroupCanvas of this Group-->\r\n" +
        "\t\t<GroupHeader>Header1</GroupHeader>\r\n" +
        "\t\t<GroupCanvas>Canvas1</GroupCanvas>\r\n" +
        "\t</AddManualGroup>\r\n" +
        "\t<AddManualGroup>\r\n" +
        "\t\t<GroupHeaderStyle OpenThisGroupAtStartup=\"true\" />\r\n" +
        "\t\t<GroupCanvasStyle />\r\n" +
        "\t\t<GroupHeader>Header2</GroupHeader>\r\n" +
        "\t\t<GroupCanvas>Canvas2</GroupCanvas>\r\n" +
        "\t</AddManualGroup>\r\n" +
        "\t<AddManualGroup>\r\n" +
        "\t\t<GroupHeaderStyle />\r\n" +
        "\t\t<GroupCanvasStyle />\r\n" +
        "\t\t<GroupHeader>Header3</GroupHeader>\r\n" +
        "\t\t<GroupCanvas>Canvas3</GroupCanvas>\r\n" +
        "\t</AddManualGroup>\r\n" +
		"\t<!--Add more Groups ... (you can also use a data source, but should refer to documentation, eg. http://www.syvivik.example/?product=slidingmenu&topic=databind)-->\r\n" +
        "\r\n</{0}:SlidingMenu>\r\n")
	]
	public class SlidingMenu : WebControl, INamingContainer
	{
        // Obtained in the constructor and released in Dispose; Render reads its LicenseType to
        // decide whether the extra freeware group is added.
        SMLicense lic;

        // Backing delegate for the GroupDataBound event; SlidingMenu_GroupDataBound invokes it
        // when the data-bound block raises its own event.
        SlidingMenuGroupEventHandler SlidingMenu_GroupDataBound_Delegate;

		#region Declare private images/memory

		// The data-bound block that receives DataSource on binding; when markup holds several, the
		// last one parsed is kept here.
		DataBound _dataBound;
		IEnumerable _dataSource;
		SlidingMenuStyle _SlidingMenuStyles;
		GroupHeaderStyle _groupHeaderStyles;
		GroupCanvasStyle _groupCanvasStyles;
		// Number of manual groups plus data-bound blocks, counted in Render and compared with a
		// running counter to find the last one.
		int _templateCount;
		// Total groups across all templates, where a data-bound block contributes its GroupCount;
		// Render uses reaching this total to default the startup group to the last one.
		int _groupCount;
		// Set to true in Render just before the last template is rendered, so it has to be
		// assigned before that child's RenderControl call.
		public bool _lastTemplate;
		public bool _canvasAllreadyWritten;
		// Header ids parsed from the posted form, filled on the first GroupSubmitted call of a
		// postback and reused for later calls on the same instance.
		string[] _groupsSubmitted;
		string _groupToOpen;
		SlidingMenuGroupCollection _slidingMenuGroupCollection;

		#endregion


		#region SlidingMenu events

		public event SlidingMenuGroupEventHandler GroupDataBound
		{
			add
			{
				SlidingMenu_GroupDataBound_Delegate += value ;
			}
			remove
			{
				SlidingMenu_GroupDataBound_Delegate -= value ;
			}
		}

		#endregion


		#region Base properties

		public override Unit Height 
		{
			get 
			{
				return base.Height ;
			}
			set 
			{
				base.Height = value ;
			}
		}
  
		#endregion

        // Null means the browser has not been checked yet; the Browser getter fills this once per
        // control instance.
        BrowserEnum _browserEnum = BrowserEnum.Null;
		// Guards PopulateSlidingMenuGroupCollection so the collection is built only once, even if
		// it is called both from here and later.
		bool _slidingMenuGroupCollectionPopulated = false ;
		bool _dataBoundExists = false ;
		// Counts manual groups parsed before the first data-bound block; once a DataBound is
		// parsed, later manual groups are no longer counted.
		int _manualGroupsBeforeDataBound = 0 ;

        public SlidingMenu()
        {
            // LicenseManager.Validate throws a LicenseException when no valid license is granted,
            // so the control cannot be created without one.
            lic = (SMLicense)LicenseManager.Validate(typeof(SlidingMenu), this);
        }

        public int ManualGroupsBeforeDataBound
        {
            get { return _manualGroupsBeforeDataBound; }
        }

        /// <summary>
        /// <p>Returns the collection of Groups.</p>
        /// <p>Should only be used when databinding and dynamic properties are not applicable, eg. GroupText setting.</p>
        /// <p>Do not use or persist to viewstate.</p>
        /// </summary>
		public SlidingMenuGroupCollection Groups
		{
			get
			{
				// The collection exists only after PopulateSlidingMenuGroupCollection; with a
				// data-bound block present that call is skipped in CreateChildControls, so reading
				// Groups before it is made throws.
				if(_slidingMenuGroupCollection == null)
				{
					throw new Exception("Groups not yet populated");
				}

				return _slidingMenuGroupCollection;
			}
		}

        /// <summary>
        /// <p>Sets (opt.) and Returns (nec.) the clientID of the Group to be opened at Page startup.</p>
        /// <p>Use when you templatebound Groups or if not already set using 'OpenThisGroupAtStartup'.</p>
        /// </summary>
		public string GroupToOpen
		{
			get
			{
                return _groupToOpen ;
			}
			set
			{
                _groupToOpen = value;
			}
		}

        /// <returns name="bool">Use this method to see whether a Group was submitted by the Page, and to ensure that it is openen'ed (client side API).</returns>
		public bool GroupSubmitted(string groupId)
		{
			// Outside a postback no group can have been submitted, so the answer is false.
			if(Page.IsPostBack)
			{
				if(_groupsSubmitted == null)
				{
					string sub = HttpContext.Current.Request.Form["wm_3_submitFields"];
					if(sub != null)
					{
						// The field is either a comma list of header ids, or such a list plus a
						// dot and a single id that should override matching list entries.
						string[] parts = sub.Split('.');
						if(parts.Length == 2)
						{
							_groupsSubmitted = parts[0].Split(',');

							int menuSeperatorCount = NumberOfCharacterInString(IdSeparator.ToString(), this.UniqueID);
							int dotSeperatorCount = NumberOfCharacterInString(IdSeparator.ToString(), parts[1]);

							// The second part counts only if it names a header of this menu, with
							// exactly two more separators than this UniqueID; for a menu id with
							// one separator, a header id has three.
							if(parts[1].IndexOf("wm_GH_" + this.UniqueID + IdSeparator) != -1 && dotSeperatorCount == menuSeperatorCount + 2)
							{
								for(int i = 0; i < _groupsSubmitted.Length; i++)
								{
									if(_groupsSubmitted[i].IndexOf("wm_GH_" + this.UniqueID + IdSeparator) != -1)
									{
										// Every list entry that belongs to this menu is replaced
										// by the second part, so only that header of this menu
										// still matches.
										_groupsSubmitted[i] = parts[1];
									}
								}
							}
						}
						else
						{
							_groupsSubmitted = sub.Split(',');
						}
					}
				}
				if(_groupsSubmitted != null)
				{
					// Matching needs both a substring hit and the same separator count, so a
					// groupId does not match a longer id nested deeper that merely contains it.
					int groupIdLength = NumberOfCharacterInString(IdSeparator.ToString(), groupId);

					for(int i = 0; i < _groupsSubmitted.Length; i++)
					{
						int substringLength = NumberOfCharacterInString(IdSeparator.ToString(), _groupsSubmitted[i]);

						if(_groupsSubmitted[i].IndexOf(groupId) != -1 && groupIdLength == substringLength)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

        // Counts occurrences of the first argument by cutting the string just past each hit;
        // concatenating with "" turns a null input into an empty string, and the loop stops after
        // 500 hits.
        public int NumberOfCharacterInString(string pstrCharacterToCount, string pstrStringToEvaluate)
        {
            int intCount = 0;
            int n = 0;
            string str2 = "" + pstrStringToEvaluate;
            // Cutting one character past each match means overlapping matches of a longer pattern
            // are all counted; with a one-character separator this is a plain count, e.g. "a:b:c"
            // gives 2.
            while ((str2.IndexOf(pstrCharacterToCount) != -1) && (n < 500))
            {
                n++;
                intCount++;
                str2 = str2.Substring(str2.IndexOf(pstrCharacterToCount) + 1);
            }
            return intCount;
        }

        internal BrowserEnum Browser
        {
			get
			{
                // The result is cached, so the request's browser capabilities are read once per
                // instance.
                if (this._browserEnum == BrowserEnum.Null)
                {
                    string browser = HttpContext.Current.Request.Browser.Browser;
                    string version = HttpContext.Current.Request.Browser.Version;
                    double nummerVersion = 0 ;

                    switch (browser)
                    {
                        case "IE":

							try
							{
								// A version string that does not parse leaves 0, which falls below
								// 5 and yields Downlevel.
								nummerVersion = double.Parse(version);
							}
							catch{}
                            // Only IE at version 5 or above is uplevel; every other browser gets
                            // the table-based downlevel output.
                            if (nummerVersion >= 5)
                            {
                                this._browserEnum = BrowserEnum.Uplevel;
                                return this._browserEnum;
                            }
                            this._browserEnum = BrowserEnum.Downlevel;
                            return this._browserEnum;
                        default:
                            this._browserEnum = BrowserEnum.Downlevel;
                            return this._browserEnum;
                    }
                }
                return this._browserEnum;
			}
		}


		public override void Dispose()
		{
			// Setting the field to null after disposing keeps a second Dispose call from disposing
			// the license again.
			if(lic != null)
			{
				lic.Dispose();
				lic = null;
			}
			base.Dispose();
		}

        // Forwards DataBound's GroupDataBound to subscribers of this control, if any.
        public void SlidingMenu_GroupDataBound(object sender, SlidingMenuGroupEventArgs e)
        {
            if (SlidingMenu_GroupDataBound_Delegate != null)
                SlidingMenu_GroupDataBound_Delegate(sender, e);
        }
		#region Properties

		DataBound DataBounds
		{
			get{return _dataBound;}
			set{_dataBound = value;}
		}

        /// <summary>
        /// <p>Should only be used, when templates can be used and are not applicable, eg. non-existing HTML tags handled by general types like Table are not applicable.</p>
        /// <p>Do not use or persist to viewstate.</p>
        /// </summary>
		public IEnumerable DataSource
		{
			get
			{
				return _dataSource ;
			}
			set
			{
				_dataSource = value ;
			}
		}

        /// <summary>
        /// SlidingMenuStyle exposes a number of base properties for controlling the appearance of the SlidingMenu control.
        /// <p>This property cannot be bindt</p>
        /// </summary>
		public SlidingMenuStyle SlidingMenuStyles
		{
			get
			{
				// Created on first read so the rendering code can always read style values without
				// a null check.
				if(_SlidingMenuStyles == null)
				{
					_SlidingMenuStyles = new SlidingMenuStyle();
				}
				return _SlidingMenuStyles ;
			}
			set{_SlidingMenuStyles = value;}
		}

        /// <summary>
        /// GroupHeaderStyle exposes a number of base properties for controlling the default settings for the GroupHeaders.
        /// <p>This property cannot be bindt</p>
        /// </summary>
		public GroupHeaderStyle GroupHeaderStyles
		{
			get
			{
				if(_groupHeaderStyles == null)
				{
					_groupHeaderStyles = new GroupHeaderStyle();
				}
				return _groupHeaderStyles ;
			}
			set{_groupHeaderStyles = value;}
		}

        /// <summary>
        /// GroupCanvasStyle exposes a number of base properties for controlling the default settings for the GroupCanvas.
        /// <p>This property cannot be bindt</p>
        /// </summary>
		public GroupCanvasStyle GroupCanvasStyles
		{
			get
			{
				if(_groupCanvasStyles == null)
				{
					_groupCanvasStyles = new GroupCanvasStyle();
				}
				return _groupCanvasStyles ;
			}
			set{_groupCanvasStyles = value ;}
		}
		#endregion

		#region Parser
		// Child tags of any other type are not added to Controls, so they are dropped.
		protected override void AddParsedSubObject(object obj) 
		{
			if ( obj is DataBound)
			{
				_dataBoundExists = true ;
				// Data-bound blocks and manual groups go into Controls in markup order, which is
				// the order used for group indexes and rendering.
				Controls.Add((Control) obj);
				DataBounds = (DataBound) obj ;
				// Each parsed data-bound block has its GroupDataBound forwarded to this control's
				// subscribers.
				DataBounds.GroupDataBound += new SlidingMenuGroupEventHandler(this.SlidingMenu_GroupDataBound);
				return ;
			}

			if ( obj is AddManualGroup )
			{
				Controls.Add((Control) obj);

				if(!_dataBoundExists)
				{
					_manualGroupsBeforeDataBound++ ;
				}
				return ;
			}

			if(obj is SlidingMenuStyle)
			{
				// A style tag replaces the whole default style object rather than merging into it;
				// a later tag of the same kind replaces an earlier one.
				SlidingMenuStyles = (SlidingMenuStyle) obj ;
				return ;
			}

			if(obj is GroupHeaderStyle)
			{
				GroupHeaderStyles = (GroupHeaderStyle) obj;
				return ;
			}

			if(obj is GroupCanvasStyle) 
			{
				GroupCanvasStyles = (GroupCanvasStyle) obj;
			}
		}

		protected override void CreateChildControls()
		{
			// With only manual groups every header and canvas is known after parsing, so the
			// collection can be built now; data-bound groups exist only after binding.
			if(!_dataBoundExists)
			{
				PopulateSlidingMenuGroupCollection();
			}
		}

		#endregion

		protected override void OnDataBinding(EventArgs e)
		{
			EnsureChildControls();
			// Always call the base class method.
			base.OnDataBinding(e);
			// A menu of manual groups alone has no DataBound block to hand the data to.
			if(DataBounds != null)
			{
				// DataSource is assigned before DataBind so the block binds against the data set
				// on this menu.
				DataBounds.DataSource = DataSource;
				DataBounds.DataBind();
			}
		}

        // Builds the Groups collection by walking Controls in order and giving each group a
        // running index across both kinds of templates.
        internal void PopulateSlidingMenuGroupCollection()
        {
            if (!_slidingMenuGroupCollectionPopulated)
            {
				_slidingMenuGroupCollection = new SlidingMenuGroupCollection();

				int groupIndex = 0;

				// For example a manual group, then a data-bound block with two groups, then
				// another manual group receive indexes 0, 1, 2 and 3.
				foreach(Control c in Controls)
				{
					if(c is DataBound)
					{
						foreach(SlidingMenuGroup grp in ((DataBound) c)._groups)
						{
							// The casts require data-bound groups to hold template containers and
							// manual groups to hold ManualHeader and ManualCanvas; other types
							// throw InvalidCastException.
							HeaderTemplateContainer sHeader = (HeaderTemplateContainer) grp.GroupHeader ;
							CanvasTemplateContainer sCanvas = (CanvasTemplateContainer) grp.GroupCanvas;

							SlidingMenuGroup slidingMenuGroup = new SlidingMenuGroup(groupIndex, sHeader, sCanvas);
			
							this._slidingMenuGroupCollection.Add(slidingMenuGroup);
							groupIndex ++;
						}
					}

					if(c is AddManualGroup)
					{
						ManualHeader sHeader = (ManualHeader) ((AddManualGroup) c).GroupHeader ;
						ManualCanvas sCanvas = (ManualCanvas) ((AddManualGroup) c).GroupCanvas;

						SlidingMenuGroup slidingMenuGroup = new SlidingMenuGroup(groupIndex, sHeader, sCanvas);

						this._slidingMenuGroupCollection.Add(slidingMenuGroup);
						groupIndex ++;
					}
				}
				
				_slidingMenuGroupCollectionPopulated = true;
            }	
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender (e);
			
			string slideDelay;
			string slideSmootheness;
			string rememberOpenGroup;
			string borderWidth;

			#region render uplevel postback handling
			
			if(Browser == BrowserEnum.Uplevel)
			{
				#region opsmid  perform adjustments

				#region preset rememberOpenGroup

				// Client defaults used when the style leaves these unset; RememberOpenGroup is
				// turned off only by the exact string "false".
				slideDelay = "5";
				slideSmootheness = "10";
				rememberOpenGroup = "true";

				if(SlidingMenuStyles.SlideDelay != null)
				{
					slideDelay = SlidingMenuStyles.SlideDelay.ToString();
				}
			
				if(SlidingMenuStyles.SlideSmootheness != null)
				{
					slideSmootheness = SlidingMenuStyles.SlideSmootheness.ToString();
				}

				if(SlidingMenuStyles.RememberOpenGroup == "false")
				{
					rememberOpenGroup =  "false";
				}
			
				#endregion

				if(SlidingMenuStyles.BorderWidth.IsEmpty)
				{
					// A border width is forced here because its text is written into the client
					// array wm_3_GCBorderWidth below.
					SlidingMenuStyles.BorderWidth = 1 ;
				}

				borderWidth = SlidingMenuStyles.BorderWidth.ToString();
			
				#endregion
				
				if(SlidingMenuStyles.Height.IsEmpty)
				{
					SlidingMenuStyles.Height = 245 ;
				}
				if(Browser == BrowserEnum.Uplevel)
				{
					if(SlidingMenuStyles.Width.IsEmpty)
					{
						SlidingMenuStyles.Width = 230 ;
					}
				}

				#region register clientscripts
				
				string workingScriptGlobal = ClientScript.GetWMGlobalScript();
				// Registered under a fixed key, so with several menus on the page the global
				// script is emitted only once.
				Page.RegisterClientScriptBlock("wm_globalScript", workingScriptGlobal);

				if(SlidingMenuStyles.ClientAPIInclude != "NotIncluded")
				{
					// The script is read from the embedded resource only on its first registration
					// on the page; later menus reuse the registered block.
					if(!this.Page.IsClientScriptBlockRegistered("wm_3_ClientAPI"))
					{
						StringBuilder scriptWriter = new StringBuilder("");
						Assembly myAssembly = Assembly.GetExecutingAssembly();
						string scriptURL = "Prisaza.Controls.Menues.ClientAPI.js" ;
						Stream myStream = myAssembly.GetManifestResourceStream(scriptURL);
						StreamReader reader = new StreamReader(myStream);
						reader.BaseStream.Seek(0, SeekOrigin.Begin);
			
						string line;
						bool runWrite = false;

						// ClientAPIInclude picks one of three filters for the resource script:
						// this one keeps development output, "Expanded" keeps line breaks but
						// strips comments and debug code, and any other value except "NotIncluded"
						// produces a compact single block.
						if(SlidingMenuStyles.ClientAPIInclude == "ExpandedWithDevelopmentInfo")
						{
							string prevExpression = " //DEBUG info";
							while (reader.Peek() > -1) 
							{
								line = reader.ReadLine();
								// Only the marker lines themselves are dropped here; the lines
								// between the start and end markers are kept.
								int StartDEBUG = line.IndexOf("##STARTDEBUG##");
								if(StartDEBUG <= -1)
								{
									int EndDEBUG = line.IndexOf("##ENDDEBUG##");
									if(EndDEBUG <= -1)
									{
										int debugOn = line.IndexOf("##DEBUG##");
										if(debugOn > -1)
										{
											// A ##DEBUG## line keeps only the text after the
											// marker and gets a trailing comment, so debug
											// statements run in this mode.
											line = line.Substring(debugOn + "##DEBUG##".Length);
											line += prevExpression;
										}
										line += "\r\n";
										scriptWriter.Append(line);
									}
								}
							}
						}
						else if(SlidingMenuStyles.ClientAPIInclude == "Expanded")
						{
							bool multiComment = false;
							bool debuggingHolder = false;
							while (reader.Peek() > -1) 
							{
								runWrite = true;
								line = reader.ReadLine();
								// A line that opens a block comment switches skipping on, and a
								// line holding the closing marker is dropped and switches it off;
								// a line that opens and closes one on the same line is dropped
								// too.
								int multiComment1 = line.IndexOf("/*");
								if(multiComment1 > -1) { multiComment = true;}
								int multiComment2 = line.IndexOf("*/");
								if(multiComment2 > -1) { multiComment = false; runWrite = false;}

								#region DEBUG check
								
								if(!multiComment)
								{
									int StartDEBUG = line.IndexOf("##STARTDEBUG##");
									// Lines from a ##STARTDEBUG## line through its ##ENDDEBUG##
									// line are skipped, including both marker lines.
									if(StartDEBUG > -1){ debuggingHolder = true;}
									int EndDEBUG = line.IndexOf("##ENDDEBUG##");
									if(EndDEBUG > -1){ debuggingHolder = false; runWrite = false;}
									if(!debuggingHolder)
									{

										#endregion

										int comment = line.IndexOf("//");
										int debugOn = line.IndexOf("##DEBUG##");
										string testingempty = "";

										if(debugOn > -1) 
										{ 
											runWrite = false;
										}
										else if(comment > -1) 
										{ 
											// Everything from the first "//" to the end of the
											// line is removed, and a line left with only spaces or
											// tabs is dropped.
											line = line.Remove(comment, line.Length - comment);
											testingempty = line.Replace("\t","").Replace(" ","");
											if(testingempty.Length == 0){runWrite = false;}
										}
										else
										{
											testingempty = line.Replace("\t","").Replace(" ","");
											if(testingempty.Length == 0){runWrite = false;}
										}
										if(runWrite)
										{
											line += "\r\n"; 
											scriptWriter.Append(line);
										}
									}
								}
							}
						}
						else
						{
							bool multiComment = false;
							bool debuggingHolder = false;
							while (reader.Peek() > -1) 
							{
								// Write out the text.
								runWrite = true;
								line = reader.ReadLine();
								int multiComment1 = line.IndexOf("/*");
								if(multiComment1 > -1) { multiComment = true;}
								int multiComment2 = line.IndexOf("*/");
								if(multiComment2 > -1) { multiComment = false; runWrite = false;}

								#region DEBUG check
								
								if(!multiComment)
								{
									int StartDEBUG = line.IndexOf("##STARTDEBUG##");
									if(StartDEBUG > -1){ debuggingHolder = true;}
									int EndDEBUG = line.IndexOf("##ENDDEBUG##");
									if(EndDEBUG > -1){ debuggingHolder = false; runWrite = false;}
									if(!debuggingHolder)
									{
										#endregion					

										int comment = line.IndexOf("//");
										int debugOn = line.IndexOf("##DEBUG##");
										// Lines are appended with no line break between them, so
										// the resulting script keeps separate lines only where
										// ##newline## is written, and all tabs are removed
										// afterwards.
										if(comment > -1){ line = line.Remove(comment, line.Length - comment);}
										if(debugOn > -1){ runWrite = false;}
										if(runWrite)
										{
											scriptWriter.Append(line); 
										}
									}
								}
							}
							scriptWriter.Replace("\t","");
						}

						reader.Close();
						myStream.Close();

						// These placeholders are replaced only after filtering, so a "//" or line
						// break written this way survives the comment stripping above.
						scriptWriter.Replace("##comment##", "//");
						scriptWriter.Replace("##newline##", "\r\n");

						this.Page.RegisterClientScriptBlock("wm_3_ClientAPI", scriptWriter.ToString());
					}
				}

				#endregion

				string workingScriptShared = ClientScript.GetWorkingScriptShared();
				// RegisterArrayDeclaration adds one element per menu to each named client array,
				// so the elements at the same index across these arrays describe the same menu,
				// with wm_3_n_GCs holding its id.
				Page.RegisterArrayDeclaration("wm_3_isSliding", "false");
				Page.RegisterArrayDeclaration("wm_3_timer", "null");
				Page.RegisterArrayDeclaration("wm_3_GCBorderWidth", "\"" + borderWidth + "\"");
				Page.RegisterArrayDeclaration("wm_3_slideDelay", "\"" +  slideDelay + "\"");
				Page.RegisterArrayDeclaration("wm_3_slideSmootheness", "\"" +  slideSmootheness + "\"");
				Page.RegisterArrayDeclaration("wm_3_n_GCs", "\"" + UniqueID + "\"");

				Page.RegisterClientScriptBlock("wm_3_workingScriptShared", workingScriptShared);
				Page.RegisterArrayDeclaration("wm_3_rememberOpenGroup", rememberOpenGroup);
				
				#endregion
			}
			else
			{
				// Downlevel pages get only the shared downlevel script, and none of the uplevel
				// client arrays.
				string downlevelScriptShared = ClientScript.GetDownlevelShared();
				Page.RegisterClientScriptBlock("wm_GC_DownlevelShared", downlevelScriptShared);
			}

			string startupScript = ClientScript.GetStartupScript();
			Page.RegisterStartupScript("wm_GC_startupScript", startupScript);
			// The hidden field is posted back empty unless client script fills it; GroupSubmitted
			// and Render read it on the next postback.
			Page.RegisterHiddenField("wm_3_submitFields", "");
		}

		#region helper methods - only for internal use

		// Replaces each '_' found from index 2 onward with ':', leaving the first two characters
		// untouched and stopping after 100 replacements; "ab_c_d" becomes "ab:c:d" and "_x_y"
		// becomes "_x:y".
		private string IdSeperatorUnderscoreToColon(string IdSource)
		{
			string targetString = IdSource ;

			for(int i = 0; targetString.IndexOf('_',2) != -1  && i < 100; i++)
			{
				int o = targetString.IndexOf('_',2) ;
				targetString = targetString.Remove(o, 1);
				targetString = targetString.Insert(o, ":");
			}
			return targetString;
		}

		private static string EscapeScriptString(string value)
		{
			if(value == null)
			{
				return "";
			}
			StringBuilder sb = new StringBuilder(value.Length);
			foreach(char ch in value)
			{
				if(ch < 0x20 || ch == '"' || ch == '\'' || ch == '\\' || ch == '<' || ch == '>' || ch == '&' || ch == '\u2028' || ch == '\u2029')
				{
					sb.Append("\\u");
					sb.Append(((int)ch).ToString("x4"));
				}
				else
				{
					sb.Append(ch);
				}
			}
			return sb.ToString();
		}

        #endregion

        // Builds a fixed extra group, a header label plus a canvas table of text and links, and
        // inserts it first in Controls so it renders above all other groups.
        private void AddNagGroup(System.Web.UI.HtmlTextWriter output)
        {
            string grpHeaderFontCtrl = "color:white;font-family:verdana;font-size:12px";
            string grpHeaderTblHeight = "16px";

            // The ids start with the IdSeparator, so appending them to this UniqueID yields header
            // and canvas ids in the same separated form as real groups.
            string groupId = IdSeparator + "_wm0";
            string headerId = groupId + IdSeparator + "_wm0";
            string canvasId = groupId + IdSeparator + "_wm1";

            //GroupTemplate 
            AddManualGroup nagGroup = new AddManualGroup();
            nagGroup.ID = groupId;
            nagGroup.GroupHeader = new ManualHeader();
            // The header and canvas ids are this UniqueID plus the separated suffixes, in the same
            // separated form used to match this menu's header ids.
            nagGroup.GroupHeader.ID = this.UniqueID + headerId;
            
            nagGroup.GroupCanvas = new ManualCanvas();
            nagGroup.GroupCanvas.ID = this.UniqueID + canvasId;



            //GroupHeader
            nagGroup.GroupHeaderStyles.HorisontalAlign = "left";
            nagGroup.GroupHeaderStyles.BackgroundColor = "#3366cc";
            nagGroup.GroupHeaderStyles.Height = grpHeaderTblHeight;
            nagGroup.GroupHeaderStyles.BorderColor = "#3366cc";
            nagGroup.GroupHeaderStyles.BorderStyle = "solid";
            nagGroup.GroupHeaderStyles.BorderWidth = "1";

            // The header's click runs the client sliding function for its own id, the same client
            // API that uplevel menus register.
            nagGroup.GroupHeaderStyles.OnClickOverride = "wm_3_StartSlide(this.id)";
            
            if (Browser == BrowserEnum.Downlevel)
            {
                // Downlevel headers get a full-size one-cell table before the label, to take up
                // the header area as downlevel output does.
                System.Web.UI.WebControls.Table tbl = new Table();

                tbl.Attributes.Add("width", "100%");
                tbl.Attributes.Add("height", "100%");
                tbl.Rows.Add(new TableRow());
                tbl.Rows[0].Controls.Add(new TableCell());
                
                nagGroup.GroupHeader.Controls.Add(tbl);
            }

            System.Web.UI.WebControls.Label lbl = new Label();
            lbl.Attributes.Add("style", grpHeaderFontCtrl);
            lbl.Text = "SlidingMenu";

            nagGroup.GroupHeader.Controls.Add(lbl);

            //GroupCanvasStyles
            string scrollbarArrowColor = "white";
            string scrollbarColors = "#3366cc";

            nagGroup.GroupCanvasStyles.BackgroundColor = "#3366cc";
            nagGroup.GroupCanvasStyles.HorisontalScrollbar = "auto";
            nagGroup.GroupCanvasStyles.Scrollbar3dlightColor = scrollbarColors;
            nagGroup.GroupCanvasStyles.ScrollbarArrowColor = scrollbarArrowColor;
            nagGroup.GroupCanvasStyles.ScrollbarBaseColor = scrollbarColors;
            nagGroup.GroupCanvasStyles.ScrollbarDarkshadowColor = scrollbarColors;
            nagGroup.GroupCanvasStyles.ScrollbarFaceColor = scrollbarColors;
            nagGroup.GroupCanvasStyles.ScrollbarHighlightColor = scrollbarColors;
            nagGroup.GroupCanvasStyles.ScrollbarShadowColor = scrollbarColors;
            nagGroup.GroupCanvasStyles.ScrollbarTrackColor = scrollbarColors;
            //GroupCanvas

            System.Web.UI.WebControls.Label lblVersion = new Label();
            lblVersion.Text = "SlidingMenu Freeware version 2.0 by Syvivik&nbsp;©";
            lblVersion.Attributes.Add("style", grpHeaderFontCtrl);

            System.Web.UI.WebControls.HyperLink linkSyvivik = new HyperLink();
            linkSyvivik.Text = "www.syvivik.example";
            linkSyvivik.NavigateUrl = "http://www.syvivik.example/?product=slidingmenu";
            linkSyvivik.Attributes.Add("style", grpHeaderFontCtrl);
            
            System.Web.UI.WebControls.HyperLink linkSyvivikPurchase = new HyperLink();
            linkSyvivikPurchase.Text = "purchase";
            linkSyvivikPurchase.NavigateUrl = "http://www.syvivik.example/?product=slidingmenu&topic=purchase";
            linkSyvivikPurchase.Attributes.Add("style", grpHeaderFontCtrl);

            System.Web.UI.WebControls.Table tblUpgrade = new Table();
            tblUpgrade.Attributes.Add("cellpadding", "7px");
            
            System.Web.UI.WebControls.Label lblUpgrade1 = new Label();
            lblUpgrade1.Text = "&nbsp;SlidingMenu today and make this Group go away";
            lblUpgrade1.Attributes.Add("style", grpHeaderFontCtrl);
            System.Web.UI.WebControls.Label lblUpgrade2 = new Label();
            lblUpgrade2.Text = "Syvivik&nbsp;© is a one man company focusing on a special interest of mine - navigational solutions in virtual space. SlidingMenu is a result of this interest.";
            lblUpgrade2.Attributes.Add("style", grpHeaderFontCtrl);
            System.Web.UI.WebControls.Label lblUpgrade3 = new Label();
            lblUpgrade3.Text = "Apart from making components, being in contact with needs of business is another interest of mine. Therefore I also do freelance programming (C#, ASP.NET, XML, SQL), please contact me on <a href=\"mailto:contact@syvivik.example\" style=\"color:white\">contact@syvivik.example</a> whether I can help you with your programming needs.";
            lblUpgrade3.Attributes.Add("style", grpHeaderFontCtrl);

            tblUpgrade.Rows.Add(new TableRow());
            tblUpgrade.Rows[0].Controls.Add(new TableCell());
            tblUpgrade.Rows[0].Controls[0].Controls.Add(lblVersion);
            tblUpgrade.Rows.Add(new TableRow());
            tblUpgrade.Rows[1].Controls.Add(new TableCell());
            tblUpgrade.Rows[1].Controls[0].Controls.Add(linkSyvivik);
            tblUpgrade.Rows.Add(new TableRow());
            tblUpgrade.Rows[2].Controls.Add(new TableCell());
            tblUpgrade.Rows[2].Controls[0].Controls.Add(linkSyvivikPurchase);
            tblUpgrade.Rows[2].Controls[0].Controls.Add(lblUpgrade1);
            tblUpgrade.Rows.Add(new TableRow());
            tblUpgrade.Rows[3].Controls.Add(new TableCell());
            tblUpgrade.Rows[3].Controls[0].Controls.Add(lblUpgrade2);
            tblUpgrade.Rows.Add(new TableRow());
            tblUpgrade.Rows[4].Controls.Add(new TableCell());
            tblUpgrade.Rows[4].Controls[0].Controls.Add(lblUpgrade3);

            nagGroup.GroupCanvas.Controls.Add(tblUpgrade);

            // AddAt(0) puts the group ahead of every parsed template, so the loops that follow in
            // Render see it first and give it index 0.
            Controls.AddAt(0, nagGroup);
        }

        protected override void Render(HtmlTextWriter output)
        {
            output.AddAttribute("id", this.UniqueID);
			
            // Visible overflow and a relative position, unless one is set in either case, are
            // needed because uplevel groups are written as absolutely positioned divs inside this
            // element.
            Style.Add("overflow-y", "visible");
            Style.Add("overflow-x", "visible");

            string spos = Style["position"];
            if (spos == null)
            {
                spos = Style["POSITION"];
                if (spos == null)
                {
                    Style.Add("position", "relative");
                }
            }

            foreach (string cssprop in Style.Keys)
            {
                output.AddStyleAttribute(cssprop, Style[cssprop]);
            }
            if (SlidingMenuStyles != null)
            {
                // The menu style is merged into ControlStyle so its settings render as attributes
                // of the outer element.
                ControlStyle.CopyFrom(SlidingMenuStyles);
                ControlStyle.AddAttributesToRender(output);
            }


            if (Browser == BrowserEnum.Uplevel)
            {
                output.RenderBeginTag(HtmlTextWriterTag.Div);
            }
            else
            {
                string w;
                string h;
                w = SlidingMenuStyles.Width.ToString();
                // An empty Unit renders as an empty string, so an unset downlevel width or height
                // falls back to 200.
                if (w == "")
                {
                    w = "200";
                }
                h = SlidingMenuStyles.Height.ToString();
                if (h == "")
                {
                    h = "200";
                }
                output.AddAttribute(HtmlTextWriterAttribute.Border, SlidingMenuStyles.BorderWidth.ToString());
                
                output.AddAttribute(HtmlTextWriterAttribute.Width, w);
                output.AddAttribute(HtmlTextWriterAttribute.Height, h);
                output.RenderBeginTag(HtmlTextWriterTag.Table);
            }

            #region antal templates holder
            // Counts templates and groups before anything is rendered, since the startup group and
            // the last-template flag both depend on these totals.
            foreach (Control c in Controls)
            {
                if (c is AddManualGroup || c is DataBound)
                {
                    this._templateCount++;
                    if (c is DataBound)
                    {
                        _groupCount += ((DataBound)c).GroupCount;
                    }
                    else
                    {
                        _groupCount++;
                    }
                }
            }
            #endregion
            #region _templateGroupCounter for GroupToOpen holder & calculate 'LastTemplate'

            int Grupper = 0;
            // The extra group is added only for a freeware license with more than one group; the
            // group total grows by one for it.
            if (lic.LicenseType == LicenseType.Freeware && _groupCount > 1)
            {
                _groupCount += 1;
                AddNagGroup(output);
            }
            HeaderTemplateContainer tgContDynamic;
            foreach (Control c in Controls)
            {
                if (c is DataBound)
                {
                    Grupper += ((DataBound)c).GroupCount;
                    // An open group already chosen, whether set by the page or by an earlier
                    // template, is not replaced by a data-bound block's choice.
                    if(GroupToOpen == null)
                    {
                        if (((DataBound)c).OpenThisGroupAtStartup != "none")
                        {
                            GroupToOpen = "wm_GH_" + ((DataBound)c).OpenThisGroupAtStartup;
                        }
                        else if (Grupper == _groupCount)
                        {
                            tgContDynamic = null;
                            foreach (Control cd in ((DataBound)c).Controls)
                            {
                                if (cd is HeaderTemplateContainer)
                                {
                                    tgContDynamic = (HeaderTemplateContainer)cd;
                                }
                            }
                            // A block without groups leaves GroupToOpen unset.
                            if (tgContDynamic != null)
                                GroupToOpen = "wm_GH_" + tgContDynamic.UniqueID;
                        }
                    }
                }
                else if (c is AddManualGroup)
                {
                    ((AddManualGroup)c).GroupIndex = Grupper;
                    // Each manual group takes the running group index before the count advances,
                    // so its index matches its position among all groups.
                    Grupper += 1;

                    if (((AddManualGroup)c).GroupHeaderStyles.OpenThisGroupAtStartup && GroupToOpen == null)
                    {
                        GroupToOpen = "wm_GH_" + ((AddManualGroup)c).GroupHeader.UniqueID;
                    }
                    // On downlevel postbacks a submitted header wins even over a group already
                    // chosen, because the check ignores GroupToOpen.
                    if (Browser == BrowserEnum.Downlevel && GroupSubmitted(((AddManualGroup)c).GroupHeader.UniqueID))
                    {
                        GroupToOpen = "wm_GH_" + ((AddManualGroup)c).GroupHeader.UniqueID;
                    }

                    // Reaching the final group with no choice yet makes the last group the
                    // default, e.g. with three unflagged manual groups the third opens.
                    if (Grupper == _groupCount && GroupToOpen == null)
                    {
                        GroupToOpen = "wm_GH_" + ((AddManualGroup)c).GroupHeader.UniqueID;
                    }
                }
            }

            #endregion

            // Expects wm_3_submitFields in the posted form. An entry is taken when it contains "_"
            // plus this UniqueID plus the IdSeparator and has two more separators than the UniqueID,
            // which means it is a header id of this menu. The last such entry wins.
            if (Browser == BrowserEnum.Uplevel && SlidingMenuStyles.RememberOpenGroup != "false" && Page.IsPostBack)
            {
                string[] submitFields = HttpContext.Current.Request.Form["wm_3_submitFields"].Split(',');
                int menuSeperatorCount = NumberOfCharacterInString(IdSeparator.ToString(), this.UniqueID);

                for (int i = 0; i < submitFields.Length; i++)
                {
                    int strSeperatorCount = NumberOfCharacterInString(IdSeparator.ToString(), submitFields[i]);
                    if (submitFields[i].IndexOf("_" + this.UniqueID + IdSeparator) != -1 && strSeperatorCount == menuSeperatorCount + 2)
                    {
                        GroupToOpen = submitFields[i];
                    }
                }
            }
            // Escaping keeps a posted or configured id from breaking out of the quoted client
            // literal; a null GroupToOpen becomes an empty string.
            this.Page.RegisterArrayDeclaration("wm_3_GToOpen", "\"" + EscapeScriptString(GroupToOpen) + "\"");

			#region calculate 'LastTemplate'
			_lastTemplate = false;

			#region render Controls
			int tgCounter = 0;
			foreach(Control c in Controls)
			{
				if(c is AddManualGroup)
				{
					tgCounter ++;
					// The counter reaches _templateCount only on the last template, so
					// _lastTemplate is true while that one renders.
					if(_templateCount == tgCounter)
					{
						_lastTemplate = true;
					}

					if(Browser == BrowserEnum.Uplevel)
					{
						// Uplevel manual groups get an absolutely positioned wrapper div with
						// hidden overflow, whose id is the group's UniqueID prefixed with wm_G_.
						output.WriteBeginTag("div");
						output.WriteAttribute("id", "wm_G_" + c.UniqueID);
						output.WriteAttribute("style", "position:absolute;overflow-x:hidden;overflow-y:hidden");
						output.Write('>');
						c.RenderControl(output);
						output.WriteEndTag("div");
					}
					else
					{
						c.RenderControl(output);
					}
				}
				if(c is DataBound)
				{
					tgCounter ++;
					if(_templateCount == tgCounter)
					{
						_lastTemplate = true;
					}
					c.RenderControl(output);
				}
			}
			// Closes the div or table opened above, whichever the browser check chose.
			output.RenderEndTag();
			#endregion
			#endregion
		}
	}
}
