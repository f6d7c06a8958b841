/*
 * Keeps an ordered list of styles plus a dictionary from each UniqueCode to an index where that
 * code occurs. GetIndex can therefore find a match by lookup instead of a scan, and it returns -1
 * when nothing is cached. Insert, replace, remove and clear are overridden to keep the dictionary
 * in step with positions.
 */
namespace C1.Xaml.Excel
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    internal class XLStyleList : Collection<XLStyle>
    {
        Dictionary<string, int> _cache;

        internal XLStyleList()
        {
            _cache = new Dictionary<string, int>();
        }

        public int GetIndex(string code)
        {
            if (_cache.ContainsKey(code))
                return _cache[code];
            return -1;
        }

        protected override void InsertItem(int index, XLStyle item)
        {
            string code = item.UniqueCode;
            base.InsertItem(index, item);
            // Appending needs no shift. Inserting at 1 into three items moves cached indices 1 and
            // 2 to 2 and 3, and this happens before the new code is cached, so its own index stays
            // put.
            if (index < Count - 1)
                ShiftIndices(index, 1);
            // A code that is already cached keeps its earlier entry.
            if (!_cache.ContainsKey(code))
                _cache.Add(code, index);
        }

        protected override void SetItem(int index, XLStyle item)
        {
            var code = this.Items[index].UniqueCode;
            if (_cache.ContainsKey(code))
                _cache.Remove(code);

            base.SetItem(index, item);
            // If another item already holds this code, the earliest index is kept.
            if (!_cache.ContainsKey(item.UniqueCode) || _cache[item.UniqueCode] > index)
                _cache[item.UniqueCode] = index;
        }

        protected override void RemoveItem(int index)
        {
            string code = this.Items[index].UniqueCode;
            base.RemoveItem(index);
            if (_cache.ContainsKey(code))
                _cache.Remove(code);
            ShiftIndices(index + 1, -1);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _cache.Clear();
        }

        /// <summary>
        /// Adds delta to every cached index at or after start.
        /// </summary>
        void ShiftIndices(int start, int delta)
        {
            // The keys are copied first so that the dictionary is not modified while its own key
            // collection is being enumerated.
            foreach (string k in new List<string>(_cache.Keys))
            {
                if (_cache[k] >= start)
                    _cache[k] += delta;
            }
        }
    }
}
