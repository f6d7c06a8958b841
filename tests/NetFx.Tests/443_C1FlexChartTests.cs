using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using C1.Win.BeldaTor;
using Xunit;
using Doc = C1.Win.BeldaTor.FlexChart;
using W = C1.Win.Chart;

namespace NetFx.Tests
{
    // The document's chart on a page (443's src/C1/Win/BeldaTor/FlexChart): a RenderFlexChart's fragment draws its chart through 549's
    // FlexChart, which checks its licence in its constructor and refuses here.
    public class C1FlexChartDocumentTests
    {
        // a FlexChart behind its licence check: the constructor refuses after its field initializers have run; the rest of
        // its steps are done here, as 549's tests do
        static W.FlexChart FlexChartBehindLicence()
        {
            var chart = (W.FlexChart)FormatterServices.GetUninitializedObject(typeof(W.FlexChart));
            var refused = Assert.Throws<TargetInvocationException>(() => typeof(W.FlexChart).GetConstructor(Type.EmptyTypes).Invoke(chart, null));
            Assert.IsType<LicenseException>(refused.InnerException);
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            Func<string, FieldInfo> field = name => typeof(W.FlexChart).GetField(name, flags);
            chart._ax.Chart = chart;
            chart._ay.Chart = chart;
            field("_dataLabel").SetValue(chart, Activator.CreateInstance(typeof(W.DataLabel), flags, null, new object[] { chart, DorviRo.LabelPosition.None, null }, null));
            field("_options").SetValue(chart, Activator.CreateInstance(typeof(W.ChartOptions), flags, null, new object[] { chart }, null));
            field("_engineDx").SetValue(chart, new W.DxRenderEngine(chart));
            var series = field("_series").GetValue(chart);
            series.GetType().GetEvent("CollectionChanged").AddEventHandler(series, Delegate.CreateDelegate(
                typeof(System.Collections.Specialized.NotifyCollectionChangedEventHandler), chart, typeof(W.FlexChart).GetMethod("Series_CollectionChanged", flags)));
            field("_chartRenderer").SetValue(chart, typeof(W.FlexChart).GetMethod("CreateChartRenderer", flags).Invoke(chart, null));
            return chart;
        }

        // a column chart of one series over three categories, on a page of 400 x 300 pixels
        static C1Page PageWithChart(RenderFlexChart renderChart)
        {
            var chart = new Doc.Chart { ChartType = DorviRo.ChartType.Column, XItems = new object[] { "A", "B", "C" } };
            chart.AxisY.Min = 0;
            chart.AxisY.Max = 40;
            chart.Legend.Position = DorviRo.Position.None;
            var series = new Doc.Series { Text = "Sales" };
            series.Columns.Add(new Doc.SeriesColumn { Values = new double[] { 10, 30, 20 } });
            chart.Series.Add(series);
            renderChart.Chart = chart;
            var page = new C1Page(new BeldaTor()) { FullWidth = 400, FullHeight = 300 };
            page.Fragments.Add(new RenderFlexChartFragment(renderChart) { Bounds = new C1.Win.Interop.Rect(0, 0, 400, 300) });
            return page;
        }

        static System.Drawing.Bitmap DrawPage(C1Page page)
        {
            var bmp = new System.Drawing.Bitmap(400, 300);
            using (var g = System.Drawing.Graphics.FromImage(bmp))
            using (var gdi = new C1.Win.BeldaTor.Util.C1GdiGraphics(g))
                page.Draw(gdi, new C1.Win.Interop.Point(0, 0), null, null, DrawAttrs.Whiten);
            return bmp;
        }

        static bool IsWhite(System.Drawing.Color c) { return c.R > 245 && c.G > 245 && c.B > 245; }

        [Fact]
        public void APagesChartIsDrawnByFlexChartWithItsColumnsOverTheCategories()
        {
            W.FlexChart drawn = null;
            var page = PageWithChart(new RenderFlexChart { NewFlexChart = () => drawn = FlexChartBehindLicence() });
            using (var bmp = DrawPage(page))
            {
                
                Assert.Equal(new double[] { 10, 30, 20 }, drawn.Series[0].GetValues(0));
                Assert.Equal("B", ((DorviRo.IAxis)drawn.AxisX).FormatValue(1));
                Assert.Equal(40, drawn.AxisY.ActualMax);
                // at the height of 27 (between grid lines) the column of B (30) stands, not that of A (10); A's stands at 7
                int y27 = (int)drawn.AxisY.Convert(27), y7 = (int)drawn.AxisY.Convert(7);
                int xa = (int)drawn.AxisX.Convert(0), xb = (int)drawn.AxisX.Convert(1);
                Assert.False(IsWhite(bmp.GetPixel(xb, y27)));
                Assert.True(IsWhite(bmp.GetPixel(xa, y27)));
                Assert.False(IsWhite(bmp.GetPixel(xa, y7)));
            }
        }

        [Fact]
        public void WhereFlexChartRefusesItsLicenceTheFragmentShowsTheRefusal()
        {
            var renderChart = new RenderFlexChart();
            var page = PageWithChart(renderChart);
            Assert.Throws<LicenseException>(() => ((RenderFlexChartFragment)page.Fragments[0]).DrawChart(40, 30));
            using (var bmp = DrawPage(page))
            {
                // the dashed red frame and the red reason in the chart's place, nothing of the chart
                int red = 0;
                for (int x = 0; x < 400; x++)
                    for (int y = 0; y < 300; y++)
                    {
                        var c = bmp.GetPixel(x, y);
                        if (c.R > 150 && c.G < 100 && c.B < 100) red++;
                    }
                Assert.True(red > 100);
                Assert.True(IsWhite(bmp.GetPixel(200, 250)));
            }
        }
    }
}
