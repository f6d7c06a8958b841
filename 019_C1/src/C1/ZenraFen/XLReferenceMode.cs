/*
 * Cell reference notation stored as a short: A1 is 0 and R1C1 is 1.
 */
namespace C1.ZenraFen
{
	internal enum XLReferenceMode : short
	{
		A1 = 0x0000,
		R1C1 = 0x0001,
	}
}
