using System.Data;

namespace C1.FendaRio.Rdl2008
{
	/// <summary>
	/// Represents the information pertinent to working with the DataSet object while a report is executed.
	/// </summary>
	internal class DataSetRuntime : DataSetRuntimeBase
	{
		DataTable _dataTable;

		public DataSetRuntime(DataSet dataSet, DataTable dataTable)
			: base(dataSet)
		{
			_dataTable = dataTable;
			// Until filtering replaces it, the records expose every row of the table.
			Records = new DataSetRecordsReadonly(_dataTable);
		}

		/// <summary>
		/// The runtime owns the table and disposes it; nulling the field makes a second Dispose
		/// harmless, but later calls to IsDataFieldMissing would throw.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
			if (_dataTable != null)
			{
				_dataTable.Dispose();
				_dataTable = null;
			}
		}

		public override DataRecordsBase CreateDataRecords()
		{
			return new DataSetRecords();
		}

		/// <summary>
		/// Uses the same case-insensitive name comparison as the record views, so a field reported
		/// present can also be read.
		/// </summary>
		public override bool IsDataFieldMissing(string fieldName)
		{
			for (int i = 0; i < _dataTable.Columns.Count; i++)
			{
				if (string.Compare(_dataTable.Columns[i].ColumnName, fieldName, true) == 0)
					return false;
			}
			return true;
		}
	}
}
