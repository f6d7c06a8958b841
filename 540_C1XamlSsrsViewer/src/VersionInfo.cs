/// <summary>
/// This class contains only one constant necessary to change our setup after each build.
/// </summary>
internal class VersionInfo {
  /// <summary>
  /// Build-generated version string, expected to change on every build.
  /// </summary>
  internal const string Version = "20202.629";
}
