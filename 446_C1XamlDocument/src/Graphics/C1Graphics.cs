/*
 * Provides an abstract drawing surface whose subclasses supply the primitives: paths, clip
 * regions, native images, lines, rectangles and unit conversion. The base class builds
 * higher-level drawing on top of them: per-side borders with optional rounded corners,
 * backgrounds, tiled images and scoped clipping. DrawBorders first computes the corner geometry
 * with CalcRoundRectangle. It then walks a ring of four side objects and merges neighbouring sides
 * that share a line into one stroked path, so their joins are continuous. The four side objects
 * and their Processed flags are instance state reused by every DrawBorders call, and Init resets
 * them first. Each SetClip overload returns a Clip whose Dispose removes and disposes the region,
 * so a clip scope is meant to be closed with using.
 */
using System;
using C1.Xaml.Zip;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;

namespace C1.Xaml.Document.Graphics
{
    /// <summary>
    /// Provides methods for drawing objects
    /// </summary>
    public abstract partial class C1Graphics : IDisposable, IC1TextMeasurementContext
    {
        /// <summary>
        /// Represents clip area returned by SetClip method.
        /// </summary>
        public class Clip : IDisposable
        {
            /// <summary>
            /// Gets empty clip.
            /// </summary>
            public static readonly Clip Empty = new Clip();

            /// <summary>
            /// The graphics that applied the region; Dispose asks it to remove the clip. Null in
            /// Empty.
            /// </summary>
            private C1Graphics _graphics;
            /// <summary>
            /// Region owned by this Clip: Dispose disposes it and then nulls it.
            /// </summary>
            private IClipRegion _clipRegion;

            /// <summary>
            /// Used only for Empty; with both fields null, disposing Empty never touches any
            /// graphics.
            /// </summary>
            private Clip()
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="T:C1.Xaml.Document.Graphics.C1Graphics.Clip"/> class.
            /// </summary>
            /// <param name="graphics">The graphics.</param>
            /// <param name="clipRegion">The clip region.</param>
            public Clip(C1Graphics graphics, IClipRegion clipRegion)
            {
                _graphics = graphics;
                _clipRegion = clipRegion;
            }

            /// <summary>
            /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
            /// </summary>
            public void Dispose()
            {
                // A null region means Empty or an already disposed Clip, so repeated Dispose calls
                // do nothing.
                if(_clipRegion != null)
                {
                    // The clip is removed from the device before the region it refers to is
                    // disposed; a null graphics, possible through the public constructor, skips
                    // removal but still disposes the region.
                    if(_graphics != null)
                        _graphics.InternalRemoveClip(_clipRegion);
                    _clipRegion.Dispose();
                    _clipRegion = null;
                }
            }
        }

        /// <summary>
        /// Eight points where straight edges meet corner arcs, clockwise from the top-left corner:
        /// P1 and P2 are the left-edge and top-edge ends at the top-left corner, P3 and P4 at the
        /// top-right, P5 and P6 at the bottom-right, P7 and P8 at the bottom-left. For a square
        /// corner both points coincide with the corner. TLE to BLE are bounding boxes of the full
        /// ellipses, twice the radii in size.
        /// </summary>
        internal struct RoundRectangle
        {
            /// <summary>
            /// Point of top-left ellipse border.
            /// </summary>
            public Point P1;
            /// <summary>
            /// Point of top-left ellipse border.
            /// </summary>
            public Point P2;
            /// <summary>
            /// Point of top-right ellipse border.
            /// </summary>
            public Point P3;
            /// <summary>
            /// Point of top-right ellipse border.
            /// </summary>
            public Point P4;
            /// <summary>
            /// Point of bottom-right ellipse border.
            /// </summary>
            public Point P5;
            /// <summary>
            /// Point of bottom-right ellipse border.
            /// </summary>
            public Point P6;
            /// <summary>
            /// Point of bottom-left ellipse border.
            /// </summary>
            public Point P7;
            /// <summary>
            /// Point of bottom-left ellipse border.
            /// </summary>
            public Point P8;

            /// <summary>
            /// Rectangle of top-left ellipse.
            /// </summary>
            public Rect TLE;
            /// <summary>
            /// Rectangle of top-right ellipse.
            /// </summary>
            public Rect TRE;
            /// <summary>
            /// Rectangle of bottom-right ellipse.
            /// </summary>
            public Rect BRE;
            /// <summary>
            /// Rectangle of bottom-left ellipse.
            /// </summary>
            public Rect BLE;

