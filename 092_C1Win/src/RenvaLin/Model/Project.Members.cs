// The members of the Gantt project that the view, its chart and its forms call and Project.cs does not declare,
// written from those callers (RenvaLin.cs, RenvaLin.ObjectModel.cs, RenvaLin.PublicMethods.cs, C1.Win.RenvaLin.FieldsAndConstructor.cs,
// GanttChartGrid.cs, TaskMarquee.cs, WorkTimeForm.cs, ProjectForm.cs) over Project's own schedule anchors and
// the span of the tasks that CalculateDateRange keeps. The short names are the ones the callers use.
using System;
using System.Xml;

namespace C1.Win.RenvaLin
{
	public partial class Project
	{
		/// <summary>Reads the project section of the view's XML (nothing when it is missing).</summary>
		internal void a(XmlNode node)
		{
			if (node != null)
				ReadXml(node);
		}

		/// <summary>The view's updates resumed: the tasks are scheduled again.</summary>
		internal void b()
		{
			Reschedule();
		}

		/// <summary>The date a task without dates starts at when the project is scheduled from its start.</summary>
		internal DateTime c()
		{
			return GetScheduleStart();
		}

		/// <summary>The first date of the project: its earliest task, else its schedule start.</summary>
		internal DateTime d()
		{
			return GetProjectStart();
		}

		/// <summary>The last date of the project: its latest task, else its schedule finish.</summary>
		internal DateTime h()
		{
			return GetProjectEnd();
		}

		/// <summary>The date a task without dates finishes at when the project is scheduled from its finish.</summary>
		internal DateTime i()
		{
			return _finishDate;
		}

		/// <summary>After the view's initialization: the tasks are scheduled.</summary>
		internal void Initialize()
		{
			Reschedule();
		}

		internal DateTime GetProjectStart()
		{
			return _projectStart.HasValue ? _projectStart.Value : GetScheduleStart();
		}

		internal DateTime GetProjectEnd()
		{
			return _projectFinish.HasValue ? _projectFinish.Value : GetFinishLimit();
		}

		internal DateTime GetProjectFinish()
		{
			return GetProjectEnd();
		}

		/// <summary>The first date the chart scrolls to.</summary>
		internal DateTime GetScrollStartDate()
		{
			return GetScheduleStart();
		}

		/// <summary>The last date the chart scrolls to.</summary>
		internal DateTime GetScrollEndDate()
		{
			return GetFinishLimit();
		}

		/// <summary>The first date of the working-time calendar's range.</summary>
		internal DateTime GetStart()
		{
			return GetScheduleStart();
		}

		/// <summary>The last date of the working-time calendar's range.</summary>
		internal DateTime GetFinish()
		{
			return GetFinishLimit();
		}

		/// <summary>Whether the start date is the project's anchor (the designer writes it then).</summary>
		internal bool StartDateIsSet()
		{
			return IsScheduledFromStart();
		}

		/// <summary>Whether the finish date is the project's anchor (the designer writes it then).</summary>
		internal bool FinishDateDateIsSet()
		{
			return IsScheduledFromFinish();
		}

		/// <summary>The edit mask of a duration column in the unit given.</summary>
		internal string GetColumnDurationMask(DurationUnits units)
		{
			return GetDurationFormat(units);
		}
	}
}
