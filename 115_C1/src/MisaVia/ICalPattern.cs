/*
 * Describes a recurring appointment rule (type, interval, weekday mask, nth instance, month, day
 * of month, end date or occurrence count) and decides whether a given date belongs to it. Every
 * setter marks the state dirty, so IsValid drops its cache of already matched dates on its next
 * call. GetDaysOfWeek expands the weekday mask into a sorted list that IsValid and CheckInstance
 * both read, so it must run before them. IsValid switches on the recurrence type, uses
 * CheckInstance for the nth-weekday kinds and counts matches against the occurrence limit.
 * FillPattern fills unset values from the parent appointment's start, normalizes the mask and
 * copies everything into a RecurrencePattern.
 */
using System;
using System.Collections.Generic;
using C1.Win.MisaVia.Localization;

namespace C1.MisaVia
{
  internal class ICalPattern
  {
    RecurrenceTypeEnum type;
    int interval;
    int occurrences;
    WeekDaysEnum dayofweek;
    int dayofmonth;
    int month;
    bool isnoenddate;
    WeekOfMonthEnum instance;
    DateTime starttime;
    TimeSpan duration;
    DateTime start;
    /// <summary>
    /// DateTime.MaxValue means no end date was set; FillPattern copies the end to the target
    /// pattern only when it differs from this.
    /// </summary>
    DateTime end = DateTime.MaxValue;
    /// <summary>
    /// Set by every setter and both constructors; IsValid clears the matched-date cache and this
    /// flag on its next call.
    /// </summary>
    bool needReset;
    /// <summary>
    /// Dates already accepted by IsValid while an occurrence limit applies; its size is compared
    /// with occurrences.
    /// </summary>
    List<DateTime> dates;
    /// <summary>
    /// Lazily built expansion of the weekday mask, emptied only when DayOfWeekMask changes to a
    /// different value.
    /// </summary>
    List<DayOfWeek> days;
    DayOfWeek weekstart = DayOfWeek.Monday;

    internal ICalPattern()
    {
      type = RecurrenceTypeEnum.Weekly;
      interval = 1;
      dayofweek = WeekDaysEnum.None;
      isnoenddate = true;
      needReset = true;
      // MinValue marks the start time as unset, which FillPattern checks before moving the
      // appointment's start.
      starttime = DateTime.MinValue;
      duration = TimeSpan.FromMinutes(0);
      days = new List<DayOfWeek>();
      dates = new List<DateTime>();
    }
    /// <summary>
    /// Copies the settings through the public getters but starts with empty caches and needReset
    /// true, so nothing computed for the source carries over.
    /// </summary>
    internal ICalPattern(ICalPattern source)
    {
      type = source.RecurrenceType;
      interval = source.Interval;
      dayofmonth = source.DayOfMonth;
      month = source.MonthOfYear;
      isnoenddate = source.NoEndDate;
      occurrences = source.Occurrences;
      starttime = source.StartTime;
      duration = source.Duration;
      dayofweek = source.DayOfWeekMask;
      instance = source.Instance;
      weekstart = source.WeekStart;
      start = source.PatternStartDate;
      end = source.PatternEndDate;
      days = new List<DayOfWeek>();
      dates = new List<DateTime>();
      needReset = true;
    }

    public DayOfWeek WeekStart
    {
      get { return weekstart; }
      set
      { weekstart = value; needReset = true; }
    }
    public RecurrenceTypeEnum RecurrenceType
    {
      get { return type; }
      set
      { type = value; needReset = true; }
    }
    public int Interval
    {
      get { return interval; }
      set
      { interval = value; needReset = true; }
    }
    /// <summary>
    /// Stored as a duration from StartTime, so changing StartTime afterwards moves the end with it;
    /// an end before the start throws.
    /// </summary>
    public DateTime EndTime
    {
      get { return starttime + duration; }
      set
      { 
        if (value < starttime) 
            ThrowValidationException();

        duration = value - starttime;
        needReset = true;
      }
    }
    public DateTime StartTime
    {
      get { return starttime; }
      set
      { starttime = value; needReset = true; }
    }
    public TimeSpan Duration
    {
      get { return duration; }
      set
      { duration = value; needReset = true; }
    }
    public DateTime PatternStartDate
    {
      get { return start; }
      set
      { start = value; needReset = true; }
    }
    /// <summary>
    /// Setting an end date clears the occurrence count and turns NoEndDate off, so an end date and
    /// an occurrence limit never both apply through this setter.
    /// </summary>
    public DateTime PatternEndDate
    {
      get { return end; }
      set
      {
        if (value < start)
          ThrowValidationException();

        end = value; 
        occurrences = 0; 
        isnoenddate = false;
        needReset = true;
      }
    }
    /// <summary>
    /// Zero or a negative count means no end; any positive count turns NoEndDate off.
    /// </summary>
    public int Occurrences
    {
      get { return occurrences; }
      set
      {
        occurrences = value;
        if (occurrences <= 0) isnoenddate = true;
        else isnoenddate = false;
        needReset = true;
      }
    }
    public WeekOfMonthEnum Instance
    {
      get { return instance; }
      set
      { instance = value; needReset = true; }
    }
    /// <summary>
    /// Only a different mask clears the day cache, so assigning the same value keeps the list
    /// already built.
    /// </summary>
    public WeekDaysEnum DayOfWeekMask
    {
      get { return dayofweek; }
      set
      {
        if (dayofweek != value)
        {
          days.Clear();
          dayofweek = value;
          needReset = true;
        }
      }
    }
    public int DayOfMonth
    {
      get { return dayofmonth; }
      set
      { dayofmonth = value; needReset = true; }
    }
    public int MonthOfYear
    {
      get { return month; }
      set
      { month = value; needReset = true; }
    }
    /// <summary>
    /// Turning NoEndDate on drops the occurrence count; turning it off leaves the count unchanged.
    /// </summary>
    public bool NoEndDate
    {
      get { return isnoenddate; }
      set
      {
        isnoenddate = value;
        if (value) occurrences = 0;
        needReset = true;
      }
    }

