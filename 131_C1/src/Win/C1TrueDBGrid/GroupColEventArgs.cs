using System;

namespace C1.Win.C1TrueDBGrid
{	
	/// <summary>
    /// Provides data for the <see cref="C1TrueDBGrid.FetchGroupFooterValue"/>,
    /// <see cref="C1TrueDBGrid.FetchGroupHeaderValue"/>, <see cref="C1TrueDBGrid.EmptyValue"/>,
    /// <see cref="C1TrueDBGrid.BeforeLabelRefilled"/> and <see cref="C1TrueDBGrid.AfterLabelRefilled"/> event.
	/// </summary>
	public class GroupColEventArgs : EventArgs
	{
		private int				_colIndex;
		private C1DataColumn	_datacolumn;

		/// <summary>
		/// Carries a data column rather than a display column, because group events work on data
		/// columns.
		/// </summary>
		internal GroupColEventArgs (int colindex, C1DataColumn dc)
		{
			_colIndex = colindex;
			_datacolumn = dc;
		}

		/// <summary>
		/// Gets the index of the column this event is being raised for.
		/// </summary>
		public int ColIndex
		{
			get
			{
				return _colIndex;
			}
		}

		/// <summary>
		/// Gets the data column this event is being raised for.
		/// </summary>
		public C1DataColumn DataColumn
		{
			get
			{
				return _datacolumn;
			}
		}
	}
}
