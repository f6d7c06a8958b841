/*
 * Joins a major.minor prefix and a build suffix into one version string, exposed under two names.
 */
namespace C1.Util.Licensing
{
  internal static class VersionConst
  {
    private const string _majorMinor = "4.5";
    private const string _build = ".20232.620";

    internal const string VerString = _majorMinor + _build;
    /// <summary>
    /// Same value as VerString, so both names always stay in step.
    /// </summary>
    internal const string VersionStr = _majorMinor + _build;
  }
}
