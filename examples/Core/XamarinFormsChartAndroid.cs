using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using C1.Xamarin.Forms.Chart;
using C1.Xamarin.Forms.Chart.Platform.Android;
using NChart = C1.Android.Chart;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Forms chart's Android pieces over the stand-ins (the chart renderers stay out of the build, see
    /// README): each Forms series is converted as the renderer does it (XSeries.ToNative, internal, reached by
    /// reflection) into a series renderer through which the Android FlexChart reads the Forms series' values; the
    /// Android chart is laid out and drawn onto a recording canvas (prints the bars), a Forms series change is passed
    /// on and the chart redrawn, and the densities' px/dip conversions are printed. No licence key is installed, so
    /// the Android chart's licence check shows its refusal (printed).
    /// </summary>
    public static class XamarinFormsChartAndroid
    {
        public class Sale
        {
            public string Month { get; set; }
            public double Revenue { get; set; }
            public double Expenses { get; set; }
        }

        public static void Run(string[] args)
        {
            var activity = new Activity();
            Application.Context = activity;
            XamarinFormsPlatform.PlatformServices.Init();
            Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();

            var sales = new List<Sale>
            {
                new Sale { Month = "Jan", Revenue = 120, Expenses = 80 },
                new Sale { Month = "Feb", Revenue = 150, Expenses = 95 },
                new Sale { Month = "Mar", Revenue = 90, Expenses = 70 },
            };
            var chart = new FlexChart { ItemsSource = sales, BindingX = "Month", ChartType = ChartType.Column };
            chart.Series.Add(new ChartSeries { SeriesName = "Revenue", Binding = "Revenue" });
            chart.Series.Add(new ChartSeries { SeriesName = "Expenses", Binding = "Expenses" });

            var native = new NChart.FlexChart(activity) { ItemsSource = sales, BindingX = "Month", ChartType = NChart.ChartType.Column };
            var toNative = typeof(FloatExtensions).Assembly.GetType("C1.Xamarin.Forms.Chart.Platform.Android.XSeries").GetMethod("ToNative");
            var changed = toNative.DeclaringType.GetMethod("SeriesPropertyChanged");
            foreach (ChartSeries series in chart.Series)
            {
                var nativeSeries = (NChart.ChartSeries)toNative.Invoke(null, new object[] { series, native });
                native.Series.Add(nativeSeries);
                Console.WriteLine($"native series {nativeSeries.GetType().Name} \"{nativeSeries.SeriesName}\": values {string.Join(", ", nativeSeries.GetValues(0))}");
            }
            Draw(native, "drawn");

            var expenses = (ChartSeries)chart.Series[1];
            expenses.ChartType = ChartType.LineSymbols;
            changed.Invoke(null, new object[] { native.Series[1], expenses, "ChartType", native });
            Console.WriteLine($"Forms Expenses as {expenses.ChartType} -> native {((NChart.ChartSeries)native.Series[1]).ChartType}");
            Draw(native, "redrawn");

            activity.Resources.DisplayMetrics.Density = 1.5f;
            Console.WriteLine($"density 1.5: 30 px = {30.0.ConvertPixelsToDPI(activity)} dip, 10 dip = {10.0.ConvertDPIToPixels(activity)} px");
            foreach (var dialog in AlertDialog.Shown.Take(1))
                Console.WriteLine($"licence: {dialog.Title}: {dialog.Message}");
        }

        static void Draw(NChart.FlexChart native, string step)
        {
            native.Measure(View.MeasureSpec.MakeMeasureSpec(400, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(300, MeasureSpecMode.Exactly));
            native.Layout(0, 0, native.MeasuredWidth, native.MeasuredHeight);
            var canvas = new Canvas();
            native.Draw(canvas);
            var shapes = canvas.Calls.Where(c => (c.Method == "DrawRect" || c.Method == "DrawPath") && !c.ToString().Contains("#FF000000")).ToList();
            Console.WriteLine($"{step}: {shapes.Count} series and legend shapes");
            foreach (var call in shapes)
                Console.WriteLine("  " + call);
        }
    }
}
