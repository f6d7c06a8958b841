/*
 * Declares three support contracts (configure from a settings string, return a library assembly,
 * return a runtime version string), a combinable option-flags enum and an eight-member phase enum.
 */
using System;
using System.Reflection;
using System.Security;
using System.Windows.Forms;

namespace C1.Win
{
	internal interface IC1CompactSupportInfo
	{
		void Configure(string settings);
	}

	internal interface IC1LibrarySupport
	{
		Assembly GetLibraryAssembly();
	}

	internal interface IC1RuntimeSupport
	{
		string GetRuntimeVersion();
	}

	[Flags]
	internal enum FlagOptions
	{
		None = 0x00,
		First = 0x01,
		Second = 0x02,
		Third = 0x04,
		/// <summary>
		/// Extended is bit 30, apart from the low bits used by First, Second and Third.
		/// </summary>
		Extended = 0x40000000
	}

	internal enum ProcessingPhase
	{
		Phase0 = 0,
		Phase1 = 1,
		Phase2 = 2,
		Phase3 = 3,
		Phase4 = 4,
		Phase5 = 5,
		Phase6 = 6,
		Phase7 = 7
	}
}
