// Written from its one caller (baseChartStyle.Font's setter calls global::ProviderInfo.Validate on the font it is
// given); no part declares it and nothing says what it checks, so the font passes through as it is.
internal static class ProviderInfo
{
	internal static System.Drawing.Font Validate(System.Drawing.Font font)
	{
		return font;
	}
}
