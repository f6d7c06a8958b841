// Ported to UWP from C1.WPF.Core's copy (507_C1WPFCore/src/C1DragHelper.cs, written from its callers): no UWP part
// holds this class. Pointer events stand for the mouse events; with manipulation events (touch) the element's own
// translation manipulation is followed instead. Only the members UWP callers use are kept. C1.UWP (392_C1Xaml, where
// UWP is defined) compiles it too, in its own namespace C1.Xaml.
using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;

#if UWP
namespace C1.Xaml
#else
namespace C1.UWP.Core
#endif
{
    /// <summary>
    /// Turns a pressed pointer moved over one element into drag events: DragPreview when the pointer is
    /// pressed (the handler may cancel the drag or change its mode), DragStarted once the pointer has moved
    /// past the threshold, DragDelta for each move and DragCompleted when it is released.
    /// </summary>
    public class C1DragHelper
    {
        internal UIElement _element;
        private C1DragHelperMode _mode;
        private readonly double? _initialThreshold;
        private readonly bool _captureElementOnPointerPressed;
        private readonly bool _useManipulationEvents;
        private readonly bool _markHandled;
        private readonly ManipulationModes _oldManipulationMode;

        private bool _pressed, _dragging;
        private Pointer _captured;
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
        /// <param name="captureElementOnPointerPressed">Whether the element captures the pointer when pressed.</param>
        /// <param name="handledEventsToo">Whether input already handled by another element is followed.</param>
        /// <param name="useManipulationEvents">Whether the element's translation manipulation is followed instead of
        /// its pointer events.</param>
        /// <param name="markHandled">Whether the input events of a started drag are marked handled.</param>
        public C1DragHelper(UIElement element, C1DragHelperMode mode = C1DragHelperMode.TranslateXY, double? initialThreshold = null,
            bool captureElementOnPointerPressed = true, bool handledEventsToo = false, bool useManipulationEvents = false, bool markHandled = false)
        {
            _element = element ?? throw new ArgumentNullException(nameof(element));
            _mode = mode;
            _initialThreshold = initialThreshold;
            _captureElementOnPointerPressed = captureElementOnPointerPressed;
            _useManipulationEvents = useManipulationEvents;
            _markHandled = markHandled;
            _element.AddHandler(UIElement.PointerPressedEvent, new PointerEventHandler(OnPointerPressed), handledEventsToo);
            if (useManipulationEvents)
            {
                _oldManipulationMode = _element.ManipulationMode;
                _element.ManipulationMode = ToManipulationModes(mode);
                _element.AddHandler(UIElement.ManipulationStartedEvent, new ManipulationStartedEventHandler(OnManipulationStarted), handledEventsToo);
                _element.AddHandler(UIElement.ManipulationDeltaEvent, new ManipulationDeltaEventHandler(OnManipulationDelta), handledEventsToo);
                _element.AddHandler(UIElement.ManipulationCompletedEvent, new ManipulationCompletedEventHandler(OnManipulationCompleted), handledEventsToo);
            }
            else
            {
                _element.AddHandler(UIElement.PointerMovedEvent, new PointerEventHandler(OnPointerMoved), handledEventsToo);
                _element.AddHandler(UIElement.PointerReleasedEvent, new PointerEventHandler(OnPointerReleased), handledEventsToo);
                _element.AddHandler(UIElement.PointerCanceledEvent, new PointerEventHandler(OnPointerReleased), handledEventsToo);
                _element.PointerCaptureLost += OnPointerCaptureLost;
            }
        }

        /// <summary>Occurs when the pointer is pressed, before a drag starts; the drag may be cancelled.</summary>
        public event EventHandler<C1DragPreviewEventArgs> DragPreview;

        /// <summary>Occurs when the pointer is pressed, after DragPreview, with the same data.</summary>
        public event EventHandler<C1DragStartingEventArgs> DragStarting;

        /// <summary>Occurs when the pointer has moved past the threshold.</summary>
        public event EventHandler<C1DragStartedEventArgs> DragStarted;

        /// <summary>Occurs for each move of a started drag.</summary>
        public event EventHandler<C1DragDeltaEventArgs> DragDelta;

        /// <summary>Occurs when a started drag ends.</summary>
        public event EventHandler<C1DragCompletedEventArgs> DragCompleted;

        /// <summary>
        /// Detaches the helper from its element; it cannot be used again.
        /// </summary>
        public void FinalizeHelper()
        {
            if (_element == null)
                return;
            Complete(null);
            _element.RemoveHandler(UIElement.PointerPressedEvent, new PointerEventHandler(OnPointerPressed));
            if (_useManipulationEvents)
            {
                _element.RemoveHandler(UIElement.ManipulationStartedEvent, new ManipulationStartedEventHandler(OnManipulationStarted));
                _element.RemoveHandler(UIElement.ManipulationDeltaEvent, new ManipulationDeltaEventHandler(OnManipulationDelta));
                _element.RemoveHandler(UIElement.ManipulationCompletedEvent, new ManipulationCompletedEventHandler(OnManipulationCompleted));
                _element.ManipulationMode = _oldManipulationMode;
            }
            else
            {
                _element.RemoveHandler(UIElement.PointerMovedEvent, new PointerEventHandler(OnPointerMoved));
                _element.RemoveHandler(UIElement.PointerReleasedEvent, new PointerEventHandler(OnPointerReleased));
                _element.RemoveHandler(UIElement.PointerCanceledEvent, new PointerEventHandler(OnPointerReleased));
                _element.PointerCaptureLost -= OnPointerCaptureLost;
            }
            _element = null;
        }

        private static ManipulationModes ToManipulationModes(C1DragHelperMode mode)
        {
            var result = ManipulationModes.None;
            if ((mode & C1DragHelperMode.TranslateX) != 0)
                result |= ManipulationModes.TranslateX;
            if ((mode & C1DragHelperMode.TranslateY) != 0)
                result |= ManipulationModes.TranslateY;
            if ((mode & C1DragHelperMode.TranslateRailX) != 0)
                result |= ManipulationModes.TranslateRailsX;
            if ((mode & C1DragHelperMode.TranslateRailY) != 0)
                result |= ManipulationModes.TranslateRailsY;
            if ((mode & C1DragHelperMode.Inertia) != 0)
                result |= ManipulationModes.TranslateInertia;
            return result;
        }

        private void OnPointerPressed(object sender, PointerRoutedEventArgs e)
        {
            var pointerType = GaldaZoEventArgs.ToC1(e.Pointer.PointerDeviceType);
            var preview = new C1DragStartingEventArgs(this, e, pointerType, _mode, _captureElementOnPointerPressed,
                _initialThreshold ?? GaldaZoEventArgs.GetDefaultThreshold(pointerType));
            DragPreview?.Invoke(this, preview);
            DragStarting?.Invoke(this, preview);
            if (preview.Cancel)
                return;
            _mode = preview.Mode;
            _threshold = preview.InitialThreshold;
            _pointerType = pointerType;
            _pressed = true;
            _dragging = false;
            _origin = _last = e.GetCurrentPoint(_element).Position;
            _lastTime = DateTime.Now;
            _cumulative = new Point();
            if (preview.CaptureElementOnPointerPressed && !_useManipulationEvents && _element.CapturePointer(e.Pointer))
                _captured = e.Pointer;
        }

        private void OnPointerMoved(object sender, PointerRoutedEventArgs e)
        {
            if (!_pressed)
                return;
            var position = e.GetCurrentPoint(_element).Position;
            if (!_dragging)
            {
                double dx = position.X - _origin.X, dy = position.Y - _origin.Y;
                if (Math.Abs(dx) < _threshold && Math.Abs(dy) < _threshold)
                    return;
                Start(e, dx, dy);
                if (_captured == null && _element.CapturePointer(e.Pointer))
                    _captured = e.Pointer;
                _last = _origin;
            }
            var delta = Translate(position.X - _last.X, position.Y - _last.Y);
            _cumulative = new Point(_cumulative.X + delta.X, _cumulative.Y + delta.Y);
            var now = DateTime.Now;
            var ms = Math.Max(1, (now - _lastTime).TotalMilliseconds);
            var velocities = (_mode & C1DragHelperMode.Inertia) != 0 ? new Point(delta.X / ms, delta.Y / ms) : new Point();
            _last = position;
            _lastTime = now;
            if (_markHandled)
                e.Handled = true;
            DragDelta?.Invoke(this, new C1DragDeltaEventArgs(this, e, _pointerType, delta, _cumulative, false, velocities));
        }

        private void Start(RoutedEventArgs e, double dx, double dy)
        {
            _direction = Math.Abs(dx) > 2 * Math.Abs(dy) ? C1DragDirection.Horizontal
                : Math.Abs(dy) > 2 * Math.Abs(dx) ? C1DragDirection.Vertical : C1DragDirection.Diagonal;
            _dragging = true;
            DragStarted?.Invoke(this, new C1DragStartedEventArgs(this, e, _pointerType, _origin, _direction));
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

        private void OnPointerReleased(object sender, PointerRoutedEventArgs e)
        {
            if (!_pressed)
                return;
            if (_dragging && _markHandled)
                e.Handled = true;
            Complete(e);
        }

        private void OnPointerCaptureLost(object sender, PointerRoutedEventArgs e)
        {
            _captured = null;
            if (_pressed)
                Complete(e);
        }

        private void OnManipulationStarted(object sender, ManipulationStartedRoutedEventArgs e)
        {
            if (!_pressed)
                return;
            _pointerType = GaldaZoEventArgs.ToC1(e.PointerDeviceType);
            Start(e, e.Cumulative.Translation.X, e.Cumulative.Translation.Y);
            if (_markHandled)
                e.Handled = true;
        }

        private void OnManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
        {
            if (!_dragging)
                return;
            var delta = Translate(e.Delta.Translation.X, e.Delta.Translation.Y);
            _cumulative = new Point(_cumulative.X + delta.X, _cumulative.Y + delta.Y);
            if (_markHandled)
                e.Handled = true;
            DragDelta?.Invoke(this, new C1DragDeltaEventArgs(this, e, _pointerType, delta, _cumulative, e.IsInertial, e.Velocities.Linear));
        }

        private void OnManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
        {
            if (_dragging && _markHandled)
                e.Handled = true;
            Complete(e);
        }

        /// <summary>
        /// Ends the current drag from code (the FlexGrid does when a header drag is dropped or cancelled), raising
        /// DragCompleted if it had started.
        /// </summary>
        public void Complete()
        {
            Complete(null);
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
            if (_captured != null)
            {
                var pointer = _captured;
                _captured = null;
                _element.ReleasePointerCapture(pointer);
            }
            if (dragging)
                DragCompleted?.Invoke(this, new C1DragCompletedEventArgs(this, originalArgs, _pointerType, _cumulative));
        }
    }
}
