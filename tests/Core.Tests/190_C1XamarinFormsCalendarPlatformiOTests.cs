using System;
using System.Threading.Tasks;
using C1.Xamarin.Forms.Calendar.Platform.iOS;
using Xunit;
using NCalendar = C1.iOS.Calendar.C1Calendar;
using XCalendar = C1.Xamarin.Forms.Calendar.C1Calendar;

namespace Core.Tests
{
    public class C1XamarinFormsCalendarPlatformiOSTests
    {
        public C1XamarinFormsCalendarPlatformiOSTests()
        {
            XamarinFormsPlatform.PlatformServices.Init();
            // the renderers take the application's name for the licence
            if (Xamarin.Forms.Application.Current == null)
                Xamarin.Forms.Application.Current = new Xamarin.Forms.Application();
        }

        static (C1CalendarRenderer, NCalendar) Render(XCalendar calendar)
        {
            var renderer = (C1CalendarRenderer)Xamarin.Forms.Platform.iOS.Platform.CreateRenderer(calendar);
            return (renderer, renderer.Control);
        }

        [Fact]
        public void RendererBindsTheFormsCalendarToTheIOSCalendarBothWays()
        {
            var calendar = new XCalendar { DisplayDate = new DateTime(2024, 3, 1), ViewMode = C1.Xamarin.Forms.Calendar.CalendarViewMode.Year };
            var (_, native) = Render(calendar);

            Assert.Equal(C1.iOS.Calendar.CalendarViewMode.Year, native.ViewMode);
            Assert.Equal(new DateTime(2024, 3, 1), native.DisplayDate);
            // no maximum on the Forms side is the native calendar's last date
            Assert.Equal(new DateTime(9998, 12, 31), native.MaxDate);

            // a change on the device flows back to the shared control (two-way bindings)
            native.DisplayDate = new DateTime(2024, 7, 1);
            Assert.Equal(new DateTime(2024, 7, 1), calendar.DisplayDate);
            native.ViewMode = C1.iOS.Calendar.CalendarViewMode.Decade;
            Assert.Equal(C1.Xamarin.Forms.Calendar.CalendarViewMode.Decade, calendar.ViewMode);

            // a one-way setting follows the Forms calendar
            calendar.ShowHeader = false;
            Assert.False(native.ShowHeader);
        }

        [Fact]
        public async Task SharedNavigationRunsOnTheIOSCalendarAndItsSelectionIsRaisedOnTheSharedOne()
        {
            var calendar = new XCalendar { DisplayDate = new DateTime(2024, 3, 1) };
            var (_, native) = Render(calendar);
            int raised = 0;
            calendar.SelectionChanged += (s, e) => raised++;

            await calendar.GoForwardAsync(false);
            Assert.Equal(4, native.DisplayDate.Month);
            Assert.Equal(4, calendar.DisplayDate.Month);

            native.SelectedDates = new[] { new DateTime(2024, 4, 9) };
            Assert.True(raised > 0);
            Assert.Equal(new DateTime(2024, 4, 9), calendar.SelectedDate);
        }

        [Fact]
        public void UnbindingStopsTheFormsSettingsReachingTheIOSCalendar()
        {
            var calendar = new XCalendar { ShowHeader = true };
            var (renderer, native) = Render(calendar);
            renderer.SetElement(null);

            calendar.ShowHeader = false;
            Assert.True(native.ShowHeader);
        }

        [Fact]
        public void ViewModesAndAnimationsMapByNameBothWays()
        {
            foreach (C1.Xamarin.Forms.Calendar.CalendarViewMode mode in Enum.GetValues(typeof(C1.Xamarin.Forms.Calendar.CalendarViewMode)))
                Assert.Equal(mode.ToString(), XCalendarViewMode.ToNative(mode).ToString());
            Assert.Equal(C1.iOS.Calendar.CalendarViewMode.Decade, XCalendarViewMode.ToNative((C1.Xamarin.Forms.Calendar.CalendarViewMode)42));
            Assert.Equal(C1.Xamarin.Forms.Calendar.CalendarViewMode.Month, XCalendarViewMode.FromNative(C1.iOS.Calendar.CalendarViewMode.Month));
            Assert.Equal(C1.iOS.Calendar.CalendarViewModeAnimationMode.ZoomOutIn,
                XCalendarViewModeAnimationMode.ToNative(C1.Xamarin.Forms.Calendar.CalendarViewModeAnimationMode.ZoomOutIn));
            Assert.Equal(C1.iOS.Calendar.CalendarOrientation.Vertical, XCalendarOrientation.ToNative(C1.Xamarin.Forms.Calendar.CalendarOrientation.Vertical));
        }
    }
}
