/*
 * Supplies C1DockingTab's Control overrides: painting of the tab strip and pages, layout, mouse
 * and keyboard input, resize hit-testing through window messages and disposal, plus public helpers
 * that close, slide out, scroll to and look up pages. The mouse handlers share state. OnMouseDown
 * sets _mouseWasDown, _mouseIsDown, the drag flags and the scroll timer. OnMouseMove reads them to
 * reorder tabs by dragging, to start a drag of a page or of the whole control, or, when unpinned,
 * to start the slide-out timer; OnMouseUp and OnMouseLeave reset them. WndProc stores a resize
 * direction on each hit-test, which OnMouseMove uses to pick a splitter cursor and OnMouseDown
 * uses to start resizing. _updatingLayout is a counter that makes Refresh and OnPaint do nothing
 * while it is above zero, and _locked separates the pinned tabbed view from the unpinned auto-hide
 * view in most handlers.
 */
using System;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using C1.Win;
using C1.Win.Command.Docking;
using C1.Win.Command.Docking.Drawing;
using C1.Win.Command.Localization;
using C1.Win.Themes.Shared;

namespace C1.Win.Command
{
    public partial class C1DockingTab : Control, ISupportInitialize, IC1StyledControl, IDocking, IControlsChanged, IDockingTab, ITabScrollButtons, IFontOwner, IC1ThemeControl, IC1ThemeControlEx
    {
        /// <summary>
        /// Reports _mouseIsDown, which OnMouseDown sets only for the left button and which
        /// OnMouseUp and OnMouseLeave clear.
        /// </summary>
        internal bool IsMousePressed
        {
            get
            {
                return _mouseIsDown;
            }
        }

        // Set the hot Close boxes.
        internal void SetHotCloseBoxes(Point p)
        {
            // Passing Point.Empty clears the hot flag on every page, which is how OnMouseLeave
            // uses it; a point at client origin (0,0) equals Point.Empty and so also counts as not
            // hot. Pages without a close box are forced to not hot, so CloseHotPage can never pick
            // them.
            for (int i = 0; i < _pages.Count; i++)
            {
                if (_pages[i].HasCloseBox)
                {
                    _pages[i].IsHotClose = !p.IsEmpty && _pages[i].CloseRectTab.Contains(p);
                }
                else
                {
                    _pages[i].IsHotClose = false;
                }
            }
        }
        #region Overrides

        /// <summary>
        /// Closes only the first page whose close box is hot, then clears _mouseWasDown so further
        /// moves in the same press cannot be taken as a tab reorder in OnMouseMove.
        /// </summary>
        private void CloseHotPage()
        {
            for (int i = 0; i < _pages.Count; i++)
            {
                if (_pages[i].IsHotClose)
                {
                    _pages[i].CloseButtonClick();
                    _mouseWasDown = false;
                    return;
                }
            }
        }

        /// <summary>
        /// A page is kept only when it was restored from XML and CheckLayoutExclude(this) returns
        /// true; every other page goes through Close, which its closing handlers may veto.
        /// </summary>
        internal void CloseNonRestoredPages()
        {
            int i = 0;
            while (i < _pages.Count)
            {
                if (_pages[i].RestoredXML && CheckLayoutExclude(this))
                {
                    i++;
                }
                else
                {
                    // The page is saved before Close because a successful close removes it from
                    // _pages and shifts the next page into slot i. Example: pages A, B, C with A
                    // kept: i=0 keeps A; i=1 closes B, C moves to slot 1 and i stays 1; C is
                    // closed, Count becomes 1 and the loop ends.
                    C1DockingTabPage page = _pages[i];
                    Close(page);
                    // i advances only when the same page is still in slot i, that is when the
                    // close was vetoed; without this check a vetoed page would be closed again
                    // forever.
                    if (i < _pages.Count && _pages[i] == page)
                        i++;
                }
            }
        }

        /// <summary>
        /// Handlers may set Cancel on e; the caller reads e afterwards to decide whether
        /// auto-hiding proceeds.
        /// </summary>
        protected virtual void OnAutoHidingChanging(CancelEventArgs e)
        {
            if (AutoHidingChanging != null)
            {
                AutoHidingChanging(this, e);
            }
        }

        /// <summary>
        /// Screen readers get a DockingTabAccessibleObject instead of the default Control
        /// accessibility object.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new DockingTabAccessibleObject(this);
        }

        /// <summary>
        /// On disposing, teardown releases the shared timer if this instance holds it, sets
        /// _disposing, unhooks the page collection and image list events, disposes and nulls the
        /// owned helpers, and stops the scroll timer before the base Control dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // s_timerOwner is static and shared by all instances, so it is cleared only when
                // it points to this control.
                if (object.ReferenceEquals(s_timerOwner, this))
                    s_timerOwner = null;
                // Set before the rest of the teardown so that Refresh, OnPaint and OnResize return
                // at once while helpers are being disposed.
                _disposing = true;

                if (_pages != null)
                {
                    _pages.PageAdded -= new TabPageEventHandler(this.TabPageAdded);
                    _pages.PageRemoved -= new TabPageRemovedEventHandler(this.TabPageRemoved);
                }

                if (_ambientVisualStyleMonitor != null)
                {
                    _ambientVisualStyleMonitor.Dispose();
                    _ambientVisualStyleMonitor = null;
                }

                if (_closedPages != null)
                {
                    _closedPages.Clear();
                }

                if (_imageList != null)
                {
                    _imageList.Disposed -= new EventHandler(this.DetachImageList);
                }

                // The menu is closed before the list is disposed so no open popup is left pointing
                // at a disposed object.
                if (_tabPageList != null)
                {
                    _tabPageList.CloseMenu();
                    _tabPageList.Dispose();
                    _tabPageList = null;
                }

