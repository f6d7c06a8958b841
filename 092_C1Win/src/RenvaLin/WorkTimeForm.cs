/*
 * Implements the modal working-time dialog. It edits the default calendar and the custom calendars
 * of a RenvaLin owner, covering work weeks, per-day working intervals and calendar exceptions with
 * recurrence ranges. LoadSchedule copies the owner's calendars into the combo box, so every edit
 * changes only those working copies. The handlers keep the list boxes and the underlying
 * collections index-aligned, and they set _calendarsChanged and _exChanged. The _ignoreUIChanges
 * and _ignoreUIEvent guards stop code-driven control updates from being written back. The calendar
 * page resolves each day's effective times by precedence. On OK, every interval is validated and
 * the copies replace the owner's settings through one ReplaceCeValueCommand.
 */
namespace C1.Win.RenvaLin
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Globalization;
	using System.Windows.Forms;

	/// <summary>
	/// Combo item 0 is always a DefaultCalendarItem, and items 1 and up are CustomCalendar copies.
	/// Many handlers cast by that position, so any code that rebuilds the combo must keep the
	/// default item first.
	/// </summary>
	internal class WorkTimeForm : Form
	{
		/// <summary>
		/// Set to DateTime.Today on each LoadSchedule and used as a placeholder value for date
		/// pickers that are disabled because nothing is selected. Because it is static, every
		/// instance shares the value from the most recent load.
		/// </summary>
		private static DateTime MinSupportedDate;

		#region Fields
		/// <summary>
		/// Owner whose culture, fonts, defaults, tasks and calendars are read, and which receives
		/// the final change command.
		/// </summary>
		private RenvaLin _owner;
		/// <summary>
		/// IDs of custom calendars removed through the manage dialog. On OK, every task bound to
		/// one of these IDs is rebound to -1.
		/// </summary>
		private List<int> _deletedCustomCalendars;
		private DateTimeFormatInfo _dtfInfo;
		private string[] _dayNames;
		/// <summary>
		/// Maps a row of the day list to a DayOfWeek number. For example, with Monday as the
		/// culture's first day this holds 1,2,3,4,5,6,0, so row 6 shows Sunday's name.
		/// </summary>
		private int[] _firstDayOffsets; // numbers of first day of week for different week day
		/// <summary>
		/// First and last day shown in the month calendar, widened by _UpdateCalendarRange to whole
		/// months around the project span.
		/// </summary>
		private DateTime _examinedStart;
		private DateTime _examinedFinish;
		/// <summary>
		/// The opposite bound captured when a date picker gains focus. The change handlers compare
		/// the new value against it to keep start not after finish.
		/// </summary>
		private DateTime _tmpDate;

		/// <summary>
		/// Effective working info for each date in the examined range, rebuilt by
		/// _UpdateCalendarDays and read when a day is selected.
		/// </summary>
		private Dictionary<DateTime, DayWorkingInfo> _examinedDates;

		/// <summary>
		/// The custom calendar's selected work week. It is null when the default calendar is shown
		/// or no week is selected, and handlers then fall back to the default week where they need
		/// one.
		/// </summary>
		private WorkWeek _currentWorkWeek;
		/// <summary>
		/// Combo index of the calendar being edited; 0 means the default calendar.
		/// </summary>
		private int _currentCalendarIndex;
		private int _currentWorkWeekIndex;
		/// <summary>
		/// Exception collection of the current calendar, either the default item's copy or the
		/// custom calendar's own. The exception list rows match its indexes.
		/// </summary>
		private CalendarExceptionCollection _currentExceptions;
		private int _currentCalendarExceptionIndex;

		/// <summary>
		/// Set while code fills controls so that their change events do not write values back into
		/// the model.
		/// </summary>
		private bool _ignoreUIChanges;
		/// <summary>
		/// Only when this is set does OK validate and apply anything; otherwise OK just closes.
		/// </summary>
		private bool _calendarsChanged;
		/// <summary>
		/// Marks the bolded days and the cached day info as stale. The calendar page recomputes
		/// them when it is shown again.
		/// </summary>
		private bool _exChanged;
		/// <summary>
		/// Suppresses the week and exception list selection handlers while a renamed entry is
		/// removed and reinserted.
		/// </summary>
		private bool _ignoreUIEvent;
		#endregion

		public WorkTimeForm()
		{
			this.InitializeComponent();
			// Runs after InitializeComponent so the localized texts overwrite the designer's
			// placeholder texts.
			this.InitializeStrings();

			_examinedDates = new Dictionary<DateTime, DayWorkingInfo>();
			_deletedCustomCalendars = new List<int>();
		}

		private void InitializeStrings()
		{
			// General
			this.btnCancel.Text = Localization.Strings.Common.Cancel;
			this.btnOK.Text = Localization.Strings.Common.OK;

			this.label1.Text = Localization.Strings.WorkTime.ForCalendar;
			this.btnNewCalendar.Text = Localization.Strings.WorkTime.AddNewCalendar;

			// Pages
			this.tpCalendar.Text = Localization.Strings.WorkTime.Calendar;
			this.tpWorkWeeks.Text = Localization.Strings.WorkTime.WorkWeeks;
			this.tpExceptions.Text = Localization.Strings.WorkTime.Exceptions;

			// Calendar
			this.labWTCaption.Text = Localization.Strings.WorkTime.WorkingTimesFor;
			this.labInterval1.Text = Localization.Strings.WorkTime.Interval1;
			this.labInterval2.Text = Localization.Strings.WorkTime.Interval2;
			this.labInterval3.Text = Localization.Strings.WorkTime.Interval3;
			this.labInterval4.Text = Localization.Strings.WorkTime.Interval4;
			this.labInterval5.Text = Localization.Strings.WorkTime.Interval5;
			this.label7.Text = Localization.Strings.WorkTime.BasedOn;
			this.labItemName.Text = Localization.Strings.WorkTime.CalendarItemName;

			this.label2.Text = Localization.Strings.WorkTime.ClickDayNotes;
			this.chkHonorDefaultEx.Text = Localization.Strings.WorkTime.HonorDefaultExceptions;

			// Work weeks
			this.label9.Text = Localization.Strings.WorkTime.SetWeekWorkingTime;
			this.label8.Text = Localization.Strings.WorkTime.FinishDate;
			this.label6.Text = Localization.Strings.WorkTime.StartDate;
			this.rbSpecificWeekTimes.Text = Localization.Strings.WorkTime.SpecificWeekTimes;
			this.rbNonworkingWeekTimes.Text = Localization.Strings.WorkTime.NonworkingWeekTimes;
			this.rbDefaultWeekTimes.Text = Localization.Strings.WorkTime.UseDefaultWorkingTimes;
			this.label4.Text = Localization.Strings.WorkTime.SelectDays;
			this.label3.Text = Localization.Strings.WorkTime.Name;

			this.btnRemoveWeek.Text = Localization.Strings.Common.Remove;
			this.btnAddWeek.Text = Localization.Strings.Common.Add;
			this.label5.Text = Localization.Strings.WorkTime.SelectWorkWeek;

			// Exceptions
			this.label10.Text = Localization.Strings.WorkTime.SetWorkingTimes;
			this.rbExSpecificTimes.Text = Localization.Strings.WorkTime.SpecificWorkingTimes;
			this.rbExNonworking.Text = Localization.Strings.WorkTime.NonworkingTime;
			this.btnRecurrencePattern.Text = Localization.Strings.WorkTime.RecurrencePattern;
			this.grpDates.Text = Localization.Strings.WorkTime.RangeOfRecurrence;
			this.label44.Text = Localization.Strings.WorkTime.Occurrences;
			this.rbExEndByDate.Text = Localization.Strings.WorkTime.EndBy;
			this.label43.Text = Localization.Strings.WorkTime.StartDate;
			this.rbExEndAfterOcc.Text = Localization.Strings.WorkTime.EndAfter;
			this.label22.Text = Localization.Strings.WorkTime.Name;
			this.btnRemoveEx.Text = Localization.Strings.Common.Remove;
			this.btnAddEx.Text = Localization.Strings.Common.Add;
			this.label21.Text = Localization.Strings.WorkTime.SelectCalendarException;
			this.btnManageCalendars.Text = Localization.Strings.WorkTime.ManageCustomCalendars;

			// Form title
			this.Text = Localization.Strings.WorkTime.Title;
		}

		/// <summary>
		/// Prepares the dialog for one showing. The date range, culture data and day offsets are
		/// set before the combo is filled, because setting SelectedIndex raises
		/// HandleSelectedCalendarChanged, which needs all of them to compute the calendar days.
		/// </summary>
		internal void LoadSchedule(RenvaLin owner)
		{
			_owner = owner;
			this.Font = _owner.CreateDefaultFont();

			// which calendar should be selected
			int selectedCalendar = -1;
			// Preselects the selected task's calendar. With no task, or no matching ID, calIdx
			// stays 0 and the default calendar is shown.
			Task task = owner.SelectedTask; // is task selected?
			if(task != null)
				selectedCalendar = task.CalendarID;

			// week days
			MinSupportedDate = DateTime.Today;
			_dtfInfo = owner.CultureInfo.DateTimeFormat;
			_dayNames = _dtfInfo.DayNames;
			_firstDayOffsets = new int[7];
			int firstDayShift = (int)_dtfInfo.FirstDayOfWeek;
			// Rotates the week so the list starts at the culture's first day. For example, shift 1
			// gives offsets[6] = (1+6)%7 = 0, which is Sunday.
			for(int i = 0; i < 7; i++)
				this._firstDayOffsets[i] = ( firstDayShift + i ) % 7;

			string format = owner.Schedule.GetDateTimeFormat();
			this._UpdateCalendarRange(owner.Project);
			this.dtpExStart.CustomFormat = format;
			this.dtpExFinish.CustomFormat = format;
			this.dtpWWStart.CustomFormat = format;
			this.dtpWWFinish.CustomFormat = format;

			// add calendars and select required
			ComboBox.ObjectCollection objList = this._cbCalendar.Items;
			objList.Clear();
			// The default entry holds copies of the owner's default week and exceptions.
			objList.Add(new DefaultCalendarItem(owner));
			int calIdx = 0;
			for(int i = 0; i < owner.CustomCalendars.Count; i++)
			{
				CustomCalendar cal = owner.CustomCalendars[i];
				// Each custom calendar is cloned so that edits touch only the copy until OK. The
				// ID is assigned explicitly so the copy keeps the original's identity.
				CustomCalendar newCal = (CustomCalendar)((ICloneable)cal).Clone();
				newCal.ID = cal.ID;
				if(cal.ID == selectedCalendar)
					calIdx = objList.Count;
				objList.Add(newCal);
			}
			this._cbCalendar.SelectedIndex = calIdx;
			// Managing calendars only makes sense when at least one custom calendar exists beyond
			// the default entry.
			this.btnManageCalendars.Enabled = ( objList.Count != 1 );

			// cleanup flags
			this._deletedCustomCalendars.Clear();
			// Cleared after the selection has been made, so the form starts as unchanged whatever
			// the fill-time handlers did.
			this._calendarsChanged = false;
		}

		#region Event handlers
		private void HandleOkClick(object sender, EventArgs e)
		{
			// Moving focus to the OK button makes whichever editor control had focus lose it
			// before the model is read.
			this.ActiveControl = this.btnOK;
			if(this._calendarsChanged)
			{
				// ok, now validate calendars
				ComboBox.ObjectCollection objColl = this._cbCalendar.Items;

				//-- default calendar:
				DefaultCalendarItem defInfo = (DefaultCalendarItem)objColl[0];

				// week times
				int dayIdx = 0, ivIdx = 0, errorKind = 0;

				// Validation order is default week, default exceptions, then each custom
				// calendar's weeks and exceptions. The first failure selects the offending entry,
				// shows a message and returns, leaving the dialog open.
				if(!this.ValidateWeekTimes(defInfo.GetWorkWeek(), ref dayIdx, ref ivIdx, ref errorKind))
				{
					this.SelectWrongTimePos(0, 0, dayIdx, ivIdx, errorKind);
					return;
				}

				// exceptions
				for(int i = 0; i < defInfo.GetExceptions().Count; i++)
				{
					if(!this.ValidateException(defInfo.GetExceptions()[i], ref ivIdx, ref errorKind))
					{
						this.SelectWrongTimePos(0, i, ivIdx, errorKind);
						return;
					}
				}

				// own calendars
				for(int i = 1; i < objColl.Count; i++)
				{
					CustomCalendar calendar = (CustomCalendar)objColl[i];

					//---- work weeks
					for(int w = 0; w < calendar.WorkWeeks.Count; w++)
					{
						if(!this.ValidateWeekTimes((BaseWorkWeek)calendar.WorkWeeks[w],
							ref dayIdx, ref ivIdx, ref errorKind))
						{
							this.SelectWrongTimePos(i, w, dayIdx, ivIdx, errorKind);
							return;
						}
					}

					//----- exceptions
					for(int e1 = 0; e1 < calendar.CalendarExceptions.Count; e1++)
					{
						if(!this.ValidateException(calendar.CalendarExceptions[e1], ref ivIdx, ref errorKind))
						{
							this.SelectWrongTimePos(i, e1, ivIdx, errorKind);
							return;
						}
					}
				}

				// Snapshots the owner's current settings for the command, then builds the
				// replacement from the edited copies.
				CalendarSettings oldSettings = new CalendarSettings(this._owner);
				CalendarSettings calScheduleInfo = new CalendarSettings(this._owner.Schedule);
				defInfo.GetWorkWeek().CopyTo(calScheduleInfo.GetDefaultWorkWeek());
				CalendarExceptionCollection defExColl = calScheduleInfo.GetCalendarExceptions();
				foreach(CalendarException ex in defInfo.GetExceptions())
					defExColl.Add(ex);
				List<CalendarBinding> calTaskRef = calScheduleInfo.GetTaskBindings();
				// Tasks whose calendar was deleted get a binding to -1, so they no longer point at
				// a missing calendar.
				if(_deletedCustomCalendars.Count > 0)
				{
					foreach(Task t2 in this._owner.Tasks)
					{
						int calendarID = t2.CalendarID;
						for(int x = 0; x < _deletedCustomCalendars.Count; x++)
						{
							if(this._deletedCustomCalendars[x] == calendarID)
							{
								calTaskRef.Add(new CalendarBinding(t2, -1));
								break;
							}
						}
					}
				}

				CustomCalendarCollection customCalendars = calScheduleInfo.GetCustomCalendars();
				for(int i = 1; i < objColl.Count; i++)
				{
					CustomCalendar calendar = (CustomCalendar)objColl[i];
					// New calendars carry a negated ID while in the dialog. Flipping the sign here
					// gives them their positive ID before they are stored.
					if(calendar.ID < 0)
						calendar.ID = -calendar.ID;
					customCalendars.Add(calendar);
				}

				// Old and new settings go into one command, and the owner's calendars change only
				// when it executes.
				ReplaceCeValueCommand change = new ReplaceCeValueCommand(_owner, oldSettings, calScheduleInfo);
				change.Execute();
			}

			this.Close();
		}

		/// <summary>
		/// Runs after the tab has changed and prepares the newly shown page. The calendar page
		/// recomputes the day display if edits made it stale. The other pages select their first
		/// entry so the editor shows something.
		/// </summary>
		private void HandleTabChanging(object sender, EventArgs e)
		{
			int idx = this._tabControl.SelectedIndex;
			if(idx == 0)
			{
				// refresh day information if work weeks or exceptions were changed
				if(this._exChanged)
					this._UpdateCalendarDays();
			}
			else if(idx == 1)
			{
				// select first item if available
				if(this._lbWeeks.Items.Count > 0)
					this._lbWeeks.SelectedIndex = 0;
			}
			else if(idx == 2)
			{
				// select first item if available
				if(this._lbExceptions.Items.Count > 0)
					this._lbExceptions.SelectedIndex = 0;
			}
		}

		private void HandleHonorDefaultExChanged(object sender, EventArgs e)
		{
			// Only custom calendars have this option. The default calendar keeps the box disabled,
			// and code-driven checks are skipped by _ignoreUIChanges.
			if(!this._ignoreUIChanges && this._currentCalendarIndex > 0)
			{
				((CustomCalendar)this._cbCalendar.Items[this._currentCalendarIndex]).HonorDefaultExceptions =
					this.chkHonorDefaultEx.Checked;
				// Toggling the option changes which exceptions apply, so the bolded days are
				// recomputed at once.
				this._UpdateCalendarDays();
				_calendarsChanged = true;
			}
		}
		#endregion

		#region Validation
		/// <summary>
		/// Checks the specific-time days of a week. The ref weekIndex actually receives the
		/// day-list row of the first bad day, computed from its DayOfWeek number and the culture's
		/// first day. SelectWrongTimePos then uses that row as the day to select.
		/// </summary>
		private bool ValidateWeekTimes(BaseWorkWeek weekInfo,
			ref int weekIndex, ref int ivIndex, ref int errorKind)
		{
			int firstDayShift = (int)_dtfInfo.FirstDayOfWeek;

			DayWorkingTimes times = weekInfo.SundayTimes;
			// Days using default or nonworking time carry no intervals of their own, so only
			// SpecificTimes days are checked.
			if(times.DayTimesKind == DayTimesKind.SpecificTimes)
			{
				if(!this.ValidateIntervals(times, ref ivIndex, ref errorKind))
				{
					weekIndex = GanttHelpers.DayOfWeekDifference(0, firstDayShift);
					return false;
				}
			}

			times = weekInfo.MondayTimes;
			if(times.DayTimesKind == DayTimesKind.SpecificTimes)
			{
				if(!this.ValidateIntervals(times, ref ivIndex, ref errorKind))
				{
					weekIndex = GanttHelpers.DayOfWeekDifference(1, firstDayShift);
					return false;
				}
			}

			times = weekInfo.TuesdayTimes;
			if(times.DayTimesKind == DayTimesKind.SpecificTimes)
			{
				if(!this.ValidateIntervals(times, ref ivIndex, ref errorKind))
				{
					weekIndex = GanttHelpers.DayOfWeekDifference(2, firstDayShift);
					return false;
				}
			}

			times = weekInfo.WednesdayTimes;
			if(times.DayTimesKind == DayTimesKind.SpecificTimes)
			{
				if(!this.ValidateIntervals(times, ref ivIndex, ref errorKind))
				{
					weekIndex = GanttHelpers.DayOfWeekDifference(3, firstDayShift);
					return false;
				}
			}

			times = weekInfo.ThursdayTimes;
			if(times.DayTimesKind == DayTimesKind.SpecificTimes)
			{
				if(!this.ValidateIntervals(times, ref ivIndex, ref errorKind))
				{
					weekIndex = GanttHelpers.DayOfWeekDifference(4, firstDayShift);
					return false;
				}
			}

			times = weekInfo.FridayTimes;
			if(times.DayTimesKind == DayTimesKind.SpecificTimes)
			{
				if(!this.ValidateIntervals(times, ref ivIndex, ref errorKind))
				{
					weekIndex = GanttHelpers.DayOfWeekDifference(5, firstDayShift);
					return false;
				}
			}

			times = weekInfo.SaturdayTimes;
			if(times.DayTimesKind == DayTimesKind.SpecificTimes)
			{
				if(!this.ValidateIntervals(times, ref ivIndex, ref errorKind))
				{
					weekIndex = GanttHelpers.DayOfWeekDifference(6, firstDayShift);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// A nonworking exception needs no interval check and passes at once.
		/// </summary>
		private bool ValidateException(CalendarException exception, ref int ivIndex, ref int errorKind)
		{
			return ( !exception.Workday || this.ValidateIntervals((WorkingTimes)exception, ref ivIndex, ref errorKind) );
		}

		/// <summary>
		/// Copies the five intervals into minute arrays and leaves empty ones at 0..0. It then
		/// reports the first bad interval: errorKind 1 when From is after To, or 2 when the
		/// interval overlaps an earlier one. An empty 0..0 entry never counts as overlapping. For
		/// example, 480..720 then 660..780 fails with ivIndex 1 and errorKind 2, while 480..720
		/// then 720..900 passes because intervals that only touch are allowed.
		/// </summary>
		private bool ValidateIntervals(WorkingTimes times, ref int ivIndex, ref int errorKind)
		{
			int[] tmpFrom = new int[5];
			int[] tmpTo = new int[5];

			TimeInterval tmp = times.Interval_1;
			if(!tmp.Empty)
			{
				tmpFrom[0] = tmp.FromInMinutes;
				tmpTo[0] = tmp.ToInMinutes;
			}
			tmp = times.Interval_2;
			if(!tmp.Empty)
			{
				tmpFrom[1] = tmp.FromInMinutes;
				tmpTo[1] = tmp.ToInMinutes;
			}
			tmp = times.Interval_3;
			if(!tmp.Empty)
			{
				tmpFrom[2] = tmp.FromInMinutes;
				tmpTo[2] = tmp.ToInMinutes;
			}
			tmp = times.Interval_4;
			if(!tmp.Empty)
			{
				tmpFrom[3] = tmp.FromInMinutes;
				tmpTo[3] = tmp.ToInMinutes;
			}
			tmp = times.Interval_5;
			if(!tmp.Empty)
			{
				tmpFrom[4] = tmp.FromInMinutes;
				tmpTo[4] = tmp.ToInMinutes;
			}

			// validate
			for(int i = 0; i < 5; i++)
			{
				if(tmpFrom[i] > tmpTo[i])
				{
					ivIndex = i; // "From > To" error found
					errorKind = 1;
					return false;
				}

				for(int j = 0; j < i; j++)
				{
					// Standard open-interval overlap test, where two spans overlap when each
					// starts before the other ends.
					if(tmpFrom[i] < tmpTo[j] &&
						tmpTo[i] > tmpFrom[j])
					{
						ivIndex = i; // overlapped intervals found
						errorKind = 2;
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Navigates the UI to the bad day interval and then warns. DoEvents pumps pending window
		/// messages after each step, so the calendar switch, tab switch and list selections are
		/// processed and drawn before the next step depends on them.
		/// </summary>
		private void SelectWrongTimePos(int calIndex, int weekIndex, int dayIndex, int ivIndex, int errorKind)
		{
			this._cbCalendar.SelectedIndex = calIndex;
			Application.DoEvents();
			this._tabControl.SelectedTab = this.tpWorkWeeks;
			Application.DoEvents();
			this._lbWeeks.SelectedIndex = weekIndex;
			Application.DoEvents();
			// The day list allows multi-selection, and clearing it first leaves only the offending
			// day selected.
			this._lbWeekDays.SelectedIndices.Clear();

			this._lbWeekDays.SelectedIndex = dayIndex;
			Application.DoEvents();
			this._wteWeek.FocusInterval(ivIndex);
			Application.DoEvents();

			MessageBox.Show(errorKind == 1 ?
				Localization.Strings.WorkTime.IncorrectIntervalError :
				Localization.Strings.WorkTime.OverlappedIntervalsError,
				Localization.Strings.WorkTime.CalendarWeekTimes, MessageBoxButtons.OK,
				MessageBoxIcon.Exclamation);
		}

		/// <summary>
		/// Exception counterpart: selects the calendar, the Exceptions tab, the exception and its
		/// bad interval, then shows the exception-specific message.
		/// </summary>
		private void SelectWrongTimePos(int calIndex, int exIndex, int ivIndex, int errorKind)
		{
			this._cbCalendar.SelectedIndex = calIndex;
			Application.DoEvents();
			this._tabControl.SelectedTab = this.tpExceptions;
			Application.DoEvents();
			this._lbExceptions.SelectedIndex = exIndex;
			Application.DoEvents();
			this._wteException.FocusInterval(ivIndex);
			Application.DoEvents();

			MessageBox.Show(errorKind == 1 ?
				Localization.Strings.WorkTime.IncorrectIntervalError :
				Localization.Strings.WorkTime.OverlappedIntervalsError,
				Localization.Strings.WorkTime.CalendarExceptionTimes, MessageBoxButtons.OK,
				MessageBoxIcon.Exclamation);
		}
		#endregion

		#region Calendars
		/// <summary>
		/// Adds a calendar from the new-calendar dialog, either empty or cloned from a chosen base
		/// calendar.
		/// </summary>
		private void HandleNewCalendarClick(object sender, EventArgs e)
		{
			NewWTCalendarDialog dlg = new NewWTCalendarDialog(_owner);
			dlg.InitFormData(this._cbCalendar);

			if(dlg.ShowDialog() == DialogResult.OK)
			{
				// create new calendar
				CustomCalendar calendar;
				if(dlg.BaseCalendarData == null)
					calendar = new CustomCalendar();
				else
					calendar = (CustomCalendar)((ICloneable)dlg.BaseCalendarData).Clone();
				// The negated ID marks the calendar as created in this dialog. HandleOkClick flips
				// it back to positive.
				calendar.ID = -calendar.ID;
				calendar.Name = dlg.CalendarName;

				ComboBox.ObjectCollection objList = this._cbCalendar.Items;
				objList.Add(calendar);
				// Selecting the new entry raises HandleSelectedCalendarChanged, which loads its
				// weeks and exceptions.
				this._cbCalendar.SelectedIndex = objList.Count - 1;
				this.btnManageCalendars.Enabled = true;

				_calendarsChanged = true;
			}
			dlg.Dispose();
		}

		/// <summary>
		/// Lets the manage dialog rename or delete calendars, then rebuilds the combo from the
		/// dialog's list while keeping the default entry first.
		/// </summary>
		private void HandleManageCalendarsClick(object sender, EventArgs e)
		{
			ManageCalendarsDialog dlg = new ManageCalendarsDialog(_owner);
			dlg.InitData(this._cbCalendar);

			ComboBox.ObjectCollection objList = this._cbCalendar.Items;
			// Remembers the ID of the calendar being edited (0 for the default) so the same
			// calendar can be reselected after the rebuild.
			int oldId = this._currentCalendarIndex == 0 ?
				0 : ( (CustomCalendar)objList[this._currentCalendarIndex] ).ID;

			if(dlg.ShowDialog() == DialogResult.OK)
			{
				if(dlg.HasChanges)
				{
					List<int> delIds = dlg.DeletedIDs;
					for(int i = 0; i < delIds.Count; i++)
					{
						int id = delIds[i];
						// If the edited calendar was deleted, -1 guarantees no match below, so the
						// selection falls back to the default entry at index 0.
						if(id == oldId)
							oldId = -1;
						this._deletedCustomCalendars.Add(id);
					}

					int index = 0;
					this._cbCalendar.BeginUpdate();
					object defCalendar = objList[0];
					objList.Clear();
					objList.Add(defCalendar);
					foreach(ManageCalendarsDialog.Data calendar in dlg.Calendars)
					{
						CustomCalendar work = calendar.WorkingData;
						// Entries with working data are existing copies that keep their edits.
						// Entries without it get a fresh calendar with a negated ID, so OK treats
						// them as new.
						if(work != null)
						{
							if(work.ID == oldId)
								index = objList.Count;
							work.Name = calendar.Name;
						}
						else
						{
							work = new CustomCalendar();
							work.ID = -work.ID;
							work.Name = calendar.Name;
						}
						objList.Add(work);
					}
					this._cbCalendar.EndUpdate();
					// The combo was rebuilt, so this selection reloads the pages even when the
					// index is unchanged.
					this._cbCalendar.SelectedIndex = index;
					this.btnManageCalendars.Enabled = ( objList.Count > 1 );
					this._calendarsChanged = true;
				}
			}
			dlg.Dispose();
		}
		#endregion

		#region Calendars page
		/// <summary>
		/// Loads the chosen calendar into all three pages. _currentCalendarIndex is set first
		/// because HandleSelWorkWeekChanged and the day handlers branch on it, and
		/// HandleSelWorkWeekChanged returns early for the default calendar.
		/// </summary>
		private void HandleSelectedCalendarChanged(object sender, EventArgs e)
		{
			this._currentCalendarIndex = this._cbCalendar.SelectedIndex;
			if(this._currentCalendarIndex == 0)
			{
				DefaultCalendarItem defData = (DefaultCalendarItem)this._cbCalendar.Items[0];

				this._lbWeeks.Items.Clear();
				// The default calendar has a single fixed week. A placeholder row is shown, week
				// editing is disabled, and day edits go to the default item's week.
				this._lbWeeks.Items.Add(Localization.Strings.WorkTime.DefaultWorkWeek);
				this._lbWeeks.SelectedIndex = 0;

				this.btnAddWeek.Enabled = false;
				this.btnRemoveWeek.Enabled = false;
				this.btnWeekUp.Enabled = false;
				this.btnWeekDown.Enabled = false;
				this._currentWorkWeekIndex = -1;
				this._currentWorkWeek = null;
				this._ignoreUIChanges = true;
				this.txtWeekName.Text = Localization.Strings.WorkTime.DefaultWorkWeek;
				this.txtWeekName.Enabled = false;
				this.dtpWWStart.Value = MinSupportedDate;
				this.dtpWWStart.Enabled = false;
				this.dtpWWFinish.Value = MinSupportedDate;
				this.dtpWWFinish.Enabled = false;
				this.chkHonorDefaultEx.Checked = false;
				this.chkHonorDefaultEx.Enabled = false;
				this._ignoreUIChanges = false;

				ListBox.ObjectCollection dCol = this._lbWeekDays.Items;
				dCol.Clear();
				for(int i = 0; i < 7; i++)
				{
					dCol.Add(this._dayNames[this._firstDayOffsets[i]]);
				}
				// Selecting a day raises HandleDaysSelectionChanged, which shows that day's
				// setting from the default week.
				this._lbWeekDays.SelectedIndex = 0;

				this._currentExceptions = defData.GetExceptions();

				this._UpdateExceptions();
			}
			else
			{
				CustomCalendar calendar = (CustomCalendar)this._cbCalendar.Items[this._currentCalendarIndex];

				this._lbWeeks.Items.Clear();
				// With no weeks there is no selection to raise the change event, so the handler is
				// called directly to disable the week editors.
				if(calendar.WorkWeeks.Count == 0)
					this.HandleSelWorkWeekChanged(this._lbWeeks, EventArgs.Empty);
				else
				{
					foreach(WorkWeek week in calendar.WorkWeeks)
					{
						this._lbWeeks.Items.Add(week.Name);
					}
					// Selecting the first week raises HandleSelWorkWeekChanged, which loads its
					// name, dates and days.
					this._lbWeeks.SelectedIndex = 0;
				}

				this.btnAddWeek.Enabled = true;

				this._currentExceptions = calendar.CalendarExceptions;

				this._UpdateExceptions();

				this._ignoreUIChanges = true;
				this.chkHonorDefaultEx.Enabled = true;
				this.chkHonorDefaultEx.Checked = calendar.HonorDefaultExceptions;
				this._ignoreUIChanges = false;
			}
			this._UpdateCalendarDays();
		}
		#endregion

		#region Work weeks page
		/// <summary>
		/// Widens the project span to whole months with three extra months on each side. For
		/// example, a February start becomes November of the previous year, day 1. A November
		/// finish becomes February of the next year, on the last day of that month. The swap first
		/// guarantees start is not after finish.
		/// </summary>
		private void _UpdateCalendarRange(Project project)
		{
			_examinedStart = project.GetStart();
			_examinedFinish = project.GetFinish();

			if (_examinedStart > _examinedFinish)
			{
				DateTime tmp = _examinedStart;
				_examinedStart = _examinedFinish;
				_examinedFinish = tmp;
			}
			int month = _examinedStart.Month;
			int year = _examinedStart.Year;
			if(month > 3)
				month -= 3;
			else
			{
				year--;
				month += 9;
			}
			_examinedStart = new DateTime(year, month, 1);
			month = this._examinedFinish.Month;
			year = this._examinedFinish.Year;
			if(month < 10)
				month += 3;
			else
			{
				year++;
				month -= 9;
			}
			_examinedFinish = new DateTime(year, month, DateTime.DaysInMonth(year, month));
			// The month calendar cannot leave this range, so any selected date has an entry in
			// _examinedDates.
			this._mCal.MinDate = this._examinedStart;
			this._mCal.MaxDate = this._examinedFinish;
		}

		/// <summary>
		/// Resolves a date's effective working time by precedence. The edited custom calendar's
		/// exceptions come first, then the default exceptions if honored (always for the default
		/// calendar itself). Next is the first custom work week covering the date, then the default
		/// week. Last come the owner's default times and days off. Within each list, the first
		/// match wins.
		/// </summary>
		private DayWorkingInfo GetTimesAndExForDate(DateTime date)
		{
			int dayOfWeek = (int)date.DayOfWeek;

			// search for exceptions first
			bool honorDefEx = true;
			CustomCalendar calendar = null;
			if(this._currentCalendarIndex > 0)
			{
				// search in specific calendar first
				calendar = (CustomCalendar)this._cbCalendar.Items[this._currentCalendarIndex];
				foreach(CalendarException ex in calendar.CalendarExceptions)
				{
					if(ex.IsDateInScope(date, dayOfWeek))
						return new DayWorkingInfo(ex, calendar.Name);
				}

				honorDefEx = calendar.HonorDefaultExceptions;
			}


			DefaultCalendarItem defInfo = (DefaultCalendarItem)_cbCalendar.Items[0];

			// search in default calendar (if possible)
			if(honorDefEx)
			{

				foreach(CalendarException ex in defInfo.GetExceptions())
				{
					if(ex.IsDateInScope(date, dayOfWeek))
						return new DayWorkingInfo(ex, Localization.Strings.WorkTime.DefaultCalendar);
				}
			}

			DayWorkingTimes wTimes = null;

			// work weeks of the selected calendar
			if(calendar != null)
			{
				for(int i = 0; i < calendar.WorkWeeks.Count; i++)
				{
					WorkWeek wWeek = calendar.WorkWeeks[i];
					if(wWeek.StartDate <= date && wWeek.FinishDate >= date)
					{
						wTimes = GanttHelpers.GetDayWorkingTimes((BaseWorkWeek)wWeek, dayOfWeek);
						// A covering week that leaves this day on default times stops the week
						// search. Later covering weeks are not consulted and the default week
						// decides.
						if(wTimes.DayTimesKind == DayTimesKind.UseDefaultTimes)
							break;

						// ok, use value
						return new DayWorkingInfo((WorkingTimes)wTimes, wTimes.HasSpecificTimes(), wWeek.Name, calendar.Name);
					}
				}
			}

			// default work week
			wTimes = GanttHelpers.GetDayWorkingTimes(defInfo.GetWorkWeek(), dayOfWeek);
			if(wTimes.DayTimesKind != DayTimesKind.UseDefaultTimes)
				return new DayWorkingInfo((WorkingTimes)wTimes, wTimes.HasSpecificTimes(),
					Localization.Strings.WorkTime.DefaultWorkWeek, Localization.Strings.WorkTime.DefaultCalendar);

			// default values from GanttChart
			// check working day
			WeekDays day = GanttHelpers.ToWeekDays(dayOfWeek);
			// Last fallback: the day is working unless its flag is set in the owner's days-off
			// mask.
			return new DayWorkingInfo(this._owner.DefaultWorkingTimes,
				( ( this._owner.DefaultDaysOff & day ) != day ),
				Localization.Strings.WorkTime.DefaultWorkWeek, Localization.Strings.WorkTime.DefaultCalendar);
		}

		/// <summary>
		/// Recomputes the info for every date from _examinedStart to _examinedFinish inclusive and
		/// bolds the nonworking ones. The start day and month apply only to the first month and
		/// year, after which they reset to 1.
		/// </summary>
		private void _UpdateCalendarDays()
		{
			DateTime start = this._examinedStart; // MonthCalendar border
			int startDay = start.Day;
			int startMonth = start.Month;
			int startYear = start.Year;

			DateTime finish = this._examinedFinish; // MonthCalendar border
			int finishDay = finish.Day;
			int finishMonth = finish.Month;
			int finishYear = finish.Year;

			// calculate for each DateTime in range
			this._examinedDates.Clear();
			List<DateTime> boldedDates = new List<DateTime>();
			for(int i = startYear; i <= finishYear; i++)
			{
				int maxMonth = ( i == finishYear ) ?
					finishMonth : 12;
				for(int m = startMonth; m <= maxMonth; m++)
				{
					int maxDay = ( ( m == finishMonth ) && ( i == finishYear ) ) ?
						finishDay : DateTime.DaysInMonth(i, m);
					for(int d = startDay; d <= maxDay; d++)
					{
						start = new DateTime(i, m, d);
						DayWorkingInfo info = this.GetTimesAndExForDate(start);

						// fill Dates Information
						if(!info.IsWorkday())
						{
							boldedDates.Add(start);
						}
						// The dictionary is cleared above, so every date in range gets exactly one
						// fresh entry.
						this._examinedDates[start] = info;
					}

					startDay = 1;
				}

				startMonth = 1;
			}
			this._mCal.BoldedDates = boldedDates.ToArray();

			this._UpdateExceptionDays();
			// The cache now matches the model, so the calendar page need not recompute until
			// another edit.
			this._exChanged = false;
		}

		/// <summary>
		/// Hides the label for an empty interval. Otherwise the label shows the interval formatted
		/// with the culture's date-time format.
		/// </summary>
		private void _UpdateWeekTimeIntervals(TimeInterval interval, Label labTimes)
		{
			if(interval.Empty)
			{
				labTimes.Visible = false;
				return;
			}
			labTimes.Text = string.Format(this._dtfInfo, Localization.Strings.WorkTime.TimeIntervalFormat,
				interval.From, interval.To);
			labTimes.Visible = true;
		}

		/// <summary>
		/// Shows the cached info for the selected date: a caption, the interval labels of a working
		/// day (or all labels hidden for a nonworking one) and which calendar item the value came
		/// from.
		/// </summary>
		private void _UpdateExceptionDays()
		{
			DateTime date = _mCal.SelectionStart.Date;
			// Relies on _UpdateCalendarDays having filled the cache for the whole selectable
			// range.
			DayWorkingInfo wTimes = this._examinedDates[date];
			if(wTimes.IsWorkday())
			{
				WorkingTimes times = wTimes.GetWorkingTimes();
				labWTCaption.Text = string.Format(this._dtfInfo,
					Localization.Strings.WorkTime.WorkingTimesHeader, date);
				_UpdateWeekTimeIntervals(times.Interval_1, labInterval1);
				_UpdateWeekTimeIntervals(times.Interval_2, labInterval2);
				_UpdateWeekTimeIntervals(times.Interval_3, labInterval3);
				_UpdateWeekTimeIntervals(times.Interval_4, labInterval4);
				_UpdateWeekTimeIntervals(times.Interval_5, labInterval5);
			}
			else
			{
				labWTCaption.Text = string.Format(this._dtfInfo,
					Localization.Strings.WorkTime.NonworkingTimesHeader, date);
				labInterval1.Visible = false;
				labInterval2.Visible = false;
				labInterval3.Visible = false;
				labInterval4.Visible = false;
				labInterval5.Visible = false;
			}

			labItemName.Text = wTimes.GetSummary();
		}

		/// <summary>
		/// Wired to the month calendar's DateChanged event, so it refreshes the side panel for the
		/// newly selected day.
		/// </summary>
		private void HandleChangeVisibleMonths(object sender, DateRangeEventArgs e)
		{
			this._UpdateExceptionDays();
		}
		/// <summary>
		/// Week editing exists only for custom calendars. The new week is added to the model and
		/// the list at the same index, and selecting it loads it into the editors.
		/// </summary>
		private void HandleAddNewWeekClick(object sender, EventArgs e)
		{
			if(_currentCalendarIndex > 0)
			{
				WorkWeekCollection weeks = ((CustomCalendar)this._cbCalendar.Items[_currentCalendarIndex]).WorkWeeks;

				// add week
				WorkWeek newWeek = new WorkWeek();
				newWeek.Name = weeks.CreateDefaultName();
				weeks.Add(newWeek);
				this._lbWeeks.Items.Add(newWeek.Name);
				_exChanged = true;
				_calendarsChanged = true;
				this._lbWeeks.SelectedIndex = weeks.Count - 1;
			}
		}

		/// <summary>
		/// Removes the week from both the model and the list at the same index. It then selects the
		/// next week, or the previous one when the last was removed. For example, with three weeks,
		/// removing index 2 leaves a count of 2, so index 1 is selected.
		/// </summary>
		private void HandleRemoveWeekClick(object sender, EventArgs e)
		{
			if(_currentCalendarIndex > 0 && _currentWorkWeekIndex >= 0)
			{
				WorkWeekCollection weeks = ((CustomCalendar)this._cbCalendar.Items[_currentCalendarIndex]).WorkWeeks;
				int workWeekIndex = _currentWorkWeekIndex;
				weeks.RemoveAt(workWeekIndex);
				this._lbWeeks.Items.RemoveAt(workWeekIndex);
				_exChanged = true;
				_calendarsChanged = true;

				// select the previous item if the last one was removed
				if(workWeekIndex == weeks.Count)
					--workWeekIndex;

				if(workWeekIndex >= 0)
				{
					this._lbWeeks.SelectedIndex = workWeekIndex;
				}
			}
		}

		/// <summary>
		/// The up button is enabled only when the selected index is above 0, so index - 1 is a
		/// valid target. Model and list are moved together to keep them aligned.
		/// </summary>
		private void HandleMoveUpClick(object sender, EventArgs e)
		{
			int index = _currentWorkWeekIndex;

			if(_currentCalendarIndex > 0 && index >= 0)
			{
				WorkWeekCollection weeks = ((CustomCalendar)this._cbCalendar.Items[_currentCalendarIndex]).WorkWeeks;
				WorkWeek tmp = weeks[index];
				weeks.RemoveAt(index);
				weeks.Insert(index - 1, tmp);

				object tmpObject = this._lbWeeks.Items[index];
				this._lbWeeks.Items.RemoveAt(index);
				this._lbWeeks.Items.Insert(index - 1, tmpObject);
				_exChanged = true;
				_calendarsChanged = true;

				this._lbWeeks.SelectedIndex = index - 1;
			}
		}

		/// <summary>
		/// Moves the selected week one place later in both the model and the list. The guard leaves
		/// the last week in place.
		/// </summary>
		private void HandleMoveDownClick(object sender, EventArgs e)
		{
			if(_currentCalendarIndex > 0)
			{
				WorkWeekCollection weeks = ((CustomCalendar)this._cbCalendar.Items[_currentCalendarIndex]).WorkWeeks;
				int index = _currentWorkWeekIndex;
				if(index < weeks.Count - 1)
				{
					WorkWeek tmp = weeks[index];
					weeks.RemoveAt(index);
					weeks.Insert(index + 1, tmp);

					object tmpObject = this._lbWeeks.Items[index];
					this._lbWeeks.Items.RemoveAt(index);
					this._lbWeeks.Items.Insert(index + 1, tmpObject);
					_exChanged = true;
					_calendarsChanged = true;

					this._lbWeeks.SelectedIndex = index + 1;
				}
			}
		}

		/// <summary>
		/// Loads the selected week into the week editors. _ignoreUIChanges keeps the text and
		/// date-picker events from writing these values back.
		/// </summary>
		private void HandleSelWorkWeekChanged(object sender, EventArgs e)
		{
			if(this._currentCalendarIndex == 0 || this._ignoreUIEvent)
				return;
			int weekIndex = this._lbWeeks.SelectedIndex;
			this._currentWorkWeekIndex = weekIndex;

			ListBox.ObjectCollection days = this._lbWeekDays.Items;
			days.Clear();
			if(weekIndex < 0)
			{
				// With no week there are no days either. The day handler then disables the
				// time-kind radios and the interval editor.
				this.HandleDaysSelectionChanged(this._lbWeekDays, EventArgs.Empty);
				this._currentWorkWeek = null;

				this.btnRemoveWeek.Enabled = false;
				this.btnWeekUp.Enabled = false;
				this.btnWeekDown.Enabled = false;

				this._ignoreUIChanges = true;
				this.txtWeekName.Text = string.Empty;
				this.txtWeekName.Enabled = false;
				this.dtpWWStart.Value = MinSupportedDate;
				this.dtpWWStart.Enabled = false;
				this.dtpWWFinish.Value = MinSupportedDate;
				this.dtpWWFinish.Enabled = false;
				this._ignoreUIChanges = false;
			}
			else
			{
				CustomCalendar cal = (CustomCalendar)this._cbCalendar.Items[this._currentCalendarIndex];
				this._currentWorkWeek = cal.WorkWeeks[weekIndex];
				this.btnRemoveWeek.Enabled = true;
				// Up and down are enabled only where a neighbour exists in that direction.
				this.btnWeekUp.Enabled = ( weekIndex > 0 );
				this.btnWeekDown.Enabled = ( weekIndex < ( this._lbWeeks.Items.Count - 1 ) );

				this._ignoreUIChanges = true;
				this.txtWeekName.Text = this._currentWorkWeek.Name;
				this.txtWeekName.Enabled = true;
				this.dtpWWStart.Enabled = true;
				this.dtpWWStart.Value = this._currentWorkWeek.StartDate;
				this.dtpWWFinish.Enabled = true;
				this.dtpWWFinish.Value = this._currentWorkWeek.FinishDate;
				this._ignoreUIChanges = false;

				for(int i = 0; i < 7; i++)
				{
					days.Add(this._dayNames[this._firstDayOffsets[i]]);
				}
				// Selecting the first day raises HandleDaysSelectionChanged, which shows that
				// day's setting.
				this._lbWeekDays.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Shows the time kind and intervals of the selected days. The caller's _ignoreUIChanges
		/// value is saved and restored, so the radio events raised here do not write into the
		/// model.
		/// </summary>
		private void HandleDaysSelectionChanged(object sender, EventArgs e)
		{
			bool ignoreUi = this._ignoreUIChanges;
			this._ignoreUIChanges = true;
			ListBox.SelectedIndexCollection days = this._lbWeekDays.SelectedIndices;
			if(days.Count == 0)
			{
				this.rbDefaultWeekTimes.Checked = false;
				this.rbDefaultWeekTimes.Enabled = false;
				this.rbNonworkingWeekTimes.Checked = false;
				this.rbNonworkingWeekTimes.Enabled = false;
				this.rbSpecificWeekTimes.Checked = false;
				this.rbSpecificWeekTimes.Enabled = false;
				this._wteWeek.ResetIntervals();
				this._wteWeek.Enabled = false;
			}
			else
			{
				this.rbDefaultWeekTimes.Enabled = true;
				this.rbNonworkingWeekTimes.Enabled = true;
				this.rbSpecificWeekTimes.Enabled = true;

				BaseWorkWeek week = this._currentWorkWeek;
				if(this._currentCalendarIndex == 0)
					week = ((DefaultCalendarItem)this._cbCalendar.Items[0]).GetWorkWeek();

				// total change - check, if selection contains day only with
				//	the same info
				int fdo = (int)_dtfInfo.FirstDayOfWeek;
				// A list row is converted to a DayOfWeek number with the culture's first day. For
				// example, with first day 1 and row 6, (1+6)%7 = 0, which is Sunday.
				int weekDay = ( fdo + days[0] ) % 7;
				DayWorkingTimes curTimes = GanttHelpers.GetDayWorkingTimes(week, weekDay);

				if(days.Count > 1)
				{
					for(int i = 1; i < days.Count; i++)
					{
						weekDay = ( fdo + days[i] ) % 7;
						DayWorkingTimes newTimes = GanttHelpers.GetDayWorkingTimes(week, weekDay);
						// If the selected days differ, no radio is checked and the editor is
						// cleared, so no single setting is shown for the group.
						if(!curTimes.IsSameSchedule(newTimes))
						{
							this.rbDefaultWeekTimes.Checked = false;
							this.rbNonworkingWeekTimes.Checked = false;
							this.rbSpecificWeekTimes.Checked = false;
							this._wteWeek.ResetIntervals();
							this._ignoreUIChanges = ignoreUi;
							return;
						}
					}
				}

				switch(curTimes.DayTimesKind)
				{
					case DayTimesKind.UseDefaultTimes:
					{
						this.rbDefaultWeekTimes.Checked = true;
						if(days.Count > 1)
						{
							this._wteWeek.ResetIntervals();
						}
						else
						{
							// For one day on default times, the editor previews the times it
							// inherits. For a custom calendar that is the default week's setting.
							// For the default calendar, or when the default week also defers, it
							// is the owner's default times, cleared if the day is a day off.
							curTimes = null;
							if(this._currentCalendarIndex > 0)
							{
								DefaultCalendarItem defData = (DefaultCalendarItem)this._cbCalendar.Items[0];
								curTimes = GanttHelpers.GetDayWorkingTimes(defData.GetWorkWeek(), weekDay);
								if(curTimes.DayTimesKind == DayTimesKind.NonworkingTime)
									this._wteWeek.ResetIntervals();
								else if(curTimes.DayTimesKind == DayTimesKind.SpecificTimes)
									this._wteWeek.LoadWorkingTimes((WorkingTimes)curTimes);
								else curTimes = null;
							}
							if(curTimes == null)
							{
								WeekDays day = GanttHelpers.ToWeekDays(weekDay);
								if(( this._owner.DefaultDaysOff & day ) == day)
									this._wteWeek.ResetIntervals();
								else
									this._wteWeek.LoadWorkingTimes(this._owner.DefaultWorkingTimes);
							}
						}
						break;
					}
					case DayTimesKind.NonworkingTime:
					{
						this.rbNonworkingWeekTimes.Checked = true;
						this._wteWeek.ResetIntervals();
						break;
					}
					case DayTimesKind.SpecificTimes:
					{
						this.rbSpecificWeekTimes.Checked = true;
						this._wteWeek.LoadWorkingTimes((WorkingTimes)curTimes);
						break;
					}
				}
			}
			this._ignoreUIChanges = ignoreUi;
		}

		/// <summary>
		/// Applies the chosen time kind to every selected day. The handler reads the radio state
		/// rather than the sender, so the paired events for the unchecked and the newly checked
		/// button apply the same kind. When no radio is checked, it changes nothing.
		/// </summary>
		private void HandleChangeWayOfWorking(object sender, EventArgs e)
		{
			this._wteWeek.Enabled = this.rbSpecificWeekTimes.Checked;
			DayTimesKind kind;
			if(this.rbDefaultWeekTimes.Checked)
				kind = DayTimesKind.UseDefaultTimes;
			else if(this.rbNonworkingWeekTimes.Checked)
				kind = DayTimesKind.NonworkingTime;
			else if(this.rbSpecificWeekTimes.Checked)
				kind = DayTimesKind.SpecificTimes;
			else
				return;

			if(!this._ignoreUIChanges)
			{
				ListBox.SelectedIndexCollection days = this._lbWeekDays.SelectedIndices;
				if(days.Count > 0)
				{
					BaseWorkWeek week = this._currentWorkWeek;
					if(this._currentCalendarIndex == 0)
						week = ((DefaultCalendarItem)this._cbCalendar.Items[0]).GetWorkWeek();

					int firstDayShift = (int)_dtfInfo.FirstDayOfWeek;
					for(int i = 0; i < days.Count; i++)
					{
						int day = ( firstDayShift + days[i] ) % 7;
						DayWorkingTimes times = GanttHelpers.GetDayWorkingTimes(week, day);
						times.DayTimesKind = kind;
						// Switching days to specific times copies the editor's current intervals
						// into each of them.
						if(kind == DayTimesKind.SpecificTimes)
							this._wteWeek.SaveWorkingTimes((WorkingTimes)times);
					}
					_calendarsChanged = true;
					_exChanged = true;
				}
			}
		}

		/// <summary>
		/// Called when the interval editor reports a change. It copies the editor's intervals into
		/// each selected day that uses specific times, and leaves days of other kinds untouched.
		/// </summary>
		private void WTEIntervalSelected(object sender, EventArgs e)
		{
			this._wteWeek.IsModified = false;
			if(!this._ignoreUIChanges && this._wteWeek.Enabled)
			{
				ListBox.SelectedIndexCollection days = this._lbWeekDays.SelectedIndices;
				if(days.Count > 0)
				{
					BaseWorkWeek week = this._currentWorkWeek;
					if(this._currentCalendarIndex == 0)
						week = ((DefaultCalendarItem)this._cbCalendar.Items[0]).GetWorkWeek();

					int firstDayShift = (int)_dtfInfo.FirstDayOfWeek;
					for(int i = 0; i < days.Count; i++)
					{
						int day = ( firstDayShift + days[i] ) % 7;
						DayWorkingTimes times = GanttHelpers.GetDayWorkingTimes(week, day);
						if(times.DayTimesKind == DayTimesKind.SpecificTimes)
							this._wteWeek.SaveWorkingTimes((WorkingTimes)times);
					}
					_calendarsChanged = true;
					_exChanged = true;
				}
			}
		}

		#region DTP controlling
		/// <summary>
		/// Captures the finish date when the start picker gains focus, for HandleWeekStartChanged
		/// to compare against.
		/// </summary>
		private void HandleWeekDTPEnter(object sender, EventArgs e)
		{
			if(this._currentWorkWeek != null)
				this._tmpDate = _currentWorkWeek.FinishDate;
		}

		/// <summary>
		/// Stores the new start and keeps the range ordered. The finish stays at the captured value
		/// unless the new start is later, in which case the finish moves to the start.
		/// _ignoreUIChanges stops the finish picker's event from running the reverse rule.
		/// </summary>
		private void HandleWeekStartChanged(object sender, EventArgs e)
		{
			if(!this._ignoreUIChanges && this._currentWorkWeek != null)
			{
				this._ignoreUIChanges = true;

				DateTime newStart = this.dtpWWStart.Value;
				this._currentWorkWeek.StartDate = newStart;
				if(_tmpDate > newStart)
					newStart = _tmpDate;
				this._currentWorkWeek.FinishDate = newStart;
				this.dtpWWFinish.Value = newStart;

				this._ignoreUIChanges = false;
				_exChanged = true;
				_calendarsChanged = true;
			}
		}

		/// <summary>
		/// Captures the start date when the finish picker gains focus, for HandleWeekFinishChanged
		/// to compare against.
		/// </summary>
		private void HandleWeekFinishEnter(object sender, EventArgs e)
		{
			if(this._currentWorkWeek != null)
				this._tmpDate = _currentWorkWeek.StartDate;
		}

		/// <summary>
		/// Mirror of the start rule: the start stays at the captured value unless the new finish is
		/// earlier, in which case the start moves to the finish.
		/// </summary>
		private void HandleWeekFinishChanged(object sender, EventArgs e)
		{
			if(!this._ignoreUIChanges && this._currentWorkWeek != null)
			{
				this._ignoreUIChanges = true;

				DateTime newFinish = this.dtpWWFinish.Value;
				this._currentWorkWeek.FinishDate = newFinish;
				if(_tmpDate < newFinish)
					newFinish = _tmpDate;
				this._currentWorkWeek.StartDate = newFinish;
				this.dtpWWStart.Value = newFinish;

				this._ignoreUIChanges = false;
				_exChanged = true;
				_calendarsChanged = true;
			}
		}
		#endregion

		#region Name of work week
		/// <summary>
		/// Renames the week live. The list row is removed and reinserted because the list holds the
		/// name string, not the week. _ignoreUIEvent keeps that reselection from reloading the
		/// editors. Focus and caret are then restored so typing continues.
		/// </summary>
		private void HandleTextChanged(object sender, EventArgs e)
		{
			WorkWeek work = this._currentWorkWeek;
			if(!this._ignoreUIChanges && work != null)
			{
				int oldStart = this.txtWeekName.SelectionStart;
				int oldLen = this.txtWeekName.SelectionLength;

				work.Name = this.txtWeekName.Text;
				ListBox.ObjectCollection col = this._lbWeeks.Items;
				int idx = _currentWorkWeekIndex;
				this._ignoreUIEvent = true;
				col.RemoveAt(idx);
				col.Insert(idx, work.Name);
				this._lbWeeks.SelectedIndex = idx;
				this._ignoreUIEvent = false;

				this.ActiveControl = this.txtWeekName;
				this.txtWeekName.SelectionStart = oldStart;
				this.txtWeekName.SelectionLength = oldLen;
				_exChanged = true;
				_calendarsChanged = true;
			}
		}
		#endregion
		#endregion

		#region Exceptions page
		/// <summary>
		/// Refills the exception list from _currentExceptions and selects the first entry. When the
		/// list is empty, the handler is called directly to disable the exception editors.
		/// </summary>
		private void _UpdateExceptions()
		{
			this._lbExceptions.Items.Clear();
			if(this._currentExceptions.Count == 0)
				this.HandleSelExceptionChanged(this._lbExceptions, EventArgs.Empty);
			else
			{
				foreach(CalendarException ex in this._currentExceptions)
				{
					this._lbExceptions.Items.Add(ex.Name);
				}

				this._lbExceptions.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Appends a marker to the button text when the current exception has a saved recurrence
		/// pattern.
		/// </summary>
		private void _UpdateRR()
		{
			string rr = Localization.Strings.WorkTime.RecurrencePattern;
			if(_currentCalendarExceptionIndex >= 0 && GanttHelpers.HasSerializedValues(this._currentExceptions[_currentCalendarExceptionIndex].RecurrencePattern))
				rr += "*";
			this.btnRecurrencePattern.Text = rr;
		}

		/// <summary>
		/// Adds an exception with a name that is unique in the current collection, then selects it
		/// so it loads into the editors.
		/// </summary>
		private void HandleAddExceptionClick(object sender, EventArgs e)
		{
			CalendarException ex = new CalendarException();
			ex.Name = this._currentExceptions.GenerateUniqueName();
			this._currentExceptions.Add(ex);
			this._lbExceptions.Items.Add(ex.Name);
			_exChanged = true;
			_calendarsChanged = true;
			this._lbExceptions.SelectedIndex = this._currentExceptions.Count - 1;
		}

		/// <summary>
		/// The remove button is enabled only while an exception is selected. Removal keeps the
		/// model and the list aligned, and selection moves to the next entry or, after removing the
		/// last, the previous one.
		/// </summary>
		private void HandleRemoveExClick(object sender, EventArgs e)
		{
			int index = _currentCalendarExceptionIndex;
			this._currentExceptions.RemoveAt(index);
			this._lbExceptions.Items.RemoveAt(index);
			_exChanged = true;
			_calendarsChanged = true;

			// select the previous item if the last one was removed
			if(index == this._currentExceptions.Count)
				--index;

			if(index >= 0)
			{
				this._lbExceptions.SelectedIndex = index;
			}
		}

		/// <summary>
		/// The up button is enabled only above index 0, so index - 1 is a valid target.
		/// </summary>
		private void HandleMoveExUpClick(object sender, EventArgs e)
		{
			int index = _currentCalendarExceptionIndex;

			if(index >= 0)
			{
				CalendarException temp = this._currentExceptions[index];
				this._currentExceptions.RemoveAt(index);
				this._currentExceptions.Insert(index - 1, temp);

				object tmpObject = this._lbExceptions.Items[index];
				this._lbExceptions.Items.RemoveAt(index);
				this._lbExceptions.Items.Insert(index - 1, tmpObject);
				_calendarsChanged = true;
				_exChanged = true;

				this._lbExceptions.SelectedIndex = index - 1;
			}
		}

		/// <summary>
		/// Moves the selected exception one place later in both the model and the list. The guard
		/// leaves the last exception in place.
		/// </summary>
		private void HandleMoveExDownClick(object sender, EventArgs e)
		{
			int index = _currentCalendarExceptionIndex;
			if(index < this._currentExceptions.Count - 1)
			{
				CalendarException temp = this._currentExceptions[index];
				this._currentExceptions.RemoveAt(index);
				this._currentExceptions.Insert(index + 1, temp);

				object tmpObject = this._lbExceptions.Items[index];
				this._lbExceptions.Items.RemoveAt(index);
				this._lbExceptions.Items.Insert(index + 1, tmpObject);
				_calendarsChanged = true;
				_exChanged = true;

				this._lbExceptions.SelectedIndex = index + 1;
			}
		}

		/// <summary>
		/// Loads the selected exception into the editors, or disables and clears them when there is
		/// none. _ignoreUIChanges is held for the whole load so the radio, picker and counter
		/// events raised here write nothing back.
		/// </summary>
		private void HandleSelExceptionChanged(object sender, EventArgs e)
		{
			if(this._ignoreUIEvent)
				return;

			this._ignoreUIChanges = true;
			int index = this._lbExceptions.SelectedIndex;
			this._currentCalendarExceptionIndex = index;
			if(index < 0)
			{
				this.grpDates.Enabled = false;
				this.btnRemoveEx.Enabled = false;
				this.btnExUp.Enabled = false;
				this.btnExDown.Enabled = false;
				this.txtExName.Text = string.Empty;
				this.txtExName.Enabled = false;
				this.rbExNonworking.Checked = false;
				this.rbExNonworking.Enabled = false;
				this.rbExSpecificTimes.Checked = false;
				this.rbExSpecificTimes.Enabled = false;
				this._wteException.ResetIntervals();
				this._wteException.Enabled = false;
				this.btnRecurrencePattern.Enabled = false;

				this.dtpExStart.Value = MinSupportedDate;
				this.dtpExFinish.Value = MinSupportedDate;
				this.numOcc.Value = decimal.One;
				this.rbExEndAfterOcc.Checked = false;
				this.rbExEndByDate.Checked = false;
			}
			else
			{
				CalendarException ex = this._currentExceptions[index];

				this.btnRemoveEx.Enabled = true;
				this.btnExUp.Enabled = ( index > 0 );
				this.btnExDown.Enabled = ( index < this._lbExceptions.Items.Count - 1 );

				this.txtExName.Text = ex.Name;
				this.txtExName.Enabled = true;

				this.rbExNonworking.Enabled = true;
				this.rbExSpecificTimes.Enabled = true;
				// Checking a radio here raises HandleWTEExceptionIntervalSelected, which only
				// enables or disables the interval editor while the guard is set.
				if(!ex.Workday)
				{
					this.rbExNonworking.Checked = true;
					this._wteException.ResetIntervals();
				}
				else
				{
					this.rbExSpecificTimes.Checked = true;
					this._wteException.LoadWorkingTimes((WorkingTimes)ex);
				}

				this.btnRecurrencePattern.Enabled = true;

				this.dtpExStart.Value = ex.StartDate;
				this.dtpExFinish.Value = ex.FinishDate;
				this.numOcc.Value = ex.NumberOfOccurrences;
				this.grpDates.Enabled = true;
				// The range mode picks which end control is enabled, through
				// HandleRangeRulesChanged.
				if(ex.LimitedBy == ExceptionLimitedBy.NumberOfOccurrences)
				{
					this.rbExEndAfterOcc.Checked = true;
				}
				else this.rbExEndByDate.Checked = true;
			}
			this._UpdateRR();
			this._ignoreUIChanges = false;
		}

		/// <summary>
		/// Renames the exception live, using the same remove-and-reinsert approach as
		/// HandleTextChanged.
		/// </summary>
		private void HandleTextExChanged(object sender, EventArgs e)
		{
			if(!this._ignoreUIChanges)
			{
				int oldStart = this.txtExName.SelectionStart;
				int oldLen = this.txtExName.SelectionLength;

				int idx = this._currentCalendarExceptionIndex;
				CalendarException ex = this._currentExceptions[idx];

				ex.Name = this.txtExName.Text;
				ListBox.ObjectCollection col = this._lbExceptions.Items;
				this._ignoreUIEvent = true;
				col.RemoveAt(idx);
				col.Insert(idx, ex.Name);
				this._lbExceptions.SelectedIndex = idx;
				this._ignoreUIEvent = false;

				this.ActiveControl = this.txtExName;
				this.txtExName.SelectionStart = oldStart;
				this.txtExName.SelectionLength = oldLen;
				_exChanged = true;
				_calendarsChanged = true;
			}
		}

		/// <summary>
		/// Shared by both exception radios. The editor is enabled only for specific times. Choosing
		/// specific times copies the editor's intervals into the exception, and choosing nonworking
		/// only clears its Workday flag.
		/// </summary>
		private void HandleWTEExceptionIntervalSelected(object sender, EventArgs e)
		{
			bool wk = this.rbExSpecificTimes.Checked;
			this._wteException.Enabled = wk;
			if(!this._ignoreUIChanges)
			{
				CalendarException ex = this._currentExceptions[this._currentCalendarExceptionIndex];
				ex.Workday = wk;
				if(wk)
				{
					this._wteException.SaveWorkingTimes((WorkingTimes)ex);
				}
				_exChanged = true;
				_calendarsChanged = true;
			}
		}

		/// <summary>
		/// Copies the editor's intervals into the current exception when they change, but only
		/// while the editor is enabled for specific times.
		/// </summary>
		private void HandleWTEExceptionSelectionChanged(object sender, EventArgs e)
		{
			this._wteException.IsModified = false;
			if(!this._ignoreUIChanges && this._wteException.Enabled)
			{
				CalendarException ex = this._currentExceptions[this._currentCalendarExceptionIndex];
				this._wteException.SaveWorkingTimes((WorkingTimes)ex);
				_exChanged = true;
				_calendarsChanged = true;
			}
		}

		/// <summary>
		/// Edits the recurrence pattern in a separate dialog. The pattern is written back only when
		/// the dialog was accepted and reports changes, and the button text is then refreshed.
		/// </summary>
		private void HandleRecurrencePatternClick(object sender, EventArgs e)
		{
			if(this._currentCalendarExceptionIndex >= 0)
			{
				// edit recurrence pattern
				CalendarException ex = this._currentExceptions[this._currentCalendarExceptionIndex];
				RecurrenceForm dlg = new RecurrenceForm(this._owner);
				dlg.LoadPattern(ex.RecurrencePattern, ex.Name, _dtfInfo);
				if(dlg.ShowDialog() == DialogResult.OK && dlg.IsDirty)
				{
					// apply SPECIFIC RP
					dlg.SavePattern(ex.RecurrencePattern);
					_exChanged = true;
					this._UpdateRR();
					_calendarsChanged = true;
				}
				dlg.Dispose();
			}
		}

		/// <summary>
		/// Enables the counter or the finish picker to match the selected end rule. On a user
		/// change, it records the limit mode together with the current occurrence count or finish
		/// date.
		/// </summary>
		private void HandleRangeRulesChanged(object sender, EventArgs e)
		{
			this.numOcc.Enabled = this.rbExEndAfterOcc.Checked;
			this.dtpExFinish.Enabled = this.rbExEndByDate.Checked;

			if(!this._ignoreUIChanges)
			{
				CalendarException ex = this._currentExceptions[this._currentCalendarExceptionIndex];
				if(this.rbExEndAfterOcc.Checked)
				{
					ex.LimitedBy = ExceptionLimitedBy.NumberOfOccurrences;
					ex.NumberOfOccurrences = System.Convert.ToInt32(this.numOcc.Value);
				}
				if(this.rbExEndByDate.Checked)
				{
					ex.LimitedBy = ExceptionLimitedBy.FinishDate;
					ex.FinishDate = this.dtpExFinish.Value;
				}
				_exChanged = true;
				_calendarsChanged = true;
			}
		}

		#region DTP controlling
		/// <summary>
		/// Captures the finish date before the start picker is edited.
		/// </summary>
		private void HandleExcepDateTimeEnter(object sender, EventArgs e)
		{
			this._tmpDate = _currentExceptions[_currentCalendarExceptionIndex].FinishDate;
		}

		/// <summary>
		/// Same ordering rule as HandleWeekStartChanged, applied to the current exception's start
		/// and finish.
		/// </summary>
		private void HandleExcepStartDateChanged(object sender, EventArgs e)
		{
			if(!this._ignoreUIChanges)
			{
				this._ignoreUIChanges = true;

				CalendarException ex = this._currentExceptions[_currentCalendarExceptionIndex];

				DateTime newStart = this.dtpExStart.Value;
				ex.StartDate = newStart;
				if(_tmpDate > newStart)
					newStart = _tmpDate;
				ex.FinishDate = newStart;
				this.dtpExFinish.Value = newStart;

				this._ignoreUIChanges = false;

				_exChanged = true;
				_calendarsChanged = true;
			}
		}

		/// <summary>
		/// Captures the start date before the finish picker is edited.
		/// </summary>
		private void HandleExcepFinishEnter(object sender, EventArgs e)
		{
			this._tmpDate = _currentExceptions[_currentCalendarExceptionIndex].StartDate;
		}

		/// <summary>
		/// Same ordering rule as HandleWeekFinishChanged: the start moves back to the new finish
		/// only if the finish is earlier than the captured start.
		/// </summary>
		private void HandleExcepFinishChanged(object sender, EventArgs e)
		{
			if(!this._ignoreUIChanges)
			{
				this._ignoreUIChanges = true;

				CalendarException ex = this._currentExceptions[_currentCalendarExceptionIndex];

				DateTime newFinish = this.dtpExFinish.Value;
				ex.FinishDate = newFinish;
				if(_tmpDate < newFinish)
					newFinish = _tmpDate;
				ex.StartDate = newFinish;
				this.dtpExStart.Value = newFinish;

				this._ignoreUIChanges = false;

				_exChanged = true;
				_calendarsChanged = true;
			}
		}

		/// <summary>
		/// Stores the occurrence count, which the designer limits to 9999.
		/// </summary>
		private void HandleNumOccChanged(object sender, EventArgs e)
		{
			if(!this._ignoreUIChanges)
			{
				int n = System.Convert.ToInt32(this.numOcc.Value);
				CalendarException ex = this._currentExceptions[_currentCalendarExceptionIndex];
				ex.NumberOfOccurrences = n;

				_exChanged = true;
				_calendarsChanged = true;
			}
		}
		#endregion
		#endregion

		protected override void Dispose(bool disposing)
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows forms designer
		private System.ComponentModel.IContainer components;
		private Button btnCancel;
		private Button btnOK;
		private MonthCalendar _mCal;
		private Label label1;
		private ComboBox _cbCalendar;
		private Button btnNewCalendar;
		private TabControl _tabControl;
		private TabPage tpCalendar;
		private Label labWTCaption;
		private Label labInterval1;
		private Label labInterval2;
		private Label labInterval3;
		private Label labInterval4;
		private Label labInterval5;
		private Label label7;
		private Label labItemName;
		private TabPage tpWorkWeeks;
		private Label label2;
		private CheckBox chkHonorDefaultEx;
		private Label label4;
		private ListBox _lbWeekDays;
		private TextBox txtWeekName;
		private Label label3;
		private Button btnWeekDown;
		private Button btnWeekUp;
		private Button btnRemoveWeek;
		private Button btnAddWeek;
		private Label label5;
		private ListBox _lbWeeks;
		private WorkingTimesEditor _wteWeek;
		private RadioButton rbSpecificWeekTimes;
		private RadioButton rbNonworkingWeekTimes;
		private RadioButton rbDefaultWeekTimes;
		private Label label9;
		private Label label8;
		private DateTimePicker dtpWWFinish;
		private DateTimePicker dtpWWStart;
		private Label label6;
		private TabPage tpExceptions;
		private Label label22;
		private Button btnExDown;
		private Button btnExUp;
		private Button btnRemoveEx;
		private Button btnAddEx;
		private Label label21;
		private ListBox _lbExceptions;
		private TextBox txtExName;
		private Label label10;
		private RadioButton rbExNonworking;
		private RadioButton rbExSpecificTimes;
		private GroupBox grpDates;
		private NumericUpDown numOcc;
		private Label label44;
		private RadioButton rbExEndByDate;
		private Label label43;
		private RadioButton rbExEndAfterOcc;
		private WorkingTimesEditor _wteException;
		private DateTimePicker dtpExStart;
		private DateTimePicker dtpExFinish;
		private Button btnRecurrencePattern;
		private Button btnManageCalendars;

		/// <summary>
		/// Builds the three tab pages and wires every event handler used above. Notable settings:
		/// the day list allows extended multi-selection, the month calendar selects one day, the
		/// pickers use a custom format set in LoadSchedule, and the occurrence counter runs to
		/// 9999.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkTimeForm));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this._mCal = new System.Windows.Forms.MonthCalendar();
			this.label1 = new System.Windows.Forms.Label();
			this._cbCalendar = new System.Windows.Forms.ComboBox();
			this.btnNewCalendar = new System.Windows.Forms.Button();
			this.labWTCaption = new System.Windows.Forms.Label();
			this.labInterval1 = new System.Windows.Forms.Label();
			this.labInterval2 = new System.Windows.Forms.Label();
			this.labInterval3 = new System.Windows.Forms.Label();
			this.labInterval4 = new System.Windows.Forms.Label();
			this.labInterval5 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.labItemName = new System.Windows.Forms.Label();
			this._tabControl = new System.Windows.Forms.TabControl();
			this.tpCalendar = new System.Windows.Forms.TabPage();
			this.label2 = new System.Windows.Forms.Label();
			this.chkHonorDefaultEx = new System.Windows.Forms.CheckBox();
			this.tpWorkWeeks = new System.Windows.Forms.TabPage();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.dtpWWFinish = new System.Windows.Forms.DateTimePicker();
			this.dtpWWStart = new System.Windows.Forms.DateTimePicker();
			this.label6 = new System.Windows.Forms.Label();
			this._wteWeek = new WorkingTimesEditor();
			this.rbSpecificWeekTimes = new System.Windows.Forms.RadioButton();
			this.rbNonworkingWeekTimes = new System.Windows.Forms.RadioButton();
			this.rbDefaultWeekTimes = new System.Windows.Forms.RadioButton();
			this.label4 = new System.Windows.Forms.Label();
			this._lbWeekDays = new System.Windows.Forms.ListBox();
			this.txtWeekName = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.btnWeekDown = new System.Windows.Forms.Button();
			this.btnWeekUp = new System.Windows.Forms.Button();
			this.btnRemoveWeek = new System.Windows.Forms.Button();
			this.btnAddWeek = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this._lbWeeks = new System.Windows.Forms.ListBox();
			this.tpExceptions = new System.Windows.Forms.TabPage();
			this.rbExSpecificTimes = new System.Windows.Forms.RadioButton();
			this.label10 = new System.Windows.Forms.Label();
			this.rbExNonworking = new System.Windows.Forms.RadioButton();
			this.btnRecurrencePattern = new System.Windows.Forms.Button();
			this.grpDates = new System.Windows.Forms.GroupBox();
			this.dtpExStart = new System.Windows.Forms.DateTimePicker();
			this.label44 = new System.Windows.Forms.Label();
			this.dtpExFinish = new System.Windows.Forms.DateTimePicker();
			this.numOcc = new System.Windows.Forms.NumericUpDown();
			this.rbExEndByDate = new System.Windows.Forms.RadioButton();
			this.label43 = new System.Windows.Forms.Label();
			this.rbExEndAfterOcc = new System.Windows.Forms.RadioButton();
			this.txtExName = new System.Windows.Forms.TextBox();
			this.label22 = new System.Windows.Forms.Label();
			this.btnExDown = new System.Windows.Forms.Button();
			this.btnExUp = new System.Windows.Forms.Button();
			this.btnRemoveEx = new System.Windows.Forms.Button();
			this.btnAddEx = new System.Windows.Forms.Button();
			this.label21 = new System.Windows.Forms.Label();
			this._wteException = new WorkingTimesEditor();
			this._lbExceptions = new System.Windows.Forms.ListBox();
			this.btnManageCalendars = new System.Windows.Forms.Button();
			this._tabControl.SuspendLayout();
			this.tpCalendar.SuspendLayout();
			this.tpWorkWeeks.SuspendLayout();
			this.tpExceptions.SuspendLayout();
			this.grpDates.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numOcc)).BeginInit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(544, 377);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 25);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(463, 377);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 25);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.HandleOkClick);
			// 
			// _mCal
			// 
			this._mCal.BackColor = System.Drawing.Color.DarkGray;
			this._mCal.Location = new System.Drawing.Point(50, 48);
			this._mCal.MaxSelectionCount = 1;
			this._mCal.Name = "mCal";
			this._mCal.ShowToday = false;
			this._mCal.ShowTodayCircle = false;
			this._mCal.TabIndex = 1;
			this._mCal.DateChanged += new System.Windows.Forms.DateRangeEventHandler(this.HandleChangeVisibleMonths);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(75, 15);
			this.label1.TabIndex = 0;
			this.label1.Text = "For calendar:";
			// 
			// _cbCalendar
			// 
			this._cbCalendar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbCalendar.FormattingEnabled = true;
			this._cbCalendar.Location = new System.Drawing.Point(93, 13);
			this._cbCalendar.Name = "cbCalendar";
			this._cbCalendar.Size = new System.Drawing.Size(350, 23);
			this._cbCalendar.TabIndex = 1;
			this._cbCalendar.SelectedIndexChanged += new System.EventHandler(this.HandleSelectedCalendarChanged);
			// 
			// btnNewCalendar
			// 
			this.btnNewCalendar.Location = new System.Drawing.Point(458, 12);
			this.btnNewCalendar.Name = "btnNewCalendar";
			this.btnNewCalendar.Size = new System.Drawing.Size(158, 25);
			this.btnNewCalendar.TabIndex = 2;
			this.btnNewCalendar.Text = "Add New Calendar...";
			this.btnNewCalendar.UseVisualStyleBackColor = true;
			this.btnNewCalendar.Click += new System.EventHandler(this.HandleNewCalendarClick);
			// 
			// labWTCaption
			// 
			this.labWTCaption.Location = new System.Drawing.Point(309, 51);
			this.labWTCaption.Name = "labWTCaption";
			this.labWTCaption.Size = new System.Drawing.Size(262, 30);
			this.labWTCaption.TabIndex = 2;
			this.labWTCaption.Text = "Working times for {0}:";
			// 
			// labInterval1
			// 
			this.labInterval1.AutoSize = true;
			this.labInterval1.Location = new System.Drawing.Point(326, 82);
			this.labInterval1.Name = "labInterval1";
			this.labInterval1.Size = new System.Drawing.Size(55, 15);
			this.labInterval1.TabIndex = 3;
			this.labInterval1.Text = "Interval 1";
			// 
			// labInterval2
			// 
			this.labInterval2.AutoSize = true;
			this.labInterval2.Location = new System.Drawing.Point(326, 102);
			this.labInterval2.Name = "labInterval2";
			this.labInterval2.Size = new System.Drawing.Size(55, 15);
			this.labInterval2.TabIndex = 4;
			this.labInterval2.Text = "Interval 2";
			// 
			// labInterval3
			// 
			this.labInterval3.AutoSize = true;
			this.labInterval3.Location = new System.Drawing.Point(326, 122);
			this.labInterval3.Name = "labInterval3";
			this.labInterval3.Size = new System.Drawing.Size(55, 15);
			this.labInterval3.TabIndex = 5;
			this.labInterval3.Text = "Interval 3";
			// 
			// labInterval4
			// 
			this.labInterval4.AutoSize = true;
			this.labInterval4.Location = new System.Drawing.Point(326, 142);
			this.labInterval4.Name = "labInterval4";
			this.labInterval4.Size = new System.Drawing.Size(55, 15);
			this.labInterval4.TabIndex = 6;
			this.labInterval4.Text = "Interval 4";
			// 
			// labInterval5
			// 
			this.labInterval5.AutoSize = true;
			this.labInterval5.Location = new System.Drawing.Point(326, 162);
			this.labInterval5.Name = "labInterval5";
			this.labInterval5.Size = new System.Drawing.Size(55, 15);
			this.labInterval5.TabIndex = 7;
			this.labInterval5.Text = "Interval 5";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(309, 194);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(58, 15);
			this.label7.TabIndex = 8;
			this.label7.Text = "Based on:";
			// 
			// labItemName
			// 
			this.labItemName.Location = new System.Drawing.Point(326, 225);
			this.labItemName.Name = "labItemName";
			this.labItemName.Size = new System.Drawing.Size(240, 53);
			this.labItemName.TabIndex = 9;
			this.labItemName.Text = "Calendar Item Name";
			// 
			// _tabControl
			// 
			this._tabControl.Controls.Add(this.tpCalendar);
			this._tabControl.Controls.Add(this.tpWorkWeeks);
			this._tabControl.Controls.Add(this.tpExceptions);
			this._tabControl.Location = new System.Drawing.Point(12, 47);
			this._tabControl.Name = "wtTabControl";
			this._tabControl.SelectedIndex = 0;
			this._tabControl.Size = new System.Drawing.Size(609, 320);
			this._tabControl.TabIndex = 3;
			this._tabControl.SelectedIndexChanged += new System.EventHandler(this.HandleTabChanging);
			// 
			// tpCalendar
			// 
			this.tpCalendar.Controls.Add(this.label2);
			this.tpCalendar.Controls.Add(this.labWTCaption);
			this.tpCalendar.Controls.Add(this.labItemName);
			this.tpCalendar.Controls.Add(this.chkHonorDefaultEx);
			this.tpCalendar.Controls.Add(this.labInterval3);
			this.tpCalendar.Controls.Add(this._mCal);
			this.tpCalendar.Controls.Add(this.labInterval2);
			this.tpCalendar.Controls.Add(this.label7);
			this.tpCalendar.Controls.Add(this.labInterval4);
			this.tpCalendar.Controls.Add(this.labInterval5);
			this.tpCalendar.Controls.Add(this.labInterval1);
			this.tpCalendar.Location = new System.Drawing.Point(4, 24);
			this.tpCalendar.Name = "tpCalendar";
			this.tpCalendar.Padding = new System.Windows.Forms.Padding(3);
			this.tpCalendar.Size = new System.Drawing.Size(601, 292);
			this.tpCalendar.TabIndex = 0;
			this.tpCalendar.Text = "Calendar";
			this.tpCalendar.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(47, 28);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(194, 15);
			this.label2.TabIndex = 0;
			this.label2.Text = "Click a day to see its working times:";
			// 
			// chkHonorDefaultEx
			// 
			this.chkHonorDefaultEx.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.chkHonorDefaultEx.Location = new System.Drawing.Point(50, 242);
			this.chkHonorDefaultEx.Name = "chkHonorDefaultEx";
			this.chkHonorDefaultEx.Size = new System.Drawing.Size(270, 33);
			this.chkHonorDefaultEx.TabIndex = 6;
			this.chkHonorDefaultEx.Text = "Honor default calendar exceptions";
			this.chkHonorDefaultEx.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.chkHonorDefaultEx.UseVisualStyleBackColor = true;
			this.chkHonorDefaultEx.CheckedChanged += new System.EventHandler(this.HandleHonorDefaultExChanged);
			// 
			// tpWorkWeeks
			// 
			this.tpWorkWeeks.Controls.Add(this.label9);
			this.tpWorkWeeks.Controls.Add(this.label8);
			this.tpWorkWeeks.Controls.Add(this.dtpWWFinish);
			this.tpWorkWeeks.Controls.Add(this.dtpWWStart);
			this.tpWorkWeeks.Controls.Add(this.label6);
			this.tpWorkWeeks.Controls.Add(this._wteWeek);
			this.tpWorkWeeks.Controls.Add(this.rbSpecificWeekTimes);
			this.tpWorkWeeks.Controls.Add(this.rbNonworkingWeekTimes);
			this.tpWorkWeeks.Controls.Add(this.rbDefaultWeekTimes);
			this.tpWorkWeeks.Controls.Add(this.label4);
			this.tpWorkWeeks.Controls.Add(this._lbWeekDays);
			this.tpWorkWeeks.Controls.Add(this.txtWeekName);
			this.tpWorkWeeks.Controls.Add(this.label3);
			this.tpWorkWeeks.Controls.Add(this.btnWeekDown);
			this.tpWorkWeeks.Controls.Add(this.btnWeekUp);
			this.tpWorkWeeks.Controls.Add(this.btnRemoveWeek);
			this.tpWorkWeeks.Controls.Add(this.btnAddWeek);
			this.tpWorkWeeks.Controls.Add(this.label5);
			this.tpWorkWeeks.Controls.Add(this._lbWeeks);
			this.tpWorkWeeks.Location = new System.Drawing.Point(4, 24);
			this.tpWorkWeeks.Name = "tpWorkWeeks";
			this.tpWorkWeeks.Padding = new System.Windows.Forms.Padding(3);
			this.tpWorkWeeks.Size = new System.Drawing.Size(601, 292);
			this.tpWorkWeeks.TabIndex = 1;
			this.tpWorkWeeks.Text = "Work Weeks";
			this.tpWorkWeeks.UseVisualStyleBackColor = true;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(175, 39);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(195, 15);
			this.label9.TabIndex = 18;
			this.label9.Text = "Set working time for this work week";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(179, 240);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(67, 15);
			this.label8.TabIndex = 16;
			this.label8.Text = "Finish date:";
			// 
			// dtpWWFinish
			// 
			this.dtpWWFinish.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Right;
			this.dtpWWFinish.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpWWFinish.Location = new System.Drawing.Point(180, 258);
			this.dtpWWFinish.Name = "dtpWWFinish";
			this.dtpWWFinish.Size = new System.Drawing.Size(150, 23);
			this.dtpWWFinish.TabIndex = 17;
			this.dtpWWFinish.ValueChanged += new System.EventHandler(this.HandleWeekFinishChanged);
			this.dtpWWFinish.Enter += new System.EventHandler(this.HandleWeekFinishEnter);
			// 
			// dtpWWStart
			// 
			this.dtpWWStart.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Right;
			this.dtpWWStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpWWStart.Location = new System.Drawing.Point(180, 211);
			this.dtpWWStart.Name = "dtpWWStart";
			this.dtpWWStart.Size = new System.Drawing.Size(150, 23);
			this.dtpWWStart.TabIndex = 15;
			this.dtpWWStart.ValueChanged += new System.EventHandler(this.HandleWeekStartChanged);
			this.dtpWWStart.Enter += new System.EventHandler(this.HandleWeekDTPEnter);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(179, 193);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(60, 15);
			this.label6.TabIndex = 14;
			this.label6.Text = "Start date:";
			// 
			// _wteWeek
			// 
			this._wteWeek.Font = new System.Drawing.Font("Segoe UI", 9F);
			this._wteWeek.Location = new System.Drawing.Point(344, 121);
			this._wteWeek.Name = "wteWeek";
			this._wteWeek.Size = new System.Drawing.Size(244, 160);
			this._wteWeek.TabIndex = 13;
			this._wteWeek.AddModifiedHandler(new System.EventHandler(this.WTEIntervalSelected));
			// 
			// rbSpecificWeekTimes
			// 
			this.rbSpecificWeekTimes.AutoSize = true;
			this.rbSpecificWeekTimes.Location = new System.Drawing.Point(318, 96);
			this.rbSpecificWeekTimes.Name = "rbSpecificWeekTimes";
			this.rbSpecificWeekTimes.Size = new System.Drawing.Size(237, 19);
			this.rbSpecificWeekTimes.TabIndex = 12;
			this.rbSpecificWeekTimes.TabStop = true;
			this.rbSpecificWeekTimes.Text = "Set days to these specific working times:";
			this.rbSpecificWeekTimes.UseVisualStyleBackColor = true;
			this.rbSpecificWeekTimes.CheckedChanged += new System.EventHandler(this.HandleChangeWayOfWorking);
			// 
			// rbNonworkingWeekTimes
			// 
			this.rbNonworkingWeekTimes.AutoSize = true;
			this.rbNonworkingWeekTimes.Location = new System.Drawing.Point(318, 76);
			this.rbNonworkingWeekTimes.Name = "rbNonworkingWeekTimes";
			this.rbNonworkingWeekTimes.Size = new System.Drawing.Size(176, 19);
			this.rbNonworkingWeekTimes.TabIndex = 11;
			this.rbNonworkingWeekTimes.TabStop = true;
			this.rbNonworkingWeekTimes.Text = "Set days to nonworking time";
			this.rbNonworkingWeekTimes.UseVisualStyleBackColor = true;
			this.rbNonworkingWeekTimes.CheckedChanged += new System.EventHandler(this.HandleChangeWayOfWorking);
			// 
			// rbDefaultWeekTimes
			// 
			this.rbDefaultWeekTimes.AutoSize = true;
			this.rbDefaultWeekTimes.Location = new System.Drawing.Point(318, 56);
			this.rbDefaultWeekTimes.Name = "rbDefaultWeekTimes";
			this.rbDefaultWeekTimes.Size = new System.Drawing.Size(238, 19);
			this.rbDefaultWeekTimes.TabIndex = 10;
			this.rbDefaultWeekTimes.TabStop = true;
			this.rbDefaultWeekTimes.Text = "Use default working times for these days";
			this.rbDefaultWeekTimes.UseVisualStyleBackColor = true;
			this.rbDefaultWeekTimes.CheckedChanged += new System.EventHandler(this.HandleChangeWayOfWorking);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(179, 59);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(76, 15);
			this.label4.TabIndex = 8;
			this.label4.Text = "Select day(s):";
			// 
			// _lbWeekDays
			// 
			this._lbWeekDays.FormattingEnabled = true;
			this._lbWeekDays.ItemHeight = 15;
			this._lbWeekDays.Location = new System.Drawing.Point(180, 77);
			this._lbWeekDays.Name = "lbDays";
			this._lbWeekDays.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this._lbWeekDays.Size = new System.Drawing.Size(111, 109);
			this._lbWeekDays.TabIndex = 9;
			this._lbWeekDays.SelectedIndexChanged += new System.EventHandler(this.HandleDaysSelectionChanged);
			// 
			// txtWeekName
			// 
			this.txtWeekName.Location = new System.Drawing.Point(312, 9);
			this.txtWeekName.Name = "txtWeekName";
			this.txtWeekName.Size = new System.Drawing.Size(198, 23);
			this.txtWeekName.TabIndex = 7;
			this.txtWeekName.TextChanged += new System.EventHandler(this.HandleTextChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(264, 12);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(42, 15);
			this.label3.TabIndex = 6;
			this.label3.Text = "Name:";
			// 
			// btnWeekDown
			// 
			this.btnWeekDown.Enabled = false;
			this.btnWeekDown.Image = ((System.Drawing.Image)(resources.GetObject("btnWeekDown.Image")));
			this.btnWeekDown.Location = new System.Drawing.Point(208, 6);
			this.btnWeekDown.Name = "btnWeekDown";
			this.btnWeekDown.Size = new System.Drawing.Size(30, 27);
			this.btnWeekDown.TabIndex = 3;
			this.btnWeekDown.TabStop = false;
			this.btnWeekDown.UseVisualStyleBackColor = true;
			this.btnWeekDown.Click += new System.EventHandler(this.HandleMoveDownClick);
			// 
			// btnWeekUp
			// 
			this.btnWeekUp.Enabled = false;
			this.btnWeekUp.Image = ((System.Drawing.Image)(resources.GetObject("btnWeekUp.Image")));
			this.btnWeekUp.Location = new System.Drawing.Point(172, 6);
			this.btnWeekUp.Name = "btnWeekUp";
			this.btnWeekUp.Size = new System.Drawing.Size(30, 27);
			this.btnWeekUp.TabIndex = 2;
			this.btnWeekUp.TabStop = false;
			this.btnWeekUp.UseVisualStyleBackColor = true;
			this.btnWeekUp.Click += new System.EventHandler(this.HandleMoveUpClick);
			// 
			// btnRemoveWeek
			// 
			this.btnRemoveWeek.Enabled = false;
			this.btnRemoveWeek.Location = new System.Drawing.Point(93, 257);
			this.btnRemoveWeek.Name = "btnRemoveWeek";
			this.btnRemoveWeek.Size = new System.Drawing.Size(73, 25);
			this.btnRemoveWeek.TabIndex = 5;
			this.btnRemoveWeek.Text = "Remove";
			this.btnRemoveWeek.UseVisualStyleBackColor = true;
			this.btnRemoveWeek.Click += new System.EventHandler(this.HandleRemoveWeekClick);
			// 
			// btnAddWeek
			// 
			this.btnAddWeek.Location = new System.Drawing.Point(14, 257);
			this.btnAddWeek.Name = "btnAddWeek";
			this.btnAddWeek.Size = new System.Drawing.Size(73, 25);
			this.btnAddWeek.TabIndex = 4;
			this.btnAddWeek.Text = "Add";
			this.btnAddWeek.UseVisualStyleBackColor = true;
			this.btnAddWeek.Click += new System.EventHandler(this.HandleAddNewWeekClick);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(11, 12);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(109, 15);
			this.label5.TabIndex = 0;
			this.label5.Text = "Select a work week:";
			// 
			// _lbWeeks
			// 
			this._lbWeeks.FormattingEnabled = true;
			this._lbWeeks.ItemHeight = 15;
			this._lbWeeks.Location = new System.Drawing.Point(14, 30);
			this._lbWeeks.Name = "lbWeeks";
			this._lbWeeks.Size = new System.Drawing.Size(152, 214);
			this._lbWeeks.TabIndex = 1;
			this._lbWeeks.SelectedIndexChanged += new System.EventHandler(this.HandleSelWorkWeekChanged);
			// 
			// tpExceptions
			// 
			this.tpExceptions.Controls.Add(this.rbExSpecificTimes);
			this.tpExceptions.Controls.Add(this.label10);
			this.tpExceptions.Controls.Add(this.rbExNonworking);
			this.tpExceptions.Controls.Add(this.btnRecurrencePattern);
			this.tpExceptions.Controls.Add(this.grpDates);
			this.tpExceptions.Controls.Add(this.txtExName);
			this.tpExceptions.Controls.Add(this.label22);
			this.tpExceptions.Controls.Add(this.btnExDown);
			this.tpExceptions.Controls.Add(this.btnExUp);
			this.tpExceptions.Controls.Add(this.btnRemoveEx);
			this.tpExceptions.Controls.Add(this.btnAddEx);
			this.tpExceptions.Controls.Add(this.label21);
			this.tpExceptions.Controls.Add(this._wteException);
			this.tpExceptions.Controls.Add(this._lbExceptions);
			this.tpExceptions.Location = new System.Drawing.Point(4, 24);
			this.tpExceptions.Name = "tpExceptions";
			this.tpExceptions.Size = new System.Drawing.Size(601, 292);
			this.tpExceptions.TabIndex = 2;
			this.tpExceptions.Text = "Exceptions";
			this.tpExceptions.UseVisualStyleBackColor = true;
			// 
			// rbExSpecificTimes
			// 
			this.rbExSpecificTimes.Location = new System.Drawing.Point(178, 73);
			this.rbExSpecificTimes.Name = "rbExSpecificTimes";
			this.rbExSpecificTimes.Size = new System.Drawing.Size(162, 34);
			this.rbExSpecificTimes.TabIndex = 9;
			this.rbExSpecificTimes.Text = "Specific working times";
			this.rbExSpecificTimes.UseVisualStyleBackColor = true;
			this.rbExSpecificTimes.CheckedChanged += new System.EventHandler(this.HandleWTEExceptionIntervalSelected);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(175, 53);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(104, 15);
			this.label10.TabIndex = 8;
			this.label10.Text = "Set working times:";
			// 
			// rbExNonworking
			// 
			this.rbExNonworking.Location = new System.Drawing.Point(178, 105);
			this.rbExNonworking.Name = "rbExNonworking";
			this.rbExNonworking.Size = new System.Drawing.Size(162, 34);
			this.rbExNonworking.TabIndex = 10;
			this.rbExNonworking.Text = "Nonworking time";
			this.rbExNonworking.UseVisualStyleBackColor = true;
			this.rbExNonworking.CheckedChanged += new System.EventHandler(this.HandleWTEExceptionIntervalSelected);
			// 
			// btnRecurrencePattern
			// 
			this.btnRecurrencePattern.Location = new System.Drawing.Point(177, 146);
			this.btnRecurrencePattern.Name = "btnRecurrencePattern";
			this.btnRecurrencePattern.Size = new System.Drawing.Size(148, 45);
			this.btnRecurrencePattern.TabIndex = 12;
			this.btnRecurrencePattern.Text = "Recurrence Pattern...";
			this.btnRecurrencePattern.UseVisualStyleBackColor = true;
			this.btnRecurrencePattern.Click += new System.EventHandler(this.HandleRecurrencePatternClick);
			// 
			// grpDates
			// 
			this.grpDates.Controls.Add(this.dtpExStart);
			this.grpDates.Controls.Add(this.label44);
			this.grpDates.Controls.Add(this.dtpExFinish);
			this.grpDates.Controls.Add(this.numOcc);
			this.grpDates.Controls.Add(this.rbExEndByDate);
			this.grpDates.Controls.Add(this.label43);
			this.grpDates.Controls.Add(this.rbExEndAfterOcc);
			this.grpDates.Location = new System.Drawing.Point(177, 205);
			this.grpDates.Name = "recRangeGroup";
			this.grpDates.Size = new System.Drawing.Size(412, 78);
			this.grpDates.TabIndex = 13;
			this.grpDates.TabStop = false;
			this.grpDates.Text = "Range of Recurrence";
			// 
			// dtpExStart
			// 
			this.dtpExStart.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Right;
			this.dtpExStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpExStart.Location = new System.Drawing.Point(7, 47);
			this.dtpExStart.Name = "dtpRecurrenceStart";
			this.dtpExStart.Size = new System.Drawing.Size(150, 23);
			this.dtpExStart.TabIndex = 1;
			this.dtpExStart.ValueChanged += new System.EventHandler(this.HandleExcepStartDateChanged);
			this.dtpExStart.Enter += new System.EventHandler(this.HandleExcepDateTimeEnter);
			// 
			// label44
			// 
			this.label44.AutoSize = true;
			this.label44.Location = new System.Drawing.Point(311, 19);
			this.label44.Name = "label44";
			this.label44.Size = new System.Drawing.Size(79, 15);
			this.label44.TabIndex = 5;
			this.label44.Text = "occurrence(s)";
			// 
			// dtpExFinish
			// 
			this.dtpExFinish.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Right;
			this.dtpExFinish.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpExFinish.Location = new System.Drawing.Point(255, 47);
			this.dtpExFinish.Name = "dtpRecurrenceFinish";
			this.dtpExFinish.Size = new System.Drawing.Size(150, 23);
			this.dtpExFinish.TabIndex = 6;
			this.dtpExFinish.ValueChanged += new System.EventHandler(this.HandleExcepFinishChanged);
			this.dtpExFinish.Enter += new System.EventHandler(this.HandleExcepFinishEnter);
			// 
			// numOcc
			// 
			this.numOcc.Location = new System.Drawing.Point(255, 17);
			this.numOcc.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
			this.numOcc.Name = "numOcc";
			this.numOcc.Size = new System.Drawing.Size(48, 23);
			this.numOcc.TabIndex = 4;
			this.numOcc.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numOcc.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.numOcc.ValueChanged += new System.EventHandler(this.HandleNumOccChanged);
			// 
			// rbExEndByDate
			// 
			this.rbExEndByDate.AutoSize = true;
			this.rbExEndByDate.Location = new System.Drawing.Point(172, 49);
			this.rbExEndByDate.Name = "rbExEndByDate";
			this.rbExEndByDate.Size = new System.Drawing.Size(64, 19);
			this.rbExEndByDate.TabIndex = 3;
			this.rbExEndByDate.TabStop = true;
			this.rbExEndByDate.Text = "End by:";
			this.rbExEndByDate.UseVisualStyleBackColor = true;
			this.rbExEndByDate.CheckedChanged += new System.EventHandler(this.HandleRangeRulesChanged);
			// 
			// label43
			// 
			this.label43.AutoSize = true;
			this.label43.Location = new System.Drawing.Point(6, 29);
			this.label43.Name = "label43";
			this.label43.Size = new System.Drawing.Size(60, 15);
			this.label43.TabIndex = 0;
			this.label43.Text = "Start date:";
			// 
			// rbExEndAfterOcc
			// 
			this.rbExEndAfterOcc.AutoSize = true;
			this.rbExEndAfterOcc.Location = new System.Drawing.Point(172, 17);
			this.rbExEndAfterOcc.Name = "rbExEndAfterOcc";
			this.rbExEndAfterOcc.Size = new System.Drawing.Size(75, 19);
			this.rbExEndAfterOcc.TabIndex = 2;
			this.rbExEndAfterOcc.TabStop = true;
			this.rbExEndAfterOcc.Text = "End after:";
			this.rbExEndAfterOcc.UseVisualStyleBackColor = true;
			this.rbExEndAfterOcc.CheckedChanged += new System.EventHandler(this.HandleRangeRulesChanged);
			// 
			// txtExName
			// 
			this.txtExName.Location = new System.Drawing.Point(312, 9);
			this.txtExName.Name = "txtExName";
			this.txtExName.Size = new System.Drawing.Size(198, 23);
			this.txtExName.TabIndex = 7;
			this.txtExName.TextChanged += new System.EventHandler(this.HandleTextExChanged);
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Location = new System.Drawing.Point(264, 12);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(42, 15);
			this.label22.TabIndex = 6;
			this.label22.Text = "Name:";
			// 
			// btnExDown
			// 
			this.btnExDown.Enabled = false;
			this.btnExDown.Image = ((System.Drawing.Image)(resources.GetObject("btnExDown.Image")));
			this.btnExDown.Location = new System.Drawing.Point(208, 6);
			this.btnExDown.Name = "btnExDown";
			this.btnExDown.Size = new System.Drawing.Size(30, 27);
			this.btnExDown.TabIndex = 3;
			this.btnExDown.TabStop = false;
			this.btnExDown.UseVisualStyleBackColor = true;
			this.btnExDown.Click += new System.EventHandler(this.HandleMoveExDownClick);
			// 
			// btnExUp
			// 
			this.btnExUp.Enabled = false;
			this.btnExUp.Image = ((System.Drawing.Image)(resources.GetObject("btnExUp.Image")));
			this.btnExUp.Location = new System.Drawing.Point(172, 6);
			this.btnExUp.Name = "btnExUp";
			this.btnExUp.Size = new System.Drawing.Size(30, 27);
			this.btnExUp.TabIndex = 2;
			this.btnExUp.TabStop = false;
			this.btnExUp.UseVisualStyleBackColor = true;
			this.btnExUp.Click += new System.EventHandler(this.HandleMoveExUpClick);
			// 
			// btnRemoveEx
			// 
			this.btnRemoveEx.Enabled = false;
			this.btnRemoveEx.Location = new System.Drawing.Point(93, 257);
			this.btnRemoveEx.Name = "btnRemoveEx";
			this.btnRemoveEx.Size = new System.Drawing.Size(73, 25);
			this.btnRemoveEx.TabIndex = 5;
			this.btnRemoveEx.Text = "Remove";
			this.btnRemoveEx.UseVisualStyleBackColor = true;
			this.btnRemoveEx.Click += new System.EventHandler(this.HandleRemoveExClick);
			// 
			// btnAddEx
			// 
			this.btnAddEx.Location = new System.Drawing.Point(14, 257);
			this.btnAddEx.Name = "btnAddEx";
			this.btnAddEx.Size = new System.Drawing.Size(73, 25);
			this.btnAddEx.TabIndex = 4;
			this.btnAddEx.Text = "Add";
			this.btnAddEx.UseVisualStyleBackColor = true;
			this.btnAddEx.Click += new System.EventHandler(this.HandleAddExceptionClick);
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Location = new System.Drawing.Point(11, 12);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(152, 15);
			this.label21.TabIndex = 0;
			this.label21.Text = "Select a calendar exception:";
			// 
			// _wteException
			// 
			this._wteException.Font = new System.Drawing.Font("Segoe UI", 9F);
			this._wteException.Location = new System.Drawing.Point(345, 42);
			this._wteException.Name = "wteException";
			this._wteException.Size = new System.Drawing.Size(244, 160);
			this._wteException.TabIndex = 11;
			this._wteException.AddModifiedHandler(new System.EventHandler(this.HandleWTEExceptionSelectionChanged));
			// 
			// _lbExceptions
			// 
			this._lbExceptions.FormattingEnabled = true;
			this._lbExceptions.ItemHeight = 15;
			this._lbExceptions.Location = new System.Drawing.Point(14, 30);
			this._lbExceptions.Name = "lbExceptions";
			this._lbExceptions.Size = new System.Drawing.Size(152, 214);
			this._lbExceptions.TabIndex = 1;
			this._lbExceptions.SelectedIndexChanged += new System.EventHandler(this.HandleSelExceptionChanged);
			// 
			// btnManageCalendars
			// 
			this.btnManageCalendars.Location = new System.Drawing.Point(11, 377);
			this.btnManageCalendars.Name = "btnManageCalendars";
			this.btnManageCalendars.Size = new System.Drawing.Size(190, 25);
			this.btnManageCalendars.TabIndex = 4;
			this.btnManageCalendars.Text = "Manage Custom Calendars...";
			this.btnManageCalendars.UseVisualStyleBackColor = true;
			this.btnManageCalendars.Click += new System.EventHandler(this.HandleManageCalendarsClick);
			// 
			// WorkTimeForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(631, 413);
			this.Controls.Add(this.btnManageCalendars);
			this.Controls.Add(this._tabControl);
			this.Controls.Add(this.btnNewCalendar);
			this.Controls.Add(this._cbCalendar);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WorkTimeForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Change Working Time";
			this._tabControl.ResumeLayout(false);
			this.tpCalendar.ResumeLayout(false);
			this.tpCalendar.PerformLayout();
			this.tpWorkWeeks.ResumeLayout(false);
			this.tpWorkWeeks.PerformLayout();
			this.tpExceptions.ResumeLayout(false);
			this.tpExceptions.PerformLayout();
			this.grpDates.ResumeLayout(false);
			this.grpDates.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numOcc)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Custom code
		#region Data classes
		/// <summary>
		/// Working copy of the owner's default week and default exceptions, held as combo item 0.
		/// Edits go to this copy, and HandleOkClick reads it to build the new settings. ToString
		/// supplies the text shown for it in the combo box.
		/// </summary>
		private class DefaultCalendarItem
		{
			private CalendarExceptionCollection _defExColl;
			private BaseWorkWeek _defWeek;

			internal DefaultCalendarItem(RenvaLin scheduleInfo)
			{
				this._defWeek = new BaseWorkWeek();
				scheduleInfo.DefaultWorkWeek.CopyTo(this._defWeek);

				CalendarExceptionCollection col = new CalendarExceptionCollection();
				this._defExColl = col;
				foreach(CalendarException ex in scheduleInfo.CalendarExceptions)
				{
					col.Add((CalendarException)((ICloneable)ex).Clone());
				}
			}

			internal CalendarExceptionCollection GetExceptions()
			{
				return _defExColl;
			}

			internal BaseWorkWeek GetWorkWeek()
			{
				return _defWeek;
			}

			public override string ToString()
			{
				return Localization.Strings.WorkTime.DefaultCalendar;
			}

			public override int GetHashCode()
			{
				return ToString().GetHashCode();
			}
		}

		/// <summary>
		/// Immutable snapshot of one date's effective working time. It holds copies of the five
		/// intervals, a working-day flag and a summary naming the calendar and the exception or
		/// week it came from.
		/// </summary>
		private class DayWorkingInfo
		{
			private string _info;
			private bool _specTimes;
			private WorkingTimes _times = new WorkingTimes();

			internal DayWorkingInfo(CalendarException ex, string calName)
			{
				ex.Interval_1.CopyTo(this._times.Interval_1);
				ex.Interval_2.CopyTo(this._times.Interval_2);
				ex.Interval_3.CopyTo(this._times.Interval_3);
				ex.Interval_4.CopyTo(this._times.Interval_4);
				ex.Interval_5.CopyTo(this._times.Interval_5);

				this._info = string.Format(Localization.Strings.WorkTime.CalendarExceptionFormat,
					calName, ex.Name);
				// For an exception, the working flag is the exception's Workday value, so a
				// nonworking exception makes the day bold.
				this._specTimes = ex.Workday;
			}

			internal DayWorkingInfo(WorkingTimes times, bool specTimes, string weekName, string calName)
			{
				times.Interval_1.CopyTo(this._times.Interval_1);
				times.Interval_2.CopyTo(this._times.Interval_2);
				times.Interval_3.CopyTo(this._times.Interval_3);
				times.Interval_4.CopyTo(this._times.Interval_4);
				times.Interval_5.CopyTo(this._times.Interval_5);

				this._info = string.Format(Localization.Strings.WorkTime.CalendarWorkWeekFormat,
					calName, weekName);
				this._specTimes = specTimes;
			}

			internal WorkingTimes GetWorkingTimes()
			{
				return _times;
			}

			internal string GetSummary()
			{
				return _info;
			}

			internal bool IsWorkday()
			{
				return _specTimes;
			}
		}
		#endregion
		#endregion
	}
}
