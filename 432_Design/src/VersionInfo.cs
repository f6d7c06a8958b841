/// <summary>
/// Const, so the value is compiled into any assembly that references it.
/// </summary>
internal class VersionInfo
{
    /// <summary>
    /// Product verions.
    /// </summary>
    internal const string
        Version = "20221.764";
}
