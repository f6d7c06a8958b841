using System.Collections.Generic;
using System.Linq;
using C1.iOS.Chart;
using CoreGraphics;
using UIKit;
using Xunit;

namespace Core.Tests
{
    public class C1iOSChartTests
    {
        public class Sale
        {
            public string Name { get; set; }
            public double Sales { get; set; }
        }

        private static (FlexChart chart, UIViewController root, CGContext ctx) DrawColumns()
        {
            var root = new UIViewController();
            var window = new UIWindow(new CGRect(0, 0, 320, 480)) { RootViewController = root };
            window.MakeKeyAndVisible();
            var chart = new FlexChart { BindingX = "Name", ChartType = ChartType.Column, Frame = new CGRect(0, 0, 300, 200) };
            chart.Series.Add(new ChartSeries { SeriesName = "Sales", Binding = "Sales" });
            chart.ItemsSource = new List<Sale> { new Sale { Name = "North", Sales = 10 }, new Sale { Name = "South", Sales = 30 } };
            root.View.AddSubview(chart);
            chart.LayoutIfNeeded();
            var ctx = new CGContext();
            chart.Render(ctx);
            return (chart, root, ctx);
        }

        [Fact]
        public void FlexChartDrawsTheBoundSeriesAsColumnsWithItsCategoryLabels()
        {
            var (_, _, ctx) = DrawColumns();

            var texts = ctx.Find("DrawString").Select(o => o.Args[0]?.ToString()).ToArray();
            Assert.Contains("North", texts);
            Assert.Contains("South", texts);
            Assert.Contains("Sales", texts);
            // the two columns, after the legend's swatch: South (30) is the taller, both stand on the same base line
            var columns = ctx.Find("FillRect").Select(o => (CGRect)o.Args[0]).Where(r => r.Width > 20).ToArray();
            Assert.Equal(2, columns.Length);
            Assert.True(columns[1].Height > columns[0].Height);
            Assert.Equal((double)columns[0].Bottom, (double)columns[1].Bottom, 3);
        }

        private static void Tap(FlexChart chart, CGPoint pt)
        {
            chart.GestureRecognizers.OfType<UITapGestureRecognizer>().First().Fire(UIGestureRecognizerState.Recognized, pt);
        }

        [Fact]
        public void ATappedColumnShowsTheChartsToolTipContent()
        {
            var (chart, _, ctx) = DrawColumns();
            chart.ToolTipContent = "{y} sold";

            var south = ctx.Find("FillRect").Select(o => (CGRect)o.Args[0]).Where(r => r.Width > 20).Last();
            Tap(chart, new CGPoint(south.GetMidX(), south.GetMidY()));
            Assert.Equal("30 sold", chart.ToolTip.Text);
        }

        [Fact]
        public void ClearingTheLayersDetachesTheLineMarkerAndLaterTapsStillWork()
        {
            var (chart, _, ctx) = DrawColumns();
            var marker = new C1.iOS.Chart.Interaction.C1LineMarker();
            chart.Layers.Add(marker);
            Assert.NotNull(marker.Superview);

            chart.Layers.Clear();
            Assert.Null(marker.Superview);
            var south = ctx.Find("FillRect").Select(o => (CGRect)o.Args[0]).Where(r => r.Width > 20).Last();
            Tap(chart, new CGPoint(south.GetMidX(), south.GetMidY()));
            Assert.Contains("30", chart.ToolTip.Text);
        }

        [Fact]
        public void AnAxisWithoutGridTitleOrFontStylesStillDrawsItsTitle()
        {
            var (chart, _, _) = DrawColumns();
            chart.AxisY.MajorGridStyle = null;
            chart.AxisX.TitleStyle = null;
            chart.AxisX.Title = "Region";
            chart.AxisX.Style = new ChartStyle { FontFamily = null, FontSize = 10 };

            var ctx = new CGContext();
            chart.Render(ctx);
            Assert.Contains("Region", ctx.Find("DrawString").Select(o => o.Args[0]?.ToString()));
        }

        public class Reading
        {
            public string Name { get; set; }
            public double? Value { get; set; }
        }

        [Fact]
        public void LineSymbolsWithAnAlternateStyleDrawTheirMarkersAfterAMissingValue()
        {
            var root = new UIViewController();
            var window = new UIWindow(new CGRect(0, 0, 320, 480)) { RootViewController = root };
            window.MakeKeyAndVisible();
            var chart = new FlexChart { BindingX = "Name", ChartType = ChartType.LineSymbols, Frame = new CGRect(0, 0, 300, 200) };
            chart.Series.Add(new ChartSeries { SeriesName = "Value", Binding = "Value", AltStyle = new ChartStyle { Fill = UIColor.Red } });
            chart.ItemsSource = new List<Reading>
            {
                new Reading { Name = "A" },
                new Reading { Name = "B", Value = -10 },
                new Reading { Name = "C", Value = 30 },
            };
            root.View.AddSubview(chart);
            chart.LayoutIfNeeded();
            var ctx = new CGContext();
            chart.Render(ctx);

            // the missing value leaves a gap; the two markers after it are drawn (past the legend's small swatch),
            // the negative one alone in the alternate red
            var ops = ctx.Operations.ToList();
            var fills = ops.Select((o, i) => (o, i)).Where(t => t.o.Name == "FillEllipseInRect" && ((CGRect)t.o.Args[0]).Width > 10)
                .Select(t => ops.Take(t.i).Last(o => o.Name == "SetFillColor").Args[0].ToString()).ToArray();
            Assert.Equal(2, fills.Length);
            Assert.Contains("(1,0,0,1)", fills[0]);
            Assert.DoesNotContain("(1,0,0,1)", fills[1]);
        }

        public class Point
        {
            public double X { get; set; }
            public double Y { get; set; }
        }

        [Fact]
        public void AreaPointsBoundOutOfOrderAreHitAsTheirOwnItems()
        {
            var root = new UIViewController();
            var window = new UIWindow(new CGRect(0, 0, 320, 480)) { RootViewController = root };
            window.MakeKeyAndVisible();
            var chart = new FlexChart { BindingX = "X", ChartType = ChartType.Area, Frame = new CGRect(0, 0, 300, 200) };
            chart.Series.Add(new ChartSeries { SeriesName = "Y", Binding = "Y" });
            var points = new List<Point>
            {
                new Point { X = 4, Y = 20 }, new Point { X = 1, Y = 5 }, new Point { X = 3, Y = 15 },
                new Point { X = 5, Y = 25 }, new Point { X = 2, Y = 10 },
            };
            chart.ItemsSource = points;
            root.View.AddSubview(chart);
            chart.LayoutIfNeeded();
            chart.Render(new CGContext());

            // the points are drawn in X order, yet a hit on each one inside the plot names the item it came from
            foreach (var p in points.Where(p => p.X > 1 && p.X < 5))
            {
                var hit = chart.HitTest(chart.DataToPoint(new CGPoint(p.X, p.Y)));
                Assert.Same(p, hit.Item);
            }
        }

        [Fact]
        public void DrawingWithoutAValidKeyPresentsTheLicenceAlertWhoseOkRefuses()
        {
            var (_, root, _) = DrawColumns();

            var alert = Assert.IsType<UIAlertController>(root.PresentedViewController);
            Assert.Contains("invalid or missing", alert.Message);
            Assert.Throws<System.UnauthorizedAccessException>(() => alert.Actions.Single().Handler(alert.Actions[0]));
        }
    }
}
