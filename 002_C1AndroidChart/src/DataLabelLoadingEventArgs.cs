using System;
using Android.Views;
using Android.Widget;

namespace C1.Android.Chart
{
    /// <summary>
    /// Provides data describing a <see cref="IChart"/>.DataLabelLoading event.
    /// </summary>
    public class DataLabelLoadingEventArgs
	{
        /// <summary>
		/// Gets the data point of the data label being rendered.
		/// </summary>
		public ChartDataPoint DataPoint { get;  internal set; }

        /// <summary>
        /// Gets or sets the text (or any contents within the data label).
        /// </summary>
        public View View { get; set; }

        /// <summary>
        /// Gets the position of the data label.
        /// </summary>
        public ChartLabelPosition Position { get;  internal set; }

        /// <summary>
        /// Gets the position of the data label when using the <see cref="PieChart"/>.
        /// </summary>
        public PieLabelPosition PieLabelPosition { get; internal set; }

        /// <summary>
        /// Gets the horizontal alignment.
        /// </summary>
        public int HorizontalAlign { get; internal set; }

        /// <summary>
        /// Gets the vertical alignment.
        /// </summary>
        public int VerticalAlign { get; internal set; }

		/// <summary>
        /// Gets an <see cref="IRenderEngine"/> object that a handler may use to measure the label element.
		/// </summary>
        [Obsolete("This property is obsolete.Use View instead.")]
        public Core.IRenderEngine Engine { get; internal set; }

		/// <summary>
		/// Only the data point, view and position are set here. PieLabelPosition, HorizontalAlign,
		/// VerticalAlign and Engine stay at their defaults until the chart assigns them through the
		/// internal setters.
		/// </summary>
		internal DataLabelLoadingEventArgs(ChartDataPoint dataPoint, View view, ChartLabelPosition position = ChartLabelPosition.None)
        {
            DataPoint = dataPoint;
            // A handler may replace View. The chart reads whatever View holds after the handler
            // returns, so null here can reach the renderer.
            View = view;
            Position = position;
		}
    }
}
