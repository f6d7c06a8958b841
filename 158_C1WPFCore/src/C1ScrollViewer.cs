/*
 * Implements a WPF scroll viewer that pans and zooms a content area framed by up to eight frozen
 * header regions, with two scrollbars and a corner square. Every view change, whether from
 * ChangeView, wheel, touch drag, pinch zoom, scrollbar or bring-into-view requests, goes through
 * GetViewInsideBorders to clamp zoom and offsets, then through OnViewChanged, which raises
 * ViewChanging and ViewChanged and calls UpdateView. Layout does not move children:
 * MeasureOverride and ArrangeOverride size the presenters and store frozen and scrolling sizes at
 * the origin, and UpdateView places them with scale, translate and clip. Scrollbars in Auto mode
 * fade in on activity and hide again after three idle seconds.
 */
namespace C1.WPF.Core
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.Windows.Automation.Peers;
    using CC = C1.CodeGeneration;
    using C1.WPF.Core.Automation;

    /// <summary>
    /// Represents a ContentControl for a scrollable, zoomable content and optional headers.
    /// </summary>
    [CC.C1Control]
    [StyleTypedProperty(StyleTargetType = typeof(ToolTip), Property = "ScrollTipStyle")]
    public partial class C1ScrollViewer : ContentControl, IDependencyObject, IDisposable
    {
        #region Static Constructor

        static C1ScrollViewer()
        {
            // Makes WPF look up the default style keyed by C1ScrollViewer rather than the
            // ContentControl style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ScrollViewer), new FrameworkPropertyMetadata(typeof(C1ScrollViewer)));
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Offset changes no larger than this, in zoomed pixels, since the last notified view raise
        /// no events unless forced. For example, last notified 100 and new 100.8 stay silent, while
        /// 101.5 notifies.
        /// </summary>
        private const double Threshold = 1.0;
        /// <summary>
        /// Compared with the absolute natural log of the zoom ratio in OnViewChanged, so zooming in
        /// and out by the same factor count equally: 1 to 2 and 2 to 1 both give about 0.693.
        /// </summary>
        private readonly double ZoomThreshold;
        /// <summary>
        /// The view currently applied to the presenters. Offsets are in zoomed pixels, the same
        /// units as ExtentWidth and ExtentHeight.
        /// </summary>
        private C1ScrollViewerView _currentView = new C1ScrollViewerView(0, 0, 1);
        /// <summary>
        /// The view for which ViewChanging and ViewChanged were last raised; Threshold and
        /// ZoomThreshold are measured against it rather than against _currentView.
        /// </summary>
        private C1ScrollViewerView _lastNotifiedView = new C1ScrollViewerView(0, 0, 1);
        /// <summary>
        /// Each presenter shows one of Content or the eight header properties, and UpdateView
        /// positions them with its own clip and transforms.
        /// </summary>
        private ScrollViewerContentPresenter _contentPresenter;
        private ScrollViewerContentPresenter _topLeftPresenter;
        private ScrollViewerContentPresenter _topPresenter;
        private ScrollViewerContentPresenter _leftPresenter;
        private ScrollViewerContentPresenter _topRightPresenter;
        private ScrollViewerContentPresenter _rightPresenter;
        private ScrollViewerContentPresenter _bottomRightPresenter;
        private ScrollViewerContentPresenter _bottomPresenter;
        private ScrollViewerContentPresenter _bottomLeftPresenter;
        /// <summary>
        /// Both bars report values in zoomed pixels, so Value equals the offset and Maximum equals
        /// the scrollable size.
        /// </summary>
        private ScrollViewerScrollBar _horizontalScrollbar;
        private ScrollViewerScrollBar _verticalScrollBar;
        /// <summary>
        /// Fills the square where the two scrollbars meet; it is shown when either bar is maximized
        /// and hidden when both bars are hidden.
        /// </summary>
        private Border _bottomRightEmptyAreaPresenter;
        private ToolTip _elementScrollTip;
        /// <summary>
        /// Chosen once per wheel gesture in OnScrollPreview: true unless Shift is held, in which
        /// case the wheel scrolls horizontally.
        /// </summary>
        private bool _verticalScroll;
        /// <summary>
        /// Offsets at the start of a gesture. Helpers report cumulative amounts, so each step
        /// computes start minus cumulative instead of adding deltas, which keeps rounding errors
        /// from building up over a gesture.
        /// </summary>
        private double _startingX;
        private double _startingY;
        /// <summary>
        /// Unzoomed content coordinate, measured from the end of the left and top frozen headers,
        /// that lay under the pointer when a zoom began; OnZoomDelta keeps this point under the
        /// pointer.
        /// </summary>
        private double _anchorX;
        private double _anchorY;
        /// <summary>
        /// Zoom factor at gesture start; pinch scale is multiplied onto it rather than onto the
        /// current zoom.
        /// </summary>
        private double _startingScale;
        /// <summary>
        /// Pointer position, relative to this control, when the zoom gesture began.
        /// </summary>
        private Point _startingPosition;
        /// <summary>
        /// Stamp of the latest TouchVerticalScrollbar call; an earlier delayed hide sees a
        /// different value and gives up.
        /// </summary>
        private DateTime _verticalScrollbarTimeStamp;
        private DateTime _horizontalScrollbarTimeStamp;
        /// <summary>
        /// What Show and Hide last applied, unlike the HorizontalScrollbarVisible property, which
        /// computes whether the bar ought to show. It starts true so the first Hide call at startup
        /// really hides the bar.
        /// </summary>
        private bool _horizontalScrollbarVisible = true;
        private bool _verticalScrollbarVisible = true;
        /// <summary>
        /// Bucket size for layout offsets: when an offset leaves the current bucket, UpdateView
        /// moves _layoutOffsetX or _layoutOffsetY to the bucket start and remeasures.
        /// </summary>
        private static double MAX_LAYOUT_SIZE = 1000000;
        /// <summary>
        /// Always a whole multiple of MAX_LAYOUT_SIZE. It is passed, divided by zoom, to presenters
        /// through SetLayoutOffset and subtracted back out in UpdateView's clip and translate
        /// values.
        /// </summary>
        private double _layoutOffsetX;
        private double _layoutOffsetY;
        /// <summary>
        /// Created lazily by OnCreateAutomationPeer; while null, OnViewChanged skips collecting
        /// automation values.
        /// </summary>
        private ScrollViewerAutomationPeer _peer;

        /// <summary>
        /// Auto shows the bar only when content overflows, lets it minimize and hides it after idle
        /// time; Visible also reserves its width in the viewport; Disabled stops the content from
        /// growing past the available width in layout.
        /// </summary>
        [CC.C1DependencyProperty]
        private ScrollBarVisibility _horizontalScrollBarVisibility = ScrollBarVisibility.Auto;

        [CC.C1DependencyProperty]
        private ScrollBarVisibility _verticalScrollBarVisibility = ScrollBarVisibility.Auto;

        /// <summary>
        /// Step, in zoomed pixels, used for SmallIncrement and SmallDecrement from the horizontal
        /// scrollbar.
        /// </summary>
        [CC.C1DependencyProperty]
        private double _horizontalSmallChange = 40.0;

        [CC.C1DependencyProperty]
        private double _verticalSmallChange = 40.0;

        /// <summary>
        /// When false, OnRequestBringIntoView returns at once and focus changes never scroll.
        /// </summary>
        [CC.C1DependencyProperty]
        private bool _bringIntoViewOnFocusChange = true;

        /// <summary>
        /// Bound to the background of the corner square between the scrollbars.
        /// </summary>
        [CC.C1DependencyProperty]
        public Brush _emptyBackground = SystemColors.ControlBrush;

        /// <summary>
        /// Bound to the Style of the scroll tip ToolTip in InitializeUI.
        /// </summary>
        [CC.C1DependencyProperty]
        private Style _scrollTipStyle = null;

        /// <summary>
        /// Disabled makes every zoom gesture handler return at once; ChangeView can still set a
        /// zoom within the limits.
        /// </summary>
        [CC.C1DependencyProperty(OnChangedCallback = nameof(UpdateZoomMode))]
        private ZoomMode _zoomMode = ZoomMode.Enabled;

        /// <summary>
        /// Lower clamp for zoom in GetViewInsideBorders and in zoom gestures; the default 1 keeps
        /// content from shrinking below its natural size.
        /// </summary>
        [CC.C1DependencyProperty(OnChangedCallback = nameof(UpdateZoomFactor))]
        private double _minZoomFactor = 1.0;

        /// <summary>
        /// Upper clamp for zoom, applied the same way as MinZoomFactor.
        /// </summary>
        [CC.C1DependencyProperty(OnChangedCallback = nameof(UpdateZoomFactor))]
        private double _maxZoomFactor = 4.0;

        #endregion

        /// <summary>
        /// Validates the license first, then builds the presenters and subscriptions at once
        /// through InitializeModel, so they exist before any template is applied.
        /// </summary>
        public C1ScrollViewer()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1ScrollViewer), this);
            InitializeModel();
        }

        /// <summary>
        /// Runs Dispose(false), which only marks the instance disposed and touches no UI objects.
        /// </summary>
        ~C1ScrollViewer()
        {
            Dispose(false);
        }

        /// <summary>
        /// The UI is built once; applying the template again keeps the existing UI.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // InitializeModel already set the flag, so this guard stops a template application
            // from adding the children and event subscriptions a second time.
            if (!IsUIInitialized)
            {
                IsUIInitialized = true;
                InitializeUI();
            }
        }

        #region Public properties

        /// <summary>
        /// Set once by Dispose and never cleared, so repeated Dispose calls do nothing.
        /// </summary>
        public bool IsDisposed
        {
            get;
            private set;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Idempotent. Only when disposing is true does it tear down UI and unsubscribe
        /// RequestBringIntoView; on the finalizer path it just sets IsDisposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        FinalizeUI();
                        IsUIInitialized = false;
                    }
                    FinalizeModel();
                }
                IsDisposed = true;
            }
        }

        #endregion

        #region Model

        private void InitializeModel()
        {
            // Subscribes before building the UI so bring-into-view requests are handled from the
            // first layout on.
            RequestBringIntoView += OnRequestBringIntoView;
            InitializeUI();
            IsUIInitialized = true;
        }

        private void FinalizeModel()
        {
            RequestBringIntoView -= OnRequestBringIntoView;
        }

        #endregion

        #region UI

        /// <summary>
        /// Builds all twelve visual children, wires gesture, scrollbar and size events, and sets up
        /// the scroll tip. It must run once per instance, because each run adds children and
        /// handlers again.
        /// </summary>
        private void InitializeUI()
        {
            ScrollViewerContentPresenter CreateScrollViewerContentPresenter(C1ScrollViewer owner, string contentBindingPropertyPath)
            {
                var presenter = new ScrollViewerContentPresenter(owner);
                // TransformGroup applies children in order, scale then translate, so the translate
                // values UpdateView sets are in screen pixels, already multiplied by zoom.
                presenter.RenderTransform = new TransformGroup
                {
                    Children = new TransformCollection
                    {
                        new ScaleTransform(),
                        new TranslateTransform()
                    }
                };
                // An empty clip is installed up front; UpdateView gives every presenter a clip
                // rectangle on each view change.
                presenter.Clip = new RectangleGeometry();
                // we need this binding for enabling the explicit setter to propagate
                BindingEx.SetBinding(presenter, ContentControl.ContentProperty, owner, contentBindingPropertyPath, BindingMode.Default, null, true);
                return presenter;
            }
            // Each presenter's Content is bound by name to the matching property of this control,
            // so changing Content or a header updates its presenter.
            _contentPresenter = CreateScrollViewerContentPresenter(this, nameof(Content));
            _topLeftPresenter = CreateScrollViewerContentPresenter(this, nameof(TopLeftHeader));
            _topPresenter = CreateScrollViewerContentPresenter(this, nameof(TopHeader));
            _leftPresenter = CreateScrollViewerContentPresenter(this, nameof(LeftHeader));
            _topRightPresenter = CreateScrollViewerContentPresenter(this, nameof(TopRightHeader));
            _rightPresenter = CreateScrollViewerContentPresenter(this, nameof(RightHeader));
            _bottomRightPresenter = CreateScrollViewerContentPresenter(this, nameof(BottomRightHeader));
            _bottomPresenter = CreateScrollViewerContentPresenter(this, nameof(BottomHeader));
            _bottomLeftPresenter = CreateScrollViewerContentPresenter(this, nameof(BottomLeftHeader));
            _horizontalScrollbar = new ScrollViewerScrollBar
            {
                Orientation = Orientation.Horizontal
            };
            _verticalScrollBar = new ScrollViewerScrollBar
            {
                Orientation = Orientation.Vertical
            };
            _bottomRightEmptyAreaPresenter = new Border();
            BindingEx.SetBinding(_bottomRightEmptyAreaPresenter, BackgroundProperty, this, nameof(EmptyBackground), BindingMode.Default, null, true);
            // Adding order is independent of GetVisualChild, which returns the content at index 0
            // so it draws beneath the headers, scrollbars and corner square.
            AddVisualChild(_contentPresenter);
            AddVisualChild(_topLeftPresenter);
            AddVisualChild(_topPresenter);
            AddVisualChild(_leftPresenter);
            AddVisualChild(_bottomPresenter);
            AddVisualChild(_topRightPresenter);
            AddVisualChild(_rightPresenter);
            AddVisualChild(_bottomRightPresenter);
            AddVisualChild(_bottomLeftPresenter);
            AddVisualChild(_horizontalScrollbar);
            AddVisualChild(_verticalScrollBar);
            AddVisualChild(_bottomRightEmptyAreaPresenter);
            // Maximize or minimize of either bar re-evaluates the corner square and closes an open
            // scroll tip.
            _horizontalScrollbar.Minimized += OnScrollbarMinimizedOrMaximized;
            _horizontalScrollbar.Maximized += OnScrollbarMinimizedOrMaximized;
            _verticalScrollBar.Minimized += OnScrollbarMinimizedOrMaximized;
            _verticalScrollBar.Maximized += OnScrollbarMinimizedOrMaximized;
            // Any presenter resize goes to OnDimensionsChanged, which re-clamps the view to the
            // new extent.
            _contentPresenter.SizeChanged += OnPresenterSizeChanged;
            _topLeftPresenter.SizeChanged += OnPresenterSizeChanged;
            _topPresenter.SizeChanged += OnPresenterSizeChanged;
            _leftPresenter.SizeChanged += OnPresenterSizeChanged;
            _topRightPresenter.SizeChanged += OnPresenterSizeChanged;
            _rightPresenter.SizeChanged += OnPresenterSizeChanged;
            _bottomRightPresenter.SizeChanged += OnPresenterSizeChanged;
            _bottomPresenter.SizeChanged += OnPresenterSizeChanged;
            _bottomLeftPresenter.SizeChanged += OnPresenterSizeChanged;
            // Drag is used only for touch panning, since OnDragPreview cancels drags from other
            // devices.
            var dragHelper = new C1DragHelper(this, C1DragHelperMode.Regular);
            dragHelper.DragPreview += OnDragPreview;
            dragHelper.DragStarted += OnDragStarted;
            dragHelper.DragDelta += OnDragDelta;
            dragHelper.DragCompleted += OnDragCompleted;
            // Mouse wheel input; OnScrollPreview lets Scroll subscribers take over before the
            // helper scrolls.
            var scrollHelper = new C1ScrollHelper(this);
            scrollHelper.ScrollPreview += OnScrollPreview;
            scrollHelper.ScrollStarted += OnScrollStarted;
            scrollHelper.ScrollDelta += OnScrollDelta;
            scrollHelper.ScrollCompleted += OnScrollCompleted;
            var zoomHelper = new C1ZoomHelper(this);
            zoomHelper.ZoomStarted += OnZoomStarted;
            zoomHelper.ZoomDelta += OnZoomDelta;
            zoomHelper.ZoomCompleted += OnZoomCompleted;
            // At construction all sizes are zero, so bars in Auto mode are hidden here; Visible
            // bars stay shown.
            UpdateScrollbarsVisibility();
            UpdateScrollBarsCanMinimize();
            _horizontalScrollbar.Scroll += OnHorizontalScroll;
            _verticalScrollBar.Scroll += OnVerticalScroll;
            // Relative placement makes the ToolTip offsets measured from this control, which
            // ShowToolTipAtMousePosition relies on.
            _elementScrollTip = new ToolTip
            {
                Placement = PlacementMode.Relative,
                StaysOpen = false
            };
            _elementScrollTip.PlacementTarget = this;
            BindingEx.SetBinding(_elementScrollTip, StyleProperty, this, nameof(ScrollTipStyle), BindingMode.Default, null, true);
            // Enables WPF manipulation events on this element for touch input.
            IsManipulationEnabled = true;
        }

        private void FinalizeUI()
        {
        }

        #endregion

        /// <summary>
        /// Represents the content of the TopLeftCorner header.
        /// </summary>
        [CC.C1DependencyProperty(OnChangedCallback = nameof(UpdateContentAndHeaders))]
        private object _topLeftHeader;

        /// <summary>
        /// Represents the content of the TopHeader header.
        /// </summary>
        [CC.C1DependencyProperty(OnChangedCallback = nameof(UpdateContentAndHeaders))]
        private object _topHeader;

        /// <summary>
        /// Represents the content of the TopRightCorner header.
        /// </summary>
        [CC.C1DependencyProperty(OnChangedCallback = nameof(UpdateContentAndHeaders))]
        private object _topRightHeader;

        /// <summary>
        /// Represents the content of the RightHeader header.
        /// </summary>
        [CC.C1DependencyProperty(OnChangedCallback = nameof(UpdateContentAndHeaders))]
        private object _rightHeader;

        /// <summary>
        /// Represents the content of the BottomRightCorner header.
        /// </summary>
        [CC.C1DependencyProperty(OnChangedCallback = nameof(UpdateContentAndHeaders))]
        private object _bottomRightHeader;

        /// <summary>
        /// Represents the content of the LeftHeader header.
        /// </summary>
        [CC.C1DependencyProperty(OnChangedCallback = nameof(UpdateContentAndHeaders))]
        private object _leftHeader;

        /// <summary>
        /// Represents the content of the BottomHeader header.
        /// </summary>
        [CC.C1DependencyProperty(OnChangedCallback = nameof(UpdateContentAndHeaders))]
        private object _bottomHeader;

        /// <summary>
        /// Represents the content of the BottomLeftCorner header.
        /// </summary>
        [CC.C1DependencyProperty(OnChangedCallback = nameof(UpdateContentAndHeaders))]
        private object _bottomLeftHeader;

        #region ScrollViewer internals

        /// <summary>
        /// Unzoomed width of the left frozen column, stored by ArrangeOverride and used by
        /// UpdateView, ExtentWidth and zoom anchoring.
        /// </summary>
        internal double FrozenWidth
        {
            get;
            set;
        }

        internal double FrozenRightWidth
        {
            get;
            set;
        }

        internal double FrozenHeight
        {
            get;
            set;
        }

        internal double FrozenBottomHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Unzoomed width of the scrolling band, the widest of top, content and bottom presenters
        /// as arranged.
        /// </summary>
        internal double ScrollingWidth
        {
            get;
            set;
        }

        internal double ScrollingHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Nonzero only when VerticalScrollBarVisibility is Visible; in Auto mode the bar overlays
        /// the content and takes no viewport space.
        /// </summary>
        internal double VerticalScrollBarWidth
        {
            get;
            set;
        }

        internal double HorizontalScrollBarHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Offset in zoomed pixels, from 0 up to ScrollableWidth once clamped.
        /// </summary>
        public double HorizontalOffset
        {
            get
            {
                return _currentView.HorizontalOffset;
            }
        }

        public double VerticalOffset
        {
            get
            {
                return _currentView.VerticalOffset;
            }
        }

        public double ZoomFactor
        {
            get
            {
                return _currentView.ZoomFactor;
            }
        }

        /// <summary>
        /// Set in OnRenderSizeChanged as the render size minus any reserved scrollbar size.
        /// </summary>
        public double ViewportHeight
        {
            get;
            private set;
        }

        public double ViewportWidth
        {
            get;
            private set;
        }

        /// <summary>
        /// Total width in zoomed pixels; for example, frozen 50 plus right 0 plus scrolling 1000 at
        /// zoom 2 gives 2100.
        /// </summary>
        public double ExtentWidth
        {
            get
            {
                return (FrozenWidth + FrozenRightWidth + ScrollingWidth) * ZoomFactor;
            }
        }

        public double ExtentHeight
        {
            get
            {
                return (FrozenHeight + FrozenBottomHeight + ScrollingHeight) * ZoomFactor;
            }
        }

        /// <summary>
        /// Largest horizontal offset; never negative, so content smaller than the viewport gives 0.
        /// </summary>
        public double ScrollableWidth
        {
            get
            {
                return Math.Max(0, ExtentWidth - ViewportWidth);
            }
        }

        public double ScrollableHeight
        {
            get
            {
                return Math.Max(0, ExtentHeight - ViewportHeight);
            }
        }

        #endregion

        /// <summary>
        /// Subscribers may replace NextView or, for wheel input, set Handled; the handlers clamp
        /// whatever view comes back.
        /// </summary>
        internal event EventHandler<C1ScrollViewerScrollEventArgs> Scroll;

        public event EventHandler<C1ScrollViewerViewChangingEventArgs> ViewChanging;

        public event EventHandler<C1ScrollViewerViewChangedEventArgs> ViewChanged;

        internal void OnScroll(C1ScrollViewerScrollEventArgs e)
        {
            Scroll?.Invoke(this, e);
        }

        protected void OnViewChanging(C1ScrollViewerViewChangingEventArgs e)
        {
            ViewChanging?.Invoke(this, e);
        }

        protected void OnViewChanged(C1ScrollViewerViewChangedEventArgs e)
        {
            ViewChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Null arguments keep the current value. The target is clamped first, and if it equals the
        /// current view nothing happens. Otherwise it is applied at once with notifications forced,
        /// or animated over 300 ms.
        /// </summary>
        public void ChangeView(double? horizontalOffset, double? verticalOffset, double? zoomFactor, bool disableAnimation)
        {
            var nextView = new C1ScrollViewerView
            (
                horizontalOffset ?? HorizontalOffset,
                verticalOffset ?? VerticalOffset,
                zoomFactor ?? ZoomFactor
            );
            nextView = GetViewInsideBorders(nextView);
            if (nextView == _currentView)
            {
                return;
            }
            if (disableAnimation)
            {
                OnViewChanged(nextView, true);
            }
            else
            {
                C1Animation.AnimateAsync
                (
                    TimeSpan.FromMilliseconds(300),
                    TimeSpan.Zero,
                    C1Easing.CircleOut,
                    p =>
                    {
                        // HorizontalOffset already holds the previous frame's result, so each
                        // frame moves fraction p of the remaining distance: from 0 toward 100, p
                        // 0.5 gives 50, then p 0.8 gives 50 + 50 × 0.8 = 90. At p 1 the view lands
                        // exactly on the target with notifications forced.
                        double newHorizontalOffset = HorizontalOffset + (nextView.HorizontalOffset - HorizontalOffset) * p;
                        double newVerticalOffset = VerticalOffset + (nextView.VerticalOffset - VerticalOffset) * p;
                        double newZoomFactor = ZoomFactor + (nextView.ZoomFactor - ZoomFactor) * p;
                        OnViewChanged(new C1ScrollViewerView(newHorizontalOffset, newVerticalOffset, newZoomFactor), p == 1);
                    }
                );
            }
        }

        /// <summary>
        /// The rectangle is in unzoomed coordinates of the content presenter. The offset is clamped
        /// between the value that puts the right edge at the viewport's far side and the one that
        /// puts the left edge at its near side. For viewport 400, zoom 1, no frozen headers, rect
        /// 500 to 600 and offset 0, between(200, 500, 0) gives 200, the smallest scroll that shows
        /// the rect.
        /// </summary>
        internal void ScrollIntoView(Rect rect, bool disableAnimation = false)
        {
            double zoomFactor = ZoomFactor;
            double viewportWidth = (ViewportWidth / zoomFactor) - FrozenWidth - FrozenRightWidth;
            double viewportHeight = (ViewportHeight / zoomFactor) - FrozenHeight - FrozenBottomHeight;
            double hOffset = HorizontalOffset / zoomFactor;
            double vOffset = VerticalOffset / zoomFactor;
            double x = MathEx.Between(rect.Right - viewportWidth, rect.Left, hOffset);
            double y = MathEx.Between(rect.Bottom - viewportHeight, rect.Top, vOffset);
            ChangeView(x * zoomFactor, y * zoomFactor, null, disableAnimation);
        }

        #region Rendering

        protected override int VisualChildrenCount
        {
            get
            {
                // Nine presenters, two scrollbars and the corner square; GetVisualChild must cover
                // indices 0 to 11.
                return 12;
            }
        }

        protected override Visual GetVisualChild(int index)
        {
            switch (index)
            {
                case 1:
                    return _topLeftPresenter;
                case 2:
                    return _topPresenter;
                case 3:
                    return _leftPresenter;
                case 4:
                    return _bottomPresenter;
                case 5:
                    return _topRightPresenter;
                case 6:
                    return _rightPresenter;
                case 7:
                    return _bottomRightPresenter;
                case 8:
                    return _bottomLeftPresenter;
                case 9:
                    return _horizontalScrollbar;
                case 10:
                    return _verticalScrollBar;
                case 11:
                    return _bottomRightEmptyAreaPresenter;
                default:
                    // Index 0, and any index outside 1 to 11, returns the content presenter.
                    return _contentPresenter;
            }
        }

        /// <summary>
        /// Headers and bars are measured with unlimited space. Frozen sizes are the largest extents
        /// in each column or row, and the content gets unlimited space along each axis unless
        /// scrolling is Disabled there. Layout offsets are divided by zoom, since presenters lay
        /// out in unzoomed units.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            _topLeftPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            _bottomLeftPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            _topPresenter.SetLayoutOffset(_layoutOffsetX / ZoomFactor, 0);
            _topPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            _bottomPresenter.SetLayoutOffset(_layoutOffsetX / ZoomFactor, 0);
            _bottomPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            _leftPresenter.SetLayoutOffset(0, _layoutOffsetY / ZoomFactor);
            _leftPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            _topRightPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            _rightPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            _rightPresenter.SetLayoutOffset(0, _layoutOffsetY / ZoomFactor);
            _bottomRightPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            _horizontalScrollbar.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            _verticalScrollBar.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            _bottomRightEmptyAreaPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double leftFrozenWidth = MathEx.Max(_topLeftPresenter.ExtentWidth, _leftPresenter.ExtentWidth, _bottomLeftPresenter.ExtentWidth);
            double rightFrozenWidth = MathEx.Max(_topRightPresenter.ExtentWidth, _rightPresenter.ExtentWidth, _bottomRightPresenter.ExtentWidth);
            double topFrozenHeight = MathEx.Max(_topLeftPresenter.ExtentHeight, _topPresenter.ExtentHeight, _topRightPresenter.ExtentHeight);
            double bottomFrozenHeight = MathEx.Max(_bottomLeftPresenter.ExtentHeight, _bottomPresenter.ExtentHeight, _bottomRightPresenter.ExtentHeight);
            // With horizontal scrolling Disabled, constraint 500, left 80 and right 20, the
            // content gets 400; otherwise it gets infinity and may grow past the control.
            double remainingWidth = Math.Max(0, (HorizontalScrollBarVisibility != ScrollBarVisibility.Disabled) ? double.PositiveInfinity : constraint.Width - leftFrozenWidth - rightFrozenWidth);
            double remainingHeight = Math.Max(0, (VerticalScrollBarVisibility != ScrollBarVisibility.Disabled) ? double.PositiveInfinity : constraint.Height - topFrozenHeight - bottomFrozenHeight);
            _contentPresenter.SetLayoutOffset(_layoutOffsetX / ZoomFactor, _layoutOffsetY / ZoomFactor);
            _contentPresenter.Measure(new Size(remainingWidth, remainingHeight));
            double scrollingWidth = MathEx.Max(_topPresenter.ExtentWidth, _contentPresenter.ExtentWidth, _bottomPresenter.ExtentWidth);
            double scrollingHeight = MathEx.Max(_leftPresenter.ExtentHeight, _contentPresenter.ExtentHeight, _rightPresenter.ExtentHeight);
            // The reported size is capped at the constraint so overflowing content does not
            // enlarge the control.
            return new Size(
                Math.Min(leftFrozenWidth + rightFrozenWidth + scrollingWidth, constraint.Width),
                Math.Min(topFrozenHeight + bottomFrozenHeight + scrollingHeight, constraint.Height)
            );
        }

        /// <summary>
        /// Places the scrollbars at the right and bottom edges with the corner square between them.
        /// Arranges every presenter at the origin, leaving placement to UpdateView's transforms,
        /// and stores the frozen and scrolling sizes that extent and clamping use.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            _horizontalScrollbar.Arrange(new Rect(0, arrangeBounds.Height - _horizontalScrollbar.DesiredSize.Height, Math.Max(0, arrangeBounds.Width - _verticalScrollBar.DesiredSize.Width), _horizontalScrollbar.DesiredSize.Height));
            _verticalScrollBar.Arrange(new Rect(arrangeBounds.Width - _verticalScrollBar.DesiredSize.Width, 0, _verticalScrollBar.DesiredSize.Width, Math.Max(0, arrangeBounds.Height - _horizontalScrollbar.DesiredSize.Height)));
            _bottomRightEmptyAreaPresenter.Arrange(new Rect(arrangeBounds.Width - _verticalScrollBar.DesiredSize.Width, arrangeBounds.Height - _horizontalScrollbar.DesiredSize.Height, _verticalScrollBar.DesiredSize.Width, _horizontalScrollbar.DesiredSize.Height));
            // Only Visible reserves space; Auto and Hidden bars overlay the content.
            VerticalScrollBarWidth = (VerticalScrollBarVisibility == ScrollBarVisibility.Visible) ? _verticalScrollBar.RenderSize.Width : 0;
            HorizontalScrollBarHeight = (HorizontalScrollBarVisibility == ScrollBarVisibility.Visible) ? _horizontalScrollbar.RenderSize.Height : 0;
            double leftFrozenWidth = MathEx.Max(_topLeftPresenter.DesiredSize.Width, _leftPresenter.DesiredSize.Width, _bottomLeftPresenter.DesiredSize.Width);
            double rightFrozenWidth = MathEx.Max(_topRightPresenter.DesiredSize.Width, _rightPresenter.DesiredSize.Width, _bottomRightPresenter.DesiredSize.Width);
            double topFrozenHeight = MathEx.Max(_topLeftPresenter.DesiredSize.Height, _topPresenter.DesiredSize.Height, _topRightPresenter.DesiredSize.Height);
            double bottomFrozenHeight = MathEx.Max(_bottomLeftPresenter.DesiredSize.Height, _bottomPresenter.DesiredSize.Height, _bottomRightPresenter.DesiredSize.Height);
            double remainingWidth = Math.Max(0, arrangeBounds.Width - leftFrozenWidth - rightFrozenWidth - VerticalScrollBarWidth);
            double remainingHeight = Math.Max(0, arrangeBounds.Height - topFrozenHeight - bottomFrozenHeight - HorizontalScrollBarHeight);
            double scrollingWidth = MathEx.Max(_topPresenter.DesiredSize.Width, _bottomPresenter.DesiredSize.Width, _contentPresenter.DesiredSize.Width);
            double scrollingHeight = MathEx.Max(_leftPresenter.DesiredSize.Height, _contentPresenter.DesiredSize.Height, _rightPresenter.DesiredSize.Height);
            // The scrolling band gets at least the leftover viewport width and, unless horizontal
            // scrolling is Disabled, its full desired width.
            double width = Math.Max(remainingWidth, (HorizontalScrollBarVisibility != ScrollBarVisibility.Disabled) ? scrollingWidth : 0);
            double height = Math.Max(remainingHeight, (VerticalScrollBarVisibility != ScrollBarVisibility.Disabled) ? scrollingHeight : 0);
            _topLeftPresenter.Arrange(new Rect(0, 0, leftFrozenWidth, topFrozenHeight));
            _bottomLeftPresenter.Arrange(new Rect(0, 0, leftFrozenWidth, bottomFrozenHeight));
            _topPresenter.Arrange(new Rect(0, 0, width, topFrozenHeight));
            _bottomPresenter.Arrange(new Rect(0, 0, width, bottomFrozenHeight));
            _leftPresenter.Arrange(new Rect(0, 0, leftFrozenWidth, height));
            _contentPresenter.Arrange(new Rect(0, 0, width, height));
            _topRightPresenter.Arrange(new Rect(0, 0, rightFrozenWidth, topFrozenHeight));
            _rightPresenter.Arrange(new Rect(0, 0, rightFrozenWidth, height));
            _bottomRightPresenter.Arrange(new Rect(0, 0, rightFrozenWidth, bottomFrozenHeight));
            // Render sizes after arrange are stored because they are the sizes actually shown, and
            // ExtentWidth and clamping are based on them.
            double actualScrollingWidth = MathEx.Max(_topPresenter.RenderSize.Width, _bottomPresenter.RenderSize.Width, _contentPresenter.RenderSize.Width);
            double actualScrollingHeight = MathEx.Max(_leftPresenter.RenderSize.Height, _contentPresenter.RenderSize.Height, _rightPresenter.RenderSize.Height);
            FrozenWidth = leftFrozenWidth;
            FrozenRightWidth = rightFrozenWidth;
            FrozenHeight = topFrozenHeight;
            FrozenBottomHeight = bottomFrozenHeight;
            ScrollingWidth = actualScrollingWidth;
            ScrollingHeight = actualScrollingHeight;
            return arrangeBounds;
        }

        #endregion

        #region Gestures

        /// <summary>
        /// Records the gesture start and builds a proposed view in which a positive DeltaScroll
        /// lowers the offset. Scroll subscribers may change NextView. If one sets Handled, its
        /// clamped view is applied with notifications and the helper's own scrolling is cancelled.
        /// </summary>
        private void OnScrollPreview(object sender, C1ScrollPreviewEventArgs e)
        {
            _verticalScroll = !KeyboardEx.IsShiftPressed();
            _startingX = HorizontalOffset;
            _startingY = VerticalOffset;
            _startingScale = ZoomFactor;
            var nextView = new C1ScrollViewerView(_startingX - (_verticalScroll ? 0 : e.DeltaScroll), _startingY - (_verticalScroll ? e.DeltaScroll : 0), _startingScale);
            nextView = GetViewInsideBorders(nextView);
            var args = new C1ScrollViewerScrollEventArgs(C1ScrollEventType.MouseWheel, true, e, _currentView, nextView);
            OnScroll(args);
            if (args.Handled)
            {
                OnViewChanged(GetViewInsideBorders(args.NextView), true);
                e.Cancel = true;
            }
        }

        private void OnScrollStarted(object sender, C1ScrollStartedEventArgs e)
        {
        }

        /// <summary>
        /// When the clamped view equals the current one, as at an edge, the helper is told to
        /// complete so it stops sending deltas. Otherwise the view moves without forced
        /// notifications and the scrolled bar stays shown.
        /// </summary>
        private void OnScrollDelta(object sender, C1ScrollDeltaEventArgs e)
        {
            var nextView = new C1ScrollViewerView(_startingX - (_verticalScroll ? 0 : e.CumulativeScroll), _startingY - (_verticalScroll ? e.CumulativeScroll : 0), _startingScale);
            nextView = GetViewInsideBorders(nextView);
            if (nextView == _currentView)
            {
                e.Complete();
                return;
            }
            OnViewChanged(nextView, false);
            if (_verticalScroll)
            {
                TouchVerticalScrollbar();
            }
            else
            {
                TouchHorizontalScrollbar();
            }
        }

        /// <summary>
        /// Applies the final cumulative position with notifications forced, so listeners always get
        /// a last event even for changes under Threshold.
        /// </summary>
        private void OnScrollCompleted(object sender, C1ScrollCompletedEventArgs e)
        {
            var newView = new C1ScrollViewerView(_startingX - (_verticalScroll ? 0 : e.CumulativeScroll), _startingY - (_verticalScroll ? e.CumulativeScroll : 0), _startingScale);
            newView = GetViewInsideBorders(newView);
            OnViewChanged(newView, true);
        }

        /// <summary>
        /// Stores the unzoomed content point under the pointer. For pointer X 300, offset 100, zoom
        /// 2 and FrozenWidth 50, the anchor is 400 / 2 - 50 = 150.
        /// </summary>
        private void OnZoomStarted(object sender, C1ZoomStartedEventArgs e)
        {
            if (ZoomMode == ZoomMode.Disabled)
            {
                return;
            }
            _startingPosition = e.GetPosition(this);
            _anchorX = (_startingPosition.X + HorizontalOffset) / ZoomFactor - FrozenWidth;
            _anchorY = (_startingPosition.Y + VerticalOffset) / ZoomFactor - FrozenHeight;
            _startingScale = ZoomFactor;
        }

        private void OnZoomDelta(object sender, C1ZoomDeltaEventArgs e)
        {
            if (ZoomMode == ZoomMode.Disabled)
            {
                return;
            }
            double nextScale = MathEx.Between(MinZoomFactor, MaxZoomFactor, _startingScale * e.UniformCumulativeScale);
            // Chooses the offset that keeps the anchor under the pointer, then subtracts the pan.
            // With anchor 150, scale 3, pointer 300, frozen 50 and no pan: 450 - (300 - 150) =
            // 300, and 50 × 3 + 150 × 3 - 300 = 300 puts the anchor back under the pointer.
            double nextHorizontalOffset = _anchorX * nextScale - (_startingPosition.X - FrozenWidth * nextScale) - e.CumulativeTranslation.X;
            double nextVerticalOffset = _anchorY * nextScale - (_startingPosition.Y - FrozenHeight * nextScale) - e.CumulativeTranslation.Y;
            var nextView = new C1ScrollViewerView(nextHorizontalOffset, nextVerticalOffset, nextScale);
            nextView = GetViewInsideBorders(nextView);
            if (nextView == _currentView)
            {
                e.Complete();
                return;
            }
            OnViewChanged(nextView, false);
            // Zoom changes the extent, so Auto bars may need to appear or disappear.
            UpdateScrollbarsVisibility();
            TouchScrollbars();
        }

        private void OnZoomCompleted(object sender, C1ZoomCompletedEventArgs e)
        {
            if (ZoomMode == ZoomMode.Disabled)
            {
                return;
            }
            double nextScale = MathEx.Between(MinZoomFactor, MaxZoomFactor, _startingScale * e.UniformCumulativeScale);
            double nextHorizontalOffset = _anchorX * nextScale - (_startingPosition.X - FrozenWidth * nextScale) - e.CumulativeTranslation.X;
            double nextVerticalOffset = _anchorY * nextScale - (_startingPosition.Y - FrozenHeight * nextScale) - e.CumulativeTranslation.Y;
            var nextView = new C1ScrollViewerView(nextHorizontalOffset, nextVerticalOffset, nextScale);
            nextView = GetViewInsideBorders(nextView);
            OnViewChanged(nextView, true);
        }

        /// <summary>
        /// Cancels drags from mouse and pen so only touch pans; mouse input scrolls through the
        /// wheel and the scrollbars.
        /// </summary>
        private void OnDragPreview(object sender, C1DragPreviewEventArgs e)
        {
            if (e.PointerDeviceType != C1PointerDeviceType.Touch)
            {
                e.Cancel = true;
            }
        }

        private void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            _startingX = HorizontalOffset;
            _startingY = VerticalOffset;
            _startingScale = ZoomFactor;
        }

        private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            // Moving the finger right or down, a positive translation, lowers the offset so
            // content follows the finger.
            var nextView = new C1ScrollViewerView(_startingX - e.CumulativeTranslation.X, _startingY - e.CumulativeTranslation.Y, _startingScale);
            nextView = GetViewInsideBorders(nextView);
            OnViewChanged(nextView, false);
        }

        private void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            var nextView = new C1ScrollViewerView(_startingX - e.CumulativeTranslation.X, _startingY - e.CumulativeTranslation.Y, _startingScale);
            nextView = GetViewInsideBorders(nextView);
            OnViewChanged(nextView, true);
        }

        #endregion

        #region ScrollBars

        /// <summary>
        /// Thumb drags use NewValue directly, while page steps move by the control's ActualWidth
        /// and line steps by HorizontalSmallChange. Every case raises Scroll so subscribers can
        /// adjust the view. Notifications are forced only on EndScroll, then ToolTipShown is
        /// raised.
        /// </summary>
        private void OnHorizontalScroll(object sender, ScrollEventArgs e)
        {
            double newOffset = e.NewValue;
            switch (e.ScrollEventType)
            {
                case ScrollEventType.LargeIncrement:
                    newOffset = HorizontalOffset + ActualWidth;
                    break;
                case ScrollEventType.LargeDecrement:
                    newOffset = HorizontalOffset - ActualWidth;
                    break;
                case ScrollEventType.SmallIncrement:
                    newOffset = HorizontalOffset + HorizontalSmallChange;
                    break;
                case ScrollEventType.SmallDecrement:
                    newOffset = HorizontalOffset - HorizontalSmallChange;
                    break;
            }
            var nextView = new C1ScrollViewerView(newOffset, VerticalOffset, ZoomFactor);
            nextView = GetViewInsideBorders(nextView);
            var args = new C1ScrollViewerScrollEventArgs(C1ScrollEventType.ScrollBarThumb, false, e, _currentView, nextView);
            OnScroll(args);
            OnViewChanged(GetViewInsideBorders(args.NextView), e.ScrollEventType == ScrollEventType.EndScroll);
            OnToolTipShown(_horizontalScrollbar);
        }

        /// <summary>
        /// Vertical counterpart of OnHorizontalScroll: page steps move by ActualHeight, line steps
        /// by VerticalSmallChange.
        /// </summary>
        private void OnVerticalScroll(object sender, ScrollEventArgs e)
        {
            double newOffset = e.NewValue;
            switch (e.ScrollEventType)
            {
                case ScrollEventType.LargeIncrement:
                    newOffset = VerticalOffset + ActualHeight;
                    break;
                case ScrollEventType.LargeDecrement:
                    newOffset = VerticalOffset - ActualHeight;
                    break;
                case ScrollEventType.SmallIncrement:
                    newOffset = VerticalOffset + VerticalSmallChange;
                    break;
                case ScrollEventType.SmallDecrement:
                    newOffset = VerticalOffset - VerticalSmallChange;
                    break;
            }
            var nextView = new C1ScrollViewerView(HorizontalOffset, newOffset, ZoomFactor);
            nextView = GetViewInsideBorders(nextView);
            var args = new C1ScrollViewerScrollEventArgs(C1ScrollEventType.ScrollBarThumb, true, e, _currentView, nextView);
            OnScroll(args);
            OnViewChanged(GetViewInsideBorders(args.NextView), e.ScrollEventType == ScrollEventType.EndScroll);
            OnToolTipShown(_verticalScrollBar);
        }

        /// <summary>
        /// Forces layout so the thumb reflects the value just set, then returns the first Thumb's
        /// top-left corner relative to the scrollbar, or the origin if no Thumb is found.
        /// </summary>
        private Point GetThumbPosition(ScrollBar scrollBar)
        {
            scrollBar.UpdateLayout();
            var thumb = scrollBar.GetChildren(true, true).OfType<Thumb>().FirstOrDefault();
            if (thumb != null)
            {
                return thumb.TransformToVisual(scrollBar).Transform(new Point(0, 0));
            }
            else
            {
                return new Point(0, 0);
            }
        }

        #endregion

        #region Mouse

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Any mouse movement shows Auto bars that have something to scroll and restarts their
            // hide timers.
            TouchScrollbars();
        }

        /// <summary>
        /// Claims every point inside the render bounds, so wheel and touch input reach this control
        /// even over areas with no background.
        /// </summary>
        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
        {
            if (new Rect(RenderSize).Contains(hitTestParameters.HitPoint))
            {
                return new PointHitTestResult(this, hitTestParameters.HitPoint);
            }
            return base.HitTestCore(hitTestParameters);
        }

        #endregion

        #region ScrollBars visibility

        private bool VerticalScrollbarVisible
        {
            get
            {
                // Visible always shows the bar, Auto shows it only when there is something to
                // scroll, and Hidden or Disabled never show it.
                return VerticalScrollBarVisibility == ScrollBarVisibility.Visible || (ScrollableHeight > 0 && VerticalScrollBarVisibility == ScrollBarVisibility.Auto);
            }
        }

        private bool HorizontalScrollbarVisible
        {
            get
            {
                return HorizontalScrollBarVisibility == ScrollBarVisibility.Visible || (ScrollableWidth > 0 && HorizontalScrollBarVisibility == ScrollBarVisibility.Auto);
            }
        }

        private void OnHorizontalScrollBarVisibilityChanged()
        {
            // Both the minimize rule and the shown state depend on the visibility mode, so both
            // are refreshed.
            UpdateScrollBarsCanMinimize();
            UpdateScrollbarsVisibility();
        }

        private void OnVerticalScrollBarVisibilityChanged()
        {
            UpdateScrollBarsCanMinimize();
            UpdateScrollbarsVisibility();
        }

        private void UpdateScrollbarsVisibility()
        {
            if (VerticalScrollbarVisible)
            {
                ShowVerticalScrollbar();
            }
            else
            {
                HideVerticalScrollbar();
            }
            if (HorizontalScrollbarVisible)
            {
                ShowHorizontalScrollbar();
            }
            else
            {
                HideHorizontalScrollbar();
            }
        }

        private void UpdateScrollBarsCanMinimize()
        {
            // Only Auto bars may minimize; Visible bars stay full size.
            _horizontalScrollbar.CanMinimize = HorizontalScrollBarVisibility == ScrollBarVisibility.Auto;
            _verticalScrollBar.CanMinimize = VerticalScrollBarVisibility == ScrollBarVisibility.Auto;
        }

        private void TouchScrollbars()
        {
            TouchVerticalScrollbar();
            TouchHorizontalScrollbar();
        }

        /// <summary>
        /// Acts only when the bar was hidden. It fades the bar in and turns interaction on, showing
        /// the corner square only if a bar is maximized.
        /// </summary>
        private void ShowVerticalScrollbar()
        {
            if (!_verticalScrollbarVisible)
            {
                _verticalScrollbarVisible = true;
                _verticalScrollBar.SetAlpha(1);
                _verticalScrollBar.SetUserInteractionEnabled(true);
                if (_verticalScrollBar.ActualIsMaximized || _horizontalScrollbar.ActualIsMaximized)
                {
                    _bottomRightEmptyAreaPresenter.SetAlpha(1);
                    _bottomRightEmptyAreaPresenter.SetUserInteractionEnabled(true);
                }
            }
        }

        /// <summary>
        /// Never hides a bar the mouse is over, so it does not vanish while in use. The corner
        /// square is hidden only when the other bar is hidden too.
        /// </summary>
        private void HideVerticalScrollbar()
        {
            if (_elementScrollTip != null && !_verticalScrollBar.IsMouseOver && _elementScrollTip.IsOpen)
            {
                _elementScrollTip.IsOpen = false;
            }
            if (_verticalScrollbarVisible && !_verticalScrollBar.IsMouseOver)
            {
                _verticalScrollbarVisible = false;
                _verticalScrollBar.SetAlpha(0);
                _verticalScrollBar.SetUserInteractionEnabled(false);
                if (!_horizontalScrollbarVisible)
                {
                    _bottomRightEmptyAreaPresenter.SetAlpha(0);
                    _bottomRightEmptyAreaPresenter.SetUserInteractionEnabled(false);
                }
            }
        }

        private void ShowHorizontalScrollbar()
        {
            if (!_horizontalScrollbarVisible)
            {
                _horizontalScrollbarVisible = true;
                _horizontalScrollbar.SetAlpha(1);
                _horizontalScrollbar.SetUserInteractionEnabled(true);
                if (_verticalScrollBar.ActualIsMaximized || _horizontalScrollbar.ActualIsMaximized)
                {
                    _bottomRightEmptyAreaPresenter.SetAlpha(1);
                    _bottomRightEmptyAreaPresenter.SetUserInteractionEnabled(true);
                }
            }
        }

        private void HideHorizontalScrollbar()
        {
            if (_elementScrollTip != null && !_horizontalScrollbar.IsMouseOver && _elementScrollTip.IsOpen)
            {
                _elementScrollTip.IsOpen = false;
            }
            if (_horizontalScrollbarVisible && !_horizontalScrollbar.IsMouseOver)
            {
                _horizontalScrollbarVisible = false;
                _horizontalScrollbar.SetAlpha(0);
                _horizontalScrollbar.SetUserInteractionEnabled(false);
                if (!_verticalScrollbarVisible)
                {
                    _bottomRightEmptyAreaPresenter.SetAlpha(0);
                    _bottomRightEmptyAreaPresenter.SetUserInteractionEnabled(false);
                }
            }
        }

        /// <summary>
        /// Only Auto bars fade. Each call stores a new stamp, waits 3 seconds and hides only if no
        /// later call replaced the stamp: calls at 0 s and 2 s leave the bar shown until 5 s. The
        /// await resumes on the WPF dispatcher, so the hide runs on the UI thread.
        /// </summary>
        private async void TouchVerticalScrollbar()
        {
            if (VerticalScrollBarVisibility != ScrollBarVisibility.Auto)
            {
                return;
            }
            var timestamp = DateTime.Now;
            _verticalScrollbarTimeStamp = timestamp;
            if (VerticalScrollbarVisible)
            {
                ShowVerticalScrollbar();
            }
            await System.Threading.Tasks.Task.Delay(3000);
            if (timestamp != _verticalScrollbarTimeStamp)
            {
                return;
            }
            HideVerticalScrollbar();
        }

        /// <summary>
        /// Horizontal counterpart of TouchVerticalScrollbar, with its own stamp so the two bars
        /// time out independently.
        /// </summary>
        private async void TouchHorizontalScrollbar()
        {
            if (HorizontalScrollBarVisibility != ScrollBarVisibility.Auto)
            {
                return;
            }
            var timestamp = DateTime.Now;
            _horizontalScrollbarTimeStamp = timestamp;
            if (HorizontalScrollbarVisible)
            {
                ShowHorizontalScrollbar();
            }
            await System.Threading.Tasks.Task.Delay(3000);
            if (timestamp != _horizontalScrollbarTimeStamp)
            {
                return;
            }
            HideHorizontalScrollbar();
        }

        private void OnScrollbarMinimizedOrMaximized(object sender, EventArgs e)
        {
            // The corner square follows the bars' maximized state: shown if either is maximized,
            // hidden when both are minimized.
            _bottomRightEmptyAreaPresenter.SetAlpha((_verticalScrollBar.ActualIsMaximized || _horizontalScrollbar.ActualIsMaximized) ? 1 : 0);
            if (_elementScrollTip != null && !_elementScrollTip.IsMouseCaptured && _elementScrollTip.IsOpen)
            {
                _elementScrollTip.IsOpen = false;
            }
        }

        #endregion

        #region ScrollToolTip

        /// <summary>
        /// Events shown when Scrollbar thumb is dragged.
        /// </summary>
        public event EventHandler<ScrollToolTipEventArgs> ToolTipShown;

        /// <summary>
        /// Raises the <see cref="ToolTipShown"/> event.
        /// </summary>
        public virtual void OnToolTipShown(ScrollBar scrollBar)
        {
            // The thumb position is passed as a delegate, so the layout pass in GetThumbPosition
            // runs only if a subscriber asks for it. Orientation comes from which bar raised the
            // event. When no subscriber sets Content, the method returns and leaves any open tip
            // as it is.
            var args = new ScrollToolTipEventArgs(null, () => GetThumbPosition(scrollBar), scrollBar == _horizontalScrollbar ? Orientation.Horizontal : Orientation.Vertical);
            ToolTipShown?.Invoke(this, args);
            if (args.Content == null)
            {
                return;
            }
            ShowToolTipAtMousePosition(args.Content, args.PopUpPosition, args.Orientation);
        }

        /// <summary>
        /// Offsets are relative to this control. For the vertical bar, X is the horizontal bar's
        /// width minus the position's X plus 20, and Y follows the position; the horizontal bar
        /// mirrors this, with X following the position and Y from the vertical bar's height. A null
        /// content closes the tip.
        /// </summary>
        private void ShowToolTipAtMousePosition(object tipContent, Point popUpPositon, Orientation orientation)
        {
            if (_elementScrollTip == null)
            {
                return;
            }
            if (tipContent != null)
            {
                _elementScrollTip.Content = tipContent;
                if (orientation == Orientation.Vertical)
                {
                    _elementScrollTip.HorizontalOffset = _horizontalScrollbar.ActualWidth - popUpPositon.X + 20;
                    _elementScrollTip.VerticalOffset = popUpPositon.Y;
                }
                else
                {
                    _elementScrollTip.HorizontalOffset = popUpPositon.X;
                    _elementScrollTip.VerticalOffset = _verticalScrollBar.ActualHeight - popUpPositon.Y + 20;
                }
                _elementScrollTip.IsOpen = true;
            }
            else
            {
                _elementScrollTip.IsOpen = false;
            }
        }

        #endregion

        #region Content & Headers

        private void DisconnectContentAndHeaders()
        {
        }

        private void UpdateContentAndHeaders()
        {
            // A new header or content only requests a remeasure; new sizes reach the view through
            // arrange and presenter SizeChanged.
            InvalidateMeasure();
        }

        private void UpdateZoomFactor()
        {
        }

        private void UpdateZoomMode()
        {
        }

        /// <summary>
        /// Notifies when forced or when the offset or zoom has moved past its threshold since the
        /// last notification. Automation values are read before _currentView is replaced, since
        /// extent and offsets derive from it, so the peer gets the old values. ViewChanging fires
        /// before UpdateView, and ViewChanged and automation events fire after it.
        /// </summary>
        private void OnViewChanged(C1ScrollViewerView view, bool forceNotifications)
        {
            bool mustNotify = forceNotifications
                || Math.Abs(view.VerticalOffset - _lastNotifiedView.VerticalOffset) > Threshold
                || Math.Abs(view.HorizontalOffset - _lastNotifiedView.HorizontalOffset) > Threshold
                || Math.Abs(Math.Log(view.ZoomFactor / _lastNotifiedView.ZoomFactor)) > ZoomThreshold;
            double extentWidth = 0;
            double viewportWidth = 0;
            double horizontalOffset = 0;
            double extentHeight = 0;
            double viewportHeight = 0;
            double verticalOffset = 0;
            if (mustNotify)
            {
                // save values for AutomationPeer
                if (_peer != null)
                {
                    extentWidth = ExtentWidth;
                    viewportWidth = ViewportWidth;
                    horizontalOffset = HorizontalOffset;
                    extentHeight = ExtentHeight;
                    viewportHeight = ViewportHeight;
                    verticalOffset = VerticalOffset;
                }

                var args = new C1ScrollViewerViewChangingEventArgs(view);
                OnViewChanging(args);
            }
            // The view is stored and applied on every call, even without notification, so
            // rendering always follows the gesture.
            _currentView = view;
            UpdateView(view);
            if (mustNotify)
            {
                _lastNotifiedView = view;
                var args = new C1ScrollViewerViewChangedEventArgs();
                OnViewChanged(args);
                // raise all automation events when view is updated
                _peer?.RaiseAutomationEvents(extentWidth, extentHeight, viewportWidth, viewportHeight, horizontalOffset, verticalOffset);
            }
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            // New content may have a different size, so layout is rerun and the view is re-clamped
            // once presenters resize.
            InvalidateMeasure();
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // The viewport excludes reserved scrollbar space from the last arrange, and it is
            // updated before OnDimensionsChanged so re-clamping uses the new size.
            ViewportWidth = Math.Max(0, sizeInfo.NewSize.Width - VerticalScrollBarWidth);
            ViewportHeight = Math.Max(0, sizeInfo.NewSize.Height - HorizontalScrollBarHeight);
            base.OnRenderSizeChanged(sizeInfo);
            OnDimensionsChanged();
        }

        private void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            if (!BringIntoViewOnFocusChange)
            {
                return;
            }
            var element = e.TargetObject as FrameworkElement;
            if (element == null)
            {
                return;
            }
            // Only elements inside the content presenter are scrolled to; elements in headers are
            // already fixed in view.
            var parents = element.GetParents(true, false);
            if (parents.Any(p => p == _contentPresenter))
            {
                var transform = element.TransformToVisual(_contentPresenter);
                // The bounds are taken in the content presenter's coordinates, the unzoomed space
                // ScrollIntoView expects, and adjusted by Inset with a thickness of -4.
                var outerBounds = transform.TransformBounds(new Rect(0, 0, element.ActualWidth, element.ActualHeight));
                var inset = outerBounds.Inset(new Thickness(-4));
                ScrollIntoView(inset);
            }
        }

        /// <summary>
        /// Moves the layout offset bucket when needed, then sets clip, translation and scale for
        /// every presenter. Frozen regions stay pinned to their edges, and scrolling bands follow
        /// the offsets along their own axis only. Finally the scrollbars are synced.
        /// </summary>
        private void UpdateView(C1ScrollViewerView view)
        {
            if (view.HorizontalOffset < _layoutOffsetX || view.HorizontalOffset > _layoutOffsetX + MAX_LAYOUT_SIZE)
            {
                // For offset 2,500,000 this gives 2,000,000; the offset must fall below the bucket
                // or beyond its end to trigger a move.
                _layoutOffsetX = Math.Floor(view.HorizontalOffset / MAX_LAYOUT_SIZE) * MAX_LAYOUT_SIZE;
                InvalidateMeasure();
            }
            if (view.VerticalOffset < _layoutOffsetY || view.VerticalOffset > _layoutOffsetY + MAX_LAYOUT_SIZE)
            {
                _layoutOffsetY = Math.Floor(view.VerticalOffset / MAX_LAYOUT_SIZE) * MAX_LAYOUT_SIZE;
                InvalidateMeasure();
            }
            double scaledFrozenWidth = FrozenWidth * view.ZoomFactor;
            // Right frozen width on screen, limited to what is left after the left frozen column;
            // for viewport 300, left 100 at zoom 2 and right 80, it is min(100, 160) = 100.
            double scaledFrozenRightWidth = Math.Max(0, Math.Min(ViewportWidth - scaledFrozenWidth, FrozenRightWidth * view.ZoomFactor));
            double scaledFrozenHeight = FrozenHeight * view.ZoomFactor;
            double scaledFrozenBottomHeight = MathEx.Between(0, ViewportHeight - scaledFrozenHeight, FrozenBottomHeight * view.ZoomFactor);
            double scrollingViewportWidth = Math.Max(0, ViewportWidth / view.ZoomFactor - FrozenWidth - FrozenRightWidth);
            double scrollingViewportHeight = Math.Max(0, ViewportHeight / view.ZoomFactor - FrozenHeight - FrozenBottomHeight);
            // Presenters that cannot take a layout offset lay out from zero, so no bucket offset
            // is compensated for them.
            double scrollingLayoutOffsetX = _contentPresenter.CanSetLayoutOffset ? _layoutOffsetX : 0;
            double scrollingLayoutOffsetY = _contentPresenter.CanSetLayoutOffset ? _layoutOffsetY : 0;
            // The clip is in the presenter's unzoomed space. With offset 300, zoom 2, FrozenWidth
            // 50 and no bucket, the clip starts at x 150 and the translate is 100 - 300 = -200, so
            // x 150 lands at 150 × 2 - 200 = 100, the edge of the frozen column.
            _contentPresenter.SetClipToRect(
                new Rect(
                    (view.HorizontalOffset - scrollingLayoutOffsetX) / view.ZoomFactor,
                    (view.VerticalOffset - scrollingLayoutOffsetY) / view.ZoomFactor,
                    scrollingViewportWidth,
                    scrollingViewportHeight
                )
            );
            _contentPresenter.SetRenderTranslate(scaledFrozenWidth + scrollingLayoutOffsetX - view.HorizontalOffset, scaledFrozenHeight + scrollingLayoutOffsetY - view.VerticalOffset);
            _contentPresenter.SetRenderScale(view.ZoomFactor);

            // Left
            double leftLayoutOffsetY = _leftPresenter.CanSetLayoutOffset ? _layoutOffsetY : 0;
            _leftPresenter.SetClipToRect(
                new Rect(
                    0,
                    (view.VerticalOffset - leftLayoutOffsetY) / view.ZoomFactor,
                    Math.Min(FrozenWidth, ViewportWidth / view.ZoomFactor),
                    scrollingViewportHeight
                )
            );
            // The left column follows only vertical scrolling, so only its Y translation changes.
            _leftPresenter.SetRenderTranslateY(scaledFrozenHeight + leftLayoutOffsetY - view.VerticalOffset);
            _leftPresenter.SetRenderScale(view.ZoomFactor);

            // Top
            double topLayoutOffsetX = _topPresenter.CanSetLayoutOffset ? _layoutOffsetX : 0;
            // Limits the top band to the viewport height in unzoomed units, so a tall header at
            // high zoom is cut off.
            double topFrozenHeight = Math.Min(FrozenHeight, ViewportHeight / view.ZoomFactor);
            _topPresenter.SetClipToRect(
                new Rect(
                    (view.HorizontalOffset - topLayoutOffsetX) / view.ZoomFactor,
                    0,
                    scrollingViewportWidth,
                    topFrozenHeight
                )
            );
            _topPresenter.SetRenderTranslateX(scaledFrozenWidth + topLayoutOffsetX - view.HorizontalOffset);
            _topPresenter.SetRenderScale(view.ZoomFactor);

            // Bottom
            double bottomLayoutOffsetX = _bottomPresenter.CanSetLayoutOffset ? _layoutOffsetX : 0;
            // The bottom band gets only the height left under the top band, so the two never
            // overlap.
            double bottomFrozenHeight = Math.Max(0, Math.Min(FrozenBottomHeight, ViewportHeight / view.ZoomFactor - topFrozenHeight));
            _bottomPresenter.SetClipToRect(
                new Rect(
                    (view.HorizontalOffset - bottomLayoutOffsetX) / view.ZoomFactor,
                    0,
                    scrollingViewportWidth,
                    bottomFrozenHeight
                )
            );
            // The bottom row is pinned to the bottom edge of the viewport, above any reserved
            // horizontal scrollbar.
            _bottomPresenter.SetRenderTranslate(scaledFrozenWidth + bottomLayoutOffsetX - view.HorizontalOffset, ViewportHeight - scaledFrozenBottomHeight);
            _bottomPresenter.SetRenderScale(view.ZoomFactor);

            // TopLeft
            _topLeftPresenter.SetClipToRect(
                new Rect(
                    0,
                    0,
                    Math.Min(FrozenWidth, ViewportWidth / view.ZoomFactor),
                    topFrozenHeight
                )
            );
            _topLeftPresenter.SetRenderScale(view.ZoomFactor);

            // BottomLeft
            _bottomLeftPresenter.SetClipToRect(
                new Rect(
                    0,
                    0,
                    Math.Min(FrozenWidth, ViewportWidth / view.ZoomFactor),
                    bottomFrozenHeight
                )
            );
            _bottomLeftPresenter.SetRenderTranslateY(ViewportHeight - scaledFrozenBottomHeight);
            _bottomLeftPresenter.SetRenderScale(view.ZoomFactor);

            // Right
            double scaledFrozenRightWidth2 = Math.Max(0, Math.Min((ViewportWidth - scaledFrozenWidth) / view.ZoomFactor, FrozenRightWidth));
            double rightLayoutOffsetY = _rightPresenter.CanSetLayoutOffset ? _layoutOffsetY : 0;
            _rightPresenter.SetClipToRect(
                new Rect(
                    0,
                    (view.VerticalOffset - rightLayoutOffsetY) / view.ZoomFactor,
                    scaledFrozenRightWidth2,
                    scrollingViewportHeight
                )
            );
            _rightPresenter.SetRenderTranslateX(ViewportWidth - scaledFrozenRightWidth);
            _rightPresenter.SetRenderTranslateY(scaledFrozenHeight + rightLayoutOffsetY - view.VerticalOffset);
            _rightPresenter.SetRenderScale(view.ZoomFactor);

            // TopRight
            _topRightPresenter.SetClipToRect(new Rect(0, 0, scaledFrozenRightWidth2, topFrozenHeight));
            _topRightPresenter.SetRenderTranslateX(ViewportWidth - scaledFrozenRightWidth);
            _topRightPresenter.SetRenderScale(view.ZoomFactor);

            // BottomRight
            _bottomRightPresenter.SetClipToRect(new Rect(0, 0, scaledFrozenRightWidth2, bottomFrozenHeight));
            _bottomRightPresenter.SetRenderTranslateX(ViewportWidth - scaledFrozenRightWidth);
            _bottomRightPresenter.SetRenderTranslateY(ViewportHeight - scaledFrozenBottomHeight);
            _bottomRightPresenter.SetRenderScale(view.ZoomFactor);

            // ScrollBars
            _horizontalScrollbar.Maximum = ScrollableWidth;
            _horizontalScrollbar.ViewportSize = ViewportWidth;
            _horizontalScrollbar.Value = view.HorizontalOffset;
            _verticalScrollBar.Maximum = ScrollableHeight;
            _verticalScrollBar.ViewportSize = ViewportHeight;
            _verticalScrollBar.Value = view.VerticalOffset;
        }

        /// <summary>
        /// Clamps zoom first, then offsets against the extent at that new zoom. With extent 2100
        /// and viewport 800 the offset is limited to 0 to 1300, so -50 becomes 0 and 1500 becomes
        /// 1300.
        /// </summary>
        private C1ScrollViewerView GetViewInsideBorders(C1ScrollViewerView view)
        {
            double nextZoomFactor = MathEx.Between(MinZoomFactor, MaxZoomFactor, view.ZoomFactor);
            double maxHorizontalOffset = Math.Max(0, (FrozenWidth + FrozenRightWidth + ScrollingWidth) * nextZoomFactor - ViewportWidth);
            double maxVerticalOffset = Math.Max(0, (FrozenHeight + FrozenBottomHeight + ScrollingHeight) * nextZoomFactor - ViewportHeight);
            double nextHorizontalOffset = MathEx.Between(0, maxHorizontalOffset, view.HorizontalOffset);
            double nextVerticalOffset = MathEx.Between(0, maxVerticalOffset, view.VerticalOffset);
            return new C1ScrollViewerView(nextHorizontalOffset, nextVerticalOffset, nextZoomFactor);
        }

        /// <summary>
        /// Presenter size changes alter frozen and scrolling sizes, so the view must be re-clamped.
        /// </summary>
        private void OnPresenterSizeChanged(object sender, SizeChangedEventArgs e)
        {
            OnDimensionsChanged();
        }

        private void OnDimensionsChanged()
        {
            // The current view is clamped again because a shrinking extent or a growing viewport
            // can leave the offset out of range. It is applied with notifications forced, then
            // scrollbar visibility is refreshed.
            var nextView = new C1ScrollViewerView(HorizontalOffset, VerticalOffset, ZoomFactor);
            var fixedView = GetViewInsideBorders(nextView);
            OnViewChanged(fixedView, true);
            UpdateScrollbarsVisibility();
        }

        /// <summary>
        /// Creates AutomationPeer (<see cref="UIElement.OnCreateAutomationPeer"/>)
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Creates the peer once and keeps it, so OnViewChanged can raise automation events
            // through it.
            return _peer ?? (_peer = new ScrollViewerAutomationPeer(this));
        }

        internal double GetScrollBarSize(bool vertical = true)
        {
            // Reads the explicit Width or Height rather than the actual size; in WPF these are NaN
            // when never set.
            return vertical ? _verticalScrollBar.Width : _horizontalScrollbar.Height;
        }
        #endregion

        /// <summary>
        /// Indicates whether UI was initialized.
        /// </summary>
        private bool IsUIInitialized
        {
            // Set by InitializeModel and cleared by Dispose; OnApplyTemplate builds the UI only
            // while it is false.
            get; set;
        }
    }
}
