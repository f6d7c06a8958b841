// Written for the build from its callers (C1WrapDataCollection, C1VirtualDataCollection and 250's
// C1BindingListDataCollection derive from it), after the older twin
// 023_C1CollectionView/src/C1CollectionViewBase.cs: the base of the data collections, a read-only list
// over an internal list that raises CollectionChanged and PropertyChanged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using C1.Core;

namespace C1.DataCollection
{
    /// <summary>
    /// Base class of the data collections.
    /// </summary>
    public abstract class C1DataCollectionBase<T> : IDataCollection<T>, INotifyPropertyChanged, IDisposable
        where T : class
    {
        public C1DataCollectionBase()
        {
            InternalList = new List<T>();
        }

        public virtual Type GetItemType()
        {
            return TypeEx.GetItemType(this);
        }

        protected internal virtual IReadOnlyList<T> InternalList { get; set; }

        public virtual T this[int index] => InternalList[index];

        public virtual int Count => InternalList.Count;

        public virtual int IndexOf(T item)
        {
            return InternalList.IndexOf(item);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        protected virtual void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
