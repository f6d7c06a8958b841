using DorviRo.Finance;
using C1.Xaml;

namespace C1.Xaml.Chart.Finance
{
	/// <summary>
	/// Represents the histogram of Moving Average Convergence Divergence (MACD) financial technical indicator.
	/// </summary>
	public class MacdHistogram : MacdBase, IFinancialSeries, DorviRo.ISeries, DorviRo.IStyleProvider
	{
		#region ** IFinancialChart
		/// <summary>
		 /// Gets the <see cref="FinancialChartType"/> used to draw this series.
		 /// </summary>
		FinancialChartType? IFinancialSeries.ChartType
		{
			// Always drawn as columns, whatever chart type the series would otherwise use.
			get { return FinancialChartType.Column; }
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="MacdHistogram" /> class.
		/// </summary>
		public MacdHistogram()
			: base()
		{

		}
	}
}
