using DorviRo.Finance;
using Windows.UI.Xaml;

namespace C1.Xaml.Chart.Finance
{
    /// <summary>
    /// Represents the series for financial charting.
    /// </summary>
    public class FinancialSeries : Series, IFinancialSeries
    {
		/// <summary>
		/// Identifies the <see cref="ChartType"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ChartTypeProperty =
			DependencyProperty.Register("ChartType", typeof(FinancialChartType), typeof(FinancialSeries), new PropertyMetadata(null, Series.OnPropertyChanged));

		/// <summary>
		/// Gets or sets the chart type of the component for a financial chart.
		/// </summary>
		/// <remarks>
		/// Property is not used in case ItemsSource is set.
		/// </remarks>
		public virtual FinancialChartType ChartType
        {
            // The property is registered with a null default, so the enum's default is returned
            // when no value has been stored.
            get
            {
                var value = GetValue(ChartTypeProperty);
                return value == null ? default(FinancialChartType) : (FinancialChartType)value;
            }
            set { SetValue(ChartTypeProperty, value); }
        }

        FinancialChartType? IFinancialSeries.ChartType
        {
            get 
            {
                // ReadLocalValue sees only values set directly or by binding. A value applied
                // through a style setter still reports null here.
                if (ReadLocalValue(ChartTypeProperty) == DependencyProperty.UnsetValue)
                    return null;
                else
                    return ChartType;
            }
        }
	}
}
