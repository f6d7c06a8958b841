/*
 * How an image fits its area: clip, stretch or scale.
 */
namespace C1.TorveRex
{
	internal enum ImageSizeModeEnum
	{
		Clip,
		Stretch,
		Scale
	}
}
