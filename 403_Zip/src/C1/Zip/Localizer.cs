// Written for this build from its callers (C1ZipEntry, C1ZipEntryCollection, C1ZipFile): the library
// holds no translated string tables, so each message is returned in the text it is asked for.
namespace C1.Zip
{
	internal static class Localizer
	{
		internal static string GetString(string text)
		{
			return text;
		}
	}
}
