/*
 * Vertical text alignment stored as a short, numbered from 1 like XLHorizTextAlign.
 */
namespace C1.ZenraFen
{
	internal enum XLVertTextAlign : short
	{
		Top = 1,
		Center = 2,
		Bottom = 3,
		Justify = 4,
	}
}
