using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF
{
    /// <summary>
    /// Helper class which raises event when a mouse wheel event occurs.
    /// </summary>
    public class C1ScrollHelper
    {
        private UIElement _element;
        private C1PointerDeviceType _pointerType;
        private double _cumulativeScroll;
        private double _targetScroll;
        private RoutedEventArgs _firstEventArgs;
        private bool _scrollStarted = false;
        private bool _handleMouseWheel = true;
        private bool _continuousScroll = true;
        private bool _avoidIfCtrlPressed = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ScrollHelper"/> class.
        /// </summary>
        /// <param name="element">The element of helper.</param>
        /// <param name="avoidIfCtrlPressed">Indicates whether the mouse wheel is ignored while the control key is pressed.</param>
        /// <param name="continuousScroll">Indicates whether continuous scrolling.</param>
        /// <param name="handleMouseWheel">Indicates whether handle mouse wheel.</param>
        public C1ScrollHelper(UIElement element, bool avoidIfCtrlPressed = true, bool continuousScroll = true, bool handleMouseWheel = true)
        {
            _element = element;
            _handleMouseWheel = handleMouseWheel;
            _continuousScroll = continuousScroll;
            _avoidIfCtrlPressed = avoidIfCtrlPressed;
            InitializeScroll();
        }

        /// <summary>
        /// Occurs when the scroll has started.
        /// </summary>
        public event EventHandler<C1ScrollStartedEventArgs> ScrollStarted;

        /// <summary>
        /// Occurs when the scroll is changed.
        /// </summary>
        public event EventHandler<C1ScrollDeltaEventArgs> ScrollDelta;

        /// <summary>
        /// Occurs when the scroll is completed.
        /// </summary>
        public event EventHandler<C1ScrollCompletedEventArgs> ScrollCompleted;

        /// <summary>
        /// Resets the started flag and subscribes to the wheel; the constructor calls this once, so
        /// a second call would subscribe the handler twice.
        /// </summary>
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

        /// <summary>
        /// Releases the resoures those were used, when element is unloaded.
        /// </summary>
        public void FinalizeHelper()
        {
            _element.MouseWheel -= OnMouseWheel;
        }

        private void Start(RoutedEventArgs originalArgs)
        {
            // A scroll that is still running is completed first, so subscribers always see
            // Completed before the next Started and the Rendering handler is never attached twice.
            if (_scrollStarted) Complete(originalArgs);
            _cumulativeScroll = 0;
            _targetScroll = 0;
            _scrollStarted = true;
            _pointerType = GaldaZoEventArgs.GetPointerType(originalArgs);
            _firstEventArgs = originalArgs;
            RaiseScrollStarted(originalArgs);
            // In continuous mode the per-frame handler moves the scroll toward the target;
            // Complete removes it, and only when continuous mode is on, which matches this
            // condition.
            if (_continuousScroll) CompositionTarget.Rendering += OnRendering;
        }

        private void OnRendering(object sender, EventArgs e)
        {
            // Each frame covers one tenth of the distance that remains. Example: target 120 and
            // cumulative 0 give deltas of 12, then 10.8, then 9.72, shrinking geometrically.
            double v = (_targetScroll - _cumulativeScroll) / 10;
            _cumulativeScroll += v;
            RaiseScrollDelta(_firstEventArgs, _cumulativeScroll, v);
            // Stops once a step falls below 0.1. The last step is still raised, so the cumulative
            // value ends up close to the target but not exactly on it.
            if (Math.Abs(v) < .1)
            {
                // Completes without original arguments, so ScrollCompleted receives null as its
                // originalArgs when the scroll ends from the frame loop.
                Complete();
            }
        }

        /// <summary>
        /// Completes the scroll.
        /// This method is called automatically when scroll is completed,
        /// but you can be used to explicitly finish the current scroll operation. (e.g., for confirmation)
        /// </summary>
        /// <param name="originalArgs">The original event arguments.</param>
        internal void Complete(RoutedEventArgs originalArgs = null)
        {
            // The guard makes repeated calls harmless, including a call from a handler through
            // C1ScrollDeltaEventArgs.Complete.
            if (_scrollStarted)
            {
                _scrollStarted = false;
                if (_continuousScroll) CompositionTarget.Rendering -= OnRendering;
                RaiseScrollCompleted(originalArgs, _cumulativeScroll);
            }
        }

        #region event handlers

        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // With avoidIfCtrlPressed set, wheel input while Ctrl is held is left alone and is not
            // marked handled, so another handler such as a Ctrl-wheel zoom can use it.
            if (!_avoidIfCtrlPressed || !KeyboardUtil.Ctrl)
            {
                // Further wheel notches during a continuous scroll do not restart it; they only
                // push the target further.
                if (!_scrollStarted)
                {
                    Start(e);
                }
                double scroll = e.Delta;
                if (_continuousScroll)
                {
                    // Adds the raw wheel delta to the target that the frame loop is approaching,
                    // so quick notches accumulate into one smoothed scroll.
                    _targetScroll += scroll;
                }
                else
                {
                    // Without smoothing, each notch is its own complete operation: Started, a
                    // single Delta with the full amount, then Completed.
                    _cumulativeScroll += scroll;
                    RaiseScrollDelta(e, _cumulativeScroll, scroll);
                    Complete(e);
                }
                if (_handleMouseWheel) e.Handled = true;
            }
        }

        #endregion

        #region event invokers

        private void RaiseScrollStarted(RoutedEventArgs originalArgs)
        {
            if (ScrollStarted != null) ScrollStarted(_element, new C1ScrollStartedEventArgs(this, originalArgs, _pointerType));
        }

        private void RaiseScrollDelta(RoutedEventArgs originalArgs, double cumulativeScroll, double deltaScroll)
        {
            if (ScrollDelta != null) ScrollDelta(_element, new C1ScrollDeltaEventArgs(this, originalArgs, _pointerType, deltaScroll, cumulativeScroll));
        }

        private void RaiseScrollCompleted(RoutedEventArgs originalArgs, double cumulativeScroll)
        {
            if (ScrollCompleted != null) ScrollCompleted(_element, new C1ScrollCompletedEventArgs(this, originalArgs, _pointerType, cumulativeScroll));
        }

        #endregion
    }

    /// <summary>
    /// Base class of scroll event object.
    /// </summary>
    public abstract class C1ScrollEventArgs : GaldaZoEventArgs
    {
        internal C1ScrollEventArgs(C1ScrollHelper scrollHelper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType) : base(originalArgs, pointerType)
        {
            ScrollHelper = scrollHelper;
        }

        internal C1ScrollHelper ScrollHelper { get; private set; }
    }

    /// <summary>
    /// Provides event data for event raised when scroll is started.
    /// </summary>
    public class C1ScrollStartedEventArgs : C1ScrollEventArgs
    {
        internal C1ScrollStartedEventArgs(C1ScrollHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType) : base(helper, originalArgs, pointerType)
        {
        }
    }

    /// <summary>
    /// Provides event data for event raised when scroll is changed.
    /// </summary>
    public class C1ScrollDeltaEventArgs : C1ScrollEventArgs
    {
        internal C1ScrollDeltaEventArgs(C1ScrollHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, double deltaScroll, double cumulativeScroll) : base(helper, originalArgs, pointerType)
        {
            DeltaScroll = deltaScroll;
            CumulativeScroll = cumulativeScroll;
        }

        /// <summary>
        /// The delta amount of scroll updated.
        /// </summary>
        public double DeltaScroll { get; private set; }
        /// <summary>
        /// The total amount of scroll from the beginning of the current scroll operation.
        /// </summary>
        public double CumulativeScroll { get; private set; }

        /// <summary>
        /// Completes the scroll operation.
        /// </summary>
        public void Complete()
        {
            // Ends the operation early. Completed is raised with null originalArgs and with the
            // cumulative value reached at this point.
            ScrollHelper.Complete();
        }
    }

    /// <summary>
    /// Provides event data for event raised when scroll is completed.
    /// </summary>
    public class C1ScrollCompletedEventArgs : C1ScrollEventArgs
    {
        internal C1ScrollCompletedEventArgs(C1ScrollHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, double cumulativeScroll) : base(helper, originalArgs, pointerType)
        {
            CumulativeScroll = cumulativeScroll;
        }

        /// <summary>
        /// The total amount of scroll from the beginning of the current scroll operation.
        /// </summary>
        public double CumulativeScroll { get; private set; }
    }
}
