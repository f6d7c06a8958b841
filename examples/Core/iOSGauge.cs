using System;
using C1.iOS.Gauge;
using CoreGraphics;
using UIKit;

namespace Examples
{
    /// <summary>
    /// The iOS gauges over the device stand-in: a linear and a radial gauge with a range, in a window, drawn into a
    /// recording context; prints the drawing calls and the licence alert that the draw presents (no valid key here).
    /// </summary>
    public static class iOSGauge
    {
        public static void Run(string[] args)
        {
            var root = new UIViewController();
            var window = new UIWindow(new CGRect(0, 0, 320, 480)) { RootViewController = root };
            window.MakeKeyAndVisible();
            var linear = new C1LinearGauge { IsAnimated = false, Min = 0, Max = 100, Value = 35, ShowRanges = true, Frame = new CGRect(0, 0, 300, 40) };
            linear.Ranges.Add(new GaugeRange { Min = 0, Max = 30, Color = UIColor.Red });
            var radial = new C1RadialGauge { IsAnimated = false, Min = 0, Max = 100, Value = 75, Frame = new CGRect(0, 50, 200, 200) };
            root.View.AddSubviews(linear, radial);

            foreach (C1Gauge gauge in new C1Gauge[] { linear, radial })
            {
                var ctx = new CGContext();
                gauge.Render(ctx);
                Console.WriteLine($"{gauge.GetType().Name}: value {gauge.Value} on {gauge.Min}..{gauge.Max}, {ctx.Operations.Count} drawing calls");
                foreach (var op in ctx.Operations)
                    Console.WriteLine("  " + op);
            }
            if (root.PresentedViewController is UIAlertController alert)
                Console.WriteLine($"licence alert: {alert.Message}");
        }
    }
}
