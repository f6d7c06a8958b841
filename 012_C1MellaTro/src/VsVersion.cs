using System;

namespace C1.MellaTro
{
	#region VsVersion

	/// <summary>
	/// Types of vs versions.
	/// </summary>
	[Flags]
	enum VsVersion
	{
		/// <summary>Unknown vs version.</summary>
		Unknown = 0,

		/// <summary>Visual Studio 2005 version.</summary>
		Ver80 = 0x0001,

		/// <summary>Visual Studio 2008 version.</summary>
		Ver90 = 0x0002,

		/// <summary>Visual Studio 2005/2008 professional or team edition.</summary>
		Exp = 0x0004
	}

	#endregion VsVersion
}
