using System.Collections.Generic;
using System.ComponentModel;
using C1.Web.Mvc.Viewer;
using C1.Web.Mvc.WebResources;
using C1.Web.Mvc.Viewer.WebResources;
using System.Web.Mvc;

namespace C1.Web.Mvc.Viewer
{
    /// <summary>
    /// Defines the MouseMode of <see cref="PdfViewer"/>.
    /// </summary>
    public enum MouseMode
    {
        /// <summary>
        /// Sets the selection of text as MouseMode.
        /// </summary>
        SelectTool,
        /// <summary>
        /// Sets the panning of output as MouseMode.
        /// </summary>
        MoveTool,
        /// <summary>
        /// Sets the zoom selection of output as MouseMode.
        /// </summary>
        RubberbandTool,
        /// <summary>
        /// Sets the zoom in/out with double clicking as MouseMode.
        /// </summary>
        MagnifierTool
    }
    /// <summary>
    /// Specifies page fill configuration of FlexViewer.
    /// </summary>
    public enum ViewMode
    {
        /// <summary>
        /// Adjusts the page size to the height or width of the page fill area.
        /// </summary>
        Single, 
        /// <summary>
        /// Scrolls continuously through the whole document instead of page by page.
        /// </summary>
        Continuous
    }
    /// <summary>
    /// Specifies kind of zooming to use for display.
    /// </summary>
    public enum ZoomMode
    {
        /// <summary>
        /// Custom zoom factor to be used for display.
        /// </summary>
        Custom,
        /// <summary>
        /// Zoom the size of document to fit the width of the page fill area.
        /// </summary>
        PageWidth,
        /// <summary>
        /// Zoom the size of document to fit the whole page fill area.
        /// </summary>
        WholePage
    }

    /// <summary>
    /// The view component for previewing and printing report.
    /// </summary>
    public class ReportViewer : ViewerBase
    {
        /// <summary>
        /// Used by ServiceUrl only while no URL has been set. The leading "~/" makes GetFullUrl
        /// resolve it against the application root, so an app hosted at "/shop" gets
        /// "/shop/api/report/".
        /// </summary>
        private const string _defaultServiceUrl = "~/api/report/";
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportViewer"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The jQuery selector to search the target elements.</param>
        public ReportViewer(HtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Runs after the ViewerBase constructor has applied the shared defaults, so anything
            // assigned here would override them.
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// The name of report to preview. This parameter must be specified.
        /// </summary>
        public string ReportName
        {
            // Stored as given. The setter accepts null and empty names.
            get;
            set;
        }

        /// <summary>
        /// Indicates whether to show only one page of report in each pagination.
        /// </summary>
        public bool? Paginated
        {
            // Nullable, so "not set" stays distinct from an explicit false.
            get;
            set;
        }

        /// <summary>
        /// Specify report parameter to preview.
        /// </summary>
        public IDictionary<string, object> Parameters
        {
            // The dictionary reference is stored, not copied. Changes the caller makes to it
            // afterwards are visible through this property.
            get;
            set;
        }

        /// <summary>
        /// Replaces the empty base default, so a ReportViewer with no ServiceUrl points at the
        /// report service path.
        /// </summary>
        internal override string DefaultServiceUrl
        {
            get { return _defaultServiceUrl; }
        }
    }

