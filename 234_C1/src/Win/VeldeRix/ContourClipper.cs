/*
 * Splits one grid cell, given as four corner positions in ring order with a scalar value at each
 * corner, into filled pieces by threshold, in the marching-squares style. ClipQuad compares each
 * corner with a single level and packs the results into a 4-bit case number. From that it emits
 * the part of the cell at or above the level as 2D outlines, and records the edge crossing points
 * separately. BuildCellPolygons sorts each corner into one of three codes against a low and a high
 * bound, joins the codes into a four-character key, and emits 3D polygons covering the part of the
 * cell between the bounds. Both methods place every crossing with Interpolate, which uses Fraction
 * for linear placement between two corner values, and both use the average of the four corners to
 * settle patterns whose corners alone are ambiguous. Neither method keeps state between calls.
 */
using System;
using System.Drawing;

namespace C1.Win.VeldeRix
{
    /// <summary>
    /// Holds only static methods and no fields; every call builds and returns a new PlotGeometry or
    /// PolygonCollection.
    /// </summary>
    internal class ContourClipper
    {
        ///////////////////////////////////////////////////////////////
        // marching squares
        ///////////////////////////////////////////////////////////////

        public static PlotGeometry ClipQuad(PointF p0, PointF p1, PointF p2, PointF p3, double v0, double v1, double v2, double v3, double level)
        {
            // data
            PlotGeometry aList = new PlotGeometry();

            int ndx1 = v0 >= level ? 1 : 0;
            int ndx2 = v1 >= level ? 2 : 0;
            int ndx3 = v2 >= level ? 4 : 0;
            int ndx4 = v3 >= level ? 8 : 0;
            // Example: v0=5, v1=1, v2=5, v3=1 with level 3 gives 1|0|4|0 = 5. A value exactly
            // equal to level counts as inside.
            int num = ndx1 | ndx2 | ndx3 | ndx4;

            // Set only when the average test below swaps a diagonal case; it makes cases 5 and 10
            // emit two separate corner triangles instead of one joined region.
            bool isSaddle = false;
            // this case is a saddle
            if (num == 5 || num == 10)
            {
                // In cases 5 and 10 the two inside corners sit diagonally opposite each other, so
                // the edge crossings alone don't show whether they connect through the middle. The
                // mean of the four corners serves as the value at the cell center.
                double avg = (v0 + v1 + v3 + v2) * 0.25;
                // When the center is below level, the two inside corners are cut off from each
                // other. The case number is swapped so that control lands in the other diagonal
                // label, whose isSaddle branch draws triangles around the corners that were inside
                // in the original pattern. Example: v0=3, v1=0, v2=3, v3=0 with level 2 gives num
                // 5 and an average of 1.5, so num becomes 10 and case 10 emits triangles at p2 and
                // p0.
                if (num == 5 && avg < level)
                {
                    num = 10;
                    isSaddle = true;
                }
                else if (num == 10 && avg < level)
                {
                    // This mirrors the swap above: with only p1 and p3 inside and a low center,
                    // case 5's isSaddle branch draws the triangles at p3 and p1. When the average
                    // is at or above level, num keeps its computed value and isSaddle stays false,
                    // so a single joined hexagon is drawn.
                    num = 5;
                    isSaddle = true;
                }
            }

            // generate polygons
            switch (num)
            {

                // case 1.1.1.1
                case 15:
                    // All four corners are inside, so the whole cell is the region and no crossing
                    // point is recorded.
                    aList.Polylines.Add(new PointF[]{p0, p1, p2, p3});
                    break;

                // case 1.0.0.0 //             
                case 1:
                    {
                        // Only p0 is inside, so the level crosses edges p0-p3 and p0-p1. Every
                        // Interpolate call in this method joins one corner at or above level to
                        // one below it, so the fraction falls in 0..1 and the point lies on that
                        // edge. The crossings go into Points, and the inside region goes into
                        // Polylines as one closed outline with corners and crossings in ring
                        // order; here that region is the triangle ac, ab, p0.
                        PointF ac = Interpolate(p0, p3, v0, v3, level);
                        PointF ab = Interpolate(p0, p1, v0, v1, level);

                        aList.Points.Add(ac);
                        aList.Points.Add(ab);
                        aList.Polylines.Add(new PointF[]{ac, ab, p0});
                        break;
                    }

                // case 0.1.1.1 
                case 14:
                    {
                        // This is the complement of case 1: p0 alone is outside, so the same two
                        // crossings bound a pentagon through the three inside corners instead of
                        // the triangle at p0.
                        PointF ac = Interpolate(p0, p3, v0, v3, level);
                        PointF ab = Interpolate(p0, p1, v0, v1, level);

                        aList.Points.Add(ac);
                        aList.Points.Add(ab);
                        aList.Polylines.Add(new PointF[]{ac, ab, p1, p2, p3});
                        break;
                    }

                // case 0.1.0.0  
                case 2:
                    {
                        // Only p1 is inside; the crossings on p0-p1 and p1-p2 close a triangle at
                        // p1.
                        PointF ab = Interpolate(p0, p1, v0, v1, level);
                        PointF af = Interpolate(p1, p2, v1, v2, level);

                        aList.Points.Add(ab);
                        aList.Points.Add(af);
                        aList.Polylines.Add(new PointF[]{ab, af, p1});
                        break;
                    }

                // case 1.0.1.1 
                case 13:
                    {
                        // This is the complement of case 2: the outline goes from p0 through p3
                        // and p2, then back through the two crossings that cut off the outside
                        // corner p1.
                        PointF ab = Interpolate(p0, p1, v0, v1, level);
                        PointF af = Interpolate(p1, p2, v1, v2, level);

                        aList.Points.Add(ab);
                        aList.Points.Add(af);
                        aList.Polylines.Add(new PointF[]{p0, p3, p2, af, ab});
                        break;
                    }

                // case 1.1.0.0 
                case 3:
                    {
                        // p0 and p1 are inside, so the level runs across the cell from edge p0-p3
                        // to edge p1-p2, and the inside part is the quadrilateral on the p0-p1
                        // side.
                        PointF ac = Interpolate(p0, p3, v0, v3, level);
                        PointF af = Interpolate(p1, p2, v1, v2, level);

                        aList.Points.Add(ac);
                        aList.Points.Add(af);
                        aList.Polylines.Add(new PointF[]{ac, af, p1, p0});
                        break;
                    }

                // case 0.0.1.0 
                case 4:
                    {
                        // Only p2 is inside. ad lies on edge p2-p3 and is computed from p3 toward
                        // p2; this gives the same point as the other direction, because Fraction
                        // measures from whichever value is passed first.
                        PointF ad = Interpolate(p3, p2, v3, v2, level);
                        PointF af = Interpolate(p1, p2, v1, v2, level);

                        aList.Points.Add(ad);
                        aList.Points.Add(af);
                        aList.Polylines.Add(new PointF[]{af, ad, p2});
                        break;
                    }

                // case 1.1.0.1 
                case 11:
                    {
                        // This is the complement of case 4: the outline runs from the crossing on
                        // p1-p2, along the one on p2-p3, and around p3, p0 and p1.
                        PointF ad = Interpolate(p3, p2, v3, v2, level);
                        PointF af = Interpolate(p1, p2, v1, v2, level);

                        aList.Points.Add(ad);
                        aList.Points.Add(af);
                        aList.Polylines.Add(new PointF[]{af, ad, p3, p0, p1});
                        break;
                    }

                // case 0.0.0.1 
                case 8:
                    {
                        // Only p3 is inside; the crossings on p0-p3 and p3-p2 close a triangle at
                        // p3.
                        PointF ac = Interpolate(p0, p3, v0, v3, level);
                        PointF ad = Interpolate(p3, p2, v3, v2, level);

                        aList.Points.Add(ac);
                        aList.Points.Add(ad);
                        aList.Polylines.Add(new PointF[]{ac, ad, p3});
                        break;
                    }

                // case 1.1.1.0 
                case 7:
                    {
                        // This is the complement of case 8: the outline leaves out p3 and covers
                        // p0, p1 and p2.
                        PointF ac = Interpolate(p0, p3, v0, v3, level);
                        PointF ad = Interpolate(p3, p2, v3, v2, level);

                        aList.Points.Add(ac);
                        aList.Points.Add(ad);
                        aList.Polylines.Add(new PointF[]{ad, ac, p0, p1, p2});
                        break;
                    }

                // case 1.0.1.0  (SADDLE)
                case 5:
                    {
                        // p0 and p2 are inside with p1 and p3 outside, or p1 and p3 are inside
                        // when this label was reached by the swap. Either way every edge carries a
                        // crossing, so all four are computed and recorded.
                        PointF ac = Interpolate(p0, p3, v0, v3, level);
                        PointF ad = Interpolate(p3, p2, v3, v2, level);
                        PointF af = Interpolate(p1, p2, v1, v2, level);
                        PointF ab = Interpolate(p0, p1, v0, v1, level);

                        aList.Points.Add(ac);
                        aList.Points.Add(ad);
                        aList.Points.Add(ab);
                        aList.Points.Add(af);

                        // This is an unswapped case 5 with the center at or above level: one
                        // hexagon joins p0 and p2 across the middle and cuts off p1 and p3 with
                        // straight segments.
                        if (!isSaddle)
                        {
                            aList.Polylines.Add(new PointF[]{p0, ac, ad, p2, af, ab});
                        }
                        else
                        {
                            // This branch is reached only from an original case 10 with a low
                            // center. The inside corners p3 and p1 each get their own triangle,
                            // added as two separate outlines.
                            aList.Polylines.Add(new PointF[]{p3, ac, ad});
                            aList.Polylines.Add(new PointF[]{p1, af, ab});
                        }
                        break;
                    }

                // case 0.1.1.0 
                case 6:
                    {
                        // p1 and p2 are inside: the level crosses p0-p1 and p3-p2, leaving the
                        // quadrilateral on the p1-p2 side.
                        PointF ab = Interpolate(p0, p1, v0, v1, level);
                        PointF ad = Interpolate(p3, p2, v3, v2, level);

                        aList.Points.Add(ab);
                        aList.Points.Add(ad);
                        aList.Polylines.Add(new PointF[]{ab, ad, p2, p1});
                        break;
                    }

                // case 1.0.0.1 
                case 9:
                    {
                        // p0 and p3 are inside: the crossings are the same as in case 6, but the
                        // inside part is the quadrilateral on the p3-p0 side.
                        PointF ab = Interpolate(p0, p1, v0, v1, level);
                        PointF ad = Interpolate(p3, p2, v3, v2, level);

                        aList.Points.Add(ab);
                        aList.Points.Add(ad);
                        aList.Polylines.Add(new PointF[]{ab, ad, p3, p0});
                        break;
                    }

                // case 0.0.1.1 
                case 12:
                    {
                        // p2 and p3 are inside: the crossings are the same as in case 3, and the
                        // quadrilateral is taken on the p2-p3 side.
                        PointF ac = Interpolate(p0, p3, v0, v3, level);
                        PointF af = Interpolate(p1, p2, v1, v2, level);

                        aList.Points.Add(ac);
                        aList.Points.Add(af);
                        aList.Polylines.Add(new PointF[]{ac, af, p2, p3});
                        break;
                    }
                    // case 0.1.0.1  (SADDLE)
                case 10:
                    {
                        // p1 and p3 are inside with p0 and p2 outside, or p0 and p2 are inside
                        // after the swap; all four edges carry a crossing. The points are added in
                        // a different order from case 5.
                        PointF ad = Interpolate(p3, p2, v3, v2, level);
                        PointF af = Interpolate(p1, p2, v1, v2, level);

                        PointF ac = Interpolate(p0, p3, v0, v3, level);
                        PointF ab = Interpolate(p0, p1, v0, v1, level);

                        aList.Points.Add(ad);
                        aList.Points.Add(af);
                        aList.Points.Add(ac);
                        aList.Points.Add(ab);

                        if (!isSaddle)
                        {
                            // This is an unswapped case 10 with the center at or above level: one
                            // hexagon joins p3 and p1 through the middle.
                            aList.Polylines.Add(new PointF[]{p3, ad, af, p1, ab, ac});
                        }
                        else
                        {
                            // This branch is reached only from an original case 5 with a low
                            // center: separate triangles are drawn around p2 and p0, the corners
                            // that were inside.
                            aList.Polylines.Add(new PointF[]{p2, ad, af});
                            aList.Polylines.Add(new PointF[]{p0, ab, ac});
                        }
                        break;
                    }

                // case 0.0.0.0 
                case 0:
                    // No corner reaches the level, so nothing is added.
                    break;
            }

            // Cases 0 and 15 add nothing to Points, and case 0 adds nothing to Polylines either.
            return aList;
        }

