/*
 * Lets a user edit a schedule control's theme. It builds a tree of the control's themeable parts,
 * shows the settings tab pages for the selected part, fills them from the matching theme style,
 * and writes each edit back to the theme. The path runs from InitTree, which builds the tree and
 * restores the last selection by name, to _tree_AfterSelect, to InitPages, which picks the tab
 * pages, and then to RefreshPages, which loads values, sets the preview and enables or disables
 * pickers by palette. Edit handlers pass the CheckTheme gate, change the ScheduleTheme, then call
 * RefreshControl, which reports the change to the designer and repaints the control. The flags
 * _initPages and _initTheme are set around programmatic refreshes so that handlers that test them
 * ignore the control changes this causes.
 */
using System;
using C1.Win.MisaVia;
using C1.Win.MisaVia.UI;
using System.Globalization;

using C1.Win.MisaVia.Localization;

namespace C1.Win.MisaVia.Design.Forms
{
	/// <summary>
	/// Specializes the base theme form for a schedule control by overriding tree building, page
	/// selection and the apply steps, and by adding handlers that write directly to ScheduleTheme
	/// properties.
	/// </summary>
	internal class ScheduleThemeForm : BaseThemeForm
	{
		#region Method
		/// <summary>
		/// Rebuilds every node under one "Common" root, depending on current settings: Title only
		/// when ShowTitle is set, Nav only under Title with ShowBrowseButtons, NavPanel with
		/// ShowNavigationPanels, WeekView only for the Calendar week style, WeekTab with
		/// ShowWeekTabs, and the Selected day-header nodes only with a Manual palette. Node Name
		/// keys are what InitPages and RefreshPages switch on, so renaming a key means changing
		/// both switches.
		/// </summary>
		protected override void InitTree()
		{
			// Clearing first lets the tree be rebuilt whenever schedule settings change which
			// nodes exist.
			this._tree.Nodes.Clear();

			// The constructor text is replaced by the localized text below; only Name matters for
			// the Nodes["Common"] lookups later.
			System.Windows.Forms.TreeNode tn = new System.Windows.Forms.TreeNode("Common");
			tn.Name = "Common";
			tn.Text = Strings.VisualStyle.Common;
			this._tree.Nodes.Add(tn);

			if (this._schedule.ShowTitle)
			{
				System.Windows.Forms.TreeNode tp = new System.Windows.Forms.TreeNode(Strings.VisualStyle.Title);
				tp.Name = "Title";
				tn.Nodes.Add(tp);
				if (this.Theme.ShowBrowseButtons)
				{
					tp.Nodes.Add("Nav", Strings.VisualStyle.NavigationButtons);
				}
			}

			// Nodes.Add(key, text) sets the node's Name to key, so these keys are the names used
			// for selection and page switching.
			tn.Nodes.Add("Appointment", Strings.AppointmentFormStrings.Appointment);

			tn.Nodes.Add("Palette", Strings.VisualStyle.Palette);

			if (this._schedule.Theme.ShowNavigationPanels)
			{
				tn.Nodes.Add("NavPanel", Strings.VisualStyle.NavPanel);
			}

			tn.Nodes.Add("CurrentDate", Strings.VisualStyle.CurrentDate);

			//============
			// DayView
			//============
			System.Windows.Forms.TreeNode tnDayView = new System.Windows.Forms.TreeNode(Strings.VisualStyle.DayView);
			tnDayView.Name = "DayView";
			tn.Nodes.Add(tnDayView);

			tnDayView.Nodes.Add("TimeRuler", Strings.VisualStyle.TimeRuler);
			// Under DayView, CurrentTime is a child of TimeRuler, while under TimeLineView it is a
			// sibling of TimeRuler, so both keys occur twice; RefreshPages tells them apart by
			// checking whether the parent is named "TimeLineView".
			tnDayView.Nodes["TimeRuler"].Nodes.Add("CurrentTime", Strings.VisualStyle.CurrentTime);

			tnDayView.Nodes.Add("AllDay", Strings.VisualStyle.AllDay);

			tnDayView.Nodes.Add("DayViewDayHeader", Strings.VisualStyle.DayHeader);

			//============
			// WeekView
			//============
			if (this._schedule.WeekViewStyle == WeekViewStyleEnum.Calendar)
			{
				tn.Nodes.Add("WeekView", Strings.MiscStrings.WeekView);

				System.Windows.Forms.TreeNode tn1 = new System.Windows.Forms.TreeNode(Strings.VisualStyle.DayHeader);
				tn1.Name = "WeekViewDayHeader";
				// Looked up by key right after adding, which works because Add(key, text) set Name
				// to "WeekView".
				tn.Nodes["WeekView"].Nodes.Add(tn1);

				// A selected-day-header node is offered only when the palette is Manual; other
				// palette types get no separate node for it.
				if (_schedule.Theme.Palette.PaletteType == PaletteType.Manual)
				{
					tn1.Nodes.Add("WeekViewDayHeaderSelected", Strings.VisualStyle.SelectedDayHeader);
				}
			}

			//============
			// MonthView
			//============
			tn.Nodes.Add("MonthView", Strings.MiscStrings.MonthView);

			tn.Nodes["MonthView"].Nodes.Add("MonthViewGridHeader", Strings.VisualStyle.GridHeader);

			if (this._schedule.Theme.ShowWeekTabs)
			{
				tn.Nodes["MonthView"].Nodes.Add("WeekTab", Strings.VisualStyle.WeekTab);
			}

			System.Windows.Forms.TreeNode tn2 = new System.Windows.Forms.TreeNode(Strings.VisualStyle.DayHeader);
			tn2.Name = "MonthViewDayHeader";
			tn.Nodes["MonthView"].Nodes.Add(tn2);

			if (_schedule.Theme.Palette.PaletteType == PaletteType.Manual)
			{
				tn2.Nodes.Add("MonthViewDayHeaderSelected", Strings.VisualStyle.SelectedDayHeader);
			}

			//============
			// TimeLineView
			//============
			System.Windows.Forms.TreeNode tlTn = new System.Windows.Forms.TreeNode(Strings.VisualStyle.TimeLineView);
			tlTn.Name = "TimeLineView";
			tn.Nodes.Add(tlTn);

			tlTn.Nodes.Add("TimeRuler", Strings.VisualStyle.TimeRuler);

			tlTn.Nodes.Add("CurrentTime", Strings.VisualStyle.CurrentTime);


			// _selectedNode holds the Name of the last selected node, so a rebuild can reselect
			// it. With the duplicated "TimeRuler" and "CurrentTime" keys, nodes[0] can be the
			// DayView node even if the TimeLineView one was selected before.
			if (!this._selectedNode.Equals("Common"))
			{
				System.Windows.Forms.TreeNode[] nodes = this._tree.Nodes.Find(this._selectedNode, true);
				if (nodes != null && nodes.Length > 0)
				{
					// While _initPages is true, the AfterSelect handler raised by assigning
					// SelectedNode skips InitPages, so the tab pages already shown stay and only
					// their values are reloaded.
					this._initPages = true;
					this._tree.SelectedNode = nodes[0];
					this.RefreshPages();
					this._initPages = false;
				}
				else
				{
					// The remembered node is not in the rebuilt tree, for example because its
					// conditional parent was left out, so selection falls back to Common and
					// _style is pointed at the theme's "Common" style.
					this._tree.SelectedNode = this._tree.Nodes["Common"];

					if (this._theme != null)
					{
						this._style = this._theme["Common"];
					}
					this._selectedNode = "Common";
				}
			}
			else
			{
				this._tree.SelectedNode = this._tree.Nodes["Common"];
				if (this._theme != null)
				{
					this._style = this._theme["Common"];
				}
				this._selectedNode = "Common";
			}
		}

