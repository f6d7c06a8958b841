using System;
using System.Data;

namespace App.Data
{
	/// <summary>
	/// Encapsulates a collection of <see cref="DataRow">DataRow</see> objects.
	/// </summary>
	internal class IndexedDataTable : DataTable
	{
		/// <summary>
		/// Initializes a new instance of the IndexedDataTable class.
		/// </summary>
		/// <exclude/>
		public IndexedDataTable()
		{
		}

		// Methods
		public DataColumn AddColumn(Type dataType)
		{
			// Names follow the column count: the first column is Column0, then Column1. A name can
			// clash if columns have been removed.
			DataColumn column = new DataColumn("Column" + Columns.Count.ToString(), dataType);
			Columns.Add(column);
			return column;
		}

		public int AddRow()
		{
			return this.AddRows(1);
		}

		/// <summary>
		/// Returns the index of the first new row. A count of zero or less adds nothing and returns
		/// Rows.Count.
		/// </summary>
		public int AddRows(int count)
		{
			int firstIndex = Rows.Count;
			while (count > 0)
			{
				DataRow row = NewRow();
				Rows.Add(row);
				count--;
			}
			return firstIndex;
		}

		public void SetCell(int row, int column, object value)
		{
			Rows[row][column] = value;
		}

		public object this[int row, int column]
		{
			get
			{
				return Rows[row][column];
			}
			set
			{
				Rows[row][column] = value;
			}
		}
	}
}
