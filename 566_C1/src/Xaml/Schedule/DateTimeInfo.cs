using System;
using System.Linq;
using System.ComponentModel;

namespace C1.Xaml.Schedule
{
	/// <summary>
	/// Provides information about date.
	/// </summary>
	public class DateTimeInfo : INotifyPropertyChanged
	{
		#region Fields
		private readonly DateTime _baseDateTime;
		private readonly CalendarHelper _helper;
		#endregion

		#region Constructor
		/// <summary>
		/// Creates a new instance of <see cref="DateTimeInfo"/> and initializes it.
		/// </summary>
		/// <param name="baseDateTime">Base date.</param>
		/// <param name="helper">Related calendar helper.</param>
		public DateTimeInfo(DateTime baseDateTime, CalendarHelper helper)
		{
			// Every property reads culture, week start or working days from the helper, so a null
			// helper is rejected here rather than failing later on first access.
			if (helper == null)
				throw new ArgumentNullException("helper");
			_baseDateTime = baseDateTime;
			_helper = helper;
		}
		#endregion

		#region Public
		/// <summary>
		/// Gets the base date time.
		/// </summary>
		public DateTime BaseDateTime
		{
			get
			{
				return _baseDateTime;
			}
		}

		/// <summary>
		/// Gets the name of the month.
		/// </summary>
		public string MonthFullName
		{
			get
			{
				return _helper.Culture.DateTimeFormat.GetMonthName(_baseDateTime.Month);
			}
		}

		/// <summary>
		/// Gets year name.
		/// </summary>
		/// <remarks>
		/// Contains a string obtained as the year part from DateTimeFormat.YearMonthPattern of the culture info.
		/// </remarks>
		public string Year
		{
			get
			{
				String pattern = _helper.Culture.DateTimeFormat.YearMonthPattern;
				// The month index is taken with case-sensitive IndexOf, so "M" matches the month
				// marker while lowercase "m" (minutes) does not; the year marker is matched in
				// either case.
				int M = pattern.IndexOf("M");
				int y = pattern.IndexOf("y", StringComparison.OrdinalIgnoreCase);
				if (y >= 0)
				{
					if (M >= 0)
					{
						// When the month comes first, everything from the year marker onward is
						// kept; otherwise only the span between year and month is kept. For "MMMM
						// yyyy" this leaves "yyyy", and for "yyyy/MM" it leaves "yyyy/".
						if (M < y)
						{
							pattern = pattern.Substring(y);
						}
						else
						{
							pattern = pattern.Substring(y, M - y);
						}
					}
					// Separators left next to the year part are stripped so that only the year
					// digits and any literal text remain.
					pattern = pattern.Replace(",", ""); // could contain separators, which should be removed
					pattern = pattern.Replace("/", "");
					return _baseDateTime.ToString(pattern.Trim(), _helper.Culture);
				}
				else
				{
					// With no year marker in the pattern, the plain year number formatted for the
					// culture is used instead.
					return _baseDateTime.Year.ToString(_helper.Culture);
				}
			}
		}

		/// <summary>
		/// Gets the helper object that has calendar logic.
		/// </summary>
		public CalendarHelper CalendarHelper
		{
			get
			{
				return _helper;
			}
		}

		/// <summary>
		/// Gets the week of year using the calendar week rule of the culture.
		/// </summary>
		public int WeekOfYear
		{
			get
			{
				var culture = _helper.Culture;
				// This uses the helper's WeekStart, not the culture's first day of week, so week
				// numbers follow the configured working week.
				return culture.Calendar.GetWeekOfYear(_baseDateTime, culture.DateTimeFormat.CalendarWeekRule, _helper.WeekStart);

			}
		}


		/// <summary>
		/// Gets the integer value that defines a week of year using the first full week rule.
		/// </summary>
		public int WeekOfYearFullWeek
		{
			get
			{
				return _helper.Culture.Calendar.GetWeekOfYear(_baseDateTime, System.Globalization.CalendarWeekRule.FirstFullWeek, _helper.WeekStart);
			}
		}

		/// <summary>
		/// Gets the value that defines whether this date is a holiday or a weekday.
		/// </summary>
		public bool IsWeekend
		{
			get
			{
				// Any day that CalendarInfo does not count as working is reported here, so
				// holidays count as weekend as well as non-working weekdays.
				return !_helper.Info.IsWorkingDay(_baseDateTime);
			}
		}
		#endregion

		#region Implements INotifyPropertyChanged Interface
		/// <summary>
		/// Occurs when some property has been changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion
	}
}
