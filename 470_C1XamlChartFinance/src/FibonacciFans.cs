using DorviRo;
using DorviRo.Finance;
using System;
using Windows.UI.Xaml;

namespace C1.Xaml.Chart.Finance
{
    /// <summary>
    /// Represents a Fibonacci Fans series.
    /// </summary>
    public class FibonacciFans : Series, IFibonacciExtension
    {
        /// <summary>
        /// Identifies the <see cref="StartX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartXProperty
            = DependencyProperty.Register("StartX", typeof(Object), typeof(FibonacciFans), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="StartY"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartYProperty
            = DependencyProperty.Register("StartY", typeof(Object), typeof(FibonacciFans), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="EndX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EndXProperty
            = DependencyProperty.Register("EndX", typeof(Object), typeof(FibonacciFans), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="EndY"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EndYProperty
            = DependencyProperty.Register("EndY", typeof(Object), typeof(FibonacciFans), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Levels"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LevelsProperty =
          DependencyProperty.Register("Levels", typeof(double[]), typeof(FibonacciFans), new PropertyMetadata(new double[] { 0, 23.6, 38.2, 50, 61.8, 100 }, Series.OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="LabelPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelPositionProperty =
          DependencyProperty.Register("LabelPosition", typeof(LabelPosition), typeof(FibonacciFans), new PropertyMetadata(DorviRo.LabelPosition.Top, Series.OnPropertyChanged));

        /// <summary>
        /// Gets or sets the starting X coordinate value.
        /// </summary>
        /// <remarks>
        /// Property is not used in case ItemsSource is set.
        /// </remarks>
        public object StartX
        {
            // Untyped object. Each change goes through OnPropertyChanged, so moving an end point
            // redraws the series.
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
        /// Gets or sets the starting Y coordinate value.
        /// </summary>
        /// <remarks>
        /// Property is not used in case ItemsSource is set.
        /// </remarks>
        public object StartY
        {
            get
            {
                return GetValue(StartYProperty);
            }
            set
            {
                SetValue(StartYProperty, value);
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
        /// Gets or sets the ending Y coordinate value.
        /// </summary>
        /// <remarks>
        /// Property is not used in case ItemsSource is set.
        /// </remarks>
        public object EndY
        {
            get
            {
                return GetValue(EndYProperty);
            }
            set
            {
                SetValue(EndYProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets ratios to build Fibonacci levels.
        /// </summary>
        public double[] Levels
        {
            // The default array { 0, 23.6, 38.2, 50, 61.8, 100 } is one shared metadata instance.
            // Editing its elements affects every FibonacciFans that has no Levels of its own, and
            // raises no change notification.
            get { return (double[])GetValue(LevelsProperty); }
            set
            {
                // Assign a new array to trigger the change callback. Passing the same reference
                // again does not count as a change.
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
            // Fans are drawn on a scatter base series.
            return DorviRo.ChartType.Scatter;
        }

        /// <summary>
        /// Tells the shared Fibonacci code to draw fan lines rather than arcs from the same four
        /// coordinates.
        /// </summary>
        FibonacciType IFibonacciExtension.FibonacciType
        {
            get { return FibonacciType.Fan; }
        }
    }
}
