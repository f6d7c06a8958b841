/*
 * Turns mouse wheel input on one UI element into a sequence of scroll-started, scroll-delta and
 * scroll-completed events. The constructor subscribes to the element's wheel event, and
 * FinalizeHelper removes that subscription. In continuous mode, each wheel event adds to a target,
 * and a per-frame rendering handler eases the reported total toward it until the step gets tiny.
 * In the other mode, each wheel event becomes its own start, delta and complete sequence. The
 * wheel handler, the rendering handler and Complete share the started flag and the two running
 * totals.
 */
using System;
using Windows.ApplicationModel.Core;
using Windows.UI.Core;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.UWP.Core
{
    internal partial class C1ScrollHelper
    {
        #region Private Members

        /// <summary>
        /// Element whose wheel events are observed; it is also the sender of every event raised
        /// here.
        /// </summary>
        private UIElement _element;
        private bool _scrollStarted;

        private C1PointerDeviceType _pointerType;

        /// <summary>
        /// Total already reported through ScrollDelta in the current gesture.
        /// </summary>
        private double _cumulativeScroll; // mouse wheel
        /// <summary>
        /// Total wheel delta received in continuous mode; the rendering handler moves
        /// _cumulativeScroll toward it.
        /// </summary>
        private double _targetScroll; // target to scroll for damping
        /// <summary>
        /// Args of the wheel event that began the gesture, reused for deltas raised from rendering,
        /// which have no input event of their own.
        /// </summary>
        private RoutedEventArgs _firstEventArgs;

        private bool _handleMouseWheel = true;
        private bool _continuousScroll = true;

        /// <summary>
        /// When true, a wheel event with Ctrl held is ignored completely: no gesture starts and the
        /// event is not marked handled.
        /// </summary>
        private bool _avoidIfCtrlPressed = true;

        #endregion Private Members

        public event EventHandler<C1ScrollStartedEventArgs> ScrollStarted;
        public event EventHandler<C1ScrollDeltaEventArgs> ScrollDelta;
        public event EventHandler<C1ScrollCompletedEventArgs> ScrollCompleted;

        public C1ScrollHelper(UIElement element, bool avoidIfCtrlPressed = true, bool continuousScroll = true, bool handleMouseWheel = true)
        {
            _element = element;
            _handleMouseWheel = handleMouseWheel;
            _continuousScroll = continuousScroll;
            _avoidIfCtrlPressed = avoidIfCtrlPressed;

            InitializeScroll();
        }

        private void InitializeScroll()
        {
            _scrollStarted = false;

            _element.PointerWheelChanged += OnPointerWheelChanged;
        }

        public void FinalizeHelper()
        {
            if (_element != null)
                _element.PointerWheelChanged -= OnPointerWheelChanged;
        }

        [Obsolete("Use FinalizeHelper method instead")]
        public void FinalizeScroll()
        {
            FinalizeHelper();
        }

        private void Start(RoutedEventArgs originalArgs)
        {
            // A gesture still in progress is completed first, so listeners see Completed before
            // the next Started.
            if (_scrollStarted)
            {
                Complete(originalArgs);
            }

            _cumulativeScroll = 0;
            _targetScroll = 0;

            _scrollStarted = true;

            // The pointer type is captured once per gesture and attached to all three kinds of
            // event args.
            _pointerType = GaldaZoEventArgs.GetPointerType(originalArgs);
            _firstEventArgs = originalArgs;
            RaiseScrollStarted(originalArgs);

            if (_continuousScroll)
            {
                CompositionTarget.Rendering += OnRendering;
            }
        }

        private void OnRendering(object sender, object e)
        {
            // Each frame moves a quarter of the remaining distance. For example, with a target of
            // 120 and 0 reported, the steps are 30, 22.5, 16.875 and so on. Once a step falls
            // below 0.1, that step is still raised and then the gesture completes, slightly short
            // of the target.
            var diff = (_targetScroll - _cumulativeScroll) / 4.0;
            _cumulativeScroll += diff;
            RaiseScrollDelta(_firstEventArgs, _cumulativeScroll, diff);
            if (Math.Abs(diff) < 0.1)
            {
                Complete(null);
            }
        }

        internal void Complete(RoutedEventArgs originalArgs = null)
        {
            // The flag makes repeated calls harmless, so Completed is raised only once per
            // gesture. Args are null when completion comes from rendering or from the delta args.
            if (_scrollStarted)
            {
                _scrollStarted = false;
                if (_continuousScroll)
                {
                    CompositionTarget.Rendering -= OnRendering;
                }

                RaiseScrollCompleted(originalArgs, _cumulativeScroll);
            }
        }

        private void OnPointerWheelChanged(object sender, Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
        {
            if (_avoidIfCtrlPressed && KeyboardEx.IsCtrlPressed(null))
            {
                // Do nothing, assuming that the user wants to zoom in/out
                return;
            }

            // In continuous mode, further wheel events during a running gesture only raise the
            // target, which extends the same gesture.
            if (!_scrollStarted)
            {
                Start(e);
            }

            double pointerDelta = e.GetCurrentPoint(null).Properties.MouseWheelDelta;
            if (_continuousScroll)
            {
                _targetScroll += pointerDelta;
            }
            else
            {
                // Without continuous scrolling, the delta is reported at once and the gesture ends
                // on the same event.
                _cumulativeScroll += pointerDelta;
                RaiseScrollDelta(e, _cumulativeScroll, pointerDelta);
                Complete(e);
            }

            if (_handleMouseWheel)
            {
                // Marking the event handled keeps it from bubbling to ancestor elements.
                e.Handled = true;
            }
        }

        private void RaiseScrollStarted(RoutedEventArgs originalArgs)
        {
            if (ScrollStarted != null)
            {
                ScrollStarted(_element, new C1ScrollStartedEventArgs(this, originalArgs, _pointerType));
            }
        }

        private void RaiseScrollDelta(RoutedEventArgs originalArgs, double cumulativeScroll, double deltaScroll)
        {
            if (ScrollDelta != null)
            {
                ScrollDelta(_element, new C1ScrollDeltaEventArgs(this, originalArgs, _pointerType, deltaScroll, cumulativeScroll));
            }
        }

        private void RaiseScrollCompleted(RoutedEventArgs originalArgs, double cumulativeScroll)
        {
            if (ScrollCompleted != null)
            {
                ScrollCompleted(_element, new C1ScrollCompletedEventArgs(this, originalArgs, _pointerType, cumulativeScroll));
            }
        }
    }

    /// <summary>
    /// Base args that carry the helper, so a handler can reach back and end the gesture.
    /// </summary>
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
            : base(helper, originalArgs, pointerType) { }
    }

    internal class C1ScrollDeltaEventArgs : C1ScrollEventArgs
    {
        internal C1ScrollDeltaEventArgs(C1ScrollHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType,
            double deltaScroll, double cumulativeScroll)
            : base(helper, originalArgs, pointerType)
        {
            DeltaScroll = deltaScroll;
            CumulativeScroll = cumulativeScroll;
        }

        public double DeltaScroll { get; private set; }
        public double CumulativeScroll { get; private set; }

        /// <summary>
        /// Lets a ScrollDelta handler end the gesture early. This stops rendering updates and
        /// raises ScrollCompleted with the total reported so far.
        /// </summary>
        public void Complete()
        {
            ScrollHelper.Complete(null);
        }
    }

    internal class C1ScrollCompletedEventArgs : C1ScrollEventArgs
    {
        internal C1ScrollCompletedEventArgs(C1ScrollHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType,
            double cumulativeScroll)
            : base(helper, originalArgs, pointerType)
        {
            CumulativeScroll = cumulativeScroll;
        }

        /// <summary>
        /// Total reported through deltas when the gesture ended.
        /// </summary>
        public double CumulativeScroll { get; private set; }
    }

}
