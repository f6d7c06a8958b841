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
    }

    [Flags]
    public enum C1DragHelperMode
    {
        Horizontal = 1,
        Vertical = 2,
        Translate = Horizontal | Vertical,
        Inertia = 4,
    }

    public class C1DragPreviewEventArgs : EventArgs
    {
        public C1DragHelperMode Mode { get; set; }
        public double InitialThreshold { get; set; }
    }

    public class C1DragStartedEventArgs : EventArgs
    {
        public C1DragStartedEventArgs(C1Point origin) { Origin = origin; }
        public C1Point Origin { get; }
    }

    public class C1DragDeltaEventArgs : EventArgs
    {
        private readonly Action _complete;
        private readonly C1Point _position;
        public C1DragDeltaEventArgs(C1Point delta, C1Point cumulative, bool isInertial, Action complete, C1Point position = default(C1Point))
        {
            _position = position;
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
        /// <summary>Where the pointer is, relative to the view (the touch's position less the view's on the screen).</summary>
        public C1Point GetPosition(AView relativeTo)
        {
            var origin = relativeTo != null ? relativeTo.GetPosition() : new C1Point();
            return new C1Point(_position.X - origin.X, _position.Y - origin.Y);
        }
    }

    public class C1DragInertiaStartedEventArgs : EventArgs
    {
    }

    public class C1DragCompletedEventArgs : EventArgs
    {
        public C1DragCompletedEventArgs(C1Point cumulative) { CumulativeTranslation = cumulative; }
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
                    _down = pos;
                    _last = pos;
                    var preview = new C1DragPreviewEventArgs { Mode = _mode, InitialThreshold = GaldaZoEventArgs.GetDefaultThreshold(C1PointerDeviceType.Touch) };
                    DragPreview?.Invoke(_element, preview);
                    _dragMode = preview.Mode;
                    _threshold = preview.InitialThreshold;
                    e.Handled = false;
                    break;
                case MotionEventActions.Move:
                    if (_down == null)
                        break;
                    var total = Along(pos.X - _down.Value.X, pos.Y - _down.Value.Y);
                    if (!_dragging && Math.Sqrt(total.X * total.X + total.Y * total.Y) > _threshold)
                    {
                        _dragging = true;
                        DragStarted?.Invoke(_element, new C1DragStartedEventArgs(_down.Value));
                    }
                    if (_dragging)
                    {
                        var delta = Along(pos.X - _last.X, pos.Y - _last.Y);
                        DragDelta?.Invoke(_element, new C1DragDeltaEventArgs(delta, total, false, Complete, pos));
                        e.Handled = true;
                    }
                    _last = pos;
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    if (_dragging && _down != null)
                        e.Handled = true;
                    Complete();
                    break;
            }
        }

        private C1Point Along(double dx, double dy)
        {
            return new C1Point((_dragMode & C1DragHelperMode.Horizontal) != 0 ? dx : 0, (_dragMode & C1DragHelperMode.Vertical) != 0 ? dy : 0);
        }

        private void Complete()
        {
            var down = _down;
            var wasDragging = _dragging;
            _down = null;
            _dragging = false;
            if (wasDragging && down != null)
                DragCompleted?.Invoke(_element, new C1DragCompletedEventArgs(Along(_last.X - down.Value.X, _last.Y - down.Value.Y)));
        }
    }

    /// <summary>A view that holds one content view inside a border of a thickness and colour.</summary>
    public class C1Border : ViewGroup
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

        public C1Thickness BorderThickness { get; set; }

        public Color? BorderColor { get; set; }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int bw = (int)(BorderThickness.Left + BorderThickness.Right), bh = (int)(BorderThickness.Top + BorderThickness.Bottom);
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
            _content?.Layout((int)BorderThickness.Left, (int)BorderThickness.Top, right - left - (int)BorderThickness.Right, bottom - top - (int)BorderThickness.Bottom);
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
