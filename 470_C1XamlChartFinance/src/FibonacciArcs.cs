using DorviRo;
using DorviRo.Finance;
using System;
using Windows.UI.Xaml;

namespace C1.Xaml.Chart.Finance
{
    /// <summary>
    /// Represents a Fibonacci Arcs series.
    /// </summary>
    public class FibonacciArcs : Series, IFibonacciExtension
    {
        /// <summary>
        /// Identifies the <see cref="StartX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartXProperty
            = DependencyProperty.Register("StartX", typeof(Object), typeof(FibonacciArcs), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="StartY"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartYProperty
            = DependencyProperty.Register("StartY", typeof(Object), typeof(FibonacciArcs), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="EndX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EndXProperty
            = DependencyProperty.Register("EndX", typeof(Object), typeof(FibonacciArcs), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="EndY"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EndYProperty
            = DependencyProperty.Register("EndY", typeof(Object), typeof(FibonacciArcs), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Levels"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LevelsProperty =
          DependencyProperty.Register("Levels", typeof(double[]), typeof(FibonacciArcs), new PropertyMetadata(new double[] { 38.2, 50, 61.8 }, Series.OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="LabelPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelPositionProperty =
          DependencyProperty.Register("LabelPosition", typeof(LabelPosition), typeof(FibonacciArcs), new PropertyMetadata(DorviRo.LabelPosition.Top, Series.OnPropertyChanged));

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
            // The default array { 38.2, 50, 61.8 } is one shared metadata instance. Editing its
            // elements affects every FibonacciArcs that has no Levels of its own, and raises no
            // change notification.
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
            // Arcs are drawn on a scatter base series.
            return DorviRo.ChartType.Scatter;
        }

        /// <summary>
        /// Tells the shared Fibonacci code to draw arcs from the same StartX/StartY/EndX/EndY
        /// inputs that fans use.
        /// </summary>
        FibonacciType IFibonacciExtension.FibonacciType
        {
            get { return FibonacciType.Arc; }
        }
    }
}
