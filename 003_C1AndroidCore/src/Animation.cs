// The core's animation, drag helper and border view, written from their callers (the calendar): they stand in no
// part in their Android form.
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Views;
using AView = global::Android.Views.View;

namespace C1.Android.Core
{
    /// <summary>An animation's timing: its duration, its delay and its easing.</summary>
    public class C1Animation : IDependencyObject
    {
        public TimeSpan Duration { get; set; }
        public TimeSpan StartDelay { get; set; }
        public C1Easing Easing { get; set; }

        /// <summary>
        /// Waits the delay, then calls step with the eased progress about every 16 ms of the duration, and last with 1.
        /// </summary>
        public static async Task AnimateAsync(TimeSpan duration, TimeSpan startDelay, C1Easing easing, Action<double> step, Action completed = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (startDelay > TimeSpan.Zero)
                await Task.Delay(startDelay, cancellationToken);
            var start = DateTime.Now;
            while (!cancellationToken.IsCancellationRequested)
            {
                var t = duration > TimeSpan.Zero ? (DateTime.Now - start).TotalMilliseconds / duration.TotalMilliseconds : 1;
                if (t >= 1)
                    break;
                step(easing != null ? easing.Ease(t) : t);
                await Task.Delay(16);
            }
            step(1);
            completed?.Invoke();
        }

        /// <summary>Runs the steps with this animation's duration, delay and easing (the grid's update animation).</summary>
        public Task AnimateAsync(Action<double> step, Action completed = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            return AnimateAsync(Duration, StartDelay, Easing, step, completed, cancellationToken);
        }

        public Task AnimateAsync(Action<double> step, CancellationToken cancellationToken)
        {
            return AnimateAsync(Duration, StartDelay, Easing, step, null, cancellationToken);
        }
    }

    [Flags]
    public enum C1DragHelperMode
    {
        Horizontal = 1,
        Vertical = 2,
        Translate = Horizontal | Vertical,
        Inertia = 4,
        /// <summary>Touches drive the drag (the grid's panels).</summary>
        Touch = 8,
        /// <summary>A mouse drives the drag.</summary>
        Mouse = 16,
    }

    // The drag events carry the touch that raised them (position, pointer kind, hit test) as GaldaZoEventArgs.
    public class C1DragPreviewEventArgs : GaldaZoEventArgs
    {
        public C1DragPreviewEventArgs(AView element, AView.TouchEventArgs originalArgs) : base(element, originalArgs, C1PointerDeviceType.Touch) { }
        public C1DragHelperMode Mode { get; set; }
        public double InitialThreshold { get; set; }
        /// <summary>Set to refuse the drag: the touch is not followed.</summary>
        public bool Cancel { get; set; }
        /// <summary>Set to keep the touch's moves for this drag from the start (resizing, the selection handles).</summary>
        public bool CaptureElementOnPointerPressed { get; set; }
        /// <summary>Set to start the drag only once the touch has been held (a long press).</summary>
        public bool StartByHolding { get; set; }
    }

    public class C1DragStartedEventArgs : GaldaZoEventArgs
    {
        public C1DragStartedEventArgs(AView element, AView.TouchEventArgs originalArgs, C1Point origin) : base(element, originalArgs, C1PointerDeviceType.Touch) { Origin = origin; }
        public C1Point Origin { get; }
    }

    public class C1DragDeltaEventArgs : GaldaZoEventArgs
    {
        private readonly Action _complete;
        public C1DragDeltaEventArgs(AView element, AView.TouchEventArgs originalArgs, C1Point delta, C1Point cumulative, bool isInertial, Action complete)
            : base(element, originalArgs, C1PointerDeviceType.Touch)
        {
            DeltaTranslation = delta;
            CumulativeTranslation = cumulative;
            IsInertial = isInertial;
            _complete = complete;
        }
        public C1Point DeltaTranslation { get; }
        public C1Point CumulativeTranslation { get; }
        public bool IsInertial { get; }
        /// <summary>Ends the drag at once.</summary>
        public void Complete() => _complete();
    }

