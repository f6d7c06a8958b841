/*
 * Adapts a Task to the BaseTask shape by forwarding nearly every property and method to the held
 * task, while the outline-parent link lives in the wrapper itself. That link is kept two ways: a
 * resolved Task reference and a plain id, and the id is used only when no reference is held.
 * Setting OutlineParent goes through OutlineParentId, which clears the reference and raises a
 * change notification, so the reference has to be stored after that call. OutlineLevel,
 * IsHiddenByCollapsedParent and UpdateSummaryTask walk the wrapper's own parent reference, not
 * anything on the wrapped task.
 */
namespace C1.Win.RenvaLin
{
    using System;

    internal class TaskWrapper : BaseTask, IDisposable
    {
        /// <summary>
        /// Starts unlinked: -1 is the same id the OutlineParent setter stores for a null parent,
        /// and the parent reference starts null.
        /// </summary>
        public TaskWrapper(Task A_0)
        {
            this.outlineParentId = -1;
            this.task = A_0;
        }

        /// <summary>
        /// Returns a clone of the wrapped task rather than a new wrapper, so the wrapper's
        /// outline-parent fields are not part of the result.
        /// </summary>
        public override object Clone()
        {
            return this.task.Clone();
        }

        /// <summary>
        /// Does nothing, so disposing the wrapper leaves the wrapped task as it is.
        /// </summary>
        public override void Dispose()
        {
        }

        /// <summary>
        /// Routes the interface call to the public override, so both ways of disposing run the same
        /// code.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.Dispose();
        }

        /// <summary>
        /// Reads the task's Error value, which is separate from the settable ErrorMessage below.
        /// </summary>
        internal override string ErrorText
        {
            get { return this.task.Error; }
        }

        public override string this[string fieldName]
        {
            get { return this.task[fieldName]; }
        }

        internal override double CommonDuration
        {
            get { return this.task.CommonDuration; }
        }

        internal override double SuspensionDuration
        {
            get { return this.task.SuspensionDuration; }
        }

        internal override double WorkDuration
        {
            get { return this.task.WorkDuration; }
        }

        public override Parts Parts
        {
            get { return this.task.Parts; }
            internal set { this.task.Parts = value; }
        }

        public override bool Inactive
        {
            get { return this.task.Inactive; }
            set { this.task.Inactive = value; }
        }

        public override bool ReflectOnSummary
        {
            get { return this.task.ReflectOnSummary; }
            set { this.task.ReflectOnSummary = value; }
        }

        public override bool ReflectOnGroup
        {
            get { return this.task.ReflectOnGroup; }
            set { this.task.ReflectOnGroup = value; }
        }

        /// <summary>
        /// Swapping the task changes the source of every forwarded member at once, while the
        /// wrapper's outline-parent id and reference stay as they were.
        /// </summary>
        public Task WrappedTask
        {
            get { return this.task; }
            set { this.task = value; }
        }

        public override int Id
        {
            get { return this.task.ID; }
            set { this.task.ID = value; }
        }

        public override bool Initialized
        {
            get { return this.task.Initialized; }
            set { this.task.Initialized = value; }
        }

        public override string Name
        {
            get { return this.task.Name; }
            set { this.task.Name = value; }
        }

        /// <summary>
        /// The Grid-prefixed members and their typed counterparts are each forwarded on their own;
        /// the wrapper does no conversion between them.
        /// </summary>
        public override object GridTaskMode
        {
            get { return this.task.GridTaskMode; }
            set { this.task.GridTaskMode = value; }
        }

        public override TaskMode Mode
        {
            get { return this.task.Mode; }
            set { this.task.Mode = value; }
        }

        public override int CalendarId
        {
            get { return this.task.CalendarID; }
            set { this.task.CalendarID = value; }
        }

        public override CustomCalendar Calendar
        {
            get { return this.task.Calendar; }
            set { this.task.Calendar = value; }
        }

        public override BarStyleCollection BarStyles
        {
            get { return this.task.BarStyles; }
        }

        public override FieldStyleCollection FieldStyles
        {
            get { return this.task.FieldStyles; }
        }

        public override DateTime? GridStart
        {
            get { return this.task.GridStart; }
            set { this.task.GridStart = value; }
        }

        public override DateTime? Start
        {
            get { return this.task.Start; }
            set { this.task.Start = value; }
        }

