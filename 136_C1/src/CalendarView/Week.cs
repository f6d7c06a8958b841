/*
 * Holds one row of a month grid as seven slots, where a null slot marks a position with no date,
 * before the calendar's minimum supported date or after its maximum. The date constructor finds
 * the start of the week containing a date, pads the columns before it with nulls, and fills days
 * until the week ends or the maximum supported date is reached. The number-only constructor builds
 * an empty padding row. Accessors skip null slots, and indexes past the stored slots return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.CalendarView.Extensions;

namespace C1.CalendarView
{
    using System.Globalization;
    using C1.Win.Calendar;

    internal class Week : IWeek
    {
        private int _number;
        private List<IDay> _days;

        #region ctors

        public Week(int number)
        {
            _number = number;
            _days = new List<IDay>();
        }

        public Week(DateTime date, CultureInfo culture, System.Globalization.Calendar calendar, DayOfWeek starts)
        {
            // The week number comes from the calendar, using the culture's CalendarWeekRule and
            // the given first day of the week.
            _number = calendar.GetWeekOfYear(date.Date, culture.DateTimeFormat.CalendarWeekRule, starts);
            _days = new List<IDay>();

            DateTime day = GetFirstAvailableDayInWeek(date.Date, calendar, starts);
            // Normally the walk back reaches starts and the offset is 0. If it stops at the
            // calendar's minimum date, for example a Thursday with a Monday start, the offset is 3
            // and three leading null slots are added.
            int offset = day.DayOfWeekOffset(starts);

            for (int i = 0; i < offset; ++i)
                Add(null);

            bool hitMax = false;
            for (int i = offset; i < 7; ++i)
            {
                if (!hitMax)
                {
                    Add(new C1.CalendarView.Day(day, calendar));
                    // After the calendar's last supported date the remaining slots are null, so no
                    // date past it is computed.
                    if (day == calendar.MaxSupportedDateTime.Date)
                    {
                        hitMax = true;
                    }
                    else
                        day = day.AddDays(1);
                }
                else
                    Add(null);
            }
        }

        #endregion ctors

        #region properties

        public IDay FirstDay
        {
            get
            {
                foreach (var d in _days)
                    if (d != null)
                        return d;
                return null;
            }
        }

        /// <summary>
        /// Returns the day before the first null slot, so trailing nulls after the maximum date are
        /// skipped; a week whose first slot is null yields null.
        /// </summary>
        public IDay LastDay
        {
            get
            {
                IDay lastOne = null;
                foreach (var d in _days)
                {
                    if (d == null)
                        break;
                    lastOne = d;
                }
                return lastOne;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return !(_days.Count > 0);
            }
        }

        public DateTime[] Days
        {
            get
            {
                return _days.Where(day => day != null).Select(day => day.Date).ToArray();
            }
        }

        public int Number
        {
            get { return _number; }
        }

        #endregion properties

        #region item define
        public IDay this[DateTime day]
        {
            get
            {
                return _days.FirstOrDefault(x => x != null && x.Date == day);
            }
        }

        public IDay this[int i]
        {
            get { return i >= _days.Count ? null : _days[i]; }
        }

        /// <summary>
        /// Stops at the first empty week, so an empty padding row ends the search even if later
        /// weeks hold days.
        /// </summary>
        public static IWeek LastNotEmpty(IWeek[] weeks)
        {
            IWeek lst = null;
            foreach (IWeek w in weeks)
            {
                if (w.IsEmpty)
                    break;
                lst = w;
            }
            return lst;
        }

        public static IWeek FirstNotEmpty(IWeek[] weeks)
        {
            foreach (var w in weeks)
                if (w != null)
                    return w;
            return null;
        }
        #endregion item define

        #region private helper 
        /// <summary>
        /// Refuses an eighth slot and reports this by returning false.
        /// </summary>
        public bool Add(IDay day)
        {
            if (_days.Count == 7)
                return false;
            _days.Add(day);
            return true;
        }

        /// <summary>
        /// Steps back one day at a time to the week's first weekday, stopping early at the
        /// calendar's minimum supported date.
        /// </summary>
        private DateTime GetFirstAvailableDayInWeek(DateTime day, System.Globalization.Calendar calendar, DayOfWeek starts)
        {
            while (day.DayOfWeek != starts)
            {
                if (day == calendar.MinSupportedDateTime)
                    break;
                day = day.AddDays(-1);
            }
            return day;
        }
        #endregion private helper
    }
}
