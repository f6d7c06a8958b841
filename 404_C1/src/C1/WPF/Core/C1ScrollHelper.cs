/*
 * Turns mouse-wheel input on one element into a started, delta and completed scroll gesture raised
 * as events. In continuous mode, wheel deltas accumulate into a target value. A per-frame
 * Rendering handler then moves the reported cumulative value a quarter of the remaining distance
 * each frame and completes once the step falls below 0.1. In non-continuous mode, each wheel event
 * starts a gesture, reports one delta and completes it at once. The constructor subscribes to
 * MouseWheel; FinalizeHelper must be called to unsubscribe, and Complete unhooks the Rendering
 * handler.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF.Core
{
    internal class C1ScrollHelper // we cannot derive from DependencyObject because we need to set attached properties in code-behind.
    {
        private UIElement _element;
        private bool _scrollStarted = false;
        private C1PointerDeviceType _pointerType;
        /// <summary>
        /// Scroll reported so far in the current gesture. In continuous mode it chases
        /// _targetScroll, the total wheel delta received since Start.
        /// </summary>
        private double _cumulativeScroll;
        private bool _handleMouseWheel = true;
        private bool _continuousScroll = true;
        private double _targetScroll;
        /// <summary>
        /// Kept so that per-frame deltas, which have no input event of their own, can be raised
        /// with the wheel event that began the gesture.
        /// </summary>
        private RoutedEventArgs _firstEventArgs;
        private bool _avoidIfCtrlPressed = true;

        public C1ScrollHelper(UIElement element, bool avoidIfCtrlPressed = true, bool continuousScroll = true, bool handleMouseWheel = true)
        {
            _element = element;
            _handleMouseWheel = handleMouseWheel;
            _continuousScroll = continuousScroll;
            _avoidIfCtrlPressed = avoidIfCtrlPressed;
            InitializeScroll();
        }

        public event EventHandler<C1ScrollStartedEventArgs> ScrollStarted;
        public event EventHandler<C1ScrollDeltaEventArgs> ScrollDelta;
        public event EventHandler<C1ScrollCompletedEventArgs> ScrollCompleted;

        private void InitializeScroll()
        {
            _scrollStarted = false;
            _element.MouseWheel += OnMouseWheel;
        }

        [Obsolete("Use FinalizeHelper method instead")]
        public void FinalizeScroll()
        {
            FinalizeHelper();
        }

        public void FinalizeHelper()
        {
            _element.MouseWheel -= OnMouseWheel;
        }

        private void Start(RoutedEventArgs originalArgs)
        {
            // If a gesture is still running, it is completed before the counters reset, so
            // listeners see Completed before the next Started.
            if (_scrollStarted) Complete(originalArgs);
            _cumulativeScroll = 0d;
            _targetScroll = 0d;
            _scrollStarted = true;
            _pointerType = GaldaZoEventArgs.GetPointerType(originalArgs);
            _firstEventArgs = originalArgs;
            RaiseScrollStarted(originalArgs);
            // The Rendering handler runs once per frame until Complete removes it.
            if (_continuousScroll)
                CompositionTarget.Rendering += OnRendering;
        }

        private void OnRendering(object sender, EventArgs e)
        {
            // Example: target 120, cumulative 0 gives steps of 30, 22.5, 16.875 and so on, each
            // three quarters of the previous one. The step drops below 0.1 once less than 0.4
            // remains, so the gesture ends within about 0.3 of the target. Wheel events arriving
            // meanwhile raise the target and extend the animation.
            var delta = (_targetScroll - _cumulativeScroll) / 4;
            _cumulativeScroll += delta; // damp
            RaiseScrollDelta(_firstEventArgs, _cumulativeScroll, delta);
            if (Math.Abs(delta) < 0.1)
            {
                // Called with no args, so the Completed event carries null OriginalEventArgs.
                Complete();
            }
        }

        internal void Complete(RoutedEventArgs originalArgs = null)
        {
            // The guard makes repeated calls harmless: only the first one unhooks Rendering and
            // raises ScrollCompleted.
            if (_scrollStarted)
            {
                _scrollStarted = false;
                if (_continuousScroll)
                    CompositionTarget.Rendering -= OnRendering;
                RaiseScrollCompleted(originalArgs, _cumulativeScroll);
            }
        }

        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // When _avoidIfCtrlPressed is set, Ctrl+wheel is skipped entirely and left unhandled
            // for other handlers.
            if (!_avoidIfCtrlPressed || !KeyboardEx.IsCtrlPressed())
            {
                if (!_scrollStarted)
                {
                    Start(e);
                }

                var delta = e.Delta;
                if (_continuousScroll)
                {
                    _targetScroll += delta;
                }
                else
                {
                    // Example: a single -120 wheel event raises Started, then Delta with delta
                    // -120 and cumulative -120, then Completed with -120.
                    _cumulativeScroll += delta;
                    RaiseScrollDelta(e, _cumulativeScroll, delta);
                    Complete(e);
                }

                // Marking the event handled stops it from routing further up the tree.
                if (_handleMouseWheel)
                    e.Handled = true;
            }
        }

        private void RaiseScrollStarted(RoutedEventArgs originalArgs)
        {
            if (ScrollStarted != null)
                ScrollStarted(_element, new C1ScrollStartedEventArgs(this, originalArgs, _pointerType));
        }

        private void RaiseScrollDelta(RoutedEventArgs originalArgs, double cumulativeScroll, double deltaScroll)
        {
            if (ScrollDelta != null)
                ScrollDelta(_element, new C1ScrollDeltaEventArgs(this, originalArgs, _pointerType, deltaScroll, cumulativeScroll));
        }

        private void RaiseScrollCompleted(RoutedEventArgs originalArgs, double cumulativeScroll)
        {
            if (ScrollCompleted != null)
                ScrollCompleted(_element, new C1ScrollCompletedEventArgs(this, originalArgs, _pointerType, cumulativeScroll));
        }
    }

    internal abstract class C1ScrollEventArgs : GaldaZoEventArgs
    {
        internal C1ScrollEventArgs(C1ScrollHelper scrollHelper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
            : base(originalArgs, pointerType)
        {
            ScrollHelper = scrollHelper;
        }

        internal C1ScrollHelper ScrollHelper { get; private set; }
    }

    internal class C1ScrollStartedEventArgs : C1ScrollEventArgs
    {
        internal C1ScrollStartedEventArgs(C1ScrollHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
            : base(helper, originalArgs, pointerType)
        {
        }
    }

    internal class C1ScrollDeltaEventArgs : C1ScrollEventArgs
    {
        internal C1ScrollDeltaEventArgs(C1ScrollHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, double deltaScroll, double cumulativeScroll)
            : base(helper, originalArgs, pointerType)
        {
            DeltaScroll = deltaScroll;
            CumulativeScroll = cumulativeScroll;
        }

        public double DeltaScroll { get; private set; }

        public double CumulativeScroll { get; private set; }

        /// <summary>
        /// Lets a ScrollDelta listener end the gesture itself. The cumulative value at that moment
        /// is what Completed reports.
        /// </summary>
        public void Complete()
        {
            ScrollHelper.Complete();
        }
    }

    internal class C1ScrollCompletedEventArgs : C1ScrollEventArgs
    {
        internal C1ScrollCompletedEventArgs(C1ScrollHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, double cumulativeScroll)
            : base(helper, originalArgs, pointerType)
        {
            CumulativeScroll = cumulativeScroll;
        }

        public double CumulativeScroll { get; private set; }
    }
}
