using System;
using System.Collections.Generic;
using System.Linq;
using C1.iOS.Calendar;
using CoreGraphics;
using UIKit;

namespace Examples
{
    /// <summary>
    /// The iOS calendar over the device stand-in: laid out for a month, then moved to the next one; prints the
    /// header and the day slots of the month shown.
    /// </summary>
    public static class iOSCalendar
    {
        static IEnumerable<UIView> All(UIView v) => new[] { v }.Concat(v.Subviews.SelectMany(All));

        public static void Run(string[] args)
        {
            var calendar = new C1Calendar { IsAnimated = false, DisplayDate = new DateTime(2026, 2, 10), Frame = new CGRect(0, 0, 350, 400) };
            calendar.DisplayDateChanged += (s, e) => Console.WriteLine($"display date changed to {calendar.DisplayDate:d}");
            new UIView(new CGRect(0, 0, 350, 400)).AddSubview(calendar);
            calendar.LayoutIfNeeded();
            Print(calendar);
            calendar.GoForwardAsync(false).Wait();
            calendar.LayoutIfNeeded();
            Print(calendar);
        }

        static void Print(C1Calendar calendar)
        {
            var labels = All(calendar).OfType<UILabel>().Where(l => !l.Hidden).Select(l => l.Text).ToArray();
            Console.WriteLine($"{calendar.DisplayDate:MMMM yyyy}: {labels.Length} labels, headers {string.Join(", ", labels.Where(t => t != null && t.Contains(" ")))}");
            Console.WriteLine("  " + string.Join(" ", labels.Take(60)));
        }
    }
}
