/*
 * Provides design-time helpers for Web Forms controls hosted in Visual Studio. Common detects the
 * IDE version from the devenv.exe file version, finds a control's site and physical paths, and
 * converts font and unit sizes to pixels. It also renders a user control inside a hand-built Page
 * through Server.Execute and parses the output as XML. Nodes that an empty page also renders are
 * then stripped, and the styles, scripts and HTML are packed into one delimited string.
 * VSDesignerHelperMethods works through the designer host and root designer to add numbered client
 * scripts, read and write template markup, and raise change notifications; it also drives the
 * EnvDTE model by reflection. Shared state is the version flags and the empty-page render, which
 * is cached on the first LoadUserControl call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.IO;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using System.Collections;

namespace C1.Web.Wijmo.Controls.Design.Utils
{
	public class Common
	{
		/// <summary>
		/// GetActiveDocumentPath resolves this CLSID with Type.GetTypeFromCLSID. The resulting type
		/// serves both as the service key passed to the provider and as the type for the late-bound
		/// member calls.
		/// </summary>
		private static readonly Guid DesignTimeEnvironmentCLSID = new Guid("04A72314-32E9-48E2-9B87-A63603454F3E");
		/// <summary>
		/// Separates the styles, scripts and HTML sections in GetTemplateResult's output, so
		/// splitting on it also splits any rendered content that contains the same sequence.
		/// </summary>
		private const string CONST_SEPARATOR_BLOCKS = "|$#";
		/// <summary>
		/// Separates one entry from the next within the styles section or the scripts section.
		/// </summary>
		private const string CONST_SEPARATOR_BLOCK = "~!@";
		/// <summary>
		/// Separates an entry's kind (href, src or text) from its value, e.g. "src~:~/a.js".
		/// </summary>
		private const string CONST_SEPARATOR_KEYVALUE = "~:~";

		/// <summary>
		/// Only a true result is cached. While the check fails, each get reads devenv.exe again;
		/// once it succeeds the flag stays true for the life of the process.
		/// </summary>
		private static bool isVs2008 = false;
        private static bool isVs2010 = false;
        public static bool IsVS2008
        {
            get
            {
                if (!isVs2008)
                {
                    // The file is looked for in the app domain's base directory, which matches
                    // devenv.exe only when the designer runs inside that process.
                    String file = AppDomain.CurrentDomain.BaseDirectory + @"devenv.exe";
                    try
                    {
                        // Matches on the leading major version, e.g. "9.0.30729.1" gives true. A
                        // missing file or a null FileVersion throws, and the empty catch leaves
                        // the flag false.
                        if (FileVersionInfo.GetVersionInfo(file).FileVersion.StartsWith("9"))
                        {
                            isVs2008 = true;
                        }
                    }
                    catch
                    {
                    }
                }
                return isVs2008;
            }
        }
        public static bool IsVS2010
        {
            get
            {
                if (!isVs2010)
                {
                    String file = AppDomain.CurrentDomain.BaseDirectory + @"devenv.exe";
                    try
                    {
                        // "10.0.30319.1" gives true. The prefix is "10", so a major version of 1
                        // alone would not match.
                        if (FileVersionInfo.GetVersionInfo(file).FileVersion.StartsWith("10"))
                        {
                            isVs2010 = true;
                        }
                    }
                    catch
                    {
                    }
                }
                return isVs2010;
            }
        }

		/// <summary>
		/// Holds the rendered XML of the page with no user control. LoadUserControl builds it once
		/// and reuses it, and every later render is stripped of the nodes found here.
		/// </summary>
		private static XmlDocument _emptyScriptManager;

		#region But not effect on C1Barcodes.

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetActiveDocumentPath(IServiceProvider provider)
		{
			System.Reflection.BindingFlags bindFlags = System.Reflection.BindingFlags.Instance |
				System.Reflection.BindingFlags.Public |
				System.Reflection.BindingFlags.GetProperty;

			// Get the dynamic assembly for Visual Studio.
			Type type = Type.GetTypeFromCLSID(DesignTimeEnvironmentCLSID, false);

			if (type != null)
			{
				// The CLSID type is also the service key. When the type, the service or
				// ActiveDocument is missing, the method falls through to String.Empty.
				object dte = provider.GetService(type);

				// As long as we have acquired what we were looking for;
				// walk the tree of objects to get all the way down to 
				// the Active Document (the Active open page in Visual Studio).
				if (dte != null)
				{
					object activeDocument = type.InvokeMember("ActiveDocument", bindFlags, null, dte, new object[0]);
					if (activeDocument != null)
					{
						object path = activeDocument.GetType().InvokeMember("Path", bindFlags,
							null, activeDocument, new object[0]);

						// The `as` cast gives null when Path is not a string, so callers can
						// receive null, an empty string or a path.
						return path as string;
					}
				}
			}

			return String.Empty;    // Failed to root out the current document.
		}
        ///<summary>
        /// Retrieves the ISite interface from a control. 
        /// We need to go up in the tree untill the ISite gets pointed to a value. 
        /// Web Server Control will have the site set by the time the SetDesignTimeHTML method is called. 
        /// User Control will have its site set only when its in edit mode. 
        /// </summary>  
        public static ISite GetSite(System.Web.UI.Control webControl)
        {
            // Walks up through Parent and returns the first non-null Site in the chain, or null
            // when no control in it is sited.
            if (webControl.Site != null) return webControl.Site;
            Control tracker = webControl.Parent;

            while (tracker != null)
            {
                if (tracker.Site != null) return tracker.Site;
                tracker = tracker.Parent;
            }
            return null;
        }

        public static string ResolvePhysicalPath(System.Web.UI.Control control, string url)
        {
            // Outside a designer no site exists, so the url is returned unchanged.
            ISite site = C1.Web.Wijmo.Controls.Design.Utils.Common.GetSite(control);
            if (site == null)
            {
                return url;
            }

            System.Web.UI.Design.IWebApplication webAppl = (System.Web.UI.Design.IWebApplication)site.GetService(typeof(System.Web.UI.Design.IWebApplication));
            System.Web.UI.Design.IProjectItem item = webAppl.GetProjectItemFromUrl(url);

            if (item == null)
            {
                // A url that is not a project item is rooted by text replacement. For example,
                // "~/img/a.png" with root "C:\Site\" becomes "C:\Site\img/a.png", and its forward
                // slashes remain.
                return url.Replace("~/", webAppl.RootProjectItem.PhysicalPath);
            }

            return item.PhysicalPath;
        }
		#endregion

		#region  Not plum to Controls Design. We need find create another project.

		/// <summary>
		/// Design time has no current request, so this reads true there. InternalRenderView needs
		/// HttpContext.Current and therefore works only while this is false.
		/// </summary>
		public static bool IsDesignMode
		{
			get
			{
				return (HttpContext.Current == null);
			}
		}

		/// <summary>
		/// Named sizes map to fixed pixel values, and relative units are measured against a 16px
		/// base. For example, 12pt gives round(15.96)=16, 0.75em gives 12 and 150% gives 24.
		/// Smaller and Larger share the values of Small and Large. NotSet and unit types not
		/// listed, such as Cm, give 16.
		/// </summary>
		public static float FontUnitToPixels(FontUnit unitSize)
		{
			float iFontSize = 16;
	        switch (unitSize.Type)
	        {
	            case System.Web.UI.WebControls.FontSize.AsUnit:
	
	                switch (unitSize.Unit.Type)
	                {
	                    case UnitType.Pixel:
	                        iFontSize = (float)Math.Round(unitSize.Unit.Value);
	                        break;
	                    case UnitType.Point:
	                        // 1.33 approximates the 96/72 pixels-per-point ratio.
	                        iFontSize = (float)Math.Round(unitSize.Unit.Value * 1.33);
	                        break;
	                    case UnitType.Em:
	                        iFontSize = (float)Math.Round(unitSize.Unit.Value * 16);
	                        break;
	                    case UnitType.Percentage:
	                        // The percentage is taken of the 16px base, so 50% gives 8.
	                        iFontSize = (float)Math.Round(unitSize.Unit.Value * 16 / 100);
	                        break;                
	                    default:
	                            iFontSize = 16;
	                            break;
	                }
	                break;

	            case System.Web.UI.WebControls.FontSize.XXSmall:
	                iFontSize = 9;
	                break;

	            case System.Web.UI.WebControls.FontSize.XSmall:
	                iFontSize = 10;
	                break;

	            case System.Web.UI.WebControls.FontSize.Smaller:
	            case System.Web.UI.WebControls.FontSize.Small:
	                iFontSize = 13;
	                break;

	            case System.Web.UI.WebControls.FontSize.Medium:
	                iFontSize = 16;
	                break;

	            case System.Web.UI.WebControls.FontSize.Larger:
	            case System.Web.UI.WebControls.FontSize.Large:
	                iFontSize = 18;
	                break;

	            case System.Web.UI.WebControls.FontSize.XLarge:
	                iFontSize = 24;
	                break;

	            case System.Web.UI.WebControls.FontSize.XXLarge:
	                iFontSize = 32;
                    break;

                default:
                    iFontSize = 16;
                    break;

			}
			return iFontSize;
		}

		/// <summary>
		/// Converts a Unit to pixels.
		/// </summary>
		/// <param name="val">Unit size</param>
		/// <returns>Return the size in pixels.</returns>
		public static int UnitToPixels(Unit val)
		{
			double dblValue = val.Value;
			switch (val.Type)
			{
				case UnitType.Cm:
					dblValue *= DefaultScreenDPI / 2.54;
					break;
				case UnitType.Em:
					dblValue *= 16;
					break;
				case UnitType.Ex:
					dblValue *= 8;
					break;
				case UnitType.Inch:
					dblValue *= DefaultScreenDPI;
					break;
				case UnitType.Mm:
					dblValue *= DefaultScreenDPI / 25.4;
					break;
				case UnitType.Percentage:
					// Percentages are measured against a 640px width (6.4 = 640/100), so 50% gives
					// 320.
					dblValue *= 6.4; 
					break;
				case UnitType.Pica:
					dblValue *= DefaultScreenDPI / 6;
					break;
				case UnitType.Point:
					dblValue *= DefaultScreenDPI / 72;
					break;
				case UnitType.Pixel:
					break;
				default:
					break;
			}
			// Math.Round rounds halves to even by default, so 2.5 gives 2 and 3.5 gives 4.
			return (int)Math.Round(dblValue);
		}

		/// <summary>
		/// Static field initializers run before any static member reads this field, so UnitToPixels
		/// can use it even though it is declared further down.
		/// </summary>
		private static double DefaultScreenDPI = 96;
		#endregion

		#region  Used for Template.

		/// <summary>
		/// In embedded mode the markup is parsed, and an empty inputString leaves the control null,
		/// so only the bare page renders. Otherwise the control is loaded from path. In both cases
		/// the page passed in does the parsing or loading.
		/// </summary>
		public static string LoadUserControl(string inputString, string path, bool isEmbedded,
			object data, System.Web.UI.Page page, string visualStyle, 
			bool embeddedVisualStyle, string visualStylePath)
		{
            Control controlUsing = null;
            if (isEmbedded)
            {
                if (inputString.Length > 0)
                {
                    controlUsing = page.ParseControl(inputString);
                }
            }
            else
            {
                controlUsing = page.LoadControl(path);
            }
			// The baseline is built on the first call only, with that call's style arguments.
			if (_emptyScriptManager == null)
			{
                _emptyScriptManager = InternalRenderView(null, visualStyle, embeddedVisualStyle, visualStylePath);
			}
            XmlDocument xNow = InternalRenderView(controlUsing, visualStyle, embeddedVisualStyle, visualStylePath);
			// Baseline nodes are removed from the new render before packing, so only what the
			// control adds remains. Both renders start from the same html literal, so their first
			// nodes line up.
			RemoveDuplicateNode(xNow.FirstChild, _emptyScriptManager.FirstChild);
			return GetTemplateResult(xNow);
		}

		/// <summary>
		/// Builds the page by hand: an html literal, a head, and a body whose form holds a
		/// ScriptManager, plus the optional control. Server.Execute renders it, and that call needs
		/// a current HttpContext. The output must be well-formed XML, or LoadXml throws.
		/// </summary>
		private static XmlDocument InternalRenderView(System.Web.UI.Control c, string visualStyle, bool embeddedVisualStyle, string visualStylePath)
		{
			string sResult;
			XmlDocument xDoc = new XmlDocument();
			Page page = new Page();
			System.Web.UI.HtmlControls.HtmlHead _header = new System.Web.UI.HtmlControls.HtmlHead();
			LiteralControl _html = new LiteralControl("<html>\r\n");
			page.Controls.Add(_html);
			page.Controls.Add(_header);
			page.Controls.Add(new LiteralControl("\r\n<body style=\"margin:0px;padding:0px;\">\r\n    "));
			System.Web.UI.HtmlControls.HtmlForm _form = new System.Web.UI.HtmlControls.HtmlForm();
			_form.ID = "form1";
			// Script and resource tags emitted for this ScriptManager appear in both renders, and
			// those shared tags are what RemoveDuplicateNode strips.
			System.Web.UI.ScriptManager _scriptManager = new System.Web.UI.ScriptManager();
			_scriptManager.ID = "scriptManager";
			_scriptManager.SupportsPartialRendering = false;
			_form.Controls.Add(_scriptManager);
			page.Controls.Add(_form);
			page.Controls.Add(new LiteralControl("\r\n</body>\r\n</html>    "));
			if (c != null)
			{
                // This element name is the marker that GetHtmlForTemplate finds by the XPath
                // "//TemplateControl".
                HtmlGenericControl p = new HtmlGenericControl("TemplateControl");
                p.Controls.Add(c);
                _form.Controls.Add(p);
			}
			using (StringWriter sw = new StringWriter())
			{
				// Passing false keeps the current request's form and query string out of the
				// executed page.
				HttpContext.Current.Server.Execute(page, sw, false);
				sResult = sw.ToString();
			}
			xDoc.LoadXml(sResult);
			return xDoc;
		}

		/// <summary>
		/// Remove duplicate scripts to _emptyScriptManager.
		/// </summary>
		private static void RemoveDuplicateNode(XmlNode oriNode, XmlNode duplicateNode)
		{
			// Recurses to the leaves of the baseline and removes each leaf's markup from oriNode's
			// InnerXml by string replacement. Every occurrence anywhere under oriNode is removed,
			// and each assignment re-parses the markup.
			if (!duplicateNode.HasChildNodes)
			{
				if (duplicateNode.NodeType == XmlNodeType.CDATA)
				{
					// A CDATA leaf removes its whole parent element, such as the script element
					// around it. The CDATA text, with its line breaks and "//" markers stripped,
					// is then removed too if it still appears.
					oriNode.InnerXml = oriNode.InnerXml.Replace(duplicateNode.ParentNode.OuterXml, string.Empty);
					string txt = duplicateNode.InnerText.Replace("\r\n", string.Empty).Replace("//", string.Empty);
					if (oriNode.InnerXml.Contains(txt))
					{
						oriNode.InnerXml = oriNode.InnerXml.Replace(txt, string.Empty);
					}
				}
				else if(duplicateNode.Value != "\r\n//")
				{
					// Other leaves are removed by their OuterXml, with one exception: text that is
					// exactly "\r\n//" is kept, since replacing it would cut that fragment out of
					// every script.
					oriNode.InnerXml = oriNode.InnerXml.Replace(duplicateNode.OuterXml, string.Empty);
				}
			}
			else
			{
				foreach (XmlNode node in duplicateNode.ChildNodes)
				{
					RemoveDuplicateNode(oriNode, node);
				}
			}
		}

		private static string GetTemplateResult(XmlDocument xDoc)
		{
			string styles = GetStyles(xDoc);
			string scripts = GetScripts(xDoc);
			string html = GetHtmlForTemplate(xDoc);
			// Output has the form styles|$#scripts|$#html. For example,
			// "href~:~a.css|$#src~:~b.js~!@text~:~x()|$#<div/>"; an empty section leaves two
			// separators side by side.
			return string.Format("{0}{1}{2}{1}{3}", styles, CONST_SEPARATOR_BLOCKS, scripts, html);
		}

		private static string GetStyles(XmlDocument xDoc)
		{
			var result = new ArrayList();

			// Gathers link hrefs first and inline style text after, each group in document order.
			// rel must equal "stylesheet" exactly, including case.
			var linkNodes = xDoc.SelectNodes("//link");
			if (linkNodes == null)
				return "";
			foreach (XmlNode node in linkNodes)
			{
				if (node.Attributes["rel"] != null && node.Attributes["rel"].Value.Equals("stylesheet") &&
					node.Attributes["href"] != null)
				{
					result.Add(string.Format("href{0}{1}", CONST_SEPARATOR_KEYVALUE, node.Attributes["href"].Value));
				}
			}
			var styleNodes = xDoc.SelectNodes("//style");
			if (styleNodes == null)
				return "";
			foreach (XmlNode node in styleNodes)
			{
                // Empty style elements add no entry.
                if (!node.InnerText.Equals(string.Empty))
                {
                    result.Add(string.Format("text{0}{1}", CONST_SEPARATOR_KEYVALUE, node.InnerText));
                }
			}
			// An empty list joins to "", which leaves that section empty.
			return string.Join(CONST_SEPARATOR_BLOCK, (string[])result.ToArray(typeof(string)));
		}

		private static string GetScripts(XmlDocument xDoc)
		{
			var result =  new ArrayList();
			var scriptNodes = xDoc.SelectNodes("//script");
			if (scriptNodes == null)
				return "";
			foreach (XmlNode node in scriptNodes)
			{
				// A script with src is recorded only by its src, and any inline text it has is
				// ignored. Scripts with neither src nor text are skipped.
				if (node.Attributes["src"] != null)
				{
					result.Add(string.Format("src{0}{1}", CONST_SEPARATOR_KEYVALUE, node.Attributes["src"].Value));
				}
				else if (!node.InnerText.Equals(string.Empty))
				{
					result.Add(string.Format("text{0}{1}", CONST_SEPARATOR_KEYVALUE, node.InnerText));
				}
			}
			return string.Join(CONST_SEPARATOR_BLOCK, (string[])result.ToArray(typeof(string)));
		}

		private static string GetHtmlForTemplate(XmlDocument xDoc)
		{
			var controlNode = xDoc.SelectSingleNode("//TemplateControl");
			if (controlNode == null)
				return string.Empty;
			// Returns the inner markup without the marker wrapper. The result is empty when no
			// control was rendered.
			return controlNode.InnerXml;
		}

		#endregion
	}

    public class VSDesignerHelperMethods
    {
        public VSDesignerHelperMethods()
        {
        }

		/// <summary>
		/// Adds the block under the lowest free id. The number n starts at 1 and goes up while
		/// "VelteNorClientScript"+n is taken. For example, taken suffixes 1, 2 and 4 give id ...3.
		/// The loop runs at most Count times, so n never exceeds Count+1. Nothing is added when no
		/// root designer is found.
		/// </summary>
		public static void AddScriptBlockToDocument(ControlDesigner designer, string block)
		{
			WebFormsRootDesigner rootDesigner = GetWebFormsRootDesigner(designer);
			if (rootDesigner == null)
			{
				return;
			}
			var scriptItems = rootDesigner.GetClientScriptsInDocument();

			List<String> lstUsingIds = new List<string>();
			int startResult = 1;

			if (scriptItems !=null)
			{
				foreach (ClientScriptItem csi in scriptItems)
				{
					// IndexOf matches the prefix anywhere in the id, and Replace strips every
					// occurrence. A suffix that is not a plain number therefore never blocks a
					// candidate.
					if (!String.IsNullOrEmpty(csi.Id) && csi.Id.IndexOf("VelteNorClientScript") > -1)
					{
						lstUsingIds.Add(csi.Id.Replace("VelteNorClientScript", ""));
					}
				}
			}
			if (lstUsingIds.Count > 0)
			{
				for (int idx = 0; idx < lstUsingIds.Count; idx++)
				{
					if (!lstUsingIds.Contains(startResult.ToString()))
					{
						break;
					}
					startResult += 1;
				}
			}
			string id = "VelteNorClientScript" + startResult.ToString();

			// The ClientScriptItem gets an empty source and language, the type "text/javascript",
			// and the block prefixed with a newline.
			rootDesigner.AddClientScriptToDocument(new ClientScriptItem("\n" + block, 
				string.Empty, string.Empty, "text/javascript", id ));
		}

		public static ClientScriptItemCollection GetClientScriptsInDocument(ControlDesigner designer)
		{
			WebFormsRootDesigner rootDesigner = GetWebFormsRootDesigner(designer);
			if (rootDesigner == null)
			{
				// Returns null when the designer chain cannot be resolved, so callers must check
				// before enumerating.
				return null;
			}
			return rootDesigner.GetClientScriptsInDocument();
		}

		public static WebFormsRootDesigner GetWebFormsRootDesigner(ControlDesigner designer)
		{
			// Goes from designer to component, site, IDesignerHost and the root component's
			// designer. Null is returned at any missing link, or when the root designer is not a
			// WebFormsRootDesigner.
			if (designer != null)
			{
				if (designer.Component != null)
				{
					if (designer.Component.Site != null)
					{
						IDesignerHost designerHost = designer.Component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
						if (designerHost != null)
						{
							if (designerHost.RootComponent != null)
							{
								return designerHost.GetDesigner(designerHost.RootComponent) as WebFormsRootDesigner;
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Switch the source tag of scripts in source view.
		/// </summary>
		public static bool SwitchToHtmlViewAndSelectFunction(IServiceProvider provider, string function, string comment)
		{
			System.Reflection.BindingFlags bindFlags = System.Reflection.BindingFlags.Instance |
				System.Reflection.BindingFlags.Public |
				System.Reflection.BindingFlags.GetProperty;
			System.Reflection.BindingFlags bindFlags1 = System.Reflection.BindingFlags.Instance |
				System.Reflection.BindingFlags.Public |
				System.Reflection.BindingFlags.InvokeMethod;

			System.Reflection.Assembly envdteAssembly;
			object oEnvDTEService = null, oActiveDocument = null, oActiveWindow = null, oActiveWindowObject = null, oHTMLTabsSource = null;
			Enum enumHTMLTabs = null;

			if (GetEnvDteActiveDocumentMembers(provider, out envdteAssembly, out oEnvDTEService, out oActiveDocument, out oActiveWindow,
				 out oActiveWindowObject, out enumHTMLTabs, out oHTMLTabsSource) == false)
			{
				return false;
			}

			Type type = envdteAssembly.GetType("EnvDTE.HTMLWindow");
			if (type != null)
			{
				// Switches the HTML window to its source tab. If the HTMLWindow type cannot be
				// found, the tab is left as is and the search still runs.
				type.GetProperty("CurrentTab").SetValue(oActiveWindowObject, oHTMLTabsSource, null);
			}
			type = envdteAssembly.GetType("EnvDTE.Document");
			object oSelection = type.GetProperty("Selection").GetValue(oActiveDocument, null);

			if (oSelection != null)
			{
				type = envdteAssembly.GetType("EnvDTE.TextSelection");
				if (type != null)
				{
					// The caret goes to the start of the document, the function text is found, and
					// the selection is collapsed. The following search for the comment therefore
					// selects the first occurrence of the comment after the function.
					type.InvokeMember("MoveToLineAndOffset", System.Reflection.BindingFlags.InvokeMethod, null, oSelection, new object[3] { 1, 1, false });
					type.InvokeMember("FindText", System.Reflection.BindingFlags.InvokeMethod, null, oSelection, new object[2] { function, 0 });
					type.InvokeMember("Collapse", System.Reflection.BindingFlags.InvokeMethod, null, oSelection, new object[0] { });
					type.InvokeMember("FindText", System.Reflection.BindingFlags.InvokeMethod, null, oSelection, new object[2] { comment, 0 });
					object object1 = envdteAssembly.GetType("EnvDTE.HTMLWindow").InvokeMember("Parent", bindFlags, null, oActiveWindowObject, new object[0] { });
					type = envdteAssembly.GetType("EnvDTE.Window");
					if (object1 != null)
					{
						// The parent Window is activated so that the selection is shown to the
						// user.
						type.InvokeMember("Activate", bindFlags1, null, object1, new object[0] { });
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Refreshes the design time rendering for the Control and any props
		/// </summary>
		/// <param name="control">The web control whose PersistenceMode changed</param>
		/// <param name="propName">The name of the property whose PersistenceMode changed</param>
		public static void UpdateDesigner(object control, string propName)
		{
			// A null propName still raises a change notification, with no member descriptor.
			UpdateDesigner(control, new string[] { propName });
		}

		/// <summary>
		/// Refreshes the design time rendering for the Control and any props
		/// </summary>
		/// <param name="control">The web control whose PersistenceMode changed</param>
		/// <param name="props">The names of the properties whose PersistenceMode changed</param>
		public static void UpdateDesigner(object control, string[] props)
		{
			// Returns without doing anything unless control is a sited IComponent whose host
			// yields a ControlDesigner. It then raises OnComponentChanged once per name, with null
			// old and new values.
			if (props == null)
			{
				return;
			}

			IComponent scriptControl = (control is IComponent) ? (IComponent)control : null;
			if (scriptControl == null)
			{
				return;
			}

			ISite scriptSite = scriptControl.Site;
			if (scriptSite == null)
			{
				return;
			}

			object changeService = null;
			object designer = scriptSite.GetService(typeof(System.ComponentModel.Design.IDesignerHost));

			if (designer is System.ComponentModel.Design.IDesignerHost)
			{
				changeService = ((System.ComponentModel.Design.IDesignerHost)designer).GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
				// The variable is reused: it first holds the host and then the control's designer.
				designer = ((System.ComponentModel.Design.IDesignerHost)designer).GetDesigner(((IComponent)control));
			}

			if (!(designer is System.Web.UI.Design.ControlDesigner))
			{
				return;
			}

			if (changeService is System.ComponentModel.Design.IComponentChangeService)
			{
				for (int i = 0; i < props.Length; i++)
				{
					string propName = props[i];
					// Unknown names also give a null descriptor, because the collection indexer
					// returns null for them.
					MemberDescriptor propDesc = (propName == null) ? null : TypeDescriptor.GetProperties(control)[propName];
					((System.ComponentModel.Design.IComponentChangeService)changeService).OnComponentChanged(((IComponent)control), propDesc, null, null);
				}
			}
		}

		internal static string GetTemplateContent(Control control, string templatePropertyName)
		{
			// Returns "" for a null control, an unknown property or an unset template; otherwise
			// the template is instantiated and persisted.
			if (control == null)
			{
				return "";
			}
			PropertyDescriptor templateProperty = TypeDescriptor.GetProperties(control)[templatePropertyName];
			if (templateProperty != null)
			{
				ITemplate templateValue = (ITemplate)templateProperty.GetValue(control);
				if (templateValue == null) return "";
				return VSDesignerHelperMethods.GetTemplateContent(control, templateValue);
			}
			return "";
		}

		internal static string GetTemplateContent(Control control, ITemplate template)
		{
			// The template is instantiated into a throwaway naming container, so the child IDs are
			// scoped to it. Each top-level child is serialized with the host and the results are
			// concatenated.
			DesignerPanel container = new DesignerPanel();
			container.ID = "ContainerControl";
			template.InstantiateIn(container);
			IDesignerHost host = (IDesignerHost)VSDesignerHelperMethods.GetService(typeof(IDesignerHost), control);
			System.Text.StringBuilder content = new System.Text.StringBuilder(1024);
			foreach (Control child in container.Controls)
			{
				content.Append(ControlPersister.PersistControl(child, host));
			}
			return content.ToString();
		}

		internal static string GetControlContent(Control control)
		{
			if (control == null)
			{
				return "";
			}
			IDesignerHost host = (IDesignerHost)VSDesignerHelperMethods.GetService(typeof(IDesignerHost), control);
			System.Text.StringBuilder content = new System.Text.StringBuilder(1024);
			// Serializes the control's existing top-level children the same way the template
			// overload does.
			foreach (Control child in control.Controls)
			{
				content.Append(ControlPersister.PersistControl(child, host));
			}
			return content.ToString();
		}

		internal static void SetTemplateContent(Control control, string templatePropertyName, string newContent)
		{
			IDesignerHost host = (IDesignerHost)VSDesignerHelperMethods.GetService(typeof(IDesignerHost), control);
			// The markup is parsed into an ITemplate against the host and assigned through
			// PersistTemplate inside a designer transaction.
			ITemplate template = ControlParser.ParseTemplate(host, newContent);
			VSDesignerHelperMethods.PersistTemplate(control, host, template, templatePropertyName);
		}

		internal static ISite GetControlSite(Control _control)
		{
			if (_control.Site != null)
				return _control.Site;

			Control parent = _control.Parent;

			// Same upward walk as Common.GetSite: the first sited ancestor wins, otherwise null.
			while (parent != null)
			{
				if (parent.Site != null)
					return parent.Site;
				parent = parent.Parent;
			}
			return null;
		}

		internal static object GetService(Type serviceType, Control control)
		{
			ISite site = VSDesignerHelperMethods.GetControlSite(control);
			// Throws NullReferenceException when no control in the chain has a site.
			return site.GetService(serviceType);
		}

		private static bool GetEnvDteActiveDocumentMembers(IServiceProvider provider, out System.Reflection.Assembly envdteAssembly, out object oEnvDTEService, out object oActiveDocument, out object oActiveWindow,
			out object oActiveWindowObject, out Enum enumHTMLTabs, out object oHTMLTabsSource)
		{
			// Loads the assembly by its simple name "envdte" and gets the DTE service. It then
			// walks ActiveDocument, ActiveWindow and the window's Object, and parses the
			// source-tab enum value.
			try
			{
				System.Reflection.BindingFlags bindFlags = System.Reflection.BindingFlags.Instance |
					System.Reflection.BindingFlags.Public |
					System.Reflection.BindingFlags.GetProperty;
				envdteAssembly = System.Reflection.Assembly.Load("envdte");
				oEnvDTEService = provider.GetService(envdteAssembly.GetType("EnvDTE.DTE"));
				Type type;
				type = envdteAssembly.GetType("EnvDTE.DTE");
				oActiveDocument = type.InvokeMember("ActiveDocument", bindFlags, null, oEnvDTEService, new object[0] { });
				type = envdteAssembly.GetType("EnvDTE.Document");
				oActiveWindow = type.InvokeMember("ActiveWindow", bindFlags, null, oActiveDocument, new object[0] { });
				type = envdteAssembly.GetType("EnvDTE.Window");
				oActiveWindowObject = type.InvokeMember("Object", bindFlags, null, oActiveWindow, new object[0] { });
				type = envdteAssembly.GetType("EnvDTE.vsHTMLTabs");
				enumHTMLTabs = envdteAssembly.CreateInstance("EnvDTE.vsHTMLTabs", false) as Enum;
				oHTMLTabsSource = Enum.Parse(type, "vsHTMLTabsSource", false);
			}
			catch (Exception)
			{
				// Out parameters must be assigned on every path, so the catch sets each one before
				// returning false.
				provider = null;
				envdteAssembly = null;
				oEnvDTEService = null;
				oActiveDocument = null;
				oActiveWindow = null;
				oActiveWindowObject = null;
				enumHTMLTabs = null;
				oHTMLTabsSource = null;
				return false;
			}
			return true;
		}

		private static void PersistTemplate(Control panel, IDesignerHost host,
			ITemplate template, string propertyName)
		{
			PropertyDescriptor templateProp = TypeDescriptor.GetProperties(panel)[propertyName];
			// Committing records the assignment as one designer change. If SetValue throws,
			// disposing the transaction without a commit cancels it.
			using (DesignerTransaction transaction = host.CreateTransaction("SetEditableDesignerRegionContent"))
			{
				templateProp.SetValue(panel, template);
				transaction.Commit();
			}
		}
	}

	/// <summary>
	/// Panel marked INamingContainer so that controls instantiated into it get IDs unique within
	/// it; GetTemplateContent uses it to host a template.
	/// </summary>
	internal class DesignerPanel : Panel, INamingContainer
	{
		public DesignerPanel()
		{
		}
	}
}
