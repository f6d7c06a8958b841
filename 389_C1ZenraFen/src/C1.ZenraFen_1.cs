namespace C1.ZenraFen
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents a collection of XLFont objects that caches the index of each unique font.
    /// </summary>
    internal class XLFontList : Collection<XLFont>
    {
        #region Fields

        /// <summary>
        /// Stores all of added XLFonts and their indeces in the collection.
        /// </summary>
        private Dictionary<string, int> _cache;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XLFontList"/> class.
        /// </summary>
        internal XLFontList()
            : base()
        {
            _cache = new Dictionary<string, int>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the index of xlfont by the indicated unique code.
        /// </summary>
        /// <param name="code">The xlfont code.</param>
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
        protected override void InsertItem(int index, XLFont item)
        {
            string uCode = item.UniqueCode;
            base.InsertItem(index, item);
            // An append (Add) moves no cached index.
            if (index < this.Count - 1)
            {
                this.ShiftIndices(index, 1);
            }
            // Only the first index of a duplicate code is kept, so GetIndex returns the earliest
            // font with that code.
            if (!this._cache.ContainsKey(uCode))
            {
                // Cached indices at or after the insertion point were shifted above.
                this._cache.Add(uCode, index);
            }
        }

        /// <inheritdoc/>
        protected override void SetItem(int index, XLFont item)
        {
            // The code of the font being replaced is dropped first, because the new font at the
            // same index may have a different code.
            string key = this.Items[index].UniqueCode;
            if (this._cache.ContainsKey(key))
            {
                this._cache.Remove(key);
            }

            base.SetItem(index, item);
            // If another index already holds the new font's code, the earliest index is kept.
            if (!this._cache.ContainsKey(item.UniqueCode) || this._cache[item.UniqueCode] > index)
            {
                this._cache[item.UniqueCode] = index;
            }
        }

        /// <inheritdoc/>
        protected override void RemoveItem(int index)
        {
            // The key is read before base.RemoveItem because afterwards that index no longer holds
            // the removed font.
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
