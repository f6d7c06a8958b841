/*
 * Turns a column of date values, held as tick counts, into strings formatted by a .NET standard or
 * custom date format. Init reads the format once to learn which date and time parts it shows.
 * Convert then rebuilds each date from only those parts, so dates that differ only in hidden parts
 * come out the same before ToString formats them. ApplyValues does this for each row, appends each
 * string to the result column's source and stores what that write returns. A format showing
 * nothing, or every part down to ticks, skips strings and copies zeros or the source ticks
 * instead.
 */
namespace C1.DataEngine
{
    using System;
    using System.Text.RegularExpressions;
    using C1.DataEngine.Metadata;

    internal partial class DateTimeCustom : ColumnOperation2
    {
        public DateTimeCustom(ColumnImpl column, string resultColumn, string customFormat)
          : base(column, resultColumn)
        {
            // Tick divisors indexed by _msLength, which is the fraction digit count minus one.
            // Index 3 keeps multiples of 1000 ticks (four digits) and index 6 keeps every tick.
            this._msOffsets = new int[] { 1000000, 100000, 10000, 1000, 100, 10, 1 };
            this.Init(customFormat);
        }

        public DateTimeCustom(string customFormat)
        {
            this._msOffsets = new int[] { 1000000, 100000, 10000, 1000, 100, 10, 1 };
            this.Init(customFormat);
        }

        private DateTime Convert(DateTime date)
        {
            // Hidden parts take fixed defaults. Year 4 is a leap year, so a format showing only
            // month and day can still build 29 February.
            int year = this._hasYear ? date.Year : 4;
            int month = this._hasMonth ? date.Month : 1;
            int day = this._hasDay ? date.Day : 1;
            int hour = this._hasHour ? date.Hour : 0;
            int minute = this._hasMinute ? date.Minute : 0;
            int second = this._hasSecond ? date.Second : 0;

            DateTime tmp = new DateTime(year, month, day, hour, minute, second, 0);
            // The weekday is shown but the date is not complete, so tmp is moved to a date with
            // the source's weekday while the shown parts stay put.
            if (!this._hasFullDate && this._hasDayOfWeek && tmp.DayOfWeek != date.DayOfWeek)
            {
                if (!this._hasDay)
                {
                    // The weekdays differ here, so the difference is never zero. For example,
                    // source Wednesday (3) and tmp Saturday (6) give -3, so 4 days are added.
                    // Since day starts at 1, the result lands on day 2 to 7 of the same month.
                    int daysToAdjust = (int)date.DayOfWeek - (int)tmp.DayOfWeek;
                    tmp = tmp.AddDays(daysToAdjust > 0 ? daysToAdjust : 7 + daysToAdjust);
                }
                else if (this._hasMonth)
                {
                    // Day and month are fixed here, so only the year can move. Years lacking the day
                    // are skipped, and the bound stops the search where no year fits.
                    DateTime startYear = tmp;
                    // Each candidate is built from startYear, not from the last step, so a date
                    // clamped in one year does not carry into the next try.
                    for (int i = 1; i <= MaxYearCyclePeriod && tmp.DayOfWeek != date.DayOfWeek; ++i)
                    {
                        DateTime next = startYear.AddYears(i);
                        if (next.Day == startYear.Day)
                        {
                            tmp = next;
                        }
                    }
                }
                else
                {
                    // Day is shown but month is not, so only the month may move: up to 12 months
                    // ahead when the year is shown, 480 when it is not. Months where AddMonths
                    // clamps the day, such as 31 to 30, are skipped.
                    int periodMonths = this._hasYear ? 12 : 480;
                    DateTime startMonth = tmp;
                    for (int i = 1; i <= periodMonths && tmp.DayOfWeek != date.DayOfWeek; ++i)
                    {
                        DateTime next = startMonth.AddMonths(i);
                        if (next.Day == startMonth.Day)
                        {
                            tmp = next;
                        }
                    }
                }
            }

            if (this._hasMillisecond)
            {
                // Below 3 means one to three f digits. The whole millisecond is added, and
                // ToString shows only as many digits as the format asks for.
                if (this._msLength < 3)
                {
                    tmp = tmp.AddMilliseconds(date.Millisecond);
                }
                else
                {
                    // Example: 1234567 ticks past the second with _msLength 3 gives 1234 * 1000 =
                    // 1234000, so the three lowest tick digits are dropped.
                    long ticksToKeep = date.Ticks % TimeSpan.TicksPerSecond;
                    ticksToKeep /= this._msOffsets[this._msLength];
                    ticksToKeep *= this._msOffsets[this._msLength];
                    tmp = tmp.AddTicks(ticksToKeep);
                }
            }

            return tmp;
        }

