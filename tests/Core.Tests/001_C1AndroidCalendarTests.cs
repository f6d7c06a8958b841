using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.Views;
using C1.Android.Calendar;
using Xunit;

namespace Core.Tests
{
    public class C1AndroidCalendarTests
    {
        readonly Activity activity = new Activity();

        public C1AndroidCalendarTests()
        {
            Application.Context = activity;
        }

        C1Calendar Shown(C1Calendar calendar, int width = 350, int height = 400)
        {
            activity.SetContentView(calendar);
            calendar.Measure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly));
            calendar.Layout(0, 0, width, height);
            return calendar;
        }

        static string DrawnTexts(View view)
        {
            var canvas = new Canvas();
            view.Draw(canvas);
            return "|" + string.Join("|", canvas.Calls.Where(c => c.Method == "DrawText").Select(c => c.Text)) + "|";
        }

        static string Days(int from, int to) => string.Join("|", Enumerable.Range(from, to - from + 1));

        [Fact]
        public void CalendarDrawsTheMonthOfItsDisplayDateInSixWeeks()
        {
            var calendar = Shown(new C1Calendar(Application.Context) { DisplayDate = new DateTime(2024, 2, 10) });

            var texts = DrawnTexts(calendar);

            Assert.Contains("|2024 February|", texts);
            Assert.Contains("|Sun|Mon|Tue|Wed|Thu|Fri|Sat|", texts);
            // from the Sunday before the 1st to the Saturday of the sixth week
            Assert.Contains($"|{Days(28, 31)}|{Days(1, 29)}|{Days(1, 9)}|", texts);
        }

        [Fact]
        public void ATapOnADaySelectsIt()
        {
            var calendar = Shown(new C1Calendar(Application.Context) { DisplayDate = new DateTime(2024, 2, 10) });
            DateTime? selected = null;
            calendar.SelectionChanged += (s, e) => selected = calendar.SelectedDate;

            // third week, fourth column: Wednesday the 14th
            calendar.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 175, 240));
            calendar.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 175, 240));

            Assert.Equal(new DateTime(2024, 2, 14), selected);
            Assert.Equal(new DateTime(2024, 2, 14), calendar.SelectedDate);
        }

        [Fact]
        public async Task GoingForwardShowsTheNextMonth()
        {
            var calendar = Shown(new C1Calendar(Application.Context) { DisplayDate = new DateTime(2024, 2, 10) });

            await calendar.GoForwardAsync(false);

            Assert.Equal(3, calendar.DisplayDate.Month);
            // the month before and the month after are laid beside it, ready to slide in
            var texts = DrawnTexts(calendar);
            Assert.Contains("|2024 February|", texts);
            Assert.Contains("|2024 March|", texts);
            Assert.Contains("|2024 April|", texts);
            Assert.DoesNotContain("|2024 January|", texts);
        }
    
        [Fact]
        public void SwipingPastHalfAMonthSnapsToTheNextOneOnTheFollowingFrames()
        {
            var calendar = Shown(new C1Calendar(Application.Context) { DisplayDate = new DateTime(2024, 2, 10) });

            calendar.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 300, 240));
            calendar.DispatchTouchEvent(new MotionEvent(MotionEventActions.Move, 200, 240));
            calendar.DispatchTouchEvent(new MotionEvent(MotionEventActions.Move, 80, 240));
            calendar.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 80, 240));
            Assert.Equal(2, calendar.DisplayDate.Month);

            for (int frame = 0; frame < 200 && calendar.DisplayDate.Month == 2; frame++)
                Choreographer.Instance.DoFrame(frame * 16_000_000L);

            Assert.Equal(3, calendar.DisplayDate.Month);
        }

        // In the decade view a tap on a year opens it on the display date's day; the 29th of February becomes the 28th
        // in a year that is no leap year.
        [Fact]
        public async Task ATapOnAYearOfTheDecadeOpensItOnTheNearestDay()
        {
            var calendar = Shown(new C1Calendar(Application.Context) { DisplayDate = new DateTime(2024, 2, 29), IsAnimated = false });
            await calendar.ChangeViewModeAsync(CalendarViewMode.Decade, null, false);
            Shown(calendar);

            // 2023: the fourth year of the first row, below the header
            calendar.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 300, 140));
            calendar.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 300, 140));

            for (int i = 0; i < 100 && calendar.ViewMode != CalendarViewMode.Year; i++)
                await Task.Delay(20);
            Assert.Equal(CalendarViewMode.Year, calendar.ViewMode);
            Assert.Equal(new DateTime(2023, 2, 28), calendar.DisplayDate);
        }
    }
}
