/*
 * Extension that sets a toggle button's label colour through its Color property.
 */
using UIKit;

namespace C1.iOS.Core
{
    internal static class C1ToggleButtonEx
    {
        public static void SetForegroundColor(this C1ToggleButton toggleButton, UIColor color)
        {
            toggleButton.Color = color;
        }
    }
}
