/// <summary>
/// Product identity strings are constants, so their values are compiled into every caller.
/// </summary>
internal static class ProductStrings
{
	public const string CompanyName = "SOLDENIX inc.";

	public const string ProductName = "VelteNor for WinForms";

	public const string Copyright = "\u00A9\uFE0F SOLDENIX inc. All rights reserved.";
}
