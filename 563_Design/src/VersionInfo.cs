/// <summary>
/// Holds the build version string as an internal constant; the constructor does nothing.
/// </summary>
internal class VersionInfo
{
  internal const string Version = "20223.777";

  public VersionInfo()
  {
  }
}
