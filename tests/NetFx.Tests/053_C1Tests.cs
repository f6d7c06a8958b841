using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web;
using System.Web.UI;
using C1.Web.MiviToBase;
using C1.Web.TorveVia;
using C1.Win.VeldeRix;
using Xunit;

namespace NetFx.Tests
{
    // the web 3D chart's image map clips a surface's cell (its four corners, then the point that carries the column and
    // row) to the chart area when the 3D viewport is shifted or scaled
    public class WebChart3DTests
    {
        static readonly RectangleF Area = new RectangleF(0, 0, 100, 100);

        // the web 3D chart creates its 3D chart engine (marked as web, no mouse interaction), whose licence check refuses
        [Fact]
        public void WebChartIsRefusedWithoutALicence()
        {
            var e = Assert.Throws<System.ComponentModel.LicenseException>(() => new TorveVia());
            Assert.Equal(typeof(C1.Win.VeldeRix.VeldeRix), e.LicensedType);
        }

        // a request for the page outside a hosted site: the response's bytes
        class Request : System.Web.Hosting.SimpleWorkerRequest
        {
            internal readonly MemoryStream Body = new MemoryStream();
            internal Request() : base("/", Path.GetTempPath(), "charts.aspx", "", TextWriter.Null) { }
            public override void SendResponseFromMemory(byte[] data, int length) { Body.Write(data, 0, length); }
        }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        // behind the refusals: the engine (a VeldeRix marked as web) as its own constructor makes it once its check has
        // passed, handed to the control where it makes its engine; the control's own check then refuses (its constructor
        // throws after the base's setup, its licence holder kept)
        class UncheckedEngineChart : TorveVia
        {
            protected override C1.Win.DorviRoBase.baseChart createChart()
            {
                var engine = (VeldeRix)FormatterServices.GetUninitializedObject(typeof(TorveVia).GetNestedType("ChartEngine", BindingFlags.NonPublic));
                Assert.Throws<TargetInvocationException>(() => typeof(VeldeRix).GetConstructor(Any, null, new[] { typeof(string) }, null).Invoke(engine, new object[] { "" }));
                typeof(VeldeRix).GetMethod("InitializeComponent", Any).Invoke(engine, null);
                typeof(VeldeRix).GetMethod("Init", Any).Invoke(engine, null);
                typeof(C1.Win.DorviRoBase.baseChart).GetField("m_isWeb", Any).SetValue(engine, true);
                typeof(VeldeRix).GetMethod("SetWebChartBehaviors", Any).Invoke(engine, new object[] { null });
                typeof(TorveVia).GetField("_chart3d", Any).SetValue(this, engine);
                return engine;
            }
        }

        static TorveVia BehindLicence()
        {
            var chart = (TorveVia)FormatterServices.GetUninitializedObject(typeof(UncheckedEngineChart));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(UncheckedEngineChart).GetConstructor(Type.EmptyTypes).Invoke(chart, null));
            Assert.IsType<LicenseException>(e.InnerException);
            Assert.Equal(typeof(TorveVia), ((LicenseException)e.InnerException).LicensedType);
            return chart;
        }

        // on a served page, the chart renders its <img> pointing at the image handler's cache key and its image map; the 3D
        // engine has drawn the image (a PNG of the chart's size) into the cache under that key
        [Fact]
        public void ChartRendersItsImageIntoTheCacheWithItsImageMap()
        {
            TorveVia chart = BehindLicence();
            chart.ID = "Chart3D";
            chart.Width = 300;
            chart.Height = 200;
            chart.ImageTransferMethod = ImageTransferMethodEnum.Cache;
            double[,] z = new double[5, 5];
            for (int i = 0; i < 5; i++)
                for (int j = 0; j < 5; j++)
                    z[i, j] = i * j;
            chart.ChartGroups[0].ChartType = Chart3DTypeEnum.Surface;
            chart.ChartGroups[0].ChartData.Set = new Chart3DDataSetGrid(0, 0, 1, 1, z);
            chart.ImageAreas.GetByName("ChartArea").Tooltip = "surface";

            var page = new Page();
            page.Controls.Add(chart);
            var request = new Request();
            var context = new HttpContext(request);
            page.ProcessRequest(context);                  // the page's life cycle renders it into the response
            context.Response.Flush();
            string html = System.Text.Encoding.UTF8.GetString(request.Body.ToArray());

            Assert.Contains("USEMAP=\"#Chart3D_MAP\"", html);
            Assert.Contains("TITLE=\"surface\"", html);
            int at = html.IndexOf("CacheID=") + "CacheID=".Length;
            string key = html.Substring(at, html.IndexOf('&', at) - at);
            var bytes = (byte[])HttpRuntime.Cache[key + "_ImageBytes"];
            using (var image = Image.FromStream(new MemoryStream(bytes)))
                Assert.Equal(new Size(300, 200), image.Size);
        }

        [Fact]
        public void CellInsideTheAreaKeepsItsCorners()
        {
            Point[] cell = { new Point(10, 10), new Point(50, 10), new Point(50, 40), new Point(10, 40), new Point(3, 7) };
            Point[] clipped = PolygonClipper.ClipPolygon(cell, Area);
            Assert.Equal(4, clipped.Length);
            foreach (Point p in new[] { cell[0], cell[1], cell[2], cell[3] })
                Assert.Contains(p, clipped);
            Assert.DoesNotContain(cell[4], clipped);
        }

        [Fact]
        public void CellAcrossTheEdgeIsCutAtTheEdge()
        {
            Point[] cell = { new Point(80, 20), new Point(140, 20), new Point(140, 60), new Point(80, 60), new Point(0, 0) };
            Point[] clipped = PolygonClipper.ClipPolygon(cell, Area);
            Assert.True(clipped.Length >= 3);
            foreach (Point p in clipped)
                Assert.True(p.X >= 0 && p.X <= 100 && p.Y >= 0 && p.Y <= 100, p.ToString());
            Assert.Contains(new Point(100, 20), clipped);
            Assert.Contains(new Point(100, 60), clipped);
            Assert.Contains(new Point(80, 20), clipped);
        }

        [Fact]
        public void CellOutsideTheAreaLeavesNoPolygon()
        {
            Point[] cell = { new Point(120, 120), new Point(150, 120), new Point(150, 150), new Point(120, 150), new Point(0, 0) };
            Assert.True(PolygonClipper.ClipPolygon(cell, Area).Length < 3);
        }

        [Fact]
        public void ShapeWithFiveCornersIsCutAtEachEdge()
        {
            Point[] shape = { new Point(50, -10), new Point(110, 40), new Point(70, 110), new Point(20, 95), new Point(-10, 40), new Point(0, 0) };
            Point[] clipped = PolygonClipper.ClipPolygon(shape, Area);
            Assert.Equal(9, clipped.Length);
            foreach (Point p in clipped)
                Assert.True(p.X >= 0 && p.X <= 100 && p.Y >= 0 && p.Y <= 100, p.ToString());
            Assert.Contains(new Point(20, 95), clipped);
            Assert.Contains(new Point(38, 0), clipped);
        }
    }
}
