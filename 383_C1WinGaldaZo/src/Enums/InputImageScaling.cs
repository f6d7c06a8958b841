namespace C1.Win.GaldaZo.Enums
{
	/// <summary>
	/// Specifies how an image is scaled.
	/// </summary>
	public enum InputImageScaling
	{
		/// <summary>
		/// The image is clipped.
		/// </summary>
		Clip = 0,
		/// <summary>
		/// The image is stretched.
		/// </summary>
		Stretch = 1,
		/// <summary>
		/// The image is scaled.
		/// </summary>
		Scale = 2,
		/// <summary>
		/// The image is tiled.
		/// </summary>
		Tile = 3,
		/// <summary>
		/// The image is tiled and stretched.
		/// </summary>
		TileStretch = 4,
		/// <summary>
		/// The image is tiled and stretched horizontally.
		/// </summary>
		TileStretchHorizontal = 5,
		/// <summary>
		/// The image is tiled and stretched vertically.
		/// </summary>
		TileStretchVertical = 6
	}
}