            /// <summary>
            /// Gets middle point of top-left elipse.
            /// </summary>
            public Point GetTopLeftEllipseMiddle()
            {
                // The ellipse centre is (P2.X, P1.Y); the result steps from it back toward the
                // corner by the radii scaled by the two factors, giving the point that splits the
                // corner arc in two. Example: bounds at (0,0) with both radii 10 give centre
                // (10,10) and the point (10-10c, 10-10s) for factors c and s.
                return new Point(P2.X - ((P2.X - P1.X) * Utils.sCos45), P1.Y - ((P1.Y - P2.Y) * Utils.sSin45));
            }

            /// <summary>
            /// Gets middle point of top-right elipse.
            /// </summary>
            public Point GetTopRightEllipseMiddle()
            {
                // Centre is (P3.X, P4.Y); X moves right and Y up, toward the top-right corner.
                return new Point(P3.X + ((P4.X - P3.X) * Utils.sCos45), P4.Y - ((P4.Y - P3.Y) * Utils.sSin45));
            }

            /// <summary>
            /// Gets middle point of bottom-right elipse.
            /// </summary>
            public Point GetBottomRightEllipseMiddle()
            {
                // Centre is (P6.X, P5.Y); X moves right and Y down, toward the bottom-right
                // corner.
                return new Point(P6.X + ((P5.X - P6.X) * Utils.sCos45), P5.Y + ((P6.Y - P5.Y) * Utils.sSin45));
            }

            /// <summary>
            /// Gets middle point of bottom-left elipse.
            /// </summary>
            public Point GetBottomLeftEllipseMiddle()
            {
                // Centre is (P7.X, P8.Y); X moves left and Y down, toward the bottom-left corner.
                return new Point(P7.X - ((P7.X - P8.X) * Utils.sCos45), P8.Y + ((P7.Y - P8.Y) * Utils.sSin45));
            }
        }

        /// <summary>
        /// One side in a clockwise ring: left runs bottom to top, top runs left to right, right
        /// runs top to bottom, and bottom runs right to left. Each side appends its segments to a
        /// path and reads its Prev and Next neighbours to shape the joins; neighbours with the same
        /// line end up in one figure.
        /// </summary>
        private abstract class Border
        {
            /// <summary>
            /// Arc template reused for every arc: Init sets the radii and sweep, and AddPath
            /// changes only Point before each AddArc.
            /// </summary>
            protected ArcSegment m_Arc;

            public Border Next;
            public Border Prev;
            /// <summary>
            /// Set once the side has been emitted in some figure during the current DrawBorders
            /// call, so later sides of the same run are not drawn again.
            /// </summary>
            public bool Processed;
            public BorderSide Line;

            /// <summary>
            /// Start of a figure whose first side is this one; only called on the first side of a
            /// run.
            /// </summary>
            public abstract Point GetFirstPoint(ref BorderParams bp, ref RoundRectangle rr);
            public abstract void AddPath(IPathSink ps, ref BorderParams bp, ref RoundRectangle rr);

            /// <summary>
            /// Must run before each draw pass, because it clears Processed flags left from the
            /// previous call and reloads the arc radii from bp.
            /// </summary>
            public void Init(ref BorderParams bp, ref BorderSide line)
            {
                Processed = false;
                Line = line;
                m_Arc.ArcSize = ArcSize.Small;
                m_Arc.RotationAngle = 0f;
                m_Arc.SweepDirection = SweepDirection.Clockwise;
                m_Arc.Size.Width = bp.RadiusXPx;
                m_Arc.Size.Height = bp.RadiusYPx;
            }

            /// <summary>
            /// Sides already drawn in a merged run, and sides with an empty line, are skipped.
            /// </summary>
            public bool NeedDraw()
            {
                return (!Processed) && !Line.IsEmpty();
            }
        }

        /// <summary>
        /// Square-corner rule shared by all four sides: vertical sides stop half the adjacent
        /// horizontal line's width short of the corner, and horizontal sides extend half the
        /// vertical line's width past it, so the top or bottom stroke covers the corner square.
        /// Example: with left width 2 and top width 4 at corner (0,0), the left side ends at y=2
        /// and the top side starts at x=-1.
        /// </summary>
        private class LeftBorder : Border
        {
            public override Point GetFirstPoint(ref BorderParams bp, ref RoundRectangle rr)
            {
                // With a rounded bottom-left corner the figure starts at the arc midpoint, because
                // the bottom side owns the other half; otherwise it starts half the bottom line's
                // width above the corner.
                if (bp.RoundBottomLeft)
                    return rr.GetBottomLeftEllipseMiddle();
                else
                    return new Point(rr.P8.X, rr.P8.Y - (Prev.Line.WidthPx / 2));
            }

