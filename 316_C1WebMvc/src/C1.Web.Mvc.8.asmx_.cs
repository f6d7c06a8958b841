/*
 * Holds the server-side settings of a dashboard layout control. LayoutType selects which concrete
 * layout object InitLayout creates and stores in Layout: AutoGridLayout, SplitLayout, FlowLayout,
 * or ManualGridLayout for any other value. That layout's Items list is cached in _items. The
 * spacing, size, orientation and direction properties have no storage of their own; they forward
 * to the current Layout when it is of a type that has the matching member. Otherwise getters
 * return a fixed fallback and setters do nothing. Because every LayoutType assignment builds a
 * fresh layout, LayoutType has to be set before the forwarded properties and before items are
 * added.
 */
namespace C1.Web.Mvc
{
    using System.Collections.Generic;
    using System.Linq;
    using C1.JsonNet;
    using C1.Web.Mvc.Serialization;

    /// <summary>
    /// Extends the <see cref="Control" /> control to provide a dashboard layout.
    /// </summary>
    public class DashboardLayout : Control, ISupportUpdater
    {
        #region ** fields
        /// <summary>
        /// Items list of the layout object InitLayout last created. It stays null until InitLayout
        /// runs, and LayoutItems and EnsureInitLayout test that null to decide whether to create a
        /// layout.
        /// </summary>
        private System.Collections.IList _items;
        /// <summary>
        /// Backing field for LayoutType. Until it is assigned it holds the enum's default value,
        /// and InitLayout's switch maps that value like any other.
        /// </summary>
        private LayoutType _layoutType;
        #endregion

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardLayout" /> class.
        /// </summary>
        public DashboardLayout()
        {
            // Sets only the five Allow flags; Layout is left untouched here and is created lazily
            // later.
            this.Initialize();
        }

        #endregion

        #region ** initializer

        private void Initialize()
        {
            // Each Allow flag starts true, the same value named in its DefaultValue attribute.
            this.AllowDrag = true;
            this.AllowResize = true;
            this.AllowMaximize = true;
            this.AllowHide = true;
            this.AllowShowAll = true;
        }

        #endregion

        #region options

        #region Layout

        /// <summary>
        /// Gets or sets the <see cref="LayoutBase" />.
        /// </summary>
        [C1HtmlHelperConverter(typeof(HtmlHelperLayoutConverter))]
        [C1TagHelperIsAttribute(false)]
        public LayoutBase Layout { get; set; }

        #endregion

        #region OnClientFormatTile

        /// <summary>
        /// Gets or sets the client-side method called to fill tile contents.
        /// </summary>
        [Json(1)]
        public string OnClientFormatTile { get; set; }

        #endregion

        #region OnClientTileActivated

        /// <summary>
        /// Sets a client-side tile activated event handler.
        /// </summary>
        public string OnClientTileActivated { get; set; }

        #endregion

        #region OnClientTileSizeChanged

        /// <summary>
        /// Sets a client-side tile size changed event handler.
        /// </summary>
        public string OnClientTileSizeChanged { get; set; }

        #endregion

        #region IDs

        #region LayoutId

        /// <summary>
        /// Gets or sets the layout container ID.
        /// </summary>
        [C1Ignore]
        [Json(true, 1, "layout")]
        public string LayoutId { get; set; }

        #endregion

        #region AllowDrag

        /// <summary>
        /// Gets or sets a value indicating whether the tiles can be moved by dragging
        /// them by the Header.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool AllowDrag { get; set; }

        #endregion

        #region AllowResize

        /// <summary>
        /// Gets or sets a value indicating whether the tiles can be resized by dragging
        /// their bottom-right corner.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool AllowResize { get; set; }

        #endregion

        #region AllowMaximize

        /// <summary>
        /// Gets or sets a value indicating whether the tiles can be maximized and
        /// restored to normal by a header double-click.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool AllowMaximize { get; set; }

        #endregion

        #region AllowHide

        /// <summary>
        /// Gets or sets a value indicating whether tiles can be hidden by a header double-click.
        /// Hidden tiles can be restored by double clicking a 'stub' tile.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool AllowHide { get; set; }

        #endregion

        #region AllowShowAll

        /// <summary>
        /// Gets or sets a value indicating whether the user can restore hidden tiles
        /// by double-clicking on a 'stub' tile (an empty tile which represents all hidden
        /// tiles).
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool AllowShowAll { get; set; }

        #endregion

        #endregion

        #region OnClientLayoutChanged

        /// <summary>
        /// Sets a client-side layout changed event handler.
        /// </summary>
        public string OnClientLayoutChanged { get; set; }

