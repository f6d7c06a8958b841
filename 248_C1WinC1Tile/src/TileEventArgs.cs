using System;

namespace C1.Win.C1Tile {
	/// <summary>
	/// Provides data for certain Tile events.
	/// </summary>
	public class TileEventArgs : EventArgs {
		/// <summary>
		/// Set once by the constructor and exposed read-only. A null tile is stored as given.
		/// </summary>
		private Tile _tile = null;

		/// <summary>
		/// Creates a new instance of the TileEventArgs class.
		/// </summary>
		/// <param name="tile">The tile referenced in the event.</param>
		public TileEventArgs(Tile tile) {
			_tile = tile;
		}

		/// <summary>
		/// Gets the <see cref="Tile"/> referenced in the event.
		/// </summary>
		public Tile Tile { get { return _tile; } }
	}
}
