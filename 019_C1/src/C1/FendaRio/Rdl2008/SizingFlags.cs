/*
 * Bits for growing and shrinking; CanGrowShrink sets both, giving 0x0003.
 */
namespace C1.FendaRio.Rdl2008
{
	internal enum SizingFlags
	{
		None		= 0,
		CanGrow		= 0x0001,
		CanShrink	= 0x0002,
		CanGrowShrink	= CanGrow | CanShrink
	}
}
