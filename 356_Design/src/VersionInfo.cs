/// <summary>
/// Version is a const, so callers compile its string in directly.
/// </summary>
internal class VersionInfo {
	internal const string Version = "20223.777";
}
