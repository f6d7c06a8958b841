using System;
using System.Web;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Reflection;
using System.IO;
using System.Text.RegularExpressions;
using System.Security.Permissions;
using System.Globalization;
using C1.Web.UI.Interfaces;
using C1.Web.UI.Utils;

namespace C1.Web.UI
{
	/// <summary>
	/// Provides helper functions control that supports themes.
	/// </summary>
	public class C1ThemeHelper 
	{
		/// <summary>
		/// Holds the host <see cref="Control"/> object.
		/// </summary>
		private WebControl _control;

		/// <summary>
		/// Holds the <see cref="Control"/> object which is used for settting 
		/// the startup script.
		/// </summary>
		private Control _masterControl;
		private IC1ThemeSupport _themeSupport;

		private string _appPath = string.Empty;
		private static Page _vs2005DesignModePage;

		/// <summary>
		/// Initialize an instance of <see cref="C1ThemeHelper"/>.
		/// </summary>
		/// <param name="control">Instance of <see cref="WebControl"/> control.</param>
		public C1ThemeHelper(WebControl control)
		{
			_control = control;
			// Host controls must implement IC1ThemeSupport, because every other member reads style
			// settings through _themeSupport.
			_themeSupport = _control as IC1ThemeSupport;

            if (_themeSupport == null) 
			{
				throw new ArgumentException("Host control is not a control that has the IThemeSupport interface.");
            }
		}

		internal string CssFileName 
        {
            get 
            { 
                return "styles.css"; 
            }
        }

		/// <summary>
		/// Holds the physical location of sytle css. When user switch visual styles,
		/// idealy, only rewrite this Url to locate  a new visual style.
		/// </summary>
		internal string VisualStyleUrl
		{
			get 
			{
                if (IsResourceVisualStyle()) 
                {
                    return GetWebResourceUrl(_themeSupport.VisualStyle, CssFileName);
                } 
                else 
                {
                    // Example: VisualStylePath "~/VisualStyles", VisualStyle "Office" and
                    // ControlName "Menu" give "~/VisualStyles/Office/" resolved, then
                    // "Menu/styles.css". ControlName is appended after resolving, so it is not run
                    // through ResolveAbsoluteUrl.
                    return ResolveAbsoluteUrl(EndWithSlash(_themeSupport.VisualStylePath) + EndWithSlash(_themeSupport.VisualStyle))
                        + EndWithSlash(_themeSupport.ControlName) + CssFileName;
                }
			}
		}

		internal string UniqueVisualStyleID
		{
			// Example: ControlName "Menu", VisualStyle "Office" and embedded styles give
			// "Menu.Office.R". The suffix keeps an embedded style and a folder style of the same
			// name under different header link IDs and script keys.
			get { return String.Format("{0}.{1}.{2}", _themeSupport.ControlName, _themeSupport.VisualStyle, (IsResourceVisualStyle() ? "R" : "F")); }
		}

		/// <summary>
		/// Holds the application path.
		/// </summary>
		public string ApplicationPath
		{
			get
			{
				// The result is cached only when non-empty. Without an HttpContext, the empty
				// string is returned and the lookup is retried on the next call.
				if (string.IsNullOrEmpty(_appPath))
				{
					if (HttpContext.Current != null)
					{
						// The trailing slash lets "~/" be replaced directly. Example: application
						// path "/app" makes "~/x" become "/app/x".
						_appPath = EndWithSlash(HttpContext.Current.Request.ApplicationPath);
					}
					else
					{
						_appPath = string.Empty;
					}
				}

				return _appPath;
			}
		}

		/// <summary>
		/// Whether the visual style's parameters are acceptable.
		/// </summary>
		internal bool CheckVisualStyle(string visualStyle, bool useEmbeddedVisualStyles)
		{
			if (useEmbeddedVisualStyles)
			{
				// The match is exact and case-sensitive. An empty EmbeddedVisualStyles list makes
				// every style unacceptable when embedded styles are used.
				for (int i = 0; i < _themeSupport.EmbeddedVisualStyles.Length; i++)
				{
					if (_themeSupport.EmbeddedVisualStyles[i] == visualStyle)
					{
						return true;
					}
				}
				return false;
			}
			else
				return true;
		}

