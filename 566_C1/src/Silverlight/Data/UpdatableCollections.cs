/*
 * Lets callers batch changes to an observable collection. Nested BeginUpdate calls raise a
 * counter, CollectionChanged events are dropped while it is above zero, and the EndUpdate that
 * brings it back to zero raises one Reset. The named subclass adds case-insensitive lookup by
 * Name, and its Contains and string indexer both go through the virtual IndexOf.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace C1.Silverlight.Data
{
    internal class UpdatableCollection<T> : ObservableCollection<T> 
    {
        private byte _lockUpdate;

        public virtual void BeginUpdate()
        {
            // The counter saturates at 255: after 256 BeginUpdate calls, the 255th EndUpdate
            // already raises Reset and the last one is ignored.
            if (_lockUpdate < 255)
                _lockUpdate++;
        }

        public virtual void EndUpdate()
        {
            // An EndUpdate with no matching BeginUpdate does nothing.
            if (_lockUpdate > 0)
            {
                _lockUpdate--;

                if (_lockUpdate == 0)
                {
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }
        }

        public bool Updating
        {
            get { return _lockUpdate > 0; }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Individual changes made during an update are not reported; listeners only see the
            // final Reset.
            if (!Updating)
                base.OnCollectionChanged(e);
        }
    }


    internal class NamedObjectCollection<T> : UpdatableCollection<T> where T : NamedObject, new()
    {
        /// <summary>
        /// Adds to the collection with the specified column name.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <returns></returns>
        public T Add(string name)
        {
            var result = new T
            {
                Name = name
            };
            Add(result);
            return result;
        }

        public bool Contains(string name)
        {
            return IndexOf(name) > -1;
        }

        /// <summary>
        /// Returns the index of the object with the specified name. If none is found, returns -1.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <returns></returns>
        public virtual int IndexOf(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (string.Compare(name, this[i].Name, StringComparison.OrdinalIgnoreCase) == 0)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns the column with the specified name.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <returns></returns>
        public T this[string name]
        {
            get
            {
                var index = IndexOf(name);
                // A missing name yields default(T), which is null because T is a NamedObject
                // class.
                return index > -1 ? this[index] : default(T);
            }
            set
            {
                var index = IndexOf(name);
                // An unknown name gives index -1, which the base indexer rejects with
                // ArgumentOutOfRangeException.
                this[index] = value;
            }
        }
    }
}
