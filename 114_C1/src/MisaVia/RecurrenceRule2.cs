using System;
using System.Collections.Generic;

namespace C1.MisaVia
{
	/// <summary>
	/// Stores one recurrence rule. It answers whether a given date is an occurrence, and it writes
	/// its settings onto a RecurrencePattern. Every setter raises isDirty, and IsOccurrenceOn reads
	/// that flag to discard counted dates that were recorded under earlier settings.
	/// </summary>
	internal class RecurrenceRule2
	{
	    private RecurrenceTypeEnum recurrenceType;
	    private int interval;
	    private int occurrences;
	    private WeekDaysEnum weekDays;
	    private int dayOfMonth;
	    private int monthOfYear;
	    private bool noEndDate;
	    private WeekOfMonthEnum weekOfMonth;
	    private DateTime startTime;
	    private TimeSpan duration;
        private DateTime patternStartDate;
	    /// <summary>
	    /// DateTime.MaxValue means no end date was set, and ApplyToPattern relies on that to decide
	    /// whether to copy the end date.
	    /// </summary>
	    private DateTime patternEndDate = DateTime.MaxValue;
	    /// <summary>
	    /// When set, the next IsOccurrenceOn call empties occurrenceCache before it evaluates
	    /// anything.
	    /// </summary>
	    private bool isDirty;
	    /// <summary>
	    /// Dates already counted against occurrences, so that asking about the same date again does
	    /// not use up a second occurrence.
	    /// </summary>
	    private List<DateTime> occurrenceCache;
	    private DayOfWeek firstDayOfWeek = DayOfWeek.Monday;
        /// <summary>
        /// Built on demand from weekDays by GetDaysOfWeek and emptied by SetWeekDays when the mask
        /// changes. An empty list means it has not been built yet.
        /// </summary>
        private List<DayOfWeek> daysOfWeek;

		internal RecurrenceRule2()
		{
		    recurrenceType = RecurrenceTypeEnum.Weekly;
		    interval = 1;
		    weekDays = WeekDaysEnum.None;
		    noEndDate = true;
		    isDirty = true;
		    startTime = DateTime.MinValue;
		    duration = TimeSpan.FromMinutes(0);
            daysOfWeek = new List<DayOfWeek>();
            occurrenceCache = new List<DateTime>();
        }

		/// <summary>
		/// The day list and the cache start empty here, so both are rebuilt from the copied mask
		/// and the copied settings on first use.
		/// </summary>
		internal RecurrenceRule2( RecurrenceRule2 other )
		{
			this.recurrenceType = other.GetRecurrenceType();
			this.interval = other.GetInterval();
			this.dayOfMonth = other.GetDayOfMonth();
			this.monthOfYear = other.GetMonthOfYear();
			this.noEndDate = other.NoEndDate;
			this.occurrences = other.GetOccurrences();
			this.startTime = other.GetStartTime();
			this.duration = other.GetDuration();
			this.weekDays = other.GetWeekDays();
			this.firstDayOfWeek = other.GetFirstDayOfWeek();
            this.patternStartDate = other.PatternStartDate;
			this.patternEndDate = other.GetPatternEndDate();
			this.weekOfMonth = other.GetWeekOfMonth();
            this.daysOfWeek = new List<DayOfWeek>();
            this.occurrenceCache = new List<DateTime>();
			this.isDirty = true;
		}


		public DayOfWeek GetFirstDayOfWeek()
		{
			return this.firstDayOfWeek;
		}

		public void SetFirstDayOfWeek( DayOfWeek value )
		{
			this.firstDayOfWeek = value;
			this.isDirty = true;
		}

		public RecurrenceTypeEnum GetRecurrenceType()
		{
			return this.recurrenceType;
		}

		public void SetRecurrenceType( RecurrenceTypeEnum value )
		{
			this.recurrenceType = value;
			this.isDirty = true;
		}

		public int GetInterval()
		{
			return this.interval;
		}

