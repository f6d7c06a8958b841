/// <summary>
/// Holds a version string as a compile-time constant visible only within its assembly.
/// </summary>
class VersionInfo {

	internal const string Version = "20223.777";
}
