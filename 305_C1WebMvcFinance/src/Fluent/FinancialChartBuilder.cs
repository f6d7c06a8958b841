using System;
using System.ComponentModel;
using C1.Web.Mvc.Fluent;

#if ASPNETCORE
using Microsoft.AspNetCore.Html;
#else
using System.Web;
#endif
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>
	/// Provides methods that help you to declaratively create a <see cref="Finance.FinancialChart{T}" />.
	/// </summary>
	/// <typeparam name="T">Type of items in the <see cref="FlexChartCore{T}.ItemsSource"/>.</typeparam>
	public class FinancialChartBuilder<T>
		: FlexChartCoreBuilder<T, FinancialChart<T>, FinancialChartBuilder<T>>
	{
		/// <summary>
		/// Called to configure Finance style options.
		/// </summary>
		/// <param name="build">A function holding configuration code.</param>
		public FinancialChartBuilder<T> Options(Action<FinancialExtraOptionsBuilder> build)
		{
			build(new FinancialExtraOptionsBuilder(this.Object.Options));
			return this;
		}

		/// <summary>
		/// Configures the series used in this <see cref="FinancialChart{T}"/> instance.
		/// </summary>
		/// <param name="build">A function holding configuration code.</param>
		/// <example>
		/// This sample create a <see cref="FinancialChart{T}"/> and configures 
		/// the <see cref="Finance.FinancialChart{T}.Series"/> property through
		/// <see cref="Series"/>.
		/// <code lang="CS" source="..\FinanceBuilder\Finance_Series.source.cs" region="Series" />
		/// <code lang="Razor" source="..\FinanceBuilder\Finance_Series.source.aspx" region="Series" />
		/// <code lang="Razor" source="..\FinanceBuilder\Finance_Series.source.cshtml" region="Series" />
		/// <code lang="VB" source="..\FinanceBuilder\Finance_Series.source.vb" region="Series" />
		/// </example>
		public FinancialChartBuilder<T> Series(Action<FinanceSeriesListFactory<T, FinancialChart<T>, FinancialSeries<T>, FinancialSeriesBuilder<T>, ChartType>> build)
		{
			build(new FinanceSeriesListFactory<T, FinancialChart<T>, FinancialSeries<T>, FinancialSeriesBuilder<T>, ChartType>(Object.Series, Object));
			return this;
		}

		/// <summary>
		/// Add a customized <see cref="C1.Web.Mvc.Extender" />.
		/// </summary>
		/// <param name="extender">The extender.
		/// </param>
		/// <returns>Current builder.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("This is no longer used, just remove it.  Please use specific extender instead.")]
		public FinancialChartBuilder<T> AddExtender(Extender extender)
		{
			this.Object.Extenders.Add(extender);
			return this;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FinancialChartBuilder{T}" /> class.
		/// </summary>
		/// <param name="component"><see cref="FinancialChart{T}"/> object to configure.</param>
		public FinancialChartBuilder(FinancialChart<T> component)
			: base(component)
		{
		}


		/// <summary>
		/// Specifies chart type.
		/// </summary>
		public FinancialChartBuilder<T> ChartType(ChartType value)
		{
			this.Object.ChartType = value; return this;
		}
	}
}
