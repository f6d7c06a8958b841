/*
 * Maps each cross-platform calendar orientation to the Android calendar orientation of the same
 * name, through a one-way extension method.
 */
namespace C1.Xamarin.Forms.Calendar.Platform.Android
{
    static class XCalendarOrientation
    {
        public static global::C1.Android.Calendar.CalendarOrientation ToNative(this CalendarOrientation mode)
        {
            switch(mode)
            {
                case CalendarOrientation.Vertical:
                    return global::C1.Android.Calendar.CalendarOrientation.Vertical;
                case CalendarOrientation.Horizontal:
                    return global::C1.Android.Calendar.CalendarOrientation.Horizontal;
            }
            // Any value other than Vertical or Horizontal, such as an undefined cast integer,
            // falls back to Vertical.
            return global::C1.Android.Calendar.CalendarOrientation.Vertical;
        }
    }
}
