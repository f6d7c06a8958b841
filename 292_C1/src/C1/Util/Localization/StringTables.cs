// Written from its caller (C1Localizer.InitTables): the grid's string tables. The grid's texts are their own
// English keys and no part holds the grid's translations, so no culture adds an entry; the localizer then keeps
// each attribute's own text and returns a message key as it stands.
using System.Collections;

namespace C1.Util.Localization
{
	internal partial class StringTables
	{
		static internal void InitTables(Hashtable htDesc, Hashtable htCat, Hashtable htGetStr, Hashtable htForms, string locale)
		{
		}
	}
}
