/// <summary>
/// Holds the product version string as an internal constant.
/// </summary>
internal class VersionInfo
{
	internal const string Version = "20143.440";
}
