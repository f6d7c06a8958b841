using CoreGraphics;
using UIKit;

namespace C1.iOS.Core
{
    /// <summary>
    /// Supplies information about a Tapped routed event.
    /// </summary>
    public class C1TappedEventArgs : GaldaZoEventArgs
    {
        /// <summary>
        /// By default this describes a press-down tap with no right button.
        /// </summary>
        public C1TappedEventArgs(UIView element, UIGestureRecognizer originalArgs, bool isRightTapped = false, bool isDown = true) : base(element, originalArgs)
        {
            IsRightTapped = isRightTapped;
            IsDown = isDown;
        }

        /// <summary>
        /// Gets a value indicating whether the the right mouse button was used to tap.
        /// </summary>
        public bool IsRightTapped
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether the tap is initated when the pointer is pressed.
        /// </summary>
        public bool IsDown
        {
            get;
            private set;
        }

    }
}
