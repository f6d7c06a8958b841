/*
 * Turns mouse-wheel input on one element into a scroll gesture of started, delta and completed
 * events. In continuous mode each wheel step only raises a target total, and a per-frame rendering
 * callback eases the reported total toward it until the steps become tiny. Otherwise each wheel
 * event is reported at once as its own complete gesture. Start subscribes to frame rendering and
 * Complete unsubscribes, and the _scrollStarted flag keeps the two paired.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF.Core
{
    /// <summary>
    /// Provides support for mouse wheel gesture.
    /// </summary>
    internal class C1ScrollHelper
    {
        private UIElement _element;
        private bool _scrollStarted = false;
        private C1PointerDeviceType _pointerType;
        /// <summary>
        /// Total already reported through ScrollDelta in the current gesture.
        /// </summary>
        private double _cumulativeScroll;
        /// <summary>
        /// Sum of all wheel deltas received in the current gesture; the value the animation eases
        /// toward.
        /// </summary>
        private double _targetScroll;
        private bool _handleMouseWheel = true;
        private bool _continuousScroll = true;
        private bool _avoidIfCtrlPressed = true;
        /// <summary>
        /// Kept because the rendering callback has no input args of its own, so animated deltas
        /// report the wheel event that began the gesture.
        /// </summary>
        private RoutedEventArgs _firstEventArgs;

        public C1ScrollHelper(UIElement element, bool avoidIfCtrlPressed = true, bool continuousScroll = true, bool handleMouseWheel = true)
        {
            _element = element;
            _handleMouseWheel = handleMouseWheel;
            _continuousScroll = continuousScroll;
            _avoidIfCtrlPressed = avoidIfCtrlPressed;
            InitializeScroll();
        }

        /// <summary>
        /// Occurs when mouse wheel is started scrolling or touchpad is used.
        /// </summary>
        public event EventHandler<C1ScrollStartedEventArgs> ScrollStarted;
        /// <summary>
        /// Occurs when mouse wheel is scrolling or touchpad is used.
        /// </summary>
        public event EventHandler<C1ScrollDeltaEventArgs> ScrollDelta;
        /// <summary>
        /// Occurs when mouse wheel is completed scrolling or touchpad is completed to use.
        /// </summary>
        public event EventHandler<C1ScrollCompletedEventArgs> ScrollCompleted;

        private void InitializeScroll()
        {
            _scrollStarted = false;
            _element.MouseWheel += OnMouseWheel;
        }

        /// <summary>
        /// Finalizes the scroll
        /// </summary>
        [Obsolete("Use FinalizeHelper method instead")]
        public void FinalizeScroll()
        {
            FinalizeHelper();
        }

        public void FinalizeHelper()
        {
            if (_element != null)
                _element.MouseWheel -= OnMouseWheel;
        }

        private void Start(RoutedEventArgs originalArgs)
        {
            if (_scrollStarted)
            {
                Complete(originalArgs);
            }
            // Reset per gesture, so CumulativeScroll counts only from this gesture's first wheel
            // event.
            _cumulativeScroll = 0;
            _targetScroll = 0;
            _scrollStarted = true;
            _pointerType = GaldaZoEventArgs.GetPointerType(originalArgs);
            _firstEventArgs = originalArgs;
            RaiseScrollStarted(originalArgs);
            if (_continuousScroll)
            {
                CompositionTarget.Rendering += OnRendering;
            }
        }

        private void OnRendering(object sender, EventArgs e)
        {
            // Moves a quarter of the remaining distance each frame. For one 120 notch the steps
            // are 30, 22.5, 16.875 and so on, each three quarters of the last, falling below 0.1
            // after about twenty frames.
            double delta = (_targetScroll - _cumulativeScroll) / 4;
            _cumulativeScroll += delta;
            RaiseScrollDelta(_firstEventArgs, _cumulativeScroll, delta);
            if (Math.Abs(delta) < 0.1)
            {
                // done
                Complete();
            }
        }

        /// <summary>
        /// The flag check makes repeat calls harmless, so a handler calling Complete from a delta
        /// event still gets only one ScrollCompleted. Completion from the animation passes null
        /// args.
        /// </summary>
        internal void Complete(RoutedEventArgs originalArgs = null)
        {
            if (_scrollStarted)
            {
                _scrollStarted = false;
                if (_continuousScroll)
                {
                    // Removed only in continuous mode, which is the only mode where Start added
                    // it.
                    CompositionTarget.Rendering -= OnRendering;
                }
                RaiseScrollCompleted(originalArgs, _cumulativeScroll);
            }
        }

        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (_avoidIfCtrlPressed && KeyboardEx.IsCtrlPressed(null))
                return;
            if (!_scrollStarted)
            {
                Start(e);
            }
            double delta = e.Delta;
            if (_continuousScroll)
            {
                // Extra notches during an animation extend the target rather than starting a new
                // gesture.
                _targetScroll += delta;
            }
            else
            {
                // Here a gesture covers one wheel event, so the cumulative total equals this
                // event's delta.
                _cumulativeScroll += delta;
                RaiseScrollDelta(e, _cumulativeScroll, delta);
                Complete(e);
            }
            if (_handleMouseWheel)
            {
                // Handled routed events are not delivered to other handlers unless those handlers
                // asked for handled events too.
                e.Handled = true;
            }
        }

        private void RaiseScrollStarted(RoutedEventArgs originalArgs)
        {
            ScrollStarted?.Invoke(_element, new C1ScrollStartedEventArgs(this, originalArgs, _pointerType));
        }
        private void RaiseScrollDelta(RoutedEventArgs originalArgs, double cumulativeScroll, double deltaScroll)
        {
            ScrollDelta?.Invoke(_element, new C1ScrollDeltaEventArgs(this, originalArgs, _pointerType, deltaScroll, cumulativeScroll));
        }
        private void RaiseScrollCompleted(RoutedEventArgs originalArgs, double cumulativeScroll)
        {
            ScrollCompleted?.Invoke(_element, new C1ScrollCompletedEventArgs(this, originalArgs, _pointerType, cumulativeScroll));
        }
    }
}
