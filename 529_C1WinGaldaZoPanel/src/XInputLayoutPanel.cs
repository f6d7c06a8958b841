using System;
using System.Drawing;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// Used to layout collection of child items with word-wrapping.
    /// </summary>
    internal class XInputLayoutPanel : BasePanel
    {
        #region internal API

        /// <summary>
        /// One style object is reused for every error frame drawn by this panel.
        /// </summary>
        internal XInputLayoutPanel(XInputPanel panel)
        {
            _panel = panel;
            _errorFrameStyle = new Style();
            _errorFrameStyle.GradientMode = GradientMode.RadialBackward;
            this.HitTestable = true;
        }

        /// <summary>
        /// Items are placed first; vertical centering needs their final positions and heights.
        /// </summary>
        public override void Layout(Graphics g)
        {
            if (this.IsDirty)
            {
                // layout children - also adjust height to match max child bounds
                LayoutChildren(g);            

                // calculations on this level are done,
                // now see if you can balance out the children vertically...
                AlignChildrenVertically();

                // reset invalidation flag
                SetDirty(false);
            }
        }

        #endregion internal API

        #region Base overrides

        public override void RenderContent(Graphics g, Rectangle r)
        {
            base.RenderContent(g, r);

            // darw final bounds - cheat a bit and use the rendering rectangle here
            GaldaZoPanel panel = _panel.InputPanel;
            int errorFrameThickness = panel._errorFrameThickness;
            // Error frames are drawn only at run time, and only when a frame thickness is set.
            if (panel.Visible && !panel.InDesignMode && errorFrameThickness != 0)
            {
                // we can re-use a single style in order to avoid a memory hog.
                _errorFrameStyle.BackColor = panel._errorFrameColor;
                // A custom style gets square corners; otherwise the corner radius equals the frame
                // thickness.
                _errorFrameStyle.Corners = panel.CustomStyle ? Corners.Empty : new Corners(errorFrameThickness);

                foreach (Element el in Children)
                {
                    // find children of type XInputElement
                    XInputElement xel = el as XInputElement;
                    if (xel != null && xel.Visible && xel.ErrorText.Length > 0)
                    {
                        // The frame surrounds the content element only, grown by the thickness on
                        // each side.
                        Rectangle r2 = xel.ContentElement.GetBounds(null);
                        r2.Inflate(errorFrameThickness, errorFrameThickness);

                        // normalization of error-feedback appearance is done by
                        // using base version
                        xel.RenderContent(_errorFrameStyle, g, null, r2);
                    }
                }
            }
        }
        #endregion Base overrides

        #region Private Members

        private XInputPanel _panel;
        private Style _errorFrameStyle;

        /// <summary>
        /// Layout all visible children, starting in top-left corner
        /// </summary>       
        protected override void LayoutChildren(Graphics g)
        {
            // retrieve zoomed dimensions
            Size childSpacing = this.RenderStyle.ChildSpacing;
            GaldaZoPanel panel = _panel.InputPanel;
            int groupIndent = panel.Zoom(panel.GroupIndent);
            bool designMode = panel.InDesignMode;

            // retrieves client dimensions, INCLUDING top title and borders
            Rectangle client = this.ContentBounds;

            // initialize layout coordinates
            // no titles are painted in design mode
            int clientLeft = client.X;
            int colRight = clientLeft;
            int subLeft = clientLeft;
            int rowTop = client.Y;
            int nextRowTop = rowTop;
            int colTop = rowTop;

            // isfirst item to be rendered
            bool first = true;
            bool collapsedGroup = false;

            // get items
            C1.Framework.ElementList items = this.Children;
            // Ordinary items start indented by groupIndent; group headers start at the left edge.
            Point pt = new Point(clientLeft + groupIndent, client.Y);

            // layout, iterate and work paint and layout in one operation
            for (int i = 0; i < items.Count; i++)
            {
                XInputElement item = (XInputElement)items[i];
                Visibility visibility = Visibility.Visible;
                if (!designMode)
                    visibility = item.InputComponent.Visibility;

                if (visibility != Visibility.Collapsed)
                {
                    bool isGroup = false;
                    // if element needs its widths adjusting - this should be 
                    // done before measurings starts, can normalize the starting
                    // values...
                    if (item is XInputGroupHeader || item.AutoAdjustWidth)
                    {
                        item.Width = -1;
                        clientLeft = client.X;
                        colRight = clientLeft;
                    }

                    // not first item painted anymore...
                    XInputGroupHeader group = item as XInputGroupHeader;
                    if (group != null)
                    {
                        // set bounds to needed width, and sync elements
                        // get layout height
                        isGroup = true;
                        pt.X = client.X;
                        pt.Y = rowTop;
                        // Every group header but the first gets extra space above it of half the
                        // zoomed group indent, for example 10 for an indent of 20.
                        if (!first) // group spacing is half the size of standard spacing...
                            pt.Y += groupIndent / 2;

                        nextRowTop = rowTop = pt.Y;
                        colTop = nextRowTop;
                        collapsedGroup = group.Collapsed;
                    }
                    else
                    {
                        // Items after a collapsed header are hidden and take no space; they are
                        // shown again only when a later pass sees their group expanded.
                        if (collapsedGroup)
                        {
                            item.Visible = false;
                            continue;
                        }
                        else 
                            item.Visible = visibility == Visibility.Visible;
                    }

                    first = false;

                    // position according to applied layoutstyle
                    if (item.IsDirty)
                        item.Layout(g);
                    item.Location = pt;
                    nextRowTop = Math.Max(nextRowTop, pt.Y + item.Height);
                    colTop = Math.Max(colTop, pt.Y + item.Height);

                    BreakType breakType = item.Break;

                    if (!isGroup && !item.AutoAdjustWidth)
                    {
                        colRight = Math.Max(colRight, pt.X + item.Width);

                        // should the current element shrinkwrap,
                        // i.e. should a group header be shrinkwrapped...
                        if (IsBeforeAutoAjustedWidthItem(items, i, designMode))
                        {
                            breakType = BreakType.Row;
                        }
                    }

                    switch (breakType)
                    {
                        // got to next element in row, and then to next row, starting at client left
                        case BreakType.None:
                            pt.X += item.Width + childSpacing.Width;
                            break;
                        // got to next column, starting on new row - with default spacing
                        case BreakType.Row:
                            if (!isGroup && !item.AutoAdjustWidth)
                            {
                                colRight = Math.Max(colRight, pt.X + item.Width);
                            }
                            pt.X = clientLeft + groupIndent;
                            // The new row starts below the tallest item in the current column.
                            pt.Y = colTop + childSpacing.Height;
                            nextRowTop = Math.Max(nextRowTop, pt.Y);
                            break;
                        // got to next column, starting on top in new row
                        // group indent + additional indent to next one, rendered on previous column
                        case BreakType.Column:

                            // i am always starting a new row, meaning the left starts
                            // in the next column ... 
                            clientLeft = colRight + childSpacing.Width;

                            // ... and that the next row needs to default to the max
                            // of current row and current column (wrapping)
                            nextRowTop = Math.Max(nextRowTop, colTop + childSpacing.Height);

                            // append the groupindent
                            pt = new Point(clientLeft + groupIndent, rowTop);
                            colTop = pt.Y;
                            break;
                        // got to next group, starting on top - with indent
                        case BreakType.Group:
                            clientLeft = client.X;
                            colRight = clientLeft;
                            pt.X = clientLeft + groupIndent;
                            pt.Y = nextRowTop;
                            rowTop = nextRowTop;
                            colTop = pt.Y;
                            break;
                    }
                    // The row top after a group header is the header's next row, so a later Column
                    // break lines up under the header.
                    if (isGroup)
                    {
                        rowTop = pt.Y;
                    }
                }
            }

            // layout childen and get visual dimension - loose the icky title bar and borders
            SizeToContent(g, false);

            // adjust to new width settings
            // all measuring is done, info has been propagated to parents,
            // now we are calculating the elements relative to the full container space.
            // this code is usually skipped when we are not auto-growing in width
            client = this.ContentBounds;
            int realContainerWidth = client.Width;

            Rectangle parentRenderRect = _panel.RenderStyle.Deflate(panel.ClientRectangle);
            int panelClientWidth = parentRenderRect.Width;
            if (_panel.ScrollBarVertical.Visible)
            {
                // The two extra pixels are taken off both widths when the vertical scroll bar
                // shows, so the stretched content does not run under it.
                panelClientWidth -= _panel.ScrollBarVertical.Width + 2;
                realContainerWidth -= 2;
            }

            // when not auto-sizing, stretch to the panel client width
            if (!panel.AutoSize)
            {
                client.Width = Math.Max(realContainerWidth, panelClientWidth);
            }

            // hack time...
            // if there are auto width groupboks present, layout them now
            // in relation to the maximum width settings -
            // these elements should only have a variable height.
            // just stretch up to the max right edge. start from the max right
            // side of group header blocks, as these elements are always spanning
            // the whole surface, unless they are set to have a fixed width.
            int contentRight = -1; // mimick initialization

            foreach (XInputElement item in Children)
            {                
                // hack into the element and measure to maximum content extents.
                // see if we can loop for a better way to measure or what.
                if (item is XInputGroupHeader &&
                    (designMode || item.InputComponent.Visibility != Visibility.Collapsed) ||
                        item.AutoAdjustWidth)
                {
                    // get the maximum right render edge...
                    if (contentRight < 0)
                    {
                        contentRight = client.Width;
                    }

                    // ... and stretch items
                    if (item.AutoAdjustWidth)
                    {
                        // Auto-width items are indented by groupIndent on both sides; group
                        // headers take the full width.
                        item.Width = contentRight - (2 * groupIndent);
                    }
                    else
                    {
                        item.Width = contentRight;
                    }
                    item.Layout(g);
                }
            }

            // again calculate child elements and get visual dimension
            // loose title bar and borders
            SizeToContent(g, false);

            // circumvent minimum style sizing - that is mostly needed for panels, but not
            // for panel elements.
            if (panel.AutoSize)
            {
                // determine minimum client size from inputpanel client descendant panel element...
                Size size = this.Size;
                size.Width += (_panel.Style.Margins.Width + _panel.Style.Padding.Width + _panel.InputPanel.Padding.Size.Width);
                size.Height += (_panel.Style.Margins.Height + _panel.Style.Padding.Height + _panel.InputPanel.Padding.Size.Height);
                
                // ... and normalize parent inputpanel client size to the same size...
                if (size != _panel.InputPanel.Size)
                {
                    _panel.InputPanel.SetSizeInternal(size);
                }
            }

            // in RTL mode mirror relative to the client rectangle
            if (panel.Rtl)
            {
                client = this.Bounds;
                // The two pixels kept free for the scroll bar are added back, so mirrored items
                // line up with the unmirrored layout.
                int clientWidth = client.Width + (_panel.ScrollBarVertical.Visible ? 2 : 0);
                foreach (XInputElement item in Children)
                {
                    if (designMode || item.InputComponent.Visibility != Visibility.Collapsed)
                    {
                        // mirror algorithm
                        item.Left = clientWidth - item.Left - item.Width;
                    }
                }
            }

            // now layout...for real
            foreach (Element v in Children)
            {
                v.Layout(g);
            }
        }

        // reset size to children
        protected override void SizeToContent(Graphics g, bool updateChildren)
        {
            if (this.AutoSize)
            {
                Size calc = Size.Empty;
                bool scanned = false;
                foreach (XInputElement item in Children)
                {
                    // Hidden items still take space; only collapsed items are left out of the
                    // size.
                    if (item.Visible || item.InputComponent.Visibility == Visibility.Hidden)
                    {
                       Rectangle s = item.Bounds;
                       calc.Width = Math.Max(calc.Width, s.Right);
                       calc.Height = Math.Max(calc.Height, s.Bottom);
                       scanned = true;
                    }
                }

                // remove left and top padding
                if (scanned)
                {
                    Rectangle client = this.ContentBounds;
                    // The bounds are absolute, so the content offset is subtracted to get the size
                    // of the content only.
                    calc.Width -= client.X;
                    calc.Height -= client.Y;
                }

                base.SizeToContent(g, updateChildren, calc);
            }
        }

        #region Vertical alignment

        /// <summary>
        /// Centers each run of items on one row vertically within the tallest item of that run.
        /// </summary>
        private void AlignChildrenVertically()
        {
            bool designMode = _panel.InputPanel.InDesignMode;

            // because we add a row break, execpt to general looping to an additional check.
            C1.Framework.ElementList fec = Children;
            // The last item is never the start of a run, because a run needs a following item.
            for (int i = 0; i < fec.Count - 1; i++)
            {
                XInputElement current = (XInputElement)(fec[i]);
                if (designMode || current.InputComponent.Visibility != Visibility.Collapsed)
                {
                    BreakType currentBreakType = current.Break;
                    if (currentBreakType != BreakType.Row && IsBeforeAutoAjustedWidthItem(fec, i, designMode))
                    {
                        currentBreakType = BreakType.Row;
                    }

                    // jump through rows, and center the included elements
                    // when finished, adjust i to jump up to next one
                    if (currentBreakType == BreakType.None)
                    {
                        int l2;
                        // The scan stops one item before the end, so the last item always belongs
                        // to the run that reaches it.
                        for (l2 = i + 1; l2 < fec.Count - 1; l2++)
                        {
                            XInputElement xie = (XInputElement)(fec[l2]);
                            if (designMode || xie.InputComponent.Visibility != Visibility.Collapsed)
                            {
                                currentBreakType = xie.Break;
                                if (currentBreakType != BreakType.Row && IsBeforeAutoAjustedWidthItem(fec, l2, designMode))
                                {
                                    currentBreakType = BreakType.Row;
                                }
                                if (currentBreakType != BreakType.None)
                                {
                                    break;
                                }
                            }
                        }

                        // found l2 as the end of the row, now calculate the maximum heights
                        int rowTop = (fec[i] as Element).Top;
                        int rowBottom = rowTop + (fec[i] as Element).Height;
                        for (int l3 = i + 1; l3 <= l2; l3++)
                        {
                            XInputElement xie = (XInputElement)(fec[l3]);
                            if (designMode || xie.InputComponent.Visibility != Visibility.Collapsed)
                            {
                                rowTop = Math.Min(rowTop, xie.Top);
                                rowBottom = Math.Max(rowBottom, xie.Top + xie.Height);
                            }
                        }

                        // ...and center items
                        for (int l3 = i; l3 <= l2; l3++)
                        {
                            XInputElement xie = (XInputElement)(fec[l3]);
                            if (designMode || xie.InputComponent.Visibility != Visibility.Collapsed)
                            {
                                xie.Top = rowTop + (rowBottom - rowTop - xie.Height) / 2;
                            }
                        }

                        // loop i to l2 - current i will be incremented with +1
                        i = l2;
                    }
                }
            }
        }


        /// <summary>
        /// True when the next non-collapsed item after n is a group header or an auto-width item;
        /// collapsed items are skipped unless in design mode.
        /// </summary>
        private static bool IsBeforeAutoAjustedWidthItem(C1.Framework.ElementList items, int n, bool designMode)
        {
            for (int k = n + 1; k < items.Count; k++)
            {
                XInputElement item = (XInputElement)items[k];
                if (designMode || item.InputComponent.Visibility != Visibility.Collapsed)
                {
                    return item is XInputGroupHeader || item.AutoAdjustWidth;
                }
            }
            return false;
        }
        #endregion
        #endregion Private Members
    }
}
