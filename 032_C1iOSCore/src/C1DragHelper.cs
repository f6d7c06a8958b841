// Written from its callers: no iOS part declares it. The calendar's paging and the chart's line marker and
// translate behavior make it on a view and listen to its drag events; C1DragEventArgs and its subclasses, which the
// core holds, carry them. It follows C1TapHelper: one pan recogniser on the element, removed by FinalizeHelper.
using System;
using CoreGraphics;
using UIKit;

namespace C1.iOS.Core
{
    /// <summary>
    /// Turns the pan gestures on one view into drag events: DragPreview when a pan begins (a handler may change the
    /// mode or threshold, or cancel), DragStarted once the movement passes the threshold, DragDelta for each move,
    /// then, in inertial mode, DragInertiaStarted and decaying inertial deltas, and DragCompleted at the end.
    /// </summary>
    internal class C1DragHelper
    {
        internal UIView _element;
        private C1DragHelperMode _mode;
        private double _initialThreshold;
        private bool _captureElementOnPointerPressed;
        private UIPanGestureRecognizer _panGestureRecognizer;

        private bool _cancelled, _started, _completed;
        private C1DragHelperMode _currentMode;
        private double _currentThreshold;
        private CGPoint _origin, _cumulative;

        /// <summary>Inertia is simulated in steps of this many milliseconds.</summary>
        private const double INERTIA_STEP = 16;
        private const double DEFAULT_DECELERATION = 0.95;

        public C1DragHelper(UIView element, C1DragHelperMode mode = C1DragHelperMode.TranslateXY, double? initialThreshold = null,
            bool captureElementOnPointerPressed = true, bool handledEventsToo = false, bool useManipulationEvents = false, bool useRightButton = false)
        {
            _element = element;
            _mode = mode;
            _initialThreshold = initialThreshold ?? double.NaN;
            _captureElementOnPointerPressed = captureElementOnPointerPressed;
            _panGestureRecognizer = new UIPanGestureRecognizer(OnPan);
            _panGestureRecognizer.ShouldRecognizeSimultaneously = (a, b) => true;
            _element.AddGestureRecognizer(_panGestureRecognizer);
        }

        public void FinalizeHelper()
        {
            _element.RemoveGestureRecognizer(_panGestureRecognizer);
        }

        public event EventHandler<C1DragPreviewEventArgs> DragPreview;
        public event EventHandler<C1DragStartedEventArgs> DragStarted;
        public event EventHandler<C1DragDeltaEventArgs> DragDelta;
        public event EventHandler<C1DragInertiaStartedEventArgs> DragInertiaStarted;
        public event EventHandler<C1DragCompletedEventArgs> DragCompleted;

        private void OnPan(UIPanGestureRecognizer recognizer)
        {
            var pointerType = GaldaZoEventArgs.GetPointerType(recognizer);
            switch (recognizer.State)
            {
                case UIGestureRecognizerState.Began:
                    _started = _completed = false;
                    _cumulative = new CGPoint();
                    _origin = GaldaZoEventArgs.GetPosition(recognizer, _element);
                    var threshold = double.IsNaN(_initialThreshold) ? GaldaZoEventArgs.GetDefaultThreshold(pointerType) : _initialThreshold;
                    var preview = new C1DragPreviewEventArgs(this, recognizer, pointerType, _mode, _captureElementOnPointerPressed, threshold);
                    DragPreview?.Invoke(_element, preview);
                    _cancelled = preview.Cancel;
                    _currentMode = preview.Mode;
                    _currentThreshold = preview.InitialThreshold;
                    break;
                case UIGestureRecognizerState.Changed:
                    if (_cancelled || _completed)
                        return;
                    var translation = Filter(recognizer.TranslationInView(_element));
                    if (!_started)
                    {
                        if (translation.X * translation.X + translation.Y * translation.Y < _currentThreshold * _currentThreshold)
                            return;
                        _started = true;
                        DragStarted?.Invoke(_element, new C1DragStartedEventArgs(this, recognizer, pointerType, _origin, GetDirection(translation)));
                    }
                    Move(recognizer, pointerType, translation, false, Filter(GaldaZoEventArgs.GetVelocity(recognizer)));
                    break;
                case UIGestureRecognizerState.Ended:
                case UIGestureRecognizerState.Cancelled:
                case UIGestureRecognizerState.Failed:
                    if (_cancelled || _completed || !_started)
                        return;
                    var velocity = Filter(GaldaZoEventArgs.GetVelocity(recognizer));
                    if (recognizer.State == UIGestureRecognizerState.Ended && _currentMode.IsInertial() && (velocity.X != 0 || velocity.Y != 0))
                    {
                        var inertia = new C1DragInertiaStartedEventArgs(this, recognizer, pointerType, velocity, DEFAULT_DECELERATION);
                        DragInertiaStarted?.Invoke(_element, inertia);
                        RunInertia(recognizer, pointerType, velocity, inertia.DesiredDeceleration);
                    }
                    Complete(recognizer);
                    break;
            }
        }

        /// <summary>Keeps only the axes that the current mode translates.</summary>
        private CGPoint Filter(CGPoint p)
        {
            return new CGPoint(_currentMode.TranslateX() ? p.X : 0, _currentMode.TranslateY() ? p.Y : 0);
        }

        private static C1DragDirection GetDirection(CGPoint t)
        {
            var ax = Math.Abs(t.X);
            var ay = Math.Abs(t.Y);
            if (ax == 0 && ay == 0)
                return C1DragDirection.None;
            if (ax > 2 * ay)
                return C1DragDirection.Horizontal;
            if (ay > 2 * ax)
                return C1DragDirection.Vertical;
            return C1DragDirection.Diagonal;
        }

        private void Move(UIPanGestureRecognizer recognizer, C1PointerDeviceType pointerType, CGPoint cumulative, bool isInertial, CGPoint velocity)
        {
            var delta = new CGPoint(cumulative.X - _cumulative.X, cumulative.Y - _cumulative.Y);
            _cumulative = cumulative;
            DragDelta?.Invoke(_element, new C1DragDeltaEventArgs(this, recognizer, pointerType, delta, cumulative, isInertial, velocity));
        }

        /// <summary>
        /// Moves on with the release velocity (points a millisecond), which the deceleration reduces each step,
        /// until it falls under a hundredth of a point a step or a handler completes the drag.
        /// </summary>
        private void RunInertia(UIPanGestureRecognizer recognizer, C1PointerDeviceType pointerType, CGPoint velocity, double deceleration)
        {
            double vx = velocity.X, vy = velocity.Y;
            while (!_completed && Math.Abs(vx * INERTIA_STEP) + Math.Abs(vy * INERTIA_STEP) >= 0.01)
            {
                var next = new CGPoint(_cumulative.X + vx * INERTIA_STEP, _cumulative.Y + vy * INERTIA_STEP);
                Move(recognizer, pointerType, next, true, new CGPoint(vx, vy));
                vx *= deceleration;
                vy *= deceleration;
            }
        }

        /// <summary>
        /// Ends the current drag and raises DragCompleted with its total translation; later moves of the same
        /// gesture are ignored.
        /// </summary>
        public void Complete(UIPanGestureRecognizer originalArgs)
        {
            if (_completed || !_started)
                return;
            _completed = true;
            DragCompleted?.Invoke(_element, new C1DragCompletedEventArgs(this, originalArgs, C1PointerDeviceType.Touch, _cumulative));
        }
    }
}
