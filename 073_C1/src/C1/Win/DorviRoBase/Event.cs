using System;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Event data carrying a chart rectangle.
	/// </summary>
	public class baseChartRectEventArgs : EventArgs
	{
		/// <summary>
		/// The rectangle where this event takes place.
		/// </summary>
		public readonly baseChartRect rect;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="l">The rectangle where this event takes place.</param>
		public baseChartRectEventArgs(baseChartRect l)
		{
			this.rect = l;
		}
	}

	/// <summary>
	/// Args for a long operation in progress.
	/// </summary>
	public class LongOpInProgressArgs : EventArgs
	{
		/// <summary>
		/// Set to true to request cancelling the operation if possible.
		/// </summary>
		public bool CancelIfPossible = false;
	}
}
