// Written from its callers (C1TileView, C1TileViewItem and its TiledStates visual states): no part holds it.
namespace C1.Xaml.TileView
{
    /// <summary>
    /// How a tile shows: among the tiles, as the one maximized tile, or as one of the minimized tiles beside it.
    /// </summary>
    public enum TiledState
    {
        /// <summary>Laid out among the other tiles.</summary>
        Tiled,
        /// <summary>The tile that takes the most room.</summary>
        Maximized,
        /// <summary>A small tile beside the maximized one.</summary>
        Minimized,
    }
}
