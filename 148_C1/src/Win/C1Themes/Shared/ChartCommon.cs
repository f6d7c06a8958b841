/*
 * Declares chart enums for border style, gradient style and image alignment. Each starts at zero
 * with its first member, so NotSet, None and Hide are the defaults for unset fields.
 */
using System;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

#region ** Chart

namespace C1.Win.C1Themes.Shared
{
#pragma warning disable 1591 

	#region BorderStyle
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal enum Chart_BorderStyleEnum
	{
		NotSet,
		None,
		Empty,
		Solid,
		Raised,
		Inset,
		RaisedBevel,
		InsetBevel,
		Groove,
		Fillet,
		Double,
		Dashed,
		/// <summary>
		/// The trailing comma after Opaque adds no member, so Opaque stays the last value.
		/// </summary>
		Opaque,
	}
	#endregion


	#region GradientStyle
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal enum Chart_GradientStyleEnum
	{
		/// <summary>
		/// Has the same member order as C1MapGradientStyle, so members with equal names share equal
		/// integer values.
		/// </summary>
		None,
		Horizontal,
		HorizontalCenter,
		Vertical,
		VerticalCenter,
		Diagonal,
		DiagonalCenter,
		DiagonalBack,
		DiagonalBackCenter,
		Radial,
		FromCenter
	}
	#endregion

	#region C108779
	//Move from V2.0 (ChartBaseEnums.cs)
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal enum Chart_AlignImageEnum
	{
		Hide,
		Left,
		Right,
		Top,
		Bottom,
		Center,
		Scale,
		Stretch,
		Tile
	}
	#endregion
#pragma warning restore
}
#endregion
