using System;
using System.Collections;

namespace C1.Data
{
	/// <summary>
	/// Custom comparer for DataItem objects. It uses KeyValue.
	/// </summary>
	internal class RowComparer : IComparer
	{
		#region ** fields

		ItemBindingList _rows;
		RowsetField[] _cols;
		SortColumnCollection _cult;

		#endregion

		/// <summary>
		/// A null column list means compare on every column of the table.
		/// </summary>
		internal RowComparer(ItemBindingList rows, RowsetField[] cols)
		{
			_rows = rows;
			_cols = cols;

			// added this (TFS 39182)
			if (_cols == null)
				_cols = _rows.GetTable().GetColumns();
		}

		/// <summary>
		/// Sets the sort options to be used in comparisons.
		/// </summary>
		internal void SetSortOptions(SortColumnCollection cult)
		{
			_cult = cult;
		}

		#region ** IComparer

		public int Compare(object x, object y)
		{
			DataItem ri = x as DataItem; DataItem rj = y as DataItem;

			// Each side may be a DataItem or a raw key array, so the same comparer serves both
			// sorting rows and binary-searching for keys.
			KeyValue c1 =
				(ri != null)
				? new KeyValue(ri, _cols)
				: new KeyValue((object[])x, _rows.GetTable()); // passing the table to use matching row when multiple pk's are used (case #19409)

			KeyValue c2 =
				(rj != null)
				? new KeyValue(rj, _cols)
				: new KeyValue((object[])y, _rows.GetTable()); // passing the table to use matching row when multiple pk's are used (case #19409)

			// cannot compare =)
			if ((c1.Count == 0) || (c2.Count != c1.Count))
				return 0;

			// set sort options to be used for comparisons
			if (_cult != null)
			{
				c1.SetSortOptions(_cult);
				c2.SetSortOptions(_cult);
			}

			return c1.CompareTo(c2);
		}

		#endregion
	}
}
