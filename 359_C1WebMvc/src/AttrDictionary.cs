/*
 * A string-keyed dictionary that matches keys case-insensitively (ordinal) by wrapping an inner
 * Dictionary and forwarding every IDictionary, ICollection and IEnumerable member to it. Only the
 * indexer getter behaves differently: for a missing key it returns default(TValue) and does not
 * throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Web.Mvc
{
    class AttrDictionary<TValue> : IDictionary<string, TValue>
    {
        #region private fields
        /// <summary>
        /// Because of OrdinalIgnoreCase, "Width" and "width" are the same key. Setting one replaces
        /// the other, and calling Add with the second throws because the key already exists.
        /// </summary>
        private readonly IDictionary<string, TValue> _innerDic = new Dictionary<string, TValue>(StringComparer.OrdinalIgnoreCase);
        #endregion

        #region public properties 
        public TValue this[string key]
        {
            get
            {
                // A missing key yields default(TValue), such as null for a reference type or 0 for
                // int. This costs two lookups on a hit.
                if (!_innerDic.ContainsKey(key))
                {
                    return default(TValue);
                }
                return _innerDic[key];
            }
            set
            {
                // Adds the key or replaces the existing value under any casing, whereas Add throws
                // on a duplicate.
                _innerDic[key] = value;
            }
        }
        #endregion
        #region IDictionary implement

        #region IDictionary
        public void Add(string key, TValue value)
        {
            // Throws ArgumentException when the key already exists, even if its casing differs.
            _innerDic.Add(key, value);
        }

        public bool ContainsKey(string key)
        {
            return _innerDic.ContainsKey(key);
        }

        public ICollection<string> Keys
        {
            get { return _innerDic.Keys; }
        }

        public bool Remove(string key)
        {
            return _innerDic.Remove(key);
        }

        /// <summary>
        /// Lets callers tell a missing key from a stored default value, which the indexer getter
        /// cannot do.
        /// </summary>
        public bool TryGetValue(string key, out TValue value)
        {
            return _innerDic.TryGetValue(key, out value);
        }

        public ICollection<TValue> Values
        {
            get { return _innerDic.Values; }
        }
        #endregion

        #region ICollection
        public void Add(KeyValuePair<string, TValue> item)
        {
            // Goes through the same case-insensitive comparer, so a duplicate key in any casing
            // throws here too.
            _innerDic.Add(item);
        }

        public void Clear()
        {
            _innerDic.Clear();
        }

        public bool Contains(KeyValuePair<string, TValue> item)
        {
            return _innerDic.Contains(item);
        }

        public void CopyTo(KeyValuePair<string, TValue>[] array, int arrayIndex)
        {
            _innerDic.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _innerDic.Count; }
        }

        public bool IsReadOnly
        {
            // The inner Dictionary is writable, so this reports false.
            get { return _innerDic.IsReadOnly; }
        }

        public bool Remove(KeyValuePair<string, TValue> item)
        {
            return _innerDic.Remove(item);
        } 
        #endregion

        #region IEnumerable
        public IEnumerator<KeyValuePair<string, TValue>> GetEnumerator()
        {
            return _innerDic.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _innerDic.GetEnumerator();
        } 
        #endregion
        #endregion
    }
}
