/*
 * Detects a swipe on one FrameworkElement and raises Swipe with its direction. The constructor
 * picks one input path: left-button mouse events or manipulation events. Both paths lead into
 * OnStartSwiping, OnSwiping and OnStopSwiping. A press records the start point and captures the
 * mouse. The first move starts a 300 ms clock, and a move that reaches the threshold on either
 * axis within that window raises Swipe once and ends the gesture. Release, capture loss or
 * manipulation completion resets the state, and FinalizeHelper detaches the handlers and drops the
 * element.
 */
using System.Windows;
using System.Windows.Input;
using System.Linq;
using System;

namespace C1.WPF.Core
{
    class C1SwipeHelper
    {
        #region readonly static fields

        /// <summary>
        /// The window is measured from the first move after a press, not from the press itself; a
        /// threshold crossed after it raises nothing.
        /// </summary>
        private static TimeSpan SWIPING_TIME = TimeSpan.FromMilliseconds(300);

        #endregion

        #region fields

        private FrameworkElement _element;
        /// <summary>
        /// When true, the mouse handlers are attached with AddHandler(..., true), so they still run
        /// for events another handler already marked handled.
        /// </summary>
        private bool _handledEventsToo;
        private bool _useManipulationEvents;
        /// <summary>
        /// Minimum absolute displacement along X or Y, in the units GetPosition returns, before a
        /// movement counts as a swipe.
        /// </summary>
        private double _swipeThreshold = 100;

        private Point _startedPos;
        /// <summary>
        /// Null while not swiping; only the IsSwiping setter changes it.
        /// </summary>
        private DateTime? _startingTime;
        private bool _isSwiping;

        #endregion

        #region ctor

        public C1SwipeHelper(FrameworkElement element)
        {
            _element = element;

            InitializeSwipe();
        }

        public C1SwipeHelper(FrameworkElement element, double swipeThreshold)
            : this(element)
        {
            _swipeThreshold = swipeThreshold;
        }

        /// <summary>
        /// This constructor does not chain to the first one, so it assigns every field itself
        /// before InitializeSwipe reads _handledEventsToo and _useManipulationEvents.
        /// </summary>
        public C1SwipeHelper(FrameworkElement element, double swipeThreshold, bool handledEventsToo, bool useManipulationEvents = false)
        {
            _handledEventsToo = handledEventsToo;
            _useManipulationEvents = useManipulationEvents;
            _element = element;
            _swipeThreshold = swipeThreshold;

            InitializeSwipe();
        }

        #endregion

        #region event

        public event EventHandler<C1SwipeEventArgs> Swipe;

        protected virtual void OnSwipe(C1SwipeEventArgs e)
        {
            if (Swipe != null)
            {
                // The sender is the tracked element, not this helper.
                Swipe(_element, e);
            }
        }

        #endregion

        #region methods

        private void InitializeSwipe()
        {
            if (!_useManipulationEvents)
            {
                // FinalizeHelper checks the same flag, so the handlers are removed in the same way
                // they were added.
                if (_handledEventsToo)
                {
                    _element.AddHandler(FrameworkElement.MouseLeftButtonDownEvent, (MouseButtonEventHandler)OnPointerPressed, true);
                    _element.AddHandler(FrameworkElement.MouseLeftButtonUpEvent, (MouseButtonEventHandler)OnPointerReleased, true);
                    _element.AddHandler(FrameworkElement.MouseMoveEvent, (MouseEventHandler)OnPointerMoved, true);
                    _element.AddHandler(FrameworkElement.LostMouseCaptureEvent, (MouseEventHandler)OnPointerCaptureLost, true);
                }
                else
                {
                    _element.MouseLeftButtonDown += OnPointerPressed;
                    _element.MouseLeftButtonUp += OnPointerReleased;
                    _element.MouseMove += OnPointerMoved;
                    _element.LostMouseCapture += OnPointerCaptureLost;
                }
            }

            if (_useManipulationEvents)
            {
                _element.ManipulationStarting += OnManipulationStarting;
                _element.ManipulationStarted += OnManipulationStarted;
                _element.ManipulationDelta += OnManipulationDelta;
                _element.ManipulationCompleted += OnManipulationCompleted;
            }
        }

        public void FinalizeHelper()
        {
            if (_element == null)
            {
                return;
            }

            if (_handledEventsToo)
            {
                _element.RemoveHandler(FrameworkElement.MouseLeftButtonDownEvent, (MouseButtonEventHandler)OnPointerPressed);
                _element.RemoveHandler(FrameworkElement.MouseLeftButtonUpEvent, (MouseButtonEventHandler)OnPointerReleased);
                _element.RemoveHandler(FrameworkElement.MouseMoveEvent, (MouseEventHandler)OnPointerMoved);
                _element.RemoveHandler(FrameworkElement.LostMouseCaptureEvent, (MouseEventHandler)OnPointerCaptureLost);
            }
            else
            {
                _element.MouseLeftButtonDown -= OnPointerPressed;
                _element.MouseLeftButtonUp -= OnPointerReleased;
                _element.MouseMove -= OnPointerMoved;
                _element.LostMouseCapture -= OnPointerCaptureLost;
            }

            // These are removed whatever mode was used; removing a handler that was never added
            // has no effect.
            _element.ManipulationStarting -= OnManipulationStarting;
            _element.ManipulationStarted -= OnManipulationStarted;
            _element.ManipulationDelta -= OnManipulationDelta;
            _element.ManipulationCompleted -= OnManipulationCompleted;

            // A second call returns at the null check above.
            _element = null;
        }

