/*
 * Presents one DateTime as display values that are computed on demand through a CalendarHelper:
 * the month name, the year text, week numbers and a working-day flag. Every getter reads the
 * helper's current culture, week start or info at call time, so its results follow later changes
 * made to the helper.
 */
using System;
using System.ComponentModel;
using C1.MisaVia;
using C1.Util.Localization;
using WXD = Windows.UI.Xaml.Data;

namespace C1.Xaml.Schedule
{
    public class DateTimeInfo : INotifyPropertyChanged
    {
        private readonly DateTime _baseDateTime;
        private readonly CalendarHelper _helper;        

        /// <summary>
        /// The helper is required because every property except BaseDateTime reads through it.
        /// </summary>
        public DateTimeInfo(DateTime baseDateTime, CalendarHelper helper)
        {
             if (helper == null) 
                 throw new ArgumentNullException("helper");            

            _baseDateTime = baseDateTime;
            _helper = helper;            
        }

        public DateTime BaseDateTime { get { return _baseDateTime; } }

        public string MonthFullName
        {
            get
            {
                return _helper.Culture.DateTimeFormat.GetMonthName(_baseDateTime.Month);
            }
        }
        /// <summary>
        /// Cuts a year-only pattern out of the culture's YearMonthPattern. For "MMMM yyyy" the
        /// month comes first, so "yyyy" is kept from the year onward. For "yyyy MMMM" the slice
        /// from the year to the month gives "yyyy ", which is trimmed. Commas and slashes are then
        /// removed. A pattern with no "y" falls back to the numeric year.
        /// </summary>
        public string Year
        {
            get
            {
                 string yearFormat = _helper.Culture.DateTimeFormat.YearMonthPattern;
                int monthIndex = yearFormat.IndexOf("M");
                int yearIndex = yearFormat.IndexOf("y",StringComparison.CurrentCultureIgnoreCase);
                if (yearIndex >= 0)
                {
                    if (monthIndex >= 0)
                    {
                        if (monthIndex < yearIndex)
                        {
                            yearFormat = yearFormat.Substring(yearIndex);
                        }
                        else
                        {
                            yearFormat = yearFormat.Substring(yearIndex, monthIndex - yearIndex);
                        }
                    }
               
                    yearFormat = yearFormat.Replace(",", "");
                    yearFormat = yearFormat.Replace("/", "");
                    return BaseDateTime.ToString(yearFormat.Trim(), _helper.Culture);

                }
                return _baseDateTime.Year.ToString(_helper.Culture);
            }
        }
        public CalendarHelper CalendarHelper { get { return _helper; } }
        /// <summary>
        /// Uses the culture's week rule together with the helper's WeekStart, not the culture's own
        /// first day of the week.
        /// </summary>
        public int WeekOfYear
        {
            get
            {
                var culture = _helper.Culture;
                return culture.Calendar.GetWeekOfYear(_baseDateTime, culture.DateTimeFormat.CalendarWeekRule, _helper.WeekStart);
            }
        }

        /// <summary>
        /// With FirstFullWeek, days before the year's first full week are numbered as the last week
        /// of the previous year.
        /// </summary>
        public int WeekOfYearFullWeek
        {
            get { return _helper.Culture.Calendar.GetWeekOfYear(_baseDateTime, System.Globalization.CalendarWeekRule.FirstFullWeek, _helper.WeekStart); }
        }

        /// <summary>
        /// True whenever Info.IsWorkingDay returns false for the date.
        /// </summary>
        public bool IsWeekend
        {
            get { return !_helper.Info.IsWorkingDay(_baseDateTime); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
