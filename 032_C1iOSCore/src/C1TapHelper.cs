/*
 * Turns UIKit gesture recognizers attached to one view into Tapped, DoubleTapped, Holding and
 * manipulation started/completed events. The constructor attaches four recognizers and
 * FinalizeHelper removes them; each recognizer callback raises its event with event args that wrap
 * the recognizer. A second set of press, move and release handlers tells taps from double taps by
 * counting presses inside a 400 ms window and a movement threshold, and times a one-second hold
 * with an async delay. These handlers share the tap count, the first-press position and time, and
 * the long-press timestamp, and they expect each press to arrive before its release.
 */
using CoreGraphics;
using Foundation;
using System;
using System.Threading.Tasks;
using UIKit;

namespace C1.iOS.Core
{
    internal class C1TapHelper
    {
        #region Fields

        private UIView _element;

        /// <summary>
        /// Read only in OnTapDown, together with _raiseTapOnPointerPressed, where it lets Tapped be
        /// raised on press even for a press already marked handled.
        /// </summary>
        private bool _handledEventsToo;
        /// <summary>
        /// When true, OnTapDown raises Tapped as soon as the pointer is pressed, with IsDown left
        /// at its default of true, in addition to any Tapped raised on release.
        /// </summary>
        private bool _raiseTapOnPointerPressed;

        /// <summary>
        /// Timed from the first press of a sequence, not from the latest press, because _lastTime
        /// is only set when the count is zero.
        /// </summary>
        private const int DOUBLE_TAP_TIME = 400; // ms
        /// <summary>
        /// Position and time of the first press of the current tap sequence; CancelTap clears them.
        /// </summary>
        private CGPoint _lastPos;
        private DateTime _lastTime;
        /// <summary>
        /// Number of presses in the current sequence; on release, 1 raises Tapped, 2 raises
        /// DoubleTapped and 3 or more raises nothing.
        /// </summary>
        private int _tapCount;

        private UIGestureRecognizer _manipulationGestureRecognizer;
        private UITapGestureRecognizer _tapGestureRecognizer;
        private UITapGestureRecognizer _doubleTapGestureRecognizer;
        private UILongPressGestureRecognizer _longPressGestureRecognizer;

        /// <summary>
        /// Captured on press and read on release, so Tapped reports the button that was used for
        /// the press.
        /// </summary>
        private bool _isRightTapped;

        /// <summary>
        /// How long a press must stay pending before OnLongPressDown raises Holding.
        /// </summary>
        private static TimeSpan HOLD_TIME = TimeSpan.FromSeconds(1);
        private CGPoint _longPressPos;
        /// <summary>
        /// DateTime.MinValue means no press is pending; each new press overwrites the value, so
        /// only the delay started by the latest press can still match it and fire.
        /// </summary>
        private DateTime _longPressTimeStamp;


        #endregion

        #region Ctor

        public C1TapHelper(UIView element, bool handledEventsToo = false, bool raiseTapOnPointerPressed = false, bool useManipulationEvents = true)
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

        #region Events

        public event EventHandler<GaldaZoEventArgs> ManipulationStarted;

        public event EventHandler<GaldaZoEventArgs> ManipulationCompleted;

        public event EventHandler<C1TappedEventArgs> Tapped;

        public event EventHandler<C1TappedEventArgs> DoubleTapped;

        public event EventHandler<C1TappedEventArgs> Holding;

        #endregion 

        #region Tap support methods

        /// <summary>
        /// The manipulation recognizer is created first but added last. Nothing here makes the
        /// single-tap recognizer wait for the double-tap one to fail, so UIKit also reports the
        /// first tap of a double tap through OnTap.
        /// </summary>
        private void InitializeTap()
        {
            _manipulationGestureRecognizer = new UIManipulationRecognizer(OnManipulation);
            _tapGestureRecognizer = new UITapGestureRecognizer(OnTap);
            _element.AddGestureRecognizer(_tapGestureRecognizer);
            _doubleTapGestureRecognizer = new UITapGestureRecognizer(OnDoubleTap)
            {
                NumberOfTapsRequired = 2
            };
            _element.AddGestureRecognizer(_doubleTapGestureRecognizer);
            _longPressGestureRecognizer = new UILongPressGestureRecognizer(OnLongPress);
            // Returning true lets the hold be recognized while the other recognizers track the
            // same touches.
            _longPressGestureRecognizer.ShouldRecognizeSimultaneously += (UIGestureRecognizer gestureRecognizer, UIGestureRecognizer otherGestureRecognizer) =>
            {
                return true;
            };
            _element.AddGestureRecognizer(_longPressGestureRecognizer);
            _element.AddGestureRecognizer(_manipulationGestureRecognizer);
        }

