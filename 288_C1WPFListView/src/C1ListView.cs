/*
 * A virtualizing list control. Items come either from ItemsSource, wrapped in an IDataCollection
 * whose change events rebuild Items, or are added to Items directly. A ListViewPanel, created on
 * first use, lays them out inside the template's scroll viewer. Scroll and zoom changes become a
 * viewport rectangle in unzoomed panel coordinates, which the panel uses to realize visible items.
 * Selection is stored as index ranges in a C1RangeSelectionManager; its events push IsSelected
 * onto items and realized views and then refresh the SelectedItems, SelectedItem and SelectedIndex
 * properties. Two flags, _updatingSelectionManager and _updatingSelectionDP, stop those two sync
 * directions from feeding back into each other.
 */
using C1.DataCollection;
using C1.Util.Licensing;
using C1.WPF.Core;
using C1.WPF.DataCollection;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF.ListView
{
    [TemplatePart(Name = ScrollViewerElementName, Type = typeof(C1ScrollViewer))]
    [TemplatePart(Name = CaptionElementName, Type = typeof(CheckBox))]

    [TemplateVisualState(Name = "ShowEnableCaption", GroupName = "ShowCaptionStateStates")]
    [TemplateVisualState(Name = "ShowDisableCaption", GroupName = "ShowCaptionStateStates")]
    [TemplateVisualState(Name = "HideCaption", GroupName = "ShowCaptionStateStates")]
    [StyleTypedProperty(Property = nameof(CaptionStyle), StyleTargetType = typeof(CheckBox))]
    public partial class C1ListView : C1ItemsControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Set to true while the scroll viewer reports a view change in progress and cleared when
        /// the change completes; IsScrolling exposes it.
        /// </summary>
        private bool _isScrolling = false;
        private bool _isZooming = false;
        private ListViewPanel _panel = null;
        /// <summary>
        /// Zoom factor last used to build the panel viewport. Scroll-viewer offsets and sizes are
        /// divided by it to get panel coordinates.
        /// </summary>
        internal double ZoomScale { get; private set; } = 1;

        /// <summary>
        /// The single source of truth for which indices are selected. The IsSelected flags on items
        /// and views, and the selection dependency properties, are all derived from it.
        /// </summary>
        private C1RangeSelectionManager _selectionManager;
        /// <summary>
        /// Recorded when a drag starts; IsCrossSlide compares it with Orientation.
        /// </summary>
        private C1DragDirection _dragDirection;
        /// <summary>
        /// The item view under the finger when a cross-slide began, plus its index. Later deltas
        /// keep toggling this same item even if the finger leaves it.
        /// </summary>
        private ListViewItemView _draggedItem;
        private int _draggedItemIndex;
        private C1TapHelper _tapHelper;
        /// <summary>
        /// GetMaxWidth adds the scroll viewer's vertical scroll bar width to this value.
        /// </summary>
        internal double _maxWidth;
        /// <summary>
        /// Passed to the drag helper as its gesture threshold.
        /// </summary>
        internal const double GESTURE_THRESHOLD = 10d;
        /// <summary>
        /// Cross-axis distance at which a cross-slide flips the dragged item's selection. On a
        /// vertical list a 25-unit sideways swipe passes it; a 15-unit swipe does not.
        /// </summary>
        internal const double HINTING_THRESHOLD = 20d;
        /// <summary>
        /// While true, OnZoomChanged reapplies the current scroll offsets together with the new
        /// zoom.
        /// </summary>
        internal bool _updatePostionOnZoomChanged = true;
        /// <summary>
        /// True while this class itself drives the manager. SelectionManager_SelectionChanged then
        /// skips SyncSelectedItems, and the caller syncs once at the end.
        /// </summary>
        private bool _updatingSelectionManager = false;
        private C1DragHelper _dragHelper = null;
        /// <summary>
        /// Routes the manager's event through the overridable OnSelectionChanging, so subscribers
        /// see this control as the sender.
        /// </summary>
        private void SelectionManager_SelectionChanging(object sender, SelectionChangedEventArgs<int> e)
        {
            OnSelectionChanging(this, e);
        }

        #region Constructor

        static C1ListView()
        {
            // Makes the control pick up the default style keyed by its own type rather than the
            // base class's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ListView), new FrameworkPropertyMetadata(typeof(C1ListView)));
        }

        /// <summary>
        /// Creates a new instance of the <see cref="C1ListView"/> class.
        /// </summary>
        public C1ListView()
        {
            // Runs license validation before any model state is created.
            LicenseHelper.Validate(typeof(C1ListView), this);
            // initialize cached object
            InitializeModel();
        }
        /// <summary>
        /// Initializes model properties
        /// </summary>
        private void InitializeModel()
        {
            // Items is created first, because the selection code below and GetSelectedItems read
            // it.
            Items = new ListViewItemsCollection(this);
            _selectionManager = new C1RangeSelectionManager();
            // Matches the default of the SelectionMode dependency property, whose change callback
            // would otherwise not run for the initial value.
            _selectionManager.SelectionMode = C1SelectionMode.Single;
            _selectionManager.SelectionChanging += SelectionManager_SelectionChanging;
            _selectionManager.SelectionChanged += SelectionManager_SelectionChanged;
            Loaded += C1ListView_Loaded;
            // GetSelectedItems is an iterator, so SelectedItems holds a lazy sequence that reads
            // Items and the manager again each time it is enumerated.
            SelectedItems = GetSelectedItems();
        }

        /// <summary>
        /// Reapplies Zoom to the scroll viewer at its current offsets. Then, for item lists built
        /// directly in Items, it copies any IsSelected flags already set on items into the
        /// selection manager.
        /// </summary>
        private void C1ListView_Loaded(object sender, RoutedEventArgs e)
        { 
            _elementScrollViewer?.ChangeView(_elementScrollViewer.HorizontalOffset, _elementScrollViewer.VerticalOffset, Zoom, true);
            if (ItemsSource != null) return; // if ItemsSource set, Panel.Children will be build when ItemsSource is set

            if (Items == null || Items.Count == 0) return;
            foreach (ListViewItem item in Items.Where(x => x.IsSelected))
            {

                // Only indices the manager does not already hold are passed on, so items already
                // recorded are left alone.
                int index = Items.IndexOf(item);
                if(!SelectionManager.SelectedItems.Contains(index))
                    HandleSelectedItem(index, item.IsSelected);
            }
            // Remeasuring lets realized views pick up the selection just recorded.
            Panel.InvalidateMeasure();
        }

        /// <summary>
        /// Initializes UI elements and allocates memory for predefined elements
        /// </summary>
        protected virtual void InitializePanel()
        {
            // Runs once per panel instance, right after the Panel getter creates it. It gives the
            // new panel its viewport and attaches tap and hold handling. At design time it returns
            // before the drag helper is created, so no touch gestures are hooked.
            UpdateViewport();
            _tapHelper = new C1TapHelper(Panel, false, false, true);
            _tapHelper.Tapped += OnPanelTapped;
            _tapHelper.Holding += OnPanelHolding;
            if (this.IsDesignTime()) return;
            UpdatePanelOrientation();
            // Inertia makes the helper report inertial deltas after a flick; OnDragDelta treats
            // those as a completed cross-slide.
            _dragHelper = new C1DragHelper(Panel, C1DragHelperMode.TranslateXY | C1DragHelperMode.TranslateRailsXY | C1DragHelperMode.Inertia, GESTURE_THRESHOLD, true, true, true, false, false);
            _dragHelper.DragStarted += OnDragStarted;
            _dragHelper.DragDelta += OnDragDelta;
            _dragHelper.DragCompleted += OnDragCompleted;
        }

        #endregion Constructor

        #region Public Events

        public event EventHandler<SelectionChangedEventArgs<int>> SelectionChanging;
        public event EventHandler<SelectionChangedEventArgs<int>> SelectionChanged;
        internal C1RangeSelectionManager SelectionManager => _selectionManager;

        /// <summary>
        /// Created on first read, not in the constructor. Any access, including from InitializeUI
        /// or a property callback, can therefore trigger InitializePanel.
        /// </summary>
        internal ListViewPanel Panel
        {
            get
            {
                if (_panel == null)
                {
                    _panel = new ListViewPanel(this);
                    _panel.HorizontalAlignment = HorizontalAlignment.Left;
                    InitializePanel();
                }
                return _panel;
            }
            set
            {
                _panel = value;
            }
        }
        public event EventHandler VerticalOffsetChanged;
        public event EventHandler HorizontalOffsetChanged;
        public event EventHandler ZoomChanged;
        public event EventHandler ItemContainerLoaded;
        public event EventHandler ItemContainerUnloading;
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<C1TappedEventArgs> ItemTapped;
        public event EventHandler<C1TappedEventArgs> ItemHolding;
        #endregion Public Events

        #region Public Properties
        /// <summary>
        /// Becomes true when the scroll viewer reports a view change in progress and false when the
        /// change completes.
        /// </summary>
        public bool IsScrolling
        {
            get { return _isScrolling; }
        }

        /// <summary>
        /// Null until a template with a scroll viewer part has been applied.
        /// </summary>
        protected internal C1ScrollViewer ScrollViewer
        {
            get { return _elementScrollViewer; }
        }

        public double ActualMinZoom
        {
            // NaN, infinite or sub-epsilon values (including 0) fall back to double.Epsilon, so
            // the minimum is always positive. The default of 0.3 is returned as is.
            get { return double.IsNaN(MinZoom) || double.IsInfinity(MinZoom) || MinZoom < double.Epsilon ? double.Epsilon : MinZoom; }
        }

        public double ActualMaxZoom
        {
            // NaN, infinite or non-positive values mean there is no upper limit; the default of 3
            // is returned as is.
            get { return double.IsNaN(MaxZoom) || double.IsInfinity(MaxZoom) || MaxZoom < double.Epsilon ? double.PositiveInfinity : MaxZoom; }
        }

        public bool IsZooming
        {
            get { return _isZooming; }
            // Raises PropertyChanged with the name IsZooming, supplied by CallerMemberName.
            private set
            {
                _isZooming = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets an enumerable collection that is used to generate the content of the <see cref="ItemsControl"/>.
        /// </summary>
        public IEnumerable ItemsSource
        {
            // The change callback registered on ItemsSourceProperty rebuilds Items from the new
            // source.
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }
        /// <summary>
        /// Created once in InitializeModel. When ItemsSource is used its contents are rebuilt from
        /// the data collection, not replaced.
        /// </summary>
        public ListViewItemsCollection Items
        {
            get;
            private set;
        }
        /// <summary>
        /// The wrapper around ItemsSource that this control subscribes to for change notifications.
        /// </summary>
        public IDataCollection<object> DataCollection { get; internal set; }
        #endregion Public Properties

        #region Private Properties


        #endregion Private Properties

        #region Helper Methods
        /// <summary>
        /// Unsubscribes from the previous data collection, then picks a new one. A C1CollectionView
        /// contributes its inner DataCollection, an IDataCollection&lt;object&gt; is used as is,
        /// and any other sequence is wrapped in a new C1DataCollection&lt;object&gt;. Items are
        /// then rebuilt from it.
        /// </summary>
        private void OnItemsSourceChanged(System.Collections.IEnumerable oldValue, System.Collections.IEnumerable newValue)
        {
            if (this.DataCollection != null)
            {
                this.DataCollection.CollectionChanged -= DataCollection_CollectionChanged;
            }

            if (newValue is C1.WPF.DataCollection.C1CollectionView)
            {
                this.DataCollection = ((C1.WPF.DataCollection.C1CollectionView)newValue).DataCollection;
            }
            else
            {
                var list = newValue as IDataCollection<object>;
                if (list == null)
                {
                    list = new C1DataCollection<object>(newValue);
                }
                this.DataCollection = list;
            }
            if (this.DataCollection != null)
            {
                this.DataCollection.CollectionChanged += DataCollection_CollectionChanged;
            }

            Items.BuildItems(this.DataCollection);
            // Cached layout data is dropped before the measure request, so the next measure works
            // from the rebuilt items.
            Panel.InvalidateCachedData();
            Panel.InvalidateMeasure();
        }
        /// <summary>
        /// Rebuilds Items from the sender on every change and reloads the panel, then adjusts the
        /// stored selection. A Reset clears the selection only when the collection's filter
        /// expression has a non-empty string Value; otherwise the selected object is kept and
        /// re-located.
        /// </summary>
        private void DataCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The sender is the collection subscribed in OnItemsSourceChanged.
            var distinctDataCollection = sender as IDataCollection<object>;
            Items.BuildItems(distinctDataCollection);
            ReLoad();
            var filter = distinctDataCollection.GetFilterExpression();
            var reset = filter != null && !string.IsNullOrEmpty(filter.GetPropertyValue<string>("Value"));
            UpdateSelection(e, reset);
        }
        /// <summary>
        /// Keeps the manager's stored indices in step with item positions. An add passes its
        /// starting index to Shift, a remove passes its starting index to Shrink, and a replace
        /// leaves indices as they are.
        /// </summary>
        private void UpdateSelection(NotifyCollectionChangedEventArgs e, bool reset = false)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    _selectionManager.Shift(e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    _selectionManager.Shrink(e.OldStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Reset:
                    if (reset)
                    {
                        // With a filter active, the reset drops the selection, the selected index
                        // and the keyboard focus position.
                        _selectionManager.ClearSelection();
                        SelectedIndex = -1;
                        SelectedItem = null;
                        SelectedIndex = -1;
                        Panel.FocusIndex = -1;
                        // The flag keeps OnSelectedItemsChanged from rebuilding the selection from
                        // the null sequence.
                        _updatingSelectionDP = true;
                        SelectedItems = null;
                        _updatingSelectionDP = false;
                    }
                    else
                    {
                        // Without an active filter, the same selected object is looked up again in
                        // the rebuilt panel, and keyboard focus follows it.
                        SelectedIndex = Panel.GetItemIndex(SelectedItem);
                        Panel.FocusIndex = SelectedIndex;
                    }
                    break;
            }
        }
        /// <summary>
        /// Drops the panel's cached data and requests a new measure of both the scroll viewer and
        /// the panel.
        /// </summary>
        internal void ReLoad()
        {
            _panel?.InvalidateCachedData();
            Refresh();
        }
        /// <summary>
        /// Gets the index at the indicated screen point.
        /// </summary>
        /// <param name="screenPoint"></param>
        /// <returns></returns>
        public int GetIndexAt(Point screenPoint)
        {
            return -1;
        }

        /// <summary>
        /// Adds the current scroll offsets to a point. For example, (10, 20) with offsets (0, 300)
        /// gives (10, 320).
        /// </summary>
        private Point GetAbsolutePoint(Point screenPoint)
        {
            return new Point(ScrollViewer.HorizontalOffset + screenPoint.X, ScrollViewer.VerticalOffset + screenPoint.Y);
        }

        /// <summary>
        /// Scrolls to a specific location on the list.
        /// </summary>
        /// <param name="offset"></param>
        public void ScrollToVerticalOffset(double offset)
        {
            // Does nothing until a template has supplied the scroll viewer; only the vertical
            // offset is given, with the other arguments null.
            if (_elementScrollViewer != null)
            {
                _elementScrollViewer.ChangeView(null, offset, null, true);
            }
        }
        /// <summary>
        /// Scrolls to a specific location on the list.
        /// </summary>
        /// <param name="offset"></param>
        public void ScrollToHorizontalOffset(double offset)
        {
            // Does nothing until a template has supplied the scroll viewer; only the horizontal
            // offset is given, with the other arguments null.
            if (_elementScrollViewer != null)
            {
                _elementScrollViewer.ChangeView(offset, null, null, true);
            }
        }

        private void UpdatePanelOrientation()
        {
            if (_panel != null)
            { 
            }
        }

        /// <summary>
        /// Uses the target view reported by the scroll viewer, so the panel viewport moves with a
        /// scroll or zoom while it is still in progress. Refresh is off here; the final remeasure
        /// happens in OnScrollViewerViewChanged.
        /// </summary>
        private void OnScrollViewerViewChanging(object sender, C1ScrollViewerViewChangingEventArgs e)
        {
            _isScrolling = true;
            UpdateViewport(e.NextView.HorizontalOffset, e.NextView.VerticalOffset, e.NextView.ZoomFactor, false);
        }

        /// <summary>
        /// Marks scrolling as finished and remeasures the panel at the settled position.
        /// </summary>
        private void OnScrollViewerViewChanged(object sender, C1ScrollViewerViewChangedEventArgs e)
        {
            _isScrolling = false;
            if (_panel != null)
            {
                _panel.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Both viewport sizes read 0 before a template supplies the scroll viewer.
        /// </summary>
        internal double ViewportWidth { get { return ScrollViewer?.ViewportWidth ?? 0; } }
        internal double ViewportHeight { get { return ScrollViewer?.ViewportHeight ?? 0; } }

        /// <summary>
        /// Only a change along the scroll axis rebuilds the viewport, but the public event is
        /// raised for either orientation.
        /// </summary>
        private void OnVerticalOffsetChanged()
        {
            if (Orientation == Orientation.Vertical)
                UpdateViewport();
            RaiseVerticalOffsetChanged();
        }
        private void OnHorizontalOffsetChanged()
        {
            if (Orientation == Orientation.Horizontal)
                UpdateViewport();
            RaiseHorizontalOffsetChanged();
        }
        /// <summary>
        /// Uses the scroll viewer's current offsets (0 without one) and the last known ZoomScale.
        /// </summary>
        private void UpdateViewport()
        {
            UpdateViewport(ScrollViewer == null ? 0 : ScrollViewer.HorizontalOffset, ScrollViewer == null ? 0 : ScrollViewer.VerticalOffset, ZoomScale);
        }
        /// <summary>
        /// Converts zoomed scroll-viewer coordinates into panel coordinates by dividing by
        /// zoomScale. For example, a 400×300 viewport at vertical offset 600 with zoom 2 gives the
        /// panel a rect at top 300 with size 200×150. ZoomScale is stored even when there is no
        /// scroll viewer yet.
        /// </summary>
        private void UpdateViewport(double horizontalOffset, double verticalOffset, double zoomScale, bool refresh = true)
        {
            ZoomScale = zoomScale;
            if (ScrollViewer != null)
            {
                var width = ViewportWidth / zoomScale;
                var viewportWidth = Math.Max(0, width);

                var height = ViewportHeight / zoomScale;
                var viewportHeight = Math.Max(0, height);

                var top = verticalOffset / zoomScale;
                var left = horizontalOffset / zoomScale;


                if (_panel != null)
                {
                    _panel.Viewport = new Rect(left, top, width, viewportHeight);
                }
            }

            if (refresh) Refresh();
        }

        internal void RaiseVerticalOffsetChanged()
        {
            if (VerticalOffsetChanged != null) VerticalOffsetChanged.Invoke(this, new EventArgs());
        }

        internal void RaiseHorizontalOffsetChanged()
        {
            if (HorizontalOffsetChanged != null) HorizontalOffsetChanged.Invoke(this, new EventArgs());
        }

        internal void Refresh()
        {
            ScrollViewer?.InvalidateMeasure();
            _panel?.InvalidateMeasure();
        }

        /// <summary>
        /// For an IsSelected change, the item's new flag is sent through the selection manager and
        /// then copied to its realized view, if one exists. Any other property change rebinds the
        /// item's view.
        /// </summary>
        internal void Refresh(object item, string propertyName)
        {
            var e = item as ListViewItem;
            if (propertyName == nameof(ListViewItem.IsSelected))
            {
                int index = Items.IndexOf(e);
                HandleSelectedItem(index, e.IsSelected);
                var itemView = Panel.GetViewPortItemByIndex(index);
                if (itemView != null)
                {
                    itemView.IsSelected = e.IsSelected;
                }
            }
            else
                Panel.RebindItem(e);
        }

        /// <summary>
        /// Prevents keys from scrolling the panel
        /// </summary>
        /// <param name="e">Key event</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // When the control is not a tab stop, Tab is marked handled here so it goes no
            // further. Otherwise Tab takes the base path without the panel seeing it.
            if (e.Key == Key.Tab)
            {
                if (!IsTabStop)
                {
                    e.Handled = true;
                }
                else
                    base.OnPreviewKeyDown(e);
            }
            else
            {
                // Every other key goes to the panel first, and reaches the base class only if the
                // panel left it unhandled.
                _panel?.HandlePreviewKeyDown(e);

                if (!e.Handled)
                    base.OnPreviewKeyDown(e);
            }
        }

        /// <summary>
        /// Prevents keys from scrolling the panel
        /// </summary>
        /// <param name="e">Key event</param>
        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            _panel?.HandlePreviewKeyUp(e);

            if (!e.Handled)
                base.OnPreviewKeyUp(e);
        }

        /// <summary>
        /// Hit-tests at the tap position and uses the first ListViewItemView found. The control
        /// takes focus even when the tap misses every item.
        /// </summary>
        private void OnPanelTapped(object sender, C1TappedEventArgs e)
        {
            if (_panel != null)
            {
                var point = e.GetPosition(null);
                var item = this.HitTest(point)
                    .OfType<ListViewItemView>().FirstOrDefault();
                if (item != null)
                {
                    OnItemTapped(item, e);
                }

                Focus();
            }
        }
        /// <summary>
        /// Raises ItemTapped with the item view as sender; a handler that sets Handled cancels the
        /// default behavior. Otherwise focus moves to the item, and its selection toggles with the
        /// Ctrl and Shift state passed to the manager. Left taps are then marked handled, while
        /// right taps stay unhandled and keep routing.
        /// </summary>
        protected virtual void OnItemTapped(ListViewItemView item, C1TappedEventArgs e)
        {
            if (ItemTapped != null)
            {
                ItemTapped(item, e);
            }

            if (e.Handled)
                return;

            Panel.FocusIndex = item.Index;
            HandleSelectedItem(item.Index, !item.IsSelected, e.IsCtrlPressed, e.IsShiftPressed);

            if (!e.IsRightTapped)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Same hit-test as OnPanelTapped, but a hold only raises ItemHolding. It does not change
        /// selection or focus.
        /// </summary>
        private void OnPanelHolding(object sender, C1TappedEventArgs e)
        {
            if (_panel != null)
            {
                var point = e.GetPosition(null);
                var item = this.HitTest(point)
                    .OfType<ListViewItemView>()
                    .FirstOrDefault();

                if (item != null)
                {
                    OnItemHolding(item, e);
                }
            }
        }

        protected virtual void OnItemHolding(object sender, C1TappedEventArgs e)
        {
            if (ItemHolding != null)
            {
                ItemHolding(sender, e);
            }
        }
        /// <summary>
        /// Scrolls, and, if needs, changes zoom so that <paramref name="area"/> takes the whole viewport.
        /// </summary>
        /// <param name="area">The area to show.</param>
        /// <param name="changeZoomIfNecessary">Determines whether the zoon should change, if it whether necesseary, so that the area takes the whole viewport.</param>
        /// <param name="completed">An action to be performed when the area is completely within the viewport.</param>
        public void BringIntoView(Rect area, bool changeZoomIfNecessary = true, Action completed = null)
        {
            if (this._panel == null || this.ScrollViewer == null || this.Items.Count == 0) return;
            var currentArea = this.Panel.Viewport;
            // scale to fit
            double zoomFactor = this.ZoomScale;
            if (changeZoomIfNecessary)
            {
                zoomFactor = Math.Max(this.ActualMinZoom, Math.Min(this.ActualMaxZoom, Math.Min(this.ZoomScale, this.ZoomScale / (Orientation == Orientation.Vertical ? area.Width / this.ViewportWidth : area.Height / this.ViewportHeight))));
            }

            // A negative coordinate means keep this axis: it is replaced by the current viewport
            // edge, which is also in unzoomed panel coordinates.
            double? horizontalOffset, verticalOffset;
            // scroll to show the rect
            if (this.Orientation == Orientation.Horizontal)
            {
                horizontalOffset = area.Left;
                if (horizontalOffset < 0) horizontalOffset = currentArea.Left;

                verticalOffset = area.Top;
                if (verticalOffset < 0) verticalOffset = currentArea.Top;
            }
            else
            {
                horizontalOffset = area.Left;
                if (horizontalOffset < 0) horizontalOffset = currentArea.Left;
                verticalOffset = area.Top;
                if (verticalOffset < 0) verticalOffset = currentArea.Top;
            }
            
            // The offsets are in unzoomed panel coordinates; the scroll viewer takes them scaled by
            // the target zoom.
            this.ScrollViewer.ChangeView(horizontalOffset * zoomFactor, verticalOffset * zoomFactor, zoomFactor, true);
            // completed runs synchronously, right after the view change is requested.
            if (completed == null) return;

            completed();
        }

        /// <summary>
        /// Scrolls, and, if needs, changes zoom so that the item at the specified index takes the whole viewport.
        /// </summary>
        /// <param name="index">Index of the item.</param>
        /// <param name="subOffset">
        /// Sub area within (outside) the item to bring into view.
        /// <list type="bullet">
        ///     <item>
        ///         <term><see cref="Rect.X"/></term>
        ///         <description>Gets or sets offset along Horizontal axis.</description>
        ///     </item>
        ///     <item>
        ///         <term><see cref="Rect.Y"/></term>
        ///         <description>Gets or sets offset along Vertical axis.</description>
        ///     </item>
        ///     <item>
        ///         <term><see cref="Size.Width"/></term>
        ///         <description>Gets or sets width.</description>
        ///     </item>
        ///     <item>
        ///         <term><see cref="Size.Height"/></term>
        ///         <description>Gets or sets height.</description>
        ///     </item>
        /// </list>
        /// </param>
        /// <param name="changeZoomIfNecessary">Determines whether the zoon should change, if it whether necesseary, so that the item takes the whole viewport.</param>
        /// <param name="completed">An action to be performed when the item is completely within the viewport.</param>
        public void BringIndexIntoView(int index, Rect? subOffset = null, bool changeZoomIfNecessary = true, Action completed = null)
        {
            if (this._panel == null || this.ScrollViewer == null || this.Items.Count == 0) return;
            var offset = this.GetItemOffset(index);
            Rect area = new Rect();
            if (this.Orientation == Orientation.Horizontal)
            {
                area.X = offset;
            }
            else
            {
                area.Y = offset;
            }

            // displaced area within the item
            if (subOffset != null && !subOffset.Value.IsEmpty)
            {
                area = new Rect(
                    area.X + subOffset.Value.X,
                    area.Y + subOffset.Value.Y,
                    subOffset.Value.Width,
                    subOffset.Value.Height);
            }

            // move to show the item or the displaced area
            this.BringIntoView(area, changeZoomIfNecessary, completed);
        }
        /// <summary>
        /// CallerMemberName fills in the calling property's name when no name is passed.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Acts only on touch input with cross-slide enabled. It records the drag direction, and
        /// for a drag across the scroll axis it remembers the item under the finger and whether it
        /// was selected. It marks the drag handled even if no item was hit; drags along the scroll
        /// axis stay unhandled.
        /// </summary>
        private void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            if (e.PointerDeviceType == C1PointerDeviceType.Touch)
            {
                if (this.CrossSlideEnabled)
                {
                    this._dragDirection = e.Direction;
                    if (IsCrossSlide)
                    {
                        _draggedItem = ((FrameworkElement)Panel).HitTest(e.Origin).FirstOrDefault(uie => uie is ListViewItemView) as ListViewItemView;
                        if (_draggedItem != null)
                        {
                            _draggedItemIndex = _draggedItem.Index;
                            _draggedItemIsSelected = SelectionManager.Contains(_draggedItemIndex);
                        }
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// During a normal drag, the item is brought to front and its target state is its starting
        /// state, flipped once the cross-axis travel reaches HINTING_THRESHOLD. Moving back under
        /// the threshold restores the starting state. The manager is called only when the item's
        /// current state differs. An inertial delta after a flick ends the drag and flips the state
        /// unconditionally.
        /// </summary>
        private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            if (e.PointerDeviceType == C1PointerDeviceType.Touch)
            {
                if (this.CrossSlideEnabled)
                {
                    if (IsCrossSlide && _draggedItem != null)
                    {
                        var selected = _draggedItemIsSelected;
                        if (e.IsInertial)
                        {
                            e.Complete();
                            selected = !_draggedItemIsSelected;
                            if (_draggedItem.IsSelected != selected)
                                SelectionManager.HandleSelectionChange(_draggedItemIndex, selected);
                        }
                        else
                        {
                            BringToFront(_draggedItem);
                            // Travel is measured on the cross axis: X for a vertical list and Y
                            // for a horizontal one. For example, X = -25 on a vertical list counts
                            // as 25.
                            var d = Orientation == Orientation.Vertical ? e.CumulativeTranslation.X : e.CumulativeTranslation.Y;
                            if (Math.Abs(d) >= HINTING_THRESHOLD)
                            {
                                selected = !_draggedItemIsSelected;
                            }
                            // The hint moves the item along the cross axis by the current travel.
                            _draggedItem.Hinting(Orientation == Orientation.Horizontal ? Orientation.Vertical : Orientation.Horizontal, d);
                            if (_draggedItem.IsSelected != selected)
                                SelectionManager.HandleSelectionChange(_draggedItemIndex, selected);
                        }
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// True when the drag runs across the list's scroll axis: a vertical drag on a horizontal
        /// list, or a horizontal drag on a vertical list.
        /// </summary>
        private bool IsCrossSlide
        {
            get
            {
                return (Orientation == Orientation.Horizontal && _dragDirection == C1DragDirection.Vertical) ||
                       (Orientation == Orientation.Vertical && _dragDirection == C1DragDirection.Horizontal);
            }
        }

        /// <summary>
        /// Ends the hint animation on the item that was being cross-slid.
        /// </summary>
        private void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            if (e.PointerDeviceType == C1PointerDeviceType.Touch)
            {
                if (this.CrossSlideEnabled)
                {
                    if (_draggedItem != null)
                    {
                        _draggedItem.StopHinting();
                    }
                }
            }
        }
        /// <summary>
        /// Puts the given view at z-index 1 and every other panel child at 0, so the hinted item
        /// draws over its neighbors.
        /// </summary>
        private void BringToFront(ListViewItemView listBoxItem)
        {
            foreach (UIElement child in Panel.Children)
            {
                System.Windows.Controls.Panel.SetZIndex(child, child == listBoxItem ? 1 : 0);
            }
        }

        /// <summary>
        /// Determines the selection behaviour from enabled interactions list
        /// </summary>
        private void UpdateSelectionInteraction()
        {
            switch (SelectionMode)
            {
                case C1SelectionMode.None:
                    ClearSelection();
                    break;
                case C1SelectionMode.Single:
                    _updatingSelectionManager = true;
                    foreach (var selectedItem in SelectedItems ?? Enumerable.Empty<object>())
                    {
                        if (!selectedItem.Equals(SelectedItem))
                        {
                            // The value true is passed through UpdateSelectedItem as the ctrl
                            // argument of HandleSelectedItem.
                            UpdateSelectedItem(Items.IndexOf(selectedItem), false, true);
                        }
                    }
                    _updatingSelectionManager = false;
                    SyncSelectedItems();

                    break;
                case C1SelectionMode.Multiple:
                case C1SelectionMode.Extended:
                    UpdateCaptionState();
                    break;
            }
        }
        /// <summary>
        /// Cross-slide selection needs swiping enabled and a selection mode other than None.
        /// </summary>
        private bool CrossSlideEnabled
        {
            get
            {
                return this.IsSwipeEnabled && SelectionMode != C1SelectionMode.None;
            }
        }
        /// <summary>
        /// Deselects items that are selected
        /// </summary>
        public void ClearSelection()
        {
            _updatingSelectionManager = true;
            SelectionManager.ClearSelection();
            _updatingSelectionManager = false;
            SyncSelectedItems();
        }
        /// <summary>
        /// Syncs the selected items
        /// </summary>
        internal void HandleSelectedItem(int index, bool isSelected, bool ctrl = false, bool shift = false)
        {
            SelectionManager.HandleSelectionChange(index, isSelected, ctrl, shift);
            UpdateCaptionState();
        }

        /// <summary>
        /// Mirrors the manager's change onto item models and realized views. Indices outside
        /// 0..Count-1 skip the model but are still looked up in the panel. Removals are applied
        /// before additions, so an index reported in both ends up selected.
        /// </summary>
        private void SelectionManager_SelectionChanged(object sender, SelectionChangedEventArgs<int> e)
        {
            var count = Items.Count;
            foreach (var index in e.RemovedItems)
            {
                if (index >= 0 && index < count)
                    Items[index].IsSelected = false;
                var itemView = Panel.GetViewPortItemByIndex(index);
                if (itemView != null)
                    itemView.IsSelected = false;
            }
            foreach (var index in e.AddedItems)
            {
                if (index >= 0 && index < count)
                    Items[index].IsSelected = true;
                var itemView = Panel.GetViewPortItemByIndex(index);
                if (itemView != null)
                    itemView.IsSelected = true;
            }

            UpdateCaptionState();

            // Skipped during internal bulk updates, whose caller syncs once when done.
            if (!_updatingSelectionManager)
            {
                SyncSelectedItems();
            }
            OnSelectionChanged(this, e);
        }

        /// <summary>
        /// Ignores indices at or beyond Items.Count; the force argument is passed on as ctrl.
        /// </summary>
        internal void UpdateSelectedItem(int index, bool isSelected, bool force = false)
        {
            if (Items.Count > index)
            {
                HandleSelectedItem(index, isSelected, force);
            }
        }

        /// <summary>
        /// Replaces SelectedItems with a fresh lazy sequence while _updatingSelectionDP blocks the
        /// property callbacks from writing back into the manager. The first selected item becomes
        /// SelectedItem, and OnSelectedItemChanged still updates SelectedIndex from the panel
        /// during this sync. With nothing selected, SelectedItem is cleared, SelectedIndex becomes
        /// -1 and the manager's set is emptied.
        /// </summary>
        private void SyncSelectedItems()
        {
            _updatingSelectionDP = true;

            SelectedItems = GetSelectedItems();
            if (SelectedItems.Any())
            {
                var selectedItem = SelectedItems.ElementAt(0);
                if (SelectedItem == null || !selectedItem.Equals(SelectedItem))
                {
                    SelectedItem = selectedItem;
                }
            }
            else
            {
                SelectedItem = null;
                SelectedIndex = -1;
                SelectionManager.SelectedItems.Clear();
            }
            _updatingSelectionDP = false;
        }

        protected virtual void OnSelectionChanging(object sender, SelectionChangedEventArgs<int> e)
        {
            if (SelectionChanging != null)
            {
                SelectionChanging(this, e);
            }
        }

        protected virtual void OnSelectionChanged(object sender, SelectionChangedEventArgs<int> e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, e);
            }
        }

        /// <summary>
        /// Null before the template supplies the caption, and also when the caption is in its
        /// indeterminate state.
        /// </summary>
        internal bool? IsSelectAll => _elementCaption?.IsChecked;
        /// <summary>
        /// Reports whether the manager currently holds the index; returns false when the manager
        /// has no set.
        /// </summary>
        internal bool IsChecked(int index)
        {
            if (SelectionManager.SelectedItems == null)
                return false;

            return SelectionManager.SelectedItems.Contains(index);
        }

        /// <summary>
        /// Lazy. While the caption is fully checked, every item's Content is yielded whatever the
        /// manager holds. Otherwise it yields the Content at each of the manager's indices, in the
        /// order the manager enumerates them, skipping indices outside 0..Count-1.
        /// </summary>
        private IEnumerable<object> GetSelectedItems()
        {
            if (IsSelectAll == true)
            {
                foreach (ListViewItem item in Items)
                {
                    yield return item.Content;
                }
            }
            else
            {
                foreach (int index in SelectionManager.SelectedItems)
                {
                    if (index > -1 && index < Items.Count)
                    {
                        yield return Items[index].Content;
                    }
                }
            }
        }

        private void SelectAll_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateCaptionState();
        }

        /// <summary>
        /// On an enabled caption: all items selected means checked with UnSelectAllCaption, some
        /// selected means indeterminate (null), and none selected means unchecked; the last two
        /// both show SelectAllCaption. With 5 items, 2 selected gives null and 5 gives true; an
        /// empty list with nothing selected counts as all selected (0 == 0). A disabled caption is
        /// always unchecked.
        /// </summary>
        internal void UpdateCaptionState()
        {
            if (_elementCaption == null) return;

            if (_elementCaption.IsEnabled)
            {
                var selectedCount = SelectionManager.SelectedItems.Count;
                if (selectedCount != Items.Count)
                {
                    _elementCaption.Content = SelectAllCaption;
                    _elementCaption.IsChecked = selectedCount > 0 ? null : (bool?)false;
                }
                else
                {
                    _elementCaption.Content = UnSelectAllCaption;
                    _elementCaption.IsChecked = true;
                }
            }
            else
            {
                _elementCaption.IsChecked = false;
            }
        }

        /// <summary>
        /// A check box toggles before it raises Click, so IsChecked already holds the requested
        /// state. False unselects everything, true selects everything, and indeterminate does
        /// nothing. In None mode the caption is forced back to unchecked.
        /// </summary>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (SelectionMode == C1SelectionMode.None)
            {
                if (_elementCaption != null) _elementCaption.IsChecked = false;
                return;
            }

            if (IsSelectAll == false)
            {
                UnselectAll();
            }
            else if (IsSelectAll == true)
            {
                SelectAll();
            }
        }

        /// <summary>
        /// Raises ItemContainerUnloading with the item view as sender.
        /// </summary>
        internal void OnItemContainerUnloaded(ListViewItemView item)
        {
            if (ItemContainerUnloading != null) ItemContainerUnloading(item, new EventArgs());
        }

        /// <summary>
        /// Raises ItemContainerLoaded with the item view as sender.
        /// </summary>
        internal void OnItemContainerLoaded(ListViewItemView item)
        {
            if (ItemContainerLoaded != null) ItemContainerLoaded(item, new EventArgs());
        }

        /// <summary>
        /// Gives the designer ten placeholder items, but only when nothing has been added.
        /// </summary>
        private void LoadDesignTimeData()
        {
            if (Items.Count == 0)
            {
                for (int i = 0; i < 10; i++)
                {
                    Items.Add(new ListViewItem { Content = "Lorem ipsum" });
                }
            }

        }
        #endregion Helper Methods

        #region Public methods

        /// <summary>
        /// Selects all the items
        /// </summary>
        public void SelectAll()
        {
            int last = Items.Count - 1;
            SelectionManager.SelectedItems.AddRange(0, last);
            if (_elementCaption != null) _elementCaption.IsChecked = true;
            SyncSelectedItems();
            _panel?.InvalidateMeasure();
            var range = new C1OrderedSet() { new Range<int>(0, last) };
            var args = new SelectionChangedEventArgs<int>(range, new C1OrderedSet());
            OnSelectionChanging(this, args);
            OnSelectionChanged(this, args);
        }
        /// <summary>
        /// Deselects all the items
        /// </summary>
        public void UnselectAll()
        {
            int last = Items.Count - 1;
            SelectionManager.SelectedItems.RemoveRange(0, last);
            if(_elementCaption!=null) _elementCaption.IsChecked = false;
            SyncSelectedItems();
            _panel?.InvalidateMeasure();
            var range = new C1OrderedSet() { new Range<int>(0, last) };
            var args = new SelectionChangedEventArgs<int>(new C1OrderedSet(), range);
            OnSelectionChanging(this, args);
            OnSelectionChanged(this, args);
        }

        /// <summary>
        /// A ListViewItem passed in is returned as is. Any other object is matched against item
        /// Content with Equals; the result is null when nothing matches.
        /// </summary>
        private ListViewItem GetListViewItemFromModel(object model)
        {
            var item = model as ListViewItem;
            if (item != null)
                return item;

            return Items.FirstOrDefault(x => x.Content.Equals(model));
        }
        /// <summary>
        /// Removes the last item from the selection
        /// </summary>
        internal void RemoveLastItem()
        {
            int selectedIndex = SelectionManager.SelectedItems.Last();
            UpdateSelectedItem(selectedIndex, false);
        }
        /// <summary>
        /// Reads the scroll viewer without a null check, so it needs an applied template.
        /// </summary>
        internal double GetMaxWidth()
        {
            return _maxWidth + ScrollViewer.VerticalScrollBarWidth;
        }

        internal double GetItemOffset(int index)
        {
            return this.Panel.GetItemOffset(index);
        }
        #endregion Public methods

        /// <summary>
        /// These properties change how item content is laid out, so the panel is remeasured.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == HorizontalContentAlignmentProperty ||
                e.Property == VerticalContentAlignmentProperty ||
                e.Property == DisplayMemberPathProperty)
            {
                _panel?.InvalidateMeasure();
            }
        }

        #region DependencyProperties       


        #region ItemWidth		

        /// <summary>
        /// Internal target of the one-way binding from the scroll viewer set up in InitializeUI.
        /// Its callback turns offset changes into viewport updates and events.
        /// </summary>
        internal static readonly DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(C1ListView),
            new PropertyMetadata(0d, (d, a) => (d as C1ListView).OnHorizontalOffsetChanged()));
        internal static readonly DependencyProperty VerticalOffsetProperty = DependencyProperty.Register("VerticalOffset", typeof(double), typeof(C1ListView),
           new PropertyMetadata(0d, (d, a) => (d as C1ListView).OnVerticalOffsetChanged()));
        /// <summary>
        /// Its callback OnItemsSourceChanged rebuilds Items from the new source.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyPropertyEx.Register<C1ListView, IEnumerable>(nameof(ItemsSource), null,
                null, (c, o, n) => c.OnItemsSourceChanged(o, n));
        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }
        /// <summary>
        /// Defaults to NaN. A change makes the panel recompute its actual item size and remeasure.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty = DependencyPropertyEx.Register<C1ListView, double>(nameof(ItemWidth), double.NaN,
            null, (c, o, n) => c.OnItemWidthPropertyChanged(o, n));
        private void OnItemWidthPropertyChanged(double oldValue, double newValue)
        {
            OnItemWidthChanged(oldValue);
        }
        private void OnItemWidthChanged(double oldValue)
        {
            _panel?.UpdateActualItemSize();
            Refresh();
        }
        #endregion ItemWidth
        #region ItemHeight				

        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }
        /// <summary>
        /// Defaults to NaN. A change makes the panel recompute its actual item size and remeasure.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty = DependencyPropertyEx.Register<C1ListView, double>(nameof(ItemHeight), double.NaN,
            null, (c, o, n) => c.OnItemHeightPropertyChanged(o, n));
        private void OnItemHeightPropertyChanged(double oldValue, double newValue)
        {
            OnItemHeightChanged(oldValue);
        }
        private void OnItemHeightChanged(double oldValue)
        {
            _panel?.UpdateActualItemSize();
            Refresh();
        }
        #endregion ItemHeight
        #region PreviewItemTemplate

        public DataTemplate PreviewItemTemplate
        {
            get { return (DataTemplate)GetValue(PreviewItemTemplateProperty); }
            set { SetValue(PreviewItemTemplateProperty, value); }
        }
        public static readonly DependencyProperty PreviewItemTemplateProperty = DependencyPropertyEx.Register<C1ListView, DataTemplate>(nameof(PreviewItemTemplate), null,
            null, (c, o, n) => c.OnPreviewItemTemplatePropertyChanged(o, n));
        private void OnPreviewItemTemplatePropertyChanged(DataTemplate oldValue, DataTemplate newValue)
        {
        }
        #endregion PreviewItemTemplate

        #region Orientation

        /// <summary>
        /// Gets or sets the orientation of the panel
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }
        /// <summary>
        /// Defaults to Vertical. A change drops the panel's cached data, because item offsets
        /// depend on the scroll axis.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyPropertyEx.Register<C1ListView, Orientation>(nameof(Orientation), Orientation.Vertical
                , null, (c, o, n) => c.OnOrientationPropertyChanged(o, n));

        private void OnOrientationPropertyChanged(Orientation oldValue, Orientation newValue)
        {
            OnOrientationChanged(oldValue);
        }

        private void OnOrientationChanged(Orientation oldValue)
        {
            UpdatePanelOrientation();
            _panel?.InvalidateCachedData();
            Refresh();
        }
        #endregion Orientation
        #region RefreshWhileScrolling				

        public bool RefreshWhileScrolling
        {
            get { return (bool)GetValue(RefreshWhileScrollingProperty); }
            set { SetValue(RefreshWhileScrollingProperty, value); }
        }
        /// <summary>
        /// Defaults to true.
        /// </summary>
        public static readonly DependencyProperty RefreshWhileScrollingProperty = DependencyPropertyEx.Register<C1ListView, bool>(nameof(RefreshWhileScrolling), true,
           null, (c, o, n) => c.OnRefreshWhileScrollingPropertyChanged(o, n));
        private void OnRefreshWhileScrollingPropertyChanged(bool oldValue, bool newValue)
        {
        }
        #endregion RefreshWhileScrolling
        #region ViewportGap					

        public double ViewportGap
        {
            get { return (double)GetValue(ViewportGapProperty); }
            set { SetValue(ViewportGapProperty, value); }
        }
        /// <summary>
        /// Defaults to 0.5.
        /// </summary>
        public static readonly DependencyProperty ViewportGapProperty = DependencyPropertyEx.Register<C1ListView, double>(nameof(ViewportGap), 0.5,
           null, (c, o, n) => c.OnViewportGapPropertyChanged(o, n));
        private void OnViewportGapPropertyChanged(double oldValue, double newValue)
        {
        }
        #endregion ViewportGap
        #region ViewportPreviewGap					

        public double ViewportPreviewGap
        {
            get { return (double)GetValue(ViewportPreviewGapProperty); }
            set { SetValue(ViewportPreviewGapProperty, value); }
        }
        /// <summary>
        /// Defaults to 5.
        /// </summary>
        public static readonly DependencyProperty ViewportPreviewGapProperty = DependencyPropertyEx.Register<C1ListView, double>(nameof(ViewportPreviewGap), 5d,
            null, (c, o, n) => c.OnViewportPreviewGapPropertyChanged(o, n));
        private void OnViewportPreviewGapPropertyChanged(double oldValue, double newValue)
        {
        }
        #endregion ViewportPreviewGap
        #region Zoom				

        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }
        /// <summary>
        /// Defaults to 1. InitializeUI does not bind it into the scroll viewer; OnZoomChanged and
        /// the Loaded handler push it there with ChangeView.
        /// </summary>
        public static readonly DependencyProperty ZoomProperty = DependencyPropertyEx.Register<C1ListView, double>(nameof(Zoom), 1d,
            null, (c, o, n) => c.OnZoomPropertyChanged(o, n));
        private void OnZoomPropertyChanged(double oldValue, double newValue)
        {
            OnZoomChanged(oldValue);
        }
        /// <summary>
        /// Does nothing at all, not even raising ZoomChanged, while ZoomMode is Disabled, which is
        /// the default. Otherwise the offsets are captured before UpdateLayout, then reapplied
        /// together with the new zoom so the scroll position is kept.
        /// </summary>
        private void OnZoomChanged(double oldValue)
        {
            if (ZoomMode == ZoomMode.Disabled) return;
            if (_elementScrollViewer != null)
            {
                if (this._updatePostionOnZoomChanged && Panel != null)
                {
                    double horizontalOffset = ScrollViewer.HorizontalOffset;
                    double verticalOffset = ScrollViewer.VerticalOffset;
                    Panel.UpdateLayout();
                    ScrollViewer.ChangeView(horizontalOffset, verticalOffset, Zoom, true);
                }
                Refresh();
            }
            if (ZoomChanged != null) ZoomChanged(this, new EventArgs());
        }
        #endregion Zoom
        #region MinZoom				

        public double MinZoom
        {
            get { return (double)GetValue(MinZoomProperty); }
            set { SetValue(MinZoomProperty, value); }
        }
        /// <summary>
        /// Defaults to 0.3; ActualMinZoom sanitizes it before use.
        /// </summary>
        public static readonly DependencyProperty MinZoomProperty = DependencyPropertyEx.Register<C1ListView, double>(nameof(MinZoom), 0.3,
            null, (c, o, n) => c.OnMinZoomPropertyChanged(o, n));
        private void OnMinZoomPropertyChanged(double oldValue, double newValue)
        {
            OnMinZoomChanged(oldValue);
        }
        private void OnMinZoomChanged(double oldValue)
        {
            if (_panel != null) _panel.InvalidateMeasure();
        }
        #endregion MinZoom
        #region MaxZoom

        public double MaxZoom
        {
            get { return (double)GetValue(MaxZoomProperty); }
            set { SetValue(MaxZoomProperty, value); }
        }
        /// <summary>
        /// Defaults to 3; ActualMaxZoom sanitizes it before use.
        /// </summary>
        public static readonly DependencyProperty MaxZoomProperty = DependencyPropertyEx.Register<C1ListView, double>(nameof(MaxZoom), 3d,
            null, (c, o, n) => c.OnMaxZoomPropertyChanged(o, n));
        private void OnMaxZoomPropertyChanged(double oldValue, double newValue)
        {
            OnMaxZoomChanged(oldValue);
        }
        private void OnMaxZoomChanged(double oldValue)
        {
            if (_panel != null) _panel.InvalidateMeasure();
        }
        #endregion MaxZoom
        #region ZoomMode				

        public ZoomMode ZoomMode
        {
            get { return (ZoomMode)GetValue(ZoomModeProperty); }
            set { SetValue(ZoomModeProperty, value); }
        }
        /// <summary>
        /// Defaults to Disabled, which also makes OnZoomChanged ignore Zoom changes. InitializeUI
        /// binds it into the scroll viewer.
        /// </summary>
        public static readonly DependencyProperty ZoomModeProperty = DependencyPropertyEx.Register<C1ListView, ZoomMode>(nameof(ZoomMode), ZoomMode.Disabled,
            null, (c, o, n) => c.OnZoomModePropertyChanged(o, n));
        private void OnZoomModePropertyChanged(ZoomMode oldValue, ZoomMode newValue)
        {
        }

        #endregion ZoomMode

        #region VerticalScrollBarVisibility				

        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = DependencyPropertyEx.Register<C1ListView, ScrollBarVisibility>(nameof(VerticalScrollBarVisibility), ScrollBarVisibility.Auto,
            null, (c, o, n) => c.OnVerticalScrollBarVisibilityPropertyChanged(o, n));
        private void OnVerticalScrollBarVisibilityPropertyChanged(ScrollBarVisibility oldValue, ScrollBarVisibility newValue)
        {
        }
        #endregion VerticalScrollBarVisibility
        #region HorizontalScrollBarVisibility				

        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
            set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
        }
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty = DependencyPropertyEx.Register<C1ListView, ScrollBarVisibility>(nameof(HorizontalScrollBarVisibility), ScrollBarVisibility.Auto,
            null, (c, o, n) => c.OnHorizontalScrollBarVisibilityPropertyChanged(o, n));
        private void OnHorizontalScrollBarVisibilityPropertyChanged(ScrollBarVisibility oldValue, ScrollBarVisibility newValue)
        {
        }
        #endregion HorizontalScrollBarVisibility
        #region CornerRadius				

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
        public static readonly DependencyProperty CornerRadiusProperty = DependencyPropertyEx.Register<C1ListView, CornerRadius>(nameof(CornerRadius), default(CornerRadius),
            null, (c, o, n) => c.OnCornerRadiusPropertyChanged(o, n));
        private void OnCornerRadiusPropertyChanged(CornerRadius oldValue, CornerRadius newValue)
        {
        }
        #endregion CornerRadius
        #region MouseOverBrush				

        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }
        public static readonly DependencyProperty MouseOverBrushProperty = DependencyPropertyEx.Register<C1ListView, Brush>(nameof(MouseOverBrush), null,
            null, (c, o, n) => c.OnMouseOverBrushPropertyChanged(o, n));
        private void OnMouseOverBrushPropertyChanged(System.Windows.Media.Brush oldValue, System.Windows.Media.Brush newValue)
        {
        }
        #endregion MouseOverBrush
        #region FocusBrush				

        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }
        public static readonly DependencyProperty FocusBrushProperty = DependencyPropertyEx.Register<C1ListView, Brush>(nameof(FocusBrush), null,
            null, (c, o, n) => c.OnFocusBrushPropertyChanged(o, n));
        private void OnFocusBrushPropertyChanged(Brush oldValue, Brush newValue)
        {
        }
        #endregion FocusBrush
        #region IsSwipeEnabled				

        public bool IsSwipeEnabled
        {
            get { return (bool)GetValue(IsSwipeEnabledProperty); }
            set { SetValue(IsSwipeEnabledProperty, value); }
        }
        /// <summary>
        /// Defaults to true; together with SelectionMode it decides whether touch cross-slides
        /// select items.
        /// </summary>
        public static readonly DependencyProperty IsSwipeEnabledProperty = DependencyPropertyEx.Register<C1ListView, bool>(nameof(IsSwipeEnabled), true,
            null, (c, o, n) => c.OnIsSwipeEnabledPropertyChanged(o, n));
        private void OnIsSwipeEnabledPropertyChanged(bool oldValue, bool newValue)
        {
        }
        #endregion IsSwipeEnabled

        #region SelectionMode

        /// <summary>
        /// Gets or sets the selection mode, which determines the selection behaviour of the ListView
        /// </summary>
        /// <remarks>
        /// If the selection mode is set to <see cref="SelectionMode.Single"/>,
        /// <see cref="SelectAll()"/> and <see cref="UnselectAll()"/> could not be performed.
        /// </remarks>
        public C1SelectionMode SelectionMode
        {
            get { return (C1SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }
        /// <summary>
        /// Defaults to Single, the same mode the manager is given in InitializeModel.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty = DependencyPropertyEx.Register<C1ListView, C1SelectionMode>(nameof(SelectionMode), C1SelectionMode.Single,
            null, (c, o, n) => c.OnSelectionModePropertyChanged(o, n));
        private void OnSelectionModePropertyChanged(C1SelectionMode oldValue, C1SelectionMode newValue)
        {
            OnSelectionModeChanged(oldValue);
        }

        /// <summary>
        /// The selection is pruned or cleared while the manager still has the old mode. The caption
        /// state is then updated, and only after that does the manager switch to the new mode.
        /// </summary>
        private void OnSelectionModeChanged(C1SelectionMode oldValue)
        {
            UpdateSelectionInteraction();
            OnShowSelectAllChanged(!ShowSelectAll);
            SelectionManager.SelectionMode = SelectionMode;
        }
        #endregion SelectionMode
        #region SelectedItem				

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
        public static readonly DependencyProperty SelectedItemProperty = DependencyPropertyEx.Register<C1ListView, object>(nameof(SelectedItem), null,
            null, (c, o, n) => c.OnSelectedItemPropertyChanged(o, n));
        private void OnSelectedItemPropertyChanged(object oldValue, object newValue)
        {
            OnSelectedItemChanged(oldValue);
        }
        /// <summary>
        /// A non-null assignment always refreshes SelectedIndex from the panel, even during
        /// internal syncs. An outside assignment also flips the matching item's IsSelected, passes
        /// the new value to the manager, and then resyncs all selection properties once. Assigning
        /// null changes nothing here.
        /// </summary>
        private void OnSelectedItemChanged(object oldValue)
        {
            if (SelectedItem != null)
            {
                var listViewItem = GetListViewItemFromModel(SelectedItem);
                if (listViewItem != null)
                {
                    // Outside a sync, this assignment also triggers OnSelectedIndexChanged, which
                    // selects that index in the manager.
                    SelectedIndex = Panel.GetItemIndex(listViewItem);
                }
                if (!_updatingSelectionDP)
                {
                    if (listViewItem != null)
                    {
                        _updatingSelectionManager = true;
                        listViewItem.IsSelected = !listViewItem.IsSelected;
                        HandleSelectedItem(SelectedIndex, listViewItem.IsSelected);
                        _updatingSelectionManager = false;
                    }

                    SyncSelectedItems();
                }
            }
        }
        #endregion SelectedItem
        #region SelectedItems				

        public IEnumerable<object> SelectedItems
        {
            get { return (IEnumerable<object>)GetValue(SelectedItemsProperty); }
            // Only this class writes it, and always under _updatingSelectionDP, except in the
            // constructor's initial assignment.
            private set { SetValue(SelectedItemsProperty, value); }
        }
        public static readonly DependencyProperty SelectedItemsProperty = DependencyPropertyEx.Register<C1ListView, IEnumerable<object>>(nameof(SelectedItems), null,
            null, (c, o, n) => c.OnSelectedItemsPropertyChanged(o, n));
        private void OnSelectedItemsPropertyChanged(IEnumerable<object> oldValue, IEnumerable<object> newValue)
        {
            OnSelectedItemsChanged(oldValue);
        }
        /// <summary>
        /// True while the class writes the selection dependency properties itself. It makes
        /// OnSelectedItemChanged, OnSelectedItemsChanged and OnSelectedIndexChanged skip pushing
        /// values back into the manager.
        /// </summary>
        private bool _updatingSelectionDP = false;
        /// <summary>
        /// Unless the class itself is writing, replaces the manager's selection with the distinct
        /// items of the new sequence, with null treated as empty. Items matching no ListViewItem
        /// are skipped. Each match becomes SelectedIndex and is added to the manager, and the
        /// properties are synced once at the end.
        /// </summary>
        private void OnSelectedItemsChanged(IEnumerable<object> oldValue)
        {
            if (!_updatingSelectionDP)
            {
                _updatingSelectionManager = true;
                SelectionManager.ClearSelection();
                foreach (var item in (SelectedItems ?? Enumerable.Empty<object>()).Distinct())
                {
                    var listViewItem = GetListViewItemFromModel(item);
                    if (listViewItem != null)
                    {
                        _updatingSelectionManager = true;
                        SelectedIndex = Panel.GetItemIndex(listViewItem);
                        listViewItem.IsSelected = !listViewItem.IsSelected;
                        SelectionManager.HandleSelectionChange(SelectedIndex, true);
                        _updatingSelectionManager = false;
                    }
                }
                _updatingSelectionManager = false;
                SyncSelectedItems();
            }
        }
        #endregion SelectedItems
        #region ShowCheckBoxes				

        public bool ShowCheckBoxes
        {
            get { return (bool)GetValue(ShowCheckBoxesProperty); }
            set { SetValue(ShowCheckBoxesProperty, value); }
        }
        /// <summary>
        /// Defaults to false. A change remeasures the panel.
        /// </summary>
        public static readonly DependencyProperty ShowCheckBoxesProperty = DependencyPropertyEx.Register<C1ListView, bool>(nameof(ShowCheckBoxes), false,
            null, (c, o, n) => c.OnShowCheckBoxesPropertyChanged(o, n));
        private void OnShowCheckBoxesPropertyChanged(bool oldValue, bool newValue)
        {
            OnShowCheckBoxesChanged(oldValue);
        }

        private void OnShowCheckBoxesChanged(bool oldValue)
        {
            _panel?.InvalidateMeasure();
        }
        #endregion ShowCheckBoxes
        #region ShowSelectAll					

        public bool ShowSelectAll
        {
            get { return (bool)GetValue(ShowSelectAllProperty); }
            set { SetValue(ShowSelectAllProperty, value); }
        }
        public static readonly DependencyProperty ShowSelectAllProperty = DependencyPropertyEx.Register<C1ListView, bool>(nameof(ShowSelectAll), false
               , null, (c, o, n) => c.OnShowSelectAllPropertyChanged(o, n));
        private void OnShowSelectAllPropertyChanged(bool oldValue, bool newValue)
        {
            OnShowSelectAllChanged(oldValue);
        }

        /// <summary>
        /// The caption is hidden when ShowSelectAll is false. It is shown disabled in Single mode,
        /// or once loaded with no items, and shown enabled otherwise, including None mode, where
        /// SelectAll_Click keeps it unchecked.
        /// </summary>
        private void OnShowSelectAllChanged(bool oldValue)
        {
            if (ShowSelectAll)
            {
                if (SelectionMode == C1SelectionMode.Single || (_isLoaded && Items.Count == 0))
                {
                    this.GoToState("ShowDisableCaption", oldValue);
                }
                else
                {
                    this.GoToState("ShowEnableCaption", oldValue);
                }
            }
            else
                this.GoToState("HideCaption", oldValue);
        }
        #endregion ShowSelectAll
        #region CaptionStyle					

        public Style CaptionStyle
        {
            get { return (Style)GetValue(CaptionStyleProperty); }
            set { SetValue(CaptionStyleProperty, value); }
        }
        public static readonly DependencyProperty CaptionStyleProperty = DependencyPropertyEx.Register<C1ListView, Style>(nameof(CaptionStyle), null,
            null, (c, o, n) => c.OnCaptionStylePropertyChanged(o, n));
        private void OnCaptionStylePropertyChanged(Style oldValue, Style newValue)
        {
        }
        #endregion CaptionStyle
        #region SelectAllCaption				

        public string SelectAllCaption
        {
            get { return (string)GetValue(SelectAllCaptionProperty); }
            set { SetValue(SelectAllCaptionProperty, value); }
        }
        public static readonly DependencyProperty SelectAllCaptionProperty = DependencyPropertyEx.Register<C1ListView, string>(nameof(SelectAllCaption), null,
            null, (c, o, n) => c.OnSelectAllCaptionPropertyChanged(o, n));
        private void OnSelectAllCaptionPropertyChanged(string oldValue, string newValue)
        {
        }
        #endregion SelectAllCaption
        #region UnSelectAllCaption				

        public string UnSelectAllCaption
        {
            get { return (string)GetValue(UnSelectAllCaptionProperty); }
            set { SetValue(UnSelectAllCaptionProperty, value); }
        }
        public static readonly DependencyProperty UnSelectAllCaptionProperty = DependencyPropertyEx.Register<C1ListView, string>(nameof(UnSelectAllCaption), null,
            null, (c, o, n) => c.OnUnSelectAllCaptionPropertyChanged(o, n));
        private void OnUnSelectAllCaptionPropertyChanged(string oldValue, string newValue)
        {
        }
        #endregion UnSelectAllCaption


        #region SelectedIndex

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }
        /// <summary>
        /// Defaults to -1, meaning no selection.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty = DependencyPropertyEx.Register<C1ListView, int>(nameof(SelectedIndex), -1
           , null, (c, o, n) => c.OnSelectedIndexPropertyChanged(o, n));
        private void OnSelectedIndexPropertyChanged(int oldValue, int newValue)
        {
            OnSelectedIndexChanged(oldValue);
        }

        /// <summary>
        /// Outside internal syncs, a value within 0..Count-1 selects that index. A value of -1 or
        /// any out-of-range value leaves the selection unchanged.
        /// </summary>
        private void OnSelectedIndexChanged(int oldValue)
        {
            if (!_updatingSelectionDP && SelectedIndex >= 0 && SelectedIndex < Items.Count)
                HandleSelectedItem(SelectedIndex, true);
        }
        #endregion SelectedIndex

        #region SelectedBackground				

        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }
        public static readonly DependencyProperty SelectedBackgroundProperty = DependencyPropertyEx.Register<C1ListView, Brush>(nameof(SelectedBackground), null,
            null, (c, o, n) => c.OnSelectedBackgroundPropertyChanged(o, n));
        private void OnSelectedBackgroundPropertyChanged(Brush oldValue, Brush newValue)
        {
        }
        #endregion SelectedBackground

        #endregion DependencyProperties

        #region ListViewItemView helper properties
        /// <summary>
        /// Selection state of the dragged item when the cross-slide began; OnDragDelta flips
        /// relative to it.
        /// </summary>
        private bool _draggedItemIsSelected = false;

        #endregion

    }
}
