using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Reflection;
using System.Runtime.InteropServices;

using Windows.UI.Xaml;
using DorviRo;
using DorviRo.Finance;

namespace C1.Xaml.Chart.Finance
{
    /// <summary>
    /// Represents the Envelopes indicator.
    /// </summary>
    [ComVisible(true)]
    public class Envelopes : IndicatorBase, IEnvelopes
    {
        /// <summary>
        /// Identifies the <see cref="Type"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TypeProperty =
                DependencyProperty.Register("Type", typeof(MovingAverageType), typeof(Envelopes),
                new PropertyMetadata(MovingAverageType.Simple, OnTypeChanged));
        /// <summary>
        /// Gets or sets the type of the moving average.
        /// </summary>
        [C1Category("Style.Behavior")]
        public MovingAverageType Type
        {
            get { return (MovingAverageType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        /// <summary>
        /// Pushes the new type straight into the calculator; the cast assumes _calc was made by
        /// CreateCalculator, so it is always an EnvelopesCalculator here.
        /// </summary>
        private static void OnTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((d as Envelopes)._calc as EnvelopesCalculator).Type = (MovingAverageType)e.NewValue;
        }

        /// <summary>
        /// Identifies the <see cref="Size"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SizeProperty =
            DependencyProperty.Register("Size", typeof(double), typeof(Envelopes),
            new PropertyMetadata(0.025, OnSizeChanged));
        /// <summary>
        /// Gets or sets the percentage above or below the calculated value to set the upper  or lower band of the envelope,
        /// for example 0.05 is 5%.
        /// </summary>
        public double Size
        {
            get { return (double)GetValue(SizeProperty); }
            set { SetValue(SizeProperty, value); }
        }

        /// <summary>
        /// No range check is made, so zero gives bands equal to the average and a negative size
        /// swaps upper and lower.
        /// </summary>
        private static void OnSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((d as Envelopes)._calc as EnvelopesCalculator).Size = (double)e.NewValue;
        }

        /// <summary>
        /// Envelopes always draw as lines whatever chart type the owning series uses.
        /// </summary>
        FinancialChartType? IFinancialSeries.ChartType
		{
            get
            {
                return FinancialChartType.Line;
            }
        }

        /// <summary>
        /// Gets the calculated upper Y values for the Envelopes.
        /// </summary>
        public double[] UpperYVals
        {
            get
            {
                return (_calc as EnvelopesCalculator).UpperYVals;
            }
        }

        /// <summary>
        /// Gets the calculated lower Y values for the Envelopes.
        /// </summary>
        public double[] LowerYVals
        {
            get
            {
                return (_calc as EnvelopesCalculator).LowerYVals;
            }
        }
        /// <summary>
        /// Gets the length of the collection before the period adjustment.
        /// </summary>
        int IOverlayIndicator.OriginalLength
        {
            get
            {
                return (_calc as EnvelopesCalculator).OriginalLength;
            }
        }

        internal override BaseIndicatorCalculator CreateCalculator()
        {
            return new EnvelopesCalculator();
        }

        /// <summary>
        /// Gets the item of specified data point and index.
        /// </summary>
        /// <param name="index">The index of the item to get.</param>
        /// <returns>The item of specified data point and index.</returns>
        protected override object GetItem(int index)
        {
            // The source item supplies every public property, and the band values are appended to
            // it as Upper and Lower.
            var obj = GetOriginalItem(index);
            double[] upper = (this as IEnvelopes).UpperYVals, lower = (this as IEnvelopes).LowerYVals;

            int origLen = _calc.OriginalLength;

            // The shorter band array limits the index so both arrays can be read with the same
            // offset.
            var itemLen = Math.Min(upper.Length, lower.Length);

            dynamic item = new ExpandoObject();
            if (obj != null)
            {
                IDictionary<String, Object> dic = item;

                foreach (var p in obj.GetType().GetTypeInfo().GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    var value = DataUtils.GetValue(obj, p.Name);
                    dic.Add(p.Name, value);
                }

                // Maps a source index onto the band arrays, which are shorter by the period
                // adjustment. Example: origLen 100 and itemLen 81 give ind = index - 19, so source
                // index 19 reads band element 0; indexes below that would be negative.
                var ind = index + itemLen - origLen;
                item.Upper = upper[ind];
                item.Lower = lower[ind];
            }
            // When the source item is null, an empty expando is returned with no Upper or Lower
            // members.
            return item;
        }
    }
}
