/*
 * Implements an abstract ASP.NET data-bound chart control. A desktop chart engine, supplied by
 * derived classes, draws the chart, and the result reaches the browser as an img element or an
 * image-type input. The constructor runs init, which calls the derived factories to build the
 * engine, the map-area collection and the serializer. OnInit then restores the chart from the
 * serializer, OnPreRender registers callback script or postback handling, and Render branches on
 * the render method (binary write, manual, HTTP handler or page). GetImageUrl stores the rendered
 * bytes in session state, the ASP.NET cache or a temp folder, keyed by a hash of the chart
 * definition and size, so an unchanged chart reuses earlier bytes. Chart and render settings
 * travel as one fixed-order object array, which view state, the ObjectStateFormatter helpers and
 * callback state all share.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Caching;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using C1.Util.Localization;
using C1.Web;
using System.Collections.Specialized;
using System.Security.Permissions;
using System.Reflection;
using System.IO;

namespace C1.Web.MiviToBase
{
    /// <summary>
    /// Abstract base class for ASP.NET Chart controls.
    /// </summary>
    public abstract class baseWebChart : DataBoundControl, ICallbackEventHandler, C1.Web.C1CallbackHelper.ICallbackState, C1.Web.C1CallbackHelper.ICallbackContext, IPostBackDataHandler, IPostBackEventHandler
    {
        /// <summary>
        /// Sentinel value for CallbackWaitImageUrl: when the property holds this text or is empty,
        /// RealCallbackWaitImageUrl serves the embedded spinner resource instead of resolving the
        /// value as a URL.
        /// </summary>
        private const string DefaultSpinner = "DefaultSpinner";
        /// <summary>
        /// Subfolder, relative to the image base location given to MappedFile, where fileTransfer
        /// and physicalFileTransfer write rendered image files.
        /// </summary>
        private const string TempFolder = "MiviToTemp/";

        /// <summary>
        /// First element of the last dispatched callback argument array; for a "click" callback it
        /// holds the "x,y" coordinate text parsed in OnCallbackRaised.
        /// </summary>
        private string callbackArgument = null;
        /// <summary>
        /// Created at the end of init, so callback handling, the wait image URL and the startup
        /// script all depend on init having run in a constructor.
        /// </summary>
        private C1CallbackHelper.CallbackHelper callbackHelper = null;

        #region abstract members
        /// <summary>
        /// Name of the client-side constructor that GetStartupScript instantiates as
        /// window.&lt;ClientID&gt;_Callbacks.
        /// </summary>
        protected internal abstract string GetStartupScriptName();
        internal abstract void _setDefaultData();
        /// <summary>
        /// The three factories below are called once each from init, in the order engine, map
        /// areas, serializer.
        /// </summary>
        protected abstract C1.Win.DorviRoBase.baseChart createChart();
        protected abstract baseMapAreaCollection createAreas();
        protected abstract baseSerializer createSerializer();
        /// <summary>
        /// Its output is the first entry of the app-state array and also feeds the serializer, so
        /// it must round-trip through LoadChartFromString.
        /// </summary>
        public abstract string SaveChartToString();
        public abstract string SaveChartToString(bool formatting);
        public abstract void LoadChartFromString(string s);
        public abstract void SaveChartToFile(string Filename);
        public abstract void LoadChartFromFile(string Filename);
        protected abstract byte[] GetImageBytes(ImageFormat imgfmt, Size sz);
        /// <summary>
        /// Drawing entry point used by startDesigner, updateCalculatedParameters and GetImageBase;
        /// the first two pass a size in which zero widths and heights are already replaced by 200
        /// and 150.
        /// </summary>
        protected internal abstract System.Drawing.Image GetImageInternal(ImageFormat imgfmt, Size sz);
        public abstract System.Drawing.Image GetImage(ImageFormat imgfmt, Size sz);
        protected internal abstract void designerNag();
        protected abstract string getResponsePage();
        #endregion abstract members

		/// <summary>
		/// Binds the helper to this control; the helper reaches the control through the
		/// ICallbackState and ICallbackContext implementations further down.
		/// </summary>
		private void createCallbackHelper()
		{
			callbackHelper = new C1.Web.C1CallbackHelper.CallbackHelper(this);
		}

		/// <summary>
		/// Alias of EnableCallback, used by rendering and ChartImageControl to choose between
		/// callback and postback click handling.
		/// </summary>
		internal bool asCallback
		{
			get
			{
				return this.EnableCallback;
			}
		}

        #region callback support

        /// <summary>
        /// Stored in view state; an empty value means no custom control, and
        /// NeedRenderCallbackWaitControl then emits the built-in wait image instead.
        /// </summary>
        [C1.Util.Localization.d("Gets or sets the name of the control that should be shown during callback to provide visual feedback. If not specified, a default control is used.")]
        [DefaultValue("")]
        public string CallbackWaitControlID
        {
            get
            {
                object view = this.ViewState["WaitControlID"];
                return ((view == null) ? "" : (string)view);
            }
            set
            {
                this.ViewState["WaitControlID"] = value;
            }
        }

        /// <summary>
        /// A missing view-state entry yields DefaultSpinner, so an unset property selects the
        /// embedded spinner image.
        /// </summary>
        [C1.Util.Localization.d("Gets or sets the url of an image that should be shown during callback to provide visual feedback.")]
        [DefaultValue(DefaultSpinner)]
        [System.ComponentModel.Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(UITypeEditor))]
        public string CallbackWaitImageUrl
        {
            get
            {
                object view = this.ViewState["CallbackWaitImageUrl"];
                return ((view == null) ? DefaultSpinner : (string)view);
            }
            set
            {
                this.ViewState["CallbackWaitImageUrl"] = value;
            }
        }

        /// <summary>
        /// Defaults to true when never set; when true, clicks go through client callbacks instead
        /// of an image-input postback.
        /// </summary>
        [DefaultValue(true)]
        [C1.Util.Localization.d("Gets or sets a value indicating whether the control uses callback mechanism to load requested page to client.")]
        public bool EnableCallback
        {
            get
            {
                object view = this.ViewState["EnableCallback"];
                return ((view == null) ? true : (bool)view);
            }
            set
            {
                this.ViewState["EnableCallback"] = value;
            }
        }

        /// <summary>
        /// Hook for every callback type other than "click"; it receives the first callback argument
        /// and does nothing here.
        /// </summary>
        protected internal virtual void FireGeneralCallback(string callbackArg)
        {

        }

        /// <summary>
        /// Expects at least two entries: args[0] is the payload and args[1] the callback type.
        /// RaiseCallbackEvent checks the length and the non-empty type before calling.
        /// </summary>
        protected internal virtual void OnCallbackRaised(string[] CallbackArgs)
        {
            callbackArgument = CallbackArgs[0];
            string type = CallbackArgs[1];
            switch (type)
            {
                case "click":
                    if (this.callbackArgument != null)
                    {
                        // A missing or non-numeric part falls back to zero: "12,abc" gives x=12,
                        // y=0, and an empty string gives 0,0.
                        string[] parts = callbackArgument.Split(new char[] { ',' });
                        int x, y;
                        if (parts == null || parts.Length < 1 || !Int32.TryParse(parts[0], out x)) x = 0;
                        if (parts == null || parts.Length < 2 || !Int32.TryParse(parts[1], out y)) y = 0;
                        // Goes through OnClick, the same path as a postback click, so Click
                        // handlers get the same event-argument type either way.
                        this.OnClick(new ImageClickEventArgs(x, y));
                    }
                    break;
                default:
                    FireGeneralCallback(callbackArgument);
                    break;
            }
        }

        #region ICallbackEventHandler
        /// <summary>
        /// The helper's LoadState runs before anything is dispatched. An argument array without a
        /// non-empty type entry is ignored silently.
        /// </summary>
        void ICallbackEventHandler.RaiseCallbackEvent(string arg)
        {
            callbackHelper.LoadState();
            string[] args = C1.Web.C1CallbackHelper.CallbackHelper.DeserializeStrings(arg);
            if (args != null && 2 <= args.Length && args[1] != null && args[1].Length > 0)
            {
                OnCallbackRaised(args);
            }
        }
        /// <summary>
        /// ASP.NET calls this after RaiseCallbackEvent, so the helper serializes client state after
        /// any Click or FireGeneralCallback handler has run.
        /// </summary>
        string ICallbackEventHandler.GetCallbackResult()
        {
            return callbackHelper.SerializeClientState();
        }
        #region helper
        /// <summary>
        /// Returns the same fixed-order array that view state uses, so callback state and view
        /// state share one format.
        /// </summary>
        object C1.Web.C1CallbackHelper.ICallbackState.State()
        {
            return this.SaveAppStates();
        }
        /// <summary>
        /// A null state is ignored, which leaves the chart as it was constructed.
        /// </summary>
        void C1.Web.C1CallbackHelper.ICallbackState.State(object value)
        {
            if (value != null)
            {
                this.ApplyAppStates(value);
            }
        }
        /// <summary>
        /// Reports the EnableCallback setting to the helper.
        /// </summary>
        bool C1.Web.C1CallbackHelper.ICallbackState.b()
        {
            return this.EnableCallback;
        }
        /// <summary>
        /// Builds the five-string client payload in order: the resolved image URL, the alternate
        /// text, the tooltip, the image-map markup, and the area script declarations with their
        /// leading "var " removed.
        /// </summary>
        string C1.Web.C1CallbackHelper.ICallbackState.BuildClientContext()
        {
            StringBuilder sb = new StringBuilder();
            HtmlTextWriter writer = new HtmlTextWriter(new StringWriter(sb));
            // With a null writer, Render runs only the image-key and URL work and writes no
            // markup; in design mode it returns at once.
            this.Render(null);
            // Writes the area map into sb, which becomes the fourth payload string; the map name
            // passed is null.
            this.Areas.RenderMap(writer, null);
            StringBuilder sb2 = new StringBuilder();
            string[] jsarrs = this.Areas.CollectHtmlAreas();
            if (jsarrs != null && jsarrs.Length > 0)
            {
                for (int i = 0; i < jsarrs.Length; i++)
                {
                    // Only entries that begin with "var " are kept, with that prefix cut off; for
                    // example "var a=[1];" contributes "a=[1];" and other entries are dropped.
                    if (jsarrs[i].StartsWith("var "))
                    {
                        sb2.Append(jsarrs[i].Substring(4));
                    }
                }
            }
            // Second GetImageUrl call in this callback. For session or cache transfer the stored
            // hash already matches what Render(null) produced, so no new bytes are drawn.
            string imageUrl = this.Page.ResolveUrl(this.GetImageUrl());
            return C1.Web.C1CallbackHelper.CallbackHelper.SerializeStrings(
                new string[]{
                    imageUrl,
                    this.AlternateText,
                    this.ToolTip,
                    sb.ToString(),
                    sb2.ToString()
                }
            );
        }
		#endregion
		#region wait control
		/// <summary>
		/// The context action is fixed at None; the Action and Mode setters below discard their
		/// values.
		/// </summary>
		C1.Web.C1CallbackHelper.CallbackAction C1.Web.C1CallbackHelper.ICallbackContext.State()
		{
			return C1.Web.C1CallbackHelper.CallbackAction.None;
		}
		void C1.Web.C1CallbackHelper.ICallbackContext.Action(C1.Web.C1CallbackHelper.CallbackAction value)
		{
		}
		/// <summary>
		/// Returns an empty name whatever CallbackWaitControlID holds.
		/// </summary>
		string C1.Web.C1CallbackHelper.ICallbackContext.Name()
		{
			return "";
		}
		void C1.Web.C1CallbackHelper.ICallbackContext.Mode(string value)
		{
		}
		/// <summary>
		/// Gives the helper the id of the element to show during a callback: the named wait control
		/// if one is set, otherwise the built-in image id "&lt;ClientID&gt;_wait_ctl".
		/// </summary>
		string C1.Web.C1CallbackHelper.ICallbackContext.c()
		{
            if (!String.IsNullOrEmpty(CallbackWaitControlID))
			{
				return CallbackWaitControlID;
			}
			return this.CallbackWaitImgId;
		}
		/// <summary>
		/// Storing a name here also stops the built-in wait image from rendering, because
		/// NeedRenderCallbackWaitControl returns false once CallbackWaitControlID is non-empty.
		/// </summary>
		void C1.Web.C1CallbackHelper.ICallbackContext.Name(string value)
		{
			this.CallbackWaitControlID = value;
		}
		/// <summary>
		/// Must match the id that RenderCallbackWaitControl writes, because c() hands this id to
		/// the helper.
		/// </summary>
		private string CallbackWaitImgId
		{
			get
			{
				return this.ClientID + "_wait_ctl";
			}
		}
		/// <summary>
		/// Emits an absolutely positioned, borderless img that starts hidden through display:none,
		/// with the alternate text "Loading...".
		/// </summary>
		private void RenderCallbackWaitControl(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Id, this.CallbackWaitImgId);
			writer.AddAttribute(HtmlTextWriterAttribute.Style, "position:absolute;display:none;border:none;");
			writer.AddAttribute(HtmlTextWriterAttribute.Alt, "Loading...");
			writer.AddAttribute(HtmlTextWriterAttribute.Src, this.RealCallbackWaitImageUrl);
			writer.RenderBeginTag(HtmlTextWriterTag.Img);
			writer.RenderEndTag();
		}
		/// <summary>
		/// An empty value or the DefaultSpinner sentinel maps to the embedded redspinner.gif web
		/// resource; any other value is resolved relative to the page.
		/// </summary>
		private string RealCallbackWaitImageUrl
		{
			get
			{
				if (string.IsNullOrEmpty(this.CallbackWaitImageUrl) || this.CallbackWaitImageUrl == DefaultSpinner)
				{
					string filename = callbackHelper.GetResourceUrl("redspinner.gif");
					return this.Page.ClientScript.GetWebResourceUrl(this.GetType(), filename);
				}
				return this.Page.ResolveClientUrl(this.CallbackWaitImageUrl);
			}
		}
		/// <summary>
		/// False in design mode, when callbacks are off, or when a custom wait control is named;
		/// otherwise true only if this control or an ancestor reports a Page.
		/// </summary>
		private bool NeedRenderCallbackWaitControl
		{
			get
			{
				if (DesignMode || !this.EnableCallback || !string.IsNullOrEmpty(this.CallbackWaitControlID)) return false;

				Page page = this.Page;
				if (page == null)
				{
					// Walks up the parent chain while this.Page is not set, and stops at the first
					// ancestor that has a page.
					for (Control contr = this.Parent; contr != null; contr = contr.Parent)
					{
						page = contr.Page;
						if (page != null) break;
					}
				}

				if (page == null) return false;
				return true;
			}
		}

		private void RenderCallbackWait(HtmlTextWriter writer)
		{
			if (NeedRenderCallbackWaitControl)
			{
				this.RenderCallbackWaitControl(writer);
			}
		}
		#endregion wait control
        #endregion ICallbackEventHandler

		/// <summary>
		/// Builds an inline script that assigns window.&lt;ClientID&gt;_Callbacks a new instance of
		/// the derived class's constructor, passing the helper's context field name; for ClientID
		/// "Chart1" and constructor "X" it emits window.Chart1_Callbacks = new X(&lt;field&gt;).
		/// </summary>
		private string GetStartupScript()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("<script type=\"text/javascript\">");
			sb.AppendLine("<!--");
            // This global name must stay in step with the onclick attribute written by
            // ChartImageControl, which calls <ClientID>_Callbacks.Click(event).
            sb.AppendFormat("window.{0}_Callbacks = new " + GetStartupScriptName() + "({1});\n", this.ClientID, callbackHelper.ContextFieldName());
			sb.AppendLine("-->");
			sb.AppendLine("</script>");
			return sb.ToString();
		}
		/// <summary>
		/// Does nothing unless a page exists and callbacks are enabled; OnPreRender calls it only
		/// in callback mode.
		/// </summary>
		private void RegisterClientScript(EventArgs e)
		{
			if (this.Page != null && this.EnableCallback)
			{
				string filename = this.callbackHelper.GetResourceUrl("mivito_callback.js");
                // The include check is keyed by the base type and the resource name, so several
                // charts on one page share one script include.
                if (!this.Page.ClientScript.IsClientScriptIncludeRegistered(typeof(MiviToBase.baseWebChart), filename))
				{
                    this.Page.ClientScript.RegisterClientScriptResource(typeof(MiviToBase.baseWebChart), filename);
				}

				string script = this.GetStartupScript();
                // Keyed by ClientID, so each chart on the page registers its own startup script.
                C1.Web.Util.ScriptManagerProxy.RegisterStartupScript(this, typeof(MiviToBase.baseWebChart), this.ClientID, script);
			}
		}
		#endregion callback support

        #region baseimage

		/// <summary>
		/// Inner Image control that produces the actual markup; the property setters below write
		/// into it as well as into the chart, so both carry the same values at render time.
		/// </summary>
		private ChartImageControl imageControl = new ChartImageControl();

		/// <summary>
		/// AlternateText, DescriptionUrl, GenerateEmptyAlternateText and ImageAlign are stored only
		/// on imageControl, not on the chart itself.
		/// </summary>
		[DefaultValue("")]
		public virtual string AlternateText
		{
			get
			{
				return imageControl.AlternateText;
			}
			set
			{
				imageControl.AlternateText = value;
			}
		}

		[DefaultValue("")]
		public virtual string DescriptionUrl
		{
			get
			{
				return imageControl.DescriptionUrl;
			}
			set
			{
				imageControl.DescriptionUrl = value;
			}
		}

		[DefaultValue(false)]
		public virtual bool GenerateEmptyAlternateText
		{
			get
			{
				return imageControl.GenerateEmptyAlternateText;
			}
			set
			{
				imageControl.GenerateEmptyAlternateText = value;
			}
		}

		[DefaultValue(System.Web.UI.WebControls.ImageAlign.NotSet)]
		public virtual ImageAlign ImageAlign
		{
			get
			{
				return imageControl.ImageAlign;
			}
			set
			{
				imageControl.ImageAlign = value;
			}
		}

		/// <summary>
		/// From here on each setter assigns the base control and imageControl together; each getter
		/// reads the base control.
		/// </summary>
		public override string CssClass
		{
			get
			{
				return base.CssClass;
			}
			set
			{
				base.CssClass = imageControl.CssClass = value;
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
				base.EnableTheming = imageControl.EnableTheming = value;
			}
		}

		public override System.Web.UI.WebControls.Unit Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				base.Height = imageControl.Height = value;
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
				base.ID = imageControl.ID = value;
			}
		}

		/// <summary>
		/// Declared without override, so it hides the base SkinID; an assignment made through a
		/// base-typed reference does not reach imageControl.
		/// </summary>
		public string SkinID
		{
			get
			{
				return base.SkinID;
			}
			set
			{
				base.SkinID = imageControl.SkinID = value;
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
				base.Visible = imageControl.Visible = value;
			}
		}

		public override System.Web.UI.WebControls.Unit Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				base.Width = imageControl.Width = value;
			}
		}

		/// <summary>
		/// Image click event will occur when the user clicks on the chart image
		/// </summary>
		[C1.Util.Localization.d("Occurs when the chart image is clicked.")]
		public event ImageClickEventHandler Click;

        /// <summary>
        /// Raises the Click event.
        /// </summary>
        /// <param name="e"></param>
		protected virtual void OnClick(ImageClickEventArgs e)
		{
			// With no Click subscriber nothing happens, not even the area refresh; with
			// subscribers, the map areas are refreshed right before the handlers run.
			if (Click != null)
			{
				if(this.Areas != null)
				{
					this.Areas.RefreshChart();
				}
				Click(this, e);
			}
		}

        /// <summary>
        /// Click coordinates captured by LoadPostData and read by RaisePostBackEvent in the same
        /// request; they stay 0 when no coordinates were posted.
        /// </summary>
        private int mcX, mcY;

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            this.OnPostbackRaised(eventArgument, mcX, mcY);
        }

        protected internal virtual void OnPostbackRaised(string eventArgument, int x, int y)
        {
            this.OnClick(new ImageClickEventArgs(x, y));
        }

        /// <summary>
        /// Reads the "&lt;ClientID&gt;.x" and "&lt;ClientID&gt;.y" fields that a browser posts for
        /// an image input. Both must be present and non-empty.
        /// </summary>
        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string clientID = this.ClientID;
            string xV = postCollection[clientID + ".x"];
            string yV = postCollection[clientID + ".y"];
            if (xV != null && yV != null && xV.Length > 0 && yV.Length > 0)
            {
                // Parsed as invariant-culture doubles and truncated, so "41.7" gives 41; a
                // non-numeric value makes double.Parse throw FormatException.
                mcX = (int)double.Parse(xV, System.Globalization.CultureInfo.InvariantCulture);
                mcY = (int)double.Parse(yV, System.Globalization.CultureInfo.InvariantCulture);
                // Asks the page to call RaisePostBackEvent later; returning false means
                // RaisePostDataChangedEvent is never requested.
                Page.RegisterRequiresRaiseEvent(this);
            }
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
        }

		/// <summary>
		/// Draws the chart once through startDesigner before base pre-render. It then registers
		/// callback script in callback mode, or requests postback data when Click has subscribers.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			this.startDesigner();

			base.OnPreRender(e);

			if (this.Page != null)
			{
                if (asCallback)
                {
                    RegisterClientScript(e);
                }
                else
                {
                    if (Click != null)
                    {
                        // This registration makes LoadPostData run on the next postback, which is
                        // how click coordinates reach mcX and mcY.
                        this.Page.RegisterRequiresPostBack(this);
                    }
                }
			}
		}
#endregion

        #region about base constructor
        /// <summary>
        /// Shared by both constructors. Sets a 200x150 default size and demands UI window
        /// permission, since drawing goes through a Windows Forms control. It then builds the
        /// engine, the areas, the serializer and the callback helper in that order.
        /// </summary>
        private void init()
        {
            Width = 200;
            Height = 150;

            UIPermission permission = new UIPermission(UIPermissionWindow.AllWindows);
            permission.Demand();

            ChartEngine = createChart();
            Areas = createAreas();
            // Gives the area collection its back-reference to this control before any other member
            // uses it.
            Areas.chart = this;
            Serializer2 = createSerializer();
            // Callback, wait-image and script members all dereference callbackHelper, so it must
            // exist before any of them runs.
            createCallbackHelper();
        }
        #endregion

        #region fields
        /// <summary>
        /// Chart engine that does the drawing; WinChart exposes it, Dispose releases it, and
        /// BackColor and ForeColor live on its Style.
        /// </summary>
        internal C1.Win.DorviRoBase.baseChart ChartEngine;
        /// <summary>
        /// Format and quality feed the encoder, the file extension and the data hash; RenderMethod
        /// and TransferMethod pick the branches in Render and GetImageUrl. TransferMethod and
        /// IdGenerationMethod start at their enums' zero values.
        /// </summary>
        internal ImageFormat OutputImageFormat = ImageFormat.Png;
        internal int OutputImageQuality = 85;
        internal ImageRenderMethodEnum RenderMethod = ImageRenderMethodEnum.HttpHandler;
        internal ImageTransferMethodEnum TransferMethod;
        internal ImageIdGenerationEnum IdGenerationMethod;
        /// <summary>
        /// Cache timing used by createCacheSrc; the sliding window also drives file touching in the
        /// file-transfer paths and the delete flag on session URLs.
        /// </summary>
        internal DateTime CacheAbsoluteExpiration = System.Web.Caching.Cache.NoAbsoluteExpiration;
        internal TimeSpan CacheSlidingExpiration = TimeSpan.FromMinutes(10.0);
        internal CacheItemPriority CachePriority = CacheItemPriority.NotRemovable;
        /// <summary>
        /// Set by updateImageIDs to "&lt;pageId&gt;_&lt;ID&gt;". It is the storage key in Manual
        /// mode and the file-name prefix for non-unique handler files.
        /// </summary>
        internal string CacheKeyBase = string.Empty;
        /// <summary>
        /// Computed by updateImageIDs only while empty, so later renders of the same instance reuse
        /// the first key.
        /// </summary>
        internal string ImageKey = string.Empty;
        internal string ImageBaseName = string.Empty;
        internal string ImageToken = string.Empty;
        internal baseMapAreaCollection Areas;
        internal baseSerializer Serializer2;
        /// <summary>
        /// Initializing is true only while OnInit runs base initialization and the serializer load;
        /// Initialized is set right after.
        /// </summary>
        internal bool Initializing;
        internal bool Initialized;
        #endregion fields

        #region constructor
        internal baseWebChart()
        {
            this.init();
        }

        /// <summary>
        /// The string argument is unused; both constructors perform the same initialization.
        /// </summary>
        internal baseWebChart(string strArg)
        {
            this.init();
        }
        #endregion constructor

        #region Runtime
        /// <summary>
        /// Returns the information about the MiviTo version.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string GetRuntimeSupportInfo()
        {
            return null;
        }

        /// <summary>
        /// Returns the name of the executing assembly of the parent control.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual Assembly GetCallingAssembly()
        {
            // Throws unless a derived class overrides it.
            throw new System.Exception("GetCallingAssembly() must be overridden by the derived class");
        }

        internal virtual bool isEvalLicense()
        {
            return true;
        }

        /// <summary>
        /// Releases all resources used by this control.
        /// </summary>
        public override void Dispose()
        {
            // Disposes the base control first, then the chart engine; the field is cleared so a
            // repeated Dispose skips the engine.
            base.Dispose();
            if (ChartEngine != null)
            {
                ChartEngine.Dispose();
                ChartEngine = null;
            }
        }

        /// <summary>
        /// This resets the chart and all its values to default style.
        /// </summary>
        public virtual void Reset()
        {
            ChartEngine.Reset();
        }
        #endregion Runtime

        #region virtual properties
        /// <summary>
        /// Gets a string used to describe this chart.
        /// </summary>
        protected virtual string chartId
        {
            // Prefix of generated image hashes and file names; it is empty here, so those names
            // start with "_" unless a derived class overrides it.
            get
            {
                return string.Empty;
            }
        }
        #endregion virtual properties

        #region base properties
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        internal C1.Win.DorviRoBase.baseChart WinChart
        {
            get
            {
                return ChartEngine;
            }
        }
        #endregion base properties

        #region image caching

        #region image format
        /// <summary>
        /// The setter accepts only Gif, Jpeg and Png; any other format, for example Bmp, is ignored
        /// silently and the previous value stays.
        /// </summary>
        [TypeConverter(typeof(ImageFormatConverter))]
        [C1.Util.Localization.d("Gets or sets the Image format to be used for the client side image.")]
        public ImageFormat ImageFormat
        {
            get
            {
                return this.OutputImageFormat;
            }
            set
            {
                if (ImageFormat.Gif.Equals(value) ||
                    ImageFormat.Jpeg.Equals(value) ||
                    ImageFormat.Png.Equals(value))
                {
                    this.OutputImageFormat = value;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public void ResetImageFormat()
        {
            this.ImageFormat = ImageFormat.Png;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool ShouldSerializeImageFormat()
        {
            // The designer writes ImageFormat only when it differs from Png, the value
            // ResetImageFormat restores.
            return (this.ImageFormat != ImageFormat.Png);
        }

        [DefaultValue(85)]
        [C1.Util.Localization.d("Gets or sets the image quality created when the ImageFormat is set to jpeg.")]
        public int ImageQuality
        {
            get
            {
                return this.OutputImageQuality;
            }
            set
            {
                // Values outside 0–100 are ignored, so 120 leaves the previous quality. Quality
                // affects Jpeg output only, and only Jpeg folds it into the data hash.
                if (value >= 0 && value <= 100)
                {
                    this.OutputImageQuality = value;
                }
            }
        }
        #endregion image format

        #region cache
        /// <summary>
        /// Any value other than NoAbsoluteExpiration switches cache inserts to absolute expiry and
        /// disables the sliding window.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public DateTime AbsoluteExpiration
        {
            get
            {
                return this.CacheAbsoluteExpiration;
            }
            set
            {
                this.CacheAbsoluteExpiration = value;
            }
        }

        [C1.Util.Localization.a("Caching")]
        [C1.Util.Localization.d("Gets or sets the interval between the time the image was last accessed and the time when the image expires from the session, cache, or file object.")]
        public TimeSpan SlidingExpiration
        {
            get
            {
                return this.CacheSlidingExpiration;
            }
            set
            {
                // A negative interval is clamped to zero; zero also sets the delete flag on
                // session image URLs.
                if (value.CompareTo(TimeSpan.Zero) < 0)
                {
                    this.CacheSlidingExpiration = TimeSpan.Zero;
                }
                else
                {
                    this.CacheSlidingExpiration = value;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string LastDesignUpdate
        {
            // In design mode it returns the current tick count, so the serialized value differs on
            // every save; at runtime it returns null and the setter discards input.
            get
            {
                if (DesignMode)
                {
                    return DateTime.Now.Ticks.ToString();
                }
                return null;
            }
            set { }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSlidingExpiration()
        {
            // The ten-minute default matches the field initializer and ResetSlidingExpiration.
            return !TimeSpan.Equals(this.CacheSlidingExpiration, TimeSpan.FromMinutes(10.0));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetSlidingExpiration()
        {
            this.CacheSlidingExpiration = TimeSpan.FromMinutes(10.0);
        }
        #endregion cache

        #region Design control property

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color BackColor
        {
            // The colour lives on the chart engine's Style, not in the control's view state.
            get { return WinChart.Style.BackColor; }
            set
            {
                // Color.Empty is replaced by the Window system colour, so the engine and the image
                // never receive an empty background.
                if (value.IsEmpty)
                    value = Color.FromKnownColor(KnownColor.Window);
                imageControl.BackColor = value;
                this.WinChart.Style.BackColor = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color ForeColor
        {
            get { return this.WinChart.Style.ForeColor; }
            set
            {
                imageControl.ForeColor = value;
                this.WinChart.Style.ForeColor = value;
            }
        }
        #endregion Design control proeprty

        #region sate saving/loading
        /// <summary>
        /// Turns the app-state array into text with ObjectStateFormatter; DeserializeState reverses
        /// it.
        /// </summary>
        internal string SerializeState()
        {
            ObjectStateFormatter sf = new ObjectStateFormatter();
            string s = sf.Serialize(SaveAppStates());
            return s;
        }

        internal void DeserializeState(string value)
        {
            ObjectStateFormatter sf = new ObjectStateFormatter();
            ApplyAppStates(sf.Deserialize(value));
        }

        /// <summary>
        /// The order is a contract: ApplyAppStates reads these nine entries by position, so any
        /// insertion or reordering has to be made in both methods.
        /// </summary>
        object[] SaveAppStates()
        {
            return new object[] { 
                    SaveChartToString(), 
                    this.RenderMethod, 
                    this.TransferMethod, 
                    this.IdGenerationMethod,
                    this.OutputImageFormat,
                    this.OutputImageQuality,
                    this.ImageBaseName,
                    this.CacheSlidingExpiration,
                    this.Areas.SaveViewState()
                    };
        }

        /// <summary>
        /// Loads the chart definition first, then the render options, then the map-area state. Each
        /// cast assumes the exact type SaveAppStates wrote, so a foreign array throws
        /// InvalidCastException; a value that is not an object array is ignored.
        /// </summary>
        void ApplyAppStates(object val)
        {
            if (val != null && val is object[])
            {
                object[] appStates = val as object[];
                int index = 0;
                string chtStr = (string)appStates[index++];
                this.LoadChartFromString(chtStr);

                this.RenderMethod = (ImageRenderMethodEnum)appStates[index++];
                this.TransferMethod = (ImageTransferMethodEnum)appStates[index++];
                this.IdGenerationMethod = (ImageIdGenerationEnum)appStates[index++];
                this.OutputImageFormat = (ImageFormat)appStates[index++];
                this.OutputImageQuality = (int)appStates[index++];
                this.ImageBaseName = (string)appStates[index++];
                this.CacheSlidingExpiration = (TimeSpan)appStates[index++];
                this.Areas.LoadViewState(appStates[index++]);
            }
        }

        /// <summary>
        /// Expects the two-slot array built by SaveViewState: slot 0 holds base view state and slot
        /// 1 the app-state array; a null slot is skipped.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                object[] myState = (object[])savedState;
                if (myState != null)
                {
                    if (myState[0] != null)
                    {
                        base.LoadViewState(myState[0]);
                    }
                    if (myState[1] != null)
                    {
                        this.ApplyAppStates(myState[1]);
                    }
                }
            }
        }

        /// <summary>
        /// The full chart string is included on every save, so view-state size follows the size of
        /// the chart definition.
        /// </summary>
        protected override object SaveViewState()
        {
            object baseState = base.SaveViewState();
            object[] ourState = this.SaveAppStates();

            return new object[] {
                    baseState,
                    ourState 
                    };
        }

        /// <summary>
        /// The areas start tracking together with the control, so their later changes are captured
        /// by SaveViewState.
        /// </summary>
        override protected void TrackViewState()
        {
            base.TrackViewState();
            this.Areas.TrackViewState();
        }
        #endregion state saving/loading

        #region Background-Image.. specific..
        /// <summary>
        /// Render replaces this value with GetImageUrl's result except in Manual and BinaryWrite
        /// modes.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ImageUrl
        {
            get
            {
                return this.imageControl.ImageUrl;
            }
            set
            {
                this.imageControl.ImageUrl = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Color BorderColor
        {
            get
            {
                return base.BorderColor;
            }
            set
            {
                this.imageControl.BorderColor = value;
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
                this.imageControl.BorderStyle = value;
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
                this.imageControl.BorderWidth = value;
                base.BorderWidth = value;
            }
        }

        /// <summary>
        /// True when the control itself or its page is sited in a designer. Render and
        /// GetBackGroundImage use it instead of DesignMode.
        /// </summary>
        internal bool _isDesign
        {
            get
            {
                return (this.Site != null && this.Site.DesignMode) || (this.Page != null && this.Page.Site != null && this.Page.Site.DesignMode);
            }
        }
        #endregion Background-ImageUrl ..specific..

        #region public methods

        #region image rendering mechanism
        /// <summary>
        /// The flag properties below turn the three enum settings into tests used by
        /// updateImageIDs, Render and the createSrc methods.
        /// </summary>
        internal bool useUnique
        {
            get
            {
                return this.IdGenerationMethod == ImageIdGenerationEnum.Unique;
            }
        }

        internal bool useApplication
        {
            get
            {
                return this.IdGenerationMethod == ImageIdGenerationEnum.Application;
            }
        }

        internal bool useHttpHandler
        {
            get
            {
                return this.RenderMethod == ImageRenderMethodEnum.HttpHandler;
            }
        }

        internal bool useBinaryWrite
        {
            get
            {
                return this.RenderMethod == ImageRenderMethodEnum.BinaryWrite;
            }
        }

        internal bool useFileRender
        {
            get
            {
                return this.RenderMethod == ImageRenderMethodEnum.File;
            }
        }

        internal bool useAspPage
        {
            get
            {
                return this.RenderMethod == ImageRenderMethodEnum.AspPage;
            }
        }

        internal bool useManual
        {
            get
            {
                return this.RenderMethod == ImageRenderMethodEnum.Manual;
            }
        }

        internal bool useSession
        {
            get
            {
                return this.TransferMethod == ImageTransferMethodEnum.Session;
            }
        }

        internal bool useCache
        {
            get
            {
                return this.TransferMethod == ImageTransferMethodEnum.Cache;
            }
        }

        internal bool useFileTransfer
        {
            get
            {
                return this.TransferMethod == ImageTransferMethodEnum.File;
            }
        }

        internal bool useNoTransfer
        {
            get
            {
                return this.TransferMethod == ImageTransferMethodEnum.None;
            }
        }

        /// <summary>
        /// Runs only while ImageKey is empty. Without a Page.ID the page id is the last URL
        /// segment: path "/app/sales.aspx" and ID "Chart1" give CacheKeyBase "sales.aspx_Chart1".
        /// </summary>
        private void updateImageIDs()
        {
            if (this.ImageKey == null || this.ImageKey.Length == 0)
            {
                string pageId = this.Page.ID;
                string pagePath = this.Page.Request.Url.AbsolutePath;
                if (pageId == null || pageId.Length == 0)
                {
                    pageId = pagePath.Substring(pagePath.LastIndexOf('/') + 1);
                }

                this.CacheKeyBase = pageId + "_" + this.ID;

                if (this.useUnique)
                {
                    if (this.useHttpHandler || this.useAspPage)
                    {
                        // Unique ids under HttpHandler or AspPage rendering use the GUID with its
                        // dashes removed (32 hex characters) and skip the hashed key.
                        string gp = Guid.NewGuid().ToString();
                        //remove '-' in the GUID to shorten the URL.
                        this.ImageKey = gp.Substring(0, 8) + gp.Substring(9, 4) + gp.Substring(14, 4) + gp.Substring(19, 4) + gp.Substring(24);
                        return;
                    }
                }
                // All other cases reuse pageId to hold path plus CacheKeyBase, and the key becomes
                // CacheKeyBase, "_" and that string's hash in hex, for example
                // "sales.aspx_Chart1_1A2B3C4D".
                pageId = pagePath + this.CacheKeyBase;
                this.ImageKey = this.CacheKeyBase + "_" + pageId.GetHashCode().ToString("X");
            }
        }

        internal static string WebControlComment
        {
            get
            {
                try
                {
                    string[] comps = Assembly.GetExecutingAssembly().FullName.Split(",=".ToCharArray());
                    return "<" + "!-- " + comps[0] + ", " + comps[2] + "  http://www.grapecity.com/ -->";
                }
                catch { }
                return "<" + "!-- http://www.grapecity.com/ -->";
            }
        }

        /// <summary>
        /// Design mode writes a placeholder img, 200x150 px when no size is set. At runtime with
        /// both dimensions set, BinaryWrite streams the bytes and ends the response, Manual only
        /// stores the bytes and writes no markup, and the other methods set the image URL before
        /// the markup is written.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            bool designMode = this._isDesign;

            if (designMode)
            {
                if (writer != null)
                {
                    System.Web.UI.WebControls.Image img = new System.Web.UI.WebControls.Image();
                    img.ID = this.ClientID;
                    img.Width = this.Width.IsEmpty ? new Unit(200, UnitType.Pixel) : this.Width;
                    img.Height = this.Height.IsEmpty ? new Unit(150, UnitType.Pixel) : this.Height;

                    img.RenderControl(writer);
                }
                return;
            }
            else
            {
                // If Width or Height is empty no URL is computed, but markup is still written with
                // whatever ImageUrl already holds.
                if (!this.Width.IsEmpty && !this.Height.IsEmpty)
                {
                    if (!designMode)
                    {
                        if (this.useBinaryWrite)
                        {
                            if (writer != null)
                            {
                                // Clears buffered page output, marks the response as already
                                // expired and writes the raw image bytes; Response.End stops the
                                // request, so nothing after this runs.
                                this.Page.Response.Clear();
                                this.Page.Response.Cache.SetExpires(DateTime.MinValue);
                                this.Page.Response.ContentType = this.GetContentType();
                                this.Page.Response.BinaryWrite(this.createRenderImageBytes());
                                this.Page.Response.Flush();
                                this.Page.Response.End();
                            }
                            return;
                        }
                        else
                        {
                            updateImageIDs();
                            if (this.useManual)
                            {
                                // Only stores bytes under CacheKeyBase-based keys; the returned
                                // URL is discarded and Render returns without writing markup.
                                if (!this.useNoTransfer)
                                {
                                    // attach to cache or session-state.
                                    this.GetImageUrl();
                                }
                                return;
                            }
                            else
                            {
                                // HttpHandler rendering stops with an exception whose text
                                // contains the web.config entries that need to be added.
                                if (this.useHttpHandler && !isHttpHandlerValid())
                                {
                                    throw new Exception(getErrorString());
                                }
                                this.imageControl.ImageUrl = GetImageUrl();
                            }
                        }
                    }
                }
            }
            // A null writer, as passed by BuildClientContext, stops here once the URL work is
            // done.
            if (writer == null) return;

            if (!designMode)
            {
                writer.WriteLine(WebControlComment);
            }

            this.Areas.AddAutoHandlers();
            // The map is emitted only at runtime, for non-empty areas, when bytes are not
            // streamed, and only in callback mode or when nothing handles Click.
            bool needMap = !designMode && !this.Areas.IsEmpty && !this.useBinaryWrite &&
                ((asCallback || Click == null));

			if (needMap)
			{
                // The attribute is queued on the writer and applied to the next tag begun, which
                // is the image element that imageControl writes.
                writer.AddAttribute("USEMAP", "#" + this.ClientID + "_MAP");
			}

            // CopyFrom refreshes style attributes and the owner link right before rendering, so
            // TagKey and AddAttributesToRender see this chart's current state.
            this.imageControl.CopyFrom(this);
			this.imageControl.RenderContent(writer);

            if (asCallback)
            {
                RenderCallbackWait(writer);
            }

            // The map follows the image and is named "<ClientID>_MAP", matching the USEMAP value
            // above.
            if (needMap)
            {
                Areas.RenderMap(writer, this.ClientID + "_MAP");
            }
        }

        //update calculated imageurl before render
        internal string GetImageUrl()
        {
            // The File render method takes precedence over TransferMethod; otherwise
            // TransferMethod selects session, cache, temp file or no transfer, checked in that
            // order.
            if (this.useFileRender)
            {
                return physicalFileTransfer();
            }
            if (this.useSession)
            {
                return createSessionSrc();
            }
            if (this.useCache)
            {
                return createCacheSrc();
            }
            if (this.useFileTransfer)
            {
                return fileTransfer();
            }
            // no image transfer
            return noTransfer();
        }
        #endregion

        #region createSrc
        /// <summary>
        /// Derives the storage keys: Manual mode uses CacheKeyBase and other modes ImageKey, so id
        /// "p_Chart1" gives "p_Chart1_ImageBytes" and "p_Chart1_Hash". The return value says
        /// whether Manual mode is active.
        /// </summary>
        private bool createSrcBase(out string imgId,
                                out string skey,
                                out string hkey,
                                out string hash)
        {
            bool asManual = this.useManual;
            if (asManual)
                imgId = this.CacheKeyBase;
            else
                imgId = this.ImageKey;

            skey = imgId + "_ImageBytes";
            hkey = imgId + "_Hash";
            hash = getImageHash();

            return asManual;
        }

        /// <summary>
        /// Returns ImageBaseName unchanged as the URL; nothing is drawn or stored.
        /// </summary>
        private string noTransfer()
        {
            return this.ImageBaseName;
        }

        /// <summary>
        /// Redraws only when the stored hash is missing or differs from the current chart hash;
        /// otherwise the bytes already in session state are reused.
        /// </summary>
        private string createSessionSrc()
        {
            string src = string.Empty;

            string id;
            string skey;
            string hkey;
            string hash;

            bool asManual = createSrcBase(out id, out skey, out hkey, out hash);

            //create hash & insert it into session-state.

            string shash = (string)this.Page.Session[hkey];
            if ((shash == null) ||
                (!shash.Equals(hash)))
            {
                byte[] imageBytes = this.createRenderImageBytes();

                // When drawing produced no bytes and older entries exist, both entries are removed
                // and an empty URL is returned. When nothing was stored before, the method goes on
                // and still builds a URL.
                if (imageBytes != null)
                {
                    this.Page.Session[skey] = imageBytes;
                    this.Page.Session[hkey] = hash;
                }
                else if (shash != null)
                {
                    try
                    {
                        this.Page.Session.Remove(skey);
                        this.Page.Session.Remove(hkey);
                    }
                    catch { }
                    return src;
                }
            }

            // Manual mode keeps the stored bytes and returns an empty URL.
            if (!asManual)
            {
                MappedFile file = new MappedFile(this.Page, this.ImageBaseName, String.Empty, this.ImageToken);
                // The URL is the mapped virtual path plus a query naming the session key id.
                src = file.GetVirtualPath() + SessionQuery.BuildSessionQuery(id);

                // The delete flag is set when the sliding expiration is zero or unique ids are in
                // use.
                src += DeleteFlagQuery.DeleteFlagQueryAppend(this.CacheSlidingExpiration.Equals(TimeSpan.Zero) || this.useUnique);
            }

            return src;
        }

        /// <summary>
        /// Same flow as createSessionSrc, but stores into the application-wide cache under the same
        /// key scheme.
        /// </summary>
        private string createCacheSrc()
        {
            string src = string.Empty;

            string id;
            string skey;
            string hkey;
            string hash;

            bool asManual = createSrcBase(out id, out skey, out hkey, out hash);

            //create hash & insert it into the cache.

            string shash = (string)this.Page.Cache[hkey];
            if ((shash == null) ||
                (!shash.Equals(hash)))
            {
                byte[] imageBytes = this.createRenderImageBytes();

                if (imageBytes != null)
                {
                    // The ASP.NET cache rejects absolute and sliding expiry together, so sliding
                    // applies only when no absolute time is set; with the defaults an item gets a
                    // ten-minute sliding window and NotRemovable priority.
                    TimeSpan sliding = this.AbsoluteExpiration == System.Web.Caching.Cache.NoAbsoluteExpiration ? this.SlidingExpiration : System.Web.Caching.Cache.NoSlidingExpiration;
                    // The hash and the bytes are inserted with the same expiry policy, hash first.
                    this.Page.Cache.Insert(hkey, hash, null, this.AbsoluteExpiration, sliding, this.CachePriority, null);
                    this.Page.Cache.Insert(skey, imageBytes, null, this.AbsoluteExpiration, sliding, this.CachePriority, null);
                }
                else if (shash != null)
                {
                    try
                    {
                        this.Page.Cache.Remove(skey);
                        this.Page.Cache.Remove(hkey);
                    }
                    catch { }
                    return src;
                }
            }

            if (!asManual)
            {
                MappedFile file = new MappedFile(this.Page, this.ImageBaseName, String.Empty, this.ImageToken);
                // The delete flag here depends only on unique ids; the session path also checks
                // for a zero sliding expiration.
                src = file.GetVirtualPath() + CacheQuery.BuildCacheQuery(id) + DeleteFlagQuery.DeleteFlagQueryAppend(useUnique);
            }

            return src;
        }

        /// <summary>
        /// AspPage cannot use file transfer and throws. HttpHandler writes a temp file and returns
        /// a handler URL with a file query; any other render method falls through to
        /// physicalFileTransfer.
        /// </summary>
        private string fileTransfer()
        {
            if (this.useAspPage)
            {
                throw new Exception(LocalizedText.a("AspPage rendering cannot use file transfer."));
            }

            if (this.useHttpHandler)
            {
                string fileName;
                // Unique ids name the file after ImageKey; otherwise the name is CacheKeyBase plus
                // the hex data hash, so identical charts map to the same file.
                if (this.useUnique)
                {
                    fileName = this.ImageKey;
                }
                else
                {
                    fileName = this.CacheKeyBase + this.getHashCodeFromData().ToString("X");
                }

                MappedFile file = new MappedFile(this.Page, this.ImageBaseName, TempFolder, this.ImageToken);
                string src = file.GetVirtualFileName();

                string path = file.GetVirtualDirectory() + fileName + this.GetImageExtension();
                // If the directory cannot be ensured nothing is written, and the plain virtual
                // directory path is returned instead of the handler URL.
                if (file.EnsureDirectory())
                {
                    file = new MappedFile(this.Page, path, "", "");
                    path = src + FileQuery.BuildFileQuery(path) + DeleteFlagQuery.DeleteFlagQueryAppend(this.useUnique);

                    if (this.useApplication)
                    {
                        // Application-scope ids reuse an existing file unless it is stale, then
                        // refresh its time for the sliding window.
                        if (!file.PhysicalFileExists() || file.DeleteStaleFile())
                        {
                            this.SaveImageToFile(file.GetPhysicalPath());
                        }
                        file.TouchWithCreationOffset(this.CacheSlidingExpiration);
                    }
                    else
                    {
                        // Other id modes overwrite the file on every render.
                        this.SaveImageToFile(file.GetPhysicalPath());
                    }
                }

                return path;
            }

            return this.physicalFileTransfer();
        }

        /// <summary>
        /// Names the file with the chart hash, so an unchanged chart reuses the existing file.
        /// Stale files are deleted first, and the file's time is refreshed afterwards.
        /// </summary>
        private string physicalFileTransfer()
        {
            MappedFile file = new MappedFile(this.Page, this.ImageBaseName, TempFolder, this.getImageFileName());

            if (file.EnsureDirectory())
            {
                // Passes the pattern "*.*", so every file in the folder is a candidate for stale
                // deletion, not only this chart's.
                file.DeleteStaleFiles("*.*");
                if (!file.PhysicalFileExists())
                {
                    this.SaveImageToFile(file.GetPhysicalPath());
                }
                file.TouchWithCreationOffset(this.CacheSlidingExpiration);
            }

            return file.GetVirtualPath();
        }
        #endregion createSrc

        #region misc
        /// <summary>
        /// Format is "&lt;chartId&gt;_&lt;width hex&gt;_&lt;height hex&gt;_&lt;data hash
        /// hex&gt;&lt;ext&gt;"; with an empty chartId, 200x150 and PNG it starts "_c8_96_" and ends
        /// ".png". A change in size, format, Jpeg quality or chart definition alters it.
        /// </summary>
        private string getImageHash()
        {
            return string.Format("{0}_{1:x}_{2:x}_{3:x}{4}", chartId,
                (int)this.Width.Value, (int)this.Height.Value, this.getHashCodeFromData(), this.GetImageExtension());
        }

        /// <summary>
        /// Same format as getImageHash; the string is used as the temp file name.
        /// </summary>
        private string getImageFileName()
        {
            return string.Format("{0}_{1:x}_{2:x}_{3:x}{4}", chartId,
                (int)this.Width.Value, (int)this.Height.Value, this.getHashCodeFromData(), this.GetImageExtension());
        }

        /// <summary>
        /// For Jpeg the quality is XORed in so different qualities hash differently; a string hash
        /// of 0x100 with quality 85 (0x55) gives 0x155.
        /// </summary>
        private int getHashCodeFromData()
        {
            if (this.ImageFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
            {
                return (this.ChartEngine.SaveChartToString()).GetHashCode() ^ this.ImageQuality;
            }

            return (this.ChartEngine.SaveChartToString()).GetHashCode();
        }

        /// <summary>
        /// Deletes files matching "&lt;chartId&gt;_*.*" whose last write is older than
        /// SlidingExpiration.
        /// </summary>
        private void deleteImageFiles(string imageFolder)
        {
            DirectoryInfo hfd = new DirectoryInfo(imageFolder);
            FileInfo[] info = hfd.GetFiles(chartId + "_*.*");
            foreach (FileInfo fi in info)
            {
                TimeSpan tm = DateTime.Now.Subtract(fi.LastWriteTime);
                if (tm.CompareTo(this.SlidingExpiration) > 0)
                {
                    fi.Delete();
                }
            }
        }
        #endregion misc

        /// <summary>
        /// Any format other than the three listed gives an empty extension.
        /// </summary>
        internal string GetImageExtension()
        {
            if (this.OutputImageFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
            {
                return ".gif";
            }
            if (this.OutputImageFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
            {
                return ".jpg";
            }
            if (this.OutputImageFormat.Equals(System.Drawing.Imaging.ImageFormat.Png))
            {
                return ".png";
            }
            return "";
        }

        /// <summary>
        /// Anything that is not Gif or Jpeg is reported as image/png.
        /// </summary>
        internal string GetContentType()
        {
            if (this.OutputImageFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
            {
                return "image/gif";
            }
            if (this.OutputImageFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
            {
                return "image/jpeg";
            }

            return "image/png";
        }

        /// <summary>
        /// Draws through startDesigner and encodes with the current format and quality. If the
        /// helper leaves imageBytes null, the session and cache paths treat that as a failed
        /// render.
        /// </summary>
        private byte[] createRenderImageBytes()
        {
            byte[] imageBytes = null;
            DrawingHelper.SaveImageToBytes(startDesigner(),
                 ref imageBytes,
                 this.OutputImageFormat,
                 this.OutputImageQuality);
            return imageBytes;
        }

        /// <summary>
        /// Draws once at the current pixel size, with zero dimensions replaced by 200 and 150, and
        /// does not keep the returned image.
        /// </summary>
        protected internal void updateCalculatedParameters()
        {

            Size sz = new Size(DrawingHelper.UnitToPixels(this.Width),
                        DrawingHelper.UnitToPixels(this.Height));

            if (sz.Width == 0)
                sz.Width = 200;
            if (sz.Height == 0)
                sz.Height = 150;
            GetImageInternal(this.OutputImageFormat, sz);
        }

        /// <summary>
        /// Main drawing path. It sizes the image from Width and Height in pixels (zero becomes 200
        /// or 150), sets or clears the background image, and draws with the user's Paint handlers
        /// attached to the engine control.
        /// </summary>
        private System.Drawing.Image startDesigner()
        {
            Size sz = new Size(DrawingHelper.UnitToPixels(this.Width),
                                DrawingHelper.UnitToPixels(this.Height));

            if (sz.Width == 0)
                sz.Width = 200;
            if (sz.Height == 0)
                sz.Height = 150;

			// Paint subscribers are attached only for this draw and detached right after it, so
			// they do not pile up across renders.
			if (m_paintHandler != null)
			    ((System.Windows.Forms.Control)WinChart).Paint += m_paintHandler;

            // The background is reloaded from BackgroundImageUrl on every draw; an empty URL
            // clears any earlier image.
            if (!string.IsNullOrEmpty(m_backImgUrl))
                ((System.Windows.Forms.Control)WinChart).BackgroundImage = this.GetBackGroundImage();
            else
                ((System.Windows.Forms.Control)WinChart).BackgroundImage = null;

            System.Drawing.Image img = GetImageInternal(this.OutputImageFormat, sz);

			if (m_paintHandler != null)
			    ((System.Windows.Forms.Control)WinChart).Paint -= m_paintHandler;

            return img;
        }

        /// <summary>
        /// Centres waitingStr on an area of size_f, drawn on a half-transparent white box sized to
        /// the measured text; both brushes use alpha 128 and all GDI objects are disposed.
        /// </summary>
        private void createImage_Wait(Graphics gr, String waitingStr, Size size_f)
        {
            Font txt_font = null;
            Brush forebrush = null;
            Brush backbrush = null;

            try
            {
                txt_font = new Font("Arial", 10);
                forebrush = new SolidBrush(Color.FromArgb(128, Color.Black));
                backbrush = new SolidBrush(Color.FromArgb(128, Color.White));
                StringFormat strform = new StringFormat();
                strform.Alignment = StringAlignment.Center;
                strform.LineAlignment = StringAlignment.Center;
                SizeF strSize = gr.MeasureString(waitingStr, txt_font, new PointF(size_f.Width / 2, size_f.Height / 2), strform);
                // For a 200x150 area and text measuring 60x14, the box is filled at (70, 68) with
                // size 60x14.
                gr.FillRectangle(backbrush, (size_f.Width - strSize.Width) / 2, (size_f.Height - strSize.Height) / 2, strSize.Width, strSize.Height);
                gr.DrawString(waitingStr, txt_font, forebrush, new PointF(size_f.Width / 2, size_f.Height / 2), strform);
            }
            finally
            {
                if (forebrush != null)
                    forebrush.Dispose();
                if (backbrush != null)
                    backbrush.Dispose();
                if (txt_font != null)
                    txt_font.Dispose();
            }
        }

        /// <summary>
        /// Unlike startDesigner, it sets the background only when a URL is given, leaves the size
        /// as passed and attaches no Paint handlers.
        /// </summary>
        protected internal System.Drawing.Image GetImageBase(ImageFormat imgfmt, Size sz)
        {
            if (!string.IsNullOrEmpty(m_backImgUrl))
                ((System.Windows.Forms.Control)WinChart).BackgroundImage = this.GetBackGroundImage();

            return GetImageInternal(imgfmt, sz);
        }

        /// <summary>
        /// Jpeg goes through DrawingHelper.SaveJpeg so OutputImageQuality applies; other formats
        /// use Image.Save directly.
        /// </summary>
        internal void SaveImageToFile(string fileName)
        {
            if (this.OutputImageFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
            {
                DrawingHelper.SaveJpeg(startDesigner(),
                                            fileName,
                                            this.OutputImageQuality);
            }
            else
            {
                startDesigner().Save(fileName, this.OutputImageFormat);
            }
        }

        #endregion public methods

        #region internal http handler builder

        protected virtual Type HttpHandlerType
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Determines whether the chart HttpHandler is registered in the application's configuration.
        /// </summary>
        private bool isHttpHandlerValid()
        {
            // Returns true when system.web/httpHandlers contains this chart's handler entry, or
            // when that entry is absent but a system.webServer section exists. It returns false
            // when the httpHandlers section is missing or neither test passes, and true when
            // reading configuration throws.
            try
            {
                HttpHandlersSection httpHandlers = WebConfigurationManager.GetSection("system.web/httpHandlers") as HttpHandlersSection;
                if(httpHandlers != null)
                {
                    // Looks for an entry built from the same path, type and verb that the error
                    // message recommends.
                    int i = httpHandlers.Handlers.IndexOf(this.CreateHttpHandlerAction());
                    if (i >= 0)
                    {
                        return true;
                    }
                    else if ((WebConfigurationManager.GetSection("system.webServer")) != null)
                    {
                        return true;
                    }
                }

                
                return false;
            }
            catch
            {
            }
            return true;
        }
        #endregion internal http handler builder

        #region serializer
        /// <summary>
        /// Copies the current chart definition into the serializer; OnInit reads it back through
        /// loadFromSerializer.
        /// </summary>
        internal void PushStateToSerializer()
        {
            Serializer2.Value = SaveChartToString();
        }

        private void loadFromSerializer()
        {
            LoadChartFromString(Serializer2.Value);
        }

        internal void RestoreState()
        {
            this.loadFromSerializer();
        }

        /// <summary>
        /// Base initialization runs first, then the chart is loaded from the serializer, and the
        /// flags are updated around that load.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            Initializing = true;
            base.OnInit(e);
            this.loadFromSerializer();
            Initializing = false;
            Initialized = true;
        }
        #endregion serializer

        #region http handler generator
        /// <summary>
        /// Checks this type and then each base type for "&lt;namespace&gt;.ImageHttpHandler" in
        /// that type's own assembly; for namespace A.B with A.B.ImageHttpHandler defined, the first
        /// pass succeeds. If no level matches, the loop ends with this control's type.
        /// </summary>
        internal string GetHandlerTypeName(out string assemblyName)
        {
            Type type = this.GetType();
            bool found = false;
            string typeName = "";
            do
            {
                typeName = type.Namespace + ".ImageHttpHandler";
                found = type.Assembly.GetType(typeName, false) != null;
                if (!found)
                {
                    type = type.BaseType;
                    if (type == null)
                    {
                        type = this.GetType();
                        found = true;
                    }
                }
            } while (!found);

            // Assemblies loaded from the GAC are named by their full strong name and others by
            // their simple name, so the type string can be resolved from web.config.
            if (type.Assembly.GlobalAssemblyCache)
            {
                assemblyName = type.Assembly.FullName;
            }
            else
            {
                assemblyName = type.Assembly.GetName().Name;
            }
            return typeName;
        }

        /// <summary>
        /// Produces two entries mapping the handler URL segment to the handler type: one for
        /// system.web and one for integrated-mode system.webServer. With isforcs set they are
        /// wrapped in httpHandlers and handlers elements.
        /// </summary>
        internal string GetHandlerConfigXml(bool isforcs)
        {
            string URLPath = MappedFile.GetUrlSegment(this.ImageBaseName, this.ImageToken);
            string assemblyFullName;

            string HttpHandlerTypeName = GetHandlerTypeName(out assemblyFullName);
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(@"<!-- system.web http handler entries for all IIS versions -->");
            if (isforcs)
                sb.AppendLine(@"<httpHandlers>");
            sb.AppendLine("\t<add verb=\"*\" path=\"" + URLPath + "\" type=\"" + (HttpHandlerTypeName + "," + assemblyFullName) + "\"/>");
            if (isforcs)
                sb.AppendLine(@"</httpHandlers>");
            sb.AppendLine();
            sb.AppendLine(@"<!-- system.webServer http handler entries for IIS 7.x versions -->");
            if (isforcs)
                sb.AppendLine(@"<handlers>");
            sb.AppendLine("\t<add name=\"" + URLPath + "\" path=\"" + URLPath + "\" verb=\"*\" type=\"" + (HttpHandlerTypeName + "," + assemblyFullName) + "\" preCondition=\"integratedMode\" />");            
            if (isforcs)
                sb.AppendLine(@"</handlers>");

            return sb.ToString();
        }

        /// <summary>
        /// Builds the same path, type and "*" verb as GetHandlerConfigXml, so isHttpHandlerValid
        /// can match it against configuration.
        /// </summary>
        internal HttpHandlerAction CreateHttpHandlerAction()
        {
            string urlImageHttphandler = MappedFile.GetUrlSegment(this.ImageBaseName, this.ImageToken);
            string handlerImageHttphandlerType, assemblyFullName;
            handlerImageHttphandlerType = GetHandlerTypeName(out assemblyFullName) + "," + assemblyFullName;
            return new HttpHandlerAction(urlImageHttphandler, handlerImageHttphandlerType, "*");
        }

        /// <summary>
        /// Message used by Render when the handler entry is missing; it embeds the web.config
        /// snippet produced by GetHandlerConfigXml.
        /// </summary>
        private string getErrorString()
        {
            return LocalizedText.a("Chart HttpHandler is not available.\r\n") +
                LocalizedText.a("To use HttpHandler render method the following lines should be added to application web.config:\r\n") +
                this.GetHandlerConfigXml(true);
        }
        #endregion http handler generator

        #region paint event
        /// <summary>
        /// Paint subscribers are kept here and attached to the engine control only while
        /// startDesigner draws.
        /// </summary>
        private System.Windows.Forms.PaintEventHandler m_paintHandler;

        /// <summary>
        /// Forwards a paint notification to any Paint subscribers.
        /// </summary>
        void OnPaint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (this.m_paintHandler != null)
				this.m_paintHandler(sender, e);
        }
		
        /// <summary>
        /// Custom accessors store subscribers in m_paintHandler instead of wiring them to the
        /// engine directly.
        /// </summary>
        [C1.Util.Localization.a("Appearance")]
        [C1.Util.Localization.d("Occurs when the chart is redrawn.")]
        public event System.Windows.Forms.PaintEventHandler Paint
        {
            add
            {
                this.m_paintHandler += value;
            }
            remove
            {
                this.m_paintHandler -= value;
            }
        }
        #endregion paint event

        #region file version
        /// <summary>
        /// Reads this assembly's AssemblyFileVersionAttribute and falls back to the assembly
        /// version when the attribute is absent.
        /// </summary>
        internal string GetFileVersion()
        {
            Assembly entryAsm = Assembly.GetExecutingAssembly();
            Type attribType = typeof(AssemblyFileVersionAttribute);
            AssemblyFileVersionAttribute atr = (AssemblyFileVersionAttribute)
                Attribute.GetCustomAttribute(entryAsm, attribType, false);

            if(atr == null)
            {
                return GetAssemblyVersion();
            }

            return atr.Version;
        }

        internal string GetAssemblyVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
		#endregion file version

        #region patterns..
        /// <summary>
        /// Filled lazily by webSites with the IIS site names used for the design-time background
        /// lookup.
        /// </summary>
        private string[] webSiteList = null;
        #endregion patterns..

        #region background image
        /// <summary>
        /// Not kept in view state; the value set in markup or code is read on each draw.
        /// </summary>
        protected string m_backImgUrl = string.Empty;
        [C1.Util.Localization.d("Gets or sets the location of background image.")]
        [C1.Util.Localization.a("Appearance")]
        [DefaultValue("")]
        [Editor(typeof(BackImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string BackgroundImageUrl
        {
            get
            {
                return this.m_backImgUrl;
            }
            set
            {
                this.m_backImgUrl = value;
            }
        }

        /// <summary>
        /// The site names are queried once per instance and then cached.
        /// </summary>
        private string[] webSites
        {
            get
            {
                if (webSiteList == null)
                {
                    webSiteList = IisWebHelper.GetWebSiteNames();
                }
                return webSiteList;
            }
        }
        /// <summary>
        /// In the designer it tries, in order, the project root for "~" paths, the active
        /// document's folder, then IIS virtual directories. At runtime it maps the URL to a file
        /// and falls back to an HTTP download. Any image loaded from a file is copied into a new
        /// Bitmap.
        /// </summary>
        protected virtual System.Drawing.Image GetBackGroundImage()
		{
			System.Drawing.Image image = null;
			bool disposable = true;

			if(this._isDesign)
			{
				#region get image from design mode
				try
				{
					// if "~/" used, convert it to real web url.
					string fullFileName = m_backImgUrl;
					// Removes only the "~", so "~/img/a.png" becomes "/img/a.png", which is
					// appended after a backslash to the project root's physical path.
					if(fullFileName.StartsWith("~"))
					{
						fullFileName = fullFileName.Remove(0, 1);
						if (this.Site != null)
						{
							IWebApplication plist = (IWebApplication)this.Site.GetService(typeof(IWebApplication));
							if (plist != null && plist.RootProjectItem != null)
							{
								fullFileName = plist.RootProjectItem.PhysicalPath + "\\" + fullFileName;
								image = System.Drawing.Image.FromFile(fullFileName);
							}
						}

					}
					// The active document's folder is also the fallback for "~" paths when no web
					// application service is available.
					if(image == null)
					{
						VisualStudioLocator locator = new VisualStudioLocator();
						image = System.Drawing.Image.FromFile(locator.GetActiveDocumentPath() + "\\" + fullFileName);
					}
				}
				catch { }
				#endregion get image from design mode

				if(image == null)
				{
                    try
                    {
                        string fileName = System.IO.Path.GetFileName(m_backImgUrl);
                        string dir = System.IO.Path.GetDirectoryName(m_backImgUrl);
                        string local = "localhost";

                        dir = dir.Trim(new Char[] {System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar});

                        bool foundUrl = false;
                        for (int i = 0; i < webSites.Length; i++)
                        {
                            string url = string.Format("IIS://{0}/W3SVC/{1}/Root/{2}", local, webSites[i], dir);
                            // Ends when the entry exists or no separator is left; an exception
                            // from the probe counts as not found.
                            while (true)
                            {
                                try
                                {
                                    foundUrl = System.DirectoryServices.DirectoryEntry.Exists(url);
                                }
                                catch { }
                                if (foundUrl) break;
                                int iSub = dir.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                                if (iSub < 0)
                                {
                                    iSub = dir.LastIndexOf(System.IO.Path.AltDirectorySeparatorChar);
                                }
                                if (iSub < 0)
                                    break;
                                fileName = dir.Substring(iSub) + "\\" + fileName;
                                dir = dir.Remove(iSub, dir.Length - iSub);
                                url = string.Format("IIS://{0}/W3SVC/{1}/Root/{2}", local, webSites[i], dir);
                            }
                            if (foundUrl)
                            {
                                try
                                {
                                    dir = IisWebHelper.GetVirtualDirectoryPath(new System.DirectoryServices.DirectoryEntry(url));
                                    image = System.Drawing.Image.FromFile(dir + "\\" + fileName);
                                }
                                catch
                                {
                                }
                                // The first site that yields a loadable image wins.
                                if (image != null) break;
                            }
                        }
                    }
                    catch
                    {
                    }
				}
            }
			else
			{
				#region load image from deployment
				try
				{
					// MapPathSecure turns the URL into a physical path. Any failure, including a
					// missing file, switches to createFromHttp, whose result is already a fresh
					// Bitmap, so disposable is cleared.
					image = System.Drawing.Image.FromFile(this.MapPathSecure(this.m_backImgUrl));
				}
				catch
				{
					disposable = false;
					image = createFromHttp(this.m_backImgUrl);
				}
				#endregion load image from deployment
			}
			if (image != null & disposable)
			{
				// Copying into a new Bitmap and disposing the original releases the lock that
				// Image.FromFile keeps on the file.
				Bitmap bmp = new Bitmap(image);
				image.Dispose();
				image = bmp;
			}
            return image;
		}

		/// <summary>
		/// A relative URL is made absolute against the server's machine name: a leading "/" appends
		/// it directly, otherwise TemplateSourceDirectory is inserted first. The request sends the
		/// process's default credentials, and any failure returns null.
		/// </summary>
		private System.Drawing.Image createFromHttp(string path)
		{
			System.Drawing.Image image = null;
			try
			{
				string url = path;
				if(url.IndexOf("://") == -1)
				{
					if(url.StartsWith("/"))
					{
						url = string.Format("http://{0}{1}", this.Context.Server.MachineName, url);
					}
					else
					{
						url = string.Format("http://{0}/{1}/{2}", this.Context.Server.MachineName, this.TemplateSourceDirectory, url);
					}
				}
				//Set up the stream object to hold the binary data.
				System.Net.WebRequest en = WebRequest.Create(url);
				en.Credentials = CredentialCache.DefaultCredentials;
				System.IO.Stream stream = en.GetResponse().GetResponseStream();
				System.Drawing.Image streamImage = System.Drawing.Image.FromStream(stream);
				image = new Bitmap(streamImage);
				streamImage.Dispose();
				stream.Close();
			}
			catch {}
			return image;
		}

		/// <summary>
		/// Get-only override hidden from the property grid; font settings are not forwarded to
		/// imageControl or the engine.
		/// </summary>
		[Browsable(false)]
		public override FontInfo Font 
		{
			get
			{
				return base.Font;
			}
		}
        #endregion background image

        internal static string EvaluationNotice = LocalizedText.a("This image was generated\nby an evaluation version\nof VelteNor MiviTo");

        #region image control
        /// <summary>
        /// Image subclass that writes the chart's markup; its id, tag and click attributes come
        /// from the owning chart set by CopyFrom.
        /// </summary>
        private class ChartImageControl : System.Web.UI.WebControls.Image
        {
            private baseWebChart owner;

            /// <summary>
            /// Forces the rendered id to the owner's ClientID, so client script and LoadPostData
            /// find the element under the chart's id.
            /// </summary>
            public void RenderContent(HtmlTextWriter writer)
            {
                if (owner != null && base.ClientID != owner.ClientID)
                {
                    base.ID = owner.ClientID;
                }
                base.Render(writer);
            }

            /// <summary>
            /// CopyBaseAttributes brings over the chart's style and attributes; Enabled is copied
            /// separately.
            /// </summary>
            public void CopyFrom(baseWebChart chart)
            {
                this.CopyBaseAttributes(chart);
                this.Enabled = chart.Enabled;
                owner = chart;
            }

            /// <summary>
            /// Postback click handling needs an input element (type=image is added in
            /// AddAttributesToRender) so the browser posts click coordinates; otherwise a plain img
            /// is used.
            /// </summary>
            protected override HtmlTextWriterTag TagKey
            {
                get
                {
                    if (owner.Click != null && !owner.asCallback)
                    {
                        return HtmlTextWriterTag.Input;
                    }
                    return base.TagKey;
                }
            }

            /// <summary>
            /// VerifyRenderingInServerForm throws unless the chart sits inside a server-side form,
            /// which clickable rendering requires.
            /// </summary>
            protected override void AddAttributesToRender(HtmlTextWriter writer)
            {
                if (owner.Click != null)
                {
                    if (owner.Page != null)
                    {
                        owner.Page.VerifyRenderingInServerForm(this);
                    }
                    if (owner.asCallback)
                    {
                        // In callback mode the click is wired to the client object that
                        // GetStartupScript creates.
                        writer.AddAttribute(HtmlTextWriterAttribute.Onclick, owner.ClientID + "_Callbacks.Click(event);");
                    }
                    else
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Type, "image");
                        // The name equals ClientID, so the posted coordinate fields are
                        // "<ClientID>.x" and "<ClientID>.y", the keys LoadPostData reads.
                        writer.AddAttribute(HtmlTextWriterAttribute.Name, owner.ClientID);
                    }
                }
                base.AddAttributesToRender(writer);
            }
        }
        #endregion image control

        #endregion image caching
    }
}
