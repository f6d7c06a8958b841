/*
 * Hosts content in a scrollable and zoomable area with up to five frozen header regions (top-left,
 * top, left, bottom, bottom-left), scrollbars and a corner square. All scrolling state is a single
 * view of horizontal offset, vertical offset and zoom held in _currentView. Input paths build a
 * target view, clamp it with GetViewInsideBorders and apply it through OnViewChanged.
 * OnViewChanged raises ViewChanging and ViewChanged and calls UpdateView, which sets clip
 * rectangles, render translations and scales on each presenter rather than re-arranging them.
 * Layout measures the headers unbounded, arranges every presenter at the origin, and records the
 * frozen and scrolling sizes that clamping and UpdateView later rely on.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Linq;
using C1.CodeGeneration;
using C1.WPF.Core.Automation;
using C1.Util.Licensing;
using System.Windows.Controls.Primitives;
using System.Threading;
using ScrollViewerAutomationPeer = C1.WPF.Core.Automation.ScrollViewerAutomationPeer;

namespace C1.WPF.Core {
	[C1Control]
	public partial class C1ScrollViewer : System.Windows.Controls.ContentControl, IDependencyObject, IDisposable {
		/// <summary>
		/// The applied view; HorizontalOffset, VerticalOffset and ZoomFactor all read from it.
		/// </summary>
		private C1ScrollViewerView _currentView = new C1ScrollViewerView(0, 0, 1);
		/// <summary>
		/// The last view reported to listeners; OnViewChanged compares candidates against it, not
		/// against _currentView, so small steps accumulate until they cross a threshold.
		/// </summary>
		private C1ScrollViewerView _lastNotifiedView = new C1ScrollViewerView(0, 0, 1);

		static C1ScrollViewer() {
			DefaultStyleKeyProperty.OverrideMetadata(typeof(C1ScrollViewer), new FrameworkPropertyMetadata(typeof(C1ScrollViewer)));
		}

		public C1ScrollViewer() {
			LicenseHelper.Validate(typeof(C1ScrollViewer), this);
			InitializeModel();
		}

		~C1ScrollViewer() {
			// On the finalizer path disposing is false, so only IsDisposed is set.
			Dispose(false);
		}

		private bool IsUIInitialized { get; set; }

		public bool IsDisposed { get; private set; }

		/// <summary>
		/// The UI is built once; applying the template again keeps the existing UI.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			// The constructor already built the UI and set the flag, so template application does
			// not create a second set of presenters.
			if (!IsUIInitialized) {
				IsUIInitialized = true;
				InitializeUI();
			}
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing) {
			if (IsDisposed) {
				return;
			}

			// Teardown runs once, on the explicit Dispose path only; later calls return at the
			// IsDisposed check.
			if (disposing) {
				if (IsUIInitialized) {
					FinalizeUI();
					IsUIInitialized = false;
				}

				FinalizeModel();
			}

			IsDisposed = true;
		}

		private void InitializeModel() {
			RequestBringIntoView += OnRequestBringIntoView;
			// The UI is created in the constructor, not when the template is applied, so the
			// presenters exist before any property callback or layout pass touches them.
			InitializeUI();
			IsUIInitialized = true;
		}

		private void FinalizeModel() {
			RequestBringIntoView -= OnRequestBringIntoView;
		}

		private void InitializeUI() {
			_contentPresenter = new ScrollViewerContentPresenter(this);
			_topLeftPresenter = new ScrollViewerContentPresenter(this);
			_topPresenter = new ScrollViewerContentPresenter(this);
			_leftPresenter = new ScrollViewerContentPresenter(this);
			_bottomPresenter = new ScrollViewerContentPresenter(this);
			_bottomLeftPresenter = new ScrollViewerContentPresenter(this);
			_horizontalScrollbar = new ScrollViewerScrollBar { Orientation = Orientation.Horizontal };
			_verticalScrollBar = new ScrollViewerScrollBar { Orientation = Orientation.Vertical };
			// The corner square is a fixed light gray.
			_bottomRightPresenter = new Border { Background = new SolidColorBrush(Color.FromRgb(240, 240, 240)) };

			// Each presenter gets its own scale-then-translate group, so UpdateView can scale
			// about the origin and then shift by offsets that are already in scaled pixels.
			static Transform CreateRenderTransform() {
				return new TransformGroup {
					Children = new TransformCollection(new Transform[] { new ScaleTransform(), new TranslateTransform() })
				};
			}

			_contentPresenter.RenderTransform = CreateRenderTransform();
			_topLeftPresenter.RenderTransform = CreateRenderTransform();
			_topPresenter.RenderTransform = CreateRenderTransform();
			_leftPresenter.RenderTransform = CreateRenderTransform();
			_bottomPresenter.RenderTransform = CreateRenderTransform();
			_bottomLeftPresenter.RenderTransform = CreateRenderTransform();

			// The two left-side presenters have no clip geometry assigned here, unlike these four.
			_contentPresenter.Clip = new RectangleGeometry();
			_topPresenter.Clip = new RectangleGeometry();
			_leftPresenter.Clip = new RectangleGeometry();
			_bottomPresenter.Clip = new RectangleGeometry();

			// The presenters mirror Content and the header properties through bindings, so
			// replacing them here needs no extra wiring.
			BindingEx.SetBinding(_contentPresenter, ContentControl.ContentProperty, this, nameof(Content), BindingMode.Default, null, true);
			BindingEx.SetBinding(_topLeftPresenter, ContentControl.ContentProperty, this, nameof(TopLeftHeader), BindingMode.Default, null, true);
			BindingEx.SetBinding(_topPresenter, ContentControl.ContentProperty, this, nameof(TopHeader), BindingMode.Default, null, true);
			BindingEx.SetBinding(_leftPresenter, ContentControl.ContentProperty, this, nameof(LeftHeader), BindingMode.Default, null, true);
			BindingEx.SetBinding(_bottomPresenter, ContentControl.ContentProperty, this, nameof(BottomHeader), BindingMode.Default, null, true);
			BindingEx.SetBinding(_bottomLeftPresenter, ContentControl.ContentProperty, this, nameof(BottomLeftHeader), BindingMode.Default, null, true);

			// Presenters are added as direct visual children; VisualChildrenCount and
			// GetVisualChild must stay in step with this set.
			AddVisualChild(_contentPresenter);
			AddVisualChild(_topLeftPresenter);
			AddVisualChild(_topPresenter);
			AddVisualChild(_leftPresenter);
			AddVisualChild(_bottomPresenter);
			AddVisualChild(_bottomLeftPresenter);
			AddVisualChild(_horizontalScrollbar);
			AddVisualChild(_verticalScrollBar);
			AddVisualChild(_bottomRightPresenter);

			_horizontalScrollbar.Minimized += OnScrollbarMinimizedOrMaximized;
			_horizontalScrollbar.Maximized += OnScrollbarMinimizedOrMaximized;
			_verticalScrollBar.Minimized += OnScrollbarMinimizedOrMaximized;
			_verticalScrollBar.Maximized += OnScrollbarMinimizedOrMaximized;

			// Any presenter resize re-clamps the view and refreshes the scrollbars through
			// OnDimensionsChanged.
			_contentPresenter.SizeChanged += OnPresenterSizeChanged;
			_topLeftPresenter.SizeChanged += OnPresenterSizeChanged;
			_topPresenter.SizeChanged += OnPresenterSizeChanged;
			_leftPresenter.SizeChanged += OnPresenterSizeChanged;
			_bottomPresenter.SizeChanged += OnPresenterSizeChanged;
			_bottomLeftPresenter.SizeChanged += OnPresenterSizeChanged;

			var dragMode = C1DragHelperMode.TranslateX | C1DragHelperMode.TranslateY | C1DragHelperMode.TranslateRailX | C1DragHelperMode.TranslateRailY | C1DragHelperMode.Inertia;
			// Panning follows both axes with rails and inertia; OnDragPreview limits it to touch
			// input.
			var dragHelper = new C1DragHelper(this, dragMode, null, true, false, false, false, false);
			dragHelper.DragPreview += OnDragPreview;
			dragHelper.DragStarted += OnDragStarted;
			dragHelper.DragDelta += OnDragDelta;
			dragHelper.DragCompleted += OnDragCompleted;

			var scrollHelper = new C1ScrollHelper(this, true, true, true);
			scrollHelper.ScrollStarted += OnScrollStarted;
			scrollHelper.ScrollDelta += OnScrollDelta;
			scrollHelper.ScrollCompleted += OnScrollCompleted;

			var zoomHelper = new C1ZoomHelper(this, true, true, true);
			zoomHelper.ZoomStarted += OnZoomStarted;
			zoomHelper.ZoomDelta += OnZoomDelta;
			zoomHelper.ZoomCompleted += OnZoomCompleted;

			// Visibility is applied before the scrollbar Scroll handlers are attached.
			UpdateScrollbarsVisibility();
			UpdateScrollBarsCanMinimize();
			_horizontalScrollbar.Scroll += OnHorizontalScroll;
			_verticalScrollBar.Scroll += OnVerticalScroll;
			// Enables WPF manipulation events on this control.
			IsManipulationEnabled = true;
		}

		private void FinalizeUI() {
		}

		public event EventHandler<C1ScrollViewerViewChangingEventArgs> ViewChanging;
		public event EventHandler<C1ScrollViewerViewChangedEventArgs> ViewChanged;

		protected void OnViewChanging(C1ScrollViewerViewChangingEventArgs e) {
			ViewChanging?.Invoke(this, e);
		}

		protected void OnViewChanged(C1ScrollViewerViewChangedEventArgs e) {
			ViewChanged?.Invoke(this, e);
		}

		public void ChangeView(double? horizontalOffset, double? verticalOffset, double? zoomFactor, bool disableAnimation) {
			// Null arguments keep the current value of that component.
			var nextView = new C1ScrollViewerView(horizontalOffset ?? this.HorizontalOffset, verticalOffset ?? this.VerticalOffset, zoomFactor ?? this.ZoomFactor);
			nextView = GetViewInsideBorders(nextView);

			// A target equal to the current view after clamping does nothing, not even raise
			// events.
			if (nextView == _currentView) {
				return;
			}

			if (disableAnimation) {
				this.OnViewChanged(nextView, true);
				return;
			}

			// The animation runs for 300 ms with a circle-out easing; cancellation is not wired
			// up.
			C1Animation.AnimateAsync(TimeSpan.FromMilliseconds(300), TimeSpan.Zero, C1Easing.CircleOut, p => {
				// Each tick interpolates from the view applied by the previous tick, not from the
				// starting view. For example, going from 0 to 100 with p 0.5 then 0.8 gives 50,
				// then 50 plus 50 times 0.8, which is 90. At p equal to 1 the view lands exactly
				// on the target and notifications are forced.
				var horizontalOffset = this.HorizontalOffset + (nextView.HorizontalOffset - this.HorizontalOffset) * p;
				var verticalOffset = this.VerticalOffset + (nextView.VerticalOffset - this.VerticalOffset) * p;
				var zoomFactor = this.ZoomFactor + (nextView.ZoomFactor - this.ZoomFactor) * p;
				this.OnViewChanged(new C1ScrollViewerView(horizontalOffset, verticalOffset, zoomFactor), p == 1);
			}, null, default(CancellationToken));
		}

		internal void ScrollIntoView(Rect rect, bool disableAnimation = false) {
			var zoomFactor = this.ZoomFactor;
			// Converts the visible scrolling area and the offsets to unscaled content units, with
			// the frozen headers removed, to match the units of rect.
			var currentViewWidth = (this.ViewportWidth / zoomFactor) - this.FrozenWidth;
			var currentViewHeight = (this.ViewportHeight / zoomFactor) - this.FrozenHeight - this.FrozenBottomHeight;
			var currentHorizontalOffset = this.HorizontalOffset / zoomFactor;
			var currentVerticalOffset = this.VerticalOffset / zoomFactor;
			// Keeps the current offset when the rect already fits, otherwise moves just enough to
			// show it. For example, with a view width of 200, an offset of 100 and a rect spanning
			// 350 to 400, the bounds are 200 and 350, so the offset becomes 200. The result is
			// scaled back to pixels for ChangeView.
			var horizontalOffset = MathEx.Between(rect.Right - currentViewWidth, rect.Left, currentHorizontalOffset, maxPriority: true);
			var verticalOffset = MathEx.Between(rect.Bottom - currentViewHeight, rect.Top, currentVerticalOffset, maxPriority: true);
			ChangeView(horizontalOffset * zoomFactor, verticalOffset * zoomFactor, null, disableAnimation);
		}

		/// <summary>
		/// Unscaled sizes recorded at the end of ArrangeOverride; clamping, extents and UpdateView
		/// all depend on them, so they lag until the next arrange.
		/// </summary>
		internal double FrozenWidth { get; set; }
		internal double FrozenHeight { get; set; }
		internal double FrozenBottomHeight { get; set; }
		internal double ScrollingWidth { get; set; }
		internal double ScrollingHeight { get; set; }
		internal double VerticalScrollBarWidth { get; set; }
		internal double HorizontalScrollBarHeight { get; set; }

		/// <summary>
		/// Gets the horizontal offset of the scrolled content.
		/// </summary>
		public double HorizontalOffset => _currentView.HorizontalOffset;
		/// <summary>
		/// Gets the vertical offset of the scrolled content.
		/// </summary>
		public double VerticalOffset => _currentView.VerticalOffset;
		/// <summary>
		/// Gets the zoom factor for the content.
		/// </summary>
		public double ZoomFactor => _currentView.ZoomFactor;
		/// <summary>
		/// Gets the vertical size of the viewable content.
		/// </summary>
		public double ViewportHeight { get; private set; }
		/// <summary>
		/// Gets the horizontal size of the viewable content.
		/// </summary>
		public double ViewportWidth { get; private set; }
		/// <summary>
		/// Gets the horizontal size of the scrolled content.
		/// </summary>
		public double ExtentWidth => (FrozenWidth + ScrollingWidth) * ZoomFactor;
		/// <summary>
		/// Gets the vertical size of the scrolled content.
		/// </summary>
		public double ExtentHeight => (FrozenHeight + FrozenBottomHeight + ScrollingHeight) * ZoomFactor;
		/// <summary>
		/// Gets the horizontal size that the content can be scrolled.
		/// </summary>
		public double ScrollableWidth => Math.Max(0, ExtentWidth - ViewportWidth);
		/// <summary>
		/// Gets the vertical size that the content can be scrolled.
		/// </summary>
		public double ScrollableHeight => Math.Max(0, ExtentHeight - ViewportHeight);

		/// <summary>
		/// Fixed at nine, matching the children added in InitializeUI.
		/// </summary>
		protected override int VisualChildrenCount => 9;

		/// <summary>
		/// Index 0, and any index outside the cases, returns the content presenter. Children are
		/// drawn in index order, so headers paint over content and the scrollbars and corner paint
		/// over everything.
		/// </summary>
		protected override Visual GetVisualChild(int index) {
			switch (index) {
				case 1:
					return _topLeftPresenter;
				case 2:
					return _topPresenter;
				case 3:
					return _leftPresenter;
				case 4:
					return _bottomPresenter;
				case 5:
					return _bottomLeftPresenter;
				case 6:
					return _horizontalScrollbar;
				case 7:
					return _verticalScrollBar;
				case 8:
					return _bottomRightPresenter;
				default:
					return _contentPresenter;
			}
		}

		protected override Size MeasureOverride(Size constraint) {
			// Headers and scrollbars are measured unbounded so their natural extents set the
			// frozen sizes.
			var unbounded = new Size(double.PositiveInfinity, double.PositiveInfinity);
			_topLeftPresenter.Measure(unbounded);
			_bottomLeftPresenter.Measure(unbounded);
			// Header presenters that scroll along an axis get the same layout window as the
			// content on that axis, divided by zoom to give unscaled units.
			_topPresenter.SetLayoutOffset(_layoutOffsetX / ZoomFactor, 0);
			_topPresenter.Measure(unbounded);
			_bottomPresenter.SetLayoutOffset(_layoutOffsetX / ZoomFactor, 0);
			_bottomPresenter.Measure(unbounded);
			_leftPresenter.SetLayoutOffset(0, _layoutOffsetY / ZoomFactor);
			_leftPresenter.Measure(unbounded);
			_horizontalScrollbar.Measure(unbounded);
			_verticalScrollBar.Measure(unbounded);
			_bottomRightPresenter.Measure(unbounded);

			// The frozen column is as wide as the widest of the three left-side headers.
			var frozenWidth = MathEx.Max(new[] { _topLeftPresenter.ExtentWidth, _leftPresenter.ExtentWidth, _bottomLeftPresenter.ExtentWidth });
			var frozenHeight = Math.Max(_topLeftPresenter.ExtentHeight, _topPresenter.ExtentHeight);
			var frozenBottomHeight = Math.Max(_bottomLeftPresenter.ExtentHeight, _bottomPresenter.ExtentHeight);
			// A scrollable axis gives the content unlimited room. A Disabled axis limits it to the
			// constraint minus the frozen headers, never below 0.
			var availableWidth = Math.Max(0, HorizontalScrollBarVisibility != ScrollBarVisibility.Disabled ? double.PositiveInfinity : constraint.Width - frozenWidth);
			var availableHeight = Math.Max(0, VerticalScrollBarVisibility != ScrollBarVisibility.Disabled ? double.PositiveInfinity : constraint.Height - frozenHeight - frozenBottomHeight);

			_contentPresenter.SetLayoutOffset(_layoutOffsetX / ZoomFactor, _layoutOffsetY / ZoomFactor);
			_contentPresenter.Measure(new Size(availableWidth, availableHeight));

			var scrollingWidth = Math.Max(_topPresenter.ExtentWidth, _contentPresenter.ExtentWidth);
			var scrollingHeight = Math.Max(_leftPresenter.ExtentHeight, _contentPresenter.ExtentHeight);
			// Reports the natural size, capped by the available constraint on each axis.
			return new Size(Math.Min(frozenWidth + scrollingWidth, constraint.Width), Math.Min(frozenHeight + frozenBottomHeight + scrollingHeight, constraint.Height));
		}

		protected override Size ArrangeOverride(Size arrangeBounds) {
			// Scrollbars are placed along the right and bottom edges with the corner square where
			// they meet; the rest of the layout ignores their space unless a bar is set to
			// Visible.
			var scrollBarWidth = _verticalScrollBar.DesiredSize.Width;
			var scrollBarHeight = _horizontalScrollbar.DesiredSize.Height;
			_horizontalScrollbar.Arrange(new Rect(0, arrangeBounds.Height - scrollBarHeight, Math.Max(0, arrangeBounds.Width - scrollBarWidth), scrollBarHeight));
			_verticalScrollBar.Arrange(new Rect(arrangeBounds.Width - scrollBarWidth, 0, scrollBarWidth, Math.Max(0, arrangeBounds.Height - scrollBarHeight)));
			_bottomRightPresenter.Arrange(new Rect(arrangeBounds.Width - scrollBarWidth, arrangeBounds.Height - scrollBarHeight, scrollBarWidth, scrollBarHeight));

			// An Auto bar overlays the content, so only Visible bars reduce the viewport.
			VerticalScrollBarWidth = VerticalScrollBarVisibility == ScrollBarVisibility.Visible ? _verticalScrollBar.RenderSize.Width : 0;
			HorizontalScrollBarHeight = HorizontalScrollBarVisibility == ScrollBarVisibility.Visible ? _horizontalScrollbar.RenderSize.Height : 0;

			var frozenWidth = MathEx.Max(new[] { _topLeftPresenter.DesiredSize.Width, _leftPresenter.DesiredSize.Width, _bottomLeftPresenter.DesiredSize.Width });
			var frozenHeight = Math.Max(_topLeftPresenter.DesiredSize.Height, _topPresenter.DesiredSize.Height);
			var frozenBottomHeight = Math.Max(_bottomLeftPresenter.DesiredSize.Height, _bottomPresenter.DesiredSize.Height);
			var viewportWidth = Math.Max(0, arrangeBounds.Width - frozenWidth - VerticalScrollBarWidth);
			var viewportHeight = Math.Max(0, arrangeBounds.Height - frozenHeight - frozenBottomHeight - HorizontalScrollBarHeight);
			var desiredScrollingWidth = MathEx.Max(new[] { _topPresenter.DesiredSize.Width, _bottomPresenter.DesiredSize.Width, _contentPresenter.DesiredSize.Width });
			var desiredScrollingHeight = Math.Max(_leftPresenter.DesiredSize.Height, _contentPresenter.DesiredSize.Height);
			// Scrolling sizes are at least the viewport, so small content fills it. On a Disabled
			// axis the desired size is ignored and the viewport size is used.
			var scrollingWidth = Math.Max(viewportWidth, HorizontalScrollBarVisibility != ScrollBarVisibility.Disabled ? desiredScrollingWidth : 0);
			var scrollingHeight = Math.Max(viewportHeight, VerticalScrollBarVisibility != ScrollBarVisibility.Disabled ? desiredScrollingHeight : 0);

			// Every presenter is arranged at the origin; UpdateView moves them into their regions
			// with render translations.
			_topLeftPresenter.Arrange(new Rect(0, 0, frozenWidth, frozenHeight));
			_bottomLeftPresenter.Arrange(new Rect(0, 0, frozenWidth, frozenBottomHeight));
			_topPresenter.Arrange(new Rect(0, 0, scrollingWidth, frozenHeight));
			_bottomPresenter.Arrange(new Rect(0, 0, scrollingWidth, frozenBottomHeight));
			_leftPresenter.Arrange(new Rect(0, 0, frozenWidth, scrollingHeight));
			_contentPresenter.Arrange(new Rect(0, 0, scrollingWidth, scrollingHeight));

			// These recorded sizes feed ExtentWidth, ExtentHeight and GetViewInsideBorders until
			// the next arrange.
			FrozenWidth = frozenWidth;
			FrozenHeight = frozenHeight;
			FrozenBottomHeight = frozenBottomHeight;
			ScrollingWidth = MathEx.Max(new[] { _topPresenter.RenderSize.Width, _bottomPresenter.RenderSize.Width, _contentPresenter.RenderSize.Width });
			ScrollingHeight = Math.Max(_leftPresenter.RenderSize.Height, _contentPresenter.RenderSize.Height);
			return arrangeBounds;
		}

		private void DisconnectContentAndHeaders() {
		}

		/// <summary>
		/// Header changes only need a new measure pass; the view is re-clamped when the presenters'
		/// sizes change.
		/// </summary>
		private void UpdateContentAndHeaders() {
			InvalidateMeasure();
		}

		private void UpdateZoomFactor() {
		}

		private void UpdateZoomMode() {
		}

		private void OnViewChanged(C1ScrollViewerView view, bool forceNotifications) {
			// Notifications go out when forced, when either offset differs by more than Threshold
			// pixels from the last notified view, or when the zoom ratio's log exceeds
			// ZoomThreshold.
			var notifyView = forceNotifications ||
				Math.Abs(view.VerticalOffset - _lastNotifiedView.VerticalOffset) > Threshold ||
				Math.Abs(view.HorizontalOffset - _lastNotifiedView.HorizontalOffset) > Threshold ||
				Math.Abs(Math.Log(view.ZoomFactor / _lastNotifiedView.ZoomFactor)) > ZoomThreshold;

			var extentWidth = 0.0;
			var viewportWidth = 0.0;
			var horizontalOffset = 0.0;
			var extentHeight = 0.0;
			var viewportHeight = 0.0;
			var verticalOffset = 0.0;

			if (notifyView) {
				// Automation values are captured before _currentView changes, so the peer receives
				// the extents and offsets from before the move.
				if (_peer != null) {
					extentWidth = ExtentWidth;
					viewportWidth = ViewportWidth;
					horizontalOffset = HorizontalOffset;
					extentHeight = ExtentHeight;
					viewportHeight = ViewportHeight;
					verticalOffset = VerticalOffset;
				}

				// ViewChanging is raised before any state changes, so handlers still read the old
				// offsets from the control.
				var ev = new C1ScrollViewerViewChangingEventArgs(view);
				OnViewChanging(ev);
			}

			// The view is stored before UpdateView, so ExtentWidth and ScrollableWidth used there
			// already reflect the new zoom.
			_currentView = view;
			UpdateView(view);

			// ViewChanged comes after the presenters have been moved, and _lastNotifiedView
			// becomes the new reference for the threshold test.
			if (notifyView) {
				_lastNotifiedView = view;
				var ev = new C1ScrollViewerViewChangedEventArgs();
				OnViewChanged(ev);
				_peer?.RaiseAutomationEvents(extentWidth, extentHeight, viewportWidth, viewportHeight, horizontalOffset, verticalOffset);
			}
		}

		protected override void OnContentChanged(object oldContent, object newContent) {
			base.OnContentChanged(oldContent, newContent);
			this.InvalidateMeasure();
		}

		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo) {
			// The viewport excludes only reserved scrollbar space; it still includes the frozen
			// headers, which UpdateView subtracts.
			ViewportWidth = Math.Max(0, sizeInfo.NewSize.Width - VerticalScrollBarWidth);
			ViewportHeight = Math.Max(0, sizeInfo.NewSize.Height - HorizontalScrollBarHeight);
			base.OnRenderSizeChanged(sizeInfo);
			OnDimensionsChanged();
		}

		private void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e) {
			if (!BringIntoViewOnFocusChange) {
				return;
			}

			// Only FrameworkElement targets are handled; other requests are ignored.
			var element = e.TargetObject as FrameworkElement;
			if (element == null) {
				return;
			}
			// Only elements inside the content presenter cause scrolling; requests from header
			// elements are ignored.
			var isContentElement = element.GetParents(includeSelf: true).Any(p => p == _contentPresenter);

			if (isContentElement) {
				// Bounds are taken in the presenter's own coordinates, before its render
				// transform, so they are unscaled content units as ScrollIntoView expects.
				var rect = ((Visual)element).TransformToVisual(_contentPresenter).TransformBounds(new Rect(0, 0, element.ActualWidth, element.ActualHeight));
				// Adds a 4-pixel margin on each side so the focused element does not sit flush
				// against the viewport edge.
				rect = rect.Inset(ThicknessEx.Create(-4));
				ScrollIntoView(rect, false);
			}
		}

		private void UpdateView(C1ScrollViewerView view) {
			if (view.HorizontalOffset < _layoutOffsetX || view.HorizontalOffset > _layoutOffsetX + MAX_LAYOUT_SIZE) {
				// When the offset leaves the current window, the origin snaps down to a multiple
				// of MAX_LAYOUT_SIZE and measure is invalidated. For example, an offset of
				// 2,500,000 gives 2,000,000.
				_layoutOffsetX = Math.Floor(view.HorizontalOffset / MAX_LAYOUT_SIZE) * MAX_LAYOUT_SIZE;
				InvalidateMeasure();
			}

			if (view.VerticalOffset < _layoutOffsetY || view.VerticalOffset > _layoutOffsetY + MAX_LAYOUT_SIZE) {
				_layoutOffsetY = Math.Floor(view.VerticalOffset / MAX_LAYOUT_SIZE) * MAX_LAYOUT_SIZE;
				InvalidateMeasure();
			}

			// Frozen sizes in screen pixels at the new zoom; they are where the scrolling regions
			// start.
			var frozenViewWidth = this.FrozenWidth * view.ZoomFactor;
			var frozenViewHeight = this.FrozenHeight * view.ZoomFactor;
			// Kept between 0 and the height left below the top headers. For example, with a
			// viewport of 300, a top height of 40 and a bottom header of 30, the bottom is drawn
			// at Y 270.
			var frozenBottomViewHeight = MathEx.Between(0, ViewportHeight - frozenViewHeight, this.FrozenBottomHeight * view.ZoomFactor);
			// The visible scrolling area in unscaled units, used as the clip size.
			var viewportWidth = Math.Max(0, this.ViewportWidth / view.ZoomFactor - this.FrozenWidth);
			var viewportHeight = Math.Max(0, this.ViewportHeight / view.ZoomFactor - this.FrozenHeight - this.FrozenBottomHeight);

			// Presenters that cannot take a layout offset use 0, so they are translated by the
			// full offset.
			var layoutOffsetX = _contentPresenter.CanSetLayoutOffset ? _layoutOffsetX : 0;
			var layoutOffsetY = _contentPresenter.CanSetLayoutOffset ? _layoutOffsetY : 0;
			// The clip is in the presenter's unscaled local space and starts at the scrolled-to
			// point, so only the visible part of the content is drawn.
			_contentPresenter.SetClipToRect(new Rect(
				(view.HorizontalOffset - layoutOffsetX) / view.ZoomFactor,
				(view.VerticalOffset - layoutOffsetY) / view.ZoomFactor,
				viewportWidth,
				viewportHeight));
			// Shifts the content into the region right of and below the frozen headers. With a
			// frozen width of 50, zoom 1, a layout offset of 2,000,000 and an offset of 2,500,000,
			// the X translation is minus 499,950.
			_contentPresenter.SetRenderTranslate(frozenViewWidth + layoutOffsetX - view.HorizontalOffset, frozenViewHeight + layoutOffsetY - view.VerticalOffset);
			_contentPresenter.SetRenderScale(view.ZoomFactor);

			// The left header scrolls only vertically, so its X translation is never set.
			var topLayoutOffsetY = _leftPresenter.CanSetLayoutOffset ? _layoutOffsetY : 0;
			_leftPresenter.SetClipToRect(new Rect(
				0,
				(view.VerticalOffset - topLayoutOffsetY) / view.ZoomFactor,
				Math.Min(this.FrozenWidth, this.ViewportWidth / view.ZoomFactor),
				viewportHeight));
			_leftPresenter.SetRenderTranslateY(frozenViewHeight + topLayoutOffsetY - view.VerticalOffset);
			_leftPresenter.SetRenderScale(view.ZoomFactor);

			var topLeftLayoutOffsetX = _topPresenter.CanSetLayoutOffset ? _layoutOffsetX : 0;
			_topPresenter.SetClipToRect(new Rect(
				(view.HorizontalOffset - topLeftLayoutOffsetX) / view.ZoomFactor,
				0,
				viewportWidth,
				Math.Min(this.FrozenHeight, this.ViewportHeight / view.ZoomFactor)));
			// The top header scrolls only horizontally.
			_topPresenter.SetRenderTranslateX(frozenViewWidth + topLeftLayoutOffsetX - view.HorizontalOffset);
			_topPresenter.SetRenderScale(view.ZoomFactor);

			var bottomLayoutOffsetX = _bottomPresenter.CanSetLayoutOffset ? _layoutOffsetX : 0;
			_bottomPresenter.SetClipToRect(new Rect(
				(view.HorizontalOffset - bottomLayoutOffsetX) / view.ZoomFactor,
				0,
				viewportWidth,
				Math.Min(this.FrozenBottomHeight, this.ViewportHeight / view.ZoomFactor)));
			// The bottom header scrolls horizontally and is pinned to the bottom of the viewport.
			_bottomPresenter.SetRenderTranslate(frozenViewWidth + bottomLayoutOffsetX - view.HorizontalOffset, ViewportHeight - frozenBottomViewHeight);
			_bottomPresenter.SetRenderScale(view.ZoomFactor);

			// The top-left corner header never scrolls; it is only clipped and scaled.
			_topLeftPresenter.SetClipToRect(new Rect(
				0,
				0,
				Math.Min(this.FrozenWidth, (ViewportWidth / view.ZoomFactor)),
				Math.Min(this.FrozenHeight, (ViewportHeight / view.ZoomFactor))));
			_topLeftPresenter.SetRenderScale(view.ZoomFactor);

			_bottomLeftPresenter.SetClipToRect(new Rect(
				0,
				0,
				Math.Min(this.FrozenWidth, (ViewportWidth / view.ZoomFactor)),
				Math.Min(this.FrozenBottomHeight, (ViewportHeight / view.ZoomFactor))));
			// The bottom-left header is pinned to the bottom in the same way as the bottom header.
			_bottomLeftPresenter.SetRenderTranslateY(ViewportHeight - frozenBottomViewHeight);
			_bottomLeftPresenter.SetRenderScale(view.ZoomFactor);

			// Scrollbars use scaled pixels throughout: the maximum is the scrollable extent and
			// the value is the current offset.
			_horizontalScrollbar.Maximum = ScrollableWidth;
			_horizontalScrollbar.ViewportSize = ViewportWidth;
			_horizontalScrollbar.Value = view.HorizontalOffset;

			_verticalScrollBar.Maximum = ScrollableHeight;
			_verticalScrollBar.ViewportSize = ViewportHeight;
			_verticalScrollBar.Value = view.VerticalOffset;
		}

		private C1ScrollViewerView GetViewInsideBorders(C1ScrollViewerView view) {
			// The zoom is clamped first, because the maximum offsets depend on it.
			var zoomFactor = MathEx.Between(MinZoomFactor, MaxZoomFactor, view.ZoomFactor);
			// For example, a frozen width of 50, a scrolling width of 950, zoom 2 and a viewport
			// of 800 allow offsets from 0 to 1200. Content smaller than the viewport allows only
			// 0.
			var maxOffsetX = Math.Max(0, (FrozenWidth + ScrollingWidth) * zoomFactor - ViewportWidth);
			var maxOffsetY = Math.Max(0, (FrozenHeight + FrozenBottomHeight + ScrollingHeight) * zoomFactor - ViewportHeight);
			var offsetX = MathEx.Between(0, maxOffsetX, view.HorizontalOffset);
			var offsetY = MathEx.Between(0, maxOffsetY, view.VerticalOffset);
			return new C1ScrollViewerView(offsetX, offsetY, zoomFactor);
		}

		private void OnPresenterSizeChanged(object sender, SizeChangedEventArgs e) {
			OnDimensionsChanged();
		}

		private void OnDimensionsChanged() {
			// Sizes changed, so the current view is clamped again and notifications are forced,
			// since extents changed even if the offsets did not.
			var view = new C1ScrollViewerView(HorizontalOffset, VerticalOffset, ZoomFactor);
			var insideView = GetViewInsideBorders(view);
			OnViewChanged(insideView, true);
			UpdateScrollbarsVisibility();
		}

		protected override AutomationPeer OnCreateAutomationPeer() {
			// The peer is created once and reused; its presence enables automation events in
			// OnViewChanged.
			return _peer ?? (_peer = new ScrollViewerAutomationPeer(this));
		}

		internal double GetScrollBarSize(bool vertical = true) {
			if (!vertical) {
				// Returns the declared Width or Height property rather than the rendered size.
				return _horizontalScrollbar.Height;
			}

			return _verticalScrollBar.Width;
		}
	}
}
