// Joined from the WPF core's GaldaZoEventArgs (507_C1WPFCore), as 039_C1UWPCore's copy: the pointer event wrapper and
// its static readers on the UWP routed event args, with the constructors that this assembly's tap and zoom helpers call.
using Windows.Devices.Input;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;

namespace C1.Xaml
{
    /// <summary>
    /// Provides information about the pen, mouse, or touch device related event.
    /// </summary>
    public class GaldaZoEventArgs : System.EventArgs
    {
        // Movement thresholds in device-independent units, larger for less precise devices.
        private const double MOUSE_THRESHOLD = 3;
        private const double PEN_THRESHOLD = 6;
        private const double TOUCH_THRESHOLD = 12;

        public GaldaZoEventArgs(RoutedEventArgs originalArgs)
            : this(originalArgs, GetPointerType(originalArgs))
        {
        }

        public GaldaZoEventArgs(RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
        {
            OriginalEventArgs = originalArgs;
            PointerDeviceType = pointerType;
        }

        /// <summary>
        /// Gets the original event args
        /// </summary>
        public RoutedEventArgs OriginalEventArgs { get; private set; }

        /// <summary>
        /// Gets or sets the value that specifies if event has been handled.
        /// </summary>
        public bool Handled
        {
            get { return GetIsHandled(OriginalEventArgs); }
            set { SetIsHandled(OriginalEventArgs, value); }
        }

        /// <summary>
        /// Gets the pointer device type that triggers the event.
        /// </summary>
        public C1PointerDeviceType PointerDeviceType { get; private set; }

        /// <summary>
        /// Gets the element the original event came from (joined from C1.UWP.Core's copy, 039_C1UWPCore).
        /// </summary>
        public object OriginalSource
        {
            get { return OriginalEventArgs == null ? null : OriginalEventArgs.OriginalSource; }
        }

        /// <summary>
        /// Returns the point relative to a particular element
        /// </summary>
        public Point GetPosition(UIElement relativeTo)
        {
            return GetPosition(OriginalEventArgs, relativeTo);
        }

        /// <summary>
        /// Gets the position of the specified arguments relative to a particular element (null: the window's content).
        /// </summary>
        public static Point GetPosition(RoutedEventArgs args, UIElement relativeTo)
        {
            if (args is PointerRoutedEventArgs pointer)
                return pointer.GetCurrentPoint(relativeTo).Position;
            if (args is TappedRoutedEventArgs tapped)
                return tapped.GetPosition(relativeTo);
            if (args is RightTappedRoutedEventArgs rightTapped)
                return rightTapped.GetPosition(relativeTo);
            if (args is DoubleTappedRoutedEventArgs doubleTapped)
                return doubleTapped.GetPosition(relativeTo);
            if (args is HoldingRoutedEventArgs holding)
                return holding.GetPosition(relativeTo);
            // Manipulation args carry their position in container coordinates.
            if (args is ManipulationStartedRoutedEventArgs started)
                return FromContainer(started.Container, relativeTo, started.Position);
            if (args is ManipulationDeltaRoutedEventArgs delta)
                return FromContainer(delta.Container, relativeTo, delta.Position);
            if (args is ManipulationCompletedRoutedEventArgs completed)
                return FromContainer(completed.Container, relativeTo, completed.Position);
            return default(Point);
        }

        private static Point FromContainer(UIElement container, UIElement relativeTo, Point position)
        {
            return container == null ? position : container.TransformToVisual(relativeTo).TransformPoint(position);
        }

        /// <summary>
        /// Gets the pointer device type from the specified event args
        /// </summary>
        public static C1PointerDeviceType GetPointerType(RoutedEventArgs originalArgs)
        {
            PointerDeviceType? type = null;
            if (originalArgs is PointerRoutedEventArgs pointer)
                type = pointer.Pointer.PointerDeviceType;
            else if (originalArgs is TappedRoutedEventArgs tapped)
                type = tapped.PointerDeviceType;
            else if (originalArgs is RightTappedRoutedEventArgs rightTapped)
                type = rightTapped.PointerDeviceType;
            else if (originalArgs is DoubleTappedRoutedEventArgs doubleTapped)
                type = doubleTapped.PointerDeviceType;
            else if (originalArgs is HoldingRoutedEventArgs holding)
                type = holding.PointerDeviceType;
            else if (originalArgs is ManipulationStartedRoutedEventArgs started)
                type = started.PointerDeviceType;
            else if (originalArgs is ManipulationDeltaRoutedEventArgs delta)
                type = delta.PointerDeviceType;
            else if (originalArgs is ManipulationInertiaStartingRoutedEventArgs inertia)
                type = inertia.PointerDeviceType;
            else if (originalArgs is ManipulationCompletedRoutedEventArgs completed)
                type = completed.PointerDeviceType;
            return ToC1(type);
        }

        internal static C1PointerDeviceType ToC1(PointerDeviceType? type)
        {
            switch (type)
            {
                case Windows.Devices.Input.PointerDeviceType.Touch:
                    return C1PointerDeviceType.Touch;
                case Windows.Devices.Input.PointerDeviceType.Pen:
                    return C1PointerDeviceType.Pen;
            }
            // Any other args type falls back to Mouse.
            return C1PointerDeviceType.Mouse;
        }

        /// <summary>
        /// Gets the value that marks the event as handled
        /// </summary>
        public static bool GetIsHandled(RoutedEventArgs e)
        {
            if (e is PointerRoutedEventArgs pointer) return pointer.Handled;
            if (e is TappedRoutedEventArgs tapped) return tapped.Handled;
            if (e is RightTappedRoutedEventArgs rightTapped) return rightTapped.Handled;
            if (e is DoubleTappedRoutedEventArgs doubleTapped) return doubleTapped.Handled;
            if (e is HoldingRoutedEventArgs holding) return holding.Handled;
            if (e is ManipulationStartingRoutedEventArgs starting) return starting.Handled;
            if (e is ManipulationStartedRoutedEventArgs started) return started.Handled;
            if (e is ManipulationDeltaRoutedEventArgs delta) return delta.Handled;
            if (e is ManipulationInertiaStartingRoutedEventArgs inertia) return inertia.Handled;
            if (e is ManipulationCompletedRoutedEventArgs completed) return completed.Handled;
            // Unrecognised args are reported as not handled.
            return false;
        }

        /// <summary>
        /// Marks the event as handled
        /// </summary>
        public static void SetIsHandled(RoutedEventArgs e, bool handled)
        {
            if (e is PointerRoutedEventArgs pointer) pointer.Handled = handled;
            else if (e is TappedRoutedEventArgs tapped) tapped.Handled = handled;
            else if (e is RightTappedRoutedEventArgs rightTapped) rightTapped.Handled = handled;
            else if (e is DoubleTappedRoutedEventArgs doubleTapped) doubleTapped.Handled = handled;
            else if (e is HoldingRoutedEventArgs holding) holding.Handled = handled;
            else if (e is ManipulationStartingRoutedEventArgs starting) starting.Handled = handled;
            else if (e is ManipulationStartedRoutedEventArgs started) started.Handled = handled;
            else if (e is ManipulationDeltaRoutedEventArgs delta) delta.Handled = handled;
            else if (e is ManipulationInertiaStartingRoutedEventArgs inertia) inertia.Handled = handled;
            else if (e is ManipulationCompletedRoutedEventArgs completed) completed.Handled = handled;
        }

        /// <summary>
        /// Gets the value of the translation manipulation delta.
        /// </summary>
        internal static Point GetDeltaTranslation(RoutedEventArgs e)
        {
            if (e is ManipulationDeltaRoutedEventArgs delta)
                return delta.Delta.Translation;
            return default(Point);
        }

        /// <summary>
        /// Gets the value of the delta scale manipulation delta (UWP's manipulation scales uniformly).
        /// </summary>
        internal static Point GetDeltaScale(RoutedEventArgs e)
        {
            if (e is ManipulationDeltaRoutedEventArgs delta)
                return new Point(delta.Delta.Scale, delta.Delta.Scale);
            // The identity, so callers multiplying by it leave sizes unchanged.
            return new Point(1, 1);
        }

        /// <summary>
        /// Gets the default threshold value for the specified pointer device type.
        /// </summary>
        internal static double GetDefaultThreshold(C1PointerDeviceType deviceType)
        {
            switch (deviceType)
            {
                case C1PointerDeviceType.Touch:
                    return TOUCH_THRESHOLD;
                case C1PointerDeviceType.Pen:
                    return PEN_THRESHOLD;
            }
            return MOUSE_THRESHOLD;
        }

        internal static bool IsRightButtonDown(RoutedEventArgs e)
        {
            return e is PointerRoutedEventArgs pointer && pointer.GetCurrentPoint(null).Properties.IsRightButtonPressed;
        }
    }
}
