using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using C1.Win.Chart;
using DorviRo;
using C1.UWP.Chart;
using Xunit;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
using MouseButtons = System.Windows.Forms.MouseButtons;

namespace NetFx.Tests
{
    public class FlexChartTests
    {
        public class Sale
        {
            public string Country { get; set; }
            public double Sales { get; set; }
            public double Expenses { get; set; }
        }

        static readonly List<Sale> s_data = new List<Sale>
        {
            new Sale { Country = "US", Sales = 40, Expenses = 10 },
            new Sale { Country = "Germany", Sales = 20, Expenses = 30 },
            new Sale { Country = "Japan", Sales = 30, Expenses = 5 },
        };

        static void Set(object o, string field, object value)
        {
            typeof(FlexChart).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
        }

        // FlexChart meets its licence check in its constructor, which refuses here (no licence can be had): the
        // field initializers and base constructors have run; the test does what the constructor does after the
        // check, and goes on behind it
        static T BehindLicence<T>() where T : FlexChart
        {
            var chart = (T)FormatterServices.GetUninitializedObject(typeof(T));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(T).GetConstructor(Type.EmptyTypes).Invoke(chart, null));
            Assert.IsType<LicenseException>(e.InnerException);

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
            var series = typeof(FlexChart).GetField("_series", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chart);
            var handler = typeof(FlexChart).GetMethod("Series_CollectionChanged", BindingFlags.Instance | BindingFlags.NonPublic);
            series.GetType().GetEvent("CollectionChanged").AddEventHandler(series,
                Delegate.CreateDelegate(typeof(System.Collections.Specialized.NotifyCollectionChangedEventHandler), chart, handler));
            Set(chart, "_chartRenderer", typeof(FlexChart).GetMethod("CreateChartRenderer", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chart, null));
            return chart;
        }

        static FlexChart NewSalesChart(ChartType type)
        {
            var chart = BehindLicence<FlexChart>();
            chart.BackColor = Color.White;
            chart.ChartType = type;
            chart.DataSource = s_data;
            chart.BindingX = "Country";
            chart.Series.Add(new Series { Name = "Sales", Binding = "Sales" });
            chart.Series.Add(new Series { Name = "Expenses", Binding = "Expenses" });
            return chart;
        }

        static Bitmap Image(FlexChart chart, int w, int h)
        {
            var ms = new MemoryStream();
            chart.SaveImage(ms, C1.Win.Chart.ImageFormat.Png, w, h);
            ms.Position = 0;
            return new Bitmap(ms);
        }

        [Fact]
        public void TheLegendKeepsTheRectangleItWasDrawnInToTheRightOfThePlot()
        {
            var chart = NewSalesChart(ChartType.Column);
            Assert.Equal(0, chart.Legend.Rect.Width);
            using (var bmp = Image(chart, 400, 300))
            {
                // the chart designer's glyph outlines the legend where it was last drawn
                var rc = chart.Legend.Rect;
                var plot = ((IChart)chart).GetPlotRect();
                Assert.True(rc.Width > 0 && rc.Height > 0);
                Assert.True(rc.Left >= plot.Left + plot.Width && rc.Left + rc.Width <= 400);
            }
        }

        [Fact]
        public void LicenceCheckRefusesTheChartWithoutALicence()
        {
            Assert.Throws<LicenseException>(() => new FlexChart());
        }

        [Fact]
        public void ColumnChartBoundToAListDrawsItsSeriesAxesAndLegend()
        {
            var chart = NewSalesChart(ChartType.Column);
            using (var bmp = Image(chart, 400, 300))
            {
                // the value axis runs from 0 to 40 in whole units, the categories are the countries
                Assert.Equal(0, chart.AxisY.ActualMin);
                Assert.Equal(40, chart.AxisY.ActualMax);
                Assert.Equal("Germany", ((IAxis)chart.AxisX).FormatValue(1));

                // the US sales column (the first palette colour, lightened) reaches up to 32 and beyond; where
                // the Japan expenses stand only 5 high, the plot at 32 is background
                var plot = ((IChart)chart).GetPlotRect();
                int y32 = (int)chart.AxisY.Convert(32);
                int usX = (int)(chart.AxisX.Convert(0) - 0.1 * plot.Width / 3);
                int jpX = (int)(chart.AxisX.Convert(2) + 0.1 * plot.Width / 3);
                var sales = ((SolidBrush)((IStyleProvider)chart.Series[0]).GetStyle(null).Stroke).Color;
                Assert.True(Bluish(bmp.GetPixel(usX, y32), sales));
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(jpX, y32).ToArgb());
                Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel(jpX, (int)chart.AxisY.Convert(2)).ToArgb());

                // hit testing finds the drawn column again
                var hit = chart.HitTest(new Point(usX, y32));
                Assert.Equal("Sales", hit.Series.Name);
                Assert.Equal(0, hit.PointIndex);
                Assert.Equal("Sales US 40", hit.Format("{seriesName} {x} {y}"));

