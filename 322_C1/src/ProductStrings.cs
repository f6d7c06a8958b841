/// <summary>
/// Publisher and product names shown in license and about texts.
/// </summary>
internal static class ProductStrings
{
    public const string Publisher = "SOLDENIX inc.";

    public const string ProductName = "VelteNor Studio for WinForms";

    public const string Copyright = "©\uFE0F SOLDENIX inc. All rights reserved.";
}
