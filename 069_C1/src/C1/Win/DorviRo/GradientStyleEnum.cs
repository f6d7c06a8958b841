namespace C1.Win.DorviRo
{
	/// <summary>
	/// Direction in which the gradient fill occurs.
	/// </summary>
	public enum GradientStyleEnum 
	{
		/// <summary>
		/// Effectively sets fill to solid
		/// </summary>
		None, 

		/// <summary>
		/// top to bottom gradient
		/// </summary>
		Horizontal,

		/// <summary>
		/// center to bottom, then to top gradient
		/// </summary>
		HorizontalCenter,

		/// <summary>
		/// left to right gradient
		/// </summary>
		Vertical,

		/// <summary>
		/// center to left, then to right gradient
		/// </summary>
		VerticalCenter,

		/// <summary>
		/// left-top to right-bottom gradient
		/// </summary>
		Diagonal,

		/// <summary>
		/// center to left-top to right-bottom gradient
		/// </summary>
		DiagonalCenter,

		/// <summary>
		/// left-bottom to right-top gradient
		/// </summary>
		DiagonalBack,

		/// <summary>
		/// center to left-bottom to right-top gradient
		/// </summary>
		DiagonalBackCenter,

		/// <summary>
		/// ellipse or radial defined by focus point
		/// </summary>
		Radial,

		/// <summary>
		/// radial from the center
		/// </summary>
		FromCenter
	}
}
