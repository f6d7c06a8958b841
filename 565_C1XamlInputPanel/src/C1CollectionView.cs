/*
 * Presents a source collection as a library collection view that knows its item type and keeps its
 * current item in step with a second ICollectionView over the same source. The constructor
 * forwards the source's change events through its own CollectionChanged and links CurrentChanged
 * in both directions; Dispose removes these hookups. Items are created through the source's
 * IEditableCollectionView when it has one, otherwise from CurrentItemType by reflection. AddItem
 * and DeleteItem edit the exposed list directly and raise the change themselves only when the
 * source raises no events of its own.
 */
namespace C1.Xaml.InputPanel
{
    using System.Collections.Specialized;
    using C1.Xaml;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;

    using System.Runtime.InteropServices.WindowsRuntime;
    using Windows.UI.Xaml.Data;

    internal class C1CollectionView : C1.Xaml.C1CollectionView, INotifyCollectionChanged, IDisposable
    {
        /// <summary>
        /// Cached item type; null means not yet known, and CurrentItemType then looks it up again
        /// on each read.
        /// </summary>
        private Type _currentItemType;
        /// <summary>
        /// True when the source implements INotifyCollectionChanged, so AddItem and DeleteItem
        /// leave notification to the source's own event.
        /// </summary>
        private bool _supportNotify;
        private ICollectionView _collectionView;
        /// <summary>
        /// Hides the base event; it carries forwarded source changes or changes raised by AddItem
        /// and DeleteItem.
        /// </summary>
        public new event NotifyCollectionChangedEventHandler CollectionChanged;
        public Type CurrentItemType
        {
            get
            {
                if (_currentItemType == null)
                {
                    // A null current item or the new-item placeholder has no usable runtime type,
                    // so the extension is asked instead; it sets null, which leaves the cache
                    // empty for the next read.
                    if (base.CurrentItem == null || (base.CurrentItem != null && base.CurrentItem.ToString() == "{NewItemPlaceholder}"))
                    {
                        ICollectionViewEx.GetDataType(this, out _currentItemType);
                    }
                    else
                    {
                        // Uses the current item's runtime type, so a derived item yields the
                        // derived type.
                        _currentItemType = base.CurrentItem.GetType();
                    }
                }
                return _currentItemType;
            }
            set
            {
                _currentItemType = value;
            }
        }

        public C1CollectionView(IEnumerable collection) : base(collection)
        {
            // Takes the first generic argument of the source's type, e.g. Person for List<Person>,
            // which usually fills the cache before CurrentItemType is ever read.
            _currentItemType = TryGetItemType(collection);
            INotifyCollectionChanged collectionChanged = base.SourceCollection as INotifyCollectionChanged;
            if (collectionChanged == null)
            {
                _supportNotify = false;
            }
            else
            {
                _supportNotify = true;
                collectionChanged.CollectionChanged += new NotifyCollectionChangedEventHandler(SourceOnCollectionChanged);
                this.VectorChanged += InternalOnCollectionChanged;
            }
            // Reading CollectionView creates or reuses the view shared with the source, so
            // current-item sync has a view to listen to.
            var collectionView = this.CollectionView;
            if (collectionView != null)
            {
                collectionView.CurrentChanged += SourceOnCurrentChanged;
            }
            // Both handlers are attached before the move to the first item, so that first position
            // is pushed to the shared view.
            CurrentChanged += InternalOnCurrentChanged;
            base.MoveCurrentToFirst();
        }

        /// <summary>
        /// Unhooks the handlers the constructor attached to the source and to the views.
        /// </summary>
        public void Dispose()
        {
            INotifyCollectionChanged collectionChanged = base.SourceCollection as INotifyCollectionChanged;
            if (collectionChanged != null)
            {
                collectionChanged.CollectionChanged -= SourceOnCollectionChanged;
                this.VectorChanged -= InternalOnCollectionChanged;
            }
            if (_collectionView != null)
            {
                _collectionView.CurrentChanged -= SourceOnCurrentChanged;
            }
            CurrentChanged -= InternalOnCurrentChanged;
        }

        protected void SourceOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            CollectionChanged?.Invoke(sender, args);
        }

        private void InternalOnCurrentChanged(object sender, object e)
        {
            var collectionView = this.CollectionView;
            // The Equals check stops the two CurrentChanged handlers from passing the same move
            // back and forth.
            if (collectionView != null && base.CurrentItem != null && !base.CurrentItem.Equals(collectionView.CurrentItem))
            {
                collectionView.MoveCurrentTo(base.CurrentItem);
            }
        }

