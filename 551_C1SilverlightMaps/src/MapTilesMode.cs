using C1.Silverlight.Maps;

namespace C1.Silverlight.Maps
{
	/// <summary>
	/// Specifies the <see cref="C1Map"/>'s tile.
	/// </summary>
	public enum MapTilesMode
	{
		/// <summary>
		/// Specifies the <see cref="C1Map"/> to load tile images during mouse click.
		/// </summary>
		Native,
		/// <summary>
		/// Specifies the <see cref="C1Map"/> to load tile images when mouse hover.
		/// </summary>
		DeepZoom
	}
}
