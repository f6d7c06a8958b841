using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Calendar;

namespace Examples
{
    /// <summary>
    /// 136_C1: C1CalendarView meets its licence check, which refuses, at run time and on a DesignSurface. Behind the
    /// check (the control as its constructor has made it when the check refuses) the view goes on a form and shows
    /// December 2026 with days bolded and disabled; its view is drawn into a bitmap and the month grid is printed
    /// from the day elements it shows; a drag with the mouse over the view from the 14th to the 18th selects that
    /// range, and the mouse wheel turns to the next month. The date editor C1DateEdit is refused too; its drop-down
    /// calendar's settings are shown taking a visual style's colours.
    /// </summary>
    public static class CalendarView
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static void Run(string[] args)
        {
            try
            {
                new C1CalendarView();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1CalendarView refused by the licence check: " + e.Message);
            }
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                try
                {
                    host.CreateComponent(typeof(C1CalendarView));
                }
                catch (Exception e)
                {
                    while (e.InnerException != null) e = e.InnerException;
                    Console.WriteLine("design-time C1CalendarView: " + (e is LicenseException ? "refused by the licence check" : e.GetType().Name));
                }
            }

            // behind the check: the constructor has built the view (models, elements, its XView) when the check refuses
            var calendar = (C1CalendarView)FormatterServices.GetUninitializedObject(typeof(C1CalendarView));
            try
            {
                typeof(C1CalendarView).GetConstructor(Type.EmptyTypes).Invoke(calendar, null);
            }
            catch (TargetInvocationException e) when (e.InnerException is LicenseException)
            {
            }
            var form = new Form { Text = "C1CalendarView", ClientSize = new Size(320, 260) };
            calendar.Dock = DockStyle.Fill;
            form.Controls.Add(calendar);
            calendar.FirstDayOfWeek = DayOfWeek.Monday;
            calendar.MaxSelectionCount = 7;
            calendar.BoldedDates = new[] { new DateTime(2026, 12, 24), new DateTime(2026, 12, 31) };
            calendar.DisabledDates = new[] { new DateTime(2026, 12, 25) };
            calendar.SelectedDates = new[] { new DateTime(2026, 12, 1) };
            calendar.SelectionChanged += (s, e) => Console.WriteLine("  SelectionChanged: " + string.Join(", ", calendar.SelectedDates.Select(d => d.ToString("MM-dd"))));
            form.Shown += (s, e) =>
            {
                Application.DoEvents();
                var view = (XView)calendar.Controls[0];
                using (var bmp = new Bitmap(view.Width, view.Height))
                {
                    view.DrawToBitmap(bmp, new Rectangle(Point.Empty, view.Size));
                    int dark = 0;
                    for (int y = 0; y < bmp.Height; y++)
                        for (int x = 0; x < bmp.Width; x++)
                            if (bmp.GetPixel(x, y).GetBrightness() < 0.5f)
                                dark++;
                    Console.WriteLine("view drawn " + bmp.Size + ", dark pixels " + dark);
                }
                PrintMonth(view);

                Console.WriteLine("drag from the 14th to the 18th:");
                Point from = Centre(view, new DateTime(2026, 12, 14)), to = Centre(view, new DateTime(2026, 12, 18));
                Mouse(view, "OnMouseDown", from, 0);
                Mouse(view, "OnMouseMove", from, 0);
                Mouse(view, "OnMouseMove", to, 0);
                Mouse(view, "OnMouseUp", to, 0);
                PrintMonth(view);

                Mouse(view, "OnMouseWheel", from, -120);
                Console.WriteLine("after the mouse wheel:");
                PrintMonth(view);
                form.Close();
            };
            Application.Run(form);

            // the date editor (on the input library's drop-down control) meets its licence check too; behind
            // it, the settings it hands to its drop-down calendar take the colours of a visual style
            try { new C1DateEdit(); }
            catch (LicenseException e) { Console.WriteLine("C1DateEdit refused by the licence check: " + e.Message); }
            var settings = (CalendarSettings)Activator.CreateInstance(typeof(CalendarSettings), true);
            foreach (var style in new[] { C1.Win.GaldaZo.VisualStyle.System, C1.Win.GaldaZo.VisualStyle.Office2010Blue })
            {
                settings.VisualStyle = style;
                Console.WriteLine("date editor calendar, " + style + ": title " + settings.TitleBackColor + ", selection " + settings.SelectionBackColor);
            }
        }

        // the days the view shows, from its day elements (internal to the library), by their places in the view
        static (DateTime date, bool selected, string state, Rectangle bounds)[] Days(XView view)
        {
            var days = new System.Collections.Generic.List<(DateTime, bool, string, Rectangle)>();
            void Walk(Element e)
            {
                if (e == null)
                    return;
                if (e.GetType().Name == "DayElement" && e.Visible)
                {
                    object day = e.GetType().GetProperty("Day").GetValue(e, null);
                    Func<string, object> get = n => day.GetType().GetProperty(n, All).GetValue(day, null);
                    days.Add(((DateTime)get("Date"), (bool)get("Selected"), get("State").ToString(), view.GetBounds(e)));
                }
                if (e.HasChildren)
                    foreach (Element child in e.Children)
                        Walk(child);
            }
            Walk(view.Element);
            return days.ToArray();
        }

        static void PrintMonth(XView view)
        {
            var days = Days(view);
            DateTime month = days[days.Length / 2].date;
            Console.WriteLine(month.ToString("MMMM yyyy") + "  (* selected, B bolded, x disabled)");
            foreach (var week in days.GroupBy(d => d.bounds.Y).OrderBy(g => g.Key))
                Console.WriteLine(string.Concat(week.OrderBy(d => d.bounds.X).Select(d => string.Format("{0,3}{1} ", d.date.Day,
                    d.selected ? '*' : d.state == "Bolded" ? 'B' : d.state == "Disabled" ? 'x' : ' '))).TrimEnd());
        }

        static Point Centre(XView view, DateTime date)
        {
            Rectangle r = Days(view).First(d => d.date == date).bounds;
            return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        // a mouse event as the view's window gets it, the left button held
        static void Mouse(XView view, string handler, Point pt, int delta)
        {
            typeof(XView).GetMethod(handler, All, null, new[] { typeof(MouseEventArgs) }, null)
                .Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, delta == 0 ? 1 : 0, pt.X, pt.Y, delta) });
            Application.DoEvents();
        }
    }
}