		/// <summary>
		/// Runs after the user selects a node. It stores the node name for InitTree to restore,
		/// then rebuilds the pages. Setting _initPages first means a nested selection change during
		/// InitPages does not start a second rebuild.
		/// </summary>
		protected override void _tree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (!this._initPages)
			{
				this._initPages = true;
				this._selectedNode = this._tree.SelectedNode.Name;
				this.InitPages();
				this._initPages = false;
			}
		}

		/// <summary>
		/// Replaces the settings tab pages with those for the selected node, then calls
		/// RefreshPages to fill them. Pages such as _pStyle and _pBackground are shared by many
		/// nodes, so their content always comes from RefreshPages. The null check comes before
		/// SuspendLayout, so layout stays balanced. A name with no case leaves the settings control
		/// with no pages.
		/// </summary>
		protected override void InitPages()
		{
			if (this._tree.SelectedNode == null)
				return;

			this._settings.SuspendLayout();
			this._settings.TabPages.Clear();
			this._panelPreview.Visible = true;

			switch (this._tree.SelectedNode.Name)
			{
				case "Common":
					this._settings.TabPages.Add(this._pCommon);
					break;
				case "Title":
					this._settings.TabPages.Add(this._pTitle);
					this._settings.TabPages.Add(this._pBackground);
					break;
				case "Nav":
					this._settings.TabPages.Add(this._pButtons);
					this._settings.TabPages.Add(this._pBackground);
					break;
				case "Appointment":
					this._settings.TabPages.Add(this._pAppointment);
					break;
				case "Palette":
					this._settings.TabPages.Add(this._pPalette);
					this._settings.TabPages.Add(this._pColors2007);
					break;
				case "NavPanel":
					this._settings.TabPages.Add(this._pStyle);
					this._settings.TabPages.Add(this._pBackground);
					break;
				case "CurrentDate":
					this._settings.TabPages.Add(this._pCurrentDate);
					this._settings.TabPages.Add(this._pBackground);
					break;
				case "DayViewDayHeader":
					this._settings.TabPages.Add(this._pStyle);
					this._settings.TabPages.Add(this._pBackground);
					break;
				case "DayView":
					this._settings.TabPages.Add(this._pDayView);
					break;
				case "TimeLineView":
					this._settings.TabPages.Add(this._pTimeLine);
					this._settings.TabPages.Add(this._pStyle);
					this._settings.TabPages.Add(this._pBackground);
					break;
				case "AllDay":
					this._settings.TabPages.Add(this._pAllDay);
					break;
				case "TimeRuler":
					// The TimeLineView ruler gets only the style and background pages; the
					// ruler-specific page is added only for the DayView ruler.
					if (this._tree.SelectedNode.Parent.Name != "TimeLineView")
						this._settings.TabPages.Add(this._pTimeRuler);
					this._settings.TabPages.Add(this._pStyle);
					this._settings.TabPages.Add(this._pBackground);
					break;
				case "CurrentTime":
					this._settings.TabPages.Add(this._pStyle);
					this._settings.TabPages.Add(this._pBackground);
					break;
				case "WeekView":
					this._settings.TabPages.Add(this._pWeekView);
					break;
				case "WeekViewDayHeader":
					this._settings.TabPages.Add(this._pStyle);
					this._settings.TabPages.Add(this._pBackground);
					break;
				case "WeekViewDayHeaderSelected":
					this._settings.TabPages.Add(this._pStyle);
					this._settings.TabPages.Add(this._pBackground);
					break;
				case "WeekTab":
					this._settings.TabPages.Add(this._pStyle);
					this._settings.TabPages.Add(this._pBackground);
					break;
				case "MonthView":
					this._settings.TabPages.Add(this._pMonthView);
					break;
				case "MonthViewGridHeader":
					this._settings.TabPages.Add(this._pMonthGrid);
					this._settings.TabPages.Add(this._pStyle);
					this._settings.TabPages.Add(this._pBackground);
					break;
				case "MonthViewDayHeader":
					this._settings.TabPages.Add(this._pStyle);
					this._settings.TabPages.Add(this._pBackground);
					break;
				case "MonthViewDayHeaderSelected":
					this._settings.TabPages.Add(this._pStyle);
					this._settings.TabPages.Add(this._pBackground);
					break;
			}
			this.RefreshPages();
			this._settings.ResumeLayout();
		}

