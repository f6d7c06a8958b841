// Written from their callers (MisaVia.cs, ScheduleView.cs, Model.cs, the views and 115's view elements): the
// schedule control's enumerations and its reminder event's delegate, which stand in no part.
using System;

namespace C1.MisaVia
{
	/// <summary>
	/// The kind of element under the mouse when a context menu opens.
	/// </summary>
	public enum SelectionType
	{
		/// <summary>Nothing is selected.</summary>
		None,
		/// <summary>An empty area.</summary>
		Empty,
		/// <summary>An appointment.</summary>
		Appointment,
		/// <summary>A time interval.</summary>
		TimeInterval,
		/// <summary>The time ruler.</summary>
		TimeRuler,
		/// <summary>A day's title.</summary>
		DayTitle,
		/// <summary>A group header.</summary>
		GroupHeader
	}
}

namespace C1.Win.MisaVia
{
	/// <summary>
	/// The built-in visual styles of the schedule and the calendar.
	/// </summary>
	public enum VisualStyle
	{
		/// <summary>The style set by the theme's properties.</summary>
		Custom,
		/// <summary>The system colors.</summary>
		System,
		/// <summary>Office 2010 blue.</summary>
		Office2010Blue,
		/// <summary>Office 2010 black.</summary>
		Office2010Black,
		/// <summary>Office 2010 silver.</summary>
		Office2010Silver,
		/// <summary>Office 2007 blue.</summary>
		Office2007Blue,
		/// <summary>Office 2007 black.</summary>
		Office2007Black,
		/// <summary>Office 2007 silver.</summary>
		Office2007Silver
	}

	/// <summary>
	/// The style of the group headers' tabs.
	/// </summary>
	public enum GroupTabStyle
	{
		/// <summary>Tabs as wide as the group.</summary>
		FullWidth,
		/// <summary>Office 2007 tabs.</summary>
		Office2007,
		/// <summary>Office 2016 tabs.</summary>
		Office2016,
		/// <summary>The plain tabs of earlier versions.</summary>
		Office2003,
		/// <summary>The plain tabs (as Office2003).</summary>
		Default = Office2003
	}

	/// <summary>
	/// The style of the month view's week tabs.
	/// </summary>
	public enum WeekTabStyle
	{
		/// <summary>Office 2007 tabs.</summary>
		Office2007,
		/// <summary>Office 2016 tabs.</summary>
		Office2016
	}

	/// <summary>
	/// The kind of color palette of a schedule theme.
	/// </summary>
	public enum PaletteType
	{
		/// <summary>Colors set one by one.</summary>
		Custom,
		/// <summary>Office 2007 colors.</summary>
		Office2007,
		/// <summary>Office 2010 colors.</summary>
		Office2010,
		/// <summary>Office 2016 colors.</summary>
		Office2016,
		/// <summary>Office 2016 dark colors.</summary>
		Office2016Dark
	}

	/// <summary>
	/// The schedule's view types.
	/// </summary>
	public enum ScheduleViewEnum
	{
		/// <summary>One or more single days.</summary>
		DayView,
		/// <summary>The work days of one week.</summary>
		WorkWeekView,
		/// <summary>One week.</summary>
		WeekView,
		/// <summary>Whole weeks of a month.</summary>
		MonthView,
		/// <summary>A horizontal time line.</summary>
		TimeLineView
	}

	/// <summary>
	/// How the week view lays out its days.
	/// </summary>
	public enum WeekViewStyleEnum
	{
		/// <summary>Days in columns, as the work week view.</summary>
		Office2007,
		/// <summary>Days in two columns of cells.</summary>
		Office2003,
		/// <summary>The plain week layout.</summary>
		Standard,
		/// <summary>Each week apart.</summary>
		SeparateWeeks
	}

	/// <summary>
	/// The unit of the time line view's slots.
	/// </summary>
	public enum TimeLineStyleEnum
	{
		/// <summary>Slots of the time scale.</summary>
		Hours,
		/// <summary>One slot a day.</summary>
		Days
	}

	/// <summary>
	/// The content of week tabs in the month view.
	/// </summary>
	public enum WeekTabFormat
	{
		/// <summary>Chosen by the room the tab has.</summary>
		Floating,
		/// <summary>The week's number.</summary>
		WeekNumber,
		/// <summary>The first and last day's month and day.</summary>
		MonthDayDate,
		/// <summary>The dates of the week.</summary>
		DateWeek
	}

	/// <summary>
	/// What the user may do with appointments.
	/// </summary>
	[Flags]
	public enum EditOptions
	{
		/// <summary>Nothing.</summary>
		None = 0,
		/// <summary>Appointments may be edited in their dialog.</summary>
		AllowAppointmentEdit = 1,
		/// <summary>Appointments may be created.</summary>
		AllowAppointmentCreate = 2,
		/// <summary>Appointments may be deleted.</summary>
		AllowAppointmentDelete = 4,
		/// <summary>Appointments may be dragged with the mouse.</summary>
		AllowDrag = 8,
		/// <summary>Subjects may be edited in place.</summary>
		AllowInplaceEdit = 16,
		/// <summary>Appointments may be moved with the keyboard.</summary>
		AllowKeyboardDrag = 32,
		/// <summary>All of the above.</summary>
		All = AllowAppointmentEdit | AllowAppointmentCreate | AllowAppointmentDelete | AllowDrag | AllowInplaceEdit | AllowKeyboardDrag
	}

	/// <summary>
	/// The icons an appointment shows.
	/// </summary>
	[Flags]
	public enum AppointmentIcons
	{
		/// <summary>None.</summary>
		None = 0,
		/// <summary>An occurrence of a recurring appointment.</summary>
		Occurrence = 1,
		/// <summary>An exception of a recurrence.</summary>
		Exception = 2,
		/// <summary>A reminder is set.</summary>
		Reminder = 4,
		/// <summary>The appointment is locked.</summary>
		Locked = 8,
		/// <summary>The appointment goes on beyond the view.</summary>
		Continued = 16
	}

	/// <summary>
	/// Which appointments a view element collects.
	/// </summary>
	public enum AppointmentFilterEnum
	{
		/// <summary>All appointments.</summary>
		All,
		/// <summary>Appointments within one day.</summary>
		Appointment,
		/// <summary>All-day events and appointments over several days.</summary>
		Event
	}

	/// <summary>
	/// How a click on a day of the small calendar changes its selection (CalendarElement.Select and SelectWeek).
	/// </summary>
	internal enum SelectionCommand
	{
		/// <summary>The day alone becomes the selection.</summary>
		Select,
		/// <summary>The day is added to or removed from the selection.</summary>
		Toggle,
		/// <summary>The selection is extended from its anchor to the day.</summary>
		Extend
	}

	/// <summary>
	/// Represents the method that handles a cancelable reminder event.
	/// </summary>
	public delegate void CancelReminderEventHandler(object sender, C1.MisaVia.CancelReminderEventArgs e);
}
