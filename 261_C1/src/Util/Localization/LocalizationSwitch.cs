/*
 * Keeps one static flag and forwards four hashtables and a name, unchanged, to a.
 */
namespace C1.Util.Localization {
    using System.Collections;

    internal partial class LocalizationSwitch {
        /// <summary>
        /// Shared process-wide; false until Enabled is set.
        /// </summary>
        private static bool _enabled;

        internal static bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        internal static void LoadTables(Hashtable table0, Hashtable table1, Hashtable table2, Hashtable table3, string name)
        {
            a(table0, table1, table2, table3, name);
        }
    }
}
