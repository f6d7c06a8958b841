using System;
using System.Collections;

using C1.Data.SchemaObjects;

namespace C1.Data
{
    /// <summary>
    /// Enumerates the items of a <see cref="DataItemList" />.
    /// </summary>
    internal class DataItemEnumerator : System.Collections.IEnumerator
    {
        private DataItemList list;
        /// <summary>
        /// Position starts at -1, so the first MoveNext moves to index 0.
        /// </summary>
        private int position;

        internal DataItemEnumerator(DataItemList list)
        {
            this.list = list;
            this.position = -1;
        }

        /// <summary>
        /// Advances the enumerator to the next element of the collection.
        /// </summary>
        /// <returns>Returns the <see langword="boolean" /> value.</returns>
        public bool MoveNext()
        {
            // There is no version check. If the list grows or shrinks during enumeration, this
            // reads whatever sits at the next position.
            return (++this.position < this.list.Count);
        }

        /// <summary>
        /// Sets the enumerator to its initial position, which is before the first element in the collection.
        /// </summary>
        public void Reset()
        {
            this.position = -1;
        }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                // Before the first MoveNext or past the end, the ArrayList indexer throws
                // ArgumentOutOfRangeException.
                return this.list[this.position];
            }
        }
    }
}
