/*
 * Clips chart lines to a plotting rectangle using the Cohen–Sutherland outcode method, and keeps a
 * series collection that disposes series as they are removed. ClipPolyline passes each consecutive
 * pair of points to ClipSegment. ClipSegment classifies the endpoints with ComputeOutCode and
 * moves the outside endpoint onto a rectangle edge until the segment is accepted or rejected.
 * ClipSegmentInPlace does the same on four doubles passed by reference. Y grows downward here, so
 * Top is the smaller bound. SeriesCollection caches an ISeries view of its items and drops that
 * cache on every collection change.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Linq;
using DorviRo;
using C1.Win.Chart;

internal class LineClipper
{
    /// <summary>
    /// Returns one PointF array for each unbroken visible run of the line. With fewer than two xs
    /// it returns an empty list, and ys must hold at least as many values as xs.
    /// </summary>
    public static List<PointF[]> ClipPolyline(double[] xs, double[] ys, _Rect plotRect)
    {
        var newPolyLines = new List<PointF[]>();
        List<PointF> newPoints = null;
        var len = xs.Length;
        for (var i = 1; i < len; i++)
        {
            var clippedLine = ClipSegment(plotRect, new[] { new _Point(xs[i - 1], ys[i - 1]), new _Point(xs[i], ys[i]) });

            if (clippedLine != null)
            {
                if (newPoints == null)
                {
                    newPoints = new List<PointF> {
                        new PointF((float)clippedLine[0].X, (float)clippedLine[0].Y),
                        new PointF((float)clippedLine[1].X, (float)clippedLine[1].Y)
                    };
                }
                else
                {
                    var lastPoint = newPoints.Last();
                    // When a clipped segment does not start where the last kept one ended, the
                    // line left the rectangle in between, for example because a segment was
                    // clipped away entirely. The current run is then closed and a new one begun.
                    // The comparison uses the float-cast values.
                    if (lastPoint.X != (float)clippedLine[0].X || lastPoint.Y != (float)clippedLine[0].Y)
                    {
                        newPolyLines.Add(newPoints.ToArray());
                        newPoints = new List<PointF> {
                            new PointF((float)clippedLine[0].X, (float)clippedLine[0].Y),
                            new PointF((float)clippedLine[1].X, (float)clippedLine[1].Y)
                         };
                    }
                    else
                    {
                        newPoints.Add(new PointF((float)clippedLine[1].X, (float)clippedLine[1].Y));
                    }
                }
            }
        }
        if (newPoints != null && newPoints.Count > 0)
        {
            newPolyLines.Add(newPoints.ToArray());
        }
        return newPolyLines;
    }

    /// <summary>
    /// Returns null when the segment lies wholly outside, otherwise a new two-point array in the
    /// input order; p itself is not modified. Example with Left=0, Top=0, Right=10, Bottom=10 and
    /// (-5,0)-(5,10): the slope is 1 and p1 is left, so p1.Y = 0+1*(0+5) = 5 and p1.X = 0, giving
    /// (0,5)-(5,10).
    /// </summary>
    public static _Point[] ClipSegment(_Rect r, _Point[] p)
    {
        double tin1 = 0.0, tin2 = 0.0, tx;
        bool flag = false;
        bool swapped = false;
        _Point p1 = new _Point(p[0].X, p[0].Y);
        _Point p2 = new _Point(p[1].X, p[1].Y);

        uint k1 = ComputeOutCode(r, p1.X, p1.Y);
        uint k2 = ComputeOutCode(r, p2.X, p2.Y);

        // tin2 (dy/dx) is used when moving a point to a left or right edge, and tin1 (dx/dy) when
        // moving to a top or bottom edge. A vertical segment has equal x at both ends, so it
        // either shares a left/right bit and is rejected or never uses tin2; the same reasoning
        // applies to horizontal segments and tin1.
        double dx = p2.X - p1.X, dy = p2.Y - p1.Y;
        if (dx != 0.0)
            tin2 = dy / dx;
        else
            if (dy == 0.0)
            {
                // A zero-length segment is kept only when its single point lies inside the
                // rectangle.
                if (k1 == 0 && k2 == 0)
                    return new _Point[] { new _Point(p1.X, p1.Y), new _Point(p2.X, p2.Y) };
                return null;
            }

        if (dy != 0.0)
            tin1 = dx / dy;


        const int MAX_ITTERATION = 4;
        // At most five passes run (i from 4 down to 0), each moving p1 onto one edge; a segment
        // still not accepted after them yields null.
        for (int i = MAX_ITTERATION; i >= 0; i--)
        {
            // Both endpoints are outside on the same side, so no part can be visible.
            if ((k1 & k2) > 0)
                break;
            //inside points
            if (k1 == 0 && k2 == 0)
            {
                flag = true;
                break;
            }
            //if p1 is inside, swap so that p1 is the outside point
            if (k1 == 0)
            {
                // Swapping makes p1 the outside point, so only p1 is ever moved, and k2 becomes 0.
                // swapped tracks an odd number of swaps so the result can be returned in the input
                // direction.
                uint tempk = k1;
                k1 = k2;
                k2 = tempk;
                swapped = !swapped;
                tx = p1.X;
                p1.X = p2.X;
                p2.X = tx;
                tx = p1.Y;
                p1.Y = p2.Y;
                p2.Y = tx;
            }

            // Only one edge is handled per pass, in the order left, right, bottom, top. A corner
            // point such as code 9 (left plus top) is first moved to the left edge and re-coded,
            // and may need another pass for the top.
            if ((k1 & (int)LOut.left) > 0)
            {
                p1.Y += tin2 * (r.Left - p1.X);
                p1.X = r.Left;
            }
            else if ((k1 & (int)LOut.right) > 0)
            {
                p1.Y += tin2 * (r.Right - p1.X);
                p1.X = r.Right;
            }
            else if ((k1 & (int)LOut.bottom) > 0)
            {
                p1.X += tin1 * (r.Bottom - p1.Y);
                p1.Y = r.Bottom;
            }
            else if ((k1 & (int)LOut.top) > 0)
            {
                p1.X += tin1 * (r.Top - p1.Y);
                p1.Y = r.Top;
            }
            k1 = ComputeOutCode(r, p1.X, p1.Y);
        }
        if (flag)
            return swapped
                ? new _Point[] { new _Point(p2.X, p2.Y), new _Point(p1.X, p1.Y) }
                : new _Point[] { new _Point(p1.X, p1.Y), new _Point(p2.X, p2.Y) };
        return null;
    }

    /// <summary>
    /// x sets at most one of left or right, and y at most one of bottom or top. Because the
    /// comparisons are strict, 0 means inside or exactly on the border.
    /// </summary>
    static uint ComputeOutCode(_Rect r, double x, double y)
    {
        uint outcode = 0;
        if (x < r.Left)
            outcode += (uint)LOut.left;
        else
            if (x > r.Right)
            outcode += (uint)LOut.right;
        if (y > r.Bottom)
            outcode += (uint)LOut.bottom;
        else
            if (y < r.Top)
            outcode += (uint)LOut.top;

        return outcode;
    }

    /// <summary>
    /// Uses the same algorithm as ClipSegment; on false the references are left untouched. The
    /// direction is not restored after a swap, so when the first point starts inside and the second
    /// outside, x0,y0 receive the clipped second endpoint.
    /// </summary>
    public static bool ClipSegmentInPlace(_Rect r, ref double x0, ref double y0, ref double x1, ref double y1)
    {
        double tin1 = 0.0, tin2 = 0.0, tx;
        bool flag = false;
        double p1x = x0;
        double p1y = y0;
        double p2x = x1;
        double p2y = y1;

        uint k1 = LineClipper.ComputeOutCode(r, p1x, p1y);
        uint k2 = LineClipper.ComputeOutCode(r, p2x, p2y);

        double dx = p2x - p1x, dy = p2y - p1y;
        if (dx != 0.0)
            tin2 = dy / dx;
        else
            if (dy == 0.0)
        {
            if (k1 == 0 && k2 == 0)
            {
                x0 = p1x;
                y0 = p1y;
                x1 = p2x;
                y1 = p2y;
                return true;
            }
            return false;
        }

        if (dy != 0.0)
            tin1 = dx / dy;
        

        const int MAX_ITTERATION = 4;
        for(int i = MAX_ITTERATION; i >= 0; i--)
        {
            if ((k1 & k2) > 0)
                break;
            //inside points
            if (k1 == 0 && k2 == 0)
            {
                flag = true;
                break;
            }
            //if p1 is inside, swap so that p1 is the outside point
            if (k1 == 0)
            {
                uint tempk = k1;
                k1 = k2;
                k2 = tempk;
                tx = p1x;
                p1x = p2x;
                p2x = tx;
                tx = p1y;
                p1y = p2y;
                p2y = tx;
            }

            if ((k1 & (int)LOut.left) > 0)
            {
                p1y += tin2 * (r.Left - p1x);
                p1x = r.Left;
            }
            else if ((k1 & (int)LOut.right) > 0)
            {
                p1y += tin2 * (r.Right - p1x);
                p1x = r.Right;
            }
            else if ((k1 & (int)LOut.bottom) > 0)
            {
                p1x += tin1 * (r.Bottom - p1y);
                p1y = r.Bottom;
            }
            else if ((k1 & (int)LOut.top) > 0)
            {
                p1x += tin1 * (r.Top - p1y);
                p1y = r.Top;
            }
            k1 = LineClipper.ComputeOutCode(r, p1x, p1y);
        }
        if (flag)
        {
            x0 = p1x;
            y0 = p1y;
            x1 = p2x;
            y1 = p2y;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Outcode bits: left 1, right 2, bottom 4, top 8, whatever the declaration order.
    /// </summary>
    enum LOut
    {
        left = 1 << 0,
        right = 1 << 1,
        top = 1 << 3,
        bottom = 1 << 2
    }

}

[ListBindable(false)]
internal class SeriesCollection : ObservableCollection<Series>
{
    /// <summary>
    /// Cached ISeries view of the items; null means it must be rebuilt.
    /// </summary>
    IList<ISeries> list;
    protected override void ClearItems()
    {
        // Each series is disposed before base.ClearItems raises the reset notification.
        foreach (var s in this)
            s.Dispose();
        base.ClearItems();
    }
    protected override void RemoveItem(int index)
    {
        // Collection.Remove also goes through RemoveItem, so removing by item disposes the series
        // as well.
        this[index].Dispose();
        base.RemoveItem(index);
    }

    protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        base.OnCollectionChanged(e);
        // Any change (add, remove, replace, move, clear) drops the cached list, so SeriesList
        // rebuilds it on its next read.
        list = null;
    }

    /// <summary>
    /// Built lazily and reused until the next change; a reference obtained earlier keeps its old
    /// contents.
    /// </summary>
    public IList<ISeries> SeriesList
    {
        get
        {
            if (list == null)
                list = this.Cast<ISeries>().ToList();
            return list;
        }
    }
}
