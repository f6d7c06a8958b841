/*
 * Adds localized entries to the four caller-supplied hashtables, but only when the locale starts
 * with "ja". A form entry maps a form name to its own nested table of item strings.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;

namespace C1.Util.Localization
{
	internal class StringTables
	{
		/// <summary>
		/// Hashtable.Add throws on a duplicate key, so a second call with the same tables and a
		/// "ja" locale throws.
		/// </summary>
		internal static void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms, string locale)
		{
			// Ja includes ja-JP, and ja.
			if(locale.StartsWith("ja"))
			{
				htDesc.Add("C1Description text", "***");
				htCat.Add("C1Category text", "***");
				htGetStr.Add("An argument of GetString() function", "***");
				Hashtable ht1 = new Hashtable();
				ht1.Add("Item 1", "***");
				ht1.Add("Item 2", "***");
				htForms.Add("Name of the Form to be localized", ht1);
			}

		}
	}
}
