/*
 * Carries the Series that a chart event refers to. Only this assembly can construct it, and the
 * series never changes after construction.
 */
using System;

using C1.Win.Chart.Localization;
namespace C1.Win.Chart
{
    public class SeriesEventArgs : EventArgs
    {
        Series _series;

        internal SeriesEventArgs(Series series)
        {
            _series = series;
        }

        /// <summary>
        /// Gets the chart series.
        /// </summary>
        [C1Description("SeriesEventArgs.Series", "Gets the chart series.")]
        public Series Series
        {
            get { return _series; }
        }
    }
}
