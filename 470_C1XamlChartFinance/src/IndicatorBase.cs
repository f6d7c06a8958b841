using DorviRo;
using DorviRo.Finance;
using System.Collections.Generic;
using Windows.UI.Xaml;

namespace C1.Xaml.Chart.Finance
{
    /// <summary>
    /// Represents a base class for technical indicators.
    /// </summary>
    public class IndicatorBase : FinancialSeries, ISeries, IFinancialSeries
    {
        /// <summary>
        /// Identifies the <see cref="Period"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PeriodProperty =
            DependencyProperty.Register("Period", typeof(int), typeof(IndicatorBase), new PropertyMetadata(14, OnPeriodChanged));

        internal BaseIndicatorCalculator _calc;


        internal IndicatorBase()
        {
            // Called from the base constructor, so overrides run before any derived constructor
            // body. They must not depend on fields that body would set.
            _calc = CreateCalculator();
            // Any calculator property change, such as Period, invalidates the series so it
            // redraws.
            _calc.PropertyChanged += (s, e) =>
            {
                Invalidate();
            };
        }

        internal virtual BaseIndicatorCalculator CreateCalculator()
        {
            return null;
        }

        /// <summary>
        /// Gets the source item that corresponds to the specified calculated index.
        /// </summary>
        protected override object GetItem(int index)
        {
            // Calculated values cover only the tail of the source. The offset maps a calculated
            // index to its source item. With 100 source items and 87 results, index 0 maps to
            // source item 13.
            int keyLength = _calc.OriginalLength;
            int len = _calc.Length;
            int alt = keyLength - len + index;
            return base.GetItem(alt);
        }

        protected object GetOriginalItem(int index)
        {
            return base.GetItem(index);
        }

        /// <summary>
        /// Pushes the new period into the calculator. The calculator's PropertyChanged then
        /// triggers the redraw.
        /// </summary>
        private static void OnPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((IndicatorBase)d)._calc.Period = ((IndicatorBase)d).Period;
        }

        /// <summary>
        /// Gets the list of values for the specified dimension.
        /// </summary>
        /// <param name="dim">Dimension index.</param>
        /// <returns>List of values.</returns>
        public override double[] GetValues(int dim)
        {
            // Source dimensions are passed in the order 1, 0, 2, 3, not in index order. Reordering
            // them changes what the calculator receives.
            return _calc.GetValues(dim, base.GetValues(1), base.GetValues(0), base.GetValues(2), base.GetValues(3));
        }

        /// <summary>
        /// Raises the ItemsSourceChanged event.
        /// </summary>
        protected override void OnItemsSourceChanged()
        {
            // The cache is cleared before the base raises the event, so handlers that read values
            // never see results from the old source.
            _calc.ClearCache();
            base.OnItemsSourceChanged();
        }

        /// <summary>
        /// Gets or sets the period used in the calculation.
        /// </summary>
        public int Period
        {
            get { return (int)GetValue(PeriodProperty); }
            set { SetValue(PeriodProperty, value); }
        }

        /// <summary>
        /// Gets or sets the chart type to use for this indicator.
        /// </summary>
        /// <remarks>
        /// Indicator always uses Line type chart.
        /// </remarks>
		public override FinancialChartType ChartType
        {
            get
            {
                // Always Line. The setter discards any value, so setting ChartType on an indicator
                // has no effect.
                return FinancialChartType.Line;
            }
            set
            {
            }
        }

        ChartType? ISeries.ChartType
        {
            get
            {
                // The underlying chart type is fixed to Scatter, and assignments are ignored.
                return DorviRo.ChartType.Scatter;
            }
            set
            {
            }
        }

        FinancialChartType? IFinancialSeries.ChartType
        {
            get 
            {
                // Never null, unlike the base, so a chart-level ChartType never overrides an
                // indicator.
                return FinancialChartType.Line;
            }
        }
    }
}
