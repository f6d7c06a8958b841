using System.Collections.Generic;
using System.Linq;
using Xunit;
using MapPoint = C1.Win.Interop.Point;
using MapRect = C1.Win.Interop.Rect;

namespace NetFx.Tests
{
    // 251_C1: the later map version's geometry clipper and hit tester, built over 148's map
    public class Map251Tests
    {
        static readonly MapRect Bounds = new MapRect(0, 0, 10, 10);

        static MapPoint P(double x, double y) => new MapPoint(x, y);

        [Fact]
        public void PolygonIsClippedToTheViewBounds()
        {
            var square = new[] { P(5, 5), P(15, 5), P(15, 15), P(5, 15) };
            var clipped = GeometryClipper.ClipPolygons(new List<IList<MapPoint[]>> { new List<MapPoint[]> { square } }, Bounds);

            var ring = Assert.Single(Assert.Single(clipped));
            Assert.True(ring.All(p => p.X >= 5 && p.X <= 10 && p.Y >= 5 && p.Y <= 10));
            Assert.Contains(ring, p => p.X == 10 && p.Y == 10);
            Assert.Contains(ring, p => p.X == 5 && p.Y == 5);
        }

        [Fact]
        public void PolygonOutsideTheBoundsIsDroppedWithItsHoles()
        {
            var outside = new[] { P(20, 20), P(30, 20), P(30, 30), P(20, 30) };
            var hole = new[] { P(1, 1), P(2, 1), P(2, 2) };
            var clipped = GeometryClipper.ClipPolygons(new List<IList<MapPoint[]>> { new List<MapPoint[]> { outside, hole } }, Bounds);
            Assert.Empty(clipped);
        }

        [Fact]
        public void PolylineIsCutAtTheEdgeAndOutsideSegmentsDropped()
        {
            // the first segment crosses the right edge at y = 5; the second runs wholly outside
            var line = new[] { P(5, 5), P(15, 5), P(15, 20) };
            var pieces = GeometryClipper.ClipPolylines(new List<MapPoint[]> { line }, Bounds);

            var piece = Assert.Single(pieces);
            Assert.Contains(piece, p => p.X == 10 && p.Y == 5);
            Assert.Contains(piece, p => p.X == 5 && p.Y == 5);
        }

        [Fact]
        public void PointsInAHoleOrFarFromALineMissTheItem()
        {
            var hit = HitGeometry.Create();
            hit.AddRings(new[] { new[] { P(0, 0), P(10, 0), P(10, 10), P(0, 10) }, new[] { P(4, 4), P(6, 4), P(6, 6), P(4, 6) } });
            hit.AddPolyline(new[] { P(20, 0), P(30, 0) }, 2);

            Assert.True(hit.Contains(P(2, 2)));
            Assert.False(hit.Contains(P(5, 5)));
            Assert.True(hit.Contains(P(25, 0.9)));
            Assert.False(hit.Contains(P(25, 1.5)));
            Assert.False(hit.Contains(P(31, 0)));
        }
    }
}
