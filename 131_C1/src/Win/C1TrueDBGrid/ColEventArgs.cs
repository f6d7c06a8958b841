using System;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Contains data that provides the ColItemChanged and ColHeaderClick event.
	/// </summary>
	public class ColEventArgs : EventArgs
	{
		private int				_colIndex;
		private C1DisplayColumn	_dc;

		/// <summary>
		/// Both values are stored as given and are read-only afterwards, so handlers can inspect
		/// but not redirect the event.
		/// </summary>
		internal ColEventArgs (int colindex, C1DisplayColumn dc)
		{
			_colIndex = colindex;
			_dc = dc;
		}

		/// <summary>
		/// Gets the index of the column in the grid that the event
		/// originated from.
		/// </summary>
		public int ColIndex
		{
			get
			{
				return _colIndex;
			}
		}

		/// <summary>
		/// Gets the display column in the grid that the event originated from.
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