            public override void AddPath(IPathSink ps, ref BorderParams bp, ref RoundRectangle rr)
            {
                // Second half of the bottom-left arc, drawn only when the bottom side has a
                // different line and therefore stopped at the midpoint. With the same line, the
                // bottom side already drew the whole arc.
                if ((!Line.IsSame(Prev.Line)) && (bp.RoundBottomLeft))
                {
                    m_Arc.Point = rr.P8;
                    ps.AddArc(m_Arc);
                }

                // Same line as the top side: stop at P1 and let TopBorder draw the whole top-left
                // arc in this figure.
                if (Line.IsSame(Next.Line))
                {
                    ps.AddLine(rr.P1);
                }
                else if (bp.RoundTopLeft)
                {
                    // Different line: draw only the first half of the corner arc; the top side
                    // starts its own figure at the same midpoint.
                    ps.AddLine(rr.P1);
                    m_Arc.Point = rr.GetTopLeftEllipseMiddle();
                    ps.AddArc(m_Arc);
                }
                else
                    ps.AddLine(new Point(rr.P1.X, rr.P1.Y + (Next.Line.WidthPx / 2)));
            }
        }

        private class TopBorder : Border
        {
            public override Point GetFirstPoint(ref BorderParams bp, ref RoundRectangle rr)
            {
                // If the left side shares the line, start at P1, where LeftBorder's segments end.
                // Otherwise start at the top-left arc midpoint, or half the left line's width left
                // of the corner.
                if (Line.IsSame(Prev.Line))
                    return rr.P1;
                else if (bp.RoundTopLeft)
                    return rr.GetTopLeftEllipseMiddle();
                else
                    return new Point(rr.P1.X - (Prev.Line.WidthPx / 2), rr.P1.Y);
            }

            public override void AddPath(IPathSink ps, ref BorderParams bp, ref RoundRectangle rr)
            {
                // The path is at P1 or at the arc midpoint here, so this arc completes either the
                // whole corner or its second half.
                if (bp.RoundTopLeft)
                {
                    m_Arc.Point = rr.P2;
                    ps.AddArc(m_Arc);
                }

                // Line to P3 when the corner is rounded or the right side continues the figure.
                // With a square corner and a shared line, P3 equals the corner and RightBorder
                // carries on from there.
                if (bp.RoundTopRight || Line.IsSame(Next.Line))
                {
                    ps.AddLine(rr.P3);
                    if (bp.RoundTopRight)
                    {
                        // Shared line: the full quarter arc to P4, after which RightBorder skips
                        // its own arc. Otherwise stop at the midpoint and leave the rest to the
                        // right side's figure.
                        if (Line.IsSame(Next.Line))
                            m_Arc.Point = rr.P4;
                        else
                            m_Arc.Point = rr.GetTopRightEllipseMiddle();
                        ps.AddArc(m_Arc);
                    }
                }
                else
                    ps.AddLine(new Point(rr.P3.X + (Next.Line.WidthPx / 2), rr.P3.Y));
            }
        }

        private class RightBorder : Border
        {
            public override Point GetFirstPoint(ref BorderParams bp, ref RoundRectangle rr)
            {
                // Mirror of LeftBorder: start at the top-right arc midpoint, or half the top
                // line's width below the corner.
                if (bp.RoundTopRight)
                    return rr.GetTopRightEllipseMiddle();
                else
                    return new Point(rr.P4.X, rr.P4.Y + (Prev.Line.WidthPx / 2));
            }

            public override void AddPath(IPathSink gs, ref BorderParams bp, ref RoundRectangle rr)
            {
                // Second half of the top-right arc, drawn only when the top side used a different
                // line.
                if ((!Line.IsSame(Prev.Line)) && bp.RoundTopRight)
                {
                    m_Arc.Point = rr.P4;
                    gs.AddArc(m_Arc);
                }

                // Same line as the bottom side: end at P5 and leave the bottom-right arc to
                // BottomBorder.
                if (Line.IsSame(Next.Line))
                {
                    gs.AddLine(rr.P5);
                }
                else if (bp.RoundBottomRight)
                {
                    gs.AddLine(rr.P5);
                    m_Arc.Point = rr.GetBottomRightEllipseMiddle();
                    gs.AddArc(m_Arc);
                }
                else
                    gs.AddLine(new Point(rr.P5.X, rr.P5.Y - (Next.Line.WidthPx / 2)));
            }
        }

        private class BottomBorder : Border
        {
            public override Point GetFirstPoint(ref BorderParams bp, ref RoundRectangle rr)
            {
                // Start at P5 when the right side shares the line; otherwise start at the
                // bottom-right arc midpoint, or half the right line's width right of the corner.
                if (Line.IsSame(Prev.Line))
                    return rr.P5;
                else if (bp.RoundBottomRight)
                    return rr.GetBottomRightEllipseMiddle();
                else
                    return new Point(rr.P6.X + (Prev.Line.WidthPx / 2), rr.P6.Y);
            }

