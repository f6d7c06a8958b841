using System;
using System.Collections.Generic;
using C1.iOS.Chart;
using CoreGraphics;
using UIKit;

namespace Examples
{
    /// <summary>
    /// The iOS chart over the device stand-in: a FlexChart with a column series bound to a list, in a window, drawn
    /// into a recording context; prints the drawing calls and the licence alert that the draw presents (no valid key
    /// here).
    /// </summary>
    public static class iOSChart
    {
        public class Sale
        {
            public string Name { get; set; }
            public double Sales { get; set; }
        }

        public static void Run(string[] args)
        {
            var root = new UIViewController();
            var window = new UIWindow(new CGRect(0, 0, 320, 480)) { RootViewController = root };
            window.MakeKeyAndVisible();
            var chart = new FlexChart { BindingX = "Name", ChartType = ChartType.Column, Frame = new CGRect(0, 0, 300, 200) };
            chart.Series.Add(new ChartSeries { SeriesName = "Sales", Binding = "Sales" });
            chart.ItemsSource = new List<Sale>
            {
                new Sale { Name = "North", Sales = 10 }, new Sale { Name = "South", Sales = 30 }, new Sale { Name = "East", Sales = 20 },
            };
            root.View.AddSubview(chart);
            chart.LayoutIfNeeded();

            var ctx = new CGContext();
            chart.Render(ctx);
            Console.WriteLine($"FlexChart: {chart.Series.Count} series over 3 items, {ctx.Operations.Count} drawing calls");
            foreach (var op in ctx.Operations)
                Console.WriteLine("  " + op);
            if (root.PresentedViewController is UIAlertController alert)
                Console.WriteLine($"licence alert: {alert.Message}");
        }
    }
}
