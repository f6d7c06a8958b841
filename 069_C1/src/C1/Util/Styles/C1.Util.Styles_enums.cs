namespace C1.Util.Styles
{
	/// <summary>
	/// Horizontal alignment of style content.
	/// </summary>
	public enum AlignHorzEnum
	{
		General = 0,
		Near = 1,
		Center = 2,
		Far = 3,
		Justify = 4,
	}

	/// <summary>
	/// Alignment of an image within style content.
	/// </summary>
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

	/// <summary>
	/// Vertical alignment of style content.
	/// </summary>
	public enum AlignVertEnum
	{
		Top = 0,
		Center = 1,
		Bottom = 2,
	}

	/// <summary>
	/// Direction in which the gradient fill occurs.
	/// </summary>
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

	/// <summary>
	/// Rotation of style content.
	/// </summary>
	public enum RotationEnum
	{
		Rotate0 = 0,
		Rotate90 = 1,
		Rotate180 = 2,
		Rotate270 = 3,
	}

	/// <summary>
	/// Attributes a style can hold.
	/// </summary>
	public enum StyleAttributesEnum
	{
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
}

namespace C1.Util.Styles.Borders
{
	/// <summary>
	/// Border styles.
	/// </summary>
	public enum BorderStyleEnum
	{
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
