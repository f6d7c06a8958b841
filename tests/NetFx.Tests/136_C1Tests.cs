using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Framework;
using System.Drawing;
using C1.Win.C1Themes;
using C1.Win.Calendar;
using Xunit;

namespace NetFx.Tests
{
    /// <summary>
    /// The calendar view's jobs behind its licence check: the control on a form, as its constructor has built it when
    /// the check refuses; its model and view model, joined as C1CalendarView joins them.
    /// </summary>
    public class C1CalendarViewTests
    {
        static readonly Assembly Lib = typeof(C1CalendarView).Assembly;
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static object New(string type, params object[] args) =>
            Activator.CreateInstance(Lib.GetType(type, true), All, null, args, null);
        static object Get(object o, string name) => o.GetType().GetProperty(name, All).GetValue(o, null);
        static void Set(object o, string name, object value) => o.GetType().GetProperty(name, All).SetValue(o, value, null);
        static object Call(object o, string name, params object[] args) =>
            o.GetType().GetMethod(name, args.Select(a => a.GetType()).ToArray()).Invoke(o, args);

        static object Model()
        {
            object model = New("C1.CalendarView.CalendarModel");
            Set(model, "MinDate", new DateTime(2000, 1, 1));
            Set(model, "MaxDate", new DateTime(2099, 12, 31));
            Set(model, "FirstDayOfWeek", DayOfWeek.Monday);
            Set(model, "MaxSelectionCount", 5);
            return model;
        }

        static object ViewModel(object model, DateTime month)
        {
            object viewModel = New("C1.CalendarView.CalendarViewModel", model);
            Set(viewModel, "CurrentMonth", month);
            return viewModel;
        }

        static object DayAt(object week, int i) =>
            week.GetType().GetProperty("Item", new[] { typeof(int) }).GetValue(week, new object[] { i });

        // the days the view shows (its day elements), each with its date, whether selected and its bounds in the view
        static (DateTime Date, bool Selected, Rectangle Bounds)[] Days(XView view)
        {
            var days = new System.Collections.Generic.List<(DateTime, bool, Rectangle)>();
            void Walk(Element e)
            {
                if (e != null && e.GetType().Name == "DayElement" && e.Visible)
                {
                    object day = Get(e, "Day");
                    days.Add(((DateTime)Get(day, "Date"), (bool)Get(day, "Selected"), view.GetBounds(e)));
                }
                if (e != null && e.HasChildren)
                    foreach (Element child in e.Children)
                        Walk(child);
            }
            Walk(view.Element);
            return days.ToArray();
        }

        static void Mouse(XView view, string handler, Rectangle day, int delta = 0)
        {
            typeof(XView).GetMethod(handler, All, null, new[] { typeof(MouseEventArgs) }, null).Invoke(view,
                new object[] { new MouseEventArgs(MouseButtons.Left, 1, day.X + day.Width / 2, day.Y + day.Height / 2, delta) });
            Application.DoEvents();
        }

        [Fact]
        public void CalendarViewShowsAMonthAndADragSelectsARange()
        {
            Assert.Throws<System.ComponentModel.LicenseException>(() => new C1CalendarView());
            var calendar = (C1CalendarView)FormatterServices.GetUninitializedObject(typeof(C1CalendarView));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(C1CalendarView).GetConstructor(Type.EmptyTypes).Invoke(calendar, null));
            Assert.IsType<System.ComponentModel.LicenseException>(e.InnerException);
            using (var form = new Form { ClientSize = new Size(320, 260) })
            {
                calendar.Dock = DockStyle.Fill;
                form.Controls.Add(calendar);
                calendar.FirstDayOfWeek = DayOfWeek.Monday;
                calendar.MaxSelectionCount = 7;
                calendar.DisabledDates = new[] { new DateTime(2026, 12, 16) };
                calendar.SelectedDates = new[] { new DateTime(2026, 12, 1) };
                int changes = 0;
                calendar.SelectionChanged += (s, a) => changes++;
                form.Show();
                Application.DoEvents();
                var view = (XView)calendar.Controls[0];
                var days = Days(view);
                Assert.Equal(42, days.Length);
                Assert.Equal(new DateTime(2026, 11, 30), days.OrderBy(d => d.Bounds.Y).ThenBy(d => d.Bounds.X).First().Date);
                Assert.Equal(new[] { new DateTime(2026, 12, 1) }, days.Where(d => d.Selected).Select(d => d.Date));

                // pressed on the 14th, moved to the 18th with the button held, let go: the range but its disabled day
                Rectangle At(int day) => days.Single(d => d.Date == new DateTime(2026, 12, day)).Bounds;
                Mouse(view, "OnMouseDown", At(14));
                Mouse(view, "OnMouseMove", At(14));
                Mouse(view, "OnMouseMove", At(18));
                Mouse(view, "OnMouseUp", At(18));
                Assert.Equal(new[] { 14, 15, 17, 18 }, calendar.SelectedDates.Select(d => d.Day));
                Assert.Equal(new[] { 14, 15, 17, 18 }, Days(view).Where(d => d.Selected).Select(d => d.Date.Day));
                Assert.Equal(2, changes);

                // a move without the drag selects nothing more; the wheel turns to the next month
                Mouse(view, "OnMouseMove", At(20));
                Assert.Equal(4, calendar.SelectedDates.Length);
                Mouse(view, "OnMouseWheel", At(20), -120);
                Assert.Contains(Days(view), d => d.Date == new DateTime(2027, 1, 31));
            }
        }

