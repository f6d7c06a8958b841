using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using C1.iOS.Calendar;
using CoreGraphics;
using UIKit;
using Xunit;

namespace Core.Tests
{
    public class C1iOSCalendarTests
    {
        private static IEnumerable<UIView> All(UIView v) => new[] { v }.Concat(v.Subviews.SelectMany(All));

        private static string[] Texts(UIView v) => All(v).OfType<UILabel>().Where(l => !l.Hidden).Select(l => l.Text).ToArray();

        private static C1Calendar Make()
        {
            var calendar = new C1Calendar { IsAnimated = false, DisplayDate = new DateTime(2026, 2, 10), Frame = new CGRect(0, 0, 350, 400) };
            new UIView(new CGRect(0, 0, 350, 400)).AddSubview(calendar);
            calendar.LayoutIfNeeded();
            return calendar;
        }

        [Fact]
        public void CalendarLaysOutTheMonthOfItsDisplayDateWithHeaderAndWeekdays()
        {
            var calendar = Make();
            var texts = Texts(calendar);

            Assert.Contains("2026 February", texts);
            foreach (var day in Enumerable.Range(1, 28))
                Assert.Contains(day.ToString(), texts);
            var ctx = new CGContext();
            calendar.Render(ctx);
            Assert.Contains(ctx.Find("DrawText"), o => (string)o.Args[0] == "28");
        }

        [Fact]
        public void ABorderWidthWithoutABorderColorIsDrawnWithNoColor()
        {
            // the border colour's null default threw in the change callback
            var calendar = Make();
            calendar.BorderWidth = 2;
            Assert.Equal(2, (double)calendar.Layer.BorderWidth);
            Assert.Null(calendar.Layer.BorderColor);
        }

        [Fact]
        public async Task GoingForwardMovesToTheNextMonthAndRaisesDisplayDateChanged()
        {
            var calendar = Make();
            var changed = 0;
            calendar.DisplayDateChanged += (s, e) => changed++;

            await calendar.GoForwardAsync(false);

            Assert.Equal(3, calendar.DisplayDate.Month);
            Assert.Equal(1, changed);
            calendar.LayoutIfNeeded();
            var texts = Texts(calendar);
            Assert.Contains("2026 April", texts);
            Assert.DoesNotContain("2026 January", texts);
        }
    
        [Fact]
        public async Task DraggingAPageMoreThanHalfWayLeftSettlesOnTheNextMonth()
        {
            var calendar = Make();
            var pan = calendar.GestureRecognizers.OfType<UIPanGestureRecognizer>().Single();

            pan.Fire(UIGestureRecognizerState.Began, new CGPoint(300, 200));
            pan.Translation = new CGPoint(-300, 5);
            pan.Fire(UIGestureRecognizerState.Changed, new CGPoint(0, 205));
            pan.Fire(UIGestureRecognizerState.Ended);

            for (int i = 0; i < 100 && calendar.DisplayDate.Month == 2; i++)
                await Task.Delay(30);
            Assert.Equal(3, calendar.DisplayDate.Month);
        }
    }
}