		protected virtual Assembly GetControlAssembly()
		{
			return Assembly.GetAssembly(_control.GetType());
		}

		protected virtual Assembly GetFrameworkAssembly()
		{
			return Assembly.GetAssembly(typeof(UIElement));
		}

		/// <summary>
		/// Determines whether host control has specified a non-default 
		/// visual style.
		/// </summary>
		/// <returns>Returns true when user specified a non-defalt visual style. 
		/// Otherwise return false</returns>
		internal bool HasVisualStyle()
		{
			// Only the empty string counts as having no visual style.
			return _themeSupport.VisualStyle != "";
		}

		/// <summary>
		/// Determines whether a host control use embedded visual style.
		/// </summary>
		/// <returns>Returns true when host control is using a embedded 
		/// visual style.</returns>
		internal bool IsResourceVisualStyle()
		{
			return _themeSupport.UseEmbeddedVisualStyles == true;
		}


		/// <summary>
		/// Generates a resource URL based on a host control and a visual style settings.
		/// </summary>
		/// <param name="imageName"></param>
		/// <returns>Returns the generated URL. </returns>
		internal string GetImageUrl(string imageName)
		{
			if (IsResourceVisualStyle())
			{
				// Manifest resource names use dots where folders use slashes. Example:
				// "images/arrow.png" becomes "images.arrow.png".
				return GetWebResourceUrl(_themeSupport.VisualStyle, imageName.Replace('/', '.'));
			}
            
            return ResolveAbsoluteUrl(EndWithSlash(_themeSupport.VisualStylePath) + EndWithSlash(_themeSupport.VisualStyle)) + imageName;
		}

		/// <summary>
		/// Gets the Url for the web resource depending on the visual style name and name of
		/// embedded resource.
		/// </summary>
		/// <param name="visualStyleName">Visual style name.</param>
		/// <param name="fileName">Name of embedded resource.</param>
		/// <returns>Web resource Url.</returns>
		internal string GetWebResourceUrl(string visualStyleName, string fileName)
		{
			string format = ((IC1ThemeSupport)_control).ResourceNameFormatInternal;
            string resourceName = String.Format(format, _themeSupport.ControlName, visualStyleName, fileName);
			// As first parameter passing type that is defined in an assembly that contains embedded resource.
			return GetPage(_control).ClientScript.GetWebResourceUrl(_control.GetType(), resourceName).Replace("&t", "&amp;t");
		}
		
		private string WebResourceEvaluator(Match match)
		{
			return GetPage(_control).ClientScript.GetWebResourceUrl(_control.GetType(), match.Groups["resourceName"].Value);
		}

		private Page GetPage(Control control)
		{
			Page page = null;
			if (control == null)
			{
				// With no control passed, the host is taken from the IC1ThemeSupport reference.
				// The constructor sets this to the same object as _control.
				control = _themeSupport as Control;
			}

			if (control == null)
			{
				throw new HttpException("(e9324) Can't get Page for null control.");
			}

			if (control.Page != null)
			{
				page = control.Page;
			}

			// A Page found on an ancestor replaces the control's own Page. The first ancestor that
			// has one wins.
			for (Control parent = control.Parent; parent != null; parent = parent.Parent)
			{
				if (parent.Page != null)
				{
					page = parent.Page;
					break;
				}
			}

			if (page != null)
			{
				// This field is static and shared by all instances. It keeps the last Page found,
				// so a control with no reachable Page (as at design time) falls back to the last
				// one seen. It can be null if no Page was ever found.
				_vs2005DesignModePage = page;
			}
			else
			{
				page = _vs2005DesignModePage;
			}

			return page;
		}

