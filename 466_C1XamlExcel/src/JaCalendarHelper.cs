/*
 * Keeps a fixed table of Japanese eras, each with start and end dates and several name forms, and
 * IsValid tells whether a date falls in an era. On first use of EraInfo, the static constructor
 * creates a JapaneseCalendar and reads era numbers and names from a ja-JP format info. It copies
 * those names into table entries that still hold a placeholder. The extension method supplies
 * abbreviated English era names through reflection, or from a fallback list.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace C1.Xaml.Excel
{
    /// <summary>
    /// The GlobalInfo instances are shared, and ReadSystemEras changes them in place through their
    /// private setters.
    /// </summary>
    internal class EraInfo : ICloneable
    {
        ///////////////////////////////////////////////////////////////////////
        // Local variable definitions. 
        //
        public static readonly DateTime MinJpDate = new DateTime(1868, 9, 8);

        ///////////////////////////////////////////////////////////////////////
        // Constructor/Destructor. 
        //
        public EraInfo(int era, DateTime startTime, DateTime endTime, string eraName, string abbreviatedEraName, string englishEraName, string symbolEraName)
        {
            Era = era;
            StartTime = startTime;
            EndTime = endTime;
            EraName = eraName;
            AbbreviatedEraName = abbreviatedEraName;
            EnglishEraName = englishEraName;
            SymbolEraName = symbolEraName;
        }

        ///////////////////////////////////////////////////////////////////////
        // Properties. 
        //
        public int Era { get; private set; }
        public DateTime StartTime { get; private set; }
        public DateTime EndTime { get; private set; }
        public string EraName { get; private set; }
        public string AbbreviatedEraName { get; private set; }
        public string EnglishEraName { get; private set; }
        public string SymbolEraName { get; private set; }

        public static JapaneseCalendar Calendar { get; private set; }
        /// <summary>
        /// Each EndTime is one tick before the next StartTime, so the inclusive ranges in IsValid
        /// never overlap; for example, 1989-01-08 00:00 falls only in era 4.
        /// </summary>
        public static readonly EraInfo[] GlobalInfo =
        {
            new EraInfo(1, new DateTime(1868, 9, 8),new DateTime(1912, 7, 30).AddTicks(-1),"明治","明","Meiji","M"),
            new EraInfo(2, new DateTime(1912, 7, 30),new DateTime(1926, 12, 25).AddTicks(-1),"大正","大","Taisho","T"),
            new EraInfo(3, new DateTime(1926, 12, 25),new DateTime(1989, 1, 8).AddTicks(-1),"昭和","昭","Showa","S"),
            new EraInfo(4, new DateTime(1989, 1, 8),new DateTime(2019, 5, 1).AddTicks(-1),"平成","平","Heisei","H"),
            new EraInfo(5, new DateTime(2019, 5, 1),new DateTime(2088, 1, 1).AddTicks(-1),"令和","令","Reiwa","R"),
        };

        /// <summary>
        /// Static field initializers run before this body, so GlobalInfo is already filled when
        /// ReadSystemEras looks up entries.
        /// </summary>
        static EraInfo()
        {
            if (Calendar == null)
            {
                // read official era names 
                ReadSystemEras();
            }
        }
        public bool IsValid(DateTime dateTime)
        {
            return dateTime >= this.StartTime && dateTime <= this.EndTime;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        public override string ToString()
        {
            return EraName;
        }

        private static void ReadSystemEras()
        {
            Calendar = new JapaneseCalendar();
            var jaCulture = new CultureInfo("ja-JP");
            jaCulture.DateTimeFormat.Calendar = Calendar;
            var jpFormatInfo = jaCulture.DateTimeFormat;
            // Sorting ascending makes index i line up with era i+1 and with the name arrays built
            // next.
            var eras = Calendar.Eras.OrderBy(x => x).ToArray();
            // The loop indexes this array by i, so it must be at least eras.Length long and in the
            // same ascending order.
            var abbrEngEras = jpFormatInfo.GetAbbreviatedEnglishEraNames(eras.Length);
            var symbols = eras.Select(x => jpFormatInfo.GetAbbreviatedEraName(x)).ToArray();
            var eraNames = eras.Select(x => jpFormatInfo.GetEraName(x)).ToArray();
            
            for (int i = 0; i < eras.Length; i++)
            {
                var era = eras[i];
                // First throws if the system calendar reports an era number that GlobalInfo lacks.
                var item = GlobalInfo.First(x => x.Era == era);
                // Only placeholder names are replaced; any other name in the table is kept.
                if (item.EraName == "??")
                    item.EraName = eraNames[i];
                if (item.SymbolEraName == "?")
                    item.SymbolEraName = abbrEngEras[i];
                if (item.AbbreviatedEraName == "?")
                    item.AbbreviatedEraName = symbols[i];
            }
        }
    }

    internal static class DateTimeFormatInfoExtension
    {
        // The abbreviated name of Gregorian era names which is  necessary on formatting
        // But DateTimeFormatInfo has the property as internal, and no accesser to user.
        // So we get the abbreviated names by using reflection.
        internal static string[] GetAbbreviatedEnglishEraNames(this DateTimeFormatInfo fi, int count)
        {
            // Looks up a non-public instance property; if the runtime has none, the fallback below
            // is used.
            var pi = fi.GetType().GetProperty("AbbreviatedEnglishEraNames", BindingFlags.NonPublic | BindingFlags.Instance);
            if (pi != null)
            {
                return (string[])pi.GetValue(fi, null);
            }

            // A count of 3 gives ["M","T","S"], 6 gives five letters and a trailing "?", and 0
            // gives an empty array.
            var names = Enumerable.Repeat("?", count).ToArray();
            if (count > 0)
                names[0] = "M";
            if (count > 1)
                names[1] = "T";
            if (count > 2)
                names[2] = "S";
            if (count > 3)
                names[3] = "H";
            if (count > 4)
                names[4] = "R";
            return names;
        }
    }
}
