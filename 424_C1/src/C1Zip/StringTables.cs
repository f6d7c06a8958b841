namespace C1.C1Zip
{
    internal class StringTables
    {
        /// <summary>
        /// Private constructor; this class is not instantiated.
        /// </summary>
        private StringTables()
        {
        }

        /// <summary>
        /// Gets a string from the resource dictionary.
        /// </summary>
        /// <param name="key">Key of the string in the resource dictionary.</param>
        /// <returns>The key itself.</returns>
        internal static string GetString(string key)
        {
            // No lookup takes place: the key comes back unchanged, so each key must already be the
            // text to show.
            return key;
        }
    }
}
