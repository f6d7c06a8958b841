using C1.Android.Core;

namespace C1.Android.Chart
{
    /// <summary>
    /// Represents data label for <see cref="PieChart"/>.
    /// </summary>
    public class PieDataLabel : DataLabelBase, IPieDataLabel, IStyleProvider
    {
        /// <summary>
        /// Identifies the <see cref="Position"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty PositionProperty = DependencyPropertyEx.Register<PieDataLabel, PieLabelPosition>("Position", PieLabelPosition.None,
            null,
            (s, o, n) =>
            {
                // Pie position and overlap changes skip the tooltip handling that ChartDataLabel
                // does and go straight to InvalidateDataLabel.
                s.InvalidateDataLabel();
            }
        );

        /// <summary>
        /// Identifies the <see cref="Overlapping"/> dependency property. 
        /// </summary>
        public static readonly DependencyProperty OverlappingProperty = DependencyPropertyEx.Register<PieDataLabel, PieLabelOverlapping>("Overlapping", PieLabelOverlapping.Default,
            null,
            (s, o, n) =>
            {
                s.InvalidateDataLabel();
            }
        );
        /// <summary>
        /// Gets or sets value determining where labels are placed.
        /// </summary>
        public PieLabelPosition Position
        {
            get { return (PieLabelPosition)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets value that determines whether to hide overlapping labels
        /// if they clash with each other and don't fit in the plot area.
        /// </summary>
        public PieLabelOverlapping Overlapping
        {
            get { return (PieLabelOverlapping)GetValue(OverlappingProperty); }
            set { SetValue(OverlappingProperty, value); }
        }
    }
}
