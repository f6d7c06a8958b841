using System;

namespace C1.Win.C1List
{
	/// <summary>
	/// Provides data for the BeforeSplit, AfterSplit, BeforeCollapse and AfterCollapse events.
	/// </summary>
	public class SplitEventArgs : EventArgs
	{
		private int _splitIndex;

		/// <summary>
		/// The index is fixed at construction; handlers of the split and collapse events cannot
		/// redirect it.
		/// </summary>
		internal SplitEventArgs(int split) 
		{
			_splitIndex = split;
		}

		/// <summary>
		/// Gets the split index that is raising the <see cref="C1List.BeforeSplit"/>, <see cref="C1List.AfterSplit"/>,
		/// <see cref="C1List.BeforeCollapse"/> or <see cref="C1List.AfterCollapse"/>  event.
		/// </summary>
		public int SplitIndex
        {
            get { return _splitIndex; }
        }
	}
}
