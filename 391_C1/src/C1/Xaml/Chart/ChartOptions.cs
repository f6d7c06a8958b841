using Windows.UI.Xaml;

namespace C1.Xaml.Chart
{
    /// <summary>
    /// Provides additional options when plotting charts.
    /// </summary>
    public class ChartOptions : DependencyObject
    {
        /// <summary>
        /// Identifies the <see cref="InterpolateNulls"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty InterpolateNullsProperty = DependencyProperty.Register(
            "InterpolateNulls", typeof(bool), typeof(ChartOptions), new PropertyMetadata(false, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="ClusterSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ClusterSizeProperty = DependencyProperty.Register(
            "ClusterSize", typeof(DorviRo.ElementSize), typeof(ChartOptions), new PropertyMetadata(
                new DorviRo.ElementSize()
                {
                    SizeType = DorviRo.ElementSizeType.Percentage,
                    Value = 70
                }, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="BubbleMinSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BubbleMinSizeProperty = DependencyProperty.Register(
            "BubbleMinSize", typeof(double), typeof(ChartOptions), new PropertyMetadata(5.0, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="BubbleMaxSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BubbleMaxSizeProperty = DependencyProperty.Register(
            "BubbleMaxSize", typeof(double), typeof(ChartOptions), new PropertyMetadata(30.0, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="FunnelNeckWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FunnelNeckWidthProperty = DependencyProperty.Register(
            "FunnelNeckWidth", typeof(double), typeof(ChartOptions), new PropertyMetadata(0.2, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="FunnelNeckHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FunnelNeckHeightProperty = DependencyProperty.Register(
            "FunnelNeckHeight", typeof(double), typeof(ChartOptions), new PropertyMetadata(0.0, OnPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="FunnelType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FunnelTypeProperty = DependencyProperty.Register(
            "FunnelType", typeof(DorviRo.FunnelChartType), typeof(ChartOptions), new PropertyMetadata(DorviRo.FunnelChartType.Default, OnPropertyChanged));

        /// <summary>
        /// This is set by the owning chart. While it is null, property changes update the stored
        /// value but nothing is redrawn.
        /// </summary>
        internal C1FlexChart Chart { get; set; }

        public ChartOptions() {}

        /// <summary>
        /// Gets or sets a value that determines whether to interpolate null values in the data.
        /// </summary>
        public bool InterpolateNulls
        {
            get
            {
                return (bool)GetValue(InterpolateNullsProperty);
            }
            set
            {
                SetValue(InterpolateNullsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets how wide the clusters should be.
        /// </summary>
        public DorviRo.ElementSize ClusterSize
        {
            get
            {
                return (DorviRo.ElementSize)GetValue(ClusterSizeProperty);
            }
            set
            {
                SetValue(ClusterSizeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the minimum size in pixels of bubbles.
        /// </summary>
        public double BubbleMinSize
        {
            get
            {
                return (double)GetValue(BubbleMinSizeProperty);
            }
            set
            {
                SetValue(BubbleMinSizeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the maximum size in pixels of bubbles.
        /// </summary>
        public double BubbleMaxSize
        {
            get
            {
                return (double)GetValue(BubbleMaxSizeProperty);
            }
            set
            {
                SetValue(BubbleMaxSizeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the size of the funnel neck as a percent of the chart width.
        /// </summary>
        public double FunnelNeckWidth
        {
            get
            {
                return (double)GetValue(FunnelNeckWidthProperty);
            }
            set
            {
                SetValue(FunnelNeckWidthProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the height of the funnel neck as a percent of the chart width.
        /// </summary>
        public double FunnelNeckHeight
        {
            get
            {
                return (double)GetValue(FunnelNeckHeightProperty);
            }
            set
            {
                SetValue(FunnelNeckHeightProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the layout style for Funnel charts.
        /// </summary>
        public DorviRo.FunnelChartType FunnelType
        {
            get
            {
                return (DorviRo.FunnelChartType)GetValue(FunnelTypeProperty);
            }
            set
            {
                SetValue(FunnelTypeProperty, value);
            }
        }

        /// <summary>
        /// Every option funnels into one full chart invalidate. There is no per-property handling,
        /// so a change to any option redraws the whole chart.
        /// </summary>
        protected static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var options = obj as ChartOptions;
            // The cast result is not checked for null, so this handler relies on being registered
            // only by ChartOptions properties.
            if (options.Chart != null)
            {
                options.Chart.Invalidate();
            }
        }
    }
}
