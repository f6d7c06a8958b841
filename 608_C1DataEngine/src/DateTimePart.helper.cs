/*
 * Turns blocks of raw date-time tick counts into one chosen calendar or clock part per element,
 * with one ApplyValues override for each pair of input pointer type (long or int) and output
 * pointer type (long, int, short, sbyte, byte, char, double, float, decimal). Each override tests
 * _part once, then runs a tight loop that calls one of the static getters, which read the year and
 * month tables filled by the static constructor. With nulls present, the child column's null
 * marker is read once and each matching input becomes the result column's null marker instead of
 * being decoded. Every loop checks Cancelled before each element, so a cancelled pass leaves the
 * remaining slots of res untouched.
 */
#pragma warning disable CS0078 // The 'l' suffix is easily confused with the digit '1'
namespace C1.DataEngine
{
	using System;

	internal partial class DateTimePart : ColumnOperation2
	{
		#region processing functions
		#region Long

		/// <summary>
		/// Writes the chosen part of each of count 64-bit tick values into res, widening each
		/// getter's int result to long. Both pointers must address at least count elements; a count
		/// of zero or below writes nothing because each loop condition fails at once. The branch on
		/// _part runs once per call rather than per element, and a _part outside the nine handled
		/// values falls through every test and leaves res as it was.
		/// </summary>
		internal unsafe override void ApplyValues(long* values, long* res, long count)
		{
			// GetYear splits the ticks into slices of 2^47 ticks by shifting right 47 bits; with
			// DateTime ticks of 100 nanoseconds a slice is about 163 days, shorter than any year,
			// so it holds at most one year start, and one comparison against startYearTicks
			// chooses intervalYear2 or intervalYear1. Example: tick 0 is slice 0, and since 0 is
			// not below startYearTicks[0], which is 0, the result is year 1.
			if (_part == DateTimeParts.Year)
			{
				// HasNullValues is tested once to choose between two loops, so a column without
				// nulls pays no per-element comparison against the marker.
				if (HasNullValues)
				{
					// The source marker is read as a 64-bit value, the same width as the inputs;
					// an input equal to it is never handed to GetYear, so the marker never reaches
					// the table lookups as if it were a tick count.
					long nullValue1 = _child[0].NullValue.Int64Value;
					// Null inputs map to the result column's own marker rather than to a part
					// value, so a null input is never turned into a year number.
					long nullValue2 = _result.NullValue.Int64Value;
					// Cancelled is checked before each element; once it is set the loop exits and
					// res keeps its earlier contents from the current index on.
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				// GetMonth finds the year, subtracts its start tick and shifts the offset right 44
				// bits; a 2^44-tick slice is about 20.4 days, shorter than February, so it spans
				// at most two months, and isLeapYear picks the leap or common tables. Example: 25
				// days into a common year is slice 1, covering roughly days 20 to 41 and so months
				// 1 and 2; 25 days is below the 31-day start of month 2, so intervalMonth1 gives
				// 1.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					long nullValue2 = _result.NullValue.Int64Value;
					// Each Month call repeats the GetYear lookup, because GetMonth needs the year
					// both to choose its tables and to subtract the year start.
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMonth(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				// GetDay calls GetYear and GetMonth, and GetMonth calls GetYear again, so this
				// branch does the most lookups per element; it then subtracts the year start and
				// the month start from the leap or common table and counts whole days plus 1.
				// Example: 45 days into a common year falls in month 2, which starts 31 days in,
				// so the result is 45 - 31 + 1 = 15.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					long nullValue2 = _result.NullValue.Int64Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDay(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				// GetDayOfYear subtracts the start of the found year and counts whole days plus 1,
				// so any time on the first day gives 1 and the last day of a leap year gives 366.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					long nullValue2 = _result.NullValue.Int64Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDayOfYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				// GetDayOfWeek counts whole days since tick 0, adds 1 and keeps the remainder by
				// 7, matching the numbering of System.DayOfWeek: day 0, 1 January of year 1, was a
				// Monday and gives (0 + 1) % 7 = 1, and day 6 gives 0, Sunday.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					long nullValue2 = _result.NullValue.Int64Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDayOfWeek(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				// Hour, Minute, Second and Millisecond use no tables; each divides the ticks by
				// its unit and keeps the remainder, here by 24, so a value 25 hours after tick 0
				// gives 1 and midnight of any day gives 0.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					long nullValue2 = _result.NullValue.Int64Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetHour(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				// Minute keeps whole minutes since tick 0 modulo 60, so 125 minutes after tick 0
				// gives 5.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					long nullValue2 = _result.NullValue.Int64Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMinute(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				// Second keeps whole seconds since tick 0 modulo 60, so 3,601 seconds after tick 0
				// gives 1.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					long nullValue2 = _result.NullValue.Int64Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetSecond(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				// Millisecond drops the sub-millisecond ticks in the integer division before
				// taking the remainder by 1000, so 1.5009 seconds gives 500, not 501.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					long nullValue2 = _result.NullValue.Int64Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMillisecond(values[i]);
				}
				else
				{
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMillisecond(values[i]);
				}
			}
		}
		#endregion

		#region Int32
		/// <summary>
		/// Same decoding as the 64-bit output overload, but each getter's int is stored as is and
		/// the result marker is read through Int32Value; the source marker stays 64-bit because the
		/// inputs are still longs. Every part the getters return fits an int, so no value changes
		/// on the way out, and the rules on count, cancellation and unmatched _part values are the
		/// same as for the long output.
		/// </summary>
		internal unsafe override void ApplyValues(long* values, int* res, long count)
		{
			// Year results run from 1 to 9999, the span of DateTime from which the year tables are
			// built.
			if (_part == DateTimeParts.Year)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					// With the int marker, both arms of the conditional are int, so each element
					// is stored without any conversion.
					int nullValue2 = _result.NullValue.Int32Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				// Month ranges from 1 to 12; isLeapYear swaps in the leap tables, whose month
				// starts from March on lie one day later.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					int nullValue2 = _result.NullValue.Int32Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMonth(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					int nullValue2 = _result.NullValue.Int32Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDay(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				// DayOfYear lies in 1 to 366, since the day count restarts at each entry of
				// startYearTicks.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					int nullValue2 = _result.NullValue.Int32Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDayOfYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					int nullValue2 = _result.NullValue.Int32Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDayOfWeek(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					int nullValue2 = _result.NullValue.Int32Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetHour(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				// Minute comes from total minutes since tick 0, not from the hour, so it needs no
				// other part first.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					int nullValue2 = _result.NullValue.Int32Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMinute(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					int nullValue2 = _result.NullValue.Int32Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetSecond(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				// Millisecond lies in 0 to 999 for non-negative ticks, because the remainder by
				// 1000 of a non-negative number is below 1000.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					int nullValue2 = _result.NullValue.Int32Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMillisecond(values[i]);
				}
				else
				{
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMillisecond(values[i]);
				}
			}
		}
		#endregion

