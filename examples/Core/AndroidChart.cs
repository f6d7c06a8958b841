using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using C1.Android.Chart;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Android FlexChart over the device stand-in: a column series and a line series bound to a list of
    /// monthly sales are measured, laid out and drawn onto a recording canvas; prints what was drawn (axes, labels,
    /// columns, line, legend). No licence key is installed, so the licence check shows its refusal (printed).
    /// </summary>
    public static class AndroidChart
    {
        public class Sale
        {
            public string Month { get; set; }
            public double Revenue { get; set; }
            public double Expenses { get; set; }
        }

        public static void Run(string[] args)
        {
            var context = Application.Context = new Context();
            var sales = new List<Sale>
            {
                new Sale { Month = "Jan", Revenue = 120, Expenses = 80 },
                new Sale { Month = "Feb", Revenue = 150, Expenses = 95 },
                new Sale { Month = "Mar", Revenue = 90, Expenses = 70 },
                new Sale { Month = "Apr", Revenue = 170, Expenses = 110 },
            };
            var chart = new FlexChart(context) { ItemsSource = sales, BindingX = "Month", ChartType = ChartType.Column, Header = "Sales" };
            chart.Series.Add(new ChartSeries { SeriesName = "Revenue", Binding = "Revenue" });
            chart.Series.Add(new ChartSeries { SeriesName = "Expenses", Binding = "Expenses", ChartType = ChartType.LineSymbols });

            chart.Measure(MeasureSpec.MakeMeasureSpec(500, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(320, MeasureSpecMode.Exactly));
            chart.Layout(0, 0, chart.MeasuredWidth, chart.MeasuredHeight);
            var canvas = new Canvas();
            chart.Draw(canvas);
            Console.WriteLine($"FlexChart {chart.Width}x{chart.Height}:");
            foreach (var call in canvas.Calls.Where(c => c.Method.StartsWith("Draw") && c.Method != "DrawColor"))
                Console.WriteLine("  " + call);
            foreach (var dialog in AlertDialog.Shown.Take(1))
                Console.WriteLine($"licence: {dialog.Title}: {dialog.Message}");
        }
    }
}
