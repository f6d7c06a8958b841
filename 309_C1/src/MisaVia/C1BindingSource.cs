using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Util.Localization;
using System.Linq;
using Windows.Foundation.Metadata;
using System.Reflection;
using C1.Xaml;
using Windows.UI.Xaml;
using System.Collections;
using System.Collections.Specialized;

namespace C1.MisaVia {
	/// <summary>
	/// Specifies the data source that a MisaViaControl binds to.
	/// </summary>
	public class C1BindingSource : IList, ISupportInitializeNotification {

        // backing to this.List property
		IList _listInternal;

        // public bindable data source (collection or single item or null)
        object _dataSource;
		string _dataMember = "";

		bool _raiseListChangedEvents = true;

        // action to reproduce logic when property does NOT reproduce logic from Reset method
        bool _allowNewExplicit = true;

        string[] _dataKeyNamesInternal = new string[0];

        // indicates whether current source cannot be set to List property
		// as a result only actual list providing events support will notify the source about changes
        // -- any other source will be wrapped with degraded but workable support for IList interface
        bool _degradedSource = true;

		INotifyCollectionChanged _sourceCollectionChanged;
		IEnumerable _initialSource;
		Type _itemType;
		ConstructorInfo _itemCtor;

		bool _initializing;
		bool _sourceLoadDeferred;
		IList _resolvedDeferredList;

        bool _suppressOnListChanged;
		object _addingNew;
		bool _isAddingNew;

		public C1BindingSource() : this(null, "") { }

		/// <summary>
		/// Data source and member are only stored here; list resolution goes through
		/// ReDetermineSourceRequest, which defers the work while BeginInit/EndInit is in progress.
		/// </summary>
		public C1BindingSource(object dataSource, string dataMember) {
			_dataSource = dataSource;
			_dataMember = dataMember;

			// no need to recreate list by ReDetermineSource if we going to EndInit at once
			_suppressOnListChanged = true;
			try {
                ReDetermineSourceRequest();
            }
			finally {
				_suppressOnListChanged = false;
			}
		}

		public event AddingNewEventHandler AddingNew;
        event EventHandler Initialized;

        /// <summary>
        /// Event raised after <see cref="DataMember" /> value has been changed.
        /// </summary>
		public event EventHandler DataMemberChanged;
        /// <summary>
        /// Event raised after <see cref="DataSource" /> value has been changed.
        /// </summary>
		public event EventHandler DataSourceChanged;

        /// <summary>
        /// Event raised after changes are made to the collection.
        /// </summary>
		public event ListChangedEventHandler ListChanged;

        /// <summary>
        /// Gets a value indicating whether you can edit the items in the list. 
        /// </summary>
        public virtual bool AllowEdit {
			get { return !_listInternal.IsReadOnly; }
		}

        /// <summary>
        /// Gets whether you can add items to the list using <see cref="AddNew" />.
        /// </summary>
		[C1Description("C1BindingSource.AllowNew", "Indicates whether the AddNew method can be used to add items to the list.")]
		public virtual bool AllowNew {
			get {
                // An AddingNew handler can enable AddNew even without a usable default
                // constructor, but it cannot override a read-only or fixed-size list.
                if(!_allowNewExplicit || !AllowAddItem) return false;
				// event handler overrides setting
				if(AddingNew != null) return true;
				if(_degradedSource) {
					// instantiated type known only if it is not Object type
					if((_itemCtor == null) || (_itemCtor.DeclaringType == typeof(object))) return false;
				}
				return (_itemCtor != null);
			}
		}

        /// <summary>
        /// Gets a value indicating whether you can remove items from the collection.
        /// </summary>
        public virtual bool AllowRemove {
			get { return !_listInternal.IsReadOnly && !_listInternal.IsFixedSize; }
		}

        /// <summary>
        /// Gets the number of records in the underlying list that are managed by <see cref="C1BindingSource" />.
        /// </summary>
        public virtual int Count {
			get { return _listInternal.Count; }
		}

		/// <summary>
		/// Gets or sets the specific list in the data source to which the connector currently binds to.
		/// </summary>
		[DefaultValue("")]
		[C1Description("C1BindingSource.DataMember", "The specific list in the data source to which the connector currently binds to.")]
		public string DataMember {
			get { return _dataMember; }
			set {
				// Null becomes "" and whitespace is trimmed, so "  Items " and "Items" count as
				// the same member and raise no second change.
				string text = (value == null) ? "" : value.Trim();
				if(_dataMember != text) {
					_dataMember = text;
					ReDetermineSourceRequest();
					OnDataMemberChanged(EventArgs.Empty);
				}
			}
		}

