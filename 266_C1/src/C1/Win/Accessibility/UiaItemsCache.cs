/*
 * Maps arbitrary objects to UiaItem instances so a lookup for the same object returns the same
 * item. Adding a new key also sweeps out entries whose initialized parent no longer lists them as
 * children. Turning Enabled off empties the map.
 */
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.Accessibility
{
    /// <summary>
    /// Represents storage for UiaItems (used in UIA tree implementations).
    /// </summary>
    public class UiaItemsCache
    {
        private Dictionary<object, UiaItem> _dictionary = new Dictionary<object, UiaItem>();
        private bool _initialized = true;

        internal int ItemCount
        {
            get { return _dictionary.Count; }
        }

        internal bool Enabled
        {
            get { return _initialized; }
            set
            {
                _initialized = value;
                if (!_initialized) _dictionary.Clear();
            }
        }

        private void DelistItems()
        {
            // Keys are collected with ToList before any removal, because removing from a
            // Dictionary while enumerating it throws. Items with a parent that is not yet
            // Initialized are kept.
            foreach (var key in _dictionary
                .Where(item => item.Value.ParentItem != null && item.Value.ParentItem.Initialized && !item.Value.ParentItem.ChildItems.Contains(item.Value))
                .Select(item => item.Key)
                .ToList())
            {
                _dictionary.Remove(key);
            }
        }

        internal void AddOrUpdate(object obj, UiaItem item)
        {
            if (obj == null) return;

            var hadObj = _dictionary.ContainsKey(obj);
            _dictionary[obj] = item;
            // Only a new key triggers the sweep. Replacing the item for an existing key skips it.
            if (!hadObj) DelistItems();
        }

        internal UiaItem GetItem(object obj)
        {
            if (obj == null || !_dictionary.ContainsKey(obj)) return null;
            return _dictionary[obj] as UiaItem;
        }

        internal object FindKey(UiaItem item)
        {
            // This is a linear scan. With no match, FirstOrDefault yields a default pair, so the
            // result is null.
            return _dictionary.FirstOrDefault(x => x.Value == item).Key;
        }

        internal void RemoveItem(object obj)
        {
            _dictionary.Remove(obj);
        }
    }
}
