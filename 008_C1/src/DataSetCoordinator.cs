/*
 * Loads rows into a DataSet's tables from their data adapters on demand, keeps one tracker per
 * DataTable, and removes and later re-adds foreign-key constraints between parent and child tables
 * while data is partial. Bindings are queued into a PendingBatch between BeginContext and
 * EndContext. When the outermost context closes, ProcessBatch registers the needed key columns,
 * runs key queries and grouped filter queries with EnforceConstraints off, and merges the rows
 * through LoadRows. An update counter wraps every context, and leaving its last level runs
 * FetchMissingRows, which keeps fetching parent rows that loaded child rows point to until none
 * are missing. Table, relation and constraint collection events clear the cached table order and
 * are forwarded to the registered listeners. The nested FilterQueryBuilder turns a view model's
 * tree of joined tables and its where expression into one SELECT over a single connection.
 */
using System;
using System.Data;
using System.Data.Common;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using C1.C1DataExtender;
using C1.C1DataExtender.SchemaExtender;

/// <summary>
/// Coordinates the table extenders of a DataSet.
/// </summary>
internal class DataSetCoordinator : IDataSetExtender, ConnectionSettings, IDisposable {

	private readonly DataSet dataSet;
	private DataSetExtender extender;
	private DataSetExtender defaultExtender;
	private Dictionary<DataTable, DbDataAdapter> adapters;
	private readonly bool isReadOnly;
	private bool disposed;
	/// <summary>
	/// Cached result of GetTableOrder. It is reset to null whenever the table collection or a
	/// subscribed table's constraints change, so the next RowCounts read rebuilds it.
	/// </summary>
	private Dictionary<DataTable, int> tableOrder;
	/// <summary>
	/// Snapshot of the tables taken before a Refresh, so the Changed handler can unsubscribe tables
	/// that may no longer be in the collection.
	/// </summary>
	private DataTable[] tablesBeforeRefresh;
	/// <summary>
	/// Nesting depth of BeginUpdate. EndUpdate runs FetchMissingRows only when it leaves depth 1.
	/// </summary>
	private int pendingCount;
	/// <summary>
	/// Nesting depth of BeginContext. currentBatch is created on the step from 0 to 1 and processed
	/// on the step from 1 back to 0.
	/// </summary>
	private int contextLevel;
	/// <summary>
	/// Created from rootBatch by the outermost BeginContext. It is merged back into rootBatch and
	/// set to null once processing ends.
	/// </summary>
	private PendingBatch currentBatch;
	private readonly Collection<ICollectionChangeListener> listeners = new Collection<ICollectionChangeListener>();
	private readonly Dictionary<DataTable, ITableExtender> tableExtenders = new Dictionary<DataTable, ITableExtender>();
	/// <summary>
	/// Foreign keys that ToggleConstraints removed from a child table, keyed by that child table.
	/// They are kept so they can be re-added, and so GetForeignKeyConstraints and GetChildTables
	/// still see them while they are detached.
	/// </summary>
	private readonly Dictionary<DataTable, List<ForeignKeyConstraint>> suspendedConstraints = new Dictionary<DataTable, List<ForeignKeyConstraint>>();
	private readonly PendingBatch rootBatch = new PendingBatch();
	/// <summary>
	/// Static stack shared by every instance. PushTracked and PopTracked wrap row loading, so
	/// IsTracked reports which tables are being filled.
	/// </summary>
	private static Stack<DataTable> trackedTables = new Stack<DataTable>();

	/// <summary>
	/// The dataSet argument is required. adapters may be null, in which case GetAdapter falls back
	/// to DataUtils.FindDataAdapter. Table and relation events are subscribed immediately.
	/// </summary>
	public DataSetCoordinator(DataSet dataSet, Dictionary<DataTable, DbDataAdapter> adapters, bool isReadOnly) {
		if (dataSet == null) {
			throw new ArgumentNullException();
		}
		this.dataSet = dataSet;
		this.adapters = adapters;
		this.isReadOnly = isReadOnly;
		this.Subscribe();
	}

	void IDisposable.Dispose() {
		this.Dispose(true);
	}

	/// <summary>
	/// Detaches the constraint handler from every current table and the DataSet-level handlers.
	/// disposed is set in finally, so later calls do nothing even if unsubscribing threw.
	/// </summary>
	private void Dispose(bool disposing) {
		if (!this.disposed) {
			if (disposing) {
				try {
					if (this.DataSet != null) {
						foreach (DataTable table in this.DataSet.Tables) {
							this.UnsubscribeTable(table);
						}
					}
					this.Unsubscribe();
				} finally {
					this.disposed = true;
				}
			}
		}
	}

	/// <summary>
	/// True only between a PushTracked of this table and its matching PopTracked.
	/// </summary>
	public static bool IsTracked(DataTable table) {
		return table != null && trackedTables.Contains(table);
	}

	#region extender

	/// <summary>
	/// Gets the DataSet associated with this extender.
	/// </summary>
	DataSet IDataSetExtender.DataSet {
		get { return this.DataSet; }
	}

	/// <summary>
	/// Gets or sets the schema extender for the current DataSet.
	/// </summary>
	DataSetExtender IDataSetExtender.Extender {
		get { return this.extender; }
		set {
			// Runs only when a different instance is assigned. A lazily created default extender
			// is applied once more and then dropped. The previous extender is detached by applying
			// a null DataSet, and the new one is attached with this DataSet and its adapters.
			if ((object)this.extender != (object)value) {
				if (this.defaultExtender != null) {
					this.defaultExtender.ApplyDataSet(this.DataSet, this.Adapters);
					this.defaultExtender = null;
				}

				if (this.extender != null) {
					this.extender.ApplyDataSet((DataSet)null, (Dictionary<DataTable, DbDataAdapter>)null);
				}
				this.extender = value;

				if (this.extender != null) {
					this.extender.ApplyDataSet(this.DataSet, this.Adapters);
				}
			}
		}
	}

	/// <summary>
	/// Gets the schema extender, or an internal instance of DataSetExtender if no schema extender is defined
	/// for the current DataSet.
	/// </summary>
	DataSetExtender IDataSetExtender.DefaultExtender {
		// Returns the assigned extender if there is one. Otherwise it creates an internal
		// DataSetExtender bound to this DataSet on first use and reuses it until a real extender
		// is assigned.
		get {
			if (this.extender != null) {
				return this.extender;
			}
			if (this.defaultExtender == null) {
				this.defaultExtender = new DataSetExtender();
				this.defaultExtender.ApplyDataSet(this.DataSet, this.Adapters);
			}
			return this.defaultExtender;
		}
	}

	void IDataSetExtender.AddListener(ICollectionChangeListener value) {
		// Duplicates are skipped, so each listener is notified once per event.
		if (!this.Listeners.Contains(value)) {
			this.Listeners.Add(value);
		}
	}

	void IDataSetExtender.RemoveListener(ICollectionChangeListener value) {
		this.Listeners.Remove(value);
	}

	/// <summary>
	/// Gets the table extender associated with the DataTable with the given name.
	/// </summary>
	ITableExtender IDataSetExtender.GetTable(string tableName) {
		return this.GetTableExtender(tableName);
	}

	CultureInfo IDataSetExtender.Locale {
		get { return this.GetLocale(); }
		set { this.Locale = value; }
	}

	bool IDataSetExtender.IsCaseSensitive {
		get { return this.GetCaseSensitive(); }
	}

	void IDataSetExtender.SetCaseSensitive(bool value) {
		this.SetCaseSensitive(value);
	}

	void IDataSetExtender.Initialize() {
		// Each listener is rolled back before DataSetUpdater persists the DataSet.
		foreach (ICollectionChangeListener item in this.Listeners) {
			item.Rollback();
		}

		{
			DataSetUpdater updater = new DataSetUpdater(this);
			updater.Persist();
		}
	}

	/// <summary>
	/// Gets the tables of the DataSet ordered by their dependencies.
	/// Keys are DataTables, values are their orders.
	/// </summary>
	Dictionary<DataTable, int> IDataSetExtender.RowCounts {
		// The values are positions from GetTableOrder, in which parents come before the tables
		// that reference them. They are computed on first read and cached until table or
		// constraint changes clear tableOrder.
		get {
			if (this.tableOrder == null) {
				Dictionary<DataTable, List<DataTable>> masters = this.GetDetailMap();
				this.tableOrder = this.GetTableOrder(masters);
			}
			return this.tableOrder;
		}
	}

	void IDataSetExtender.Close() {
		// Opens a context. Each call must be matched by Reload, and the queued bindings are
		// processed when the outermost Reload closes it.
		this.BeginContext();
	}

