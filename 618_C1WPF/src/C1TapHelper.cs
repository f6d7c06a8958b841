/*
 * Turns raw mouse, touch and manipulation events on one element into tap, double-tap, right-tap
 * and hold events. Press handlers store the position (for holds, the press args plus a timer
 * start), and release handlers compare the release position with it against a squared-distance
 * limit before raising the event to subscribers. Double taps come either from the mouse click
 * count or from two manipulation starts close in time and place. The constructor used decides
 * which gestures are wired, and FinalizeHelper removes them again.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace C1.WPF
{
    /// <summary>
    /// Helper class which raises event when a tap gesture occurs.
    /// </summary>
    public class C1TapHelper
    {
        private UIElement _element;
        private bool _handledEventsToo;
        /// <summary>
        /// Window in milliseconds, used only by the manipulation path of double tap; the mouse path
        /// relies on the system click count instead.
        /// </summary>
        private const int DoubleTapTime = 400;    // time between two taps
        /// <summary>
        /// These limits are compared with the squared distance dx*dx+dy*dy, so mouse allows
        /// movement up to 2 units and touch up to about 3.16 units.
        /// </summary>
        private const double TapMouseDistance = 4;   // max distance between contacts for mouse (2 x 2)
        private const double TapTouchDistance = 10;  // max distance between contacts for touch
        private Point _lastPos;
        private Point _lastDoublePos;
        private Point _lastRightPos;
        private DateTime _lastDoubleTime;
        /// <summary>
        /// One-shot timer: it is started on each left press and stopped on release or on its first
        /// tick.
        /// </summary>
        private DispatcherTimer _holdingTimer;
        /// <summary>
        /// Args of the press the hold timer is waiting on; null means no hold is pending.
        /// </summary>
        private C1TappedEventArgs _pointerDownArgs;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TapHelper"/> class.
        /// </summary>
        /// <param name="element">The element of helper</param>
        /// <param name="handledEventsToo">The value whether handle handled events.</param>
        public C1TapHelper(UIElement element, bool handledEventsToo = false)
        {
            _element = element;
            _handledEventsToo = handledEventsToo;
            InitializeDoubleTapped();
            InitializeTapped();
            InitializeRightTapped();
            InitializeHolding();
        }

        /// <summary>
        /// Wires only tap and, optionally, double tap, so RightTapped and Holding are never raised
        /// by such an instance.
        /// </summary>
        public C1TapHelper(UIElement element, bool doubleTapped, bool handledEventsToo)
        {
            _element = element;
            _handledEventsToo = handledEventsToo;
            if (doubleTapped)
            {
                InitializeDoubleTapped();
            }
            InitializeTapped();
        }

        /// <summary>
        /// Releases the resoures those were used, when element is unloaded.
        /// </summary>
        public void FinalizeHelper()
        {
            FinalizeDoubleTapped();
            FinalizeTapped();
            FinalizeRightTapped();
            FinalizeHolding();
            // Cleared last, because every finalizer above still needs the element to remove its
            // handlers.
            _element = null;
        }

        /// <summary>
        /// Occurs when the tap event is raised.
        /// </summary>
        public event EventHandler<C1TappedEventArgs> Tapped;

        /// <summary>
        /// Occurs when the double tap event is raised.
        /// </summary>
        public event EventHandler<C1TappedEventArgs> DoubleTapped;

        /// <summary>
        /// Occurs when the right tap event is raised.
        /// </summary>
        public event EventHandler<C1TappedEventArgs> RightTapped;

        /// <summary>
        /// Occurs when the holding event is raised.
        /// </summary>
        public event EventHandler<C1TappedEventArgs> Holding;

        #region private members

        private void InitializeTapped()
        {
            _lastPos = default;
            // This handler always runs, even for handled presses, so that a handled press clears
            // the stored position instead of leaving the one from an earlier press.
            _element.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(TapPointerDown), true);
            _element.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(TapPointerUp), _handledEventsToo);
            _element.AddHandler(UIElement.TouchDownEvent, new EventHandler<TouchEventArgs>(TapPointerDown), _handledEventsToo);
            _element.AddHandler(UIElement.TouchUpEvent, new EventHandler<TouchEventArgs>(TapPointerUp), _handledEventsToo);
        }

        private void FinalizeTapped()
        {
            _element.RemoveHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(TapPointerDown));
            _element.RemoveHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(TapPointerUp));
            _element.RemoveHandler(UIElement.TouchDownEvent, new EventHandler<TouchEventArgs>(TapPointerDown));
            _element.RemoveHandler(UIElement.TouchUpEvent, new EventHandler<TouchEventArgs>(TapPointerUp));
        }

        private void TapPointerDown(object sender, RoutedEventArgs e)
        {
            // Touch input is also promoted to mouse events; skipping those promoted mouse events
            // keeps a single touch from being processed twice.
            if (e is MouseButtonEventArgs && GaldaZoEventArgs.GetPointerType(e) == C1PointerDeviceType.Touch)
                return; // mouse will raise also for touch
            if (!GaldaZoEventArgs.GetIsHandled(e) || _handledEventsToo)
                _lastPos = GaldaZoEventArgs.GetPosition(e, _element);
            else
                _lastPos = default;
        }

        private void TapPointerUp(object sender, RoutedEventArgs e)
        {
            if (e is MouseButtonEventArgs && GaldaZoEventArgs.GetPointerType(e) == C1PointerDeviceType.Touch)
                return; // mouse will raise also for touch
            if (Tapped != null)
            {
                var pos = GaldaZoEventArgs.GetPosition(e, _element);
                var dx = _lastPos.X - pos.X;
                var dy = _lastPos.Y - pos.Y;
                // Example: press at (10,10) and release at (12,11) gives 4+1=5, above the mouse
                // limit of 4 so no tap, but within the touch limit of 10.
                if (dx * dx + dy * dy <= (GaldaZoEventArgs.GetPointerType(e) == C1PointerDeviceType.Touch ? TapTouchDistance : TapMouseDistance))
                {
                    Tapped(_element, new C1TappedEventArgs(e));
                }
            }
        }

        /// <summary>
        /// Only mouse right-button events feed this gesture; touch has no right-tap path here.
        /// </summary>
        private void InitializeRightTapped()
        {
            _lastRightPos = default;
            _element.MouseRightButtonDown += RightTapPointerDown;
            _element.MouseRightButtonUp += RightTapPointerUp;
        }

        private void FinalizeRightTapped()
        {
            _element.MouseRightButtonDown -= RightTapPointerDown;
            _element.MouseRightButtonUp -= RightTapPointerUp;
        }
        
        private void RightTapPointerDown(object sender, RoutedEventArgs e)
        {
            // A handled press without handledEventsToo resets the stored position, so the release
            // is measured against the default point.
            if (!GaldaZoEventArgs.GetIsHandled(e) || _handledEventsToo)
            {
                _lastRightPos = GaldaZoEventArgs.GetPosition(e, _element);
            }
            else
                _lastRightPos = default;
        }
        private void RightTapPointerUp(object sender, RoutedEventArgs e)
        {
            if (RightTapped != null)
            {
                var pos = GaldaZoEventArgs.GetPosition(e, _element);
                var dx = _lastRightPos.X - pos.X;
                var dy = _lastRightPos.Y - pos.Y;
                if (dx * dx + dy * dy <= (GaldaZoEventArgs.GetPointerType(e) == C1PointerDeviceType.Touch ? TapTouchDistance : TapMouseDistance))
                {
                    // The only place that passes true for IsRightTapped.
                    RightTapped(_element, new C1TappedEventArgs(e, true));
                }
            }
        }

        private void InitializeDoubleTapped()
        {
            _lastDoublePos = default;
            _lastDoubleTime = default;
            _element.AddHandler(UIElement.ManipulationStartedEvent, new EventHandler<ManipulationStartedEventArgs>(DoubleTapPointerDown), _handledEventsToo);
            // Two independent sources: the mouse click count here, and the timed
            // manipulation-start check below.
            _element.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(DoubleTapMouseLeftButtonDown), _handledEventsToo);
        }

        private void FinalizeDoubleTapped()
        {
            _element.RemoveHandler(UIElement.ManipulationStartedEvent, new EventHandler<ManipulationStartedEventArgs>(DoubleTapPointerDown));
            _element.RemoveHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(DoubleTapMouseLeftButtonDown));
        }

        private void DoubleTapMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // ClickCount comes from the system double-click settings, so neither DoubleTapTime nor
            // the distance limits apply on this path.
            if (e.ClickCount == 2 && DoubleTapped != null)
            {
                DoubleTapped(_element, new C1TappedEventArgs(e));
            }
        }

        private void DoubleTapPointerDown(object sender, RoutedEventArgs e)
        {
            if (DoubleTapped != null)
            {
                var time = DateTime.Now;
                var pos = GaldaZoEventArgs.GetPosition(e, _element);
                // On the first tap _lastDoubleTime is DateTime's default, so the gap is huge and
                // the tap is only recorded.
                if ((time - _lastDoubleTime).TotalMilliseconds <= DoubleTapTime)
                {
                    var dx = _lastDoublePos.X - pos.X;
                    var dy = _lastDoublePos.Y - pos.Y;
                    if (dx * dx + dy * dy <= (GaldaZoEventArgs.GetPointerType(e) == C1PointerDeviceType.Touch ? TapTouchDistance : TapMouseDistance))
                    {
                        // Both stored values are reset after firing so that a third quick tap
                        // starts a new pair instead of forming another double tap with the second.
                        DoubleTapped(_element, new C1TappedEventArgs(e));
                        _lastDoublePos = default;
                        _lastDoubleTime = default;
                        return;
                    }
                }
                // A tap that is too late or too far becomes the first tap of a possible new pair.
                _lastDoubleTime = time;
                _lastDoublePos = pos;
            }
        }

        private void InitializeHolding()
        {
            _element.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(HoldingPointerDown), _handledEventsToo);
            _element.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(HoldingPointerUp), _handledEventsToo);
            // A hold fires only if the press lasts one second without a release.
            _holdingTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            _holdingTimer.Tick += OnHoldingTimerTick;
        }

        private void FinalizeHolding()
        {
            if (_holdingTimer != null)
            {
                _element.RemoveHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(HoldingPointerDown));
                _element.RemoveHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(HoldingPointerUp));
                _holdingTimer.Stop();
                _holdingTimer.Tick -= OnHoldingTimerTick;
                _holdingTimer = null;
                _pointerDownArgs = null;
            }
        }

        private void HoldingPointerDown(object sender, MouseButtonEventArgs e)
        {
            // A new press replaces any pending args and restarts the wait.
            _pointerDownArgs = new C1TappedEventArgs(e);
            _holdingTimer.Start();
        }

        private void OnHoldingTimerTick(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire at most once per press, whether or not Holding
            // is raised.
            _holdingTimer.Stop();
            // Only touch presses, seen here as promoted mouse events, raise Holding; a one-second
            // mouse press just stops the timer.
            if (Holding != null && _pointerDownArgs != null && _pointerDownArgs.PointerDeviceType == C1PointerDeviceType.Touch)
            {
                Holding(_element, _pointerDownArgs);
                _pointerDownArgs = null;
            }
        }

        private void HoldingPointerUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing before the tick cancels the pending hold.
            _pointerDownArgs = null;
            _holdingTimer.Stop();
        }
        #endregion
    }

    public class C1TappedEventArgs : GaldaZoEventArgs
    {
        public C1TappedEventArgs(RoutedEventArgs originalArgs, bool isRightTapped = false) : base(originalArgs)
        {
            IsRightTapped = isRightTapped;
        }
        /// <summary>
        /// True only for events raised by the right-button path; taps, double taps and holds leave
        /// it false.
        /// </summary>
        public bool IsRightTapped { get; private set; }
    }
}