		public void SetInterval( int value )
		{
			this.interval = value;
			this.isDirty = true;
		}

		/// <summary>
		/// The end is derived, not stored, so moving the start later with SetStartTime also moves
		/// the end by the same amount.
		/// </summary>
		public DateTime GetEndTime()
		{
			return ( this.startTime + this.duration );
		}

		/// <summary>
		/// Stored as a duration from the current start. With start 09:00 and end 10:30 the duration
		/// is 1:30, so set the start before the end.
		/// </summary>
		public void SetEndTime( DateTime value )
		{
			if ( value < this.startTime )
			{
				this.ThrowStartEndValidationFailed();
			}
			this.duration = value - this.startTime;
			this.isDirty = true;
		}

		public DateTime GetStartTime()
		{
			return this.startTime;
		}

		public void SetStartTime( DateTime value )
		{
			this.startTime = value;
			this.isDirty = true;
		}

		public TimeSpan GetDuration()
		{
			return this.duration;
		}

		public void SetDuration( TimeSpan value )
		{
			this.duration = value;
			this.isDirty = true;
		}

        public DateTime PatternStartDate
        {
            get
            {
                return this.patternStartDate;
            }
        
            set
            {
                this.patternStartDate = value;
                this.isDirty = true;
            }
        }

        public DateTime GetPatternEndDate()
		{
			return this.patternEndDate;
		}

		/// <summary>
		/// An end date and an occurrence count exclude each other: setting the date clears the
		/// count and turns on bounded mode. The check runs against patternStartDate, so set that
		/// first.
		/// </summary>
		public void SetPatternEndDate( DateTime value )
		{
			if ( value < this.patternStartDate )
			{
				this.ThrowStartEndValidationFailed();
			}
			this.patternEndDate = value;
			this.occurrences = 0;
			this.noEndDate = false;
			this.isDirty = true;
		}

		public int GetOccurrences()
		{
			return this.occurrences;
		}

		/// <summary>
		/// Zero or a negative count means the series never ends. A positive count ends it once that
		/// many dates have been counted in IsOccurrenceOn.
		/// </summary>
		public void SetOccurrences( int value )
		{
			this.occurrences = value;
			if ( this.occurrences <= 0 )
			{
				this.noEndDate = true;
			}
			else
			{
				this.noEndDate = false;
			}
			this.isDirty = true;
		}

		public WeekOfMonthEnum GetWeekOfMonth()
		{
			return this.weekOfMonth;
		}

		public void SetWeekOfMonth( WeekOfMonthEnum value )
		{
			this.weekOfMonth = value;
			this.isDirty = true;
		}

		public WeekDaysEnum GetWeekDays()
		{
			return this.weekDays;
		}

		/// <summary>
		/// The cached day list is emptied only when the mask actually changes, so setting the same
		/// mask again keeps the list that was already built.
		/// </summary>
		public void SetWeekDays( WeekDaysEnum value )
		{
			if ( this.weekDays != value )
			{
                this.daysOfWeek.Clear();
                this.weekDays = value;
				this.isDirty = true;
			}
		}

		public int GetDayOfMonth()
		{
			return this.dayOfMonth;
		}

		public void SetDayOfMonth( int value )
		{
			this.dayOfMonth = value;
			this.isDirty = true;
		}

		public int GetMonthOfYear()
		{
			return this.monthOfYear;
		}

		public void SetMonthOfYear( int value )
		{
			this.monthOfYear = value;
			this.isDirty = true;
		}

        /// <summary>
        /// Turning this on also zeroes the occurrence count. Turning it off leaves the count
        /// unchanged.
        /// </summary>
        public bool NoEndDate
        {
            get
            {
                return this.noEndDate;
            }
        
            set
            {
                this.noEndDate = value;
			    if ( value )
			    {
				    this.occurrences = 0;
			    }
			    this.isDirty = true;
            }
        }