	void IDataSetExtender.Reload() {
		this.EndContext();
	}

	void IDataSetExtender.ApplyMapping(ViewModelBinding context) {
		// Inside an open context the binding waits for the batch. Otherwise Enqueue processes it
		// immediately.
		this.Enqueue(context);
	}

	/// <summary>
	/// Checks if the specified row is held by its table extender.
	/// </summary>
	bool IDataSetExtender.HasRow(DataRow row) {
		if (row == null || row.Table == null) {
			return false;
		}
		ITableExtender extender = this.FindTableExtender(row.Table);
		return extender != null && extender.ContainsRow(row);
	}

	/// <summary>
	/// Populates the given columns that are not yet loaded.
	/// </summary>
	void IDataSetExtender.SetKeyColumns(IList<DataColumn> columns) {
		// Ignored while a context is open. Columns are grouped by table, and for each table only
		// the columns its extender does not already hold are kept. Those columns are registered
		// and a KeySet binding limited to them is queued. All bindings run inside one context, so
		// they are processed in a single ProcessBatch.
		if (columns == null || columns.Count == 0 || this.InContext) {
			return;
		}

		Dictionary<DataTable, List<DataColumn>> lost = DataUtils.GroupColumnsByTable(columns);
		List<ViewModelBinding> batch = new List<ViewModelBinding>(lost.Count);
		foreach (KeyValuePair<DataTable, List<DataColumn>> item in lost) {
			DataTable table = item.Key;
			ITableExtender extender = this.GetOrCreateTableExtender(table);
			IList<DataColumn> currentMax = extender.GetColumns();
			List<DataColumn> columnsToAdd = new List<DataColumn>(currentMax.Count);

			foreach (DataColumn column in item.Value) {
				if (!currentMax.Contains(column)) {
					columnsToAdd.Add(column);
				}
			}

			if (columnsToAdd.Count > 0) {
				// The view model's root node is this single table, and the KeySet binding is
				// limited to the missing columns.
				C1ViewModel model = new C1ViewModel(new DataSetViewHost(this.DataSet));
				model.RootNode = new ViewNode(table);
				ViewModelBinding context = new ViewModelBinding(null, model, VirtualModeEnum.KeySet, columnsToAdd, true);
				batch.Add(context);
				((TableExtenderTracker)extender).AddUniqueColumns(columnsToAdd);
			}
		}

		if (batch.Count > 0) {
			this.BeginContext();
			try {
				foreach (ViewModelBinding context in batch) {
					this.Enqueue(context);
				}
			} finally {
				this.EndContext();
			}
		}
	}

	void ConnectionSettings.SetConnection(DbConnection connection) {
		this.NotifyConnection(connection);
	}

	bool ConnectionSettings.IsReadOnly {
		get { return this.GetIsReadOnly(); }
	}

	#endregion

	#region internal methods

	/// <summary>
	/// If the tracker is not pending, its foreign keys to parents are updated with enable true, so
	/// keys to parents without changes are detached and keys to parents with changes are restored.
	/// If it is pending, child tables with changes lose their key to it and children without
	/// changes get theirs back.
	/// </summary>
	internal void OnTrackerEnabled(TableExtenderTracker master) {
		bool propagate = !master.IsPending();

		if (propagate) {
			this.UpdateParentConstraints(master, propagate);
		} else {
			this.UpdateChildConstraints(master, propagate);
		}
	}

	/// <summary>
	/// If the tracker is pending, every child's key to it is restored, because enable true forces
	/// restore, and the changed detail rows are recorded for the missing-parent scan. If it is not
	/// pending, enable false restores every key to its parents.
	/// </summary>
	internal void OnTrackerActivated(TableExtenderTracker tableExt) {
		bool hadActiveBackup = tableExt.IsPending();

		if (hadActiveBackup) {
			this.UpdateChildConstraints(tableExt, hadActiveBackup);
			this.CollectDetailRows(tableExt);
		} else {
			this.UpdateParentConstraints(tableExt, hadActiveBackup);
		}
	}

	/// <summary>
	/// Both branches pass a value that makes ToggleConstraints restore. Keys to parents are
	/// restored when not pending, and keys from children are restored when pending.
	/// </summary>
	internal void OnTrackerDisabled(TableExtenderTracker master) {
		bool propagate = !master.IsPending();

		if (propagate) {
			this.UpdateParentConstraints(master, !propagate);
		} else {
			this.UpdateChildConstraints(master, !propagate);
		}
	}

	internal void SetConnection(DbConnection value) {
		((ConnectionSettings)this).SetConnection(value);
	}

	internal static void PushTracked(DataTable table) {
		if (table != null) {
			trackedTables.Push(table);
		}
	}

	/// <summary>
	/// The top entry is popped whatever non-null table is passed, so push and pop calls must nest
	/// in last-in, first-out order.
	/// </summary>
	internal static void PopTracked(DataTable table) {
		if (table != null) {
			trackedTables.Pop();
		}
	}

	internal void OnTableCleared(DataTableClearEventArgs e) {
		// Empties the root batch that finished contexts merge into.
		this.rootBatch.Clear();
	}

	internal DataSetExtender SchemaExtenderForRead {
		get { return ((IDataSetExtender)this).Extender; }
	}

	internal DataSetExtender SchemaExtenderForWrite {
		get { return ((IDataSetExtender)this).DefaultExtender; }
	}

	internal CultureInfo GetLocale() {
		return this.DataSet.Locale;
	}

	internal CultureInfo Locale {
		set { this.DataSet.Locale = value; }
	}

	internal bool GetCaseSensitive() {
		return this.DataSet.CaseSensitive;
	}

	internal void SetCaseSensitive(bool value) {
		this.DataSet.CaseSensitive = value;
	}

	internal bool GetIsReadOnly() {
		return this.isReadOnly;
	}

	/// <summary>
	/// With an adapter map, only the map is consulted and a table missing from it yields null.
	/// Without a map, DataUtils.FindDataAdapter searches for one.
	/// </summary>
	internal DbDataAdapter GetAdapter(DataTable table) {
		DbDataAdapter adapter = null;
		if (this.Adapters != null) {
			this.Adapters.TryGetValue(table, out adapter);
		} else {
			adapter = DataUtils.FindDataAdapter(table);
		}
		return adapter;
	}

	#endregion

	#region connection

	/// <summary>
	/// Passes a database connection to all listeners.
	/// </summary>
	private void NotifyConnection(DbConnection context) {
		foreach (ICollectionChangeListener item in this.Listeners) {
			item.SetConnection(context);
		}
	}

	#endregion

	#region pending

	/// <summary>
	/// Increments the pending update count.
	/// </summary>
	internal void BeginUpdate() {
		this.pendingCount++;
	}

	/// <summary>
	/// Does nothing at zero, so unmatched calls cannot push the count below zero. At depth 1 the
	/// pending rows are fetched before the decrement, so IsUpdating stays true during the fetch,
	/// and the decrement happens in finally even if fetching throws.
	/// </summary>
	internal void EndUpdate() {
		if (this.pendingCount <= 0) {
			return;
		}
		try {
			if (this.pendingCount == 1) {
				this.ReleasePending();
			}
		} finally {
			this.pendingCount--;
		}
	}

	/// <summary>
	/// Gets whether an update is pending.
	/// </summary>
	internal bool IsUpdating {
		get { return this.pendingCount > 0; }
	}

	private void ReleasePending() {
		// The value read here is restored afterwards, whatever row loading does to
		// EnforceConstraints.
		bool oldEnforceConstraints = this.DataSet.EnforceConstraints;
		try {
			this.FetchMissingRows();
		} finally {
			this.DataSet.EnforceConstraints = oldEnforceConstraints;
		}
	}

