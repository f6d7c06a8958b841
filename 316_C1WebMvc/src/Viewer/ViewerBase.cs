using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;
using C1.Web.Mvc.Extenders;
using C1.Web.Mvc.WebResources.Definitions;
using C1.Web.Mvc.Resources;

namespace C1.Web.Mvc.Viewer
{
    /// <summary>
    /// Provides user with the visual control to display a rendered RDLX/PDF document.
    /// </summary>
    public abstract class ViewerBase : Control
    {
        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="Control"/> class.
        /// </summary>
        protected ViewerBase()
        {
            // Defaults are set in the base constructor, so every derived viewer starts from the
            // same values before its own Initialize runs.
            Initialize();
        }

        private void Initialize()
        {
            // These values match the DefaultValue attributes below; change both together, or a
            // serializer that skips default values will write wrong output.
            this.ViewMode = C1.Web.Mvc.Viewer.ViewMode.Single;
            // 1.0 shows the page at its natural size; it only applies while ZoomMode is Custom,
            // which is also the default.
            ZoomFactor = 1.0;
            this.ZoomMode = ZoomMode.Custom;
            // The default of 767 matches the DefaultValue attribute on ThresholdWidth.
            ThresholdWidth = 767;
            MouseMode = MouseMode.SelectTool;
        }
        #endregion

        /// <summary>
        /// Gets or sets value of the current appearance of the document.
        /// </summary>
        [C1Ignore]
        [DefaultValue(ViewMode.Single)]
        public ViewMode ViewMode { get; set; }

        /// <summary>
        /// Gets or sets the client-side event handler that executes 
        /// when the index of the currently rendered page is changed.
        /// </summary>
        [C1Ignore]
        public string OnClientPageIndexChanged { get; set; }

        /// <summary>
        /// Gets or sets the client-side event handler that executes when the report appearance is changed.
        /// </summary>
        [C1Ignore]
        public string OnClientViewModeChanged { get; set; }

        /// <summary>
        /// Excluded from JSON like the other viewer settings, so it is written out by other code,
        /// not by the serializer.
        /// </summary>
        [C1Ignore]
        [DefaultValue(1.0d)]
        public double ZoomFactor
        {
            get;
            set;
        }

        #region missing
        /// <summary>
        /// Gets or sets the client-side event handler that executes when the value of the zoom factor is changed.
        /// </summary>
        [C1Ignore]
        public string OnClientZoomFactorChanged { get; set; }
        #endregion missing

        /// <summary>
        /// Specifies the URI of the serialized RDLX report page, data or/and events.
        /// </summary>
        [C1Ignore]
        public string ServiceUrl
        {
            get { return _GetServiceUrl(); }
            // Stored as given, with no check; null or empty values pass through unchanged.
            set { _SetServiceUrl(value); }
        }

        private string _GetServiceUrl()
        {
            return _serviceUrl;
        }

        private void _SetServiceUrl(string value)
        {
            _serviceUrl = value;
        }

        private string _serviceUrl;

        /// <summary>
        /// Identifies document or path to the document that must be rendered in the viewer control.
        /// </summary>
        [C1Ignore]
        public string FilePath { get; set; }

        /// <summary>
        /// Gets or sets the client-side event handler that executes 
        /// when the document is about to be loaded in the viewer control. 
        /// </summary>
        [C1Ignore]
        public string OnClientQueryLoadingData { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether to enable full-screen mode of the viewer control.
        /// </summary>
        [C1Ignore]
        public bool FullScreen { get; set; }

        /// <summary>
        /// Gets or sets the client-side event handler that is called when the full-screen mode changed.
        /// </summary>
        [C1Ignore]
        public string OnClientFullScreenChanged { get; set; }

        /// <summary>
        /// Whether to select mouse mode.
        /// </summary>
        [Obsolete("Deprecated: Use MouseMode instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [C1Ignore]
        public bool SelectMouseMode { get; set; }

        /// <summary>
        /// JavaScript event handler to call when SelectMouseMode is changed.
        /// </summary>
        [Obsolete("Deprecated: Use OnClientMouseModeChanged instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [C1Ignore]
        public string OnClientSelectMouseModeChanged { get; set; }

        /// <summary>
        /// Whether to display the whole document or set width of the document to some value.
        /// </summary>
        [C1Ignore]
        [DefaultValue(ZoomMode.Custom)]
        public ZoomMode ZoomMode { get; set; }

        /// <summary>
        /// Width of the control (as a width of logical page).
        /// </summary>
        [C1Ignore]
        [DefaultValue(767)]
        public int ThresholdWidth { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether mouse is in selection or in panning mode.
        /// </summary>
        [C1Ignore]
        [DefaultValue(MouseMode.SelectTool)]
        public MouseMode MouseMode { get; set; }

        /// <summary>
        /// JavaScript event handler to call when MouseMode is changed.
        /// </summary>
        [C1Ignore]
        public string OnClientMouseModeChanged { get; set; }

        /// <summary>
        /// Specifies HTTP headers as key-value pairs for a request to a server-side processing logic by a client-side code.
        /// </summary>
        [C1Ignore]
        public IDictionary<string, object> RequestHeaders { get; set; }

        /// <summary>
        /// Gets or sets the client-side event handler that executes 
        /// BeforeSendRequest object.
        /// </summary>
        [C1Ignore]
        public string OnClientBeforeSendRequest { get; set; }

        /// <summary>
        /// Gets or sets the client-side event handler that executes when the zoom mode is changed.
        /// </summary>
        [C1Ignore]
        public string OnClientZoomModeChanged { get; set; }
    }
}
