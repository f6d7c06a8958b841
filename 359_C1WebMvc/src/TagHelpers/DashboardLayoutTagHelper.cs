using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Only the four layout tags may appear as children, so any other child element is a Razor
    /// compile error.
    /// </summary>
    [HtmlTargetElement("c1-dashboard-layout")]
    [RestrictChildren(
        "c1-flow-layout",
        "c1-auto-grid-layout",
        "c1-manual-grid-layout",
        "c1-split-layout")]
    public class DashboardLayoutTagHelper : ControlTagHelper<DashboardLayout>
    {
        /// <summary>
        /// Gets or sets the handler that will be called when the DashboardLayout needs to get
        /// the header of a tile.
        /// </summary>
        /// <remarks>
        /// You can use this handler to customize the header of the <see cref="DashboardLayout"/> tiles,
        /// adding buttons for example.
        /// The handler will be called for each tile in the control, every time the control is 
        /// rendered.
        /// </remarks>
        public string FormatTile
        {
            // The value is the name or body of a client function. It runs for every tile on every
            // render, so keep it cheap.
            get { return TObject.OnClientFormatTile; }
            set { TObject.OnClientFormatTile = value; }
        }

        /// <summary>
        /// Gets or sets the handler that will be called when a tile in the  
        /// <see cref="DashboardLayout"/> is clicked.
        /// </summary>
        /// <remarks>
        /// Click the header or the content of a tile to make it the active tile.
        /// </remarks>
        public string TileActivated
        {
            get { return TObject.OnClientTileActivated; }
            set { TObject.OnClientTileActivated = value; }
        }

        /// <summary>
        /// Gets or sets the handler that will be called when a tile in <see cref="DashboardLayout"/> 
        /// is resized.
        /// </summary>
        public string TileSizeChanged
        {
            get { return TObject.OnClientTileSizeChanged; }
            set { TObject.OnClientTileSizeChanged = value; }
        }

        /// <summary>
        /// Gets or sets a string identifier used to save the current layout in the window.
        /// </summary>
        /// <remarks>
        /// If set, the control will try to keep the size and location saved for each
        /// tile in a browser cookie that is stored locally.
        /// If you design tiles that apear and disappear from the layout, the <b>LayoutId</b>
        /// should vary depending on which tiles are visible so that the layout is
        /// not recalled when there have been changes in the available tiles.
        /// </remarks>
        public string LayoutId
        {
            // The layout is saved in a cookie under this key. Change the key whenever the set of
            // visible tiles changes, or a stale layout is restored.
            get { return TObject.LayoutId; }
            set { TObject.LayoutId = value; }
        }

        /// <summary>
        /// Gets or sets whether tiles may be dragged to new locations.
        /// </summary>
        public bool AllowDrag
        {
            get { return TObject.AllowDrag; }
            set { TObject.AllowDrag = value; }
        }

        /// <summary>
        /// Gets or sets whether tiles may be resized.
        /// </summary>
        /// <remarks>
        /// Tiles may be resized in two different ways:
        /// <ul>
        /// <li>If the control is using the C1DashboardTile.Width and C1DashboardTile.Height
        /// to set the size of each tile, tiles may be resized by dragging the bottom/right edge.</li>
        /// <li>If the control is using the C1DashboardTile.ColumnSpan and C1DashboardTile.RowSpan
        /// to set the size of each tile, tiles may only be resized by clicking the maximize button.</li>
        /// </ul>
        /// </remarks>
        public bool AllowResize
        {
            // How resizing works depends on the tile sizing mode: edge dragging applies to
            // Width/Height tiles, and the maximize button applies to ColumnSpan/RowSpan tiles.
            get { return TObject.AllowResize; }
            set { TObject.AllowResize = value; }
        }

        /// <summary>
        /// Gets or sets whether tiles may be maximized.
        /// </summary>
        /// <remarks>
        /// If enabled, each tile will have a maximize button on the top-right corner, 
        /// allowing the user to switch between settings the width and height of the 
        /// tile and having the tiles fill or resume the original size.
        /// </remarks>
        public bool AllowMaximize
        {
            get { return TObject.AllowMaximize; }
            set { TObject.AllowMaximize = value; }
        }

        /// <summary>
        /// Gets or sets whether tiles may be hidden.
        /// </summary>
        /// <remarks>
        /// If enabled, each tile will have a close button on the top-right corner.
        /// Clicking a tile's close button will make the tile invisible.
        /// </remarks>
        public bool AllowHide
        {
            get { return TObject.AllowHide; }
            set { TObject.AllowHide = value; }
        }

        /// <summary>
        /// Gets or sets whether tiles may be made visible again.
        /// </summary>
        /// <remarks>
        /// Setting this property to <b>true</b> adds a "show all tiles" checkbox
        /// to the panel at the right side of the control. Unchecking the checkbox
        /// hides all the tiles, and checking it back makes the tiles visible again. 
        /// </remarks>
        public bool AllowShowAll
        {
            // Adds a "show all tiles" checkbox that toggles the visibility of every tile at once.
            get { return TObject.AllowShowAll; }
            set { TObject.AllowShowAll = value; }
        }

        /// <summary>
        /// Gets or sets the handler that will be called when the layout is changed, 
        /// either by dragging or resizing.
        /// </summary>
        public string LayoutChanged
        {
            // Fires after both drag and resize, so handlers that persist the layout should listen
            // here rather than on TileSizeChanged alone.
            get { return TObject.OnClientLayoutChanged; }
            set { TObject.OnClientLayoutChanged = value; }
        }
    }
}
