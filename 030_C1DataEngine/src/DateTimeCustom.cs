using System;
using System.Text.RegularExpressions;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
    /// <summary>
    /// Rounds each date down to only the parts that a custom or one-letter standard format shows,
    /// so values that look the same when formatted become equal.
    /// </summary>
#if REPEATED_MEMBER
    [DoNotObfuscateType]
#endif
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]   
    internal partial class DateTimeCustom : UnaryOperation
    {
        #region Fields
#if REPEATED_MEMBER
        private static Regex regex = new Regex("(.*,\\s)?formatParam:\\s(.*)$");
#endif
#if REPEATED_MEMBER
        private static Regex regexYear = new Regex(@"([^\\]|\\{2}|^)y");
#endif
#if REPEATED_MEMBER
        private static Regex regexMonth = new Regex(@"([^\\]|\\{2}|^)M");
#endif
        /// <summary>
        /// The trailing ([^d]|$) keeps "ddd"/"dddd" from counting as the day of month.
        /// </summary>
#if REPEATED_MEMBER
        private static Regex regexDay = new Regex(@"([^\\]|\\{2}|^)d{1,2}([^d]|$)");
#endif
 // without DayOfWeek
#if REPEATED_MEMBER
        private static Regex regexDayOfWeek = new Regex(@"([^\\]|\\{2}|^)d{3,4}");
#endif
#if REPEATED_MEMBER
        private static Regex regexHour = new Regex(@"([^\\]|\\{2}|^)h{1,2}", RegexOptions.IgnoreCase);
#endif
#if REPEATED_MEMBER
        private static Regex regexMinute = new Regex(@"([^\\]|\\{2}|^)m{1,2}");
#endif
#if REPEATED_MEMBER
        private static Regex regexSecond = new Regex(@"([^\\]|\\{2}|^)s{1,2}");
#endif
#if REPEATED_MEMBER
        private static Regex regexMillisecond = new Regex(@"([^\\]|\\{2}|^)(f{1,7})", RegexOptions.IgnoreCase);
#endif
 // 1..7
#if REPEATED_MEMBER
        private static Regex regexQuotesDouble = new Regex("(\"[^\"]*\")");
#endif
#if REPEATED_MEMBER
        private static Regex regexQuotesSingle = new Regex("('[^']*')");
#endif
        internal string _customFormat;
        /// <summary>
        /// Years are tried until the weekday matches; 40 is well above the 28-year cycle of weekday
        /// patterns.
        /// </summary>
        private const int MaxYearCyclePeriod = 40;
        private bool _emptyFormat;
#if REPEATED_MEMBER
        private bool _hasFullDate, _hasYear, _hasMonth, _hasDay, _hasDayOfWeek, _hasHour, _hasMinute,
            _hasSecond, _hasMillisecond;
#endif
#if REPEATED_MEMBER
        private int _msLength;
#endif
        /// <summary>
        /// Indexed by _msLength (number of f's minus 1): the tick step that keeps that many
        /// fractional digits. Example: "ffff" gives index 3, step 1000 ticks, i.e. 0.1 ms.
        /// </summary>
#if REPEATED_MEMBER
        private int[] _msOffsets = new int[] { 1000000, 100000, 10000, 1000, 100, 10, 1 };
#endif
        #endregion

        #region Public methods

#if REPEATED_MEMBER
        public DateTimeCustom(Column column, Column resultColumn, string customFormat)
            :
            base(column, resultColumn)
        {
            Init(customFormat);
        }
#endif

#if REPEATED_MEMBER
        public DateTimeCustom(string column, string resultColumn, string customFormat)
            :
            base(column, resultColumn)
        {
            Init(customFormat);
        }
#endif
              
        // Convert date to custom format, using universal starting values
#if REPEATED_MEMBER
        private DateTime Convert(DateTime date)
        {
            // Year 4 is the default because it is a leap year, so 29 February keeps a valid date
            // when the format has day and month but no year.
            int year = _hasYear ? date.Year : 4;
            int month = _hasMonth ? date.Month : 1;
            // Allow arbitrary date from, for example, DayOfWeek
            int day = _hasDay ? date.Day : 1;
            int hour = _hasHour ? date.Hour : 0;                            
            int minute = _hasMinute ? date.Minute : 0;          
            int second = _hasSecond ? date.Second : 0; 
           
            DateTime dt = new DateTime(year, month, day, hour, minute, second, 0);
            // When weekday is shown without a full date, the placeholder date is moved so its
            // weekday matches the source value and names such as "ddd" still format right.
            if (!_hasFullDate && _hasDayOfWeek && dt.DayOfWeek != date.DayOfWeek)
            {
                if (!_hasDay)
                {
                    int wd = (int)date.DayOfWeek - (int)dt.DayOfWeek;
                    // Moves forward 1..6 days within the first week; wd is never 0 here because
                    // the weekdays differ.
                    dt = dt.AddDays(wd > 0 ? wd : 7 + wd);                    
                }
                else if (_hasMonth)
                {
                    DateTime start = dt;
                    for (int i = 1; i <= MaxYearCyclePeriod && dt.DayOfWeek != date.DayOfWeek; i++)
                        if (start.AddYears(i).Day == start.Day) dt = start.AddYears(i);
                }
                else
                {
                    // Without a year, tries up to 480 months to find a month in which this day
                    // falls on the wanted weekday.
                    int max = _hasYear? 12 : 12 * 4 * 10;
                    DateTime start = dt;
                    for (int i = 1; i <= max && dt.DayOfWeek != date.DayOfWeek; i++)
                        if (start.AddMonths(i).Day == start.Day) dt = start.AddMonths(i);
                }
            }           
            if (_hasMillisecond)
            {
                // One or two f's keep whole milliseconds; only three or more truncate the fraction
                // to the exact digit count.
                if (_msLength < 3)
                    dt = dt.AddMilliseconds(date.Millisecond);
                else
                {
                    long deltaTicks = date.Ticks % DateTimePart.TicksPerSecond;
                    deltaTicks /= _msOffsets[_msLength];
                    deltaTicks *= _msOffsets[_msLength];
                    dt = dt.AddTicks(deltaTicks);
                }
            }                        
            return dt;
        }
#endif

        /// <summary>
        /// Standart formtats:
        /// d		MM/dd/yyyy
        /// D		dddd, dd MMMM yyyy
        /// f		dddd, dd MMMM yyyyy HH:mm
        /// F		dddd, dd MMMM yyyyy HH:mm:ss
        /// g		MM/dd/yyyy HH:mm
        /// G		MM/dd/yyyyy HH:mm:ss
        /// m,M		MMMM dd
        /// o,O		yyyy-MM-ddTHH:mm:ss.fffffffK        
        /// r,R		ddd, dd MMM yyyy HH':'mm':'ss 'GMT'
        /// s		yyyy-MM-ddTHH:mm:ss
        /// t		HH:mm
        /// T		HH:mm:ss
        /// u		yyy-MM-dd HH:mm:ssZ
        /// U		dddd, dd MMMM yyyy HH:mm:ss
        /// y,Y 	yyyy MMMM
        /// 
        /// Supported symbols:
        ///	d, dd	- day
        ///	f, ff,..., fffffff - fractional part of a second        
        ///	h, hh	- hour, 12-hour
        ///	m, mm	- minute        
        ///	s, ss	- second
        ///	y, yy	- year
        /// M, MM	- month    
        /// </summary>
#if REPEATED_MEMBER
        private void Init(string customFormat)
        {
            _name = "DateTimeCustom";
            _customFormat = customFormat;      

            // A single character is treated as a .NET standard format specifier, not a custom
            // pattern.
            if (!String.IsNullOrEmpty(customFormat) && customFormat.Length == 1)
            {
                _emptyFormat = false;
                _hasFullDate = false;
                _hasYear = false;
                _hasMonth = false;
                _hasDay = false;
                _hasDayOfWeek = false;
                _hasHour = false;
                _hasMinute = false;
                _hasSecond = false;
                _hasMillisecond = false;
                
                if (customFormat == "d" || customFormat == "D")
                    _hasYear = _hasMonth = _hasDay = true;
                else if (customFormat == "f" || customFormat == "g")
                    _hasYear = _hasMonth = _hasDay = _hasHour = _hasMinute = true;
                else if (customFormat == "F" || customFormat == "G" || customFormat == "s" || customFormat == "u" || customFormat == "U" || customFormat == "r" || customFormat == "R")
                {
                    _hasYear = _hasMonth = _hasDay = _hasHour = _hasMinute = _hasSecond = true;
                }
                else if (customFormat == "m" || customFormat == "M")
                    _hasMonth = _hasDay = true;
                else if (customFormat == "o" || customFormat == "O")
                    // Not tested (much precision), by default does not change
                    _emptyFormat = true;
                else if (customFormat == "t")
                    _hasHour = _hasMinute = true;
                else if (customFormat == "T")
                    _hasHour = _hasMinute = _hasSecond = true;
                else if (customFormat == "y" || customFormat == "Y")
                    // Not supported in browsers (see Java.Text.SimpleDateFormat)
                    _hasYear = _hasMonth = true;
                else 
                    _emptyFormat = true; // By default does not change
                // _hasDayOfWeek stays false here, so one-letter formats never move the weekday.
                _hasFullDate = _hasYear && _hasMonth && _hasDay;
            }
            else
			{
                // Clear formats for double and single quote                
                customFormat = regexQuotesDouble.Replace(customFormat, "");
                customFormat = regexQuotesSingle.Replace(customFormat, "");
                // "day of week" and "day" should not be stated together to have effect
                _hasYear = regexYear.IsMatch(customFormat);
                _hasMonth = regexMonth.IsMatch(customFormat);
                _hasDay = regexDay.IsMatch(customFormat);
                _hasFullDate = _hasYear && _hasMonth && _hasDay;
                // A full date already fixes the weekday, so no weekday adjustment is needed.
                _hasDayOfWeek = _hasFullDate? false: regexDayOfWeek.IsMatch(customFormat);
                _hasHour = regexHour.IsMatch(customFormat);
                _hasMinute = regexMinute.IsMatch(customFormat);
                _hasSecond = regexSecond.IsMatch(customFormat);
                Match m = regexMillisecond.Match(customFormat);
                if (m.Success && m.Groups.Count == 3)
                {
                    _hasMillisecond = true;
                    _msLength = m.Groups[2].Length - 1; // remove 1 offset
                }
                // Do not change dates for not set _customFormat or entrire date-time without milliseconds
                _emptyFormat =
                    (!_hasYear && !_hasMonth && !_hasDay && !_hasDayOfWeek && !_hasHour && !_hasMinute && !_hasSecond && !_hasMillisecond) ||
                    (_hasYear && _hasMonth && _hasDay && _hasHour && _hasMinute && _hasSecond && _hasMillisecond && _msLength == 6);
            }
        }
#endif
        #endregion

        #region Overrides
#if REPEATED_MEMBER
        public override Type GetResultDisplayType()
        {
            return typeof(DateTime);
        }
#endif

#if REPEATED_MEMBER
        public override string GetProperties()
        {
            string props = base.GetProperties();
            if (!String.IsNullOrEmpty(props))
                props += ", ";
            else
                props = "";

            return String.Format("{0}formatParam: {1}", props, _customFormat);
        }
#endif

        /// <summary>
        /// Takes everything after "formatParam: " up to the end as the format, so the format may
        /// contain commas; returns null when there is no match.
        /// </summary>
#if REPEATED_MEMBER
        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            Match match = regex.Match(info.OperationProperties);
            DateTimeCustom operation = null;
            if (match.Success && match.Groups.Count == 3 && match.Groups[2].Success)
            {
                operation = new DateTimeCustom(info.OperationColumns[0], info.FullName, match.Groups[2].Value);
            }
            return operation;
        }
#endif

        #endregion

        #region Operator()

#if REPEATED_MEMBER
        unsafe internal override void Op(Int64* values, Int64* res, Int64 count)
        {
            if (_emptyFormat)
            {
                for (int i = 0; i < count; i++)
                    res[i] = values[i];
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    // Each value is read as DateTime ticks; a value outside the DateTime range
                    // throws.
                    DateTime dt = Convert(new DateTime(values[i]));
                    res[i] = dt.Ticks;
                }
            }
        }
#endif

        #endregion
    }
}