	/// <summary>
	/// Runs in two passes over all trackers. The first turns recorded child rows into missing
	/// parent keys. The second queries each pending parent for its queued keys and adds the
	/// returned rows. If either pass found or added anything, the method calls itself again,
	/// because fetched parents may point to grandparents that are not loaded. It stops after a pass
	/// that adds nothing.
	/// </summary>
	private void FetchMissingRows() {
		bool dataHasBeenReleased = false;
		ICollection trackers = this.TableExtenders.Values;

		// missing parents
		foreach (TableExtenderTracker tableExt in trackers) {
			if (tableExt.GetRowMaps().GetRowLookup().Count != 0) {
				DataTable table = tableExt.GetDataTable();
				// Includes detached foreign keys, so a child is still checked against parents
				// whose constraint is currently removed.
				IList<ForeignKeyConstraint> constraints = this.GetForeignKeyConstraints(table);
				if (constraints.Count != 0) {
					ICollection<DataRow> childRows = tableExt.GetRowMaps().GetRowLookup().Keys;
					foreach (ForeignKeyConstraint constraint in constraints) {
						if (!this.ShouldAutoFetchParents(constraint.RelatedTable)) {
							continue;
						}

						DataColumn[] parentCols = DataUtils.GetParentKeyColumns(constraint);
						if (parentCols == null) {
							continue;
						}
						TableExtenderTracker extParent = (TableExtenderTracker)this.FindTableExtender(constraint.RelatedTable);
						// Only parents whose tracker exists and is pending receive keys.
						if (extParent == null || !extParent.IsPending()) {
							continue;
						}

						// A view of the parent's deleted rows sorted by primary key. Find on it
						// shows that a key was removed locally, and such keys are not fetched
						// again.
						DataView unchanged = new DataView(
							extParent.GetDataTable(),
							"",
							DataUtils.JoinColumnNames(extParent.GetDataTable().PrimaryKey, ","),
							DataViewRowState.Deleted);
						bool parentIsSimple = parentCols.Length == 1;

						foreach (DataRow childRow in childRows) {
							// get the parent key from the child record
							object[] parentPk = DataUtils.GetRowValues(childRow, (ICollection<DataColumn>)parentCols);
							// if the parent record has not been loaded
							if (StringHelper.a((IList)parentPk) < 0 && extParent.GetDataTable().Rows.Find(parentPk) == null
								&& unchanged.Find(parentPk) < 0) {

								// Single-column keys are stored as the bare value and composite
								// keys as the whole array. The keys of this lookup later become
								// the list passed to BuildKeyCommands.
								if (parentIsSimple) {
									extParent.GetRowMaps().GetValueLookup()[parentPk[0]] = parentPk[0];
								} else {
									extParent.GetRowMaps().GetValueLookup()[(object)parentPk] = (object)parentPk;
								}
								dataHasBeenReleased = true;
							}
						}
						unchanged.Dispose();
					}
				}
			}
			// Cleared for every tracker, including those without constraints, so the next
			// recursive pass does not scan the same child rows again.
			tableExt.GetRowMaps().GetRowLookup().Clear();
		}

		// missing rows of the pending tables
		foreach (TableExtenderTracker tableExt in trackers) {
			if (tableExt.GetRowMaps().GetValueLookup().Count != 0 && tableExt.IsPending() && this.ShouldAutoFetchParents(tableExt.GetDataTable())) {
				ITableExtender extRelated = tableExt;
				// A table without an adapter SelectCommand and connection is not queried, but its
				// queued keys are still cleared below.
				if (extRelated.Adapter != null && extRelated.Adapter.SelectCommand != null
					&& extRelated.Adapter.SelectCommand.Connection != null && !StringHelper.c(extRelated.Adapter.SelectCommand.Connection.ConnectionString)) {
					DataTable relatedTable = extRelated.Table;
					RowSetBase builder = new RowSetBase();
					builder.SetSource(extRelated);
					ConnectionContext dc = new ConnectionContext(this, extRelated.Adapter.SelectCommand.Connection);
					builder.SetSource(dc);

					// The connection is opened before LoadSchema and closed in finally, even when
					// no commands are built.
					dc.OpenConnection();
					try {
						builder.LoadSchema();
						DataTableInfo tableInfo;
						DbCommand[] batch = builder.BuildKeyCommands((ICollection<object>)tableExt.GetRowMaps().GetValueLookup().Keys, (IList<DataColumn>)null, out tableInfo);
						if (batch != null && batch.Length > 0) {
							// The table stays on the tracked stack and under TableColumnLock only
							// while rows are added, and both are released in finally blocks.
							PushTracked(relatedTable);
							try {
								TableColumnLock locker = new TableColumnLock(relatedTable);
								try {
									foreach (DbCommand command in batch) {
										DbDataReader reader = command.ExecuteReader();
										try {
											while (reader.Read()) {
												DataRow row = relatedTable.NewRow();
												for (int index = 0; index < tableInfo.GetColumns().Count; index++) {
													// Reader fields map by position onto tableInfo's
													// column list.
													row[tableInfo.GetColumns()[index]] = reader.GetValue(index);
												}
												relatedTable.Rows.Add(row);
												row.EndEdit();
												// AcceptChanges leaves fetched rows Unchanged, so
												// they do not show up as local modifications.
												row.AcceptChanges();

												dataHasBeenReleased = true;
											}
										} finally {
											reader.Close();
										}
									}
								} finally {
									locker.Release();
								}
							} finally {
								PopTracked(relatedTable);
							}
						}
					} finally {
						dc.CloseConnection(true);
					}
				}
			}
			// Cleared even for tables that were skipped, so no key is requested twice.
			tableExt.GetRowMaps().GetValueLookup().Clear();
		}

		if (dataHasBeenReleased) {
			this.FetchMissingRows();
		}
	}

	/// <summary>
	/// For each direct detail table of the master, including those linked only by a detached key, a
	/// detail whose extender has changes has all of its rows recorded. FetchMissingRows later
	/// checks these rows for parents that are not loaded.
	/// </summary>
	private void CollectDetailRows(TableExtenderTracker extMaster) {
		if (extMaster == null) {
			return;
		}

		DataTable master = extMaster.GetDataTable();
		Dictionary<DataTable, List<DataTable>> detailMasterMap = this.GetDetailMap();
		List<DataTable> details;
		if (detailMasterMap.TryGetValue(master, out details) && details != null && details.Count > 0) {
			ITableExtender extDetail;
			TableExtenderTracker tracker;

			foreach (DataTable detail in details) {
				extDetail = this.FindTableExtender(detail);
				if (extDetail != null && extDetail.HasChanges) {
					tracker = (TableExtenderTracker)extDetail;
					foreach (DataRow row in detail.Rows) {
						tracker.GetRowMaps().GetRowLookup()[row] = row;
					}
				}
			}
		}
	}

	/// <summary>
	/// AutoFetchParentsModeEnum.No: never auto-fetch inactive parents
	/// AutoFetchParentsModeEnum.Yes: always auto-fetch inactive parents
	/// AutoFetchParentsModeEnum.Default: auto-fetch according to table extender
	/// </summary>
	private AutoFetchParentsModeEnum GetAutoFetchParentsMode() {
		AutoFetchParentsModeEnum result = AutoFetchParentsModeEnum.Default;
		foreach (ICollectionChangeListener listener in this.Listeners) {
			if (listener.AutoFetchMode == AutoFetchParentsModeEnum.No) {
				return AutoFetchParentsModeEnum.No;
			}

			if (listener.AutoFetchMode == AutoFetchParentsModeEnum.Yes) {
				result = AutoFetchParentsModeEnum.Yes;
			}
		}
		return result;
	}

	/// <summary>
	/// An explicit Yes or No from the listeners decides. With Default, the table's entry in the
	/// write schema extender, looked up by TableName, supplies AutoFetchParentsForOrphans. That
	/// lookup may create the default extender. If the table has no entry, the last line returns
	/// false because mode is Default there.
	/// </summary>
	private bool ShouldAutoFetchParents(DataTable table) {
		AutoFetchParentsModeEnum mode = this.GetAutoFetchParentsMode();
		if (mode != AutoFetchParentsModeEnum.Default) {
			return mode == AutoFetchParentsModeEnum.Yes;
		}

		DataTableExtender tableExt = this.SchemaExtenderForWrite.Tables[table.TableName];
		if (tableExt != null) {
			return tableExt.AutoFetchParentsForOrphans;
		}
		return mode == AutoFetchParentsModeEnum.Yes;
	}

	#endregion

	#region context

	/// <summary>
	/// Every context level also counts as one update level, so closing the last one can trigger
	/// FetchMissingRows.
	/// </summary>
	private void BeginContext() {
		if (this.contextLevel == 0) {
			this.currentBatch = new PendingBatch(this.rootBatch);
		}
		this.contextLevel++;
		this.BeginUpdate();
	}

	/// <summary>
	/// Extra calls at level 0 are ignored. At the outermost level ProcessBatch balances the update
	/// counter itself, and inner levels call EndUpdate directly. The batch is merged into rootBatch
	/// even when processing throws.
	/// </summary>
	private void EndContext() {
		if (this.contextLevel > 0) {
			this.contextLevel--;
			if (this.contextLevel == 0) {
				try {
					this.ProcessBatch();
				} finally {
					this.rootBatch.Merge(this.currentBatch);
					this.currentBatch = null;
				}
			} else {
				this.EndUpdate();
			}
		}
	}

