/*
 * Keeps a typed object collection (Objects) in two-way sync with the list exposed by the binding
 * source. List changes come in through OnListChanged, are matched to rows of the items map, and
 * reach OnCollectionObjectPropertyChanged as source-initiated actions; ItemAdded, ItemChanged and
 * ItemRemoved events from Objects reach the same method as collection-initiated actions. The
 * shared SyncBatch holds at most one action per item found by its lookups, so the echo of a write
 * on one side is absorbed instead of being applied back, and repeated actions are merged by
 * ActionProcessingOrder. During a reset or an AddNew the batch is deferred, and
 * SyncBatchProcessingFinished later drains what was queued. The mappings collection converts
 * between objects and source items through NewItem, ReadObject and WriteObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security;
using System.Security.Permissions;
using System.Drawing.Design;
using Microsoft.Win32;
using C1.Win.MisaVia.Localization;

namespace C1.MisaVia 
{
	/// <summary>
	/// Base class for storages that keep a collection of objects synchronized with an underlying data source.
	/// </summary>
	/// <typeparam name="T">The type of the stored objects.</typeparam>
	/// <typeparam name="TMappingCollection">The type of the mappings collection.</typeparam>
	[ComplexBindingProperties("DataSource", "DataMember")]
	public partial class BaseStorage<T, TMappingCollection> : C1BindingSource, ISite
		where T : BasePersistableObject, new()
		where TMappingCollection : MappingCollectionBase<T>, new()
	{
		private TMappingCollection _mappings;
		private BaseCollection<T> _objects;

		[NonSerialized]
		private readonly StorageComponent _storage;

		[NonSerialized]
		private readonly SyncBatchInfo _syncBatch = new SyncBatchInfo();

		// create collection of items for synchronization 
		private readonly SourceToCollectionItemsMap _itemsMap = new SourceToCollectionItemsMap();
		private DataSourceItemSynchronizedEventHandler ItemSynchronizedOnce;

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseStorage&lt;T, TMappingCollection&gt;"/> class.
		/// </summary>
		/// <param name="scheduleStorage">The schedule storage.</param>
		protected internal BaseStorage(StorageComponent scheduleStorage)
		{
			_storage = scheduleStorage;
			_mappings = new TMappingCollection();
			// The storage becomes the site of its mappings, so the mappings see the owning
			// component, its container and its design mode through the ISite members below.
			_mappings.Site = this;
		}

		/// <summary>
		/// Force to load data from underlying data source of the storage synchronously.
		/// </summary>
		public void RefreshData()
		{
			// Lists and list sources are re-read with ResetBindings(true); any other source is
			// detached and reattached, with DataMember saved first and restored last so the
			// reattached source binds to the same member.
			if (DataSource is IList || DataSource is IListSource)
				ResetBindings(true);
			else
			{
				string dataMember = DataMember;
				object dataSource = DataSource;
				DataSource = null;
				DataSource = dataSource;
				DataMember = dataMember;
			}
			return;
		}


		/// <summary>
		/// Identifies if the storage is bound to underlying data source.
		/// </summary>
		[Browsable(false)]
		public bool BoundMode
		{
			get
			{
				return DataSource != null;
			}
		}

		/// <summary>
		/// Returns or sets the mappings collection object.
		/// </summary>
		[ParenthesizePropertyName(true)]
		[Browsable(false)]
		[C1Description("Storage.Mappings", "The collection of mappings.")]
		[C1Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TMappingCollection Mappings
		{
			get
			{
				return _mappings;
			}
			set
			{
				TMappingCollection oldMappings = _mappings;
				_mappings = value;
				if (_mappings != null)
				{
					// The Id and Index mappings are looked up by name in the new collection;
					// DataKeyNamesInternal reads these two shortcuts.
					Mappings.IdMapping = _mappings["Id"];
					Mappings.IndexMapping = _mappings["Index"];
				}
				else if (oldMappings != null)
				{
					// When the mappings are cleared, the previous collection's shortcuts are
					// detached as well.
					oldMappings.IdMapping = null;
					oldMappings.IndexMapping = null;
				}
			}
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		internal protected bool ShouldSerializeMappings()
		{
			// By the ShouldSerialize naming convention, the designer writes the mappings only
			// while a data source is set.
			return BoundMode;
		} 
		#region Objects collection support

		/// <summary>
		/// Returns the underlying schedule storage object.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StorageComponent ScheduleStorage
		{
			get
			{
				return _storage;
			}
		}

		internal protected BaseCollection<T> Objects
		{
			get
			{ 
				return _objects; 
			}
			set
			{
                // Handlers are removed from the previous collection before the swap, so only the
                // current collection feeds synchronization.
                if (_objects != null)
				{
					_objects.ItemAdded -= new EventHandler<BaseCollectionEventArgs<T>>(Objects_ItemAdded);
					_objects.ItemChanged -= new EventHandler<BaseCollectionEventArgs<T>>(Objects_ItemChanged);
					_objects.ItemRemoved -= new EventHandler<BaseCollectionEventArgs<T>>(Objects_ItemRemoved);
				}
				_objects = value;
                if (_objects != null)
				{
					_objects.ItemAdded += new EventHandler<BaseCollectionEventArgs<T>>(Objects_ItemAdded);
					_objects.ItemChanged += new EventHandler<BaseCollectionEventArgs<T>>(Objects_ItemChanged);
					_objects.ItemRemoved += new EventHandler<BaseCollectionEventArgs<T>>(Objects_ItemRemoved);
				}
			}
		}

		private void Objects_ItemRemoved(object sender, BaseCollectionEventArgs<T> e)
		{
			// Collection events are ignored while a reset runs, because UpdateObjects clears and
			// refills Objects itself, and those changes must not be written back to the source as
			// deletes and adds.
			if (SyncBatch.ResetState == SyncBatchInfo.ProcessingStateEnum.Finished)
				OnCollectionObjectPropertyChanged(true, e.Item, e.Item.BaseSourceItemMap, SyncBatchInfo.ActionEnum.Delete);
		}

		void Objects_ItemChanged(object sender, BaseCollectionEventArgs<T> e)
		{
			// Changes are also not forwarded while the item reports IsEdit.
			if (SyncBatch.ResetState == SyncBatchInfo.ProcessingStateEnum.Finished && !e.Item.IsEdit)
				OnCollectionObjectPropertyChanged(true, e.Item, e.Item.BaseSourceItemMap, SyncBatchInfo.ActionEnum.Change);
		}

		private void Objects_ItemAdded(object sender, BaseCollectionEventArgs<T> e)
		{
			if (SyncBatch.ResetState == SyncBatchInfo.ProcessingStateEnum.Finished)
				OnCollectionObjectPropertyChanged(true, e.Item, e.Item.BaseSourceItemMap, SyncBatchInfo.ActionEnum.Add);
		}
		#endregion

		#region Synchronization Support

		/// <summary>
		/// ISite support.
		/// Returns the underlying schedule storage object.
		/// </summary>
		[Browsable(false)]
		IComponent ISite.Component
		{
			get
			{
				return _storage;
			}
		}

		/// <summary>
		/// ISite support.
		/// Returns the container for underlying Component.
		/// </summary>
		IContainer ISite.Container
		{
			get
			{
				return _storage.Container;
			}
		}

		/// <summary>
		/// ISite support.
		/// Returns the DesignMode state of underlying MisaViaStorage object.
		/// </summary>
		bool ISite.DesignMode
		{
			get
			{
				return _storage.DesignMode;
			}
		}

		/// <summary>
		/// ISite support.
		/// Returns or sets the name of underlying MisaViaStorage object.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		string ISite.Name
		{
			get
			{
				return null;
			} 
			set
			{
			}
		}

		/// <summary>
		/// IServiceProvider support.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			return null;
		}

		private void UpdateObjects()
		{
			// Objects is rebuilt only at run time after initialization: it is cleared, the
			// mappings are reset, and for each list index a new object is created, linked to the
			// map row at the same index, filled from the source item and added.
			if (!DesignMode && ((ISupportInitializeNotification)this).IsInitialized)
			{
				Objects.BeginUpdate();
				Objects.Clear();
				_mappings.Reset();
				for (int i = 0; i < List.Count; ++i)
				{
					object dataSourceItem = List[i];
					// Row i matches List[i] because the Reset branch of OnListChanged calls
					// SetSourceItems(List) before this rebuild runs.
					ItemsMapTableRow sourceMapRow = ItemsMap.GetMapRowAt(i);
					T obj = _mappings.NewItem();
					SetCorrespondingTableRowIfNull(obj, dataSourceItem, sourceMapRow);
					_mappings.ReadObject(obj, dataSourceItem, true);
					Objects.Add(obj);
				}
				Objects.EndUpdate();
			}
		}

		/// <summary>
		/// Extends OnListChanged() functionality to support property changing.
		/// </summary>
		/// <param name="e">Event information.</param>
		protected override void OnListChanged(ListChangedEventArgs e)
		{
			switch (e.ListChangedType)
			{
				case ListChangedType.ItemAdded:
					{
						// try to find this item on previous steps 
						bool replacement;
						// The replacement flag tells whether the added source item replaces one
						// already known to the map; such an addition is processed as Change
						// instead of Add.
						ItemsMapTableRow dataMapRow = ItemsMap.UpdateByListChange(e, List, out replacement);
						if (dataMapRow != null)
							OnCollectionObjectPropertyChanged(false, (T)(object)dataMapRow.CollectionItem, dataMapRow, replacement ? SyncBatchInfo.ActionEnum.Change : SyncBatchInfo.ActionEnum.Add);
						break;
					}
				case ListChangedType.ItemChanged:
					{
						ItemsMapTableRow dataMapRow = ItemsMap.UpdateByListChange(e, List);
						if (dataMapRow != null)
							OnCollectionObjectPropertyChanged(false, (T)(object)dataMapRow.CollectionItem, dataMapRow, SyncBatchInfo.ActionEnum.Change);
						break;
					}
				case ListChangedType.Reset:
					// The map is rebuilt from the list before reset processing, so the index
					// lookups in UpdateObjects line up with the list.
					ItemsMap.SetSourceItems(List);
					OnCollectionObjectPropertyChanged(false, null, null, SyncBatchInfo.ActionEnum.Reset);
					break;
				case ListChangedType.ItemDeleted:
					{
						ItemsMapTableRow dataMapRow = ItemsMap.UpdateByListChange(e, List);
						if (dataMapRow != null)
							OnCollectionObjectPropertyChanged(false, (T)(object)dataMapRow.CollectionItem, dataMapRow, SyncBatchInfo.ActionEnum.Delete);
						break;
					}
				case ListChangedType.ItemMoved:
					// A move only updates map indices; no object needs to change.
					ItemsMap.UpdateByListChange(e, List);
					break;
			}
			// The base notification comes after synchronization, so ListChanged subscribers see
			// the updated Objects unless the work was queued in a deferred batch.
			base.OnListChanged(e);
		}

		/// <summary>
		/// Extends <see cref="C1BindingSource.Remove"/> functionality and provides appropriate mapping values update.
		/// </summary>
		/// <param name="value">The item to remove.</param>
		public override void Remove(object value)
		{
			base.Remove(value);
		}

		protected internal override string[] DataKeyNamesInternal
		{
			get
			{
				// The Id mapping is preferred: with Id mapped to "Key" the result is {"Key"}; with
				// only Index mapped to "Idx" it is {"Idx"}; with neither mapped it is an empty
				// array.
				if (!string.IsNullOrEmpty(Mappings.IdMapping.MappingName))
					return new string[] {Mappings.IdMapping.MappingName};
				else if (!string.IsNullOrEmpty(Mappings.IndexMapping.MappingName))
					return new string[] { Mappings.IndexMapping.MappingName };
				return new string[0];
			}
			set
			{
			}
		}

		// fires after a data source item is synchronized with collection changes
		internal event DataSourceItemSynchronizedEventHandler DataSourceItemSynchronized
		{
			add
			{
				// Lock-free add: if another thread changes the field between the read and
				// CompareExchange, the exchange fails and the loop retries with the newer
				// delegate.
				DataSourceItemSynchronizedEventHandler handler = ItemSynchronizedOnce;
				DataSourceItemSynchronizedEventHandler onceRef;
				do
				{
					onceRef = handler;
					DataSourceItemSynchronizedEventHandler newItem = (DataSourceItemSynchronizedEventHandler)Delegate.Combine(onceRef, value);
					handler = System.Threading.Interlocked.CompareExchange(ref ItemSynchronizedOnce, newItem, onceRef);
				}
				while (handler != onceRef);
			}
			remove
			{
				DataSourceItemSynchronizedEventHandler handler = ItemSynchronizedOnce;
				DataSourceItemSynchronizedEventHandler onceRef;
				do
				{
					onceRef = handler;
					DataSourceItemSynchronizedEventHandler newItem = (DataSourceItemSynchronizedEventHandler)Delegate.Remove(onceRef, value);
					handler = System.Threading.Interlocked.CompareExchange(ref ItemSynchronizedOnce, newItem, onceRef);
				}
				while (handler != onceRef);
			}
		}

		protected virtual void OnDataSourceItemSynchronized(ItemSynchronizedEventArgs e)
		{
			if (ItemSynchronizedOnce != null)
				ItemSynchronizedOnce(this, e);
		}

		protected virtual bool IsSynchronizable(BasePersistableObject collectionItem)
		{
			// The base version accepts any non-null item; overrides can leave items out of
			// synchronization.
			return collectionItem != null;
		}

		protected virtual void CommitItemChanges(T item)
		{
		}

		private SyncBatchInfo SyncBatch
		{
			get { return _syncBatch; }
		}

		private SourceToCollectionItemsMap ItemsMap
		{
			get { return _itemsMap; }
		}

		private void OnCollectionObjectPropertyChanged(bool initiatorIsCollection, T collectionItem, ItemsMapTableRow itemsMapRow, SyncBatchInfo.ActionEnum action)
		{
			// A reset enters the deferred state and marks reset processing, so UpdateObjects runs
			// without its own collection events echoing back. If FinishDeferredState returns true,
			// actions queued during the reset are then drained.
			if (action == SyncBatchInfo.ActionEnum.Reset)
			{
				// start reset all collection items
				SyncBatch.NotifyReset();
				SyncBatch.StartDeferredState();
				SyncBatch.ResetProcessingStarted();

				UpdateObjects();

				SyncBatch.ResetProcessingFinished();
				if (SyncBatch.FinishDeferredState())
					SyncBatchProcessingFinished();
				return;
			}

			object dataSourceItem = null;
			// Change and Delete need an existing source item, and a Change for an object no longer
			// in Objects is dropped; Add continues without one, because a source item is created
			// below.
			if (initiatorIsCollection)
			{
				if (collectionItem == null || !IsSynchronizable(collectionItem))
					return;
				dataSourceItem = GetDataSourceItem(collectionItem.BaseSourceItemMap);
				if (action == SyncBatchInfo.ActionEnum.Change || action == SyncBatchInfo.ActionEnum.Delete)
					if (dataSourceItem == null)
						return;
				if (action == SyncBatchInfo.ActionEnum.Change && !Objects.Contains(collectionItem))
					return;
			}
			else
			{
				// The collection item is taken from the map row and can be null for a source row
				// that has no object yet.
				if (itemsMapRow == null)
					return;
				dataSourceItem = GetDataSourceItem(itemsMapRow);
				collectionItem = (T)itemsMapRow.CollectionItem;
			}

			// An existing action for the same item from the same side is restarted when Finished
			// or Pending. If it is Processing, it is only marked Pending, so the running pass does
			// not finish it and SyncBatchProcessingFinished runs it again.
			SyncBatchInfo.SyncActionItem syncActionItem = (initiatorIsCollection ? SyncBatch.GetActionItemForCollectionItem(collectionItem) : SyncBatch.GetActionItemForSourceItemMap(itemsMapRow));
			bool initiateProcessing = false;
			if (syncActionItem != null)
			{
				if (syncActionItem.InitiatorIsCollection == initiatorIsCollection)
				{
					switch (syncActionItem.ProcessingState)
					{
						case SyncBatchInfo.ProcessingStateEnum.Finished:
							initiateProcessing = true;
							syncActionItem.ProcessingState = SyncBatchInfo.ProcessingStateEnum.Pending;
							break;
						case SyncBatchInfo.ProcessingStateEnum.Processing:
							syncActionItem.ProcessingState = SyncBatchInfo.ProcessingStateEnum.Pending;
							break;
						case SyncBatchInfo.ProcessingStateEnum.Pending:
							initiateProcessing = true;
							break;
					}
				}
				else
				{
					// sync on other side
					if (syncActionItem.ProcessingState == SyncBatchInfo.ProcessingStateEnum.Finished)
					{
						// Only a finished action is taken over by the other side; while it is
						// Processing or Pending, an event from the opposite side is treated as the
						// echo of this write, and only its action is merged.
						initiateProcessing = true;
						syncActionItem.ProcessingState = SyncBatchInfo.ProcessingStateEnum.Pending;
						syncActionItem.InitiatorIsCollection = initiatorIsCollection;
					}
				}
				// Repeated actions on one item are folded into one, e.g. Add followed by Change
				// stays Add.
				syncActionItem.Action = ActionProcessingOrder(syncActionItem.Action, action);
			}
			else
			{
				// No action exists yet, so a new one is recorded and processing starts at once.
				if (initiatorIsCollection)
					syncActionItem = SyncBatch.AddCollectionAction(action, collectionItem, itemsMapRow);
				else
					syncActionItem = SyncBatch.AddSourceAction(action, itemsMapRow, collectionItem);
				initiateProcessing = true;
			}

			// OnStart*() cannot be called in DeferredState in corresponding location.
			if (!SyncBatch.IsDeferred & initiateProcessing)
			{
				// Marking Processing lets nested events raised by the writes below find this
				// action and be absorbed or re-marked Pending.
				syncActionItem.ProcessingState = SyncBatchInfo.ProcessingStateEnum.Processing;
				if (initiatorIsCollection)
				{
					switch (syncActionItem.Action)
					{
						case SyncBatchInfo.ActionEnum.Add:
							// AddNew runs in a deferred state, so the ItemAdded raised by the list
							// is queued instead of creating a second object. The new source item
							// is linked to the object, written from it and committed by
							// FinishAddNew; the finally block leaves the deferred state and drains
							// the queue.
							if (AllowNew && dataSourceItem == null)
							{
								SyncBatch.StartDeferredState();
								try
								{
									dataSourceItem = AddNew();
									SetCorrespondingTableRowIfNull(collectionItem, dataSourceItem, null);
									if (dataSourceItem != null && SyncBatch.ResetState == SyncBatchInfo.ProcessingStateEnum.Finished)
										if (collectionItem.BaseSourceItemMap != null)
											SyncBatch.NotifyCorrespondence(collectionItem, collectionItem.BaseSourceItemMap);
									if (AllowNew)
										_mappings.WriteObject(collectionItem, dataSourceItem);
									FinishAddNew();
								}
								finally
								{
									if (SyncBatch.FinishDeferredState())
										SyncBatchProcessingFinished();
								}
							}
							break;
						case SyncBatchInfo.ActionEnum.Change:
							// EndEdit is in a finally block, so the source edit is closed even if
							// WriteObject throws.
							if (AllowEdit)
							{
								BeginEdit(dataSourceItem);
								try
								{
									_mappings.WriteObject(collectionItem, dataSourceItem);
								}
								finally
								{
									EndEdit(dataSourceItem);
								}
							}
							break;
						case SyncBatchInfo.ActionEnum.Delete:
							if (AllowRemove && dataSourceItem != null)
							{
								// The object is detached from its map row before its source item
								// is removed.
								SetCorrespondingTableRowIfNull(collectionItem, null, null);
								Remove(dataSourceItem);
							}
							break;
					}
				}
				else
				{
					switch (syncActionItem.Action)
					{
						case SyncBatchInfo.ActionEnum.Add:
							// An object is created only for a source row that has none. Storing it
							// in the action lets the completion step and the synchronized event
							// refer to it.
							if (collectionItem == null)
							{
								T newItem = _mappings.NewItem();
								SetCorrespondingTableRowIfNull(newItem, dataSourceItem, itemsMapRow);
								syncActionItem.CollectionItem = newItem;
								_mappings.ReadObject(newItem, dataSourceItem, false);
								Objects.Add(newItem);
							}
							break;
						case SyncBatchInfo.ActionEnum.Change:
							// Both the source item and the object must still be present;
							// CommitItemChanges runs only when ReadObject returns true.
							if (collectionItem != null && Contains(dataSourceItem) && Objects.Contains(collectionItem))
								if (_mappings.ReadObject(collectionItem, dataSourceItem, true))
									CommitItemChanges(collectionItem);
							break;
						case SyncBatchInfo.ActionEnum.Delete:
							if (collectionItem != null)
							{
								// An object that is no longer in Objects is ignored.
								int index = Objects.IndexOf(collectionItem);
								if (index >= 0)
									Objects.RemoveAt(index);
							}
							break;
					}
				}
				// The action is finished and removed only if no nested event re-marked it Pending;
				// a Pending action stays in the batch for SyncBatchProcessingFinished.
				if (syncActionItem.ProcessingState == SyncBatchInfo.ProcessingStateEnum.Processing)
				{
					syncActionItem.ProcessingState = SyncBatchInfo.ProcessingStateEnum.Finished;
					SyncBatch.RemoveActionItem(syncActionItem);
					// The synchronized event is raised only for collection-initiated actions that
					// have a source item, and only for Add, Change and Delete.
					if (syncActionItem.InitiatorIsCollection && dataSourceItem != null)
					{
						SynchronizationActionEnum? scheduleStorageAction = SyncBatchActionToSynchronizationAction(syncActionItem.Action);
						if (scheduleStorageAction.HasValue)
							OnDataSourceItemSynchronized(new ItemSynchronizedEventArgs(this, syncActionItem.CollectionItem, dataSourceItem, scheduleStorageAction.Value));
					}
				}
			}
		}

		private void SyncBatchProcessingFinished()
		{
			// Each pass processes the first Pending action it finds and then rescans from the
			// start, because processing removes items and changes Count. Draining stops when no
			// action is pending or the batch becomes deferred again.
			bool found = true;
			while (found && !SyncBatch.IsDeferred)
			{
				found = false;
				for (int i = 0; i < SyncBatch.Count && !SyncBatch.IsDeferred && !found; ++i)
				{
					SyncBatchInfo.SyncActionItem syncActionItem = SyncBatch.GetItemAt(i);
					if (syncActionItem.ProcessingState == SyncBatchInfo.ProcessingStateEnum.Pending)
					{
						OnCollectionObjectPropertyChanged(syncActionItem.InitiatorIsCollection, (T)(object)syncActionItem.CollectionItem, syncActionItem.SourceItemMap, syncActionItem.Action);
						found = true;
					}
				}
			}
		}

		private static SyncBatchInfo.ActionEnum ActionProcessingOrder(SyncBatchInfo.ActionEnum prevAction, SyncBatchInfo.ActionEnum newAction)
		{
			// None yields the other action, Delete overrides any earlier action, Change keeps the
			// earlier action, and Add keeps it too unless it was Delete. Examples: Add then Delete
			// gives Delete; Delete then Add gives Add; Change then Add gives Change.
			SyncBatchInfo.ActionEnum processedAction = prevAction;
			if (prevAction == SyncBatchInfo.ActionEnum.None)
				return newAction;
			if (newAction == SyncBatchInfo.ActionEnum.None)
				return prevAction;
			switch (newAction)
			{
				case SyncBatchInfo.ActionEnum.Delete:
					processedAction = SyncBatchInfo.ActionEnum.Delete;
					break;
				case SyncBatchInfo.ActionEnum.Change:
					processedAction = prevAction;
					break;
				case SyncBatchInfo.ActionEnum.Add:
					if (prevAction == SyncBatchInfo.ActionEnum.Delete)
						processedAction = SyncBatchInfo.ActionEnum.Add;
					else
						processedAction = prevAction;
					break;
			}
			return processedAction;
		}

		private void SetCorrespondingTableRowIfNull(BasePersistableObject item, object dataSourceItem, ItemsMapTableRow itemsMapRow)
		{
			// With no row given, the row is found from the source item's position in the list; an
			// item not in the list leaves the row null.
			if (itemsMapRow == null && dataSourceItem != null)
			{
				int index = IndexOf(dataSourceItem);
				if (index >= 0)
					itemsMapRow = ItemsMap.GetMapRowAt(index);
			}

			// update only if specified, also if itemsMapRow and dataSourceItem are null -> set to not corresponding state
			if (item != null)
				item.SetBaseSourceItemMap(itemsMapRow);
			// The link is set in both directions, so the object knows its row and the row knows
			// its object.
			if (itemsMapRow != null)
				itemsMapRow.CollectionItem = item;
		}

		private object GetDataSourceItem(ItemsMapTableRow itemsMapRow)
		{
			// Null is returned when the row's index is out of range, e.g. index 5 when the list
			// holds 3 items.
			if (itemsMapRow == null)
				return null;
			int i = itemsMapRow.Index;
			if (i < 0 || i >= List.Count)
				return null;
			return List[i];
		}

		private static SynchronizationActionEnum? SyncBatchActionToSynchronizationAction(SyncBatchInfo.ActionEnum action)
		{
			// None and Reset map to null, so no synchronized event is raised for them.
			SynchronizationActionEnum? ret = null;
			switch (action)
			{
				case SyncBatchInfo.ActionEnum.Add:
					ret = SynchronizationActionEnum.Added;
					break;
				case SyncBatchInfo.ActionEnum.Delete:
					ret = SynchronizationActionEnum.Deleted;
					break;
				case SyncBatchInfo.ActionEnum.Change:
					ret = SynchronizationActionEnum.Changed;
					break;
			}
			return ret;
		}
		#endregion
	}

}
