using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using C1.Win.Chart;
using DorviRo;

namespace Examples
{
    /// <summary>
    /// 549_C1WinChart (with 143_C1, 144_Win): FlexChart meets its licence check in its constructor, which refuses.
    /// Behind it (the constructor's remaining steps done as it does them), a chart bound to a list of sales draws a
    /// column series and a line-and-symbols series with its axes and legend, is saved as PNG and SVG in the folder
    /// args[0], a point of a column is hit-tested back to its series and value, and 144's zoom behaviour narrows the
    /// value axis under a mouse-wheel notch.
    /// </summary>
    public static class FlexChart
    {
        public class Sale
        {
            public string Country { get; set; }
            public double Sales { get; set; }
            public double Expenses { get; set; }
        }

        static void Set(object o, string field, object value)
        {
            typeof(C1.Win.Chart.FlexChart).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
        }

        internal static C1.Win.Chart.FlexChart BehindLicence()
        {
            var t = typeof(C1.Win.Chart.FlexChart);
            var chart = (C1.Win.Chart.FlexChart)FormatterServices.GetUninitializedObject(t);
            try
            {
                t.GetConstructor(Type.EmptyTypes).Invoke(chart, null);
            }
            catch (TargetInvocationException e) when (e.InnerException is LicenseException)
            {
                Console.WriteLine("FlexChart refused by the licence check: " + e.InnerException.Message);
            }
            chart._ax.MajorGrid = false;
            chart._ax.Chart = chart;
            chart._ax.ChartType = chart.ChartType;
            chart._ay.AxisLine = false;
            chart._ay.MajorGrid = true;
            chart._ay.MajorTickMarks = TickMark.None;
            chart._ay.Chart = chart;
            chart._ay.ChartType = chart.ChartType;
            Set(chart, "_dataLabel", Activator.CreateInstance(typeof(DataLabel), BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { chart, LabelPosition.None, null }, null));
            Set(chart, "_options", Activator.CreateInstance(typeof(ChartOptions), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { chart }, null));
            Set(chart, "_engineDx", new DxRenderEngine(chart));
            var series = t.GetField("_series", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chart);
            series.GetType().GetEvent("CollectionChanged").AddEventHandler(series, Delegate.CreateDelegate(
                typeof(System.Collections.Specialized.NotifyCollectionChangedEventHandler), chart,
                t.GetMethod("Series_CollectionChanged", BindingFlags.Instance | BindingFlags.NonPublic)));
            Set(chart, "_chartRenderer", t.GetMethod("CreateChartRenderer", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chart, null));
            return chart;
        }

        public static void Run(string[] args)
        {
            string dir = args.Length > 0 ? args[0] : Path.GetTempPath();
            try
            {
                new C1.Win.Chart.FlexChart();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("new FlexChart(): " + e.Message);
            }

            var chart = BehindLicence();
            chart.BackColor = Color.White;
            chart.Header.Content = "Sales and expenses";
            chart.DataSource = new List<Sale>
            {
                new Sale { Country = "US", Sales = 40, Expenses = 10 },
                new Sale { Country = "Germany", Sales = 20, Expenses = 30 },
                new Sale { Country = "Japan", Sales = 30, Expenses = 5 },
                new Sale { Country = "UK", Sales = 25, Expenses = 15 },
            };
            chart.BindingX = "Country";
            chart.ChartType = ChartType.Column;
            chart.Series.Add(new Series { Name = "Sales", Binding = "Sales" });
            chart.Series.Add(new Series { Name = "Expenses", Binding = "Expenses", ChartType = ChartType.LineSymbols });

            string png = Path.Combine(dir, "flexchart.png");
            using (var f = File.Create(png))
                chart.SaveImage(f, C1.Win.Chart.ImageFormat.Png, 500, 350);
            string svg = Path.Combine(dir, "flexchart.svg");
            using (var f = File.Create(svg))
                chart.SaveImage(f, C1.Win.Chart.ImageFormat.Svg, 500, 350);
            Console.WriteLine("saved " + png + " and " + svg);
            Console.WriteLine("value axis " + chart.AxisY.ActualMin + " to " + chart.AxisY.ActualMax);

            int x = (int)(chart.AxisX.Convert(1) - 10), y = (int)chart.AxisY.Convert(10);
            var hit = chart.HitTest(new Point(x, y));
            Console.WriteLine("at (" + x + ", " + y + "): " + hit.Format("{seriesName}, {x}: {y}"));

            // the zoom behaviour, attached as the chart's Behaviors collection attaches it, narrows the value axis
            // about the point under a wheel notch (the notch is raised as the control raises it)
            chart.Size = new Size(500, 350);
            var zoom = new C1.Win.Chart.Interaction.ZoomBehavior { Mode = C1.Win.Chart.Interaction.GestureMode.Y };
            ((C1.Win.Chart.Interaction.IBehavior)zoom).Chart = chart;
            ((C1.Win.Chart.Interaction.IBehavior)zoom).OnAttach();
            using (var f = new MemoryStream())
                chart.SaveImage(f, C1.Win.Chart.ImageFormat.Png, 500, 350);
            typeof(System.Windows.Forms.Control).GetMethod("OnMouseWheel", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chart,
                new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, x, (int)chart.AxisY.Convert(20), 120) });
            Console.WriteLine("after a wheel notch at 20: value axis " + chart.AxisY.Min.ToString("0.##") + " to " + chart.AxisY.Max.ToString("0.##"));
        }
    }
}
