/*
 * Lays out the tab strip of a docking tab control and shows a page in a slide-out panel.
 * UpdateLayout drives each pass: MeasureTabs sizes every tab header and sets _tabHeight, and
 * CalculateTabAreas splits the client area into _frameRect and _tabsArea. Then LayoutTabsForward
 * or LayoutTabsReverse (a locked strip, left-to-right or right-to-left) or LayoutDockedPages
 * (unlocked, tabs along a dock edge) positions the headers. The strip layouts share _firstVisible,
 * _lastVisible, _rows, _rowCount and _scrollActive, and CalculateTabAreas must follow MeasureTabs
 * because the strip depth comes from _tabHeight. ShowSelectedPageInSlide moves the selected page
 * into _slide beside the dock.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Win.CalviNix.Design;
using C1.Win.CalviNix.Localization;
using C1.Win.CalviNix.Docking;
using C1.Win.CalviNix.Docking.Drawing;

namespace C1.Win.CalviNix
{
    public partial class C1DockingTab
    {
        #region Methods

        /// <summary>
        /// Moves the selected page into the _slide panel and opens it beside the dock, on the side
        /// away from the dock's edge, with _slideSize as its depth. Nothing happens while another
        /// call is in progress, when the parent is not a CalviNixDock, or when the owning form is
        /// missing or minimized.
        /// </summary>
        private void ShowSelectedPageInSlide(bool animate)
        {
            // _sliding is set below and cleared in the finally block, so a call that arrives while
            // the page is being moved into the slide returns at once.
            if (_sliding)
            {
                return;
            }

            // A parent that is not a CalviNixDock yields a null dock and so a null form, which
            // ends the call; past the check below, dock is known to be non-null.
            CalviNixDock dock = Parent as CalviNixDock;
            Form form = dock != null ? dock.FindForm() : null;
            if (form == null || form.WindowState == FormWindowState.Minimized)
            {
                return;
            }

            C1DockingTabPage page = _pages[_selectedIndex];
            // A slide that is shown but holds no page is hidden before the check below reads its
            // first control.
            if (_slide.IsShown && _slide.Controls.Count == 0)
            {
                _slide.HidePanel();
            }

            if (_slide.IsShown)
            {
                // When the slide already shows the selected page there is nothing to do; a
                // different page leads to ShowSlide being called with the animate flag before the
                // new page is placed.
                if (_slide.Controls[0] == page)
                {
                    return;
                }
                else
                {
                    ShowSlide(animate, true);
                }
            }

            // Any shown slide panel anywhere on the form, found by a depth-first search, is asked
            // to hide before this one is filled.
            TabSlidePanel activeSlide = FindActiveSlide(form);
            if (activeSlide != null)
            {
                activeSlide.RequestHide(false);
            }

            _sliding = true;

            try
            {
                // The font is copied from the page only when the two differ.
                if (!Equals(_slide.Font, page.Font))
                {
                    _slide.Font = page.Font;
                }

                // The tab's rectangle and index are recorded as the button that opened this slide.
                _activeSlideButton = page.TabRectangle;
                _activeSlideButtonIdx = _selectedIndex;

                Size size = Size.Empty;
                Point location = Point.Empty;
                // Bounds are relative to the dock, so converting them through the dock gives this
                // strip's screen rectangle; the second rectangle is the whole dock on screen,
                // converted through the dock's own parent.
                Rectangle dockScreenBounds = dock.RectangleToScreen(Bounds);
                Rectangle parentScreenBounds = dock.Parent.RectangleToScreen(dock.Bounds);

                // The slide sits against the strip on the side opposite the docked edge and spans
                // the dock's full other dimension. Example for Left: a strip at screen x 0 to 24
                // and a _slideSize of 200 give a 200-wide panel from x 24 to 224, level with the
                // dock's top. Fill is placed as Top, and any other Dock value leaves size and
                // location empty.
                switch (dock.Dock)
                {
                    case DockStyle.Left:
                        size = new Size(_slideSize, dock.Height);
                        location = new Point(dockScreenBounds.Right, parentScreenBounds.Top);
                        break;
                    case DockStyle.Top:
                    case DockStyle.Fill:
                        size = new Size(dock.Width, _slideSize);
                        location = new Point(parentScreenBounds.Left, dockScreenBounds.Bottom);
                        break;
                    case DockStyle.Right:
                        size = new Size(_slideSize, dock.Height);
                        location = new Point(dockScreenBounds.Left - _slideSize, parentScreenBounds.Top);
                        break;
                    case DockStyle.Bottom:
                        size = new Size(dock.Width, _slideSize);
                        location = new Point(parentScreenBounds.Left, dockScreenBounds.Top - _slideSize);
                        break;
                }

                // The computed point is in screen coordinates while the panel lives in the dock's
                // parent, so it is converted to that parent's client coordinates, and the panel is
                // moved to that parent if it is elsewhere.
                location = dock.Parent.PointToClient(location);
                if (_slide.Parent != dock.Parent)
                {
                    _slide.Parent = dock.Parent;
                }
                _slide.PlaceWindow(location, size);
                _slide.Size = size;
                _slide.BackColor = BackColor;
                // _slideParenting is true only for the duration of the Controls.Add call that
                // reparents the page into the slide.
                _slideParenting = true;
                _slide.Controls.Add(page);
                _slideParenting = false;
                // After the move the page is made visible and its pin button shows the auto-hide
                // state.
                page.Visible = true;
                page.PinButton = C1DockingTabPage.PinButtonPosition.AutoHide;

                // With animation the panel opens through AnimateShow and the method returns; the
                // finally block still clears _sliding on this path.
                if (animate)
                {
                    _slide.AnimateShow();
                    return;
                }

                _slide.ShowPanel();
            }
            finally
            {
                _sliding = false;
            }
        }

	    /// <summary>
	    /// Depth-first search for the first TabSlidePanel whose IsShown is true, following the
	    /// order of each Controls collection. A TabSlidePanel that is not shown is still searched
	    /// inside if it has children, while MdiClient children and childless controls are never
	    /// entered. Returns null when no shown panel exists.
	    /// </summary>
	    private TabSlidePanel FindActiveSlide(Control control)
		{
			TabSlidePanel activeSlide = null;
			foreach (Control child in control.Controls)
			{
				if (child is TabSlidePanel && (child as TabSlidePanel).IsShown)
					return child as TabSlidePanel;

				if (!(child is MdiClient) && child.Controls.Count > 0)
					activeSlide = FindActiveSlide(child);

				if (activeSlide != null)
					return activeSlide;
			}

			return null;
		}

        /// <summary>
        /// Once the assigned image list is disposed the reference is dropped, so MeasureTabs falls
        /// back to s_maxImage for the base image size.
        /// </summary>
        private void OnImageListDisposed(object sender, EventArgs e)
        {
            _imageList = null;
        }

        /// <summary>
        /// Reads and writes _focusSuppressed with no checks or side effects.
        /// </summary>
        internal bool SuppressTabFocus
        {
            get
            {
                return _focusSuppressed;
            }
            set
            {
                _focusSuppressed = value;
            }
        }

        /// <summary>
        /// Keeps _oldBounds.Size in step with the slide's size, but only for a non-empty size and
        /// only while the master dock holds exactly one control; otherwise the stored bounds stay
        /// as they were.
        /// </summary>
        private void OnSlidePanelSizeChanged(Object sender, EventArgs e)
        {
            if (!_slide.Size.IsEmpty && _masterDock.Controls.Count == 1)
            {
                _oldBounds.Size = _slide.Size;
            }
        }

        /// <summary>
        /// Returns the index of a page whose tab is visible, starting from i. The input is clamped
        /// to the range -1 to Count - 1, and -1 or an empty page list yields -1. Example with five
        /// pages where only index 1 is visible and i = 3: 3 and 4 fail, the end turns the search to
        /// 2, which fails, then 1 succeeds.
        /// </summary>
        private int ValidateVisibleTabIndex(int i)
        {
            // The number of passes is bounded by _pages.Count, so the search always ends. Once it
            // turns back from the end it continues below the starting index, so every index is
            // tested once.
            int start = -1;
            for (int count = 0; count < _pages.Count; count++)
            {
                if (i < -1)
                {
                    i = -1;
                }
                else if (i >= _pages.Count)
                {
                    i = _pages.Count - 1;
                }

                if (i == -1)
                    return i;

                if (start == -1)
                    start = i;

                if (_pages[i].TabVisible)
                {
                    return i;
                }

                if (i >= start && i + 1 < _pages.Count)
                {
                    i++;
                }
                else if (i >= start)
                {
                    i = start - 1;
                }
                else
                {
                    i--;
                }
            }

            // Reached only when every index was tested and none had a visible tab.
            return -1;
        }

        /// <summary>
        /// Moves keyboard focus for the selected page; with no selected page nothing happens. When
        /// only the page content should get focus, when tabs cannot take focus, or when the page is
        /// not a tab stop, focus goes to the next tab-stop control after the page in this control's
        /// order, entering nested containers and wrapping. If that finds nothing, or none of those
        /// conditions holds, the page itself is focused.
        /// </summary>
        internal void FocusSelectedTab(bool selectedOnly)
        {
            C1DockingTabPage page = SelectedTab;
            if (page == null)
            {
                return;
            }

            if (selectedOnly || !_tabsCanFocus || !page.TabStop)
            {
                if (this.SelectNextControl(page, true, true, true, true))
                {
                    return;
                }
            }

            page.Focus();
        }

        /// <summary>
        /// Gets the index of the next page or of the previous one, wrapping around at the ends
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="forward">Whether the next page should be forward</param>
        private int GetNextTabIndex(int index, bool forward)
        {
            // Hidden tabs are not skipped. Example with TabCount 4: index 3 forward gives 0 and
            // index 0 backward gives 3. With TabCount 0, forward gives 0 and backward gives -1.
            if (forward)
            {
                if ((index = index + 1) >= TabCount)
                    index = 0;
            }
            else
            {
                if ((index = index - 1) < 0)
                    index = TabCount - 1;
            }

            return index;
        }

        /// <summary>
        /// Runs one full layout pass. It returns at once during initialization or disposal, and a
        /// call made while a pass is already running returns too, because _updatingLayout stays
        /// above zero until the pass ends.
        /// </summary>
        private void UpdateLayout()
        {
            if (_initializing || _updatingLayout > 0 || _disposing)
            {
                return;
            }

            _updatingLayout++;
            // One Graphics is created for the pass and disposed at its end; the text measurement
            // in MeasureTabs uses it.
            using (Graphics g = CreateGraphics())
            {
                // Measure tabs
                MeasureTabs(g);
                // The strip depth used by CalculateTabAreas comes from _tabHeight, so this call
                // must follow MeasureTabs.
                CalculateTabAreas();

                // A locked control lays its tabs out as a strip, reversed under right-to-left
                // layout; otherwise the tabs are placed along the dock edge.
                if (_locked)
                {
                    if (IsRightToLeftLayout)
                    {
                        LayoutTabsReverse();
                    }
                    else
                    {
                        LayoutTabsForward();
                    }
                }
                else
                {
                    LayoutDockedPages();
                }

                // Buttons and page bounds are updated last, once the tab rectangles and both areas
                // are final.
                LayoutTabButtons();
                UpdatePageBounds();
            }
            _updatingLayout--;
        }

        /// <summary>
        /// Sizes every tab header and sets _tabHeight, the common thickness of the strip. Tab
        /// rectangles are left at the origin here; positions come from the layout methods. The
        /// image pass must run first because MeasureTabSize reserves a _maxImage square for each
        /// tab with an image.
        /// </summary>
        private void MeasureTabs(Graphics g)
        {
            _tabHeight = 0;
            // The base image size is the image list width, or s_maxImage without a list; it only
            // grows below.
            if (_imageList != null)
            {
                _maxImage = _imageList.ImageSize.Width;
            }
            else
            {
                _maxImage = s_maxImage;
            }

            // Text runs vertically when a locked control has a vertical strip or an unlocked one
            // is docked vertically; this picks which dimension counts as the thickness.
            bool textVert = _locked && _vert || !_locked && _dockVert;

            //Calculate max height of all bitmaps
            foreach (C1DockingTabPage tab in _pages)
            {
                // Each tab's image, or the base square when it has none, can raise _maxImage: its
                // width is compared for vertical text and its height otherwise.
                Size sizebmp = new Size(_maxImage, _maxImage);
                if (tab.Image != null)
                {
                    sizebmp = tab.Image.Size;
                }

                if (textVert && sizebmp.Width > _maxImage)
                {
                    _maxImage = sizebmp.Width;
                }
                else if (!textVert && sizebmp.Height > _maxImage)
                {
                    _maxImage = sizebmp.Height;
                }
            }

            //Calculate max height of tab header
            foreach (C1DockingTabPage tab in _pages)
            {
                // The thickness of each tab is its width for vertical text and its height
                // otherwise, and _tabHeight becomes the largest of these.
                Size sizehdr = MeasureTabSize(g, tab);
                tab.TabRectangle = new Rectangle(0, 0, sizehdr.Width, sizehdr.Height);
                int hdre = textVert ? sizehdr.Width : sizehdr.Height;
                if (hdre > _tabHeight)
                {
                    _tabHeight = hdre;
                }
            }

            // A positive _itemSize.Height replaces the measured thickness for every tab.
            if (_itemSize.Height > 0)
            {
                _tabHeight = _itemSize.Height;
            }

            // Every rectangle is rebuilt with the shared thickness, and both margin values are
            // added to its length. Example: horizontal tabs measured 60x20 and 80x22 with a margin
            // of (4, 4) give _tabHeight 22 and rectangles of 68x22 and 88x22.
            Point margin = TabRenderer.GetTabMargin(_tabHeight);
            foreach (C1DockingTabPage tab in _pages)
            {
                if (textVert)
                {
                    tab.TabRectangle = new Rectangle(0, 0, _tabHeight, tab.TabRectangle.Height + margin.X + margin.Y);
                }
                else
                {
                    tab.TabRectangle = new Rectangle(0, 0, tab.TabRectangle.Width + margin.X + margin.Y, _tabHeight);
                }
            }
        }

        /// <summary>
        /// Splits the client rectangle into _frameRect, the page area, and _tabsArea, the strip.
        /// When there is no strip to show, _tabsArea stays empty, which makes both strip layout
        /// methods return without placing tabs.
        /// </summary>
        private void CalculateTabAreas()
        {
            Rectangle cr = ClientRectangle;
            Rectangle tr = Rectangle.Empty;
            // While docking, _splitterWidth is reserved on every side whose dock relation is None
            // or NoShrink: the left and top sides move the origin in, the right and bottom sides
            // only reduce the size.
            if (_docking)
            {
                if ((GetDockRelation(AnchorStyles.Left) == DockRelation.None) 
                    || (GetDockRelation(AnchorStyles.Left) == DockRelation.NoShrink))
                {
                    cr.X += _splitterWidth;
                    cr.Width -= _splitterWidth;
                }

                if ((GetDockRelation(AnchorStyles.Top) == DockRelation.None) 
                    || (GetDockRelation(AnchorStyles.Top) == DockRelation.NoShrink))
                {
                    cr.Y += _splitterWidth;
                    cr.Height -= _splitterWidth;
                }

                if ((GetDockRelation(AnchorStyles.Right) == DockRelation.None) 
                    || (GetDockRelation(AnchorStyles.Right) == DockRelation.NoShrink))
                {
                    cr.Width -= _splitterWidth;
                }

                if ((GetDockRelation(AnchorStyles.Bottom) == DockRelation.None) 
                    || (GetDockRelation(AnchorStyles.Bottom) == DockRelation.NoShrink))
                {
                    cr.Height -= _splitterWidth;
                }
            }

            // A strip exists only when tabs are shown, have a measured height and there are pages;
            // a locked control also needs more than one visible tab unless _showSingleTab is set.
            if (ShowTabs && _tabHeight > 0 && (_pages.Count > 0))
            {
                if (_pages.VisibleCount > 1 || _showSingleTab || !_locked)
                {
                    // The strip depth covers all rows plus the spacing. Example: _tabHeight 22,
                    // _rowCount 2 and _tabAreaSpacing 2 give 46; with Top alignment on a 200x150
                    // client the strip spans y 0 to 46 and the frame starts at y 46 with height
                    // 104.
                    int cd = _tabHeight * _rowCount + _tabAreaSpacing;
                    tr = new Rectangle(cr.X, cr.Y, cd, cd);

                    switch (_alignment)
                    {
                        case TabAlignment.Top:
                            cr.Height -= cd;
                            cr.Y += cd;
                            tr.Width = cr.Width;
                            break;
                        case TabAlignment.Bottom:
                            cr.Height -= cd;
                            // For Bottom and Right the strip starts at the frame's new far edge,
                            // so its position moves whenever a change in row count changes the
                            // depth; the layout loops compare the strip location to detect this.
                            tr.Y = cr.Bottom;
                            tr.Width = cr.Width;
                            break;
                        case TabAlignment.Left:
                            cr.Width -= cd;
                            cr.X += cd;
                            tr.Height = cr.Height;
                            break;
                        case TabAlignment.Right:
                            cr.Width -= cd;
                            tr.X = cr.Right;
                            tr.Height = cr.Height;
                            break;
                    }
                }
            }

            _frameRect = cr;
            _tabsArea = tr;
        }

        /// <summary>
        /// Places the tabs of a locked left-to-right strip from the start point, along x, or along
        /// y when _vert is set, beginning at _firstVisible. Each pass assigns TabRectangle, Row,
        /// _visiblePageCount, _lastVisible, _lastNotFit and _rows; the outer loop repeats when
        /// scroll room must be reserved or when a change in row count moves the strip. Afterwards
        /// the tabs are fitted, filled or aligned according to _sizeMode and AlignTabs, and every
        /// page's content is laid out.
        /// </summary>
        private void LayoutTabsForward()
        {
            // An empty strip returns at once, before any rectangle is positioned and before any
            // page content is laid out.
            if (_tabsArea.Width == 0 || _tabsArea.Height == 0)
            {
                return;
            }

            // es tells whether room for two scroll buttons is reserved at the end of the strip:
            // always for a single row, and in multi-row mode only when tabs are scrolled off the
            // front. A pass that runs out of rows without it sets it and restarts.
            bool es = !IsMultiRowEnabled || _firstVisible > 0;
            bool rowsFitted = false;
            Point pos;
            Point rowStart;

            while (true)
            {
                // The start and end indents each grow by 2 when the strip draws a border.
                int b = _tabAreaBorder ? 2 : 0;
                int margin = TabRenderer.GetStartIndent(this) + b;
                int dd = TabRenderer.GetEndIndent(this) + b;
                int ds = this.TabsSpacing;

                //initial tab position
                pos = GetTabStartPoint(margin);
                rowStart = pos;
                int r = 1;
                int selRow = 1;
                bool restart = false;
                // Per-pass state is reset here, so a restarted pass begins from an empty row list
                // and zero counts; an out-of-range _firstVisible falls back to 0.
                _visiblePageCount = 0;
                _lastVisible = _pages.Count - 1;
                if (_firstVisible > _pages.Count - 1)
                {
                    _firstVisible = 0;
                }

                _lastNotFit = false;
                _rows.Clear();

                //calc start page index of the current row
                int rowStartIdx = 0;
                //calc bounds and row for each tab page
                for (int i = 0; i < _firstVisible; i++)
                {
                    //invisible tabs get an empty bounds
                    _pages[i].TabRectangle = Rectangle.Empty;
                }

                for (int i = _firstVisible; i < _pages.Count; i++)
                {
                    C1DockingTabPage page = _pages[i];
                    if (page == null)
                    {
                        continue;
                    }

                    if (!page.TabVisible)
                    {
                        page.TabRectangle = Rectangle.Empty;
                        continue;
                    }

                    //get tab size
                    Size hdsz = page.TabRectangle.Size;
                    // A visible tab with an empty measured size is skipped without being placed or
                    // counted.
                    if (hdsz.IsEmpty)
                    {
                        continue;
                    }

                    //there is no scroll buttons
                    int x = i == (_pages.Count - 1) && _firstVisible == 0 || !es ? dd : _scrollW * 2;
                    // The space kept free at the end is the end indent when the page is last and
                    // nothing is scrolled off, or when es is false (&& binds tighter than ||);
                    // otherwise it is two scroll button widths. AddReservedButtonWidth then
                    // adjusts that amount.
                    x = AddReservedButtonWidth(x);
                    // A tab is out of its row when its far edge would pass the strip length minus
                    // that free space.
                    bool outRow = _vert ? pos.Y + hdsz.Height > _tabsArea.Height - x: pos.X + hdsz.Width > _tabsArea.Width - x;
                    // In single-row Fit mode an overflowing tab is placed normally; FitTabsToArea
                    // shrinks the row after the loop.
                    if (outRow && (IsMultiRowEnabled || !(_sizeMode == TabSizeModeEnum.Fit)))
                    {
                        if (IsMultiRowEnabled)
                        {
                            //if we are in wrap mode and the tab page bound is exceeded

                            //if the wrap limit hadn't been exceeded
                            if (MaxRowCount <= 0 || _rows.Count < MaxRowCount - 1)
                            {
                                //fill pages of current row
                                if (MaxRowCount <= 0 && _sizeMode == TabSizeModeEnum.FillToEnd)
                                {
                                    ScaleTabWidths(rowStartIdx, i - 1, rowStart, pos, false);
                                }

                                //start from a new line
                                pos = rowStart;
                                // The next row starts at rowStart shifted across by one tab height
                                // per row made so far, so with _tabHeight 22 the second row begins
                                // 22 from the first and the third 44.
                                if (_vert)
                                {
                                    pos.X += _tabHeight * r;
                                }
                                else
                                {
                                    pos.Y += _tabHeight * r;
                                }

                                //store row indexes
                                PageRange oldRow = new PageRange(rowStartIdx, i - 1);
                                _rows.Add(oldRow);
                                //check if the first page of the prev row
                                //have the same height as the last page of this row
                                //if it is smaller then the header of the first page should be small
                                if (rowStartIdx == i - 1)
                                {
                                    C1DockingTabPage prevRowFirstPage = _pages[rowStartIdx];
                                    if (prevRowFirstPage != null)
                                    {
                                        Rectangle prevRowFirstBnd = prevRowFirstPage.TabRectangle;
                                        // When the finished row held a single tab, the space left
                                        // past its far corner is measured, and a negative result
                                        // is passed to ExpandPageRect for that tab.
                                        int h = GetRemainingTabSpace(new Point(prevRowFirstBnd.Right, prevRowFirstBnd.Bottom), dd);
                                        if (h < 0)
                                        {
                                            ExpandPageRect(prevRowFirstPage, h);
                                        }
                                    }
                                }

                                // The current page opens the new row and falls through to normal
                                // placement below.
                                rowStartIdx = i;
                                r++;
                            }
                            else
                            {
                                // The row limit is reached without scroll room reserved, so the
                                // pass restarts with es set, and the restarted pass keeps two
                                // scroll button widths free at the end.
                                if (!es)
                                {
                                    es = true;
                                    restart = true;
                                    break;
                                }

                                //the page does not fit
                                //check last row end position
                                int rx = GetRemainingTabSpace(pos, dd);

                                //if the specified tab visible part has a width more than 50% of the actual header tab
                                // or this is the first tab and there is no scroll buttons
                                if (rx > Math.Min(hdsz.Height, hdsz.Width) || i == 0 && rx > x)
                                {
                                    // The partly visible tab is cut to the remaining space and
                                    // counted; when it is the last page and tabs are scrolled off
                                    // the front, _lastNotFit records that the end is only partly
                                    // shown.
                                    if (_vert)
                                    {
                                        hdsz.Height = rx; //set the actual width of the visible part of the tab
                                    }
                                    else
                                    {
                                        hdsz.Width = rx;
                                    }

                                    page.TabRectangle = new Rectangle(pos, hdsz);
                                    if (_vert)
                                    {
                                        pos.Y += hdsz.Height;
                                    }
                                    else
                                    {
                                        pos.X += hdsz.Width;
                                    }

                                    _visiblePageCount++;
                                    _lastVisible = i;
                                    if (i == _pages.Count - 1 && _firstVisible < i)
                                    {
                                        _lastNotFit = true;
                                    }
                                }
                                else //the tab header can't be displayed, so show the previus tab
                                {
                                    // Otherwise the previous page becomes the last visible one,
                                    // but only when it lies after the end of the last stored row;
                                    // a negative remaining space is then passed to ExpandPageRect
                                    // for it.
                                    int prevPageIndex = i - 1;

                                    if (_rows.Count > 0)
                                    {
                                        PageRange lastRow = _rows[_rows.Count - 1];
                                        if (lastRow.end < prevPageIndex)
                                        {
                                            _lastVisible = prevPageIndex;
                                            if (rx < 0)
                                            {
                                                C1DockingTabPage prevPage = _pages[_lastVisible];
                                                if (prevPage != null)
                                                {
                                                    ExpandPageRect(prevPage, rx);
                                                }
                                            }
                                        }
                                    }
                                }

                                // The loop ends at the first tab that meets the row limit, so
                                // later pages get no position from this pass and are emptied
                                // below.
                                break;
                            }
                        }
                        else
                        {
                            //if wrap to lines mode is swiched off
                            //set tab size a part of tab bounds

                            int hdw = GetRemainingTabSpace(pos, dd);
                            // In single-row mode the overflowing tab is cut to the remaining space
                            // under the same test as the multi-row case; when the test fails,
                            // _lastVisible steps back to the previous page. Either way the loop
                            // ends.
                            if (hdw > Math.Min(hdsz.Height, hdsz.Width) || i == 0 && hdw > x)
                            {
                                //if the specified tab visible part has a width more than 50% of the actual header tab
                                // or this is the first tab and there is no scroll buttons

                                if (_vert)
                                {
                                    hdsz.Height = hdw; //set the actual width of the visible part of the tab
                                }
                                else
                                {
                                    hdsz.Width = hdw;
                                }

                                page.TabRectangle = new Rectangle(pos, hdsz);
                                _visiblePageCount++;
                                _lastVisible = i;
                                if (i == _pages.Count - 1 && _firstVisible < i)
                                {
                                    _lastNotFit = true;
                                }
                            }
                            else //the page doesn't fit
                            {
                                _lastVisible = i - 1;
                            }

                            break;
                        }
                    }

                    // Normal placement: the tab is counted, located at pos and given its row
                    // number, then pos moves on by its length plus TabsSpacing. The row of the
                    // selected page is kept for MoveTabRow.
                    _visiblePageCount++;

                    page.SetTabLocation(pos);
                    page.Row = r;//store the row index
                    if (i == _selectedIndex)
                    {
                        selRow = r;
                    }

                    int js = page.TabVisible ? ds : 0;
                    if (!_vert)
                    {
                        pos.X += hdsz.Width + js;
                    }
                    else
                    {
                        pos.Y += hdsz.Height + js;
                    }
                }

                // A restart repeats the whole pass with es now set.
                if (restart)
                    continue;

                // With more than one allowed row in FillToEnd mode, each stored row is stretched
                // from its last tab's far corner, limited to the tabs between _firstVisible and
                // _lastVisible.
                if (IsMultiRowEnabled && MaxRowCount > 1 && _sizeMode == TabSizeModeEnum.FillToEnd)
                {
                    //fill each complete row to exceed
                    foreach (PageRange row in _rows)
                    {
                        if (row.end >= 0)
                        {
                            Rectangle lastTabOfRow = _pages[row.end].TabRectangle;
                            Point p = _vert ? new Point(lastTabOfRow.Right, lastTabOfRow.Bottom) : new Point(lastTabOfRow.Right, lastTabOfRow.Top);

                            int realStart = Math.Max(_firstVisible, row.start);
                            int realEnd = Math.Min(_lastVisible, row.end);

                            ScaleTabWidths(realStart, realEnd, rowStart, p, es);
                        }
                    }
                }

                //all tabs after last visible has an empty bounds
                for (int i = _lastVisible + 1; i < _pages.Count; i++)
                {
                    _pages[i].TabRectangle = Rectangle.Empty;
                }

                // Scrolling is active only with more than one page and when CanScrollBack or
                // CanScrollForward reports a direction.
                _scrollActive = _pages.Count > 1 && (CanScrollBack() || CanScrollForward());

                //save the last row
                PageRange lrow = new PageRange(rowStartIdx, _pages.Count - 1);
                // The last row is stored as ending at the final page index, even when later pages
                // did not fit.
                _rows.Add(lrow);

                //calc tab area: the tab area size and position may be changed
                bool rowChanged = _rowCount != r;
                // A different row count changes the strip depth, so the areas are recomputed with
                // the new _rowCount.
                _rowCount = r;
                Point loc = _tabsArea.Location;
                if (rowChanged)
                    CalculateTabAreas();

                // A single row needs no further passes; rowsFitted stays false, which sends it to
                // the fit and fill steps below.
                if (!IsMultiRowEnabled)
                    break;

                // When the recomputed strip has moved, as it does for Bottom and Right alignment,
                // the whole pass runs again against the new area.
                if (!loc.Equals(_tabsArea.Location))
                    continue;//recalc

                if (_sizeMode == TabSizeModeEnum.FillToEnd)
                {
                    //fill last row to fit the tab area
                    ScaleTabWidths(rowStartIdx, _pages.Count - 1, rowStart, pos, es);
                }

                // Once the rows are stable, the row holding the selected tab is passed to
                // MoveTabRow.
                MoveTabRow(selRow);
                rowsFitted = true;
                break;
            }

            // rowsFitted is false only on the single-row path. Fit mode with more than one placed
            // tab shrinks the row into the area; FillToEnd without scrolling stretches every tab
            // to the end.
            if (!rowsFitted)
            {
                if (_sizeMode == TabSizeModeEnum.Fit && _visiblePageCount > 1)
                {
                    FitTabsToArea(pos);
                }
                else if (!_scrollActive && _sizeMode == TabSizeModeEnum.FillToEnd)
                {
                    ScaleTabWidths(0, _pages.Count - 1, rowStart, pos, false);
                }
            }

            // AlignTabs is applied only to a single row that does not scroll and is not filled to
            // the end.
            if (!IsMultiRowEnabled && !_scrollActive && _sizeMode != TabSizeModeEnum.FillToEnd && AlignTabs != StringAlignment.Near)
            {
                ApplyTabAlignment();
            }

            // Each page's content is laid out after its tab rectangle is final, including pages
            // whose tabs are hidden or emptied.
            for (int i = 0; i < _pages.Count; i++)
            {
                LayoutPageContent(_pages[i]);
            }
        }

        /// <summary>
        /// Mirrors LayoutTabsForward for right-to-left layout: pos moves back from the start point,
        /// each tab's location is taken after its length is subtracted, so the stored point is its
        /// left or top edge. Here ds is the end indent, js the spacing and l the row of the
        /// selected tab.
        /// </summary>
        private void LayoutTabsReverse()
        {
            if (_tabsArea.IsEmpty)
            {
                return;
            }

            bool es = !IsMultiRowEnabled || _firstVisible > 0;
            bool rowsFitted = false;
            Point pos;
            Point rowStart;

            while (true)
            {
                int b = _tabAreaBorder ? 2 : 0;
                int margin1 = TabRenderer.GetStartIndent(this) + b;
                int ds = TabRenderer.GetEndIndent(this) + b;
                int js = this.TabsSpacing;

                //initial tab position
                pos = GetTabStartPoint(margin1);
                rowStart = pos;
                int r = 1;
                int l = 1;
                bool restart = false;
                _visiblePageCount = 0;
                _lastVisible = _pages.Count - 1;
                if (_firstVisible > _pages.Count - 1)
                {
                    _firstVisible = 0;
                }

                _lastNotFit = false;
                _rows.Clear();

                //calc start page index of the current row
                int rowStartIdx = 0;
                //calc bounds and row for each tab page
                for (int i = 0; i < _firstVisible; i++)
                {
                    //invisible tabs get an empty bounds
                    _pages[i].TabRectangle = Rectangle.Empty;
                }

                for (int i = _firstVisible; i < _pages.Count; i++)
                {
                    C1DockingTabPage page = _pages[i];
                    if (page == null)
                    {
                        continue;
                    }

                    if (!page.TabVisible)
                    {
                        page.TabRectangle = Rectangle.Empty;
                        continue;
                    }

                    //get tab size
                    Size hdsz = page.TabRectangle.Size;
                    if (hdsz.IsEmpty)
                    {
                        continue;
                    }

                    //there is no scroll buttons
                    int x = i == (_pages.Count - 1) && _firstVisible == 0 || !es ? ds : _scrollW * 2;
                    x = AddReservedButtonWidth(x);
                    // Overflow is tested at the near edge: the tab is out of its row when its new
                    // left or top edge would fall below the reserved space x.
                    bool outRow = _vert ? pos.Y - hdsz.Height < x : pos.X - hdsz.Width < x;
                    if (outRow && (IsMultiRowEnabled || !(_sizeMode == TabSizeModeEnum.Fit)))
                    {
                        if (IsMultiRowEnabled)
                        {
                            //if we are in wrap mode and the tab page bound is exceeded to the LEFT

                            //if the wrap limit hadn't been exceeded
                            if (MaxRowCount <= 0 || _rows.Count < MaxRowCount - 1)
                            {
                                //fill pages of current row
                                if (MaxRowCount <= 0 && _sizeMode == TabSizeModeEnum.FillToEnd)
                                {
                                    ScaleTabWidths(rowStartIdx, i - 1, rowStart, pos, false);
                                }

                                //start from a new line
                                pos = rowStart;
                                // Rows stack as in the forward layout: each new row moves down, or
                                // right when _vert is set, by one tab height per finished row.
                                if (!_vert)
                                {
                                    pos.Y += _tabHeight * r;
                                }
                                else
                                {
                                    pos.X += _tabHeight * r;
                                }

                                //store row indexes
                                PageRange oldRow = new PageRange(rowStartIdx, i - 1);
                                _rows.Add(oldRow);
                                //check if the first page of the prev row
                                //have the same height as the last page of this row
                                //if it is smaller then the header of the first page should be small
                                if (rowStartIdx == i - 1)
                                {
                                    C1DockingTabPage prevRowFirstPage = _pages[rowStartIdx];
                                    if (prevRowFirstPage != null)
                                    {
                                        // For a single-tab row the remaining space is measured
                                        // from the tab's top-left corner, the end the row grows
                                        // toward in this direction.
                                        int h = GetRemainingTabSpace(prevRowFirstPage.TabRectangle.Location, ds);
                                        if (h < 0)
                                        {
                                            ExpandPageRect(prevRowFirstPage, h);
                                        }
                                    }
                                }

                                rowStartIdx = i;
                                r++;
                            }
                            else
                            {
                                if (!es)
                                {
                                    es = true;
                                    restart = true;
                                    break;
                                }

                                //the page does not fit
                                //check last row end position

                                int rx = GetRemainingTabSpace(pos, ds);

                                //if the specified tab visible part has a width more than 50% of the actual header tab
                                // or this is the first tab and there is no scroll buttons
                                if (rx > Math.Min(hdsz.Height, hdsz.Width) || i == 0 && rx > x)
                                {
                                    // The cut tab is moved back by its reduced length, so its
                                    // rectangle ends where the previous one began.
                                    if (!_vert)
                                    {
                                        hdsz.Width = rx; //set the actual width of the visible part of the tab
                                        pos.X -= hdsz.Width;
                                    }
                                    else
                                    {
                                        hdsz.Height = rx;
                                        pos.Y -= hdsz.Height;
                                    }

                                    page.TabRectangle = new Rectangle(pos.X, pos.Y, hdsz.Width, hdsz.Height);
                                    _visiblePageCount++;
                                    _lastVisible = i;
                                    if (i == _pages.Count - 1 && _firstVisible < i)
                                    {
                                        _lastNotFit = true;
                                    }
                                }
                                else //the tab header can't be displayed, so show the previus tab
                                {
                                    // Same fallback as the forward layout, except that the
                                    // previous page is also accepted when it is itself the end of
                                    // the last stored row.
                                    int prevPageIndex = i - 1;

                                    if (_rows.Count > 0)
                                    {
                                        PageRange lastRow = _rows[_rows.Count - 1];
                                        if (lastRow.end <= prevPageIndex)
                                        {
                                            _lastVisible = prevPageIndex;
                                            if (rx < 0)
                                            {
                                                C1DockingTabPage prevPage = _pages[_lastVisible];
                                                if (prevPage != null)
                                                {
                                                    ExpandPageRect(prevPage, rx);
                                                }
                                            }
                                        }
                                    }
                                }

                                break;
                            }
                        }
                        else
                        {
                            //if wrap to lines mode is swiched off
                            //set tab size a part of tab bounds

                            int hdw = GetRemainingTabSpace(pos, ds);
                            if (hdw > Math.Min(hdsz.Height, hdsz.Width) || i == 0 && hdw > x)
                            {
                                //if the specified tab visible part has a width more than 50% of the actual header tab
                                // or this is the first tab and there is no scroll buttons
                                if (!_vert)
                                {
                                    hdsz.Width = hdw; //set the actual width of the visible part of the tab
                                    // In single-row mode the cut tab's rectangle extends back from
                                    // pos; pos itself is not moved because the loop ends here.
                                    _pages[i].TabRectangle = new Rectangle(pos.X - hdsz.Width, pos.Y, hdsz.Width, hdsz.Height);
                                }
                                else
                                {
                                    hdsz.Height = hdw;
                                    page.TabRectangle = new Rectangle(pos.X, pos.Y - hdsz.Height, hdsz.Width, hdsz.Height);
                                }

                                _visiblePageCount++;
                                _lastVisible = i;
                                if (i == _pages.Count - 1 && _firstVisible < i)
                                {
                                    _lastNotFit = true;
                                }
                            }
                            else //the page doesn't fit
                            {
                                _lastVisible = i - 1;
                            }

                            break;
                        }
                    }

                    // Normal placement subtracts the tab's length before SetTabLocation and the
                    // spacing after it.
                    _visiblePageCount++;

                    if (!_vert)
                    {
                        pos.X -= hdsz.Width;
                    }
                    else
                    {
                        pos.Y -= hdsz.Height;
                    }

                    page.SetTabLocation(pos);
                    page.Row = r;//store the row index
                    if (i == _selectedIndex)
                    {
                        l = r;
                    }

                    if (!_vert)
                    {
                        pos.X -= js;
                    }
                    else
                    {
                        pos.Y -= js;
                    }
                }

                if (restart)
                    continue;

                if (IsMultiRowEnabled && MaxRowCount > 1 && _sizeMode == TabSizeModeEnum.FillToEnd)
                {
                    //fill each complete row to exceed
                    foreach (PageRange row in _rows)
                    {
                        if (row.end >= 0)
                        {
                            Rectangle lastTabOfRow = _pages[row.end].TabRectangle;
                            // Rows are stretched from their last tab's left edge, taking its top
                            // for a vertical strip and its bottom for a horizontal one.
                            Point p = _vert ? new Point(lastTabOfRow.Left, lastTabOfRow.Top) : new Point(lastTabOfRow.Left, lastTabOfRow.Bottom);

                            int realStart = Math.Max(_firstVisible, row.start);
                            int realEnd = Math.Min(_lastVisible, row.end);

                            ScaleTabWidths(realStart, realEnd, rowStart, p, es);
                        }
                    }
                }

                //all tabs after last visible has an empty bounds
                for (int i = _lastVisible + 1; i < _pages.Count; i++)
                {
                    _pages[i].TabRectangle = Rectangle.Empty;
                }

                _scrollActive = _pages.Count > 1 && (CanScrollBack() || CanScrollForward());

                //save the last row
                PageRange lrow = new PageRange(rowStartIdx, _pages.Count - 1);
                _rows.Add(lrow);

                //calc tab area: the tab area size and position may be changed
                bool rowChanged = _rowCount != r;
                _rowCount = r;
                Point loc = _tabsArea.Location;
                if (rowChanged)
                    CalculateTabAreas();

                if (!IsMultiRowEnabled)
                    break;

                if (!loc.Equals(_tabsArea.Location))
                    continue;//recalc

                if (_sizeMode == TabSizeModeEnum.FillToEnd)
                {
                    //fill last row to fit the tab area
                    ScaleTabWidths(rowStartIdx, _pages.Count - 1, rowStart, pos, es);
                }

                MoveTabRow(l);
                rowsFitted = true;
                break;
            }

            // Same single-row fit, fill and alignment steps as the forward layout.
            if (!rowsFitted)
            {
                if (_sizeMode == TabSizeModeEnum.Fit && _visiblePageCount > 1)
                {
                    FitTabsToArea(pos);
                }
                else if (!_scrollActive && _sizeMode == TabSizeModeEnum.FillToEnd)
                {
                    ScaleTabWidths(0, _pages.Count - 1, rowStart, pos, false);
                }
            }

            if (!IsMultiRowEnabled && !_scrollActive && _sizeMode != TabSizeModeEnum.FillToEnd && AlignTabs != StringAlignment.Near)
            {
                ApplyTabAlignment();
            }

            for (int i = 0; i < _pages.Count; i++)
            {
                LayoutPageContent(_pages[i]);
            }
        }

        /// <summary>
        /// Fixed 2-pixel offset used by LayoutDockedPages for the starting position and the final
        /// size.
        /// </summary>
        internal int DockEdgeOffset
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// For an unlocked, docking control, places the visible tabs in one line from a start point
        /// set by the master dock's edge, then resizes this control to end just past the last tab.
        /// Hidden tabs and tabs with an empty size are not advanced over, but every page's content
        /// is laid out.
        /// </summary>
        private void LayoutDockedPages()
        {
            if (!_docking || TabCount == 0)
            {
                return;
            }

            Size maxSize = _masterDock.GetEffectiveSize();
            int maxLength = _dockVert ? maxSize.Height : maxSize.Width;
            Point pos = Point.Empty;
            C1DockingTabPage lastPage;
            DockStyle dockStyle = _masterDock.Dock;
            // The start is DockEdgeOffset along the line, and also across it for Bottom and Right;
            // Left starts at x 0, Top and Fill at y 0, and any other Dock value at the origin.
            switch (dockStyle)
            {
                case DockStyle.Left:
                    pos = new Point(0, DockEdgeOffset);
                    break;
                case DockStyle.Bottom:
                case DockStyle.Right:
                    pos = new Point(DockEdgeOffset, DockEdgeOffset);
                    break;
                case DockStyle.Top:
                case DockStyle.Fill:
                    pos = new Point(DockEdgeOffset, 0);
                    break;
            }

            lastPage = null;
            for (int i = 0; i < TabCount; i++)
            {
                Size tabSize = _pages[i].TabRectangle.Size;
                if (!tabSize.IsEmpty && _pages[i].TabVisible)
                {
                    lastPage = _pages[i];
                    _pages[i].SetTabLocation(pos);
                    if (!_dockVert)
                    {
                        pos.X += tabSize.Width;
                    }
                    else
                    {
                        pos.Y += tabSize.Height;
                    }
                }

                LayoutPageContent(_pages[i]);
            }

            // The new size reaches the last tab's far corner plus DockEdgeOffset, without the
            // offset on the height for Bottom and on the width for Right. Example for Left with
            // _dockVert set: three 24x60 tabs placed at y 2, 62 and 122 give a size of 26 by 184.
            if (lastPage != null)
            {
                Size newSize = Size.Empty;
                dockStyle = _masterDock.Dock;
                switch (dockStyle)
                {
                    case DockStyle.Top:
                    case DockStyle.Left:
                    case DockStyle.Fill:
                        newSize = new Size(lastPage.TabRectangle.Right + DockEdgeOffset, lastPage.TabRectangle.Bottom + DockEdgeOffset);
                        break;
                    case DockStyle.Right:
                        newSize = new Size(lastPage.TabRectangle.Right, lastPage.TabRectangle.Bottom + DockEdgeOffset);
                        break;
                    case DockStyle.Bottom:
                        newSize = new Size(lastPage.TabRectangle.Right + DockEdgeOffset, lastPage.TabRectangle.Bottom);
                        break;
                }

                // The length along the line is capped at the master dock's effective size, and
                // when it is capped SizePagesEvenly receives the capped size; Size is assigned
                // only when it differs from the current one.
                if (_dockVert ? newSize.Height > maxLength : newSize.Width > maxLength)
                {
                    if (_dockVert)
                    {
                        newSize.Height = maxLength;
                    }
                    else
                    {
                        newSize.Width = maxLength;
                    }

                    SizePagesEvenly(newSize);
                }

                if (newSize.Width != Width || newSize.Height != Height)
                {
                    Size = newSize;
                }
            }
        }

        /// <summary>
        /// Measures with the bold font whenever _selectedTabBold is set, regardless of which tab is
        /// selected, and treats null text as empty. The layout width is 1024 and each dimension
        /// gets 1 pixel before rounding: 57.3 by 15.6 becomes 58 by 17.
        /// </summary>
        internal Size MeasureTabText(string text, Graphics g, StringFormat format)
        {
            if (text == null)
            {
                text = "";
            }

            Font font = _selectedTabBold ? _boldfont : Font;
            SizeF sz = g.MeasureString(text, font, 1024, format);
            return new Size((int)Math.Round(sz.Width + 1), (int)Math.Round(sz.Height + 1));
        }

        /// <summary>
        /// Sets the control's base text to the caption of the selected page, or of the first page
        /// when no page is selected. A single page always supplies its caption; an empty list or an
        /// out-of-range index leaves the text empty.
        /// </summary>
        private void UpdateCaption()
        {
            string s = string.Empty;
            int tindex = _selectedIndex >= 0 ? _selectedIndex : 0;
            if (_pages.Count == 1)
            {
                s = _pages[0].CaptionText;
            }
            else if (tindex < _pages.Count)
            {
                s = _pages[tindex].CaptionText;
            }

            base.Text = s;
        }

        /// <summary>
        /// Calcutes the size of a single tab
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="page">C1DockingTabPage</param>
        /// <returns>The size of a tab</returns>
        private Size MeasureTabSize(Graphics g, C1DockingTabPage page)
        {
            Size s = Size.Empty;
            // A hidden tab measures as empty, which makes the strip layouts skip it.
            if (!page.TabVisible)
            {
                return s;
            }

            StringFormat format = this.GetTextStringFormat();
            Size textsize = this.MeasureTabText(page.Text, g, format);
            // Tabs with an image reserve the shared _maxImage square rather than their own image
            // size, so all image tabs match.
            Size picsize = page.Image != null ? new Size(_maxImage, _maxImage) : Size.Empty;
            bool textVert = _locked && _vert || !_locked && _dockVert;
            // Text lies horizontally along a horizontal strip for the Horizontal or Auto
            // direction, and across a vertical strip only for Horizontal.
            bool textHorz = !textVert && (_textDirection == TabTextDirectionEnum.Horizontal || _textDirection == TabTextDirectionEnum.Auto)
                || textVert && _textDirection == TabTextDirectionEnum.Horizontal;

            // Any _tabLook value not listed here leaves the size empty before the adjustments
            // below.
            switch (_tabLook)
            {
                case ButtonLookFlags.Default:
                case ButtonLookFlags.TextAndImage:
                    // isw is a gap of _padding.X between text and image, used only when there is
                    // an image. isVert is set when text sits beside the image, so the widths add;
                    // otherwise the heights add, and for non-horizontal text the padding axes
                    // swap. Example: text 50x15, image square 16, padding (4, 3), text beside
                    // image, horizontal text: 50 + 4 + 16 + 8 = 78 wide and max(15, 16) + 6 = 22
                    // high.
                    int isw = picsize.IsEmpty ? 0 : _padding.X;
                    bool isVert = EffectiveTabLayout == ButtonLayoutEnum.TextOnLeft || EffectiveTabLayout == ButtonLayoutEnum.TextOnRight;
                    if (isVert && textHorz)
                    {
                        s = new Size(textsize.Width + isw + picsize.Width + _padding.X * 2, Math.Max(textsize.Height, picsize.Height) + _padding.Y * 2);
                    }
                    else if (!isVert && textHorz)
                    {
                        s = new Size(Math.Max(textsize.Width, picsize.Width) + _padding.X * 2, textsize.Height + isw + picsize.Height + _padding.Y * 2);
                    }
                    else if (isVert)
                    {
                        s = new Size(Math.Max(textsize.Width, picsize.Width) + _padding.Y * 2, textsize.Height + isw + picsize.Height + _padding.X * 2);
                    }
                    else
                    {
                        s = new Size(textsize.Width + isw + picsize.Width + _padding.Y * 2, Math.Max(textsize.Height, picsize.Height) + _padding.X * 2);
                    }

                    break;
                case ButtonLookFlags.Image:
                    if (textVert)
                    {
                        // Image only: a padded _maxImage square, with the padding axes swapped for
                        // vertical text.
                        s = new Size(_maxImage + _padding.Y * 2, _maxImage + _padding.X * 2);
                    }
                    else
                    {
                        s = new Size(_maxImage + _padding.X * 2, _maxImage + _padding.Y * 2);
                    }

                    break;
                case ButtonLookFlags.Text:
                    // Text only: the padded text size, with the padding axes swapped when the text
                    // is not horizontal.
                    if (textHorz)
                    {
                        s = new Size(textsize.Width + _padding.X * 2, textsize.Height + _padding.Y * 2);
                    }
                    else
                    {
                        s = new Size(textsize.Width + _padding.Y * 2, textsize.Height + _padding.X * 2);
                    }

                    break;
            }

            //extend tab size for close button drawing
            if ((CloseBox == CloseBoxPositionEnum.ActivePage && page.IsSelected) || CloseBox == CloseBoxPositionEnum.AllPages)
            {
                // The close box adds _scrollW to the tab's length only in a locked strip that
                // allows closing, and only for the selected page unless the box is on all pages.
                if (CanCloseTabs && _locked)
                {
                    if (textVert)
                    {
                        s.Height += _scrollW;
                    }
                    else
                    {
                        s.Width += _scrollW;
                    }
                }
            }

            //extend tab size to a specified width
            if (_itemSize.Width > 0)
            {
                // A positive _itemSize.Width replaces the length outright, including any close box
                // room added above.
                if (textVert)
                {
                    s.Height = _itemSize.Width;
                }
                else
                {
                    s.Width = _itemSize.Width;
                }
            }

            if (_sizeMode == TabSizeModeEnum.User && _locked)
            {
                // In User size mode a locked strip raises MeasureTab with the current length and
                // takes back the event's Width as the new length; the thickness is not offered to
                // the handler.
                MeasureTabEventArgs mtEventArgs = new MeasureTabEventArgs(g, page, (textVert) ? s.Height : s.Width);
                OnMeasureTab(mtEventArgs);
                if (textVert)
                {
                    s.Height = mtEventArgs.Width;
                }
                else
                {
                    s.Width = mtEventArgs.Width;
                }
            }

            return s;
        }

        #endregion
    }
}
