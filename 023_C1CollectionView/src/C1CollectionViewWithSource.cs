using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C1.Core;


namespace C1.CollectionView
{
    /// <summary>
    /// Defines a base for collections that filter or sort an underlying collection of other types.
    /// </summary>
    /// <typeparam name="S">The type of the underlying collection.</typeparam>
    /// <typeparam name="T">The type of the collection view.</typeparam>
    /// <seealso cref="System.Collections.Generic.IList{T}" />
    public abstract class C1CollectionViewWithSource<S, T> : C1ReadOnlyCollectionViewBase<T>
        where S : class
        where T : class
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1CollectionViewWithSource" /> class.
        /// </summary>
		internal C1CollectionViewWithSource()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1CollectionViewWithSource" /> class.
		/// </summary>
		/// <param name="source">The source collection to wrap.</param>
		internal C1CollectionViewWithSource(IEnumerable source)
		{
			SetSource(source);
            // InternalList is built from Source after SetSource, which may have copied the
            // argument into a new list.
            this.InternalList = CreateInternalList(this.Source);
		}

		private IReadOnlyList<S> _source;
        private bool _isUpdating;

        /// <summary>
        /// Gets or sets the source collection.
        /// </summary>
        /// <value>
        /// The source collection.
        /// </value>
		protected internal virtual IReadOnlyList<S> Source 
        {
			get
			{
				return _source;
			}
			set
			{
                SetSource(value);
                // The internal list is rebuilt after the source is stored, because
                // CreateInternalList reads the new Source; a Reset is raised since every item may
                // have changed.
                InternalList = CreateInternalList(this.Source);
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                OnPropertyChanged("Count");
			}
		}

        /// <summary>
        /// Gets a value indicating whether the <see cref="Source"/> is <see cref="IList{T}"/>.
        /// </summary>
        /// <value>
        /// <c>true</c> if <see cref="Source"/> is <see cref="IList{T}"/>; otherwise, <c>false</c>.
        /// </value>
        protected internal virtual bool SourceIsList { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the <see cref="Source"/> notifies changes.
        /// </summary>
        /// <value>
        /// <c>true</c> if <see cref="Source"/> notifies changes; otherwise, <c>false</c>.
        /// </value>
        protected internal virtual bool SourceNotifiesChanges { get; private set; }

        /// <summary>
        /// Sets the source.
        /// </summary>
        /// <param name="source">The source.</param>
        private void SetSource(IEnumerable source)
        {
            // The handler is detached from the previous source before the new one is attached;
            // without this an old source would keep raising changes into this view.
            var oldCollection = _source as INotifyCollectionChanged;
            if (oldCollection != null)
            {
                oldCollection.CollectionChanged -= OnSourceCopyChanged;
            }

            var newCollection = source as INotifyCollectionChanged;
            // Set before the copy below, so the flag always describes the object passed in rather
            // than the list stored in _source.
            SourceNotifiesChanges = newCollection != null;
            if (newCollection != null)
            {
                newCollection.CollectionChanged += OnSourceCopyChanged;
            }

            if (source is IReadOnlyList<S>)
            {
                SourceIsList = true;
                _source = (IReadOnlyList<S>)source;
            }
            else
            {
                SourceIsList = false;
                // A source that is not an IReadOnlyList<S> is copied once into a new list, so
                // later changes to it are not seen unless it raises CollectionChanged, and edits
                // through this view go to the copy, not the original.
                _source = source.Cast<S>().ToList();
            }
        }

        /// <summary>
        /// Returns the type of an item in the collection.
        /// </summary>
        /// <returns>
        /// The type of items in the collection.
        /// </returns>
		public override Type GetItemType()
		{
			// A source that is itself a collection view reports its own item type instead of one
			// inferred from the list.
			if (Source is ICollectionView<object>)
				return (Source as ICollectionView<object>).GetItemType();
			return TypeEx.GetItemType(Source);
		}

        #region Infrastructure

        /// <summary>
        /// Gets a value indicating whether this instance is updating.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is updating; otherwise, <c>false</c>.
        /// </value>
        public bool IsUpdating
        {
            get
            {
                return _isUpdating;
            }
            protected set
            {
                // The change notification is raised on every set, even when the value is
                // unchanged.
                _isUpdating = value;
                OnPropertyChanged("IsUpdating");
            }
        }

        #endregion

        #region Incremental Loading 

        /// <summary>
        /// Gets a value indicating whether there are more items available to load from the server.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has more items; otherwise, <c>false</c>.
        /// </value>
        public bool HasMoreItems
        {
            get
            {
                // False when the source does not support incremental loading.
                return Source is ISupportIncrementalLoading && ((ISupportIncrementalLoading)Source).HasMoreItems;
            }
        }

        /// <summary>
        /// Loads more items from the source when it supports incremental loading.
        /// </summary>
        /// <param name="count">The number of items to load.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public async System.Threading.Tasks.Task LoadMoreItemsAsync(int? count = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            if (this.Source is ISupportIncrementalLoading)
            {
                // Does nothing when the source does not support incremental loading, so the
                // returned task completes without loading.
                await ((ISupportIncrementalLoading)this.Source).LoadMoreItemsAsync(count, cancellationToken);
            }
        }

        #endregion

        #region Events