		/// <summary>
		/// Loads current theme values into the pages already shown for the selected node, without
		/// changing which pages are present. It also sets the preview style, or hides the preview
		/// for Appointment and Palette. Besides InitPages, ApplyStyle and some handlers call it
		/// with _initTheme set.
		/// </summary>
		protected void RefreshPages()
		{
			if (this._tree.SelectedNode == null)
				return;

			this._settings.SuspendLayout();
			this._panelPreview.Visible = true;

			switch (this._tree.SelectedNode.Name)
			{
				case "Common":
					this.InitCommonPage();
					this._stylePreview.Value = this.Theme.Common;
					break;
				case "Title":
					this._stylePreview.Value = this.Theme.Header;
					this.InitBackgroundPage(this.Theme.Header, true, true);
					break;
				case "Nav":
					this._stylePreview.Value = this.Theme.Button;
					this.InitBackgroundPage(this.Theme.Button, true, true, false);
					break;
				case "Appointment":
					this._panelPreview.Visible = false;
					break;
				case "Palette":
					this._panelPreview.Visible = false;
					this.Init2007PalettePage();
					break;
				case "NavPanel":
					this._stylePreview.Value = this.Theme.NavigationPane;
					this.InitStylePage(this.Theme.NavigationPane, Strings.VisualStyle.NavPanel, false);
					this.InitBackgroundPage(this.Theme.NavigationPane, false, false);
					break;
				case "CurrentDate":
					this._stylePreview.Value = this.Theme.Today;
					this.InitBackgroundPage(this.Theme.Today, true, true);
					break;
				case "DayViewDayHeader":
					this._stylePreview.Value = this.Theme.DayViewDayName;
					// Each day-header picker is enabled only while the palette leaves the matching
					// color Empty. For example, if the palette sets DayHeaderBackground but leaves
					// DayHeaderBackground2 Empty, the back color picker is disabled with its label
					// shown, while the second color stays editable.
					this.InitStylePage(this.Theme.DayViewDayName, Strings.VisualStyle.DayHeader, this.Theme.Palette.DayHeaderBorder == System.Drawing.Color.Empty);
					this.InitBackgroundPage(this.Theme.DayViewDayName, this.Theme.Palette.DayHeaderBackground == System.Drawing.Color.Empty, this.Theme.Palette.DayHeaderBackground2 == System.Drawing.Color.Empty);
					break;
				case "DayView":
					this.InitDayViewPage();
					this._stylePreview.Value = this.Theme.DayViewDayName;
					break;
				case "TimeLineView":
					// The timeline style is edited with every picker enabled, whatever the
					// palette.
					this.InitStylePage(this.Theme.TimeLine, Strings.VisualStyle.Appearance, true);
					this.InitBackgroundPage(this.Theme.TimeLine, true, true);
					this._stylePreview.Value = this.Theme.TimeLine;
					break;
				case "AllDay":
					this.InitAllDayPage();
					this._stylePreview.Value = this.Theme.DayViewHeader;
					break;
				case "TimeRuler":
					// The shared "TimeRuler" key is resolved by parent name. The chosen style is
					// then passed to both page initializers, so the preview and pages edit the
					// same style object.
					this._stylePreview.Value = this._tree.SelectedNode.Parent.Name == "TimeLineView" ? this.Theme.TimeLineRuler : this.Theme.TimeRuler;
					this.InitStylePage(this._stylePreview.Value, Strings.VisualStyle.Appearance, true);
					this.InitBackgroundPage(this._stylePreview.Value, true, true);
					break;
				case "CurrentTime":
					// Same parent-name rule as TimeRuler. The TimeLineView current-time marker
					// maps to CurrentTimeVertical, and the DayView marker (whose parent is
					// TimeRuler) maps to CurrentTime.
					this._stylePreview.Value = this._tree.SelectedNode.Parent.Name == "TimeLineView" ? this.Theme.CurrentTimeVertical : this.Theme.CurrentTime;
					this.InitStylePage(this._stylePreview.Value, Strings.VisualStyle.CurrentTime, true);
					this.InitBackgroundPage(this._stylePreview.Value, true, true);
					break;
				case "WeekView":
					this._stylePreview.Value = this.Theme.WeekDayHeader;
					break;
				case "WeekViewDayHeader":
					this._stylePreview.Value = this.Theme.WeekDayHeader;
					this.InitStylePage(this.Theme.WeekDayHeader, Strings.VisualStyle.WeekDayHeader, this.Theme.Palette.DayHeaderBorder == System.Drawing.Color.Empty);
					this.InitBackgroundPage(this.Theme.WeekDayHeader, this.Theme.Palette.DayHeaderBackground == System.Drawing.Color.Empty, this.Theme.Palette.DayHeaderBackground2 == System.Drawing.Color.Empty);
					break;
				case "WeekViewDayHeaderSelected":
					this._stylePreview.Value = this.Theme.WeekDayHeaderSelected;
					this.InitStylePage(this.Theme.WeekDayHeaderSelected, Strings.VisualStyle.SelectedWeekDayHeader, this.Theme.Palette.DayHeaderBorder == System.Drawing.Color.Empty);
					this.InitBackgroundPage(this.Theme.WeekDayHeaderSelected, this.Theme.Palette.DayHeaderBackground == System.Drawing.Color.Empty, this.Theme.Palette.DayHeaderBackground2 == System.Drawing.Color.Empty);
					break;
				case "MonthView":
					this._stylePreview.Value = this.Theme.MonthDayHeader;
					break;
				case "WeekTab":
					this._stylePreview.Value = this.Theme.WeekTab;
					this.InitStylePage(this.Theme.WeekTab, Strings.VisualStyle.WeekTab, false);
					this.InitBackgroundPage(this.Theme.WeekTab, false, false);
					break;
				case "MonthViewGridHeader":
					this._stylePreview.Value = this.Theme.MonthViewGridHeader;
					this.InitStylePage(this.Theme.MonthViewGridHeader, Strings.VisualStyle.Appearance, true);
					this.InitBackgroundPage(this.Theme.MonthViewGridHeader, true, true);
					break;
				case "MonthViewDayHeader":
					this._stylePreview.Value = this.Theme.MonthDayHeader;
					this.InitStylePage(this.Theme.MonthDayHeader, Strings.VisualStyle.MonthDayHeader, this.Theme.Palette.DayHeaderBorder == System.Drawing.Color.Empty);
					this.InitBackgroundPage(this.Theme.MonthDayHeader, this.Theme.Palette.DayHeaderBackground == System.Drawing.Color.Empty, this.Theme.Palette.DayHeaderBackground2 == System.Drawing.Color.Empty);
					break;
				case "MonthViewDayHeaderSelected":
					this._stylePreview.Value = this.Theme.MonthDayHeaderSelected;
					this.InitStylePage(this.Theme.MonthDayHeaderSelected, Strings.VisualStyle.SelectedMonthDayHeader, this.Theme.Palette.DayHeaderBorder == System.Drawing.Color.Empty);
					this.InitBackgroundPage(this.Theme.MonthDayHeaderSelected, this.Theme.Palette.DayHeaderBackground == System.Drawing.Color.Empty, this.Theme.Palette.DayHeaderBackground2 == System.Drawing.Color.Empty);
					break;
			}
			this._settings.ResumeLayout();
		}

