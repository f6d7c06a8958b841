/*
 * Lays out a set of report items freely inside a container. Each item is rendered and its actual
 * size resolved, then items lying to the right of or below a grown item are shifted so they keep
 * their designed gaps. Build drives the whole process: it fills _resolvedItems, derives a parent
 * offset from the spare room in the designed parent, copies sizes into Bounds, runs a horizontal
 * and then a vertical push pass, and places the render objects in one RenderArea. Four shared,
 * stateless direction providers let the same push code work on either axis and on either the
 * designed or the rendered rectangles. Neighbours are found from designed bounds, while pushes
 * move the rendered ones.
 */
using C1.FenleVel;
using static C1.FenleVel.Utils;
using System.Collections.Generic;

namespace C1.FendaRio.Rdl2008
{
    #region FreeLayoutRenderer

    internal class FreeLayoutRenderer
    {
        #region Constructors

        static FreeLayoutRenderer()
        {
            // Each provider's Other is paired with the perpendicular axis of the same rectangle
            // kind, so code holding one axis can reach the other without knowing which it has.
            s_DefinedBoundsHorzValues = new DefinedBoundsHorzValues();
            s_DefinedBoundsVertValues = new DefinedBoundsVertValues();
            s_DefinedBoundsHorzValues.Other = s_DefinedBoundsVertValues;
            s_DefinedBoundsVertValues.Other = s_DefinedBoundsHorzValues;
            s_BoundsHorzValues = new BoundsHorzValues();
            s_BoundsVertValues = new BoundsVertValues();
            s_BoundsHorzValues.Other = s_BoundsVertValues;
            s_BoundsVertValues.Other = s_BoundsHorzValues;
        }
        /// <summary>
        /// Only stores its inputs; all rendering and layout happen in Build. A parentSize of zero
        /// on both axes makes Build skip the parent offset.
        /// </summary>
        public FreeLayoutRenderer(ReportItems reportItems, SizeD parentSize, IProgressNotify progressNotify)
        {
            _reportItems = reportItems;
            _parentSize = parentSize;
            _progressNotify = progressNotify;
        }

        #endregion Constructors

        #region Implementation

        /// <summary>
        /// Shared by every instance because they hold no per-layout state, only the choice of axis
        /// and of DefinedBounds versus Bounds.
        /// </summary>
        private static DirectionValuesProvider
            s_DefinedBoundsHorzValues,
            s_DefinedBoundsVertValues,
            s_BoundsHorzValues,
            s_BoundsVertValues;

        #region Helper classes & structs

        /// <summary>
        /// One axis of a rectangle as a start coordinate and a length, so Min and Max are the near
        /// and far edges on that axis.
        /// </summary>
        private struct SideD
        {
            public double Coord;
            public double Size;
            public SideD(double coord, double size)
            {
                // A zero size is allowed, so a line still yields an interval whose Min equals its
                // Max.
                if (size < 0)
                    throw new System.ArgumentException("size");
                Coord = coord;
                Size = size;
            }
            public bool IntersectsWith(FC FC, SideD side)
            {
                return FC.IsPiecesIntersect(Min, Max, side.Min, side.Max);
            }
            public double Min { get { return Coord; } }
            public double Max { get { return Coord + Size; } }
        }
        /// <summary>
        /// Lets GetSideItems, ResolveBounds and GetBounds run one algorithm for both axes: Side
        /// reads the interval, MinOffset the gap to keep, and Offset moves the chosen rectangle
        /// along this axis only.
        /// </summary>
        private abstract class DirectionValuesProvider
        {
            public DirectionValuesProvider Other;
            public abstract SideD Side(RectangleD rect);
            public abstract SideD Side(ReportItemInfo rri);
            public abstract double MinOffset(ReportItemInfo rri);
            public abstract void Offset(ReportItemInfo rri, double delta);
            protected DirectionValuesProvider() { }
        }
        private class DefinedBoundsVertValues : DirectionValuesProvider
        {
            public override SideD Side(RectangleD rect)
            {
                return new SideD(rect.Top, rect.Height);
            }
            public override SideD Side(ReportItemInfo rri)
            {
                return Side(rri.DefinedBounds);
            }
            public override double MinOffset(ReportItemInfo rri)
            {
                return rri.MinTopOffset;
            }
            public override void Offset(ReportItemInfo rri, double delta)
            {
                rri.DefinedBounds.Offset(0, delta);
            }
        }
        private class DefinedBoundsHorzValues : DirectionValuesProvider
        {
            public override SideD Side(RectangleD rect)
            {
                return new SideD(rect.Left, rect.Width);
            }
            public override SideD Side(ReportItemInfo rri)
            {
                return Side(rri.DefinedBounds);
            }
            public override double MinOffset(ReportItemInfo rri)
            {
                return rri.MinLeftOffset;
            }
            public override void Offset(ReportItemInfo rri, double delta)
            {
                rri.DefinedBounds.Offset(delta, 0);
            }
        }
        private class BoundsVertValues : DirectionValuesProvider
        {
            public override SideD Side(RectangleD rect)
            {
                return new SideD(rect.Top, rect.Height);
            }
            public override SideD Side(ReportItemInfo rri)
            {
                return Side(rri.Bounds);
            }
            public override double MinOffset(ReportItemInfo rri)
            {
                return rri.MinTopOffset;
            }
            public override void Offset(ReportItemInfo rri, double delta)
            {
                rri.Bounds.Offset(0, delta);
            }
        }
        private class BoundsHorzValues : DirectionValuesProvider
        {
            public override SideD Side(RectangleD rect)
            {
                return new SideD(rect.Left, rect.Width);
            }
            public override SideD Side(ReportItemInfo rri)
            {
                return Side(rri.Bounds);
            }
            public override double MinOffset(ReportItemInfo rri)
            {
                return rri.MinLeftOffset;
            }
            public override void Offset(ReportItemInfo rri, double delta)
            {
                rri.Bounds.Offset(delta, 0);
            }
        }

