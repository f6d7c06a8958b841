using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
	/// <summary>
	/// Represents polygon in map.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class VectorPolygon : VectorItem
	{
		#region ** fields

		// [xi] [pi] [pointx]
		// xi - polygons
		// pi - polygon line

		private IList<IList<Point[]>> _polygons;

		#endregion

		/// <summary>
		/// Initializes a new instance of the VectorPolygon class.
		/// </summary>
		public VectorPolygon()
		{
		}

		/// <summary>
		/// Returns array of points that represents item.
		/// This property is calculated in real time.
		/// </summary>
		public IList<IList<Point[]>> PolygonPoints
		{
			get
			{
				return _polygons;
			}
		}

		#region ** public interface

		internal override void UpdateShape(IMapDevice device, C1FlexMap map)
		{
			var polygons = MapUtils.GetPolygonPoints(Geometry);
			_polygons = ConvertPoints(polygons, map);
			// Only outer rings (p[0]) of non-empty polygons feed the bounds, so inner rings never
			// widen them.
			var cbounds = MapUtils.GetBounds(_polygons.Where(p => p.Any()).SelectMany(p => p[0]));
			// clip polygons if necessary.
			if (cbounds.Width > map.ActualClipBounds.Width
				|| cbounds.Height > map.ActualClipBounds.Height)
			{
				// the heavy operations
				_polygons = ClippingEngine.ClipPolygons(_polygons, map.ActualClipBounds);
				// The screen bounds are trimmed to the clip rectangle, so the bounding check in
				// HitTest matches the clipped shape.
				cbounds.Intersect(map.ActualClipBounds);
			}
			SetScreenBounds(cbounds);
		}

		/// <summary>
		/// Drops null or empty polygons, null outer rings and outer rings with fewer than 3
		/// converted points, each of which discards the whole polygon. A bad inner ring is dropped
		/// on its own.
		/// </summary>
		private IList<IList<Point[]>> ConvertPoints(IEnumerable<IList<Point[]>> polygons, C1FlexMap map)
		{
			var result = new List<IList<Point[]>>();
			foreach (var polygon in polygons)
			{
				if (polygon == null || polygon.Count == 0)
					continue;

				var outerLine = polygon[0];
				if (outerLine == null)
					continue;// initial ring can not have null.

				var cPoints = MapUtils.ConvertPoints(outerLine, map);
				if (cPoints == null || cPoints.Count() < 3)
					continue;

				var cPolygon = new List<Point[]> { cPoints };

				// inner lines
				for (int i = 1; i < polygon.Count; i++)
				{
					var innerLine = polygon[i];
					if (innerLine == null)
						continue;

					cPoints = MapUtils.ConvertPoints(innerLine, map);
					if (cPoints != null && cPoints.Count() > 2)
						cPolygon.Add(cPoints);
				}

				result.Add(cPolygon);
			}
			return result;
		}

		internal override bool HitTest(IMapDevice device, Point point)
		{
			if (!ActualVisible || _polygons == null)
				return false;

			// A cheap bounding-box rejection runs before the path is built.
			if (!GetScreenBounds().Contains(point))
				return false;

			// precise test
			var path = PathTracker.CreatePath();
			foreach(var polygon in _polygons)
			{
				path.AddPolygon(polygon);
			}

			return path.IsVisible(point);
		}

		#endregion
	}
}