        #endregion

        #region LayoutItems

        /// <summary>
        /// Gets the collection of <see cref="TileBase" />.
        /// </summary>
        [C1Ignore]
        public System.Collections.IList LayoutItems
        {
            // Reading this getter can create the Layout object as a side effect.
            get
            {
                // Only _items is tested, not Layout. A Layout assigned directly through its setter
                // leaves _items null, so the first read here replaces that Layout with a new one
                // of the current LayoutType.
                if (_items == null)
                {
                    // Builds the layout for the current _layoutType and fills _items with its
                    // Items collection.
                    this.InitLayout();
                }
                // Returns the layout's own Items list. Tiles added to it belong to whatever Layout
                // was active at that moment.
                return _items;
            }
        }

        #endregion

        #region LayoutType

        /// <summary>
        /// Gets or sets the <see cref="LayoutType" />.
        /// </summary>
        [C1Ignore]
        public LayoutType LayoutType {
            get
            {
                return _layoutType;
            }
            // Every assignment rebuilds the layout, even when the value is unchanged.
            set
            {
                _layoutType = value;
                // Replaces Layout and _items with new objects. Tiles and forwarded settings stored
                // on the previous layout are dropped. For example, with LayoutType Auto and
                // CellSize set to 100, assigning Auto again creates a new AutoGridLayout, so
                // CellSize reads back whatever that new object starts with.
                this.InitLayout();
            }
        }

        #endregion

        #region ParsedSetting

        /// <summary>
        /// Gets or sets a value that indicates the setting parsed from element.
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.Browsable(false)]
        public MVCControl ParsedSetting { get; set; }

        #endregion

        #region ctor for parsing
        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardLayout" /> class.
        /// </summary>
        /// <param name="settings">Settings.</param>
        public DashboardLayout(MVCControl settings)
            : this()
        {
            // The chained this() call has already run Initialize, so the parsed settings are
            // stored on an instance whose Allow flags are set.
            this.ParsedSetting = settings;
        }
        #endregion

        #endregion

        #region helper layout properties
        /// <summary>
        /// Same null check as the LayoutItems getter. The forwarding properties call it so the
        /// casts below find a layout object rather than null.
        /// </summary>
        private void EnsureInitLayout()
        {
            if (_items == null)
            {
                this.InitLayout();
            }
        }
        /// <summary>
        /// Chooses the concrete layout class from _layoutType, assigns it to Layout and caches its
        /// Items. Each branch reads Items through the concrete type it has just created.
        /// </summary>
        private void InitLayout()
        {
            switch (_layoutType)
            {
                case LayoutType.Auto:
                    this.Layout = new AutoGridLayout();
                    _items = ((AutoGridLayout)Layout).Items;
                    break;
                case LayoutType.Split:
                    this.Layout = new SplitLayout();
                    _items = ((SplitLayout)Layout).Items;
                    break;
                case LayoutType.Flow:
                    this.Layout = new FlowLayout();
                    _items = ((FlowLayout)Layout).Items;
                    break;
                // Catches LayoutType.Manual and any value not matched above, so any enum value
                // yields a layout.
                default:
                    this.Layout = new ManualGridLayout();
                    _items = ((ManualGridLayout)Layout).Items;
                    break;
            }
        }

        #region CellSize
        /// <summary>
        /// Gets or sets the size in pixels of the layout's grid cells.
        /// </summary>
        [C1Ignore]
        public int CellSize
        {
            // Only the Auto and Manual grid layouts carry a cell size; every other case reaches
            // the -1 fallback.
            get
            {
                // Ensures a layout exists, so the first read of CellSize can create one as a side
                // effect.
                EnsureInitLayout();
                switch (_layoutType)
                {
                    case LayoutType.Auto:
                        {
                            // The as cast yields null when Layout is no longer an AutoGridLayout,
                            // for example after Layout was assigned directly. The code then falls
                            // through to the fallback instead of throwing.
                            var autoLayout = Layout as AutoGridLayout;
                            if (autoLayout != null)
                            {
                                return autoLayout.CellSize;
                            }
                        }
                        break;
                    case LayoutType.Manual:
                        {
                            var manLayout = Layout as ManualGridLayout;
                            if (manLayout != null)
                            {
                                return manLayout.CellSize;
                            }
                        }
                        break;
                }

                // Sentinel for "no cell size". For example, with LayoutType Split the switch
                // matches nothing and -1 is returned.
                return -1;
            }
            // Mirrors the getter. For Split or Flow, or when Layout has a different type than
            // _layoutType implies, the value is silently discarded. With LayoutType Flow, setting
            // 50 and reading back gives -1.
            set
            {
                EnsureInitLayout();
                switch (_layoutType)
                {
                    case LayoutType.Auto:
                        {
                            var autoLayout = Layout as AutoGridLayout;
                            if (autoLayout != null)
                            {
                                // Writes straight to the layout object, so the value survives only
                                // until the next LayoutType assignment rebuilds Layout.
                                autoLayout.CellSize = value;
                            }
                        }
                        break;
                    case LayoutType.Manual:
                        {
                            var manLayout = Layout as ManualGridLayout;
                            if (manLayout != null)
                            {
                                manLayout.CellSize = value;
                            }
                        }
                        break;
                }
            }
        }
        #endregion