		/// <summary>
		/// Writes the background page into the theme style named by _sBackGround. When the edited
		/// node is an unselected week or month day header, the selected variant is updated too, but
		/// only if its BackColor and BackColor2 still equal the unselected ones. The comparison
		/// runs before the final copy into s, so it sees the colors as they were before this edit.
		/// For example, a selected header recolored separately keeps its own colors.
		/// </summary>
		protected override void ApplyBackground()
		{
			if (this.CheckTheme())
			{
				C1.Framework.Style s = this.Theme[this._sBackGround.Name];
				if (this._tree.SelectedNode != null)
				{
					switch (this._tree.SelectedNode.Name)
					{
						case "WeekViewDayHeader":
							if (this.Theme.WeekDayHeaderSelected.BackColor == this.Theme.WeekDayHeader.BackColor &&
								this.Theme.WeekDayHeaderSelected.BackColor2 == this.Theme.WeekDayHeader.BackColor2)
							{
								this.CopyStyleBackground(this._sBackGround, this.Theme.WeekDayHeaderSelected);
							}
							break;
						case "MonthViewDayHeader":
							if (this.Theme.MonthDayHeaderSelected.BackColor == this.Theme.MonthDayHeader.BackColor &&
								this.Theme.MonthDayHeaderSelected.BackColor2 == this.Theme.MonthDayHeader.BackColor2)
							{
								this.CopyStyleBackground(this._sBackGround, this.Theme.MonthDayHeaderSelected);
							}
							break;
					}
				}

				this.CopyStyleBackground(this._sBackGround, s);
				this.RefreshControl();
			}
		}

