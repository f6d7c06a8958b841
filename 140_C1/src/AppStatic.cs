/// <summary>
/// Shared string constants naming the runtime and design assemblies.
/// </summary>
internal static class AppStatic
{
    internal const string AssemblyName = "C1.Win.Data.Entity.4";
    /// <summary>
    /// Used in TypeConverter type strings to locate the design-time converters.
    /// </summary>
    internal const string DesignAssemblyName = "C1.Win.Data.Entity.4.Design.4.0";

    internal const string AboutText = "About C1DataSource...";
}
