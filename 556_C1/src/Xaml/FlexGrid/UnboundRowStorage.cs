/*
 * Keeps a row's cell values keyed by column; SetValue returns false when the stored value already
 * equals the new one or type conversion fails, and true after storing.
 */
using System;
using System.Collections.Generic;

namespace C1.Xaml.FlexGrid
{
	internal class UnboundRowStorage : Dictionary<Column, Object>
	{
		Row _row;

		public UnboundRowStorage(Row row)
		{
			_row = row;
		}

		public bool SetValue(Column col, object value)
		{
			object currentValue;
			if (this.TryGetValue(col, out currentValue) && object.Equals(currentValue, value))
			{
				return false;
			}
			var shouldWrite = _row.Rows.CellType == CellType.Cell && col.Columns.CellType == CellType.Cell;
			if (_row.Rows.Grid.ItemsSource != null && _row.DataItem == null)
			{
				shouldWrite = false;
			}
			// Conversion applies only to non-null values in data cells whose column has a specific
			// DataType; otherwise the value is stored as given.
			if (shouldWrite && value != null)
			{
				var type = col.DataType;
				if (type != null && type != typeof(object))
				{
					if (col.TryChangeType(ref value))
					{
						this[col] = value;
						return true;
					}
					else
					{
						return false;
					}
				}
			}
			this[col] = value;
			return true;
		}
	}
}
