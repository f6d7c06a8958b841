/*
 * Builds the schedule theme editor's element tree, shows the settings tab pages that match the
 * selected element, and writes each editor change back into the schedule's theme. Control runs
 * from InitTree, which rebuilds the tree from current schedule settings and restores the previous
 * selection, through _tree_AfterSelect to InitPages, which chooses the tab pages, and then
 * RefreshPages, which loads the matching Style from Theme into the preview and the shared style
 * and background pages. Editor handlers write one value into Theme and then call RefreshControl,
 * which raises a designer change notice and repaints the schedule. The _initPages and _initTheme
 * flags are set around page reloads so that the events raised by that reload are ignored.
 */
using System.Reflection;
using SmartAssembly.Attributes;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System;
using C1.Win.MisaVia.UI;
using C1.Framework;
using C1.Win.MisaVia.Localization;

namespace C1.Win.MisaVia.Design.Forms
{
	internal partial class ScheduleThemeForm : BaseThemeForm
	{
		/// <summary>
		/// Which nodes appear depends on schedule settings at call time (title, browse buttons,
		/// navigation panels, week view style, palette type, week tabs). Each node's Name is the
		/// key that InitPages and RefreshPages switch on, while its Text is the localized label.
		/// </summary>
		protected override void InitTree()
		{
			// Clearing first lets repeated calls rebuild the tree without duplicating nodes.
			_tree.Nodes.Clear();
			TreeNode node = new TreeNode("Common");
			// The fixed Name is what _tree.Nodes["Common"] and the page switches look up; the
			// localized Text can differ by culture.
			node.Name = "Common";
			node.Text = DesignStrings.VisualStyle.Common;
			_tree.Nodes.Add(node);

			if (_schedule.ShowTitle)
			{
				TreeNode node1 = new TreeNode(DesignStrings.VisualStyle.Title);
				node1.Name = "Title";
				node.Nodes.Add(node1);
				// The Nav node is nested under Title, so it appears only when both the title and
				// the browse buttons are shown.
				if (Theme.ShowBrowseButtons)
				{
					TreeNode node11 = new TreeNode(DesignStrings.VisualStyle.NavigationButtons);
					node11.Name = "Nav";
					node1.Nodes.Add(node11);
				}
			}
			//appointment
			node.Nodes.Add("Appointment", Strings.AppointmentFormStrings.Appointment);
			//palette
			node.Nodes.Add("Palette", DesignStrings.VisualStyle.Palette);
			// nav panel
			if (_schedule.Theme.ShowNavigationPanels)
				node.Nodes.Add("NavPanel", DesignStrings.VisualStyle.NavPanel);
			//current date
			node.Nodes.Add("CurrentDate", DesignStrings.VisualStyle.CurrentDate);
			//day view
			TreeNode node2 = new TreeNode(DesignStrings.VisualStyle.DayView);
			node2.Name = "DayView";
			node.Nodes.Add(node2);
			
			//time ruler
			node2.Nodes.Add("TimeRuler", DesignStrings.VisualStyle.TimeRuler);
			// The indexer finds the TimeRuler node just added above by its key, so this line must
			// follow that Add.
			node2.Nodes["TimeRuler"].Nodes.Add("CurrentTime", DesignStrings.VisualStyle.CurrentTime);
			//all-day
			node2.Nodes.Add("AllDay", DesignStrings.VisualStyle.AllDay);
			//day view day name
			node2.Nodes.Add("DayViewDayHeader", DesignStrings.VisualStyle.DayHeader);
			//week view
			if (_schedule.WeekViewStyle == C1.Win.MisaVia.WeekViewStyleEnum.SeparateWeeks)
			{
				node.Nodes.Add("WeekView", Strings.MiscStrings.WeekView);
				TreeNode node3 = new TreeNode(DesignStrings.VisualStyle.DayHeader);
				node3.Name = "WeekViewDayHeader";
				// Reaching the node through node.Nodes["WeekView"] depends on the WeekView node
				// having been added just before.
				node.Nodes["WeekView"].Nodes.Add(node3);
				//selected day
				if (_schedule.Theme.Palette.PaletteType == PaletteType.Custom)
					node3.Nodes.Add("WeekViewDayHeaderSelected", DesignStrings.VisualStyle.SelectedDayHeader);
			}
			//month view
			node.Nodes.Add("MonthView", Strings.MiscStrings.MonthView);
			//grid header
			node.Nodes["MonthView"].Nodes.Add("MonthViewGridHeader", DesignStrings.VisualStyle.GridHeader);
			//year week
			if (_schedule.Theme.ShowWeekTabs)
				node.Nodes["MonthView"].Nodes.Add("WeekTab", DesignStrings.VisualStyle.WeekTab);
			//day header
			TreeNode node4 = new TreeNode(DesignStrings.VisualStyle.DayHeader);
			node4.Name = "MonthViewDayHeader";
			node.Nodes["MonthView"].Nodes.Add(node4);
			//selected day
			if (_schedule.Theme.Palette.PaletteType == PaletteType.Custom)
				node4.Nodes.Add("MonthViewDayHeaderSelected", DesignStrings.VisualStyle.SelectedDayHeader);

			//timeline view
			TreeNode node5 = new TreeNode(DesignStrings.VisualStyle.TimeLineView);
			node5.Name = "TimeLineView";
			node.Nodes.Add(node5);

			// These keys repeat the TimeRuler and CurrentTime keys under DayView; the page methods
			// tell them apart by Parent.Name.
			node5.Nodes.Add("TimeRuler", DesignStrings.VisualStyle.TimeRuler);
			node5.Nodes.Add("CurrentTime", DesignStrings.VisualStyle.CurrentTime);


			// Restores the node selected before the rebuild. Find searches all levels and returns
			// matches in tree order, so where a key occurs twice, nodes[0] is the first one met.
			if (!_selectedNode.Equals("Common"))
			{
				TreeNode[] nodes = _tree.Nodes.Find(_selectedNode, true);
				if(nodes != null && nodes.Length > 0)
				{
					// With _initPages set, the AfterSelect raised by the assignment below skips
					// InitPages, so the tab pages already shown stay and only their values are
					// reloaded by RefreshPages.
					_initPages = true;
					_tree.SelectedNode = nodes[0];
					RefreshPages();
					_initPages = false;
				}
				else
				{
					// The saved node is missing from the rebuilt tree, for example "Title" after
					// the title was hidden, so selection and the edited style return to Common.
					_tree.SelectedNode = _tree.Nodes["Common"];
					if (_theme != null)
						_style = _theme["Common"];
					_selectedNode = "Common";
				}
			}
			else
			{
				_tree.SelectedNode = _tree.Nodes["Common"];
				if (_theme != null)
					_style = _theme["Common"];
				_selectedNode = "Common";
			}
		}

