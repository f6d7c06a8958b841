/*
 * Lists eight ways to fit an image into an area, from clipping and stretching to tiling, or hiding
 * it.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes.Shared
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum ImageScaling
	{
		Clip = 0,
		Stretch = 1,
		Scale = 2,
		Tile = 3,
		TileStretch = 4,
		TileStretchHorizontal = 5,
		TileStretchVertical = 6,
		Hide = 7,
	}
}
