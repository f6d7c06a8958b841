using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using C1.Core;

namespace C1.CollectionView
{
    /// <summary>
    /// Base for read-only views. It tracks a current position, starting at -1 for no current item,
    /// and shifts that position as items are added or removed before it.
    /// </summary>
    public abstract class C1ReadOnlyCollectionViewBase<T> : ICollectionView<T>, IReadOnlyList<T> where T : class
    {
        public C1ReadOnlyCollectionViewBase()
        {
            InternalList = new List<T>();
            CurrentPosition = -1;
        }

        //--------------------------------------------------------------------------
        #region ** Data sources

        // Returns the type of the item of current CollectionView.
        public virtual Type GetItemType()
        {
            // This is always IEnumerable, so this always delegates to the extension and never
            // reaches the null return.
            var collectionView = this as IEnumerable;
            if (collectionView != null)
            {
                return collectionView.GetItemType();
            }

            return null;
        }

        // Gets or sets the internal data source.
        internal protected virtual IReadOnlyList<T> InternalList { get; set; }

        #endregion ** Data sources

        //--------------------------------------------------------------------------
        #region ** IReadOnlyList, IReadOnlyCollection

        // Gets the item with given index.
        public virtual T this[int index]
        {
            // Throws for an index outside 0 to Count - 1. This includes -1.
            get { return InternalList[index]; }
        }

        // Gets the total number of items.
        public int Count
        {
            get { return InternalList.Count; }
        }

        #endregion ** IReadOnlyList, IReadOnlyCollection

        //--------------------------------------------------------------------------
        #region ** CollectionChanged

        // Occurs when the collection changed.
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        // Index of the specified item.
        public int IndexOf(T item)
        {
            return InternalList.IndexOf<T>(item);
        }

        // Returns an enumerator that iterates through the collection.
        public IEnumerator<T> GetEnumerator()
        {
            return InternalList.GetEnumerator();
        }

        //Returns an enumerator that iterates through the collection.
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        // Raises the 'CollectionChanged' event. 
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // adjust currency
                    if (e.NewStartingIndex <= CurrentPosition)
                    {
                        CurrentPosition += e.NewItems.Count;
                        OnCurrentChanged(new EventArgs());
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // adjust currency
                    if (e.OldStartingIndex <= CurrentPosition)
                    {
                        CurrentPosition -= e.OldItems.Count;
                        OnCurrentChanged(new EventArgs());
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // adjust currency
                    CurrentPosition = Math.Min(Count - 1, CurrentPosition);
                    OnCurrentChanged(new EventArgs());
                    break;
            }

            if (CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }

        #endregion ** CollectionChanged

        //--------------------------------------------------------------------------
        #region ** PropertyChanged

        // Occurs when a property value changed.
        public event PropertyChangedEventHandler PropertyChanged;

        // Call 'PropertyChanged'.
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion ** PropertyChanged

        //--------------------------------------------------------------------------

        #region ** ISupportCurrency

        // Gets the position of the current item in the view. Return -1 if there is no current item, or if the view is empty.
        public int CurrentPosition { get; internal set; }

        // Gets the current item in the view. Return null if there is no current item, or if the view is empty. 
        public T CurrentItem
        {
            get
            {
                return CurrentPosition >= 0 ? this[CurrentPosition] : default(T);
            }
            set
            {
                MoveCurrentTo(value);
            }
        }

        // Sets the item at the specified position in the view as the current item.
        public bool MoveCurrentToPosition(int position)
        {
            if (position < 0 || position >= Count)
            {
                // An index outside the view throws instead of clearing currency. To reach -1, this
                // path is not available.
                throw new ArgumentOutOfRangeException("index");
            }

            var e = new CancelEventArgs();
            // Handlers can set Cancel to veto the move. The method then returns false and the
            // position is unchanged.
            OnCurrentChanging(e);

            if (!e.Cancel)
            {
                CurrentPosition = position;
                OnCurrentChanged(new EventArgs());
                return true;
            }
            return false;
        }

        // Sets the specified item to be the current item in the view.
        public bool MoveCurrentTo(T item)
        {
            int position = this.IndexOf(item);
            // An item not in the view returns false and changes nothing.
            return position >= 0 && MoveCurrentToPosition(position);
        }

        // Sets the first item in the view as the current item.
        public bool MoveCurrentToFirst()
        {
            return Count > 0 && MoveCurrentToPosition(0);
        }

        // Sets the last item in the view as the current item. 
        public bool MoveCurrentToLast()
        {
            return Count > 0 && MoveCurrentToPosition(Count - 1);
        }

        // Sets the previous item in the view as the current item.
        public bool MoveCurrentToPrevious()
        {
            if (Count > 0)
            {
                // With no current item, "previous" starts at the first item instead of returning
                // false.
                int index = CurrentPosition < 0 ? 0 : CurrentPosition - 1;
                if (index >= 0)
                {
                    return MoveCurrentToPosition(index);
                }
            }
            return false;
        }

        // Sets the next item in the view as the current item.
        public bool MoveCurrentToNext()
        {
            if (Count > 0)
            {
                // With no current item, "next" selects the first item. At the last item it returns
                // false without raising events.
                int index = CurrentPosition < 0 ? 0 : CurrentPosition + 1;
                if (index < Count)
                {
                    return MoveCurrentToPosition(index);
                }
            }
            return false;
        }

        // Occurs before the current item changes. 
        public event EventHandler<CancelEventArgs> CurrentChanging;

        // Occurs after the current item has changed.
        public event EventHandler CurrentChanged;

        // Raises the CurrentChanging event. 
        protected virtual void OnCurrentChanging(CancelEventArgs e)
        {
            if (CurrentChanging != null)
            {
                CurrentChanging(this, e);
            }
        }

        // Raises the CurrentChanged event.
        protected virtual void OnCurrentChanged(EventArgs e)
        {
            if (CurrentChanged != null)
            {
                CurrentChanged(this, e);
            }
        }

        #endregion ** ISupportCurrency
    }
}
