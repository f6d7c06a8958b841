namespace C1.Win.Calendar
{
    #region CalendarType

    /// <summary>
    /// Indicates the type of the calendar.
    /// </summary>
    public enum CalendarType
    {
        /// <summary>
        /// Calendar type is determined by the CultureInfo.Calendar of the current culture.
        /// </summary>
        Default,
        /// <summary>
        /// Represents The Chinese Lunisolar Calendar.
        /// </summary>
        ChineseLunisolarCalendar,
        /// <summary>
        /// Represents the East Asian Lunisolar calendar.
        /// </summary>
        EastAsianLunisolarCalendar,
        /// <summary>
        /// Represents the Gregorian calendar.
        /// </summary>
        GregorianCalendar,
        /// <summary>
        /// Represents the Hebrew calendar.
        /// </summary>
        HebrewCalendar,
        /// <summary>
        /// Represents the Hijri calendar.
        /// </summary>
        HijriCalendar,
        /// <summary>
        /// Represents the Japanese calendar.
        /// </summary>
        JapaneseCalendar,
        /// <summary>
        /// Represents the Japanese Lunisolar Calendar.
        /// </summary>
        JapaneseLunisolarCalendar,
        /// <summary>
        /// Represents the Julian calendar.
        /// </summary>
        JulianCalendar,
        /// <summary>
        /// Represents the Korean calendar.
        /// </summary>
        KoreanCalendar,
        /// <summary>
        /// Represents the Korean Lunisolar calendar.
        /// </summary>
        KoreanLunisolarCalendar,
        /// <summary>
        /// Represents the Taiwan Calendar.
        /// </summary>
        TaiwanCalendar,
        /// <summary>
        /// Represents the Taiwan Lunisolar Calendar.
        /// </summary>
        TaiwanLunisolarCalendar,
        /// <summary>
        /// Represents the Thai Buddhist calendar.
        /// </summary>
        ThaiBuddhistCalendar,
        /// <summary>
        /// Represents the Um Alqura calendar.
        /// </summary>
        UmAlQuraCalendar,
        /// <summary>
        /// Represents the Persian calendar.
        /// </summary>
        PersianCalendar,
    }

    #endregion
}
