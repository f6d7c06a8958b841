using System;

namespace C1.Win.Calendar
{
    #region Helping classes

    public class BeforeDayTooltipShowEventArgs : System.ComponentModel.CancelEventArgs
    {
        public String Text
        {
            get;
            set;
        } = string.Empty;

        internal BeforeDayTooltipShowEventArgs(DateTime day)
        {
            Day = day;
        }

        public DateTime Day { get; private set; }
    }

    public class DayFormattingEventArgs : EventArgs
    {
        public DayFormattingEventArgs(DateTime day, UI.DayStyle dayStyle)
        {
            this.Day = day;
            this.DayStyle = dayStyle;
        }

        public DateTime Day { get; private set; }
        public UI.DayStyle DayStyle { get; private set; }
    }

    public class NullableDateTimeEventArgs : EventArgs
    {
        private DateTime _date;
        private bool _dateIsNull;

        internal NullableDateTimeEventArgs(DateTime date, bool dateIsNull)
        {
            _date = date;
            _dateIsNull = dateIsNull;
        }

        public DateTime Date
        {
            get { return _date; }
        }
        public bool DateIsNull
        {
            get { return _dateIsNull; }
        }
    }

    #endregion Helping classes
}
