using System;
using System.Linq;
using C1.Xamarin.Forms.Calendar;
using Xamarin.Forms;

namespace Examples
{
    /// <summary>
    /// C1Calendar on a page over the platform stand-in: a selected date bound from a model, a range of selected
    /// dates, the display date clamped to the minimum and maximum dates, navigation limits and the date events.
    /// </summary>
    public static class XamarinFormsCalendar
    {
        public static void Run(string[] args)
        {
            XamarinFormsPlatform.PlatformServices.Init();
            var model = new Model { Date = new DateTime(2024, 3, 5) };
            var calendar = new C1Calendar { BindingContext = model, MinDate = new DateTime(2024, 1, 1), MaxDate = new DateTime(2024, 12, 31) };
            calendar.SetBinding(C1Calendar.SelectedDateProperty, nameof(Model.Date), BindingMode.TwoWay);
            calendar.DisplayDateChanged += (s, e) => Console.WriteLine($"DisplayDateChanged: {calendar.DisplayDate:d}, shown {calendar.ActualDisplayDate:d}, back {calendar.CanGoBack}, forward {calendar.CanGoForward}");
            var page = new ContentPage { Content = calendar };
            XamarinFormsPlatform.PlatformServices.Show(page);
            page.Layout(new Rectangle(0, 0, 320, 480));
            Console.WriteLine($"bounds {calendar.Bounds}; selected {calendar.SelectedDate:d}: [{string.Join(", ", calendar.SelectedDates.Select(d => d.ToString("d")))}]");

            calendar.SelectedDates = Enumerable.Range(0, 3).Select(i => new DateTime(2024, 4, 10).AddDays(i)).ToArray();
            Console.WriteLine($"range selected; model date {model.Date:d}: [{string.Join(", ", calendar.SelectedDates.Select(d => d.ToString("d")))}]");

            calendar.DisplayDate = new DateTime(2024, 1, 15);
            calendar.DisplayDate = new DateTime(2031, 1, 1);
            calendar.ViewMode = CalendarViewMode.Decade;
            Console.WriteLine($"decade view: back {calendar.CanGoBack}, forward {calendar.CanGoForward}");
        }

        class Model : BindableObject
        {
            DateTime? _date;
            public DateTime? Date { get => _date; set { _date = value; OnPropertyChanged(); } }
        }
    }
}
