/*
 * Abstract base for rowsets. Each rowset wraps a schema table definition, keeps its rows in a
 * storage table (a RowsetTable inside a DataSet) and exposes them to data binding through an
 * ItemBindingList of DataItem wrappers. InitializeRowset attaches the rowset to a session and
 * builds client constraint validators. When the rowset is its own StorageRowset, InitializeRowset
 * also creates the storage table from the columns already registered through RegisterColumn, so
 * registration must come first. Adding, deleting and renumbering keep three indexes on each
 * StorageDataRow in step: primary and secondary follow the item position, tertiary follows the
 * position in the storage table. Change notices go through the session's transaction action, which
 * queues them while it is active. Row events go through a ChangeTracker only when
 * RequiresRowEvents says they are needed.
 */
namespace C1.Data 
{

/// <devdoc>
///    <para> 
///        Presents abstract rowset, which acts as a basis for all types of rowsets.
/// 	</para>
/// </devdoc>
	internal abstract class RowsetBase : System.ComponentModel.IListSource , C1.Data.InternalImpl.IInternalRowset
	{
		/// <summary>
		/// Prefix for generated lookup column names. RegisterUnnamedColumn appends the current
		/// column count, so with two columns already registered the new name is this prefix
		/// followed by "2".
		/// </summary>
		internal const string RefColumnPrefix = "_C1Data_RefColumn";
	
		/// <summary>
		/// Schema definition that drives the flags read by IsReadOnly, CanAddNew and CanDelete, the
		/// constraint lists and the virtual-view check.
		/// </summary>
		protected C1.Data.SchemaObjects.BaseTable		Schema;
		protected string								TableName = "";
		/// <summary>
		/// Client-facing table created in the constructor. AddNewItem uses its data table sources
		/// to finish leaving rows before a new row is added.
		/// </summary>
		protected C1DataTable			            ClientTable;
		protected C1.Data.InternalImpl.RowsetSession	Session;
		protected RecordCollection			            Fields;
		/// <summary>
		/// Storage table holding the rows. It is created by CreateStorageTable when this rowset is
		/// its own StorageRowset, and otherwise assigned through SetStorageTable or BindToDataSet.
		/// </summary>
		protected RowsetTable				            StorageTableRef;
		/// <summary>
		/// DataItem wrappers returned by IListSource.GetList. An item's position here is the
		/// primary index of its storage row.
		/// </summary>
		protected ItemBindingList						Items;
		/// <summary>
		/// Copy of the session timestamp taken by UpdateTimestamp. ReleaseViews sets it back to 0.
		/// </summary>
		protected long									Timestamp;
		/// <summary>
		/// Row links iterated by AddNewItem (to initialize new rows), HasModifiedChildren,
		/// ResetChildPositions, CollectRows and GetLookupRelations.
		/// </summary>
		protected System.Collections.ArrayList	        Relations = new System.Collections.ArrayList();
		/// <summary>
		/// Links added through AddRowListener without duplicates. KeyColumnLink entries get
		/// deletion batches in RemoveRow, and ParentKeyLink entries have their source tables
		/// accepted or rejected together with this rowset.
		/// </summary>
		protected System.Collections.ArrayList		    RowListeners = new System.Collections.ArrayList();
		protected System.Collections.ArrayList		    ParentRowsets = new System.Collections.ArrayList();
		/// <summary>
		/// Columns whose values GetVersionedValues returns for a row. PrepareUpdate requires at
		/// least one for virtual rowsets, and for writable rowsets on a full update.
		/// </summary>
		protected RowsetField[]					        Columns;
		/// <summary>
		/// Record-level validators, built only when the session's DataSet is a client DataSet and
		/// the schema defines record-level constraints.
		/// </summary>
		protected ConstraintValidatorCollection		    ClientConstraints;
		protected ConstraintValidatorCollection		    FieldConstraints;
		/// <summary>
		/// ChildLinks and ParentLinks are filled by RegisterLink according to which side of a
		/// relation this rowset is on, and both are searched by name.
		/// </summary>
		protected RelationCollection2	                ChildLinks = new RelationCollection2();
		protected RelationCollection2	                ParentLinks = new RelationCollection2();
		private ChangeTracker			                events;
		/// <summary>
		/// ColumnTypes and ColumnNames are parallel lists. The index RegisterColumn returns is the
		/// index of the matching column in the storage table created from them.
		/// </summary>
		protected System.Collections.ArrayList		    ColumnTypes = new System.Collections.ArrayList();
		protected System.Collections.ArrayList		    ColumnNames = new System.Collections.ArrayList();
		/// <summary>
		/// Items that carry a row error or field errors. It is created lazily, and null stands for
		/// "no row has errors".
		/// </summary>
		protected System.Collections.ArrayList		    RowErrors;
		/// <summary>
		/// Items with edits in progress. AcceptChanges and RejectChanges iterate a copy, so the
		/// loop stays valid even if ending or cancelling an edit alters this list.
		/// </summary>
		protected System.Collections.ArrayList		    PendingRows = new System.Collections.ArrayList();
		/// <summary>
		/// Created lazily by AddViewListener, so it is null until a view registers.
		/// </summary>
		protected System.Collections.ArrayList		    ViewListeners;
		/// <summary>
		/// Set in InitializeRowset only for table views with a nonzero effective virtual segment
		/// size. When set, PrepareUpdate requires non-empty Columns.
		/// </summary>
		protected VirtualRowSource						DiagramTracker;
		protected DataItem			                    EditingItem;
		protected DataItem			                    PendingItem;
		/// <summary>
		/// FilterListChange and BeginPendingEdit use ListChangePending and PendingItem together to
		/// let one Reset notification through and then start an edit on the pending item.
		/// </summary>
		protected bool								    ListChangePending;
		protected bool								    HasNewItem;
		
		/// <summary>
		/// Each override field is paired with a flag. When the flag is false, the getter falls back
		/// to the session's DataSet.
		/// </summary>
		private System.Globalization.CultureInfo		culture;
		private SortComparisonMode						sortComparisonMode;
		private bool									sortComparisonModeOverriden;
		private bool									caseSensitive;
		private bool									caseSensitiveOverriden;
		private bool									eventsSuspended;
		/// <summary>
		/// Boxed bool caching the result of RequiresRowEvents, with null meaning not yet computed.
		/// InitializeRowset clears it so the check runs again against the current links.
		/// </summary>
		private object									needsMonitoring;
		private System.DateTime							creationTime = System.DateTime.Now;

		internal static System.Type IntType = typeof(System.Int32);
		internal static System.Type LongType = typeof(System.Int64);

