/*
 * Enumerates a C1OrderedSet by position. MoveNext advances an index while it is below the set's
 * Count, and Current maps that index to a value through the set's indexer.
 */
using System;
using System.Collections.Generic;

namespace C1.WPF.Core
{
    internal class OrderedSetEnumerator : IEnumerator<int>
    {
        private C1OrderedSet _set;
        /// <summary>
        /// -1 marks the position before the first element; Current returns -1 there.
        /// </summary>
        private int _current = -1;

        public OrderedSetEnumerator(C1OrderedSet set)
        {
            this._set = set;
        }

        #region IEnumerator Members

        public int Current
        {
            get
            {
                if (this._current >= 0)
                {
                    return this._set[this._current];
                }
                return -1;
            }
        }

        public void Dispose()
        {
        }

        object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            // Count is recomputed on every call, so the bound follows the set if it changes during
            // enumeration.
            if (_current + 1 < this._set.Count)
            {
                this._current++;
                return true;
            }
            return false;
        }

        public void Reset()
        {
            this._current = -1;
        }
        #endregion
    }
}