    /// <summary>
    /// The view component for previewing and printing document.
    /// </summary>
    public class PdfViewer : ViewerBase
    {
        /// <summary>
        /// Used by ServiceUrl only while no URL has been set, and resolved from "~/" to an
        /// app-rooted path the same way as the report default.
        /// </summary>
        private const string _defaultServiceUrl = "~/api/pdf/";
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfViewer"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The jQuery selector to search the target elements.</param>
        public PdfViewer(HtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Runs after the ViewerBase constructor, so values set here would override the shared
            // defaults.
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Replaces the empty base default, so a PdfViewer with no ServiceUrl points at the pdf
        /// service path.
        /// </summary>
        internal override string DefaultServiceUrl
        {
            get { return _defaultServiceUrl; }
        }
    }
}

namespace C1.Web.Mvc.Viewer.Fluent
{
    /// <summary>
    /// Configures the <see cref="ReportViewer"/> component.
    /// </summary>
    public class ReportViewerBuilder : ViewerBaseBuilder<ReportViewer, ReportViewerBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportViewerBuilder" /> class.
        /// </summary>
        /// <param name="component">The component to be configured.</param>
        public ReportViewerBuilder(ReportViewer component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="ReportViewer.ReportName" /> property.
        /// </summary>
        /// <param name="value">The name of report to preview.</param>
        /// <returns>A reference to this builder.</returns>
        public ReportViewerBuilder ReportName(string value)
        {
            // Builder setters write straight through to the component. Calling one twice keeps
            // only the last value.
            Object.ReportName = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="ReportViewer.Paginated" /> property.
        /// </summary>
        /// <param name="value">Indicates whether to show only one page of report in each pagination.</param>
        /// <returns>A reference to this builder.</returns>
        public ReportViewerBuilder Paginated(bool? value)
        {
            // Passing null clears a value set by an earlier call.
            Object.Paginated = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="ReportViewer.Parameters" /> property.
        /// </summary>
        /// <param name="value">Specify report parameter to preview.</param>
        /// <returns>A reference to this builder.</returns>
        public ReportViewerBuilder Parameters(IDictionary<string, object> value)
        {
            // The reference is stored as given, so the caller's dictionary and the component share
            // one instance.
            Object.Parameters = value;
            return this;
        }
    }
    /// <summary>
    /// Configures the <see cref="PdfViewer"/> component.
    /// </summary>
    public class PdfViewerBuilder : ViewerBaseBuilder<PdfViewer, PdfViewerBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfViewerBuilder" /> class.
        /// </summary>
        /// <param name="component">The component to be configured.</param>
        public PdfViewerBuilder(PdfViewer component) : base(component)
        {
        }
    }
    /// <summary>
    /// The base class to be used to configure the <see cref="ViewerBase"/> component.
    /// </summary>
    /// <typeparam name="TControl">The type of the component to be configured.</typeparam>
    /// <typeparam name="TBuilder">The type of the builder.</typeparam>
    public abstract class ViewerBaseBuilder<TControl, TBuilder> : C1.Web.Mvc.Fluent.ControlBuilder<TControl, TBuilder>
        where TControl: ViewerBase
        where TBuilder : ViewerBaseBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewerBaseBuilder{TControl, TBuilder}"/> class.
        /// </summary>
        /// <param name="component">The component to be configured.</param>
        protected ViewerBaseBuilder(TControl component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="ViewerBase.ViewMode" /> property.
        /// </summary>
        /// <param name="value">Specifies page fill configuration of FlexViewer.</param>
        /// <returns>A reference to this builder.</returns>
        public TBuilder ViewMode(ViewMode value)
        {
            // The cast yields this builder only because of the TBuilder constraint and because
            // each concrete builder names itself as TBuilder, as ReportViewerBuilder does. A
            // builder declaring some other type there would get null back from every setter.
            Object.ViewMode = value;
            return this as TBuilder;
        }
        /// <summary>
        /// Sets the <see cref="ViewerBase.OnClientPageIndexChanged" /> property.
        /// </summary>
        /// <param name="value">The callback function when the page index is changed.</param>
        /// <returns>A reference to this builder.</returns>
        public TBuilder OnClientPageIndexChanged(string value)
        {
            // Callback values are kept as plain strings. Nothing on this side parses or checks
            // them.
            Object.OnClientPageIndexChanged = value;
            return this as TBuilder;
        }
        /// <summary>
        /// Sets the <see cref="ViewerBase.OnClientViewModeChanged" /> property.
        /// </summary>
        /// <param name="value">The callback function when <see cref="ViewerBase.ViewMode"/> is changed.</param>
        /// <returns>A reference to this builder.</returns>
        public TBuilder OnClientViewModeChanged(string value)
        {
            Object.OnClientViewModeChanged = value;
            return this as TBuilder;
        }
        /// <summary>
        /// Sets the <see cref="ViewerBase.ZoomFactor" /> property.
        /// </summary>
        /// <param name="value">Custom zoom factor.</param>
        /// <returns>A reference to this builder.</returns>
        public TBuilder ZoomFactor(double value)
        {
            // Any double is stored as given.
            Object.ZoomFactor = value;
            return this as TBuilder;
        }
        /// <summary>
        /// Sets the <see cref="ViewerBase.OnClientZoomFactorChanged" /> property.
        /// </summary>
        /// <param name="value">The callback function when <see cref="ViewerBase.ZoomFactor"/> is changed.</param>
        /// <returns>A reference to this builder.</returns>
        public TBuilder OnClientZoomFactorChanged(string value)
        {
            Object.OnClientZoomFactorChanged = value;
            return this as TBuilder;
        }
        /// <summary>
        /// Sets the <see cref="ViewerBase.ServiceUrl" /> property.
        /// </summary>
        /// <param name="value">URL of the back-end service.</param>
        /// <returns>A reference to this builder.</returns>
        public TBuilder ServiceUrl(string value)
        {
            // Goes through ViewerBase.ServiceUrl, which trims HTML whitespace. Null makes the
            // getter fall back to the viewer's default URL.
            Object.ServiceUrl = value;
            return this as TBuilder;
        }
        /// <summary>
        /// Sets the <see cref="ViewerBase.FilePath" /> property.
        /// </summary>
        /// <param name="value">Path to the file to preview.</param>
        /// <returns>A reference to this builder.</returns>
        public TBuilder FilePath(string value)
        {
            Object.FilePath = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="ViewerBase.OnClientQueryLoadingData" /> property.
        /// </summary>
        /// <param name="value">The callback function to invoke when loading data.</param>
        /// <returns>A reference to this builder.</returns>
        public TBuilder OnClientQueryLoadingData(string value)
        {
            Object.OnClientQueryLoadingData = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="ViewerBase.FullScreen" /> property.
        /// </summary>
        /// <param name="value">Indicates whether display full screen or not.</param>
        /// <returns>A reference to this builder.</returns>
        public TBuilder FullScreen(bool value)
        {
            Object.FullScreen = value;
            return this as TBuilder;
        }
        /// <summary>
        /// Sets the <see cref="ViewerBase.OnClientFullScreenChanged" /> property.
        /// </summary>
        /// <param name="value">The callback function when <see cref="ViewerBase.FullScreen"/> is changed.</param>
        /// <returns>A reference to this builder.</returns>
        public TBuilder OnClientFullScreenChanged(string value)
        {
            Object.OnClientFullScreenChanged = value;
            return this as TBuilder;
        }
#pragma warning disable 1591

        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Obsolete("Deprecated: Use MouseMode instead.")]
        public TBuilder SelectMouseMode(bool value)
        {
            // Only sets the obsolete property. MouseMode is left unchanged by this call.
            Object.SelectMouseMode = value;
            return this as TBuilder;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Obsolete("Deprecated: Use OnClientMouseModeChanged instead.")]
        public TBuilder OnClientSelectMouseModeChanged(string value)
        {
            Object.OnClientSelectMouseModeChanged = value;
            return this as TBuilder;
        }
#pragma warning restore 1591

        /// <summary>
        /// Sets the <see cref="ViewerBase.ZoomMode" /> property.
        /// </summary>
        /// <param name="value">Specifies kind of zooming to use for display.</param>
        /// <returns>A reference to this builder.</returns>
        public TBuilder ZoomMode(ZoomMode value)
        {
            Object.ZoomMode = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="ViewerBase.ThresholdWidth" /> property.
        /// </summary>
        /// <param name="value">Specifies the width threshold for desktop version or mobile version of viewer.</param>
        /// <returns>A reference to this builder.</returns>
        public TBuilder ThresholdWidth(int value)
        {
            // Any int is stored. The default from ViewerBase is 767.
            Object.ThresholdWidth = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="ViewerBase.MouseMode" /> property.
        /// </summary>
        /// <param name="value">Get/Sets mouse mode (with icon).</param>
        /// <returns>A reference to this builder.</returns>
        public TBuilder MouseMode(Viewer.MouseMode value)
        {
            Object.MouseMode = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="ViewerBase.OnClientMouseModeChanged" /> property.
        /// </summary>
        /// <param name="value">The callback function when <see cref="ViewerBase.MouseMode"/> is changed.</param>
        /// <returns>A reference to this builder.</returns>
        public TBuilder OnClientMouseModeChanged(string value)
        {
            Object.OnClientMouseModeChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="ViewerBase.RequestHeaders" /> property.
        /// </summary>
        /// <param name="value">Specify the header collection to use to request the data from back-end service.</param>
        /// <returns>A reference to this builder.</returns>
        public TBuilder RequestHeaders(IDictionary<string, object> value)
        {
            // The reference is stored, not copied, so the caller's dictionary stays shared with
            // the component.
            Object.RequestHeaders = value;
            return this as TBuilder;
        }
        /// <summary>
        /// Sets the <see cref="ViewerBase.OnClientBeforeSendRequest" /> property.
        /// </summary>
        /// <param name="value">The client event raised before sending a request to the server.</param>
        /// <returns>A reference to this builder.</returns>
        public TBuilder OnClientBeforeSendRequest(string value)
        {
            Object.OnClientBeforeSendRequest = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the <see cref="ViewerBase.OnClientZoomModeChanged" /> property.
        /// </summary>
        /// <param name="value">The callback function when the <see cref="ViewerBase.ZoomMode"/> is changed.</param>
        /// <returns>A reference to this builder.</returns>
        public TBuilder OnClientZoomModeChanged(string value)
        {
            Object.OnClientZoomModeChanged = value;
            return this as TBuilder;
        }
    }
}