		/// <summary>
		/// The rowset that owns the storage table. Whether this equals the current instance decides
		/// table creation, column registration, row rebuilding and change acceptance.
		/// </summary>
		public abstract RowsetBase StorageRowset
		{
			get;
		}

		internal abstract void Reset();

		internal abstract DataItem WrapStorageRow(StorageDataRow row);

		internal abstract void SetPosition(int index);

		/// <devdoc>
		///    <para> 
		///        Initializes new instance of Rowset class.
		/// 	</para>
		/// </devdoc>
		internal RowsetBase(string title, C1.Data.SchemaObjects.BaseTable tableDef)
		{
			// Only the schema, the name and the helper collections are set here. Session,
			// constraints and the storage table stay unset until InitializeRowset runs.
			this.Schema = tableDef;
			this.TableName = title;
			Fields = new RecordCollection(this);
			Items = new ItemBindingList(this);
			ClientTable		= new C1DataTable(this);
			events = new ChangeTracker(this);
		}

		#region IInternalRowset Members
		/// <summary>
		/// Exposes the storage table to the internal interface as a plain DataTable.
		/// </summary>
		System.Data.DataTable C1.Data.InternalImpl.IInternalRowset.Storage
		{
			get
			{
				return GetStorageTable();
			}
		}

		C1.Data.InternalImpl.IInternalRowset C1.Data.InternalImpl.IInternalRowset.StorageRowset
		{
			get
			{
				return StorageRowset;
			}
		}
		#endregion

		internal virtual void InitializeRowset(C1.Data.InternalImpl.RowsetSession session, System.Data.DataSet storageDataSet)
		{
			// Clears the cached answer of RequiresRowEvents, because the links it depends on may
			// differ after reinitialization.
			needsMonitoring = null;
			this.Session = session;
			// Registration is skipped for a null session, but later code such as UpdateTimestamp,
			// RemoveRow and RaiseListChanged reads Session without a null check.
			if(this.Session != null) this.Session.Register(this);
			Fields.FlushItems();
			// Constraint validators are built only for a client DataSet. Each set is filled from
			// the schema and then rebuilt once after all constraints are added.
			if(Session != null && Session.DataSet != null && Session.DataSet.IsClient)
			{
				if(Schema.ConstraintsRecordLevel != null)
				{
					ClientConstraints = new ConstraintValidatorCollection(this, null, false);
					foreach(ConstraintInfo ci in Schema.ConstraintsRecordLevel)
					{
						ClientConstraints.AddConstraint(ci);
					}
					ClientConstraints.Rebuild();
				}
				if(Schema.ConstraintsFieldLevel != null)
				{
					FieldConstraints = new ConstraintValidatorCollection(this, null, true);
					foreach(ConstraintInfo ci in Schema.ConstraintsFieldLevel)
					{
						FieldConstraints.AddConstraint(ci);
					}
					FieldConstraints.Rebuild();
				}
			}
			// Only the owning rowset creates a table. Other rowsets get theirs through
			// SetStorageTable or BindToDataSet.
			if(StorageRowset == this)
			{
				CreateStorageTable(storageDataSet);
			}
			C1.Data.SchemaObjects.TableView view = Schema as C1.Data.SchemaObjects.TableView;
			// A virtual row source is created only for table views with a nonzero effective
			// segment size. It uses the DataSet's diagram session.
			if(Session != null && Session.DataSet != null && view != null && view.EffectiveVirtualSegmentSize != 0)
			{
				this.DiagramTracker = new VirtualRowSource(session.DataSet.DiagramSession, this);
			}
		}

		internal void ReleaseViews()
		{
			foreach(RowLink link in Relations)
			{
				link.ResetState();
			}
			if(ViewListeners != null)
			{
				System.Collections.ArrayList viewsCopy = new System.Collections.ArrayList(ViewListeners);
				foreach(IRowCollection v in viewsCopy)
				{
					InternalView view = v as InternalView;
					if(view != null) view.Release();
				}
				ViewListeners.Clear();
			}
			EditingItem = null;
			PendingItem = null;
			Timestamp = 0;
			HasNewItem = false;
			Items.ResetSortCache();
		}

		internal virtual void PrepareUpdate(bool isFull)
		{
			// Reset runs first, so the checks below see the state the subclass has rebuilt.
			Reset();
			if(this.DiagramTracker != null)
			{
				// A virtual rowset needs Columns even when read-only. This check runs before
				// Fields.RefreshItems, so it sees Columns as they stand after Reset.
				if(this.Columns == null || this.Columns.Length == 0)
				{
					throw new SchemaException(ResourceStrings.VirtualPrimaryKeyMessage, Schema.Name, Schema.GetType());
				}
			}
			// A full update refreshes the field items, requires Columns unless the schema is
			// read-only, and then refreshes every constraint validator that exists.
			if(isFull)
			{
				Fields.RefreshItems();
				if(this.Columns == null || this.Columns.Length == 0)
				{
					if(!IsReadOnly())
					{
						throw new SchemaException(ResourceStrings.PrimaryKeyRequiredMessage, Schema.Name, Schema.GetType());
					}
				}
				if(ClientConstraints != null)
				{
					ClientConstraints.RefreshAll();
				}
				if(FieldConstraints != null)
				{
						FieldConstraints.RefreshAll();
				}
			}
			C1.Data.SchemaObjects.TableView view = Schema as C1.Data.SchemaObjects.TableView;
			// A view's FetchIndex is copied to the client table only when it is 0 or more. A value
			// of -1 or less leaves the client table unchanged.
			if(view != null && view.FetchIndex > -1) this.GetClientTable().InternalFetchIndex = view.FetchIndex;
		}

		internal virtual void OnRowChanged(int row)
		{
		}

		/// <summary>
		/// Writes each field's schema default into the new item. Fields whose default is null or
		/// DBNull are left untouched.
		/// </summary>
		internal virtual void ApplyDefaults(int row)
		{
			DataItem item = (DataItem)GetItems()[row];
			foreach(RowsetField c in Fields)
			{
				object defaultValue = c.SchemaField().DefaultValue;
				if(defaultValue != null && defaultValue != System.Convert.DBNull)
				{
					c.SetItemValue(item, defaultValue);
				}
			}
		}

		/// <devdoc>
		///    <para> 
		///        Deletes specified index from this rowset.
		/// 	</para>
		/// </devdoc>
		internal virtual void DeleteRowAt(RowsetBase rowset, int index, bool removeRow, bool notify)
		{
			// The transaction frame is pushed before the deleting hooks run and popped in the
			// finally block, so it is balanced even if removal throws.
			ChangeContext sa = Session.TransactionAction;
			if(sa != null)
			{
				sa.PushFrame(this);
			}
			try
			{
				// OnRowDeleting runs before removal, so it can capture key values and the item
				// array while the row is still in place.
				OnRowDeleting((DataItem)GetItems()[index]);
				this.RemoveRow(rowset, index, removeRow, notify);
			}
			finally
			{
				if(sa != null)
				{
					sa.PopFrame();
				}
			}
		}