        #region CellSpacing
        /// <summary>
        /// Gets or sets the spacing in pixels between tiles.
        /// </summary>
        [C1Ignore]
        public int CellSpacing
        {
            // Same forwarding rules as CellSize: only Auto and Manual layouts hold the spacing,
            // and the fallback is -1.
            get
            {
                EnsureInitLayout();
                switch (_layoutType)
                {
                    case LayoutType.Auto:
                        {
                            var autoLayout = Layout as AutoGridLayout;
                            if (autoLayout != null)
                            {
                                return autoLayout.CellSpacing;
                            }
                        }
                        break;
                    case LayoutType.Manual:
                        {
                            var manLayout = Layout as ManualGridLayout;
                            if (manLayout != null)
                            {
                                return manLayout.CellSpacing;
                            }
                        }
                        break;
                }

                return -1;
            }
            // Discarded for Split and Flow layouts, or when the as cast fails.
            set
            {
                EnsureInitLayout();
                switch (_layoutType)
                {
                    case LayoutType.Auto:
                        {
                            var autoLayout = Layout as AutoGridLayout;
                            if (autoLayout != null)
                            {
                                autoLayout.CellSpacing = value;
                            }
                        }
                        break;
                    case LayoutType.Manual:
                        {
                            var manLayout = Layout as ManualGridLayout;
                            if (manLayout != null)
                            {
                                manLayout.CellSpacing = value;
                            }
                        }
                        break;
                }
            }
        }
        #endregion

        #region GroupSpacing
        /// <summary>
        /// Gets or sets the spacing in pixels between groups of tiles.
        /// </summary>
        [C1Ignore]
        public int GroupSpacing
        {
            // Forwards to the group spacing of Auto or Manual layouts; every other layout type
            // reads -1.
            get
            {
                EnsureInitLayout();
                switch (_layoutType)
                {
                    case LayoutType.Auto:
                        {
                            var autoLayout = Layout as AutoGridLayout;
                            if (autoLayout != null)
                            {
                                return autoLayout.GroupSpacing;
                            }
                        }
                        break;
                    case LayoutType.Manual:
                        {
                            var manLayout = Layout as ManualGridLayout;
                            if (manLayout != null)
                            {
                                return manLayout.GroupSpacing;
                            }
                        }
                        break;
                }

                return -1;
            }
            // Ignored unless the current layout is an Auto or Manual grid of the matching concrete
            // type.
            set
            {
                EnsureInitLayout();
                switch (_layoutType)
                {
                    case LayoutType.Auto:
                        {
                            var autoLayout = Layout as AutoGridLayout;
                            if (autoLayout != null)
                            {
                                autoLayout.GroupSpacing = value;
                            }
                        }
                        break;
                    case LayoutType.Manual:
                        {
                            var manLayout = Layout as ManualGridLayout;
                            if (manLayout != null)
                            {
                                manLayout.GroupSpacing = value;
                            }
                        }
                        break;
                }
            }
        }
        #endregion

        #region MaxRowsOrColumns
        /// <summary>
        /// Gets or sets the maximum number of rows or columns that the layout may use.
        /// </summary>
        [C1Ignore]
        public int MaxRowsOrColumns
        {
            // Same pattern: Auto and Manual grids hold the limit, and -1 is returned otherwise.
            get
            {
                EnsureInitLayout();
                switch (_layoutType)
                {
                    case LayoutType.Auto:
                        {
                            var autoLayout = Layout as AutoGridLayout;
                            if (autoLayout != null)
                            {
                                return autoLayout.MaxRowsOrColumns;
                            }
                        }
                        break;
                    case LayoutType.Manual:
                        {
                            var manLayout = Layout as ManualGridLayout;
                            if (manLayout != null)
                            {
                                return manLayout.MaxRowsOrColumns;
                            }
                        }
                        break;
                }

                return -1;
            }
            // Assignments for Split or Flow layouts are dropped without error.
            set
            {
                EnsureInitLayout();
                switch (_layoutType)
                {
                    case LayoutType.Auto:
                        {
                            var autoLayout = Layout as AutoGridLayout;
                            if (autoLayout != null)
                            {
                                autoLayout.MaxRowsOrColumns = value;
                            }
                        }
                        break;
                    case LayoutType.Manual:
                        {
                            var manLayout = Layout as ManualGridLayout;
                            if (manLayout != null)
                            {
                                manLayout.MaxRowsOrColumns = value;
                            }
                        }
                        break;
                }
            }
        }
        #endregion

