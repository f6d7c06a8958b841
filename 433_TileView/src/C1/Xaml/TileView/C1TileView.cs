/*
 * A templated items control that lays out its items as tiles and can show one of them maximized in
 * a separate border, with the rest minimized in a scroll viewer docked to one side.
 * OnApplyTemplate finds the template parts and places the border and scroll viewer in the grid
 * according to MinimizedItemsPosition. Each item gets a C1TileViewItem container, whose templates
 * are resolved by a fixed precedence and whose TiledState follows MaximizedIndex. The
 * MaximizedItem and MaximizedIndex callbacks keep those two properties in step, and each change
 * restates every generated container. Collection changes resynchronise the maximized item, shift
 * the dragged index and Ranking, and remeasure the panel. Scroll view changes are turned into a
 * first-visible tile index for the panel.
 */
namespace C1.Xaml.TileView
{
    using C1.Xaml;
    using System;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Linq.Expressions;
    using Windows.Foundation;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Automation.Peers;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Input;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Media.Animation;

    /// <summary>
    /// Represents a control that contains tile elements in a Windows Metro-style layout.
    /// </summary>
    [Windows.UI.Xaml.Markup.ContentProperty(Name = "Items")]
    public partial class C1TileView : C1ItemsControl
    {
        #region Fields

        /// <summary>
        /// Cached peer: once the factory has produced a peer, every later request returns that same
        /// instance.
        /// </summary>
        private AutomationPeer _peer;

        /// <summary>
        /// The index that was maximized just before MaximizedIndex returned to -1.
        /// OnPanelSizeChanged uses it to scroll the row that held that tile back into view after a
        /// restore. It stays -1 until the first restore.
        /// </summary>
        internal int oldMaxIndex = -1;
        /// <summary>
        /// Receives every add, remove and reset from OnItemsChanged, using the same starting
        /// indices and counts as the collection change.
        /// </summary>
        internal Ranking Ranking = new Ranking();
        /// <summary>
        /// Index of the item being dragged, or -1 when none. OnItemsChanged shifts it when items
        /// are inserted or removed ahead of it. It is cleared when that item itself is removed, and
        /// on reset and replace.
        /// </summary>
        internal int GrabbedIndex = -1;
        internal const float ScaleThreshold = 0.1f;
        /// <summary>
        /// Backing field for Panel. The property-change handlers check it for null because it can
        /// be unset when they run.
        /// </summary>
        private C1TileViewPanel _panel;
        /// <summary>
        /// The template parts below are fetched in OnAfterApplyTemplate and are null until then.
        /// For this reason OnMinimizedItemsPositionChanged calls ReArrangeLayout only once both the
        /// border and the scroll viewer exist.
        /// </summary>
        private ScrollViewer _scrollViewer;
        internal Border _maxItemBorder;
        internal RowDefinition _maxRowDefinition;
        internal RowDefinition _minRowDefinition;
        internal ColumnDefinition _maxColumnDefinition;
        internal ColumnDefinition _minColumnDefinition;
        /// <summary>
        /// The length available to the maximized tile along the docking axis. It is recomputed from
        /// DesiredSize minus Padding each time MinimizedItemsPosition changes.
        /// </summary>
        internal double _maxLength;

        /// <summary>
        /// Identifies the AnimationEasingFunction dependency property.
        /// </summary>
        public static readonly DependencyProperty AnimationEasingFunctionProperty =
            DependencyProperty.Register("AnimationEasingFunction", typeof(EasingFunctionBase), typeof(C1TileView),
                new PropertyMetadata(new QuadraticEase()));

        /// <summary>
        /// Set to true by UpdateTiledState just before the tile states are rewritten.
        /// </summary>
        internal bool ShouldAnimate = false;
        /// <summary>
        /// Set when a tile is maximized from the plain tiled layout, or when the maximized tile is
        /// restored. OnPanelSizeChanged clears it after adjusting the scroll offset once.
        /// </summary>
        internal bool needUpdateScrollView = false;
        internal Rect? GrabbedLastRect;

        #endregion Fields

        #region DepedencyProperties
        /// <summary>
        /// Identifies the ItemTemplateSelector dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateSelectorProperty =
            DependencyProperty.Register("ItemTemplateSelector", typeof(C1DataTemplateSelector), typeof(C1TileView),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies the ItemTemplateHeaderSelector dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateHeaderSelectorProperty =
            DependencyProperty.Register("ItemTemplateHeaderSelector", typeof(C1DataTemplateSelector), typeof(C1TileView),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies the ItemTemplateMaximizedSelector dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateMaximizedSelectorProperty =
            DependencyProperty.Register("ItemTemplateMaximizedSelector", typeof(C1DataTemplateSelector), typeof(C1TileView),
                new PropertyMetadata(null));

        /// <summary>
        /// Identifies the ItemTemplateMinimizedSelector dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateMinimizedSelectorProperty =
            DependencyProperty.Register("ItemTemplateMinimizedSelector", typeof(C1DataTemplateSelector), typeof(C1TileView),
                new PropertyMetadata(null));

        /// <summary>
        /// Becomes true in OnApplyTemplate once the base template has been applied.
        /// </summary>
        internal bool _isLoaded;

        /// <summary>
        /// Identifies the MaximizedItem dependency property.
        /// </summary>
        public static readonly DependencyProperty MaximizedItemProperty =
            DependencyProperty.Register("MaximizedItem", typeof(object), typeof(C1TileView),
                new PropertyMetadata(null, new PropertyChangedCallback(OnMaximizedItemPropertyChanged)));

        /// <summary>
        /// Identifies the MaximizedIndex dependency property.
        /// </summary>
        public static readonly DependencyProperty MaximizedIndexProperty =
            DependencyProperty.Register("MaximizedIndex", typeof(int), typeof(C1TileView),
                new PropertyMetadata(-1, new PropertyChangedCallback(OnMaximizedIndexPropertyChanged)));

        /// <summary>
        /// Identifies the ItemBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemBackgroundProperty =
            DependencyProperty.Register("ItemBackground", typeof(Brush), typeof(C1TileView),
                null);

        /// <summary>
        /// Identifies the ItemForeground dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemForegroundProperty =
            DependencyProperty.Register("ItemForeground", typeof(Brush), typeof(C1TileView),
                null);

        /// <summary>
        /// Identifies the HeaderBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyProperty.Register("HeaderBackground", typeof(Brush), typeof(C1TileView),
                null);

        /// <summary>
        /// Identifies the HeaderForeground dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty =
            DependencyProperty.Register("HeaderForeground", typeof(Brush), typeof(C1TileView),
                null);

        /// <summary>
        /// Identifies the ScrollBarVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollBarVisibilityProperty =
            DependencyProperty.Register("ScrollBarVisibility", typeof(ScrollBarVisibility), typeof(C1TileView),
                new PropertyMetadata(ScrollBarVisibility.Auto, new PropertyChangedCallback(OnScrollBarVisibilityPropertyChanged)));

        /// <summary>
        /// Identifies the MinimizedItemsPosition dependency property.
        /// </summary>
        public static readonly DependencyProperty MinimizedItemsPositionProperty =
            DependencyProperty.Register("MinimizedItemsPosition", typeof(Dock), typeof(C1TileView),
                new PropertyMetadata(Dock.Right, new PropertyChangedCallback(OnMinimizedItemsPositionPropertyChanged)));

        /// <summary>
        /// Identifies the ScrollBarStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollBarStyleProperty =
            DependencyProperty.Register("ScrollBarStyle", typeof(Style), typeof(C1TileView),
                new PropertyMetadata(null, new PropertyChangedCallback(OnScrollBarStylePropertyChanged)));

        /// <summary>
        /// Identifies the AnimationDuration dependency property.
        /// </summary>
        public static readonly DependencyProperty AnimationDurationProperty =
            DependencyProperty.Register("AnimationDuration", typeof(TimeSpan), typeof(C1TileView),
                new PropertyMetadata(TimeSpan.FromSeconds(1.0 / 3.0)));

        /// <summary>
        /// Identifies the Columns dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register("Columns", typeof(int), typeof(C1TileView),
                new PropertyMetadata(0, new PropertyChangedCallback(OnColumnsPropertyChanged)));

