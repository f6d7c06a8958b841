using System;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Contains data that provides the BeforeColUpdate event.
	/// </summary>
	public class BeforeColUpdateEventArgs : EventArgs
	{
		/// <summary>
		/// The index of the column being edited.
		/// </summary>
		private int _colIndex;

		/// <summary>
		/// The pre-edited value of the cell.
		/// </summary>
		private object _oldValue;

		/// <summary>
		/// Specifies whether the column change should be cancelled.
		/// </summary>
		private bool _cancel;

		/// <summary>
		/// The display column that is being edited.
		/// </summary>
		private C1DisplayColumn _dc;
		
		/// <summary>
		/// Stores the index and column as given; Cancel starts false, so the edit proceeds unless a
		/// handler sets it.
		/// </summary>
		internal BeforeColUpdateEventArgs(int colindex, object old, C1DisplayColumn dc)
		{
			// The index is copied as passed; the constructor does not check it against the grid's
			// column count.
			_colIndex = colindex;
			_oldValue = old;
			_dc = dc;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the column change should be 
		/// cancelled.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return _cancel;
			}
			set
			{
				_cancel = value;
			}
		}

		/// <summary>
		/// Gets or sets the pre-edited value of the cell.
		/// </summary>
		public object OldValue
		{
			get
			{
				return _oldValue;
			}
			set
			{
				_oldValue = value;
			}
		}

		/// <summary>
		/// Gets the index of the column being edited.
		/// </summary>
		public int ColIndex
		{
			get
			{
				return _colIndex;
			}
		}

		/// <summary>
		/// Gets the display column that is being edited.
		/// </summary>
		public C1DisplayColumn Column 
		{
			get
			{
				return _dc;
			}
		}
	}
}
