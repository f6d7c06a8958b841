using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;
using System.Linq;
using System.Windows.Media.Animation;
using System.Globalization;

namespace C1.WPF
{
    /// <summary>
    /// Represents an ItemsControl that contains items that can be zoom in/out and scroll.
    /// </summary>
    [TemplatePart(Name = ScrollViewerElementName, Type = typeof(ScrollViewer))]
    [StyleTypedProperty(Property = "ItemContainerStyle", StyleTargetType = typeof(C1ListViewerItem))]
    [LicenseProvider]
    public class C1ListViewer : C1ItemsControl, INotifyPropertyChanged
    {
        bool _isScrolling = false;
        internal bool _isZooming = false;
        double _startZoom, _startHorizontalOffset, _startVerticalOffset, _startManipulationX, _startManipulationY;
        Point _initialScreenPosition, _initialPosition, _finalPosition;
        Action _moveCompleted;
        C1ListViewerPanel _panel = null;
        Storyboard _moveStoryboard = new Storyboard();
        DoubleAnimation _moveAnimation = new DoubleAnimation();
        double _initialZoom = 1d, _finalZoom = 1d;

        internal static readonly DependencyProperty MoveAnimationProperty =
            DependencyProperty.Register("MoveAnimation", typeof(double), typeof(C1ListViewer), new PropertyMetadata(1d, (d,a) =>
            {
                (d as C1ListViewer).MoveAnimationStep((double)a.NewValue);
            }));
        internal static readonly DependencyProperty HorizontalOffsetProperty =
            DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(C1ListViewer), new PropertyMetadata(0d, (d, a) => 
            {
                (d as C1ListViewer).OnHorizontalOffsetChanged();
            }));
        internal static readonly DependencyProperty VerticalOffsetProperty =
            DependencyProperty.Register("VerticalOffset", typeof(double), typeof(C1ListViewer), new PropertyMetadata(0d, (d, a) => 
            {
                (d as C1ListViewer).OnVerticalOffsetChanged();
            }));
        internal bool _isLoaded;
        internal ScrollViewer _elementScrollViewer;
        internal const string ScrollViewerElementName = "ScrollViewer";

