/*
 * Adds an extension method that sets a UIButton's title color.
 */
using UIKit;

namespace C1.iOS.Core
{
    static class UIButtonEx
    {
        public static void SetForegroundColor(this UIButton button, UIColor color)
        {
            // default(UIControlState) is Normal, which unset states fall back to.
            button.SetTitleColor(color, default(UIControlState));
        }
    }
}
