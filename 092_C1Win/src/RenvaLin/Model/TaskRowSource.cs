// A row of the grouped task list that shows a task (the task model puts one under its group or placeholder
// row), written from its callers (no part declares it): it shows and edits the wrapped task's data (aq and
// GetTask give the task, b replaces it) but keeps its own place in the grouped outline, so grouping never
// moves the task in the project's own outline.
using System;

namespace C1.Win.RenvaLin
{
	internal class TaskRowSource : BaseTask
	{
		Task _task;
		Task _outlineParent;
		ChildCollection _children;
		bool _isCollapsed;
		bool _dirty;

		internal TaskRowSource(Task task)
		{
			_task = task;
		}

		internal Task aq() { return _task; }
		internal Task GetTask() { return _task; }
		internal void b(Task task) { _task = task; }

		public override int ID { get { return _task.ID; } set { _task.ID = value; } }
		public override string Notes { get { return _task.Notes; } set { _task.Notes = value; } }
		public override object GetFieldValue(string fieldName, object defaultValue) { return _task.GetFieldValue(fieldName, defaultValue); }
		public override bool SetFieldValue(string fieldName, object value) { return _task.SetFieldValue(fieldName, value); }

		#region its own place in the grouped outline
		public override Task OutlineParent { get { return _outlineParent; } set { _outlineParent = value; } }
		public override int OutlineParentID { get { return _outlineParent != null ? _outlineParent.ID : -1; } set { } }
		public override int OutlineLevel { get { return _outlineParent != null ? _outlineParent.OutlineLevel + 1 : 0; } }
		internal override int OutlineIndex { get { return _outlineParent != null ? _outlineParent.OutlineChildren.IndexOf(this) : 0; } }
		internal override ChildCollection OutlineChildren { get { return _children ?? (_children = new ChildCollection()); } }
		internal override bool AncestorIsCollapsed { get { return _outlineParent != null && (_outlineParent.IsCollapsed || _outlineParent.AncestorIsCollapsed); } }
		public override bool IsCollapsed { get { return _isCollapsed; } set { _isCollapsed = value; } }
		internal override bool Dirty { get { return _dirty; } set { _dirty = value; } }
		internal override void RejectChild(BaseTask task) { OutlineChildren.Remove(task); }
		internal override void AdoptChild(BaseTask task) { OutlineChildren.Add(task); }
		internal override void RemoveChildren() { OutlineChildren.Clear(); }
		#endregion

		#region the wrapped task's data
		public override object Clone() { return new TaskRowSource(_task); }
		internal override string Error { get { return _task.Error; } }
		public override string this[string columnName] { get { return _task[columnName]; } }
		public override bool Inactive { get { return _task.Inactive; } set { _task.Inactive = value; } }
		public override Parts Parts { get { return _task.Parts; } internal set { _task.Parts = value; } }
		public override bool Initialized { get { return _task.Initialized; } set { _task.Initialized = value; } }
		public override string Name { get { return _task.Name; } set { _task.Name = value; } }
		public override object GridTaskMode { get { return _task.GridTaskMode; } set { _task.GridTaskMode = value; } }
		public override TaskMode Mode { get { return _task.Mode; } set { _task.Mode = value; } }
		public override int CalendarID { get { return _task.CalendarID; } set { _task.CalendarID = value; } }
		public override CustomCalendar Calendar { get { return _task.Calendar; } set { _task.Calendar = value; } }
		public override BarStyleCollection BarStyles { get { return _task.BarStyles; } }
		public override FieldStyleCollection FieldStyles { get { return _task.FieldStyles; } }
		public override DateTime? GridStart { get { return _task.GridStart; } set { _task.GridStart = value; } }
		public override DateTime? Start { get { return _task.Start; } set { _task.Start = value; } }
		public override DateTime? GridFinish { get { return _task.GridFinish; } set { _task.GridFinish = value; } }
		public override DateTime? Finish { get { return _task.Finish; } set { _task.Finish = value; } }
		public override double GridDuration { get { return _task.GridDuration; } set { _task.GridDuration = value; } }
		public override double Duration { get { return _task.Duration; } set { _task.Duration = value; } }
		public override object GridDurationUnits { get { return _task.GridDurationUnits; } set { _task.GridDurationUnits = value; } }
		public override DurationUnits DurationUnits { get { return _task.DurationUnits; } set { _task.DurationUnits = value; } }
		public override double GridPercent { get { return _task.GridPercent; } set { _task.GridPercent = value; } }
		public override double PercentComplete { get { return _task.PercentComplete; } set { _task.PercentComplete = value; } }
		public override DateTime? Deadline { get { return _task.Deadline; } set { _task.Deadline = value; } }
		public override object GridConstraintType { get { return _task.GridConstraintType; } set { _task.GridConstraintType = value; } }
		public override ConstraintType ConstraintType { get { return _task.ConstraintType; } set { _task.ConstraintType = value; } }
		public override DateTime? GridConstraintDate { get { return _task.GridConstraintDate; } set { _task.GridConstraintDate = value; } }
		public override DateTime? ConstraintDate { get { return _task.ConstraintDate; } set { _task.ConstraintDate = value; } }
		public override bool HideBar { get { return _task.HideBar; } set { _task.HideBar = value; } }
		public override string GridPredecessors { get { return _task.GridPredecessors; } }
		public override PredecessorCollection Predecessors { get { return _task.Predecessors; } }
		public override bool ReflectOnSummary { get { return _task.ReflectOnSummary; } set { _task.ReflectOnSummary = value; } }
		public override bool ReflectOnGroup { get { return _task.ReflectOnGroup; } set { _task.ReflectOnGroup = value; } }
		public override string ResourceNames { get { return _task.ResourceNames; } }
		public override ResourceRefCollection ResourceRefs { get { return _task.ResourceRefs; } }
		public override string ErrorMessage { get { return _task.ErrorMessage; } set { _task.ErrorMessage = value; } }
		public override bool SplitTask(DateTime start, double duration) { return _task.SplitTask(start, duration); }
		internal override int GetSubtaskToSplit(DateTime start) { return _task.GetSubtaskToSplit(start); }
		internal override void UpdateParts() { _task.UpdateParts(); }
		internal override double CommonDuration { get { return _task.CommonDuration; } }
		internal override double SuspensionDuration { get { return _task.SuspensionDuration; } }
		internal override double WorkDuration { get { return _task.WorkDuration; } }
		public override double GetDurationInDays() { return _task.GetDurationInDays(); }
		public override bool Summary { get { return _task.Summary; } internal set { _task.Summary = value; } }
		internal override void UpdateInitialized() { _task.UpdateInitialized(); }
		internal override bool Reschedule(bool honorPreds) { return _task.Reschedule(honorPreds); }
		internal override DateTime RoundToNearestUnit(DateTime dt, DurationUnits units) { return _task.RoundToNearestUnit(dt, units); }
		internal override BarType IdentifyBarType() { return _task.IdentifyBarType(); }
		internal override BarStyle GetStyle(BarType bt) { return _task.GetStyle(bt); }
		internal override string GetDeadlineToolTip() { return _task.GetDeadlineToolTip(); }
		internal override string GetToolTip() { return _task.GetToolTip(); }
		internal override void UpdateSummaryTask() { _task.UpdateSummaryTask(); }
		#endregion
	}
}
