namespace C1.Web.Wijmo.ExportService.WebBrowserExport.Exporters
{
    using System;
    using System.IO;
    using System.Text;
    using System.Web;
    using System.Web.Http;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Text.RegularExpressions;
    using System.Threading;
    using DrawImage;
    using Wijmo.ExportService.Exporters;
    using Models;
    using Wijmo.ExportService.Models;
    using Wijmo.ExportService.Licenses;

    /// <summary>
    /// This class is for exporting Wijmo widget to image.
    /// </summary>
    internal class WebBrowserImageExporter : IExporter<WebBrowserSource>
    {
        internal static string _jQuery;
        internal static string _jQueryUI;
        internal static string _wijmoOpen;
        internal static string _wijmoPro;
        internal static string _utilJS;
        internal static string _globalize;
        internal static string _culture;

        /// <summary>
        /// The image for output.
        /// </summary>
        protected Bitmap _image;

        /// <summary>
        /// The renderer for render the widget to be the image, default to use ControlRenderer, a sub class implemented by using WebBrowser.
        /// </summary>
        private IRenderer _renderer;

        /// <summary>
        /// The current application path.
        /// </summary>
        private string _basePath;

        /// <summary>
        /// Initialize the WebBrowserImageExporter.
        /// </summary>
        public WebBrowserImageExporter()
        {
            _basePath = HttpContext.Current.Server.MapPath("~");
            InitResource();
        }

        /// <summary>
        /// Get by path.
        /// </summary>
        /// <param name="path"></param>
        /// <returns>A ScriptContent.</returns>
        private string GetScriptContent(string path)
        {
            return File.ReadAllText(Path.Combine(Path.Combine(_basePath, "Scripts"), path));
        }

        /// <summary>
        /// Init the initScript and include js content.
        /// </summary>
        private void InitResource()
        {
            if (_jQuery == null)
            {
                _jQuery = GetScriptContent("jquery.min.js");
            }

            if (_jQueryUI == null)
            {
                _jQueryUI = GetScriptContent("jquery-ui.min.js");
            }

            if (_wijmoOpen == null)
            {
                _wijmoOpen = GetScriptContent("jquery.wijmo-open.all.min.js");
            }

            if (_wijmoPro == null)
            {
                _wijmoPro = GetScriptContent("jquery.wijmo-pro.all.min.js");
            }

            if (_utilJS == null)
            {
                _utilJS = GetScriptContent("util.js");
            }

            if (_globalize == null)
            {
                _globalize = GetScriptContent("globalize.min.js");
            }

            if (_culture == null)
            {
                _culture = GetScriptContent("globalize.cultures.js");
            }
        }

        private void BuildIncludeJS(StringBuilder sb)
        {
            BuildIncludeJS(sb, _jQuery);
            BuildIncludeJS(sb, _jQueryUI);
            BuildIncludeJS(sb, _wijmoOpen);
            BuildIncludeJS(sb, _wijmoPro);
            BuildIncludeJS(sb, _utilJS);
            BuildIncludeJS(sb, _globalize);
            BuildIncludeJS(sb, _culture);
        }

        private void BuildIncludeJS(StringBuilder sb, string content)
        {
            sb.AppendLine("<script type='text/javascript'>");
            sb.AppendLine(content);
            sb.AppendLine("</script>");
        }

        /// <summary>
        /// Build html head.
        /// </summary>
        /// <param name="sb">The string builder that get content.</param>
        private void BuildHeader(StringBuilder sb)
        {
            sb.AppendLine("<head>");
            sb.AppendLine("<meta http-equiv='X-UA-Compatible' content='IE=edge,chrome=1' />");
            BuildInnerStyle(sb);
            BuildIncludeJS(sb);
            sb.AppendLine("</head>");
        }

        private void BuildInnerStyle(StringBuilder sb, string href)
        {            

            sb.AppendLine("<link type='text/css' rel='stylesheet' href='" + href +"'></link>");
            
        }