		/// <summary>
		/// Records the selected node's Name so InitTree can reselect it after a rebuild. The
		/// _initPages check makes the handler do nothing while a selection is being set
		/// programmatically, and setting it here blocks nested runs during InitPages.
		/// </summary>
		protected override void _tree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if(!_initPages)
			{
				_initPages = true;
				_selectedNode = _tree.SelectedNode.Name;
				InitPages();
				_initPages = false;
			}
		}

		/// <summary>
		/// Rebuilds the tab page set from scratch for the selected node's Name, then loads values
		/// through RefreshPages. Pages such as _pStyle and _pBackground are shared by many nodes
		/// and are refilled with the current node's style each time. A name not listed leaves no
		/// tab pages.
		/// </summary>
		protected override void InitPages()
		{
			if(_tree.SelectedNode == null)
				return;
			// Suspending layout keeps the clear-and-add sequence from re-laying out the tab
			// control after every single change; ResumeLayout at the end applies it once.
			_settings.SuspendLayout();
			_settings.TabPages.Clear();
			// The preview starts visible; RefreshPages hides it again for Appointment and Palette.
			_panelPreview.Visible = true;
			switch(_tree.SelectedNode.Name)
			{
				case "Common":
					_settings.TabPages.Add(_pCommon);
					break;

				case "Title":
					_settings.TabPages.Add(_pTitle);
					_settings.TabPages.Add(_pBackground);
					break;

				case "Nav":
					_settings.TabPages.Add(_pButtons);
					_settings.TabPages.Add(_pBackground);
					break;

				case "Appointment":
					_settings.TabPages.Add(_pAppointment);
					break;

				case "Palette":
					_settings.TabPages.Add(_pPalette);
					_settings.TabPages.Add(_pColors2007);
					break;

				case "NavPanel":
					_settings.TabPages.Add(_pStyle);
					_settings.TabPages.Add(_pBackground);
					break;

				case "CurrentDate":
					_settings.TabPages.Add(_pCurrentDate);
					_settings.TabPages.Add(_pBackground);
					break;

				case "DayViewDayHeader":
					_settings.TabPages.Add(_pStyle);
					_settings.TabPages.Add(_pBackground);
					break;

				case "DayView":
					_settings.TabPages.Add(_pDayView);
					break;
				
				case "TimeLineView":
					_settings.TabPages.Add(_pTimeLine);
					_settings.TabPages.Add(_pStyle);
					_settings.TabPages.Add(_pBackground);
					break;
				
				case "AllDay":
					_settings.TabPages.Add(_pAllDay);
					break;

				case "TimeRuler":
					// The if guards only the next Add, so a TimeRuler under TimeLineView gets just
					// the style and background pages, while the DayView ruler also gets
					// _pTimeRuler.
					if (_tree.SelectedNode.Parent.Name != "TimeLineView")
					_settings.TabPages.Add(_pTimeRuler);
					_settings.TabPages.Add(_pStyle);
					_settings.TabPages.Add(_pBackground);
					break;

				case "CurrentTime":
					_settings.TabPages.Add(_pStyle);
					_settings.TabPages.Add(_pBackground);
					break;

				case "WeekView":
					_settings.TabPages.Add(_pWeekView);
					break;

				case "WeekViewDayHeader":
					_settings.TabPages.Add(_pStyle);
					_settings.TabPages.Add(_pBackground);
					break;

				case "WeekViewDayHeaderSelected":
					_settings.TabPages.Add(_pStyle);
					_settings.TabPages.Add(_pBackground);
					break;

				case "WeekTab":
					_settings.TabPages.Add(_pStyle);
					_settings.TabPages.Add(_pBackground); 
					break;

				case "MonthView":
					_settings.TabPages.Add(_pMonthView);
					break;

				case "MonthViewGridHeader":
					_settings.TabPages.Add(_pMonthGrid);
					_settings.TabPages.Add(_pStyle);
					_settings.TabPages.Add(_pBackground);
					break;

				case "MonthViewDayHeader":
					_settings.TabPages.Add(_pStyle);
					_settings.TabPages.Add(_pBackground);
					break;

				case "MonthViewDayHeaderSelected":
					_settings.TabPages.Add(_pStyle);
					_settings.TabPages.Add(_pBackground);
					break;

			}
			RefreshPages();
			_settings.ResumeLayout();
		}