            public override void AddPath(IPathSink ps, ref BorderParams bp, ref RoundRectangle rr)
            {
                if (bp.RoundBottomRight)
                {
                    m_Arc.Point = rr.P6;
                    ps.AddArc(m_Arc);
                }

                // Mirror of TopBorder at the bottom-left corner: the arc ends at P8 for a shared
                // line, or at the midpoint otherwise.
                if (bp.RoundBottomLeft || Line.IsSame(Next.Line))
                {
                    ps.AddLine(rr.P7);
                    if (bp.RoundBottomLeft)
                    {
                        if (Line.IsSame(Next.Line))
                            m_Arc.Point = rr.P8;
                        else
                            m_Arc.Point = rr.GetBottomLeftEllipseMiddle();
                        ps.AddArc(m_Arc);
                    }
                }
                else
                    ps.AddLine(new Point(rr.P7.X - (Next.Line.WidthPx / 2), rr.P7.Y));
            }
        }

        /// <summary>
        /// Created once and reused by every DrawBorders call; their Processed flags are per-call
        /// state, so one call must finish before the next starts.
        /// </summary>
        private LeftBorder _leftBorder;
        private TopBorder _topBorder;
        private RightBorder _rightBorder;
        private BottomBorder _bottomBorder;

        public C1Graphics()
        {
            _leftBorder = new LeftBorder();
            _topBorder = new TopBorder();
            _rightBorder = new RightBorder();
            _bottomBorder = new BottomBorder();
            // Links the ring clockwise, left to top to right to bottom and back; Prev and Next
            // drive both the join shapes and the merging of runs.
            _leftBorder.Prev = _bottomBorder;
            _leftBorder.Next = _topBorder;
            _topBorder.Prev = _leftBorder;
            _topBorder.Next = _rightBorder;
            _rightBorder.Prev = _topBorder;
            _rightBorder.Next = _bottomBorder;
            _bottomBorder.Prev = _rightBorder;
            _bottomBorder.Next = _leftBorder;
        }

        /// <summary>
        /// Releases used resources.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Converts integral pixels to number of pixels.
        /// </summary>
        /// <returns>The number of pixels corresponding to specified integral pixels.</returns>
        public double ToPixels(double value)
        {
            // Goes through Unit.Convert; the Offsets and Rect overloads below apply this
            // conversion to each component.
            return Unit.Convert(value, UnitTypeEnum.Dip, UnitTypeEnum.Dip);
        }

        /// <summary>
        /// Converts offset to pixels offset.
        /// </summary>
        public Thickness ToPixels(Offsets offsets)
        {
            // Each side is converted independently; Thickness takes left, top, right and bottom in
            // that order.
            return new Thickness(
                ToPixels(offsets.Left),
                ToPixels(offsets.Top),
                ToPixels(offsets.Right),
                ToPixels(offsets.Bottom));
        }

        /// <summary>
        /// Converts rectangles's coordinates to pixels.
        /// </summary>
        public Rect ToPixels(Rect rect)
        {
            return new Rect(ToPixels(rect.X), ToPixels(rect.Y), ToPixels(rect.Width), ToPixels(rect.Height));
        }

        /// <summary>
        /// Converts specified unit value to pixels.
        /// </summary>
        public abstract double ToPixes(Unit unit);

        /// <summary>
        /// Converts specified number of pixels back to its unit value.
        /// </summary>
        public abstract double FromPixels(double value);

