using System;
using System.Text;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Drawing;
using System.IO;
using System.Web.UI.Design;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Web.UI;
using C1.Web.Wijmo.Controls.DorviRo;

namespace C1.Web.Wijmo.Controls.Design
{
    internal class C1ControlPreviewBrowser : WebBrowser
    {
        public delegate void ImageCompleteEventHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised after each capture, once Image already holds the new bitmap; the event args carry
        /// nothing, so handlers read Image.
        /// </summary>
        public event ImageCompleteEventHandler ImageComplete;
        /// <summary>
        /// Designer that owns this preview; its Component supplies the control shown until
        /// DocumentWrite replaces it.
        /// </summary>
        internal C1EventsCalendar.C1EventsCalendarDesigner _designer;
        /// <summary>
        /// Supplies DocumentUrl, which RenderControlPreview passes on as the base for resolving
        /// relative URLs.
        /// </summary>
        internal WebFormsRootDesigner _rootDesigner;
        /// <summary>
        /// Off-screen host form; null before the first capture and again after the form closes, so
        /// the next capture builds a new one.
        /// </summary>
        private CaptureForm _form;
        /// <summary>
        /// Page URL used by ResolvePhysicalPath for relative image URLs; overwritten on every
        /// DocumentWrite.
        /// </summary>
        private string _documentUrl = "";

        public C1ControlPreviewBrowser(C1EventsCalendar.C1EventsCalendarDesigner designer, WebFormsRootDesigner rootDesigner)
        {
            _designer = designer;
            _rootDesigner = rootDesigner;
            // The designed component must be a WebControl, or this cast throws.
            _control = (WebControl)designer.Component;
            // Scroll bars are turned off so they do not appear in the captured bitmap.
            ScrollBarsEnabled = false;
            // Every completed load, including the one started by assigning DocumentText, leads to
            // a capture.
            DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(
                C1ControlPreviewBrowser_DocumentCompleted);
            // Suppresses script error dialogs raised by the preview page's widget scripts.
            ScriptErrorsSuppressed = true;

        }

        /// <summary>
        /// Sizes the browser from the control's Width and Height, using only the numeric Value
        /// whatever the Unit type and truncating to int, so 300.7 becomes 300; an empty dimension
        /// leaves the browser's current size.
        /// </summary>
        public void UpdatePreviewState()
        {
            if (!_control.Width.IsEmpty)
            {
                Width = (int)(this._control.Width.Value);
            }
            if (!_control.Height.IsEmpty)
            {
                Height = (int)(this._control.Height.Value);
            }

        }

        internal void RaiseImageComplete(System.Drawing.Image im)
        {
            // The bitmap is stored before the event fires so handlers can read it through Image;
            // any exception from raising the event, including when no handler is subscribed, is
            // discarded.
            try
            {
                _image = im;
                ImageComplete(this, new EventArgs());
            }
            catch
            { }         
        }

        #region IDesignerControlPreview Members

        /// <summary>
        /// Capture images
        /// </summary>
        public void CaptureImage()
        {
            _captureImage();
        }

        /// <summary>
        /// Called for each completed document: the first call builds the hidden host form, and
        /// every call shows it so CaptureForm's timer starts.
        /// </summary>
        private void _captureImage()
        {
            UpdatePreviewState();
            if (_form == null)
            {
                _form = new CaptureForm(this);
                _form.Controls.Add((System.Windows.Forms.Control)this);
                _form.ShowIcon = false;
                _form.ShowInTaskbar = false;
                // The form is 1000 px larger than the browser each way, and placing it at minus
                // its own size puts the whole window above and left of the screen origin; a
                // 400×300 browser gives a 1400×1300 form at (-1400, -1300).
                _form.Width = Width + 1000;
                _form.Height = Height + 1000;
                _form.StartPosition = FormStartPosition.Manual;
                _form.Left = -_form.Width;
                _form.Top = -_form.Height;
                // Fill docking sizes the browser to the form's client area.
                Dock = DockStyle.Fill;
                // Clearing _form on close makes the next capture build a fresh form instead of
                // showing a disposed one.
                _form.FormClosed += new FormClosedEventHandler(_form_FormClosed);
            }
            _form.Show();
        }

