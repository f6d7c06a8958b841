/*
 * Converts values to and from the string forms sent to the web client: URL encoding, bool words,
 * comma-separated date and duration fields, and epoch milliseconds. Each To/From pair uses the
 * same field order. Parse failures come back as a plain Exception, so the original cause is lost.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Text;
using C1.Util.Localization;

namespace C1.Web.UI.Controls.MisaVia.Render
{
	internal class MisaViaDataToWebHelper
	{
		#region Common string/bool conversions

		#region string encode/decode
		internal static string UrlFullEncode(string strUrl)
		{
			if (strUrl == null)
			{
				return "";
			}
			strUrl = HttpUtility.UrlEncode(strUrl);
			// UrlEncode writes a space as '+'. This turns it into %20 and escapes the apostrophe,
			// so "a b'c" becomes "a%20b%27c". A literal '+' was already encoded as %2b.
			strUrl = strUrl.Replace("'", "%27");
			strUrl = strUrl.Replace("+", "%20");
			return strUrl;
		}
		internal static string UrlFullDecode(string strUrl)
		{
			if (strUrl == null)
			{
				return "";
			}
			strUrl = strUrl.Replace("%27", "'");
			// %20 is turned back into '+' before UrlDecode, which reads '+' as a space.
			strUrl = strUrl.Replace("%20", "+");
			return HttpUtility.UrlDecode(strUrl);
		}
		#endregion string encode/decode [-------------------------------------]

		#region to bool
		internal static bool StrToBool(string s)
		{
			// A null string throws here. " YES " counts as true, and any other text, including ""
			// or "0", is false.
			s = s.ToLower().Trim();
			if (s == "true" || s == "on" || s == "1" || s == "yes")
			{
				return true;
			}
			return false;
		}
		#endregion to bool [------------------------------------]	
		#region common

			#region DateTime <-> string
		internal static string GetDateTimeForWeb(DateTime dateTime)
		{
			// Fields are not zero-padded and seconds are dropped, so month 3 is written as "3".
			// GetDateTimeFromWeb reads the fields in this order and sets seconds to 0.
			return dateTime.Year.ToString() + "," +
				dateTime.Month.ToString() + "," +
				dateTime.Day.ToString() + "," +
				dateTime.Hour.ToString() + "," +
				dateTime.Minute.ToString();
		}
		internal static DateTime GetDateTimeFromWeb(string s)
		{
			try
			{
				// Fewer than five fields, non-numeric text or out-of-range values all end in the
				// catch below.
				string[] sTmpStrings = s.Split(',');
				return new DateTime(
					int.Parse(sTmpStrings[0]), 
					int.Parse(sTmpStrings[1]), 
					int.Parse(sTmpStrings[2]), 
					int.Parse(sTmpStrings[3]), 
					int.Parse(sTmpStrings[4]), 0);
			}
			catch (Exception)
			{
				throw new Exception(C1Localizer.GetString("GetDateTimeFromWeb error"));
			}
		}
		#endregion DateTime <-> string ------------------------------

			#region TimeSpan <-> string
		internal static string GetDurationForWeb(TimeSpan timeSpan)
		{
			// Seconds are dropped, so 90 minutes gives "0,1,30".
			return timeSpan.Days.ToString() + "," + timeSpan.Hours.ToString() + "," +  timeSpan.Minutes.ToString();
		}

		internal static TimeSpan GetDurationFromWeb(string s)
		{
			try
			{
				string[] sTmpStrings = s.Split(',');
				return new TimeSpan(int.Parse(sTmpStrings[0]), int.Parse(sTmpStrings[1]), int.Parse(sTmpStrings[2]), 0);
			}
			catch (Exception)
			{
				throw new Exception("GetDurationFromWeb error");
			}
		}
			#endregion  TimeSpan <-> string ------------------------------
		internal static double getUnixMillisecondsFromDate(DateTime aDate)
		{
			// The local UTC offset in force at aDate is taken off the time since the epoch. At
			// offset +2h, 02:00 local on the epoch day gives 7,200,000 − 7,200,000 = 0 ms.
			TimeSpan tmsTmp = System.TimeZone.CurrentTimeZone.GetUtcOffset(aDate);
			DateTime dtTmp = new DateTime(1970, 1, 1);
			TimeSpan tmsTmp1 = aDate.Subtract(dtTmp);
			double dTmp = (tmsTmp1.Subtract(tmsTmp)).TotalMilliseconds;

			return dTmp;
		}
		internal static DateTime getDateFromUnixMilliseconds(double ms)
		{
			// Fractional milliseconds are truncated before scaling to ticks (10000 per
			// millisecond). The result keeps the unspecified Kind of the epoch date.
			DateTime utc = new DateTime(1970, 1, 1).AddTicks((long)(ms) * 10000);
			// The offset used is the one in force at the target date, so daylight saving at that
			// date is applied.
			TimeSpan tmsTmp = System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.SpecifyKind(utc, DateTimeKind.Utc).ToLocalTime());
			// This reverses getUnixMillisecondsFromDate: 0 ms at offset +2h gives 02:00 on the
			// epoch day.
			return utc.Add(tmsTmp);
		}
		#endregion common ------------------------------
		#endregion Common string/bool conversions

	}
}
