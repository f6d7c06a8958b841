using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>
	/// Provides methods that help you to declaratively create a <see cref="FinancialSeries{T}" />.
	/// </summary>
	public class FinancialSeriesBuilder<T>
		: ChartSeriesBaseBuilder<T, FinancialSeries<T>, FinancialSeriesBuilder<T>>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FinancialSeriesBuilder{T}" /> class.
		/// </summary>
		/// <param name="obj">
		/// <see cref="FinancialSeries{T}"/> object to configure.
		/// </param>
		public FinancialSeriesBuilder(FinancialSeries<T> obj) : base(obj)
		{
		}

		/// <summary>
		/// Specifies chart type.
		/// </summary>
		public FinancialSeriesBuilder<T> ChartType(ChartType value)
		{
			// Sets the type on this series only, which can differ from the chart-wide type set on
			// FinancialChartBuilder.
			this.Object.ChartType = value;
			return this;
		}
	}
}