		internal virtual void SetRowNo(int rowNo, int newRowNo)
		{
			// Keeps the item's RowNo and its storage row's primary index equal.
			DataItem item = (DataItem)GetItems()[rowNo];
			item.RowNo = newRowNo;
			item.StorageRow.SetPrimaryIndex(newRowNo);
		}

		internal virtual int IndexOfRowset(RowsetBase rowset, int index)
		{
			// The base rowset only recognizes itself and returns the index unchanged. Any other
			// rowset gives -1.
			if(rowset == this) return index;
			return -1;
		}

		/// <devdoc>
		///    <para> 
		///        Clears the rows of this rowset.
		/// 	</para>
		/// </devdoc>
		internal virtual void ClearRows()
		{
			// Items and pending state are cleared before the storage table, so no wrapper is left
			// pointing at a removed row.
			ResetRows();
			StorageTableRef.Clear();
		}

		internal virtual int FindRowIndex(object[] pkValues)
		{
			return -1;
		}

		/// <summary>
		/// Resolves the target rowset, item and column from the action (falling back to this
		/// rowset, no item and column -1) and chains the action three times with different resize
		/// modes.
		/// </summary>
		internal virtual void VisitChanges(RowAction action)
		{
			RowItemAction itemAction = action as RowItemAction;
			ColumnAction columnAction = action as ColumnAction;
			DataItem item = itemAction == null ? null : itemAction.Item();
			RowsetBase rowset = item == null ? this : item.Rowset;
			int i = columnAction == null ? -1 : columnAction.ColumnIndex();
			action.ChainAction(rowset, item, i, ResizeMode.Option1, true, false);
			action.ChainAction(rowset, item, i, ResizeMode.Option2, true, false);
			action.ChainAction(rowset, item, i, ResizeMode.Option3, true, false);
		}

		internal StorageDataRow GetStorageRow(int itemIndex)
		{
			DataItem item = (DataItem)Items[itemIndex];
			return item.StorageRow;
		}
		
		internal DataItem AddRow(object[] values)
		{
			return AddRowInternal(values, true);
		}
		
		internal DataItem AddRowInternal(object[] values, bool acceptChanges)
		{
			// Example: with 6 storage rows and 5 items before the call, the new row gets primary
			// and secondary index 5 and tertiary index 6, its position in Rows after Add.
			StorageDataRow row = (StorageDataRow)StorageTableRef.Rows.Add ( values );
			// AddRow passes true, so rows loaded this way start as unchanged rather than added.
			if(acceptChanges) row.AcceptChanges();
			row.SetPrimaryIndex(Items.Count);
			row.SetSecondaryIndex(row.GetPrimaryIndex());
			row.SetTertiaryIndex(StorageTableRef.Rows.Count - 1);
			return WrapStorageRow(row);
		}

		/// <devdoc>
		///    <para> 
		///        Adds new item to the rowset and raises the item added notification.
		/// 	</para>
		/// </devdoc>
		internal DataItem AddNewItem()
		{
			// Throws before any state changes if the schema forbids adding new rows.
			if(!CanAddNew())
			{
				throw new DisabledOperationException(ClientTable, OperationEnum.AddNew);
			}
			foreach(BaseDataTableSource biv in ClientTable.DataTableSources)
			{
				biv.UpdateLeavingRow2();
			}
			// NewRow does not add the row to Rows, so the tertiary index set here is the position
			// the row will take once it is added.
			StorageDataRow row = (StorageDataRow)StorageTableRef.NewRow();
			row.SetPrimaryIndex(Items.Count);
			row.SetSecondaryIndex(row.GetPrimaryIndex());
			row.SetTertiaryIndex(StorageTableRef.Rows.Count);
			foreach(RowLink cl in Relations)
			{
				cl.InitializeRow(row);
			}
			WrapStorageRow(row);
			// The item is read back at its primary index, which relies on WrapStorageRow placing
			// the wrapper at Items.Count.
			DataItem item = (DataItem)GetItems()[row.GetPrimaryIndex()];
			item.NewlyAdded = true;
			ApplyDefaults(item.RowNo);
			// The timestamp is advanced before OnRowChanged and before the edit starts, so work
			// triggered by them sees the new timestamp.
			UpdateTimestamp();
			OnRowChanged(item.RowNo);
			item.PrepareForEdit();
			item.GotValues();
			HasNewItem = true;
			// The ItemAdded notice goes through RaiseListChanged, so it is queued instead of
			// raised while a transaction action is active.
			RaiseListChanged(System.ComponentModel.ListChangedType.ItemAdded, item.RowNo, SortOrder.Option1, null, null, null, null);
			return item;
		}

		internal DataItem FetchCurrentRow()
		{
			// Runs a fetch operation over this rowset and returns the item the operation ends on.
			RowFetchOperation fa = new RowFetchOperation(this, ResizeMode.Option4);
			fa.Run(false, CellState.State1);
			return fa.Item();
		}

		/// <devdoc>
		///    <para> 
		///        Adds new item and returns the last item of the rowset.
		/// 	</para>
		/// </devdoc>
		internal DataItem AddAndGetLast()
		{
			// Returns the last item after adding, which is the new item when WrapStorageRow
			// appends it at the end.
			AddNewItem();
			int n = Items.Count - 1;
			return (DataItem)Items[n];
		}

		internal void DeleteItemAt(int index)
		{
			RemoveRow(this, index, true, false);
		}

