// Zooming of the points the check-mark painters (C1PrintDocument/DesignMarkerCheck.cs) place their shapes by. No part
// declares it: written from its caller.
using System;
using System.Drawing;

namespace C1.C1PrintDocument
{
	internal static class PointMath
	{
		/// <summary>
		/// The point with both coordinates multiplied by the zoom, rounded to whole pixels.
		/// </summary>
		public static Point ZoomPoint(Point pt, float zoom)
		{
			return new Point((int)Math.Round(pt.X * zoom), (int)Math.Round(pt.Y * zoom));
		}
	}
}