        #endregion Helper classes & structs

        /// <summary>
        /// Returns the items lying beyond the far edge of rri's bounds on the axis of vp that overlap
        /// them on the other axis, or null when there are none. Among candidates that overlap
        /// each other on the other axis, only the one nearest to bounds is kept, so a growing item
        /// pushes just the first item in each lane. Later items are pushed in turn by the recursion
        /// in ResolveBounds.
        /// </summary>
        private List<ReportItemInfo> GetSideItems(ReportItemInfo rri, DirectionValuesProvider vp)
        {
            List<ReportItemInfo> result = null;
            SideD baseSide = vp.Side(rri), baseOtherSide = vp.Other.Side(rri);
            foreach (ReportItemInfo den in _resolvedItems)
            {
                SideD side = vp.Side(den), otherSide = vp.Other.Side(den);
                // Items that start before the far edge of rri are not beside it, even when they
                // overlap it; nor is rri itself, which a zero size (a line) would let through.
                if (den == rri || !baseOtherSide.IntersectsWith(FC, otherSide) ||
                    FC.L(side.Min, baseSide.Max))
                    continue;
                if (result == null)
                {
                    result = new List<ReportItemInfo>();
                    result.Add(den);
                }
                else
                {
                    // Each existing candidate that shares a lane with den on the other axis is
                    // compared with it: if the candidate is not farther than den, den is shadowed
                    // and dropped by the break; otherwise the farther candidate is removed and the
                    // scan goes on at the same index.
                    int i;
                    for (i = 0; i < result.Count; )
                    {
                        ReportItemInfo ri = result[i];
                        SideD riSide = vp.Side(ri), riOtherSide = vp.Other.Side(ri);
                        if (!otherSide.IntersectsWith(FC, riOtherSide))
                        {
                            i++;
                            continue;
                        }
                        if (!FC.G(riSide.Min, side.Min))
                            break;
                        result.RemoveAt(i);
                    }
                    // The loop ran to the end only when no nearer candidate shares den's lane, so
                    // den is added either as a new lane or as the replacement for the farther ones
                    // just removed.
                    if (i >= result.Count)
                        result.Add(den);
                }
            }
            return result;
        }
        private void GetBounds(DirectionValuesProvider vertvp, DirectionValuesProvider horzvp, out double maxRight, out double maxBottom)
        {
            // Start from double.MinValue so the first item sets both maxima; Build only calls this
            // once at least one item exists.
            maxRight = double.MinValue;
            maxBottom = double.MinValue;
            foreach (ReportItemInfo den in _resolvedItems)
            {
                SideD vertSide = vertvp.Side(den), horzSide = horzvp.Side(den);
                maxRight = System.Math.Max(maxRight, horzSide.Max);
                maxBottom = System.Math.Max(maxBottom, vertSide.Max);
            }
        }
        private void UpdateBounds()
        {
            foreach (ReportItemInfo den in _resolvedItems)
            {
                // Rendered bounds keep the designed top-left corner but take the resolved size;
                // the push passes then only shift these rectangles.
                den.Bounds = new RectangleD(den.DefinedBounds.Left, den.DefinedBounds.Top, den.Size.Width, den.Size.Height);
            }
        }
        /// <summary>
        /// Pushes the items beyond rri away until each keeps at least its original gap, MinOffset,
        /// from rri's rendered edge. It then recurses so that pushed items push their own
        /// neighbours. Processed skips items already resolved in this pass unless they are pushed again.
        /// </summary>
        private void ResolveBounds(ReportItemInfo rri, DirectionValuesProvider bvp, DirectionValuesProvider dbvp)
        {
            if (rri.Processed)
                return;
            // side comes from the rendered rectangle and otherside from the designed one, so the
            // check below compares where the far edge ended up with where it was designed.
            SideD side = bvp.Side(rri), otherside = dbvp.Side(rri);
            // When the far edge did not move, nothing beyond it can be crowded, so no push is
            // needed.
            if (FC.EQ(side.Max, otherside.Max))
                return;
            List<ReportItemInfo> items;
            items = GetSideItems(rri, dbvp);
            if (items != null)
            {
                foreach (ReportItemInfo ri in items)
                {
                    SideD riside = bvp.Side(ri);
                    // Example: A is designed at Left 0 width 100 and renders 150 wide, and B sits
                    // at Left 120 with MinLeftOffset 20. sidedif is 120 - 150 = -30, and the shift
                    // of 20 - (-30) = 50 puts B at 170, again 20 past A's rendered edge.
                    double dif = bvp.MinOffset(ri), sidedif = riside.Min - side.Max;
                    if (FC.L(sidedif, dif))
                    {
                        bvp.Offset(ri, dif - sidedif);
                        // Clearing Processed makes the recursion handle ri even if an earlier item
                        // already did, because its new position may now crowd its own neighbours.
                        ri.Processed = false;
                        ResolveBounds(ri, bvp, dbvp);
                    }
                }
            }
            // Set after the pushes so the outer loop in ResolveBounds() skips this item later in
            // the same pass.
            rri.Processed = true;
        }
        private void ResolveBounds()
        {
            foreach (ReportItemInfo den in _resolvedItems)
            {
                // double.MaxValue marks that no neighbour has been seen yet; it is turned into 0
                // below when the item has no neighbour on that side.
                den.MinLeftOffset = double.MaxValue;
                den.MinTopOffset = double.MaxValue;
                foreach (ReportItemInfo oden in _resolvedItems)
                {
                    if (oden == den)
                        continue;
                    // A left neighbour must overlap den vertically and end at or before den's left
                    // edge; the gap is measured on designed bounds, so it records the spacing the
                    // report was designed with.
                    if (FC.IsPiecesIntersect(den.DefinedBounds.Top, den.DefinedBounds.Bottom, oden.DefinedBounds.Top, oden.DefinedBounds.Bottom) &&
                        FC.LEQ(oden.DefinedBounds.Right, den.DefinedBounds.Left))
                        den.MinLeftOffset = System.Math.Min(den.MinLeftOffset, den.DefinedBounds.Left - oden.DefinedBounds.Right);
                    if (FC.IsPiecesIntersect(den.DefinedBounds.Left, den.DefinedBounds.Right, oden.DefinedBounds.Left, oden.DefinedBounds.Right) &&
                        FC.LEQ(oden.DefinedBounds.Bottom, den.DefinedBounds.Top))
                        den.MinTopOffset = System.Math.Min(den.MinTopOffset, den.DefinedBounds.Top - oden.DefinedBounds.Bottom);
                }
                if (FC.EQ(den.MinLeftOffset, double.MaxValue)) den.MinLeftOffset = 0;
                if (FC.EQ(den.MinTopOffset, double.MaxValue)) den.MinTopOffset = 0;
            }

            // Processed must be cleared before each pass, otherwise every item marked during the
            // horizontal pass would be skipped by the vertical one.
            _resolvedItems.ResetProcessed();
            foreach (ReportItemInfo den in _resolvedItems)
            {
                ResolveBounds(den, s_BoundsHorzValues, s_DefinedBoundsHorzValues);
            }
            _resolvedItems.ResetProcessed();
            // The vertical pass runs on rendered bounds already shifted horizontally, but
            // neighbours are still chosen from the designed layout.
            foreach (ReportItemInfo den in _resolvedItems)
            {
                ResolveBounds(den, s_BoundsVertValues, s_DefinedBoundsVertValues);
            }

            double boundsMaxRight, boundsMaxBottom;
            GetBounds(s_BoundsVertValues, s_BoundsHorzValues, out boundsMaxRight, out boundsMaxBottom);

            // The container ends at the farthest rendered edge plus the spare room the designed
            // parent had; for example, a 500-wide parent whose items reached 420 keeps 80 beyond
            // the rendered right edge.
            _parentResolvedSize.Width = boundsMaxRight + _parentOffset.Width;
            _parentResolvedSize.Height = boundsMaxBottom + _parentOffset.Height;
        }

