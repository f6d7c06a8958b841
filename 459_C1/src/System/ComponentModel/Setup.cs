/*
 * Declares, under System.ComponentModel, a TypeConverterAttribute whose constructors accept an
 * optional converter type but store nothing, and an ITypeDescriptorContext class with only a
 * default constructor. It also defines UnboundRowStorage, a per-row map from column to cell value.
 */
using System;
using System.ComponentModel;


// TypeConverterAttribute
namespace System.ComponentModel
{
    public class TypeConverterAttribute : System.Attribute 
    {
        public TypeConverterAttribute() { }
        public TypeConverterAttribute(Type type) { }
    }
    public class ITypeDescriptorContext
    {
        public ITypeDescriptorContext() { }
    }
}
// FlexGrid
namespace C1.Xaml.FlexGrid
{
    internal class UnboundRowStorage : System.Collections.Generic.Dictionary<Column, object>
    {
        private Row _row;

        public UnboundRowStorage(Row row)
        {
            _row = row;
        }

        /// <summary>
        /// Returns true only when the stored entry changes, and false for an equal existing value.
        /// For data cells whose column DataType is set and is not object, a non-null value must
        /// pass col.TryChangeType, which may replace it, or nothing is stored. That conversion is
        /// skipped when the grid has an ItemsSource but the row has no DataItem.
        /// </summary>
        public bool SetValue(Column col, object value)
        {
            // skip if value already assigned
            object current;
            if (TryGetValue(col, out current))
            {
                if (object.Equals(current, value))
                {
                    return false;
                }
            }

            // make sure the new value matches the column type
            bool tryConvert = 
                _row.Rows.CellType == CellType.Cell && 
                col.Columns.CellType == CellType.Cell;
            if (_row.Rows.Grid.ItemsSource != null && _row.DataItem == null) // 26905
            {
                tryConvert = false;
            }

            if (tryConvert && value != null)
            {
                Type type = col.DataType;
                if (type != null && type != typeof(object))
                {
                    if (col.TryChangeType(ref value))
                    {
                        this[col] = value;
                        return true;
                    }
                    return false;
                }
            }

            // set the value
            this[col] = value;
            return true;
        }
    }
}