        /// <summary>
        /// Example: bounds (0,0,100,50) with radii 10 and 5 and all corners rounded give P1=(0,5),
        /// P2=(10,0), P3=(90,0), P4=(100,5), P5=(100,45), P6=(90,50), P7=(10,50) and P8=(0,45).
        /// </summary>
        private RoundRectangle CalcRoundRectangle(BorderParams borders)
        {
            RoundRectangle rr = new RoundRectangle();

            // These coordinates are fixed by the edge each point lies on, whatever the rounding.
            rr.P1.X = rr.P8.X = borders.BoundsPx.Left;
            rr.P2.Y = rr.P3.Y = borders.BoundsPx.Top;
            rr.P4.X = rr.P5.X = borders.BoundsPx.Right;
            rr.P6.Y = rr.P7.Y = borders.BoundsPx.Bottom;

            // Top-left elipse points and rectangle.
            if (borders.RoundTopLeft)
            {
                rr.P1.Y = borders.BoundsPx.Top + borders.RadiusYPx;
                rr.P2.X = borders.BoundsPx.Left + borders.RadiusXPx;
            }
            else
            {
                // Square top-left corner: P1 and P2 both become (Left, Top).
                rr.P1.Y = rr.P2.Y;
                rr.P2.X = rr.P1.X;
            }

            // Top-right elipse points and rectangle.
            if (borders.RoundTopRight)
            {
                rr.P3.X = borders.BoundsPx.Right - borders.RadiusXPx;
                rr.P4.Y = borders.BoundsPx.Top + borders.RadiusYPx;
            }
            else
            {
                rr.P3.X = rr.P4.X;
                rr.P4.Y = rr.P3.Y;
            }

            // Bottom-right elipse.
            if (borders.RoundBottomRight)
            {
                rr.P5.Y = borders.BoundsPx.Bottom - borders.RadiusYPx;
                rr.P6.X = borders.BoundsPx.Right - borders.RadiusXPx;
            }
            else
            {
                // Square bottom-right corner: P5 and P6 both become (Right, Bottom).
                rr.P5.Y = rr.P6.Y;
                rr.P6.X = rr.P5.X;
            }

            // Bottom-left elipse points and rectangle.
            if (borders.RoundBottomLeft)
            {
                rr.P7.X = borders.BoundsPx.Left + borders.RadiusXPx;
                rr.P8.Y = borders.BoundsPx.Bottom - borders.RadiusYPx;
            }
            else
            {
                rr.P7.X = rr.P8.X;
                rr.P8.Y = rr.P7.Y;
            }

            // Each box holds the full ellipse whose quarter is the corner arc, anchored at the
            // outer corner and zero-sized for a square corner. In the example above TLE is
            // (0,0,20,10).
            rr.TLE = new Rect(rr.P1.X, rr.P2.Y, (rr.P2.X - rr.P1.X) * 2, (rr.P1.Y - rr.P2.Y) * 2);
            // X is P3.X minus the radius, so the box ends at Right; the example gives
            // (80,0,20,10).
            rr.TRE = new Rect(rr.P3.X - (rr.P4.X - rr.P3.X), rr.P3.Y, (rr.P4.X - rr.P3.X) * 2, (rr.P4.Y - rr.P3.Y) * 2);
            // The example gives (80,40,20,10).
            rr.BRE = new Rect(rr.P6.X - (rr.P5.X - rr.P6.X), rr.P5.Y - (rr.P6.Y - rr.P5.Y), (rr.P5.X - rr.P6.X) * 2, (rr.P6.Y - rr.P5.Y) * 2);
            // The example gives (0,40,20,10).
            rr.BLE = new Rect(rr.P8.X, rr.P8.Y - (rr.P7.Y - rr.P8.Y), (rr.P7.X - rr.P8.X) * 2, (rr.P7.Y - rr.P8.Y) * 2);

            return rr;
        }

        /// <summary>
        /// Inflates specified rectangle by given inflation values taking into account half-line effect.
        /// </summary>
        /// <returns>Rectangle with modified size.</returns>
        public abstract Rect InflateHalfLine(Rect rect, double left, double top, double right, double bottom);

        /// <summary>
        /// Detlates specified rectangle by given deflation values taking into account half-line effect.
        /// </summary>
        /// <returns>Rectangle with modified size.</returns>
        public abstract Rect DeflateHalfLine(Rect rect, double left, double top, double right, double bottom);

        /// <summary>
        /// Creates clip region that defines the visible portion of drawn objects.
        /// </summary>
        public abstract IClipRegion CreateClipRegion(IPath graphicsPath);

        /// <summary>
        /// Creates clip region that defines the visible portion of drawn objects.
        /// </summary>
        public abstract IClipRegion CreateClipRegion(Rect bounds);

        /// <summary>
        /// Walks forward from brd while the next side is unprocessed and has the same line,
        /// stopping before it would return to brd. It then walks backward the same way, stopping
        /// before reaching last, so the two ends never cross. Example: if top and right match but
        /// left differs, brd=top gives first=top and last=right; four matching sides with brd=top
        /// give last=left and first=top.
        /// </summary>
        private void GetFirstLastBorders(Border brd, out Border first, out Border last)
        {
            // Find last brd in last border which had same line as brd.
            last = brd;
            while (last.Next != brd)
            {
                if (last.Next.Processed || (!last.Line.IsSame(last.Next.Line)))
                    break;
                last = last.Next;
            }
            // Find first brd in last border which had same line as brd.
            first = brd;
            while (first.Prev != last)
            {
                if (first.Prev.Processed || (!first.Line.IsSame(first.Prev.Line)))
                    break;
                first = first.Prev;
            }
        }

