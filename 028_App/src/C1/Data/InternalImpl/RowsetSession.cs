using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Threading;
using C1.Data;
using C1.Data.SchemaObjects;

namespace C1.Data.InternalImpl
{
	/// <summary>
	/// The class RowsetSession represents a session containing a collection of one or more Rowsets.
	/// </summary>
	public class RowsetSession
	{
		internal RowsetSession(C1DataSet dataSet, DataSet storageDataSet, DataSet workDataSet)
		{
			c1DataSet = dataSet;
			this.storageDataSet = storageDataSet;
			this.workDataSet = workDataSet;
		}

		/// <summary>
		/// Adds a Rowset to the active Rowsets collection.
		/// </summary>
		/// <param name="rowset">The Rowset to be added.</param>
		internal void AddRowset(RowsetBase rowset)
		{
			if(rowsetList.IndexOf(rowset) == -1)
				rowsetList.Add(rowset);
		}

		internal void UpdateNotifications(bool nonInteractiveMode)
		{
			foreach(RowsetBase rowset in rowsetList)
				rowset.EndSession(nonInteractiveMode);
			if (c1DataSet != null)
				notificationMode = c1DataSet.InternalNotificationMode;
		}


		internal void Close()
		{
			foreach(RowsetBase rowset in rowsetList)
				rowset.ClearViews();
			rowsetList.Clear();
			this.c1DataSet = null;
		}


		/// <summary>
		/// Resets all Rowsets of the session.
		/// </summary>
		internal void ResetRowsets()
		{
			LockSession();
			try
			{
				foreach(RowsetBase rowset in rowsetList)
					rowset.AcceptChanges(false);
			}
			finally
			{
				UnlockSession();
			}
		}

		/// <summary>
		/// Reloads all Rowsets that hold changed rows, together with their related Rowsets.
		/// </summary>
		internal void AcceptChanges()
		{
			bool enforceConstraints = EnforceConstraints;

			LockSession();
			try
			{
				ArrayList consistentRowsets = new ArrayList();
				foreach(RowsetBase rowset in rowsetList)
				{
					// A rowset already pulled in as related to an earlier one is skipped, so each
					// rowset is reloaded once.
					if(consistentRowsets.IndexOf(rowset) >= 0)
						continue;
					// Only rowsets that own their storage table are scanned; a rowset whose
					// StorageRowset is another rowset shares that table, so it is reached through
					// the owner instead.
					if(rowset.StorageRowset == rowset)
					{
						DataRowCollection rows = rowset.GetStorage().Rows;
						for (int i = 0; i < rows.Count; i++)
						{
							// One added, modified or deleted row is enough to reload the rowset
							// and everything related to it, so the scan stops at the first such
							// row.
							if ((rows[i].RowState & (DataRowState.Added | DataRowState.Modified | 
								DataRowState.Deleted)) != 0)
							{
								EnsureConsistency(rowset, consistentRowsets);
								break;
							}
						}
					}
				}

				bool oldSuppressNotifications = suppressNotifications;
				// Constraints are turned off on both DataSets while rows are rejected and rebuilt,
				// because related tables pass through states that are briefly inconsistent. The
				// saved value is put back in the finally block.
				EnforceConstraints = false;
				suppressNotifications = true;
				try
				{
					// All rowsets are suspended before any is rejected and resumed only after all
					// are rejected, so no rowset reacts while a related one is half rolled back.
					foreach(RowsetBase rowset in consistentRowsets)
						rowset.Suspend();
					foreach(RowsetBase rowset in consistentRowsets)
						rowset.RejectChanges(false);
					foreach(RowsetBase rowset in consistentRowsets)
						rowset.Resume();
					ReloadRowsets(consistentRowsets);
				}
				finally
				{
					suppressNotifications = oldSuppressNotifications;
					EnforceConstraints = enforceConstraints;
				}

				// The Reset notifications go out only after suppression and constraints have been
				// restored, so listeners see the final state.
				foreach(RowsetBase rowset in consistentRowsets)
					rowset.NotifyChange(ListChangedType.Reset, -1, ChangeOrigin.None, null, null, null, null);
			}
			finally
			{
				UnlockSession();
			}
		}

