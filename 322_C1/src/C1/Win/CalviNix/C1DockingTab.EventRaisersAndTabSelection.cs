using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Security.Permissions;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Themes;

namespace C1.Win.CalviNix
{
	public partial class C1DockingTab
		: System.Windows.Forms.Control, System.ComponentModel.ISupportInitialize, IC1StyledControl, IDockSlideHost, IRefreshable, C1.Win.CalviNix.Docking.Drawing.IDockingTab, C1.Win.CalviNix.Docking.Drawing.ITabScrollButtons, C1.Win.CalviNix.Docking.Drawing.IFontOwner, IOpacityControl, C1.Win.C1SuperTooltip.ISupportSuperTooltip, C1.Win.C1Themes.Shared.IC1ThemeControl, ILicenseInfo
	{
		// events

		/// <summary>
		/// This event is raised when the <see cref="TabClick"/> control is clicked.
		/// </summary>
		protected virtual void OnTabClick(System.EventArgs e)
		{
			if (TabClick != null)
			{
				TabClick(this, e);
			}
		}

		/// <summary>
		/// Occurs when the <see cref="SelectedIndex"/> property is about to change.
		/// </summary>
		protected virtual bool OnSelectedIndexChanging(SelectedIndexChangingEventArgs e)
		{
			if (SelectedIndexChanging != null)
			{
				SelectedIndexChanging(this, e);
			}
			return e.Cancel;
		}

		/// <summary>
		/// Occurs when the <see cref="SelectedTab"/> property has changed.
		/// </summary>
		protected virtual void OnSelectedTabChanged(System.EventArgs e)
		{
			if (SelectedTabChanged != null)
			{
				SelectedTabChanged(this, e);
			}
		}

		/// <summary>
		/// Occurs when the <see cref="SelectedIndex"/> property has changed. 
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that other controls use it for raising events.</param>
		protected virtual void OnSelectedIndexChanged(System.EventArgs e)
		{
			if (SelectedIndexChanged != null)
			{
				SelectedIndexChanged(this, e);
			}
			UpdateCaption();
			RaiseSelectedTabChangedIfNeeded();
		}

		/// <summary>
		/// This event is raised when the <see cref="Padding"/> property of the control has changed.
		/// </summary>
		protected virtual void OnPaddingChanged(System.EventArgs e)
		{
			if (PaddingChanged != null)
			{
				PaddingChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="Alignment"/> property of the control has changed.
		/// </summary>
		protected virtual void OnAlignmentChanged(System.EventArgs e)
		{
			if (AlignmentChanged != null)
			{
				AlignmentChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="TabSizeMode"/> property of the control has changed.
		/// </summary>
		protected virtual void OnTabSizeModeChanged(System.EventArgs e)
		{
			if (TabSizeModeChanged != null)
			{
				TabSizeModeChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="CanMoveTabs"/> property of the control has changed.
		/// </summary>
		protected virtual void OnCanMoveTabsChanged(System.EventArgs e)
		{
			if (CanMoveTabsChanged != null)
			{
				CanMoveTabsChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="HotTrack"/> property of the control has changed.
		/// </summary>
		protected virtual void OnHotTrackChanged(System.EventArgs e)
		{
			if (HotTrackChanged != null)
			{
				HotTrackChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="MultiLine"/> property of the control has changed.
		/// </summary>
		protected virtual void OnMultiLineChanged(System.EventArgs e)
		{
			if (MultiLineChanged != null)
			{
				MultiLineChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="Indent"/> property of the control has changed.
		/// </summary>
		protected virtual void OnIndentChanged(System.EventArgs e)
		{
			if (IndentChanged != null)
			{
				IndentChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="ItemSize"/> property of the control has changed.
		/// </summary>
		protected virtual void OnItemSizeChanged(System.EventArgs e)
		{
			if (ItemSizeChanged != null)
			{
				ItemSizeChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="TabLook"/> property of the control has changed.
		/// </summary>
		protected virtual void OnTabLookChanged(System.EventArgs e)
		{
			if (TabLookChanged != null)
			{
				TabLookChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="Layout"/> property of the control has changed.
		/// </summary>
		protected virtual void OnTabLayoutChanged(System.EventArgs e)
		{
			if (TabLayoutChanged != null)
			{
				TabLayoutChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="AlignTabs"/> property of the control has changed.
		/// </summary>
		protected virtual void OnAlignTabsChanged(System.EventArgs e)
		{
			if (AlignTabsChanged != null)
			{
				AlignTabsChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="ShowSingleTab"/> property of the control has changed.
		/// </summary>
		protected virtual void OnShowSingleTabChanged(System.EventArgs e)
		{
			if (ShowSingleTabChanged != null)
			{
				ShowSingleTabChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="ShowCaption"/> property of the control has changed.
		/// </summary>
		protected virtual void OnShowCaptionChanged(System.EventArgs e)
		{
			if (ShowCaptionChanged != null)
			{
				ShowCaptionChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="CanCloseTabs"/> property of the control has changed.
		/// </summary>
		protected virtual void OnCanCloseTabsChanged(System.EventArgs e)
		{
			if (CanCloseTabsChanged != null)
			{
				CanCloseTabsChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="ShowTabs"/> property of the control has changed.
		/// </summary>
		protected virtual void OnShowTabsChanged(System.EventArgs e)
		{
			if (ShowTabsChanged != null)
			{
				ShowTabsChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="ShowTabList"/> property of the control has changed.
		/// </summary>
		protected virtual void OnShowTabListChanged(System.EventArgs e)
		{
			if (ShowTablistChanged != null)
			{
				ShowTablistChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="CanAutoHide"/> property of the control has changed.
		/// </summary>
		protected virtual void OnCanAutoHideChanged(System.EventArgs e)
		{
			if (CanAutoHideChanged != null)
			{
				CanAutoHideChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="AutoHiding"/> property of the control has changed.
		/// </summary>
		protected virtual void OnAutoHidingChanged(System.EventArgs e)
		{
			if (AutoHidingChanged != null)
			{
				AutoHidingChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="RightToLeftLayout"/> property changes.
		/// </summary>
		protected virtual void OnRightToLeftLayoutChanged(EventArgs e)
		{
			if (RightToLeftLayoutChanged != null)
			{
				RightToLeftLayoutChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="Floating"/> property of the control has changed.
		/// </summary>
		protected virtual void OnFloatingChanged(System.EventArgs e)
		{
			if (FloatingChanged != null)
			{
				FloatingChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when close button of selected tab is clicked.
		/// </summary>
		protected internal virtual bool OnTabPageClosing(TabPageCancelEventArgs e)
		{
			if (TabPageClosing != null)
			{
				TabPageClosing(this, e);
			}
			return !e.Cancel;
		}

		/// <summary>
		/// This event is raised when closed button of selected tab is completed closing.
		/// </summary>
		protected internal virtual void OnTabPageClosed(TabPageEventArgs e)
		{
			if (TabPageClosed != null)
			{
				TabPageClosed(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="TabStyle"/> property of the control has changed.
		/// </summary>
		protected virtual void OnTabStyleChanged(System.EventArgs e)
		{
			if (TabStyleChanged != null)
			{
				TabStyleChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised when new navigation tab is created.
		/// </summary>
		protected virtual void OnAutoCreatedDockingTab(AutoCreatedDockingTabEventArgs e)
		{
			if (AutoCreatedDockingTab != null)
			{
				AutoCreatedDockingTab(this, e);
			}
		}

		/// <summary>
		/// This event is raised when the <see cref="VisualStyle"/> property of the control has changed.
		/// </summary>
		protected virtual void OnVisualStyleChanged(System.EventArgs e)
		{
			if (VisualStyleChanged != null)
			{
				VisualStyleChanged(this, e);
			}
		}

		/// <summary>
		/// This event is raised before tab path is calculated - you can change size of tab item or alignment too.
		/// </summary>
		protected virtual void OnMeasureTab(MeasureTabEventArgs e)
		{
			if (MeasureTab != null)
			{
				MeasureTab(this, e);
			}
		}

		/// <summary>
		/// This event is raised when dragging and dropping TabPage to reorder TabPages.
		/// </summary>
		protected virtual void OnTabPageMoved(TabPageMovedEventArgs e)
		{
			if (TabPageMoved != null)
			{
				TabPageMoved(this, e);
			}
		}
		#region private methods

		/// <summary>
		/// Records where the child controls of every page are, keyed by control, so they can be put
		/// back after re-parenting. Nothing is recorded when there is no parent.
		/// </summary>
		internal System.Collections.Generic.Dictionary<System.Windows.Forms.Control, System.Drawing.Point> CaptureLocations() 
		{ 
			System.Collections.Generic.Dictionary<System.Windows.Forms.Control, System.Drawing.Point> list = new System.Collections.Generic.Dictionary<System.Windows.Forms.Control, System.Drawing.Point>();
			if (Parent != null)
				foreach(C1DockingTabPage page in this.TabPages )
					page.SaveControlLocations(list);
			return list;
		}

		internal void RestoreLocations(System.Collections.Generic.Dictionary<System.Windows.Forms.Control, System.Drawing.Point> val) 
		{ 
			if (Parent != null)
				foreach(KeyValuePair<System.Windows.Forms.Control, System.Drawing.Point> pair in val )
					pair.Key.Location = pair.Value;
		}

		// force slide on mouseleave always
		internal void CollapseSlideIfUnlocked()
		{
			// Collapses an open slide, but only in auto-hide mode.
			if (!_locked) 
				if (_slide.IsShown)
					ClearSelection(false, false);
		}

		internal void SelectTabIndex(int selIndex)
		{
			SetSelectedIndexCore(selIndex, false, false, false, true);
		}

		/// <summary>
		/// Finds the first visible tab whose text has "&amp;X" with X equal to charCode, ignoring
		/// case in the invariant culture. "&amp;&amp;" is a literal ampersand and is skipped. For
		/// "Save &amp;&amp; &amp;Load", 'l' matches and 's' does not.
		/// </summary>
		internal bool SelectTabByMnemonic(char charCode)
		{
			// transform charCode to upper case if it's low case
			charCode = Char.ToUpper(charCode, System.Globalization.CultureInfo.InvariantCulture);
			// find a page

			C1DockingTabPage found = null;
			foreach(C1DockingTabPage tab in TabPages)
			{
				if (!tab.TabVisible)
					continue;
				string text = tab.Text;
				// Each pass drops the text up to the checked '&'. The loop ends when no '&' is
				// left or one is the last character.
				while(text.Length > 0)
				{
					int idx = text.IndexOf('&');
					if (idx < 0 || (idx + 1 >= text.Length))
						break;
					if (text[idx + 1] == '&')
					{
						text = text.Substring(idx + 2);
						continue;
					}
					if (Char.ToUpper(text[idx + 1], System.Globalization.CultureInfo.InvariantCulture) == charCode)
					{
						found = tab;
						// This break only leaves the while loop, and the outer foreach keeps
						// going, so a later tab with the same mnemonic replaces an earlier match.
						break;
					}
					text = text.Substring(idx + 1);
				}
			}
			// activate a page
			if (found != null)
			{
				SelectedTab = found;
				return true;
			}

			return false;
		}

		internal C1DockingTabPage GetPageAt(int x, int y)
		{
			int idx = HitTestTab(x, y);
			if (idx >= 0)
				return _pages[idx];
			else
				return null;
		}

		internal void ResetFirstVisible()
		{
			_firstVisible = 0;
		}

		/// <summary>
		/// Runs the non-public Control.NotifyValidating through reflection, depth first. A true
		/// result means validation was cancelled. That control gets focus and the walk stops with
		/// false. If the method cannot be found, everything passes.
		/// </summary>
		internal static bool CanValidateControls(Control.ControlCollection controls)
		{
			MethodInfo mi = typeof(Control).GetMethod("NotifyValidating", BindingFlags.NonPublic | BindingFlags.Instance);
			if (mi != null)
			{
				foreach (Control ctl in controls)
				{
					if ((bool)mi.Invoke(ctl, null))
					{
						ctl.Focus();
						return false;
					}
					if (CanValidateControls(ctl.Controls) == false)
						return false;
				}
			}
			return true;
		}

		private bool ContainsFocusRecursive(Control control)
		{
			if (control.Focused)
				return true;
			foreach (Control child in control.Controls)
				if (ContainsFocusRecursive(child))
					return true;
			return false;
		}

		/// <summary>
		/// Validation only runs when focus is somewhere inside the selected page. With no
		/// selection, or focus elsewhere, the result is true.
		/// </summary>
		internal bool ValidateSelectedPage()
		{
			bool valid = true;
			if (SelectedIndex >= 0)
			{
				C1DockingTabPage tab = (C1DockingTabPage)_pages[SelectedIndex];
				if (ContainsFocusRecursive(tab))
				{
					valid = tab.CanReceiveFocus();
					// The Sloping style is repainted here, likely because its tab-area drawing
					// depends on this focus and validation state.
					if (TabStyle == TabStyleEnum.Sloping)
						InvalidateTabsArea();
				}
			}
			return valid;
		}

        /// <summary>
        /// Docks the tab back after auto-hide. It first leaves any host dock it was borrowed into.
        /// The closable state must be set after _locked is true, so in this condition the close box
        /// only appears in the Default position.
        /// </summary>
        internal void ApplyLockedLayout()
        {
            ReturnToOwnerDock();
            _updatingLayout++;
			_masterDock.SuspendLayout();

			_locked = true;

            _pages.SetPageClosable(_canCloseTabs &&
                (CloseBox == CloseBoxPositionEnum.Default || !_locked));

			// Tab focus is held back while Bounds returns to the bounds saved before unlocking.
			// This keeps the resize from moving focus.
			SuppressTabFocus = true;

            Bounds = SavedBounds;
			_masterDock.RefreshLayout2();

            _updatingLayout--;
			_masterDock.ResumeLayout();
            SuppressTabFocus = false;

			// refresh page by SelectedTab
			ShowOnlyPage(SelectedTab);
		}

		/// <summary>
		/// Searches the grandparent's children from last to first for an earlier sibling dock that
		/// can host this tab in single-tab mode. A sibling qualifies when it has the same Dock
		/// side, or when it is docked Top and this tab's parent is Fill or None. Reaching the tab's
		/// own parent ends the search with null.
		/// </summary>
		internal Control FindHostDock()
		{
            if (Parent == null || Parent.Parent == null)
			    return null;
            Control curContainer = Parent.Parent;
            for (int i = curContainer.Controls.Count - 1; i >= 0; --i)
			{
				Control curDock = curContainer.Controls[i];
				if (ReferenceEquals(curDock, Parent))
					return null;
				if (curDock.Controls.Count > 0 && curDock is CalviNixDock)
				    if (((CalviNixDock)curDock).HasDockingTabChild)
					    if (curDock.Dock == Parent.Dock ||
						    ((curDock.Dock == DockStyle.Top) &&
                             ((Parent.Dock == DockStyle.Fill)||(Parent.Dock == DockStyle.None))))
						return curDock;
			}
            return null;
		}

		private void ReturnToOwnerDock()
		{
			if (OwnerDock != null)
			{
				OwnerDock.Controls.Add(this);
				OwnerDock = null;
			}
		}

		/// <summary>
		/// The old parent is locked during the move so it does not react to losing its child. It is
		/// kept in OwnerDock so that ReturnToOwnerDock can put the tab back.
		/// </summary>
		private void MoveIntoHostDock()
		{
			// detect expected parent while in single mode (show n' hide C1DockingTab)
			Control candidate = FindHostDock();
            if (candidate != null && !ReferenceEquals(candidate, Parent) && Parent is CalviNixDock)
			{
				// park old parent

				IDesignableContainer oldParent = (IDesignableContainer)Parent;
				oldParent.IsLocked = true;
				OwnerDock = (CalviNixDock)Parent;
				candidate.Controls.Add(this);
				oldParent.IsLocked = false;
			}
			else
				OwnerDock = null;
		}

		/// <summary>
		/// Switches to auto-hide mode. The steps run in order: move into the host dock, update the
		/// master dock, clear _locked, then set up close buttons and pins, measure the slide size
		/// and lay out again.
		/// </summary>
		internal void Unlock()
		{
            MoveIntoHostDock();
            if (_masterDock != null) _masterDock.SuspendLayout();

            NotifyParentDock();
			_locked = false;

            _pages.SetPageClosable(_canCloseTabs &&
                (CloseBox == CloseBoxPositionEnum.Default || !_locked));

			// The slide opens across the dock. A vertical parent dock uses width, and anything
			// else uses height.
			if((Parent as CalviNixDock) != null && ((CalviNixDock)Parent).Horizontal == false)
				_slideSize = Width;
			else
				_slideSize = Height;

            _pages.SetPageStyle(C1DockingTabPage.PinButtonPosition.AutoHide);

			UpdateLayout();
			
			if(_masterDock != null)
			{
				// dock the tab
				Location = _masterDock.GetChildLocation(this);
				_masterDock.ResumeLayout();
			}
		}

		/// <summary>
		/// Toggles pinned and auto-hide. When the change is cancelled, the pin glyphs are reset so
		/// they match the state that stays.
		/// </summary>
		internal void ToggleAutoHide()
		{
			// notify
			System.ComponentModel.CancelEventArgs autoHideChangingArgs = new System.ComponentModel.CancelEventArgs();
			OnAutoHidingChanging(autoHideChangingArgs);
			if (autoHideChangingArgs.Cancel)
			{
				if (_slide.IsShown || !_locked)
					_pages.SetPageStyle(C1DockingTabPage.PinButtonPosition.AutoHide);
				else
					_pages.SetPageStyle(C1DockingTabPage.PinButtonPosition.Pinned);
				return;
			}

			int activeSlideButtonIdx = SelectedIndex;
			// Pinning clears the selection, docks the tab again, then reselects the slide page,
			// falling back to 0 when none was active. It all happens inside a slide transition, so
			// the intermediate states are not animated.
			if (_slide.IsShown || !_locked)
			{
                _slide.Suspend();
                SetSelectedIndexCore(-1, true, false, false, true);
                ApplyLockedLayout();
				_pages.SetPageStyle(C1DockingTabPage.PinButtonPosition.Pinned);
				if (activeSlideButtonIdx < 0)
					activeSlideButtonIdx = 0;
                SetSelectedIndexCore(activeSlideButtonIdx, true, false, false, true);
                _slide.Resume();
                FocusSelectedTab(false);
			}
			else
			{
				Unlock();
                SetSelectedIndexCore(activeSlideButtonIdx, true, false, false, true);
                // Unpinning reselects the page, then clears it with animation and a notification,
                // so the page slides away from the state it had while docked.
                SetSelectedIndexCore(-1, false, true, true, true);
			}
			OnAutoHidingChanged(System.EventArgs.Empty);
		}

		private void NotifyParentDock()
		{
			if (Parent != null)
			{
				if (Parent is CalviNixDock)
				    ((CalviNixDock)Parent).UpdateTabBounds();
			}
		}

		internal System.Drawing.Rectangle SavedBounds
		{
			get { return _oldBounds; }
			set { _oldBounds = value; }
		}

        /// <summary>
        /// Dragging a single page makes a floating form for just that page. Dragging the whole
        /// control is done when the drag is not a page drag, or when the page is the last one on a
        /// floating or dummy tab, since taking that page out would leave an empty host.
        /// </summary>
        internal void BeginDrag(MouseEventArgs e)
        {
            bool simpleDrag = _dragPage;
            if ((simpleDrag) && (_floating) &&
                (_pages.Count == 1)) 
                simpleDrag = false;
            if ((_dummy) && (_pages.Count == 1)) 
                simpleDrag = false;
			ResetDragState();

			ResetHotPage();

            if (simpleDrag)
            {
                C1DockingTabPage page = SelectedTab;
                if ((page != null) && (page.Enabled))
                {
                    // Child locations are saved before the page is removed and floated, then
                    // restored, because re-parenting can move the child controls.
                    System.Collections.Generic.Dictionary<System.Windows.Forms.Control, System.Drawing.Point> oldlocations = new System.Collections.Generic.Dictionary<System.Windows.Forms.Control, System.Drawing.Point>() ;
                    page.SaveControlLocations( oldlocations);
                    _pages.Remove(page);
                    // A docked tab that has lost its last visible page is hidden, and the parent
                    // is repainted at once so no empty strip is left behind.
                    if ((!HasVisibleTabPages) && (!_floating))
                    {
                        Control parent = Parent;
                        Visible = false;
                        parent.Refresh();
                    }
                    FloatingDockForm dockableControl = new FloatingDockForm(FloatPage(page), _masterDock, this, Location);
                    dockableControl.BeginDrag(e);
					page.RestoreControlLocations(oldlocations); 
                }
            } else
            {
                FloatingDockForm dockableControl = new FloatingDockForm(this, _masterDock, this, Location);
                dockableControl.BeginDrag(e);
            }
        }

        internal void ResetDragState()
        {
            _dragAll = false;
            _dragPage = false;

            // A tab left outside its parent's client area is moved to the origin so it cannot end
            // up unreachable.
            if (Parent != null && !Parent.ClientRectangle.IntersectsWith(this.Bounds))
                Location = new Point();

			if (SelectedTab == null)
                SetSelectedIndexCore(0, true, false, true, true);
        }

        /// <summary>
        /// Walks up to the root creator. Tabs made from other auto-created tabs all report to the
        /// first one, and that one raises AutoCreatedDockingTab.
        /// </summary>
        internal void SetCreatorTab(C1DockingTab creator)
        {
            while(creator.CreatorDockingTab != null)
                creator = creator.CreatorDockingTab;
            _creator = creator;
            creator.OnAutoCreatedDockingTab(new AutoCreatedDockingTabEventArgs(this));
        }

        internal bool HasVisibleTabPages
        {
            get
            {
                foreach (C1DockingTabPage page in TabPages)
                    if (page.TabVisible)
                        return true;

                return false;
            }
        }

        /// <summary>
        /// Shows the specified page and hides all other pages.
        /// </summary>
        internal void ShowOnlyPage(C1DockingTabPage tabPageFrom)
        {
            SuspendLayout();
            if (tabPageFrom != null && !tabPageFrom.Visible)
            {
                if (Controls.Contains(tabPageFrom))
                {
                    int idx = Controls.GetChildIndex(tabPageFrom);
                    tabPageFrom.Visible = true;
                    Controls.SetChildIndex(tabPageFrom, idx);
                }
            }
            foreach (C1DockingTabPage tabPageTo in Controls)
                if (tabPageTo != tabPageFrom)
                {
                    if (tabPageTo.Visible)
                    {
                        // Check for ContainsFocus
                        if (tabPageTo.ContainsFocus)
                            if (tabPageFrom != null) tabPageFrom.Focus();

                        tabPageTo.Visible = false;
                    }
                }
            ResumeLayout();
        }

        internal void ClearSelection(bool animate, bool forced)
        {
            SetSelectedIndexCore(-1, forced, animate, true, true);
        }

        internal bool CanScrollBack()
        {
            return (_firstVisible > 0);
        }

        internal bool CanScrollForward()
        {
			// Forward scrolling is possible when tabs lie beyond the last visible one, or when
			// that last tab is clipped (_lastNotFit). A _lastVisible below 0 means no layout has
			// happened yet.
			return (_lastVisible >= 0 && ((_lastVisible < _pages.Count - 1) || _lastNotFit));
        }

        #region public worker func

        internal StringFormat GetTextStringFormat()
        {
            StringFormat result = null;
            // ALWAYS APPLY SIDEWAY OR DEFAULT FORMAT UNLESS USER SPECIFY EXPLICITLY
            // make sure text direction override sideway and default text format
            switch (_textDirection)
            {
                case TabTextDirectionEnum.Default:
                    if (_locked)
                        result = _vert? C1.Win.CalviNix.Docking.Drawing.DockingTabRenderer.VerticalTextFormat : C1.Win.CalviNix.Docking.Drawing.DockingTabRenderer.ButtonTextFormat;
                    else
                        result = _dockVert? C1.Win.CalviNix.Docking.Drawing.DockingTabRenderer.VerticalTextFormat: C1.Win.CalviNix.Docking.Drawing.DockingTabRenderer.ButtonTextFormat;
                    break;
                case TabTextDirectionEnum.Horizontal:
                    result = C1.Win.CalviNix.Docking.Drawing.DockingTabRenderer.ButtonTextFormat;
                    break;
                case TabTextDirectionEnum.VerticalLeft:
                case TabTextDirectionEnum.VerticalRight:
                    result = C1.Win.CalviNix.Docking.Drawing.DockingTabRenderer.VerticalTextFormat;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Goes at most TabCount steps in the given direction until it reaches a visible, enabled
        /// tab, so it always ends even when no tab qualifies.
        /// </summary>
        internal void MoveSelection(bool left)
        {
            int idx = SelectedIndex;

            bool ok = false;
            for (int cnt = 0; !ok && cnt < TabCount; ++cnt)
            {
                idx = GetNextTabIndex(idx, left);

                if (idx >= 0 && _pages[idx].TabVisible && _pages[idx].Enabled)
                    ok = true;
            }
            if (ok)
                if (idx != SelectedIndex && idx != -1)
                {
                    // focus was in current page
                    bool ctxFocus = (SelectedTab != null) && (SelectedTab.ContainsFocus);
                    // focus directly on tab page
                    bool tabFocused = ctxFocus && (SelectedTab.Focused);

                    SelectedIndex = idx;

                    ScrollToSelectedTab();

                    if (SelectedTab != null)
                        FocusSelectedTab(ctxFocus && !tabFocused);
                }
        }

        /// <summary>
        /// When the user string still equals the built-in resource, a holder-level override is used
        /// if one exists. An empty result falls back to the built-in text.
        /// </summary>
        internal string GetLocalizedString(UIStringsEnum stringID)
        {
            string v = this.UIStrings[stringID];

            string defRes = string.Empty;
            switch (stringID)
            {
                case UIStringsEnum.DockingTabCloseTooltip: defRes = C1.Win.CalviNix.Localization.Strings.DockingTabCloseTooltip; break;
                case UIStringsEnum.DockingTabPinTooltip: defRes = C1.Win.CalviNix.Localization.Strings.DockingTabPinTooltip; break;
                case UIStringsEnum.DockingTabScrollNextTooltip: defRes = C1.Win.CalviNix.Localization.Strings.DockingTabScrollNextTooltip; break;
                case UIStringsEnum.DockingTabScrollPrevTooltip: defRes = C1.Win.CalviNix.Localization.Strings.DockingTabScrollPrevTooltip; break;
                case UIStringsEnum.DockingTabListTooltip: defRes = C1.Win.CalviNix.Localization.Strings.DockingTabListTooltip; break;
            }
            if (v == defRes)
                v = CalviNixHolder.GetUIString(stringID, this);
            if (v == string.Empty)
                v = defRes;
            return v;
        }

        internal C1DockingTabPage FindClosedPage(string name)
        {
            if (_closedPages != null)
                foreach (object page in _closedPages)
                    if (((C1DockingTabPage)page).Name == name)
                        return ((C1DockingTabPage)page);
            return null;
        }

        internal void RemoveClosedPage(C1DockingTabPage page)
        {
            if (_closedPages != null && _closedPages.Contains(page))
                _closedPages.Remove(page);
        }

        /// <summary>
        /// Closed pages are only kept when KeepClosedPages is set. The list is created on first
        /// use.
        /// </summary>
        internal void AddClosedPage(C1DockingTabPage page)
        {
            if (!KeepClosedPages) return;

            if (_closedPages == null) _closedPages = new System.Collections.ArrayList();
            _closedPages.Add(page);
        }

        private void OnScrollTimerTick(object sender, System.EventArgs e)
        {
            // scroll while no hitest
            if (!(_isScrollLeft ? ScrollLeft() : ScrollRight()))
                DisposeScrollTimer();
        }

        /// <summary>
        /// With right-to-left layout the visual left and right map to the opposite logical
        /// directions.
        /// </summary>
        internal bool ScrollLeft()
        {
            if (IsRightToLeftLayout)
                return ScrollForward();
            else
                return ScrollBackward();
        }

        internal bool ScrollRight()
        {
            if (IsRightToLeftLayout)
                return ScrollBackward();
            else
                return ScrollForward();
        }

        internal bool ScrollBackward()
        {
            if (CanScrollBack())
            {
                // ClampFirstVisible runs before stepping. It skips hidden tabs and keeps the index
                // inside the page list, so the step starts from a real visible tab.
                ClampFirstVisible();

                --_firstVisible;
                ClearHotState();

                Refresh();
                return true;
            }
            return false;
        }

        internal bool ScrollForward()
        {
            if (CanScrollForward())
            {
                ClampFirstVisible();

                ++_firstVisible;
                ClearHotState();

                Refresh();

                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when the selection lies strictly outside the first to last visible range. The
        /// equality checks are already implied by the range test.
        /// </summary>
        private bool IsSelectedTabHidden()
        {
            if (_lastVisible >= 0 && _firstVisible >= 0 &&
                (_selectedIndex > _lastVisible || _selectedIndex < _firstVisible) &&
                _selectedIndex != _lastVisible &&
                _selectedIndex != _firstVisible)
                return true;

            return false;
        }

        // page has been removed from the TabPages collection
        private void HandleTabPageRemoved(object sender, TabPageIndexEventArgs args)
        {
            C1DockingTabPage page = args.TabPage;
			page.ReleaseFocus();
			page.OwnerPages = null;
			if (!IsDisposing)
			{
				ResetFirstVisible(); // update tabs
                if (TabPages.Count == 0)
                    SelectedIndex = -1;
                else if (_selectedIndex > 0 && _selectedIndex >= args.Index)
                    this.SelectedIndex = Math.Min(this.SelectedIndex - 1, TabPages.Count - 1);
                RefreshLayout(!AutoHiding, false);
			}
		}

		// new page has been inserted into tabPages
		private void HandleTabPageAdded(object sender, TabPageEventArgs args)
        {
			// A new page takes on the control's caption, close, pin and list button settings.
			C1DockingTabPage page = args.TabPage;
			page.OwnerPages = (C1DockingTabPages) sender;

            page.CaptionVisible = ShowCaption;
            page.CloseButtonOnCaption = CanCloseTabs &&
                            (CloseBox == CloseBoxPositionEnum.Default);
			if (CanAutoHide && IsDocking)
                page.PinButton = C1DockingTabPage.PinButtonPosition.Pinned;
            else
                page.PinButton = C1DockingTabPage.PinButtonPosition.None;
            page.ListButtonOnCaption = ShowTabList;

			if (!IsInitializing)
			{
				ResetFirstVisible(); // update tabs
				// have to uncheck show of C1DockingTab
				if (!HasVisibleTabPages)
				{
					if (Visible)
                    {
                        _isAutoHidden = true;
						Visible = false;
                    }
				}
				else
				{
					if (_isAutoHidden)
						Visible =  true;
					if (IsLocked && (SelectedTab == null))
						SelectedTab = page;
					RefreshLayout(false, false);
				}
                if (HasVisibleTabPages && !Floating && !Visible)
                    RestoreVisibilityAfterClose();
			}
		}

        /// <summary>
        /// Classic tab styles need the Classic visual style. Office2007 needs an Office2007
        /// variant. Office2010 accepts the Office2010 variants or System. Any other tab style fits
        /// every visual style.
        /// </summary>
        internal bool IsStyleCompatible(VisualStyle vs, TabStyleEnum tabStyle) 
        {
            switch (tabStyle)
            {
                case TabStyleEnum.Classic:
                case TabStyleEnum.Rounded:
                case TabStyleEnum.Sloping:
                case TabStyleEnum.Rectangle:
                    return (vs == C1.Win.CalviNix.VisualStyle.Classic);
                case TabStyleEnum.Office2007:
                    return (vs == C1.Win.CalviNix.VisualStyle.Office2007Blue ||
                            vs == C1.Win.CalviNix.VisualStyle.Office2007Silver ||
                            vs == C1.Win.CalviNix.VisualStyle.Office2007Black);
                case TabStyleEnum.Office2010:
                    return (vs == C1.Win.CalviNix.VisualStyle.Office2010Blue ||
                        vs == C1.Win.CalviNix.VisualStyle.Office2010Silver ||
                        vs == C1.Win.CalviNix.VisualStyle.Office2010Black ||
                        vs == C1.Win.CalviNix.VisualStyle.System);
            }
            return true;
        }

        /// <summary>
        /// Maps the visual style onto the same colour family of the tab style's era. For example,
        /// with Office2010Black and Office2007, the result is Office2007Black. A family with no
        /// match falls back to Silver or System.
        /// </summary>
        internal VisualStyle GetVisualStyleForTabStyle(TabStyleEnum tbStyle, VisualStyle vs) 
        {
            switch (tbStyle)
            {
                case TabStyleEnum.Classic:
                case TabStyleEnum.Rounded:
                case TabStyleEnum.Sloping:
                case TabStyleEnum.Rectangle:
                    return C1.Win.CalviNix.VisualStyle.Classic;
                case TabStyleEnum.Office2007:
                    if (vs == C1.Win.CalviNix.VisualStyle.Office2010Blue)
                        return C1.Win.CalviNix.VisualStyle.Office2007Blue;
                    else if (vs == C1.Win.CalviNix.VisualStyle.Office2010Black)
                        return C1.Win.CalviNix.VisualStyle.Office2007Black;
                    return C1.Win.CalviNix.VisualStyle.Office2007Silver;
                case TabStyleEnum.Office2010:
                    if (vs == C1.Win.CalviNix.VisualStyle.Office2007Blue)
                        return C1.Win.CalviNix.VisualStyle.Office2010Blue;
                    else if ((vs == C1.Win.CalviNix.VisualStyle.Office2007Black))
                        return C1.Win.CalviNix.VisualStyle.Office2010Black;
                    else if ((vs == C1.Win.CalviNix.VisualStyle.Office2007Silver))
                        return C1.Win.CalviNix.VisualStyle.Office2010Silver;
                    return C1.Win.CalviNix.VisualStyle.System;
            }
            return C1.Win.CalviNix.VisualStyle.System;
        }

        private void ApplyVisualStyle()
        {
			// reset visual tab style if necessary
            VisualStyle oldVS = this.VisualStyle;
            VisualStyle oldVSB = VisualStyleBase;
			// When the visual style does not fit the tab style, it is replaced. Custom stays
			// Custom, and only the base style changes.
			if (!IsStyleCompatible(VisualStyleBase, _tabStyle))
			{
                bool customStyle = this.VisualStyle == C1.Win.CalviNix.VisualStyle.Custom;
                if (oldVS != C1.Win.CalviNix.VisualStyle.Office2007Blue && UseThemes)
                    ThemeChanged(null);
                VisualStyle newVisualStyle = GetVisualStyleForTabStyle(_tabStyle, VisualStyleBase);
                if (oldVSB != newVisualStyle)
                {
					_visualStyle = customStyle ? C1.Win.CalviNix.VisualStyle.Custom : newVisualStyle;
					VisualStyleBase = newVisualStyle;

					OnVisualStyleChanged(new EventArgs());
				}
			}
			((IC1StyledControl)this).RecreateStyleDescriptor();
		}

        private void ClampFirstVisible()
        {
            // Skips hidden tabs from the current start, then clamps into 0..Count-1. With no pages
            // the result is -1.
            while (_firstVisible >= 0 && _firstVisible < _pages.Count && // if visible or
                  !_pages[_firstVisible].TabVisible)                     // not visible
            {
                ++_firstVisible;
            }
            if (_firstVisible < 0)
                _firstVisible = 0;
            if (_firstVisible >= _pages.Count)
                _firstVisible = _pages.Count - 1;
        }
		/// <summary>
		/// Initializes the tab edit elements.
		/// </summary>
		private void CreateTabEditMenu()
		{
			// Create the text box
			_tabEditTextBox = new ToolStripTextBox() 
			{ 
				BorderStyle = BorderStyle.None
			};

			// Create the context menu
			_tabEditCtxMenu = new ContextMenuStrip();
			_tabEditCtxMenu.Items.Add(_tabEditTextBox);
			_tabEditCtxMenu.ShowCheckMargin = false;
			_tabEditCtxMenu.ShowImageMargin = false;
			_tabEditCtxMenu.AutoSize = false;
			_tabEditCtxMenu.Padding = new Padding(0);
			_tabEditCtxMenu.Margin = new Padding(0);
			_tabEditCtxMenu.DropShadowEnabled = false;
			_tabEditCtxMenu.ShowItemToolTips = false;
			_tabEditCtxMenu.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;

			// attach events handlers
			_tabEditTextBox.TextChanged += OnTabEditTextChanged;
			_tabEditCtxMenu.Closing += OnTabEditMenuClosing;
			_tabEditTextBox.KeyDown += OnTabEditKeyDown;
		}

		/// <summary>
		/// Shows the tab edit.
		/// </summary>
		internal void BeginRenameTab()
		{
			if (SelectedTab != null)
			{
				// store the tab page
				_renamingTab = SelectedTab;

				if (_tabEditCtxMenu == null)
					CreateTabEditMenu();

				string text = SelectedTab.Text;
				_tabEditTextBox.Text = text;
				_tabEditTextBox.Font = Font;

                SizeTabEditor();

				if (_tabEditCtxMenu != null)
					_tabEditCtxMenu.Show(this.PointToScreen(_renamingTab.TabBounds.Location));

				_tabEditTextBox.SelectAll();
				_tabEditTextBox.Focus();
			}
		}
        
		/// <summary>
		/// Handles key presses in the tab edit text box.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event arguments.</param>
        private void OnTabEditKeyDown(object sender, KeyEventArgs e)
        {
			// If Enter or Tab is pressed, eat the key and close the menu
			if (e.KeyValue == 13 ||
				e.KeyValue == 9)
			{
				e.SuppressKeyPress = true;
				_tabEditCtxMenu.Close();
				e.Handled = true;
			}
        }

        /// <summary>
        /// Handles closing of the tab edit menu.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnTabEditMenuClosing(object sender, ToolStripDropDownClosingEventArgs e)
        {
			// Save the text to the tab unless the menu was closed by the keyboard
			if (e.CloseReason != ToolStripDropDownCloseReason.Keyboard && _renamingTab != null)
				_renamingTab.Text = _tabEditTextBox.Text;

			_renamingTab = null;
        }

		/// <summary>
		/// Updates the size of tab edit text box and menu.
		/// </summary>
        private void SizeTabEditor()
        {
            Size textBoxSize = System.Windows.Forms.TextRenderer.MeasureText(_tabEditTextBox.Text, Font);
            // Measuring empty text gives height 0, so the font height is used instead and the box
            // does not collapse.
            if (textBoxSize.Height == 0)
                textBoxSize.Height = Font.Height;

            // The 6 and 10 pixels are margins around the measured text. The editor is never
            // smaller than the tab it covers: text 40x15 on a 60x20 tab gives a menu of max(56,60)
            // x max(25,20) = 60x25.
            textBoxSize.Width += 6;

			// set all the edit size to account for word wrap
            _tabEditTextBox.Padding = new Padding(0);
            _tabEditTextBox.AutoSize = false;
			if (_tabEditTextBox.TextBox != null)
				_tabEditTextBox.TextBox.ClientSize = textBoxSize;
			_tabEditCtxMenu.Size = new Size( Math.Max( textBoxSize.Width + 10, _renamingTab.TabBounds.Width),  
											 Math.Max(textBoxSize.Height + 10, _renamingTab.TabBounds.Height));

            // Keep the menu positioned at the tab
			if (_tabEditCtxMenu.Location != PointToScreen(_renamingTab.TabBounds.Location))
			{
				_tabEditCtxMenu.Location = this.PointToScreen(_renamingTab.TabBounds.Location);
			}
        }

        /// <summary>
        /// Updates the size of tab edit context menu.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
		private void OnTabEditTextChanged(object sender, System.EventArgs e)
        {
            SizeTabEditor();
        }
		
		#region private visibility set/reset

		private void BeginSuppressInvisibleOnClose()
		{
			_invisibleOnTabPageCloseUpdating = true;
		}

		private void EndSuppressInvisibleOnClose()
		{
			_invisibleOnTabPageCloseUpdating = false;
		}

        /// <summary>
        /// Hides the DockingTab when it contains no more TabPages. Call <see cref="RestoreVisibilityAfterClose"/>
        /// to make it visible again.
        /// </summary>
        internal void HideOnTabPageClose()
		{
			// Visibility is only changed while the suppress flag is set, so other handlers can
			// tell this automatic hide apart from a user hide. RestoreVisibilityAfterClose only
			// undoes hides made here.
			if (Visible)
			{
				_invisibleOnTabPageClose = true;
				BeginSuppressInvisibleOnClose();
				Visible = false;
				EndSuppressInvisibleOnClose();
			}
		}

		/// <summary>
		/// While visibility of DockingTab controls source code, the library fixes the visibility
		/// in the case C1DockingTab has no more pages inside TabPages. This function makes previous
		/// visibility value if needed (not set by user).
		/// </summary>
		internal void RestoreVisibilityAfterClose()
		{
			if (_invisibleOnTabPageClose)
			{
				_invisibleOnTabPageClose = false;
				Visible = true;
			}
		}
		#endregion

		#region scroll tipsl
		/// <summary>
		/// Created once when first needed, and cleared in DisposeScrollTimer so it can be made
		/// again.
		/// </summary>
		private AdaptiveTimer EnsureScrollTimer()
		{
			if (_scrollTimer == null)
			{
				_scrollTimer = new AdaptiveTimer();
				_scrollTimer.Tick += new EventHandler(this.OnScrollTimerTick);
			}
			return _scrollTimer;
		}

		private void DisposeScrollTimer()
		{
			if (_scrollTimer != null)
			{
				_scrollTimer.Tick -= new EventHandler(this.OnScrollTimerTick);
				_scrollTimer.Dispose();
				_scrollTimer = null;
			}
		}
		#endregion scroll tips
		#endregion

		/// <summary>
		/// Central selection setter. While initializing, the value is only stored for later and
		/// nothing else happens. Unless forced, selecting the current index again does nothing.
		/// Requests that arrive during a slide transition are ignored.
		/// </summary>
		private void SetSelectedIndexCore(int value, bool forced, bool animate, bool notify, bool checkEnabled = true)
		{
			if (_initializing)
			{
				_initActive = value;
				return;
			}

			if (!forced && value == _selectedIndex)
				return;
			if (_sliding)
				return;

			// The index is validated before the enabled check and before the event, so handlers
			// and _pages only ever see an index that passed validation, or -1.
			value = ValidateVisibleTabIndex(value);

            // A disabled page cannot be selected. This is skipped when checkEnabled is false.
            if (checkEnabled && value >= 0 && !_pages[value].Enabled)
				return;

			// Events fire only when the caller asks for them and the index really changes. A
			// forced reselect of the same index is silent.
			bool notifyChange = notify && value != _selectedIndex;
			// OnSelectedIndexChanging returns e.Cancel. A handler can veto the change only when it
			// is not forced. A forced change goes ahead even if cancelled, and the args are built
			// with !forced to report whether cancelling is possible.
			if (notifyChange && !_suspendSelectedIndexChanged &&
				OnSelectedIndexChanging(new SelectedIndexChangingEventArgs(value, !forced)) && !forced)
				return;

			// The field is written before any page is shown or hidden, so SelectedTab is already
			// the new page inside ShowOnlyPage and the slide code.
			_selectedIndex = value;

			C1DockingTabPage selectedPage = (_selectedIndex != -1) ? (C1DockingTabPage)_pages[_selectedIndex] : null;

			Control.ControlAccessibleObject accessibleObject = AccessibilityObject as Control.ControlAccessibleObject;
			if (accessibleObject != null)
				accessibleObject.NotifyClients(System.Windows.Forms.AccessibleEvents.Focus, _selectedIndex);
            // In locked (docked) mode the page is swapped in place. _updatingLayout is raised
            // around the swap so layout code can tell it is mid-update, then a single
            // RefreshLayout follows.
            if (_locked)
            {
                _updatingLayout++;
                ShowOnlyPage(selectedPage);
                _updatingLayout--;

                RefreshLayout(false, false);
            }
            else
            {
				// In auto-hide mode the slide timer is stopped first, so a pending tick cannot act
				// on the old selection.
				s_timer.Stop();
                Invalidate();

                if (!IsAnimationAllowed)
					animate = false;
				// -1 slides the panel back out. Any other value shows the chosen page in the
				// slide.
				if (_selectedIndex != -1)
					ShowSelectedPageInSlide(animate);
				else
					ShowSlide(animate, false);
            }

			// When no change event is raised, _lastSelectedTab is still brought up to date.
			// Otherwise a later RaiseSelectedTabChangedIfNeeded would report a stale change.
			if (notifyChange && !_suspendSelectedIndexChanged)
				OnSelectedIndexChanged(System.EventArgs.Empty);
			else
				_lastSelectedTab = SelectedTab;
			UpdateCaption();
        }

		internal void SuspendSelectedIndexChanged()
		{
			_suspendSelectedIndexChanged = true;
		}

		internal void ResumeSelectedIndexChanged()
		{
			_suspendSelectedIndexChanged = false;
		}

        // this is transition to a hidden state
        private void ShowSlide(bool fast, bool animate)
        {
            Form f = null;

            // There is nothing to retract when the slide is not showing, or when a transition is
            // already running.
            if (_sliding || !_slide.IsShown)
                return;

            _sliding = true;
            try
            {
                if (!Object.Equals(_slide.Font, this.Font))
                    _slide.Font = this.Font;
				_activeSlideButton = Rectangle.Empty;
                _activeSlideButtonIdx = -1;
				// The slide size is taken across the dock's axis: width for a vertical dock,
				// height for a horizontal one.
				_slideSize = !_masterDock.Horizontal ? _slide.Width : _slide.Height;

                if (fast)
                    _slide.HidePanel();
                else
                    _slide.AnimateHide();

				_masterDock.SuspendLayout();
				// parent the tab

                C1DockingTabPage tab = _slide.GetTabPage();
                if (tab != null)
                {
					// When animating, the form's active control is cleared so the page's focused
					// child does not stay focused while it slides.
					if (animate && tab.ContainsFocus)
					{
						// remove focus from control for animation purpose,
						// restore it on dock
                        f = FindForm();
						if (f != null)
                            f.ActiveControl = null;
					}
                    tab.Visible = false;
                    // _slideParenting marks the re-parenting so handlers reacting to the Parent
                    // change can ignore it.
                    _slideParenting = true;
					bool setp = false;
                    // If the page itself is the active control, activation is parked on this
                    // control while the page is re-parented, then given back. Changing Parent on a
                    // focused control would otherwise lose focus.
                    if (tab.ContainsFocus)
                    {
						// remove focus from current page for
						// correct focusing purpose
                        f = FindForm();
						if (f != null && f.ActiveControl == tab)
						{
							f.ActiveControl = this;
							setp = true;
						}
                    }
                    tab.Parent = this;
					if (setp)
						f.ActiveControl = tab;

                    _slideParenting = false;
                }

				_slide.CollapseIfIdle();
				
				_masterDock.ResumeLayout();
            }
			finally
			{
				_sliding = false;
			}
        }
	#endregion
	}

}
