#pragma warning disable 108
#pragma warning disable 1591
#pragma warning disable 649

#if WINFORMS
namespace C1.Win.FlexReport.Rendering {
#else
namespace C1.Xaml.FlexReport.Rendering {
#endif

using System.Collections.Generic;
#if WINFORMS
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
using C1.Win.BeldaTor;
#else
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using C1.Xaml.Document;
#endif

internal abstract class ContainerBrickBase : BrickBase {
    public new RenderArea RenderObject {
        get { return (RenderArea)base.RenderObject; }
        set { base.RenderObject = value; }
    }

    public new RenderAreaFragment RenderFragment {
        get { return (RenderAreaFragment)base.RenderFragment; }
        set { base.RenderFragment = value; }
    }
}

// Internal bricks used to create a stack-like layout composed of different bricks (e.g. table row)
internal abstract class ExVertStackPanelBrickBase : ContainerBrickBase {
    public abstract SplitBehavior SplitVertBehavior { get; }

    /// <summary>
    /// Collects the children after childBrickIndex whose repeat range (item.RepeatFor + i) ends at
    /// or before that index. These are what get carried to the bottom of the head part.
    /// </summary>
    List<BrickBase> GetRepeatedFooters(IList<BrickBase> bricks, int childBrickIndex) {
        List<BrickBase> footers = new List<BrickBase>();
        for (int i = childBrickIndex + 1; i < bricks.Count; i++) {
            IExVertStackPanelItem item = (IExVertStackPanelItem)bricks[i];
            if (item.RepeatFor + i <= childBrickIndex) {
                footers.Add(bricks[i]);
            }
        }
        return footers;
    }
        
    protected override BrickBase VSplitInt(SplitPositionBase sp) {
        VSplitPosition splitPos = (VSplitPosition)sp;
        
        // remainder
        ExVertStackPanelBrickBase result = (ExVertStackPanelBrickBase)CreateSame();
        result.RenderObject = RenderObject;
        result.RenderFragment = new RenderAreaFragment(result.RenderObject);

        result.ForcePageBreak = ForcePageBreak;
        result.IsTopEdge = IsTopEdge;
        result.IsBottomEdge = IsBottomEdge;

        double y = 0;

        IList<BrickBase> childBricks = Children;
        IList<BrickBase> resultChildBricks = result.Children;
        
        int removeIndex = 0;
        // The loop runs over every child before the split index, and also over the split-index
        // child itself when it has no inner split position, so a whole child moves to the head
        // part. removeIndex moves forward only past cloned children, because a moved child is
        // removed from this list and the next child shifts into that slot.
        for (int i = 0; i < splitPos.ChildBrickIndex || (i == splitPos.ChildBrickIndex && splitPos.ChildBrickSplitPosition == null); i++) {
            BrickBase brick = childBricks[removeIndex];
            IExVertStackPanelItem item = (IExVertStackPanelItem)brick;
            BrickBase destBrick;
            // A child whose RepeatFor range reaches the split index repeats on both sides, so it
            // is cloned into the head and kept here. For example, a child at i=0 with RepeatFor=3
            // and a split at index 2 gives 3+0-1 >= 2, so it is cloned.
            if (item.RepeatFor + i - 1 >= splitPos.ChildBrickIndex) {
                destBrick = brick.Clone();
                removeIndex++;
                // Shrinks the repeat count by the number of rows that left with the head, so the
                // kept copy covers only the rows still here. It gets one more when the split child
                // is cut, because that child's tail stays here and is still covered.
                item.RepeatFor -= splitPos.ChildBrickIndex - i;
                if (splitPos.ChildBrickSplitPosition != null)
                    item.RepeatFor++;
            } else {
                destBrick = brick;
                childBricks.RemoveAt(removeIndex);
                // Detaches the fragment from its old parent before it is added to the result's
                // fragment list, so the fragment never sits under two parents.
                destBrick.RenderFragment.ParentFragment.ChildFragments.Remove(destBrick.RenderFragment);
            }
            
            resultChildBricks.Add(destBrick);
            destBrick.Parent = result;

            result.RenderFragment.ChildFragments.Add(destBrick.RenderFragment);

            destBrick.Y = y;

            y += destBrick.Height;
        }
        if (splitPos.ChildBrickSplitPosition != null) {
            // The child at removeIndex is the one being cut. Its head goes to the result and its
            // tail stays in this brick's Children at the same slot.
            BrickBase remainder = childBricks[removeIndex].VSplit(splitPos.ChildBrickSplitPosition);
            resultChildBricks.Add(remainder);
            remainder.Parent = result;
            result.RenderFragment.ChildFragments.Add(remainder.RenderFragment);

            remainder.Y = y;

            y += remainder.Height;
        }
        // Footers are cloned so that the originals stay here for the remaining part. They are
        // stacked after the moved content.
        if (splitPos.RepeatedFooters != null) {
            foreach (BrickBase footer in splitPos.RepeatedFooters) {
                IExVertStackPanelItem item = (IExVertStackPanelItem)footer;
                BrickBase destBrick = footer.Clone();
                resultChildBricks.Add(destBrick);
                destBrick.Parent = result;

                result.RenderFragment.ChildFragments.Add(destBrick.RenderFragment);

                destBrick.Y = y;

                y += destBrick.Height;
            }
        }
        // Recalculate the size of result
        y += TopOffset;
        if (RenderObject.BordersSplitVertMode != BordersSplitMode.None) 
            y += BottomOffset;
        result.Bounds = new Rect(X, 0, Width, y);

        // Restacks the remaining children from 0, because the head children that were removed
        // leave gaps in Y.
        y = 0;
        foreach (BrickBase b in childBricks) {
            b.Y = y;
            y += b.Height;
        }
        if (RenderObject.BordersSplitVertMode != BordersSplitMode.None) 
            y += TopOffset;
        // BottomOffset should be added even in this case!
        y += BottomOffset;
        Height = y;
        // The head now ends at a break and this remainder starts at one, so the edges that meet at
        // the split are no longer outer edges.
        result.IsBottomEdge = false;
        IsTopEdge = false;

        return result;
    }