        /// <summary>
        /// The size comes from the render result's own FLRBehavior, so each kind of item decides
        /// how large it really rendered.
        /// </summary>
        private SizeD ResolveActualSize(ReportItem ri, RenderResult rr)
        {
            return rr.FLRBehavior.Do(ri, rr);
        }

        #endregion Implementation

        #region Interface

        internal class ReportItemInfoList : List<ReportItemInfo>
        {
            public void ResetProcessed()
            {
                foreach (ReportItemInfo den in this)
                {
                    den.Processed = false;
                }
            }
        }

        /// <summary>
        /// Pairs a report item with its render result and layout data: DefinedBounds is the
        /// designed rectangle, Bounds the rendered placement, and the two minimum offsets the
        /// designed gaps that pushes preserve.
        /// </summary>
        internal class ReportItemInfo
        {
            public ReportItem ReportItem;
            public RenderResult RenderResult;
            public RectangleD DefinedBounds;
            public RectangleD Bounds;
            public SizeD Size;
            public double MinLeftOffset;
            public double MinTopOffset;
            public bool Processed;

            public ReportItemInfo(ReportItem reportItem, RenderResult renderResult, SizeD size)
            {
                ReportItem = reportItem;
                RenderResult = renderResult;
                DefinedBounds = reportItem.GetBounds();
                Size = size;
            }

