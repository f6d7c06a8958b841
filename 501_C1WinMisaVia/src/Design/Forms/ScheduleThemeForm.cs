/*
 * Provides a design-time editor that shows a schedule's theme in controls and swaps, resets,
 * removes, saves or loads themes for it. The parameterized constructor binds the form to a
 * schedule and prepares its pickers. Every other member works on the shared _schedule and _theme
 * fields and on the static ScheduleTheme.Themes collection. InitThemes builds the theme list, and
 * ChangeTheme or ResetValuesToDefault replaces the schedule's theme and reports the change to the
 * designer. InitCurrentTheme then copies the current theme's values into the controls while
 * _initTheme is raised.
 */
namespace C1.Win.MisaVia.Design.Forms
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Reflection;
	using System.ComponentModel;
 	using System.Windows.Forms;
	using System.Xml.Serialization;

	using C1.Framework;
	using C1.Util.Design;
	using C1.MisaVia;
	using C1.Win.C1SuperTooltip;
	using C1.Win.MisaVia.UI;
	using C1.Util.Licensing;

	/// <summary>
    /// Theme editor for the schedule component.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal partial class ScheduleThemeForm : C1.Win.MisaVia.Design.Forms.BaseThemeForm
	{
		/// <summary>
		/// The component whose Theme is edited. It is set only by the parameterized constructor and
		/// stays null after the parameterless one, so the overrides below that read it assume the
		/// form was built with a schedule.
		/// </summary>
		private MisaVia _schedule = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabPage _pTitle;
		private System.Windows.Forms.Label label28;
		private ColorPicker _cpTitle;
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
		private ImagePicker _ipRight;
		private System.Windows.Forms.Label label30;
		private ColorPicker _cpInfo;
		private System.Windows.Forms.Label label58;
		private System.Windows.Forms.Label label54;
		private TextAlignPicker _taInfo;
		private System.Windows.Forms.TabPage _pAppointment;
		private System.Windows.Forms.CheckBox _chkShadow;
		private System.Windows.Forms.Label label17;
		private ColorPicker _cpAppointmentBackColor;
		private System.Windows.Forms.Label label50;
		private ColorPicker _cpAppointmentText;
		private System.Windows.Forms.TabPage _pMonthGrid;
		private C1.Win.MisaVia.Design.FormatStringPicker _cmbMonthGridHeaderFormat;
		private System.Windows.Forms.Label label52;
		private System.Windows.Forms.Label label7;
		private C1.Util.Design.FontPicker _fpMonthGrid;
		private C1.Win.MisaVia.Design.FormatStringPicker _cmbInfoFormat;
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
		private ColorPicker _cpTodayBorderColor;
		private System.Windows.Forms.Label label38;
		private ThicknessPicker _tpDayViewBorder;
		private System.Windows.Forms.Label label10;
		private C1.Util.Design.FontPicker _fpDayHeader;
		private C1.Win.MisaVia.Design.FormatStringPicker _cmbDayViewHeaderFormat;
		private System.Windows.Forms.Label label9;
		private C1.Util.Design.FontPicker _fpRulerMinutes;
		private System.Windows.Forms.Label label70;
		private C1.Win.MisaVia.Design.FormatStringPicker _cmbTimeFormat;
		private System.Windows.Forms.Label label34;
		private C1.Win.MisaVia.Design.FormatStringPicker _cmbTimeFormat2;
		private System.Windows.Forms.Label label90;
		private C1.Util.Design.FontPicker _fpRuler;
		private System.Windows.Forms.Label label35;
		private System.Windows.Forms.CheckBox _chkShowMinute;
		private C1.Util.Design.FontPicker _fpWeekDayHeader;
		private C1.Win.MisaVia.Design.FormatStringPicker _cmbWeekViewHeaderFormat;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label25;
		private C1.Win.MisaVia.Design.FormatStringPicker _cmbMonthDayHeaderFormat;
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
		protected ColorPicker _cpDayHeaderBorder;
		private System.Windows.Forms.Label _label3;
		private ColorPicker _cpDayHeaderSelectedBackColor;
		private System.Windows.Forms.Label _label2;
		private ColorPicker _cpDayHeaderBackColor;
		private System.Windows.Forms.Label label37;
		private ThicknessPicker _tpCommonBorder;
		private System.Windows.Forms.Label _labC1;
		private ColorPicker _cpDayBorderColor;
		private System.Windows.Forms.Label _labDayHeaderBorder;
		private System.Windows.Forms.Label _labDayHeaderSelectedBackColor;
		private System.Windows.Forms.Label _labDayHeaderBackColor;
		private System.Windows.Forms.Label _labDayBorder;
		private System.Windows.Forms.Label _labBorderColor;
		private System.Windows.Forms.Label _labBackColor;
		private System.Windows.Forms.Label _labColor2;
		private System.Windows.Forms.Label _lStyle;
		private System.Windows.Forms.Label _lCommon;
		private System.Windows.Forms.Label _lDayView;
		private System.Windows.Forms.Label _lAllDay;
		private System.Windows.Forms.Label _lBackground;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label5;
		private ColorPicker _cpFreeBorderColor;
		private System.Windows.Forms.Label _labFreeBorderColor;
		private System.Windows.Forms.TabPage _pColors2007;
		private ColorPicker _cpFree7;
		private System.Windows.Forms.Label label8;
		private ColorPicker _cpSelectedSlot7;
		private System.Windows.Forms.Label label32;
		private ColorPicker _cpBorder7;
		private System.Windows.Forms.Label label31;
		private ColorPicker _cpDayHeaderGradientColor7;
		private System.Windows.Forms.Label label29;
		private ColorPicker _cpDayHeaderBackColor7;
		private System.Windows.Forms.Label label27;
		private ColorPicker _cpDayHeaderBorder7;
		private System.Windows.Forms.Label label26;
		private ColorPicker _cpFreeHourLB7;
		private ColorPicker _cpAlternate7;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.TabPage _pButtons;
		private System.Windows.Forms.Label label21;
		private ImagePicker _ipPrev;
		private ImagePicker _ipNext;
		private System.Windows.Forms.TextBox _txtPrev;
		private System.Windows.Forms.TextBox _txtNext;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.Label label36;
		private System.Windows.Forms.Label label39;
		private ThicknessPicker _tpButton;
		private FontPicker _fpButton;
		private ColorPicker _cpButtonText;
		private System.Windows.Forms.Label label40;
		private System.Windows.Forms.Label label41;
		private System.Windows.Forms.Label label42;
		protected System.Windows.Forms.Label label43;
		protected System.Windows.Forms.Label label44;
		protected ThicknessPicker _tpButtonBorder;
		protected ColorPicker _cpButtonBorder;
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
		private FontPicker _fpTimeLineDate;
		private FormatStringPicker _cmbTimeLineDateFormat;
		private System.Windows.Forms.Label label47;
		private System.Windows.Forms.Label label48;
		private FontPicker _fpTimeLineTime;
		private FormatStringPicker _cmbTimeLineTimeFormat;
		private System.Windows.Forms.Label label49;
		private FormatStringPicker _cmbShortMonthDayFormat;
		private System.Windows.Forms.Label label91;

		/// <summary>
		/// Name of selected document node
		/// </summary>
		private string _selectedNode = "Common";

		#region Internal interface

		/// <summary>
		/// Only builds and localizes the controls. It leaves _schedule, _component and _theme
		/// unset.
		/// </summary>
		internal ScheduleThemeForm() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// localization
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.MisaVia.Localization.DesignStrings), this, GetType());
		}

		/// <summary>
		/// Fixes up and stores the theme before InitializeComponent runs. The culture, preset
		/// lists, view button and tab setup come after it, because they need the created controls.
		/// </summary>
		internal ScheduleThemeForm(MisaVia schedule)
		{
			_schedule = schedule;
			_component = schedule;

			// A null or empty theme name counts as no theme. The schedule itself is switched to
			// ScheduleTheme.System, not just the editor's field.
			if (string.IsNullOrEmpty(_schedule.Theme.Name))
			{
				_schedule.Theme = ScheduleTheme.System;
			}
			// _theme is read back from the schedule after the fix-up, so it never holds the
			// unnamed theme.
			_theme = _schedule.Theme;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// localization
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.MisaVia.Localization.DesignStrings), this, GetType());

			// Places toolStrip2 directly to the right of toolStrip1 and keeps its own vertical
			// position. It reads toolStrip1's location and width, so it must follow
			// InitializeComponent.
			toolStrip2.Location = new Point(this.toolStrip1.Location.X + this.toolStrip1.Width, toolStrip2.Location.Y);
            // The chained assignment gives CalendarInfo.Culture to both the short-month-day picker
            // and the month grid picker. The following lines copy it from the month grid picker,
            // so all nine format pickers share one culture.
            _cmbShortMonthDayFormat.Culture = _cmbMonthGridHeaderFormat.Culture = C1.MisaVia.CalendarInfo.Culture;
            _cmbMonthDayHeaderFormat.Culture = _cmbMonthGridHeaderFormat.Culture;
            _cmbWeekViewHeaderFormat.Culture = _cmbMonthGridHeaderFormat.Culture;
            _cmbTimeFormat2.Culture = _cmbMonthGridHeaderFormat.Culture;
            _cmbTimeFormat.Culture = _cmbMonthGridHeaderFormat.Culture;
            _cmbTimeLineTimeFormat.Culture = _cmbMonthGridHeaderFormat.Culture;
            _cmbTimeLineDateFormat.Culture = _cmbMonthGridHeaderFormat.Culture;
            _cmbDayViewHeaderFormat.Culture = _cmbMonthGridHeaderFormat.Culture;
            _cmbInfoFormat.Culture = _cmbMonthGridHeaderFormat.Culture;
            
            // Each picker gets a DefaultValue and a preset list. In every list except the month
            // grid one, the default is also the first entry.
            _cmbInfoFormat.DefaultValue = "d";
			_cmbInfoFormat.AddRange(
				new string[]
					{
						"d",
						"MMMM d, yyy",
						"yyy, MMMM d",
						"yyy, d MMMM",
						"d MMMM, yyy",
					}
				);

			_cmbDayViewHeaderFormat.DefaultValue = "d";
			_cmbDayViewHeaderFormat.AddRange(
				new string[]
					{
						"d",
						"dddd, MMMM dd",
						"MMMM d",
						"MMMM dd",
						"dd MMMM",
						"d MMMM",
						"ddd dd",
						"dd ddd"
					}
				);

			// Both time pickers default to the standard short-time pattern "t". The two lists that
			// follow are identical.
			_cmbTimeLineTimeFormat.DefaultValue = _cmbTimeFormat.DefaultValue = "t";
			_cmbTimeFormat.AddRange(
				new string[]
					{
						"t",
						"h mm",
						"H mm",
						"h tt",
						"H tt",
						"h mm tt",
						"H mm tt"
					}
				);

			_cmbTimeLineTimeFormat.AddRange(
				new string[]
					{
						"t",
						"h mm",
						"H mm",
						"h tt",
						"H tt",
						"h mm tt",
						"H mm tt"
					}
				);

			_cmbTimeLineDateFormat.DefaultValue = "D";
			_cmbTimeLineDateFormat.AddRange(
				new string[]
					{
						"D",
						"d"
					}
				);

			// The empty string is both the default and the first entry, so a blank second ruler
			// format is one of the listed choices.
			_cmbTimeFormat2.DefaultValue = "";
			_cmbTimeFormat2.AddRange(
				new string[]
					{
						"",
						"t",
						"mm",
						"mm tt",
						"h mm",
						"H mm",
						"h tt",
						"H tt",
						"h mm tt",
						"H mm tt"
					}
				);

			_cmbWeekViewHeaderFormat.DefaultValue = "d";
			_cmbWeekViewHeaderFormat.AddRange(
				new string[]
					{
						"d",
						"dddd, MMMM dd",
						"MMMM d, yy",
						"MMMM d",
						"MMMM dd",
						"dd MMMM",
						"d MMMM",
						"ddd dd",
						"dd ddd"
					}
				);

			_cmbMonthDayHeaderFormat.DefaultValue = "d";
			_cmbMonthDayHeaderFormat.AddRange(
				new string[]
					{
						"d",
						"dddd, MMMM dd",
						"MMM d, yy",
						"MMMM d",
						"MMMM dd",
						"dd MMMM",
						"d MMMM",
						"ddd dd",
						"dd ddd"
					}
				);

			// "%d" makes "d" read as the custom day-of-month specifier rather than the standard
			// short-date pattern.
			_cmbShortMonthDayFormat.DefaultValue = "%d";
			_cmbShortMonthDayFormat.AddRange(
				new string[]
					{
						"%d",
						"M"
					}
				);

			// The default "ddd" is the second entry here; "dddd" comes first.
			_cmbMonthGridHeaderFormat.DefaultValue = "ddd";
			_cmbMonthGridHeaderFormat.AddRange(
				new string[]
					{
						"dddd",
						"ddd"
					}
				);

			//_cmbTooltips
			for (int i = 0; i < 7; i++)
			{
				// Casts the integers 0 through 6 to the gradient enum, so the combo holds enum
				// values and not strings. InitCurrentTheme later selects one by setting
				// SelectedItem to Theme.ToolTipBackgroundGradient.
				_cmbTooltips.Items.Add((C1.Win.SuperTooltip.BackgroundGradient)i);
			}

			// Checks the toolbar item for the schedule's current view. A ViewType outside these
			// five cases leaves every item unchecked.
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

			// When the schedule hides its title, the Title tab is taken out of _settings, so its
			// controls cannot be reached. The check runs once, at construction.
			if (!_schedule.ShowTitle)
			{
				_settings.TabPages.Remove(_pTitle);
			}
		}
		#endregion

		/// <summary>
		/// Fills the theme combo with one name per non-Custom VisualStyle in enum order, followed
		/// by the names of the registered custom themes in collection order.
		/// </summary>
		protected override void InitThemes()
		{
			_cmbTheme.Items.Clear();
			// Base themes already have localization, so they won't be affected by the localization stuff
			foreach (VisualStyle style in Enum.GetValues(typeof(VisualStyle)))
			{
				if (style != VisualStyle.Custom)
				{
					// Built-in themes come from GetTheme(style), not from ScheduleTheme.Themes, so
					// they are listed even after that collection is cleared.
					var theme = ScheduleTheme.GetTheme(style);
					_cmbTheme.Items.Add(theme.Name);
				}
			}

			// The registered collection is filtered to Custom themes only, because the built-in
			// ones were already added by the first loop.
			foreach (C1.Win.MisaVia.UI.ScheduleTheme theme in C1.Win.MisaVia.UI.ScheduleTheme.Themes.ToList())
			{
				if (theme.VisualStyle == VisualStyle.Custom)
				{
					_cmbTheme.Items.Add(theme.Name);
				}
			}

			// If the current theme's name is not in the combo, only the _theme field falls back to
			// the System theme; _schedule.Theme is left as it was. FindStringExact ignores case,
			// so a name that differs only in case still counts as found.
			if (_cmbTheme.FindStringExact(_theme.Name) == -1)
			{
				_theme = ScheduleTheme.GetTheme("System"); ;
			}

			// The base call runs only after the list is filled and _theme is settled.
			base.InitThemes();
		}

		/// <summary>
		/// With clone set, the new theme is a copy of the theme being edited. Otherwise a new
		/// ScheduleTheme is built from the named theme's XmlDefinition. Either way the schedule and
		/// _theme get the same new object, and the registered named theme is not edited in place.
		/// </summary>
		protected override void ChangeTheme(string name, bool clone)
		{
			if (clone)
			{
			 	_theme = _schedule.Theme = Theme.Clone();
			}
			else
			{
				_theme = _schedule.Theme = new ScheduleTheme((ScheduleTheme.GetTheme(name)).XmlDefinition);
			}

			// Trigger property serialization
			if (_floatieService != null)
			{
				// The change is reported against the VisualStyle property descriptor with null old
				// and new values. This is done only when _floatieService exists.
				PropertyDescriptor prop = TypeDescriptor.GetProperties(_schedule)["VisualStyle"];
				_floatieService.ComponentChangeService.OnComponentChanged(_schedule, prop, null, null);
			}

			base.ChangeTheme(name, clone);
		}

		protected override void RemoveTheme()
		{
			// Only a custom theme is removed from the registry. For a built-in theme the call does
			// nothing. After a removal the schedule falls back to the System theme.
			if (_theme.VisualStyle == C1.Win.MisaVia.VisualStyle.Custom)
			{
				ScheduleTheme.Themes.Remove(_theme);
				_theme = _schedule.Theme = ScheduleTheme.System;
			}
		}

		protected override void ResetValuesToDefault()
		{
			// OnComponentChanging returning false means the change was refused, and nothing is
			// reset.
			if (_floatieService != null && !_floatieService.OnComponentChanging(_component))
			{
				return;
			}

			_initTheme = true;

			// Clearing the registry drops every custom theme. InitThemes then lists only the
			// built-in ones.
			C1.Win.MisaVia.UI.ScheduleTheme.Themes.Clear();
			_cmbTheme.Items.Clear();
			// _theme is set to System before InitThemes, so its name is found in the rebuilt combo
			// and no second fallback happens.
			_theme = _schedule.Theme = ScheduleTheme.System;
			InitThemes();
			// InitCurrentTheme reloads the controls and sets _initTheme, raised just above, back
			// to false.
			InitCurrentTheme();

			// Trigger property serialization
			if (_floatieService != null)
			{
				PropertyDescriptor prop = TypeDescriptor.GetProperties(_schedule)["VisualStyle"];
				_floatieService.ComponentChangeService.OnComponentChanged(_schedule, prop, null, null);
			}
		}

		protected override void SaveThemes(string fileName)
		{
			// Only Custom themes are exported. With none registered, an empty array is passed to
			// SaveThemes.
			List<C1.Win.MisaVia.UI.ScheduleTheme> list = new List<C1.Win.MisaVia.UI.ScheduleTheme>();
			foreach (C1.Win.MisaVia.UI.ScheduleTheme theme in C1.Win.MisaVia.UI.ScheduleTheme.Themes.ToList())
			{
				if (theme.VisualStyle == C1.Win.MisaVia.VisualStyle.Custom)
				{
					list.Add(theme);
				}
			}

			C1.Framework.Theme.SaveThemes(list.ToArray(), fileName);
		}

		protected override bool IsCustomThemePresent()
		{
			// Returns true at the first Custom theme found and false for an empty registry or one
			// holding only built-in styles.
			foreach (C1.Win.MisaVia.UI.ScheduleTheme theme in C1.Win.MisaVia.UI.ScheduleTheme.Themes.ToList())
			{
				if (theme.VisualStyle == C1.Win.MisaVia.VisualStyle.Custom)
				{
					return true;
				}
			}

			return false;
		}

		protected override void LoadThemes(string fileName)
		{
			// The return value is used as the number of themes loaded. Zero shows a warning; any
			// other value is inserted into the StylesLoaded message.
			int retVal = C1.Win.MisaVia.UI.ScheduleTheme.LoadThemes(fileName);
			if (retVal == 0)
			{
				MessageBox.Show(
					C1.Win.MisaVia.Localization.DesignStrings.VisualStyle.NoStylesImported,
					_component.GetType().ToString(),
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);

				// On the warning path the base LoadThemes is not called, and _inDropDown is
				// cleared.
				_inDropDown = false;
			}
			else
			{
				MessageBox.Show(
					string.Format(C1.Win.MisaVia.Localization.DesignStrings.VisualStyle.StylesLoaded, retVal),
					_component.GetType().ToString(),
					MessageBoxButtons.OK);

				// The base load runs only when at least one theme came in.
				base.LoadThemes(fileName);
			}
		}

		protected override void InitCurrentTheme()
		{
			// Raised for the whole fill and cleared on the last line, so it marks the time while
			// controls are being set from the theme.
			_initTheme = true;

			_txtTitle.Text = Theme.TitleText;
			_fpBase.Value = Theme.BaseFont;

			// This border colour is read through _schedule.Theme, while most other values are read
			// through Theme.
			_cpDayBorderColor.Value = _schedule.Theme.Common.BorderColor;
			_cmbTooltips.SelectedItem = Theme.ToolTipBackgroundGradient;
			_chkRoundedTooltips.Checked = Theme.ToolTipRoundedCorners;
			_chkNavPanes.Checked = Theme.ShowNavigationPanels;
			_chkHighlightStatus.Checked = Theme.HighlightDayStatus;

			_cpAppointmentBackColor.Value = Theme.Appointment.Hot.BackColor;
			_cpAppointmentText.Value = Theme.Appointment.ForeColor;
			_chkShadow.Checked = Theme.Appointment.Shadow;
			// The radius is cast to decimal for NumericUpDown, whose Value setter throws if the
			// number is outside its Minimum and Maximum.
			_numAppCorner.Value = (decimal)Theme.AppointmentCornerRadius;
			
			_fpRuler.Value = Theme.TimeRuler.Font;
			_fpRulerMinutes.Value = Theme.TimeRulerMinutesFont;
            _fpTimeLineDate.Value = Theme.TimeLine.Font;
            _fpTimeLineTime.Value = Theme.TimeLineRuler.Font;
			
			_chkShowMinute.Checked = Theme.ShowMinuteLine;

			_txtNext.Text = Theme.SymbolNext.ToString();
			_txtPrev.Text = Theme.SymbolPrevious.ToString();
			_ipNext.Value = Theme.ImageNext;
			_ipPrev.Value = Theme.ImagePrevious;

			_tpButton.Value = Theme.Button.Padding;
			_fpButton.Value = Theme.Button.Font;
			_cpButtonText.Value = Theme.Button.ForeColor;
			_cpButtonBorder.Value = Theme.Button.BorderColor;
			_tpButtonBorder.Value = Theme.Button.Border;

			// Called only after all five button values are loaded into their pickers.
			CheckButtonFont();

			_chkShowButtons.Checked = Theme.ShowBrowseButtons;

			// time format
			foreach(string format in _cmbTimeFormat.Items)
			{
				// Each preset is expanded with GetFormat and compared with the theme's format. For
				// example, if Theme.TimeRuler.Format equals GetFormat("h mm"), the "h mm" entry is
				// selected and the loop stops at that first match.
				if (_cmbTimeFormat.GetFormat(format) == Theme.TimeRuler.Format)
				{
                    _cmbTimeFormat.SelectedIndex = _cmbTimeFormat.FindStringExact(format);
                    break;
				}
			}
			// When no preset matched and the combo has no selection, the raw format string is
			// written into Text, so a custom format is still shown.
			if (_cmbTimeFormat.SelectedIndex == -1)
			{
				_cmbTimeFormat.Text = Theme.TimeRuler.Format;
			}

            // timeline time format
            foreach (string format in _cmbTimeLineTimeFormat.Items)
            {
                // Same matching as the ruler format, but against TimeLineRuler.Format.
                if (_cmbTimeLineTimeFormat.GetFormat(format) == Theme.TimeLineRuler.Format)
                {
                    _cmbTimeLineTimeFormat.SelectedIndex = _cmbTimeLineTimeFormat.FindStringExact(format);
                    break;
                }
            }
            if (_cmbTimeLineTimeFormat.SelectedIndex == -1)
            {
                _cmbTimeLineTimeFormat.Text = Theme.TimeLineRuler.Format;
            }

			// TimeRulerFormat2 is a flat string on the theme, unlike the formats above, which sit
			// on a style.
			foreach(string format in _cmbTimeFormat2.Items)
			{
				if (_cmbTimeFormat2.GetFormat(format) == Theme.TimeRulerFormat2)
				{
					_cmbTimeFormat2.SelectedIndex = _cmbTimeFormat2.FindStringExact(format);
                    break;
				}
			}
            if (_cmbTimeFormat2.SelectedIndex == -1)
            {
                _cmbTimeFormat2.Text = Theme.TimeRulerFormat2;
            }

            // timeline date format
            foreach (string format in _cmbTimeLineDateFormat.Items)
            {
                // The timeline date presets are only "D" and "d", so most custom date formats
                // reach the Text fallback below.
                if (_cmbTimeLineDateFormat.GetFormat(format) == Theme.TimeLine.Format)
                {
                    _cmbTimeLineDateFormat.SelectedIndex = _cmbTimeLineDateFormat.FindStringExact(format);
                    break;
                }
            }
            if (_cmbTimeLineDateFormat.SelectedIndex == -1)
            {
                _cmbTimeLineDateFormat.Text = Theme.TimeLine.Format;
            }

			// info format
			foreach(string format in _cmbInfoFormat.Items)
			{
				if (_cmbInfoFormat.GetFormat(format) == Theme.Info.Format)
				{
					_cmbInfoFormat.SelectedIndex = _cmbInfoFormat.FindStringExact(format);
                    break;
				}
			}
            if (_cmbInfoFormat.SelectedIndex == -1)
            {
                _cmbInfoFormat.Text = Theme.Info.Format;
            }

			// DayViewHeaderFormat
			foreach(string format in _cmbDayViewHeaderFormat.Items)
			{
				if (_cmbDayViewHeaderFormat.GetFormat(format) == Theme.DayViewDayName.Format)
				{
					_cmbDayViewHeaderFormat.SelectedIndex = _cmbDayViewHeaderFormat.FindStringExact(format);
                    break;
				}
			}
	
			// Same fallback: an unmatched day-view header format is shown as typed text.
			if (_cmbDayViewHeaderFormat.SelectedIndex == -1)
			{
				_cmbDayViewHeaderFormat.Text = Theme.DayViewDayName.Format;
			}
			_fpDayHeader.Value = Theme.DayViewDayName.Font;

			// Also read through _schedule.Theme rather than Theme.
			_cpFreeBorderColor.Value = _schedule.Theme.FreeHour.BorderColor;
			_tpDayHeaderBorder.Value = Theme.DayViewHeader.Border;
			_cpDayHeaderBorder.Value = Theme.DayViewHeader.BorderColor;
			_cpDayHeaderSelectedBackColor.Value = Theme.DayViewHeaderSelected.BackColor;
			_cpDayHeaderBackColor.Value = Theme.DayViewHeader.BackColor;

			// WeekDayFormat
			foreach(string format in _cmbWeekViewHeaderFormat.Items)
			{
				if (_cmbWeekViewHeaderFormat.GetFormat(format) == Theme.WeekDayHeader.Format)
				{
					_cmbWeekViewHeaderFormat.SelectedIndex = _cmbWeekViewHeaderFormat.FindStringExact(format);
                    break;
				}
			}
	
			if (_cmbWeekViewHeaderFormat.SelectedIndex == -1)
			{
					_cmbWeekViewHeaderFormat.Text = Theme.WeekDayHeader.Format;
			}

            _fpWeekDayHeader.Value = Theme.WeekDayHeader.Font;
			_chkEndTimeWeek.Checked = Theme.ShowEndTimeWeekView;

			_tpTodayBorder.Value = Theme.Today.Border;
			_cpTodayBorderColor.Value = Theme.Today.BorderColor;
			_chkShowTodayBorder.Checked = Theme.ShowTodayBorder;

			_fpMonthGrid.Value = Theme.MonthViewGridHeader.Font;

			// MonthViewGridHeaderFormat
			foreach(string format in _cmbMonthGridHeaderFormat.Items)
			{
				// Only "dddd" and "ddd" can match here; anything else goes to the Text fallback.
				if (_cmbMonthGridHeaderFormat.GetFormat(format) == Theme.MonthViewGridHeader.Format)
				{
					_cmbMonthGridHeaderFormat.SelectedIndex = _cmbMonthGridHeaderFormat.FindStringExact(format);
                    break;
				}
			}
	
			if (_cmbMonthGridHeaderFormat.SelectedIndex == -1)
			{
                _cmbMonthGridHeaderFormat.Text = Theme.MonthViewGridHeader.Format;
			}

			_fpGrid.Value = Theme.MonthDayHeader.Font;

			_chkWeekTabs.Checked = Theme.ShowWeekTabs;

			// ShowTimeMonthView both checks _chkTimeMonth and enables _chkEndTimeMonth, so the
			// end-time option can be used only while times are shown. The end-time box is still
			// loaded from the theme on the next line even when it is disabled.
			_chkEndTimeMonth.Enabled = _chkTimeMonth.Checked = Theme.ShowTimeMonthView;
			_chkEndTimeMonth.Checked = Theme.ShowEndTimeMonthView;

			// MonthViewMonthHeaderFormat
			foreach(string format in _cmbMonthDayHeaderFormat.Items)
			{
				if (_cmbMonthDayHeaderFormat.GetFormat(format) == Theme.MonthDayHeader.Format)
				{
					_cmbMonthDayHeaderFormat.SelectedIndex = _cmbMonthDayHeaderFormat.FindStringExact(format);
                    break;
				}
			}
	
			if (_cmbMonthDayHeaderFormat.SelectedIndex == -1)
			{
				_cmbMonthDayHeaderFormat.Text = Theme.MonthDayHeader.Format;
			}

            // ShortMonthDayFormat
            foreach (string format in _cmbShortMonthDayFormat.Items)
            {
                // An unmatched short day format falls back to Text below, like the other pickers.
                if (_cmbShortMonthDayFormat.GetFormat(format) == Theme.ShortMonthDayFormat)
                {
                    _cmbShortMonthDayFormat.SelectedIndex = _cmbShortMonthDayFormat.FindStringExact(format);
                    break;
                }
            }

            if (_cmbShortMonthDayFormat.SelectedIndex == -1)
            {
                _cmbShortMonthDayFormat.Text = Theme.ShortMonthDayFormat;
            }

			_fpTitle.Value = Theme.Title.Font;
			_fpInfo.Value = Theme.Info.Font;

			_cpTitle.Value = Theme.Title.ForeColor;
			_cpInfo.Value = Theme.Info.ForeColor;
			_taInfo.Value = Theme.Info.HorizontalAlignment;

			_ipRight.Value = Theme.TitleImage;

			InitPaletteCombo();
			// Index 0 is selected first as a fallback for when no palette entry matches.
			_cmbPalette.SelectedIndex = 0;

			foreach (SolidBrush sb in _cmbPalette.Items)
			{
				// System.Drawing.Color equality also compares whether a colour is named. A named
				// colour and an unnamed one with the same ARGB value do not match, and the
				// fallback at index 0 stays selected.
				if (Theme.CurrentPalette == sb.Color)
				{
					_cmbPalette.SelectedItem = sb;
					break;
				}
			}

			// Both border thickness values are read through _schedule.Theme.
			_tpCommonBorder.Value = _schedule.Theme.Common.Border;
			_tpDayViewBorder.Value = _schedule.Theme.FreeHour.Border;

			// Controls are editable only for Custom themes, so built-in themes are shown
			// read-only.
			if (_theme.VisualStyle == VisualStyle.Custom)
			{
				EnableControls(true);
			}
			else
			{
				EnableControls(false);
			}
			// InitTree runs after all controls hold the theme's values and before _initTheme is
			// cleared.
			InitTree();

			_initTheme = false;
		} 
	}
}