    public override SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext) {
        double childSplitPosition, childContentSplitPosition;
        var vh = VPrepareSplit(rsp, splitContext, SplitVertBehavior, out childSplitPosition, out childContentSplitPosition);

        if (!vh) return null;
        if (!HasChildren)
            return null;

        var childBricks = Children;

        // index of the most bottom brick
        int index = -1;
        
        // goto back to find last child brick (skip the children with zero height)
        if (!VertStackPanelBrickBase.GotoNextNotZeroBrick(childBricks, ref index))
            return null;

        bool isInside;
        if(!(VertStackPanelBrickBase.FindBrickAt(childBricks, childContentSplitPosition, ref index, out isInside)))
            return null;

        double footerHeight = 0;
        List<BrickBase> keepTogetherParents = new List<BrickBase>();
        // Walks upward from the child under the requested position until a usable split is found.
        // footerHeight gathers the space freed above the original position, which can hold the
        // repeated footers.
        while (index >= 0) {
            // step1: skip all bricks with KeepTogetherFor more than their index, which are outside the splitContext area (i.e. returned bricks when KeepTogether() is true) 
            //        this will return the parent of all the bricks that are within the splitContext area  (i.e. when KeepTogether() is true)
            
            if (rsp.Break == null) { // Optimization: skip if Break is allowed, in this case we don't care about KeepTogether stuff
                while (index >= 0) {
                    
                    // step1: 
                    int i = index;
                    for (; i >= 0; i--) {
                      IExVertStackPanelItem item = (IExVertStackPanelItem)childBricks[i];
                      // A child at i keeps together the children i through i+KeepTogetherFor-1. If
                      // that range covers index, the split cannot fall inside the group, so it
                      // moves above the group's first child. The parent is recorded so the rule
                      // can be dropped later if the group cannot fit at all.
                      if (!splitContext.IsKeepTogetherIgnored(childBricks[i].RenderObject) && i + item.KeepTogetherFor - 1 >= index) {
                          keepTogetherParents.Add(childBricks[i]);
                          break;
                      }
                    }
                    if (i == -1) //reached the top and no parent found
                      break;
                    
                    isInside = false;

                    // skip the child from the footer height calculation
                    footerHeight += childContentSplitPosition - childBricks[i].Y;

                    childContentSplitPosition = childBricks[i].Y;
                    index = i - 1;
                }

                if (!isInside) {
                    // When the split falls between children, repeating children just above it are
                    // moved to the next part as well, because a repeated item is not left at the
                    // bottom of a part.
                    while (index >= 0 && ((IExVertStackPanelItem) childBricks[index]).RepeatFor > 0) {
                        footerHeight += childContentSplitPosition - childBricks[index].Y;

                        childContentSplitPosition = childBricks[index].Y;
                        index--;
                    }
                }
            }

            // index == -1 is OK here
            if (index >= 0) {
                // repeated footers.
                // Will be respositioned and rendered only if we decided to use this brick for SplitPosition
                List<BrickBase> repeatedFooters = GetRepeatedFooters(childBricks, index);
                double newFooterHeight = 0;
                if (repeatedFooters != null) {
                    foreach (BrickBase footer in repeatedFooters) {
                        newFooterHeight += footer.Height;
                    }
                }
                
                if (isInside) {
                    BrickBase childBrick = childBricks[index];
                    // find split position inside of the selected brick
                    while (isInside) {
                        RequestedSplitPosition childRsp =
                            new RequestedSplitPosition {
                                Position = childContentSplitPosition - childBrick.Y,
                                Break = rsp.Break,
                                AfterPosition = rsp.AfterPosition - newFooterHeight
                    };

                        if (RenderObject.BordersSplitVertMode != BordersSplitMode.None)
                            childRsp.AfterPosition -= BottomOffset;

                        SplitPositionBase spb = childBrick.VFindSplitPosition(
                            childRsp, splitContext);

                        if (spb == null) {
                            if (rsp.Break != null) {
                                return null;
                            }

                            // can't change this brick / inside brick, switching to previous
                            // skip this from a footer height calculation
                            footerHeight += childContentSplitPosition - childBricks[index].Y;
                            childContentSplitPosition = childBricks[index].Y;

                            index--;
                            isInside = false;
                        } else {
                            double ch = spb.Position + childBrick.Y;

                            // skip the remaining area from a footer height calculation
                            footerHeight += childContentSplitPosition - ch;
                            // The space freed above the original position must hold the footers
                            // that will be appended. Otherwise the position moves up by the
                            // shortfall and the search is tried again.
                            if (FC.GEQ(footerHeight, newFooterHeight)) {
                                // everything good!
                                return new VSplitPosition {
                                    Position = ch + TopOffset,
                                    ChildBrickIndex = index,
                                    ChildBrickSplitPosition = spb,
                                    RepeatedFooters = repeatedFooters
                                };
                            }

                            if (FC.G(spb.Position, newFooterHeight - footerHeight)) {
                                childContentSplitPosition -= (newFooterHeight - footerHeight);
                            } else {
                                // so it's probably useless then (maybe the whole area is useless)
                                // rollback the current brick, go above
                                footerHeight += ch - childBrick.Y;
                                childContentSplitPosition = childBrick.Y;
                                index--;
                                isInside = false;
                            }
                        }
                    }
                } else {
                    // the child with newFooterHeight isn't within the current brick.
                    if (FC.GEQ(footerHeight, newFooterHeight)) {
                        // A split at or before the top would leave an empty head. Instead, the
                        // keep-together groups found are marked as ignored in splitContext and
                        // null is returned, so a later attempt can break inside them.
                        if (FC.LEQ(childContentSplitPosition, 0)) {
                            // The optimization is not needed - we added all the bricks to keep together inside of the first One.
                            foreach (BrickBase keepTogetherParent in keepTogetherParents) {
                                splitContext.AddKeepTogether(keepTogetherParent.RenderObject);
                            }
                            return null;
                        }
                        return new VSplitPosition {
                            Position = childContentSplitPosition,
                            ChildBrickIndex = index,
                            RepeatedFooters = repeatedFooters
                        };
                    }

                    // With a forced break the position cannot be moved up, so there is no split
                    // here.
                    if (rsp.Break != null) {
                        return null;
                    }

                    // the split position is wrong, and is actually above this brick,
                    // switch to this brick to find split position at it's bottom bound
                    isInside = true;
                    // Huge hack: BB-1253 
                    // if I seek for the end of the brick there will be a hyphenation in the LineBrick, so I seek for a few points above
                    childContentSplitPosition = childBricks[index].Bottom - 15 /* approx height of the row in a source string */;
                }
            }
        }

        // Nothing fitted even after reaching the first child, so the keep-together rules met are
        // dropped through splitContext for later attempts.
        if (index <= 0) {
            foreach (BrickBase keepTogetherParent in keepTogetherParents) {
                splitContext.AddKeepTogether(keepTogetherParent.RenderObject);
            }
        }

        return null;
    }

