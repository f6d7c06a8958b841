using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF
{
    /// <summary>
    /// Helper class which raises event when a mouse wheel event or pointer manipulation gesture occurs.
    /// </summary>
    public class C1ZoomHelper
    {
        private UIElement _element;
        private C1PointerDeviceType _pointerType;
        private Point _cumulativeZoom;
        private Point _cumulativeTranslation;
        private Point _targetZoom;
        private RoutedEventArgs _firstEventArgs;
        private bool _zoomStarted = false;
        private bool _handleMouseWheel = true;
        private bool _continuousZoom = true;
        private bool _ctrlRequired = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ZoomHelper"/> class.
        /// </summary>
        /// <param name="element">The UIElement to support.</param>
        /// <param name="ctrlRequired">The value indicating whether ctrl is required.</param>
        /// <param name="handleMouseWheel">The value indicating whether should handle the mouse wheel event.</param>
        /// <param name="continuousZoom">The value indicating whether it's a continuous zoom.</param>
        public C1ZoomHelper(UIElement element, bool ctrlRequired = true, bool continuousZoom = true, bool handleMouseWheel = true)
        {
            _element = element;
            _handleMouseWheel = handleMouseWheel;
            _continuousZoom = continuousZoom;
            _ctrlRequired = ctrlRequired;
            InitializeZoom();
        }

        /// <summary>
        /// Occurs when the zoom operation is started.
        /// </summary>
        public event EventHandler<C1ZoomStartedEventArgs> ZoomStarted;

        /// <summary>
        /// Occurs when the zoom operation is updated.
        /// </summary>
        public event EventHandler<C1ZoomDeltaEventArgs> ZoomDelta;

        /// <summary>
        /// Occurs when the zoom operation is ended.
        /// </summary>
        public event EventHandler<C1ZoomCompletedEventArgs> ZoomCompleted;

        private void InitializeZoom()
        {
            _zoomStarted = false;
            _element.MouseWheel += OnMouseWheel;
            // Required so the element receives the manipulation events hooked below; this also
            // enables manipulation for any other handler on the element.
            _element.IsManipulationEnabled = true;
            _element.ManipulationInertiaStarting += OnManipulationInertiaStarting;
            _element.ManipulationStarted += OnManipulationStarted;
            _element.ManipulationDelta += OnManipulationDelta;
            _element.ManipulationCompleted += OnManipulationCompleted;
        }

        [Obsolete("Use FinalizeHelper method instead")]
        public void FinalizeZoom()
        {
            FinalizeHelper();
        }

        /// <summary>
        /// Releases the resoures those were used, when element is unloaded.
        /// </summary>
        public void FinalizeHelper()
        {
            _element.MouseWheel -= OnMouseWheel;
            _element.ManipulationInertiaStarting -= OnManipulationInertiaStarting;
            _element.ManipulationStarted -= OnManipulationStarted;
            _element.ManipulationDelta -= OnManipulationDelta;
            _element.ManipulationCompleted -= OnManipulationCompleted;
        }

        private void Start(RoutedEventArgs originalArgs)
        {
            if (_zoomStarted) Complete(originalArgs);
            // Scale is multiplicative, so the totals start at 1 and the translation starts at 0.
            _cumulativeZoom = new Point(1, 1);
            _targetZoom = new Point(1, 1);
            _cumulativeTranslation = new Point();
            _zoomStarted = true;
            _pointerType = GaldaZoEventArgs.GetPointerType(originalArgs);
            _firstEventArgs = originalArgs;
            RaiseZoomStarted(originalArgs);
            // Frame smoothing is used only for mouse-wheel zoom. Touch manipulation reports its
            // own deltas and ends through ManipulationCompleted.
            if (_continuousZoom && _pointerType == C1PointerDeviceType.Mouse)
                CompositionTarget.Rendering += OnRendering;
        }

        private void OnRendering(object sender, EventArgs e)
        {
            // Each frame covers one tenth of the remaining log2 ratio. Example: target 2 and
            // current 1 give a step of 2^(1/10), about 1.072.
            double x = Math.Pow(2, Math.Log(_targetZoom.X / _cumulativeZoom.X, 2) / 10);
            double y = Math.Pow(2, Math.Log(_targetZoom.Y / _cumulativeZoom.Y, 2) / 10);
            var scale = new Point(x, y);
            _cumulativeZoom = new Point(_cumulativeZoom.X * scale.X, _cumulativeZoom.Y * scale.Y);
            RaiseZoomDelta(_firstEventArgs, _cumulativeZoom, scale, _cumulativeTranslation, new Point());
            // The loop ends when both axes are within 0.1 in log2, about 7 percent, of the target,
            // with a last step onto the target itself.
            if (Math.Abs(Math.Log(_targetZoom.X / _cumulativeZoom.X, 2)) < .1
                && Math.Abs(Math.Log(_targetZoom.Y / _cumulativeZoom.Y, 2)) < .1)
            {
                scale = new Point(_targetZoom.X / _cumulativeZoom.X, _targetZoom.Y / _cumulativeZoom.Y);
                _cumulativeZoom = _targetZoom;
                RaiseZoomDelta(_firstEventArgs, _cumulativeZoom, scale, _cumulativeTranslation, new Point());
                // Completes without original arguments, so ZoomCompleted receives null as its
                // originalArgs here.
                Complete();
            }
        }

        /// <summary>
        /// Completes the zoom event.
        /// This is called automatically when the zoom is completed,
        /// but you can use this to explicitly finish the current zoom event. (e.g., for confirmation)
        /// </summary>
        /// <param name="originalArgs">The original event arguments.</param>
        internal void Complete(RoutedEventArgs originalArgs = null)
        {
            if (_zoomStarted)
            {
                _zoomStarted = false;
                // Unsubscribes even for touch zooms that never subscribed; removing a handler that
                // was never added has no effect.
                if (_continuousZoom)
                    CompositionTarget.Rendering -= OnRendering;
                RaiseZoomCompleted(originalArgs, _cumulativeZoom, _cumulativeTranslation);
            }
        }

        #region event handlers

        private void OnManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            // A new manipulation finishes any wheel zoom that is still running, so the two kinds
            // of zoom are not mixed in one operation.
            if (_zoomStarted) Complete(e);
        }

        private void OnManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            var scale = new Point(e.DeltaManipulation.Scale.X, e.DeltaManipulation.Scale.Y);
            // Pure panning, where the scale is exactly 1, does not start a zoom; translation is
            // counted only after a scale change starts one.
            if (!_zoomStarted && (scale.X != 1 || scale.Y != 1))
            {
                Start(e);
            }
            if (_zoomStarted)
            {
                _cumulativeZoom = new Point(_cumulativeZoom.X * scale.X, _cumulativeZoom.Y * scale.Y);
                var translation = new Point(e.DeltaManipulation.Translation.X, e.DeltaManipulation.Translation.Y);
                _cumulativeTranslation = new Point(_cumulativeTranslation.X + translation.X, _cumulativeTranslation.Y + translation.Y);
                RaiseZoomDelta(e, _cumulativeZoom, scale, _cumulativeTranslation, translation);
            }
        }

        private void OnManipulationInertiaStarting(object sender, ManipulationInertiaStartingEventArgs e)
        {
            RaiseZoomInertiaStarted(e, new Point(e.InitialVelocities.LinearVelocity.X, e.InitialVelocities.LinearVelocity.Y));
        }

        private void OnManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            if (_zoomStarted)
            {
                Complete(e);
            }
        }

        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!_ctrlRequired || KeyboardUtil.Ctrl)
            {
                if (!_zoomStarted)
                {
                    Start(e);
                }
                // 240 wheel units double the zoom. Example: a standard notch of 120 gives a factor
                // of about 1.414, and -120 gives about 0.707.
                var s = Math.Pow(2, e.Delta / 240.0);
                if (_continuousZoom)
                {
                    // The target is multiplied, not added to, so wheel notches in opposite
                    // directions cancel each other exactly.
                    _targetZoom = new Point(_targetZoom.X * s, _targetZoom.Y * s);
                }
                else
                {
                    var scale = new Point(s, s);
                    _cumulativeZoom = new Point(_cumulativeZoom.X * scale.X, _cumulativeZoom.Y * scale.Y);
                    RaiseZoomDelta(e, _cumulativeZoom, scale, new Point(), new Point());
                    Complete(e);
                }
                if (_handleMouseWheel) e.Handled = true;
            }
        }

        #endregion

        #region event invokers

        private void RaiseZoomStarted(RoutedEventArgs originalArgs)
        {
            if (ZoomStarted != null) ZoomStarted(_element, new C1ZoomStartedEventArgs(this, originalArgs, _pointerType));
        }

        private void RaiseZoomDelta(RoutedEventArgs originalArgs, Point cumulativeScale, Point deltaScale, Point cumulativeTranslation, Point deltaTranslation)
        {
            if (ZoomDelta != null) ZoomDelta(_element, new C1ZoomDeltaEventArgs(this, originalArgs, _pointerType, deltaScale, cumulativeScale, deltaTranslation, cumulativeTranslation));
        }

        private void RaiseZoomInertiaStarted(RoutedEventArgs originalArgs, Point velocity)
        {
        }

        private void RaiseZoomCompleted(RoutedEventArgs originalArgs, Point cumulativeScale, Point cumulativeTranslation)
        {
            if (ZoomCompleted != null) ZoomCompleted(_element, new C1ZoomCompletedEventArgs(this, originalArgs, _pointerType, cumulativeScale, cumulativeTranslation));
        }

        #endregion
    }

    /// <summary>
    /// Base class of zoom event object.
    /// </summary>
    public abstract class C1ZoomEventArgs : GaldaZoEventArgs
    {
        internal C1ZoomEventArgs(C1ZoomHelper zoomHelper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType) : base(originalArgs, pointerType)
        {
            ZoomHelper = zoomHelper;
        }

        internal C1ZoomHelper ZoomHelper { get; private set; }
    }

    /// <summary>
    /// Provides event data for event raised when zoom is started.
    /// </summary>
    public class C1ZoomStartedEventArgs : C1ZoomEventArgs
    {
        internal C1ZoomStartedEventArgs(C1ZoomHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType) : base(helper, originalArgs, pointerType)
        {
        }
    }

    /// <summary>
    /// Provides event data for event raised when zoom is updated.
    /// </summary>
    public class C1ZoomDeltaEventArgs : C1ZoomEventArgs
    {
        internal C1ZoomDeltaEventArgs(C1ZoomHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, Point deltaScale, Point cumulativeScale, Point deltaTranslation, Point cumulativeTranslation)
            : base(helper, originalArgs, pointerType)
        {
            DeltaScale = deltaScale;
            CumulativeScale = cumulativeScale;
            DeltaTranslation = deltaTranslation;
            CumulativeTranslation = cumulativeTranslation;
        }

        /// <summary>
        /// The delta amount of scale updated.
        /// </summary>
        public Point DeltaScale { get; private set; }
        /// <summary>
        /// The total amount of scale from the beginning of the current zoom operation.
        /// </summary>
        public Point CumulativeScale { get; private set; }
        /// <summary>
        /// The delta amount of uniform scale updated.
        /// </summary>
        public double UniformDeltaScale { get { return Math.Max(DeltaScale.X, DeltaScale.Y); } }
        /// <summary>
        /// The total amount of uniform scale from the beginning of the current zoom operation.
        /// </summary>
        public double UniformCumulativeScale { get { return Math.Max(CumulativeScale.X, CumulativeScale.Y); } }
        /// <summary>
        /// The delta amount of translation updated.
        /// </summary>
        public Point DeltaTranslation { get; private set; }
        /// <summary>
        /// The total amount of translation from the beginning of the current zoom operation.
        /// </summary>
        public Point CumulativeTranslation { get; private set; }

        /// <summary>
        /// Completes the zoom operation.
        /// This is called automatically when the zoom is completed,
        /// but you can use this to explicitly finish the current zoom event. (e.g., for confirmation)
        /// </summary>
        public void Complete()
        {
            // Ends the operation early. Completed carries null originalArgs and the scale and
            // translation accumulated so far.
            ZoomHelper.Complete();
        }
    }

    /// <summary>
    /// Provides event data for event raised when zoom is finished.
    /// </summary>
    public class C1ZoomCompletedEventArgs : C1ZoomEventArgs
    {
        internal C1ZoomCompletedEventArgs(C1ZoomHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, Point cumulativeScale, Point cumulativeTranslation)
            : base(helper, originalArgs, pointerType)
        {
            CumulativeScale = cumulativeScale;
            CumulativeTranslation = cumulativeTranslation;
        }

        /// <summary>
        /// The total amount of scale from the beginning of the zoom operation.
        /// </summary>
        public Point CumulativeScale { get; set; }
        /// <summary>
        /// The total amount of uniform scale from the beginning of the zoom operation.
        /// </summary>
        public double UniformCumulativeScale { get { return Math.Max(CumulativeScale.X, CumulativeScale.Y); } }
        /// <summary>
        /// The total amount of translation from the beginning of the zoom operation.
        /// </summary>
        public Point CumulativeTranslation { get; private set; }
    }
}