        /// <summary>
        /// Removes exactly the four recognizers that InitializeTap added, so their callbacks stop
        /// raising events.
        /// </summary>
        private void FinalizeTap()
        {
            _element.RemoveGestureRecognizer(_manipulationGestureRecognizer);
            _element.RemoveGestureRecognizer(_tapGestureRecognizer);
            _element.RemoveGestureRecognizer(_doubleTapGestureRecognizer);
            _element.RemoveGestureRecognizer(_longPressGestureRecognizer);
        }

        /// <summary>
        /// Began fires on every touch start of UIManipulationRecognizer; Ended and Cancelled both
        /// raise ManipulationCompleted, and all other states are ignored.
        /// </summary>
        private void OnManipulation()
        {
            switch (_manipulationGestureRecognizer.State)
            {
                case UIGestureRecognizerState.Began:
                    ManipulationStarted?.Invoke(this, new GaldaZoEventArgs(_element, _manipulationGestureRecognizer));
                    break;
                case UIGestureRecognizerState.Ended:
                case UIGestureRecognizerState.Cancelled:
                    ManipulationCompleted?.Invoke(this, new GaldaZoEventArgs(_element, _manipulationGestureRecognizer));
                    break;
            }
        }

        /// <summary>
        /// Raised once UIKit recognizes the tap, after the release, so IsDown is false; the sender
        /// is the view, not this helper.
        /// </summary>
        private void OnTap(UITapGestureRecognizer recognizer)
        {
            if (Tapped != null)
            {
                Tapped(_element, new C1TappedEventArgs(_element, recognizer, false, false));
            }
        }

        private void OnDoubleTap(UITapGestureRecognizer recognizer)
        {
            if (DoubleTapped != null)
            {
                DoubleTapped(_element, new C1TappedEventArgs(_element, recognizer, false, true));
            }
        }

        /// <summary>
        /// Only the Began state is reported, so Holding fires once per press when UIKit recognizes
        /// the hold, not again on later movement or release.
        /// </summary>
        private void OnLongPress(UILongPressGestureRecognizer recognizer)
        {
            if (recognizer.State == UIGestureRecognizerState.Began)
            {
                var args = new C1TappedEventArgs(_element, recognizer, false, true);
                Holding?.Invoke(_element, args);
            }
        }