        private void SourceOnCurrentChanged(object sender, object e)
        {
            // Works in the opposite direction: a move in the shared view moves this view, unless
            // both already point at the same item.
            var collectionView = this.CollectionView;
            if (collectionView != null && collectionView.CurrentItem != null && !collectionView.CurrentItem.Equals(base.CurrentItem))
            {
                MoveCurrentTo(collectionView.CurrentItem);
            }
        }

        private Type TryGetItemType(IEnumerable collection)
        {
            Type result = null;
            if (collection != null)
            {
                try
                {
                    // Arrays and non-generic collections have no generic arguments and give null;
                    // Dictionary<string, int> would give string.
                    Type[] types = collection.GetType().GenericTypeArguments;
                    if (types.Length > 0)
                    {
                        result = types[0];
                    }
                }
                catch
                {
                    result = null;
                }
            }
            return result;
        }
        private void InternalNotifyCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            // When the source notifies, its event already reached subscribers through
            // SourceOnCollectionChanged, and raising here would report the change twice; otherwise
            // the event is raised and the base view is told the source changed.
            if (!_supportNotify)
            {
                CollectionChanged?.Invoke(this, args);
                OnSourceCollectionChanged(this, args);
            }
        }

        private void InternalOnCollectionChanged(object sender, Windows.Foundation.Collections.IVectorChangedEventArgs @event)
        {
        }

        private IEditableCollectionView EditableCollectionView
        {
            get
            {
                // Null when the source lacks IEditableCollectionView, which moves item creation
                // onto the reflection path.
                return base.SourceCollection as IEditableCollectionView;
            }
        }

        private bool HasNewItemPlaceholder
        {
            get
            {
                return false;
            }
        }

        public new bool MoveCurrentToPosition(int position)
        {
            return base.MoveCurrentToPosition(position);
        }

        internal IList SourceList
        {
            get
            {
                return base.ExposedList;
            }
        }
        internal ICollectionView CollectionView
        {
            get
            {
                // A source that already is an ICollectionView is used directly; anything else is
                // wrapped in a new library view over the same source.
                if (_collectionView == null)
                {
                    _collectionView = base.SourceCollection as ICollectionView;
                    if (_collectionView != null)
                    {
                        return _collectionView;
                    }
                    _collectionView = new C1.Xaml.C1CollectionView(base.SourceCollection);
                }
                return _collectionView;
            }
        }

        internal object CreateItem()
        {
            // AddNew on an editable source both creates the item and opens a pending add, which
            // AddItem later commits.
            object newItem = EditableCollectionView?.AddNew();
            if (newItem == null)
            {
                if (CurrentItemType == null)
                {
                    return null;
                }
                return TypeEx.New(CurrentItemType);
            }
            return newItem;
        }

        internal bool CanCreateItem()
        {
            if (EditableCollectionView != null)
            {
                // Follows the same split as CreateItem: the editable source decides, otherwise the
                // item type needs a public parameterless constructor.
                return EditableCollectionView.CanAddNew;
            }
            else
            {
                return CurrentItemType?.GetDefaultPublicCtor()!=null;
            }
        }
        internal int AddItem(object newItem)
        {
            int index = -1;
            if (newItem == null)
            {
                return index;
            }
            // The editable source already holds the new item, so it is committed and its index is
            // taken as the last position, e.g. 4 after committing into a list that then has 5
            // items.
            if (EditableCollectionView != null && EditableCollectionView.IsAddingNew)
            {
                EditableCollectionView.CommitNew();
                index = SourceList.Count - 1;
                if (index >= 0)
                {
                    InternalNotifyCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItem, index));
                }
            }
            else
            {
                IList list = SourceList;
                if (list != null)
                {
                    // IList.Add returns the new index, or -1 when nothing was added; -1 skips the
                    // event and is passed back to the caller.
                    index = list.Add(newItem);
                    if (index >= 0)
                    {
                        InternalNotifyCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItem, index));
                    }
                }
            }
            return index;
        }

        internal void DeleteItem(object currentItem)
        {
            if (currentItem == null)
            {
                return;
            }
            IList list = SourceList;
            if (list == null)
            {
                return;
            }
            // The index is read before removal because the Remove event needs the item's old
            // position.
            int index = list.IndexOf(currentItem);
            list.Remove(currentItem);
            InternalNotifyCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, currentItem, index));
        }
    }
}
