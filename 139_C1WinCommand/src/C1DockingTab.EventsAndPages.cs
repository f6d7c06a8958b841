using System;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using ArrayList = System.Collections.ArrayList;
using System.Resources;
using System.Xml.Serialization;
using C1.Util.Licensing;
using C1.Win.Command.Localization;
using C1.Win.Command.Docking;
using C1.Win.Command.Docking.Drawing;
using C1.Win.Themes.Shared;
using System.Globalization;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents a tab control that provides overlaying pages accessible via tabs.
	/// </summary>
	public partial class C1DockingTab :
		Control, ISupportInitialize, IC1StyledControl, IDocking, IControlsChanged, IDockingTab, ITabScrollButtons, IFontOwner, IC1ThemeControl, IC1ThemeControlEx
	{
		#region C1ThemeCollection and related theme members

		/// <summary>
		/// Planned for internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "propertyName")]
		public System.ComponentModel.Component IC1GetAmbientRootSource(string propertyName)
		{
			if (propertyName == "VisualStyle")
			{
				var ach = MiscHelper.GetActiveCommandHolder(this);
				// Only the VisualStyle property is inherited, and only from an active holder that
				// is not Custom and is not owned by this control. Null means the control keeps its
				// own value.
				if (ach != null && ach.VisualStyle != VisualStyle.Custom && ach.Owner != this)
					return ach;
			}
			return null;
		}

		#endregion

		#region events

		/// <summary>
		/// Raises the <see cref="TabClick"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnTabClick(System.EventArgs e)
		{
			if (TabClick != null)
				TabClick(this, e);
		}

		/// <summary>
		/// Raises the <see cref="SelectedIndexChanging"/> event.
		/// </summary>
		/// <param name="e">A <see cref="SelectedIndexChangingEventArgs"/> that contains the event data.</param>
		protected virtual bool OnSelectedIndexChanging(SelectedIndexChangingEventArgs e)
		{
			if (SelectedIndexChanging != null)
				SelectedIndexChanging(this, e);
			// Returns true when a handler cancelled the change; callers treat true as a veto.
			return e.Cancel;
		}

		/// <summary>
		/// Raises the <see cref="SelectedTabChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnSelectedTabChanged(System.EventArgs e)
		{
			if (SelectedTabChanged != null)
				SelectedTabChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="SelectedIndexChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnSelectedIndexChanged(System.EventArgs e)
		{
			// Overrides must call the base, or the caption text is not refreshed and
			// SelectedTabChanged is never raised.
			if (SelectedIndexChanged != null)
				SelectedIndexChanged(this, e);
			SetText();
			RaiseSelectedTabChanged();
		}

		/// <summary>
		/// Raises the <see cref="PaddingChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnPaddingChanged(System.EventArgs e)
		{
			if (this.PaddingChanged != null)
				this.PaddingChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="AlignmentChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnAlignmentChanged(System.EventArgs e)
		{
			if (this.AlignmentChanged != null)
				this.AlignmentChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="TabSizeModeChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnTabSizeModeChanged(System.EventArgs e)
		{
			if (this.TabSizeModeChanged != null)
				this.TabSizeModeChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="CanMoveTabsChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnCanMoveTabsChanged(System.EventArgs e)
		{
			if (this.CanMoveTabsChanged != null)
				this.CanMoveTabsChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="HotTrackChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnHotTrackChanged(System.EventArgs e)
		{
			if (this.HotTrackChanged != null)
				this.HotTrackChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="MultiLineChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnMultiLineChanged(System.EventArgs e)
		{
			if (MultiLineChanged != null)
				MultiLineChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="IndentChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnIndentChanged(System.EventArgs e)
		{
			if (this.IndentChanged != null)
				this.IndentChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ItemSizeChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnItemSizeChanged(System.EventArgs e)
		{
			if (this.ItemSizeChanged != null)
				this.ItemSizeChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="TabLookChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnTabLookChanged(System.EventArgs e)
		{
			if (this.TabLookChanged != null)
				this.TabLookChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="TabLayoutChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnTabLayoutChanged(System.EventArgs e)
		{
			if (this.TabLayoutChanged != null)
				this.TabLayoutChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="AlignTabsChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnAlignTabsChanged(System.EventArgs e)
		{
			if (this.AlignTabsChanged != null)
				this.AlignTabsChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ShowToolTipsChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnShowToolTipsChanged(System.EventArgs e)
		{
			if (this.ShowToolTipsChanged != null)
				this.ShowToolTipsChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ShowSingleTabChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnShowSingleTabChanged(System.EventArgs e)
		{
			if (this.ShowSingleTabChanged != null)
				this.ShowSingleTabChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ShowCaptionChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnShowCaptionChanged(System.EventArgs e)
		{
			if (this.ShowCaptionChanged != null)
				this.ShowCaptionChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="CanCloseTabsChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnCanCloseTabsChanged(System.EventArgs e)
		{
			if (this.CanCloseTabsChanged != null)
				this.CanCloseTabsChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ShowTabsChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnShowTabsChanged(System.EventArgs e)
		{
			if (this.ShowTabsChanged != null)
				this.ShowTabsChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ShowTablistChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnShowTabListChanged(System.EventArgs e)
		{
			if (this.ShowTablistChanged != null)
				this.ShowTablistChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="CanAutoHideChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnCanAutoHideChanged(System.EventArgs e)
		{
			if (this.CanAutoHideChanged != null)
				this.CanAutoHideChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="AutoHidingChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnAutoHidingChanged(System.EventArgs e)
		{
			if (this.AutoHidingChanged != null)
				AutoHidingChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="RightToLeftLayoutChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnRightToLeftLayoutChanged(System.EventArgs e)
		{
			if (this.RightToLeftLayoutChanged != null)
				this.RightToLeftLayoutChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="FloatingChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnFloatingChanged(System.EventArgs e)
		{
			if (this.FloatingChanged != null)
				this.FloatingChanged(this, e);
		}
		/// <summary>
		/// Raises the <see cref="TabPageClosing"/> event.
		/// </summary>
		/// <param name="e">An <see cref="TabPageCancelEventArgs"/> that contains the event data.</param>
		/// <returns>The event status.</returns>
		protected internal virtual bool OnTabPageClosing(TabPageCancelEventArgs e)
		{
			if (TabPageClosing != null)
				TabPageClosing(this, e);
			// The sense is inverted compared with OnSelectedIndexChanging: true means no handler
			// cancelled and the page may close.
			return !e.Cancel;
		}
		/// <summary>
		/// Raises the <see cref="TabPageClosed"/> event.
		/// </summary>
		/// <param name="e">An <see cref="TabPageEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnTabPageClosed(TabPageEventArgs e)
		{
			if (TabPageClosed != null)
				TabPageClosed(this, e);
		}

		/// <summary>
		/// Raises the <see cref="TabStyleChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnTabStyleChanged(System.EventArgs e)
		{
			if (this.TabStyleChanged != null)
				this.TabStyleChanged(this, e);
		}
		/// <summary>
		/// Raises the <see cref="AutoCreatedDockingTab"/> event.
		/// </summary>
		/// <param name="e">An <see cref="AutoCreatedDockingTabEventArgs"/> that contains the event data.</param>
		protected virtual void OnAutoCreatedDockingTab(AutoCreatedDockingTabEventArgs e)
		{
			if (AutoCreatedDockingTab != null)
				AutoCreatedDockingTab(this, e);
		}

		/// <summary>
		/// Raises the <see cref="VisualStyleChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnVisualStyleChanged(System.EventArgs e)
		{
			if (VisualStyleChanged != null)
				VisualStyleChanged(this, e);
		}
		/// <summary>
		/// Raises the <see cref="MeasureTab"/> event.
		/// </summary>
		/// <param name="e">An <see cref="MeasureTabEventArgs"/> that contains the event data.</param>
		protected virtual void OnMeasureTab(MeasureTabEventArgs e)
		{
			if (MeasureTab != null)
				MeasureTab(this, e);
		}

		/// <summary>
		/// Raises the <see cref="TabPageMoved"/> event.
		/// </summary>
		/// <param name="e">An <see cref="TabPageMovedEventArgs"/> that contains the event data.</param>
		protected virtual void OnTabPageMoved(TabPageMovedEventArgs e)
		{
			if (TabPageMoved != null)
				TabPageMoved(this, e);
		}

		#endregion;

		#region internal

		internal void HidePage()
		{
			// Does nothing while pinned. Otherwise hides only a visible slide, without animation
			// or force.
			if (!_locked)
				if (_slide.IsVisible)
					SlideHide(false, false);
		}

		internal void ShowPage(int pageIndex)
		{
			_setSelectedIndex(pageIndex, false, false, false);
		}

		internal bool NavigateChar(char c)
		{
			// Finds a page by its mnemonic. "&&" is a literal ampersand and is skipped. For "Save
			// && &Load", the pair is skipped and then "&L" matches 'L'. A trailing '&' ends the
			// scan.
			c = Char.ToUpper(c, CultureInfo.InvariantCulture);
			C1DockingTabPage found = null;
			foreach (C1DockingTabPage page in this.TabPages)
			{
				if (page.TabVisible)
				{
					string text = page.Text;
					while (text.Length > 0)
					{
						int ampersand = text.IndexOf('&');
						if ((ampersand < 0) || ampersand + 1 >= text.Length)
							break;
						if (text[ampersand + 1] == '&')
						{
							text = text.Substring(ampersand + 2);
							continue;
						}
						if (Char.ToUpper(text[ampersand + 1], CultureInfo.InvariantCulture) == c)
						{
							// The outer loop keeps running after a match, so when several visible
							// pages share a mnemonic, the last one wins. Disabled pages are not
							// excluded here.
							found = page;
							break;
						}
						text = text.Substring(ampersand + 1);
					}
				}
			}
			if (found != null)
			{
				this.SelectedTab = found;
				return true;
			}
			return false;
		}

		internal C1DockingTabPage PageAtPoint(int x, int y)
		{
			int idx = PageIndexAtPoint(x, y);
			if (idx >= 0)
				return (C1DockingTabPage)_pages[idx];
			return null;
		}

		internal void ResetFirstVisible()
		{
			_firstVisible = 0;
		}

		static internal bool ValidateControls(ControlCollection ctls)
		{
			// Runs the non-public Control.NotifyValidating by reflection, depth first. A true
			// result stops the walk, focuses that control and reports failure. If the method is
			// not found, nothing is validated and true is returned.
			MethodInfo minfo = typeof(Control).GetMethod("NotifyValidating", BindingFlags.Instance | BindingFlags.NonPublic);
			if (minfo != null)
			{
				foreach (Control ctl in ctls)
				{
					if ((bool)minfo.Invoke(ctl, null))
					{
						ctl.Focus();
						return false;
					}
					if (!ValidateControls(ctl.Controls))
						return false;
				}
			}
			return true;
		}

		private bool ControlContainsFocus(Control control)
		{
			if (control.Focused)
				return true;
			foreach (Control childControl in control.Controls)
				if (ControlContainsFocus(childControl))
					return true;
			return false;
		}

		/// <summary>
		/// Returns true when no page is selected or the selected page does not contain focus.
		/// Validation runs only for the focused page.
		/// </summary>
		internal bool ValidateActivePage()
		{
			bool hasControlFocus = true;
			if (SelectedIndex >= 0)
			{
				C1DockingTabPage page = _pages[SelectedIndex];
				// we should not focus the page (and execute its validating events) if it have no focus
				if (ControlContainsFocus(page))
				{
					// block deactivating of the tab bypassing validate (focus cannot be set manualy, or system will invoke the validating events itself)
					hasControlFocus = page.Validate();
					if (TabStyle == TabStyleEnum.Sloping)
						InvalidateTabs(); //We need to repaint the tabs as the tab may have sunk because of dataerrors
				}
			}
			return hasControlFocus;
		}

		/// <summary>
		/// RestoreDock runs first so the control is back in the dock it left in Unlock before
		/// bounds are restored. Layout is suspended and _updatingLayout raised around the bounds
		/// change. UseRatio is true only while OldBounds is applied.
		/// </summary>
		internal void Lock()
		{
			RestoreDock();
			_updatingLayout++;
			_masterDock.SuspendLayout();
			_locked = true;
			// _locked is already true here, so the close button shows only when tabs can close and
			// CloseBox is AllPanes. In Unlock the same expression reduces to _canCloseTabs alone.
			_pages.CloseButton(_canCloseTabs && (CloseBox == CloseBoxPositionEnum.AllPanes || !_locked));
			UseRatio = true;
			Bounds = OldBounds;
			_masterDock.UpdateLayout();
			_updatingLayout--;
			_masterDock.ResumeLayout();
			UseRatio = false;
			MakePageVisible(this.SelectedTab);
		}

		/// <summary>
		/// Walks the grandparent's children from the last index down. Reaching our own parent ends
		/// the search, so only docks later in the collection qualify. A match must be a non-empty
		/// CalviNixDock that allows docking tabs, with the same Dock, or Top when our parent is
		/// Fill or None.
		/// </summary>
		internal Control GetProperDock()
		{
			if (this.Parent == null || this.Parent.Parent == null)
				return null;
			Control dockContainer = this.Parent.Parent;
			for (int i = dockContainer.Controls.Count - 1; i >= 0; i--)
			{
				Control ctrl = dockContainer.Controls[i];
				if (ctrl == this.Parent)
					return null;
				if (ctrl.Controls.Count > 0 && ctrl is CalviNixDock && ((CalviNixDock)ctrl).AllowsDockingTabs)
				{
					if (ctrl.Dock == this.Parent.Dock ||
						ctrl.Dock == DockStyle.Top && (this.Parent.Dock == DockStyle.Fill || this.Parent.Dock == DockStyle.None)
						)
					{
						return ctrl;
					}
				}
			}
			return null;
		}

		private void RestoreDock()
		{
			if (this.DockToRestoreTo != null)
			{
				this.DockToRestoreTo.Controls.Add(this);
				this.DockToRestoreTo = null;
			}
		}

		private void MoveToProperDock()
		{
			Control proper = GetProperDock();
			// The old dock is flagged as MovingToProperDock only across the reparenting. It is
			// remembered in DockToRestoreTo so Lock can return the control there.
			if (proper != null && proper != this.Parent && this.Parent is CalviNixDock)
			{
				ILayoutable myProperDock = (ILayoutable)this.Parent;
				myProperDock.MovingToProperDock = true;
				this.DockToRestoreTo = (CalviNixDock)this.Parent;
				proper.Controls.Add(this);
				myProperDock.MovingToProperDock = false;
				return;
			}
			this.DockToRestoreTo = null;
		}

		internal void Unlock()
		{
			this.MoveToProperDock();
			if (_masterDock != null)
				_masterDock.SuspendLayout();
			RememberOldBounds();
			_locked = false;
			_pages.CloseButton(_canCloseTabs && (CloseBox == CloseBoxPositionEnum.AllPanes || !_locked));
			CalviNixDock parent = this.Parent as CalviNixDock;
			// The slide size follows the dock orientation: width for a vertical dock, height for a
			// horizontal one.
			if (parent != null && !parent.Horizontal)
				_slideSize = Width;
			else
				_slideSize = Height;
			_pages.Pin(C1DockingTabPage.PinEnum.Off);
			InternalLayout();
			if (_masterDock != null)
			{
				Location = _masterDock.NewControlLocation(this);
				_masterDock.ResumeLayout();
			}
		}

		/// <summary>
		/// This occurs when AutoHide button was clicked.
		/// </summary>
		internal void PinButtonClick()
		{
			CancelEventArgs e = new CancelEventArgs();
			OnAutoHidingChanging(e);
			// When the change is cancelled, the pin glyph is reset to match the current state.
			// Pinned shows Off; hidden shows On.
			if (e.Cancel)
			{
				if (_slide.IsVisible || !_locked)
					_pages.Pin(C1DockingTabPage.PinEnum.Off);
				else
					_pages.Pin(C1DockingTabPage.PinEnum.On);
			}
			else
			{
				int tmpidx = SelectedIndex;
				if (_slide.IsVisible || !_locked)
				{
					// Deselect before locking so the slide is torn down first. Then reselect the
					// previous page, falling back to page 0 when nothing was selected.
					_setSelectedIndex(-1, true, false, false);
					Lock();
					_pages.Pin(C1DockingTabPage.PinEnum.On);
					if (tmpidx < 0) // "No active tab" after lock
						tmpidx = 0;
					_setSelectedIndex(tmpidx, true, false, false);
					_focusOnSelectedTab(false);
				}
				else
				{
					Unlock();
					// Select the page and then hide it with animation and events. The pane is left
					// auto-hidden with its slide collapsed.
					_setSelectedIndex(tmpidx, true, false, false);
					_setSelectedIndex(-1, false, true, true);
				}
				OnAutoHidingChanged(System.EventArgs.Empty);
			}
		}

		private void RememberOldBounds()
		{
			CalviNixDock dock = this.Parent as CalviNixDock;
			if (dock != null)
				dock.RememberDockingTabBounds();
		}

		internal Rectangle OldBounds
		{
			get { return _oldBounds; }
			set { _oldBounds = value; }
		}

		internal void Drag(MouseEventArgs e)
		{
			// A floating or dummy control with a single page drags as a whole, since detaching its
			// only page would leave it empty.
			bool page = _dragPage;
			if (page && _floating && _pages.Count == 1)
				page = false; // drag whole control for floating with only 1 docking tab page
			if (_dummy && _pages.Count == 1)
				page = false; // drag whole control for dummy with only 1 docking tab page
			DragEnd();
			this.ClearMouseOverTab();
			if (page)
			{
				C1DockingTabPage setActive = this.SelectedTab;
				if (setActive != null && setActive.Enabled)
				{
					System.Collections.Generic.Dictionary<Control, Point> dotList = new System.Collections.Generic.Dictionary<Control, Point>();
					// Label positions are saved before the page leaves the collection and restored
					// after the drag ends.
					setActive.SaveLabels(dotList);
					_pages.Remove(setActive);
					// A docked control left with no visible tabs is hidden during the drag.
					// Floating controls stay visible.
					if (!HasVisibleTabs && !_floating)
					{
						Control parent = this.Parent;
						Visible = false;
						parent.Refresh();
					}
					DockingTabDragger mover = new DockingTabDragger(CreateDummyForm(setActive), _masterDock, this, this.Location);
					mover.StartDrag(e);
					setActive.RestoreLabels(dotList);
				}
			}
			else
			{
				DockingTabDragger mover = new DockingTabDragger(this, _masterDock, this, this.Location);
				mover.StartDrag(e);
			}
		}

		internal void DragEnd()
		{
			_dragAll = false;
			_dragPage = false;
			// A control that ended up entirely outside its parent's client area is moved back to
			// the origin. If nothing is selected, page 0 is selected, with events.
			if ((this.Parent != null) && (!this.Parent.ClientRectangle.IntersectsWith(this.Bounds)))
				this.Location = new Point(0, 0);
			if (this.SelectedTab == null)
				_setSelectedIndex(0, true, false, true);
		}

		internal void SetCreator(C1DockingTab creator)
		{
			// Walks up to the root creator, so AutoCreatedDockingTab is always raised on the
			// original control, never on an intermediate auto-created one.
			while (creator.CreatorDockingTab != null)
				creator = creator.CreatorDockingTab;
			_creator = creator;
			creator.OnAutoCreatedDockingTab(new AutoCreatedDockingTabEventArgs(this));
		}

		internal bool HasVisibleTabs
		{
			get
			{
				foreach (C1DockingTabPage page in this.TabPages)
				{
					if (page.TabVisible)
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// The page's child index is restored after it becomes visible. Focus is moved to the new
		/// page before hiding a page that holds it. When page is null, focus is not moved.
		/// </summary>
		internal void MakePageVisible(C1DockingTabPage page)
		{
			SuspendLayout();
			if (page != null && !page.Visible && Controls.Contains(page))
			{
				int idx = Controls.GetChildIndex(page);
				page.Visible = true;
				Controls.SetChildIndex(page, idx);
			}
			foreach (C1DockingTabPage p in Controls)
			{
				if (p != page)
				{
					if (p.Visible)
					{
						if (p.ContainsFocus)
							page?.Focus(); //2020-05-02 focus page only when it is available
						p.Visible = false;
					}
				}
			}
			ResumeLayout();
		}

		internal void SlideHide(bool animate, bool force)
		{
			_setSelectedIndex(-1, force, animate, true);
		}

		internal bool PrevActive()
		{
			return _firstVisible > 0;
		}

		/// <summary>
		/// True while the last visible tab is not the final page, or is the final page but only
		/// partly fits. _lastVisible below 0 means no tab was laid out.
		/// </summary>
		internal bool NextActive()
		{
			return _lastVisible >= 0 && (_lastVisible < _pages.Count - 1 || _lastNotFit);
		}

		internal StringFormat GetStringFormat()
		{
			StringFormat format = null;
			switch (_textDirection)
			{
				case TabTextDirectionEnum.Default:
					if (_locked)
						format = _vert ? DockingTabRenderer.s_tabFormatVert : DockingTabRenderer.s_tabFormatHorz;
					else
						format = _dockVert ? DockingTabRenderer.s_tabFormatVert : DockingTabRenderer.s_tabFormatHorz;
					break;
				case TabTextDirectionEnum.Horizontal:
					format = DockingTabRenderer.s_tabFormatHorz;
					break;
				case TabTextDirectionEnum.VerticalLeft:
				case TabTextDirectionEnum.VerticalRight:
					format = DockingTabRenderer.s_tabFormatVert;
					break;
			}
			return format;
		}

		// for TabNavigation from keyboard via ctrl+tab
		internal void OnCtrlTabKey(bool fwd)
		{
			// At most TabCount steps are taken, so the loop ends even when no page is both visible
			// and enabled.
			int newidx = SelectedIndex;
			bool found = false;
			for (int i = 0; i < TabCount && !found; ++i)
			{
				newidx = _nextIdx(newidx, fwd);
				if (newidx >= 0)
					if (_pages[newidx].TabVisible && _pages[newidx].Enabled)
						found = true;
			}
			if (found && newidx != SelectedIndex && newidx != -1)
			{
				// The flag passed on records whether focus was on a child of the old page rather
				// than on the page itself.
				bool isParentFocused = SelectedTab != null && SelectedTab.ContainsFocus;
				bool isFocused = isParentFocused && SelectedTab.Focused;
				SelectedIndex = newidx;
				ScrollToSelectedTab();
                if (SelectedTab != null)
			    	_focusOnSelectedTab(isParentFocused && !isFocused);
			}
		}

		/// <summary>
		/// A value equal to the built-in default is replaced by the command holder's string. An
		/// empty result falls back to the default. For example, a blank custom pin tooltip shows
		/// Strings.DockingTabPinTooltip.
		/// </summary>
		internal string GetUIString(UIStringsEnum ui)
		{
			string uiValue = this.UIStrings[ui];
			string neutralValue = string.Empty;
			switch (ui)
			{
				case UIStringsEnum.DockingTabCloseTooltip:
					neutralValue = Strings.DockingTabCloseTooltip;
					break;
				case UIStringsEnum.DockingTabPinTooltip:
					neutralValue = Strings.DockingTabPinTooltip;
					break;
				case UIStringsEnum.DockingTabScrollNextTooltip:
					neutralValue = Strings.DockingTabScrollNextTooltip;
					break;
				case UIStringsEnum.DockingTabScrollPrevTooltip:
					neutralValue = Strings.DockingTabScrollPrevTooltip;
					break;
				case UIStringsEnum.DockingTabListTooltip:
					neutralValue = Strings.DockingTabListTooltip;
					break;
			}
			if (uiValue == neutralValue)
				uiValue = CalviNixHolder.GetUIString(ui, this);
			if (uiValue == string.Empty)
				uiValue = neutralValue;
			return uiValue;
		}

		/// <summary>
		/// Matches on the page's Name, not its Text.
		/// </summary>
		internal C1DockingTabPage FindClosed(string text)
		{
			if (_closedPages != null)
			{
				foreach (C1DockingTabPage page in this._closedPages)
				{
					if (page.Name == text)
						return page;
				}
			}
			return null;
		}

		internal void RemoveClosed(C1DockingTabPage page)
		{
			if (_closedPages != null)
			{
				if (_closedPages.Contains(page))
					_closedPages.Remove(page);
			}
		}

		/// <summary>
		/// Closed pages are kept only when KeepClosedPages is set. The list is created on first use
		/// and duplicates are not checked.
		/// </summary>
		internal void AddClosed(C1DockingTabPage page)
		{
			if (!this.KeepClosedPages)
				return;
			if (_closedPages == null)
				_closedPages = new ArrayList();
			_closedPages.Add(page);
		}

		/// <summary>
		/// The auto-repeat timer is released as soon as a scroll step can go no further.
		/// </summary>
		private void ScrollingLoop(object sender, System.EventArgs args)
		{
			if (_isScrollLeft)
			{
				if (!ScrollLeft())
					ReleaseScrollTimer();
			}
			else if (!ScrollRight())
				ReleaseScrollTimer();
		}

		internal bool ScrollLeft()
		{
			// In right-to-left layout, "left" means moving toward the next page.
			return UseRightToLeft ? ScrollToNextPage() : this.ScrollToPrevPage();
		}

		internal bool ScrollRight()
		{
			return UseRightToLeft ? ScrollToPrevPage() : this.ScrollToNextPage();
		}

		internal bool ScrollToPrevPage()
		{
			if (this.PrevActive())
			{
				_firstVisible--;
				ClearMouseOverScroll();
				Refresh();
				return true;
			}
			return false;
		}

		internal bool ScrollToNextPage()
		{
			if (this.NextActive())
			{
				_firstVisible++;
				ClearMouseOverScroll();
				Refresh();
				return true;
			}
			return false;
		}

		#region tab editing

		private void InitTabEditTextBox()
		{
			_tabEditTextBox = new ToolStripTextBox { BorderStyle = BorderStyle.None };
			_tabEditCtxMenu = new ContextMenuStrip();
			_tabEditCtxMenu.Items.Add(_tabEditTextBox);
			_tabEditCtxMenu.ShowCheckMargin = false;
			_tabEditCtxMenu.ShowImageMargin = false;
			_tabEditCtxMenu.AutoSize = false;
			_tabEditCtxMenu.Padding = new Padding(0);
			_tabEditCtxMenu.Margin = new Padding(0);
			_tabEditCtxMenu.DropShadowEnabled = false;
			_tabEditCtxMenu.ShowItemToolTips = false; //2020-11-30 TFS354464--hide pop-up notes (web issue only?)
			_tabEditCtxMenu.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
			_tabEditTextBox.TextChanged += _tabEditTextBox_TextChanged;
			_tabEditCtxMenu.Closing += _tabEditCtxMenu_Closing;
			_tabEditTextBox.KeyDown += _tabEditTextBox_KeyDown;
		}

		internal void BeginTabTextEdit()
		{
			if (SelectedTab != null)
			{
				_renamingTab = SelectedTab;
				if (_tabEditCtxMenu == null)
					InitTabEditTextBox();
				string txt = SelectedTab.Text;
				_tabEditTextBox.Text = txt;
				_tabEditTextBox.Font = Font;
				SetTextBoxSize();
				_tabEditCtxMenu?.Show(PointToScreen(_renamingTab.TabBounds.Location));
				_tabEditTextBox.SelectAll();
				_tabEditTextBox.Focus();
			}
		}

		private void _tabEditTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter (13) and Tab (9) close the editor with CloseCalled, which commits the text.
			// Escape closes with the Keyboard reason, which discards it.
			if (e.KeyValue == 13 || e.KeyValue == 9)
			{
				e.SuppressKeyPress = true;
				_tabEditCtxMenu.Close();
				e.Handled = true;
			}
		}

		private void _tabEditCtxMenu_Closing(object sender, ToolStripDropDownClosingEventArgs e)
		{
			// don't save text on Escape button hit
			if (e.CloseReason != ToolStripDropDownCloseReason.Keyboard && _renamingTab != null)
				_renamingTab.Text = _tabEditTextBox.Text;
			_renamingTab = null;
		}

		private void SetTextBoxSize()
		{
			Size size = TextRenderer.MeasureText(_tabEditTextBox.Text, Font);
			if (size.Height == 0)
				size.Height = Font.Height;
			// The menu is at least the tab's size. For 50x15 text, the box is 56x15 and the menu
			// is max(66, tab width) by max(25, tab height).
			size.Width += 6;		// padding right 6 pixels
			_tabEditTextBox.Padding = new Padding(0);
			_tabEditTextBox.AutoSize = false;
			if (_tabEditTextBox.TextBox != null)
				_tabEditTextBox.TextBox.ClientSize = size;
			_tabEditCtxMenu.Size = new Size(Math.Max(size.Width + 10, _renamingTab.TabBounds.Width), Math.Max(size.Height + 10, _renamingTab.TabBounds.Height));
			if (_tabEditCtxMenu.Location != PointToScreen(_renamingTab.TabBounds.Location))
				_tabEditCtxMenu.Location = PointToScreen(_renamingTab.TabBounds.Location);
		}

		private void _tabEditTextBox_TextChanged(object sender, System.EventArgs e)
		{
			SetTextBoxSize();
		}

		#endregion tab editing

		#region xml serialization (state only)

		private void BeginUpdateInvisibleOnTabPageClose()
		{
			this._invisibleOnTabPageCloseUpdating = true;
		}

		private void EndUpdateInvisibleOnTabPageClose()
		{
			this._invisibleOnTabPageCloseUpdating = false;
		}

		/// <summary>
		/// _invisibleOnTabPageClose marks that closing a page hid the control.
		/// InternalSetVisibleOnTabPageAdd re-shows only a control hidden this way. The updating
		/// flag brackets just the Visible change.
		/// </summary>
		internal void InternalSetInvisibleOnTabPageClose()
		{
			if (this.Visible)
			{
				this._invisibleOnTabPageClose = true;
				this.BeginUpdateInvisibleOnTabPageClose();
				this.Visible = false;
				this.EndUpdateInvisibleOnTabPageClose();
			}
		}

		internal void InternalSetVisibleOnTabPageAdd()
		{
			if (this._invisibleOnTabPageClose)
			{
				this._invisibleOnTabPageClose = false;
				this.Visible = true;
			}
		}
		#endregion

		private C1AutoTimer GetOrCreateScrollTimer()
		{
			if (_scrollTimer == null)
			{
				_scrollTimer = new C1AutoTimer();
				_scrollTimer.Tick += ScrollingLoop;
			}

			return _scrollTimer;
		}

		/// <summary>
		/// The timer is unsubscribed, disposed and nulled, so GetOrCreateScrollTimer builds a fresh
		/// one next time.
		/// </summary>
		private void ReleaseScrollTimer()
		{
			if (_scrollTimer != null)
			{
				_scrollTimer.Tick -= ScrollingLoop;
				_scrollTimer.Dispose();
				_scrollTimer = null;
			}

		}

		#region ** selected index change methods

		/// <summary>
		/// Central selection routine. While initializing, the value is only stored in _initActive
		/// and applied later. Otherwise the order matters: same-index requests are ignored unless
		/// forced, and requests during a slide are dropped. A disabled target is refused unless
		/// respectEnabled is false. Changing is raised only when events are on and the index
		/// actually changes. A veto is honoured only when force is false.
		/// </summary>
		private void _setSelectedIndex(int value, bool force, bool animate, bool events, bool respectEnabled = true)
		{
			if (_initializing)
			{
				_initActive = value;
				return;
			}
			if (!force && (value == _selectedIndex))
				return;
			if (_sliding)
				return;

			value = _validatePageIndex(value);

			if (respectEnabled && value >= 0 && !_pages[value].Enabled)
				return;
			bool _fireChanged = events && !(value == _selectedIndex);
			if (_fireChanged && !_suspendSelectedIndexChanged)
			{
				if (OnSelectedIndexChanging(new SelectedIndexChangingEventArgs(value, !force)) && !force)
					return;
			}
			_selectedIndex = value;

			C1DockingTabPage newPage = null;
			if (_selectedIndex != -1)
				newPage = _pages[_selectedIndex];
			if (base.AccessibilityObject is Control.ControlAccessibleObject)
				((Control.ControlAccessibleObject)this.AccessibilityObject).NotifyClients(AccessibleEvents.StateChange, _selectedIndex);
			// A pinned control swaps page visibility in place. An auto-hidden one shows or hides
			// the sliding panel instead, where -1 means "hide the slide".
			if (_locked)
			{
				_updatingLayout++;
				MakePageVisible(newPage);
				_updatingLayout--;
				Refresh(false, false);
			}
			else
			{
				s_timer.Stop();
				Invalidate();
				if (!IsAnimate)
					animate = false;
				if (_selectedIndex != -1)
					_slideShow(animate);
				else
					_slideHide(animate, false);
			}
			// When Changed is not raised, _lastSelectedTab is still kept in step so a later change
			// compares against the right page.
			if (_fireChanged && !_suspendSelectedIndexChanged)
				OnSelectedIndexChanged(EventArgs.Empty);
			else
				_lastSelectedTab = SelectedTab;
			SetText();
		}

		internal void SuspendSelectedIndexChanged()
		{
			_suspendSelectedIndexChanged = true;
		}

		internal void ResumeSelectedIndexChanged()
		{
			_suspendSelectedIndexChanged = false;
		}
		#endregion

		#region ** showing/hiding pages

		/// <summary>
		/// _sliding is set for the whole hide and cleared in finally. Nested hides and
		/// _setSelectedIndex calls arriving during the animation therefore return early instead of
		/// re-entering.
		/// </summary>
		private void _slideHide(bool animate, bool fromSlideShow)
		{
			if (_sliding || !_slide.IsVisible)
				return;
			Form dlg = null;
			_sliding = true;
			try
			{
				if (!Equals(_slide.Font, Font))
					_slide.Font = Font;
				_activeSlideButton = Rectangle.Empty;
				_activeSlideButtonIdx = -1;
				// Remember the slide's extent before it collapses to Size.Empty. Width is used for
				// a vertical master dock, height for a horizontal one.
				_slideSize = !_masterDock.Horizontal ? _slide.Width : _slide.Height;
				if (animate)
					_slide.SlideHideAnimate();
				else
					_slide.SlideHide();
				_masterDock.SuspendLayout();
				_slide.Size = Size.Empty;
				C1DockingTabPage page = _slide.GetPage();
				if (page != null)
				{
					if (fromSlideShow && page.ContainsFocus)
					{
						dlg = FindForm();
						if (dlg != null)
							dlg.ActiveControl = null;
					}
					page.Visible = false;
					_slideParenting = true;
					bool setActive = false;
					// If the form's ActiveControl is the page itself, park it on this control
					// while the page is reparented, then give it back. The form then still points
					// at the page afterwards.
					if (page.ContainsFocus)
					{
						dlg = FindForm();
						if (dlg != null && dlg.ActiveControl == page)
						{
							dlg.ActiveControl = this;
							setActive = true;
						}
					}
					page.Parent = this;
					if (setActive)
						dlg.ActiveControl = page;
					_slideParenting = false;
				}
				_masterDock.ResumeLayout();
			}
			finally
			{
				_sliding = false;
			}
		}
		#endregion

		#endregion
	}
}
