using System;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Event data for the <see cref="DorviRo.TransformFunction">TransformFunction</see>.
	/// This event gives you a capability of customized min/max calculation of chart.
	/// <para>In your transform method you can specify "customized" minimum or maximum of AxisX, AxisY, AxisY2. The transform method will be called from the chart for each group, so you must sumarize all groups with their min/max if you need.</para>
	/// <para>You can set a "Cancel" property to true, so chart will not change corresponding chart's min/max borders.</para>
	/// </summary>
	public class TransformEventArgs : EventArgs
	{
		/// <summary>
		/// The limits start from the values the chart computed and are handed back changed or
		/// unchanged.
		/// </summary>
		private double minX;
		private double minY;
		private double minY2;
		private double maxX;
		private double maxY;
		private double maxY2;
		private bool cancel;

		/// <summary>
		/// Built once per chart group, so a handler that wants limits across groups must combine
		/// them itself.
		/// </summary>
		internal TransformEventArgs(double minXValue, double minYValue, double minY2Value,
			double maxXValue, double maxYValue, double maxY2Value)
		{
			minX = minXValue;
			minY = minYValue;
			minY2 = minY2Value;
			maxX = maxXValue;
			maxY = maxYValue;
			maxY2 = maxY2Value;
		}

		[Summary("Gets or sets the new AxisX minimum.")]
		public double MinX
		{
			get { return minX; }
			set { minX = value; }
		}
		[Summary("Gets or sets the new AxisY minimum.")]
		public double MinY
		{
			get { return minY; }
			set { minY = value; }
		}
		[Summary("Gets or sets the new AxisY2 minimum.")]
		public double MinY2
		{
			get { return minY2; }
			set { minY2 = value; }
		}
		[Summary("Gets or sets the new AxisX maximum.")]
		public double MaxX
		{
			get { return maxX; }
			set { maxX = value; }
		}
		[Summary("Gets or sets the new AxisY maximum.")]
		public double MaxY
		{
			get { return maxY; }
			set { maxY = value; }
		}
		[Summary("Gets or sets the new AxisY2 maximum.")]
		public double MaxY2
		{
			get { return maxY2; }
			set { maxY2 = value; }
		}
		/// <summary>
		/// When true, the chart keeps its own min/max borders and ignores the values set here.
		/// </summary>
		[Summary("Gets or sets a value indicating whether the transformation should be canceled.")]
		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}
	}
}
