using System.ComponentModel;
using System.Runtime.InteropServices;

using Windows.UI.Xaml;

using DorviRo;
using DorviRo.Finance;

using System.Dynamic;
namespace C1.Xaml.Chart.Finance
{
    /// <summary>
    /// Represents the Zigzag indicator.
    /// </summary>
    [ComVisible(true)]
    public class ZigZag : IndicatorBase, IZigZag
    {
        /// <summary>
        /// Identifies the <see cref="Distance"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DistanceProperty =
            DependencyProperty.Register("Distance", typeof(int), typeof(ZigZag),
                new PropertyMetadata(5, DistancePropertyChanged));

        /// <summary>
        /// Gets or sets the number of points in the data series on either side of the highs and lows
        /// to use in determining whether a high or low value represents a true high or low.
        /// </summary>
        [DefaultValue(5)]
        public int Distance
        {
            get { return (int)GetValue(DistanceProperty); }
            set
            {
                // Any value is stored here; only positive ones reach the calculator.
                SetValue(DistanceProperty, value);
            }
        }

        private static void DistancePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var v = (int)e.NewValue;
            // Zero or negative distances are ignored, and the calculator keeps its previous
            // distance.
            if (v > 0)
            {
                ((d as IndicatorBase)._calc as ZigZagCalculator).Distance = v;
            }
        }

        /// <summary>
        /// Gets the x values to display on the chart.
        /// </summary>
        public double[] XValues
        {
            get
            {
                return (_calc as ZigZagCalculator)?.XValues;
            }
        }
        /// <summary>
        /// Gets the length of the collection before the period adjustment.
        /// </summary>
        int IOverlayIndicator.OriginalLength
        {
            get
            {
                // Zigzag reports the calculator's full length as the original length, since no
                // period adjustment is applied.
                return _calc.Length;
            }
        }

        /// <summary>
        /// Gets the ZigZag values.
        /// </summary>
        double[] IZigZag.HighLow
        {
            get
            {
                return (_calc as ZigZagCalculator)?.ZigZag;
            }
        }

        internal override BaseIndicatorCalculator CreateCalculator()
        {
            return new ZigZagCalculator();
        }

        FinancialChartType? IFinancialSeries.ChartType
		{
            get
            {
                return FinancialChartType.Line;
            }
        }
    }
}
