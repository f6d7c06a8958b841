using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix.Docking;
using C1.Win.CalviNix.Docking.Drawing;

namespace C1.Win.CalviNix
{
    public partial class C1DockingTab : Control, System.ComponentModel.ISupportInitialize, IC1StyledControl, IDocking, IControlsChanged,
        C1.Win.CalviNix.Docking.Drawing.IDockingTab, C1.Win.CalviNix.Docking.Drawing.ITabScrollButtons, C1.Win.CalviNix.Docking.Drawing.IFontOwner,
        C1.Win.C1Themes.Shared.IC1ThemeControl, C1.Win.C1Themes.Shared.IC1ThemeControlEx
    {
        #region Private methods

        /// <summary>
        /// Hides the open slide and moves its page back into this control. It returns at once if a
        /// slide operation is already running or the slide is not visible. The depth of the slide
        /// is saved in _slideSize, so the next _slideShow opens it at the same size. When
        /// fromSlideShow is true, the call comes from _slideShow swapping pages, and focus held by
        /// the page is cleared before the page is hidden.
        /// </summary>
        private void _slideHide(bool animate, bool fromSlideShow)
        {
            Form frm = null;

            // hide page from slide window
            if (_sliding || !_slide.IsVisible)
                return;

            // Re-entrancy guard shared with _slideShow: while it is true, both methods return
            // immediately. The finally block resets it even if hiding throws.
            _sliding = true;

            try
            {
                // Keeps the slide's font equal to this control's font while it hides; _slideShow
                // switches it to the page font when it opens.
                if (!Equals(_slide.Font, this.Font))
                    _slide.Font = this.Font;

                // Clears the tab marked as the open slide; index -1 means no tab is the active
                // slide button.
                _activeSlideButton = Rectangle.Empty;
                _activeSlideButtonIdx = -1;

                // Records the slide's depth across the dock: its width when the master dock is not
                // horizontal, its height otherwise. Example: a 200x400 slide beside a
                // non-horizontal dock stores 200, which _slideShow reuses as the width of the next
                // slide.
                _slideSize = (!_masterDock.Horizontal) ? _slide.Width : _slide.Height;

                if (animate)
                    _slide.SlideHideAnimate();
                else
                    _slide.SlideHide();

                // Suspends layout on the master dock so that resizing the slide and reparenting
                // the page cause a single layout pass, at ResumeLayout below.
                _masterDock.SuspendLayout();
                // Collapses the slide to an empty size; _slide_SizeChanged ignores empty sizes, so
                // this does not overwrite _oldBounds.
                _slide.Size = Size.Empty;

                // The page currently hosted by the slide; it can be null, in which case only the
                // slide itself is hidden.
                C1DockingTabPage page = _slide.GetPage();

                if (page != null)
                {
                    // fix 54568: the C1DockingTabPageViewer maximum and restore incorrect
                    if (fromSlideShow && page.ContainsFocus)
                    {
                        // When hiding is done to make room for another page and focus is inside
                        // this page, the form's active control is cleared first, so the form does
                        // not keep pointing at a control that is about to be hidden.
                        frm = FindForm();
                        if (frm != null)
                            frm.ActiveControl = null;
                    }

                    // The page is hidden before it changes parent; _slideParenting stays true
                    // until the page has moved back under this control.
                    page.Visible = false;
                    _slideParenting = true;
                    // end

                    bool restoreFocus = false;

                    // Only the case where the form's ActiveControl is the page itself is handled.
                    // Focus is parked on this control while the parent changes and then handed
                    // back to the page.
                    if (page.ContainsFocus) // if focused control on page then remove it from form.ActiveControl and
                    {                       // set this after Parent changing
                        frm = FindForm();
                        if (frm != null)
                            if (frm.ActiveControl == page)
                            {
                                frm.ActiveControl = this;
                                restoreFocus = true;
                            }
                    }

                    // Returns the page to this control, its normal parent when not sliding.
                    page.Parent = this;

                    if (restoreFocus) // set previous focus
                        frm.ActiveControl = page;

                    _slideParenting = false;
                    // end

                }

                // Pairs with SuspendLayout above and lays out the dock once with the slide
                // collapsed.
                _masterDock.ResumeLayout();
            }
            finally
            {
                _sliding = false;
            }
        }

        /// <summary>
        /// Opens the slide for the selected page beside this control, inside the dock's parent.
        /// Requires a CalviNixDock parent on a form that is not minimized.
        /// </summary>
        private void _slideShow(bool animate)
        {
            // The selected page is the one that slides out; TabPages is indexed with
            // _selectedIndex, so a page must be selected.
            int index;

            // Same guard as in _slideHide; a call made during a running slide operation is
            // ignored.
            if (_sliding)
                return;

            // If the parent is not a CalviNixDock, dock and frm are both null and the method
            // returns at the next check.
            CalviNixDock dock = Parent as CalviNixDock;

            Form frm = dock?.FindForm();

            if (frm == null || frm.WindowState == FormWindowState.Minimized)
                return;

            index = _selectedIndex;
            C1DockingTabPage page = TabPages[index];

            // if sliding and no slide item selected hide it first
            if (_slide.IsVisible && _slide.Controls.Count == 0)
                _slide.SlideHide();

            // if sliding and slide item selected check selected item - if other then selected hide current
            if (_slide.IsVisible)
            {
                // The slide already shows the selected page, so nothing changes. A different page
                // is hidden first, with fromSlideShow true.
                if (_slide.Controls[0] == page)
                    return;

                _slideHide(animate, true);
            }

            // Closes a slide that belongs to any other control on the same form, so only one slide
            // is open per form. This runs before _sliding is set, because _slideHide returns early
            // while _sliding is true.
            TabSlide visibleSlide = FindAnyVisibleSlide(frm);
            visibleSlide?.SlideClose(false);

            _sliding = true;

            try
            {
                // Unlike _slideHide, the slide uses the page's font while it is open.
                if (!Equals(_slide.Font, page.Font))
                    _slide.Font = page.Font;

                // Marks the page's tab as the active slide button so it can be drawn as the open
                // one; the index is kept alongside.
                _activeSlideButton = page.TabRect;
                _activeSlideButtonIdx = index;

                Size size = Size.Empty;
                Point location = Point.Empty;
                // Both rectangles are in screen coordinates: master is this control (Bounds is
                // relative to the dock), and mdiParent is the dock itself (its Bounds are relative
                // to the dock's parent).
                Rectangle master = dock.RectangleToScreen(Bounds);
                Rectangle mdiParent = dock.Parent.RectangleToScreen(dock.Bounds);

                // Places the slide against the inner edge of this control, spanning the dock's
                // full length, with a depth of _slideSize. Example: dock on the left, this
                // control's right edge at screen x=150 and _slideSize 200 gives a 200 x
                // dock.Height slide starting at x=150. Right and Bottom subtract _slideSize so the
                // slide's far edge touches this control. Fill is treated like Top. Any other style
                // leaves the size and location empty.
                switch (dock.Dock)
                {
                    case DockStyle.Left:
                        size = new Size(_slideSize, dock.Height);
                        location = new Point(master.Right, mdiParent.Top);
                        break;

                    case DockStyle.Top:
                    case DockStyle.Fill:
                        size = new Size(dock.Width, _slideSize);
                        location = new Point(mdiParent.Left, master.Bottom);
                        break;

                    case DockStyle.Right:
                        size = new Size(_slideSize, dock.Height);
                        location = new Point(master.Left - _slideSize, mdiParent.Top);
                        break;

                    case DockStyle.Bottom:
                        size = new Size(dock.Width, _slideSize);
                        location = new Point(mdiParent.Left, master.Top - _slideSize);
                        break;

                }

                // The slide is a child of the dock's parent, so the screen point is converted into
                // that parent's client coordinates.
                location = dock.Parent.PointToClient(location);

                // Reparents the slide only when needed, because setting Parent to the same control
                // would still trigger parent change handling.
                if (!ReferenceEquals(_slide.Parent, dock.Parent))
                    _slide.Parent = dock.Parent;

                // Prepare receives the target location and size before the size is applied and the
                // animation runs.
                _slide.Prepare(location, size);

                _slide.Size = size;
                _slide.BackColor = this.BackColor;

                // The flag brackets only the move of the page into the slide, as it does for the
                // move back in _slideHide.
                _slideParenting = true;
                _slide.Controls.Add(page);
                _slideParenting = false;

                page.Visible = true;
                // The page hidden by _slideHide is made visible again, and its pin is shown as off
                // while it is sliding.
                page.PinButton = C1DockingTabPage.PinEnum.Off;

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
        /// Depth-first search of the control tree under parent for the first TabSlide that reports
        /// itself visible. The children of an MdiClient are skipped, so slides inside MDI child
        /// forms are not found. It returns null when none is found.
        /// </summary>
        private TabSlide FindAnyVisibleSlide(Control parent)
        {
            TabSlide result = null;

            foreach(Control ctrl in parent.Controls)
            {
                if (ctrl is TabSlide && ((TabSlide)ctrl).IsVisible)
                    return (TabSlide)ctrl;
                if (!(ctrl is MdiClient) && ctrl.Controls.Count > 0)
                    result = FindAnyVisibleSlide(ctrl);
                if (result != null)
                    return result;
            }

            return null;
        }

        /// <summary>
        /// Event handler that drops the image list reference; after this, CalcMaxTabSize falls back
        /// to s_maxImage for the image slot.
        /// </summary>
        private void DetachImageList(object sender, EventArgs e)
        {
            _imageList = null;
        }

        #endregion

        #region Internal properties

        internal bool UseRatio
        {
            get;
            set;
        }

    	#endregion

        #region Private & Internal methods

        /// <summary>
        /// Ignores the empty size that _slideHide sets while collapsing the slide, so only real
        /// slide sizes are recorded.
        /// </summary>
        private void _slide_SizeChanged(object sender, EventArgs e)
        {
            if (this._slide.Size != Size.Empty)
            {
                // here we save dock size before it increased by a sliding page.
                // after the page hides _oldBounds will be used for tab parent size restore.
                if (this._masterDock.Controls.Count == 1)
                    this._oldBounds.Size = this._slide.Size;
            }
        }

        /// <summary>
        /// Clamps idx to the range -1 to _pages.Count - 1, then steps to a page whose tab is
        /// visible, moving forward, then, after the last page, backward from below the start. The
        /// loop runs at most _pages.Count times, so it always ends. It returns -1 for -1, for an
        /// empty list, or when no visible page is reached. Example: with 3 pages, 5 clamps to 2.
        /// </summary>
        private int _validatePageIndex(int idx)
        {
            // start holds the first index that was tested and found hidden; the search moves
            // forward from it and then walks backward below it.
            int start = -1;
            for (int i = 0; i < _pages.Count; i++)
            {
                if (idx < -1)
                    idx = -1;
                else if (idx >= _pages.Count)
                    idx = _pages.Count - 1;

                if (idx == -1)
                    return idx;
                else if (_pages[idx].TabVisible)
                    return idx;

                if (start == -1)
                    start = idx;

                // Trace with pages [visible, hidden, hidden] and idx=1: start=1; idx steps to 2,
                // which is hidden; idx+1 is not below 3, so idx=start-1=0, which is visible and is
                // returned.
                if (idx >= start && idx + 1 < _pages.Count)
                    idx++;
                else if (idx >= start)
                    idx = start - 1;
                else
                    idx--;
            }
            return -1;
        }

		/// <summary>
		/// Moves focus into the selected page. When focusOnControl is set, the tabs cannot take
		/// focus, or the page is not a tab stop, it tries to select the next tab-stop control
		/// forward from the page, searching nested controls and wrapping. Only if that finds
		/// nothing does the page itself get focus. It does nothing when no page is selected.
		/// </summary>
		internal void _focusOnSelectedTab(bool focusOnControl)
		{
            C1DockingTabPage page = SelectedTab;
			if (page == null)
				return;

			if (focusOnControl || !this._tabsCanFocus || !page.TabStop)
            {
				if (this.SelectNextControl(page, true, true, true, true))
					return;
			}
			page.Focus();
		}

        /// <summary>
        /// Cyclic step over TabCount including hidden tabs. Example: with 3 tabs, idx 2 forward
        /// gives 0, and idx 0 backward gives 2. With no tabs, a backward step returns -1.
        /// </summary>
        private int _nextIdx(int idx, bool fwd)
        {
            if (fwd)
            {
                idx++;
                if (idx >= TabCount)
                    idx = 0;
            }
            else
            {
                idx--;
                if (idx < 0)
                    idx = TabCount - 1;
            }
            return idx;
        }

        #endregion

        /// <summary>
        /// Full layout pass, skipped during initialization, disposal or a pass already running
        /// (tracked by the _updatingLayout counter). The order matters: tab sizes set _tabHeight,
        /// CalcInnerRects uses it to carve the tab strip, the locked or non-locked layout places
        /// tabs in that strip, and scroll rectangles and page size are derived last.
        /// </summary>
        private void InternalLayout()
        {
            if (_initializing || _updatingLayout > 0 || _disposing)
                return;

            _updatingLayout++;

            using (Graphics g = CreateGraphics())
            {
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

        private void CalcMaxTabSize(Graphics g)
        {
            // The result is the tab strip's thickness: the largest tab extent across the strip,
            // unless _itemSize.Height overrides it.
            _tabHeight = 0;

            // prepare from CalviNixDock Layout
            if (_imageList != null)
                _maxImage = _imageList.ImageSize.Width;
            else
                _maxImage = s_maxImage;

            // When horiz is true, tabs are stacked vertically. Thickness is then measured along X
            // and length along Y; the rest of this method keeps that convention.
            bool horiz = (_locked && _vert || !_locked && _dockVert);

            // find tab icon height
            foreach (C1DockingTabPage page in _pages)
            {
                Size iconSize = new Size(_maxImage, _maxImage);
                if (page.Image != null)
                    iconSize = page.Image.Size;

                // _maxImage grows to the largest image extent across the strip, so every tab
                // reserves the same image slot. A page without an image counts as the current
                // _maxImage and never raises it.
                if (horiz && iconSize.Width > _maxImage)
                    _maxImage = iconSize.Width;
                else if (!horiz && iconSize.Height > _maxImage)
                    _maxImage = iconSize.Height;
            }

            // elaborate tab layout
            foreach (C1DockingTabPage page in _pages)
            {
                // MeasureTabPage returns an empty size for hidden tabs, so their TabRect stays
                // empty and the layout passes skip them.
                Size size = MeasureTabPage(g, page);

                page.TabRect = new Rectangle(0, 0, size.Width, size.Height);
                int itemSize = horiz ? size.Width : size.Height;

                if (itemSize > _tabHeight)
                    _tabHeight = itemSize;
            }

            if (_itemSize.Height > 0)
                _tabHeight = _itemSize.Height;

            Point margin = Renderer.GetTabMargin(_tabHeight);

            // Every tab gets the same thickness, and its length grows by both margins. Example:
            // not horiz, tabs measured 60x20 and 80x24 with margin (3,5) become 68x24 and 88x24.
            foreach (C1DockingTabPage page in _pages)
            {
                if (horiz)
                {
                    page.TabRect = new Rectangle(0, 0, _tabHeight, 
                        page.TabRect.Height + margin.X + margin.Y);
                }
                else
                {
                    page.TabRect = new Rectangle(0, 0, 
                        page.TabRect.Width + margin.X + margin.Y, _tabHeight);
                }
            }
        }

        private void CalcInnerRects()
        {

            // Starts from the whole client area and removes splitter bands, then the tab strip;
            // what remains is _frameRect for the page.
            Rectangle frame = ClientRectangle;
            Rectangle tabsArea = Rectangle.Empty;

            // While docked, a band of _splitterWidth is reserved on each edge where EdgesCoincide
            // reports CanNotResize or CanResizeWholeSide.
            if (_docking)
            {
                if (EdgesCoincide(AnchorStyles.Left) == CanResize.CanNotResize
                    || EdgesCoincide(AnchorStyles.Left) == CanResize.CanResizeWholeSide)
                {
                    frame.X += _splitterWidth;
                    frame.Width -= _splitterWidth;
                }
                if (EdgesCoincide(AnchorStyles.Top) == CanResize.CanNotResize
                    || EdgesCoincide(AnchorStyles.Top) == CanResize.CanResizeWholeSide)
                {
                    frame.Y += _splitterWidth;
                    frame.Height -= _splitterWidth;
                }
                if (EdgesCoincide(AnchorStyles.Right) == CanResize.CanNotResize 
                    || EdgesCoincide(AnchorStyles.Right) == CanResize.CanResizeWholeSide)
                {
                    frame.Width -= _splitterWidth;
                }
                if (EdgesCoincide(AnchorStyles.Bottom) == CanResize.CanNotResize 
                    || EdgesCoincide(AnchorStyles.Bottom) == CanResize.CanResizeWholeSide)
                {
                    frame.Height -= _splitterWidth;
                }
            }

            // A tab strip exists only with tabs shown, a non-zero tab thickness and at least one
            // page. In locked mode it also needs more than one visible tab or _showSingleTab.
            // Otherwise _tabsArea stays empty and the locked layouts return early.
            if (ShowTabs && _tabHeight > 0 && _pages.Count > 0)
            {
                if (_pages.VisibleCount > 1 || _showSingleTab || !_locked)
                {

                    // Strip thickness covers all rows plus spacing. Example: _tabHeight 24, 2
                    // rows, spacing 2 gives 50; with Top alignment and a 200x150 frame, the frame
                    // becomes y=50, height 100, and the strip is (0,0,200,50).
                    int tabAreaHeight = _tabHeight * _rowCount + _tabAreaSpacing;
                    tabsArea = new Rectangle(frame.X, frame.Y, tabAreaHeight, tabAreaHeight);

                    switch (_alignment)
                    {
                        case TabAlignment.Top:
                            frame.Height -= tabAreaHeight;
                            frame.Y += tabAreaHeight;
                            tabsArea.Width = frame.Width;
                            break;
                        case TabAlignment.Left:
                            frame.Width -= tabAreaHeight;
                            frame.X += tabAreaHeight;
                            tabsArea.Height = frame.Height;
                            break;
                        // For Bottom and Right, the frame shrinks first, and the strip is then
                        // placed right after the frame's new far edge.
                        case TabAlignment.Bottom:
                            frame.Height -= tabAreaHeight;
                            tabsArea.Y = frame.Bottom;
                            tabsArea.Width = frame.Width;
                            break;
                        case TabAlignment.Right:
                            frame.Width -= tabAreaHeight;
                            tabsArea.X = frame.Right;
                            tabsArea.Height = frame.Height;
                            break;
                    }
                }
            }

            _frameRect = frame;
            _tabsArea = tabsArea;
        }

        /// <summary>
        /// Arrange tabs before layouting knowing the whole list will not fix to the tab area.
        /// First determine tabs per row (by passing to a new tab row when a row width exceeds whole width).
        /// <para>After determining number of rows it create new tab area adding / removing one line 
        /// and do all the juggling again (for auto-resizing case).</para>
        /// </summary>
        private void LayoutLocked()
        {
		    // Nothing to lay out without a tab strip; tab rectangles keep whatever values they
		    // had.
		    if (this._tabsArea.IsEmpty)
				return;

			Point tabPoint;
            int startIndent;// indent at the begining of the first tab
			int endIndent;	// indent at the end of the last tab
			int spacing;
			Point lastRowPoint;

			// Runs once, except in multiline mode when recalculating the strip after a change in
			// row count has moved it; then the whole pass repeats with the new origin.
			while (true)
			{
				tabPoint = this._tabsArea.Location;
				// The renderer's indents are widened by 2 on each side when a border is drawn
				// around the tab area.
				startIndent = this.Renderer.GetStartIndent(this) + (this._tabAreaBorder ? 2 : 0);
				endIndent = this.Renderer.GetEndIndent(this) + (this._tabAreaBorder ? 2 : 0);
				spacing = this.TabsSpacing;
				
				if (this._vert)
				{
                    tabPoint.Y += startIndent;
				}
				else
				{
                    tabPoint.X += startIndent;
				}

                if (this._alignment == TabAlignment.Top)
                {
                    tabPoint.Y += this._tabAreaSpacing;
                }
                else if (this._alignment == TabAlignment.Left)
                {
                    tabPoint.X += this._tabAreaSpacing;
                }

				// will be used in the bottom of this method in the case of multiline tabs
				lastRowPoint = tabPoint;

				int curRow = 1;
				int selIdxRow = 1;	// there we'll remember row of selected tab page to move this row to the last
                _visiblePageCount = 0;
                
                // _lastVisible starts at the last page and is lowered only when a tab does not
                // fit. A _firstVisible left beyond the list by removed pages is reset to 0.
                _lastVisible = _pages.Count - 1;		// array index
                if (this._firstVisible > _pages.Count - 1)
                    this._firstVisible = 0;
                this._lastNotFit = false;

				// keep info about rows & positions of tabs
                this._rows.Clear();
                    

                int rowStart = 0;
				
                			
				// hide those to the left side of the first visible (requested during scrolling or docking)
				for (int i = 0; i < this._firstVisible; i++)
				{
					this._pages[i].TabRect = Rectangle.Empty;
				}

				for (int i = this._firstVisible; i < this._pages.Count; i++)
				{
					C1DockingTabPage page = this._pages[i];
					
					if (page == null)
						continue;

                    if (!page.TabVisible)
                    {
                        page.TabRect = Rectangle.Empty;
                        continue;
                    }

					Size size = page.TabRect.Size;

					if (size.IsEmpty)
						continue;
				
					// Length reserved at the end of the strip. It is endIndent for the last page
					// when nothing is scrolled off, or in multiline mode; otherwise it is room for
					// two scroll buttons. Close and tab-list buttons add one _scrollW each when no
					// caption is shown. Example: _scrollW 16, single line, close and list buttons
					// on, not the last page: 32+16+16=64.
					int restAreaWidth = (i == this._pages.Count - 1 && _firstVisible == 0 || this._multiline) ? endIndent : this._scrollW * 2;
					if (this._canCloseTabs && !this._showCaption)
						restAreaWidth += this._scrollW;
					if (this._showTabList && !this._showCaption && !_multiline)
						restAreaWidth += this._scrollW;

					// The overflow test: the tab would run past the strip minus the reserve. In
					// Fit mode on a single line this never triggers, because FitTabs shrinks the
					// tabs afterwards.
					if ((this._vert 
                        ? tabPoint.Y + size.Height > this._tabsArea.Height - restAreaWidth
                        : tabPoint.X + size.Width > this._tabsArea.Width - restAreaWidth
                        ) 
                        && (_multiline || !(_sizeMode == TabSizeModeEnum.Fit)))
					{//this isn't the last tab
						// Wraps to a new row. The finished row is stretched first in FillToEnd
						// mode. The next row starts from the first row's origin shifted by curRow
						// tab thicknesses, and the finished row's page range is recorded.
						if (_multiline)
						{
							if (this._sizeMode == TabSizeModeEnum.FillToEnd)
                                FillTabsToEnd(rowStart, i - 1, lastRowPoint, tabPoint);
							
							tabPoint = lastRowPoint;
							
							if (this._vert)
							{
								tabPoint.X += _tabHeight * curRow;
							
							}
							else 
							{
								tabPoint.Y += _tabHeight * curRow;
							}
							
							// start tab keep info about row
                            TabRow row = new TabRow(rowStart, i - 1);
							this._rows.Add(row);
                            
                            rowStart = i;
							curRow++;
						}
						else
						{
							// Single line: the tab is cut to the remaining length if that is
							// larger than its shorter side, or if it is the first page and more
							// than the reserve remains. Otherwise it is dropped and the previous
							// page becomes the last visible one.
							restAreaWidth = _pages.Count > 1 ? _scrollW * 2 : endIndent;
							if (this._canCloseTabs && !this._showCaption)
								restAreaWidth += this._scrollW;
							if (this._showTabList && !this._showCaption)
								restAreaWidth += this._scrollW;

                            int nextSize = this._vert ? this._tabsArea.Height - restAreaWidth - tabPoint.Y
                                : this._tabsArea.Width - restAreaWidth - tabPoint.X;

                            if (nextSize > Math.Min(size.Height, size.Width) || i == 0 && nextSize > restAreaWidth)
							{
                                if (this._vert)
                                {
                                    size.Height = nextSize;
                                }
                                else
                                {
                                    size.Width = nextSize;
                                }

                                this._pages[i].TabRect = new Rectangle(tabPoint, size);
						
								this._visiblePageCount++; 
								this._lastVisible = i;

								// _lastNotFit is set only when the cut tab is the final page and
								// earlier pages are scrolled off.
								if (i != this._pages.Count - 1 || this._firstVisible >= i)
									break;

								this._lastNotFit = true;
								break;
							}
							else
                            {
								this._lastVisible = i - 1;
								break;
							}
						}
					}

					this._visiblePageCount++; 
				
					// set tab position
					this._pages[i].SetLocation(tabPoint);
					this._pages[i].Row = curRow;

                    if (i == this._selectedIndex)
                        selIdxRow = curRow;

                    int tabSpacing = this._pages[i].TabVisible ? spacing : 0;

					// recalc location of the next tab
					if (!_vert)
						tabPoint.X += size.Width + tabSpacing;
					else 
						tabPoint.Y += size.Height + tabSpacing;
				}

				// hide those to the right side of the last visible
				for (int i = _lastVisible + 1; i < this._pages.Count; i++)
				{
					this._pages[i].TabRect = Rectangle.Empty;
				}

                // Scrolling counts as active only with more than one page and a possible scroll in
                // either direction.
                this._scrollActive = _pages.Count > 1 && (this.PrevActive() || this.NextActive());

                // add the last row
                TabRow lastRow = new TabRow(rowStart, _pages.Count - 1);
                _rows.Add(lastRow);

                // do another iteration and another layout pass if the number of rows has changed (auto-size & multiline issue on a right-aligned tab)
                bool relayout = _rowCount != curRow;
                _rowCount = curRow;

                // do all the tab juggling again recalculating the tab area and shrinking/stretching the last tab row
                Point startLocation = _tabsArea.Location;

                if (relayout) 
					this.CalcInnerRects();
				
				if ( this._multiline)
                    if (!startLocation.Equals(this._tabsArea.Location))
                        continue;
                    else
                    {
                        if (_sizeMode == TabSizeModeEnum.FillToEnd)
                            FillTabsToEnd(rowStart, _pages.Count - 1, lastRowPoint, tabPoint);
                        // Once the layout is stable, the last row is filled in FillToEnd mode and
                        // the row holding the selected tab is moved to the last row.
                        MoveSelectedTabToLastRow(selIdxRow);
                    }
                    
                break;
            }

            if (!this._multiline)
            {
                // Single line only: Fit shrinks the tabs into the strip when more than one tab is
                // visible, and FillToEnd stretches them when nothing scrolls.
                if (_sizeMode == TabSizeModeEnum.Fit && _visiblePageCount > 1)
                    FitTabs(tabPoint);
                else if (!this._scrollActive && this._sizeMode == TabSizeModeEnum.FillToEnd)
                    FillTabsToEnd(0, _pages.Count - 1, lastRowPoint, tabPoint);
            }

            // Alignment other than Near is applied only to a single, non-scrolling row that is not
            // already stretched to the end.
            if (!this._multiline && !this._scrollActive && this._sizeMode != TabSizeModeEnum.FillToEnd && this.AlignTabs != StringAlignment.Near)
            {
                ApplyTabsAlign();
            }

            // Page rectangles are derived from the final tab rectangles of every page, hidden ones
            // included.
            for (int i = 0; i < this._pages.Count; i++)
                CalcPageRects(this._pages[i]);
		}

        /// <summary>
        /// Mirror of LayoutLocked for right-to-left. The pen starts at the far end of the strip and
        /// moves backward. Each tab's location is set after the pen steps back by the tab length,
        /// and spacing is subtracted afterwards. Example: strip width 300, start indent 4, a tab 80
        /// wide: the pen moves from 296 to 216, the tab is placed at x=216, and the pen continues
        /// at 214.
        /// </summary>
        private void LayoutLockedRight()
        {
            if (_tabsArea.IsEmpty)
                return;
			
            Point tabPoint;
            int startIndent;// indent at the begining of the first tab
            int endIndent;	// indent at the end of the last tab
            int spacing;       
            Point lastRowPoint;

            while (true)
            {
                tabPoint = this._tabsArea.Location;
                if (this._vert)
                {
                    tabPoint.Y += this._tabsArea.Height;                    
                }
                else
                {
                    tabPoint.X += this._tabsArea.Width;
                }

                startIndent = this.Renderer.GetStartIndent(this) + (this._tabAreaBorder ? 2 : 0);
                endIndent = this.Renderer.GetEndIndent(this) + (this._tabAreaBorder ? 2 : 0);
                spacing = this.TabsSpacing;

                if (this._vert)
                {
                    tabPoint.Y -= startIndent;
                }
                else
                {
                    tabPoint.X -= startIndent;
                }

                if (this._alignment == TabAlignment.Top)
                {
                    tabPoint.Y += this._tabAreaSpacing;
                }
                else if (this._alignment == TabAlignment.Left)
                {
                    tabPoint.X += this._tabAreaSpacing;
                }

                // will be used in the bottom of this method in case of multiline tabs
                lastRowPoint = tabPoint;

                int curRow = 1;
                int selIdxRow = 1;	// there we'll remember row of selected tab page to move this row to the last
                this._visiblePageCount = 0;
                
                _lastVisible = _pages.Count - 1;		// array index
                if (this._firstVisible > _pages.Count - 1)
                    this._firstVisible = 0;
                this._lastNotFit = false;

                // keep info about rows & positions of tabs
                this._rows.Clear();
                    

                int rowStart = 0;
				
                			
                // hide those to the left side of the first visible
                for (int i = 0; i < this._firstVisible; i++)
                {
                    this._pages[i].TabRect = Rectangle.Empty;
                }

                for (int i = this._firstVisible; i < this._pages.Count; i++)
                {
                    C1DockingTabPage page = this._pages[i];

                    if (page == null)
                        continue;

                    if (!page.TabVisible)
                    {
                        page.TabRect = Rectangle.Empty;
                        continue;
                    }

                    Size size = page.TabRect.Size;

                    if (size.IsEmpty)
                        continue;

                    int restAreaWidth = (i == this._pages.Count - 1 && _firstVisible == 0 || this._multiline) ? endIndent : this._scrollW * 2;
                    if (this._canCloseTabs && !this._showCaption)
                        restAreaWidth += this._scrollW;
                    if (this._showTabList && !this._showCaption && !_multiline)
                        restAreaWidth += this._scrollW;

                    // Overflow test for right-to-left: the tab would extend into the reserve kept
                    // at the strip's near end.
                    if ((this._vert
                        ? tabPoint.Y - size.Height < restAreaWidth
                        : tabPoint.X - size.Width < restAreaWidth
                        )
                        && (_multiline || !(_sizeMode == TabSizeModeEnum.Fit)))
                    {//this isn't the last tab
                        if (_multiline)
                        {
                            if (this._sizeMode == TabSizeModeEnum.FillToEnd)
                                FillTabsToEnd(rowStart, i - 1, lastRowPoint, tabPoint);

                            tabPoint = lastRowPoint;

                            if (!this._vert)
                            {
                                tabPoint.Y += this._tabHeight * curRow;
                            }
                            else
                            {
                                tabPoint.X += this._tabHeight * curRow;
                            }

                            // start tab keep info about row
                            TabRow row = new TabRow(rowStart, i - 1);
                            this._rows.Add(row);

                            rowStart = i;
                            curRow++;
                        }
                        else
                        {
                            restAreaWidth = _pages.Count > 1 ? _scrollW * 2 : endIndent;
                            if (this._canCloseTabs && !this._showCaption)
                                restAreaWidth += this._scrollW;
                            if (this._showTabList && !this._showCaption)
                                restAreaWidth += this._scrollW;

                            // The remaining length is the distance from the pen back to the
                            // reserve; a cut tab is placed so that it ends at the pen.
                            int nextSize = this._vert ? tabPoint.Y - restAreaWidth
                                : tabPoint.X - restAreaWidth;

                            if (nextSize > Math.Min(size.Height, size.Width) || i == 0 && nextSize > restAreaWidth)
                            {
                                if (!this._vert)
                                {
                                    size.Width = nextSize;
                                    page.TabRect = new Rectangle(tabPoint.X - size.Width, tabPoint.Y,
                                        size.Width, size.Height);
                                }
                                else
                                {
                                    size.Height = nextSize;
                                    page.TabRect = new Rectangle(tabPoint.X, tabPoint.Y - size.Height,
                                        size.Width, size.Height);
                                }

                                this._visiblePageCount++;
                                this._lastVisible = i;

                                if (i != this._pages.Count - 1 || this._firstVisible >= i)
                                    break;

                                this._lastNotFit = true;
                                break;
                            }
                            else
                            {
                                this._lastVisible = i - 1;
                                break;
                            }
                        }
                    }

                    this._visiblePageCount++;

                    // recalc location of the next tab
                    if (!_vert)
						tabPoint.X -= size.Width; 
                    else 
                        tabPoint.Y -= size.Height; 

                    // set tab position
                    this._pages[i].SetLocation(tabPoint);
                    this._pages[i].Row = curRow;

                    if (i == this._selectedIndex)
                        selIdxRow = curRow;

                    if (!_vert)
                        tabPoint.X -= spacing;
                    else
                        tabPoint.Y -= spacing;
                }

                // hide those to the right side of the last visible
                for (int i = _lastVisible + 1; i < this._pages.Count; i++)
                {
                    this._pages[i].TabRect = Rectangle.Empty;
                }

                this._scrollActive = _pages.Count > 1 && (this.PrevActive() || this.NextActive());

                // add the last row
                TabRow lastRow = new TabRow(rowStart, _pages.Count - 1);
                _rows.Add(lastRow);

                // do another iteration and another layout pass if the number of rows has changed (auto-size & multiline issue on a right-aligned tab)
                bool relayout = _rowCount != curRow;
                _rowCount = curRow;

                // do all the tab juggling again recalculating the tab area and shrinking/stretching the last tab row
                Point startLocation = _tabsArea.Location;

                if (relayout)
                    this.CalcInnerRects();

                if (this._multiline)
                    if (!startLocation.Equals(this._tabsArea.Location))
                        continue;
                    else
                    {
                        if (_sizeMode == TabSizeModeEnum.FillToEnd)
                            FillTabsToEnd(rowStart, _pages.Count - 1, lastRowPoint, tabPoint);
                        MoveSelectedTabToLastRow(selIdxRow);
                    }

                break;                
            }

            if (!this._multiline)
            {
                if (_sizeMode == TabSizeModeEnum.Fit && _visiblePageCount > 1)
                    FitTabs(tabPoint);
                else if (!this._scrollActive && this._sizeMode == TabSizeModeEnum.FillToEnd)
                    FillTabsToEnd(0, _pages.Count - 1, lastRowPoint, tabPoint);
            }

            if (!this._multiline && !this._scrollActive && this._sizeMode != TabSizeModeEnum.FillToEnd && this.AlignTabs != StringAlignment.Near)
            {
                ApplyTabsAlign();
            }
           
            for (int i = 0; i < this._pages.Count; i++)
                CalcPageRects(this._pages[i]);
        }

        internal int NonLockedSpacing
        {
            get 
            { 
                return 2; 
            }
        }

        /// <summary>
        /// Non-locked layout puts all tabs in one strip along the dock and resizes this control to
        /// fit them. Tabs with an empty size or a hidden tab are skipped, but page rectangles are
        /// computed for every page.
        /// </summary>
        private void LayoutNonLocked()
        {
            if (!_docking || TabCount == 0)
                return;

            Size avaliable = _masterDock.GetAvaliableSize();
            int avaliableWidth = _dockVert ? avaliable.Height : avaliable.Width;

            Point location = Point.Empty;
            // The start offset depends on the dock side. Left gets (0,2), Right and Bottom get
            // (2,2), and Top and Fill get (2,0).
            switch (_masterDock.Dock)
            {
                case DockStyle.Left:
                    location = new Point(0, NonLockedSpacing);
                    break;
                case DockStyle.Right:
                case DockStyle.Bottom:
                    location = new Point(NonLockedSpacing, NonLockedSpacing);
                    break;
                case DockStyle.Top:
                case DockStyle.Fill:
                    location = new Point(NonLockedSpacing, 0);
                    break;
            }

            C1DockingTabPage lastVisible = null;

            for (int i = 0; i < TabCount; i++)
            {
                Size size = _pages[i].TabRect.Size;

                if (!size.IsEmpty && _pages[i].TabVisible)
                {
                    lastVisible = _pages[i];

                    _pages[i].SetLocation(location);

                    if (!_dockVert)
                        location.X += size.Width;
                    else
                        location.Y += size.Height;          
                }

                CalcPageRects(_pages[i]);
            }

            // The control's size comes from the last placed tab plus the gap, except that Right
            // drops the gap in width and Bottom drops it in height. Example: left dock, vertical,
            // tabs 24 wide and 60 and 70 long: the last tab ends at y=132, giving a size of
            // 26x134.
            if (lastVisible != null)
            {
                Size newSize = Size.Empty;

                switch (_masterDock.Dock)
                {
                    case DockStyle.Left:
                    case DockStyle.Top:
                    case DockStyle.Fill:
                        newSize = new Size(lastVisible.TabRect.Right + NonLockedSpacing,
                        lastVisible.TabRect.Bottom + NonLockedSpacing);
                        break;
                    case DockStyle.Right:
                        newSize = new Size(lastVisible.TabRect.Right,
                            lastVisible.TabRect.Bottom + NonLockedSpacing);
                        break;
                    case DockStyle.Bottom:
                        newSize = new Size(lastVisible.TabRect.Right + NonLockedSpacing,
                            lastVisible.TabRect.Bottom);
                        break;
                }

                // If the strip is longer than the space the master dock offers, the length is
                // clamped and FitButtons shrinks the tabs to it.
                if ((_dockVert && newSize.Height > avaliableWidth)
                    || (!_dockVert && newSize.Width > avaliableWidth))
                {
                    if (_dockVert)
                        newSize.Height = avaliableWidth;
                    else
                        newSize.Width = avaliableWidth;

                    FitButtons(newSize);
                }

                // Assigns Size only when it changes, avoiding a needless resize and layout.
                if (newSize.Width != this.Width || newSize.Height != this.Height)
                    this.Size = newSize;
            }
        }	        

        /// <summary>
        /// Measures text with the bold font whenever _selectedTabBold is set, for every tab, so a
        /// tab's size does not depend on which tab is selected. Null is measured as empty, lines
        /// wrap at 1024 pixels, and each dimension is rounded after adding 1. Example: 57.3 gives
        /// 58.
        /// </summary>
        internal System.Drawing.Size MeasureText(string text, Graphics g, StringFormat f)
        {
            if (text == null) text = "";
            Font fnt = _selectedTabBold ? _boldfont : Font;
            SizeF sz = g.MeasureString(text, fnt, 1024, f);
            return new Size((int)Math.Round(sz.Width + 1.0f), (int)Math.Round(sz.Height + 1.0f));
        }

        /// <summary>
        /// Ensure that base Text property cotain same value as SelectedTab.Text
        /// </summary>
        private void SetText()
        {
            string result = string.Empty;

            // With no selection, the first page's caption is used. With a single page, that page
            // is always used. An index past the list leaves the text empty.
            int index = _selectedIndex >= 0 ? _selectedIndex : 0;
            if (_pages.Count == 1)
                result = _pages[0].CaptionText;
            else if (index < _pages.Count)
                result = _pages[index].CaptionText;

            base.Text = result;
        }

        /// <summary>
        /// Returns the tab's size before margins and thickness equalization, which CalcMaxTabSize
        /// applies. Hidden tabs measure as empty.
        /// </summary>
        private Size MeasureTabPage(Graphics g, C1DockingTabPage page)
        {
            Size result = Size.Empty;

            if (!page.TabVisible)
                return result;

            StringFormat format = GetStringFormat();

            Size textSize = MeasureText(page.Text, g, format);
            // A page with an image reserves the shared square slot of _maxImage, not its own image
            // size.
            Size imageSize = page.Image != null ? new Size(_maxImage, _maxImage) : Size.Empty;
            bool horiz = (_locked && _vert || !_locked && _dockVert);
            // Text runs horizontally on a horizontal strip unless another direction is chosen. On
            // a vertical strip it does so only when Horizontal is set explicitly.
            bool isTextHorz = (!horiz && (_textDirection == TabTextDirectionEnum.Horizontal || _textDirection == TabTextDirectionEnum.Default))
                || (horiz && _textDirection == TabTextDirectionEnum.Horizontal);

            switch (_tabLook)
            {
                case ButtonLookFlags.Default:
                case ButtonLookFlags.TextAndImage:

                    // The gap between text and image is padding.X, and only when there is an
                    // image.
                    int spc = imageSize.IsEmpty ? 0 : _padding.X;
                    bool textFirst = TabLayoutInternal == ButtonLayoutEnum.TextOnLeft || TabLayoutInternal == ButtonLayoutEnum.TextOnRight;

                    // Example, text then image, horizontal text: text 50x15, image slot 16,
                    // padding (4,2) gives width 50+4+16+8=78 and height 16+4=20. For vertical
                    // text, the X and Y paddings swap because the content is turned.
                    if (textFirst && isTextHorz)
                        result = new Size(textSize.Width + spc + imageSize.Width + _padding.X * 2,
                            Math.Max(textSize.Height, imageSize.Height) + _padding.Y * 2);
                    else if (!textFirst && isTextHorz)
                        result = new Size(Math.Max(textSize.Width, imageSize.Width) + _padding.X * 2,
                            textSize.Height + spc + imageSize.Height + _padding.Y * 2);
                    else if (textFirst && !isTextHorz)
                        result = new Size(Math.Max(textSize.Width, imageSize.Width) + _padding.Y * 2,
                            textSize.Height + spc + imageSize.Height + _padding.X * 2);
                    else
                        result = new Size(textSize.Width + spc + imageSize.Width + _padding.Y * 2,
                            Math.Max(textSize.Height, imageSize.Height) + _padding.X * 2);
                    break;

                case ButtonLookFlags.Image:
                    if (horiz)
                        result = new Size(_maxImage + _padding.Y * 2, _maxImage + _padding.X * 2);
                    else
                        result = new Size(_maxImage + _padding.X * 2, _maxImage + _padding.Y * 2);
                    break;

                case ButtonLookFlags.Text:
                    if (isTextHorz)
                        result = new Size(textSize.Width + _padding.X * 2, textSize.Height + _padding.Y * 2);
                    else
                        result = new Size(textSize.Width + _padding.Y * 2, textSize.Height + _padding.X * 2);
                    break;
            }

            // In locked mode, a closable tab grows along its length by one button width. This
            // applies to every tab, or only the selected one, depending on CloseBox.
            if ((CloseBox == CloseBoxPositionEnum.ActivePage && page.IsSelected)
                || CloseBox == CloseBoxPositionEnum.AllPages)
            {
                if (CanCloseTabs && _locked)
                {
                    if (horiz)
                        result.Height += _scrollW;
                    else
                        result.Width += _scrollW;
                }
            }

            // A positive _itemSize.Width forces the tab length, overriding the measured length and
            // the close box room.
            if (_itemSize.Width > 0)
            {
                if (horiz)
                    result.Height = _itemSize.Width;
                else
                    result.Width = _itemSize.Width;
            }

            // In User size mode, the MeasureTab event receives the current length and may replace
            // it; the returned e.Width becomes the tab's length.
            if (_sizeMode == TabSizeModeEnum.User && _locked)
            {
                MeasureTabEventArgs e = new MeasureTabEventArgs(g, page, horiz ? result.Height : result.Width);
                OnMeasureTab(e);

                if (horiz)
                    result.Height = e.Width;
                else
                    result.Width = e.Width;
            }
            return result;
        }
    }
}
