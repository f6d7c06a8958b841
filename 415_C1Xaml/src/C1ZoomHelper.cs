/*
 * Turns an element's manipulation scale changes and mouse-wheel turns into a stream of
 * ZoomStarted, ZoomDelta and ZoomCompleted events, each sent with the element as sender. Start
 * resets the cumulative scale and translation and sets _zoomStarted, every delta multiplies into
 * _cumulativeZoom, and Complete clears the flag and reports the totals, so each started gesture
 * ends with one completion. In continuous mouse-wheel mode the wheel only moves _targetZoom, and a
 * per-frame CompositionTarget.Rendering handler eases _cumulativeZoom toward it until it is close
 * enough to finish. The constructor attaches all handlers, and FinalizeHelper detaches them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.ApplicationModel.Core;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    /// <summary>
    /// Helper class that encapsulates zoom behavior for UIElements.
    /// </summary>
    public class C1ZoomHelper
    {
        #region Fields

        UIElement _element;

        bool _handleMouseWheel = true;
        bool _continuousZoom = true;
        bool _ctrlRequired = true;

        /// <summary>
        /// True between Start and Complete. Every handler checks it so that a gesture is never
        /// started twice or completed twice.
        /// </summary>
        bool _zoomStarted;

        /// <summary>
        /// Recorded at Start from the starting event and stamped on every event args until the next
        /// Start.
        /// </summary>
        C1PointerDeviceType _pointerType;
        /// <summary>
        /// Product of all delta scales since Start, which begins at (1,1). Two wheel steps of 1.414
        /// each give (2,2).
        /// </summary>
        Point _cumulativeZoom;
        /// <summary>
        /// Sum of manipulation translations since the zoom started. Translation that occurs before
        /// the first non-unit scale is not counted.
        /// </summary>
        Point _cumulativeTranslation;
        Point _targetZoom; // for continuous mouse wheel zoom only
        /// <summary>
        /// The args of the event that started the gesture. Rendering-driven deltas have no event of
        /// their own, so they reuse these as their original args.
        /// </summary>
        RoutedEventArgs _firstEventArgs;

        /// <summary>
        /// Time-stamped position samples that GetFinalVelocities reads, newest on top.
        /// </summary>
        Stack<KeyValuePair<DateTime, Point>> _points = new Stack<KeyValuePair<DateTime, Point>>();
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Subscribes to the element immediately. FinalizeHelper must be called to release the
        /// handlers.
        /// </summary>
        public C1ZoomHelper(UIElement element, bool ctrlRequired = true, bool continuousZoom = true, bool handleMouseWheel = true)
        {
            _element = element;
            _handleMouseWheel = handleMouseWheel;
            _continuousZoom = continuousZoom;
            _ctrlRequired = ctrlRequired;

            InitializeZoom();
        }
        #endregion Constructors

        #region Public Events

        /// <summary>
        /// Occurs when the user starts a zoom gesture.
        /// </summary>
        public event EventHandler<C1ZoomStartedEventArgs> ZoomStarted;

        /// <summary>
        /// Occurs as the user continues a zoom gesture.
        /// </summary>
        public event EventHandler<C1ZoomDeltaEventArgs> ZoomDelta;

        /// <summary>
        /// Occurs when the inertia of a zoom gesture finishes.
        /// </summary>
        public event EventHandler<C1ZoomCompletedEventArgs> ZoomCompleted;
        #endregion Public Events

        #region Core

        #region Event Handling

        void InitializeZoom()
        {
            _zoomStarted = false;

            //
            // Mouse Wheel
            //
            _element.PointerWheelChanged += OnPointerWheelChanged;

            //
            // Manipulation
            //
            UpdateManipulationMode();
            _element.ManipulationInertiaStarting += OnManipulationInertiaStarting;
            _element.ManipulationStarted += OnManipulationStarted;
            _element.ManipulationDelta += OnManipulationDelta;
            _element.ManipulationCompleted += OnManipulationCompleted;
        }

        void UpdateManipulationMode()
        {
            // don't disable other manipulations
            ManipulationModes prevMode = _element.ManipulationMode == ManipulationModes.System
              ? ManipulationModes.None
              : _element.ManipulationMode;
            // An element left at System mode gets exactly Scale | ScaleInertia, with System
            // dropped. Other modes keep their flags, so TranslateX | TranslateY becomes TranslateX
            // | TranslateY | Scale | ScaleInertia.
            _element.ManipulationMode = prevMode
              | ManipulationModes.Scale
              | ManipulationModes.ScaleInertia;
        }

        [Obsolete("Use FinalizeHelper method instead")]
        public void FinalizeZoom()
        {
            FinalizeHelper();
        }

        /// <summary>
        /// Unregisters the helper from the element. This method must be called when the 
        /// helper is no longer needed to avoid memory leaks.
        /// </summary>
        public void FinalizeHelper()
        {
            //
            // Mouse Wheel
            //
            _element.PointerWheelChanged -= OnPointerWheelChanged;

            //
            // Manipulation
            //
            _element.ManipulationInertiaStarting -= OnManipulationInertiaStarting;
            _element.ManipulationStarted -= OnManipulationStarted;
            _element.ManipulationDelta -= OnManipulationDelta;
            _element.ManipulationCompleted -= OnManipulationCompleted;
        }
        #endregion Event Handling

        #region Logic

        void Start(RoutedEventArgs originalArgs)
        {
            // Closes any gesture still running, for example a wheel zoom that is still animating.
            // Its ZoomCompleted is raised before the new ZoomStarted.
            if (_zoomStarted)
            {
                Complete(originalArgs);
            }

            _cumulativeZoom = new Point(1, 1);
            _targetZoom = new Point(1, 1);
            _cumulativeTranslation = new Point();
            _zoomStarted = true;

            _pointerType = GaldaZoEventArgs.GetPointerType(originalArgs);

            _firstEventArgs = originalArgs;
            RaiseZoomStarted(originalArgs);

            // send continuous zoom events
            if (_continuousZoom)
            {
                // Only mouse-driven gestures get the per-frame easing. A wheel event started by
                // another pointer type would leave _targetZoom unapplied.
                if (_pointerType == C1PointerDeviceType.Mouse)
                {
                    CompositionTarget.Rendering += OnRendering;
                }
            }
        }

        void OnRendering(object sender, object e)
        {
            // Equals (target/current)^(1/10), so each frame closes a tenth of the remaining ratio
            // on a log scale. With target 2 and current 1, delta is 2^0.1 ≈ 1.072, and current
            // becomes about 1.072.
            double deltaX = Math.Pow(2, Math.Log(_targetZoom.X / _cumulativeZoom.X, 2) / 10);
            double deltaY = Math.Pow(2, Math.Log(_targetZoom.Y / _cumulativeZoom.Y, 2) / 10);
            Point deltaScale = new Point(deltaX, deltaY);
            _cumulativeZoom = new Point(_cumulativeZoom.X * deltaScale.X, _cumulativeZoom.Y * deltaScale.Y);
            RaiseZoomDelta(_firstEventArgs, _cumulativeZoom, deltaScale, _cumulativeTranslation, new Point());

            // complete zoom if we are at destination
            if (Math.Abs(Math.Log(_targetZoom.X / _cumulativeZoom.X, 2)) < .1 &&
                Math.Abs(Math.Log(_targetZoom.Y / _cumulativeZoom.Y, 2)) < .1)
            {
                // A ZoomDelta handler may already have ended the gesture through its args'
                // Complete. In that case the snap delta is skipped, and Complete below does
                // nothing.
                if (_zoomStarted)
                {
                    // The last step jumps exactly onto the target. Target 2 with current 1.9 gives
                    // a final delta of about 1.053, and the reported total becomes exactly 2.
                    deltaScale = new Point(_targetZoom.X / _cumulativeZoom.X, _targetZoom.Y / _cumulativeZoom.Y);
                    _cumulativeZoom = _targetZoom;
                    RaiseZoomDelta(_firstEventArgs, _cumulativeZoom, deltaScale, _cumulativeTranslation, new Point());
                }
                Complete();
            }
        }

        /// <summary>
        /// originalArgs is null when the zoom is ended by the rendering loop or through
        /// C1ZoomDeltaEventArgs.Complete. Subscribers then receive ZoomCompleted args built from
        /// null.
        /// </summary>
        internal void Complete(RoutedEventArgs originalArgs = null)
        {
            if (_zoomStarted)
            {
                _zoomStarted = false;

                if (_continuousZoom)
                {
                    // Runs whenever continuous mode is on, even if Start did not subscribe because
                    // the pointer was not a mouse.
                    CompositionTarget.Rendering -= OnRendering;
                }

                RaiseZoomCompleted(originalArgs, _cumulativeZoom, _cumulativeTranslation);
            }
        }
        #endregion Logic
        #endregion Core

        #region Event Handlers

        #region Manipulation
        /// <summary>
        /// Only ends a zoom that is already in progress. A new manipulation zoom does not start
        /// until its first delta with a scale other than 1.
        /// </summary>
        void OnManipulationStarted(object sender, ManipulationStartedRoutedEventArgs e)
        {
            if (_zoomStarted)
            {
                Complete(e);
            }
        }

        void OnManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
        {
            Point deltaScale = new Point(e.Delta.Scale, e.Delta.Scale);

            if (!_zoomStarted)
            {
                // Pure pans have a scale of exactly 1 and never start a zoom, so dragging alone
                // raises no zoom events.
                if (deltaScale.X != 1 || deltaScale.Y != 1)
                {
                    Start(e);
                }
            }

            if (_zoomStarted)
            {
                // The manipulation reports one uniform scale, so the X and Y components stay
                // equal.
                _cumulativeZoom = new Point(_cumulativeZoom.X * deltaScale.X, _cumulativeZoom.Y * deltaScale.Y);
                var deltaTranslation = e.Delta.Translation;
                _cumulativeTranslation = new Point(_cumulativeTranslation.X + deltaTranslation.X, _cumulativeTranslation.Y + deltaTranslation.Y);
                RaiseZoomDelta(e, _cumulativeZoom, deltaScale, _cumulativeTranslation, deltaTranslation);
            }
        }

        void OnManipulationInertiaStarting(object sender, ManipulationInertiaStartingRoutedEventArgs e)
        {
            RaiseZoomInertiaStarted(e, e.Velocities.Linear);
        }

        void OnManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
        {
            // Manipulation completion arrives after any inertia, so deltas raised during inertia
            // stay inside the same gesture.
            if (_zoomStarted)
            {
                Complete(e);
            }
        }
        #endregion Manipulation

        #region Mouse Wheel
        void OnPointerWheelChanged(object sender, PointerRoutedEventArgs e)
        {
            // Wheel input zooms only when Ctrl is not required or KeyboardUtil.Ctrl is true.
            // Otherwise the event is left untouched for scrolling.
            if (!_ctrlRequired || KeyboardUtil.Ctrl)
            {
                if (!_zoomStarted)
                {
                    Start(e);
                }

                // Each 240 units of wheel delta doubles the zoom. A standard 120-unit notch gives
                // 2^0.5 ≈ 1.414, and -120 gives about 0.707.
                double delta = Math.Pow(2, e.GetCurrentPoint(null).Properties.MouseWheelDelta / 240.0);

                if (_continuousZoom)
                {
                    // Continuous mode only accumulates the destination, so fast wheel turns
                    // compound: two notches make the target 2. OnRendering then eases toward it.
                    _targetZoom = new Point(_targetZoom.X * delta, _targetZoom.Y * delta);
                }
                else
                {
                    // Discrete mode makes every wheel event a complete gesture of its own:
                    // Started, one Delta with zero translation, then Completed.
                    Point deltaScale = new Point(delta, delta);
                    _cumulativeZoom = new Point(_cumulativeZoom.X * deltaScale.X, _cumulativeZoom.Y * deltaScale.Y);
                    var position = e.GetCurrentPoint(null).Position;
                    RaiseZoomDelta(e, _cumulativeZoom, deltaScale, new Point(), new Point());
                    Complete(e);
                }

                if (_handleMouseWheel)
                {
                    // Marked handled only for wheel events that actually zoomed.
                    e.Handled = true;
                }
            }
        }
        #endregion Mouse Wheel

        #endregion Event Handlers

        #region Helpers

        /// <summary>
        /// Computes velocity from the two most recent samples as displacement per second. For
        /// example, 10 px over 50 ms (500,000 ticks) gives 10 × 10,000,000 / 500,000 = 200 px/s. It
        /// returns zero when there are fewer than two samples, when time did not advance, or when
        /// the newest sample is older than 100 ms. The two samples are popped in every case.
        /// </summary>
        Point GetFinalVelocities()
        {
            if (_points.Count >= 2)
            {
                var p2 = _points.Pop();
                var p1 = _points.Pop();
                var t2 = p2.Key;
                var t1 = p1.Key;
                long ticks = (t2 - t1).Ticks;
                if (ticks > 0 && DateTime.Now - t2 < TimeSpan.FromMilliseconds(100))
                {
                    var v2 = p2.Value;
                    var v1 = p1.Value;
                    return new Point((v2.X - v1.X) * TimeSpan.TicksPerSecond / ticks, (v2.Y - v1.Y) * TimeSpan.TicksPerSecond / ticks);
                }
            }
            return new Point();
        }
        #endregion Helpers

        #region Events

        void RaiseZoomStarted(RoutedEventArgs originalArgs)
        {
            if (ZoomStarted != null)
            {
                // The args keep a reference to this helper so that C1ZoomDeltaEventArgs.Complete
                // can end the gesture from inside a handler.
                ZoomStarted(_element, new C1ZoomStartedEventArgs(this, originalArgs, _pointerType));
            }
        }
        void RaiseZoomDelta(RoutedEventArgs originalArgs, Point cumulativeScale, Point deltaScale, Point cumulativeTranslation, Point deltaTranslation)
        {
            if (ZoomDelta != null)
            {
                ZoomDelta(_element, new C1ZoomDeltaEventArgs(this, originalArgs, _pointerType, deltaScale, cumulativeScale, deltaTranslation, cumulativeTranslation));
            }
        }
        void RaiseZoomInertiaStarted(RoutedEventArgs originalArgs, Point velocity)
        {
        }
        void RaiseZoomCompleted(RoutedEventArgs originalArgs, Point cumulativeScale, Point cumulativeTranslation)
        {
            if (ZoomCompleted != null)
            {
                ZoomCompleted(_element, new C1ZoomCompletedEventArgs(this, originalArgs, _pointerType, cumulativeScale, cumulativeTranslation));
            }
        }
        #endregion Events
    }

    /// <summary>
    /// Base EventArgs class used by zoom events.
    /// </summary>
    public abstract class C1ZoomEventArgs : GaldaZoEventArgs
    {
        /// <summary>
        /// Stores the helper that raised the event and passes the pointer type on to the
        /// GaldaZoEventArgs base.
        /// </summary>
        internal C1ZoomEventArgs(C1ZoomHelper zoomHelper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
          : base(originalArgs, pointerType)
        {
            ZoomHelper = zoomHelper;
        }
        internal C1ZoomHelper ZoomHelper { get; private set; }

    }

    public class C1ZoomStartedEventArgs : C1ZoomEventArgs
    {
        internal C1ZoomStartedEventArgs(C1ZoomHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
          : base(helper, originalArgs, pointerType)
        {
        }
    }

    /// <summary>
    /// Event arguments passed to the <see cref="C1ZoomHelper.ZoomDelta"/> event.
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
        /// Gets the scale value since the last ZoomDelta event.
        /// </summary>
        public Point DeltaScale { get; private set; }

        /// <summary>
        /// Gets the cumulative scale value since the start of the gesture.
        /// </summary>
        public Point CumulativeScale { get; private set; }

        /// <summary>
        /// Uniform projection of <see name="DeltaScale"/>, i.e. the maximum of X and Y.
        /// </summary>
        public double UniformDeltaScale
        {
            // Every scale that C1ZoomHelper produces is uniform, so for its events X and Y are
            // equal and this returns either one.
            get { var p = DeltaScale; return Math.Max(p.X, DeltaScale.Y); }
        }

        /// <summary>
        /// Uniform projection of <see name="CumulativeScale"/>, i.e. the maximum of X and Y.
        /// </summary>
        public double UniformCumulativeScale
        {
            get { var p = CumulativeScale; return Math.Max(p.X, CumulativeScale.Y); }
        }

        /// <summary>
        /// Gets the translation value since the last ZoomDelta event.
        /// </summary>
        public Point DeltaTranslation { get; private set; }

        /// <summary>
        /// Gets the cumulative translation value since the start of the gesture.
        /// </summary>
        public Point CumulativeTranslation { get; private set; }

        /// <summary>
        /// Stops the scale operation.
        /// </summary>
        public void Complete()
        {
            // Ends the gesture with null original args. Calling it from a ZoomDelta handler stops
            // any further deltas, including the final snap in the continuous wheel loop.
            ZoomHelper.Complete();
        }
    }

    /// <summary>
    /// Event arguments passed to the <see cref="C1ZoomHelper.ZoomCompleted"/> event.
    /// </summary>
    public class C1ZoomCompletedEventArgs : C1ZoomEventArgs
    {
        internal C1ZoomCompletedEventArgs(C1ZoomHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, Point cumulativeScale, Point cumulativeTranslation)
          : base(helper, originalArgs, pointerType)
        {
            // Scale and translation are the totals at the moment Complete ran, not the target of
            // an unfinished continuous wheel zoom.
            CumulativeScale = cumulativeScale;
            CumulativeTranslation = cumulativeTranslation;
        }

        /// <summary>
        /// Gets the cumulative scale value since the start of the gesture.
        /// </summary>
        public Point CumulativeScale { get; set; }

        /// <summary>
        /// Uniform projection of <see name="CumulativeScale"/>, i.e. the maximum of X and Y.
        /// </summary>
        public double UniformCumulativeScale
        {
            get { var p = CumulativeScale; return Math.Max(p.X, CumulativeScale.Y); }
        }

        /// <summary>
        /// Gets the cumulative translation value since the start of the gesture.
        /// </summary>
        public Point CumulativeTranslation { get; private set; }
    }
}
