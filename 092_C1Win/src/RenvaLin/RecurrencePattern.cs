/*
 * Stores one recurrence rule: a step interval, a weekday flag mask, a week of the month, a day of
 * the month and a month of the year. The setters normalize the values and raise PropertyChanged,
 * and WriteXml and ReadXml round-trip them using the same default for each attribute. MatchesDate
 * checks one day against every constraint that is set, combining them with AND. A field left at
 * its neutral value (0, Everyday or NotSpecified) does not restrict the match.
 */
namespace C1.Win.RenvaLin
{
    using C1.Win.RenvaLin.Localization;
    using System.ComponentModel;
    using System.Xml;

    /// <summary>
    /// Defines the recurrence pattern.
    /// </summary>
    public class RecurrencePattern : INotifyPropertyChanged
    {
        /// <summary>
        /// Kept between 1 and 999 by the setter.
        /// </summary>
        private int _interval = 1;
        private WeekDays _weekDays = WeekDays.Everyday;
        private WeekOfMonth _weekOfMonth;
        /// <summary>
        /// 0 means any day; a positive value is an exact day number, and a negative value counts
        /// back from the month's end, so -1 is the last day.
        /// </summary>
        private int _dayOfMonth;
        /// <summary>
        /// 0 means any month; the setter turns negative values into 0.
        /// </summary>
        private int _monthOfYear;

        internal void CopyTo(object copyTo)
        {
            // The cast throws InvalidCastException for any other type. The fields are copied
            // directly, so the target raises no PropertyChanged and skips the setter
            // normalization.
            RecurrencePattern dest = (RecurrencePattern)copyTo;
            dest._interval = this._interval;
            dest._weekDays = this._weekDays;
            dest._weekOfMonth = this._weekOfMonth;
            dest._dayOfMonth = this._dayOfMonth;
            dest._monthOfYear = this._monthOfYear;
        }


        internal void WriteXml(XmlWriter w, string n)
        {
            w.WriteStartElement(n);
            // Each attribute is written together with its default, and ReadXml passes those same
            // defaults.
            XmlAttributeHelper.WriteAttrib(w, "interval", this.Interval, 1);
            XmlAttributeHelper.WriteEnumAttrib(w, "weekDays", this.WeekDays, WeekDays.Everyday);
            XmlAttributeHelper.WriteEnumAttrib(w, "weekOfMonth", this.WeekOfMonth, WeekOfMonth.NotSpecified);
            XmlAttributeHelper.WriteAttrib(w, "dayOfMonth", this.DayOfMonth, 0);
            XmlAttributeHelper.WriteAttrib(w, "monthOfYear", this.MonthOfYear, 0);
            w.WriteEndElement();
        }

        internal void ReadXml(XmlNode n)
        {
            // Reading goes through the setters, so loaded values are clamped and change events are
            // raised.
            this.Interval = XmlAttributeHelper.ReadAttrib(n, "interval", 1);
            this.WeekDays = XmlAttributeHelper.ReadEnumAttrib<WeekDays>(n, "weekDays", WeekDays.Everyday);
            this.WeekOfMonth = XmlAttributeHelper.ReadEnumAttrib<WeekOfMonth>(n, "weekOfMonth", WeekOfMonth.NotSpecified);
            this.DayOfMonth = XmlAttributeHelper.ReadAttrib(n, "dayOfMonth", 0);
            this.MonthOfYear = XmlAttributeHelper.ReadAttrib(n, "monthOfYear", 0);
        }

        /// <summary>
        /// Gets the interval value of the recurrence.
        /// The value from 1 to 999.
        /// </summary>
        [C1Description("RecurrencePattern.Interval", "Specifies the cycle step of occurrences of the recurrence.")]
        [DefaultValue(1)]
        public int Interval
        {
            get { return _interval; }
            set
            {
                // Out-of-range values are clamped, not rejected: 0 becomes 1 and 1500 becomes 999.
                // The event is raised only if the clamped value differs from the stored one.
                if (value < 1)
                    value = 1;
                else if (value > 999)
                    value = 999;
                if (_interval != value)
                {
                    _interval = value;
                    RaisePropertyChanged("Interval");
                }
            }
        }

