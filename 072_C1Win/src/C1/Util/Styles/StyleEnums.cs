using System;

namespace C1.Util.Styles
{
	/// <summary>Specifies the horizontal text alignment.</summary>
	public enum AlignHorzEnum
	{
		/// <summary>
		/// Target of the casts in the 3D Style wrapper; adding, removing or renumbering a member
		/// here breaks the matching public enum.
		/// </summary>
		General = 0,
		Near = 1,
		Center = 2,
		Far = 3,
		Justify = 4,
	}

	/// <summary>Specifies the image alignment.</summary>
	public enum AlignImageEnum
	{
		Hide = 0,
		Left = 1,
		Right = 2,
		Top = 3,
		Bottom = 4,
		Center = 5,
		Scale = 6,
		Stretch = 7,
		Tile = 8,
	}

	/// <summary>Specifies the vertical text alignment.</summary>
	public enum AlignVertEnum
	{
		Top = 0,
		Center = 1,
		Bottom = 2,
	}

	/// <summary>Specifies the gradient style.</summary>
	public enum GradientStyleEnum
	{
		None = 0,
		Horizontal = 1,
		HorizontalCenter = 2,
		Vertical = 3,
		VerticalCenter = 4,
		Diagonal = 5,
		DiagonalCenter = 6,
		DiagonalBack = 7,
		DiagonalBackCenter = 8,
		Radial = 9,
		FromCenter = 10,
	}

	/// <summary>Specifies the text rotation.</summary>
	public enum RotationEnum
	{
		Rotate0 = 0,
		Rotate90 = 1,
		Rotate180 = 2,
		Rotate270 = 3,
	}

	/// <summary>Specifies a style attribute.</summary>
	public enum StyleAttributesEnum
	{
		/// <summary>
		/// Each member names one style attribute, including the BackColor2, GradientStyle and
		/// HatchStyle attributes that the 3D Style exposes.
		/// </summary>
		BackColor = 0,
		ForeColor = 1,
		Opaque = 2,
		Font = 3,
		Trimming = 4,
		Wrap = 5,
		Margins = 6,
		Padding = 7,
		Border = 8,
		AlignHorz = 9,
		AlignVert = 10,
		AlignImage = 11,
		Spacing = 12,
		Rotation = 13,
		BackColor2 = 14,
		GradientStyle = 15,
		HatchStyle = 16,
	}

	/// <summary>Represents the method that handles style events.</summary>
	public delegate void StyleEventHandler(object sender, StyleEventArgs e);
}

namespace C1.Util.Styles.Borders
{
	/// <summary>Specifies the border style.</summary>
	public enum BorderStyleEnum
	{
		/// <summary>
		/// Shares its numbering with the other two BorderStyleEnum declarations.
		/// </summary>
		NotSet = 0,
		None = 1,
		Empty = 2,
		Solid = 3,
		Raised = 4,
		Inset = 5,
		RaisedBevel = 6,
		InsetBevel = 7,
		Groove = 8,
		Fillet = 9,
		Double = 10,
		Dashed = 11,
	}
}
