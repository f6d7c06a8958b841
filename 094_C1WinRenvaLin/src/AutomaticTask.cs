/*
 * A task subclass that starts in automatic scheduling mode and carries one arbitrary user-supplied
 * object.
 */
#pragma warning disable 1591

namespace C1.Win.RenvaLin
{
	#region Task subclasses
	internal class AutomaticTask : Task
	{
		private object _userData;

		public object UserData
		{
			get { return _userData; }
			set { _userData = value; }
		}

		public AutomaticTask()
		{
			Mode = TaskMode.Automatic;
		}
	}
	#endregion
}
