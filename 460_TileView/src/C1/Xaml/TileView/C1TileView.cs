/*
 * Implements a tile view items control that arranges items as tiles in a panel, with at most one
 * tile shown maximized in a bordered area and the others minimized in a scroll viewer docked to
 * one side. Data items are wrapped in C1TileViewItem containers. Those containers get content,
 * header and per-state templates, a tiled state and brush bindings to this control. MaximizedItem
 * and MaximizedIndex are kept in step by their change handlers, and each change ends in
 * UpdateTiledState, which sets every generated container's state. Collection changes move that
 * pair, the grabbed index and the Ranking object in the same way. Layout and template settings
 * mostly end by invalidating the panel's measure.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using C1.Xaml;
using C1.Xaml.Collections.Generic;
using C1.Xaml.Resources;
using Windows.Devices.Input;
using Windows.Foundation;
using Windows.System;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.TileView
{
    [ContentProperty(Name = "Items")]
    /// <summary>
    /// Represents a control that displays a collection of panels in a Windows Store user interface, with one panel expanded at a time.
    /// </summary>
    public partial class C1TileView : C1ItemsControl
    {
        internal const float ScaleThreshold = 0.1f;
        /// <summary>
        /// Records the last maximized index when MaximizedIndex goes from a valid index to -1; it
        /// stays -1 until that first happens.
        /// </summary>
        internal int oldMaxIndex = -1;


        /// <summary>
        /// Identifies the AnimationEasingFunction dependency property.
        /// </summary>
        public static readonly DependencyProperty AnimationEasingFunctionProperty =
            DependencyProperty.Register("AnimationEasingFunction", typeof(EasingFunctionBase), typeof(C1TileView),
                new PropertyMetadata(new QuadraticEase()));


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
        /// Identifies the MaximizedItem dependency property.
        /// </summary>
        public static readonly DependencyProperty MaximizedItemProperty =
            DependencyProperty.Register("MaximizedItem", typeof(object), typeof(C1TileView),
                new PropertyMetadata(null, OnMaximizedItemPropertyChanged));

        /// <summary>
        /// Occurs after the value of the <see cref="MaximizedItem"/> property changed.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<object>> MaximizedItemChanged;

        /// <summary>
        /// Runs the instance handler before raising the event. OnMaximizedItemChanged assigns
        /// MaximizedIndex, so MaximizedIndexChanged fires first, nested inside this call, and
        /// MaximizedItemChanged subscribers then see an index already in step with the new item.
        /// </summary>
        private static void OnMaximizedItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The property is registered on C1TileView, so the sender is always this type here.
            C1TileView parent = d as C1TileView;
            object oldValue = (object)e.OldValue;
            parent.OnMaximizedItemChanged(oldValue);
            // The event is raised only while _throwMaximizedItemChanged is true and someone has
            // subscribed.
            if (parent.MaximizedItemChanged != null && parent._throwMaximizedItemChanged == true)
                parent.MaximizedItemChanged(parent,
                    new PropertyChangedEventArgs<object>
                    {
                        OldValue = (object)e.OldValue,
                        NewValue = (object)e.NewValue
                    });
        }


        /// <summary>
        /// Identifies the MaximizedIndex dependency property.
        /// </summary>
        public static readonly DependencyProperty MaximizedIndexProperty =
            DependencyProperty.Register("MaximizedIndex", typeof(int), typeof(C1TileView),
                new PropertyMetadata(-1, OnMaximizedIndexPropertyChanged));

        /// <summary>
        /// Occurs after the value of the <see cref="MaximizedIndex"/> property changed.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<int>> MaximizedIndexChanged;

        /// <summary>
        /// Runs OnMaximizedIndexChanged, which may assign MaximizedItem, before raising
        /// MaximizedIndexChanged. The event is gated by _throwMaximizedIndexChanged.
        /// </summary>
        private static void OnMaximizedIndexPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TileView parent = d as C1TileView;
            int oldValue = (int)e.OldValue;
            parent.OnMaximizedIndexChanged(oldValue);
            if (parent.MaximizedIndexChanged != null && parent._throwMaximizedIndexChanged == true)
                parent.MaximizedIndexChanged(parent,
                    new PropertyChangedEventArgs<int>
                    {
                        OldValue = (int)e.OldValue,
                        NewValue = (int)e.NewValue
                    });
        }


        /// <summary>
        /// Identifies the ItemBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemBackgroundProperty =
            DependencyProperty.Register("ItemBackground", typeof(Brush), typeof(C1TileView), null);

        /// <summary>
        /// Identifies the ItemForeground dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemForegroundProperty =
            DependencyProperty.Register("ItemForeground", typeof(Brush), typeof(C1TileView), null);

        /// <summary>
        /// Identifies the HeaderBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyProperty.Register("HeaderBackground", typeof(Brush), typeof(C1TileView), null);

        /// <summary>
        /// Identifies the HeaderForeground dependency property.
        /// </summary>
        public static readonly DependencyProperty HeaderForegroundProperty =
            DependencyProperty.Register("HeaderForeground", typeof(Brush), typeof(C1TileView), null);

        /// <summary>
        /// Identifies the ScrollBarVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollBarVisibilityProperty =
            DependencyProperty.Register("ScrollBarVisibility", typeof(ScrollBarVisibility), typeof(C1TileView),
                new PropertyMetadata(ScrollBarVisibility.Auto, OnScrollBarVisibilityPropertyChanged));

        /// <summary>
        /// Passes the change to OnScrollBarVisibilityChanged, which copies the value to both scroll
        /// bars of the template's ScrollViewer.
        /// </summary>
        private static void OnScrollBarVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TileView parent = d as C1TileView;
            ScrollBarVisibility oldValue = (ScrollBarVisibility)e.OldValue;
            parent.OnScrollBarVisibilityChanged(oldValue);
        }


        /// <summary>
        /// Identifies the MinimizedItemsPosition dependency property.
        /// </summary>
        public static readonly DependencyProperty MinimizedItemsPositionProperty =
            DependencyProperty.Register("MinimizedItemsPosition", typeof(Dock), typeof(C1TileView),
                new PropertyMetadata(Dock.Right, OnMinimizedItemsPositionPropertyChanged));

        /// <summary>
        /// Passes the change to OnMinimizedItemsPositionChanged, which recomputes _maxLength and
        /// re-docks the template parts.
        /// </summary>
        private static void OnMinimizedItemsPositionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TileView parent = d as C1TileView;
            Dock oldValue = (Dock)e.OldValue;
            parent.OnMinimizedItemsPositionChanged(oldValue);
        }


        /// <summary>
        /// Identifies the ScrollBarStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollBarStyleProperty =
            DependencyProperty.Register("ScrollBarStyle", typeof(Style), typeof(C1TileView),
                new PropertyMetadata(null, OnScrollBarStylePropertyChanged));

        /// <summary>
        /// A new scroll bar style only triggers a panel re-measure; the style itself is not applied
        /// in this handler.
        /// </summary>
        private static void OnScrollBarStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TileView parent = d as C1TileView;
            Style oldValue = (Style)e.OldValue;
            parent.OnScrollBarStyleChanged(oldValue);
        }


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
                new PropertyMetadata(0, OnColumnsPropertyChanged));

        /// <summary>
        /// A Columns change only re-measures the panel. The value 0 is documented as automatic
        /// layout.
        /// </summary>
        private static void OnColumnsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TileView parent = d as C1TileView;
            int oldValue = (int)e.OldValue;
            parent.OnColumnsChanged(oldValue);
        }


        /// <summary>
        /// Identifies the Rows dependency property.
        /// </summary>
        public static readonly DependencyProperty RowsProperty =
            DependencyProperty.Register("Rows", typeof(int), typeof(C1TileView),
                new PropertyMetadata(0, OnRowsPropertyChanged));

        /// <summary>
        /// A Rows change only re-measures the panel, the same way as Columns.
        /// </summary>
        private static void OnRowsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1TileView parent = d as C1TileView;
            int oldValue = (int)e.OldValue;
            parent.OnRowsChanged(oldValue);
        }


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
            DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1TileView), null);

        /// <summary>
        /// Identifies the PressedBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty =
            DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1TileView), null);

        /// <summary>
        /// Identifies the FocusBrush dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty =
            DependencyProperty.Register("FocusBrush", typeof(Brush), typeof(C1TileView), null);

        /// <summary>
        /// Told about every insertion, removal and reset of items in OnItemsChanged, with start
        /// index and count, so it follows the Items order.
        /// </summary>
        internal Ranking Ranking = new Ranking();

        /// <summary>
        /// Creates a new instance of the <see cref="C1TileView"/> class.
        /// </summary>
        public C1TileView()
        {
            // Tells the framework to look up the default style keyed by this type before the
            // template is applied.
            DefaultStyleKey = typeof(C1TileView);
            SetCustomDefaultValues();
        }

        /// <summary>
        /// Index of the tile being dragged, or -1 when none. OnItemsChanged shifts it when items
        /// are inserted or removed before it, and clears it when it is removed itself or on Reset
        /// or Replace.
        /// </summary>
        internal int GrabbedIndex = -1;
        internal Rect? GrabbedLastRect;
        /// <summary>
        /// Both flags start true and gate raising of the MaximizedItemChanged and
        /// MaximizedIndexChanged events.
        /// </summary>
        private bool _throwMaximizedItemChanged = true;
        private bool _throwMaximizedIndexChanged = true;

        private AutomationPeer _peer;
        /// <summary>
        /// Creates the automation peer once and caches it. If the factory returns null, a base peer
        /// is returned each time and the factory is tried again on the next call.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            if (_peer == null)
            {
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1TileView));
            }
            return _peer ?? base.OnCreateAutomationPeer();
        }

        /// <summary>
        /// Tile panel, null until it is assigned. Every use of it in this class checks for null
        /// first.
        /// </summary>
        internal C1TileViewPanel Panel;
        private ScrollViewer _scrollViewer;
        internal Border _maxItemBorder;
        internal RowDefinition _maxRowDefinition;
        internal RowDefinition _minRowDefinition;
        internal ColumnDefinition _maxColumnDefinition;
        internal ColumnDefinition _minColumnDefinition;
        /// <summary>
        /// Available length along the docking orientation, set when MinimizedItemsPosition changes.
        /// </summary>
        internal double _maxLength;

        /// <summary>
        /// Called when the System.Windows.FrameworkElement.Template property changes.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string exceptionDetails = string.Empty;
            base.OnApplyTemplate();
            // Marks the control as having its template applied. OnAfterApplyTemplate then fetches
            // the named parts.
            _isLoaded = true;
            if (!string.IsNullOrEmpty(exceptionDetails))
            {
                _isLoaded = false;
                if (Template == null) return;
                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1TileView.\nDetails: {0}", exceptionDetails));
            }
            else
            {
                OnAfterApplyTemplate();
            }
        }
        /// <summary>
        /// The template must supply ScrollViewer, MaximizedItemBorder, MaxRow, MinRow, MaxCol and
        /// MinCol with these types. The casts throw on a wrong type, and ReArrangeLayout and the
        /// event hookups use the parts without null checks.
        /// </summary>
        void OnAfterApplyTemplate()
        {
            // Get a reference to the ScrollViewer template item
            _scrollViewer = (ScrollViewer)GetTemplateChild("ScrollViewer");
            _maxItemBorder = (Border)GetTemplateChild("MaximizedItemBorder");
            _maxRowDefinition = (RowDefinition)GetTemplateChild("MaxRow");
            _minRowDefinition = (RowDefinition)GetTemplateChild("MinRow");
            _maxColumnDefinition = (ColumnDefinition)GetTemplateChild("MaxCol");
            _minColumnDefinition = (ColumnDefinition)GetTemplateChild("MinCol");
            // Docks the parts for the current MinimizedItemsPosition first, so the first layout
            // pass already uses the right grid cells.
            ReArrangeLayout();
            // A resize of the scroll viewer changes the room for tiles, so the panel is
            // re-measured.
            _scrollViewer.SizeChanged += _scrollViewer_SizeChanged;
            _scrollViewer.ViewChanged += sw_ViewChanged;
            // Copies this control's FontFamily to every container that already exists. Items whose
            // containers are not generated yet get null and are skipped.
            for (int i = 0; i < Items.Count; i++)
            {
                var item = TileViewItemFromIndex(i);

                if (item != null)
                {
                    item.FontFamily = this.FontFamily;
                }
            }
        }
        /// <summary>
        /// Ignores resizes that happen before a panel has been assigned.
        /// </summary>
        void _scrollViewer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (Panel != null)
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

        void sw_ViewChanged(object sender, ScrollViewerViewChangedEventArgs e)
        {
        }

        /// <summary>
        /// Places the maximized border and the minimized-items scroll viewer in a two-by-two grid.
        /// For Left and Right they share a row span of two and sit in separate columns. For Top and
        /// Bottom they span both columns and sit in separate rows.
        /// </summary>
        private void ReArrangeLayout()
        {
            switch (MinimizedItemsPosition)
            {
                case Dock.Right:
                    Grid.SetColumn(_maxItemBorder, 0);
                    Grid.SetColumn(_scrollViewer, 1);
                    Grid.SetRow(_maxItemBorder, 0);
                    Grid.SetRow(_scrollViewer, 0);
                    Grid.SetRowSpan(_scrollViewer, 2);
                    Grid.SetRowSpan(_maxItemBorder, 2);
                    Grid.SetColumnSpan(_maxItemBorder, 1);
                    Grid.SetColumnSpan(_scrollViewer, 1);
                    // For Right, the maximized column sizes to its content and the minimized
                    // column takes the remaining width as a star. The 20 has no effect on an Auto
                    // length.
                    _maxColumnDefinition.Width = new GridLength(20, GridUnitType.Auto);
                    _minColumnDefinition.Width = new GridLength(20, GridUnitType.Star);
                    break;
                case Dock.Left:
                    Grid.SetColumn(_scrollViewer, 0);
                    Grid.SetColumn(_maxItemBorder, 1);
                    Grid.SetRow(_maxItemBorder, 0);
                    Grid.SetRow(_scrollViewer, 0);
                    Grid.SetRowSpan(_maxItemBorder, 2);
                    Grid.SetRowSpan(_scrollViewer, 2);
                    Grid.SetColumnSpan(_maxItemBorder, 1);
                    Grid.SetColumnSpan(_scrollViewer, 1);
                    // For Left, the star and Auto roles are swapped, because the scroll viewer now
                    // sits in column 0.
                    _maxColumnDefinition.Width = new GridLength(20, GridUnitType.Star);
                    _minColumnDefinition.Width = new GridLength(20, GridUnitType.Auto);
                    break;
                case Dock.Top:
                    Grid.SetRow(_scrollViewer, 0);
                    Grid.SetRow(_maxItemBorder, 1);
                    Grid.SetColumn(_maxItemBorder, 0);
                    Grid.SetColumn(_scrollViewer, 0);
                    Grid.SetColumnSpan(_scrollViewer, 2);
                    Grid.SetColumnSpan(_maxItemBorder, 2);
                    Grid.SetRowSpan(_maxItemBorder, 1);
                    Grid.SetRowSpan(_scrollViewer, 1);
                    // For Top, only row heights are set; the column widths keep whatever values
                    // they had before.
                    _maxRowDefinition.Height = new GridLength(20, GridUnitType.Star);
                    _minRowDefinition.Height = new GridLength(20, GridUnitType.Auto);
                    break;
                case Dock.Bottom:
                    Grid.SetRow(_maxItemBorder, 0);
                    Grid.SetRow(_scrollViewer, 1);
                    Grid.SetColumn(_maxItemBorder, 0);
                    Grid.SetColumn(_scrollViewer, 0);
                    Grid.SetColumnSpan(_maxItemBorder, 2);
                    Grid.SetColumnSpan(_scrollViewer, 2);
                    Grid.SetRowSpan(_maxItemBorder, 1);
                    Grid.SetRowSpan(_scrollViewer, 1);
                    // For Bottom, the maximized row is Auto and the minimized row is star, the
                    // mirror of Top.
                    _maxRowDefinition.Height = new GridLength(20, GridUnitType.Auto);
                    _minRowDefinition.Height = new GridLength(20, GridUnitType.Star);
                    break;
            }
        }

        /// <summary>
        /// Set to true by UpdateTiledState whenever tile states are reassigned.
        /// </summary>
        internal bool ShouldAnimate;

        #region event handling

        /// <summary>
        /// Re-measures the panel that directly hosts the maximized container. It needs
        /// MaximizedIndex's container to be generated and to have a Panel as its visual parent.
        /// </summary>
        private void InvalidateMaximizedTilePosition()
        {
            if (MaximizedIndex >= 0)
            {
                C1TileViewItem item =
                    (C1TileViewItem)ItemContainerGenerator.ContainerFromIndex(MaximizedIndex);
                Panel panel =
                    (Panel)VisualTreeHelper.GetParent(item);
                panel.InvalidateMeasure();
            }
        }


        #endregion

        #region Item management (.ctor)

        /// <summary>
        /// Items that are already C1TileViewItem are used as their own containers. Any other item
        /// is wrapped in a new C1TileViewItem from GetContainerForItemOverride.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return (item is C1TileViewItem);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1TileViewItem();
        }



        /// <summary>
        /// The later template source wins: the selector result is replaced by ItemTemplate if set.
        /// When the tile is its own item, the tile's ContentTemplateSelector result and then its
        /// ContentTemplate replace that. For example, with ItemTemplateSelector and ItemTemplate
        /// both set, ItemTemplate is returned.
        /// </summary>
        private DataTemplate GetItemDataTemplate(C1TileViewItem tileViewItem, object item)
        {
            // For a tile that is its own item, the selectors receive its Header rather than its
            // Content; for data items they receive the item itself.
            object selectItem = (tileViewItem == item) ? tileViewItem.Header : item;
            DataTemplate dataTemplate = null;

            if (this.ItemTemplateSelector != null)
                dataTemplate = ItemTemplateSelector.SelectTemplate(selectItem, tileViewItem);
            if (this.ItemTemplate != null)
                dataTemplate = ItemTemplate;

            if (tileViewItem == item)
            {
                if (tileViewItem.ContentTemplateSelector != null)
                    dataTemplate = tileViewItem.ContentTemplateSelector.SelectTemplate(selectItem, tileViewItem);
                if (tileViewItem.ContentTemplate != null)
                    dataTemplate = tileViewItem.ContentTemplate;
            }
            return dataTemplate;
        }


        /// <summary>
        /// Uses the same override order as GetItemDataTemplate, but with the header selector and
        /// template at both levels. The selectors receive the tile's Content when the tile is its
        /// own item.
        /// </summary>
        private DataTemplate GetItemHeaderDataTemplate(C1TileViewItem tileViewItem, object item)
        {
            object selectItem = (tileViewItem == item) ? tileViewItem.Content : item;
            DataTemplate dataTemplate = null;

            if (this.ItemTemplateHeaderSelector != null)
                dataTemplate = ItemTemplateHeaderSelector.SelectTemplate(selectItem, tileViewItem);
            if (this.ItemTemplateHeader != null)
                dataTemplate = ItemTemplateHeader;

            if (tileViewItem == item)
            {
                if (tileViewItem.HeaderTemplateSelector != null)
                    dataTemplate = tileViewItem.HeaderTemplateSelector.SelectTemplate(selectItem, tileViewItem);
                if (tileViewItem.HeaderTemplate != null)
                    dataTemplate = tileViewItem.HeaderTemplate;
            }
            return dataTemplate;

        }



        /// <summary>
        /// The maximized-state template, resolved in the same order: control selector, control
        /// template, then the tile's own maximized selector and template when the tile is its own
        /// item.
        /// </summary>
        private DataTemplate GetMaximizedItemDataTemplate(C1TileViewItem tileViewItem, object item)
        {
            object selectItem = (tileViewItem == item) ? tileViewItem.Content : item;
            DataTemplate dataTemplate = null;

            if (this.ItemTemplateMaximizedSelector != null)
                dataTemplate = ItemTemplateMaximizedSelector.SelectTemplate(selectItem, tileViewItem);
            if (this.ItemTemplateMaximized != null)
                dataTemplate = ItemTemplateMaximized;


            if (tileViewItem == item)
            {
                if (tileViewItem.ContentTemplateMaximizedSelector != null)
                    dataTemplate = tileViewItem.ContentTemplateMaximizedSelector.SelectTemplate(selectItem, tileViewItem);
                if (tileViewItem.ContentTemplateMaximized != null)
                    dataTemplate = tileViewItem.ContentTemplateMaximized;
            }
            return dataTemplate;
        }



        /// <summary>
        /// The minimized-state template, resolved in the same order as the maximized one but from
        /// the minimized properties.
        /// </summary>
        private DataTemplate GetMinimizedItemDataTemplate(C1TileViewItem tileViewItem, object item)
        {
            object selectItem = (tileViewItem == item) ? tileViewItem.Content : item;
            DataTemplate dataTemplate = null;

            if (this.ItemTemplateMinimizedSelector != null)
                dataTemplate = ItemTemplateMinimizedSelector.SelectTemplate(selectItem, tileViewItem);
            if (this.ItemTemplateMinimized != null)
                dataTemplate = ItemTemplateMinimized;


            if (tileViewItem == item)
            {
                if (tileViewItem.ContentTemplateMinimizedSelector != null)
                    dataTemplate = tileViewItem.ContentTemplateMinimizedSelector.SelectTemplate(selectItem, tileViewItem);
                if (tileViewItem.ContentTemplateMinimized != null)
                    dataTemplate = tileViewItem.ContentTemplateMinimized;
            }
            return dataTemplate;
        }


        /// <summary>
        /// Binds a container to this control. It sets the back reference and clears LastFinalRect,
        /// then for data items assigns content, header, templates and state, and finally binds the
        /// brush properties to this control's values.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            C1TileViewItem tileViewItem = ((C1TileViewItem)element);
            tileViewItem.isPrepared = true;
            tileViewItem.TileView = this;
            tileViewItem.LastFinalRect = null;
            // Tiles that are their own items keep their own content, header, templates and state;
            // only the shared steps below apply to them.
            if (item != tileViewItem)
            {
                tileViewItem.ContentMaximized = item;
                tileViewItem.ContentMinimized = item;
                // A FrameworkElement item is not used as the header; only non-element data is
                // shown there.
                if (!(item is FrameworkElement))
                    tileViewItem.Header = item;
                tileViewItem.ContentTemplate = GetItemDataTemplate(tileViewItem, item);
                tileViewItem.HeaderTemplate = GetItemHeaderDataTemplate(tileViewItem, item);
                tileViewItem.ContentTemplateMaximized = GetMaximizedItemDataTemplate(tileViewItem, item);
                tileViewItem.ContentTemplateMinimized = GetMinimizedItemDataTemplate(tileViewItem, item);

                // No maximized index means Tiled. A match means Maximized, otherwise Minimized.
                // Items.IndexOf finds the first occurrence, so a data item appearing twice is
                // tested by its first position.
                if (MaximizedIndex == -1)
                    tileViewItem.TiledState = TiledState.Tiled;
                else if (MaximizedIndex == Items.IndexOf(item))
                {
                    tileViewItem.TiledState = TiledState.Maximized;
                }
                else
                    tileViewItem.TiledState = TiledState.Minimized;
            }
            // Refreshes the presenter after templates and state are set, so it shows the template
            // for the state just chosen.
            tileViewItem.UpdatePresenter();

            // One-way bindings to this control, so later changes to ItemBackground,
            // ItemForeground, borders, header brushes and the mouse-over, pressed and focus
            // brushes reach every container without re-preparing it.
            Extensions.SetBinding<C1TileView>(tileViewItem, BackgroundProperty, this, m => m.ItemBackground);
            Extensions.SetBinding<C1TileView>(tileViewItem, ForegroundProperty, this, m => m.ItemForeground);

            Extensions.SetBinding<C1TileView>(tileViewItem, BorderBrushProperty, this, m => m.BorderBrush);
            Extensions.SetBinding<C1TileView>(tileViewItem, BorderThicknessProperty, this, m => m.BorderThickness);

            Extensions.SetBinding<C1TileView>(tileViewItem, C1HeaderedContentControl.HeaderBackgroundProperty,
                this, m => m.HeaderBackground);
            Extensions.SetBinding<C1TileView>(tileViewItem, C1HeaderedContentControl.HeaderForegroundProperty,
                this, m => m.HeaderForeground);
            Extensions.SetBinding<C1TileView>(tileViewItem, C1TileViewItem.MouseOverBrushProperty, this, m => m.MouseOverBrush);
            Extensions.SetBinding<C1TileView>(tileViewItem, C1TileViewItem.PressedBrushProperty, this, m => m.PressedBrush);
            Extensions.SetBinding<C1TileView>(tileViewItem, C1TileViewItem.FocusBrushProperty, this, m => m.FocusBrush);

            // Runs last, once the container is fully configured and bound.
            tileViewItem.TryReCaptureMouse();
        }


        /// <summary>
        /// Undoes the flags set in PrepareContainerForItemOverride, so the container no longer
        /// points back at this control.
        /// </summary>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            var tileViewItem = ((C1TileViewItem)element);
            tileViewItem.isPrepared = false;
            tileViewItem.TileView = null;
        }

        #endregion

        #region Private and internal methods

        /// <summary>
        /// One setting drives both scroll bars. Before the template is applied only the panel
        /// re-measure happens, and OnAfterApplyTemplate does not copy the value later.
        /// </summary>
        void OnScrollBarVisibilityChanged(ScrollBarVisibility oldValue)
        {
            if (ScrollViewer != null)
            {
                ScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility;
                ScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility;
            }
            if (Panel != null)
                Panel.InvalidateMeasure();
        }

        /// <summary>
        /// Takes the desired size minus padding along the docking orientation; for example, a
        /// desired width of 800 with left and right padding of 10 gives 780 when the orientation is
        /// horizontal. Re-docking only happens once both template parts exist.
        /// </summary>
        void OnMinimizedItemsPositionChanged(Dock oldValue)
        {
            if (DockExtensions.GetOrientation(MinimizedItemsPosition) == Orientation.Horizontal)
                _maxLength = this.DesiredSize.Width - this.Padding.Left - this.Padding.Right;
            else
                _maxLength = this.DesiredSize.Height - this.Padding.Top - this.Padding.Bottom;
            if (_maxItemBorder != null && _scrollViewer != null)

                ReArrangeLayout();
            if (Panel != null)
                Panel.InvalidateMeasure();
        }

        void OnScrollBarStyleChanged(Style oldValue)
        {
            if (Panel != null)
                Panel.InvalidateMeasure();
        }

        /// <summary>
        /// Gets or sets generated animation easing function which will be played when maximizing, minimizing and moving tiles.
        /// </summary>
        public EasingFunctionBase AnimationEasingFunction
        {
            get { return (EasingFunctionBase)GetValue(AnimationEasingFunctionProperty); }
            set { SetValue(AnimationEasingFunctionProperty, value); }
        }

        void OnColumnsChanged(int oldValue)
        {
            if (Panel != null)
                Panel.InvalidateMeasure();
        }

        void OnRowsChanged(int oldValue)
        {
            if (Panel != null)
                Panel.InvalidateMeasure();
        }

        /// <summary>
        /// Marks the change for animation and empties the maximized border, shrinking it to 0 by 0
        /// and detaching a tile placed in it. It then gives each generated container its state; for
        /// example, with four items and MaximizedIndex 1, item 1 becomes Maximized and items 0, 2
        /// and 3 Minimized.
        /// </summary>
        void UpdateTiledState()
        {
            ShouldAnimate = true;
            if (MaxItemBorder != null)
            {
                MaxItemBorder.Width = MaxItemBorder.Height = 0;
                if (MaxItemBorder.Child != null && MaxItemBorder.Child is C1TileViewItem)
                    MaxItemBorder.Child = null;
            }
            for (int i = 0; i < Items.Count; i++)
            {
                C1TileViewItem item =
                    TileViewItemFromIndex(i);
                // Items without a generated container are skipped here; they get their state in
                // PrepareContainerForItemOverride when created.
                if (item != null)
                {
                    if (MaximizedIndex == -1)
                    {
                        item.TiledState = TiledState.Tiled;
                    }
                    else if (MaximizedIndex == i)
                    {
                        item.TiledState = TiledState.Maximized;
                    }
                    else
                        item.TiledState = TiledState.Minimized;
                }
            }
        }

        /// <summary>
        /// An item not found in Items yields -1, which through OnMaximizedIndexChanged also clears
        /// MaximizedItem and sets every tile back to Tiled.
        /// </summary>
        void OnMaximizedItemChanged(object oldValue)
        {
            MaximizedIndex = Items.IndexOf(MaximizedItem);

            UpdateTiledState();
        }

        /// <summary>
        /// Writes the item matching a valid index back to MaximizedItem, or null for -1. An
        /// out-of-range index such as 10 with three items leaves MaximizedItem as it was, and every
        /// generated tile becomes Minimized because none matches.
        /// </summary>
        void OnMaximizedIndexChanged(int oldValue)
        {
            if (Items.Count > MaximizedIndex && MaximizedIndex >= 0)
                MaximizedItem = Items[MaximizedIndex];

            if (MaximizedIndex == -1)
                MaximizedItem = null;
            // Only a change from a real index to -1 updates oldMaxIndex; a change between two
            // valid indexes leaves it unchanged.
            if (MaximizedIndex == -1 && oldValue >= 0)
                oldMaxIndex = oldValue;


            UpdateTiledState();
        }

        /// <summary>
        /// Searches names through the tile panel. Before a panel is assigned it returns null.
        /// </summary>
        public object FindName(string name)
        {
            if (Panel != null)
                return Panel.FindName(name);
            return null;
        }
        internal bool _isLoaded;


        /// <summary>
        /// Re-syncs the maximized pair after the base class has handled the change. MaximizedItem
        /// takes priority and is looked up again, which can give -1 if it was removed. Without an
        /// item, a valid MaximizedIndex supplies one from Items.
        /// </summary>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (MaximizedItem != null)
                MaximizedIndex = Items.IndexOf(MaximizedItem);
            else if (MaximizedItem == null && MaximizedIndex < Items.Count && MaximizedIndex >= 0)
                MaximizedItem = Items[MaximizedIndex];

            // A tile in Items whose own state is Maximized overrides the index; if several are,
            // the last one in order wins.
            for (int i = 0; i < Items.Count; i++)
            {
                C1TileViewItem item = Items[i] as C1TileViewItem;
                if (item != null && item.TiledState == TiledState.Maximized)
                    MaximizedIndex = i;
            }

            // With nothing maximized, every tile placed directly in Items is reset to Tiled.
            if (MaximizedIndex == -1)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    C1TileViewItem item = Items[i] as C1TileViewItem;
                    if (item != null)
                        item.TiledState = TiledState.Tiled;
                }
            }

            switch (e.Action)
            {
                
                case NotifyCollectionChangedAction.Add:
                    // Update GrabbedIndex. (issue 51180.) 20131224.
                    if (GrabbedIndex != -1)
                    {
                        // An insertion at or before the grabbed tile shifts it; for example,
                        // grabbed index 3 with two items added at index 1 becomes 5.
                        if (e.NewStartingIndex <= GrabbedIndex)
                            GrabbedIndex += e.NewItems.Count;
                    }
                    Ranking.OnAdded(e.NewStartingIndex, e.NewItems.Count);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Update GrabbedIndex. (issue 51180.) 20131224.
                    if (GrabbedIndex != -1)
                    {
                        // If the removed range covers the grabbed tile the grab is dropped;
                        // otherwise it shifts down. For example, grabbed 5 with two removed at
                        // index 1 becomes 3, while grabbed 2 with the same removal becomes -1.
                        if (e.OldStartingIndex <= GrabbedIndex)
                        {
                            if (GrabbedIndex < e.OldStartingIndex + e.OldItems.Count)
                                GrabbedIndex = -1;
                            else
                                GrabbedIndex -= e.OldItems.Count;
                        }
                    }

                    Ranking.OnRemoved(e.OldStartingIndex, e.OldItems.Count);

                    // Remove unused items (Issue 72571).
                    if (Panel != null)
                    {
                        // Finds the first panel child, starting from the second one, that is no
                        // longer the container of any current item. From there it removes
                        // OldItems.Count children and stops after that single range.
                        for (int idx = 1; idx < Panel.Children.Count; idx++)
                        {
                            bool isFound = false;
                            for (int idx2 = 0; idx2 < Items.Count; idx2++)
                            {
                                C1TileViewItem existingItem = (C1TileViewItem)ItemContainerGenerator.ContainerFromIndex(idx2);

                                if (existingItem == (C1TileViewItem)Panel.Children[idx])
                                {
                                    isFound = true;
                                    break;
                                }
                            }

                            if (!isFound)
                            {
                                Panel.RemoveInternalChildRange(idx, e.OldItems.Count);
                                break;
                            }
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // After a reset or replace, positions can no longer be mapped, so the grab is
                    // cleared. Reset also rebuilds Ranking for the new item count.
                    GrabbedIndex = -1;
                    Ranking.OnReset(Items.Count);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    GrabbedIndex = -1;
                    break;
            }

            // Reassigns states and re-measures for every kind of change, including Move, after the
            // bookkeeping above.
            UpdateTiledState();
            if (Panel != null)
                Panel.InvalidateMeasure();
        }

        /// <summary>
        /// A tile that is its own item is returned directly; otherwise the generator is asked,
        /// which gives null while no container is generated.
        /// </summary>
        internal C1TileViewItem TileViewItemFromItem(object item)
        {
            C1TileViewItem tileViewItem = item as C1TileViewItem;
            if (tileViewItem != null)
                return tileViewItem;
            return (C1TileViewItem)ItemContainerGenerator.ContainerFromItem(item);
        }

        /// <summary>
        /// The index must lie within Items, because the indexer is read before any container
        /// lookup.
        /// </summary>
        internal C1TileViewItem TileViewItemFromIndex(int index)
        {
            var item = Items[index];
            C1TileViewItem tileViewItem = item as C1TileViewItem;
            if (tileViewItem != null)
                return tileViewItem;
            return (C1TileViewItem)ItemContainerGenerator.ContainerFromIndex(index);
        }

        /// <summary>
        /// Returns -1 for null. It checks Items first, which finds tiles used as their own items,
        /// and falls back to the generator for wrapped data items.
        /// </summary>
        internal int IndexFromTileViewItem(C1TileViewItem item)
        {
            if (item == null)
                return -1;

            // Issue 70884.
            int index = Items.IndexOf(item);
            if (index != -1)
                return index;

            return ItemContainerGenerator.IndexFromContainer(item);
        }


        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the <see cref="C1DataTemplateSelector"/> to apply to the item's displayed in the minimized state.
        /// </summary>
        public C1DataTemplateSelector ItemTemplateSelector
        {
            get { return (C1DataTemplateSelector)GetValue(ItemTemplateSelectorProperty); }
            set { SetValue(ItemTemplateSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="C1DataTemplateSelector"/> to apply to the item's displayed in the normal ("tiled") state.
        /// </summary>
        public C1DataTemplateSelector ItemTemplateHeaderSelector
        {
            get { return (C1DataTemplateSelector)GetValue(ItemTemplateHeaderSelectorProperty); }
            set { SetValue(ItemTemplateHeaderSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="C1DataTemplateSelector"/> to apply to the item's displayed in the maximized state.
        /// </summary>
        public C1DataTemplateSelector ItemTemplateMaximizedSelector
        {
            get { return (C1DataTemplateSelector)GetValue(ItemTemplateMaximizedSelectorProperty); }
            set { SetValue(ItemTemplateMaximizedSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="C1DataTemplateSelector"/> to apply to the item's displayed in the minimized state.
        /// </summary>
        public C1DataTemplateSelector ItemTemplateMinimizedSelector
        {
            get { return (C1DataTemplateSelector)GetValue(ItemTemplateMinimizedSelectorProperty); }
            set { SetValue(ItemTemplateMinimizedSelectorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="C1TileViewItem"/> or the data item which 
        /// representing the currently maximized item.
        /// </summary>
        public object MaximizedItem
        {
            // Setting this starts the sync chain: the item's index is written to MaximizedIndex,
            // which writes the same item back and triggers UpdateTiledState.
            get { return GetValue(MaximizedItemProperty); }
            set { SetValue(MaximizedItemProperty, value); }
        }

        /// <summary>
        /// Gets or sets the index of the current maximized item.
        /// </summary>
        public int MaximizedIndex
        {
            // Setting -1 clears MaximizedItem and sets all tiles to Tiled. A valid index selects
            // the matching item and maximizes its tile.
            get { return (int)GetValue(MaximizedIndexProperty); }
            set { SetValue(MaximizedIndexProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background of the item wrapped by <see cref="C1TileViewItem"/>.
        /// </summary>
        public Brush ItemBackground
        {
            get { return (Brush)GetValue(ItemBackgroundProperty); }
            set { SetValue(ItemBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground of the selected item.
        /// </summary>
        public Brush ItemForeground
        {
            get { return (Brush)GetValue(ItemForegroundProperty); }
            set { SetValue(ItemForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background (<see cref="Brush"/>) of an item header.
        /// </summary>
        public Brush HeaderBackground
        {
            get { return (Brush)GetValue(HeaderBackgroundProperty); }
            set { SetValue(HeaderBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground (<see cref="Brush"/>) of an item header.
        /// </summary>
        public Brush HeaderForeground
        {
            get { return (Brush)GetValue(HeaderForegroundProperty); }
            set { SetValue(HeaderForegroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that specifying whether scroll bars visibility which describes if scroll bars are shown.
        /// </summary>
        public ScrollBarVisibility ScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(ScrollBarVisibilityProperty); }
            set { SetValue(ScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets position of minimized items of <see cref="C1TileView"/> (<see cref="Dock"/>).
        /// </summary>
        public Dock MinimizedItemsPosition
        {
            get { return (Dock)GetValue(MinimizedItemsPositionProperty); }
            set { SetValue(MinimizedItemsPositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="Style"/> of a scroll bars.
        /// </summary>
        public Style ScrollBarStyle
        {
            get { return (Style)GetValue(ScrollBarStyleProperty); }
            set { SetValue(ScrollBarStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="TimeSpan"/> of the animation which plays when maximizing and minimizing <see cref="C1TileViewItem"/>.
        /// </summary>
        public TimeSpan AnimationDuration
        {
            get { return (TimeSpan)GetValue(AnimationDurationProperty); }
            set { SetValue(AnimationDurationProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the number of columns in the tile layout. 
        /// 0 means automatic layout.
        /// </summary>
        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the number of rows in the tile layout. 
        /// 0 means automatic layout.
        /// </summary>
        public int Rows
        {
            get { return (int)GetValue(RowsProperty); }
            set { SetValue(RowsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="DataTemplate"/> to apply to the item's displayed in the maximized state.
        /// </summary>
        public DataTemplate ItemTemplateMaximized
        {
            get { return (DataTemplate)GetValue(ItemTemplateMaximizedProperty); }
            set { SetValue(ItemTemplateMaximizedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="DataTemplate"/> to apply to the item's displayed in the minimized state.
        /// </summary>
        public DataTemplate ItemTemplateMinimized
        {
            get { return (DataTemplate)GetValue(ItemTemplateMinimizedProperty); }
            set { SetValue(ItemTemplateMinimizedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="DataTemplate"/> to apply to the item's displayed in the state (tiled, maximized or minimized).
        /// </summary>
        public DataTemplate ItemTemplateHeader
        {
            get { return (DataTemplate)GetValue(ItemTemplateHeaderProperty); }
            set { SetValue(ItemTemplateHeaderProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether user can move <see cref="C1TileViewItem"/> using drag and drop.
        /// </summary>
        public bool CanUserReorder
        {
            get { return (bool)GetValue(CanUserReorderProperty); }
            set { SetValue(CanUserReorderProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicating whether underlying source collection is updated after user reordering through drag and drop.
        /// </summary>
        public bool UpdateSourceCollection
        {
            get { return (bool)GetValue(UpdateSourceCollectionProperty); }
            set { SetValue(UpdateSourceCollectionProperty, value); }
        }




        /// <summary>
        /// Gets or sets the mouse-over brush (<see cref="Brush"/>) of an item header.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }


        /// <summary>
        /// Gets or sets the pressed brush (<see cref="Brush"/>) of an item header.
        /// </summary>
        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        /// <summary>
        /// Gets or sets the brush (<see cref="Brush"/>) of an item header when it is focused.
        /// </summary>
        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }


        #endregion

        /// <summary>
        /// Pointer event handler that drops every pointer capture held by this control, whichever
        /// pointer raised the event.
        /// </summary>
        private void ReleaseAllPointerCaptures(object s, PointerRoutedEventArgs e)
        {
            // CapturesStealing (Issue 63218.) 20140605.
            ReleasePointerCaptures();
        }
    }
}
