using System;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using C1.Xamarin.Forms.Chart;
using C1.Xamarin.Forms.Chart.Annotation;
using C1.Xamarin.Forms.Chart.Interaction;
using C1.Xamarin.Forms.Chart.Platform.Android;
using Xunit;
using NChart = C1.Android.Chart;
using NColor = Android.Graphics.Color;
using Platform = Xamarin.Forms.Platform.Android.Platform;

namespace Core.Tests
{
    public class C1XamarinFormsChartPlatformAndroTests
    {
        public C1XamarinFormsChartPlatformAndroTests()
        {
            XamarinFormsPlatform.PlatformServices.Init();
            Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();
            Application.Context = new Activity();
        }

        static Canvas Drawn(View view)
        {
            view.Measure(View.MeasureSpec.MakeMeasureSpec(400, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(300, MeasureSpecMode.Exactly));
            view.Layout(0, 0, view.MeasuredWidth, view.MeasuredHeight);
            var canvas = new Canvas();
            view.Draw(canvas);
            return canvas;
        }

        static FlexChart Months() => new FlexChart
        {
            ItemsSource = new[] { new Sale { Month = new DateTime(2024, 1, 1), Amount = 3 }, new Sale { Month = new DateTime(2024, 2, 1), Amount = 8 } },
            BindingX = nameof(Sale.Month), ChartType = ChartType.Column, Header = "Sales",
        };

        [Fact]
        public void TheRendererShowsAFormsFlexChartOnTheAndroidChartAndPassesItsChangesOn()
        {
            var chart = Months();
            chart.Series.Add(new ChartSeries { SeriesName = "Amount", Binding = nameof(Sale.Amount) });
            var renderer = (FlexChartRenderer)Platform.CreateRendererWithContext(chart, new Activity());

            var native = renderer.Control;
            Assert.Equal("Sales", native.Header);
            Assert.Equal(NChart.ChartType.Column, native.ChartType);
            Assert.Equal(new double[] { 3, 8 }, native.Series.Single().GetValues(0));
            var columns = Drawn(native).Calls.Where(c => c.Method == "DrawRect" && c.Color == new NColor(0x88, 0xBD, 0xE6) && c.Args[3] - c.Args[1] > 20).ToList();
            Assert.Equal(2, columns.Count);

            chart.ChartType = ChartType.Line;
            chart.Series.Add(new ChartSeries { SeriesName = "Twice", Binding = nameof(Sale.Amount) });
            chart.Series[0].Visibility = ChartSeriesVisibilityType.Legend;
            Assert.Equal(NChart.ChartType.Line, native.ChartType);
            Assert.Equal(new[] { "Amount", "Twice" }, native.Series.Select(s => s.SeriesName));
            Assert.Equal(NChart.ChartSeriesVisibilityType.Legend, native.Series[0].Visibility);
        }

        [Fact]
        public void ASeriesRemovedFromTheFormsChartNoLongerReachesTheAndroidChart()
        {
            var chart = Months();
            var removed = new ChartSeries { SeriesName = "Amount", Binding = nameof(Sale.Amount) };
            chart.Series.Add(removed);
            var renderer = (FlexChartRenderer)Platform.CreateRendererWithContext(chart, new Activity());
            chart.Series.Add(new ChartSeries { SeriesName = "Twice", Binding = nameof(Sale.Amount) });

            chart.Series.Remove(removed);
            removed.Visibility = ChartSeriesVisibilityType.Legend;
            var left = Assert.Single(renderer.Control.Series);
            Assert.Equal("Twice", left.SeriesName);
            Assert.Equal(NChart.ChartSeriesVisibilityType.Visible, left.Visibility);
        }

        [Fact]
        public void FormsAnnotationsAndZoomReachTheAndroidChartAndItsZoomComesBack()
        {
            var chart = Months();
            chart.Series.Add(new ChartSeries { Binding = nameof(Sale.Amount) });
            var box = new Rectangle { Width = 40, Height = 20, Attachment = AnnotationAttachment.Relative, Location = new Xamarin.Forms.Point(0.5, 0.5) };
            var layer = new AnnotationLayer();
            layer.Annotations.Add(box);
            chart.Layers.Add(layer);
            var zoom = new ZoomBehavior { ZoomMode = GestureMode.Y };
            chart.Behaviors.Add(zoom);
            var renderer = (FlexChartRenderer)Platform.CreateRendererWithContext(chart, new Activity());
            var native = renderer.Control;

            var nLayer = Assert.IsType<NChart.Annotation.AnnotationLayer>(native.Layers.Single());
            var nBox = Assert.IsType<NChart.Annotation.Rectangle>(nLayer.Annotations.Single());
            Assert.Equal(NChart.Annotation.AnnotationAttachment.Relative, nBox.Attachment);
            Assert.Equal(0.5, nBox.Location.Y);
            var nZoom = Assert.IsType<NChart.Interaction.ZoomBehavior>(native.Behaviors.Single());
            Assert.Equal(NChart.Interaction.GestureMode.Y, nZoom.ZoomMode);

            // Forms changes follow: a size, a new annotation, the zoom's mode
            box.Width = 60;
            layer.Annotations.Add(new Text { Content = "note", Attachment = AnnotationAttachment.Absolute });
            zoom.ZoomMode = GestureMode.X;
            Assert.Equal(60, nBox.Width);
            Assert.IsType<NChart.Annotation.Text>(nLayer.Annotations[1]);
            Assert.Equal(NChart.Interaction.GestureMode.X, nZoom.ZoomMode);
            var calls = Drawn(native).Calls;
            var plot = native.PlotRect;
            Assert.Contains(calls, c => c.Method == "DrawRect" && Math.Abs(c.Args[2] - c.Args[0] - 120) < 0.01 && Math.Abs((c.Args[0] + c.Args[2]) / 2 - (plot.Left + plot.Width / 2)) < 0.01);
            Assert.Contains(calls, c => c.Method == "DrawText" && c.Text == "note");

            // a pinch on the device zooms the X axis, and the Forms axis learns its scale
            foreach (var (action, a, b) in new[] { (MotionEventActions.PointerDown, 150f, 250f), (MotionEventActions.Move, 100f, 300f), (MotionEventActions.PointerUp, 100f, 300f) })
                native.DispatchTouchEvent(new MotionEvent(action, new[] { a, b }, new[] { 100f, 100f }));
            Assert.Equal(0.5, chart.AxisX.Scale, 6);
        }

        [Fact]
        public void APieRendererKeepsTheFormsTranslationInDipsAndThePiesInPixels()
        {
            var pie = new FlexPie { ItemsSource = new[] { new Sale { Amount = 1 }, new Sale { Amount = 3 } }, Binding = nameof(Sale.Amount) };
            var activity = new Activity();
            activity.Resources.DisplayMetrics.Density = 2f;
            var renderer = (FlexPieRenderer)Platform.CreateRendererWithContext(pie, activity);

            pie.TranslationX = 10;
            Assert.Equal(20.0, renderer.Control.TranslationX);
            renderer.Control.TranslationX = 30;
            Assert.Equal(15.0, pie.TranslationX);
        }

        [Fact]
        public void PixelsAndDipsConvertByTheDensityOfTheContextPassed()
        {
            var dense = new Activity();
            dense.Resources.DisplayMetrics.Density = 1.5f;
            var plain = new Activity();
            plain.Resources.DisplayMetrics.Density = 1f;

            Assert.Equal(7, 10.ConvertPixelsToDPI(dense));       // 6.67 rounds to the nearest
            Assert.Equal(15.0, 10.0.ConvertDPIToPixels(dense));
            // another context: its density is read again, not the cached one
            Assert.Equal(10f, 10f.ConvertPixelsToDPI(plain));
            Assert.Equal(20.0, 30.0.ConvertPixelsToDPI(dense));
        }

        [Fact]
        public void TheNativeEngineReadsAFormsSeriesAndWritesItsStyleBackInFormsColours()
        {
            var data = new[] { new Sale { Month = new DateTime(2024, 1, 1), Amount = 3 }, new Sale { Month = new DateTime(2024, 2, 1), Amount = 8 } };
            var chart = new FlexChart { ItemsSource = data, BindingX = nameof(Sale.Month) };
            var series = new ChartSeries { Binding = nameof(Sale.Amount) };
            chart.Series.Add(series);
            var native = new ChartSeriesRenderer(series);

            Assert.Equal(new double[] { 3, 8 }, native.GetValues(0));
            Assert.Equal(NChart.DataType.Number, native.GetDataType(0));
            native.GetValues(1);
            Assert.Equal(NChart.DataType.Date, native.GetDataType(1));

            var style = new NChart._Style { Fill = NColor.Red, Stroke = NColor.Blue, StrokeThickness = 2 };
            native.SetStyle(style, null);
            Assert.Equal(Xamarin.Forms.Color.Red, series.Style.Fill);
            Assert.Equal(Xamarin.Forms.Color.Blue, series.Style.Stroke);
            Assert.Equal(2, series.Style.StrokeThickness);

            var back = native.GetStyle();
            Assert.Equal(NColor.Red, back.Fill);
            Assert.Equal(NColor.Blue, back.Stroke);
        }

        [Fact]
        public void EnumSettingsMapToTheNativeMemberOfTheirNameAndUnknownOnesFallBack()
        {
            Assert.Equal(NChart.Palette.Cerulean, Palette.Cerulean.ToNative());
            Assert.Equal(NChart.ChartSeriesVisibilityType.Legend, ChartSeriesVisibilityType.Legend.ToNative());
            Assert.Equal(ChartSeriesVisibilityType.Plot, NChart.ChartSeriesVisibilityType.Plot.FromNative());
            Assert.Equal(PieLabelPosition.Circular, PieLabelPosition.Circular.ToNative().FromNative());
            Assert.Equal(NChart.ChartStackingType.Stacked100pc, ChartStackingType.Stacked100pc.ToNative());
            // an undeclared value: the label position falls back differently each way
            Assert.Equal(NChart.ChartLabelPosition.None, ((ChartLabelPosition)99).ToNative());
            Assert.Equal(ChartLabelPosition.Bottom, ((NChart.ChartLabelPosition)99).FromNative());
            // a chart kind is nullable: null stays unset
            Assert.Null(((ChartType?)null).ToNative());
            Assert.Equal(NChart.ChartType.Histogram, ((ChartType?)ChartType.Histogram).ToNative());
        }

        public class Sale
        {
            public DateTime Month { get; set; }
            public double Amount { get; set; }
        }
    }
}
