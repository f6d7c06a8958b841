namespace C1.Xamarin.Forms.Calendar.Platform.Android
{
    /// <summary>
    /// Converts view modes both ways, each mode to the native mode of its name.
    /// </summary>
    static class XCalendarViewMode
    {
        public static global::C1.Android.Calendar.CalendarViewMode ToNative(this CalendarViewMode mode)
        {
            switch (mode)
            {
                case CalendarViewMode.Decade:
                    return global::C1.Android.Calendar.CalendarViewMode.Decade;
                case CalendarViewMode.Month:
                    return global::C1.Android.Calendar.CalendarViewMode.Month;
                case CalendarViewMode.Year:
                    return global::C1.Android.Calendar.CalendarViewMode.Year;
            }
            // Unmatched values fall back to Decade.
            return global::C1.Android.Calendar.CalendarViewMode.Decade;
        }
        public static CalendarViewMode FromNative(this global::C1.Android.Calendar.CalendarViewMode mode)
        {
            switch (mode)
            {
                case global::C1.Android.Calendar.CalendarViewMode.Decade:
                    return CalendarViewMode.Decade;
                case global::C1.Android.Calendar.CalendarViewMode.Month:
                    return CalendarViewMode.Month;
                case global::C1.Android.Calendar.CalendarViewMode.Year:
                    return CalendarViewMode.Year;
            }
            // Unmatched native values fall back to Decade.
            return CalendarViewMode.Decade;
        }
    }
}