    public class C1DragInertiaStartedEventArgs : EventArgs
    {
    }

    public class C1DragCompletedEventArgs : GaldaZoEventArgs
    {
        public C1DragCompletedEventArgs(AView element, AView.TouchEventArgs originalArgs, C1Point cumulative) : base(element, originalArgs, C1PointerDeviceType.Touch) { CumulativeTranslation = cumulative; }
        public C1Point CumulativeTranslation { get; }
    }

    /// <summary>
    /// Follows the touches on a view: once a touch moves past the threshold along the allowed axes (asked of
    /// DragPreview), the drag starts, each move reports its translation along those axes, and lifting the touch ends it.
    /// </summary>
    internal class C1DragHelper
    {
        private readonly AView _element;
        private readonly C1DragHelperMode _mode;
        private C1DragHelperMode _dragMode;
        private double _threshold;
        private C1Point? _down;
        private C1Point _last;
        private bool _dragging;
        private bool _startByHolding;
        private DateTime _downTime;
        private AView.TouchEventArgs _lastArgs;

        /// <summary>How long a touch is held before a drag that starts by holding may start.</summary>
        internal static readonly TimeSpan HoldTime = TimeSpan.FromMilliseconds(500);

        public C1DragHelper(AView element, C1DragHelperMode mode, object ancestor = null, bool handledEventsToo = false, bool captureElementOnPointerPressed = false, bool useManipulationEvents = false, bool useRightButton = false)
        {
            _element = element;
            _mode = mode;
            _element.Touch += OnTouch;
        }

        public event EventHandler<C1DragPreviewEventArgs> DragPreview;
        public event EventHandler<C1DragStartedEventArgs> DragStarted;
        public event EventHandler<C1DragDeltaEventArgs> DragDelta;
        public event EventHandler<C1DragInertiaStartedEventArgs> DragInertiaStarted;
        public event EventHandler<C1DragCompletedEventArgs> DragCompleted;

        public void FinalizeHelper()
        {
            _element.Touch -= OnTouch;
        }

        private void OnTouch(object sender, AView.TouchEventArgs e)
        {
            var pos = GaldaZoEventArgs.GetPosition(e, null);
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    _lastArgs = e;
                    var preview = new C1DragPreviewEventArgs(_element, e) { Mode = _mode, InitialThreshold = GaldaZoEventArgs.GetDefaultThreshold(C1PointerDeviceType.Touch) };
                    DragPreview?.Invoke(_element, preview);
                    e.Handled = preview.CaptureElementOnPointerPressed;
                    if (preview.Cancel)
                        break;
                    _down = pos;
                    _last = pos;
                    _downTime = DateTime.Now;
                    _dragMode = preview.Mode;
                    _threshold = preview.InitialThreshold;
                    _startByHolding = preview.StartByHolding;
                    break;
                case MotionEventActions.Move:
                    if (_down == null)
                        break;
                    var total = Along(pos.X - _down.Value.X, pos.Y - _down.Value.Y);
                    _lastArgs = e;
                    if (!_dragging && _startByHolding && DateTime.Now - _downTime < HoldTime)
                    {
                        // moved before the hold: not a drag of this kind
                        _down = null;
                        break;
                    }
                    if (!_dragging && Math.Sqrt(total.X * total.X + total.Y * total.Y) > _threshold)
                    {
                        _dragging = true;
                        DragStarted?.Invoke(_element, new C1DragStartedEventArgs(_element, e, _down.Value));
                    }
                    if (_dragging)
                    {
                        var delta = Along(pos.X - _last.X, pos.Y - _last.Y);
                        DragDelta?.Invoke(_element, new C1DragDeltaEventArgs(_element, e, delta, total, false, Complete));
                        e.Handled = true;
                    }
                    _last = pos;
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    _lastArgs = e;
                    if (_dragging && _down != null)
                        e.Handled = true;
                    Complete();
                    break;
            }
        }

