using System.Collections;
using System.Globalization;

namespace C1.Util.Localization
{
    /// <summary>
    /// Looks up the localized descriptions and category names that StringTables fills for the
    /// current UI culture (filled once, on first use). Null means no entry: the caller keeps its
    /// English text. Written from its callers (C1CategoryAttribute, C1DescriptionAttribute).
    /// </summary>
    internal static class StringsManager
    {
        private static Hashtable _desc;
        private static Hashtable _cat;
        private static readonly object _lock = new object();

        private static void EnsureTables()
        {
            lock (_lock)
            {
                if (_desc != null)
                    return;
                Hashtable desc = new Hashtable(), cat = new Hashtable(), getStr = new Hashtable(), forms = new Hashtable();
                StringTables.InitTables(desc, cat, getStr, forms, CultureInfo.CurrentUICulture.Name);
                _cat = cat;
                _desc = desc;
            }
        }

        /// <summary>
        /// The localized description stored under key, or null.
        /// </summary>
        public static string GetResourceString(string key)
        {
            EnsureTables();
            return key == null ? null : _desc[key] as string;
        }

        /// <summary>
        /// The localized name of a category, or null.
        /// </summary>
        public static string GetLocalizedKey(string category)
        {
            EnsureTables();
            return category == null ? null : _cat[category] as string;
        }
    }
}
