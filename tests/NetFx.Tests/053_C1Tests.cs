using System.Drawing;
using C1.Web.TorveVia;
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
    }
}
