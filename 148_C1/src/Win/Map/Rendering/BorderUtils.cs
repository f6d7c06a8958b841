/*
 * Builds GDI+ paths for rectangular borders where each of the four sides may have its own line and
 * the corners may be rounded, and strokes them. Each side is a BorderLine subclass. It takes the
 * side's line, its two neighbouring lines and the clamped radii of the corners where it starts and
 * ends, and emits a straight LineSegment plus up to two CornerSegment arcs. The sides are always
 * visited left, top, right, bottom, so the segments run clockwise on screen and join into one
 * outline. DrawBorder groups consecutive sides with equal lines so each run is stroked with one
 * pen. CreateBorderPath and CreateInnerBorderPath put all four sides into one closed figure, the
 * latter inset by half of each side's width.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace C1.Win.Map.Rendering
{
    class BorderUtils
    {

        #region Public Methods

        /// <summary>
        /// True when any of the four corner radii is positive; zero or negative radii all count as
        /// square corners.
        /// </summary>
        public static bool HasRoundCorner(Style style)
        {
            return style.Border.RoundRadius.TopLeft > 0 || style.Border.RoundRadius.TopRight > 0 
                || style.Border.RoundRadius.BottomLeft > 0 || style.Border.RoundRadius.BottomRight > 0;
        }

        /// <summary>
        /// The caller owns the returned path and must dispose it.
        /// </summary>
        public static GraphicsPath CreateBorderPath(Style style, RectangleF bounds, bool rightToLeft)
        {
            GraphicsPath path = new GraphicsPath();

            // adjust round coner
            Border newBorder = new Border(null);
            // Only the four radii are copied from the style, so the outline follows the style's
            // corners, while the side lines the segment builders compare come from the new Border
            // rather than from the style.
            newBorder.RoundRadius.BottomLeft = style.Border.RoundRadius.BottomLeft;
            newBorder.RoundRadius.BottomRight = style.Border.RoundRadius.BottomRight;
            newBorder.RoundRadius.TopLeft = style.Border.RoundRadius.TopLeft;
            newBorder.RoundRadius.TopRight = style.Border.RoundRadius.TopRight;

            // The group's line is null because this path is never stroked per group; all four
            // sides go into this one group so their segments form a single figure.
            BorderGroup group = new BorderGroup(null);

            AddSegments(group, new LeftLine(newBorder, bounds, rightToLeft));
            AddSegments(group, new TopLine(newBorder, bounds, rightToLeft));
            AddSegments(group, new RightLine(newBorder, bounds, rightToLeft));
            AddSegments(group, new BottomLine(newBorder, bounds, rightToLeft));

            // Segments are in clockwise order, and AddLine and AddArc link each one to the end of
            // the previous one, so the outline stays connected.
            foreach (BorderSegment segment in group.Segements)
            {
                segment.AddToPath(path);
            }

            // CloseFigure joins the end of the bottom side back to the start of the left side.
            path.CloseFigure();

            return path;
        }

        /// <summary>
        /// Works like CreateBorderPath, but uses the style's own Border and the inner segment
        /// builders. Those inset each side by half its line width and shrink the radii by the same
        /// amount, giving the inside edge of the drawn stroke.
        /// </summary>
        public static GraphicsPath CreateInnerBorderPath(Style style, RectangleF bounds, bool rightToLeft)
        {
            GraphicsPath path = new GraphicsPath();
            BorderGroup group = new BorderGroup(null);

            AddInnerSegments(group, new LeftLine(style.Border, bounds, rightToLeft));
            AddInnerSegments(group, new TopLine(style.Border, bounds, rightToLeft));
            AddInnerSegments(group, new RightLine(style.Border, bounds, rightToLeft));
            AddInnerSegments(group, new BottomLine(style.Border, bounds, rightToLeft));

            foreach (BorderSegment segment in group.Segements)
            {
                segment.AddToPath(path);
            }

            path.CloseFigure();

            return path;
        }

        public static void DrawBorder(Graphics g, Style style, RectangleF bounds, bool rightToLeft)
        {
            // Nothing is drawn when RenderingUtils reports no border for the style.
            if (!RenderingUtils.HasBorder(style)) return;

            IList<BorderGroup> groups = BuildBorderGroups(style.Border, bounds, rightToLeft);
            // A single group means every side joined one run, so its path is closed. With several
            // groups each is an open run, and closing one would add a straight chord from its end
            // back to its start.
            bool isClosed = groups.Count == 1;
            foreach (BorderGroup group in groups)
            {
                // Transparent runs are skipped, leaving that part of the border unpainted.
                if (RenderingUtils.IsLineTransparent(group.Line))
                {
                    continue;
                }

                // Each group gets its own path and pen, and both are disposed after the stroke.
                using (GraphicsPath path = new GraphicsPath())
                {
                    foreach (BorderSegment segment in group.Segements)
                    {
                        segment.AddToPath(path);
                    }

                    if (isClosed) path.CloseFigure();

                    using (Pen pen = RenderingUtils.CreatePen(group.Line))
                    {
                        g.DrawPath(pen, path);
                    }
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Splits the four sides into runs of consecutive sides with equal lines, each becoming a
        /// BorderGroup whose segments run clockwise. Example: left red, top and right blue, bottom
        /// red gives red(left), blue(top, right), red(bottom) in the loop. The wrap-around step
        /// then merges the two red runs into red(bottom, left), leaving two groups.
        /// </summary>
        private static IList<BorderGroup> BuildBorderGroups(Border border, RectangleF bounds, bool rightToLeft)
        {
            BorderLine[] lines = new BorderLine[] {
                                           new LeftLine(border, bounds, rightToLeft),
                                           new TopLine(border, bounds, rightToLeft),
                                           new RightLine(border, bounds, rightToLeft),
                                           new BottomLine(border, bounds, rightToLeft)
                                       };

            List<BorderGroup> groups = new List<BorderGroup>();

            // build border group by line and segment
            BorderLine preLine = lines[0];
            BorderGroup group = new BorderGroup(preLine.CurrentLine);
            AddSegments(group, preLine);
            groups.Add(group);

            // Each side is compared with the first side of the current run, since preLine changes
            // only when a new run starts. An equal line extends the run; any other line starts a
            // new group.
            for (int i = 1; i < lines.Length; i++)
            {
                BorderLine line = lines[i];

                if (IsLineEquals(preLine.CurrentLine, line.CurrentLine))
                {
                    AddSegments(group, line);
                }
                else
                {
                    preLine = line;

                    group = new BorderGroup(preLine.CurrentLine);
                    AddSegments(group, preLine);
                    groups.Add(group);
                }
            }

            // The last and first runs meet at the left side's start corner, so when their lines
            // match they form one run crossing that corner.
            int lastIndex = groups.Count - 1;
            if (groups.Count > 1 && IsLineEquals(groups[0].Line, groups[lastIndex].Line))
            {
                // Inserting the reversed segments one by one at index 0 puts the last group's
                // segments, in their original order, ahead of the first group's, keeping the path
                // continuous.
                foreach (BorderSegment segment in groups[lastIndex].Segements.Reverse())
                {
                    groups[0].Segements.Insert(0, segment);
                }

                groups.RemoveAt(lastIndex);
            }

            return groups;
        }

        /// <summary>
        /// Appends the side's starting corner arc, its straight part and its ending corner arc in
        /// travel order. A builder returns null for a corner it does not draw, and that corner is
        /// then left out.
        /// </summary>
        private static void AddSegments(BorderGroup group, BorderLine line)
        {
            CornerSegment senderPrevious = line.CreatePreviousCornerSegment();
            if (senderPrevious != null) group.Segements.Add(senderPrevious);

            group.Segements.Add(line.CreateLineSegment());

            CornerSegment senderNext = line.CreateNextCornerSegment();
            if (senderNext != null) group.Segements.Add(senderNext);
        }

        /// <summary>
        /// Same order as AddSegments, but uses the inset builders for the inner path.
        /// </summary>
        private static void AddInnerSegments(BorderGroup group, BorderLine line)
        {
            CornerSegment senderPrevious = line.CreatePreviousCornerInnerSegment();
            if (senderPrevious != null) group.Segements.Add(senderPrevious);

            group.Segements.Add(line.CreateLineInnerSegment());

            CornerSegment senderNext = line.CreateNextCornerInnerSegment();
            if (senderNext != null) group.Segements.Add(senderNext);
        }

        /// <summary>
        /// Lines match when style and color are equal and widths differ by less than 0.01, so tiny
        /// float differences do not split a run.
        /// </summary>
        private static bool IsLineEquals(Line l1, Line l2)
        {
            return l1.Style == l2.Style && l1.Color == l2.Color && Math.Abs(l1.Width - l2.Width) < 0.01f;
        }

        #endregion

        #region Nested types

        #region BorderLine

        /// <summary>
        /// One side of the border, described in its travel direction: Previous refers to the corner
        /// and adjoining line where the side starts, Next to where it ends. Subclasses turn this
        /// into outer segments on the bounds edge and inner segments inset by half the side's
        /// width.
        /// </summary>
        abstract class BorderLine
        {
            protected BorderLine(Border border, RectangleF bounds,
                Line currentLine, Line preLine, Line nextLine,
                float preRadius, float nextRadius)
            {
                Border = border;
                Bounds = bounds;

                CurrentLine = currentLine;
                PreviousLine = preLine;
                NextLine = nextLine;

                // Radii are clamped to half the smaller side, so two arcs on the shorter side
                // never together exceed its length. Example: bounds 40 by 20 with a radius of 15
                // give a = 10, so the radius used is 10.
                float a = Math.Min(bounds.Height, bounds.Width) / 2;
                PreviousRadius = Math.Min(a, preRadius);
                NextRadius = Math.Min(a, nextRadius);
            }

            public Border Border { get; private set; }

            public RectangleF Bounds { get; private set; }

            public Line CurrentLine { get; private set; }
            public Line PreviousLine { get; private set; }
            public Line NextLine { get; private set; }

            public float PreviousRadius { get; private set; }
            public float NextRadius { get; private set; }

            public abstract LineSegment CreateLineSegment();

            public abstract CornerSegment CreatePreviousCornerSegment();
            public abstract CornerSegment CreateNextCornerSegment();

            public abstract LineSegment CreateLineInnerSegment();

            public abstract CornerSegment CreatePreviousCornerInnerSegment();
            public abstract CornerSegment CreateNextCornerInnerSegment();
        }

        #endregion BorderLine

        #region LeftLine

        /// <summary>
        /// The left side, travelled from bottom to top. With rightToLeft it takes the right line
        /// and the right-hand radii, mirroring the box, while its neighbours stay the bottom and
        /// top lines.
        /// </summary>
        private class LeftLine : BorderLine
        {
            public LeftLine(Border border, RectangleF bounds, bool rightToLeft)
                : base(border, bounds, rightToLeft ? border.Right : border.Left, border.Bottom, border.Top,
                        rightToLeft ? border.RoundRadius.BottomRight : border.RoundRadius.BottomLeft,
                        rightToLeft ? border.RoundRadius.TopRight : border.RoundRadius.TopLeft)
            {
            }

            public override LineSegment CreateLineSegment()
            {
                float x = Bounds.Left;
                // With a rounded start, or a starting line that differs, the straight part begins
                // where the corner arc ends (Bottom - PreviousRadius, which is the corner itself
                // for radius 0). Only a square corner shared with an equal line moves the start by
                // half the previous line's width.
                float y = PreviousRadius > 0 || !IsLineEquals(CurrentLine, PreviousLine)
                              ? Bounds.Bottom - PreviousRadius
                              : Bounds.Bottom - PreviousLine.Width / 2;

                float y2 = NextRadius > 0 || !IsLineEquals(CurrentLine, NextLine)
                               ? Bounds.Top + NextRadius
                               : Bounds.Top + NextLine.Width / 2;

                return new LineSegment(new PointF(x, y), new PointF(x, y2));
            }

            /// <summary>
            /// When the starting line is equal, the previous side's next corner already drew the
            /// whole 90° arc, so nothing is added. Otherwise this draws the half from 135° to 180°
            /// in a 2r square at the bottom-left. With bounds (0, 0, 100, 50) and r = 10 that
            /// square is (0, 30, 20, 20), and the arc ends at (0, 40), where the line segment
            /// starts.
            /// </summary>
            public override CornerSegment CreatePreviousCornerSegment()
            {
                if (IsLineEquals(CurrentLine, PreviousLine)) return null;

                if (PreviousRadius <= 0) return null;

                RectangleF bounds = new RectangleF(Bounds.X,
                       Bounds.Bottom - PreviousRadius * 2, PreviousRadius * 2, PreviousRadius * 2);
                return new CornerSegment(bounds, 135f, 45f);
            }

            /// <summary>
            /// Draws the ending corner from 180°. It is the full quarter to 270° when the next line
            /// is equal; otherwise only 45°, so the next side finishes the other half in its own
            /// line.
            /// </summary>
            public override CornerSegment CreateNextCornerSegment()
            {
                if (NextRadius <= 0) return null;

                RectangleF bounds = new RectangleF(Bounds.X, Bounds.Y,
                       NextRadius * 2, NextRadius * 2);
                return new CornerSegment(bounds, 180, IsLineEquals(CurrentLine, NextLine) ? 90 : 45);
            }

            /// <summary>
            /// The inset line runs half the side's width inside the edge, and each corner radius
            /// shrinks by that same half width. When no radius is left, the end stops half the
            /// adjoining line's width from the edge. Example: radius 6 and width 4 give an inner
            /// radius of 4, so y starts at Bottom - 2 - 4.
            /// </summary>
            public override LineSegment CreateLineInnerSegment()
            {
                float x = Bounds.X + CurrentLine.Width / 2;
                float radius = PreviousRadius - CurrentLine.Width / 2;
                float y = radius > 0 ? Bounds.Bottom - CurrentLine.Width / 2 - radius : Bounds.Bottom - PreviousLine.Width / 2;

                float radius2 = NextRadius - CurrentLine.Width / 2;
                float y2 = radius2 > 0 ? Bounds.Top + CurrentLine.Width / 2 + radius2 : Bounds.Top + NextLine.Width / 2;

                return new LineSegment(new PointF(x, y), new PointF(x, y2));
            }

            /// <summary>
            /// Inset corners are always split at 45°, with each side drawing its own half. They are
            /// skipped when the shrunk radius is zero or less.
            /// </summary>
            public override CornerSegment CreatePreviousCornerInnerSegment()
            {
                float radius = PreviousRadius - CurrentLine.Width / 2;
                if (radius <= 0) return null;

                RectangleF bounds = new RectangleF(Bounds.X + CurrentLine.Width / 2,
                       Bounds.Bottom - CurrentLine.Width / 2 - radius * 2, radius * 2, radius * 2);
                return new CornerSegment(bounds, 135f, 45f);
            }

            public override CornerSegment CreateNextCornerInnerSegment()
            {
                float radius = NextRadius - CurrentLine.Width / 2;
                if (radius <= 0) return null;

                RectangleF bounds = new RectangleF(Bounds.X + CurrentLine.Width / 2, Bounds.Y + CurrentLine.Width / 2,
                       radius * 2, radius * 2);
                return new CornerSegment(bounds, 180, 45);
            }
        }

        #endregion LeftLine

        #region RightLine

        /// <summary>
        /// The right side, travelled from top to bottom, mirrored like LeftLine when rightToLeft is
        /// set.
        /// </summary>
        private class RightLine : BorderLine
        {
            public RightLine(Border border, RectangleF bounds, bool rightToLeft)
                : base(border, bounds, rightToLeft ? border.Left : border.Right, border.Top, border.Bottom,
                        rightToLeft ? border.RoundRadius.TopLeft : border.RoundRadius.TopRight,
                        rightToLeft ? border.RoundRadius.BottomLeft : border.RoundRadius.BottomRight)
            { }

            public override LineSegment CreateLineSegment()
            {
                float x = Bounds.Right;
                float y = PreviousRadius > 0 || !IsLineEquals(CurrentLine, PreviousLine)
                              ? Bounds.Top + PreviousRadius
                              : Bounds.Top + PreviousLine.Width / 2;

                float y2 = NextRadius > 0 || !IsLineEquals(CurrentLine, NextLine)
                               ? Bounds.Bottom - NextRadius
                               : Bounds.Bottom - NextLine.Width / 2;

                return new LineSegment(new PointF(x, y), new PointF(x, y2));
            }

            /// <summary>
            /// Mirror of LeftLine's starting corner at the top-right: the half arc from -45° to 0°.
            /// It is skipped when the lines are equal or the radius is not positive.
            /// </summary>
            public override CornerSegment CreatePreviousCornerSegment()
            {
                if (IsLineEquals(CurrentLine, PreviousLine)) return null;

                if (PreviousRadius <= 0) return null;

                RectangleF bounds = new RectangleF(Bounds.Right - PreviousRadius * 2,
                       Bounds.Top, PreviousRadius * 2, PreviousRadius * 2);

                return new CornerSegment(bounds, -45f, 45f);
            }

            /// <summary>
            /// Ending corner at the bottom-right, starting at 0°: a full 90° when the bottom line
            /// is equal, otherwise 45°.
            /// </summary>
            public override CornerSegment CreateNextCornerSegment()
            {
                if (NextRadius <= 0) return null;

                RectangleF bounds = new RectangleF(Bounds.Right - NextRadius * 2,
                       Bounds.Bottom - NextRadius * 2, NextRadius * 2, NextRadius * 2);

                return new CornerSegment(bounds, 0, IsLineEquals(CurrentLine, NextLine) ? 90 : 45);
            }

            /// <summary>
            /// Inset like LeftLine's inner segment, half the side's width left of the right edge.
            /// </summary>
            public override LineSegment CreateLineInnerSegment()
            {
                float x = Bounds.Right - CurrentLine.Width / 2;
                float radius = PreviousRadius - CurrentLine.Width / 2;
                float y = radius > 0 ? Bounds.Top + CurrentLine.Width / 2 + radius : Bounds.Top + PreviousLine.Width / 2;

                float radius2 = NextRadius - CurrentLine.Width / 2;
                float y2 = radius2 > 0 ? Bounds.Bottom - CurrentLine.Width / 2 - radius2 : Bounds.Bottom - NextLine.Width / 2;

                return new LineSegment(new PointF(x, y), new PointF(x, y2));
            }

            public override CornerSegment CreatePreviousCornerInnerSegment()
            {
                float radius = PreviousRadius - CurrentLine.Width / 2;
                if (radius <= 0) return null;
                RectangleF bounds = new RectangleF(Bounds.Right - CurrentLine.Width / 2 - radius * 2,
                                       Bounds.Top + CurrentLine.Width / 2, radius * 2, radius * 2);
                return new CornerSegment(bounds, -45, 45);
            }

            public override CornerSegment CreateNextCornerInnerSegment()
            {
                float radius = NextRadius - CurrentLine.Width / 2;
                if (radius <= 0) return null;
                RectangleF bounds = new RectangleF(Bounds.Right - CurrentLine.Width / 2 - radius * 2,
                    Bounds.Bottom - CurrentLine.Width / 2 - radius * 2, radius * 2, radius * 2);
                return new CornerSegment(bounds, 0, 45);
            }
        } 

        #endregion RightLine

        #region TopLine

        /// <summary>
        /// The top side, travelled left to right; rightToLeft swaps which vertical line and which
        /// top radius come first.
        /// </summary>
        private class TopLine : BorderLine
        {
            public TopLine(Border border, RectangleF bounds, bool rightToLeft)
                : base(border, bounds, border.Top, rightToLeft ? border.Right : border.Left, rightToLeft ? border.Left : border.Right,
                        rightToLeft ? border.RoundRadius.TopRight : border.RoundRadius.TopLeft,
                        rightToLeft ? border.RoundRadius.TopLeft : border.RoundRadius.TopRight)
            {
            }

            public override LineSegment CreateLineSegment()
            {
                // Unlike on the vertical sides, a square corner shared with an equal line starts
                // half the previous line's width outside the left edge.
                float x = PreviousRadius > 0 || !IsLineEquals(CurrentLine, PreviousLine)
                              ? Bounds.X + PreviousRadius
                              : Bounds.X - PreviousLine.Width / 2;

                float x2 = NextRadius > 0 || !IsLineEquals(CurrentLine, NextLine)
                               ? Bounds.Right - NextRadius
                               : Bounds.Right + NextLine.Width / 2;

                float y = Bounds.Top;

                return new LineSegment(new PointF(x, y), new PointF(x2, y));
            }

            /// <summary>
            /// Starting half arc at the top-left, from -135° to -90°. It is drawn only for a
            /// positive radius and a differing line.
            /// </summary>
            public override CornerSegment CreatePreviousCornerSegment()
            {
                if (IsLineEquals(CurrentLine, PreviousLine)) return null;

                if (PreviousRadius <= 0) return null;

                RectangleF bounds = new RectangleF(Bounds.Location, new SizeF(PreviousRadius * 2, PreviousRadius * 2));

                return new CornerSegment(bounds,
                    -135, 45f);
            }

            /// <summary>
            /// Ending corner at the top-right, starting at -90°: the full quarter to 0° for an
            /// equal right line, otherwise half.
            /// </summary>
            public override CornerSegment CreateNextCornerSegment()
            {
                if (NextRadius <= 0) return null;

                RectangleF bounds = new RectangleF(Bounds.Right - NextRadius * 2,
                                      Bounds.Top, NextRadius * 2, NextRadius * 2);
                return new CornerSegment(bounds, -90f, IsLineEquals(CurrentLine, NextLine) ? 90 : 45);
            }

            /// <summary>
            /// Inner top edge half the line width below Bounds.Top, with its ends shortened as in
            /// LeftLine's inner segment.
            /// </summary>
            public override LineSegment CreateLineInnerSegment()
            {
                float y = Bounds.Top + CurrentLine.Width / 2;

                float radius = PreviousRadius - CurrentLine.Width / 2;
                float x = radius > 0 ? Bounds.X + CurrentLine.Width / 2 + radius : Bounds.X + PreviousLine.Width / 2;

                float radius2 = NextRadius - CurrentLine.Width / 2;
                float x2 = radius2 > 0 ? Bounds.Right - CurrentLine.Width / 2 - radius2 : Bounds.Right - NextLine.Width / 2;

                return new LineSegment(new PointF(x, y), new PointF(x2, y));
            }

            public override CornerSegment CreatePreviousCornerInnerSegment()
            {
                float radius = PreviousRadius - CurrentLine.Width / 2;
                if (radius <= 0) return null;
                RectangleF bounds = new RectangleF(Bounds.X + CurrentLine.Width / 2, Bounds.Top + CurrentLine.Width / 2,
                    radius * 2, radius * 2);
                return new CornerSegment(bounds, -135, 45);
            }

            public override CornerSegment CreateNextCornerInnerSegment()
            {
                float radius = NextRadius - CurrentLine.Width / 2;
                if (radius <= 0) return null;
                RectangleF bounds = new RectangleF(Bounds.Right - CurrentLine.Width / 2 - radius * 2,
                    Bounds.Top + CurrentLine.Width / 2, radius * 2, radius * 2);
                return new CornerSegment(bounds, -90, 45);
            }
        } 

        #endregion TopLine

        #region BottomLine

        /// <summary>
        /// The bottom side, travelled right to left, closing the clockwise loop back to the left
        /// side; rightToLeft swaps its neighbours and radii.
        /// </summary>
        private class BottomLine : BorderLine
        {
            public BottomLine(Border border, RectangleF bounds, bool rightToLeft)
                : base(border, bounds, border.Bottom, rightToLeft ? border.Left : border.Right, rightToLeft ? border.Right : border.Left,
                        rightToLeft ? border.RoundRadius.BottomLeft : border.RoundRadius.BottomRight,
                        rightToLeft ? border.RoundRadius.BottomRight : border.RoundRadius.BottomLeft)
            {
            }

            public override LineSegment CreateLineSegment()
            {
                // A square corner shared with an equal line starts half the previous line's width
                // beyond the right edge, and ends the same way beyond the left edge.
                float x = PreviousRadius > 0 || !IsLineEquals(CurrentLine, PreviousLine)
                              ? Bounds.Right - PreviousRadius
                              : Bounds.Right + PreviousLine.Width / 2;

                float x2 = NextRadius > 0 || !IsLineEquals(CurrentLine, NextLine)
                               ? Bounds.X + NextRadius
                               : Bounds.X - NextLine.Width / 2;

                float y = Bounds.Bottom;

                return new LineSegment(new PointF(x, y), new PointF(x2, y));
            }

            /// <summary>
            /// Starting half arc at the bottom-right, from 45° to 90°. It is skipped for an equal
            /// line or no radius.
            /// </summary>
            public override CornerSegment CreatePreviousCornerSegment()
            {
                if (IsLineEquals(CurrentLine, PreviousLine)) return null;

                if (PreviousRadius <= 0) return null;

                RectangleF bounds = new RectangleF(Bounds.Right - PreviousRadius * 2,
                      Bounds.Bottom - PreviousRadius * 2, PreviousRadius * 2, PreviousRadius * 2);

                return new CornerSegment(bounds, 45f, 45f);
            }

            /// <summary>
            /// Ending corner at the bottom-left, starting at 90°: the full quarter to 180° when the
            /// left line is equal, otherwise half to 135°, where LeftLine's starting arc continues.
            /// </summary>
            public override CornerSegment CreateNextCornerSegment()
            {
                if (NextRadius <= 0) return null;

                RectangleF bounds = new RectangleF(Bounds.X, Bounds.Bottom - NextRadius * 2,
                                NextRadius * 2, NextRadius * 2);
                return new CornerSegment(bounds, 90, IsLineEquals(CurrentLine, NextLine) ? 90 : 45);
            }

            /// <summary>
            /// Inner bottom edge half the line width above Bounds.Bottom, with its ends shortened
            /// as in the other inner segments.
            /// </summary>
            public override LineSegment CreateLineInnerSegment()
            {
                float y = Bounds.Bottom - CurrentLine.Width / 2;

                float radius = PreviousRadius - CurrentLine.Width / 2;
                float x = radius > 0 ? Bounds.Right - CurrentLine.Width / 2 - radius : Bounds.Right - PreviousLine.Width / 2;

                float radius2 = NextRadius - CurrentLine.Width / 2;
                float x2 = radius2 > 0 ? Bounds.X + CurrentLine.Width / 2 + radius2 : Bounds.X + NextLine.Width / 2;

                return new LineSegment(new PointF(x, y), new PointF(x2, y));
            }

            public override CornerSegment CreatePreviousCornerInnerSegment()
            {
                float radius = PreviousRadius - CurrentLine.Width / 2;
                if (radius <= 0) return null;
                RectangleF bounds = new RectangleF(Bounds.Right - CurrentLine.Width / 2 - radius * 2,
                       Bounds.Bottom - CurrentLine.Width / 2 - radius * 2,
                    radius * 2, radius * 2);

                return new CornerSegment(bounds, 45, 45);
            }

            public override CornerSegment CreateNextCornerInnerSegment()
            {
                float radius = NextRadius - CurrentLine.Width / 2;
                if (radius <= 0) return null;
                RectangleF bounds = new RectangleF(Bounds.X + CurrentLine.Width / 2,
                       Bounds.Bottom - CurrentLine.Width / 2 - radius * 2, radius * 2, radius * 2);
                return new CornerSegment(bounds, 90, 45);
            }
        } 

        #endregion

        #region Segments

        /// <summary>
        /// A piece of the outline that appends itself to a GraphicsPath; the order in which
        /// segments are added decides the path's direction.
        /// </summary>
        private abstract class BorderSegment
        {
            public abstract void AddToPath(GraphicsPath path);
        }

        private class LineSegment : BorderSegment
        {
            public LineSegment(PointF startPoint, PointF endPoint)
            {
                StartPoint = startPoint;
                EndPoint = endPoint;
            }

            public PointF StartPoint { get; private set; }

            public PointF EndPoint { get; private set; }

            /// <summary>
            /// GraphicsPath links a new line to the figure's last point, so consecutive segments
            /// stay joined.
            /// </summary>
            public override void AddToPath(GraphicsPath path)
            {
                path.AddLine(StartPoint, EndPoint);
            }
        }

        private class CornerSegment : BorderSegment
        {
            public CornerSegment(RectangleF bounds, float startAngle, float sweepAngle)
            {
                Bounds = bounds;
                StartAngle = startAngle;
                SweepAngle = sweepAngle;
            }

            public RectangleF Bounds { get; private set; }

            public float StartAngle { get; private set; }

            public float SweepAngle { get; private set; }

            /// <summary>
            /// Angles are in degrees, measured clockwise from the positive x axis, as
            /// GraphicsPath.AddArc takes them.
            /// </summary>
            public override void AddToPath(GraphicsPath path)
            {
                path.AddArc(Bounds, StartAngle, SweepAngle);
            }
        }

        /// <summary>
        /// An ordered run of segments sharing one line. Line is null when the group only builds a
        /// path and is not stroked.
        /// </summary>
        private class BorderGroup
        {
            private readonly IList<BorderSegment> _segments = new List<BorderSegment>();
            public BorderGroup(Line line)
            {
                Line = line;
            }

            public Line Line { get; private set; }

            public IList<BorderSegment> Segements { get { return _segments; } }
        } 
        #endregion

        #endregion

    }
}
