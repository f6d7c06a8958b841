/*
 * Edits the visual theme of a MisaVia schedule at design time, as a subclass of BaseThemeForm. The
 * constructor that takes a schedule binds the form to that control's current theme, checks the
 * toolbar item for its view and fills the format pickers with choices formatted for the calendar
 * culture. The overrides keep three things in step: the schedule's Theme property, the form's
 * _theme field and the shared ScheduleTheme.Themes collection; only themes whose VisualStyle is
 * Custom are saved, removed or counted as custom. InitCurrentTheme copies the chosen theme's
 * values into the editor controls while _initTheme is set. Theme swaps report the VisualStyle
 * property to the designer's change service when _floatieService is present.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.MisaVia;
using C1.Win.MisaVia.UI;

namespace C1.Win.MisaVia.Design.Forms
{
	internal partial class ScheduleThemeForm : BaseThemeForm
	{
		#region fields
		/// <summary>
		/// The schedule whose theme is edited. Only the second constructor sets it, and the
		/// overrides below dereference it, so they need a form built with a schedule.
		/// </summary>
		private MisaVia _schedule;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabPage _pTitle;
		private System.Windows.Forms.Label label28;
		private C1.Util.Design.ColorPicker _cpTitle;
		private System.Windows.Forms.Label label22;
		private C1.Util.Design.FontPicker _fpInfo;
		private System.Windows.Forms.Label label20;
		private C1.Util.Design.FontPicker _fpTitle;
		private System.Windows.Forms.TextBox _txtTitle;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ToolStrip toolStrip2;
		private System.Windows.Forms.ToolStripMenuItem _btnDayView;
		private System.Windows.Forms.ToolStripMenuItem _btnWorkWeek;
		private System.Windows.Forms.ToolStripMenuItem _btnWeekView;
		private System.Windows.Forms.ToolStripMenuItem _btnMonthView;
		private C1.Util.Design.ImagePicker _ipRight;
		private System.Windows.Forms.Label label30;
		private C1.Util.Design.ColorPicker _cpInfo;
		private System.Windows.Forms.Label label58;
		private System.Windows.Forms.Label label54;
		private TextAlignPicker _taInfo;
		private System.Windows.Forms.TabPage _pAppointment;
		private System.Windows.Forms.CheckBox _chkShadow;
		private System.Windows.Forms.Label label17;
		private C1.Util.Design.ColorPicker _cpAppointmentBackColor;
		private System.Windows.Forms.Label label50;
		private C1.Util.Design.ColorPicker _cpAppointmentText;
		private System.Windows.Forms.TabPage _pMonthGrid;
		private FormatStringPicker _cmbMonthGridHeaderFormat;
		private System.Windows.Forms.Label label52;
		private System.Windows.Forms.Label label7;
		private C1.Util.Design.FontPicker _fpMonthGrid;
		private FormatStringPicker _cmbInfoFormat;
		private System.Windows.Forms.Label label69;
		private System.Windows.Forms.TabPage _pCommon;
		private System.Windows.Forms.TabPage _pPalette;
		private System.Windows.Forms.TabPage _pCurrentDate;
		private System.Windows.Forms.TabPage _pTimeRuler;
		private System.Windows.Forms.TabPage _pDayView;
		private System.Windows.Forms.TabPage _pAllDay;
		private System.Windows.Forms.TabPage _pWeekView;
		private System.Windows.Forms.TabPage _pMonthView;
		private System.Windows.Forms.Label label14;
		private C1.Util.Design.FontPicker _fpBase;
		private System.Windows.Forms.ComboBox _cmbPalette;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label56;
		private System.Windows.Forms.Label label57;
		private ThicknessPicker _tpTodayBorder;
		private C1.Util.Design.ColorPicker _cpTodayBorderColor;
		private System.Windows.Forms.Label label38;
		private ThicknessPicker _tpDayViewBorder;
		private System.Windows.Forms.Label label10;
		private C1.Util.Design.FontPicker _fpDayHeader;
		private FormatStringPicker _cmbDayViewHeaderFormat;
		private System.Windows.Forms.Label label9;
		private C1.Util.Design.FontPicker _fpRulerMinutes;
		private System.Windows.Forms.Label label70;
		private FormatStringPicker _cmbTimeFormat;
		private System.Windows.Forms.Label label34;
		private FormatStringPicker _cmbTimeFormat2;
		private System.Windows.Forms.Label label90;
		private C1.Util.Design.FontPicker _fpRuler;
		private System.Windows.Forms.Label label35;
		private System.Windows.Forms.CheckBox _chkShowMinute;
		private C1.Util.Design.FontPicker _fpWeekDayHeader;
		private FormatStringPicker _cmbWeekViewHeaderFormat;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label25;
		private FormatStringPicker _cmbMonthDayHeaderFormat;
		private System.Windows.Forms.Label label45;
		private System.Windows.Forms.Label label53;
		private C1.Util.Design.FontPicker _fpGrid;
		private System.Windows.Forms.CheckBox _chkRoundedTooltips;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox _cmbTooltips;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox _chkWeekTabs;
		private System.Windows.Forms.CheckBox _chkShowTodayBorder;
		protected System.Windows.Forms.Label label4;
		protected System.Windows.Forms.Label _label1;
		protected ThicknessPicker _tpDayHeaderBorder;
		protected C1.Util.Design.ColorPicker _cpDayHeaderBorder;
		private System.Windows.Forms.Label _label3;
		private C1.Util.Design.ColorPicker _cpDayHeaderSelectedBackColor;
		private System.Windows.Forms.Label _label2;
		private C1.Util.Design.ColorPicker _cpDayHeaderBackColor;
		private System.Windows.Forms.Label label37;
		private ThicknessPicker _tpCommonBorder;
		private System.Windows.Forms.Label _labC1;
		private C1.Util.Design.ColorPicker _cpDayBorderColor;
		private System.Windows.Forms.Label _labDayHeaderBorder;
		private System.Windows.Forms.Label _labDayHeaderSelectedBackColor;
		private System.Windows.Forms.Label _labDayHeaderBackColor;
		private System.Windows.Forms.Label _labDayBorder;
		private System.Windows.Forms.Label _labBorderColor;
		private System.Windows.Forms.Label _labBackColor;
		private System.Windows.Forms.Label _labColor2;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label5;
		private C1.Util.Design.ColorPicker _cpFreeBorderColor;
		private System.Windows.Forms.Label _labFreeBorderColor;
		private System.Windows.Forms.TabPage _pColors2007;
		private C1.Util.Design.ColorPicker _cpFree7;
		private System.Windows.Forms.Label label8;
		private C1.Util.Design.ColorPicker _cpSelectedSlot7;
		private System.Windows.Forms.Label label32;
		private C1.Util.Design.ColorPicker _cpBorder7;
		private System.Windows.Forms.Label label31;
		private C1.Util.Design.ColorPicker _cpDayHeaderGradientColor7;
		private System.Windows.Forms.Label label29;
		private C1.Util.Design.ColorPicker _cpDayHeaderBackColor7;
		private System.Windows.Forms.Label label27;
		private C1.Util.Design.ColorPicker _cpDayHeaderBorder7;
		private System.Windows.Forms.Label label26;
		private C1.Util.Design.ColorPicker _cpFreeHourLB7;
		private C1.Util.Design.ColorPicker _cpAlternate7;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label _lStyle;
		private System.Windows.Forms.Label _lCommon;
		private System.Windows.Forms.Label _lDayView;
		private System.Windows.Forms.Label _lAllDay;
		private System.Windows.Forms.Label _lBackground;
		private System.Windows.Forms.TabPage _pButtons;
		private System.Windows.Forms.Label label21;
		private C1.Util.Design.ImagePicker _ipPrev;
		private C1.Util.Design.ImagePicker _ipNext;
		private System.Windows.Forms.TextBox _txtPrev;
		private System.Windows.Forms.TextBox _txtNext;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.Label label36;
		private System.Windows.Forms.Label label39;
		private ThicknessPicker _tpButton;
		private C1.Util.Design.FontPicker _fpButton;
		private C1.Util.Design.ColorPicker _cpButtonText;
		private System.Windows.Forms.Label label40;
		private System.Windows.Forms.Label label41;
		private System.Windows.Forms.Label label42;
		protected System.Windows.Forms.Label label43;
		protected System.Windows.Forms.Label label44;
		protected ThicknessPicker _tpButtonBorder;
		protected C1.Util.Design.ColorPicker _cpButtonBorder;
		private System.Windows.Forms.CheckBox _chkShowButtons;
		private System.Windows.Forms.CheckBox _chkNavPanes;
		private System.Windows.Forms.CheckBox _chkEndTimeWeek;
		private System.Windows.Forms.CheckBox _chkEndTimeMonth;
		private System.Windows.Forms.CheckBox _chkTimeMonth;
		private System.Windows.Forms.CheckBox _chkHighlightStatus;
		private System.Windows.Forms.NumericUpDown _numAppCorner;
		private System.Windows.Forms.Label _labAppCorner;
		private System.Windows.Forms.ToolStripMenuItem _btnTimeLineView;
		private System.Windows.Forms.TabPage _pTimeLine;
		private System.Windows.Forms.Label label46;
		private C1.Util.Design.FontPicker _fpTimeLineDate;
		private FormatStringPicker _cmbTimeLineDateFormat;
		private System.Windows.Forms.Label label47;
		private System.Windows.Forms.Label label48;
		private C1.Util.Design.FontPicker _fpTimeLineTime;
		private FormatStringPicker _cmbTimeLineTimeFormat;
		private System.Windows.Forms.Label label49;
		/// <summary>
		/// Starts as "Common".
		/// </summary>
		private string _selectedNode = "Common";
		#endregion

		#region constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		internal ScheduleThemeForm()
		{
			InitializeComponent();
			// Localization runs after InitializeComponent because the controls it relabels must
			// already exist.
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(Localization.Strings), this, GetType());

		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="schedule">MisaVia.</param>
		internal ScheduleThemeForm(MisaVia schedule)
		{
			// The schedule is stored both as the typed _schedule and as the general _component,
			// which the load messages use for their caption.
			_schedule = schedule;
			_component = schedule;
			// A theme with a null or empty name is replaced by the built-in blue theme, so the
			// form never starts with an unnamed theme.
			if (string.IsNullOrEmpty(_schedule.Theme.Name))
				_schedule.Theme = C1.Win.MisaVia.UI.ScheduleTheme.Office2007Blue;
			_theme = _schedule.Theme;

			// _theme is assigned before InitializeComponent, so it already holds the schedule's
			// theme when the controls are created.
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(Localization.Strings), this, GetType());

			// Places toolStrip2 directly to the right of toolStrip1, keeping its own vertical
			// position.
			toolStrip2.Location = new System.Drawing.Point(toolStrip1.Location.X + toolStrip1.Width, toolStrip2.Location.Y);
			// Checks the toolbar item that matches the schedule's current view. A ViewType value
			// not listed here leaves every view item unchecked.
			switch (_schedule.ViewType)
			{
				case ScheduleViewEnum.DayView:
					_btnDayView.Checked = true;
					break;
				case ScheduleViewEnum.WorkWeekView:
					_btnWorkWeek.Checked = true;
					break;
				case ScheduleViewEnum.WeekView:
					_btnWeekView.Checked = true;
					break;
				case ScheduleViewEnum.MonthView:
					_btnMonthView.Checked = true;
					break;
				case ScheduleViewEnum.TimeLineView:
					_btnTimeLineView.Checked = true;
					break;
			}
			// When the schedule hides its title, the title settings page is removed from the tab
			// control rather than disabled.
			if (!_schedule.ShowTitle)
				_settings.TabPages.Remove(_pTitle);

			{
				// A chained assignment gives all nine format pickers the same
				// CalendarInfo.Culture, so their items are formatted consistently.
				_cmbInfoFormat.Culture = _cmbDayViewHeaderFormat.Culture = _cmbTimeLineDateFormat.Culture =
					_cmbTimeLineTimeFormat.Culture = _cmbTimeFormat.Culture = _cmbTimeFormat2.Culture =
					_cmbWeekViewHeaderFormat.Culture = _cmbMonthDayHeaderFormat.Culture =
					_cmbMonthGridHeaderFormat.Culture = CalendarInfo.Culture;

				// The info format defaults to "d", which is also the first item in its list.
				_cmbInfoFormat.DefaultValue = "d";
				_cmbInfoFormat.AddRange(new string[] {
		"d",
		"MMMM d, yyy",
		"yyy, MMMM d",
		"yyy, d MMMM",
		"d MMMM, yyy"});

				_cmbDayViewHeaderFormat.DefaultValue = "d";
				_cmbDayViewHeaderFormat.AddRange(new string[] {
		"d",
		"dddd, MMMM dd",
		"MMMM d",
		"MMMM dd",
		"dd MMMM",
		"d MMMM",
		"ddd dd",
		"dd ddd"
		});

				// The ruler time picker and the time line time picker share the default "t" and
				// receive identical item lists below.
				_cmbTimeLineTimeFormat.DefaultValue = _cmbTimeFormat.DefaultValue = "t";
				_cmbTimeFormat.AddRange(new string[] {
		"t",
		"h mm",
		"H mm",
		"h tt",
		"H tt",
		"h mm tt",
		"H mm tt"});

				_cmbTimeLineTimeFormat.AddRange(new string[] {
		"t",
		"h mm",
		"H mm",
		"h tt",
		"H tt",
		"h mm tt",
		"H mm tt"});

				// The time line date offers only the standard "D" and "d" patterns, with "D" as
				// the default.
				_cmbTimeLineDateFormat.DefaultValue = "D";
				_cmbTimeLineDateFormat.AddRange(new string[] {
		"D",
		"d"});


				// This is the only picker whose list starts with an empty entry, and that entry is
				// also its default.
				_cmbTimeFormat2.DefaultValue = "";
				_cmbTimeFormat2.AddRange(new string[] {
		"",
		"t",
		"mm",
		"mm tt",
		"h mm",
		"H mm",
		"h tt",
		"H tt",
		"h mm tt",
		"H mm tt"});

				// The week header list is the day view list plus "MMMM d, yy" in third place.
				_cmbWeekViewHeaderFormat.DefaultValue = "d";
				_cmbWeekViewHeaderFormat.AddRange(new string[] {
		"d",
		"dddd, MMMM dd",
		"MMMM d, yy",
		"MMMM d",
		"MMMM dd",
		"dd MMMM",
		"d MMMM",
		"ddd dd",
		"dd ddd"
		});

				// Differs from the week header list only in its third item, which uses "MMM" in
				// place of "MMMM".
				_cmbMonthDayHeaderFormat.DefaultValue = "d";
				_cmbMonthDayHeaderFormat.AddRange(new string[] {
		"d",
		"dddd, MMMM dd",
		"MMM d, yy",
		"MMMM d",
		"MMMM dd",
		"dd MMMM",
		"d MMMM",
		"ddd dd",
		"dd ddd"
		});

				// The default "ddd" is the second of the two items, not the first.
				_cmbMonthGridHeaderFormat.DefaultValue = "ddd";
				_cmbMonthGridHeaderFormat.AddRange(new string[] {
		"dddd",
		"ddd"});



				// Adds the BackgroundGradient values 0 through 6 by casting each integer to the
				// enum, in numeric order.
				for (int i = 0; i < 7; i++)
					_cmbTooltips.Items.Add((C1.Win.C1SuperTooltip.BackgroundGradient)i);
			}

		}
		#endregion

		#region overrides
		/// <summary>
		/// Rebuilds the theme list: first one built-in theme name for each VisualStyle value except
		/// Custom, then the names of the custom themes in the shared collection.
		/// </summary>
		protected override void InitThemes()
		{
			_cmbTheme.Items.Clear();
			foreach (VisualStyle item in Enum.GetValues(typeof(VisualStyle)))
			{
				if (item != VisualStyle.Custom)
				{
					ScheduleTheme theme = C1.Win.MisaVia.UI.ScheduleTheme.GetTheme(item);
					_cmbTheme.Items.Add(theme.Name);
				}
			}

			foreach (ScheduleTheme theme in C1.Win.MisaVia.UI.ScheduleTheme.Themes)
			{
				if (theme.VisualStyle == VisualStyle.Custom)
					_cmbTheme.Items.Add(theme.Name);
			}
			// If the current theme's name is not in the list, the form falls back to the built-in
			// theme looked up by name. The schedule's own Theme is not changed here.
			if (_cmbTheme.FindStringExact(_theme.Name) == -1)
				_theme = C1.Win.MisaVia.UI.ScheduleTheme.GetTheme("Office 2007 Blue");

			// The base call runs last, once the list is filled and _theme holds a listed theme.
			base.InitThemes();
		}

		/// <summary>
		/// With clone set, the current theme is copied, assigned to both the schedule and _theme,
		/// and registered in the shared collection if it is not already there. Otherwise a new
		/// theme instance is built from the named theme's XmlDefinition instead of reusing the
		/// object GetTheme returns.
		/// </summary>
		protected override void ChangeTheme(string name, bool clone)
		{
			if (clone)
			{
				_theme = _schedule.Theme = Theme.Clone();
				if (!C1.Win.MisaVia.UI.ScheduleTheme.Themes.Contains(_theme))
					C1.Win.MisaVia.UI.ScheduleTheme.Themes.Add(_theme);
			}
			else
				_theme = _schedule.Theme = new C1.Win.MisaVia.UI.ScheduleTheme(C1.Win.MisaVia.UI.ScheduleTheme.GetTheme(name).XmlDefinition);
			// Reports the VisualStyle property as changed, with null old and new values, so the
			// designer registers the swap. This step is skipped when no _floatieService is
			// present.
			if (_floatieService != null)
			{
				PropertyDescriptor desc = TypeDescriptor.GetProperties(_schedule)["VisualStyle"];
				_floatieService.GetComponentChangeService().OnComponentChanged(_schedule, desc, null, null);
			}
			base.ChangeTheme(name, clone);
		}

		/// <summary>
		/// Only a custom theme can be removed. Removing it also points the schedule and _theme at
		/// the built-in blue theme; a built-in theme is left in place.
		/// </summary>
		protected override void RemoveTheme()
		{
			if (_theme.VisualStyle == VisualStyle.Custom)
			{
				C1.Win.MisaVia.UI.ScheduleTheme.Themes.Remove(_theme);
				_theme = _schedule.Theme = C1.Win.MisaVia.UI.ScheduleTheme.Office2007Blue;
			}
		}

		/// <summary>
		/// Resets everything only after the designer confirms the operation; declining leaves all
		/// themes unchanged.
		/// </summary>
		protected override void ResetValuesToDefault()
		{
			if (_floatieService != null && !_floatieService.ConfirmDesignerOperation(_component))
				return;

			// _initTheme is raised here and lowered only at the end of InitCurrentTheme, so it
			// stays set across the whole rebuild.
			_initTheme = true;
			// Clearing the shared collection discards every custom theme before the combo is
			// rebuilt. The order matters: InitThemes runs after the schedule is pointed at the
			// default theme, so the fallback check finds a listed name.
			C1.Win.MisaVia.UI.ScheduleTheme.Themes.Clear();
			_cmbTheme.Items.Clear();
			_theme = _schedule.Theme = C1.Win.MisaVia.UI.ScheduleTheme.Office2007Blue;
			InitThemes();
			InitCurrentTheme();
			if (_floatieService != null)
			{
				PropertyDescriptor desc = TypeDescriptor.GetProperties(_schedule)["VisualStyle"];
				_floatieService.GetComponentChangeService().OnComponentChanged(_schedule, desc, null, null);
			}
		}

		/// <summary>
		/// Writes only the custom themes to the file; built-in themes are left out.
		/// </summary>
		protected override void SaveThemes(string fileName)
		{
			List<ScheduleTheme> themes = new List<ScheduleTheme>();
			foreach (ScheduleTheme item in C1.Win.MisaVia.UI.ScheduleTheme.Themes)
			{
				if (item.VisualStyle == VisualStyle.Custom)
					themes.Add(item);
			}
			C1.Framework.Theme.SaveThemes(themes.ToArray(), fileName);
		}

		/// <summary>
		/// Returns true as soon as one custom theme is found, and false for an empty collection.
		/// </summary>
		protected override bool IsCustomThemePresent()
		{
			foreach (C1.Framework.Theme theme in C1.Win.MisaVia.UI.ScheduleTheme.Themes)
			{
				if (((ScheduleTheme)theme).VisualStyle == VisualStyle.Custom)
					return true;
			}
			return false;
		}

		/// <summary>
		/// When the file yields no themes, a warning is shown, _inDropDown is cleared and the base
		/// load is skipped. Otherwise the loaded count is shown, for example "3", and the base load
		/// continues.
		/// </summary>
		protected override void LoadThemes(string fileName)
		{
			int count = C1.Win.MisaVia.UI.ScheduleTheme.LoadThemes(fileName);
			if (count == 0)
			{
				MessageBox.Show(C1.Win.MisaVia.Localization.Strings.VisualStyle.NoStylesImported, _component.GetType().ToString(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				_inDropDown = false;
				return;
			}
			else
			{
				MessageBox.Show(string.Format(C1.Win.MisaVia.Localization.Strings.VisualStyle.StylesLoaded, count), _component.GetType().ToString(), MessageBoxButtons.OK);
			}
			base.LoadThemes(fileName);
		}

		/// <summary>
		/// A name is valid if no registered theme uses it or if it is the current theme's own name.
		/// For example, keeping the current name "MyTheme" passes, while taking the name of another
		/// existing theme fails.
		/// </summary>
		protected override bool IsValidName(string name)
		{
			return !C1.Win.MisaVia.UI.ScheduleTheme.Themes.Contains(name) || _theme.Name.Equals(name);
		}

		/// <summary>
		/// Copies every editable value of the current theme into its control. _initTheme stays set
		/// until the last step, so the flag covers all of the assignments.
		/// </summary>
		protected override void InitCurrentTheme()
		{
			_initTheme = true;
			_txtTitle.Text = Theme.TitleText;
			_fpBase.Value = Theme.BaseFont;
			// The border color is read from _schedule.Theme, while most other values come from the
			// Theme property.
			_cpDayBorderColor.Value = _schedule.Theme.Common.BorderColor;
			_cmbTooltips.SelectedItem = Theme.ToolTipBackgroundGradient;
			_chkRoundedTooltips.Checked = Theme.ToolTipRoundedCorners;
			_chkNavPanes.Checked = Theme.ShowNavigationPanels;
			_chkHighlightStatus.Checked = Theme.HighlightDayStatus;
			_cpAppointmentBackColor.Value = Theme.Appointment.Hot.BackColor;
			_cpAppointmentText.Value = Theme.Appointment.ForeColor;
			_chkShadow.Checked = Theme.Appointment.Shadow;
			_numAppCorner.Value = Theme.AppointmentCornerRadius;
			_fpRuler.Value = Theme.TimeRuler.Font;
			_fpRulerMinutes.Value = Theme.TimeRulerMinutesFont;
			_fpTimeLineDate.Value = Theme.TimeLine.Font;
			_fpTimeLineTime.Value = Theme.TimeLineRuler.Font;
			_chkShowMinute.Checked = Theme.ShowMinuteLine;
			// The next and previous symbols are shown as text through ToString.
			_txtNext.Text = Theme.SymbolNext.ToString();
			_txtPrev.Text = Theme.SymbolPrevious.ToString();
			_ipNext.Value = Theme.ImageNext;
			_ipPrev.Value = Theme.ImagePrevious;
			_tpButton.Value = Theme.Button.Padding;
			_fpButton.Value = Theme.Button.Font;
			_cpButtonText.Value = Theme.Button.ForeColor;
			_cpButtonBorder.Value = Theme.Button.BorderColor;
			_tpButtonBorder.Value = Theme.Button.Border;
			// CheckButtonFont runs only after all button values have been loaded.
			CheckButtonFont();
			_chkShowButtons.Checked = Theme.ShowBrowseButtons;
			// Each format picker follows the same pattern: pick the first item whose GetFormat
			// result equals the theme's format string. If nothing ends up selected, the raw format
			// is written as the picker's text, so a custom pattern is still shown.
			foreach (string item in _cmbTimeFormat.Items)
			{
				if (_cmbTimeFormat.GetFormat(item) == Theme.TimeRuler.Format)
				{
					_cmbTimeFormat.SelectedIndex = _cmbTimeFormat.FindStringExact(item);
					break;
				}
			}
			if (_cmbTimeFormat.SelectedIndex == -1)
				_cmbTimeFormat.Text = Theme.TimeRuler.Format;

			foreach (string item in _cmbTimeLineTimeFormat.Items)
			{
				if (_cmbTimeLineTimeFormat.GetFormat(item) == Theme.TimeLineRuler.Format)
				{
					_cmbTimeLineTimeFormat.SelectedIndex = _cmbTimeLineTimeFormat.FindStringExact(item);
					break;
				}
			}
			if (_cmbTimeLineTimeFormat.SelectedIndex == -1)
				_cmbTimeLineTimeFormat.Text = Theme.TimeLineRuler.Format;

			foreach (string item in _cmbTimeFormat2.Items)
			{
				if (_cmbTimeFormat2.GetFormat(item) == Theme.TimeRulerFormat2)
				{
					_cmbTimeFormat2.SelectedIndex = _cmbTimeFormat2.FindStringExact(item);
					break;
				}
			}
			if (_cmbTimeFormat2.SelectedIndex == -1)
				_cmbTimeFormat2.Text = Theme.TimeRulerFormat2;

			foreach (string item in _cmbTimeLineDateFormat.Items)
			{
				if (_cmbTimeLineDateFormat.GetFormat(item) == Theme.TimeLine.Format)
				{
					_cmbTimeLineDateFormat.SelectedIndex = _cmbTimeLineDateFormat.FindStringExact(item);
					break;
				}
			}
			if (_cmbTimeLineDateFormat.SelectedIndex == -1)
				_cmbTimeLineDateFormat.Text = Theme.TimeLine.Format;


			foreach (string item in _cmbInfoFormat.Items)
			{
				if (_cmbInfoFormat.GetFormat(item) == Theme.Info.Format)
				{
					_cmbInfoFormat.SelectedIndex = _cmbInfoFormat.FindStringExact(item);
					break;
				}
			}
			if (_cmbInfoFormat.SelectedIndex == -1)
				_cmbInfoFormat.Text = Theme.Info.Format;



			foreach (string item in _cmbDayViewHeaderFormat.Items)
			{
				if (_cmbDayViewHeaderFormat.GetFormat(item) == Theme.DayViewDayName.Format)
				{
					_cmbDayViewHeaderFormat.SelectedIndex = _cmbDayViewHeaderFormat.FindStringExact(item);
					break;
				}
			}
			if (_cmbDayViewHeaderFormat.SelectedIndex == -1)
				_cmbDayViewHeaderFormat.Text = Theme.DayViewDayName.Format;

			_fpDayHeader.Value = Theme.DayViewDayName.Font;



			// Free hour border color, like the common border color, is read through
			// _schedule.Theme.
			_cpFreeBorderColor.Value = _schedule.Theme.FreeHour.BorderColor;
			_tpDayHeaderBorder.Value = Theme.DayViewHeader.Border;
			_cpDayHeaderBorder.Value = Theme.DayViewHeader.BorderColor;
			_cpDayHeaderSelectedBackColor.Value = Theme.DayViewHeaderSelected.BackColor;
			_cpDayHeaderBackColor.Value = Theme.DayViewHeader.BackColor;



			foreach (string item in _cmbWeekViewHeaderFormat.Items)
			{
				if (_cmbWeekViewHeaderFormat.GetFormat(item) == Theme.WeekDayHeader.Format)
				{
					_cmbWeekViewHeaderFormat.SelectedIndex = _cmbWeekViewHeaderFormat.FindStringExact(item);
					break;
				}
			}
			if (_cmbWeekViewHeaderFormat.SelectedIndex == -1)
				_cmbWeekViewHeaderFormat.Text = Theme.WeekDayHeader.Format;

			_fpWeekDayHeader.Value = Theme.WeekDayHeader.Font;



			// The week view end time option is copied straight from the theme.
			_chkEndTimeWeek.Checked = Theme.ShowEndTimeWeekView;

			_tpTodayBorder.Value = Theme.Today.Border;
			_cpTodayBorderColor.Value = Theme.Today.BorderColor;
			_chkShowTodayBorder.Checked = Theme.ShowTodayBorder;
			_fpMonthGrid.Value = Theme.MonthViewGridHeader.Font;
			foreach (string item in _cmbMonthGridHeaderFormat.Items)
			{
				if (_cmbMonthGridHeaderFormat.GetFormat(item) == Theme.MonthViewGridHeader.Format)
				{
					_cmbMonthGridHeaderFormat.SelectedIndex = _cmbMonthGridHeaderFormat.FindStringExact(item);
					break;
				}
			}

			if (_cmbMonthGridHeaderFormat.SelectedIndex == -1)
				_cmbMonthGridHeaderFormat.Text = Theme.MonthViewGridHeader.Format;
			_fpGrid.Value = Theme.MonthDayHeader.Font;

			_chkWeekTabs.Checked = Theme.ShowWeekTabs;
			// The month end time option is enabled only when the theme shows times in month view;
			// the time option's checked state comes from the same value.
			_chkEndTimeMonth.Enabled = _chkTimeMonth.Checked = Theme.ShowTimeMonthView;
			_chkEndTimeMonth.Checked = Theme.ShowEndTimeMonthView;
			foreach (string item in _cmbMonthDayHeaderFormat.Items)
			{
				if (_cmbMonthDayHeaderFormat.GetFormat(item) == Theme.MonthDayHeader.Format)
				{
					_cmbMonthDayHeaderFormat.SelectedIndex = _cmbMonthDayHeaderFormat.FindStringExact(item);
					break;
				}
			}
			if (_cmbMonthDayHeaderFormat.SelectedIndex == -1)
				_cmbMonthDayHeaderFormat.Text = Theme.MonthDayHeader.Format;
			_fpTitle.Value = Theme.Title.Font;
			_fpInfo.Value = Theme.Info.Font;
			_cpTitle.Value = Theme.Title.ForeColor;
			_cpInfo.Value = Theme.Info.ForeColor;
			_taInfo.Value = Theme.Info.HorizontalAlignment;
			_ipRight.Value = Theme.TitleImage;

			// The palette combo holds SolidBrush items. The first item is selected as a fallback,
			// then replaced by the first brush whose color equals the theme's CurrentPalette.
			InitPaletteCombo();
			_cmbPalette.SelectedIndex = 0;
			foreach (SolidBrush item in _cmbPalette.Items)
			{
				if (Theme.CurrentPalette == item.Color)
				{
					_cmbPalette.SelectedItem = item;
					break;
				}
			}

			// Common and free hour border thickness are also read through _schedule.Theme.
			_tpCommonBorder.Value = _schedule.Theme.Common.Border;
			_tpDayViewBorder.Value = _schedule.Theme.FreeHour.Border;

			// Editing controls are enabled only for custom themes; built-in themes are shown
			// read-only.
			if (_theme.VisualStyle == VisualStyle.Custom)
				EnableControls(true);
			else
				EnableControls(false);
			// InitTree runs after all values are loaded, just before _initTheme is cleared to end
			// the initialization.
			InitTree();
			_initTheme = false;
		}
		#endregion
	}
}
