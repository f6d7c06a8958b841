using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using C1.Util.Win;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Themes.Shared;

namespace C1.Win.CalviNix
{
	#region C1DockingTab

	public partial class C1DockingTab : Control, ISupportInitialize, IC1StyledControl,
		IDockSlideHost, IRefreshable, Docking.Drawing.IDockingTab, Docking.Drawing.ITabScrollButtons, 
		Docking.Drawing.IFontOwner, IOpacityControl, ISupportSuperTooltip, IC1ThemeControl, ILicenseInfo
	{
		#region Internal Methods

		internal bool IsPageHighlighted(C1DockingTabPage page)
		{
			// When locked, the hovered tab counts as highlighted. When auto-hidden, the active
			// slide button does.
			return (_locked && _hotPageIdx >= 0 && page == TabPages[_hotPageIdx]) ||
				(!_locked && _activeSlideButtonIdx >= 0 && (TabPages[_activeSlideButtonIdx] == page));
		}
		internal bool IsPagePressed(C1DockingTabPage page)
		{
			return IsPageHighlighted(page) && _elementPressed;
		}
		internal bool MouseIsDown
		{
			get { return _mouseIsDown; }
		}
		#endregion

		#region Internal Renderers Events

		internal void UpdatePageHover(Point pos)
		{
			for (int n = 0; n < _pages.Count; n++)
			{
				if (_pages[n].ShowsCloseBox)
				{
					// An empty point means the pointer left, which clears every close-box hover.
					_pages[n].CloseTabOver = !pos.IsEmpty && _pages[n].CloseTabRectangle.Contains(pos);
				}
				else
				{
					_pages[n].CloseTabOver = false;
				}
			}
		}
		private void ActivateHoveredPage()
		{
			for (int n = 0; n < _pages.Count; n++)
			{
				if (_pages[n].CloseTabOver)
				{
					_pages[n].CloseTab();
					// Clearing the flag stops the press that closed a page from also starting a
					// reorder drag.
					_mouseWasDown = false;
					return;
				}
			}
		}
		internal void CloseFlaggedPages()
		{
			// The index only advances when the page at i was kept. A successful Close removes the
			// page and shifts the next one down into slot i, so advancing there would skip it. A
			// cancelled close leaves the page at i, and advancing is what stops the loop from
			// retrying it forever.
			for (int i = 0; i < _pages.Count; )
			{
				// Pages still waiting for layout are left open while layout is allowed, and are
				// revisited on a later pass.
				if (_pages[i].IsLayoutPendingFlag && IsLayoutAllowed(this))
				{
					i++;
					continue;
				}

				C1DockingTabPage page = _pages[i];
				Close(page);
				// The position is compared, not the count, because closing handlers may themselves
				// add or remove other pages.
				if (_pages.IndexOf(page) == i)
					i++;
			}
		}
		#endregion Internal Renderers Events
		#region Events (protected OnEvent methods)

		/// <summary>
		/// Raises the <see cref="AutoHidingChanging"/> event.
		/// </summary>
		/// <param name="e">An <see cref="CancelEventArgs"/> that contains the event data.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		protected virtual void OnAutoHidingChanging(CancelEventArgs e)
		{
			CancelEventHandler handler = AutoHidingChanging;
			if(handler != null)
				handler(this, e);
		}

		/// <summary>
		/// Returns an instance of the custom AccessibleObject for this control.
		/// </summary>
		/// <returns>AccessibleObject instance.</returns>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new DockingTabAccessibleObject(this);
		}

		/// <summary>
		/// Releases the unmanaged resources used by an object and optionally
		/// releases the managed resources.
		/// </summary>
		/// <param name="disposing">True if the object is being disposed and false if it's being finalized.</param>
		[SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Releases the shared static timer owner, so no timer callback reaches this
				// control once it is disposed.
				if (s_timerOwner == this)
					s_timerOwner = null;

				// The flag is set before teardown so RefreshLayout, OnPaint and OnResize stop
				// reacting to events raised while parts are being disposed.
				_disposing = true;
				if (_pages != null)
				{
					_pages.TabPageAdded -= new TabPageEventHandler(HandleTabPageAdded);
					_pages.TabPageRemoved -= new PageChangeHandler(HandleTabPageRemoved);
				}
				if (_ambientVisualStyleMonitor != null)
				{
					_ambientVisualStyleMonitor.Dispose();
					_ambientVisualStyleMonitor = null;
				}
				if (_closedPages != null)
					_closedPages.Clear();

				if (_imageList != null)
					_imageList.Disposed -= new EventHandler(OnImageListDisposed);

				if (this._tabPageList != null)
				{
					((System.IDisposable)_tabPageList).Dispose();
					((IDisposable)_tabPageList).Dispose();
					_tabPageList = null;
				}
				if (_slide != null)
				{
					_slide.SizeChanged -= new EventHandler(OnSlidePanelSizeChanged);
					_slide.Dispose();
					_slide = null;
				}
				if (this._styleDescriptor != null)
					this._styleDescriptor.Dispose();
				this._styleDescriptor = null;

				if (this._renderer != null)
					this._renderer.Dispose();
				this._renderer = null;

				DisposeScrollTimer();
				if (RenderOptions != null)
					RenderOptions.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion Events (protected OnEvent methods)

		#region Visible property

		internal bool VisibleState
		{
			// Reads the control's own visibility flag through the non-public GetState member,
			// because Visible reports false whenever any parent is hidden. If the member cannot be
			// found, it falls back to Visible.
			get
			{
				// NOTE: GetState is internal and can be subject to nasty changes
				MethodInfo methodInfo = typeof(Control).GetMethod("GetState", BindingFlags.Instance | BindingFlags.NonPublic);
				if (methodInfo == null)
					return Visible;
				return (bool)methodInfo.Invoke(this, new object[] { 2 });
			}
		}
		/// <summary>
		/// Handles the <see cref="Control.VisibleChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			bool visible = this.VisibleState;

			if (visible)
				ShowOnlyPage(SelectedTab);

			// A hide that happens while a page close is being processed keeps the remembered
			// invisible-on-close state. Any other hide clears it.
			if (!visible && !_invisibleOnTabPageCloseUpdating)
				_invisibleOnTabPageClose = false;

			base.OnVisibleChanged(e);
		}
		#endregion

