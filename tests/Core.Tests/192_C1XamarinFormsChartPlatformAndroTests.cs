using System;
using Android.App;
using C1.Xamarin.Forms.Chart;
using C1.Xamarin.Forms.Chart.Platform.Android;
using Xunit;
using NChart = C1.Android.Chart;
using NColor = Android.Graphics.Color;

namespace Core.Tests
{
    public class C1XamarinFormsChartPlatformAndroTests
    {
        public C1XamarinFormsChartPlatformAndroTests()
        {
            XamarinFormsPlatform.PlatformServices.Init();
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
