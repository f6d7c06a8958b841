/// <summary>
/// Holds one version string as an internal compile-time constant.
/// </summary>
internal class VersionInfo
{
       /// <summary>
       /// As a const, this value is compiled into each referencing site.
       /// </summary>
       internal const string Version = "20202.629";
}
