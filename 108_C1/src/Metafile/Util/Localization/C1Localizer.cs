using System;
using System.Collections;

namespace Metafile.Util.Localization
{
    /// <summary>
    /// Written from its callers (no part declares it): looks up the engine's messages in the string
    /// tables that <see cref="LocalizationTables"/> fills for the current culture; a key with no
    /// translation is returned as it is.
    /// </summary>
    internal class C1Localizer
    {
        private static Hashtable _strTable;

        private static void InitTables()
        {
            Hashtable table = new Hashtable();
            LocalizationTables.AddTranslations(new Hashtable(), new Hashtable(), table, new Hashtable());
            _strTable = table;
        }

        internal static string GetString(string key)
        {
            if (_strTable == null)
            {
                InitTables();
            }
            string value = (string)_strTable[key];
            if (value == null)
                return key;
            return value;
        }
    }
}
