using System.ComponentModel;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Provides data for TaskItemCreating event.
	/// </summary>
	public class CancelTaskArgs : CancelEventArgs
	{
		/// <summary>
		/// The setter is internal, so handlers can read the task but only the library can replace
		/// it.
		/// </summary>
		private BaseTask _task;

		/// <summary>
		/// Initializes a new instance of the <see cref="CancelTaskArgs"/> class with the specified <see cref="Task"/>.
		/// </summary>
		/// <param name="task">The corresponding Task object.</param>
		public CancelTaskArgs(BaseTask task)
			: base()
		{
			this.Task = task;
		}
		/// <summary>
		/// Represents corresponding Task item.
		/// </summary>
		public BaseTask Task
		{
			get { return _task; }
			internal set { _task = value; }
		}
	}
}
