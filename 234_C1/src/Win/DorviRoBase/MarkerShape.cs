// Written from its callers (stood in no part): the shapes PointMarker draws. The chart casts its
// SymbolShapeEnum to it, so each member keeps the value of the matching SymbolShapeEnum member.
namespace C1.Win.DorviRoBase
{
	internal enum MarkerShape
	{
		None = 0,
		Box = 1,
		Dot = 2,
		Triangle = 3,
		Diamond = 4,
		InvertedTriangle = 5,
		Star = 6,
		VerticalLine = 7,
		HorizontalLine = 8,
		Cross = 9,
		DiagonalCross = 10,
		Circle = 11,
		Square = 12,
		OpenTriangle = 13,
		OpenDiamond = 14,
		OpenInvertedTriangle = 15,
	}
}
