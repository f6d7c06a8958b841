using System;
using System.ComponentModel;

namespace C1.Data
{
	/// <summary>
	/// Provides data for the C1DataRow. RowChanged event.
	/// </summary>
	public class RowChangeEventArgs : EventArgs
	{
		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RowChangeEventArgs(C1DataTable rowset, C1DataRow row, Object[] values, DataRowActionEnum action, bool modified)
		{
			// This overload keeps an explicit value array, which ItemArray returns in place of the
			// row's own values.
			_viewSchema = rowset;
			_row = row;
			_values = values;
			_action = action;
			_isModified = modified;
		}

		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RowChangeEventArgs(C1DataTable rowset, C1DataRow row, DataRowActionEnum action, bool modified)
		{
			// No value array or parent row is stored here, so ParentRow is null and ItemArray
			// falls back to the row.
			_viewSchema = rowset;
			_row = row;
			_action = action;
			_isModified = modified;
		}

		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RowChangeEventArgs(C1DataTable rowset, C1DataRow row, C1DataRow parentRow, DataRowActionEnum action, bool modified)
		{
			// The parent row is kept without a value array, so ItemArray falls back to the row.
			_viewSchema = rowset;
			_row = row;
			_parentRow = parentRow;
			_action = action;
			_isModified = modified;
		}

		C1DataTable _viewSchema;
		/// <summary>
		/// The table containing the affected row.
		/// </summary>
		public C1DataTable DataTable 
		{
			get
			{
				return _viewSchema;
			}
		}

		C1DataRow _row;
		/// <summary>
		/// The C1DataRow affected by the change.
		/// </summary>
		public C1DataRow Row 
		{
			get 
			{
				return _row;
			}
		}

		C1DataRow _parentRow;
		/// <summary>
		/// The parent row of the affected row.
		/// </summary>
		public C1DataRow ParentRow
		{
			get 
			{
				return _parentRow;
			}
		}

		Object[] _values;
		/// <summary>
		/// The values of this row represented as an array.
		/// </summary>
		public Object[] ItemArray
		{
			get 
			{
				// Without a stored array the row's current values are returned, and null when
				// there is no row either.
				if (_values == null)
					if (_row != null)
						return _row.ItemArray;
					else
						return null;
				return _values;
			}
		}

		bool _isModified;
		/// <summary>
		/// Returns true if the row state (values) is different from original values it was updated, 
		/// false if the values of the row are not changed after update.
		/// </summary>
		public bool Modified 
		{
			get
			{
				return _isModified;
			}
		}

		DataRowActionEnum _action;
		/// <summary>
		/// The type of change that occurred.
		/// </summary>
		public DataRowActionEnum Action 
		{
			get
			{
				return _action;
			}
		}
	}
}
