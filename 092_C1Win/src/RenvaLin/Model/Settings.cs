// Snapshots of the view's settings that its dialogs apply as one undoable command, written from their callers
// (no part declares them): ScheduleSettings (project dates and schedule, the project dialog), CalendarSettings
// with CalendarBinding (default work week, exceptions, custom calendars and the tasks' calendars, the working
// time dialog), ProgressLineSettings and ResourceData with ResourceAssignment (the progress line and the
// resources). A settings object made from the view holds its current values (the command's undo); one made
// empty is filled by the dialog.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.RenvaLin
{
	internal class ScheduleSettings
	{
		ScheduleFrom _from = ScheduleFrom.ProjectStartDate;
		DateTime _startDate = DateTime.Today;
		DateTime _finishDate = DateTime.Today;
		readonly WorkingTimes _workingTimes = new WorkingTimes();
		WeekDays _daysOff = WeekDays.Weekends;
		Day _firstDayOfWeek = Day.Default;
		int _daysPerMonth = 20;
		double _hoursPerDay = 8d;
		double _hoursPerWeek = 40d;
		string _gridDateFormat = string.Empty;
		string _chartDateFormat = string.Empty;
		FirstMonthOfFY _firstMonthOfFY = FirstMonthOfFY.January;
		bool _useStartingYearForFY;
		Dictionary<DurationUnits, string> _durationMasks = new Dictionary<DurationUnits, string>();

		internal ScheduleSettings()
		{
		}

		internal ScheduleSettings(Project project, Schedule schedule)
		{
			_from = project.ScheduleFrom;
			_startDate = project.StartDate;
			_finishDate = project.FinishDate;
			GanttHelpers.CopyWorkingTimes(_workingTimes, schedule.DefaultWorkingTimes);
			_daysOff = schedule.DefaultDaysOff;
			_firstDayOfWeek = schedule.FirstDayOfWeek;
			_daysPerMonth = schedule.DaysPerMonth;
			_hoursPerDay = schedule.HoursPerDay;
			_hoursPerWeek = schedule.HoursPerWeek;
			_gridDateFormat = schedule.GridDateFormat;
			_chartDateFormat = schedule.ChartDateFormat;
			_firstMonthOfFY = schedule.FirstMonthOfFY;
			_useStartingYearForFY = schedule.UseStartingYearForFY;
			_durationMasks = new Dictionary<DurationUnits, string>(project.DurationUnitMasks);
		}

		internal ScheduleFrom GetScheduleFrom() { return _from; }
		internal void SetFrom(ScheduleFrom value) { _from = value; }
		internal DateTime GetStartDate() { return _startDate; }
		internal void SetStartDate(DateTime value) { _startDate = value; }
		internal DateTime GetFinishDate() { return _finishDate; }
		internal void SetFinishDate(DateTime value) { _finishDate = value; }
		internal WorkingTimes GetWorkingTimes() { return _workingTimes; }
		internal WorkingTimes GetDefaultWorkingTimes() { return _workingTimes; }
		internal WeekDays GetDefaultDaysOff() { return _daysOff; }
		internal void SetDefaultDaysOff(WeekDays value) { _daysOff = value; }
		internal Day GetFirstDayOfWeek() { return _firstDayOfWeek; }
		internal void SetFirstDayOfWeek(Day value) { _firstDayOfWeek = value; }
		internal int GetDaysPerMonth() { return _daysPerMonth; }
		internal void SetDaysPerMonth(int value) { _daysPerMonth = value; }
		internal double GetHoursPerDay() { return _hoursPerDay; }
		internal void setHoursPerDay(double value) { _hoursPerDay = value; }
		internal double GetHoursPerWeek() { return _hoursPerWeek; }
		internal void setHoursPerWeek(double value) { _hoursPerWeek = value; }
		internal string GetGridDateFormat() { return _gridDateFormat; }
		internal void SetGridDateFormat(string value) { _gridDateFormat = value; }
		internal string GetChartDateFormat() { return _chartDateFormat; }
		internal void SetChartDateFormat(string value) { _chartDateFormat = value; }
		internal FirstMonthOfFY GetFirstMonthOfFY() { return _firstMonthOfFY; }
		internal void SetFirstMonthOfFY(FirstMonthOfFY value) { _firstMonthOfFY = value; }
		internal bool GetUseStartingYearForFY() { return _useStartingYearForFY; }
		internal void SetUseStartingYearForFY(bool value) { _useStartingYearForFY = value; }
		internal Dictionary<DurationUnits, string> GetDurationUnitMasks() { return _durationMasks; }
		// the project form writes the duration masks it reads from its unit boxes here (ProjectForm)
		internal Dictionary<DurationUnits, string> ColumnDateFormats { get { return _durationMasks; } }
		internal void SetColumnDurationMasks(Dictionary<DurationUnits, string> value) { _durationMasks = value; }
	}

	// A task and the custom calendar ID it is given when calendar settings are applied (-1 detaches it).
	internal class CalendarBinding
	{
		readonly Task _task;
		readonly int _calendarId;

		internal CalendarBinding(Task task, int calendarId)
		{
			_task = task;
			_calendarId = calendarId;
		}

		internal Task GetCalendar() { return _task; }
		internal int GetCalendarId() { return _calendarId; }
	}

	internal class CalendarSettings
	{
		readonly BaseWorkWeek _defaultWorkWeek = new BaseWorkWeek();
		readonly CalendarExceptionCollection _exceptions = new CalendarExceptionCollection();
		readonly CustomCalendarCollection _customCalendars = new CustomCalendarCollection();
		readonly List<CalendarBinding> _bindings = new List<CalendarBinding>();

		// Empty settings for the schedule, filled by the working time dialog.
		internal CalendarSettings(Schedule schedule)
		{
			_defaultWorkWeek.SetSchedule(schedule);
		}

		// The view's current calendars, and each task's calendar.
		internal CalendarSettings(RenvaLin view)
		{
			Schedule schedule = view.Schedule;
			_defaultWorkWeek.SetSchedule(schedule);
			schedule.DefaultWorkWeek.CopyTo(_defaultWorkWeek);
			foreach (CalendarException exception in schedule.CalendarExceptions)
				_exceptions.Add(exception);
			foreach (CustomCalendar calendar in schedule.CustomCalendars)
				_customCalendars.Add(calendar);
			foreach (Task task in view.Tasks)
				_bindings.Add(new CalendarBinding(task, task.CalendarID));
		}

		internal BaseWorkWeek GetDefaultWorkWeek() { return _defaultWorkWeek; }
		internal CalendarExceptionCollection GetCalendarExceptions() { return _exceptions; }
		internal CalendarExceptionCollection GetExceptions() { return _exceptions; }
		internal CustomCalendarCollection GetCustomCalendars() { return _customCalendars; }
		internal List<CalendarBinding> GetTaskBindings() { return _bindings; }
		internal List<CalendarBinding> GetCalendarBindings() { return _bindings; }
	}

	internal class ProgressLineSettings
	{
		readonly DateTime? _statusDate;
		readonly bool _visible;
		readonly ProgressLineStyle _lineStyle;
		readonly Color _lineColor;
		readonly bool _useAntialiasing;
		readonly int _pointShape;
		readonly Color _pointColor;

		internal ProgressLineSettings(ProgressLine line)
		{
			_statusDate = line.StatusDate;
			_visible = line.Visible;
			_lineStyle = line.LineStyle;
			_lineColor = line.LineColor;
			_useAntialiasing = line.UseAntialiasing;
			_pointShape = line.PointShape;
			_pointColor = line.PointColor;
		}

		internal DateTime? GetStatusDate() { return _statusDate; }
		internal bool GetVisible() { return _visible; }
		internal ProgressLineStyle GetLineStyle() { return _lineStyle; }
		internal Color GetLineColor() { return _lineColor; }
		internal bool GetUseAntialiasing() { return _useAntialiasing; }
		internal int GetPointShape() { return _pointShape; }
		internal Color GetPointColor() { return _pointColor; }
	}

	// A resource assigned to (or, when not new, taken from) a task.
	internal class ResourceAssignment
	{
		readonly Task _task;
		readonly ResourceRef _resourceRef;
		readonly bool _isNew;

		internal ResourceAssignment(Task task, ResourceRef resourceRef, bool isNew)
		{
			_task = task;
			_resourceRef = resourceRef;
			_isNew = isNew;
		}

		internal Task GetTask() { return _task; }
		internal ResourceRef GetResourceRef() { return _resourceRef; }
		internal bool GetIsNew() { return _isNew; }
	}

	// The project's resources and the assignment changes the resource dialog applies.
	internal class ResourceData
	{
		readonly List<Resource> _resources = new List<Resource>();
		readonly List<ResourceAssignment> _assignments = new List<ResourceAssignment>();

		internal ResourceData(ResourceCollection resources)
		{
			_resources.AddRange(resources);
		}

		internal List<Resource> GetResources() { return _resources; }
		internal List<ResourceAssignment> GetAssignments() { return _assignments; }
	}
}