        private C1Point Along(double dx, double dy)
        {
            // a mode that names no direction (the grid's Touch | Mouse) follows both axes
            if ((_dragMode & C1DragHelperMode.Translate) == 0)
                return new C1Point(dx, dy);
            return new C1Point((_dragMode & C1DragHelperMode.Horizontal) != 0 ? dx : 0, (_dragMode & C1DragHelperMode.Vertical) != 0 ? dy : 0);
        }

        private void Complete()
        {
            var down = _down;
            var wasDragging = _dragging;
            _down = null;
            _dragging = false;
            if (wasDragging && down != null)
                DragCompleted?.Invoke(_element, new C1DragCompletedEventArgs(_element, _lastArgs, Along(_last.X - down.Value.X, _last.Y - down.Value.Y)));
        }
    }

    /// <summary>A view that holds one content view inside a border of a thickness and colour.</summary>
    public partial class C1Border : ViewGroup
    {
        private AView _content;

        public C1Border(Context context) : base(context)
        {
        }

        public AView Content
        {
            get { return _content; }
            set
            {
                if (_content != null)
                    RemoveView(_content);
                _content = value;
                if (_content != null)
                    AddView(_content);
                RequestLayout();
            }
        }

        private C1Thickness _borderThickness;

        public C1Thickness BorderThickness
        {
            get { return _borderThickness; }
            set { _borderThickness = value; OnBorderThicknessChanged(); }
        }

        /// <summary>
        /// Called when the border thickness is set (the grid's cells raise a thicker border above their neighbours).
        /// </summary>
        internal virtual void OnBorderThicknessChanged()
        {
        }

        public Color? BorderColor { get; set; }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int bw = (int)(BorderThickness.Left + BorderThickness.Right + Padding.Left + Padding.Right), bh = (int)(BorderThickness.Top + BorderThickness.Bottom + Padding.Top + Padding.Bottom);
            int cw = 0, ch = 0;
            if (_content != null)
            {
                _content.Measure(Inner(widthMeasureSpec, bw), Inner(heightMeasureSpec, bh));
                cw = _content.MeasuredWidth;
                ch = _content.MeasuredHeight;
            }
            SetMeasuredDimension(Resolve(widthMeasureSpec, cw + bw), Resolve(heightMeasureSpec, ch + bh));
        }

        private static int Inner(int spec, int border)
        {
            var mode = MeasureSpec.GetMode(spec);
            return mode == MeasureSpecMode.Unspecified ? spec : MeasureSpec.MakeMeasureSpec(Math.Max(0, MeasureSpec.GetSize(spec) - border), mode);
        }

        private static int Resolve(int spec, int desired)
        {
            switch (MeasureSpec.GetMode(spec))
            {
                case MeasureSpecMode.Exactly: return MeasureSpec.GetSize(spec);
                case MeasureSpecMode.AtMost: return Math.Min(desired, MeasureSpec.GetSize(spec));
                default: return desired;
            }
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            _content?.Layout((int)(BorderThickness.Left + Padding.Left), (int)(BorderThickness.Top + Padding.Top), right - left - (int)(BorderThickness.Right + Padding.Right), bottom - top - (int)(BorderThickness.Bottom + Padding.Bottom));
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            if (BorderColor.HasValue)
            {
                var paint = new Paint { Color = BorderColor.Value };
                paint.SetStyle(Paint.Style.Fill);
                var t = BorderThickness;
                if (t.Top > 0) canvas.DrawRect(0, 0, Width, (float)t.Top, paint);
                if (t.Bottom > 0) canvas.DrawRect(0, Height - (float)t.Bottom, Width, Height, paint);
                if (t.Left > 0) canvas.DrawRect(0, 0, (float)t.Left, Height, paint);
                if (t.Right > 0) canvas.DrawRect(Width - (float)t.Right, 0, Width, Height, paint);
            }
        }
    }
}
