/*
 * Lays out child elements in one row or column. Orientation, inverse flow and justify-to-spread
 * are kept as bit flags in the base class, and the two alignments are kept in fields. Each
 * property setter calls SetDirty only when its value actually changes. Layout runs in stages: it
 * measures each visible child, retries with the full cross size if nothing fit, computes spacing,
 * and stretches or shrinks children when the stacking axis is Spread. It then evens out cross
 * sizes and finally positions the children. A width or height that arrives as zero or less is
 * treated as undefined and is returned as content size plus padding.
 */
using System;
using System.Collections.Generic;
using C1.Util.DX;

namespace C1.Win.DxToolkit
{
    internal class DxStackPanel : DxBasePanel
    {
        /// <summary>
        /// Horizontal and vertical alignment, read directly by Layout; unlike orientation and flow
        /// they are plain fields, not flags.
        /// </summary>
        private DxAlignment _alignH, _alignV;

        public DxStackPanel()
            : base()
        {
        }

        public DxOrientation Orientation
        {
            get
            {
                // Bit 64 of the base flags selects vertical stacking; Layout tests the same bit
                // directly to pick its branch.
                return GetFlags(64u) ? DxOrientation.Vertical : DxOrientation.Horizontal;
            }
            set
            {
                if (SetFlags(64u, value == DxOrientation.Vertical))
                    SetDirty();
            }
        }

        public bool InverseFlow
        {
            get
            {
                // Bit 128 reverses the order in which children are placed; Layout reads the same
                // bit.
                return GetFlags(128u);
            }
            set
            {
                if (SetFlags(128u, value))
                    SetDirty();
            }
        }

        public bool JustifyToSpread
        {
            get
            {
                return GetFlags(FLAG_JustifyToSpread);
            }
            set
            {
                if (SetFlags(FLAG_JustifyToSpread, value))
                {
                    // Justify-to-spread only affects layout when the alignment along the stacking
                    // axis is Spread, so the change is marked dirty only then, for example
                    // vertical orientation with VerticalAlignment set to Spread.
                    if (GetFlags(64u) ? (_alignV == DxAlignment.Spread) : (_alignH == DxAlignment.Spread))
                        SetDirty();
                }
            }
        }

        public DxAlignment HorizontalAlignment
        {
            get
            {
                return _alignH;
            }
            set
            {
                // Assigning the same alignment again leaves the layout clean.
                if (_alignH != value)
                {
                    _alignH = value;
                    SetDirty();
                }
            }
        }

        public DxAlignment VerticalAlignment
        {
            get
            {
                return _alignV;
            }
            set
            {
                if (_alignV != value)
                {
                    _alignV = value;
                    SetDirty();
                }
            }
        }

