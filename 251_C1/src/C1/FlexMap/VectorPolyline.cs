/*
 * Lays out a map polyline in screen space and tests hits against it. Prepare projects each line,
 * clips it, drops lines with fewer than two points and sets bounds from the unclipped points. When
 * those bounds exceed the active area, the lines are clipped again. HitTest widens each kept line
 * by the device's stroke width.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class VectorPolyline : VectorItem
    {
        private IList<Point[]> _points;

        public IList<Point[]> LinePoints
        {
            get { return _points; }
        }

        internal override void Prepare(IMapDevice device, C1FlexMap map)
        {
            var points = GeoScreen.ToScreenLines(Geometry);
            _points = ClipPolylines(points, map);
            // The bounds come from the projected points before clipping, not from the stored
            // lines.
            Rect rect = GeoScreen.GetBoundingBox(points.SelectMany(line => line));

            if (rect.Width > map.ActiveBounds.Width || rect.Height > map.ActiveBounds.Height)
            {
                _points = Geo.ClipPolyline(_points, map.ActiveBounds);
                rect.Intersect(map.ActiveBounds);
            }

            SetScreenBounds(rect);
        }

        private IList<Point[]> ClipPolylines(IEnumerable<Point[]> points, C1FlexMap map)
        {
            // A line needs at least two points to form a segment.
            return points.Select(line => GeoScreen.ClipPoints(line, map))
                .Where(line => line != null && line.Count() > 1).ToList();
        }

        internal override bool HitTest(IMapDevice device, Point pt)
        {
            if (!IsDrawn || _points == null)
                return false;

            HitGeometry reg = new HitGeometry();
            // Using the drawn width means a click anywhere on the visible stroke counts as a hit.
            double w = device.GetPolylineWidth(this);

            foreach (var line in _points)
            {
                reg.AddPolyline(line, w);
            }

            return reg.Contains(pt);
        }
    }
}