		/// <summary>
		/// Unlike ApplyBackground, appearance is always copied from the edited day header to its
		/// selected variant. Pages are then reloaded with _initTheme set, so the view buttons
		/// ignore the control changes the reload causes.
		/// </summary>
		protected override void ApplyStyle()
		{
			base.ApplyStyle();

			if (this._tree.SelectedNode != null)
			{
				switch (this._tree.SelectedNode.Name)
				{
					case "WeekViewDayHeader":
						this.CopyStyleAppearance(this._style, this.Theme.WeekDayHeaderSelected);
						break;
					case "MonthViewDayHeader":
						this.CopyStyleAppearance(this._style, this.Theme.MonthDayHeaderSelected);
						break;
				}
			}
			this.RefreshControl();
			this._initTheme = true;
			this.RefreshPages();
			this._initTheme = false;
		}

		/// <summary>
		/// Convenience overload that leaves the background image picker enabled; only the Nav node
		/// passes false.
		/// </summary>
		private void InitBackgroundPage(C1.Framework.Style s, bool backEnabled, bool back2Enabled)
		{
			this.InitBackgroundPage(s, backEnabled, back2Enabled, true);
		}

		/// <summary>
		/// After the base loads the style's values, each color picker is enabled by its flag, and
		/// its explanatory label is shown exactly when the picker is disabled. _lBackground appears
		/// if either color picker is disabled.
		/// </summary>
		private void InitBackgroundPage(C1.Framework.Style s, bool backEnabled, bool back2Enabled, bool backImageEnabled)
		{
			this.InitBackgroundPage(s);
			this._cpBackColor.Enabled = backEnabled;
			this._labBackColor.Visible = !backEnabled;

			this._cpColor2.Enabled = back2Enabled;
			this._labColor2.Visible = !back2Enabled;

			this._ip.Enabled = backImageEnabled;

			this._lBackground.Visible = !backEnabled || !back2Enabled;
		}

		/// <summary>
		/// A disabled border color picker shows both the page-level _lStyle notice and the picker's
		/// own label.
		/// </summary>
		private void InitStylePage(C1.Framework.Style s, string text, bool borderColorEnabled)
		{
			this.InitStylePage(s, text);

			this._cpBorderColor.Enabled = borderColorEnabled;
			this._lStyle.Visible = this._labBorderColor.Visible = !borderColorEnabled;
		}

		/// <summary>
		/// Gives _theme as ScheduleTheme. When _theme is null the result is null, and callers such
		/// as RefreshPages dereference it without a check.
		/// </summary>
		private ScheduleTheme Theme
		{
			get
			{
				return ((ScheduleTheme)this._theme);
			}
		}

		/// <summary>
		/// Does nothing without a schedule. With a floatie service, it reports a change of the
		/// theme's XmlDefinition property through the component change service, passing null old
		/// and new values, so the design environment sees the theme as changed. It then rebuilds
		/// the palette and repaints the control.
		/// </summary>
		private void RefreshControl()
		{
			if (this._schedule != null)
			{
				if (this._floatieService != null)
				{
					System.ComponentModel.PropertyDescriptor pd = System.ComponentModel.TypeDescriptor.GetProperties(this._schedule.Theme)["XmlDefinition"];
					this._floatieService.GetChangeService().OnComponentChanged(this._schedule.Theme, pd, null, null);

				}
				this._schedule.Theme.UpdatePalette();
				this._schedule.Refresh();
			}
		}
		#endregion

		#region EventHandler

		/// <summary>
		/// When a floatie service exists, the click counts only if IsStartDrag returns true for
		/// _component. The view changes only while the form is visible and no programmatic refresh
		/// is running (_initTheme false).
		/// </summary>
		private void _btnDayView_Click(object sender, System.EventArgs e)
		{
			if (this._floatieService != null && this._floatieService.IsStartDrag(this._component) == false)
				return;

			if (this.Visible && !_initTheme)
				this.SetValue("ViewType", ScheduleViewEnum.DayView);
		}

		/// <summary>
		/// Same guards as the day-view button; switches the control to the work-week view.
		/// </summary>
		private void _btnWorkWeek_Click(object sender, System.EventArgs e)
		{
			if (this._floatieService != null && this._floatieService.IsStartDrag(this._component) == false)
				return;

			if (this.Visible && !_initTheme)
				this.SetValue("ViewType", ScheduleViewEnum.WorkWeekView);
		}

		/// <summary>
		/// Same guards as the day-view button; switches the control to the week view.
		/// </summary>
		private void _btnWeekView_Click(object sender, System.EventArgs e)
		{
			if (this._floatieService != null && this._floatieService.IsStartDrag(this._component) == false)
				return;

			if (this.Visible && !_initTheme)
				this.SetValue("ViewType", ScheduleViewEnum.WeekView);
		}

		/// <summary>
		/// Same guards as the day-view button; switches the control to the month view.
		/// </summary>
		private void _btnMonthView_Click(object sender, System.EventArgs e)
		{
			if (this._floatieService != null && this._floatieService.IsStartDrag(this._component) == false)
				return;

			if (this.Visible && !_initTheme)
				this.SetValue("ViewType", ScheduleViewEnum.MonthView);
		}

