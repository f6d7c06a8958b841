using System.Collections;

namespace C1.Util.Localization
{
	/// <summary>
	/// InitTables has an empty body, so callers get their hashtables back unchanged for any locale,
	/// including a null one.
	/// </summary>
	internal class StringTables
	{
		/// <summary>
		/// Method is used to initialize tables of Descriptions, Categories, localized strings and Forms serialization(*.resx)
		/// </summary>
		/// <param name="htDesc">Hashtable with localizable property descriptions</param>
		/// <param name="htCat">Hashtable with localizable property categories</param>
		/// <param name="htGetStr">Hashtable with localizable strings</param>
		/// <param name="htForms">Hashtable with localizable forms</param>
		/// <param name="locale">locale ("en", "jp", ...) argument may be null</param>
		internal static void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms, string locale)
		{
		}
	}

}
