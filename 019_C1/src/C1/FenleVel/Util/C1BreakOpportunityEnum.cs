/*
 * Byte-sized break opportunity kinds, with Prohibited as zero and so the default.
 */
namespace C1.FenleVel.Util
{
	internal enum C1BreakOpportunityEnum : byte
	{
		Prohibited = 0,
		Indirect = 1,
		Direct = 2
	}
}
