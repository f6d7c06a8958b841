/*
 * Declares internal style enums for fill, line, text alignment and shadow kinds, plus StyleFlags,
 * a combinable bit set of style parts.
 */
using System;
using C1.Win.TalleRen.Util.Styles;

namespace C1.Win.TalleRen.Util.Styles
{
	internal enum FillKind
	{
		TextOnly = 0,
		ImageOnly = 1,
		Overlay = 2,
		TextAndImage = 3,
		None = 4,
	}

	internal enum LineKind
	{
		General = 0,
		Left = 1,
		Center = 2,
		Right = 3,
		Justify = 4
	}

	[Flags]
	internal enum StyleFlags
	{
		None = 0,
		Background = 1,
		Border = 2,
		Content = 4,
		/// <summary>
		/// All is 255, which sets every bit of the low byte, so it covers 1, 2 and 4 plus five
		/// unnamed bits.
		/// </summary>
		All = 255
	}

	internal enum TextAlign
	{
		Clip = 0,
		Scale = 1,
		Stretch = 2,
		Tile = 3,
		Hide = 4
	}

	internal enum ShadowKind
	{
		Normal = 0,
		Up = 1,
		Down = 2
	}
}
