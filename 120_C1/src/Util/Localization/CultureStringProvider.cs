/*
 * Fills the four lookup tables it is given, but only when the culture name starts with "ja"; for
 * any other culture nothing is added. The selectors table maps a form name to a nested table of
 * that form's strings.
 */
using System;
using System.Collections;

namespace C1.Util.Localization
{
	/// <summary>
	/// Fills the localization tables for a given culture.
	/// </summary>
	internal class CultureStringProvider
	{
		/// <summary>
		/// Hashtable.Add throws on a duplicate key, so each table passed in must not already hold
		/// these keys.
		/// </summary>
		internal static void PopulateTablesForCulture(Hashtable genericNames, Hashtable typeNames, Hashtable nouns, Hashtable selectors, string cultureName)
		{
			if(cultureName.StartsWith("ja"))
			{
				genericNames.Add("C1Description text", "***");
				typeNames.Add("C1Category text", "***");
				nouns.Add("An argument of GetString() function", "***");

				Hashtable form = new Hashtable();
				form.Add("Item 1", "***");
				form.Add("Item 2", "***");
				selectors.Add("Name of the Form to be localized", form);
			}
		}
	}
}
