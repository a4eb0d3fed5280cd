/*
 * Control designer for the sliding menu: at design time it shows a fixed sample table of colored
 * header rows around a canvas row instead of rendering the control. On the first request for
 * design-time HTML it also finds the Visual Studio instance hosting this process through the COM
 * running object table and, in the active .aspx or .ascx document, adds an xmlns:wm namespace
 * declaration if it is missing. Errors while building the sample are shown as a placeholder
 * message.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Runtime.InteropServices;
using System.Security;
using System.Diagnostics;
using System.Web.SessionState;
using System.ComponentModel;
using System.ComponentModel.Design;
using EnvDTE;

namespace Prisaza.Controls.Menues
{	
	public class SlidingMenuDesigner: ControlDesigner
	{
		public IComponentChangeService m_changeService;
		public IComponentChangeService m_testService;
		public IDesignerHost m_designer;

		/// <summary>
		/// HRESULT success code returned by the ole32 calls below.
		/// </summary>
		const uint S_OK = 0;

		/// <summary>
		/// Both ole32 functions take a reserved first argument that must be zero and return an
		/// HRESULT.
		/// </summary>
		[DllImport("ole32.dll")]
		public static extern uint GetRunningObjectTable(uint res, out UCOMIRunningObjectTable ROT);

		[DllImport("ole32.dll")]
		public static extern uint CreateBindCtx(uint res, out UCOMIBindCtx ctx);

		public SlidingMenuDesigner()
		{
			this.ReadOnly = true;
		}

		/// <summary>
		/// Makes the designer wait until the document has fully loaded before asking for
		/// design-time HTML.
		/// </summary>
		public override bool DesignTimeHtmlRequiresLoadComplete
		{
			get
			{
				return true;
			}
		}


		public override bool AllowResize
		{
			get
			{
				return false;
			}
		}	


		/// <summary>
		/// Keeps AddNamespace to one run per designer instance; it is set only after AddNamespace
		/// returns, so an exception there leaves it false and the next call tries again.
		/// </summary>
		private bool mboolNamespaceWritten = false;
		
		#region Design-time HTML generation
		public override string GetDesignTimeHtml()
		{
			// AddNamespace sits outside the try below, so its exceptions are not turned into the
			// error placeholder.
			if (!mboolNamespaceWritten)
			{
				this.AddNamespace();
				mboolNamespaceWritten = true;
			}

			try
			{
				// The sample is static: nothing is read from the control, so its groups and styles
				// do not change what the designer shows.
				HtmlTextWriter writer = new HtmlTextWriter(new StringWriter());

				writer.WriteBeginTag("table");
				writer.WriteAttribute("border", "1");
				writer.WriteAttribute("cellpadding", "2");
				writer.WriteAttribute("cellspacing", "2");
				// WriteBeginTag leaves the tag open for attributes, so the closing bracket is
				// written by hand.
				writer.Write('>');


				writer.WriteBeginTag("tr");
				writer.WriteAttribute("bgcolor", "red");
				writer.Write('>');
				
				writer.WriteFullBeginTag("td");
				// These style attributes attach to the span rendered next, not to the td written
				// above.
				writer.AddStyleAttribute(HtmlTextWriterStyle.Color, "white");
				writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, "12");
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
				writer.Write("GroupHeader");
				writer.RenderEndTag();
				writer.WriteEndTag("td");

				writer.WriteEndTag("tr");


				writer.WriteBeginTag("tr");
				writer.WriteAttribute("bgcolor", "green");
				writer.Write('>');
				
				writer.WriteFullBeginTag("td");
				writer.AddStyleAttribute(HtmlTextWriterStyle.Color, "white");
				writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, "12");
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
				writer.Write("GroupHeader");
				writer.RenderEndTag();
				writer.WriteEndTag("td");

				writer.WriteEndTag("tr");


				writer.WriteBeginTag("tr");
				writer.WriteAttribute("bgcolor", "#ffffff");
				writer.Write('>');
				
				writer.WriteBeginTag("td");
				writer.WriteAttribute("align", "center");
				writer.Write('>');

				writer.AddStyleAttribute(HtmlTextWriterStyle.Color, "green");
				writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, "12");
				writer.AddStyleAttribute(HtmlTextWriterStyle.FontWeight, "bold");
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
				// Written raw, so the br and nbsp markup reaches the output unencoded.
				writer.Write("&nbsp;<br>Group<br>Canvas<br>&nbsp;");
				writer.RenderEndTag();

				writer.WriteEndTag("td");

				writer.WriteEndTag("tr");


				writer.WriteBeginTag("tr");
				writer.WriteAttribute("bgcolor", "blue");
				writer.Write('>');
				
				writer.WriteFullBeginTag("td");
				writer.AddStyleAttribute(HtmlTextWriterStyle.Color, "white");
				writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, "12");
				writer.RenderBeginTag(HtmlTextWriterTag.Span);
				writer.Write("GroupHeader");
				writer.RenderEndTag();
				writer.WriteEndTag("td");

				writer.WriteEndTag("tr");


				writer.WriteEndTag("table");
				return writer.InnerWriter.ToString();

			}
			catch (Exception err)
			{
				return GetErrorDesignTimeHtml(err);
			}
		}
		#endregion

		
		#region Nice messages in designer
		protected override string GetEmptyDesignTimeHtml()
		{
			string message = "Please add some Group's, (shift to HTML view)";
			return this.CreatePlaceHolderDesignTimeHtml(message);
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			// Joins the fixed text, a line break and the exception message into one HTML fragment.
			string message = string.Format("{0}{1}{2}{3}", "There was an error and the control can't be displayed:", "<br>", "Exception:", e.Message);
			return this.CreatePlaceHolderDesignTimeHtml(message);
		}
		#endregion


		#region IDE Namespace Registration
		/// <summary>
		/// Kind of document AddNamespace edits; Unknown leaves the document untouched.
		/// </summary>
		enum ContainerTypeEnum
		{
			Unknown = 0,
			Page = 1,
			UserControl = 2
		}
		//Get a reference to the currently running instance of the Visual Studio IDE.
		private static _DTE GetCurrentDTEObject() 
		{							
			DTE DTEObject = null;
			UCOMIRunningObjectTable runningObjectTable;
			uint result = GetRunningObjectTable(0,out runningObjectTable);
			if (result == S_OK)
			{
				UCOMIEnumMoniker enumMoniker;
				runningObjectTable.EnumRunning(out enumMoniker);

				if (enumMoniker != null)
				{					
					// Only one batch of up to 50 entries is fetched, so any later entries in the
					// table are not examined.
					UCOMIMoniker[] monikers = new UCOMIMoniker[50];

					int numFetched;
					enumMoniker.Next(50, monikers, out numFetched);

					string name;
					UCOMIBindCtx bindCtx;
					result = CreateBindCtx(0, out bindCtx);

					//The current process ID
					System.Diagnostics.Process CurrentProcess = System.Diagnostics.Process.GetCurrentProcess();
					string processID = CurrentProcess.Id.ToString();

					// If several entries match, the last one checked is the one returned.
					for (int i = 0; i < numFetched; i++)
					{
						monikers[i].GetDisplayName(bindCtx, null, out name);
						// The display name ends with ":" and the id of the process that registered it.
						if ((name.IndexOf("VisualStudio.DTE") != -1) && name.EndsWith(":" + processID))
						{
							object objref;
							runningObjectTable.GetObject(monikers[i], out objref);
							DTEObject = (DTE) objref;
						}
					}
				}
			}

			// Null when the table cannot be read or no entry matches.
			return (_DTE) DTEObject;
		}

		/// <summary>
		/// Edits the source of the active document through the IDE automation objects; it returns
		/// without changes when no IDE instance is found or the document is neither a page nor a
		/// user control.
		/// </summary>
		public void AddNamespace() 
		{
			//Declare variables
			_DTE dte;
			Document doc;
			string docName;
			TextSelection tSel;
			HTMLWindow htmlWin;
			vsHTMLTabs curTab;
			string namespaceRef;

			//Get the currently running VisualStudio.NET IDE
			dte = GetCurrentDTEObject();
			if (dte == null)
			{
				return;
			}

			//Determine what type of document we're dealing with
			doc = dte.ActiveDocument;
			docName = doc.Name;
			ContainerTypeEnum containerType = ContainerTypeEnum.Unknown;
			// The extension check is case-sensitive and needs more than five characters:
			// "Default.aspx" is a Page, while "x.ASPX" or ".aspx" stays Unknown.
			if (docName.Length > 5 && docName.Substring(docName.Length - 5, 5) == ".aspx")
			{
				containerType = ContainerTypeEnum.Page;
			}
			else if (docName.Length > 5 && docName.Substring(docName.Length - 5, 5) == ".ascx")
			{
				containerType = ContainerTypeEnum.UserControl;
			}

			if (containerType == ContainerTypeEnum.Page || containerType == ContainerTypeEnum.UserControl)
			{
				//Check if the namespace already exists
				string namespaceTest = "xmlns:wm=\"http://www.menu-vendor.example/schemas/SlidingMenu-v2-0-IntelliSense\"";
				// The test string has no leading space so it matches wherever the attribute sits
				// in the tag; the inserted text keeps the space to separate it from the tag name.
				namespaceRef = " xmlns:wm=\"http://www.menu-vendor.example/schemas/SlidingMenu-v2-0-IntelliSense\"";

				//Swith to Source view 
				htmlWin = ((HTMLWindow)(doc.ActiveWindow.Object));
				//Record whatever view the document is currently in so it can be restored at the end.
				curTab = htmlWin.CurrentTab;
				htmlWin.CurrentTab = vsHTMLTabs.vsHTMLTabsSource;

				tSel = (TextSelection)(doc.Selection);

				tSel.EndOfDocument(false);

				if (containerType == ContainerTypeEnum.Page)
				{
					// Both branches end in break, so the body runs at most once and inserts at
					// most one declaration.
					while (tSel.FindText("<body", ((int)(vsFindOptions.vsFindOptionsFromStart))))
					{
						//Get the starting line and character offset of the found <body tag
						long startLine = tSel.TopPoint.Line;
						long startOffset = tSel.TopPoint.LineCharOffset;

						// Selecting everything moves the selection, which is why the saved line
						// and offset are used to return to the tag before inserting.
						tSel.SelectAll();
						string wholeDoc = tSel.Text;
						int bodyPosition = wholeDoc.IndexOf("<body");
						int tagEnd = wholeDoc.IndexOf(">", bodyPosition);
						// Searches only between the first "<body" and the next ">", so a
						// declaration elsewhere in the document is not counted.
						int alreadyExistsPosition = wholeDoc.IndexOf(namespaceTest, bodyPosition, tagEnd - bodyPosition);

						if (alreadyExistsPosition != -1)
						{
							break;
						}
						else
						{
							// Places the caret right after "<body", so the attribute becomes the
							// tag's first attribute.
							tSel.MoveToLineAndOffset(Convert.ToInt32(startLine), Convert.ToInt32(startOffset) + "<body".Length, false);
						}

						EditPoint ep = tSel.TopPoint.CreateEditPoint();
						ep.Insert(namespaceRef);
						break;
					}
				}
				else if (containerType == ContainerTypeEnum.UserControl && !tSel.FindText("<wm" + namespaceRef + ">", ((int)(vsFindOptions.vsFindOptionsFromStart))))
				{
					tSel.MoveTo(1, 0, false);
					EditPoint ep = tSel.TopPoint.CreateEditPoint();
					ep.Insert("<wm" + namespaceRef + ">" + "\r\n");
				}

				//Switch back to old tab.
				htmlWin.CurrentTab = curTab;
			}
		}
		#endregion
	}
}
