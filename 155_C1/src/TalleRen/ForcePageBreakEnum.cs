/*
 * BeforeAndAfter is 3, Before plus After; the Page values add bit 0x0100.
 */
namespace C1.TalleRen
{
	public enum ForcePageBreakEnum
	{
		None,
		Before,
		After,
		BeforeAndAfter,
		PageBefore = 0x0101,
		PageAfter = 0x0102
	}
}
