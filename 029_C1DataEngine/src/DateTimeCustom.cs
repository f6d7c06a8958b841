/*
 * Truncates date-time values, held as tick counts, to the parts a .NET date-time format string
 * displays, and fills each omitted part with a fixed default. Init scans the format once into part
 * flags and a fraction precision. Convert rebuilds one date from those flags, and Op runs Convert
 * over a block of ticks, or copies the ticks when nothing would change. GetProperties writes the
 * format as "formatParam: ..." text, which Deserialize parses back into a new operation.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using SmartAssembly.Attributes;

namespace C1.DataEngine
{
	[DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal partial class DateTimeCustom : UnaryOperation
	{
#pragma warning disable 414
		/// <summary>
		/// Group 2 is everything after "formatParam: " to the end of the text; any earlier
		/// comma-separated properties fall into the optional group 1.
		/// </summary>
		static readonly Regex regex = new Regex(@"(.*,\s)?formatParam:\s(.*)$");
		/// <summary>
		/// Each part pattern needs the letter to follow a non-backslash, a doubled backslash or the
		/// start, so a letter escaped by a single backslash is not counted.
		/// </summary>
		static readonly Regex regexYear = new Regex(@"([^\\]|\\{2}|^)y");
		static readonly Regex regexMonth = new Regex(@"([^\\]|\\{2}|^)M");
		/// <summary>
		/// The d run must not touch another d on either side, so "ddd" and "dddd" count only as day
		/// of week, never as day.
		/// </summary>
		static readonly Regex regexDay = new Regex(@"([^\\d]|\\{2}|^)d{1,2}([^d]|$)");
		static readonly Regex regexDayOfWeek = new Regex(@"([^\\]|\\{2}|^)d{3,4}");
		/// <summary>
		/// Hour ignores case so both h and H count; minute is lowercase m and month is uppercase M.
		/// </summary>
		static readonly Regex regexHour = new Regex(@"([^\\]|\\{2}|^)h{1,2}", RegexOptions.IgnoreCase);
		static readonly Regex regexMinute = new Regex(@"([^\\]|\\{2}|^)m{1,2}");
		static readonly Regex regexSecond = new Regex(@"([^\\]|\\{2}|^)s{1,2}");
		/// <summary>
		/// Group 2 is the f or F run, and its length sets the kept fraction precision.
		/// </summary>
		static readonly Regex regexMillisecond = new Regex(@"([^\\]|\\{2}|^)(f{1,7})", RegexOptions.IgnoreCase);
		static readonly Regex regexQuotesDouble = new Regex("(\"[^\"]*\")");
		static readonly Regex regexQuotesSingle = new Regex("('[^']*')");
#pragma warning restore 414

		public DateTimeCustom(ColumnImpl column, string resultColumn, string customFormat) : base(column, resultColumn)
		{
			// Tick multiples for each fraction precision: index n keeps n+1 digits of the
			// 10,000,000 ticks in a second.
			_msOffsets = new[] { 1000000, 100000, 10000, 1000, 100, 10, 1 };
			Init(customFormat);
		}

		public DateTimeCustom(string customFormat)
		{
			_msOffsets = new[] { 1000000, 100000, 10000, 1000, 100, 10, 1 };
			Init(customFormat);
		}

		/// <summary>
		/// Omitted parts become year 4, January, day 1 and zero time. A format with a weekday but
		/// no full date then shifts the result onto the source's weekday.
		/// </summary>
		DateTime Convert(DateTime date)
		{
			int year = _hasYear ? date.Year : 4; // the first year which has February 29
			int month = _hasMonth ? date.Month : 1;
			int day = _hasDay ? date.Day : 1;
			int hour = _hasHour ? date.Hour : 0;
			int min = _hasMinute ? date.Minute : 0;
			int sec = _hasSecond ? date.Second : 0;

			var res = new DateTime(year, month, day, hour, min, sec, 0);
			if (!_hasFullDate && _hasDayOfWeek && res.DayOfWeek != date.DayOfWeek) {
				if (!_hasDay) {
					// set the same day of week as a source date has
					var addDays = date.DayOfWeek - res.DayOfWeek;
					// E.g. source Wednesday (3), rebuilt Friday (5): addDays is -2, so 5 days are
					// added, landing on the next Wednesday.
					res = res.AddDays(addDays > 0 ? addDays : 7 + addDays);
				} else if (_hasMonth) {
					// just wait until it's the same day of week
					for (int i = 0; i < MaxYearCyclePeriod && res.DayOfWeek != date.DayOfWeek; res = res.AddYears(1), i++);
				} else {
					// With a day but no month, this tries successive months from the rebuilt date
					// until the weekday and the day number both match; the Day check skips months
					// where AddMonths clamped the day.
					int maxMonthIterations = _hasYear ? 12 : 480; // max 1 year or 40 years is allowed
					var start = res;
					for (int i = 0; i < maxMonthIterations && (res.DayOfWeek != date.DayOfWeek || res.Day != day); i++, res = start.AddMonths(i));
				}
			}
			if (_hasMillisecond) {
				// _msLength is the f count minus one, so f, ff and fff all add the source's whole
				// milliseconds.
				if (_msLength < 3) {
					res = res.AddMilliseconds(date.Millisecond);
				} else {
					// E.g. ffff: sub-second ticks 1234567 / 1000 * 1000 = 1234000, which keeps
					// four fraction digits.
					long ticks = date.Ticks % 10000000;
					ticks = ticks / _msOffsets[_msLength];
					ticks = ticks * _msOffsets[_msLength];
					res = res.AddTicks(ticks);
				}
			}
			return res;
		}

		void Init(string customFormat)
		{
			_name = "DateTimeCustom";
			_customFormat = customFormat;
			// A single character is read as a standard format specifier, and its parts come from
			// this table rather than from the regexes.
			if (!string.IsNullOrEmpty(customFormat) && customFormat.Length == 1) { // single char is provided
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
				if (customFormat == "d" || customFormat == "D") {
					_hasYear = _hasMonth = _hasDay = true;
				} else if (customFormat == "f" || customFormat == "g") {
					_hasYear = _hasMonth = _hasDay = _hasHour = _hasMinute = true;
				} else if (customFormat == "F" || customFormat == "G" || customFormat == "s" || 
					customFormat == "u" || customFormat == "U" || customFormat == "r" || customFormat == "R") {
					_hasYear = _hasMonth = _hasDay = _hasHour = _hasMinute = _hasSecond = true;
				} else if (customFormat == "m" || customFormat == "M") {
					_hasMonth = _hasDay = true;
				} else if (customFormat == "o" || customFormat == "O") {
					// o, O and any unlisted letter give a pass-through.
					_emptyFormat = true;
				} else if (customFormat == "t") {
					_hasHour = _hasMinute = true;
				} else if (customFormat == "T") {
					_hasHour = _hasMinute = _hasSecond = true;
				} else if (customFormat == "y" || customFormat == "Y") {
					_hasYear = _hasMonth = true;
				} else {
					_emptyFormat = true;
				}
				_hasFullDate = _hasYear && _hasMonth && _hasDay;
				return;
			}
			// Quoted literals are removed first so their letters are not counted as parts.
			customFormat = regexQuotesDouble.Replace(customFormat, "");
			customFormat = regexQuotesSingle.Replace(customFormat, "");
			_hasYear = regexYear.IsMatch(customFormat);
			_hasMonth = regexMonth.IsMatch(customFormat);
			_hasDay = regexDay.IsMatch(customFormat);
			_hasFullDate = _hasYear && _hasMonth && _hasDay;
			_hasDayOfWeek = !_hasFullDate && regexDayOfWeek.IsMatch(customFormat); // actually ignore it when its a full date
			_hasHour = regexHour.IsMatch(customFormat);
			_hasMinute = regexMinute.IsMatch(customFormat);
			_hasSecond = regexSecond.IsMatch(customFormat);
			var m = regexMillisecond.Match(customFormat);
			if (m.Success && m.Groups.Count == 3) {
				_hasMillisecond = true;
				_msLength = m.Groups[2].Length - 1;
			}
			// Pass-through applies when no part is found, as with an empty format. It also applies
			// when every part down to seven fraction digits is kept, since Convert would then
			// return the same ticks.
			_emptyFormat = (!_hasYear && !_hasMonth && !_hasDay && !_hasDayOfWeek && !_hasHour && !_hasMinute && !_hasSecond && !_hasMillisecond)
				|| (_hasYear && _hasMonth && _hasDay && _hasHour && _hasMinute && _hasSecond && _hasMillisecond && _msLength == 6); // take all ticks if 6
		}

		public override Type GetResultDisplayType()
		{
			return typeof(DateTime);
		}

		public override string GetProperties()
		{
			string s = base.GetProperties();
			if (!string.IsNullOrEmpty(s)) {
				s += ", ";
			} else {
				s = "";
			}
			s += String.Format("formatParam: {0}", _customFormat);
			return s;
		}

		/// <summary>
		/// Returns null when no formatParam entry is found; the source column is looked up by the
		/// first operation column's full name.
		/// </summary>
		public static IOperation Deserialize(Metadata.ColumnInfo info)
		{
			var m = regex.Match(info.OperationProperties);
			DateTimeCustom op = null;
			if (m.Success && m.Groups.Count == 3 && m.Groups[2].Success) {
				op = new DateTimeCustom(info.Meta.FindByFullname(info.OperationColumns[0]), info.FullName, m.Groups[2].Value);
			}
			return op;
		}

		internal override unsafe void Op(long* values, long* res, long count)
		{
			int i;
			if (_emptyFormat) {
				for (i = 0; i < count; i++) {
					res[i] = values[i];
				}
			} else {
				var columMeta0 = _columns[0];
				var columMeta1 = _resultColumn;
				if (_allowNull) {
					long nullValue0 = columMeta0.NullValue.longValue;
					long nullValue1 = columMeta1.NullValue.longValue;
					for (i = 0; i < count; i++) {
						// A source null sentinel maps to the result column's null sentinel instead
						// of being converted as a date.
						res[i] = nullValue0 == values[i] ? nullValue1 : Convert(new DateTime(values[i])).Ticks;
					}
				} else {
					for (i = 0; i < count; i++) {
						var date = Convert(new DateTime(values[i]));
						res[i] = date.Ticks;
					}
				}
			}
		}
	}
}