		private string GetVisualStyleResourceCssContent()
		{
            string format = ((IC1ThemeSupport)_control).ResourceNameFormatInternal;
            string resourceName = String.Format(format, _themeSupport.ControlName, _themeSupport.VisualStyle, CssFileName);
            return GetResourceCssContent(resourceName, GetControlAssembly());
		}


		/// <summary>
		/// Returns the css specified by a resource name.
		/// </summary>
		/// <param name="name">Resource name.</param>
		/// <param name="assembly">Assembly that contains an embedded resource.</param>
		/// <returns>Css specified by a resource name.</returns>
		public string GetResourceCssContent(string name, Assembly assembly)
		{
			string content = string.Empty;

			// Get a stylesheets from resource.
			try
			{
				// GetManifestResourceStream gives null for an unknown name. The StreamReader
				// constructor then throws, and the catch below reports it as a missing resource.
				using (StreamReader reader = new StreamReader(assembly.GetManifestResourceStream(name)))
				{
					content = reader.ReadToEnd();
				}
			}
			catch (Exception)
			{
				// If visial style does not exists in assembly generates an exception.
				throw new HttpException("Resource " + name + " does not exists in assembly.");
			}

			// Evaluate a resource URL.
			return Regex.Replace(content, "<%\\s*=\\s*WebResource\\(\"(?<resourceName>[^\"]*)\"\\)\\s*%>",
				new MatchEvaluator(WebResourceEvaluator));
		}

		/// <summary>
		/// Resolves the given url: at run time to an absolute url based on the
		/// application path, at design time to a physical path or a client url.
		/// </summary>
		/// <returns>Returns the resolved url.</returns>
		public virtual string ResolveAbsoluteUrl(string url)
		{
			if (!Common.IsDesignMode)
			{
				// In runtime mode returns an absolute url.
				return url.Replace("~/", ApplicationPath);
			}
			else
			{
				string physicalUrl = Common.ResolvePhysicalPath(_control, url);
				// At design time the physical file is preferred. If neither a file nor a folder
				// exists there, a client URL is returned instead.
				if (!Directory.Exists(physicalUrl) && !File.Exists(physicalUrl))
				{
					// In designmode, try and resolve to assembly path if available
					return _control.ResolveClientUrl(url);
				}
				return physicalUrl;
			}
		}

		/// <summary>
		/// Registers Framework.css
		/// at the run time.
		/// </summary>
		public void RegisterFrameworkStyleSheet()
		{
			string cssUrl = 
				GetPage(_control).ClientScript.
				GetWebResourceUrl(
				// As first parameter passing type that is defined in an assembly that contains embedded resource.
				typeof(UIElement), 
				// Tthe literal css name bellow must be the same with the value of constant 
				// IC1WebResource.C1FRAMEWORKCSS.
				"C1.Web.UI.Resources.Framework.css").Replace("&t", "&amp;t");
			RegisterRunTimeStyleSheet(cssUrl, "c1_framework_common_css");
		}

		/// <summary>
		/// Registers Framework.css, visual style specified by user, and other control 
		/// visual style at the run time.
		/// </summary>
		public void RegisterRunTimeVisualStyle()
		{
			// Framework.css must be first then others.
			RegisterFrameworkStyleSheet();

        // The host control register visual style css
        // Register the other conrols' visual styles  
		_themeSupport.RegisterRunTimeStyleSheets(true);

		if (HasVisualStyle())
		{
			RegisterRunTimeStyleSheet(VisualStyleUrl, UniqueVisualStyleID);
		}

		// Register the other css after visual style, because the view of above product 
		// want visual style set to bottom.
		// For example: join Mouse Over and Mouse Down sylte in ToolkitStyle.css, and all other controls don't 
		// contain Mouse Over and Mouse Down so if the Mouse Over and Mouse Down will be the Client System status.
		// This is need a hight priority.
		_themeSupport.RegisterRunTimeStyleSheets(false);
		}

