/*
 * Chooses and runs per-column strategies that read one cell's export value from a grid row.
 * ColumnValueAccessorFactory picks the strategy from the column type. Every accessor is read
 * through ColumnValueAccessor.ReadValue, which handles header rows itself and otherwise defers to
 * the subclass's ReadValueImpl. Any exception during a read becomes a null value, so one failing
 * cell does not stop the caller.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;

namespace C1.WPF.DataGrid.Excel
{
    internal static class ColumnValueAccessorFactory
    {
        /// <summary>
        /// Combo box columns are tested before image columns, and anything else falls back to the
        /// raw cell value, so this method never returns null.
        /// </summary>
        public static ColumnValueAccessor CreateAccessor(DataGridColumn column)
        {
            // Combo box columns export the result of GetCellText rather than GetCellValue.
            if (column is DataGridComboBoxColumn)
            {
                return new CellTextColumnValueAccessor(column);
            }
            DataGridImageColumn imageColumn;
            if ((imageColumn = column as DataGridImageColumn) != null)
            {
                return new ImageColumnValueAccessor(imageColumn);
            }
            return new CellValueColumnValueAccessor(column);
        }
    }

    internal abstract class ColumnValueAccessor : DependencyObject
    {
        public ColumnValueAccessor(DataGridColumn column)
        {
            _column = column;
        }

        protected abstract object ReadValueImpl(DataGridRow row);

        public DataGridColumn Column { get { return _column; } }

        /// <summary>
        /// Header rows are read through the grid's row/column indexer instead of the subclass, so
        /// ReadValueImpl only sees other row kinds; the catch swallows every exception and returns
        /// null.
        /// </summary>
        public object ReadValue(DataGridRow row)
        {
            try
            {
                if (row is DataGridColumnHeaderRow)
                {
                    return row.DataGrid[row, this.Column].Value;
                }
                else
                {
                    return ReadValueImpl(row);
                }

            }
            catch
            {
                return null;
            }
        }

        private readonly DataGridColumn _column;
    }

    internal abstract class BoundColumnValueAccessor : ColumnValueAccessor
    {
        public BoundColumnValueAccessor(DataGridBoundColumn column)
            : base(column)
        {
            _column = column;
        }

        /// <summary>
        /// Hides the base Column with the same column typed as DataGridBoundColumn, which gives
        /// subclasses access to its Binding.
        /// </summary>
        public new DataGridBoundColumn Column { get { return _column; } }

        private readonly DataGridBoundColumn _column;
    }

    internal class CellTextColumnValueAccessor : ColumnValueAccessor
    {
        public CellTextColumnValueAccessor(DataGridColumn column)
            : base(column)
        {
        }

        protected override object ReadValueImpl(DataGridRow row)
        {
            return this.Column.GetCellText(row);
        }
    }

    internal class CellValueColumnValueAccessor : ColumnValueAccessor
    {
        public CellValueColumnValueAccessor(DataGridColumn column)
            : base(column)
        {
        }

        protected override object ReadValueImpl(DataGridRow row)
        {
            return this.Column.GetCellValue(row);
        }
    }

    internal class DummyColumnValueAccessor : ColumnValueAccessor
    {
        public DummyColumnValueAccessor(DataGridColumn column)
            : base(column)
        {
        }

        /// <summary>
        /// Yields null for every row.
        /// </summary>
        protected override object ReadValueImpl(DataGridRow row)
        {
            return null;
        }
    }

    internal class ImageColumnValueAccessor : BoundColumnValueAccessor
    {
        public ImageColumnValueAccessor(DataGridImageColumn column)
            : base(column)
        {
        }

        /// <summary>
        /// Runs the binding's converter on the raw cell value with ImageSource as target type and
        /// the current thread culture; with no binding or no converter the raw value is returned as
        /// is.
        /// </summary>
        protected override object ReadValueImpl(DataGridRow row)
        {
            var value = Column.GetCellValue(row);
            var binding = Column.Binding;
            if (binding != null && binding.Converter != null)
            {
                value = binding.Converter.Convert(value, typeof(ImageSource),
                    binding.ConverterParameter, CultureInfo.CurrentCulture);
            }
            return value;
        }
    }
}
