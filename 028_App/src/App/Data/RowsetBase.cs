/*
 * RowsetBase keeps the state of one rowset. Each rowset has a storage table (Storage2), a list of
 * DataItem wrappers over its rows (Items), column metadata, links to related rowsets, and flags
 * for editing and change tracking. Initialize registers the rowset with its session, builds
 * constraint checkers and, when the rowset owns its storage, creates the storage table; EndSession
 * then checks the columns and prepares the checkers. Row operations such as AddRow, AddNew,
 * RemoveRow and RebuildItems keep each TableRow's original, proposed and current row numbers in
 * step with positions in Items and in the storage rows. Changes are queued on the session's
 * current update scope when there is one, and raised on Items otherwise. A rowset whose
 * StorageRowset is another rowset forwards column creation to that owner and skips storage-only
 * work.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using C1.Data.SchemaObjects;
using C1.Data.InternalImpl;

namespace C1.Data
{
	#region RowsetBase
	/// <summary>
	/// Base for the rowsets of one table or view. It serves as a data-binding source through
	/// IListSource, whose list is Items. It also exposes its storage through IInternalRowset.
	/// </summary>
	internal abstract class RowsetBase : IListSource, IInternalRowset
	{
		/// <summary>
		/// AddColumn(Type) appends the current column count to this prefix to name generated
		/// columns. With three columns already added, the new column gets suffix 3.
		/// </summary>
		internal const string RefColumnPrefix = "_C1Data_RefColumn";

		protected BaseTable				Table;
		protected C1DataTable			ExtendedTable;
		protected RowsetSession			Session;
		protected ItemCollection		ColumnList;
		/// <summary>
		/// Table that holds the row values. CreateTable, SetStorage or BindStorage sets it, so it
		/// stays null until one of them runs.
		/// </summary>
		protected RowsetTable			Storage2;
		/// <summary>
		/// One DataItem per visible row. An item's RowNo is its index here, which SetRowNo and
		/// RemoveRow keep in step.
		/// </summary>
		protected DataItemList			Items;
		/// <summary>
		/// Copy of the session timestamp, taken by MarkTimestamp at this rowset's last change;
		/// ClearViews resets it to zero.
		/// </summary>
		protected long					Timestamp;
		/// <summary>
		/// EndSession rejects a null or empty array for virtual segments, and for populated rowsets
		/// unless they are read-only. The tracker hooks do nothing while it is empty.
		/// </summary>
		protected EntityItem[]			Columns;
		protected ConstraintCheckerCollection	RecordChecker;
		protected ConstraintCheckerCollection	FieldChecker;
		/// <summary>
		/// Items whose storage row or fields carry errors. It is created lazily by TrackRowError
		/// and set back to null by ClearRows.
		/// </summary>
		protected ArrayList				RowErrors;
		protected ArrayList				Views;
		/// <summary>
		/// Set only when the schema view has a non-zero virtual segment size.
		/// </summary>
		protected VirtualDataSource		Segments;
		protected DataItem				CurrentItem;
		/// <summary>
		/// Item that EndEditing puts into edit mode once a Reset notification has been handled.
		/// </summary>
		protected DataItem				PendingItem;
		protected bool					IsEditing;
		protected bool					HasNewItem;
		private ChangeTracker			Tracker;
		private CultureInfo				Culture;
		private SortComparisonMode		SortMode;
		private bool					HasSortMode;
		private bool					CaseSensitive;
		private bool					HasCaseSensitive;
		private bool					Suspended;
		/// <summary>
		/// Boxed bool that caches HasEvents. Null means not yet computed, and Initialize sets it
		/// back to null.
		/// </summary>
		private object					NeedsTracking;

		/// <summary>
		/// Rowset that owns the storage table. Storage work such as CreateTable, RebuildItems and
		/// AcceptChanges runs only when this returns the rowset itself.
		/// </summary>
		public abstract RowsetBase StorageRowset{get;}

		internal abstract void Reset();

		/// <summary>
		/// AddNew reads the new item back from Items at the row's original row number right after
		/// this call.
		/// </summary>
		internal abstract DataItem CreateItem(TableRow row);

		internal abstract void OnRowAdded(int rowNo);

		protected string				TableName = "";
		protected ArrayList				ChildLinks = new ArrayList();
		protected ArrayList				Links = new ArrayList();
		protected ArrayList				ReferencingRowsets = new ArrayList();
		protected RelationCollection	ParentColumns = new RelationCollection();
		protected RelationCollection	ChildColumns = new RelationCollection();
		protected ArrayList				ColumnTypes = new ArrayList();
		protected ArrayList				ColumnNames = new ArrayList();
		protected ArrayList				EditingRows = new ArrayList();
		private DateTime				CreatedTime = DateTime.Now;

		/// <summary>
		/// Session, storage and column arrays stay null here and are filled by Initialize and
		/// CreateTable.
		/// </summary>
		internal RowsetBase(string tableName, BaseTable table)
		{
			Table = table;
			TableName = tableName;
			ColumnList = new ItemCollection(this);
			Items = new DataItemList(this);
			this.ExtendedTable = new C1DataTable(this);
			Tracker = new ChangeTracker(this);
		}

		DataTable IInternalRowset.Storage
		{
			get
			{
				return this.GetStorage();
			}
		}

		IInternalRowset IInternalRowset.StorageRowset
		{
			get
			{
				return StorageRowset;
			}
		}

		/// <summary>
		/// Must run before row operations, since almost every method dereferences Session. It also
		/// clears the HasEvents cache, so tracking is decided again from the current links.
		/// </summary>
		internal virtual void Initialize(RowsetSession session, DataSet dataSet)
		{
			NeedsTracking = null;
			this.Session = session;
			if (this.Session != null)
				this.Session.AddRowset(this);
			ColumnList.CreateRules();
			// Record-level and field-level checkers are built only for a client-side DataSet, and
			// each is built only when the table defines constraints of that level.
			if (Session.DataSet != null && Session.DataSet.IsClient)
			{
				if (Table.ConstraintsRecordLevel != null)
				{
					RecordChecker = new ConstraintCheckerCollection(this, null, false);
					foreach (ConstraintInfo ci in Table.ConstraintsRecordLevel)
						RecordChecker.AddConstraint(ci);
					RecordChecker.Rebuild();
				}
				if (Table.ConstraintsFieldLevel != null)
				{
					FieldChecker = new ConstraintCheckerCollection(this, null, true);
					foreach (ConstraintInfo ci in Table.ConstraintsFieldLevel)
						FieldChecker.AddConstraint(ci);
					FieldChecker.Rebuild();
				}
			}
			// Only the storage owner creates a table; derived rowsets share the owner's table.
			if (StorageRowset == this)
				CreateTable(dataSet);
			TableView tableView;
			if (Session.DataSet != null)
			{
				tableView = Table as TableView;
				if (tableView != null && tableView.EffectiveVirtualSegmentSize != 0)
				{
					Segments = new VirtualDataSource(session.DataSet.DiagramSession, this);
				}
			}
		}

		/// <summary>
		/// Resets child links, detaches views and clears current, pending and new-item state, then
		/// drops the sort cache of Items.
		/// </summary>
		internal void ClearViews()
		{
			foreach (RowBinding binding in ChildLinks)
				binding.ResetState();

			{
				if (Views != null)
				{
					// Iterates a copy so that detaching a view can change Views without breaking
					// the loop.
					ArrayList list = new ArrayList(Views);
					foreach (DerivedView dv in list)
					{
						InternalView imp = dv as InternalView;
						if (imp != null)
							imp.Detach();
					}
					Views.Clear();
				}
				CurrentItem = null;
				PendingItem = null;
				Timestamp = 0;
				HasNewItem = false;
				Items.ResetSortCache();
			}
		}

		/// <summary>
		/// Completes setup after the session. Reset runs first, then the column checks, then
		/// checker preparation and the fetch index copy.
		/// </summary>
		internal virtual void EndSession(bool populate)
		{
			Reset();
			if ( Segments != null )
			{
				// Virtual segments need a non-empty column array to identify rows, so its absence
				// is a schema error even before populating.
				if (Columns == null || Columns.Length == 0)
					throw new SchemaException(Messages.VirtualPrimaryKeyError, this.Table.Name, this.Table.GetType());
			}

			if (populate)
			{
				ColumnList.RefreshAll();
				// A writable rowset with no columns after RefreshAll cannot be edited by key, so
				// it throws. A read-only one is allowed.
				if (Columns == null || Columns.Length == 0)
					if (!IsReadOnly())
						throw new SchemaException(Messages.PrimaryKeyRequiredError, this.Table.Name, this.Table.GetType());

				if (RecordChecker != null)
					RecordChecker.PrepareAll();
				if (FieldChecker != null)
					FieldChecker.PrepareAll();
			}
			TableView tv = Table as TableView;
			if (tv != null && tv.FetchIndex > -1)
				GetExtendedTable().InternalFetchIndex = tv.FetchIndex;
		}

		internal virtual void OnRowDeleting(int rowNo)
		{
			OnItemDeleting((DataItem)GetItems()[rowNo]);
		}

		internal virtual void OnRowRemoved(int index)
		{
		}

		/// <summary>
		/// Writes each column's schema default into the new row. Null and DBNull defaults are
		/// skipped, so those columns keep what the row already holds.
		/// </summary>
		internal virtual void ApplyDefaults(int storageRow)
		{
			DataItem item = (DataItem)GetItems()[storageRow]; 
			object defval;
			foreach (EntityItem column in ColumnList)
			{
				defval = column.SchemaField().DefaultValue;
				if (defval != null && defval != System.Convert.DBNull)
					column.SetRowValue(item, defval);
			}
		}

		/// <summary>
		/// The update frame is pushed before the change and popped in finally, so the scope is
		/// restored even if removal throws.
		/// </summary>
		internal virtual void CopyRow(RowsetBase source, int extRowNo, bool remove, bool serverIndependent)
		{
			UpdateSession svc = Session.GetCurrentScope();
			if (svc != null)
				svc.PushFrame(this);
			try
			{
				// Called before RemoveRow so that the row's values can still be read and saved on
				// the item.
				OnItemDeleted((DataItem)GetItems()[extRowNo]);
				RemoveRow(source, extRowNo, remove, serverIndependent);
			}
			finally
			{
				if (svc != null)
					svc.PopFrame();
			}
		}

		/// <summary>
		/// Keeps the item's RowNo and its storage row's original number equal.
		/// </summary>
		internal virtual void SetRowNo(int storageRow, int dataRowNo)
		{
			DataItem item = (DataItem)GetItems()[storageRow];
			item.RowNo = dataRowNo;
			item.StorageRow.OriginalRowNo(dataRowNo);
		}

		/// <summary>
		/// The base class maps row numbers only within itself: the same number for this rowset, -1
		/// for any other.
		/// </summary>
		internal virtual int FindRow(RowsetBase anotherRowset, int extRowNo)
		{
			if (anotherRowset == this)
				return extRowNo;
			return -1;
		}

		internal virtual void ResetItems()
		{
			ClearRows();
			Storage2.Clear();
		}
	
		internal virtual int IndexOfValues(object[] criteria)
		{
			return -1;
		}

		/// <summary>
		/// Queues a Pre, a Main and a Post child action for the action's item. It uses this rowset
		/// when the action carries no item, and index -1 when the action is not indexed.
		/// </summary>
		internal virtual void AttachReferences(DataAction action)
		{
			DataItemAction itemAction = action as DataItemAction;
			IndexedItemAction indexedAction = action as IndexedItemAction;
			DataItem item = itemAction == null ? null : itemAction.Item;
			RowsetBase rowset = item == null ? this : item.Rowset;
			int index = indexedAction == null ? -1 : indexedAction.Index;
			action.AddChildAction(rowset, item, index, ChangeReason.Pre, true, false);
			action.AddChildAction(rowset, item, index, ChangeReason.Main, true, false);
			action.AddChildAction(rowset, item, index, ChangeReason.Post, true, false);
		}

		internal TableRow GetStorageRow(int extRowNo)
		{
			DataItem item = (DataItem)Items[extRowNo];
			return item.StorageRow;
		}
	
		/// <summary>
		/// Adds with acceptChanges true, so the row starts as Unchanged instead of Added.
		/// </summary>
		internal DataItem AddRow(object[] values)
		{
			return AddRow( values, true );
		}

		internal DataItem AddRow(object[] values, bool acceptChanges)
		{
			// With acceptChanges false the row stays Added, so a later AcceptChanges or
			// RejectChanges still acts on it.
			TableRow res = (TableRow)(Storage2.Rows.Add(values));
			if (acceptChanges)
				res.AcceptChanges();
			// The original number is the next Items position and the current number is the storage
			// position. With 5 items and 7 storage rows before the add, the row gets original 5
			// and current 7.
			res.OriginalRowNo(Items.Count);
			res.ProposedRowNo(res.OriginalRowNo());
			res.CurrentRowNo(Storage2.Rows.Count - 1);
			return CreateItem(res);
		}

		/// <summary>
		/// Throws DisabledOperationException when AllowAddNew2 is false, before anything is
		/// changed.
		/// </summary>
		internal DataItem AddNew()
		{
			if (!AllowAddNew2())
				throw new DisabledOperationException(ExtendedTable, OperationEnum.AddNew);
			// Lets each data table source finish with the row it is leaving before a new row is
			// started.
			foreach (BaseDataTableSource ddts in ExtendedTable.DataTableSources)
				ddts.UpdateFromLeavingRow();
			// NewRow does not add the row to Rows, so its current number is Rows.Count, the index
			// it will take once appended.
			TableRow row = (TableRow)(Storage2.NewRow());
			row.OriginalRowNo(this.Items.Count);
			row.ProposedRowNo(row.OriginalRowNo());
			row.CurrentRowNo(Storage2.Rows.Count);
			// Each child link initializes the detached row before its item is created.
			foreach (RowBinding binding in ChildLinks)
				binding.InitializeRow(row);
			CreateItem(row);
			DataItem item = (DataItem)GetItems()[row.OriginalRowNo()];
			item.NewlyAdded = true;
			// Defaults are applied before editing starts, so the values saved by StartEditing
			// already include them.
			ApplyDefaults(item.RowNo);
			MarkTimestamp();
			OnRowRemoved(item.RowNo);
			item.StartEditing();
			item.InitCurrent();
			HasNewItem = true;
			// ItemAdded is queued or raised only after the item is in edit mode and HasNewItem is
			// set.
			NotifyChange(ListChangedType.ItemAdded, item.RowNo, ChangeOrigin.None, null, null, null, null);
			return item;
		}

		internal DataItem GetNewItem()
		{
			// Goes through a dispatched AddNewAction instead of calling AddNew directly, and
			// returns the item the action produced.
			AddNewAction action = new AddNewAction(this, ChangeReason.Direct);
			action.Dispatch(false, ExecutionModeKind.Normal);
			return action.Item();
		}

		/// <summary>
		/// Returns the last entry of Items after AddNew has run.
		/// </summary>
		internal DataItem AddNewItem()
		{
			AddNew();
			int last = Items.Count - 1;
			return (DataItem)Items[last];
		}

		internal void RemoveItemAt(int extRowNo)
		{
			RemoveRow(this, extRowNo, true, false);
		}

		/// <summary>
		/// With fromStorageRowset true, the storage row is removed physically, but only if the row
		/// at that storage index is still this item's row; otherwise removal and cascades are
		/// skipped. With it false, the row is marked through DataRow.Delete.
		/// </summary>
		internal void RemoveRow(RowsetBase originRowset, int extRowNo, bool fromStorageRowset, bool updateSessionTimeStamp)
		{
			DataItem item = (DataItem)Items[extRowNo];
			UpdateSession svc = Session.GetCurrentScope();
			bool skipRowRemove = false;
			if (fromStorageRowset)
			{
				if (extRowNo < Storage2.Rows.Count && Storage2.Rows[extRowNo] == item.StorageRow)
				{
					// The update frame wraps the physical removal only when updateSessionTimeStamp
					// is set; the delete path below wraps it whenever a scope exists.
					if (updateSessionTimeStamp && svc != null)
						svc.PushFrame(this);
					try
					{
						Storage2.Rows.RemoveAt(extRowNo);
					}
					finally
					{
						if (updateSessionTimeStamp && svc != null)
							svc.NotifyFrameItems(originRowset);
					}
				}
				else
					skipRowRemove = true;
			}
			else
			{
				if (svc != null)
					svc.PushFrame(this);
				try
				{
					item.StorageRow.Delete();
				}
				finally
				{
					if (svc != null)
						svc.NotifyFrameItems(originRowset);
				}
			}
			// Cascade targets are captured before the row numbers shift, and applied after
			// renumbering.
			ArrayList colsToModify = new ArrayList();
			if (!skipRowRemove)
			{
				for (int i = 0; i < Links.Count; i++)
				{
					IndexedRowBinding fki = Links[i] as IndexedRowBinding;
					if (fki != null)
					{
						ChildCascadeCacheInfo cci = new ChildCascadeCacheInfo(fki, originRowset);
						colsToModify.Add(cci);
						cci.SetRelationIndexToRemoveFrom(extRowNo);
					}
				}
			}
			OnRowAdded(extRowNo);
			// Every item from extRowNo on has its row number lowered by one, so an item numbered 5
			// becomes 4.
			for (int i = extRowNo; i < Items.Count; i++)
			{
				DataItem itm = (DataItem)Items[i];
				SetRowNo(i, itm.RowNo - 1);
			}
			for (int i = 0; i < colsToModify.Count; i++)
			{
				ChildCascadeCacheInfo cci = (ChildCascadeCacheInfo)colsToModify[i];
				cci.CascadeRemove();
			}
		}

		/// <summary>
		/// Runs the forced edit operation first, then ends the edit of the current item if it is
		/// still attached.
		/// </summary>
		internal void EndCurrentEdit()
		{
			DataAction action = new ForceEditOperation(this, ChangeReason.Direct);
			action.Execute();
			if (CurrentItem != null && !CurrentItem.Detached)
				((IEditableObject)CurrentItem).EndEdit();
		}

		internal void AcceptChanges(bool diagramOnly)
		{
			// Lets the change tracker accept its own state first, when events are tracked.
			BeginEditing();
			if (this.StorageRowset == this )
			{
				// Iterates a copy because EndEdit can change EditingRows.
				ArrayList list = new ArrayList(EditingRows);
				foreach(DataItem item in list)
					((IEditableObject)item).EndEdit();
				// Accepting in storage removes Deleted rows from Rows, so current row numbers are
				// rebuilt from 0.
				Storage2.AcceptChanges();
				RenumberRows(0);
			}
			if (diagramOnly)
			{
				foreach ( RowBinding binding in Links )
				{
					// Linked sources are accepted with false, so each accepts only its own rows
					// and does not walk its links again.
					IndexedChangeBinding rv = binding as IndexedChangeBinding;
					if ( rv != null )
						rv.Source().AcceptChanges(false);
				}
			}
		}

		/// <summary>
		/// Only the storage owner rejects. Pending edits are cancelled first, and Items is rebuilt
		/// only on the diagramOnly path.
		/// </summary>
		internal void RejectChanges(bool diagramOnly)
		{
			if (this.StorageRowset == this)
			{
				MarkTimestamp();
				ArrayList list = new ArrayList(EditingRows);
				foreach (DataItem item in list)
				{
					((IEditableObject)item).CancelEdit();
				}

				if (diagramOnly)
				{
					// This rowset and every linked source are suspended before the storage reject,
					// which also makes the tracker reject its changes once. All are resumed only
					// after the linked rejects are done.
					Suspend();
					foreach (RowBinding binding in Links)
					{
						IndexedChangeBinding rv = binding as IndexedChangeBinding;
						if (rv != null)
							rv.Source().Suspend();
					}
				}

				Storage2.RejectChanges();

				if (diagramOnly)
				{
					foreach (RowBinding binding in Links)
					{
						IndexedChangeBinding rv = binding as IndexedChangeBinding;
						if (rv != null)
							rv.Source().RejectChanges(true);
					}
					foreach (RowBinding binding in Links)
					{
						IndexedChangeBinding rv = binding as IndexedChangeBinding;
						if (rv != null)
							rv.Source().Resume();
					}
					Resume();
					// Rejecting can bring back deleted rows and drop added ones, so items are
					// rebuilt from storage without deleted rows.
					ClearRows();
					RebuildItems(false);
				}
			}
		}

		/// <summary>
		/// After this, Items and EditingRows are empty and GetRowErrors returns null.
		/// </summary>
		internal void ClearRows()
		{
			EditingRows.Clear();
			if (RowErrors != null)
				RowErrors.Clear();
			Items.Clear();
			RowErrors = null;
		}

		/// <summary>
		/// Creates one item per storage row for the storage owner. Each row's current number is its
		/// storage index, and its original number counts only the rows included so far.
		/// </summary>
		internal void RebuildItems(bool includeDeleted)
		{
			if (this.StorageRowset != this)
				return;

			TrackRowError(null, true);
			int newRelationIndex = 0;
			for (int i = 0; i < Storage2.Rows.Count; i++)
			{
				TableRow storageRow = (TableRow)(Storage2.Rows[i]);
				storageRow.CurrentRowNo(i);
				// With rows A, B (deleted) and C and includeDeleted false: A gets current 0 and
				// original 0, B gets current 1 and no item, C gets current 2 and original 1.
				if (includeDeleted || storageRow.RowState != DataRowState.Deleted)
				{
					storageRow.OriginalRowNo(newRelationIndex++);
					storageRow.ProposedRowNo(storageRow.OriginalRowNo());
					DataItem item = CreateItem(storageRow);
					TrackRowError(item, false);
				}
			}
		}

		/// <summary>
		/// Needs Storage2 already set, because its name is used to find the matching table in the
		/// given DataSet.
		/// </summary>
		internal void BindStorage(DataSet ds)
		{
			Storage2 = (RowsetTable)ds.Tables[Storage2.TableName];
			Storage2.Owner(StorageRowset);
		}

		internal void SetStorage(RowsetTable std)
		{
			Storage2 = std;
		}
	
		internal object[] GetRowValues(int extRowNo)
		{
			return GetRowValues(extRowNo, DataRowVersionEnum.Default);
		}

		/// <summary>
		/// Returns null when there is no column array. The Default version means no explicit
		/// version is used, and one value is returned per entry of Columns.
		/// </summary>
		internal object[] GetRowValues(int extRowNo, DataRowVersionEnum ver)
		{
			EntityItem[] fields = this.GetColumns();
			if (fields == null)
				return null;
			bool useVer = ver != DataRowVersionEnum.Default;
			object[] values = new object[fields.Length];
			for (int i = 0; i < fields.Length; i++)
				values[i] = fields[i].GetValueAt(extRowNo, useVer, ver, true, true);
			return values;
		}

		internal void NotifyChange(ListChangedType changeType, int extRowNo, ChangeOrigin changedOrdering, RowsetBase changeSource, DataItem boundItem, EntityItem boundField, RowBinding sourceView)
		{
			NotifyChange(changeType, extRowNo, changedOrdering, changeSource, boundItem, boundField, sourceView, true);
		}

		/// <summary>
		/// When runImmediately is true and an update scope is open, the change is queued on the
		/// scope and this method returns. Otherwise Items raises it at once; an extRowNo of -1
		/// queues it with no item.
		/// </summary>
		internal void NotifyChange(ListChangedType changeType, int extRowNo, ChangeOrigin changedOrdering, RowsetBase changeSource, DataItem boundItem, EntityItem boundField, RowBinding sourceView, bool runImmediately)
		{
			if ( runImmediately )
			{
				UpdateSession ebc = Session.GetCurrentScope();
				if ( ebc != null )
				{
					ebc.CurrentScope.QueueChange( new PendingChange(this, extRowNo == -1 ? null : (DataItem)Items[extRowNo], changedOrdering, 
                        changeType, changeSource, boundItem, boundField, sourceView ) );
					return;
				}
			}
			GetItems().RaiseListChanged(changedOrdering, changeType, extRowNo);
		}

		/// <summary>
		/// Only Reset notifications are filtered. A second Reset while IsEditing is set is
		/// suppressed, and the first one clears PendingItem and sets IsEditing until EndEditing.
		/// </summary>
		internal bool ShouldNotify(ListChangedEventArgs lcea)
		{
			if (lcea.ListChangedType != ListChangedType.Reset)
				return true;
			if (IsEditing)
				return false;
			PendingItem = null;
			IsEditing = true;
			return true;
		}

		internal void EndEditing()
		{
			// PendingItem is read before being cleared, and edit switching happens only if a Reset
			// started the editing state.
			DataItem item = PendingItem;
			bool reset = IsEditing;
			PendingItem = null;
			IsEditing = false;
			if (reset)
			{
				if (item != null && !item.Detached)
				{
					// Switches edit mode only when the pending item is attached and stands on a
					// different storage row than the current item.
					if (CurrentItem == null || CurrentItem.Detached
						|| item.StorageRow != CurrentItem.StorageRow)
					{
						if (CurrentItem != null && !CurrentItem.Detached)
							((IEditableObject)CurrentItem).EndEdit();
						((IEditableObject)item).BeginEdit();
					}
				}
			}
		}

		internal void RefreshTable()
		{
			this.ExtendedTable.FireCurrentItemChanged();
		}

		bool IListSource.ContainsListCollection
		{
			get
			{
				// Items itself is the bound list, not a collection of lists.
				return false;
			}
		}

		IList IListSource.GetList()
		{
			return Items;
		}

		internal void RegisterLink(RowBinding binding)
		{
			// Links, referencing rowsets and views never get the same entry twice.
			if (this.Links.IndexOf(binding) < 0)
				this.Links.Add(binding);
		}

		internal void RegisterReferencing(RowsetBase referencingRowset)
		{
			if (this.ReferencingRowsets.IndexOf(referencingRowset) < 0)
				this.ReferencingRowsets.Add(referencingRowset);
		}

		/// <summary>
		/// A relation whose parent and child are both this rowset is added to both collections.
		/// </summary>
		internal void RegisterColumn(RelationBase relation)
		{
			if (relation.Parent() == this)
				ChildColumns.AddRelation(relation);
			if (relation.Child() == this)
				ParentColumns.AddRelation(relation);
		}

		internal RelationBase FindColumn(string ocName)
		{
			// An empty name selects the first parent relation. The range check also covers an
			// empty collection, where index 0 does not exist.
			int index = ocName.Length == 0 ? 0 : ParentColumns.IndexOfRelation(ocName);
			if (index < 0 || index >= ParentColumns.Count)
			{
				return null;
			}
			return ParentColumns.GetRelation(index);
		}

		internal RowsetBase FindRowsetByParent(string tableName)
		{
			// Parent relations are searched first and give back the parent. Child relations are
			// searched next and give back the child; null means neither has the name.
			int index = tableName.Length == 0 ? 0 : ParentColumns.IndexOfRelation(tableName);
			if (index != -1 && index < ParentColumns.Count)
				return ParentColumns.GetRelation(index).Parent();
			index = ChildColumns.IndexOfRelation(tableName);
			if (index != -1)
				return ChildColumns.GetRelation(index).Child();
			return null;
		}

		internal RowsetBase FindRowsetByChild(string tableName)
		{
			int index = tableName.Length == 0 ? 0 : ChildColumns.IndexOfRelation(tableName);
			if (index != -1 && index < ChildColumns.Count)
				return ChildColumns.GetRelation(index).Child();
			index = ParentColumns.IndexOfRelation(tableName);
			if (index != -1)
				return ParentColumns.GetRelation(index).Parent();
			return null;
		}

        internal int GetParentValue(string tableName, int fieldNo)
		{
			// Through a child relation it returns the first parent index, or -1 when the relation
			// gives none.
			int index = tableName.Length == 0 ? 0 : ParentColumns.IndexOfRelation(tableName);
			if (index != -1 && index < ParentColumns.Count)
				return ParentColumns.GetRelation(index).GetParentIndex(fieldNo);
			index = ChildColumns.IndexOfRelation(tableName);
			if (index != -1)
			{
				int[] indexes = ChildColumns.GetRelation(index).GetParentIndexes(fieldNo);
				if (indexes != null && indexes.Length != 0)
					return indexes[0];
			}
			return -1;
		}

        internal int[] GetParentIndexes(string tableName, int fieldNo)
		{
			// Returns an empty array instead of null when no relation has the name.
			int index = tableName.Length == 0 ? 0 : ChildColumns.IndexOfRelation(tableName);
			if (index != -1 && index < ChildColumns.Count)
				return ChildColumns.GetRelation(index).GetParentIndexes(fieldNo);
			index = ParentColumns.IndexOfRelation(tableName);
			if (index != -1)
				return ParentColumns.GetRelation(index).GetChildIndexes(fieldNo);
            return new int[0];
		}

		internal void MarkTimestamp()
		{
			// The session counter is shared, so comparing two rowsets' timestamps shows which
			// changed later.
			Session.IncrementTimestamp();
			Timestamp = Session.Timestamp;
		}

		internal long GetLongValue(int extRowNo, int fieldNo)
		{
			// DBNull gives -2. Any other value must be a boxed long, since unboxing to long throws
			// InvalidCastException for other types.
			object o = GetStorageRow(extRowNo)[fieldNo];
			if (o == Convert.DBNull)
				return -2L;
			return (long)o;
		}

		/// <summary>
		/// Column names and types are added together to parallel lists, and the returned number
		/// indexes both.
		/// </summary>
		internal int AddColumn(string columnName, Type type)
		{
			if (StorageRowset != this)
				return StorageRowset.AddColumn(columnName, type);
			ColumnNames.Add(columnName);
			ColumnTypes.Add(type);
			return ColumnTypes.Count - 1;
		}
		
		internal int AddColumn(Type type)
		{
			if (StorageRowset != this)
				return StorageRowset.AddColumn(type);

			int cnt = ColumnTypes.Count;
			// With three columns already added, the generated name ends in 3.
			return this.AddColumn(RowsetBase.RefColumnPrefix + cnt.ToString(CultureInfo.InvariantCulture), type);
		}

        internal void CreateTable(DataSet ds)
        {
            for (int i = 0; i < ColumnNames.Count; i++)
            {
                string refColumnName = (string)(ColumnNames[i]);
                int j = 0;
                string newColName;
                while (true)
                {
                    // Names are compared upper-cased with the invariant culture against every
                    // earlier name. On a clash the name becomes the original plus "_" and j, and
                    // the check repeats with j + 1. Names Id and ID give ID_0 for the second.
                    newColName = ((string)ColumnNames[i]).ToUpper(CultureInfo.InvariantCulture);
                    bool column_found = false;
                    for (int k = 0; k < i; k++)
                        if (newColName == ((string)ColumnNames[k]).ToUpper(CultureInfo.InvariantCulture))
                        {
                            ColumnNames[i] = refColumnName + "_" + j.ToString(CultureInfo.InvariantCulture);
                            column_found = true;
                            break;
                        }
                    if (!column_found)
                        break;
                    ++j;
                }
            }

            string tableName = TableName;
            int tableNo = 1;
            // The table name gets suffixes _1, _2 and so on until no table in the DataSet has it.
            while (ds.Tables.IndexOf(tableName) != -1)
            {
                tableName = TableName + "_" + tableNo.ToString(CultureInfo.InvariantCulture);
                ++tableNo;
            }
            Storage2 = new RowsetTable(tableName, this);

            int sdi;
            for (sdi = 0; sdi < ColumnTypes.Count; sdi++)
            {
                Storage2.Columns.Add((string)ColumnNames[sdi], (Type)ColumnTypes[sdi]);
            }

            // Only stored columns change their DataColumn: primary keys become Unique, and
            // client-side auto-increment copies the schema's seed and step.
            foreach (EntityItem field in ColumnList)
            {
                StoredColumnField storedField = field as StoredColumnField;
                if (storedField != null)
                {
                    DataColumn dc = Storage2.Columns[storedField.ColumnIndex()];
                    dc.Unique = storedField.IsPrimaryKey();

                    AutoIncrementEnum aiMode = storedField.SchemaField().AutoIncrement;
                    if (aiMode == AutoIncrementEnum.Client || aiMode == AutoIncrementEnum.ClientAndServer)
                    {
                        dc.AutoIncrement = true;
                        dc.AutoIncrementSeed = storedField.SchemaField().AutoIncrementSeed;
                        dc.AutoIncrementStep = storedField.SchemaField().AutoIncrementStep;
                    }
                }
            }

            ds.Tables.Add(Storage2);

            // A rowset created with an empty name takes the name the storage table received.
            if (TableName.Length == 0)
                TableName = Storage2.TableName;
        }

        internal void AddView(DerivedView view)
		{
			// Views is created on the first AddView and stays null until then.
			if ( Views == null )
				Views = new ArrayList();
			if ( Views.IndexOf(view) == -1 )
				Views.Add(view);
		}

		internal void RemoveView(DerivedView view)
		{
			if ( Views == null )
				return;
			int index = Views.IndexOf(view);
			if ( index != -1 )
				Views.RemoveAt(index);
		}

		/// <summary>
		/// For a schema table only the table name is set. For a view, dbName is its diagram's name
		/// when there is a diagram; both stay empty for other tables.
		/// </summary>
		internal void GetNames(out string dbName, out string tableName)
		{
			dbName = "";
			tableName = "";
			if (Table is C1.Data.SchemaObjects.Table)
			{
				tableName = ((C1.Data.SchemaObjects.Table)Table).Name;
				return;
			}
			if (Table is TableView)
			{
				TableView tv = (TableView)Table;
				Diagram diagram = tv.Diagram;
				if (diagram != null)
				{
					dbName = diagram.Name;
				}
				tableName = tv.Name;
			}
		}

		/// <summary>
		/// A null item discards the whole list. Otherwise the item is kept when its storage row has
		/// error text or field errors, and removed when forceRemove is set or it has neither.
		/// </summary>
		internal void TrackRowError(DataItem item, bool forceRemove)
		{
			if (item == null)
			{
				RowErrors = null;
				return;
			}
			string error = item.StorageRow.RowError;
			ArrayList itemErrors = item.FieldErrors;
            if (forceRemove || (error == null || error.Length == 0) && (itemErrors == null || itemErrors.Count == 0))
			{
                if (RowErrors != null)
				{
					int index = RowErrors.IndexOf(item);
					if (index != -1)
						RowErrors.RemoveAt(index);
				}
			}
			else
			{
				if (RowErrors == null)
					RowErrors = new ArrayList();
				if (RowErrors.IndexOf(item) == -1)
					RowErrors.Add(item);
			}
		}

		/// <summary>
		/// True when any child link has a row.
		/// </summary>
		internal bool HasChildErrors()
		{
			bool res = false;
			foreach (RowBinding binding in ChildLinks)
				if (binding.HasAnyRow())
					res = true;
			return res;
		}

		internal void ResetChildErrors()
		{
			foreach (RowBinding binding in ChildLinks)
			{
				binding.NotifyRowChanged(-1);
			}
		}

		/// <summary>
		/// Walks child links depth first through their target rowsets. Indexed links are added, and
		/// for data binding only those that allow direct edit; other links are still walked.
		/// </summary>
		internal void CollectLinks(ArrayList refs, bool forDataBinding)
		{
			foreach (RowBinding binding in ChildLinks)
			{
				if (binding is IndexedRowBinding)
				{
					if (!forDataBinding || binding.AllowsDirectEdit())
						refs.Add(binding);
				}
				binding.Target().CollectLinks(refs, forDataBinding);
			}
		}

		/// <summary>
		/// Returns null, not an empty list, when no child link is a ConstraintLink.
		/// </summary>
		internal IList GetConstraintLinks()
		{
			IList res = null;
			foreach (RowBinding binding in ChildLinks)
			{
				if (binding is ConstraintLink)
				{
					if (res == null)
						res = new ArrayList();
					res.Add(binding);
				}
			}
			return res;
		}

		internal ChangeTracker Events()
		{
			return Tracker;
		}

		/// <summary>
		/// These tracker hooks act only when HasEvents is true and the Columns array is not empty.
		/// </summary>
		protected internal virtual void OnItemDeleting(DataItem dataItem)
		{
			if (this.HasEvents() && this.GetColumns() != null && this.GetColumns().Length != 0)
				Tracker.TrackAdded(dataItem);
		}

		protected internal virtual void OnItemDeleted(DataItem dataItem)
		{
			if (!this.HasEvents() || dataItem == null)
				return;
			// Saves the column values and the full ItemArray only while the row still has current
			// values, that is, when it is not Deleted or Detached.
			if (dataItem.StorageRow != null
				&& dataItem.StorageRow.RowState != DataRowState.Deleted
				&& dataItem.StorageRow.RowState != DataRowState.Detached)
			{
				dataItem.PKBeforeDelete = GetRowValues(dataItem.RowNo);
				dataItem.ValuesBeforeDelete = dataItem.StorageRow.ItemArray;
			}

			// Repeats the same handling for every linked source row that CollectRows reports for
			// this row.
			foreach (RowBinding binding in GetLinks())
			{
				ArrayList al = new ArrayList();
				binding.CollectRows(al, dataItem.RowNo);
				foreach (int childRelIndex in al)
				{
					DataItem childDataItem = (DataItem)(binding.Source().GetItems()[childRelIndex]);
					binding.Source().OnItemDeleted(childDataItem);
				}
			}
		}

		protected internal virtual void OnItemAdded(DataItem dataItem)
		{
			if (this.HasEvents() && this.GetColumns() != null && this.GetColumns().Length != 0)
				Tracker.TrackDeleted(dataItem);
		}

		protected internal virtual void OnItemChanged(DataItem dataItem)
		{
			if (this.HasEvents() && this.GetColumns() != null && this.GetColumns().Length != 0)
				Tracker.TrackModified(dataItem);
		}

		protected internal virtual void OnItemEditing(DataItem dataItem)
		{
			if (this.HasEvents() && this.GetColumns() != null && this.GetColumns().Length != 0)
				Tracker.UntrackRow(dataItem);
		}

		protected internal virtual void OnItemEdited(DataItem dataItem)
		{
			if (this.HasEvents() && this.GetColumns() != null && this.GetColumns().Length != 0)
				Tracker.RemoveRow(dataItem);
		}

		protected internal virtual void BeginEditing()
		{
			if (this.HasEvents())
				Tracker.AcceptChanges();
		}

		internal bool IsSuspended()
		{ 
			return Suspended; 
		}

		/// <summary>
		/// Only the first call of a suspended period has an effect; the tracker rejects its changes
		/// once. Resume clears the flag unconditionally.
		/// </summary>
		protected internal virtual void Suspend()
		{
			if ( !Suspended )
			{
				Suspended = true;
				if (this.HasEvents())
					Tracker.RejectChanges();
			}
		}

		protected internal virtual void Resume()
		{
			Suspended = false;
		}

		/// <summary>
		/// True when any registered link has a labelled source.
		/// </summary>
		internal bool HasAutoIncrement()
		{
			foreach (RowBinding binding in GetLinks())
			{
				if (IndexedRowBinding.HasLabelledSource(binding))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Computed once and cached, so links added after the first call do not change the answer
		/// until Initialize clears the cache.
		/// </summary>
		internal bool HasEvents()
		{
			if (NeedsTracking == null)
			{
				TableView tv = Table as TableView;
				bool required = tv != null && tv.EffectiveVirtualSegmentSize != 0;
				if (!required)
					required = this.HasAutoIncrement();
				NeedsTracking = required;
			}
			return (bool)NeedsTracking;
		}

		/// <summary>
		/// Sets each storage row's current number to its index, from startRowNo to the end, for the
		/// storage owner only.
		/// </summary>
		internal void RenumberRows(int startRowNo)
		{
			if (this.StorageRowset == this)
			{
				RowsetTable storage = this.GetStorage();
				for (int i = startRowNo; i < storage.Rows.Count; i++)
					((TableRow)storage.Rows[i]).CurrentRowNo(i);
			}
		}

		internal string GetTableName()
		{
			return TableName;
		}

		internal BaseTable GetTable()
		{
			return Table;
		}

		internal RowsetSession GetSession()
		{
			return Session;
		}

		internal RowsetTable GetStorage()
		{
			return Storage2;
		}

		internal EntityItem[] GetColumns()
		{
			return Columns;
		}

		internal DataItemList GetItems()
		{
			return Items;
		}

		internal ItemCollection GetColumnList()
		{
			return ColumnList;
		}

		internal VirtualDataSource GetSegments()
		{
			return Segments;
		}

		internal long GetTimestamp()
		{
			return Timestamp;
		}

		internal void SetTimestamp(long value)
		{
			Timestamp = value;
		}

		internal ArrayList GetEditingRows()
		{
			return EditingRows;
		}

		internal ArrayList GetRowErrors()
		{
			return RowErrors;
		}

		internal ArrayList GetChildLinks()
		{
			return ChildLinks;
		}

		internal ArrayList GetLinks()
		{
			return Links;
		}

		internal ArrayList GetReferencingRowsets()
		{
			return ReferencingRowsets;
		}

		internal ArrayList GetViewListeners()
		{
			return Views;
		}

		internal C1DataTable GetExtendedTable()
		{
			return ExtendedTable;
		}

		internal ConstraintCheckerCollection GetFieldChecker()
		{
			return FieldChecker;
		}

		internal ConstraintCheckerCollection GetRecordChecker()
		{
			return RecordChecker;
		}

		internal bool AutoEndAddNew()
		{
			return Table.EffectiveAutoEndAddNew;
		}

		internal bool IsReadOnly()
		{
			return Table.EffectiveReadOnly;
		}

		internal virtual bool AllowAddNew2()
		{
			return Table.EffectiveAllowAddNew;
		}

		internal virtual bool AllowDelete2()
		{
			return Table.EffectiveAllowDelete;
		}

		internal bool GetIsEditing()
		{
			return IsEditing;
		}

		internal bool GetHasNewItem()
		{
			return HasNewItem;
		}

		internal void SetHasNewItem(bool value)
		{
			HasNewItem = value;
		}

		internal DataItem GetCurrentItem()
		{
			return CurrentItem;
		}

		internal void SetCurrentItem(DataItem value)
		{
			CurrentItem = value;
		}

		internal DataItem GetPendingItem()
		{
			return PendingItem;
		}

		internal void SetPendingItem(DataItem value)
		{
			PendingItem = value;
		}

		/// <summary>
		/// Uses the rowset's own culture, then the DataSet locale, or null when neither exists.
		/// </summary>
		internal CultureInfo GetCulture()
		{
			if (this.Culture != null)
				return this.Culture;
			if (Session.DataSet != null)
				return Session.DataSet.Locale;
			return null;
		}

		internal void SetCulture(CultureInfo value)
		{
			this.Culture = value;
		}

		/// <summary>
		/// Uses the explicit setting while one is set, then the DataSet setting, and defaults to
		/// case-sensitive.
		/// </summary>
		internal bool IsCaseSensitive()
		{
			if (this.HasCaseSensitive == true)
				return this.CaseSensitive;
			if (Session.DataSet != null)
				return Session.DataSet.CaseSensitive;
			return true;
		}

		internal void SetCaseSensitive(bool value)
		{
			this.HasCaseSensitive = true;
			this.CaseSensitive = value;
		}

		internal void ResetCaseSensitive()
		{
			this.HasCaseSensitive = false;
		}

		/// <summary>
		/// Uses the explicit mode while one is set, then the DataSet mode, and otherwise
		/// SortComparisonMode.C1Data.
		/// </summary>
		internal SortComparisonMode GetSortMode()
		{
			if (this.HasSortMode == true)
				return this.SortMode;
			if (Session.DataSet != null)
				return Session.DataSet.SortComparisonMode;
			return SortComparisonMode.C1Data;
		}

		internal void SetSortMode(SortComparisonMode value)
		{
			this.HasSortMode = true;
			this.SortMode = value;
		}

		internal void ResetSortMode()
		{
			this.HasSortMode = false;
		}

		/// <summary>
		/// Local time taken when the rowset object was created, unless SetCreatedTime replaced it.
		/// </summary>
		internal DateTime GetCreatedTime()
		{
			return CreatedTime;
		}

		internal void SetCreatedTime(DateTime value)
		{
			CreatedTime = value;
		}

		internal static Type IntType = typeof(int);
		internal static Type LongType = typeof(long);


		// Nesting of the list-changed events the views raise for this rowset.
		private int rowEventsLevel;

		/// <summary>
		/// Null when the table is not a TableView.
		/// </summary>
		internal TableView GetViewSchemaEntity()
		{
			return Table as TableView;
		}

		/// <summary>
		/// Fields not stored in the storage table (calculated ones) compute their values again.
		/// </summary>
		internal void RefreshNonstorable()
		{
			// Recomputes every entry of Columns for every row in Items, and does nothing without a
			// column array.
			if (Columns == null)
				return;
			for (int rowNo = 0; rowNo < Items.Count; rowNo++)
				foreach (EntityItem column in Columns)
					column.RefreshValue(rowNo);
		}

		/// <summary>
		/// A list-changed event of a view is raised only when no other one of this rowset is being
		/// raised; LeaveRowEventsState ends the state in either case.
		/// </summary>
		internal bool MaybeEnterRowEventsState(ListChangedEventArgs args)
		{
			// The counter rises on every call, so each call needs one LeaveRowEventsState. Only
			// the outermost call returns true.
			rowEventsLevel++;
			return rowEventsLevel == 1;
		}

		internal void LeaveRowEventsState()
		{
			rowEventsLevel--;
		}

		/// <summary>
		/// Returns the first RelationBinding in Links whose relation name matches exactly and
		/// case-sensitively, or null.
		/// </summary>
		private RelationBinding FindRelationLink(string relationName)
		{
			foreach (RowBinding link in GetLinks())
			{
				RelationBinding binding = link as RelationBinding;
				if (binding != null && binding.Relation() != null && binding.Relation().RelationName == relationName)
					return binding;
			}
			return null;
		}

		/// <summary>
		/// The rows of the relation's child rowset that belong to a row of this one.
		/// </summary>
		internal int[] GetChildRows(string relationName, int rowNo)
		{
			RelationBinding link = FindRelationLink(relationName);
			if (link == null)
				return null;
			ArrayList rows = new ArrayList();
			link.CollectRows(rows, rowNo);
			// Null when no link has the relation. Otherwise it copies the boxed row numbers into
			// an int array, which may be empty.
			return (int[])rows.ToArray(typeof(int));
		}

		/// <summary>
		/// The row of the relation's parent rowset that a row of this one belongs to, or -1.
		/// </summary>
		internal int GetParentRow(string relationName, int rowNo)
		{
			RelationBinding link = FindRelationLink(relationName);
			return link == null ? -1 : link.FindFirstRow(rowNo);
		}

		/// <summary>
		/// Same result as GetParentRow.
		/// </summary>
		internal int FindRelatedRow(string relationName, int rowNo)
		{
			return GetParentRow(relationName, rowNo);
		}

		/// <summary>
		/// Same result as GetChildRows.
		/// </summary>
		internal int[] FindRelatedRows(string relationName, int rowNo)
		{
			return GetChildRows(relationName, rowNo);
		}
	}
	#endregion
}

namespace C1.Data
{
	/// <summary>
	/// A child link that only checks a constraint between two rowsets; RowsetBase.GetConstraintLinks
	/// lists a rowset's links of this kind.
	/// </summary>
	internal abstract class ConstraintLink : RowBinding
	{
		/// <summary>
		/// Adds no state; source, target and view go to the RowBinding constructor.
		/// </summary>
		internal ConstraintLink(RowsetBase source, RowsetBase target, TableView view) : base(source, target, view)
		{
		}
	}
}
