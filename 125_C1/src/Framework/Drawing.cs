/*
 * Defines small byte-backed enumerations for alignment, gradients, image placement and scaling,
 * style flags and text direction, so each value fits in one byte. Members without an explicit
 * value are numbered from zero in declaration order.
 */
using System;

namespace C1.Framework
{
	#region Shared Drawing import
	/// <summary>
	/// NotSet comes first, so it has the value zero, which is what a default-initialized Alignment
	/// holds.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Alignment : byte
	{
		/// <summary>Not set</summary>
		NotSet,
		/// <summary>Left or top</summary>
		Near,
		/// <summary>Right or bottom</summary>
		Far,
		/// <summary>Centered to each other</summary>
		Center,
		/// <summary>Fill the space</summary>
		Spread,
	}

	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum GradientMode : byte
	{
		None,
		Horizontal,
		Vertical,
		DiagonalDown,
		DiagonalUp,
		Radial,
	}

	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum ImageAlignment : byte            
	{
		LeftTop,
		CenterTop,
		RightTop,
		LeftCenter,
		CenterCenter,
		RightCenter,
		LeftBottom,
		CenterBottom,
		RightBottom,
	}

	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum ImageScaling : byte
	{
		Clip,
		Stretch,
		Scale,
		Tile,
		TileStretch,
		TileStretchHorizontal,
		TileStretchVertical,
		Hide,
	}

	/// <summary>
	/// The members are bit flags, so PageBreakBefore and PageBreakAfter combine to 0x03, and None
	/// (zero) means neither flag is set.
	/// </summary>
	[Flags, SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum StyleFlags : byte
	{
		None,
		PageBreakBefore = 0x01,
		PageBreakAfter = 0x02,
	}

	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum TextDirection : byte
	{
		Normal,
		Up,
		Down
	}
	#endregion
}
