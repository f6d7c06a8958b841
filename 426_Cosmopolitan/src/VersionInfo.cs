/// <summary>
/// Holds the build version string as a compile-time constant for use inside this assembly.
/// </summary>
internal class VersionInfo
{
	internal const string Version = "20202.629";
}