        /// <summary>
        /// Emits one figure for the run from first to last, marking each side processed, then
        /// strokes it with the run's line.
        /// </summary>
        private void DrawBorder(Border brd, ref BorderParams bp, ref RoundRectangle rr)
        {
            Border first;
            Border last;

            GetFirstLastBorders(brd, out first, out last);

            using (IPath graphicsPath = CreatePath())
            {
                using (IPathSink gs = graphicsPath.Open())
                {
                    // The figure is hollow because a border is stroked, not filled.
                    gs.BeginFigure(first.GetFirstPoint(ref bp, ref rr), FigureBegin.Hollow);
                    for (brd = first; ; brd = brd.Next)
                    {
                        brd.AddPath(gs, ref bp, ref rr);
                        brd.Processed = true;
                        if (brd == last)
                            break;
                    }
                    // The figure is closed only when the run covers the whole ring, so the start
                    // point gets a proper join; partial runs keep open ends.
                    gs.EndFigure((last.Next == first) ? FigureEnd.Closed : FigureEnd.Open);
                    gs.Close();
                }

                // After the loop brd is last; its line and width serve the whole run, since runs
                // only join sides with the same line.
                DrawPath(brd.Line.Line, brd.Line.WidthPx, graphicsPath);
            }
        }

        /// <summary>
        /// Creates round borders border.
        /// </summary>
        public IClipRegion CreateRoundBordersClipRegion(BorderParams borders)
        {
            // The region follows BoundsPx and the radii only; line widths play no part.
            RoundRectangle rr = CalcRoundRectangle(borders);
            IPath graphicsPath = CreatePath();

            using (IPathSink gs = graphicsPath.Open())
            {
                ArcSegment arc = new ArcSegment()
                {
                    ArcSize = ArcSize.Small,
                    RotationAngle = 0f,
                    SweepDirection = SweepDirection.Clockwise,
                    Size =
                    {
                        Width = borders.RadiusXPx,
                        Height = borders.RadiusYPx
                    }
                };
                gs.SetFillMode(FillMode.Alternate);
                // A filled figure traced clockwise from P1; each clockwise small arc follows the
                // quarter ellipse centred inside the rectangle.
                gs.BeginFigure(rr.P1, FigureBegin.Filled);
                if (borders.RoundTopLeft)
                {
                    arc.Point = rr.P2;
                    gs.AddArc(arc);
                }
                gs.AddLine(rr.P3);
                if (borders.RoundTopRight)
                {
                    arc.Point = rr.P4;
                    gs.AddArc(arc);
                }
                gs.AddLine(rr.P5);
                if (borders.RoundBottomRight)
                {
                    arc.Point = rr.P6;
                    gs.AddArc(arc);
                }
                gs.AddLine(rr.P7);
                if (borders.RoundBottomLeft)
                {
                    arc.Point = rr.P8;
                    gs.AddArc(arc);
                }
                // Returns to P1; with a square top-left corner P1 is also the start point, so this
                // segment has zero length.
                gs.AddLine(rr.P1);
                gs.EndFigure(FigureEnd.Closed);
                gs.Close();
            }

            // The path goes to CreateClipRegion; this method does not dispose it.
            return CreateClipRegion(graphicsPath);
        }

        /// <summary>
        /// Draws specified Border using default drawing engine.
        /// </summary>
        public void DrawRectangle(LineDef line, double lineWidth, Rect bounds)
        {
            // The background colour is drawn solid first, then the main colour in the line's style
            // over it, so gaps in a dashed style show the background colour; invisible colours are
            // skipped.
            if (C1Colors.IsVisible(line.BackColor))
                DrawRectangle(bounds, line.BackColor, lineWidth, LineStyle.Solid);
            if (C1Colors.IsVisible(line.Color))
                DrawRectangle(bounds, line.Color, lineWidth, line.Style);
        }

        /// <summary>
        /// Draws rectangle with specified color, line width and line style.
        /// </summary>
        public abstract void DrawRectangle(Rect bounds, Color color, double lineWidth, LineStyle style);

        /// <summary>
        /// Draws specified path using default drawing engine.
        /// </summary>
        public void DrawPath(LineDef line, double lineWidth, IPath path)
        {
            // Same two-pass order as the rectangle overload: solid background colour first, styled
            // colour on top.
            if (C1Colors.IsVisible(line.BackColor))
                DrawPath(path, line.BackColor, lineWidth, LineStyle.Solid);

            if (C1Colors.IsVisible(line.Color))
                DrawPath(path, line.Color, lineWidth, line.Style);
        }

