/*
 * Keeps caller-filled lists of added, deleted and modified rows of the inherited Table and lets
 * their values be put back. AcceptChanges copies the added and modified rows into two cloned
 * tables, once only. RejectChanges then writes those copies back into the listed rows by position.
 * It needs AcceptChanges to have run first, and deleted rows are never copied.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Xml.Schema;
using System.Data.OracleClient;

internal class RowChangeTracker : RowSetBase
{
	DataRelation[] _relations;

	/// <summary>
	/// Callers fill these lists through the public getters; RestoreData matches entries to snapshot
	/// rows by index, so their order must not change between the two calls.
	/// </summary>
	List<DataRow> _addedRows = new List<DataRow>();
	List<DataRow> _deletedRows = new List<DataRow>();
	List<DataRow> _modifiedRows = new List<DataRow>();

	DataTable _addedTables = null;
	DataTable _modifiedTables = null;

	readonly DataSetUpdater _extender;

	public RowChangeTracker(DataSetUpdater extender)
	{
		if (extender == null)
			throw new ArgumentNullException();
		_extender = extender;
	}

	#region properties

	DataSetUpdater Extender
	{
		get { return _extender; }
	}

	public DataRelation[] Relations
	{
		get { return _relations; }
		set { _relations = value; }
	}

	public List<DataRow> AddedRows
	{
		get { return _addedRows; }
	}

	public List<DataRow> DeletedRows
	{
		get { return _deletedRows; }
	}

	public List<DataRow> ModifiedRows
	{
		get { return _modifiedRows; }
	}

	DataTable AddedTables
	{
		get { return _addedTables; }
	}

	DataTable ModifiedTables
	{
		get { return _modifiedTables; }
	}

	#endregion

	public override void Init()
	{
		base.Init();
	}

	public void AcceptChanges()
	{
		PrepareChanges();
	}

	public void RejectChanges()
	{
		int readOnlyColumnCount = Table.Columns.Count;
		List<DataColumn> oldReadOnlyColumns = new List<DataColumn>(readOnlyColumnCount);
		List<DataColumn> oldAllowDBNullColumns = new List<DataColumn>(readOnlyColumnCount);
		// Lifts ReadOnly and non-null rules so that assigning ItemArray is not rejected; the
		// finally block restores them even if restoring fails.
		foreach (DataColumn column in Table.Columns)
		{
			if (column.ReadOnly)
			{
				oldReadOnlyColumns.Add(column);
				column.ReadOnly = false;
			}
			if (!column.AllowDBNull)
			{
				oldAllowDBNullColumns.Add(column);
				column.AllowDBNull = true;
			}
		}
		try
		{
			RestoreData(AddedRows, AddedTables);
			RestoreData(ModifiedRows, ModifiedTables);
		}
		finally
		{
			foreach (DataColumn column in oldReadOnlyColumns)
				column.ReadOnly = true;
			foreach (DataColumn column in oldAllowDBNullColumns)
				column.AllowDBNull = false;
		}
	}

	void RestoreData(List<DataRow> rows, DataTable saved)
	{
		// Row i gets saved row i, so with 3 saved rows the list needs at least 3 entries.
		for (int i = 0; i < saved.Rows.Count; i++)
			rows[i].ItemArray = saved.Rows[i].ItemArray;
	}

	void PrepareChanges()
	{
		// The snapshot is taken only on the first call; later calls keep it.
		if (_addedTables == null)
		{
			DataSet ds = new DataSet();
			// Constraints are off so the imported copies cannot fail checks in the holding
			// DataSet.
			ds.EnforceConstraints = false;
			_addedTables = Table.Clone();
			_addedTables.TableName = "added";
			ds.Tables.Add(_addedTables);
			ExportData(AddedRows, _addedTables);
			_modifiedTables = Table.Clone();
			_modifiedTables.TableName = "modified";
			ds.Tables.Add(_modifiedTables);
			ExportData(ModifiedRows, _modifiedTables);
		}
	}

	void ExportData(List<DataRow> rows, DataTable saved)
	{
		// ImportRow copies each row's values into the clone, leaving the source row untouched.
		foreach (DataRow row in rows)
			saved.ImportRow(row);
	}
}
