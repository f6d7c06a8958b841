/*
 * Holds a mutable start and end pair and reports whether it spans whole days.
 */
using System;

namespace C1.Xaml.Schedule
{
    public class DateTimeInterval
    {
        private DateTime _start;
        private DateTime _end;
        public DateTimeInterval(DateTime start, DateTime end)
        {
            _start = start;
            _end = end;
        }
        public DateTime Start
        {
            get { return _start; }
            set { _start = value; }
        }
        public DateTime End
        {
            get { return _end; }
            set { _end = value; }
        }
        /// <summary>
        /// True only when end is after start and both fall exactly on midnight, such as 00:00 to
        /// 00:00 two days later.
        /// </summary>
        public bool IsFullDay 
        {
            get { return _end > _start && _start == _start.Date && _end == _end.Date; }
        }
    }
}
