/*
 * Converts a polyline item's geometry to screen-space lines, clips them to the map's clip bounds
 * when they grow larger, stores their screen bounds, and hit tests points against the lines
 * stroked at the device's width. HitTest returns false until UpdateShape has filled the lines.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
	/// <summary>
	/// Represents polyline in map.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class VectorPolyline : VectorItem
	{
		#region ** fields

		private IList<Point[]> _lines;

		#endregion

		/// <summary>
		/// Returns array of points that represents item.
		/// This property is calculated in real time.
		/// </summary>
		public IList<Point[]> LinePoints
		{
			get
			{
				return _lines;
			}
		}

		#region ** public interface

		internal override void UpdateShape(IMapDevice device, C1FlexMap map)
		{
			var lines = MapUtils.GetPolylinePoints(Geometry);

			_lines = ConvertPoints(lines, map);

			var ubounds = MapUtils.GetBounds(_lines.SelectMany(line => line));
			// clip lines if necessary.
			if (ubounds.Width > map.ActualClipBounds.Width
				|| ubounds.Height > map.ActualClipBounds.Height)
			{
				// the heavy operations
				_lines = ClippingEngine.ClipLines(_lines, map.ActualClipBounds);
				ubounds.Intersect(map.ActualClipBounds);
			}

			SetScreenBounds(ubounds);
		}

		private IList<Point[]> ConvertPoints(IEnumerable<Point[]> lines, C1FlexMap map)
		{
			// Drops lines that convert to null or to fewer than two points, since they cannot form
			// a segment.
			return lines.Select(line => MapUtils.ConvertPoints(line, map))
				.Where(line => line != null && line.Count() > 1).ToList();
		}

		internal override bool HitTest(IMapDevice device, Point point)
		{
			if (!ActualVisible || _lines == null)
				return false;

			// precise test
			var pt = new PathTracker();
			// The stroke width comes from the device, so hits follow the drawn thickness.
			var width = device.GetPolylineWidth(this);
			foreach (var line in _lines)
			{
				pt.AddLine(line, width);
			}
			return pt.IsVisible(point);
		}

		#endregion
	}
}
