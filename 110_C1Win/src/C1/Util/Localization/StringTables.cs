/*
 * Passes requests to fill four string hashtables on to a locale-specific overload, using the
 * current culture's name when no locale is given; that overload's body is empty, so the tables are
 * returned unchanged.
 */
using System.Globalization;
using System.Resources;
using C1.Win.ElteRo;

namespace C1.Util.Localization
{
    internal class StringTables
    {
        static internal void InitTables(System.Collections.Hashtable htDesc, System.Collections.Hashtable htCat,
            System.Collections.Hashtable htGetStr, System.Collections.Hashtable htForms)
        {
            InitTables(htDesc, htCat, htGetStr, htForms, CultureInfo.CurrentCulture.Name);
        }

        static internal void InitTables(System.Collections.Hashtable htDesc, System.Collections.Hashtable htCat,
            System.Collections.Hashtable htGetStr, System.Collections.Hashtable htForms, string locale)
        {
        }
    }
}
