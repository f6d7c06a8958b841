using DorviRo;
using DorviRo.Finance;
using System;
using Windows.UI.Xaml;

namespace C1.Xaml.Chart.Finance
{
    /// <summary>
    /// Represents a Fibonacci series.
    /// </summary>
    public class Fibonacci : Series, IFibonacci
    {
        /// <summary>
        /// Identifies the <see cref="Low"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LowProperty = DependencyProperty.Register(
          "Low", typeof(double), typeof(Fibonacci), new PropertyMetadata(double.NaN, Series.OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="High"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HighProperty =
            DependencyProperty.Register("High", typeof(double), typeof(Fibonacci), new PropertyMetadata(double.NaN, Series.OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="LabelPosition"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LabelPositionProperty =
          DependencyProperty.Register("LabelPosition", typeof(LabelPosition), typeof(Fibonacci), new PropertyMetadata(DorviRo.LabelPosition.Left, Series.OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Uptrend"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UptrendProperty =
          DependencyProperty.Register("Uptrend", typeof(bool), typeof(Fibonacci), new PropertyMetadata(true, Series.OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Levels"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LevelsProperty =
          DependencyProperty.Register("Levels", typeof(double[]), typeof(Fibonacci), new PropertyMetadata(new double[] { 0, 23.6, 38.2, 50, 61.8, 100}, Series.OnPropertyChanged));

        /// <summary>
        /// Gets or sets the low limit for Fibonacci calculation.
        /// </summary>
        /// <remarks>
        /// Property is not used in case ItemsSource is set.
        /// </remarks>
        public double Low
        {
            // Defaults to NaN, so code reading this must treat an unset low as NaN rather than
            // zero.
            get { return (double)GetValue(LowProperty); }
            set { SetValue(LowProperty, value); }
        }

        /// <summary>
        /// Gets or sets the high limit for Fibonacci calculation.
        /// </summary>
        /// <remarks>
        /// Property is not used in case ItemsSource is set.
        /// </remarks>
        public double High
        {
            // Defaults to NaN like Low. A NaN high or low cannot give a finite level.
            get { return (double)GetValue(HighProperty); }
            set { SetValue(HighProperty, value); }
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
        /// Gets or sets whether to draw Fibonacci levels in uptrend or downtrend.
        /// </summary>
        /// <remarks>
        /// Property is not used in case ItemsSource is set.
        /// </remarks>
        public bool Uptrend
        {
            // Defaults to true. The flag only selects direction and leaves Low and High as they
            // are.
            get { return (bool)GetValue(UptrendProperty); }
            set { SetValue(UptrendProperty, value); }
        }

        /// <summary>
        /// Gets or sets ratios to build Fibonacci levels.
        /// </summary>
        public double[] Levels
        {
            // The default array is a single instance held in the property metadata and shared by
            // every Fibonacci that has no Levels of its own. Editing its elements in place changes
            // them all.
            get { return (double[])GetValue(LevelsProperty); }
            set
            {
                // Only assigning a different array raises the change callback. Element edits made
                // through the getter never reach Series.OnPropertyChanged.
                SetValue(LevelsProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="MaxX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxXProperty
            = DependencyProperty.Register("MaxX", typeof(Object), typeof(Fibonacci), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="MinX"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinXProperty
            = DependencyProperty.Register("MinX", typeof(Object), typeof(Fibonacci), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Gets or sets the right horizontal limit for Fibonacci item.
        /// </summary>
        /// <remarks>
        /// Property is not used in case ItemsSource is set.
        /// </remarks>
        public object MaxX
        {
            get
            {
                // Stored as an untyped object. Nothing here converts it or checks it against MinX.
                return GetValue(MaxXProperty);
            }
            set
            {
                SetValue(MaxXProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the left horizontal limit for Fibonacci item.
        /// </summary>
        /// <remarks>
        /// Property is not used in case ItemsSource is set.
        /// </remarks>
        public object MinX
        {
            get
            {
                // Like MaxX, it is unconverted. A null default means no left limit has been set.
                return GetValue(MinXProperty);
            }
            set
            {
                SetValue(MinXProperty, value);
            }
        }

        /// <summary>
        /// Gets a value that represent a type of ChartType.
        /// </summary>
        protected override ChartType? GetChartType()
        {
            // Levels and labels are drawn on a scatter base, whatever chart type the owner uses.
            return DorviRo.ChartType.Scatter;
        }
    }
}