        public override DateTime? GridFinish
        {
            get { return this.task.GridFinish; }
            set { this.task.GridFinish = value; }
        }

        public override DateTime? Finish
        {
            get { return this.task.Finish; }
            set { this.task.Finish = value; }
        }

        public override double GridDuration
        {
            get { return this.task.GridDuration; }
            set { this.task.GridDuration = value; }
        }

        public override double Duration
        {
            get { return this.task.Duration; }
            set { this.task.Duration = value; }
        }

        public override object GridDurationUnits
        {
            get { return this.task.GridDurationUnits; }
            set { this.task.GridDurationUnits = value; }
        }

        public override DurationUnits DurationUnits
        {
            get { return this.task.DurationUnits; }
            set { this.task.DurationUnits = value; }
        }

        public override double GridPercent
        {
            get { return this.task.GridPercent; }
            set { this.task.GridPercent = value; }
        }

        public override double PercentComplete
        {
            get { return this.task.PercentComplete; }
            set { this.task.PercentComplete = value; }
        }

        public override DateTime? Deadline
        {
            get { return this.task.Deadline; }
            set { this.task.Deadline = value; }
        }

        public override object GridConstraintType
        {
            get { return this.task.GridConstraintType; }
            set { this.task.GridConstraintType = value; }
        }

        public override ConstraintType ConstraintType
        {
            get { return this.task.ConstraintType; }
            set { this.task.ConstraintType = value; }
        }

        public override DateTime? GridConstraintDate
        {
            get { return this.task.GridConstraintDate; }
            set { this.task.GridConstraintDate = value; }
        }

        public override DateTime? ConstraintDate
        {
            get { return this.task.ConstraintDate; }
            set { this.task.ConstraintDate = value; }
        }

        public override bool HideBar
        {
            get { return this.task.HideBar; }
            set { this.task.HideBar = value; }
        }

        public override string GridPredecessors
        {
            get { return this.task.GridPredecessors; }
        }

        public override PredecessorCollection Predecessors
        {
            get { return this.task.Predecessors; }
        }

        public override string ResourceNames
        {
            get { return this.task.ResourceNames; }
        }

        public override ResourceRefCollection ResourceRefs
        {
            get { return this.task.ResourceRefs; }
        }

        public override string ErrorMessage
        {
            get { return this.task.ErrorMessage; }
            set { this.task.ErrorMessage = value; }
        }

        public override string Notes
        {
            get { return this.task.Notes; }
            set { this.task.Notes = value; }
        }

        /// <summary>
        /// Counts ancestors by asking the parent for its own level, so a task under a parent that
        /// has no parent gets 0 + 1 = 1, and one level further down gets 2. With only an id stored
        /// and no reference, the result is 0.
        /// </summary>
        public override int OutlineLevel
        {
            get
            {
                Task parent = this.OutlineParent;
                return ((parent == null) ? 0 : parent.OutlineLevel + 1);
            }
        }

        public override int OutlineParentId
        {
            // Prefers the linked parent's current ID over the stored one, so the reported id
            // follows the parent if that task's ID changes after linking.
            get
            {
                if (this.outlineParent != null)
                {
                    return this.outlineParent.ID;
                }
                return this.outlineParentId;
            }
            set
            {
                // Acts only on a real change, so setting the same id again raises no notification
                // and keeps the reference.
                if (this.outlineParentId != value)
                {
                    // The old reference may belong to a different id, so it is dropped and only
                    // the id remains until a reference is assigned again.
                    this.outlineParent = null;
                    this.outlineParentId = value;
                    // The notification carries the reference property's name even though the id is
                    // what changed.
                    this.OnPropertyChanged("OutlineParent");
                }
            }
        }

        public override Task OutlineParent
        {
            get
            {
                return this.outlineParent;
            }
            set
            {
                // A null parent maps to -1, the same value the constructor uses for no parent.
                int num = (value == null) ? -1 : value.ID;
                // Compares against the stored id, not the getter. If that id already equals the
                // new parent's ID, for example 5 stored earlier with no reference and then a task
                // with ID 5 assigned, nothing is stored and the reference stays as it was.
                if (num != this.outlineParentId)
                {
                    // This call clears the reference as a side effect, so the assignment on the
                    // next line has to come after it.
                    this.OutlineParentId = num;
                    this.outlineParent = value;
                }
            }
        }

        internal override void UpdateParts()
        {
            this.task.UpdateParts();
        }