    public override void VBuildBreaks(BraneLia report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound) {
        base.VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);
        if (HasChildren) {
            foreach (BrickBase brick in Children) {
                ((IExVertStackPanelItem) brick).VBuildBreaks(report, breaks, topParentHeight, offset + TopOffset + brick.Y, parentTopBound + TopOffset, parentBottomBound - BottomOffset);
            }
        }
    }

    public void SetWidth(double width) {
        Width = width;
        if (HasChildren) {
            // Children span the client width, that is the width inside this brick's own offsets.
            var bounds = ClientWidth;
            foreach (BrickBase brick in Children) {
                ((IExVertStackPanelItem) brick).SetWidth(bounds);
            }
        }
    }

    protected class VSplitPosition: SplitPositionBase {
        /// <summary>
        /// A value of -1 never occurs. ChildBrickSplitPosition is null when the split falls exactly
        /// at the top of that child.
        /// </summary>
        public int ChildBrickIndex;
        public SplitPositionBase ChildBrickSplitPosition;
        public List<BrickBase> RepeatedFooters;  
    }
}
}

// The chart field's brick needs the document library's chart render objects (RenderFlexChart), which no UWP project builds.
#if FLEXCHART
#if WINFORMS
namespace C1.Win.FlexReport.Rendering {
#else
namespace C1.Xaml.FlexReport.Rendering {
#endif

using System.Collections.Generic;
#if WINFORMS
using C1.Win.BeldaTor;
#else
using C1.Xaml.Document;
#endif

internal class FlexChartBrick : FieldBrickBase {

