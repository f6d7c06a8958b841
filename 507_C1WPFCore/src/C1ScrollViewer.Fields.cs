/*
 * Holds the per-instance state and the public dependency properties that C1ScrollViewer's layout
 * and input code read and write. The presenter and scrollbar fields are filled once by
 * InitializeUI and then positioned by UpdateView. The gesture fields hold a snapshot taken when a
 * scroll, drag or zoom gesture starts, and each delta and completion event is computed against
 * that snapshot. The property-change callbacks do not move content themselves. They either
 * invalidate measure, so the next layout pass recomputes frozen and scrolling sizes, or they
 * refresh scrollbar visibility.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using C1.CodeGeneration;
using C1.WPF.Core.Automation;
using C1.Util.Licensing;
using ScrollViewerAutomationPeer = C1.WPF.Core.Automation.ScrollViewerAutomationPeer;
namespace C1.WPF.Core {
	public partial class C1ScrollViewer {

		/// <summary>
		/// Minimum change in either offset, in pixels, before OnViewChanged raises events without
		/// being forced. The test is strict, so a move of exactly 1 pixel stays silent.
		/// </summary>
		private const double Threshold = 1;
		/// <summary>
		/// Compared with the absolute log of the zoom ratio in OnViewChanged, so zooming in 2x and
		/// zooming out 2x count as the same amount of change.
		/// </summary>
		private readonly double ZoomThreshold;
		/// <summary>
		/// The scrolled, zoomed content; the five presenters below hold the frozen header regions
		/// around it.
		/// </summary>
		private ScrollViewerContentPresenter _contentPresenter;
		private ScrollViewerContentPresenter _topLeftPresenter;
		private ScrollViewerContentPresenter _topPresenter;
		private ScrollViewerContentPresenter _leftPresenter;
		private ScrollViewerContentPresenter _bottomPresenter;
		private ScrollViewerContentPresenter _bottomLeftPresenter;
		private ScrollViewerScrollBar _horizontalScrollbar;
		private ScrollViewerScrollBar _verticalScrollBar;
		/// <summary>
		/// Fills the corner where the two scrollbars meet; its alpha follows the scrollbars' shown
		/// and maximized state.
		/// </summary>
		private Border _bottomRightPresenter;
		[C1DependencyProperty(OnChangedCallback = nameof(UpdateContentAndHeaders))]
		private UIElement _topLeftHeader;
		[C1DependencyProperty(OnChangedCallback = nameof(UpdateContentAndHeaders))]
		private UIElement _topHeader;
		[C1DependencyProperty(OnChangedCallback = nameof(UpdateContentAndHeaders))]
		private UIElement _leftHeader;
		[C1DependencyProperty(OnChangedCallback = nameof(UpdateContentAndHeaders))]
		private UIElement _bottomHeader;
		[C1DependencyProperty(OnChangedCallback = nameof(UpdateContentAndHeaders))]
		private UIElement _bottomLeftHeader;
		/// <summary>
		/// Axis chosen when a wheel or scroll gesture starts; it holds for every delta of that
		/// gesture.
		/// </summary>
		private bool _verticalScroll;
		/// <summary>
		/// Offsets and zoom captured at gesture start; each delta rebuilds the view from these plus
		/// the gesture's cumulative amount instead of adding increments.
		/// </summary>
		private double _startingX;
		private double _startingY;
		/// <summary>
		/// Point under the pointer when a pinch starts, in unscaled scrolling-area coordinates with
		/// the frozen width or height removed, kept fixed on screen while zooming.
		/// </summary>
		private double _anchorX;
		private double _anchorY;
		private double _startingScale;
		/// <summary>
		/// Pointer position relative to this control at pinch start.
		/// </summary>
		private Point _startingPosition;
		/// <summary>
		/// Last time each scrollbar was touched; a pending auto-hide only runs if no later touch
		/// has replaced this value.
		/// </summary>
		private DateTime _verticalScrollbarTimeStamp;
		private DateTime _horizontalScrollbarTimeStamp;
		/// <summary>
		/// Size of the window that the content presenter's layout offset moves in; UpdateView snaps
		/// _layoutOffsetX and _layoutOffsetY to multiples of it.
		/// </summary>
		private static double MAX_LAYOUT_SIZE = 1_000_000;
		/// <summary>
		/// Current layout window origins; MeasureOverride passes them, divided by zoom, to the
		/// presenters so render translations stay within about one window of zero.
		/// </summary>
		private double _layoutOffsetX = 0;
		private double _layoutOffsetY = 0;
		/// <summary>
		/// Set when WPF first asks for an automation peer; while null, OnViewChanged skips
		/// collecting values for automation events.
		/// </summary>
		private ScrollViewerAutomationPeer _peer;

		/// <summary>Identifies the <see cref="TopLeftHeader"/> dependency property.</summary>
		public static readonly DependencyProperty TopLeftHeaderProperty =
			DependencyPropertyEx.Register<C1ScrollViewer, UIElement>(nameof(TopLeftHeader), null, null, (c, o, n) => {
				// A header change only invalidates measure; the new header's size reaches
				// FrozenWidth, FrozenHeight and FrozenBottomHeight at the next arrange.
				c.UpdateContentAndHeaders();
			}, null, false);
		/// <summary>Identifies the <see cref="TopHeader"/> dependency property.</summary>
		public static readonly DependencyProperty TopHeaderProperty =
			DependencyPropertyEx.Register<C1ScrollViewer, UIElement>(nameof(TopHeader), null, null, (c, o, n) => {
				c.UpdateContentAndHeaders();
			}, null, false);
		/// <summary>Identifies the <see cref="LeftHeader"/> dependency property.</summary>
		public static readonly DependencyProperty LeftHeaderProperty =
			DependencyPropertyEx.Register<C1ScrollViewer, UIElement>(nameof(LeftHeader), null, null, (c, o, n) => {
				c.UpdateContentAndHeaders();
			}, null, false);
		/// <summary>Identifies the <see cref="BottomHeader"/> dependency property.</summary>
		public static readonly DependencyProperty BottomHeaderProperty =
			DependencyPropertyEx.Register<C1ScrollViewer, UIElement>(nameof(BottomHeader), null, null, (c, o, n) => {
				c.UpdateContentAndHeaders();
			}, null, false);
		/// <summary>Identifies the <see cref="BottomLeftHeader"/> dependency property.</summary>
		public static readonly DependencyProperty BottomLeftHeaderProperty =
			DependencyPropertyEx.Register<C1ScrollViewer, UIElement>(nameof(BottomLeftHeader), null, null, (c, o, n) => {
				c.UpdateContentAndHeaders();
			}, null, false);

		public UIElement TopLeftHeader {
			get => (UIElement)GetValue(TopLeftHeaderProperty);
			set => SetValue(TopLeftHeaderProperty, value);
		}

		public UIElement TopHeader {
			get => (UIElement)GetValue(TopHeaderProperty);
			set => SetValue(TopHeaderProperty, value);
		}

		public UIElement LeftHeader {
			get => (UIElement)GetValue(LeftHeaderProperty);
			set => SetValue(LeftHeaderProperty, value);
		}

		public UIElement BottomHeader {
			get => (UIElement)GetValue(BottomHeaderProperty);
			set => SetValue(BottomHeaderProperty, value);
		}

		public UIElement BottomLeftHeader {
			get => (UIElement)GetValue(BottomLeftHeaderProperty);
			set => SetValue(BottomLeftHeaderProperty, value);
		}

		/// <summary>
		/// Cached shown state used by the Show and Hide methods to skip repeated work; both start
		/// true so the first UpdateScrollbarsVisibility actually hides a scrollbar that is not
		/// needed.
		/// </summary>
		private bool _horizontalScrollbarVisible = true;
		private bool _verticalScrollbarVisible = true;
		[C1DependencyProperty]
		private ScrollBarVisibility _horizontalScrollBarVisibility = ScrollBarVisibility.Auto;
		/// <summary>Identifies the <see cref="HorizontalScrollBarVisibility"/> dependency property.</summary>
		public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =
			DependencyPropertyEx.Register<C1ScrollViewer, ScrollBarVisibility>(nameof(HorizontalScrollBarVisibility), ScrollBarVisibility.Auto, null, (c, o, n) => {
				c.OnHorizontalScrollBarVisibilityChanged();
			}, null, false);

		public ScrollBarVisibility HorizontalScrollBarVisibility {
			get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty);
			set => SetValue(HorizontalScrollBarVisibilityProperty, value);
		}

		/// <summary>
		/// CanMinimize is refreshed before visibility because whether a bar can collapse depends
		/// only on the Auto setting.
		/// </summary>
		private void OnHorizontalScrollBarVisibilityChanged() {
			UpdateScrollBarsCanMinimize();
			UpdateScrollbarsVisibility();
		}

		[C1DependencyProperty]
		private ScrollBarVisibility _verticalScrollBarVisibility = ScrollBarVisibility.Auto;
		/// <summary>Identifies the <see cref="VerticalScrollBarVisibility"/> dependency property.</summary>
		public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
			DependencyPropertyEx.Register<C1ScrollViewer, ScrollBarVisibility>(nameof(VerticalScrollBarVisibility), ScrollBarVisibility.Auto, null, (c, o, n) => {
				c.OnVerticalScrollBarVisibilityChanged();
			}, null, false);

		public ScrollBarVisibility VerticalScrollBarVisibility {
			get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty);
			set => SetValue(VerticalScrollBarVisibilityProperty, value);
		}

		private void OnVerticalScrollBarVisibilityChanged() {
			UpdateScrollBarsCanMinimize();
			UpdateScrollbarsVisibility();
		}

		[C1DependencyProperty]
		private double _horizontalSmallChange = 40;
		/// <summary>Identifies the <see cref="HorizontalSmallChange"/> dependency property.</summary>
		public static readonly DependencyProperty HorizontalSmallChangeProperty =
			DependencyPropertyEx.Register<C1ScrollViewer, double>(nameof(HorizontalSmallChange), 40d, null, (c, o, n) => {
			}, null, false);

		/// <summary>
		/// Distance moved by one scrollbar arrow step. There is no change callback; the value is
		/// read each time a scroll event arrives.
		/// </summary>
		public double HorizontalSmallChange {
			get => (double)GetValue(HorizontalSmallChangeProperty);
			set => SetValue(HorizontalSmallChangeProperty, value);
		}

		[C1DependencyProperty]
		private double _verticalSmallChange = 40;
		/// <summary>Identifies the <see cref="VerticalSmallChange"/> dependency property.</summary>
		public static readonly DependencyProperty VerticalSmallChangeProperty =
			DependencyPropertyEx.Register<C1ScrollViewer, double>(nameof(VerticalSmallChange), 40d, null, (c, o, n) => {
			}, null, false);

		public double VerticalSmallChange {
			get => (double)GetValue(VerticalSmallChangeProperty);
			set => SetValue(VerticalSmallChangeProperty, value);
		}

		[C1DependencyProperty]
		private bool _bringIntoViewOnFocusChange = true;
		/// <summary>Identifies the <see cref="BringIntoViewOnFocusChange"/> dependency property.</summary>
		public static readonly DependencyProperty BringIntoViewOnFocusChangeProperty =
			DependencyPropertyEx.Register<C1ScrollViewer, bool>(nameof(BringIntoViewOnFocusChange), true, null, (c, o, n) => {
			}, null, false);

		/// <summary>
		/// Checked in OnRequestBringIntoView; when false, focus changes inside the content do not
		/// scroll.
		/// </summary>
		public bool BringIntoViewOnFocusChange {
			get => (bool)GetValue(BringIntoViewOnFocusChangeProperty);
			set => SetValue(BringIntoViewOnFocusChangeProperty, value);
		}

		[C1DependencyProperty(OnChangedCallback = nameof(UpdateZoomMode))]
		private ZoomMode _zoomMode = ZoomMode.Enabled;
		/// <summary>Identifies the <see cref="ZoomMode"/> dependency property.</summary>
		public static readonly DependencyProperty ZoomModeProperty =
			DependencyPropertyEx.Register<C1ScrollViewer, ZoomMode>(nameof(ZoomMode), ZoomMode.Enabled, null, (c, o, n) => {
				c.UpdateZoomMode();
			}, null, false);

		/// <summary>
		/// Only the Disabled value is tested, in the three zoom handlers, where it makes pinch
		/// gestures do nothing.
		/// </summary>
		public ZoomMode ZoomMode {
			get => (ZoomMode)GetValue(ZoomModeProperty);
			set => SetValue(ZoomModeProperty, value);
		}

		[C1DependencyProperty(OnChangedCallback = nameof(UpdateZoomFactor))]
		private double _minZoomFactor = 1;
		/// <summary>Identifies the <see cref="MinZoomFactor"/> dependency property.</summary>
		public static readonly DependencyProperty MinZoomFactorProperty =
			DependencyPropertyEx.Register<C1ScrollViewer, double>(nameof(MinZoomFactor), 1d, null, (c, o, n) => {
				c.UpdateZoomFactor();
			}, null, false);

		/// <summary>
		/// Together with MaxZoomFactor this bounds every clamped view, in GetViewInsideBorders and
		/// in the pinch handlers. The current view is clamped again the next time a view change
		/// passes through GetViewInsideBorders.
		/// </summary>
		public double MinZoomFactor {
			get => (double)GetValue(MinZoomFactorProperty);
			set => SetValue(MinZoomFactorProperty, value);
		}

		[C1DependencyProperty(OnChangedCallback = nameof(UpdateZoomFactor))]
		private double _maxZoomFactor = 4;
		/// <summary>Identifies the <see cref="MaxZoomFactor"/> dependency property.</summary>
		public static readonly DependencyProperty MaxZoomFactorProperty =
			DependencyPropertyEx.Register<C1ScrollViewer, double>(nameof(MaxZoomFactor), 4d, null, (c, o, n) => {
				c.UpdateZoomFactor();
			}, null, false);

		public double MaxZoomFactor {
			get => (double)GetValue(MaxZoomFactorProperty);
			set => SetValue(MaxZoomFactorProperty, value);
		}
	}
}