		/// <summary>
		/// Chooses the Style from Theme that belongs to the selected node, shows it in the preview
		/// and loads it into the style and background pages. The flags passed on enable a color
		/// picker only where Theme.Palette leaves that color as Color.Empty. For example, a palette
		/// with DayHeaderBackground set and DayHeaderBackground2 empty gives a disabled back color
		/// picker, an enabled second color picker and a visible _lBackground label.
		/// </summary>
		protected void RefreshPages()
		{
			if(_tree.SelectedNode == null)
				return;
			_settings.SuspendLayout();
			_panelPreview.Visible = true;
			switch(_tree.SelectedNode.Name)
			{
				case "Common":
					InitCommonPage();
					_stylePreview.Value = Theme.Common;
					break;

				case "Title":
					_stylePreview.Value = Theme.Header;
					InitBackgroundPage(Theme.Header, true, true);
					break;

				case "Nav":
					_stylePreview.Value = Theme.Button;
					// The extra false turns off the background image picker for navigation buttons
					// only.
					InitBackgroundPage(Theme.Button, true, true, false);
					break;

				case "Appointment":
					_panelPreview.Visible = false;
					break;

				case "Palette":
					_panelPreview.Visible = false;
					Init2007PalettePage();
					break;

				case "NavPanel":
					_stylePreview.Value = Theme.NavigationPane;
					// Passing false disables the border, back color and second color pickers for
					// the navigation pane regardless of palette.
					InitStylePage(Theme.NavigationPane, C1.Win.MisaVia.Localization.DesignStrings.VisualStyle.NavPanel, false);
					InitBackgroundPage(Theme.NavigationPane, false, false);
					break;

				case "CurrentDate":
					_stylePreview.Value = Theme.Today;
					InitBackgroundPage(Theme.Today, true, true);
					break;

				case "DayViewDayHeader":
					_stylePreview.Value = Theme.DayViewDayName;
					InitStylePage(Theme.DayViewDayName, C1.Win.MisaVia.Localization.DesignStrings.VisualStyle.DayHeader, Theme.Palette.DayHeaderBorder == Color.Empty);
					InitBackgroundPage(Theme.DayViewDayName, Theme.Palette.DayHeaderBackground == Color.Empty, Theme.Palette.DayHeaderBackground2 == Color.Empty);
					break;

				case "DayView":
					InitDayViewPage();
					_stylePreview.Value = Theme.DayViewDayName;
					break;
				case "TimeLineView":
					InitStylePage(Theme.TimeLine, C1.Win.MisaVia.Localization.DesignStrings.VisualStyle.Appearance, true);
					InitBackgroundPage(Theme.TimeLine, true, true);
					_stylePreview.Value = Theme.TimeLine;
					break;

				case "AllDay":
					InitAllDayPage();
					_stylePreview.Value = Theme.DayViewHeader;
					break;

				case "TimeRuler":
					// The same key maps to two styles: TimeLineRuler under TimeLineView, otherwise
					// TimeRuler. The chosen style is then read back from the preview, so the style
					// and background pages edit the same one.
					_stylePreview.Value = _tree.SelectedNode.Parent.Name == "TimeLineView" ? Theme.TimeLineRuler : Theme.TimeRuler;
					InitStylePage(_stylePreview.Value, C1.Win.MisaVia.Localization.DesignStrings.VisualStyle.Appearance, true);
					InitBackgroundPage(_stylePreview.Value, true, true);
					break;

				case "CurrentTime":
					// Under DayView the parent of CurrentTime is the TimeRuler node, not
					// TimeLineView, so that copy gets Theme.CurrentTime.
					_stylePreview.Value = _tree.SelectedNode.Parent.Name == "TimeLineView" ? Theme.CurrentTimeVertical : Theme.CurrentTime;
					InitStylePage(_stylePreview.Value, C1.Win.MisaVia.Localization.DesignStrings.VisualStyle.CurrentTime, true);
					InitBackgroundPage(_stylePreview.Value, true, true);
					break;

				// WeekView and MonthView only set the preview; their own pages receive no
				// initialization here.
				case "WeekView":
					_stylePreview.Value = Theme.WeekDayHeader;
					break;

				case "WeekViewDayHeader":
					_stylePreview.Value = Theme.WeekDayHeader;
					InitStylePage(Theme.WeekDayHeader, C1.Win.MisaVia.Localization.DesignStrings.VisualStyle.WeekDayHeader, Theme.Palette.DayHeaderBorder == Color.Empty);
					InitBackgroundPage(Theme.WeekDayHeader, Theme.Palette.DayHeaderBackground == Color.Empty, Theme.Palette.DayHeaderBackground2 == Color.Empty);
					break;

				case "WeekViewDayHeaderSelected":
					_stylePreview.Value = Theme.WeekDayHeaderSelected;
					InitStylePage(Theme.WeekDayHeaderSelected, C1.Win.MisaVia.Localization.DesignStrings.VisualStyle.SelectedWeekDayHeader, Theme.Palette.DayHeaderBorder == Color.Empty);
					InitBackgroundPage(Theme.WeekDayHeaderSelected, Theme.Palette.DayHeaderBackground == Color.Empty, Theme.Palette.DayHeaderBackground2 == Color.Empty);
					break;

				case "MonthView":
					_stylePreview.Value = Theme.MonthDayHeader;
					break;

				case "WeekTab":
					_stylePreview.Value = Theme.WeekTab;
					InitStylePage(Theme.WeekTab, C1.Win.MisaVia.Localization.DesignStrings.VisualStyle.WeekTab, false);
					InitBackgroundPage(Theme.WeekTab, false, false);
					break;

				case "MonthViewGridHeader":
					_stylePreview.Value = Theme.MonthViewGridHeader;
					InitStylePage(Theme.MonthViewGridHeader, C1.Win.MisaVia.Localization.DesignStrings.VisualStyle.Appearance, true);
					InitBackgroundPage(Theme.MonthViewGridHeader, true, true);
					break;

				case "MonthViewDayHeader":
					_stylePreview.Value = Theme.MonthDayHeader;
					InitStylePage(Theme.MonthDayHeader, C1.Win.MisaVia.Localization.DesignStrings.VisualStyle.MonthDayHeader, Theme.Palette.DayHeaderBorder == Color.Empty);
					InitBackgroundPage(Theme.MonthDayHeader, Theme.Palette.DayHeaderBackground == Color.Empty, Theme.Palette.DayHeaderBackground2 == Color.Empty);
					break;

				case "MonthViewDayHeaderSelected":
					_stylePreview.Value = Theme.MonthDayHeaderSelected;
					InitStylePage(Theme.MonthDayHeaderSelected, C1.Win.MisaVia.Localization.DesignStrings.VisualStyle.SelectedMonthDayHeader, Theme.Palette.DayHeaderBorder == Color.Empty);
					InitBackgroundPage(Theme.MonthDayHeaderSelected, Theme.Palette.DayHeaderBackground == Color.Empty, Theme.Palette.DayHeaderBackground2 == Color.Empty);
					break;

			}
			_settings.ResumeLayout();
		}

