using CoreGraphics;
using System;
using System.Linq;
using UIKit;

namespace C1.iOS.Core
{
    /// <summary>
    /// Provides data for pointer events.
    /// </summary>
    public class GaldaZoEventArgs : EventArgs
    {
        private UIView _element;
        private bool _isHandled;

        /// <summary>
        /// Distance thresholds in points for telling a tap from a drag. A mouse gets the tightest
        /// limit and touch the loosest, since a fingertip drifts most while pressed.
        /// </summary>
        private const double MOUSE_THRESHOLD = 3;
        private const double PEN_THRESHOLD = 6;
        private const double TOUCH_THRESHOLD = 6 * 2;

        /// <summary>
        /// Initializes a new instance of the <see cref="GaldaZoEventArgs"/> class.
        /// </summary>
        /// <param name="element">The element the pointer is captured to.</param>
        /// <param name="originalArgs">The original platform specific pointer event args.</param>
        public GaldaZoEventArgs(UIView element, UIGestureRecognizer originalArgs)
        {
            // The element is kept for callers, but positions and OriginalSource are read from the
            // recognizer's own view.
            _element = element;
            OriginalEventArgs = originalArgs;
            PointerDeviceType = GetPointerType(originalArgs);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GaldaZoEventArgs"/> class.
        /// </summary>
        /// <param name="element">The element the pointer is captured to.</param>
        /// <param name="originalArgs">The original platform specific pointer event args.</param>
        /// <param name="pointerType">The pointer device type.</param>
        public GaldaZoEventArgs(UIView element, UIGestureRecognizer originalArgs, C1PointerDeviceType pointerType)
        {
            _element = element;
            OriginalEventArgs = originalArgs;
            PointerDeviceType = pointerType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GaldaZoEventArgs"/> class.
        /// </summary>
        /// <param name="originalArgs">The original platform specific pointer event args.</param>
        /// <param name="pointerType">The pointer device type.</param>
        public GaldaZoEventArgs(UIGestureRecognizer originalArgs, C1PointerDeviceType pointerType)
        {
            // This overload leaves the element unset, so only the recognizer's view is known.
            OriginalEventArgs = originalArgs;
            PointerDeviceType = pointerType;
        }

        /// <summary>
        /// Gets the original platform specific pointer event args.
        /// </summary>
        public UIGestureRecognizer OriginalEventArgs { get; private set; }

        /// <summary>
        /// Gets or sets a value that marks the routed event as handled.
        /// </summary>
        public bool Handled
        {
            get
            {
                return _isHandled;
            }

            set
            {
                _isHandled = value;
            }
        }

        /// <summary>
        /// Gets a reference to the object that raised the event.
        /// </summary>
        public object OriginalSource
        {
            get
            {
                // Throws if OriginalEventArgs is null, because the property reads View straight
                // off the recognizer.
                return OriginalEventArgs.View;
            }
        }

        /// <summary>
        /// Gets the pointer device type.
        /// </summary>
        public C1PointerDeviceType PointerDeviceType { get; private set; }

        /// <summary>
        /// Returns the coordinates of the <see cref="GaldaZoEventArgs"/> relative to the specified element.
        /// </summary>
        /// <param name="relativeTo">The element to measure the coordinates relative to.</param>
        /// <returns>The coordinates of the <see cref="GaldaZoEventArgs"/> relative to the specified element.</returns>
        public CGPoint GetPosition(UIView relativeTo)
        {
            return GetPosition(OriginalEventArgs, relativeTo);
        }

        /// <summary>
        /// Returns the coordinates of the <see cref="UIGestureRecognizer"/> relative to the specified element.
        /// </summary>
        /// <param name="args">The original platform specific pointer event args.</param>
        /// <param name="relativeTo">The element to measure the coordinates relative to.</param>
        /// <returns>The coordinates of the <see cref="UIGestureRecognizer"/> relative to the specified element.</returns>
        public static CGPoint GetPosition(UIGestureRecognizer args, UIView relativeTo)
        {
            // Null args yield the origin (0,0) instead of throwing, so callers holding no
            // recognizer still get a point.
            if (args != null)
            {
                // A null relativeTo falls back to the recognizer's own view rather than window
                // coordinates.
                return args.LocationInView(relativeTo ?? args.View);
            }

            return new CGPoint();
        }

        /// <summary>
        /// Returns the pointer device type.
        /// </summary>
        /// <param name="originalArgs">The original platform specific pointer event args.</param>
        /// <returns>The pointer device type.</returns>
        public static C1PointerDeviceType GetPointerType(UIGestureRecognizer originalArgs)
        {
            // Every event on this platform is reported as touch, whatever the recognizer.
            return C1PointerDeviceType.Touch;
        }

        /// <summary>
        /// Gets whether the pointer event is considered handled.
        /// </summary>
        /// <param name="e">The original platform specific pointer event args.</param>
        /// <returns>Whether the pointer event is considered handled.</returns>
        public static bool GetIsHandled(UIGestureRecognizer e)
        {
            return false;
        }

        internal static CGPoint GetDeltaTranslation(UIGestureRecognizer e)
        {
            return new CGPoint();
        }

        internal static CGPoint GetDeltaScale(UIGestureRecognizer e)
        {
            // Any caller of this throws, so zoom deltas are computed in C1ZoomHelper instead.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Scale is reported as a point so X and Y can differ elsewhere. Here both always carry the
        /// pinch scale, or 1 for any other recognizer.
        /// </summary>
        internal static CGPoint GetCumulativeScale(UIGestureRecognizer e)
        {
            var pinchGestureRecognizer = e as UIPinchGestureRecognizer;
            nfloat scale = e is UIPinchGestureRecognizer ? pinchGestureRecognizer.Scale : 1f;
            return new CGPoint(scale, scale);
        }

        /// <summary>
        /// Sets whether the pointer event is considered handled.
        /// </summary>
        /// <param name="e">The original platform specific pointer event args.</param>
        /// <param name="handled">Whether the pointer event is considered handled.</param>
        public static void SetIsHandled(UIGestureRecognizer e, bool handled)
        {
        }

        internal static CGPoint GetVelocity(UIGestureRecognizer e)
        {
            if (e is UIPanGestureRecognizer)
            {
                var velocity = (e as UIPanGestureRecognizer).VelocityInView(null);
                // Pan velocity in points per second is divided by 1000 to give points per
                // millisecond. For example, 1500 pt/s becomes 1.5.
                return new CGPoint(velocity.X / 1000, velocity.Y / 1000);
            }

            return new CGPoint();
        }

        internal static bool GetIsInertial(UIGestureRecognizer e)
        {
            return false;
        }

        /// <summary>
        /// Unknown device types fall back to the mouse threshold of 3.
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

        internal static bool IsRightButtonDown(UIGestureRecognizer e)
        {
            return false;
        }

        internal static bool IsBarrelButtonDown(UIGestureRecognizer e)
        {
            return false;
        }

        /// <summary>
        /// Returns the first logical or visual tree element that meets given criteria.
        /// </summary>
        /// <typeparam name="T">The type of the element to find.</typeparam>
        /// <returns>The first element that meets given criteria (null if not found).</returns>
        public T HitTest<T>() where T : UIView
        {
            // Throws if the source view is null, or if nothing is hit at the position, because
            // HitTest may return null.
            var source = OriginalSource as UIView;
            var pos = this.GetPosition(source);
            var actual = source.HitTest(pos, null);
            // Starts the search at the hit view itself, then walks up its parents, so the nearest
            // match of type T wins.
            var parents = actual.GetParents(true);

            return parents.OfType<T>().FirstOrDefault();
        }
    }
}