	private bool InContext {
		get { return this.contextLevel > 0; }
	}

	/// <summary>
	/// With no context open, the add is wrapped in its own context, so the binding is processed
	/// before this method returns.
	/// </summary>
	private void Enqueue(ViewModelBinding context) {
		bool separateContext = !this.InContext;

		if (separateContext) {
			this.BeginContext();
		}
		try {
			this.currentBatch.Add(context);
		} finally {
			if (separateContext) {
				this.EndContext();
			}
		}
	}

	/// <summary>
	/// A null batch only balances the update counter. Otherwise key columns are registered, and
	/// with constraints off the key items run first, then each binding group. EndUpdate may then
	/// fetch missing parents while constraints are still off. Every binding's owner is asked to
	/// apply its column mapping even if loading threw, and exceptions from owners are ignored.
	/// EnforceConstraints is restored last.
	/// </summary>
	private void ProcessBatch() {
		if (this.currentBatch == null) {
			this.EndUpdate();
			return;
		}

		this.CollectKeyColumns();
		bool oldEnforceConstraints = this.DataSet.EnforceConstraints;
		this.DataSet.EnforceConstraints = false;

		try {
			try {
				ReadOnlyCollection<ExtenderItem> keysBatches = this.currentBatch.GetKeyItems();
				foreach (ExtenderItem keyBatch in keysBatches) {
					// Items already enabled were loaded earlier and are skipped.
					if (!keyBatch.GetEnabled()) {
						this.ProcessItem(keyBatch);
						keyBatch.SetEnabled(true);
					}
				}

				List<BindingGroup> batches = this.currentBatch.GetGroups();
				foreach (BindingGroup batch in batches) {
					this.ProcessGroup(batch);
					batch.SetAllEnabled(true);
				}
				this.EndUpdate();
			} finally {
				ReadOnlyCollection<ViewModelBinding> contexts = this.currentBatch.GetBindings();
				foreach (ViewModelBinding context in contexts) {
					if (context.Owner != null) {
						try {
							context.Owner.ApplyColumnMapping(context);
						} catch {
						}
					}
				}
			}
		} finally {
			this.DataSet.EnforceConstraints = oldEnforceConstraints;
		}
	}

	/// <summary>
	/// A group whose view model has a filter is loaded with one combined query when
	/// FilterQueryBuilder can build it. Otherwise each item is processed on its own.
	/// </summary>
	private void ProcessGroup(BindingGroup batch) {
		if (batch == null || batch.GetItems().Count == 0) {
			return;
		}

		FilterQueryBuilder builder = null;
		if (batch.GetViewModel().HasFilter) {
			// The query selects only the columns required by the group's items that are not yet
			// enabled.
			builder = new FilterQueryBuilder(batch.GetViewModel(), this, this, this.GetRequiredColumns((IList<ExtenderItem>)batch.GetItems()));
		}

		if (builder != null && builder.IsActive) {
			IList<DbCommand> commands = new DbCommand[] { builder.Query.BuildCommand(builder.ConnectionContext) };
			try {
				this.LoadRows(commands, builder.TableInfos, batch.GetItems());
			} finally {
				builder.ConnectionContext.CloseConnection(true);
			}
		} else {
			foreach (ExtenderItem item in batch.GetItems()) {
				this.ProcessItem(item);
			}
		}
	}

	/// <summary>
	/// Does nothing for null or enabled items. Key bindings fetch their bookmarks through key
	/// commands. Other items first try a filter query over a one-table model and then fall back to
	/// the adapter's own SelectCommand. Tables without a usable adapter connection are skipped
	/// without error.
	/// </summary>
	private void ProcessItem(ExtenderItem context) {
		if (context == null || context.GetEnabled()) {
			return;
		}

		// A one-node view model rooted at the item's table, used by FilterQueryBuilder below.
		C1ViewModel cache = new C1ViewModel(new DataSetViewHost(this.DataSet));
		cache.RootNode = new ViewNode(context.DataTable);

		IList<DbCommand> commands;
		List<DataTableInfo> contexts;
		ConnectionContext icontext;

		if (context.State.GetActiveBinding() == BindingContext.Keys) {
			ITableExtender extender = this.GetOrCreateTableExtender(context.DataTable);
			if (
				extender.Adapter != null
				&& extender.Adapter.SelectCommand != null
				&& extender.Adapter.SelectCommand.Connection != null
				&& !StringHelper.c(extender.Adapter.SelectCommand.Connection.ConnectionString)
				) {
				RowSetBase cb = new RowSetBase();
				cb.SetSource(extender);
				DbConnection cn = extender.Adapter.SelectCommand.Connection;
				cb.SetSource(new ConnectionContext(this, cn));
				icontext = cb.Connection;
				cb.LoadSchema();
				DataTableInfo ictxt;
				// The bookmarks become the key values and the selected columns are limited to this
				// item's required columns.
				commands = cb.BuildKeyCommands((ICollection<object>)context.State.GetBookmarks(), this.GetRequiredColumns(new ExtenderItem[] { context }), out ictxt);
				contexts = new List<DataTableInfo>();
				contexts.Add(ictxt);
			} else {
				return;
			}
		} else {
			FilterQueryBuilder builder = new FilterQueryBuilder(cache, this, this,
				this.GetRequiredColumns(new ExtenderItem[] { context }));
			if (builder.IsActive) {
				commands = new DbCommand[] { builder.Query.BuildCommand(builder.ConnectionContext) };
				contexts = builder.TableInfos;
				icontext = builder.ConnectionContext;
			} else {
				ITableExtender extender = this.GetOrCreateTableExtender(context.DataTable);
				if (extender.Adapter != null && extender.Adapter.SelectCommand != null
					&& extender.Adapter.SelectCommand.Connection != null
					&& !StringHelper.c(extender.Adapter.SelectCommand.Connection.ConnectionString)
					) {
					// The item is replaced by one with VirtualModeEnum.None, so LoadRows releases
					// matching unchanged rows and does not track new ones.
					context = new ExtenderItem(context.DataTable, context.Owner, VirtualModeEnum.None, context.State, context.Columns);
					RowSetBase cb = new RowSetBase();
					cb.SetSource(extender);
					icontext = new ConnectionContext(this, extender.Adapter.SelectCommand.Connection);
					cb.SetSource(icontext);
					cb.LoadSchema();
					commands = new DbCommand[] { extender.Adapter.SelectCommand };
					DataTableInfo ictxt = cb.Schema.ColumnMap;
					if (ictxt == null) {
						// Without a column map the rows cannot be placed, so the connection is
						// released and nothing is loaded.
						icontext.ReleaseConnection();
						return;
					}
					contexts = new List<DataTableInfo>();
					contexts.Add(ictxt);
				} else {
					return;
				}
			}
		}

		try {
			this.LoadRows(commands, contexts, new TableBindingCollection(new ExtenderItem[] { context }));
		} finally {
			if (icontext != null) {
				icontext.CloseConnection(true);
			}
		}
	}

