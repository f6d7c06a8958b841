// Written from their callers (they stand in no part): the enums the 2D chart's classes switch on. Each holds the
// members its callers name; where a value is cast to or from GDI+ or another enum, it keeps that value.
namespace C1.Win.DorviRo
{
	/// <summary>
	/// The hatch pattern of a style's background. The chart's public Style casts it to and from
	/// C1.Util.Styles.HatchStyleEnum, whose members keep GDI+'s HatchStyle values; None (no hatch) lies outside them.
	/// </summary>
	public enum HatchStyleEnum
	{
		None = -1,
		Horizontal = 0, Vertical = 1, ForwardDiagonal = 2, BackwardDiagonal = 3, Cross = 4, DiagonalCross = 5,
		Percent05 = 6, Percent10 = 7, Percent20 = 8, Percent25 = 9, Percent30 = 10, Percent40 = 11, Percent50 = 12,
		Percent60 = 13, Percent70 = 14, Percent75 = 15, Percent80 = 16, Percent90 = 17, LightDownwardDiagonal = 18,
		LightUpwardDiagonal = 19, DarkDownwardDiagonal = 20, DarkUpwardDiagonal = 21, WideDownwardDiagonal = 22,
		WideUpwardDiagonal = 23, LightVertical = 24, LightHorizontal = 25, NarrowVertical = 26, NarrowHorizontal = 27,
		DarkVertical = 28, DarkHorizontal = 29, DashedDownwardDiagonal = 30, DashedUpwardDiagonal = 31,
		DashedHorizontal = 32, DashedVertical = 33, SmallConfetti = 34, LargeConfetti = 35, ZigZag = 36, Wave = 37,
		DiagonalBrick = 38, HorizontalBrick = 39, Weave = 40, Plaid = 41, Divot = 42, DottedGrid = 43,
		DottedDiamond = 44, Shingle = 45, Trellis = 46, Sphere = 47, SmallGrid = 48, SmallCheckerBoard = 49,
		LargeCheckerBoard = 50, OutlinedDiamond = 51, SolidDiamond = 52
	}

	/// <summary>
	/// The shape bars are drawn with.
	/// </summary>
	public enum BarAppearanceEnum
	{
		Default,
		Rectangle,
		Cylinder,
		Cone,
		Pyramid,
		Overlapped
	}

	/// <summary>
	/// Where a label sits relative to the point it is attached to.
	/// </summary>
	public enum LabelCompassEnum
	{
		North,
		South,
		East,
		West,
		NorthEast,
		NorthWest,
		SouthEast,
		SouthWest,
		Auto,
		Radial,
		Orthogonal
	}

	/// <summary>
	/// The face of a 3D figure a shade is computed for: the top and bottom faces (Y), the side faces (X).
	/// </summary>
	internal enum ShadeDirection
	{
		X,
		Y,
		Top,
		Side,
		DiagonalDown
	}

	/// <summary>
	/// The part of an axis scroll bar that a point hits.
	/// </summary>
	internal enum ScrollHitArea
	{
		None,
		DecreaseButton,
		IncreaseButton,
		LargeDecrease,
		LargeIncrease,
		Thumb,
		ScaleButton
	}
	/// <summary>
	/// When data is highlighted: never, when the mouse is over it, or when it is clicked.
	/// </summary>
	public enum HighlightActivationEnum
	{
		Disabled,
		MouseOver,
		Click
	}

	/// <summary>
	/// The parts of a series' or point's appearance that a highlight changes (combinable).
	/// </summary>
	[System.Flags]
	public enum DataAppearanceEnum
	{
		SymbolSize = 0x1,
		SymbolColor = 0x2,
		SymbolShape = 0x4,
		SymbolOutlineColor = 0x8,
		LineColor = 0x10,
		LineThickness = 0x20,
		LinePattern = 0x40,
		FillColor1 = 0x80,
		FillColor2 = 0x100,
		FillAlpha = 0x200,
		FillType = 0x400,
		FillGradientStyle = 0x800,
		FillHatchStyle = 0x1000,
		FillImage = 0x2000,
		Offset = 0x4000
	}
}
