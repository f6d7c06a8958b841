/*
 * Holds the build version string as an internal compile-time constant.
 */
#region ** auto-generated
internal class VersionInfo
{
    internal const string Version = "20143.440";
};
#endregion
