namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Available symbol shapes for ChartDataSeries.
	/// </summary>
	public enum SymbolShapeEnum{
		/// <summary>
		/// No symbol shape.
		/// </summary>
		None, 
	
		/// <summary>
		/// Solid square.
		/// </summary>
		Box, 
		
		/// <summary>
		/// Solid dot circle.
		/// </summary>
		Dot, 
		
		/// <summary>
		/// Solid isoceles triangle pointing up.
		/// </summary>
		Tri, 
		
		/// <summary>
		/// Solid diamond square (rotated 45).
		/// </summary>
		Diamond, 
		
		/// <summary>
		/// Solid inverted isoceles triangle (pointing down).
		/// </summary>
		InvertedTri, 
		
		/// <summary>
		/// Star shape.
		/// </summary>
		Star, 
		
		/// <summary>
		/// Vertical line.
		/// </summary>
		VerticalLine,
		
		/// <summary>
		/// Horizontal line.
		/// </summary>
		HorizontalLine,
		
		/// <summary>
		/// Cross.
		/// </summary>
		Cross, 
		
		/// <summary>
		/// Diagonal cross.
		/// </summary>
		DiagCross, 
		
		/// <summary>
		/// Open circle.
		/// </summary>
		Circle, 
		
		/// <summary>
		/// Open square.
		/// </summary>
		Square, 
		
		/// <summary>
		/// Open triangle.
		/// </summary>
		OpenTri, 
		
		/// <summary>
		/// Open diamond (rotated 45).
		/// </summary>
		OpenDiamond, 
		
		/// <summary>
		/// Open inverted triangle.
		/// </summary>
		OpenInvertedTri 
	};
}
