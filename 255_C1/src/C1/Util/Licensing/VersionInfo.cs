/*
 * Builds the version strings by joining a target-framework prefix to a licensing suffix; Version
 * and FullVersion are the same concatenation.
 */
using System; using GrapeCity.Common;using GrapeCity.Common.Resources; using System.Collections;using System.Collections.Generic;using System.Reflection;using System.Text;using System.Runtime.InteropServices;using System.ComponentModel;

namespace C1.Util.Licensing
{
	internal static class VersionInfo	{
			private const string LicensingVersion = ".20202.451";

			private const string TargetFramework = "4.5";

			/// <summary>
			/// Both parts are constants, so the joined string is also computed at compile time.
			/// </summary>
			internal const string Version =             TargetFramework + LicensingVersion;
			
			internal const string FullVersion = TargetFramework +   LicensingVersion;
	}
}
