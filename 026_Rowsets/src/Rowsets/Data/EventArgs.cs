using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using C1.Data.InternalImpl;
using C1.Data.SchemaObjects;

namespace C1.Data
{
	/// <summary>
	/// EventArgs class for the C1DataTable.FieldChanged event.
	/// </summary>
	public class FieldChangeEventArgs : EventArgs
	{
		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FieldChangeEventArgs(C1DataTable table, C1DataRow row, DataField field, object newVal, object oldVal)
		{
			this._table = table;
			this._row = row;
			this._field = field;
			this._newVal = newVal;
			this._oldVal = oldVal;
		}

		/// <summary>
		/// Returns the DataTable in which the field changed.
		/// </summary>
		public C1DataTable DataTable { get { return this._table; } }

		/// <summary>
		/// Returns the DataRow in which the field changed.
		/// </summary>
		public C1DataRow Row { get { return this._row; } }

		/// <summary>
		/// Returns the DataField over which the event is fired.
		/// </summary>
		public DataField Field { get { return this._field; } }

		/// <summary>
		/// Returns or sets the new value of the field.
		/// </summary>
		public object NewValue { get { return this._newVal; } set { this._newVal = value; } }

		/// <summary>
		/// Returns the old value of the field.
		/// </summary>
		public object OldValue { get { return this._oldVal; } }

		private C1DataTable _table;
		private C1DataRow _row;
		private DataField _field;
		private object _newVal;
		private object _oldVal;
	}

