/*
 * Stacks the visible child elements one after another along a vertical or horizontal main axis,
 * with optional spacing between them, and aligns them on the cross axis. Orientation, flow
 * reversal and justify-to-spread are stored as bits in the base panel's flags. The alignment
 * setters call SetDirty when the stored value changes, and JustifyToSpread does so only when it
 * can affect the current layout. Layout runs in passes. It first measures each child through the
 * child's own Layout, then, when the main size is given and alignment is Spread, rescales children
 * to fill it, optionally stretches them across, and finally assigns pixel positions in flow order.
 */
namespace C1.Xaml.DxToolkit
{
    internal class DxStackPanel : DxBasePanel
    {
        /// <summary>
        /// Single-bit masks in the base flag set (64 is bit 6, 128 is bit 7), so orientation and
        /// inverse flow are stored independently of each other.
        /// </summary>
        private const uint FLAG_Vertical = 64u;
        private const uint FLAG_InverseFlow = 128u;

        public DxStackPanel() { }

        //-----------------------------------------------------------------

        public DxOrientation Orientation
        {
            get
            {
                return GetFlags(FLAG_Vertical)
                  ? DxOrientation.Vertical
                  : DxOrientation.Horizontal;
            }
            set
            {
                // SetDirty runs only when SetFlags reports true, so assigning the current
                // orientation again does not force a relayout.
                if (SetFlags(FLAG_Vertical, value == DxOrientation.Vertical))
                    SetDirty();
            }
        }

        //-----------------------------------------------------------------

        public bool InverseFlow
        {
            get { return GetFlags(FLAG_InverseFlow); }
            set
            {
                if (SetFlags(FLAG_InverseFlow, value))
                    SetDirty();
            }
        }

        public bool JustifyToSpread
        {
            get { return GetFlags(FLAG_JustifyToSpread); }
            set
            {
                // The justify flag changes layout only when the main-axis alignment is Spread
                // (horizontal alignment for a horizontal stack, vertical alignment for a vertical
                // one), so the panel is marked dirty only in that case.
                if (SetFlags(FLAG_JustifyToSpread, value))
                {
                    bool vert = GetFlags(FLAG_Vertical);
                    if ((!vert && _alignH == DxAlignment.Spread) ||
                        (vert && _alignV == DxAlignment.Spread))
                        SetDirty();
                }
            }
        }

        //-----------------------------------------------------------------

        private DxAlignment _alignH;
        /// <summary>
        /// Stored as assigned; Layout passes it through DxTool.AdjustRtl with the panel's
        /// RightToLeft before use, while VerticalAlignment is used directly.
        /// </summary>
        public DxAlignment HorizontalAlignment
        {
            get { return _alignH; }
            set
            {
                if (_alignH != value)
                {
                    _alignH = value;
                    SetDirty();
                }
            }
        }

        private DxAlignment _alignV;
        public DxAlignment VerticalAlignment
        {
            get { return _alignV; }
            set
            {
                if (_alignV != value)
                {
                    _alignV = value;
                    SetDirty();
                }
            }
        }

        //-----------------------------------------------------------------

