using System;

namespace C1.Win.C1Tile {
	/// <summary>
	/// Provides data for the <see cref="TileControl.FilterItem"/> event.
	/// </summary>
	public class FilterItemEventArgs : EventArgs {
		
		/// <summary>
		/// Item is set internally for each data record. Skip starts false, so a record is kept
		/// unless a handler opts out.
		/// </summary>
		private object _item = null;
		/// <summary>
		/// Only the value read back after the handler returns matters, so the last assignment wins.
		/// </summary>
		private bool _skip = false;

		/// <summary>
		/// Creates a new instance of the <see cref="FilterItemEventArgs"/> class. 
		/// </summary>
		public FilterItemEventArgs () {
		}

		/// <summary>
		/// Gets the current data item to filter.
		/// </summary>
		public object Item {
			// Can hold any object type, including null, as supplied by the data source.
			get { return _item; }
			internal set { _item = value; }
		}

		/// <summary>
		/// Gets or sets whether the current item is to be skipped during data operations (<c>true</c>) or processed (<c>false</c>).
		/// </summary>
		/// <remarks>
		/// Use this property to programmatically control whether or not the current
		/// data record is present.
		/// </remarks>
		public bool Skip {
			get { return _skip; }
			set { _skip = value; }
		}
	}
}
