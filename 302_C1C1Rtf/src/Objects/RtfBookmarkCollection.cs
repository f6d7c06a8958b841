/*
 * Keeps bookmarks in order in a list, with a name-to-index map for lookup by name. Start bookmarks
 * are stored. An end bookmark given to Add, Insert or the setter is never stored: Validate links
 * it to the stored start of the same name through their Pair properties. Insert, RemoveAt and
 * Remove keep the map's indexes in step with list positions. A second stored item with an existing
 * name overwrites that name's map entry, while both items stay in the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.C1Rtf.Objects
{
    public class RtfBookmarkCollection : IEnumerable
    {
        private List<RtfBookmark> _list;
        /// <summary>
        /// Name to position in _list; any change of positions must shift these values.
        /// </summary>
        private Dictionary<string, int> _hash;

        #region ** object creator

        internal RtfBookmarkCollection()
        {
            _list = new List<RtfBookmark>();
            _hash = new Dictionary<string, int>();
        }

        #endregion

        #region ** interface implementations

        // IEnumerable
        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion

        #region ** object model

        public int Count
        {
            get { return _list.Count; }
        }

        public virtual RtfBookmark this[int index]
        {
            get { return _list[index]; }
            set
            {
                // For an end bookmark Validate pairs it and returns false, so the slot is left
                // unchanged.
                if (_list[index] != value && this.Validate(value))
                {
                    // the replaced bookmark's name no longer maps to this index
                    _hash.Remove(_list[index].Name);
                    _hash[value.Name] = index;
                    _list[index] = value;
                }
            }
        }

        public virtual RtfBookmark this[string name]
        {
            get { return _hash.ContainsKey(name) ? _list[_hash[name]] : null; }
        }

        public int Add(RtfBookmark obj)
        {
            // Validate throws for an end with no start, so this lookup finds the start. Example:
            // adding End("a") after Start("a") was stored at index 3 pairs them and returns 3.
            if (!this.Validate(obj))
                return _hash[obj.Name];

            int index = _list.Count;
            _list.Add(obj);
            _hash[obj.Name] = index;
            return index;
        }

        public void Clear()
        {
            _list.Clear();
            _hash.Clear();
        }

        public bool Contains(RtfBookmark obj)
        {
            return _list.Contains(obj);
        }

        public bool Contains(string name)
        {
            return _hash.ContainsKey(name);
        }

        public int IndexOf(RtfBookmark obj)
        {
            return _list.IndexOf(obj);
        }

        public int IndexOf(string name)
        {
            return _hash.ContainsKey(name) ? _hash[name] : -1;
        }

        /// <summary>
        /// The name map is updated here, so indexes past the insertion point are shifted.
        /// </summary>
        public void Insert(int index, RtfBookmark obj)
        {
            if (this.Validate(obj))
            {
                _list.Insert(index, obj);
                // Shifting first matters: done after the new entry is written, it would push that
                // entry's own index to index + 1.
                ShiftIndexes(index, 1);
                _hash[obj.Name] = index;
            }
        }

        public void Remove(RtfBookmark obj)
        {
            // Removing by name drops the map entry even if obj was not in the list. Later map
            // indexes are shifted.
            int index = _list.IndexOf(obj);
            if (index >= 0)
                RemoveAt(index);
            else
                _hash.Remove(obj.Name);
        }

        public void RemoveAt(int index)
        {
            // The name is read before the item leaves the list. Later indexes drop by one:
            // removing index 1 of [a, b, c] turns c's 2 into 1.
            _hash.Remove(_list[index].Name);
            _list.RemoveAt(index);
            ShiftIndexes(index + 1, -1);
        }

        #endregion

        #region ** object operations

        private void ShiftIndexes(int from, int delta)
        {
            // Keys are copied to a list first so the map's values can be changed inside the loop.
            foreach (string key in new List<string>(_hash.Keys))
                if (_hash[key] >= from)
                    _hash[key] += delta;
        }

        /// <summary>
        /// Returns true for any item to be stored. An end must match a stored start, and neither
        /// may be paired yet, else FormatException. Pairing happens as a side effect, so a second
        /// call with the same end throws.
        /// </summary>
        private bool Validate(RtfBookmark value)
        {
            if (value is RtfBookmarkEnd)
            {
                if (!_hash.ContainsKey(value.Name))
                    throw new FormatException("Try add end bookmark without start bookmark.");

                int index = _hash[value.Name];
                RtfBookmarkStart start = (RtfBookmarkStart)_list[index];

                if (start.Pair != null || value.Pair != null)
                    throw new FormatException("Try add end bookmark some once.");

                start.Pair = (RtfBookmarkEnd)value;
                value.Pair = start;

                return false;
            }

            return true;
        }

        #endregion
    }
}
