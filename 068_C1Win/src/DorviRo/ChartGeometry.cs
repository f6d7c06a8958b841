/*
 * Turns a polyline into separate runs of connected points by passing each segment, with a
 * rectangle, to ChartPainter.a and then joining returned pairs whose ends meet. IsFinite screens
 * segment starts before that call. IsOutOfRange stands on its own: it compares data spans with
 * axis spans.
 */
using System;
using System.Collections;
using System.Drawing;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Geometry helpers for clipping and range checks.
	/// </summary>
	internal class ChartGeometry
	{
		/// <summary>
		/// True only for ordinary numbers; NaN and either infinity give false.
		/// </summary>
		public static bool IsFinite(double value)
		{
			return !double.IsNaN(value) && !double.IsNegativeInfinity(value) && !double.IsPositiveInfinity(value);
		}

		/// <summary>
		/// Both coordinates must pass the same test as the double overload.
		/// </summary>
		private static bool IsFinite(System.Drawing.PointF point)
		{
			return !float.IsNaN(point.X) && !float.IsNaN(point.Y) && !float.IsNegativeInfinity(point.X) && !float.IsNegativeInfinity(point.Y) && !float.IsPositiveInfinity(point.X) && !float.IsPositiveInfinity(point.Y);
		}

        public static System.Array ClipPolyline(System.Drawing.RectangleF clipRect, System.Drawing.PointF[] points)
        {
            // Fewer than two points form no segment, so null is returned, the same result as when
            // no run is produced.
            if (points.Length <= 1) return null;

            ArrayList tempArr = new ArrayList();

            // Go through the points
            for (int i = 0; i < points.Length - 1; i++)
            {
                System.Drawing.PointF pointF = points[i];
                // Only the segment's start point is tested here; the end point reaches
                // ChartPainter.a as given.
                if (IsFinite(pointF))
                {
                    System.Drawing.PointF pointF2 = points[i + 1];
                    System.Drawing.PointF[] array2 = C1.Win.DorviRoBase.ChartPainter.a(clipRect, new PointF[]
						{
							pointF, 
							pointF2
						});
                    if (array2 != null)
                    {
                        tempArr.AddRange(array2);
                    }
                }
            }
            // array3 holds every returned point in order, and the loop below reads it two at a
            // time as start/end pairs.
            System.Drawing.PointF[] array3 = (System.Drawing.PointF[])tempArr.ToArray(typeof(System.Drawing.PointF));
            // tempArr is reused from here on as the buffer for the run being built.
            tempArr.Clear();
            System.Collections.ArrayList retArr = new System.Collections.ArrayList();
            //Check if the clipping needs any connection
            for (int j = 0; j < array3.Length; j += 2)
            {
                System.Drawing.PointF pointF = array3[j];
                System.Drawing.PointF pointF2 = array3[j + 1];
                if (tempArr.Count > 0)
                {
                    // If the previous pair ended where this pair starts, the run continues and
                    // only the new end point is appended. For example, A,B,B,C,D,E gives the runs
                    // A,B,C and D,E.
                    if (array3[j - 1].Equals(array3[j]))
                    {
                        tempArr.Add(array3[j + 1]);
                        continue;
                    }
                    else
                    {
                        System.Drawing.PointF[] array4 = (System.Drawing.PointF[])tempArr.ToArray(typeof(System.Drawing.PointF));
                        retArr.Add(array4);
                        tempArr.Clear();
                    }
                }
                // Otherwise the current pair starts a new run.
                tempArr.Add(pointF);
                tempArr.Add(pointF2);
            }
            // Flush the last open run, which the loop never closes.
            if (tempArr.Count > 0)
            {
                System.Drawing.PointF[] array2 = (System.Drawing.PointF[])tempArr.ToArray(typeof(System.Drawing.PointF));
                retArr.Add(array2);
            }
            if (retArr.Count > 0)
            {
                // The result is a PointF[][] typed as System.Array; null means no run was
                // produced.
                return retArr.ToArray(typeof(System.Drawing.PointF[]));
            }
            return null;
        }
	
		public static bool IsOutOfRange(double x1, double y1, double x2, double y2, C1.Win.DorviRo.ChartAxis axisX, C1.Win.DorviRo.ChartAxis axisY)
		{
			// Compares each data span with its axis span. x from 0 to 200000 on a 0..10 axis gives
			// 20000 > 10000, so the result is true. A reversed span is negative and never trips
			// the check.
			return (x2 - x1) / (axisX.Maximum() - axisX.Minimum()) > 10000.0 || (y2 - y1) / (axisY.Maximum() - axisY.Minimum()) > 10000.0;
		}
	}
}