		/// <summary>
		/// Adds the rowset, then recursively adds the rowsets that reference it and the sources of
		/// its links. A rowset is followed only if it is in this session and not already collected,
		/// which stops cycles.
		/// </summary>
		private void EnsureConsistency(RowsetBase rowset, ArrayList consistentRowsets)
		{
			consistentRowsets.Add(rowset);
			foreach(RowsetBase refed in rowset.GetReferencingRowsets())
			{
				if(consistentRowsets.IndexOf(refed) < 0 && rowsetList.IndexOf(refed) >= 0)
					EnsureConsistency(refed, consistentRowsets);
			}
			foreach(RowBinding citation in rowset.GetLinks())
			{
				if(consistentRowsets.IndexOf(citation.Source()) < 0 && rowsetList.IndexOf(citation.Source()) >= 0)
					EnsureConsistency(citation.Source(), consistentRowsets);
			}
		}

		/// <summary>
		/// Gets the Rowsets whose tables hold rows in the given DataSet, together with their related Rowsets.
		/// </summary>
		internal ArrayList GetRowsetsForTables(DataSet dataSet)
		{
			ArrayList tableNames = new ArrayList();
			foreach(DataTable table in dataSet.Tables)
			{
				// Empty tables are ignored, so only rowsets over tables that actually received
				// rows are returned.
				if(table.Rows.Count > 0)
					tableNames.Add(table.TableName);
			}

			ArrayList rowsets = new ArrayList();
			foreach(RowsetBase rowset in rowsetList)
			{
				if(rowsets.IndexOf(rowset) < 0)
				{
					SimpleTable table = rowset.GetTable() as SimpleTable;
					if(table != null && tableNames.IndexOf(table.Name) >= 0)
						EnsureConsistency(rowset, rowsets);
				}
			}
			return rowsets;
		}

		/// <summary>
		/// This undocumented method is intended to be used only for internal purposes.
		/// Client code may, however, experience side effects of this method action.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RestoreObjectsFromStorage(bool includeDeletedRows)
		{
			bool oldSuppressNotifications = suppressNotifications;
			suppressNotifications = true;
			try
			{
				// Every rowset is cleared before any is rebuilt, so a rebuild never sees stale
				// rows left in a related rowset.
				foreach(RowsetBase rowset in rowsetList)
					rowset.ClearRows();
				foreach(RowsetBase rowset in rowsetList)
					rowset.RebuildItems(includeDeletedRows);
			}
			finally
			{
				suppressNotifications = oldSuppressNotifications;
			}
		}

		internal void ReloadRowsets(ArrayList rowsets)
		{
			foreach(RowsetBase rowset in rowsets)
				rowset.ClearRows();
			foreach(RowsetBase rowset in rowsets)
				rowset.RebuildItems(false);
		}

		internal void SwapDataSets(DataSet newStorage, DataSet newWork)
		{
			foreach(RowsetBase rowset in rowsetList)
			{
				// Each rowset is rebound to the new DataSet that plays the same role as its
				// current table. A rowset whose table is in neither DataSet keeps its binding. The
				// fields are replaced only after this, because the lookup needs the old DataSets.
				if(storageDataSet.Tables.IndexOf(rowset.GetStorage()) != -1)
					rowset.BindStorage(newStorage);
				else if(workDataSet.Tables.IndexOf(rowset.GetStorage()) != -1)
					rowset.BindStorage(newWork);
			}
			storageDataSet = newStorage;
			workDataSet = newWork;
			RestoreObjectsFromStorage(false);
		}

		internal void RefreshAll()
		{
			this.RefreshRowsets(rowsetList);
		}