		#region Size Overrides

		/// <summary>
		/// Gets the default size in pixels.
		/// </summary>
		protected override Size DefaultSize
		{
			get { return new Size(300, 200); }
		}

		/// <summary>
		/// Gets the rectangle that represents the display area of the control.
		/// </summary>
		public override Rectangle DisplayRectangle
		{
			get
			{
				Rectangle rect = _frameRect;
				// The frame is shrunk by the outer corner size, for example by 3 pixels per side
				// when Outer is 3, before the border insets are applied.
				int outer = Style.Corners.Outer;
				if (outer > 0)
				{
					int inflate = -outer;
					rect.Inflate(inflate, inflate);
				}
				// An auto-hidden tab has no display area, because its page content is shown in the
				// slide panel.
				if (!_locked)
					rect = Rectangle.Empty;
				else
					rect = TabRenderer.InflateBorder(this, rect);

				return rect;
			}
		}

		#endregion Size Overrides

		#region Public Methods (Refresh)

		/// <summary>
		/// Forces the control to invalidate its client area and immediately redraw itself and any child controls.
		/// </summary>
		public override void Refresh()
		{
			RefreshLayout(true, false);
		}

		bool FindLastVisiblePage(ref int i)
		{
			int selectedIndex = -1;

			for (int n = 0; n < _pages.Count; n++)
			{
				if (_pages[n].TabVisible)
					selectedIndex = n;

				// Stops at the first visible page at or after i, or at the last visible page
				// before i once the scan passes i. For example, with i = 2 and only pages 0 and 4
				// visible, the result is 4. With only page 0 visible, the result is 0. With no
				// visible page, i becomes -1 and the method returns false.
				if (selectedIndex >= i || (selectedIndex > -1 && n > i))
					break;
			}
			i = selectedIndex;
			return selectedIndex != -1;
		}
		internal void RefreshLayout(bool updateSelectedIndex, bool layoutSelectedPage = false)
		{
			// Re-entry guard. BeginUpdate, OnResize and the selection fix-up below raise the
			// counter, and any refresh requested meanwhile is dropped, not queued.
			if (_updatingLayout > 0 || _disposing)
				return;

			// A selection that points at a hidden or removed tab is moved to a visible one before
			// the layout is recomputed. The counter around the call stops the nested selection
			// change from re-entering this method.
			int currentIndex = _selectedIndex;
			if (updateSelectedIndex && FindLastVisiblePage(ref currentIndex))
			{
				_updatingLayout++;
				SetSelectedIndexCore(currentIndex, true, false, true, true);
				_updatingLayout--;
			}

			UpdateLayout();

			PerformLayout();
			Invalidate();

			if (layoutSelectedPage && this.SelectedTab != null)
				this.SelectedTab.PerformLayout();

			if (Refreshed != null)
				Refreshed(this, EventArgs.Empty);
		}

		#endregion Public Methods (Refresh)

		#region Create extra ControlCollection for containing _pages

		/// <summary>
		/// Factory method for creating a new ControlCollection.
		/// </summary>
		/// <returns>A new instance of ControlCollection for containing this control's child controls.</returns>
		protected override Control.ControlCollection CreateControlsInstance()
		{
			return new TabPageCollection(this);
		}
		#endregion Create extra ControlCollection for containing _pages
		#region OnPaint

		/// <summary>
		/// Handles the <see cref="Control.Paint"/> event.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Painting is skipped during initialization, disposal and batched updates, when fields
			// such as _frameRect and _pages may be inconsistent.
			if (_initializing || _disposing || _updatingLayout > 0 || e.ClipRectangle.IsEmpty)
				return;

			base.OnPaint(e);

