/*
 * Lays out child elements in collection order by docking each to the top, bottom, left or right of
 * the remaining area, or letting it fill that area. Dock styles other than Fill are kept in a
 * dictionary keyed by child, so any child without an entry is treated as Fill. RemoveFromKeys and
 * ClearKeys drop entries directly, while CheckOrphanedKeys only sets a flag so that the next
 * Layout prunes entries whose element no longer has this panel as parent. Layout measures every
 * visible child in a first pass, then cuts each child's strip from the content rectangle in a
 * second pass.
 */
using System.Collections.Generic;
using C1.Util.DX;

namespace C1.Xaml.DxToolkit
{
    // Элементы прикрепляются к краям панели или заполняют оставшееся место
    // (последовательно).
    internal class DxDockPanel : DxBasePanel
    {
        /// <summary>
        /// Holds only non-Fill dock styles; an element without an entry is reported as Fill by
        /// GetDock.
        /// </summary>
        Dictionary<DxElement, DxDockStyle> _dock;

        #region Initialization

        public DxDockPanel()
        {
            _dock = new Dictionary<DxElement, DxDockStyle>();
        }

        protected override DxElementCollection CreateElementCollection()
        {
            return new DxKeyedElementCollection(this);
        }

        #endregion

        #region Children

        /// <summary>
        /// The element is added first and then docked; SetDock itself only writes the dictionary
        /// and does not check membership.
        /// </summary>
        public void AddElement(DxElement e, DxDockStyle dock)
        {
            Elements.Add(e);
            SetDock(e, dock);
        }

        /// <summary>
        /// Modify corresponding <see cref="DxDockStyle"/> of specified child element.
        /// </summary>
        /// <param name="e">Child element to modify its <see cref="DxDockStyle"/> value.</param>
        /// <param name="dock">The new <see cref="DxDockStyle"/> value.</param>
        public void SetDock(DxElement e, DxDockStyle dock)
        {
            if (dock == DxDockStyle.Fill)
            {
                // Fill is default - remove default value from storage
                if (_dock.ContainsKey(e))
                {
                    // Removing an existing entry changes the child back to Fill, which needs a new
                    // layout.
                    _dock.Remove(e);
                    SetDirty();
                }
            }
            else if (GetDock(e) != dock)
            {
                // A non-Fill style is stored only when it differs from the current one, so
                // repeating a style does not mark the panel dirty.
                _dock[e] = dock;
                SetDirty();
            }
        }

        /// <summary>
        /// Returns <see cref="DxDockStyle"/> of child element.
        /// </summary>
        /// <param name="e">Child element to return <see cref="DxDockStyle"/> style.</param>
        /// <returns>The <see cref="DxDockStyle"/> of the element.</returns>
        public DxDockStyle GetDock(DxElement e)
        {
            DxDockStyle dock;
            // An element that was never docked, or one from another panel, reports Fill.
            return _dock.TryGetValue(e, out dock) ? dock : DxDockStyle.Fill;
        }

        #endregion