		internal void RefreshRowsets(ArrayList rowsets)
		{
			// The result is discarded. The call runs HasChildErrors on every given rowset before
			// the Reset notifications are sent.
			HasPendingChanges(rowsets);
			foreach(RowsetBase rowset in rowsets)
				rowset.NotifyChange(ListChangedType.Reset, -1, ChangeOrigin.None, null, null, null, null);

			foreach(RowsetBase rowset in rowsetList)
			{
				bool isNull = false;
				// RemoveView changes the listener collection, so the enumeration is abandoned
				// after each removal and started again until a full pass removes nothing.
				while(!isNull)
				{
					isNull = true;
					if(rowset.GetViewListeners() != null)
					{
						foreach(DerivedView citation in rowset.GetViewListeners())
						{
							// Only views whose parent row has been detached are removed. Views
							// without a parent row are kept.
							if(citation.ParentRow == null || !citation.ParentRow.Detached)
								continue;
							rowset.RemoveView(citation);
							isNull = false;
							break;
						}
					}
				}
			}
		}

		internal void PrepareRowsets()
		{
			bool oldEnforceConstraints = EnforceConstraints;
			EnforceConstraints = false;
			try
			{
				foreach(RowsetBase rowset in rowsetList)
				{
					rowset.ResetItems();
					if(rowset.GetSegments() != null)
						rowset.GetSegments().PurgeUnassociatedItemTags();
				}
			}
			finally
			{
				EnforceConstraints = oldEnforceConstraints;
			}
		}

		internal void FlushRowsets()
		{
			foreach(RowsetBase rowset in rowsetList)
			{
				if(rowset.GetSegments() != null)
					rowset.GetSegments().PurgeUnassociatedItemTags();
			}
		}

		internal void LockSession()
		{
			Monitor.Enter(this);
		}

		internal void UnlockSession()
		{
			Monitor.Exit(this);
		}

		internal void IncrementTimestamp()
		{
			// When the counter reaches long.MaxValue it wraps to 0 instead of overflowing, and
			// every rowset is restamped with 0 so their stamps stay comparable with the session
			// stamp.
			if(timestamp >= long.MaxValue)
			{
				timestamp = 0;
				foreach(RowsetBase rowset in rowsetList)
				{
					rowset.SetTimestamp(timestamp);
					rowset.HasChildErrors();
				}
			}
			else
				timestamp++;
		}

		internal bool HasPendingChanges(ArrayList rowsets)
		{
			bool pending = false;
			// Every rowset is checked, with no early exit, so HasChildErrors runs on all of them.
			foreach(RowsetBase rowset in rowsets)
				if(rowset.HasChildErrors())
					pending = true;
			return pending;
		}

		internal void BeginRowChanging(TableRow row)
		{
			this.storageRowChanging = row;
			storageRowChangingRowsets.Clear();
		}

		internal void EndRowChanging()
		{
			this.storageRowChanging = null;
			storageRowChangingRowsets.Clear();
		}

		internal void NotifyRowset(RowsetBase rowset, ListChangedType changeType, int index, ChangeOrigin kind, RowsetBase child, DataItem item, EntityItem itemTag, RowBinding citation)
		{
			// Within one storage row change, each rowset is notified at most once. The list is
			// emptied by BeginRowChanging and EndRowChanging.
			if(!storageRowChangingRowsets.Contains(rowset))
			{
				rowset.NotifyChange(changeType, index, kind, child, item, itemTag, citation);
				storageRowChangingRowsets.Add(rowset);
			}
		}

		internal void RegisterScope(UpdateSession scope)
		{
			ExecutionModes.Add(scope);
			// Only the most recent registering thread is recorded. Scopes themselves are matched
			// to threads through OwnerThread.
			threadWithModes = Thread.CurrentThread;
		}

		internal void UnregisterScope(UpdateSession scope)
		{
			ExecutionModes.Remove(scope);
		}

		internal UpdateSession GetCurrentScope()
		{
			Thread currentThread = Thread.CurrentThread;
			// Returns the first registered scope owned by the calling thread, or null when that
			// thread has none.
			foreach(UpdateSession scope in ExecutionModes)
				if(object.ReferenceEquals(scope.OwnerThread, currentThread))
					return scope;
			return null;
		}

