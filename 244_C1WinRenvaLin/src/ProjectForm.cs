/*
 * Shows a project's schedule settings in a tabbed dialog and writes the user's edits back through
 * a ChangeProjectCommand. AssignView must run before the form is shown: it stores the view, fills
 * every control from the view and its schedule, and then clears the edit flags. Change handlers
 * set _modified and, for the week start and the two date formats, their own flags, so OK knows
 * which values were touched. On OK, a ProjectState is built from the current project and another
 * from the controls, and both are handed to the command. The day-off check boxes are laid out from
 * the culture's first day of week, and GetCheckBox maps a Sunday-based day number onto them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.RenvaLin
{
	internal class ProjectForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set only by AssignView; btnOK_Click and GetDurationUnitMask read it, so the form must
		/// not be confirmed before AssignView has run.
		/// </summary>
		private RenvaLin _view;
		/// <summary>
		/// The culture's first day of week as an int, with 0 meaning Sunday; chkDay0 shows this
		/// day, and GetCheckBox offsets by it.
		/// </summary>
		private int _firstDayOfWeek;
		/// <summary>
		/// Re-entrancy guard shared by Checked_Changed and All_Changed, so that setting chkAll from
		/// the day boxes, or the day boxes from chkAll, does not bounce back into the other
		/// handler.
		/// </summary>
		private bool _inCheckedChanged;

		/// <summary>
		/// Set when the text box is edited; only then is its text written to the new state,
		/// otherwise the schedule's stored format is kept.
		/// </summary>
		private bool _gridDateFormatModified;
		private bool _chartDateFormatModified;
		/// <summary>
		/// Raised only on a committed user selection in cbWeekStart, never by the index set in
		/// AssignView.
		/// </summary>
		private bool _firstDayOfWeekModified;

		/// <summary>
		/// Any edit; when false and the working-times editor is unmodified, OK closes without
		/// running a command.
		/// </summary>
		private bool _modified;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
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
		private System.Windows.Forms.CheckBox chkDay6;
		private System.Windows.Forms.CheckBox chkDay5;
		private System.Windows.Forms.CheckBox chkDay4;
		private System.Windows.Forms.CheckBox chkDay3;
		private System.Windows.Forms.CheckBox chkDay2;
		private System.Windows.Forms.CheckBox chkDay1;
		private System.Windows.Forms.CheckBox chkDay0;
		private WorkingTimesEditor wtEditor;
		private System.Windows.Forms.CheckBox chkAll;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TextBox txtChartDateFormat;
		private System.Windows.Forms.TextBox txtGridDateFormat;
		private System.Windows.Forms.Label label5;
		private Label label3;
		private CheckBox chkUseStartingYear;
		private ComboBox cbFYStart;
		private Label label7;
		private ComboBox cbWeekStart;
		private Label label6;
		private NumericUpDown numHoursPerDay;
		private Label label8;
		private NumericUpDown numHoursPerWeek;
		private Label label9;
		private NumericUpDown numDaysPerMonth;
		private Label label10;
		private System.Windows.Forms.Label labDateFormatNotes;
		private System.Windows.Forms.TabPage tabPage3;
		private ComboBox cbMonths;
		private ComboBox cbWeeks;
		private ComboBox cbDays;
		private ComboBox cbHours;
		private ComboBox cbMins;
		private Label lblMonths;
		private Label lblWeeks;
		private Label lblDays;
		private Label lblHours;
		private Label lblMins;
		private Label lblDurFormats;

		public ProjectForm()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
			Localize();

			// Item order is relied on elsewhere: index 1 means schedule from finish date, and
			// AssignView sets the index straight from the ScheduleFrom enum's integer value.
			ComboBox.ObjectCollection items = this.cbScheduleFrom.Items;
			items.Clear();
			items.Add(Localization.Strings.Project.ProjectStartDate);
			items.Add(Localization.Strings.Project.ProjectFinishDate);

			// Sunday through Saturday at indexes 0 to 6, matching both switches on
			// cbWeekStart.SelectedIndex.
			ComboBox.ObjectCollection items1 = this.cbWeekStart.Items;
			items1.Clear();
			items1.Add(Localization.Strings.Common.Day_Sunday);
			items1.Add(Localization.Strings.Common.Day_Monday);
			items1.Add(Localization.Strings.Common.Day_Tuesday);
			items1.Add(Localization.Strings.Common.Day_Wednesday);
			items1.Add(Localization.Strings.Common.Day_Thursday);
			items1.Add(Localization.Strings.Common.Day_Friday);
			items1.Add(Localization.Strings.Common.Day_Saturday);

			// January through December at indexes 0 to 11, matching the FirstMonthOfFY switches.
			ComboBox.ObjectCollection items2 = this.cbFYStart.Items;
			items2.Clear();
			items2.Add(Localization.Strings.Common.Month_January);
			items2.Add(Localization.Strings.Common.Month_February);
			items2.Add(Localization.Strings.Common.Month_March);
			items2.Add(Localization.Strings.Common.Month_April);
			items2.Add(Localization.Strings.Common.Month_May);
			items2.Add(Localization.Strings.Common.Month_June);
			items2.Add(Localization.Strings.Common.Month_July);
			items2.Add(Localization.Strings.Common.Month_August);
			items2.Add(Localization.Strings.Common.Month_September);
			items2.Add(Localization.Strings.Common.Month_October);
			items2.Add(Localization.Strings.Common.Month_November);
			items2.Add(Localization.Strings.Common.Month_December);
		}

		private void Localize()
		{
			this.btnCancel.Text = Localization.Strings.Common.Cancel;
			this.btnOK.Text = Localization.Strings.Common.OK;
			this.label1.Text = Localization.Strings.Project.StartDate;
			this.label2.Text = Localization.Strings.Project.FinishDate;
			this.label4.Text = Localization.Strings.Project.ScheduleFrom;
			this.groupBox2.Text = Localization.Strings.Project.ProjectDates;
			this.groupBox4.Text = Localization.Strings.Project.DefaultWorkingTimes;
			this.groupBox1.Text = Localization.Strings.Project.DefaultDaysOff;
			this.chkAll.Text = Localization.Strings.Common.AllDays;
			this.chkDay6.Text = Localization.Strings.Common.Day_Saturday;
			this.chkDay5.Text = Localization.Strings.Common.Day_Friday;
			this.chkDay4.Text = Localization.Strings.Common.Day_Thursday;
			this.chkDay3.Text = Localization.Strings.Common.Day_Wednesday;
			this.chkDay2.Text = Localization.Strings.Common.Day_Tuesday;
			this.chkDay1.Text = Localization.Strings.Common.Day_Monday;
			this.chkDay0.Text = Localization.Strings.Common.Day_Sunday;
			this.tabPage1.Text = Localization.Strings.Project.Schedule;
			this.tabPage2.Text = Localization.Strings.Project.CalendarOptions;
			this.label6.Text = Localization.Strings.Project.WeeksStartOn;
			this.label10.Text = Localization.Strings.Project.DaysPerMonth;
			this.label8.Text = Localization.Strings.Project.HoursPerDay;
			this.label9.Text = Localization.Strings.Project.HoursPerWeek;
			this.label3.Text = Localization.Strings.Project.GridDateFormat;
			this.label5.Text = Localization.Strings.Project.ChartDateFormat;
			this.labDateFormatNotes.Text = Localization.Strings.Project.DateFormatNotes;
			this.label7.Text = Localization.Strings.Project.FiscalYearStartsIn;
			this.chkUseStartingYear.Text = Localization.Strings.Project.UseStartingYear;
			this.Text = Localization.Strings.Project.Title;

			this.tabPage3.Text = Localization.Strings.Project.DurationFormatsTab;
			this.lblMonths.Text = Localization.Strings.Project.LblMonths;
			this.lblWeeks.Text = Localization.Strings.Project.LblWeeks;
			this.lblDays.Text = Localization.Strings.Project.LblDays;
			this.lblHours.Text = Localization.Strings.Project.LblHours;
			this.lblMins.Text = Localization.Strings.Project.LblMins;
			this.lblDurFormats.Text = Localization.Strings.Project.LblDurFormats;

			// Each duration list starts with the localized default placeholder, which
			// SetDurationUnitMask stores as null and GetDurationUnitMask shows for null.
			this.cbMins.Items.Clear();
			this.cbMins.Items.Add(Localization.Strings.Project.DurationMaskDefault);
			this.cbMins.Items.Add(Localization.Strings.Project.DurationMaskMins1);
			this.cbMins.Items.Add(Localization.Strings.Project.DurationMaskMins2);

			this.cbHours.Items.Clear();
			this.cbHours.Items.Add(Localization.Strings.Project.DurationMaskDefault);
			this.cbHours.Items.Add(Localization.Strings.Project.DurationMaskHours1);
			this.cbHours.Items.Add(Localization.Strings.Project.DurationMaskHours2);

			this.cbDays.Items.Clear();
			this.cbDays.Items.Add(Localization.Strings.Project.DurationMaskDefault);
			this.cbDays.Items.Add(Localization.Strings.Project.DurationMaskDays1);
			this.cbDays.Items.Add(Localization.Strings.Project.DurationMaskDays2);

			this.cbWeeks.Items.Clear();
			this.cbWeeks.Items.Add(Localization.Strings.Project.DurationMaskDefault);
			this.cbWeeks.Items.Add(Localization.Strings.Project.DurationMaskWeeks1);
			this.cbWeeks.Items.Add(Localization.Strings.Project.DurationMaskWeeks2);

			this.cbMonths.Items.Clear();
			this.cbMonths.Items.Add(Localization.Strings.Project.DurationMaskDefault);
			this.cbMonths.Items.Add(Localization.Strings.Project.DurationMaskMonths1);
			this.cbMonths.Items.Add(Localization.Strings.Project.DurationMaskMonths2);
		}

		/// <summary>
		/// Takes a Sunday-based day number (0 to 6) and returns the check box that shows it. For
		/// example, with _firstDayOfWeek 1 (Monday), day 0 gives index -1, wrapped to 6, so Sunday
		/// is chkDay6; day 3 gives index 2, chkDay2.
		/// </summary>
		private CheckBox GetCheckBox(int day)
		{
			int index = day - _firstDayOfWeek;
			if (index < 0)
				index += 7;

			switch (index)
			{
				case 0: return chkDay0;
				case 1: return chkDay1;
				case 2: return chkDay2;
				case 3: return chkDay3;
				case 4: return chkDay4;
				case 5: return chkDay5;
				// Covers index 6 and any value the subtraction could not bring into 0 to 5.
				default: return chkDay6;
			}
		}

		internal void AssignView(RenvaLin view)
		{
			this._view = view;
			Font = _view.GetDialogFont();

			Schedule schedule = view.Schedule;

			System.Globalization.DateTimeFormatInfo dtFormat = view.CultureInfo.DateTimeFormat;

			// map[i] is the culture day shown in slot i; with first day 1 it is 1,2,3,4,5,6,0, so
			// the boxes read Monday to Sunday.
			string[] dayNames = dtFormat.DayNames;
			int[] map = new int[7];
			int firstDayOfWeek = (int)dtFormat.FirstDayOfWeek;
			_firstDayOfWeek = firstDayOfWeek;

			for (int i = 0; i < 7; i++)
				map[i] = (firstDayOfWeek + i) % 7;

			chkDay0.Text = dayNames[map[0]];
			chkDay1.Text = dayNames[map[1]];
			chkDay2.Text = dayNames[map[2]];
			chkDay3.Text = dayNames[map[3]];
			chkDay4.Text = dayNames[map[4]];
			chkDay5.Text = dayNames[map[5]];
			chkDay6.Text = dayNames[map[6]];

			string dateFormat = schedule.GetDateFormat();

			// Setting the index raises SelectedIndexChanged, which enables the matching date
			// picker; SelectionChangeCommitted, and so value_Changed, is raised only by user
			// selection.
			cbScheduleFrom.SelectedIndex = (int)view.ScheduleFrom;

			dtpStartDate.CustomFormat = dateFormat;
			dtpStartDate.Value = view.StartDate;

			dtpFinishDate.CustomFormat = dateFormat;
			dtpFinishDate.Value = view.FinishDate;

			WeekDays daysOff = schedule.DefaultDaysOff;
			// Each WeekDays flag goes to the box found by GetCheckBox, so the mask is read
			// correctly whatever order the boxes are shown in; each assignment also runs
			// Checked_Changed, which keeps chkAll in step.
			GetCheckBox(0).Checked = (daysOff & WeekDays.Sunday) == WeekDays.Sunday;
			GetCheckBox(1).Checked = (daysOff & WeekDays.Monday) == WeekDays.Monday;
			GetCheckBox(2).Checked = (daysOff & WeekDays.Tuesday) == WeekDays.Tuesday;
			GetCheckBox(3).Checked = (daysOff & WeekDays.Wednesday) == WeekDays.Wednesday;
			GetCheckBox(4).Checked = (daysOff & WeekDays.Thursday) == WeekDays.Thursday;
			GetCheckBox(5).Checked = (daysOff & WeekDays.Friday) == WeekDays.Friday;
			GetCheckBox(6).Checked = (daysOff & WeekDays.Saturday) == WeekDays.Saturday;

			wtEditor.SetWorkingTimes(schedule.DefaultWorkingTimes);

			// Day.Default, or any value not listed, falls back to the culture's first day, whose
			// int value (Sunday 0) matches the combo order.
			switch (schedule.FirstDayOfWeek)
			{
				case System.Windows.Forms.Day.Sunday: cbWeekStart.SelectedIndex = 0; break;
				case System.Windows.Forms.Day.Monday: cbWeekStart.SelectedIndex = 1; break;
				case System.Windows.Forms.Day.Tuesday: cbWeekStart.SelectedIndex = 2; break;
				case System.Windows.Forms.Day.Wednesday: cbWeekStart.SelectedIndex = 3; break;
				case System.Windows.Forms.Day.Thursday: cbWeekStart.SelectedIndex = 4; break;
				case System.Windows.Forms.Day.Friday: cbWeekStart.SelectedIndex = 5; break;
				case System.Windows.Forms.Day.Saturday: cbWeekStart.SelectedIndex = 6; break;
				default: cbWeekStart.SelectedIndex = (int)dtFormat.FirstDayOfWeek; break;
			}

			// NumericUpDown rejects values outside its Minimum and Maximum, so the schedule's
			// values must fall inside the designer ranges.
			numDaysPerMonth.Value = (decimal)schedule.DaysPerMonth;
			numHoursPerDay.Value = Convert.ToDecimal(schedule.HoursPerDay);
			numHoursPerWeek.Value = Convert.ToDecimal(schedule.HoursPerWeek);

			// Shows the effective formats from the Get methods, while OK writes back the stored
			// GridDateFormat and ChartDateFormat unless the box was edited.
			txtGridDateFormat.Text = schedule.GetGridDateFormat();
			txtChartDateFormat.Text = schedule.GetChartDateFormat();

			switch (schedule.FirstMonthOfFY)
			{
				case FirstMonthOfFY.January: cbFYStart.SelectedIndex = 0; break;
				case FirstMonthOfFY.February: cbFYStart.SelectedIndex = 1; break;
				case FirstMonthOfFY.March: cbFYStart.SelectedIndex = 2; break;
				case FirstMonthOfFY.April: cbFYStart.SelectedIndex = 3; break;
				case FirstMonthOfFY.May: cbFYStart.SelectedIndex = 4; break;
				case FirstMonthOfFY.June: cbFYStart.SelectedIndex = 5; break;
				case FirstMonthOfFY.July: cbFYStart.SelectedIndex = 6; break;
				case FirstMonthOfFY.August: cbFYStart.SelectedIndex = 7; break;
				case FirstMonthOfFY.September: cbFYStart.SelectedIndex = 8; break;
				case FirstMonthOfFY.October: cbFYStart.SelectedIndex = 9; break;
				case FirstMonthOfFY.November: cbFYStart.SelectedIndex = 10; break;
				case FirstMonthOfFY.December: cbFYStart.SelectedIndex = 11; break;
			}

			chkUseStartingYear.Checked = schedule.UseStartingYearForFY;

			// Clears the flags that the assignments above raised through the pickers', text
			// boxes', numeric and check boxes' change handlers.
			_gridDateFormatModified = false;
			_chartDateFormatModified = false;
			_firstDayOfWeekModified = false;

			_modified = false;

			// A null mask from the project is shown as the default placeholder text.
			cbMonths.Text = GetDurationUnitMask(DurationUnits.Months);
			cbWeeks.Text = GetDurationUnitMask(DurationUnits.Weeks);
			cbDays.Text = GetDurationUnitMask(DurationUnits.Days);
			cbHours.Text = GetDurationUnitMask(DurationUnits.Hours);
			cbMins.Text = GetDurationUnitMask(DurationUnits.Minutes);
		}

		private string GetDurationUnitMask(DurationUnits unit)
		{
			return _view.Project.GetDurationUnitMask(unit) ?? Localization.Strings.Project.DurationMaskDefault;
		}

		/// <summary>
		/// Inverse of GetDurationUnitMask: the placeholder text becomes null. Dictionary.Add throws
		/// on a repeated unit, so each unit must be added once.
		/// </summary>
		private void SetDurationUnitMask(ProjectState state, DurationUnits unit, Control ctrl)
		{
			state.DurationUnitMasks.Add(unit, ctrl.Text == Localization.Strings.Project.DurationMaskDefault ? null : ctrl.Text);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// clear focus from numeric up/down
			this.ActiveControl = this.btnOK;

			// Nothing changed: skip building states and just close.
			if (_modified || wtEditor.Modified)
			{
				// A false result leaves the dialog open with nothing applied.
				if (!wtEditor.CheckWorkingTimes(Localization.Strings.Project.DefaultWorkingTimes))
					return;

				Schedule schedule = _view.Schedule;

				// Snapshot of the current project and schedule, taken before any value from the
				// controls is applied.
				ProjectState oldState = new ProjectState(_view.Project, schedule);
				ProjectState newState = new ProjectState();

				// Must exist before the SetDurationUnitMask calls below add to it.
				newState.DurationUnitMasks = new Dictionary<DurationUnits, string>();

				SetDurationUnitMask(newState, DurationUnits.Months, cbMonths);
				SetDurationUnitMask(newState, DurationUnits.Weeks, cbWeeks);
				SetDurationUnitMask(newState, DurationUnits.Days, cbDays);
				SetDurationUnitMask(newState, DurationUnits.Hours, cbHours);
				SetDurationUnitMask(newState, DurationUnits.Minutes, cbMins);

				// Only the date that matches the chosen mode is copied into the new state; index
				// 0, or no selection, means start date.
				if (cbScheduleFrom.SelectedIndex == 1)
				{
					newState.ScheduleFrom = ScheduleFrom.ProjectFinishDate;
					newState.FinishDate = dtpFinishDate.Value;
				}
				else
				{
					newState.ScheduleFrom = ScheduleFrom.ProjectStartDate;
					newState.StartDate = dtpStartDate.Value;
				}
				// The editor writes its times into the collection held by newState.
				wtEditor.GetWorkingTimes(newState.DefaultWorkingTimes);

				// Rebuilt from the boxes in Sunday-based order through GetCheckBox, independent of
				// how the boxes are laid out.
				WeekDays daysOff = WeekDays.None;
				if (GetCheckBox(0).Checked)
					daysOff |= WeekDays.Sunday;
				if (GetCheckBox(1).Checked)
					daysOff |= WeekDays.Monday;
				if (GetCheckBox(2).Checked)
					daysOff |= WeekDays.Tuesday;
				if (GetCheckBox(3).Checked)
					daysOff |= WeekDays.Wednesday;
				if (GetCheckBox(4).Checked)
					daysOff |= WeekDays.Thursday;
				if (GetCheckBox(5).Checked)
					daysOff |= WeekDays.Friday;
				if (GetCheckBox(6).Checked)
					daysOff |= WeekDays.Saturday;

				// Every day marked off is rejected with a warning, and the dialog stays open.
				if (daysOff == WeekDays.Everyday)
				{
					MessageBox.Show(C1.Win.RenvaLin.Localization.Strings.WorkTime.IncorrectWorkingTimeError, C1.Win.RenvaLin.Localization.Strings.Project.DefaultDaysOff, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				newState.DaysOff = daysOff;

				// Keeps the schedule's value unless the user committed a new week start; an index
				// outside 0 to 6 would store Day.Default.
				newState.FirstDayOfWeek = schedule.FirstDayOfWeek;
				if (_firstDayOfWeekModified)
				{
					Day newFirstDayOfWeek = Day.Default;
					switch (cbWeekStart.SelectedIndex)
					{
						case 0: newFirstDayOfWeek = Day.Sunday; break;
						case 1: newFirstDayOfWeek = Day.Monday; break;
						case 2: newFirstDayOfWeek = Day.Tuesday; break;
						case 3: newFirstDayOfWeek = Day.Wednesday; break;
						case 4: newFirstDayOfWeek = Day.Thursday; break;
						case 5: newFirstDayOfWeek = Day.Friday; break;
						case 6: newFirstDayOfWeek = Day.Saturday; break;
					}
					newState.FirstDayOfWeek = newFirstDayOfWeek;
				}

				// numDaysPerMonth has no decimal places, so the conversion yields its whole value;
				// the hour fields keep their fraction as double.
				newState.DaysPerMonth = Convert.ToInt32(numDaysPerMonth.Value);
				newState.HoursPerDay = Convert.ToDouble(numHoursPerDay.Value);
				newState.HoursPerWeek = Convert.ToDouble(numHoursPerWeek.Value);

				// Stored formats are the default, so an effective format that was only displayed
				// is not saved as an explicit one.
				newState.GridDateFormat = schedule.GridDateFormat;
				newState.ChartDateFormat = schedule.ChartDateFormat;
				if (_gridDateFormatModified)
					newState.GridDateFormat = txtGridDateFormat.Text;
				if (_chartDateFormatModified)
					newState.ChartDateFormat = txtChartDateFormat.Text;

				// Starts from the current month, so an index outside 0 to 11 leaves the fiscal
				// year start unchanged.
				FirstMonthOfFY FY = schedule.FirstMonthOfFY;
				switch (cbFYStart.SelectedIndex)
				{
					case 0: FY = FirstMonthOfFY.January; break;
					case 1: FY = FirstMonthOfFY.February; break;
					case 2: FY = FirstMonthOfFY.March; break;
					case 3: FY = FirstMonthOfFY.April; break;
					case 4: FY = FirstMonthOfFY.May; break;
					case 5: FY = FirstMonthOfFY.June; break;
					case 6: FY = FirstMonthOfFY.July; break;
					case 7: FY = FirstMonthOfFY.August; break;
					case 8: FY = FirstMonthOfFY.September; break;
					case 9: FY = FirstMonthOfFY.October; break;
					case 10: FY = FirstMonthOfFY.November; break;
					case 11: FY = FirstMonthOfFY.December; break;
				}
				newState.FirstMonthOfFY = FY;

				newState.UseStartingYearForFY = chkUseStartingYear.Checked;

				// Applies the change from oldState to newState on the view.
				ChangeProjectCommand command = new ChangeProjectCommand(_view, oldState, newState);
				command.Execute();
			}

			Close();
		}

		private void cbScheduleFrom_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 1 is the finish-date mode; any other index, including -1, enables the start
			// date instead.
			if (cbScheduleFrom.SelectedIndex == 1)
			{
				dtpFinishDate.Enabled = true;
				dtpStartDate.Enabled = false;
			}
			else
			{
				dtpStartDate.Enabled = true;
				dtpFinishDate.Enabled = false;
			}
		}

		/// <summary>
		/// Shared by the pickers, numeric boxes, fiscal-year controls, duration combos and schedule
		/// mode combo; it only records that something changed.
		/// </summary>
		private void value_Changed(object sender, System.EventArgs e)
		{
			_modified = true;
		}

		/// <summary>
		/// A checked day box means a day off. The counts set chkAll: none checked gives Unchecked,
		/// all seven gives Checked, otherwise Indeterminate; for example, Saturday and Sunday
		/// checked give off 2 and on 5, so Indeterminate.
		/// </summary>
		private void Checked_Changed(object sender, System.EventArgs e)
		{
			if (_inCheckedChanged)
				return;

			// Raised before chkAll is changed, so the All_Changed it triggers returns at once
			// instead of rewriting the day boxes.
			_inCheckedChanged = true;

			int on = 0;
			int off = 0;

			if (chkDay0.Checked)
				off++;
			else
				on++;

			if (chkDay1.Checked)
				off++;
			else
				on++;

			if (chkDay2.Checked)
				off++;
			else
				on++;

			if (chkDay3.Checked)
				off++;
			else
				on++;

			if (chkDay4.Checked)
				off++;
			else
				on++;

			if (chkDay5.Checked)
				off++;
			else
				on++;

			if (chkDay6.Checked)
				off++;
			else
				on++;

			if (off == 0)
				chkAll.CheckState = CheckState.Unchecked;
			else if (on == 0)
				chkAll.CheckState = CheckState.Checked;
			else
				chkAll.CheckState = CheckState.Indeterminate;

			_inCheckedChanged = false;
			_modified = true;
		}

		/// <summary>
		/// Copies chkAll.Checked to all seven day boxes; the guard stops each box's Checked_Changed
		/// from recomputing chkAll partway through.
		/// </summary>
		private void All_Changed(object sender, System.EventArgs e)
		{
			if (_inCheckedChanged)
				return;

			_inCheckedChanged = true;

			bool val = chkAll.Checked;
			chkDay0.Checked = val;
			chkDay1.Checked = val;
			chkDay2.Checked = val;
			chkDay3.Checked = val;
			chkDay4.Checked = val;
			chkDay5.Checked = val;
			chkDay6.Checked = val;

			_inCheckedChanged = false;
			_modified = true;
		}

		/// <summary>
		/// Wired to SelectionChangeCommitted, so only a user pick marks the week start as changed.
		/// </summary>
		private void FirstDayOfWeek_Changed(object sender, System.EventArgs e)
		{
			_firstDayOfWeekModified = true;
			_modified = true;
		}

		/// <summary>
		/// TextChanged also fires when AssignView sets the text, which is why AssignView clears
		/// this flag afterwards.
		/// </summary>
		private void txtGridDateFormat_TextChanged(object sender, System.EventArgs e)
		{
			_gridDateFormatModified = true;
			_modified = true;
		}

		private void txtChartDateFormat_TextChanged(object sender, System.EventArgs e)
		{
			_chartDateFormatModified = true;
			_modified = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container only on an explicit Dispose, not when called from a
			// finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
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
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabPage2 = new System.Windows.Forms.TabPage();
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
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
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
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 74);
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
			this.dtpStartDate.ValueChanged += new System.EventHandler(this.value_Changed);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 119);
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
			this.dtpFinishDate.ValueChanged += new System.EventHandler(this.value_Changed);
			// 
			// cbScheduleFrom
			// 
			this.cbScheduleFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbScheduleFrom.FormattingEnabled = true;
			this.cbScheduleFrom.Location = new System.Drawing.Point(15, 38);
			this.cbScheduleFrom.Name = "cbScheduleFrom";
			this.cbScheduleFrom.Size = new System.Drawing.Size(150, 21);
			this.cbScheduleFrom.TabIndex = 1;
			this.cbScheduleFrom.SelectedIndexChanged += new System.EventHandler(this.cbScheduleFrom_SelectedIndexChanged);
			this.cbScheduleFrom.SelectionChangeCommitted += new System.EventHandler(this.value_Changed);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(12, 20);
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
			this.chkAll.CheckedChanged += new System.EventHandler(this.All_Changed);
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
			this.chkDay6.CheckedChanged += new System.EventHandler(this.Checked_Changed);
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
			this.chkDay5.CheckedChanged += new System.EventHandler(this.Checked_Changed);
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
			this.chkDay4.CheckedChanged += new System.EventHandler(this.Checked_Changed);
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
			this.chkDay3.CheckedChanged += new System.EventHandler(this.Checked_Changed);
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
			this.chkDay2.CheckedChanged += new System.EventHandler(this.Checked_Changed);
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
			this.chkDay1.CheckedChanged += new System.EventHandler(this.Checked_Changed);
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
			this.chkDay0.CheckedChanged += new System.EventHandler(this.Checked_Changed);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Location = new System.Drawing.Point(10, 10);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(444, 206);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.groupBox4);
			this.tabPage1.Controls.Add(this.groupBox2);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(436, 180);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Schedule";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.labDateFormatNotes);
			this.tabPage2.Controls.Add(this.txtChartDateFormat);
			this.tabPage2.Controls.Add(this.numDaysPerMonth);
			this.tabPage2.Controls.Add(this.txtGridDateFormat);
			this.tabPage2.Controls.Add(this.label5);
			this.tabPage2.Controls.Add(this.label10);
			this.tabPage2.Controls.Add(this.label3);
			this.tabPage2.Controls.Add(this.numHoursPerWeek);
			this.tabPage2.Controls.Add(this.label9);
			this.tabPage2.Controls.Add(this.numHoursPerDay);
			this.tabPage2.Controls.Add(this.label8);
			this.tabPage2.Controls.Add(this.chkUseStartingYear);
			this.tabPage2.Controls.Add(this.cbFYStart);
			this.tabPage2.Controls.Add(this.label7);
			this.tabPage2.Controls.Add(this.cbWeekStart);
			this.tabPage2.Controls.Add(this.label6);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(436, 180);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Calendar Options";
			this.tabPage2.UseVisualStyleBackColor = true;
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
			this.txtChartDateFormat.TextChanged += new System.EventHandler(this.txtChartDateFormat_TextChanged);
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
			this.numDaysPerMonth.ValueChanged += new System.EventHandler(this.value_Changed);
			// 
			// txtGridDateFormat
			// 
			this.txtGridDateFormat.Location = new System.Drawing.Point(259, 32);
			this.txtGridDateFormat.Name = "txtGridDateFormat";
			this.txtGridDateFormat.Size = new System.Drawing.Size(155, 20);
			this.txtGridDateFormat.TabIndex = 9;
			this.txtGridDateFormat.TextChanged += new System.EventHandler(this.txtGridDateFormat_TextChanged);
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
			this.numHoursPerWeek.ValueChanged += new System.EventHandler(this.value_Changed);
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
			this.numHoursPerDay.ValueChanged += new System.EventHandler(this.value_Changed);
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
			this.chkUseStartingYear.CheckedChanged += new System.EventHandler(this.value_Changed);
			// 
			// cbFYStart
			// 
			this.cbFYStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFYStart.FormattingEnabled = true;
			this.cbFYStart.Location = new System.Drawing.Point(20, 143);
			this.cbFYStart.Name = "cbFYStart";
			this.cbFYStart.Size = new System.Drawing.Size(92, 21);
			this.cbFYStart.TabIndex = 13;
			this.cbFYStart.SelectionChangeCommitted += new System.EventHandler(this.value_Changed);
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
			this.cbWeekStart.SelectionChangeCommitted += new System.EventHandler(this.FirstDayOfWeek_Changed);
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
			this.tabPage3.TextChanged += new System.EventHandler(this.value_Changed);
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
			this.cbMonths.TextChanged += new System.EventHandler(this.value_Changed);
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
			this.cbWeeks.TextChanged += new System.EventHandler(this.value_Changed);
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
			this.cbDays.TextChanged += new System.EventHandler(this.value_Changed);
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
			this.cbHours.TextChanged += new System.EventHandler(this.value_Changed);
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
			this.cbMins.TextChanged += new System.EventHandler(this.value_Changed);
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
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDaysPerMonth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numHoursPerWeek)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numHoursPerDay)).EndInit();
			this.tabPage3.ResumeLayout(false);
			this.tabPage3.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
