// The chart's drag edits of a task, written from their callers (the move, resize, split and part commands of
// Operations.cs; no part declares them): a TaskLogicalData snapshot of the task's dates, duration and split
// parts is taken before an edit and put back on undo; the edits set the task's span, move it, resize one
// part of a split task or move a part along the timeline (the gap before it grows or shrinks).
using System;
using System.Collections.Generic;

namespace C1.Win.RenvaLin
{
	internal class TaskLogicalData
	{
		internal readonly DateTime? Start;
		internal readonly DateTime? Finish;
		internal readonly double Duration;
		internal readonly DurationUnits DurationUnits;
		internal readonly double[] Parts;

		internal TaskLogicalData(BaseTask task)
		{
			Start = task.Start;
			Finish = task.Finish;
			Duration = task.Duration;
			DurationUnits = task.DurationUnits;
			Parts = task.Parts != null ? new List<double>(task.Parts).ToArray() : null;
		}
	}

	public abstract partial class BaseTask
	{
		internal TaskLogicalData CreateTaskLogicalData()
		{
			return new TaskLogicalData(this);
		}

		// Puts back the dates and duration of the snapshot, the split parts left as they are.
		internal void ClearSplits(TaskLogicalData state)
		{
			DurationUnits = state.DurationUnits;
			Start = state.Start;
			Duration = state.Duration;
			Finish = state.Finish;
		}

		// Puts back the whole snapshot, split parts included.
		internal void ApplyTaskLogicalData(TaskLogicalData state)
		{
			Parts = state.Parts != null ? new Parts(state.Parts, this) : null;
			ClearSplits(state);
		}

		internal void ChangeStartDate(TaskLogicalData state)
		{
			ApplyTaskLogicalData(state);
		}

		// The task takes the span from start to finish.
		internal void SetFinish(DateTime start, DateTime finish)
		{
			Start = start;
			Finish = finish;
		}

		internal void ChangeStartDate(DateTime start, DateTime finish)
		{
			SetFinish(start, finish);
		}

		internal void Resize(DateTime start, DateTime finish)
		{
			SetFinish(start, finish);
		}

		Schedule ViewSchedule
		{
			get { return Project != null && Project.View != null ? Project.View.Schedule : null; }
		}

		// A part of a split task gets the working duration from start to finish (no part: the whole task).
		internal void SetSplitTaskDuration(DateTime start, DateTime finish, int partIndex)
		{
			Schedule schedule = ViewSchedule;
			if (Parts == null || partIndex < 0 || partIndex >= Parts.Count || schedule == null)
			{
				Resize(start, finish);
				return;
			}
			List<double> parts = new List<double>(Parts);
			parts[partIndex] = GanttHelpers.GetWorkingDuration(Calendar, schedule, DurationUnits, start, finish);
			Parts = new Parts(parts, this);
		}

		// A part of a split task moves to start: the gap before it takes up the move (the first part moves
		// the whole task).
		internal void RemoveSplitPart(DateTime start, DateTime finish, int partIndex)
		{
			Schedule schedule = ViewSchedule;
			if (Parts == null || partIndex <= 0 || partIndex >= Parts.Count || schedule == null)
			{
				ChangeStartDate(start, finish);
				return;
			}
			List<double> parts = new List<double>(Parts);
			DateTime oldStart = Parts.PartDates[partIndex];
			double shift = start >= oldStart
				? GanttHelpers.GetWorkingDuration(Calendar, schedule, DurationUnits, oldStart, start)
				: -GanttHelpers.GetWorkingDuration(Calendar, schedule, DurationUnits, start, oldStart);
			parts[partIndex - 1] = Math.Max(0d, parts[partIndex - 1] + shift);
			Parts = new Parts(parts, this);
		}
	}
}