        void _form_FormClosed(object sender, FormClosedEventArgs e)
        {
            _form = null;
        }
        #endregion

        #region Script Resource Replace
        /// <summary>
        /// Assembly whose full name the script regex matches and whose manifest resources are read;
        /// the assembly running this code is the fallback when no control is set.
        /// </summary>
        private Assembly ControlAssembly
        {
            get
            {
                if (_control != null)
                    return _control.GetType().Assembly;
                else
                    return System.Reflection.Assembly.GetExecutingAssembly();
            }
        }
   
        private void C1ControlPreviewBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // An exception while starting a capture is swallowed, and no image is produced for
            // that load.
            try
            {
                _captureImage();
            }
            catch
            {
                return;
            }
        }

        public void DocumentWrite(string docText, WebControl control,string documentUrl)
        {
            _control = control;
            _documentUrl = documentUrl;
            string strAssemblyName = ControlAssembly.FullName;
            // The assembly full name has spaces after its commas; each space is made to match a
            // literal space or %20, since the name may appear URL-encoded in the src attribute.
            strAssemblyName = strAssemblyName.Replace(" ", "(?: |%20)");
            string rxpatternscript = "(<script)[^>]*(src=\"mvwres://[^\"]*" + strAssemblyName + "[^\"]*\")[^>]*>\\s*(</script>)";
            // rxscript must be rebuilt here before SetFilteredDocumentText, because
            // replaceScriptResourceReferenceWithScript reads it.
            this.rxscript = new Regex(rxpatternscript, RegexOptions.IgnoreCase | RegexOptions.Singleline);

            SetFilteredDocumentText(docText);

        }
        #endregion


        #region Public Properties
        /// <summary>
        /// Null until the first capture finishes.
        /// </summary>
        public System.Drawing.Image Image
        {
            get
            {
                return this._image;
            }
        }
        #endregion

        #region Private members
        /// <summary>
        /// Regex to find <script> blocks containing the mvwres:// to our C1 assembly
        /// </summary>
        Regex rxscript;
        System.Drawing.Image _image;
        /// <summary>
        /// Control being previewed; set in the constructor and replaced by each DocumentWrite.
        /// </summary>
        WebControl _control;
        /// dynamically replace script references for this control to physical when needed!
        private void SetFilteredDocumentText(string doctext)
        {
            this.replaceScriptResourceReferenceWithScript(ref doctext);
            // RightToLeft with a replacement count of 1 means only the last </body> in the text is
            // changed.
            Regex rxClose = new Regex("</body>", RegexOptions.RightToLeft);
            int cntclose = rxClose.Matches(doctext).Count;
            // The injected ready handler defines window.isComplete as a function returning true;
            // when the text has no </body>, nothing is injected.
            doctext = rxClose.Replace(doctext, "<script>$(document).ready(function(){ window.isComplete = function(){return true}});</script></body>", 1);
            // Assigning DocumentText loads the page, and its DocumentCompleted then starts a
            // capture.
            DocumentText = doctext;
        }

        /// <summary>
        /// Replace the external LineChartMarkerSymbol's image 
        /// </summary>
        private void replaceExternalImage(ref string doctext, LineChartMarkerSymbol symbol)
        {
            string url = symbol.Url;
            // A null or empty symbol URL leaves the document unchanged.
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            url = ResolvePhysicalPath(this._control, _documentUrl, url);
            url = "file:///" + url.Replace("\\", "/");
            if (url.EndsWith("/"))
            {
                url = url.Substring(0, (url.Length - 1));
            }
            // Every occurrence of the URL as the control rendered it is replaced, so the local
            // browser loads the image from disk.
            doctext = doctext.Replace(_control.ResolveClientUrl(symbol.Url), url);
        }

