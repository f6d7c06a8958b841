using System.Windows.Forms;

namespace C1.FlexMap
{
	/// <summary>
	/// Represents base class to provide map tiles to FlexMap control.
	/// </summary>
	public interface ITileSource
	{
		/// <summary>
		/// Returns a tile for x, y coordinates.
		/// </summary>
		/// <param name="level">The map zoom level.</param>
		/// <param name="x">The tile index within a map by X axis.</param>
		/// <param name="y">The tile index within a map by Y axis.</param>
		/// <param name="uri" />
		/// <param name="image"></param>
		/// <returns>
		/// An object containing tile.
		/// </returns>
		void GetTile(int level, int x, int y, out string uri, out object image);

		/// <summary>
		/// Gets tile width in pixels.
		/// </summary>
		int TileWidth { get; }

		/// <summary>
		/// Gets tile height in pixels.
		/// </summary>
		int TileHeight { get; }
	}
}
