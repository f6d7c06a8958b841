using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.RenvaLin;

namespace Examples
{
    /// <summary>
    /// The Gantt view (C1.Win.RenvaLin.4): a small plan (design, build after design, test after build) scheduled over
    /// the schedule's working calendar (8:00-12:00 and 13:00-17:00 on weekdays, a holiday added as a calendar
    /// exception), each task starting when its predecessor finishes, as the view's task model schedules a
    /// finish-to-start link; the working-time helper the model uses is internal and is reached by reflection. Then
    /// the view itself: it builds its grid, whose licence check (C1.Win.BrateTra) refuses; a nag the view's own
    /// check may show is answered by a timer.
    /// </summary>
    public static class Gantt
    {
        static readonly MethodInfo FinishAfter = typeof(RenvaLin).Assembly.GetType("C1.Win.RenvaLin.GanttHelpers")
            .GetMethod("SubtractWorkingDuration", BindingFlags.Static | BindingFlags.NonPublic);

        public static void Run(string[] args)
        {
            var schedule = new C1.Win.RenvaLin.Schedule(null);
            DateTime monday = DateTime.Today.AddDays(7 - ((int)DateTime.Today.DayOfWeek + 6) % 7);
            DateTime holiday = monday.AddDays(9);
            schedule.CalendarExceptions.Add(new CalendarException { Name = "Holiday", StartDate = holiday, FinishDate = holiday, Workday = false });
            Console.WriteLine("holiday {0:ddd yyyy-MM-dd}", holiday);

            DateTime start = monday.AddHours(8);
            foreach (var task in new[] { Tuple.Create("Design", 3d), Tuple.Create("Build", 5d), Tuple.Create("Test", 2d) })
            {
                var finish = (DateTime)FinishAfter.Invoke(null, new object[] { null, schedule, start, task.Item2, DurationUnits.Days });
                Console.WriteLine("{0,-7} {1} days  {2:ddd yyyy-MM-dd HH:mm} - {3:ddd yyyy-MM-dd HH:mm}", task.Item1, task.Item2, start, finish);
                // the successor starts at the next working minute after its predecessor's finish
                start = (DateTime)FinishAfter.Invoke(null, new object[] { null, schedule, finish, 1d, DurationUnits.Minutes });
                start = start.AddMinutes(-1);
                if (start.Hour == 17) start = start.Date.AddDays(1).AddHours(8);
                while (start.DayOfWeek == DayOfWeek.Saturday || start.DayOfWeek == DayOfWeek.Sunday || start.Date == holiday)
                    start = start.AddDays(1);
            }

            // the view meets its licence check, which refuses here; its nag is answered
            Exception error = null;
            var t = new Thread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms) { f.Close(); break; } };
                timer.Start();
                try { new RenvaLin(); }
                catch (Exception e) { error = e; }
                timer.Stop();
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            t.Join();
            Console.WriteLine("RenvaLin: " + (error == null ? "started" : error.GetType().Name + ": " + error.Message));
        }
    }
}
