/*
 * Turns date-time columns stored as tick counts into text using a .NET date format, after first
 * cutting each value down to the parts the format shows. Init reads the format once, either as a
 * one-letter standard specifier or by regex scans of a custom pattern, and sets the component
 * flags that Convert and Op read later. Op works per batch: each tick value becomes a DateTime,
 * goes through Convert, is formatted, and its text is written to the result column's source, whose
 * returned index is stored. GetProperties and Deserialize carry the format in the properties
 * string as "formatParam: <format>".
 */
namespace C1.DataEngine
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal partial class DateTimeCustom : UnaryOperation
    {
        #region static fields
        /// <summary>
        /// Group 2 captures everything after "formatParam: " to the end of the string, after an
        /// optional prefix ending in a comma and whitespace, which matches the text GetProperties
        /// writes.
        /// </summary>
        private static System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("(.*,\\s)?formatParam:\\s(.*)$");
        /// <summary>
        /// Each component pattern counts its letter only at the start, after a character that is
        /// not a backslash, or after a doubled backslash, so a letter escaped by a single backslash
        /// is not counted.
        /// </summary>
        private static System.Text.RegularExpressions.Regex regexYear = new System.Text.RegularExpressions.Regex(@"([^\\]|\\{2}|^)y");
        private static System.Text.RegularExpressions.Regex regexMonth = new System.Text.RegularExpressions.Regex(@"([^\\]|\\{2}|^)M");
        /// <summary>
        /// One or two d's not preceded by a d or backslash and not followed by another d, so "ddd"
        /// and "dddd" count as day of week rather than day.
        /// </summary>
        private static System.Text.RegularExpressions.Regex regexDay = new System.Text.RegularExpressions.Regex(@"([^\\d]|\\{2}|^)d{1,2}([^d]|$)");
        private static System.Text.RegularExpressions.Regex regexDayOfWeek = new System.Text.RegularExpressions.Regex(@"([^\\]|\\{2}|^)d{3,4}");
        /// <summary>
        /// Hours match case-insensitively so both h and H count; minutes (m) and months (M) stay
        /// case-sensitive to keep them apart.
        /// </summary>
        private static System.Text.RegularExpressions.Regex regexHour = new System.Text.RegularExpressions.Regex(@"([^\\]|\\{2}|^)h{1,2}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        private static System.Text.RegularExpressions.Regex regexMinute = new System.Text.RegularExpressions.Regex(@"([^\\]|\\{2}|^)m{1,2}");
        private static System.Text.RegularExpressions.Regex regexSecond = new System.Text.RegularExpressions.Regex(@"([^\\]|\\{2}|^)s{1,2}");
        /// <summary>
        /// Group 2 captures the run of f or F letters, up to seven, that Init turns into _msLength.
        /// </summary>
        private static System.Text.RegularExpressions.Regex regexMillisecond = new System.Text.RegularExpressions.Regex(@"([^\\]|\\{2}|^)(f{1,7})", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        /// <summary>
        /// Quoted literal text is removed before scanning so letters inside quotes are not read as
        /// components.
        /// </summary>
        private static System.Text.RegularExpressions.Regex regexQuotesDouble = new System.Text.RegularExpressions.Regex("(\"[^\"]*\")");
        private static System.Text.RegularExpressions.Regex regexQuotesSingle = new System.Text.RegularExpressions.Regex(@"('[^']*')");
        #endregion

        #region fields
        bool _hasFullDate;
        bool _hasYear;
        bool _hasMonth;
        bool _hasDay;
        bool _hasDayOfWeek;
        bool _hasHour;
        bool _hasMinute;
        bool _hasSecond;
        bool _hasMillisecond;
        /// <summary>
        /// Count of fraction letters minus one, from 0 for "f" to 6 for seven letters; it indexes
        /// _msOffsets.
        /// </summary>
        int _msLength;
        /// <summary>
        /// Tick divisor for each fraction precision: ticks within the second are divided and
        /// multiplied by it to drop digits the format does not show.
        /// </summary>
        int[] _msOffsets = new int[] { 1000000, 100000, 10000, 1000, 100, 10, 1 };
        #endregion

        #region constructor

        public DateTimeCustom(ColumnImpl column, string resultColumn, string customFormat)
            : base(column, resultColumn)
        {
            Init(customFormat);
        }

        public DateTimeCustom(string customFormat)
        {
            Init(customFormat);
        }
        #endregion

        #region implementation

        /// <summary>
        /// Keeps only the components the format shows and fixes hidden ones at year 4, month 1, day
        /// 1 and zero time; year 4 is a leap year, so 29 February survives when only month and day
        /// are shown.
        /// </summary>
        System.DateTime Convert(System.DateTime date)
        {
            var y = _hasYear ? date.Year : 4;
            var m = _hasMonth ? date.Month : 1;
            var d = _hasDay ? date.Day : 1;
            var h = _hasHour ? date.Hour : 0;
            var n = _hasMinute ? date.Minute : 0;
            var s = _hasSecond ? date.Second : 0;

            System.DateTime dr = new System.DateTime(y, m, d, h, n, s, 0);

            // When a weekday is shown without a full date, the placeholder parts can fall on a
            // different weekday than the source, so the result is moved to a matching one.
            if (!_hasFullDate && _hasDayOfWeek && !dr.DayOfWeek.Equals(date.DayOfWeek))
            {
                if (!_hasDay)
                {
                    // The offset is never zero here because the weekdays differ, and a negative
                    // one wraps forward; for a Wednesday (3) source and a Friday (5) placeholder,
                    // the offset is -2, so 5 days are added.
                    int offset = (int)date.DayOfWeek - (int)dr.DayOfWeek;
                    dr = dr.AddDays(offset > 0 ? offset : (7 + offset));
                }
                else
                {
                    if (_hasMonth)
                    {
                        // Month and day shown but no year: years advance until the weekday
                        // matches, bounded by MaxYearCyclePeriod; 29 February steps four years,
                        // since adding one year would move it to the 28th.
                        for (int i = 0; i < MaxYearCyclePeriod && !dr.DayOfWeek.Equals(date.DayOfWeek); i++)
                            dr = dr.AddYears(dr.Month == 2 && dr.Day == 29 ? 4 : 1);
                    }
                    else
                    {
                        // Day shown without month: months are tried one by one, each counted from
                        // start so a day clipped by a short month is not carried forward, and the
                        // day must still equal d, which skips months too short for it.
                        int iterLimit = _hasYear ? 12 : 480;
                        var start = dr;
                        for (int k = 0; k < iterLimit && (!dr.DayOfWeek.Equals(date.DayOfWeek) || dr.Day != d); k++)
                            dr = start.AddMonths(k + 1);
                    }
                }
            }

            if (_hasMillisecond)
            {
                // One to three letters add the whole millisecond, and formatting drops any surplus
                // digits.
                if (_msLength < 3)
                    dr = dr.AddMilliseconds(date.Millisecond);
                else
                {
                    // Four to seven letters keep the ticks within the second, truncated: "ffff"
                    // gives _msLength 3 and divisor 1000, so 1,234,567 becomes 1,234,000.
                    var ticks = date.Ticks % 10000000;
                    ticks /= _msOffsets[_msLength];
                    ticks *= _msOffsets[_msLength];
                    dr = dr.AddTicks(ticks);
                }
            }
            return dr;
        }

        void Init(string customFormat)
        {
            _name = "DateTimeCustom";
            _customFormat = customFormat;

            // A single character is read as a standard specifier and mapped to the components it
            // shows; longer formats are scanned as custom patterns.
            if (!string.IsNullOrEmpty(customFormat) && customFormat.Length == 1)
            {
                // predefined formats
                _emptyFormat = false;
                _keepSourceValue = false;
                _hasFullDate = false;
                _hasYear = false;
                _hasMonth = false;
                _hasDay = false;
                _hasDayOfWeek = false;
                _hasHour = false;
                _hasMinute = false;
                _hasSecond = false;
                _hasMillisecond = false;

                if (customFormat == "d" || customFormat == "D") // Short date / Long date
                {
                    _hasYear = _hasMonth = _hasDay = true;
                }
                else if (customFormat == "f" || customFormat == "g") // Full date and time (long date and short time) / General (short) date and time
                {
                    _hasYear = _hasMonth = _hasDay = _hasHour = _hasMinute = true;
                }
                else if (customFormat == "F" || customFormat == "G" || customFormat == "s" || customFormat == "u" || customFormat == "U" || customFormat == "r" || customFormat == "R")
                {
                    // Full date and time (long date and long time) / General (long) date and time / Sortable date/time pattern (ISO 8601) / Universal sortable date/time pattern / Universal full date and time / RFC1123 date-time pattern
                    _hasYear = _hasMonth = _hasDay = _hasHour = _hasMinute = _hasSecond = true;
                }
                else if (customFormat == "m" || customFormat == "M") // Month day pattern
                {
                    _hasMonth = _hasDay = true;
                }
                else if (customFormat == "o" || customFormat == "O") // Round-trip date/time pattern
                {
                    _emptyFormat = true; // store to db exactly the same date time as first parameter
                    _keepSourceValue = true;
                }
                else if (customFormat == "t") // Short-time format
                {
                    _hasHour = _hasMinute = true;
                }
                else if (customFormat == "T") // Long time format
                {
                    _hasHour = _hasMinute = _hasSecond = true;
                }
                else if (customFormat == "y" || customFormat == "Y") // Year month pattern
                {
                    _hasYear = _hasMonth = true;
                }
                else
                    _emptyFormat = true;

                // Derived after the branches; a letter not listed leaves every flag false and
                // _emptyFormat true, so Op writes 0 for each row.
                _hasFullDate = _hasYear && _hasMonth && _hasDay;
            }
            else
            {
                // Quoted text is stripped only from the local copy; _customFormat keeps the
                // literals for formatting.
                customFormat = regexQuotesDouble.Replace(customFormat, "");
                customFormat = regexQuotesSingle.Replace(customFormat, "");

                _hasYear = regexYear.IsMatch(customFormat);
                _hasMonth = regexMonth.IsMatch(customFormat);
                _hasDay = regexDay.IsMatch(customFormat);
                _hasFullDate = _hasYear && _hasMonth && _hasDay;
                // Day of week matters only without a full date, because a full date already fixes
                // the weekday.
                _hasDayOfWeek = !_hasFullDate && regexDayOfWeek.IsMatch(customFormat);
                _hasHour = regexHour.IsMatch(customFormat);
                _hasMinute = regexMinute.IsMatch(customFormat);
                _hasSecond = regexSecond.IsMatch(customFormat);

                var msM = regexMillisecond.Match(customFormat);
                if (msM.Success && msM.Groups.Count == 3)
                {
                    _hasMillisecond = true;
                    // "fff" gives a group length of 3 and _msLength 2.
                    _msLength = msM.Groups[2].Length - 1;
                }
                // Empty when no component is found, so each row gets 0, or when every component is
                // shown with seven fraction letters, so nothing has to be dropped; only the latter
                // sets _keepSourceValue, and Op then copies the raw input.
                _emptyFormat = !(_hasYear || _hasMonth || _hasDay || _hasDayOfWeek || _hasHour || _hasMinute || _hasSecond || _hasMillisecond)
                    || (_hasYear && _hasMonth && _hasDay && _hasHour && _hasMinute && _hasSecond && _hasMillisecond && _msLength == 6);
                _keepSourceValue = _emptyFormat && _hasMillisecond && _msLength == 6;
            }
        }
        #endregion

        #region IOperation
        /// <summary>
        /// Results are stored as indexes into the string source but shown as text.
        /// </summary>
        public override System.Type GetResultDisplayType()
        {
            return typeof(string);
        }

        public override string GetProperties()
        {
            // Base properties, if any, come first with a comma and space, giving the text
            // Deserialize's regex parses back.
            var res = base.GetProperties();
            if (!string.IsNullOrEmpty(res)) res += ", ";
            else res = "";
            return string.Format("{0}formatParam: {1}", res, _customFormat);
        }

        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            // Returns null when no format is found; otherwise the first operation column, resolved
            // by full name, becomes the source.
            var r = regex.Match(info.OperationProperties);
            DateTimeCustom res = null;
            if (r.Success && r.Groups.Count == 3 && r.Groups[2].Success)
                res = new DateTimeCustom(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, r.Groups[2].Value);
            return res;
        }
        #endregion

        #region internal
        internal unsafe override void Op(long* values, long* res, long count)
        {
            // Empty formats skip formatting, and each row gets either the raw input value or 0.
            if (_emptyFormat)
            {
                for (int i = 0; i < count && !_cancelled; ++i)
                    res[i] = _keepSourceValue ? values[i] : 0;
            }
            else
            {
                if (_allowNull)
                {
                    // Rows holding the input column's null value get the result column's null
                    // value instead of formatted text.
                    var iN = _columns[0].NullValue.longValue;
                    var cN = _resultColumn.NullValue.longValue;
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        if (iN == values[i])
                            res[i] = cN;
                        else
                        {
                            // Input longs are tick counts; the formatted string, built with the
                            // current culture, is written at position Count of the result source,
                            // and the returned index becomes the row's value.
                            var dt = Convert(new System.DateTime(values[i]));
                            var dtStr = dt.ToString(_customFormat);
                            var index = _resultColumn.Source.Write(_resultColumn.Source.Count, dtStr);
                            res[i] = (long)index;
                        }
                    }
                }
                else
                {
                    // Same per-row steps as the null-aware loop, without the null check.
                    for (int i = 0; i < count && !_cancelled; i++)
                    {
                        var dt = Convert(new System.DateTime(values[i]));
                        var dtStr = dt.ToString(_customFormat);
                        var index = _resultColumn.Source.Write(_resultColumn.Source.Count, dtStr);
                        res[i] = (long)index;
                    }
                }
            }
        }
        #endregion
    }
}