    public FlexChartBrick(FieldBase field) : base(field) {
    }

    protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext) {
        return new FieldSplitPositionBase() { ContentSplitPosition = splitPosition };
    }

    protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp) {
        FlexChartBrick result = new FlexChartBrick(Field) { RenderObject = RenderObject };
        result.RenderFragment = new RenderFlexChartFragment((RenderFlexChart)result.RenderObject);

        result.HUseContentOffset = HUseContentOffset;
        // Both parts draw from a content offset, so the tail and the head each show their own
        // slice of the same chart instead of drawing the whole chart.
        result.VUseContentOffset = true; // for the tail instead of bottom
        VUseContentOffset = true;

        return result;
    }

    protected internal override FieldSplitPositionBase HFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext) {
        return new FieldSplitPositionBase() { ContentSplitPosition = splitPosition };
    }

    protected internal override FieldBrickBase HSplitContent(FieldSplitPositionBase sp) {
        FlexChartBrick result = new FlexChartBrick(Field) { RenderObject = RenderObject };
        result.RenderFragment = new RenderFlexChartFragment((RenderFlexChart)result.RenderObject);

        // A horizontal split keeps the vertical offset flag from this brick and forces the
        // horizontal one on for both parts.
        result.VUseContentOffset = VUseContentOffset; // for the tail instead of bottom
        result.HUseContentOffset = true;
        HUseContentOffset = true;
        return result;
    }

    public override BrickBase CreateSame() {
        return new FlexChartBrick(Field);
    }

    new public RenderFlexChart RenderObject {
        get { return (RenderFlexChart)base.RenderObject; }
        set { base.RenderObject = value; }
    }

    new public RenderFlexChartFragment RenderFragment {
        get { return (RenderFlexChartFragment)base.RenderFragment; }
        set { base.RenderFragment = value; }
    }
}
}
#endif

#if WINFORMS
namespace C1.Win.FlexReport.Rendering {
#else
namespace C1.Xaml.FlexReport.Rendering {
#endif

using System.Collections.Generic;
#if WINFORMS
using C1.Win.BeldaTor;
#else
using C1.Xaml.Document;
#endif

    internal class HideDuplicatesBrick : FieldBrickBase {
        public HideDuplicatesBrick(FieldBase field)
            : base(field) {
        }

        protected internal override FieldSplitPositionBase VFindSplitPositionContent(double splitPosition, RequestedSplitPosition rsp, SplitContext splitContext) {
            return new FieldSplitPositionBase { ContentSplitPosition = splitPosition };
        }

