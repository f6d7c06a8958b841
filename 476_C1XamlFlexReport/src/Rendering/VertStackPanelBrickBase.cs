using System.Collections.Generic;
using System.Linq;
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
    /// <summary>
    /// Stacks child bricks top to bottom; Y of each child is relative to the inner area below
    /// TopOffset, so splits translate positions through TopOffset and BottomOffset.
    /// </summary>
    internal abstract class VertStackPanelBrickBase : ContainerBrickBase
    {
        public SplitBehavior SplitVertBehavior;

        /// <summary>
        /// Advances i at least once, skipping zero-height bricks; returns false when i runs past
        /// the end. Call with i = -1 to land on the first non-empty brick.
        /// </summary>
        public static bool GotoNextNotZeroBrick(IList<BrickBase> bricks, ref int i)
        {
            do
            {
                i++;
            } while (i < bricks.Count && FC.EQ(bricks[i].Height, 0));

            return i < bricks.Count;
        }

        /// <summary>
        /// Scans from i for the brick containing position. Returns true with inside = false when
        /// position falls exactly on a brick bottom (i is left one before the next non-empty
        /// brick), or inside = true when it cuts through bricks[i].
        /// </summary>
        public static bool FindBrickAt(IList<BrickBase> bricks, double position, ref int i, out bool inside)
        {
            while (i < bricks.Count)
            {
                var brick = bricks[i];

                if (FC.EQ(brick.Bottom, position))
                {
                    inside = false;
                    if (!GotoNextNotZeroBrick(bricks, ref i))
                        return false;
                    // Step back so i names the brick ending at the boundary, matching
                    // ChildBrickIndex = i - 1 in VFindSplitPosition.
                    i--;
                    return true;
                }
                if (FC.G(brick.Bottom, position))
                {
                    inside = true;
                    return true;
                }

                GotoNextNotZeroBrick(bricks, ref i);
            }

            inside = false;
            return false;
        }

        /// <summary>
        /// The new brick b takes the upper part; this brick keeps the remainder and is re-laid out
        /// from Y = 0.
        /// </summary>
        protected override BrickBase VSplitInt(SplitPositionBase sp)
        {
            var sp1 = (VSplitPosition) sp;

            var b = (VertStackPanelBrickBase) CreateSame();
            b.RenderObject = RenderObject;
#if WINFORMS
            b.RenderFragment = new C1.Win.BeldaTor.RenderAreaFragment(b.RenderObject);
#else
            b.RenderFragment = new Document.RenderAreaFragment(b.RenderObject);
#endif
            b.SplitVertBehavior = SplitVertBehavior;
            b.ForcePageBreak = ForcePageBreak;
            b.IsTopEdge = IsTopEdge;
            b.IsBottomEdge = IsBottomEdge;

            var offset = 0.0;
            var from = Children;
            var to = b.Children;
            // Moves children up to ChildBrickIndex, including that one when the split lies on its
            // bottom edge (no child split position).
            for (var i = 0; (i < sp1.ChildBrickIndex) || (i == sp1.ChildBrickIndex && sp1.ChildBrickSplitPosition == null); i++)
            {
                // Always index 0, because each moved child is removed from the front of the list.
                var child = from[0];

                // Move the whole brick
                from.RemoveAt(0);
                // The fragment tree must mirror the brick tree, so the fragment is detached from
                // the old parent before joining b.
                child.RenderFragment.ParentFragment.ChildFragments.Remove(child.RenderFragment);

                to.Add(child);
                child.Parent = b;
                b.RenderFragment.ChildFragments.Add(child.RenderFragment);

                child.Y = offset;
                offset += child.Height;
            }
            if (sp1.ChildBrickSplitPosition != null)
            {
                // VSplit leaves the lower part in from[0], so it stays first in this brick.
                var brick = from[0].VSplit(sp1.ChildBrickSplitPosition);
                to.Add(brick);
                brick.Parent = b;
                b.RenderFragment.ChildFragments.Add(brick.RenderFragment);

                brick.Y = offset;
                offset += brick.Height;
            }
            // Bottom border space is reserved on the upper piece only when borders repeat at a
            // split; the lower piece gets TopOffset likewise.
            offset += TopOffset;
#if WINFORMS
            if (RenderObject.BordersSplitVertMode != C1.Win.BeldaTor.BordersSplitMode.None)
#else
            if (RenderObject.BordersSplitVertMode != Document.BordersSplitMode.None)
#endif
            {
                offset += BottomOffset;
            }
            b.Bounds = new Rect(X, 0, Width, offset);

            offset = 0;
            foreach (var child in from)
            {
                child.Y = offset;
                offset += child.Height;
            }
#if WINFORMS
            if (RenderObject.BordersSplitVertMode != C1.Win.BeldaTor.BordersSplitMode.None)
#else
            if (RenderObject.BordersSplitVertMode != Document.BordersSplitMode.None)
#endif
            {
                offset += TopOffset;
            }
            offset += BottomOffset;
            Height = offset;

            // The cut edge is no longer an outer edge of either piece.
            b.IsBottomEdge = false;
            IsTopEdge = false;

            return b;
        }

        public override void AssignFrom(BrickBase source)
        {
            base.AssignFrom(source);

            var src = source as VertStackPanelBrickBase;
            if (src != null)
            {
                SplitVertBehavior = src.SplitVertBehavior;
            }
        }

        public override SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
        {
            double origPosition;
            double splitPosition;

            if (!VPrepareSplit(rsp, splitContext, SplitVertBehavior, out origPosition, out splitPosition))
            {
                return null;
            }

            if (!HasChildren)
            {
                return null;
            }

            var bricks = Children;

            // Starts before the first brick so GotoNextNotZeroBrick lands on the first non-empty
            // child.
            var i = -1;
            if (!GotoNextNotZeroBrick(bricks, ref i))
                return null;

            BrickBase brick = null;
            while (i < bricks.Count)
            {
                brick = bricks[i];

                // A split exactly on a child boundary needs no child split; returns null if
                // nothing follows, since there is nothing to push down.
                if (FC.EQ(brick.Bottom, splitPosition))
                {
                    if (!GotoNextNotZeroBrick(bricks, ref i))
                        return null;
                    return new VSplitPosition {Position = origPosition, ChildBrickIndex = i - 1};
                }
                if (FC.G(brick.Bottom, splitPosition))
                {
                    break;
                }

                GotoNextNotZeroBrick(bricks, ref i);
            }

            if (i >= bricks.Count)
                return null;

            // Child coordinates are relative to the child, so the position is shifted by brick.Y;
            // AfterPosition shrinks by BottomOffset when borders repeat.
            var modRsp = new RequestedSplitPosition
            {
                Position = splitPosition - brick.Y,
                Break = rsp.Break,
                AfterPosition = rsp.AfterPosition,
            };
#if WINFORMS
            if (RenderObject.BordersSplitVertMode != C1.Win.BeldaTor.BordersSplitMode.None)
#else
            if (RenderObject.BordersSplitVertMode != Document.BordersSplitMode.None)
#endif
            {
                modRsp.AfterPosition -= BottomOffset;
            }

            var childSplitPositon = brick.VFindSplitPosition(modRsp, splitContext);

            if (childSplitPositon == null)
            {
                if (rsp.Break != null)
                    return null;
                // Splitting before the first child would leave an empty upper piece.
                if (FC.LEQ(brick.Y, TopOffset))
                {
                    // Not even the first child of the row fit the area
                    // it makes no sense to move the current split position
                    return null;
                }
                // The row fits completely
                return new VSplitPosition { Position = brick.Y + TopOffset, ChildBrickIndex = i - 1 };
            }
            else
            {
                // Child position is mapped back into this brick: e.g. child split 30, brick.Y 100,
                // TopOffset 5 gives 135.
                return new VSplitPosition { Position = childSplitPositon.Position + brick.Y + TopOffset, ChildBrickIndex = i, ChildBrickSplitPosition = childSplitPositon };
            }
        }

        public override void VBuildBreaks(BraneLia report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound)
        {
            base.VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);
            if (HasChildren)
            {
                foreach (var brick in Children)
                {
                    // Children see bounds shrunk by this container's border offsets and an offset
                    // including TopOffset and their own Y.
                    brick.VBuildBreaks(report, breaks, topParentHeight, offset + TopOffset + brick.Y, parentTopBound + TopOffset, parentBottomBound - BottomOffset);
                }
            }
        }

        protected class VSplitPosition : SplitPositionBase
        {
            public int ChildBrickIndex;
            public SplitPositionBase ChildBrickSplitPosition;
        }
    }
}