        /// <summary>
        /// Get Resource's content
        /// </summary>
        /// <param name="sResourceName">Resource's name</param>
        /// <returns>Resource content</returns>
        private string getResourceTextData(string sResourceName)
        {
            string functionBody = null;
            Stream xmlStream = null;
            try
            {
                // Retrieve the resource into a stream
                xmlStream = ControlAssembly.GetManifestResourceStream(sResourceName);
                // If the resource could be retrieved, read it as text
                if (xmlStream != null)
                {
                    using (StreamReader sr = new StreamReader(xmlStream))
                    {
                        functionBody = sr.ReadToEnd();
                    }
                }
            }
            catch
            {
                // A missing resource or a read failure both yield null, and the caller then leaves
                // that script tag as it was.
                functionBody = null;
            }
            finally
            {
                if (xmlStream != null)
                {
                    xmlStream.Close();
                }
            }
            return functionBody;

        }

        /// <summary>
        /// Replace Script resource
        /// </summary>
        /// <param name="script">response script</param>
        private void replaceScriptResourceReferenceWithScript(ref string script)
        {
            MatchCollection matches = this.rxscript.Matches(script);
            if (matches != null && matches.Count > 0)
            {
                // The output is rebuilt in pieces: index marks the end of the text already copied,
                // and each replaced tag adds the text before its src attribute, the rest of the
                // opening tag, the resource text and the closing tag.
                StringBuilder newScript = new StringBuilder();
                int index = 0;
                foreach (Match match in matches)
                {
                    
                    // references found replace with physical script
                    string src = match.Groups[2].Value;
                    if (src.Contains("/") && src.EndsWith("\""))
                    {
                        src = src.Substring(src.LastIndexOf('/') + 1);
                        src = src.Substring(0, src.Length - 1);
                        string text = getResourceTextData(src);
                        // A tag whose resource is not found stays as it is, carried into the
                        // output by the next copied span or the final tail.
                        if (text != null)
                        {
                            // remove src group!
                            int idx = match.Groups[2].Index;
                            int idxEnd = +idx + match.Groups[2].Length;
                            int idxclose = match.Groups[3].Index;

                            // Worked example: <script src="...Foo.js"></script> becomes <script
                            // >TEXT</script>, where TEXT is the content of Foo.js.
                            newScript.Append((script.Substring(index, idx - index)));
                            newScript.Append(script.Substring(idxEnd, idxclose - idxEnd));
                            newScript.Append(text);
                            newScript.Append(match.Groups[3]);
                            index = idxclose + match.Groups[3].Length;
                        }
                    }
                }
                // An empty builder means no tag was replaced and the original text is kept;
                // otherwise the text after the last replaced tag is appended.
                if (newScript.Length > 0)
                {
                    newScript.Append(script.Substring(index));
                    script = newScript.ToString();
                }
            }

        }

        private static string ResolvePhysicalPath(System.Web.UI.Control control,string documentUrl, string url)
        {
            ISite site = GetSite(control);
            // Without a site there is no IWebApplication to ask, so the URL comes back unchanged.
            if (site == null)
            {
                return url;
            }
            IWebApplication service = (IWebApplication)site.GetService(typeof(IWebApplication));
            // Any URL containing ~/ is mapped by putting the project's physical root in place of
            // ~/.
            if (url.IndexOf("~/") > -1)
            {
                //Get the physical root.
                return url.Replace("~/", service.RootProjectItem.PhysicalPath);
            }
            // Other URLs are resolved against the page URL, itself mapped to the physical root,
            // and the result's path is turned back into a ~/ virtual path so the project item can
            // be looked up.
            Uri uri = new Uri(new Uri(documentUrl.Replace("~/", service.RootProjectItem.PhysicalPath)), url);
            string virtualPath = uri.AbsolutePath.Replace(
                service.RootProjectItem.PhysicalPath.Replace("\\", "/"), "~/");
            IProjectItem projectItem = service.GetProjectItemFromUrl(virtualPath);
            if (projectItem == null)
            {
                // URLs that match no project item fall back to the original URL.
                return url;
            }
            string physicalPath = projectItem.PhysicalPath;
            // The returned path always ends with a separator; replaceExternalImage trims that
            // trailing slash again after converting to a file URL.
            if (!physicalPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                physicalPath = physicalPath + Path.DirectorySeparatorChar;
            }
            return physicalPath;
        }