		/// <summary>
		/// Writes the background page into the style named by _sBackGround. For week and month day
		/// headers the selected variant follows along only while both its colors still equal the
		/// normal style's. The comparison must run before the copy into s, because afterwards the
		/// two no longer match. Example: both headers white, user picks blue, so both become blue;
		/// if the selected header was yellow, it stays yellow.
		/// </summary>
		protected override void ApplyBackground()
		{
			if(CheckTheme())
			{
				Style s = Theme[_sBackGround.Name];
				if (_tree.SelectedNode != null)
				{
					switch (_tree.SelectedNode.Name)
					{
						case "WeekViewDayHeader":
							if (Theme.WeekDayHeaderSelected.BackColor == Theme.WeekDayHeader.BackColor && Theme.WeekDayHeaderSelected.BackColor2 == Theme.WeekDayHeader.BackColor2)
							{
								CopyStyleBackground(_sBackGround, Theme.WeekDayHeaderSelected);
							}
							break;
						case "MonthViewDayHeader":
							if (Theme.MonthDayHeaderSelected.BackColor == Theme.MonthDayHeader.BackColor && Theme.MonthDayHeaderSelected.BackColor2 == Theme.MonthDayHeader.BackColor2)
							{
								CopyStyleBackground(_sBackGround, Theme.MonthDayHeaderSelected);
							}
							break;
					}
				}
				CopyStyleBackground(_sBackGround,s);
				RefreshControl();
			}
		}

