namespace C1.Util.Localization
{
	using System.Collections;

	/// <summary>
	/// The design assembly's tables of translated descriptions, categories and strings, by culture.
	/// Written from its caller (Localizer): no translated tables come with the library, so the
	/// tables stay empty and every text stays as the code writes it.
	/// </summary>
	internal class StringTableLoader
	{
		internal static void a(Hashtable eng2tgt, Hashtable eng2cat, Hashtable strings, Hashtable eng2tgtContext, string cultureName)
		{
		}
	}
}
