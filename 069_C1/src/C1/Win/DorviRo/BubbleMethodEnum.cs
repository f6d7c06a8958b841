namespace C1.Win.DorviRo
{
	#region BubbleMethodEnum

	/// <summary>
	/// Defines how to draw the radius of bubble plots.
	/// </summary>
	public enum BubbleMethodEnum
	{
		/// <summary>
		/// Diameter - use diameter 'rasterized' for radius.
		/// </summary>
		Diameter,
		/// <summary>
		/// Area - Use a square-root function to compute radius which will produce visulaly correct scaling.
		/// </summary>
		Area
	}

	#endregion
}
