/*
 * Brush fill kinds, numbered explicitly from 0 to 4.
 */
namespace C1.Util
{
	internal enum BrushTypeEnum
	{
		SolidColor = 0,
		HatchFill = 1,
		TextureFill = 2,
		PathGradient = 3,
		LinearGradient = 4,
	}
}
