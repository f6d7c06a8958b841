namespace DorviRo
{
    /// <summary>
    /// Defines the unit of major time interval when the <see cref="Axis.ItemsSource"/> is <see cref="System.DateTime"/> values.
    /// </summary>
    public enum TimeUnits
    {
        /// <summary>
        /// Major time interval is a day.
        /// </summary>
        Day,
        /// <summary>
        /// Major time interval is a week.
        /// </summary>
        Week,
        /// <summary>
        /// Major time interval is a month.
        /// </summary>
        Month,
        /// <summary>
        /// Major time interval is a quarter.
        /// </summary>
        Quarter,
        /// <summary>
        /// Major time interval is a year.
        /// </summary>
        Year
    }
}