        private static ISite GetSite(System.Web.UI.Control webControl)
        {
            // Returns the site of the control, or else of its nearest sited ancestor, or null when
            // none is sited.
            if (webControl.Site != null)
            {
                return webControl.Site;
            }
            for (System.Web.UI.Control parent = webControl.Parent; parent != null; parent = parent.Parent)
            {
                if (parent.Site != null)
                {
                    return parent.Site;
                }
            }
            return null;
        }

        private string GetScriptReference(WijmoResourceInfo resource)
        {
            // render resource inline 
            StringBuilder builder = new StringBuilder();
            // The resource text is written inline in a script block, so the page needs no URL to
            // load it.
            builder.AppendLine("<script type='text/javascript'>");
            builder.AppendLine(resource.ResourceContent);
            builder.AppendLine("</script>");
            return builder.ToString();
        }

        private string GetScriptReferences()
        {
            StringBuilder builder = new StringBuilder();
            // Controls that do not implement IWijmoWidgetSupport contribute no script blocks, and
            // the result is an empty string.
            if (_control is IWijmoWidgetSupport)
            {
                WijmoResourceInfo[] resources = WijmoResourceManager.GetScriptReferenceForControl(
                    _control as IWijmoWidgetSupport);

                foreach (var resource in resources)
                {
                    builder.AppendLine(GetScriptReference(resource));
                }
            }
            return builder.ToString();
        }

        private string GetScriptDescriptors()
        {
            string result = "";
            // The control must implement IScriptControl and every descriptor must be a
            // WidgetDescriptor, or the casts throw; one initialization call is produced per
            // descriptor, in order.
            foreach (var d in ((IScriptControl)_control).GetScriptDescriptors())
            {
                WidgetDescriptor ctrlDescriptor = (WidgetDescriptor)d;
                result += GetScriptInternal(ctrlDescriptor);
            }
            return result;
        }

        private string GetScriptInternal(WidgetDescriptor desc)
        {
            StringBuilder builder = new StringBuilder();
            // ClientID Cal1, Type wijx and Options {a:1} produce
            // $("#Cal1").wijx(wijmoASPNetParseOptions({a:1}));.
            builder.Append("$(\"#");
            builder.Append(_control.ClientID);
            builder.Append("\").");
            builder.Append(desc.Type);
            builder.Append("(wijmoASPNetParseOptions(");
            builder.Append(desc.Options);
            builder.Append("));");
            return builder.ToString();
        }
        #endregion

        public void RenderControlPreview()
        {
            string body = "";
            StringBuilder builder = new StringBuilder();
            StringWriter writer = new StringWriter(builder);
            HtmlTextWriter html = new HtmlTextWriter(writer);
            // The control's own markup is rendered first and placed after the scripts in the page
            // body.
            _control.RenderControl(html);
            body = builder.ToString();
            StringBuilder documentText = new StringBuilder();
            documentText.AppendLine(@"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">");
            documentText.AppendLine(@"<html  xmlns=""http://www.w3.org/1999/xhtml"">");
            documentText.AppendLine(@"<body style=""margin: 0"">");
            // Resource scripts come first so that $ and the widget functions exist when the
            // initialization block below runs.
            documentText.AppendLine(GetScriptReferences());
            documentText.AppendLine(@"<script type=""text/javascript"">");
            // Widget initialization waits for DOM ready because the control markup comes after
            // this script block.
            documentText.AppendLine(@"$(document).ready(function () {");
            documentText.AppendLine(GetScriptDescriptors());
            documentText.AppendLine(@"});");
            documentText.AppendLine(@"</script>");
            documentText.AppendLine(body);
            documentText.AppendLine(@"</body>");
            documentText.AppendLine(@"</html>");

            // DocumentWrite receives the root designer's DocumentUrl as the base for relative
            // URLs, then inlines mvwres script tags and loads the page.
            this.DocumentWrite(documentText.ToString(), _control, _rootDesigner.DocumentUrl);
               
        }
    }

