using System;
using System.Threading.Tasks;
using Android.App;
using C1.Xamarin.Forms.Calendar.Platform.Android;
using Xunit;
using NCalendar = C1.Android.Calendar.C1Calendar;
using XCalendar = C1.Xamarin.Forms.Calendar.C1Calendar;

namespace Core.Tests
{
    public class C1XamarinFormsCalendarPlatformAndroidTests
    {
        readonly Activity activity = new Activity();

        public C1XamarinFormsCalendarPlatformAndroidTests()
        {
            Application.Context = activity;
            XamarinFormsPlatform.PlatformServices.Init();
            // the renderers take the application's name for the licence
            if (Xamarin.Forms.Application.Current == null)
                Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();
        }

        (C1CalendarRenderer, NCalendar) Render(XCalendar calendar)
        {
            var renderer = (C1CalendarRenderer)Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(calendar, activity);
            return (renderer, renderer.Control);
        }

        [Fact]
        public void RendererBindsTheFormsCalendarToTheAndroidCalendarBothWays()
        {
            var calendar = new XCalendar { DisplayDate = new DateTime(2024, 3, 1), ViewMode = C1.Xamarin.Forms.Calendar.CalendarViewMode.Year };
            var (_, native) = Render(calendar);

            Assert.Equal(C1.Android.Calendar.CalendarViewMode.Year, native.ViewMode);
            Assert.Equal(new DateTime(2024, 3, 1), native.DisplayDate);
            Assert.Equal(new DateTime(9998, 12, 31), native.MaxDate);

            // a change on the device flows back to the shared control
            native.DisplayDate = new DateTime(2024, 7, 1);
            Assert.Equal(new DateTime(2024, 7, 1), calendar.DisplayDate);
            native.ViewMode = C1.Android.Calendar.CalendarViewMode.Decade;
            Assert.Equal(C1.Xamarin.Forms.Calendar.CalendarViewMode.Decade, calendar.ViewMode);

            calendar.FlowDirection = Xamarin.Forms.FlowDirection.RightToLeft;
            Assert.Equal(Android.Views.LayoutDirection.Rtl, native.LayoutDirection);
        }

        [Fact]
        public async Task SharedNavigationRunsOnTheAndroidCalendarAndItsSelectionIsRaisedOnTheSharedOne()
        {
            var calendar = new XCalendar { DisplayDate = new DateTime(2024, 3, 1) };
            var (_, native) = Render(calendar);
            DateTime[] selected = null;
            calendar.SelectionChanged += (s, e) => selected = new[] { calendar.SelectedDate.Value };

            await calendar.GoForwardAsync(false);
            Assert.Equal(4, native.DisplayDate.Month);
            Assert.Equal(4, calendar.DisplayDate.Month);

            native.SelectedDates = new[] { new DateTime(2024, 4, 9) };
            Assert.Equal(new[] { new DateTime(2024, 4, 9) }, selected);
        }
    }
}