        [Fact]
        public void MonthIsShownAsSixWeeksFromTheFirstDayOfWeek()
        {
            object model = Model();
            var weeks = (Array)Call(ViewModel(model, new DateTime(2026, 12, 1)), "GetWeeks", new DateTime(2026, 12, 1));
            Assert.Equal(6, weeks.Length);
            Assert.Equal(new DateTime(2026, 11, 30), (DateTime)Get(DayAt(weeks.GetValue(0), 0), "Date"));
            Assert.Equal(new DateTime(2026, 12, 6), (DateTime)Get(DayAt(weeks.GetValue(0), 6), "Date"));

            // the element that draws the calendar builds its month from the same view model
            object themes = New("C1.Win.Calendar.UI.CalendarThemeProvider");
            object viewModel = ViewModel(model, new DateTime(2026, 12, 1));
            object days = New("C1.Win.Calendar.UI.DayViewModel", viewModel, model, themes);
            var element = (C1.Framework.Element)New("C1.Win.Calendar.UI.CalendarElement", viewModel, days, themes);
            Assert.NotEmpty(element.Children.Cast<object>());
        }

        [Fact]
        public void SelectionKeepsToItsLimitAndSkipsDisabledDays()
        {
            object model = Model();
            Set(model, "DisabledDates", new[] { new DateTime(2026, 12, 16) });
            Call(model, "SelectRange", new DateTime(2026, 12, 14), new DateTime(2026, 12, 31));
            var selected = (DateTime[])Get(model, "SelectedDates");
            Assert.Equal(new[] { 14, 15, 17, 18, 19 }, selected.Select(d => d.Day));

            // a full selection takes no more days; switching a selected day off frees a place
            Call(model, "AddSelection", new DateTime(2026, 12, 20));
            Assert.Equal(5, ((DateTime[])Get(model, "SelectedDates")).Length);
            Call(model, "SwitchDaySelection", new DateTime(2026, 12, 15));
            Call(model, "AddSelection", new DateTime(2026, 12, 20));
            Assert.Equal(new[] { 14, 17, 18, 19, 20 }, ((DateTime[])Get(model, "SelectedDates")).Select(d => d.Day));

            // disabling a selected day takes it out of the selection
            Set(model, "DisabledDates", new[] { new DateTime(2026, 12, 17) });
            Assert.DoesNotContain(new DateTime(2026, 12, 17), (DateTime[])Get(model, "SelectedDates"));
        }

        [Fact]
        public void BoldedDaysAreMarkedAndDisabledDaysAndRangeWinOverThem()
        {
            object model = Model();
            Set(model, "BoldedDates", new[] { new DateTime(2026, 12, 24), new DateTime(2026, 12, 25) });
            Set(model, "AnnuallyBoldedDates", new[] { new DateTime(2000, 1, 1) });
            Set(model, "DisabledDates", new[] { new DateTime(2026, 12, 25) });
            Func<DateTime, string> state = d => Get(Call(model, "GetDay", d), "State").ToString();
            Assert.Equal("Bolded", state(new DateTime(2026, 12, 24)));
            Assert.Equal("Disabled", state(new DateTime(2026, 12, 25)));
            Assert.Equal("Ordinary", state(new DateTime(2026, 12, 26)));
            Assert.Equal("Bolded", state(new DateTime(2031, 1, 1)));
            Assert.Equal("Disabled", state(new DateTime(1999, 12, 31)));
        }

