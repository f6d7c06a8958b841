using System;
using System.Collections.Generic;
using C1.Xamarin.Forms.Calendar;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests
{
    public class C1XamarinFormsCalendarTests
    {
        public C1XamarinFormsCalendarTests()
        {
            XamarinFormsPlatform.PlatformServices.Init();
        }

        [Fact]
        public void CalendarOnAPageTakesItsBoundSelectedDateAndKeepsTheDatesInStep()
        {
            var model = new Model { Date = new DateTime(2024, 3, 5, 13, 0, 0) };
            var calendar = new C1Calendar { BindingContext = model };
            calendar.SetBinding(C1Calendar.SelectedDateProperty, nameof(Model.Date));
            var page = new ContentPage { Content = calendar };
            XamarinFormsPlatform.PlatformServices.Show(page);

            Assert.Equal(new[] { model.Date.Value }, calendar.SelectedDates);

            calendar.SelectedDates = new[] { new DateTime(2024, 4, 2, 8, 0, 0), new DateTime(2024, 4, 3) };
            Assert.Equal(new DateTime(2024, 4, 2), calendar.SelectedDate);

            calendar.SelectedDate = null;
            Assert.Null(calendar.SelectedDates);
        }

        [Fact]
        public void ClearingTheSelectedDatesClearsTheSelectedDate()
        {
            var calendar = new C1Calendar { SelectedDate = new DateTime(2024, 3, 5) };

            calendar.SelectedDates = null;
            Assert.Null(calendar.SelectedDate);

            calendar.SelectedDate = new DateTime(2024, 3, 6);
            calendar.SelectedDates = new DateTime[0];
            Assert.Null(calendar.SelectedDate);
        }

        [Fact]
        public void DisplayDateIsClampedToTheRangeAndNavigationFollowsTheViewMode()
        {
            var calendar = new C1Calendar
            {
                MinDate = new DateTime(2024, 1, 10),
                MaxDate = new DateTime(2024, 12, 20),
                DisplayDate = new DateTime(2030, 6, 1),
            };
            Assert.Equal(new DateTime(2024, 12, 20), calendar.ActualDisplayDate);
            Assert.True(calendar.CanGoBack);
            Assert.False(calendar.CanGoForward);

            calendar.ViewMode = CalendarViewMode.Year;
            Assert.False(calendar.CanGoBack);

            calendar.MaxDate = new DateTime(2023, 1, 1);
            Assert.Equal(calendar.ActualMinDate, calendar.ActualMaxDate);
        }

        [Fact]
        public void DisplayDateChangeRaisesChangingThenChanged()
        {
            var calendar = new C1Calendar();
            var events = new List<string>();
            calendar.DisplayDateChanging += (s, e) => events.Add("changing " + calendar.DisplayDate.Month);
            calendar.DisplayDateChanged += (s, e) => events.Add("changed " + calendar.DisplayDate.Month);

            calendar.DisplayDate = new DateTime(2024, 2, 1);
            calendar.DisplayDate = new DateTime(2024, 7, 1);

            Assert.Equal(new[] { "changing " + DateTime.Today.Month, "changed 2", "changing 2", "changed 7" }, events);
        }

        class Model : BindableObject
        {
            DateTime? _date;
            public DateTime? Date { get => _date; set { _date = value; OnPropertyChanged(); } }
        }
    }
}