	/// <summary>
	/// Loads reader rows into one or more tables. It returns early if there are no commands or if
	/// every item is already enabled. Each remaining item's table is locked, pushed as tracked and
	/// switched to auto-fetch. Existing Unchanged rows are refreshed, new keys are added as
	/// Unchanged rows, and rows with local edits or deletions are left alone. Afterwards the
	/// trackers are marked serializable on failure or enabled on success.
	/// </summary>
	private void LoadRows(IList<DbCommand> commands, List<DataTableInfo> contexts, TableBindingCollection references) {
		if (commands == null || commands.Count == 0) {
			return;
		}

		bool anyUpdate = false;
		for (int i = 0; i < references.Count; i++) {
			if (!references[i].GetEnabled()) {
				anyUpdate = true;
				break;
			}
		}

		if (!anyUpdate) {
			// nothing to read
			return;
		}

		TableColumnLock[] collectors = new TableColumnLock[references.Count];
		for (int i = 0; i < collectors.Length; i++) {
			ExtenderItem node = references[i];
			if (node.GetEnabled()) {
				continue;
			}

			collectors[i] = new TableColumnLock(node.DataTable);
			PushTracked(node.DataTable);
			this.GetOrCreateTableExtender(node.DataTable).SetAutoFetch(true);
		}

		// update is false only for a single table info whose table is empty. For example, a first
		// load into an empty table adds every row without a Find.
		bool update = contexts.Count != 1 || contexts[0].GetDataTable().Rows.Count != 0;
		// Several infos that name the same table share one view of deleted rows.
		Dictionary<DataTable, DataView> nullMap = new Dictionary<DataTable, DataView>(references.Count);
		TableExtenderTracker[] exts = new TableExtenderTracker[contexts.Count];
		DataView[] nulls = new DataView[contexts.Count];
		for (int i = 0; i < exts.Length; i++) {
			DataTable table = contexts[i].GetDataTable();
			if (update) {
				DataView dv;
				if (!nullMap.TryGetValue(table, out dv)) {
					dv = new DataView(table, "", DataUtils.JoinColumnNames(table.PrimaryKey, ","), DataViewRowState.Deleted);
					nullMap.Add(table, dv);
				}
				nulls[i] = dv;
			}
			exts[i] = (TableExtenderTracker)this.GetOrCreateTableExtender(table);
		}

		bool virtualDataActive = false;
		try {
			foreach (DbCommand command in commands) {
				DbDataReader reader = command.ExecuteReader();
				try {
					while (reader.Read()) {
						for (int i = 0; i < contexts.Count; i++) {
							DataTableInfo tableInfo = contexts[i];
							if (tableInfo.GetColumns().Count <= 0) {
								continue;
							}

							DataTable table = tableInfo.GetDataTable();
							DataView nullView = nulls[i];

							ExtenderItem node = references.FindByTable(table);
							TableExtenderTracker ext = exts[i];

							// Key parts come from the reader positions in GetIndices, and an index
							// of -1 leaves that part null. The row is skipped for this table
							// unless StringHelper.a returns false for at least one part.
							object[] keys = new object[tableInfo.GetIndices().Count];
							bool valid = false;
							for (int j = 0; j < keys.Length; j++) {
								if (tableInfo.GetIndices()[j] >= 0) {
									keys[j] = reader.GetValue(tableInfo.GetIndices()[j]);
								}

								if (!valid && !StringHelper.a(keys[j])) {
									valid = true;
								}
							}
							if (!valid) {
								continue;
							}

							DataRow current = update ? table.Rows.Find(keys) : null;
							if (current != null) {
								// Rows with local edits or deletions are not overwritten.
								if (current.RowState == DataRowState.Unchanged) {
									bool beginEditIfChanged = false;
									// Editing starts at the first differing column, and that
									// column and every later one are copied. For example, with
									// columns A, B and C and a difference in B, only B and C are
									// assigned, since A already matches.
									for (int k = 0; k < tableInfo.GetColumns().Count; k++) {
										object newValue = reader.GetValue(tableInfo.GetPosition() + k);
										if (!beginEditIfChanged && tableInfo.GetColumns()[k] != null) {
											beginEditIfChanged = DataUtils.CompareValues(newValue, current[tableInfo.GetColumns()[k]]) != 0;
											if (beginEditIfChanged) {
												current.BeginEdit();
											}
										}
										if (beginEditIfChanged) {
											current[tableInfo.GetColumns()[k]] = newValue;
										}
									}
									if (beginEditIfChanged) {
										current.EndEdit();
										// AcceptChanges keeps the refreshed row Unchanged.
										current.AcceptChanges();
									}

									if (node.GetVirtualMode() == VirtualModeEnum.None) {
										ext.ReleaseRow(current);
									}
								}
							} else if (!update || nullView.Find(keys) < 0) {
								DataRow row = table.NewRow();
								for (int j = 0; j < tableInfo.GetColumns().Count; j++) {
									if (tableInfo.GetColumns()[j] != null) {
										row[tableInfo.GetColumns()[j]] = reader.GetValue(tableInfo.GetPosition() + j);
									}
								}
								// KeySet items notify the tracker before the row is added and
								// track the row afterwards.
								if (node.GetVirtualMode() == VirtualModeEnum.KeySet) {
									ext.OnRowMapEmpty(row);
								}
								table.Rows.Add(row);
								row.EndEdit();
								row.AcceptChanges();

								if (node.GetVirtualMode() == VirtualModeEnum.KeySet) {
									ext.TrackRow(row);
								}
							}
						}
					}
				} finally {
					reader.Close();
				}
			}
		} catch {
			// The flag only chooses which tracker state is set in finally. The exception is
			// rethrown unchanged.
			virtualDataActive = true;
			throw;
		} finally {
			for (int i = 0; i < collectors.Length; i++) {
				if (collectors[i] != null) {
					TableColumnLock collector = collectors[i];
					PopTracked(collector.Table);
					if (virtualDataActive) {
						this.GetOrCreateTableExtender(collector.Table).SetSerializable(true);
					} else {
						this.GetOrCreateTableExtender(collector.Table).SetEnabled(true);
					}
					collector.Release();
				}
			}
			foreach (DataView nullView in nullMap.Values) {
				nullView.Dispose();
			}
		}
	}

	/// <summary>
	/// Returns an empty array for null. Otherwise it returns the columns held by the table's
	/// extender, creating the extender if needed.
	/// </summary>
	private IList<DataColumn> GetTableColumns(DataTable dataTable) {
		if (dataTable == null) {
			return new DataColumn[0];
		}
		ITableExtender tableExt = this.GetOrCreateTableExtender(dataTable);
		return tableExt.GetColumns();
	}

	/// <summary>
	/// Collects each listener's key columns plus the foreign-key columns linking two tables that
	/// both have changes or appear in the current batch. For example, if Orders is in the batch,
	/// Customers has changes and Orders references Customers, then Orders' key columns are added.
	/// The columns are grouped by table and registered on the trackers, so later queries select
	/// them.
	/// </summary>
	private void CollectKeyColumns() {
		List<DataColumn> additional = new List<DataColumn>();
		foreach (ICollectionChangeListener listener in this.Listeners) {
			IList<DataColumn> current = listener.KeyColumns();
			if (current != null) {
				additional.AddRange(current);
			}
		}

		{
			Dictionary<DataTable, DataTable> allTables = new Dictionary<DataTable, DataTable>();
			foreach (ITableExtender tableExt in this.TableExtenders.Values) {
				if (tableExt.HasChanges) {
					allTables[tableExt.Table] = tableExt.Table;
				}
			}

			if (this.currentBatch != null) {
				ReadOnlyCollection<DataTable> tables = this.currentBatch.GetTables();
				foreach (DataTable table in tables) {
					allTables[table] = table;
				}
			}

			foreach (DataTable child in allTables.Keys) {
				IList<ForeignKeyConstraint> constraints = this.GetForeignKeyConstraints(child);
				foreach (ForeignKeyConstraint constraint in constraints) {
					if (allTables.ContainsKey(constraint.RelatedTable)) {
						// Detached foreign keys count too, because GetForeignKeyConstraints
						// includes them.
						additional.AddRange(constraint.Columns);
					}
				}
			}

			Dictionary<DataTable, List<DataColumn>> lost = new Dictionary<DataTable, List<DataColumn>>(allTables.Count);
			foreach (DataColumn column in additional) {
				DataTable table = column.Table;
				// Columns with no table are dropped.
				if (table != null) {
					List<DataColumn> columns;
					if (!lost.TryGetValue(table, out columns)) {
						columns = new List<DataColumn>();
						lost.Add(table, columns);
					}
					columns.Add(column);
				}
			}

			foreach (KeyValuePair<DataTable, List<DataColumn>> item in lost) {
				DataTable table = item.Key;
				TableExtenderTracker extender = (TableExtenderTracker)this.GetOrCreateTableExtender(table);
				extender.AddUniqueColumns(item.Value);
			}
		}
	}

	/// <summary>
	/// Only items not yet enabled contribute. A KeySet item without a column list uses every column
	/// its extender holds. Any other item uses its listed columns, or all columns if none are
	/// listed, plus the primary key so rows can be matched, and that list goes through
	/// StringHelper.Distinct. The result can still repeat columns across items.
	/// </summary>
	private IList<DataColumn> GetRequiredColumns(IList<ExtenderItem> nodes) {
		if (nodes == null || nodes.Count == 0) {
			return new DataColumn[0];
		}

		List<DataColumn> result = new List<DataColumn>();
		foreach (ExtenderItem node in nodes) {
			if (!node.GetEnabled()) {
				if (node.GetVirtualMode() == VirtualModeEnum.KeySet && node.Columns == null) {
					result.AddRange(this.GetTableColumns(node.DataTable));
				} else {
					List<DataColumn> columns = new List<DataColumn>(node.DataTable.Columns.Count);
					foreach (DataColumn column in node.DataTable.Columns) {
						// add column to the query if no columns are specified or the column is among the specified ones
						if (node.Columns == null || node.Columns.Contains(column)) {
							columns.Add(column);
						}
					}
					columns.AddRange(node.DataTable.PrimaryKey);
					result.AddRange(StringHelper.Distinct<DataColumn>((IList<DataColumn>)columns));
				}
			}
		}
		return result;
	}

