using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart
{
    /// <summary>
    /// Defines a data label for a <see cref="FlexPie"/>.
    /// </summary>
    public class PieDataLabel : DataLabelBase, IPieDataLabel, IStyleProvider
    {
        /// <summary>
        /// Identifies the <see cref="Position"/> dependency property.
        /// </summary>
        public static readonly BindableProperty PositionProperty =
            BindablePropertyEx.Register<PieDataLabel, PieLabelPosition>("Position", PieLabelPosition.None, (s, o, n) => s.InvalidateDataLabel());

        /// <summary>
        /// Identifies the <see cref="Overlapping"/> dependency property.
        /// </summary>
        public static readonly BindableProperty OverlappingProperty =
            BindablePropertyEx.Register<PieDataLabel, PieLabelOverlapping>("Overlapping", PieLabelOverlapping.Default, (s, o, n) => s.InvalidateDataLabel());

        /// <summary>
        /// Gets or sets the text position, relative to its containig
        /// data point.
        /// </summary>
        public PieLabelPosition Position
        {
            // Defaults to None. Unlike ChartDataLabel, a change here only calls
            // InvalidateDataLabel and leaves any open tooltip as it is.
            get { return (PieLabelPosition)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the mode for showing overlapping text.
        /// </summary>
        public PieLabelOverlapping Overlapping
        {
            // Defaults to PieLabelOverlapping.Default. Like Position, it redraws the labels on
            // every set.
            get { return (PieLabelOverlapping)GetValue(OverlappingProperty); }
            set { SetValue(OverlappingProperty, value); }
        }
    }
}
