/// <summary>
/// Product and company constants shared as compile-time strings.
/// </summary>
internal static class ProductInfo
{
  public const string CompanyName = "SOLDENIX inc.";
  public const string ProductName = "VelteNor Studio for WinForms";
  public const string Copyright = "©\uFE0F SOLDENIX inc. All rights reserved.";
}
