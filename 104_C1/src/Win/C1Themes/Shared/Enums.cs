using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Win.C1Themes.Shared
{
	//Dock sizing modes
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Dock_SizeMode
	{
		/// <summary>
		/// Normal is 0 and therefore the value of an unset field.
		/// </summary>
		Normal,
		Fit,
		FillToEnd
	}

	//
	//Flex related enums
	//
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_BorderDirEnum : byte
	{
		/// <summary>
		/// This enum is stored in one byte, like the other Flex_ enums here, so values must fit 0
		/// to 255.
		/// </summary>
		Both,
		Horizontal,
		Vertical,
	}
	//Creates structure with types of C1tree border
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_BorderStyleEnum : byte
	{
		None,
		Flat,
		Double,
		Raised,
		Inset,
		Groove,
		Fillet,
		Dotted,
	}
	//Defines display options of items
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_DisplayEnum : byte
	{
		/// <summary>
		/// TextOnly is 0 and so the default. None is 4, not 0.
		/// </summary>
		TextOnly,
		ImageOnly,
		Overlay,
		Stack,
		None,
	}
	//Creates structure with types of focus rectangle
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_FocusRectEnum : byte
	{
		None,
		Light,
		Heavy,
		Solid,
		Raised,
		Inset,
	}
	//Creates structure with types of text direction
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_TextDirectionEnum : byte
	{
		Normal,
		Up,
		Down,
	}
	//Defines the available text effects of C1TextBox.
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_TextEffectEnum : byte
	{
		Flat,
		Raised,
		Inset
	}

	/// <summary>
	/// Not marked [Flags] and numbered 0 to 8 in order, so | does not combine styles: Lines |
	/// Symbols = 1 | 2 = 3, which is ButtonBar.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Flex_TreeStyleFlags : byte
	{
		None,
		Lines,
		Symbols,
		ButtonBar,
		Leaf,
		Complete,
		Simple,
		CompleteLeaf,
		SimpleLeaf,
	}
	//
	//Gauge
	//
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum C1GaugeBorderStyle
	{
		/// <summary>
		/// Same members and order as Gantt_ProgressLineStyle, from None = 0 to DashDotDot = 5.
		/// </summary>
		None,
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot
	}

	//
	// Map
	//
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum BackgroundGradient
	{
		None,
		Automatic,
		Silver,
		Blue,
		Gold,
		Olive,
		Vista
	}

	#region Map styles library
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum C1MapDashStyle
	{
		/// <summary>
		/// Solid is 0 here, but 1 in C1GaugeBorderStyle and Gantt_ProgressLineStyle, which start
		/// with None.
		/// </summary>
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot
	}

	/// <summary>
	/// Describes standard gradient modes for map library
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum C1MapGradientStyle
	{
		/// <summary>
		/// No gradient mode.
		/// </summary>
		None,
		/// <summary>
		/// From the left side to right side.
		/// </summary>
		Horizontal,
		/// <summary>
		/// From the left side and right side to center.
		/// </summary>
		HorizontalCenter,
		/// <summary>
		/// From the top side to bottom side.
		/// </summary>
		Vertical,
		/// <summary>
		/// From the top side and bottom side to center.
		/// </summary>
		VerticalCenter,
		/// <summary>
		/// From the northwest corner to southeast corner,
		/// </summary>
		Diagonal,
		/// <summary>
		/// From the corners to center.
		/// </summary>
		DiagonalCenter,
		/// <summary>
		/// From the northeast corner to southwest corner.
		/// </summary>
		DiagonalBack,
		/// <summary>
		/// From the corners to center.
		/// </summary>
		DiagonalBackCenter,
		/// <summary>
		/// From the center to the corners creating the visual effect of a spotlight.
		/// </summary>
		Radial,
		/// <summary>
		/// Like radial gradient but the brush first draws the color at each corner and places the center color at the center.
		/// </summary>
		FromCenter
	}
	#endregion

	#region Gantt

	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Gantt_BarShape
	{
		None,
		ThickBar,
		TopBar,
		MiddleBar,
		BottomBar,
		TopLine,
		MiddleLine,
		BottomLine,

		// features
		Frame,
		/// <summary>
		/// HalfFrame is 9, after Frame = 8.
		/// </summary>
		HalfFrame
	}

	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Gantt_HatchPattern
	{
		Empty,
		SolidBrush,
		Gradient,
		Percent25,
		Percent50,
		Percent70,
		ForwardDiagonal,
		BackwardDiagonal,
		DiagonalCross,
		Vertical,
		Horizontal,
		NarrowVertical,
		NarrowHorizontal,
		Confetti,
		ZigZag
	}

	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Gantt_ProgressLineStyle
	{
		None,
		Solid,
		Dash,
		Dot,
		DashDot,
		DashDotDot
	}

	#endregion

	/// <summary>
	/// Separate from C1.Win.C1List.Alignment, whose members and numbers differ. Here NotSet is 0.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Alignment : byte
	{
		NotSet,
		Near,
		Far,
		Center,
		Spread,
	}

	/// <summary>
	/// Same names and numbers as C1.Win.C1List.AlignHorzEnum, from General = 0 to Justify = 4, but
	/// a distinct type, so converting needs a cast.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum AlignHorzEnum
	{
		General,
		Near,
		Center,
		Far,
		Justify
	}

	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum AlignVertEnum
	{
		Top,
		Center,
		Bottom
	}

	/// <summary>
	/// Implicit values are Center 0, Stretch 1, Tile 2 and Fill 3. The C1List type of the same name
	/// uses 5, 7 and 8, so a numeric cast between the two changes the meaning.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum BackgroundPictureDrawModeEnum
	{
		Center,
		Stretch,
		Tile,
		Fill
	}

	/// <summary>
	/// Numbers 0 to 7 match C1.Win.C1List.BorderTypeEnum member for member.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum BorderType
	{
		None,
		Flat,
		Raised,
		Inset,
		Groove,
		Fillet,
		RaisedBevel,
		InsetBevel
	}

	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum ForegroundPicturePosition
	{
		Near,
		Far,
		LeftOfText,
		RightOfText,
		TopOfText,
		BottomOfText,
		PictureOnly,
		TextOnly
	}

	//
	// C1Button
	// 
	[SmartAssembly.Attributes.DoNotObfuscateType]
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

	//
	// chart
	//
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Chart_BorderStyleEnum
	{
		/// <summary>
		/// NotSet (0) and None (1) are distinct values.
		/// </summary>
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
		Opaque
	}

	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Chart_GradientStyleEnum
	{
		/// <summary>
		/// Same order and numbers as C1MapGradientStyle, from None = 0 to FromCenter = 10.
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

	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum Chart_RotationEnum
	{
		/// <summary>
		/// The value times 90 gives the angle in the name: Rotate270 is 3, and 3 × 90 = 270.
		/// </summary>
		Rotate0,
		Rotate90,
		Rotate180,
		Rotate270
	}

	/// <summary>
	/// Identifies the predefined style types for the checkbox control.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum CheckBoxStyleEnum
	{
		/// <summary>
		/// System default.
		/// </summary>
		System,
		/// <summary>
		/// Office2007Black.
		/// </summary>
		Office2007Black,
		/// <summary>
		/// Office2007Blue.
		/// </summary>
		Office2007Blue,
		/// <summary>
		/// Office2007Silver.
		/// </summary>
		Office2007Silver,
		/// <summary>
		/// Office2010Black.
		/// </summary>
		Office2010Black,
		/// <summary>
		/// Office2010Blue.
		/// </summary>
		Office2010Blue,
		/// <summary>
		/// Office2010Silver.
		/// </summary>
		Office2010Silver,
		/// <summary>
		/// Office2013.
		/// </summary>
		Office2013,
		/// <summary>
		/// Windows10.
		/// </summary>
		Windows10
	}
}