	#endregion

	#region tables

	private DataSet DataSet {
		get { return this.dataSet; }
	}

	private ITableExtender GetTableExtender(string tableName) {
		// An unknown table name yields null without creating an extender.
		DataTable table = this.DataSet.Tables[tableName];
		if (table == null) {
			return null;
		}
		return this.GetOrCreateTableExtender(table);
	}

	/// <summary>
	/// Creates at most one tracker per table. Trackers are stored on first use and this class never
	/// removes them.
	/// </summary>
	private ITableExtender GetOrCreateTableExtender(DataTable table) {
		if (table == null) {
			return null;
		}
		ITableExtender extender = this.FindTableExtender(table);
		if (extender == null) {
			extender = new TableExtenderTracker(this, table);
			this.TableExtenders.Add(table, extender);
		}
		return extender;
	}

	private ITableExtender FindTableExtender(DataTable table) {
		if (table == null) {
			return null;
		}
		ITableExtender extender;
		if (this.TableExtenders.TryGetValue(table, out extender)) {
			return extender;
		}
		return null;
	}

	private Collection<ICollectionChangeListener> Listeners {
		get { return this.listeners; }
	}

	private Dictionary<DataTable, ITableExtender> TableExtenders {
		get { return this.tableExtenders; }
	}

	private Dictionary<DataTable, DbDataAdapter> Adapters {
		get { return this.adapters; }
	}

	#endregion

	#region events

	/// <summary>
	/// Only collection-level events are attached here. Constraint handlers are attached per table
	/// in OnTablesCollectionChanged.
	/// </summary>
	private void Subscribe() {
		if (this.DataSet != null) {
			this.DataSet.Tables.CollectionChanging += new CollectionChangeEventHandler(this.OnTablesCollectionChanging);
			this.DataSet.Tables.CollectionChanged += new CollectionChangeEventHandler(this.OnTablesCollectionChanged);
			this.DataSet.Relations.CollectionChanged += new CollectionChangeEventHandler(this.NotifyChanged);
		}
	}

	private void Unsubscribe() {
		if (this.DataSet != null) {
			this.DataSet.Tables.CollectionChanging -= new CollectionChangeEventHandler(this.OnTablesCollectionChanging);
			this.DataSet.Tables.CollectionChanged -= new CollectionChangeEventHandler(this.OnTablesCollectionChanged);
			this.DataSet.Relations.CollectionChanged -= new CollectionChangeEventHandler(this.NotifyChanged);
		}
	}

	private void SubscribeTable(DataTable table) {
		if (table != null) {
			table.Constraints.CollectionChanged += new CollectionChangeEventHandler(this.OnConstraintsChanged);
		}
	}

	private void UnsubscribeTable(DataTable table) {
		if (table != null) {
			table.Constraints.CollectionChanged -= new CollectionChangeEventHandler(this.OnConstraintsChanged);
		}
	}

	private void NotifyChanging(object sender, CollectionChangeEventArgs e) {
		foreach (ICollectionChangeListener listener in this.Listeners) {
			listener.OnTablesChanged(e);
		}
	}

	/// <summary>
	/// Also subscribed directly to Relations.CollectionChanged, so relation changes reach the
	/// listeners the same way as table changes.
	/// </summary>
	private void NotifyChanged(object sender, CollectionChangeEventArgs e) {
		foreach (ICollectionChangeListener listener in this.Listeners) {
			listener.OnTablesChanging(e);
		}
	}

	private void OnTablesCollectionChanging(object sender, CollectionChangeEventArgs e) {
		this.tablesBeforeRefresh = null;
		// The snapshot is taken only for Refresh and is cleared for every other action.
		if (e.Action == CollectionChangeAction.Refresh && this.DataSet != null) {
			this.tablesBeforeRefresh = new DataTable[this.DataSet.Tables.Count];
			this.DataSet.Tables.CopyTo(this.tablesBeforeRefresh, 0);
		}
		this.NotifyChanging(sender, e);
	}

	private void OnTablesCollectionChanged(object sender, CollectionChangeEventArgs e) {
		// Any table change can alter dependencies, so the cached order is dropped first.
		this.tableOrder = null;
		switch (e.Action) {
		case CollectionChangeAction.Refresh:
			// On Refresh every table from the snapshot is unsubscribed and every current table is
			// subscribed, which keeps each table to one handler.
			if (this.tablesBeforeRefresh != null) {
				foreach (DataTable table in this.tablesBeforeRefresh) {
					this.UnsubscribeTable(table);
				}
			}
			if (this.DataSet != null) {
				foreach (DataTable table in this.DataSet.Tables) {
					this.SubscribeTable(table);
				}
			}
			break;
		case CollectionChangeAction.Add:
			DataTable added = e.Element as DataTable;
			if (added != null) {
				this.SubscribeTable(added);
			}
			break;
		case CollectionChangeAction.Remove:
			DataTable removed = e.Element as DataTable;
			if (removed != null) {
				this.UnsubscribeTable(removed);
			}
			break;
		}
		this.NotifyChanged(sender, e);
	}

	private void OnConstraintsChanged(object sender, CollectionChangeEventArgs e) {
		// A constraint change can alter the dependency order, so the cache is rebuilt on next use.
		this.tableOrder = null;
	}

	#endregion

	#region constraints

	/// <summary>
	/// Only the table's attached foreign keys are considered. restore is true when enable is false.
	/// When enable is true it equals whether the parent's tracker has changes, so a key to a parent
	/// with no tracker or no changes is detached.
	/// </summary>
	private void UpdateParentConstraints(TableExtenderTracker tracker, bool enable) {
		DataTable table = tracker.GetDataTable();
		IList<ForeignKeyConstraint> constraints = DataUtils.GetForeignKeys((ICollection)table.Constraints, (DataTable)null);
		foreach (ForeignKeyConstraint constraint in constraints) {
			DataTable parent = constraint.RelatedTable;
			bool parentHasChanges = false;
			ITableExtender parentExt;
			if (this.TableExtenders.TryGetValue(parent, out parentExt)) {
				parentHasChanges = parentExt.HasChanges;
			}
			this.ToggleConstraints(parent, table, !enable ? true : parentHasChanges);
		}
	}

	/// <summary>
	/// Children come from referencing tables and from detached keys to this table. restore is true
	/// when the child has no changes or enable is true, so only a changed child with enable false
	/// has its key detached.
	/// </summary>
	private void UpdateChildConstraints(TableExtenderTracker tracker, bool enable) {
		DataTable table = tracker.GetDataTable();
		IList<DataTable> children = this.GetChildTables(table);
		foreach (DataTable child in children) {
			bool childHasChanges = false;
			ITableExtender childExt;
			if (this.TableExtenders.TryGetValue(child, out childExt)) {
				childHasChanges = childExt.HasChanges;
			}
			this.ToggleConstraints(table, child, !childHasChanges ? true : enable);
		}
	}

	/// <summary>
	/// Restoring moves the detached keys between this parent and child back into child.Constraints
	/// and drops the dictionary entry once its list is empty. Detaching removes the child's
	/// attached keys to this parent and appends them to the child's list, creating the list on
	/// first use.
	/// </summary>
	private void ToggleConstraints(DataTable parent, DataTable child, bool restore) {
		if (restore) {
			List<ForeignKeyConstraint> suspended = null;
			if (this.suspendedConstraints.TryGetValue(child, out suspended)) {
				IList<ForeignKeyConstraint> matching = DataUtils.GetForeignKeys((ICollection)suspended, parent);
				if (matching.Count > 0) {
					foreach (ForeignKeyConstraint constraint in matching) {
						child.Constraints.Add(constraint);
						suspended.Remove(constraint);
					}
					if (suspended.Count == 0) {
						this.suspendedConstraints.Remove(child);
						return;
					}
				}
			}
		} else {
			IList<ForeignKeyConstraint> matching = DataUtils.GetForeignKeys((ICollection)child.Constraints, parent);
			if (matching.Count > 0) {
				List<ForeignKeyConstraint> suspended = null;
				if (!this.suspendedConstraints.TryGetValue(child, out suspended)) {
					suspended = new List<ForeignKeyConstraint>(matching.Count);
					this.suspendedConstraints[child] = suspended;
				}
				suspended.AddRange(matching);
				foreach (ForeignKeyConstraint constraint in matching) {
					child.Constraints.Remove(constraint);
				}
			}
		}
	}