        /// <summary>
        /// Identifies the Rows dependency property.
        /// </summary>
        public static readonly DependencyProperty RowsProperty =
            DependencyProperty.Register("Rows", typeof(int), typeof(C1TileView),
                new PropertyMetadata(0, new PropertyChangedCallback(OnRowsPropertyChanged)));

        /// <summary>
        /// Identifies the ItemTemplateMaximized dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateMaximizedProperty =
            DependencyProperty.Register("ItemTemplateMaximized", typeof(DataTemplate), typeof(C1TileView),
                null);

        /// <summary>
        /// Identifies the ItemTemplateMinimized dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateMinimizedProperty =
            DependencyProperty.Register("ItemTemplateMinimized", typeof(DataTemplate), typeof(C1TileView),
                null);

        /// <summary>
        /// Identifies the ItemTemplateHeader dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateHeaderProperty =
            DependencyProperty.Register("ItemTemplateHeader", typeof(DataTemplate), typeof(C1TileView),
                null);

        /// <summary>
        /// Identifies the CanUserReorder dependency property.
        /// </summary>
        public static readonly DependencyProperty CanUserReorderProperty =
            DependencyProperty.Register("CanUserReorder", typeof(bool), typeof(C1TileView),
                new PropertyMetadata(true));

        /// <summary>
        /// Identifies the UpdateSourceCollection dependency property.
        /// </summary>
        public static readonly DependencyProperty UpdateSourceCollectionProperty =
            DependencyProperty.Register("UpdateSourceCollection", typeof(bool), typeof(C1TileView),
                new PropertyMetadata(true));

        /// <summary>
        /// Identifies the MouseOverBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1TileView),
                null);

