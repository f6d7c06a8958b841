using System;
using System.Collections.Generic;

namespace C1.Win.RenvaLin
{
	/// <exclude/>
	internal class AliasTask : Task
	{
		private Task _sourceTask;
		public Task SourceTask
		{
			get { return _sourceTask; }
			set
			{
				_sourceTask = value;
				_sourceTask.CopyTo(this);

				// After CopyTo, duration, dates, deadline and predecessors are reset, so the alias
				// keeps none of these from its source.
				this.Duration = double.NaN;
				this.Start = null;
				this.Finish = null;
				this.Deadline = null;
				this.Predecessors.Clear();
			}
		}

		public AliasTask(Task task)
		{
			// Assigning through the property applies the same copy-and-reset as later
			// reassignments.
			this.SourceTask = task;
		}
	}
}
