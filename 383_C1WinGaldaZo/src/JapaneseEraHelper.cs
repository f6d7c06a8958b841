namespace C1.Win.GaldaZo
{
	/// <summary>
	/// The class contains methods to allow the user to customize/personalize Japanese era.
	/// </summary>
    public static class JapaneseEraHelper
    {
		/// <summary>
		/// Removes all user-defined Japanese eras.
		/// </summary>
        [System.Obsolete("Use JapaneseEraHelper.ClearJapaneseEras().", false)]
		public static void ClearJapaneseEras()
		{
            // Kept only so existing callers compile. The obsolete attribute is not an error, so
            // uses produce a warning, and all behavior lives in C1.Globalization.
            JapaneseEraHelper.ClearJapaneseEras();         
		}

		/// <summary>
		/// Creates a new Japanese era and adds it to the list of JapaneseEras.
		/// </summary>
		/// <param name="era">An era number of new era.</param>
		/// <param name="startTime">The start time of the era.</param>
		/// <param name="endTime">The end time of the era.</param>
		/// <param name="eraName">The era name.</param>
		/// <param name="abbreviatedEraName">The abbreviated era name.</param>
		/// <param name="englishEraName">The english era name.</param>
		/// <param name="symbolEraName">The era name symbol.</param>
        [System.Obsolete("Use JapaneseEraHelper.AddJapaneseEra().", false)]
        public static void AddJapaneseEra(int era, System.DateTime startTime, System.DateTime endTime,
                                                    string eraName, string abbreviatedEraName, string englishEraName, string symbolEraName)
		{
            // Arguments are passed through unchanged, so range and overlap rules are whatever
            // C1.Globalization enforces.
            JapaneseEraHelper.AddJapaneseEra(era, startTime, endTime, eraName, abbreviatedEraName, englishEraName, symbolEraName);         
		}

		/// <summary>
		/// Reads era information from the "jelements" element in application configuration file(app.config).
		/// </summary>
        /// <param name="sectionName">The name of section to read.</param>
        [System.Obsolete("Use JapaneseEraHelper.ReadErasFromGCConfig().", false)]
        public static void ReadErasFromGCConfig(string sectionName)
        {
            // Forwards the section name as given. Reading and parsing the configuration happen in
            // C1.Globalization.
            JapaneseEraHelper.ReadErasFromGCConfig(sectionName);
        }       
    } 
}
