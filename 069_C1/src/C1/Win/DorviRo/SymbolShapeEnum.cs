namespace C1.Win.DorviRo
{
	/// <summary>
	/// Specifies shape of symbol markers 
	/// </summary>
	public enum SymbolShapeEnum
	{
		/// <summary>
		/// None of the default shapes.
		/// </summary>
		None,				
		/// <summary>
		/// A square.
		/// </summary>
		Box,
		/// <summary>
		/// A circle.
		/// </summary>
		Dot,
		/// <summary>
		/// An upward-facing triangle.
		/// </summary>
		Tri,
		/// <summary>
		/// A diamond.
		/// </summary>
		Diamond,
		/// <summary>
		/// A downward-facing triangle.
		/// </summary>
		InvertedTri,
		/// <summary>
		/// A star.
		/// </summary>
		Star,
		/// <summary>
		/// A vertical line.
		/// </summary>
		VerticalLine,
		/// <summary>
		/// A horizontal line.
		/// </summary>
		HorizontalLine,
		/// <summary>
		/// A "+"-oriented cross.
		/// </summary>
		Cross,
		/// <summary>
		/// A "X"-oriented cross.
		/// </summary>
		DiagCross,
		/// <summary>
		/// A circle.
		/// </summary>
		Circle,
		/// <summary>
		/// A square.
		/// </summary>
		Square,
		/// <summary>
		/// An upward-facing, unfilled triangle.
		/// </summary>
		OpenTri,
		/// <summary>
		/// An unfilled or open diamond.
		/// </summary>
		OpenDiamond,
		/// <summary>
		/// A downward-facing, unfilled triangle.
		/// </summary>
		OpenInvertedTri
	}
}
