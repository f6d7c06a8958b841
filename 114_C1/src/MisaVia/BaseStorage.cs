/*
 * Keeps a bound list (the binding source's List) and a typed collection of persistable objects
 * (Objects) in step, in both directions. Changes on the list side arrive through OnListChanged;
 * changes on the object side arrive through the collection's ItemAdded, ItemChanged and
 * ItemRemoved handlers. Both sides go through SynchronizeObject, which records each pending change
 * as an entry in a LinkRegistry, so that re-entrant notifications caused by its own writes are
 * merged or deferred instead of looping. A RowListSynchronizer ties list positions to bound
 * objects. Mappings copies field values between a list item and its object.
 */
namespace C1.MisaVia
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using C1.Win.MisaVia.Localization;

	/// <summary>
	/// Provides the base functionality for a custom storage module.
	/// </summary>
	[ComplexBindingPropertiesAttribute("DataSource", "DataMember")]
	public class BaseStorage<T, TMappingCollection> : C1BindingSource, ISite where T : BasePersistableObject, new() where TMappingCollection : MappingCollectionBase<T>, new()
	{
		/// <summary>
		/// Current mapping collection. Its Site is this storage, so the mappings see the owner
		/// component's container and design mode through the ISite members below.
		/// </summary>
		private TMappingCollection mappings;
		/// <summary>
		/// Object-side collection. It is only reachable through the Objects property, whose setter
		/// moves the event subscriptions.
		/// </summary>
		private BaseCollection<T> objects;
		[NonSerialized]
		private readonly StorageComponent scheduleStorage;
		[NonSerialized]
		private readonly LinkRegistry syncEngine = new LinkRegistry();
		/// <summary>
		/// Tracks one StorageRow per list position; each row records its RowIndex and the object
		/// bound to it.
		/// </summary>
		private readonly RowListSynchronizer map = new RowListSynchronizer();

        /// <summary>
        /// Creates and initializes a new instance of the BaseStorage class.
        /// </summary>
        /// <param name="scheduleStorage">Owner StorageComponent.</param>
		protected internal BaseStorage(StorageComponent scheduleStorage)
		{
			// The owner is kept for the ISite forwarding, and is exposed as ScheduleStorage.
			this.scheduleStorage = scheduleStorage;
            this.mappings = new TMappingCollection();
			this.mappings.Site = this;
		}

		/// <summary>
		/// Refreshes the data in the underlying data source back to the 
		/// state it was in when the binding was first established (for existing items)
		/// or when the binding was last committed (for newly added items).
		/// </summary>
		public void RefreshData()
		{
			// Non-list sources are rebound by assigning DataSource to null and back. DataMember is
			// captured first and re-applied afterwards, so the same member is selected again. List
			// sources only need a full ResetBindings with metadata refresh.
			if (!(DataSource is IList) && !(DataSource is IListSource))
			{
				string currentMember = DataMember;
				object currentDataSource = DataSource;

				// resetting binding
				DataSource = null;
				DataSource = currentDataSource;

				DataMember = currentMember;

				return;
			}

			ResetBindings(true);
		}

		/// <summary>
		/// Gets whether the component is bound to the data source or not.
		/// </summary>
		[Browsable(false)]
		public bool BoundMode
		{
			get
			{
				// Bound mode means any non-null DataSource; unbound storages manage Objects
				// directly from code.
				return null != DataSource;
			}
		}

		/// <summary>
		/// Gets or sets an object that represents the data mappings.
		/// </summary>
		[C1Description("Storage.Mappings", "The collection of mappings.")]
		[ParenthesizePropertyName(true)]
		[Browsable(false)]
		[C1Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TMappingCollection Mappings
		{
			get
			{
				return this.mappings;
			}
			set
			{
				// The old collection is kept only so that its Id and Index mapping references can
				// be cleared when null is assigned.
				TMappingCollection previous = this.mappings;
                this.mappings = value;
				if (null != this.mappings)
				{
					// A newly assigned collection resolves its key mappings from its own "Id" and
					// "Index" entries.
					this.Mappings.IdMapping = this.mappings["Id"];
					this.Mappings.IndexMapping = this.mappings["Index"];
				}
				else if (null != previous)
				{
					previous.IdMapping = null;
					previous.IndexMapping = null;
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="Mappings"/> should be serialized to application settings file.
		/// </summary>
		/// <returns>True if the the <see cref="Mappings"/> collection should be serialized; otherwise false.</returns>
		protected internal bool ShouldSerializeMappings()
		{
			// Mappings are persisted only in bound mode, since unbound storages have no fields to
			// map.
			return BoundMode;
		}

		/// <summary>
		/// Gets the corresponding <see cref="StorageComponent"/> object.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public StorageComponent ScheduleStorage
		{
			get
			{
				return scheduleStorage;
			}
		}

        /// <summary>
        /// Gets collection of persistable objects bound to this storage.
        /// </summary>
        protected internal BaseCollection<T> Objects
        {
            get
            {
                return objects;
            }
            set
            {
                // The handlers are detached from the outgoing collection before the swap, so only
                // the current collection can trigger synchronization.
                if (null != objects)
                {
                    this.objects.ItemAdded -= this.OnObjectItemAdded;
                    this.objects.ItemChanged -= this.OnObjectItemChanged;
                    this.objects.ItemRemoved -= this.OnObjectItemRemoved;
                }

                objects = value;
                
                if (null != this.objects)
                {
                    this.objects.ItemAdded += this.OnObjectItemAdded;
                    this.objects.ItemChanged += this.OnObjectItemChanged;
                    this.objects.ItemRemoved += this.OnObjectItemRemoved;
                }
            }
        }

        private void OnObjectItemChanged(object sender, ItemEventArgs<T> e)
        {
            // Object-side changes are pushed only while the registry is Idle, and never while the
            // item reports IsEdit. Tertiary is the kind that SyncActionToAction reports as
            // Changed.
            if (SyncBatch.State == LinkRegistry.LinkState.Idle && !e.a().IsEdit)
            {
                SynchronizeObject(true, e.a(), e.a().BaseSourceItemMap, LinkRegistry.LinkKind.Tertiary);
            }
        }

        /// <summary>
        /// Handles item removed from the collection event.
        /// </summary>
        private void OnObjectItemRemoved( object sender, ItemEventArgs<T> e )
        {
            // A removal is queued as Quaternary, the kind reported as Deleted, and only when the
            // registry is Idle.
            if( SyncBatch.State == LinkRegistry.LinkState.Idle )
            {
                SynchronizeObject(true, e.a(), e.a().BaseSourceItemMap, LinkRegistry.LinkKind.Quaternary);
            }
        }

        /// <summary>
        /// Handles item added to the collection event.
        /// </summary>
        private void OnObjectItemAdded(object sender, ItemEventArgs<T> e)
        {
            // An addition is queued as Secondary, the kind reported as Added; SynchronizeObject
            // may then create a matching list item through AddNew.
            if (SyncBatch.State == LinkRegistry.LinkState.Idle)
            {
                SynchronizeObject(true, e.a(), e.a().BaseSourceItemMap, LinkRegistry.LinkKind.Secondary);
            }
        }

		#region ISite Members

		[Browsable(false)]
		IComponent ISite.Component
		{
			get
			{
				// ISite calls are forwarded to the owning StorageComponent, which serves as the
				// component, container and design-mode source for the mappings.
				return scheduleStorage;
			}
		}

		IContainer ISite.Container
		{
			get
			{
				return scheduleStorage.Container;
			}
		}

		bool ISite.DesignMode
		{
			get
			{
				return scheduleStorage.DesignMode;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		string ISite.Name
		{
			get
			{
				// No name and no services are provided; GetService always returns null.
				return null;
			}
			set
			{
			}
		}

		object System.IServiceProvider.GetService(Type serviceType)
		{
			return null;
		}

		#endregion


        /// <summary>
        /// Rebuilds Objects from scratch, one new item per list position. It is skipped in design
        /// mode and until initialization has finished. BeginUpdate/EndUpdate bracket the Clear and
        /// Add calls.
        /// </summary>
        private void updateObjectsFromList()
        {
            if (!DesignMode && ((ISupportInitializeNotification)this).IsInitialized)
            {
                Objects.BeginUpdate();
                this.Objects.Clear();

                Mappings.a();

                for (int i = 0; i < List.Count; i++)
                {
                    object item = List[i];
                    // Item i is paired with row i of the row map, so the row map must already
                    // match the list size. The Reset branch resizes it before calling here.
                    StorageRow map = this.ItemsMap.GetRow(i);
                    T storageItem = Mappings.NewItem();
                    this.HookUpCollectionItemToSourceItem(storageItem, item, map);
                    Mappings.ReadObject(storageItem, item, true);
                    this.Objects.Add(storageItem);
                }

                Objects.EndUpdate();
            }
        }

        /// <summary>
        /// Handles <see cref="System.ComponentModel.IBindingList.ListChanged"/> event.
        /// </summary>
        /// <param name="e"><see cref="ListChangedEventArgs"/> object.</param>
        protected override void OnListChanged(ListChangedEventArgs e)
        {
            // The row map is updated first in every branch, then the matching object change is
            // queued. base.OnListChanged runs last, so outside listeners are notified after
            // Objects has been updated.
            ListChangedType type = e.ListChangedType;
            switch( type )
            {
                case ListChangedType.ItemAdded:
                    {
                        bool generated;
                        // When ApplyListChange reports the row as generated, the row's object is
                        // refreshed (Tertiary) rather than created (Secondary).
                        StorageRow map = this.ItemsMap.ApplyListChange(e, this.List, out generated);
                        if (map != null)
                        {
							this.SynchronizeObject(false, (T)map.BoundObject, map, generated ? LinkRegistry.LinkKind.Tertiary : LinkRegistry.LinkKind.Secondary);
                        }
                    }
                    break;

                case ListChangedType.Reset:
                    // A reset resizes the row map and triggers the full rebuild path,
                    // LinkKind.None.
                    this.ItemsMap.ResizeRows(this.List);
                    this.SynchronizeObject(false, null, null, LinkRegistry.LinkKind.None);
                    break;

                case ListChangedType.ItemChanged:
                    {
                        StorageRow map = this.ItemsMap.ApplyListChange(e, this.List);
                        if (map != null)
                        {
                            this.SynchronizeObject(false, (T)map.BoundObject, map, LinkRegistry.LinkKind.Tertiary);
                        }
                    }
                    break;

                case ListChangedType.ItemDeleted:
                    {
                        StorageRow map = this.ItemsMap.ApplyListChange(e, this.List);
                        if (map != null)
                        {
                            SynchronizeObject(false, (T)map.BoundObject, map, LinkRegistry.LinkKind.Quaternary);
                        }
                    }
                    break;

                case ListChangedType.ItemMoved:
                    {
                        // A move only re-indexes rows; no object is added, changed or removed.
                        this.ItemsMap.ApplyListChange(e, this.List);
                    }
                    break;
            }
            base.OnListChanged(e);
        }

        /// <summary>
        /// Removes the specified object from the list.
        /// </summary>
        /// <param name="value">The <see cref="Object"/> to remove from the list.</param>
        public override void Remove(object value)
        {
            // Delegates to the base class. Removals reach Objects through OnListChanged's
            // ItemDeleted branch.
            base.Remove(value);
        }

        /// <summary>
        /// Gets array of required for data binding keys fields names (the BindingSource.DataKeyNames).
        /// </summary>
        protected internal override string[] DataKeyNamesInternal
        {
            get
            {
                // The Id mapping name is preferred as the key, then the Index mapping name. For
                // example, if Id is unmapped and Index maps to "Pos", the result is { "Pos" }; if
                // neither is mapped, the result is an empty array. Assigned values are ignored.
                if (!string.IsNullOrEmpty(Mappings.IdMapping.MappingName))
                {
                    return new string[] { Mappings.IdMapping.MappingName };
                }
                else if (!string.IsNullOrEmpty(Mappings.IndexMapping.MappingName))
                {
                    return new string[] { Mappings.IndexMapping.MappingName };
                }

                return new string[] { };
            }
            set
            {
            }
        }

		#region events

		internal event DataSourceItemSynchronizedEventHandler DataSourceItemSynchronized;

		/// <summary>
		/// Raises <see cref="DataSourceItemSynchronized"/> event.
		/// </summary>
		/// <param name="e"><see cref="ItemSynchronizedEventArgs"/> instance containing the event data.</param>
		protected virtual void OnDataSourceItemSynchronized(ItemSynchronizedEventArgs e)
		{
			// Raised once per completed synchronization that started on the object side, after the
			// registry entry has been removed.
			if (null != DataSourceItemSynchronized)
			{
				DataSourceItemSynchronized(this, e);
			}
		}

		#endregion

		#region synchronization engine
		private LinkRegistry SyncBatch
		{
			get
			{
				return syncEngine;
			}
		}
		private RowListSynchronizer ItemsMap
		{
			get
			{
				return this.map;
			}
		}

		/// <summary>
		/// The first argument gives the direction: true means the object changed and the list must
		/// follow; false means the list changed. An existing entry for the same object or row is
		/// reused. Its State decides whether the action runs now (m), or is left marked Reset for
		/// Synchronize to run later. Its Kind merges the queued actions.
		/// </summary>
		private void SynchronizeObject(bool synchronizableObjectChanged, T synchronizableObject, StorageRow csMap, LinkRegistry.LinkKind syncAction)
		{
			if (syncAction == LinkRegistry.LinkKind.None)
			{
				// Full rebuild: pending entries are discarded and the registry is suspended.
				// MarkPending and MarkIdle bracket the rebuild, and the object handlers act only
				// when State is Idle. Deferred entries are then replayed if EndSuspend reports
				// true.
				SyncBatch.ClearAndReset();
				SyncBatch.BeginSuspend();
				SyncBatch.MarkPending();
				updateObjectsFromList();
				SyncBatch.MarkIdle();
				if (SyncBatch.EndSuspend())
				{
					Synchronize();
				}
				return;
			}

			object dataSourceItem = null;
			if (synchronizableObjectChanged)
			{
				// Object-side calls need an item that IsSynchronizable accepts. Changes and
				// deletions also need an existing list item, and changes only apply to items still
				// in Objects.
				if (synchronizableObject == null || !IsSynchronizable(synchronizableObject))
				{
					return;
				}

				dataSourceItem = GetSourceObject(synchronizableObject.BaseSourceItemMap);

				if (syncAction == LinkRegistry.LinkKind.Tertiary || syncAction == LinkRegistry.LinkKind.Quaternary)
				{
					if (dataSourceItem == null)
					{
						return;
					}
				}
				if (syncAction == LinkRegistry.LinkKind.Tertiary && !this.Objects.Contains(synchronizableObject))
				{
					return;
				}
			}
			else
			{
                // List-side calls need a row; the object is taken from the row, and it may be null
                // for a freshly added row.
                if (csMap == null)
                {
                    return;
                }

				dataSourceItem = GetSourceObject(csMap);
				synchronizableObject = (T)csMap.BoundObject;
			}

            LinkRegistry.LinkEntry existingSyncObj = synchronizableObjectChanged ? SyncBatch.FindLinkByObject(synchronizableObject) : SyncBatch.FindLinkByRow(csMap);
			bool m = false;
			if (existingSyncObj != null)
			{
				// When the entry already goes in this direction: an Idle entry runs now and is
				// marked Reset. A Pending entry is currently executing, so it is marked Reset and
				// Synchronize replays it afterwards. A Reset entry runs now.
				if (existingSyncObj.IsFlagged == synchronizableObjectChanged)
				{
					switch (existingSyncObj.State)
					{
						case LinkRegistry.LinkState.Idle:
							{
								m = true;
								existingSyncObj.State = LinkRegistry.LinkState.Reset;
							}
							break;
						case LinkRegistry.LinkState.Pending:
							{
								existingSyncObj.State = LinkRegistry.LinkState.Reset;
							}
							break;
						case LinkRegistry.LinkState.Reset:
							{
								m = true;
							}
							break;
					}
				}
				else
				{
					// An entry going the other way is taken over only when Idle. While it is
					// Pending or Reset, the opposite-direction notification is treated as an echo
					// of the running write and is not run.
					LinkRegistry.LinkState origState = existingSyncObj.State;
					if (origState == LinkRegistry.LinkState.Idle)
					{
						m = true;
						existingSyncObj.State = LinkRegistry.LinkState.Reset;
						existingSyncObj.IsFlagged = synchronizableObjectChanged;
					}
				}
                existingSyncObj.Kind = BaseStorage<T, TMappingCollection>.CombineSyncActions(existingSyncObj.Kind, syncAction);
            }
			else
			{
				if (synchronizableObjectChanged)
				{
                    // A first notification creates the entry keyed by object or by row, depending
                    // on the direction, and runs immediately unless suspended.
                    existingSyncObj = SyncBatch.AddObjectLink(syncAction, synchronizableObject, csMap);
				}
				else
				{
                    existingSyncObj = SyncBatch.AddRowLink(syncAction, csMap, synchronizableObject);
				}
				m = true;
			}

			if (!SyncBatch.IsSuspended && m)
			{
				// Pending marks the entry as executing. A re-entrant call for the same entry turns
				// it into Reset, which stops the cleanup below and leaves it queued.
				existingSyncObj.State = LinkRegistry.LinkState.Pending;

				if (synchronizableObjectChanged)
				{
					switch (existingSyncObj.Kind)
					{
						case LinkRegistry.LinkKind.Secondary:
							{
								// A list item is created only when the object has none yet. AddNew
								// runs under suspension because it raises ItemAdded on the list
								// side. HookUp then binds the object to the new row, found through
								// IndexOf.
								if (AllowNew && dataSourceItem == null)
								{
									SyncBatch.BeginSuspend();
									try
									{
										dataSourceItem = AddNew();
										HookUpCollectionItemToSourceItem(synchronizableObject, dataSourceItem, null);
										if (null != dataSourceItem && SyncBatch.State == LinkRegistry.LinkState.Idle && null != synchronizableObject.BaseSourceItemMap)
										{
											SyncBatch.ReplaceLink(synchronizableObject, synchronizableObject.BaseSourceItemMap);
										}

										if (AllowNew)
										{
											Mappings.WriteObject(synchronizableObject, dataSourceItem);
										}
										FinishAddNew();

									}
									finally
									{
										if (SyncBatch.EndSuspend())
										{
											Synchronize();
										}
									}
								}
							}
							break;
						case LinkRegistry.LinkKind.Tertiary:
							{
								if (AllowEdit)
								{
									// EndEdit runs in finally, so the list item's edit is closed
									// even if WriteObject throws.
									BeginEdit(dataSourceItem);
									try
									{
										Mappings.WriteObject(synchronizableObject, dataSourceItem);
									}
									finally
									{
										EndEdit(dataSourceItem);
									}
								}
							}
							break;
						case LinkRegistry.LinkKind.Quaternary:
							{
								if (AllowRemove && dataSourceItem != null)
								{
									// Passing nulls detaches the object from its row before the
									// list item is removed.
									HookUpCollectionItemToSourceItem(synchronizableObject, null, null);
									Remove(dataSourceItem);
								}
							}
							break;
					}
				}
				else
				{
					switch (existingSyncObj.Kind)
					{
						case LinkRegistry.LinkKind.Secondary:
							{
								// A new object is created only for a row that has none. It is
								// stored on the entry as LinkedObject before Objects.Add raises
								// the collection's ItemAdded event.
								if (synchronizableObject == null)
								{
									T storageItem = Mappings.NewItem();
									HookUpCollectionItemToSourceItem(storageItem, dataSourceItem, csMap);
									existingSyncObj.LinkedObject = storageItem;
									Mappings.ReadObject(storageItem, dataSourceItem, false);
									this.Objects.Add(storageItem);
								}
							}
							break;
						case LinkRegistry.LinkKind.Tertiary:
							{
								if (synchronizableObject != null && Contains(dataSourceItem) && this.Objects.Contains(synchronizableObject))
								{
									// CommitItemChanges is called only when ReadObject returns
									// true.
									if (Mappings.ReadObject(synchronizableObject, dataSourceItem, true))
									{
										CommitItemChanges(synchronizableObject);
									}
								}
							}
							break;
						case LinkRegistry.LinkKind.Quaternary:
							{
								if (synchronizableObject != null)
								{
									int index = this.Objects.IndexOf(synchronizableObject);
									if (index >= 0)
									{
										this.Objects.RemoveAt(index);
									}
								}
							}
							break;
					}
				}

				// Cleanup runs only if no re-entrant call changed the state to Reset meanwhile.
				// The entry goes back to Idle and leaves the registry. Only object-side entries
				// with a list item raise DataSourceItemSynchronized.
				if (existingSyncObj.State == LinkRegistry.LinkState.Pending)
				{
					existingSyncObj.State = LinkRegistry.LinkState.Idle;

					SyncBatch.RemoveLink(existingSyncObj);
                    if (existingSyncObj.IsFlagged && null != dataSourceItem)
                    {
						SynchronizationActionEnum? outputAction = BaseStorage<T, TMappingCollection>.SyncActionToAction(existingSyncObj.Kind);
						if (outputAction != null)
						{
							OnDataSourceItemSynchronized(new ItemSynchronizedEventArgs(this, existingSyncObj.LinkedObject, dataSourceItem, outputAction.Value));
						}
                    }
				}
			}

		}

		private void Synchronize()
		{
			bool continueLoop = true;
			// Replays deferred entries. Each pass runs the first Reset entry found and then
			// rescans from index 0, because running it can add, remove or re-mark entries. The
			// loop ends after a pass with no Reset entry, or as soon as the registry is suspended.
			while (continueLoop && !SyncBatch.IsSuspended)
			{
				continueLoop = false;
				for (int i = 0; i < SyncBatch.Count && !SyncBatch.IsSuspended && !continueLoop; i++)
				{
					LinkRegistry.LinkEntry existingSyncObj = SyncBatch.GetLink(i);
					if (existingSyncObj.State == LinkRegistry.LinkState.Reset)
					{
						this.SynchronizeObject(existingSyncObj.IsFlagged, (T)existingSyncObj.LinkedObject, existingSyncObj.Row, existingSyncObj.Kind);
						continueLoop = true;
					}
				}
			}
		}


        /// <summary>
        /// Merges a queued kind into an entry's current kind; Primary acts as "no action" on either
        /// side. Traces: Secondary then Tertiary gives Secondary, so an edit to an unsynced add
        /// stays an add. Secondary then Quaternary gives Quaternary. Quaternary then Secondary
        /// gives Secondary. Tertiary then Tertiary gives Tertiary.
        /// </summary>
        private static LinkRegistry.LinkKind CombineSyncActions(LinkRegistry.LinkKind action, LinkRegistry.LinkKind queuedAction)
		{
			LinkRegistry.LinkKind synchronizationAction = action;
			if (action == LinkRegistry.LinkKind.Primary)
			{
				return queuedAction;
			}
			if (queuedAction == LinkRegistry.LinkKind.Primary)
			{
				return action;
			}
			switch (queuedAction)
			{
				case LinkRegistry.LinkKind.Quaternary:
					synchronizationAction = LinkRegistry.LinkKind.Quaternary;
					break;
				case LinkRegistry.LinkKind.Tertiary:
					synchronizationAction = action;
					break;
				case LinkRegistry.LinkKind.Secondary:
					if (action == LinkRegistry.LinkKind.Quaternary)
					{
						synchronizationAction = LinkRegistry.LinkKind.Secondary;
					}
					else
					{
						synchronizationAction = action;
					}
					break;
			}
			return synchronizationAction;
		}

        private void HookUpCollectionItemToSourceItem(BasePersistableObject csItem, object dataSourceItem, StorageRow csMap)
        {
            // Without a row, the row is found by the list item's position; a list item not in List
            // leaves it null. The row's BoundObject is then pointed back at the object, giving a
            // two-way link.
            if (csMap == null && dataSourceItem != null)
            {
                int index = IndexOf(dataSourceItem);
                if (index >= 0)
                {
                    csMap = ItemsMap.GetRow(index);
                }
            }

            if (csItem != null)
            {
                csItem.a(csMap);
            }
            
            if (null != csMap)
            {
                csMap.BoundObject = csItem;
            }
        }
        private object GetSourceObject(StorageRow csMap)
        {
            if (null == csMap)
            {
                return null;
            }

            int index = csMap.RowIndex;

            // A row whose index is outside the current list yields null. For example, RowIndex 3
            // with List.Count 3 returns null, which callers treat as "no list item".
            if (index < 0 || index >= List.Count)
            {
                return null;
            }
            else
            {
                return List[index];
            }
        }
        private static SynchronizationActionEnum? SyncActionToAction(LinkRegistry.LinkKind action)
        {
            // Primary and None have no public counterpart and yield null, so no event is raised
            // for them.
            SynchronizationActionEnum? retValue = null;
            switch (action)
            {
                case LinkRegistry.LinkKind.Secondary:
                    retValue = SynchronizationActionEnum.Added;
                    break;
                case LinkRegistry.LinkKind.Quaternary:
                    retValue = SynchronizationActionEnum.Deleted;
                    break;
                case LinkRegistry.LinkKind.Tertiary:
                    retValue = SynchronizationActionEnum.Changed;
                    break;
            }
            return retValue;
        }

		/// <summary>
		/// Determines whether the specified object is synchronizable.
		/// </summary>
		/// <returns>True, if specified object is synchronizable; otherwise - false.</returns>
		protected virtual bool IsSynchronizable(BasePersistableObject collectionItem)
		{
			// The base rule accepts any non-null object; derived storages can narrow it.
			return collectionItem != null;
		}

		/// <summary>
		/// Commits changes made to this item.
		/// </summary>
		/// <param name="item">Item to commit changes.</param>
		protected virtual void CommitItemChanges(T item)
		{
			// do nothing by default
		}
        #endregion
	}

	#region ItemSynchronizedEventArgs
	/// <summary>
	/// Contains event data for an item which has been synchronized within a storage.
	/// </summary>
	public class ItemSynchronizedEventArgs : EventArgs
	{
		/// <summary>
		/// All four values are fixed at construction and exposed read-only.
		/// </summary>
		private readonly object dataSourceItem;
		private readonly SynchronizationActionEnum action;
		private readonly C1BindingSource storage;
		private readonly BasePersistableObject collectionItem;

		/// <summary>
		/// Creates and initializes a new instance of <see cref="ItemSynchronizedEventArgs"/> class.
		/// </summary>
		/// <param name="dataSourceItem">Data object item.</param>
		/// <param name="storage">Current storage.</param>
		/// <param name="collectionItem">Collection item.</param>
		/// <param name="action">Action.</param>
		public ItemSynchronizedEventArgs(C1BindingSource storage, BasePersistableObject collectionItem, object dataSourceItem, SynchronizationActionEnum action)
		{
			this.storage = storage;
			this.collectionItem = collectionItem;
			this.dataSourceItem = dataSourceItem;
			this.action = action;
		}

		/// <summary>
		/// Gets a <see cref="BindingSource"/> that raised the event.
		/// </summary>
		public C1BindingSource Storage
		{
			get
			{
				return storage;
			}
		}

		/// <summary>
		/// Gets a data object item.
		/// </summary>
		public object DataSourceItem
		{
			get
			{
				return dataSourceItem;
			}
		}

		/// <summary>
		/// Gets a <see cref="BasePersistableObject"/> object.
		/// </summary>
		public BasePersistableObject CollectionItem
		{
			get
			{
				return collectionItem;
			}
		}

		/// <summary>
		/// Gets an action.
		/// </summary>
		public SynchronizationActionEnum Action
		{
			get
			{
				return action;
			}
		}
	}
	#endregion

}
