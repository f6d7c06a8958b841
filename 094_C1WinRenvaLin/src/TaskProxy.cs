/*
 * Forwards nearly all task members, including data, layout, styles, grid values and behaviour, to
 * an inner Task, so reading or editing the proxy reads or edits that task. The one state kept
 * locally is the outline position. The proxy holds its own parent task and parent ID, and derives
 * its outline level, hidden-in-outline state and parent update from them rather than from the
 * inner task. The inner task can be swapped through InnerTask, after which the forwarded members
 * use the new task. Dispose and Initialize are empty, so neither touches the inner task.
 */
using System;
#pragma warning disable 1591

namespace C1.Win.RenvaLin
{
	#region BaseTask subclasses
	internal class TaskProxy : BaseTask
	{
		/// <summary>
		/// Target of every forwarded member, set by the constructor or InnerTask; it is not
		/// null-checked, so a null task makes forwarded calls throw NullReferenceException.
		/// </summary>
		private Task _proxyTask;
		/// <summary>
		/// Outline parent object, known only to this proxy; null means the proxy is at the root or
		/// that only a parent ID has been given.
		/// </summary>
		private Task _outlineParent;
		/// <summary>
		/// Parent ID, with -1 meaning root; it can be held without a parent object, in which case
		/// the getter below returns it unchanged.
		/// </summary>
		private int _outlineParentID = -1;

		public TaskProxy(Task proxyTask)
		{
			_proxyTask = proxyTask;
		}

		/// <summary>
		/// Clones the inner task rather than the proxy, so the proxy's local outline parent and
		/// parent ID are not part of the copy.
		/// </summary>
		public override object Clone()
		{
			return _proxyTask.Clone();
		}

		/// <summary>
		/// Empty: disposing the proxy leaves the inner task as it is.
		/// </summary>
		public override void Dispose()
		{
		}

		#region IDataErrorInfo - private.

		/// <summary>
		/// Validation text comes straight from the inner task, so the proxy reports the same
		/// errors.
		/// </summary>
		internal override string Error
		{
			get { return _proxyTask.Error; }
		}

		public override string this[string columnName]
		{
			get { return _proxyTask[columnName]; }
		}
		#endregion

		#region Layout
		internal override double LeftPosition
		{
			get { return _proxyTask.LeftPosition; }
		}

		internal override double RightPosition
		{
			get { return _proxyTask.RightPosition; }
		}

		internal override double Width
		{
			get { return _proxyTask.Width; }
		}
		#endregion

		#region Properties on the proxy

		public override Parts Parts
		{
			get { return _proxyTask.Parts; }
			internal set { _proxyTask.Parts = value; }
		}

		public override bool Inactive
		{
			get { return _proxyTask.Inactive; }
			set { _proxyTask.Inactive = value; }
		}

		public override bool ReflectOnSummary
		{
			get { return _proxyTask.ReflectOnSummary; }
			set { _proxyTask.ReflectOnSummary = value; }
		}

		public override bool ReflectOnGroup
		{
			get { return _proxyTask.ReflectOnGroup; }
			set { _proxyTask.ReflectOnGroup = value; }
		}
		#endregion

		#region Additional properties

		/// <summary>
		/// Replacing the task redirects all forwarded members at once but keeps the local outline
		/// parent and parent ID.
		/// </summary>
		public Task InnerTask
		{
			get { return _proxyTask; }
			set { _proxyTask = value; }
		}
		#endregion

		#region Properties from Task

		public override int ID
		{
			get { return _proxyTask.ID; }
			set { _proxyTask.ID = value; }
		}

		public override bool Initialized
		{
			get { return _proxyTask.Initialized; }
			set { _proxyTask.Initialized = value; }
		}

		public override string Name
		{
			get { return _proxyTask.Name; }
			set { _proxyTask.Name = value; }
		}

		public override object GridTaskMode
		{
			get { return _proxyTask.GridTaskMode; }
			set { _proxyTask.GridTaskMode = value; }
		}

		public override TaskMode Mode
		{
			get { return _proxyTask.Mode; }
			set { _proxyTask.Mode = value; }
		}

		public override int CalendarID
		{
			get { return _proxyTask.CalendarID; }
			set { _proxyTask.CalendarID = value; }
		}

		public override CustomCalendar Calendar
		{
			get { return _proxyTask.Calendar; }
			set { _proxyTask.Calendar = value; }
		}

		public override BarStyleCollection BarStyles
		{
			get { return _proxyTask.BarStyles; }
		}

