using UIKit;
using C1.iOS.Core;

namespace C1.iOS.Chart
{
	/// <summary>
	/// Provides data for loading the text of a chart tooltip.
	/// </summary>
	public class ChartTooltipLoadingEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ChartTooltipLoadingEventArgs" /> class.
		/// </summary>
		/// <param name="hitTestInfo">ChartHitTestInfo.</param>
		/// <param name="text">Text.</param>
		public ChartTooltipLoadingEventArgs(ChartHitTestInfo hitTestInfo, string text)
		{
			this.HitTestInfo = hitTestInfo;
			this.Text = text;
		}
		/// <summary>
		/// Gets<see cref="ChartHitTestInfo" /> object.
		/// </summary>
		public ChartHitTestInfo HitTestInfo { get; private set; }

		/// <summary>
		/// Gets the text to be displayed in a data label.
		/// </summary>
		/// <value>The text.</value>
		public string Text { get; private set; }
	}
}