        #region helper functions

        /// <summary>
        /// Returns where level lies between v0 and v1, as a fraction of the way from v0. Example:
        /// v0=1, v1=5, level 2 gives (2-1)/(5-1) = 0.25. With v0=5, v1=1, level 2 the values are
        /// swapped to 1 and 5, 0.25 is computed, and 0.75 is returned, which is still measured from
        /// the original v0 end. The result lies in 0..1 only when level lies between the two
        /// values. Equal values divide by zero, which for doubles yields an infinite or NaN
        /// fraction rather than an exception.
        /// </summary>
        private static double Fraction(double v0, double v1, double level)
        {
            if (v1 < v0)
            {
                double aVmin = v0;
                v0 = v1;
                v1 = aVmin;
                // Taking 1 minus the fraction from the smaller value gives algebraically the same
                // quantity as the plain formula below: (v0 - level)/(v0 - v1).
                return 1 - ((level - v0)/(v1 - v0));
            }
            return (level - v0)/(v1 - v0);
        }

        /// <summary>
        /// Moves from 'from' toward 'to' by the fraction Fraction returns, so 'from' pairs with v0
        /// and 'to' with v1. Example: from (0,0), to (10,0), values 1 and 5, level 2 gives (2.5,
        /// 0).
        /// </summary>
        private static PointF Interpolate(PointF from, PointF to, double v0, double v1, double level)
        {
            double aDl = Fraction(v0, v1, level);
            // The arithmetic runs in double and is narrowed to float only when the PointF is
            // built.
            return new PointF((float)(from.X + aDl*(to.X - from.X)), (float)(from.Y + aDl*(to.Y - from.Y)));
        }