        /// <summary>
        /// Draws path with specified color, line width and line style.
        /// </summary>
        public abstract void DrawPath(IPath path, Color color, double lineWidth, LineStyle style);

        /// <summary>
        /// Fills rectangle with specified color.
        /// </summary>
        public abstract void FillRectangle(Color color, Rect bounds);

        /// <summary>
        /// Draws border.
        /// </summary>
        public void DrawBorders(BorderParams borders)
        {
            // Fast path: a uniform border with positive width and no rounded corners becomes one
            // rectangle stroke, with the top side standing in for all four once IsAllSame holds.
            if ((borders.Top.WidthPx > 0) && borders.IsAllSame() && (!borders.RoundTopLeft) && (!borders.RoundTopRight) && (!borders.RoundBottomRight) && (!borders.RoundBottomLeft))
            {
                DrawRectangle(borders.Top.Line, borders.Top.WidthPx, borders.BoundsPx);
                return;
            }

            // The general path handles rounded corners and sides that differ.
            RoundRectangle rr = CalcRoundRectangle(borders);

            // Resets the Processed flags from the previous call and the arc radii; this must come
            // before any DrawBorder.
            _leftBorder.Init(ref borders, ref borders.Left);
            _topBorder.Init(ref borders, ref borders.Top);
            _rightBorder.Init(ref borders, ref borders.Right);
            _bottomBorder.Init(ref borders, ref borders.Bottom);

            // The order top, right, bottom, left decides where runs start. Example: four matching
            // rounded sides form one closed figure found from the top, and the later NeedDraw
            // checks then see the other sides as processed.
            if (_topBorder.NeedDraw())
                DrawBorder(_topBorder, ref borders, ref rr);
            if (_rightBorder.NeedDraw())
                DrawBorder(_rightBorder, ref borders, ref rr);
            if (_bottomBorder.NeedDraw())
                DrawBorder(_bottomBorder, ref borders, ref rr);
            if (_leftBorder.NeedDraw())
                DrawBorder(_leftBorder, ref borders, ref rr);
        }

        /// <summary>
        /// Draws specified line using default drawing engine.
        /// </summary>
        public void DrawLine(double x1, double y1, double x2, double y2, Color lineColor, double lineWidth, LineStyle lineStyle)
        {
            // An invisible colour skips the backend call entirely.
            if(C1Colors.IsVisible(lineColor))
                InternalDrawLine(x1, y1, x2, y2, lineColor, lineWidth, lineStyle);
        }

        /// <summary>
        /// Line is drawn.
        /// </summary>
        protected abstract void InternalDrawLine(double x1, double y1, double x2, double y2, Color lineColor, double lineWidth, LineStyle lineStyle);

        /// <summary>
        /// Creates graphics path.
        /// </summary>
        public abstract IPath CreatePath();

        /// <summary>
        /// Draws the background.
        /// </summary>
        public void DrawBackground(Rect bounds, Rect? clipBounds, Style style)
        {
            // A non-transparent background colour wins; the brush is only read when the colour is
            // transparent.
            Color bkColor = (Color)style.GetPropValue(StyleDefaults.BackgroundColor);
            if (!C1Colors.IsTransparent(bkColor))
                FillRectangle(bkColor, bounds);
            else
            {
                C1Brush bkBrush = (C1Brush)style.GetPropValue(StyleDefaults.BackgroundBrush);
                if (bkBrush != null)
                {
                    // The brush's own visibility test for these bounds decides whether it is
                    // filled at all.
                    if (bkBrush.IsVisible(bounds))
                        FillRectangle(bkBrush, bounds);
                }
            }

            // The image is drawn after the fill, so it sits on top; a style that reports an image
            // but returns null draws nothing.
            if (style.HasBackgroundImage())
            {
                C1Image image = style.GetBackgroundImage();
                if (image != null)
                {
                    IImageAlign imageAlign = style.BackgroundImageAlign;
                    DrawImage(image, bounds, clipBounds, imageAlign);
                }
            }
        }

        /// <summary>
        /// Sets a clip region of the graphics device.
        /// </summary>
        /// <param name="clipRect">The rectangle to which to set the clip region.</param>
        /// <returns>Clip object used to restore previous clip region.</returns>
        public Clip SetClip(Rect clipRect)
        {
            // The region created here is owned by the returned Clip, which removes and disposes
            // it; callers wrap the result in using to end the clip.
            IClipRegion clipRegion = CreateClipRegion(clipRect);

            InternalSetClip(clipRegion);
            return new Clip(this, clipRegion);
        }

