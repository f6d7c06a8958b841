/*
 * Wraps a Task so a grid view can work with it. Almost every property and method forwards straight
 * to the wrapped task, so reads and writes land on that same object. The outline parent is the
 * exception: the wrapper keeps it in its own realParent and realParentID fields, and
 * OutlineParentID, OutlineLevel and AncestorIsCollapsed are all derived from that local link.
 * UpdateSummaryTask follows the same link one level up after the wrapped task updates, and
 * SetProject passes the project to both the wrapped task and the base class.
 */
using System;
using System.Drawing.Design;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Task suitable for display in GridView -- GridTasks are Proxies for tasks of the type <see cref="Task"/> and implement
	/// mostly a translation from grid space into task space and vice versa.
	/// </summary>
	class GridTask : BaseTask, IDisposable
	{
		/// <summary>
		/// This is the wrapped task, and nearly every member dereferences it, so a null here makes
		/// those members throw NullReferenceException.
		/// </summary>
		Task realTask;
		/// <summary>
		/// Holds the outline parent as the grid sees it, kept here rather than on the wrapped task;
		/// it is null for a top-level row.
		/// </summary>
		Task realParent;
		/// <summary>
		/// Holds the ID of realParent, or -1 when there is none; the constructor starts it at -1
		/// and the OutlineParent setter keeps it in step with realParent.
		/// </summary>
		int realParentID;

		public GridTask(Task tsk)
			: base()
		{
			realParentID = -1;
			realTask = tsk;
		}

		/// <summary>
		/// Returns a clone of the wrapped task rather than a new GridTask, so the copy carries no
		/// outline parent from this wrapper.
		/// </summary>
		public override object Clone()
		{
			return realTask.Clone();
		}

		/// <summary>
		/// Does nothing, so the wrapped task is not disposed through the wrapper.
		/// </summary>
		public override void Dispose()
		{
		}

		/// <summary>
		/// This explicit interface implementation routes IDisposable.Dispose to the override above,
		/// so a using block also ends in the no-op.
		/// </summary>
		void IDisposable.Dispose()
		{
			Dispose();
		}

		internal override string Error
		{
			get
			{
				return realTask.Error;
			}
		}

		/// <summary>
		/// The indexer is read-only: lookups by name go to the wrapped task, and there is no
		/// setter.
		/// </summary>
		public override string this[string name]
		{
			get
			{
				return realTask[name];
			}
		}

		/// <summary>
		/// Retrieve the underlying task  
		/// </summary>
		public Task Task
		{
			get
			{
				return realTask;
			}
			// Swapping the wrapped task keeps realParent and realParentID, so the outline position
			// stays with the wrapper and not with the task.
			set
			{
				this.realTask = value;
			}
		}

		public override int ID
		{
			get
			{
				return realTask.ID;
			}
			set
			{
				realTask.ID = value;
			}
		}

		public override bool Initialized
		{
			get
			{
				return realTask.Initialized;
			}
			set
			{
				realTask.Initialized = value;
			}
		}

		public override string Name
		{
			get
			{
				return realTask.Name;
			}
			set
			{
				realTask.Name = value;
			}
		}

		/// <summary>
		/// The Grid-prefixed properties forward to the wrapped task's own Grid-prefixed members,
		/// which are separate members from their plain counterparts such as Start, Finish and
		/// Duration.
		/// </summary>
		public override object GridTaskMode
		{
			get
			{
				return realTask.GridTaskMode;
			}
			set
			{
				realTask.GridTaskMode = value;
			}
		}

		public override TaskMode Mode
		{
			get
			{
				return realTask.Mode;
			}
			set
			{
				realTask.Mode = value;
			}
		}

		public override int CalendarID
		{
			get
			{
				return realTask.CalendarID;
			}
			set
			{
				realTask.CalendarID = value;
			}
		}

		public override CustomCalendar Calendar
		{
			get
			{
				return realTask.Calendar;
			}
			set
			{
				realTask.Calendar = value;
			}
		}

		public override BarStyleCollection BarStyles
		{
			get
			{
				return realTask.BarStyles;
			}
		}

		public override FieldStyleCollection FieldStyles
		{
			get
			{
				return realTask.FieldStyles;
			}
		}

		public override DateTime? GridStart
		{
			get
			{
				return realTask.GridStart;
			}
			set
			{
				realTask.GridStart = value;
			}
		}

		public override DateTime? Start
		{
			get
			{
				return realTask.Start;
			}
			set
			{
                realTask.Start = value;
			}
		}

		public override DateTime? GridFinish
		{
			get
			{
				return realTask.GridFinish;
			}
			set
			{
				realTask.GridFinish = value;
			}
		}

		public override DateTime? Finish
		{
			get
			{
				return realTask.Finish;
			}
			set
			{
                realTask.Finish = value;
			}
		}

		public override double GridDuration
		{
			get
			{
				return realTask.GridDuration;
			}
			set
			{
				realTask.GridDuration = value;
			}
		}

		public override double Duration
		{
			get
			{
				return realTask.Duration;
			}
			set
			{
                realTask.Duration = value;
			}
		}

		public override object GridDurationUnits
		{
			get
			{
				return realTask.GridDurationUnits;
			}
			set
			{
				realTask.GridDurationUnits = value;
			}
		}

		public override DurationUnits DurationUnits
		{
			get
			{
				return realTask.DurationUnits;
			}
			set
			{
				realTask.DurationUnits = value;
			}
		}

        public override double GridPercent
        {
            get
            {
                return realTask.GridPercent;
            }
            set
            {
                realTask.GridPercent = value;
            }
        }

		public override double PercentComplete
		{
			get
			{
                return realTask.PercentComplete;
			}
			set
			{
				realTask.PercentComplete = value;
			}
		}

		public override DateTime? Deadline
		{
			get
			{
				return realTask.Deadline;
			}
			set
			{
				realTask.Deadline = value;
			}
		}

        public override object GridConstraintType
        {
            get
            {
                return realTask.GridConstraintType;
            }
            set
            {
                realTask.GridConstraintType = value;
            }
        }

		public override ConstraintType ConstraintType
		{
			get
			{
				return realTask.ConstraintType;
			}
			set
			{
				realTask.ConstraintType = value;
			}
		}

		public override DateTime? GridConstraintDate
		{
			get
			{
				return realTask.GridConstraintDate;
			}
			set
			{
				realTask.GridConstraintDate = value;
			}
		}

		public override DateTime? ConstraintDate
		{
			get
			{
				return realTask.ConstraintDate;
			}
			set
			{
				realTask.ConstraintDate = value;
			}
		}

		public override bool HideBar
		{
			get
			{
				return realTask.HideBar;
			}
			set
			{
				realTask.HideBar = value;
			}
		}

		/// <summary>
		/// Read-only here, like ResourceNames; the predecessor list itself is reached through
		/// Predecessors.
		/// </summary>
		public override string GridPredecessors
		{
			get
			{
                return realTask.GridPredecessors;
			}
		}

		public override PredecessorCollection Predecessors
		{
			get
			{
				return realTask.Predecessors;
			}
		}

		public override string ResourceNames
		{
			get
			{
				return realTask.ResourceNames;
			}
		}

		public override ResourceRefCollection ResourceRefs
		{
			get
			{
				return realTask.ResourceRefs;
			}
		}

		internal override bool Summary
		{
			get
			{
				return realTask.Summary;
			}
			set
			{
				realTask.Summary = value;
			}
		}

		public override string ErrorMessage
		{
			get
			{
				return realTask.ErrorMessage;
			}
			set
			{
				realTask.ErrorMessage = value;
			}
		}

		public override string Notes
		{
			get
			{
				return realTask.Notes;
			}
			set
			{
				realTask.Notes = value;
			}
		}

		/// <summary>
		/// The level is counted from the grid-side parent link rather than the wrapped task. It is
		/// 0 with no parent, otherwise the parent's level plus one, so a row whose parent is
		/// top-level gets 0 + 1 = 1.
		/// </summary>
		public override int OutlineLevel
		{
			get
			{
				Task parent = this.OutlineParent;
				return (parent != null) ? parent.OutlineLevel + 1 : 0;
			}
		}

		public override int OutlineParentID
		{
			get
			{
				// Prefers the current ID of the live parent and falls back to the stored
				// realParentID, which is -1 when no parent has been set.
				return (realParent != null) ? realParent.ID : realParentID;
			}
		}

		public override Task OutlineParent
		{
			get
			{
				return realParent;
			}
			set
			{
				// Null maps to -1. The update runs only when the new ID differs from realParentID,
				// so assigning null to a fresh wrapper changes nothing, and neither does assigning
				// a different task that has the same ID as the current parent.
				int newParentID = (value == null) ? -1 : value.ID;

				if (newParentID != realParentID)
				{
					// This class overrides only the getter, so this assignment goes to the
					// OutlineParentID setter inherited from BaseTask. It runs before realParent
					// and realParentID change, so during that call the getter still reports the
					// old parent.
					OutlineParentID = newParentID;
					realParent = value;
					realParentID = newParentID;
				}
			}
		}

		public override double GetDurationInDays()
		{
			return realTask.GetDurationInDays();
		}

		public override object GetFieldValue(string name, object itemValue)
		{
			return realTask.GetFieldValue(name, itemValue);
		}

		public override bool SetFieldValue(string name, object value)
		{
			return realTask.SetFieldValue(name, value);
		}

		internal override bool AncestorIsCollapsed
		{
			get
			{
				Task parent = this.OutlineParent;
				// Returns true when the parent or any ancestor above it is collapsed, found by
				// recursing through the grid-side parent links. The || stops at the first
				// collapsed ancestor, and a top-level row returns false.
				return (parent != null) ? parent.IsCollapsed || parent.AncestorIsCollapsed : false;
			}
		}

		internal override bool IsCollapsed
		{
			get
			{
				return realTask.IsCollapsed;
			}
			set
			{
				realTask.IsCollapsed = value;
			}
		}

		internal override int OutlineIndex
		{
			get
			{
				return realTask.OutlineIndex;
			}
		}

		internal override OutlineChildren OutlineChildren
		{
			get
			{
				return realTask.OutlineChildren;
			}
		}

		internal override bool Dirty
		{
			get
			{
				return realTask.Dirty;
			}
			set
			{
                realTask.Dirty = value;
			}
		}

		internal override bool IsFilterd
		{
			get
			{
				return realTask.IsFilterd;
			}
			set
			{
                realTask.IsFilterd = value;
			}
		}

		/// <summary>
		/// Set the project associated with this Layout Task
		/// </summary>
		internal override void SetProject(Project prj)
		{
			// The wrapped task receives the project first, then the base-class implementation runs
			// for the wrapper itself.
			realTask.SetProject(prj);

			base.SetProject(prj);
		}

		// Merge initialization status from realTask back to this object
		internal override void UpdateInitialized()
		{
			realTask.UpdateInitialized();
		}

		/// <summary>
		/// Apply criteria and constraints to compute appropropriate GridStart and GridFinish values
		/// </summary>
		internal override bool Reschedule(bool fPredecessorsChanged)
		{
			return realTask.Reschedule(fPredecessorsChanged);
		}

		/// <summary>
		/// Round the given datetime to a even multiple of the given durationunits
		/// </summary>
		/// <returns>Rounded DateTime</returns>
		internal override DateTime RoundToNearestUnit(DateTime dt, DurationUnits du)
		{
			return realTask.RoundToNearestUnit(dt, du);
		}

		/////////////////////////////////////////////////////////////////////////////
		//
		// Layout Task styling
		//


		internal override BarType IdentifyBarType()
		{
			// Styling queries are answered by the wrapped task, so a wrapper and its task report
			// the same bar type, style and tooltips.
			return realTask.IdentifyBarType();
		}

		internal override BarStyle GetStyle(BarType bt)
		{
			return realTask.GetStyle(bt);
		}

		internal override string GetDeadlineToolTip()
		{
			return realTask.GetDeadlineToolTip();
		}

		internal override string GetToolTip()
		{
			return realTask.GetToolTip();
		}

		internal override void RejectChild(BaseTask child)
		{
			// Child links are managed on the wrapped task, while this wrapper's own parent lives
			// in realParent; this class does not keep the two in step.
			realTask.RejectChild(child);
		}

		internal override void AdoptChild(BaseTask child)
		{
			realTask.AdoptChild(child);
		}

		/// <summary>
		/// Left empty, so unlike AdoptChild and RejectChild, removing children through the wrapper
		/// never reaches the wrapped task.
		/// </summary>
		internal override void RemoveChildren()
		{
		}

		internal override void UpdateSummaryTask()
		{
			// The wrapped task updates first, then the grid-side parent if one is set; a top-level
			// row stops after the first call.
			realTask.UpdateSummaryTask();

			Task parent = this.OutlineParent;
			if (parent != null)
				parent.UpdateSummaryTask();
		}
	}
}
