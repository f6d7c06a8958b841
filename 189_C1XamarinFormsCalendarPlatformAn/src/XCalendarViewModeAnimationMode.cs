namespace C1.Xamarin.Forms.Calendar.Platform.Android
{
    /// <summary>
    /// Converts the view-switch animation setting both ways; only DeviceDefault and None are
    /// matched.
    /// </summary>
    static class XCalendarViewModeAnimationMode
    {
        public static global::C1.Android.Calendar.CalendarViewModeAnimationMode ToNative(this CalendarViewModeAnimationMode mode)
        {
            switch (mode)
            {
                case CalendarViewModeAnimationMode.DeviceDefault:
                    return global::C1.Android.Calendar.CalendarViewModeAnimationMode.DeviceDefault;
                case CalendarViewModeAnimationMode.None:
                    return global::C1.Android.Calendar.CalendarViewModeAnimationMode.None;
            }
            // Any unmatched value falls back to DeviceDefault, so switching views stays animated
            // the device's way.
            return global::C1.Android.Calendar.CalendarViewModeAnimationMode.DeviceDefault;
        }
        public static CalendarViewModeAnimationMode FromNative(this global::C1.Android.Calendar.CalendarViewModeAnimationMode mode)
        {
            switch (mode)
            {
                case global::C1.Android.Calendar.CalendarViewModeAnimationMode.DeviceDefault:
                    return CalendarViewModeAnimationMode.DeviceDefault;
                case global::C1.Android.Calendar.CalendarViewModeAnimationMode.None:
                    return CalendarViewModeAnimationMode.None;
            }
            // Unmatched native values fall back to DeviceDefault, the same default as ToNative.
            return CalendarViewModeAnimationMode.DeviceDefault;
        }
    }
}
