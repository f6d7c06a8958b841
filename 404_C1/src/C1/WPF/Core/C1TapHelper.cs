/*
 * Recognizes tap, double-tap and hold gestures on one element from mouse and touch routed events,
 * and also reports when a pointer interaction starts and ends. Down handlers anchor the first
 * press's time and position and count presses. Up handlers raise Tapped at count 1 or DoubleTapped
 * at count 2, but only if the release is within 400 ms and within the device distance threshold of
 * that anchor. Hold is tracked separately: a press stamps its time and waits one second
 * asynchronously. Holding is raised only if no release or over-threshold move has cleared the
 * stamp by then. FinalizeHelper removes every handler the constructor added.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Threading.Tasks;

namespace C1.WPF.Core
{
    public class C1TapHelper // we cannot derive from DependencyObject because we need to set attached properties in code-behind.
    {
        private FrameworkElement _element;
        private bool _handledEventsToo;
        /// <summary>
        /// When set, Tapped is also raised at press time with IsDown true, in addition to the
        /// release-time Tapped.
        /// </summary>
        private bool _raiseTapOnPointerPressed;

        /// <summary>
        /// Window in milliseconds, measured from the first press of a sequence.
        /// </summary>
        private const int DOUBLE_TAP_TIME = 400;
        private Point _lastPos;
        /// <summary>
        /// Time of the first press in the current sequence. Reset sets it to MinValue, so the next
        /// elapsed-time check always exceeds the window.
        /// </summary>
        private DateTime _lastTime;
        private int _tapCount;
        /// <summary>
        /// Right-button state captured at press time and reused for the release-time Tapped and for
        /// Holding.
        /// </summary>
        private bool _isRightTapped;

        /// <summary>
        /// Hold start position, taken with a null relativeTo, the same basis OnLongPressMove uses.
        /// </summary>
        private Point _longPressPos;
        /// <summary>
        /// Identifies the pending press; MinValue means no hold is pending.
        /// </summary>
        private DateTime _longPressTimeStamp;
        private static TimeSpan HOLD_TIME = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Ids of touch devices currently over the element, used to report start on the first touch
        /// and completion on the last.
        /// </summary>
        private List<int> _pointers = new List<int>();

        public C1TapHelper(FrameworkElement element, bool handledEventsToo = false, bool raiseTapOnPointerPressed = false, bool useManipulationEvents = true)
        {
            _element = element;
            _handledEventsToo = handledEventsToo;
            _raiseTapOnPointerPressed = raiseTapOnPointerPressed;
            InitializeTap();
        }

        public void FinalizeHelper()
        {
            FinalizeTap();
        }

        public event EventHandler<GaldaZoEventArgs> ManipulationStarted;
        public event EventHandler<GaldaZoEventArgs> ManipulationCompleted;
        public event EventHandler<C1TappedEventArgs> Tapped;
        public event EventHandler<C1TappedEventArgs> DoubleTapped;
        public event EventHandler<C1TappedEventArgs> Holding;

        private void InitializeTap()
        {
            _element.MouseDown += OnManipulationMouseDown;
            _element.MouseUp += OnManipulationMouseUp;
            _element.TouchEnter += OnTouchEnter;
            _element.TouchLeave += OnTouchLeave;

            // Button-down handlers also receive events already handled by children, so press
            // counting keeps working over them. The up handlers honor _handledEventsToo.
            _element.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnTapDown), true);
            _element.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnTapUp), _handledEventsToo);
            _element.AddHandler(UIElement.MouseRightButtonDownEvent, new MouseButtonEventHandler(OnTapDown), true);
            _element.AddHandler(UIElement.MouseRightButtonUpEvent, new MouseButtonEventHandler(OnTapUp), _handledEventsToo);
            _element.AddHandler(UIElement.TouchDownEvent, new RoutedEventHandler(OnTapDown), _handledEventsToo);
            _element.AddHandler(UIElement.TouchUpEvent, new RoutedEventHandler(OnTapUp), _handledEventsToo);

            _element.MouseDown += OnLongPressDown;
            _element.MouseMove += OnLongPressMove;
            _element.MouseUp += OnLongPressUp;
            _element.TouchDown += OnLongPressDown;
            _element.TouchMove += OnLongPressMove;
            _element.TouchUp += OnLongPressUp;
        }

        private void FinalizeTap()
        {
            _element.MouseDown -= OnManipulationMouseDown;
            _element.MouseUp -= OnManipulationMouseUp;
            _element.TouchEnter -= OnTouchEnter;
            _element.TouchLeave -= OnTouchLeave;

            // Removal works with fresh delegate instances because delegates compare equal by
            // target and method.
            _element.RemoveHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnTapDown));
            _element.RemoveHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnTapUp));
            _element.RemoveHandler(UIElement.MouseRightButtonDownEvent, new MouseButtonEventHandler(OnTapDown));
            _element.RemoveHandler(UIElement.MouseRightButtonUpEvent, new MouseButtonEventHandler(OnTapUp));
            _element.RemoveHandler(UIElement.TouchDownEvent, new RoutedEventHandler(OnTapDown));
            _element.RemoveHandler(UIElement.TouchUpEvent, new RoutedEventHandler(OnTapUp));

            _element.MouseDown -= OnLongPressDown;
            _element.MouseMove -= OnLongPressMove;
            _element.MouseUp -= OnLongPressUp;
            _element.TouchDown -= OnLongPressDown;
            _element.TouchMove -= OnLongPressMove;
            _element.TouchUp -= OnLongPressUp;
        }

        /// <summary>
        /// Stylus-promoted mouse events are ignored here because OnTouchEnter and OnTouchLeave
        /// report touch interactions.
        /// </summary>
        private void OnManipulationMouseDown(object sender, InputEventArgs e)
        {
            var deviceType = GaldaZoEventArgs.GetPointerType(e);
            if (deviceType != C1PointerDeviceType.Touch)
            {
                if (ManipulationStarted != null)
                    ManipulationStarted(_element, new GaldaZoEventArgs(_element, e));
            }
        }

        private void OnManipulationMouseUp(object sender, InputEventArgs e)
        {
            var deviceType = GaldaZoEventArgs.GetPointerType(e);
            if (deviceType != C1PointerDeviceType.Touch)
            {
                if (ManipulationCompleted != null)
                    ManipulationCompleted(_element, new GaldaZoEventArgs(_element, e));
            }
        }

        private void OnTouchEnter(object sender, TouchEventArgs e)
        {
            // Started is raised only when the first concurrent touch arrives.
            if (_pointers.Count == 0)
                if (ManipulationStarted != null)
                    ManipulationStarted(_element, new GaldaZoEventArgs(_element, e));
            _pointers.Add(e.TouchDevice.Id);
        }

        private void OnTouchLeave(object sender, TouchEventArgs e)
        {
            // A leave with an unknown id is ignored, so it cannot raise Completed without a
            // matching enter.
            var index = _pointers.IndexOf(e.TouchDevice.Id);
            if (index >= 0)
            {
                _pointers.RemoveAt(index);
                if (_pointers.Count == 0)
                    if (ManipulationCompleted != null)
                        ManipulationCompleted(_element, new GaldaZoEventArgs(_element, e));
            }
        }

        private void OnTapDown(object sender, RoutedEventArgs e)
        {
            var mouseButtonEventArgs = e as MouseButtonEventArgs;
            var deviceType = GaldaZoEventArgs.GetPointerType(e);
            if (mouseButtonEventArgs != null)
            {
                // Mouse button events promoted from touch are dropped, so a touch press is not
                // counted twice, once as touch and once as mouse.
                if (deviceType == C1PointerDeviceType.Touch)
                    return;
            }

            _isRightTapped = GaldaZoEventArgs.IsRightButtonDown(e);

            var handled = false;
            handled = GaldaZoEventArgs.GetIsHandled(e);
            // Press-time tap, raised only when this option is on and the event is unhandled or
            // handled events are accepted.
            if (_raiseTapOnPointerPressed && (!handled || _handledEventsToo))
            {
                if (Tapped != null)
                {
                    Tapped(_element, new C1TappedEventArgs(_element, e, _isRightTapped, true));
                    // don't set it to handled to propagate main event we hooked.
                }
            }

            var now = DateTime.Now;
            var position = GaldaZoEventArgs.GetPosition(e, _element);
            // Example with a mouse threshold of 3: a first press at (10,10) and a second 300 ms
            // later at (12,11) gives a squared distance of 5, which is at most 9, so the count
            // reaches 2. A second press at (14,10) gives 16, which resets the sequence, and that
            // press counts as 1.
            if (now.Subtract(_lastTime).TotalMilliseconds > DOUBLE_TAP_TIME
                || !InsideTouchThreshold(GaldaZoEventArgs.GetPointerType(e), _lastPos, position))
            {
                Reset();
            }

            // Only the first press of a sequence sets the anchor, so the double-tap window runs
            // from the first press, not the latest.
            if (_tapCount == 0) // first.
            {
                _lastPos = GaldaZoEventArgs.GetPosition(e, _element);
                _lastTime = DateTime.Now;
            }

            _tapCount++;
        }

        private void OnTapUp(object sender, RoutedEventArgs e)
        {
            var mouseButtonEventArgs = e as MouseButtonEventArgs;
            var deviceType = GaldaZoEventArgs.GetPointerType(e);
            if (mouseButtonEventArgs != null)
            {
                if (deviceType == C1PointerDeviceType.Touch)
                    return;
            }

            var now = DateTime.Now;
            var position = GaldaZoEventArgs.GetPosition(e, _element);
            // A release too late or too far from the anchor resets the sequence and raises
            // nothing. A press held longer than 400 ms therefore produces no Tapped.
            if (now.Subtract(_lastTime).TotalMilliseconds > DOUBLE_TAP_TIME
                || !InsideTouchThreshold(GaldaZoEventArgs.GetPointerType(e), _lastPos, position))
            {
                Reset();
            }
            else
            {
                var handled = false;
                if (!handled || _handledEventsToo)
                {
                    // A third or later press within the window raises nothing on release; the next
                    // press outside the window starts over.
                    if (_tapCount == 1)
                    {
                        if (Tapped != null)
                            Tapped(_element, new C1TappedEventArgs(_element, e, _isRightTapped, false));
                    }
                    else if (_tapCount == 2)
                    {
                        // DoubleTapped always reports IsRightTapped false and IsDown false.
                        if (DoubleTapped != null)
                            DoubleTapped(_element, new C1TappedEventArgs(_element, e, false, false));
                    }
                }
            }
        }

        private void Reset()
        {
            _tapCount = 0;
            _lastPos = new Point();
            _lastTime = DateTime.MinValue;
        }

        /// <summary>
        /// Each press overwrites the stamp, so when a wait ends it acts only if its own press is
        /// still the pending one. Example: a press at t0 and a release at t0+0.5 s clear the stamp,
        /// so the wait ending at t0+1 s finds MinValue and raises nothing. Holding is sent with the
        /// routed event's sender.
        /// </summary>
        private async void OnLongPressDown(object sender, RoutedEventArgs e)
        {
            var now = DateTime.Now;
            _longPressTimeStamp = now;
            _longPressPos = GaldaZoEventArgs.GetPosition(e, null);
            await Task.Delay(HOLD_TIME);
            if (_longPressTimeStamp == now)
            {
                if (Holding != null)
                    Holding(sender, new C1TappedEventArgs(_element, e, _isRightTapped, true));
                CancelLongPress();
            }
        }

        private void OnLongPressMove(object sender, RoutedEventArgs e)
        {
            // Moves are ignored while no hold is pending.
            if (_longPressTimeStamp != DateTime.MinValue)
            {
                var position = GaldaZoEventArgs.GetPosition(e, null);
                // Moving beyond the device threshold from the press position cancels the pending
                // hold.
                if (!InsideTouchThreshold(GaldaZoEventArgs.GetPointerType(e), _longPressPos, position))
                {
                    CancelLongPress();
                }
            }
        }
        
        private void OnLongPressUp(object sender, RoutedEventArgs e)
        {
            CancelLongPress();
        }

        private void OnLongPressCanceled(object sender, RoutedEventArgs e)
        {
            CancelLongPress();
        }

        private void OnLongPressExited(object sender, RoutedEventArgs e)
        {
            CancelLongPress();
        }

        private void CancelLongPress()
        {
            // MinValue is the no-pending-hold marker that OnLongPressDown and OnLongPressMove
            // test.
            _longPressTimeStamp = DateTime.MinValue;
            _longPressPos = new Point();
        }

        /// <summary>
        /// Compares squared distance with the squared threshold, so no square root is needed; a
        /// point exactly on the limit counts as inside. Example with the touch threshold 12: an
        /// offset of (9,8) gives 145, which exceeds 144, so it is outside.
        /// </summary>
        private bool InsideTouchThreshold(C1PointerDeviceType deviceType, Point p1, Point p2)
        {
            var xdif = p1.X - p2.X;
            var ydif = p1.Y - p2.Y;
            var threshold = GaldaZoEventArgs.GetDefaultThreshold(deviceType);
            return xdif * xdif + ydif * ydif <= threshold * threshold;
        }
    }

    /// <summary>
    /// IsDown is true for press-time taps and for Holding, and false for release-time Tapped and
    /// DoubleTapped.
    /// </summary>
    public class C1TappedEventArgs : GaldaZoEventArgs
    {
        public C1TappedEventArgs(FrameworkElement element, RoutedEventArgs originalArgs, bool isRightTapped = false, bool isDown = true)
            : base(element, originalArgs)
        {
            IsRightTapped = isRightTapped;
            IsDown = isDown;
            IsBarrelButtonDown = GetIsBarrelButtonDown(originalArgs);
        }

        public bool IsRightTapped { get; private set; }

        public bool IsDown { get; private set; }
        public bool IsBarrelButtonDown { get; private set; }
    }
}
