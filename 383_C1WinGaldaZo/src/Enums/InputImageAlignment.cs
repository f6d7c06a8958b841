namespace C1.Win.GaldaZo.Enums
{
	/// <summary>
	/// Specifies the alignment of an image.
	/// </summary>
	public enum InputImageAlignment
	{
		/// <summary>
		/// Top left.
		/// </summary>
		TopLeft = 0,
		/// <summary>
		/// Top center.
		/// </summary>
		TopCenter = 1,
		/// <summary>
		/// Top right.
		/// </summary>
		TopRight = 2,
		/// <summary>
		/// Middle left.
		/// </summary>
		MiddleLeft = 3,
		/// <summary>
		/// Middle center.
		/// </summary>
		MiddleCenter = 4,
		/// <summary>
		/// Middle right.
		/// </summary>
		MiddleRight = 5,
		/// <summary>
		/// Bottom left.
		/// </summary>
		BottomLeft = 6,
		/// <summary>
		/// Bottom center.
		/// </summary>
		BottomCenter = 7,
		/// <summary>
		/// Bottom right.
		/// </summary>
		BottomRight = 8
	}
}
