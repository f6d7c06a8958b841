/*
 * Renders a chart as an HTML image whose bytes are drawn on the server and then stored so that a
 * response page or handler can serve them. Derived classes supply the drawing engine, the map
 * areas, the serializer and the image methods. OnInit loads the chart from the serializer.
 * OnPreRender draws the chart once and registers either the client callback script or a postback
 * requirement. Render then builds the ids and the image url before it writes the tag and map. The
 * chart and its render settings travel as one fixed-order object array, used both as view state
 * and as callback control state. Clicks arrive either as posted image coordinates or as client
 * callbacks, and both reach OnClick.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.DirectoryServices;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Text;
using System.Web;
using System.Web.Caching;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using C1.Util.Localization;
using C1.Web.C1CallbackHelper;
using C1.Web.Util;
using Image = System.Drawing.Image;

namespace C1.Web.MiviToBase
{
    /// <summary>
    /// Render method for the chart image.
    /// </summary>
	/// <remarks>
	/// ImageRenderMethodEnum defines methods used to render chart image in a web page.
	/// </remarks>
	public enum ImageRenderMethodEnum
	{
        /// <summary>
        /// Render the image in a new HTTP response using a customized image handler.
        /// </summary>
		HttpHandler = 0,
        /// <summary>
        /// Render the image directly by writing binary data to the current response.
        /// </summary>
		BinaryWrite = 1,
        /// <summary>
        /// Render the image contents to a temporary file.
        /// </summary>
		File = 2,
        /// <summary>
        /// Render the image in a new Asp.net page.
        /// </summary>
		AspPage = 3,
        /// <summary>
        /// Render the image manually using a public method.
        /// </summary>
		Manual = 4,
	}

    /// <summary>
    /// Image Tranfer Method for the chart image.
    /// </summary>
    /// <remarks>
    /// ImageTransferMethodEnum defines methods used to transfer chart image to a web page.
    /// </remarks>
	public enum ImageTransferMethodEnum
	{
        /// <summary>
        /// Store the image bytes in the session.
        /// </summary>
		Session,
        /// <summary>
        /// Store the image bytes in the cache.
        /// </summary>
		Cache,
        /// <summary>
        /// Store the image bytes in a file.
        /// </summary>
		File,
        /// <summary>
        /// Store the image itself.
        /// </summary>
		None
	}

    /// <summary>
    /// Image Id Generation Method for the chart image.
    /// </summary>
    /// <remarks>
    /// ImageIdGenerationEnum defines methods used to create an id used when an image is created.
    /// </remarks>
	public enum ImageIdGenerationEnum
	{
        /// <summary>
        /// Generates a unique identifier each time an image is generated.
        /// </summary>
		Unique,
        /// <summary>
        /// Generates a unique id based on the name and format of the image.
        /// </summary>
		Application
	}

	/// <summary>
    /// The base web chart class. 
    /// </summary>
    public abstract class baseWebChart : DataBoundControl, ICallbackEventHandler, IC1Callback1, IC1Callback2, IPostBackEventHandler, IPostBackDataHandler
	{
        #region Abstract members
        /// <summary>
        /// Name of the client constructor that GetStartupScript writes as "new
        /// &lt;name&gt;(context)". It must match a type defined in the registered client script.
        /// </summary>
        protected internal abstract string GetStartupScriptName();
        internal abstract void _setDefaultData();
        /// <summary>
        /// Called once from initWebChart, before createAreas and createSerializer. The areas then
        /// get a back reference to this control.
        /// </summary>
        protected abstract C1.Win.DorviRoBase.baseChart createChart();
        protected abstract baseMapAreaCollection createAreas();
        protected abstract baseSerializer createSerializer();
        /// <summary>
        /// Its output is the first element of the control-state array, and UpdateSerializer copies
        /// it into the serializer. LoadChartFromString must accept the same text.
        /// </summary>
        public abstract string SaveChartToString();
        public abstract string SaveChartToString(bool formatting);
        public abstract void LoadChartFromString(string s);
        public abstract void SaveChartToFile(string Filename);
        public abstract void LoadChartFromFile(string Filename);
        protected abstract byte[] GetImageBytes(ImageFormat imgfmt, Size sz);
        /// <summary>
        /// Called by getImage, updateCalculatedParameters and GetImageBase. The size it receives
        /// has already been defaulted to 200 by 150 when either side is zero.
        /// </summary>
        protected internal abstract Image GetImageInternal(ImageFormat imgfmt, Size sz);
        public abstract Image GetImage(ImageFormat imgfmt, Size sz);
        protected internal abstract void designerNag();
        protected abstract string getResponsePage();
        #endregion

        #region callback implementation

        /// <summary>
        /// Sentinel that CallbackWaitImageUrl returns when unset. RealCallbackWaitImageUrl turns it
        /// into the url of the embedded spinner resource instead of treating it as a path.
        /// </summary>
        private const string DEF_SPINNER = "DefaultSpinner";

        /// <summary>
        /// Data part of the most recent callback, kept for the duration of the request.
        /// </summary>
        private string _callbackArg;
        /// <summary>
        /// Created in initWebChart through callbackInits. It restores control state, encodes the
        /// callback result and resolves embedded resource names, so it is used from the first
        /// callback on.
        /// </summary>
        private C1.Web.C1CallbackHelper.C1CallbackHelper _helper;

        private void callbackInits()
        {
            _helper = new C1.Web.C1CallbackHelper.C1CallbackHelper(this);
        }

        /// <summary>
        /// Decides between the two click paths: client callback with an onclick script when true,
        /// and a posting image input when false and a Click handler exists.
        /// </summary>
        internal bool asCallback
        {
            get { return EnableCallback; }
        }

        /// <summary>
        /// Gets or sets the name of the control that should be shown during callback to provide
        /// visual feedback. If not specified, a default control is used.
        /// </summary>
        [DefaultValue("")]
        [C1Description("Gets or sets the name of the control that should be shown during callback to provide visual feedback. If not specified, a default control is used.")]
        public string CallbackWaitControlID
        {
            get
            {
                // An empty value means no custom control, so the WaitControlID fallback and
                // NeedRenderCallbackWaitControl switch to the internal wait image.
                object obj = ViewState["WaitControlID"];
                return (obj == null) ? "" : (string)obj;
            }
            set
            {
                ViewState["WaitControlID"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the url of an image that should be shown during callback to provide
        /// visual feedback.
        /// </summary>
        [DefaultValue(DEF_SPINNER)]
        [Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(UITypeEditor))]
        [C1Description("Gets or sets the url of an image that should be shown during callback to provide visual feedback.")]
        public string CallbackWaitImageUrl
        {
            get
            {
                object obj = ViewState["CallbackWaitImageUrl"];
                // Unset state yields the sentinel rather than an empty string, matching the
                // DefaultValue attribute so the designer does not serialize it.
                return (obj == null) ? DEF_SPINNER : (string)obj;
            }
            set
            {
                ViewState["CallbackWaitImageUrl"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control uses callback mechanism to load
        /// requested page to client.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("Gets or sets a value indicating whether the control uses callback mechanism to load requested page to client.")]
        public bool EnableCallback
        {
            get
            {
                object obj = ViewState["EnableCallback"];
                // Callbacks are on unless turned off explicitly in view state.
                return (obj == null) ? true : (bool)obj;
            }
            set
            {
                ViewState["EnableCallback"] = value;
            }
        }

        /// <summary>
        /// Handles callback that is not image rendering request.
        /// </summary>
        /// <param name="callbackArg">Information sent from client side.</param>
        protected internal virtual void FireGeneralCallback(string callbackArg)
        {

        }

        /// <summary>
		/// Called when a new callback arrives to the server
		/// </summary>
        protected internal virtual void OnCallbackRaised(string[] CallbackArgs)
        {
            // RaiseCallbackEvent only calls this with at least two elements and a non-empty type:
            // element 0 is the data and element 1 is the request type.
            _callbackArg = CallbackArgs[0]; // data
            string callbackType = CallbackArgs[1];
            switch (callbackType)  // type of request
            {
                case "click":
                    if (_callbackArg != null)
                    {
                        // The click data is "x,y". For example "12,34" gives 12 and 34, "12" gives
                        // 12 and 0, and "a,b" gives 0 and 0, because a failed or missing part
                        // leaves the coordinate at 0.
                        string[] pts = _callbackArg.Split(',');
                        int x = 0;
                        if (pts == null || pts.Length < 1 || !int.TryParse(pts[0], out x))
                            x = 0;
                        int y = 0;
                        if (pts == null || pts.Length < 2 || !int.TryParse(pts[1], out y))
                            y = 0;
                        // The same event args type is used as for a posted image click, so Click
                        // handlers cannot tell the two paths apart.
                        this.OnClick(new ImageClickEventArgs(x, y));
                    }
                    break;
                default:
                    // Any other type goes to the overridable hook, which does nothing unless a
                    // derived class overrides it.
                    this.FireGeneralCallback(_callbackArg);
                    break;
            }
        }

        /// <summary>
        /// Raises the callback event. Do not call this, used by the .Net framework.
        /// </summary>
        void ICallbackEventHandler.RaiseCallbackEvent(string arg)
        {
            // The helper restores the control state sent with the callback before the arguments
            // are decoded, so the chart and settings are loaded before any click or general
            // handler runs.
            this._helper.RestoreControlState();
            string[] CallbackArgs = C1.Web.C1CallbackHelper.C1CallbackHelper.DecodeString(arg);
            // Undecodable or type-less arguments are ignored. GetCallbackResult still runs
            // afterwards and returns the current image.
            if (CallbackArgs != null && CallbackArgs.Length >= 2 && CallbackArgs[1] != null &&
                CallbackArgs[1].Length > 0)
                OnCallbackRaised(CallbackArgs);
        }

        /// <summary>
        /// Returns a formated result returned to the client.
        /// </summary>
        string ICallbackEventHandler.GetCallbackResult()
        {
            return _helper.GetCallbackResult();
        }


        #region IC1Callback1 Members
        
        /// <summary>
        /// Exposes the same nine-element array as view state, so callback state and postback state
        /// stay in one format.
        /// </summary>
        object IC1Callback1.ControlState
        {
            get
            {
                return this.getWebControlState();
            }
            set
            {
                // A null state is ignored, which keeps the chart as constructed and initialized.
                if (value != null)
                    this.loadWebControlState(value);
            }
        }
        

        bool IC1Callback1.EnableCallback
        {
            get
            {
                return this.EnableCallback;
            }
        }
        

        string IC1Callback1.GetCallbackResult()
        {
            // Render(null) performs only the image preparation. It sets the ids and stores the
            // image so a url exists, then returns before writing any markup because the writer is
            // null.
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            HtmlTextWriter writer = new HtmlTextWriter(sw);
            this.Render(null);
            // Map areas are rendered with a null map name into the string buffer and sent back as
            // markup for the client to replace.
            this._areas.Render(writer, null);
            StringBuilder script = new StringBuilder();
            string[] scripts = this._areas.GetSupportScripts();
            if (scripts != null && scripts.Length > 0)
            {
                for (int i = 0; i < scripts.Length; ++i)
                {
                    // Only scripts beginning with "var " are kept, and that prefix is removed. For
                    // example "var a=1;" is sent as "a=1;", which assigns instead of declaring.
                    if (scripts[i].StartsWith("var "))
                        script.Append(scripts[i].Substring(4));
                }
            }
            // GetImageUrl runs a second time here. With Session or Cache transfer the stored hash
            // now matches, so the image is not drawn again.
            string url = Page.ResolveUrl(this.GetImageUrl());
            // The client script reads these five fields by position: image url, alternate text,
            // tooltip, map markup and scripts. Their order must not change.
            return C1.Web.C1CallbackHelper.C1CallbackHelper.EncodeString(new string[] { 
                url, 
                this.AlternateText, 
                this.ToolTip, 
                sb.ToString(), 
                script.ToString() 
            });
        }
        #endregion

        #region IC1Callback2 Members

        /// <summary>
        /// Always reports no action, and assignments are discarded.
        /// </summary>
        CallbackAction IC1Callback2.CallbackAction
        {
            get
            {
                return CallbackAction.None;
            }
            set
            {
            }
        }

        string IC1Callback2.WaitMessage
        {
            get
            {
                return "";
            }
            set
            {
            }
        }

        /// <summary>
        /// A custom control id wins. Otherwise the id of the internal wait image is returned, and
        /// that image is rendered only when no custom id is set.
        /// </summary>
        string IC1Callback2.WaitControlID
        {
            get
            {
                if (!string.IsNullOrEmpty(this.CallbackWaitControlID))
                    return this.CallbackWaitControlID;
                // use our internal wait control
                return this.CallbackWaitImgId;
            }
            set
            {
                // Setting a non-empty id here also stops Render from writing the internal wait
                // image.
                this.CallbackWaitControlID = value;
            }
        }

        #endregion

        private string CallbackWaitImgId
        {
            // For example, a ClientID of "Chart1" gives "Chart1_wait_ctl".
            get { return ClientID + "_wait_ctl"; }
        }

        private void RenderCallbackWaitControl(HtmlTextWriter writer)
        {
            writer.AddAttribute("id", CallbackWaitImgId);
            // The image starts hidden and absolutely positioned, and only client script displays
            // it during a callback.
            writer.AddAttribute("style", "position:absolute;display:none;border:none;");
            writer.AddAttribute("alt", "Loading...");
            writer.AddAttribute("src", RealCallbackWaitImageUrl);
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();
        }

        private string RealCallbackWaitImageUrl
        {
            get 
            {
                // An empty url or the sentinel maps to the embedded spinner resource of the
                // runtime type. Any other value is resolved as a client url, so "~/" paths work.
                if (string.IsNullOrEmpty(this.CallbackWaitImageUrl) ||
                    this.CallbackWaitImageUrl == DEF_SPINNER)
                {
                    string _internalKey = _helper.GetClientResourceName("redspinner.gif");
                    return this.Page.ClientScript.GetWebResourceUrl(this.GetType(), _internalKey);
                } 
                else
                    return this.Page.ResolveClientUrl(this.CallbackWaitImageUrl);
            }
        }

        private bool NeedRenderCallbackWaitControl
        {
            get
            {
                // The internal wait image is skipped in design mode, when callbacks are off, or
                // when a custom wait control is named.
                if (this.DesignMode ||
                    !EnableCallback ||
                    !string.IsNullOrEmpty(this.CallbackWaitControlID))
                    return false;
                // At design time Page may be null, so the parent chain is searched for a page.
                // Without any page nothing is rendered.
                Page page = Page; // works at runtime
                if (page == null)
                {
                    // get page at design-time
                    for (Control c = this.Parent; c != null; c = c.Parent)
                    {
                        page = c.Page;
                        if (page != null)
                            break;
                    }
                }
                if (page == null)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Called from Render right after the image tag, and only when callbacks are enabled.
        /// </summary>
        private void RenderCallback(HtmlTextWriter writer)
        {
            if (NeedRenderCallbackWaitControl)
            {
                RenderCallbackWaitControl(writer);
            }
        }


        #region startup script registration

        /// <summary>
        /// Builds the client object "window.&lt;ClientID&gt;_Callbacks". The onclick attribute
        /// written by intImage calls "&lt;ClientID&gt;_Callbacks.Click(event)", so both names must
        /// match.
        /// </summary>
        private string GetStartupScript()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<script type=\"text/javascript\">");
            sb.AppendLine("<!--");
            // client callback instances
            sb.AppendFormat("window.{0}_Callbacks = new " + GetStartupScriptName() + "({1});\n", this.ClientID, _helper.CallbackContextVariable);
            sb.AppendLine("-->");
            sb.AppendLine("</script>");
            return sb.ToString();
        }

        private void OnPreRenderCallback(EventArgs e)
        {
            if (this.Page != null)
            {
                if (this.EnableCallback)
                {
                    // The script include is keyed on this base type, so several charts on one page
                    // share a single include.
                    string _internalKey = _helper.GetClientResourceName("mivito_callback.js");
                    if (!Page.ClientScript.IsClientScriptIncludeRegistered(typeof(baseWebChart), _internalKey))
                        Page.ClientScript.RegisterClientScriptResource(typeof(baseWebChart), _internalKey);
                    // startup scripts
                    string startupScript = GetStartupScript();
                    // The startup script is keyed by ClientID, so each chart instance registers
                    // its own callback object exactly once.
                    ScriptManagerHelper.RegisterStartupScript(this, typeof(baseWebChart), ClientID, startupScript);
                }
            }
        }
        #endregion
        #endregion

        #region Image properties
        /// <summary>
        /// Image properties live on the inner image control that actually writes the tag. This
        /// control stores none of them itself.
        /// </summary>
        [DefaultValue("")]
        public virtual string AlternateText
        {
            get
            {
                return internalImageRenderer.AlternateText;
            }
            set
            {
                internalImageRenderer.AlternateText = value;
            }
        }
        [DefaultValue("")]
        public virtual string DescriptionUrl
        {
            get
            {
                return internalImageRenderer.DescriptionUrl;
            }
            set
            {
                internalImageRenderer.DescriptionUrl = value;
            }
        }
        [DefaultValue(false)]
        public virtual bool GenerateEmptyAlternateText
        {
            get
            {
                return internalImageRenderer.GenerateEmptyAlternateText;
            }
            set
            {
                internalImageRenderer.GenerateEmptyAlternateText = value;
            }
        }
        [DefaultValue(System.Web.UI.WebControls.ImageAlign.NotSet)]
        public virtual System.Web.UI.WebControls.ImageAlign ImageAlign
        {
            get
            {
                return internalImageRenderer.ImageAlign;
            }
            set
            {
                internalImageRenderer.ImageAlign = value;
            }
        }
        /// <summary>
        /// Common properties are written to both the control and the inner image. LoadFrom copies
        /// base attributes again at render time anyway.
        /// </summary>
        public override string CssClass
        {
            get
            {
                return base.CssClass;
            }
            set
            {
                base.CssClass = internalImageRenderer.CssClass = value;
            }
        }
        public override bool EnableTheming
        {
            get
            {
                return base.EnableTheming;
            }
            set
            {
                base.EnableTheming = internalImageRenderer.EnableTheming = value;
            }
        }
        public override Unit Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                base.Height = internalImageRenderer.Height = value;
            }
        }
        public override string ID
        {
            get
            {
                return base.ID;
            }
            set
            {
                base.ID = internalImageRenderer.ID = value;
            }
        }
        /// <summary>
        /// Declared with new rather than override, so the setter runs only when called through this
        /// type.
        /// </summary>
        public new string SkinID
        {
            get
            {
                return base.SkinID;
            }
            set
            {
                base.SkinID = internalImageRenderer.SkinID = value;
            }
        }
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = internalImageRenderer.Visible = value;
            }
        }
        public override Unit Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                base.Width = internalImageRenderer.Width = value;
            }
        }
        #endregion

        #region Click event implementation
        /// <summary>
        /// Occurs when the chart image is clicked.
        /// </summary>
        [C1Description("Occurs when the chart image is clicked.")]
        public event ImageClickEventHandler Click;

        /// <summary>
        /// Raises the Click event when the user clicks the chart image. 
        /// </summary>
        /// <param name="e">The <see cref="System.Web.UI.ImageClickEventArgs"/> instance containing the event data.</param>
        protected virtual void OnClick(ImageClickEventArgs e)
        {
            // Without a Click handler nothing happens, not even the area redraw. With one, areas
            // are redrawn before handlers see the click.
            if (Click != null)
            {
                if (_areas != null)
                    this._areas.Redraw();
                Click(this, e);
            }
        }

        /// <summary>
        /// The coordinates were captured by LoadPostData earlier in the same request. The event
        /// argument is passed through unchanged.
        /// </summary>
        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            this.OnPostbackRaised(eventArgument, _x, _y);
        }

        /// <summary>
		/// Called when a postback event is raised for the control
		/// </summary>
        protected internal virtual void OnPostbackRaised(string eventArgument, int x, int y)
        {
            this.OnClick(new ImageClickEventArgs(x, y));
        }

        /// <summary>
        /// Coordinates from the last posted image click. They stay 0 when no coordinates were
        /// posted.
        /// </summary>
        private int _x, _y;

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // An image input named ClientID posts "ClientID.x" and "ClientID.y". Both must be
            // present and non-empty for a click to count.
            string baseKey = this.ClientID;
            string xValue = postCollection[baseKey + ".x"];
            string yValue = postCollection[baseKey + ".y"];
            if (xValue != null && yValue != null && xValue.Length > 0 && yValue.Length > 0)
            {
                // A fractional coordinate is truncated and an unparseable one becomes 0, as for
                // callbacks.
                double dx, dy;
                // InvariantCulture parsing, so for example "10.7" becomes 10 after the cast. A
                // failed parse leaves the value at 0.
                double.TryParse(xValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dx);
                double.TryParse(yValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dy);
                _x = (int)dx;
                _y = (int)dy;
                // Registering asks the page to call RaisePostBackEvent later in the lifecycle.
                // Returning false means RaisePostDataChangedEvent is never requested.
                this.Page.RegisterRequiresRaiseEvent(this);
            }
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
        }

        #endregion

        #region OnPreRender
        /// <summary>
		/// Called before the Render method
		/// </summary>
		/// <param name="e">Event data</param>
		protected override void OnPreRender(EventArgs e)
		{
			// make sure that we can draw this at all
			getImage();
			// The chart has already been drawn once at this point, so a chart that cannot be drawn
			// fails before any script or postback registration.
			base.OnPreRender(e);
		    if(Page != null)
		    {
                // With callbacks, the client script handles clicks. Otherwise a Click handler
                // needs RegisterRequiresPostBack so that LoadPostData receives the posted image
                // coordinates.
                if(asCallback)
                    OnPreRenderCallback(e);
		        else
                    if (Click != null)
                        this.Page.RegisterRequiresPostBack(this);
		    }
		}
		#endregion

		#region Private fields with Constructors
		/// <summary>
		/// Drawing engine created by createChart. Dispose releases it and sets it to null.
		/// </summary>
		internal C1.Win.DorviRoBase.baseChart _winchart;
		internal baseMapAreaCollection _areas;
		internal baseSerializer _serializer;
		/// <summary>
		/// Raised only while OnInit runs base initialization and loads the chart from the
		/// serializer.
		/// </summary>
		internal bool m_init;
		internal bool m_initCompleted;
		/// <summary>
		/// Inner image control that writes the tag. It is never added to Controls, so all of its
		/// properties are mirrored by hand.
		/// </summary>
		private intImage internalImageRenderer = new intImage();
        /// <summary>
        /// One of Gif, Jpeg or Png; the ImageFormat setter rejects anything else.
        /// </summary>
        internal ImageFormat _imgfmt = ImageFormat.Png;
		/// <summary>
		/// JPEG quality from 0 to 100. It is also mixed into the chart hash, so changing it yields
		/// new keys.
		/// </summary>
		internal int _imgquality = 85;
		internal ImageRenderMethodEnum _rendermethod = ImageRenderMethodEnum.HttpHandler;
		internal ImageTransferMethodEnum _transfermethod = ImageTransferMethodEnum.Session;
		internal ImageIdGenerationEnum _idmethod = ImageIdGenerationEnum.Unique;
		/// <summary>
		/// With no absolute expiration, cache entries use the sliding expiration instead.
		/// </summary>
		internal DateTime _absoluteExpiration = Cache.NoAbsoluteExpiration;
		internal TimeSpan _slidingExpiration = TimeSpan.FromMinutes(10);
		/// <summary>
		/// Cache entries are inserted with this priority, so memory pressure does not evict them
		/// before they expire.
		/// </summary>
		internal CacheItemPriority _priority = CacheItemPriority.NotRemovable;
		private const string _defaultTempDir = "MiviToTemp/";
		/// <summary>
		/// Page name plus "_" plus ID, filled by setInternalIds. It forms the keys for Manual
		/// rendering and the Application file names.
		/// </summary>
		internal string _localId = string.Empty;
		/// <summary>
		/// Set once per instance by setInternalIds. While it is non-empty the ids are not
		/// recomputed.
		/// </summary>
		internal string _internalId = string.Empty;
		/// <summary>
		/// Base uri given to UriMapper for every transfer method. With None transfer it is returned
		/// unchanged as the image url.
		/// </summary>
		internal string _imageUri = string.Empty;
		internal string _defaultResponsePage = string.Empty;
		/// <summary>
		/// The inner image is created by a field initializer, so the Width and Height setters here
		/// can already forward to it. The UIPermission demand throws when that permission is not
		/// granted. The areas receive their back reference before the serializer and the callback
		/// helper are created.
		/// </summary>
		private void initWebChart()
		{
			Width = 200;
			Height = 150;
			UIPermission perm = new UIPermission(UIPermissionWindow.AllWindows);
			perm.Demand();
			this._winchart = createChart();
			this._areas = createAreas();
			this._areas._chart = this;
			this._serializer = createSerializer();
            callbackInits();
		}
		internal baseWebChart()
		{
			initWebChart();
		}
		internal baseWebChart(string info)
		{
			initWebChart();
		}
		#endregion
        #region IDE Designer stuff
	
		#region Design Time support
		/// <summary>
        /// Returns runtime support information.
        /// </summary>
		/// <returns>null</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string GetRuntimeSupportInfo()
		{
			return null;
		}
        [EditorBrowsable(EditorBrowsableState.Never)]
		public virtual System.Reflection.Assembly GetCallingAssembly()
		{
			// Throws unless a derived class overrides it.
			throw(new Exception("GetCallingAssembly() must be overridden by the derived class"));
		}
        internal virtual bool isEvalLicense()
        {
            return true;
        }
		#endregion
		#region IDisposable methods
		/// <summary>
		/// GC all objects
		/// </summary>
		public override void Dispose()
		{
			// The base control is disposed first, then the drawing engine, which is cleared so
			// later disposal skips it.
			base.Dispose();
			if (_winchart != null)
			{
				_winchart.Dispose();
				_winchart = null;
			}
		}
		/// <summary>
		/// Resets the apparance of the Control
		/// </summary>
		public virtual void Reset()
		{
			// Delegates to the engine, so it fails once Dispose has cleared it.
			_winchart.Reset();
		}
		#endregion
		/// <summary>
		/// Prefix of the hash, key and temp-file patterns. It is empty here, so keys start with
		/// "_".
		/// </summary>
		protected virtual string chartId
		{
			get
			{
				return string.Empty;
			}
		}
        #endregion
        #region Internal
		#region WinChart property
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal C1.Win.DorviRoBase.baseChart WinChart
		{
			get{return _winchart;}
		}
		#endregion
		#region ImageFormat, ImageQuality
        [TypeConverter(typeof(ImageFormatConverter))]
        [C1Description("Gets or sets the Image format to be used for the client side image.")]
		public ImageFormat ImageFormat
		{
			get
			{
				return _imgfmt;
			}
			set
			{
				// Other formats are ignored. For example, assigning Bmp leaves the previous format
				// in place.
				if (ImageFormat.Gif.Equals(value) ||
					ImageFormat.Jpeg.Equals(value) ||
					ImageFormat.Png.Equals(value))
				{
					_imgfmt = value;
				}
			}
		}
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
		public void ResetImageFormat()
		{
			ImageFormat = ImageFormat.Png;
		}
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
		public bool ShouldSerializeImageFormat()
		{
			return ImageFormat != ImageFormat.Png;
		}
        [DefaultValue(85)]
        [C1Description("Gets or sets the image quality created when the ImageFormat is set to jpeg.")]
		public int ImageQuality
		{
			get
			{
				return _imgquality;
			}
			set
			{
				// Values outside 0 to 100 are ignored. For example, 150 leaves the previous
				// quality.
				if (value >= 0 && value <= 100)
					_imgquality = value;
			}
		}
		#endregion
		#region AbsoluteExpiration, SlidingExpiration
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime AbsoluteExpiration
		{
			get
			{
				return _absoluteExpiration;
			}
			set
			{
				_absoluteExpiration = value;
			}
		}
        /// <summary>
        /// Gets or sets the interval between the time the 
        /// cached image was last accessed and the time when that cached image will 
        /// expire from the session, cache, or file object, if this object is not  
        /// accessed within the interval. 
        /// </summary>
        [C1Category("Caching")]
        [C1Description("Gets or sets the interval between the time the image was last accessed and the time when the image expires from the session, cache, or file object.")]
		public TimeSpan SlidingExpiration
		{
			get
			{
				return _slidingExpiration;
			}
			set
			{
				// Negative values are clamped to zero. A zero interval makes GetSessionUrl request
				// deletion of the session image after it has been served.
				if (value.CompareTo(TimeSpan.Zero) < 0)
				{
					_slidingExpiration = TimeSpan.Zero;
				}
				else
				_slidingExpiration = value;
			}
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(null)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string LastDesignUpdate
		{
			// At design time this returns the current ticks, so the serialized value differs on
			// every save. At run time it returns null. Assignments are discarded.
			get
			{
                if (!DesignMode)
                    return null;
                return DateTime.Now.Ticks.ToString();
			}
			set
			{
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeSlidingExpiration()
		{
			// Serialized only when it differs from the 10-minute default that
			// ResetSlidingExpiration restores.
			return !TimeSpan.Equals(_slidingExpiration,TimeSpan.FromMinutes(10));
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSlidingExpiration()
		{
			_slidingExpiration = TimeSpan.FromMinutes(10);
		}
		
		#endregion
		/// <summary>
		/// Backing field of BackgroundImageUrl. When it is non-empty, getImage loads a background
		/// before each drawing.
		/// </summary>
		protected string m_backImgUrl = string.Empty;

		#region BackColor, ForeColor
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override System.Drawing.Color BackColor
		{
			get
			{
				// Colors are read back from the chart style, which makes it the source of truth.
				// The inner image only receives copies.
				return WinChart.Style.BackColor;
			}
			set
			{
				// An empty color becomes the Window system color before it is stored in both
				// places.
				if (value.IsEmpty)
					value = System.Drawing.Color.FromKnownColor(KnownColor.Window);
				internalImageRenderer.BackColor = value;
				WinChart.Style.BackColor = value;
			}
		}
		#region ForeColor
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override System.Drawing.Color ForeColor
		{
			get
			{
				return WinChart.Style.ForeColor;
			}
			set
			{
				internalImageRenderer.ForeColor = value;
				WinChart.Style.ForeColor = value;
			}
		}
		#endregion
		#endregion

		#region ViewState, ControlState
		/// <summary>
		/// Serializes the same array used for view state into a single string, and
		/// loadWebChartFromString reverses it.
		/// </summary>
		internal string saveWebChartToString()
		{
			ObjectStateFormatter sf = new ObjectStateFormatter();
			return sf.Serialize(this.getWebControlState());
		}
		internal void loadWebChartFromString(string stateString)
		{
			ObjectStateFormatter sf = new ObjectStateFormatter();
			this.loadWebControlState(sf.Deserialize(stateString));
		}
		/// <summary>
		/// The nine elements are read back by position in loadWebControlState, so any addition or
		/// reordering must be made in both places.
		/// </summary>
		private object[] getWebControlState()
		{
			return new object[] {
									this.SaveChartToString(),
									this._rendermethod,
									this._transfermethod,
									this._idmethod,
									this._imgfmt,
									this._imgquality,
									this._imageUri,
									_slidingExpiration,
									this._areas.SaveViewState()
								};
		}
		private void loadWebControlState(object state)
		{
			// Non-array state is ignored. An array with fewer than nine elements fails with an
			// index exception partway through loading.
			if (state != null && state is object[])
			{
				object[] values = state as object[];
				int currentSavedState = 0;
				string s = (string)values[currentSavedState++];
					// The chart is loaded before the render settings and the areas, which are read
					// afterwards.
					this.LoadChartFromString(s);
				this._rendermethod = (ImageRenderMethodEnum)values[currentSavedState++];
				this._transfermethod = (ImageTransferMethodEnum)values[currentSavedState++];
				this._idmethod = (ImageIdGenerationEnum)values[currentSavedState++];
				this._imgfmt = (ImageFormat)values[currentSavedState++];
				this._imgquality = (int)values[currentSavedState++];
				this._imageUri = (string)values[currentSavedState++];
				this._slidingExpiration = (TimeSpan)values[currentSavedState++];
				this._areas.LoadViewState(values[currentSavedState++]);
			}
		}
		protected override void LoadViewState(object savedState)
		{
			if (savedState != null)
			{
				// Slot 0 is the base control state and slot 1 is the chart array, as built by
				// SaveViewState.
				object[] values = (object[])savedState;
				if (values != null)
				{
					if (values[0] != null)
						base.LoadViewState(values[0]);
					if (values[1] != null)
						loadWebControlState(values[1]);
				}
			}
		}
		protected override object SaveViewState()
		{
			object baseState = base.SaveViewState();
			// The whole chart is saved on every request, whether or not it changed since tracking
			// began.
			object[] chartState = this.getWebControlState();
			return new object[] { baseState, chartState };
		}
		protected override void TrackViewState()
		{
			base.TrackViewState();
			// Starts area change tracking together with the control's own tracking.
			this._areas.TrackViewState();
		}
		#endregion

		#region member property substitutions etc
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
		public string ImageUrl
		{
			get
			{
				// For every method except Manual, Render overwrites this with the url from
				// GetImageUrl.
				return internalImageRenderer.ImageUrl;
			}
			set
			{
				internalImageRenderer.ImageUrl = value;
			}
		}
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Color BorderColor
		{
			get
			{
				return base.BorderColor;
			}
			set
			{
				// Border values are mirrored to the inner image before the base stores them.
				internalImageRenderer.BorderColor = value;
				base.BorderColor = value;
			}
		}
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override BorderStyle BorderStyle
		{
			get
			{
				return base.BorderStyle;
			}
			set
			{
				internalImageRenderer.BorderStyle = value;
				base.BorderStyle = value;
			}
		}
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Unit BorderWidth
		{
			get
			{
				return base.BorderWidth;
			}
			set
			{
				internalImageRenderer.BorderWidth = value;
				base.BorderWidth = value;
			}
		}
		#endregion

		#region Rendering Support Methods
		internal bool _isDesign
		{
			get
			{
                // True when either this control or its page is sited in a designer.
                return 
                    (((Site != null)&&(Site.DesignMode))||
                    ((Page != null)&&(Page.Site != null)&&(Page.Site.DesignMode)));
			}
		}
		internal bool useUnique
		{
			get
			{
				return _idmethod == ImageIdGenerationEnum.Unique;
			}
		}
		internal bool useApplication
		{
			get
			{
				return _idmethod == ImageIdGenerationEnum.Application;
			}
		}
		internal bool useHttpHandler
		{
			get
			{
				return _rendermethod == ImageRenderMethodEnum.HttpHandler;
			}
		}
		internal bool useBinaryWrite
		{
			get
			{
				return _rendermethod == ImageRenderMethodEnum.BinaryWrite;
			}
		}
		internal bool useFileRender
		{
			get
			{
				return _rendermethod == ImageRenderMethodEnum.File;
			}
		}
		internal bool useAspPage
		{
			get
			{
				return _rendermethod == ImageRenderMethodEnum.AspPage;
			}
		}
		internal bool useManual
		{
			get
			{
				return _rendermethod == ImageRenderMethodEnum.Manual;
			}
		}
		internal bool useSession
		{
			get
			{
				return _transfermethod == ImageTransferMethodEnum.Session;
			}
		}
		internal bool useCache
		{
			get
			{
				return _transfermethod == ImageTransferMethodEnum.Cache;
			}
		}
		internal bool useFileTransfer
		{
			get
			{
				return _transfermethod == ImageTransferMethodEnum.File;
			}
		}
		internal bool useNoTransfer
		{
			get
			{
				return _transfermethod == ImageTransferMethodEnum.None;
			}
		}
		/// <summary>
		/// Runs once per instance until _internalId is set. For example, a Page without ID at
		/// "/app/Default.aspx" and a chart with ID "Chart1" give the local id
		/// "Default.aspx_Chart1".
		/// </summary>
		private void setInternalIds()
		{
			if (_internalId==null || _internalId.Length == 0)
			{
				string _namePart = this.Page.ID;
				string _internalKey = this.Page.Request.Url.AbsolutePath;
				if (_namePart == null || _namePart.Length == 0)
				{
					_namePart = _internalKey.Substring(_internalKey.LastIndexOf('/') + 1);
				}
				_localId = _namePart + "_" + ID;
				if (useUnique && (useHttpHandler || useAspPage))
				{
					_namePart = Guid.NewGuid().ToString();
					// A GUID string has 36 characters with hyphens at positions 8, 13, 18 and 23.
					// The five substrings drop the hyphens and leave 32 hex digits.
					_internalId = _namePart.Substring(0, 8) + _namePart.Substring(9, 4) + _namePart.Substring(14, 4) + _namePart.Substring(19, 4) + _namePart.Substring(24, 12);
				}
				else if (useManual)
				{
					_namePart = _internalKey + _localId;
                    // The id becomes the local id, "_" and the hex of the string hash of path plus
                    // local id. The same page and control therefore map to the same key across
                    // requests.
                    _internalId = _localId + "_" + _namePart.GetHashCode().ToString("X");
				}
				else
				{
					_namePart = _internalKey + _localId;
					_internalId = _localId + "_" + _namePart.GetHashCode().ToString("X");
				}
			}
		}
        internal static string WebControlComment
                {
            get
                {
                try
                    {
                        string[] parts = Assembly.GetExecutingAssembly().FullName.Split(",=".ToCharArray());
                        return "<!-- " + parts[0] + ", " + parts[2] +"  http://www.chartvendor.example/ -->";
                }
                catch
                {
                }
                return "<!-- http://www.chartvendor.example/ -->";
            }
        }
        #endregion
		#endregion
		#region WebForm Methods

		/// <summary>
		/// Given a HtmlTextWriter the current instanced Chart is rendered 
		/// into the output HTML.
		/// </summary>
		/// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            // Three outcomes: designer placeholder, image preparation with or without markup, or a
            // binary response that replaces the page.
            bool designer = _isDesign;

            if (designer)
            {
                if (writer != null)
                {
                    // The designer shows an empty image with the control size, or 200 by 150
                    // pixels when a side is unset.
                    System.Web.UI.WebControls.Image img = new System.Web.UI.WebControls.Image();
                    img.ID = ClientID;
                    img.Width = (Width.IsEmpty) ? new Unit(200, UnitType.Pixel) : Width;
                    img.Height = (Height.IsEmpty) ? new Unit(150, UnitType.Pixel) : Height;
                    img.RenderControl(writer);
                }
                return;
            }
            // With an empty Width or Height no image is stored and no url is set, yet the tag
            // below is still written.
            if (!Width.IsEmpty && !Height.IsEmpty && !designer)
            {

                if (this.useBinaryWrite)
                {
                    if (writer == null)
                        return;
                    // BinaryWrite replaces the whole response with the image bytes and ends it, so
                    // no page markup follows. The content type is taken from the image format.
                    this.Page.Response.Clear();
                    this.Page.Response.Cache.SetExpires(DateTime.MinValue);
                    this.Page.Response.ContentType = this.getContentType();
                    this.Page.Response.BinaryWrite(getImageBytes());
                    this.Page.Response.Flush();
                    this.Page.Response.End();
                    return;
                }

                // The ids must exist before GetImageUrl, because every key, file name and url is
                // built from them.
                setInternalIds();
                if (useManual)
                {
                    // Manual stores the image for transfer methods other than None but writes no
                    // markup; the page must place the image itself.
                    if (!useNoTransfer)
                        this.GetImageUrl();
                    return;
                }
                else
                {
                    // When the handler is missing from configuration this throws, and the message
                    // contains the web.config entries required.
                    if (useHttpHandler && !isHandlerAttached())
                        throw(new Exception(getHttpHandlerErrorMessage()));

                    internalImageRenderer.ImageUrl = this.GetImageUrl();
                }
            }
            if (writer == null)
                return;
            if (!designer)
                writer.WriteLine(baseWebChart.WebControlComment);
            this._areas.AddAutoHandlers();
            // The image map is used only when areas exist, the response is not binary, and clicks
            // are not handled by posting an image input.
            bool hasMap = !designer && !_areas.IsEmpty && !this.useBinaryWrite && (asCallback || this.Click == null);
            if (hasMap)
                writer.AddAttribute("USEMAP", "#" + this.ClientID + "_MAP");
            // Attributes are copied from this control on every render, so later property changes
            // on the control are reflected.
            internalImageRenderer.LoadFrom(this);
            this.internalImageRenderer.internalRender(writer);
            if (asCallback)
                this.RenderCallback(writer);
            if (hasMap)
                this._areas.Render(writer, this.ClientID + "_MAP");
		}
        /// <summary>
        /// The File render method wins regardless of transfer method. Otherwise the transfer method
        /// picks the store, and None returns the configured uri.
        /// </summary>
        internal string GetImageUrl()
        {
            if (useFileRender)
                return GetTempFile();
            if (useSession)
                return GetSessionUrl();
            if (useCache)
                return GetCacheUrl();
            if (useFileTransfer)
                return GetFileUrl();
            // none:
            return GetNoTransferUrl();
        }
        // Returns 'true' if option is manual
        private bool getIdAndHashStrings(ref string id, ref string img, ref string hash, ref string hashValue)
        {
            bool manual = this.useManual;
            if (manual)
            {
                id = this._localId;
            } 
            else
            {
                id = this._internalId;
            }
            img = id + "_ImageBytes";
            hash = id + "_Hash";
            // The hash value encodes chart id, size, chart hash and extension. Any change in these
            // makes the stored image stale.
            hashValue = this.getHashValue();
            return manual;
        }
        private string GetNoTransferUrl()
        {
            return _imageUri;
        }
		// client tries to get image from ...
		private string GetSessionUrl()
		{
			string url = string.Empty;
	        string _namePart = string.Empty;
	        string _internalKey = string.Empty;
	        string _internalHash = string.Empty;
	        string _hashValue = string.Empty;
			bool manual = this.getIdAndHashStrings(ref _namePart, ref _internalKey, ref _internalHash, ref _hashValue);
			string _cacheHash = (string)this.Page.Session[_internalHash];
			if (_cacheHash == null || !_cacheHash.Equals(_hashValue))
			{
				byte [] bytes = this.getImageBytes();
				if (bytes != null)
				{
					this.Page.Session[_internalKey] = bytes;
					this.Page.Session[_internalHash] = _hashValue;
				} 
				// make sure the bytes were set, if not make sure the specific hash is nulled
				// on the client
				else if (_cacheHash != null)
				{
					try
					{
						this.Page.Session.Remove(_internalKey);
						this.Page.Session.Remove(_internalHash);
					}
					catch{}
					return url;
				}
			}
			// Manual returns an empty url; the bytes are still stored under the local-id keys.
			if (!manual)
			{
				UriMapper _mapper = new UriMapper(Page, _imageUri, string.Empty, _defaultResponsePage);
				// Url to use for client side control
				url = _mapper.VirtualPath + urlSession.Param(_namePart);
				// The url carries the session key and a delete flag. Deletion is requested when
				// images are unique per render or the sliding expiration is zero.
				url += urlDelete.Param(this._slidingExpiration.Equals(TimeSpan.Zero) || this.useUnique);
			}
			return url;
		}

		// client tries to get image from ...
		private string GetCacheUrl()
		{
			string url = string.Empty;
			string _namePart = string.Empty;
			string _internalKey = string.Empty;
			string _internalHash = string.Empty;
			string _hashValue = string.Empty;
			bool manual = this.getIdAndHashStrings(ref _namePart, ref _internalKey, ref _internalHash, ref _hashValue);

			string _cacheHash = (string)this.Page.Cache[_internalHash];
			if (_cacheHash == null || !_cacheHash.Equals(_hashValue))
			{
				byte [] bytes = this.getImageBytes();
				if (bytes != null)
				{
					// Sliding expiration applies only when no absolute expiration is set, since a
					// cache entry cannot have both.
					TimeSpan sliding = this.AbsoluteExpiration == Cache.NoAbsoluteExpiration ? this.SlidingExpiration : Cache.NoSlidingExpiration;
					// The hash and the bytes share the same expiration and priority, so they
					// normally expire together.
					this.Page.Cache.Insert(_internalHash, _hashValue, null, this.AbsoluteExpiration, sliding, _priority, null);
					this.Page.Cache.Insert(_internalKey, bytes, null, this.AbsoluteExpiration, sliding, _priority, null);
				} 
				// make sure the bytes were set, if not make sure the specific hash is nulled
				// on the client
				else if (_cacheHash != null)
				{
					try
					{
						this.Page.Cache.Remove(_internalKey);
						this.Page.Cache.Remove(_internalHash);
					}
					catch{}
					return url;
				}
			}
			if (!manual)
			{
				UriMapper _mapper = new UriMapper(Page,_imageUri,string.Empty, _defaultResponsePage);
				// Url to use for client side control
				url = _mapper.VirtualPath + urlCache.Param(_namePart) + urlDelete.Param(this.useUnique);
			}
			return url;
		}


		// client tries to get image from ...
		private string GetFileUrl()
		{
			// AspPage with File transfer throws. HttpHandler writes the file itself. Any other
			// render method falls through to GetTempFile.
			if (useAspPage)
				throw new Exception(C1Localizer.GetString("AspPage rendering cannot use file transfer."));
			if (useHttpHandler)
			{
				string name;
				if (useUnique)
					name = _internalId;
				else
					name = _localId + getChartHashCode().ToString("X");
				UriMapper _mapper = new UriMapper(Page, _imageUri, _defaultTempDir, _defaultResponsePage);
				string file = _mapper.VirtualFile;
				string dir = _mapper.VirtualDir + name + getExtension();
				if (_mapper.CreateDir())
				{
					_mapper = new UriMapper(Page, dir, "", "");
					// The returned url is the handler file plus the file path and delete flag as
					// parameters. The mapper is rebuilt on the image path for the file checks.
					dir = file + urlFile.Param(dir) + urlDelete.Param(this.useUnique); // append parameters
					if (useApplication)
					{
						// Application mode rewrites the file only when it is missing or has
						// expired, and then renews its expiration. Unique mode always writes.
						if (!_mapper.Exists || _mapper.DeleteExpiredFile())
							SaveImageToFile(_mapper.MapPath);
						_mapper.ResetFileExpiration(_slidingExpiration);
					}
					else
					{
						SaveImageToFile(_mapper.MapPath);
					}
				}
				return dir;
			}
			return GetTempFile();
		}

		/// <summary>
		/// The file name is the chart key, so unchanged charts reuse the file. Expired files in the
		/// directory are deleted first. The returned virtual path points straight at the image
		/// file.
		/// </summary>
		private string GetTempFile()
		{
			UriMapper _mapper = new UriMapper(Page,_imageUri, _defaultTempDir, getKey());
			if (_mapper.CreateDir())
			{
				_mapper.DeleteExpiredFiles("*.*");
				if (!_mapper.Exists)
					SaveImageToFile(_mapper.MapPath);
				_mapper.ResetFileExpiration(SlidingExpiration);
			}
			return _mapper.VirtualPath;
		}


        /// <summary>
        /// For example, an empty chart id, 200 by 150 pixels, chart hash 0x1f and PNG give
        /// "_c8_96_1f.png". The int cast drops any fractional unit value.
        /// </summary>
        private string getHashValue()
        {
            return string.Format("{0}_{1:x}_{2:x}_{3:x}{4}",
                this.chartId, (int)this.Width.Value, (int)this.Height.Value,
                getChartHashCode(), getExtension());
        }

		private string getKey()
		{
            return string.Format("{0}_{1:x}_{2:x}_{3:x}{4}",
                this.chartId, (int)this.Width.Value, (int)this.Height.Value,
                getChartHashCode(), getExtension());
        }
		/// <summary>
		/// For JPEG the quality is XORed into the hash, so the same chart at another quality gets a
		/// different key.
		/// </summary>
		private int getChartHashCode()
		{
			if (this.ImageFormat.Equals(ImageFormat.Jpeg))
				return this._winchart.SaveChartToString().GetHashCode()
					^ this.ImageQuality;
			return this._winchart.SaveChartToString().GetHashCode();
		}
		/// <summary>
		/// Deletes files matching "&lt;chartId&gt;_*.*" whose last write is older than the sliding
		/// expiration.
		/// </summary>
		private void cleanupTempFiles(string tempDir)
		{
			DirectoryInfo di = new DirectoryInfo(tempDir);
			foreach(FileInfo fi in di.GetFiles(chartId + "_*.*"))
			{
				TimeSpan ts = DateTime.Now.Subtract(fi.LastWriteTime);
				if (ts.CompareTo(SlidingExpiration) > 0)
					fi.Delete();
			}
		}

		internal string getExtension()
		{
			// Only the three accepted formats map to an extension; anything else gives an empty
			// extension.
			if (_imgfmt.Equals(ImageFormat.Gif)) return ".gif";
			if (_imgfmt.Equals(ImageFormat.Jpeg)) return ".jpg";
			if (_imgfmt.Equals(ImageFormat.Png)) return ".png";
			return "";
		}
		internal string getContentType()
		{
			if (_imgfmt.Equals(ImageFormat.Gif)) return "image/gif";
			if (_imgfmt.Equals(ImageFormat.Jpeg)) return "image/jpeg";
			return @"image/png";
		}
		
		/// <summary>
		/// The chart is drawn anew on every call, so callers check the stored hash before calling.
		/// </summary>
		private byte[] getImageBytes()
		{
			byte[] sbuff = null;
			Utils.SaveImage(getImage(), ref sbuff, _imgfmt, _imgquality);
			return sbuff;
	    }
        /// <summary>
        /// Draws at the current size and discards the image. Unlike getImage, it attaches no Paint
        /// handlers and sets no background image.
        /// </summary>
        protected internal void updateCalculatedParameters()
        {
            // A unit that converts to zero pixels falls back to 200 by 150, the same default used
            // by the designer placeholder.
            Size sz = new Size(Utils.UnitToPixel(this.Width), Utils.UnitToPixel(this.Height));
            if (sz.Width == 0)
                sz.Width = 200;
            if (sz.Height == 0)
                sz.Height = 150;
            this.GetImageInternal(this._imgfmt, sz);
        }

        private Image getImage()
		{
			Size sz = new Size(Utils.UnitToPixel(this.Width), Utils.UnitToPixel(this.Height));
			if (sz.Width == 0)
				sz.Width = 200;
			if (sz.Height == 0)
				sz.Height = 150;
            // Paint handlers are attached only for this draw and removed after it, so repeated
            // draws do not add duplicate subscriptions.
            if (this.Paint != null)
                this.WinChart.Paint += this.Paint;
            // The background is reloaded on each draw, or cleared when no url is set, so a removed
            // url takes effect.
            if (m_backImgUrl != null && m_backImgUrl.Length > 0)
                WinChart.BackgroundImage = this.GetBackGroundImage();
            else
                WinChart.BackgroundImage = null;

            Image img = GetImageInternal(this._imgfmt, sz);

            if (this.Paint != null)
                this.WinChart.Paint -= this.Paint;
            return img;
        }

		/// <summary>
		/// Centers the text on the image over a half-transparent white box of the measured size.
		/// Brushes and font are disposed even when drawing throws.
		/// </summary>
		private void drawNagText(Graphics g, string text, Size sz)
		{
			Font font = null;
			Brush brush = null, brush1 = null;
			try
			{
				font = new Font("Arial", 10);
				brush = new SolidBrush(Color.FromArgb(128, Color.Black));
				brush1= new SolidBrush(Color.FromArgb(128, Color.White));
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                SizeF size = g.MeasureString(text, font, new PointF(sz.Width / 2, sz.Height / 2), sf);
                g.FillRectangle(brush1, (sz.Width - size.Width) / 2, (sz.Height - size.Height) / 2, size.Width, size.Height);
                g.DrawString(text, font, brush, new PointF(sz.Width / 2, sz.Height / 2), sf);
			}
			finally
			{
				if (brush != null) brush.Dispose();
				if (brush1!= null) brush1.Dispose();
				if (font != null) font.Dispose();
			}
		}

        /// <summary>
        /// Returns an Image for the current instanced Chart
        /// </summary>
        /// <returns>Image for the instanced Chart.</returns>
        protected internal Image GetImageBase(ImageFormat imgfmt, Size sz)
        {
            // Unlike getImage, this leaves any existing background in place when the url is empty
            // and attaches no Paint handlers.
            if (m_backImgUrl != null && m_backImgUrl.Length > 0)
                WinChart.BackgroundImage = this.GetBackGroundImage();
            return this.GetImageInternal(imgfmt, sz);
        }

		/// <summary>
		/// JPEG goes through the helper that applies the quality setting, while other formats use
		/// Image.Save. Each call draws the chart anew.
		/// </summary>
		internal void SaveImageToFile(string fn)
		{
			if (this._imgfmt.Equals(ImageFormat.Jpeg))
			{
				Utils.SaveJpeg(getImage(), fn, this._imgquality);
			}
			else
			{
				getImage().Save(fn, this._imgfmt);
			}
		}


        protected virtual Type HttpHandlerType
        {
            get { return null; }
        }
        
        /// <summary>
        /// Returns true when the httpHandlers section lists this handler, or when a
        /// system.webServer section exists. It returns false otherwise, and true when reading the
        /// configuration throws.
        /// </summary>
        private bool isHandlerAttached()
        {
            try
            {
                HttpHandlersSection hh = WebConfigurationManager.GetSection("system.web/httpHandlers") as HttpHandlersSection;
                if (hh != null)
                {
                    // for response under IIS version <= 6, 
                    if ((hh.Handlers.IndexOf(getHttpHandlerAction()) >= 0))
                        return true;
                    if (WebConfigurationManager.GetSection("system.webServer") != null)
                        return true;
                }
                return false;
            }
            catch { }
            return true;
        }
        /// <summary>
        /// UpdateSerializer and UpdateChart are a round trip through the serializer's Value text.
        /// </summary>
        internal void UpdateSerializer()
        {
            _serializer.Value = this.SaveChartToString();
        }

        private void UpdateChart()
        {
            LoadChartFromString(_serializer.Value);
        }

        internal void UpdateChartInternal()
        {
            this.UpdateChart();
        }
        #endregion


        #region protected Override LoadPostData, OnLoad
        #region protected Override OnInit
        /// <summary>
        /// Event arguments require parent initialization.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains event data.</param>
        protected override void OnInit(EventArgs e)
        {
            // base.OnInit runs before the chart is loaded from the serializer. The flags let other
            // code tell init in progress from init complete.
            m_init = true;
            base.OnInit(e);
            UpdateChart();
            m_init = false;
            m_initCompleted = true;
        }
        #endregion
        #endregion
        #region Http handler utilities
        /// <summary>
        /// Walks up from the runtime type to find a type named "ImageHttpHandler" in each type's
        /// namespace within that type's assembly. For example, a chart in namespace Ns with
        /// Ns.ImageHttpHandler yields "Ns.ImageHttpHandler". If none is found, the name from the
        /// runtime type's namespace is used.
        /// </summary>
        internal string getHttpHandlerNames(out string afile)
        {
            Type t = this.GetType();
            bool _exists = false;
            string rslt = "";
            do
            {
                rslt = t.Namespace + ".ImageHttpHandler";
                _exists = t.Assembly.GetType(rslt, false) != null;
                if (!_exists)
                {
                    t = t.BaseType;
                    if (t == null)
                    {
                        t = this.GetType();
                        _exists = true;
                    }
                }
            } while (!_exists);

            // Assemblies in the global assembly cache need their full name in the type string;
            // others use the simple name.
            if (t.Assembly.GlobalAssemblyCache)
                afile = t.Assembly.FullName;
            else
                afile = t.Assembly.GetName().Name;
            return rslt;
        }
        internal HttpHandlerAction getHttpHandlerAction()
        {
            // The handler path is the file part of the image uri or of the default response page,
            // the same path used to build image urls.
            string vname = UriMapper._getFilePart(this._imageUri, this._defaultResponsePage);
            string file;
            string cname = this.getHttpHandlerNames(out file);
            return new HttpHandlerAction(vname, cname + "," + file, "*");
        }
        /// <summary>
        /// Emits both the httpHandlers entry and the system.webServer handlers entry, with the same
        /// path and type. The wrapper tags are optional.
        /// </summary>
        internal string getHttpHandlerString(bool withTags)
        {
            string vname = UriMapper._getFilePart(this._imageUri, this._defaultResponsePage);
            string file;
            string cname = this.getHttpHandlerNames(out file);

            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<!-- system.web http handler entries for all IIS versions -->");
            if (withTags)
                sb.AppendLine("<httpHandlers>");
            sb.AppendLine("\t<add verb=\"*\" path=\"" + vname + "\" type=\"" + cname + "," + file + "\"/>");
            if (withTags)
                sb.AppendLine("</httpHandlers>");

            sb.AppendLine();
            sb.AppendLine("<!-- system.webServer http handler entries for IIS 7.x versions -->");
            if (withTags)
                sb.AppendLine("<handlers>");
            sb.AppendLine("\t<add name=\"" + vname + "\"" +
                " path=\"" + vname + "\"" +
                " verb=\"*\"" +
                " type=\"" + cname + "," + file +"\"" +
                " preCondition=\"integratedMode\" />");
            if (withTags)
                sb.AppendLine("</handlers>");

            return sb.ToString();
        }

        private string getHttpHandlerErrorMessage()
        {
            return C1Localizer.GetString("Chart HttpHandler is not available.\r\n") +
                C1Localizer.GetString("To use HttpHandler render method the following lines should be added to application web.config:\r\n") +
                this.getHttpHandlerString(true);
        }
        #endregion

        #region Paint event
        /// <summary>
        /// Forwards engine paint events to this control's Paint subscribers.
        /// </summary>
        private void OnPaint(object sender, System.Windows.Forms.PaintEventArgs args)
        {
            if (Paint != null)
                Paint(sender, args);
        }

        /// <summary>
        /// Occurs when the control is redrawn.
        /// </summary>
        [C1Description("Occurs when the chart is redrawn.")]
        [C1Category("Appearance")]
        public event System.Windows.Forms.PaintEventHandler Paint;
        #endregion

        #region Version strings
        internal string getAssemblyFileVersionString()
        {
            Assembly helperAssembly = Assembly.GetExecutingAssembly();
            System.Type assemType = typeof(AssemblyFileVersionAttribute);
            AssemblyFileVersionAttribute afv = (AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(helperAssembly, assemType, false);
            // Falls back to the assembly version when the file version attribute is absent.
            if (afv == null)  //attr not found, use this assembly (just in case)
                return getAssemblyVersionString();
            return afv.Version;
        }

        internal string getAssemblyVersionString()
        {
            Assembly helperAssembly = Assembly.GetExecutingAssembly();
            AssemblyName helperAssemblyName = helperAssembly.GetName();
            return helperAssemblyName.Version.ToString();
        }
        #endregion

        #region IIS routines

        private string[] m_webSites = null;

        /// <summary>
        /// The list of web sites is read once and cached for later background lookups.
        /// </summary>
        private string[] webSites
        {
          get
          {
            if (m_webSites == null)
                m_webSites = IIsDirHelper.GetWebSites();
            return m_webSites;
          }
        }

        [DefaultValue("")]
        [Editor(typeof(BackImageUrlEditor), typeof(UITypeEditor))]
        [C1Description("Gets or sets the location of background image.")]
        [C1Category("Appearance")]
        public string BackgroundImageUrl
        {
            set {
                m_backImgUrl = value;
            }
            get {
                return m_backImgUrl;
            }
        }
        

        /// <summary>
        /// At design time the lookup tries the project root for "~" paths, then the environment
        /// path, then the local server's site directories. At run time it maps the path on disk and
        /// falls back to downloading.
        /// </summary>
        protected virtual Image GetBackGroundImage()
        {
            Image img = null;
            bool bCreateCopy = true;
            if (_isDesign)
            {
                // try load image from: Environment, Active project, Web server
                // 1) load from env
                try
                {
                    string fileName = m_backImgUrl;
                    // For example, "~/img/a.png" loses its "~" and is appended to the project's
                    // physical root path.
                    if (fileName.StartsWith("~")) // relative path, "~" - root
                    {
                        fileName = fileName.Remove(0, 1);
                        if (Site != null)
                        {
                            IWebApplication vsWebApp = (IWebApplication)Site.GetService(typeof(IWebApplication));
                            if (vsWebApp != null && vsWebApp.RootProjectItem != null)
                            {
                                fileName = vsWebApp.RootProjectItem.PhysicalPath + @"\" + fileName;
                                img = Image.FromFile(fileName);
                            }
                        }
                    }
                    if (img == null)
                    {
                        DteWrapper wrap = new DteWrapper();
                        img = Image.FromFile(wrap.Path + @"\" + fileName);
                    }
                }
                catch { }
                if (img == null)
                {
                    // 2) load from web server
                    try
                    {
                        // Tries each web site's root with the image's directory. When a directory
                        // is missing, its last segment moves onto the file name and the parent is
                        // tried. For example, "img\sub" with "a.png" becomes "img" with
                        // "\sub\a.png".
                        string fname = Path.GetFileName(m_backImgUrl);
                        string dName = Path.GetDirectoryName(m_backImgUrl);
                        string hostname = "localhost";
                        dName = dName.Trim(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                        bool bDirExist = false;

                        // for each website in server
                        for (int ind = 0; ind < webSites.Length; ind++)
                        {
                            string path = string.Format("IIS://{0}/W3SVC/{1}/Root/{2}", hostname, webSites[ind], dName);
                            // get directory where file stored
                            while (true)
                            {
                                try
                                {
                                    bDirExist = DirectoryEntry.Exists(path);
                                }
                                catch { }

                                if (bDirExist)
                                    break;
                                int lastIndexSlash = dName.LastIndexOf(Path.DirectorySeparatorChar);
                                if (lastIndexSlash < 0)
                                    lastIndexSlash = dName.LastIndexOf(Path.AltDirectorySeparatorChar);
                                if (lastIndexSlash < 0)
                                    break;
                                fname = dName.Substring(lastIndexSlash) + @"\" + fname;
                                dName = dName.Remove(lastIndexSlash, dName.Length - lastIndexSlash);
                                path = string.Format("IIS://{0}/W3SVC/{1}/Root/{2}", hostname, webSites[ind], dName);
                            }
                            // read DirEntry
                            if (bDirExist)
                            {
                                try
                                {
                                    dName = IIsDirHelper.GetPhysicalPath(new DirectoryEntry(path));
                                    img = Image.FromFile(dName + @"\" + fname);
                                }
                                catch { }
                                if (img != null)
                                    break;
                            }
                        }
                    }
                    catch { }
                }
            }
            else // not in design mode
            {
                try
                {
                    img = Image.FromFile(this.MapPathSecure(m_backImgUrl));
                }
                catch
                {
                    // A downloaded image is already a Bitmap, so it is not copied again.
                    bCreateCopy = false;
                    img = DownloadImage(m_backImgUrl);
                }
            }
            // Copying into a new Bitmap and disposing the original releases the file that
            // Image.FromFile keeps open.
            if (img != null && bCreateCopy)
            {
                // convert to Bitmap
                Bitmap bitm = new Bitmap(img);
                img.Dispose();
                img = bitm;
            }
            return img;
        }

        /// <summary>
        /// Downloads the specified image from the Internet.
        /// </summary>
        /// <param name="url">URL of the image to be downloaded.</param>
        /// <returns>A System.Drawing.Image object that represents downloaded image located by specified Url.</returns>
        private Image DownloadImage(string url)
        {
            Image img = null;
            try
            {
                string _url = url;
                // A url without a scheme is made absolute using the server's machine name. A
                // leading "/" is appended as is; any other url goes under the template source
                // directory.
                if (_url.IndexOf("://") == -1)
                {
                    if (_url.StartsWith("/"))
                        _url = string.Format("http://{0}{1}", this.Context.Server.MachineName, _url);
                    else
                        _url = string.Format("http://{0}/{1}/{2}", Context.Server.MachineName, TemplateSourceDirectory, _url);
                }
                System.Net.WebRequest webRequest = System.Net.WebRequest.Create(_url);
                // The request uses the process's default credentials.
                webRequest.Credentials = System.Net.CredentialCache.DefaultCredentials;
                System.IO.Stream stream = webRequest.GetResponse().GetResponseStream();
                // The stream image is copied into a Bitmap before the stream is closed, because an
                // image read from a stream needs that stream open.
                using (Image tmp = Image.FromStream(stream))
                    img = new Bitmap(tmp);
                stream.Close();
            }
            catch { }
            return img;
        }
        #endregion

        #region Font
        /// <summary>
        /// Read-only and hidden from the property browser.
        /// </summary>
        [Browsable(false)]
        public override System.Web.UI.WebControls.FontInfo Font
        {
            get
            {
                return base.Font;
            }
        }
        #endregion

        /// <summary>
        /// Localized text looked up once when the type is first used.
        /// </summary>
        internal static string _evalMsg =
            C1.Util.Localization.C1Localizer.GetString("This image was generated\nby an evaluation version\nof VelteNor MiviTo");

        /// <summary>
        /// Image control used to render the chart image.
        /// </summary>
        private class intImage: System.Web.UI.WebControls.Image
        {
            /// <summary>
            /// Set by LoadFrom. TagKey and AddAttributesToRender dereference it, so LoadFrom must
            /// run before rendering.
            /// </summary>
            baseWebChart _outer;
            public void internalRender(System.Web.UI.HtmlTextWriter writer)
            {
                // The tag's id is forced to the outer ClientID, which is the id the client script
                // and the wait-image id are derived from.
                if (_outer != null && this.ClientID != _outer.ClientID)
                    this.ID = _outer.ClientID;
                base.Render(writer);
            }
            public void LoadFrom(baseWebChart outer)
            {
                this.CopyBaseAttributes(outer);
                this.Enabled = outer.Enabled;
                this._outer = outer;
            }

            protected override System.Web.UI.HtmlTextWriterTag TagKey
            {
                get
                {
                    // With a Click handler and no callbacks, the tag becomes an input, so a click
                    // posts the coordinates that LoadPostData reads.
                    return (_outer.Click != null && !_outer.asCallback) ? HtmlTextWriterTag.Input : base.TagKey;
                }
            }

            protected override void AddAttributesToRender(HtmlTextWriter writer)
            {
                if (_outer.Click != null)
                {
                    // Posting image inputs must sit inside a server form, and this check throws
                    // when they do not.
                    if (_outer.Page != null)
                        _outer.Page.VerifyRenderingInServerForm(this); 
                    if (_outer.asCallback)
                    {
                        // In callback mode the click goes to the client object created by the
                        // startup script.
                        writer.AddAttribute(HtmlTextWriterAttribute.Onclick, _outer.ClientID + "_Callbacks.Click(event);");                    }
                    else
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Type, "image");
                        // Naming the input with ClientID makes the browser post "ClientID.x" and
                        // "ClientID.y".
                        writer.AddAttribute(HtmlTextWriterAttribute.Name, _outer.ClientID);
                    }
                }
                base.AddAttributesToRender(writer);
            }
        
        }

    }
}
