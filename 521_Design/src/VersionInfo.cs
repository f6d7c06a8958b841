// provides version informataion for the .dll
internal class VersionInfo
{
    #region VersionInfo definition
    /// <summary>
    /// Version string exposed for the assembly; internal, so only this assembly reads it.
    /// </summary>
    internal const string Version = "20202.629";
    #endregion
}
