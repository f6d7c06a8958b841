using System;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Provides data for notifications about a long operation in progress.
	/// </summary>
	public class LongOpInProgressArgs:EventArgs
	{
		/// <summary>
		/// Specifies whether user is able to cancel background work.
		/// </summary>
		public bool CancelIfPossible;
	}
}
