namespace C1.Xaml.Excel
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Keeps a map from each style's UniqueCode to its index, so GetIndex avoids a linear scan; the
    /// map is updated by the collection overrides.
    /// </summary>
    internal class XLStyleList : Collection<XLStyle>
    {
        Dictionary<string, int> _cache;

        internal XLStyleList()
        {
            _cache = new Dictionary<string, int>();
        }

        /// <summary>
        /// Returns -1 when no style has this code.
        /// </summary>
        public int GetIndex(string code)
        {
            if (_cache.ContainsKey(code))
                return _cache[code];
            return -1;
        }

        /// <summary>
        /// Indexes stored in the cache are not shifted when an item is inserted before them.
        /// </summary>
        protected override void InsertItem(int index, XLStyle item)
        {
            string code = item.UniqueCode;
            base.InsertItem(index, item);
            // When codes repeat, the first entry added keeps the cache slot.
            if (!_cache.ContainsKey(code))
                _cache.Add(code, index);
        }

        protected override void SetItem(int index, XLStyle item)
        {
            // The outgoing item's code is read before SetItem overwrites it.
            var code = this.Items[index].UniqueCode;
            if (_cache.ContainsKey(code))
                _cache.Remove(code);

            base.SetItem(index, item);
            // Add throws if another item already holds this code.
            _cache.Add(item.UniqueCode, index);
        }

        protected override void RemoveItem(int index)
        {
            string code = this.Items[index].UniqueCode;
            base.RemoveItem(index);
            if (_cache.ContainsKey(code))
                _cache.Remove(code);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _cache.Clear();
        }
    }
}