        /// <summary>
        /// On entry width and height are the imposed size, with a positive value meaning fixed; on
        /// exit they are the panel's size. k scales target and minimum sizes, padding and spacing.
        /// </summary>
        internal override void Layout(ref float width, ref float height, float k)
        {
            // Этот метод также обрабатывает случай дочерних элементов, полностью "съедающих" рабочую область
            // панели.

            if (CheckLayout(ref width, ref height, k))
                return;


            // Stale dock entries are pruned here, once per flagged layout, instead of on every
            // removal.
            if (SetFlags(FLAG_OrphanedKeys, false))
                RemoveOrphanedKeys();


            bool autoW = width > 0, autoH = height > 0;

            bool rtl = RightToLeft;

            float padL, padT, padR, padB;
            Padding.Read(out padL, out padT, out padR, out padB, k, rtl);

            float padW = padL + padR;
            float padH = padT + padB;

            float width2 = 0;
            float height2 = 0;

            // width2 and height2 are the content area: the imposed size minus padding, or for a
            // free dimension the size needed so far, which grows as children are measured.
            if (autoW)
                width2 = width - padW;
            else
                width = padW;
            if (autoH)
                height2 = height - padH;
            else
                height = padH;


            float myW = 0, myH = 0;

            // pixW and pixH hold the width and height already taken by Left/Right and Top/Bottom
            // children, spacing included, so each later child is offered only what remains.
            float pixW = 0, pixH = 0;
            float xFixSpacingH = VerticalSpacing * k;
            float xFixSpacingW = HorizontalSpacing * k;

            IList<DxElement> elements = Elements.InnerList;
            for (int i = 0; i < elements.Count; i++)
            {
                DxElement child = elements[i];
                if (!child.Visible)
                    continue;

                bool allEmpty = false;
                // The style passes through DxTool.AdjustRtl with the panel's right-to-left setting
                // before it is used.
                DxDockStyle dock = DxTool.AdjustRtl(GetDock(child), rtl);
                switch (dock)
                {
                    case DxDockStyle.Top:
                    case DxDockStyle.Bottom:
                        // A Top or Bottom child is offered the remaining width, checked against
                        // its scaled MinWidth. For its height, running out of remaining height
                        // marks it empty, and the height handed to it is its target height, or 0
                        // so it sizes itself.
                        if (autoW)
                        {
                            width = width2 - pixW;
                            allEmpty |= width <= DxTool.FixTo1(child.MinWidth * k);
                        }
                        else if (!child.AutoWidth)
                        {
                            width = child.TargetWidth * k;
                            allEmpty |= width < 0.5f;
                        }
                        else
                            width = 0;

                        if (autoH)
                        {
                            height = height2 - pixH;
                            allEmpty |= height < 0.5f;
                        }
                        if (!child.AutoHeight)
                        {
                            height = child.TargetHeight * k;
                            allEmpty |= height < 0.5f;
                        }
                        else
                            height = 0;
                        break;
                    case DxDockStyle.Left:
                    case DxDockStyle.Right:
                        // Left and Right swap the roles of width and height used for Top and
                        // Bottom.
                        if (autoH)
                        {
                            height = height2 - pixH;
                            allEmpty |= height <= DxTool.FixTo1(child.MinHeight * k);
                        }
                        else if (!child.AutoHeight)
                        {
                            height = child.TargetHeight * k;
                            allEmpty |= height < 0.5f;
                        }
                        else
                            height = 0;
                        if (autoW)
                        {
                            width = width2 - pixW;
                            allEmpty |= width < 0.5f;
                        }
                        if (!child.AutoWidth)
                        {
                            width = child.TargetWidth * k;
                            allEmpty |= width < 0.5f;
                        }
                        else
                            width = 0;
                        break;
                    case DxDockStyle.Fill:
                        // Fill is offered the remaining space in both dimensions, each checked
                        // against the scaled minimum.
                        if (autoW)
                        {
                            width = width2 - pixW;
                            allEmpty |= width <= DxTool.FixTo1(child.MinWidth * k);
                        }
                        else if (!child.AutoWidth)
                        {
                            width = child.TargetWidth * k;
                            allEmpty |= width < 0.5f;
                        }
                        else
                            width = 0;

                        if (autoH)
                        {
                            height = height2 - pixH;
                            allEmpty |= height <= DxTool.FixTo1(child.MinHeight * k);
                        }
                        else if (!child.AutoHeight)
                        {
                            height = child.TargetHeight * k;
                            allEmpty |= height < 0.5f;
                        }
                        else
                            height = 0;
                        break;
                }
                if (!allEmpty)
                {
                    // After the child's layout, anything under half a pixel in either dimension
                    // empties the child, and it then takes no space.
                    child.AutoSized = width == 0 || height == 0;
                    child.Layout(ref width, ref height, k);
                    allEmpty = width < 0.5f || height < 0.5f;
                }

                if (allEmpty)
                {
                    child.SetBoundsEmpty();
                    continue;
                }

                // The measured size is stored as bounds at the origin; the second pass places it.
                child.Bounds = new RectF(width, height);
                switch (dock)
                {
                    case DxDockStyle.Top:
                    case DxDockStyle.Bottom:
                        // The child's height is added to the space used, and a free panel height
                        // grows to cover it before the spacing is added, so spacing after the last
                        // such child does not enlarge the panel. A free width grows to the child's
                        // width plus what Left/Right children already use.
                        pixH += height;
                        if (!autoH && height2 < pixH)
                            height2 = pixH;

                        pixH += xFixSpacingH;

                        if (!autoW)
                        {
                            width += pixW;
                            if (width2 < width)
                                width2 = width;
                        }
                        break;
                    case DxDockStyle.Left:
                    case DxDockStyle.Right:
                        pixW += width;
                        if (!autoW && width2 < pixW)
                            width2 = pixW;

                        pixW += xFixSpacingW;

                        if (!autoH)
                        {
                            height += pixH;
                            if (height2 < height)
                                height2 = height;
                        }
                        break;
                    // Fill adds nothing to pixW or pixH; it only makes a free panel large enough
                    // for its size plus the space taken on the sides. Example with no padding or
                    // spacing: Top 100x20, then Left 30x50, then Fill 40x40 gives width2 100 and
                    // height2 70, since 50 + 20 exceeds 40 + 20.
                    case DxDockStyle.Fill:
                        width += pixW;
                        height += pixH;
                        if (!autoW && width2 < width)
                            width2 = width;
                        if (!autoH && height2 < height)
                            height2 = height;
                        break;
                }
            }


            // The second pass starts from the content rectangle inside the padding and, in
            // collection order, cuts each child's strip from its matching edge.
            var bounds = new RectF(   padL, padT, width2, height2);

            for (int i = 0; i < elements.Count; i++)
            {
                DxElement child = elements[i];
                // Children the first pass emptied are skipped.
                if (child.EmptyBounds)
                    continue;

                DxDockStyle dock = DxTool.AdjustRtl(GetDock(child), rtl);
                switch (dock)
                {
                    // A Left child keeps its measured width and stretches to the remaining height,
                    // and is laid out again only when that height differs from its measured one.
                    // The left edge then moves past it and the horizontal spacing.
                    case DxDockStyle.Left:
                        width = child.PixelWidth;
                        height = bounds.Height;
                        if (height != child.PixelHeight)
                            child.Layout(ref width, ref height, k);
                        child.Bounds = RectF.FromLTRB(bounds.Left, bounds.Top, bounds.Left + width, bounds.Bottom);
                        bounds.Left += width + xFixSpacingW;
                        break;
                    // Right mirrors Left, working from the right edge.
                    case DxDockStyle.Right:
                        width = child.PixelWidth;
                        height = bounds.Height;
                        if (height != child.PixelHeight)
                            child.Layout(ref width, ref height, k);
                        child.Bounds = RectF.FromLTRB(bounds.Right - width, bounds.Top, bounds.Right, bounds.Bottom);
                        bounds.Right -= width + xFixSpacingW;
                        break;
                    // Top and Bottom keep their measured height and stretch to the remaining
                    // width, with vertical spacing between strips.
                    case DxDockStyle.Top:
                        height = child.PixelHeight;
                        width = bounds.Width;
                        if (width != child.PixelWidth)
                            child.Layout(ref width, ref height, k);
                        child.Bounds = RectF.FromLTRB(bounds.Left, bounds.Top, bounds.Right, bounds.Top + height);
                        bounds.Top += height + xFixSpacingH;
                        break;
                    case DxDockStyle.Bottom:
                        height = child.PixelHeight;
                        width = bounds.Width;
                        if (width != child.PixelWidth)
                            child.Layout(ref width, ref height, k);
                        child.Bounds = RectF.FromLTRB(bounds.Left, bounds.Bottom - height, bounds.Right, bounds.Bottom);
                        bounds.Bottom -= height + xFixSpacingH;
                        break;
                    // Fill takes the whole remaining rectangle without shrinking it for later
                    // children.
                    case DxDockStyle.Fill:
                        width = bounds.Width;
                        height = bounds.Height;
                        if (width != child.PixelWidth || height != child.PixelHeight)
                            child.Layout(ref width, ref height, k);
                        child.Bounds = bounds;
                        break;
                }
            }

            // The panel's size is its content inside the padding. It is set after both passes,
            // which use width and height for each child's size.
            width = padW + width2;
            height = padH + height2;
        }

        /// <summary>
        /// Only flags the panel; the entries are removed during the next Layout.
        /// </summary>
        internal override void CheckOrphanedKeys()
        {
            SetFlags(FLAG_OrphanedKeys);
        }

        internal override void RemoveFromKeys(DxElement e)
        {
            _dock.Remove(e);
        }

        internal override void ClearKeys()
        {
            _dock.Clear();
        }

        /// <summary>
        /// Keys are collected first because removing from a Dictionary while enumerating its Keys
        /// throws. An entry is orphaned when its element's parent is no longer this panel.
        /// </summary>
        void RemoveOrphanedKeys()
        {
            List<DxElement> list = new List<DxElement>();
            foreach (var p in _dock.Keys)
            {
                if (p.Parent != this)
                    list.Add(p);
            }
            for (int i = 0; i < list.Count; i++)
                _dock.Remove(list[i]);
        }
    }
}