        /// <summary>
        /// Does the same placement in three dimensions and keeps the result in double;
        /// BuildCellPolygons uses this overload for all its crossings.
        /// </summary>
        private static Point3D Interpolate(Point3D from, Point3D to, double v0, double v1, double level)
        {
            double aDl = Fraction(v0, v1, level);
            return new Point3D(from.X + aDl*(to.X - from.X), from.Y + aDl*(to.Y - from.Y), from.Z + aDl*(to.Z - from.Z));
        }
        #endregion


        /// <summary>
        /// Marks each corner '0' below low, '2' above high, or '1' in between with both bounds
        /// inclusive, and emits the polygon or polygons that cover the part of the cell inside that
        /// band. d0..d3 go around the cell in ring order, like ClipQuad's corners. A crossing is
        /// interpolated at low where a '0' meets a higher code and at high where a '2' meets a
        /// lower one. Each polygon's points are listed in ring order. In the cases traced below,
        /// the integer array pairs positions of neighbouring interpolated vertices, that is, ring
        /// edges that run along a threshold line.
        /// </summary>
        public static PolygonCollection BuildCellPolygons(DepthPoint d0, DepthPoint d1, DepthPoint d2, DepthPoint d3, double v0, double v1, double v2, double v3, double low, double high)
        {

            // data
            PolygonCollection result = new PolygonCollection();
            // Holds the code of the cell-center value. It is consulted only by cases in which two
            // diagonally opposite corners share a code that neither of the other two corners has.
            char centerCode;
            // Example with low 10 and high 20: 5 gives '0', 10 and 20 both give '1', and 25 gives
            // '2'.
            char code0 = v0 < low ? '0' : v0 > high ? '2' : '1';

            char brisaren = v1 < low ? '0' : v1 > high ? '2' : '1';
            char code2 = v2 < low ? '0' : v2 > high ? '2' : '1';
            char code3 = v3 < low ? '0' : v3 > high ? '2' : '1';

            // The digits follow corner order v0, v1, v2, v3; for example, codes 0, 1, 0, 1 form
            // "0101". A key with no matching case below adds no polygon.
            string key = String.Format("{0}{1}{2}{3}", new object[]{code0, brisaren, code2, code3});
            // The depth points become Point3D values so that the 3D Interpolate overload can be
            // applied to them.
            Point3D c0 = new Point3D(d0);
            Point3D c1 = new Point3D(d1);
            Point3D c2 = new Point3D(d2);
            Point3D c3 = new Point3D(d3);

            // The mean of the four corners stands in for the value at the cell center and is
            // classified with the same bounds. Example: values 5, 15, 5, 15 with low 10 and high
            // 20 average 10, which is not below low, so the center is '1'.
            double aAvg = (v0 + v1 + v2 + v3)/4;
            centerCode = aAvg < low ? '0' : aAvg > high ? '2' : '1';

            switch (key)
            {

                // case 0.1.0.1 
                case "0101":
                    {
                        // c1 and c3 are in the band and c0 and c2 are below it, so every edge
                        // crosses low: m1 on c0-c1, m2 on c1-c2, m3 on c2-c3, m4 on c3-c0.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m3 = Interpolate(c2, c3, v2, v3, low);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, low);

                        // A '1' center means the band passes through the middle, so one hexagon
                        // joins c1 and c3; pairs 0-5 and 2-3 are its two low-line edges, m4-m1 and
                        // m2-m3.
                        if (centerCode == '1')
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, m2, m3, c3, m4}, new int[]{0, 5, 2, 3}));
                        }
                        else
                        {
                            // A center outside the band separates the corners, so one triangle is
                            // emitted at c1 and another at c3.
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, m2}, new int[]{0, 2}));
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m3, c3, m4}, new int[]{0, 2}));
                        }
                        break;
                    }

                // case 1.0.1.0 
                case "1010":
                    {
                        // This is the opposite diagonal to 0101: c0 and c2 are in the band. A '1'
                        // center gives one hexagon whose low-line edges are m1-m2 and m3-m4 (pairs
                        // 1-2 and 4-5); otherwise triangles are emitted at c0 and c2.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m3 = Interpolate(c2, c3, v2, v3, low);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, low);

                        if (centerCode == '1')
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m2, c2, m3, m4}, new int[]{1, 2, 4, 5}));
                        }
                        else
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m4}, new int[]{1, 2}));
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m2, c2, m3}, new int[]{0, 2}));
                        }
                        break;
                    }

                // case 1.2.1.2 
                case "1212":
                    {
                        // This has the same layout as 1010, but the outside corners are above
                        // high, so the crossings use high. Example: low 0, high 10, values 5, 15,
                        // 5, 15 average 10, which is not above high, so the hexagon is kept.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m3 = Interpolate(c2, c3, v2, v3, high);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, high);

                        if (centerCode == '1')
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m2, c2, m3, m4}, new int[]{1, 2, 3, 4}));
                        }
                        else
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m4}, new int[]{1, 2}));
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m2, c2, m3}, new int[]{0, 2}));
                        }
                        break;
                    }

                // case 2.1.2.1 
                case "2121":
                    {
                        // This mirrors 1212, with c1 and c3 in the band and the other two corners
                        // above high; the branch choice is the same as in 0101.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m3 = Interpolate(c2, c3, v2, v3, high);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, high);
                        if (centerCode == '1')
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, m2, m3, c3, m4}, new int[]{0, 5, 2, 3}));
                        }
                        else
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, m2}, new int[]{0, 2}));
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m3, c3, m4}, new int[]{0, 2}));
                        }
                        break;
                    }

                // case 0.2.0.2 
                case "0202":
                    {
                        // c0 and c2 are below low and c1 and c3 are above high, so every edge
                        // crosses both bounds and gets two points, eight in all. m1/m2 lie on
                        // c0-c1, m3/m4 on c1-c2, m5/m6 on c2-c3 and m7/m8 on c3-c0, each pair
                        // ordered along the ring.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m3 = Interpolate(c2, c1, v2, v1, high);
                        Point3D m4 = Interpolate(c2, c1, v2, v1, low);
                        Point3D m5 = Interpolate(c2, c3, v2, v3, low);
                        Point3D m6 = Interpolate(c2, c3, v2, v3, high);
                        Point3D m7 = Interpolate(c0, c3, v0, v3, high);
                        Point3D m8 = Interpolate(c0, c3, v0, v3, low);
                        // A '1' center keeps the band as one octagon. Its pairs 0-7, 1-2, 3-4 and
                        // 5-6 are the four edges that follow a threshold line, one cutting off
                        // each corner.
                        if (centerCode == '1')
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, m4, m5, m6, m7, m8}, new int[]{0, 7, 1, 2, 3, 4, 5, 6}));
                        }
                        else if (centerCode == '2')
                        {
                            // With the center above high, the high region links c1 and c3 through
                            // the middle, so the band splits into a strip around c0 (m1, m2, m7,
                            // m8) and one around c2.
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m7, m8}, new int[]{0, 3, 1, 2}));
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m3, m4, m5, m6}, new int[]{0, 3, 1, 2}));
                        }
                        else
                        {
                            // With the center below low, the low region links c0 and c2 instead,
                            // so the strips run around c1 (m1 to m4) and around c3 (m5 to m8).
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, m4}, new int[]{0, 3, 1, 2}));
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m5, m6, m7, m8}, new int[]{0, 3, 1, 2}));
                        }
                        break;
                    }

                // case 2.0.2.0 
                case "2020":
                    {
                        // This has the same geometry as 0202, with low and high swapped on every
                        // edge. Here a '0' center separates strips around c0 and c2, and a '2'
                        // center separates strips around c1 and c3.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m3 = Interpolate(c2, c1, v2, v1, low);
                        Point3D m4 = Interpolate(c2, c1, v2, v1, high);
                        Point3D m5 = Interpolate(c2, c3, v2, v3, high);
                        Point3D m6 = Interpolate(c2, c3, v2, v3, low);
                        Point3D m7 = Interpolate(c0, c3, v0, v3, low);
                        Point3D m8 = Interpolate(c0, c3, v0, v3, high);
                        if (centerCode == '1')
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, m4, m5, m6, m7, m8}, new int[]{0, 7, 1, 2, 3, 4, 5, 6}));
                        }
                        else if (centerCode == '0')
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m7, m8}, new int[]{0, 3, 1, 2}));
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m3, m4, m5, m6}, new int[]{0, 3, 1, 2}));
                        }
                        else
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, m4}, new int[]{0, 3, 1, 2}));
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m5, m6, m7, m8}, new int[]{0, 3, 1, 2}));
                        }
                        break;
                    }

                // case 2.1.2.0 
                case "2120":
                    {
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m3 = Interpolate(c2, c1, v2, v1, high);
                        Point3D m4 = Interpolate(c2, c1, v2, v1, low);
                        Point3D m7 = Interpolate(c0, c3, v0, v3, low);
                        Point3D m8 = Interpolate(c0, c3, v0, v3, high);
                        // c0 and c2 are above high. Unless the center is also above high, a single
                        // polygon is emitted; when it is, a triangle at c1 and a separate
                        // four-point piece are emitted.
                        if (centerCode == '1' || centerCode == '0')
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, m2, m3, m4, m7, m8}, new int[]{0, 6, 2, 3, 4, 5}));
                        }
                        else
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, m2}, new int[]{0, 2}));
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m3, m4, m7, m8}, new int[]{0, 3, 1, 2}));
                        }
                        break;
                    }

                // case 0.1.0.2 
                case "0102":
                    {
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m3 = Interpolate(c2, c1, v2, v1, low);
                        Point3D m4 = Interpolate(c2, c1, v2, v1, high);
                        Point3D m7 = Interpolate(c0, c3, v0, v3, high);
                        Point3D m8 = Interpolate(c0, c3, v0, v3, low);
                        // In this counterpart, c0 and c2 are below low: a center that isn't below
                        // low gives a single polygon, and a center below low splits off the
                        // triangle at c1.
                        if (centerCode == '1' || centerCode == '2')
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, m2, m3, m4, m7, m8}, new int[]{0, 6, 2, 3, 4, 5}));
                        }
                        else
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, m2}, new int[]{0, 2}));
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m3, m4, m7, m8}, new int[]{0, 3, 1, 2}));
                        }
                        break;
                    }

                // case 2.0.2.1 
                case "2021":
                    {
                        // c0 and c2 are above high, c1 is below low and c3 is in the band. m1/m2
                        // lie on c0-c1, m3/m4 on c1-c2, m5 on c2-c3 and m6 on c3-c0, in ring
                        // order.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m3 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m4 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m5 = Interpolate(c2, c3, v2, v3, high);
                        Point3D m6 = Interpolate(c0, c3, v0, v3, high);
                        // Unless the center is above high, one heptagon links the strip around c1
                        // with the corner c3; otherwise the strip m1..m4 and the triangle at c3
                        // are emitted apart.
                        if (centerCode == '1' || centerCode == '0')
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, m4, m5, c3, m6}, new int[]{0, 6, 1, 2, 3, 4}));
                        }
                        else
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, m4}, new int[]{0, 3, 1, 2}));
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m5, c3, m6}, new int[]{0, 2}));
                        }
                        break;
                    }

                // case 0.2.0.1 
                case "0201":
                    {
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m3 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m4 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m5 = Interpolate(c2, c3, v2, v3, low);
                        Point3D m6 = Interpolate(c0, c3, v0, v3, low);
                        // This counterpart of 2021 swaps low and high, so the pieces are split
                        // only when the center is below low.
                        if (centerCode == '1' || centerCode == '2')
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, m4, m5, c3, m6}, new int[]{0, 6, 1, 2, 3}));
                        }
                        else
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, m4}, new int[]{0, 3, 1, 2}));
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m5, c3, m6}, new int[]{0, 2}));
                        }
                        break;
                    }

                // case 1.2.0.2 
                case "1202":
                    {
                        // c1 and c3 are above high, c2 is below low and c0 is in the band. If the
                        // center is not above high, one polygon runs from c0 through the
                        // crossings; if it is, the triangle at c0 is cut off from the strip m2..m5
                        // around c2.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m3 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m4 = Interpolate(c2, c3, v2, v3, low);
                        Point3D m5 = Interpolate(c2, c3, v2, v3, high);
                        Point3D m6 = Interpolate(c0, c3, v0, v3, high);
                        if (centerCode == '1' || centerCode == '0')
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m2, m3, m4, m5, m6}, new int[]{1, 2, 3, 4, 5, 6}));
                        }
                        else
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m6}, new int[]{1, 2}));
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m2, m3, m4, m5}, new int[]{0, 3, 1, 2}));
                        }
                        break;
                    }

                // case 1.0.2.0 
                case "1020":
                    {
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m3 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m4 = Interpolate(c2, c3, v2, v3, high);
                        Point3D m5 = Interpolate(c2, c3, v2, v3, low);
                        Point3D m6 = Interpolate(c0, c3, v0, v3, low);
                        // This counterpart of 1202 has c1 and c3 below low and c2 above high; the
                        // split happens only for a center below low.
                        if (centerCode == '1' || centerCode == '2')
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m2, m3, m4, m5, m6}, new int[]{1, 2, 3, 4, 5, 6}));
                        }
                        else
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m6}, new int[]{1, 2}));
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m2, m3, m4, m5}, new int[]{0, 3, 1, 2}));
                        }
                        break;
                    }

                // case 0.2.1.2 
                case "0212":
                    {
                        // c1 and c3 are above high, c0 is below low and c2 is in the band. m1/m2
                        // lie on c0-c1, m3 on c1-c2, m4 on c2-c3 and m5/m6 on c0-c3.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m3 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m4 = Interpolate(c2, c3, v2, v3, high);
                        Point3D m5 = Interpolate(c0, c3, v0, v3, high);
                        Point3D m6 = Interpolate(c0, c3, v0, v3, low);
                        // Unless the center is above high, one polygon connects the strip around
                        // c0 with the corner c2; otherwise the strip m1, m2, m5, m6 and the
                        // triangle m3, c2, m4 are emitted apart.
                        if (centerCode == '1' || centerCode == '0')
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, c2, m4, m5, m6}, new int[]{0, 6, 1, 2, 4, 5}));
                        }
                        else
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m5, m6}, new int[]{0, 3, 1, 2}));
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m3, c2, m4}, new int[]{0, 2}));
                        }
                        break;
                    }

                // case 2.0.1.0 
                case "2010":
                    {
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m3 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m4 = Interpolate(c2, c3, v2, v3, low);
                        Point3D m5 = Interpolate(c0, c3, v0, v3, low);
                        Point3D m6 = Interpolate(c0, c3, v0, v3, high);
                        // In this counterpart of 0212, c0 is above high, c1 and c3 are below low,
                        // and c2 is in the band; the pieces are split only for a center below low.
                        if (centerCode == '1' || centerCode == '2')
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, c2, m4, m5, m6}, new int[]{0, 6, 1, 2, 4, 5}));
                        }
                        else
                        {
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m5, m6}, new int[]{0, 3, 1, 2}));
                            result.Polygons.Add(new Polygon3D(new Point3D[]{m3, c2, m4}, new int[]{0, 2}));
                        }
                        break;
                    }
                case "1111":
                    {
                        // All corners are in the band, so the whole cell is one polygon, no vertex
                        // lies on a threshold line, and the index array is empty.
                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, c1, c2, c3}, new int[0]));
                        break;
                    }
                case "2221":
                    {
                        // Only c3 is in the band, with the rest above high: a triangle at c3 is
                        // bounded by the high crossings on c0-c3 and c2-c3, and pair 0-1 is that
                        // edge.
                        Point3D m1 = Interpolate(c0, c3, v0, v3, high);
                        Point3D m2 = Interpolate(c2, c3, v2, v3, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, c3}, new int[]{0, 1}));
                        break;
                    }
                case "2212":
                    {
                        // Only c2 is in the band. The second crossing is interpolated from c3
                        // toward c2, which gives the same point as going from c2 toward c3.
                        Point3D m1 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m2 = Interpolate(c3, c2, v3, v2, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c2, m2}, new int[]{0, 2}));
                        break;
                    }
                case "2122":
                    {
                        // Only c1 is in the band: a triangle is formed at c1, with pair 0-2 on the
                        // high line.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c2, c1, v2, v1, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, m2}, new int[]{0, 2}));
                        break;
                    }
                case "1222":
                    {
                        // Only c0 is in the band: a triangle is formed at c0, with pair 1-2 on the
                        // high line.
                        Point3D m1 = Interpolate(c1, c0, v1, v0, high);
                        Point3D m2 = Interpolate(c3, c0, v3, v0, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m2}, new int[]{1, 2}));
                        break;
                    }

                case "0001":
                    {
                        // This case and the next three mirror the previous four with the other
                        // corners below low, so the crossings are taken at low. Here the triangle
                        // sits at c3.
                        Point3D m1 = Interpolate(c0, c3, v0, v3, low);
                        Point3D m2 = Interpolate(c2, c3, v2, v3, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, c3}, new int[]{0, 1}));
                        break;
                    }
                case "0010":
                    {
                        // Only c2 is in the band; the triangle at c2 has its low-line edge as pair
                        // 0-2.
                        Point3D m1 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m2 = Interpolate(c3, c2, v3, v2, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c2, m2}, new int[]{0, 2}));
                        break;
                    }
                case "0100":
                    {
                        // Only c1 is in the band; the triangle at c1 has its low-line edge as pair
                        // 0-2.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c2, c1, v2, v1, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, m2}, new int[]{0, 2}));
                        break;
                    }
                case "1000":
                    {
                        // Only c0 is in the band; the triangle at c0 has its low-line edge as pair
                        // 1-2.
                        Point3D m1 = Interpolate(c1, c0, v1, v0, low);
                        Point3D m2 = Interpolate(c3, c0, v3, v0, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m2}, new int[]{1, 2}));
                        break;
                    }
                case "2220":
                case "0002":
                    {
                        // In both keys one corner, c3, lies across both bounds from the other
                        // three, so a strip between the low and high crossings on its two edges is
                        // emitted. Which side is above and which is below doesn't change the four
                        // points.
                        Point3D m1 = Interpolate(c0, c3, v0, v3, high);
                        Point3D m2 = Interpolate(c0, c3, v0, v3, low);
                        Point3D m3 = Interpolate(c2, c3, v2, v3, low);
                        Point3D m4 = Interpolate(c2, c3, v2, v3, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, m4}, new int[]{0, 3, 1, 2}));
                        break;
                    }
                case "2202":
                case "0020":
                    {
                        // Same as the previous two keys, with c2 as the odd corner: the strip lies
                        // between the low and high crossings on c1-c2 and c3-c2.
                        Point3D m1 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m3 = Interpolate(c3, c2, v3, v2, high);
                        Point3D m4 = Interpolate(c3, c2, v3, v2, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, m4}, new int[]{0, 3, 1, 2}));
                        break;
                    }
                case "2022":
                case "0200":
                    {
                        // Same shape again, with c1 as the odd corner, using the crossings on
                        // c0-c1 and c2-c1.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m3 = Interpolate(c2, c1, v2, v1, high);
                        Point3D m4 = Interpolate(c2, c1, v2, v1, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, m4}, new int[]{0, 3, 1, 2}));
                        break;
                    }
                case "0222":
                case "2000":
                    {
                        // Same shape again, with c0 as the odd corner, using the crossings on
                        // c1-c0 and c3-c0.
                        Point3D m1 = Interpolate(c1, c0, v1, v0, low);
                        Point3D m2 = Interpolate(c1, c0, v1, v0, high);
                        Point3D m3 = Interpolate(c3, c0, v3, v0, high);
                        Point3D m4 = Interpolate(c3, c0, v3, v0, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, m4}, new int[]{0, 3, 1, 2}));
                        break;
                    }
                case "0011":
                    {
                        // c2 and c3 are in the band and c0 and c1 are below low. The low line runs
                        // from edge c0-c3 to edge c1-c2, and the band side is the quadrilateral
                        // m1, m2, c2, c3, with pair 0-1 on that line.
                        Point3D m1 = Interpolate(c0, c3, v0, v3, low);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, c2, c3}, new int[]{0, 1}));
                        break;
                    }
                case "0110":
                    {
                        // c1 and c2 are in the band: the low line crosses c0-c1 and c3-c2, and its
                        // edge closes the ring from m2 back to m1 (pair 0-3).
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c3, c2, v3, v2, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, c2, m2}, new int[]{0, 3}));
                        break;
                    }
                case "1100":
                    {
                        // c0 and c1 are in the band: the quadrilateral keeps that side, and its
                        // low-line edge is m1-m2 (pair 2-3).
                        Point3D m1 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m2 = Interpolate(c0, c3, v0, v3, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, c1, m1, m2}, new int[]{2, 3}));
                        break;
                    }
                case "1001":
                    {
                        // c0 and c3 are in the band: the low line crosses c0-c1 and c3-c2.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c3, c2, v3, v2, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m2, c3}, new int[]{1, 2}));
                        break;
                    }
                case "2211":
                    {
                        // This and the next three cases repeat the 0011 to 1001 layouts with the
                        // outside pair above high, so the crossings are taken at high.
                        Point3D m1 = Interpolate(c0, c3, v0, v3, high);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, c2, c3}, new int[]{0, 1}));
                        break;
                    }
                case "2112":
                    {
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c3, c2, v3, v2, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, c2, m2}, new int[]{0, 3}));
                        break;
                    }
                case "1122":
                    {
                        Point3D m1 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m2 = Interpolate(c0, c3, v0, v3, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, c1, m1, m2}, new int[]{2, 3}));
                        break;
                    }
                case "1221":
                    {
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c3, c2, v3, v2, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m2, c3}, new int[]{1, 2}));
                        break;
                    }
                case "2200":
                    {
                        // c0 and c1 are above high and c2 and c3 are below low, so both lines run
                        // straight across from edge c0-c3 to edge c1-c2. The band is the strip
                        // between them, with pair 0-1 on the high line and 2-3 on the low line.
                        Point3D m1 = Interpolate(c0, c3, v0, v3, high);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m3 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, m4}, new int[]{0, 1, 2, 3}));
                        break;
                    }
                case "2002":
                    {
                        // c0 and c3 are above high and c1 and c2 below low: both lines cross edges
                        // c0-c1 and c3-c2, and the strip lies between them.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m3 = Interpolate(c3, c2, v3, v2, low);
                        Point3D m4 = Interpolate(c3, c2, v3, v2, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, m4}, new int[]{0, 3, 1, 2}));
                        break;
                    }
                case "0022":
                    {
                        // This reverses 2200: c0 and c1 are below low, and the strip's point order
                        // is unchanged.
                        Point3D m1 = Interpolate(c0, c3, v0, v3, low);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m3 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, m4}, new int[]{0, 1, 2, 3}));
                        break;
                    }
                case "0220":
                    {
                        // This reverses 2002: c0 and c3 are below low, and the band is the strip
                        // between the two crossings on c0-c1 and on c3-c2.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m3 = Interpolate(c3, c2, v3, v2, high);
                        Point3D m4 = Interpolate(c3, c2, v3, v2, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, m4}, new int[]{0, 3, 1, 2}));
                        break;
                    }
                case "0211":
                    {
                        // c0 is below low, c1 above high, and c2 and c3 in the band. The ring m1,
                        // m2, m3, c2, c3, m4 cuts off c0 along the low line (pair 0-5, from m4
                        // back to m1) and c1 along the high line (pair 1-2).
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m3 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, c2, c3, m4}, new int[]{0, 5, 1, 2}));
                        break;
                    }
                case "2110":
                    {
                        // Here c0 is above high and c3 below low: the hexagon keeps c1 and c2,
                        // cutting c0 on the high line (pair 0-5) and c3 on the low line (pair
                        // 3-4).
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c3, c2, v3, v2, low);
                        Point3D m3 = Interpolate(c0, c3, v0, v3, low);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, c2, m2, m3, m4}, new int[]{0, 5, 3, 4}));
                        break;
                    }
                case "1102":
                    {
                        // Here c3 is above high and c2 below low: the hexagon keeps c0 and c1,
                        // with its low-line edge at pair 2-3 and its high-line edge at pair 4-5.
                        Point3D m1 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m2 = Interpolate(c3, c2, v3, v2, low);
                        Point3D m3 = Interpolate(c3, c2, v3, v2, high);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, c1, m1, m2, m3, m4}, new int[]{2, 3, 4, 5}));
                        break;
                    }
                case "1021":
                    {
                        // Here c1 is below low and c2 above high: the hexagon keeps c0 and c3,
                        // with its low-line edge at pair 1-2 and its high-line edge at pair 3-4.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m3 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m4 = Interpolate(c3, c2, v3, v2, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m2, m3, m4, c3}, new int[]{1, 2, 3, 4}));
                        break;
                    }
                case "2011":
                    {
                        // This is 0211 with the bounds swapped: c0 is above high and c1 below low,
                        // so m1/m4 sit on the high line and m2/m3 on the low line.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m3 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, c2, c3, m4}, new int[]{0, 5, 1, 2}));
                        break;
                    }
                case "0112":
                    {
                        // This is 2110 with the bounds swapped: c0 is below low and c3 above high.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c3, c2, v3, v2, high);
                        Point3D m3 = Interpolate(c0, c3, v0, v3, high);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, c2, m2, m3, m4}, new int[]{0, 5, 3, 4}));
                        break;
                    }
                case "1120":
                    {
                        // This is 1102 with the bounds swapped: c2 is above high and c3 below low.
                        Point3D m1 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m2 = Interpolate(c3, c2, v3, v2, high);
                        Point3D m3 = Interpolate(c3, c2, v3, v2, low);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, c1, m1, m2, m3, m4}, new int[]{2, 3, 4, 5}));
                        break;
                    }
                case "1201":
                    {
                        // This is 1021 with the bounds swapped: c1 is above high and c2 below low.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m3 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m4 = Interpolate(c3, c2, v3, v2, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m2, m3, m4, c3}, new int[]{1, 2, 3, 4}));
                        break;
                    }
                case "2101":
                    {
                        // c0 is above high, c2 below low, and c1 and c3 in the band. One hexagon
                        // keeps c1 and c3, cutting c0 on the high line (pair 0-5) and c2 on the
                        // low line (pair 2-3). There is no center test here: these two corners are
                        // joined in a single polygon.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m3 = Interpolate(c3, c2, v3, v2, low);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, m2, m3, c3, m4}, new int[]{0, 5, 2, 3}));
                        break;
                    }
                case "0121":
                    {
                        // This is 2101 with the bounds swapped: c0 is below low and c2 above high.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m3 = Interpolate(c3, c2, v3, v2, high);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, m2, m3, c3, m4}, new int[]{0, 5, 2, 3}));
                        break;
                    }
                case "1012":
                    {
                        // c0 and c2 are in the band, c1 is below low and c3 above high: the
                        // hexagon cuts c1 on the low line (pair 1-2) and c3 on the high line (pair
                        // 4-5).
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m3 = Interpolate(c3, c2, v3, v2, high);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m2, c2, m3, m4}, new int[]{1, 2, 4, 5}));
                        break;
                    }
                case "1210":
                    {
                        // This is 1012 with the bounds swapped: c1 is above high and c3 below low.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m3 = Interpolate(c3, c2, v3, v2, low);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m2, c2, m3, m4}, new int[]{1, 2, 4, 5}));
                        break;
                    }
                case "1211":
                    {
                        // Only c1 is above high: the high line cuts off c1, leaving a pentagon
                        // with pair 1-2 on that line.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m2, c2, c3}, new int[]{1, 2}));
                        break;
                    }
                case "2111":
                    {
                        // Only c0 is above high: the pentagon keeps c1, c2 and c3, and its
                        // high-line edge closes the ring from m2 back to m1 (pair 0-4).
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c0, c3, v0, v3, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, c2, c3, m2}, new int[]{0, 4}));
                        break;
                    }
                case "1112":
                    {
                        // Only c3 is above high: the pentagon keeps c0, c1 and c2, with pair 3-4
                        // on the high line.
                        Point3D m1 = Interpolate(c3, c2, v3, v2, high);
                        Point3D m2 = Interpolate(c0, c3, v0, v3, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, c1, c2, m1, m2}, new int[]{3, 4}));
                        break;
                    }
                case "1121":
                    {
                        // Only c2 is above high: the pentagon keeps c0, c1 and c3, with pair 2-3
                        // on the high line.
                        Point3D m1 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m2 = Interpolate(c3, c2, v3, v2, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, c1, m1, m2, c3}, new int[]{2, 3}));
                        break;
                    }
                case "1011":
                    {
                        // This and the next three cases repeat the four before them with the
                        // single outside corner below low, so the crossings are taken at low; here
                        // that corner is c1.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m2, c2, c3}, new int[]{1, 2}));
                        break;
                    }
                case "0111":
                    {
                        // Only c0 is below low; the low-line edge closes the ring from m2 back to
                        // m1.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c0, c3, v0, v3, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, c2, c3, m2}, new int[]{0, 4}));
                        break;
                    }
                case "1110":
                    {
                        // Only c3 is below low; the pentagon keeps c0, c1 and c2.
                        Point3D m1 = Interpolate(c3, c2, v3, v2, low);
                        Point3D m2 = Interpolate(c0, c3, v0, v3, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, c1, c2, m1, m2}, new int[]{3, 4}));
                        break;
                    }
                case "1101":
                    {
                        // Only c2 is below low; the pentagon keeps c0, c1 and c3.
                        Point3D m1 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m2 = Interpolate(c3, c2, v3, v2, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, c1, m1, m2, c3}, new int[]{2, 3}));
                        break;
                    }
                case "1200":
                    {
                        // c0 is in the band, c1 above high, and c2 and c3 below low. The pentagon
                        // runs from c0 through the high crossings near c1, then back along the low
                        // line from edge c1-c2 to edge c0-c3.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m3 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m2, m3, m4}, new int[0]));
                        break;
                    }
                case "0120":
                    {
                        // The cases from here through "2201" each have one corner in the band and
                        // the others split across both bounds, and each emits one pentagon in ring
                        // order. Here c1 is in the band: pair 0-4 is the low-line edge m4-m1 and
                        // pair 2-3 the high-line edge m2-m3.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m3 = Interpolate(c3, c2, v3, v2, high);
                        Point3D m4 = Interpolate(c3, c2, v3, v2, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, m2, m3, m4}, new int[]{0, 4, 2, 3}));
                        break;
                    }
                case "0012":
                    {
                        // c2 is in the band, c0 and c1 are below low, and c3 is above high. The
                        // low line runs from c0-c3 to c1-c2 (pair 0-1), and the high line cuts off
                        // c3 (pair 3-4).
                        Point3D m1 = Interpolate(c0, c3, v0, v3, low);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m3 = Interpolate(c3, c2, v3, v2, high);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, c2, m3, m4}, new int[]{0, 1, 3, 4}));
                        break;
                    }
                case "2001":
                    {
                        // c3 is in the band, c0 above high, and c1 and c2 below low. m1/m2 on
                        // c0-c1 and m4 on c0-c3 bound the strip around c0, and m3 is the low
                        // crossing on c3-c2.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m3 = Interpolate(c3, c2, v3, v2, low);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, c3, m4}, new int[]{0, 4, 1, 2}));
                        break;
                    }
                case "1022":
                    {
                        // c0 is in the band, c1 below low, and c2 and c3 above high: the pentagon
                        // runs from c0 across the low line to the high line, with pairs 1-2 and
                        // 3-4.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m3 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m2, m3, m4}, new int[]{1, 2, 3, 4}));
                        break;
                    }
                case "2102":
                    {
                        // c1 is in the band, c0 and c3 are above high, and c2 is below low: the
                        // high line cuts across from c0-c1 to c3-c2, and the low line cuts off c2.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m3 = Interpolate(c3, c2, v3, v2, low);
                        Point3D m4 = Interpolate(c3, c2, v3, v2, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, m2, m3, m4}, new int[]{0, 4, 2, 3}));
                        break;
                    }
                case "2210":
                    {
                        // c2 is in the band, c0 and c1 are above high, and c3 is below low: the
                        // high line runs from c0-c3 to c1-c2 (pair 0-1), and the low line cuts off
                        // c3 (pair 3-4).
                        Point3D m1 = Interpolate(c0, c3, v0, v3, high);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m3 = Interpolate(c3, c2, v3, v2, low);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, c2, m3, m4}, new int[]{0, 1, 3, 4}));
                        break;
                    }
                case "0221":
                    {
                        // c3 is in the band, c0 is below low, and c1 and c2 are above high: the
                        // strip around c0 is bounded by m1/m2 and m4, and m3 is the high crossing
                        // on c3-c2.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m3 = Interpolate(c3, c2, v3, v2, high);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, c3, m4}, new int[]{0, 4, 1, 2}));
                        break;
                    }
                case "1002":
                    {
                        // c0 is in the band, c1 and c2 are below low, and c3 is above high: the
                        // low line runs from c0-c1 to c3-c2, and the high line runs from c3-c2 to
                        // c0-c3.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c3, c2, v3, v2, low);
                        Point3D m3 = Interpolate(c3, c2, v3, v2, high);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m2, m3, m4}, new int[]{1, 2, 3, 4}));
                        break;
                    }
                case "2100":
                    {
                        // c1 is in the band, c0 is above high, and c2 and c3 are below low: the
                        // pentagon keeps c1, with pair 2-3 on the low line and pair 0-4 on the
                        // high line.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m3 = Interpolate(c0, c3, v0, v3, low);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, m2, m3, m4}, new int[]{0, 4, 2, 3}));
                        break;
                    }
                case "0210":
                    {
                        // c2 is in the band, c0 is below low, c1 is above high, and c3 is below
                        // low: the strip around c0 and c1 leads to c2, with the low crossing on
                        // c3-c2 closing the ring.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m3 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m4 = Interpolate(c3, c2, v3, v2, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, c2, m4}, new int[]{0, 4, 1, 2}));
                        break;
                    }
                case "0021":
                    {
                        // c3 is in the band, c0 and c1 are below low, and c2 is above high: the
                        // low line runs from c0-c3 to c1-c2 (pair 0-1), and the high line cuts off
                        // c2 (pair 2-3).
                        Point3D m1 = Interpolate(c0, c3, v0, v3, low);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m3 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m4 = Interpolate(c3, c2, v3, v2, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, m4, c3}, new int[]{0, 1, 2, 3}));
                        break;
                    }
                case "1220":
                    {
                        // c0 is in the band, c1 and c2 are above high, and c3 is below low: the
                        // high line runs from c0-c1 to c3-c2, and the low line from c3-c2 to
                        // c0-c3.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c3, c2, v3, v2, high);
                        Point3D m3 = Interpolate(c3, c2, v3, v2, low);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{c0, m1, m2, m3, m4}, new int[]{1, 2, 3, 4}));
                        break;
                    }
                case "0122":
                    {
                        // c1 is in the band, c0 and c3 are below low, and c2 is above high: pair
                        // 0-4 is the low-line edge and pair 2-3 the high-line edge.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m3 = Interpolate(c0, c3, v0, v3, high);
                        Point3D m4 = Interpolate(c0, c3, v0, v3, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, c1, m2, m3, m4}, new int[]{0, 4, 2, 3}));
                        break;
                    }
                case "2012":
                    {
                        // c2 is in the band, c0 and c3 are above high, and c1 is below low: the
                        // strip around c1 starts on edge c0-c1, and m4 is the high crossing on
                        // c3-c2.
                        Point3D m1 = Interpolate(c0, c1, v0, v1, high);
                        Point3D m2 = Interpolate(c0, c1, v0, v1, low);
                        Point3D m3 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m4 = Interpolate(c3, c2, v3, v2, high);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, c2, m4}, new int[]{0, 4, 1, 2}));
                        break;
                    }
                case "2201":
                    {
                        // c3 is in the band, c0 and c1 are above high, and c2 is below low: the
                        // high line runs from c0-c3 to c1-c2 (pair 0-1), and the low line cuts off
                        // c2 (pair 2-3).
                        Point3D m1 = Interpolate(c0, c3, v0, v3, high);
                        Point3D m2 = Interpolate(c1, c2, v1, v2, high);
                        Point3D m3 = Interpolate(c1, c2, v1, v2, low);
                        Point3D m4 = Interpolate(c3, c2, v3, v2, low);

                        result.Polygons.Add(new Polygon3D(new Point3D[]{m1, m2, m3, m4, c3}, new int[]{0, 1, 2, 3}));
                        break;
                    }

                // case 0.0.0.0
                case "0000":
                    // The whole cell is below low, so nothing is added.
                    break;
                    // case 2.2.2.2 
                case "2222":
                    // The whole cell is above high, so nothing is added.
                    break;
            }
            // No case adds more than two polygons, so the collection returned holds zero, one or
            // two of them.
            return result;
        }
    }
}
