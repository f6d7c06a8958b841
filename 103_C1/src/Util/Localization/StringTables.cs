/*
 * Loads the four string tables for the calling thread's current culture by passing its name to an
 * overload that also takes a culture name.
 */
namespace C1.Util.Localization
{
	using	System.Globalization;
	using	System.Security;
	using	System.Security.Permissions;
	using	System.Collections;
	using	System.Windows.Forms;
	using	System.Resources;

    /// <summary>
    /// Wraps string tables and localizes them.
    /// </summary>
    internal partial class StringTables
    {
        internal static void InitTables(Hashtable htDesc,
          Hashtable htCat, Hashtable htGetStr, Hashtable htForms)
        {
            // The name is read on each call, so later changes to CurrentCulture take effect.
            InitTables(htDesc, htCat, htGetStr, htForms, CultureInfo.CurrentCulture.Name);
        }
    }
}
