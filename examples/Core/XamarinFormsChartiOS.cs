using System;
using System.Collections.Generic;
using C1.Xamarin.Forms.Chart;
using C1.Xamarin.Forms.Chart.Platform.iOS;
using CoreGraphics;
using UIKit;
using NChart = C1.iOS.Chart;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Forms FlexChart on iOS over the stand-ins: the renderer makes the iOS chart and binds the Forms
    /// chart's data, kind and series onto it; the iOS chart is drawn into a recording context in a window, then the
    /// Forms chart's kind and palette change and a series is added, and the iOS chart follows. No valid licence key
    /// here, so the draw presents the licence alert (printed).
    /// </summary>
    public static class XamarinFormsChartiOS
    {
        public class Sale
        {
            public string Name { get; set; }
            public double Sales { get; set; }
        }

        public static void Run(string[] args)
        {
            XamarinFormsPlatform.PlatformServices.Init();
            Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();

            var chart = new FlexChart { BindingX = "Name", ChartType = ChartType.Column };
            chart.Series.Add(new ChartSeries { SeriesName = "Sales", Binding = "Sales" });
            chart.ItemsSource = new List<Sale> { new Sale { Name = "North", Sales = 10 }, new Sale { Name = "South", Sales = 30 } };
            var renderer = (FlexChartRenderer)Xamarin.Forms.Platform.iOS.Platform.CreateRenderer(chart);
            var native = renderer.Control;
            Console.WriteLine($"native chart: {native.ChartType}, x by {native.BindingX}, {native.Series.Count} series");

            var root = new UIViewController();
            var window = new UIWindow(new CGRect(0, 0, 320, 480)) { RootViewController = root };
            window.MakeKeyAndVisible();
            native.Frame = new CGRect(0, 0, 300, 200);
            root.View.AddSubview(native);
            native.LayoutIfNeeded();
            var ctx = new CGContext();
            native.Render(ctx);
            Console.WriteLine($"drawn: {ctx.Operations.Count} drawing calls");

            chart.ChartType = ChartType.Line;
            chart.Palette = Palette.Midnight;
            chart.Series.Add(new ChartSeries { SeriesName = "Costs", Binding = "Sales" });
            Console.WriteLine($"Forms chart Line, Midnight, 2 series -> native {native.ChartType}, {native.Palette}, {native.Series.Count} series");
            if (root.PresentedViewController is UIAlertController alert)
                Console.WriteLine($"licence alert: {alert.Message}");
        }
    }
}