		public override FieldStyleCollection FieldStyles
		{
			get { return _proxyTask.FieldStyles; }
		}

		public override DateTime? GridStart
		{
			get { return _proxyTask.GridStart; }
			set { _proxyTask.GridStart = value; }
		}

		public override DateTime? Start
		{
			get { return _proxyTask.Start; }
			set { _proxyTask.Start = value; }
		}

		public override DateTime? GridFinish
		{
			get { return _proxyTask.GridFinish; }
			set { _proxyTask.GridFinish = value; }
		}

		public override DateTime? Finish
		{
			get { return _proxyTask.Finish; }
			set { _proxyTask.Finish = value; }
		}

		public override double GridDuration
		{
			get { return _proxyTask.GridDuration; }
			set { _proxyTask.GridDuration = value; }
		}

		public override double Duration
		{
			get { return _proxyTask.Duration; }
			set { _proxyTask.Duration = value; }
		}

		public override object GridDurationUnits
		{
			get { return _proxyTask.GridDurationUnits; }
			set { _proxyTask.GridDurationUnits = value; }
		}

		public override DurationUnits DurationUnits
		{
			get { return _proxyTask.DurationUnits; }
			set { _proxyTask.DurationUnits = value; }
		}

		public override double GridPercent
		{
			get { return _proxyTask.GridPercent; }
			set { _proxyTask.GridPercent = value; }
		}

		public override double PercentComplete
		{
			get { return _proxyTask.PercentComplete; }
			set { _proxyTask.PercentComplete = value; }
		}

		public override DateTime? Deadline
		{
			get { return _proxyTask.Deadline; }
			set { _proxyTask.Deadline = value; }
		}

		public override object GridConstraintType
		{
			get { return _proxyTask.GridConstraintType; }
			set { _proxyTask.GridConstraintType = value; }
		}

		public override ConstraintType ConstraintType
		{
			get { return _proxyTask.ConstraintType; }
			set { _proxyTask.ConstraintType = value; }
		}

		public override DateTime? GridConstraintDate
		{
			get { return _proxyTask.GridConstraintDate; }
			set { _proxyTask.GridConstraintDate = value; }
		}

		public override DateTime? ConstraintDate
		{
			get { return _proxyTask.ConstraintDate; }
			set { _proxyTask.ConstraintDate = value; }
		}

		public override bool HideBar
		{
			get { return _proxyTask.HideBar; }
			set { _proxyTask.HideBar = value; }
		}

		public override string GridPredecessors
		{
			get { return _proxyTask.GridPredecessors; }
		}

		public override PredecessorCollection Predecessors
		{
			get { return _proxyTask.Predecessors; }
		}

		public override string ResourceNames
		{
			get { return _proxyTask.ResourceNames; }
		}

		public override ResourceRefCollection ResourceRefs
		{
			get { return _proxyTask.ResourceRefs; }
		}

		public override string ErrorMessage
		{
			get { return _proxyTask.ErrorMessage; }
			set { _proxyTask.ErrorMessage = value; }
		}

		public override string Notes
		{
			get { return _proxyTask.Notes; }
			set { _proxyTask.Notes = value; }
		}

		/// <summary>
		/// Counts parent objects recursively: a root proxy gives 0 and a child of a root task gives
		/// 1. With only an ID stored and no parent object, it also gives 0.
		/// </summary>
		public override int OutlineLevel
		{
			get 
			{
				Task parent = OutlineParent;
				if (parent != null)
					return parent.OutlineLevel + 1;
				else
					return 0;
			}
		}

		public override int OutlineParentID
		{
			// Prefers the parent object's current ID, so a later change of that task's ID shows
			// here; the stored ID is used only when no object is set.
			get
			{
				// If OutlineParent is set:
				if (_outlineParent != null)
					// Return the ID for the OutlineParent.
					return _outlineParent.ID;

				// Return the ID that the user had specified before, or -1 (root).
				return _outlineParentID;
			}
			// Acts only when the ID differs. It drops the parent object, which may not match the
			// new ID, and marks OutlineParent dirty. Example: with ID 5 stored, setting 5 does
			// nothing, while setting 7 clears the object, stores 7 and marks the change.
			set
			{
				// If the parent ID changes:
				if (_outlineParentID != value)
				{
					// -- Reset the parent.
					_outlineParent = null;
					// -- Store the new ID.
					_outlineParentID = value;

					this.SetDirty("OutlineParent");
				}
			}
		}

