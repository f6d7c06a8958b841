/// <summary>
/// Holds the version string as an internal compile-time constant for the assembly.
/// </summary>
internal class VersionInfo
{
	internal const string Version = "20202.629";
}
