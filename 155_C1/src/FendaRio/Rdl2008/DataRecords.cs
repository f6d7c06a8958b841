/*
 * Two record sources over ADO.NET rows. DataSetRecords is a growable list of DataRow references,
 * and DataSetRecordsReadonly is a live view over a DataTable's Rows. Both look up fields by column
 * name. Both append records into a DataSetRecords through AddRecordTo, which lets a read-only view
 * feed a mutable subset.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using System.Data;
using C1.FenleVel;

namespace C1.FendaRio.Rdl2008
{
	#region collections
	/// <summary>
	/// Represents a records got by the query.
	/// </summary>
	internal class DataSetRecords : DataRecordsBase
	{
		List<DataRow> _data = new List<DataRow>();

		public DataSetRecords()
		{
		}

		public override int Count
		{
			get { return _data.Count; }
		}

		public List<DataRow> Data
		{
			get { return _data; }
		}

		public override object GetDataFieldValue(string fieldName, int recordIndex)
		{
			// An out-of-range index yields null instead of throwing, just as an unknown field name
			// does.
			if (recordIndex < 0 || recordIndex >= _data.Count)
				return null;
			DataRow row = _data[recordIndex];
			for (int i = 0; i < row.Table.Columns.Count; ++i)
			{
				// Column names match case-insensitively and the first match wins, so "Amount"
				// finds a column named "AMOUNT".
				if (string.Compare(row.Table.Columns[i].ColumnName, fieldName, true) == 0)
				{
					return row[i];
				}
			}
			return null;
		}

		/// <summary>
		/// dest must be a DataSetRecords and recordIndex a valid index. The DataRow reference
		/// itself is appended.
		/// </summary>
		public override void AddRecordTo(int recordIndex, DataRecordsBase dest)
		{
			((DataSetRecords)dest).Data.Add(_data[recordIndex]);
		}

		/// <summary>
		/// Builds an intersection: it keeps the rows of this list that other also contains, in this
		/// list's order, and keeps repeats. The cost grows with the product of both counts.
		/// </summary>
		public override DataRecordsBase MixWith(DataRecordsBase other)
		{
			DataSetRecords otherSet = (DataSetRecords)other;
			DataSetRecords mixed = new DataSetRecords();
			foreach (DataRow row in _data)
			{
				if (otherSet._data.Contains(row))
				{
					mixed._data.Add(row);
				}
			}
			return mixed;
		}
	}
	#endregion

	#region readonly
	/// <summary>
	/// Represents a readonly view of the records got by the query.
	/// </summary>
	internal class DataSetRecordsReadonly : DataRecordsBase
	{
		DataTable _dataTable;

		public DataSetRecordsReadonly(DataTable dataTable)
		{
			_dataTable = dataTable;
		}

		public override int Count
		{
			get { return _dataTable.Rows.Count; }
		}

		public override object GetDataFieldValue(string fieldName, int recordIndex)
		{
			if (recordIndex < 0 || recordIndex >= _dataTable.Rows.Count)
				return null;
			DataRow row = _dataTable.Rows[recordIndex];
			for (int i = 0; i < row.Table.Columns.Count; ++i)
			{
				if (string.Compare(row.Table.Columns[i].ColumnName, fieldName, true) == 0)
				{
					return row[i];
				}
			}
			return null;
		}

		public override void AddRecordTo(int recordIndex, DataRecordsBase dest)
		{
			((DataSetRecords)dest).Data.Add(_dataTable.Rows[recordIndex]);
		}

		/// <summary>
		/// The read-only view cannot be intersected. Callers need a DataSetRecords on the left.
		/// </summary>
		public override DataRecordsBase MixWith(DataRecordsBase other)
		{
			throw new NotSupportedException();
		}
	}
	#endregion
}
