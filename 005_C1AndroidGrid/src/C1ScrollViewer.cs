// Written for the build from its callers (this part's GridBase): the Android core's scroll viewer, which stands in
// no Android part (003's C1ScrollViewer.cs holds only its event args, linked into this project). It hosts the grid's
// four panels in a frozen-header layout: the content scrolls both ways, the top header follows the horizontal offset,
// the left header the vertical one, the top-left corner stays; offsets are in zoomed pixels, as the grid reads them.
// It lives in the grid's assembly, under the core's namespace that the grid names.
using System;
using Android.Content;
using Android.Views;

namespace C1.Android.Core
{
    /// <summary>
    /// Visibility of a scroll bar.
    /// </summary>
    public enum ScrollBarVisibility
    {
        Disabled,
        Auto,
        Hidden,
        Visible
    }

    /// <summary>
    /// Whether a scroll viewer zooms on a pinch.
    /// </summary>
    public enum ZoomMode
    {
        Disabled,
        Enabled
    }

    /// <summary>
    /// A position of a scroll viewer: its offsets and zoom.
    /// </summary>
    public class C1ScrollViewerView
    {
        internal C1ScrollViewerView(double horizontalOffset, double verticalOffset, float zoomFactor)
        {
            HorizontalOffset = horizontalOffset;
            VerticalOffset = verticalOffset;
            ZoomFactor = zoomFactor;
        }

        public double HorizontalOffset { get; }
        public double VerticalOffset { get; }
        public float ZoomFactor { get; }
    }

    /// <summary>
    /// Scrolls a content view under a top, a left and a top-left header that stay in place.
    /// </summary>
    public class C1ScrollViewer : ViewGroup
    {
        private View _content, _topHeader, _leftHeader, _topLeftHeader;
        private float _lastX, _lastY;

        public C1ScrollViewer(Context context) : base(context)
        {
        }

        public View Content { get => _content; set => SetPanel(ref _content, value); }
        public View TopHeader { get => _topHeader; set => SetPanel(ref _topHeader, value); }
        public View LeftHeader { get => _leftHeader; set => SetPanel(ref _leftHeader, value); }
        public View TopLeftHeader { get => _topLeftHeader; set => SetPanel(ref _topLeftHeader, value); }

        /// <summary>The size of the visible area: the whole viewer, headers included.</summary>
        public double ViewportWidth => Width;
        public double ViewportHeight => Height;