            public string Name { get { if (ReportItem != null) return ReportItem.Name; else return "NULL"; } }
        }

        public RenderResult Build()
        {
            _resolvedItems = new ReportItemInfoList();
            foreach (ReportItem ri in _reportItems)
            {
                // An item without width or height cannot take part in free layout, so this is
                // treated as an impossible state.
                if (ri.Width == null || ri.Height == null)
                    throw new ShouldNeverBeHereException();
                RenderResult rr = ri.Render(_progressNotify);
                // Progress is reported after every render, including items whose render object is
                // null.
                if (_progressNotify != null) _progressNotify.GenerateProgressEvent();
                // Items without a render object are left out of _resolvedItems and take no part in
                // the layout.
                if (rr.RenderObject == null)
                    continue;
                SizeD actualSize = this.ResolveActualSize(ri, rr);
                _resolvedItems.Add(new ReportItemInfo(ri, rr, actualSize));
            }
            // Returning here keeps the next line from indexing an empty list.
            if (_resolvedItems.Count == 0)
                return RenderResult.Empty;
            // FC is taken from the first item and used by every later comparison, so it must be
            // set before the parent offset check and the push passes.
            FC = _resolvedItems[0].ReportItem.FC;

            if (!FC.EQ(_parentSize.Width, 0) || !FC.EQ(_parentSize.Height, 0))
            {
                double definedBoundsMaxRight, definedBoundsMaxBottom;
                GetBounds(s_DefinedBoundsVertValues, s_DefinedBoundsHorzValues,
                    out definedBoundsMaxRight, out definedBoundsMaxBottom);
                // The offset is the room the parent had beyond its farthest designed item, clamped
                // at zero when items overflow the parent. When the parent size is zero on both
                // axes, _parentOffset is left untouched.
                _parentOffset.Width = _parentSize.Width - definedBoundsMaxRight;
                if (_parentOffset.Width < 0)
                    _parentOffset.Width = 0;
                _parentOffset.Height = _parentSize.Height - definedBoundsMaxBottom;
                if (_parentOffset.Height < 0)
                    _parentOffset.Height = 0;
            }
            // Must run before ResolveBounds, which reads and shifts Bounds.
            UpdateBounds();
            ResolveBounds();

            // The area is built in the document of the first item's render object, and its size is
            // the resolved size computed by ResolveBounds.
            RenderArea ra = new RenderArea(_resolvedItems[0].RenderResult.RenderObject.Document);
            ra.SplitHorzBehavior = SplitBehaviorEnum.SplitIfNeeded;
            ra.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
            ra.Width = new Unit(_parentResolvedSize.Width, UnitTypeEnum.Document);
            ra.Height = new Unit(_parentResolvedSize.Height, UnitTypeEnum.Document);
            ra.Clip = false;
            foreach (ReportItemInfo rri in _resolvedItems)
            {
                // Each child is placed at its resolved rendered position rather than its designed
                // one.
                rri.RenderResult.RenderObject.X = new Unit(rri.Bounds.X, UnitTypeEnum.Document);
                rri.RenderResult.RenderObject.Y = new Unit(rri.Bounds.Y, UnitTypeEnum.Document);
                ra.Children.Add(rri.RenderResult.RenderObject);
            }
            return new RenderResult(ra, SizingFlags.None, TablixBehavior.Rectangle, FLRBehavior.Rectangle);
        }

        /// <summary>
        /// Null until Build has run.
        /// </summary>
        public ReportItemInfoList ResolvedItems { get { return _resolvedItems; } }

        #endregion Interface

        #region Properties

        FC FC;

        #endregion Properties

        #region Fields (6)

        ReportItems _reportItems;
        SizeD _parentSize;
        IProgressNotify _progressNotify;
        ReportItemInfoList _resolvedItems;
        SizeD _parentOffset;
        SizeD _parentResolvedSize;

        #endregion Fields

    }

    #endregion FreeLayoutRenderer
}
