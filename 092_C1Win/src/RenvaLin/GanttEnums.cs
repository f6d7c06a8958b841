using System;

// The Gantt view's enumerations, written from their callers (no part declares them). Where a caller indexes
// by the numeric value or says the order, that order is kept (see the comments there).
namespace C1.Win.RenvaLin
{
	/// <summary>Units of a timescale tier, smallest first (Timescale indexes its units by value).</summary>
	public enum TimescaleUnits { Minutes, Hours, Days, Weeks, ThirdsOfMonths, Months, Quarters, HalfYears, Years }

	/// <summary>Units in which a task's duration is shown and entered.</summary>
	public enum DurationUnits { Minutes, Hours, Days, Weeks, Months }

	/// <summary>The kind of a task bar that a bar style applies to.</summary>
	public enum BarType
	{
		Undefined, None, AutoTask, ManualTask, Progress, Milestone, SummaryTask, SummaryProgress, ProjectSummary,
		GroupTask, Deadline, InactiveTask, InactiveMilestone, InactiveSummary, StartOnly, FinishOnly, DurationOnly,
		DurationOnlyMilestone, Empty
	}

	/// <summary>The constraint on a task's start or finish.</summary>
	public enum ConstraintType
	{
		Default, MustStartOn, MustFinishOn, StartNoEarlierThan, StartNoLaterThan, FinishNoEarlierThan, FinishNoLaterThan
	}

	/// <summary>The task field that a field style formats.</summary>
	public enum StyleField
	{
		All, Name, Mode, Duration, DurationUnits, Start, Finish, ConstraintType, ConstraintDate, PercentComplete,
		ResourceNames, Notes, CustomField, Custom
	}

	/// <summary>The task field that tasks are sorted by.</summary>
	public enum SortField
	{
		None, Name, Mode, Duration, DurationUnits, Start, Finish, ConstraintType, ConstraintDate, Deadline,
		PercentComplete, ResourceNames, OutlineLevel, CustomeField
	}

	/// <summary>The first month of the fiscal year.</summary>
	public enum FirstMonthOfFY { January = 1, February, March, April, May, June, July, August, September, October, November, December }

	/// <summary>How a task is scheduled: by the project's rules or as entered.</summary>
	public enum TaskMode { Automatic, Manual }

	/// <summary>What a day's working times are.</summary>
	public enum DayTimesKind { Default, UseDefaultTimes, NonworkingTime, SpecificTimes }

	/// <summary>Days of the week as flags.</summary>
	[Flags]
	public enum WeekDays
	{
		None = 0, Sunday = 1, Monday = 2, Tuesday = 4, Wednesday = 8, Thursday = 16, Friday = 32, Saturday = 64,
		Weekends = Sunday | Saturday, Everyday = 127
	}

	/// <summary>The week of a month that a recurrence falls on (RecurrenceForm's combo follows this order).</summary>
	public enum WeekOfMonth { NotSpecified, First, Second, Third, Fourth, Last }

	/// <summary>A tier of the timescale.</summary>
	public enum TierLayer { Top, Middle, Bottom }

	/// <summary>The kind of a task link (BuildLinkTooltip indexes by value: FS, SS, FF, SF).</summary>
	public enum PredecessorType { FinishToStart, StartToStart, FinishToFinish, StartToFinish }

	/// <summary>Which project date the schedule is computed from.</summary>
	public enum ScheduleFrom { ProjectStartDate, ProjectFinishDate }

	/// <summary>How a task that would start in nonworking time is resolved.</summary>
	public enum ResolveStartConflict { MoveToNextWorking, MakeWorking }

	/// <summary>Where a timescale label stands relative to its unit.</summary>
	public enum ScaleLabelInstant { Start, Middle, End, Range, RangeOverlapped }

	/// <summary>Alignment of a timescale label.</summary>
	public enum ScaleLabelAlignment { Left, Center, Right, Justify }

	/// <summary>The page the task dialog opens on.</summary>
	public enum FilterMode { Default, Predecessors2, Resources2, Advanced2, Notes2 }

	/// <summary>The line style of the progress line.</summary>
	public enum ProgressLineStyle { Solid, Dash, Dot, DashDot, DashDotDot, NoLine }

	/// <summary>The fill pattern of a bar's part.</summary>
	public enum HatchPattern
	{
		None, SolidBrush, Gradient, Percent25, Percent50, Percent70, ForwardDiagonal, BackwardDiagonal,
		DiagonalCross, Horizontal, Vertical, NarrowHorizontal, NarrowVertical, Confetti, ZigZag
	}

	/// <summary>Where an arrow of a link or a spark line points.</summary>
	public enum ArrowPosition { Left, Right, Top, Bottom, Up, Down }

	/// <summary>The progress status of a task (statuses group in this order).</summary>
	public enum TaskStatus { Complete, OnSchedule, Late, FutureTask }

	/// <summary>Margins the printer adds around the printed area.</summary>
	[Flags]
	internal enum AdditionalEmptyAreaSizes { None = 0, Left = 1, Top = 2, Right = 4, Bottom = 8 }

	/// <summary>Where a printed cell's image stands beside its text.</summary>
	internal enum ImageAlignmentEnum { None, Left, Top, Right, Bottom }
}
