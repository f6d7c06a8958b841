using System;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// The EventArgs object containing the chart rectangle where the event occurred.
	/// </summary>
	public class baseChartRectEventArgs:EventArgs
	{
		/// <summary>
		/// The reference to the chart rectangle.
		/// </summary>
		public readonly baseChartRect rect;

		/// <summary>
		/// The constructor of the argument object.
		/// </summary>
		/// <param name="l"></param>
		public baseChartRectEventArgs(baseChartRect l)
		{
			rect=l;
		}
	}
}
