/*
 * Pairs a grid column with the accessor that reads its values, so export code can ask any column
 * for a cell value or header text without knowing its type; ExportColumnCollection is a plain
 * ordered list of these pairs.
 */
using System.Collections.Generic;

namespace C1.WPF.DataGrid.Excel
{
    internal class ExportColumn
    {
        public ExportColumn(DataGridColumn gridColumn, ColumnValueAccessor valueAccessor)
        {
            _gridColumn = gridColumn;
            _valueAccessor = valueAccessor;
        }

        public DataGridColumn GridColumn
        {
            get
            {
                return _gridColumn;
            }
        }

        private ColumnValueAccessor ValueAccessor
        {
            get
            {
                return _valueAccessor;
            }
        }

        /// <summary>
        /// May return null, because the accessor turns any read failure into null.
        /// </summary>
        public object GetValue(DataGridRow row) 
        {
            return ValueAccessor.ReadValue(row); 
        }

        public string GetHeaderText()
        {
            return GridColumn.GetColumnText();
        }

        private readonly DataGridColumn _gridColumn;
        private readonly ColumnValueAccessor _valueAccessor;
    }

    internal class ExportColumnCollection : List<ExportColumn>
    {
    }
}
