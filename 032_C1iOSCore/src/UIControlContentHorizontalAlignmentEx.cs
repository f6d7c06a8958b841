/*
 * Converts a control's horizontal content alignment into a text alignment for labels and text
 * views.
 */
using UIKit;

namespace C1.iOS.Core
{
    internal static class UIControlContentHorizontalAlignmentEx
    {
        public static UITextAlignment ToTextAlignment(this UIControlContentHorizontalAlignment alignment)
        {
            switch (alignment)
            {
                case UIControlContentHorizontalAlignment.Left:
                    return TextAlignmentEx.Left;
                case UIControlContentHorizontalAlignment.Right:
                    return TextAlignmentEx.Right;
                case UIControlContentHorizontalAlignment.Center:
                    return TextAlignmentEx.Center;
                // Fill and any other value have no text counterpart, so they map to Natural, which
                // follows the writing direction.
                case UIControlContentHorizontalAlignment.Fill:
                default:
                    return UITextAlignment.Natural;
            }
        }
    }
}
