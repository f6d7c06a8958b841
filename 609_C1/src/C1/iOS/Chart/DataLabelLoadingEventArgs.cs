using UIKit;

using C1.iOS.Core;

namespace C1.iOS.Chart
{
	/// <summary>
	/// Provides data for the loading of a data label.
	/// </summary>
	public class DataLabelLoadingEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DataLabelLoadingEventArgs" /> class.
		/// </summary>
		/// <param name="dataPoint">The associated DataPoint object.</param>
		/// <param name="view">The <see cref="UIView" /> object.</param>
		/// <param name="position">position to access x, y offsets and alignment.</param>
		internal DataLabelLoadingEventArgs(ChartDataPoint dataPoint, UIView view, ChartLabelPosition position)
		{
			this.DataPoint = dataPoint;
			this.View = view;
			this.Position = position;
		}

		/// <summary>
		/// Gets the associated DataPoint object.
		/// </summary>
		public ChartDataPoint DataPoint { get; internal set; }
		/// <summary>
		/// Gets or sets the <see cref="UIView" /> object.
		/// </summary>
		public UIView View { get; set; }
		/// <summary>
		/// Gets the position to access x, y offsets and alignment.
		/// </summary>
		public ChartLabelPosition Position { get; private set; }
		/// <summary>
		/// Gets or sets PieLabelPosition.
		/// </summary>
		public PieLabelPosition PieLabelPosition { get; internal set; }
		/// <summary>
		/// Gets or sets HorizontalAlign.
		/// </summary>
		public int HorizontalAlign { get; internal set; }
		/// <summary>
		/// Gets or sets VerticalAlign.
		/// </summary>
		public int VerticalAlign { get; internal set; }

		/// <summary>
		/// Render engine for the current draw pass, given to the handler for custom label drawing.
		/// </summary>
		public IRenderEngine Engine { get; internal set; }
	}
}