		internal ExecutionModeKind ExecutionMode
		{
			get
			{
				UpdateSession scope = GetCurrentScope();
				if(scope == null)
					return  ExecutionModeKind.NotDefined;
				return scope.CurrentMode;
			}
			set
			{
				UpdateSession scope = GetCurrentScope();
				// With no scope for the calling thread, the assignment is silently ignored, and
				// the getter reports NotDefined.
				if(scope == null)
					return;
				scope.CurrentMode = value;
			}
		}

		internal void PushExecutionMode(ExecutionModeKind mode)
		{
			// The stack is shared by all threads, while the modes themselves are per thread. A pop
			// with nothing pushed does nothing.
			if(executionModes == null)
				executionModes = new Stack();
			executionModes.Push(this.ExecutionMode);
			ExecutionMode = mode;
		}

		internal void PopExecutionMode()
		{
			if(executionModes == null || executionModes.Count == 0)
				return;
			this.ExecutionMode = (ExecutionModeKind) executionModes.Pop();
		}

		internal void AddPendingAction(ChangeMap changes)
		{
			pendingHandlers.Merge(changes);
		}

		///<summary>Lists all RowSets currently active in the RowsetSession</summary>
		///<value>Read-only IList of active Rowsets.</value>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IList IRowsets
		{
			get
			{
				// A copy is returned, so callers cannot change the session's own list through it.
				ArrayList list = new ArrayList();
				foreach(RowsetBase rowset in rowsetList)
					list.Add(rowset);
				return list;
			}

		}

		///<summary>Gets/sets the C1DataSet instance.</summary>
		///<value>C1DataSet instance.</value>
		internal C1DataSet DataSet
		{
			get
			{
				return c1DataSet;
			}
			set
			{
				c1DataSet = value;
			}
		}

		internal ArrayList Rowsets
		{
			get
			{
				return rowsetList;
			}
		}

