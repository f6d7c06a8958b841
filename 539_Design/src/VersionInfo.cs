/// <summary>
/// Exposes one compile-time constant string, Version, visible only within this assembly.
/// </summary>
internal class VersionInfo {
	internal const string Version = "20221.764";
}
