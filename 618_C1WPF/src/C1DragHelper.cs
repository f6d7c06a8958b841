// Joined into C1.WPF from C1.WPF.Core's copy (507_C1WPFCore/src/C1DragHelper.cs): no C1.WPF part holds it. Its
// element is a UIElement, as C1.WPF's callers pass it.
using System;
using System.Windows;
using System.Windows.Input;

namespace C1.WPF
{
    /// <summary>
    /// Turns a pressed pointer moved over one element into drag events: DragPreview when the pointer is
    /// pressed (the handler may cancel the drag or change its mode), DragStarted once the pointer has moved
    /// past the threshold, DragDelta for each move and DragCompleted when it is released.
    /// </summary>
    /// <remarks>
    /// No part holds this class; it is written from its callers (C1ScrollViewer, ScrollViewerTouchBehavior)
    /// and the event data joined from the UWP core (C1DragEventArgs). With an Inertia mode the last move's
    /// velocity is reported in DragDelta; no inertial movement follows the release.
    /// </remarks>
    public class C1DragHelper
    {
        internal UIElement _element;
        private C1DragHelperMode _mode;
        private readonly double? _initialThreshold;
        private readonly bool _captureElementOnPointerPressed;
        private readonly bool _handledEventsToo;

        private bool _pressed, _dragging, _captured;
        private C1PointerDeviceType _pointerType;
        private double _threshold;
        private Point _origin, _last, _cumulative;
        private DateTime _lastTime;
        private C1DragDirection _direction;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DragHelper"/> class on an element.
        /// </summary>
        /// <param name="element">The element whose pointer input is followed.</param>
        /// <param name="mode">The directions a drag translates in, and whether it reports inertia.</param>
        /// <param name="initialThreshold">The distance the pointer moves before a drag starts; null takes the
        /// pointer's own threshold.</param>
        /// <param name="captureElementOnPointerPressed">Whether the element captures the mouse when pressed.</param>
        /// <param name="handledEventsToo">Whether input already handled by another element is followed.</param>
        /// <param name="useRightButton">Whether the right button drags instead of the left.</param>
        /// <param name="markHandled">Whether the input events of a started drag are marked handled.</param>
        /// <param name="ignoreMouse">Whether mouse input is ignored (touch and pen only).</param>
        public C1DragHelper(UIElement element, C1DragHelperMode mode = C1DragHelperMode.TranslateXY, double? initialThreshold = null,
            bool captureElementOnPointerPressed = true, bool handledEventsToo = false, bool useRightButton = false, bool markHandled = false, bool ignoreMouse = false)
        {
            _element = element ?? throw new ArgumentNullException(nameof(element));
            _mode = mode;
            _initialThreshold = initialThreshold;
            _captureElementOnPointerPressed = captureElementOnPointerPressed;
            _handledEventsToo = handledEventsToo;
            UseRightButton = useRightButton;
            MarkHandled = markHandled;
            IgnoreMouse = ignoreMouse;
            _element.AddHandler(useRightButton ? UIElement.MouseRightButtonDownEvent : UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnPointerPressed), handledEventsToo);
            _element.AddHandler(UIElement.MouseMoveEvent, new MouseEventHandler(OnPointerMoved), handledEventsToo);
            _element.AddHandler(useRightButton ? UIElement.MouseRightButtonUpEvent : UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnPointerReleased), handledEventsToo);
            _element.LostMouseCapture += OnLostMouseCapture;
        }

        private bool UseRightButton { get; }
        private bool MarkHandled { get; }
        private bool IgnoreMouse { get; }

        /// <summary>Occurs when the pointer is pressed, before a drag starts; the drag may be cancelled.</summary>
        public event EventHandler<C1DragPreviewEventArgs> DragPreview;

        /// <summary>Occurs when the pointer has moved past the threshold.</summary>
        public event EventHandler<C1DragStartedEventArgs> DragStarted;

        /// <summary>Occurs for each move of a started drag.</summary>
        public event EventHandler<C1DragDeltaEventArgs> DragDelta;

        /// <summary>Occurs when a started drag ends.</summary>
        public event EventHandler<C1DragCompletedEventArgs> DragCompleted;

        /// <summary>Not raised: no inertial movement follows the release.</summary>
        public event EventHandler<C1DragInertiaStartedEventArgs> InertiaStarted;

        /// <summary>
        /// Detaches the helper from its element; it cannot be used again.
        /// </summary>
        public void FinalizeHelper()
        {
            if (_element == null)
                return;
            Complete(null);
            _element.RemoveHandler(UseRightButton ? UIElement.MouseRightButtonDownEvent : UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnPointerPressed));
            _element.RemoveHandler(UIElement.MouseMoveEvent, new MouseEventHandler(OnPointerMoved));
            _element.RemoveHandler(UseRightButton ? UIElement.MouseRightButtonUpEvent : UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnPointerReleased));
            _element.LostMouseCapture -= OnLostMouseCapture;
            _element = null;
        }

        private static C1PointerDeviceType GetPointerType(MouseEventArgs e)
        {
            if (e.StylusDevice == null)
                return C1PointerDeviceType.Mouse;
            return e.StylusDevice.TabletDevice != null && e.StylusDevice.TabletDevice.Type == TabletDeviceType.Stylus ? C1PointerDeviceType.Pen : C1PointerDeviceType.Touch;
        }

        private void OnPointerPressed(object sender, MouseButtonEventArgs e)
        {
            var pointerType = GetPointerType(e);
            if (IgnoreMouse && pointerType == C1PointerDeviceType.Mouse)
                return;
            var preview = new C1DragPreviewEventArgs(this, e, pointerType, _mode, _captureElementOnPointerPressed,
                _initialThreshold ?? (pointerType == C1PointerDeviceType.Touch ? 12 : pointerType == C1PointerDeviceType.Pen ? 6 : 3));
            DragPreview?.Invoke(this, preview);
            if (preview.Cancel)
                return;
            _mode = preview.Mode;
            _threshold = preview.InitialThreshold;
            _pointerType = pointerType;
            _pressed = true;
            _dragging = false;
            _origin = _last = e.GetPosition(_element);
            _lastTime = DateTime.Now;
            _cumulative = new Point();
            if (preview.CaptureElementOnPointerPressed)
                _captured = _element.CaptureMouse();
        }

        private void OnPointerMoved(object sender, MouseEventArgs e)
        {
            if (!_pressed)
                return;
            var position = e.GetPosition(_element);
            if (!_dragging)
            {
                double dx = position.X - _origin.X, dy = position.Y - _origin.Y;
                if (Math.Abs(dx) < _threshold && Math.Abs(dy) < _threshold)
                    return;
                _direction = Math.Abs(dx) > 2 * Math.Abs(dy) ? C1DragDirection.Horizontal
                    : Math.Abs(dy) > 2 * Math.Abs(dx) ? C1DragDirection.Vertical : C1DragDirection.Diagonal;
                _dragging = true;
                if (!_captured)
                    _captured = _element.CaptureMouse();
                DragStarted?.Invoke(this, new C1DragStartedEventArgs(this, e, _pointerType, _origin, _direction));
                _last = _origin;
            }
            var delta = Translate(position.X - _last.X, position.Y - _last.Y);
            _cumulative = new Point(_cumulative.X + delta.X, _cumulative.Y + delta.Y);
            var now = DateTime.Now;
            var ms = Math.Max(1, (now - _lastTime).TotalMilliseconds);
            var velocities = (_mode & C1DragHelperMode.Inertia) != 0 ? new Point(delta.X / ms, delta.Y / ms) : new Point();
            _last = position;
            _lastTime = now;
            if (MarkHandled)
                e.Handled = true;
            DragDelta?.Invoke(this, new C1DragDeltaEventArgs(this, e, _pointerType, delta, _cumulative, false, velocities));
        }

        /// <summary>
        /// Keeps of a move only the directions the mode allows; a rail mode keeps the drag on the axis it
        /// started along.
        /// </summary>
        private Point Translate(double dx, double dy)
        {
            bool x = (_mode & C1DragHelperMode.TranslateX) != 0, y = (_mode & C1DragHelperMode.TranslateY) != 0;
            if (x && y)
            {
                if (_direction == C1DragDirection.Horizontal && (_mode & C1DragHelperMode.TranslateRailX) != 0)
                    y = false;
                else if (_direction == C1DragDirection.Vertical && (_mode & C1DragHelperMode.TranslateRailY) != 0)
                    x = false;
            }
            return new Point(x ? dx : 0, y ? dy : 0);
        }

        private void OnPointerReleased(object sender, MouseButtonEventArgs e)
        {
            if (!_pressed)
                return;
            if (_dragging && MarkHandled)
                e.Handled = true;
            Complete(e);
        }

        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            _captured = false;
            if (_pressed)
                Complete(e);
        }

        /// <summary>
        /// Ends the current drag, raising DragCompleted if it had started.
        /// </summary>
        internal void Complete(RoutedEventArgs originalArgs)
        {
            if (!_pressed)
                return;
            bool dragging = _dragging;
            _pressed = _dragging = false;
            if (_captured)
            {
                _captured = false;
                _element.ReleaseMouseCapture();
            }
            if (dragging)
                DragCompleted?.Invoke(this, new C1DragCompletedEventArgs(this, originalArgs, _pointerType, _cumulative));
        }
    }
}