		/// <summary>
		/// After the base class applies the style page, week and month day header appearance is
		/// copied to the selected variant every time, unlike the conditional background copy in
		/// ApplyBackground.
		/// </summary>
		protected override void ApplyStyle()
		{
			base.ApplyStyle ();
			if (_tree.SelectedNode != null)
			{
				switch (_tree.SelectedNode.Name)
				{
					case "WeekViewDayHeader":
						CopyStyleAppearance(_style, Theme.WeekDayHeaderSelected);
						break;
					case "MonthViewDayHeader":
						CopyStyleAppearance(_style, Theme.MonthDayHeaderSelected);
						break;
				}
			}
			RefreshControl();
			// The view button handlers check _initTheme, so events raised while RefreshPages
			// refills the pages change no view type.
			_initTheme = true;
			RefreshPages();
			_initTheme = false;
		}

		/// <summary>
		/// Shorthand that leaves the background image picker enabled.
		/// </summary>
		private void InitBackgroundPage(Style s, bool backEnabled, bool back2Enabled)
		{
			InitBackgroundPage(s, backEnabled, back2Enabled, true);
		}

		/// <summary>
		/// Each disabled color picker shows its label, and _lBackground shows when either color
		/// picker is disabled; the image picker has no label of its own.
		/// </summary>
		private void InitBackgroundPage(Style s, bool backEnabled, bool back2Enabled, bool backImageEnabled)
		{
			InitBackgroundPage(s);
			_cpBackColor.Enabled = backEnabled;
			_labBackColor.Visible = !backEnabled;
			_cpColor2.Enabled = back2Enabled;
			_labColor2.Visible = !back2Enabled;
			_ip.Enabled = backImageEnabled;
			_lBackground.Visible = !backEnabled || !back2Enabled;

		}

		/// <summary>
		/// The border color picker and its labels are exclusive: when the picker is disabled,
		/// _lStyle and _labBorderColor are shown.
		/// </summary>
		private void InitStylePage(Style s, string text, bool borderColorEnabled)
		{
			InitStylePage(s, text);
			_cpBorderColor.Enabled = borderColorEnabled;
			_lStyle.Visible = _labBorderColor.Visible = !borderColorEnabled;
		}

		/// <summary>
		/// Casts the base class's _theme. A null _theme gives null, and a theme of another type
		/// throws InvalidCastException.
		/// </summary>
		private ScheduleTheme Theme
		{
			get{ return (ScheduleTheme)_theme;}
		}

		/// <summary>
		/// Notifies the designer's change service that the schedule theme changed, passing the
		/// XmlDefinition property descriptor with null old and new values, then rebuilds the
		/// palette and repaints. It does nothing without a schedule, and it skips the notice when
		/// no _floatieService exists.
		/// </summary>
		private void RefreshControl()
		{
			if(_schedule != null)
			{
				if (_floatieService != null)
				{
					PropertyDescriptor desc = TypeDescriptor.GetProperties(_schedule.Theme)["XmlDefinition"];
					_floatieService.ComponentChangeService.OnComponentChanged(_schedule.Theme, 
						desc, null, null);
				}
				_schedule.Theme.UpdatePalette();
				_schedule.Refresh();
			}
		}

