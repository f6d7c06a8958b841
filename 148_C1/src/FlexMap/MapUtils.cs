/*
 * Static helpers shared by the map code: clamping points into rectangles, rectangle tests and
 * bounds, converting geographic points to screen points while thinning close ones, and outlining a
 * geographic viewport. It also pulls coordinate arrays out of the Geo geometry types and decides
 * whether a layer is visible at a zoom level.
 */
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
    internal static class MapUtils
    {
        private const double OptRad = 1.5;

        public static Point EnsureCenter(Point pt, Rect rect)
        {
            // performs anchor point correction if it out of bounds.
            if (rect.IsEmpty)
                return pt;

            // Each axis is clamped separately, so with rect (0,0,10,10) the point (-3,12) becomes
            // (0,10).
            if (pt.X < rect.X)
                pt.X = rect.X;
            if (pt.X > rect.Right)
                pt.X = rect.Right;
            if (pt.Y < rect.Y)
                pt.Y = rect.Y;
            if (pt.Y > rect.Bottom)
                pt.Y = rect.Bottom;

            return pt;
        }
        
        public static bool IsEmpty(Rect rect)
        {
            // Both width and height must be non-positive, so a zero-width rectangle with positive
            // height is not empty here.
            return rect.Width <= 0 && rect.Height <= 0;
        }

        public static bool IsIntersect(Rect r1, Rect r2)
        {
            // The comparisons are inclusive, so rectangles that only touch count as intersecting.
            // For example, (0,0,10,10) and (10,0,5,5) return true.
            return
                r1.X <= r2.X + r2.Width &&
                r1.X + r1.Width >= r2.X &&
                r1.Y <= r2.Y + r2.Height &&
                r1.Y + r1.Height >= r2.Y;
        }

        /// <summary>
        /// A null array gives an empty result. The first point is always kept. Each later point is
        /// kept only if it differs from the last kept point by at least OptRad in X or in Y.
        /// Example with screen X of 0, 1, 2, 2.5: 0 is kept, 1 is skipped, 2 is kept (a distance of
        /// 2 from 0), and 2.5 is skipped. The final input point can therefore be dropped.
        /// </summary>
        public static Point[] ConvertPoints(Point[] pts, C1FlexMap map)
        {
            var result = new List<Point>();
            if (pts != null)
            {
                var first = true;
                Point current;
                current = new Point();
                foreach (var pt in pts)
                {
                    if (first)
                    {
                        current = map.GeographicToScreen(pt);
                        result.Add(current);
                        first = false;
                    }
                    else
                    {
                        var vpt = map.GeographicToScreen(pt);
                        if (System.Math.Abs(vpt.X - current.X) >= OptRad ||
                            System.Math.Abs(vpt.Y - current.Y) >= OptRad)
                        {
                            result.Add(vpt);
                            current = vpt;
                        }
                    }
                }
            }
            return result.ToArray();
        }

        public static Rect GetBounds(Point pt1, Point pt2)
        {
            // The result is normalized, so the order of the two corners does not matter.
            var x = System.Math.Min(pt1.X, pt2.X);
            var y = System.Math.Min(pt1.Y, pt2.Y);
            var width = System.Math.Abs(pt1.X - pt2.X);
            var height = System.Math.Abs(pt1.Y - pt2.Y);
            return new Rect(x, y, width, height);
        }

        public static Rect GetBounds(IEnumerable<Point> pts)
        {
            double minX, minY;
            minX = minY = double.MaxValue;
            double maxX, maxY;
            maxX = maxY = double.MinValue;
            // first tracks whether any point was seen. A null or empty sequence gives Rect.Empty,
            // and a single point gives a zero-size rectangle.
            var first = true;
            if (pts != null)
            {
                foreach (var pt in pts)
                {
                    first = false;
                    if (pt.X < minX)
                        minX = pt.X;
                    if (pt.X > maxX)
                        maxX = pt.X;
                    if (pt.Y < minY)
                        minY = pt.Y;
                    if (pt.Y > maxY)
                        maxY = pt.Y;
                }
                if (!first)
                    return new Rect(minX, minY, maxX - minX, maxY - minY);
            }

            return Rect.Empty;
        }

        /// <summary>
        /// Walks the rectangle border as a closed ring: bottom-left, along Bottom, up the Right
        /// side, back along Top, then down the Left side. On axes the projection curves, it adds
        /// points at whole-unit steps strictly between the corners. Example with Left 0.5 and Right
        /// 3.2: the loop adds lon 1 and 2, because it stops before Floor(3.2) = 3.
        /// </summary>
        public static IEnumerable<Point> GetViewportBoundingPoints(IMapProjection projection, Rect rect)
        {
            var points = new List<Point>();
            points.Add(new Point(rect.Left, rect.Bottom));
            if (projection.IsParallelCurved())
            {
                for (double lon = System.Math.Ceiling(rect.Left); lon < System.Math.Floor(rect.Right); lon++)
                {
                    points.Add(new Point(lon, rect.Bottom));
                }
            }
            points.Add(new Point(rect.Right, rect.Bottom));
            if (projection.IsMeridianCurved())
            {
                for (double lat = System.Math.Floor(rect.Bottom); lat > System.Math.Ceiling(rect.Top); lat--)
                {
                    points.Add(new Point(rect.Right, lat));
                }
            }
            points.Add(new Point(rect.Right, rect.Top));
            if (projection.IsParallelCurved())
            {
                for (double lon = System.Math.Floor(rect.Right); lon > System.Math.Ceiling(rect.Left); lon--)
                {
                    points.Add(new Point(lon, rect.Top));
                }
            }
            points.Add(new Point(rect.Left, rect.Top));
            if (projection.IsMeridianCurved())
            {
                for (double lat = System.Math.Ceiling(rect.Top); lat < System.Math.Floor(rect.Bottom); lat++)
                {
                    points.Add(new Point(rect.Left, lat));
                }
            }
            return points;
        }

        public static bool IsInViewportBounding(C1FlexMap map, Rect rect, Point point)
        {
            // With curved meridians or parallels the screen viewport is not a rectangle. So the
            // outline is projected point by point and the test uses the resulting polygon instead
            // of a screen rectangle.
            if (map.CoordinateSystem.IsMeridianCurved() || map.CoordinateSystem.IsParallelCurved())
            {
                var boundingPoints = GetViewportBoundingPoints(map.CoordinateSystem, rect);
                var viewportPoints = boundingPoints.Select(map.GeographicToScreen).ToArray();
                var tracker = PathTracker.CreatePath();
                tracker.AddPolygon(viewportPoints);
                return tracker.IsVisible(point);
            }
            else
            {
                var viewportRect = map.GeographicToScreen(rect);
                return viewportRect.Contains(point);
            }
        }

        public static Point[] GetPlacemarkPoints(GeoGeometry geometry)
        {
            // A GeoPoint gives one point, a GeoMultiPoint gives its points, and any other geometry
            // gives an empty array.
            var geoPoints = GetGeoPoints(geometry);
            if (geoPoints == null)
                return null;
            return geoPoints.Select(p => new Point(p.X, p.Y)).ToArray();
        }

        private static IEnumerable<GeoPoint> GetGeoPoints(GeoGeometry geometry)
        {
            var geoPoint = geometry as GeoPoint;
            if (geoPoint != null)
            {
                return new[] { geoPoint };
            }
            var geoMultiPoint = geometry as GeoMultiPoint;
            if (geoMultiPoint != null)
            {
                return geoMultiPoint.Points;
            }
            return Enumerable.Empty<GeoPoint>();
        }

        /// <summary>
        /// Each line string becomes one array, and geometries that are not lines give an empty
        /// list.
        /// </summary>
        public static IList<Point[]> GetPolylinePoints(GeoGeometry geometry)
        {
            var lines = GetGeoLineStrings(geometry);
            return lines.Select(line => line.Points.Select(p => new Point(p.X, p.Y)).ToArray()).ToList();
        }

        private static IEnumerable<GeoLineString> GetGeoLineStrings(GeoGeometry geometry)
        {
            var geoLine = geometry as GeoLineString;
            if (geoLine != null)
            {
                return new[] { geoLine };
            }
            var geoMultiLine = geometry as GeoMultiLineString;
            if (geoMultiLine != null)
            {
                return geoMultiLine.Lines;
            }
            return Enumerable.Empty<GeoLineString>();
        }

        /// <summary>
        /// Each polygon becomes a list of rings in their original order, and ClipPolygons treats
        /// ring 0 of that list as the exterior.
        /// </summary>
        public static IList<IList<Point[]>> GetPolygonPoints(GeoGeometry geometry)
        {
            var polygons = GetGeoPolygons(geometry);
            if (polygons == null)
                return null;
            return polygons.Select(polygon =>
                polygon.Rings.Select(ring =>
                    ring.Points.Select(p => new Point(p.X, p.Y)).ToArray())
                        .ToList())
                .ToList<IList<Point[]>>();
        }

        private static IEnumerable<GeoPolygon> GetGeoPolygons(GeoGeometry geometry)
        {
            var geoPolygon = geometry as GeoPolygon;
            if (geoPolygon != null)
            {
                return new[] { geoPolygon };
            }
            var geoMultiPolygon = geometry as GeoMultiPolygon;
            if (geoMultiPolygon != null)
            {
                return geoMultiPolygon.Polygons;
            }
            return Enumerable.Empty<GeoPolygon>();
        }

        public static bool IsLayerVisible(IMapLayer layer, double zoom)
        {
            if (!layer.Visible)
                return false;
            var lod = layer.Lod;
            // A non-default LOD hides the layer outside MinZoom..MaxZoom, with both ends
            // inclusive.
            if (!lod.IsDefault)
            {
                if (zoom < lod.MinZoom || zoom > lod.MaxZoom)
                    return false;
            }
            // Tile layers additionally need a parent map with the default ZoomSize and a
            // geographic coordinate system that uses the Mercator projection. Any other layer
            // passes once the checks above succeed.
            var tileLayer = layer as TileLayer;
            if (tileLayer != null)
            {
                var map = tileLayer.ParentMap;
                if (map == null || map.ZoomSize != C1FlexMap.DefZoomSize || !(map.CoordinateSystem is GeographicCoordinateSystem))
                    return false;
                var geographicSystem = (GeographicCoordinateSystem)map.CoordinateSystem;
                if (!(geographicSystem.Projection is MercatorProjection))
                    return false;
            }
            return true;
        }
    }
}