        // A source held as a copy is copied again before the change is handled, in every view, so the
        // view matches the event's indexes; a view showing the copy itself shows the new copy.
        private void OnSourceCopyChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!SourceIsList && sender is IEnumerable)
            {
                bool shared = (object)InternalList == (object)_source;
                _source = ((IEnumerable)sender).Cast<S>().ToList();
                if (shared)
                    InternalList = CreateInternalList(_source);
            }
            OnSourceCollectionChanged(sender, e);
        }

        /// <summary>
        /// Raises the <see cref="E:SourceCollectionChanged" /> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Source changes are forwarded unchanged, with the same arguments and indexes, to this
            // view's listeners.
            OnCollectionChanged(e);
        }


        #endregion

        #region Methods

        /// <summary>
        /// Creates the internal list.
        /// </summary>
        /// <returns></returns>
        protected abstract IReadOnlyList<T> CreateInternalList(IReadOnlyList<S> source);

        #endregion
    }

    /// <summary>
    /// <see cref="ICollectionView"/> implementation for IList based collections.
    /// </summary>
    public abstract class C1CollectionViewWithSource<T> : C1CollectionViewWithSource<T, T>, IList<T>
        where T : class
    {
        private string READ_ONLY_MESSAGE = "You are attempting to modify a read-only collection.";
        private string NULL_SOURCE = "You must set the source before attempting to change the collection.";

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CollectionViewWithSource" /> class.
        /// </summary>
        internal C1CollectionViewWithSource()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CollectionViewWithSource" /> class.
        /// </summary>
        /// <param name="source">The source collection to wrap.</param>
        internal C1CollectionViewWithSource(IEnumerable source) : base(source)
        {
        }

        /// <summary>
        /// Gets the source list.
        /// </summary>
        /// <value>
        /// The source list.
        /// </value>
        protected IList<T> SourceList 
        {
            get
            {
                return this.Source as IList<T>;
            }
        }

        #region ** interfaces

        /// <summary>
        /// Gets a value indicating whether the underlying source is read-only.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is read-only; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsReadOnly
        {
            get
            {
                // Read-only when the source had to be copied, or when the stored list does not
                // also implement IList<T>, since every edit goes through SourceList.
                return !this.SourceIsList || this.SourceList == null;
            }

        }

        public virtual T this[int index]
        {
            get
            {
                return InternalList[index];
            }
            set
            {
                SetItem(index, value);
            }
        }
        public bool Contains(T item)
        {
            return InternalList.Contains(item);
        }

        protected void SetItem(int index, T item)
        {
            if (this.Source == null)
            {
                throw new InvalidOperationException(NULL_SOURCE);
            }

            if (this.IsReadOnly)
            {
                throw new InvalidOperationException(READ_ONLY_MESSAGE);
            }

            var oldItem = InternalList[index];
            // The position is looked up by value, so with duplicate items the first equal element
            // in the source is replaced, which may not be the one shown at this index of the view.
            var sourceIndex = this.SourceList.IndexOf(oldItem);
            this.SourceList[sourceIndex] = item;
            // A source that raises its own change events already reaches OnSourceCollectionChanged
            // through the subscription, so the event is raised here only for sources that do not,
            // to avoid reporting the change twice.
            if (!SourceNotifiesChanges)
            {
                OnSourceCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, oldItem, sourceIndex));
            }
        }

		public bool Remove(T item)
		{
			if (this.Source == null)
			{
				throw new InvalidOperationException(NULL_SOURCE);
			}

			if (this.IsReadOnly)
			{
				throw new InvalidOperationException(READ_ONLY_MESSAGE);
			}

			// When the item is not in the source nothing changes, so no event is raised and false
			// is returned.
			var res = this.SourceList.Remove(item);
			if (res && !SourceNotifiesChanges)
			{
				// No index is given, so listeners learn which item was removed but not where.
				OnSourceCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));
			}
			return res;
		}

		public void Clear()
		{
			if (this.Source == null)
			{
				throw new InvalidOperationException(NULL_SOURCE);
			}

            if (this.IsReadOnly)
            {
                throw new InvalidOperationException(READ_ONLY_MESSAGE);
            }

            this.SourceList.Clear();
			if (!SourceNotifiesChanges)
			{
				// A Reset is raised since no single item range describes clearing.
				OnSourceCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			}
		}

		public void Add(T item)
		{
			if (this.Source == null)
			{
				throw new InvalidOperationException(NULL_SOURCE);
			}

			if (this.IsReadOnly)
			{
				throw new InvalidOperationException(READ_ONLY_MESSAGE);
			}

			this.SourceList.Add(item);
			if (!SourceNotifiesChanges)
			{
                // The reported index assumes the source appends at its end; it is read after the
                // add, so a list of 3 becoming 4 reports index 3.
                OnSourceCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, this.Source.Count - 1));
			}
		}

		public void Insert(int index, T item)
		{
			throw new NotSupportedException();
		}

        public void RemoveAt(int index)
		{
			if (this.Source == null)
			{
				throw new InvalidOperationException(NULL_SOURCE);
			}

			if (this.IsReadOnly)
			{
				throw new InvalidOperationException(READ_ONLY_MESSAGE);
			}

			// The index refers to the view's own list, which can differ in order or content from
			// the source, so the item is resolved first and then removed from the source by value.
			var item = this.InternalList[index];
			// Remove repeats the null and read-only checks and raises the Remove event when the
			// source does not notify.
			this.Remove(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
            if (array != null)
            {
                int i = 0;
                foreach (var item in InternalList)
                {
                    // Copying stops when the array is full instead of throwing, so a short array
                    // gets only the leading items; a null array is silently ignored.
                    if (arrayIndex + i >= array.Length)
                    {
                        break;
                    }

                    array.SetValue(item, arrayIndex + i);
                    i++;
                }
            }
		}

		/// <summary>
		/// The view shows the source list itself, so indexes in the view and the source match here.
		/// </summary>
		protected override IReadOnlyList<T> CreateInternalList(IReadOnlyList<T> source)
		{
			return source;
		}
        #endregion
    }
}