        public double HorizontalOffset { get; private set; }
        public double VerticalOffset { get; private set; }
        public float ZoomFactor { get; private set; } = 1f;
        public float MinZoomFactor { get; set; } = 1f;
        public float MaxZoomFactor { get; set; } = 4f;
        public bool RefreshEnabled { get; set; }
        public ZoomMode ZoomMode { get; set; }
        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; } = ScrollBarVisibility.Auto;
        public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; } = ScrollBarVisibility.Auto;

        public event EventHandler<C1ScrollViewerSizeChangedEventArgs> SizeChanged;
        public event EventHandler<C1ScrollViewerViewChangingEventArgs> ViewChanging;
        public event EventHandler<C1ScrollViewerViewChangedEventArgs> ViewChanged;
        public event EventHandler<AsyncEventArgs> Refresh;

        private void SetPanel(ref View field, View value)
        {
            if (field != null)
                RemoveView(field);
            field = value;
            if (value != null)
                AddView(value);
            RequestLayout();
        }

        private int LeftWidth => Math.Max(_topLeftHeader?.MeasuredWidth ?? 0, _leftHeader?.MeasuredWidth ?? 0);
        private int TopHeight => Math.Max(_topLeftHeader?.MeasuredHeight ?? 0, _topHeader?.MeasuredHeight ?? 0);

        /// <summary>
        /// The largest offsets: the zoomed content less the part of the viewer it shows.
        /// </summary>
        private double MaxHorizontalOffset => Math.Max(0, (_content?.MeasuredWidth ?? 0) * ZoomFactor - (Width - LeftWidth * ZoomFactor));
        private double MaxVerticalOffset => Math.Max(0, (_content?.MeasuredHeight ?? 0) * ZoomFactor - (Height - TopHeight * ZoomFactor));

        /// <summary>
        /// Scrolls (and zooms) to the given offsets, kept within the content; a null keeps the current value.
        /// </summary>
        public void ChangeView(double? horizontalOffset, double? verticalOffset, float? zoomFactor, bool disableAnimation)
        {
            var zoom = zoomFactor.HasValue ? Math.Max(MinZoomFactor, Math.Min(MaxZoomFactor, zoomFactor.Value)) : ZoomFactor;
            var oldZoom = ZoomFactor;
            ZoomFactor = zoom;
            var h = Math.Max(0, Math.Min(MaxHorizontalOffset, horizontalOffset ?? HorizontalOffset));
            var v = Math.Max(0, Math.Min(MaxVerticalOffset, verticalOffset ?? VerticalOffset));
            ZoomFactor = oldZoom;
            if (h == HorizontalOffset && v == VerticalOffset && zoom == ZoomFactor)
                return;
            ViewChanging?.Invoke(this, new C1ScrollViewerViewChangingEventArgs(new C1ScrollViewerView(h, v, zoom)));
            HorizontalOffset = h;
            VerticalOffset = v;
            ZoomFactor = zoom;
            PlacePanels();
            ViewChanged?.Invoke(this, new C1ScrollViewerViewChangedEventArgs());
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var unspecified = MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            foreach (var panel in new[] { _topLeftHeader, _topHeader, _leftHeader, _content })
                panel?.Measure(unspecified, unspecified);
            var width = MeasureSpec.GetMode(widthMeasureSpec) == MeasureSpecMode.Exactly
                ? MeasureSpec.GetSize(widthMeasureSpec) : LeftWidth + (_content?.MeasuredWidth ?? 0);
            var height = MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.Exactly
                ? MeasureSpec.GetSize(heightMeasureSpec) : TopHeight + (_content?.MeasuredHeight ?? 0);
            SetMeasuredDimension(width, height);
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            SizeChanged?.Invoke(this, new C1ScrollViewerSizeChangedEventArgs());
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            PlacePanels();
        }

        /// <summary>
        /// Lays the panels out at their natural sizes, zoomed about their top-left corners, the scrolling ones moved
        /// back by the offsets.
        /// </summary>
        private void PlacePanels()
        {
            var left = (int)(LeftWidth * ZoomFactor);
            var top = (int)(TopHeight * ZoomFactor);
            var h = (int)HorizontalOffset;
            var v = (int)VerticalOffset;
            Place(_topLeftHeader, 0, 0);
            Place(_topHeader, left - h, 0);
            Place(_leftHeader, 0, top - v);
            Place(_content, left - h, top - v);
        }

        private void Place(View panel, int x, int y)
        {
            if (panel == null)
                return;
            panel.ScaleX = panel.ScaleY = ZoomFactor;
            panel.Layout(x, y, x + panel.MeasuredWidth, y + panel.MeasuredHeight);
        }

        /// <summary>
        /// A drag scrolls the content; a drag down from the top asks for a refresh when refreshing is enabled.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    _lastX = e.GetX();
                    _lastY = e.GetY();
                    return true;
                case MotionEventActions.Move:
                    var dx = _lastX - e.GetX();
                    var dy = _lastY - e.GetY();
                    _lastX = e.GetX();
                    _lastY = e.GetY();
                    if (dy < 0 && VerticalOffset <= 0 && RefreshEnabled)
                        OnRefresh();
                    else
                        ChangeView(HorizontalOffset + dx, VerticalOffset + dy, null, true);
                    return true;
            }
            return false;
        }

        private void OnRefresh()
        {
            Refresh?.Invoke(this, new AsyncEventArgs());
        }
    }
}
