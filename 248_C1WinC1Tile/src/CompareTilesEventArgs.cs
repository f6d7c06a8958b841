using System;

namespace C1.Win.C1Tile {
	/// <summary>
	/// Provides data for the <see cref="TileControl.CompareTiles"/> and <see cref="Group.CompareTiles"/> events.
	/// </summary>
	public class CompareTilesEventArgs : EventArgs {

		/// <summary>
		/// Tile1 and Tile2 are set internally before the event is raised. A handler cannot replace
		/// them.
		/// </summary>
		private Tile _tile1 = null;
		private Tile _tile2 = null;
		/// <summary>
		/// Zero by default, so a handler that does not assign Result reports the tiles as equal.
		/// Only the sign is described in the remarks below.
		/// </summary>
		private int _result = 0;

		/// <summary>
		/// Creates a new instance of the <see cref="CompareTilesEventArgs"/> class. 
		/// </summary>
		public CompareTilesEventArgs () {
		}

		/// <summary>
		/// Gets the first tile item (being compared).
		/// </summary>
		public Tile Tile1 {
			// Null on an instance built with the public constructor until the control assigns it.
			get { return _tile1; }
			internal set { _tile1 = value; }
		}

		/// <summary>
		/// Gets the second tile item (being compared).
		/// </summary>
		public Tile Tile2 {
			get { return _tile2; }
			internal set { _tile2 = value; }
		}

		/// <summary>
		/// Gets or sets the result of the comparison.
		/// </summary>
		/// <remarks>
		/// Assign positive value to indicate that <see cref="Tile1"/> is "larger" than <see cref="Tile2"/>;
		/// assign negative value to indicate that <see cref="Tile1"/> is "smaller" than <see cref="Tile2"/>;
		/// assign zero value to indicate that <see cref="Tile1"/> is the same as <see cref="Tile2"/>.
		/// </remarks>
		public int Result {
			get { return _result; }
			set { _result = value; }
		}
	}
}
