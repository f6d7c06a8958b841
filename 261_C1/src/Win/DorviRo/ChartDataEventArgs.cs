using System;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// ChartDataEventArgs passed from ChartData.
	/// </summary>
	public class ChartDataEventArgs:System.EventArgs
	{
		/// <summary>
		/// ChartDataEventArgs constructor.
		/// </summary>
        public ChartDataEventArgs()
        {
		}
	}
}
