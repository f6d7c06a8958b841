// The data layer's enumerations and delegates, written from their callers (the storages, appointments,
// recurrence patterns, exchangers and the iCal pattern reader): no part declares them.
using System;

namespace C1.MisaVia
{
	/// <summary>Days of the week as flags, so that a pattern can name several of them.</summary>
	[Flags]
	public enum WeekDaysEnum
	{
		None = 0,
		Sunday = 1,
		Monday = 2,
		Tuesday = 4,
		Wednesday = 8,
		Thursday = 16,
		Friday = 32,
		Saturday = 64,
		WeekendDays = Sunday | Saturday,
		WorkDays = Monday | Tuesday | Wednesday | Thursday | Friday,
		EveryDay = WeekendDays | WorkDays
	}

	/// <summary>The week of the month of a monthly or yearly Nth pattern.</summary>
	public enum WeekOfMonthEnum
	{
		First = 1,
		Second = 2,
		Third = 3,
		Fourth = 4,
		Last = 5
	}

	/// <summary>The kind of a recurrence pattern.</summary>
	public enum RecurrenceTypeEnum
	{
		Daily,
		Workdays,
		Weekly,
		Monthly,
		MonthlyNth,
		Yearly,
		YearlyNth
	}

	/// <summary>The place of an appointment in a recurring series.</summary>
	public enum RecurrenceStateEnum
	{
		NotRecurring,
		Master,
		Occurrence,
		Exception,
		Removed,
		None = NotRecurring
	}

	/// <summary>What a storage did to a data source item.</summary>
	public enum SynchronizationActionEnum
	{
		Added,
		Changed,
		Deleted
	}

	/// <summary>The fill of a <see cref="C1Brush"/>.</summary>
	public enum C1BrushStyleEnum
	{
		Solid,
		Transparent,
		BackwardDiagonal,
		Cross,
		DiagonalCross,
		ForwardDiagonal,
		Horizontal,
		Vertical,
		Percent20,
		Wave,
		ZigZag
	}

	/// <summary>The importance of an appointment.</summary>
	public enum ImportanceEnum
	{
		Low,
		Normal,
		High
	}

	/// <summary>The sensitivity of an appointment.</summary>
	public enum SensitivityEnum
	{
		Normal,
		Personal,
		Private,
		Confidential
	}

	/// <summary>The length of a time slot.</summary>
	public enum TimeScaleEnum
	{
		FiveMinutes = 5,
		SixMinutes = 6,
		TenMinutes = 10,
		FifteenMinutes = 15,
		TwentyMinutes = 20,
		ThirtyMinutes = 30,
		OneHour = 60,
		TwoHours = 120
	}

	/// <summary>The formats the storage exports and imports.</summary>
	public enum FileFormatEnum
	{
		XML,
#if WINDOWS_UWP // the UWP storage's name for it
		Xml = XML,
		// the UWP schedule's names (MisaViar.LoadFile): a "text/calendar" file is iCal, another is read as XML
		ICalendar = iCal,
		ICalendarXml = XML,
#endif
		iCal,
		Binary
	}

	/// <summary>The built-in statuses.</summary>
	public enum StatusTypeEnum
	{
		Free,
		Tentative,
		Busy,
		OutOfOffice,
		Custom
	}

	/// <summary>Handles the notice that a storage synchronized a data source item.</summary>
	public delegate void DataSourceItemSynchronizedEventHandler(object sender, ItemSynchronizedEventArgs e);

	/// <summary>Handles an appointment event that may be cancelled.</summary>
	public delegate void CancelAppointmentEventHandler(object sender, CancelAppointmentEventArgs e);

#if !WINDOWS_UWP // UWP has these in System.Collections.Specialized
	/// <summary>The kind of change a collection reports.</summary>
	public enum NotifyCollectionChangedAction
	{
		Add,
		Remove,
		Replace,
		Move,
		Reset
	}

	/// <summary>Handles a collection's change notice.</summary>
	public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);

	/// <summary>A collection that tells of its changes.</summary>
	public interface INotifyCollectionChanged
	{
		event NotifyCollectionChangedEventHandler CollectionChanged;
	}
#endif
}
