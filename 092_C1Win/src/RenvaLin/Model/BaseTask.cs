// The base of the Gantt view's task rows, written from its callers (no part declares it): Task implements
// every abstract member (PlaceholderTask and GroupTask2 derive from Task); the grid, the chart and the task
// model reach the rows through it. The short names (h, d, ba, bf, a8, bj, bc) are the ones the callers use.
using System;
using System.ComponentModel;

namespace C1.Win.RenvaLin
{
	public abstract partial class BaseTask : BaseObject, ICloneable, IDisposable, IDataErrorInfo
	{
		public abstract object Clone();
		public virtual void Dispose() { }

		internal abstract string Error { get; }
		public abstract string this[string columnName] { get; }
		string IDataErrorInfo.Error { get { return Error; } }

		public abstract bool Inactive { get; set; }
		public abstract Parts Parts { get; internal set; }
		public abstract bool Initialized { get; set; }
		public abstract string Name { get; set; }
		public abstract object GridTaskMode { get; set; }
		public abstract TaskMode Mode { get; set; }
		public abstract int CalendarID { get; set; }
		public abstract CustomCalendar Calendar { get; set; }
		public abstract BarStyleCollection BarStyles { get; }
		public abstract FieldStyleCollection FieldStyles { get; }
		public abstract DateTime? GridStart { get; set; }
		public abstract DateTime? Start { get; set; }
		public abstract DateTime? GridFinish { get; set; }
		public abstract DateTime? Finish { get; set; }
		public abstract double GridDuration { get; set; }
		public abstract double Duration { get; set; }
		public abstract object GridDurationUnits { get; set; }
		public abstract DurationUnits DurationUnits { get; set; }
		public abstract double GridPercent { get; set; }
		public abstract double PercentComplete { get; set; }
		public abstract DateTime? Deadline { get; set; }
		public abstract object GridConstraintType { get; set; }
		public abstract ConstraintType ConstraintType { get; set; }
		public abstract DateTime? GridConstraintDate { get; set; }
		public abstract DateTime? ConstraintDate { get; set; }
		public abstract bool HideBar { get; set; }
		public abstract string GridPredecessors { get; }
		public abstract PredecessorCollection Predecessors { get; }
		public abstract bool ReflectOnSummary { get; set; }
		public abstract bool ReflectOnGroup { get; set; }
		public abstract string ResourceNames { get; }
		public abstract ResourceRefCollection ResourceRefs { get; }
		public abstract string ErrorMessage { get; set; }
		public abstract int OutlineLevel { get; }
		public abstract int OutlineParentID { get; set; }
		public abstract Task OutlineParent { get; set; }
		public abstract bool SplitTask(DateTime start, double duration);
		internal abstract int GetSubtaskToSplit(DateTime start);
		internal abstract void UpdateParts();
		internal abstract double CommonDuration { get; }
		internal abstract double SuspensionDuration { get; }
		internal abstract double WorkDuration { get; }
		public abstract double GetDurationInDays();
		public abstract bool Summary { get; internal set; }
		internal abstract bool AncestorIsCollapsed { get; }
		public abstract bool IsCollapsed { get; set; }
		internal abstract int OutlineIndex { get; }
		internal abstract ChildCollection OutlineChildren { get; }
		internal abstract bool Dirty { get; set; }
		internal abstract void UpdateInitialized();
		internal abstract bool Reschedule(bool honorPreds);
		internal abstract DateTime RoundToNearestUnit(DateTime dt, DurationUnits units);
		internal abstract BarType IdentifyBarType();
		internal abstract BarStyle GetStyle(BarType bt);
		internal abstract string GetDeadlineToolTip();
		internal abstract string GetToolTip();
		internal abstract void RejectChild(BaseTask task);
		internal abstract void AdoptChild(BaseTask task);
		internal abstract void UpdateSummaryTask();
		internal abstract void RemoveChildren();

		// A property of the row changed: marks it dirty and tells the listeners (the project reschedules and
		// redraws on these notices).
		internal void h(string propertyName)
		{
			Dirty = true;
			NotifyPropertyChanged(propertyName);
		}

		// The row's height in the grid and chart; -1 uses the view's row height.
		int _rowHeight = -1;
		public int RowHeight
		{
			get { return _rowHeight; }
			set
			{
				if (_rowHeight != value)
				{
					_rowHeight = value;
					h("RowHeight");
				}
			}
		}

		// Whether the current filter hides the row.
		internal virtual bool IsFilterd { get; set; }

		// The dates the row's bar spans: its own, or for a summary those of its children.
		internal DateTime? GetBoundaryStart() { return Start ?? ba(); }
		internal DateTime? GetBoundaryFinish() { return Finish ?? bf(); }

