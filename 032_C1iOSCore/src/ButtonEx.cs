/*
 * Extension methods that set a UIButton's title and title color for the Normal state only, and
 * attach tap handlers.
 */
using CoreGraphics;
using System;
using UIKit;

namespace C1.iOS.Core
{
    #region public API

    internal static class ButtonEx
    {
        public static void SetTitle(this UIButton button, string title)
        {
            button.SetTitle(title, UIControlState.Normal);
        }

        public static void SetTitleFont(this UIButton button, C1Font font)
        {
        }

        public static void SetForegroundColor(this UIButton button, UIColor color)
        {
            button.SetTitleColor(color, UIControlState.Normal);
        }

        public static void AddClickListener(this UIButton button, EventHandler handler)
        {
            // Subscribes rather than replaces, so adding the same handler twice runs it twice per
            // tap.
            button.TouchUpInside += handler;
        }
    }

    #endregion public APIs
}
