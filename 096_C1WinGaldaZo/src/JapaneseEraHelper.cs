/*
 * Lets callers replace the Japanese eras held by the shared JapaneseCalendarEx default instance,
 * either one era at a time or from an application configuration section. Reading a section first
 * clears the current eras, then adds one era per entry. Each era ends one tick before the next
 * entry's start, and the last one stays open up to DateTime.MaxValue. Changes are global: every
 * user of the default instance sees them.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;

namespace C1.Win.GaldaZo
{
    internal static class JapaneseEraHelper
    {
        /// <summary>
        /// Removes all eras from the shared default calendar; until eras are added again, era
        /// lookups on it find none.
        /// </summary>
        public static void ClearJapaneseEras()
        {
            JapaneseCalendarEx.DefaultInstance.ClearEras();
        }

        /// <summary>
        /// Adds to the shared default instance, so the new era affects every caller of
        /// DefaultInstance.
        /// </summary>
        public static void AddJapaneseEra(int era, DateTime startTime, DateTime endTime, string eraName,
            string abbreviatedEraName, string englishEraName, string symbolEraName)
        {
            EraInfo eraInfo = new EraInfo(era, startTime, endTime, eraName,
                abbreviatedEraName, englishEraName, symbolEraName);

            JapaneseCalendarEx.DefaultInstance.AddEraInfo(eraInfo);
        }

        /// <summary>
        /// Entries are processed in the order the section returns their keys, so keys must already
        /// be in ascending date order for the computed end times to make sense.
        /// </summary>
        public static void ReadErasFromGCConfig(string sectionName)
        {
            object section = ConfigurationManager.GetSection(sectionName);

            // A missing section throws ArgumentException; a section of any type other than the two
            // handled below is left unread without error.
            if (section == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                    "Configuration section {0} was not found", sectionName), "sectionName");
            }

            // Check whether old .Net version
            if (section is NameValueCollection)
            {
                NameValueCollection nameValueCollection = (NameValueCollection)section;

                // An empty section leaves the existing eras untouched.
                if (nameValueCollection.Count > 0)
                {
                    // reset current eras data
                    JapaneseEraHelper.ClearJapaneseEras();

                    string[] keys = new string[nameValueCollection.Count];
                    nameValueCollection.AllKeys.CopyTo(keys, 0);

                    for (int i = 0; i < keys.Length; i++)
                    {
                        // Keys must be dates exactly in "yyyy MM dd" form, e.g. "1989 01 08".
                        // Anything else throws FormatException after the eras were already
                        // cleared, leaving only those added so far.
                        DateTime startTime = DateTime.ParseExact(keys[i], "yyyy MM dd",
                            CultureInfo.InvariantCulture);
                        // E.g. keys "1989 01 08" then "2019 05 01" give the first era an end of
                        // 2019-04-30 23:59:59.9999999.
                        DateTime endTime = i < keys.Length - 1 ?
                            DateTime.ParseExact(keys[i + 1], "yyyy MM dd",
                            CultureInfo.InvariantCulture).AddTicks(-1) :
                            DateTime.MaxValue;
                        string eraInfoStr = nameValueCollection[keys[i]];
                        // The value is split on underscores: parts 0, 1 and 2 give the era name,
                        // abbreviated name and symbol, and the era number is part 3 of the text
                        // before the first comma. For example, "Name_Ab_X_6" gives era 6 with
                        // symbol "X". No English name comes from configuration.
                        int era = int.Parse(eraInfoStr.Split(',')[0].Split('_')[3]);
                        string eraName = eraInfoStr.Split('_')[0];
                        string abbreviatedEraName = eraInfoStr.Split('_')[1];
                        string symbolEraName = eraInfoStr.Split('_')[2];

                        JapaneseEraHelper.AddJapaneseEra(era, startTime, endTime, eraName,
                        abbreviatedEraName, "", symbolEraName);
                    }
                }
            }
            else if (section is NameValueConfigurationCollection)
            {
                // .Net 3.5 & up
                NameValueConfigurationCollection nameValueCollection = (NameValueConfigurationCollection)section;

                // Same parsing as the branch above, except that each entry's text is read from the
                // Value of the configuration element.
                if (nameValueCollection.Count > 0)
                {
                    // reset current eras data
                    JapaneseEraHelper.ClearJapaneseEras();

                    string[] keys = new string[nameValueCollection.Count];
                    nameValueCollection.AllKeys.CopyTo(keys, 0);

                    for (int i = 0; i < keys.Length; i++)
                    {
                        DateTime startTime = DateTime.ParseExact(keys[i], "yyyy MM dd",
                            CultureInfo.InvariantCulture);
                        DateTime endTime = i < keys.Length - 1 ?
                            DateTime.ParseExact(keys[i + 1], "yyyy MM dd",
                            CultureInfo.InvariantCulture).AddTicks(-1) :
                            DateTime.MaxValue;
                        string eraInfoStr = nameValueCollection[keys[i]].Value;
                        int era = int.Parse(eraInfoStr.Split(',')[0].Split('_')[3]);
                        string eraName = eraInfoStr.Split('_')[0];
                        string abbreviatedEraName = eraInfoStr.Split('_')[1];
                        string symbolEraName = eraInfoStr.Split('_')[2];

                        JapaneseEraHelper.AddJapaneseEra(era, startTime, endTime, eraName,
                        abbreviatedEraName, "", symbolEraName);
                    }
                }
            }
        }
    }
}
