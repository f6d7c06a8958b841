using C1.Android.Core;

namespace C1.Android.Chart
{
    /// <summary>
    /// Represents data label for <see cref="ChartLayer"/>.
    /// </summary>
    public class ChartDataLabel : DataLabelBase, IChartDataLabel, IStyleProvider
    {
        /// <summary>
        /// Identifies the <see cref="Position"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty PositionProperty = DependencyPropertyEx.Register<ChartDataLabel, ChartLabelPosition>("Position", ChartLabelPosition.None,
            null,
            (s, o, n) =>
            {
                // Every label property here routes through OnDataLabelPropertyChanged so an open
                // tooltip is closed before the relayout or repaint.
                s.OnDataLabelPropertyChanged(o, n);
            }
        );

        /// <summary>
        /// Identifies the <see cref="Overlapping"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty OverlappingProperty = DependencyPropertyEx.Register<ChartDataLabel, ChartLabelOverlapping>("Overlapping", ChartLabelOverlapping.Show,
            null,
            (s, o, n) =>
            {
                s.OnDataLabelPropertyChanged(o, n);
            }
        );

        /// <summary>
        /// Identifies the <see cref="OverlappingOptions"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty OverlappingOptionsProperty = DependencyPropertyEx.Register<ChartDataLabel, ChartLabelOverlappingOptions>("OverlappingOptions", ChartLabelOverlappingOptions.OutsidePlotArea,
            null,
            (s, o, n) =>
            {
                s.OnDataLabelPropertyChanged(o, n);
            }
        );

        /// <summary>
        /// Identifies the <see cref="MaxAutoLabels"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty MaxAutoLabelsProperty = DependencyPropertyEx.Register<ChartDataLabel, int>("MaxAutoLabels", 100,
            null,
            (s, o, n) =>
            {
                s.OnDataLabelPropertyChanged(o, n);
            }
        );

        /// <summary>
        /// Identifies the <see cref="ContentOptions"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty ContentOptionsProperty = DependencyPropertyEx.Register<ChartDataLabel, ContentOptions>("ContentOptions", ContentOptions.WordWrap,
            null,
            (s, o, n) =>
            {
                s.OnDataLabelPropertyChanged(o, n);
            }
        );

        /// <summary>
        /// Identifies the <see cref="Angle"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty AngleProperty = DependencyPropertyEx.Register<ChartDataLabel, int>("Angle", 0,
            null,
            (s, o, n) =>
            {
                s.OnDataLabelPropertyChanged(o, n);
            }
        );

        /// <summary>
        /// Identifies the <see cref="MaxWidth"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty MaxWidthProperty = DependencyPropertyEx.Register<ChartDataLabel, int>("MaxWidth", 0,
            null,
            (s, o, n) =>
            {
                s.OnDataLabelPropertyChanged(o, n);
            }
        );

        /// <summary>
        /// Identifies the <see cref="MaxLines"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty MaxLinesProperty = DependencyPropertyEx.Register<ChartDataLabel, int>("MaxLines", 0,
            null,
            (s, o, n) =>
            {
                s.OnDataLabelPropertyChanged(o, n);
            }
        );

        /// <summary>
        /// Gets or sets value determining where data labels are placed relative to the data they represent. 
        /// </summary>
        public ChartLabelPosition Position
        {
            get { return (ChartLabelPosition)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets value that determines whether to hide overlapping labels
        /// if they clash with each other and don't fit in the plot area.
        /// </summary>
        public ChartLabelOverlapping Overlapping
        {
            get { return (ChartLabelOverlapping)GetValue(OverlappingProperty); }
            set { SetValue(OverlappingProperty, value); }
        }

        /// <summary>
        /// Gets or sets value controls the clipping and placement behavior of the data labels.
        /// </summary>
        public ChartLabelOverlappingOptions OverlappingOptions
        {
            get { return (ChartLabelOverlappingOptions)GetValue(OverlappingOptionsProperty); }
            set { SetValue(OverlappingOptionsProperty, value); }
        }

        /// <summary>
        /// Gets or sets value that indicates the maximum number of labels that are automatically displayed.
        /// </summary>
        /// <remarks>
        /// This property will be ignored if the property Content is set.
        /// </remarks>
        public int MaxAutoLabels
        {
            get { return (int)GetValue(MaxAutoLabelsProperty); }
            set { SetValue(MaxAutoLabelsProperty, value); }
        }

        /// <summary>
        /// Gets or sets value that controls the way the data labels overflow.
        /// </summary>
        public ContentOptions ContentOptions
        {
            get { return (ContentOptions)GetValue(ContentOptionsProperty); }
            set { SetValue(ContentOptionsProperty, value); }
        }

        /// <summary>
        /// Gets or sets value that indicates the angle in degrees of each label, where zero places the labels horizontally and positive values rotate them clockwise.
        /// </summary>
        public int Angle
        {
            get { return (int)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        /// <summary>
        /// Gets or sets value that indicates the maximum width for the data labels
        /// </summary>
        /// <remarks>
        /// If value is greater than 0 and <see cref="ContentOptions"/> is <see cref="ContentOptions.WordWrap"/>,
        /// the label text will wraps to <see cref="MaxWidth"/>. 
        /// </remarks> 
        public int MaxWidth
        {
            get { return (int)GetValue(MaxWidthProperty); }
            set { SetValue(MaxWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets value that indicates the maximum text lines of the data labels.
        /// </summary>
        public int MaxLines
        {
            get { return (int)GetValue(MaxLinesProperty); }
            set { SetValue(MaxLinesProperty, value); }
        }

        /// <summary>
        /// Values arrive boxed, so != compares references: two separately boxed equal values still
        /// count as a change and cause a redraw.
        /// </summary>
        protected void OnDataLabelPropertyChanged(object oldValue, object newValue)
        {
            if (newValue != oldValue)
            {
                // hide it first
                if (Chart != null && Chart.ToolTip != null)
                    Chart.ToolTip.IsOpen = false;
                InvalidateDataLabel();
            }
        }
    }
}
