/*
 * Keeps version strings as compile-time constants; the full and assembly versions hold identical
 * values.
 */
namespace C1.Util.Licensing
{
	internal static class VersionInfo
	{
		internal const string FullVersion = "2.0.20213.532";

		private const string ProductVersion = "2.0";

		internal const string AssemblyVersion = "2.0.20213.532";

		private const string Revision = ".20213.532";
	}
}
