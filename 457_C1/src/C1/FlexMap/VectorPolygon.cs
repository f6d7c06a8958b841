/*
 * Turns an area geometry into screen-space polygons for drawing and hit testing. UpdateShape reads
 * the rings from the geometry and converts them with ConvertPoints. It clips them when they
 * outgrow the clip area and then stores the screen bounds. HitTest reuses those stored polygons
 * and bounds, so it only sees what the last UpdateShape produced.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents a vector area of C1FlexMap and also stores its geometry.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class VectorPolygon : VectorItem
	{
		#region Fields

		private IList<IList<Point[]>> _polygons;
        #endregion

        #region Public properties

        /// <summary>
        /// Gets vector polygon's points polygons in screen coordinates.
        /// Note that the first polygon is always the outline of the shape, the others are holes.
        /// </summary>
        public IList<IList<Point[]>> PolygonPoints
		{
			get
			{
				return _polygons;
			}
		}

		#endregion

		#region Implementation

		internal override void UpdateShape(IMapDevice device, C1FlexMap map)
		{
			var original = MapUtils.GetPolygonPoints(this.Geometry);
			_polygons = ConvertPoints(original, map);
			// Bounds come from the first ring of each polygon only, so hole points never widen
			// them.
			var bounds = MapUtils.GetBounds(_polygons.Where(p => p.Any()).SelectMany(p => p[0]));
			// Clipping runs only when the shape is wider or taller than the clip area. A smaller
			// shape that lies partly outside keeps all its points.
			if (bounds.Width > map.ActualClipBounds.Width ||
				bounds.Height > map.ActualClipBounds.Height)
			{
				_polygons = ClippingEngine.ClipPolygons(_polygons, map.ActualClipBounds);
				bounds.Intersect(map.ActualClipBounds);
			}

			SetScreenBounds(bounds);
		}

		private IList<IList<Point[]>> ConvertPoints(IEnumerable<IList<Point[]>> polygons, C1FlexMap map)
		{
			var result = new List<IList<Point[]>>();
			foreach (var polygon in polygons)
			{
				// A polygon is dropped when it is empty, its outline is null, or the outline
				// converts to fewer than three points. A short hole is dropped but its polygon is
				// kept: for example, a 4-point outline with a 2-point hole yields only the
				// outline.
				if (polygon == null || polygon.Count == 0)
					continue;
				var outline = polygon[0];
				if (outline == null)
					continue;
				var converted = MapUtils.ConvertPoints(outline, map);
				if (converted == null || converted.Count() < 3)
					continue;
				var p = new List<Point[]> { converted };
				for (int i = 1; i < polygon.Count; i++)
				{
					var hole = polygon[i];
					if (hole == null) continue;
					converted = MapUtils.ConvertPoints(hole, map);
					if (converted != null && converted.Count() > 2)
						p.Add(converted);
				}
				result.Add(p);
			}
			return result;
		}

		internal override bool HitTest(IMapDevice device, Point point)
		{
			if (!ActualVisible || _polygons == null)
				return false;
			// Rejects points outside the stored bounds before building a path from all the rings.
			if (!GetScreenBounds().Contains(point))
				return false;
			var hitChecker = PathTracker.CreatePath();
			foreach (var p in _polygons)
			{
				hitChecker.AddPolygon(p);
			}
			return hitChecker.IsVisible(point);
		}

		#endregion
	}
}