        #region Custom Layout
        /// <summary>
        /// width and height are in/out: a value above zero is a fixed size to fill, otherwise the
        /// content size plus padding is written back. k scales every target size, minimum size and
        /// spacing. Children first receive Bounds sized by this pass, then positions through
        /// SetPixelX and SetPixelY.
        /// </summary>
        internal override void Layout(ref float width, ref float height, float k)
        {
            // When CheckLayout returns true, nothing below runs.
            if (CheckLayout(ref width, ref height, k))
                return;
            bool widthDefined = width > 0f, heightDefined = height > 0f;
            bool rtl = RightToLeft;
            float padL, padT, padR, padB;
            Padding.Read(out padL, out padT, out padR, out padB, k, rtl);
            float paddingX = padL + padR, paddingY = padT + padB;
            // An undefined dimension starts at the padding sum and grows by content size later, so
            // a panel with no fitting children reports just its padding.
            if (!widthDefined)
                width = paddingX; // undefined...
            if (!heightDefined)
                height = paddingY; // ...0x0
            IList<DxElement> elementList = this.Elements.InnerList;
            int last = elementList.Count - 1;
            int vis = 0;
            float maxWidth = 0f, maxHeight = 0f, w = 0, h = 0;
            // Horizontal alignment is adjusted for right-to-left before use; vertical alignment is
            // used unchanged in both branches.
            DxAlignment alignH = DxTool.AdjustRtl(_alignH, rtl);
            bool inverseFlow = GetFlags(128u);
            bool jts = GetFlags(FLAG_JustifyToSpread);
            DxElement elem;
            int index;

            if (GetFlags(64u))
            {
                //Vertical...
                bool autoWidth = false;
                // Justify-to-spread applies only when the height is fixed and vertical alignment
                // is Spread; otherwise it is switched off for the rest of this pass.
                jts &= heightDefined && _alignV == DxAlignment.Spread;
                // With a fixed width and horizontal Spread, every child is offered the full inner
                // width up front, so w keeps that value through the loop and only MinWidth is
                // checked against it.
                if (widthDefined && alignH == DxAlignment.Spread)
                {
                    //Need to know total W before size of any
                    maxWidth = width - paddingX;
                    w = maxWidth;
                    autoWidth = true;
                }
                // measure...
                for (index = 0; index <= last; index++)
                {
                    elem = elementList[index];
                    if (!elem.Visible)
                        continue;
                    bool failed = false;
                    // W
                    if (autoWidth)
                    {
                        // A child whose scaled minimum width is larger than the inner width is
                        // dropped.
                        failed = w < DxTool.FixTo1(elem.MinWidth * k);
                    }
                    else
                    {
                        // Zero asks the child's own Layout to choose that dimension; an explicit
                        // size under half a pixel counts as a failure.
                        if (elem.AutoWidth)
                            w = 0;
                        else
                        {
                            w = elem.TargetWidth * k;
                            failed = w < 0.5f;
                        }
                    }
                    // H
                    if (elem.AutoHeight)
                    {
                        h = 0;
                    }
                    else
                    {
                        h = elem.TargetHeight * k;
                        failed |= h < 0.5f;
                    }
                    // Layout
                    if (!failed)
                    {
                        // AutoSized records whether either axis was left for the child to choose.
                        elem.AutoSized = w == 0 || h == 0;
                        elem.Layout(ref w, ref h, k);
                        // The child's Layout may change w and h; a result under half a pixel in
                        // either direction drops the child.
                        failed = w < 0.5f || h < 0.5f;
                    }
                    if (failed)
                    {
                        // Failed children get empty bounds, which every later pass detects through
                        // EmptyBounds and skips.
                        elem.SetBoundsEmpty();
                        continue;
                    }
                    elem.Bounds = new RectF(w, h);
                    // Under autoWidth, maxWidth already holds the inner width and must not be
                    // replaced by a child's width.
                    if (!autoWidth && w > maxWidth)
                        maxWidth = w;
                    // maxHeight sums the heights along the stacking axis, while maxWidth tracks
                    // the widest child.
                    maxHeight += h;
                    vis++;
                }
                // task analyze...
                if (vis == 0)
                {
                    // When nothing fit, a second try is made only for a fixed height under plain
                    // Spread without justification, offering each child the whole inner height; in
                    // every other case the panel keeps its padding-only size.
                    if (jts || !heightDefined || _alignV != DxAlignment.Spread)
                        return;
                    for (index = 0; index <= last; index++)
                    {
                        elem = elementList[index];
                        if (!elem.Visible)
                            continue;
                        bool failed = false;
                        // W
                        if (autoWidth)
                        {
                            failed |= w < DxTool.FixTo1(elem.MinWidth * k);
                        }
                        else
                        {
                            if (elem.AutoWidth)
                                w = 0;
                            else
                            {
                                w = elem.TargetWidth * k;
                                failed |= w < 0.5f;
                            }
                        }
                        // H
                        h = height - paddingY;
                        // Each child fails unless the full inner height is larger than its scaled
                        // MinHeight.
                        failed |= h <= DxTool.FixTo1(elem.MinHeight * k);
                        // Layout
                        if (!failed)
                        {
                            elem.AutoSized = w == 0;
                            elem.Layout(ref w, ref h, k);
                            failed = w < 0.5f || h < 0.5f;
                        }
                        if (failed)
                        {
                            // Unlike the first pass, a failure here does not set empty bounds and
                            // only clears AutoSized.
                            elem.AutoSized = false;
                            continue;
                        }
                        elem.Bounds = new RectF(w, h);
                        if (!autoWidth && w > maxWidth)
                            maxWidth = w;
                        maxHeight += h;
                        vis++;
                    }
                    if (vis == 0)
                        return; // empty content!!!
                }
                // allow spread...
                float spacing = 0f, totalSpacing;
                // With justify-to-spread, the spacing is whatever height remains after the
                // children, shared between gaps during arrange; otherwise it is the fixed spacing.
                // Example: VerticalSpacing 4, k 1.5 and three children give spacing 6 and a total
                // of 12.
                if (jts)
                    totalSpacing = height - paddingY - maxHeight;
                else
                {
                    spacing = VerticalSpacing * k; // O
                    totalSpacing = spacing * (vis - 1);
                }
                // An undefined height grows to content plus spacing; a fixed height under plain
                // Spread instead resizes the children to fill it.
                if (!heightDefined)
                    height += maxHeight + totalSpacing;
                else if (_alignV == DxAlignment.Spread && !jts)
                {
                    float delta = height - paddingY - totalSpacing;
                    // If the gaps alone use up the inner height, every child is emptied and layout
                    // stops.
                    if (delta <= 0)
                    {
                        // Total size to zero...
                        for (index = 0; index <= last; index++)
                        {
                            elem = elementList[index];
                            if (!elem.EmptyBounds)
                                elem.SetBoundsEmpty();
                        }
                        return;
                    }
                    delta -= maxHeight;
                    // Differences under 0.7 pixels are left as they are, so rounding noise does
                    // not trigger another layout.
                    if (Math.Abs(delta) >= 0.7f)
                    {
                        // Try re-span...
                        if (!autoWidth)
                            maxWidth = 0;
                        // Children are rescaled from last to first. Each gets its share of the
                        // remaining delta in proportion to its part of the remaining height, so
                        // the shares always add up to the whole delta. Example: heights 20, 30 and
                        // 50 with 50 extra pixels give the last child 25, the middle 15 and the
                        // first 10, filling 150 exactly.
                        for (index = last; index >= 0; index--)
                        {
                            elem = elementList[index];
                            if (elem.EmptyBounds)
                                continue;
                            if (!autoWidth)
                                w = elem.AutoWidth ? 0 : elem.PixelWidth;
                            h = elem.PixelHeight;
                            // A zero-height child takes no share, and the division is not
                            // evaluated for it.
                            float change = h != 0 ? h * delta / maxHeight : 0;
                            maxHeight -= h;
                            delta -= change;
                            h += change;
                            if (h < DxTool.FixTo1(elem.MinHeight * k))
                            {
                                // A child shrunk below its scaled MinHeight is marked with X = -1;
                                // the arrange loop then empties it instead of placing it.
                                elem.SetPixelX(-1f); // hide
                                continue;
                            }
                            elem.Layout(ref w, ref h, k);
                            elem.Bounds = new RectF(w, h);
                            if (!autoWidth && w > maxWidth)
                                maxWidth = w;
                        }
                        // When maxWidth was reset above, zero here means no child was laid out
                        // again.
                        if (maxWidth == 0)
                            return; // empty content!!!
                    }
                }
                //X
                if (!autoWidth)
                {
                    if (!widthDefined) width += maxWidth;
                    // Under horizontal Spread with an undefined width, narrower children are laid
                    // out again at the widest child's width so the column is even.
                    if (alignH == DxAlignment.Spread)
                    {
                        // X fix...
                        for (index = 0; index <= last; index++)
                        {
                            elem = elementList[index];
                            if (elem.EmptyBounds)
                                continue;
                            // PixelLeft == 0 excludes children marked -1 for hiding during
                            // re-span.
                            if (elem.PixelLeft == 0 && elem.PixelWidth != maxWidth)
                            {
                                w = maxWidth;
                                h = elem.PixelHeight;
                                elem.Layout(ref w, ref h, k);
                                elem.Bounds = new RectF(w, h);
                            }
                        }
                    }
                }
                // arrange...
                h = padT;
                // Center and Far move the start down by half or all of the unused height; Near and
                // Spread start right at the top padding.
                if (heightDefined)
                {
                    if (_alignV == DxAlignment.Center)
                        h += (height - paddingY - maxHeight - totalSpacing) / 2f;
                    else if (_alignV == DxAlignment.Far)
                        h += height - paddingY - maxHeight - totalSpacing;
                }
                for (index = 0; index <= last; index++)
                {
                    // InverseFlow walks the children from last to first; in the vertical branch
                    // right-to-left does not change the order.
                    elem = elementList[inverseFlow ? last - index : index];
                    if (elem.EmptyBounds)
                        continue;
                    // Children marked -1 by the re-span pass are emptied here instead of being
                    // placed.
                    if (elem.PixelLeft < 0)
                    {
                        elem.SetBoundsEmpty(); // hidden
                    }
                    else
                    {
                        elem.SetPixelY(h);
                        h += elem.PixelHeight;
                        // Near and Spread both pin the child to the left padding; Center and Far
                        // use the possibly RTL-adjusted alignment.
                        switch (alignH)
                        {
                            case DxAlignment.Near:
                            case DxAlignment.Spread:
                                elem.SetPixelX(padL);
                                break;
                            case DxAlignment.Center:
                                elem.SetPixelX((width - paddingX - elem.PixelWidth) / 2f + padL);
                                break;
                            case DxAlignment.Far:
                                elem.SetPixelX(width - padR - elem.PixelWidth);
                                break;
                        }
                    }
                    // Justified gaps are recomputed from what is left, so rounding cannot pile up.
                    // Example: 30 spare pixels over four children give gaps of 10, 10 and 10, and
                    // none after the last.
                    if (jts)
                    {
                        vis--;
                        spacing = vis > 0 ? totalSpacing / vis : 0f;
                        totalSpacing = totalSpacing - spacing;
                    }
                    h += spacing;
                }
                return; // END
            }

            //Horizontal...
            bool autoHeight = false;
            // The horizontal branch mirrors the vertical one with the axes swapped: width is the
            // stacking axis and height the cross axis.
            jts &= widthDefined && alignH == DxAlignment.Spread;
            // With a fixed height and vertical Spread, every child is offered the full inner
            // height and only MinHeight is checked.
            if (heightDefined && _alignV == DxAlignment.Spread)
            {
                //Need to know total H before size of any
                maxHeight = height - paddingY;
                h = maxHeight;
                autoHeight = true;
            }
            // measure...
            for (index = 0; index <= last; index++)
            {
                elem = elementList[index];
                if (!elem.Visible)
                    continue;
                bool failed = false;
                // H
                if (autoHeight)
                {
                    failed = h < DxTool.FixTo1(elem.MinHeight * k);
                }
                else
                {
                    if (elem.AutoHeight)
                        h = 0;
                    else
                    {
                        h = elem.TargetHeight * k;
                        failed = h < 0.5f;
                    }
                }
                // W
                if (elem.AutoWidth)
                {
                    w = 0;
                }
                else
                {
                    w = elem.TargetWidth * k;
                    failed |= w < 0.5f;
                }
                // Layout
                if (!failed)
                {
                    elem.AutoSized = w == 0 || h == 0;
                    elem.Layout(ref w, ref h, k);
                    failed = w < 0.5f || h < 0.5f;
                }
                if (failed)
                {
                    elem.SetBoundsEmpty();
                    continue;
                }
                elem.Bounds = new RectF(w, h);
                // Under autoHeight, maxHeight already holds the inner height and is kept.
                if (!autoHeight && h > maxHeight)
                    maxHeight = h;
                maxWidth += w;
                vis++;
            }
            // task analyze...
            if (vis == 0)
            {
                // The retry, offering each child the full inner width, runs only for a fixed width
                // under plain horizontal Spread.
                if (jts || !widthDefined || alignH != DxAlignment.Spread)
                    return;
                for (index = 0; index <= last; index++)
                {
                    elem = elementList[index];
                    if (!elem.Visible)
                        continue;
                    bool failed = false;
                    // H
                    if (autoHeight)
                    {
                        failed |= h < DxTool.FixTo1(elem.MinHeight * k);
                    }
                    else
                    {
                        if (elem.AutoHeight)
                            h = 0;
                        else
                        {
                            h = elem.TargetHeight * k;
                            failed |= h <= 0;
                        }
                    }
                    // W
                    w = width - paddingX;
                    failed |= w <= DxTool.FixTo1(elem.MinWidth * k);
                    // Layout
                    if (!failed)
                    {
                        elem.AutoSized = h == 0;
                        elem.Layout(ref w, ref h, k);
                        failed = w < 0.5f || h < 0.5f;
                    }
                    if (failed)
                    {
                        elem.AutoSized = false;
                        continue;
                    }
                    elem.Bounds = new RectF(w, h);
                    if (!autoHeight && h > maxHeight)
                        maxHeight = h;
                    maxWidth += w;
                    vis++;
                }
                if (vis == 0)
                    return; // empty content!!!
            }
            // allow spread...
            float spacing2 = 0f, totalSpacing2;
            // Example: HorizontalSpacing 5, k 2 and four children give spacing 10 and a total of
            // 30.
            if (jts)
                totalSpacing2 = width - paddingX - maxWidth;
            else
            {
                spacing2 = HorizontalSpacing * k; // O
                totalSpacing2 = spacing2 * (vis - 1);
            }
            if (!widthDefined)
                width += maxWidth + totalSpacing2;
            else if (alignH == DxAlignment.Spread && !jts)
            {
                float delta = width - paddingX - totalSpacing2;
                // If the gaps alone use up the inner width, every child is emptied and layout
                // stops.
                if (delta <= 0)
                {
                    // Total size to zero...
                    for (index = 0; index <= last; index++)
                    {
                        elem = elementList[index];
                        if (!elem.EmptyBounds)
                            elem.SetBoundsEmpty();
                    }
                    return;
                }
                delta -= maxWidth;
                if (Math.Abs(delta) >= 0.7f)
                {
                    // Try re-span...
                    if (!autoHeight)
                        maxHeight = 0;
                    // Widths are rescaled from the last child back to the first in proportion to
                    // each width, as in the vertical branch; heights are kept, or reset to zero
                    // for auto-height children.
                    for (index = last; index >= 0; index--)
                    {
                        elem = elementList[index];
                        if (elem.EmptyBounds)
                            continue;
                        if (!autoHeight)
                            h = elem.AutoHeight ? 0 : elem.PixelHeight;
                        w = elem.PixelWidth;
                        float change = w != 0 ? w * delta / maxWidth : 0;
                        maxWidth -= w;
                        delta -= change;
                        w += change;
                        // A child squeezed below its scaled MinWidth is marked -1 and is emptied
                        // during arrange.
                        if (w < DxTool.FixTo1(elem.MinWidth * k))
                        {
                            elem.SetPixelX(-1f); // hide
                            continue;
                        }
                        elem.Layout(ref w, ref h, k);
                        elem.Bounds = new RectF(w, h);
                        if (!autoHeight && h > maxHeight)
                            maxHeight = h;
                    }
                    if (maxHeight == 0)
                        return; // empty content!!!
                }
            }
            //Y
            if (!autoHeight)
            {
                if (!heightDefined) height += maxHeight;
                if (_alignV == DxAlignment.Spread)
                {
                    // Y fix...
                    for (index = 0; index <= last; index++)
                    {
                        elem = elementList[index];
                        if (elem.EmptyBounds)
                            continue;
                        // Under vertical Spread with an undefined height, shorter children are
                        // laid out again at the tallest height; PixelLeft == 0 again excludes
                        // children marked -1.
                        if (elem.PixelLeft == 0 && elem.PixelHeight != maxHeight)
                        {
                            h = maxHeight;
                            w = elem.PixelWidth;
                            elem.Layout(ref w, ref h, k);
                            elem.Bounds = new RectF(w, h);
                        }
                    }
                }
            }
            // arrange...
            w = padL;
            if (widthDefined)
            {
                // Center and Far move the start right by half or all of the unused width, using
                // the RTL-adjusted alignment.
                if (alignH == DxAlignment.Center)
                    w += (width - paddingX - maxWidth - totalSpacing2) / 2f;
                else if (alignH == DxAlignment.Far)
                    w += width - paddingX - maxWidth - totalSpacing2;
            }
            for (index = 0; index <= last; index++)
            {
                // Right-to-left reverses the placement order and InverseFlow reverses it again, so
                // with both set the children run first to last.
                elem = elementList[(inverseFlow != rtl) ? last - index : index];
                if (elem.EmptyBounds)
                    continue;
                if (elem.PixelLeft < 0)
                {
                    elem.SetBoundsEmpty(); // hidden
                }
                else
                {
                    elem.SetPixelX(w);
                    w += elem.PixelWidth;
                    // Cross-axis placement uses the vertical alignment as stored, with no RTL
                    // adjustment.
                    switch (_alignV)
                    {
                        case DxAlignment.Near:
                        case DxAlignment.Spread:
                            elem.SetPixelY(padT);
                            break;
                        case DxAlignment.Center:
                            elem.SetPixelY((height - paddingY - elem.PixelHeight) / 2f + padT);
                            break;
                        case DxAlignment.Far:
                            elem.SetPixelY(height - padB - elem.PixelHeight);
                            break;
                    }
                }
                if (jts)
                {
                    // The gap after each child is the remaining spare width divided by the
                    // children still to come, ending at zero after the last.
                    vis--;
                    spacing2 = vis > 0 ? totalSpacing2 / vis : 0f;
                    totalSpacing2 = totalSpacing2 - spacing2;
                }
                w += spacing2;
            } // END
        }
        #endregion
    }
}