        internal override void Layout(ref float width, ref float height, float k)
        {
            // CheckLayout can settle the request itself, in which case width and height are left
            // as it set them and no pass runs.
            if (CheckLayout(ref width, ref height, k))
                return;

            // A positive incoming width or height is taken as the available size along that axis;
            // zero or less means the size is computed from the content and returned through the
            // same ref parameter.
            bool autoW = width > 0;
            bool autoH = height > 0;

            bool rtl = this.RightToLeft;

            float paddingL, paddingT, paddingR, paddingB;
            Padding.Read(out paddingL, out paddingT, out paddingR, out paddingB, k, rtl);

            // When a size is not given it starts at the padding total, and the content extent and
            // gaps are added to it later.
            float padW = paddingL + paddingR;
            float padH = paddingT + paddingB;
            if (!autoW)
                width = padW;
            if (!autoH)
                height = padH;

            var items = Elements.InnerList;
            // n is the last child index and n2 counts children that received non-empty bounds; elW
            // and elH accumulate the cross-axis maximum and main-axis sum, while elW2 and elH2
            // carry the size offered to each child and the size its Layout writes back.
            int n = items.Count - 1, n2 = 0;
            float gap = 0;
            float elW = 0, elH = 0, elW2 = 0, elH2 = 0;
            var alignH = DxTool.AdjustRtl(_alignH, rtl);
            bool inverseFlow = GetFlags(FLAG_InverseFlow);
            bool jts = GetFlags(FLAG_JustifyToSpread);

            if (GetFlags(FLAG_Vertical))
            { // vertical orientation
                bool realJustify = false;
                // Justify-to-spread applies only when the height is given and vertical alignment
                // is Spread; in every other case fixed spacing is used between children.
                jts &= autoH && _alignV == DxAlignment.Spread;

                // With a given width and Spread horizontal alignment each child is offered the
                // full inner width, and the cross extent is fixed instead of being taken from the
                // widest child.
                if (autoW && alignH == DxAlignment.Spread)
                { // apply alignment later, at the 3rd pass
                    elW = width - padW;
                    elW2 = elW;
                    realJustify = true;
                }

                // 1st pass: width + height
                for (int i = 0; i <= n; i++)
                {
                    var el = items[i];
                    if (!el.Visible)
                        continue;

                    bool skip = false;

                    // A justified width below the child's minimum, or a fixed target size below
                    // half a pixel, makes the child skip layout and get empty bounds.
                    if (realJustify)
                        skip |= elW2 < DxTool.FixTo1(el.MinWidth * k);
                    else if (el.AutoWidth)
                        elW2 = 0; // pixel-width is unknown yet
                    else
                    {
                        elW2 = el.TargetWidth * k;
                        skip |= elW2 < 0.5f;
                    }

                    if (el.AutoHeight)
                        elH2 = 0;
                    else
                    {
                        elH2 = el.TargetHeight * k;
                        skip |= elH2 < 0.5f;
                    }

                    if (!skip)
                    {
                        // A zero in either offered dimension tells the child to size that
                        // dimension itself; a child that returns less than half a pixel in either
                        // dimension is treated as skipped.
                        el.AutoSized = elW2 == 0 || elH2 == 0;
                        el.Layout(ref elW2, ref elH2, k);
                        skip = elW2 < 0.5f || elH2 < 0.5f;
                    }

                    if (skip)
                        el.SetBoundsEmpty();
                    else
                    {
                        // Only the size is set here; the position is assigned in the third pass.
                        el.Bounds = new C1.Util.DX.RectF(elW2, elH2);
                        if (!realJustify && elW2 > elW)
                            elW = elW2;
                        elH += elH2;
                        n2++;
                    }
                } // for

                // if all elements were hidden, exit for autosize container
                if (n2 == 0)
                {
                    // else proceed with spread alignment (doesn't matter if the children accept empty space then)
                    if (jts || !autoH || _alignV != DxAlignment.Spread)
                        return;

                    // Second attempt when no child fit: each child is offered the whole inner
                    // height, so a child skipped for an automatic or tiny height can still fill a
                    // Spread container.
                    for (int i = 0; i <= n; i++)
                    {
                        var el = items[i];
                        if (!el.Visible)
                            continue;

                        bool skip = false;

                        if (realJustify)
                            skip |= elW2 < DxTool.FixTo1(el.MinWidth * k);
                        else if (el.AutoWidth)
                            elW2 = 0;
                        else
                        {
                            elW2 = el.TargetWidth * k;
                            skip |= elW2 < 0.5f;
                        }

                        elH2 = height - padH;
                        skip |= elH2 <= DxTool.FixTo1(el.MinHeight * k);

                        if (!skip)
                        {
                            el.AutoSized = elW2 == 0;
                            el.Layout(ref elW2, ref elH2, k);
                            skip = elW2 < 0.5f || elH2 < 0.5f;
                        }

                        // The first pass already emptied these bounds, so only the AutoSized flag
                        // is reset here.
                        if (skip)
                            el.AutoSized = false;
                        else
                        {
                            el.Bounds = new C1.Util.DX.RectF(elW2, elH2);
                            if (!realJustify && elW2 > elW)
                                elW = elW2;
                            elH += elH2;
                            n2++;
                        }
                    } // for

                    // if all elements were hidden, exit for autosize container
                    if (n2 == 0)
                        return;
                }

                // Justified stacking takes all leftover inner height as a gap pool spent in the
                // third pass; otherwise the gap is the fixed spacing times the number of
                // intervals, e.g. 3 children, VerticalSpacing 4 and k 1.5 give spareH 6 and gap
                // 12.
                float spareH = 0;
                if (jts)
                    gap = height - padH - elH;
                else
                {
                    spareH = VerticalSpacing * k;
                    gap = spareH * (n2 - 1);
                }

                // Without a given height the result is padding plus the children's heights plus
                // the gaps.
                if (!autoH)
                    height += elH + gap;
                else if (_alignV == DxAlignment.Spread && !jts)
                { // adjust only with spread-aligned height
                    // remain is the space left for children after the gaps; if nothing is left,
                    // every child is emptied and layout stops.
                    float remain = height - padH - gap;
                    if (remain <= 0)
                    {
                        for (int i = 0; i <= n; i++)
                        {
                            var el = items[i];
                            if (!el.EmptyBounds)
                                el.SetBoundsEmpty();
                        }
                        return;
                    }
                    // remain becomes the surplus (positive) or shortfall (negative) against the
                    // measured children; differences under 0.7 pixel are ignored and sizes stay as
                    // measured.
                    remain -= elH;

                    if (System.Math.Abs(remain) >= 0.7f)
                    {
                        if (!realJustify)
                            elW = 0;

                        // adjust the children (with negligible threshold)
                        for (int i = n; i >= 0; i--)
                        {
                            var el = items[i];
                            if (el.EmptyBounds)
                                continue;

                            // The cross size is offered again: zero lets an auto-width child
                            // choose, otherwise its current pixel width is kept.
                            if (!realJustify)
                                elW2 = el.AutoWidth ? 0 : el.PixelWidth;
                            elH2 = el.PixelHeight; // per element
                            // Each child gets a share of remain proportional to its height among
                            // the children not yet processed, walking from the last one. Example:
                            // heights 10 and 30 with remain 20 give the 30 child 30*20/40 = 15
                            // (new height 45), leaving 5 over 10, so the 10 child gets 5 (new
                            // height 15) and the total grows by exactly 20.
                            float dH = elH2 * remain / elH; // per remain in loop
                            elH -= elH2;
                            remain -= dH; // new target remain
                            elH2 += dH; // new target height

                            // A child squeezed below its minimum height is marked with a negative
                            // left position instead of being laid out, and the third pass empties
                            // it.
                            if (elH2 < DxTool.FixTo1(el.MinHeight * k))
                                el.SetPixelX(-1);
                            else
                            {
                                el.Layout(ref elW2, ref elH2, k);
                                el.Bounds = new C1.Util.DX.RectF(elW2, elH2);
                                if (!realJustify && elW2 > elW)
                                    elW = elW2;
                            }
                        }

                        // In the non-justified case elW stays 0 when no child was laid out again
                        // above, so there is nothing left to position.
                        if (elW == 0)
                            return; // all children are hidden
                    }
                } // adjusting

                if (!realJustify)
                {
                    // The cross size grows by the widest child.
                    width += elW;

                    // Spread alignment without a given width stretches each placed child to the
                    // widest one; children marked with a negative left fail the PixelLeft test and
                    // are left alone.
                    if (alignH == DxAlignment.Spread)
                    { // align the children
                        for (int i = 0; i <= n; i++)
                        {
                            var el = items[i];
                            if (!el.EmptyBounds && el.PixelLeft == 0 && el.PixelWidth != elW)
                            {
                                elW2 = elW;
                                elH2 = el.PixelHeight;
                                el.Layout(ref elW2, ref elH2, k);
                                el.Bounds = new C1.Util.DX.RectF(elW2, elH2);
                            }
                        }
                    }
                }

                // 3rd pass: set top position
                float mainX = paddingT;
                // The main-axis position starts at the top padding; with a given height, Center
                // and Far shift it by half or all of the space not used by children and gaps.
                if (autoH)
                {
                    if (_alignV == DxAlignment.Center)
                        mainX += (height - padH - elH - gap) / 2;
                    else if (_alignV == DxAlignment.Far)
                        mainX += height - padH - elH - gap;
                }

                for (int i = 0; i <= n; i++)
                {
                    // InverseFlow places children from last to first while keeping their measured
                    // sizes.
                    var el = items[inverseFlow ? n - i : i];
                    if (el.EmptyBounds)
                        continue;
                    // Children marked with a negative left by the rescaling step are emptied here
                    // rather than positioned.
                    if (el.PixelLeft < 0)
                        el.SetBoundsEmpty();
                    else
                    {
                        el.SetPixelY(mainX);
                        mainX += el.PixelHeight;

                        // Cross-axis placement: Spread children were already sized to the full
                        // cross extent, so they start at the left padding like Near.
                        switch (alignH)
                        {
                            case DxAlignment.Near:
                            case DxAlignment.Spread:
                                el.SetPixelX(paddingL);
                                break;

                            case DxAlignment.Center:
                                el.SetPixelX((width - padW - el.PixelWidth) / 2 + paddingL);
                                break;

                            case DxAlignment.Far:
                                el.SetPixelX(width - paddingR - el.PixelWidth);
                                break;
                        } // switch
                    }

                    // The justified gap is recomputed after each placed child as the remaining
                    // pool divided by the remaining intervals, so the pool is used up exactly: a
                    // pool of 30 over 4 children yields gaps of 10, 10, 10 and then 0 after the
                    // last.
                    if (jts)
                    {
                        --n2;
                        spareH = n2 > 0 ? gap / n2 : 0;
                        gap -= spareH;
                    }
                    mainX += spareH;
                } // 3rd pass

            } // vertical orientation
            else
            {
                bool realJustify = false;
                // The horizontal branch mirrors the vertical one with the axes swapped;
                // justify-to-spread requires a given width and Spread horizontal alignment.
                jts &= autoW && alignH == DxAlignment.Spread;

                // horizontal orientation
                if (autoH && _alignV == DxAlignment.Spread)
                { // apply alignment later, at the 3rd pass
                    // With a given height and Spread vertical alignment each child is offered the
                    // full inner height, and the cross extent is fixed instead of being taken from
                    // the tallest child.
                    elH = height - padH;
                    elH2 = elH;
                    realJustify = true;
                }

                // 1st pass: width + height
                for (int i = 0; i <= n; i++)
                {
                    var el = items[i];
                    if (!el.Visible)
                        continue;

                    bool skip = false;

                    if (realJustify)
                        skip |= elH2 < DxTool.FixTo1(el.MinHeight * k);
                    else if (el.AutoHeight)
                        elH2 = 0; // pixel-height is unknown yet
                    else
                    {
                        elH2 = el.TargetHeight * k;
                        skip |= elH2 < 0.5f;
                    }

                    if (el.AutoWidth)
                        elW2 = 0;
                    else
                    {
                        elW2 = el.TargetWidth * k;
                        skip |= elW2 < 0.5f;
                    }

                    if (!skip)
                    {
                        // As in the vertical branch, a zero offered dimension lets the child size
                        // it, and the child's Layout writes back the actual size.
                        el.AutoSized = elW2 == 0 || elH2 == 0;
                        el.Layout(ref elW2, ref elH2, k);
                        skip = elW2 < 0.5f || elH2 < 0.5f;
                    }

                    if (skip)
                        el.SetBoundsEmpty();
                    else
                    {
                        el.Bounds = new C1.Util.DX.RectF(elW2, elH2);
                        if (!realJustify && elH2 > elH)
                            elH = elH2;
                        elW += elW2;
                        n2++;
                    }
                } // for

                // if all elements were hidden, exit for autosize container
                if (n2 == 0)
                {
                    // else proceed with spread alignment (doesn't matter if the children accept empty space then)
                    if (jts || !autoW || alignH != DxAlignment.Spread)
                        return;

                    // Second attempt when no child fit: the whole inner width is offered to each
                    // child, so Spread can still fill the container.
                    for (int i = 0; i <= n; i++)
                    {
                        var el = items[i];
                        if (!el.Visible)
                            continue;

                        bool skip = false;

                        if (realJustify)
                            skip |= elH2 < DxTool.FixTo1(el.MinHeight * k);
                        else if (el.AutoHeight)
                            elH2 = 0;
                        else
                        {
                            elH2 = el.TargetHeight * k;
                            skip |= elH2 <= 0;
                        }

                        elW2 = width - padW;
                        skip |= elW2 <= DxTool.FixTo1(el.MinWidth * k);

                        if (!skip)
                        {
                            el.AutoSized = elH2 == 0;
                            el.Layout(ref elW2, ref elH2, k);
                            skip = elW2 < 0.5f || elH2 < 0.5f;
                        }

                        if (skip)
                            el.AutoSized = false;
                        else
                        {
                            el.Bounds = new C1.Util.DX.RectF(elW2, elH2);
                            if (!realJustify && elH2 > elH)
                                elH = elH2;
                            elW += elW2;
                            n2++;
                        }
                    } // for

                    // if all elements were hidden, exit for autosize container
                    if (n2 == 0)
                        return;
                }

                // Spacing works as in the vertical branch, with HorizontalSpacing scaled by k, or
                // a gap pool when justified.
                float spareW = 0;
                if (jts)
                    gap = width - padW - elW;
                else
                {
                    spareW = HorizontalSpacing * k;
                    gap = spareW * (n2 - 1);
                }

                if (!autoW)
                    width += elW + gap;
                else if (alignH == DxAlignment.Spread && !jts)
                { // adjust only with spread-aligned width
                    // remain is the width left after the gaps; if none is left, every child is
                    // emptied and layout stops.
                    float remain = width - padW - gap;
                    if (remain <= 0)
                    {
                        for (int i = 0; i <= n; i++)
                        {
                            var el = items[i];
                            if (!el.EmptyBounds)
                                el.SetBoundsEmpty();
                        }
                        return;
                    }
                    remain -= elW;

                    if (System.Math.Abs(remain) >= 0.7f)
                    {
                        if (!realJustify)
                            elH = 0;

                        // adjust the children (with negligible threshold)
                        for (int i = n; i >= 0; i--)
                        {
                            var el = items[i];
                            if (el.EmptyBounds)
                                continue;

                            if (!realJustify)
                                elH2 = el.AutoHeight ? 0 : el.PixelHeight;
                            elW2 = el.PixelWidth; // per element
                            // Same proportional redistribution as in the vertical branch, applied
                            // to widths from the last child back to the first.
                            float dW = elW2 * remain / elW; // per remain in loop
                            elW -= elW2;
                            remain -= dW; // new target remain
                            elW2 += dW; // new target width

                            // A child narrowed below its minimum width is marked with a negative
                            // left and emptied in the third pass.
                            if (elW2 < DxTool.FixTo1(el.MinWidth * k))
                                el.SetPixelX(-1);
                            else
                            {
                                el.Layout(ref elW2, ref elH2, k);
                                el.Bounds = new C1.Util.DX.RectF(elW2, elH2);
                                if (!realJustify && elH2 > elH)
                                    elH = elH2;
                            }
                        }

                        if (elH == 0)
                            return; // all children are hidden
                    }
                } // adjusting

                if (!realJustify)
                {
                    // The cross size grows by the tallest child, and Spread then stretches the
                    // placed children to that height.
                    height += elH;

                    if (_alignV == DxAlignment.Spread)
                    { // align the children
                        for (int i = 0; i <= n; i++)
                        {
                            var el = items[i];
                            if (!el.EmptyBounds && el.PixelLeft == 0f && el.PixelHeight != elH)
                            {
                                elH2 = elH;
                                elW2 = el.PixelWidth;
                                el.Layout(ref elW2, ref elH2, k);
                                el.Bounds = new C1.Util.DX.RectF(elW2, elH2);
                            }
                        }
                    }
                }

                // 3rd pass: set left position
                float mainY = paddingL;
                // The main-axis position starts at the left padding; with a given width, Center
                // and Far shift it by half or all of the unused space, using the RTL-adjusted
                // alignment.
                if (autoW)
                {
                    if (alignH == DxAlignment.Center)
                        mainY += (width - padW - elW - gap) / 2;
                    else if (alignH == DxAlignment.Far)
                        mainY += width - padW - elW - gap;
                }

                for (int i = 0; i <= n; i++)
                {
                    // Right-to-left reverses the placement order and InverseFlow reverses it
                    // again, so setting both restores first-to-last order.
                    var el = items[inverseFlow ^ rtl ? n - i : i];
                    if (el.EmptyBounds)
                        continue;
                    if (el.PixelLeft < 0)
                        el.SetBoundsEmpty();
                    else
                    {
                        el.SetPixelX(mainY);
                        mainY += el.PixelWidth;

                        // Cross-axis placement uses the vertical alignment directly, since RTL
                        // does not apply to it.
                        switch (_alignV)
                        {
                            case DxAlignment.Near:
                            case DxAlignment.Spread:
                                el.SetPixelY(paddingT);
                                break;

                            case DxAlignment.Center:
                                el.SetPixelY((height - padH - el.PixelHeight) / 2 + paddingT);
                                break;

                            case DxAlignment.Far:
                                el.SetPixelY(height - paddingB - el.PixelHeight);
                                break;
                        } // switch
                    }

                    // Same even spending of the justified gap pool as in the vertical branch.
                    if (jts)
                    {
                        --n2;
                        spareW = n2 > 0 ? gap / n2 : 0;
                        gap -= spareW;
                    }
                    mainY += spareW;
                } // 3rd pass

            } // horizontal orientation
        }

        //-----------------------------------------------------------------
    }
}