		/// <summary>
		/// Removes the item at index either physically (removeRow true) or by marking its storage
		/// row deleted. It then notifies key column links, repositions, and shifts later row
		/// numbers down.
		/// </summary>
		internal void RemoveRow(RowsetBase rowset, int index, bool removeRow, bool notify)
		{
			DataItem item = (DataItem)Items[index];
			ChangeContext context = Session.TransactionAction;
			bool notInTable = false;
			if(removeRow)
			{
				// A physical removal happens only when the storage row at the same index is this
				// item's row. Otherwise notInTable is set and the key column links are not
				// notified.
				if(index < StorageTableRef.Rows.Count && (object)StorageTableRef.Rows[index] == (object)item.StorageRow)
				{
					// For physical removal, the frame is pushed and notified only when notify is
					// set. A logical delete always pushes and notifies when a transaction action
					// exists.
					if(notify && context != null)
					{
						context.PushFrame(this);
					}
					try
					{
						StorageTableRef.Rows.RemoveAt(index);
					}
					finally
					{
						if(notify && context != null)
						{
							context.NotifyFrame(rowset);
						}
					}
				}
				else
				{
					notInTable = true;
				}
			}
			else
			{
				if(context != null)
				{
					context.PushFrame(this);
				}
				try
				{
					item.StorageRow.Delete();
				}
				finally
				{
					if(context != null)
					{
						context.NotifyFrame(rowset);
					}
				}
			}
			// Each KeyColumnLink listener gets its own deletion batch. Batches record the deletion
			// now and commit only after renumbering, so committed positions use the new row
			// numbers.
			System.Collections.ArrayList batches = new System.Collections.ArrayList();
			if(!notInTable)
			{
				for(int i = 0; i < RowListeners.Count; i++)
				{
					KeyColumnLink link = RowListeners[i] as KeyColumnLink;
					if(link != null)
					{
						RowDeletionBatch batch = new RowDeletionBatch(link, rowset);
						batches.Add(batch);
						batch.DeleteRow(index);
					}
				}
			}
			SetPosition(index);
			// Each item from index on gets its RowNo lowered by one through SetRowNo, which also
			// updates its primary index. For example, RowNo 4 becomes 3.
			for(int i = index; i < Items.Count; i++)
			{
				DataItem next = (DataItem)Items[i];
				SetRowNo(i, next.RowNo - 1);
			}
			for(int i = 0; i < batches.Count; i++)
			{
				RowDeletionBatch batch = (RowDeletionBatch)batches[i];
				batch.CommitDeletes();
			}
		}

		internal void CommitEdit()
		{
			// Begins a rowset view action, then ends the current edit only when an editing item
			// exists and is still attached.
			RowAction action = new RowsetView(this, ResizeMode.Option4);
			action.Begin();
			if(EditingItem != null && !EditingItem.Detached)
			{
				((System.ComponentModel.IEditableObject)EditingItem).EndEdit();
			}
		}

		internal void AcceptChanges(bool success)
		{
			// The change tracker accepts all tracked rows before the storage changes are accepted.
			OnBeginTransaction();
			if(StorageRowset == this)
			{
				// Ends every pending edit, accepts storage changes, and resets tertiary indexes
				// from row 0 to match positions after deleted rows are gone.
				System.Collections.ArrayList a = new System.Collections.ArrayList(PendingRows);
				foreach(DataItem item in a)
				{
					((System.ComponentModel.IEditableObject)item).EndEdit();
				}
				StorageTableRef.AcceptChanges();
				RenumberRows(0);
			}
			// On success, the source table of each ParentKeyLink is accepted too, with success
			// false so the acceptance does not spread further.
			if(success)
			{
				foreach(RowLink join in RowListeners)
				{
					ParentKeyLink cl = join as ParentKeyLink;
					if(cl != null)
					{
						cl.SourceTable().AcceptChanges(false);
					}
				}
			}
		}
		
		internal void RejectChanges(bool recovery)
		{
			if(StorageRowset == this)
			{
				// The timestamp is advanced and pending edits are cancelled before the storage
				// table rejects its changes.
				UpdateTimestamp();
				System.Collections.ArrayList a = new System.Collections.ArrayList(PendingRows);
				foreach(DataItem item in a)
				{
					((System.ComponentModel.IEditableObject)item).CancelEdit();
				}
				// In recovery mode, events are suspended on this rowset and on each ParentKeyLink
				// source before rejecting. The sources then reject recursively in recovery mode,
				// all are resumed, and the items are rebuilt without deleted rows.
				if(recovery)
				{
					SuspendEvents();
					foreach (RowLink join in RowListeners)
					{
						ParentKeyLink cl = join as ParentKeyLink;
						if(cl != null)
						{
							cl.SourceTable().SuspendEvents();
						}
					}
				}
				StorageTableRef.RejectChanges();
				if(recovery)
				{
					foreach (RowLink join in RowListeners)
					{
						ParentKeyLink cl = join as ParentKeyLink;
						if(cl != null)
						{
							cl.SourceTable().RejectChanges(true);
						}
					}
					foreach (RowLink join in RowListeners)
					{
						ParentKeyLink cl = join as ParentKeyLink;
						if(cl != null)
						{
							cl.SourceTable().ResumeEvents();
						}
					}
					ResumeEvents();
					ResetRows();
					RebuildItems(false);
				}
			}
		}

		/// <devdoc>
		///    <para> 
		///        Initializes necessary data structures.
		/// 	</para>
		/// </devdoc>
		internal void ResetRows()
		{
			// Empties pending rows, row errors and items. RowErrors ends up null, the same state
			// UpdateRowErrors(null, ...) produces.
			PendingRows.Clear();
			if(RowErrors != null)
			{
				RowErrors.Clear();
			}
			Items.Clear();
			RowErrors = null;
		}

		internal void RebuildItems(bool includeDeleted)
		{
			// Only the owning rowset rebuilds. Any other rowset returns without change.
			if(StorageRowset != this)
			{
				return;
			}
			// Passing null clears RowErrors before rows are added back one by one.
			UpdateRowErrors(null, true);
			int rn = 0;
			// Example: storage rows A, B (deleted) and C with includeDeleted false give tertiary
			// indexes 0, 1 and 2, primary index 0 for A and 1 for C, and no item for B.
			for(int i = 0; i < StorageTableRef.Rows.Count; i++)
			{
				StorageDataRow row = (StorageDataRow)StorageTableRef.Rows[i];
				row.SetTertiaryIndex(i);
				if(!includeDeleted && row.RowState == System.Data.DataRowState.Deleted)
				{
					continue;
				}
				row.SetPrimaryIndex(rn++);
				row.SetSecondaryIndex(row.GetPrimaryIndex());
				DataItem item = WrapStorageRow(row);
				UpdateRowErrors(item, false);
			}
		}

		/// <devdoc>
		///    <para> 
		///        Refreshes table in storage dataset.
		/// 	</para>
		/// </devdoc>
		internal void BindToDataSet(System.Data.DataSet ds)
		{
			// Looks the table up in the given DataSet by the current storage table's name and
			// attaches it to the storage rowset.
			StorageTableRef = (RowsetTable)ds.Tables[StorageTableRef.TableName];
			StorageTableRef.SetRowset(StorageRowset);
		}

		internal void SetStorageTable(RowsetTable actualInStorage)
		{
			StorageTableRef = actualInStorage;
		}

		/// <devdoc>
        /// <para> 
		///        Retrieves key values of the item as an array of objects.
		/// </para>
		/// </devdoc>
		internal object[] GetRowValues(int row)
		{
			return GetVersionedValues(row, DataRowVersionEnum.Default);
		}
		
