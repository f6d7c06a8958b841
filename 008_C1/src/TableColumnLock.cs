using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;

//adds reference counted locks to DataTables
//locking a DataTable sets the ReadOnly property of its columns to false and their AllowDBNull property to true
//all locking/unlocking operations must be done in balance, and all locking operations are by-ref
//in other words, its the same as locking once and unlocking at the end
internal class TableColumnLock
{
	private bool _abandoned = false;
	private readonly DataTable _table;
	private readonly bool _readOnly;
	private readonly bool _allowDBNull;

	internal class LockState
	{
		private readonly DataTable _table;
		private readonly List<DataColumn> _acquiredReadOnly;
		private readonly List<DataColumn> _acquiredAllowNull;
		private int _readOnlyLockCount;
		private int _allowDBNullLockCount;
		internal LockState(DataTable table)
		{
			_table = table;
			_acquiredReadOnly = new List<DataColumn>();
			_acquiredAllowNull = new List<DataColumn>();
			_readOnlyCols = _acquiredReadOnly.AsReadOnly();
			_allowNullCols = _acquiredAllowNull.AsReadOnly();
		}

		internal void Acquire(bool readOnly, bool allowDBNull)
		{
			// Only the first lock of a kind, taking its depth from 0 to 1, scans the columns.
			// Nested locks only count.
			bool doROCheck = false;
			if (readOnly)
			{
				_readOnlyLockCount++;
				if (_readOnlyLockCount == 1)
					doROCheck = true;
			}

			bool doAllowNullCheck = false;
			if (allowDBNull)
			{
				_allowDBNullLockCount++;
				if (_allowDBNullLockCount == 1)
					doAllowNullCheck = true;
			}

			if (doAllowNullCheck || doROCheck)
			{
				foreach (DataColumn col in this.Table.Columns)
				{
					// Read-only is lifted only on columns that HasComputedExpression does not report. Each
					// changed column is recorded so Release restores exactly these.
					if (doROCheck && col.ReadOnly && !DataUtils.HasComputedExpression(col))
					{
						col.ReadOnly = false;
						_acquiredReadOnly.Add(col);
					}
					if (doAllowNullCheck && !col.AllowDBNull)
					{
						col.AllowDBNull = true;
						_acquiredAllowNull.Add(col);
					}
				}
			}
		}

		internal void Release(bool readOnly, bool allowDBNull)
		{
			// An extra release is a no-op rather than driving the depth negative.
			if (readOnly && _readOnlyLockCount > 0)
			{
				_readOnlyLockCount--;
				// Columns are restored only when the last matching lock goes. With two locks
				// (depth 2), the first Release leaves them writable.
				if (_readOnlyLockCount == 0)
				{
					foreach (DataColumn col in _acquiredReadOnly)
					{
						col.ReadOnly = true;
					}
					_acquiredReadOnly.Clear();
				}
			}

			if (allowDBNull && _allowDBNullLockCount > 0)
			{
				_allowDBNullLockCount--;
				if (_allowDBNullLockCount == 0)
				{
					foreach (DataColumn col in _acquiredAllowNull)
					{
						col.AllowDBNull = false;
					}
					_acquiredAllowNull.Clear();
				}
			}
		}

		public int ReadOnlyDepth
		{
			get
			{
				return _readOnlyLockCount;
			}
		}

		public int NullableDepth
		{
			get
			{
				return _allowDBNullLockCount;
			}
		}

		public bool HasLocks
		{
			get
			{
				return ReadOnlyDepth > 0 || NullableDepth > 0;
			}
		}

		private readonly ReadOnlyCollection<DataColumn> _readOnlyCols;
		public ReadOnlyCollection<DataColumn> ReadOnlyColumns
		{
			get
			{
				return _readOnlyCols;
			}
		}

		private readonly ReadOnlyCollection<DataColumn> _allowNullCols;
		public ReadOnlyCollection<DataColumn> NullableColumns
		{
			get
			{
				return _allowNullCols;
			}
		}

		private DataTable Table
		{
			get
			{
				return _table;
			}
		}
	}


	/// <summary>
	/// One shared state per DataTable instance, so all locks on a table count against the same
	/// depths.
	/// </summary>
	private static Dictionary<DataTable, LockState> _dataTableTransientLocks = new Dictionary<DataTable, LockState>();

	public TableColumnLock(DataTable dataTable)
		: this(dataTable, true, true)
	{
	}

	public TableColumnLock(DataTable dataTable, bool readOnly, bool allowDBNull)
	{
		this._table = dataTable;
		this._readOnly = readOnly;
		this._allowDBNull = allowDBNull;
		LockState temp;
		// The state is created on first lock and dropped once no depth remains, so a later lock
		// starts with empty column lists.
		if (!_dataTableTransientLocks.TryGetValue(dataTable, out temp))
		{
			temp = new LockState(dataTable);
			_dataTableTransientLocks.Add(dataTable, temp);
		}
		this._tableLock = temp;
		temp.Acquire(readOnly, allowDBNull);
	}

	public void Release()
	{
		// Each lock releases once. A second call throws rather than unbalancing the shared counts.
		if(_abandoned)
			throw new System.InvalidOperationException();
		_abandoned = true;
		//when released, we find the appropriate lock structure and release the acquired locks
		//if we find no more locks, we remove the table from the transient locks
		LockState temp;
		if (_dataTableTransientLocks.TryGetValue(this.Table, out temp))
		{
			temp.Release(this._readOnly, this._allowDBNull);
			if (!temp.HasLocks)
				_dataTableTransientLocks.Remove(this.Table);
		}
	}

	public DataTable Table
	{
		get
		{
			return _table;
		}
	}

	private readonly LockState _tableLock;

	public LockState State
	{
		get
		{
			return _tableLock;
		}
	}
}
