/*
 * Holds compile-time version and product-name string constants; FullVersion and AssemblyVersion
 * are literals, not built from FrameworkVersion and BuildSuffix, so edits must touch each.
 */
using System.ComponentModel;

internal static class VersionInfo
{
    private const string BuildSuffix = ".20251.721";
    private const string FrameworkVersion = "4.8";
    internal const string FullVersion = "4.8.20251.721";
    internal const string AssemblyVersion = "4.8.20251.721";
}

[Browsable(false)]
[EditorBrowsable(EditorBrowsableState.Never)]
internal static class ProductNames
{
    public const string AssemblyName = "C1.Win.C1Win7Pack";
    public const string ProductTitle = "WinPack for .NET";
}
