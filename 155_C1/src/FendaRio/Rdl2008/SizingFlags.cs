/*
 * CanGrowShrink equals 3, the union of the CanGrow and CanShrink bits.
 */
namespace C1.FendaRio.Rdl2008
{
	internal enum SizingFlags
	{
		None = 0,
		CanGrow = 0x01,
		CanShrink = 0x02,
		CanGrowShrink = 0x01 | 0x02
	}
}