		/// <devdoc>
		///    <para> 
		///        Retrieves key values of the item as an array of objects, in the requested row version.
		/// 	</para>
		/// </devdoc>
		internal object[] GetVersionedValues(int row, DataRowVersionEnum version)
		{
			// Returns null when no Columns are set. A requested version other than Default is
			// forced on every column read.
			RowsetField[] cols = this.GetColumns();
			if(cols == null) return null;
			bool forceVersion = !(version == DataRowVersionEnum.Default);
			object[] values = new object[cols.Length];
			for(int j = 0; j < cols.Length; j++)
			{
				values[j] = cols[j].GetValueAt(row, forceVersion, version, true, true);
			}
			return values;
		}

		internal void RaiseListChanged(System.ComponentModel.ListChangedType type, int row, SortOrder sortOrder, RowsetBase cachedRowset, DataItem cachedItem, RowsetField cachedColumn, RowLink link)
		{
			RaiseListChanged(type, row, sortOrder, cachedRowset, cachedItem, cachedColumn, link, true);
		}

		/// <devdoc>
		///    <para> 
		///        Notifies the item list of the change, or queues the change while a transaction action is active.
		/// 	</para>
		/// </devdoc>
		internal void RaiseListChanged(System.ComponentModel.ListChangedType type, int row, SortOrder sortOrder, RowsetBase cachedRowset, DataItem cachedItem, RowsetField cachedColumn, RowLink link, bool duringTransaction)
		{
			// While a transaction action is active, the change is queued with its item (or no item
			// when row is -1) instead of being raised, and the method returns.
			if(duringTransaction)
			{
				ChangeContext t3 = Session.TransactionAction;
				if(t3 != null)
				{
					t3.CurrentQueue().Add(new PendingChange(this, row == -1 ? null : (DataItem)Items[row], sortOrder, type, cachedRowset, cachedItem, cachedColumn, link));
					return;
				}
			}
			GetItems().RaiseListChanged(sortOrder, type, row);
		}

		internal bool FilterListChange(System.ComponentModel.ListChangedEventArgs e)
		{
			// Non-Reset notices always pass. The first Reset clears PendingItem, sets the pending
			// flag and passes, and later Resets are suppressed until BeginPendingEdit clears the
			// flag.
			if(e.ListChangedType != System.ComponentModel.ListChangedType.Reset) return true;
			if(ListChangePending) return false;
			PendingItem = null;
			ListChangePending = true;
			return true;
		}

		internal void BeginPendingEdit()
		{
			// Reads and clears both flags first. An edit starts only if a Reset had passed and the
			// pending item is still attached.
			DataItem us = PendingItem;
			bool tb = ListChangePending;
			PendingItem = null;
			ListChangePending = false;
			if(tb && us != null && !us.Detached)
			{
				// If a different row is being edited, that edit is ended before the pending item's
				// edit begins. If the pending item shares the editing item's storage row, nothing
				// happens.
				if(EditingItem == null || EditingItem.Detached || (object)us.StorageRow != (object)EditingItem.StorageRow)
				{
					if(EditingItem != null && !EditingItem.Detached)
					{
						((System.ComponentModel.IEditableObject)EditingItem).EndEdit();
					}
					((System.ComponentModel.IEditableObject)us).BeginEdit();
				}
			}
		}

		/// <devdoc>
		///    <para> 
		///        Notifies the sources of the client table.
		/// 	</para>
		/// </devdoc>
		internal void RefreshClientTable()
		{
			ClientTable.NotifySources();
		}
		
		#region IListSource Members
		bool System.ComponentModel.IListSource.ContainsListCollection
		{
			get
			{
				// The list returned is the item list itself, not a list of lists.
				return false;
			}
		}

		System.Collections.IList System.ComponentModel.IListSource.GetList()
		{
			return Items;
		}
		#endregion
		
		/// <devdoc>
		///    <para> 
		///        Registers a row listener in the rowset.
		/// 	</para>
		/// </devdoc>
		internal void AddRowListener(RowLink bf)
		{
			// A link already present is not added again. ParentRowsets below follows the same
			// rule.
			if(RowListeners.IndexOf(bf) < 0)
			{
				RowListeners.Add(bf);
			}
		}

		/// <devdoc>
		///    <para> 
		///        Registers a parent rowset of this rowset.
		/// 	</para>
		/// </devdoc>
		internal void AddParentRowset(RowsetBase usTable)
		{
			if(ParentRowsets.IndexOf(usTable) < 0)
			{
				ParentRowsets.Add(usTable);
			}
		}

		/// <devdoc>
		///    <para> 
		///        Registers a relation by the rowsets it links.
		/// 	</para>
		/// </devdoc>
		internal void RegisterLink(RelationBase joinInfo)
		{
			// A relation whose parent and child are both this rowset is added to both collections.
			if (joinInfo.ParentRowset() == this)
			{
				ParentLinks.Add(joinInfo);
			}
			if (joinInfo.ChildRowset() == this)
			{
				ChildLinks.Add(joinInfo);
			}
		}

		/// <devdoc>
		/// 	Gets relation by name.
		/// </devdoc>
		internal RelationBase FindLink(string name)
		{
			// An empty name selects the first child link. The result is null when no link matches
			// or the collection is empty.
			int i = name.Length == 0 ? 0 : ChildLinks.IndexOfName(name);
			if (i < 0 || i >= ChildLinks.Count) return null;
			return ChildLinks.GetAt(i);
		}

		/// <devdoc>
		/// 	Gets the rowset on the other side of the named relation.
		/// </devdoc>
		internal RowsetBase FindRowset(string name)
		{
			// Child links are searched first and yield the parent rowset. Otherwise parent links
			// are searched by name and yield the child rowset. An empty name selects the first
			// child link when one exists.
			int references = name.Length == 0 ? 0 : ChildLinks.IndexOfName(name);
			if(references != -1 && references < ChildLinks.Count)
			{
				return ChildLinks.GetAt(references).ParentRowset();
			}
			else
			{
				references = ParentLinks.IndexOfName(name);
				if(references != -1)
				{
					return ParentLinks.GetAt(references).ChildRowset();
				}
			}
			return null;
		}

		/// <devdoc>
		/// 	Gets the rowset on the other side of the named relation.
		/// </devdoc>
		internal RowsetBase FindChildRowset(string name)
		{
			// Mirror of FindRowset: parent links first, yielding the child rowset, then child
			// links, yielding the parent rowset.
			int references = name.Length == 0 ? 0 : ParentLinks.IndexOfName(name);
			if(references != -1 && references < ParentLinks.Count)
			{
				return ParentLinks.GetAt(references).ChildRowset();
			}
			else
			{
				references = ChildLinks.IndexOfName(name);
				if(references != -1)
				{
					return ChildLinks.GetAt(references).ParentRowset();
				}
			}
			return null;
		}