		// Whether the task stands under this row in the outline.
		internal bool IsAncestorOf(BaseTask task)
		{
			for (Task parent = task.OutlineParent; parent != null; parent = parent.OutlineParent)
				if (parent == this)
					return true;
			return false;
		}

		// The split parts tell the task they changed.
		internal void RaisePropertyChanged(string propertyName)
		{
			h(propertyName);
		}

		// The duration as the grid shows it: the number in the view's culture and the unit's label.
		internal string DurationString
		{
			get
			{
				if (double.IsNaN(Duration))
					return string.Empty;
				System.Globalization.CultureInfo culture = Project != null && Project.View != null
					? Project.View.CultureInfo : System.Globalization.CultureInfo.CurrentCulture;
				string label = GanttHelpers.GetDurationUnitLabel(DurationUnits);
				string number = Duration.ToString("#0.####", culture);
				return label.Length > 0 ? number + " " + label : number;
			}
		}

		// Reads a duration typed in the grid: a number in the view's culture, optionally followed by the
		// unit's label (the task's own units).
		internal object ConvertDuration(string text)
		{
			System.Globalization.CultureInfo culture = Project != null && Project.View != null
				? Project.View.CultureInfo : System.Globalization.CultureInfo.CurrentCulture;
			text = text.Trim();
			string label = GanttHelpers.GetDurationUnitLabel(DurationUnits);
			if (label.Length > 0 && text.EndsWith(label, StringComparison.CurrentCultureIgnoreCase))
				text = text.Substring(0, text.Length - label.Length).Trim();
			return text.Length == 0 ? double.NaN : double.Parse(text, culture);
		}

		// The links and assignments of the task tell it they changed.
		internal new void OnPropertyChanged(string propertyName)
		{
			h(propertyName);
		}

		// A child was adopted: the parent's outline changed.
		internal void d(BaseTask parent)
		{
			parent.NotifyPropertyChanged("OutlineChildren");
		}

		// The last row of this row's outline (itself when it has no children): rows are inserted after it.
		internal BaseTask bc()
		{
			ChildCollection children = OutlineChildren;
			if (children.Count == 0)
				return null;
			BaseTask last = children[children.Count - 1];
			BaseTask deeper = last.bc();
			return deeper ?? last;
		}

		// The dates a summary takes from its children when a child has none of its own: the child's own
		// children's range (a child that is no summary has none).
		internal DateTime? ba() { return MinOverChildren(false); }
		internal DateTime? bf() { return MaxOverChildren(false); }
		internal DateTime? a8() { return MinOverChildren(true); }
		internal DateTime? bj() { return MaxOverChildren(true); }

		DateTime? MinOverChildren(bool grid)
		{
			DateTime? ret = null;
			foreach (BaseTask child in OutlineChildren)
			{
				DateTime? st = grid ? (child.GridStart ?? child.a8()) : (child.Start ?? child.ba());
				if (st != null && (ret == null || ret.Value > st.Value))
					ret = st;
			}
			return ret;
		}

		DateTime? MaxOverChildren(bool grid)
		{
			DateTime? ret = null;
			foreach (BaseTask child in OutlineChildren)
			{
				DateTime? end = grid ? (child.GridFinish ?? child.bj()) : (child.Finish ?? child.bf());
				if (end != null && (ret == null || ret.Value < end.Value))
					ret = end;
			}
			return ret;
		}
	
		// The progress members the chart and its drags read (GanttChartGrid, TaskMarquee), the duration edit mask the
		// grid sets on its duration cells (GanttGrid) and the field change that a custom field's descriptor asks for
		// (TaskConverter): PercentComplete is a fraction (1 is done).

		/// <summary>The edit mask of the task's duration in its unit.</summary>
		internal string DurationEditMask
		{
			get { return Project != null ? Project.GetDurationFormat(DurationUnits) : null; }
		}

		/// <summary>The working duration done: the common duration times the part complete.</summary>
		internal double GetCompletedDuration()
		{
			double duration = CommonDuration;
			return double.IsNaN(duration) ? 0d : duration * PercentComplete;
		}

		/// <summary>The working time from the start to the progress mark (GetCompletedDuration).</summary>
		internal double GetPctTime()
		{
			return GetCompletedDuration();
		}

		/// <summary>The part complete that a working duration done gives.</summary>
		internal double GetPercentComplete(double completedDuration)
		{
			double duration = CommonDuration;
			if (double.IsNaN(duration) || duration <= 0d)
				return 0d;
			return Math.Max(0d, Math.Min(1d, completedDuration / duration));
		}

		/// <summary>Changes a custom field through an undoable command of the view; false when the task has no view.</summary>
		internal bool InvokeCustomPropertyChangeCommand(string fieldName, object value)
		{
			if (Project == null || Project.View == null)
				return false;
			return new ChangeFieldValueCommand(Project.View, this, fieldName, value).Execute();
		}
	}
}
