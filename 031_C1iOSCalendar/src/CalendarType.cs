namespace C1.iOS.Calendar
{
    /// <summary>
    /// Represents the type of calendar that can be set on the <see cref="C1Calendar.CalendarType"/>.
    /// </summary>
    public enum CalendarType
    {
        /// <summary>
        /// Uses the default calendar.
        /// </summary>
        Default,
        /// <summary>
        /// Uses Gregorian calendar.
        /// </summary>
        Gregorian,
        /// <summary>
        /// Uses Japanese calendar.
        /// </summary>
        Japanese
    }
}
