/*
 * Wraps a WPF routed input event (mouse, touch or manipulation) in one device-neutral argument
 * object, and supplies static helpers that read position, handled state, pointer kind, velocity
 * and scale from whichever concrete args type arrived. An instance keeps the original args and
 * forwards Handled to them, so setting Handled here marks the underlying routed event itself. The
 * static helpers dispatch on runtime type checks and return a neutral default for types they don't
 * list: the origin point, false, Mouse or unit scale. The scroll and tap helpers rely on these
 * statics to classify pointers and to compare movement against per-device distance thresholds.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF.Core
{
    /// <summary>
    /// Class with common properties for all our input event args.
    /// </summary>
    public class GaldaZoEventArgs : EventArgs
    {
        /// <summary>
        /// Element reported as OriginalSource and used by HitTest; it stays null when the
        /// constructor without an element is used, so OriginalSource and HitTest then return null.
        /// </summary>
        private readonly FrameworkElement _element;

        /// <summary>
        /// Largest movement, in the same units as GetPosition results, that still counts as the
        /// pointer staying in place. Coarser pointers get looser limits. GetDefaultThreshold
        /// returns these values, and C1TapHelper compares them against a squared distance.
        /// </summary>
        private const double MOUSE_THRESHOLD = 3;
        private const double PEN_THRESHOLD = 6;
        private const double TOUCH_THRESHOLD = 12;

        /// <summary>
        /// The pointer kind is inferred from the concrete args type through GetPointerType.
        /// </summary>
        public GaldaZoEventArgs(FrameworkElement element, RoutedEventArgs originalArgs)
        {
            _element = element;
            OriginalEventArgs = originalArgs;
            PointerDeviceType = GetPointerType(originalArgs);
        }

        /// <summary>
        /// Takes the pointer kind from the caller instead of inferring it, for callers that have
        /// already classified the input.
        /// </summary>
        public GaldaZoEventArgs(FrameworkElement element, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
        {
            _element = element;
            OriginalEventArgs = originalArgs;
            PointerDeviceType = pointerType;
        }

        /// <summary>
        /// Used by the scroll args, which have no element, so OriginalSource is null for them.
        /// </summary>
        public GaldaZoEventArgs(RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
        {
            OriginalEventArgs = originalArgs;
            PointerDeviceType = pointerType;
        }

        public RoutedEventArgs OriginalEventArgs { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether to mark the routed event as handled, false to leave the routed event unhandled, which causes it to continue routing.
        /// </summary>
        public bool Handled
        {
            // Reads and writes go through to the original args, so this always agrees with the
            // routed event's own flag. For an args type GetIsHandled doesn't list, the getter
            // returns false and the setter changes nothing.
            get { return GetIsHandled(OriginalEventArgs); }
            set { SetIsHandled(OriginalEventArgs, value); }
        }

        /// <summary>
        /// Gets a reference to the object that raised the event.
        /// </summary>
        public object OriginalSource
        {
            get { return _element; }
        }

        public C1PointerDeviceType PointerDeviceType { get; private set; }

        public Point GetPosition(FrameworkElement relativeTo)
        {
            return GetPosition(OriginalEventArgs, relativeTo);
        }

        public bool IsShiftPressed
        {
            get { return KeyboardEx.IsMouseShiftPressed(OriginalEventArgs); }
        }

        public bool IsCtrlPressed
        {
            get { return KeyboardEx.IsMouseCtrlPressed(OriginalEventArgs); }
        }

        /// <summary>
        /// Mouse args give the position relative to relativeTo directly. Manipulation args carry
        /// ManipulationOrigin in the container's coordinates, so it is transformed into
        /// relativeTo's space, or into the main window's space when relativeTo is null. Touch args
        /// use GetTouchPoint.
        /// </summary>
        public static Point GetPosition(RoutedEventArgs args, FrameworkElement relativeTo)
        {
            if (args is MouseEventArgs)
            {
                return (args as MouseEventArgs).GetPosition(relativeTo);
            }
            if (args is ManipulationStartedEventArgs)
            {
                var mArgs = args as ManipulationStartedEventArgs;
                // Example: an origin of (10,10) in a container whose top-left sits at (100,50)
                // inside relativeTo becomes (110,60).
                return (mArgs.ManipulationContainer as FrameworkElement).TransformToVisual(relativeTo ?? GetMainWindow()).Transform(mArgs.ManipulationOrigin);
            }
            if (args is ManipulationDeltaEventArgs)
            {
                var mArgs = args as ManipulationDeltaEventArgs;
                return (mArgs.ManipulationContainer as FrameworkElement).TransformToVisual(relativeTo ?? GetMainWindow()).Transform(mArgs.ManipulationOrigin);
            }
            if (args is ManipulationCompletedEventArgs)
            {
                var mArgs = args as ManipulationCompletedEventArgs;
                return (mArgs.ManipulationContainer as FrameworkElement).TransformToVisual(relativeTo ?? GetMainWindow()).Transform(mArgs.ManipulationOrigin);
            }
            if (args is TouchEventArgs)
            {
                return (args as TouchEventArgs).GetTouchPoint(relativeTo).Position;
            }

            // Unlisted args types, such as keyboard events, yield (0,0).
            return new Point();
        }

        internal static UIElement GetMainWindow()
        {
            // Returns null when no WPF Application object exists.
            return Application.Current != null ? Application.Current.MainWindow : null;
        }

        /// <summary>
        /// Mouse args with no StylusDevice are real mouse input. Stylus-promoted mouse args with
        /// exactly one stylus button are classed as touch, and any other button count as pen. Touch
        /// args and every listed manipulation args type are touch. Anything else falls back to
        /// Mouse.
        /// </summary>
        public static C1PointerDeviceType GetPointerType(RoutedEventArgs originalArgs)
        {
            if (originalArgs is MouseEventArgs)
            {
                var mArgs = originalArgs as MouseEventArgs;
                if (mArgs.StylusDevice == null)
                {
                    return C1PointerDeviceType.Mouse;
                }

                if (mArgs.StylusDevice.StylusButtons.Count == 1)
                {
                    return C1PointerDeviceType.Touch;
                }

                return C1PointerDeviceType.Pen;
            }
            if (originalArgs is TouchEventArgs)
            {
                return C1PointerDeviceType.Touch;
            }
            if (originalArgs is ManipulationDeltaEventArgs
                || originalArgs is ManipulationStartedEventArgs
                || originalArgs is ManipulationCompletedEventArgs
                || originalArgs is ManipulationStartingEventArgs
                || originalArgs is ManipulationBoundaryFeedbackEventArgs
                || originalArgs is ManipulationInertiaStartingEventArgs)
            {
                return C1PointerDeviceType.Touch;
            }
            return C1PointerDeviceType.Mouse;
        }

        /// <summary>
        /// Each listed type is checked in turn; any other type reports false.
        /// </summary>
        public static bool GetIsHandled(RoutedEventArgs e)
        {
            if (e is MouseEventArgs)
                return (e as MouseEventArgs).Handled;
            if (e is ManipulationStartingEventArgs)
                return (e as ManipulationStartingEventArgs).Handled;
            if (e is ManipulationStartedEventArgs)
                return (e as ManipulationStartedEventArgs).Handled;
            if (e is ManipulationDeltaEventArgs)
                return (e as ManipulationDeltaEventArgs).Handled;
            if (e is ManipulationInertiaStartingEventArgs)
                return (e as ManipulationInertiaStartingEventArgs).Handled;
            if (e is ManipulationCompletedEventArgs)
                return (e as ManipulationCompletedEventArgs).Handled;
            if (e is TouchEventArgs)
                return (e as TouchEventArgs).Handled;
            return false;
        }

        /// <summary>
        /// Translation since the previous delta event, converted to a Point. It is zero for every
        /// other args type.
        /// </summary>
        internal static Point GetDeltaTranslation(RoutedEventArgs e)
        {
            if (e is ManipulationDeltaEventArgs)
                return (e as ManipulationDeltaEventArgs).DeltaManipulation.Translation.ToPoint();
            return new Point();
        }

        /// <summary>
        /// Non-delta args return (1,1), meaning no scaling, so a caller can multiply by the result
        /// without checking the args type.
        /// </summary>
        internal static Point GetDeltaScale(RoutedEventArgs e)
        {
            if (e is ManipulationDeltaEventArgs)
                return new Point((e as ManipulationDeltaEventArgs).DeltaManipulation.Scale.X, (e as ManipulationDeltaEventArgs).DeltaManipulation.Scale.Y);
            return new Point(1, 1);
        }

        internal static Point GetCumulativeScale(RoutedEventArgs e)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Unlisted args types are left untouched.
        /// </summary>
        public static void SetIsHandled(RoutedEventArgs e, bool handled)
        {
            if (e is MouseEventArgs)
            {
                (e as MouseEventArgs).Handled = handled;
            }
            else if (e is ManipulationStartingEventArgs)
            {
                (e as ManipulationStartingEventArgs).Handled = handled;
            }
            else if (e is ManipulationStartedEventArgs)
            {
                (e as ManipulationStartedEventArgs).Handled = handled;
            }
            else if (e is ManipulationDeltaEventArgs)
            {
                (e as ManipulationDeltaEventArgs).Handled = handled;
            }
            else if (e is ManipulationInertiaStartingEventArgs)
            {
                (e as ManipulationInertiaStartingEventArgs).Handled = handled;
            }
            else if (e is ManipulationCompletedEventArgs)
            {
                (e as ManipulationCompletedEventArgs).Handled = handled;
            }
            if (e is TouchEventArgs)
            {
                (e as TouchEventArgs).Handled = handled;
            }
        }

        /// <summary>
        /// Picks the linear velocity that fits the phase: the current velocity during a delta, the
        /// final velocity at completion, and the initial velocity when inertia starts. Other args
        /// give zero.
        /// </summary>
        internal static Point GetVelocity(RoutedEventArgs e)
        {
            if (e is ManipulationDeltaEventArgs)
            {
                return (e as ManipulationDeltaEventArgs).Velocities.LinearVelocity.ToPoint();
            }

            if (e is ManipulationCompletedEventArgs)
            {
                return (e as ManipulationCompletedEventArgs).FinalVelocities.LinearVelocity.ToPoint();
            }

            if (e is ManipulationInertiaStartingEventArgs)
            {
                return (e as ManipulationInertiaStartingEventArgs).InitialVelocities.LinearVelocity.ToPoint();
            }

            return new Point();
        }

        /// <summary>
        /// True only for delta or completed events raised during the inertia phase.
        /// </summary>
        internal static bool GetIsInertial(RoutedEventArgs e)
        {
            if (e is ManipulationDeltaEventArgs)
                return (e as ManipulationDeltaEventArgs).IsInertial;
            if (e is ManipulationCompletedEventArgs)
                return (e as ManipulationCompletedEventArgs).IsInertial;
            return false;
        }

        /// <summary>
        /// Any enum value not matched below falls back to the mouse threshold.
        /// </summary>
        internal static double GetDefaultThreshold(C1PointerDeviceType deviceType)
        {
            switch (deviceType)
            {
                case C1PointerDeviceType.Mouse:
                    return MOUSE_THRESHOLD;
                case C1PointerDeviceType.Touch:
                    return TOUCH_THRESHOLD;
                case C1PointerDeviceType.Pen:
                    return PEN_THRESHOLD;
            }
            return MOUSE_THRESHOLD;
        }

        /// <summary>
        /// Reads the right button's current state as reported with the button event, not which
        /// button raised it. A left press made while the right button is held therefore also
        /// returns true.
        /// </summary>
        internal static bool IsRightButtonDown(RoutedEventArgs e)
        {
            if (e is MouseButtonEventArgs)
                return ((e as MouseButtonEventArgs).RightButton == MouseButtonState.Pressed);
            return false;
        }

        internal static bool GetIsBarrelButtonDown(RoutedEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Hit-tests at the event position inside OriginalSource, then walks the hit element's
        /// chain from GetParents and returns the first element of type T. It returns null when
        /// there is no source element, no hit, or no match.
        /// </summary>
        public T HitTest<T>(double ZoomScale = 1) where T : FrameworkElement
        {
            FrameworkElement element = OriginalSource as FrameworkElement;
            Point point = GetPosition(element);

            return ((element?.InputHitTest(point) as FrameworkElement)
                    ?.GetParents(true))
                    ?.OfType<T>()
                    .FirstOrDefault();
        }
    }

    /// <summary>
    /// Converts a Vector to a Point with the same X and Y; the translation and velocity helpers
    /// above use it.
    /// </summary>
    internal static class VectorEx
    {
        public static Point ToPoint(this Vector vector)
        {
            return new Point(vector.X, vector.Y);
        }
    }
}
