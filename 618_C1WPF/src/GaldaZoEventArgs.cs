// Joined into C1.WPF from C1.WPF.Core's copy (507_C1WPFCore/src/GaldaZoEventArgs.cs): no C1.WPF part holds it. Its
// elements are UIElements, as C1.WPF's callers pass them, the modifier keys are read through C1.WPF's KeyboardUtil (no
// command key on Windows), and the one-argument form its tap helper uses is added.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace C1.WPF
{
    /// <summary>
    /// Provides information about the pen, mouse, or touch device related event.
    /// </summary>
    public class GaldaZoEventArgs : EventArgs
    {
        private UIElement _element;
        /// <summary>
        /// Movement thresholds in device-independent units, larger for less precise devices: mouse
        /// 3, pen 6, touch 12.
        /// </summary>
        private const double MOUSE_THRESHOLD = 3;
        private const double PEN_THRESHOLD = 6;
        private const double TOUCH_THRESHOLD = 12;

        /// <summary>
        /// Initializes a new instance of the <see cref="GaldaZoEventArgs"/> class with the specified element and original event args.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="originalArgs"></param>
        public GaldaZoEventArgs(UIElement element, RoutedEventArgs originalArgs)
        {
            _element = element;
            OriginalEventArgs = originalArgs;
            // Device type is inferred from the WPF args; use the other constructors when the
            // caller already knows it.
            PointerDeviceType = GetPointerType(originalArgs);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GaldaZoEventArgs"/> class with the specified element, original event args and pointer device type.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="originalArgs"></param>
        /// <param name="pointerType"></param>
        public GaldaZoEventArgs(UIElement element, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
        {
            _element = element;
            OriginalEventArgs = originalArgs;
            PointerDeviceType = pointerType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GaldaZoEventArgs"/> class with the specified original event args,
        /// the pointer device type read from them (the form C1.WPF's tap helper uses).
        /// </summary>
        public GaldaZoEventArgs(RoutedEventArgs originalArgs)
            : this(originalArgs, GetPointerType(originalArgs))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GaldaZoEventArgs"/> class with the specified original event args and pointer device type.
        /// </summary>
        /// <param name="originalArgs"></param>
        /// <param name="pointerType"></param>
        public GaldaZoEventArgs(RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
        {
            // No element is stored here, so OriginalSource is null and HitTest returns null for
            // args built this way.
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
            get
            {
                // Returns false for args types GetIsHandled does not recognise, so setting Handled
                // on those has no visible effect.
                return GetIsHandled(OriginalEventArgs);
            }
            set
            {
                SetIsHandled(OriginalEventArgs, value);
            }
        }

        /// <summary>
        /// Gets the original event source
        /// </summary>
        public object OriginalSource
        {
            get
            {
                // Returns the element given to the constructor, not the routed event's own
                // OriginalSource.
                return _element;
            }
        }

        /// <summary>
        /// Gets the pointer device type that triggers the event.
        /// </summary>
        public C1PointerDeviceType PointerDeviceType { get; private set; }

        /// <summary>
        /// Gets the value that specifies the shift key state is pressed.
        /// </summary>
        public bool IsShiftPressed
        {
            get { return KeyboardUtil.Shift; }
        }

        /// <summary>
        /// Gets the value that specifies the ctrl key state is pressed.
        /// </summary>
        public bool IsCtrlPressed
        {
            get { return KeyboardUtil.Ctrl; }
        }

        /// <summary>
        /// Gets the value that specifies the command key state is pressed.
        /// </summary>
        public bool IsCommandPressed
        {
            get { return false; }
        }

        /// <summary>
        /// Returns the point relative to a particular element
        /// </summary>
        /// <param name="relativeTo"></param>
        /// <returns></returns>
        public Point GetPosition(UIElement relativeTo)
        {
            return GetPosition(OriginalEventArgs, relativeTo);
        }

        /// <summary>
        /// Gets the position of the specified arguments relative to a particular element.
        /// </summary>
        /// <param name="args"></param>
        /// <param name="relativeTo"></param>
        /// <returns></returns>
        public static Point GetPosition(RoutedEventArgs args, UIElement relativeTo)
        {
            if (args is MouseEventArgs mouseEventArgs)
            {
                return mouseEventArgs.GetPosition(relativeTo);
            }
            else if (args is ManipulationStartedEventArgs manipulationStartedEventArgs)
            {
                // Manipulation args carry their origin in container coordinates, so the point is
                // transformed into the requested element.
                var activeElement = manipulationStartedEventArgs.ManipulationContainer as FrameworkElement;
                // With no relativeTo, the last entry of GetParents is used as the reference,
                // giving coordinates relative to that ancestor.
                return activeElement.TransformToVisual(relativeTo ?? activeElement.GetParents(true).Last()).Transform(manipulationStartedEventArgs.ManipulationOrigin);
            }
            else if (args is ManipulationDeltaEventArgs manipulationDeltaEventArgs)
            {
                var activeElement = manipulationDeltaEventArgs.ManipulationContainer as FrameworkElement;
                return activeElement.TransformToVisual(relativeTo ?? activeElement.GetParents(true).Last()).Transform(manipulationDeltaEventArgs.ManipulationOrigin);
            }
            else if (args is ManipulationCompletedEventArgs manipulationCompletedEventArgs)
            {
                var activeElement = manipulationCompletedEventArgs.ManipulationContainer as FrameworkElement;
                return activeElement.TransformToVisual(relativeTo ?? activeElement.GetParents(true).Last()).Transform(manipulationCompletedEventArgs.ManipulationOrigin);
            }
            else if (args is TouchEventArgs touchEventArgs)
            {
                // Touch positions come from the touch point of the event's device.
                return touchEventArgs.GetTouchPoint(relativeTo).Position;
            }
            // Unrecognised args yield (0,0), which cannot be told apart from a real pointer at the
            // origin.
            return default(Point);
        }

        /// <summary>
        /// Gets the pointer device type from the specified event args
        /// </summary>
        /// <param name="originalArgs"></param>
        /// <returns></returns>
        public static C1PointerDeviceType GetPointerType(RoutedEventArgs originalArgs)
        {
            if (originalArgs is MouseEventArgs)
            {
                var mouseArgs = originalArgs as MouseEventArgs;
                // Mouse events promoted from stylus input carry a StylusDevice; a plain mouse has
                // none.
                if (mouseArgs.StylusDevice == null) return C1PointerDeviceType.Mouse;
                // A stylus device reporting exactly one button is treated as touch, any other
                // count as pen.
                if (mouseArgs.StylusDevice.StylusButtons.Count == 1) return C1PointerDeviceType.Touch;
                return C1PointerDeviceType.Pen;
            }
            else if (originalArgs is TouchEventArgs)
            {
                return C1PointerDeviceType.Touch;
            }
            else if (originalArgs is ManipulationDeltaEventArgs ||
                originalArgs is ManipulationStartedEventArgs ||
                originalArgs is ManipulationCompletedEventArgs ||
                originalArgs is ManipulationStartingEventArgs ||
                originalArgs is ManipulationBoundaryFeedbackEventArgs ||
                originalArgs is ManipulationInertiaStartingEventArgs)
            {
                return C1PointerDeviceType.Touch;
            }
            // Any other args type falls back to Mouse.
            return C1PointerDeviceType.Mouse;
        }

        /// <summary>
        /// Gets the value that marks the event as handled
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public static bool GetIsHandled(RoutedEventArgs e)
        {
            if (e is MouseEventArgs)
            {
                return (e as MouseEventArgs).Handled;
            }
            else if (e is ManipulationStartingEventArgs)
            {
                return (e as ManipulationStartingEventArgs).Handled;
            }
            else if (e is ManipulationStartedEventArgs)
            {
                return (e as ManipulationStartedEventArgs).Handled;
            }
            else if (e is ManipulationDeltaEventArgs)
            {
                return (e as ManipulationDeltaEventArgs).Handled;
            }
            else if (e is ManipulationInertiaStartingEventArgs)
            {
                return (e as ManipulationInertiaStartingEventArgs).Handled;
            }
            else if (e is ManipulationCompletedEventArgs)
            {
                return (e as ManipulationCompletedEventArgs).Handled;
            }
            else if (e is TouchEventArgs)
            {
                return (e as TouchEventArgs).Handled;
            }
            // Unrecognised args are reported as not handled.
            return false;
        }

        /// <summary>
        /// Gets the value of the translation manipulation delta.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        internal static Point GetDeltaTranslation(RoutedEventArgs e)
        {
            if (e is ManipulationDeltaEventArgs)
            {
                return (e as ManipulationDeltaEventArgs).DeltaManipulation.Translation.ToPoint();
            }
            return default(Point);
        }

        /// <summary>
        /// Gets the value of the delta scale manipulation delta.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        internal static Point GetDeltaScale(RoutedEventArgs e)
        {
            if (e is ManipulationDeltaEventArgs)
            {
                return new Point((e as ManipulationDeltaEventArgs).DeltaManipulation.Scale.X,
                    (e as ManipulationDeltaEventArgs).DeltaManipulation.Scale.Y);
            }
            // Falls back to a scale of (1,1), the identity, so callers multiplying by it leave
            // sizes unchanged.
            return new Point(1, 1);
        }

        /// <summary>
        /// Gets the value of the cumulative scale.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        internal static Point GetCumulativeScale(RoutedEventArgs e)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Marks the event as handled
        /// </summary>
        /// <param name="e"></param>
        /// <param name="handled"></param>
        public static void SetIsHandled(RoutedEventArgs e, bool handled)
        {
            // MouseEventArgs also covers wheel and button args, so one branch serves all mouse
            // events.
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
            // Checked as a separate if rather than else-if; only one type test can match a given
            // args object.
            if (e is TouchEventArgs)
            {
                (e as TouchEventArgs).Handled = handled;
            }
        }

        /// <summary>
        /// Gets the value of velocity.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        internal static Point GetVelocity(RoutedEventArgs e)
        {
            if (e is ManipulationDeltaEventArgs)
            {
                return (e as ManipulationDeltaEventArgs).Velocities.LinearVelocity.ToPoint();
            }
            else if (e is ManipulationCompletedEventArgs)
            {
                return (e as ManipulationCompletedEventArgs).FinalVelocities.LinearVelocity.ToPoint();
            }
            else if (e is ManipulationInertiaStartingEventArgs)
            {
                return (e as ManipulationInertiaStartingEventArgs).InitialVelocities.LinearVelocity.ToPoint();
            }
            // Args without velocity data give a zero vector.
            return default(Point);
        }

        /// <summary>
        /// Gets the value that specifies the manipulation is inertial or lasts for a while after execution of PointerReleased, PointerCanceled or PointerCaptureLost events.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        internal static bool GetIsInertial(RoutedEventArgs e)
        {
            // Only delta and completed args expose inertia; everything else reports false.
            if (e is ManipulationDeltaEventArgs)
            {
                return (e as ManipulationDeltaEventArgs).IsInertial;
            }
            else if (e is ManipulationCompletedEventArgs)
            {
                return (e as ManipulationCompletedEventArgs).IsInertial;
            }
            return false;
        }

        /// <summary>
        /// Gets the default threshold value for the specified pointer device type.
        /// </summary>
        /// <param name="deviceType"></param>
        /// <returns></returns>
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
            // Unknown device types use the mouse threshold.
            return MOUSE_THRESHOLD;
        }

        internal static bool IsRightButtonDown(RoutedEventArgs e)
        {
            return e is MouseButtonEventArgs && (e as MouseButtonEventArgs).RightButton == MouseButtonState.Pressed;
        }

        internal static bool GetIsBarrelButtonDown(RoutedEventArgs e)
        {
            return false;
        }

        /// <summary>
        /// Checks whether the element under the current pointer position has the type of <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns>The element under the current pointer position with the type of <typeparamref name="T"/>, or null if it is not found</returns>
        public T HitTest<T>(double ZoomScale = 1) where T : FrameworkElement
        {
            // Null when the args were created without an element; the null-conditional below then
            // yields a null result.
            var target = OriginalSource as FrameworkElement;
            var point = GetPosition(target);

            var hitResult = target?.InputHitTest(point) as FrameworkElement;
            if (hitResult == null)
            {
                return default(T);
            }

            // GetParents(true) is taken to include the hit element itself, so a hit on a T is
            // returned directly.
            var parents = hitResult.GetParents(true);
            if (parents == null)
            {
                return default(T);
            }

            var resChildren = parents.OfType<T>();
            if (resChildren == null)
            {
                return default(T);
            }
            // The nearest match to the hit element comes first, so the innermost T is returned.
            return resChildren.FirstOrDefault();
        }
    }

    internal static class VectorEx
    {
        /// <summary>
        /// Converts vector to point
        /// </summary>
        /// <param name="vector"></param>
        /// <returns></returns>
        public static Point ToPoint(this Vector vector)
        {
            return new Point(vector.X, vector.Y);
        }
    }
}
