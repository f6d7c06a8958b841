namespace C1.Win.DorviRo
{
	/// <summary>
	/// Describes the types that are used to Fill interior of a DorviRo type.
	/// </summary>
	public enum FillTypeEnum 
	{
		/// <summary>
		/// Simple Solid color fill.
		/// </summary>
		SolidColor,
		/// <summary>
		/// Gradient color fill.
		/// </summary>
		Gradient,
		/// <summary>
		/// Hatch fill.
		/// </summary>
		Hatch,
		/// <summary>
		/// Texture fill.
		/// </summary>
		Texture
	}
}
