/*
 * Version strings as constants; FullVersion and ProductVersion hold identical text.
 */
namespace C1.Util.Licensing
{
  internal static class VersionInfo
  {
    internal const string FullVersion = "2.0.20203.457";
    private const string BuildSuffix = ".20203.457";
    private const string MajorMinor = "2.0";
    internal const string ProductVersion = "2.0.20203.457";
  }
}