        private void BuildInnerStyle(StringBuilder sb)
        {
            sb.AppendLine("<style>");
            sb.AppendLine("html, body, div{margin:0;padding:0; overflow:hidden;}");
            sb.AppendLine(".wijmo-wijsuperpanel-templateouterwrapper{overflow:visible;}");
            if (Source.StyleString != null)
            {
                sb.AppendLine(Source.StyleString);
            }
            sb.AppendLine("</style>");
            if (!string.IsNullOrEmpty(Source.Theme))
            {
                BuildInnerStyle(sb, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Styles/themes/" + Source.Theme + "/jquery-wijmo.css"));
                BuildInnerStyle(sb, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Styles/themes/wijmo/jquery.wijmo-open.css"));
                BuildInnerStyle(sb, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Styles/themes/wijmo/jquery.wijmo-pro.css"));
            }
            if (Source.LinkList != null)
            {
                foreach (LinkCSS link in Source.LinkList)
                {
                    sb.AppendLine(string.Format("<link {0} {1} {2} {3} ></link>", string.IsNullOrEmpty(link.LinkType) ? string.Empty : "type = '" + link.LinkType + "'", string.IsNullOrEmpty(link.Rel) ? string.Empty : "rel = '" + link.Rel + "'", string.IsNullOrEmpty(link.Href) ? string.Empty : "href = '" + link.Href + "'", string.IsNullOrEmpty(link.ClassName) ? string.Empty : "class = '" + link.ClassName + "'"));
                }
               
            }
        }

        /// <summary>
        /// Build the init markup part.
        /// </summary>
        /// <param name="sb"></param>
        private void BuildInitMarkup(StringBuilder sb)
        {
            sb.Append("<");
            sb.Append(Source.InitMarkupTag);
            sb.Append(" id='exportElement'");
            sb.AppendFormat(" style='width:{0}px;height:{1}px;'", Source.Width, Source.Height);
            sb.Append("></");
            sb.Append(Source.InitMarkupTag);
            sb.Append(">");
            sb.AppendLine();
        }

        /// <summary>
        /// Build the init script.
        /// </summary>
        /// <param name="sb"></param>
        private void BuildInitJS(StringBuilder sb)
        {
            StringBuilder jsSB = new StringBuilder();

            jsSB.AppendLine("$(document).ready(function(){");
            jsSB.Append("$('#exportElement').");
            jsSB.Append(Source.WidgetName);
            jsSB.Append("(wijmoASPNetParseOptions(");
            jsSB.Append(Source.Options);
            jsSB.Append("));");
            sb.AppendLine();
            jsSB.AppendLine("});");

            BuildIncludeJS(sb, jsSB.ToString());
        }

        /// <summary>
        /// Build the body part.
        /// </summary>
        /// <param name="sb"></param>
        private void BuildBody(StringBuilder sb)
        {
            BuildInitMarkup(sb);
            BuildInitJS(sb);
        }

        /// <summary>
        /// Build Html content.
        /// </summary>
        /// <returns>Return the html content string.</returns>
        private string BuildHTMLContent()
        {
            StringBuilder sb = new StringBuilder();

            BuildHeader(sb);
            BuildBody(sb);

            return sb.ToString();
        }

        /// <summary>
        /// The the html string, we need to convert the html markup string into a.
        /// </summary>
        /// <returns>A whole html string</returns>
        private string GetHTMLFromContent()
        {
            Regex rx = new Regex("<rvml", RegexOptions.IgnoreCase);
            bool containsVMLStyle = false;

            if (rx.IsMatch(Source.Content))
            {
                containsVMLStyle = true;
            }
            StringBuilder sb = new StringBuilder();
            if (containsVMLStyle)
            {
                sb.AppendLine("<html xmlns:rvml = \"urn:schemas-microsoft-com:vml\">");
            }
            sb.AppendLine("<head>");
            if (containsVMLStyle)
            {
                sb.AppendLine("<style>");
                sb.AppendLine(".rvml{BEHAVIOR: url(#default#VML);}");
                sb.AppendLine("</style>");
            }
            else
            {
                sb.AppendLine("<meta http-equiv='X-UA-Compatible' content='IE=edge,chrome=1' />");
            }
            BuildInnerStyle(sb);
            sb.AppendLine("</head>");
            sb.AppendLine("<body>");
            sb.AppendLine(Source.Content);
            sb.AppendLine("</body>");
            if (containsVMLStyle)
            {
                sb.AppendLine("</html>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Convert the export type to image format.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private ImageFormat GetImageFormatByType(ExportFileType type)
        {
            switch (type)
            {
                case ExportFileType.Jpg:
                    return ImageFormat.Jpeg;
                case ExportFileType.Bmp:
                    return ImageFormat.Bmp;
                case ExportFileType.Gif:
                    return ImageFormat.Gif;
                case ExportFileType.Tiff:
                    return ImageFormat.Tiff;
                default:
                    return ImageFormat.Png;
            }
        }

        /// <summary>
        /// Get image by the type.
        /// </summary>
        /// <param name="bm">The image get by render.</param>
        /// <param name="type">Get image in the specified type.</param>
        /// <param name="ms">The stream the image is saved to.</param>
        private void GetImageByType(Bitmap bm, ExportFileType type, Stream ms)
        {
            bm.Save(ms,GetImageFormatByType(type));
        }

        /// <summary>
        /// To catch the image if sucessful,set into the _iamge field.
        /// </summary>
        protected void Capture()
        {
            //wait for 30 seconds any how.
            int delay = 30;
            DateTime timeout = DateTime.Now.AddSeconds(delay);
            string innerHtml = string.Empty;

            Thread thread = new Thread( () =>
            {
                using (WebBrowser browser = new WebBrowser())
                {
                    browser.ScrollBarsEnabled = false;
                    browser.AllowNavigation = false;
                    browser.Width = (int)Source.Width;
                    browser.Height = (int)Source.Height;
                    browser.ScriptErrorsSuppressed = false;

                    if (string.IsNullOrEmpty(Source.Content))
                    {
                        browser.DocumentText = BuildHTMLContent();
                    }
                    else
                    {
                        browser.DocumentText = GetHTMLFromContent();
                    }
                    while (true)
                    {
                        if (browser.ReadyState == WebBrowserReadyState.Complete)
                        {
                            innerHtml = browser.Document.Body.InnerHtml;
                            if (!browser.IsBusy && (!innerHtml.Contains("wijmo-wijevcal") || innerHtml.Contains("loadCompletely")))
                            {
                                _image = new Bitmap(browser.Width, browser.Height);
                                //Draw the controll to the picture
                                Renderer.Render(browser, _image);
                                return;
                            }
                        }
                        if (DateTime.Now > timeout)
                        {
                            return;
                        }
                        Application.DoEvents();
                        Thread.Sleep(100);
                    }
                }
            });

            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
        }

        /// <summary>
        /// The WebBrowserSource, use to construct the HTML content, in which wijmo widget was inited.
        /// </summary>
        protected WebBrowserSource Source { get; set; }

        /// <summary>
        /// The renderer.The default value is ControlRenderer.
        /// </summary>
        internal IRenderer Renderer
        {
            get
            {
                if (_renderer == null)
                {
                    _renderer = new ControlRenderer();
                }

                return _renderer;
            }
            set
            {
                _renderer = value;
            }
        }

        /// <summary>
        /// Add the trial version border string if has no valid license.
        /// </summary>
        private void DrawTrialVersionInfo()
        {
            if (_image == null)
            {
                return;
            }

            using (Graphics graphics = Graphics.FromImage(_image))
            {
                LicenseHelper.DrawTrialVersionInfo((s, f, b, sf) =>
                {
                    graphics.DrawString(s, f, b, new RectangleF(0, 0, _image.Width, _image.Height), sf);
                });               
            }
        }

        /// <summary>
        /// Get image and then wait to export.
        /// </summary>
        protected virtual void ExportInternal(Stream outputStream)
        {
            Capture();
            DrawTrialVersionInfo();
            GetImageByType(_image, Source.Type, outputStream);
        }
        /// <summary>
        /// Get image and then wait to export.
        /// </summary>
        /// <param name="source">The WebBrowserSource being exported.</param>
        /// <param name="outputStream">The stream in which the capture image will be saved.</param>
        public void Export(WebBrowserSource source, Stream outputStream)
        {
            Source = source;
            ExportInternal(outputStream);
        }
    }
}
