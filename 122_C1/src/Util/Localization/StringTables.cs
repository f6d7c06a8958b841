using System.Collections;

namespace C1.Util.Localization
{
	/// <summary>
	/// Initializes string tables for Localization purposes
	/// </summary>
	internal class StringTables
	{
		/// <summary>
		/// Method emulating call to the InitTables from the C1.Util.Localization.dll.
		/// That dll exists in Framework v1.0-v2.0, excludes in v4.0 and run-time simply doesn't call this.
		/// Empty class or class with empty method removes localization code from final dll.
		/// </summary>
		internal static void InitTables( Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms )
		{
			// Forwards the current culture name, but the five-argument overload is empty, so
			// neither call fills the tables and they stay as passed in.
			InitTables( htDesc, htCat, htGetStr, htForms, System.Globalization.CultureInfo.CurrentCulture.Name );
		}

		/// <summary>
		/// Emulate localization call
		/// </summary>
		internal static void InitTables( Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms, string locale )
		{
		}
	}
}
