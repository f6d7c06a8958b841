/*
 * Declares three internal single-method interfaces: one accepts an info string, one returns an
 * Assembly, and one returns a version string.
 */
using System.Reflection;

namespace C1.Win
{
	internal interface IC1CompactSupportInfo
	{
		void SetSupportInfo(string info);
	}

	internal interface IC1LibrarySupport
	{
		Assembly GetLibraryAssembly();
	}

	internal interface IC1RuntimeSupport
	{
		string GetRuntimeVersion();
	}
}
