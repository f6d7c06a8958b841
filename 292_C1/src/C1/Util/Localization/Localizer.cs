// Written from its callers (130's border classes, Borders.cs): the grid's message lookup, handing the message's
// English key to the localizer that the rest of the grid calls. In the grid's namespace, where Borders.cs finds it:
// the BrateTra grid (086) declares its own internal C1.Util.Localization.Localizer, and the design assembly
// C1.Win.BrateTra.4.Design sees the internals of both grids.
namespace C1.Win.C1TrueDBGrid
{
	internal static class Localizer
	{
		internal static string ZQ(string key)
		{
			return C1.Util.Localization.C1Localizer.GetString(key);
		}
	}
}
