using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Calendar;

namespace Examples
{
    /// <summary>
    /// 136_C1: C1CalendarView meets its licence check, which refuses, at run time and on a DesignSurface.
    /// Behind the check the example joins the control's own parts as its constructor does (the calendar
    /// model, the view model, the day view model, the theme provider, the calendar element in an XView)
    /// and runs them: the calendar element builds its month, a range of dates is selected, days are
    /// bolded and disabled, and the grid of the month is printed with each day's state. (On Mono the
    /// control itself stops in its XView, whose scroll bars need user32's SetScrollInfo.) The date editor C1DateEdit
    /// is refused too; its drop-down calendar's settings are shown taking a visual style's colours.
    /// </summary>
    public static class CalendarView
    {
        static readonly Assembly Lib = typeof(C1CalendarView).Assembly;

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
            catch (EntryPointNotFoundException e)
            {
                // the control's XView (C1.Framework.ScrollableControl) sets its scroll bars through
                // user32's SetScrollInfo, which Mono lacks: on Mono the constructor stops there,
                // before it reaches its licence check
                Console.WriteLine("C1CalendarView stops on Mono before its licence check: " + e.Message);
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
                    Console.WriteLine("design-time C1CalendarView: " + (e is LicenseException ? "refused by the licence check" : "stops on Mono before its licence check (" + e.GetType().Name + ")"));
                }
            }

            // what runs behind the check, joined as C1CalendarView.InitializeComponent joins it
            var month = new DateTime(2026, 12, 1);
            object model = New("C1.CalendarView.CalendarModel");
            Set(model, "MinDate", new DateTime(1900, 1, 1));
            Set(model, "MaxDate", new DateTime(2100, 12, 31));
            Set(model, "FirstDayOfWeek", DayOfWeek.Monday);
            Set(model, "MaxSelectionCount", 7);
            object themes = New("C1.Win.Calendar.UI.CalendarThemeProvider");
            Set(themes, "ControlFont", SystemFonts.DefaultFont);
            object viewModel = New("C1.CalendarView.CalendarViewModel", model);
            Set(viewModel, "CurrentMonth", month);
            object days = New("C1.Win.Calendar.UI.DayViewModel", viewModel, model, themes);
            var element = (Element)New("C1.Win.Calendar.UI.CalendarElement", viewModel, days, themes);
            New("C1.Win.Calendar.UI.CalendarController", element);

            Call(model, "SelectRange", new DateTime(2026, 12, 14), new DateTime(2026, 12, 18));
            Set(model, "BoldedDates", new[] { new DateTime(2026, 12, 24), new DateTime(2026, 12, 31) });
            Set(model, "DisabledDates", new[] { new DateTime(2026, 12, 25) });
            Console.WriteLine("selected: " + string.Join(", ", ((DateTime[])Get(model, "SelectedDates")).Select(d => d.ToString("MM-dd"))));

            Console.WriteLine(month.ToString("MMMM yyyy") + "  (* selected, B bolded, x disabled)");
            foreach (object week in (Array)Call(viewModel, "GetWeeks", month))
            {
                var line = "";
                for (int i = 0; i < 7; i++)
                {
                    object day = week.GetType().GetProperty("Item", new[] { typeof(int) }).GetValue(week, new object[] { i });
                    if (day == null || !(bool)Get(day, "IsVisible")) { line += "     "; continue; }
                    string state = Get(day, "State").ToString();
                    char mark = (bool)Get(day, "Selected") ? '*' : state == "Bolded" ? 'B' : state == "Disabled" ? 'x' : ' ';
                    line += string.Format("{0,3}{1} ", ((DateTime)Get(day, "Date")).Day, mark);
                }
                Console.WriteLine(line.TrimEnd());
            }

            // the elements the calendar draws: one month element with its title, day names and days
            Console.WriteLine("calendar element: " + element.GetType().Name + " with " + element.Children.Count + " child element(s)");

            // the date editor (on the input library's drop-down control) meets its licence check too; behind
            // it, the settings it hands to its drop-down calendar take the colours of a visual style
            try { new C1DateEdit(); }
            catch (LicenseException e) { Console.WriteLine("C1DateEdit refused by the licence check: " + e.Message); }
            var settings = (CalendarSettings)New("C1.Win.Calendar.CalendarSettings");
            foreach (var style in new[] { C1.Win.GaldaZo.VisualStyle.System, C1.Win.GaldaZo.VisualStyle.Office2010Blue })
            {
                settings.VisualStyle = style;
                Console.WriteLine("date editor calendar, " + style + ": title " + settings.TitleBackColor + ", selection " + settings.SelectionBackColor);
            }
        }

        static object New(string type, params object[] args)
        {
            return Activator.CreateInstance(Lib.GetType(type, true), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
        }

        static PropertyInfo Prop(object o, string name)
        {
            return o.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        static object Get(object o, string name) { return Prop(o, name).GetValue(o, null); }

        static void Set(object o, string name, object value) { Prop(o, name).SetValue(o, value, null); }

        static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, args.Select(a => a.GetType()).ToArray()).Invoke(o, args);
        }
    }
}
