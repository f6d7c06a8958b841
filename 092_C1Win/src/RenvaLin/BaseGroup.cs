using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Globalization;
using System.Security.Permissions;
using C1.Win.BrateTra.Util;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Organizes tasks in groups by TaskMode.
	/// </summary>
	public class TaskModeGroup : BaseGroup
	{
		/// <summary>
		/// <para>Initializes a new instance of the <b>TaskModeGroup</b> class.</para>
		/// </summary>
		/// <param name="isAscending"><para>Groups are sorted ascending if true, descending - if not.</para></param>
		public TaskModeGroup(bool isAscending) : base(isAscending)
		{
		}

		/// <summary>
		/// <para>Defines relative comparison of groups.</para>
		/// </summary>
		/// <param name="first"><para>First <see cref="BaseTask"/> instance.</para></param>
		/// <param name="second"><para>Second <see cref="BaseTask"/> instance.</para></param>
		/// <returns>
		/// <para>Returns a value indicating what group of first will be placed on screen
		/// relative to group the second value belongs to: less then group of second,
		/// equal to it's group, or greater then group of second.</para>
		/// </returns>
		public override int GetCompareValue(BaseTask first, BaseTask second)
		{

			// A group header row carries its own value, while an ordinary task's value is worked
			// out here. Both must come out as boxed ints, or the cast below throws.
			object firstGroup = first is GroupTask2 ?
				(first as GroupTask2).GroupValue() : GetGroupValue(first);


			object secondGroup = second is GroupTask2 ?
				(second as GroupTask2).GroupValue() : GetGroupValue(second);


			return Comparer<int>.Default.Compare((int)firstGroup, (int)secondGroup);
		}

		/// <summary>
		/// The result is the localized prefix plus the mode text. A mode other than these two gets
		/// the prefix alone.
		/// </summary>
		internal override string GetGroupName(BaseTask task)
		{
			string groupValue = string.Empty;
			switch (task.Mode)
			{
				case TaskMode.Automatic:
					groupValue = Localization.Strings.Task.AutoScheduled;
					break;
				case TaskMode.Manual:
					groupValue = Localization.Strings.Task.ManuallyScheduled;
					break;
			}
			return Localization.Strings.Group.TaskModeGroupName + groupValue;
		}

		internal override string GetNodeName()
		{
			// The XML node name identifies this group kind in saved settings, so changing it
			// breaks loading of settings saved earlier.
			return "taskMode";
		}

		/// <summary>
		/// Automatic is 0 and Manual is 1, so the automatic group comes first when sorting
		/// ascending. An unknown mode is reported in debug builds and falls into the automatic
		/// group.
		/// </summary>
		internal override object GetGroupValue(BaseTask task)
		{
			switch (task.Mode)
			{
				case TaskMode.Automatic:
					return 0;
				case TaskMode.Manual:
					return 1;
				default:
					Debug.Fail("Unknown task mode!");
					return 0;
			}
		}
	}

	/// <summary>
	/// Organizes tasks in groups by percentage of completeness.
	/// </summary>
	public class TaskCompleteGroup : BaseGroup
	{
		/// <summary>
		/// <para>Initializes a new instance of the <b>TaskCompleteGroup</b> class.</para>
		/// </summary>
		/// <param name="isAscending"><para>Groups are sorted ascending if true, descending - if not.</para></param>
		public TaskCompleteGroup(bool isAscending) : base(isAscending)
		{
		}

		/// <summary>
		/// <para>Defines relative comparison of groups.</para>
		/// </summary>
		/// <param name="first"><para>First <see cref="BaseTask"/> instance.</para></param>
		/// <param name="second"><para>Second <see cref="BaseTask"/> instance.</para></param>
		/// <returns>
		/// <para>Returns a value indicating what group of first will be placed on screen
		/// relative to group the second value belongs to: less then group of second,
		/// equal to it's group, or greater then group of second.</para>
		/// </returns>
		public override int GetCompareValue(BaseTask first, BaseTask second)
		{
			// A header value must be the same int bucket from GetCompleteGroupValue, because the
			// raw percentage would not match the bucket numbers.
			int firstGroup = (first is GroupTask2) ? (int)(first as GroupTask2).GroupValue() : GetCompleteGroupValue(first);

			int secondGroup = (second is GroupTask2) ? (int)(second as GroupTask2).GroupValue() : GetCompleteGroupValue(second);
			return Comparer<int>.Default.Compare(firstGroup, secondGroup);
		}

		internal override string GetGroupName(BaseTask task)
		{
			return Localization.Strings.Group.PercentCompleteGroupName + GetGroupNameFromGroupValue(task);
		}

		private string GetGroupNameFromGroupValue(BaseTask task)
		{
			int groupNum = GetCompleteGroupValue(task);
			if (groupNum == 1)
				return "1% - 99%";
			else if (groupNum == 0)
				return "0%";

			return "100%";
		}

		/// <summary>
		/// There are three buckets: 0 for below 0.01, 1 for below 1, and 2 for the rest. For
		/// example, 0.005 goes to "0%", 0.5 to "1% - 99%" and 1.0 to "100%". The labels in
		/// GetGroupNameFromGroupValue must stay matched to these buckets.
		/// </summary>
		private int GetCompleteGroupValue(BaseTask task)
		{
			double pc = task.PercentComplete;
			if (pc < 0.01)
				return 0;
			else if (pc < 1)
				return 1;

			return 2;
		}

		internal override string GetNodeName()
		{
			return "taskComplete";
		}

		internal override object GetGroupValue(BaseTask task)
		{
			return GetCompleteGroupValue(task);
		}
	}

	/// <summary>
	/// Organizes tasks in groups by type of constraint.
	/// </summary>
	public class ConstraintTypeGroup : BaseGroup
	{
		/// <summary>
		/// <para>Initializes a new instance of the <b>ConstraintTypeGroup</b> class.</para>
		/// </summary>
		/// <param name="isAscending"><para>Groups are sorted ascending if true, descending - if not.</para></param>
		public ConstraintTypeGroup(bool isAscending) : base(isAscending)
		{
		}

		/// <summary>
		/// <para>Defines relative comparison of groups.</para>
		/// </summary>
		/// <param name="first"><para>First <see cref="BaseTask"/> instance.</para></param>
		/// <param name="second"><para>Second <see cref="BaseTask"/> instance.</para></param>
		/// <returns>
		/// <para>Returns a value indicating what group of first will be placed on screen
		/// relative to group the second value belongs to: less then group of second,
		/// equal to it's group, or greater then group of second.</para>
		/// </returns>
		public override int GetCompareValue(BaseTask first, BaseTask second)
		{
			// A header holds a boxed ConstraintType, which is unboxed as the enum first and then
			// turned into an int. Groups follow the enum's numeric order.
			int firstGroup = (first is GroupTask2) ? (int)(ConstraintType)(first as GroupTask2).GroupValue() : (int)first.ConstraintType;

			int secondGroup = (second is GroupTask2) ? (int)(ConstraintType)(second as GroupTask2).GroupValue() : (int)second.ConstraintType;
			return Comparer<int>.Default.Compare(firstGroup, secondGroup);
		}

		internal override string GetGroupName(BaseTask task)
		{
			return Localization.Strings.Group.ConstraintTypeGroupName + GetConstraintName(task.ConstraintType);
		}

		/// <summary>
		/// A type not listed here gets an empty name, so its header shows only the prefix.
		/// </summary>
		private string GetConstraintName(ConstraintType type)
		{
			switch (type)
			{
				case ConstraintType.Default:
					return Localization.Strings.Task.ConstraintType_Default;
				case ConstraintType.FinishNoEarlierThan:
					return Localization.Strings.Task.ConstraintType_FinishNoEarlier;
				case ConstraintType.FinishNoLaterThan:
					return Localization.Strings.Task.ConstraintType_FinishNoLater;
				case ConstraintType.MustFinishOn:
					return Localization.Strings.Task.ConstraintType_MustFinishOn;
				case ConstraintType.MustStartOn:
					return Localization.Strings.Task.ConstraintType_MustStartOn;
				case ConstraintType.StartNoEarlierThan:
					return Localization.Strings.Task.ConstraintType_StartNoEarlier;
				case ConstraintType.StartNoLaterThan:
					return Localization.Strings.Task.ConstraintType_StartNoLater;
			}
			return "";
		}

		internal override string GetNodeName()
		{
			return "constraintType";
		}

		internal override object GetGroupValue(BaseTask task)
		{
			return task.ConstraintType;
		}
	}

	/// <summary>
	/// Organizes tasks in groups by duration.
	/// </summary>
	public class DurationGroup : BaseGroup
	{
		/// <summary>
		/// <para>Initializes a new instance of the <b>DurationGroup</b> class.</para>
		/// </summary>
		/// <param name="isAscending"><para>Groups are sorted ascending if true, descending - if not.</para></param>
		public DurationGroup(bool isAscending) : base(isAscending)
		{
		}

		/// <summary>
		/// <para>Defines relative comparison of groups.</para>
		/// </summary>
		/// <param name="first"><para>First <see cref="BaseTask"/> instance.</para></param>
		/// <param name="second"><para>Second <see cref="BaseTask"/> instance.</para></param>
		/// <returns>
		/// <para>Returns a value indicating what group of first will be placed on screen
		/// relative to group the second value belongs to: less then group of second,
		/// equal to it's group, or greater then group of second.</para>
		/// </returns>
		public override int GetCompareValue(BaseTask first, BaseTask second)
		{
			// A group header holds its value as a boxed double from GetGroupValue. Casting any
			// other boxed type to double would throw.
			double firstGroup = (first is GroupTask2) ? (double)(first as GroupTask2).GroupValue() : first.GetDurationInDays();

			double secondGroup = (second is GroupTask2) ? (double)(second as GroupTask2).GroupValue() : second.GetDurationInDays();

			// A task whose duration is NaN (no value) always sorts after every task with a number,
			// and two NaN values count as equal.
			var isFirstNan = double.IsNaN(firstGroup);
			var isSecondNan = double.IsNaN(secondGroup);
			if (isFirstNan && isSecondNan)
				return 0;
			if (isFirstNan)
				return 1;
			if (isSecondNan)
				return -1;

			return Comparer<double>.Default.Compare(firstGroup, secondGroup);
		}

		internal override string GetGroupName(BaseTask task)
		{
			double value = task.GetDurationInDays();

			string groupValue = "";

			if (double.IsNaN(value))
				groupValue = Localization.Strings.Group.NoValue;
			else if (value > 1)
				groupValue = value.ToString() + Localization.Strings.Group.Days;
			else
				groupValue = value.ToString() + Localization.Strings.Group.Day;

			return Localization.Strings.Group.DurationGroupName + groupValue;
		}

		internal override string GetNodeName()
		{
			return "duration";
		}

		internal override object GetGroupValue(BaseTask task)
		{
			return task.GetDurationInDays();
		}
	}

	/// <summary>
	/// Organizes tasks in groups by milestone property.
	/// </summary>
	public class MilestonesGroup : BaseGroup
	{
		/// <summary>
		/// <para>Initializes a new instance of the <b>MilestonesGroup</b> class.</para>
		/// </summary>
		/// <param name="isAscending"><para>Groups are sorted ascending if true, descending - if not.</para></param>
		public MilestonesGroup(bool isAscending) : base(isAscending)
		{
			// The base constructor already receives isAscending; this sets it again.
			IsAscending = isAscending;
		}

		/// <summary>
		/// <para>Defines relative comparison of groups.</para>
		/// </summary>
		/// <param name="first"><para>First <see cref="BaseTask"/> instance.</para></param>
		/// <param name="second"><para>Second <see cref="BaseTask"/> instance.</para></param>
		/// <returns>
		/// <para>Returns a value indicating what group of first will be placed on screen
		/// relative to group the second value belongs to: less then group of second,
		/// equal to it's group, or greater then group of second.</para>
		/// </returns>
		public override int GetCompareValue(BaseTask first, BaseTask second)
		{
			int firstGroup = (first is GroupTask2) ? (int)(first as GroupTask2).GroupValue() : GetTaskGroup(first);

			int secondGroup = (second is GroupTask2) ? (int)(second as GroupTask2).GroupValue() : GetTaskGroup(second);
			
			return Comparer<int>.Default.Compare(firstGroup, secondGroup);
		}

		internal override string GetGroupName(BaseTask task)
		{
			BarType barType = task.IdentifyBarType();
			string groupValue = string.Empty;

			// Both milestone bar types count as "Yes". This must agree with GetTaskGroup, or a
			// header name will not match the group it heads.
			if (barType == BarType.Milestone || barType == BarType.DurationOnlyMilestone)
			{
				groupValue = Localization.Strings.Common.Yes;
			}
			else
			{
				groupValue = Localization.Strings.Common.No;
			}
			return Localization.Strings.Group.MilestoneGroupName + groupValue;
		}

		/// <summary>
		/// Milestones are 0 and all other tasks are 1, so milestones come first when sorting
		/// ascending.
		/// </summary>
		private int GetTaskGroup(BaseTask task)
		{
			switch (task.IdentifyBarType())
			{
				case BarType.Milestone:
				case BarType.DurationOnlyMilestone:
					return 0;
				default:
					return 1;
			}
		}

		internal override string GetNodeName()
		{
			return "milestones";
		}

		internal override object GetGroupValue(BaseTask task)
		{
			return GetTaskGroup(task);
		}
	}

	/// <summary>
	/// Organizes tasks in groups by resource names assigned to task.
	/// </summary>
	public class ResourceGroup : BaseGroup
	{
		/// <summary>
		/// <para>Initializes a new instance of the <b>ResourceGroup</b> class.</para>
		/// </summary>
		/// <param name="isAscending"><para>Groups are sorted ascending if true, descending - if not.</para></param>
		public ResourceGroup(bool isAscending) : base(isAscending)
		{
		}

		/// <summary>
		/// <para>Defines relative comparison of groups.</para>
		/// </summary>
		/// <param name="first"><para>First <see cref="BaseTask"/> instance.</para></param>
		/// <param name="second"><para>Second <see cref="BaseTask"/> instance.</para></param>
		/// <returns>
		///	<para>Returns a value indicating what group of first will be placed on screen
		///	relative to group the second value belongs to: less then group of second,
		///	equal to it's group, or greater then group of second.</para>
		/// </returns>
		public override int GetCompareValue(BaseTask first, BaseTask second)
		{
			string firstGroup = (first is GroupTask2) ? (string)(first as GroupTask2).GroupValue() : first.ResourceNames;

			string secondGroup = (second is GroupTask2) ? (string)(second as GroupTask2).GroupValue() : second.ResourceNames;

			// Null and empty resource names count as the same "no value" group, which sorts before
			// every named group.
			var isFirstNullOrEmpty = string.IsNullOrEmpty(firstGroup);
			var isSecondNullOrEmpty = string.IsNullOrEmpty(secondGroup);
			if (isFirstNullOrEmpty && isSecondNullOrEmpty)
				return 0;
			if (isFirstNullOrEmpty)
				return -1;
			if (isSecondNullOrEmpty)
				return 1;

			// Names compare as whole strings, so each different combination of resources forms its
			// own group.
			return Comparer<string>.Default.Compare(firstGroup, secondGroup);
		}

		internal override string GetGroupName(BaseTask task)
		{
			string resources = (string)GetGroupValue(task);
			if (string.IsNullOrEmpty(resources))
				resources = Localization.Strings.Group.NoValue;

			return Localization.Strings.Group.ResourceGroupName + resources;
		}

		internal override string GetNodeName()
		{
			return "resource";
		}

		internal override object GetGroupValue(BaseTask task)
		{
			return task.ResourceNames;
		}
	}

	/// <summary>
	/// Organizes tasks in status groups.
	/// </summary>
	[TypeConverter(typeof(StatusGroupConverter))]
	public class StatusGroup : BaseGroup
	{
		private DateTime _statusDate;
		/// <summary>
		/// <para>Gets or sets date for status calculation.</para>
		/// </summary>
		public DateTime StatusDate
		{
			get { return _statusDate; }
			set { _statusDate = value; }
		}

		/// <summary>
		/// <para>Initializes a new instance of the <b>StatusGroup</b> class.</para>
		/// </summary>
		/// <param name="statusDate"><para>Date for status calculation.</para></param>
		/// <param name="isAscending"><para>Groups are sorted ascending if true.</para></param>
		public StatusGroup(DateTime statusDate, bool isAscending) : base(isAscending)
		{
			_statusDate = statusDate;
		}

		/// <summary>
		/// <para>Defines relative comparison of groups.</para>
		/// </summary>
		/// <param name="first"><para>First <see cref="BaseTask"/> instance.</para></param>
		/// <param name="second"><para>Second <see cref="BaseTask"/> instance.</para></param>
		/// <returns>
		/// <para>Returns a value indicating what group of first will be placed on screen
		/// relative to group the second value belongs to: less then group of second,
		/// equal to it's group, or greater then group of second.</para>
		/// </returns>
		public override int GetCompareValue(BaseTask first, BaseTask second)
		{
			TaskStatus firstGroup = (first is GroupTask2) ? (TaskStatus)(first as GroupTask2).GroupValue() : GetTaskStatus(first);

			TaskStatus secondGroup = (second is GroupTask2) ? (TaskStatus)(second as GroupTask2).GroupValue() : GetTaskStatus(second);

			// Statuses compare by their enum order, which therefore sets the order of the status
			// groups.
			return Comparer<Enum>.Default.Compare(firstGroup, secondGroup);
		}

		internal override string GetGroupName(BaseTask task)
		{
			string groupValue = string.Empty;
			switch(GetTaskStatus(task))
			{
				case TaskStatus.OnSchedule:
					groupValue = Localization.Strings.Group.OnSchedule;
					break;
				case TaskStatus.Complete:
					groupValue = Localization.Strings.Group.Complete;
					break;
				case TaskStatus.Late:
					groupValue = Localization.Strings.Group.Late;
					break;
				case TaskStatus.FutureTask:
					groupValue = Localization.Strings.Group.FutureTask;
					break;
			}
			return Localization.Strings.Group.StatusGroupName + groupValue;
		}

		internal override object GetGroupValue(BaseTask task)
		{
			return GetTaskStatus(task);
		}

		private TaskStatus GetTaskStatus(BaseTask task)
		{
			double percentComplete = task.PercentComplete;

			// Anything at or above 1 is complete before dates are checked, so complete tasks never
			// need a start date.
			if (percentComplete >= 1)
				return TaskStatus.Complete;

			DateTime taskDate = GetTaskDate(task);
			
			// A task is future only if no work is done and its date is after the status date. With
			// some progress, a date after the status date counts as on schedule.
			if (percentComplete == 0 && taskDate > _statusDate)
				return TaskStatus.FutureTask;
			
			if (taskDate >= _statusDate )
				return TaskStatus.OnSchedule;

			return TaskStatus.Late;
		}

		private DateTime GetTaskDate(BaseTask task)
		{
			DateTime start;
			// Duration-only bars are placed from the project bounds, not from the task's start.
			// When scheduling from the finish, the working duration is added to the project
			// finish.
			if (task.IdentifyBarType() == BarType.DurationOnly)
			{
				Project project = task.Project;
				if (project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
				{
					start = project.GetScheduleStart();
				}
				else
				{
					DateTime finish = project.GetStartLimit();
					start = GanttHelpers.AddWorkingDuration(task.Calendar, task.Project.View.Schedule, finish, task.Duration, task.DurationUnits);
				}
			}
			else
			{
				// With no start date, a normal task takes the status date as its date. That makes
				// it on schedule, or future if nothing is done.
				if (!task.Start.HasValue) return _statusDate;
				start = task.Start.Value;
			}
			if (task.PercentComplete == 0)
				return start;
			// Moves the date back by the finished share of the working duration. For example, 10
			// days at 0.4 complete steps back 4 working days, giving the date the task would have
			// begun to be this far along now.
			return GanttHelpers.SubtractWorkingDuration(task.Calendar, task.Project.View.Schedule, start, task.Duration * task.PercentComplete, task.DurationUnits);	
		}

		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
			// The status date is read after the base attributes, under the same attribute name
			// that SaveAttributes writes.
			this.StatusDate = XmlAttributeHelper.GetDateTimeAttribute(node, "statusDate");
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);

			// The attribute name here must stay "statusDate" to match LoadAttributes.
			XmlAttributeHelper.WriteDateTimeAttribute(writer, "statusDate", this.StatusDate);
		}

		internal override string GetNodeName()
		{
			return "status";
		}
	}
}
