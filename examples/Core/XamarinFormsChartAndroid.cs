using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using C1.Xamarin.Forms.Chart;
using C1.Xamarin.Forms.Chart.Annotation;
using C1.Xamarin.Forms.Chart.Interaction;
using C1.Xamarin.Forms.Chart.Platform.Android;
using NChart = C1.Android.Chart;

namespace Examples
{
    /// <summary>
    /// A Xamarin.Forms FlexChart shown on the Android chart through its renderer, over the stand-ins: the renderer makes
    /// the Android FlexChart from the Forms chart (its series, data, kind, annotation layer and zoom behaviour); it is
    /// laid out and drawn onto a recording canvas (prints the bars and the annotations), a Forms series and annotation
    /// change reach it and it is drawn again, and a two-finger pinch zooms its X axis. No licence key is installed, so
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
            var best = new Text { Content = "best", Attachment = AnnotationAttachment.DataIndex, PointIndex = 1, Position = AnnotationPosition.Top };
            var target = new Rectangle { Content = "target", Width = 60, Height = 20, Attachment = AnnotationAttachment.Relative, Location = new Xamarin.Forms.Point(0.5, 0.2) };
            var layer = new AnnotationLayer();
            layer.Annotations.Add(best);
            layer.Annotations.Add(target);
            chart.Layers.Add(layer);
            chart.Behaviors.Add(new ZoomBehavior { ZoomMode = GestureMode.X });

            var renderer = (FlexChartRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(chart, activity);
            var native = renderer.Control;
            Console.WriteLine($"renderer made {native.GetType().FullName}: {native.Series.Count} series ({string.Join(", ", native.Series.Select(s => s.SeriesName))}), " +
                $"{native.Layers.Count} layer of {((NChart.Annotation.AnnotationLayer)native.Layers[0]).Annotations.Count} annotations, behaviour {native.Behaviors[0].GetType().Name}");
            Draw(native, "drawn");

            var expenses = (ChartSeries)chart.Series[1];
            expenses.ChartType = ChartType.LineSymbols;
            best.Content = "best month";
            Console.WriteLine($"Forms Expenses as {expenses.ChartType} -> native {native.Series[1].ChartType}");
            Draw(native, "redrawn");

            var axis = native.AxisX;
            Console.WriteLine($"X axis shows {((NChart.IChartAxis)axis).GetMin():0.##} to {((NChart.IChartAxis)axis).GetMax():0.##}");
            native.DispatchTouchEvent(new MotionEvent(MotionEventActions.PointerDown, new[] { 150f, 250f }, new[] { 150f, 150f }));
            native.DispatchTouchEvent(new MotionEvent(MotionEventActions.Move, new[] { 100f, 300f }, new[] { 150f, 150f }));
            native.DispatchTouchEvent(new MotionEvent(MotionEventActions.PointerUp, new[] { 100f, 300f }, new[] { 150f, 150f }));
            Draw(native, "after a pinch", false);
            Console.WriteLine($"pinched apart: X axis shows {((NChart.IChartAxis)axis).GetMin():0.##} to {((NChart.IChartAxis)axis).GetMax():0.##}, Forms X axis scale {chart.AxisX.Scale:0.##}");
            foreach (var dialog in AlertDialog.Shown.Take(1))
                Console.WriteLine($"licence: {dialog.Title}: {dialog.Message}");
        }

        static void Draw(NChart.FlexChart native, string step, bool print = true)
        {
            native.Measure(View.MeasureSpec.MakeMeasureSpec(400, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(300, MeasureSpecMode.Exactly));
            native.Layout(0, 0, native.MeasuredWidth, native.MeasuredHeight);
            var canvas = new Canvas();
            native.Draw(canvas);
            if (!print)
                return;
            var shapes = canvas.Calls.Where(c => (c.Method == "DrawRect" || c.Method == "DrawPath") && !c.ToString().Contains("#FF000000")).ToList();
            Console.WriteLine($"{step}: {shapes.Count} shapes (series, legend, annotations)");
            foreach (var call in shapes)
                Console.WriteLine("  " + call);
            // the annotation layer (over the chart, in its layers canvas) drawn alone
            var layer = new Canvas();
            ((NChart.Annotation.AnnotationLayer)native.Layers[0]).Draw(layer);
            Console.WriteLine("  the annotation layer alone:");
            foreach (var call in layer.Calls.Where(c => c.Method.StartsWith("Draw")))
                Console.WriteLine("    " + call);
        }
    }
}