	/// <summary>
	/// Tables whose key to this table is currently detached are added, so restoring can still reach
	/// them.
	/// </summary>
	private IList<DataTable> GetChildTables(DataTable table) {
		List<DataTable> result = new List<DataTable>();
		IList<DataTable> referencing = DataUtils.GetReferencingTables(table);
		result.AddRange(referencing);
		IEnumerator<DataTable> keys = this.suspendedConstraints.Keys.GetEnumerator();
		IEnumerator<List<ForeignKeyConstraint>> values = this.suspendedConstraints.Values.GetEnumerator();
		while (keys.MoveNext() && values.MoveNext()) {
			List<ForeignKeyConstraint> suspended = values.Current;
			IList<ForeignKeyConstraint> matching = DataUtils.GetForeignKeys((ICollection)suspended, table);
			if (matching.Count > 0) {
				result.Add(keys.Current);
			}
		}
		return result;
	}

	/// <summary>
	/// Returns attached keys plus detached ones, so dependency logic sees the whole schema while
	/// some constraints are removed.
	/// </summary>
	private IList<ForeignKeyConstraint> GetForeignKeyConstraints(DataTable table) {
		List<ForeignKeyConstraint> result = new List<ForeignKeyConstraint>();
		if (table != null) {
			result.AddRange(DataUtils.GetForeignKeys((ICollection)table.Constraints, (DataTable)null));
			List<ForeignKeyConstraint> suspended;
			if (this.suspendedConstraints.TryGetValue(table, out suspended)) {
				result.AddRange(suspended);
			}
		}
		return result;
	}