    /// <summary>
    /// Builds the list only when it is empty, so later calls return the same cached list whatever
    /// CalendarInfo they pass, until the mask changes. WeekendDays takes the days of the week
    /// missing from the calendar's work days. For a mask of None the list stays empty and is
    /// rebuilt on each call.
    /// </summary>
    internal List<DayOfWeek> GetDaysOfWeek(CalendarInfo info)
    {
      if (days.Count == 0)
      {
        if (dayofweek == WeekDaysEnum.EveryDay)
        {
          for (int i = 0; i < 7; i++)
          {
            days.Add((DayOfWeek)i);
          }
        }
        else if (dayofweek == WeekDaysEnum.WorkDays)
        {
          foreach (DayOfWeek day in info.WorkDays)
          {
            days.Add(day);
          }
        }
        else if (dayofweek == WeekDaysEnum.WeekendDays)
        {
          for (int i = 0; i < 7; i++)
          {
            if (!info.WorkDays.Contains((DayOfWeek)i))
            {
              days.Add((DayOfWeek)i);
            }
          }
        }
        else
        {
          if ((dayofweek & WeekDaysEnum.Friday) != 0) days.Add(DayOfWeek.Friday);
          if ((dayofweek & WeekDaysEnum.Monday) != 0) days.Add(DayOfWeek.Monday);
          if ((dayofweek & WeekDaysEnum.Saturday) != 0) days.Add(DayOfWeek.Saturday);
          if ((dayofweek & WeekDaysEnum.Sunday) != 0) days.Add(DayOfWeek.Sunday);
          if ((dayofweek & WeekDaysEnum.Thursday) != 0) days.Add(DayOfWeek.Thursday);
          if ((dayofweek & WeekDaysEnum.Tuesday) != 0) days.Add(DayOfWeek.Tuesday);
          if ((dayofweek & WeekDaysEnum.Wednesday) != 0) days.Add(DayOfWeek.Wednesday);
        }
        // Sorts by DayOfWeek value, Sunday first, whatever order the days were added in.
        days.Sort();
      }
      return days;
    }
    internal bool IsValid(DateTime date, CalendarInfo info)
    {
      // Called for its side effect: the weekly and nth-weekday branches below and CheckInstance
      // read the days field it fills.
      GetDaysOfWeek(info);
      date = date.Date;
      if (!NoEndDate)
      {
        // Compares dates only, so any time on the end date still counts.
        if (date > PatternEndDate.Date) return false;
      }
      if (needReset)
      {
        dates.Clear();
        needReset = false;
      }
      // A date accepted earlier is accepted again without being counted a second time.
      if (dates.Contains(date.Date)) return true;
      bool res = false;
      switch (RecurrenceType)
      {
        case RecurrenceTypeEnum.Daily:
          // Example: a start on the 1st with an interval of 3 matches the 4th and the 7th, not the
          // 5th.
          if ((date - PatternStartDate.Date).TotalDays % interval == 0)
          {
            res = true;
          }
          break;
        case RecurrenceTypeEnum.Monthly:
          // The month difference, counted across years, is taken modulo the interval. With an
          // interval of 2 and a start in January, odd months match.
          if (((date.Year - PatternStartDate.Year) * 12 + date.Month - PatternStartDate.Month) % interval == 0)
          {
            // A month shorter than the chosen day uses its last day instead: a day of 31 matches
            // the 30th in a 30-day month.
            int days = CalendarInfo.Culture.Calendar.GetDaysInMonth(date.Year, date.Month);
            int dom = dayofmonth > days ? days : dayofmonth;
            if (date.Day == dom)
            {
              res = true;
            }
          }
          break;
        case RecurrenceTypeEnum.MonthlyNth:
          // With no weekdays selected the method returns at once, before the occurrence counting
          // below.
          if (this.days.Count > 0)
          {
            if (((date.Year - PatternStartDate.Year) * 12 + date.Month - PatternStartDate.Month) % interval == 0)
            {
              if (this.days.Contains(date.DayOfWeek))
              {
                // The month and weekday already match; CheckInstance decides whether this is the
                // wanted instance within the month.
                res = CheckInstance(date);
              }
            }
          }
          else return false;
          break;
        case RecurrenceTypeEnum.Weekly:
          // Compares against the start date, its time of day ignored. With an interval of 2, the days
          // from 0 up to 7 after the start fall in an active week, and the days from 7 up to 14 do
          // not.
          if ((date - start.Date).TotalDays % (7 * interval) < 7)
          {
            if (this.days.Contains(date.DayOfWeek))
            {
              res = true;
            }
          }
          break;
        case RecurrenceTypeEnum.Yearly:
          // The year difference is taken modulo the interval, and the month must equal
          // MonthOfYear.
          if ((date.Year - PatternStartDate.Year) % interval == 0 && date.Month == month)
          {
            // Same clamping as the monthly case: a yearly 29 February matches 28 February in a
            // non-leap year.
            int days = CalendarInfo.Culture.Calendar.GetDaysInMonth(date.Year, date.Month);
            int dom = dayofmonth > days ? days : dayofmonth;
            if (date.Day == dom)
            {
              res = true;
            }
          }
          break;
        case RecurrenceTypeEnum.YearlyNth:
          if (this.days.Count > 0)
          {
            if ((date.Year - PatternStartDate.Year) % interval == 0)
            {
              if (date.Month == month)
              {
                if (this.days.Contains(date.DayOfWeek))
                {
                  res = CheckInstance(date);
                }
              }
            }
          }
          else return false;
          break;
      }
      // Each newly matched date uses up one occurrence. Once all occurrences are used, later
      // matches are rejected.
      if (res && Occurrences > 0 && !NoEndDate)
      {
        // Counting follows the order in which IsValid is called, so the first distinct matching
        // dates queried, up to the limit, are the ones kept.
        if (dates.Count < occurrences) dates.Add(date.Date);
        else res = false;
      }
      return res;
    }
    /// <summary>
    /// Decides whether a date that already has a selected weekday is the wanted instance of its
    /// month, using the days list built by GetDaysOfWeek.
    /// </summary>
    bool CheckInstance(DateTime start)
    {
      bool res = false;
      if (instance == WeekOfMonthEnum.Last)
      {
        // For the last instance the date must fall in the month's final seven days with no
        // selected day after it. Example: Mondays only in a 31-day month, finish is the 1st of the
        // next month and the window starts on the 25th; a Monday on the 29th passes because the
        // 30th and 31st are not Mondays.
        DateTime finish = new DateTime(start.AddMonths(1).Year, start.AddMonths(1).Month, 1);
        DateTime temp = finish.Subtract(TimeSpan.FromDays(7));
        if (start >= temp) { res = true; temp = start.AddDays(1); }
        while (temp < finish)
        {
          if (days.Contains(temp.DayOfWeek)) { res = false; break; }
          temp = temp.AddDays(1);
        }
      }
      else
      {
        DateTime temp;
        DateTime finish;
        if (DayOfWeekMask == WeekDaysEnum.EveryDay)
        {
          // EveryDay: the window is the single day whose number equals the instance's integer
          // value.
          temp = new DateTime(start.Year, start.Month, (int)instance);
          finish = temp.AddDays(1);
        }
        else if (DayOfWeekMask == WeekDaysEnum.WorkDays || DayOfWeekMask == WeekDaysEnum.WeekendDays)
        {
          int num = 0;
          // Walks day by day from the 1st, counting selected days until the count reaches the
          // instance's value, so temp ends on that day.
          temp = new DateTime(start.Year, start.Month, 1).AddDays(-1);
          while (num < (int)instance)
          {
            temp = temp.AddDays(1);
            if (days.Contains(temp.DayOfWeek)) num++;
          }
          finish = temp.AddDays(1);
        }
        else
        {
          // Specific weekdays: the window is the instance's seven-day block of the month; with a
          // value of 2 it runs from the 8th up to, but not including, the 15th.
          temp = new DateTime(start.Year, start.Month, 1).AddDays(((int)instance - 1) * 7);
          finish = temp.AddDays(7);
        }
        // Inside the window the date passes only if no selected day comes before it in the window,
        // which the loop checks by scanning backward from the day before. Outside the window res
        // stays false whatever the loop finds.
        if (start >= temp && start < finish) { res = true; finish = start.AddDays(-1); }
        while (temp <= finish)
        {
          if (days.Contains(finish.DayOfWeek)) { res = false; break; }
          finish = finish.AddDays(-1);
        }
      }
      return res;
    }
    /// <summary>
    /// Fills fields left at zero from the parent appointment's start before copying, so these
    /// defaults also stay stored in this object.
    /// </summary>
    internal void FillPattern(RecurrencePattern pattern, CalendarInfo info)
    {
      switch (type)
      {
        case RecurrenceTypeEnum.Monthly:
          if (dayofmonth == 0)
          {
            dayofmonth = pattern.ParentAppointment.Start.Day;
          }
          break;
        case RecurrenceTypeEnum.Workdays:
        case RecurrenceTypeEnum.MonthlyNth:
        case RecurrenceTypeEnum.Weekly:
          if (dayofweek == 0)
          {
            dayofweek = PatternInfo.GetDayOfWeekMask(pattern.ParentAppointment.Start.DayOfWeek);
          }
          // Normalizes the mask, which may also turn a weekly rule into a Workdays rule before the
          // type is copied below.
          SetDayOfWeekMask(info);
          break;
        case RecurrenceTypeEnum.Yearly:
          if (dayofmonth == 0)
          {
            dayofmonth = pattern.ParentAppointment.Start.Day;
          }
          if (month == 0)
          {
            month = pattern.ParentAppointment.Start.Month;
          }
          break;
        case RecurrenceTypeEnum.YearlyNth:
          if (dayofweek == 0)
          {
            dayofweek = PatternInfo.GetDayOfWeekMask(pattern.ParentAppointment.Start.DayOfWeek);
          }
          SetDayOfWeekMask(info);
          if (month == 0)
          {
            month = pattern.ParentAppointment.Start.Month;
          }
          break;
      }

      pattern.RecurrenceType = type;
      pattern.Interval = interval;
      pattern.Instance = instance;
      pattern.Occurrences = occurrences;
      pattern.DayOfWeekMask = dayofweek;
      pattern.DayOfMonth = dayofmonth;
      pattern.MonthOfYear = month;
      pattern.NoEndDate = isnoenddate;

      // Captured before the parent's start may be moved below, and written back after StartTime is
      // set.
      TimeSpan temp = pattern.ParentAppointment.Duration;
      pattern.StartTime = pattern.ParentAppointment.Start;
      if (starttime != DateTime.MinValue)
      {
        DateTime start = pattern.StartTime;
        if (start.TimeOfDay != starttime.TimeOfDay)
        {
          // Keeps the appointment's date but replaces its time of day with the one from StartTime,
          // updating the parent appointment and the pattern together.
          pattern.StartTime = start = pattern.ParentAppointment.Start = pattern.ParentAppointment.Start.Date.Add(starttime.TimeOfDay);
        }
      }
      pattern.Duration = temp;

      pattern.PatternStartDate = pattern.ParentAppointment.Start.Date;
      if (end != DateTime.MaxValue)
      {
        // An end earlier than the pattern start is raised to the start date.
        pattern.PatternEndDate = end > pattern.PatternStartDate ? end : pattern.PatternStartDate;
      }
    }
    /// <summary>
    /// Replaces an explicit mask with EveryDay, WorkDays or WeekendDays when the selected days
    /// equal exactly that set. Example: with Monday to Friday as work days, a mask of those five
    /// days becomes WorkDays, and a Weekly rule then becomes Workdays.
    /// </summary>
    void SetDayOfWeekMask(CalendarInfo info)
    {
      List<DayOfWeek> days = GetDaysOfWeek(info);
      if (days.Count == 7)
      {
        dayofweek = WeekDaysEnum.EveryDay;
      }
      else if (days.Count == info.WorkDays.Count)
      {
        bool match = true;
        foreach (DayOfWeek day in days)
        {
          if (!info.WorkDays.Contains(day)) { match = false; break; }
        }
        if (match)
        {
          dayofweek = WeekDaysEnum.WorkDays;
        }
      }
      else if (days.Count == 7 - info.WorkDays.Count)
      {
        bool match = true;
        foreach (DayOfWeek day in days)
        {
          if (info.WorkDays.Contains(day)) { match = false; break; }
        }
        if (match)
        {
          dayofweek = WeekDaysEnum.WeekendDays;
        }
      }
      if (dayofweek == WeekDaysEnum.WorkDays && type == RecurrenceTypeEnum.Weekly)
      {
        type = RecurrenceTypeEnum.Workdays;
      }
    }
    /// <summary>
    /// Throws ApplicationException with a localized start/end validation message; used by the
    /// EndTime and PatternEndDate setters.
    /// </summary>
    private void ThrowValidationException()
    {
        throw new System.ApplicationException(Strings.MisaVia.Exceptions.StartEndValidationFailed);
    }
  }
}