		/// <devdoc>
		/// 	Gets the row related to the given row through the named relation.
		/// </devdoc>
		internal int FindRelatedRow(string name, int rowNo)
		{
			// Through a child link, the parent row index is returned. Through a parent link, the
			// first index in the returned array is used, and -1 is returned when nothing matches.
			int references = name.Length == 0 ? 0 : ChildLinks.IndexOfName(name);
			if(references != -1 && references < ChildLinks.Count)
			{
				return ChildLinks.GetAt(references).GetParentIndex(rowNo);
			}
			else
			{
				references = ParentLinks.IndexOfName(name);
				if(references != -1)
				{
					int[] rows = ParentLinks.GetAt(references).GetParentIndexes(rowNo);
					if(rows != null && rows.Length > 0)
					{
						return rows[0];
					}
				}
			}
			return -1;
		}

		/// <devdoc>
		/// 	Gets the rows related to the given row through the named relation.
		/// </devdoc>
		internal int[] FindRelatedRows(string name, int rowNo)
		{
			// Returns an empty array, never null, when no link matches the name. A link's own
			// result is passed through as returned.
			int references = name.Length == 0 ? 0 : ParentLinks.IndexOfName(name);
			if(references != -1 && references < ParentLinks.Count)
			{
				return ParentLinks.GetAt(references).GetParentIndexes(rowNo);
			}
			else
			{
				references = ChildLinks.IndexOfName(name);
				if(references != -1)
				{
					return ChildLinks.GetAt(references).GetChildIndexes(rowNo);
				}
			}
			return (new int[]{});
		}

		/// <devdoc>
		///    <para>
		///         Assigns a time mark to rowset.
		///     </para>
		/// </devdoc>
		internal void UpdateTimestamp()
		{
			// Advances the shared session counter and copies it, so rowsets updated later carry
			// larger timestamps.
			Session.AdvanceTimestamp();
			Timestamp = Session.Timestamp;
		}

		/// <devdoc>
		///    <para> 
		///        Gets a long value stored in the given column of the row.
		/// 	</para>
		/// </devdoc>
		internal long GetLongValue(int row, int column)
		{
			object val = GetStorageRow(row)[column];
			// DBNull is returned as -2. Any other value is unboxed as long, so a column holding
			// another type throws InvalidCastException.
			return val == System.Convert.DBNull ? -2 : (long)val;
		}
		
		/// <devdoc>
		///    <para> 
		///        Adds a new column to be used for lookups.
		/// 	</para>
		/// </devdoc>
		internal int RegisterColumn(string referenceColumnName, System.Type t)
		{
			// Columns always live on the owning rowset. The returned index is its position in
			// ColumnTypes and later in the storage table.
			if(StorageRowset != this)
			{
				return StorageRowset.RegisterColumn(referenceColumnName, t);
			}
			ColumnNames.Add(referenceColumnName);
			ColumnTypes.Add(t);
			return ColumnTypes.Count - 1;
		}

		/// <devdoc>
		///    <para> 
		///        Adds a new column to be used for lookups, with a generated name.
		/// 	</para>
		/// </devdoc>
		internal int RegisterUnnamedColumn(System.Type t)
		{
			if(StorageRowset != this)
			{
				return StorageRowset.RegisterUnnamedColumn(t);
			}
			// The count is read on the owning rowset, so generated names follow the total number
			// of registered columns.
			int n = ColumnTypes.Count;
			return RegisterColumn(RefColumnPrefix + n.ToString(System.Globalization.CultureInfo.InvariantCulture), t);
		}

		/// <devdoc>
		///    <para> 
		///        Creates the storage table with the lookup columns and adds it to the storage data set.
		/// 	</para>
		/// </devdoc>
		internal void CreateStorageTable(System.Data.DataSet ds)
		{
			// Renames names that match an earlier one regardless of case by appending "_" and a
			// counter, retrying until unique. Example: Id, ID, id become Id, ID_0, id_1.
			for(int i = 0; i < ColumnNames.Count; i++)
			{
				string temp = (string)ColumnNames[i];
				int cnt = 0;
				while(true)
				{
					string toMatch = ((string)ColumnNames[i]).ToUpper(System.Globalization.CultureInfo.InvariantCulture);
					bool found = false;
					for(int j = 0; j < i; j++)
					{
						if(toMatch == ((string)ColumnNames[j]).ToUpper(System.Globalization.CultureInfo.InvariantCulture))
						{
							ColumnNames[i] = temp + "_" + cnt.ToString(System.Globalization.CultureInfo.InvariantCulture);
							found = true;
							break;
						}
					}
					if(!found) break;
					cnt++;
				}
			}
			// Appends "_1", "_2" and so on until the DataSet has no table of that name. For
			// example, with Orders and Orders_1 present, the name becomes Orders_2.
			string tableName = TableName;
			int tcnt = 1;
			while(ds.Tables.IndexOf(tableName) != -1)
			{
				tableName = TableName + "_" + tcnt.ToString(System.Globalization.CultureInfo.InvariantCulture);
				++tcnt;
			}
			StorageTableRef = new RowsetTable(tableName, this);
			for(int j = 0; j < ColumnTypes.Count; j++)
			{
				StorageTableRef.Columns.Add((string)ColumnNames[j], (System.Type)ColumnTypes[j]);
			}
			// Only ColumnField fields shape the storage columns: uniqueness, plus auto-increment
			// settings when the schema asks for client-side increments.
			foreach(RowsetField field in Fields)
			{
				ColumnField col = field as ColumnField;
				if(col != null)
				{
					System.Data.DataColumn dc = StorageTableRef.Columns[col.ColumnIndex()];
					dc.Unique = col.IsUnique();
					C1.Data.SchemaObjects.AutoIncrementEnum x = col.SchemaField().AutoIncrement;
					if(x == C1.Data.SchemaObjects.AutoIncrementEnum.Client || x == C1.Data.SchemaObjects.AutoIncrementEnum.ClientAndServer)
					{
						dc.AutoIncrement = true;
						dc.AutoIncrementSeed = col.SchemaField().AutoIncrementSeed;
						dc.AutoIncrementStep = col.SchemaField().AutoIncrementStep;
					}
				}
			}

			ds.Tables.Add(StorageTableRef);
			// A rowset created with an empty title takes the storage table's name as it stands
			// after the table is added to the DataSet.
			if(TableName.Length == 0)
			{
				TableName = StorageTableRef.TableName;
			}
		}

