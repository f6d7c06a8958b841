/*
 * Declares a table initializer that takes four hashtables and a locale and leaves them unchanged.
 */
namespace C1.Util.Localization 
{ 
	using System.Collections;
	internal class StringTables
	{
		internal static void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms, string locale) { }	
	}
}