		/// <summary>
		/// Gets or sets a value which will be used for setting the startup script.
		/// It is very useful in the scenario that ScriptManager register the same
		/// script multiple times. C1ThemeHelper can not check this because C1ThemeHelper
		/// passes different script each time.
		/// In this case the user can pass a control that implements IScriptControl into
		/// MasterControl property like following code snippet:
		/// helper.MasterControl = this.Parent;
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public Control MasterControl
		{
			get
			{
				return _masterControl;
			}
			set
			{
				_masterControl = value;
			}
		}

		/// <summary>
		/// Registering the theme at run time.
		/// </summary>
		/// <param name="cssUrl"></param>
		/// <param name="cssID"></param>
		public void RegisterRunTimeStyleSheet(string cssUrl, string cssID)
		{
			int pos = 0;

			// Prevent the default theme from overriding the html header block
			// By default, any themes set in the page directive will override
			// anything that exists in the html header block unless here we
			// adjust the position index where we register the stylesheet theme.
			bool alreadyRegistered = false;
			int loop = 0;
			// After this loop, pos is one past the last HtmlLinkWithOwner in the header, so a new
			// link goes after all earlier theme links. If a link with the same cssID exists, the
			// loop stops and nothing is added.
			foreach (Control item in _control.Page.Header.Controls)
			{
				if (item.GetType() == typeof(HtmlLinkWithOwner))
				{
					pos = loop + 1;
					if (item.ID == cssID)
					{
						alreadyRegistered = true;
						break;
					}
				}

				loop++;
			}

			if (!alreadyRegistered)
            {
				// Set the position for 'RelativeTo' control by searching 
				// the 'RelativeTo'control's parent
				string parentControlID = "";

				if (_control.Parent != null)
				{
					parentControlID = _control.Parent.ID;
				}
				// If the parent control already owns a theme link, pos moves to that link's index.
				// The child's sheet is then inserted before the parent's sheet, so the parent's
				// rules come later and win.
				if (parentControlID != "")
				{
					int loop2 = 0;
					foreach (Control item in _control.Page.Header.Controls)
					{
						if (item.GetType() == typeof(HtmlLinkWithOwner))
						{
							if (((HtmlLinkWithOwner)item).contolID == parentControlID)
							{
								pos = loop2;
								break;
							}
						}

						loop2++;
					}

				}

				HtmlLinkWithOwner link = new HtmlLinkWithOwner();
				link.contolID = _control.ID;
				link.Attributes["type"] = "text/css";
				link.Attributes["rel"] = "stylesheet";
				link.Attributes["href"] = cssUrl;

				// Add link element
				link.ID = cssID;
				// AddAt with the computed pos, not Add, keeps theme links ahead of later header
				// content, as the comment above describes.
				_control.Page.Header.Controls.AddAt(pos, link);
			}

			// This uses to removing the visual style css when client side does not support CSS.                
			// Create startup script.
			string flashscript = string.Format("C1.Web.UI.C1ThemeHelper.registerRunTimeStyleSheet('{0}', '{1}');", cssUrl, cssID);

			// Register script.
			Control visualControl = _control;
			// Check to see if control supports ScriptManager(in Ajax World).
			if (MasterControl != null)
			{
				visualControl = MasterControl;
			}
			// cssID is both the header link ID and the startup script key, so each style sheet
			// registers under a single key.
			ScriptManagerHelper.RegisterStartupScript(visualControl, _control.GetType(), cssID, flashscript, true);
		}

		/// <summary>
		/// Renders Framework.css,
		/// at the design time.
		/// </summary>
		public void RenderFrameworkStyleSheet(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "text/css");
			writer.RenderBeginTag(HtmlTextWriterTag.Style);

			// Render an embedded Framework.css style sheet.
			string content = GetResourceCssContent("C1.Web.UI.Resources.Framework.css", GetFrameworkAssembly());
			writer.Write(content);

			writer.RenderEndTag();
			writer.WriteLine();
		}

