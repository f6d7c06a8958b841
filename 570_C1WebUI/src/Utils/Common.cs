/*
 * Static helpers for design time and template rendering. GetActiveDocumentPath and
 * ResolvePhysicalPath query the design host through a service provider or a control's site.
 * LoadUserControl parses or loads a user control and renders it inside a throwaway Page via
 * Server.Execute. It parses that output as XML and strips nodes that also appear in an empty-page
 * rendering, which is cached in _emptyScriptManager on first use. It then packs the styles,
 * scripts and template markup into one delimited string.
 */
using System;
using System.Xml;
using System.IO;

using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;


namespace C1.Web.UI.Utils
{
    public class Common
    {
        #region Public method
        /// <summary>
        /// Gets a type from DesignTimeEnvironmentCLSID, asks the provider for that service and
        /// reads ActiveDocument.Path through late-bound reflection. It returns the empty string
        /// when the type, the service or the active document is missing. A Path that is not a
        /// string yields null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string GetActiveDocumentPath(IServiceProvider provider)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty;
            Type _dteType = null;
            _dteType = Type.GetTypeFromCLSID(Common.DesignTimeEnvironmentCLSID, false);
            if (_dteType != null)
            {
                object _dte = null;
                _dte = provider.GetService(_dteType);
                if (_dte != null)
                {
                    object _activeDocument = _dteType.InvokeMember("ActiveDocument", flags, null, _dte, new object[] { });
                    if (_activeDocument != null)
                    {
                        object _pathObj = _activeDocument.GetType().InvokeMember("Path", flags, null, _activeDocument, new object[] { });
                        return _pathObj as string;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Get Site Propery , 2005 would return null if Site is null
        /// </summary>
        /// <param name="webControl"></param>
        /// <returns></returns>
        public static System.ComponentModel.ISite GetSite(System.Web.UI.Control webControl)
        {
            // The control's own site wins. Otherwise it walks up the ancestors and returns the
            // first site found, or null when none has one.
            if (webControl.Site != null)
                return webControl.Site;

            Control parent = webControl.Parent;

            while (parent != null)
            {
                if (parent.Site != null)
                {
                    return parent.Site;
                }
                parent = parent.Parent;
            }
            return null;
        }

        /// <summary>
        /// resolve the physical path from url using the designer site.
        /// </summary>
        public static string ResolvePhysicalPath(System.Web.UI.Control control,string url)
        {
            System.ComponentModel.ISite site = Common.GetSite(control);
            if (site != null)
            {
                IWebApplication service = (IWebApplication)site.GetService(typeof(IWebApplication));
                // A URL with no matching project item has every "~/" replaced by the root project
                // item's physical path. For example, with root "R\" the URL "~/img/a.png" becomes
                // "R\img/a.png".
                IProjectItem _projectItem = service.GetProjectItemFromUrl(url);
                if (_projectItem == null)
                    return url.Replace("~/", service.RootProjectItem.PhysicalPath );
                string s = _projectItem.PhysicalPath;
                // A found item's physical path is returned as it is.
                return s;
            }
            // Outside a designer site the URL comes back unchanged.
            return url;
        }

        /// <summary>
        /// If in design mode
        /// </summary>
        public static bool IsDesignMode
        {
            // No current HttpContext is treated as design mode.
            get { return (HttpContext.Current == null); }
        }
        #endregion

        /// <summary>
        /// Load the embedded user control which is as the content of  BaseControl's template
        /// </summary>
        /// <param name="inputString"> The  embedded user control string. </param>
        /// <param name="path"> The path where the user control resided. </param>
        /// <param name="data"> The object that we want to bound to the template.</param>
        public static string LoadUserControl(string inputString, string path, bool isEmbedded, object data, Page page,
                                              string visualStyle, bool embeddedVisualStyle, string visualStylePath)
        {
            Control userControl =  null;
            // Embedded markup goes through ParseControl, and an empty embedded string leaves
            // userControl null, so only the bare page is rendered. Otherwise the control is loaded
            // from path.
            if (isEmbedded)
            {
                if (inputString.Length > 0)
                {
                    userControl = page.ParseControl(inputString);
                }
            }
            else
            {
                userControl = page.LoadControl(path);
            }

            // Init script manager for Virgin system.
            if (_emptyScriptManager == null)
            {
                // The baseline is rendered with no user control, so the style arguments have no
                // effect on it. The static field then serves every later call.
                _emptyScriptManager = InternalRenderView(null, visualStyle, embeddedVisualStyle, visualStylePath);
            }

            // This rendering shares the page skeleton, the head and the ScriptManager output with
            // the baseline.
            XmlDocument xDoc = InternalRenderView(userControl, visualStyle, embeddedVisualStyle, visualStylePath);

            // Removing the baseline's nodes from this rendering leaves mostly what the user
            // control adds, so the styles and scripts extracted next are the template's own.
            RemoveDuplicateNode(xDoc.FirstChild, _emptyScriptManager.FirstChild);
            
            return GetTemplateResult(xDoc);
        }

        /// <summary>
        /// Builds a minimal page of literal html and body tags around a head and a form with a
        /// ScriptManager, with partial rendering off. A user control, if given, goes in a
        /// TemplateControl element inside the form so GetHtmlForTemplate can find it.
        /// </summary>
        private static XmlDocument InternalRenderView(Control userControl,
                                                      string visualStyle, 
                                                      bool embeddedVisualStyle, 
                                                      string visualStylePath)
        {
            string html;
            XmlDocument xDoc = new XmlDocument();
            // A null XmlResolver keeps LoadXml from resolving external DTDs or entities in the
            // rendered HTML.
            xDoc.XmlResolver = null;
            // Build page
            Page page = new Page();
            HtmlHead head = new System.Web.UI.HtmlControls.HtmlHead();
            LiteralControl literal = new LiteralControl("<html>\r\n");
            page.Controls.Add(literal);
            page.Controls.Add(head);
            page.Controls.Add(new LiteralControl("\r\n<body style=\"margin:0px;padding:0px;\">\r\n    "));
                System.Web.UI.HtmlControls.HtmlForm fm = new System.Web.UI.HtmlControls.HtmlForm();
                fm.ID = "form1";
            ScriptManager _manager = new ScriptManager();
            _manager.ID = "scriptManager";
            _manager.SupportsPartialRendering = false;
            fm.Controls.Add(_manager);
            page.Controls.Add(fm);
            page.Controls.Add(new LiteralControl("\r\n</body>\r\n</html>    "));
            if (userControl != null)
            {
                HtmlGenericControl container = new HtmlGenericControl("TemplateControl");
                container.Controls.Add(userControl);
                fm.Controls.Add(container);
                // Visual style settings reach every themeable control in the tree before
                // rendering.
                SetVisualStyleForThemeableControls(page.Controls, visualStyle, embeddedVisualStyle, visualStylePath);
            }

            // Render
            using(StringWriter writer = new StringWriter()) {
                // Server.Execute needs a current HttpContext, and its output must be well-formed
                // XML or the LoadXml call that follows throws.
                HttpContext.Current.Server.Execute(page, writer, false);
                html = writer.ToString();
            }

            // Convert to xml
            xDoc.LoadXml(html);

            return xDoc;
        }

        /// <summary>
        /// Recurses depth first, handling children before the control itself. It sets all three
        /// style properties on each C1ThemeableControl, and other controls are only traversed.
        /// </summary>
        private static void SetVisualStyleForThemeableControls(ControlCollection collection,
                                                                string visualStyle,
                                                                bool useEmbedded,
                                                                string visualStylePath)
        {
            foreach (Control c in collection)
            {
                if (c.Controls.Count > 0)
                {
                    SetVisualStyleForThemeableControls(c.Controls, visualStyle, useEmbedded, visualStylePath);
                }
                C1ThemeableControl t = c as C1ThemeableControl;
                if (t == null)
                {
                    continue;
                }
                t.VisualStyle = visualStyle;
                t.UseEmbeddedVisualStyles = useEmbedded;
                t.VisualStylePath = visualStylePath;
            }
        }

        // remove the node which the source document also contains
        private static void RemoveDuplicateNode(XmlNode oriNode, XmlNode duplicateNode)
        {
            // Only leaf nodes of the baseline are matched. A CDATA leaf removes its parent's whole
            // outer XML from oriNode, then removes the CDATA text with line breaks and "//"
            // stripped, if that text still appears. Other leaves remove their own outer XML,
            // except a value of a line break followed by "//". Each removal is a string replace
            // over oriNode's whole inner XML.
            if (!duplicateNode.HasChildNodes)
            {
                if(duplicateNode.NodeType == XmlNodeType.CDATA)
                {
                    oriNode.InnerXml = oriNode.InnerXml.Replace(duplicateNode.ParentNode.OuterXml, string.Empty);

                    string s = duplicateNode.InnerText.Replace("\r\n", string.Empty).Replace("//", string.Empty);

                    if(oriNode.InnerXml.Contains(s))
                    {
                        oriNode.InnerXml = oriNode.InnerXml.Replace(s, string.Empty);
                    }
                }
                else
                {

                    if(duplicateNode.Value != "\r\n//")
                    {
                        oriNode.InnerXml = oriNode.InnerXml.Replace(duplicateNode.OuterXml, string.Empty);
                    }
                }
            }
            else
            {
                // Inner nodes are not matched themselves. Recursion reaches their leaves.
                foreach (XmlNode t in duplicateNode.ChildNodes)
                {
                    RemoveDuplicateNode(oriNode, t);
                }
            }
        }

        private static string GetTemplateResult(XmlDocument xDoc)
        {
            string styles = GetStyles(xDoc);

            string scripts = GetScripts(xDoc);

            string htmlForTemplate = GetHtmlForTemplate(xDoc);
            // For example, styles "href~:~a.css", scripts "src~:~b.js" and html "<p/>" give
            // "href~:~a.css|$#src~:~b.js|$#<p/>".
            return string.Format("{0}{1}{2}{1}{3}",styles, CONST_SEPARATOR_BLOCKS, scripts, htmlForTemplate);
        }

        private static string GetStyles(XmlDocument xDoc)
        {
            ArrayList al = new ArrayList();

            XmlNodeList nodes = xDoc.SelectNodes("//link");
            if (nodes == null) return "";
            foreach (XmlNode node in nodes)
            {
                // Only link elements with rel exactly "stylesheet" and an href attribute become
                // href entries, and the rel comparison is case-sensitive.
                if (node.Attributes["rel"] != null && node.Attributes["rel"].Value.Equals("stylesheet") && node.Attributes["href"] != null)
                {
                    al.Add(string.Format("href{0}{1}", CONST_SEPARATOR_KEYVALUE,node.Attributes["href"].Value));
                }
            }
            
            XmlNodeList nodes2 = xDoc.SelectNodes("//style");
            if (nodes2 == null) return "";
            foreach (XmlNode node in nodes2)
            {
                // Non-empty style elements follow as text entries, so linked sheets come before
                // inline styles.
                if (!node.InnerText.Equals(string.Empty))
                {
                    al.Add(string.Format("text{0}{1}", CONST_SEPARATOR_KEYVALUE, node.InnerText));
                }
            }
            // Entries are joined with CONST_SEPARATOR_BLOCK, and no entries yields an empty
            // string.
            return string.Join(CONST_SEPARATOR_BLOCK, (string[])(al.ToArray(typeof(string))));
        }

        private static string GetScripts(XmlDocument xDoc)
        {
            ArrayList al = new ArrayList();
            XmlNodeList nodes = xDoc.SelectNodes("//script");
            if (nodes == null) return "";
            foreach (XmlNode node in nodes)
            {
                // A script with src becomes a src entry even when it also has inline text. Only
                // scripts without src and with text become text entries.
                if (node.Attributes["src"] != null)
                {
                    al.Add(string.Format("src{0}{1}", CONST_SEPARATOR_KEYVALUE, node.Attributes["src"].Value));
                }
                else if (!node.InnerText.Equals(string.Empty))
                {
                    al.Add(string.Format("text{0}{1}", CONST_SEPARATOR_KEYVALUE, node.InnerText));
                }
            }

            return string.Join(CONST_SEPARATOR_BLOCK, (string[])(al.ToArray(typeof(string))));
        }

        private static string GetHtmlForTemplate(XmlDocument xDoc)
        {
            // Only the first TemplateControl element is used. The result is empty when no user
            // control was rendered.
            XmlNode templateNode = xDoc.SelectSingleNode("//TemplateControl");
            return templateNode == null ? string.Empty : templateNode.InnerXml;
        }
        #region Consts
        /// <summary>
        /// Separator of styles, scripts and html that we want to render in Designer.
        /// </summary>
        private const string CONST_SEPARATOR_BLOCKS = "|$#";

        /// <summary>
        /// Separator each block in styles, scripts.
        /// Ex: href~:~full_url_of_file1~!@href~:~full_url_of_file2...
        /// </summary>
        private const string CONST_SEPARATOR_BLOCK = "~!@";

        /// <summary>
        /// Separator which would be used to separate between key and value. In this case, the key would be "href" and "text", value would be url or content of style/script tag (in page).
        /// </summary>
        private const string CONST_SEPARATOR_KEYVALUE = "~:~";
        #endregion //Consts
        /// <summary>
        /// Class ID that GetActiveDocumentPath passes to Type.GetTypeFromCLSID.
        /// </summary>
        private static readonly Guid DesignTimeEnvironmentCLSID = new Guid(0x04A72314, 0x32E9, 0x48E2, 0x9B, 0x87, 0xA6, 0x36, 0x03, 0x45, 0x4F, 0x3E);
        /// <summary>
        /// Baseline rendering of an empty page, built on the first LoadUserControl call and shared
        /// by every later one.
        /// </summary>
        private static XmlDocument _emptyScriptManager;
    }
}