		/// <devdoc>
		///    <para>
		///         Registers view working with this rowset.
		///     </para>
		/// </devdoc>
		internal void AddViewListener(IRowCollection view)
		{
			// The list is created on first use, and a view already registered is not added twice.
			if(ViewListeners == null)
			{
				ViewListeners = new System.Collections.ArrayList();
			}
			if(ViewListeners.IndexOf(view) == -1)
			{
				ViewListeners.Add(view);
			}
		}

		/// <devdoc>
		///    <para>
		///        Unregisters view working with this rowset.
		///     </para>
		/// </devdoc>
		internal void RemoveViewListener(IRowCollection view)
		{
			// Does nothing when no view ever registered or the view is not in the list.
			if(ViewListeners == null) return;
			int i = ViewListeners.IndexOf(view);
			if(i != -1)
			{
				ViewListeners.RemoveAt(i);
			}
		}

		/// <devdoc>
		///    <para> 
		///        Gets original name of the table.
		/// 	</para>
		/// </devdoc>
		internal void GetSchemaNames(out string schemaName, out string tableName)
		{
			// Both names default to "". A table supplies only its name, and a view also supplies
			// its diagram's name when it has a diagram.
			schemaName = "";
			tableName = "";
			if(Schema is C1.Data.SchemaObjects.Table)
			{
				tableName = ((C1.Data.SchemaObjects.Table)Schema).Name;
			}
			else
			{
				if(Schema is C1.Data.SchemaObjects.TableView)
				{
					C1.Data.SchemaObjects.TableView viewDef = (C1.Data.SchemaObjects.TableView)Schema;
					C1.Data.SchemaObjects.Diagram diag = viewDef.Diagram;
					if(diag != null)
					{
						schemaName = diag.Name;
					}
					tableName = viewDef.Name;
				}
			}
		}

		/// <devdoc>
		///    <para> 
		///        Adds the row to or removes it from the list of rows with errors. Cares about row and field level errors.
		/// 	</para>
		/// </devdoc>
		internal void UpdateRowErrors(DataItem item, bool fieldOnly)
		{
			// A null item discards the whole error list.
			if(item == null)
			{
				RowErrors = null;
				return;
			}
			string error = item.StorageRow.RowError;
			System.Collections.ArrayList oc = item.FieldErrors;
			// With fieldOnly set, or with no row error and no field errors, the item is removed
			// from the list. Otherwise it is added once, creating the list if needed.
			if(fieldOnly || (error == null || error.Length == 0) && (oc == null || oc.Count == 0))
			{
				if(RowErrors != null)
				{
					int index = RowErrors.IndexOf(item);
					if(index != -1)
					{
						RowErrors.RemoveAt(index);
					}
				}
			}
			else
			{
				if(RowErrors == null)
				{
					RowErrors = new System.Collections.ArrayList();
				}
				if(RowErrors.IndexOf(item) == -1)
				{
					RowErrors.Add(item);
				}
			}
		}

		internal bool HasModifiedChildren()
		{
			// Every relation is checked, with no early exit once a match is found.
			bool b = false;
			foreach(RowLink cl in Relations)
			{
				if(cl.HasAnyMatch())
				{
					b = true;
				}
			}
			return b;
		}
		
		internal void ResetChildPositions()
		{
			foreach(RowLink cl in Relations)
			{
				// Passes -1 to every relation's row-removed handler.
				cl.OnRowRemoved(-1);
			}
		}

		/// <devdoc>
		///    <para> 
		///        Collects the key column links of this rowset and of the rowsets it is related to.
		/// 	</para>
		/// </devdoc>
		internal void CollectRows(System.Collections.ArrayList oldies, bool virtualized)
		{
			// Walks relations depth-first through each target table. Key column links are
			// collected, and when virtualized only those that are parent-linked.
			foreach(RowLink bf in Relations)
			{
				if (bf is KeyColumnLink)
				{
					if(!virtualized || bf.IsParentLinked())
					{
						oldies.Add(bf);
					}
				}
				bf.TargetTable().CollectRows(oldies, virtualized);
			}
		}

		/// <devdoc>
		///    <para> 
		///        Returns the lookup relations of this rowset.
		/// 	</para>
		/// </devdoc>
		internal System.Collections.IList GetLookupRelations()
		{
			// Returns null rather than an empty list when there are no lookup relations.
			System.Collections.IList emp = null;
			foreach(RowLink bf in Relations)
			{
				if(bf is LookupRelation)
				{
					if(emp == null)
					{
						emp = new System.Collections.ArrayList();
					}
					emp.Add(bf);
				}
			}
			return emp;
		}

		internal ChangeTracker RowEventSource()
		{
			return events;
		}

		protected internal virtual void OnRowEditing(DataItem item)
		{
			// Row event hooks here and below call the tracker only when row events are required
			// and Columns is non-empty.
			if(RequiresRowEvents() && this.GetColumns() != null && this.GetColumns().Length != 0)
			{
				events.TrackAdded(item);
			}
		}

		protected internal virtual void OnRowDeleting(DataItem item)
		{
			// For a live row, the key values and item array are saved before deletion, and then
			// each source row found through the row listeners gets the same hook recursively.
			if(!RequiresRowEvents() || item == null)
			{
				return;
			}
			if(item.StorageRow != null && item.StorageRow.RowState != System.Data.DataRowState.Deleted && item.StorageRow.RowState != System.Data.DataRowState.Detached)
			{
				item.PKBeforeDelete = GetRowValues(item.RowNo);
				item.ValuesBeforeDelete = item.StorageRow.ItemArray;
			}
			foreach(RowLink metadata in GetRowListeners())
			{
				System.Collections.ArrayList db = new System.Collections.ArrayList();
				metadata.CollectRows(db, item.RowNo);
				foreach(int row in db)
				{
					DataItem pitem =  (DataItem)(metadata.SourceTable().GetItems()[row]);
					metadata.SourceTable().OnRowDeleting(pitem);
				}
			}
		}

		protected internal virtual void OnRowAdding(DataItem item)
		{
			if(RequiresRowEvents() && this.GetColumns() != null && this.GetColumns().Length != 0)
			{
				events.TrackBeforeDelete(item);
			}
		}

		protected internal virtual void OnRowUpdated(DataItem item)
		{
			if(RequiresRowEvents() && this.GetColumns() != null && this.GetColumns().Length != 0)
			{
				events.TrackModified(item);
			}
		}

		protected internal virtual void OnRowEdited(DataItem item)
		{
			if(RequiresRowEvents() && this.GetColumns() != null && this.GetColumns().Length != 0)
			{
				events.UntrackRow(item);
			}
		}

		protected internal virtual void OnRowRestored(DataItem item)
		{
			if(RequiresRowEvents() && this.GetColumns() != null && this.GetColumns().Length != 0)
			{
				events.ForgetRow(item);
			}
		}