	/// <summary>
	/// Maps each parent table to its distinct child tables, counting detached keys as well. For
	/// example, if Orders and Payments both reference Customers, the entry for Customers is
	/// [Orders, Payments].
	/// </summary>
	private Dictionary<DataTable, List<DataTable>> GetDetailMap() {
		if (this.DataSet == null) {
			return new Dictionary<DataTable, List<DataTable>>();
		}
		Dictionary<DataTable, List<DataTable>> result = new Dictionary<DataTable, List<DataTable>>(this.DataSet.Tables.Count);
		foreach (DataTable table in this.DataSet.Tables) {
			IList<ForeignKeyConstraint> constraints = this.GetForeignKeyConstraints(table);
			foreach (ForeignKeyConstraint constraint in constraints) {
				List<DataTable> details;
				if (result.TryGetValue(constraint.RelatedTable, out details)) {
					if (!details.Contains(table)) {
						details.Add(table);
					}
				} else {
					details = new List<DataTable>();
					details.Add(table);
					result.Add(constraint.RelatedTable, details);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// A depth-first walk pushes a table after its details and before its parents, so popping
	/// yields parents first. Trace with Orders referencing Customers in the order Customers,
	/// Orders. Visiting Customers visits Orders, which pushes Orders, and then pushes Customers.
	/// Popping gives Customers 0 and Orders 1, and the reverse table order gives the same result.
	/// </summary>
	private Dictionary<DataTable, int> GetTableOrder(Dictionary<DataTable, List<DataTable>> masters) {
		if (this.DataSet == null || this.DataSet.Tables.Count == 0) {
			return new Dictionary<DataTable, int>();
		}
		Stack<DataTable> stack = new Stack<DataTable>(this.DataSet.Tables.Count);
		Dictionary<DataTable, DataTable> visited = new Dictionary<DataTable, DataTable>(this.DataSet.Tables.Count);
		foreach (DataTable table in this.DataSet.Tables) {
			this.VisitTable(table, stack, visited, masters);
		}

		Dictionary<DataTable, int> result = new Dictionary<DataTable, int>(this.DataSet.Tables.Count);
		int order = 0;
		while (stack.Count > 0) {
			result.Add(stack.Pop(), order);
			order++;
		}
		return result;
	}

	private void VisitTable(DataTable table, Stack<DataTable> stack, Dictionary<DataTable, DataTable> visited, Dictionary<DataTable, List<DataTable>> masters) {
		// The visited set stops cycles between tables from recursing forever.
		if (visited.ContainsKey(table)) {
			return;
		}
		visited.Add(table, table);
		List<DataTable> details;
		if (masters.TryGetValue(table, out details)) {
			foreach (DataTable detail in details) {
				this.VisitTable(detail, stack, visited, masters);
			}
		}
		stack.Push(table);

		IList<ForeignKeyConstraint> constraints = this.GetForeignKeyConstraints(table);
		foreach (ForeignKeyConstraint constraint in constraints) {
			this.VisitTable(constraint.RelatedTable, stack, visited, masters);
		}
	}

	#endregion

	#region internal classes

	/// <summary>
	/// Builds one SELECT joining every node of a view model. Tables get aliases t1, t2 and so on,
	/// and columns get c1, c2 and so on. For each table a DataTableInfo records its first reader
	/// position, its selected columns and where its key columns sit. IsActive becomes false when
	/// any part cannot be expressed. The first table opens the shared connection, and callers close
	/// it through ConnectionContext after running the query.
	/// </summary>
	internal class FilterQueryBuilder {
		private readonly C1ViewModel model;
		private readonly IDataSetExtender extender;
		private readonly ConnectionSettings settings;
		private readonly SelectQuery query;
		private bool active;
		private ConnectionContext connectionContext;
		private readonly Dictionary<string, TextHolder> tableMap;
		private readonly Dictionary<DataTable, RowSetBase> builderMap;
		private readonly Dictionary<string, ColumnRef> columnMap;
		private readonly List<DataTableInfo> tableInfos;
		private readonly IList<DataColumn> lostColumns;

		public FilterQueryBuilder(C1ViewModel model, IDataSetExtender extender, ConnectionSettings settings, IList<DataColumn> lostColumns) {
			this.columnMap = new Dictionary<string, ColumnRef>();
			if (model == null || extender == null || settings == null) {
				throw new ArgumentNullException();
			}

			this.model = model;
			this.extender = extender;
			this.settings = settings;
			// An empty list is stored as null, which means every mappable column is selected.
			this.lostColumns = (lostColumns == null || lostColumns.Count == 0) ? null : lostColumns;

			this.query = new SelectQuery();
			this.tableMap = new Dictionary<string, TextHolder>(this.model.AllViewNodes.Count);
			this.builderMap = new Dictionary<DataTable, RowSetBase>(this.model.AllViewNodes.Count);
			this.tableInfos = new List<DataTableInfo>(this.model.AllViewNodes.Count);
			this.Build();
		}

		#region property

		public SelectQuery Query {
			get { return this.query; }
		}

		public bool IsActive {
			get { return this.active; }
		}

		public List<DataTableInfo> TableInfos {
			get { return this.tableInfos; }
		}

		public ConnectionContext ConnectionContext {
			get { return this.connectionContext; }
		}

		private C1ViewModel Model {
			get { return this.model; }
		}

		private IDataSetExtender Extender {
			get { return this.extender; }
		}

		private ConnectionSettings Settings {
			get { return this.settings; }
		}

		private IList<DataColumn> LostColumns {
			get { return this.lostColumns; }
		}

		#endregion

		#region internal methods

		private void Build() {
			this.active = this.SpecifyStructure(this.Model.RootNode);
			if (this.active && this.Model.WhereExpressionTree != null) {
				// The clone is rewritten in place, so the model's own expression tree is left
				// unchanged.
				EomOperandElement eomCopy = (EomOperandElement)this.Model.WhereExpressionTree.Clone();
				if (!this.IdentifyReferences(ref eomCopy)) {
					this.active = false;
					return;
				}
				this.Query.GetWhereCondition().SetOperand(eomCopy);
			}
		}

		/// <summary>
		/// Adds one node to the query and then recurses into its child joins. It returns false if
		/// the node's adapter has no usable connection, its SelectCommand already has a WHERE
		/// clause, its connection string differs from the first one, its schema is not editable, or
		/// a column cannot be mapped.
		/// </summary>
		private bool SpecifyStructure(ViewNode viewNode) {
			DataTable table = viewNode.Table;
			ITableExtender tableSchemaInfo = this.Extender.GetTable(viewNode.Table.TableName);

			DbConnection connection = null;
			if (
				tableSchemaInfo.Adapter != null && tableSchemaInfo.Adapter.SelectCommand != null
				&& tableSchemaInfo.Adapter.SelectCommand.Connection != null && !StringHelper.c(tableSchemaInfo.Adapter.SelectCommand.Connection.ConnectionString)
				) {
				if (SqlTextParser.ContainsWhereClause(tableSchemaInfo.Adapter.SelectCommand.CommandText)) {
					return false;
				}
				connection = tableSchemaInfo.Adapter.SelectCommand.Connection;
			} else {
				return false;
			}

			RowSetBase childBuilder;

			if (!this.builderMap.TryGetValue(table, out childBuilder)) {
				childBuilder = new RowSetBase();
				childBuilder.SetSource(tableSchemaInfo);
				if (this.connectionContext == null) {
					this.connectionContext = new ConnectionContext(this.Settings, connection);
					this.connectionContext.OpenConnection();
				} else if (string.Compare(this.connectionContext.GetConnectionString(), connection.ConnectionString, false) != 0) {
					return false;
				}
				childBuilder.SetSource(this.connectionContext);
				childBuilder.LoadSchema();
				this.builderMap[table] = childBuilder;
			}

			if (!childBuilder.Schema.IsEditable) {
				// must have primary keys
				return false;
			}

			TextHolder childAlias;
			if (!this.tableMap.TryGetValue(viewNode.TableAlias, out childAlias)) {
				childAlias = new TextHolder();
				childAlias.SetName(childBuilder.Schema.BaseTableName);
				// Aliases number the distinct nodes, so the third node to get an alias becomes t3.
				childAlias.SetAlias("t" + (this.tableMap.Count + 1).ToString());
				childAlias.SetValue(childBuilder.Schema.BaseSchemaName);
				this.tableMap[viewNode.TableAlias] = childAlias;
			}
			this.Query.FromClause.Tables.Add(childAlias);

			DataTableInfo reference = new DataTableInfo();
			reference.SetDataTable(table);
			// The position is the number of columns already selected, which is the offset of this
			// table's first column in each reader row. Each key index starts at -1 and stays -1 if
			// that key column is not selected.
			reference.SetPosition(this.Query.SelectClause.Columns.Count);
			this.TableInfos.Add(reference);
			DataColumn[] primaryKey = table.PrimaryKey;
			for (int i = 0; i < primaryKey.Length; i++) {
				reference.GetIndices().Add(-1);
			}

			for (int i = 0; i < table.Columns.Count; i++) {
				DataColumn column = table.Columns[i];
				// Columns already mapped for this node alias are skipped.
				if (this.FindColumn(viewNode.TableAlias, column) == null) {
					int pki = ((IList)primaryKey).IndexOf(column);
					ColumnSchemaRow schemaRow = childBuilder.Schema[column];
					if (schemaRow != null && !schemaRow.IsPhysicalColumn()) {
						ColumnRef et = new ColumnRef();
						et.SetName(schemaRow.BaseColumnName);
						et.SetQualifier(childAlias.GetAlias());
						// Every mapped column gets an alias and a columnMap entry even when it is
						// not selected, so joins and the WHERE rewrite can still refer to it.
						et.SetAlias("c" + (this.columnMap.Count + 1).ToString());

						this.AddColumn(viewNode.TableAlias, column, et);

						bool hold = this.LostColumns == null || this.LostColumns.Contains(column);
						if (hold) {
							this.Query.SelectClause.Columns.Add(et);
							reference.GetColumns().Add(column);
							if (pki >= 0) {
								// Records the reader position of the key column. For example, if
								// it is the second column selected overall, its index becomes 1.
								reference.GetIndices()[pki] = this.Query.SelectClause.Columns.Count - 1;
							}
						}
					} else {
						// A column without a schema row, or one for which IsPhysicalColumn is
						// true, makes the whole query unbuildable.
						return false;
					}
				}
			}

			if (viewNode.ParentJoin != null && viewNode.ParentJoin.ParentNode != null) {
				SqlElementSet checker = new SqlElementSet();
				checker.SetJoinKind(viewNode.ParentJoin.JoinType == JoinTypeEnum.Inner ? JoinKind.Inner : JoinKind.LeftOuter);
				DataRelation relation = viewNode.ParentJoin.JoinRelation;

				DataColumn[] masters;
				DataColumn[] details;
				// IsOneToMany decides which side of the relation belongs to the parent node. The
				// parent's columns were mapped earlier in the recursion.
				if (viewNode.ParentJoin.IsOneToMany) {
					masters = relation.ParentColumns;
					details = relation.ChildColumns;
				} else {
					masters = relation.ChildColumns;
					details = relation.ParentColumns;
				}
				string masterAlias = viewNode.ParentJoin.ParentNode.TableAlias;
				for (int i = 0; i < masters.Length; i++) {
					checker.GetPrimary().Add(this.FindColumn(masterAlias, masters[i]));
					checker.GetSecondary().Add(this.FindColumn(viewNode.TableAlias, details[i]));
				}

				this.Query.FromClause.Joins.Add(checker);
			}

			foreach (ViewJoin join in viewNode.Joins) {
				// The recursion is depth-first, and one failing child makes the whole builder
				// inactive.
				if (!this.SpecifyStructure(join.ChildNode)) {
					return false;
				}
			}
			return true;
		}

		private ColumnRef FindColumn(string tableAlias, DataColumn column) {
			ColumnRef selectableColumn;
			if (this.columnMap.TryGetValue(this.GetColumnKey(tableAlias, column), out selectableColumn)) {
				return selectableColumn;
			}

			return null;
		}

		private void AddColumn(string tableAlias, DataColumn column, ColumnRef selectNode) {
			this.columnMap.Add(this.GetColumnKey(tableAlias, column), selectNode);
		}

		/// <summary>
		/// Keys combine the model's table alias and the column name. For example, alias Orders and
		/// column Id give "Orders.Id".
		/// </summary>
		private string GetColumnKey(string tableAlias, DataColumn column) {
			return tableAlias + "." + column.ColumnName;
		}

		/// <summary>
		/// Replaces each model column reference in the cloned tree with a SqlColumnOperand that
		/// points to its mapped ColumnRef, updating the parent operation's Left or Right link. It
		/// recurses through operations and function parameters and returns false as soon as a
		/// referenced column was not mapped. Other node kinds pass through unchanged.
		/// </summary>
		private bool IdentifyReferences(ref EomOperandElement eomNode) {
			if (eomNode == null) {
				return true;
			}

			ViewModelColumnRef eomColumn;
			EomOperation eomOperation;
			EomFunctionCall eomFunctionCall;
			if ((eomColumn = eomNode as ViewModelColumnRef) != null) {
				SqlColumnOperand columnRef = new SqlColumnOperand();
				if (eomColumn.Parent != null) {
					EomOperation parentOper = eomColumn.Parent;
					if ((object)parentOper.Left == (object)eomColumn) {
						parentOper.Left = columnRef;
					}
					if ((object)parentOper.Right == (object)eomColumn) {
						parentOper.Right = columnRef;
					}
				}
				columnRef.OperandType = eomColumn.OperandType;
				columnRef.SqlColumnRef = this.FindColumn(eomColumn.ModelColumn.ViewNode.TableAlias, eomColumn.ModelColumn.DataColumn);
				if (columnRef.SqlColumnRef == null) {
					return false;
				}
				eomNode = columnRef;
			} else if ((eomOperation = eomNode as EomOperation) != null) {
				EomOperandElement left = eomOperation.Left;
				if (!this.IdentifyReferences(ref left)) {
					return false;
				}
				eomOperation.Left = left;

				left = eomOperation.Right;
				if (!this.IdentifyReferences(ref left)) {
					return false;
				}
				eomOperation.Right = left;
			} else if ((eomFunctionCall = eomNode as EomFunctionCall) != null) {
				for (int i = 0; i < eomFunctionCall.Parameters.Count; i++) {
					EomOperandElement parameter = eomFunctionCall.Parameters[i];
					if (!this.IdentifyReferences(ref parameter)) {
						return false;
					}
					eomFunctionCall.Parameters[i] = parameter;
				}
			}
			return true;
		}

		#endregion
	}

	/// <summary>
	/// A minimal owner that only exposes the DataSet to the temporary view models built here. Its
	/// structure and binding notifications are ignored.
	/// </summary>
	private class DataSetViewHost : DataSetOwner {
		private readonly DataSet dataSet;

		public DataSetViewHost(DataSet dataSet) {
			this.dataSet = dataSet;
		}

		DataSet DataSetOwner.DataSet {
			get { return this.dataSet; }
		}

		void DataSetOwner.OnStructureChanged() {
		}

		void DataSetOwner.OnBindingsChanged() {
		}
	}

	#endregion
}