		/// <summary>
		/// Gets or sets whether a change is in progress. Pending changes are executed when it ends.
		/// </summary>
		internal bool ChangeInProgress
		{
			get
			{
				return changeInProgress;
			}
			set
			{
				LockSession();
				try
				{
					// Detect item change ended 
					bool itemChange = changeInProgress && !value;
					changeInProgress = value;
					if(itemChange && pendingHandlers.Count != 0)
					{
						UpdateSession scope = GetCurrentScope();
						if(scope != null && scope.PendingChanges != null)
						{
							// The current thread's scope changes are merged into the queue and
							// detached from the scope so they are not run a second time.
							AddPendingAction(scope.PendingChanges);
							scope.PendingChanges = null;
						}
						BatchAction transactionMode = new BatchAction(this, pendingHandlers, ChangeReason.NotDefined);
						// The queue is cleared before Execute, so changes queued while the batch
						// runs are collected for the next time a change ends and are not lost.
						pendingHandlers.Clear();
						transactionMode.Execute();
					}
				}
				finally
				{
					UnlockSession();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether notifications are suppressed.
		/// </summary>
		internal bool SuppressNotifications
		{
			get
			{
				return suppressNotifications;
			}
			set
			{
				suppressNotifications = value;
			}
		}


		/// <summary>
		/// Rowset client notification mode (for DataView purposes).
		/// </summary>
		public ListChangedFlags NotificationMode
		{
			get
			{
				return notificationMode;
			}
			set
			{
				notificationMode = value;
			}
		}

		/// <summary>
		/// Rowset session EnforceConstraints action propagator.
		/// </summary>
		internal bool EnforceConstraints
		{
			get
			{
				// Only the storage DataSet is read, while the setter writes both DataSets, so the
				// two are assumed to stay equal.
				return storageDataSet.EnforceConstraints;
			}
			set
			{
				storageDataSet.EnforceConstraints = value;
				workDataSet.EnforceConstraints = value;
			}
		}

		/// <summary>
		/// Gets the session timestamp.
		/// </summary>
		internal long Timestamp
		{
			get
			{
				return timestamp;
			}
		}

		internal TableRow StorageRowChanging
		{
			get
			{
				return storageRowChanging;
			}
		}

		private const DataRowState undefinedRowMask =   DataRowState.Added | DataRowState.Deleted | 
			DataRowState.Modified;

		private C1DataSet c1DataSet;
		private DataSet storageDataSet;
		private DataSet workDataSet;

		private bool changeInProgress;
		private bool suppressNotifications;
		private Thread threadWithModes;
		private long timestamp;

		// Stack of execution modes for temporarily setting specific mode
		private Stack executionModes;

		private ArrayList rowsetList = new ArrayList();
		private ListChangedFlags notificationMode = ListChangedFlags.AdoNet;

		private ArrayList ExecutionModes = new ArrayList();

		// Collection of updated rowsets on which the StorageRowChanging action has already been made.
		private ArrayList storageRowChangingRowsets = new ArrayList();

		private TableRow storageRowChanging;

		private ChangeMap pendingHandlers = new ChangeMap();

		// Set by the data set's change tracking while rows are created, updated or deleted.
		internal bool m_crudHasChanges;

		/// <summary>
		/// Gives the rowsets of the generated (computed) table fields their values again: after a
		/// fill, or on the client after the diagram was loaded.
		/// </summary>
		internal void AddTableField_GeneratedColumns(bool client)
		{
			foreach(RowsetBase rowset in rowsetList)
				rowset.RefreshNonstorable();
		}

		/// <summary>
		/// Ends the clearing of the session: the rowsets are dropped.
		/// </summary>
		internal void FinishClear()
		{
			foreach(RowsetBase rowset in rowsetList)
				rowset.ClearViews();
			rowsetList.Clear();
		}

		/// <summary>
		/// The rows of the session's data set that the changes hold, captured before the changes
		/// are applied.
		/// </summary>
		internal ArrayList GetAllChangedAppDataRowsList(DataSet changes)
		{
			ArrayList rows = new ArrayList();
			foreach(DataTable table in changes.Tables)
				foreach(DataRow row in table.Rows)
					rows.Add(row);
			return rows;
		}

		/// <summary>
		/// Keys given by the server (identity columns) go back to the rows after an update.
		/// </summary>
		internal void MergePrimaryKeysChanges(ArrayList rows)
		{
			foreach(DataRow row in rows)
			{
				if(row.RowState == DataRowState.Detached || row.RowState == DataRowState.Deleted)
					continue;
				DataTable target = storageDataSet.Tables[row.Table.TableName];
				if(target != null)
					target.LoadDataRow(row.ItemArray, true);
			}
		}

		/// <summary>
		/// Tells the rowsets that their rows changed after an update.
		/// </summary>
		internal void NotifyObjects(ArrayList rows)
		{
			RefreshAll();
		}

		internal void RejectChanges()
		{
			LockSession();
			try
			{
				foreach(RowsetBase rowset in rowsetList)
					rowset.RejectChanges(false);
			}
			finally
			{
				UnlockSession();
			}
		}

		// An update in three tiers runs as one transaction: the constraints are checked only
		// at its end, and a failure rejects its changes.
		private bool transactionEnforceConstraints;

		internal void BeginTransaction()
		{
			transactionEnforceConstraints = EnforceConstraints;
			EnforceConstraints = false;
		}

		internal void CommitOrRollback()
		{
			try
			{
				EnforceConstraints = transactionEnforceConstraints;
			}
			catch(ConstraintException)
			{
				RejectChanges();
				throw;
			}
		}
	}

	/// <summary>
	/// This undocumented type is intended to be used only for internal purposes.
	/// Client code may, however, experience side effects of this class internal action.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class CachedDataSet
	{
		SerializableDataSet data;
		CachedDataSetInfo info;

		public CachedDataSet()
		{
		}

		public CachedDataSet(SerializableDataSet data, CachedDataSetInfo info)
		{
			Data = data;
			Info = info;
		}

		public SerializableDataSet Data
		{
			get{return data;}
			set{data = value;}
		}

		public CachedDataSetInfo Info
		{
			get{return info;}
			set{info = value;}
		}
	}

	[Serializable]
	public class CachedDataSetInfo
	{
		internal System.Collections.Specialized.StringCollection tableNames;
		internal CachedDataSetInfo(System.Collections.Specialized.StringCollection tablesCollection)
		{
			this.tableNames = tablesCollection;
		}
	}
}
