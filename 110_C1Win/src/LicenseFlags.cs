using System;

namespace C1.Win
{
	/// <summary>
	/// Licensing tags.
	/// </summary>
	[Flags]
	internal enum LicenseFlags
	{
		/// <summary>
		/// Zero means no flag is set, so testing it with a bitwise AND never matches; compare for
		/// equality instead.
		/// </summary>
		lfNotSet		= 0,
		lfShort			= 0x00000001,
		lfLong			= 0x00000002,
		lfIsp			= 0x00000004,
		lfActivation	= 0x00000008,
		/// <summary>
		/// Kept far from the low bits so it can be combined with any of them.
		/// </summary>
		lfInvalid		= 0x40000000
	}

	/// <summary>
	/// Subtype of license.
	/// </summary>
	internal enum LicenseSubtype
	{
		Beta = 0,
		/// <summary>
		/// No values are explicit, so inserting a member shifts every later value.
		/// </summary>
		Evaluation,		// evaluation key
		Product,		// product
		Studio,			// studio
		StudioEnterprise,	// studio+enterprise
		HostProduct,
		Internal,		// internal
		GCLicense
	};
}
