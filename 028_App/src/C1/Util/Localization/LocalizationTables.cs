using System;
using System.Collections;

namespace C1.Util.Localization
{
    /// <summary>
    /// The designer's tables of translated control texts, tooltips, HTML texts and design-time
    /// properties, by culture. Written from its caller (ResourceLocalizer): no translated tables
    /// come with the program, so the tables stay empty and every text stays as the code writes it.
    /// </summary>
    internal class LocalizationTables
    {
        internal static void loadCacheStructures(Hashtable nameValues, Hashtable nameTooltips,
            Hashtable htmlTextValues, Hashtable designTimeProperties, string cultureName)
        {
        }
    }
}
