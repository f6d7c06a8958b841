namespace C1.Win.GaldaZo.Enums
{
	/// <summary>
	/// Specifies the layout of a background image.
	/// </summary>
	public enum InputImageLayout
	{
		/// <summary>
		/// No layout.
		/// </summary>
		None = 0,
		/// <summary>
		/// The image is tiled.
		/// </summary>
		Tile = 1,
		/// <summary>
		/// The image is centered.
		/// </summary>
		Center = 2,
		/// <summary>
		/// The image is stretched.
		/// </summary>
		Stretch = 3,
		/// <summary>
		/// The image is zoomed.
		/// </summary>
		Zoom = 4,
		/// <summary>
		/// The image is tiled and stretched.
		/// </summary>
		TileStretch = 5
	}
}