                if (_slide != null)
                {
                    _slide.SizeChanged -= new EventHandler(this._slide_SizeChanged);
                    _slide.Dispose();
                    _slide = null;
                }
                // The renderer and style descriptor are nulled even when they were already null,
                // leaving both fields empty after disposal.
                if (_styleDescriptor != null)
                    _styleDescriptor.Dispose();
                _styleDescriptor = null;
                if (_renderer != null)
                    _renderer.Dispose();
                _renderer = null;

                // Stops the repeat timer that OnMouseDown starts when a scroll arrow is pressed.
                ReleaseScrollTimer();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Reads the control's state through Control's non-public GetState method via reflection,
        /// passing the flag value shown; if that method cannot be found it falls back to the public
        /// Visible property.
        /// </summary>
        internal bool CurrentVisible
        {
            get
            {
                var MI = typeof(Control).GetMethod("GetState", BindingFlags.NonPublic | BindingFlags.Instance);
                if (MI != null)
                    return (bool)MI.Invoke(this, new object[] { 0x0002 });
                else
                    return Visible;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // When the control becomes shown, the selected tab's page is made visible. When it
            // becomes hidden, _invisibleOnTabPageClose is cleared unless the hide is part of the
            // close-page update that sets _invisibleOnTabPageCloseUpdating.
            bool bVisible = CurrentVisible;

            if (bVisible)
            {
                this.MakePageVisible(SelectedTab);
            }

            if (!bVisible && !_invisibleOnTabPageCloseUpdating)
                _invisibleOnTabPageClose = false;

            base.OnVisibleChanged (e);
        }

        /// <summary>
        /// New controls start at 300 by 200 pixels when no size is given.
        /// </summary>
        protected override Size DefaultSize
        {
            get
            {
                return new Size(300, 200);
            }
        }

        /// <summary>
        /// While unpinned (_locked false) this returns an empty rectangle, so child pages get no
        /// layout area; while pinned the frame rectangle is reduced by the renderer's border.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle rect = _frameRect;

                if (_locked == false)
                    rect = Rectangle.Empty;
                else
                    rect = Renderer.InflateBorder(this, rect);

                return rect;
            }
        }

        /// <summary>
        /// The parameterless Refresh re-selects a visible page but does not lay out the selected
        /// page.
        /// </summary>
        public override void Refresh()
        {
            this.Refresh(true, false);
        }

        /// <summary>
        /// Scans forward, keeping the latest visible index, and stops once that reaches index, or
        /// once the scan has passed index with some visible page already found. The result is the
        /// page at index if it is visible, otherwise index+1 if visible, otherwise the nearest
        /// visible page before index, and only when none exists before it the first visible page
        /// after. Example with visibility [no, yes, no, yes]: index 2 gives 3; with [no, yes, no,
        /// no], index 2 gives 1. If no page is visible, index becomes -1 and the method returns
        /// false.
        /// </summary>
        private bool GetVisiblePageIdx(ref int index)
        {
            int nLastVisible = -1;
            for (int i = 0; i < _pages.Count; i++)
            {
                if (_pages[i].TabVisible)
                    nLastVisible = i;
                if (nLastVisible >= index || nLastVisible > -1 && i > index)
                    break;
            }
            index = nLastVisible;
            return (nLastVisible == -1 ? false : true);
        }

        /// <summary>
        /// Does nothing while an update is open or during disposal. Otherwise it optionally moves
        /// the selection onto a visible page, recomputes the tab geometry, runs layout, repaints,
        /// optionally lays out the selected page and finally raises Refreshed.
        /// </summary>
        internal void Refresh(bool setSelectedIndex, bool layoutPage = false)
        {
            if (_updatingLayout > 0 || _disposing)
                return;

            int nPageIdx = this._selectedIndex;
            if (setSelectedIndex && GetVisiblePageIdx(ref nPageIdx))
            {
                // The counter is raised around the selection change so any Refresh triggered from
                // inside _setSelectedIndex returns immediately instead of recursing.
                _updatingLayout++;
                _setSelectedIndex(nPageIdx, true, false, true, true);
                _updatingLayout--;
            }

            // InternalLayout runs before PerformLayout so child layout and the following paint use
            // fresh tab rectangles.
            InternalLayout();
            this.PerformLayout();

            this.Invalidate();
            if (layoutPage && SelectedTab != null)
                SelectedTab.PerformLayout();

            if (Refreshed != null)
                Refreshed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Child controls go into a C1DockingTabControlCollection instead of the standard
        /// collection.
        /// </summary>
        protected override Control.ControlCollection CreateControlsInstance()
        {
            return new C1DockingTabControlCollection(this);
        }

        #region Painting
        /// <summary>
        /// Raises the PaintBackground event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="PaintEventArgs"/> that contains the event data.
        /// </param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Do nothing if we are disposing.
            if (_initializing || _disposing || _updatingLayout > 0 || e.ClipRectangle.IsEmpty)
                return;

            base.OnPaint(e);
            // _frameRect is the area the renderer draws borders and the tab area into; it is
            // computed during layout.
            Rectangle rect = _frameRect;
            if (_locked)
            {
                if (!_tabsArea.IsEmpty && ShowTabs)
                {
                    //==================paint the tab area background
                    Renderer.DrawTabArea(this, e.Graphics, rect, _tabsArea);

                    if (_scrollActive)
                    {
                        Renderer.DrawScrollButtons(this, e.Graphics, _leftArrowRect, _rightArrowRect, _hotLeftArrow, _hotRightArrow, this.RightToLeftLayout);
                    }

                    // Draw the close button.
                    if (!(_closeRect.IsEmpty))
                    {
                        Renderer.DrawCloseButtonOnTabArea(this, e.Graphics, _closeRect, _hotClose, true);
                    }

                    // Draw Tab List
                    if (!(_listRect.IsEmpty))
                    {
                        Renderer.DrawListButtonOnTabArea(this, e.Graphics, _listRect, _hotList);
                    }


                    // With scrolling active and _lastVisible above zero, only tabs up to
                    // _lastVisible are drawn; otherwise the loop starts from the last page.
                    int nLastIndex = _scrollActive && _lastVisible > 0 ? _lastVisible : (TabPages.Count - 1);
                    int nCurrentIndex = -1;
                    
                    // Tabs are drawn from right to left down to _firstVisible, so where neighbours
                    // overlap the lower index ends up on top. The selected tab is skipped and only
                    // remembered here.
                    for (int i = nLastIndex; i >= _firstVisible; i--)
                    {
                        C1DockingTabPage tabpg = _pages[i];
                        if (tabpg != null)
                        {
                            if (e.ClipRectangle.IntersectsWith(tabpg.TabRect) && tabpg.TabVisible == true)
                            {
                                if (i != _selectedIndex)
                                {
                                    // A DrawTab handler gets the first chance to paint each tab;
                                    // setting Done skips the built-in drawing for that tab.
                                    if (DrawTab != null)
                                    {
                                        DrawTabEventArgs pe = new DrawTabEventArgs(e.Graphics, tabpg, tabpg.TabRect, false);
                                        DrawTab(this, pe);

                                        if (pe.Done)
                                            continue;
                                    }

                                    Renderer.DrawTabPage(this, e.Graphics, tabpg, i, _hotPageIdx);
                                }
                                else
                                {
                                    nCurrentIndex = i;
                                }
                            }
                        }
                    }

                    // The tab area border and control borders are drawn after the unselected tabs
                    // but before the selected one, so the selected tab can cover the border line.
                    Renderer.DrawTabAreaBorder(this, e.Graphics, rect, _tabsArea);

                    Renderer.DrawBorders(this, e.Graphics, rect);

                    if (nCurrentIndex >= 0) // draw current at the end to appear on the top.
                    {
                        C1DockingTabPage tabpgSelected = _pages[_selectedIndex];

                        if (DrawTab != null)
                        {
                            DrawTabEventArgs pe = new DrawTabEventArgs(e.Graphics, tabpgSelected, tabpgSelected.TabRect, false);
                            DrawTab(this, pe);

                            // If the handler sets Done for the selected tab, painting ends here
                            // and no focus rectangle is drawn.
                            if (pe.Done)
                                return;
                        }

                        Renderer.DrawTabPage(this, e.Graphics, tabpgSelected, _selectedIndex, _hotPageIdx);

                        // A focus rectangle is drawn around the text only when TabsShowFocusCues
                        // is on and the selected page has focus.
                        if (TabsShowFocusCues && tabpgSelected.Focused)
                            Renderer.DrawFocusRectangle(e.Graphics, tabpgSelected.TxtRect);
                    }
                }
                else  // tabs hidden
                {
                    Renderer.DrawBorders(this, e.Graphics, rect);

                }
            }
            else  // unlocked
            {
                // In the unpinned view each page is drawn as a slide button. _activeSlideButtonIdx
                // lets the renderer mark the button whose page is sliding out, and DrawTab is not
                // raised here.
                if (ShowTabs)
                {
                    for (int i = 0; i < TabCount; i++)
                    {
                        Renderer.DrawUnpinnedPage(this, e.Graphics, _pages[i], i, _activeSlideButtonIdx, _dockVert);
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes the tab geometry after the base layout so the next paint uses current
        /// rectangles.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout (e);
            InternalLayout();
        }
        #endregion Painting

        #region TabClick
        /// <summary>
        /// PageIndexAtPoint gives a negative value when no tab lies under the point, so clicks on
        /// empty strip space raise no tab click.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            int pageIdx = this.PageIndexAtPoint(e.X, e.Y);

            if (pageIdx >= 0)
            {
                // Call OnTabPageClick for the page that was clicked.
                _pages[pageIdx].RiseTabClick();

                // Raise the TabClick event to the users.
                OnTabClick(EventArgs.Empty);
            }

            base.OnMouseClick(e);
        }
        #endregion TabClick

        #region MouseEvents
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Taking focus first makes keyboard handling such as F2 and Ctrl+Tab work after any
            // click on the strip.
            this.Focus();
            // Clearing the cached answer makes GetCanDrag ask the docking manager again, once per
            // press.
            _canDrag = null;
            SaveLastMousePosition(e.Location);

            base.OnMouseDown(e);

            // _mouseWasDown marks that a press started on this control; OnMouseMove needs it
            // before it will reorder tabs.
            _mouseWasDown = true;

            // Check for hot close boxes
            SetHotCloseBoxes(e.Location);

            if (e.Button == MouseButtons.Left)
            {
                _mouseIsDown = true;

                if (_locked) // tabbed view now
                {
                    // Find out which page (if any) the mouse is down in.
                    int pageIdx = PageIndexAtPoint(e.X, e.Y);
                    if (pageIdx >= 0)
                    {
                        // _elementPressed remembers the press on a tab until the pointer moves to
                        // another tab, leaves, or the button is released.
                        _elementPressed = true;

                        if (!DesignMode)
                        {
                            // When the active page fails validation the selection stays put and
                            // _mouseWasDown is cleared, so the following moves cannot start a
                            // reorder.
                            if (ValidateActivePage())
                            {
                                // _oldIndex is the starting position that OnMouseCaptureChanged
                                // compares against to decide whether to raise TabPageMoved.
                                _oldIndex = pageIdx;
                                _setSelectedIndex(pageIdx, false, true, true, true);
                                if (_locked) // tabbed view now
                                {
                                    // A page drag is armed only for docking or floating tabs and
                                    // only for enabled pages; the actual drag starts later in
                                    // OnMouseMove after the pointer has moved far enough.
                                    if (_docking || _floating)
                                    {
                                        _startDragPoint = new Point(e.X, e.Y);

                                        if (_pages[pageIdx].Enabled)
                                            _dragPage = true;
                                    }
                                }

                                _focusOnSelectedTab(false);
                            }
                            else
                            {
                                _mouseWasDown = false;
                            }
                        }
                    }
                    else // not on a tab page
                    {
                        // Check on slide buttons
                        if (_hotLeftArrow)
                        {
                            // The mouse is captured and a repeating timer scrolls left until
                            // OnMouseUp calls ReleaseScrollTimer.
                            _isScrollLeft = true;
                            Capture = true;
                            GetOrCreateScrollTimer().Start();
                        }
                        else if (_hotRightArrow)
                        {
                            _isScrollLeft = false;
                            Capture = true;
                            GetOrCreateScrollTimer().Start();
                        }
                        else if (_hotClose && !DesignMode)
                        {
                            // The hot flag is cleared before closing so the close button is not
                            // drawn as hot after the selected page is gone.
                            _hotClose = false;
                            if (ValidateActivePage())
                            {
                                Close(SelectedTab);
                            }
                        }
                        else if (_hotList && !DesignMode)
                        {
                            _hotList = false;
                            if (ValidateActivePage())
                            {
                                // The page list drops down anchored to the list button rectangle.
                                _tabPageList.ShowList(_listRect);
                            }
                        }
                        // We may be on the border with resizing
                        else if (!DesignMode && this._direction != AnchorStyles.None)
                        {
                            // _direction holds the edge found by the last WM_NCHITTEST in WndProc,
                            // so a press on a resizable border starts a resize.
                            StartResizing();
                        }
                    }

                    // Runs after every pinned-view left press outside design mode, so a press on a
                    // hot close box closes that page even when the same press also selected it.
                    if (!DesignMode)
                        CloseHotPage();
                }
                else // unlocked, auto hide
                {
                    int pageIdx = this.PageIndexAtPoint(e.X, e.Y);
                    if (pageIdx >= 0)
                    {
                        if (ValidateActivePage())
                        {
                            // With a VS2012 master dock, clicking the tab that is already selected
                            // in the unpinned view selects -1, so a second click hides the
                            // slid-out page instead of showing it again.
                            if (_masterDock != null && SelectedIndex == pageIdx && !_locked && _masterDock.DockingStyle == DockingStyle.VS2012)
                                _setSelectedIndex(-1, false, true, true, true);
                            else
                                _setSelectedIndex(pageIdx, false, true, true, true);  // This causes a slideshow if nothing else.

                            _focusOnSelectedTab(false);
                            this.Invalidate();
                        }
                        else
                        {
                            _mouseWasDown = false;
                        }
                    }
                    else
                    {
                        // A press outside any unpinned tab clears the active slide button record
                        // used in painting.
                        _activeSlideButton = Rectangle.Empty;
                        _activeSlideButtonIdx = -1;
                    }
                }
            }
        }

        /// <summary>
        /// F2 starts in-place editing of the current tab's text.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyData == Keys.F2)
            {
                this.BeginTabTextEdit();
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            // Double-click edits the text only when renaming is allowed and the pointer is over
            // the current tab.
            if (CanRenameCurrentTab &&  CurrentTabContainsMouse)
                this.BeginTabTextEdit();
        }

        /// <summary>
        /// The docking manager is asked once per mouse press; the answer is cached in _canDrag
        /// until OnMouseDown clears it.
        /// </summary>
        internal bool GetCanDrag()
        {
            if (!_canDrag.HasValue)
                _canDrag = DockingManagers.For(this).CanDrag(this, null);
            return _canDrag.Value;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Keep track of last position of mouse.
            SaveLastMousePosition(e.Location);

            base.OnMouseMove(e);

            // Top and bottom edges get a horizontal splitter cursor and left and right edges a
            // vertical one; otherwise the control's own cursor is restored.
            switch (_direction)
            {
                case AnchorStyles.Top:
                case AnchorStyles.Bottom:
                    {
                        Cursor.Current = Cursors.HSplit;
                        break;
                    }
                case AnchorStyles.Left:
                case AnchorStyles.Right:
                    {
                        Cursor.Current = Cursors.VSplit;
                        break;
                    }
                default:
                    {
                        Cursor.Current = this.Cursor;
                        break;
                    }
            }

            // Find out if the mouse moved over a new index.
            int i = PageIndexAtPoint(e.X, e.Y);
            C1DockingTabPage hotPage = TabPages[i];
            // A change of hot page repaints only the tab area while pinned, and the whole control
            // while unpinned.
            if (hotPage != _hotPage)
            {
                _elementPressed = false;
                // now hot tab positions are PainterTabRect
                if (_locked)
                    this.Invalidate(_tabsArea); // faster and avoids flicker
                else
                    this.Invalidate();
            }

            // Moving onto a different tab while an element is pressed drops the pressed look.
            // Otherwise Sloping tabs repaint all tabs, since their shapes overlap, and other
            // styles repaint just the old and new hot tabs.
            if (i != _hotPageIdx && _elementPressed)
            {
                _elementPressed = false;
                this.Invalidate(_tabsArea); // faster and avoids flicker
            }
            else if (i != _hotPageIdx && !_elementPressed)
            {
                _elementPressed = false;
                if (TabStyle == TabStyleEnum.Sloping)
                {
                    InvalidateTabs();
                }
                else
                {
                    if (i >= 0 && i < TabPages.Count)
                        this.Invalidate(TabPages[i].TabRect);
                    if (_hotPageIdx >= 0 && _hotPageIdx < TabPages.Count)
                        this.Invalidate(TabPages[_hotPageIdx].TabRect);
                }
            }

            // The previous hot index is kept so hot tracking below can repaint the tab the pointer
            // just left.
            int prevHot = _hotPageIdx;
            _hotPage = hotPage;
            _hotPageIdx = i;

            // Check for hot close boxes
            SetHotCloseBoxes(e.Location);

            // This branch runs only in the pinned view with the pointer over a tab; any other case
            // goes to the drag and slide-out handling below.
            if (_locked && i >= 0) // tabbed view now
            {
                if (i != prevHot && _hotTrack)
                {
                    if (TabStyle == TabStyleEnum.Sloping)
                    {
                        InvalidateTabs();
                    }
                    else
                    {
                        if (prevHot >= 0 && prevHot < _pages.Count)
                            this.Invalidate(_pages[prevHot].TabRect);
                        this.Invalidate(_pages[_hotPageIdx].TabRect);
                        if (_selectedIndex >= 0 && _selectedIndex < _pages.Count)
                            this.Invalidate(_pages[_selectedIndex].TabRect);
                    }
                }

                // Only show tooltips for non inlist
                if (_showToolTips)
                {
                    // The tooltip shows the hovered page's ToolTipText only when _showToolTips is
                    // on.
                    CommandToolTip.ShowTooltipWindow(_pages[i], _pages[i].ToolTipText);
                }

                // If mouse is down check to see if we are in the middle of a drag-move.
                if (e.Button == MouseButtons.Left && _canMoveTabs && !_multiline && _mouseWasDown && SelectedIndex != i &&
                    !_deadSpace.Contains(e.X, e.Y) && _pages[i].Enabled && !OnSelectedIndexChanging(new SelectedIndexChangingEventArgs(i, true)))
                {
                    // This reorder runs when all of these hold: the left button is held, tab
                    // moving is allowed, tabs are on one line, the press started on this control,
                    // the pointer is over a different enabled tab outside the dead space, and
                    // OnSelectedIndexChanging returns false. The selected page is moved into slot
                    // i and stays selected.
                    Rectangle locTab = Rectangle.Empty;
                    if (SelectedTab != null)
                        locTab = SelectedTab.TabRect;
                    _pages.MoveTo(SelectedTab, i);
                    // Capturing the mouse and setting _tabPageMoving makes the capture release in
                    // OnMouseUp raise TabPageMoved through OnMouseCaptureChanged.
                    Capture = true;
                    _tabPageMoving = true;
                    _setSelectedIndex(i, false, true, false, true);
                    OnSelectedIndexChanged(EventArgs.Empty);
                    Rectangle curTab = Rectangle.Empty;
                    if (SelectedTab != null)
                        curTab = SelectedTab.TabRect;
                    // The tab rectangles before and after the move are compared so dead space can
                    // be set up between them.
                    CalcSpaceBetweenRects(locTab, curTab);
                }
            }
            else // Document view from now on
            {
                // Scroll arrow hover is tracked only in the pinned view; the unpinned view has no
                // scroll buttons.
                if (_locked) CheckMouseOverScroll(e.X, e.Y);

                //is the mouse down and we are being dragged?
                if (((_dragAll && AllowFloat) || _dragPage) && ((AllowFloat) || ((CanMoveTabs && TabPages.VisibleCount > 1))))
                {
                    // if mouse button has been released during mouse drag, then cancel dragging.
                    if ((e.Button != MouseButtons.Left) || !_canMoveTabs)
                    {
                        // Both drag flags are cleared so a later move with the button held does
                        // not resume the drag.
                        _dragAll = _dragPage = false;
                        return;
                    }
                    else if ((Math.Abs(_startDragPoint.X - e.X) + Math.Abs(_startDragPoint.Y - e.Y)) > 10 && GetCanDrag())
                    {
                        // Dragging starts only once the pointer has moved more than 10 pixels,
                        // measured as |dx| + |dy| from _startDragPoint, and the docking manager
                        // allows it. Example: dx 6 and dy 5 give 11, so the drag starts; dx 4 and
                        // dy 5 give 9, so it does not.
                        Drag(e);
                        return;
                    }
                }

                // Handle the slide-out effect.
                bool notVS = true;
                // notVS is false only with a VS2012 master dock, where the slide-out comes from
                // clicking rather than hovering.
                if (_masterDock != null)
                    notVS = _masterDock.DockingStyle != DockingStyle.VS2012;
                if (!_locked)
                {
                    if (this._slide == null || !_slide.IsVisible)
                    {
                        // Hovering over an unpinned tab starts the slide-out timer only when no
                        // slide is showing, CalviNixStack.CurrentStack is empty and the style is
                        // not VS2012.
                        if (i >= 0 && CalviNixStack.CurrentStack.IsEmpty && notVS)
                        {
                            // Save current values.
                            _activeSlideButton = _pages[i].TabRect;
                            _activeSlideButtonIdx = i;

                            this.StartTimer(this, i);
                        }
                        else
                        {
                            _activeSlideButton = Rectangle.Empty;
                            _activeSlideButtonIdx = -1;
                        }
                    }
                }

                // Clears the mouse-over state of the tab area on each pass through this branch.
                ClearMouseOverTab();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Stops any scroll repeat that a press on an arrow started.
            ReleaseScrollTimer();
            
            // Releasing capture raises MouseCaptureChanged, where a finished tab reorder is
            // reported.
            Capture = false;

            SaveLastMousePosition(e.Location);

            base.OnMouseUp (e);
            _mouseWasDown = false;

            _mouseIsDown = false;
            // DragEnd completes a page or whole-control drag that OnMouseMove started.
            if(_dragAll || _dragPage)
                DragEnd();

            ClearMouseOverTab();

            _elementPressed = false;
        }

        /// <summary>
        /// TabPageMoved goes first to the docking manager and then to this control's own event. It
        /// is raised only when a reorder happened during the capture and the final index differs
        /// from _oldIndex; moving a tab from 2 to 4 and back to 2 raises nothing.
        /// </summary>
        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            base.OnMouseCaptureChanged(e);
            if (_selectedIndex != _oldIndex && _tabPageMoving)
            {
                TabPageMovedEventArgs args = new TabPageMovedEventArgs(SelectedTab, _oldIndex, _selectedIndex);
                DockingManagers.For(this)?.OnTabPageMoved(args);
                OnTabPageMoved(args);
            }
            // Cleared each time capture changes, so a later capture change raises no move event by
            // itself.
            _tabPageMoving = false;
        }

        /// <summary>
        /// Leaving the control drops the tooltip, scroll and close box highlights, the hot tab and
        /// the pressed state, and repaints the tab area to show the cleared state.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Cursor.Current = this.Cursor;
            CommandToolTip.HideTooltipWindow();
            ClearMouseOverScroll();
            ClearMouseOverTab();
            SetHotCloseBoxes(Point.Empty);
            _hotPageIdx = -1;
            _hotPage = null;
            _elementPressed = false;
            _mouseIsDown = false;

            Invalidate(_tabsArea); // faster and avoids flicker
        }
        #endregion MouseEvents

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+Tab moves forward and Ctrl+Shift+Tab backward, which is why OnCtrlTabKey
            // receives f2 == false.
            bool f1 = (keyData == (Keys.Control | Keys.Tab));
            bool f2 = (keyData == (Keys.Control | Keys.Shift | Keys.Tab));
            // Alt without Control counts as a mnemonic key combination; the typed character is
            // read from the message and passed to NavigateChar.
            bool bNavKeys = ((Keys)(((int)(keyData)) & System.Convert.ToInt32(Keys.Alt)) == Keys.Alt
                && !((Keys)(((int)(keyData)) & System.Convert.ToInt32(Keys.Control)) == Keys.Control));
            if (_acceptsCtrlTab && (f1 || f2))
            {
                this.OnCtrlTabKey(f2 == false);
                return true;
            }
            else if (bNavKeys)
            {
                char ch = MessageHandler.GetKeyDownChar(ref msg);
                // When no character comes from the message or no tab matches, the key goes on to
                // the base processing.
                if (ch != '\0')
                {
                    if (this.NavigateChar(ch))
                    {
                        return true;
                    }
                    else
                    {
                        return base.ProcessCmdKey(ref msg, keyData);
                    }
                }
                else
                {
                    return base.ProcessCmdKey(ref msg, keyData);
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// While this flag is set, OnResize does not forward size changes to the master docking
        /// manager.
        /// </summary>
        internal void SuspendLayoutParent()
        {
            _suspendLayoutParent = true;
        }

        internal void ResumeLayoutParent()
        {
            _suspendLayoutParent = false;
        }

        /// <summary>
        /// Each added page is subscribed to CaptionTextChanged so this control's text follows page
        /// captions; SetText recomputes it now as well.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Listen for the changing of text in the page.
            C1DockingTabPage page = e.Control as C1DockingTabPage;
            if (page != null)
            {
                page.CaptionTextChanged += new EventHandler(PageCaptionTextChanged);
            }

            SetText();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            // The hot page is cleared before removal because page indexes may shift and the stored
            // hot index could point at the wrong page.
            _hotPage = null;
            _hotPageIdx = -1;
            base.OnControlRemoved(e);
            // Listen for the changing of text in the page.
            C1DockingTabPage page = e.Control as C1DockingTabPage;
            if (page != null)
            {
                // The handler is removed so a page that leaves this control no longer updates its
                // text.
                page.CaptionTextChanged -= new EventHandler(PageCaptionTextChanged);
            }

            SetText();
        }

        private void PageCaptionTextChanged(object sender, EventArgs e)
        {
            SetText();
        }

        /// <summary>
        /// Resizing skips work during disposal and at zero height. It resets the scroll window to
        /// all pages, forwards the new size to the master dock, refreshes, then scrolls back as
        /// shown below.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if (_disposing)
                return;

            if (Height == 0)
                return;

            int nPrevFirst = _firstVisible;

            // Records whether the selected tab was inside the scroll window before the size
            // changed.
            bool bNeedAutoScroll = (_selectedIndex >= _firstVisible && _selectedIndex <= _lastVisible) ? true : false;

            // Full refresh to remain consistent
            _firstVisible = 0;
            // Starting from the full page range lets Refresh compute a fresh scroll window for the
            // new size.
            _lastVisible = this._pages.Count - 1;

            //Update the DockingManager if we can
            if (_docking && Resizing && _updatingLayout == 0 && !_suspendLayoutParent && _masterDock != null && !_masterDock.Resizing)
            {
                // Resizing is cleared and the counter raised so the UpdateLayout call cannot
                // recurse into this handler's manager update or into Refresh.
                Resizing = false;
                _updatingLayout++;
                _masterDock.UpdateLayout(this, this.Location);
                _updatingLayout--;
            }

            Refresh(false);

            // If the selected tab was in view it is scrolled back into view. Otherwise the strip
            // scrolls forward until the first visible tab equals the old one, stopping early if
            // ScrollToNextPage returns false; with an old first tab of 3, it advances from 0 until
            // _firstVisible is 3.
            if (bNeedAutoScroll)
            {
                ScrollToSelectedTab();
            }
            else
            {
                while (nPrevFirst != _firstVisible && ScrollToNextPage())
                {
                }
            }

            this.Invalidate();
            base.OnResize (e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Refresh(false);
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            if (_disposing)
                return;

            Refresh(false);
            base.OnRightToLeftChanged(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // The bold variant is rebuilt from the new Font; the slide window gets the same font.
            _boldfont = new Font(Font, FontStyle.Bold);

            if (_slide != null)
                _slide.Font = this.Font;

            Refresh(false);
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            // A non-default foreground colour switches VisualStyle to Custom; going back to the
            // default resets the style descriptor instead.
            if (ForeColor != Control.DefaultForeColor)
                this.VisualStyle = C1.Win.Command.VisualStyle.Custom;
            else
            if (_styleDescriptor != null)
                _styleDescriptor.Reset();
            Invalidate();
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // A serialized back colour or tab area colour switches VisualStyle to Custom;
            // otherwise the style descriptor is reset. Child controls are repainted too.
            if (ShouldSerializeBackColor() || ShouldSerializeTabAreaBackColor())
                this.VisualStyle = C1.Win.Command.VisualStyle.Custom;
            else
                _styleDescriptor.Reset();
            Invalidate(true);
        }

        protected override void OnBackgroundImageChanged(EventArgs e)
        {
            base.OnBackgroundImageChanged(e);
            // A background image switches VisualStyle to Custom; removing it resets the style
            // descriptor.
            if (BackgroundImage != null)
                this.VisualStyle = C1.Win.Command.VisualStyle.Custom;
            else
                _styleDescriptor.Reset();
            Invalidate();
        }

        /// <summary>
        /// Called after the parent changes.  In this case we need to find the 
        /// form to see if it implements IDockingManager.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnParentChanged(EventArgs e)
        {
            // Labels are saved before CheckMasterDock and restored after it, so looking up the
            // master dock does not lose them.
            var sd = SaveLabels();
            CheckMasterDock();
            RestoreLabels(sd);
            InternalLayout();
            base.OnParentChanged(e);
        }

        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged(e);
            // The style descriptor is reset so colours derived from system colours are recomputed
            // on the next paint.
            _styleDescriptor.Reset();
            Invalidate();
        }
        #endregion Overrides

        /// <summary>
        /// Point(int) takes X from the low 16 bits and Y from the high 16 bits, which is how
        /// WM_NCHITTEST packs its screen coordinates.
        /// </summary>
        internal static Point GetPointFromLParam(IntPtr lparam)
        {
            return new Point(lparam.ToInt32());
        }

        /// <summary>
        /// Only the pinned, docked view outside design mode can report a direction. The screen
        /// point is converted to client coordinates and must lie inside the client area but outside
        /// it shrunk by _splitterWidth on each side. Edges are tested in the order Bottom, Top,
        /// Right, Left. An edge needs EdgesCoincide 0 or CanResizeWholeSide and approval from the
        /// docking manager's OnResizing, and the first approved edge wins. Example: height 200 and
        /// width 4 put Y 197 in the bottom band, since 197 + 4 &gt;= 200.
        /// </summary>
        internal AnchorStyles GetResizingDirection(Point p)
        {
            AnchorStyles direction = AnchorStyles.None;
            if (!_locked || !_docking || DesignMode)
                return direction;
            var pts = this.PointToClient(p);
            Rectangle r = this.ClientRectangle;
            if (r.Contains(pts))
            {
                Rectangle r1 = r;
                r1.Inflate(- this._splitterWidth, -this._splitterWidth);
                if (!r1.Contains(pts))
                {
                    if ((pts.Y + _splitterWidth >= r.Bottom) && (pts.Y <= r.Bottom))
                    {
                        if ((this.EdgesCoincide(AnchorStyles.Bottom) == 0) ||
                            this.EdgesCoincide(AnchorStyles.Bottom) == CanResize.CanResizeWholeSide)
                        {
                            if (DockingManagers.For(this).OnResizing(new ResizingEventArgs(this, AnchorStyles.Bottom)))
                            {
                                direction = AnchorStyles.Bottom;
                                return direction;
                            }
                        }
                    }

                    if ((pts.Y - this._splitterWidth <= r.Top) && (pts.Y >= r.Top))
                    {
                        if (this.EdgesCoincide(AnchorStyles.Top) == 0 ||
                            this.EdgesCoincide(AnchorStyles.Top) == CanResize.CanResizeWholeSide)
                        {
                            if (DockingManagers.For(this).OnResizing(new ResizingEventArgs(this, AnchorStyles.Top)))
                            {
                                direction = AnchorStyles.Top;
                                return direction;
                            }
                        }
                    }

                    if ((pts.X + this._splitterWidth >= r.Right) && (pts.X <= r.Right))
                    {
                        if (this.EdgesCoincide(AnchorStyles.Right) == 0 ||
                            this.EdgesCoincide(AnchorStyles.Right) == CanResize.CanResizeWholeSide)
                        {
                            if (DockingManagers.For(this).OnResizing(new ResizingEventArgs(this, AnchorStyles.Right)))
                            {
                                direction = AnchorStyles.Right;
                                return direction;
                            }
                        }
                    }

                    if (((pts.X - this._splitterWidth) <= r.Left) && (pts.X >= r.Left))
                    {
                        if ((this.EdgesCoincide(AnchorStyles.Left) == 0) ||
                            this.EdgesCoincide(AnchorStyles.Left) == CanResize.CanResizeWholeSide)
                        {
                            if (DockingManagers.For(this).OnResizing(new ResizingEventArgs(this, AnchorStyles.Left)))
                            {
                                direction = AnchorStyles.Left;
                            }
                        }
                    }
                }
            }
            return direction;
        }

        /// <summary>
        /// On WM_NCHITTEST the base answer is kept and the edge under the pointer is stored in
        /// _direction for the mouse handlers.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x0084: // WM_NCHITTEST
                    base.WndProc(ref m);
                    _direction = GetResizingDirection(C1DockingTab.GetPointFromLParam(m.LParam));
                    break;
                case 0x031A: /*WM_THEMECHANGED*/
                case 0x031E: /*WM_DWMCOMPOSITIONCHANGED*/
                    // After a theme or composition change the cached renderers are reset and the
                    // style descriptor rebuilt before the base handling.
                    VisualStyleRenderer.ResetDockingTabRenderers();
                   ((IC1StyledControl)this).RecreateStyleDescriptor();
                   base.WndProc(ref m);
                   break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        #region Public Members

        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public bool IsHot(C1DockingTabPage page)
        {
            // Reports the page's own IsHot flag.
            return page.IsHot;
        }

        /// <summary>
        /// Calls must pair with EndUpdate; while the counter is above zero, Refresh and OnPaint
        /// return at once.
        /// </summary>
        public void BeginUpdate()
        {
            _updatingLayout++;
            this.SuspendLayout();
        }

        public void EndUpdate()
        {
            // EndUpdate refreshes each time, but the refresh does work only once the counter is
            // back to zero.
            _updatingLayout--;
            this.ResumeLayout(false);
            this.Refresh();
        }

        /// <summary>
        /// Pages that are null or not in this control are ignored. Closing asks the page first,
        /// then this control's OnTabPageClosing and then the docking manager, and any veto stops
        /// the close.
        /// </summary>
        public void Close(C1DockingTabPage page)
        {
            if (page == null || _pages.IndexOf(page) == -1)
                return;

            // Ask tab page to fire OnClosing first.
            // React upon things like a dockablecontrol cancelling the closing
            // of the tab page if the page contains unsaved data etc.
            System.ComponentModel.CancelEventArgs ce = new CancelEventArgs();
            TabPageCancelEventArgs tce = new TabPageCancelEventArgs(page);
            page.OnClosing(ce);

            if (ce.Cancel || !OnTabPageClosing(tce) || !DockingManagers.For(this).OnTabPageClosing(tce))
            {
                return;
            }

            // An unpinned control first hides its slide-out, and it is pinned again before its
            // last page is removed.
            if (_locked == false)
            {
                this.SlideHide(false, true);
                if (TabPages.Count == 1)
                    Lock();
            }

            // After removal the page gets OnClosed, the manager and this control raise
            // TabPageClosed, and RootCreator records the page as closed.
            _pages.Remove(page);
            page.OnClosed(new EventArgs());

            TabPageEventArgs te = new TabPageEventArgs(page);
            DockingManagers.For(this).OnTabPageClosed(te);
            // Raise a tab removed event
            OnTabPageClosed(te);
            // Remember ID of closed page
            RootCreator.AddClosed(page);

            if (!DesignMode)
            {
                // When no visible tabs remain, or the control floats, the parent layout is
                // suspended. A control whose parent is not a DockingTabDragger is hidden through
                // InternalSetInvisibleOnTabPageClose. Inside a dragger with no tabs left, this
                // control and then the dragger are disposed; otherwise the parent is refreshed.
                if ((!HasVisibleTabs) || (this._floating))
                {
                    // Floating window
                    Form ownerForm = Form.ActiveForm;

                    if (this._masterDock != null)
                        ownerForm = this._masterDock.FindForm();

                    // Remove the form (this causes a close/dispose)
                    var parent = this.Parent;
                    parent.SuspendLayout();
                    var needDispose = !HasVisibleTabs;
                    if (!(parent is DockingTabDragger))
                    {
                        this.InternalSetInvisibleOnTabPageClose();
                    }
                    else if (needDispose)
                    {
                        this._disposing = true;
                        Dispose();
                    }
                    parent.ResumeLayout();
                    if ((parent is DockingTabDragger) && needDispose)
                        parent.Dispose();
                    else
                        parent.Refresh();
                    // The owner form, either the active form or the master dock's form, is
                    // activated again after the window change.
                    if (ownerForm != null)
                        ownerForm.Activate();
                }
            }
        }

        /// <summary>
        /// Hides the slid-out page when the tab control is unpinned.
        /// </summary>
        public void SlideHidePage()
        {
            // Only the unpinned view has a slide window; a pinned control ignores this call.
            if (_locked == false)
            {
                if (_slide.IsVisible)
                {
                    this.SlideHide(true, false);
                }
            }
        }

        /// <summary>
        /// Shows or slides out the page.
        /// </summary>
        /// <param name="page">Page that should be slided out.</param>
        public void SlideShowPage(C1DockingTabPage page)
        {
            // IndexOf gives -1 for a page not in this control, which is passed on unchanged to the
            // index overload.
            this.SlideShowPage(_pages.IndexOf(page));
        }

        /// <summary>
        /// Shows or slides out the page.
        /// </summary>
        /// <param name="pageIndex">Index of page that should hide or show.</param>
        public void SlideShowPage(int pageIndex)
        {
            // Selecting the page is what slides it out in the unpinned view, as OnMouseDown does
            // for a click.
            this._setSelectedIndex(pageIndex, false, true, true, true);
        }

        /// <summary>
        /// Returns the index of the first page whose Text equals text with ordinal comparison, or
        /// -1 when none matches.
        /// </summary>
        public int FindPage(string text)
        {
            for (int i = 0; i < this._pages.Count; i++)
            {
                if (this._pages[i].Text == text)
                {
                    return i;
                }
            }

            return -1;
        }

        public void ScrollToSelectedTab()
        {
            // Only runs when pinned with a selection. A tab before the window scrolls back step by
            // step; a tab past it scrolls forward until it fits or ScrollToNextPage returns false.
            // When the tab sits in the last visible slot, the strip advances one more step.
            if (_selectedIndex >= 0 && _locked)
            {
                if (this._selectedIndex < this._firstVisible)
                {
                    while (this._selectedIndex < this._firstVisible)
                    {
                        this.ScrollToPrevPage();
                    }
                    return;
                }

                while ((_selectedIndex > _lastVisible && _lastVisible >= 0) && ScrollToNextPage()) ;

                if (_selectedIndex == _lastVisible)
                {
                    this.ScrollToNextPage();
                }
            }
        }

        public void GetTabRowCol(int tabIdx, out int row, out int col)
        {
            // Both outputs stay -1 when there are no rows or tabIdx is out of range.
            row = col = -1;
            if (_rows.Count == 0 || tabIdx < 0 || tabIdx >= _pages.Count)
                return;

            // The unpinned view has a single row, so the column is the tab index itself.
            if (!_locked) // unpinned
            {
                row = 0;
                col = tabIdx;
                return;
            }

            // Rows are matched by their inclusive Start and End. Example: rows 0..3 and 4..6 put
            // tab 5 at row 1, column 1.
            for (int i = 0; i < _rows.Count; i++)
            {
                TabRow r = _rows[i];
                if (tabIdx >= r.Start && tabIdx <= r.End)
                {
                    row = i;
                    col = tabIdx - r.Start;
                    break;
                }
            }
        }

        /// <summary>
        /// Gets all docking tabs on the form
        /// </summary>
        /// <returns>array of docking tabs</returns>
        public C1DockingTab[] GetCreatedDockingTabs()
        {
            // The search starts from the control MiscHelper.MasterParent returns and collects
            // every docking tab FindAllDockingTabs finds under it; an empty array comes back when
            // there is no such parent.
            var list = new List<C1DockingTab>();
            Control c = MiscHelper.MasterParent(this);
            if (c!= null)
                this.FindAllDockingTabs(c, list);
            return list.ToArray();
        }

#endregion Public Members
    }

}
