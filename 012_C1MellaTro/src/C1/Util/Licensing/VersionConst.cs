using System;

namespace C1.Util.Licensing
{
	/// <summary>
	/// Version constants class.
	/// We suggest that you use "Major.Minor.Build.Revision" format to define assembly version and file version
	/// even for a non-framework product.
	/// </summary>
	internal static class VersionConst
	{
		/// <summary>
		/// Don't modify the private constants unless you are releasing next service pack!</summary>
		/// <summary>Service pack string.</summary>
		private const string _build = ".20203.457";

		/// <summary>
		/// Don't modify the private constants unless you are releasing next version!</summary>
		/// <summary><c>"major.minor"</c>.</summary>
		private const string _majorMinor = "4.7";

		/// <summary>
		/// Product version "major.minor.build.minor2", e.g.<c>“2.00.20051.22253"</c>.
		/// </summary>
		/// <remarks>Please use this version to define assemblyversion, fileversion and productversion.</remarks>
		internal const string VerString = _majorMinor + _build;
		/// <summary>
		/// Product version string, e.g.<c>“2.00.20051.22253"</c>.
		/// </summary>
		/// <remarks>Obsolete, don't use this anymore</remarks>
		internal const string VersionStr = _majorMinor + _build;
		/// <summary>
		/// the string containing only digits used for assembly name
		/// </summary>
		/// <remarks>Obsolete, don't use this anymore</remarks>
		internal const string VerAsmName = "4" ;
	}
}
