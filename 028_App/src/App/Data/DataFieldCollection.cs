/*
 * Presents the column list of a rowset as a read-only collection of DataField objects. Count,
 * IndexOf and both indexers go to the rowset's column list on every call, so the collection holds
 * no copy and always reflects the list as it is now. Enumeration and both CopyTo methods walk the
 * list by position through DataFieldEnumerator, which reads the collection through its integer
 * indexer.
 */
using System;
using System.Collections;

namespace C1.Data
{
    internal class DataFieldEnumerator : IEnumerator
    {
        private DataFieldCollection collection;
        private int position;
        internal DataFieldEnumerator(DataFieldCollection collection)
        {
            this.collection = collection;
            // Starts at -1, before the first field; Current is meaningful only after MoveNext has
            // returned true.
            this.position = -1;
        }

        #region IEnumerator Members

        object IEnumerator.Current
        {
            get
            {
                return this.collection[this.position];
            }
        }

        public bool MoveNext()
        {
            // Advances first, then compares against the live Count, so a list that shrinks during
            // the walk ends the enumeration early.
            return (this.position = this.position + 1) < this.collection.Count;
        }

        public void Reset()
        {
            this.position = -1;
        }

        #endregion
    }

    public class DataFieldCollection : ICollection
    {
        private RowsetBase rowset;
        internal DataFieldCollection(RowsetBase rowset)
        {
            this.rowset = rowset;
        }

        #region ICollection Members

        public int Count
        {
            get
            {
                return rowset.GetColumnList().Count;
            }
        }

        bool System.Collections.ICollection.IsSynchronized
        {
            get
            {
                return false;
            }
        }

        object System.Collections.ICollection.SyncRoot
        {
            get
            {
                // The collection itself serves as the lock object; it reports itself as not
                // synchronized.
                return this;
            }
        }

        void System.Collections.ICollection.CopyTo(Array array, int index)
        {
            IEnumerator ie = ((IEnumerable)this).GetEnumerator();
            while (ie.MoveNext())
            {
                // Writes from index onward; Array.SetValue throws if the array is too short or of
                // an incompatible element type.
                array.SetValue(ie.Current, index++);
            }
        }

        public void CopyTo(DataField[] array, int index)
        {
            IEnumerator ie = ((IEnumerable)this).GetEnumerator();
            while (ie.MoveNext())
            {
                array.SetValue(ie.Current, index++);
            }
        }
        #endregion

        public int IndexOf(String name)
        {
            // Position of the named field in the current column list.
            return rowset.GetColumnList().IndexOfName(name);
        }

        #region IEnumerable Members

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return new DataFieldEnumerator(this);
        }

        #endregion

        public DataField this[int index]
        {
            get
            {
                return this.rowset.GetColumnList().GetItem(index).GetDataField();
            }
        }

        public DataField this[String name]
        {
            get
            {
                return this.rowset.GetColumnList().GetItemByName(name).GetDataField();
            }
        }
    }
}