		private void _btnDayView_Click(object sender, System.EventArgs e)
		{
			// If the change service refuses the change, the view type stays as it is. After that,
			// the view changes only while the form is visible and pages are not being reloaded;
			// the four view button handlers below follow the same pattern.
			if (_floatieService != null && !_floatieService.OnComponentChanging(_component)) return;
			if(Visible && !_initTheme)
				SetValue("ViewType", ScheduleViewEnum.DayView);
		}

		private void _btnWorkWeek_Click(object sender, System.EventArgs e)
		{
            if (_floatieService != null && !_floatieService.OnComponentChanging(_component)) return;
			if(Visible && !_initTheme)
				SetValue("ViewType", ScheduleViewEnum.WorkWeekView);
		}

		private void _btnWeekView_Click(object sender, System.EventArgs e)
		{
            if (_floatieService != null && !_floatieService.OnComponentChanging(_component)) return;
			if(Visible && !_initTheme)
				SetValue("ViewType", ScheduleViewEnum.WeekView);

		}

		private void _btnMonthView_Click(object sender, System.EventArgs e)
		{
            if (_floatieService != null && !_floatieService.OnComponentChanging(_component)) return;
			if(Visible && !_initTheme)
				SetValue("ViewType", ScheduleViewEnum.MonthView);
		}

		private void _btnTimeLineView_Click(object sender, System.EventArgs e)
		{
            if (_floatieService != null && !_floatieService.OnComponentChanging(_component)) return;
			if(Visible && !_initTheme)
				SetValue("ViewType", ScheduleViewEnum.TimeLineView);
		}