        /// <summary>
        /// Gets or sets the data source that the connector binds to.
        /// </summary>
        [DefaultValue(null)]
		[C1Description("C1BindingSource.DataSource", "The data source that the connector binds to.")]
		public object DataSource {
			get { return _dataSource; }
			set {
				if(_dataSource != value) {
					_dataSource = value;
					// During initialization the member may refer to a source that is not resolved
					// yet, so it is kept as is; afterwards an unknown member is reset to "".
					if(IsInitialized) {// there is no need to check if member is valid before it is initialized fully
						if(GetListOrTypeItemProperty(GetResolvedSource(_dataSource, null), _dataMember) == null) {
							_dataMember = "";
						}
					}
					ReDetermineSourceRequest();
					OnDataSourceChanged(EventArgs.Empty);
				}
			}
		}

        /// <summary>
        /// Gets a value indicating whether the underlying list has a fixed size.
        /// </summary>
        public virtual bool IsFixedSize {
			get { return _listInternal.IsFixedSize; }
		}

        /// <summary>
        /// Gets a value indicating whether the underlying list is read-only.
        /// </summary>
        public virtual bool IsReadOnly {
			get { return _listInternal.IsReadOnly; }
		}

        /// <summary>
        /// Gets a value indicating whether access to the underlying list is synchronized (thread safe).
        /// </summary>
        public virtual bool IsSynchronized {
			get { return _listInternal.IsSynchronized; }
		}

		/// <summary>
		/// Gets/sets an item from the underlying list.
		/// </summary>
		public virtual object this[int index] {
			get { return _listInternal[index]; }
			set {
				_listInternal[index] = value;
				// Sources that raise their own collection notifications already report the change,
				// so this event is raised only for plain lists, to avoid a duplicate.
				if(!SourceRaiseNotifications) OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
			}
		}

        /// <summary>
        /// Gets the list that the <see cref="C1BindingSource" /> is bound to.
        /// </summary>
        public IList List {
			get { return _listInternal; }
		}

		/// <summary>
		/// Gets or sets whether ListChanged events should be raised in response to changes made to the underlying data.
		/// </summary>
		[DefaultValue(true)]
		internal bool RaiseListChangedEvents {
			get {
				return this._raiseListChangedEvents;
			}
			set {
				this._raiseListChangedEvents = value;
			}
		}

        /// <summary>
        /// Gets a value indicating whether the underlying list supports change notification.
        /// </summary>
        public virtual bool SupportsChangeNotification {
			get { return true; }
		}

        /// <summary>
        /// Gets an object that can be used to synchronize access to the underlying list.
        /// </summary>
        public virtual object SyncRoot {
			get { return _listInternal.SyncRoot; }
		}

        protected internal virtual string[] DataKeyNamesInternal {
            get { return _dataKeyNamesInternal; }
            set { _dataKeyNamesInternal = value ?? new string[0]; }
        }

        /// <summary>
        /// Adds an item to the underlying list.
        /// </summary>
        /// <param name = "value">The <see cref = "object"/> to be added to the end of the underlying list.</param>
        /// <returns>The position into which the new element was inserted.</returns>
        public virtual int Add(object value) {
			// Add does not duplicate: an item already in the list returns its existing index and
			// nothing is inserted.
			int index = _listInternal.IndexOf(value);
            if(index < 0) {
                index = _listInternal.Count;
                Insert(index, value);
            }
            return index;
		}

