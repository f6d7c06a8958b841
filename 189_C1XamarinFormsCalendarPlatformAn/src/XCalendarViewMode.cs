namespace C1.Xamarin.Forms.Calendar.Platform.Android
{
    /// <summary>
    /// Converts view modes both ways; Current on the shared side pairs with Day on the native side.
    /// </summary>
    static class XCalendarViewMode
    {
        public static global::C1.Android.Calendar.CalendarViewMode ToNative(this CalendarViewMode mode)
        {
            switch (mode)
            {
                case CalendarViewMode.Current:
                    // Current has no native member of its own and is shown as the Day view.
                    return global::C1.Android.Calendar.CalendarViewMode.Day;
                case CalendarViewMode.Month:
                    return global::C1.Android.Calendar.CalendarViewMode.Month;
                case CalendarViewMode.Year:
                    return global::C1.Android.Calendar.CalendarViewMode.Year;
            }
            // Unmatched values fall back to Day, the same view Current maps to.
            return global::C1.Android.Calendar.CalendarViewMode.Day;
        }
        public static CalendarViewMode FromNative(this global::C1.Android.Calendar.CalendarViewMode mode)
        {
            switch (mode)
            {
                case global::C1.Android.Calendar.CalendarViewMode.Day:
                    return CalendarViewMode.Current;
                case global::C1.Android.Calendar.CalendarViewMode.Month:
                    return CalendarViewMode.Month;
                case global::C1.Android.Calendar.CalendarViewMode.Year:
                    return CalendarViewMode.Year;
            }
            // Unmatched native values fall back to Current, so Day and Current round-trip to each
            // other.
            return CalendarViewMode.Current;
        }
    }
}