        /// <summary>
        /// Builds the list only while it is empty. The WorkDays and WeekendDays lists therefore
        /// follow the calendar passed on the first build, and later calls reuse that list even when
        /// they pass another calendar.
        /// </summary>
        internal List<DayOfWeek> GetDaysOfWeek( CalendarInfo calendar )
        {
            if (this.daysOfWeek.Count == 0)
            {
                if (weekDays == WeekDaysEnum.EveryDay)
                {
                    for (int i = 0; i < 7; i++) 
                    {
                        this.daysOfWeek.Add((DayOfWeek)i);
                    }
                }
                else if (weekDays == WeekDaysEnum.WorkDays)
                {
                    foreach (DayOfWeek day in calendar.WorkDays)
                    {
                        this.daysOfWeek.Add(day);
                    }
                }
                else if (weekDays == WeekDaysEnum.WeekendDays)
                {
                    for (int i = 0; i < 7; i++)
                    {
                        if (!calendar.WorkDays.Contains((DayOfWeek)i))
                        {
                            this.daysOfWeek.Add((DayOfWeek)i);
                        }
                    }
                }
                else
                {
                    // Explicit day flags are tested one by one, and the Sort below puts the result
                    // in DayOfWeek order, Sunday first.
                    if ((weekDays & WeekDaysEnum.Friday) != 0)
                    {
                        this.daysOfWeek.Add(DayOfWeek.Friday);
                    }

                    if ((weekDays & WeekDaysEnum.Monday) != 0)
                    {
                        this.daysOfWeek.Add(DayOfWeek.Monday);
                    }

                    if ((weekDays & WeekDaysEnum.Saturday) != 0)
                    {
                        this.daysOfWeek.Add(DayOfWeek.Saturday);
                    }

                    if ((weekDays & WeekDaysEnum.Sunday) != 0)
                    {
                        this.daysOfWeek.Add(DayOfWeek.Sunday);
                    }

                    if ((weekDays & WeekDaysEnum.Thursday) != 0)
                    {
                        this.daysOfWeek.Add(DayOfWeek.Thursday);
                    }

                    if ((weekDays & WeekDaysEnum.Tuesday) != 0)
                    {
                        this.daysOfWeek.Add(DayOfWeek.Tuesday);
                    }

                    if ((weekDays & WeekDaysEnum.Wednesday) != 0)
                    {
                        this.daysOfWeek.Add(DayOfWeek.Wednesday);
                    }
                }
                // Sorting makes the order independent of the order in which the flags were tested.
                this.daysOfWeek.Sort();
            }

            return this.daysOfWeek;
        }

