using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using C1.Android.Chart;
using C1.Android.Chart.Annotation;
using C1.Android.Chart.Interaction;
using C1.Android.Core;
using Xunit;
using Rectangle = C1.Android.Chart.Annotation.Rectangle;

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
        public void APieWithANegativeValueSweepsEachSliceByItsSizeOnce()
        {
            var pie = new FlexPie(Application.Context)
            {
                ItemsSource = new[] { new Sale { Month = "Jan", Amount = 1 }, new Sale { Month = "Feb", Amount = -1 }, new Sale { Month = "Mar", Amount = 2 } },
                BindingName = "Month", Binding = "Amount",
            };

            var calls = LaidOutAndDrawn(pie, 300, 300).Calls;

            // sizes 1, 1 and 2 share the one circle: a quarter, a quarter and a half
            var slices = calls.Where(c => c.Method == "DrawPath" && c.Text.StartsWith("A ")).Select(c => c.Text.Split(' ')).ToList();
            Assert.Equal(new[] { "90", "90", "180" }, slices.Select(a => a[6]));
        }

        [Fact]
        public void AnAreaWithALonePointBetweenTwoGapsDrawsNoAreaAcrossTheGaps()
        {
            var chart = new FlexChart(Application.Context)
            {
                ItemsSource = new[] { 10, double.NaN, 20, double.NaN, 30, 40 }.Select((a, i) => new Sale { Month = "M" + i, Amount = a }).ToArray(),
                BindingX = "Month", ChartType = ChartType.Area,
            };
            chart.Series.Add(new ChartSeries { Binding = "Amount" });

            var calls = LaidOutAndDrawn(chart, 400, 300).Calls;

            // the recording canvas writes a path as "M x y L x y ..."; the lone 20 between the two gaps has no area of its
            // own, so the one area filled is that of 30 and 40, and no filled outline reaches back to 10 or 20
            var areas = calls.Where(c => c.Method == "DrawPath" && c.Style == Paint.Style.Fill).Select(c => c.Text.Split(' ')).ToList();
            Assert.Single(areas);
            var xs = areas[0].Select((t, i) => (t, i)).Where(p => p.t == "M" || p.t == "L")
                .Select(p => double.Parse(areas[0][p.i + 1], System.Globalization.CultureInfo.InvariantCulture)).ToList();
            Assert.Equal(chart.AxisX.Convert(4), xs.Min(), 1);
            Assert.Equal(chart.AxisX.Convert(5), xs.Max(), 1);
        }

        static FlexChart ThreeMonths()
        {
            var chart = new FlexChart(Application.Context)
            {
                ItemsSource = new[] { new Sale { Month = "Jan", Amount = 10 }, new Sale { Month = "Feb", Amount = 30 }, new Sale { Month = "Mar", Amount = 20 } },
                BindingX = "Month", ChartType = ChartType.Column,
            };
            chart.Series.Add(new ChartSeries { Binding = "Amount" });
            return chart;
        }

        static void Touch(View view, MotionEventActions action, params float[] xs)
        {
            view.DispatchTouchEvent(new MotionEvent(action, xs, xs.Select(x => 100f).ToArray()));
        }

        [Fact]
        public void AnAnnotationLayerDrawsItsAnnotationsWhereTheyAreAttached()
        {
            var chart = ThreeMonths();
            var layer = new AnnotationLayer(Application.Context);
            chart.Layers.Add(layer);
            layer.Annotations.Add(new Text { Content = "top", Attachment = AnnotationAttachment.DataIndex, PointIndex = 1, Position = AnnotationPosition.Top });
            layer.Annotations.Add(new Circle { Radius = 10, Attachment = AnnotationAttachment.Relative, Location = new C1Point(0.5, 0.5) });
            // absolute: in dips (density 2 here); its text is wider than it, so it is left out
            layer.Annotations.Add(new Rectangle { Width = 20, Height = 10, Location = new C1Point(50, 40), Content = "too wide" });
            layer.Annotations.Add(new Square { Length = 30, IsVisible = false });

            var calls = LaidOutAndDrawn(chart, 400, 300).Calls;

            var plot = chart.PlotRect;
            var text = calls.Single(c => c.Method == "DrawText" && c.Text == "top");
            // centred over the point (the chart's 14-dip font is 28 px), above its top
            Assert.Equal(chart.AxisX.Convert(1), text.Args[0] + new Paint { TextSize = 28 }.MeasureText("top") / 2, 1);
            Assert.True(text.Args[1] < chart.AxisY.Convert(30));
            var circle = calls.First(c => c.Method == "DrawOval").Args;
            Assert.Equal(new[] { plot.Left + plot.Width / 2 - 20, plot.Top + plot.Height / 2 - 20, plot.Left + plot.Width / 2 + 20, plot.Top + plot.Height / 2 + 20 },
                circle.Select(a => (double)a), new Tolerance());
            Assert.Contains(calls, c => c.Method == "DrawRect" && c.Args.SequenceEqual(new[] { 80f, 70f, 120f, 90f }));
            Assert.DoesNotContain(calls, c => c.Text == "too wide");
            Assert.DoesNotContain(calls, c => c.Method == "DrawRect" && c.Args[2] - c.Args[0] == 60);
        }

        class Tolerance : IEqualityComparer<double>
        {
            public bool Equals(double a, double b) => Math.Abs(a - b) < 0.01;
            public int GetHashCode(double a) => 0;
        }

        [Fact]
        public void APinchApartZoomsTheXAxisAboutItsCentreAndADragThenPansWithinTheFirstRange()
        {
            var chart = ThreeMonths();
            chart.Behaviors.Add(new ZoomBehavior { ZoomMode = GestureMode.X });
            chart.Behaviors.Add(new TranslateBehavior());
            LaidOutAndDrawn(chart, 400, 300);
            IChartAxis x = chart.AxisX, y = chart.AxisY;
            double yMin = y.GetMin(), yMax = y.GetMax();
            var centre = chart.AxisX.ConvertBack(200);

            // the fingers go from 100 apart to 200 apart about x = 200: the X range halves about the data there
            Touch(chart, MotionEventActions.PointerDown, 150, 250);
            Touch(chart, MotionEventActions.Move, 100, 300);
            Touch(chart, MotionEventActions.PointerUp, 100, 300);
            LaidOutAndDrawn(chart, 400, 300);
            Assert.Equal(1.5, x.GetMax() - x.GetMin(), 6);
            Assert.Equal(centre, chart.AxisX.ConvertBack(200), 1);
            Assert.Equal(0.5, chart.AxisX.Scale, 6);
            Assert.Equal((yMin, yMax), (y.GetMin(), y.GetMax()));

            // one finger dragged left shows later months, by the data distance it went
            double min = x.GetMin(), step = chart.AxisX.ConvertBack(200) - chart.AxisX.ConvertBack(150);
            Touch(chart, MotionEventActions.Down, 200);
            Touch(chart, MotionEventActions.Move, 190);
            Touch(chart, MotionEventActions.Move, 150);
            Touch(chart, MotionEventActions.Up, 150);
            LaidOutAndDrawn(chart, 400, 300);
            Assert.True(x.GetMin() > min);
            Assert.Equal(1.5, x.GetMax() - x.GetMin(), 6);
            // and never past the first range's end
            Touch(chart, MotionEventActions.Down, 390);
            Touch(chart, MotionEventActions.Move, 380);
            Touch(chart, MotionEventActions.Move, 10);
            Touch(chart, MotionEventActions.Up, 10);
            LaidOutAndDrawn(chart, 400, 300);
            Assert.True(x.GetMax() <= 2.5 + 1e-9);
        }

        [Fact]
        public void ALineMarkerTakenFromTheLayersLeavesTheChart()
        {
            var chart = ThreeMonths();
            var marker = new C1LineMarker(Application.Context);
            chart.Layers.Add(marker);
            Assert.NotNull(marker.Parent);

            chart.Layers.Remove(marker);

            Assert.Null(marker.Parent);
        }

        [Fact]
        public void ALineMarkersPositionChangedHandlerReadsTheNewValues()
        {
            var chart = ThreeMonths();
            var marker = new C1LineMarker(Application.Context);
            chart.Layers.Add(marker);
            LaidOutAndDrawn(chart, 400, 300);
            var seen = new List<double>();
            marker.PositionChanged += (s, e) => seen.Add(marker.X);

            marker.HorizontalPosition = 0.25;
            marker.HorizontalPosition = 0.75;

            // each handler call sees the position it reports, not the one before
            Assert.Equal(2, seen.Count);
            Assert.Equal(chart.AxisX.ConvertBack(chart.PlotRect.Left + 0.75 * chart.PlotRect.Width), seen[1], 3);
            Assert.True(seen[1] > seen[0]);
        }

        [Fact]
        public void AHandlerCancellingTheSymbolsLeavesTheMarkersUndrawn()
        {
            var chart = ThreeMonths();
            chart.ChartType = ChartType.Scatter;
            var asked = 0;
            chart.Series[0].SymbolRendering += (s, e) => { asked++; e.Cancel = true; };

            var calls = LaidOutAndDrawn(chart, 400, 300).Calls;

            Assert.Equal(3, asked);
            Assert.DoesNotContain(calls, c => c.Method == "DrawOval");
        }

        [Fact]
        public void AddingTheFirstPointToAnAnimatedLineChartDrawsIt()
        {
            var sales = new System.Collections.ObjectModel.ObservableCollection<Sale>();
            var chart = new FlexChart(Application.Context)
            {
                ItemsSource = sales, BindingX = "Month", ChartType = ChartType.Line,
                AnimationMode = AnimationMode.Point, UpdateAnimation = new C1Animation { Duration = TimeSpan.Zero, Easing = C1Easing.Linear },
            };
            chart.Series.Add(new ChartSeries { Binding = "Amount" });
            LaidOutAndDrawn(chart, 400, 300);

            sales.Add(new Sale { Month = "Jan", Amount = 10 });
            var calls = LaidOutAndDrawn(chart, 400, 300).Calls;

            Assert.Contains(calls, c => c.Method == "DrawText" && c.Text == "Jan");
        }

        [Fact]
        public void TapsInEachPieSliceHitThatSliceAlsoAcrossTheLeftEdge()
        {
            // four quarters from 45 degrees: the last one runs from 135 to 225, across the left edge
            var pie = new FlexPie(Application.Context)
            {
                ItemsSource = new[] { "A", "B", "C", "D" }.Select(m => new Sale { Month = m, Amount = 1 }).ToArray(),
                BindingName = "Month", Binding = "Amount", StartAngle = 45,
            };

            var slices = LaidOutAndDrawn(pie, 300, 300).Calls.Where(c => c.Method == "DrawPath" && c.Text.StartsWith("A "))
                .Select(c => c.Text.Split(' ').Skip(1).Take(6).Select(t => double.Parse(t, System.Globalization.CultureInfo.InvariantCulture)).ToArray()).ToList();

            // the recording canvas writes an arc as "A left top right bottom start sweep"; each slice is tapped at half its
            // radius, a quarter and three quarters into its sweep
            Assert.Equal(4, slices.Count);
            for (int i = 0; i < slices.Count; i++)
            {
                var a = slices[i];
                double cx = (a[0] + a[2]) / 2, cy = (a[1] + a[3]) / 2, r = (a[2] - a[0]) / 4;
                foreach (var share in new[] { 0.25, 0.75 })
                {
                    var angle = (a[4] + share * a[5]) * Math.PI / 180;
                    Assert.Equal(i, pie.HitTest(new C1Point(cx + r * Math.Cos(angle), cy + r * Math.Sin(angle))).PointIndex);
                }
            }
        }

        public class Shop
        {
            public string Region { get; set; }
            public string City { get; set; }
            public double Sales { get; set; }
        }

        [Fact]
        public void ATwoLevelTreeMapLabelsEachRegionAndEachCityWithItsOwnNameAndValue()
        {
            var map = new C1TreeMap(Application.Context)
            {
                ItemsSource = new[]
                {
                    new Shop { Region = "North", City = "Oslo", Sales = 5 }, new Shop { Region = "North", City = "Bergen", Sales = 3 },
                    new Shop { Region = "South", City = "Rome", Sales = 4 }, new Shop { Region = "South", City = "Nice", Sales = 2 },
                },
                Binding = "Sales", BindingName = "Region,City",
            };
            map.DataLabel.Content = "{name}={value}";
            map.DataLabel.Position = ChartLabelPosition.Center;

            var labels = LaidOutAndDrawn(map, 400, 300).Calls.Where(c => c.Method == "DrawText" && c.Text.Contains("=")).Select(c => c.Text);

            Assert.Equal(new[] { "Bergen=3", "Nice=2", "North=8", "Oslo=5", "Rome=4", "South=6" }, labels.OrderBy(t => t));
        }

        public class Region
        {
            public string Name { get; set; }
            public double Sales { get; set; }
            public Region[] Cities { get; set; }
        }

        [Fact]
        public void ANestedTreeMapFollowsChildrenHeldInAnArray()
        {
            var map = new C1TreeMap(Application.Context)
            {
                ItemsSource = new[]
                {
                    new Region { Name = "North", Sales = 1, Cities = new[] { new Region { Name = "Oslo", Sales = 5 }, new Region { Name = "Bergen", Sales = 3 } } },
                    new Region { Name = "South", Sales = 1, Cities = new[] { new Region { Name = "Rome", Sales = 4 } } },
                },
                Binding = "Sales", BindingName = "Name,Name", ChildItemsPath = "Cities",
            };
            map.DataLabel.Content = "{name}={value}";
            map.DataLabel.Position = ChartLabelPosition.Center;

            var labels = LaidOutAndDrawn(map, 400, 300).Calls.Where(c => c.Method == "DrawText" && c.Text.Contains("=")).Select(c => c.Text);

            Assert.Equal(new[] { "Bergen=3", "North=8", "Oslo=5", "Rome=4", "South=4" }, labels.OrderBy(t => t));
        }

        [Fact]
        public void AFlatTreeMapWithNoNameBindingDrawsNoItems()
        {
            var map = new C1TreeMap(Application.Context)
            {
                ItemsSource = new[] { new Shop { Region = "North", City = "Oslo", Sales = 5 } },
                Binding = "Sales",
            };
            map.DataLabel.Content = "{name}={value}";
            map.DataLabel.Position = ChartLabelPosition.Center;

            var labels = LaidOutAndDrawn(map, 400, 300).Calls.Where(c => c.Method == "DrawText" && c.Text.Contains("="));

            Assert.Empty(labels);
        }

        public class Score
        {
            public double Value { get; set; }
        }

        [Fact]
        public void AHistogramWithItsAutomaticBinWidthLabelsEveryBin()
        {
            var chart = new FlexChart(Application.Context)
            {
                ItemsSource = new[] { 1.3, 2.7, 2.9, 4.1, 5.5, 5.6, 7.2, 3.3, 4.4, 6.1 }.Select(v => new Score { Value = v }).ToArray(),
                BindingX = "Value", ChartType = ChartType.Histogram,
            };
            var histogram = new Histogram { Binding = "Value", BindingX = "Value" };
            chart.Series.Add(histogram);
            chart.DataLabel.Content = "n={y}";
            chart.DataLabel.Position = ChartLabelPosition.Top;

            var labels = LaidOutAndDrawn(chart, 400, 300).Calls.Where(c => c.Method == "DrawText" && c.Text.StartsWith("n=")).Select(c => c.Text);

            // the automatic width (3.5 standard deviations over the cube root of the count) is no round number
            Assert.Equal(histogram.GetValues(0).Select(n => "n=" + n), labels);
            Assert.Equal(10, histogram.GetValues(0).Sum());
        }

        [Fact]
        public void ASeriesOutsideAChartWithItsOwnBindingsHasNoValuesYet()
        {
            var series = new ChartSeries { Binding = "Amount", BindingX = "Month" };

            Assert.Null(series.GetValues(0));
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
