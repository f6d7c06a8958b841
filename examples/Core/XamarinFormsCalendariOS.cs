using System;
using C1.Xamarin.Forms.Calendar.Platform.iOS;
using XCalendar = C1.Xamarin.Forms.Calendar.C1Calendar;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Forms calendar on iOS over the stand-ins: the renderer makes the iOS calendar and binds the shared
    /// properties to it both ways, runs the shared navigation on it and raises its selection on the shared control.
    /// </summary>
    public static class XamarinFormsCalendariOS
    {
        public static void Run(string[] args)
        {
            XamarinFormsPlatform.PlatformServices.Init();
            Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();

            var calendar = new XCalendar { DisplayDate = new DateTime(2024, 3, 1) };
            calendar.SelectionChanged += (s, e) => Console.WriteLine($"shared selection: {calendar.SelectedDate:d}");
            var renderer = (C1CalendarRenderer)Xamarin.Forms.Platform.iOS.Platform.CreateRenderer(calendar);
            var native = renderer.Control;
            Console.WriteLine($"native: display {native.DisplayDate:d}, max {native.MaxDate:d}, view {native.ViewMode}");

            calendar.GoForwardAsync(false).Wait();
            Console.WriteLine($"after GoForward: native {native.DisplayDate:d}, shared {calendar.DisplayDate:d}");
            native.ViewMode = C1.iOS.Calendar.CalendarViewMode.Year;
            Console.WriteLine($"device view Year -> shared {calendar.ViewMode}");
            native.SelectedDates = new[] { new DateTime(2024, 4, 9) };
        }
    }
}
