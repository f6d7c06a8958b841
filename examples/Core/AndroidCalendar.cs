using System;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using C1.Android.Calendar;

namespace Examples
{
    /// <summary>
    /// The Xamarin.Android calendar over the device stand-in: shown as an activity's content, measured, laid out and
    /// drawn onto a recording canvas (prints the header, the day names and the weeks it drew); then a tap on a day
    /// selects it, and the calendar goes forward to the next month. No licence key is installed, so the licence check
    /// shows its refusal (printed).
    /// </summary>
    public static class AndroidCalendar
    {
        public static void Run(string[] args)
        {
            var activity = new Activity();
            Application.Context = activity;
            var calendar = new C1Calendar(activity) { DisplayDate = new DateTime(2024, 2, 10) };
            calendar.SelectionChanged += (s, e) => Console.WriteLine($"selected {calendar.SelectedDate:d}");
            activity.SetContentView(calendar);
            Show(calendar);

            calendar.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 175, 240));
            calendar.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 175, 240));
            calendar.GoForwardAsync(false).Wait();
            Console.WriteLine($"display date {calendar.DisplayDate:d}");
            Show(calendar);
            foreach (var dialog in AlertDialog.Shown.Take(1))
                Console.WriteLine($"licence: {dialog.Title}: {dialog.Message}");
        }

        static void Show(C1Calendar calendar)
        {
            calendar.Measure(MeasureSpec.MakeMeasureSpec(350, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(400, MeasureSpecMode.Exactly));
            calendar.Layout(0, 0, 350, 400);
            var canvas = new Canvas();
            calendar.Draw(canvas);
            var texts = canvas.Calls.Where(c => c.Method == "DrawText").Select(c => c.Text).ToList();
            Console.WriteLine($"drew {texts.Count} texts: " + string.Join(" ", texts));
        }
    }
}