		/// <summary>
		/// Tests a single date against the rule; the time of day is dropped first. In bounded mode,
		/// dates after the pattern end date fail at once. Dates already in the cache pass without
		/// being recounted.
		/// </summary>
		internal bool IsOccurrenceOn( DateTime date, CalendarInfo calendar )
		{
			// Called for its side effect of filling daysOfWeek, which the weekday cases below read
			// through Contains.
			this.GetDaysOfWeek( calendar );
            date = date.Date;
			if ( !this.NoEndDate )
			{
				if ( date > this.GetPatternEndDate().Date )
				{
					return false;
				}
			}
			if ( this.isDirty )
			{
				this.occurrenceCache.Clear();
				this.isDirty = false;
			}
			// A cache hit means this date was already counted, so it passes without using up
			// another occurrence.
			if ( this.occurrenceCache.Contains( date.Date ) )
			{
				return true;
			}
			bool flag = false;
			switch ( this.GetRecurrenceType() )
			{
				case RecurrenceTypeEnum.Daily:
					// Whole days since the pattern start, taken modulo the interval. With interval
					// 3 and a start on the 1st, the 4th gives 3 % 3 == 0.
					if ( ( date - PatternStartDate.Date ).TotalDays % this.interval == 0)
					{
						flag = true;
					}
					break;
				case RecurrenceTypeEnum.Monthly:
					// The month difference, counted across years, is taken modulo the interval.
					// With interval 2 and a March start, May gives (5 - 3) % 2 == 0.
					if ( ( ( ( date.Year - PatternStartDate.Year ) * 12 + date.Month - PatternStartDate.Month ) % this.interval ) == 0 )
					{
						// A day of month past the end of the month is clamped to the last day, so
						// dayOfMonth 31 matches April 30.
						int num = CalendarInfo.Culture.Calendar.GetDaysInMonth( date.Year, date.Month );
						int num4 = ( this.dayOfMonth > num ) ? num : this.dayOfMonth;
						if ( date.Day == num4 )
						{
							flag = true;
						}
					}
					break;
				case RecurrenceTypeEnum.MonthlyNth:
                    // With no weekdays selected nothing can match, so the method returns before
                    // counting anything.
                    if (this.daysOfWeek.Count == 0)
                    {
                        return false;
                    }
                    // Only the month numbers are compared, plus one, and the year is not used.
                    // With interval 2 and a March start, April gives (4 - 3 + 1) % 2 == 0.
                    if ( ( ( ( date.Month - PatternStartDate.Month ) + 1 ) % this.interval ) == 0 && this.daysOfWeek.Contains( date.DayOfWeek ) )
					{
						flag = this.IsInWeekOfMonth( date );
					}
					break;
				case RecurrenceTypeEnum.Weekly:
                    // Counts whole weeks from the pattern start, not from firstDayOfWeek. With
                    // interval 2, days 0 to 6 pass, 7 to 13 fail and 14 to 20 pass, as long as the
                    // weekday is selected.
                    if ((date - this.patternStartDate).TotalDays % (7 * this.interval) < 7 && this.daysOfWeek.Contains(date.DayOfWeek))
					{
                        flag = true;
					}
					break;
				case RecurrenceTypeEnum.Yearly:
					// The month must equal monthOfYear, and the day is clamped as in the monthly
					// case: dayOfMonth 29 in a non-leap February matches the 28th.
					if ( ( ( ( date.Year - PatternStartDate.Year ) % this.interval ) == 0 ) && ( date.Month == this.monthOfYear ) )
					{
						int num2 = CalendarInfo.Culture.Calendar.GetDaysInMonth( date.Year, date.Month );
						int num5 = ( this.dayOfMonth > num2 ) ? num2 : this.dayOfMonth;
						if ( date.Day == num5 )
						{
							flag = true;
						}
					}
					break;
				case RecurrenceTypeEnum.YearlyNth:
                    if (this.daysOfWeek.Count == 0)
				    {
				        return false;
				    }
                    // The year difference plus one is taken modulo the interval, so with interval
                    // 1 every year passes this part of the test.
                    if ( ( ( ( date.Year - PatternStartDate.Year ) + 1 ) % this.interval ) == 0 && ( date.Month == this.monthOfYear ) && this.daysOfWeek.Contains( date.DayOfWeek ) )
					{
						flag = this.IsInWeekOfMonth( date );
					}
					break;
			}
			// Only in bounded mode with a positive count is a match recorded and the count
			// decreased. Once the count reaches zero, later matches are still returned but are no
			// longer recorded.
			if ( ( flag && ( this.GetOccurrences() > 0 ) ) && !this.NoEndDate )
			{
				this.occurrenceCache.Add( date.Date );
				this.occurrences--;
			}
			return flag;
		}

