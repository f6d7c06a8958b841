/// <summary>
/// Version information of the assembly.
/// </summary>
internal class VersionInfo
{
	/// <summary>
	/// A const, so code using it keeps its build-time value.
	/// </summary>
	internal const string Version = "20143.440";

	public VersionInfo()
	{
	}
}
