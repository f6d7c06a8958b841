/*
 * Converts the cross-platform calendar orientation to the UWP control's orientation through an
 * extension method that matches the two members by name.
 */
namespace C1.Xamarin.Forms.Calendar.Platform.UWP
{
    internal static class XCalendarOrientation
    {
        public static C1.UWP.Calendar.CalendarOrientation ToNative(this CalendarOrientation mode)
        {
            switch (mode)
            {
                case CalendarOrientation.Horizontal:
                    return C1.UWP.Calendar.CalendarOrientation.Horizontal;
                case CalendarOrientation.Vertical:
                    return C1.UWP.Calendar.CalendarOrientation.Vertical;
            }
            // Any value not matched above falls back to Horizontal instead of throwing.
            return C1.UWP.Calendar.CalendarOrientation.Horizontal;
        }
    }
}
