/*
 * Holds the date the mask segments edit, split into year, month, day and weekday of the culture's
 * own calendar. It also keeps the culture's formatting data and two flags telling segments whether
 * the day and the year come before the month in the pattern. Segments change single fields:
 * SetFields refreshes them all from a DateTime, and ToDateTime rebuilds one from year, month and
 * day.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

internal class DateContext
{
    DateTime _date;
    int _year;
    int _month;
    int _day;
    DayOfWeek _weekday;
    bool _dayInPattern;
    bool _yearInPattern;
    bool _isDirty;
    TextInfo _textInfo;
    DateTimeFormatInfo _dateTimeFormat;

    internal DateContext()
    {
        this.ApplyCulture(CultureInfo.CurrentCulture);

        // The editor starts at the earliest date the calendar supports.
        this.SetDate(this.CurrentCalendar.MinSupportedDateTime);
    }

    internal DateTime CurrentDate
    {
        get { return _date; }
        set { _date = value; }
    }
    internal int Year
    {
        get { return _year; }
        set { _year = value; }
    }
    internal int Month
    {
        get { return _month; }
        set { _month = value; }
    }
    internal int Day
    {
        get { return _day; }
        set { _day = value; }
    }
    internal DayOfWeek WeekDay
    {
        get { return _weekday; }
        set { _weekday = value; }
    }
    internal bool DayInPattern
    {
        get { return _dayInPattern; }
        set { _dayInPattern = value; }
    }
    internal bool YearInPattern
    {
        get { return _yearInPattern; }
        set { _yearInPattern = value; }
    }
    /// <summary>
    /// Set by segment steps and cleared only by SetDate.
    /// </summary>
    internal bool IsDirty
    {
        get { return _isDirty; }
        set { _isDirty = value; }
    }
    internal TextInfo CultureTextInfo
    {
        get { return _textInfo; }
        private set { _textInfo = value; }
    }
    internal DateTimeFormatInfo DateFormat
    {
        get { return _dateTimeFormat; }
        private set { _dateTimeFormat = value; }
    }
    internal Calendar CurrentCalendar
    {
        // Year, month and day numbers follow the culture's calendar, which may not be Gregorian.
        get { return this.DateFormat.Calendar; }
    }

    internal void ApplyCulture(CultureInfo cultureInfo)
    {
        this.CultureTextInfo = cultureInfo.TextInfo;
        // Works on a copy of the culture's format data.
        this.DateFormat = (DateTimeFormatInfo)cultureInfo.DateTimeFormat.Clone();
    }

    internal void SetDate(DateTime dt)
    {
        SetFields(dt);

        this.IsDirty = false;
    }

    /// <summary>
    /// Unlike SetDate, this leaves IsDirty alone; Commit uses it.
    /// </summary>
    internal void SetFields(DateTime dt)
    {
        this.CurrentDate = dt;

        Calendar calendar = this.CurrentCalendar;
        this.Year = calendar.GetYear(dt);
        this.Month = calendar.GetMonth(dt);
        this.Day = calendar.GetDayOfMonth(dt);
        this.WeekDay = calendar.GetDayOfWeek(dt);
    }

    internal DateTime ToDateTime()
    {
        // The time is zero. An impossible combination such as day 31 in a 30-day month throws
        // ArgumentOutOfRangeException, which MaskSegment.Commit catches.
        return this.CurrentCalendar.ToDateTime(this.Year,
            this.Month, this.Day, 0, 0, 0, 0, 0);
    }

    internal bool CharsEqual(char charToMatch, char charToCompare)
    {
        return (charToMatch == charToCompare
            || this.CultureTextInfo.ToUpper(charToMatch)
            == this.CultureTextInfo.ToUpper(charToCompare));
    }
}
