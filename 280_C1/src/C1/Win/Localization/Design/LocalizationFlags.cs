/*
 * Flag set of two bits; the value 3 prints as "V1, V2".
 */
namespace C1.Win.Localization.Design
{
	using System;

	[Flags]
	internal enum LocalizationFlags
	{
		V0 = 0x0,
		V1 = 0x1,
		V2 = 0x2,
	}
}
