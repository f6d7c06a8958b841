/*
 * Arrangements of a button's text and image, including text over image.
 */
namespace C1.TorveRex
{
	internal enum ButtonLayout
	{
		TextOnly,
		ImageOnly,
		ImageTopTextBottom,
		TextTopImageBottom,
		ImageLeftTextRight,
		TextLeftImageRight,
		TextOverImage
	}
}
