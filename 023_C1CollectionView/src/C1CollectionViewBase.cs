/*
 * Base for the collection views: a list of items plus a current position, where -1 means no
 * current item. The indexer, Count and IndexOf read InternalList, which subclasses may replace,
 * while enumeration and CurrentItem go through the virtual indexer. OnCollectionChanged moves the
 * current position to follow inserts, removals and resets before it raises CollectionChanged.
 * Every MoveCurrent method funnels into MoveCurrentToPosition, which a CurrentChanging handler can
 * cancel.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace C1.CollectionView
{
    public abstract class C1CollectionViewBase<T> : ICollectionView<T>
        where T : class
    {
        public C1CollectionViewBase()
        {
            this.InternalList = new List<T>();
            // Starts with no current item.
            this.CurrentPosition = -1;
        }

        public virtual Type GetItemType()
        {
            return C1.Core.TypeEx.GetItemType(this);
        }

        protected internal virtual IReadOnlyList<T> InternalList
        {
            get;
            set;
        }

        public virtual T this[int index]
        {
            get
            {
                return InternalList[index];
            }
        }

        public virtual int Count
        {
            get
            {
                return InternalList.Count;
            }
        }

        #region INotifyCollectionChanged
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        #endregion

        public virtual int IndexOf(T item)
        {
            return InternalList.IndexOf(item);
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // An add or remove at or before the current position shifts it by the count.
                    // With current 5, inserting 2 at index 3 gives 7, and removing 2 at index 3
                    // gives 3. Replace and Move leave the position alone.
                    if (e.NewStartingIndex <= CurrentPosition)
                    {
                        CurrentPosition += e.NewItems.Count;
                        OnCurrentChanged(new EventArgs());
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (e.OldStartingIndex <= CurrentPosition)
                    {
                        CurrentPosition -= e.OldItems.Count;
                        OnCurrentChanged(new EventArgs());
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Clamps to the new last index, so an emptied list gives -1; CurrentChanged
                    // fires even when the position did not change.
                    CurrentPosition = Math.Min(Count - 1, CurrentPosition);
                    OnCurrentChanged(new EventArgs());
                    break;
            }
            // Listeners receive CollectionChanged only after the position update and
            // CurrentChanged.
            if (CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region IEnumerable
        public IEnumerator<T> GetEnumerator()
        {
            return GetItems().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Reads through this[i] and checks Count again on each step, so an overriding indexer,
        /// such as a lazy-loading one, runs for every item enumerated.
        /// </summary>
        IEnumerable<T> GetItems()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }
        #endregion

        #region ISupportCurrency
        public int CurrentPosition
        {
            get;
            internal set;
        }

        public T CurrentItem
        {
            get
            {
                // Reads through the virtual indexer, so a subclass indexer runs here too.
                if (CurrentPosition >= 0)
                    return this[CurrentPosition];
                return null;
            }
            set
            {
                MoveCurrentTo(value);
            }
        }

        /// <summary>
        /// Accepts -1, which clears the current item, up to Count - 1 and throws otherwise. It
        /// returns false without moving when a CurrentChanging handler sets Cancel.
        /// </summary>
        public bool MoveCurrentToPosition(int position)
        {
            if (position < -1 || position >= Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            var args = new CancelEventArgs();
            OnCurrentChanging(args);
            if (!args.Cancel)
            {
                CurrentPosition = position;
                OnCurrentChanged(new EventArgs());
                return true;
            }
            return false;
        }

        public bool MoveCurrentTo(T item)
        {
            int index = IndexOf(item);
            // The index goes straight to MoveCurrentToPosition, so an index of -1 clears the
            // current item.
            return index >= -1 && MoveCurrentToPosition(index);
        }

        public bool MoveCurrentToFirst()
        {
            return Count > 0 && MoveCurrentToPosition(0);
        }

        public bool MoveCurrentToLast()
        {
            return Count > 0 && MoveCurrentToPosition(Count - 1);
        }

        public bool MoveCurrentToPrevious()
        {
            if (Count > 0)
            {
                // With no current item, both Previous and Next move to 0; from 0, Previous
                // computes -1 and returns false without moving.
                int position = CurrentPosition < 0 ? 0 : CurrentPosition - 1;
                if (position >= 0)
                    return MoveCurrentToPosition(position);
            }
            return false;
        }

        public bool MoveCurrentToNext()
        {
            if (Count > 0)
            {
                int position = CurrentPosition < 0 ? 0 : CurrentPosition + 1;
                // From the last item the next position equals Count, so nothing moves and false is
                // returned.
                if (position < Count)
                    return MoveCurrentToPosition(position);
            }
            return false;
        }

        public event EventHandler<CancelEventArgs> CurrentChanging;
        public event EventHandler CurrentChanged;

        protected virtual void OnCurrentChanging(CancelEventArgs e)
        {
            if (CurrentChanging != null)
            {
                CurrentChanging(this, e);
            }
        }

        protected virtual void OnCurrentChanged(EventArgs e)
        {
            if (CurrentChanged != null)
            {
                CurrentChanged(this, e);
            }
        }
        #endregion
    }
}
