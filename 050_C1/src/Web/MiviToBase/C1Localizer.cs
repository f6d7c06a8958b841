// Written from its callers (050's web chart base, map areas and designer, which call C1Localizer.GetString): the
// web chart's string lookup. It hands the lookup to the chart's localization manager (053's LocalizationManager,
// built here), which answers the translation for the current UI culture or the text itself.
namespace C1.Util.Localization
{
	internal static class C1Localizer
	{
		internal static string GetString(string key)
		{
			return LocalizationManager.GetString(key);
		}
	}
}