        private void Init(string customFormat)
        {
            this.l = "DateTimeCustom";
            // The format is stored unchanged. Quote stripping below works on the local copy only,
            // so ToString later still prints the quoted literals.
            this._customFormat = customFormat;

            // initialize flags
            if (!string.IsNullOrEmpty(customFormat) && customFormat.Length == 1)
            {
                // standard date and time format strings
                this._emptyFormat = false;
                // All flags are cleared, then the branch for the letter sets the parts that
                // standard format shows. The weekday flag is never set on this path, so Convert
                // makes no weekday adjustment for these formats.
                this._keepSourceValue = false;
                this._hasFullDate = false;
                this._hasYear = false;
                this._hasMonth = false;
                this._hasDay = false;
                this._hasDayOfWeek = false;
                this._hasHour = false;
                this._hasMinute = false;
                this._hasSecond = false;
                this._hasMillisecond = false;

                if (customFormat == "d" || customFormat == "D")
                {
                    this._hasYear = this._hasMonth = this._hasDay = true;
                }
                else if (customFormat == "f" || customFormat == "g")
                {
                    this._hasYear = this._hasMonth = this._hasDay = this._hasHour = this._hasMinute = true;
                }
                else if (customFormat == "F" || customFormat == "G" || customFormat == "s" ||
                         customFormat == "u" || customFormat == "U" || customFormat == "r" || customFormat == "R")
                {
                    this._hasYear = this._hasMonth = this._hasDay = this._hasHour = this._hasMinute = this._hasSecond = true;
                }
                else if (customFormat == "m" || customFormat == "M")
                {
                    this._hasMonth = this._hasDay = true;
                }
                else if (customFormat == "o" || customFormat == "O")
                {
                    // The round-trip format passes each source tick value through unchanged.
                    this._emptyFormat = true;
                    this._keepSourceValue = true;
                }
                else if (customFormat == "t")
                {
                    this._hasHour = this._hasMinute = true;
                }
                else if (customFormat == "T")
                {
                    this._hasHour = this._hasMinute = this._hasSecond = true;
                }
                else if (customFormat == "y" || customFormat == "Y")
                {
                    this._hasYear = this._hasMonth = true;
                }
                else
                {
                    // An unknown single letter is empty without keeping the source, so every row
                    // becomes 0.
                    this._emptyFormat = true;
                }

                this._hasFullDate = this._hasYear && this._hasMonth && this._hasDay;
            }
            else
            {
                // custom date and time format strings

                // replace text inside double quotes
                customFormat = DateTimeCustom.regexQuotesDouble.Replace(customFormat, "");

                // replace text inside single quotes
                customFormat = regexQuotesSingle.Replace(customFormat, "");

                // Case matters: M is month and m is minute. The hour and fraction patterns ignore
                // case.
                this._hasYear = regexYear.IsMatch(customFormat);
                this._hasMonth = regexMonth.IsMatch(customFormat);
                this._hasDay = regexDay.IsMatch(customFormat);
                this._hasFullDate = this._hasYear && this._hasMonth && this._hasDay;
                // The weekday only matters when the date is incomplete, since a full date already
                // fixes it.
                this._hasDayOfWeek = this._hasFullDate ? false : regexDayOfWeek.IsMatch(customFormat);
                this._hasHour = regexHour.IsMatch(customFormat);
                this._hasMinute = regexMinute.IsMatch(customFormat);
                this._hasSecond = regexSecond.IsMatch(customFormat);
                var msResult = regexMillisecond.Match(customFormat);
                if (msResult.Success && msResult.Groups.Count == 3)
                {
                    this._hasMillisecond = true;
                    // Match uses the first run of f or F, so for example "fff" gives 2 and
                    // "fffffff" gives 6.
                    this._msLength = msResult.Groups[2].Length - 1;
                }

                // A format that shows no part is treated as empty. One that shows every part down
                // to seven fraction digits is treated as empty as well; the first gives zeros and
                // the second passes the source ticks through.
                this._emptyFormat =
                     (
                      !this._hasYear &&
                      !this._hasMonth &&
                      !this._hasDay &&
                      !this._hasDayOfWeek &&
                      !this._hasHour &&
                      !this._hasMinute &&
                      !this._hasSecond &&
                      !this._hasMillisecond
                     ) ||
                      (
                       this._hasYear &&
                       this._hasMonth &&
                       this._hasDay &&
                       this._hasHour &&
                       this._hasMinute &&
                       this._hasSecond &&
                       this._hasMillisecond &&
                       this._msLength == 6
                      );
                // Only the all-parts case shows a year, so it keeps the source ticks. The no-part
                // case gets zeros.
                this._keepSourceValue = this._emptyFormat && this._hasYear;
            }
        }

