using System;

#region Reference
using C1.Util.Localization;
#endregion Reference

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Provides data for the HighlightChanged event of DorviRo control.
	/// </summary>
	public class HighlightChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The point index is stored as given, without any range check.
		/// </summary>
		internal HighlightChangedEventArgs(ChartGroup group, int seriesIndex, int pointIndex)
		{
			_group = group;
			_si = seriesIndex;
			_pi = pointIndex;
			// An index outside the group's series list, such as -1, leaves Series null instead of
			// throwing. The group must not be null, since its data is read here.
			if (_si >= 0 && _si < _group.ChartData.SeriesList.Count)
				_series = _group.ChartData[_si];
		}

		#region Event Data
		/// <summary>
		/// Gets the ChartGroup where a value item is located.
		/// </summary>
		public ChartGroup Group { get { return _group; } }
		/// <summary>
		/// Gets the ChartDataSeries where a value item is located.
		/// </summary>
		public ChartDataSeries Series { get { return _series; } }

		/// <summary>
		/// Gets the data series index.
		/// </summary>
		[C1Description("Gets the data series index.")]
		public int SeriesIndex { get { return _si; } }
		/// <summary>
		/// Gets the data point index.
		/// </summary>
		[C1Description("Gets the data point index.")]
		public int PointIndex { get { return _pi; } }

		private ChartGroup _group;
		private ChartDataSeries _series;
		private int _si = -1, _pi = -1;
		#endregion
	}
}
