/*
 * Translates calendar view modes both ways between the cross-platform enum and the UWP control's
 * enum, pairing Month, Year and Decade by name, so a matched mode sent to the control and read
 * back stays the same.
 */
namespace C1.Xamarin.Forms.Calendar.Platform.UWP
{
    internal static class XCalendarViewMode
    {
        public static C1.UWP.Calendar.CalendarViewMode ToNative(this CalendarViewMode mode)
        {
            switch (mode)
            {
                case CalendarViewMode.Month:
                    return C1.UWP.Calendar.CalendarViewMode.Month;
                case CalendarViewMode.Year:
                    return C1.UWP.Calendar.CalendarViewMode.Year;
                case CalendarViewMode.Decade:
                    return C1.UWP.Calendar.CalendarViewMode.Decade;
            }
            // Any value outside the three cases becomes Month rather than throwing.
            return C1.UWP.Calendar.CalendarViewMode.Month;
        }

        public static CalendarViewMode FromNative(this C1.UWP.Calendar.CalendarViewMode mode)
        {
            switch (mode)
            {
                case C1.UWP.Calendar.CalendarViewMode.Month:
                    return CalendarViewMode.Month;
                case C1.UWP.Calendar.CalendarViewMode.Year:
                    return CalendarViewMode.Year;
                case C1.UWP.Calendar.CalendarViewMode.Decade:
                    return CalendarViewMode.Decade;
            }
            // Uses the same Month fallback as ToNative, so both directions default alike.
            return CalendarViewMode.Month;
        }

    }
}
