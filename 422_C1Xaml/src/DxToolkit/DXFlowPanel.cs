/*
 * Lays out a panel's child elements in a flow. Each visible child is first measured with its own
 * target size. It may then be laid out again to share the largest width or height. Finally the
 * children are placed in a single row or column or, when the panel's size along the flow is fixed,
 * wrapped into several rows or columns. All sizes are pixels, scaled from logical values by k, and
 * children receive their size through Bounds and their position, relative to the panel, through
 * SetPixelX and SetPixelY.
 */
using C1.Util.DX;

namespace C1.Xaml.DxToolkit
{
    internal class DxFlowPanel : DxBasePanel
    {
        /// <summary>
        /// Chooses both the axis and the order of placement: TopDown and BottomUp stack children
        /// vertically, and every other value flows them horizontally.
        /// </summary>
        private DxFlowDirection _flowDirection;

        public DxFlowPanel() : base()
        {
        }

        #region Public API

        public DxFlowDirection FlowDirection
        {
            get { return _flowDirection; }
            set
            {
                // Only a real change marks the layout dirty, so assigning the same value again
                // does not trigger another layout pass.
                if (_flowDirection != value)
                {
                    _flowDirection = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// When set, every laid-out child is widened to the width of the widest child before
        /// positioning; SetFlags returns true only when the bit actually changes.
        /// </summary>
        public bool UniformItemWidth
        {
            get { return GetFlags(FLAG_UniformItemWidth); }
            set
            {
                if (SetFlags(FLAG_UniformItemWidth, value))
                {
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Same as UniformItemWidth but for heights, using the tallest child.
        /// </summary>
        public bool UniformItemHeight
        {
            get { return GetFlags(FLAG_UniformItemHeight); }
            set
            {
                if (SetFlags(FLAG_UniformItemHeight, value))
                {
                    SetDirty();
                }
            }
        }

        #endregion

        /// <summary>
        /// Computes the panel's size and places its children. A positive width or height on entry
        /// is a fixed size the children must flow within; zero asks the panel to measure that
        /// dimension from content and return it, padding included. Example in a LeftToRight flow:
        /// width 0, padding 4 and 4, items 30 and 20 wide with lineGap 10 returns width 8 + 60 =
        /// 68.
        /// </summary>
        internal override void Layout(ref float width, ref float height, float k)
        {
            // A clean, non-empty, non-auto-sized panel asked for its current size, or for 0,
            // returns that size without touching its children.
            if (CheckLayout(ref width, ref height, k))
            {
                return;
            }

            // autoWidth and autoHeight are true when the caller passes a positive size, meaning
            // the children must fit into it; when false, the dimension starts at the padding and
            // the content extent is added at the end.
            bool autoWidth = width > 0;
            bool autoHeight = height > 0;
            bool isRtl = RightToLeft;
            // p1 and p2 are the offsets where content starts horizontally and vertically; p3 and
            // p4 complete the horizontal and vertical padding totals.
            Padding.Read(out float p1, out float p2, out float p3, out float p4, k, isRtl);
            float paddingH = p1 + p3, paddingV = p2 + p4;

            float actualWidth = 0;
            float actualHeight = 0;
            bool isOut = false;
            if (!autoWidth)
            {
                width = paddingH;
            }
            else
            {
                actualWidth = width - paddingH;
                // Less than half a pixel of inner space counts as no room at all; the same 0.5
                // threshold is applied to children below.
                isOut |= actualWidth < 0.5;
            }

            if (!autoHeight)
            {
                height = paddingV;
            }
            else
            {
                actualHeight = height - paddingV;
                isOut |= actualHeight < 0.5;
            }

            var list = Elements.InnerList;
            int maxIndex = list.Count - 1;
            // itemGap, the vertical spacing, separates items stacked in a column and the rows of a
            // wrapped row flow; lineGap, the horizontal spacing, separates items in a row and the
            // columns of a wrapped column flow.
            float itemWidth, itemHeight, itemGap = VerticalSpacing * k, lineGap = HorizontalSpacing * k;
            float maxItemWidth = 0, maxItemHeight = 0;
            bool uniformWidth, uniformHeight;

            // With no room, every child, visible or not, gets empty bounds, and any measured
            // dimension returns holding only the padding.
            if (isOut)
            {
                for (int index = 0; index <= maxIndex; index++)
                {
                    list[index].SetBoundsEmpty();
                }
                return;
            }

            itemWidth = 0;
            itemHeight = 0;
            // Measuring pass: fixed target sizes are scaled by k, and auto dimensions are passed
            // as 0 so the child measures them itself. Invisible children are skipped and keep
            // whatever bounds they already had.
            for (int index = 0; index <= maxIndex; index++)
            {
                DxElement e = list[index];
                if (e.Visible)
                {
                    // isOut is reset for each child so that one collapsed child does not hide the
                    // rest.
                    isOut = false;
                    if (!e.AutoWidth)
                    {
                        itemWidth = e.TargetWidth * k;
                        isOut |= itemWidth < 0.5;
                    }
                    else
                    {
                        itemWidth = 0;
                    }
                    if (!e.AutoHeight)
                    {
                        itemHeight = e.TargetHeight * k;
                        isOut |= itemHeight < 0.5;
                    }
                    else
                    {
                        itemHeight = 0;
                    }
                    if (!isOut)
                    {
                        // Marks the child auto-sized when either dimension comes from content; a
                        // fixed dimension that reaches here is at least 0.5, so a zero always
                        // means auto. Auto-sized children never take the CheckLayout shortcut, and
                        // SetDirty climbs past them to this panel.
                        e.AutoSized = itemWidth == 0 || itemHeight == 0;
                        e.Layout(ref itemWidth, ref itemHeight, k);
                        isOut = itemWidth < 0.5 || itemHeight < 0.5;
                    }
                    if (isOut)
                    {
                        e.SetBoundsEmpty();
                        continue;
                    }
                    // The size is stored at the origin; positions are applied later through
                    // SetPixelX and SetPixelY.
                    e.Bounds = new RectF(itemWidth, itemHeight);
                    if (maxItemWidth < itemWidth)
                        maxItemWidth = itemWidth;
                    if (maxItemHeight < itemHeight)
                        maxItemHeight = itemHeight;
                }
            }
            // No child produced a non-empty size, so nothing is positioned and any measured
            // dimension keeps only the padding.
            if (maxItemWidth == 0)
            {
                return;
            }
            uniformWidth = GetFlags(FLAG_UniformItemWidth);
            uniformHeight = GetFlags(FLAG_UniformItemHeight);
            // Uniform pass: the uniform dimension becomes the maximum found above, while the other
            // one is re-measured if auto or kept at its current pixel size. Example: children 40
            // and 60 wide with UniformItemWidth set, so the first is laid out again with width 60.
            if (uniformWidth || uniformHeight)
            {
                for (int index = 0; index <= maxIndex; index++)
                {
                    DxElement e = list[index];
                    if (e.EmptyBounds)
                    {
                        continue;
                    }
                    if (uniformWidth)
                    {
                        itemWidth = maxItemWidth;
                    }
                    else if (e.AutoWidth)
                    {
                        itemWidth = 0;
                    }
                    else
                    {
                        itemWidth = e.PixelWidth;
                    }
                    if (uniformHeight)
                    {
                        itemHeight = maxItemHeight;
                    }
                    else if (e.AutoHeight)
                    {
                        itemHeight = 0;
                    }
                    else
                    {
                        itemHeight = e.PixelHeight;
                    }
                    // Only children whose uniform dimension actually differs are laid out again,
                    // so the widest or tallest child keeps its first layout.
                    if ((uniformWidth && itemWidth != e.PixelWidth) || (uniformHeight && itemHeight != e.PixelHeight))
                    {
                        e.Layout(ref itemWidth, ref itemHeight, k);
                        e.Bounds = new RectF(itemWidth, itemHeight);
                    }
                }
            }

            // Positioning starts at the padding offsets; every branch below leaves actualWidth and
            // actualHeight as the content extent without padding.
            float x = p1, y = p2;
            bool isTopDown = _flowDirection == DxFlowDirection.TopDown;
            // Vertical flows: a measured height puts all children in one column, and a fixed
            // height wraps them into columns that break at the available height.
            if (isTopDown || _flowDirection == DxFlowDirection.BottomUp)
            {
                if (!autoHeight)
                {
                    // Single column: TopDown walks the list forward and BottomUp walks it backward
                    // from the top, so the first child ends up at the bottom for BottomUp.
                    // actualWidth ends as the larger of the available inner width and the widest
                    // child.
                    for (int index = 0; index <= maxIndex; index++)
                    {
                        DxElement e = list[isTopDown ? index : maxIndex - index];
                        if (e.EmptyBounds)
                        {
                            continue;
                        }
                        e.SetPixelX(x);
                        e.SetPixelY(y);
                        y += e.PixelHeight + itemGap;
                        itemWidth = e.PixelWidth;
                        if (actualWidth < itemWidth)
                        {
                            actualWidth = itemWidth;
                        }
                    }
                    // Right-to-left right-aligns each child within the column width just found,
                    // which is why the first loop must finish first.
                    if (isRtl)
                    {
                        for (int index = 0; index <= maxIndex; index++)
                        {
                            DxElement e = list[index];
                            if (e.EmptyBounds)
                            {
                                continue;
                            }
                            e.SetPixelX(x + actualWidth - e.PixelWidth);
                        }
                    }
                    // Removes the gap added after the last child. Example: heights 20 and 30, gap
                    // 5, p2 4: y goes 4, 29, 64, so the result is 64 - 4 - 5 = 55.
                    actualHeight = y - p2 - itemGap;
                }
                else if (!isRtl)
                {
                    // Wrapping columns built left to right. nextX tracks the right edge of the
                    // widest child in the current column, and actualHeight becomes the bottom
                    // limit as a y coordinate.
                    float nextX = p1;
                    actualHeight += p2;
                    if (isTopDown)
                    {
                        for (int index = 0; index <= maxIndex; index++)
                        {
                            DxElement e = list[index];
                            if (e.EmptyBounds)
                            {
                                continue;
                            }
                            itemWidth = e.PixelWidth;
                            itemHeight = e.PixelHeight;
                            // A child that would cross the bottom starts a new column one lineGap
                            // right of the widest child so far, unless the column is still empty;
                            // an oversized child in an empty column is placed anyway and
                            // overflows.
                            if (y + itemHeight > actualHeight && y > p2)
                            {
                                y = p2;
                                nextX += lineGap;
                                x = nextX;
                                nextX += itemWidth;
                            }
                            else if (nextX < x + itemWidth)
                            {
                                nextX = x + itemWidth;
                            }
                            e.SetPixelX(x);
                            e.SetPixelY(y);
                            y += itemHeight + itemGap;
                        }
                    }
                    else
                    {
                        // BottomUp fills each column from the bottom limit upward with the first
                        // child lowest; y holds the bottom edge of the next child.
                        y = actualHeight;
                        for (int index = 0; index <= maxIndex; index++)
                        {
                            DxElement e = list[index];
                            if (e.EmptyBounds)
                            {
                                continue;
                            }
                            itemWidth = e.PixelWidth;
                            itemHeight = e.PixelHeight;
                            // The y < actualHeight test keeps an empty column from wrapping, as y
                            // > p2 does in the top-down loop.
                            if (y - itemHeight < p2 && y < actualHeight)
                            {
                                y = actualHeight;
                                nextX += lineGap;
                                x = nextX;
                                nextX += itemWidth;
                            }
                            else if (nextX < x + itemWidth)
                            {
                                nextX = x + itemWidth;
                            }
                            e.SetPixelX(x);
                            y -= itemHeight;
                            e.SetPixelY(y);
                            y -= itemGap;
                        }
                    }
                    // Content width runs from the start offset to the right edge of the last
                    // column.
                    actualWidth = nextX - p1;
                }
                else
                {
                    // Right-to-left wrapping columns are built leftward from a zero origin: x is
                    // the right edge of the current column and nextX its left edge, both zero or
                    // negative, and each child's left is x minus its width.
                    x = 0;
                    float nextX = 0;
                    actualHeight += p2;
                    if (isTopDown)
                    {
                        for (int index = 0; index <= maxIndex; index++)
                        {
                            DxElement e = list[index];
                            if (e.EmptyBounds)
                            {
                                continue;
                            }
                            itemWidth = e.PixelWidth;
                            itemHeight = e.PixelHeight;
                            if (y + itemHeight > actualHeight && y > p2)
                            {
                                y = p2;
                                nextX -= lineGap;
                                x = nextX;
                                nextX -= itemWidth;
                            }
                            else if (nextX > x - itemWidth)
                            {
                                nextX = x - itemWidth;
                            }
                            e.SetPixelX(x - itemWidth);
                            e.SetPixelY(y);
                            y += itemHeight + itemGap;
                        }
                    }
                    else
                    {
                        y = actualHeight;
                        for (int index = 0; index <= maxIndex; index++)
                        {
                            DxElement e = list[index];
                            if (e.EmptyBounds)
                            {
                                continue;
                            }
                            itemWidth = e.PixelWidth;
                            itemHeight = e.PixelHeight;
                            if (y - itemHeight < p2 && y < actualHeight)
                            {
                                y = actualHeight;
                                nextX -= lineGap;
                                x = nextX;
                                nextX -= itemWidth;
                            }
                            else if (nextX > x - itemWidth)
                            {
                                nextX = x - itemWidth;
                            }
                            e.SetPixelX(x - itemWidth);
                            y -= itemHeight;
                            e.SetPixelY(y);
                            y -= itemGap;
                        }
                    }
                    // Shifts every child so the leftmost column starts at p1. Example: columns 30
                    // and 20 wide with lineGap 10 end with nextX at -60, so actualWidth is 60; the
                    // first column moves to p1+30..p1+60 and the second to p1..p1+20.
                    actualWidth = -nextX;
                    nextX = p1 + actualWidth;
                    for (int index = 0; index <= maxIndex; index++)
                    {
                        DxElement e = list[index];
                        if (e.EmptyBounds)
                        {
                            continue;
                        }
                        e.SetPixelX(e.PixelLeft + nextX);
                    }
                }
            }
            else
            {
                // Horizontal flows: isTopDown now means walking the list forward. It is true for
                // LeftToRight and flipped when the panel is right-to-left.
                isTopDown = _flowDirection == DxFlowDirection.LeftToRight;
                if (isRtl)
                {
                    isTopDown = !isTopDown;
                }
                // Single row with a measured width. Walking backward from the left puts the first
                // child rightmost, which matches the reverse wrapping loop below. actualHeight
                // ends as the larger of the available inner height and the tallest child.
                if (!autoWidth)
                {
                    for (int index = 0; index <= maxIndex; index++)
                    {
                        DxElement e = list[isTopDown ? index : maxIndex - index];
                        if (e.EmptyBounds)
                        {
                            continue;
                        }
                        e.SetPixelX(x);
                        e.SetPixelY(y);
                        x += e.PixelWidth + lineGap;
                        itemHeight = e.PixelHeight;
                        if (actualHeight < itemHeight)
                        {
                            actualHeight = itemHeight;
                        }
                    }
                    actualWidth = x - p1 - lineGap;
                }
                else
                {
                    // Wrapping rows mirror the column case: nextY tracks the bottom of the tallest
                    // child in the current row, and actualWidth becomes the right limit as an x
                    // coordinate.
                    float nextY = p2;
                    actualWidth += p1;
                    if (isTopDown)
                    {
                        for (int index = 0; index <= maxIndex; index++)
                        {
                            DxElement e = list[index];
                            if (e.EmptyBounds)
                            {
                                continue;
                            }
                            itemWidth = e.PixelWidth;
                            itemHeight = e.PixelHeight;
                            if (x + itemWidth > actualWidth && x > p1)
                            {
                                x = p1;
                                nextY += itemGap;
                                y = nextY;
                                nextY += itemHeight;
                            }
                            else if (nextY < y + itemHeight)
                            {
                                nextY = y + itemHeight;
                            }
                            e.SetPixelX(x);
                            e.SetPixelY(y);
                            x += itemWidth + lineGap;
                        }
                    }
                    else
                    {
                        // Reverse rows fill from the right limit leftward with the first child
                        // rightmost, and wrap to a new row one itemGap below.
                        x = actualWidth;
                        for (int index = 0; index <= maxIndex; index++)
                        {
                            DxElement e = list[index];
                            if (e.EmptyBounds)
                            {
                                continue;
                            }
                            itemWidth = e.PixelWidth;
                            itemHeight = e.PixelHeight;
                            if (x - itemWidth < p1 && x < actualWidth)
                            {
                                x = actualWidth;
                                nextY += itemGap;
                                y = nextY;
                                nextY += itemHeight;
                            }
                            else if (nextY < y + itemHeight)
                            {
                                nextY = y + itemHeight;
                            }
                            e.SetPixelY(y);
                            x -= itemWidth;
                            e.SetPixelX(x);
                            x -= lineGap;
                        }
                    }
                    // Content height runs from the top offset to the bottom of the last row.
                    actualHeight = nextY - p2;
                }
            }
            // Only measured dimensions grow by the content extent; fixed ones are returned as they
            // came in.
            if (!autoWidth)
            {
                width += actualWidth;
            }
            if (!autoHeight)
            {
                height += actualHeight;
            }
        }
    }
}