		public override Task OutlineParent
		{
			get
			{
				return _outlineParent;
			}
			// Compares the new parent's ID with the stored ID, so a different task with the same
			// ID leaves the old object in place. The ID setter runs first because it clears
			// _outlineParent; storing the object afterwards keeps it. A null value maps to -1, the
			// root.
			set
			{
				int id = (value == null) ? -1 : value.ID;

				// If this change actually does change the parent ID:
				if (id != _outlineParentID)
				{
					// -- Use the property above to store the new ID.
					OutlineParentID = id;

					// -- Store the parent.
					_outlineParent = value;
				}
			}
		}

		internal override void Refresh()
		{
			_proxyTask.Refresh();
		}

		internal override int GetIndexAt(DateTime baseline)
		{
			return _proxyTask.GetIndexAt(baseline);
		}

		public override bool SplitTask(DateTime start, double duration)
		{
			return _proxyTask.SplitTask(start, duration);
		}

		public override double GetDurationInDays()
		{
			return _proxyTask.GetDurationInDays();
		}

		public override object GetFieldValue(string fieldName, object defaultValue)
		{
			return _proxyTask.GetFieldValue(fieldName, defaultValue);
		}

		public override bool SetFieldValue(string fieldName, object value)
		{
			return _proxyTask.SetFieldValue(fieldName, value);
		}

		public sealed override bool Summary
		{
			get
			{
				return _proxyTask.Summary;
			}
			internal set
			{
				_proxyTask.Summary = value;
			}
		}

		/// <summary>
		/// Walks up through the local parents: hidden if any ancestor is collapsed. Example: A
		/// collapsed, B under A, proxy under B gives hidden, because B itself is hidden by A. A
		/// proxy with no parent object is never hidden.
		/// </summary>
		internal override bool IsHiddenInOutline
		{
			get
			{
				Task parent = OutlineParent;

				return parent != null && (parent.IsCollapsed || parent.IsHiddenInOutline);
			}
		}

		public sealed override bool IsCollapsed
		{
			get
			{
				return _proxyTask.IsCollapsed;
			}
			set
			{
				_proxyTask.IsCollapsed = value;
			}
		}

		internal override int RowIndex
		{
			get
			{
				return _proxyTask.RowIndex;
			}
		}

		internal override TaskPosition Layout
		{
			get
			{
				return _proxyTask.Layout;
			}
		}

		internal override bool IsSelected
		{
			get
			{
				return _proxyTask.IsSelected;
			}
			set
			{
				_proxyTask.IsSelected = value;
			}
		}

		internal override bool IsVisible
		{
			get
			{
				return _proxyTask.IsVisible;
			}
			set
			{
				_proxyTask.IsVisible = value;
			}
		}

		#endregion

		/// <summary>
		/// The inner task is attached first, then the proxy itself through the base class.
		/// </summary>
		internal override void AttachToProject(Project project)
		{
			_proxyTask.AttachToProject(project);

			base.AttachToProject(project);
		}

		internal override void Reset()
		{
			_proxyTask.Reset();
		}

		internal override bool ShouldDisplay(bool final)
		{
			return _proxyTask.ShouldDisplay(final);
		}

		internal override DateTime AddDuration(DateTime baseline, DurationUnits units)
		{
			return _proxyTask.AddDuration(baseline, units);
		}

		internal override BarType GetBarType()
		{
			return _proxyTask.GetBarType();
		}

		internal override BarStyle GetBarStyle(BarType type)
		{
			return _proxyTask.GetBarStyle(type);
		}

		internal override string GetBarText()
		{
			return _proxyTask.GetBarText();
		}

		internal override string GetTooltip()
		{
			return _proxyTask.GetTooltip();
		}

		internal override void LinkChild(BaseTask parent)
		{
			_proxyTask.LinkChild(parent);
		}

		internal override void UnlinkChild(BaseTask parent)
		{
			_proxyTask.UnlinkChild(parent);
		}

		/// <summary>
		/// Empty: the proxy does no setup of its own and does not start the inner task's
		/// initialization.
		/// </summary>
		internal override void Initialize()
		{
		}

		/// <summary>
		/// The inner task updates its own outline first. The proxy's parent is held in a private
		/// field here, so the inner task's update cannot reach it, and the parent is updated as
		/// well; a root proxy skips this step.
		/// </summary>
		internal override void UpdateOutline()
		{
			_proxyTask.UpdateOutline();

			// Update OutlineParent:
			Task parent = OutlineParent;
			if (parent != null)
				parent.UpdateOutline();
		}
	}
	#endregion
}