        static C1ListViewer()
        {
            // Override the metadata to get the customized template of generic.xaml
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ListViewer), new FrameworkPropertyMetadata(typeof(C1ListViewer)));
        }

        /// <summary>
        /// Initializes a new instance of the C1ListViewer class.
        /// </summary>
        public C1ListViewer()
        {
            SetCustomDefaultValues();
        }

        void SetCustomDefaultValues()
        {
            _moveAnimation.EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut };
            _moveAnimation.Duration = TimeSpan.FromMilliseconds(500);
            _moveAnimation.From = 0;
            _moveAnimation.To = 1;
            Storyboard.SetTarget(_moveAnimation, this);
            Storyboard.SetTargetProperty(_moveAnimation, new PropertyPath("MoveAnimation"));
            _moveStoryboard.Completed += OnMoveAnimationCompleted;
            _moveStoryboard.Children.Add(_moveAnimation);
        }

        #region Initialize

        /// <summary>
        /// Initializes the ScrollViewer part.
        /// </summary>
        protected virtual void InitializeScrollViewerPart()
        {
            // The offsets are bound from the ScrollViewer so that scroll changes reach
            // OnHorizontal/VerticalOffsetChanged and refresh the viewport.
            SetBinding(HorizontalOffsetProperty, new Binding() { Path = new PropertyPath("HorizontalOffset"), Source = _elementScrollViewer });
            SetBinding(VerticalOffsetProperty, new Binding() { Path = new PropertyPath("VerticalOffset"), Source = _elementScrollViewer });
            _elementScrollViewer.SizeChanged += OnScrollViewerSizeChanged;

            UpdateScrollViewer();
        }

        /// <summary>
        /// Initializes the Panel part.
        /// </summary>
        protected virtual void InitializePanel()
        {
            UpdateViewport();

            // Add event handler
            var tapHelper = new C1TapHelper(Panel);
            tapHelper.Tapped += OnPanelTapped;
            tapHelper.RightTapped += OnPanelTapped;
            tapHelper.Holding += OnPanelHolding;

            // The panel starts with the current Zoom, because OnZoomChanged only pushes later
            // changes.
            Panel.Zoom = Zoom;
            Panel.SetBinding(System.Windows.Controls.Panel.BackgroundProperty, this, x => x.Background);

            var scrollHelper = new C1ScrollHelper(Panel);
            scrollHelper.ScrollDelta += OnScrollDelta;

            // In design mode the zoom gestures and the ActualZoom tracking are not attached. Tap
            // and scroll still are.
            if (PlatformIndependent.IsInDesignMode(this)) return;
            var zoomHelper = new C1ZoomHelper(Panel);
            zoomHelper.ZoomStarted += OnZoomStarted;
            zoomHelper.ZoomDelta += OnZoomDelta;
            zoomHelper.ZoomCompleted += OnZoomCompleted;
            Panel.PropertyChanged += OnActualZoomPropertyChanged;

            UpdatePanelOrientation();
        }

        /// <summary>
        /// Gets the ListPanel element.
        /// </summary>
        protected internal C1ListViewerPanel Panel
        {
            // Resolved lazily because the items host exists only after the template and items
            // generation. The first successful lookup also wires up the panel handlers.
            // OnApplyTemplate resets the field so a new template gets a new panel.
            get
            {
                if (_panel == null)
                {
                    _panel = this.GetItemsHost() as C1ListViewerPanel;
                    if (_panel != null)
                    {
                        InitializePanel();
                    }
                }
                return _panel;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the VerticalOffset property changes.
        /// </summary>
        public event EventHandler VerticalOffsetChanged;
        /// <summary>
        /// Occurs when the HorizontalOffset property changes.
        /// </summary>
        public event EventHandler HorizontalOffsetChanged;
        /// <summary>
        /// Occurs when the Zoom property changes.
        /// </summary>
        public event EventHandler ZoomChanged;
        /// <summary>
        /// Occurs when an item is fully loaded.
        /// </summary>
        public event EventHandler ItemContainerLoaded;
        /// <summary>
        /// Occurs when an item is leaving the displayed range.
        /// </summary>
        public event EventHandler ItemContainerUnloading;
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Occurs when an item is clicked.
        /// </summary>
        [Obsolete("Use ItemTapped event instead.")]
        public event EventHandler<EventArgs> ItemClick;
        /// <summary>
        /// Occurs when an item is tapped.
        /// </summary>
        public event EventHandler<C1TappedEventArgs> ItemTapped;
        /// <summary>
        /// Occurs when an item is holding.
        /// </summary>
        public event EventHandler<C1TappedEventArgs> ItemHolding;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether the control is scrolling.
        /// </summary>
        public bool IsScrolling
        {
            get { return _isScrolling; }
        }

        /// <summary>
        /// Gets the ScrollViewer element.
        /// </summary>
        protected internal ScrollViewer ScrollViewer
        {
            get { return _elementScrollViewer; }
        }

        /// <summary>
        /// Gets the zooming factor render in screen.
        /// </summary>
        public double ActualZoom
        {
            // Falls back to 1 before the items host panel exists.
            get { return Panel == null ? 1 : Panel.ActualZoom; }
        }

        /// <summary>
        /// Gets a value indicating the minmum zoom factor.
        /// </summary>
        public double ActualMinZoom
        {
            get
            {
                // NaN, infinity, zero or negative values fall back to double.Epsilon, so the lower
                // bound stays positive and zoom ratios never divide by zero.
                return (double.IsNaN(MinZoom) || double.IsInfinity(MinZoom) || MinZoom < double.Epsilon)
                    ? double.Epsilon
                    : MinZoom;
            }
        }

        /// <summary>
        /// Gets a value indicating the maximum zoom factor.
        /// </summary>
        public double ActualMaxZoom
        {
            get
            {
                // Invalid or non-positive values mean no upper limit.
                return (double.IsNaN(MaxZoom) || double.IsInfinity(MaxZoom) || MaxZoom < double.Epsilon)
                    ? double.PositiveInfinity
                    : MaxZoom;
            }
        }

        /// <summary>
        /// Gets a value indicating whether it is zooming.
        /// </summary>
        public bool IsZooming
        {
            get { return _isZooming; }
            private set
            {
                _isZooming = value;
                RaisePropertyChanged("IsZooming");
            }
        }

        /// <summary>
        /// Sets Zoom without rescaling the scroll offsets. The flag is restored to true afterwards.
        /// It is not restored if the setter throws.
        /// </summary>
        internal void SetZoom(C1ZoomUnit zoom)
        {
            _updatePostionOnZoomChanged = false;
            Zoom = zoom;
            _updatePostionOnZoomChanged = true;
        }

        internal bool _updatePostionOnZoomChanged = true;

        void OnMinZoomChanged(double oldValue)
        {
            if (Panel != null) Panel.Refresh();
        }

        void OnMaxZoomChanged(double oldValue)
        {
            if (Panel != null) Panel.Refresh();
        }

        /// <summary>
        /// When the position update is enabled, the current offsets are scaled by the ratio of new
        /// to old actual zoom. Going from 1 to 2 with offset 150 gives 300. Callers that set the
        /// offsets themselves use SetZoom to skip this.
        /// </summary>
        void OnZoomChanged(C1ZoomUnit oldValue)
        {
            if (ScrollViewer != null && Panel != null)
            {
                if (_updatePostionOnZoomChanged)
                {
                    var horizontalOffset = ScrollViewer.HorizontalOffset;
                    var verticalOffset = ScrollViewer.VerticalOffset;
                    var oldActualZoom = Panel.ActualZoom;

                    Panel.Zoom = Zoom;
                    // Layout is forced so the panel's ActualZoom holds the new value before the
                    // ratio is taken.
                    Panel.UpdateLayout();

                    var actualZoom = Panel.ActualZoom;

                    ScrollViewer.ScrollToHorizontalOffset(horizontalOffset * actualZoom / oldActualZoom);
                    ScrollViewer.ScrollToVerticalOffset(verticalOffset * actualZoom / oldActualZoom);
                }
                else
                {
                    Panel.Zoom = Zoom;
                }
            }
            // Raised even when the template parts are not yet available.
            if (ZoomChanged != null) ZoomChanged(this, new System.EventArgs());
        }

        void OnActualZoomPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ActualZoom")
            {
                UpdateRenderAtScale();
                RaisePropertyChanged("ActualZoom");
            }
        }

        /// <summary>
        /// Gets the item index at position.
        /// </summary>
        /// <param name="screenPoint">The position in On-Screen coordinate.</param>
        /// <returns>Index of item, or -1 if there is no item at the position.</returns>
        public int GetIndexAt(Point screenPoint)
        {
            if (Panel != null) return Panel.GetIndexAt(GetAbsolutePoint(screenPoint));
            else return -1;
        }

        /// <summary>
        /// Adds the scroll offset to the screen point, then converts from the zoomed view to
        /// absolute coordinates. Requires both the panel and the ScrollViewer.
        /// </summary>
        Point GetAbsolutePoint(Point screenPoint)
        {
            return Panel.ConvertToAbsoluteCoordinates(new Point(ScrollViewer.HorizontalOffset + screenPoint.X, ScrollViewer.VerticalOffset + screenPoint.Y));
        }

        /// <summary>
        /// Scrolls the scroll viewer to a specified vertical offset.
        /// </summary>
        /// <param name="offset">The offset to scroll to.</param>
        public void ScrollToVerticalOffset(double offset)
        {
            if (ScrollViewer != null)
            {
                ScrollViewer.ScrollToVerticalOffset(offset);
            }
        }

        /// <summary>
        /// Scrolls the scroll viewer to a specified horizontal offset.
        /// </summary>
        /// <param name="offset">The offset to scroll to.</param>
        public void ScrollToHorizontalOffset(double offset)
        {
            if (_elementScrollViewer != null)
            {
                _elementScrollViewer.ScrollToHorizontalOffset(offset);
            }
        }

        #endregion

        #region Private Methods

        void UpdatePanelOrientation()
        {
            if (Panel != null)
            {
            }
        }

        void UpdateScrollViewer()
        {
            if (ScrollViewer != null)
            {
                ScrollViewer.HorizontalScrollBarVisibility = HorizontalScrollBarVisibility;
                ScrollViewer.VerticalScrollBarVisibility = VerticalScrollBarVisibility;
            }
        }

        void OnOrientationChanged(Orientation oldValue)
        {
            UpdatePanelOrientation();
            UpdateScrollViewer();
            if (Panel != null)
            {
                Panel.Invalidate();
            }
        }

        void OnZoomModeChanged(ZoomMode oldValue)
        {
            UpdateScrollViewer();
        }

        void OnVerticalScrollBarVisibilityChanged(ScrollBarVisibility oldValue)
        {
            UpdateScrollViewer();
        }

        void OnHorizontalScrollBarVisibilityChanged(ScrollBarVisibility oldValue)
        {
            UpdateScrollViewer();
        }

        void OnItemWidthChanged(double oldValue)
        {
            UpdateViewport();
        }

        void OnItemHeightChanged(double oldValue)
        {
            UpdateViewport();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1ListViewerItem;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            var container = new C1ListViewerItem();
            container.SetBinding(StyleProperty, new Binding().From(this, x => x.ItemStyle));
            return container;
        }

        /// <summary>
        /// Containers built for data items get their template from the selector, falling back to
        /// ItemTemplate. The preview uses PreviewItemTemplate, falling back to the same template.
        /// Items that are their own containers keep their own content.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            var container = element as C1ListViewerItem;
            if (element != item)
            {
                // Template
                var t = ItemTemplateSelector?.SelectTemplate(item, element) ?? null;
                if (t == null) t = ItemTemplate;
                var contentTemplate = t;
                container.ContentTemplate = contentTemplate;

                // Visual elements are not set as preview content, because one element cannot
                // appear in two places in the tree.
                if (!(item is FrameworkElement)) container.PreviewContent = item;
                container.PreviewContentTemplate = PreviewItemTemplate ?? contentTemplate;
            }

            // Alignments
            container.SetBinding(Control.HorizontalContentAlignmentProperty, this, x => x.HorizontalContentAlignment);
            container.SetBinding(Control.VerticalContentAlignmentProperty, this, x => x.VerticalContentAlignment);

            // The loaded event fires only after the container is fully prepared.
            container.IsPrepared = true;
            if (ItemContainerLoaded != null) ItemContainerLoaded(container, new EventArgs());
        }

        /// <summary>
        /// Reverses the preparation and returns the container to the Preview state so a recycled
        /// container starts from preview content. It is flagged as unprepared before
        /// ItemContainerUnloading is raised.
        /// </summary>
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            var container = element as C1ListViewerItem;
            container.IsPrepared = false;
            if (ItemContainerUnloading != null) ItemContainerUnloading(container, new EventArgs());

            if (element != item)
            {
                container.PreviewContent = null;
                container.PreviewContentTemplate = null;
                container.ContentTemplate = null;
                container.Content = null;
                container.State = C1ListBoxItemState.Preview;
            }
        }

        /// <summary>
        /// Only the scroll axis matching Orientation changes which items are realized, so only that
        /// axis refreshes the viewport.
        /// </summary>
        void OnVerticalOffsetChanged()
        {
            if (Orientation == Orientation.Vertical) UpdateViewport();
            RaiseVerticalOffsetChanged();
        }

        void OnHorizontalOffsetChanged()
        {
            if (Orientation == Orientation.Horizontal) UpdateViewport();
            RaiseHorizontalOffsetChanged();
        }

        internal void RaiseVerticalOffsetChanged()
        {
            if (VerticalOffsetChanged != null) VerticalOffsetChanged(this, new System.EventArgs());
        }

        internal void RaiseHorizontalOffsetChanged()
        {
            if (HorizontalOffsetChanged != null) HorizontalOffsetChanged(this, new System.EventArgs());
        }

        void OnScrollViewerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (Panel != null)
            {
                Panel.Invalidate();
            }
        }

        internal void UpdateViewport()
        {
            if (Panel != null) 
            {
                Panel.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Hit-tests from the window-relative point and raises ItemTapped for the first list item
        /// found. Taps on empty space raise nothing. Right taps are routed here too.
        /// </summary>
        void OnPanelTapped(object sender, C1TappedEventArgs e)
        {
            if (Panel != null)
            {
                var point = e.GetPosition(null);
                var item = this.HitTest(point).FirstOrDefault(uie => uie is C1ListViewerItem) as C1ListViewerItem;
                if (item != null)
                {
                    OnItemTapped(item, e);
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:ItemTapped"/> event.
        /// </summary>
        /// <param name="sender">The source of the event, typically an item (C1ListViewerItem).</param>
        /// <param name="e">The event data of the event.</param>
        protected virtual void OnItemTapped(object sender, C1TappedEventArgs e)
        {
            if (ItemTapped != null)
            {
                ItemTapped(sender, e);
            }
        }

        void OnPanelHolding(object sender, C1TappedEventArgs e)
        {
            if (Panel != null)
            {
                var point = e.GetPosition(null);
                var item = this.HitTest(point).FirstOrDefault(uie => uie is C1ListViewerItem) as C1ListViewerItem;
                if (item != null)
                {
                    OnItemHolding(item, e);
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:ItemHolding"/> event.
        /// </summary>
        /// <param name="sender">The source of the event, typically an item (C1ListViewerItem).</param>
        /// <param name="e">The event data of the event.</param>
        protected virtual void OnItemHolding(object sender, C1TappedEventArgs e)
        {
            if (ItemHolding != null)
            {
                ItemHolding(sender, e);
            }
        }

        /// <summary>
        /// A positive delta scrolls back along the current orientation.
        /// </summary>
        void OnScrollDelta(object sender, C1ScrollDeltaEventArgs e)
        {
            if (Orientation == Orientation.Vertical)
            {
                ScrollViewer.ScrollToVerticalOffset(ScrollViewer.VerticalOffset - e.DeltaScroll);
            }
            else
            {
                ScrollViewer.ScrollToHorizontalOffset(ScrollViewer.HorizontalOffset - e.DeltaScroll);
            }
        }

        /// <summary>
        /// Records the pinch anchor in zoom-independent units so OnZoomDelta can keep the same
        /// content point under the fingers. Ignored unless ZoomMode is Enabled, and then IsZooming
        /// stays false, so delta and completed events do nothing.
        /// </summary>
        void OnZoomStarted(object sender, C1ZoomStartedEventArgs e)
        {
            if (ZoomMode != WPF.ZoomMode.Enabled) return;
            IsZooming = true;
            _startZoom = ActualZoom;
            var p = e.GetPosition(ScrollViewer);
            _startManipulationX = p.X;
            _startManipulationY = p.Y;
            // The content coordinate under the finger is (screen Y + scroll offset) / zoom. At
            // zoom 2, finger Y 100 and offset 300, this gives 200.
            _startVerticalOffset = (_startManipulationY + ScrollViewer.VerticalOffset) / ActualZoom;
            var extentWidth = ScrollViewer.ExtentWidth;
            var viewportWidth = ScrollViewer.ViewportWidth;
            // When the content is narrower than the viewport it is centered, so the effective
            // offset is negative half the difference. An extent of 400 in a viewport of 600 gives
            // -100.
            var globalOffset = extentWidth >= viewportWidth ? ScrollViewer.HorizontalOffset : (extentWidth - viewportWidth) / 2;
            _startHorizontalOffset = (_startManipulationX + globalOffset) / ActualZoom;
        }

        /// <summary>
        /// Scale is cumulative from the pinch start, so the zoom is always start zoom times total
        /// scale, clamped. This avoids drift from compounding per-event ratios.
        /// </summary>
        void OnZoomDelta(object sender, C1ZoomDeltaEventArgs e)
        {
            if (IsZooming)
            {
                var newZoom = Math.Max(ActualMinZoom, Math.Min(ActualMaxZoom, _startZoom * e.UniformCumulativeScale));
                SetZoom(new C1ZoomUnit(newZoom));
                // Layout must update before the offsets are computed so ActualZoom and the panel
                // size reflect the new zoom.
                UpdateLayout();
                // Offset = content point * new zoom - finger position + pan, clamped to 0 and the
                // panel height. A content Y of 200 at zoom 3 with finger 100 and no pan gives 500.
                var offsetV = Math.Max(0.0, Math.Min(Panel.ActualHeight, _startVerticalOffset * ActualZoom - _startManipulationY + e.CumulativeTranslation.Y));
                var offsetH = Math.Max(0.0, Math.Min(Panel.ActualWidth, _startHorizontalOffset * ActualZoom - _startManipulationX + e.CumulativeTranslation.X));
                ScrollViewer.ScrollToVerticalOffset(offsetV);
                ScrollViewer.ScrollToHorizontalOffset(offsetH);
            }
        }

        /// <summary>
        /// Runs only if a pinch actually started zooming, then refreshes the render scale and the
        /// viewport once at the end.
        /// </summary>
        void OnZoomCompleted(object sender, C1ZoomCompletedEventArgs e)
        {
            if (IsZooming)
            {
                IsZooming = false;
                UpdateRenderAtScale();
                UpdateViewport();
            }
        }

        void UpdateRenderAtScale()
        {
        }

        /// <summary>
        /// Captures the start and end state for the move animation. With no anchor, the screen
        /// origin is the anchor. With no final position, the anchor point stays fixed. With no
        /// final zoom, the zoom stays. Both zoom ends are clamped to the actual min/max range.
        /// </summary>
        void BeginMoveStoryboard(Point? anchoredScreenPosition = null, Point? finalPosition = null, double? finalZoom = null, Action completed = null)
        {
            _initialScreenPosition = anchoredScreenPosition ?? new Point();
            _initialPosition = GetAbsolutePoint(_initialScreenPosition);
            _initialZoom = Math.Max(ActualMinZoom, Math.Min(ActualMaxZoom, ActualZoom));
            // IsZooming stays true until OnMoveAnimationCompleted clears it.
            IsZooming = true;
            _moveCompleted = completed;

            _finalPosition = finalPosition ?? _initialPosition;
            _finalZoom = Math.Max(ActualMinZoom, Math.Min(ActualMaxZoom, finalZoom ?? ActualZoom));

            // Restarting the storyboard while it runs begins again from coef 0 with the state
            // captured here. The earlier completion action is replaced, not run.
            _moveStoryboard.Begin();
        }

        /// <summary>
        /// Ends the move animation. The completion action is cleared before running, so it runs once
        /// per animation.
        /// </summary>
        void OnMoveAnimationCompleted(object sender, EventArgs e)
        {
            IsZooming = false;
            UpdateRenderAtScale();
            UpdateViewport();

            if (_moveCompleted != null)
            {
                var completedAction = _moveCompleted;
                _moveCompleted = null;
                completedAction();
            }
        }

        /// <summary>
        /// Interpolates the zoom geometrically: zoom = initial * (final/initial)^coef, so equal
        /// time steps give equal zoom ratios. From 1 to 4, coef 0.5 gives 2, not 2.5. Skipped when
        /// the ratio is exactly 1, so a pure scroll never touches Zoom or forces layout.
        /// </summary>
        void MoveAnimationStep(double coef)
        {
            var zoom = _initialZoom;
            var zoomChange = _finalZoom / _initialZoom;
            if (zoomChange != 1)
            {
                // The power is written as Exp(Log(ratio) * coef). With initial 0.5 and final 2,
                // coef 0.25 gives 0.5 * 4^0.25 ≈ 0.707.
                zoom = _initialZoom * Math.Exp(Math.Log(zoomChange) * coef);
                // SetZoom suppresses the offset rescaling in OnZoomChanged, because this step sets
                // both offsets itself right after.
                SetZoom(new C1ZoomUnit(zoom));
                // Layout must run before the coordinate conversions below so they use the new
                // zoom.
                UpdateLayout();
            }

            // The anchored content point moves linearly in absolute (zoom-independent) coordinates
            // from the initial to the final position.
            var newPointX = _initialPosition.X + (_finalPosition.X - _initialPosition.X) * coef;
            var newPointY = _initialPosition.Y + (_finalPosition.Y - _initialPosition.Y) * coef;
            var size = Panel.ConvertToRenderCoordinates(Panel.ConvertFromLayoutCoordinates(Panel.RenderSize));
            // The offset places the interpolated point under the anchored screen position, clamped
            // to 0 and to the panel's rendered size.
            var offsetX = Math.Max(0, Math.Min(size.Width, Panel.ConvertToRenderCoordinates(newPointX) - _initialScreenPosition.X));
            var offsetY = Math.Max(0, Math.Min(size.Height, Panel.ConvertToRenderCoordinates(newPointY) - _initialScreenPosition.Y));
            ScrollViewer.ScrollToHorizontalOffset(offsetX);
            ScrollViewer.ScrollToVerticalOffset(offsetY);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Scrolls to appropriate offset and changes zoom to properly display the specified area in the viewport.
        /// </summary>
        /// <param name="area">The rectangle area to be displayed in the viewport.</param>
        /// <param name="changeZoomIfNecessary">true to change zooming, false otherwise.</param>
        /// <param name="completed">An action when the animation is completed.</param>
        public void BringIntoView(Rect area, bool changeZoomIfNecessary = true, Action completed = null)
        {
            if (ScrollViewer != null && Panel != null)
            {
                var beginZoom = ActualZoom;
                Point initialOffset;
                var endZoom = beginZoom;
                var viewport = Panel.GetViewport();
                if (changeZoomIfNecessary)
                {
                    // Zoom can only decrease, scaled by how much the area's cross-axis size
                    // exceeds the viewport. An area 800 wide in a 400 viewport at zoom 1 gives
                    // 0.5. Then it is clamped to the min/max. A zero viewport size divides by
                    // zero.
                    endZoom = Math.Max(ActualMinZoom, Math.Min(ActualMaxZoom, Math.Min(beginZoom, beginZoom / (
                        Orientation == Orientation.Vertical ? area.Width / viewport.Width : area.Height / viewport.Height))));
                }
                if (Orientation == Orientation.Vertical)
                {
                    var offsetX = Panel.ConvertToAbsoluteCoordinates(Math.Min(area.Left, Math.Max(area.Right - viewport.Width, ScrollViewer.HorizontalOffset)));
                    var offsetY = Panel.ConvertToAbsoluteCoordinates(Math.Min(area.Top, Math.Max(area.Bottom - viewport.Height, ScrollViewer.VerticalOffset)));
                    initialOffset = new Point(offsetX, offsetY);
                }
                else
                {
                    var offsetX = Panel.ConvertToAbsoluteCoordinates(Math.Min(area.Left, Math.Max(area.Right - viewport.Width, ScrollViewer.HorizontalOffset)));
                    var offsetY = Panel.ConvertToAbsoluteCoordinates(Math.Min(area.Top, Math.Max(area.Bottom - viewport.Height, ScrollViewer.VerticalOffset)));
                    initialOffset = new Point(offsetX, offsetY);
                }
                BeginMoveStoryboard(finalPosition: initialOffset, finalZoom: endZoom, completed: completed);
            }
        }

        /// <summary>
        /// Scrolls to appropriate offset and changes zoom to properly display the item at the specified index in the viewport. 
        /// Optionally specify an offset range inside the item to be displayed instead of the entire item.
        /// </summary>
        /// <param name="index">The index of item to display.</param>
        /// <param name="subOffset">The offset range inside the item to be displayed instead of the entire item.</param>
        /// <param name="changeZoomIfNecessary">true to change zooming, false otherwise.</param>
        /// <param name="completed">An action when the animation is completed.</param>
        public void BringIndexIntoView(int index, Rect? subOffset = null, bool changeZoomIfNecessary = true, Action completed = null)
        {
            if (Panel != null)
            {
                var rect = Panel.GetItemPosition(index);
                if (subOffset.HasValue && !subOffset.Value.IsEmpty)
                {
                    // The sub-rectangle is converted to render coordinates and offset from the
                    // item's top-left. An empty sub-rectangle means the whole item.
                    subOffset = Panel.ConvertToRenderCoordinates(subOffset.Value);
                    rect = new Rect(rect.X + subOffset.Value.X, rect.Y + subOffset.Value.Y, subOffset.Value.Width, subOffset.Value.Height);
                }
                BringIntoView(rect, changeZoomIfNecessary, completed);
            }
        }

        /// <summary>
        /// Begins an animation that changes the Zoom factor with specified target factor around the specified anchor position.
        /// </summary>
        /// <param name="targetZoom">The Zoom factor to change to.</param>
        /// <param name="screenPoint">The screen position to use as the center of the zoom effect.</param>
        /// <param name="completed">An action when the animation is completed.</param>
        public void ZoomAnimation(double targetZoom, Point screenPoint, Action completed)
        {
            BeginMoveStoryboard(anchoredScreenPosition: screenPoint, finalZoom: targetZoom, completed: completed);
        }

        double CalculateMaxScaleForBitmapCache()
        {
            return ActualZoom;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Raises the PropertyChanged event for the specified property.
        /// </summary>
        /// <param name="propertyName">The propertyName argument must be the
        /// name of a property on this class or an
        /// InvalidOperationException exception will be thrown when attempting to bind to this property.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // The handler is read twice, so a concurrent unsubscribe between the check and the
            // call could leave it null.
            if (this.PropertyChanged != null) 
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

 		/// <summary>
		/// Identifies the ItemWidth dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemWidthProperty =
 			DependencyProperty.Register("ItemWidth",
		 		typeof(System.Double), typeof(C1ListViewer),
				new System.Windows.PropertyMetadata(double.NaN, new PropertyChangedCallback(OnItemWidthPropertyChanged)));
			/// <summary>
		/// Gets or sets the width of the items in a C1ListViewer.
		/// </summary>
		public System.Double ItemWidth
		{
			get
			{
				return (System.Double)GetValue(ItemWidthProperty);
			}
			set
			{
				SetValue(ItemWidthProperty, value);
			}
		}
	
 		static void OnItemWidthPropertyChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var c = d as C1ListViewer;
			System.Diagnostics.Debug.Assert(c != null);
			 var oldValue = (System.Double)e.OldValue;
			c.OnItemWidthChanged(oldValue);
		}
		
 		/// <summary>
		/// Identifies the ItemHeight dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemHeightProperty =
 			DependencyProperty.Register("ItemHeight",
		 		typeof(System.Double), typeof(C1ListViewer),
				new System.Windows.PropertyMetadata(double.NaN, new PropertyChangedCallback(OnItemHeightPropertyChanged)));
			/// <summary>
		/// Gets or sets the height of the items in the C1ListViewer.
		/// </summary>
		public System.Double ItemHeight
		{
			get
			{
				return (System.Double)GetValue(ItemHeightProperty);
			}
			set
			{
				SetValue(ItemHeightProperty, value);
			}
		}
	
 		static void OnItemHeightPropertyChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var c = d as C1ListViewer;
			System.Diagnostics.Debug.Assert(c != null);
			 var oldValue = (System.Double)e.OldValue;
			c.OnItemHeightChanged(oldValue);
		}
	
 		/// <summary>
		/// Identifies the PreviewItemTemplate dependency property.
		/// </summary>
		public static readonly DependencyProperty PreviewItemTemplateProperty =
 			DependencyProperty.Register("PreviewItemTemplate",
		 		typeof(DataTemplate), typeof(C1ListViewer),
				null);
			/// <summary>
		/// Gets or sets the data template that is used to display the item's content in small zoom.
		/// </summary>
		public DataTemplate PreviewItemTemplate
		{
			get
			{
				return (DataTemplate)GetValue(PreviewItemTemplateProperty);
			}
			set
			{
				SetValue(PreviewItemTemplateProperty, value);
			}
		}
	
 		/// <summary>
		/// Identifies the Orientation dependency property.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty =
 			DependencyProperty.Register("Orientation",
		 		typeof(Orientation), typeof(C1ListViewer),
				new System.Windows.PropertyMetadata(Orientation.Vertical, new PropertyChangedCallback(OnOrientationPropertyChanged)));
			/// <summary>
		/// Gets or sets the orientation used to arrange the items.
		/// </summary>
		public Orientation Orientation
		{
			get
			{
				return (Orientation)GetValue(OrientationProperty);
			}
			set
			{
				SetValue(OrientationProperty, value);
			}
		}
	
 		static void OnOrientationPropertyChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var c = d as C1ListViewer;
			System.Diagnostics.Debug.Assert(c != null);
			 var oldValue = (Orientation)e.OldValue;
			c.OnOrientationChanged(oldValue);
		}
		
 		/// <summary>
		/// Identifies the RefreshWhileScrolling dependency property.
		/// </summary>
		public static readonly DependencyProperty RefreshWhileScrollingProperty =
 			DependencyProperty.Register("RefreshWhileScrolling",
		 		typeof(System.Boolean), typeof(C1ListViewer),
				new System.Windows.PropertyMetadata(true));
			/// <summary>
		/// Gets or sets a value that indicates whether items are updated (loaded and unloaded) during scrolling.
		/// </summary>
		public System.Boolean RefreshWhileScrolling
		{
			get
			{
				return (System.Boolean)GetValue(RefreshWhileScrollingProperty);
			}
			set
			{
				SetValue(RefreshWhileScrollingProperty, value);
			}
		}
		
 		/// <summary>
		/// Identifies the ViewportGap dependency property.
		/// </summary>
		public static readonly DependencyProperty ViewportGapProperty =
 			DependencyProperty.Register("ViewportGap",
		 		typeof(System.Double), typeof(C1ListViewer),
				new System.Windows.PropertyMetadata(0.5));
			/// <summary>
		/// Gets or sets the gap (in zoom=1 coordinate) around the viewport that exceptionally displays items in full size.
		/// </summary>
		public System.Double ViewportGap
		{
			get
			{
				return (System.Double)GetValue(ViewportGapProperty);
			}
			set
			{
				SetValue(ViewportGapProperty, value);
			}
		}
		
 		/// <summary>
		/// Identifies the ViewportPreviewGap dependency property.
		/// </summary>
		public static readonly DependencyProperty ViewportPreviewGapProperty =
 			DependencyProperty.Register("ViewportPreviewGap",
		 		typeof(System.Double), typeof(C1ListViewer),
				new System.Windows.PropertyMetadata(5.0));
			/// <summary>
		/// Gets or sets the gap (in zoom=1 coordinate) around the viewport that exceptionally displays items in preview mode.
		/// </summary>
		public System.Double ViewportPreviewGap
		{
			get
			{
				return (System.Double)GetValue(ViewportPreviewGapProperty);
			}
			set
			{
				SetValue(ViewportPreviewGapProperty, value);
			}
		}
	
 		/// <summary>
		/// Identifies the Zoom dependency property.
		/// </summary>
		public static readonly DependencyProperty ZoomProperty =
 			DependencyProperty.Register("Zoom",
		 		typeof(C1ZoomUnit), typeof(C1ListViewer),
				new System.Windows.PropertyMetadata(new C1ZoomUnit(1.0), new PropertyChangedCallback(OnZoomPropertyChanged)));
			/// <summary>
		/// Gets or sets the zoom factor of the items.
		/// </summary>
		public C1ZoomUnit Zoom
		{
			get
			{
				return (C1ZoomUnit)GetValue(ZoomProperty);
			}
			set
			{
				SetValue(ZoomProperty, value);
			}
		}
	
 		static void OnZoomPropertyChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var c = d as C1ListViewer;
			System.Diagnostics.Debug.Assert(c != null);
			 var oldValue = (C1ZoomUnit)e.OldValue;
			c.OnZoomChanged(oldValue);
		}
	
 		/// <summary>
		/// Identifies the MinZoom dependency property.
		/// </summary>
		public static readonly DependencyProperty MinZoomProperty =
 			DependencyProperty.Register("MinZoom",
		 		typeof(System.Double), typeof(C1ListViewer),
				new System.Windows.PropertyMetadata(0.3, new PropertyChangedCallback(OnMinZoomPropertyChanged)));
			/// <summary>
		/// Gets or sets the minimum zoom factor.
		/// </summary>
		public System.Double MinZoom
		{
			get
			{
				return (System.Double)GetValue(MinZoomProperty);
			}
			set
			{
				SetValue(MinZoomProperty, value);
			}
		}
	
 		static void OnMinZoomPropertyChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var c = d as C1ListViewer;
			System.Diagnostics.Debug.Assert(c != null);
			 var oldValue = (System.Double)e.OldValue;
			c.OnMinZoomChanged(oldValue);
		}
	
 		/// <summary>
		/// Identifies the MaxZoom dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxZoomProperty =
 			DependencyProperty.Register("MaxZoom",
		 		typeof(System.Double), typeof(C1ListViewer),
				new System.Windows.PropertyMetadata(3.0, new PropertyChangedCallback(OnMaxZoomPropertyChanged)));
			/// <summary>
		/// Gets or sets the maximum zoom factor.
		/// </summary>
		public System.Double MaxZoom
		{
			get
			{
				return (System.Double)GetValue(MaxZoomProperty);
			}
			set
			{
				SetValue(MaxZoomProperty, value);
			}
		}
	
 		static void OnMaxZoomPropertyChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var c = d as C1ListViewer;
			System.Diagnostics.Debug.Assert(c != null);
			 var oldValue = (System.Double)e.OldValue;
			c.OnMaxZoomChanged(oldValue);
		}
	
 		/// <summary>
		/// Identifies the ZoomMode dependency property.
		/// </summary>
		public static readonly DependencyProperty ZoomModeProperty =
 			DependencyProperty.Register("ZoomMode",
		 		typeof(ZoomMode), typeof(C1ListViewer),
				new System.Windows.PropertyMetadata(ZoomMode.Enabled, new PropertyChangedCallback(OnZoomModePropertyChanged)));
			/// <summary>
		/// Gets or sets ZoomMode enumeration member that indicates whether the items can be zoomed.
		/// </summary>
		public ZoomMode ZoomMode
		{
			get
			{
				return (ZoomMode)GetValue(ZoomModeProperty);
			}
			set
			{
				SetValue(ZoomModeProperty, value);
			}
		}
	
 		static void OnZoomModePropertyChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var c = d as C1ListViewer;
			System.Diagnostics.Debug.Assert(c != null);
			 var oldValue = (ZoomMode)e.OldValue;
			c.OnZoomModeChanged(oldValue);
		}
	
 		/// <summary>
		/// Identifies the VerticalScrollBarVisibility dependency property.
		/// </summary>
		public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
 			DependencyProperty.Register("VerticalScrollBarVisibility",
		 		typeof(ScrollBarVisibility), typeof(C1ListViewer),
				new System.Windows.PropertyMetadata(ScrollBarVisibility.Auto, new PropertyChangedCallback(OnVerticalScrollBarVisibilityPropertyChanged)));
			/// <summary>
		/// Gets or sets VerticalScrollBarVisibility.
		/// </summary>
		public ScrollBarVisibility VerticalScrollBarVisibility
		{
			get
			{
				return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty);
			}
			set
			{
				SetValue(VerticalScrollBarVisibilityProperty, value);
			}
		}
	
 		static void OnVerticalScrollBarVisibilityPropertyChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var c = d as C1ListViewer;
			System.Diagnostics.Debug.Assert(c != null);
			 var oldValue = (ScrollBarVisibility)e.OldValue;
			c.OnVerticalScrollBarVisibilityChanged(oldValue);
		}
	
 		/// <summary>
		/// Identifies the HorizontalScrollBarVisibility dependency property.
		/// </summary>
		public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =
 			DependencyProperty.Register("HorizontalScrollBarVisibility",
		 		typeof(ScrollBarVisibility), typeof(C1ListViewer),
				new System.Windows.PropertyMetadata(ScrollBarVisibility.Auto, new PropertyChangedCallback(OnHorizontalScrollBarVisibilityPropertyChanged)));
			/// <summary>
		/// Gets or sets HorizontalScrollBarVisibility.
		/// </summary>
		public ScrollBarVisibility HorizontalScrollBarVisibility
		{
			get
			{
				return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty);
			}
			set
			{
				SetValue(HorizontalScrollBarVisibilityProperty, value);
			}
		}
	
 		static void OnHorizontalScrollBarVisibilityPropertyChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var c = d as C1ListViewer;
			System.Diagnostics.Debug.Assert(c != null);
			 var oldValue = (ScrollBarVisibility)e.OldValue;
			c.OnHorizontalScrollBarVisibilityChanged(oldValue);
		}
	
 		/// <summary>
		/// Identifies the CornerRadius dependency property.
		/// </summary>
		public static readonly DependencyProperty CornerRadiusProperty =
 			DependencyProperty.Register("CornerRadius",
		 		typeof(CornerRadius), typeof(C1ListViewer),
				null);
			/// <summary>
		/// Gets or sets CornerRadius.
		/// </summary>
		public CornerRadius CornerRadius
		{
			get
			{
				return (CornerRadius)GetValue(CornerRadiusProperty);
			}
			set
			{
				SetValue(CornerRadiusProperty, value);
			}
		}
		
 		/// <summary>
		/// Identifies the ButtonBackground dependency property.
		/// </summary>
		public static readonly DependencyProperty ButtonBackgroundProperty =
 			DependencyProperty.Register("ButtonBackground",
		 		typeof(Brush), typeof(C1ListViewer),
				null);
			/// <summary>
		/// Gets or sets ButtonBackground.
		/// </summary>
		public Brush ButtonBackground
		{
			get
			{
				return (Brush)GetValue(ButtonBackgroundProperty);
			}
			set
			{
				SetValue(ButtonBackgroundProperty, value);
			}
		}
		
 		/// <summary>
		/// Identifies the ButtonForeground dependency property.
		/// </summary>
		public static readonly DependencyProperty ButtonForegroundProperty =
 			DependencyProperty.Register("ButtonForeground",
		 		typeof(Brush), typeof(C1ListViewer),
				null);
			/// <summary>
		/// Gets or sets ButtonForeground.
		/// </summary>
		public Brush ButtonForeground
		{
			get
			{
				return (Brush)GetValue(ButtonForegroundProperty);
			}
			set
			{
				SetValue(ButtonForegroundProperty, value);
			}
		}
		
 		/// <summary>
		/// Identifies the PressedBrush dependency property.
		/// </summary>
		public static readonly DependencyProperty PressedBrushProperty =
 			DependencyProperty.Register("PressedBrush",
		 		typeof(Brush), typeof(C1ListViewer),
				null);
			/// <summary>
		/// Gets or sets PressedBrush.
		/// </summary>
		public Brush PressedBrush
		{
			get
			{
				return (Brush)GetValue(PressedBrushProperty);
			}
			set
			{
				SetValue(PressedBrushProperty, value);
			}
		}
		
 		/// <summary>
		/// Identifies the MouseOverBrush dependency property.
		/// </summary>
		public static readonly DependencyProperty MouseOverBrushProperty =
 			DependencyProperty.Register("MouseOverBrush",
		 		typeof(Brush), typeof(C1ListViewer),
				null);
			/// <summary>
		/// Gets or sets MouseOverBrush.
		/// </summary>
		public Brush MouseOverBrush
		{
			get
			{
				return (Brush)GetValue(MouseOverBrushProperty);
			}
			set
			{
				SetValue(MouseOverBrushProperty, value);
			}
		}
		
 		/// <summary>
		/// Identifies the IsSwipeEnabled dependency property.
		/// </summary>
		public static readonly DependencyProperty IsSwipeEnabledProperty =
 			DependencyProperty.Register("IsSwipeEnabled",
		 		typeof(System.Boolean), typeof(C1ListViewer),
				new System.Windows.PropertyMetadata(true));
			/// <summary>
		/// Gets or sets a value indicating whether the user can drag or swipe the ListViewer to scroll the items.
		/// </summary>
		public System.Boolean IsSwipeEnabled
		{
			get
			{
				return (System.Boolean)GetValue(IsSwipeEnabledProperty);
			}
			set
			{
				SetValue(IsSwipeEnabledProperty, value);
			}
		}
		#endregion

		void OnBeforeApplyTemplate()
		{
			if (_panel != null)
			{
				_panel = null;
			}
		}

		/// <summary>
		/// The panel cache is cleared first so the new template's items host is looked up again. A
		/// missing ScrollViewer part throws outside design mode unless there is no template at all.
		/// In that case _isLoaded stays false.
		/// </summary>
		public override void OnApplyTemplate()
		{
			OnBeforeApplyTemplate();
			string errors = string.Empty;
			base.OnApplyTemplate();
			_isLoaded = true;
			
			// parts
			_elementScrollViewer = GetTemplateChild<ScrollViewer>(ScrollViewerElementName, true, ref errors);
			// Initialized before the error check. It is skipped only when the part is missing or
			// of the wrong type.
			if (_elementScrollViewer != null) InitializeScrollViewerPart();

			// Fail:			
			if (!string.IsNullOrEmpty(errors))
			{
				_isLoaded = false;

				if (Template == null)
				{
					return;
				}

				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1ListViewer.\nDetails: {0}", errors));
				}
			}
		}

		T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			var templateChild = GetTemplateChild(childName);

			// Note: wrong template part is not handled well due to its dynamic nature
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, templateChild, required, ref errors);
			
			return templateChild as T;
		}

		static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			var templateChild = root.Resources[resourceName];

			// Note: wrong template part is not handled well due to its dynamic nature
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, templateChild, required, ref errors);
			
			return templateChild as T;
		}

		static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}
    }
}
