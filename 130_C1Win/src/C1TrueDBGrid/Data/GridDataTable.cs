using System;
using System.Data;

namespace C1.Win.C1TrueDBGrid.Data
{
	/// <summary>
	/// Internal class for storing datasource values within a standard DataTable.
	/// </summary>
	internal class GridDataTable : DataTable
	{
        // constructors ---------------------

        /// <summary>
        ///  Constructor.
        /// </summary>
		public GridDataTable() 
        {}

        // public properties ----------------
        // read/write properties

        /// <summary>
        /// Sets or returns the value of the cell at a specified row and field..
        /// </summary>
        /// <param name="row">Row index.</param>
        /// <param name="field">Field index.</param>
        public new object this[int row, int field]
        {
            get
            {
                // Throws if row or field is out of range; there is no bounds check here.
                return base.Rows[row][field];
            }
            set 
            {
                base.Rows[row][field] = value;
            }
        }
	
		// public methods -------------------

        /// <summary>
        /// Adds a column to the table and returns its reference.
        /// </summary>
        /// <param name="type">Type of column with .NET types.</param>
        /// <returns>DataColumn object.</returns>
		public DataColumn AddColumn(Type type) 
        {
			// Column names are "Column" plus the column count before the add, e.g. the fourth
			// column is "Column3". Names stay unique only while no column is removed.
			DataColumn column = new DataColumn("Column" + base.Columns.Count.ToString(),type);
			base.Columns.Add(column);
			return column;
		}

        /// <summary>
        /// Adds a row to the table
        /// </summary>
        public int AddRow()
        {
            return AddRows(1);
        }
	
        /// <summary>
        /// Adds rows to the table
        /// </summary>
        /// <param name="count">Number of new rows to add.</param>
        public int AddRows(int count) 
        {
			// The index of the first new row is taken before adding, so a caller can address the
			// new block from here. With count zero or less no row is added and the current row
			// count is returned.
			int firstRow = base.Rows.Count;
			for (; count > 0; count--) 
            {
				DataRow row = base.NewRow();
				base.Rows.Add(row);
			}
            return firstRow;
		}
		
        /// <summary>
        /// Sets a specific cell on the given row and field of the table to a given value.
        /// </summary>
        /// <param name="row">Row index.</param>
        /// <param name="field">Field index.</param>
        /// <param name="val">New value.</param>
        public void SetCell(int row, int field, object val) 
        {
            base.Rows[row][field] = val;
		}
	}
}
