using System;
using System.ComponentModel;

/// <summary>
/// Assembly version.
/// </summary>
internal static class VersionInfo
{
    /// <summary>
    /// Appended to the "4.8" prefix, so both Version and FullVersion read "4.8.20251.721"; editing
    /// it changes both strings.
    /// </summary>
    private const string VPATH = ".20251.721";
    private const string VSTRING = "4.8";
    /// <summary>
    /// The assembly version string.
    /// </summary>
    internal const string Version = "4.8" + VPATH;
    /// <summary>
    /// The assembly file version string.
    /// </summary>
    internal const string FullVersion = "4.8" + VPATH;
}

/// <summary>
/// Assembly data.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
internal static class ImportExportInfo
{
    /// <summary>
    /// The assembly product name.
    /// </summary>
    public const string NamespaceName = "C1.Win.BrateTra.ImportExport";

    /// <summary>
    /// The assembly description.
    /// </summary>
    public const string Description = "FlexGrid Import and Export extension methods for .NET";
}
