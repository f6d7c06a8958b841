using System;

namespace C1.Xaml.Chart
{
    /// <summary>
    /// Represents the event data for the <see cref="FlexChart.SeriesVisibilityChanged"/> event.
    /// </summary>
    public class SeriesEventArgs : EventArgs
	{
		private Series _series;

        /// <summary>
        /// Internal constructor: only this assembly raises the visibility event.
        /// </summary>
        internal SeriesEventArgs(Series series)
		{
			_series = series;
		}

		/// <summary>
		/// Gets the series.
		/// </summary>
		public Series Series
		{
			get { return _series; }
		}
	}
}
