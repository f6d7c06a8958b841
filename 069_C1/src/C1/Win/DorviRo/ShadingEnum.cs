namespace C1.Win.DorviRo
{
	/// <summary>
	/// Enumeration values that can be assigned to the <see cref="Axis.ShadingStyle"/> property. 
	/// </summary>
	public enum ShadingEnum
	{
		/// <summary>
		/// No shading is used on the bands of the grid line placement created by the axis gridlines. 
		/// </summary>
		None,
		/// <summary>
		/// Light shading is used on alternate bands.
		/// </summary>
		ColorLight,
		/// <summary>
		/// Dark shading is used on alternate bands.
		/// </summary>
		ColorDark
	}
}