			if (_locked)
			{
				if (!_tabsArea.IsEmpty && ShowTabs)
				{
					TabRenderer.DrawTabArea(this, e.Graphics, _frameRect, _tabsArea);

					if (_scrollActive)
						TabRenderer.DrawScrollButtons(this, e.Graphics, _leftArrowRect, _rightArrowRect, _hotLeftArrow, _hotRightArrow, RightToLeftLayout);

					if (!_closeRect.IsEmpty)
						TabRenderer.DrawCloseButtonOnTabArea(this, e.Graphics, _closeRect, _hotClose, true);

					if (!_listRect.IsEmpty)
						TabRenderer.DrawListButtonOnTabArea(this, e.Graphics, _listRect, _hotList);

					// Tabs are drawn from last to first so earlier tabs overlap later ones. The
					// selected tab is held back and drawn after the borders, so it sits on top of
					// them.
					int start = _scrollActive && _lastVisible > 0 ? _lastVisible : _pages.Count - 1;
					int selectedIndex = -1;

					for (int n = start; n >= _firstVisible; n--)
					{
						C1DockingTabPage page = _pages[n];
						if (page != null && e.ClipRectangle.IntersectsWith(page.TabRectangle) && page.TabVisible)
						{
							if (n != _selectedIndex)
							{
								if (DrawTab != null)
								{
									DrawTabEventArgs targs = new DrawTabEventArgs(e.Graphics, page, page.TabRectangle, false);
									DrawTab(this, targs);
									// A DrawTab handler that sets Done replaces the built-in
									// drawing for that tab.
									if (targs.Done)
										continue;
								}
								TabRenderer.DrawTabPage(this, e.Graphics, page, n, _hotPageIdx);
							}
							else
							{
								selectedIndex = n;
							}
						}
					}
					TabRenderer.DrawTabAreaBorder(this, e.Graphics, _frameRect, _tabsArea);
					TabRenderer.DrawBorders(this, e.Graphics, _frameRect);

					if (selectedIndex >= 0)
					{
						C1DockingTabPage page = _pages[_selectedIndex];
						if (DrawTab != null)
						{
							DrawTabEventArgs targs = new DrawTabEventArgs(e.Graphics, page, page.TabRectangle, false);
							DrawTab(this, targs);
							if (targs.Done)
								return;
						}
						TabRenderer.DrawTabPage(this, e.Graphics, page, _selectedIndex, _hotPageIdx);
						if (TabsShowFocusCues && page.Focused)
						{
							TabRenderer.DrawFocusRectangle(e.Graphics, page.TextRectangle);
							return;
						}
					}
				}
				else
				{
					TabRenderer.DrawBorders(this, e.Graphics, _frameRect);
					return;
				}
			}
			else if (ShowTabs)
			{
				for (int i = 0; i < this.TabCount; i++)
					TabRenderer.DrawUnpinnedPage(this, e.Graphics, _pages[i], i, _activeSlideButtonIdx, _dockVert);
			}
		}

		#endregion OnPaint

		#region Layout

		/// <summary>
		/// Handles the <see cref="Control.Layout"/> event.
		/// </summary>
		/// <param name="e">A <see cref="LayoutEventArgs"/> that contains the event data.</param>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			UpdateLayout();
		}
		#endregion
		#region OnMouseClick

		/// <summary>
		/// Raises the <see cref="Control.MouseClick"/> event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data. </param>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			int index = HitTestTab(e.X, e.Y);
			if (index >= 0)
			{
				_pages[index].RaiseTabClick();
				OnTabClick(EventArgs.Empty);
			}
			base.OnMouseClick(e);

			if (_hotClose && !DesignMode)
			{
				_hotClose = false;
				if (ValidateSelectedPage())
					Close(SelectedTab);
			}
		}
		#endregion
		#region OnMouseDown

		/// <summary>
		/// Raises the <see cref="Control.MouseDown"/> event. 
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data. </param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			// Clears the cached drag permission, so IsDragAllowed asks the docking managers again
			// on every new press.
			_canDrag = null;

			SetLastMousePosition(e.Location);
			base.OnMouseDown(e);
			_mouseWasDown = true;

			UpdatePageHover(e.Location);

			if (e.Button == MouseButtons.Left)
			{
				_mouseIsDown = true;

				if (_locked)
				{
					int idx = HitTestTab(e.X, e.Y);
					if (idx >= 0)
					{
						_elementPressed = true;
						if (DesignMode && CalviNix.BarDesignerHelper != null)
						{
							BarDesignerBridge designer = CalviNix.BarDesignerHelper.GetDockingTabDesigner(this);
							if (designer != null)
								designer.OnBarMouseDownLeft(idx);
						}
						else if (ValidateSelectedPage())
						{
							_oldIndex = idx;

							// _oldIndex records where the pressed tab started, so
							// OnMouseCaptureChanged can report a TabPageMoved from that index.
							SetSelectedIndexCore(idx, false, true, true, true);
							if (_locked && (_docking || _floating))
							{
									_startDragPoint = new Point(e.X, e.Y);
									// Dragging is armed only for enabled pages. The drag itself
									// starts in OnMouseMove after the pointer has moved far
									// enough.
									if (_pages[idx].Enabled) _dragPage = true;
							}
							FocusSelectedTab(false);
						}
						else
						{
							_mouseWasDown = false;
						}
					}
					else if (_hotLeftArrow)
					{
						_isScrollLeft = true;
						// Capturing the mouse keeps the scroll timer running until OnMouseUp
						// disposes it, even if the pointer leaves the arrow.
						this.Capture = true;
						EnsureScrollTimer().Start();
					}
					else if (_hotRightArrow)
					{
						_isScrollLeft = false;
						this.Capture = true;
						EnsureScrollTimer().Start();
					}
					else if (_hotClose && !DesignMode)
					{
						// the page is closed in OnMouseClick
					}
					else if (_hotList && !DesignMode)
					{
						_hotList = false;
						if (ValidateSelectedPage())
							_tabPageList.ShowMenu(this._listRect);
					}
					else if (DesignMode && CalviNix.BarDesignerHelper != null)
					{
						BarDesignerBridge designer = CalviNix.BarDesignerHelper.GetDockingTabDesigner(this);
						if (designer != null)
							designer.OnBarMouseDownLeft(-1);
					}
					else if (_direction != AnchorStyles.None)
						ResizeAdjacentSplitter();

					// A press on a page close box closes that page immediately, outside the
					// designer.
					if (!DesignMode)
						ActivateHoveredPage();
				}
				else
				{
					int idx = HitTestTab(e.X, e.Y);
					if (idx >= 0)
					{
						if (ValidateSelectedPage())
						{
							// With the VS2012 docking style, clicking the slide button of the page
							// that is already open collapses the slide panel.
							if (_masterDock != null && this.SelectedIndex == idx && !_locked && _masterDock.DockingStyle == DockingStyle.VS2012)
								SetSelectedIndexCore(-1, false, true, true, true);
							else
								SetSelectedIndexCore(idx, false, true, true, true);

							FocusSelectedTab(false);
							Invalidate();
						}
						else
							_mouseWasDown = false;
					}
					else
					{
						_activeSlideButton = Rectangle.Empty;
						_activeSlideButtonIdx = -1;
					}
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseDown"/> event.
		/// </summary>
		/// <param name="e">An <see cref="MouseEventArgs"/> that contains the event data.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RaiseMouseDown(MouseEventArgs e)
		{
			this.OnMouseDown(e);
		}
		#endregion OnMouseDown
		#region Keydown (process F2)

		/// <summary>
		/// Handles key down event.
		/// </summary>
		/// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyData == Keys.F2)
				BeginRenameTab();
		}

		/// <summary>
		/// Raises the <see cref="Control.DoubleClick"/> event. 
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data. </param>
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			if (CanRenameSelectedTab && IsMouseOverTab)
				BeginRenameTab();
		}

		#endregion Keydown
		#region OnMouseMove
		internal bool IsDragAllowed()
		{
			// The docking managers' answer is cached for the rest of the current press.
			if (_canDrag == null)
				_canDrag = DockingManagerRegistry.GetManagersForControl(this).RaiseDragging(this, null);
			return _canDrag.Value;
		}

		/// <summary>
		/// Handles the event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			SetLastMousePosition(e.Location);
			base.OnMouseMove(e);

			switch (_direction)
			{
				case AnchorStyles.Top:
				case AnchorStyles.Bottom:
					System.Windows.Forms.Cursor.Current = Cursors.HSplit;
					break;
				case AnchorStyles.Right:
				case AnchorStyles.Left:
					System.Windows.Forms.Cursor.Current = Cursors.VSplit;
					break;
				default:
					System.Windows.Forms.Cursor.Current = this.Cursor;
					break;
			}

			int oldIndex = HitTestTab(e.X, e.Y);
			C1DockingTabPage newPage = this.TabPages[oldIndex];
			if (newPage != _hotPage)
			{
				_elementPressed = false;
				if (_locked)
					Invalidate(_tabsArea);
				else
					Invalidate();
			}

			// Moving off a pressed tab cancels the pressed look.
			if (oldIndex != _hotPageIdx && _elementPressed)
			{
				//hotbutton changed on page with pressed tabitem
				_elementPressed = false;
				Invalidate(_tabsArea);
			}
			else if (oldIndex != _hotPageIdx)
			{
				_elementPressed = false;
				if (this.TabStyle == TabStyleEnum.Sloping)
					InvalidateTabsArea();
				else
				{
					if (oldIndex >= 0 && oldIndex < this.TabPages.Count)
						Invalidate(this.TabPages[oldIndex].TabRectangle);
					if (_hotPageIdx >= 0 && _hotPageIdx < this.TabPages.Count)
						Invalidate(this.TabPages[_hotPageIdx].TabRectangle);
				}
			}

			int oldHotIndex = _hotPageIdx;
			_hotPage = newPage;
			_hotPageIdx = oldIndex;
			UpdatePageHover(e.Location);

			if (_locked && oldIndex >= 0)
			{
				if (oldIndex != oldHotIndex && _hotTrack)
				{
					if (this.TabStyle == TabStyleEnum.Sloping)
						InvalidateTabsArea();
					else
					{
						if (oldHotIndex >= 0 && oldHotIndex < _pages.Count)
							Invalidate(_pages[oldHotIndex].TabRectangle);
						Invalidate(_pages[_hotPageIdx].TabRectangle);
						if (_selectedIndex >= 0 && _selectedIndex < _pages.Count)
							Invalidate(_pages[_selectedIndex].TabRectangle);
					}
				}
				if (_showToolTips)
				{
					C1DockingTabPage page = _pages[oldIndex];
					TooltipForm.ShowTooltip(this, page, page.ToolTipText);
				}
				// Reordering by drag works only with a left-button drag that began on this
				// control, in single-row mode, when the pointer is over another enabled tab
				// outside the dead space. The dead space stops the swapped tabs from swapping back
				// under the pointer.
				if (e.Button == MouseButtons.Left && _canMoveTabs && !IsMultiRowEnabled && _mouseWasDown && this.SelectedIndex != oldIndex && !_deadSpace.Contains(e.X, e.Y) && _pages[oldIndex].Enabled)
				{
					// OnSelectedIndexChanging returning true means the change was cancelled.
					if (!OnSelectedIndexChanging(new SelectedIndexChangingEventArgs(oldIndex, true)))
					{
						Rectangle invalidate1 = Rectangle.Empty;
						if (SelectedTab != null)
							invalidate1 = SelectedTab.TabRectangle;

						_pages.SetPageIndex(SelectedTab, oldIndex);

						// Capture keeps the move going, and its release in OnMouseCaptureChanged
						// raises TabPageMoved.
						Capture = true;
						_tabPageMoving = true;
						SetSelectedIndexCore(oldIndex, false, true, false, true);

						OnSelectedIndexChanged(EventArgs.Empty);

						Rectangle invalidate2 = Rectangle.Empty;
						if (SelectedTab != null)
							invalidate2 = SelectedTab.TabRectangle;

						ComputeDeadSpace(invalidate1, invalidate2);
					}
				}
				return;
			}
			else if (_locked)
				UpdateHotState(e.X, e.Y);

			if ((_dragAll && ParentAllowsFloat) ||
				(_dragPage && (ParentAllowsFloat || (CanMoveTabs && TabPages.VisibleCount > 1))))
			{
				if (e.Button != MouseButtons.Left || !_canMoveTabs)
				{
					_dragAll = _dragPage = false;
					return;
				}
				// The threshold is a Manhattan distance over 10 pixels. For example, moves of 6
				// across and 5 down (11 in total) start a drag.
				if (Math.Abs(_startDragPoint.X - e.X) + Math.Abs(_startDragPoint.Y - e.Y) > 10 && IsDragAllowed())
				{
					BeginDrag(e);
					return;
				}
			}

			bool isR11 = true;
			if (_masterDock != null)
				isR11 = _masterDock.DockingStyle != DockingStyle.VS2012;

			if (!_locked)
			{
				if (_slide == null || !_slide.IsShown)
				{
					// Hovering opens a slide page only when no command menu stack is open and the
					// style is not VS2012. That style opens pages by clicking instead.
					if (oldIndex >= 0 && CalviNixStack.CurrentStack.IsEmpty && isR11)
					{
						_activeSlideButton = _pages[oldIndex].TabRectangle;
						_activeSlideButtonIdx = oldIndex;
						ScheduleHotTabTimer(this, oldIndex);
					}
					else
					{
						_activeSlideButton = Rectangle.Empty;
						_activeSlideButtonIdx = -1;
					}
				}
			}
			ResetHotPage();
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseMove"/> event.
		/// </summary>
		/// <param name="e">An <see cref="MouseEventArgs"/> that contains the event data.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RaiseMouseMove(MouseEventArgs e)
		{
			this.OnMouseMove(e);
		}

		#endregion Methods (OnMouseMove)
		#region OnMouseUp

		/// <summary>
		/// Handles the event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			DisposeScrollTimer();
			Capture = false;
			SetLastMousePosition(e.Location);
			base.OnMouseUp(e);

			_mouseWasDown = false;
			_mouseIsDown = false;

			if (_dragAll || _dragPage)
				ResetDragState();

			ResetHotPage();
			_elementPressed = false;
		}
		/// <summary>
		/// Raises the <see cref="Control.MouseUp"/> event.
		/// </summary>
		/// <param name="e">An <see cref="MouseEventArgs"/> that contains the event data.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RaiseMouseUp(MouseEventArgs e)
		{
			this.OnMouseUp(e);
		}
		/// <summary>
		/// Handles the <see cref="Control.MouseCaptureChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data. </param>
		protected override void OnMouseCaptureChanged(EventArgs e)
		{
			base.OnMouseCaptureChanged(e);
			// TabPageMoved is raised once, when the capture taken for the reorder is released, and
			// only if the page actually ended at a new index.
			if (_selectedIndex != _oldIndex && _tabPageMoving)
			{
				TabPageMovedEventArgs ea = new TabPageMovedEventArgs(this.SelectedTab, _oldIndex, _selectedIndex);
				DockingManagerRegistry holder = DockingManagerRegistry.GetManagersForControl(this);
				if (holder != null) holder.NotifyTabPageMoved(ea);
				OnTabPageMoved(ea);
			}
			_tabPageMoving = false;
		}

		/// <summary>
		/// Handles the <see cref="Control.MouseLeave"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			System.Windows.Forms.Cursor.Current = Cursor;

			TooltipForm.HideTooltip(this);
			this.ClearHotState();
			this.ResetHotPage();
			this.UpdatePageHover(Point.Empty);
			_hotPageIdx = -1;
			_hotPage = null;
			_elementPressed = false;
			_mouseIsDown = false;
			Invalidate(_tabsArea);
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseLeave"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RaiseMouseLeave(EventArgs e)
		{
			this.OnMouseLeave(e);
		}

		#endregion OnMouseLeave

		#region OnKey event for DesignTime

		/// <summary>
		/// Processes a dialog box key.
		/// </summary>
		/// <param name="msg">The <see cref="Message"/> to process.</param>
		/// <param name="keyData">One of the <see cref="Keys"/> values that represents the key to process.</param>
		/// <returns>true if the key was processed by the control; otherwise, false.</returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Keys.Back | Keys.LButton has the same value as Keys.Tab, so these two flags match
			// Ctrl+Tab and Ctrl+Shift+Tab.
			bool ctrlTab = (keyData == (Keys.Back | Keys.LButton | Keys.Control));
			bool shiftCtrlTab = (keyData == (Keys.Back | Keys.LButton | Keys.Shift | Keys.Control));
			// Alt counts only without Ctrl, so AltGr combinations, which arrive as Ctrl+Alt, are
			// not taken as mnemonics.
			bool isAlt = (keyData & Keys.Alt) == Keys.Alt && (keyData & Keys.Control) != Keys.Control;

			if (_acceptsCtrlTab && (ctrlTab || shiftCtrlTab))
			{
				this.MoveSelection(ctrlTab);
				return true;
			}

			if (isAlt)
			{
				char c = MessageHandler.GetCharFromMessage(ref msg);
				if (c != 0x00)
				{
					if (SelectTabByMnemonic(c))
						return true;
					return base.ProcessCmdKey(ref msg, keyData);
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		#endregion OnKey event for DesignTime
		#region Miscellaneous methods and events
		internal void SuspendParentLayout()
		{
			this._suspendLayoutParent = true;
		}
		internal void ResumeParentLayout()
		{
			this._suspendLayoutParent = false;
		}

		/// <summary>
		/// Handles the event.
		/// </summary>
		/// <param name="e">A <see cref="ControlEventArgs"/> that contains the event data.</param>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			C1DockingTabPage page = e.Control as C1DockingTabPage;
			if (page != null) page.CaptionTextChanged += new EventHandler(OnPageCaptionChanged);
			UpdateCaption();
		}

		/// <summary>
		/// Handles the event.
		/// </summary>
		/// <param name="e">A <see cref="ControlEventArgs"/> that contains the event data.</param>
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			_hotPage = null;
			_hotPageIdx = -1;
			base.OnControlRemoved(e);

			C1DockingTabPage page = e.Control as C1DockingTabPage;
			if (page != null) page.CaptionTextChanged -= new EventHandler(OnPageCaptionChanged);
			UpdateCaption();
		}

		private void OnPageCaptionChanged(object sender, EventArgs e)
		{
			UpdateCaption();
		}

		/// <summary>
		/// Handles the <see cref="Control.Resize"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnResize(EventArgs e)
		{
			if (_disposing)
				return;
			// A zero height is ignored, which skips layout while the control is collapsed.
			if (this.Height == 0)
				return;

			int oldFirst = _firstVisible;
			// Whether the selected tab was in view is checked before the visible range is reset.
			// Afterwards the selected tab is scrolled back into view, or else scrolling goes
			// forward until the old first tab is restored.
			bool visible = _selectedIndex >= _firstVisible && _selectedIndex <= _lastVisible;
			_firstVisible = 0;
			_lastVisible = _pages.Count - 1;

			// The flag is cleared before redocking, and the counter is raised during it, so the
			// DockControl call does not re-enter this redock.
			if (_docking && GlobalFlag && _updatingLayout == 0 && !_suspendLayoutParent)
				if (_masterDock != null && !((IDesignableContainer)_masterDock).IsResizingOrDocking)
				{
					GlobalFlag = false;
					// The counter also makes nested RefreshLayout calls no-ops during DockControl.
					_updatingLayout++;
					_masterDock.DockOrFloatChild(this, Location);
					_updatingLayout--;
				}

			RefreshLayout(false, false);
			if (visible)
				ScrollToSelectedTab();
			else
				while (oldFirst != _firstVisible && ScrollForward())
					;
			Invalidate();
			base.OnResize(e);
		}
		/// <summary>
		/// Raises the <see cref="Control.SizeChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			RefreshLayout(false, false);
		}
		/// <summary>
		/// Raises the <see cref="Control.RightToLeftChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			if (_disposing)
				return;

			RefreshLayout(false, false);
			base.OnRightToLeftChanged(e);
		}
		/// <summary>
		/// Raises the <see cref="Control.FontChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			// The bold variant is rebuilt from the new font for the text it styles.
			_boldfont = new Font(this.Font, FontStyle.Bold);
			if (_slide != null)
				_slide.Font = this.Font;
			RefreshLayout(false, false);
		}

		/// <summary>
		/// Raises the <see cref="Control.ForeColorChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			// A non-default fore color switches to the Custom visual style. Going back to the
			// default resets the style colors.
			if (this.ForeColor != DefaultForeColor)
				this.VisualStyle = VisualStyle.Custom;
			else
			{
				if (_styleDescriptor != null)
					_styleDescriptor.Reset();
			}
			Invalidate();
		}
		/// <summary>
		/// Raises the <see cref="Control.BackColorChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnBackColorChanged(EventArgs e)
		{
			if (ShouldSerializeBackColor() || ShouldSerializeTabAreaBackColor())
				this.VisualStyle = VisualStyle.Custom;
			else
			{
				if (_styleDescriptor != null)
					_styleDescriptor.Reset();
			}
			base.OnBackColorChanged(e);
		}
		/// <summary>
		/// Raises the <see cref="Control.BackgroundImageChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged(e);
			if (BackgroundImage != null)
				this.VisualStyle = VisualStyle.Custom;
			else
				_styleDescriptor.Reset();
			Invalidate();
		}
		/// <summary>
		/// Raises the <see cref="Control.ParentChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> indicating the event that happened.</param>
		protected override void OnParentChanged(EventArgs e)
		{
			// Child locations are captured before the docking state is recomputed and restored
			// after it, so a change of parent does not shift the pages.
			Dictionary<Control, Point> list = CaptureLocations();
			UpdateDockingState();
			RestoreLocations(list);
			UpdateLayout();
			if (this.DesignMode && CalviNix.BarDesignerHelper != null)
			{
				BarDesignerBridge designer = CalviNix.BarDesignerHelper.GetDockingTabDesigner(this);
				if (designer != null)
					designer.OnParentChangedCore();
			}

			base.OnParentChanged(e);
		}

		/// <summary>
		/// Handles the <see cref="Control.SystemColorsChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged(e);
			_styleDescriptor.Reset();
			Invalidate();
		}
		#endregion

		#region WndPoc

		internal static Point GetPointFromLParam(IntPtr lParam)
		{
			int x = Win32.GET_X_LPARAM(lParam);
			int y = Win32.GET_Y_LPARAM(lParam);
			return new Point(x, y);
		}

		internal AnchorStyles GetResizeEdge(Point cursorPosition)
		{
			AnchorStyles styles = AnchorStyles.None;

			// Only docked, locked tabs outside the designer offer resize edges.
			if (!_locked || !_docking || DesignMode) 
				return styles;

			Point p = PointToClient(cursorPosition);
			Rectangle r = ClientRectangle;

			if (r.Contains(p))
			{
				Rectangle temp = r;
				// Only the band _splitterWidth pixels wide along the client border counts as an
				// edge. An edge is offered only when nothing is docked beyond it, or when what
				// lies there is outside, and only when the docking managers allow the resize.
				temp.Inflate(-_splitterWidth, -_splitterWidth);
				if (!temp.Contains(p))
				{
					if (p.Y + _splitterWidth >= r.Bottom && p.Y <= r.Bottom)
					{// bottom
						if (GetDockRelation(AnchorStyles.Bottom) == DockRelation.None ||
						    GetDockRelation(AnchorStyles.Bottom) == DockRelation.Outside)
						{
							if (DockingManagerRegistry.GetManagersForControl(this).RaiseResizing(
								new ResizingEventArgs(this, AnchorStyles.Bottom)))
							{
								return AnchorStyles.Bottom;
							}
						}
					}
					if (p.Y - _splitterWidth <= r.Top && p.Y >= r.Top)
					{// top
						if (GetDockRelation(AnchorStyles.Top) == DockRelation.None ||
						    GetDockRelation(AnchorStyles.Top) == DockRelation.Outside)
						{
							if (DockingManagerRegistry.GetManagersForControl(this).RaiseResizing(
								new ResizingEventArgs(this, AnchorStyles.Top)))
							{
								return AnchorStyles.Top;
							}
						}
					}
					if (p.X + _splitterWidth >= r.Right &&  p.X <= r.Right)
					{// right
						if ((GetDockRelation(AnchorStyles.Right) == DockRelation.None ||
						     GetDockRelation(AnchorStyles.Right) == DockRelation.Outside))
						{
							if (DockingManagerRegistry.GetManagersForControl(this).RaiseResizing(
								new ResizingEventArgs(this, AnchorStyles.Right)))
							{
								return AnchorStyles.Right;
							}
						}
					}
					// Edges are tested in the order bottom, top, right, left, and the first one
					// accepted wins. In a corner the horizontal edge therefore takes priority.
					if (p.X - _splitterWidth <= r.Left && p.X >= r.Left)
					{// left
						if (GetDockRelation(AnchorStyles.Left) == DockRelation.None ||
						    GetDockRelation(AnchorStyles.Left) == DockRelation.Outside)
						{
							if (DockingManagerRegistry.GetManagersForControl(this).RaiseResizing(
								new ResizingEventArgs(this, AnchorStyles.Left)))
							{
								styles = AnchorStyles.Left;
							}
						}
					}
				}
			}
			return styles;
		}

		#endregion
		#region Window Procedure
		/// <summary>
		/// Same as System.Windows.Forms.Control.WndProc.
		/// </summary>
		/// <param name="m">The Windows System.Windows.Forms.Message to process.</param>
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case 0x31A: // WM_THEMECHANGED
				case 0x31B: // WM_DWMCOMPOSITIONCHANGED
					// A theme or composition change invalidates the cached renderers and the style
					// descriptor.
					VisualStyleRenderer.ResetDockingTabRenderers();
					((IC1StyledControl)this).RecreateStyleDescriptor();
					base.WndProc(ref m);
					break;
				case 0x084: // WM_NCHITTEST
					base.WndProc(ref m);
					// Base processing runs first so the hit-test result is kept. The resize edge
					// under the cursor is then cached for OnMouseMove (cursor shape) and
					// OnMouseDown (splitter resize).
					this._direction = GetResizeEdge(C1DockingTab.GetPointFromLParam(m.LParam));
					break;
				default:
					base.WndProc(ref m);
					break;
			}
		}
		#endregion
		#region Public methods and properties
		/// <summary>
		/// Gets a value indicating whether the specified docking tab 
		/// page is responsive to user action and provides feedback when the mouse 
		/// moves over it.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsHot(C1DockingTabPage page)
		{
			return page.IsHot;
		}
		/// <summary>
		/// Suspends the layout and painting of the control until <see cref="EndUpdate"/> is called.
		/// The routine maintains an instance count to avoid repeated restoring or updating.
		/// </summary>
		public void BeginUpdate()
		{
			_updatingLayout++;
			SuspendLayout();
		}

		/// <summary>
		/// Resumes the layout suspended by <see cref="BeginUpdate"/> and refreshes the control.
		/// The routine maintains an instance count to avoid repeated restoring or updating.
		/// </summary>
		public void EndUpdate()
		{
			// Balances BeginUpdate. Each BeginUpdate needs exactly one EndUpdate, and every
			// EndUpdate ends with a full refresh.
			_updatingLayout--;
			ResumeLayout(false);
			Refresh();
		}

		/// <summary>
		/// Closes the specified page.
		/// </summary>
		/// <param name="page">An instance of <see cref="C1DockingTabPage"/> that is required to be closed.</param>
		public void Close(C1DockingTabPage page)
		{
			if (page == null || this._pages.IndexOf(page) == -1)
				return;
			CancelEventArgs cancelEventArgs = new CancelEventArgs();
			TabPageCancelEventArgs cancelTabPageInfo = new TabPageCancelEventArgs(page);
			page.OnClosing(cancelEventArgs);
			if (cancelEventArgs.Cancel)
				return;

			// Closing stops here if either the tab or any docking manager cancels. This way
			// TabPageClosed is never raised without a TabPageClosing before it.
			if (!OnTabPageClosing(cancelTabPageInfo) || !DockingManagerRegistry.GetManagersForControl(this).RaiseTabPageClosing(cancelTabPageInfo))
				return; //Shouldn't fire TabPageClosed with NO TabPageClosing

			// An auto-hidden tab first drops its slide selection. If the page being closed is its
			// last one, the tab goes back to the locked layout before the page is removed.
			if (!_locked)
			{
				ClearSelection(false, true);
				if (this.TabPages.Count == 1)
					ApplyLockedLayout();
			}

			_pages.Remove(page);

			#region Dispose Controls
			// calling controls ->OnClosed()
			page.OnClosed(new EventArgs());

			TabPageEventArgs closedTabPageInfo = new TabPageEventArgs(page);
			DockingManagerRegistry.GetManagersForControl(this).NotifyTabPageClosed(closedTabPageInfo);
			OnTabPageClosed(closedTabPageInfo);
			// Closed pages are remembered on the root tab, presumably so they can be restored
			// later.
			RootTab.AddClosedPage(page);

			// After the last visible page closes, or after any close on a floating tab, the host
			// is updated. A docked host hides this tab. A floating form disposes this tab, and
			// then itself, once no visible page remains.
			if (!this.DesignMode && (!this.HasVisibleTabPages || this._floating))
			{
				// The form that was active, or the dock's form when one is set, is reactivated
				// afterwards so that focus does not jump to another window.
				Form under = Form.ActiveForm;
				if (_masterDock != null)
					under = _masterDock.FindForm();

				Control parent = this.Parent;
				parent.SuspendLayout();
				bool dispose = !this.HasVisibleTabPages;
				if (!(parent is FloatingDockForm))
					HideOnTabPageClose();
				else if (dispose)
				{
					// The disposing flag is set before base.Dispose, so paint, layout and resize
					// handlers ignore this control from then on.
					this._disposing = true;
					base.Dispose();
				}
				parent.ResumeLayout();
				if (parent is FloatingDockForm && dispose)
					parent.Dispose();
				else
					parent.Refresh();
				if (under != null)
					under.Activate();
			}
			#endregion Dispose Controls
		}

		/// <summary>
		/// Hides the sliding tab page.
		/// </summary>
		public void SlideHidePage()
		{
			if (!_locked && _slide.IsShown)
				ClearSelection(true, false);
		}

		/// <summary>
		/// Shows the specified sliding tab page.
		/// </summary>
		/// <param name="page">The <see cref="C1DockingTabPage"/> to show.</param>
		public void SlideShowPage(C1DockingTabPage page)
		{
			SlideShowPage(_pages.IndexOf(page));
		}
		/// <summary>
		/// Shows the sliding tab page at the zero based specified <paramref name="pageIndex"/>.
		/// </summary>
		/// <param name="pageIndex">The zero base index, indicating the page to show.</param>
		public void SlideShowPage(int pageIndex)
		{
			SetSelectedIndexCore(pageIndex, false, true, true, true);
		}
		/// <summary>
		/// Searches for the tab page with the specified caption. 
		/// </summary>
		/// <param name="text">The caption of the page to be found.</param>
		/// <returns>The zero based <see cref="C1DockingTabPage"/> index, indicating the page to be found, or -1.</returns>
		public int FindPage(string text)
		{
			for (int i = 0; i < _pages.Count; i++)
			{
				if (_pages[i].Text == text)
					return i;
			}
			return -1;
		}
		/// <summary>
		/// Scrolls the tabs visible in the client area so that the selected tab shows.
		/// </summary>
		/// <remarks>You may trigger this behavoir on <see cref="SelectedIndex"/> changed:
		/// C#<code>
		/// private void c1DockingTab1_SelectedIndexChanged(object sender, System.EventArgs e)
		/// {
		///		c1DockingTab1.ScrollToSelectedTab();
		///	}</code></remarks>
		public void ScrollToSelectedTab()
		{
			if (_selectedIndex >= 0 && _locked)
			{
				// Scrolls one step at a time and stops when a scroll can no longer move.
				while (IsSelectedTabHidden())
				{
					if (_selectedIndex < _firstVisible)
					{
						if (ScrollBackward())
							continue;
						break;
					}
					else if (_selectedIndex > _lastVisible)
					{
						if (ScrollForward())
							continue;
						break;
					}
					break;
				}
				// When the selected tab is the last one in view, one more step forward is taken,
				// so the tab is not left at the clipped edge.
				if (_selectedIndex == _lastVisible)
					ScrollForward();
			}
		}
		/// <summary>
		/// Returns an array of the <see cref="C1DockingTab"/>s attached to the same top-level parent.
		/// </summary>
		public C1DockingTab[] GetCreatedDockingTabs()
		{
			List<C1DockingTab> list = new List<C1DockingTab>();

			Control parent = MiscHelper.MasterParent(this);
			if (parent != null)
				CollectAttachedTabs(parent, list);

			return list.ToArray();
		}
		#endregion

		#region Behavioral
		#region IC1GetAmbientRootSource Members

		/// <summary>
		/// Returns a System.ComponentModel.Component containing an ambient property.
		/// </summary>
		/// <param name="propertyName">The name of the ambient property that you are requesting.
		/// <para>NOTE: The property names are case sensitive.</para>
		/// </param>
		/// <returns>The component providing the ambient property, or null.</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Component IC1GetAmbientRootSource(string propertyName)
		{
			if (propertyName == "VisualStyle")
			{
				CalviNixHolder ch = MiscHelper.GetActiveCommandHolder(this);

				// The command holder is used only when it sets a non-default style and is not
				// owned by this tab, which avoids the tab reading its own ambient style.
				if (ch != null && ch.VisualStyle != VisualStyle.System && ch.Owner != this)
					return ch;
			}
			return null;
		}
		#endregion
		#endregion
	}
	#endregion
}