        #region Orientation
        /// <summary>
        /// Gets or sets a value that indicates whether tiles are arranged in rows or columns.
        /// </summary>
        [C1Ignore]
        public LayoutOrientation Orientation
        {
            // Unlike the cell properties, Orientation also forwards to SplitLayout, so three
            // layout types answer here.
            get
            {
                EnsureInitLayout();
                switch (_layoutType)
                {
                    case LayoutType.Auto:
                        {
                            var autoLayout = Layout as AutoGridLayout;
                            if (autoLayout != null)
                            {
                                return autoLayout.Orientation;
                            }
                        }
                        break;
                    case LayoutType.Manual:
                        {
                            var manLayout = Layout as ManualGridLayout;
                            if (manLayout != null)
                            {
                                return manLayout.Orientation;
                            }
                        }
                        break;
                    // Split is the extra case compared with the grid-only properties above.
                    case LayoutType.Split:
                        {
                            var splitLayout = Layout as SplitLayout;
                            if (splitLayout != null)
                            {
                                return splitLayout.Orientation;
                            }
                        }
                        break;
                }

                // Returned for Flow layouts, which have no Orientation in this code, and when a
                // cast fails. Reading Horizontal therefore does not prove that a layout stored it.
                return LayoutOrientation.Horizontal;
            }
            // Stores the value on Auto, Manual or Split layouts; for Flow it is ignored.
            set
            {
                EnsureInitLayout();
                switch (_layoutType)
                {
                    case LayoutType.Auto:
                        {
                            var autoLayout = Layout as AutoGridLayout;
                            if (autoLayout != null)
                            {
                                autoLayout.Orientation = value;
                            }
                        }
                        break;
                    case LayoutType.Manual:
                        {
                            var manLayout = Layout as ManualGridLayout;
                            if (manLayout != null)
                            {
                                manLayout.Orientation = value;
                            }
                        }
                        break;
                    case LayoutType.Split:
                        {
                            var splitLayout = Layout as SplitLayout;
                            if (splitLayout != null)
                            {
                                splitLayout.Orientation = value;
                            }
                        }
                        break;
                }
            }
        }
        #endregion

        #region Direction
        /// <summary>
        /// Gets or sets a value that indicates the direction that tiles flow in the layout.
        /// </summary>
        [C1Ignore]
        public FlowDirection Direction
        {
            // Only FlowLayout carries a direction; every other layout type falls through to the
            // fallback.
            get
            {
                EnsureInitLayout();
                // The type check comes before the cast, so a grid or split layout never reaches
                // the FlowLayout cast.
                if (_layoutType == LayoutType.Flow)
                {
                    var flowLayout = Layout as FlowLayout;
                    if (flowLayout != null)
                    {
                        return flowLayout.Direction;
                    }
                }

                // Returned for every non-Flow layout and when Layout is not a FlowLayout, so
                // LeftToRight here may be a fallback rather than a stored value.
                return FlowDirection.LeftToRight;
            }
            set
            {
                EnsureInitLayout();
                // Assignments are kept only while LayoutType is Flow; otherwise they are
                // discarded.
                if (_layoutType == LayoutType.Flow)
                {
                    var flowLayout = Layout as FlowLayout;
                    if (flowLayout != null)
                    {
                        // Stored on the current FlowLayout instance, which a later LayoutType
                        // assignment replaces.
                        flowLayout.Direction = value;
                    }
                }
            }
        }
        #endregion
        #endregion

        #region ** overrides

        #endregion

        #region ** methods

        #region ** createClientEvents

        /// <summary>
        /// Create client event.
        /// </summary>
        /// <returns>List of createClientEvents</returns>
        protected override List<ClientEvent> CreateClientEvents()
        {
            // Builds a new list instead of extending the base events. OnClientLayoutChanged is
            // part of this list.
            return new string[] {
                "OnClientFormatTile",
                "OnClientTileActivated",
                "OnClientTileSizeChanged",
                "OnClientLayoutChanged",
            }.Select(e => new ClientEvent(e)).ToList();
        }
        #endregion

        #endregion

        #region ** events
        #endregion
    }
}
