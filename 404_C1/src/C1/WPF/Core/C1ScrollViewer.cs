/*
 * Implements a zoomable, scrollable WPF control that draws seven visual children itself: a content
 * presenter, three frozen header presenters, two scroll bars and a corner border. Layout measures
 * the headers and content and arranges every presenter at the origin. UpdateView then places them
 * with render scale, translation and clip, so the headers stay frozen while the content scrolls.
 * Scroll-helper input, touch panning, pinch zooming, scroll bar dragging and ChangeView each build
 * a candidate C1ScrollViewerView and pass it through GetViewInsideBorders. The private
 * OnViewChanged then stores that view in _currentView, redraws, and raises ViewChanging and
 * ViewChanged. In Auto mode the scroll bars are shown on activity and hidden again three seconds
 * after the last activity.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Windows.Input;

using MouseButtonState = System.Windows.Input.MouseButtonState;

using MouseEventArgs = System.Windows.Input.MouseEventArgs;

using MouseEventHandler = System.Windows.Input.MouseEventHandler;

using MouseWheelEventArgs = System.Windows.Input.MouseWheelEventArgs;

using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;




namespace C1.WPF.Core
{
    /// <summary>
    /// Represents a scrollable area that can contain other objects, and can be zoomed.
    /// </summary>
    public class C1ScrollViewer : ContentControl, IDependencyObject
    {

        #region ** fields

        /// <summary>
        /// Hosts Content; it is scrolled on both axes, scaled by the zoom factor and clipped to the
        /// visible scrolling area in UpdateView.
        /// </summary>
        private ContentPresenter _contentPresenter;
        /// <summary>
        /// Hosts TopLeftHeader; UpdateView only scales it, never translates or clips it, so it
        /// stays in the corner.
        /// </summary>
        private ContentPresenter _topLeftPresenter;
        /// <summary>
        /// _topPresenter hosts TopHeader and follows horizontal scrolling only; _leftPresenter
        /// hosts LeftHeader and follows vertical scrolling only.
        /// </summary>
        private ContentPresenter _topPresenter;
        private ContentPresenter _leftPresenter;

        /// <summary>
        /// The scroll bars raise Scroll into OnHorizontalScroll and OnVerticalScroll, and
        /// UpdateView writes Maximum, ViewportSize and Value back to them after every view change.
        /// </summary>
        private ScrollViewerScrollBar _horizontalScrollbar;
        private ScrollViewerScrollBar _verticalScrollBar;
        /// <summary>
        /// Fills the square where the two scroll bars meet; its alpha follows the shown and
        /// maximized state of the bars.
        /// </summary>
        private Border _bottomRightPresenter;

        /// <summary>
        /// True when the current scroll-helper gesture moves vertically; OnScrollStarted decides it
        /// once per gesture from the Shift key.
        /// </summary>
        private bool _verticalScroll;
        /// <summary>
        /// Offsets and zoom captured when a scroll, drag or zoom gesture starts; each delta
        /// rebuilds the view from these values plus the cumulative movement, rather than adding
        /// per-event steps.
        /// </summary>
        private double _startingX;
        private double _startingY;
        /// <summary>
        /// Unscaled content coordinate, measured from the end of the frozen band, that lay under
        /// the pointer when the zoom gesture started; the zoom handlers keep this point under the
        /// pointer.
        /// </summary>
        private double _anchorX;
        private double _anchorY;
        private double _startingScale;
        /// <summary>
        /// Pointer position relative to this control at zoom start, used together with the anchor
        /// in the zoom handlers.
        /// </summary>
        private Point _startingPosition;

        /// <summary>
        /// Stamp of the latest TouchVerticalScrollbar or TouchHorizontalScrollbar call; a delayed
        /// hide runs only if no newer call has overwritten the stamp.
        /// </summary>
        private DateTime _verticalScrollbarTimeStamp;
        private DateTime _horizontalScrollbarTimeStamp;

        /// <summary>
        /// Notification thresholds for OnViewChanged; at zero, any offset difference or any zoom
        /// ratio other than 1 counts as a change worth notifying.
        /// </summary>
        private readonly double ZoomThreshold = 0;

        private const double Threshold = 0;

        /// <summary>
        /// Whether each scroll bar is currently shown through its alpha, kept apart from the WPF
        /// Visibility that UpdateScrollbarsVisibility sets.
        /// </summary>
        private bool _horizontalScrollbarVisible = false;
        private bool _verticalScrollbarVisible = false;

        /// <summary>
        /// The displayed view, which HorizontalOffset, VerticalOffset and ZoomFactor read;
        /// _lastNotifiedView is the last view that raised ViewChanged and is the baseline for
        /// threshold checks.
        /// </summary>
        private C1ScrollViewerView _currentView = new C1ScrollViewerView(0, 0, 1);
        private C1ScrollViewerView _lastNotifiedView = new C1ScrollViewerView(0, 0, 1);

        /// <summary>
        /// Unscaled size of the frozen header band, stored by ArrangeOverride and used for placing,
        /// clipping, extent and zoom anchoring.
        /// </summary>
        internal double FrozenWidth { get; set; }
        internal double FrozenHeight { get; set; }

        /// <summary>
        /// Unscaled size of the scrolling part, the larger arranged size of header and content
        /// along each axis, stored by ArrangeOverride.
        /// </summary>
        internal double ScrollingWidth { get; set; }
        internal double ScrollingHeight { get; set; }

        /// <summary>
        /// Space reserved for the scroll bars; it is non-zero only when the visibility is Visible,
        /// so Auto and Hidden bars are drawn over the content.
        /// </summary>
        internal double VerticalScrollBarWidth { get; set; }
        internal double HorizontalScrollBarHeight { get; set; }
        #endregion


        #region ** initialization
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ScrollViewer" /> class.
        /// </summary>
        public C1ScrollViewer()
        {
            // All children, helpers and event handlers are created once here; later content or
            // header changes flow in through bindings and a new measure.
            InitializeUI();
        }

        private void InitializeUI()
        {
            _contentPresenter = new ContentPresenter();
            _topLeftPresenter = new ContentPresenter();
            _topPresenter = new ContentPresenter();
            _leftPresenter = new ContentPresenter();

            _horizontalScrollbar = new ScrollViewerScrollBar()
            {
                Orientation = Orientation.Horizontal
            };
            _verticalScrollBar = new ScrollViewerScrollBar()
            {
                Orientation = Orientation.Vertical
            };
            _bottomRightPresenter = new Border()
            {
                Background = new SolidColorBrush(Color.FromRgb(240, 240, 240))
            };

            // Each scrolling presenter gets a group holding a scale followed by a translation, so
            // the translation is applied in screen units after scaling.
            _contentPresenter.RenderTransform = new TransformGroup()
            {
                Children = new TransformCollection(new Transform[] { new ScaleTransform(), new TranslateTransform() })
            };

            _topLeftPresenter.RenderTransform = new TransformGroup()
            {
                Children = new TransformCollection(new Transform[] { new ScaleTransform(), new TranslateTransform() })
            };

            _topPresenter.RenderTransform = new TransformGroup()
            {
                Children = new TransformCollection(new Transform[] { new ScaleTransform(), new TranslateTransform() })
            };

            _leftPresenter.RenderTransform = new TransformGroup()
            {
                Children = new TransformCollection(new Transform[] { new ScaleTransform(), new TranslateTransform() })
            };


            // Clip geometries for the three presenters that move; the top-left presenter gets none
            // because it never moves.
            _contentPresenter.Clip = new RectangleGeometry();
            _topPresenter.Clip = new RectangleGeometry();
            _leftPresenter.Clip = new RectangleGeometry();


            // Each presenter shows the matching property of this control through a binding on its
            // ContentProperty, so new content or headers appear without rebuilding the tree.
            _contentPresenter.SetBinding(ContentControl.ContentProperty, this, "Content", BindingMode.Default, null, true);
            _topLeftPresenter.SetBinding(ContentControl.ContentProperty, this, "TopLeftHeader", BindingMode.Default, null, true);
            _topPresenter.SetBinding(ContentControl.ContentProperty, this, "TopHeader", BindingMode.Default, null, true);
            _leftPresenter.SetBinding(ContentControl.ContentProperty, this, "LeftHeader", BindingMode.Default, null, true);

            // These seven calls must stay in step with VisualChildrenCount and the cases of
            // GetVisualChild.
            AddVisualChild(_contentPresenter);
            AddVisualChild(_topLeftPresenter);
            AddVisualChild(_topPresenter);
            AddVisualChild(_leftPresenter);

            AddVisualChild(_horizontalScrollbar);
            AddVisualChild(_verticalScrollBar);
            AddVisualChild(_bottomRightPresenter);

            // Only Auto bars may minimize, and only Visible bars start shown, so Auto and Hidden
            // bars begin with alpha 0.
            _horizontalScrollbar.Minimized += OnScrollbarMinimizedOrMaximized;
            _horizontalScrollbar.Maximized += OnScrollbarMinimizedOrMaximized;
            _horizontalScrollbar.CanMinimize = HorizontalScrollBarVisibility == ScrollBarVisibility.Auto;
            _horizontalScrollbarVisible = HorizontalScrollBarVisibility == ScrollBarVisibility.Visible;

            _verticalScrollBar.Minimized += OnScrollbarMinimizedOrMaximized;
            _verticalScrollBar.Maximized += OnScrollbarMinimizedOrMaximized;
            _verticalScrollBar.CanMinimize = VerticalScrollBarVisibility == ScrollBarVisibility.Auto;
            _verticalScrollbarVisible = VerticalScrollBarVisibility == ScrollBarVisibility.Visible;


            // A size change in any presenter makes the current view be re-checked against the new
            // bounds in OnDimensionsChanged.
            _contentPresenter.SizeChanged += OnPresenterSizeChanged;
            _topLeftPresenter.SizeChanged += OnPresenterSizeChanged;
            _topPresenter.SizeChanged += OnPresenterSizeChanged;
            _leftPresenter.SizeChanged += OnPresenterSizeChanged;

            // The drag helper is set up for touch, mouse button, mouse move and wheel input, but
            // OnDragPreview cancels every drag whose device is not touch.
            var dragHelper = new C1DragHelper(
                this,
                C1DragHelperMode.Touch | C1DragHelperMode.TouchPanning | C1DragHelperMode.MouseLeftButtonDown | C1DragHelperMode.MouseMove | C1DragHelperMode.MouseWheel
            );
            dragHelper.DragPreview += OnDragPreview;
            dragHelper.DragStarted += OnDragStarted;
            dragHelper.DragDelta += OnDragDelta;
            dragHelper.DragCompleted += OnDragCompleted;

            // The scroll helper works on both axes; its events are handled by OnScrollStarted,
            // OnScrollDelta and OnScrollCompleted.
            var scrollHelper = new C1ScrollHelper(this, horizontal: true, vertical: true);
            scrollHelper.ScrollStarted += OnScrollStarted;
            scrollHelper.ScrollDelta += OnScrollDelta;
            scrollHelper.ScrollCompleted += OnScrollCompleted;

            // Pinch scale and translation from the zoom helper feed the zoom handlers, which do
            // nothing while ZoomMode is Disabled.
            var zoomHelper = new C1ZoomHelper(this);
            zoomHelper.ZoomStarted += OnZoomStarted;
            zoomHelper.ZoomDelta += OnZoomDelta;
            zoomHelper.ZoomCompleted += OnZoomCompleted;

            // Initial alpha is 1 only for Visible bars; the corner is shown if either bar is
            // shown.
            ViewEx.SetAlpha(_horizontalScrollbar, _horizontalScrollbarVisible ? 1 : 0);
            ViewEx.SetAlpha(_verticalScrollBar, _verticalScrollbarVisible ? 1 : 0);
            ViewEx.SetAlpha(_bottomRightPresenter, (_horizontalScrollbarVisible || _verticalScrollbarVisible) ? 1 : 0);

            _horizontalScrollbar.Scroll += OnHorizontalScroll;
            _verticalScrollBar.Scroll += OnVerticalScroll;

            // Turns on WPF manipulation events for this control.
            IsManipulationEnabled = true;
        }

        #endregion

        #region ** dependency properties

        /// <summary>
        /// Identifies the <see cref="TopLeftHeader"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TopLeftHeaderProperty = DependencyPropertyEx.Register<C1ScrollViewer, UIElement>(p => p.TopLeftHeader, null, null, (sv, o, n) => sv.UpdateContentAndHeaders());

        /// <summary>
        /// Identifies the <see cref="TopHeader"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TopHeaderProperty = DependencyPropertyEx.Register<C1ScrollViewer, UIElement>(p => p.TopHeader, null, null, (sv, o, n) => sv.UpdateContentAndHeaders());

        /// <summary>
        /// Identifies the <see cref="LeftHeader"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LeftHeaderProperty = DependencyPropertyEx.Register<C1ScrollViewer, UIElement>(p => p.LeftHeader, null, null, (sv, o, n) => sv.UpdateContentAndHeaders());

        /// <summary>
        /// Identifies the <see cref="VerticalScrollBarVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = DependencyPropertyEx.Register<C1ScrollViewer, ScrollBarVisibility>(p => p.VerticalScrollBarVisibility, ScrollBarVisibility.Auto, null, (sv, o, n) => sv.UpdateVerticalScrollBarVisibility());

        /// <summary>
        /// Identifies the <see cref="HorizontalScrollBarVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty = DependencyPropertyEx.Register<C1ScrollViewer, ScrollBarVisibility>(p => p.HorizontalScrollBarVisibility, ScrollBarVisibility.Auto, null, (sv, o, n) => sv.UpdateHorizontalScrollBarVisibility());

        /// <summary>
        /// Identifies the <see cref="MinZoomFactor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinZoomFactorProperty = DependencyPropertyEx.Register<C1ScrollViewer, double>(p => p.MinZoomFactor, 1d, null, (sv, o, n) => sv.UpdateZoomFactor());

        /// <summary>
        /// Identifies the <see cref="MaxZoomFactor"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxZoomFactorProperty = DependencyPropertyEx.Register<C1ScrollViewer, double>(p => p.MaxZoomFactor, 4d, null, (sv, o, n) => sv.UpdateZoomFactor());

        /// <summary>
        /// Identifies the <see cref="ZoomMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ZoomModeProperty = DependencyPropertyEx.Register<C1ScrollViewer, ZoomMode>(p => p.ZoomMode, ZoomMode.Enabled, null, (sv, o, n) => sv.UpdateZoomMode());

        /// <summary>
        /// Element to be displayed in the frozen top-left corner.?
        /// </summary>
        public UIElement TopLeftHeader
        {
            get { return (UIElement)GetValue(TopLeftHeaderProperty); }
            set { SetValue(TopLeftHeaderProperty, value); }
        }

        /// <summary>
        /// Element to be displayed in the frozen top region, next to headers.?
        /// </summary>
        public UIElement TopHeader
        {
            get { return (UIElement)GetValue(TopHeaderProperty); }
            set { SetValue(TopHeaderProperty, value); }
        }

        /// <summary>
        /// Element to be displayed in the frozen left region, under headers.?
        /// </summary>
        public UIElement LeftHeader
        {
            get { return (UIElement)GetValue(LeftHeaderProperty); }
            set { SetValue(LeftHeaderProperty, value); }
        }

        /// <summary>
        /// Visibility of the horizontal scroll bar.
        /// </summary>
        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); }
            set { SetValue(HorizontalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Visibility of the vertical scroll bar.
        /// </summary>
        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }

        /// <summary>
        /// Zoom mode.
        /// </summary>
        public ZoomMode ZoomMode
        {
            get { return (ZoomMode)GetValue(ZoomModeProperty); }
            set { SetValue(ZoomModeProperty, value); }
        }

        /// <summary>
        /// Minimal zoom factor.
        /// </summary>
        public double MinZoomFactor
        {
            get { return (double)GetValue(MinZoomFactorProperty); }
            set { SetValue(MinZoomFactorProperty, value); }
        }

        /// <summary>
        /// Maximal zoom factor.
        /// </summary>
        public double MaxZoomFactor
        {
            get { return (double)GetValue(MaxZoomFactorProperty); }
            set { SetValue(MaxZoomFactorProperty, value); }
        }

        /// <summary>
        /// Horizontal offset of the visible area.
        /// </summary>
        public double HorizontalOffset
        {
            get { return _currentView.HorizontalOffset; }
        }

        /// <summary>
        /// Vertical offset of the visible area.
        /// </summary>
        public double VerticalOffset
        {
            get { return _currentView.VerticalOffset; }
        }

        /// <summary>
        /// Zoom factor.
        /// </summary>
        public double ZoomFactor
        {
            get { return _currentView.ZoomFactor; }
        }

        /// <summary>
        /// Viewport height.
        /// </summary>
        public double ViewportHeight { get; private set; }

        /// <summary>
        /// Viewport width.
        /// </summary>
        public double ViewportWidth { get; private set; }

        /// <summary>
        /// Extent width.
        /// </summary>
        public double ExtentWidth
        {
            get { return (FrozenWidth + ScrollingWidth) * ZoomFactor; }
        }

        /// <summary>
        /// Extent height.
        /// </summary>
        public double ExtentHeight
        {
            get { return (FrozenHeight + ScrollingHeight) * ZoomFactor; }
        }

        /// <summary>
        /// Scrollable width.
        /// </summary>
        public double ScrollableWidth
        {
            get { return Math.Max(0, ExtentWidth - ViewportWidth); }
        }

        /// <summary>
        /// Scrollable height.
        /// </summary>
        public double ScrollableHeight
        {
            get { return Math.Max(0, ExtentHeight - ViewportHeight); }
        }

        #endregion

        #region ** events

        /// <summary>
        /// Occurs when the current view is changing.
        /// </summary>
        public event EventHandler<C1ScrollViewerViewChangingEventArgs> ViewChanging;

        /// <summary>
        /// Occurs when the current view changes.
        /// </summary>
        public event EventHandler<C1ScrollViewerViewChangedEventArgs> ViewChanged;

        /// <summary>
        /// Raises the <see cref="ViewChanging"/> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected void OnViewChanging(C1ScrollViewerViewChangingEventArgs e)
        {
            ViewChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ViewChanged"/> event.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected void OnViewChanged(C1ScrollViewerViewChangedEventArgs e)
        {
            ViewChanged?.Invoke(this, e);
        }

        #endregion

        #region ** methods
        /// <summary>
        /// Changes the current view to a new view with a possibly different zoom factor.
        /// </summary>
        /// <param name="horizontalOffset">New horizontal offset.</param>
        /// <param name="verticalOffset">New vertical offset.</param>
        /// <param name="zoomFactor">New zoom factor.</param>
        /// <param name="disableAnimation">True to disable animation.</param>
        public void ChangeView(double? horizontalOffset,
                               double? verticalOffset,
                               double? zoomFactor,
                               bool disableAnimation)
        {
            // A null argument keeps that part of the current view, so ChangeView(null, 100, null,
            // true) changes only the vertical offset.
            var h = horizontalOffset ?? HorizontalOffset;
            var v = verticalOffset ?? VerticalOffset;
            var s = zoomFactor ?? ZoomFactor;
            var nextView = new C1ScrollViewerView(h, v, s);
            // The request is bounded first; if the bounded view equals the current one, the method
            // returns without any events.
            nextView = GetViewInsideBorders(nextView);
            if (nextView == _currentView)
            {
                return;
            }
            if (disableAnimation)
            {
                // Without animation the view is applied at once with forced notifications.
                OnViewChanged(nextView, true);
            }
            else
            {
                // The callback receives progress p and moves from the view current at that frame
                // toward nextView by the fraction p. Example: offset 0 to 100 at p 0.5 gives 50,
                // and a next frame at p 0.8 gives 50 + 50 × 0.8 = 90. At p 1 the view lands
                // exactly on nextView with forced events.
                C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(300), TimeSpan.Zero, C1Easing.CircleOut, p =>
                {
                    var h0 = HorizontalOffset + (nextView.HorizontalOffset - HorizontalOffset) * p;
                    var v0 = VerticalOffset + (nextView.VerticalOffset - VerticalOffset) * p;
                    var s0 = ZoomFactor + (nextView.ZoomFactor - ZoomFactor) * p;
                    OnViewChanged(new C1ScrollViewerView(h0, v0, s0), p == 1);
                });
            }
        }
        #endregion


        #region ** visual tree

        /// <summary>
        /// Gets the count of visual children.
        /// </summary>
        protected override int VisualChildrenCount
        {
            // Fixed count that must match the AddVisualChild calls in InitializeUI and the cases
            // of GetVisualChild.
            get { return 7; }
        }

        /// <summary>
        /// Gets a visual child at the specified index.
        /// </summary>
        /// <param name="index">Index of the child.</param>
        /// <returns>Visual child.</returns>
        protected override Visual GetVisualChild(int index)
        {
            // Index 0, and any index outside 1 to 6, returns the content presenter; as the lowest
            // index it is drawn beneath the headers and scroll bars.
            switch (index)
            {
                case 1:
                    return _topLeftPresenter;
                case 2:
                    return _topPresenter;
                case 3:
                    return _leftPresenter;
                case 4:
                    return _horizontalScrollbar;
                case 5:
                    return _verticalScrollBar;
                case 6:
                    return _bottomRightPresenter;
                default:
                    return _contentPresenter;
            }
        }

        /// <summary>
        /// Content measurement.
        /// </summary>
        /// <param name="constraint">Available space for measurement.</param>
        /// <returns>Occupied space.</returns>
        protected override Size MeasureOverride(Size constraint)
        {
            // Headers and scroll bars are measured with unlimited space, so each reports its
            // natural size.
            _topLeftPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            _topPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            _leftPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            _horizontalScrollbar.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            _verticalScrollBar.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            _bottomRightPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            // The frozen band is as wide as the wider of the top-left and left headers, and as
            // tall as the taller of the top-left and top headers.
            var frozenWidth = Math.Max(_topLeftPresenter.DesiredSize.Width, _leftPresenter.DesiredSize.Width);
            var frozenHeight = Math.Max(_topLeftPresenter.DesiredSize.Height, _topPresenter.DesiredSize.Height);
            // An axis whose scroll bar is not Disabled gives the content unlimited room, so it can
            // exceed the control; a Disabled axis gives only what is left after the frozen band,
            // never less than 0.
            var availableScrollingWidth = Math.Max(0, (HorizontalScrollBarVisibility != ScrollBarVisibility.Disabled ? double.PositiveInfinity : constraint.Width - frozenWidth));
            var availableScrollingHeight = Math.Max(0, (VerticalScrollBarVisibility != ScrollBarVisibility.Disabled ? double.PositiveInfinity : constraint.Height - frozenHeight));
            _contentPresenter.Measure(new Size(availableScrollingWidth, availableScrollingHeight));
            var scrollingWidth = Math.Max(_topPresenter.DesiredSize.Width, _contentPresenter.DesiredSize.Width);
            var scrollingHeight = Math.Max(_leftPresenter.DesiredSize.Height, _contentPresenter.DesiredSize.Height);
            // Desired size is frozen plus scrolling size, capped by the constraint. Example:
            // frozen width 40, content 1000 wide and constraint 300 give a width of 300.
            return new Size(Math.Min(frozenWidth + scrollingWidth, constraint.Width), Math.Min(frozenHeight + scrollingHeight, constraint.Height));
        }

        /// <summary>
        /// Content arrangement.
        /// </summary>
        /// <param name="arrangeBounds">Available space that the parent can give to the child.</param>
        /// <returns>The actual size that is used after the element is arranged in layout.</returns>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // The horizontal bar runs along the bottom edge, stopping short of the vertical bar's
            // width. The vertical bar runs along the right edge, stopping short of the horizontal
            // bar's height. The corner border fills the remaining square.
            _horizontalScrollbar.Arrange(new Rect(
                0,
                arrangeBounds.Height - _horizontalScrollbar.DesiredSize.Height,
                Math.Max(0, arrangeBounds.Width - _verticalScrollBar.DesiredSize.Width),
                _horizontalScrollbar.DesiredSize.Height));
            _verticalScrollBar.Arrange(new Rect(
                arrangeBounds.Width - _verticalScrollBar.DesiredSize.Width,
                0,
                _verticalScrollBar.DesiredSize.Width,
                Math.Max(0, arrangeBounds.Height - _horizontalScrollbar.DesiredSize.Height)));
            _bottomRightPresenter.Arrange(new Rect(
                arrangeBounds.Width - _verticalScrollBar.DesiredSize.Width,
                arrangeBounds.Height - _horizontalScrollbar.DesiredSize.Height,
                _verticalScrollBar.DesiredSize.Width,
                _horizontalScrollbar.DesiredSize.Height));

            // Only Visible bars reserve space; OnRenderSizeChanged subtracts these values to get
            // the viewport.
            VerticalScrollBarWidth = VerticalScrollBarVisibility == ScrollBarVisibility.Visible ? _verticalScrollBar.RenderSize.Width : 0;
            HorizontalScrollBarHeight = HorizontalScrollBarVisibility == ScrollBarVisibility.Visible ? _horizontalScrollbar.RenderSize.Height : 0;

            var frozenWidth = Math.Max(_topLeftPresenter.DesiredSize.Width, _leftPresenter.DesiredSize.Width);
            var frozenHeight = Math.Max(_topLeftPresenter.DesiredSize.Height, _topPresenter.DesiredSize.Height);
            // Room left for scrolling content after the frozen band and the reserved bars, never
            // negative.
            var clipWidth = Math.Max(0, arrangeBounds.Width - frozenWidth - VerticalScrollBarWidth);
            var clipHeight = Math.Max(0, arrangeBounds.Height - frozenHeight - HorizontalScrollBarHeight);
            var scrollingWidth = Math.Max(_topPresenter.DesiredSize.Width, _contentPresenter.DesiredSize.Width);
            var scrollingHeight = Math.Max(_leftPresenter.DesiredSize.Height, _contentPresenter.DesiredSize.Height);
            // On a scrollable axis the presenters get at least their full scrolling size, so
            // layout cuts nothing off and UpdateView clips instead. Example: clip width 260 and
            // content 1000 wide give 1000.
            var visibleFrozenWidth = Math.Max(clipWidth, HorizontalScrollBarVisibility != ScrollBarVisibility.Disabled ? scrollingWidth : 0);
            var visibleFrozenHeight = Math.Max(clipHeight, VerticalScrollBarVisibility != ScrollBarVisibility.Disabled ? scrollingHeight : 0);

            // Every presenter is arranged at the origin; UpdateView moves it into place with
            // render transforms, which do not require another layout pass while scrolling.
            _topLeftPresenter.Arrange(new Rect(0, 0, frozenWidth, frozenHeight));
            _topPresenter.Arrange(new Rect(0, 0, visibleFrozenWidth, frozenHeight));
            _leftPresenter.Arrange(new Rect(0, 0, frozenWidth, visibleFrozenHeight));
            _contentPresenter.Arrange(new Rect(0, 0, visibleFrozenWidth, visibleFrozenHeight));

            // The arranged sizes become the unscaled scrolling size that ExtentWidth, ExtentHeight
            // and GetViewInsideBorders use.
            var viewportWidth = Math.Max(_topPresenter.RenderSize.Width, _contentPresenter.RenderSize.Width);
            var viewportHeight = Math.Max(_leftPresenter.RenderSize.Height, _contentPresenter.RenderSize.Height);

            FrozenWidth = frozenWidth;
            FrozenHeight = frozenHeight;
            ScrollingWidth = viewportWidth;
            ScrollingHeight = viewportHeight;

            // The control always takes the full size its parent offers.
            return arrangeBounds;
        }
        #endregion

        #region ** event handlers

        #region ** touch and mouse scrolling

        private void OnScrollStarted(object sender, C1ScrollStartedEventArgs e)
        {
            // Holding Shift turns the gesture into horizontal scrolling; the choice holds until
            // the next ScrollStarted.
            _verticalScroll = !KeyboardEx.IsShiftPressed(null);
            _startingX = HorizontalOffset;
            _startingY = VerticalOffset;
            _startingScale = ZoomFactor;
        }

        private void OnScrollDelta(object sender, C1ScrollDeltaEventArgs e)
        {
            // The cumulative scroll is subtracted from the starting offset on the chosen axis
            // only. Example: start 200 and cumulative 50 give 150 before bounding.
            var nextView = new C1ScrollViewerView(_startingX - (_verticalScroll ? 0 : e.CumulativeScroll), _startingY - (_verticalScroll ? e.CumulativeScroll : 0), _startingScale);
            nextView = GetViewInsideBorders(nextView);
            // When bounding leaves the view unchanged, as at an edge, e.Complete() is called on
            // the event args. Otherwise the view changes without forced events, and only the
            // scrolled axis's bar is touched.
            if (nextView == _currentView)
            {
                e.Complete();
            }
            else
            {
                OnViewChanged(nextView, false);
                if (_verticalScroll)
                    TouchVerticalScrollbar();
                else
                    TouchHorizontalScrollbar();
            }
        }

        private void OnScrollCompleted(object sender, C1ScrollCompletedEventArgs e)
        {
            // Same position as OnScrollDelta would compute, always applied with forced
            // notifications so listeners receive the final state.
            var nextView = new C1ScrollViewerView(_startingX - (_verticalScroll ? 0 : e.CumulativeScroll), _startingY - (_verticalScroll ? e.CumulativeScroll : 0), _startingScale);
            nextView = GetViewInsideBorders(nextView);
            OnViewChanged(nextView, true);
        }

        #endregion

        #region ** zoom and rotate gestures events

        private void OnZoomStarted(object sender, C1ZoomStartedEventArgs e)
        {
            // With zoom disabled no anchor is captured, and the delta and completed handlers
            // return just as early.
            if (ZoomMode == ZoomMode.Disabled) return;

            _startingPosition = e.GetPosition(this);

            // Turns the pointer into an unscaled content coordinate: add the offset, divide by the
            // zoom, subtract the frozen band. Example: pointer X 100, offset 50, zoom 1 and frozen
            // width 20 give an anchor of 130.
            _anchorX = (_startingPosition.X + HorizontalOffset) / ZoomFactor - FrozenWidth;
            _anchorY = (_startingPosition.Y + VerticalOffset) / ZoomFactor - FrozenHeight;
            _startingScale = ZoomFactor;

        }

        private void OnZoomDelta(object sender, C1ZoomDeltaEventArgs e)
        {
            if (ZoomMode == ZoomMode.Disabled) return;

            // New zoom is the starting zoom times the cumulative pinch scale, passed to
            // MathEx.Between with MinZoomFactor and MaxZoomFactor.
            var actualScale = MathEx.Between(MinZoomFactor, MaxZoomFactor, _startingScale * e.UniformCumulativeScale, true);
            // Picks the offset that keeps the anchor under the starting pointer, then subtracts
            // the pinch translation. Continuing the example at zoom 2 with no translation: 130 × 2
            // − (100 − 20 × 2) = 200. At zoom 1 it gives back 50.
            var horizontalOffset = _anchorX * actualScale - (_startingPosition.X - FrozenWidth * actualScale) - e.CumulativeTranslation.X;
            var verticalOffset = _anchorY * actualScale - (_startingPosition.Y - FrozenHeight * actualScale) - e.CumulativeTranslation.Y;
            var nextView = new C1ScrollViewerView(horizontalOffset, verticalOffset, actualScale);
            nextView = GetViewInsideBorders(nextView);
            // An unchanged view calls e.Complete(). Otherwise scroll bar Visibility is recomputed,
            // because the extent depends on the zoom, and both bars are touched.
            if (nextView == _currentView)
            {
                e.Complete();
            }
            else
            {
                OnViewChanged(nextView, false);
                UpdateScrollbarsVisibility();
                TouchScrollbars();
            }
        }

        private void OnZoomCompleted(object sender, C1ZoomCompletedEventArgs e)
        {
            if (ZoomMode == ZoomMode.Disabled) return;

            // Same computation as OnZoomDelta, applied with forced notifications.
            var actualScale = MathEx.Between(MinZoomFactor, MaxZoomFactor, _startingScale * e.UniformCumulativeScale, true);
            var horizontalOffset = _anchorX * actualScale - (_startingPosition.X - FrozenWidth * actualScale) - e.CumulativeTranslation.X;
            var verticalOffset = _anchorY * actualScale - (_startingPosition.Y - FrozenHeight * actualScale) - e.CumulativeTranslation.Y;
            var nextView = new C1ScrollViewerView(horizontalOffset, verticalOffset, actualScale);
            nextView = GetViewInsideBorders(nextView);
            OnViewChanged(nextView, true);
        }

        #endregion

        #region ** panning

        private void OnDragPreview(object sender, C1DragPreviewEventArgs e)
        {
            // Only touch drags go ahead, so mouse button drags never pan the content.
            if (e.PointerDeviceType != C1PointerDeviceType.Touch)
            {
                e.Cancel = true;
            }
        }

        private void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            // Captures the starting view for panning; the zoom stays fixed throughout a drag.
            _startingX = HorizontalOffset;
            _startingY = VerticalOffset;
            _startingScale = ZoomFactor;
        }

        private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            // Content follows the finger: dragging right by 30 lowers the horizontal offset by 30
            // before bounding.
            var nextView = new C1ScrollViewerView(_startingX - e.CumulativeTranslation.X, _startingY - e.CumulativeTranslation.Y, _startingScale);
            nextView = GetViewInsideBorders(nextView);
            OnViewChanged(nextView, false);
        }

        private void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            // Final drag position, applied with forced notifications.
            var nextView = new C1ScrollViewerView(_startingX - e.CumulativeTranslation.X, _startingY - e.CumulativeTranslation.Y, _startingScale);
            nextView = GetViewInsideBorders(nextView);
            OnViewChanged(nextView, true);
        }
        #endregion

        #region ** scrollbars manipulation

        private void OnHorizontalScroll(object sender, ScrollEventArgs e)
        {
            // The bar's new value becomes the horizontal offset at the current zoom; events are
            // forced only when the bar reports EndScroll.
            var nextView = new C1ScrollViewerView(e.NewValue, VerticalOffset, ZoomFactor);
            nextView = GetViewInsideBorders(nextView);
            OnViewChanged(nextView, e.ScrollEventType == ScrollEventType.EndScroll);
        }

        private void OnVerticalScroll(object sender, ScrollEventArgs e)
        {
            // Vertical counterpart of OnHorizontalScroll, keeping the horizontal offset and zoom.
            var nextView = new C1ScrollViewerView(HorizontalOffset, e.NewValue, ZoomFactor);
            nextView = GetViewInsideBorders(nextView);
            OnViewChanged(nextView, e.ScrollEventType == ScrollEventType.EndScroll);
        }

        /// <summary>
        /// Called when the mouse moves over the control.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Any mouse movement over the control shows Auto scroll bars that have something to
            // scroll, and restarts their hide delay.
            TouchScrollbars();
        }

        private bool VerticalScrollbarVisible
        {
            // A bar is needed when Visible, or when Auto and there is something to scroll; Hidden
            // and Disabled bars are never needed.
            get { return VerticalScrollBarVisibility == ScrollBarVisibility.Visible || (ScrollableHeight > 0 && VerticalScrollBarVisibility == ScrollBarVisibility.Auto); }
        }
        private bool HorizontalScrollbarVisible
        {
            get { return HorizontalScrollBarVisibility == ScrollBarVisibility.Visible || (ScrollableWidth > 0 && HorizontalScrollBarVisibility == ScrollBarVisibility.Auto); }
        }

        private void UpdateScrollbarsVisibility()
        {
            // Collapses a bar that is not needed; this is separate from the alpha used for showing
            // and hiding.
            _verticalScrollBar.Visibility = VerticalScrollbarVisible ? Visibility.Visible : Visibility.Collapsed;
            _horizontalScrollbar.Visibility = HorizontalScrollbarVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion

        #region ** scrollbars animation

        private void TouchScrollbars()
        {
            TouchVerticalScrollbar();
            TouchHorizontalScrollbar();
        }

        private void ShowVerticalScrollbar()
        {
            // Acts only on a state change; the corner appears only if one of the bars reports
            // IsMaximized.
            if (!_verticalScrollbarVisible)
            {
                _verticalScrollbarVisible = true;
                ViewEx.SetAlpha(_verticalScrollBar, 1);
                if (
                    _verticalScrollBar.IsMaximized || _horizontalScrollbar.IsMaximized)
                    ViewEx.SetAlpha(_bottomRightPresenter, 1);
            }
        }

        private void HideVerticalScrollbar()
        {
            // Hiding a bar hides the corner only when the other bar is hidden too.
            if (_verticalScrollbarVisible)
            {
                _verticalScrollbarVisible = false;
                ViewEx.SetAlpha(_verticalScrollBar, 0);
                if (!_horizontalScrollbarVisible)
                    ViewEx.SetAlpha(_bottomRightPresenter, 0); ;
            }
        }

        private void ShowHorizontalScrollbar()
        {
            if (!_horizontalScrollbarVisible)
            {
                _horizontalScrollbarVisible = true;
                ViewEx.SetAlpha(_horizontalScrollbar, 1);
                if (_verticalScrollBar.IsMaximized || _horizontalScrollbar.IsMaximized)
                    ViewEx.SetAlpha(_bottomRightPresenter, 1);

            }
        }

        private void HideHorizontalScrollbar()
        {
            if (_horizontalScrollbarVisible)
            {
                _horizontalScrollbarVisible = false;
                ViewEx.SetAlpha(_horizontalScrollbar, 0);
                if (!_verticalScrollbarVisible)
                    ViewEx.SetAlpha(_bottomRightPresenter, 0);
            }
        }

        private async void TouchVerticalScrollbar()
        {
            // Only Auto bars are shown and hidden on activity; Visible and Hidden bars keep their
            // state.
            if (VerticalScrollBarVisibility != ScrollBarVisibility.Auto) return;
            // Each call stamps the time, shows the bar if needed and waits three seconds. It hides
            // the bar only if no later call changed the stamp, so continuous activity keeps the
            // bar shown.
            var timestamp = DateTime.Now;
            _verticalScrollbarTimeStamp = timestamp;
            if (VerticalScrollbarVisible)
                ShowVerticalScrollbar();
            await Task.Delay(3000);
            if (timestamp != _verticalScrollbarTimeStamp) return;
            HideVerticalScrollbar();
        }

        private async void TouchHorizontalScrollbar()
        {
            // Same logic as TouchVerticalScrollbar with its own stamp, so the two bars time out
            // independently.
            if (HorizontalScrollBarVisibility != ScrollBarVisibility.Auto) return;
            var timestamp = DateTime.Now;
            _horizontalScrollbarTimeStamp = timestamp;
            if (HorizontalScrollbarVisible)
                ShowHorizontalScrollbar();
            await Task.Delay(3000);
            if (timestamp != _horizontalScrollbarTimeStamp) return;
            HideHorizontalScrollbar();
        }

        private void OnScrollbarMinimizedOrMaximized(object sender, EventArgs e)
        {
            // The corner is shown while either bar's ActualIsMaximized is true, and hidden
            // otherwise.
            ViewEx.SetAlpha(_bottomRightPresenter, _verticalScrollBar.ActualIsMaximized || _horizontalScrollbar.ActualIsMaximized ? 1 : 0);
        }
        #endregion
        #endregion

        #region ** implementation

        private void DisconnectContentAndHeaders()
        {
        }

        private void UpdateContentAndHeaders()
        {
            // A header change only needs a new measure; the presenters already follow the
            // properties through their bindings.
            InvalidateMeasure();
        }

        private void UpdateVerticalScrollBarVisibility()
        {
            // Only Auto bars may minimize. Visible shows the bar; Auto, Hidden and Disabled hide
            // it, and an Auto bar returns on the next activity. Collapsed state is then
            // recomputed.
            _verticalScrollBar.CanMinimize = VerticalScrollBarVisibility == ScrollBarVisibility.Auto;
            if (VerticalScrollBarVisibility == ScrollBarVisibility.Visible)
                ShowVerticalScrollbar();
            else
                HideVerticalScrollbar();
            UpdateScrollbarsVisibility();
        }

        private void UpdateHorizontalScrollBarVisibility()
        {
            // Horizontal counterpart of UpdateVerticalScrollBarVisibility.
            _horizontalScrollbar.CanMinimize = HorizontalScrollBarVisibility == ScrollBarVisibility.Auto;
            if (HorizontalScrollBarVisibility == ScrollBarVisibility.Visible)
                ShowHorizontalScrollbar();
            else
                HideHorizontalScrollbar();
            UpdateScrollbarsVisibility();
        }

        private void UpdateZoomFactor()
        {
        }

        private void UpdateZoomMode()
        {
        }

        private void OnViewChanged(C1ScrollViewerView view, bool forceNotifications)
        {
            // Notifies when forced, when an offset moved more than Threshold from the last
            // notified view, or when the log of the zoom ratio exceeds ZoomThreshold in size. The
            // log makes zooming 2× in and 2× out count equally.
            var notify = forceNotifications || Math.Abs(view.VerticalOffset - _lastNotifiedView.VerticalOffset) > Threshold
                                            || Math.Abs(view.HorizontalOffset - _lastNotifiedView.HorizontalOffset) > Threshold
                                            || Math.Abs(Math.Log(view.ZoomFactor / _lastNotifiedView.ZoomFactor)) > ZoomThreshold;
            if (notify)
            {
                // ViewChanging is raised before _currentView changes, so handlers still read the
                // old values through HorizontalOffset and the other getters; the new view travels
                // in the args.
                var args = new C1ScrollViewerViewChangingEventArgs(view);
                OnViewChanging(args);
            }
            // Must come before UpdateView, which reads ScrollableWidth and ScrollableHeight, and
            // these depend on ZoomFactor from _currentView.
            _currentView = view;

            UpdateView(view);

            if (notify)
            {
                // Stored only when notified, so small changes that raise no events keep adding up
                // against this baseline.
                _lastNotifiedView = view;
                var args = new C1ScrollViewerViewChangedEventArgs();
                OnViewChanged(args);
            }
        }

        /// <summary>
        /// Called when the value of the <see cref="ContentControl.Content"/> property changes.
        /// </summary>
        /// <param name="oldContent">Old content.</param>
        /// <param name="newContent">New content.</param>
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            // New content must be measured again so the scrolling size is updated.
            InvalidateMeasure();
        }

        /// <summary>
        /// Called when the <see cref="UIElement.RenderSize"/> property changes.
        /// </summary>
        /// <param name="sizeInfo">Size change information.</param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Viewport is the control size minus the space that ArrangeOverride reserved for
            // Visible bars. Example: width 500 with a 17-wide vertical bar gives 483.
            ViewportWidth = Math.Max(0, sizeInfo.NewSize.Width - VerticalScrollBarWidth);
            ViewportHeight = Math.Max(0, sizeInfo.NewSize.Height - HorizontalScrollBarHeight);
            // A new size can shrink the allowed offsets, so the view is bounded and redrawn again.
            OnDimensionsChanged();
        }

        private void UpdateView(C1ScrollViewerView view)
        {
            // Frozen band size in screen units at this zoom.
            var frozenWidth = FrozenWidth * view.ZoomFactor;
            var frozenHeight = FrozenHeight * view.ZoomFactor;

            // Visible scrolling area in unscaled content units. Example: viewport 400, zoom 2 and
            // frozen width 50 give 400 / 2 − 50 = 150. Drawn at zoom 2 that is 300, plus a
            // 100-wide frozen band, filling 400.
            var clippedScrollingWidth = Math.Max(0, ViewportWidth / view.ZoomFactor - FrozenWidth);
            var clippedScrollingHeight = Math.Max(0, ViewportHeight / view.ZoomFactor - FrozenHeight);

            // The clip is in the presenter's own unscaled coordinates, starting at offset / zoom.
            // The translation shifts the scaled content back by the offset and forward by the
            // scaled frozen band, so the visible part starts just after the headers.
            ViewEx.SetClipToRect(_contentPresenter, new Rect(view.HorizontalOffset / view.ZoomFactor, view.VerticalOffset / view.ZoomFactor, clippedScrollingWidth, clippedScrollingHeight));
            ViewEx.SetRenderTranslate(_contentPresenter, -view.HorizontalOffset + frozenWidth, -view.VerticalOffset + frozenHeight);
            ViewEx.SetRenderScale(_contentPresenter, view.ZoomFactor);

            // The left header follows only vertical scrolling, clipped to the frozen width and the
            // visible scrolling height.
            ViewEx.SetClipToRect(_leftPresenter, new Rect(0, view.VerticalOffset / view.ZoomFactor, FrozenWidth, clippedScrollingHeight));
            ViewEx.SetRenderTranslateY(_leftPresenter, -view.VerticalOffset + frozenHeight);
            ViewEx.SetRenderScale(_leftPresenter, view.ZoomFactor);

            // The top header follows only horizontal scrolling, clipped to the visible scrolling
            // width and the frozen height.
            ViewEx.SetClipToRect(_topPresenter, new Rect(view.HorizontalOffset / view.ZoomFactor, 0, clippedScrollingWidth, FrozenHeight));
            ViewEx.SetRenderTranslateX(_topPresenter, -view.HorizontalOffset + frozenWidth);
            ViewEx.SetRenderScale(_topPresenter, view.ZoomFactor);

            // The corner header is only scaled, so it stays fixed at the top left.
            ViewEx.SetRenderScale(_topLeftPresenter, view.ZoomFactor);

            // Scroll bars are synced to the new view; Maximum is the scrollable range at the
            // current zoom.
            _horizontalScrollbar.Maximum = ScrollableWidth;
            _horizontalScrollbar.ViewportSize = ViewportWidth;
            _horizontalScrollbar.Value = view.HorizontalOffset;

            _verticalScrollBar.Maximum = ScrollableHeight;
            _verticalScrollBar.ViewportSize = ViewportHeight;
            _verticalScrollBar.Value = view.VerticalOffset;
        }

        private C1ScrollViewerView GetViewInsideBorders(C1ScrollViewerView view)
        {
            var h = view.HorizontalOffset;
            var v = view.VerticalOffset;
            // The zoom goes through MathEx.Between with the min and max factors first, and the
            // offset limits use that zoom.
            var s = MathEx.Between(MinZoomFactor, MaxZoomFactor, view.ZoomFactor, true);
            // The largest offset on each axis is the scaled extent minus the viewport, never below
            // 0. Example: frozen 20, scrolling 480, zoom 2 and viewport 300 give 500 × 2 − 300 =
            // 700.
            var hl = Math.Max(0, (FrozenWidth + ScrollingWidth) * s - ViewportWidth);
            var vl = Math.Max(0, (FrozenHeight + ScrollingHeight) * s - ViewportHeight);
            // Each offset is passed to MathEx.Between with the range from 0 to that limit.
            var nh = MathEx.Between(0, hl, h, true);
            var nv = MathEx.Between(0, vl, v, true);
            return new C1ScrollViewerView(nh, nv, s);
        }

        private void OnPresenterSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Any presenter size change is handled like a change of the control's own size.
            OnDimensionsChanged();
        }

        private void OnDimensionsChanged()
        {
            // Reapplies the current view after a size change, forcing notification, then
            // recomputes scroll bar collapse for the new extent.
            var view = new C1ScrollViewerView(HorizontalOffset, VerticalOffset, ZoomFactor);
            var nextView = GetViewInsideBorders(view);
            OnViewChanged(nextView, true);
            UpdateScrollbarsVisibility();
        }

        #endregion
    }
}
