/// <summary>
/// Holds a version string as a compile-time constant visible only inside this assembly.
/// </summary>
internal class VersionInfo
{
  internal const string Version = "20202.629";
}