        /// <summary>
        /// Example: a press at t=0 makes the count 1; a second press at t=250 ms within range makes
        /// it 2, and a release at t=300 then raises DoubleTapped. A second press at t=500 restarts
        /// the sequence, so the count becomes 1 again.
        /// </summary>
        private void OnTapDown(object sender, UIGestureRecognizer e)
        {
            _isRightTapped = GaldaZoEventArgs.IsRightButtonDown(e);
            bool handled = false;
            if (_raiseTapOnPointerPressed)
            {
                if (!handled || _handledEventsToo)
                {
                    Tapped?.Invoke(_element, new C1TappedEventArgs(_element, e, _isRightTapped));
                }
            }
            var now = DateTime.Now;
            var pos = GaldaZoEventArgs.GetPosition(e, _element);
            // Leaving the time window or the movement threshold discards the old sequence, so this
            // press starts a new one.
            if (now.Subtract(_lastTime).TotalMilliseconds > DOUBLE_TAP_TIME ||
            !InsideTouchThreshold(GaldaZoEventArgs.GetPointerType(e), _lastPos, pos))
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

        /// <summary>
        /// The window and distance are checked again here, so a release more than 400 ms after the
        /// first press raises nothing and resets the count.
        /// </summary>
        private void OnTapUp(object sender, UIGestureRecognizer e)
        {
            var now = DateTime.Now;
            var pos = GaldaZoEventArgs.GetPosition(e, _element);
            if (now.Subtract(_lastTime).TotalMilliseconds > DOUBLE_TAP_TIME ||
                !InsideTouchThreshold(GaldaZoEventArgs.GetPointerType(e), _lastPos, pos))
            {
                CancelTap();
                return;
            }

            if (_tapCount == 1)
            {
                Tapped?.Invoke(_element, new C1TappedEventArgs(_element, e, _isRightTapped, false));
            }
            else if (_tapCount == 2)
            {
                DoubleTapped?.Invoke(_element, new C1TappedEventArgs(_element, e, false, false));
            }
        }

        /// <summary>
        /// MinValue makes the next elapsed-time check exceed 400 ms, so the next press restarts the
        /// sequence.
        /// </summary>
        private void CancelTap()
        {
            _tapCount = 0;
            _lastPos = new CGPoint();
            _lastTime = DateTime.MinValue;
        }

        /// <summary>
        /// Runs as async void: the one-second wait does not block the caller, and once the wait
        /// ends the timestamp is compared again to see whether this press is still the pending one.
        /// </summary>
        private async void OnLongPressDown(object sender, UIGestureRecognizer e)
        {
            var now = DateTime.Now;
            _longPressTimeStamp = now;
            // A null view makes GetPosition measure relative to the recognizer's own view.
            _longPressPos = GaldaZoEventArgs.GetPosition(e, null);

            await Task.Delay(HOLD_TIME);

            // Fails if a release, a cancel, an exit or too much movement reset the stamp, or if a
            // newer press replaced it.
            if (_longPressTimeStamp == now)
            {
                Holding?.Invoke(sender, new C1TappedEventArgs(_element, e, false, true));
                CancelLongPress();
            }
        }
        
        private void OnLongPressMove(object sender, UIGestureRecognizer e)
        {
            // Movement is only checked while a press is pending.
            if (_longPressTimeStamp != DateTime.MinValue)
            {
                var pos = GaldaZoEventArgs.GetPosition(e, null);
                if (!InsideTouchThreshold(GaldaZoEventArgs.GetPointerType(e), _longPressPos, pos))
                {
                    CancelLongPress();
                }
            }
        }

        private void OnLongPressUp(object sender, UIGestureRecognizer e)
        {
            CancelLongPress();
        }

        private void OnLongPressCanceled(object sender, UIGestureRecognizer e)
        {
            CancelLongPress();
        }

        private void OnLongPressExited(object sender, UIGestureRecognizer e)
        {
            CancelLongPress();
        }

        private void CancelLongPress()
        {
            _longPressTimeStamp = DateTime.MinValue;
            _longPressPos = new CGPoint();
        }


        /// <summary>
        /// Squared distances are compared, so no square root is needed and the boundary is
        /// inclusive. Example: with the touch threshold of 12, dx=6 and dy=9 give 117 ≤ 144, so the
        /// point counts as inside.
        /// </summary>
        private bool InsideTouchThreshold(C1PointerDeviceType deviceType, CGPoint p1, CGPoint p2)
        {
            var dx = p1.X - p2.X;
            var dy = p1.Y - p2.Y;
            var threshold = GaldaZoEventArgs.GetDefaultThreshold(deviceType);
            return ((dx * dx + dy * dy) <= (threshold * threshold));
        }
        #endregion

        /// <summary>
        /// Recognizes on every touch begin, end and cancel. It never cancels touches in the view
        /// and runs alongside other recognizers, so it reports touches without blocking taps or
        /// pinches.
        /// </summary>
        class UIManipulationRecognizer : UIGestureRecognizer
        {
            public UIManipulationRecognizer(Action action) : base(action)
            {
                ShouldRecognizeSimultaneously = (a, b) => true;

                CancelsTouchesInView = false;
            }

            public override void TouchesBegan(NSSet touches, UIEvent evt)
            {
                base.TouchesBegan(touches, evt);
                // Setting State here, after the base call, is what makes UIKit invoke the action
                // passed to the constructor.
                this.State = UIGestureRecognizerState.Began;
            }

            public override void TouchesEnded(NSSet touches, UIEvent evt)
            {
                base.TouchesEnded(touches, evt);
                this.State = UIGestureRecognizerState.Ended;
            }

            public override void TouchesCancelled(NSSet touches, UIEvent evt)
            {
                base.TouchesCancelled(touches, evt);
                this.State = UIGestureRecognizerState.Cancelled;
            }
        }
    }
}
