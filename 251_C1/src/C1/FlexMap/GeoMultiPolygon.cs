/*
 * Groups polygons into one multi-polygon geometry with lazily cached bounds and center. The bounds
 * cover the exterior-ring points of every polygon that has an exterior ring. The center is taken
 * from the polygon whose bounding box has the largest area, which is found by a generic maximum
 * search.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.FlexMap
{
	/// <summary>
	/// Represents collection of objects that build complex geometry of type multi polygon.
	/// </summary>
    public sealed class GeoMultiPolygon : GeoMultiSurface
    {
        private C1.Win.Interop.Rect? _bounds;
        private C1.Win.Interop.Point? _center;

        public GeoMultiPolygon(IEnumerable<GeoPolygon> polygons) 
            : base(GeoGeometryType.MultiPolygon, polygons.Cast<GeoSurface>())
        {
        }

        /// <summary>
        /// A collection of individual polygons owned by current <see cref="GeoMultiPolygon"/>.
        /// </summary>
        public IEnumerable<GeoPolygon> Polygons { get { return Geometries.Cast<GeoPolygon>(); } }

        public override C1.Win.Interop.Rect Bounds
        {
            get
            {
                // Polygons without an exterior ring are skipped, so they add no points to the
                // bounds.
                return _bounds ?? (C1.Win.Interop.Rect)(_bounds = GetPointsBounds(Polygons.Where(x => x.ExteriorRing != null).SelectMany(x => x.ExteriorRing.Points)));
            }
        }

        public override C1.Win.Interop.Point Center {
            get { return _center ?? (C1.Win.Interop.Point)(_center = CalculateLargestPolygonCenter()); }
        }
        
        private C1.Win.Interop.Point CalculateLargestPolygonCenter()
        {
            // The area of the bounding box stands in for the polygon area. For example, a 4×1 box
            // (area 4) wins over a 1.5×2 box (area 3).
            return MaxValue(Polygons, p => p.Bounds.Width * p.Bounds.Height).Center;
        }

        private static TSource MaxValue<TSource, TKey>(IEnumerable<TSource> source, Func<TSource, TKey> selector)
            where TKey : IComparable<TKey>
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (selector == null)
                throw new ArgumentNullException("selector");

            // Each item is paired with its key and then folded. On equal keys the later item is
            // kept, and Aggregate without a seed throws on an empty sequence.
            return source
                .Select(i => new KeyedItem<TSource, TKey>(i, selector(i)))
                .Aggregate((max, x) => max == null || max.key.CompareTo(x.key) <= 0 ? x : max)
                .item;
        }
    }

}
