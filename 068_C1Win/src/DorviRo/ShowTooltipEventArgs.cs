using System;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Contains information about an event raised when the tooltip is about to be shown.
	/// </summary>
	public class ShowTooltipEventArgs: EventArgs
	{
		/// <summary>
		/// Group, series and point indices stay at -1, meaning no data element is linked to the
		/// tooltip.
		/// </summary>
		internal ShowTooltipEventArgs(string tooltipText)
		{
			_tooltipText = tooltipText;
		}
		internal ShowTooltipEventArgs(string tooltipText, int iGroup, int iSeries, int iPoint)
		{
			_tooltipText = tooltipText;
			_iGroup = iGroup;
			_iSeries = iSeries;
			_iPoint = iPoint;
		}
		private string _tooltipText = "";
		// data indices:
		private int _iGroup = -1;
		private int _iSeries = -1;
		private int _iPoint = -1;
		/// <summary>
		/// Gets or sets the tooltip text.
		/// </summary>
		/// <value>String containing the tooltip text that's automatically shown.</value>
		[C1.Util.Localization.Localized("Gets or sets the tooltip text.")]
		public string TooltipText
		{
			// Handlers may replace the text, including with null, before it is shown.
			get { return _tooltipText; }
			set { _tooltipText = value; }
		}

		/// <summary>
		/// Gets the chart group index.
		/// </summary>
		/// <value>Zero-based index of the group that is the source of the current mouse event.</value>
		/// <remarks>
		/// <para>This index indicates the chart group to which the data index of the current piece of tooltip data
		/// belongs.</para>
		/// <para>In mixed chart scenarios, this group can be different from the group for any subsequent tooltip
		/// data or even empty (if no tooltips are shown). Empty groups are typically series-less overlays 
		/// (such as <see cref="UnivalentLine"/> or <see cref="BasicTextOverlay"/>).</para>
		/// </remarks>
		/// <seealso cref="DorviRo.ChartGroups"/>
		/// <seealso cref="C1.Win.DorviRo.ShowTooltipEventArgs.SeriesIndex"/>
		/// <seealso cref="C1.Win.DorviRo.ShowTooltipEventArgs.PointIndex"/>
		[C1.Util.Localization.Localized("Gets the chart group index.")]
		public int GroupIndex
		{
			get { return _iGroup; }
		}

		/// <summary>
		/// Gets the data series index.
		/// </summary>
		/// <value>Zero-based index of the element in <see cref="ChartGroup.ChartData"/> that is the source 
		/// of the current mouse event.</value>
		[C1.Util.Localization.Localized("Gets the data series index.")]
		public int SeriesIndex
		{
			get { return _iSeries; }
		}

		/// <summary>
		/// Gets the data point index.
		/// </summary>
		/// <value>Zero-based index of the element in <see cref="ChartDataSeries.Data"/> that is the source 
		/// of the current mouse event.</value>
		[C1.Util.Localization.Localized("Gets the data point index.")]
		public int PointIndex
		{
			get { return _iPoint; }
		}
	}
}
