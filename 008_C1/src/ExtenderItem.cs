// Written from its callers (DataSetCoordinator, BindingGroup, TableBindingCollection, PendingBatch): stands in no part.
using System.Collections.Generic;
using System.Data;
using C1.C1DataExtender;

/// <summary>What a view binding asks of the data set: all its rows, or the rows of a list of keys.</summary>
internal enum BindingContext
{
	None,
	Keys
}

/// <summary>
/// One table of a pending fetch: the table, the binding that asked for it, its virtual mode, the binding's
/// state (which may hold the keys of the rows to fetch) and the columns to fetch (null for all). An item is
/// enabled once its rows have been fetched.
/// </summary>
internal class ExtenderItem
{
	private readonly DataTable _table;
	private readonly object _owner;
	private readonly VirtualModeEnum _virtualMode;
	private readonly ViewBindingState _state;
	private readonly IList<DataColumn> _columns;
	private bool _enabled;

	public ExtenderItem(DataTable table, object owner, VirtualModeEnum virtualMode, ViewBindingState state, IList<DataColumn> columns)
	{
		_table = table;
		_owner = owner;
		_virtualMode = virtualMode;
		_state = state;
		_columns = columns;
	}

	public DataTable DataTable
	{
		get { return _table; }
	}

	public object Owner
	{
		get { return _owner; }
	}

	public ViewBindingState State
	{
		get { return _state; }
	}

	public IList<DataColumn> Columns
	{
		get { return _columns; }
	}

	public VirtualModeEnum GetVirtualMode()
	{
		return _virtualMode;
	}

	public bool GetEnabled()
	{
		return _enabled;
	}

	public void SetEnabled(bool value)
	{
		_enabled = value;
	}
}
