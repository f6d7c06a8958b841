using C1.iOS.Core;
using UIKit;
namespace C1.iOS.Chart
{
    /// <summary>
    /// Represents a class that contains values and labeling information associated with a point of coordinate in  a <see cref="FlexChart"/>.
    /// </summary>
    public class ChartDataLabel : DataLabelBase, IChartDataLabel, IStyleProvider
    {
        /// <summary>
        /// Gets or sets the position of the <see cref="DataLabel"/> relative to the <see cref="FlexChart"/> data point.
        /// </summary>
        public ChartLabelPosition Position
        {
            get
            {
                return (ChartLabelPosition)GetValue(PositionProperty);
            }
            set
            {
                SetValue(PositionProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="Position"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PositionProperty =
             DependencyPropertyEx.Register<ChartDataLabel, ChartLabelPosition>(p => p.Position, ChartLabelPosition.None, null, (s, o, n) => s.OnPositionPropertyChanged(o, n));

        /// <summary>
        /// Occurs when the <see cref="Position"/> property has changed.
        /// </summary>
        protected void OnPositionPropertyChanged(ChartLabelPosition oldValue, ChartLabelPosition newValue)
        {
            // Only a real change closes the tooltip and redraws; an open tooltip would otherwise
            // stay beside a label that has moved.
            if (newValue != oldValue)
            {
                // Chart is null until the label is attached, and a chart may have no tooltip, so
                // both are checked before closing it.
                if (Chart != null && Chart.ToolTip != null)
                {
                    Chart.ToolTip.IsOpen = false;
                }
                Invalidate();
            }
        }
    }

    /// <summary>
    /// Represents a <see cref="DataLabel"/> of the <see cref="PieChart"/> in the view.
    /// </summary>
    public class PieDataLabel : DataLabelBase, IPieDataLabel, IStyleProvider
    {
        /// <summary>
        /// Gets or sets the position of the <see cref="DataLabel"/> relative to the <see cref="PieChart"/> segment.
        /// </summary>
        public PieLabelPosition Position
        {
            get
            {
                return (PieLabelPosition)GetValue(PositionProperty);
            }
            set
            {
                SetValue(PositionProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="Position"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PositionProperty =
           DependencyPropertyEx.Register<PieDataLabel, PieLabelPosition>(p => p.Position, PieLabelPosition.None, null, (s, o, n) => s.Invalidate());
    }
}
