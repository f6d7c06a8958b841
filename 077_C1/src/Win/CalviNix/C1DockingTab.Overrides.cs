/*
 * Implements the WinForms overrides behind the docking tab control, which runs in two modes chosen
 * by compactLayout: a full tab strip with scroll, close and list buttons, or a strip of auto-hide
 * tabs that slide a page out. Mouse, key and hit-test messages turn into selection changes,
 * scrolling, page closing, drag-reordering inside the strip, dragging a tab out, and edge
 * resizing. Layout and painting share layoutSuspendCount and the disposed flag: while either is
 * set, UpdateLayout, OnPaint and OnResize do nothing. Selection, hover and pressed state live in
 * selectedIndex, hotIndex, lastHovered and several button-down flags that the mouse handlers set
 * and clear. Closing a page raises cancellable events and may dispose the control itself once no
 * visible tab is left.
 */
namespace C1.Win.CalviNix
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Globalization;
	using System.Reflection;

	using C1.Win.CalviNix.Design;
	using C1.Win.CalviNix.Docking.Drawing;
	using C1.Win.C1Themes.Shared;

	/// <summary>
	/// Represents a many-pages dock-able control.
	/// </summary>
	public partial class C1DockingTab : Control, ISupportInitialize
		, IStyledControl
		, IDockHost
		, ILayoutNode
		, ITabPainterSettings
		, ITabVisualState
		, IFontOwner
		, IC1ThemeControl
		, IThemeElement
	{
		/// <summary>
		/// Closes every page unless it has RestoredXML and IsMySelfContainerVisible(this) returns
		/// true. The loop index only moves past a page that is kept, or whose Close call left it in
		/// place.
		/// </summary>
		internal void CloseNonRestoredPages()
		{
			// There is no increment in the header. A closed page drops out of Pages, and the next
			// page slides into slot i, so i has to stay where it is.
			for (int i = 0; i < Pages.Count; )
			{
				if (Pages[i].RestoredXML && IsMySelfContainerVisible(this))
					++i;
				else
				{
					C1DockingTabPage page = Pages[i];
					Close(page);
					// Close can be cancelled by a handler. The page then stays at index i, and
					// without this step the loop would retry the same page forever.
					if (Pages.IndexOf(page) == i)
						++i;
				}
			}
		}

		#region Events
		/// <summary>
		/// Raises the <see cref="AutoHidingChanging"/> event.
		/// </summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
		protected virtual void OnAutoHidingChanging(CancelEventArgs e)
		{
			// Raises the event only when at least one handler is attached. A handler sets e.Cancel
			// to veto the change.
			if (autoHidingChangingHandler != null)
				autoHidingChangingHandler(this, e);
		}
		#endregion

		/// <summary>
		/// Reads visibility from the control's own state bits rather than through Visible, which
		/// also takes the parents into account.
		/// </summary>
		internal bool CurrentVisible
		{
			get
			{
				// Calls the non-public Control.GetState through reflection with a fixed flag
				// argument, then casts the boxed result to bool.
				object retVal = typeof(Control).GetMethod("GetState",
					BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, new object[] { 2 });
				return (bool)retVal;
			}
		}

		#region Red Stone
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/CreateAccessibilityInstance/*" />
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new DockingTabAccessibleObject(this);
		}
		#endregion

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/Dispose/*" />
		protected override void Dispose(bool disposing)
		{
			// Managed cleanup only runs when disposing is true. base.Dispose is called in every
			// case.
			if (disposing)
			{
				#region Drawing
				// Drops the centerTab reference if it points at this instance, so a disposed
				// control is not left referenced there.
				if (centerTab == this)
					centerTab = null;

				// Set before anything else is torn down. UpdateLayout, OnPaint, OnResize and
				// OnRightToLeftChanged check this flag and return early, so late messages do not
				// touch released objects.
				disposed = true;
				if (Pages != null)
				{
					// Detaches this control's handlers from the page collection so that collection
					// events no longer reach it.
					Pages.PageAdded -= new TabPageEventHandler(tabPages_PageAdded);
					Pages.PageRemoved -= new TabPageRemovedEventHandler(tabPages_PageRemoved);
				}
				if (autoHiddenManager != null)
				{
					autoHiddenManager.Release();
					autoHiddenManager = null;
				}
				if (this.markerlinedHiddenTabPages != null)
				{
					this.markerlinedHiddenTabPages.Clear();
				}
				if (imageList != null)
					imageList.Disposed -= new EventHandler(ImageList_Disposed);

				// The popup tab list is closed before it is disposed, then the field is cleared so
				// later code sees no list.
				if (tabList != null)
				{
					tabList.CloseList();
					((IDisposable)tabList).Dispose();
					tabList = null;
				}

				// Unhooks SizeChanged before disposing the slide form, so disposal cannot call
				// back into SlideForm_SizeChanged.
				if (this.slideForm != null)
				{
					this.slideForm.SizeChanged -= new EventHandler(SlideForm_SizeChanged);
					this.slideForm.Dispose();
					this.slideForm = null;
				}
				xpTheme = null;
				#endregion Drawing
			}
			base.Dispose(disposing);
		}

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnVisibleChanged/*" />
		protected override void OnVisibleChanged(EventArgs e)
		{
			// When the control becomes visible, only the selected page is laid out. When it is
			// hidden, and no system size change is under way, draw_call_via_paint is reset.
			bool currVisible = CurrentVisible;
			if (currVisible)
				PerformLayoutOfPage(SelectedTab);

			if (!currVisible && !IsSystemSizeChanging)
				draw_call_via_paint = false;
			base.OnVisibleChanged(e);
		}

		#region ' Overriden Methods '

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/DefaultSize/*" />
		protected override Size DefaultSize
		{
			get
			{
				// This is the 300 by 200 pixel size WinForms gives a new instance when no size is
				// set.
				return new Size(300, 200);
			}
		}

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/DisplayRectangle/*" />
		public override Rectangle DisplayRectangle
		{
			get
			{
				// In auto-hide mode the display area is empty, so no page is laid out inside this
				// control. In compact mode the renderer derives it from tabsArea.
				Rectangle r = tabsArea;

				if (!compactLayout)
					r = Rectangle.Empty;
				else
					r = this.Renderer.GetTabDisplayRectangle(this, r);

				return r;
			}
		}

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/Refresh/*" />
		public override void Refresh()
		{
			// Does not call base.Refresh. It goes through UpdateLayout(true), which re-selects a
			// visible tab, recalculates the layout and invalidates.
			UpdateLayout(true);
		}

        /// <summary>
        /// Replaces tryTabIdx with a visible tab, in this order of preference: tryTabIdx itself,
        /// then tryTabIdx+1, then the nearest visible tab before it, then the first visible tab
        /// after it. For visibility [T,F,F,T,T] and tryTabIdx 2, the result is 3. For [T,F,F,F] and
        /// 2, it is 0. Returns false, with tryTabIdx set to -1, when there is no page at all. It
        /// also returns false for -1 when page 0 is hidden.
        /// </summary>
        bool TryGetVisibleTabIndex(ref int tryTabIdx)
        {
            int lastVis = -1;
            for (int x = 0; x < Pages.Count; ++x)
            {
                if (Pages[x].TabVisible)
                    lastVis = x;

                // The first test stops as soon as a visible tab at or past the target is seen. The
                // second test stops one slot past the target once any earlier visible tab is
                // known.
                if ((lastVis >= tryTabIdx) || (lastVis > -1 && x > tryTabIdx))
                    break;
            }
            tryTabIdx = lastVis;
            return lastVis != -1;
        }

        internal void UpdateLayout(bool evenResizing)
        {
            // A suspended or disposed control skips the whole pass, including the refreshed event.
            if (layoutSuspendCount > 0 || disposed)
                return;

            int reTry = selectedIndex;
            if (evenResizing && TryGetVisibleTabIndex(ref reTry))
            {
                // The count is raised around SetSelectedTab so that any UpdateLayout it triggers
                // returns at once. The layout is then done only once, below.
                ++layoutSuspendCount;
                SetSelectedTab(reTry, true, false, true, true);
                --layoutSuspendCount;
            }

            // CalculateLayout computes the tab geometry. PerformLayout then raises OnLayout, which
            // runs CalculateLayout again after the base layout has run.
            CalculateLayout();

            PerformLayout();
			Invalidate();
			
			// Listeners are told only after the layout has been recalculated and invalidated.
			if (refreshedHandler != null)
				refreshedHandler(this, EventArgs.Empty);
		}
		#endregion

		#region ' Drawing '

		#region ControlCollection

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/CreateControlsInstance/*" />
		protected override ControlCollection CreateControlsInstance()
		{
			// Children are held in the custom TabControlCollection instead of the default
			// collection.
			return new TabControlCollection(this);
		}

		#endregion

		#region Graphics
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnPaint/*" />
		protected override void OnPaint(PaintEventArgs e)
		{
			// Nothing is painted while a resize is in progress, after disposal, during
			// BeginUpdate, or for an empty clip. This avoids drawing geometry that is stale or
			// being rebuilt.
			if (resizing || disposed || layoutSuspendCount > 0 || e.ClipRectangle.IsEmpty)
				return;

			base.OnPaint (e);

			#region Drawing
			// In compact mode the strip is drawn in layers: background, buttons, unselected tabs,
			// bottom line and frame, and last the selected tab, so that it overlaps its
			// neighbours.
			if (compactLayout)
			{
				if (!stripBounds.IsEmpty && ShowTabs)
				{
					this.Renderer.FillTabAreaBackground(this, e.Graphics, this.tabsArea, stripBounds);
					if (showScrollButtons)
						this.Renderer.DrawScrollButtons(this, e.Graphics, scrollBackRect, scrollForwardRect, scrollBackDown, scrollForwardDown);
					if (!closeBoxRect.IsEmpty)
						this.Renderer.DrawCloseButton(this, e.Graphics, closeBoxRect, closeBoxDown, true);
					if (!menuButtonRect.IsEmpty)
						this.Renderer.DrawPopupListButton(this, e.Graphics, menuButtonRect, menuButtonDown);

					// With scroll buttons only the scrolled window is drawn. For example,
					// lastTabIndex 5 draws tabs 5 down to firstTabIndex. When lastTabIndex is 0,
					// or there are no scroll buttons, drawing starts at the last page.
					int reverseLast = showScrollButtons && lastTabIndex > 0 ? lastTabIndex : Pages.Count - 1;
					int selectedTab = -1;
					// Tabs are drawn right to left, so each tab paints over the one after it. The
					// selected tab is only noted here and drawn after the frame.
					for (int x = reverseLast; x >= firstTabIndex; --x)
					{
						var t = Pages[x];
						if (t != null)
						{
							if (e.ClipRectangle.IntersectsWith(t.TabRect) && t.TabVisible)
							{
								if (x != selectedIndex)
								{
									// An owner-draw handler gets the first try at each tab.
									// Setting Done skips the renderer for that tab only.
									if (drawTabHandler != null)
									{
										var args = new DrawTabEventArgs(e.Graphics, t, t.TabRect, false);
										drawTabHandler(this, args);
										if (args.Done)
											continue;
									}

									this.Renderer.DrawTab(this, e.Graphics, t, x, hotIndex);
								}
								else
									selectedTab = x;
							}
						}
					}

					// The bottom line and the frame go under the selected tab. Drawing the
					// selected tab afterwards lets it break the line and appear joined to its
					// page.
					this.Renderer.DrawTabsAreaBottomLine(this, e.Graphics, this.tabsArea, this.stripBounds);
					this.Renderer.DrawTabAreaFrame(this, e.Graphics, this.tabsArea);
					// selectedTab is only set when the selected tab is visible and intersects the
					// clip. Otherwise the selected tab is not redrawn in this pass.
					if (selectedTab >= 0)
					{
						var selTab = Pages[selectedIndex];
						if (drawTabHandler != null)
						{
							var args = new DrawTabEventArgs(e.Graphics, selTab, selTab.TabRect, false);
							drawTabHandler(this, args);
							// Returning here also skips the focus rectangle, so an owner-drawn
							// selected tab has to draw its own focus cue.
							if (args.Done)
								return;
						}
						this.Renderer.DrawTab(this, e.Graphics, selTab, selectedIndex, hotIndex);
						// The focus cue is drawn around the text rectangle, and only when focus
						// cues are enabled and the selected page has focus.
						if (this.TabsShowFocusCues && selTab.Focused)
							this.Renderer.DrawFocusRectangle(e.Graphics, selTab.TxtRect);
					}
				}
				else
				{
					this.Renderer.DrawTabAreaFrame(this, e.Graphics, this.tabsArea);
				}
			}
			else if (ShowTabs)
			{
				// In auto-hide mode every page gets an auto-hide tab. autoHideTabIndex tells the
				// renderer which tab is under the mouse.
				for (int x = 0; x < TabCount; x++)
					this.Renderer.DrawAutoHideTab(this, e.Graphics, Pages[x], x, autoHideTabIndex, dockIsVertical);
			}
			#endregion Drawing
		}
		#endregion

		#region OnCustomLayout
		
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnLayout/*" />
		protected override void OnLayout(LayoutEventArgs e)
		{
			// Recomputes the tab geometry after each base layout pass. UpdateLayout depends on
			// this through PerformLayout.
			base.OnLayout (e);
			CalculateLayout();
		}
		#endregion

		#region Mouse Event
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnMouseClick/*" />
		protected override void OnMouseClick(MouseEventArgs e)
		{
			// A click on a tab selects its page through the page itself, then raises TabClick. A
			// click off the tabs only reaches the base handler.
			int tabIndex = this.GetTabIndexAtPoint(e.X, e.Y);

			if (tabIndex >= 0)
			{
				Pages[tabIndex].SelectedInternal();
				OnTabClick(EventArgs.Empty);
			}
			base.OnMouseClick (e);
		}
		#endregion

		#region MouseDown
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnMouseDown/*" />
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// The position is tracked, and the base MouseDown raised, before any state changes.
			// Handlers of MouseDown therefore see the selection as it was before this click.
			this.TrackMousePosition(e.Location);
			base.OnMouseDown(e);

			this.mouseDown = true;

			// MouseDownPositionCheck runs before the branches below read scrollBackDown,
			// scrollForwardDown, closeBoxDown and menuButtonDown.
			this.MouseDownPositionCheck(e.Location);

			if (e.Button == MouseButtons.Left)
			{
				this.leftButtonDown = true;
				#region Drawing
				if (this.compactLayout)
				{
					// The branches are exclusive, in this order: a tab, the back scroll button,
					// the forward scroll button, the close box, the list button, the designer,
					// then a resize edge.
					int relIndex = GetTabIndexAtPoint(e.X, e.Y);
					if (relIndex >= 0)
					{
						this.tabPressed = true;
						// At design time a click on a tab goes to the designer helper instead of
						// changing the selection.
						if (this.DesignMode && CalviNix.BarDesignerHelper != null)
						{
							IC1DockingTabDesigner designer = CalviNix.BarDesignerHelper.TryGetDocingTabOrNotDesigner(this);
							if (designer != null)
								designer.OnBarMouseDownLeft(relIndex);
						}
						else if (this.UserSettedSelectedIndex())
						{
							// Selects the clicked tab. The flags passed differ from
							// SelectTabSilently, which passes false for all but the last.
							this.SetSelectedTab(relIndex, false, true, true, true);
							if (this.compactLayout)
							{
								// Dragging is only armed for a tab strip host or a
								// dispose-on-close control, and only for an enabled page.
								// dragStartPoint is later measured against the 10-pixel threshold
								// in OnMouseMove.
								if (this.hostsTabStrip || this.disposeOnClose)
								{
									this.dragStartPoint = new Point(e.X, e.Y);
									if (this.Pages[relIndex].Enabled)
										this.pendingTabDrag = true;
								}
							}
							HideFormThatAutoHidingMeInternally(false);
						}
						else
						{
							// When UserSettedSelectedIndex refuses, mouseDown is cleared so
							// OnMouseMove does not treat the gesture as a drag-reorder.
							this.mouseDown = false;
						}
					}
					else if (this.scrollBackDown)
					{
						this.ScrollTabsBack();
					}
					else if (this.scrollForwardDown)
					{
						this.ScrollTabsForward();
					}
					else if (this.closeBoxDown && !this.DesignMode)
					{
						// The flag is cleared before Close runs, because Close may dispose this
						// control.
						this.closeBoxDown = false;
						if (this.UserSettedSelectedIndex())
						{
							Close(SelectedTab);
						}
					}
					else if (this.menuButtonDown && !this.DesignMode)
					{
						this.menuButtonDown = false;
						if (this.UserSettedSelectedIndex())
						{
							// The popup list is shown anchored to the list button rectangle.
							this.tabList.ShowList(this.menuButtonRect);
						}
					}
					else if (this.DesignMode && CalviNix.BarDesignerHelper != null)
					{
						IC1DockingTabDesigner designer = CalviNix.BarDesignerHelper.TryGetDocingTabOrNotDesigner(this);
						if (designer != null)
							designer.OnBarMouseDownLeft(-1);
					}
					else if (this.resizeEdge != SplitEdge.None)
					{
						// A press inside the hit-tested edge band, outside every tab and button,
						// starts an interactive resize.
						BeginResize();
					}
					if (!this.DesignMode)
					{
						// At run time every left press in compact mode ends here, after
						// SelectBestMatchRelativePage. At design time the method continues without
						// doing anything more.
						SelectBestMatchRelativePage();
						return;
					}
				}
				else
				#endregion Drawing
				{
					// Auto-hide mode: a press on a tab selects it and hides the other auto-hidden
					// form. A press elsewhere clears the remembered auto-hide tab.
					int relIndex = GetTabIndexAtPoint(e.X, e.Y);
					if (relIndex >= 0)
					{
						if (this.UserSettedSelectedIndex())
						{
							// In the VS2012 docking style, pressing the tab that is already
							// selected deselects it with index -1, so the same tab toggles its
							// slide page.
							if (this.dockHost != null &&
								(this.SelectedIndex == relIndex) && !compactLayout &&
								this.dockHost.DockingStyle == DockingStyle.VS2012)
								this.SetSelectedTab(-1, false, true, true, true);
							else
								this.SetSelectedTab(relIndex, false, true, true, true);
							this.HideFormThatAutoHidingMeInternally(false);
							Invalidate();

							return;
						}
						this.mouseDown = false;
						return;
					}

					#region Drawing
					// Resets the hover target so a press off the tabs does not leave a pending
					// slide-out.
					autoHideTabRect = Rectangle.Empty;
					autoHideTabIndex = -1;
					#endregion
				}
			}
		}
		#endregion

		#region KeyDown
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnKeyDown/*" />
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// F2 starts in-place editing of the caption. The base handler runs first.
			if (e.KeyData == Keys.F2)
				StartTabCaptionEditing();
		}
		#endregion

		#region DoubleClick

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnDoubleClick/*" />
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);

			// A double-click only edits when renaming is allowed and the pointer is over the
			// current tab.
			if (CanRenameCurrentTab && CurrentTabContainsMouse)
				StartTabCaptionEditing();
		}
		#endregion DoubleClick

		#region MouseMove
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnMouseMove/*" />
		protected override void OnMouseMove(MouseEventArgs e)
		{
			this.TrackMousePosition(e.Location);
			base.OnMouseMove(e);
            // resizeEdge is set by the WM_NCHITTEST handling in WndProc. Left and right edges show
            // a vertical split cursor, top and bottom a horizontal one.
            switch(resizeEdge)
            {
                case SplitEdge.Left:
				case SplitEdge.Right:
					Cursor.Current = Cursors.VSplit;
					break;
				case SplitEdge.Top:
				case SplitEdge.Bottom:
					Cursor.Current = Cursors.HSplit;
                    break;
				default:
					Cursor.Current = this.Cursor;
					break;
            }

			// idx is -1 when the pointer is over no tab.
			int idx = this.GetTabIndexAtPoint(e.X, e.Y);
			C1DockingTabPage newHot = TabPages[idx];
			if (newHot != lastHovered)
			{
				this.tabPressed = false;
            	if (this.compactLayout)
					Invalidate(this.stripBounds);
            	else
            		Invalidate();
            }

        	// Moving off the pressed tab drops the pressed look. Any other change of hot tab
        	// repaints only the old and new tab rectangles.
        	if (idx != hotIndex && this.tabPressed)
            {
            	this.tabPressed = false;
				Invalidate(this.stripBounds);
            }
	        else if (idx != this.hotIndex)
	        {
		        this.tabPressed = false;
		        
				if (idx >= 0 && idx < TabPages.Count)
					Invalidate(TabPages[idx].TabRect);
				if (this.hotIndex >= 0 && this.hotIndex < TabPages.Count)
					Invalidate(TabPages[this.hotIndex].TabRect);
            }
	        // The previous hot index is kept so the old hot tab can be repainted after hotIndex is
	        // updated.
	        int siOld = this.hotIndex;

			this.lastHovered = newHot;
            this.hotIndex = idx;

            MouseDownPositionCheck(e.Location);

			// Compact mode over a tab: repaints the hot tab, shows the tooltip, possibly
			// drag-reorders, then returns. A pending drag-out can therefore only start once the
			// pointer is off every tab.
			if (this.compactLayout && idx >= 0)
			{
            	if (idx != siOld && this.showHotTab)
            	{
            		if (siOld >= 0 && siOld < this.Pages.Count)
						Invalidate(Pages[siOld].TabRect);
					Invalidate(Pages[this.hotIndex].TabRect);
					if (selectedIndex >= 0 && selectedIndex < Pages.Count)
						Invalidate(Pages[this.selectedIndex].TabRect);
            	}
				if (this.showTips)
				{
					ToolTipHelper.Show(this.Pages[idx], this.Pages[idx].ToolTipText);
				}
				// Drag-reordering needs all of these: a left drag with capture, a single row, a
				// different tab from the selected one, a point outside gapRect, an enabled page,
				// and a SelectedIndexChanging event that is not cancelled.
				if (e.Button == MouseButtons.Left && this.mouseCaptured && !this.multiRow &&
					this.mouseDown &&
					this.SelectedIndex != idx &&
					!this.gapRect.Contains(e.X, e.Y) &&
					this.Pages[idx].Enabled &&
					!OnSelectedIndexChanging(new SelectedIndexChangingEventArgs(idx, true)))
				{
					Rectangle rcOldTab = Rectangle.Empty;
					if (this.SelectedTab != null)
					{
						rcOldTab = this.SelectedTab.TabRect;
					}
				  	// The selected page swaps places with the hovered one and is then re-selected
				  	// at its new index, so it moves along with the pointer.
				  	this.Pages.SwapTabs(this.SelectedTab, idx);
					
					this.SetSelectedTab(idx, false, true, false, true);
					OnSelectedIndexChanged(EventArgs.Empty);

					Rectangle rcNewTab = Rectangle.Empty;
					if (this.SelectedTab != null)
					{
						rcNewTab = this.SelectedTab.TabRect;
					}
					// gapRect is computed from the old and new tab rectangles. A point inside it
					// is ignored by the check above, which stops two tabs of different widths from
					// swapping back and forth.
					this.ComputeGapRect(rcOldTab, rcNewTab);
				}
				// Ends compact hover handling, so caption buttons and drag-out are not checked
				// while over a tab.
				return;
            }

            if (this.compactLayout)
            	GetCaptionButtonAtPoint(e.X, e.Y);
			
			// Leaving the tab area with a pending drag turns into a drag-out. Tabs drag when
			// floating is allowed, or when tabs can move and more than one is visible.
			if (pendingPanelDrag && AllowFloat || pendingTabDrag && (AllowFloat || CanMoveTabs && TabPages.VisibleCount > 1))
			{
				if (e.Button != MouseButtons.Left || !this.mouseCaptured)
				{
					pendingPanelDrag = pendingTabDrag = false;
					return;
				}
				// Uses the Manhattan distance. For example, a start of (100,20) and a pointer at
				// (106,25) gives 6+5=11, which is over 10, so the drag begins.
				if (DockingManagerList.GetByControl(this).CanDrag(this, null) &&
				         Math.Abs(dragStartPoint.X - e.X) + Math.Abs(dragStartPoint.Y - e.Y) > 10)
				{
					BeginTabDrag(e);
					return;
				}
			}

			// Hover-to-slide is turned off for the VS2012 docking style, where pages open by
			// clicking instead.
			bool can = true;
			if (dockHost != null)
				can = (dockHost.DockingStyle != DockingStyle.VS2012);

			if (!compactLayout)
			{
				if (slideForm == null || !slideForm.IsShown())
				{
					// While no slide page is shown, hovering an auto-hide tab records it and asks
					// CheckMouseat4Show whether to slide it out. Anything else clears the record.
					if (((0 <= idx) && ComponentRegistry.GetInstance().CanShowSlidingPage()) & can)
					{
						this.autoHideTabRect = Pages[idx].TabRect;
						this.autoHideTabIndex = idx;
						CheckMouseat4Show(this, idx);
					}
					else
					{
						this.autoHideTabRect = Rectangle.Empty;
						this.autoHideTabIndex = -1;
					}
				}
			}
			InvalidateHotAndSelected();
		}
		#endregion

		#region MouseUp
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnMouseUp/*" />
		protected override void OnMouseUp(MouseEventArgs e)
		{
			this.TrackMousePosition(e.Location);
			base.OnMouseUp(e);
			// Releasing any button clears the press state. A drag that never passed the threshold
			// is ended here.
			this.mouseDown = false;
			this.leftButtonDown = false;
			if (this.pendingPanelDrag || this.pendingTabDrag)
				this.EndTabDrag();
			InvalidateHotAndSelected();
			this.tabPressed = false;
		}
		#endregion

		#region OnMouseLeave
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnMouseLeave/*" />
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			Cursor.Current = this.Cursor;
			ToolTipHelper.Hide();
			HideToolTip();
			InvalidateHotAndSelected();
			// Point.Empty is passed so no button stays marked as pressed. The hover state is then
			// fully reset and the strip repainted.
			MouseDownPositionCheck(Point.Empty);
			this.hotIndex = -1;
			this.lastHovered = null;
			this.tabPressed = false;
			this.leftButtonDown = false;

			Invalidate(stripBounds);
		}
		#endregion

		#region Commands
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/ProcessCmdKey/*" />
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Keys.LButton|Keys.Back has the same value as Keys.Tab, so these compare against
			// Ctrl+Tab and Ctrl+Shift+Tab.
			bool isCtrlBS = (keyData == (Keys.LButton | Keys.Back | Keys.Control));
			bool isCtrlShiftBS = (keyData == (Keys.LButton | Keys.Back | Keys.Shift | Keys.Control));
			// True when Alt is held without Control.
			bool isAlt = (((int)keyData & (int)Keys.Alt) == (int)Keys.Alt && ((int)keyData & (int)Keys.Control) != (int)Keys.Control);

			if (ctrlTabNavigation && (isCtrlBS || isCtrlShiftBS))
			{
				// Ctrl+Tab passes true and Ctrl+Shift+Tab passes false. The key is consumed even
				// when the tab does not change.
				SelectNextTab(isCtrlBS);
				return true;
			}
			else if (isAlt)
			{
				// A null character means the message holds no character, and processing falls
				// through to the base class.
				char c = CommandMessageFilter.TranslateKeyChar(ref msg);
				if (c != '\0')
				{
					if (ProcessMnemonic(c))
						return true;
					return base.ProcessCmdKey(ref msg, keyData);
				}
			}
			
			return base.ProcessCmdKey (ref msg, keyData);
		}
		#endregion Commands

		#region OnLayout
		/// <summary>
		/// While suppressed, OnResize does not push the new size to the dock host through
		/// UpdateDockedSize.
		/// </summary>
		internal void SuppressResizeLayout()
		{
			resizeLayoutSuppressed = true;
		}

		internal void ResumeResizeLayout()
		{
			resizeLayoutSuppressed = false;
		}

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnControlsAdded/*" />
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			// Each added page is tracked for caption text changes so the control's caption follows
			// it.
			C1DockingTabPage tab = e.Control as C1DockingTabPage;

			if (tab != null)
				tab.CaptionTextChanged += new EventHandler(this.OnCaptionTextChanged);

			UpdateCaptionText();
		}

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnControlsRemoved/*" />
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			// The hover state is cleared before removal so lastHovered and hotIndex cannot refer
			// to the removed page.
			this.lastHovered = null;
			this.hotIndex = -1;
			base.OnControlRemoved(e);
			
			C1DockingTabPage tab = e.Control as C1DockingTabPage;
			if (tab != null)
				tab.CaptionTextChanged -= new EventHandler(this.OnCaptionTextChanged);

			UpdateCaptionText();
		}

		void OnCaptionTextChanged(object sender, EventArgs e)
		{
			UpdateCaptionText();
		}
		#endregion

		#region ' VS.NET Layout   Resizing'

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnResize/*" />
		protected override void OnResize(EventArgs e)
		{
			if (disposed)
				return;

			if (Height == 0)
				return;

			// Records, before any relayout, whether the selected tab lies inside the scrolled
			// window firstTabIndex to lastTabIndex. Only then is it scrolled back into view
			// afterwards.
			bool determineLeftSlideLength = selectedIndex >= firstTabIndex && !(selectedIndex > lastTabIndex);
			// Resizing is cleared, and the suspend count raised, before the dock host is updated.
			// A resize caused by UpdateDockedSize therefore does not run this block again or
			// relayout in the middle.
			if (hostsTabStrip && Resizing && layoutSuspendCount == 0 && !resizeLayoutSuppressed)
			{
				Resizing = false;
                ++layoutSuspendCount;
				dockHost.UpdateDockedSize(this, Location);
				--layoutSuspendCount;
			}

            UpdateLayout(false);

			// Keeps a selected tab that was in view still in view after the strip width changed.
			if (determineLeftSlideLength)
				ScrollToSelectedTab();

			Invalidate();

			base.OnResize (e);
		}
		#endregion

		#region ' Update '
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnSizeChanged/*" />
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			UpdateLayout(false);
		}

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnRightToLeftChanged/*" />
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			if (disposed)
				return;
			UpdateLayout(false);
			base.OnRightToLeftChanged(e);
		}

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnFontChanged/*" />
		protected override void OnFontChanged(EventArgs e) 
		{
			base.OnFontChanged (e);

			// A bold copy of the new font is built for customFont before relayout, because tab
			// sizes depend on the font.
			customFont = new Font(Font, FontStyle.Bold);
			UpdateLayout(false);
		}

        /// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnForeColorChanged/*" />
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged (e);
#region 1
			// A non-default fore color switches the visual style to Custom. Returning to the
			// default refreshes the theme system colors, when a theme object exists.
			if (this.ForeColor != Control.DefaultForeColor)
				VisualStyle = C1.Win.CalviNix.VisualStyle.Custom;
            else if (xpTheme != null)
	            xpTheme.UpdateSysColors();
#endregion
			Invalidate();
        }

		#region e0
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnBackColorChanged/*" />
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged (e);
			#region 1
			// A serialized back color or tab area back color forces the Custom style. Otherwise
			// the theme colors are re-read. Child controls are invalidated too.
			if (this.ShouldSerializeBackColor() || this.ShouldSerializeTabAreaBackColor())
				VisualStyle = C1.Win.CalviNix.VisualStyle.Custom;
			else
				xpTheme.UpdateSysColors();
			#endregion
            Invalidate(true);
		}

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnBackgroundImageChanged/*" />
		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged (e);

			// A background image forces the Custom style. Clearing it goes back to the theme
			// system colors.
			if (this.BackgroundImage != null)
				VisualStyle = C1.Win.CalviNix.VisualStyle.Custom;
			else
                xpTheme.UpdateSysColors();
            
            Invalidate();
        }

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnParentChanged/*" />
		protected override void OnParentChanged(EventArgs e)
		{
			// The parent form is resolved and the layout recomputed before the designer and the
			// base event see the new parent.
			SetParentForm();
			CalculateLayout();
			if (this.DesignMode && CalviNix.BarDesignerHelper != null)
			{
				IC1DockingTabDesigner designer = CalviNix.BarDesignerHelper.TryGetDocingTabOrNotDesigner(this);
				if (designer != null)
					designer.OnParentChangedCore();
			}
			
			base.OnParentChanged(e);
		}
		#endregion e0

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnSystemColorsChanged/*" />
		protected override void OnSystemColorsChanged ( EventArgs e )
		{
			base.OnSystemColorsChanged (e);
			// Theme colors are refreshed from the system before repainting.
			xpTheme.UpdateSysColors();
			Invalidate ();
		}
		#endregion

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/WndProc/*" />
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				// The default hit test runs first. Returning early from this case keeps its result
				// and only records resizeEdge for OnMouseMove and OnMouseDown.
				case 0x0084: // WM_NCHITTEST
				    base.WndProc(ref m);
					this.resizeEdge = SplitEdge.None;
					if (!compactLayout || !hostsTabStrip || this.DesignMode)
						break;
					// The screen point is packed as two signed 16-bit words. Casting each to short
					// keeps negative coordinates on monitors left of or above the primary.
					Point pt1 = new Point((short)((int)m.LParam & 0xffff), (short)((int)m.LParam >> 0x10));
					Point point = PointToClient(pt1);
					Rectangle rectangle = base.ClientRectangle;
					if (!rectangle.Contains(point))
						break;
					Rectangle rectangle2 = rectangle;
					// Only the band resizeMargin pixels wide along the inside of each client edge
					// counts. Points deeper inside are ignored.
					rectangle2.Inflate(-resizeMargin, -resizeMargin);
					if (rectangle2.Contains(point))
						break;

					// Edges are tested in the order bottom, top, right, left, and the first
					// resizable edge wins. For example, with a 200-pixel-high client area and
					// resizeMargin 4, Y=197 gives 197+4 >= 200, which selects the bottom edge.
					if (point.Y + resizeMargin >= rectangle.Bottom && point.Y <= rectangle.Bottom)
					{
						if ((this.GetCanonicalSizingState(SplitEdge.Bottom) == ResizeState.Resizable) || GetCanonicalSizingState(SplitEdge.Bottom) == ResizeState.ResizableWhenNotCollide)
						{
							resizeEdge = SplitEdge.Bottom;
							return;
						}
					}
					if (point.Y - resizeMargin <= rectangle.Top && point.Y >= rectangle.Top)
					{
						 if ((this.GetCanonicalSizingState(SplitEdge.Top) == ResizeState.Resizable) || GetCanonicalSizingState(SplitEdge.Top) == ResizeState.ResizableWhenNotCollide)						
						 {
							resizeEdge = SplitEdge.Top;
							return;
						 }
					}

					if (point.X + resizeMargin >= rectangle.Right && point.X <= rectangle.Right)
					{
						if ((this.GetCanonicalSizingState(SplitEdge.Right) == ResizeState.Resizable) || GetCanonicalSizingState(SplitEdge.Right) == ResizeState.ResizableWhenNotCollide)						
						{
							resizeEdge = SplitEdge.Right;
							return;
						}
					}
					if (point.X - resizeMargin <= rectangle.Left && point.X >= rectangle.Left)
					{
							if ((this.GetCanonicalSizingState(SplitEdge.Left) == ResizeState.Resizable) || GetCanonicalSizingState(SplitEdge.Left) == ResizeState.ResizableWhenNotCollide) 
							{
								resizeEdge = SplitEdge.Left;
								return;
							}
					}
					break;
				case 0x031A: // WM_THEMECHANGED
				case 0x031B:
					// On a theme change the cached tab renderers are cleared so the next paint
					// builds them for the new theme.
					RendererFactory.ClearTabRenderers();
					((IStyledControl)this).ResumeLocationTracking();
					base.WndProc(ref m);
					break;

				default:
					base.WndProc (ref m);
					break;
			}
		}
		#endregion

		#region ' Methods '

		#region ' IsHotInternal '
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/IsHot/*" />
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsHot (C1DockingTabPage page )
		{
			return (page.IsHot);
		}	
		#endregion

		#region ' Update '

		#region BeginUpdate
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/BeginUpdate/*" />
		public void BeginUpdate()
		{
			// Each BeginUpdate needs a matching EndUpdate. While the count is above zero, painting
			// and UpdateLayout are skipped.
			layoutSuspendCount++;
			this.SuspendLayout();
		}
		#endregion

		#region EndUpdate
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/EndUpdate/*" />
		public void EndUpdate()
		{
			// Refresh leads to UpdateLayout(true), which returns while an outer BeginUpdate is
			// still open. With nested pairs, only the outermost EndUpdate relays out.
			layoutSuspendCount--;
			this.ResumeLayout(false);
			this.Refresh();
		}
		#endregion

		#region Close
		
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/Close/*" />
		public void Close(C1DockingTabPage page)
		{
			// Does nothing for null or for a page that is not in this control.
			if (page != null && Pages.IndexOf(page) != -1)
			{
				CancelEventArgs eventArgs = new CancelEventArgs();
				TabPageCancelEventArgs tabPageEventArgs = new TabPageCancelEventArgs(page);

				page.OnClosing(eventArgs);
				// Closing can be vetoed at three points, checked in order: the page's own Closing,
				// the control's TabPageClosing (which returns false when cancelled), and the
				// docking manager's TabPageClosing.
				if (eventArgs.Cancel || !OnTabPageClosing(tabPageEventArgs) || !DockingManagerList.GetByControl(this).RaiseTabPageClosing(tabPageEventArgs))
					return;

				// In auto-hide mode any shown slide page is hidden first. The drag layout info is
				// dropped when the last tab is closed.
				if (!this.compactLayout)
				{
					HideCurrentPage(false, true);
					if (TabPages.Count == 1)
						DisposeLayoutedInfoForDragging();
				}

				// The page is removed before the Closed notifications, so handlers already see the
				// collection without it.
				Pages.Remove(page);

				page.OnClosed(new EventArgs());

				TabPageEventArgs arg = new TabPageEventArgs(page);
				DockingManagerList.GetByControl(this).NotifyTabPageClosed(arg);
				OnTabPageClosed(arg);

				RootCreator.RemoveFormEventsHooker(page);

				if (!DesignMode)
				{
					// Outside the designer, the control disposes itself once no visible tab
					// remains, or after any close when disposeOnClose is set. A FloatingHost
					// parent is disposed as well.
					if (HasVisibleTabs == false || this.disposeOnClose)
					{
					    // The form to re-activate is taken from the dock host when there is one.
					    // Otherwise it is the form that was active before.
					    Form oldActive = Form.ActiveForm;
                        if (dockHost != null)
                            oldActive = dockHost.FindForm();
						// Parent is captured before disposal because disposing this control
						// detaches it from its parent.
						Control parent = Parent;
						parent.SuspendLayout();
						if (!(parent is FloatingHost))
							DisposeSelf();
						else
						{
							disposed = true;
							base.Dispose();
						}
						parent.ResumeLayout();
						if (parent is FloatingHost)
							parent.Dispose();
						else
							parent.Refresh();
						if (oldActive != null)
							oldActive.Activate();
					}
				}
			}
		}
		#endregion

		#region slide Close
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/SlideHidePage/*" />
		public void SlideHidePage()
		{
			// Hides the slide page only in auto-hide mode, and only while the slide form is shown.
			if (!compactLayout && slideForm != null && slideForm.IsShown())
				HideCurrentPage(true, false);
		}
		#endregion

		#region slide open
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/SlideShowPage/*" />
		public void SlideShowPage(C1DockingTabPage page)
		{
			// A page that is not in this control gives index -1, which is passed on unchanged.
			SlideShowPage (Pages.IndexOf(page));
		}

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/SlideShowPage1/*" />
		public void SlideShowPage(int pageIndex)
		{
			SetSelectedTab(pageIndex, false, true, true, true);
		}
		#endregion

		#region FindPage
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/FindPage/*" />
		public int FindPage(string text)
		{
			// Returns the index of the first page whose Text is an exact, case-sensitive match, or
			// -1 when none matches.
			for (int pageIndex = 0; pageIndex < this.Pages.Count; pageIndex++)
				if ( this.Pages[pageIndex].Text == text )
					return pageIndex;
			return -1;
		}

		#endregion

        #region ScrollToSelectedTab
        /// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/ScrollToSelectedTab/*" />
        public void ScrollToSelectedTab()
        {
            // Scrolls one step at a time. For example, with firstTabIndex 2, lastTabIndex 5 and
            // selectedIndex 7, it scrolls forward until lastTabIndex reaches 7, then once more,
            // because a tab sitting in the last slot gets an extra step.
            if (selectedIndex >= 0 && compactLayout)
            {
				if (selectedIndex >= firstTabIndex)
				{
					while (selectedIndex > lastTabIndex && lastTabIndex >= 0)
						ScrollTabsForward();
					// A selected tab sitting exactly in the last slot still gets one more forward
					// scroll.
					if (selectedIndex == lastTabIndex)
						ScrollTabsForward();
				}
				else
				{
					// A tab before the window is reached by scrolling back until firstTabIndex is
					// no longer past it.
					while (selectedIndex < firstTabIndex)
						ScrollTabsBack();
				}
            }
		}
        #endregion

		#region GetTabRowCol
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/GetTabRowCol/*" />
		public void GetTabRowCol(int tabIdx, out int row, out int col)
		{
			row = col = -1;
  			// Both outputs stay -1 when no row ranges exist or the index is out of range.
  			if (rowRanges.Count == 0 || tabIdx < 0 || tabIdx >= Pages.Count)
  				return;
			
			if (!compactLayout)
			{
				row = 0;
				col = tabIdx;
			}
			else
			{
				// Finds the row whose range holds the tab. For example, rows [0..3] and [4..6] put
				// tab 5 in row 1, column 1.
				for (int x = 0; x < rowRanges.Count; ++x)
				{
					TabRowRange item = rowRanges[x];
					if (tabIdx >= item.tabStartPos && tabIdx <= item.tabMaxPos)
					{
						row = x;
						col = tabIdx - item.tabStartPos;
						break;
					}
				}
			}
		}
		#endregion

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/GetCreatedDockingTabs/*" />
		public C1DockingTab[] GetCreatedDockingTabs()
		{
			List<C1DockingTab> ret = new List<C1DockingTab>();

			// The search starts from the root control so docking tabs anywhere in the same tree
			// are collected.
			Control parent = ControlHelper.GetRootControl(this);
			if (parent != null)
				GetCreatedDockingTabsMethod(parent, (IList)ret);

			return ret.ToArray();
		}

        /// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/IC1GetAmbientRootSource/*" />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.ComponentModel.Component IC1GetAmbientRootSource(string propertyName)
        {
            // Only VisualStyle has an ambient source. A holder owned by this control, or one whose
            // style is Custom, is not returned.
            if (propertyName == "VisualStyle")
            {
                CalviNixHolder calviNix = ControlHelper.GetHolderForComponent(this);
                if (calviNix != null && calviNix.VisualStyle != VisualStyle.Custom && calviNix.Owner != this)
                    return calviNix;
            }

            return null;
        }
		#endregion Methods

		#region ' On event methods '

		#region CalviNix Events
		#region TabClick
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnTabClick/*" />
		protected virtual void OnTabClick(EventArgs e)
		{
			// The event raisers from here on invoke their handler only when one is attached, and
			// pass this control as the sender.
			if (tabClickHandler != null)
				tabClickHandler(this, e);
		}
		#endregion

		#region SelectedIndexChanging
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnSelectedIndexChanging/*" />
		protected virtual bool OnSelectedIndexChanging(SelectedIndexChangingEventArgs e)
		{
			if (selectedIndexChangingHandler != null)
				selectedIndexChangingHandler(this, e);

			// Returns true when a handler cancelled the change. OnTabPageClosing does the opposite
			// and returns true when closing may go on.
			return e.Cancel;
		}
		#endregion

		#region SelectedIndexChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnSelectedTabChanged/*" />
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnSelectedTabChanged(EventArgs e)
		{
			if (selectedTabChangedHandler != null)
				selectedTabChangedHandler(this, e);
		}

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnSelectedIndexChanged/*" />
		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			if (selectedIndexChangedHandler != null)
				selectedIndexChangedHandler(this, e);
			// After the handlers run, the caption text and the synchronized page are brought up to
			// date.
			UpdateCaptionText();
			SyncSelectedPage();
		}
		#endregion

		#region PaddingChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnPaddingChanged/*" />
		protected virtual void OnPaddingChanged(EventArgs e)
		{
			if (paddingChangedHandler != null)
				paddingChangedHandler(this, e);
		}
		#endregion

		#region AlignmentChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnAlignmentChanged/*" />
		protected virtual void OnAlignmentChanged(EventArgs e)
		{
			if (alignmentChangedHandler != null)
				alignmentChangedHandler(this, e);

		}
		#endregion

		#region TabSizeModeChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnTabSizeModeChanged/*" />
		protected virtual void OnTabSizeModeChanged(EventArgs e)
		{
			if (tabSizeModeChangedHandler != null)
				tabSizeModeChangedHandler(this,e);
		}
		#endregion

		#region CanMoveTabsChanged

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnCanMoveTabsChanged/*" />
		protected virtual void OnCanMoveTabsChanged(EventArgs e)
		{
			if (canMoveTabsChangedHandler != null)
				canMoveTabsChangedHandler(this,e);
		}
		#endregion

		#region HotTrackChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnHotTrackChanged/*" />
		protected virtual void OnHotTrackChanged(EventArgs e)
		{
			if (hotTrackChangedHandler != null)
				hotTrackChangedHandler(this, e);
		}
		#endregion

		#region MultiLineChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnMultiLineChanged/*" />
		protected virtual void OnMultiLineChanged(EventArgs e)
		{
			if (multiLineChangedHandler != null)
				multiLineChangedHandler(this, e);
		}
		#endregion

		#region IndentChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnIndentChanged/*" />
		protected virtual void OnIndentChanged(EventArgs e)
		{
			if (indentChangedHandler != null)
				indentChangedHandler(this, e);
		}
		#endregion

		#region ItemSizeChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnItemSizeChanged/*" />
		protected virtual void OnItemSizeChanged(EventArgs e)
		{
			if (itemSizeChangedHandler != null)
				itemSizeChangedHandler(this, e);
		}
		#endregion

		#region TabLookChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnTabLookChanged/*" />
		protected virtual void OnTabLookChanged(EventArgs e)
		{
			if (tabLookChangedHandler != null)
				tabLookChangedHandler(this, e);
		}
		#endregion

		#region TabLayoutChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnTabLayoutChanged/*" />
		protected virtual void OnTabLayoutChanged( EventArgs e )
		{
			if (tabLayoutChangedHandler !=null)
				tabLayoutChangedHandler(this, e);
		}
		#endregion

		#region AlignTabsChanged
        /// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnAlignTabsChanged/*" />
        protected virtual void OnAlignTabsChanged(EventArgs e)
        {
            if (alignTabsChangedHandler != null)
                alignTabsChangedHandler(this, e);
        }
		#endregion

		#region ShowToolTipChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnShowToolTipsChanged/*" />
		protected virtual void OnShowToolTipsChanged(EventArgs e)
		{
			if (showToolTipsChangedHandler != null)
				showToolTipsChangedHandler(this, e);
		}
		#endregion

		#region ShowSingleTabChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnShowSingleTabChanged/*" />
		protected virtual void OnShowSingleTabChanged(EventArgs e)
		{
			if (showSingleTabChangedHandler != null)
				showSingleTabChangedHandler(this, e);
		}
		#endregion

		#region ShowCaptionChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnShowCaptionChanged/*" />
		protected virtual void OnShowCaptionChanged(EventArgs e)
		{
			if (showCaptionChangedHandler != null)
				showCaptionChangedHandler(this, e);
		}
		#endregion

		#region CanCloseTabsChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnCanCloseTabsChanged/*" />
		protected virtual void OnCanCloseTabsChanged(EventArgs e)
		{
			if (canCloseTabsChangedHandler != null)
				canCloseTabsChangedHandler(this, e);
		}
		#endregion

		#region ShowTabsChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnShowTabsChanged/*" />
		protected virtual void OnShowTabsChanged(EventArgs e)
		{
			if (showTabsChangedHandler != null)
				showTabsChangedHandler(this, e);
		}
		#endregion

		#region ShowTabListChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnShowTabListChanged/*" />
		protected virtual void OnShowTabListChanged(EventArgs e)
		{
			if (showTabListChangedHandler != null)
				showTabListChangedHandler(this, e);
		}
		#endregion

		#region CanAutoHideChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnCanAutoHideChanged/*" />
		protected virtual void OnCanAutoHideChanged(EventArgs e)
		{
			if (canAutoHideChangedHandler != null)
				canAutoHideChangedHandler(this, e);
		}
		#endregion

		#region AutoHidingChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnAutoHidingChanged/*" />
		protected virtual void OnAutoHidingChanged(EventArgs e)
		{
			if (autoHidingChangedHandler != null)
				autoHidingChangedHandler(this, e);
		}
		#endregion

		#region RightToLeftLayoutChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnRightToLeftLayoutChanged/*" />
		protected virtual void OnRightToLeftLayoutChanged( EventArgs e)
		{
			if (rightToLeftLayoutChangedHandler != null)
				rightToLeftLayoutChangedHandler(this, e);
		}
		#endregion

		#region FloatingChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnFloatingChanged/*" />
		protected virtual void OnFloatingChanged(EventArgs e)
		{
			if (floatingChangedHandler != null)
				floatingChangedHandler(this, e);
		}
		#endregion

		#region TabPageClosing
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnTabPageClosing/*" />
		protected internal virtual bool OnTabPageClosing(TabPageCancelEventArgs e)
		{
			if (tabPageClosingHandler != null)
				tabPageClosingHandler(this, e);
			// True means the close goes on. Close stops on false.
			return !e.Cancel;
		}
		#endregion

		#region TabPageClosed
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnTabPageClosed/*" />
		protected internal virtual void OnTabPageClosed(TabPageEventArgs e)
		{
			if (tabPageClosedHandler != null)
				tabPageClosedHandler(this, e);
		}
		#endregion

		#region TabStyleChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnTabStyleChanged/*" />
		protected virtual void OnTabStyleChanged(EventArgs e)
		{
			if (tabStyleChangedHandler != null)
				tabStyleChangedHandler(this, e);
		}
		#endregion

		#region AutoCreatedDockingTab
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnAutoCreatedDockingTab/*" />
		protected virtual void OnAutoCreatedDockingTab(AutoCreatedDockingTabEventArgs e)
		{
			if (autoCreatedDockingTabHandler != null)
				autoCreatedDockingTabHandler(this, e);
		}
		#endregion

		#region VisualStyleChanged
		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnVisualStyleChanged/*" />
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			if (visualStyleChangedHandler != null)
				visualStyleChangedHandler(this, e);
		}
		#endregion

		#region OnMeasureTab

		/// <include file="Doc\C1DockingTab.uex" path="docs/C1DockingTab/OnMeasureTab/*" />
		protected virtual void OnMeasureTab(MeasureTabEventArgs e)
		{
			if (measureTabHandler != null)
				measureTabHandler(this,e);
		}
		#endregion
		#endregion CalviNix Events
		#endregion

		#region ' Internal use ' 
		/// <summary>
		/// Hides an open slide page through HideCurrentPage(false, false), a different pair of
		/// flags from SlideHidePage.
		/// </summary>
		internal void HideSlidePageIfShown()
		{
			if (!compactLayout && slideForm != null && slideForm.IsShown())
				HideCurrentPage(false, false);
		}

		internal void SelectTabSilently(int relIndex)
		{
			// Selects with every flag false except the last, so none of the extra steps the other
			// callers ask for are requested.
			SetSelectedTab(relIndex, false, false, false, true);
		}

		internal bool ProcessMnemonic(char c )
		{
			// Matching ignores case in the invariant culture. For example, a page titled "Save
			// &&As &Bt" with c 'b' skips the escaped "&&", then matches the 'B' after the single
			// '&'.
			c = char.ToUpper(c, CultureInfo.InvariantCulture);

			C1DockingTabPage found = null;
			// Only visible pages are searched. found is overwritten on each match, so when two
			// pages share a mnemonic the later one is selected.
			foreach (C1DockingTabPage page in TabPages)
				if (page.TabVisible)
				{
					string text = page.Text;
					while (text.Length > 0)
					{
						int index = text.IndexOf('&');
						// If there are no more ampersands or we found one as the last character of the string,
						// then we are done.
						if (index < 0 || index + 1 >= text.Length)
							break;

						// Detect "&&" sequence - skip both ampersands.
						if (text[index + 1] == '&')
							text = text.Substring(index + 2);
						else
						{
							// On a mismatch, scanning resumes just after this '&', so a later '&'
							// in the same text can still match.
							if (char.ToUpper(text[index+1], CultureInfo.InvariantCulture) != c)
							{
								// Not our mnemonic, continue searching.
								text = text.Substring(index + 1);
								continue;
							}

							found = page;
							break;
						}
					}
				}
			
			if (found != null)
			{
				SelectedTab = found;
				return true;
			}

			return false;
		}

		internal C1DockingTabPage GetTabPageAt(int x, int y)
		{
			// Resolves the point through GetTabIndexAtPoint and returns null when no tab is there.
			int pageIndex = this.GetTabIndexAtPoint(x, y);
			if (pageIndex >= 0)
				return this.Pages[pageIndex];

			return null;
		}

		internal void ResetFirstVisibleTab()
		{
			// Resets the scroll window so drawing and scrolling start again from the first page.
			firstTabIndex = 0;
		}
        #endregion ' Internal use ' 
        #endregion ' Methods '
    }
}