        #endregion

        #region MouseEvent based

        private void OnPointerPressed(object sender, MouseEventArgs e)
        {
            OnStartSwiping(e);
        }

        private void OnPointerReleased(object sender, MouseEventArgs e)
        {
            OnStopSwiping();
        }

        private void OnPointerCaptureLost(object sender, MouseEventArgs e)
        {
            OnStopSwiping();
        }

        private void OnPointerMoved(object sender, MouseEventArgs e)
        {
            // Moves with no preceding press, or after a swipe has already fired, are ignored.
            if (IsManipulationStarted)
            {
                OnSwiping(e);
            }
        }

        #endregion

        #region ManipulationEvent based

        private void OnManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            // Uses the last element that ViewEx.GetParents yields for _element, or null if it
            // yields none, as the container that manipulation positions are relative to.
            e.ManipulationContainer = ViewEx.GetParents(_element, true, false).LastOrDefault();
        }

        private void OnManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            if (IsManipulationStarted)
            {
                OnSwiping(e);
            }
        }

        private void OnManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            OnStartSwiping(e);
        }

        private void OnManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            OnStopSwiping();
        }

        #endregion

        #region Common

        /// <summary>
        /// True from a press or manipulation start until OnStopSwiping; it gates OnSwiping.
        /// </summary>
        internal bool IsManipulationStarted { get; private set; }

        /// <summary>
        /// Returns null unless one axis reaches the threshold; then the larger axis decides. With a
        /// threshold of 100, (150, -40) gives Right and (60, -120) gives Up. A tie such as (120,
        /// 120) falls to the vertical branch and gives Down.
        /// </summary>
        private C1SwipeDirection? GetSwipeDirection(Point delta)
        {
            double absX = Math.Abs(delta.X);
            double absY = Math.Abs(delta.Y);

            if (absX < _swipeThreshold && absY < _swipeThreshold)
            {
                return null;
            }

            if (absX > absY)
            {
                return delta.X > 0 ? C1SwipeDirection.Right : C1SwipeDirection.Left;
            }
            else
            {
                return delta.Y > 0 ? C1SwipeDirection.Down : C1SwipeDirection.Up;
            }
        }

        internal bool IsSwiping
        {
            get { return _isSwiping; }
            private set
            {
                // Only a real change touches the clock, so setting true again on every move of a
                // drag keeps the time of the first move.
                if (_isSwiping != value)
                {
                    _isSwiping = value;
                    if (_isSwiping)
                    {
                        _startingTime = DateTime.Now;
                    }
                    else
                    {
                        _startingTime = null;
                    }
                }
            }
        }

        private void OnStartSwiping(RoutedEventArgs e)
        {
            IsManipulationStarted = true;
            // Clearing the flag also clears _startingTime, so the next move restarts the 300 ms
            // clock.
            IsSwiping = false;
            _startedPos = GetPosition(e);
            // Capture keeps moves and the release flowing to the element after the pointer leaves
            // it; losing capture later ends the gesture through OnPointerCaptureLost.
            CaptureMouse();

        }

        private void OnSwiping(RoutedEventArgs e)
        {
            IsSwiping = true;

            var pos = GetPosition(e);
            var dp = new Point(pos.X - _startedPos.X, pos.Y - _startedPos.Y);

            C1SwipeDirection direction;
            // _startingTime was set just above on the first move, so time is not null here.
            // Example: a move 200 ms after the first move, with dx 130 and threshold 100, raises
            // Right. The same move at 350 ms raises nothing, and the gesture stays active until
            // release.
            TimeSpan? time = DateTime.Now - _startingTime;
            if (time < SWIPING_TIME)
            {
                var d = GetSwipeDirection(dp);
                if (d != null)
                {
                    direction = d.GetValueOrDefault();
                    OnSwipe(CreateEventArgs(e, direction));
                    // Ending the gesture after one Swipe keeps later moves of the same drag from
                    // raising it again.
                    OnStopSwiping();
                }
            }
        }

        private void OnStopSwiping()
        {
            IsManipulationStarted = false;
            IsSwiping = false;
            // If the element held capture, releasing it raises LostMouseCapture, which calls this
            // method again; the second pass only repeats the same resets.
            ReleaseMouseCapture();
        }

        private void CaptureMouse()
        {
            _element.CaptureMouse();
        }

        private void ReleaseMouseCapture()
        {
            _element.ReleaseMouseCapture();
        }

        #region Utils

        private Point GetPosition(RoutedEventArgs e)
        {
            return GaldaZoEventArgs.GetPosition(e, null);
        }

        private C1SwipeEventArgs CreateEventArgs(RoutedEventArgs e, C1SwipeDirection direction)
        {
            return new C1SwipeEventArgs(_element, e, direction);
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Carries the direction chosen by GetSwipeDirection, along with the element and original
    /// routed event passed to GaldaZoEventArgs.
    /// </summary>
    internal class C1SwipeEventArgs : GaldaZoEventArgs
    {
        public C1SwipeEventArgs(System.Windows.FrameworkElement element, System.Windows.RoutedEventArgs originalArgs, C1SwipeDirection direction)
            : base(element, originalArgs)
        {
            Direction = direction;
        }

        public C1SwipeDirection Direction { get; private set; }
    }
}
