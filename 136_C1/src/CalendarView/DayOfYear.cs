using System;

namespace C1.CalendarView
{
    /// <summary>
    /// Represents a day without year.
    /// </summary>
    internal struct DayOfYear : IEquatable<DayOfYear>, IComparable<DayOfYear>
    {
        /// <summary>
        /// Month is kept within 1 to 12 and day within 1 to 31 by the constructor only; the
        /// property setters store any value. Day is never checked against the month's length.
        /// </summary>
        private int _month;
        private int _day;

        /// <summary>
        /// Initializes a new instanse of the <see cref="DayOfYear"/> struct with the specified month and day.
        /// </summary>
        /// <param name="month">The month of the new <see cref="DayOfYear"/>.</param>
        /// <param name="day">The day of the new <see cref="DayOfYear"/>.</param>
        public DayOfYear(int month, int day)
        {
            // Out-of-range parts are clamped, so (0, 40) becomes month 1, day 31.
            _month = month < 1 ? 1 : month > 12 ? 12 : month;
            _day = day < 1 ? 1 : day > 31 ? 31 : day;
        }

        /// <summary>
        /// Initializes a new instanse of the <see cref="DayOfYear"/> struct with the specified date.
        /// </summary>
        /// <param name="date">The date of the new <see cref="DayOfYear"/>.</param>
        public DayOfYear(DateTime date)
        {
            _month = date.Month;
            _day = date.Day;
        }

        /// <summary>
        /// Represents the month of this <see cref="DayOfYear"/>.
        /// </summary>
        public int Month
        {
            get { return _month; }
            set { _month = value; }
        }

        /// <summary>
        /// Represents the day of this <see cref="DayOfYear"/>.
        /// </summary>
        public int Day
        {
            get { return _day; }
            set { _day = value; }
        }

        /// <summary>
        /// Returns the minimal <see cref="DayOfYear"/> instance.
        /// </summary>
        public static DayOfYear Minimum
        {
            get { return new DayOfYear(1, 1); }
        }

        /// <summary>
        /// Returns the maximal <see cref="DayOfYear"/> instance.
        /// </summary>
        public static DayOfYear Maximum
        {
            get { return new DayOfYear(12, 31); }
        }

        #region IEquatable & IComparable implementation
        /// <summary>
        /// Returns true if the <see cref="DayOfYear"/> month and day properties are equal to the specified obj month and day properties.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool Equals(DayOfYear obj)
        {
            // Equality looks only at month and day, matching what the struct stores.
            return obj.Month == Month && obj.Day == Day;
        }

        /// <summary>
        /// Compares the current instance with a another <see cref="DayOfYear"/> instance and indicates
        /// whether the current instance precedes, follows, or occurs in the same position in the instance's.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int CompareTo(DayOfYear item)
        {
            // Orders by month first, so month 2 day 1 sorts after month 1 day 31.
            int result = _month.CompareTo(item.Month);
            if (result != 0)
                return result;
            else
                return _day.CompareTo(item.Day);
        }
        #endregion

        #region conversions
        /// <summary>
        /// Defines an explicit conversion of a specified <see cref="DayOfYear"/>
        /// to a <see cref="DateTime"/>.
        /// </summary>
        /// <param name="d">
        /// <see cref="DayOfYear"/> instance to cast.
        /// </param>
        /// <returns>
        /// Result of the conversion.
        /// </returns>
        public static explicit operator DateTime(DayOfYear d)
        {
            // The current year is used. In a non-leap year, 29 February moves forward to the next
            // leap year so the date can be built.
            int year = DateTime.Today.Year;
            if (!DateTime.IsLeapYear(year) && d.Month == 2 && d.Day == 29)
                while (!DateTime.IsLeapYear(++year)) ;
            return new DateTime(year, d.Month, d.Day);
        }

        /// <summary>
        /// Defines an explicit conversion of a specified <see cref="DateTime"/>
        /// to a <see cref="DayOfYear"/>.
        /// </summary>
        /// <param name="d">
        /// <see cref="DateTime"/> instance to cast.
        /// </param>
        /// <returns>
        /// Result of the conversion.
        /// </returns>
        public static explicit operator DayOfYear(DateTime d)
        {
            // The year and time of day are discarded.
            return new DayOfYear(d);
        }
        #endregion
    }
}