		/// <summary>
		/// From here on, most handlers write one editor value into Theme and repaint, and only when
		/// CheckTheme returns true.
		/// </summary>
		private void _cpAppointmentText_ValueChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme())
			{
				Theme.Appointment.ForeColor = _cpAppointmentText.Value;
				RefreshControl();
			}
		}

		private void _cpAppointmentBackColor_ValueChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme())
			{
				// The back color picker writes into the Hot sub-style of Appointment, not into
				// Appointment itself.
				Theme.Appointment.Hot.BackColor = _cpAppointmentBackColor.Value;
				RefreshControl();
			}
		}

		private void _chkShadow_CheckedChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme())
			{
				Theme.Appointment.Shadow = _chkShadow.Checked;
				RefreshControl();
			}
		}

		private void _numAppCorner_ValueChanged(object sender, System.EventArgs e)
		{
			if (CheckTheme())
			{
				// The NumericUpDown value is a decimal; the cast truncates toward zero, so 4.7
				// becomes 4.
				Theme.AppointmentCornerRadius = (int)_numAppCorner.Value;
				RefreshControl();
			}
		}

		private void _fpRuler_ValueChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme())
			{
				Theme.TimeRuler.Font = _fpRuler.Value;
				RefreshControl();
			}
		}

		private void _fpRulerMinutes_ValueChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme())
			{
				Theme.TimeRulerMinutesFont = _fpRulerMinutes.Value;
				RefreshControl();
			}
		}

		private void _cmbTimeFormat_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Comparing first skips the write and the repaint when the chosen format already
			// matches the theme.
			if(CheckTheme() && Theme.TimeRuler.Format != _cmbTimeFormat.GetSelectedFormat())
			{
				Theme.TimeRuler.Format = _cmbTimeFormat.GetSelectedFormat();
				RefreshControl();
			}
		}

		private void _cmbTimeFormat2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme() && Theme.TimeRulerFormat2 != _cmbTimeFormat2.GetSelectedFormat())
			{
				Theme.TimeRulerFormat2 = _cmbTimeFormat2.GetSelectedFormat();
				RefreshControl();
			}
		}

		private void _chkShowMinute_CheckedChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme())
			{
				Theme.ShowMinuteLine = _chkShowMinute.Checked;
				RefreshControl();
			}
		}

		/// <summary>
		/// Replaces DayViewHeaderSelected with a clone of DayViewHeader that keeps the selected
		/// header's own background, gradient mode and gamma correction. Border edits to
		/// DayViewHeader therefore reach the selected header, while its fill stays. Only the border
		/// handlers call this, so back color edits are not copied.
		/// </summary>
		private void UpdateDayViewHeader()
		{
			Style s = Theme.DayViewHeader.Clone();
			s.BackColor = Theme.DayViewHeaderSelected.BackColor;
			s.BackColor2 = Theme.DayViewHeaderSelected.BackColor2;
			s.GradientMode = Theme.DayViewHeaderSelected.GradientMode;
			s.GammaCorrection = Theme.DayViewHeaderSelected.GammaCorrection;
			Theme.DayViewHeaderSelected = s;
		}

		private void _tpDayViewBorder_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme())
			{
				// The chained assignment gives free and work hours one shared border.
				_schedule.Theme.FreeHour.Border = _schedule.Theme.WorkHour.Border = _tpDayViewBorder.Value;
				RefreshControl();
			}
		}

		private void InitDayViewPage()
		{
			// The free hour border color is editable for every palette except Office2007 and
			// Office2010; when it is locked, the two labels are shown.
			_cpFreeBorderColor.Enabled = Theme.Palette.PaletteType != PaletteType.Office2007 && Theme.Palette.PaletteType != PaletteType.Office2010;
			_lDayView.Visible = _labFreeBorderColor.Visible = !_cpFreeBorderColor.Enabled;
		}

		private void _cpFreeBorderColor_ValueChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme())
			{
				_schedule.Theme.FreeHour.BorderColor = _schedule.Theme.WorkHour.BorderColor = _cpFreeBorderColor.Value;
				RefreshControl();
			}
		}

		private void _tpDayHeaderBorder_ValueChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme())
			{
				Theme.DayViewHeader.Border = _tpDayHeaderBorder.Value;
				UpdateDayViewHeader();
				RefreshControl();
			}
		}

		private void InitAllDayPage()
		{
			// Both back color pickers are locked for Office2007 and Office2010 palettes, and the
			// border picker is locked whenever the palette supplies DayHeaderBorder. _lAllDay
			// shows if any one of the three is locked.
			_cpDayHeaderBackColor.Enabled = Theme.Palette.PaletteType != PaletteType.Office2007 && Theme.Palette.PaletteType != PaletteType.Office2010;
			_labDayHeaderBackColor.Visible = !_cpDayHeaderBackColor.Enabled;
			_cpDayHeaderSelectedBackColor.Enabled = Theme.Palette.PaletteType != PaletteType.Office2007 && Theme.Palette.PaletteType != PaletteType.Office2010;
			_labDayHeaderSelectedBackColor.Visible = !_cpDayHeaderSelectedBackColor.Enabled;
			_cpDayHeaderBorder.Enabled = Theme.Palette.DayHeaderBorder == Color.Empty;
			_labDayHeaderBorder.Visible = !_cpDayHeaderBorder.Enabled;
			_lAllDay.Visible = !_cpDayHeaderBackColor.Enabled || !_cpDayHeaderSelectedBackColor.Enabled || !_cpDayHeaderBorder.Enabled;
		}

		private void _cpDayHeaderBorder_ValueChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme())
			{
				Theme.DayViewHeader.BorderColor = _cpDayHeaderBorder.Value;
				UpdateDayViewHeader();
				RefreshControl();
			}
		}

		private void _cpDayHeaderBackColor_ValueChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme())
			{
				Theme.DayViewHeader.BackColor = _cpDayHeaderBackColor.Value;
				RefreshControl();
			}
		}

		private void _cpDayHeaderSelectedBackColor_ValueChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme())
			{
				Theme.DayViewHeaderSelected.BackColor = _cpDayHeaderSelectedBackColor.Value;
				RefreshControl();
			}
		}

		private void _fpDayHeader_ValueChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme())
			{
				Theme.DayViewDayName.Font = _fpDayHeader.Value;
				RefreshControl();
			}
		}

		private void _cmbDayViewHeaderFormat_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme() && Theme.DayViewDayName.Format != _cmbDayViewHeaderFormat.GetSelectedFormat())
			{
				Theme.DayViewDayName.Format = _cmbDayViewHeaderFormat.GetSelectedFormat();
				RefreshControl();
			}
		}

		private void _cmbDayViewHeaderFormat_TextChanged(object sender, System.EventArgs e)
		{
			// Converts typed text into a format as the user types. After the write,
			// Select(Text.Length, 0) places the caret after the last character with nothing
			// selected.
			if(CheckTheme() && Theme.DayViewDayName.Format != _cmbDayViewHeaderFormat.GetFormat(_cmbDayViewHeaderFormat.Text))
			{
				Theme.DayViewDayName.Format = _cmbDayViewHeaderFormat.GetFormat(_cmbDayViewHeaderFormat.Text);
				RefreshControl();
				_cmbDayViewHeaderFormat.Select(_cmbDayViewHeaderFormat.Text.Length, 0);
			}
		}

		private void _chkEndTimeWeek_CheckedChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme())
			{
				Theme.ShowEndTimeWeekView = _chkEndTimeWeek.Checked;
				RefreshControl();
			}
		}

		private void _fpWeekDayHeader_ValueChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme())
			{
				// Normal and selected week day headers always get the same font from this editor.
				Theme.WeekDayHeader.Font = Theme.WeekDayHeaderSelected.Font = _fpWeekDayHeader.Value;
				RefreshControl();
			}
		}

		private void _cmbWeekViewHeaderFormat_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme() && Theme.WeekDayHeader.Format != _cmbWeekViewHeaderFormat.GetSelectedFormat())
			{
				// Both week day header styles receive the format together, but only the normal one
				// is compared, so a difference in the selected style alone triggers no write.
				Theme.WeekDayHeader.Format = Theme.WeekDayHeaderSelected.Format = _cmbWeekViewHeaderFormat.GetSelectedFormat();
				RefreshControl();
			}
		}

		private void _cmbWeekViewHeaderFormat_TextChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme() && Theme.WeekDayHeader.Format != _cmbWeekViewHeaderFormat.GetFormat(_cmbWeekViewHeaderFormat.Text))
			{
				Theme.WeekDayHeader.Format = Theme.WeekDayHeaderSelected.Format = _cmbWeekViewHeaderFormat.GetFormat(_cmbWeekViewHeaderFormat.Text);
				RefreshControl();
				_cmbWeekViewHeaderFormat.Select(_cmbWeekViewHeaderFormat.Text.Length, 0);
			}
		}

		private void _tpTodayBorder_ValueChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme())
			{
				Theme.Today.Border = _tpTodayBorder.Value;
				RefreshControl();
			}
		}

		private void _cpTodayBorderColor_ValueChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme())
			{
				Theme.Today.BorderColor = _cpTodayBorderColor.Value;
				RefreshControl();
				// Reloads the pages after the today border color change, under _initTheme so the
				// reload's events change no view type.
				_initTheme = true;
				RefreshPages();
				_initTheme = false;
			}
		}
		
		private void _chkShowTodayBorder_CheckedChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme())
			{
				Theme.ShowTodayBorder = _chkShowTodayBorder.Checked;
				RefreshControl();
			}
		}

		private void _fpMonthGrid_ValueChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme())
			{
				Theme.MonthViewGridHeader.Font = _fpMonthGrid.Value;
				RefreshControl();
			}
		}

		private void _fpGrid_ValueChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme() && Theme.MonthDayHeader.Font != _fpGrid.Value)
			{
				// One font is set on the grid header and both month day header styles, so this
				// editor also overrides any font set through _fpMonthGrid. The pages are then
				// reloaded, and InitCurrentTheme runs after _initTheme is cleared.
				Theme.MonthViewGridHeader.Font = Theme.MonthDayHeader.Font = Theme.MonthDayHeaderSelected.Font = _fpGrid.Value;
				RefreshControl();
				_initTheme = true;
				RefreshPages();
				_initTheme = false;
				InitCurrentTheme();
			}
		}

		private void _cmbMonthGridHeaderFormat_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme() && Theme.MonthViewGridHeader.Format != _cmbMonthGridHeaderFormat.GetSelectedFormat())
			{
				Theme.MonthViewGridHeader.Format = _cmbMonthGridHeaderFormat.GetSelectedFormat();
				RefreshControl();
			}
		}

		private void _cmbMonthGridHeaderFormat_TextChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme() && Theme.MonthViewGridHeader.Format != _cmbMonthGridHeaderFormat.GetFormat(_cmbMonthGridHeaderFormat.Text))
			{
				// Writes only the grid header format; day headers keep their own format.
				Theme.MonthViewGridHeader.Format = _cmbMonthGridHeaderFormat.GetFormat(_cmbMonthGridHeaderFormat.Text);
				RefreshControl();
				_cmbMonthGridHeaderFormat.Select(_cmbMonthGridHeaderFormat.Text.Length, 0);
			}
		}

		private void _cmbMonthDayHeaderFormat_TextChanged(object sender, System.EventArgs e)
		{
			if(CheckTheme() && Theme.MonthDayHeader.Format != _cmbMonthDayHeaderFormat.GetFormat(_cmbMonthDayHeaderFormat.Text))
			{
				// Normal and selected month day headers get the same typed format, and the caret
				// then goes to the end of the text.
				Theme.MonthDayHeader.Format = Theme.MonthDayHeaderSelected.Format = _cmbMonthDayHeaderFormat.GetFormat(_cmbMonthDayHeaderFormat.Text);
				RefreshControl();
				_cmbMonthDayHeaderFormat.Select(_cmbMonthDayHeaderFormat.Text.Length, 0);
			}
		}

	}
}
