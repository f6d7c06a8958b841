/*
 * Keeps a sample document in a WebBrowser along with one element in it that receives CSS
 * properties. Changing PreviewType, RepeatCount or SampleText calls Reset, which rebuilds the
 * document through StylePreview.CreatePreview and drops any style applied before, so ApplyStyle
 * must follow. RenderImage applies a style and then paints the page into an image.
 * StylePreviewControl wraps a PreviewRenderer around its own docked WebBrowser and draws a
 * one-pixel border around it.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
namespace C1.Win.NormeRel.Internal
{
    internal class PreviewRenderer
    {
		#region Private fields
        private HtmlElement _htmlElement = null;
        private PreviewRuleStyle _previewStyle;
        private WebBrowser _webBrowser = null;
        private int _nRepeatCount = EditorConstants.HeaderStrings.MaxHeaderLevel;
        private string _sText = EditorConstants.HeaderStrings.FirstHeader;
        #endregion

        #region Constructors
        /// <summary>
        /// EnsureHtmlElement runs before PreviewType is assigned, so the scroll-bar check made
        /// while creating the browser sees the field's default value. The PreviewType setter then
        /// builds the first document.
        /// </summary>
        public PreviewRenderer(PreviewRuleStyle style)
        {
            EnsureHtmlElement();
            this.PreviewType = style;
        }
        public PreviewRenderer(WebBrowser webBrowser, PreviewRuleStyle style)
        {
            if (webBrowser == null)
                throw new ArgumentNullException("webBrowser");
            // Browser is set before PreviewType, so its scroll-bar check also sees the field's
            // default value rather than style.
            this.Browser = webBrowser;
            this.PreviewType = style;
        }
        #endregion

        #region Public properties
        public WebBrowser Browser
        {
            get { return _webBrowser; }
            private set
            {
                this._webBrowser = value;
                this.SetScrollBarsVisible(this._webBrowser);
            }
        }
        public PreviewRuleStyle PreviewType
        {
            get { return _previewStyle; }
            set
            {
                _previewStyle = value;
                // Navigates to a new blank page and builds a fresh element, so an earlier style is
                // lost until ApplyStyle runs again.
                Reset();
            }
        }
        public int RepeatCount
        {
            get { return _nRepeatCount; }
            set
            {
                _nRepeatCount = value;
                Reset();
            }
        }
        public string SampleText
        {
            get { return _sText; }
            set
            {
                _sText = value;
                Reset();
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// The result is null when StylePreview.RenderToImage cannot paint the page.
        /// </summary>
        public Image RenderImage(Hashtable properties, bool trim)
        {
            ApplyStyle(properties);
            return StylePreview.RenderToImage(_htmlElement);
        }
        public void ApplyStyle(Hashtable properties){
            // Builds the document on first use. If that still yields no element,
            // StylePreview.ApplyStyle throws ArgumentNullException.
            if (_htmlElement == null)
                Reset();

            StylePreview.ApplyStyle(_htmlElement, properties, _previewStyle);
        }
        #endregion

        #region Private methods
        private void EnsureHtmlElement()
        {
            // Windows Forms controls belong to the thread that creates them. Off the main form's
            // thread, the method reruns itself there through Invoke and returns.
            if (FormHelper.GetMainForm() != null
                && FormHelper.GetMainForm().InvokeRequired)
            {
                FormHelper.GetMainForm().Invoke(
                    (MethodInvoker)EnsureHtmlElement);
                return;
            }
            if (_htmlElement == null)
                _webBrowser = CreateWebBrowser();
        }
        /// <summary>
        /// propertyString becomes the tag name of the styled element; null makes CreatePreview use
        /// "div".
        /// </summary>
        private void Reset(string propertyString)
        {
            this._htmlElement = StylePreview.CreatePreview(_webBrowser, _previewStyle, _sText, 
                _nRepeatCount, propertyString);
        }
        private void Reset()
        {
            this.Reset(null);
        }
        /// <summary>
        /// Only ever disables scroll bars, and only for None; other styles leave the setting
        /// unchanged.
        /// </summary>
        private void SetScrollBarsVisible(WebBrowser webBrowser)
        {
            if (this.PreviewType == PreviewRuleStyle.None)
                webBrowser.ScrollBarsEnabled = false;
        }
        private WebBrowser CreateWebBrowser()
        {
            WebBrowser web = new WebBrowser();
            this.SetScrollBarsVisible(web);
            return web;
        }
        #endregion
    }


    internal class StylePreviewControl : UserControl
    {
        private readonly PreviewRenderer _previewer;
        private string _sText;
        private System.ComponentModel.IContainer components;
        private WebBrowser _webBrowser;
        #region ctor
        public StylePreviewControl()
        {
            this.InitializeComponent();
            // InitializeComponent must run first because it creates _webBrowser, and the renderer
            // constructor throws ArgumentNullException for a null browser.
            _previewer = new PreviewRenderer(_webBrowser, PreviewRuleStyle.Block);
        }
        #endregion

        #region Public Property
        public string StyleText{
            get {return _sText;}
            set { _sText = value; }
        }
        #region Proeprty : PreviewType
        public PreviewRuleStyle PreviewType
        {
            get { return _previewer.PreviewType; }
            set
            {
                _previewer.PreviewType = value;
                // The rebuild drops the applied style, so a style is applied again at once, with a
                // null property table.
                this.ApplyStyle(null);
            }
        }
        #endregion
        #region Property : RepeatCount
        public int RepeatCount
        {
            get { return _previewer.RepeatCount; }
            // Unlike PreviewType, this does not reapply a style after the rebuild.
            set { _previewer.RepeatCount = value; }
        }
        #endregion
        #region Property : Renderer
        public Office2007Renderer Renderer{get{return Office2007Renderer.DefaultRenderer;}}
        #endregion
        #endregion

        #region Public methods
        public void ApplyStyle(Hashtable properties)
        {
            _previewer.ApplyStyle(properties);
        }
        #endregion         

        #region Protected overrides
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle r = this.ClientRectangle;
            // DrawRectangle covers one pixel more than Width and Height. Shrinking by one keeps
            // the right and bottom lines inside the client area, and the 1-pixel Padding stops the
            // docked browser from covering them.
            r.Width--;
            r.Height--;
            e.Graphics.DrawRectangle(this.Renderer.GetBorderPen(), r);
            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region INITIALIZE COMPONENT

        private void InitializeComponent()
        {
            this._webBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // _webBrowser
            // 
            this._webBrowser.AllowWebBrowserDrop = false;
            this._webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this._webBrowser.Location = new System.Drawing.Point(1, 1);
            this._webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this._webBrowser.Name = "_webBrowser";
            this._webBrowser.ScrollBarsEnabled = false;
            this._webBrowser.Size = new System.Drawing.Size(148, 148);
            this._webBrowser.TabIndex = 0;
            this._webBrowser.TabStop = false;
            // 
            // RuleStylePreviewControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._webBrowser);
            this.Name = "RuleStylePreviewControl";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.ResumeLayout(false);

        }

        #endregion    
    }
}
