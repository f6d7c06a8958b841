/*
 * Holds one observance from an iCalendar time zone definition: its start, the UTC offsets before
 * and after the change, and the yearly rules and explicit dates on which the change repeats. Read
 * consumes property lines up to the block's END line and parses dates through ICalFormatter, rules
 * through RecurrenceRule.Parse and offsets through ParseOffset. It then fills gaps in each rule
 * from the start date.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace C1.MisaVia
{
	internal class TimeZoneRule
	{
		internal DateTime Start;
		internal System.TimeSpan OffsetTo;
		internal System.TimeSpan OffsetFrom;
		internal List<DateTime> RecurrenceDates;
		internal List<RecurrenceRule2> RecurrencePatterns;

		private TimeZoneRule()
		{
			this.RecurrencePatterns = new List<RecurrenceRule2>();
			this.RecurrenceDates = new List<DateTime>();
		}
		/// <summary>
		/// Copies only the offsets and sets a new start. The recurrence lists are not copied.
		/// </summary>
		internal TimeZoneRule(TimeZoneRule source, DateTime start)
		{
			this.Start = start;
			this.OffsetFrom = source.OffsetFrom;
			this.OffsetTo = source.OffsetTo;
		}

		/// <summary>
		/// Returns null for a non-empty line without a colon, a value that fails to parse, or a
		/// stream that ends before END. DTSTART is parsed without parameters, so it is local time
		/// unless it ends with Z.
		/// </summary>
		internal static TimeZoneRule Read(StreamReader reader, bool flag)
		{
			TimeZoneRule rule = new TimeZoneRule();
			string text = reader.ReadLine();
			List<RecurrenceRule2> list = new List<RecurrenceRule2>();
			List<DateTime> list2 = new List<DateTime>();
			while (text != null)
			{
				if (text.Length != 0)
				{
					string[] array = text.Split(new char[] { ':' });
					if (array.Length < 2)
					{
						return null;
					}
					string text2 = array[0].ToUpper();
					DateTime dateTime;
					TimeSpan timeSpan;
					TimeSpan timeSpan2;
					switch (text2)
					{
					case "DTSTART":
						if (ICalFormatter.ParseDateTime(array[1], "", out dateTime))
						{
							rule.Start = dateTime;
						}
						else
						{
							return null;
						}
						break;
					case "TZOFFSETFROM":
						if (!ParseOffset(array[1], out timeSpan))
						{
							return null;
						}
						rule.OffsetFrom = timeSpan;
						break;
					case "TZOFFSETTO":
						if (!ParseOffset(array[1], out timeSpan2))
						{
							return null;
						}
						rule.OffsetTo = timeSpan2;
						break;
					case "RRULE":
						if (!RecurrenceRule.Parse(array[1], list))
						{
							return null;
						}
						break;
					case "RDATE":
						if (!ICalFormatter.ParseDateList(array[1], list2, ""))
						{
							return null;
						}
						break;
					case "END":
						// At END, only Yearly and YearlyNth rules are kept. A kept rule that
						// leaves its day of month, weekdays, month or start date unset takes that
						// value from DTSTART.
						if (list.Count > 0)
						{
							for (int i = 0; i < list.Count; i++)
							{
								RecurrenceRule2 pattern = list[i];
								if (pattern.GetRecurrenceType() != RecurrenceTypeEnum.Yearly && pattern.GetRecurrenceType() != RecurrenceTypeEnum.YearlyNth)
								{
									list.RemoveAt(i);
								}
								else
								{
									if (pattern.GetRecurrenceType() == RecurrenceTypeEnum.Yearly && pattern.GetDayOfMonth() == 0)
									{
										pattern.SetDayOfMonth(rule.Start.Day);
									}
									if (pattern.GetRecurrenceType() == RecurrenceTypeEnum.YearlyNth && pattern.GetWeekDays() == 0)
									{
										pattern.SetWeekDays(RecurrenceRule.ToWeekDays(rule.Start.DayOfWeek));
									}
									if (pattern.GetMonthOfYear() == 0)
									{
										pattern.SetMonthOfYear(rule.Start.Month);
									}
									if (pattern.PatternStartDate == DateTime.MinValue)
									{
										pattern.PatternStartDate = rule.Start.Date;
									}
								}
							}
							rule.RecurrencePatterns = list;
						}
						if (list2.Count > 0)
						{
							// Explicit dates are stored in ascending order.
							list2.Sort();
							rule.RecurrenceDates = list2;
						}
						return rule;
					}
				}
				text = reader.ReadLine();
			}
			return null;
		}
		/// <summary>
		/// Reads a signed hhmm offset: "+0530" gives 5*60+30 = 330 minutes, and "-0800" gives -480
		/// minutes. Fewer than four characters after the sign fails, and anything past the first
		/// four is ignored.
		/// </summary>
		private static bool ParseOffset(string value, out TimeSpan offset)
		{
			offset = TimeSpan.FromMinutes(0.0);
			int num = 0;
			int num2 = 0;
			value = value.Trim();
			bool flag = value.StartsWith("-");
			if (value.StartsWith("-") || value.StartsWith("+"))
			{
				value = value.Substring(1);
			}
			if (value.Length < 4)
			{
				return false;
			}
			if (!int.TryParse(value.Substring(0, 2), out num))
			{
				return false;
			}
			if (!int.TryParse(value.Substring(2, 2), out num2))
			{
				return false;
			}
			offset = TimeSpan.FromMinutes((double)(num * 60 + num2));
			if (flag)
			{
				offset = offset.Negate();
			}
			return true;
		}
	}
}