		protected internal virtual void OnBeginTransaction()
		{
			// Marks all tracked rows accepted when row events are required.
			if(RequiresRowEvents())
			{
				events.AcceptAll();
			}
		}

		internal bool IsEventsSuspended()
		{
			return eventsSuspended;
		}

		protected internal virtual void SuspendEvents()
		{
			// Only the first call rejects tracked rows, and repeated calls do nothing. A single
			// ResumeEvents call clears the flag.
			if(!eventsSuspended)
			{
				eventsSuspended = true;
				if(RequiresRowEvents())
				{
					events.RejectAll();
				}
			}
		}

		protected internal virtual void ResumeEvents()
		{
			eventsSuspended = false;
		}

		internal bool HasLinkedRows()
		{
			// True once any row listener is bound to its source.
			foreach(RowLink link in GetRowListeners())
			{
				if(KeyColumnLink.IsSourceBound(link))
				{
					return true;
				}
			}
			return false;
		}

		/// <devdoc>
		///    <para> 
		///        Decides if row events have to be tracked: for virtual views and for rowsets with bound key column links.
		/// 	</para>
		/// </devdoc>
		internal bool RequiresRowEvents()
		{
			// Computed once and cached: required for virtual views, or when any row listener is
			// source-bound.
			if(needsMonitoring == null)
			{
				C1.Data.SchemaObjects.TableView view = Schema as C1.Data.SchemaObjects.TableView;
				bool required = view != null && view.EffectiveVirtualSegmentSize != 0;
				if(!required) 
				{
					required = HasLinkedRows();
				}
				this.needsMonitoring = required;
			}
			return (bool)this.needsMonitoring;
		}

		/// <devdoc>
		///    <para> 
		///        Renumbers the storage rows starting at the given position.
		/// 	</para>
		/// </devdoc>
		internal void RenumberRows(int row)
		{
			// Only the owning rowset renumbers. Tertiary indexes from the given row onward are set
			// to their position in the storage table.
			if(StorageRowset != this) return;
			RowsetTable table = GetStorageTable();
			for(int i = row; i < table.Rows.Count; i++)
			{
				((StorageDataRow)(table.Rows[i])).SetTertiaryIndex(i);
			}
		}

		internal string GetTableName()
		{
			return TableName;
		}

		internal C1.Data.SchemaObjects.BaseTable SchemaObject()
		{
			return Schema;
		}

		internal C1.Data.InternalImpl.RowsetSession GetSession()
		{
			return Session;
		}
		
		internal RowsetTable GetStorageTable()
		{
			return StorageTableRef;
		}

		internal RowsetField[] GetColumns()
		{
			return Columns;
		}

		internal ItemBindingList GetItems()
		{
			return Items;
		}

		internal RecordCollection GetFieldList()
		{
			return Fields;
		}

		internal VirtualRowSource GetDiagramTracker() 
		{
			return DiagramTracker;
		}

		internal long GetTimestamp()
		{
			return Timestamp;
		}

		internal void SetTimestamp(long t)
		{
			this.Timestamp = t;
		}

		internal System.Collections.ArrayList GetPendingRows()
		{
			return this.PendingRows;
		}

		internal System.Collections.ArrayList GetRowErrors()
		{
			return RowErrors;
		}

		internal System.Collections.ArrayList GetRelations()
		{
			return Relations;
		}

		internal System.Collections.ArrayList GetRowListeners()
		{
			return RowListeners;
		}

		internal System.Collections.ArrayList GetParentRowsets()
		{
			return ParentRowsets;
		}

		internal System.Collections.ArrayList GetViewListeners()
		{
			return ViewListeners;
		}

		internal C1DataTable GetClientTable()
		{
			return ClientTable;
		}

		internal ConstraintValidatorCollection GetFieldConstraints()
		{
			return FieldConstraints;
		}

		internal ConstraintValidatorCollection GetClientConstraints()
		{
			return ClientConstraints;
		}

		internal bool AutoEndAddNew()
		{
			return Schema.EffectiveAutoEndAddNew;
		}

		internal bool IsReadOnly()
		{
			return Schema.EffectiveReadOnly;
		}

		internal virtual bool CanAddNew()
		{
			return Schema.EffectiveAllowAddNew;
		}

		internal virtual bool CanDelete()
		{
			return Schema.EffectiveAllowDelete;
		}

		internal bool IsChangePending()
		{
			return ListChangePending;
		}

		internal bool GetHasNewItem()
		{
			return HasNewItem;
		}

		internal void SetHasNewItem(bool code)
		{
			HasNewItem = code;
		}

		internal DataItem GetEditingItem()
		{
			return EditingItem;
		}

		internal void SetEditingItem(DataItem value)
		{
			EditingItem = value;
		}

		internal DataItem GetPendingItem()
		{
			return PendingItem;
		}

		internal void SetPendingItem(DataItem value)
		{
			PendingItem = value;
		}

		internal System.Globalization.CultureInfo GetCulture()
		{
			// Uses the override first, then the session DataSet's locale, and returns null when
			// neither is available.
			if(this.culture != null) return culture;
			if(Session.DataSet != null)
			{
				return Session.DataSet.Locale;
			}
			return null;
		}

		internal void SetCulture(System.Globalization.CultureInfo  code)
		{
			this.culture = code;
		}
		
		internal bool IsCaseSensitive()
		{
			if(this.caseSensitiveOverriden) return this.caseSensitive;
			// Without an override or a DataSet, comparisons are case-sensitive.
			return Session.DataSet == null ? true : Session.DataSet.CaseSensitive;
		}

		internal void SetCaseSensitive(bool code)
		{
			this.caseSensitiveOverriden = true;
			caseSensitive = code;
		}

		internal void ClearCaseOverride()
		{
			this.caseSensitiveOverriden = false;
		}
		internal SortComparisonMode GetSortMode()
		{
			// Uses the override, then the DataSet's mode, and falls back to C1Data.
			if(this.sortComparisonModeOverriden) return this.sortComparisonMode;
			if(Session.DataSet != null)
			{
				return Session.DataSet.SortComparisonMode;
			}
			return SortComparisonMode.C1Data;
		}

		internal void SetSortMode(SortComparisonMode code)
		{
			this.sortComparisonModeOverriden = true;
			this.sortComparisonMode = code;
		}

		internal void ClearSortOverride()
		{
			this.sortComparisonModeOverriden = false;
		}

		internal System.DateTime GetCreatedAt()
		{
			// Set to the current time when the instance is created, and changeable through
			// SetCreatedAt.
			return creationTime;
		}

		internal void SetCreatedAt(System.DateTime creationTime)
		{
			this.creationTime = creationTime;
		}
	}
}
