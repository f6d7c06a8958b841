/*
 * Provides an abstract drawing surface for document rendering. Its public Draw, Fill, SetClip and
 * DrawBackground methods adjust their arguments and forward to abstract Internal* methods that a
 * platform subclass implements: zero line widths become 1, solid brushes become colors and
 * invisible lines are skipped. Borders with per-side lines and rounded corners are drawn from an
 * eight-point RoundRectangle by walking a ring of four Border objects, which merges neighbouring
 * sides that share a line into one stroked path. Clipping is scoped through Clip objects whose
 * Dispose removes the region, and images are tiled from the alignment returned by
 * Utils.AlignImage.
 */
using System;
using System.ComponentModel;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Text;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// Smoothing choices passed to SetSmoothingMode; the base C1Graphics ignores them and reports
    /// None.
    /// </summary>
    public enum SmoothingMode
    {
        None,
        Fastest,
        Derfault,
        HighSpeed,
        HighQutility,
        Antialias
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract partial class C1Graphics : IC1TextMeasurementContext, IDisposable
    {
        /// <summary>
        /// The four side objects form a fixed ring built in the constructor; DrawBorders resets
        /// them with Init and reuses them on every call, so concurrent calls on one instance would
        /// share their state.
        /// </summary>
        private LeftBorder _leftBorder;
        private TopBorder _topBorder;
        private RightBorder _rightBorder;
        private BottomBorder _bottomBorder;
        private bool _printing;

        /// <summary>
        /// The base version releases nothing; because the finalizer also calls it, an override can
        /// run both explicitly and at finalization.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// The base versions ignore bookmarks and hyperlinks.
        /// </summary>
        public virtual void WriteBookmark(string bookmark, Rect bounds)
        {
        }

        public virtual void WriteHyperlink(C1Hyperlink hyperlink, Rect bounds)
        {
        }

        /// <summary>
        /// The Internal* members get arguments already adjusted by the public wrappers below: line
        /// widths reaching them are never 0, and a C1SolidBrush is turned into a color before any
        /// fill is called.
        /// </summary>
        protected abstract void InternalFillEllipse(C1Brush brush, Rect bounds);
        protected abstract void InternalFillRectangle(C1Brush brush, Rect bounds);

        protected abstract void InternalDrawLine(double x1, double y1, double x2, double y2, Color lineColor, double lineWidth, DashStyle lineStyle);

        protected abstract void InternalDrawRectangle(Rect bounds, Color color, double lineWidth, DashStyle style);
        protected abstract void InternalDrawEllipse(Rect bounds, Color color, double lineWidth, DashStyle style);
        protected abstract void InternalDrawPath(IPath path, Color color, double lineWidth, DashStyle style);

        /// <summary>
        /// These two are paired through Clip: SetClip applies a region with InternalSetClip, and
        /// the returned Clip's Dispose passes the same region to InternalRemoveClip.
        /// </summary>
        protected abstract void InternalSetClip(IClipRegion clipRegion);
        protected abstract void InternalRemoveClip(IClipRegion clipRegion);

        protected abstract void InternalDrawImage(INativeImage image, Rect dstRect);
        protected abstract INativeImage InternalCreateImage(C1Image image);
        public abstract Rect InflateHalfLine(Rect rect, double left, double top, double right, double bottom);
        public abstract Rect DeflateHalfLine(Rect rect, double left, double top, double right, double bottom);

        public abstract IClipRegion CreateClipRegion(IPath graphicsPath);
        public abstract IClipRegion CreateClipRegion(Rect bounds);

        public abstract IPath CreatePath();

        public abstract void FillRectangle(Color color, Rect bounds);

        public abstract void FillEllipse(Color color, Rect bounds);

        public abstract C1TextLayout CreateTextLayout(string text, IC1TextFormat textFormat, double maxWidth, double maxHeight, bool gdiCompatible);

        public abstract Matrix Transform { get; set; }

        public abstract double DpiX { get; }
        public abstract double DpiY { get; }

        /// <summary>
        /// Scope object for one applied clip region; it owns the region and disposes it after
        /// removing it from the graphics.
        /// </summary>
        public class Clip : IDisposable
        {
            /// <summary>
            /// Shared instance with no graphics and no region, returned when no clip is applied;
            /// its Dispose does nothing, so callers can dispose any Clip unconditionally.
            /// </summary>
            public static readonly Clip Empty = new Clip();

            private C1Graphics _graphics;
            private IClipRegion _clipRegion;

            private Clip()
            {
            }

            public Clip(C1Graphics graphics, IClipRegion clipRegion)
            {
                _graphics = graphics;
                _clipRegion = clipRegion;
            }

            public void Dispose()
            {
                // Nulling the region after disposal turns a second Dispose into a no-op.
                if (_clipRegion != null)
                {
                    if (_graphics != null)
                        _graphics.InternalRemoveClip(_clipRegion);
                    _clipRegion.Dispose();
                    _clipRegion = null;
                }
            }
        }

        /// <summary>
        /// Eight points run clockwise, two per corner: P1 and P2 are where the left and top edges
        /// meet the top-left arc, P3 and P4 the top-right, P5 and P6 the bottom-right, and P7 and
        /// P8 the bottom-left. A square corner collapses its two points onto the corner itself.
        /// </summary>
        internal struct RoundRectangle
        {
            public Point P1, P2, P3, P4, P5, P6, P7, P8;
            public Rect TLE, TRE, BRE, BLE; // top/bottom+left/right ellipses

            /// <summary>
            /// The ellipse center is (P2.X, P1.Y), and its radii are scaled by Utils.sCos45 and
            /// Utils.sSin45 to find the arc midpoint. For P1 = (0,5) and P2 = (10,0), the center is
            /// (10,5) and the result is (10 - 10*sCos45, 5 - 5*sSin45). Sides with different lines
            /// split their shared corner here.
            /// </summary>
            public Point GetTopLeftEllipseMiddle()
            {
                return new Point(P2.X - (P2.X - P1.X) * Utils.sCos45, P1.Y - (P1.Y - P2.Y) * Utils.sSin45);
            }
            /// <summary>
            /// The other three corners use the same construction, centered at (P3.X, P4.Y), (P6.X,
            /// P5.Y) and (P7.X, P8.Y).
            /// </summary>
            public Point GetTopRightEllipseMiddle()
            {
                return new Point(P3.X + (P4.X - P3.X) * Utils.sCos45, P4.Y - (P4.Y - P3.Y) * Utils.sSin45);
            }
            public Point GetBottomRightEllipseMiddle()
            {
                return new Point(P6.X + (P5.X - P6.X) * Utils.sCos45, P5.Y + (P6.Y - P5.Y) * Utils.sSin45);
            }
            public Point GetBottomLeftEllipseMiddle()
            {
                return new Point(P7.X - (P7.X - P8.X) * Utils.sCos45, P8.Y + (P7.Y - P8.Y) * Utils.sSin45);
            }
        }

        private RoundRectangle CalcRoundRectangle(BorderParams borders)
        {
            RoundRectangle r = new RoundRectangle();
            // The chained assignments first put every point on its corner of BoundsPx. Some of
            // these values, such as P1.Y set to Left, are overwritten in every case by the corner
            // branches below.
            r.P1.Y = r.P2.X =
            r.P8.X = r.P1.X = borders.BoundsPx.Left;
            r.P2.Y = r.P3.Y =
            r.P4.Y = r.P3.X = borders.BoundsPx.Top;
            r.P4.X = r.P5.X =
            r.P6.X = r.P5.Y = borders.BoundsPx.Right;
            r.P6.Y = r.P7.Y =
            r.P8.Y = r.P7.X = borders.BoundsPx.Bottom;

            // Example: bounds (0,0,100,50) with top-left radii 10 by 5 give P1 = (0,5) and P2 =
            // (10,0).
            if (borders.RoundTopLeft)
            {
                r.P1.Y = borders.BoundsPx.Top + borders.CornerRadiusPx.TopLeftY;
                r.P2.X = borders.BoundsPx.Left + borders.CornerRadiusPx.TopLeftX;
            }
            else
            {
                // For a square corner, P1 and P2 both become (Left, Top), so path lines through
                // them meet exactly at the corner.
                r.P1.Y = r.P2.Y; r.P2.X = r.P1.X;
            }
            if (borders.RoundTopRight)
            {
                r.P3.X = borders.BoundsPx.Right - borders.CornerRadiusPx.TopRightX;
                r.P4.Y = borders.BoundsPx.Top + borders.CornerRadiusPx.TopRightY;
            }
            else
            {
                r.P3.X = r.P4.X; r.P4.Y = r.P3.Y;
            }
            if (borders.RoundBottomRight)
            {
                r.P5.Y = borders.BoundsPx.Bottom - borders.CornerRadiusPx.BottomRightY;
                r.P6.X = borders.BoundsPx.Right - borders.CornerRadiusPx.BottomRightX;
            }
            else
            {
                r.P5.Y = r.P6.Y; r.P6.X = r.P5.X;
            }
            if (borders.RoundBottomLeft)
            {
                r.P7.X = borders.BoundsPx.Left + borders.CornerRadiusPx.BottomLeftX;
                r.P8.Y = borders.BoundsPx.Bottom - borders.CornerRadiusPx.BottomLeftY;
            }
            else
            {
                r.P7.X = r.P8.X; r.P8.Y = r.P7.Y;
            }

            // Each box spans twice the radii from its corner. With P1 = (0,5) and P2 = (10,0), TLE
            // is (0,0,20,10); a square corner yields width and height 0.
            r.TLE = new Rect(r.P1.X, r.P2.Y, (r.P2.X - r.P1.X) * 2, (r.P1.Y - r.P2.Y) * 2);
            r.TRE = new Rect(r.P3.X - (r.P4.X - r.P3.X), r.P3.Y, (r.P4.X - r.P3.X) * 2, (r.P4.Y - r.P3.Y) * 2);
            r.BRE = new Rect(r.P6.X - (r.P5.X - r.P6.X), r.P5.Y - (r.P6.Y - r.P5.Y), (r.P5.X - r.P6.X) * 2, (r.P6.Y - r.P5.Y) * 2);
            r.BLE = new Rect(r.P8.X, r.P8.Y - (r.P7.Y - r.P8.Y), (r.P7.X - r.P8.X) * 2, (r.P7.Y - r.P8.Y) * 2);

            return r;
        }

        /// <summary>
        /// One side in a clockwise ring (Next goes left, top, right, bottom). Each subclass knows
        /// where a stroke starting at its side begins and how to extend a path sink along its side,
        /// so consecutive sides with the same line become one figure.
        /// </summary>
        private abstract class Border
        {
            /// <summary>
            /// A reused arc segment: Init fixes its shape flags, and each AddPath only sets the end
            /// point and radii before adding it.
            /// </summary>
            protected ArcSegment m_Arc;

            public Border Next;
            public Border Prev;
            /// <summary>
            /// Set once the side has been emitted into a path during the current DrawBorders call,
            /// so it is not drawn again in another run.
            /// </summary>
            public bool Processed;
            public BorderSide Line;

            public void Init(ref BorderParams bp, ref BorderSide line)
            {
                Processed = false;
                Line = line;
                m_Arc.ArcSize = ArcSize.Small;
                m_Arc.RotationAngle = 0;
                m_Arc.SweepDirection = SweepDirection.Clockwise;
            }

            public abstract Point GetFirstPoint(ref BorderParams bp, ref RoundRectangle rr);
            public abstract void AddPath(IPathSink ps, ref BorderParams bp, ref RoundRectangle rr);

            /// <summary>
            /// A side starts a run only when it has not been emitted yet and its line is not empty.
            /// </summary>
            public bool NeedDraw()
            {
                return !Processed && !Line.IsEmpty();
            }
        }

        private class LeftBorder : Border
        {
            /// <summary>
            /// With a round bottom-left corner the run starts at that arc's midpoint, where the
            /// bottom side stopped. Otherwise it starts below P8 by half the bottom width so the
            /// stroke covers the square corner; for example, a bottom width of 4 starts 2 units
            /// lower.
            /// </summary>
            public override Point GetFirstPoint(ref BorderParams bp, ref RoundRectangle rr)
            {
                if (bp.RoundBottomLeft)
                    return rr.GetBottomLeftEllipseMiddle();
                return new Point(rr.P8.X, rr.P8.Y - Prev.Line.WidthPx / 2);
            }
            public override void AddPath(IPathSink ps, ref BorderParams bp, ref RoundRectangle rr)
            {
                // When bottom has a different line, bottom stopped at the arc midpoint, so this
                // side draws the second half of the corner up to P8. When the lines match, bottom
                // already drew the whole arc.
                if (!Line.IsSame(Prev.Line) && bp.RoundBottomLeft)
                {
                    m_Arc.Size.Width = bp.CornerRadiusPx.BottomLeftX;
                    m_Arc.Size.Height = bp.CornerRadiusPx.BottomLeftY;
                    m_Arc.Point = rr.P8;
                    ps.AddArc(m_Arc);
                }

                // Same line as top: stop at P1 and let TopBorder draw the whole top-left arc.
                if (Line.IsSame(Next.Line))
                {
                    ps.AddLine(rr.P1);
                }
                else if (bp.RoundTopLeft)
                {
                    // Different line with a round corner: draw only to the arc midpoint, where the
                    // top side's figure begins.
                    ps.AddLine(rr.P1);
                    m_Arc.Size.Width = bp.CornerRadiusPx.TopLeftX;
                    m_Arc.Size.Height = bp.CornerRadiusPx.TopLeftY;
                    m_Arc.Point = rr.GetTopLeftEllipseMiddle();
                    ps.AddArc(m_Arc);
                }
                else
                {
                    // Square corner with a different line: go past the corner by half the top
                    // width so both strokes cover it.
                    ps.AddLine(new Point(rr.P1.X, rr.P1.Y + Next.Line.WidthPx / 2));
                }
            }
        }

        /// <summary>
        /// Unlike the vertical sides, this side always draws its top-left arc segment when that
        /// corner is round, and it draws the full top-right arc when right shares its line.
        /// </summary>
        private class TopBorder : Border
        {
            public override Point GetFirstPoint(ref BorderParams bp, ref RoundRectangle rr)
            {
                // The run starts at P1 when left shares the line, at the top-left midpoint for a
                // round corner, and otherwise half the left width to the left of P1.
                if (Line.IsSame(Prev.Line))
                    return rr.P1;
                if (bp.RoundTopLeft)
                    return rr.GetTopLeftEllipseMiddle();
                return new Point(rr.P1.X - Prev.Line.WidthPx / 2, rr.P1.Y);
            }
            public override void AddPath(IPathSink ps, ref BorderParams bp, ref RoundRectangle rr)
            {
                // Arcs to P2 from wherever the figure stands: from P1 when left shares the line (a
                // full corner), or from the midpoint when it does not.
                if (bp.RoundTopLeft)
                {
                    m_Arc.Point = rr.P2;
                    m_Arc.Size.Width = bp.CornerRadiusPx.TopLeftX;
                    m_Arc.Size.Height = bp.CornerRadiusPx.TopLeftY;
                    ps.AddArc(m_Arc);
                }

                // With a round corner or a shared line, the path goes to P3. For a square shared
                // corner P3 is the corner itself, and the right side continues from there.
                if (bp.RoundTopRight || Line.IsSame(Next.Line))
                {
                    ps.AddLine(rr.P3);
                    if (bp.RoundTopRight)
                    {
                        m_Arc.Size.Width = bp.CornerRadiusPx.TopRightX;
                        m_Arc.Size.Height = bp.CornerRadiusPx.TopRightY;
                        // A shared line carries the arc all the way to P4; otherwise it stops at
                        // the midpoint, where RightBorder's figure starts.
                        if (Line.IsSame(Next.Line))
                            m_Arc.Point = rr.P4;
                        else
                            m_Arc.Point = rr.GetTopRightEllipseMiddle();
                        ps.AddArc(m_Arc);
                    }
                }
                else
                {
                    // Square corner with a different line: extend past the corner by half the
                    // right width.
                    ps.AddLine(new Point(rr.P3.X + Next.Line.WidthPx / 2, rr.P3.Y));
                }
            }
        }

        /// <summary>
        /// Mirrors LeftBorder going downward: it finishes the top-right arc only when top has
        /// another line, and it leaves the bottom-right arc to BottomBorder when bottom shares its
        /// line.
        /// </summary>
        private class RightBorder : Border
        {
            /// <summary>
            /// Starts at the top-right midpoint for a round corner, otherwise half the top width
            /// below P4 so the stroke covers the square corner.
            /// </summary>
            public override Point GetFirstPoint(ref BorderParams bp, ref RoundRectangle rr)
            {
                if (bp.RoundTopRight)
                    return rr.GetTopRightEllipseMiddle();
                return new Point(rr.P4.X, rr.P4.Y + Prev.Line.WidthPx / 2);
            }
            public override void AddPath(IPathSink gs, ref BorderParams bp, ref RoundRectangle rr)
            {
                if (!Line.IsSame(Prev.Line) && bp.RoundTopRight)
                {
                    m_Arc.Point = rr.P4;
                    m_Arc.Size.Width = bp.CornerRadiusPx.TopRightX;
                    m_Arc.Size.Height = bp.CornerRadiusPx.TopRightY;
                    gs.AddArc(m_Arc);
                }

                if (Line.IsSame(Next.Line))
                {
                    gs.AddLine(rr.P5);
                }
                else if (bp.RoundBottomRight)
                {
                    // Different line with a round corner: stop at the bottom-right midpoint, where
                    // BottomBorder starts.
                    gs.AddLine(rr.P5);
                    m_Arc.Point = rr.GetBottomRightEllipseMiddle();
                    m_Arc.Size.Width = bp.CornerRadiusPx.BottomRightX;
                    m_Arc.Size.Height = bp.CornerRadiusPx.BottomRightY;
                    gs.AddArc(m_Arc);
                }
                else
                {
                    // Square corner with a different line: extend past the corner by half the
                    // bottom width.
                    gs.AddLine(new Point(rr.P5.X, rr.P5.Y - Next.Line.WidthPx / 2));
                }
            }
        }

        /// <summary>
        /// Mirrors TopBorder going leftward, owning the bottom-right arc and the full bottom-left
        /// arc when left shares its line.
        /// </summary>
        private class BottomBorder : Border
        {
            public override Point GetFirstPoint(ref BorderParams bp, ref RoundRectangle rr)
            {
                // Starts at P5 when right shares the line, at the bottom-right midpoint for a
                // round corner, and otherwise half the right width to the right of P6.
                if (Line.IsSame(Prev.Line))
                    return rr.P5;
                if (bp.RoundBottomRight)
                    return rr.GetBottomRightEllipseMiddle();
                return new Point(rr.P6.X + Prev.Line.WidthPx / 2, rr.P6.Y);
            }
            public override void AddPath(IPathSink ps, ref BorderParams bp, ref RoundRectangle rr)
            {
                if (bp.RoundBottomRight)
                {
                    m_Arc.Point = rr.P6;
                    m_Arc.Size.Width = bp.CornerRadiusPx.BottomRightX;
                    m_Arc.Size.Height = bp.CornerRadiusPx.BottomRightY;
                    ps.AddArc(m_Arc);
                }

                if (bp.RoundBottomLeft || Line.IsSame(Next.Line))
                {
                    ps.AddLine(rr.P7);
                    if (bp.RoundBottomLeft)
                    {
                        m_Arc.Size.Width = bp.CornerRadiusPx.BottomLeftX;
                        m_Arc.Size.Height = bp.CornerRadiusPx.BottomLeftY;
                        if (Line.IsSame(Next.Line))
                            m_Arc.Point = rr.P8;
                        else
                            m_Arc.Point = rr.GetBottomLeftEllipseMiddle();
                        ps.AddArc(m_Arc);
                    }
                }
                else
                {
                    ps.AddLine(new Point(rr.P7.X - Next.Line.WidthPx / 2, rr.P7.Y));
                }
            }
        }

        /// <summary>
        /// Links the sides clockwise so that left.Next is top and bottom.Next is left;
        /// GetFirstLastBorders and every AddPath rely on this ring.
        /// </summary>
        public C1Graphics()
        {
            _leftBorder = new LeftBorder();
            _topBorder = new TopBorder();
            _rightBorder = new RightBorder();
            _bottomBorder = new BottomBorder();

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
        /// Runs the virtual Dispose, so an override also runs at finalization, possibly after an
        /// explicit call.
        /// </summary>
        ~C1Graphics()
        {
            Dispose();
        }

        /// <summary>
        /// Builds one closed, filled figure through all eight points and adds each corner arc only
        /// when that corner is round; a square corner's two points coincide, so its lines meet
        /// there. The figure is returned as a clip region rather than drawn.
        /// </summary>
        public IClipRegion CreateRoundBordersClipRegion(BorderParams borders)
        {
            RoundRectangle r = CalcRoundRectangle(borders);
            IPath p = CreatePath();
            using (IPathSink ps = p.Open())
            {
                ArcSegment s = default(ArcSegment);
                s.ArcSize = ArcSize.Small;
                s.RotationAngle = 0;
                s.SweepDirection = SweepDirection.Clockwise;

                ps.SetFillMode(FillMode.Alternate);

                ps.BeginFigure(r.P1, FigureBegin.Filled);
                if (borders.RoundTopLeft)
                {
                    s.Point = r.P2;
                    s.Size.Width = borders.CornerRadiusPx.TopLeftX;
                    s.Size.Height = borders.CornerRadiusPx.TopLeftY;
                    ps.AddArc(s);
                }
                ps.AddLine(r.P3);
                if (borders.RoundTopRight)
                {
                    s.Point = r.P4;
                    s.Size.Width = borders.CornerRadiusPx.TopRightX;
                    s.Size.Height = borders.CornerRadiusPx.TopRightY;
                    ps.AddArc(s);
                }
                ps.AddLine(r.P5);
                if (borders.RoundBottomRight)
                {
                    s.Point = r.P6;
                    s.Size.Width = borders.CornerRadiusPx.BottomRightX;
                    s.Size.Height = borders.CornerRadiusPx.BottomRightY;
                    ps.AddArc(s);
                }
                ps.AddLine(r.P7);
                if (borders.RoundBottomLeft)
                {
                    s.Point = r.P8;
                    s.Size.Width = borders.CornerRadiusPx.BottomLeftX;
                    s.Size.Height = borders.CornerRadiusPx.BottomLeftY;
                    ps.AddArc(s);
                }
                ps.AddLine(r.P1);
                ps.EndFigure(FigureEnd.Closed);

                ps.Close();
            }
            return CreateClipRegion(p);
        }

        /// <summary>
        /// Tests every tile DrawImage will place, each grown by one unit to the left and top: a
        /// tile at (10,10) of size 20x20 is tested as (9,9,21,21). The first tile that
        /// Extensions.Contains rejects returns true; if all fit, or there are no repeats, the
        /// result is false.
        /// </summary>
        private bool IsClipNeeded(Rect destBounds, Rect clipBounds, Utils.ImageAlignInfo iai)
        {
            for (int x = 0; x < iai.RepeatX; ++x)
            {
                for (int y = 0; y < iai.RepeatY; ++y)
                {
                    var r = new Rect(destBounds.Left + iai.OffsetX + x * iai.ImageSize.Width - 1,
                                     destBounds.Top + iai.OffsetY + y * iai.ImageSize.Height - 1,
                                     iai.ImageSize.Width + 1, iai.ImageSize.Height + 1);
                    if (!Extensions.Contains(clipBounds, r))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the longest run of consecutive unprocessed sides around brd that share its line.
        /// The forward walk stops before returning to brd, and the backward walk stops before
        /// reaching last, so no side appears twice. Example: with top and right red and bottom and
        /// left blue, starting at top gives first = top and last = right.
        /// </summary>
        private void GetFirstLastBorders(Border brd, out Border first, out Border last)
        {
            last = brd;
            // forward
            while (last.Next != brd)
            {
                if (last.Next.Processed || !last.Line.IsSame(last.Next.Line))
                    break;
                last = last.Next;
            }

            first = brd;
            // backward
            while (first.Prev != last)
            {
                if (first.Prev.Processed || !first.Line.IsSame(first.Prev.Line))
                    break;
                first = first.Prev;
            }
        }

        /// <summary>
        /// Emits first through last into one hollow figure, marking each side processed, then
        /// strokes the figure. It is closed only when the run covers the whole ring (last.Next ==
        /// first).
        /// </summary>
        private void DrawBorder(Border brd, ref BorderParams bp, ref RoundRectangle rr)
        {
            Border first, last;

            GetFirstLastBorders(brd, out first, out last);

            using (IPath p = CreatePath())
            {
                using (IPathSink ps = p.Open())
                {
                    ps.BeginFigure(first.GetFirstPoint(ref bp, ref rr), FigureBegin.Hollow);
                    brd = first;
                    do
                    {
                        brd.AddPath(ps, ref bp, ref rr);
                        brd.Processed = true;
                        if (brd == last)
                            break;
                        brd = brd.Next;
                    } while (true);
                    ps.EndFigure(last.Next == first ? FigureEnd.Closed : FigureEnd.Open);

                    ps.Close();
                }

                // After the loop brd is last, and every side in the run passed IsSame against its
                // neighbour, so last's line and width stand for the run.
                DrawPath(brd.Line.Line, brd.Line.WidthPx, p);
            }
        }

        /// <summary>
        /// Zero width becomes 1 before it reaches the subclass. Unlike the Line overloads, these
        /// two do not skip DashStyle.None or invisible colors.
        /// </summary>
        public void DrawRectangle(Rect bounds, Color color, double lineWidth, DashStyle style)
        {
            InternalDrawRectangle(bounds, color, (lineWidth != 0) ? lineWidth : 1, style);
        }

        public void DrawEllipse(Rect bounds, Color color, double lineWidth, DashStyle style)
        {
            InternalDrawEllipse(bounds, color, (lineWidth != 0) ? lineWidth : 1, style);
        }

        /// <summary>
        /// Draws nothing when the style is DashStyle.None or C1Colors.IsVisible rejects the color;
        /// otherwise zero width becomes 1.
        /// </summary>
        public void DrawRectangle(Line line, double lineWidth, Rect bounds)
        {
            if (line.Style != DashStyle.None && C1Colors.IsVisible(line.Color))
            {
                InternalDrawRectangle(bounds, line.Color, (lineWidth != 0) ? lineWidth : 1, line.Style);
            }
        }

        public void DrawPath(Line line, double lineWidth, IPath path)
        {
            if (line.Style != DashStyle.None && C1Colors.IsVisible(line.Color))
            {
                InternalDrawPath(path, line.Color, (lineWidth != 0) ? lineWidth : 1, line.Style);
            }
        }

        public void DrawPath(IPath path, Color color, double lineWidth, DashStyle style)
        {
            InternalDrawPath(path, color, (lineWidth != 0) ? lineWidth : 1, style);
        }

        /// <summary>
        /// Fast path: when all four sides match, no corner is round and the width is positive, a
        /// single rectangle outline replaces the per-side paths.
        /// </summary>
        public void DrawBorders(BorderParams borders)
        {
            if (borders.Top.WidthPx > 0 && borders.IsAllSame() &&
                !borders.RoundTopLeft && !borders.RoundTopRight && !borders.RoundBottomRight && !borders.RoundBottomLeft)
            {
                DrawRectangle(borders.Top.Line, borders.Top.WidthPx, borders.BoundsPx);
                return;
            }

            // General path: reset the ring, then try to start a run at each side in the order top,
            // right, bottom, left; NeedDraw skips any side already swept into an earlier run.
            // Example: four equal sides with one round corner give a single closed figure started
            // at top.
            RoundRectangle rr = CalcRoundRectangle(borders);

            _leftBorder.Init(ref borders, ref borders.Left);
            _topBorder.Init(ref borders, ref borders.Top);
            _rightBorder.Init(ref borders, ref borders.Right);
            _bottomBorder.Init(ref borders, ref borders.Bottom);

            if (_topBorder.NeedDraw())
            {
                DrawBorder(_topBorder, ref borders, ref rr);
            }
            if (_rightBorder.NeedDraw())
            {
                DrawBorder(_rightBorder, ref borders, ref rr);
            }
            if (_bottomBorder.NeedDraw())
            {
                DrawBorder(_bottomBorder, ref borders, ref rr);
            }
            if (_leftBorder.NeedDraw())
            {
                DrawBorder(_leftBorder, ref borders, ref rr);
            }
        }

        /// <summary>
        /// Skips DashStyle.None and invisible colors, and replaces a zero width with 1.
        /// </summary>
        public void DrawLine(double x1, double y1, double x2, double y2, Color lineColor, double lineWidth, DashStyle lineStyle)
        {
            if (lineStyle != DashStyle.None && C1Colors.IsVisible(lineColor))
            {
                InternalDrawLine(x1, y1, x2, y2, lineColor, (lineWidth != 0) ? lineWidth : 1, lineStyle);
            }
        }

        /// <summary>
        /// A C1SolidBrush goes to the color overload, so InternalFillRectangle only receives other
        /// brushes; FillEllipse below follows the same rule.
        /// </summary>
        public void FillRectangle(C1Brush brush, Rect bounds)
        {
            C1SolidBrush simpleBrush = brush as C1SolidBrush;
            if (simpleBrush != null)
            {
                FillRectangle(simpleBrush.Color, bounds);
            }
            else
            {
                InternalFillRectangle(brush, bounds);
            }
        }

        public void FillEllipse(C1Brush brush, Rect bounds)
        {
            C1SolidBrush simpleBrush = brush as C1SolidBrush;
            if (simpleBrush != null)
            {
                FillEllipse(simpleBrush.Color, bounds);
            }
            else
            {
                InternalFillEllipse(brush, bounds);
            }
        }

        /// <summary>
        /// A visible color from the background is filled directly, trimmed to clipBounds. Otherwise
        /// a visible brush is filled: trimmed to clipBounds when simple, or drawn under a clip when
        /// not. Any image is drawn afterwards, on top.
        /// </summary>
        public void DrawBackground(Rect bounds, Rect? clipBounds, IC1Background background)
        {
            Color color = background.GetColor();
            if (C1Colors.IsVisible(color))
            {
                // in case of solid color brush use faster API
                if (clipBounds.HasValue)
                {
                    bounds.Intersect(clipBounds.Value);
                }
                FillRectangle(color, bounds);
            }
            else
            {
                // draw background
                C1Brush brush = background.GetBrush();
                if (brush != null && brush.IsVisible(bounds))
                {
                    if (brush.IsSimple)
                    {
                        // in case of solid color brush use faster API
                        if (clipBounds.HasValue)
                        {
                            bounds.Intersect(clipBounds.Value);
                        }
                        FillRectangle(brush, bounds);
                    }
                    else
                    {
                        // draw background with clip rect
                        using (Clip c = SetClip(clipBounds))
                        {
                            FillRectangle(brush, bounds);
                        }
                    }
                }
            }

            // draw image
            C1Image image = background.GetImage();
            if (image != null)
            {
                IImageAlign halign = background.GetImageAlign();
                DrawImage(image, bounds, clipBounds, halign);
            }
        }

        /// <summary>
        /// Returns Clip.Empty and applies nothing when FC.Contains(containerRect, clipRect) is
        /// true; otherwise it clips to clipRect.
        /// </summary>
        public Clip SetClip(Rect clipRect, Rect containerRect)
        {
            if (FC.Contains(containerRect, clipRect))
                return Clip.Empty;
            return SetClip(clipRect);
        }

        /// <summary>
        /// Creates a region for the rectangle, applies it and returns a Clip that removes and
        /// disposes it, so drawing belongs inside a using block on the result.
        /// </summary>
        public Clip SetClip(Rect clipRect)
        {
            IClipRegion clipRegion = CreateClipRegion(clipRect);
            InternalSetClip(clipRegion);
            return new Clip(this, clipRegion);
        }

        public Clip SetClip(Rect? clipRect)
        {
            if (clipRect.HasValue)
                return SetClip(clipRect.Value);
            return Clip.Empty;
        }

        /// <summary>
        /// The returned Clip takes ownership of clipRegion and disposes it on Dispose; a null
        /// region applies nothing.
        /// </summary>
        public Clip SetClip(IClipRegion clipRegion)
        {
            if (clipRegion != null)
            {
                InternalSetClip(clipRegion);
                return new Clip(this, clipRegion);
            }
            return Clip.Empty;
        }

        /// <summary>
        /// Creates a native image for this surface, asks Utils.AlignImage for the offset, tile size
        /// and repeat counts within destBounds, and draws RepeatX by RepeatY tiles. Example:
        /// OffsetX 5, tile width 20 and RepeatX 3 put the tiles at destBounds.X + 5, + 25 and + 45.
        /// </summary>
        public void DrawImage(C1Image image, Rect destBounds, Rect? clipBounds, IImageAlign align)
        {
            if (image == null || image.Empty)
                return;

            INativeImage iimage = InternalCreateImage(image);

            try
            {
                Size imageSize = iimage.GetSize();
                Utils.ImageAlignInfo iai = Utils.AlignImage(imageSize, align, destBounds);

                bool needClip = clipBounds.HasValue;

                if (needClip)
                {
                    // A clip is set only when some tile leaves clipBounds; otherwise Clip.Empty is
                    // used and drawing is unclipped.
                    needClip = IsClipNeeded(destBounds, clipBounds.Value, iai);
                }

                using (SetClip((needClip ? clipBounds : null)))
                {
                    for (int x = 0; x < iai.RepeatX; ++x)
                    {
                        for (int y = 0; y < iai.RepeatY; ++y)
                        {
                            var destRect = new Rect(destBounds.X + iai.OffsetX + x * iai.ImageSize.Width,
                                destBounds.Y + iai.OffsetY + y * iai.ImageSize.Height,
                                iai.ImageSize.Width, iai.ImageSize.Height);
                            InternalDrawImage(iimage, destRect);
                        }
                    }
                }
            }
            finally
            {
                // The native image is disposed even when alignment or drawing throws.
                if (iimage != null)
                    iimage.Dispose();
            }
        }

        public bool Printing
        {
            get
            {
                return _printing;
            }
            set
            {
                _printing = value;
            }
        }

        #region C1.TextMeasurementContext

        /// <summary>
        /// The base version draws nothing and returns false.
        /// </summary>
        public virtual bool CustomDraw(RenderFragment rf, ref FragmentDrawParams fdp)
        {
            return false;
        }

        #endregion

        #region SmoothingMode
        /// <summary>
        /// The base versions ignore the mode and always report SmoothingMode.None.
        /// </summary>
        public virtual void SetSmoothingMode(SmoothingMode mode)
        {
        }
        public virtual SmoothingMode GetSmoothingMode()
        {
            return SmoothingMode.None;
        }
        #endregion
    }
}