        /// <summary>
        /// Adds a new item to the underlying list.
        /// </summary>
        public virtual object AddNew() {
            if(!this.AllowAddItem) throw new InvalidOperationException("AddNew");

            _isAddingNew = true;
            try {
                var args = new AddingNewEventArgs();
                OnAddingNew(args);

                // An object supplied by an AddingNew handler takes precedence over the item type
                // constructor and goes through Add, which skips duplicates.
                if(args.NewObject != null) {
                    Add(args.NewObject);
                    return args.NewObject;
                }

                if(!AllowNew) throw new InvalidOperationException("AddNew");

                // A pending new item from an earlier AddNew is committed with EndEdit before the
                // next one is created.
                FinishAddNew();

                if(_itemCtor != null) {
                    // The item stays in _addingNew after it is added, so the next Insert or AddNew
                    // can finalize its edit.
                    _addingNew = _itemCtor.Invoke(null);
                    int index = _listInternal.Add(_addingNew);

                    // these will not be executed for our sources only, because of _listInternal type
                    if(!SourceRaiseNotifications)
                        // should be same as in OnListChanged(ListChangedType.ItemAdded, index), but not delayed by AddingNew event
                        OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
                }
                else throw new InvalidOperationException("AddNew");

                return _addingNew;
            }
            finally {
                // The flag is reset even when a handler or constructor throws; otherwise later
                // collection notifications would be handled as though an add were still running.
                _isAddingNew = false;
            }
        }

        /// <summary>
        /// Finalizes edit of new added item/object.
        /// </summary>
		public void FinishAddNew() {
			if(_addingNew == null) return;

			var item = _addingNew;
			// The field is cleared before EndEdit, because EndEdit can re-enter FinishAddNew and
			// would otherwise finalize the same item twice.
			_addingNew = null; // may be called indirectly, so initialize at first

			var ieditItem = item as IEditableObject;
			if(ieditItem != null) ieditItem.EndEdit();
		}

		/// <summary>
		/// Imitates call of "IEditableObject.BeginEdit" method if "item" implement the interface.
		/// </summary>
		/// <param name="item">The item that to be edited.</param>
		public void BeginEdit(object item) {
			if(item == null) return;

			var ieditItem = item as IEditableObject;
			if(ieditItem != null) ieditItem.BeginEdit();
		}

        /// <summary>
        /// Imitates call of "IEditableObject.EndEdit" method if "item" implement the interface.
        /// </summary>
        /// <param name="item">The item that had been edited.</param>
        public void EndEdit(object item) {
			if(item == null) return;

			var ieditItem = item as IEditableObject;
			if(ieditItem != null) ieditItem.EndEdit();
		}

        /// <summary>
        /// Removes all elements from the <see cref = "C1BindingSource"/>.
        /// </summary>
        public virtual void Clear() {
			_listInternal.Clear();
			if(!SourceRaiseNotifications) OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Determines whether the <see cref = "C1BindingSource"/> contains the specific value.
        /// </summary>
        /// <param name = "value">The <see cref = "object"/> to locate in the <see cref = "C1BindingSource"/>. The value can be null.</param>
        /// <returns><c>true</c> if the <see cref = "object"/> is found in the <see cref = "C1BindingSource"/>; otherwise, <c>false</c>.</returns>
        public virtual bool Contains(object value) {
            // Some IList implementations throw NotImplementedException here, so a
            // reference-equality scan is used as the fallback; it ignores Equals overrides.
            try {
                // "List" does not have to implement the wanted method
                return _listInternal.Contains(value);
            }
            catch(NotImplementedException) { }

            for(int cc = _listInternal.Count, i = 0; i < cc; i++) {
				if(value == _listInternal[i]) return true;
			}
			return false;
		}

        /// <summary>
        /// Copies the underlying list to an array, starting at a particular index.
        /// </summary>
        /// <param name = "array">
        /// The one-dimensional <see cref = "Array"/> is the destination of the elements copied from the underlying list. The <see cref = "Array"/> must have zero-based indexing.
        /// </param><param name = "index">The zero-based index in <paramref name = "array"/> at which copying begins.</param>
        public virtual void CopyTo(Array array, int index) {
			_listInternal.CopyTo(array, index);
		}

        /// <summary>
        /// Returns an <see cref = "IEnumerator"/> that can iterate through the underlying list.
        /// </summary>
        /// <returns>An <see cref = "IEnumerator"/> that can iterate through the underlying list.</returns>
        public virtual IEnumerator GetEnumerator() {
			return _listInternal.GetEnumerator();
		}

        /// <summary>
        /// Returns the index in the underlying list of the specified item.
        /// </summary>
        /// <param name = "value">The <see cref = "object"/> to locate in the underlying list. The value can be null.</param>
        /// <returns>The zero-based index of the item.</returns>
        public virtual int IndexOf(object value) {
            try {
                // "List" does not have to implement the wanted method
                return _listInternal.IndexOf(value);
            }
            catch(NotImplementedException) { }

            for(int cc = _listInternal.Count, i = 0; i < cc; i++) {
				if(value == _listInternal[i]) return i;
			}
			return -1;
		}

        /// <summary>
        /// Inserts an item to the <see cref = "C1BindingSource"/> at the specified index.
        /// </summary>
        /// <param name = "index">
        /// The zero-based index at which value should be inserted.
        /// </param>
        /// <param name = "value">The <see cref = "object"/> to insert into to the <see cref = "C1BindingSource"/> (can be null).</param>
        public virtual void Insert(int index, object value) {
            if(!AllowAddItem) throw new InvalidOperationException("Add");

            FinishAddNew();

			// Without a data source, the first item inserted into an empty list sets its element
			// type; a null first item gives a List of object.
			if(AutoAdjustItemType && _listInternal.Count == 0) {
				_itemType = (value != null) ? value.GetType() : typeof(object);
				AssignListInternal(CreateBindingList(_itemType));
			}

            // Inserting at Count appends, so lists whose Insert rejects an end position still
            // accept it.
            if(index == _listInternal.Count) _listInternal.Add(value);
            else _listInternal.Insert(index, value);

            // this will not be executed for our sources only, because of _listInternal type
            if(!SourceRaiseNotifications) OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            
			// The inserted item is treated as the pending new item and committed at once, so it
			// receives EndEdit just as an AddNew item does.
			_addingNew = value; // this object have to be finalized by FinishAddNew method (it seems like the object is added and new object began to be added); 
            FinishAddNew();
        }

        /// <summary>
        /// Raises the <see cref = "AddingNew"/> event.
        /// </summary>
        /// <param name = "e">
        /// An <see cref = "AddingNewEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnAddingNew(AddingNewEventArgs e) {
			if(this.AddingNew != null) this.AddingNew(this, e);
		}