        /// <summary>
        /// Represents the days of week when the recurrence should occur.
        /// The value combines <see cref="WeekDays"/> values with OR operator.
        /// </summary>
        [DefaultValue(WeekDays.Everyday)]
        [C1Description("RecurrencePattern.WeekDays", "Specifies the days of week when the recurrence should occur.")]
        public WeekDays WeekDays
        {
            get { return _weekDays; }
            set
            {
                if (_weekDays != value)
                {
                    _weekDays = value;
                    RaisePropertyChanged("WeekDays");
                }
            }
        }

        /// <summary>
        /// Represents the week of month when the recurrence should occur.
        /// </summary>
        [DefaultValue(WeekOfMonth.NotSpecified)]
        [C1Description("RecurrencePattern.WeekOfMonth", "Specifies the week of month when the recurrence should occur.")]
        public WeekOfMonth WeekOfMonth
        {
            get { return _weekOfMonth; }
            set
            {
                if (_weekOfMonth != value)
                {
                    _weekOfMonth = value;
                    RaisePropertyChanged("WeekOfMonth");
                }
            }
        }

        /// <summary>
        /// Represents the day of month when the recurrence should occur.
        /// </summary>
        [C1Description("RecurrencePattern.DayOfMonth", "Specifies the day of month when the recurrence should occur.")]
        [DefaultValue(0)]
        public int DayOfMonth
        {
            get { return _dayOfMonth; }
            set
            {
                // Any integer is accepted here; MatchesDate gives meaning to the sign.
                if (_dayOfMonth != value)
                {
                    _dayOfMonth = value;
                    RaisePropertyChanged("DayOfMonth");
                }
            }
        }

        /// <summary>
        /// Represents the month of year when the recurrence should occur.
        /// </summary>
        [DefaultValue(0)]
        [C1Description("RecurrencePattern.MonthOfYear", "Specifies the month of year when the recurrence should occur.")]
        public int MonthOfYear
        {
            get { return _monthOfYear; }
            set
            {
                // There is no upper bound; only negative values are clamped, to 0.
                if (value < 0)
                    value = 0;

                if (_monthOfYear != value)
                {
                    _monthOfYear = value;
                    RaisePropertyChanged("MonthOfYear");
                }
            }
        }

        /// <summary>
        /// Raised when property value changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the <see cref="E:System.ComponentModel.INotifyPropertyChanged.PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.ComponentModel.PropertyChangedEventArgs"/> that contains the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, e);
        }

        internal void RaisePropertyChanged(string p)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(p));
        }

        internal bool MatchesDate(int monthOfYear, int monthLength, int dayNumber, int weekDay)
        {
            // monthLength is the number of days in the month, and weekDay is a bit position in the
            // WeekDays mask. Any failed constraint returns false at once.
            if (_monthOfYear != 0 && monthOfYear != _monthOfYear)
                return false;
            if (_dayOfMonth > 0 && dayNumber != _dayOfMonth)
                return false;
            // A negative day is converted to a day number: -1 in a 31-day month gives 31, and -2
            // in a 30-day month gives 29.
            if (_dayOfMonth < 0 && dayNumber != _dayOfMonth + monthLength + 1)
                return false;
            // weekDay selects one flag bit; for example, weekDay 3 tests the bit with value 8.
            if (_weekDays != WeekDays.Everyday && ((int)_weekDays & (1 << weekDay)) == 0)
                return false;
            if (_weekOfMonth != WeekOfMonth.NotSpecified)
            {
                switch (_weekOfMonth)
                {
                    // First through Fourth cover fixed seven-day blocks: days up to 7, 8–14, 15–21
                    // and 22–28.
                    case WeekOfMonth.First: if (dayNumber > 7) return false; break;
                    case WeekOfMonth.Second: if (dayNumber <= 7 || dayNumber > 14) return false; break;
                    case WeekOfMonth.Third: if (dayNumber <= 14 || dayNumber > 21) return false; break;
                    case WeekOfMonth.Fourth: if (dayNumber <= 21 || dayNumber > 28) return false; break;
                    // Last accepts the final seven days of the month; in a 31-day month that is
                    // days 25 through 31.
                    case WeekOfMonth.Last: if (monthLength - dayNumber >= 7) return false; break;
                }
            }
            return true;
        }
    }
}
