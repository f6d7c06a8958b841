namespace C1.LightSwitch.FlexGrid.Presentation.Controls
{
    /// <summary>
    /// Specifies which values are visible when dates are edited.
    /// </summary>
    public enum DateRange
    {
        /// <summary>
        /// Display all dates (not recommended).
        /// </summary>
        Empty,

        /// <summary>
        /// Display yesterday's date only.
        /// </summary>
        Yesterday,

        /// <summary>
        /// Display today's date only.
        /// </summary>
        Today,

        /// <summary>
        /// Display tomorrow's date only.
        /// </summary>
        Tomorrow,

        /// <summary>
        /// Display midnights on seven days before the current week (does not include midnights of current week).
        /// </summary>
        LastWeek,

        /// <summary>
        /// Display midnights on the seven days of the current week (midnights only).
        /// </summary>
        ThisWeek,

        /// <summary>
        /// Display midnights on the seven days of the following week (midnights only).
        /// </summary>
        NextWeek,

        /// <summary>
        /// Display midnights on the monthdays of the past 30 days (does not contain current date).
        /// </summary>
        LastMonth,

        /// <summary>
        /// Display midnights on the monthdays of the next 30 days (does not contain current date).
        /// </summary>
        ThisMonth,

        /// <summary>
        /// Display midnights on the monthdays for a month starting from the current day.
        /// </summary>
        NextMonth
    }
}
