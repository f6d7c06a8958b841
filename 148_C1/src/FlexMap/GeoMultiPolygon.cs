/*
 * Groups polygons into one geometry and supplies its bounds and center, each computed on first
 * read and then cached. Bounds cover only the points of exterior rings. The center is taken from
 * the polygon with the largest bounding-box area.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents multi-polygon stracture.
    /// </summary>
    public sealed class GeoMultiPolygon : GeoMultiSurface
    {
        /// <summary>
        /// Cached results, null until the matching property is first read.
        /// </summary>
        private Rect? _bounds;
        private Point? _center;

        /// <summary>
        /// Initializes a new instance of the <see cref="GeoMultiPolygon"/> class.
        /// </summary>
        public GeoMultiPolygon(IEnumerable<GeoPolygon> polygons)
            : base(GeoGeometryType.MultiPolygon, polygons.Cast<GeoSurface>())
        {
        }

        /// <summary>
        /// Gets polygons.
        /// </summary>
        public IEnumerable<GeoPolygon> Polygons
        {
            get
            {
                return Geometries.Cast<GeoPolygon>();
            }
        }

        /// <summary>
        /// Gets a rectangle tightly enclosing all polygons.
        /// </summary>
        public override C1.Win.Interop.Rect Bounds
        {
            get
            {
                // Polygons without an exterior ring are skipped, and interior rings are never
                // visited.
                return (_bounds ??
                    (_bounds = GetPointsBounds(Polygons.Where(x => x.ExteriorRing != null).SelectMany(x => x.ExteriorRing.Points)))).Value;
            }
        }

        /// <summary>
        /// Gets the center coordinate.
        /// </summary>
        public override Point Center
        {
            get
            {
                return (_center ??
                    (_center = CalcCenter())).Value;
            }
        }

        private Point CalcCenter()
        {
            // Picks by bounding-box area, not true area: boxes of 2x3 and 4x1 give 6 and 4, so the
            // first polygon wins.
            var polygon = MaxObject(Polygons, p => p.Bounds.Width * p.Bounds.Height);
            return polygon.Center;
        }

        private static T MaxObject<T, U>(IEnumerable<T> source, Func<T, U> selector) where U: IComparable<U>
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (selector == null)
                throw new ArgumentNullException("selector");
            // Keeps the current item only when its key is strictly greater, so on equal keys the
            // later polygon wins. An empty source makes Aggregate throw InvalidOperationException.
            KeyedItem<T, U> maxObj = source.Select(i => new KeyedItem<T, U>(i, selector(i)))
                .Aggregate((c, x) => c == null ? x : (c.key.CompareTo(x.key) > 0 ? c : x));
            return maxObj.item;        }

        /// <summary>
        /// Pairs each item with its key so the selector runs only once per item.
        /// </summary>
        private sealed class KeyedItem<T, U>
        {
            public readonly T item;
            public readonly U key;

            public KeyedItem(T item, U key)
            {
                this.item = item;
                this.key = key;
            }
        }
    }
}
