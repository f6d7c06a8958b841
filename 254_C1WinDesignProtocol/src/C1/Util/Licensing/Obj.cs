/*
 * Holds version and assembly-title constants; VerString and VersionStr both concatenate to the
 * same value, "4.8.20233.631".
 */
using System.ComponentModel;

namespace C1.Util.Licensing
{
	static class VersionConst
	{
		private const string _build = ".20233.631";
		private const string _majorMinor = "4.8";
		internal const string VerString = _majorMinor + _build;
		internal const string VersionStr = _majorMinor + _build;
	}

	/// <summary>
	/// These attributes hide the class from property browsers and from IntelliSense.
	/// </summary>
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	internal static class AssemblyNames
	{
		public const string Title = "C1.Win";
		public const string Desc = "Basic Library for .NET";
	}
}
