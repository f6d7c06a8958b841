using System.Linq.Expressions;
using Windows.UI.Xaml;
using C1.UWP.Core;
using Windows.UI.Core;
using Windows.UI.ViewManagement;


namespace C1.UWP.Chart
{
    /// <summary>
    /// Determines chart specific options
    /// </summary>
    public class ChartOptions : DependencyObject
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ChartOptions class.
        /// </summary>
        public ChartOptions()
        {
           
        }

        #endregion
        #region InterpolateNulls

        /// <summary>
        /// Identifies the <see cref="InterpolateNulls"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InterpolateNullsProperty =
             DependencyPropertyEx.Register<ChartOptions, bool>(p => p.InterpolateNulls, false, null,
                (s, o, n) => 
                {
                    // Each option change only invalidates the owning chart, and does nothing until
                    // Chart is assigned.
                    s.OnPropertyChanged();
                });

        /// <summary>
        /// Gets or sets a value indicating whether to interpolate over null values in the series by connecting the points to each other.
        /// </summary>
        public bool InterpolateNulls
        {
            get { return (bool)GetValue(InterpolateNullsProperty); }
            set { SetValue(InterpolateNullsProperty, value); }
        }

        #endregion
        #region ClusterSize

        /// <summary>
        /// Identifies the <see cref="ClusterSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ClusterSizeProperty =
             DependencyPropertyEx.Register<ChartOptions, ElementSize>(p => p.ClusterSize, new ElementSize() { SizeType = ElementSizeType.Percentage, Value = 70 }, null,
                (s, o, n) =>
                {
                    s.OnPropertyChanged();
                });

        /// <summary>
        /// Gets or sets the size of a column cluster.
        /// </summary>
        public ElementSize ClusterSize
        {
            get { return (ElementSize)GetValue(ClusterSizeProperty); }
            set { SetValue(ClusterSizeProperty, value); }
        }

        #endregion
        #region BubbleMinSize

        /// <summary>
        /// Identifies the <see cref="BubbleMinSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BubbleMinSizeProperty =
             DependencyPropertyEx.Register<ChartOptions, double> (p => p.BubbleMinSize, 5, null,
                (s, o, n) =>
                {
                    s.OnPropertyChanged();
                });

        /// <summary>
        /// Gets or sets the minimum size of a bubble.
        /// </summary>
        public double BubbleMinSize
        {
            get { return (double)GetValue(BubbleMinSizeProperty); }
            set { SetValue(BubbleMinSizeProperty, value); }
        }

        #endregion
        #region BubbleMaxSize

        /// <summary>
        /// Identifies the <see cref="BubbleMaxSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BubbleMaxSizeProperty =
             DependencyPropertyEx.Register<ChartOptions, double>(p => p.BubbleMaxSize, 30, null,
                (s, o, n) =>
                {
                    s.OnPropertyChanged();
                });

        /// <summary>
        /// Gets or sets the maximum size of a bubble.
        /// </summary>
        public double BubbleMaxSize
        {
            get { return (double)GetValue(BubbleMaxSizeProperty); }
            set { SetValue(BubbleMaxSizeProperty, value); }
        }
        #endregion
        #region ** NotifyChanged
        /// <summary>
        /// Set by the owning chart; while it is null, option changes are not applied.
        /// </summary>
        internal FlexChart Chart { get; set; }
        private void OnPropertyChanged()
        {
            var chart = Chart;
            if (chart != null)
            {
                chart.Invalidate();
            }
        }
        #endregion
    }
}