    #region from unittest
    /// <summary>
    /// Off-screen host for the preview browser; while the form is visible its timer captures the
    /// browser window once and hides the form, which stops the timer again.
    /// </summary>
    [ComVisible(true)]
    class CaptureForm : Form
    {
        public CaptureForm(C1ControlPreviewBrowser browser)
        {
            _browser = browser;
            _timer = new System.Windows.Forms.Timer();
            // The first capture happens one 250 ms tick after the form becomes visible.
            _timer.Interval = 250;
            _timer.Tick += new EventHandler(_timer_Tick);
        }

        void _timer_Tick(object sender, EventArgs e)
        {
            // Hiding right after the capture stops the timer through OnVisibleChanged, so each
            // Show gives exactly one image.
            if (this.Visible)
            {
                _browser.RaiseImageComplete(captureHiddenWindow(_browser.Handle));
                this.Hide();
            }
        }

        C1ControlPreviewBrowser _browser;
        System.Windows.Forms.Timer _timer;

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible)
            {
                _timer.Start();
            }
            else
            {
                _timer.Stop();
            }
        }


        #region capture screen methods

        public static Bitmap captureHiddenWindow(IntPtr hwnd)
        {
            Bitmap bitmap = null;
            IntPtr HDC = User32.GetWindowDC(hwnd);
            // Returns null when the window DC, the memory DC or the bitmap cannot be created.
            if (HDC != IntPtr.Zero)
            {
                IntPtr hMemDc = GDI32.CreateCompatibleDC(HDC);
                if (hMemDc != IntPtr.Zero)
                {
                    RECT rc;
                    User32.GetWindowRect(hwnd, out rc);
                    // The bitmap is sized to the whole window rectangle.
                    IntPtr hbitmap = GDI32.CreateCompatibleBitmap(HDC, rc.right - rc.left, rc.bottom - rc.top);
                    if (hbitmap != IntPtr.Zero)
                    {
                        IntPtr hOldBitmap = GDI32.SelectObject(hMemDc, hbitmap);
                        // PrintWindow asks the window to draw itself into the memory DC, which
                        // works even while the window is off-screen.
                        User32.PrintWindow(hwnd, hMemDc, 0);
                        // FromHbitmap builds a managed copy, so the GDI bitmap can be released
                        // right afterwards.
                        bitmap = (Bitmap)System.Drawing.Image.FromHbitmap(hbitmap);
                        // The previous bitmap is selected back first, because a bitmap still
                        // selected into a DC cannot be deleted.
                        GDI32.SelectObject(hMemDc, hOldBitmap);
                        GDI32.DeleteObject(hbitmap);
                    }
                    GDI32.DeleteDC(hMemDc);
                }
                User32.ReleaseDC(hwnd, HDC);
            }
            return bitmap;
        }
        #endregion
    }
    #endregion

    #region Replace-Class from unittest
    /// <summary>
    /// P/Invoke signatures for gdi32 functions; captureHiddenWindow uses the DC creation, bitmap,
    /// select and delete calls.
    /// </summary>
    public class GDI32
    {
        [DllImport("gdi32.dll")]
        public static extern IntPtr DeleteDC(IntPtr hDc);

        [DllImport("gdi32.dll")]
        public static extern IntPtr DeleteObject(IntPtr hDc);

        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hdcDest, int xDest, int yDest, int wDest,
           int hDest, IntPtr hdcSource, int xSrc, int ySrc, int RasterOp);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int nWidth,
           int nHeight);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr bmp);

        public const int SRCCOPY = 0x00CC0020; /* dest = source   */
    }
    #endregion
}