		#region int16
		/// <summary>
		/// Narrows each part to 16 bits with an explicit cast, which is needed because the getters
		/// return int. The largest part produced, year 9999, is below 32,767, so every cast in this
		/// overload keeps its value; the null test and the cancellation check work exactly as in
		/// the long output overload.
		/// </summary>
		internal unsafe override void ApplyValues(long* values, short* res, long count)
		{
			if (_part == DateTimeParts.Year)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					// With the marker already a short, both arms of the conditional are short and
					// the cast touches only the decoded part.
					short nullValue2 = _result.NullValue.Int16Value;
					// The comparison with the source marker uses the full 64-bit input before any
					// narrowing, so the output width never affects which inputs count as null.
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (short)GetYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (short)GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				// Month is 1 to 12; within each 2^44-tick slice GetMonth compares the offset
				// against the start of the later of the two candidate months.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					short nullValue2 = _result.NullValue.Int16Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (short)GetMonth(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (short)GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					short nullValue2 = _result.NullValue.Int16Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (short)GetDay(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (short)GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					short nullValue2 = _result.NullValue.Int16Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (short)GetDayOfYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (short)GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				// DayOfWeek results 0 to 6 follow System.DayOfWeek numbering, with 0 for Sunday
				// and 1 for Monday.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					short nullValue2 = _result.NullValue.Int16Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (short)GetDayOfWeek(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (short)GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					short nullValue2 = _result.NullValue.Int16Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (short)GetHour(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (short)GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					short nullValue2 = _result.NullValue.Int16Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (short)GetMinute(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (short)GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				// Seconds come from dividing by TicksPerSecond; the remainder by 60 discards the
				// whole minutes.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					short nullValue2 = _result.NullValue.Int16Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (short)GetSecond(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (short)GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					short nullValue2 = _result.NullValue.Int16Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (short)GetMillisecond(values[i]);
				}
				else
				{
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (short)GetMillisecond(values[i]);
				}
			}
		}
		#endregion

		#region sbyte
		/// <summary>
		/// Narrows each part to a signed byte with an explicit cast. Month, Day, DayOfWeek, Hour,
		/// Minute and Second always lie within 0 to 127 and keep their value here; the null marker
		/// is taken typed for this width, so null slots need no cast.
		/// </summary>
		internal unsafe override void ApplyValues(long* values, sbyte* res, long count)
		{
			if (_part == DateTimeParts.Year)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					// SByteValue gives the marker already typed as a signed byte, unlike the
					// decoded part, which needs the cast.
					sbyte nullValue2 = _result.NullValue.SByteValue;
					// The 64-bit input is compared with the 64-bit source marker before any
					// narrowing, so the null decision does not depend on the output width.
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (sbyte)GetYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (sbyte)GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					sbyte nullValue2 = _result.NullValue.SByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (sbyte)GetMonth(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (sbyte)GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					sbyte nullValue2 = _result.NullValue.SByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (sbyte)GetDay(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (sbyte)GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					sbyte nullValue2 = _result.NullValue.SByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (sbyte)GetDayOfYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (sbyte)GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					sbyte nullValue2 = _result.NullValue.SByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (sbyte)GetDayOfWeek(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (sbyte)GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				// Hour lies in 0 to 23, well inside the signed byte range.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					sbyte nullValue2 = _result.NullValue.SByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (sbyte)GetHour(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (sbyte)GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					sbyte nullValue2 = _result.NullValue.SByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (sbyte)GetMinute(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (sbyte)GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				// Second lies in 0 to 59 for non-negative ticks, so it fits a signed byte
				// unchanged.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					sbyte nullValue2 = _result.NullValue.SByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (sbyte)GetSecond(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (sbyte)GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					sbyte nullValue2 = _result.NullValue.SByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (sbyte)GetMillisecond(values[i]);
				}
				else
				{
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (sbyte)GetMillisecond(values[i]);
				}
			}
		}
		#endregion

		#region byte
		/// <summary>
		/// Narrows each part to an unsigned byte; Month 1 to 12, Day 1 to 31, DayOfWeek 0 to 6,
		/// Hour 0 to 23, and Minute and Second 0 to 59 always keep their value through the cast,
		/// and byte results are never negative.
		/// </summary>
		internal unsafe override void ApplyValues(long* values, byte* res, long count)
		{
			if (_part == DateTimeParts.Year)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					// ByteValue supplies the result marker directly, so null slots receive it
					// without conversion.
					byte nullValue2 = _result.NullValue.ByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (byte)GetYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (byte)GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					byte nullValue2 = _result.NullValue.ByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (byte)GetMonth(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (byte)GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				// Day lies in 1 to 31; for leap years the getter subtracts month starts from
				// startMonthTicksLeap, whose entries from March on are one day later than in the
				// common table.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					byte nullValue2 = _result.NullValue.ByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (byte)GetDay(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (byte)GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					byte nullValue2 = _result.NullValue.ByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (byte)GetDayOfYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (byte)GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				// DayOfWeek needs no year or month lookup, only a division by TicksPerDay and a
				// remainder, so it is one of the cheapest branches per element.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					byte nullValue2 = _result.NullValue.ByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (byte)GetDayOfWeek(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (byte)GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					byte nullValue2 = _result.NullValue.ByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (byte)GetHour(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (byte)GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				// Minute and Second both stay within 0 to 59, far below the byte limit of 255.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					byte nullValue2 = _result.NullValue.ByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (byte)GetMinute(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (byte)GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					byte nullValue2 = _result.NullValue.ByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (byte)GetSecond(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (byte)GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					byte nullValue2 = _result.NullValue.ByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (byte)GetMillisecond(values[i]);
				}
				else
				{
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (byte)GetMillisecond(values[i]);
				}
			}
		}
		#endregion

		#region Char
		/// <summary>
		/// Stores each part as a UTF-16 code unit whose numeric value is the part itself, not its
		/// digits: month 12 becomes code unit 12, not the text "12". Every part, up to 9999, fits
		/// in the 16 bits of a char, so nothing is lost; the null and non-null paths reach the same
		/// bits by different casts.
		/// </summary>
		internal unsafe override void ApplyValues(long* values, char* res, long count)
		{
			if (_part == DateTimeParts.Year)
			{
				// When nulls are present the conditional mixes the char marker with a ushort part;
				// char converts implicitly to ushort, so the expression is ushort and the outer
				// cast turns it back into a char.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					// CharValue gives the marker as a char, so a null slot receives exactly that
					// code unit.
					char nullValue2 = _result.NullValue.CharValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (char)(nullValue1 == values[i] ? nullValue2 : (ushort)GetYear(values[i]));
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						*(ushort*)(res + i) =  (ushort)GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					char nullValue2 = _result.NullValue.CharValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (char)(nullValue1 == values[i] ? nullValue2 : (ushort)GetMonth(values[i]));
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						*(ushort*)(res + i) = (ushort)GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					char nullValue2 = _result.NullValue.CharValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (char)(nullValue1 == values[i] ? nullValue2 : (ushort)GetDay(values[i]));
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						*(ushort*)(res + i) = (ushort)GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					char nullValue2 = _result.NullValue.CharValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (char)(nullValue1 == values[i] ? nullValue2 : (ushort)GetDayOfYear(values[i]));
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						*(ushort*)(res + i) = (ushort)GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					char nullValue2 = _result.NullValue.CharValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (char)(nullValue1 == values[i] ? nullValue2 : (ushort)GetDayOfWeek(values[i]));
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						*(ushort*)(res + i) = (ushort)GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					char nullValue2 = _result.NullValue.CharValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (char)(nullValue1 == values[i] ? nullValue2 : (ushort)GetHour(values[i]));
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						*(ushort*)(res + i) = (ushort)GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					char nullValue2 = _result.NullValue.CharValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (char)(nullValue1 == values[i] ? nullValue2 : (ushort)GetMinute(values[i]));
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						*(ushort*)(res + i) = (ushort)GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					char nullValue2 = _result.NullValue.CharValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (char)(nullValue1 == values[i] ? nullValue2 : (ushort)GetSecond(values[i]));
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						*(ushort*)(res + i) = (ushort)GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					char nullValue2 = _result.NullValue.CharValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (char)(nullValue1 == values[i] ? nullValue2 : (ushort)GetMillisecond(values[i]));
				}
				else
				{
					// Without nulls the loop writes through a ushort pointer over the same
					// two-byte slot, which stores the same bits as casting the part to char.
					for (long i = 0; i < count && !Cancelled; i++)
						*(ushort*)(res + i) = (ushort)GetMillisecond(values[i]);
				}
			}
		}
		#endregion

		#region Double
		/// <summary>
		/// Converts each part to double through the implicit int-to-double conversion, which is
		/// exact for every value the getters return, so the stored doubles compare equal to the
		/// integer parts; no fraction of a day, hour or minute is ever added.
		/// </summary>
		internal unsafe override void ApplyValues(long* values, double* res, long count)
		{
			if (_part == DateTimeParts.Year)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					// The marker is a double, so both arms of the conditional are double and the
					// int part is converted per element.
					double nullValue2 = _result.NullValue.DoubleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					double nullValue2 = _result.NullValue.DoubleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMonth(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					double nullValue2 = _result.NullValue.DoubleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDay(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				// DayOfYear as a double is a whole number from 1 to 366.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					double nullValue2 = _result.NullValue.DoubleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDayOfYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					double nullValue2 = _result.NullValue.DoubleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDayOfWeek(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				// Hour is a whole number from 0 to 23; minutes and seconds are not folded in as a
				// fraction.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					double nullValue2 = _result.NullValue.DoubleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetHour(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					double nullValue2 = _result.NullValue.DoubleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMinute(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					double nullValue2 = _result.NullValue.DoubleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetSecond(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					double nullValue2 = _result.NullValue.DoubleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMillisecond(values[i]);
				}
				else
				{
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMillisecond(values[i]);
				}
			}
		}
		#endregion

		#region Single
		/// <summary>
		/// Converts each part to float; a float holds every integer up to 2^24 exactly, and the
		/// largest part, 9999, is far below that, so no rounding occurs.
		/// </summary>
		internal unsafe override void ApplyValues(long* values, float* res, long count)
		{
			if (_part == DateTimeParts.Year)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					// SingleValue gives the result marker as a float for null slots.
					float nullValue2 = _result.NullValue.SingleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					float nullValue2 = _result.NullValue.SingleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMonth(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					float nullValue2 = _result.NullValue.SingleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDay(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					float nullValue2 = _result.NullValue.SingleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDayOfYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					float nullValue2 = _result.NullValue.SingleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDayOfWeek(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				// Hour stays an integer from 0 to 23 after the conversion to float.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					float nullValue2 = _result.NullValue.SingleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetHour(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					float nullValue2 = _result.NullValue.SingleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMinute(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					float nullValue2 = _result.NullValue.SingleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetSecond(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					float nullValue2 = _result.NullValue.SingleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMillisecond(values[i]);
				}
				else
				{
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMillisecond(values[i]);
				}
			}
		}
		#endregion

		#region decimal
		/// <summary>
		/// Converts each part to decimal through the implicit int-to-decimal conversion, which is
		/// exact; only the stored element is wider, while the decoding per element is unchanged.
		/// </summary>
		internal unsafe override void ApplyValues(long* values, decimal* res, long count)
		{
			if (_part == DateTimeParts.Year)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					// DecimalValue supplies the result marker, which a null input receives as is.
					decimal nullValue2 = _result.NullValue.DecimalValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					decimal nullValue2 = _result.NullValue.DecimalValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMonth(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					decimal nullValue2 = _result.NullValue.DecimalValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDay(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					decimal nullValue2 = _result.NullValue.DecimalValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDayOfYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					decimal nullValue2 = _result.NullValue.DecimalValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDayOfWeek(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					decimal nullValue2 = _result.NullValue.DecimalValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetHour(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				// Minute lies in 0 to 59, taken from whole minutes since tick 0 modulo 60.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					decimal nullValue2 = _result.NullValue.DecimalValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMinute(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					decimal nullValue2 = _result.NullValue.DecimalValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetSecond(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					decimal nullValue2 = _result.NullValue.DecimalValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMillisecond(values[i]);
				}
				else
				{
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMillisecond(values[i]);
				}
			}
		}
		#endregion

		#region Int32 values to Long
		/// <summary>
		/// Reads 32-bit inputs and widens each to long before calling a getter, so the same
		/// tick-based decoding applies. A non-negative int is below 2^31, far under one 2^47-tick
		/// year slice or one 2^44-tick month slice, so the slice indexes it yields are 0. The
		/// getters need non-negative ticks, because their shifts and divisions feed array indexes
		/// and remainders.
		/// </summary>
		internal unsafe override void ApplyValues(int* values, long* res, long count)
		{
			if (_part == DateTimeParts.Year)
			{
				if (HasNullValues)
				{
					// The source marker is still read through Int64Value; each int input is
					// sign-extended to long before the comparison, so it matches only when the
					// widened input equals that 64-bit value.
					long nullValue1 = _child[0].NullValue.Int64Value;
					// Long output keeps each part unchanged, as in the 64-bit input overload.
					long nullValue2 = _result.NullValue.Int64Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				// A non-negative int falls in year 1, which isLeapYear marks as a common year, so
				// GetMonth reads the common-year tables here.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					long nullValue2 = _result.NullValue.Int64Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMonth(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				// Day goes through GetYear and GetMonth exactly as in the 64-bit path; the
				// widening to long happens once, at the call.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					long nullValue2 = _result.NullValue.Int64Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDay(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					long nullValue2 = _result.NullValue.Int64Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDayOfYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					long nullValue2 = _result.NullValue.Int64Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDayOfWeek(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					long nullValue2 = _result.NullValue.Int64Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetHour(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					long nullValue2 = _result.NullValue.Int64Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMinute(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					long nullValue2 = _result.NullValue.Int64Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetSecond(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				// Millisecond, like Hour, Minute and Second, needs only division and remainder, so
				// a widened int passes through no table.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					long nullValue2 = _result.NullValue.Int64Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMillisecond(values[i]);
				}
				else
				{
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMillisecond(values[i]);
				}
			}
		}
		#endregion

		#region Int32 values to Int32
		/// <summary>
		/// Takes 32-bit inputs and writes 32-bit results; input and output share an element size,
		/// but each input is still widened to long for the getter, and each part fits an int
		/// unchanged.
		/// </summary>
		internal unsafe override void ApplyValues(int* values, int* res, long count)
		{
			if (_part == DateTimeParts.Year)
			{
				if (HasNullValues)
				{
					// The comparison with the 64-bit source marker widens values[i], so the null
					// test runs at 64 bits even though the inputs are 32-bit.
					long nullValue1 = _child[0].NullValue.Int64Value;
					// Int32Value gives the result marker without conversion.
					int nullValue2 = _result.NullValue.Int32Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					int nullValue2 = _result.NullValue.Int32Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMonth(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					int nullValue2 = _result.NullValue.Int32Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDay(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					int nullValue2 = _result.NullValue.Int32Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDayOfYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					int nullValue2 = _result.NullValue.Int32Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDayOfWeek(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				// Hour comes from whole hours since tick 0 modulo 24, independent of the year and
				// month tables.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					int nullValue2 = _result.NullValue.Int32Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetHour(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					int nullValue2 = _result.NullValue.Int32Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMinute(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					int nullValue2 = _result.NullValue.Int32Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetSecond(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					int nullValue2 = _result.NullValue.Int32Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMillisecond(values[i]);
				}
				else
				{
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMillisecond(values[i]);
				}
			}
		}
		#endregion

		#region Int32 values to int16
		/// <summary>
		/// Widens each int input to long for the getter and narrows the int result to short; every
		/// part, at most 9999, fits the 16-bit signed range.
		/// </summary>
		internal unsafe override void ApplyValues(int* values, short* res, long count)
		{
			if (_part == DateTimeParts.Year)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					// Int16Value gives the result marker, so both arms of the conditional are
					// short.
					short nullValue2 = _result.NullValue.Int16Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (short)GetYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (short)GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					short nullValue2 = _result.NullValue.Int16Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (short)GetMonth(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (short)GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					short nullValue2 = _result.NullValue.Int16Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (short)GetDay(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (short)GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				// DayOfYear up to 366 keeps its value as a short.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					short nullValue2 = _result.NullValue.Int16Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (short)GetDayOfYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (short)GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					short nullValue2 = _result.NullValue.Int16Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (short)GetDayOfWeek(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (short)GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					short nullValue2 = _result.NullValue.Int16Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (short)GetHour(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (short)GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					short nullValue2 = _result.NullValue.Int16Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (short)GetMinute(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (short)GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					short nullValue2 = _result.NullValue.Int16Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (short)GetSecond(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (short)GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					short nullValue2 = _result.NullValue.Int16Value;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (short)GetMillisecond(values[i]);
				}
				else
				{
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (short)GetMillisecond(values[i]);
				}
			}
		}
		#endregion

		#region Int32 values to sbyte
		/// <summary>
		/// Widens each int input for the getter and narrows the part to a signed byte; Month, Day,
		/// DayOfWeek, Hour, Minute and Second always keep their value in 0 to 127.
		/// </summary>
		internal unsafe override void ApplyValues(int* values, sbyte* res, long count)
		{
			if (_part == DateTimeParts.Year)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					// SByteValue gives the result marker, typed to match the output.
					sbyte nullValue2 = _result.NullValue.SByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (sbyte)GetYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (sbyte)GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					sbyte nullValue2 = _result.NullValue.SByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (sbyte)GetMonth(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (sbyte)GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					sbyte nullValue2 = _result.NullValue.SByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (sbyte)GetDay(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (sbyte)GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					sbyte nullValue2 = _result.NullValue.SByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (sbyte)GetDayOfYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (sbyte)GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				// DayOfWeek results 0 to 6 always fit a signed byte.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					sbyte nullValue2 = _result.NullValue.SByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (sbyte)GetDayOfWeek(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (sbyte)GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					sbyte nullValue2 = _result.NullValue.SByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (sbyte)GetHour(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (sbyte)GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					sbyte nullValue2 = _result.NullValue.SByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (sbyte)GetMinute(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (sbyte)GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					sbyte nullValue2 = _result.NullValue.SByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (sbyte)GetSecond(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (sbyte)GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					sbyte nullValue2 = _result.NullValue.SByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (sbyte)GetMillisecond(values[i]);
				}
				else
				{
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (sbyte)GetMillisecond(values[i]);
				}
			}
		}
		#endregion

		#region Int32 values to byte
		/// <summary>
		/// Widens each int input for the getter and narrows the part to an unsigned byte, where
		/// Month, Day, DayOfWeek, Hour, Minute and Second keep their value.
		/// </summary>
		internal unsafe override void ApplyValues(int* values, byte* res, long count)
		{
			if (_part == DateTimeParts.Year)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					// ByteValue gives the result marker for null slots.
					byte nullValue2 = _result.NullValue.ByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (byte)GetYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (byte)GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					byte nullValue2 = _result.NullValue.ByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (byte)GetMonth(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (byte)GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					byte nullValue2 = _result.NullValue.ByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (byte)GetDay(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (byte)GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					byte nullValue2 = _result.NullValue.ByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (byte)GetDayOfYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (byte)GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					byte nullValue2 = _result.NullValue.ByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (byte)GetDayOfWeek(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (byte)GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				// Hour is taken from whole hours since tick 0 modulo 24.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					byte nullValue2 = _result.NullValue.ByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (byte)GetHour(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (byte)GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					byte nullValue2 = _result.NullValue.ByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (byte)GetMinute(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (byte)GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					byte nullValue2 = _result.NullValue.ByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (byte)GetSecond(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (byte)GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					byte nullValue2 = _result.NullValue.ByteValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : (byte)GetMillisecond(values[i]);
				}
				else
				{
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (byte)GetMillisecond(values[i]);
				}
			}
		}
		#endregion

		#region Int32 values to Char
		/// <summary>
		/// Widens each int input for the getter and stores the part as a UTF-16 code unit holding
		/// the number itself; as in the 64-bit input overload, the null path casts a ushort
		/// conditional to char and the plain path writes through a ushort pointer.
		/// </summary>
		internal unsafe override void ApplyValues(int* values, char* res, long count)
		{
			if (_part == DateTimeParts.Year)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					// CharValue gives the marker; the conditional widens it to ushort and the
					// outer cast restores the same code unit.
					char nullValue2 = _result.NullValue.CharValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (char)(nullValue1 == values[i] ? nullValue2 : (ushort)GetYear(values[i]));
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						*(ushort*)(res + i) = (ushort)GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					char nullValue2 = _result.NullValue.CharValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (char)(nullValue1 == values[i] ? nullValue2 : (ushort)GetMonth(values[i]));
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						*(ushort*)(res + i) = (ushort)GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					char nullValue2 = _result.NullValue.CharValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (char)(nullValue1 == values[i] ? nullValue2 : (ushort)GetDay(values[i]));
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						*(ushort*)(res + i) = (ushort)GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					char nullValue2 = _result.NullValue.CharValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (char)(nullValue1 == values[i] ? nullValue2 : (ushort)GetDayOfYear(values[i]));
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						*(ushort*)(res + i) = (ushort)GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					char nullValue2 = _result.NullValue.CharValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (char)(nullValue1 == values[i] ? nullValue2 : (ushort)GetDayOfWeek(values[i]));
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						*(ushort*)(res + i) = (ushort)GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					char nullValue2 = _result.NullValue.CharValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (char)(nullValue1 == values[i] ? nullValue2 : (ushort)GetHour(values[i]));
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						*(ushort*)(res + i) = (ushort)GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					char nullValue2 = _result.NullValue.CharValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (char)(nullValue1 == values[i] ? nullValue2 : (ushort)GetMinute(values[i]));
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						*(ushort*)(res + i) = (ushort)GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					char nullValue2 = _result.NullValue.CharValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (char)(nullValue1 == values[i] ? nullValue2 : (ushort)GetSecond(values[i]));
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						*(ushort*)(res + i) = (ushort)GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					char nullValue2 = _result.NullValue.CharValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = (char)(nullValue1 == values[i] ? nullValue2 : (ushort)GetMillisecond(values[i]));
				}
				else
				{
					// The ushort pointer store writes the same two bytes a char cast would.
					for (long i = 0; i < count && !Cancelled; i++)
						*(ushort*)(res + i) = (ushort)GetMillisecond(values[i]);
				}
			}
		}
		#endregion

		#region Int32 values to Double
		/// <summary>
		/// Widens each int input for the getter and converts the part to double, exactly, since
		/// every part is a small integer.
		/// </summary>
		internal unsafe override void ApplyValues(int* values, double* res, long count)
		{
			if (_part == DateTimeParts.Year)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					// DoubleValue gives the result marker for null slots.
					double nullValue2 = _result.NullValue.DoubleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					double nullValue2 = _result.NullValue.DoubleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMonth(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				// Day as a double is a whole number from 1 to 31.
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					double nullValue2 = _result.NullValue.DoubleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDay(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					double nullValue2 = _result.NullValue.DoubleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDayOfYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					double nullValue2 = _result.NullValue.DoubleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDayOfWeek(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					double nullValue2 = _result.NullValue.DoubleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetHour(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					double nullValue2 = _result.NullValue.DoubleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMinute(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					double nullValue2 = _result.NullValue.DoubleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetSecond(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					double nullValue2 = _result.NullValue.DoubleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMillisecond(values[i]);
				}
				else
				{
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMillisecond(values[i]);
				}
			}
		}
		#endregion

		#region Int32 values to Single
		/// <summary>
		/// Widens each int input for the getter and converts the part to float; every part is below
		/// 2^24, so the conversion is exact.
		/// </summary>
		internal unsafe override void ApplyValues(int* values, float* res, long count)
		{
			if (_part == DateTimeParts.Year)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					// SingleValue gives the result marker for null slots.
					float nullValue2 = _result.NullValue.SingleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					float nullValue2 = _result.NullValue.SingleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMonth(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					float nullValue2 = _result.NullValue.SingleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDay(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					float nullValue2 = _result.NullValue.SingleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDayOfYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					float nullValue2 = _result.NullValue.SingleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDayOfWeek(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					float nullValue2 = _result.NullValue.SingleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetHour(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					float nullValue2 = _result.NullValue.SingleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMinute(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					float nullValue2 = _result.NullValue.SingleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetSecond(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					float nullValue2 = _result.NullValue.SingleValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMillisecond(values[i]);
				}
				else
				{
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMillisecond(values[i]);
				}
			}
		}
		#endregion

		#region Int32 values to decimal
		/// <summary>
		/// Widens each int input for the getter and converts the part to decimal exactly; like
		/// every other overload it shares the same nine-branch structure and differs only in
		/// element types and the typed marker accessor.
		/// </summary>
		internal unsafe override void ApplyValues(int* values, decimal* res, long count)
		{
			if (_part == DateTimeParts.Year)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					// DecimalValue gives the result marker for null slots.
					decimal nullValue2 = _result.NullValue.DecimalValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetYear(values[i]);
			}
			else if (_part == DateTimeParts.Month)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					decimal nullValue2 = _result.NullValue.DecimalValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMonth(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMonth(values[i]);
			}
			else if (_part == DateTimeParts.Day)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					decimal nullValue2 = _result.NullValue.DecimalValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDay(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDay(values[i]);
			}
			else if (_part == DateTimeParts.DayOfYear)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					decimal nullValue2 = _result.NullValue.DecimalValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDayOfYear(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDayOfYear(values[i]);
			}
			else if (_part == DateTimeParts.DayOfWeek)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					decimal nullValue2 = _result.NullValue.DecimalValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetDayOfWeek(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetDayOfWeek(values[i]);
			}
			else if (_part == DateTimeParts.Hour)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					decimal nullValue2 = _result.NullValue.DecimalValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetHour(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetHour(values[i]);
			}
			else if (_part == DateTimeParts.Minute)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					decimal nullValue2 = _result.NullValue.DecimalValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMinute(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMinute(values[i]);
			}
			else if (_part == DateTimeParts.Second)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					decimal nullValue2 = _result.NullValue.DecimalValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetSecond(values[i]);
				}
				else
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetSecond(values[i]);
			}
			else if (_part == DateTimeParts.Millisecond)
			{
				if (HasNullValues)
				{
					long nullValue1 = _child[0].NullValue.Int64Value;
					decimal nullValue2 = _result.NullValue.DecimalValue;
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = nullValue1 == values[i] ? nullValue2 : GetMillisecond(values[i]);
				}
				else
				{
					// Like every other loop, this one stops early when Cancelled is set, leaving
					// later slots of res unwritten.
					for (long i = 0; i < count && !Cancelled; i++)
						res[i] = GetMillisecond(values[i]);
				}
			}
		}
		#endregion

		#endregion
	}
}
#pragma warning restore CS0078 // The 'l' suffix is easily confused with the digit '1'
