/*
 * Lays out a map polygon in screen space and tests hits against it. Prepare turns the geometry
 * into screen polygons, each a list of rings with the exterior first. It clips those rings to the
 * map, drops degenerate ones and sets the screen bounds from the exterior rings. When the shape is
 * larger than the active area, it is clipped again. HitTest builds a region from the stored rings
 * after a quick bounds check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class VectorPolygon : VectorItem
    {
        /// <summary>
        /// Each outer entry is one polygon, and its inner list holds rings, with index 0 the
        /// exterior and later entries holes.
        /// </summary>
        private IList<IList<Point[]>> _points;

        public IList<IList<Point[]>> PolygonPoints
        {
            get { return _points; }
        }

        internal override void Prepare(IMapDevice device, C1FlexMap map)
        {
            var points = GeoScreen.ToScreenPolygons(Geometry);
            _points = ClipPolygons(points, map);
            // Only exterior rings feed the bounds, since holes lie inside them. The Any filter
            // guards against empty shapes.
            Rect rect = GeoScreen.GetBoundingBox(_points.Where(p => p.Any()).SelectMany(p => p[0]));

            if (rect.Width > map.ActiveBounds.Width || rect.Height > map.ActiveBounds.Height)
            {
                _points = Geo.ClipPolygon(_points, map.ActiveBounds);
                rect.Intersect(map.ActiveBounds);
            }

            SetScreenBounds(rect);
        }

        private IList<IList<Point[]>> ClipPolygons(IEnumerable<IList<Point[]>> points, C1FlexMap map)
        {
            List<IList<Point[]>> shapes = new List<IList<Point[]>>();

            foreach (var shape in points)
            {
                if (shape == null || shape.Count == 0)
                    continue;

                var exterior = shape[0];

                if (exterior == null)
                    continue;

                var cp = GeoScreen.ClipPoints(exterior, map);

                // A polygon whose exterior keeps fewer than three points after clipping cannot
                // enclose an area, so the whole polygon is dropped, holes included.
                if (cp == null || cp.Count() < 3)
                    continue;

                List<Point[]> plane = new List<Point[]> { cp };

                for (int i = 1; i < shape.Count; i++)
                {
                    var interior = shape[i];

                    if (interior == null)
                        continue;

                    cp = GeoScreen.ClipPoints(interior, map);

                    // A degenerate hole is skipped while its polygon is kept.
                    if (cp == null || cp.Count() <= 2)
                        continue;

                    plane.Add(cp);
                }

                shapes.Add(plane);
            }

            return shapes;
        }

        internal override bool HitTest(IMapDevice device, Point pt)
        {
            if (!IsDrawn || _points == null)
                return false;

            // The bounds check rejects far-away points before a region is built.
            if (!GetScreenBounds().Contains(pt))
                return false;

            var reg = HitGeometry.Create();

            foreach (var shape in _points)
            {
                reg.AddRings(shape);
            }

            return reg.Contains(pt);
        }
    }
}
