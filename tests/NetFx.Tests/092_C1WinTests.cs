using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using C1.Win.RenvaLin;
using Xunit;

namespace NetFx.Tests
{
    /// <summary>
    /// The Gantt view's calendar-exception recurrence (C1.Win.RenvaLin.RecurrencePattern in C1.Win.RenvaLin.4): the
    /// rule by which a custom calendar's exception covers a day (CalendarException asks it for each date), and its
    /// XML form in the view's saved layout. The control and the rest of its task model are not built yet.
    /// </summary>
    public class RenvaLinRecurrencePatternTests
    {
        static bool Matches(RecurrencePattern p, int month, int monthLength, int day, System.DayOfWeek weekDay)
        {
            return (bool)typeof(RecurrencePattern).GetMethod("MatchesDate", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(p, new object[] { month, monthLength, day, (int)weekDay });
        }

        [Fact]
        public void LastFridayOfAMonthIsCoveredAndNoOtherDay()
        {
            var p = new RecurrencePattern { WeekDays = WeekDays.Friday, WeekOfMonth = WeekOfMonth.Last };
            // November 2026: 30 days, Fridays on the 6th, 13th, 20th and 27th
            Assert.True(Matches(p, 11, 30, 27, System.DayOfWeek.Friday));
            Assert.False(Matches(p, 11, 30, 20, System.DayOfWeek.Friday));
            Assert.False(Matches(p, 11, 30, 26, System.DayOfWeek.Thursday));
        }

        [Fact]
        public void NegativeDayCountsFromTheMonthsEndAndMonthRestrictsTheYear()
        {
            var p = new RecurrencePattern { DayOfMonth = -1, MonthOfYear = 12 };
            Assert.True(Matches(p, 12, 31, 31, System.DayOfWeek.Thursday));
            Assert.False(Matches(p, 12, 31, 30, System.DayOfWeek.Wednesday));
            Assert.False(Matches(p, 11, 30, 30, System.DayOfWeek.Monday));
        }

        [Fact]
        public void PatternKeepsItsRulesThroughItsXml()
        {
            var p = new RecurrencePattern { Interval = 2, WeekDays = WeekDays.Monday | WeekDays.Wednesday, WeekOfMonth = WeekOfMonth.Second };
            var sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb))
                typeof(RecurrencePattern).GetMethod("WriteXml", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(p, new object[] { w, "pattern" });
            var doc = new XmlDocument();
            doc.LoadXml(sb.ToString());

            var read = new RecurrencePattern();
            typeof(RecurrencePattern).GetMethod("ReadXml", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(read, new object[] { doc.DocumentElement });
            Assert.Equal(2, read.Interval);
            Assert.Equal(WeekDays.Monday | WeekDays.Wednesday, read.WeekDays);
            Assert.True(Matches(read, 3, 31, 9, System.DayOfWeek.Monday));
            Assert.False(Matches(read, 3, 31, 2, System.DayOfWeek.Monday));
        }
    }
}
