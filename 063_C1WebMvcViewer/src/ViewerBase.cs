using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using C1.Web.Mvc.Viewer.WebResources;
using C1.Web.Mvc.WebResources;
using System.Web.Mvc;

namespace C1.Web.Mvc.Viewer
{
    /// <summary>
    /// The Viewer control.
    /// </summary>
    [Scripts(typeof(C1.Web.Mvc.Viewer.WebResources.Definitions.Viewer))]
	public abstract class ViewerBase : Control
	{
		/// <summary>
		/// Null means "not set", and the getter then substitutes DefaultServiceUrl. An empty string
		/// is kept as set and does not fall back.
		/// </summary>
		private string _serviceUrl;
		/// <summary>
		/// Initializes a new instance of the <see cref="ViewerBase"/> class.
		/// </summary>
		/// <param name="helper">The <see cref="System.Web.Mvc.HtmlHelper"/> object that represents current context.</param>
		/// <param name="selector">The jQuery selector to search the target elements.</param>
		protected ViewerBase(HtmlHelper helper, string selector = null) : base(helper, selector)
		{
			Initialize();
		}

		private void Initialize()
		{
			// DefaultValueAttribute does not assign anything. These assignments supply the real
			// initial values and must match the attributes on the properties.
			this.ViewMode = Viewer.ViewMode.Single;
			this.ZoomFactor = 1;
			this.ZoomMode = Viewer.ZoomMode.Custom;
			// Must stay equal to the [DefaultValue(767)] on ThresholdWidth.
			this.ThresholdWidth = 767;
			this.MouseMode = Viewer.MouseMode.SelectTool;
		}

		/// <summary>
		/// Specifies page fill configuration of FlexViewer.
		/// </summary>
		[DefaultValue(ViewMode.Single)]
		public ViewMode ViewMode { get; set; }

		/// <summary>
		/// The callback function when the page index is changed.
		/// </summary>
		/// <remarks>
		/// It can overwrite the page index value.
		/// </remarks>
		public string OnClientPageIndexChanged { get; set; }

		/// <summary>
		/// The callback function when <see cref="ViewMode"/> is changed.
		/// </summary>
		/// <remarks>
		/// It can overwrite the <see cref="ViewMode"/> property's value.
		/// </remarks>
		public string OnClientViewModeChanged { get; set; }

		/// <summary>
		/// Custom zoom factor to be used for display.
		/// </summary>
		[DefaultValue(1d)]
		public double ZoomFactor { get; set; }

		/// <summary>
		/// The callback function when <see cref="ZoomFactor"/> is changed.
		/// </summary>
		/// <remarks>
		/// It can overwrite the <see cref="ZoomFactor"/> property's value.
		/// </remarks>
		public string OnClientZoomFactorChanged { get; set; }

		/// <summary>
		/// URL of the back-end service.
		/// </summary>
        public string ServiceUrl
		{
            get
            {
                return _GetServiceUrl();
            }
            set
            {
                _SetServiceUrl(value);
            }
        }

		/// <summary>
		/// Path to the file to preview.
		/// </summary>
		public string FilePath { get; set; }

		/// <summary>
		/// The callback function to invoke when loading data.
		/// </summary>
		/// <remarks>
		/// It can overwrite the <see cref="ServiceUrl"/> and <see cref="FilePath"/>
		/// property's value.
		/// </remarks>
		public string OnClientQueryLoadingData { get; set; }

		/// <summary>
		/// Indicates whether display full screen or not.
		/// </summary>
		public bool FullScreen { get; set; }

		/// <summary>
		/// The callback function when <see cref="FullScreen"/> is changed.
		/// </summary>
		/// <remarks>
		/// It can overwrite the <see cref="FullScreen"/> property's value.
		/// </remarks>
		public string OnClientFullScreenChanged { get; set; }

