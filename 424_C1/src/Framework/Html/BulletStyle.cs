/*
 * List bullet kinds: numbers, letters, Roman numerals, symbols or an image.
 */
namespace C1.Framework.Html
{
	internal enum BulletStyle
	{
		NotSet = 0,
		Numbered = 1,
		LowerAlpha = 2,
		UpperAlpha = 3,
		LowerRoman = 4,
		UpperRoman = 5,
		Disc = 6,
		Circle = 7,
		Square = 8,
		CustomImage = 9,
	}
}