	/// <summary>
	/// EventArgs class for the C1DataTable.RowChanged event.
	/// </summary>
	public class RowChangeEventArgs : EventArgs
	{
		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RowChangeEventArgs(C1DataTable rowset, C1DataRow row, object[] values, DataRowActionEnum action, bool modified)
		{
			this._table = rowset;
			this._row = row;
			this._values = values;
			this._action = action;
			this._modified = modified;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RowChangeEventArgs(C1DataTable rowset, C1DataRow row, DataRowActionEnum action, bool modified)
		{
			this._table = rowset;
			this._row = row;
			this._action = action;
			this._modified = modified;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RowChangeEventArgs(C1DataTable rowset, C1DataRow row, C1DataRow parentRow, DataRowActionEnum action, bool modified)
		{
			this._table = rowset;
			this._row = row;
			this._parentRow = parentRow;
			this._action = action;
			this._modified = modified;
		}

		/// <summary>
		/// Returns the C1DataTable in which the row is changed.
		/// </summary>
		public C1DataTable DataTable { get { return this._table; } }

		/// <summary>
		/// Returns the C1DataRow which is changed.
		/// </summary>
		public C1DataRow Row { get { return this._row; } }

		/// <summary>
		/// Returns the parent row/record of the row/record which is changed.
		/// </summary>
		public C1DataRow ParentRow { get { return this._parentRow; } }

		/// <summary>
		/// Returns the current values in the row.
		/// </summary>
		public object[] ItemArray { get { return _values == null ? (_row == null ? null : _row.ItemArray) : _values; } }

		/// <summary>
		/// Whether the row has been updated.
		/// </summary>
		public bool Modified { get { return this._modified; } }

		/// <summary>
		/// Returns the action which has been taken with the row.
		/// </summary>
		public DataRowActionEnum Action { get { return this._action; } }

		private C1DataTable _table;
		private C1DataRow _row, _parentRow;
		private object[] _values;
		private DataRowActionEnum _action;
		private bool _modified;
	}

	/// <summary>
	/// EventArgs class for the C1DataSet.BeforeFill event.
	/// </summary>
	public class FillEventArgs : EventArgs
	{
		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FillEventArgs(C1DataSet dataSet, FilterConditions filter, string[] tableViewNames)
		{
			this._dataSet = dataSet;
			this._filterConditions = filter;
			this._tableViewNames = tableViewNames;
		}

		/// <summary>
		/// Returns the C1DataSet which is being filled.
		/// </summary>
		public C1DataSet DataSet { get { return this._dataSet; } }

		/// <summary>
		/// Returns the FilterConditions which are used to fill the C1DataSet.
		/// </summary>
		public FilterConditions Filter { get { return this._filterConditions; } }

		/// <summary>
		/// Returns the list of names of tables and views which are to be filled.
		/// </summary>
		/// <remarks>
		/// If the array is null, all tables and views in the DataSet will be filled.
		/// </remarks>
		public string[] TableViewNames { get { return this._tableViewNames; } }

		private C1DataSet _dataSet;
		private FilterConditions _filterConditions;
		private string[] _tableViewNames;
	}

	/// <summary>
	/// EventArgs class for events firing with respect to a C1DataSet.
	/// </summary>
	public class DataSetEventArgs : EventArgs
	{
		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSetEventArgs(C1DataSet dataSet, DataSetEventStatusEnum status, Exception exception)
		{
			this._dataSet = dataSet;
			this._status = status;
			this._error = exception;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public DataSetEventArgs(DiagramSession diagramSession, DataSetEventStatusEnum status, Exception exception)
		{
			_diagSession = diagramSession;
			this._dataSet = _diagSession.DataSet;
			this._status = status;
			this._error = exception;
		}

		/// <summary>
		/// Returns the C1DataSet for which this event is firing.
		/// </summary>
		public C1DataSet DataSet { get { return this._dataSet; } }

		/// <summary>
		/// Returns or sets the status of the event.
		/// </summary>
		public DataSetEventStatusEnum Status { get { return this._status; } set { this._status = value; } }

		/// <summary>
		/// Returns or sets an error which has occurred while the event was fired.
		/// </summary>
		public Exception Error { get { return this._error; } set { this._error = value; } }

		/// <summary>
		/// Returns the C1DataTable contained in C1DataSet for which this event has fired.
		/// </summary>
		public C1DataTableCollection Tables
		{
			get
			{
				// When a data set is present its own collection is returned. Otherwise a
				// session-backed collection is built once and reused.
				if (_dataSet != null)
					return _dataSet.Tables;
				else
				{
					// When the data set is null, a collection is built over the session, which is
					// null after the C1DataSet constructor.
					if (_tables == null)
						_tables = new C1DataTableCollection(_diagSession, false);
					return _tables;
				}
			}
		}

		/// <summary>
		/// Returns the C1DataTables and C1DataViews contained in C1DataSet for which this event has fired.
		/// </summary>
		public C1DataTableCollection TableViews
		{
			get
			{
				// As with Tables, but the collection built over the session also includes views.
				if (_dataSet != null)
					return _dataSet.TableViews;
				else
				{
					if (_tableViews == null)
						_tableViews = new C1DataTableCollection(_diagSession, true);
					return _tableViews;
				}

			}
		}

		private C1DataSet _dataSet;
		private DiagramSession _diagSession;
		private C1DataTableCollection _tables, _tableViews;
		private DataSetEventStatusEnum _status;
		private Exception _error;
	}

	/// <summary>
	/// EventArgs class for the C1DataSetLogic.BeforeGenerateSql and AfterGenerateSql events.
	/// </summary>
	public class GenerateSqlEventArgs : EventArgs
	{
		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public GenerateSqlEventArgs(TableView diagEntity, FilterConditions filter, DataSetEventStatusEnum status, object command, string sql)
		{
			this._tableView = diagEntity;
			this._filter = filter;
			this._command = command;
			this._sql = sql;
			this._status = status;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public GenerateSqlEventArgs(TableView diagEntity, FilterConditions filter, DataSetEventStatusEnum status, object command, string sql, string clauseFields, string clauseFrom, string clauseWhere, string clauseOrderBy)
		{
			// Only the after-generation event uses this overload; the clause values stay empty
			// strings when the other overload is used.
			this._tableView = diagEntity;
			this._filter = filter;
			this._command = command;
			this._sql = sql;
			this._clauseFields = clauseFields;
			this._clauseFrom = clauseFrom;
			this._clauseWhere = clauseWhere;
			this._clauseOrderBy = clauseOrderBy;
			this._status = status;
		}

		/// <summary>
		/// Returns the TableView for which this event has fired.
		/// </summary>
		public virtual TableView TableView { get { return this._tableView; } }

		/// <summary>
		/// Returns the conditions used in filtering the sql statement.
		/// </summary>
		public FilterConditions Filter { get { return this._filter; } }

		/// <summary>
		/// Returns or sets the command to be used to fill data into the the TableView.
		/// </summary>
		public object Command { get { return this._command; } set { this._command = value; } }

		/// <summary>
		/// Returns or sets the Sql for the TableView.
		/// </summary>
		public string Sql { get { return this._sql; } set { this._sql = value; } }
		/// <summary>
		/// These clause properties are read-only, so changing them has no effect; only Sql and
		/// Command are read back by the caller.
		/// </summary>
		public string ClauseSelect { get { return this._clauseFields; } }
		public string ClauseFrom { get { return this._clauseFrom; } }
		public string ClauseWhere { get { return this._clauseWhere; } }
		public string ClauseOrderBy { get { return this._clauseOrderBy; } }

		/// <summary>
		/// Returns or sets the status of this event.
		/// </summary>
		public DataSetEventStatusEnum Status { get { return this._status; } set { this._status = value; } }

		private TableView _tableView;
		private FilterConditions _filter;
		private object _command;
		/// <summary>
		/// The empty-string defaults apply only to clauses; Sql is overwritten with whatever the
		/// caller passes, including null.
		/// </summary>
		private string _sql = "";
		private string _clauseFields = "";
		private string _clauseFrom = "";
		private string _clauseWhere = "";
		private string _clauseOrderBy = "";
		private DataSetEventStatusEnum _status;
	}

	/// <summary>
	/// EventArgs class for the C1DataSetLogic.BeforeFetch and AfterFetch events.
	/// </summary>
	public class FetchEventArgs : EventArgs
	{
		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FetchEventArgs(DiagramSession diagramSession, TableView diagEntity, FilterConditions filter, DataSetEventStatusEnum status, object command, string sql, IDataReader reader)
		{
			_diagSession = diagramSession;
			this._tableView = diagEntity;
			this._filter = filter;
			this._command = command;
			this._sql = sql;
			this._reader = reader;
			this._status = status;
		}

		/// <summary>
		/// Returns the C1DataTable/C1DataView which was filled.
		/// </summary>
		public TableView TableView { get { return this._tableView; } }

		/// <summary>
		/// Returns the conditions used in filtering the sql statement.
		/// </summary>
		public FilterConditions Filter { get { return this._filter; } }

		/// <summary>
		/// Returns the command to be used to fill data into the the TableView.
		/// </summary>
		public object Command { get { return this._command; } }

		/// <summary>
		/// Returns the Sql for the TableView.
		/// </summary>
		public string Sql { get { return this._sql; } }

		/// <summary>
		/// Returns/sets the IDataReader using which the table/view is to be filled.
		/// </summary>
		public IDataReader Reader { get { return this._reader; } set { this._reader = value; } }

		/// <summary>
		/// Returns/sets the status of this event.
		/// </summary>
		public DataSetEventStatusEnum Status { get { return this._status; } set { this._status = value; } }

		/// <summary>
		/// Returns the list of all C1DataTables in the C1DataSet.
		/// </summary>
		public C1DataTableCollection Tables
		{
			get
			{
				// The collection is created on first access and reused after that; true in the
				// other property adds views.
				if (_tables == null)
					_tables = new C1DataTableCollection(_diagSession, false);
				return _tables;
			}
		}

		/// <summary>
		/// Returns the list of all C1DataTables and C1DataViews in the C1DataSet.
		/// </summary>
		public C1DataTableCollection TableViews
		{
			get
			{
				if (_tableViews == null)
					_tableViews = new C1DataTableCollection(_diagSession, true);
				return _tableViews;
			}
		}

		private string _sql = "";
		private DiagramSession _diagSession;
		private TableView _tableView;
		private FilterConditions _filter;
		private object _command;
		private IDataReader _reader;
		private DataSetEventStatusEnum _status;
		private C1DataTableCollection _tables, _tableViews;
	}

	/// <summary>
	/// EventArgs class for the C1DataSet.RowUpdating/RowUpdated event.
	/// </summary>
	public class RowUpdateEventArgs : EventArgs
	{
		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RowUpdateEventArgs(DiagramSession diagramSession, C1DataRow row, RowEventStatusEnum status, Exception exception, SqlResultStatusEnum sqlStatus, object insertCommand, object deleteCommand, object updateCommand, object selectCommand)
		{
			// All four commands are stored as object, so any provider-specific command type can be
			// passed through.
			_diagSession = diagramSession;
			this._row = row;
			this._status = status;
			this._error = exception;
			this._sqlStatus = sqlStatus;
			this._insertCommand = insertCommand;
			this._deleteCommand = deleteCommand;
			this._updateCommand = updateCommand;
			this._selectCommand = selectCommand;
		}

		/// <summary>
		/// Returns the C1DataTables in the C1DataSet for which this event was raised.
		/// </summary>
		public C1DataTableCollection Tables
		{
			get
			{
				// The collection is built lazily over the session and cached for later reads.
				if (_tables == null)
					_tables = new C1DataTableCollection(_diagSession, false);
				return _tables;
			}
		}

		/// <summary>
		/// Returns the list of all C1DataTables and C1DataViews in the C1DataSet for which this event was raised.
		/// </summary>
		public C1DataTableCollection TableViews
		{
			get
			{
				if (_tableViews == null)
					_tableViews = new C1DataTableCollection(_diagSession, true);
				return _tableViews;
			}
		}

		/// <summary>
		/// Returns the C1DataRow being updated.
		/// </summary>
		public C1DataRow Row { get { return this._row; } }

		/// <summary>
		/// Returns/sets the status of row updating.
		/// </summary>
		public RowEventStatusEnum Status { get { return this._status; } set { this._status = value; } }

		/// <summary>
		/// Returns/sets the error (if any) that occurred while processing the C1DataRow.
		/// </summary>
		public Exception Error { get { return this._error; } set { this._error = value; } }

		/// <summary>
		/// Returns/sets the result status of the SQL statement executed for the C1DataRow.
		/// </summary>
		public SqlResultStatusEnum SqlStatus { get { return this._sqlStatus; } set { this._sqlStatus = value; } }

		/// <summary>
		/// Returns/sets the insert command used for updating the data source.
		/// </summary>
		/// <remarks>
		/// If the event status is RowEventStatusEnum.Continue, this is ignored.
		/// </remarks>
		public object InsertCommand { get { return this._insertCommand; } set { this._insertCommand = value; } }

		/// <summary>
		/// Returns/sets the delete command used for updating the data source.
		/// </summary>
		/// <remarks>
		/// If the event status is RowEventStatusEnum.Continue, this is ignored.
		/// </remarks>
		public object DeleteCommand { get { return this._deleteCommand; } set { this._deleteCommand = value; } }

		/// <summary>
		/// Returns/sets the update command used for updating the data source.
		/// </summary>
		/// <remarks>
		/// If the event status is RowEventStatusEnum.Continue, this is ignored.
		/// </remarks>
		public object UpdateCommand { get { return this._updateCommand; } set { this._updateCommand = value; } }

		/// <summary>
		/// Returns/sets the select command used for updating the data source.
		/// </summary>
		/// <remarks>
		/// If the event status is RowEventStatusEnum.Continue, this is ignored.
		/// </remarks>
		public object SelectCommand { get { return this._selectCommand; } set { this._selectCommand = value; } }

		private DiagramSession _diagSession;
		private C1DataRow _row;
		private RowEventStatusEnum _status;
		private Exception _error;
		private SqlResultStatusEnum _sqlStatus;
		private object _insertCommand, _deleteCommand, _updateCommand, _selectCommand;
		private C1DataTableCollection _tables, _tableViews;
	}

	/// <summary>
	/// EventArgs class to be used when the row pointer in the datasource changes.
	/// </summary>
	public class PositionChangeEventArgs : EventArgs
	{
		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PositionChangeEventArgs(int oldRowNo, CurrencyManager currencyManager, string dataMember)
		{
			// NewPosition is captured at construction, so a later move of the currency manager
			// does not change it; a null manager throws here.
			this._rowNoOld = oldRowNo;
			this._currencyManager = currencyManager;
			this._rowNoNew = this._currencyManager.Position;
			this._dataMember = dataMember;
		}

		/// <summary>
		/// The old pointer.
		/// </summary>
		public int OldPosition { get { return this._rowNoOld; } }

		/// <summary>
		/// The new pointer.
		/// </summary>
		public int NewPosition { get { return this._rowNoNew; } }

		/// <summary>
		/// The dataMember for which this event is raised.
		/// </summary>
		public string DataMember { get { return this._dataMember; } }

		/// <summary>
		/// The CurrencyManager for which this event is raised.
		/// </summary>
		public CurrencyManager CurrencyManager { get { return this._currencyManager; } }

		/// <summary>
		/// Returns the row object corresponding to the new row number/index.
		/// </summary>
		public C1DataRow Row
		{
			get
			{
				// Returns null for a missing manager or list, a position outside the list (such as
				// -1 when the list is empty), or an item that is not a DataItem.
				if (_currencyManager == null)
					return null;
				System.Collections.IList lst = _currencyManager.List;
				if (lst == null || _rowNoNew < 0 || _rowNoNew >= lst.Count)
					return null;
				DataItem di = lst[_rowNoNew] as DataItem;
				if (di == null)
					return null;
				return di.UserRowObj;
			}
		}

		private string _dataMember = "";
		private int _rowNoOld, _rowNoNew;
		private CurrencyManager _currencyManager;
	}

	/// <summary>
	/// EventArgs class for C1DataTableCollection.ErrorOccured.
	/// </summary>
	public class ErrorEventArgs : System.EventArgs
	{
		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ErrorEventArgs(Exception exception)
		{
			this._exc = exception;
		}

		/// <summary>
		/// Returns/sets whether a MessageBox should be shown.
		/// </summary>
		public bool ShowMessage { get { return this._showMessage; } set { this._showMessage = value; } }

		/// <summary>
		/// Returns the error which occurred.
		/// </summary>
		public Exception Error { get { return this._exc; } }

		/// <summary>
		/// Defaults to true, so the message box is shown unless a handler clears this flag.
		/// </summary>
		private bool _showMessage = true;
		private Exception _exc;
	}

	/// <summary>
	/// EventArgs class for the C1DataSetLogic.GetChildRows and GetParentRow events.
	/// </summary>
	public class GetListEventArgs : EventArgs
	{
		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public GetListEventArgs(ArrayList list, C1DataRow row, string relName)
		{
			// The list is kept by reference, so rows a handler adds go into the caller's list.
			this._list = list;
			this._row = row;
			this._relationName = relName;
		}

		/// <summary>
		/// Returns/sets the list specifying the parent/child rows for a relation on a data row.
		/// </summary>
		public ArrayList List { get { return this._list; } set { this._list = value; } }

		/// <summary>
		/// Returns the row on which the relation is defined.
		/// </summary>
		public C1DataRow Row { get { return this._row; } }

		/// <summary>
		/// Returns the relation definition.
		/// </summary>
		public string RelationName { get { return this._relationName; } }

		private ArrayList _list;
		private C1DataRow _row;
		private string _relationName = "";
	}

	/// <summary>
	/// EventArgs class for C1DataTable.CurrentRowChanged event.
	/// </summary>
	public class CurrentRowChangedEventArgs : EventArgs
	{
		/// <summary>
		/// For internal use only.
		/// </summary>
		public CurrentRowChangedEventArgs(RowChangedTypeEnum changeType, C1DataRow row, int position, string tableName, string tableViewName, string dataMember, CurrencyManager currencyManager)
		{
			this._changeType = changeType;
			this._row = row;
			this._position = position;

			// Null names become empty strings, so handlers never see null for these three
			// properties.
			this._tableName = (tableName == null) ? "" : tableName;
			this._tableViewName = (tableViewName == null) ? "" : tableViewName;
			this._dataMember = (dataMember == null) ? "" : dataMember;

			this._currencyManager = currencyManager;
		}

		/// <summary>
		/// Returns the type of the change which has occured.
		/// </summary>
		public RowChangedTypeEnum ChangeType { get { return this._changeType; } }

		/// <summary>
		/// Returns the C1DataRow object which is affected.
		/// </summary>
		public C1DataRow Row { get { return this._row; } }

		/// <summary>
		/// Returns the row position which is affected.
		/// </summary>
		public int Position { get { return this._position; } }

		/// <summary>
		/// Returns the table name which is affected, if this change pertains to a table.
		/// </summary>
		public string TableName { get { return this._tableName; } }

		/// <summary>
		/// Returns the view name which is affected, if this change pertains to a view.
		/// </summary>
		public string TableViewName { get { return this._tableViewName; } }

		/// <summary>
		/// Returns the data member which is affected.
		/// </summary>
		public string DataMember { get { return this._dataMember; } }

		/// <summary>
		/// Returns the CurrencyManager which raised this event.
		/// </summary>
		public CurrencyManager CurrencyManager { get { return this._currencyManager; } }

		private RowChangedTypeEnum _changeType;
		private C1DataRow _row;
		private int _position;
		private string _tableName;
		private string _tableViewName;
		private string _dataMember;
		private CurrencyManager _currencyManager;
	}
}
