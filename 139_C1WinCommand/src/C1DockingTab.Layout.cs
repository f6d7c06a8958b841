/*
 * Measures, places and sizes the tabs of a docking tab control, and shows one page in a sliding
 * panel (a TabSlide) beside its dock. InternalLayout is the entry point. It measures every tab
 * (CalcMaxTabSize through MeasureTabPage and MeasureText) and splits the client area into a page
 * frame and a tab strip (CalcInnerRects). It then places the tabs with LayoutLocked, or
 * LayoutLockedRight for right-to-left, when _locked is set; otherwise LayoutNonLocked places them
 * and resizes the control to fit. The steps share fields such as _tabHeight, _rowCount, _tabsArea,
 * _firstVisible, _lastVisible and each page's TabRect, so they must run in that order. Smaller
 * helpers validate or step page indices, move focus and copy the selected caption into Text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.Command.Docking;
using C1.Win.Command.Docking.Drawing;
using C1.Win.Command.Design;
using C1.Win.Command.Localization;
using C1.Win.Themes.Shared;

namespace C1.Win.Command
{
    public partial class C1DockingTab : Control, ISupportInitialize, IC1StyledControl, IDocking, IControlsChanged, C1.Win.Command.Docking.Drawing.IDockingTab, C1.Win.Command.Docking.Drawing.ITabScrollButtons, C1.Win.Command.Docking.Drawing.IFontOwner, C1.Win.Themes.Shared.IC1ThemeControl, C1.Win.Themes.Shared.IC1ThemeControlEx
    {
        #region Internal Members

        #region Methods

        /// <summary>
        /// Moves the page at _selectedIndex into _slide and shows it next to the dock's tab strip,
        /// animated when asked. Only one page lives in the slide at a time: a different page
        /// already showing is hidden first, and any other visible slide on the form is closed.
        /// </summary>
        private void _slideShow(bool animate)
        {
            // Re-entry guard; _sliding is set below for the whole show sequence.
            if (_sliding)
                return;

            CalviNixDock dock = (Parent as CalviNixDock);
            if (dock == null)
                return; // not ready yet

            // Nothing is shown without a form, or while that form is minimized.
            Form form = (dock).FindForm();
            if (form == null || form.WindowState == FormWindowState.Minimized)
                return;

            C1DockingTabPage p = TabPages[_selectedIndex];

            // A visible slide with no child is hidden first, so the test below never reads
            // Controls[0] of an empty collection.
            if (_slide.IsVisible)
            {
                if (_slide.Controls.Count == 0)
                    _slide.SlideHide();
            }

            if (_slide.IsVisible)
            {
                // The same page already showing means there is nothing to do; a different page is
                // hidden before the new one goes in.
                if (_slide.Controls[0] == p)
                    return;

                _slideHide(animate, true);
            }

            // Searches the whole form, not just this dock, so a slide owned by another docking tab
            // is closed too.
            TabSlide anySlide = FindAnyVisibleSlide(form);
            if (anySlide != null)
                anySlide.SlideClose(false);

            // Set before the reparenting below so that a nested call returns at the guard; the
            // finally block clears it even if showing throws.
            _sliding = true;

            try
            {
                if (!_slide.Font.Equals(p.Font))
                    _slide.Font = p.Font;

                // Remembers the tab rectangle and index that the open slide belongs to.
                _activeSlideButton = p.TabRect;
                _activeSlideButtonIdx = _selectedIndex;

                Size ss = Size.Empty;
                Point sl = Point.Empty;

                // Both rectangles are in screen coordinates: r is this control and dr is the whole
                // dock. The slide sits against the tab strip and spans the dock's full length.
                Rectangle r = dock.RectangleToScreen(Bounds);
                Rectangle dr = dock.Parent.RectangleToScreen(dock.Bounds);

                // With a Left dock and _slideSize 200, the slide is 200 wide, as tall as the dock,
                // and starts at the strip's right edge at the dock's top. A Right dock moves it
                // 200 to the left of the strip instead. Dock values not listed leave the size and
                // location empty.
                switch (dock.Dock)
                {
                    case DockStyle.Left:
                        ss = new Size(_slideSize, dock.Height);
                        sl = new Point(r.Right, dr.Top);
                        break;
                    case DockStyle.Top:
                    case DockStyle.Fill:
                        ss = new Size(dock.Width, _slideSize);
                        sl = new Point(dr.Left, r.Bottom);
                        break;
                    case DockStyle.Right:
                        ss = new Size(_slideSize, dock.Height);
                        sl = new Point(r.Left - _slideSize, dr.Top);
                        break;
                    case DockStyle.Bottom:
                        ss = new Size(dock.Width, _slideSize);
                        sl = new Point(dr.Left, r.Top - _slideSize);
                        break;
                }

                // The slide becomes a child of the dock's parent, so the screen point is converted
                // into that parent's client coordinates.
                sl = dock.Parent.PointToClient(sl);

                if (_slide.Parent != dock.Parent)
                    _slide.Parent = dock.Parent;

                // Prepare receives the target location and size before Size is assigned and the
                // slide is shown.
                _slide.Prepare(sl, ss);

                _slide.Size = ss;
                _slide.BackColor = BackColor;

                // Raised only while the page is being added to the slide, so members that read the
                // flag can tell this move apart from other control changes.
                _slideParenting = true;
                _slide.Controls.Add(p);
                _slideParenting = false;

                p.Visible = true;
                // The pin button of a page shown in the slide is switched off.
                p.PinButton = C1DockingTabPage.PinEnum.Off;

                if (animate)
                    _slide.SlideShowAnimate();
                else
                    _slide.SlideShow();
            }
            finally
            {
                _sliding = false;
            }
        }

        /// <summary>
        /// Depth-first search of the control tree for the first TabSlide whose IsVisible is true.
        /// It returns null when none is found.
        /// </summary>
        private TabSlide FindAnyVisibleSlide(Control parent)
        {
            TabSlide s = null;
            foreach (Control c in parent.Controls)
            {
                if (c is TabSlide && ((TabSlide)c).IsVisible)
                    return (TabSlide)c;

                // Children of an MdiClient are not searched.
                if (!(c is MdiClient) && c.Controls.Count > 0)
                    s = FindAnyVisibleSlide(c);

                if (s != null)
                    return s;
            }

            return null;
        }

        /// <summary>
        /// Event handler that drops the reference to the image list.
        /// </summary>
        private void DetachImageList(object sender, EventArgs e)
        {
            _imageList = null;
        }

        internal bool UseRatio
        {
            get;
            set;
        }

        /// <summary>
        /// Stores the slide's non-empty size in _oldBounds, but only while the master dock holds
        /// exactly one control.
        /// </summary>
        private void _slide_SizeChanged(object sender, EventArgs e)
        {
            if (!_slide.Size.IsEmpty && _masterDock.Controls.Count == 1)
                _oldBounds.Size = _slide.Size;
        }

        /// <summary>
        /// Clamps idx to the range -1 to Count-1. From a hidden tab it steps forward, then, after
        /// the last tab, back from below the start. It gives up and returns -1 after Count steps,
        /// and also when there are no pages.
        /// </summary>
        private int _validatePageIndex(int idx)
        {
            // start is capped at Count-1 but not from below. For example, idx 7 with 5 pages gives
            // start 4.
            int start = Math.Min(idx, _pages.Count - 1);
            bool back = false;
            // Trace with 5 pages, idx 2 and only page 0 visible. idx steps from 2 to 3 to 4
            // without finding a visible tab. The step past the end turns back to start-1 = 1, then
            // 0 is checked, found visible and returned on the fifth step.
            for (int i = 0; i < _pages.Count; i++)
            {
                if (idx < -1)
                    idx = -1;
                else if (idx >= _pages.Count)
                    idx = _pages.Count - 1;

                if (idx == -1)
                    return idx;

                if (_pages[idx].TabVisible)
                    return idx;
                else if (!back && idx + 1 < _pages.Count)
                    idx++;
                else if (!back)
                {
                    // The backward walk restarts just below the original position, so pages
                    // already checked going forward are not checked again.
                    back = true;
                    idx = start - 1;
                }
                else
                    idx--;
            }

            return -1;
        }

        /// <summary>
        /// Moves focus for the selected page. Focus goes to a control in tab order when asked, when
        /// tabs can't take focus, or when the page isn't a tab stop; otherwise it goes to the page
        /// itself.
        /// </summary>
        internal void _focusOnSelectedTab(bool focusOnControl)
        {
            C1DockingTabPage page = SelectedTab;
            if (page == null)
                return;

            if (focusOnControl || !_tabsCanFocus || !page.TabStop)
            {
                // Moves forward in tab order from the page, including nested controls and
                // wrapping. If no control is found, focus falls through to the page itself.
                if (SelectNextControl(page, true, true, true, true))
                    return;
            }

            page.Focus();
        }

        /// <summary>
        /// Steps one index with wrap-around and ignores TabVisible. With TabCount 4, index 3
        /// forward gives 0 and index 0 backward gives 3. With TabCount 0, forward gives 0 and
        /// backward gives -1.
        /// </summary>
        private int _nextIdx(int idx, bool fwd)
        {
            if (fwd)
            {
                if (++idx >= TabCount)
                    idx = 0;
            }
            else
            {
                if (--idx < 0)
                    idx = TabCount - 1;
            }

            return idx;
        }

        /// <summary>
        /// Recomputes every tab and page rectangle. It is skipped while initializing, while
        /// disposing, or while a layout is already running.
        /// </summary>
        private void InternalLayout()
        {
            if (_initializing || _updatingLayout>0 || _disposing)
                return;

            // Any call that arrives while the counter is above zero returns at once, including one
            // set off from inside these steps.
            _updatingLayout++;

            using (Graphics g = CreateGraphics())
            {
                // The order matters: CalcInnerRects needs _tabHeight from measuring, the layout
                // passes need _tabsArea, and the scroll rects and page size need the final tab
                // positions.
                CalcMaxTabSize(g);
                CalcInnerRects();

                if (_locked)
                {
                    if (UseRightToLeft)
                        LayoutLockedRight();
                    else
                        LayoutLocked();
                }
                else
                    LayoutNonLocked();

                CalcScrollRects();
                SetPageSize();
            }

            _updatingLayout--;
        }

        /// <summary>
        /// Sets _maxImage, then each page's TabRect size at the origin, then the common tab
        /// thickness _tabHeight. Positions are left to the layout passes.
        /// </summary>
        private void CalcMaxTabSize(Graphics g)
        {
            _tabHeight = 0;
            if (_imageList != null)
                _maxImage = _imageList.ImageSize.Width;
            else
                _maxImage = s_maxImage;

            // vert describes the strip in use: the locked orientation when _locked is set,
            // otherwise the dock's orientation.
            bool vert = ((_locked && _vert) || (!_locked && _dockVert));

            // _maxImage grows to the largest page image along the strip's thickness axis: width in
            // a vertical strip, height in a horizontal one. It starts from the image list's width
            // or from s_maxImage.
            foreach (C1DockingTabPage page in _pages)
            {
                Size imgSize = new Size(_maxImage, _maxImage);
                if (page.Image != null)
                    imgSize = page.Image.Size;

                if (vert && imgSize.Width > _maxImage)
                    _maxImage = imgSize.Width;
                else if (!vert && imgSize.Height > _maxImage)
                    _maxImage = imgSize.Height;
            }

            // The thickest measured tab sets _tabHeight, so all tabs share one thickness.
            foreach (C1DockingTabPage page in _pages)
            {
                Size ts = MeasureTabPage(g, page);
                page.TabRect = new Rectangle(0, 0, ts.Width, ts.Height);
                int tabDim = vert ? ts.Width : ts.Height;
                if (tabDim > _tabHeight)
                    _tabHeight = tabDim;
            }

            // A positive _itemSize.Height overrides the measured thickness.
            if (_itemSize.Height > 0)
                _tabHeight = _itemSize.Height;

            // The renderer's margin is added to each tab's length. Example, horizontal: tabs
            // measured 60x20 and 80x24 with margin (4,6) become 70x24 and 90x24. Hidden pages
            // measure empty but still get the margin and thickness here, so the layout passes test
            // TabVisible rather than relying on an empty rect.
            Point m = Renderer.GetTabMargin(_tabHeight);
            foreach (C1DockingTabPage page in _pages)
            {
                if (vert)
                    page.TabRect = new Rectangle(0, 0, _tabHeight, page.TabRect.Height + m.X+m.Y);
                else
                    page.TabRect = new Rectangle(0, 0, page.TabRect.Width + m.X+m.Y, _tabHeight);
            }
        }

        /// <summary>
        /// Computes _frameRect, the page area, and _tabsArea, the strip, from the client rectangle.
        /// </summary>
        private void CalcInnerRects()
        {
            Rectangle frameRect = ClientRectangle;
            Rectangle tabsArea = Rectangle.Empty;

            // When docking, each edge where EdgesCoincide reports None or CanResizeWholeSide gives
            // up _splitterWidth. Left and top move the origin; right and bottom only shrink the
            // rectangle.
            if (_docking)
            {
                if (EdgesCoincide(AnchorStyles.Left) == CanResize.None ||
                    EdgesCoincide(AnchorStyles.Left) == CanResize.CanResizeWholeSide)
                {
                    frameRect.X += _splitterWidth;
                    frameRect.Width -= _splitterWidth;
                }

                if (EdgesCoincide(AnchorStyles.Top) == CanResize.None ||
                    EdgesCoincide(AnchorStyles.Top) == CanResize.CanResizeWholeSide)
                {
                    frameRect.Y += _splitterWidth;
                    frameRect.Height -= _splitterWidth;
                }

                if (EdgesCoincide(AnchorStyles.Right) == CanResize.None ||
                    EdgesCoincide(AnchorStyles.Right) == CanResize.CanResizeWholeSide)
                {
                    frameRect.Width -= _splitterWidth;
                }

                if (EdgesCoincide(AnchorStyles.Bottom) == CanResize.None ||
                    EdgesCoincide(AnchorStyles.Bottom) == CanResize.CanResizeWholeSide)
                {
                    frameRect.Height -= _splitterWidth;
                }
            }

            // The strip exists only when tabs are shown, measured and present. When locked, it
            // also needs more than one visible tab or _showSingleTab. Otherwise _tabsArea stays
            // empty and the frame keeps all the space.
            if (ShowTabs && _tabHeight > 0 && _pages.Count > 0 &&
                (_pages.VisibleCount > 1 || _showSingleTab || !_locked))
            {
                // Example: _tabHeight 24, 2 rows and spacing 2 give a 50-pixel strip. With Top
                // alignment the frame loses 50 from its top, and the strip takes that band at the
                // frame's width.
                int tabsHeight = _tabHeight * _rowCount + _tabAreaSpacing;
                tabsArea = new Rectangle(frameRect.X, frameRect.Y, tabsHeight, tabsHeight);
                switch (_alignment)
                {
                    case TabAlignment.Top:
                        frameRect.Height -= tabsHeight;
                        frameRect.Y += tabsHeight;
                        tabsArea.Width = frameRect.Width;
                        break;
                    case TabAlignment.Left:
                        frameRect.Width -= tabsHeight;
                        frameRect.X += tabsHeight;
                        tabsArea.Height = frameRect.Height;
                        break;
                    case TabAlignment.Right:
                        frameRect.Width -= tabsHeight;
                        // The frame is narrowed first, so its new right edge is where the strip
                        // starts. Bottom uses the new bottom edge in the same way.
                        tabsArea.X = frameRect.Right;
                        tabsArea.Height = frameRect.Height;
                        break;
                    case TabAlignment.Bottom:
                        frameRect.Height -= tabsHeight;
                        tabsArea.Y = frameRect.Bottom;
                        tabsArea.Width = frameRect.Width;
                        break;
                }
            }

            _frameRect = frameRect;
            _tabsArea = tabsArea;
        }

        /// <summary>
        /// Places tabs left to right or top to bottom. Single-line tabs that don't fit are cut off
        /// for scrolling, unless in Fit mode; multiline tabs wrap into new rows, recorded in _rows.
        /// </summary>
        private void LayoutLocked()
        {
            if (_tabsArea.Width == 0 || _tabsArea.Height == 0)
                return;

            Point start;
            Point newLocationStart;

            // Each pass can change _rowCount and so the strip's size. The loop repeats only when
            // CalcInnerRects moves the strip, which happens for Right or Bottom alignment, since
            // those strips are placed after the frame's far edge.
            while (true)
            {
                start = _tabsArea.Location;
                // paddingX is the lead-in before the first tab and paddingY the end room; a tab
                // area border adds 2 to each.
                int paddingX = Renderer.GetStartIndent(this) + (_tabAreaBorder ? 2 : 0);
                int paddingY = Renderer.GetEndIndent(this) + (_tabAreaBorder ? 2 : 0);
                int tabsSpacing = TabsSpacing;

                if (_vert)
                    start.Y += paddingX;
                else
                    start.X += paddingX;

                // For Top and Left alignment the spacing lies on the outer side of the strip, so
                // tabs are pushed across it by _tabAreaSpacing.
                if (_alignment == TabAlignment.Top)
                    start.Y += _tabAreaSpacing;
                else if (_alignment == TabAlignment.Left)
                    start.X += _tabAreaSpacing;

                newLocationStart = start;
                int maxrow = 1;
                int row = 1;

                _visiblePageCount = 0;
                _lastVisible = _pages.Count - 1;

                // A first-visible index past the end, for example after pages were removed,
                // restarts at 0.
                if (_firstVisible > _pages.Count - 1)
                    _firstVisible = 0;
                _lastNotFit = false;

                _rows.Clear();

                int rowPageFirstIdx = 0;

                //Hide tabs before first visible tab
                for (int i = 0; i < _firstVisible; i++)
                {
                    _pages[i].TabRect = Rectangle.Empty;
                }

                //Calculate tab coordinates
                for (int i = _firstVisible; i < _pages.Count; i++)
                {
                    if (_pages[i] == null)
                        continue;

                    // Hidden pages get an empty rect and take no room or spacing.
                    if (!_pages[i].TabVisible)
                    {
                        _pages[i].TabRect = Rectangle.Empty;
                        continue;
                    }

                    Size ts = _pages[i].TabRect.Size;
                    if (ts.IsEmpty)
                        continue;

                    // Room held back at the strip's end: just the end indent for the last page
                    // when nothing is scrolled off, or in multiline; otherwise two scroll buttons.
                    // A close button and, in single-line, a tab list button add one _scrollW each
                    // when the caption is not shown.
                    int tabsa = (i == _pages.Count - 1 && _firstVisible == 0 || _multiline) ? paddingY : _scrollW * 2;
                    if (_canCloseTabs && !_showCaption)
                        tabsa += _scrollW;
                    if (_showTabList && !_showCaption && !_multiline)
                        tabsa += _scrollW;

                    // A tab overflows when its far edge passes the strip length minus the reserve.
                    // Single-line Fit mode never takes this branch, so every tab is placed and
                    // FitTabs shrinks them afterwards.
                    if ((((_vert && start.Y + ts.Height > _tabsArea.Height - tabsa) || (!_vert && start.X + ts.Width > _tabsArea.Width - tabsa))) &&
                        (_multiline || (_sizeMode != TabSizeModeEnum.Fit)))
                    {
                        // Multiline: the full row may be stretched, the next row starts one
                        // _tabHeight further across, and pages rowPageFirstIdx..i-1 are recorded
                        // as a row.
                        if (_multiline)
                        {
                            if (_sizeMode == TabSizeModeEnum.FillToEnd)
                                FillTabsToEnd(rowPageFirstIdx, i - 1, newLocationStart, start);

                            start = newLocationStart;
                            if (_vert)
                                start.X += _tabHeight * row;
                            else
                                start.Y += _tabHeight * row;

                            TabRow r = new TabRow(rowPageFirstIdx, (i - 1));
                            _rows.Add(r);

                            rowPageFirstIdx = i;
                            row++;
                        }
                        else
                        {
                            // Single-line: the reserve is recomputed for scroll buttons whenever
                            // there is more than one page.
                            tabsa = (_pages.Count > 1) ? _scrollW * 2 : paddingY;
                            if (_canCloseTabs && !_showCaption)
                                tabsa += _scrollW;
                            if (_showTabList && !_showCaption)
                                tabsa += _scrollW;

                            // Example: strip 300 long, start.X 250, tab 80x24, reserve 32. Then
                            // 330 > 268 overflows, and size = 300-32-250 = 18.
                            int size = (_vert ? _tabsArea.Height - tabsa - start.Y : _tabsArea.Width - tabsa - start.X);

                            // Since 18 is not above min(80,24) = 24, the page before becomes the
                            // last visible. A remaining gap larger than the tab's smaller side, or
                            // any gap above the reserve for page 0, instead shrinks this tab to
                            // fill it.
                            if ((size > Math.Min(ts.Height, ts.Width)) || (i == 0 && size > tabsa))
                            {
                                if (_vert)
                                    ts.Height = size;
                                else
                                    ts.Width = size;

                                _pages[i].TabRect = new Rectangle(start, ts);

                                _visiblePageCount++;
                                _lastVisible = i;
                                // if last one not fit - allow scroll
                                if (i == _pages.Count - 1 && _firstVisible < i)
                                    _lastNotFit = true;
                                break;
                            }
                            else
                            {
                                _lastVisible = i - 1;
                                break;
                            }
                        }
                    }

                    // The tab fits, or was wrapped to a new row: it takes its place in the current
                    // row.
                    _visiblePageCount++;
                    _pages[i].SetLocation(start);
                    _pages[i].Row = row;

                    // maxrow remembers the selected tab's row for MoveSelectedTabToLastRow.
                    if (i == _selectedIndex)
                        maxrow = row;

                    int tby = _pages[i].TabVisible ? tabsSpacing : 0;
                    if (!_vert)
                        start.X += ts.Width + tby;
                    else
                        start.Y += ts.Height + tby;
                }

                //Hide tabs after last visible tab
                for (int i = _lastVisible + 1; i < _pages.Count; i++)
                {
                    _pages[i].TabRect = Rectangle.Empty;
                }

                // Scrolling is active only with more than one page and with room to scroll either
                // way.
                _scrollActive = ((_pages.Count > 1) && (PrevActive() || NextActive()));

                // The final row always runs to the last page index.
                TabRow r1 = new TabRow(rowPageFirstIdx, _pages.Count - 1);
                _rows.Add(r1);

                // A changed row count changes the strip's thickness, so the rectangles are
                // recomputed.
                bool adjust = !(_rowCount == row);
                _rowCount = row;

                Point po = _tabsArea.Location;
                if (adjust)
                    CalcInnerRects();

                if (_multiline)
                {
                    // An unmoved strip finishes the pass: the last row is filled in FillToEnd mode
                    // and the selected tab's row is moved last. A moved strip restarts the whole
                    // pass.
                    if (po.Equals(_tabsArea.Location))
                    {
                        if (_sizeMode == TabSizeModeEnum.FillToEnd)
                            FillTabsToEnd(rowPageFirstIdx, _pages.Count - 1, newLocationStart, start);

                        MoveSelectedTabToLastRow(maxrow);
                    }
                    else
                        continue;
                }
                break;
            }

            // Single-line post-processing: Fit mode shrinks the tabs when more than one is
            // visible; FillToEnd stretches them only when nothing is scrolled.
            if (!_multiline)
            {
                if (_sizeMode == TabSizeModeEnum.Fit && _visiblePageCount > 1)
                    FitTabs(start);
                else if (!_scrollActive && _sizeMode == TabSizeModeEnum.FillToEnd)
                    FillTabsToEnd(0, _pages.Count - 1, newLocationStart, start);
            }

            // Non-Near alignment is applied only to single-line, unscrolled strips that aren't
            // filled to the end.
            if (!_multiline && !_scrollActive && _sizeMode != TabSizeModeEnum.FillToEnd)
            {
                if (AlignTabs != StringAlignment.Near)
                    ApplyTabsAlign();
            }

            // Every page, hidden or not, gets its inner rects from its final TabRect.
            for (int i = 0; i < _pages.Count; i++)
                CalcPageRects((C1DockingTabPage)_pages[i]);
        }

        /// <summary>
        /// Right-to-left version of LayoutLocked: tabs start at the strip's far end and are placed
        /// toward its origin.
        /// </summary>
        private void LayoutLockedRight()
        {
            // Returns only when the strip rectangle is entirely empty, which is a stricter test
            // than the zero-width-or-height check in LayoutLocked.
            if (_tabsArea.IsEmpty)
            {
                return;
            }

            Point start;
            Point newLocationStart;

            while (true)
            {
                // start begins at the strip's far edge, less the lead-in indent.
                start = _tabsArea.Location;

                if (_vert)
                    start.Y += _tabsArea.Height;
                else
                    start.X += _tabsArea.Width;

                int paddingX = Renderer.GetStartIndent(this) + (_tabAreaBorder ? 2 : 0);
                int paddingY = Renderer.GetEndIndent(this) + (_tabAreaBorder ? 2 : 0);
                int tabsSpacing = TabsSpacing;

                if (_vert)
                    start.Y -= paddingX;
                else
                    start.X -= paddingX;

                if (_alignment == TabAlignment.Top)
                    start.Y += _tabAreaSpacing;
                else if (_alignment == TabAlignment.Left)
                    start.X += _tabAreaSpacing;

                newLocationStart = start;
                int maxrow = 1;
                int row = 1;

                _visiblePageCount = 0;
                _lastVisible = _pages.Count - 1;

                if (_firstVisible > _pages.Count - 1)
                    _firstVisible = 0;
                _lastNotFit = false;

                _rows.Clear();

                int rowPageFirstIdx = 0;

                //Hide tabs before first visible tab
                for (int i = 0; i < _firstVisible; i++)
                {
                    _pages[i].TabRect = Rectangle.Empty;
                }

                //Calculate tab coordinates
                for (int i = _firstVisible; i < _pages.Count; i++)
                {
                    if (_pages[i] == null)
                        continue;

                    if (!_pages[i].TabVisible)
                    {
                        _pages[i].TabRect = Rectangle.Empty;
                        continue;
                    }

                    Size ts = _pages[i].TabRect.Size;
                    if (ts.IsEmpty)
                        continue;

                    int tabsa = (i == _pages.Count - 1 && _firstVisible == 0 || _multiline) ? paddingY : _scrollW * 2;
                    if (_canCloseTabs && !_showCaption)
                        tabsa += _scrollW;
                    if (_showTabList && !_showCaption && !_multiline)
                        tabsa += _scrollW;

                    // A tab overflows when its near edge would fall below the reserve, measured
                    // from zero.
                    if ((((_vert && start.Y - ts.Height < tabsa) ||
                        (!_vert && start.X - ts.Width < tabsa))) &&
                        (_multiline || (_sizeMode != TabSizeModeEnum.Fit)))
                    {
                        if (_multiline)
                        {
                            if (_sizeMode == TabSizeModeEnum.FillToEnd)
                                FillTabsToEnd(rowPageFirstIdx, i - 1, newLocationStart, start);

                            start = newLocationStart;
                            if (!_vert)
                                start.Y += _tabHeight * row;
                            else
                                start.X += _tabHeight * row;

                            TabRow r = new TabRow(rowPageFirstIdx, (i - 1));
                            _rows.Add(r);

                            rowPageFirstIdx = i;
                            row++;
                        }
                        else
                        {
                            tabsa = (_pages.Count > 1) ? _scrollW * 2 : paddingY;
                            if (_canCloseTabs && !_showCaption)
                                tabsa += _scrollW;
                            if (_showTabList && !_showCaption)
                                tabsa += _scrollW;

                            // The remaining room is everything between the reserve and the current
                            // position. A truncated tab is placed so that it ends at start.
                            int size = (_vert ? start.Y - tabsa : start.X - tabsa);

                            if ((size > Math.Min(ts.Height, ts.Width)) || ((i == 0) && (size > tabsa)))
                            {
                                if (!_vert)
                                {
                                    ts.Width = size;
                                    _pages[i].TabRect = new Rectangle(start.X - ts.Width, start.Y, ts.Width, ts.Height);
                                }
                                else
                                {
                                    ts.Height = size;
                                    _pages[i].TabRect = new Rectangle(start.X, start.Y - ts.Height, ts.Width, ts.Height);
                                }

                                _visiblePageCount++;
                                _lastVisible = i;
                                // if last one not fit - allow scroll
                                if (i == _pages.Count - 1 && _firstVisible < i)
                                    _lastNotFit = true;
                                break;
                            }
                            else
                            {
                                _lastVisible = i - 1;
                                break;
                            }
                        }
                    }

                    _visiblePageCount++;
                    // start moves back by the tab's length before SetLocation, so each location is
                    // the tab's near (left or top) edge.
                    if (!_vert)
                        start.X -= ts.Width;
                    else
                        start.Y -= ts.Height;
                    _pages[i].SetLocation(start);
                    _pages[i].Row = row;

                    if (i == _selectedIndex)
                        maxrow = row;

                    if (!_vert)
                        start.X -= tabsSpacing;
                    else
                        start.Y -= tabsSpacing;
                }

                //Hide tabs after last visible tab
                for (int i = _lastVisible + 1; i < _pages.Count; i++)
                {
                    _pages[i].TabRect = Rectangle.Empty;
                }

                _scrollActive = ((_pages.Count > 1) && (PrevActive() || NextActive()));

                TabRow r1 = new TabRow(rowPageFirstIdx, _pages.Count - 1);
                _rows.Add(r1);

                bool adjust = !(_rowCount == row);
                _rowCount = row;

                Point po = _tabsArea.Location;
                if (adjust)
                    CalcInnerRects();

                if (_multiline)
                {
                    if (po.Equals(_tabsArea.Location))
                    {
                        if (_sizeMode == TabSizeModeEnum.FillToEnd)
                            FillTabsToEnd(rowPageFirstIdx, _pages.Count - 1, newLocationStart, start);

                        MoveSelectedTabToLastRow(maxrow);
                    }
                    else
                        continue;
                }
                break;
            }

            if (!_multiline)
            {
                if (_sizeMode == TabSizeModeEnum.Fit && _visiblePageCount > 1)
                    FitTabs(start);
                else if (!_scrollActive && _sizeMode == TabSizeModeEnum.FillToEnd)
                    FillTabsToEnd(0, _pages.Count - 1, newLocationStart, start);
            }

            if (!_multiline && !_scrollActive && _sizeMode != TabSizeModeEnum.FillToEnd)
            {
                if (AlignTabs != StringAlignment.Near)
                    ApplyTabsAlign();
            }

            for (int i = 0; i < _pages.Count; i++)
                CalcPageRects((C1DockingTabPage)_pages[i]);
        }

        /// <summary>
        /// Fixed 2-pixel gap around tabs when not locked.
        /// </summary>
        internal int NonLockedSpacing
        {
            get { return 2; }
        }

        /// <summary>
        /// Places the tabs end to end along the dock's direction, then resizes this control to wrap
        /// them. The length is clamped to the dock's available size, and FitButtons shrinks the
        /// tabs when they are too long.
        /// </summary>
        private void LayoutNonLocked()
        {
            if (!_docking || TabCount == 0)
                return;

            CalviNixDock dock = _masterDock;
            // dockSize is the available length along the strip: height for a vertical dock, width
            // otherwise.
            Size avaliableSize = dock.GetAvaliableSize();
            int dockSize = _dockVert ? avaliableSize.Height : avaliableSize.Width;
            Point start = Point.Empty;
            // The starting offset keeps a gap on the open sides. Left starts at (0,2), Right and
            // Bottom at (2,2), Top and Fill at (2,0).
            switch (dock.Dock)
            {
                case DockStyle.Left:
                    start = new Point(0, NonLockedSpacing);
                    break;
                case DockStyle.Bottom:
                case DockStyle.Right:
                    start = new Point(NonLockedSpacing, NonLockedSpacing);
                    break;
                case DockStyle.Top:
                case DockStyle.Fill:
                    start = new Point(NonLockedSpacing, 0);
                    break;
            }

            C1DockingTabPage lastPage = null;

            for (int i = 0; i < TabCount; i++)
            {
                Size ts = _pages[i].TabRect.Size;
                // Hidden or unmeasured pages take no room, but they still get their page rects
                // below.
                if (!ts.IsEmpty && _pages[i].TabVisible)
                {
                    lastPage = _pages[i];
                    _pages[i].SetLocation(start);
                    if (!_dockVert)
                        start.X += ts.Width;
                    else
                        start.Y += ts.Height;
                }

                CalcPageRects((C1DockingTabPage)_pages[i]);
            }

            // The new size reaches the last placed tab's far corner plus the gap. Right and Bottom
            // docks leave the gap off the width or height respectively. Example: a Left dock whose
            // last tab ends at right 24 and bottom 212 gives 26x214. Dock values not listed leave
            // newSize empty.
            if (lastPage != null)
            {
                Size newSize = Size.Empty;
                switch (dock.Dock)
                {
                    case DockStyle.Top:
                    case DockStyle.Left:
                    case DockStyle.Fill:
                        newSize = new Size(
                            lastPage.TabRect.Right + NonLockedSpacing,
                            lastPage.TabRect.Bottom + NonLockedSpacing);
                        break;
                    case DockStyle.Right:
                        newSize = new Size(
                            lastPage.TabRect.Right,
                            lastPage.TabRect.Bottom + NonLockedSpacing);
                        break;
                    case DockStyle.Bottom:
                        newSize = new Size(
                            lastPage.TabRect.Right + NonLockedSpacing,
                            lastPage.TabRect.Bottom);
                        break;
                }

                // A strip longer than the available length is cut to dockSize, and FitButtons
                // refits the tabs into that size.
                if ((_dockVert ? newSize.Height : newSize.Width) > dockSize)
                {
                    if (_dockVert)
                        newSize.Height = dockSize;
                    else
                        newSize.Width = dockSize;

                    FitButtons(newSize);
                }

                // Size is assigned only when it changes.
                if (newSize.Width != Width || newSize.Height != Height)
                    Size = newSize;
            }
        }

        /// <summary>
        /// Measures text with wrapping at 1024 pixels and pads by one pixel before rounding. For
        /// example, 47.3x15.6 becomes 48x17. A null text is treated as empty.
        /// </summary>
        internal Size MeasureText(string text, Graphics g, StringFormat f)
        {
            if (text == null)
                text = string.Empty;

            // When _selectedTabBold is set, every tab is measured with the bold font, so tabs keep
            // their size when the selection changes.
            Font font = _selectedTabBold ? _boldfont : Font;
            SizeF sz = g.MeasureString(text, font, 1024, f);
            return new Size((int)Math.Round(sz.Width + 1.0f), (int)Math.Round(sz.Height + 1.0f));
        }

        /// <summary>
        /// Sets base.Text to a page caption: the only page's caption, or the selected page's, or
        /// page 0's when nothing is selected. An index past the end, or no pages at all, gives the
        /// empty string.
        /// </summary>
        private void SetText()
        {
            string s = string.Empty;
            int idx = _selectedIndex >= 0 ? _selectedIndex : 0;
            if (_pages.Count == 1)
                s = _pages[0].CaptionText;
            else if (idx < _pages.Count)
                s = _pages[idx].CaptionText;

            base.Text = s;
        }

        /// <summary>
        /// Returns one tab's size before margins, with Width along the text and Height across it,
        /// rotated for vertical strips. Hidden pages return Size.Empty.
        /// </summary>
        private Size MeasureTabPage(Graphics g, C1DockingTabPage page)
        {
            Size r = Size.Empty;

            if (!page.TabVisible)
                return r;

            StringFormat f = GetStringFormat();

            Size ts = MeasureText(page.Text, g, f);
            // Every page with an image reserves the same _maxImage square, so image tabs line up.
            Size imgSize = page.Image != null ? new Size(_maxImage, _maxImage) : Size.Empty;

            bool vert = ((_locked && _vert) || (!_locked && _dockVert));
            // A horizontal strip draws text horizontally for Horizontal or the enum's zero value;
            // a vertical strip does so only for an explicit Horizontal.
            bool doTextHorizontally = (!vert && ((_textDirection == TabTextDirectionEnum.Horizontal || (int)_textDirection == 0)) ||
                (vert && _textDirection == TabTextDirectionEnum.Horizontal));

            switch (_tabLook)
            {
                case ButtonLookFlags.Default:
                case ButtonLookFlags.TextAndImage:
                    // The image gap is added only when an image is present. When text is not drawn
                    // horizontally, the roles of _padding.X and _padding.Y swap.
                    int imagePaddingX = imgSize.IsEmpty ? 0 : _padding.X;
                    bool textOnLeftOrRight = TabLayoutInternal == ButtonLayoutEnum.TextOnLeft || TabLayoutInternal == ButtonLayoutEnum.TextOnRight;
                    if (textOnLeftOrRight && doTextHorizontally)
                        r = new Size(ts.Width + imagePaddingX + imgSize.Width + _padding.X * 2, Math.Max(ts.Height, imgSize.Height) + _padding.Y * 2);
                    else if (!textOnLeftOrRight && doTextHorizontally)
                        r = new Size(Math.Max(ts.Width, imgSize.Width) + _padding.X * 2, ts.Height + imagePaddingX + imgSize.Height + _padding.Y * 2);
                    else if (textOnLeftOrRight)
                        r = new Size(Math.Max(ts.Width, imgSize.Width) + _padding.Y * 2, ts.Height + imagePaddingX + imgSize.Height + _padding.X * 2);
                    else
                        r = new Size(ts.Width + imagePaddingX + imgSize.Width + _padding.Y * 2, Math.Max(ts.Height, imgSize.Height) + _padding.X * 2);
                    break;
                // Image-only tabs use _maxImage on both axes, whatever the page's own image is.
                case ButtonLookFlags.Image:
                    if (vert)
                        r = new Size(_maxImage + _padding.Y * 2, _maxImage + _padding.X * 2);
                    else
                        r = new Size(_maxImage + _padding.X * 2, _maxImage + _padding.Y * 2);
                    break;
                case ButtonLookFlags.Text:
                    // Example: text 48x17 with padding (6,3) drawn horizontally gives 60x23. Look
                    // values not listed leave the size empty.
                    if (doTextHorizontally)
                        r = new Size(ts.Width + _padding.X * 2, ts.Height + _padding.Y * 2);
                    else
                        r = new Size(ts.Width + _padding.Y * 2, ts.Height + _padding.X * 2);
                    break;
            }

            // A close box adds _scrollW to the tab's length only when locked and tabs can close.
            // With ActivePage it applies to the selected page only, so a change of selection
            // changes tab sizes.
            if ((CloseBox == CloseBoxPositionEnum.ActivePage && page.IsSelected) ||
                (CloseBox == CloseBoxPositionEnum.AllPages))
            {
                if (CanCloseTabs && _locked)
                {
                    if (vert)
                        r.Height += _scrollW;
                    else
                        r.Width += _scrollW;
                }
            }

            // A positive _itemSize.Width fixes the tab's length.
            if (_itemSize.Width > 0)
            {
                if (vert)
                    r.Height = _itemSize.Width;
                else
                    r.Width = _itemSize.Width;
            }

            // In User size mode, while locked, MeasureTab handlers get the computed length and
            // their Width replaces it.
            if (_sizeMode == TabSizeModeEnum.User && _locked)
            {
                MeasureTabEventArgs me = new MeasureTabEventArgs(g, page, vert ? r.Height : r.Width);
                OnMeasureTab(me);
                if (vert)
                    r.Height = me.Width;
                else
                    r.Width = me.Width;
            }

            return r;
        }
        #endregion

        #endregion
    }
}
