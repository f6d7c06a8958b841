/*
 * Turns pointer input on one FrameworkElement into Tapped, DoubleTapped, Holding,
 * ManipulationStarted and ManipulationCompleted events. Mouse and touch presses and releases feed
 * a tap counter. The counter restarts when input comes later than the system double-click time
 * after the sequence's first press, or falls outside the device's movement threshold. A release
 * after one counted press raises Tapped; after two, DoubleTapped. Separately, each press starts a
 * one-second hold check that a release, a large move or a newer press cancels.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace C1.WPF.Core
{
    public class C1TapHelper
    {
        #region readonly static fields

        /// <summary>
        /// Read once from Win32 GetDoubleClickTime, in milliseconds, when the type is initialized;
        /// later changes to the system setting are not picked up.
        /// </summary>
        private static int DOUBLE_TAP_TIME = GetDoubleClickTime();
        private static TimeSpan HOLD_TIME = TimeSpan.FromSeconds(1);

        #endregion

        #region fields

        /// <summary>
        /// Ids of touch devices currently over the element. The first id added raises
        /// ManipulationStarted, and emptying the list raises ManipulationCompleted.
        /// </summary>
        private List<int> _pointers = new List<int>();
        private FrameworkElement _element;
        private bool _handledEventsToo;
        private bool _raiseTapOnPointerPressed;
        private Point _lastPos;
        /// <summary>
        /// Time of the first press of the current sequence, not of the most recent press;
        /// DateTime.MinValue after Reset and before any press.
        /// </summary>
        private DateTime _lastTime;
        /// <summary>
        /// Presses counted in the current sequence; OnTapUp acts only on 1 or 2.
        /// </summary>
        private int _tapCount;
        private bool _isRightTapped;
        private Point _longPressPos;
        /// <summary>
        /// Also serves as the token for a pending hold: DateTime.MinValue means none is pending,
        /// and any other value identifies the press that started it.
        /// </summary>
        private DateTime _longPressTimeStamp;

        #endregion

        #region DLL Import

        [DllImport("user32.dll")]
        public static extern int GetDoubleClickTime();

        #endregion



        #region ctor

        /// <summary>
        /// handledEventsToo governs the release and touch-down tap handlers and whether an already
        /// handled press may raise the early Tapped; raiseTapOnPointerPressed adds that extra
        /// Tapped on press.
        /// </summary>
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

        #endregion

        #region events

        public event EventHandler<GaldaZoEventArgs> ManipulationStarted;
        public event EventHandler<GaldaZoEventArgs> ManipulationCompleted;
        public event EventHandler<C1TappedEventArgs> Tapped;
        public event EventHandler<C1TappedEventArgs> DoubleTapped;
        public event EventHandler<C1TappedEventArgs> Holding;

        #endregion

        #region Initialize

        private void InitializeTap()
        {
            _element.MouseDown += OnManipulationMouseDown;
            _element.MouseUp += OnManipulationMouseUp;
            _element.TouchEnter += OnTouchEnter;
            _element.TouchLeave += OnTouchLeave;
            // Mouse presses are received even when handled, so the counter keeps up with actual
            // presses; releases and touch presses follow _handledEventsToo.
            _element.AddHandler(FrameworkElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnTapDown), true);
            _element.AddHandler(FrameworkElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnTapUp), _handledEventsToo);
            _element.AddHandler(FrameworkElement.MouseRightButtonDownEvent, new MouseButtonEventHandler(OnTapDown), true);
            _element.AddHandler(FrameworkElement.MouseRightButtonUpEvent, new MouseButtonEventHandler(OnTapUp), _handledEventsToo);
            _element.AddHandler(FrameworkElement.TouchDownEvent, new RoutedEventHandler(OnTapDown), _handledEventsToo);
            _element.AddHandler(FrameworkElement.TouchUpEvent, new RoutedEventHandler(OnTapUp), _handledEventsToo);

            // long press event handler
            _element.MouseDown += OnLongPressDown;
            _element.MouseMove += OnLongPressMove;
            _element.MouseUp += OnLongPressUp;
            _element.TouchDown += OnLongPressDown;
            _element.TouchMove += OnLongPressMove;
            // Touch release is received even when handled, so lifting a finger always cancels a
            // pending hold.
            _element.AddHandler(FrameworkElement.TouchUpEvent, new RoutedEventHandler(OnLongPressUp), true);

        }

        #endregion

        #region Finalize

        private void FinalizeTap()
        {
            if (_element != null)
            {
                _element.MouseDown -= OnManipulationMouseDown;
                _element.MouseUp -= OnManipulationMouseUp;
                _element.TouchEnter -= OnTouchEnter;
                _element.TouchLeave -= OnTouchLeave;
                // A new delegate for the same method on this instance compares equal to the one
                // that was added, so RemoveHandler finds it.
                _element.RemoveHandler(FrameworkElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnTapDown));
                _element.RemoveHandler(FrameworkElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnTapUp));
                _element.RemoveHandler(FrameworkElement.MouseRightButtonDownEvent, new MouseButtonEventHandler(OnTapDown));
                _element.RemoveHandler(FrameworkElement.MouseRightButtonUpEvent, new MouseButtonEventHandler(OnTapUp));
                _element.RemoveHandler(FrameworkElement.TouchDownEvent, new RoutedEventHandler(OnTapDown));
                _element.RemoveHandler(FrameworkElement.TouchUpEvent, new RoutedEventHandler(OnTapUp));

                // long press event handler
                _element.MouseDown -= OnLongPressDown;
                _element.MouseMove -= OnLongPressMove;
                _element.MouseUp -= OnLongPressUp;
                _element.TouchDown -= OnLongPressDown;
                _element.TouchMove -= OnLongPressMove;
                _element.RemoveHandler(FrameworkElement.TouchUpEvent, new RoutedEventHandler(OnLongPressUp));
            }
            _pointers.Clear();
            _pointers = null;
            _element = null;
        }

        #endregion

        #region Manipulation Event

        private void OnManipulationMouseDown(object sender, InputEventArgs e)
        {
            var deviceType = GaldaZoEventArgs.GetPointerType(e);
            // Events whose pointer type is Touch are skipped here; touch is reported through
            // OnTouchEnter and OnTouchLeave instead.
            if (deviceType != C1PointerDeviceType.Touch)
            {
                ManipulationStarted?.Invoke(_element, new GaldaZoEventArgs(_element, e));
            }
        }

        private void OnManipulationMouseUp(object sender, InputEventArgs e)
        {
            var deviceType = GaldaZoEventArgs.GetPointerType(e);
            if (deviceType != C1PointerDeviceType.Touch)
            {
                ManipulationCompleted?.Invoke(_element, new GaldaZoEventArgs(_element, e));
            }
        }

        private void OnTouchEnter(object sender, TouchEventArgs e)
        {
            if (_pointers.Count == 0)
            {
                ManipulationStarted?.Invoke(_element, new GaldaZoEventArgs(_element, e));
            }
            _pointers.Add(e.TouchDevice.Id);
        }

        private void OnTouchLeave(object sender, TouchEventArgs e)
        {
            int index = _pointers.IndexOf(e.TouchDevice.Id);
            // An id that never entered is ignored, so it cannot raise ManipulationCompleted.
            if (index >= 0)
            {
                _pointers.RemoveAt(index);
                if (_pointers.Count == 0)
                {
                    ManipulationCompleted?.Invoke(_element, new GaldaZoEventArgs(_element, e));
                }
            }

        }

        #endregion

        #region Tap Event

        private void OnTapDown(object sender, RoutedEventArgs e)
        {
            var deviceType = GaldaZoEventArgs.GetPointerType(e);
            // Mouse events that report a touch device are dropped because the touch handler
            // already counts that contact; without this a touch would count twice.
            if(e is MouseButtonEventArgs && deviceType == C1PointerDeviceType.Touch)
            {
                return;
            }

            _isRightTapped = GaldaZoEventArgs.IsRightButtonDown(e);
            var handled = false;
            handled = GaldaZoEventArgs.GetIsHandled(e);
            if (_raiseTapOnPointerPressed)
            {
                // An already handled press raises the early Tapped only when handled events were
                // requested.
                if (!handled || _handledEventsToo)
                {
                    Tapped?.Invoke(_element, new C1TappedEventArgs(_element, e, deviceType, _isRightTapped, true));
                }
            }

            // out of interval time -> initialize tap
            DateTime now = DateTime.Now;
            Point pos = GaldaZoEventArgs.GetPosition(e, _element);
            // Example with a 500 ms double-click time: a press at 0 gives count 1, and a release
            // at 100 raises Tapped. A press at 300 gives count 2, and a release at 400 raises
            // DoubleTapped. A press at 600 is more than 500 after the first press, so the count
            // restarts at 1.
            if (now.Subtract(_lastTime).TotalMilliseconds > DOUBLE_TAP_TIME || !InsideTouchThreshold(deviceType, _lastPos, pos))
            {
                // After Reset, _lastTime is MinValue, so the next press also takes this branch and
                // zeroes a count that is already zero.
                Reset();
            }

            // Only the first press of a sequence sets the reference point and time; every later
            // press and release is measured against it.
            if (_tapCount == 0)
            {
                _lastPos = GaldaZoEventArgs.GetPosition(e, _element);
                _lastTime = DateTime.Now;
            }
            ++_tapCount;
        }

        private void OnTapUp(object sender, RoutedEventArgs e)
        {
            var deviceType = GaldaZoEventArgs.GetPointerType(e);
            if (e is MouseButtonEventArgs && deviceType == C1PointerDeviceType.Touch)
            {
                return;
            }

            // out of interval time -> initialize tap
            var now = DateTime.Now;
            var pos = GaldaZoEventArgs.GetPosition(e, _element);
            // A late or distant release discards the sequence and raises nothing.
            if (now.Subtract(_lastTime).TotalMilliseconds > DOUBLE_TAP_TIME || !InsideTouchThreshold(deviceType, _lastPos, pos))
            {
                Reset();
                return;
            }

            // Tap
            if (_tapCount == 1)
            {
                // This fires on the first release even when a second tap follows, so a double tap
                // yields Tapped and then DoubleTapped. A third press within the interval reaches
                // count 3 and raises nothing.
                Tapped?.Invoke(_element, new C1TappedEventArgs(_element, e, deviceType, _isRightTapped, false));
            }
            // DoubleTap
            else if (_tapCount == 2)
            {
                // Reports isRightTapped as false whichever button was used.
                DoubleTapped?.Invoke(_element, new C1TappedEventArgs(_element, e, deviceType, false, false));
            }
        }

        private void Reset()
        {
            _tapCount = 0;
            _lastPos = new Point();
            _lastTime = DateTime.MinValue;
        }

        #endregion

        #region LongPress Event Handlers

        /// <summary>
        /// Each press overwrites _longPressTimeStamp with its own time. After the one-second delay,
        /// Holding fires only if the stamp still matches, meaning no release, large move or newer
        /// press has cleared or replaced it. The sender is passed through unchanged, and
        /// _isRightTapped is whatever OnTapDown last stored.
        /// </summary>
        private async void OnLongPressDown(object sender, RoutedEventArgs e)
        {
            var deviceType = GaldaZoEventArgs.GetPointerType(e);
            DateTime now = DateTime.Now;
            _longPressTimeStamp = now;
            _longPressPos = GaldaZoEventArgs.GetPosition(e, null);

            await Task.Delay(HOLD_TIME);
            if (_longPressTimeStamp == now)
            {
                Holding?.Invoke(sender, new C1TappedEventArgs(_element, e, deviceType, _isRightTapped));
                // Clearing the stamp stops OnLongPressMove from checking movement once Holding has
                // fired.
                CancelLongPress();
            }
        }

        private void OnLongPressMove(object sender, RoutedEventArgs e)
        {
            // Movement is checked only while a hold is pending.
            if (_longPressTimeStamp != DateTime.MinValue)
            {
                Point pos = GaldaZoEventArgs.GetPosition(e, null);
                var deviceType = GaldaZoEventArgs.GetPointerType(e);
                if (!InsideTouchThreshold(deviceType, _longPressPos, pos))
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

        /// <summary>
        /// Setting MinValue makes any pending delayed check in OnLongPressDown fail its comparison.
        /// </summary>
        private void CancelLongPress()
        {
            _longPressTimeStamp = DateTime.MinValue;
            _longPressPos = new Point();
        }

        #endregion

        #region Utils

        /// <summary>
        /// Compares squared distances to avoid a square root. With a threshold of 10, offsets of 6
        /// and 8 give 100, which is inside; offsets of 7 and 8 give 113, which is outside.
        /// </summary>
        private bool InsideTouchThreshold(C1PointerDeviceType deviceType, Point p1, Point p2)
        {
            double dx = p1.X - p2.X;
            double dy = p1.Y - p2.Y;
            double th = GaldaZoEventArgs.GetDefaultThreshold(deviceType);
            return (dx * dx + dy * dy <= th * th); // compare square
        }

        #endregion
    }

    /// <summary>
    /// Adds tap, double-tap and hold details on top of GaldaZoEventArgs.
    /// </summary>
    public class C1TappedEventArgs : GaldaZoEventArgs
    {
        public C1TappedEventArgs(FrameworkElement element, RoutedEventArgs originalArgs, bool isRightTapped = false, bool isDown = true)
            : base(element, originalArgs)
        {
            IsRightTapped = isRightTapped;
            IsDown = isDown;
            // IsDown is true for the early Tapped raised on press and for Holding, and false for
            // events raised on release.
            IsBarrelButtonDown = GetIsBarrelButtonDown(originalArgs);
        }

        /// <summary>
        /// Passes the pointer type the caller already computed on to the base.
        /// </summary>
        public C1TappedEventArgs(System.Windows.FrameworkElement element, System.Windows.RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, bool isRightTapped = false, bool isDown = true)
            : base(element, originalArgs, pointerType)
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
