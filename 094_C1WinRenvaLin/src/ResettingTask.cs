/*
 * Stands in for another task: setting the wrapped task, which must not be null, passes this object
 * to that task's SetPlaceholder, then blanks this task's duration, dates and predecessors.
 */
#pragma warning disable 1591

namespace C1.Win.RenvaLin
{
	#region Task subclasses
	internal class ResettingTask : Task
	{
		private Task _proxyTask;

		public Task WrappedTask
		{
			get { return _proxyTask; }
			set
			{
				_proxyTask = value;
				_proxyTask.SetPlaceholder(this);

				Duration = double.NaN;
				Start = null;
				Finish = null;
				Deadline = null;

				Predecessors.Clear();
			}
		}

		public ResettingTask(Task proxyTask)
		{
			WrappedTask = proxyTask;
		}
	}
	#endregion
}
