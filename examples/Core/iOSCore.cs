using System;
using System.Linq;
using C1.iOS.Core;
using CoreGraphics;
using UIKit;

namespace Examples
{
    /// <summary>
    /// The iOS core over the device stand-in: a border drawn into a recording context, and a toggle button flipped by
    /// a tap; prints the drawing calls and each state's content.
    /// </summary>
    public static class iOSCore
    {
        public static void Run(string[] args)
        {
            var border = new C1Border { BorderThickness = new UIEdgeInsets(2, 2, 2, 2), BorderColor = UIColor.Blue, Frame = new CGRect(0, 0, 120, 40) };
            var ctx = new CGContext();
            border.Render(ctx);
            foreach (var op in ctx.Operations)
                Console.WriteLine("border: " + op);

            var toggle = new C1ToggleButton { CheckedText = "On", UncheckedText = "Off", Frame = new CGRect(0, 0, 60, 30) };
            toggle.Checked += (s, e) => Console.WriteLine($"toggle: checked {toggle.IsChecked}, shows {((UILabel)toggle.Subviews.Single()).Text}");
            var tap = toggle.GestureRecognizers.OfType<UITapGestureRecognizer>().First(r => (ulong)r.NumberOfTapsRequired == 1);
            tap.Fire(UIGestureRecognizerState.Ended, new CGPoint(5, 5));
            tap.Fire(UIGestureRecognizerState.Ended, new CGPoint(5, 5));
        }
    }
}
