using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using C1.Android.Chart;
using Xunit;

namespace Core.Tests
{
    public class C1AndroidChartTests
    {
        public class Sale
        {
            public string Month { get; set; }
            public double Amount { get; set; }
        }

        public C1AndroidChartTests()
        {
            Application.Context = new Context();
        }

        static Canvas LaidOutAndDrawn(View view, int width, int height)
        {
            view.Measure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly));
            view.Layout(0, 0, view.MeasuredWidth, view.MeasuredHeight);
            var canvas = new Canvas();
            view.Draw(canvas);
            return canvas;
        }

        [Fact]
        public void ColumnChartBoundToAListDrawsItsAxesAndOneColumnAPoint()
        {
            var sales = new List<Sale>
            {
                new Sale { Month = "Jan", Amount = 10 }, new Sale { Month = "Feb", Amount = 30 }, new Sale { Month = "Mar", Amount = 20 },
            };
            var chart = new FlexChart(Application.Context) { ItemsSource = sales, BindingX = "Month", ChartType = ChartType.Column };
            chart.Series.Add(new ChartSeries { SeriesName = "Sales", Binding = "Amount" });

            var calls = LaidOutAndDrawn(chart, 400, 300).Calls;

            // the x axis names the months, the y axis counts up to the largest value, the legend names the series
            var texts = calls.Where(c => c.Method == "DrawText").Select(c => c.Text).ToList();
            Assert.Equal(new[] { "Jan", "Feb", "Mar" }, texts.Take(3));
            Assert.Equal(new[] { "0", "5", "10", "15", "20", "25", "30" }, texts.Skip(3).Take(7));
            Assert.Equal("Sales", texts.Last());
            // one column a point, in the palette's first colour, standing on the x axis, its height the point's value
            var fills = calls.Where(c => c.Method == "DrawRect" && c.Color == new Color(0x88, 0xBD, 0xE6) && c.Args[3] - c.Args[1] > 20).ToList();
            Assert.Equal(3, fills.Count);
            float axisY = fills[0].Args[3];
            Assert.All(fills, c => Assert.Equal(axisY, c.Args[3]));
            Assert.Contains(calls, c => c.Method == "DrawPath" && c.Text == $"M 41.600002 {axisY} L 374.8 {axisY}");
            var heights = fills.Select(c => c.Args[3] - c.Args[1]).ToList();
            Assert.Equal(3.0, heights[1] / heights[0], 3);
            Assert.Equal(2.0, heights[2] / heights[0], 3);
            Assert.True(fills[0].Args[0] < fills[1].Args[0] && fills[1].Args[0] < fills[2].Args[0]);
        }

        [Fact]
        public void PieBoundToAListDrawsOneSliceAnItemSweepingItsShare()
        {
            var pie = new FlexPie(Application.Context)
            {
                ItemsSource = new[] { new Sale { Month = "Jan", Amount = 1 }, new Sale { Month = "Feb", Amount = 3 } },
                BindingName = "Month", Binding = "Amount",
            };

            var calls = LaidOutAndDrawn(pie, 300, 300).Calls;

            // the recording canvas writes an arc as "A left top right bottom start sweep": a quarter and three quarters
            var slices = calls.Where(c => c.Method == "DrawPath" && c.Text.StartsWith("A ")).Select(c => c.Text.Split(' ')).ToList();
            Assert.Equal(2, slices.Count);
            Assert.Equal(new[] { "90", "270" }, slices.Select(a => a[6]));
            Assert.Equal(new[] { "Jan", "Feb" }, calls.Where(c => c.Method == "DrawText").Select(c => c.Text));
        }

        [Fact]
        public void DrawingWithoutALicenceKeyShowsTheRefusal()
        {
            var shown = AlertDialog.Shown.Count;
            var chart = new FlexChart(Application.Context) { ItemsSource = new[] { new Sale { Month = "Jan", Amount = 1 } }, BindingX = "Month" };
            chart.Series.Add(new ChartSeries { Binding = "Amount" });

            LaidOutAndDrawn(chart, 300, 200);

            Assert.True(AlertDialog.Shown.Count > shown);
            Assert.Contains("invalid or missing", AlertDialog.Shown.Last().Message);
        }
    }
}
