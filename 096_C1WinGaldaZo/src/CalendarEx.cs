using System;
using System.Globalization;
using System.Collections.Generic;
using C1.Win.GaldaZo;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Represents a calendar. Provides base for <see cref="System.Globalization.Calendar"/>.
	/// </summary>
	internal abstract class CalendarEx : System.Globalization.Calendar
	{
		/// <summary>
		/// Eras are kept in the order added; lookups return the first match.
		/// </summary>
		private List<EraInfo> _erasInfo;
		/// <summary>
		/// Default range is used until an era is added or cleared; UpdateMinMaxDateTime then
		/// replaces it.
		/// </summary>
		private DateTime max = new DateTime(2088, 1, 1).AddTicks(-1);
		private DateTime min = new DateTime(1868, 9, 8);

		/// <summary>
		/// Creates an instance of <see cref="CalendarEx"/> class.
		/// </summary>
		public CalendarEx()
		{
			_erasInfo = new List<EraInfo>();
		}

		/// <summary>
		/// Gets erasInfo associated with this instance of <see cref="CalendarEx"/> class.
		/// </summary>
		internal virtual EraInfo[] ErasInfo
		{
			// Returns a new array on every access, so loops that read it several times copy it
			// each time.
			get { return _erasInfo.ToArray(); }
		}

		/// <summary>
		/// Gets default erasInfo.
		/// </summary>
		internal abstract EraInfo[] DefaultErasInfo
		{
			get;
		}

		/// <summary>
		/// Gets or sets a collection of eras that is used by this <see cref="System.Globalization.Calendar"/>.
		/// </summary>
		public override int[] Eras
		{
			get
			{
				int[] eras = new int[this.ErasInfo.Length];
				for (int i = 0; i < this.ErasInfo.Length; i++)
				{
					eras[i] = this.ErasInfo[i].Era;
				}
				return eras;
			}
		}

		/// <summary>
		/// Returns <see cref="EraInfo"/> by certain era.
		/// </summary>
		/// <param name="era">Value that represents era.</param>
		/// <returns></returns>
		internal virtual EraInfo GetEraInfo(int era)
		{
			foreach (EraInfo info in this.ErasInfo)
			{
				if (info.Era == era)
				{
					return info;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns <see cref="EraInfo"/> by certain dateTime.
		/// </summary>
		/// <param name="dateTime">Corresponding dateTime.</param>
		/// <returns></returns>
		internal virtual EraInfo GetEraInfo(DateTime dateTime)
		{
			foreach (EraInfo info in this.ErasInfo)
			{
				if (info.IsValid(dateTime))
				{
					return info;
				}
			}

			return null;
		}

        /// <summary>
        /// The two-argument form always throws on an unknown era or an out-of-range year.
        /// </summary>
        internal int GetGregorianYear(int year, int era)
        {
            return GetGregorianYear(year, era, true);
        }

        internal virtual int GetGregorianYear(int year, int era, bool throwError)
		{
			EraInfo info = this.GetEraInfo(era);
			if (info != null)
			{
                if (throwError)
                {
                    if (year < this.GetMinEraYear(era) || year > this.GetMaxEraYear(era))
                    {
                        throw new ArgumentOutOfRangeException("year");
                    }
                }
				// Era years are 1-based: year 1 is the start year, so year 3 of an era starting in
				// 1989 gives 1991.
				return (info.StartTime.Year + year - 1);
			}

			if (throwError)
			{
                throw new ArgumentOutOfRangeException("era");
			}

			// With throwError false and an unknown era, the year is returned unchanged as if it
			// were Gregorian.
			return year;
		}

		/// <summary>
		/// Returns value that indicates whether year is valid.
		/// </summary>
		/// <param name="year">Value that represent year.</param>
		/// <param name="era">Value that represent era.</param>
		/// <returns></returns>
		internal virtual bool IsValidYear(int year, int era)
		{
			if (year < 0)
			{
				return false;
			}

			EraInfo info = this.GetEraInfo(era);
			if (info == null)
			{
				return false;
			}

			// This compares the year with the Gregorian start and end years, not with 1-based era
			// years.
			if ((year < info.StartTime.Year) || (year > info.EndTime.Year))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns the max value of existing era.
		/// </summary>
		/// <returns>The max value of existing era.</returns>
		public virtual int GetMaxEra()
		{
			int maxEra = int.MinValue;
			foreach (EraInfo info in this.ErasInfo)
			{
				// Era 0 is skipped; with no other era the result is 0.
				if ((info.Era != 0) && info.Era > maxEra)
				{
					maxEra = info.Era;
				}
			}

			if (maxEra != int.MinValue)
			{
				return maxEra;
			}

			return 0;
		}

		/// <summary>
		/// Returns the min value of existing era.
		/// </summary>
		/// <returns>The min value of existing era.</returns>
		public virtual int GetMinEra()
		{
			int minEra = int.MaxValue;
			foreach (EraInfo info in this.ErasInfo)
			{
				if ((info.Era != 0) && (info.Era < minEra))
				{
					minEra = info.Era;
				}
			}

			if (minEra != int.MaxValue)
			{
				return minEra;
			}

			return 0;
		}

		/// <summary>
		/// Returns the max year in the specified era.
		/// </summary>
		/// <param name="era">Value that represent era.</param>
		/// <returns>The max year in the specified era.</returns>
		public virtual int GetMaxEraYear(int era)
		{
			// Era 0 is treated as era 1.
			if (era == 0)
			{
				era = 1;
			}

			EraInfo info = this.GetEraInfo(era);
			if (info == null)
			{
				throw new ArgumentOutOfRangeException("era");
			}

			// Counts Gregorian years touched by the era, both ends included: 1989 to 2019 gives
			// 31.
			return (info.EndTime.Year - info.StartTime.Year + 1);
		}

		/// <summary>
		/// Returns the min year in the specified era.
		/// </summary>
		/// <param name="era">Value that represent era.</param>
		/// <returns>The min year in the specified era.</returns>
		public virtual int GetMinEraYear(int era)
		{
			if (era == 0)
			{
				era = 1;
			}

			EraInfo info = this.GetEraInfo(era);
			if (info == null)
			{
				throw new ArgumentOutOfRangeException("era");
			}

			return 1;
		}

		/// <summary>
		/// Returns the max year in the era of the specified date.
		/// </summary>
		/// <param name="dateTime">Corresponding dateTime.</param>
		/// <returns>The max year in the era of the specified date.</returns>
		public virtual int GetMaxEraYear(DateTime dateTime)
		{
			EraInfo info = this.GetEraInfo(dateTime);
			if ((info == null) || (info.Era == 0))
			{
				throw new ArgumentOutOfRangeException("eraInfo");
			}

			return (info.EndTime.Year - info.StartTime.Year + 1);
		}

		/// <summary>
		/// Returns the min year in the era of the specified date.
		/// </summary>
		/// <param name="dateTime">Corresponding dateTime.</param>
		/// <returns>The min year in the era of the specified date.</returns>
		public virtual int GetMinEraYear(DateTime dateTime)
		{
			EraInfo info = this.GetEraInfo(dateTime);
			if ((info == null) || (info.Era == 0))
			{
				throw new ArgumentOutOfRangeException("eraInfo");
			}

			return 1;
		}

		/// <summary>
		/// Returns the max year of the year in the era of the specified date.
		/// </summary>
		/// <param name="dateTime">Corresponding date.</param>
		/// <returns>The max year in the era of the specified date.</returns>
		public virtual int GetMaxYear(DateTime dateTime)
		{
			EraInfo info = this.GetEraInfo(dateTime);
			if (info == null)
			{
				throw new ArgumentOutOfRangeException("dateTime");
			}

			return info.EndTime.Year;
		}

		/// <summary>
		/// Returns the min year of the year in the era of the specified date.
		/// </summary>
		/// <param name="dateTime">Corresponding date.</param>
		/// <returns>The min year in the era of the specified date.</returns>
		public virtual int GetMinYear(DateTime dateTime)
		{
			EraInfo info = this.GetEraInfo(dateTime);
			if (info == null)
			{
				throw new ArgumentOutOfRangeException("dateTime");
			}

			return info.StartTime.Year;
		}

		/// <summary>
		/// Returns the max month of the year in the era of the specified date.
		/// </summary>
		/// <param name="dateTime">Corresponding date.</param>
		/// <returns>The max month in the era of the specified date.</returns>
		public virtual int GetMaxMonth(DateTime dateTime)
		{
			EraInfo info = this.GetEraInfo(dateTime);
			if (info == null)
			{
				throw new ArgumentOutOfRangeException("dateTime");
			}

			if (info.EndTime.Year == dateTime.Year)
			{
				return info.EndTime.Month;
			}

			// Outside the era's last year every month is allowed, up to 12.
			return DateTime.MaxValue.Month;
		}

		/// <summary>
		/// Returns the min month of the year in the era of the specified date.
		/// </summary>
		/// <param name="dateTime">Corresponding date.</param>
		/// <returns>The min month in the era of the specified date.</returns>
		public virtual int GetMinMonth(DateTime dateTime)
		{
			EraInfo info = this.GetEraInfo(dateTime);
			if (info == null)
			{
				throw new ArgumentOutOfRangeException("dateTime");
			}

			if (info.StartTime.Year == dateTime.Year)
			{
				return info.StartTime.Month;
			}

			return DateTime.MinValue.Month;
		}

		/// <summary>
		/// Returns the max day of the month in the era of the specified date.
		/// </summary>
		/// <param name="dateTime">Corresponding date.</param>
		/// <returns>The max day in the era of the specified date.</returns>
		public virtual int GetMaxDay(DateTime dateTime)
		{
			EraInfo info = this.GetEraInfo(dateTime);
			if (info == null)
			{
				throw new ArgumentOutOfRangeException("dateTime");
			}

			if (info.EndTime.Year == dateTime.Year)
			{
				if (info.EndTime.Month == dateTime.Month)
				{
					return info.EndTime.Day;
				}
			}

			// Outside the era's final month the full length of the Gregorian month applies.
			return DateTime.DaysInMonth(dateTime.Year, dateTime.Month);
		}

		/// <summary>
		/// Returns the min day of the month in the era of the specified date.
		/// </summary>
		/// <param name="dateTime">Corresponding date.</param>
		/// <returns>The min day in the era of the specified date.</returns>
		public virtual int GetMinDay(DateTime dateTime)
		{
			EraInfo info = this.GetEraInfo(dateTime);
			if (info == null)
			{
				throw new ArgumentOutOfRangeException("dateTime");
			}

			if (info.StartTime.Year == dateTime.Year)
			{
				if (info.StartTime.Month == dateTime.Month)
				{
					return info.StartTime.Day;
				}
			}

			return DateTime.MinValue.Day;
		}

		/// <summary>
		/// Converts dateTime to four digit dateTime.
		/// </summary>
		/// <param name="year">The date in two digit format that is to be converted to four digit dateTime.</param>
		/// <param name="twoDigitYearMax">Two digit date used as aid for converting date to four digit dateTime.</param>
		/// <returns></returns>
		public virtual int ToFourDigitYear(int year, int twoDigitYearMax)
		{
			if (year < 0)
			{
				throw new ArgumentOutOfRangeException("year");
			}

			// twoDigitYearMax must be 99 to 9999, as in Calendar.ToFourDigitYear.
			if ((twoDigitYearMax < 99) || (twoDigitYearMax > 9999))
			{
				throw new ArgumentOutOfRangeException("twoDigitYearMax");
			}

			if (year < 100)
			{
				// Years above the last two digits of the maximum fall in the previous century:
				// with max 2029, 29 gives 2029 and 30 gives 1930.
				return (((twoDigitYearMax / 100) - (!(year > (twoDigitYearMax % 100)) ? 0 : 1)) * 100) + year;
			}

			return year;
		}

		/// <summary>
		/// Gets the latest date and time supported by this calendar.
		/// </summary>
		public override DateTime MaxSupportedDateTime
		{
			get { return max; }
		}

		/// <summary>
		/// Gets the earliest date and time supported by the calendar.
		/// </summary>
		public override DateTime MinSupportedDateTime
		{
			get { return min; }
		}

		/// <summary>
		/// Clears the erasInfo of this <see cref="CalendarEx"/> object.
		/// </summary>
		public void ClearEras()
		{
			_erasInfo.Clear();
			// Range bounds are recomputed on every change so MinSupportedDateTime and
			// MaxSupportedDateTime follow the era list.
			UpdateMinMaxDateTime();
		}

		/// <summary>
		/// Adds erasInfo to this <see cref="CalendarEx"/> object.
		/// </summary>
		/// <param name="eraInfo">The erasInfo to be added.</param>
		internal void AddEraInfo(EraInfo eraInfo)
		{
			_erasInfo.Add(eraInfo);
			UpdateMinMaxDateTime();
		}

		private void GetCorrektErasInfo()
		{
			EraInfo cur;
			// Goes from the newest era back, so a later era wins over earlier ones it duplicates
			// or covers.
			for (int i = _erasInfo.Count - 1; i > 0; i--)
			{				
				cur = _erasInfo[i];
				for (int j = i - 1; j >= 0; j--)
				{					
					if (cur.Era != 0)
					{
						if (cur.Era == _erasInfo[j].Era || (cur.StartTime <= _erasInfo[j].StartTime && cur.EndTime >= _erasInfo[j].EndTime))
						{
							_erasInfo.RemoveAt(j);
							i--;
							j--;
							continue;
						}
					}

					if (cur.StartTime >= _erasInfo[j].StartTime && cur.StartTime <= _erasInfo[j].EndTime)
					{
						// An earlier era overlapped at the start of the current one is cut to end
						// one tick before it.
						_erasInfo[j].EndTime = cur.StartTime.AddTicks(-1);
					}

					if (cur.EndTime >= _erasInfo[j].StartTime && cur.StartTime <= _erasInfo[j].EndTime)
					{
						_erasInfo[j].StartTime = cur.EndTime.AddTicks(1);
					}
				}
			}
		}

		private void UpdateMinMaxDateTime()
		{
			// Starts inverted so any real era widens the range.
			DateTime max = DateTime.MinValue;
			DateTime min = DateTime.MaxValue;
			foreach (EraInfo e in ErasInfo)
			{
				if (e.Era != 0)
				{
					if (e.StartTime < min)
						min = e.StartTime;

					if (e.EndTime > max)
						max = e.EndTime;
				}
			}

			// With no nonzero era the range opens to the full DateTime range.
			this.max = max == DateTime.MinValue ? DateTime.MaxValue : max;
			this.min = min == DateTime.MaxValue ? DateTime.MinValue : min;
		}
    }
}