        [Fact]
        public void ALeapDayBoldedEachYearIsLeftOutOfAYearWithoutOne()
        {
            object model = Model();
            Set(model, "AnnuallyBoldedDates", new[] { new DateTime(2000, 2, 29), new DateTime(2000, 2, 14) });
            object viewModel = ViewModel(model, new DateTime(2027, 2, 1));
            Assert.Equal(new[] { new DateTime(2027, 2, 14) }, (DateTime[])Get(viewModel, "AnnuallyBoldedDates"));
        }

        [Fact]
        public void NextMonthMovesTheSelectionToTheSameDayByTheSelectionRule()
        {
            object model = Model();
            Call(model, "SelectRange", new DateTime(2026, 10, 30), new DateTime(2026, 10, 31));
            object viewModel = ViewModel(model, new DateTime(2026, 10, 1));
            Set(viewModel, "SelectionRule", Enum.Parse(Lib.GetType("C1.CalendarView.SelectionRule"), "EnumerationSameDay"));
            Call(viewModel, "NextMonth");
            Assert.Equal(new DateTime(2026, 11, 1), (DateTime)Get(viewModel, "CurrentMonth"));
            // two days from the 30th of a 30-day month run backward from its last day
            Assert.Equal(new[] { 29, 30 }, ((DateTime[])Get(model, "SelectedDates")).Select(d => d.Day));
        }
    

        [Fact]
        public void ThemeGivesTheCalendarItsColorsAndNoThemeRestoresTheDefaults()
        {
            // a theme with the calendar's items, as the theme controller hands it to C1CalendarView.ThemeChanged
            var theme = (C1Theme)C1Theme.Template.Clone();
            ThemeItem parent = theme;
            foreach (string name in new[] { "C1CalendarView", "C1CalendarViewStyles", "Common" })
            {
                var item = new ThemeItem(name);
                parent.Children.AddInt(item);
                parent = item;
            }
            var border = new ColorProp { Name = "BorderColor" };
            parent.Children.AddInt(border);
            border.Value = Color.Navy;

            object themes = New("C1.Win.Calendar.UI.CalendarThemeProvider");
            Set(themes, "ControlFont", SystemFonts.DefaultFont);
            Func<Color> borderColor = () => (Color)Get(Get(Get(themes, "CurrentTheme"), "Common"), "BorderColor");
            Color before = borderColor();
            Call(themes, "ApplyTheme", (object)theme);
            Assert.Equal(Color.Navy.ToArgb(), borderColor().ToArgb());
            themes.GetType().GetMethod("ApplyTheme").Invoke(themes, new object[] { null });
            Assert.Equal(before.ToArgb(), borderColor().ToArgb());
        }
    
        [Fact]
        public void DateEditIsRefusedAndItsCalendarSettingsFollowTheVisualStyle()
        {
            Assert.Throws<System.ComponentModel.LicenseException>(() => new C1DateEdit());

            // behind the check: the settings the date editor hands to its drop-down calendar
            var settings = (CalendarSettings)New("C1.Win.Calendar.CalendarSettings");
            Color system = settings.SelectionBackColor, systemTitle = settings.TitleBackColor;
            settings.VisualStyle = C1.Win.GaldaZo.VisualStyle.Office2010Blue;
            Assert.NotEqual(system.ToArgb(), settings.SelectionBackColor.ToArgb());
            Assert.NotEqual(systemTitle.ToArgb(), settings.TitleBackColor.ToArgb());

            // a colour the style would not give switches the settings to Custom and stays; the next style
            // gives all its colours again
            settings.SelectionBackColor = Color.Orange;
            Assert.Equal(C1.Win.GaldaZo.VisualStyle.Custom, settings.VisualStyle);
            Assert.Equal(Color.Orange, settings.SelectionBackColor);
            settings.VisualStyle = C1.Win.GaldaZo.VisualStyle.System;
            Assert.Equal(system.ToArgb(), settings.SelectionBackColor.ToArgb());
            Assert.Equal(systemTitle.ToArgb(), settings.TitleBackColor.ToArgb());
        }
    }
}
