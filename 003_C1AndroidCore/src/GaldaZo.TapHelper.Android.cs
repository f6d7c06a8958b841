/*
 * Recognizes tap, double tap and long press on an Android view from its raw Touch events, and
 * wraps each Down/Up pair in ManipulationStarted and ManipulationCompleted. C1TapHelper subscribes
 * to Touch in its constructor and unsubscribes in FinalizeHelper. OnTouch routes Down, Move, Up
 * and Cancel to two recognizers. The tap recognizer keeps a count plus the first tap's time and
 * position. The long-press recognizer keeps a timestamp and a position. Taps are reported on Up
 * when they stay within 400 ms and the touch distance threshold of the first Down. Holding fires
 * after an awaited one-second delay unless Move, Up, Cancel or a newer Down invalidates the
 * timestamp first.
 */
using System;
using System.Threading.Tasks;

using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using AView = global::Android.Views.View;
using UIEventArgs = System.EventArgs;
using Android.OS;

using global::Android.Appwidget;

using System.Runtime.CompilerServices;
using global::Android.Media;

namespace C1.Android.Core
{
    internal class C1TapHelper
    {
        AView _element;
        bool _handledEventsToo = false;
        bool _raiseTapOnPointerPressed = false;

        // Double Tap
        const int DOUBLE_TAP_TIME = 400;
        /// <summary>
        /// The first tap's Down position and time; every later Down and Up in the sequence is
        /// measured against these, not against the previous tap.
        /// </summary>
        C1Point _lastPos;
        DateTime _lastTime;
        /// <summary>
        /// Counts Downs in the current sequence. It is not reset after a double tap, so a third
        /// quick Down reaches 3 and its Up raises nothing.
        /// </summary>
        int _tapCount;
        bool _isRightTapped;

        // Long Press
        static TimeSpan HOLD_TIME = TimeSpan.FromSeconds(1);
        /// <summary>
        /// The timestamp also serves as the pending-hold token: DateTime.MinValue means no hold is
        /// pending.
        /// </summary>
        C1Point _longPressPos;
        DateTime _longPressTimeStamp;