        internal override int GetSubtaskToSplit(DateTime Date)
        {
            return this.task.GetSubtaskToSplit(Date);
        }

        public override bool SplitTask(DateTime Date, double WorkProportion)
        {
            return this.task.SplitTask(Date, WorkProportion);
        }

        public override double GetDurationInDays()
        {
            return this.task.GetDurationInDays();
        }

        public override object GetFieldValue(string fieldName, object index)
        {
            return this.task.GetFieldValue(fieldName, index);
        }

        public override bool SetFieldValue(string fieldName, object value)
        {
            return this.task.SetFieldValue(fieldName, value);
        }

        /// <summary>
        /// Sealed, and its setter is internal, so only code in this assembly can mark the task as a
        /// summary.
        /// </summary>
        public sealed override bool Summary
        {
            get { return this.task.Summary; }
            internal set { this.task.Summary = value; }
        }

        /// <summary>
        /// True when the direct parent is collapsed or reports a collapsed ancestor. With no parent
        /// reference, including when only an id is set, the task is never hidden.
        /// </summary>
        internal override bool IsHiddenByCollapsedParent
        {
            get
            {
                Task parent = this.OutlineParent;
                return ((parent != null) && (parent.IsCollapsed || parent.AncestorIsCollapsed));
            }
        }

        public sealed override bool IsCollapsed
        {
            get { return this.task.IsCollapsed; }
            set { this.task.IsCollapsed = value; }
        }

        internal override int OutlineIndex
        {
            get { return this.task.OutlineIndex; }
        }

        internal override OutlineChildCollection OutlineChildren
        {
            get { return this.task.OutlineChildren; }
        }

        internal override bool Dirty
        {
            get { return this.task.Dirty; }
            set { this.task.Dirty = value; }
        }

        /// <summary>
        /// Maps to the wrapped task's member spelled IsFilterd.
        /// </summary>
        internal override bool IsFiltered
        {
            get { return this.task.IsFilterd; }
            set { this.task.IsFilterd = value; }
        }

        /// <summary>
        /// Gives the project to the wrapped task first and then to the base class, so both hold it.
        /// </summary>
        internal override void SetProject(Project Project)
        {
            this.task.SetProject(Project);
            base.SetProject(Project);
        }

        internal override void UpdateInitialized()
        {
            this.task.UpdateInitialized();
        }

        internal override bool Reschedule(bool inforceLocal)
        {
            return this.task.Reschedule(inforceLocal);
        }

        internal override DateTime RoundToNearestUnit(DateTime Date, DurationUnits Units)
        {
            return this.task.RoundToNearestUnit(Date, Units);
        }

        internal override BarType IdentifyBarType()
        {
            return this.task.IdentifyBarType();
        }

        internal override BarStyle GetStyle(BarType Type)
        {
            return this.task.GetStyle(Type);
        }

        internal override string GetDeadlineToolTip()
        {
            return this.task.GetDeadlineToolTip();
        }

        internal override string GetToolTip()
        {
            return this.task.GetToolTip();
        }

        /// <summary>
        /// Child removal and adoption are handled by the wrapped task, so the child list is the one
        /// behind OutlineChildren.
        /// </summary>
        internal override void RejectChild(BaseTask Child)
        {
            this.task.RejectChild(Child);
        }

        internal override void AdoptChild(BaseTask Child)
        {
            this.task.AdoptChild(Child);
        }

        /// <summary>
        /// Has an empty body, so the wrapped task's children are left as they are, unlike the
        /// forwarded AdoptChild and RejectChild.
        /// </summary>
        internal override void RemoveChildren()
        {
        }

        /// <summary>
        /// Updates the wrapped task first, so its summary values are current before the parent is
        /// updated. Only the direct parent, found through the wrapper's reference, is called here,
        /// and with no reference the parent step is skipped.
        /// </summary>
        internal override void UpdateSummaryTask()
        {
            this.task.UpdateSummaryTask();
            Task task1 = this.OutlineParent;
            if (task1 != null)
            {
                task1.UpdateSummaryTask();
            }
        }


        // Fields
        private Task task;
        /// <summary>
        /// Resolved parent task; null when unlinked or when only an id has been set.
        /// </summary>
        private Task outlineParent;
        /// <summary>
        /// Parent id used while no reference is held; -1 means no parent.
        /// </summary>
        private int outlineParentId;
    }
}