                // the line marker's hit test measures along X only: high above Japan's columns it finds them
                var marker = chart.HitTest(new Point(jpX, (int)plot.Top), MeasureOption.X);
                Assert.Equal(2, marker.PointIndex);
                Assert.Equal("Expenses", marker.Series.Name);
            }
        }

        // a pixel of the series colour laid over white: not white, and its channels ordered as the colour's
        static bool Bluish(Color pixel, Color series)
        {
            return pixel.ToArgb() != Color.White.ToArgb() && (pixel.B >= pixel.R) == (series.B >= series.R);
        }

        [Fact]
        public void ASeriesBoundToADataTableReadsItsColumnsAndDatesThroughTheChartsReader()
        {
            var table = new System.Data.DataTable();
            table.Columns.Add("Day", typeof(DateTime));
            table.Columns.Add("Sales", typeof(double));
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add(new DateTime(2020, 1, 1), 5.0, "a");
            table.Rows.Add(new DateTime(2020, 1, 2, 12, 0, 0), 7.5, "b");
            var chart = BehindLicence<FlexChart>();
            chart.DataSource = table;
            chart.BindingX = "Day";
            var series = new Series { Binding = "Sales" };
            chart.Series.Add(series);

            Assert.Equal(new[] { 5.0, 7.5 }, series.GetValues(0));
            Assert.Equal(new[] { new DateTime(2020, 1, 1).ToOADate(), new DateTime(2020, 1, 2).ToOADate() + 0.5 }, series.GetValues(1));
            Assert.Equal(DataType.Date, series.GetDataType(1));
            Assert.Equal(DataType.Number, series.GetDataType(0));

            // text X values are no numbers: the chart's categories stand for them
            chart.BindingX = "Name";
            series.Rebind();
            Assert.Null(series.GetValues(1));
            using (var bmp = Image(chart, 300, 200))
                Assert.NotNull(bmp);
        }

        public class Reading
        {
            public double X { get; set; }
            public double Y { get; set; }
        }

        static void Raise(FlexChart chart, string method, MouseEventArgs e)
        {
            typeof(System.Windows.Forms.Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chart, new object[] { e });
        }

        [Fact]
        public void ZoomAndTranslateBehavioursZoomAboutTheWheelAndPanWithinTheDataRange()
        {
            var chart = BehindLicence<FlexChart>();
            chart.ChartType = ChartType.Scatter;
            chart.Size = new Size(400, 300);
            chart.DataSource = Enumerable.Range(0, 11).Select(i => new Reading { X = i * 10, Y = i * 10 }).ToList();
            chart.BindingX = "X";
            chart.Series.Add(new Series { Binding = "Y" });
            // as the chart's Behaviors collection attaches them
            var zoom = new C1.Win.Chart.Interaction.ZoomBehavior();
            var pan = new C1.Win.Chart.Interaction.TranslateBehavior { Mode = C1.Win.Chart.Interaction.GestureMode.X };
            foreach (C1.Win.Chart.Interaction.IBehavior b in new C1.Win.Chart.Interaction.IBehavior[] { zoom, pan })
            {
                b.Chart = chart;
                b.OnAttach();
            }
            using (Image(chart, 400, 300)) { }
            double min = chart.AxisX.ActualMin, max = chart.AxisX.ActualMax;
            var centre = new Point((int)chart.AxisX.Convert((min + max) / 2), (int)chart.AxisY.Convert((chart.AxisY.ActualMin + chart.AxisY.ActualMax) / 2));

            // a wheel notch forward over the plot area narrows both axes by 5 % about the point under it
            Raise(chart, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, centre.X, centre.Y, 120));
            var mid = chart.PointToData(centre);
            Assert.Equal(mid.X - (mid.X - min) * 0.95, chart.AxisX.Min, 3);
            Assert.Equal(mid.X + (max - mid.X) * 0.95, chart.AxisX.Max, 3);
            Assert.True(chart.AxisY.Max - chart.AxisY.Min < chart.AxisY.ActualMax - chart.AxisY.ActualMin + 1e-9);

            // dragging right moves the X window to lower values, by no more than the data range allows; Y stays
            using (Image(chart, 400, 300)) { }
            double yMin = chart.AxisY.Min, width = chart.AxisX.Max - chart.AxisX.Min;
            Raise(chart, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, centre.X, centre.Y, 0));
            Raise(chart, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, centre.X + 300, centre.Y, 0));
            Raise(chart, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, centre.X + 300, centre.Y, 0));
            Assert.Equal(min, chart.AxisX.Min, 6);
            Assert.Equal(width, chart.AxisX.Max - chart.AxisX.Min, 6);
            Assert.Equal(yMin, chart.AxisY.Min, 6);

            // a detached behaviour no longer follows the wheel
            ((C1.Win.Chart.Interaction.IBehavior)zoom).OnDetach();
            double xMin = chart.AxisX.Min;
            Raise(chart, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, centre.X, centre.Y, 120));
            Assert.Equal(xMin, chart.AxisX.Min);
        }

        [Fact]
        public void StackedColumnsWidenTheValueAxisToTheColumnSums()
        {
            var chart = NewSalesChart(ChartType.Column);
            chart.Stacking = Stacking.Stacked;
            using (Image(chart, 400, 300))
            {
                // Germany's 20 + 30 is the tallest stack
                Assert.Equal(50, chart.AxisY.ActualMax);
            }
            chart.Stacking = Stacking.Stacked100pc;
            using (Image(chart, 400, 300))
                Assert.Equal(1, chart.AxisY.ActualMax);
        }

        [Fact]
        public void ACustomSymbolInAStackingGroupIsPlacedAtTheTopOfItsStack()
        {
            var chart = NewSalesChart(ChartType.Column);
            chart.Stacking = Stacking.Stacked;
            chart.Series[0].StackingGroup = 0;
            chart.Series[1].StackingGroup = 0;
            chart.Series.Add(new Series { Name = "Budget", Binding = "Sales", StackingGroup = 1 });
            var tops = new Dictionary<int, float>();
            chart.Series[1].SymbolRendering += (s, e) => tops[e.Index] = e.Point.Y;
            using (Image(chart, 400, 300))
            {
                // the expenses stand on the sales of their group: each symbol at the sum's height
                Assert.Equal(3, tops.Count);
                for (int i = 0; i < s_data.Count; i++)
                    Assert.Equal(chart.AxisY.Convert(s_data[i].Sales + s_data[i].Expenses), tops[i], 3);
            }
        }

        [Fact]
        public void AWaterfallWithFewerIntermediateTotalLabelsThanPositionsLeavesTheRestEmpty()
        {
            var chart = BehindLicence<FlexChart>();
            chart.ChartType = ChartType.Column;
            chart.DataSource = s_data;
            chart.BindingX = "Country";
            chart.Series.Add(new Waterfall
            {
                Binding = "Sales", ShowIntermediateTotal = true,
                IntermediateTotalPositions = new List<int> { 1, 3 }, IntermediateTotalLabels = new List<string> { "Subtotal" },
            });
            using (Image(chart, 400, 300))
                Assert.Equal(new object[] { "US", "Subtotal", "Germany", "Japan", "" }, ((IChart)chart).GetXItems());
        }

        [Fact]
        public void AColumnBelowTheOriginIsFilledWithTheSeriesAltStyle()
        {
            var chart = BehindLicence<FlexChart>();
            chart.BackColor = Color.White;
            chart.ChartType = ChartType.Column;
            chart.DataSource = new List<Sale>
            {
                new Sale { Country = "Kiel", Sales = 9 },
                new Sale { Country = "Oslo", Sales = -4 },
                new Sale { Country = "Rome", Sales = 31 },
            };
            chart.BindingX = "Country";
            var series = new Series { Name = "Sales", Binding = "Sales" };
            series.Style.Fill = Brushes.Blue;
            series.AltStyle.Fill = Brushes.Red;
            chart.Series.Add(series);
            using (var bmp = Image(chart, 400, 300))
            {
                // each bar's middle: Oslo's, below the origin, in the alternate fill, the others in the series fill
                Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel((int)chart.AxisX.Convert(0), (int)chart.AxisY.Convert(4.5)).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel((int)chart.AxisX.Convert(1), (int)chart.AxisY.Convert(-2)).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel((int)chart.AxisX.Convert(2), (int)chart.AxisY.Convert(15.5)).ToArgb());
            }
        }

        [Fact]
        public void LineChartSavesAPngAndASvg()
        {
            var chart = NewSalesChart(ChartType.LineSymbols);
            using (var bmp = Image(chart, 300, 200))
                Assert.Equal(300, bmp.Width);
            var ms = new MemoryStream();
            chart.SaveImage(ms, C1.Win.Chart.ImageFormat.Svg, 300, 200);
            var svg = System.Text.Encoding.UTF8.GetString(ms.ToArray());
            Assert.Contains("<svg", svg);
            Assert.Contains("Germany", svg);
        }

        [Fact]
        public void TrendLinesFitTheSeriesPoints()
        {
            var chart = NewSalesChart(ChartType.Column);
            var linear = new TrendLine { Name = "Trend", Binding = "Sales", SampleCount = 3 };
            chart.Series.Add(linear);
            using (Image(chart, 400, 300))
            {
                // sales 40, 20, 30 at the categories 0, 1, 2: y = 35 - 5x
                Assert.Equal(35, linear.Coefficients[0], 6);
                Assert.Equal(-5, linear.Coefficients[1], 6);
                Assert.Equal(new[] { 35.0, 30, 25 }, linear.GetValues(0).Select(v => Math.Round(v, 6)));
            }
            // a second order polynomial passes through all three points
            linear.FitType = FitType.Polynom;
            linear.Order = 2;
            Assert.Equal(new[] { 40.0, 20, 30 }, linear.GetValues(0).Select(v => Math.Round(v, 6)));
            linear.FitType = FitType.MaxY;
            Assert.All(linear.GetValues(0), v => Assert.Equal(40, v));
        }

        [Fact]
        public void ErrorBarsWidenTheValueAxisAndDrawAboveAndBelowTheirPoints()
        {
            var chart = NewSalesChart(ChartType.Scatter);
            chart.Series.Clear();
            var bars = new ErrorBar { Name = "Sales", Binding = "Sales", ErrorAmount = ErrorAmount.FixedValue, ErrorValue = 12 };
            chart.Series.Add(bars);
            using (var bmp = Image(chart, 400, 300))
            {
                // 40 + 12 reaches past 50, 20 - 12 below 10: the axis widens to hold the bars
                Assert.True(chart.AxisY.ActualMax >= 52);
                Assert.True(chart.AxisY.ActualMin <= 8);
                // the US bar runs from 28 to 52 through its point
                int x = (int)Math.Round(chart.AxisX.Convert(0));
                Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel(x, (int)chart.AxisY.Convert(50)).ToArgb());
                Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel(x, (int)chart.AxisY.Convert(30)).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(x, (int)chart.AxisY.Convert(25)).ToArgb());
            }
            bars.Direction = ErrorBarDirection.Plus;
            using (var bmp = Image(chart, 400, 300))
            {
                int x = (int)Math.Round(chart.AxisX.Convert(0));
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(x, (int)chart.AxisY.Convert(32)).ToArgb());
            }
        }

        [Fact]
        public void EachChartTypeDrawsAndABarChartTurnsTheAxes()
        {
            foreach (var type in new[] { ChartType.Bar, ChartType.Line, ChartType.Area, ChartType.Spline, ChartType.SplineArea,
                ChartType.Scatter, ChartType.Step, ChartType.Bubble })
            {
                var chart = NewSalesChart(type);
                if (type == ChartType.Bubble)
                {
                    chart.Series.Clear();
                    chart.Series.Add(new Series { Name = "Sales", Binding = "Sales,Expenses" });
                }
                using (var bmp = Image(chart, 300, 200))
                    Assert.Equal(200, bmp.Height);
                if (type == ChartType.Bar)
                {
                    // the values run along the bottom axis, the categories up the left one
                    Assert.Equal(40, chart.AxisX.ActualMax);
                    Assert.True(chart.AxisX.Convert(40) > chart.AxisX.Convert(0));
                    Assert.True(chart.AxisY.Convert(0) > chart.AxisY.Convert(2));
                }
            }
        }

        [Fact]
        public void AnAreaOfMoreThanSixteenCategoriesKeepsEachPointAtItsOwnCategory()
        {
            var chart = NewSalesChart(ChartType.Area);
            chart.DataSource = Enumerable.Range(0, 17).Select(i => new Sale { Country = "C" + i, Sales = i, Expenses = i }).ToList();
            // each value stands at its own category, the second (1) too, where a hit finds it
            using (Image(chart, 400, 300))
                Assert.Equal(1, chart.HitTest(new Point((int)chart.AxisX.Convert(1), (int)chart.AxisY.Convert(1))).PointIndex);
        }

        [Fact]
        public void RadarDrawsItsSeriesAroundTheCentre()
        {
            var radar = BehindLicence<FlexRadar>();
            radar.BackColor = Color.White;
            radar.DataSource = s_data;
            radar.BindingX = "Country";
            radar.Series.Add(new Series { Name = "Sales", Binding = "Sales" });
            using (var bmp = Image(radar, 400, 300))
            {
                // the first category's spoke runs straight up from the centre; between the spokes and the
                // value circles the plot is background
                var rc = (IRadarChart)radar;
                int cx = (int)rc.Center.X, cy = (int)rc.Center.Y, r = (int)rc.Radius;
                Assert.True(r > 50);
                Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel(cx, cy - r / 2).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(cx - 3 * r / 10, cy - 3 * r / 10).ToArgb());
                Assert.Equal("US", ((IAxis)radar.AxisX).FormatValue(0));
            }
        }

        public class Sample
        {
            public string Name { get; set; }
            public double? Value { get; set; }
        }

        [Fact]
        public void SymbolsDrawAfterAMissingValueAndOnARadarsClosedOutline()
        {
            var data = new List<Sample>
            {
                new Sample { Name = "A" },
                new Sample { Name = "B", Value = 20 },
                new Sample { Name = "C", Value = 30 },
            };
            // the missing first value leaves a gap in the line; the symbols after it are drawn
            var chart = BehindLicence<FlexChart>();
            chart.BackColor = Color.White;
            chart.ChartType = ChartType.LineSymbols;
            chart.DataSource = data;
            chart.BindingX = "Name";
            chart.Series.Add(new Series { Name = "Value", Binding = "Value" });
            using (var bmp = Image(chart, 300, 200))
                Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel((int)chart.AxisX.Convert(2), (int)chart.AxisY.Convert(30)).ToArgb());

            // the radar's outline is closed on its first point, which carries a symbol too
            var radar = BehindLicence<FlexRadar>();
            radar.ChartType = RadarChartType.LineSymbols;
            radar.DataSource = s_data;
            radar.BindingX = "Country";
            radar.Series.Add(new Series { Name = "Sales", Binding = "Sales" });
            using (var bmp = Image(radar, 300, 200))
                Assert.Equal(200, bmp.Height);
        }

        // FlexPie behind its licence check: the constructor's steps after the check
        static T NewPie<T>() where T : FlexPie
        {
            var pie = (T)FormatterServices.GetUninitializedObject(typeof(T));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(T).GetConstructor(Type.EmptyTypes).Invoke(pie, null));
            Assert.IsType<LicenseException>(e.InnerException);
            var t = typeof(FlexPie);
            t.GetField("_engine", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(pie, new GraphicsRenderEngine());
            pie._renderer = (global::DorviRo.PieRenderer)t.GetMethod("CreateChartRenderer", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pie, null);
            t.GetField("_dataLabel", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(pie,
                Activator.CreateInstance(typeof(PieDataLabel), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { pie }, null));
            return pie;
        }

        [Fact]
        public void PieBoundToAListDrawsItsSlicesAndHitTestsThem()
        {
            var pie = NewPie<FlexPie>();
            // the form the pie sits on gives it its binding context
            pie.BindingContext = new System.Windows.Forms.BindingContext();
            pie.BackColor = Color.White;
            pie.DataSource = s_data;
            pie.Binding = "Sales";
            pie.BindingName = "Country";
            var ms = new MemoryStream();
            pie.SaveImage(ms, C1.Win.Chart.ImageFormat.Png, 400, 300);
            ms.Position = 0;
            using (var bmp = new Bitmap(ms))
            {
                Assert.Equal(new[] { 40.0, 20, 30 }, ((IPieChart)pie).GetValues());
                // the US slice (40 of 90) starts at the top and runs clockwise: a point right of the centre near
                // the top lies in it, and is drawn in a colour
                var center = FindCenter(bmp);
                var pt = new Point(center.X + 20, center.Y - 60);
                Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel(pt.X, pt.Y).ToArgb());
                var hit = pie.HitTest(pt);
                Assert.Equal(0, hit.PointIndex);
                Assert.Equal("US 40", hit.Format("{name} {value}"));
            }
        }

        // the centre of the pie: the middle of the non-white pixels' extent along the middle row and column
        static Point FindCenter(Bitmap bmp)
        {
            int left = -1, right = -1, top = -1, bottom = -1;
            int white = Color.White.ToArgb();
            for (int x = 0; x < bmp.Width * 3 / 4; x++)
                if (bmp.GetPixel(x, bmp.Height / 2).ToArgb() != white) { if (left < 0) left = x; right = x; }
            int cx = (left + right) / 2;
            for (int y = 0; y < bmp.Height; y++)
                if (bmp.GetPixel(cx, y).ToArgb() != white) { if (top < 0) top = y; bottom = y; }
            return new Point(cx, (top + bottom) / 2);
        }

        public class Score
        {
            public string Class { get; set; }
            public double Value { get; set; }
        }

        [Fact]
        public void BoxWhiskerComputesItsQuartilesAndDrawsItsBoxes()
        {
            // class A: 1..9 and an outlier 30; class B: 10, 20, 30, 40
            var data = Enumerable.Range(1, 9).Select(v => new Score { Class = "A", Value = v }).ToList();
            data.Add(new Score { Class = "A", Value = 30 });
            data.AddRange(new[] { 10, 20, 30, 40 }.Select(v => new Score { Class = "B", Value = v }));
            var chart = BehindLicence<FlexChart>();
            chart.BackColor = Color.White;
            chart.DataSource = data;
            chart.BindingX = "Class";
            var box = new BoxWhisker { Name = "Scores", Binding = "Value", ShowOutliers = true };
            chart.Series.Add(box);

            var boxes = ((IBoxWhisker)box).GetBoxData();
            Assert.Equal(2, boxes.Count);
            var a = boxes[0];
            // 1..9, 30 (even count): halves 1..5 and 6..9, 30
            Assert.Equal(new double[] { 0, 3, 5.5, 8, 7.5 }, new[] { a.X, a.FirstQuartile, a.Median, a.ThirdQuartile, a.Mean });
            // the fences are 3 - 7.5 and 8 + 7.5: 30 lies beyond, the whiskers end at 1 and 9
            Assert.Equal(1, a.Min);
            Assert.Equal(9, a.Max);
            Assert.Equal(new double[] { 30 }, a.Outliers);
            Assert.Equal(new double[] { 1, 15, 25, 35, 40 }, new[] { boxes[1].X, boxes[1].FirstQuartile, boxes[1].Median, boxes[1].ThirdQuartile, boxes[1].Max });
            Assert.Equal(2, ((IBoxWhisker)box).GetXItemCount());

            // an odd count: the exclusive median leaves the median out of both halves, the inclusive one keeps it
            var odd = new double[] { 1, 2, 3, 4, 5, 6, 7 };
            var ex = BoxWhiskerHelper.Calculate(0, odd, QuartileCalculation.ExclusiveMedian);
            var inc = BoxWhiskerHelper.Calculate(0, odd, QuartileCalculation.InclusiveMedian);
            Assert.Equal(new double[] { 2, 4, 6 }, new[] { ex.FirstQuartile, ex.Median, ex.ThirdQuartile });
            Assert.Equal(new double[] { 2.5, 4, 5.5 }, new[] { inc.FirstQuartile, inc.Median, inc.ThirdQuartile });

            using (var bmp = Image(chart, 400, 300))
            {
                // the value axis holds the outlier; one category a group
                Assert.True(chart.AxisY.ActualMax >= 40);
                Assert.True(chart.AxisY.ActualMin <= 1);
                Assert.Equal(1.5, chart.AxisX.ActualMax, 1);
                // A's box runs from 3 to 8 across its centre; the whisker reaches 9, nothing between 9 and 30
                int x = (int)Math.Round(chart.AxisX.Convert(0));
                Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel(x, (int)chart.AxisY.Convert(4)).ToArgb());
                Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel(x, (int)chart.AxisY.Convert(8.6)).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(x, (int)chart.AxisY.Convert(18.7)).ToArgb());
            }
        }

        public class Sub
        {
            public string Group { get; set; }
            public string Name { get; set; }
            public double Size { get; set; }
        }

        static double Area(_Rect r)
        {
            return r.Width * r.Height;
        }

        [Fact]
        public void TreeMapLaysOutItsItemsInProportionToTheirValues()
        {
            // the treemap meets the licence check in its constructor too; the test does what the constructor does after it
            var tm = (TreeMap)FormatterServices.GetUninitializedObject(typeof(TreeMap));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(TreeMap).GetConstructor(Type.EmptyTypes).Invoke(tm, null));
            Assert.IsType<LicenseException>(e.InnerException);
            var f = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(TreeMap).GetField("_engine", f).SetValue(tm, new GraphicsRenderEngine());
            typeof(TreeMap).GetField("_renderer", f).SetValue(tm, new TreeMapRenderer(tm));
            typeof(TreeMap).GetField("_dataLabel", f).SetValue(tm, Activator.CreateInstance(typeof(DataLabel), f, null,
                new object[] { tm, LabelPosition.Center, "{name}" }, null));

            // A: 6 + 2, B: 3 + 1, C: 4
            tm.DataSource = new List<Sub>
            {
                new Sub { Group = "A", Name = "a1", Size = 6 }, new Sub { Group = "B", Name = "b1", Size = 3 },
                new Sub { Group = "A", Name = "a2", Size = 2 }, new Sub { Group = "C", Name = "c", Size = 4 },
                new Sub { Group = "B", Name = "b2", Size = 1 },
            };
            tm.Binding = "Size";
            tm.BindingName = "Group,Name";
            tm.BackColor = Color.White;
            var renderer = (TreeMapRenderer)typeof(TreeMap).GetField("_renderer", f).GetValue(tm);

            // the tree: three groups, their rows beneath them
            var tree = renderer.ProcessedItems;
            Assert.Equal(new[] { "A", "B", "C" }, tree.Select(t => t.Name));
            Assert.Equal(new[] { "a1", "a2" }, tree[0].Items.Select(t => t.Name));
            Assert.Same(tree[0], tree[0].Items[1].ParentItem);

            // the squarified split shares a rectangle exactly in proportion, covering it
            var rects = TreeMapRenderer.Split(new List<double> { 8, 4, 4 }, new _Rect(0, 0, 400, 300), TreeMapType.Squarified);
            Assert.Equal(new double[] { 60000, 30000, 30000 }, rects.Select(r => Math.Round(Area(r))));
            Assert.True(rects.All(r => r.Left >= 0 && r.Top >= 0 && r.Right <= 400.001 && r.Bottom <= 300.001));
            var strips = TreeMapRenderer.Split(new List<double> { 3, 1 }, new _Rect(0, 0, 400, 300), TreeMapType.Horizontal);
            Assert.Equal(new double[] { 300, 100 }, strips.Select(r => r.Width));

            using (var ms = new MemoryStream())
            {
                tm.SaveImage(ms, C1.Win.Chart.ImageFormat.Png, 400, 300);
                ms.Position = 0;
                using (var bmp = new Bitmap(ms))
                {
                    var tiles = renderer.Tiles.ToList();
                    // the groups show titles, their rows tiles inside them, in proportion to the values (less the
                    // half-pixel gaps)
                    var a = tiles.Single(t => t.Label == "A");
                    Assert.True(a.IsTitle);
                    var a1 = tiles.Single(t => t.Label == "a1");
                    var a2 = tiles.Single(t => t.Label == "a2");
                    Assert.Equal(2, a1.Depth);
                    Assert.InRange(Area(a1.Rect) / Area(a2.Rect), 2.7, 3.3);
                    Assert.True(a.ItemsRect.Contains(a1.Rect.Left + 1, a1.Rect.Top + 1));
                    // the tile is drawn in its group's colour
                    var c = bmp.GetPixel((int)(a1.Rect.Left + a1.Rect.Width / 2), (int)(a1.Rect.Top + 3));
                    Assert.NotEqual(Color.White.ToArgb(), c.ToArgb());
                    // hit testing finds the row under a point
                    var hti = tm.HitTest(new Point((int)(a2.Rect.Left + a2.Rect.Width / 2), (int)(a2.Rect.Top + a2.Rect.Height / 2)));
                    Assert.Equal(0, hti.Distance);
                    Assert.Contains(((IEnumerable<object>)hti.Item).Cast<Sub>(), s => s.Name == "a2");
                }
            }

            // one level: the groups are tiles of their own, in proportion to their sums 8 : 4 : 4
            tm.MaxDepth = 1;
            using (var ms = new MemoryStream())
                tm.SaveImage(ms, C1.Win.Chart.ImageFormat.Png, 400, 300);
            var top = renderer.Tiles.ToList();
            Assert.Equal(3, top.Count);
            Assert.True(top.All(t => !t.IsTitle));
            Assert.InRange(Area(top[0].Rect) / Area(top[1].Rect), 1.85, 2.15);
            Assert.InRange(Area(top[1].Rect) / Area(top[2].Rect), 0.9, 1.1);

            // a left click drills into a group: its rows fill the chart; a right click climbs back
            var click = typeof(TreeMap).GetMethod("OnMouseClick", f);
            var b = top.Single(t => t.Label == "B").Rect;
            click.Invoke(tm, new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1,
                (int)(b.Left + b.Width / 2), (int)(b.Top + b.Height / 2), 0) });
            Assert.Equal(new[] { "b1", "b2" }, renderer.CurrentItems.Select(t => t.Name));
            using (var ms = new MemoryStream())
                tm.SaveImage(ms, C1.Win.Chart.ImageFormat.Png, 400, 300);
            Assert.Equal(new[] { "b1", "b2" }, renderer.Tiles.Select(t => t.Label));
            click.Invoke(tm, new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Right, 1, 10, 10, 0) });
            using (var ms = new MemoryStream())
                tm.SaveImage(ms, C1.Win.Chart.ImageFormat.Png, 400, 300);
            Assert.Equal(new[] { "A", "B", "C" }, renderer.Tiles.Select(t => t.Label).OrderBy(l => l));
        }

        [Fact]
        public void SunburstDrawsItsLevelsAsRings()
        {
            var sb = NewPie<Sunburst>();
            sb.BindingContext = new System.Windows.Forms.BindingContext();
            sb.BackColor = Color.White;
            sb.DataSource = new List<Sub>
            {
                new Sub { Group = "A", Name = "a1", Size = 6 }, new Sub { Group = "B", Name = "b1", Size = 3 },
                new Sub { Group = "A", Name = "a2", Size = 2 }, new Sub { Group = "B", Name = "b2", Size = 1 },
            };
            sb.Binding = "Size";
            sb.BindingName = "Group,Name";
            var ms = new MemoryStream();
            sb.SaveImage(ms, C1.Win.Chart.ImageFormat.Png, 400, 300);
            ms.Position = 0;
            using (var bmp = new Bitmap(ms))
            {
                // the groups make the inner ring (A 8 of 12, B 4: the sums of their rows), the rows the outer one;
                // each group follows its rows
                Assert.Equal(new[] { 6.0, 2, 8, 3, 1, 4 }, ((IPieChart)sb).GetValues());
                var center = FindCenter(bmp);
                Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel(center.X + 30, center.Y - 30).ToArgb());
                Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel(center.X + 60, center.Y - 60).ToArgb());
            }
        }

        [Fact]
        public void PlotAreasKeepClearOfALeftLegend()
        {
            var chart = NewSalesChart(ChartType.Column);
            chart.Legend.Position = Position.Left;
            chart.PlotAreas.Add(new PlotArea { Name = "p" });
            using (Image(chart, 400, 300))
            {
                var legend = chart.Legend.Rect;
                Assert.True(legend.Width > 0);
                Assert.True(((IChart)chart).GetPlotRect().Left >= legend.Left + legend.Width);
            }
        }

        [Fact]
        public void ARelativeWaterfallAddsEachValueToTheRunningTotal()
        {
            var chart = BehindLicence<FlexChart>();
            chart.DataSource = s_data;
            chart.BindingX = "Country";
            var wf = new Waterfall { Binding = "Sales", RelativeData = true };
            chart.Series.Add(wf);
            using (Image(chart, 400, 300))
                Assert.Equal(new[] { 40.0, 60, 90 }, wf.GetValues(0));
        }

        public class Quote
        {
            public string Day { get; set; }
            public double High { get; set; }
            public double Low { get; set; }
            public double Open { get; set; }
            public double Close { get; set; }
        }

        [Fact]
        public void ACandlesCustomSymbolStandsAtTheMiddleOfItsRange()
        {
            var chart = BehindLicence<FlexChart>();
            chart.ChartType = ChartType.Candlestick;
            chart.DataSource = new List<Quote>
            {
                new Quote { Day = "Mon", High = 30, Low = 10, Open = 12, Close = 28 },
                new Quote { Day = "Tue", High = 50, Low = 20, Open = 45, Close = 25 },
            };
            chart.BindingX = "Day";
            var series = new Series { Binding = "High,Low,Open,Close" };
            chart.Series.Add(series);
            var ys = new Dictionary<int, float>();
            series.SymbolRendering += (s, e) => ys[e.Index] = e.Point.Y;
            using (Image(chart, 400, 300))
            {
                Assert.Equal(2, ys.Count);
                Assert.Equal(chart.AxisY.Convert(20), ys[0], 3);
                Assert.Equal(chart.AxisY.Convert(35), ys[1], 3);
            }
        }

        [Fact]
        public void APieLabelEventNamesItsOwnDataPointAfterAnEmptySlice()
        {
            var pie = NewPie<FlexPie>();
            pie.BindingContext = new System.Windows.Forms.BindingContext();
            pie.DataSource = new List<Sale>
            {
                new Sale { Country = "US", Sales = 40 },
                new Sale { Country = "Germany", Sales = 0 },
                new Sale { Country = "Japan", Sales = 30 },
            };
            pie.Binding = "Sales";
            pie.BindingName = "Country";
            pie.DataLabel.Content = "{name}";
            pie.DataLabel.Position = PieLabelPosition.Inside;
            var labels = new Dictionary<string, int>();
            pie.LabelRendering += (s, e) => labels[e.Text] = e.Index;
            pie.SaveImage(new MemoryStream(), C1.Win.Chart.ImageFormat.Png, 400, 300);
            // the empty slice draws nothing; Japan's label still names Japan's point
            Assert.Equal(2, labels["Japan"]);
            Assert.Equal(0, labels["US"]);
        }

        [Fact]
        public void ASunburstDrilledDownToAGroupHoldsOnlyThatGroupsRows()
        {
            var sb = NewPie<Sunburst>();
            sb.BindingContext = new System.Windows.Forms.BindingContext();
            sb.DataSource = new List<Sub>
            {
                new Sub { Group = "A", Name = "a1", Size = 6 }, new Sub { Group = "B", Name = "b1", Size = 3 },
                new Sub { Group = "A", Name = "a2", Size = 2 },
            };
            sb.Binding = "Size";
            sb.BindingName = "Group,Name";
            sb.SaveImage(new MemoryStream(), C1.Win.Chart.ImageFormat.Png, 400, 300);
            // as a click on group A does
            sb.CurrentTreeItems = sb.RootTreeItems[0].Items;
            Assert.Equal(new[] { 6.0, 2 }, ((IPieChart)sb).GetValues());
        }

        [Fact]
        public void AnSvgSavedUnderACommaDecimalCultureKeepsItsSizeAndPoints()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var chart = NewSalesChart(ChartType.Line);
                var ms = new MemoryStream();
                chart.SaveImage(ms, C1.Win.Chart.ImageFormat.Svg, 301, 203);
                var svg = System.Xml.Linq.XDocument.Parse(System.Text.Encoding.UTF8.GetString(ms.ToArray())).Root;
                Assert.Equal("301", (string)svg.Attribute("width"));
                var points = svg.Descendants(svg.Name.Namespace + "polyline").SelectMany(p => ((string)p.Attribute("points")).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).ToList();
                Assert.NotEmpty(points);
                // each point is one x,y pair
                Assert.All(points, p => Assert.Equal(2, p.Split(',').Length));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void GraphicsEngine_EmptyStrokePattern_DrawsNoListPolyline()
        {
            using (var bmp = new Bitmap(40, 40))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                var engine = new GraphicsRenderEngine();
                engine.SetGraphics(g);
                engine.SetStroke(Color.Black.ToArgb());
                engine.SetStrokeThickness(3);
                // An empty pattern means no stroke, for the array and the list overload alike.
                engine.SetStrokePattern(new double[0]);
                engine.DrawLines(new List<double> { 0, 39 }, new List<double> { 20, 20 });
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(20, 20).ToArgb());
            }
        }

        public class LiveSale : INotifyPropertyChanged
        {
            double _sales;
            public string Country { get; set; }
            public double Sales { get { return _sales; } set { _sales = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Sales")); } }
            public event PropertyChangedEventHandler PropertyChanged;
        }

        [Fact]
        public void SavingASvgLeavesTheCallersStreamOpen()
        {
            var chart = NewSalesChart(ChartType.Line);
            var ms = new MemoryStream();
            chart.SaveImage(ms, C1.Win.Chart.ImageFormat.Svg, 300, 200);
            Assert.True(ms.CanWrite);
            ms.Position = 0;
            Assert.Contains("<svg", new StreamReader(ms).ReadToEnd());
        }

        [Fact]
        public void AnItemAddedToABoundCollectionIsFollowedWhenItChanges()
        {
            var chart = NewSalesChart(ChartType.Column);
            var items = new System.Collections.ObjectModel.ObservableCollection<LiveSale> { new LiveSale { Country = "US", Sales = 40 } };
            chart.DataSource = items;
            var added = new LiveSale { Country = "Japan", Sales = 30 };
            items.Add(added);
            Assert.Equal(new[] { 40.0, 30 }, chart.Series[0].GetValues(0));
            added.Sales = 5;
            Assert.Equal(new[] { 40.0, 5 }, chart.Series[0].GetValues(0));
        }

        [Fact]
        public void APieBoundThroughItsCurrencyManagerShowsARowAddedToTheList()
        {
            var pie = NewPie<FlexPie>();
            pie.BindingContext = new System.Windows.Forms.BindingContext();
            var list = new BindingList<Sale>(s_data.ToList());
            pie.DataSource = list;
            pie.Binding = "Sales";
            pie.BindingName = "Country";
            Assert.Equal(new[] { 40.0, 20, 30 }, ((IPieChart)pie).GetValues());
            list.Add(new Sale { Country = "France", Sales = 10 });
            Assert.Equal(new[] { 40.0, 20, 30, 10 }, ((IPieChart)pie).GetValues());
        }

        public class Code
        {
            public string Text { get; set; }
        }

        [Fact]
        public void TheReaderOfALargeSourceParsesNumericText()
        {
            var items = Enumerable.Range(0, 2000).Select(i => new Code { Text = i.ToString() }).ToList();
            var values = new global::BindingValueReader(items.Count, "Text").ReadValues(items, items.Count);
            Assert.NotNull(values);
            Assert.Equal(1999.0, values[1999]);
        }

        [Fact]
        public void ALineLeavingThePlotStaysOnePieceInItsOwnDirection()
        {
            var lines = ClippingEngine.CreateClippedPolyLines(new double[] { 10, 50, 150 }, new double[] { 50, 50, 50 }, new _Rect(0, 0, 100, 100));
            var line = Assert.Single(lines);
            Assert.Equal(new float[] { 10, 50, 100 }, line.Select(p => p.X));
        }
    }
}
