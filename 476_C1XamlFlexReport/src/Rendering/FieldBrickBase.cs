using System;
using System.Collections.Generic;
#if WINFORMS
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
#else
using Windows.Foundation;
#endif

#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport.Rendering
#endif
{
    // A base class for FieldBricks.
    // It holds a reference to a field, but doesn't use it in Brickk level code,
    // provided as a convenience for derived classes.
    // This class provides actual implementation of FindSplitPosition and Split;
    // it uses abstract method VFindSplitPositionContent and VSplitContent for actual
    // content-dependent calculations.
    internal abstract class FieldBrickBase : BrickBase
    {
        public class FieldSplitPositionBase : SplitPositionBase
        {
            public double ContentSplitPosition;
            public double NewFragmentSize;
        }

        public FieldBase Field;
        public SplitBehavior SplitHorzBehavior;
        public SplitBehavior SplitVertBehavior;

        public AnchorEnum Anchor;
        public double TopAnchorOffset;
        public double BottomAnchorOffset;

        public FieldBrickBase(FieldBase field)
        {
            Field = field;
        }

        /// <summary>
        /// Copies behaviour, anchor and edge flags to the new piece, then clears the cut edge on
        /// both pieces.
        /// </summary>
        private FieldBrickBase SplitInt(FieldSplitPositionBase sp, Direction dir)
        {
            var result = dir.SplitContent(this, sp);

            result.SplitVertBehavior = SplitVertBehavior;
            result.SplitHorzBehavior = SplitHorzBehavior;
            result.Anchor = Anchor;
            result.TopAnchorOffset = TopAnchorOffset;
            result.BottomAnchorOffset = BottomAnchorOffset;
            result.EdgeFlags = EdgeFlags;

            dir.UpdateFieldBricksBounds(this, result, sp);
            dir.SetIsFarEdge(result, false);
            dir.SetIsNearEdge(this, false);

            return result;
        }

        private SplitPositionBase FindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext, Direction dir)
        {
            double origPosition;
            double splitPosition;

            var nearOffset = dir.GetNearOffset(this);
            var farOffset = dir.GetFarOffset(this);
            var bordersSplitMode = dir.GetBordersSplitMode(this);

            if (!PrepareSplit(rsp, splitContext, dir.GetSplitBehavior(this), bordersSplitMode, dir.GetSize(this),
                nearOffset, dir.GetFarOffset(this), out origPosition, out splitPosition))
            {
                return null;
            }

            FieldSplitPositionBase csp = dir.FindSplitPositionContent(this, splitPosition, rsp, splitContext);
            if (csp == null)
            {
                return null;
            }

            // With a forced break the content must split exactly at the break; otherwise the break
            // cannot be honoured here.
            if (!FC.EQ(csp.ContentSplitPosition, splitPosition) && rsp.Break != null)
            {
                return null;
            }

            // Content position is inside the border, so nearOffset is added back. E.g. content 40
            // with near offset 2 gives 42; with repeating borders and no break, far offset 2 makes
            // the new fragment 44.
            csp.Position = csp.ContentSplitPosition + nearOffset;
            csp.NewFragmentSize = csp.Position;
#if WINFORMS
            if (bordersSplitMode != C1.Win.BeldaTor.BordersSplitMode.None && rsp.Break == null)
#else
            if (bordersSplitMode != Document.BordersSplitMode.None && rsp.Break == null)
#endif
                csp.NewFragmentSize += farOffset;
            return csp;
        }


        /// <summary>
        /// Horizontal splitting is off unless a derived class overrides both H methods.
        /// </summary>
        protected internal virtual FieldSplitPositionBase HFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            return null;
        }

        protected internal virtual FieldBrickBase HSplitContent(FieldSplitPositionBase sp)
        {
            throw new InvalidOperationException();
        }

        protected internal abstract FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext);

        protected internal abstract FieldBrickBase VSplitContent(FieldSplitPositionBase sp);

        protected override BrickBase VSplitInt(SplitPositionBase sp)
        {
            return SplitInt((FieldSplitPositionBase)sp, Direction.V);
        }

        protected override BrickBase HSplitInt(SplitPositionBase sp)
        {
            return SplitInt((FieldSplitPositionBase)sp, Direction.H);
        }

        public override void AssignFrom(BrickBase source)
        {
            base.AssignFrom(source);

            var src = source as FieldBrickBase;
            if (src != null)
            {
                SplitHorzBehavior = src.SplitHorzBehavior;
                SplitVertBehavior = src.SplitVertBehavior;

                Anchor = src.Anchor;
                TopAnchorOffset = src.TopAnchorOffset;
                BottomAnchorOffset = src.BottomAnchorOffset;
            }
        }

        public override void VBuildBreaks(BraneLia report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
        {
            // Fields have no children, so only their own forced breaks are recorded.
            if(ForcePageBreak != ForcePageBreakEnum.None)
                breaks.AddForcePageBreak(ForcePageBreak, topParentHeight, offset, parentTopBound, parentBottomBound, Height);
        }

        public override SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
        {
            return FindSplitPosition(rsp, splitContext, Direction.V);
        }

        public override SplitPositionBase HFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
        {
            return FindSplitPosition(rsp, splitContext, Direction.H);
        }

        public override bool HasChildren
        {
            get { return false; }
        }

        public override System.Collections.Generic.IList<BrickBase> Children
        {
            get { return null; }
        }
    }
}
