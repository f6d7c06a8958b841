namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Specifies shapes of symbol markers 
	/// </summary>
	public enum SymbolShapeEnum
	{
		/// <summary>
		/// None.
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
		/// A triangle with pointed end up.
		/// </summary>
		Tri,
		/// <summary>
		/// A diamond.
		/// </summary>
		Diamond,
		/// <summary>
		/// A triangle with pointed end down.
		/// </summary>
		InvertedTri,
		/// <summary>
		/// A five-pointed star.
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
		/// An "X"-oriented cross.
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
		/// An unfilled triangle with pointed end up.
		/// </summary>
		OpenTri,
		/// <summary>
		/// An unfilled or open diamond.
		/// </summary>
		OpenDiamond,
		/// <summary>
		/// An unfilled triangle with pointed end down.
		/// </summary>
		OpenInvertedTri
	}
}
