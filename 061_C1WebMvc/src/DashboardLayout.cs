using System.Web.Mvc;
using System.Web.UI;
using System.ComponentModel;
using SmartAssembly.Attributes;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides ASP.NET MVC interface for DashboardLayout.
    /// </summary>
    [Scripts(typeof(Definitions.Nav))]
    public class DashboardLayout : Control
    {
        internal override string ClientSubModule
        {
            get
            {
                return "nav.";
            }
        } 

        /// <summary>
        /// Returns the existing layout when it is already a TLayout. Otherwise it creates one
        /// through the helper and stores it, replacing any layout of another type.
        /// </summary>
        [DoNotObfuscate]
        internal static TLayout GetLayout<TLayout>(DashboardLayout dashboard, HtmlHelper helper)
            where TLayout : LayoutBase
        {
            TLayout layout = dashboard.Layout as TLayout;

            if (layout == null)
            {
                // When the created instance is not a TLayout the cast gives null, and null is what
                // gets stored and returned.
                layout = ReflectUtils.GetInstanceWithHtmlHelper(typeof(TLayout), helper) as TLayout;
                dashboard.Layout = layout;
            }

            return layout;
        }

        ///<inheritdoc />
        protected override void RegisterStartupScript(HtmlTextWriter writer)
        {
            // The layout's scripts are written before the dashboard's own startup script, so the
            // layout object exists when the dashboard script runs.
            var layout = this.Layout;

            // A null layout writes nothing here, and the dashboard script runs without one.
            if (layout != null)
                layout.RenderScripts(writer, false);

            base.RegisterStartupScript(writer);
        }

        ///<inheritdoc />
        protected override void CreateChildComponents()
        {
            base.CreateChildComponents();

            // The layout joins Components after the base children, so it is part of the
            // dashboard's component tree.
            var layout = this.Layout;

            if (layout != null)
                this.Components.Add(layout);
        }

        /// <summary>
        /// Initializes a new instance of <see cref="DashboardLayout"/> class with <see cref="HtmlHelper"/>.
        /// </summary>
        /// <param name="helper">An HtmlHelper object that is used to create a new instance.</param>
        /// <param name="selector">A CSS selector string to attach. If not set (null) <see cref="Control.Id"/> will be
        ///  automatically generated and used as the selector string.</param>
        public DashboardLayout(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            // All tile interactions start enabled, matching the DefaultValue(true) attributes
            // below. Default values are likely left out of the serialized options, so the two must
            // agree.
            AllowDrag = true;
            AllowResize = true;
            AllowMaximize = true;
            AllowHide = true;
            AllowShowAll = true;
        }

        /// <summary>
        /// Gets or sets a <see cref="LayoutBase"/> object to define the way tiles are arranged on the DashboardLayout.
        /// </summary>
        [JsonConverter(typeof(ServiceConverter))]
        public LayoutBase Layout { get; set; }
        /// <summary>
        /// Gets or sets a javascript method name which call this method when format attribute of the tile to be created.
        /// </summary>
        [Json(1)]
        public string OnClientFormatTile { get; set; }
        /// <summary>
        /// Gets or sets the name of JavaScript function which call when tile activated.
        /// </summary>
        public string OnClientTileActivated { get; set; }
        /// <summary>
        /// Gets or sets the name of JavaScript function which call when size of tile changed.
        /// </summary>
        public string OnClientTileSizeChanged { get; set; }
        /// <summary>
        /// Gets or sets the ID of an HTML element replacated in DashboardLayout.
        /// The HTML element must be an egligible for enabling Dashboard Layout.
        /// </summary>
        [JsonConverter(typeof(ServiceConverter))]
        [Json(true, 1, "layout")]
        public string LayoutId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the tile(s) are able to be moved to any location of DashLayout.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowDrag { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the tile(s) are able to be resize its weight and height.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowResize { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the tile(s) are able to be maximized.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowMaximize { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the tile(s) are able to be hidden or show.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowHide { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether all tile(s) hiding are able to get back.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowShowAll { get; set; }
        /// <summary>
        /// Gets or sets a javascript function name which calls when the layout of DashboardLayout is changed.
        /// </summary>
        public string OnClientLayoutChanged { get; set; }
    }

}