		/// <summary>
		/// Checks the nth-weekday position. A match needs the date inside the target window and no
		/// other selected weekday on the wrong side of it within the window.
		/// </summary>
		private bool IsInWeekOfMonth( DateTime date )
		{
			bool flag = false;
			if ( this.weekOfMonth == WeekOfMonthEnum.Last )
			{
				// time is the first day of the next month, and time2 is seven days earlier, which
				// starts the month's last seven days.
				DateTime time = new DateTime( date.AddMonths( 1 ).Year, date.AddMonths( 1 ).Month, 1 );
				DateTime time2 = time.Subtract( TimeSpan.FromDays( 7.0 ) );
				// For the last instance the date must fall in the final seven days, and the scan
				// then runs from the next day to month end. Any later selected weekday means this
				// date is not the last one.
				if ( date >= time2 )
				{
					flag = true;
					time2 = date.AddDays( 1.0 );
				}
				while ( time2 < time )
				{
				    if (this.daysOfWeek.Contains(time2.DayOfWeek))
					{
						flag = false;
						break;
					}
					time2 = time2.AddDays( 1.0 );
				}
			}
			else
			{
                DateTime time2, time;
				if ( this.GetWeekDays() == WeekDaysEnum.EveryDay )
				{
					// For EveryDay the integer value of weekOfMonth is used directly as a day
					// number, and the window is that single day.
					time2 = new DateTime( date.Year, date.Month, (int)this.weekOfMonth );
					time = time2.AddDays( 1.0 );
				}
                else if (this.GetWeekDays() == WeekDaysEnum.WorkDays || this.GetWeekDays() == WeekDaysEnum.WeekendDays)
                {
                    int counter = 0;
                    // Starts on the day before the 1st and steps forward, counting selected days
                    // until the count reaches the value of weekOfMonth. The window is the day
                    // where the count stops.
                    time2 = new DateTime(date.Year, date.Month, 1).AddDays(-1);
					while ( counter < (int)this.weekOfMonth )
					{
						time2 = time2.AddDays( 1.0 );
						if ( this.daysOfWeek.Contains(time2.DayOfWeek))
						{
							counter++;
						}
					}
					time = time2.AddDays( 1.0 );
				}
				else
				{
					// A seven-day window that starts (value - 1) * 7 days after the 1st, so value
					// 2 covers the 8th through the 14th.
					time2 = new DateTime( date.Year, date.Month, 1 ).AddDays( (double)( ( ( (int)this.weekOfMonth ) - 1 ) * 7 ) );
					time = time2.AddDays( 7.0 );
				}
				if ( ( date >= time2 ) && ( date < time ) )
				{
					flag = true;
					// After the window test, scan back from the day before date, down to and
					// including the window start. Any selected weekday found there clears the match.
					time = date.AddDays( -1.0 );
				}
                while (time2 <= time)
				{
                    if (this.daysOfWeek.Contains(time.DayOfWeek))
					{
						flag = false;
						break;
					}
					time = time.AddDays( -1.0 );
				}
			}
			return flag;
		}

