using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
    /// <summary>
    /// Represents a vector line of <see cref="C1FlexMap"/> and also stores its geometry.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class VectorPolyline : VectorItem
	{
        #region Fields

        private IList<Point[]> _lines;
        #endregion

        #region Public properties

        /// <summary>
        /// Gets vector polyline's lines points in screen coordinates.
        /// </summary>
        public IList<Point[]> LinePoints
		{
			get
			{
				return _lines;
			}
		}
		#endregion

		#region Implementation

		internal override void UpdateShape(IMapDevice device, C1FlexMap map)
		{
			var original = MapUtils.GetPolylinePoints(this.Geometry);
			_lines = ConvertPoints(original, map);
            // Bounds come from the converted lines in screen coordinates, after ConvertPoints
            // drops the lines that cannot be drawn.
            var bounds = MapUtils.GetBounds(_lines.SelectMany(line => line));
            if (bounds.Width > map.ActualClipBounds.Width ||
                bounds.Height > map.ActualClipBounds.Height)
            {
                _lines = ClippingEngine.ClipLines(_lines, map.ActualClipBounds);
                bounds.Intersect(map.ActualClipBounds);
            }

            SetScreenBounds(bounds);
		}

		private IList<Point[]> ConvertPoints(IEnumerable<Point[]> lines, C1FlexMap map)
		{
			// Lines with fewer than 2 converted points cannot be drawn and are removed.
			return lines.Select(line => MapUtils.ConvertPoints(line, map)).Where(line => line != null && line.Count() > 1).ToList();
		}

		internal override bool HitTest(IMapDevice device, Point point)
		{
			if (!ActualVisible || _lines == null)
				return false;
			var hitChecker = new PathTracker();
			// Hits are tested against the stroke widened to the device line width, so clicks near
			// a thin line still count.
			double width = device.GetPolylineWidth(this);
			foreach (var line in _lines)
			{
				hitChecker.AddLine(line, width);
			}
			return hitChecker.IsVisible(point);
		}

		#endregion
	}
}
