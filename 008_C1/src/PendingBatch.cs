// Written from its caller (DataSetCoordinator): stands in no part.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using C1.C1DataExtender;

/// <summary>
/// The view bindings queued while a data set context is open, sorted into what the coordinator fetches when
/// the context ends: key items (the rows of given keys of one table) and binding groups (the tables of a
/// view model). The root batch keeps the tables of every batch merged into it until the data is cleared.
/// </summary>
internal class PendingBatch
{
	private readonly PendingBatch _root;
	private readonly List<ViewModelBinding> _bindings = new List<ViewModelBinding>();
	private readonly List<ExtenderItem> _keyItems = new List<ExtenderItem>();
	private readonly List<BindingGroup> _groups = new List<BindingGroup>();
	private readonly List<DataTable> _tables = new List<DataTable>();

	public PendingBatch()
	{
	}

	public PendingBatch(PendingBatch root)
	{
		_root = root;
	}

	public PendingBatch Root
	{
		get { return _root; }
	}

	/// <summary>
	/// Queues a binding. A binding over keys becomes one key item for its view's root table; any other
	/// binding becomes a group with an item for each table of its view (restricted to the binding's
	/// columns of that table when it names columns).
	/// </summary>
	public void Add(ViewModelBinding binding)
	{
		if (binding == null || binding.ViewModel == null)
			return;
		_bindings.Add(binding);
		C1ViewModel model = binding.ViewModel;
		if (binding.State.GetActiveBinding() == BindingContext.Keys)
		{
			if (model.RootNode != null && model.RootNode.Table != null)
			{
				_keyItems.Add(new ExtenderItem(model.RootNode.Table, binding.Owner, binding.VirtualMode, binding.State, binding.DataColumns));
				AddTable(model.RootNode.Table);
			}
			return;
		}
		List<ExtenderItem> items = new List<ExtenderItem>();
		foreach (ViewNode node in model.AllViewNodes)
		{
			if (node.Table == null)
				continue;
			IList<DataColumn> columns = null;
			if (binding.DataColumns != null)
			{
				List<DataColumn> own = new List<DataColumn>();
				foreach (DataColumn column in binding.DataColumns)
					if (column.Table == node.Table)
						own.Add(column);
				if (own.Count == 0)
					continue;
				columns = own;
			}
			items.Add(new ExtenderItem(node.Table, binding.Owner, binding.VirtualMode, binding.State, columns));
			AddTable(node.Table);
		}
		_groups.Add(new BindingGroup(binding, model, items));
	}

	/// <summary>Keeps the tables of a finished batch.</summary>
	public void Merge(PendingBatch batch)
	{
		if (batch == null)
			return;
		foreach (DataTable table in batch._tables)
			AddTable(table);
	}

	/// <summary>Forgets everything queued or kept.</summary>
	public void Clear()
	{
		_bindings.Clear();
		_keyItems.Clear();
		_groups.Clear();
		_tables.Clear();
	}

	public ReadOnlyCollection<DataTable> GetTables()
	{
		return _tables.AsReadOnly();
	}

	public ReadOnlyCollection<ExtenderItem> GetKeyItems()
	{
		return _keyItems.AsReadOnly();
	}

	public List<BindingGroup> GetGroups()
	{
		return _groups;
	}

	public ReadOnlyCollection<ViewModelBinding> GetBindings()
	{
		return _bindings.AsReadOnly();
	}

	private void AddTable(DataTable table)
	{
		if (!_tables.Contains(table))
			_tables.Add(table);
	}
}
