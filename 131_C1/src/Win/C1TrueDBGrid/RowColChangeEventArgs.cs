using System;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Contains data that provides the RowColChange event.
	/// </summary>
	public class RowColChangeEventArgs : EventArgs
	{
		/// <summary>
		/// The index of the row that had focus previously to the event firing.
		/// </summary>
		private int _lastRow;

		/// <summary>
		/// The index of the column that had focus previously to the event firing.
		/// </summary>
		private int _lastCol;

		
		/// <summary>
		/// Holds the position before the move; the new position is read from the grid itself.
		/// </summary>
		internal RowColChangeEventArgs(int row, int col)
		{
			_lastRow = row;
			_lastCol = col;
		}


		/// <summary>
		/// Gets the index of the row that had focus previously to the
		/// event firing.
		/// </summary>
		public int LastRow
		{
			get
			{
				return _lastRow;
			}
		}


		/// <summary>
		/// Gets the index of the column that had focus previously to the
		/// event firing.
		/// </summary>
		public int LastCol
		{
			get
			{
				return _lastCol;
			}
		}
	}
}