		/// <summary>
		/// Raises the <see cref="DataMemberChanged"/> event.
		/// </summary>
		/// <param name="e">
		/// An <see cref="EventArgs"/> that contains the event data.
		/// </param>
		protected virtual void OnDataMemberChanged(EventArgs e) {
			if(this.DataMemberChanged != null) this.DataMemberChanged(this, e);
		}

        /// <summary>
        /// Raises the <see cref = "DataSourceChanged"/> event.
        /// </summary>
        /// <param name = "e">
        /// An <see cref = "EventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnDataSourceChanged(EventArgs e) {
			if(this.DataSourceChanged != null) this.DataSourceChanged(this, e);
		}

        /// <summary>
        /// Raises the <see cref = "ListChanged"/> event.
        /// </summary>
        /// <param name = "e">
        /// A <see cref = "ListChangedEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnListChanged(ListChangedEventArgs e) {
			if(this.RaiseListChangedEvents && this.ListChanged != null) this.ListChanged(this, e);
		}

        /// <summary>
        /// Removes the first occurrence of a specific object from the underlying list.
        /// </summary>
        /// <param name = "value">The <see cref = "object"/> to remove from the underlying list. The value can be null.</param>
        public virtual void Remove(object value) {
            if(!AllowRemove) throw new InvalidOperationException("Remove");

            int index = -1;
            // The index is looked up before removal because it cannot be found afterwards; it is
            // skipped when the source reports the change itself, unless the source is a copied
            // enumerable.
            if(!SourceRaiseNotifications || _initialSource != null) index = IndexOf(value);

            _listInternal.Remove(value);
            // Items that are not found raise no event.
            if(index >= 0) // if was found
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}

        /// <summary>
        /// Removes the element at the specified index of the underlying list.
        /// </summary>
        /// <param name = "index">
        /// The zero-based index of the element to remove.
        /// </param>
        public virtual void RemoveAt(int index) {
            if(!AllowRemove) throw new InvalidOperationException("RemoveAt");

            _listInternal.RemoveAt(index);
            if(!SourceRaiseNotifications) OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}

		private void ResetAllowNew() {
			_allowNewExplicit = true;
		}

        /// <summary>
        /// Signals the <see cref="C1BindingSource" /> that the list has changed.
        /// </summary>
        /// <param name="metadataChanged">Passing <c>true</c> indicates that the schema has changed. Passing <c>false</c> indicates that only values within the existing schema have changed.</param>
        public void ResetBindings(bool metadataChanged) {
            if(metadataChanged) OnListChanged(new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, null));
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

        /// <summary>
        /// Signals the <see cref="C1BindingSource" /> that an item has changed.
        /// </summary>
        /// <param name="itemIndex">The zero-based index of the item that changed.</param>
        public void ResetItem(int itemIndex) {
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, itemIndex));
		}

        bool SourceRaiseNotifications {
			get { return (_sourceCollectionChanged != null); }
		}

		bool AutoAdjustItemType {
            get { return (ActualDataSource == null); }
		}

		bool AllowAddItem {
			get { return !IsReadOnly && !IsFixedSize; }
		}

		object ActualDataSource {
			get { return DataSource; }
		}

		string DataMemberOfActualDataSource {
			get { return DataMember; }
		}


		void ReDetermineSourceRequest() {
			// During BeginInit/EndInit only a flag is set; EndInit re-runs the request once, so
			// several property changes cause one reload.
			if(!IsInitialized) {
				_sourceLoadDeferred = true;
				return;
			}

			ReDetermineSource();
		}

		void ReDetermineSource() {
			var deferableSource = ActualDataSource as ISupportInitializeNotification;

			DetachFromList();
			_sourceCollectionChanged = null;
			_initialSource = null;
			// A source still initializing is awaited through its Initialized event; until then the
			// previous list stays in place, while the notification fields are already cleared.
			if(deferableSource != null && !deferableSource.IsInitialized) {
				deferableSource.Initialized += new EventHandler(Source_Initialized);
				return;
			}

			var degradedSource = true;

			object resource = GetResolvedSource(ActualDataSource, DataMemberOfActualDataSource);
			_itemType = null;
			IList newList;
			if(resource == null) {
				_itemType = DetermineItemTypeForDataSource(ActualDataSource, DataMemberOfActualDataSource);
				newList = CreateBindingList(_itemType);
			}
			else if(resource is IEnumerable) {
				_itemType = DetermineItemTypeForDataSource(resource, null);

				// An IList resource is used directly, so edits made through this adapter change
				// the caller's collection.
				if(resource is IList) newList = (IList)resource;
				else {
					// it is difficult to attach to something that provides IEnumerable only, but not IList as well
					newList = CreateBindingList(_itemType);
					// An enumerable that is not an IList is copied into a new typed list and must
					// raise INotifyCollectionChanged; otherwise the cast throws
					// InvalidCastException. Later changes rebuild the copy from _initialSource.
					_initialSource = (IEnumerable)resource;
					_sourceCollectionChanged = (INotifyCollectionChanged)resource;
					foreach(var obj in _initialSource) {
						newList.Add(obj);
					}
				}
			}
			else {
				// A single non-enumerable object gives only its type: the list starts empty, with
				// that type as the element type.
				_itemType = resource.GetType();
				newList = CreateBindingList(_itemType);
			}

			// note: this flag should be set before assigning list internal (it wont work in AssignListInternal, because we are considering using of 
			// deffered list, the work wont be done yet)
			_degradedSource = degradedSource;

			AssignListInternal(newList);
		}

		static IList CreateBindingList(Type itemType) {
			// For example, itemType Appointment produces a new, empty List<Appointment>.
			return (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(new Type[] { itemType }));
		}

		void AssignListInternal(IList list) {
			if(list == null) return; // must always have some list

			// if the list requested to be some next resolved source (which is not fully initialized)
			var child = list as ISupportInitializeNotification;
			// A list that is still initializing is held until its Initialized event fires; only
			// the latest deferred list is kept.
			if(child != null && !child.IsInitialized) {
				_resolvedDeferredList = list;
				child.Initialized += new EventHandler(ResolvedSourceInitialized_Initialized);
				return;
			}

			// Handlers are removed from the old list before it is replaced, so events from the old
			// list no longer reach this adapter.
			DetachFromList();// both possible lists: incoming and default
			_listInternal = list;

			// A notifier set by ReDetermineSource for a copied enumerable takes precedence over
			// the list's own notifications.
			_sourceCollectionChanged = _sourceCollectionChanged ?? _listInternal as INotifyCollectionChanged;

			_itemType = DetermineItemTypeForDataSource(list, null);
			if(_itemType != null) {
				_itemCtor = _itemType.GetDefaultPublicCtor();
			}

			AttachToList();

			if(!_suppressOnListChanged) {
				OnListChanged(new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, null));
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
			}
		}

		void Source_Initialized(object sender, EventArgs e) {
			var child = sender as ISupportInitializeNotification;
			if(child != null) child.Initialized -= Source_Initialized;

			ReDetermineSourceRequest();
		}

		void ResolvedSourceInitialized_Initialized(object sender, EventArgs e) {
			var child = sender as ISupportInitializeNotification;
			if(child != null) child.Initialized -= ResolvedSourceInitialized_Initialized;

			if(_resolvedDeferredList != null) {
				IList list = _resolvedDeferredList;
				_resolvedDeferredList = null;
				AssignListInternal(list);
			}
		}

		void AttachToList() {
			if(_sourceCollectionChanged != null) {
				_sourceCollectionChanged.CollectionChanged += _sourceCollectionChanged_CollectionChanged;

				// Every item must implement INotifyPropertyChanged when the source raises
				// notifications; a different item type makes the foreach cast throw.
				foreach(INotifyPropertyChanged item in _listInternal) {
					item.PropertyChanged += item_PropertyChanged;
				}
			}
		}

		void DetachFromList() {
			if(_sourceCollectionChanged != null) {
				foreach(INotifyPropertyChanged item in _listInternal) {
					item.PropertyChanged -= item_PropertyChanged;
				}
				_sourceCollectionChanged.CollectionChanged -= _sourceCollectionChanged_CollectionChanged;
			}
		}

		void _sourceCollectionChanged_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {

			// this specific adopted implementation tries to be more consistent with original "BindingSource" class behavior
			if(_initialSource != null && !_isAddingNew) {
				DetachFromList();

				// If the element type is still unknown or Object, a full re-resolve lets the first
				// item fix the type.
				if(_itemType == null || _itemType == typeof(object)) {
					ReDetermineSource();
					return;
				}
				_listInternal = CreateBindingList(_itemType);
				foreach(var obj in _initialSource) {
					_listInternal.Add(obj);
				}
				AttachToList();

				if(!_suppressOnListChanged) {
					// duplicates "ReDetermineSource" method behavior, except that it do
					// not recreates the list
					OnListChanged(new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, null));
					OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
				}
				return;
			}

			ListChangedEventArgs newEventArgs;
			switch(e.Action) {
				case NotifyCollectionChangedAction.Add:
					if(_initialSource != null) {
						// this degraded source type needs to be changed to exact item type (to correspond original behavior)
						if(_itemType == null || _itemType == typeof(object)) {
							// The first added item fixes the element type of a copied source, so
							// the copy is replaced by an empty list of that type.
							_itemType = e.NewItems[0].GetType();
							var newList = CreateBindingList(_itemType);
							DetachFromList();
							_listInternal = newList;

							_sourceCollectionChanged = _sourceCollectionChanged ?? _listInternal as INotifyCollectionChanged;
							_itemType = DetermineItemTypeForDataSource(newList, null);
							if(_itemType != null) {
								_itemCtor = _itemType.GetDefaultPublicCtor();
							}

							AttachToList();
						}
					}

					int index = e.NewStartingIndex;
					foreach(INotifyPropertyChanged item in e.NewItems) {
						// During AddNew the copy does not yet hold the item raised from the outer
						// source, so it is added once here; Contains prevents a second copy.
						if(_initialSource != null && _isAddingNew && !_listInternal.Contains(item)) _listInternal.Add(item);

						AttachItem(item);
						newEventArgs = new ListChangedEventArgs(ListChangedType.ItemAdded, index);
						OnListChanged(newEventArgs);
						++index;
					}
					break;
				case NotifyCollectionChangedAction.Replace:
					// A Replace is reported as deletions of the old items followed by additions of
					// the new items, at the same starting positions.
					index = e.OldStartingIndex;
					foreach(INotifyPropertyChanged item in e.OldItems) {
						DetachItem(item);
						newEventArgs = new ListChangedEventArgs(ListChangedType.ItemDeleted, index);
						OnListChanged(newEventArgs);
						++index;
					}

					index = e.NewStartingIndex;
					foreach(INotifyPropertyChanged item in e.NewItems) {
						AttachItem(item);
						newEventArgs = new ListChangedEventArgs(ListChangedType.ItemAdded, index);
						OnListChanged(newEventArgs);
						++index;
					}
					break;
				case NotifyCollectionChangedAction.Remove:
					index = e.OldStartingIndex;
					foreach(INotifyPropertyChanged item in e.OldItems) {
						DetachItem(item);
						newEventArgs = new ListChangedEventArgs(ListChangedType.ItemDeleted, index);
						OnListChanged(newEventArgs);
						++index;
					}
					break;
				case NotifyCollectionChangedAction.Reset:
					newEventArgs = new ListChangedEventArgs(ListChangedType.Reset, -1);
					OnListChanged(newEventArgs);
					break;
			}
		}

		void AttachItem(INotifyPropertyChanged item) {
			if(item == null) return;
			item.PropertyChanged += item_PropertyChanged;
		}

		void DetachItem(INotifyPropertyChanged item) {
			if(item == null) return;
			item.PropertyChanged -= item_PropertyChanged;
		}

		void item_PropertyChanged(object sender, PropertyChangedEventArgs e) {
			// IndexOf returns -1 when the sender is no longer in the list; the event is still
			// raised with that index.
			ListChangedEventArgs newEventArgs = new ListChangedEventArgs(ListChangedType.ItemChanged, _listInternal.IndexOf(sender));
			OnListChanged(newEventArgs);
		}

		internal static object GetResolvedSource(object dataSource, string dataMember) {
			var source = dataSource;
			// A Type as the data source becomes an empty list of that type's element type, which
			// allows binding before any data exists.
			if(source is Type) source = CreateListFromType((Type)source);

			return GetActualSourceFromInstance(source, dataMember);
		}

		static IList CreateListFromType(Type type) {
			return CreateBindingList(DetermineItemTypeForDataSource(type, null));
		}

		internal static object GetActualSourceFromInstance(object instance, string dataMember) {
			if(instance == null || instance is Type) return null;

			var temp = instance;
			if(string.IsNullOrEmpty(dataMember)) return temp;

			var propertyInfo = GetListOrTypeItemProperty(temp, dataMember);
			// A member that is not found is ignored, and the whole instance is used as the source.
			if(propertyInfo == null) return temp;

			IEnumerable enumerable = temp as IEnumerable;
			// For a collection, the member is read from its first item; an empty collection gives
			// null.
			if(enumerable != null) temp = GetFirstItem(enumerable);
			if(temp != null) return propertyInfo.GetValue(temp, null);
			return null;
		}

		internal static PropertyInfo GetListOrTypeItemProperty(object list, string propertyName) {
			if(list == null || string.IsNullOrEmpty(propertyName)) return null;

			var currentType = (Type)list.GetType();
			if(list is Type || list is IEnumerable) currentType = DetermineItemTypeForDataSource(list, null);

			foreach(var prop in currentType.GetTypeInfo().GetAllProperties()) {
				// Property names are matched without regard to case, for example "subject" finds
				// Subject; the first match wins.
				if(prop.Name.ToLower().Equals(propertyName.ToLower())) {
					return prop;
				}
			}
			return null;
		}

		static object GetFirstItem(IEnumerable enumerable) {
			if(enumerable == null) return null;
			var enumerator = enumerable.GetEnumerator();
			if(enumerator.MoveNext()) return enumerator.Current;

			return null;
		}

		internal static Type DetermineItemTypeForDataSource(object source, string dataMember) {
			if(source == null) return typeof(object);

			object tempSource = source;
			if(!string.IsNullOrEmpty(dataMember)) {
				var prop = GetListOrTypeItemProperty(source, dataMember);
				if(prop == null) return typeof(object);
				// If the member's value is null, its declared type is used instead, so the element
				// type can still be found.
				tempSource = prop.GetValue(source, null) ?? prop.PropertyType;
			}

			var type = tempSource as Type;
            if(type != null) tempSource = null;
			else type = tempSource.GetType();

			var typeInfo = type.GetTypeInfo();

			// for arrays
			if(typeof(Array).GetTypeInfo().IsAssignableFrom(typeInfo)) return type.GetElementType();

			// for enumerables
			var enumerable = tempSource as IEnumerable;
			if(enumerable != null) {
				var item = GetFirstItem(enumerable);
                // A non-empty enumerable reports the runtime type of its first item, which may be
                // more specific than the declared type.
                if(item != null) return item.GetType();
			}

			// for IList
			if(typeof(IList).GetTypeInfo().IsAssignableFrom(typeInfo)) {
				var props = type.GetTypeInfo().GetAllProperties();
				if(props != null) {
					foreach(var prop in props) {
						// An empty IList falls back to the return type of its typed indexer; for
						// List<T> this is T.
						if(prop.Name == "Item" && prop.PropertyType != typeof(object)) {
							var indexParams = prop.GetIndexParameters();
							if(indexParams.Length > 0) return prop.PropertyType;
						}
					}
				}
			}
			return typeof(object);
		}

		void ISupportInitialize.BeginInit() {
			_initializing = true;
		}

		void ISupportInitialize.EndInit() {
			// EndInit without a preceding BeginInit does nothing and raises no Initialized event.
			if(_initializing) {
				_initializing = false;
                if(_sourceLoadDeferred) {
					_sourceLoadDeferred = false;
					ReDetermineSourceRequest();
				}
				if(Initialized != null) Initialized(this, EventArgs.Empty);
			}
		}
		event EventHandler ISupportInitializeNotification.Initialized {
			add { Initialized += value; }
			remove { Initialized -= value; }
		}

		bool IsInitialized {
			get { return !_initializing; }
        }
		bool ISupportInitializeNotification.IsInitialized {
			get { return IsInitialized; }
        }
        
		bool ShouldSerializeAllowNew() {
			return !_allowNewExplicit;
		}

		internal virtual void Dispose() {
			DetachFromList();
		}
	}

    /// <summary>
    /// Provides data for the <see cref="C1BindingSource.AddingNew"/> event.
    /// </summary>
    public class AddingNewEventArgs : EventArgs {
		private object newObject;

		/// <summary>
		/// Initialize new instance of <see cref="AddingNewEventArgs"/> class.
		/// </summary>
		public AddingNewEventArgs() { }

		/// <summary>
		/// Initialize new instance of <see cref="AddingNewEventArgs"/> class.
		/// </summary>
		/// <param name="newObject">The new object to be added to the binding list.</param>
		public AddingNewEventArgs(object newObject) {
			this.newObject = newObject;
		}
		
		/// <summary>
		/// Gets or sets the new object to be added to the binding list.
		/// </summary>
		public object NewObject {
			get {
				return this.newObject;
			}
			set {
				this.newObject = value;
			}
		}
	}

    /// <summary>
    /// Provides data for the <see cref="C1BindingSource.ListChanged"/> event.
    /// </summary>
    public class ListChangedEventArgs : EventArgs {
		private ListChangedType listChangedType;
		private int newIndex;
		private int oldIndex;

		internal ListChangedEventArgs(ListChangedType listChangedType, object propDesc) {
			this.listChangedType = listChangedType;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ListChangedEventArgs" /> class using the specified list changed type and the index of the item that changed.
		/// </summary>
		/// <param name="listChangedType">A <see cref="ListChangedType" /> value indicating what has changed about the list or one of its items.</param>
		/// <param name="newIndex">The index of the new or changed item.</param>
		public ListChangedEventArgs(ListChangedType listChangedType, int newIndex)
			: this(listChangedType, newIndex, -1) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ListChangedEventArgs" /> class using the specified list changed type and the index of the item that changed.
		/// </summary>
		/// <param name="listChangedType">A <see cref="ListChangedType" /> value indicating what has changed about the list or one of its items.</param>
		/// <param name="newIndex">The new index of the item that changed in the list.</param>
		/// <param name="oldIndex">The old index of the item that changed in the list.</param>
		public ListChangedEventArgs(ListChangedType listChangedType, int newIndex, int oldIndex) {
			this.listChangedType = listChangedType;
			this.newIndex = newIndex;
			this.oldIndex = oldIndex;
		}

		/// <summary>
		/// Gets what has changed in the list.
		/// </summary>
		public ListChangedType ListChangedType {
			get {
				return this.listChangedType;
			}
		}

		/// <summary>
		/// Gets the index of the item that has changed.
		/// </summary>
		public int NewIndex {
			get {
				return this.newIndex;
			}
		}

		/// <summary>
		/// Gets the old index of the item that has changed.
		/// </summary>
		public int OldIndex {
			get {
				return this.oldIndex;
			}
		}
	}
}
