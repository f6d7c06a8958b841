using System.ComponentModel;
using Microsoft.AspNetCore.Mvc.Rendering;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using System.IO;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;
using System.Text.Encodings.Web;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The <see cref="DashboardLayout"/> control arranges tiles in a variety of ways that resembles the <see cref="FlowLayout"/> or <see cref="ManualGridLayout"/> or <see cref="SplitLayout"/> layout modes.
    /// </summary>
    [Scripts(typeof(Nav))]
    public class DashboardLayout : Control
    {
        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardLayout"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> object that is used to render the ASP.NET MVC view.
        /// For more information, see <see cref="Control.HtmlHelper"/>.</param>
        /// <param name="selector">The jQuery expression for the element to contain the control.</param>
        public DashboardLayout(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // All five Allow* flags default to true, matching their attributes.
            Initialize();
        }
        #endregion ctor

        #region object model
        /// <summary>
        /// Gets or sets the layout definition object that is used to define the layout and content of the dashboard.
        /// </summary>
        [JsonConverter(typeof(ServiceConverter))]
        public LayoutBase Layout { get; set; }

        /// <summary>
        /// Gets or sets a javascript function that specifies the formatting of a tile.
        /// </summary>
        [Json(1)]
        public string OnClientFormatTile { get; set; }

        /// <summary>
        /// Gets or sets a javascript function to call when a tile is activated.
        /// </summary>
        public string OnClientTileActivated { get; set; }

        /// <summary>
        /// Gets or sets a javascript function to call when the size of a tile changes.
        /// </summary>
        public string OnClientTileSizeChanged { get; set; }

        /// <summary>
        /// Gets or sets the id of a <see cref="LayoutBase"/> element that is associated with the DashboardLayout control.
        /// </summary>
        [Json(true, 1, "layout")]
        [JsonConverter(typeof(ServiceConverter))]
        public string LayoutId { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the tiles can be dragged by the user.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowDrag { get; set; }

        /// <summary>
        /// Gets or sets the value that indicates whether the control allows the resizing of tiles by dragging the splitters.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowResize { get; set; }

        /// <summary>
        /// Gets or sets the value that indicates whether the user can maximize tiles and displays a
        /// <see cref="Tile.IsMaximized"/> button on the tiles.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowMaximize { get; set; }

        /// <summary>
        /// Gets or sets the value that indicate whether user allows to hides tiles and displays a
        /// <see cref="Tile.IsHidden"/> button on the tiles.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowHide { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user can reveal tiles that were hidden using the <b>hide</b> button, and displays
        /// a button that allows users to reveal all hidden tiles.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowShowAll { get; set; }

        /// <summary>
        /// Gets or sets the function to be called when <see cref="Tile.IsMaximized"/>, <see cref="Tile.IsVisible"/>, or <see cref="Tile.IsHidden"/> property gets changed.
        /// </summary>
        public string OnClientLayoutChanged { get; set; }
        #endregion object model

        #region override
        internal override string ClientSubModule
        {
            get
            {
                return "nav.";
            }
        }

        // Gets/creates a layout of the specified type.
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal static TLayout GetLayout<TLayout>(DashboardLayout dashboard, IHtmlHelper helper)
            where TLayout : LayoutBase
        {
            // An existing layout of a different type fails this cast, so it is replaced rather
            // than reused.
            var result = dashboard.Layout as TLayout;
            if (result == null)
            {
                // Reached when Layout is null or is not a TLayout. The new instance is stored so
                // that later calls return the same object.
                result = ReflectUtils.GetInstanceWithHtmlHelper(typeof(TLayout), helper) as TLayout;
                // Assigning here replaces whatever layout was there before, including a layout of
                // another type.
                dashboard.Layout = result;
            }

            return result;
        }

        // Renders markup and scripts of the layout object.
        protected override void RegisterStartupScript(TextWriter writer)
        {
            // The layout's scripts go out before the dashboard's own startup script, so the layout
            // exists on the client before the dashboard refers to it.
            var layout = Layout;
            if (layout != null)
            {
                // The false argument is passed to RenderScripts unchanged; its meaning is defined
                // by that method.
                layout.RenderScripts(writer, false);
            }

            base.RegisterStartupScript(writer);
        }

        protected override void CreateChildComponents()
        {
            // The layout is added as a child component after the base children have been created.
            base.CreateChildComponents();

            var layout = Layout;
            if (layout != null)
            {
                Components.Add(layout);
            }
        }

        public override void Render(TextWriter writer, HtmlEncoder encoder)
        {
            // The layout markup (the tile contents) is written before the dashboard's own markup.
            var layout = Layout;
            if (layout != null)
            {
                layout.RenderMarkup(writer);
            }

            base.Render(writer, encoder);
        }

        /// <summary>
        /// These mirror the DefaultValue(true) attributes.
        /// </summary>
        private void Initialize()
        {
            AllowDrag = true;
            AllowResize = true;
            AllowMaximize = true;
            AllowHide = true;
            AllowShowAll = true;
        }
        #endregion override
    }
}
