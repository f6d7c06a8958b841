/*
 * Maps the animation used when the view mode changes, in both directions, between the
 * cross-platform enum and the UWP control's enum, pairing Zoom and Slide by name so a matched
 * setting survives a round trip.
 */
namespace C1.Xamarin.Forms.Calendar.Platform.UWP
{
    internal static class XCalendarViewModeAnimationMode
    {
        public static C1.UWP.Calendar.CalendarViewModeAnimationMode ToNative(this CalendarViewModeAnimationMode mode)
        {
            switch (mode)
            {
                case CalendarViewModeAnimationMode.Zoom:
                    return C1.UWP.Calendar.CalendarViewModeAnimationMode.Zoom;
                case CalendarViewModeAnimationMode.Slide:
                    return C1.UWP.Calendar.CalendarViewModeAnimationMode.Slide;
            }
            // Any other value yields Zoom instead of an exception.
            return C1.UWP.Calendar.CalendarViewModeAnimationMode.Zoom;
        }

        public static CalendarViewModeAnimationMode FromNative(this C1.UWP.Calendar.CalendarViewModeAnimationMode mode)
        {
            switch (mode)
            {
                case C1.UWP.Calendar.CalendarViewModeAnimationMode.Zoom:
                    return CalendarViewModeAnimationMode.Zoom;
                case C1.UWP.Calendar.CalendarViewModeAnimationMode.Slide:
                    return CalendarViewModeAnimationMode.Slide;
            }
            // Unmatched native values also default to Zoom, mirroring ToNative.
            return CalendarViewModeAnimationMode.Zoom;
        }
    }
}
