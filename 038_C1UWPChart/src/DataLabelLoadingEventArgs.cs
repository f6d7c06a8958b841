using Windows.Foundation;
using Windows.UI;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using C1.UWP.Core;

namespace C1.UWP.Chart
{
    /// <summary>
    /// Provides data for <see cref="FlexChartCore.LoadingDataLabel"/> event.
    /// </summary>
    public class DataLabelLoadingEventArgs
    {
        #region PIE

        /// <summary>
        /// Gets the associated <see cref="ChartDataPoint"/>.
        /// </summary>
        public ChartDataPoint DataPoint { get; internal set; }

        /// <summary>
        /// Gets or sets a value that represents an element to be used as a label content.
        /// </summary>
        public FrameworkElement View { get; set; }
        #endregion

        /// <summary>
        /// Set only in the constructor; the other members below are filled in by the chart after
        /// creation.
        /// </summary>
        public ChartLabelPosition Position { get; private set; }

        public PieLabelPosition PieLabelPosition { get; internal set; }

        public int HorizontalAlign { get; internal set; }

        public int VerticalAlign { get; internal set; }

        public IRenderEngine Engine { get; internal set; }

        #region ctor
        /// <summary>
        /// The chart creates these arguments; View may be replaced by a handler to supply custom
        /// label content.
        /// </summary>
        internal DataLabelLoadingEventArgs(ChartDataPoint dataPoint, FrameworkElement view, ChartLabelPosition position)
        {
            DataPoint = dataPoint;
            View = view;
            Position = position;
        }
        #endregion
    }
}
