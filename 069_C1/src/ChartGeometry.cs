/*
 * Splits a polyline into the runs that are visible inside a rectangle. It clips the line segment
 * by segment, then rejoins pieces whose ends meet. It also offers finiteness checks and a test for
 * lines far longer than an axis range.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;


// Clips a polyline to a rectangle, producing one or more point arrays made of the non-clipped parts of the original line.
internal class ChartGeometry
{
    // Clips each segment of the polyline and joins the visible pieces.
    public static Array ClipPolyline(RectangleF rect, PointF[] pt)
    {
        if (pt.Length <= 1)
            return null;

        ArrayList res = new ArrayList();

        for(int i = 0; i < pt.Length - 1; i++)
        {
            PointF pt0 = pt[i];
            // A segment is skipped when its starting point has a NaN or infinite coordinate.
            if (!IsFinite(pt0))
                continue;

            PointF pt1 = pt[i + 1];

            PointF[] cl = C1.Win.DorviRoBase.ChartPainter.ClipSegment(rect, new PointF[]{ pt0, pt1 });
            if (cl != null)
                res.AddRange(cl);
        }

        // pt2 is read in pairs below, each pair being the start and end of one clipped piece; res
        // is then reused for the run being built.
        PointF[] pt2 = (PointF[])res.ToArray(typeof(PointF));
        res.Clear();

        ArrayList res2 = new ArrayList();

        for(int i = 0; i < pt2.Length; i += 2)
        {
            // When the last point of the current run equals the start of this piece, only the
            // piece's end is appended. Example: pieces (A,B), (B,C), (D,E) give the runs [A,B,C]
            // and [D,E].
            if (res.Count > 0)
            {
                if (pt2[i - 1].Equals(pt2[i]))
                {
                    res.Add(pt2[i + 1]);
                    continue;
                }
                else
                {
                    PointF[] pts = (PointF[])res.ToArray(typeof(PointF));
                    res2.Add(pts);
                    res.Clear();
                }
            }

            res.Add(pt2[i]);
            res.Add(pt2[i + 1]);
        }

        if (res.Count > 0)
        {
            PointF[] pts = (PointF[])res.ToArray(typeof(PointF));
            res2.Add(pts);
        }

        // Null when fewer than two points were given or no piece was visible.
        return (res2.Count > 0) ? res2.ToArray(typeof(PointF[])) : null;
    }

    public static bool IsFinite(double d)
    {
        return !double.IsNaN(d) && !double.IsNegativeInfinity(d) && !double.IsPositiveInfinity(d);
    }

    private static bool IsFinite(PointF pt)
    {
        return !float.IsNaN(pt.X) &&
               !float.IsNaN(pt.Y) &&
               !float.IsNegativeInfinity(pt.X) &&
               !float.IsNegativeInfinity(pt.Y) &&
               !float.IsPositiveInfinity(pt.X) &&
               !float.IsPositiveInfinity(pt.Y);
    }

    // Determines whether a line spans more than 10000 times the range of one of the axes.
    public static bool IsRangeExceeded(double x0, double y0, double x1, double y1, ChartAxis horizAxis, ChartAxis vertAxis)
    {
        // The spans are signed, so only a line running rightward or upward by more than 10000 axis
        // ranges counts. For example, on an axis from 0 to 10 a span above 100000 trips it.
        return ((x1 - x0) / (horizAxis.Maximum() - horizAxis.Minimum())) > 10000 ||
               ((y1 - y0) / (vertAxis.Maximum() - vertAxis.Minimum())) > 10000;
    }
}
