namespace C1.Xamarin.Forms.Calendar
{
    /// <summary>
    /// <see cref="CalendarView"/> view modes.
    /// These are classical month, year and decade modes.
    /// </summary>
    public enum CalendarViewMode
    {
        /// <summary>
        /// Month mode.
        /// </summary>
        Month,

        /// <summary>
        /// Year mode.
        /// </summary>
        Year,

        /// <summary>
        /// Decade mode.
        /// </summary>
        Decade
    }

    /// <summary>
    /// Represent calendar type. Default is the Gregorian calendar.
    /// </summary>
    public enum CalendarType
    {
        /// <summary>
        /// Default. Gets a value indicates Calendar is default calendar (like Gregorian, but with localization).
        /// </summary>
        Default,
        /// <summary>
        /// Gets a value indicates Calendar is Gregorian calendar.
        /// </summary>
        Gregorian,
        /// <summary>
        /// Gets a value indicates Calendar is Japanese calendar.
        /// </summary>
        Japanese
    }
}
