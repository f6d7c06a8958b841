/// <summary>
/// Provide information about versions.
/// </summary>
internal class VersionInfo
{
	/// <summary>
	/// Version of assembly.
	/// </summary>
	internal const string Version = "20202.629";
}