        /// <summary>
        /// Sets a clip region of the graphics device.
        /// </summary>
        public Clip SetClip(Rect? clipRect)
        {
            // A null rectangle means no clipping and returns Clip.Empty, whose Dispose does
            // nothing.
            if (clipRect != null)
                return SetClip(clipRect.GetValueOrDefault());
            else
                return Clip.Empty;
        }

        /// <summary>
        /// Sets a clip region of the graphics device.
        /// </summary>
        public Clip SetClip(IClipRegion clipRegion)
        {
            // The caller's region passes to the Clip, so disposing the Clip also disposes that
            // region; a null region yields Clip.Empty.
            if(clipRegion != null)
            {
                InternalSetClip(clipRegion);
                return new Clip(this, clipRegion);
            }
            return Clip.Empty;
        }

        /// <summary>
        /// Sets a clip region of the graphics device.
        /// </summary>
        protected abstract void InternalSetClip(IClipRegion clipRegion);

        /// <summary>
        /// Sets a clip region of the graphics device.
        /// </summary>
        protected abstract void InternalRemoveClip(IClipRegion clipRegion);

        /// <summary>
        /// Draws image using imaging drawing engine.
        /// </summary>
        protected abstract void InternalDrawImage(INativeImage image, Rect dstRect);

        /// <summary>
        /// Creates image.
        /// </summary>
        protected abstract INativeImage InternalCreateImage(C1Image image);

        /// <summary>
        /// Draws image.
        /// </summary>
        public void DrawImage(C1Image image, Rect destBounds, Rect? clipBounds, IImageAlign align)
        {
            // Nothing is drawn for a null or empty image, and no native image is created.
            if((image == null) || image.Empty)
                return;

            using (INativeImage nativeImage = InternalCreateImage(image))
            {
                Size imageSize = nativeImage.GetSize();
                // AlignImage supplies the repeat counts, the offset of the first tile and the tile
                // size used by both the clip test and the drawing loop.
                Utils.ImageAlignInfo iai = Utils.AlignImage(imageSize, align, destBounds);
                bool needClip = clipBounds != null;

                // A clip is set only when some tile reaches outside clipBounds.
                if (needClip)
                    needClip = IsClipNeeded(destBounds, clipBounds.Value, iai);

                // SetClip(null) returns Clip.Empty, so this using block works whether or not a
                // clip was needed.
                using (Clip clip = SetClip(needClip ? clipBounds : null))
                {
                    for (int i = 0; i < iai.RepeatX; i++)
                    {
                        for (int j = 0; j < iai.RepeatY; j++)
                        {
                            // Tile (i,j) sits at the destBounds origin plus the offset plus i tile
                            // widths and j tile heights. Example: destBounds at (100,50), offset
                            // (5,0) and tile 20x10 put tile (2,1) at (145,60).
                            Rect rect = new Rect(
                            destBounds.X + iai.OffsetX + (i * iai.ImageSize.Width),
                            destBounds.Y + iai.OffsetY + (j * iai.ImageSize.Height),
                            iai.ImageSize.Width, iai.ImageSize.Height);
                            InternalDrawImage(nativeImage, rect);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true at the first tile not contained in clipBounds, and false when every tile
        /// fits or there are no tiles.
        /// </summary>
        private bool IsClipNeeded(Rect destBounds, Rect clipBounds, Utils.ImageAlignInfo iai)
        {
            for (int i = 0; i < iai.RepeatX; i++)
            {
                for (int j = 0; j < iai.RepeatY; j++)
                {
                    // Left and top move out by one pixel while width and height grow by one, so
                    // the right and bottom edges stay put. Example: tile (10,10,20,20) is tested
                    // as (9,9,21,21), spanning 9 to 30, so a clipBounds starting at 10 needs a
                    // clip.
                    Rect curBounds = new Rect(
                            destBounds.Left + iai.OffsetX + ((double)i * iai.ImageSize.Width) - 1,
                            destBounds.Top + iai.OffsetY + ((double)j * iai.ImageSize.Height) - 1,
                            iai.ImageSize.Width + 1, iai.ImageSize.Height + 1);
                    if (!clipBounds.Contains(curBounds))
                        return true;
                }
            }
            return false;
        }

        #region IC1TextMeasurementContext instance
        /// <summary>
        /// Explicit interface implementation: the handle is reachable only through
        /// IC1TextMeasurementContext, and each read asks the subclass again.
        /// </summary>
        object IC1TextMeasurementContext.Handle
        {
            get { return GetTextMeasurementContextHandle(); }
        }

        /// <summary>
        /// Gets text measurement context.
        /// </summary>
        /// <returns></returns>
        protected abstract object GetTextMeasurementContextHandle();
        #endregion
    }
}