        public C1TapHelper(AView element, bool handledEventsToo = false, bool raiseTapOnPointerPressed = false, bool useManipulationEvents = true)
        {
            _element = element;            
            _handledEventsToo = handledEventsToo;
            
            _handledEventsToo = true;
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

        void InitializeTap()
        {            
               _element.Touch += OnTouch;
        }

        void FinalizeTap()
        {
           _element.Touch -= OnTouch;
        }

        void OnTouch(object sender, AView.TouchEventArgs e)
        {
            switch (e.Event.Action)
            {
                // Order on Down: the manipulation start, then tap counting, then arming the long
                // press.
                case MotionEventActions.Down:
                    OnManipulationStarted(sender, e);

                    OnTapDown(sender, e);
                    OnLongPressDown(sender, e);
                    break;

                case MotionEventActions.Move:
                    OnLongPressMove(sender, e);
                    break;

                case MotionEventActions.Up:
                    // The long press is cleared before the tap logic runs, so releasing within the
                    // hold time stops a pending Holding from firing afterwards.
                    OnLongPressUp(sender, e);

                    OnTapUp(sender, e);
                    OnManipulationCompleted(sender, e);
                    break;

                // Cancel resets both recognizers without raising ManipulationCompleted.
                case MotionEventActions.Cancel:
                    CancelTap();
                    CancelLongPress();
                    break;
            }
        }

        private void OnManipulationStarted(object sender, AView.TouchEventArgs e)
        {
            if (ManipulationStarted != null)
                ManipulationStarted(sender, new GaldaZoEventArgs(_element, e));
        }

        private void OnManipulationCompleted(object sender, AView.TouchEventArgs e)
        {
            if (ManipulationCompleted != null)
                ManipulationCompleted(sender, new GaldaZoEventArgs(_element, e));
        }

        private void OnTapDown(object sender, AView.TouchEventArgs e)
        {
            _isRightTapped = GaldaZoEventArgs.IsRightButtonDown(e);

            var isMouse = false;
            // When enabled, Tapped is also raised immediately on Down with IsDown true, in
            // addition to the Up-time Tapped.
            if (_raiseTapOnPointerPressed)
            {
                if (!isMouse || _handledEventsToo)
                    if (Tapped != null)
                        Tapped(_element, new C1TappedEventArgs(_element, e, _isRightTapped, isDown: _raiseTapOnPointerPressed));               
            }

            DateTime now = DateTime.Now;
            C1Point tapPos = GaldaZoEventArgs.GetPosition(e, _element);
            // Example: Down at t=0 starts count 1, and Up at t=100 raises Tapped. A Down at t=250
            // near the first point makes count 2, and its Up at t=350 raises DoubleTapped. A Down
            // at t=500 restarts the sequence at count 1.
            if (now.Subtract(_lastTime).TotalMilliseconds > DOUBLE_TAP_TIME ||
                !InsideTouchThreshold(GaldaZoEventArgs.GetPointerType(e), _lastPos, tapPos))
            {
                CancelTap();
            }

            if (_tapCount == 0)
            {
                _lastPos = GaldaZoEventArgs.GetPosition(e, _element);
                _lastTime = DateTime.Now;
            }

            _tapCount++;
        }

        private void OnTapUp(object sender, AView.TouchEventArgs e)
        {
            DateTime now = DateTime.Now;
            C1Point tapPos = GaldaZoEventArgs.GetPosition(e, _element);
            // A press released more than 400 ms after the first Down, or too far from it, raises
            // nothing and ends the sequence.
            if (now.Subtract(_lastTime).TotalMilliseconds > DOUBLE_TAP_TIME ||
                !InsideTouchThreshold(GaldaZoEventArgs.GetPointerType(e), _lastPos, tapPos))
            {
                CancelTap();
            }
            else if (_tapCount == 1)
            {
                if (Tapped != null)
                    Tapped(_element, new C1TappedEventArgs(_element, e, _isRightTapped, isDown: false));                                          
            }
            else if (_tapCount == 2)
            {
                if (DoubleTapped != null)
                    DoubleTapped(_element, new C1TappedEventArgs(_element, e, isDown: false));
            }
        }

        void CancelTap()
        {
            _tapCount = 0;
            _lastPos = new C1Point();
            _lastTime = DateTime.MinValue;
        }

        /// <summary>
        /// The local now identifies this Down. After the delay, the event fires only if no cancel
        /// or newer Down has replaced the stored timestamp.
        /// </summary>
        private async void OnLongPressDown(object sender, AView.TouchEventArgs e)
        {            
            var now = DateTime.Now;
            _longPressTimeStamp = now;
            // Raw positions (null base) are used here; they are only compared with each other, so
            // the base does not matter.
            _longPressPos = GaldaZoEventArgs.GetPosition(e, null);

            await Task.Delay (HOLD_TIME);

            if (_longPressTimeStamp == now)
            {
                Holding?.Invoke(sender, new C1TappedEventArgs(_element, e, _isRightTapped, isDown: true));
                CancelLongPress();
            }
        }
        private void OnLongPressMove(object sender, AView.TouchEventArgs e)
        {
            // Distance is checked only while a hold is pending.
            if (_longPressTimeStamp != DateTime.MinValue)
            {
                var tapPos = GaldaZoEventArgs.GetPosition(e, null);

                // Oops, pointer moved away
                if (!InsideTouchThreshold(GaldaZoEventArgs.GetPointerType(e), _longPressPos, tapPos))
                {
                    CancelLongPress();
                }
            }
        }
        private void OnLongPressUp(object sender, AView.TouchEventArgs e)
        {
            CancelLongPress();
        }

        private void OnLongPressCanceled(object sender, AView.TouchEventArgs e)
        {
            CancelLongPress();
        }
        private void OnLongPressExited(object sender, AView.TouchEventArgs e)
        {
            CancelLongPress();
        }

        private void CancelLongPress()
        {
            _longPressTimeStamp = DateTime.MinValue;
            _longPressPos = new C1Point();
        }

        bool InsideTouchThreshold(C1PointerDeviceType deviceType, C1Point p1, C1Point p2)
        {
            double deltaX = p1.X - p2.X;
            double deltaY = p1.Y - p2.Y;
            double threshold = GaldaZoEventArgs.GetDefaultThreshold(deviceType);
            // Squared distances avoid a square root. With a threshold of 24, an offset of (15,20)
            // gives 625 > 576, so it is outside.
            return deltaX * deltaX + deltaY * deltaY <= threshold * threshold;
        }

       
    }   

    /// <summary>
    /// Provides data for pointer (touch, mouse, stylus) events.
    /// </summary>
    public class C1TappedEventArgs : GaldaZoEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1TappedEventArgs"/> class.
        /// </summary>
        /// <param name="element">Source element.</param>
        /// <param name="originalArgs">Original (base class) arguments.</param>
        public C1TappedEventArgs(AView element, AView.TouchEventArgs originalArgs, bool isRightTapped = false, bool isDown = true)
            : base(element, originalArgs)
        {
            IsRightTapped = isRightTapped;
            IsDown = isDown;
            // GetIsBarrelButtonDown returns false, so this flag is false for every event.
            IsBarrelButtonDown = GaldaZoEventArgs.GetIsBarrelButtonDown(originalArgs);
        }

        public bool IsRightTapped { get; private set; }

        public bool IsDown { get; private set; }

        public bool IsBarrelButtonDown { get; private set; }
    }
}
