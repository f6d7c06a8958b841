using System;
using System.Globalization;
using System.IO.IsolatedStorage;
using Microsoft.Win32;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// This class provides helper functions for reading Japanese eras into
	/// C1.Globalization.JapaneseEraHelper.
	/// </summary>
	public static class JapaneseEraHelper
	{
		/// <summary>
		/// Clears all earns reads (except the first era, which we add in C1.Globalization.JapaneseEraHelper 
		/// by default). If you read eras once and then want to override them, you must call
		/// ClearJapaneseEras first.
		/// </summary>
		[Obsolete("Use C1.Globalization.JapaneseEraHelper.ClearJapaneseEras().")]
		public static void ClearJapaneseEras()
		{
			// Kept for compatibility; the call is passed on unchanged.
			C1.Globalization.JapaneseEraHelper.ClearJapaneseEras();
		}

		/// <summary>
		/// Add a Japanese era.
		/// </summary>
		/// <param name="era">Emperor era ID.</param>
		/// <param name="startTime">Start time.</param>
		/// <param name="endTime">End time.</param>
		/// <param name="eraName">Original script name.</param>
		/// <param name="abbreviatedEraName">Abbreviated name.</param>
		/// <param name="englishEraName">Alphabetized name.</param>
		/// <param name="symbolEraName">Maru letter seven name or Maru letter character.</param>
		[Obsolete("Use C1.Globalization.JapaneseEraHelper.AddJapaneseEra().")]
		public static void AddJapaneseEra(int era, DateTime startTime, DateTime endTime, string eraName, string abbreviatedEraName, string englishEraName, string symbolEraName)
		{
			// Passed on unchanged, so the argument rules are those of
			// C1.Globalization.JapaneseEraHelper.AddJapaneseEra.
			C1.Globalization.JapaneseEraHelper.AddJapaneseEra(era, startTime, endTime, eraName, abbreviatedEraName, englishEraName, symbolEraName);
		}

		/// <summary>
		/// Reads the start and end date the era from an app.config section into
		/// JapaneseCalendar.GJapaneseEraStart and
		/// JapaneseCalendar.GJapaneseEraEnd. Section format:
		/// <code>
		///	<JPCAL>
		///		<ERAINFO NAME="元号" START="0001/01/01" END="3000/12/31" ERA="倀" ABBREV="元" ENGLISH="1"/>
		///		<ERAINFO NAME="慶応" START="1868/10/23" END="1912/08/29" ERA="應" ABBREV="慶" ENGLISH="m" SYMBOL="㋥"/>
		///		<ERAINFO NAME="大正" START="1912/08/30" END="1926/12/24" ERA="爲" ABBREV="大" ENGLISH="t" SYMBOL="㋭"/>
		///		<ERAINFO NAME="昭和" START="1926/12/25" END="1989/01/07" ERA="昭" ABBREV="昭" ENGLISH="s" SYMBOL="㋷"/>
		///		<ERAINFO NAME="平成" START="1989/01/08" END="2019/04/30" ERA="平" ABBREV="平" ENGLISH="h" SYMBOL="㋿"/>
		///		<ERAINFO NAME="令和" START="2019/05/01" END="3000/12/31" ERA="洌" ABBREV="令" ENGLISH="r" />
		///	</JPCAL>
		/// </code>
		/// </summary>
		/// <param name="sectionName">The name of the section to read.</param>
		/// <remarks>
		///		The three values reading for this sample section are:
		///		Meiji 1868/09/08（9/4）; JapaneseCalendar.JapaneseEraStart[2] = new DateTime(1868, 10, 23);  
		///		Meiji Emperor dead and Taisho Emperor instead, JapaneseCalendar.GJapaneseEraEnd[2] = new DateTime(1912, 08, 29); 
		///		Taisho Emperor `dead and Showa Emperor instead, JapaneseCalendar.GJapaneseEraEnd[1] = new DateTime(1926, 12, 24); 
		///		The Heisei era was started; C1.Globalization.JapaneseEraHelper.EraNames[101] contains the localized text "平成".
		/// </remarks>
		[Obsolete("Use C1.Globalization.JapaneseEraHelper.ReadErasFromGCConfig().")]
		public static void ReadErasFromGCConfig(string sectionName)
		{
			// Passed on unchanged; the section name is read by C1.Globalization.JapaneseEraHelper.
			C1.Globalization.JapaneseEraHelper.ReadErasFromGCConfig(sectionName);
		}
	}
}
