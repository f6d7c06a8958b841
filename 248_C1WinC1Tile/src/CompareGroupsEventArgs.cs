using System;

namespace C1.Win.C1Tile {
	/// <summary>
	/// Provides data for the <see cref="TileControl.CompareGroups"/> event.
	/// </summary>
	public class CompareGroupsEventArgs : EventArgs {

		/// <summary>
		/// Only the control fills the groups, through the internal setters. A handler reads them
		/// and writes only Result.
		/// </summary>
		private Group _group1 = null;
		private Group _group2 = null;
		/// <summary>
		/// Stays zero if the handler does not assign it, which reports the two groups as equal.
		/// </summary>
		private int _result = 0;

		/// <summary>
		/// Creates a new instance of the <see cref="CompareGroupsEventArgs"/> class. 
		/// </summary>
		public CompareGroupsEventArgs () {
		}

		/// <summary>
		/// Gets the first group item being compared.
		/// </summary>
		public Group Group1 {
			// Null until the control sets it before raising the event.
			get { return _group1; }
			internal set { _group1 = value; }
		}

		/// <summary>
		/// Gets the second group item being compared.
		/// </summary>
		public Group Group2 {
			get { return _group2; }
			internal set { _group2 = value; }
		}

		/// <summary>
		/// Gets or sets the result of the <see cref="TileControl.CompareGroups"/> event.
		/// </summary>
		public int Result {
			get { return _result; }
			set { _result = value; }
		}
	}
}
