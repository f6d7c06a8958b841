using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Defines a data label for a <see cref="FlexChart"/>.
    /// </summary>
    public class ChartDataLabel : DataLabelBase, IChartDataLabel, IStyleProvider
    {
        /// <summary>
        /// Identifies the <see cref="Position"/> dependency property.
        /// </summary>
        public static readonly BindableProperty PositionProperty =
            BindablePropertyEx.Register<ChartDataLabel, ChartLabelPosition>("Position", ChartLabelPosition.None,
            (s, o, n) => s.OnDataLabelPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="Overlapping"/> dependency property.
        /// </summary>
        public static readonly BindableProperty OverlappingProperty =
            BindablePropertyEx.Register<ChartDataLabel, ChartLabelOverlapping>("Overlapping", ChartLabelOverlapping.Show,
            (s, o, n) => s.OnDataLabelPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="OverlappingOptions"/> dependency property.
        /// </summary>
        public static readonly BindableProperty OverlappingOptionsProperty =
            BindablePropertyEx.Register<ChartDataLabel, ChartLabelOverlappingOptions>("OverlappingOptions", ChartLabelOverlappingOptions.OutsidePlotArea,
            (s, o, n) => s.OnDataLabelPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="MaxAutoLabels"/> dependency property.
        /// </summary>
        public static readonly BindableProperty MaxAutoLabelsProperty =
            BindablePropertyEx.Register<ChartDataLabel, int>("MaxAutoLabels", 100,
            (s, o, n) => s.OnDataLabelPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="ContentOptions"/> property.
        /// </summary>
        public static readonly BindableProperty ContentOptionsProperty =
            BindablePropertyEx.Register<ChartDataLabel, ContentOptions>("ContentOptions", ContentOptions.WordWrap,
            (s, o, n) => s.OnDataLabelPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="Angle"/> dependency property.
        /// </summary>
        public static readonly BindableProperty AngleProperty =
            BindablePropertyEx.Register<ChartDataLabel, int>("Angle", 0,
            (s, o, n) => s.OnDataLabelPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="MaxWidth"/> dependency property.
        /// </summary>
        public static readonly BindableProperty MaxWidthProperty =
            BindablePropertyEx.Register<ChartDataLabel, int>("MaxWidth", 0,
            (s, o, n) => s.OnDataLabelPropertyChanged(o, n));

        /// <summary>
        /// Identifies the <see cref="MaxLines"/> dependency property.
        /// </summary>
        public static readonly BindableProperty MaxLinesProperty =
            BindablePropertyEx.Register<ChartDataLabel, int>("MaxLines", 0,
            (s, o, n) => s.OnDataLabelPropertyChanged(o, n));

        /// <summary>
        /// Gets or sets the text position, relative to its containig
        /// data point.
        /// </summary>
        public ChartLabelPosition Position
        {
            // Defaults to None. Every setter in this class goes through
            // OnDataLabelPropertyChanged, which closes an open tooltip and redraws the labels.
            get { return (ChartLabelPosition)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the mode for showing overlapping text.
        /// </summary>
        public ChartLabelOverlapping Overlapping
        {
            // Defaults to Show.
            get { return (ChartLabelOverlapping)GetValue(OverlappingProperty); }
            set { SetValue(OverlappingProperty, value); }
        }

        /// <summary>
        /// Gets of sets the options for showing overlapping text.
        /// </summary>
        public ChartLabelOverlappingOptions OverlappingOptions
        {
            // Defaults to OutsidePlotArea.
            get { return (ChartLabelOverlappingOptions)GetValue(OverlappingOptionsProperty); }
            set { SetValue(OverlappingOptionsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the auto label counts.
        /// </summary>
        public int MaxAutoLabels
        {
            // Defaults to 100.
            get { return (int)GetValue(MaxAutoLabelsProperty); }
            set { SetValue(MaxAutoLabelsProperty, value); }
        }

        /// <summary>
        /// If you need to customize data label content and
        /// not map it to an existing content, you can using  ContentOptions.Custom
        /// </summary>
        public ContentOptions ContentOptions
        {
            // Defaults to WordWrap.
            get { return (ContentOptions)GetValue(ContentOptionsProperty); }
            set { SetValue(ContentOptionsProperty, value); }
        }

        /// <summary>
        /// Rotates a data label, the default value is 0.
        /// </summary>
        public int Angle
        {
            // Defaults to 0.
            get { return (int)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        /// <summary>
        /// The maximum width(in device independent pixel) of data labels. 
        /// If a label's width is longer than given width, then the label text will wrap into multiple lines.
        /// </summary>
        public int MaxWidth
        {
            // Defaults to 0. MaxLines only applies once this is set.
            get { return (int)GetValue(MaxWidthProperty); }
            set { SetValue(MaxWidthProperty, value); }
        }

        /// <summary>
        /// Sets the maximum lines count of an data label. 
        /// This property only takes affect when <see cref="MaxWidth"/> is set. <br/>
        /// Create an ellipsis if a line's content is outside max width, or a label contains more lines.  <br/>
        /// </summary>
        public int MaxLines
        {
            // Defaults to 0.
            get { return (int)GetValue(MaxLinesProperty); }
            set { SetValue(MaxLinesProperty, value); }
        }

        /// <summary>
        /// Method is invoked when data label property changed.
        /// </summary>
        protected void OnDataLabelPropertyChanged(object oldValue, object newValue)
        {
            // Shared change callback for every bindable property in this class. The tooltip is
            // closed before the labels are invalidated, and both steps are skipped only when
            // newValue and oldValue refer to the same object.
            if (newValue != oldValue)
            {   
                // The label may not be attached to a chart yet, and a chart may have no tooltip;
                // in either case only the invalidation below runs.
                if (Chart != null && Chart.ToolTip != null)
                {
                    // Any tooltip shown before the change is gone by the time the labels are laid
                    // out again.
                    Chart.ToolTip.IsOpen = false;
                }
                // This call runs even when no chart is attached.
                InvalidateDataLabel();
            }            
        }
    }
}
