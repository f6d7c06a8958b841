// The list of a book's cell styles (XF records) that caches the index of each unique style.
// Written after XLFontList (src/C1.ZenraFen_1.cs), which callers use the same way; no part
// declared it.
namespace C1.ZenraFen
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents a collection of XLStyle objects that caches the index of each unique style.
    /// </summary>
    internal class XLStyleList : Collection<XLStyle>
    {
        #region Fields

        /// <summary>
        /// Stores all of added XLStyles and their indeces in the collection.
        /// </summary>
        private Dictionary<string, int> _cache;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XLStyleList"/> class.
        /// </summary>
        internal XLStyleList()
            : base()
        {
            _cache = new Dictionary<string, int>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the index of xlstyle by the indicated unique code.
        /// </summary>
        /// <param name="code">The xlstyle code.</param>
        /// <returns>The index.</returns>
        public int GetIndex(string code)
        {
            // A code missing from the cache gives -1, never an exception.
            if (this._cache.ContainsKey(code))
            {
                return this._cache[code];
            }

            return -1;
        }

        /// <inheritdoc/>
        protected override void InsertItem(int index, XLStyle item)
        {
            string uCode = item.UniqueCode;
            base.InsertItem(index, item);
            // An append (Add) moves no cached index.
            if (index < this.Count - 1)
            {
                this.ShiftIndices(index, 1);
            }
            // Only the first index of a duplicate code is kept, so GetIndex returns the earliest
            // style with that code.
            if (!this._cache.ContainsKey(uCode))
            {
                // Cached indices at or after the insertion point were shifted above.
                this._cache.Add(uCode, index);
            }
        }

        /// <inheritdoc/>
        protected override void SetItem(int index, XLStyle item)
        {
            // The code of the style being replaced is dropped first, because the new style at the
            // same index may have a different code.
            string key = this.Items[index].UniqueCode;
            if (this._cache.ContainsKey(key))
            {
                this._cache.Remove(key);
            }

            base.SetItem(index, item);
            // If another index already holds the new style's code, the earliest index is kept.
            if (!this._cache.ContainsKey(item.UniqueCode) || this._cache[item.UniqueCode] > index)
            {
                this._cache[item.UniqueCode] = index;
            }
        }

        /// <inheritdoc/>
        protected override void RemoveItem(int index)
        {
            // The key is read before base.RemoveItem because afterwards that index no longer holds
            // the removed style.
            string key = this.Items[index].UniqueCode;
            base.RemoveItem(index);
            if (this._cache.ContainsKey(key))
            {
                // Removing the key also drops a duplicate that still lives at another index.
                this._cache.Remove(key);
            }

            this.ShiftIndices(index + 1, -1);
        }

        /// <inheritdoc/>
        protected override void ClearItems()
        {
            base.ClearItems();
            this._cache.Clear();
        }

        /// <summary>
        /// Adds the delta to every cached index that is at or after the start index.
        /// </summary>
        private void ShiftIndices(int start, int delta)
        {
            foreach (string k in new List<string>(this._cache.Keys))
            {
                if (this._cache[k] >= start)
                {
                    this._cache[k] += delta;
                }
            }
        }
        #endregion
    }
}