        /// <summary>
        /// Fills unset values from the parent appointment's start. A zero day or month, or an empty
        /// weekday mask, takes the day, month or weekday of that start. The method then normalizes
        /// the mask and copies everything onto the pattern, so this rule's own fields are changed
        /// too.
        /// </summary>
        internal void ApplyToPattern(RecurrencePattern pattern, CalendarInfo calendar)
        {
            TimeSpan duration;
            switch (recurrenceType)
            {
                case RecurrenceTypeEnum.Monthly:
                    if (this.dayOfMonth == 0)
                    {
                        this.dayOfMonth = pattern.ParentAppointment.Start.Day;
                    }
                    break;
                case RecurrenceTypeEnum.MonthlyNth:
                case RecurrenceTypeEnum.Workdays:
                case RecurrenceTypeEnum.Weekly:
                    if (weekDays == WeekDaysEnum.None)
                    {
                        weekDays = C1.MisaVia.RecurrenceRule.ToWeekDays(pattern.ParentAppointment.Start.DayOfWeek);
                    }
                    NormalizeWeekDays(calendar);
                    break;
                case RecurrenceTypeEnum.Yearly:
                    if (dayOfMonth == 0)
                    {
                        dayOfMonth = pattern.ParentAppointment.Start.Day;
                    }
                    if (monthOfYear == 0)
                    {
                        monthOfYear = pattern.ParentAppointment.Start.Month;
                    }
                    break;
                case RecurrenceTypeEnum.YearlyNth:
                    if (weekDays == WeekDaysEnum.None)
                    {
                        weekDays = C1.MisaVia.RecurrenceRule.ToWeekDays(pattern.ParentAppointment.Start.DayOfWeek);
                    }
                    NormalizeWeekDays(calendar);
                    if (monthOfYear == 0)
                    {
                        monthOfYear = pattern.ParentAppointment.Start.Month;
                    }
                    break;
            }
            pattern.RecurrenceType = recurrenceType;
            pattern.Interval = interval;
            pattern.Instance = weekOfMonth;
            pattern.Occurrences = occurrences;
            pattern.DayOfWeekMask = weekDays;
            pattern.DayOfMonth = dayOfMonth;
            pattern.MonthOfYear = monthOfYear;
            pattern.NoEndDate = noEndDate;
            // Read before the start may be moved below, so a change to the time of day keeps the
            // appointment's length. The rule's own duration field is not used here.
            duration = pattern.ParentAppointment.Duration;
            pattern.StartTime = pattern.ParentAppointment.Start;
            // DateTime.MinValue means no start time was set. Otherwise only its time of day is
            // applied, on the appointment's existing date.
            if (startTime != DateTime.MinValue)
            {
                DateTime patternStart;
                patternStart = pattern.StartTime;
                if (patternStart.TimeOfDay != startTime.TimeOfDay)
                {
                    pattern.ParentAppointment.Start = patternStart = pattern.ParentAppointment.Start.Date.Add(startTime.TimeOfDay);
                    pattern.StartTime = patternStart;
                }
            }
            pattern.Duration = duration;
            pattern.PatternStartDate = pattern.ParentAppointment.Start.Date;
            if (patternEndDate != System.DateTime.MaxValue)
            {
                // An end date earlier than the pattern start is raised to the pattern start.
                pattern.PatternEndDate = patternEndDate > pattern.PatternStartDate ? patternEndDate : pattern.PatternStartDate;
            }
        }

        /// <summary>
        /// Replaces an explicit day set with EveryDay, WorkDays or WeekendDays when it equals that
        /// set exactly. The count is compared first and then every member, so Monday to Friday
        /// becomes WorkDays when the calendar's workdays are exactly those five days.
        /// </summary>
        private void NormalizeWeekDays(CalendarInfo calendar)
        {
            List<DayOfWeek> days = this.GetDaysOfWeek(calendar);
            if (days.Count == 7)
            {
                weekDays = WeekDaysEnum.EveryDay;
            }
            else if (days.Count == calendar.WorkDays.Count)
            {
                bool wd = true;
                foreach (DayOfWeek day in days)
                {
                    if (!calendar.WorkDays.Contains(day))
                    {
                        wd = false;
                        break;
                    }
                }

                if (wd)
                {
                    weekDays = WeekDaysEnum.WorkDays;
                }
            }
            else if (days.Count == 7 - calendar.WorkDays.Count)
            {
                bool wd = true;
                foreach (DayOfWeek day in days)
                {
                    if (calendar.WorkDays.Contains(day))
                    {
                        wd = false;
                        break;
                    }
                }

                if (wd)
                {
                    weekDays = WeekDaysEnum.WeekendDays;
                }
            }
            // A weekly rule whose days are the workdays becomes the Workdays recurrence type.
            if (weekDays == WeekDaysEnum.WorkDays && recurrenceType == RecurrenceTypeEnum.Weekly)
            {
                recurrenceType = RecurrenceTypeEnum.Workdays;
            }
        }

		/// <summary>
		/// Shared by both end-value setters. It throws an ApplicationException carrying a localized
		/// message.
		/// </summary>
		private void ThrowStartEndValidationFailed()
		{
			throw new ApplicationException( C1.Win.MisaVia.Localization.Strings.MisaVia.Exceptions.StartEndValidationFailed);
		}
	}
}
