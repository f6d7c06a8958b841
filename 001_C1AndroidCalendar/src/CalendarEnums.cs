namespace C1.Android.Calendar
{
    #region CalendarOrientation
    /// <summary>
    /// Specifies the orientation of the calendar.
    /// </summary>
    public enum CalendarOrientation
    {
        /// <summary>
        /// Specifies Horizontal orientation.
        /// </summary>
        Horizontal = 0,
        /// <summary>
        /// Specifies Vertical orientation.
        /// </summary>
        Vertical = 1
    }
    #endregion

    #region CalendarType
    /// <summary>
    /// Specifies the type of the calendar.
    /// </summary>
    public enum CalendarType
    {
        /// <summary>
        /// Specifies the Default calendar.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Specifies the Gregorian calendar.
        /// </summary>
        Gregorian = 1,
        /// <summary>
        /// Specifies the Japanese calendar.
        /// </summary>
        Japanese = 2
    }
    #endregion

    #region CalendarViewMode
    /// <summary>
    /// Specifies the view mode of the calendar.
    /// </summary>
    public enum CalendarViewMode
    {
        /// <summary>
        /// Specifies Month mode.
        /// </summary>
        Month = 0,
        /// <summary>
        /// Specifies Year mode.
        /// </summary>
        Year = 1,
        /// <summary>
        /// Specifies Decade mode.
        /// </summary>
        Decade = 2
    }
    #endregion
}
