using System;
using Android.App;
using C1.Xamarin.Forms.Calendar.Platform.Android;
using XCalendar = C1.Xamarin.Forms.Calendar.C1Calendar;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Forms calendar on Android over the stand-ins: the renderer makes the Android calendar, binds the
    /// shared properties to it both ways, runs the shared navigation on it and raises its selection on the shared control.
    /// </summary>
    public static class XamarinFormsCalendarAndroid
    {
        public static void Run(string[] args)
        {
            var activity = new Activity();
            Application.Context = activity;
            XamarinFormsPlatform.PlatformServices.Init();
            Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();

            var calendar = new XCalendar { DisplayDate = new DateTime(2024, 3, 1), MaxDate = new DateTime(2024, 12, 31) };
            calendar.SelectionChanged += (s, e) => Console.WriteLine($"shared selection: {calendar.SelectedDate:d}");
            var renderer = (C1CalendarRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(calendar, activity);
            var native = renderer.Control;
            Console.WriteLine($"native: display {native.DisplayDate:d}, max {native.MaxDate:d}, view {native.ViewMode}");

            calendar.GoForwardAsync(false).Wait();
            Console.WriteLine($"after GoForward: native {native.DisplayDate:d}, shared {calendar.DisplayDate:d}");
            calendar.ViewMode = C1.Xamarin.Forms.Calendar.CalendarViewMode.Year;
            Console.WriteLine($"shared view Year -> native {native.ViewMode}");
            native.SelectedDates = new[] { new DateTime(2024, 4, 9) };
        }
    }
}
