/*
 * Provides a design-time floating editor for a calendar's settings: it loads a CalendarInfo into
 * date pickers, combo boxes and check boxes, and writes each user edit back to the same
 * CalendarInfo through SetValue. The constructors pick where the CalendarInfo comes from and which
 * component is named in change notifications, then call Initialize. Initialize fills the controls
 * with _initializing set, and every value handler checks that flag, so loading never writes back.
 * The Holidays and Weekend exceptions buttons open a DayCollectionForm on the list read from
 * CalendarInfo and then report that property as changed. The _inDropDown flag is set while a
 * picker drop-down or dialog is open, and the form closes itself when that child closes while the
 * application is inactive.
 */
using C1.MisaVia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Reflection;

namespace C1.Win.MisaVia.Design.Forms
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ScheduleSettingsForm : BaseFloatieForm
	{
		/// <summary>
		/// Only builds and localizes the controls; _ci and _component stay unset and Initialize is
		/// not run, so no settings are loaded.
		/// </summary>
		internal ScheduleSettingsForm()
		{
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.MisaVia.Localization.DesignStrings), this, GetType());
		}

		/// <summary>
		/// _ci must be read before Initialize runs, and Initialize must follow InitializeComponent
		/// and localization because it fills and relabels controls those calls create.
		/// </summary>
		internal ScheduleSettingsForm(MisaVia schedule)
		{
            _schedule = schedule;
            _ci = _schedule.CalendarInfo;
			_component = schedule;
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.MisaVia.Localization.DesignStrings), this, GetType());
			Initialize();
        }

		/// <summary>
		/// Reads settings from the calendar; change notifications go to the calendar's schedule
		/// when it has one, otherwise to the calendar itself, with the red warning label shown.
		/// </summary>
		internal ScheduleSettingsForm(C1Calendar calendar)
		{
			_calendar = calendar;
			_ci = _calendar.CalendarInfo;
			InitializeComponent();
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.MisaVia.Localization.DesignStrings), this, GetType());
			if (_calendar.Schedule != null)
			{
				_schedule = _calendar.Schedule;
				_component = _schedule;
			}
			else
			{
				_component = calendar;
				_lblDisabled.Visible = true;
			}
			Initialize();
		}

		protected override void ResetValuesToDefault()
		{
			base.ResetValuesToDefault();
		}

		/// <summary>
		/// Every control assignment here may raise a change event, and the date-picker and
		/// format-picker handlers are already attached by InitializeComponent; _initializing stays
		/// true until the end so those handlers skip SetValue.
		/// </summary>
		private void Initialize()
		{
			_initializing = true;

			linkResetToDefault.Visible = false;

			_dtpFirstDate.Value = _ci.FirstDate;
            _dtpLastDate.Value = _ci.LastDate;
			// Start and end day times are stored as offsets from midnight, so they are added to
			// today for display; the ValueChanged handlers subtract Today to get the offset back.
			// For example, a StartDayTime of 8:30 shows as 08:30.
			_dtpStart.Value = DateTime.Today.Add(_ci.StartDayTime);
			_dtpEnd.Value = DateTime.Today.Add(_ci.EndDayTime);
			// time scale
			_cmbTimeScale.Items.AddRange(new object[] { 
				string.Format(C1.Win.MisaVia.Localization.Strings.TimeSpanStrings.NMinutes, 5), 
				string.Format(C1.Win.MisaVia.Localization.Strings.TimeSpanStrings.NMinutes, 6), 
				string.Format(C1.Win.MisaVia.Localization.Strings.TimeSpanStrings.NMinutes, 10),
				string.Format(C1.Win.MisaVia.Localization.Strings.TimeSpanStrings.NMinutes, 15), 
				string.Format(C1.Win.MisaVia.Localization.Strings.TimeSpanStrings.NMinutes, 20), 
				string.Format(C1.Win.MisaVia.Localization.Strings.TimeSpanStrings.NMinutes, 30),
				C1.Win.MisaVia.Localization.Strings.TimeSpanStrings.OneHour,
				string.Format(C1.Win.MisaVia.Localization.Strings.TimeSpanStrings.NHours, 2)
			});
			// Picks the smallest listed scale that is at least the current one: 25 minutes is over
			// 20, giving index 5 (30 minutes); 45 minutes gives index 6 (one hour); anything up to
			// 5 minutes, including zero, stays at index 0, and anything over 60 gives index 7.
			int index = 0;
			if (_ci.TimeScale.TotalMinutes > 60)
				index = 7;
			else if (_ci.TimeScale.TotalMinutes > 30)
				index = 6;
			else if (_ci.TimeScale.TotalMinutes > 20)
				index = 5;
			else if (_ci.TimeScale.TotalMinutes > 15)
				index = 4;
			else if (_ci.TimeScale.TotalMinutes > 10)
				index = 3;
			else if (_ci.TimeScale.TotalMinutes > 6)
				index = 2;
			else if (_ci.TimeScale.TotalMinutes > 5)
				index = 1;
			// Set before the SelectedIndexChanged handler is attached below, so this selection
			// writes nothing back.
			_cmbTimeScale.SelectedIndex = index;

			// week base
            CultureInfo ci = CultureInfo.CurrentCulture;
			// Names are added in DayOfWeek order, Sunday first, so each item's index equals its
			// enum value; the cast in _cmbWeekStart_SelectedIndexChanged depends on this order.
			_cmbWeekStart.Items.AddRange(new object[] {
				CalendarInfo.GetDayOfWeekName(DayOfWeek.Sunday, ci),
				CalendarInfo.GetDayOfWeekName(DayOfWeek.Monday, ci),
				CalendarInfo.GetDayOfWeekName(DayOfWeek.Tuesday, ci),
				CalendarInfo.GetDayOfWeekName(DayOfWeek.Wednesday, ci),
				CalendarInfo.GetDayOfWeekName(DayOfWeek.Thursday, ci),
				CalendarInfo.GetDayOfWeekName(DayOfWeek.Friday, ci),
				CalendarInfo.GetDayOfWeekName(DayOfWeek.Saturday, ci)
			});
			_cmbWeekStart.SelectedIndex = (int)_ci.WeekStart;

			// work days
			_chk1.Text = CalendarInfo.GetDayOfWeekName(DayOfWeek.Sunday, ci);
			// Check boxes _chk1 to _chk7 map to Sunday through Saturday; the placeholder texts
			// from InitializeComponent are replaced with culture day names.
			_chk2.Text = CalendarInfo.GetDayOfWeekName(DayOfWeek.Monday, ci);
			_chk3.Text = CalendarInfo.GetDayOfWeekName(DayOfWeek.Tuesday, ci);
			_chk4.Text = CalendarInfo.GetDayOfWeekName(DayOfWeek.Wednesday, ci);
			_chk5.Text = CalendarInfo.GetDayOfWeekName(DayOfWeek.Thursday, ci);
			_chk6.Text = CalendarInfo.GetDayOfWeekName(DayOfWeek.Friday, ci);
			_chk7.Text = CalendarInfo.GetDayOfWeekName(DayOfWeek.Saturday, ci);

			// Each box is checked when its day is in the stored WorkDays set.
			_chk1.Checked = _ci.WorkDays.Contains(DayOfWeek.Sunday);
			_chk2.Checked = _ci.WorkDays.Contains(DayOfWeek.Monday);
			_chk3.Checked = _ci.WorkDays.Contains(DayOfWeek.Tuesday);
			_chk4.Checked = _ci.WorkDays.Contains(DayOfWeek.Wednesday);
			_chk5.Checked = _ci.WorkDays.Contains(DayOfWeek.Thursday);
			_chk6.Checked = _ci.WorkDays.Contains(DayOfWeek.Friday);
			_chk7.Checked = _ci.WorkDays.Contains(DayOfWeek.Saturday);

			// holidays/exceptions
			_holidays = _ci.Holidays;
			// Both lists are kept so the button handlers can pass them to DayCollectionForm later.
			_exceptions = _ci.WeekendExceptions;

			// wire
			_chk1.CheckedChanged += new System.EventHandler(_chk1_CheckedChanged);
			// All seven boxes share one handler, which rebuilds the whole set from every box
			// rather than applying a single change.
			_chk2.CheckedChanged += new System.EventHandler(_chk1_CheckedChanged);
			_chk3.CheckedChanged += new System.EventHandler(_chk1_CheckedChanged);
			_chk4.CheckedChanged += new System.EventHandler(_chk1_CheckedChanged);
			_chk5.CheckedChanged += new System.EventHandler(_chk1_CheckedChanged);
			_chk6.CheckedChanged += new System.EventHandler(_chk1_CheckedChanged);
			_chk7.CheckedChanged += new System.EventHandler(_chk1_CheckedChanged);

			_dtpStart.ValueChanged += new System.EventHandler(_dtpStart_ValueChanged);
			_dtpEnd.ValueChanged += new System.EventHandler(_dtpEnd_ValueChanged);
			_cmbTimeScale.SelectedIndexChanged += new System.EventHandler(_cmbTimeScale_SelectedIndexChanged);
			_cmbWeekStart.SelectedIndexChanged += new System.EventHandler(_cmbWeekStart_SelectedIndexChanged);

			// Replaces the en-US culture set in InitializeComponent with the calendar's culture.
			_cmbTimeFormat.Culture = CalendarInfo.Culture;
			_cmbTimeFormat.DefaultValue = "t";
			_cmbTimeFormat.AddRange(new string[]{"T", "t", "h:mm", "h:mm tt"});
			_cmbTimeFormat.NeedValidation = true;
            
			// Selects the preset whose format from GetFormat equals the calendar's format string;
			// the loop stops at the first match.
			foreach (string timeFormat in _cmbTimeFormat.Items)
            {
                string format = _cmbTimeFormat.GetFormat(timeFormat);
                string calendarFormat = _ci.TimeFormatString;
                if (format == calendarFormat)
				{
					_cmbTimeFormat.SelectedIndex = _cmbTimeFormat.FindStringExact(timeFormat);
					break;
				}
			}

			// If no preset matched, the calendar's own format string is shown as free text.
			if (_cmbTimeFormat.SelectedIndex == -1)
			{
				_cmbTimeFormat.Text = _ci.TimeFormatString;
			}

            
            // Follows the same steps as the time format picker: preset list, match against
            // DateFormatString, free text when nothing matches.
            _cmbDateFormatString.Culture = CalendarInfo.Culture;
			_cmbDateFormatString.DefaultValue = "d";
            _cmbDateFormatString.AddRange(new string[] { "d", "ddd MM/dd/yyyy", "dddd, MMMM dd", "MMMM dd", "dd MMMM" });
			_cmbDateFormatString.NeedValidation = true;

            foreach (string dateFormat in _cmbDateFormatString.Items)
            {
				string format = _cmbDateFormatString.GetFormat(dateFormat);
				string calendarFormat = _ci.DateFormatString;
				if (format == calendarFormat)
				{
					_cmbDateFormatString.SelectedIndex = _cmbDateFormatString.FindStringExact(dateFormat);
					break;
				}
			}
			if (_cmbDateFormatString.SelectedIndex == -1)
			{
				_cmbDateFormatString.Text = _ci.DateFormatString;
			}

            // From here on, each control change is written to _ci.
            _initializing = false;
            
		}

		/// <summary>
		/// Repaints only when the form was opened for a calendar; for a schedule it does nothing.
		/// </summary>
		protected override void FullRefresh()
		{
			if (_calendar != null)
			{
				_calendar.Refresh();
			}
		}

		#region Event handlers

		/// <summary>
		/// If the change service refuses the change, no dialog opens. _inDropDown marks a child
		/// window as open until form_FormClosed clears it. The Holidays change is reported against
		/// _ci after the dialog closes, whatever the dialog's result.
		/// </summary>
		private void _btnHolidays_Click(object sender, EventArgs e)
		{
			if (_floatieService != null && !_floatieService.OnComponentChanging(_component))
				return;
			Form frm = new DayCollectionForm(_holidays);
			frm.Text = C1.Win.MisaVia.Localization.DesignStrings.Misc.Holidays;
			frm.Location = this.Location;
			_inDropDown = true;
			frm.FormClosed += new FormClosedEventHandler(form_FormClosed);
			frm.TopMost = true;
			frm.ShowDialog();
			if (_floatieService != null)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(_ci)["Holidays"];
				_floatieService.OnComponentChanged(_ci, pd);
			}
		}

		/// <summary>
		/// Same steps as the Holidays button, for the WeekendExceptions list and property.
		/// </summary>
		private void _btnWeekendExceptions_Click(object sender, EventArgs e)
		{
			if (_floatieService != null && !_floatieService.OnComponentChanging(_component))
				return;
			Form frm = new DayCollectionForm(_exceptions);
			frm.Text = C1.Win.MisaVia.Localization.DesignStrings.Misc.WeekendExceptions;
			frm.Location = this.Location;
			_inDropDown = true;
			frm.FormClosed += new FormClosedEventHandler(form_FormClosed);
			frm.TopMost = true;
			frm.ShowDialog();
			if (_floatieService != null)
			{
				PropertyDescriptor pd = TypeDescriptor.GetProperties(_ci)["WeekendExceptions"];
				_floatieService.OnComponentChanged(_ci, pd);
			}
		}

		/// <summary>
		/// Removes exactly the handlers OnLoad attached, so drop-down tracking ends when the form
		/// closes.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			_dtpFirstDate.DropDown -= new EventHandler(_dtp_DropDown);
			_dtpFirstDate.CloseUp -= new EventHandler(_dtp_CloseUp);
			_dtpLastDate.DropDown -= new EventHandler(_dtp_DropDown);
			_dtpLastDate.CloseUp -= new EventHandler(_dtp_CloseUp);
		}

		/// <summary>
		/// Tracks the calendar drop-downs of both date pickers so _inDropDown is true while one is
		/// open.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			_dtpFirstDate.DropDown += new EventHandler(_dtp_DropDown);
			_dtpFirstDate.CloseUp += new EventHandler(_dtp_CloseUp);
			_dtpLastDate.DropDown += new EventHandler(_dtp_DropDown);
			_dtpLastDate.CloseUp += new EventHandler(_dtp_CloseUp);
		}

		/// <summary>
		/// When the dialog closes while another application is active, this form closes as well.
		/// </summary>
		private void form_FormClosed(object sender, FormClosedEventArgs e)
		{
			_inDropDown = false;
			if (!C1.Util.Design.Floaties.Util.InActiveApplication)
				Close();
		}

		private void _dtp_DropDown(object sender, EventArgs e)
		{
			_inDropDown = true;
		}

		/// <summary>
		/// Closing a date picker's calendar while the application is inactive also closes this
		/// form.
		/// </summary>
		private void _dtp_CloseUp(object sender, EventArgs e)
		{
			_inDropDown = false;
			if (!C1.Util.Design.Floaties.Util.InActiveApplication)
				Close();
		}

		/// <summary>
		/// Builds a fresh WorkDays from every box; if all are unchecked, an empty set is written.
		/// </summary>
		private void _chk1_CheckedChanged(object sender, EventArgs e)
		{
			if (!_initializing)
			{
				WorkDays wd = new WorkDays();
				if (_chk1.Checked) wd.Add(DayOfWeek.Sunday);
				if (_chk2.Checked) wd.Add(DayOfWeek.Monday);
				if (_chk3.Checked) wd.Add(DayOfWeek.Tuesday);
				if (_chk4.Checked) wd.Add(DayOfWeek.Wednesday);
				if (_chk5.Checked) wd.Add(DayOfWeek.Thursday);
				if (_chk6.Checked) wd.Add(DayOfWeek.Friday);
				if (_chk7.Checked) wd.Add(DayOfWeek.Saturday);
				SetValue(_ci, "WorkDays", wd);
			}
		}

		/// <summary>
		/// Reverses the index table used in Initialize; the default of 5 covers index 0 and any
		/// index not listed.
		/// </summary>
		private void _cmbTimeScale_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_initializing)
			{
				int mins = 5;
				switch (_cmbTimeScale.SelectedIndex)
				{
					case 1:
						mins = 6;
						break;
					case 2:
						mins = 10;
						break;
					case 3:
						mins = 15;
						break;
					case 4:
						mins = 20;
						break;
					case 5:
						mins = 30;
						break;
					case 6:
						mins = 60;
						break;
					case 7:
						mins = 120;
						break;
				}
				SetValue(_ci, "TimeScale", TimeSpan.FromMinutes(mins));
 			}
		}

		private void _cmbWeekStart_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_initializing)
			{
				// The cast relies on the week-start items being in Sunday-to-Saturday order.
				SetValue(_ci, "WeekStart", (DayOfWeek)_cmbWeekStart.SelectedIndex);
			}
		}

        private void _dtpStart_ValueChanged(object sender, EventArgs e)
        {
			if (!_initializing)
			{
				// Subtracting today leaves the time of day; a picker showing 17:00 stores a
				// 17-hour TimeSpan.
				SetValue(_ci, "StartDayTime", _dtpStart.Value - DateTime.Today);
			}
		}

		private void _dtpEnd_ValueChanged(object sender, EventArgs e)
		{
			if (!_initializing)
			{
				SetValue(_ci, "EndDayTime", _dtpEnd.Value - DateTime.Today);
			}
		}

		private void _cmbTimeFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
			if (!_initializing)
			{
				// Writes the format behind the chosen preset, not its display text.
				SetValue(_ci, "TimeFormatString", _cmbTimeFormat.GetSelectedFormat());
			}
		}

		private void _cmbTimeFormat_TextChanged(object sender, EventArgs e)
		{
			if (!_initializing)
			{
				// Runs on every keystroke, but writes only text that passes Validate, so
				// incomplete or invalid formats leave the stored value unchanged until Leave.
				if (_cmbTimeFormat.Validate(_cmbTimeFormat.GetFormat(_cmbTimeFormat.Text)))
				{
					SetValue(_ci, "TimeFormatString", _cmbTimeFormat.GetFormat(_cmbTimeFormat.Text));
				}
			}
		}

		/// <summary>
		/// On leaving the box, an invalid format shows an error naming the component and the
		/// property, then shows this form again and puts focus back on the box.
		/// </summary>
		private void _cmbTimeFormat_Leave(object sender, EventArgs e)
		{
			if (!_initializing)
			{
				string format = _cmbTimeFormat.GetFormat(_cmbTimeFormat.Text);
				if (_cmbTimeFormat.Validate(format))
				{
					SetValue(_ci, "TimeFormatString", format);
				}
				else
				{
					BaseDesigner.ShowErrorMessage(this, _component.Site.Name, format, "TimeFormatString", C1.Win.MisaVia.Localization.DesignStrings.Misc.Warning);
					Show();
					_cmbTimeFormat.Select();
				}
			}
		}

		private void _cmbDateFormatString_SelectedIndexChanged(object sender, EventArgs e)
        {
			if (!_initializing)
			{
				// Date format counterpart of the time format selection handler.
				SetValue(_ci, "DateFormatString", _cmbDateFormatString.GetSelectedFormat());
			}
		}

		private void _cmbDateFormatString_TextChanged(object sender, EventArgs e)
		{
			if (!_initializing)
			{
				// As with the time format, only text that passes Validate is written while typing.
				if (_cmbDateFormatString.Validate(_cmbDateFormatString.GetFormat(_cmbDateFormatString.Text)))
				{
					SetValue(_ci, "DateFormatString", _cmbDateFormatString.GetFormat(_cmbDateFormatString.Text));
				}
			}
		}

		private void _cmbDateFormatString_Leave(object sender, EventArgs e)
		{
			if (!_initializing)
			{
				// Same check as the time format Leave handler, against DateFormatString.
				string format = _cmbDateFormatString.GetFormat(_cmbDateFormatString.Text);
				if (_cmbDateFormatString.Validate(format))
				{
					SetValue(_ci, "DateFormatString", format);
				}
				else
				{
					BaseDesigner.ShowErrorMessage(this, _component.Site.Name, format, "DateFormatString", C1.Win.MisaVia.Localization.DesignStrings.Misc.Warning);
					Show();
					_cmbDateFormatString.Select();
				}
			}
		}

        private void _dtpFirstDate_ValueChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                // do not allow first date to be greater then last date
                if (_dtpFirstDate.Value >= _dtpLastDate.Value)
                {
                    // Keeps first date strictly before last date: if last is day N, first becomes
                    // day N-1. This assignment raises ValueChanged again, and that nested call
                    // passes the check and writes before the outer call writes the same value.
                    _dtpFirstDate.Value = _dtpLastDate.Value.AddDays(-1);
                }
                SetValue(_ci, "FirstDate", _dtpFirstDate.Value);
            }
		}

        private void _dtpLastDate_ValueChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                // do not allow last date to be lowwer then first date
                if (_dtpFirstDate.Value >= _dtpLastDate.Value)
                {
                    // Mirrors the first-date rule: last date becomes one day after first date,
                    // which re-raises this handler before the outer call writes.
                    _dtpLastDate.Value = _dtpFirstDate.Value.AddDays(1);
                }
                SetValue(_ci, "LastDate", _dtpLastDate.Value);
            }
		}

		#endregion

		#region Auto generated code

		/// <summary>
		/// Disposes the designer container when disposing, then lets the base form release its own
		/// resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the controls and attaches the date-picker, format-picker and button handlers;
		/// the remaining value handlers are attached later in Initialize.
		/// </summary>
		private void InitializeComponent()
		{
            this._chk1 = new System.Windows.Forms.CheckBox();
            this._chk4 = new System.Windows.Forms.CheckBox();
            this._chk7 = new System.Windows.Forms.CheckBox();
            this._lblDisabled = new System.Windows.Forms.Label();
            this._cmbWeekStart = new System.Windows.Forms.ComboBox();
            this._lblFirstDate = new System.Windows.Forms.Label();
            this._btnWeekendExceptions = new System.Windows.Forms.Button();
            this._btnHolidays = new System.Windows.Forms.Button();
            this._lblTimeScale = new System.Windows.Forms.Label();
            this._cmbTimeScale = new System.Windows.Forms.ComboBox();
            this._grpWorkDays = new System.Windows.Forms.GroupBox();
            this._chk6 = new System.Windows.Forms.CheckBox();
            this._chk5 = new System.Windows.Forms.CheckBox();
            this._chk3 = new System.Windows.Forms.CheckBox();
            this._chk2 = new System.Windows.Forms.CheckBox();
            this._lblWeekStart = new System.Windows.Forms.Label();
            this._dtpFirstDate = new System.Windows.Forms.DateTimePicker();
            this._lblStart = new System.Windows.Forms.Label();
            this._dtpStart = new System.Windows.Forms.DateTimePicker();
            this._lblEnd = new System.Windows.Forms.Label();
            this._dtpEnd = new System.Windows.Forms.DateTimePicker();
            this._cmbTimeFormat = new C1.Win.MisaVia.Design.FormatStringPicker();
            this.label34 = new System.Windows.Forms.Label();
            this._cmbDateFormatString = new C1.Win.MisaVia.Design.FormatStringPicker();
            this.label9 = new System.Windows.Forms.Label();
            this._dtpLastDate = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.panelCaption.SuspendLayout();
            this.panelContent.SuspendLayout();
            this._grpWorkDays.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCaption
            // 
            this.panelCaption.Size = new System.Drawing.Size(477, 18);
            // 
            // panelContent
            // 
            this.panelContent.AutoSize = true;
            this.panelContent.Controls.Add(this._dtpLastDate);
            this.panelContent.Controls.Add(this.label1);
            this.panelContent.Controls.Add(this._cmbDateFormatString);
            this.panelContent.Controls.Add(this.label9);
            this.panelContent.Controls.Add(this._cmbTimeFormat);
            this.panelContent.Controls.Add(this.label34);
            this.panelContent.Controls.Add(this._dtpEnd);
            this.panelContent.Controls.Add(this._lblEnd);
            this.panelContent.Controls.Add(this._dtpStart);
            this.panelContent.Controls.Add(this._lblStart);
            this.panelContent.Controls.Add(this._dtpFirstDate);
            this.panelContent.Controls.Add(this._lblWeekStart);
            this.panelContent.Controls.Add(this._grpWorkDays);
            this.panelContent.Controls.Add(this._btnHolidays);
            this.panelContent.Controls.Add(this._cmbTimeScale);
            this.panelContent.Controls.Add(this._lblTimeScale);
            this.panelContent.Controls.Add(this._btnWeekendExceptions);
            this.panelContent.Controls.Add(this._lblDisabled);
            this.panelContent.Controls.Add(this._lblFirstDate);
            this.panelContent.Controls.Add(this._cmbWeekStart);
            this.panelContent.Location = new System.Drawing.Point(0, 18);
            this.panelContent.Size = new System.Drawing.Size(477, 312);
            this.panelContent.TabIndex = 0;
            this.panelContent.Controls.SetChildIndex(this._cmbWeekStart, 0);
            this.panelContent.Controls.SetChildIndex(this._lblFirstDate, 0);
            this.panelContent.Controls.SetChildIndex(this._lblDisabled, 0);
            this.panelContent.Controls.SetChildIndex(this._btnWeekendExceptions, 0);
            this.panelContent.Controls.SetChildIndex(this._lblTimeScale, 0);
            this.panelContent.Controls.SetChildIndex(this._cmbTimeScale, 0);
            this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
            this.panelContent.Controls.SetChildIndex(this._btnHolidays, 0);
            this.panelContent.Controls.SetChildIndex(this._grpWorkDays, 0);
            this.panelContent.Controls.SetChildIndex(this._lblWeekStart, 0);
            this.panelContent.Controls.SetChildIndex(this._dtpFirstDate, 0);
            this.panelContent.Controls.SetChildIndex(this._lblStart, 0);
            this.panelContent.Controls.SetChildIndex(this._dtpStart, 0);
            this.panelContent.Controls.SetChildIndex(this._lblEnd, 0);
            this.panelContent.Controls.SetChildIndex(this._dtpEnd, 0);
            this.panelContent.Controls.SetChildIndex(this.label34, 0);
            this.panelContent.Controls.SetChildIndex(this._cmbTimeFormat, 0);
            this.panelContent.Controls.SetChildIndex(this.label9, 0);
            this.panelContent.Controls.SetChildIndex(this._cmbDateFormatString, 0);
            this.panelContent.Controls.SetChildIndex(this.label1, 0);
            this.panelContent.Controls.SetChildIndex(this._dtpLastDate, 0);
            // 
            // linkResetToDefault
            // 
            this.linkResetToDefault.Location = new System.Drawing.Point(4, 311);
            // 
            // labFormCaption
            // 
            this.labFormCaption.Size = new System.Drawing.Size(455, 14);
            this.labFormCaption.Text = "Calendar Settings";
            // 
            // _chk1
            // 
            this._chk1.AutoSize = true;
            this._chk1.Location = new System.Drawing.Point(10, 25);
            this._chk1.Name = "_chk1";
            this._chk1.Size = new System.Drawing.Size(80, 17);
            this._chk1.TabIndex = 0;
            this._chk1.Text = "checkBox1";
            this._chk1.UseVisualStyleBackColor = true;
            // 
            // _chk4
            // 
            this._chk4.AutoSize = true;
            this._chk4.Location = new System.Drawing.Point(366, 25);
            this._chk4.Name = "_chk4";
            this._chk4.Size = new System.Drawing.Size(80, 17);
            this._chk4.TabIndex = 3;
            this._chk4.Text = "checkBox4";
            this._chk4.UseVisualStyleBackColor = true;
            // 
            // _chk7
            // 
            this._chk7.AutoSize = true;
            this._chk7.Location = new System.Drawing.Point(248, 48);
            this._chk7.Name = "_chk7";
            this._chk7.Size = new System.Drawing.Size(80, 17);
            this._chk7.TabIndex = 6;
            this._chk7.Text = "checkBox7";
            this._chk7.UseVisualStyleBackColor = true;
            // 
            // _lblDisabled
            // 
            this._lblDisabled.ForeColor = System.Drawing.Color.Red;
            this._lblDisabled.Location = new System.Drawing.Point(347, 14);
            this._lblDisabled.Name = "_lblDisabled";
            this._lblDisabled.Size = new System.Drawing.Size(109, 60);
            this._lblDisabled.TabIndex = 19;
            this._lblDisabled.Text = "No MisaVia component available.";
            this._lblDisabled.Visible = false;
            // 
            // _cmbWeekStart
            // 
            this._cmbWeekStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbWeekStart.FormattingEnabled = true;
            this._cmbWeekStart.Location = new System.Drawing.Point(347, 102);
            this._cmbWeekStart.Name = "_cmbWeekStart";
            this._cmbWeekStart.Size = new System.Drawing.Size(108, 21);
            this._cmbWeekStart.TabIndex = 11;
            // 
            // _lblFirstDate
            // 
            this._lblFirstDate.AutoSize = true;
            this._lblFirstDate.Location = new System.Drawing.Point(12, 16);
            this._lblFirstDate.Name = "_lblFirstDate";
            this._lblFirstDate.Size = new System.Drawing.Size(57, 13);
            this._lblFirstDate.TabIndex = 0;
            this._lblFirstDate.Text = "&First date:";
            // 
            // _btnWeekendExceptions
            // 
            this._btnWeekendExceptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnWeekendExceptions.Location = new System.Drawing.Point(328, 277);
            this._btnWeekendExceptions.Name = "_btnWeekendExceptions";
            this._btnWeekendExceptions.Size = new System.Drawing.Size(140, 25);
            this._btnWeekendExceptions.TabIndex = 18;
            this._btnWeekendExceptions.Text = "&Weekend exceptions...";
            this._btnWeekendExceptions.UseVisualStyleBackColor = true;
            this._btnWeekendExceptions.Click += new System.EventHandler(this._btnWeekendExceptions_Click);
            // 
            // _btnHolidays
            // 
            this._btnHolidays.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnHolidays.Location = new System.Drawing.Point(180, 277);
            this._btnHolidays.Name = "_btnHolidays";
            this._btnHolidays.Size = new System.Drawing.Size(140, 25);
            this._btnHolidays.TabIndex = 17;
            this._btnHolidays.Text = "&Holidays...";
            this._btnHolidays.UseVisualStyleBackColor = true;
            this._btnHolidays.Click += new System.EventHandler(this._btnHolidays_Click);
            // 
            // _lblTimeScale
            // 
            this._lblTimeScale.AutoSize = true;
            this._lblTimeScale.Location = new System.Drawing.Point(246, 79);
            this._lblTimeScale.Name = "_lblTimeScale";
            this._lblTimeScale.Size = new System.Drawing.Size(60, 13);
            this._lblTimeScale.TabIndex = 8;
            this._lblTimeScale.Text = "Time s&cale:";
            // 
            // _cmbTimeScale
            // 
            this._cmbTimeScale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbTimeScale.Location = new System.Drawing.Point(348, 75);
            this._cmbTimeScale.Name = "_cmbTimeScale";
            this._cmbTimeScale.Size = new System.Drawing.Size(108, 21);
            this._cmbTimeScale.TabIndex = 9;
            // 
            // _grpWorkDays
            // 
            this._grpWorkDays.Controls.Add(this._chk7);
            this._grpWorkDays.Controls.Add(this._chk6);
            this._grpWorkDays.Controls.Add(this._chk5);
            this._grpWorkDays.Controls.Add(this._chk4);
            this._grpWorkDays.Controls.Add(this._chk3);
            this._grpWorkDays.Controls.Add(this._chk2);
            this._grpWorkDays.Controls.Add(this._chk1);
            this._grpWorkDays.Location = new System.Drawing.Point(12, 194);
            this._grpWorkDays.Name = "_grpWorkDays";
            this._grpWorkDays.Size = new System.Drawing.Size(453, 76);
            this._grpWorkDays.TabIndex = 16;
            this._grpWorkDays.TabStop = false;
            this._grpWorkDays.Text = "W&ork days";
            // 
            // _chk6
            // 
            this._chk6.AutoSize = true;
            this._chk6.Location = new System.Drawing.Point(128, 48);
            this._chk6.Name = "_chk6";
            this._chk6.Size = new System.Drawing.Size(80, 17);
            this._chk6.TabIndex = 5;
            this._chk6.Text = "checkBox6";
            this._chk6.UseVisualStyleBackColor = true;
            // 
            // _chk5
            // 
            this._chk5.AutoSize = true;
            this._chk5.Location = new System.Drawing.Point(10, 48);
            this._chk5.Name = "_chk5";
            this._chk5.Size = new System.Drawing.Size(80, 17);
            this._chk5.TabIndex = 4;
            this._chk5.Text = "checkBox5";
            this._chk5.UseVisualStyleBackColor = true;
            // 
            // _chk3
            // 
            this._chk3.AutoSize = true;
            this._chk3.Location = new System.Drawing.Point(248, 25);
            this._chk3.Name = "_chk3";
            this._chk3.Size = new System.Drawing.Size(80, 17);
            this._chk3.TabIndex = 2;
            this._chk3.Text = "checkBox3";
            this._chk3.UseVisualStyleBackColor = true;
            // 
            // _chk2
            // 
            this._chk2.AutoSize = true;
            this._chk2.Location = new System.Drawing.Point(128, 25);
            this._chk2.Name = "_chk2";
            this._chk2.Size = new System.Drawing.Size(80, 17);
            this._chk2.TabIndex = 1;
            this._chk2.Text = "checkBox2";
            this._chk2.UseVisualStyleBackColor = true;
            // 
            // _lblWeekStart
            // 
            this._lblWeekStart.AutoSize = true;
            this._lblWeekStart.Location = new System.Drawing.Point(246, 106);
            this._lblWeekStart.Name = "_lblWeekStart";
            this._lblWeekStart.Size = new System.Drawing.Size(64, 13);
            this._lblWeekStart.TabIndex = 10;
            this._lblWeekStart.Text = "&Week start:";
            // 
            // _dtpFirstDate
            // 
            this._dtpFirstDate.CausesValidation = false;
            this._dtpFirstDate.Location = new System.Drawing.Point(135, 12);
            this._dtpFirstDate.Name = "_dtpFirstDate";
            this._dtpFirstDate.Size = new System.Drawing.Size(201, 21);
            this._dtpFirstDate.TabIndex = 1;
            this._dtpFirstDate.ValueChanged += new System.EventHandler(this._dtpFirstDate_ValueChanged);
            // 
            // _lblStart
            // 
            this._lblStart.AutoSize = true;
            this._lblStart.Location = new System.Drawing.Point(12, 80);
            this._lblStart.Name = "_lblStart";
            this._lblStart.Size = new System.Drawing.Size(79, 13);
            this._lblStart.TabIndex = 4;
            this._lblStart.Text = "&Start day time:";
            // 
            // _dtpStart
            // 
            this._dtpStart.CustomFormat = "HH:mm";
            this._dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this._dtpStart.Location = new System.Drawing.Point(135, 76);
            this._dtpStart.Name = "_dtpStart";
            this._dtpStart.ShowUpDown = true;
            this._dtpStart.Size = new System.Drawing.Size(108, 21);
            this._dtpStart.TabIndex = 5;
            // 
            // _lblEnd
            // 
            this._lblEnd.AutoSize = true;
            this._lblEnd.Location = new System.Drawing.Point(12, 107);
            this._lblEnd.Name = "_lblEnd";
            this._lblEnd.Size = new System.Drawing.Size(73, 13);
            this._lblEnd.TabIndex = 6;
            this._lblEnd.Text = "&End day time:";
            // 
            // _dtpEnd
            // 
            this._dtpEnd.CustomFormat = "HH:mm";
            this._dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this._dtpEnd.Location = new System.Drawing.Point(135, 103);
            this._dtpEnd.Name = "_dtpEnd";
            this._dtpEnd.ShowUpDown = true;
            this._dtpEnd.Size = new System.Drawing.Size(108, 21);
            this._dtpEnd.TabIndex = 7;
            // 
            // _cmbTimeFormat
            // 
            this._cmbTimeFormat.Culture = new System.Globalization.CultureInfo("en-US");
            this._cmbTimeFormat.DefaultValue = "";
            this._cmbTimeFormat.FormattingEnabled = true;
            this._cmbTimeFormat.Location = new System.Drawing.Point(135, 140);
            this._cmbTimeFormat.Name = "_cmbTimeFormat";
            this._cmbTimeFormat.NeedValidation = false;
            this._cmbTimeFormat.Size = new System.Drawing.Size(321, 21);
            this._cmbTimeFormat.TabIndex = 13;
            this._cmbTimeFormat.SelectedIndexChanged += new System.EventHandler(this._cmbTimeFormat_SelectedIndexChanged);
            this._cmbTimeFormat.TextChanged += new System.EventHandler(this._cmbTimeFormat_TextChanged);
            this._cmbTimeFormat.Leave += new System.EventHandler(this._cmbTimeFormat_Leave);
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(12, 143);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(68, 13);
            this.label34.TabIndex = 12;
            this.label34.Text = "&Time format:";
            // 
            // _cmbDateFormatString
            // 
            this._cmbDateFormatString.Culture = new System.Globalization.CultureInfo("en-US");
            this._cmbDateFormatString.DefaultValue = "";
            this._cmbDateFormatString.FormattingEnabled = true;
            this._cmbDateFormatString.Location = new System.Drawing.Point(135, 167);
            this._cmbDateFormatString.Name = "_cmbDateFormatString";
            this._cmbDateFormatString.NeedValidation = false;
            this._cmbDateFormatString.Size = new System.Drawing.Size(321, 21);
            this._cmbDateFormatString.TabIndex = 15;
            this._cmbDateFormatString.SelectedIndexChanged += new System.EventHandler(this._cmbDateFormatString_SelectedIndexChanged);
            this._cmbDateFormatString.TextChanged += new System.EventHandler(this._cmbDateFormatString_TextChanged);
            this._cmbDateFormatString.Leave += new System.EventHandler(this._cmbDateFormatString_Leave);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(12, 170);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(69, 13);
            this.label9.TabIndex = 14;
            this.label9.Text = "&Date format:";
            // 
            // _dtpLastDate
            // 
            this._dtpLastDate.CausesValidation = false;
            this._dtpLastDate.Location = new System.Drawing.Point(135, 39);
            this._dtpLastDate.Name = "_dtpLastDate";
            this._dtpLastDate.Size = new System.Drawing.Size(202, 21);
            this._dtpLastDate.TabIndex = 3;
            this._dtpLastDate.ValueChanged += new System.EventHandler(this._dtpLastDate_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 43);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "&Last date:";
            // 
            // ScheduleSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(477, 330);
            this.Name = "ScheduleSettingsForm";
            this.Text = "ScheduleSettingsForm";
            this.panelCaption.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this._grpWorkDays.ResumeLayout(false);
            this._grpWorkDays.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion

		#region Fields
		/// <summary>
		/// Null when the form was opened for a calendar that has no schedule.
		/// </summary>
		private MisaVia _schedule;
		private C1Calendar _calendar;
		/// <summary>
		/// The settings object every control reads from and every handler writes to.
		/// </summary>
		private CalendarInfo _ci;
		/// <summary>
		/// True only while Initialize runs; handlers check it to skip writing back.
		/// </summary>
		private bool _initializing;
		private IContainer components;
		/// <summary>
		/// The list read from CalendarInfo.Holidays and passed to the holidays dialog.
		/// </summary>
		private List<DateTime> _holidays;
		/// <summary>
		/// The list read from CalendarInfo.WeekendExceptions and passed to the weekend exceptions
		/// dialog.
		/// </summary>
		private List<DateTime> _exceptions;
		private Label _lblDisabled;
		private Label _lblFirstDate;
		private ComboBox _cmbWeekStart;
		private GroupBox _grpWorkDays;
		private CheckBox _chk6;
		private CheckBox _chk5;
		private CheckBox _chk3;
		private CheckBox _chk2;
		private Button _btnHolidays;
		private ComboBox _cmbTimeScale;
		private Label _lblTimeScale;
		private Button _btnWeekendExceptions;
		private Label _lblWeekStart;
		private DateTimePicker _dtpFirstDate;
		private DateTimePicker _dtpEnd;
		private Label _lblEnd;
		private DateTimePicker _dtpStart;
		private Label _lblStart;
		private CheckBox _chk7;
		private CheckBox _chk4;
		private CheckBox _chk1;
		private FormatStringPicker _cmbTimeFormat;
		private Label label34;
		private FormatStringPicker _cmbDateFormatString;
		private Label label9;
        private DateTimePicker _dtpLastDate;
        private Label label1;
		#endregion
    }
}
