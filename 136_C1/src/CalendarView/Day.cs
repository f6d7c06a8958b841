/*
 * Represents one calendar cell: a date with no time part, the day number shown for it, and its
 * display flags. Selection and state are linked, so a disabled day cannot become selected, and
 * disabling a selected day clears its selection.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace C1.CalendarView
{
    using System.Globalization;
    using C1.CalendarView.Extensions;
    using C1.Win.Calendar;

    internal class Day : IDay
    {
        private bool _selected;
        private DayState _state;
        private bool _isVisible;
        private int _number;

        #region ctor

        /// <summary>
        /// Constructs Day object.
        /// </summary>
        /// <param name="date">Date. Time component will be ignored.</param>
        /// <param name="calendar">Calendar for calculation Day Number of LocalCalendar-specific dates, if Year is not Gregorian.</param>
        internal Day(DateTime date, Calendar calendar = null)
        {
            // The time of day is dropped. The shown number comes from the calendar's
            // GetDayOfMonth; without a calendar it stays 0, so Name returns "0".
            Date = date.Date.Date;
            _state = DayState.Ordinary;
            _isVisible = true;
            if (calendar != null)
                _number =calendar.GetDayOfMonth(date);
        }
        #endregion ctor

        #region public
        public string Name
        {
            get { return _number.ToString(); }
        }
       
        public DateTime Date { get; private set; }

        public bool IsHoliday { get; set; }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        public bool IsDefault
        {
            get 
            {
                // A day counts as default only when its state is Ordinary and it is not selected.
                return (State == DayState.Ordinary && (!Selected));
            }
        }

        public DayState State
        {
            get { return _state; }
            set 
            {
                if (_state != value)
                {
                    _state = value;
                    if (_state == DayState.Disabled && _selected)
                        _selected = false;
                }
                
            }
        }

        public bool IsWeekend
        {
            get
            {
                // Weekend means Saturday and Sunday by the Gregorian DayOfWeek, whatever the
                // culture or calendar.
                var dow = Date.DayOfWeek;
                return (dow == DayOfWeek.Sunday) || (dow == DayOfWeek.Saturday);
            }
        }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected != value && State!= DayState.Disabled )
                {
                    _selected = value;
                }
            }
        }
        /// <summary>
        /// State is copied before Selected. If the state becomes Disabled, the selection is cleared
        /// and the following Selected assignment is ignored; if it leaves Disabled, the copied
        /// selection can take effect. The shown number is not copied.
        /// </summary>
        public void Merge(IDay day)
        {
            State = day.State;
            Selected = day.Selected;
            IsHoliday = day.IsHoliday;
            Date = day.Date;
        }
        public override string ToString()
        {
            return Date.ToString();
        }
    }

    #endregion public

}
