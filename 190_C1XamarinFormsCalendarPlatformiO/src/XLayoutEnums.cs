/*
 * Extension methods translate calendar settings between the Xamarin.Forms enumerations and the
 * native iOS calendar enumerations of the same names, matching member by member. Orientation
 * converts only toward the native control, while view mode and animation mode convert in both
 * directions. Every switch ends in a default branch, so a value outside the listed members, such
 * as an integer cast to the enum, still yields a defined result instead of throwing.
 */
namespace C1.Xamarin.Forms.Calendar.Platform.iOS
{
    static class XCalendarOrientation
    {
        /// <summary>
        /// Converts the calendar orientation to the native value.
        /// </summary>
        public static global::C1.iOS.Calendar.CalendarOrientation ToNative(this CalendarOrientation mode)
        {
            switch (mode)
            {
                case CalendarOrientation.Horizontal:
                    return global::C1.iOS.Calendar.CalendarOrientation.Horizontal;
                case CalendarOrientation.Vertical:
                    return global::C1.iOS.Calendar.CalendarOrientation.Vertical;
                // Any value other than the two listed members maps to Horizontal, the same result
                // as the first case.
                default:
                    return global::C1.iOS.Calendar.CalendarOrientation.Horizontal;
            }
        }
    }

    /// <summary>
    /// Holds conversions in both directions, so the two switches must list the same three members
    /// to stay inverses of each other.
    /// </summary>
    static class XCalendarViewMode
    {
        /// <summary>
        /// Converts the calendar view mode to the native value.
        /// </summary>
        public static global::C1.iOS.Calendar.CalendarViewMode ToNative(this CalendarViewMode mode)
        {
            switch (mode)
            {
                case CalendarViewMode.Decade:
                    return global::C1.iOS.Calendar.CalendarViewMode.Decade;
                case CalendarViewMode.Month:
                    return global::C1.iOS.Calendar.CalendarViewMode.Month;
                case CalendarViewMode.Year:
                    return global::C1.iOS.Calendar.CalendarViewMode.Year;
                // Unlisted values fall back to Decade, the same default FromNative uses, so a
                // listed member survives a round trip unchanged: Year goes to native Year and back
                // to Year.
                default:
                    return global::C1.iOS.Calendar.CalendarViewMode.Decade;
            }
        }

        /// <summary>
        /// Converts the native calendar view mode to corresponding Xamarin.Forms view mode
        /// value.
        /// </summary>
        public static CalendarViewMode FromNative(this global::C1.iOS.Calendar.CalendarViewMode mode)
        {
            switch (mode)
            {
                case global::C1.iOS.Calendar.CalendarViewMode.Decade:
                    return CalendarViewMode.Decade;
                case global::C1.iOS.Calendar.CalendarViewMode.Month:
                    return CalendarViewMode.Month;
                case global::C1.iOS.Calendar.CalendarViewMode.Year:
                    return CalendarViewMode.Year;
                // Unknown native values become Decade, mirroring the default in ToNative.
                default:
                    return CalendarViewMode.Decade;
            }
        }
    }

    static class XCalendarViewModeAnimationMode
    {
        /// <summary>
        /// Converts the view mode animation constant to the native value.
        /// </summary>
        public static global::C1.iOS.Calendar.CalendarViewModeAnimationMode ToNative(this CalendarViewModeAnimationMode mode)
        {
            switch (mode)
            {
                case CalendarViewModeAnimationMode.ZoomOutIn:
                    return global::C1.iOS.Calendar.CalendarViewModeAnimationMode.ZoomOutIn;
                case CalendarViewModeAnimationMode.Zoom:
                    return global::C1.iOS.Calendar.CalendarViewModeAnimationMode.Zoom;
                // Unlisted values map to ZoomOutIn, and FromNative below uses the same default,
                // which keeps the two conversions symmetric.
                default:
                    return global::C1.iOS.Calendar.CalendarViewModeAnimationMode.ZoomOutIn;
            }
        }

        /// <summary>
        /// Converts the native view mode animation to corresponding Xamarin.Forms animation
        /// mode value.
        /// </summary>
        public static CalendarViewModeAnimationMode FromNative(this global::C1.iOS.Calendar.CalendarViewModeAnimationMode mode)
        {
            switch (mode)
            {
                case global::C1.iOS.Calendar.CalendarViewModeAnimationMode.ZoomOutIn:
                    return CalendarViewModeAnimationMode.ZoomOutIn;
                case global::C1.iOS.Calendar.CalendarViewModeAnimationMode.Zoom:
                    return CalendarViewModeAnimationMode.Zoom;
                // A member added to either enumeration needs a case here and in ToNative, or it
                // quietly turns into ZoomOutIn.
                default:
                    return CalendarViewModeAnimationMode.ZoomOutIn;
            }
        }

    }
}