        protected internal override FieldBrickBase VSplitContent(FieldSplitPositionBase sp) {
            HideDuplicatesBrick result = new HideDuplicatesBrick(Field) { RenderObject = RenderObject };
            result.RenderFragment = new RenderValueFragment((RenderValue)result.RenderObject);

            result.VUseContentOffset = true; // for the tail instead of bottom
            VUseContentOffset = true;

            return result;
        }

        public override BrickBase CreateSame() {
            return new HideDuplicatesBrick(Field);
        }

        new public RenderValue RenderObject {
            get { return (RenderValue)base.RenderObject; }
            set { base.RenderObject = value; }
        }

        new public RenderValueFragment RenderFragment {
            get { return (RenderValueFragment)base.RenderFragment; }
            set { base.RenderFragment = value; }
        }
    }
}

#if WINFORMS
namespace C1.Win.FlexReport.Rendering {
#else
namespace C1.Xaml.FlexReport.Rendering {
#endif

using System.Collections.Generic;
#if WINFORMS
using C1.Win.BeldaTor;
#else
using C1.Xaml.Document;
#endif

internal class SubreportContentBrick : ExVertStackPanelBrickBase {
    public readonly BrickCollection<BrickBase> Bricks = new BrickCollection<BrickBase>();

    protected SubreportContentBrick() {
    }

    public override SplitBehavior SplitVertBehavior {
        // Only valid while Parent is a SubreportBrick; the cast fails for any other parent.
        get { return ((SubreportBrick)Parent).SplitVertBehavior; }
    }

    public override bool HasChildren {
        get { return Bricks.Count > 0; }
    }

    public override IList<BrickBase> Children {
        get { return Bricks; }
    }

    public override BrickBase CreateSame() {
        return new SubreportContentBrick();
    }

    public override void AssignFrom(BrickBase source) {
        base.AssignFrom(source);
        
        SubreportContentBrick srcBrick = source as SubreportContentBrick;
        if (srcBrick != null) {
            Bricks.AssignFrom(srcBrick.Bricks, this);
        }
    }

    public static SubreportContentBrick Create() {
        SubreportContentBrick brick = new SubreportContentBrick {
            RenderObject = new RenderArea(),
        };
        brick.RenderFragment = new RenderAreaFragment(brick.RenderObject);
        return brick;
    }
}
}

#if WINFORMS
namespace C1.Win.FlexReport.Rendering {
#else
namespace C1.Xaml.FlexReport.Rendering {
#endif

using System.Collections.Generic;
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

internal class VertStackPanelBrick : VertStackPanelBrickBase {
    public BrickCollection<BrickBase> Bricks;

    protected VertStackPanelBrick() {
    }

    public override BrickBase CreateSame() {
        return new VertStackPanelBrick();
    }

    public override void AssignFrom(BrickBase source) {
        base.AssignFrom(source);

        VertStackPanelBrick srcBrick = source as VertStackPanelBrick;
        if (srcBrick != null) {
            // A deep copy with the clone as owner, so the children of the copy do not share their
            // list with the source.
            Bricks = srcBrick.Bricks == null ? null : srcBrick.Bricks.Clone(this);
        }
    }

    public override void VBuildBreaks(BraneLia report, Breaks breaks, double topParentHeight, double offset, double parentTopBound, double parentBottomBound) {
        base.VBuildBreaks(report, breaks, topParentHeight, offset, parentTopBound, parentBottomBound);
        if (HasChildren) {
            foreach (BrickBase brick in Children) {
                brick.VBuildBreaks(report, breaks, topParentHeight, offset + TopOffset + brick.Y, parentTopBound + TopOffset, parentBottomBound - BottomOffset);
            }
        }
    }

    public override bool HasChildren {
        // Bricks is null until Create or AssignFrom sets it, so reading this on a bare instance
        // throws.
        get { return Bricks.Count > 0; }
    }

    public override IList<BrickBase> Children {
        get { return Bricks; }
    }

    public static VertStackPanelBrick Create() {
        VertStackPanelBrick brick = new VertStackPanelBrick {
            Bricks = new BrickCollection<BrickBase>(),
            RenderObject = new RenderArea(),
        };
        brick.RenderFragment = new RenderAreaFragment(brick.RenderObject);
        return brick;
    }
}
}
