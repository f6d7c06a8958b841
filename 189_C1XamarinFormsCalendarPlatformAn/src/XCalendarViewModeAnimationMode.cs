namespace C1.Xamarin.Forms.Calendar.Platform.Android
{
    /// <summary>
    /// Converts the view-switch animation setting both ways; Zoom and ZoomOutIn are matched by
    /// name.
    /// </summary>
    static class XCalendarViewModeAnimationMode
    {
        public static global::C1.Android.Calendar.CalendarViewModeAnimationMode ToNative(this CalendarViewModeAnimationMode mode)
        {
            switch (mode)
            {
                case CalendarViewModeAnimationMode.Zoom:
                    return global::C1.Android.Calendar.CalendarViewModeAnimationMode.Zoom;
                case CalendarViewModeAnimationMode.ZoomOutIn:
                    return global::C1.Android.Calendar.CalendarViewModeAnimationMode.ZoomOutIn;
            }
            // Any unmatched value falls back to Zoom, the default animation.
            return global::C1.Android.Calendar.CalendarViewModeAnimationMode.Zoom;
        }
        public static CalendarViewModeAnimationMode FromNative(this global::C1.Android.Calendar.CalendarViewModeAnimationMode mode)
        {
            switch (mode)
            {
                case global::C1.Android.Calendar.CalendarViewModeAnimationMode.Zoom:
                    return CalendarViewModeAnimationMode.Zoom;
                case global::C1.Android.Calendar.CalendarViewModeAnimationMode.ZoomOutIn:
                    return CalendarViewModeAnimationMode.ZoomOutIn;
            }
            // Unmatched native values fall back to Zoom, the same default as ToNative.
            return CalendarViewModeAnimationMode.Zoom;
        }
    }
}
