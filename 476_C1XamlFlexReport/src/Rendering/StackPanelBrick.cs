using System;
using System.Collections.Generic;
using System.Linq;
#if WINFORMS
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
using C1.Win.BeldaTor;
#else
using Windows.Foundation;
using C1.Xaml.Document;
#endif

#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport.Rendering
#endif
{
    using FSplitPosition = FieldBrickBase.FieldSplitPositionBase;

    internal abstract class StackPanelBrick : FieldBrickBase
    {
        protected abstract StackPanelBrick CreateInstance();

        public StackPanelBrick(FieldBase field)
            : base(field)
        {
        }

        /// <summary>
        /// Moves i past zero-height children; false when no child with height is left.
        /// </summary>
        private bool SkipZeroBricks(ref int i)
        {
            while (i < Children.Count && Children[i].Height.EQ(0.0))
            {
                i++;
            }
            return i < Children.Count;
        }

        public override void VBuildBreaks(BraneLia report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
        {
            base.VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);
            if (HasChildren)
            {
                foreach (BrickBase brick in Children)
                {
                    // Children are positioned inside this brick's top offset, and their allowed
                    // range is narrowed by both offsets.
                    brick.VBuildBreaks(report, breaks, topParentHeight, offset + TopOffset + brick.Y, parentTopBound + TopOffset, parentBottomBound - BottomOffset);
                }
            }
        }

        /// <summary>
        /// The returned brick gets the content above the break; this brick keeps the rest.
        /// </summary>
        protected override BrickBase VSplitInt(SplitPositionBase sp)
        {
            VSplitPosition splitPos = (VSplitPosition)sp;
            StackPanelBrick newBrick = CreateInstance();

            // Both pieces share one render object; only the fragment is new.
            newBrick.RenderObject = RenderObject;
            newBrick.RenderFragment = new RenderAreaFragment(newBrick.RenderObject);
            newBrick.IsTopEdge = IsTopEdge;
            newBrick.IsBottomEdge = IsBottomEdge;
            double addedHeight;
            if (HasChildren)
            {
                // Empty space below the last child stays with the remainder. It is measured before
                // any child moves, e.g. ClientHeight 100 and last bottom 90 give 10.
                addedHeight = ClientHeight - Children[Children.Count - 1].Bottom;
            }
            else
            {
                addedHeight = ClientHeight - sp.Position;
            }
            double top = 0;
            // Index 0 is always taken because each removal shifts the list. The child at
            // BrickIndex moves whole only when it has no split of its own.
            for (int i = 0; i < splitPos.BrickIndex || (i == splitPos.BrickIndex && splitPos.BrickSplitPosition == null); i++)
            {
                BrickBase brick = Children[0];
                Children.RemoveAt(0);
                // The fragment is detached from its old parent before being added to the new one.
                brick.RenderFragment.ParentFragment.ChildFragments.Remove(brick.RenderFragment);
                newBrick.Children.Add(brick);
                brick.Parent = newBrick;
                newBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);
                top += brick.Height;
            }
            if (splitPos.BrickSplitPosition != null)
            {
                // Index 0 is now the child at BrickIndex. Its upper part moves, and its lower part
                // stays.
                BrickBase brick = Children[0].VSplit(splitPos.BrickSplitPosition);
                newBrick.Children.Add(brick);
                brick.Parent = newBrick;
                newBrick.RenderFragment.ChildFragments.Add(brick.RenderFragment);
                brick.Y = top;
            }
            // The remaining children are restacked from 0.
            top = 0;
            foreach (BrickBase brick in Children)
            {
                brick.Y = top;
                top += brick.Height;
            }
            // When borders repeat across the split, each piece reserves the offsets for its new
            // edge. For example, remaining 30 plus added 10 plus offsets 2 and 2 gives 44.
            if (RenderObject.BordersSplitVertMode != BordersSplitMode.None)
            {
                newBrick.Bounds = new Rect(X, Y, Width, sp.Position + BottomOffset);
                Bounds = new Rect(X, Y, Width, top + addedHeight + TopOffset + BottomOffset);
            }
            else
            {
                newBrick.Bounds = new Rect(X, Y, Width, sp.Position);
                Bounds = new Rect(X, Y, Width, top + addedHeight + BottomOffset);
            }
            // The break lies between the pieces, so neither has an edge there.
            newBrick.IsBottomEdge = false;
            IsTopEdge = false;
            return newBrick;
        }

        protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp)
        {
            // Stacks split by child in VSplitInt; this always throws.
            throw new InvalidOperationException();
        }

        protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext)
        {
            // find brick to split
            int i = 0;
            if (!SkipZeroBricks(ref i))
            {
                return new VSplitPosition() { ContentSplitPosition = splitPosition, BrickIndex = Children.Count - 1 };
            }
            BrickBase brick = null;
            while (i < Children.Count)
            {
                brick = Children[i];
                // The break falls on a child's bottom, so that child moves whole without a nested
                // split.
                if (brick.Bottom.EQ(splitPosition))
                {
                    if (i + 1 < Children.Count && Children[i + 1].Height.EQ(0.0))
                    {
                        i++;
                        if (!SkipZeroBricks(ref i))
                        {
                            return new VSplitPosition() { ContentSplitPosition = splitPosition, BrickIndex = Children.Count - 1 };
                        }
                    }
                    return new VSplitPosition() { ContentSplitPosition = splitPosition, BrickIndex = i };
                }
                else if (brick.Bottom.G(splitPosition))
                {
                    // This is the first child that crosses the break, so it is the one to split.
                    break;
                }
                i++;
                SkipZeroBricks(ref i);
            }
            // The break lies below every child, so it falls after the last one.
            if (i >= Children.Count)
            {
                return new VSplitPosition() { ContentSplitPosition = splitPosition, BrickIndex = Children.Count - 1 };
            }
            // find split position in brick
            RequestedSplitPosition rspBrick = default(RequestedSplitPosition);
            rspBrick.Position = splitPosition - brick.Y;
            rspBrick.Break = rsp.Break;
            rspBrick.AfterPosition = rsp.AfterPosition;
            if (RenderObject.BordersSplitVertMode != BordersSplitMode.None)
            {
                // The bottom border must still fit above the break.
                rspBrick.AfterPosition -= BottomOffset;
            }
            SplitPositionBase spBrick = brick.VFindSplitPosition(rspBrick, splitContext);
            if (spBrick == null)
            {
                // The child cannot split. With an explicit break, or with nothing above it, no
                // split is possible. Otherwise the break goes just before the child.
                if (rsp.Break != null)
                {
                    return null;
                }
                if (brick.Y.LEQ(TopOffset))
                {
                    return null;
                }
                return new VSplitPosition() { ContentSplitPosition = brick.Y, BrickIndex = i - 1 };
            }
            // Converts back to this brick's coordinates.
            return new VSplitPosition() { ContentSplitPosition = spBrick.Position + brick.Y, BrickIndex = i, BrickSplitPosition = spBrick };
        }

        public class VSplitPosition : FSplitPosition
        {
            /// <summary>
            /// This is the last child that moves above the break. A null BrickSplitPosition means
            /// it moves whole.
            /// </summary>
            public int BrickIndex;
            public SplitPositionBase BrickSplitPosition;
        }

        public RenderArea RenderObject
        {
            get { return (RenderArea)base.RenderObject; }
            set { base.RenderObject = value; }
        }

        public RenderAreaFragment RenderFragment
        {
            get { return (RenderAreaFragment)base.RenderFragment; }
            set { base.RenderFragment = value; }
        }
    }
}
