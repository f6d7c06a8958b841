// Written from their callers (they stood in no part): enumerations the 3D chart's labels, legend, contours and
// interaction name.
namespace C1.Win.VeldeRix
{
	/// <summary>Specifies where a label stands around its attachment point.</summary>
	public enum LabelCompassEnum
	{
		North = 0,
		NorthEast = 1,
		East = 2,
		SouthEast = 3,
		South = 4,
		SouthWest = 5,
		West = 6,
		NorthWest = 7,
	}

	/// <summary>Specifies the separator between the range values of a stepped legend.</summary>
	public enum LegendSeparatorEnum
	{
		Ellipsis = 0,
		Dash = 1,
	}

	/// <summary>Specifies how contours are computed.</summary>
	public enum ContourMethodEnum
	{
		Default = 0,
		MarchingSquares = 1,
		Triangles = 2,
	}

	/// <summary>The kind of input event an interaction event map answers.</summary>
	internal enum EventKind
	{
		MouseDown,
		MouseUp,
		MouseMove,
		KeyPress,
		MouseKeyPress,
	}
}