		/// <summary>
		/// Same guards as the day-view button; switches the control to the timeline view.
		/// </summary>
		private void _btnTimeLineView_Click(object sender, System.EventArgs e)
		{
			if (this._floatieService != null && this._floatieService.IsStartDrag(this._component) == false)
				return;

			if (this.Visible && !_initTheme)
				this.SetValue("ViewType", ScheduleViewEnum.TimeLineView);
		}

		/// <summary>
		/// Edit handlers follow one pattern: pass CheckTheme, write one theme property, then
		/// RefreshControl so the change is reported and shown.
		/// </summary>
		private void _cpAppointmentText_ValueChanged(object sender, System.EventArgs e)
		{
			if (this.CheckTheme())
			{
				this.Theme.Appointment.ForeColor = this._cpAppointmentText.Value;
				this.RefreshControl();
			}
		}

		private void _cpAppointmentBackColor_ValueChanged(object sender, System.EventArgs e)
		{
			if (this.CheckTheme())
			{
				// The picker writes the Hot state's back color of the appointment style, not the
				// base appointment back color.
				this.Theme.Appointment.Hot.BackColor = this._cpAppointmentBackColor.Value;
				this.RefreshControl();
			}
		}

		private void _chkShadow_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.CheckTheme())
			{
				this.Theme.Appointment.Shadow = this._chkShadow.Checked;
				this.RefreshControl();
			}
		}

		private void _numAppCorner_ValueChanged(object sender, System.EventArgs e)
		{
			if (this.CheckTheme())
			{
				// The picker value is converted by an explicit int cast before it is stored as the
				// corner radius.
				this.Theme.AppointmentCornerRadius = (int)this._numAppCorner.Value;
				this.RefreshControl();
			}
		}

		private void _fpRuler_ValueChanged(object sender, System.EventArgs e)
		{
			if (this.CheckTheme())
			{
				this.Theme.TimeRuler.Font = this._fpRuler.Value;
				this.RefreshControl();
			}
		}

		private void _fpRulerMinutes_ValueChanged(object sender, System.EventArgs e)
		{
			if (this.CheckTheme())
			{
				// The minutes font is a separate theme property, not part of the TimeRuler style,
				// so it has its own picker.
				this.Theme.TimeRulerMinutesFont = this._fpRulerMinutes.Value;
				this.RefreshControl();
			}
		}

		private void _cmbTimeFormat_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Comparing first means that picking the format already in use causes no write, no
			// change notification and no repaint.
			if (this.CheckTheme() && this.Theme.TimeRuler.Format != this._cmbTimeFormat.GetSelectedFormat())
			{
				this.Theme.TimeRuler.Format = this._cmbTimeFormat.GetSelectedFormat();
				this.RefreshControl();
			}
		}

		private void _cmbTimeFormat2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.CheckTheme() && this.Theme.TimeRulerFormat2 != this._cmbTimeFormat2.GetSelectedFormat())
			{
				this.Theme.TimeRulerFormat2 = this._cmbTimeFormat2.GetSelectedFormat();
				this.RefreshControl();
			}
		}

		private void _chkShowMinute_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.CheckTheme())
			{
				this.Theme.ShowMinuteLine = this._chkShowMinute.Checked;
				this.RefreshControl();
			}
		}

		// DayView

		private void UpdateDayViewHeader()
		{
			// Rebuilds DayViewHeaderSelected from a clone of DayViewHeader, keeping only the
			// selected style's BackColor, BackColor2, GradientMode and GammaCorrection. Border and
			// other appearance therefore follow the normal header while the selected background
			// survives. It must run after DayViewHeader is changed, or the clone would miss the
			// edit.
			C1.Framework.Style s = this.Theme.DayViewHeader.Clone();
			s.BackColor = this.Theme.DayViewHeaderSelected.BackColor;
			s.BackColor2 = this.Theme.DayViewHeaderSelected.BackColor2;
			s.GradientMode = this.Theme.DayViewHeaderSelected.GradientMode;
			s.GammaCorrection = this.Theme.DayViewHeaderSelected.GammaCorrection;
			((ScheduleTheme)this._theme).DayViewHeaderSelected = s;
		}

		private void _tpDayViewBorder_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.CheckTheme())
			{
				// One picker sets the border of both free-hour and work-hour cells, so the two
				// always match after an edit here.
				this._schedule.Theme.FreeHour.Border = this._schedule.Theme.WorkHour.Border = this._tpDayViewBorder.Value;
				this.RefreshControl();
			}
		}

		private void InitDayViewPage()
		{
			// Free-hour border color is editable except under the Office2007 and Office2010
			// palettes; when it is disabled, both the page notice and the picker label are shown.
			this._cpFreeBorderColor.Enabled = this.Theme.Palette.PaletteType != PaletteType.Office2007 && this.Theme.Palette.PaletteType != PaletteType.Office2010;
			this._lDayView.Visible = this._labFreeBorderColor.Visible = !this._cpFreeBorderColor.Enabled;
		}

		private void _cpFreeBorderColor_ValueChanged(object sender, EventArgs e)
		{
			if (this.CheckTheme())
			{
				this._schedule.Theme.FreeHour.BorderColor = this._schedule.Theme.WorkHour.BorderColor = this._cpFreeBorderColor.Value;
				this.RefreshControl();
			}
		}

		private void _tpDayHeaderBorder_ValueChanged(object sender, EventArgs e)
		{
			if (this.CheckTheme())
			{
				// The border is set on the normal header first, then carried to the selected
				// header by UpdateDayViewHeader.
				this.Theme.DayViewHeader.Border = this._tpDayHeaderBorder.Value;
				this.UpdateDayViewHeader();
				this.RefreshControl();
			}
		}

		private void InitAllDayPage()
		{
			// Both back color pickers follow the same palette rule as the day-view border color.
			// The border picker is enabled only while the palette's DayHeaderBorder is Empty.
			// _lAllDay is shown if any of the three is disabled.
			this._cpDayHeaderBackColor.Enabled = this.Theme.Palette.PaletteType != PaletteType.Office2007 && this.Theme.Palette.PaletteType != PaletteType.Office2010;
			this._labDayHeaderBackColor.Visible = !this._cpDayHeaderBackColor.Enabled;

			this._cpDayHeaderSelectedBackColor.Enabled = this.Theme.Palette.PaletteType != PaletteType.Office2007 && this.Theme.Palette.PaletteType != PaletteType.Office2010;
			this._labDayHeaderSelectedBackColor.Visible = !this._cpDayHeaderSelectedBackColor.Enabled;

			this._cpDayHeaderBorder.Enabled = this.Theme.Palette.DayHeaderBorder == System.Drawing.Color.Empty;
			this._labDayHeaderBorder.Visible = !this._cpDayHeaderBorder.Enabled;

			this._lAllDay.Visible = !this._cpDayHeaderBackColor.Enabled || !this._cpDayHeaderSelectedBackColor.Enabled || !this._cpDayHeaderBorder.Enabled;
		}

		private void _cpDayHeaderBorder_ValueChanged(object sender, EventArgs e)
		{
			if (this.CheckTheme())
			{
				this.Theme.DayViewHeader.BorderColor = this._cpDayHeaderBorder.Value;
				this.UpdateDayViewHeader();
				this.RefreshControl();
			}
		}

		private void _cpDayHeaderBackColor_ValueChanged(object sender, EventArgs e)
		{
			if (this.CheckTheme())
			{
				this.Theme.DayViewHeader.BackColor = this._cpDayHeaderBackColor.Value;
				this.RefreshControl();
			}
		}
		private void _cpDayHeaderSelectedBackColor_ValueChanged(object sender, EventArgs e)
		{
			if (this.CheckTheme())
			{
				// Writes the selected style directly; UpdateDayViewHeader is not needed because
				// this only changes its background.
				this.Theme.DayViewHeaderSelected.BackColor = this._cpDayHeaderSelectedBackColor.Value;
				this.RefreshControl();
			}
		}

		private void _fpDayHeader_ValueChanged(object sender, EventArgs e)
		{
			if (this.CheckTheme())
			{
				this.Theme.DayViewDayName.Font = this._fpDayHeader.Value;
				this.RefreshControl();
			}
		}

		private void _cmbDayViewHeaderFormat_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.CheckTheme() && this.Theme.DayViewDayName.Format != this._cmbDayViewHeaderFormat.GetSelectedFormat())
			{
				this.Theme.DayViewDayName.Format = this._cmbDayViewHeaderFormat.GetSelectedFormat();
				this.RefreshControl();
			}
		}

		private void _cmbDayViewHeaderFormat_TextChanged(object sender, EventArgs e)
		{
			// Typed text is turned into a format with GetFormat. After the repaint, the caret is
			// put back at the end of the text, with no text selected.
			if (this.CheckTheme() && this.Theme.DayViewDayName.Format != this._cmbDayViewHeaderFormat.GetFormat(this._cmbDayViewHeaderFormat.Text))
			{
				this.Theme.DayViewDayName.Format = this._cmbDayViewHeaderFormat.GetFormat(this._cmbDayViewHeaderFormat.Text);
				this.RefreshControl();
				this._cmbDayViewHeaderFormat.Select(this._cmbDayViewHeaderFormat.Text.Length, 0);
			}
		}


		//WeekView

		private void _chkEndTimeWeek_CheckedChanged(object sender, EventArgs e)
		{
			if (this.CheckTheme())
			{
				this.Theme.ShowEndTimeWeekView = this._chkEndTimeWeek.Checked;
				this.RefreshControl();
			}
		}

		private void _fpWeekDayHeader_ValueChanged(object sender, EventArgs e)
		{
			if (this.CheckTheme())
			{
				// One font is given to both the normal and the selected week day header.
				this.Theme.WeekDayHeader.Font = this.Theme.WeekDayHeaderSelected.Font = this._fpWeekDayHeader.Value;
				this.RefreshControl();
			}
		}

		private void _cmbWeekViewHeaderFormat_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.CheckTheme() && this.Theme.WeekDayHeader.Format != this._cmbWeekViewHeaderFormat.GetSelectedFormat())
			{
				// Week header formats are kept the same on the normal and selected styles; the
				// check reads only the normal style.
				this.Theme.WeekDayHeader.Format = this.Theme.WeekDayHeaderSelected.Format = this._cmbWeekViewHeaderFormat.GetSelectedFormat();
				this.RefreshControl();
			}
		}

		private void _cmbWeekViewHeaderFormat_TextChanged(object sender, EventArgs e)
		{
			if (this.CheckTheme() && this.Theme.WeekDayHeader.Format != this._cmbWeekViewHeaderFormat.GetFormat(this._cmbWeekViewHeaderFormat.Text))
			{
				this.Theme.WeekDayHeader.Format = this.Theme.WeekDayHeaderSelected.Format = this._cmbWeekViewHeaderFormat.GetFormat(this._cmbWeekViewHeaderFormat.Text);
				this.RefreshControl();
				this._cmbWeekViewHeaderFormat.Select(this._cmbWeekViewHeaderFormat.Text.Length, 0);
			}
		}

		// CurrentDate
		private void _tpTodayBorder_ValueChanged(object sender, EventArgs e)
		{
			if (this.CheckTheme())
			{
				this.Theme.Today.Border = this._tpTodayBorder.Value;
				this.RefreshControl();
			}
		}

		private void _cpTodayBorderColor_ValueChanged(object sender, EventArgs e)
		{
			if (this.CheckTheme())
			{
				this.Theme.Today.BorderColor = this._cpTodayBorderColor.Value;
				this.RefreshControl();
				// Unlike the border width handler, a border color change also reloads the pages,
				// with _initTheme set while they refresh.
				this._initTheme = true;
				this.RefreshPages();
				this._initTheme = false;
			}
		}

		private void _chkShowTodayBorder_CheckedChanged(object sender, EventArgs e)
		{
			if (this.CheckTheme())
			{
				this.Theme.ShowTodayBorder = this._chkShowTodayBorder.Checked;
				this.RefreshControl();
			}
		}

		// MonthView
		private void _fpMonthGrid_ValueChanged(object sender, EventArgs e)
		{
			if (this.CheckTheme())
			{
				// Changes only the month grid header font, while _fpGrid below also sets this font
				// along with both month day header styles.
				this.Theme.MonthViewGridHeader.Font = this._fpMonthGrid.Value;
				this.RefreshControl();
			}
		}

		private void _fpGrid_ValueChanged(object sender, EventArgs e)
		{
			// Writes one font into the grid header and both month day header styles. It then
			// reloads the pages with _initTheme set and calls InitCurrentTheme, so other controls
			// showing these styles are brought up to date.
			if (this.CheckTheme() && this.Theme.MonthDayHeader.Font != this._fpGrid.Value)
			{
				this.Theme.MonthViewGridHeader.Font = this.Theme.MonthDayHeader.Font = this.Theme.MonthDayHeaderSelected.Font = this._fpGrid.Value;
				this.RefreshControl();
				this._initTheme = true;
				this.RefreshPages();
				this._initTheme = false;
				this.InitCurrentTheme();
			}
		}

		private void _cmbMonthGridHeaderFormat_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.CheckTheme() && this.Theme.MonthViewGridHeader.Format != this._cmbMonthGridHeaderFormat.GetSelectedFormat())
			{
				this.Theme.MonthViewGridHeader.Format = this._cmbMonthGridHeaderFormat.GetSelectedFormat();
				this.RefreshControl();
			}
		}

		private void _cmbMonthGridHeaderFormat_TextChanged(object sender, EventArgs e)
		{
			if (this.CheckTheme() && this.Theme.MonthViewGridHeader.Format != this._cmbMonthGridHeaderFormat.GetFormat(this._cmbMonthGridHeaderFormat.Text))
			{
				// The typed format goes only to the grid header; month day header formats have
				// their own combo boxes below.
				this.Theme.MonthViewGridHeader.Format = this._cmbMonthGridHeaderFormat.GetFormat(this._cmbMonthGridHeaderFormat.Text);
				this.RefreshControl();
				this._cmbMonthGridHeaderFormat.Select(this._cmbMonthGridHeaderFormat.Text.Length, 0);
			}
		}

		private void _cmbMonthDayHeaderFormat_TextChanged(object sender, EventArgs e)
		{
			if (this.CheckTheme() && this.Theme.MonthDayHeader.Format != this._cmbMonthDayHeaderFormat.GetFormat(this._cmbMonthDayHeaderFormat.Text))
			{
				// Month day header formats are kept the same on the normal and selected styles.
				// The caret is moved to the end after the repaint.
				this.Theme.MonthDayHeader.Format = this.Theme.MonthDayHeaderSelected.Format = this._cmbMonthDayHeaderFormat.GetFormat(this._cmbMonthDayHeaderFormat.Text);
				this.RefreshControl();
				this._cmbMonthDayHeaderFormat.Select(this._cmbMonthDayHeaderFormat.Text.Length, 0);
			}
		}

		private void _cmbMonthDayHeaderFormat_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Same comparison as the text handler, so re-picking the current format does nothing.
			if (this.CheckTheme() && this.Theme.MonthDayHeader.Format != this._cmbMonthDayHeaderFormat.GetSelectedFormat())
			{
				this.Theme.MonthDayHeader.Format = this.Theme.MonthDayHeaderSelected.Format = this._cmbMonthDayHeaderFormat.GetSelectedFormat();
				this.RefreshControl();
			}
		}
		#endregion
	}
}
