/*
 * Initializes four localization hashtables for a locale, and the overload without one uses the
 * current culture's name.
 */
using System;
using System.Collections;
using System.Globalization;

namespace C1.Util.Localization
{
    internal class StringTables
    {
        internal static void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms)
        {
            InitTables(htDesc, htCat, htGetStr, htForms, CultureInfo.CurrentCulture.Name);
        }

        internal static void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms, string locale)
        {
            locale.StartsWith("ja");
        }
    }
}