		/// <summary>
		/// Deprecated: Use MouseMode instead.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Deprecated: Use MouseMode instead.")]
		public bool SelectMouseMode { get; set; }
		/// <summary>
		/// Deprecated: Use OnClientMouseModeChanged instead.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Deprecated: Use OnClientMouseModeChanged instead.")]
		public string OnClientSelectMouseModeChanged { get; set; }

		/// <summary>
		/// Specifies kind of zooming to use for display.
		/// </summary>
		[DefaultValue(ZoomMode.Custom)]
		public ZoomMode ZoomMode { get; set; }

		/// <summary>
		/// Specifies the width threshold for desktop version or mobile version of viewer.
		/// </summary>
		[DefaultValue(767)]
		public int ThresholdWidth { get; set; }
		/// <summary>
		/// Get/Sets mouse mode (with icon).
		/// </summary>
		[DefaultValue(MouseMode.SelectTool)]
		public MouseMode MouseMode { get; set; }

		/// <summary>
		/// The callback function when <see cref="MouseMode"/> is changed.
		/// </summary>
		/// <remarks>
		/// It can overwrite the <see cref="MouseMode"/> property's value.
		/// </remarks>
		public string OnClientMouseModeChanged { get; set; }

		/// <summary>
		/// Specify the header collection to use to request the data from back-end service.
		/// </summary>
		public IDictionary<string, object> RequestHeaders { get; set; }

		/// <summary>
		/// The client event raised before sending a request to the server.<p></p>
		/// You can use the event to append data which should be passed to the server.
		/// 
		/// If the event handler function explicitly returns false,
		/// the default action for this request will be canceled.
		/// </summary>
		public string OnClientBeforeSendRequest { get; set; }

		/// <summary>
		/// The callback function when the <see cref="ZoomMode"/> is changed.
		/// </summary>
		/// <remarks>
		/// It can overwrite the <see cref="ZoomMode"/> property's value.
		/// </remarks>
		public string OnClientZoomModeChanged { get; set; }
		internal virtual String DefaultServiceUrl
		{
			// The base has no service path. An empty URL passes through GetFullUrl unchanged.
			get { return String.Empty; }
		}

		private static string GetFullUrl(string relativeUrl, UrlHelper urlHelper)
		{
			var result = relativeUrl;
			// Only a "~/" prefix is resolved. For example, "~/api/pdf/" becomes app-rooted, while
			// "/api/pdf/", an absolute URL or a lone "~" are returned as they are. The length
			// check keeps strings shorter than two characters from being indexed. Input is never
			// null when called from _GetServiceUrl, because DefaultServiceUrl is non-null there.
			if (relativeUrl.Length >= 2 && relativeUrl[0] == '~' && relativeUrl[1] == '/')
			{
			    // A UrlHelper is required only when there is a "~/" path to resolve. Other URLs
			    // work without one.
			    if (urlHelper == null)
			    {
			        throw new ArgumentNullException("urlHelper");
			    }
                result = urlHelper.Content(result);
			}
			return result;
		}

        internal override Type LicenseDetectorType
		{
			get { return typeof (LicenseDetector); }
		}

		internal override String ClientSubModule
		{
			get { return "viewer."; }
		}

        private string _GetServiceUrl()
        {
            // Resolution happens on every read, so the getter returns the resolved form, not the
            // string that was set.
            var url = _serviceUrl;
            if (url == null)
            {
                url = DefaultServiceUrl;
            }

            return GetFullUrl(url, UrlHelper);
        }

        private void _SetServiceUrl(string value)
        {
            if (value != null)
            {
                // Trims tab, line feed, form feed, carriage return and space from both ends. For
                // example, " ~/api/x\n" becomes "~/api/x", so the "~/" check in GetFullUrl still
                // matches.
                value = value.Trim(ValidAttributeWhitespaceChars);
            }
            _serviceUrl = value;
        }

        /// <summary>
        /// These five characters are the whitespace set defined by HTML.
        /// </summary>
        private static readonly char[] ValidAttributeWhitespaceChars = new[] { '\x0009', '\x000a', '\x000c', '\x000d', '\x0020' };
    }
}
