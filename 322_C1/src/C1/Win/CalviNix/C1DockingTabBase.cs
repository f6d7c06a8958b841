/*
 * Part of a tab control that keeps docking pages in a shared client area and switches between them
 * with tabs. Child controls pass through a custom collection so that pages are prepared on add and
 * on remove, and the visual style, tab style and theme settings are kept in step through the
 * VisualStyle, VisualStyleBase and ThemeChanged setters. Static methods save the docking layout of
 * a whole form to XML and restore it. Restoring clears a per-tab flag, deserializes, and then
 * hides or disposes tabs the layout did not bring back. One static timer shared by all instances
 * selects a tab after the cursor rests on it. Other members float pages into their own windows,
 * track tab rows, keep hover state for the close, list and scroll buttons, and copy tooltip text
 * between controls through reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using System.Drawing.Imaging;
using System.IO;
using C1.Win;

using C1.Win.CalviNix;
using C1.Win.CalviNix.Docking;
using C1.Win.CalviNix.Docking.Drawing;
using C1.Win.CalviNix.Docking.Style;
using C1.Win.CalviNix.Localization;
using C1.Win.C1Themes.Shared;
using C1.Win.C1SuperTooltip;

namespace C1.Win.CalviNix
{
	#region ** Class C1DockingTab

	/// <summary>
	/// Represents a tab control that provides overlaying pages accessible via tabs.
	/// </summary>
	public partial class C1DockingTab : System.Windows.Forms.Control, ISupportInitialize, IC1StyledControl, IDockSlideHost, IRefreshable, IDockingTab, ITabScrollButtons, IFontOwner, IOpacityControl,
		C1.Win.C1SuperTooltip.ISupportSuperTooltip, C1.Win.C1Themes.Shared.IC1ThemeControl, ILicenseInfo
	{
		/// <summary>
		/// Control collection that wraps each page add and remove in calls to the owner's TabPages,
		/// passing the owner's _slideParenting flag. Add pairs SuspendPage with ResumePage, and
		/// Remove pairs HidePage with ShowPage.
		/// </summary>
		private class TabPageCollection : ControlCollection
		{
			private readonly C1DockingTab owner;

			public TabPageCollection(C1DockingTab tab) : base(tab)
			{
				owner = tab;
			}

			/// <summary>
			/// If any step fails at design time, the designer gets a message box and the exception
			/// is not thrown. At run time the exception is rethrown.
			/// </summary>
			public override void Add(Control ctrl)
			{
				try
				{
					owner.TabPages.SuspendPage(ctrl, owner._slideParenting);
					base.Add(ctrl);
					owner.TabPages.ResumePage(ctrl, owner._slideParenting);
				}
				catch
				{
					if (owner.IsInDesignMode)
						MessageBox.Show(Strings.DockingTabInvalidTabPageType);
					else
						throw;
				}
			}
			public override void Remove(Control ctrl)
			{
				// The index is read before base.Remove, because once the control is removed
				// IndexOf no longer finds it.
				int index = IndexOf(ctrl);
				owner.TabPages.HidePage(ctrl, index, owner._slideParenting);
				base.Remove(ctrl);
				owner.TabPages.ShowPage(ctrl, index, owner._slideParenting);
			}
		}

		/// <summary>
		/// Repaints only the strip that holds the tabs, not the page area.
		/// </summary>
		internal void InvalidateTabsArea()
		{
			Invalidate(_tabsArea);
		}

		/// <summary>
		/// The opacity factor is kept in sizeRatio.
		/// </summary>
		float IOpacityControl.Factor
		{
			get
			{
				return sizeRatio;
			}

			set
			{
				sizeRatio = value;
			}
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			// The control's own DPI scaling is applied before the base class scales the bounds.
			DpiScaling.ApplyScaleFactor(this, factor);
			base.ScaleControl(factor, specified);
		}

		/// <summary>
		/// The old descriptor is disposed before a new one is built for the current style.
		/// Invalidate(true) also repaints child controls, so pages pick up the new look.
		/// </summary>
		void IC1StyledControl.RecreateStyleDescriptor()
		{
			if (_styleDescriptor != null)
				_styleDescriptor.Dispose();
			_styleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor(this);
			_styleDescriptor.Reset();
			Invalidate(true);
		}

		/// <summary>
		/// Returns true when the current TabStyle does not fit the style family in VisualStyleBase.
		/// Classic accepts Classic, Sloping, Rounded and Rectangle; the Office2007 branch accepts
		/// only Office2007; System accepts Office2010 or Office365; the Office2010 branch accepts
		/// only Office2010. Any other style returns false. For example, Classic with TabStyle
		/// Office2007 returns true.
		/// </summary>
		private bool NeedsTabStyleReset()
		{
			bool ret = false;
			if (VisualStyleBase == VisualStyle.Classic)
				ret = TabStyle != TabStyleEnum.Classic && TabStyle != TabStyleEnum.Sloping && TabStyle != TabStyleEnum.Rounded
					&& TabStyle != TabStyleEnum.Rectangle;
			else if (VisualStyleBase == VisualStyle.Office2007Blue || VisualStyle == VisualStyle.Office2007Black || VisualStyle == VisualStyle.Office2007Silver)
				ret = TabStyle != TabStyleEnum.Office2007;
			else if (VisualStyleBase == VisualStyle.System)
				ret = (TabStyle != TabStyleEnum.Office2010 && TabStyle != TabStyleEnum.Office365);
			else if (VisualStyleBase == VisualStyle.Office2010Blue || VisualStyle == VisualStyle.Office2010Black || VisualStyle == VisualStyle.Office2010Silver)
				ret = (TabStyle != TabStyleEnum.Office2010);
			return ret;
		}

		/// <summary>
		/// Setting the base style also replaces an incompatible tab style. The _tabStyle field is
		/// written directly. For example, Office2007Black with TabStyle Classic becomes Office2007,
		/// and any style without its own case falls back to Office2010. The page list gets the new
		/// base style, and VisualStyle follows it unless it is Custom.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public VisualStyle VisualStyleBase
		{
			get
			{
				return _visualStyleBase;
			}

			set
			{
				_visualStyleBase = value;

				if (NeedsTabStyleReset())
				{
					switch (_visualStyleBase)
					{
						case VisualStyle.Classic:
							_tabStyle = TabStyleEnum.Classic;
							break;
						case VisualStyle.Office2007Blue:
						case VisualStyle.Office2007Black:
						case VisualStyle.Office2007Silver:
							_tabStyle = TabStyleEnum.Office2007;
							break;
						case VisualStyle.Office2010Blue:
						case VisualStyle.Office2010Black:
						case VisualStyle.Office2010Silver:
						case VisualStyle.System:
						default:
							_tabStyle = TabStyleEnum.Office2010;
							break;
					}
				}
				if(_tabPageList != null)
				{
					_tabPageList.SetVisualStyle(_visualStyleBase);
				}
				if (_visualStyle != VisualStyle.Custom &&
					_visualStyle != _visualStyleBase)
				{
					_visualStyle = _visualStyleBase;
				}
			}
		}

		/// <summary>
		/// Designer serialization hook. While a theme is applied nothing is written, and System
		/// counts as the default.
		/// </summary>
		protected bool ShouldSerializeVisualStyleBase()
		{
			if (_useThemes)
				return false;
			return VisualStyleBase != VisualStyle.System;
		}

		/// <summary>
		/// Tells the styling infrastructure whether the style was set on this control rather than
		/// taken as a default.
		/// </summary>
		bool IC1StyledControl.VisualStyleOwn
		{
			get
			{
				return ShouldSerializeVisualStyle();
			}
		}

		Font IC1StyledControl.Font
		{
			get 
			{
				return Font;
			}
		}
		Color IC1StyledControl.ForeColor 
		{
			get 
			{
				return ForeColor;
			}
		}
		Color IC1StyledControl.BackColor 
		{
			get 
			{
				return BackColor;
			}
		}
		/// <summary>
		/// The highlight colors reuse the normal fore and back colors.
		/// </summary>
		Color IC1StyledControl.ForeHiColor 
		{
			get 
			{
				return ForeColor;
			}
		}
		Color IC1StyledControl.BackHiColor 
		{
			get 
			{
				return BackColor;
			}
		}

		VisualStyleDescriptor IC1StyledControl.StyleDescriptor
		{
			get 
			{
				return _styleDescriptor;
			}
		}

		/// <summary>
		/// Layout is recalculated before the repaint, because a new descriptor can change tab
		/// metrics.
		/// </summary>
		void IC1StyledControl.StyleDescriptorChanged()
		{
			UpdateLayout();
			Invalidate();
		}

		void IC1StyledControl.AmbientVisualStyleMonitorUpdateRoot()
		{
			_ambientVisualStyleMonitor.UpdateAmbientRoot();
		}

		Control IC1StyledControl.Control
		{
			get 
			{
				return this;
			}
		}

		/// <summary>
		/// While a theme is active the getter reports Custom, whatever the stored field holds. Any
		/// setter value other than Custom drops theme state, resets colors and the background, and
		/// passes the value to VisualStyleBase. The descriptor is rebuilt on every set, but
		/// VisualStyleChanged fires only on a real change.
		/// </summary>
		[C1Category("Appearance"), C1Description("C1DockingTab.VisualStyle", "Gets or sets the visual style of the control.")]
		[EditorBrowsable(EditorBrowsableState.Always), RefreshProperties(RefreshProperties.All)]
		public VisualStyle VisualStyle
		{
			get 
			{
				if(_useThemes)
					return VisualStyle.Custom;

				return _visualStyle; 
			}
			set 
			{
				bool changed = _visualStyle != value;
				_visualStyle = value; 
				if (value != VisualStyle.Custom)
				{
					ClearThemeState();
					ResetColorsAndBackground();
					VisualStyleBase = value;
				}
				((IC1StyledControl)this).RecreateStyleDescriptor();
				if(changed)
					OnVisualStyleChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// The style is not serialized when a theme or the ambient style monitor decides it, or
		/// when it equals the System default.
		/// </summary>
		protected bool ShouldSerializeVisualStyle()
		{
			if (_useThemes)
				return false;

			if (_ambientVisualStyleMonitor.IsEnabled)
				return false;
			
			return VisualStyle != VisualStyle.System; 
		}

		/// <summary>
		/// Theme state is always cleared. Colors and style are reset only when the ambient monitor
		/// is off, because otherwise the monitor owns the style.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetVisualStyle()
		{
			ClearThemeState();
			
			if (!_ambientVisualStyleMonitor.IsEnabled)
			{
				ResetColorsAndBackground();
				VisualStyle = VisualStyle.System;

				// set back to anticipated default value
				_ambientVisualStyleMonitor.Refresh();
			}
		}

		/// <summary>
		/// Clearing _tabAreaBackColor to Empty lets the tab-area color come from the style again.
		/// </summary>
		private void ResetColorsAndBackground()
		{
			ResetBackColor();
			ResetForeColor();
			_tabAreaBackColor = Color.Empty;
			BackgroundImage = null;
		}

		/// <summary>
		/// Refreshing raises the selected-tab change event only if the selection actually moved.
		/// </summary>
		void IRefreshable.Refresh()
		{
			RaiseSelectedTabChangedIfNeeded();
		}

		#region ------- functions

		bool IDockingTab.HasBackgroundImage
		{
			get 
			{ 
				return BackgroundImage != null;
			}
		}

		bool IDockingTab.RightToLeft
		{
			get 
			{ 
                return RightToLeft == System.Windows.Forms.RightToLeft.Yes;
			}
		}

		ITabScrollButtons IDockingTab.ScrollButtons
		{
			get
			{
				return this;
			}
		}

		internal IDockingTabStyle Style
		{
			get
			{
				return _style;
			}
		}

		/// <summary>
		/// Each read returns a new ImageTintCache, so nothing is cached between calls.
		/// </summary>
		internal ImageTintCache RenderOptions
		{
			get 
			{
				return new ImageTintCache();
			}
		}

		/// <summary>
		/// Every child is cast to C1DockingTabPage, so the loop expects the collection to hold only
		/// pages.
		/// </summary>
		private void UpdateTabPages()
		{
			foreach (object page in TabPages)
				((C1DockingTabPage)page).RefreshLayout();
		}

		IDockingTabStyle IDockingTab.Style
		{
			get
			{
				return Style;
			}
		}

		IDockingTabPage IDockingTab.HotPage
		{
			get
			{
				return _hotPage; 
			}
		}

		bool IDockingTab.ElementPressed
		{
			get
			{
				return _elementPressed;
			}
		}

		bool ITabScrollButtons.PrevEnabled
		{
			get
			{
				return CanScrollBack();
			}
		}

		bool ITabScrollButtons.NextEnabled
		{
			get
			{
				return CanScrollForward();
			}
		}

		/// <summary>
		/// Returns false when ctrl lies inside any control listed in s_layoutExclude. Save, restore
		/// and hide logic use this to leave such subtrees alone.
		/// </summary>
		internal static bool IsLayoutAllowed(System.Windows.Forms.Control ctrl)
		{
			foreach (System.Windows.Forms.Control tab in s_layoutExclude)
			{
				if (tab.Contains(ctrl))
					return false;
			}
			return true;
		}

		/// <summary>
		/// All instances share one timer, one owner and one index. Re-hovering the same tab of the
		/// same control restarts the timer only if it had stopped, so the countdown is not pushed
		/// back on every mouse move. A different tab or control stops the timer, retargets it and
		/// starts it again.
		/// </summary>
		private static void ScheduleHotTabTimer(C1DockingTab _this, int index)
		{
			if(s_timerIndex == index && s_timerOwner == _this)
			{
				if(!s_timer.Enabled)
					s_timer.Start();
			}
			else
			{
				s_timer.Stop();
				s_timerOwner = _this;
				s_timerIndex = index;
				s_timer.Start();
			}
		}

		/// <summary>
		/// The shared target is cleared before anything acts on it, so a later tick cannot reuse
		/// it. The tab is selected only if the cursor is still over the same tab index. For
		/// example, if tab 2 was scheduled and the cursor is now over tab 3 or outside the tabs,
		/// HitTestTab no longer returns 2 and nothing changes.
		/// </summary>
		private static void OnHotTabTimerTick(object sender, EventArgs e)
		{
			s_timer.Stop();
			C1DockingTab tab = s_timerOwner;
			int index = s_timerIndex;
			s_timerOwner = null;
			s_timerIndex = -1;
			if(tab != null && !tab.IsDisposing)
			{
				Point pt = tab.PointToClient(Cursor.Position);
				if(tab.HitTestTab(pt.X, pt.Y) == index)
					tab.SetSelectedIndexCore(index, false, true, true, true);
			}
		}

		/// <summary>
		/// Saves the bar layout to stream.
		/// </summary>
		/// <param name="form">The form whose bar layout to save.</param>
		/// <param name="stream">The stream to which to save the layout.</param>
		/// <param name="pageProperties">Names of additional properties of tab pages to save.</param>
		public static void SaveLayout(System.Windows.Forms.Form form, System.IO.Stream stream, params string[] pageProperties)
		{
			// The serializer is built for AllDockingTabs, the root object that holds every docking
			// tab of the form.
			var serializer = System.Xml.Serialization.XmlSerializer.FromTypes(
				new Type[] { typeof(AllDockingTabs) })[0];

			TextWriter writer = new StreamWriter(stream);
			AllDockingTabs alldta;
			// DPI is updated and the snapshot is taken under DpiScaling.SyncRoot, so the captured
			// sizes use one consistent DPI state. Writing the XML happens outside the lock.
			lock (DpiScaling.SyncRoot)
			{
				DpiScaling.UpdateDpi(form);
				alldta = new AllDockingTabs(form, pageProperties);
			}
			serializer.Serialize(writer, alldta);
		}

		/// <summary>
		/// Saves the bar layout to a file.
		/// </summary>
		/// <param name="form">The form whose bar layout to save.</param>
		/// <param name="filename">The name of the file to which to save the layout.</param>
		/// <param name="pageProperties">Names of additional properties of tab pages to save.</param>
		public static void SaveLayout(System.Windows.Forms.Form form, string filename, params string[] pageProperties)
		{
			// FileMode.Create truncates an existing file, and FileShare.Read lets other readers
			// open it while it is being written.
			System.IO.FileStream stream =
				new System.IO.FileStream(filename, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);
			SaveLayout(form, stream, pageProperties);
			stream.Close();
		}

		/// <summary>
		/// Restores the bar layout from stream.
		/// </summary>
		/// <param name="form">The form whose bar layout to restore.</param>
		/// <param name="stream">The stream from which to restore the layout.</param>
		public static void RestoreLayout(System.Windows.Forms.Form form, System.IO.Stream stream)
		{
			// IsRestoredFromXml is cleared on every tab first. After Restore, any tab whose flag
			// is still false is treated by HideUnusedDockingTabs as missing from the saved layout.
			ClearHideFlags(form);

			var serializer = System.Xml.Serialization.XmlSerializer.FromTypes(
				new Type[] { typeof(AllDockingTabs) })[0];

			AllDockingTabs alldta;
			// Deserialization runs under the same DPI lock that SaveLayout uses, so stored sizes
			// are read against the current DPI.
			lock (DpiScaling.SyncRoot)
			{
				DpiScaling.UpdateDpi(form);
				alldta = (AllDockingTabs)serializer.Deserialize(stream);
			}
			alldta.Restore(form);

			HideUnusedDockingTabs(form);
		}

		/// <summary>
		/// Restores the bar layout from file.
		/// </summary>
		/// <param name="form">The form whose bar layout to restore.</param>
		/// <param name="filename">The name of the file from which to restore the layout.</param>
		public static void RestoreLayout(System.Windows.Forms.Form form, string filename)
		{
			System.IO.FileStream stream =
				new System.IO.FileStream(filename, System.IO.FileMode.Open);
			RestoreLayout(form, stream);
			stream.Close();
		}

		/// <summary>
		/// Walks the control tree. It does not descend into a docking tab or an MdiClient, and it
		/// also visits floating windows owned by a form that hold exactly one control.
		/// </summary>
		private static void ClearHideFlags(System.Windows.Forms.Control control)
		{
			foreach (System.Windows.Forms.Control ctrl in control.Controls)
			{
				C1DockingTab tab = ctrl as C1DockingTab;
				if (tab != null)
				{
					tab.IsRestoredFromXml = false;
					continue;
				}
				if (ctrl is System.Windows.Forms.MdiClient)
					continue;
				if (ctrl.Controls.Count > 0)
					ClearHideFlags(ctrl);
			}

			if (control is System.Windows.Forms.Form)
			{
				foreach (System.Windows.Forms.Form owned in ((System.Windows.Forms.Form)control).OwnedForms)
				{
					if (owned is FloatingDockForm && owned.Controls.Count == 1)
					{
						((C1DockingTab)owned.Controls[0]).IsRestoredFromXml = false;
					}
				}
			}
		}

		/// <summary>
		/// Runs after a restore to drop tabs the layout did not use. Indexes go from high to low
		/// because Dispose removes controls from the collection being walked. A docked tab that was
		/// not restored is disposed if DummyFlag is set, otherwise hidden. In every case its
		/// flagged pages are closed.
		/// </summary>
		private static void HideUnusedDockingTabs(System.Windows.Forms.Control control)
		{
			for (int i = control.Controls.Count - 1; i >= 0; --i)
			{
				System.Windows.Forms.Control ctrl = control.Controls[i];
				C1DockingTab tab = ctrl as C1DockingTab;
				if (tab != null && tab.Parent is CalviNixDock)
				{
					if (!tab.IsRestoredFromXml && IsLayoutAllowed(tab))
					{
						if (tab.DummyFlag)
						{
							tab.Dispose();
						}
						else
						{
							tab.Visible = false;
							tab.CloseFlaggedPages();
						}
					}
					else
						tab.CloseFlaggedPages();

					continue;
				}
				if (ctrl is System.Windows.Forms.MdiClient)
					continue;

				// Subtrees inside excluded controls are not searched.
				if (ctrl.Controls.Count > 0)
				{
					if (IsLayoutAllowed(ctrl))
						HideUnusedDockingTabs(ctrl);
				}
			}
			if (control is System.Windows.Forms.Form)
			{
				// Owned floating windows are also walked from the end. An empty one is disposed.
				// One whose first control is a docking tab that was not restored and has DummyFlag
				// set is disposed together with that tab. A first control that is not a docking
				// tab throws.
				for(int i = ((System.Windows.Forms.Form)control).OwnedForms.Length - 1; i >= 0; --i)
				{
					System.Windows.Forms.Form owned = ((System.Windows.Forms.Form)control).OwnedForms[i];
					if (owned is FloatingDockForm)
					{
						if (owned.Controls.Count == 0)
						{
							owned.Dispose();
						}
						else
						{
							C1DockingTab tab = owned.Controls[0] as C1DockingTab;
							if (tab == null) throw new System.InvalidOperationException();

							if (!tab.IsRestoredFromXml && tab.DummyFlag && IsLayoutAllowed(tab))
							{
								tab.Dispose();
								owned.Dispose();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Floating windows and dock hosts are replaced by their owner, so mnemonics reach the tabs
		/// of the main form. The first tab that accepts the character takes focus and then passes
		/// it to its selected page, and true stops further key handling.
		/// </summary>
		internal static bool TryProcessMnemonic(char ch)
		{
			System.Windows.Forms.Form form = System.Windows.Forms.Form.ActiveForm;
			if (form is FloatingDockForm || form is DockHost)
				form = form.Owner;
			if (form != null)
			{
				C1Stack tabs = CalviNixDock.CollectDocks(form, typeof(C1DockingTab), null);
				if (tabs.Count > 0)
				{
					foreach (C1DockingTab tab in tabs)
					{
						if (tab.SelectTabByMnemonic(ch))
						{
							tab.Focus();
							tab.SelectedTab.Focus();
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Undocks the specified tab page.
		/// </summary>
		/// <param name="tabPage">The tab page whose design is to be floated.</param>
		public void Float(C1DockingTabPage tabPage)
		{
			// Uses the point (10,10) inside the page, converted to screen coordinates, as the
			// window position.
			Point pt = tabPage.PointToScreen(new Point(10, 10));
			Float(tabPage, pt);
		}

		/// <summary>
		/// Undocks the specified tab page.
		/// </summary>
		/// <param name="tabPage">The tab page whose design is to be floated.</param>
		/// <param name="position">Specifies the position of the floated tab page relative to its parent in client coordinates.</param>
		public void Float(C1DockingTabPage tabPage, Point position)
		{
			// The page's parent must be an IDockSlideHost with a dock host. With several tabs, the
			// page is removed and floated alone in a new window. With a single tab on a docked
			// control, the whole control moves into a floating window. An already floating control
			// just moves its window. In the first two cases a handler of the Floating event can
			// cancel the move, and the dock's managers are told about the new window.
			if (tabPage == null) return;

			if (tabPage.Parent == null || ((IDockSlideHost)tabPage.Parent).DockHost == null) return;

			CalviNixDock dock = ((IDockSlideHost)tabPage.Parent).DockHost;

			if (TabCount > 1 && TabPages.Contains(tabPage))
			{
				FloatingEventArgs fea = new FloatingEventArgs(null, tabPage);
				if (DockingManagerRegistry.GetManagersForControl(this).RaiseFloating(fea))
				{
					TabPages.Remove(tabPage);
					FloatingDockForm floating = new FloatingDockForm(FloatPage(tabPage), position, dock, false, new Size(), this);
					floating.ApplyFloatingStyle(fea);
					floating.ShowNoActivate();
					DockingManagerRegistry.GetManagersForControl(dock).NotifyFloatingWindowCreated(new FloatingWindowCreatedEventArgs(floating));
				}
			}
			else if (!Floating && TabCount == 1 && TabPages.Contains(tabPage))
			{
				FloatingEventArgs fea = new FloatingEventArgs(this, tabPage);
				if (DockingManagerRegistry.GetManagersForControl(this).RaiseFloating(fea))
				{
					FloatingDockForm floating = new FloatingDockForm(this, position, dock, false, new Size(), null);
					floating.ApplyFloatingStyle(fea);
					floating.ShowNoActivate();
					DockingManagerRegistry.GetManagersForControl(dock).NotifyFloatingWindowCreated(new FloatingWindowCreatedEventArgs(floating));
				}
			}
			else if (Floating && Parent is FloatingDockForm)
			{
				FloatingDockForm floating = (FloatingDockForm)Parent;
				floating.Location = position;
				if (!floating.Visible)
					floating.ShowNoActivate();
			}
		}

		/// <summary>
		/// Undocks the specified tab page.
		/// </summary>
		/// <param name="tabPage">The tab page whose design is to be floated.</param>
		/// <param name="x">Specifies the x - coordinate of the floated tab page relative to its parent in client coordinates.</param>
		/// <param name="y">Specifies the y - coordinate of the floated tab page relative to its parent in client coordinates.</param>
		public void Float(C1DockingTabPage tabPage, int x, int y)
		{
			Float(tabPage, new Point(x, y));
		}

		internal int LastVisibleIndex
		{
			get
			{
				return _lastVisible;
			}
		}
		#endregion

		/// <summary>
		/// Returns -1 for both outputs when there are no rows or the index is out of range. Without
		/// _locked every tab counts as row 0 with col equal to the index. Otherwise the PageRange
		/// that holds the index is found. For example, with rows 0..3 and 4..6, index 5 gives row
		/// 1, col 1.
		/// </summary>
		public void GetTabRowCol(int tabIdx, out int row, out int col)
		{
			row = col = -1;
			if (_rows.Count <= 0 || tabIdx < 0 || tabIdx >= _pages.Count)
				return;

			if (!_locked)
			{
				row = 0;
				col = tabIdx;
				return;
			}
			for (int i = 0; i < _rows.Count; ++i)
			{
				PageRange _row = _rows[i];
				if (tabIdx >= _row.start && tabIdx <= _row.end)
				{
					row = i;
					col = tabIdx - _row.start;
					return;
				}
			}
		}

		/// <summary>
		/// Swaps the tabs of row lineNum, which is 1-based, with the last row by exchanging their X
		/// position for vertical tabs or their Y position otherwise, and by swapping their Row
		/// numbers. Right or Bottom alignment sets the target to row 1. For example, with Top
		/// alignment and three rows, lineNum 1 moves tabs 0..3 to row 3's position and Row 3, and
		/// row 3's tabs to row 1.
		/// </summary>
		private void MoveTabRow(int lineNum)
		{
			if (_pages.Count == 0) return;

			int maxRows = _rowCount;
			if(_alignment == TabAlignment.Right || _alignment == TabAlignment.Bottom)
				maxRows = 1;

			// Moving the target row onto itself is a no-op.
			if (lineNum == maxRows) return;

			PageRange row = _rows[lineNum - 1];
			if (row == null) throw new System.InvalidOperationException();
			int lowTabIdx, highTabIdx;
			lowTabIdx = row.start;
			highTabIdx = row.end;

			C1DockingTabPage lowPage = _pages[lowTabIdx];
			int curPos = _vert ? lowPage.TabRectangle.X : lowPage.TabRectangle.Y;
			row = _rows[maxRows - 1];
			if (row == null) throw new System.InvalidOperationException();
			int newLowTabIdx = row.start;
			int newHighTabIdx = row.end;

			C1DockingTabPage newLowPage = _pages[newLowTabIdx];
			int newPos = _vert ? newLowPage.TabRectangle.X : newLowPage.TabRectangle.Y;

			for (int i = lowTabIdx; i <= highTabIdx; ++i)
			{
				Rectangle rect = _pages[i].TabRectangle;
				if (_vert)
					rect.X = newPos;
				else
					rect.Y = newPos;

				_pages[i].TabRectangle = rect;
				_pages[i].Row = maxRows;
			}
			for (int i = newLowTabIdx; i <= newHighTabIdx; ++i)
			{
				Rectangle rect = _pages[i].TabRectangle;
				if (_vert)
					rect.X = curPos;
				else
					rect.Y = curPos;

				_pages[i].TabRectangle = rect;
				_pages[i].Row = lineNum;
			}
		}

		[C1Description("C1DockingTab.ShowToolTipsChanged", "Occurs when the ShowToolTips property is changed.")]
		public event System.EventHandler ShowToolTipsChanged;

		/// <summary> 
		/// Raises the <see cref="ShowToolTipsChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> containing the event data.</param>
		protected virtual void OnShowToolTipsChanged(EventArgs e)
		{
			if (ShowToolTipsChanged != null)
				ShowToolTipsChanged(this, e);
		}

		/// <summary>
		/// Each button is checked only if its rectangle exists. A change of hover state repaints
		/// just that rectangle and shows a localized tooltip when it becomes hot. A scroll arrow
		/// counts as hot only if scrolling in its direction is possible. In a right-to-left layout
		/// the left arrow scrolls forward and the right arrow scrolls back. When nothing is hot,
		/// the tooltip is hidden.
		/// </summary>
		private void UpdateHotState(int x, int y)
		{
			if(!_closeRect.IsEmpty)
			{
				bool hotClose = _closeRect.Contains(x, y);
				if(hotClose != _hotClose)
				{
					_hotClose = hotClose;
					Invalidate(_closeRect);
					if (_hotClose)
					{
						string tooltip = GetLocalizedString(UIStringsEnum.DockingTabCloseTooltip);
						TooltipForm.ShowTooltip(this, _closeRect, tooltip);
					}
				}
			}

			if(!_listRect.IsEmpty)
			{
				bool hotList = _listRect.Contains(x, y);
				if (hotList != _hotList)
				{
					_hotList = hotList;
					Invalidate(_listRect);
					if (_hotList)
					{
						string tooltip = GetLocalizedString(UIStringsEnum.DockingTabListTooltip);
						TooltipForm.ShowTooltip(this, _listRect, tooltip);
					}
				}				
			}

			if(_scrollActive)
			{
				bool hotLeftArrow = _leftArrowRect.Contains(x, y);
				if(hotLeftArrow) hotLeftArrow = IsRightToLeftLayout ? CanScrollForward() : CanScrollBack();
				if(hotLeftArrow != _hotLeftArrow)
				{
					_hotLeftArrow = hotLeftArrow;
					Invalidate(_leftArrowRect);
					if (_hotLeftArrow)
					{
						string tooltip = GetLocalizedString(UIStringsEnum.DockingTabScrollPrevTooltip);
						TooltipForm.ShowTooltip(this, _leftArrowRect, tooltip);
					}
				}

				bool hotRightArrow = _rightArrowRect.Contains(x, y);
				if(hotRightArrow) hotRightArrow = IsRightToLeftLayout ? CanScrollBack() : CanScrollForward();
				if(hotRightArrow != _hotRightArrow)
				{
					_hotRightArrow = hotRightArrow;
					Invalidate(_rightArrowRect);
					if (_hotRightArrow)
					{
						string tooltip = GetLocalizedString(UIStringsEnum.DockingTabScrollNextTooltip);
						TooltipForm.ShowTooltip(this, _rightArrowRect, tooltip);
					}
				}
			}
			
			if(!_hotClose && !_hotRightArrow && !_hotLeftArrow && !_hotList)
				TooltipForm.HideTooltip(this);
		}

		/// <summary>
		/// Clears all hover flags and repaints every button area that exists, for when the cursor
		/// leaves or a press starts.
		/// </summary>
		private void ClearHotState()
		{
			_hotLeftArrow = false;
			_hotRightArrow = false;
			_hotClose = false;
			_hotList = false;
			if (!_closeRect.IsEmpty) Invalidate(_closeRect);
			if (!_listRect.IsEmpty) Invalidate(_listRect);			
			if (_scrollActive)
			{
				Invalidate(_leftArrowRect);
				Invalidate(_rightArrowRect);
			}
			TooltipForm.HideTooltip(this);
		}

		#region ** C1Description(ShowToolTips) property
		[C1Description("C1DockingTab.ShowToolTips", "Gets or sets a value indicating whether the tool tip is shown when the mouse passes over the tab."),
		 C1Category("Behavior"), DefaultValue(false)]
		public bool ShowToolTips
		{
			get 
			{
				return _showToolTips;
			}
			// ShowToolTipsChanged fires only when the value actually changes.
			set
			{
				if(value != _showToolTips)
				{
					_showToolTips = value;
					OnShowToolTipsChanged(EventArgs.Empty);
				}
			}
		}
		#endregion ** C1Description(ShowToolTips) propert

		#region ** ISupportSuperTooltip members	

		[C1Category("Behavior")]
		[C1Description("SuperTooltip", "The external instance of C1SuperTooltip class used to display tooltips.")]
		[DefaultValue((string)null)]
		public C1SuperTooltipBase SuperTooltip
		{
			get
			{
				return _superTooltip;
			}
			// A visible tooltip from the previous instance is hidden before the reference is
			// replaced, so it does not stay on screen.
			set
			{
				if (_superTooltip != value)
				{
					if (_superTooltip != null && _superTooltip.Active)
					{
						_superTooltip.Hide();
					}
					_superTooltip = value;
				}
			}
		}
		#endregion

		#region ** Theme members
		internal bool UseThemes
		{
			get
			{
				return _useThemes;
			}
		}

		/// <summary>
		/// Reports _useThemes as the validity flag.
		/// </summary>
		bool ILicenseInfo.IsValid
		{
			get
			{
				return _useThemes;
			}
		}

		ThemeReader ILicenseInfo.Reader
		{
			get
			{
				return _themeProxy;
			}
		}

		/// <summary>
		/// Restores the focus-cue setting that ThemeChanged saved before it overrode it.
		/// </summary>
		void SetVisualStyleInternal(VisualStyle vs)
		{
			ClearThemeState();
			
			TabsShowFocusCues = _savedShowFocusCues;
			ResetBackColor();
			VisualStyle = vs;
		}

		/// <summary>
		/// A null theme falls back to Office2010Blue. Otherwise Office2007Blue is set first, which
		/// clears earlier theme state before the new reader is created, and then the theme's style
		/// settings are loaded. A theme that names a built-in style gets that style. A Custom theme
		/// turns on themed drawing and takes font, colors, size mode (only if still Default), item
		/// size, border, spacing (unless set explicitly) and focus cues from the theme.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			if (theme == null)
			{
				SetVisualStyleInternal(VisualStyle.Office2010Blue);
			}
			else
			{
				VisualStyle = VisualStyle.Office2007Blue;

				_themeProxy = new ThemeReader(theme);
				_style.LoadStyle(new ThemeConfigurationReader(_themeProxy));

				// Custom here means the theme does not name a built-in style, so it supplies the
				// full appearance.
				VisualStyle vs = _themeProxy.GetEnum("CalviNix\\C1DockingTab\\VisualStyle", VisualStyle.Custom);
				
				if (vs == VisualStyle.Custom)
				{
					_useThemes = true;
					_themeRenderer = new DockingTabPageRenderer(this);
					// Setting Custom does not clear theme state, so _useThemes stays true.
					VisualStyle = VisualStyle.Custom;

					ApplyThemedFont();

					if (_style.BackColor != Color.Transparent)
						BackColor = _style.BackColor;
					if(TabSizeMode == TabSizeModeEnum.Default)
						TabSizeMode = Style.SizeMode;
					ItemSize = Style.Size;

					if (Style.BorderColor[CaptionState.Active] != Color.Empty)
						BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

					if (!ShouldSerializeTabsSpacing())
						TabsSpacing = Style.TabArea.TabsSpacing;
					_savedShowFocusCues = TabsShowFocusCues;
					TabsShowFocusCues = _themeProxy.GetBool("CalviNix\\C1DockingTab\\Tabs\\ShowFocusCues", false);
					HotTrack = true;
				}
				else
				{
					SetVisualStyleInternal(vs);
				}
			}

			((IC1StyledControl)this).RecreateStyleDescriptor();
			Invalidate();
		}

		/// <summary>
		/// Applies another tab's theme to this one and does nothing if the source has no theme. The
		/// base style is set directly, so the following Custom assignment keeps the copied theme
		/// state.
		/// </summary>
		internal void CopyThemeFrom(C1DockingTab copy)
		{
			if (copy.UseThemes)
			{
				_themeProxy = copy._themeProxy;
				_useThemes = copy._useThemes;
				_themeRenderer = new DockingTabPageRenderer(this);

				_style.LoadStyle(new ThemeConfigurationReader(_themeProxy));

				VisualStyleBase = VisualStyle.Office2007Blue;
				VisualStyle = VisualStyle.Custom;

				ApplyThemedFont();

				Color c = _themeProxy.GetColor("CalviNix\\C1DockingTab\\BackColor", BackColor);
				if (c != Color.Transparent)
					BackColor = c;
				TabAreaSpacing = _themeProxy.GetInt("CalviNix\\C1DockingTab\\Tabs\\TabArea\\Spacing", TabAreaSpacing);
				TabsSpacing = _themeProxy.GetInt("CalviNix\\C1DockingTab\\Tabs\\Spacing", TabAreaSpacing);
				TabAreaBorder = _themeProxy.GetBool("CalviNix\\C1DockingTab\\Tabs\\TabArea\\Border", false);
				HotTrack = copy.HotTrack;

				((IC1StyledControl)this).RecreateStyleDescriptor();
				Invalidate();
			}
		}

		/// <summary>
		/// The font is reset only while it is still the themed font, so a font set by the user
		/// survives a theme change.
		/// </summary>
		private void ClearThemeState()
		{
			if (Font.Equals(_themedFont))
			{
				ResetFont();
				_themedFont = null;
			}

			_themeProxy = null;
			_themeRenderer = null;
			_useThemes = false;
		}

		/// <summary>
		/// The new themed font is applied when the current font is the previous themed font or the
		/// font is not being serialized. If the theme defines no font, the default font is
		/// restored. For example, if the user set Arial, ShouldSerializeFont is true, the current
		/// font differs from the old themed font, and Arial stays.
		/// </summary>
		private void ApplyThemedFont()
		{
			Font f = _themedFont;
			_themedFont = _themeProxy.GetFont(_fontPath, null);
			if (Font.Equals(f) || !ShouldSerializeThemedFont())
			{
				if(_themedFont == null)
				{
					ResetFont();
					return;
				}
				Font = _themedFont;
			}
		}

		/// <summary>
		/// Control's ShouldSerializeFont is found by reflection, including non-public members, and
		/// cached in _shouldSerializeFont. If it cannot be found the result is true, so the font is
		/// treated as user-set and kept.
		/// </summary>
		private bool ShouldSerializeThemedFont()
		{
			if (_shouldSerializeFont == null)
				_shouldSerializeFont = this.GetType().GetMethod("ShouldSerializeFont",BindingFlags.NonPublic|BindingFlags.Instance|BindingFlags.Public);

			if (_shouldSerializeFont != null)
				return (bool)_shouldSerializeFont.Invoke(this, null);

			return true;
		}
		#endregion

		bool IDockingTab.Enabled
		{
			get
			{
				return this.Enabled;
			}
		}

		#region RowPos class

		/// <summary>
		/// Inclusive range of page indexes that share one tab row.
		/// </summary>
		private class PageRange
		{
			public readonly int end, start;
			public PageRange(int start, int end)
			{
				this.start = start;
				this.end = end;
			}
		}

		#endregion RowPos class

		#region ToolTipsHelper class
		private partial class EventSupport
		{
			/// <summary>
			/// Looks for a public instance method with exactly these parameter types, which lets
			/// any component with a matching SetToolTip and GetToolTip be used.
			/// </summary>
			private static System.Reflection.MethodInfo FindToolTipMethod(Component comp, string name, Type[] types)
			{
				return comp.GetType().GetMethod(
					name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, types, null);
			}

			private static string GetToolTipText(Component comp, System.Reflection.MethodInfo getToolTipMethod, Control ctrl)
			{
				return (string)getToolTipMethod.Invoke(comp, new object[] { ctrl });
			}

			private static void SetToolTipText(Component comp, System.Reflection.MethodInfo setToolTipMethod, Control ctrl, string toolTipString)
			{
				setToolTipMethod.Invoke(comp, new object[] { ctrl, toolTipString });
			}
			
			/// <summary>
			/// Only HandleCreated and MouseEnter handlers on the source are checked. The component
			/// that owns a handler is asked for the source's tooltip text, and that text is
			/// assigned to the destination.
			/// </summary>
			internal static void CopyToolTip(Control src, Control dst)
			{
				foreach(System.ComponentModel.EventDescriptor evD in System.ComponentModel.TypeDescriptor.GetEvents(src))
				{
					if(evD.DisplayName == "HandleCreated" || evD.DisplayName == "MouseEnter")
					{
						EventBinding srcDel = EventBinding.GetEventBinding(src, evD);
						if(srcDel != null)
						{
							// Handlers without a target, such as static ones, are skipped; a
							// target that is not a Component is skipped as well.
							System.ComponentModel.Component comp = srcDel.Handler.Target as System.ComponentModel.Component;
							if(comp != null)
							{
								System.Reflection.MethodInfo setToolTipMethod = FindToolTipMethod(comp, "SetToolTip", new Type[] { typeof(Control), typeof(string) });
								System.Reflection.MethodInfo getToolTipMethod = FindToolTipMethod(comp, "GetToolTip", new Type[] { typeof(Control) });
								if(setToolTipMethod != null && getToolTipMethod != null)
								{
									string s = GetToolTipText(comp, getToolTipMethod, src);
									SetToolTipText(comp, setToolTipMethod, dst, s);
								}
							}
						}
					}
				}
			}

			#region class SourceDelegate
			private partial class EventBinding
			{
				#region locals
				/// <summary>Delegate of event from target.</summary>
				private System.Delegate handler;
				/// <summary>Event description which we use to subscribe into.</summary>
				private System.ComponentModel.EventDescriptor eventDescriptor;
				#endregion locals
				/// <summary>Constructor</summary>
				/// <param name="targetEvent">Event description which we use to subscribe into.</param>
				/// <param name="targetDelegate">Delegate of event from target.</param>
				internal EventBinding(System.ComponentModel.EventDescriptor targetEvent, System.Delegate targetDelegate )
				{
					eventDescriptor = targetEvent;
					handler         = targetDelegate;

				}
				#region main properties
				/// <summary>Delegate of event from target.</summary>
				public System.Delegate Handler  { set {handler = value; } get {return handler;}}
				#endregion main properties
				#region Static methods
				/// <summary>Type flags for binding.</summary>
				private static System.Reflection.BindingFlags BindingFlagsAll
				{
					// IgnoreCase and NonPublic let the lookups reach protected and private members
					// whatever the name casing.
					get
					{
						return System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Instance |
							System.Reflection.BindingFlags.Static   | System.Reflection.BindingFlags.Public   |
							System.Reflection.BindingFlags.NonPublic ;
					}
				}
				/// <summary>Gets 'get_Events' method of Control class.</summary>
				/// <param name="type"> Type object from which to get method.</param>
				/// <returns>MethodInfo object for get_Events method.</returns>
				private static System.Reflection.MethodInfo FindEventsProperty(Type type)
				{
					// Searches up the base types for the getter of the protected Events property,
					// stopping when BaseType is null.
					System.Reflection.MethodInfo getter = type.GetMethod("get_Events", BindingFlagsAll);
					// Check if we are in inheritance tree and use base type
					if(getter == null & type.BaseType !=null)
					{
						getter = FindEventsProperty(type.BaseType);
					}
					return getter;
				}
				/// <summary>Gets event handler list (from control object).</summary>
				/// <param name="control">Control from which to obtain events.</param>
				/// <returns>List of all event handlers from control object.</returns>
				private static System.ComponentModel.EventHandlerList GetEventHandlerList(Object control)
				{
					// Returns null when no Events getter exists. Otherwise it invokes the getter
					// on the object and returns its handler list.
					System.Reflection.MethodInfo getter = FindEventsProperty(control.GetType());
					if(getter == null) return null;
					// call on target object
					return (System.ComponentModel.EventHandlerList)(getter.Invoke(control, new object[0]));
				}
				/// <summary>Gets FieldInfo of object with name of field.</summary>
				/// <param name="type">Type from control.</param>
				/// <param name="name">Name of Event (case insensitive).</param>
				/// <returns>Field information object with name of field or <c>null</c> if not found.</returns>
				private static System.Reflection.FieldInfo FindEventField(Type type, string name)
				{
					// Looks for a field named "Event" plus the event name, for example
					// EventMouseEnter for MouseEnter, searching base types in turn.
					System.Reflection.FieldInfo field = type.GetField("Event" + name, BindingFlagsAll);
					// Check if we are in inheritance tree and use base type
					if(field == null & type.BaseType !=null)
					{
						field = FindEventField(type.BaseType, name);
					}
					return field;
				}
				/// <summary>Gets event value from specified object.</summary>
				/// <param name="control">Object from which to gets event value.</param>
				/// <param name="name">Name (or part of name see also FindEventField method).</param>
				/// <returns>Field object of file with name in control object.</returns>
				private static object GetEventValue(Object control, string name)
				{
					// The field's value is the key used to find that event's handlers in the
					// EventHandlerList, and null means no such field.
					System.Reflection.FieldInfo key = FindEventField(control.GetType(), name);
					if(key == null) return null;
					else return key.GetValue(control);
				}
				#endregion Static methods
			}
			#endregion class SourceDelegate
		}
		#endregion class ToolTipsHelper
	}

	#endregion
}