		/// <summary>
		/// Renders Framework.css, visual style specified by user, and other control 
		/// visual style at the design time.
		/// </summary>
		public void RenderDesignTimeVisualStyle(HtmlTextWriter writer)
		{
			// At run time nothing is written here. Styles are added to the page header by
			// RegisterRunTimeVisualStyle instead.
			if (!Common.IsDesignMode)
			{
				// avoid render error to make a destop application design tool work normaly 
				return;
			}

			RenderFrameworkStyleSheet(writer);

			// The host control render visual style css
			// Render the other conrols' visual styles  
			_themeSupport.RenderDesignTimeStyleSheets(writer, true);

			// Render visual style.
			if (HasVisualStyle())
			{          
				bool isResource = IsResourceVisualStyle();
				string cssRef = "";
				// Embedded styles are written inline from the resource text. Folder styles are
				// written as an @import of the resolved URL.
				if (isResource)
				{
					string format = ((IC1ThemeSupport)_control).ResourceNameFormatInternal;
                    cssRef = String.Format(format, _themeSupport.ControlName, _themeSupport.VisualStyle, CssFileName);
				}
				else
				{
                    cssRef = VisualStyleUrl;
				}

				RenderDesignTimeStyleSheet(writer, cssRef, isResource);
			}

			// Render the other css after visual style, because the view of above product 
			// want visual style set to bottom.
			// For example: join Mouse Over and Mouse Down sylte in ToolkitStyle.css, and all other controls don't 
			// contain Mouse Over and Mouse Down so if the Mouse Over and Mouse Down will be the Client System status.
			// This is need a hight priority.
			_themeSupport.RenderDesignTimeStyleSheets(writer, false);
		}

		/// <summary>
		/// Renders a style sheet at designe time.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="cssRef"></param>
		/// <param name="resource"></param>
		public void RenderDesignTimeStyleSheet(HtmlTextWriter writer, string cssRef, bool resource)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "text/css");
			writer.RenderBeginTag(HtmlTextWriterTag.Style);
			if (resource)
			{
				string content = GetResourceCssContent(cssRef, GetControlAssembly());
				writer.Write(content);
			}
			else
			{
				// cssRef is placed in the quotes as is, so it must not contain a single quote.
				writer.Write("@import url('" + cssRef + "');");
			}
			writer.RenderEndTag();
		}

		/// <summary>
		/// Renders a style sheet at designe time.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="css"></param>
		public void RenderDesignTimeStyleSheet(HtmlTextWriter writer, string css)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "text/css");
			writer.RenderBeginTag(HtmlTextWriterTag.Style);
			writer.Write(css);
			writer.RenderEndTag();
		}

		static internal string EndWithSlash(string path)
		{
			string slash = Path.DirectorySeparatorChar.ToString();
			// The separator is chosen from the path itself. A path with '\' gets '\' appended,
			// otherwise '/' is used. Example: "~/Styles" becomes "~/Styles/" and "C:\a" becomes
			// "C:\a\". A path already ending in that separator is left as is. A null path throws.
			if (path.IndexOf(Path.DirectorySeparatorChar) < 0)
			{
				slash = Path.AltDirectorySeparatorChar.ToString();
			}

			if (!path.EndsWith(slash))
			{
				path += slash;
			}

			return path;
		}

		static internal string GetControlName(Control control)
		{
			string name = control.GetType().ToString();
			string[] nameSections = name.Split('.');
			name = nameSections[nameSections.Length - 1];

			// Takes the last dot-separated part of the full type name and upper-cases its first
			// letter with the invariant culture. Example: "C1.Web.UI.menu" gives "Menu".
			name = name.Substring(0, 1).ToUpper(CultureInfo.InvariantCulture) + name.Substring(1);
			return name;
		}
	}

	/// <summary>
	/// Represents Html link element declaration in the header of Web page.
	/// </summary>
	internal class HtmlLinkWithOwner : HtmlLink
	{
		/// <summary>
		/// Webcontrol ID which is styled by this link.
		/// </summary>
		internal string contolID;

		/// <summary>
		/// Initialize an instance of <see cref="HtmlLinkWithOwner"/>.
		/// </summary>
		public HtmlLinkWithOwner()
			: base()
		{ }
	}
}
