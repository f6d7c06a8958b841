// Written from its callers (130's border classes, Borders.cs): the grid's message lookup, handing the message's
// English key to the localizer that the rest of the grid calls.
namespace C1.Util.Localization
{
	internal static class Localizer
	{
		internal static string ZQ(string key)
		{
			return C1Localizer.GetString(key);
		}
	}
}
