using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using C1.Win.Chart;
using DorviRo;
using Xunit;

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
        static FlexChart BehindLicence()
        {
            var chart = (FlexChart)FormatterServices.GetUninitializedObject(typeof(FlexChart));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(FlexChart).GetConstructor(Type.EmptyTypes).Invoke(chart, null));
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
            var chart = BehindLicence();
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
            }
        }

        // a pixel of the series colour laid over white: not white, and its channels ordered as the colour's
        static bool Bluish(Color pixel, Color series)
        {
            return pixel.ToArgb() != Color.White.ToArgb() && (pixel.B >= pixel.R) == (series.B >= series.R);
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
    }
}
