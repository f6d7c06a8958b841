/*
 * Parses a '|'-separated list of weekday names into one combined WeekDaysEnum value and builds the
 * same kind of string from a value. ConvertFrom splits the text, maps each piece with
 * convertToWeekDaysEnum and ORs together the pieces that are not None. WeekDaysEnumToString works
 * the other way, calling ccc once per member to append each member whose bits are all set. Only
 * string input is handled here, and other types go to the base converter.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Globalization;
using System.Windows.Forms;
using C1.MisaVia;

namespace C1.Web.UI.Controls.MisaVia.Common.Convertors
{
	/// <summary>
	/// Type convertor from a string value to a WeekDaysEnum value.
	/// </summary>
	public class WeekDaysEnumConverter : TypeConverter
	{
		public override bool CanConvertFrom(
			ITypeDescriptorContext context,
			Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}
		public override object ConvertFrom(
			ITypeDescriptorContext context,
			CultureInfo culture, object value)
		{
			if (value is string)
			{
				string s = (string)value;
				WeekDaysEnum result = WeekDaysEnum.None;
				// Pieces are matched as they stand and are not trimmed, so "Monday|friday" gives
				// Monday | Friday, while " Friday" or "Funday" gives None and adds nothing.
				string[] sArr = s.Split('|');
				for (int i=0; i<sArr.Length; i++)
				{
					WeekDaysEnum conv = convertToWeekDaysEnum(sArr[i]);
					if (conv != WeekDaysEnum.None)
					{
						result = result | conv;
					}

				}
				return result;
			}
			else
			{
				return base.ConvertFrom(context, culture, value);
			}
		}

		/// <summary>
		/// Names come out in the order of these calls, not in week order, so Monday | Friday gives
		/// "Friday|Monday". A composite member is also appended whenever all its bits are present.
		/// The result is "" when nothing matches.
		/// </summary>
		public static string WeekDaysEnumToString(WeekDaysEnum en)
		{
			string result = "";
			ccc(en, WeekDaysEnum.Friday, ref result);
			ccc(en, WeekDaysEnum.Monday, ref result);
			ccc(en, WeekDaysEnum.Saturday, ref result);
			ccc(en, WeekDaysEnum.Sunday, ref result);
			ccc(en, WeekDaysEnum.Thursday, ref result);
			ccc(en, WeekDaysEnum.Tuesday, ref result);
			ccc(en, WeekDaysEnum.Wednesday, ref result);
			ccc(en, WeekDaysEnum.None, ref result);
			ccc(en, WeekDaysEnum.EveryDay, ref result);
			ccc(en, WeekDaysEnum.WeekendDays, ref result);
			ccc(en, WeekDaysEnum.WorkDays, ref result);
			return result;
		}

		static private void ccc(WeekDaysEnum en, WeekDaysEnum weekDaysEnum, ref string s)
		{
			// None is never written. The mask test needs every bit of the candidate to be set in
			// en, not just one of them.
			if (weekDaysEnum != WeekDaysEnum.None && (en & weekDaysEnum) == weekDaysEnum)
			{
				{
					if (s.Length > 0)
					{
						s = s + "|";
					}
					s = s + weekDaysEnum.ToString();
				}
			}
		}

		/// <summary>
		/// A piece matches at most one name, compared case-insensitively with the invariant
		/// culture. A piece that matches no name returns None, the same as the text "None".
		/// </summary>
		private WeekDaysEnum convertToWeekDaysEnum(string s)
		{
			WeekDaysEnum result = WeekDaysEnum.None;
			if (s.Equals(WeekDaysEnum.None.ToString(), StringComparison.InvariantCultureIgnoreCase))
			{
				result = WeekDaysEnum.None;
			}
			if (s.Equals(WeekDaysEnum.EveryDay.ToString(), StringComparison.InvariantCultureIgnoreCase))
			{
				result = WeekDaysEnum.EveryDay;
			}
            if (s.Equals(WeekDaysEnum.Friday.ToString(), StringComparison.InvariantCultureIgnoreCase))
			{
				result = WeekDaysEnum.Friday;
			}
			if (s.Equals(WeekDaysEnum.Monday.ToString(), StringComparison.InvariantCultureIgnoreCase))
			{
				result = WeekDaysEnum.Monday;
			}
			if (s.Equals(WeekDaysEnum.Saturday.ToString(), StringComparison.InvariantCultureIgnoreCase))
			{
				result = WeekDaysEnum.Saturday;
			}
			if (s.Equals(WeekDaysEnum.Sunday.ToString(), StringComparison.InvariantCultureIgnoreCase))
			{
				result = WeekDaysEnum.Sunday;
			}
			if (s.Equals(WeekDaysEnum.Thursday.ToString(), StringComparison.InvariantCultureIgnoreCase))
			{
				result = WeekDaysEnum.Thursday;
			}
            if (s.Equals(WeekDaysEnum.Tuesday.ToString(), StringComparison.InvariantCultureIgnoreCase))
			{
				result = WeekDaysEnum.Tuesday;
			}
			if (s.Equals(WeekDaysEnum.Wednesday.ToString(), StringComparison.InvariantCultureIgnoreCase))
			{
				result = WeekDaysEnum.Wednesday;
			}
			if (s.Equals(WeekDaysEnum.WeekendDays.ToString(), StringComparison.InvariantCultureIgnoreCase))
			{
				result = WeekDaysEnum.WeekendDays;
			}
			if (s.Equals(WeekDaysEnum.WorkDays.ToString(), StringComparison.InvariantCultureIgnoreCase))
			{
				result = WeekDaysEnum.WorkDays;
			}
			return result;
		}
	}
}
