namespace C1.Win.DorviRo
{
	/// <summary>
	/// Controls twist (rotation) about a three-dimensional chart's X and Y axes.
	/// </summary>
	public enum RotationEnum
	{
		/// <summary>
		/// Don't rotate 3D chart.
		/// </summary>
		Rotate0,
		/// <summary>
		/// Rotate 3D chart 90 degrees clockwise.
		/// </summary>
		Rotate90,
		/// <summary>
		/// Rotate 3D chart 180 degrees
		/// </summary>
		Rotate180,
		/// <summary>
		/// Rotate 3D chart 90 degrees counterclockwise.
		/// </summary>
		Rotate270
	}
}
