namespace C1.Win.DorviRo
{
    using System;
    using C1.Util.Localization;


	/// <summary>
	/// Contains arguments of the ShowTooltip event.
	/// </summary>
	public class ShowTooltipEventArgs : EventArgs
	{
		/// <summary>
		/// Indices default to -1 when the event was raised without group, series or point
		/// information.
		/// </summary>
		private string m_str = "";
		private int m_groupIndex = -1;
		private int m_seriesIndex = -1;
		private int m_pointIndex = -1;

		internal ShowTooltipEventArgs(string str)
		{
			m_str = str;
		}
		internal ShowTooltipEventArgs(string str, int groupIndex, int seriesIndex, int pointIndex)
		{
			m_str = str;
			m_groupIndex = groupIndex;
			m_seriesIndex = seriesIndex;
			m_pointIndex = pointIndex;
		}

		/// <summary>
		/// Gets or sets the tooltip text.
		/// </summary>
        [C1Description("Gets or sets the tooltip text.")]
		public string TooltipText
		{
			get
			{
				return m_str;
			}
			set
			{
				m_str = value;
			}
		}
		/// <summary>
		/// Gets the chart group index.
		/// </summary>
        [C1Description("Gets the chart group index.")]
		public int GroupIndex
		{
			get
			{
				return this.m_groupIndex;
			}
		}

		/// <summary>
		/// Gets the data series index.
		/// </summary>
        [C1Description("Gets the data series index.")]
        public int SeriesIndex
		{
			get
			{
				return this.m_seriesIndex;
			}
		}

		/// <summary>
		/// Gets the data point index.
		/// </summary>
        [C1Description("Gets the data point index.")]
        public int PointIndex
		{
			get
			{
                return this.m_pointIndex;
			}
		}
	}
}