        /// <summary>
        /// Identifies the PressedBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty =
            DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1TileView),
                null);

        /// <summary>
        /// Identifies the FocusBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty =
            DependencyProperty.Register("FocusBrush", typeof(Brush), typeof(C1TileView),
                null);

        #endregion DepedencyProperties

        #region AutomationSimpleViewMethods

        /// <summary>
        /// Called when the <see cref="AutomationPeer"/> for this control 
        /// is requested. 
        /// </summary>
        /// <returns>
        /// The <see cref="AutomationPeer"/> that exposes the <see cref="C1TileView"/> to automation.
        /// </returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // The factory is asked only while no peer is cached, so repeated requests do not build
            // new peers.
            if (this._peer == null)
            {
                this._peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1TileView));
            }

            // If the factory gives no peer, the base peer is returned, and nothing is cached, so
            // the next request tries the factory again.
            if (this._peer == null)
            {
                return base.OnCreateAutomationPeer();
            }

            return this._peer;
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new <see cref="C1TileView"/> object.
        /// </summary>
        public C1TileView()
        {
            // The default style is looked up under the C1TileView type key.
            DefaultStyleKey = typeof(C1TileView);
            this.SetCustomDefaultValues();
        }

        #endregion

        #region Implementations

        /// <summary>
        /// A plain accessor: assigning it does not remeasure anything or hook any events.
        /// </summary>
        internal C1TileViewPanel Panel
        {
            
            get { return _panel;}
            set { _panel = value; }
        }
        #endregion

        #region Global Implementations
        /// <summary>
        /// Occurs when the application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string s = string.Empty;
            
            base.OnApplyTemplate();
            // _isLoaded is raised only after the base call, so it reflects an applied template.
            _isLoaded = true;

            if (!string.IsNullOrEmpty(s))
            {
                _isLoaded = false;
                if (Template == null) return;
                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1TileView.\nDetails: {0}", s));
            }
            else
            {
                // Runs after base.OnApplyTemplate so that GetTemplateChild searches the newly
                // applied template.
                OnAfterApplyTemplate();
            }
        }

        private void OnAfterApplyTemplate()
        {
            // Each part is fetched with a direct cast. A part of another type throws
            // InvalidCastException, while a missing part gives null.
            _scrollViewer = (ScrollViewer)GetTemplateChild("ScrollViewer");
            _maxItemBorder = (Border)GetTemplateChild("MaximizedItemBorder");
            _maxRowDefinition = (RowDefinition)GetTemplateChild("MaxRow");
            _minRowDefinition = (RowDefinition)GetTemplateChild("MinRow");
            _maxColumnDefinition = (ColumnDefinition)GetTemplateChild("MaxCol");
            _minColumnDefinition = (ColumnDefinition)GetTemplateChild("MinCol");

            // The parts are positioned before the handlers are attached, so the first layout pass
            // already uses the current dock side.
            ReArrangeLayout();

            // A size change remeasures the panel, and a view change maps the scroll offset to a
            // tile index.
            _scrollViewer.SizeChanged += _scrollViewer_SizeChanged;
            _scrollViewer.ViewChanged += sw_ViewChanged;
            // FontFamily is copied only to containers that exist at this point;
            // TileViewItemFromIndex returns null for items whose container has not been generated.
            for (int i = 0; i < Items.Count; i++)
            {
                C1TileViewItem tileViewItem = TileViewItemFromIndex(i);
                if (tileViewItem != null)
                    tileViewItem.FontFamily = FontFamily;
            }
        }

        private void _scrollViewer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Size changes can arrive before a panel has been assigned, hence the null check.
            if(Panel != null)
                Panel.InvalidateMeasure();
        }

        internal ScrollViewer ScrollViewer
        {
            get { return _scrollViewer; }
        }
        internal Border MaxItemBorder
        {
            get { return _maxItemBorder; }
        }
        internal RowDefinition MaxRowDefinition
        {
            get { return _maxRowDefinition; }
        }

        internal double MaxItemLength { get; set; }

        /// <summary>
        /// Converts the scroll position into the index of the first tile in view and passes it to
        /// the panel through SetOffset. While a tile is maximized, a finished scroll that stops
        /// between tiles is first moved back to the start of the tile it is in.
        /// </summary>
        void sw_ViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
        {
            Orientation orientation = Panel.GetOrientation();
            // With fewer than two items there is no other tile to scroll to.
            if (Items.Count < 2)
                return;

            // In the plain tiled layout the panel is remeasured on every view change; with a
            // maximized tile it is not.
            if (MaximizedItem == null)
                Panel.InvalidateMeasure();

            double viewport;
            double nbr;
            double max;
            // When the panel orientation is Horizontal, the tiles scroll on the vertical axis;
            // otherwise they scroll on the horizontal axis.
            if (orientation == Orientation.Horizontal)
            {
                viewport = ScrollViewer.ViewportHeight;
                nbr = ScrollViewer.VerticalOffset;
                max = ScrollViewer.ExtentHeight;
            }
            else
            {
                viewport = ScrollViewer.ViewportWidth;
                nbr = ScrollViewer.HorizontalOffset;
                max = ScrollViewer.ExtentWidth;
            }
            int itemsCount = Items.Count;
            // The maximized tile is shown in its own border, so it is left out of the scrolled
            // strip.
            if (MaximizedItem != null) itemsCount -= 1;
            // The extent is split evenly per tile. For example, an extent of 1000 with 5 items,
            // one of them maximized, gives 1000 / 4 = 250 per tile.
            double length = max / (double)itemsCount;
            // Floor picks the tile containing the offset: an offset of 600 with a length of 250
            // gives index 2. When the viewport is zero, the index stays 0.
            int index = (viewport != 0 ? (int)Math.Floor((double)(nbr / (double)length)) : 0);

            if (MaximizedItem != null)
            {
                // The start of that tile, for example 2 * 250 = 500.
                double pos = index * length;
                // No snap is requested while IsIntermediate reports that the view is still moving.
                // It is requested only once the offset has settled away from a tile start, for
                // example at 600 against 500.
                if (!e.IsIntermediate && nbr != pos)
                {
                    if (orientation == Orientation.Horizontal)
                        ScrollViewer.ChangeView(null, (double?)pos, null, true);
                    else
                        ScrollViewer.ChangeView((double?)pos, null, null, true);
                    // After requesting the snap, this event does not update the panel offset.
                    return;
                }
            }
            // The panel receives the tile index, not the pixel offset.
            Panel.SetOffset(index);
        }

        /// <summary>
        /// A one-time scroll adjustment after a maximize or restore, gated by needUpdateScrollView.
        /// After a maximize it scrolls to the maximized index. After a restore it scrolls to the
        /// row that held the previously maximized tile.
        /// </summary>
        private void OnPanelSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ScrollViewer != null && needUpdateScrollView)
            {
                needUpdateScrollView = false;
                double height;
                // The same axis rule as in sw_ViewChanged applies: Horizontal orientation scrolls
                // vertically.
                Orientation orientation = Panel.GetOrientation();
                if (orientation == Orientation.Horizontal)
                    height = ScrollViewer.ExtentHeight;
                else
                    height = ScrollViewer.ExtentWidth;
                int itemsCount = Items.Count;
                if (MaximizedItem != null)
                {
                    itemsCount -= 1;
                    // Example: an extent of 900 with 4 items, one maximized, gives 3 slots of 300,
                    // so a MaximizedIndex of 2 scrolls to 600. If only the maximized item exists,
                    // the length is 0 and the offset is 0.
                    double len = itemsCount > 0 ? height / (double)itemsCount : 0;
                    if (orientation == Orientation.Horizontal)
                        ScrollViewer.ChangeView(null, (double?)(MaximizedIndex * len), null, true);
                    else
                        ScrollViewer.ChangeView((double?)(MaximizedIndex * len), null, null, true);
                }
                else if (oldMaxIndex != -1 && Columns > 0 && itemsCount > 0)
                {
                    // A partial last row counts as a row. With 7 items and 3 columns, this
                    // counts 3 rows.
                    int rowsCount = (itemsCount + Columns - 1) / Columns;
                    // Example: with an extent of 900 and 3 rows, each row is 300 long.
                    double len = height / (double)rowsCount;
                    // oldMaxIndex / Columns is integer division and gives the row. For example,
                    // index 7 with 3 columns is row 2, which scrolls to 600.
                    if (orientation == Orientation.Horizontal)
                        ScrollViewer.ChangeView(null, (double?)((oldMaxIndex / Columns) * len), null, true);
                    else
                        ScrollViewer.ChangeView((double?)((oldMaxIndex / Columns) * len), null, null, true);
                }
            }
        }

        /// <summary>
        /// Places the maximized border and the scroll viewer side by side for Left and Right, or
        /// stacked for Top and Bottom, and sizes the two tracks. The track holding the minimized
        /// strip's counterpart is set to Auto and the other to Star, depending on the side. The
        /// track definitions on the unused axis are left as they are, because both parts span that
        /// whole axis. Any other Dock value changes nothing.
        /// </summary>
        private void ReArrangeLayout()
        {
            switch (MinimizedItemsPosition)
            {
                case Dock.Right:
                    // Right: the maximized border takes column 0 and the minimized strip takes
                    // column 1, and both span the two rows.
                    Grid.SetColumn(_maxItemBorder, 0);
                    Grid.SetColumn(_scrollViewer, 1);
                    Grid.SetRow(_maxItemBorder, 0);
                    Grid.SetRow(_scrollViewer, 0);
                    Grid.SetRowSpan(_scrollViewer, 2);
                    Grid.SetRowSpan(_maxItemBorder, 2);
                    Grid.SetColumnSpan(_maxItemBorder, 1);
                    Grid.SetColumnSpan(_scrollViewer, 1);
                    // The MaxCol track sizes to its content, while the MinCol star track takes the
                    // remaining width.
                    _maxColumnDefinition.Width = new GridLength(20, GridUnitType.Auto);
                    _minColumnDefinition.Width = new GridLength(20, GridUnitType.Star);
                    break;
                case Dock.Left:
                    // Left: the strip moves to column 0 and the maximized border to column 1, and
                    // the Star and Auto tracks are swapped relative to Right.
                    Grid.SetColumn(_scrollViewer, 0);
                    Grid.SetColumn(_maxItemBorder, 1);
                    Grid.SetRow(_maxItemBorder, 0);
                    Grid.SetRow(_scrollViewer, 0);
                    Grid.SetRowSpan(_maxItemBorder, 2);
                    Grid.SetRowSpan(_scrollViewer, 2);
                    Grid.SetColumnSpan(_maxItemBorder, 1);
                    Grid.SetColumnSpan(_scrollViewer, 1);
                    _maxColumnDefinition.Width = new GridLength(20, GridUnitType.Star);
                    _minColumnDefinition.Width = new GridLength(20, GridUnitType.Auto);
                    break;
                case Dock.Top:
                    // Top: the strip takes row 0 and the maximized border row 1, and both span the
                    // two columns.
                    Grid.SetRow(_scrollViewer, 0);
                    Grid.SetRow(_maxItemBorder, 1);
                    Grid.SetColumn(_maxItemBorder, 0);
                    Grid.SetColumn(_scrollViewer, 0);
                    Grid.SetColumnSpan(_scrollViewer, 2);
                    Grid.SetColumnSpan(_maxItemBorder, 2);
                    Grid.SetRowSpan(_maxItemBorder, 1);
                    Grid.SetRowSpan(_scrollViewer, 1);
                    // The MaxRow track takes the remaining height and the MinRow track sizes to
                    // its content.
                    _maxRowDefinition.Height = new GridLength(20, GridUnitType.Star);
                    _minRowDefinition.Height = new GridLength(20, GridUnitType.Auto);
                    break;
                case Dock.Bottom:
                    // Bottom: the maximized border takes row 0 and the strip row 1, and the Auto
                    // and Star rows are swapped relative to Top.
                    Grid.SetRow(_maxItemBorder, 0);
                    Grid.SetRow(_scrollViewer, 1);
                    Grid.SetColumn(_maxItemBorder, 0);
                    Grid.SetColumn(_scrollViewer, 0);
                    Grid.SetColumnSpan(_maxItemBorder, 2);
                    Grid.SetColumnSpan(_scrollViewer, 2);
                    Grid.SetRowSpan(_maxItemBorder, 1);
                    Grid.SetRowSpan(_scrollViewer, 1);
                    _maxRowDefinition.Height = new GridLength(20, GridUnitType.Auto);
                    _minRowDefinition.Height = new GridLength(20, GridUnitType.Star);
                    break;
            }
        }

        #endregion End Global Implementations

        /// <summary>
        /// Invalidates the layout pass affecting the maximized element position.
        /// </summary>
        private void InvalidateMaximizedTilePosition()
        {
            // With no maximized tile there is nothing to reposition. Otherwise the visual parent
            // of the maximized container is remeasured, and that parent is assumed to be a Panel.
            if (MaximizedIndex < 0) return;

            ((Windows.UI.Xaml.Controls.Panel)
             VisualTreeHelper.GetParent(
                 (C1TileViewItem)ItemContainerGenerator.ContainerFromIndex(MaximizedIndex))).
                InvalidateMeasure();
        }

        /// <summary>
        /// Returns a Boolean value indicating whether the specified item is (or is eligible to be) its own container. 
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Items that are already C1TileViewItem objects are displayed directly; every other
            // item is wrapped in a new container.
            return item is C1TileViewItem;
        }

        /// <summary>
        /// Creates or identifies the element that is used to display the given item.
        /// </summary>
        /// <returns>The element that is used to display the given item.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Each wrapped data item gets a fresh C1TileViewItem.
            return new C1TileViewItem();
        }

        /// <summary>
        /// Resolves the content template by precedence, where each later non-null source overrides
        /// the earlier ones. The order is: the control's selector, then the control's ItemTemplate,
        /// then, for self-contained items only, the item's own selector, then the item's own
        /// ContentTemplate. It returns null if none of them yields a template.
        /// </summary>
        private DataTemplate GetItemDataTemplate(C1TileViewItem tileViewItem, object item)
        {
            // For an item that is its own container, the selectors receive its Header; for a data
            // item, they receive the item itself.
            object itemContent = (tileViewItem == item) ? tileViewItem.Header : item;
            DataTemplate itemTemplate = null;

            if (ItemTemplateSelector != null)
            {
                itemTemplate = ItemTemplateSelector.SelectTemplate(itemContent, tileViewItem);
            }

            // A set ItemTemplate replaces whatever the selector returned.
            if (ItemTemplate != null)
            {
                itemTemplate = ItemTemplate;
            }

            // Per-item template settings count only when the item is its own container.
            if (tileViewItem == item)
            {
                if (tileViewItem.ContentTemplateSelector != null)
                {
                    itemTemplate = tileViewItem.ContentTemplateSelector.SelectTemplate(itemContent, tileViewItem);
                }

                if (tileViewItem.ContentTemplate != null)
                {
                    itemTemplate = tileViewItem.ContentTemplate;
                }
            }

            return itemTemplate;
        }

        /// <summary>
        /// Uses the same four-step precedence as GetItemDataTemplate, but for the header. The
        /// sources are ItemTemplateHeaderSelector, ItemTemplateHeader, the item's
        /// HeaderTemplateSelector and the item's HeaderTemplate, and a self-contained item passes
        /// its Content to the selectors.
        /// </summary>
        private DataTemplate GetItemHeaderDataTemplate(C1TileViewItem tileViewItem, object item)
        {
            object itemContent = (tileViewItem == item) ? tileViewItem.Content : item;
            DataTemplate itemTemplate = null;

            if (ItemTemplateHeaderSelector != null)
            {
                itemTemplate = ItemTemplateHeaderSelector.SelectTemplate(itemContent, tileViewItem);
            }

            if (ItemTemplateHeader != null)
            {
                itemTemplate = ItemTemplateHeader;
            }

            if (tileViewItem == item)
            {
                if (tileViewItem.HeaderTemplateSelector != null)
                {
                    itemTemplate = tileViewItem.HeaderTemplateSelector.SelectTemplate(itemContent, tileViewItem);
                }

                if (tileViewItem.HeaderTemplate != null)
                {
                    itemTemplate = tileViewItem.HeaderTemplate;
                }
            }

            return itemTemplate;
        }

        /// <summary>
        /// The same precedence again, for the maximized view. It draws on
        /// ItemTemplateMaximizedSelector, ItemTemplateMaximized, and the item's
        /// ContentTemplateMaximizedSelector and ContentTemplateMaximized.
        /// </summary>
        private DataTemplate GetMaximizedItemDataTemplate(C1TileViewItem tileViewItem, object item)
        {
            object itemContent = (tileViewItem == item) ? tileViewItem.Content : item;
            DataTemplate itemTemplate = null;

            if (ItemTemplateMaximizedSelector != null)
            {
                itemTemplate = ItemTemplateMaximizedSelector.SelectTemplate(itemContent, tileViewItem);
            }

            if (ItemTemplateMaximized != null)
            {
                itemTemplate = ItemTemplateMaximized;
            }

            if (tileViewItem == item)
            {
                if (tileViewItem.ContentTemplateMaximizedSelector != null)
                {
                    itemTemplate = tileViewItem.ContentTemplateMaximizedSelector.SelectTemplate(itemContent, tileViewItem);
                }

                if (tileViewItem.ContentTemplateMaximized != null)
                {
                    itemTemplate = tileViewItem.ContentTemplateMaximized;
                }
            }

            return itemTemplate;
        }

        /// <summary>
        /// The same precedence for the minimized view. It draws on ItemTemplateMinimizedSelector,
        /// ItemTemplateMinimized, and the item's ContentTemplateMinimizedSelector and
        /// ContentTemplateMinimized.
        /// </summary>
        private DataTemplate GetMinimizedItemDataTemplate(C1TileViewItem tileViewItem, object item)
        {
            object itemContent = (tileViewItem == item) ? tileViewItem.Content : item;
            DataTemplate itemTemplate = null;

            if (ItemTemplateMinimizedSelector != null)
            {
                itemTemplate = ItemTemplateMinimizedSelector.SelectTemplate(itemContent, tileViewItem);
            }

            if (ItemTemplateMinimized != null)
            {
                itemTemplate = ItemTemplateMinimized;
            }

            if (tileViewItem == item)
            {
                if (tileViewItem.ContentTemplateMinimizedSelector != null)
                {
                    itemTemplate = tileViewItem.ContentTemplateMinimizedSelector.SelectTemplate(itemContent, tileViewItem);
                }

                if (tileViewItem.ContentTemplateMinimized != null)
                {
                    itemTemplate = tileViewItem.ContentTemplateMinimized;
                }
            }

            return itemTemplate;
        }

        /// <summary>
        /// Prepares a given container to display a specified item.
        /// </summary>
        /// <param name="element">Container of the specified item.</param>
        /// <param name="item">Specified item.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            // The base preparation runs first, and the tile-specific setup is layered on top of
            // it.
            base.PrepareContainerForItemOverride(element, item);
            C1TileViewItem tileViewItem = (C1TileViewItem)element;
            // The container is marked prepared, linked back to this control, and cleared of any
            // final rectangle kept from a previous item.
            tileViewItem.isPrepared = true;
            tileViewItem.TileView = this;
            tileViewItem.LastFinalRect = null;
            // Only wrapped data items are filled in here. A self-contained C1TileViewItem keeps
            // its own content, header, templates and TiledState.
            if (item != tileViewItem)
            {
                // The same data object feeds both the maximized and the minimized content.
                tileViewItem.ContentMaximized = item;
                tileViewItem.ContentMinimized = item;

                // A data object that is not a FrameworkElement also becomes the header; a
                // FrameworkElement item is not reused as the header.
                if (!(item is FrameworkElement))
                {
                    tileViewItem.Header = item;
                }

                // Each of the four templates is resolved separately through its own precedence
                // chain.
                tileViewItem.ContentTemplate = GetItemDataTemplate(tileViewItem, item);
                tileViewItem.HeaderTemplate = GetItemHeaderDataTemplate(tileViewItem, item);
                tileViewItem.ContentTemplateMaximized = GetMaximizedItemDataTemplate(tileViewItem, item);
                tileViewItem.ContentTemplateMinimized = GetMinimizedItemDataTemplate(tileViewItem, item);

                // With MaximizedIndex at -1 every tile is Tiled. Otherwise exactly the matching
                // index is Maximized and all others are Minimized.
                if (MaximizedIndex == -1)
                {
                    tileViewItem.TiledState = TiledState.Tiled;
                }
                else
                {
                    // Items.IndexOf gives the first position of the item, so a repeated item takes
                    // the state of its first occurrence.
                    if (MaximizedIndex == Items.IndexOf(item))
                    {
                        tileViewItem.TiledState = TiledState.Maximized;
                    }
                    else
                    {
                        tileViewItem.TiledState = TiledState.Minimized;
                    }
                }
            }

            // The presenter is refreshed only after the content, templates and state have been
            // set.
            tileViewItem.UpdatePresenter();

            #region ItemStyling
            // The styling properties of each container are tied to the matching properties of this
            // control, including BorderBrush and BorderThickness.
            tileViewItem.SetBinding(C1TileViewItem.BackgroundProperty, this, m => m.ItemBackground);
            tileViewItem.SetBinding(C1TileViewItem.ForegroundProperty, this, m => m.ItemForeground);
            tileViewItem.SetBinding(C1TileViewItem.BorderBrushProperty, this, m => m.BorderBrush);
            tileViewItem.SetBinding(C1TileViewItem.BorderThicknessProperty, this, m => (object)m.BorderThickness);

            tileViewItem.SetBinding(C1TileViewItem.HeaderBackgroundProperty, this, m => m.HeaderBackground);
            tileViewItem.SetBinding(C1TileViewItem.HeaderForegroundProperty, this, m => m.HeaderForeground);

            tileViewItem.SetBinding(C1TileViewItem.MouseOverBrushProperty, this, m => m.MouseOverBrush);
            tileViewItem.SetBinding(C1TileViewItem.PressedBrushProperty, this, m => m.PressedBrush);
            tileViewItem.SetBinding(C1TileViewItem.FocusBrushProperty, this, m => m.FocusBrush);
            #endregion

            // Called last, once the container is fully prepared.
            tileViewItem.TryReCaptureMouse();
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            // Drops the prepared flag and the back-reference to this control when the container is
            // released.
            base.ClearContainerForItemOverride(element, item);
            C1TileViewItem tileViewItem = (C1TileViewItem)element;
            tileViewItem.isPrepared = false;
            tileViewItem.TileView = null;
        }

        /// <summary>
        /// Gets or sets the easing function used by the tile animations.
        /// </summary>
        public EasingFunctionBase AnimationEasingFunction
        {
            // The default is a QuadraticEase, created once in the property metadata.
            get { return (EasingFunctionBase)this.GetValue(AnimationEasingFunctionProperty); }
            set { this.SetValue(AnimationEasingFunctionProperty, value); }
        }

        #region Events Callbacks

        /// <summary>
        /// The single ScrollBarVisibility value is applied to both scroll bars, and then the panel
        /// is remeasured.
        /// </summary>
        private void OnScrollBarVisibilityChanged(ScrollBarVisibility oldValue)
        {
            if (ScrollViewer != null)
            {
                ScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility;
                ScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility;
            }
            if (Panel != null) Panel.InvalidateMeasure();
        }

        private void OnMinimizedItemsPositionChanged(Dock oldValue)
        {
            // Example: with a horizontal dock orientation, a DesiredSize width of 800 and a
            // padding of 10 on the left and right, _maxLength becomes 780.
            if (MinimizedItemsPosition.GetOrientation() == Orientation.Horizontal)
                _maxLength = DesiredSize.Width - Padding.Left - Padding.Right;
            else
                _maxLength = DesiredSize.Height - Padding.Top - Padding.Bottom;

            // Before the template is applied the parts are null, so only the length is updated and
            // the layout is arranged later by OnAfterApplyTemplate.
            if (_maxItemBorder != null && ScrollViewer != null)
            {
                ReArrangeLayout();
            }

            if (Panel != null) Panel.InvalidateMeasure();
        }

        private void OnScrollBarStyleChanged(Style oldValue)
        {
            if (Panel != null) Panel.InvalidateMeasure();
        }

        /// <summary>
        /// A change of Columns or Rows only remeasures the panel; the panel reads the new values
        /// itself.
        /// </summary>
        private void OnColumnsChanged(int oldValue)
        {
            if (Panel != null) Panel.InvalidateMeasure();
        }

        private void OnRowsChanged(int oldValue)
        {
            if (Panel != null) Panel.InvalidateMeasure();
        }

        /// <summary>
        /// Rewrites the TiledState of every generated container from MaximizedIndex: all are Tiled
        /// when it is -1, otherwise the one at that index is Maximized and the rest are Minimized.
        /// Items without a generated container are skipped.
        /// </summary>
        void UpdateTiledState()
        {
            ShouldAnimate = true;
            for (int i = 0; i < Items.Count; i++)
            {
                C1TileViewItem tileViewItem = TileViewItemFromIndex(i);
                if (tileViewItem != null)
                {
                    if (MaximizedIndex == -1)
                        tileViewItem.TiledState = TiledState.Tiled;
                    else if (MaximizedIndex == i)
                        tileViewItem.TiledState = TiledState.Maximized;
                    else
                        tileViewItem.TiledState = TiledState.Minimized;
                }
            }
        }

        /// <summary>
        /// Setting MaximizedItem to an item sets MaximizedIndex to its position, or to -1 if it is
        /// not in Items. That re-enters OnMaximizedIndexChanged, which writes back the same item,
        /// and since the value is unchanged no further callback follows. As a result,
        /// MaximizedIndexChanged fires before MaximizedItemChanged, and UpdateTiledState runs
        /// twice.
        /// </summary>
        private void OnMaximizedItemChanged(object oldValue)
        {
            MaximizedIndex = Items.IndexOf(MaximizedItem);
            UpdateTiledState();
            // The one-time scroll adjustment is requested only when moving between no maximized
            // tile and some maximized tile, not when switching from one maximized tile to another.
            if(oldValue == null || MaximizedItem == null)
            needUpdateScrollView = true;
        }

        private void OnMaximizedIndexChanged(int oldValue)
        {
            // An index inside the range selects its item. Any other negative value, or an index
            // past the end, leaves MaximizedItem unchanged.
            if (Items.Count > MaximizedIndex && MaximizedIndex >= 0)
                MaximizedItem = Items[MaximizedIndex];
            // Setting the index to -1 clears MaximizedItem, which then re-enters
            // OnMaximizedItemChanged with the index already at -1.
            if (MaximizedIndex == -1) MaximizedItem = null;

            //Exctrating the old maximized index
            if (MaximizedIndex == -1 && oldValue >= 0) oldMaxIndex = oldValue;

            UpdateTiledState();
        }
        #endregion Events Callbacks

        /// <summary>
        /// Finds a given template element by name.
        /// </summary>
        /// <param name="name">Name of the specified template element.</param>
        /// <returns>The template element having the specified name.</returns>
        public object FindName(string name)
        {
            // The name is looked up in the panel's scope. It returns null while no panel is
            // assigned.
            if (Panel != null)
                return Panel.FindName(name);
            return null;
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);

            // The maximized state is resynchronised after every change: a remembered MaximizedItem
            // gives its new index, or -1 if it was removed. Otherwise, a valid MaximizedIndex
            // picks its item.
            if (MaximizedItem != null)
            {
                MaximizedIndex = Items.IndexOf(MaximizedItem);
            }
            else if (MaximizedItem == null && MaximizedIndex < Items.Count && MaximizedIndex >= 0)
            {
                MaximizedItem = Items[MaximizedIndex];
            }

            // A self-contained item whose TiledState is Maximized overrides both properties. If
            // several items are Maximized, the last one in order wins.
            for (int i = 0; i < Items.Count; i++)
            {
                C1TileViewItem tileViewItem = Items[i] as C1TileViewItem;
                if (tileViewItem != null && tileViewItem.TiledState == TiledState.Maximized)
                {
                    MaximizedIndex = i;
                }
            }

            // With no maximized tile, all self-contained items are reset to Tiled.
            if (MaximizedIndex == -1)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    C1TileViewItem tileViewItem = Items[i] as C1TileViewItem;
                    if (tileViewItem != null)
                    {
                        tileViewItem.TiledState = TiledState.Tiled;
                    }
                }
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                {
                    // Inserting at or before the dragged index shifts it by the number of items
                    // inserted. For example, dragged index 4 with 2 items inserted at 3 becomes 6.
                    if (GrabbedIndex != -1 && e.NewStartingIndex <= GrabbedIndex) GrabbedIndex += e.NewItems.Count;
                    Ranking.OnAdded(e.NewStartingIndex, e.NewItems.Count, Items.Count);
                }
                break;

                case NotifyCollectionChangedAction.Remove:
                {
                    // Example: removing 2 items at 3 covers indices 3 and 4, so a dragged index of
                    // 4 becomes -1. Removing 2 items at 1 moves it to 2 instead.
                    if (GrabbedIndex != -1 && e.OldStartingIndex <= GrabbedIndex)
                    {
                        if (GrabbedIndex < e.OldStartingIndex + e.OldItems.Count)
                            GrabbedIndex = -1;
                        else
                            GrabbedIndex -= e.OldItems.Count;
                    }
                    Ranking.OnRemoved(e.OldStartingIndex, e.OldItems.Count);
                    // Finds the first panel child, starting from the second one, that is no longer
                    // the container of any current item. It then removes as many children as were
                    // removed from the collection, starting there.
                    if (Panel != null)
                    {
                        for (int k = 1; k < Panel.Children.Count; k++)
                        {
                            bool shouldBreak = false;
                            for (int i = 0; i < Items.Count; i++)
                            {
                                if (
                                    (C1TileViewItem)ItemContainerGenerator.ContainerFromIndex(i) ==
                                    (C1TileViewItem)Panel.Children[k])
                                {
                                    shouldBreak = true;
                                    break;
                                }
                            }
                            if (!shouldBreak)
                            {
                                Panel.RemoveInternalChildRange(k, e.OldItems.Count);
                                break;
                            }
                        }
                    }
                }
                break;

                case NotifyCollectionChangedAction.Reset:
                {
                    // After a reset or replace, the dragged index no longer refers to a known
                    // item, so it is cleared.
                    GrabbedIndex = -1;
                    Ranking.OnReset(Items.Count);
                }
                break;

                case NotifyCollectionChangedAction.Replace:
                {
                    GrabbedIndex = -1;
                }
                break;
            }

            if (MaxItemBorder != null)
            {
                // With no items left, the maximized border collapses to zero size and lets go of
                // any tile it was still hosting.
                if (Items.Count == 0)
                {
                    MaxItemBorder.Width = MaxItemBorder.Height = 0;
                    if (MaxItemBorder.Child != null && MaxItemBorder.Child is C1TileViewItem) MaxItemBorder.Child = null;
                }
            }

            // The container states are restated and the panel is remeasured after every kind of
            // change, including Move.
            UpdateTiledState();

            if (Panel != null) Panel.InvalidateMeasure();
        }

        /// <summary>
        /// A self-contained item is returned as is; otherwise the generator is asked, which gives
        /// null when no container has been generated for the item.
        /// </summary>
        internal C1TileViewItem TileViewItemFromItem(object item)
        {
            C1TileViewItem tileViewItem = item as C1TileViewItem;
            if (tileViewItem != null)
            {
                return tileViewItem;
            }

            return (C1TileViewItem)ItemContainerGenerator.ContainerFromItem(item);
        }

        /// <summary>
        /// Items[index] must be a valid index. Data items whose container is not generated give
        /// null.
        /// </summary>
        internal C1TileViewItem TileViewItemFromIndex(int index)
        {
            C1TileViewItem tileViewItem = Items[index] as C1TileViewItem;
            if (tileViewItem != null)
            {
                return tileViewItem;
            }

            return (C1TileViewItem)ItemContainerGenerator.ContainerFromIndex(index);
        }

        /// <summary>
        /// Returns -1 for null. Self-contained items are found directly in Items, and other
        /// containers are resolved through the generator.
        /// </summary>
        internal int IndexFromTileViewItem(C1TileViewItem item)
        {
            if (item == null)
                return -1;

            int index = Items.IndexOf(item);
            if (index != -1)
            {
                return index;
            }

            return ItemContainerGenerator.IndexFromContainer(item);
        }

        /// <summary>
        /// Gets or sets the template selector applied to the content of the items.
        /// </summary>
        public C1DataTemplateSelector ItemTemplateSelector
        {
            get { return (C1DataTemplateSelector)GetValue(ItemTemplateSelectorProperty); }
            set { SetValue(ItemTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template selector applied to the header of the items.
        /// </summary>
        public C1DataTemplateSelector ItemTemplateHeaderSelector
        {
            get { return (C1DataTemplateSelector)GetValue(ItemTemplateHeaderSelectorProperty); }
            set { SetValue(ItemTemplateHeaderSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template selector applied to maximized items.
        /// </summary>
        public C1DataTemplateSelector ItemTemplateMaximizedSelector
        {
            get { return (C1DataTemplateSelector)GetValue(ItemTemplateMaximizedSelectorProperty); }
            set { SetValue(ItemTemplateMaximizedSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template selector applied to minimized items.
        /// </summary>
        public C1DataTemplateSelector ItemTemplateMinimizedSelector
        {
            get { return (C1DataTemplateSelector)GetValue(ItemTemplateMinimizedSelectorProperty); }
            set { SetValue(ItemTemplateMinimizedSelectorProperty, value); }
        }
        /// <summary>
        /// Gets or sets the item that is currently maximized.
        /// </summary>
        public object MaximizedItem
        {
            get { return GetValue(MaximizedItemProperty); }
            set { SetValue(MaximizedItemProperty, value); }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="MaximizedItem"/> property changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<object>> MaximizedItemChanged;

        /// <summary>
        /// MaximizedItemChanged is raised only while this flag is true; the internal update in
        /// OnMaximizedItemChanged runs either way.
        /// </summary>
        private bool _throwMaximizedItemChanged = true;

        /// <summary>
        /// The internal resynchronisation runs before the public event, so handlers of
        /// MaximizedItemChanged already see the matching MaximizedIndex and tile states.
        /// </summary>
        private static void OnMaximizedItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TileView c = d as C1TileView;
            var content1 = e.OldValue;
            c.OnMaximizedItemChanged(content1);

            if (c.MaximizedItemChanged != null && c._throwMaximizedItemChanged)
            {
                c.MaximizedItemChanged(c, new PropertyChangedEventArgs<object>
                {
                    OldValue = (object)e.OldValue,
                    NewValue = (object)e.NewValue
                });
            }
        }

        /// <summary>
        /// Gets or sets the index of the element that is currently maximized.
        /// </summary>
        public int MaximizedIndex
        {
            get { return (int)GetValue(MaximizedIndexProperty); }
            set { SetValue(MaximizedIndexProperty, value); }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="MaximizedIndex"/> property changes.
        /// </summary>        
        public event EventHandler<PropertyChangedEventArgs<int>> MaximizedIndexChanged;

        /// <summary>
        /// Gates MaximizedIndexChanged in the same way that _throwMaximizedItemChanged gates
        /// MaximizedItemChanged.
        /// </summary>
        private bool _throwMaximizedIndexChanged = true;

        /// <summary>
        /// As with MaximizedItem, the internal update runs first, so handlers see MaximizedItem
        /// already changed to match.
        /// </summary>
        private static void OnMaximizedIndexPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TileView c = d as C1TileView;
            int content1 = (int)e.OldValue;
            c.OnMaximizedIndexChanged(content1);

            if (c.MaximizedIndexChanged != null && c._throwMaximizedIndexChanged)
            {
                c.MaximizedIndexChanged(c, new PropertyChangedEventArgs<int>
                {
                    OldValue = (int)e.OldValue,
                    NewValue = (int)e.NewValue
                });
            }
        }

        /// <summary>
        /// Gets or sets a Brush that fills non-maximized items.
        /// </summary>
        public Brush ItemBackground
        {
            get { return (Brush)GetValue(ItemBackgroundProperty); }
            set { SetValue(ItemBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground of all non-maximized items.
        /// </summary>
        public Brush ItemForeground
        {
            get { return (Brush)GetValue(ItemForegroundProperty); }
            set { SetValue(ItemForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the header background of all non-maximized items.
        /// </summary>
        public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the header foreground of all non-maximized items.
        /// </summary>
        public Brush HeaderForeground
        {
            get { return (Brush)GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the visibility of the ScrollViewer scroll bars.
        /// </summary>
        public ScrollBarVisibility ScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(ScrollBarVisibilityProperty); }
            set { SetValue(ScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Like the other static callbacks, it forwards the old value to the instance handler.
        /// </summary>
        private static void OnScrollBarVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TileView c = d as C1TileView;
            ScrollBarVisibility content = (ScrollBarVisibility)e.OldValue;
            c.OnScrollBarVisibilityChanged(content);
        }

        /// <summary>
        /// Gets or sets a value that indicates the position of the minimized items.
        /// </summary>
        public Dock MinimizedItemsPosition
        {
            get { return (Dock)GetValue(MinimizedItemsPositionProperty); }
            set { SetValue(MinimizedItemsPositionProperty, value); }
        }

        private static void OnMinimizedItemsPositionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TileView c = d as C1TileView;
            Dock content = (Dock)e.OldValue;
            c.OnMinimizedItemsPositionChanged(content);
        }

        /// <summary>
        /// Gets or sets the style applied to the ScrollViewer scroll bars.
        /// </summary>
        public Style ScrollBarStyle
        {
            get { return (Style)GetValue(ScrollBarStyleProperty); }
            set { SetValue(ScrollBarStyleProperty, value); }
        }

        private static void OnScrollBarStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TileView c = d as C1TileView;
            Style content = (Style)e.OldValue;
            c.OnScrollBarStyleChanged(content);
        }

        /// <summary>
        /// Gets or sets the duration of the tiles minimization/maximization transition effect.
        /// </summary>
        public TimeSpan AnimationDuration
        {
            get { return (TimeSpan)GetValue(AnimationDurationProperty); }
            set { SetValue(AnimationDurationProperty, value); }
        }

        /// <summary>
        /// Gets or sets the number of columns in the grid.
        /// </summary>
        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        private static void OnColumnsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TileView c = d as C1TileView;
            int content = (int)e.OldValue;
            c.OnColumnsChanged(content);
        }

        /// <summary>
        /// Gets or sets the number of rows in the grid.
        /// </summary>
        public int Rows
        {
            get { return (int)GetValue(RowsProperty); }
            set { SetValue(RowsProperty, value); }
        }

        private static void OnRowsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TileView c = d as C1TileView;
            int content = (int)e.OldValue;
            c.OnRowsChanged(content);
        }

        /// <summary>
        /// Gets or sets the DataTemplate applied to maximized items.
        /// </summary>
        public DataTemplate ItemTemplateMaximized
        {
            get { return (DataTemplate)GetValue(ItemTemplateMaximizedProperty); }
            set { SetValue(ItemTemplateMaximizedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the DataTemplate applied to minimized items.
        /// </summary>
        public DataTemplate ItemTemplateMinimized
        {
            get { return (DataTemplate)GetValue(ItemTemplateMinimizedProperty); }
            set { SetValue(ItemTemplateMinimizedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the DataTemplate applied to the header of the <see cref="C1TileViewItem"/>.
        /// </summary>
        public DataTemplate ItemTemplateHeader
        {
            get { return (DataTemplate)GetValue(ItemTemplateHeaderProperty); }
            set { SetValue(ItemTemplateHeaderProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether users can reorder the TileViewItems in the UI.
        /// </summary>
        public bool CanUserReorder
        {
            get { return (bool)GetValue(CanUserReorderProperty); }
            set { SetValue(CanUserReorderProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the source collection needs to be updated when reordering the TileViewItems.
        /// </summary>
        public bool UpdateSourceCollection
        {
            get { return (bool)GetValue(UpdateSourceCollectionProperty); }
            set { SetValue(UpdateSourceCollectionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used when the mouse is over the items.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush used when the items are in pressed state.
        /// </summary>
        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="FocusBrush"/> applied to the TileViewItem when it is the CurrentItem.
        /// </summary>
        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        /// <summary>
        /// Releases every pointer capture held by this control.
        /// </summary>
        private void ReleaseCapturesOnPointer(object sender, PointerRoutedEventArgs e)
        {
            ReleasePointerCaptures();
        }
    }
}
