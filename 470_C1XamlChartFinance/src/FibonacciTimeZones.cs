using DorviRo;
using DorviRo.Finance;
using System;
using Windows.UI.Xaml;

namespace C1.Xaml.Chart.Finance
{
    /// <summary>
    /// Represents a Fibonacci Time Zones series.
    /// </summary>
    public class FibonacciTimeZones : Series, IFibonacciExtension
    {
        /// <summary>
        /// Identifies the <see cref="StartX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartXProperty
            = DependencyProperty.Register("StartX", typeof(Object), typeof(FibonacciTimeZones), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="EndX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EndXProperty
            = DependencyProperty.Register("EndX", typeof(Object), typeof(FibonacciTimeZones), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Levels"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LevelsProperty =
            DependencyProperty.Register("Levels", typeof(double[]), typeof(FibonacciTimeZones), new PropertyMetadata(new double[] { 0, 1, 2, 3, 5, 8, 13, 21, 34 }, Series.OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="LabelPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelPositionProperty =
            DependencyProperty.Register("LabelPosition", typeof(LabelPosition), typeof(FibonacciTimeZones), new PropertyMetadata(DorviRo.LabelPosition.Right, Series.OnPropertyChanged));

        /// <summary>
        /// Gets or sets the starting X coordinate value.
        /// </summary>
        /// <remarks>
        /// Property is not used in case ItemsSource is set.
        /// </remarks>
        public object StartX
        {
            // Time zones use only X values. There are no Y properties on this type.
            get
            {
                return GetValue(StartXProperty);
            }
            set
            {
                SetValue(StartXProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the ending X coordinate value.
        /// </summary>
        /// <remarks>
        /// Property is not used in case ItemsSource is set.
        /// </remarks>
        public object EndX
        {
            get
            {
                return GetValue(EndXProperty);
            }
            set
            {
                SetValue(EndXProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets ratios to build Fibonacci levels.
        /// </summary>
        public double[] Levels
        {
            // The default array is one shared metadata instance holding the Fibonacci numbers 0,
            // 1, 2, 3, 5, 8, 13, 21, 34. Editing it in place affects every instance that has no
            // Levels of its own and raises no change.
            get { return (double[])GetValue(LevelsProperty); }
            set
            {
                // Only assigning a different array raises the change callback.
                SetValue(LevelsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the position for labels.
        /// </summary>
        public LabelPosition LabelPosition
        {
            get { return (LabelPosition)GetValue(LabelPositionProperty); }
            set { SetValue(LabelPositionProperty, value); }
        }

        /// <summary>
        /// Gets a value that represent a type of ChartType.
        /// </summary>
        protected override ChartType? GetChartType()
        {
            return DorviRo.ChartType.Scatter;
        }

        /// <summary>
        /// Always null, because time zones have no vertical coordinate. Consumers of
        /// IFibonacciExtension must accept a null StartY.
        /// </summary>
        object IFibonacciExtension.StartY
        {
            get { return null; }
        }

        /// <summary>
        /// Always null for the same reason as StartY.
        /// </summary>
        object IFibonacciExtension.EndY
        {
            get { return null; }
        }

        /// <summary>
        /// Selects time-zone drawing in the shared Fibonacci code.
        /// </summary>
        FibonacciType IFibonacciExtension.FibonacciType
        {
            get { return FibonacciType.TimeZone; }
        }
    }
}
