using System;

namespace C1.Win.RenvaLin
{
	using System.Collections.Generic;

	/// <summary>
	/// Defines the task properties that are used in the editor dialog to edit the task. 
	/// </summary>
	internal class TaskProperties
	{
		/// <summary>
		/// Gets the collection of predecessors.
		/// </summary>
		public List<Predecessor> GetPredecessors()
		{
			// Returns the stored list itself, so changes made by the caller edit this object's
			// predecessors directly.
			return this.predecessors;
		}

		/// <summary>
		/// Sets the collection of predecessors.
		/// </summary>
		public void SetPredecessors(List<Predecessor> value)
		{
			// Null is accepted, and callers of GetPredecessors then receive null instead of an
			// empty list.
			this.predecessors = value;
		}
		List<Predecessor> predecessors = new List<Predecessor>();

		/// <summary>
		/// Gets the collection of resources.
		/// </summary>
		public List<ResourceRef> GetResourceRefs()
		{
			// Returns the stored list itself; edits by the caller are visible here.
			return this.resources;
		}

		/// <summary>
		/// Sets the collection of resources.
		/// </summary>
		public void SetResourceRefs(List<ResourceRef> value)
		{
			// Null is accepted and replaces the initial empty list.
			this.resources = value;
		}
		List<ResourceRef> resources = new List<ResourceRef>();

		/// <summary>
		/// Gets the name.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets the notes.
		/// </summary>
		public string GetNotes()
		{
			return this.notes;
		}

		/// <summary>
		/// Sets the notes.
		/// </summary>
		public void SetNotes(string value)
		{
			this.notes = value;
		}
		string notes;

		/// <summary>
		/// Gets a value that indicates whether the task is active or not.
		/// </summary>
		public bool GetIsActive()
		{
			return this.isActive;
		}

		/// <summary>
		/// Sets a value that indicates whether the task is active or not.
		/// </summary>
		public void SetIsActive(bool value)
		{
			this.isActive = value;
		}
		bool isActive;

		/// <summary>
		/// Gets a value that indicates when the task is started.
		/// </summary>
		public DateTime? GetStartDate()
		{
			return this.startDate;
		}

		/// <summary>
		/// Sets a value that indicates when the task is started.
		/// </summary>
		public void SetStartDate(DateTime? value)
		{
			// Null stands for no start date; the other nullable dates work the same way.
			this.startDate = value;
		}
		DateTime? startDate;

		/// <summary>
		/// Gets the percentage of the task that is completed.
		/// </summary>
		public int GetPercentComplete()
		{
			return this.percentComplete;
		}

		/// <summary>
		/// Sets the percentage of the task that is completed.
		/// </summary>
		public void SetPercentComplete(int value)
		{
			// Stored as given; nothing here limits the value to 0 through 100.
			this.percentComplete = value;
		}
		int percentComplete;

		/// <summary>
		/// Gets a value that indicates the task mode.
		/// </summary>
		public TaskMode GetMode()
		{
			return this.mode;
		}

		/// <summary>
		/// Sets a value that indicates the task mode.
		/// </summary>
		public void SetMode(TaskMode value)
		{
			this.mode = value;
		}
		TaskMode mode;

		/// <summary>
		/// Gets a value that indicates the planned duration of the task.
		/// </summary>
		public double GetDuration()
		{
			return this.duration;
		}

		/// <summary>
		/// Sets a value that indicates the planned duration of the task.
		/// </summary>
		public void SetDuration(double value)
		{
			// Holds the amount only; it is read together with the separately stored DurationUnits.
			this.duration = value;
		}
		double duration;

		/// <summary>
		/// Gets a value that indicates the planned duration units of the task.
		/// </summary>
		public DurationUnits GetDurationUnit()
		{
			return this.durationUnit;
		}

		/// <summary>
		/// Sets a value that indicates the planned duration units of the task.
		/// </summary>
		public void SetDurationUnit(DurationUnits value)
		{
			this.durationUnit = value;
		}
		DurationUnits durationUnit;

		/// <summary>
		/// Gets a value that indicates when the task is actually started.
		/// </summary>
		public DateTime? GetActualStart()
		{
			return this.actualStart;
		}

		/// <summary>
		/// Sets a value that indicates when the task is actually started.
		/// </summary>
		public void SetActualStart(DateTime? value)
		{
			this.actualStart = value;
		}
		DateTime? actualStart;

		/// <summary>
		/// Gets a value that indicates when the task is finished.
		/// </summary>
		public DateTime? GetActualFinish()
		{
			return this.actualFinish;
		}

		/// <summary>
		/// Sets a value that indicates when the task is finished.
		/// </summary>
		public void SetActualFinish(DateTime? value)
		{
			this.actualFinish = value;
		}
		DateTime? actualFinish;

		/// <summary>
		/// Gets a value that indicates the constraint type of the task.
		/// </summary>
		public ConstraintType GetConstraintKind()
		{
			return this.constraintKind;
		}

		/// <summary>
		/// Sets a value that indicates the constraint type of the task.
		/// </summary>
		public void SetConstraintKind(ConstraintType value)
		{
			// Stored separately from the constraint date; nothing here keeps the two consistent.
			this.constraintKind = value;
		}
		ConstraintType constraintKind;

		/// <summary>
		/// Gets a value that indicates the date on which a task is to be performed.
		/// </summary>
		public DateTime? GetConstraintDate()
		{
			return this.constraintDate;
		}

		/// <summary>
		/// Sets a value that indicates the date on which a task is to be performed.
		/// </summary>
		public void SetConstraintDate(DateTime? value)
		{
			this.constraintDate = value;
		}
		DateTime? constraintDate;

		/// <summary>
		/// Gets a value that indicates the effort of the task.
		/// </summary>
		public double GetEffort()
		{
			return this.effort;
		}

		/// <summary>
		/// Sets a value that indicates the effort of the task.
		/// </summary>
		public void SetEffort(double value)
		{
			this.effort = value;
		}
		double effort;

		/// <summary>
		/// Gets a value that indicates whether the task is a milestone or not.
		/// </summary>
		public bool GetIsMilestone()
		{
			return this.isMilestone;
		}

		/// <summary>
		/// Sets a value that indicates whether the task is a milestone or not.
		/// </summary>
		public void SetIsMilestone(bool value)
		{
			// Independent of duration; nothing here ties a milestone to a zero duration.
			this.isMilestone = value;
		}
		bool isMilestone;

		/// <summary>
		/// Gets a value that indicates whether the task is completed or not.
		/// </summary>
		public bool GetIsCompleted()
		{
			return this.isCompleted;
		}

		/// <summary>
		/// Sets a value that indicates whether the task is completed or not.
		/// </summary>
		public void SetIsCompleted(bool value)
		{
			// Kept apart from PercentComplete; nothing here keeps the two in agreement.
			this.isCompleted = value;
		}
		bool isCompleted;
	}
}
