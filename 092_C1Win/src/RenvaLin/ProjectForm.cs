/*
 * Implements a fixed dialog for editing a Gantt view's schedule: project dates and which one
 * drives the schedule, default working times and days off, week and fiscal-year start, hours and
 * days per period, grid and chart date formats, and per-unit duration masks. LoadSchedule must run
 * before OK is pressed, because it stores the view that OnOK reads and fills every control from
 * it. The change handlers set flags recording what the user touched. OnOK turns those flags and
 * the control values into a ScheduleSettings and runs a ReplaceValueCommand with the old and new
 * settings. The day-off boxes follow the culture's week order, so GetDayCheckBox converts
 * Sunday-based day numbers to box positions.
 */
namespace C1.Win.RenvaLin
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Win.RenvaLin.Localization;
	using System.Collections.Generic;

	/// <summary>
	/// Cancel is both the form's CancelButton and a DialogResult.Cancel button, so it closes the
	/// dialog without reaching OnOK and applies nothing.
	/// </summary>
	internal class ProjectForm : System.Windows.Forms.Form
	{
		// members ....................................................

		private RenvaLin			_ganttView;
		/// <summary>
		/// Holds the culture's first day of week as a DayOfWeek number (Sunday = 0), set by
		/// LoadSchedule and used by GetDayCheckBox as the offset between absolute days and box
		/// positions.
		/// </summary>
		private int					_firstDayOfWeek;

		/// <summary>
		/// Re-entrancy guard shared by OnAllDaysChecked and OnDayChecked, so that checkbox updates
		/// made by one handler do not trigger the other.
		/// </summary>
		private bool				_allDaysMutating;
		
		/// <summary>
		/// Set only when the grid format text changes after loading; OnOK replaces the schedule's
		/// current grid format only when this is true.
		/// </summary>
		private bool				_gridDateMutating;
		private bool				_chartDateMutating;
		/// <summary>
		/// Set only by a committed user selection in cbWeekStart; without it OnOK keeps the
		/// schedule's existing first day of week.
		/// </summary>
		private bool				_weekStartMutating;
		/// <summary>
		/// When this is false and the working-times editor reports no change, OnOK closes without
		/// building or executing any command.
		/// </summary>
		private bool				_anyMutations;
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DateTimePicker dtpStartDate;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.DateTimePicker dtpFinishDate;
		private System.Windows.Forms.ComboBox cbScheduleFrom;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkDay0;
		private System.Windows.Forms.CheckBox chkDay1;
		private System.Windows.Forms.CheckBox chkDay2;
		private System.Windows.Forms.CheckBox chkDay3;
		private System.Windows.Forms.CheckBox chkDay4;
		private System.Windows.Forms.CheckBox chkDay5;
		private System.Windows.Forms.CheckBox chkDay6;
		private WorkingTimesEditor wtEditor;
		private System.Windows.Forms.CheckBox chkAll;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage page1;
		private System.Windows.Forms.TabPage page2;
		private System.Windows.Forms.TextBox txtChartDateFormat;
		private System.Windows.Forms.TextBox txtGridDateFormat;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox chkUseStartingYear;
		private System.Windows.Forms.ComboBox cbFYStart;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ComboBox cbWeekStart;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.NumericUpDown numDaysPerMonth;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.NumericUpDown numHoursPerWeek;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.NumericUpDown numHoursPerDay;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label labDateFormatNotes;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.Label lblDurFormats;
		private System.Windows.Forms.ComboBox cbMonths;
		private System.Windows.Forms.ComboBox cbWeeks;
		private System.Windows.Forms.ComboBox cbDays;
		private System.Windows.Forms.ComboBox cbHours;
		private System.Windows.Forms.ComboBox cbMins;
		private System.Windows.Forms.Label lblMonths;
		private System.Windows.Forms.Label lblWeeks;
		private System.Windows.Forms.Label lblDays;
		private System.Windows.Forms.Label lblHours;
		private System.Windows.Forms.Label lblMins;

		// construction and disposal ...................................

		public ProjectForm()
		{
			// InitializeComponent must run first because LocalizeUI and the item lists below write
			// to the controls it creates.
			InitializeComponent();
			LocalizeUI();
			// The designer's items are replaced so that item order, and therefore SelectedIndex,
			// matches the code: index 0 is start date and index 1 is finish date, as OnOK and
			// OnScheduleFromChanged expect.
			cbScheduleFrom.Items.Clear();
			cbScheduleFrom.Items.Add(Strings.Project.ProjectStartDate);
			cbScheduleFrom.Items.Add(Strings.Project.ProjectFinishDate);

			// Sunday to Saturday, so an index equals the DayOfWeek number; LoadSchedule and OnOK
			// translate between this index and the Forms Day enum.
			cbWeekStart.Items.Clear();
			cbWeekStart.Items.Add(Strings.Common.Day_Sunday);
			cbWeekStart.Items.Add(Strings.Common.Day_Monday);
			cbWeekStart.Items.Add(Strings.Common.Day_Tuesday);
			cbWeekStart.Items.Add(Strings.Common.Day_Wednesday);
			cbWeekStart.Items.Add(Strings.Common.Day_Thursday);
			cbWeekStart.Items.Add(Strings.Common.Day_Friday);
			cbWeekStart.Items.Add(Strings.Common.Day_Saturday);

			// January to December, so index 0 to 11 matches the FirstMonthOfFY switches in
			// LoadSchedule and OnOK.
			cbFYStart.Items.Clear();
			cbFYStart.Items.Add(Strings.Common.Month_January);
			cbFYStart.Items.Add(Strings.Common.Month_February);
			cbFYStart.Items.Add(Strings.Common.Month_March);
			cbFYStart.Items.Add(Strings.Common.Month_April);
			cbFYStart.Items.Add(Strings.Common.Month_May);
			cbFYStart.Items.Add(Strings.Common.Month_June);
			cbFYStart.Items.Add(Strings.Common.Month_July);
			cbFYStart.Items.Add(Strings.Common.Month_August);
			cbFYStart.Items.Add(Strings.Common.Month_September);
			cbFYStart.Items.Add(Strings.Common.Month_October);
			cbFYStart.Items.Add(Strings.Common.Month_November);
			cbFYStart.Items.Add(Strings.Common.Month_December);
		}

		/// <summary>
		/// Sets localized captions for the controls and rebuilds the five duration-mask lists. The
		/// day checkbox captions set here are later replaced by culture day names in LoadSchedule.
		/// </summary>
		private void LocalizeUI()
		{
			this.btnCancel.Text = Strings.Common.Cancel;
			this.btnOK.Text = Strings.Common.OK;
			this.label1.Text = Strings.Project.StartDate;
			this.label2.Text = Strings.Project.FinishDate;
			this.label4.Text = Strings.Project.ScheduleFrom;
			this.groupBox2.Text = Strings.Project.ProjectDates;
			this.groupBox4.Text = Strings.Project.DefaultWorkingTimes;
			this.groupBox1.Text = Strings.Project.DefaultDaysOff;
			this.chkAll.Text  = Strings.Common.AllDays;
			this.chkDay6.Text = Strings.Common.Day_Saturday;
			this.chkDay5.Text = Strings.Common.Day_Friday;
			this.chkDay4.Text = Strings.Common.Day_Thursday;
			this.chkDay3.Text = Strings.Common.Day_Wednesday;
			this.chkDay2.Text = Strings.Common.Day_Tuesday;
			this.chkDay1.Text = Strings.Common.Day_Monday;
			this.chkDay0.Text = Strings.Common.Day_Sunday;
			this.page1.Text    = Strings.Project.Schedule;
			this.page2.Text    = Strings.Project.CalendarOptions;
			this.label6.Text   = Strings.Project.WeeksStartOn;
			this.label10.Text  = Strings.Project.DaysPerMonth;
			this.label8.Text   = Strings.Project.HoursPerDay;
			this.label9.Text   = Strings.Project.HoursPerWeek;
			this.label3.Text   = Strings.Project.GridDateFormat;
			this.label5.Text   = Strings.Project.ChartDateFormat;
			this.labDateFormatNotes.Text = Strings.Project.DateFormatNotes;
			this.label7.Text   = Strings.Project.FiscalYearStartsIn;
			this.chkUseStartingYear.Text = Strings.Project.UseStartingYear;
			this.Text          = Strings.Project.Title;
			this.tabPage3.Text = Strings.Project.DurationFormatsTab;
			this.lblMonths.Text = Strings.Project.LblMonths;
			this.lblWeeks.Text = Strings.Project.LblWeeks;
			this.lblDays.Text = Strings.Project.LblDays;
			this.lblHours.Text = Strings.Project.LblHours;
			this.lblMins.Text = Strings.Project.LblMins;
			this.lblDurFormats.Text = Strings.Project.LblDurFormats;

			// Mask lists for durations, populate the combo boxes for these masks:
			cbMins.Items.Clear();
			// The first item in each list is the default label, which StoreDurationMask saves as
			// null and ColumnDateFormatInfo shows when no mask is stored.
			cbMins.Items.Add(Strings.Project.DurationMaskDefault);
			cbMins.Items.Add(Strings.Project.DurationMaskMins1);
			cbMins.Items.Add(Strings.Project.DurationMaskMins2);

			cbHours.Items.Clear();
			cbHours.Items.Add(Strings.Project.DurationMaskDefault);
			cbHours.Items.Add(Strings.Project.DurationMaskHours1);
			cbHours.Items.Add(Strings.Project.DurationMaskHours2);

			cbDays.Items.Clear();
			cbDays.Items.Add(Strings.Project.DurationMaskDefault);
			cbDays.Items.Add(Strings.Project.DurationMaskDays1);
			cbDays.Items.Add(Strings.Project.DurationMaskDays2);

			cbWeeks.Items.Clear();
			cbWeeks.Items.Add(Strings.Project.DurationMaskDefault);
			cbWeeks.Items.Add(Strings.Project.DurationMaskWeeks1);
			cbWeeks.Items.Add(Strings.Project.DurationMaskWeeks2);

			cbMonths.Items.Clear();
			cbMonths.Items.Add(Strings.Project.DurationMaskDefault);
			cbMonths.Items.Add(Strings.Project.DurationMaskMonths1);
			cbMonths.Items.Add(Strings.Project.DurationMaskMonths2);

		}

		/// <summary>
		/// Maps a Sunday-based day number to the checkbox at that day's position in the culture's
		/// week. Example: with Monday first (_firstDayOfWeek = 1), Sunday (0) gives n = -1, wraps
		/// to 6 and returns chkDay6, while Monday gives 0 and returns chkDay0.
		/// </summary>
		private CheckBox GetDayCheckBox(int dayIndex)
		{
			// compute relative index
			int n = dayIndex - _firstDayOfWeek;
			// Adding 7 once is enough because both values lie in 0 to 6, so the difference is
			// never below -6.
			if(n < 0)
			{
				n += 7;
			}
			switch(n)
			{
				case 0:	return chkDay0;
				case 1:	return chkDay1;
				case 2:	return chkDay2;
				case 3:	return chkDay3;
				case 4:	return chkDay4;
				case 5:	return chkDay5;
				// Covers n = 6, the last box in the week.
				default: return chkDay6;
			}
		}

		// public operations ..........................................
		internal void LoadSchedule(RenvaLin ganttView)
		{
			// Stored for OnOK and ColumnDateFormatInfo, which both reach the project through it.
			_ganttView = ganttView;
			this.Font = _ganttView.CreateDefaultFont();
			Schedule schedule = ganttView.Schedule;
			System.Globalization.DateTimeFormatInfo dtfi = ganttView.CultureInfo.DateTimeFormat;

			// DayNames is indexed by DayOfWeek value, with Sunday at index 0.
			string[] sw_days = dtfi.DayNames;

			int[] dayIndices = new int[7];

			int fd_of_week = (int)dtfi.FirstDayOfWeek;
			_firstDayOfWeek = fd_of_week;

			for(int i = 0; i < 7; i++)
			{
				// Rotates the week to start at the culture's first day. Example: FirstDayOfWeek =
				// Monday (1) gives 1,2,3,4,5,6,0, so chkDay0 reads Monday and chkDay6 reads
				// Sunday.
				dayIndices[i] = (fd_of_week + i)%7;
			}

			this.chkDay0.Text = sw_days[dayIndices[0]];
			this.chkDay1.Text = sw_days[dayIndices[1]];
			this.chkDay2.Text = sw_days[dayIndices[2]];
			this.chkDay3.Text = sw_days[dayIndices[3]];
			this.chkDay4.Text = sw_days[dayIndices[4]];
			this.chkDay5.Text = sw_days[dayIndices[5]];
			this.chkDay6.Text = sw_days[dayIndices[6]];

			// dates
			string dateFormat = schedule.GetDateFormat();
			// Setting SelectedIndex raises SelectedIndexChanged, so OnScheduleFromChanged enables
			// the matching date picker here. The cast relies on the enum values following the item
			// order: start is 0 and finish is 1.
			cbScheduleFrom.SelectedIndex = (int)ganttView.ScheduleFrom;
			
			// CustomFormat takes effect because the designer sets both pickers' Format to Custom.
			dtpStartDate.CustomFormat = dateFormat;
			dtpStartDate.Value = ganttView.StartDate;

			dtpFinishDate.CustomFormat = dateFormat;
			dtpFinishDate.Value = ganttView.FinishDate;
			
			// default days off
			WeekDays dayOff = schedule.DefaultDaysOff;

			// Each assignment that changes a box runs OnDayChecked, which keeps chkAll's tri-state
			// in step with the boxes as they load.
			this.GetDayCheckBox(0).Checked = (dayOff & WeekDays.Sunday) == WeekDays.Sunday;
			this.GetDayCheckBox(1).Checked = (dayOff & WeekDays.Monday) == WeekDays.Monday;
			this.GetDayCheckBox(2).Checked = (dayOff & WeekDays.Tuesday) == WeekDays.Tuesday;
			this.GetDayCheckBox(3).Checked = (dayOff & WeekDays.Wednesday) == WeekDays.Wednesday;
			this.GetDayCheckBox(4).Checked = (dayOff & WeekDays.Thursday) == WeekDays.Thursday;
			this.GetDayCheckBox(5).Checked = (dayOff & WeekDays.Friday) == WeekDays.Friday;
			this.GetDayCheckBox(6).Checked = (dayOff & WeekDays.Saturday) == WeekDays.Saturday;

			// working times
			this.wtEditor.LoadWorkingTimes(schedule.DefaultWorkingTimes);

			// The Forms Day enum numbers its days differently from the combo, so the value is
			// mapped case by case instead of being cast.
			switch (schedule.FirstDayOfWeek)
			{
				case System.Windows.Forms.Day.Sunday:
					this.cbWeekStart.SelectedIndex = 0;
					break;
				case System.Windows.Forms.Day.Monday:
					this.cbWeekStart.SelectedIndex = 1;
					break;
				case System.Windows.Forms.Day.Tuesday:
					this.cbWeekStart.SelectedIndex = 2;
					break;
				case System.Windows.Forms.Day.Wednesday:
					this.cbWeekStart.SelectedIndex = 3;
					break;
				case System.Windows.Forms.Day.Thursday:
					this.cbWeekStart.SelectedIndex = 4;
					break;
				case System.Windows.Forms.Day.Friday:
					this.cbWeekStart.SelectedIndex = 5;
					break;
				case System.Windows.Forms.Day.Saturday:
					this.cbWeekStart.SelectedIndex = 6;
					break;
				default:
					// Any other value, such as Day.Default, falls back to the culture's first day;
					// its DayOfWeek number matches the Sunday-first item order.
					cbWeekStart.SelectedIndex = (int)dtfi.FirstDayOfWeek;
					break;
			}

			// NumericUpDown throws when Value falls outside its range, so stored values must fit
			// the designer limits: at least 1 day per month, at most 24 hours per day and at most
			// 168 per week.
			this.numDaysPerMonth.Value = schedule.DaysPerMonth;
			this.numHoursPerDay.Value = Convert.ToDecimal(schedule.HoursPerDay);
			this.numHoursPerWeek.Value = Convert.ToDecimal(schedule.HoursPerWeek);

			this.txtGridDateFormat.Text = schedule.GetGridDateFormat();
			this.txtChartDateFormat.Text = schedule.GetChartDateFormat();

			switch (schedule.FirstMonthOfFY)
			{
				case FirstMonthOfFY.January:
					this.cbFYStart.SelectedIndex = 0;
					break;
				case FirstMonthOfFY.February:
					this.cbFYStart.SelectedIndex = 1;
					break;
				case FirstMonthOfFY.March:
					this.cbFYStart.SelectedIndex = 2;
					break;
				case FirstMonthOfFY.April:
					this.cbFYStart.SelectedIndex = 3;
					break;
				case FirstMonthOfFY.May:
					this.cbFYStart.SelectedIndex = 4;
					break;
				case FirstMonthOfFY.June:
					this.cbFYStart.SelectedIndex = 5;
					break;
				case FirstMonthOfFY.July:
					this.cbFYStart.SelectedIndex = 6;
					break;
				case FirstMonthOfFY.August:
					this.cbFYStart.SelectedIndex = 7;
					break;
				case FirstMonthOfFY.September:
					this.cbFYStart.SelectedIndex = 8;
					break;
				case FirstMonthOfFY.October:
					this.cbFYStart.SelectedIndex = 9;
					break;
				case FirstMonthOfFY.November:
					this.cbFYStart.SelectedIndex = 10;
					break;
				case FirstMonthOfFY.December:
					this.cbFYStart.SelectedIndex = 11;
					break;
			}
			this.chkUseStartingYear.Checked = schedule.UseStartingYearForFY;

			// Cleared only after the controls above are filled, because filling them fires the
			// same change handlers that set these flags.
			this._gridDateMutating = false;
			this._chartDateMutating = false;
			this._weekStartMutating = false;
			this._anyMutations = false;

			// A null stored mask is shown as the default label.
			cbMonths.Text = ColumnDateFormatInfo(DurationUnits.Months);
			cbWeeks.Text = ColumnDateFormatInfo(DurationUnits.Weeks);
			cbDays.Text = ColumnDateFormatInfo(DurationUnits.Days);
			cbHours.Text = ColumnDateFormatInfo(DurationUnits.Hours);
			cbMins.Text = ColumnDateFormatInfo(DurationUnits.Minutes);

		}

		/// <summary>
		/// Returns the project's stored mask for one duration unit, or the default label when there
		/// is none; this is the inverse of StoreDurationMask.
		/// </summary>
		private string ColumnDateFormatInfo(DurationUnits themeUnit)
		{
			return _ganttView.Project.GetColumnDurationMask(themeUnit) ?? Strings.Project.DurationMaskDefault;
		}

		/// <summary>
		/// Adds one unit's mask to the settings' column formats, storing null when the text equals
		/// the default label.
		/// </summary>
		private void StoreDurationMask(ScheduleSettings settingsToSet, DurationUnits themeUnit, Control controlToRead)
		{
			settingsToSet.ColumnDateFormats.Add(themeUnit, controlToRead.Text == Strings.Project.DurationMaskDefault ? null : controlToRead.Text);
		}

		private void OnOK(object sender, System.EventArgs e)
		{
			// Moving focus to OK first makes the control being edited lose focus, so values typed
			// but not yet committed are in place before the controls are read.
			this.ActiveControl = this.btnOK;

			// apply changes
			if(_anyMutations || wtEditor.IsModified)
			{
				// If the working intervals fail validation, this returns without closing, leaving
				// the dialog open for correction.
				if(!wtEditor.ValidateIntervals(Strings.Project.DefaultWorkingTimes))
				{
					return;
				}
				Schedule schedule = _ganttView.Schedule;
				// op captures the project's current settings; changes starts empty and is filled
				// from the controls, and the two are passed together to ReplaceValueCommand.
				ScheduleSettings op = new ScheduleSettings(_ganttView.Project, schedule);
				ScheduleSettings changes = new ScheduleSettings();
				// Gives changes a new mask dictionary for the five StoreDurationMask calls below
				// to fill, one key per unit.
				changes.SetColumnDurationMasks(new Dictionary<DurationUnits, string>());
				StoreDurationMask(changes, DurationUnits.Months, cbMonths);
				StoreDurationMask(changes, DurationUnits.Weeks, cbWeeks);
				StoreDurationMask(changes, DurationUnits.Days, cbDays);
				StoreDurationMask(changes, DurationUnits.Hours, cbHours);
				StoreDurationMask(changes, DurationUnits.Minutes, cbMins);


				// Only the date that drives the schedule is stored; the other picker's value is
				// ignored.
				if(cbScheduleFrom.SelectedIndex == 1)
				{
					changes.SetFrom(ScheduleFrom.ProjectFinishDate);
					changes.SetFinishDate(dtpFinishDate.Value);
				}
				else
				{
					changes.SetFrom(ScheduleFrom.ProjectStartDate);
					changes.SetStartDate(dtpStartDate.Value);
				}
				// The editor writes its intervals into the working-times collection that changes
				// exposes.
				this.wtEditor.SaveWorkingTimes(changes.GetWorkingTimes());
				
				// days off
				WeekDays daysOff = WeekDays.None;
				// GetDayCheckBox maps each Sunday-based day back to its box position, so the flags
				// come out right for any culture's week order.
				if(this.GetDayCheckBox(0).Checked)
				{
					daysOff |= WeekDays.Sunday;
				}
				if(this.GetDayCheckBox(1).Checked)
				{
					daysOff |= WeekDays.Monday;
				}
				if(this.GetDayCheckBox(2).Checked)
				{
					daysOff |= WeekDays.Tuesday;
				}
				if(this.GetDayCheckBox(3).Checked)
				{
					daysOff |= WeekDays.Wednesday;
				}
				if(this.GetDayCheckBox(4).Checked)
				{
					daysOff |= WeekDays.Thursday;
				}
				if(this.GetDayCheckBox(5).Checked)
				{
					daysOff |= WeekDays.Friday;
				}
				if(this.GetDayCheckBox(6).Checked)
				{
					daysOff |= WeekDays.Saturday;
				}
				changes.SetDefaultDaysOff(daysOff);

				// Copied first so the existing first day survives unless the user committed a
				// different week start.
				changes.SetFirstDayOfWeek(schedule.FirstDayOfWeek);

				// first day of week
				if (_weekStartMutating)
				{
					// Day.Default is kept if no item is selected.
					System.Windows.Forms.Day fd = Day.Default;
					switch(this.cbWeekStart.SelectedIndex)
					{
						case 0:	fd = System.Windows.Forms.Day.Sunday; break;
						case 1:	fd = System.Windows.Forms.Day.Monday; break;
						case 2:	fd = System.Windows.Forms.Day.Tuesday; break;
						case 3:	fd = System.Windows.Forms.Day.Wednesday; break;
						case 4:	fd = System.Windows.Forms.Day.Thursday; break;
						case 5: fd = System.Windows.Forms.Day.Friday; break;
						case 6:	fd = System.Windows.Forms.Day.Saturday; break;
					}
					changes.SetFirstDayOfWeek(fd);
				}

				changes.SetDaysPerMonth(Convert.ToInt32(this.numDaysPerMonth.Value));
				changes.setHoursPerDay(Convert.ToDouble(this.numHoursPerDay.Value));
				changes.setHoursPerWeek(Convert.ToDouble(this.numHoursPerWeek.Value));

				// grid date format
				changes.SetGridDateFormat(schedule.GridDateFormat);
				// chart date format
				changes.SetChartDateFormat(schedule.ChartDateFormat);

				// The schedule's current formats were copied just above; typed text replaces them
				// only when the matching box was edited after loading.
				if(_gridDateMutating)
				{
					changes.SetGridDateFormat(this.txtGridDateFormat.Text);
				}

				if(_chartDateMutating)
				{
					changes.SetChartDateFormat(this.txtChartDateFormat.Text);
				}

				// Starts from the current month so that an index outside 0 to 11, such as -1 when
				// nothing is selected, leaves it unchanged.
				FirstMonthOfFY fmfy = schedule.FirstMonthOfFY;
				switch(this.cbFYStart.SelectedIndex)
				{
					case 0: fmfy = FirstMonthOfFY.January; break;
					case 1: fmfy = FirstMonthOfFY.February; break;
					case 2: fmfy = FirstMonthOfFY.March; break;
					case 3: fmfy = FirstMonthOfFY.April; break;
					case 4: fmfy = FirstMonthOfFY.May; break;
					case 5: fmfy = FirstMonthOfFY.June; break;
					case 6: fmfy = FirstMonthOfFY.July; break;
					case 7: fmfy = FirstMonthOfFY.August; break;
					case 8: fmfy = FirstMonthOfFY.September; break;
					case 9: fmfy = FirstMonthOfFY.October; break;
					case 10: fmfy = FirstMonthOfFY.November; break;
					case 11: fmfy = FirstMonthOfFY.December; break;
				}
				changes.SetFirstMonthOfFY(fmfy);
				changes.SetUseStartingYearForFY(this.chkUseStartingYear.Checked);
				// execute
				new ReplaceValueCommand(_ganttView, op, changes).Execute();
			}
			// Closes whether or not anything was applied.
			this.Close();
		}

		/// <summary>
		/// Enables only the picker for the selected anchor: finish date for index 1, start date for
		/// anything else.
		/// </summary>
		private void OnScheduleFromChanged(object sender, System.EventArgs e)
		{
			if(this.cbScheduleFrom.SelectedIndex == 1)
			{
				this.dtpFinishDate.Enabled = true;
				this.dtpStartDate.Enabled = false;
			}
			else
			{
				this.dtpStartDate.Enabled = true;
				this.dtpFinishDate.Enabled = false;
			}
		}

		/// <summary>
		/// Shared handler for controls with no dedicated flag; it only marks that something
		/// changed.
		/// </summary>
		private void OnControlValuedChanged(object sender, System.EventArgs e)
		{
			this._anyMutations = true;
		}

		/// <summary>
		/// Copies chkAll's state to every day box. The guard makes the OnDayChecked calls raised by
		/// each assignment do nothing, so chkAll is not recomputed halfway through the loop.
		/// </summary>
		private void OnAllDaysChecked(object sender, System.EventArgs e)
		{
			if(this._allDaysMutating == false)
			{
				this._allDaysMutating = true;
				bool check = this.chkAll.Checked;
				this.chkDay0.Checked = check;
				this.chkDay1.Checked = check;
				this.chkDay2.Checked = check;
				this.chkDay3.Checked = check;
				this.chkDay4.Checked = check;
				this.chkDay5.Checked = check;
				this.chkDay6.Checked = check;
				this._allDaysMutating = false;
				this._anyMutations = true;
			}
		}

		/// <summary>
		/// Counts checked boxes (n0) and unchecked boxes (n1) and sets chkAll to match. Example: 2
		/// checked and 5 unchecked gives Indeterminate, and 7 checked gives Checked. The guard
		/// stops the change to chkAll from running OnAllDaysChecked, which would otherwise
		/// overwrite every box.
		/// </summary>
		private void OnDayChecked(object sender, System.EventArgs e)
		{
			if(this._allDaysMutating == false)
			{
				this._allDaysMutating = true;
				int n0 = 0;
				int n1 = 0;
				if(this.chkDay0.Checked) n0++;else n1++;
				if(this.chkDay1.Checked) n0++;else n1++;
				if(this.chkDay2.Checked) n0++;else n1++;
				if(this.chkDay3.Checked) n0++;else n1++;
				if(this.chkDay4.Checked) n0++;else n1++;
				if(this.chkDay5.Checked) n0++;else n1++;
				if(this.chkDay6.Checked) n0++;else n1++;

				if (n0 == 0)
				{
					this.chkAll.CheckState = CheckState.Unchecked;
				}
				else if (n1 == 0)
				{
					this.chkAll.CheckState = CheckState.Checked;
				}
				else
				{
					this.chkAll.CheckState = CheckState.Indeterminate;
				}
				this._allDaysMutating = false;
				this._anyMutations = true;
			}
		}

		/// <summary>
		/// Wired to SelectionChangeCommitted, which fires on user selection and not on
		/// LoadSchedule's SelectedIndex assignment, so loading never sets this flag.
		/// </summary>
		private void OnWeekStartChanged(object sender, System.EventArgs e)
		{
			this._weekStartMutating = true;
			this._anyMutations = true;
		}

		/// <summary>
		/// TextChanged also fires when LoadSchedule assigns the text, which is why LoadSchedule
		/// clears this flag afterwards.
		/// </summary>
		private void OnGridDateFormatChanged(object sender, EventArgs e)
		{
			this._gridDateMutating = true;
			this._anyMutations = true;
		}

		private void OnChartDateFormatChanged(object sender, EventArgs e)
		{
			this._chartDateMutating = true;
			this._anyMutations = true;
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectForm));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.dtpStartDate = new System.Windows.Forms.DateTimePicker();
			this.label2 = new System.Windows.Forms.Label();
			this.dtpFinishDate = new System.Windows.Forms.DateTimePicker();
			this.cbScheduleFrom = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.wtEditor = new WorkingTimesEditor();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkAll = new System.Windows.Forms.CheckBox();
			this.chkDay6 = new System.Windows.Forms.CheckBox();
			this.chkDay5 = new System.Windows.Forms.CheckBox();
			this.chkDay4 = new System.Windows.Forms.CheckBox();
			this.chkDay3 = new System.Windows.Forms.CheckBox();
			this.chkDay2 = new System.Windows.Forms.CheckBox();
			this.chkDay1 = new System.Windows.Forms.CheckBox();
			this.chkDay0 = new System.Windows.Forms.CheckBox();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.page1 = new System.Windows.Forms.TabPage();
			this.page2 = new System.Windows.Forms.TabPage();
			this.labDateFormatNotes = new System.Windows.Forms.Label();
			this.txtChartDateFormat = new System.Windows.Forms.TextBox();
			this.numDaysPerMonth = new System.Windows.Forms.NumericUpDown();
			this.txtGridDateFormat = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.numHoursPerWeek = new System.Windows.Forms.NumericUpDown();
			this.label9 = new System.Windows.Forms.Label();
			this.numHoursPerDay = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.chkUseStartingYear = new System.Windows.Forms.CheckBox();
			this.cbFYStart = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.cbWeekStart = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.lblDurFormats = new System.Windows.Forms.Label();
			this.cbMonths = new System.Windows.Forms.ComboBox();
			this.cbWeeks = new System.Windows.Forms.ComboBox();
			this.cbDays = new System.Windows.Forms.ComboBox();
			this.cbHours = new System.Windows.Forms.ComboBox();
			this.cbMins = new System.Windows.Forms.ComboBox();
			this.lblMonths = new System.Windows.Forms.Label();
			this.lblWeeks = new System.Windows.Forms.Label();
			this.lblDays = new System.Windows.Forms.Label();
			this.lblHours = new System.Windows.Forms.Label();
			this.lblMins = new System.Windows.Forms.Label();
			this.groupBox2.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.page1.SuspendLayout();
			this.page2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDaysPerMonth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numHoursPerWeek)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numHoursPerDay)).BeginInit();
			this.tabPage3.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(388, 271);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 22);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(388, 243);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(64, 22);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.OnOK);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 77);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(58, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Start Date:";
			// 
			// dtpStartDate
			// 
			this.dtpStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpStartDate.Location = new System.Drawing.Point(15, 93);
			this.dtpStartDate.Name = "dtpStartDate";
			this.dtpStartDate.Size = new System.Drawing.Size(150, 20);
			this.dtpStartDate.TabIndex = 3;
			this.dtpStartDate.ValueChanged += new System.EventHandler(this.OnControlValuedChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 122);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(63, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "Finish Date:";
			// 
			// dtpFinishDate
			// 
			this.dtpFinishDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpFinishDate.Location = new System.Drawing.Point(15, 138);
			this.dtpFinishDate.Name = "dtpFinishDate";
			this.dtpFinishDate.Size = new System.Drawing.Size(150, 20);
			this.dtpFinishDate.TabIndex = 5;
			this.dtpFinishDate.ValueChanged += new System.EventHandler(this.OnControlValuedChanged);
			// 
			// cbScheduleFrom
			// 
			this.cbScheduleFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbScheduleFrom.FormattingEnabled = true;
			this.cbScheduleFrom.Location = new System.Drawing.Point(15, 38);
			this.cbScheduleFrom.Name = "cbScheduleFrom";
			this.cbScheduleFrom.Size = new System.Drawing.Size(150, 21);
			this.cbScheduleFrom.TabIndex = 1;
			this.cbScheduleFrom.SelectedIndexChanged += new System.EventHandler(this.OnScheduleFromChanged);
			this.cbScheduleFrom.SelectionChangeCommitted += new System.EventHandler(this.OnControlValuedChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(12, 23);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(81, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "Schedule From:";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.dtpStartDate);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.cbScheduleFrom);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.dtpFinishDate);
			this.groupBox2.Location = new System.Drawing.Point(6, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(178, 169);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Project Dates";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.wtEditor);
			this.groupBox4.Location = new System.Drawing.Point(193, 8);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(237, 169);
			this.groupBox4.TabIndex = 1;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Default Working Times";
			// 
			// wtEditor
			// 
			this.wtEditor.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.wtEditor.Location = new System.Drawing.Point(14, 19);
			this.wtEditor.Name = "wtEditor";
			this.wtEditor.Size = new System.Drawing.Size(209, 139);
			this.wtEditor.TabIndex = 0;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkAll);
			this.groupBox1.Controls.Add(this.chkDay6);
			this.groupBox1.Controls.Add(this.chkDay5);
			this.groupBox1.Controls.Add(this.chkDay4);
			this.groupBox1.Controls.Add(this.chkDay3);
			this.groupBox1.Controls.Add(this.chkDay2);
			this.groupBox1.Controls.Add(this.chkDay1);
			this.groupBox1.Controls.Add(this.chkDay0);
			this.groupBox1.Location = new System.Drawing.Point(10, 224);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(365, 69);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Default Days Off";
			// 
			// chkAll
			// 
			this.chkAll.AutoSize = true;
			this.chkAll.Location = new System.Drawing.Point(273, 45);
			this.chkAll.Name = "chkAll";
			this.chkAll.Size = new System.Drawing.Size(67, 17);
			this.chkAll.TabIndex = 7;
			this.chkAll.Text = "(all days)";
			this.chkAll.UseVisualStyleBackColor = true;
			this.chkAll.CheckedChanged += new System.EventHandler(this.OnAllDaysChecked);
			// 
			// chkDay6
			// 
			this.chkDay6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkDay6.AutoSize = true;
			this.chkDay6.Location = new System.Drawing.Point(185, 45);
			this.chkDay6.Name = "chkDay6";
			this.chkDay6.Size = new System.Drawing.Size(68, 17);
			this.chkDay6.TabIndex = 6;
			this.chkDay6.Text = "Saturday";
			this.chkDay6.UseVisualStyleBackColor = true;
			this.chkDay6.CheckedChanged += new System.EventHandler(this.OnDayChecked);
			// 
			// chkDay5
			// 
			this.chkDay5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkDay5.AutoSize = true;
			this.chkDay5.Location = new System.Drawing.Point(98, 45);
			this.chkDay5.Name = "chkDay5";
			this.chkDay5.Size = new System.Drawing.Size(54, 17);
			this.chkDay5.TabIndex = 5;
			this.chkDay5.Text = "Friday";
			this.chkDay5.UseVisualStyleBackColor = true;
			this.chkDay5.CheckedChanged += new System.EventHandler(this.OnDayChecked);
			// 
			// chkDay4
			// 
			this.chkDay4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkDay4.AutoSize = true;
			this.chkDay4.Location = new System.Drawing.Point(10, 45);
			this.chkDay4.Name = "chkDay4";
			this.chkDay4.Size = new System.Drawing.Size(70, 17);
			this.chkDay4.TabIndex = 4;
			this.chkDay4.Text = "Thursday";
			this.chkDay4.UseVisualStyleBackColor = true;
			this.chkDay4.CheckedChanged += new System.EventHandler(this.OnDayChecked);
			// 
			// chkDay3
			// 
			this.chkDay3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkDay3.AutoSize = true;
			this.chkDay3.Location = new System.Drawing.Point(273, 23);
			this.chkDay3.Name = "chkDay3";
			this.chkDay3.Size = new System.Drawing.Size(83, 17);
			this.chkDay3.TabIndex = 3;
			this.chkDay3.Text = "Wednesday";
			this.chkDay3.UseVisualStyleBackColor = true;
			this.chkDay3.CheckedChanged += new System.EventHandler(this.OnDayChecked);
			// 
			// chkDay2
			// 
			this.chkDay2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkDay2.AutoSize = true;
			this.chkDay2.Location = new System.Drawing.Point(185, 23);
			this.chkDay2.Name = "chkDay2";
			this.chkDay2.Size = new System.Drawing.Size(67, 17);
			this.chkDay2.TabIndex = 2;
			this.chkDay2.Text = "Tuesday";
			this.chkDay2.UseVisualStyleBackColor = true;
			this.chkDay2.CheckedChanged += new System.EventHandler(this.OnDayChecked);
			// 
			// chkDay1
			// 
			this.chkDay1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkDay1.AutoSize = true;
			this.chkDay1.Location = new System.Drawing.Point(98, 23);
			this.chkDay1.Name = "chkDay1";
			this.chkDay1.Size = new System.Drawing.Size(64, 17);
			this.chkDay1.TabIndex = 1;
			this.chkDay1.Text = "Monday";
			this.chkDay1.UseVisualStyleBackColor = true;
			this.chkDay1.CheckedChanged += new System.EventHandler(this.OnDayChecked);
			// 
			// chkDay0
			// 
			this.chkDay0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chkDay0.AutoSize = true;
			this.chkDay0.Location = new System.Drawing.Point(10, 23);
			this.chkDay0.Name = "chkDay0";
			this.chkDay0.Size = new System.Drawing.Size(62, 17);
			this.chkDay0.TabIndex = 0;
			this.chkDay0.Text = "Sunday";
			this.chkDay0.UseVisualStyleBackColor = true;
			this.chkDay0.CheckedChanged += new System.EventHandler(this.OnDayChecked);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.page1);
			this.tabControl1.Controls.Add(this.page2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Location = new System.Drawing.Point(10, 10);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(444, 206);
			this.tabControl1.TabIndex = 0;
			// 
			// page1
			// 
			this.page1.Controls.Add(this.groupBox4);
			this.page1.Controls.Add(this.groupBox2);
			this.page1.Location = new System.Drawing.Point(4, 22);
			this.page1.Name = "tabPage1";
			this.page1.Padding = new System.Windows.Forms.Padding(3);
			this.page1.Size = new System.Drawing.Size(436, 180);
			this.page1.TabIndex = 0;
			this.page1.Text = "Schedule";
			this.page1.UseVisualStyleBackColor = true;
			// 
			// page2
			// 
			this.page2.Controls.Add(this.labDateFormatNotes);
			this.page2.Controls.Add(this.txtChartDateFormat);
			this.page2.Controls.Add(this.numDaysPerMonth);
			this.page2.Controls.Add(this.txtGridDateFormat);
			this.page2.Controls.Add(this.label5);
			this.page2.Controls.Add(this.label10);
			this.page2.Controls.Add(this.label3);
			this.page2.Controls.Add(this.numHoursPerWeek);
			this.page2.Controls.Add(this.label9);
			this.page2.Controls.Add(this.numHoursPerDay);
			this.page2.Controls.Add(this.label8);
			this.page2.Controls.Add(this.chkUseStartingYear);
			this.page2.Controls.Add(this.cbFYStart);
			this.page2.Controls.Add(this.label7);
			this.page2.Controls.Add(this.cbWeekStart);
			this.page2.Controls.Add(this.label6);
			this.page2.Location = new System.Drawing.Point(4, 22);
			this.page2.Name = "tabPage2";
			this.page2.Padding = new System.Windows.Forms.Padding(3);
			this.page2.Size = new System.Drawing.Size(436, 180);
			this.page2.TabIndex = 1;
			this.page2.Text = "Calendar Options";
			this.page2.UseVisualStyleBackColor = true;
			// 
			// labDateFormatNotes
			// 
			this.labDateFormatNotes.Location = new System.Drawing.Point(256, 111);
			this.labDateFormatNotes.Name = "labDateFormatNotes";
			this.labDateFormatNotes.Size = new System.Drawing.Size(160, 30);
			this.labDateFormatNotes.TabIndex = 15;
			this.labDateFormatNotes.Text = "*use the standard or custom date format specifiers";
			// 
			// txtChartDateFormat
			// 
			this.txtChartDateFormat.Location = new System.Drawing.Point(259, 88);
			this.txtChartDateFormat.Name = "txtChartDateFormat";
			this.txtChartDateFormat.Size = new System.Drawing.Size(155, 20);
			this.txtChartDateFormat.TabIndex = 11;
			this.txtChartDateFormat.TextChanged += new System.EventHandler(this.OnChartDateFormatChanged);
			// 
			// numDaysPerMonth
			// 
			this.numDaysPerMonth.Location = new System.Drawing.Point(20, 88);
			this.numDaysPerMonth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numDaysPerMonth.Name = "numDaysPerMonth";
			this.numDaysPerMonth.Size = new System.Drawing.Size(92, 20);
			this.numDaysPerMonth.TabIndex = 3;
			this.numDaysPerMonth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numDaysPerMonth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numDaysPerMonth.ValueChanged += new System.EventHandler(this.OnControlValuedChanged);
			// 
			// txtGridDateFormat
			// 
			this.txtGridDateFormat.Location = new System.Drawing.Point(259, 32);
			this.txtGridDateFormat.Name = "txtGridDateFormat";
			this.txtGridDateFormat.Size = new System.Drawing.Size(155, 20);
			this.txtGridDateFormat.TabIndex = 9;
			this.txtGridDateFormat.TextChanged += new System.EventHandler(this.OnGridDateFormatChanged);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(256, 72);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(100, 13);
			this.label5.TabIndex = 10;
			this.label5.Text = "Chart Date Format*:";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(17, 72);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(86, 13);
			this.label10.TabIndex = 2;
			this.label10.Text = "Days Per Month:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(256, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(94, 13);
			this.label3.TabIndex = 8;
			this.label3.Text = "Grid Date Format*:";
			// 
			// numHoursPerWeek
			// 
			this.numHoursPerWeek.DecimalPlaces = 2;
			this.numHoursPerWeek.Location = new System.Drawing.Point(141, 88);
			this.numHoursPerWeek.Maximum = new decimal(new int[] {
            168,
            0,
            0,
            0});
			this.numHoursPerWeek.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.numHoursPerWeek.Name = "numHoursPerWeek";
			this.numHoursPerWeek.Size = new System.Drawing.Size(92, 20);
			this.numHoursPerWeek.TabIndex = 7;
			this.numHoursPerWeek.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numHoursPerWeek.Value = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.numHoursPerWeek.ValueChanged += new System.EventHandler(this.OnControlValuedChanged);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(139, 72);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(89, 13);
			this.label9.TabIndex = 6;
			this.label9.Text = "Hours Per Week:";
			// 
			// numHoursPerDay
			// 
			this.numHoursPerDay.DecimalPlaces = 2;
			this.numHoursPerDay.Location = new System.Drawing.Point(141, 32);
			this.numHoursPerDay.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
			this.numHoursPerDay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.numHoursPerDay.Name = "numHoursPerDay";
			this.numHoursPerDay.Size = new System.Drawing.Size(92, 20);
			this.numHoursPerDay.TabIndex = 5;
			this.numHoursPerDay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numHoursPerDay.Value = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.numHoursPerDay.ValueChanged += new System.EventHandler(this.OnControlValuedChanged);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(139, 16);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(79, 13);
			this.label8.TabIndex = 4;
			this.label8.Text = "Hours Per Day:";
			// 
			// chkUseStartingYear
			// 
			this.chkUseStartingYear.Location = new System.Drawing.Point(129, 147);
			this.chkUseStartingYear.Name = "chkUseStartingYear";
			this.chkUseStartingYear.Size = new System.Drawing.Size(194, 22);
			this.chkUseStartingYear.TabIndex = 14;
			this.chkUseStartingYear.Text = "Use starting year for FY numbering";
			this.chkUseStartingYear.UseVisualStyleBackColor = true;
			this.chkUseStartingYear.CheckedChanged += new System.EventHandler(this.OnControlValuedChanged);
			// 
			// cbFYStart
			// 
			this.cbFYStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFYStart.FormattingEnabled = true;
			this.cbFYStart.Location = new System.Drawing.Point(20, 143);
			this.cbFYStart.Name = "cbFYStart";
			this.cbFYStart.Size = new System.Drawing.Size(92, 21);
			this.cbFYStart.TabIndex = 13;
			this.cbFYStart.SelectionChangeCommitted += new System.EventHandler(this.OnControlValuedChanged);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(17, 127);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(104, 13);
			this.label7.TabIndex = 12;
			this.label7.Text = "Fiscal Year Starts In:";
			// 
			// cbWeekStart
			// 
			this.cbWeekStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbWeekStart.FormattingEnabled = true;
			this.cbWeekStart.Location = new System.Drawing.Point(20, 32);
			this.cbWeekStart.Name = "cbWeekStart";
			this.cbWeekStart.Size = new System.Drawing.Size(92, 21);
			this.cbWeekStart.TabIndex = 1;
			this.cbWeekStart.SelectionChangeCommitted += new System.EventHandler(this.OnWeekStartChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(17, 16);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(86, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "Weeks Start On:";
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.lblDurFormats);
			this.tabPage3.Controls.Add(this.cbMonths);
			this.tabPage3.Controls.Add(this.cbWeeks);
			this.tabPage3.Controls.Add(this.cbDays);
			this.tabPage3.Controls.Add(this.cbHours);
			this.tabPage3.Controls.Add(this.cbMins);
			this.tabPage3.Controls.Add(this.lblMonths);
			this.tabPage3.Controls.Add(this.lblWeeks);
			this.tabPage3.Controls.Add(this.lblDays);
			this.tabPage3.Controls.Add(this.lblHours);
			this.tabPage3.Controls.Add(this.lblMins);
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage3.Size = new System.Drawing.Size(436, 180);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Duration formats";
			this.tabPage3.UseVisualStyleBackColor = true;
			this.tabPage3.TextChanged += new System.EventHandler(this.OnControlValuedChanged);
			// 
			// lblDurFormats
			// 
			this.lblDurFormats.Location = new System.Drawing.Point(259, 10);
			this.lblDurFormats.Name = "lblDurFormats";
			this.lblDurFormats.Size = new System.Drawing.Size(171, 167);
			this.lblDurFormats.TabIndex = 19;
			this.lblDurFormats.Text = resources.GetString("lblDurFormats.Text");
			// 
			// cbMonths
			// 
			this.cbMonths.FormattingEnabled = true;
			this.cbMonths.Items.AddRange(new object[] {
            "(Default)",
            "_MM-_d",
            "_MM-_d-hh"});
			this.cbMonths.Location = new System.Drawing.Point(94, 134);
			this.cbMonths.Name = "cbMonths";
			this.cbMonths.Size = new System.Drawing.Size(148, 21);
			this.cbMonths.TabIndex = 18;
			this.cbMonths.TextChanged += new System.EventHandler(this.OnControlValuedChanged);
			// 
			// cbWeeks
			// 
			this.cbWeeks.FormattingEnabled = true;
			this.cbWeeks.Items.AddRange(new object[] {
            "(Default)",
            "_ww-d",
            "_ww-d-hh"});
			this.cbWeeks.Location = new System.Drawing.Point(94, 107);
			this.cbWeeks.Name = "cbWeeks";
			this.cbWeeks.Size = new System.Drawing.Size(148, 21);
			this.cbWeeks.TabIndex = 17;
			this.cbWeeks.TextChanged += new System.EventHandler(this.OnControlValuedChanged);
			// 
			// cbDays
			// 
			this.cbDays.FormattingEnabled = true;
			this.cbDays.Items.AddRange(new object[] {
            "(Default)",
            "__d-hh",
            "__d-hh:mm"});
			this.cbDays.Location = new System.Drawing.Point(94, 80);
			this.cbDays.Name = "cbDays";
			this.cbDays.Size = new System.Drawing.Size(148, 21);
			this.cbDays.TabIndex = 16;
			this.cbDays.TextChanged += new System.EventHandler(this.OnControlValuedChanged);
			// 
			// cbHours
			// 
			this.cbHours.FormattingEnabled = true;
			this.cbHours.Items.AddRange(new object[] {
            "(Default)",
            "_hh:mm",
            "_hh hrs mm min"});
			this.cbHours.Location = new System.Drawing.Point(95, 53);
			this.cbHours.Name = "cbHours";
			this.cbHours.Size = new System.Drawing.Size(148, 21);
			this.cbHours.TabIndex = 15;
			this.cbHours.TextChanged += new System.EventHandler(this.OnControlValuedChanged);
			// 
			// cbMins
			// 
			this.cbMins.FormattingEnabled = true;
			this.cbMins.Items.AddRange(new object[] {
            "(Default)",
            "_mm:ss",
            "_mm min ss sec"});
			this.cbMins.Location = new System.Drawing.Point(94, 26);
			this.cbMins.Name = "cbMins";
			this.cbMins.Size = new System.Drawing.Size(148, 21);
			this.cbMins.TabIndex = 14;
			this.cbMins.TextChanged += new System.EventHandler(this.OnControlValuedChanged);
			// 
			// lblMonths
			// 
			this.lblMonths.AutoSize = true;
			this.lblMonths.Location = new System.Drawing.Point(18, 137);
			this.lblMonths.Name = "lblMonths";
			this.lblMonths.Size = new System.Drawing.Size(45, 13);
			this.lblMonths.TabIndex = 13;
			this.lblMonths.Text = "Months:";
			// 
			// lblWeeks
			// 
			this.lblWeeks.AutoSize = true;
			this.lblWeeks.Location = new System.Drawing.Point(18, 110);
			this.lblWeeks.Name = "lblWeeks";
			this.lblWeeks.Size = new System.Drawing.Size(44, 13);
			this.lblWeeks.TabIndex = 12;
			this.lblWeeks.Text = "Weeks:";
			// 
			// lblDays
			// 
			this.lblDays.AutoSize = true;
			this.lblDays.Location = new System.Drawing.Point(16, 83);
			this.lblDays.Name = "lblDays";
			this.lblDays.Size = new System.Drawing.Size(34, 13);
			this.lblDays.TabIndex = 11;
			this.lblDays.Text = "Days:";
			// 
			// lblHours
			// 
			this.lblHours.AutoSize = true;
			this.lblHours.Location = new System.Drawing.Point(16, 56);
			this.lblHours.Name = "lblHours";
			this.lblHours.Size = new System.Drawing.Size(38, 13);
			this.lblHours.TabIndex = 10;
			this.lblHours.Text = "Hours:";
			// 
			// lblMins
			// 
			this.lblMins.AutoSize = true;
			this.lblMins.Location = new System.Drawing.Point(15, 29);
			this.lblMins.Name = "lblMins";
			this.lblMins.Size = new System.Drawing.Size(47, 13);
			this.lblMins.TabIndex = 9;
			this.lblMins.Text = "Minutes:";
			// 
			// ProjectForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(463, 303);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProjectForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Project Information";
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tabControl1.ResumeLayout(false);
			this.page1.ResumeLayout(false);
			this.page2.ResumeLayout(false);
			this.page2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDaysPerMonth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numHoursPerWeek)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numHoursPerDay)).EndInit();
			this.tabPage3.ResumeLayout(false);
			this.tabPage3.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// Disposes the components container when disposing explicitly and the container exists,
		/// then lets the base form release its controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
	}
}
