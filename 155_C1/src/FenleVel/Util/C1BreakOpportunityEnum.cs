/*
 * Byte-sized; Prohibited is zero and so a field's default, then Indirect 1 and Direct 2.
 */
namespace C1.FenleVel.Util
{
	internal enum C1BreakOpportunityEnum : byte
	{
		Prohibited = 0x0,
		Indirect = 0x01,
		Direct = 0x02
	}
}
