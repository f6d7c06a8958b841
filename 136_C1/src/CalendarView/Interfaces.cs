using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace C1.CalendarView
{
    // The contracts and enumerations of the calendar model, which no part holds: written from their
    // implementations (Day, Week, CalendarModel, CalendarViewModel) and their callers (the calendar
    // elements, C1CalendarView).

    /// <summary>The state of a day in the calendar grid.</summary>
    public enum DayState
    {
        Ordinary,
        Bolded,
        Disabled
    }

    /// <summary>How the selection follows when another month is shown.</summary>
    public enum SelectionRule
    {
        /// <summary>The selection stays as it is.</summary>
        EnumerationNone,
        /// <summary>The selection moves to the same day of the month shown.</summary>
        EnumerationSameDay,
        /// <summary>The selection moves to the first days of the first month shown.</summary>
        EnumerationFirstDay,
        /// <summary>The selection moves to the last days of the last month shown.</summary>
        EnumerationLastDays
    }

    /// <summary>How the month and year of a month title are picked.</summary>
    public enum SelectionType
    {
        /// <summary>The month from a list, the year in a field.</summary>
        Field,
        /// <summary>The month and the year from lists.</summary>
        List
    }

    /// <summary>The side where a title stands; MonthYear and MonthYearEra order the pickers of a month title.</summary>
    public enum Position
    {
        Top,
        Bottom,
        Left,
        Right,
        MonthYear,
        MonthYearEra
    }

    /// <summary>The way the calendar moved to another month.</summary>
    public enum NavigationType
    {
        Next,
        Previous,
        Far
    }

    /// <summary>One day of the calendar grid.</summary>
    internal interface IDay
    {
        string Name { get; }
        DateTime Date { get; }
        bool IsHoliday { get; set; }
        bool IsVisible { get; set; }
        bool IsDefault { get; }
        DayState State { get; set; }
        bool IsWeekend { get; }
        bool Selected { get; set; }
        void Merge(IDay day);
    }

    /// <summary>One row of the calendar grid.</summary>
    internal interface IWeek
    {
        IDay FirstDay { get; }
        IDay LastDay { get; }
        bool IsEmpty { get; }
        DateTime[] Days { get; }
        int Number { get; }
        IDay this[DateTime day] { get; }
        IDay this[int i] { get; }
        bool Add(IDay day);
    }

    /// <summary>The dates and rules of a calendar: range, culture, selection, bolded and disabled days.</summary>
    internal interface ICalendarProperties : INotifyPropertyChanged
    {
        WorkDays WorkDays { get; set; }
        DateHelper DateHelper { get; }
        DateTime MinDate { get; set; }
        DateTime MaxDate { get; set; }
        DayOfWeek FirstDayOfWeek { get; set; }
        CalendarWeekRule CalendarWeekRule { get; set; }
        int MaxSelectionCount { get; set; }
        DateTime[] SelectedDates { get; set; }
        DateTime[] DisabledDates { get; set; }
        DateTime[] BoldedDates { get; set; }
        DateTime[] AnnuallyBoldedDates { get; set; }
        Calendar Calendar { get; set; }
        CultureInfo CurrentCulture { get; set; }
        bool IsBusy { get; }
        DateTime AdjustDate(DateTime date);
        int GetWeekOfYear(DateTime date);
        IDay GetDay(DateTime day);
        IDay GetDay(IDay day);
        void SelectDay(DateTime day);
        void SelectWeek(IWeek week);
        void SelectRange(DateTime first, DateTime last);
        void AddSelection(DateTime day);
        void AddSelection(IWeek week);
        void SwitchDaySelection(DateTime date);
        DateTime[] GetAnnuallyBoldedDatesInRange(DateTime start, DateTime end);
    }

    /// <summary>What the calendar shows: the months, their weeks and titles, and the navigation between them.</summary>
    internal interface ICalendarViewModel : INotifyPropertyChanged
    {
        event EventHandler<C1.Win.Calendar.DayFormattingEventArgs> DayFormatting;
        event EventHandler<C1.Win.Calendar.BeforeDayTooltipShowEventArgs> BeforeDayTooltipShow;
        void OnDayFormatting(C1.Win.Calendar.DayFormattingEventArgs e);
        void OnBeforeDayTooltipShow(C1.Win.Calendar.BeforeDayTooltipShowEventArgs e);
        DateHelper DateHelper { get; }
        DateTime MaxDate { get; }
        DateTime MinDate { get; }
        DateTime CurrentDay { get; set; }
        SelectionRule SelectionRule { get; set; }
        string TodayText { get; }
        string TodayFormat { get; set; }
        int DayNameLength { get; set; }
        string CaptionFormat { get; set; }
        DateTime[] AnnuallyBoldedDates { get; }
        int RealCalendarDimensions { get; set; }
        Dictionary<int, AltName> Eras { get; }
        IDay LastDay { get; }
        IDay FirstDay { get; }
        int CalendarDimensions { get; set; }
        SelectionType PeriodSelectionType { get; set; }
        bool AutoSize { get; set; }
        ICalendarProperties CalendarInfo { get; }
        bool ShowToday { get; set; }
        bool RightToLeft { get; set; }
        bool RightToLeftLayout { get; set; }
        bool ShowArrowButtons { get; set; }
        bool ShowWeekNumbers { get; set; }
        bool VerticalOrientationLayout { get; set; }
        int CurrentMonthDisplayOffset { get; set; }
        Position MonthTitlePosition { get; set; }
        Position DayTitlePosition { get; set; }
        DateTime CurrentMonth { get; set; }
        bool IsEraSupported { get; }
        AltName UnknownEraName { get; }
        DateTime AdjustDate(DateTime date);
        DateTime FirstDayInMonth(DateTime date);
        DateTime LastDayInMonth(DateTime date);
        void DoEnumerationSameDay(NavigationType type);
        bool CheckMonth(IWeek[] weeks, DateTime month);
        IWeek[] GetWeeks(DateTime month);
        AltName[] GetDayOfWeekNames();
        int NextMonth();
        int PrevMonth();
        bool IsArrowEnabled(bool isNext);
        int GetMinYearOfEra(DateTime month);
        int GetMaxYearOfEra(DateTime month);
        AltName[] GetMonthNames();
        int GetYear(DateTime year);
        DateTime ChangeYear(DateTime date, int year);
        DateTime ChangeEra(DateTime date, int era);
        DateTime FirstMonthInEra(int era);
        int GetEra(DateTime date);
        C1.Globalization.EraInfo GetEraInfo(int era);
        DateTime AddMonths(DateTime date, int months);
    }
}
