/*
 * Keeps a row's cell values by column and stores new values, converting them to the column's data
 * type for data cells.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace C1.WPF.FlexGrid
{
    internal class UnboundRowStorage : Dictionary<Column, object>
    {
        Row _row;
        public UnboundRowStorage(Row row)
        {
            _row = row;
        }
        public bool SetValue(Column col, object value)
        {
            object old;
            if (TryGetValue(col, out old) && object.Equals(old, value))
            {
                // A value equal to the stored one is not a change, so the method returns false.
                return false;
            }

            bool converValue = _row.Rows.CellType == CellType.Cell
                && col.Columns.CellType == CellType.Cell;

            if (_row.Rows.Grid.ItemsSource != null && _row.DataItem == null)
            {
                // A row with no data item in a bound grid keeps the value as given.
                converValue = false;
            }

            if (converValue && value != null)
            {
                Type dataType = col.DataType;
                if (dataType != null && dataType != typeof(object))
                {
                    if (col.TryChangeType(ref value))
                    {
                        this[col] = value;
                        return true;
                    }
                    else
                    {
                        // If conversion fails, the old value stays and false is returned.
                        return false;
                    }
                }
            }

            // Null values, header cells and columns typed as object or with no type are stored as
            // given.
            this[col] = value;
            return true;
        }
    }
}