        public override Type GetResultDisplayType()
        {
            return typeof(string);
        }

        public override string GetProperties()
        {
            string result = base.GetProperties();
            if (!string.IsNullOrEmpty(result))
            {
                result += ", ";
            }
            else
            {
                // A null base result becomes empty, so the text is either "formatParam: X" alone
                // or follows the base properties after ", ".
                result = "";
            }
            return string.Format("{0}formatParam: {1}", result, this._customFormat);
        }

        public static IOperation Deserialize(ColumnInfo info)
        {
            DateTimeCustom oper = null;

            // Group 2 takes everything after "formatParam: " to the end, so formats containing
            // commas survive. When nothing matches, null is returned.
            var match = DateTimeCustom.regex.Match(info.OperationProperties);
            if (match.Success && match.Groups.Count == 3 && match.Groups[2].Success)
            {
                oper = new DateTimeCustom(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, match.Groups[2].Value);
            }

            return oper;
        }

        internal override unsafe void ApplyValues(long* values, long* res, long count)
        {
            if (this._emptyFormat)
            {
                // The loop ends early once akk is set, leaving later res entries unwritten.
                for (int i = 0; i < count && !this.akk; i++)
                {
                    res[i] = this._keepSourceValue ? values[i] : 0;
                }
            }
            else if (this.akj)
            {
                // Rows equal to the source column's null marker get the result column's null
                // marker, and no string is written for them.
                long dNullValue = this.f[0].NullValue.a;
                long sNullValue = this.g.NullValue.a;

                for (int i = 0; i < count && !this.akk; i++)
                {
                    if (dNullValue == values[i])
                    {
                        res[i] = sNullValue;
                    }
                    else
                    {
                        DateTime tmp = this.Convert(new DateTime(values[i]));
                        string converted = tmp.ToString(_customFormat);
                        // Writing at the current Count appends the string, and res keeps the value
                        // that Write returns.
                        var fv = this.g.Source.Write(this.g.Source.Count, converted);
                        res[i] = fv;
                    }
                }
            }
            else
            {
                // This path has no null check, so every value goes through Convert.
                for (int i = 0; i < count && !this.akk; i++)
                {
                    DateTime tmp = this.Convert(new DateTime(values[i]));
                    string converted = tmp.ToString(_customFormat);
                    var fv = this.g.Source.Write(this.g.Source.Count, converted);
                    res[i] = fv;
                }
            }
        }

        #region Field

        /// <summary>
        /// Reads back the text that GetProperties builds.
        /// </summary>
        private static Regex regex = new Regex(@"(.*,\s)?formatParam:\s(.*)$");
        /// <summary>
        /// Each part pattern needs its letter after the start, after any character but a backslash,
        /// or after a doubled backslash. This way a letter escaped by one backslash is not counted.
        /// </summary>
        private static Regex regexYear = new Regex(@"([^\\]|\\{2}|^)y");
        private static Regex regexMonth = new Regex(@"([^\\]|\\{2}|^)M");
        private static Regex regexDay = new Regex(@"([^\\]|\\{2}|^)d{1,2}([^d]|$)");
        private static Regex regexDayOfWeek = new Regex(@"([^\\]|\\{2}|^)d{3,4}");
        private static Regex regexHour = new Regex(@"([^\\]|\\{2}|^)h{1,2}", RegexOptions.IgnoreCase);
        private static Regex regexMinute = new Regex(@"([^\\]|\\{2}|^)m{1,2}");
        private static Regex regexSecond = new Regex(@"([^\\]|\\{2}|^)s{1,2}");
        private static Regex regexMillisecond = new Regex(@"([^\\]|\\{2}|^)(f{1,7})", RegexOptions.IgnoreCase);
        private static Regex regexQuotesDouble = new Regex("(\"[^\"]*\")");
        private static Regex regexQuotesSingle = new Regex("('[^']*')");

        #endregion
    }
}
