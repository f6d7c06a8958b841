/*
 * Bit flags, one per layout property, that combine to exclude several properties at once.
 */
using System;

namespace C1.Win.GaldaZo.Enums
{
	[Flags]
	internal enum ExcludedProperties
	{
		None = 0,
		Height = 1,
		Width = 2,
		Padding = 4,
		Break = 8,
		TabStop = 16,
		Text = 32,
		Font = 64,
		Data = 128
	}
}
