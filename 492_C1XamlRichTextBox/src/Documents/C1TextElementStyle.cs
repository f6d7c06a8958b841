using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents
#else
namespace C1.WPF.RichTextBox.Documents
#endif
{
    /// <summary>
    /// Settings are stored encoded and handed back decoded; equality compares the stored encoded
    /// values, so two styles match only if every key and encoded value match.
    /// </summary>
    public class C1TextElementStyle : IDictionary<StyleProperty, object>, IDictionary
    {
        private Dictionary<StyleProperty, object> _dictionary;

        public C1TextElementStyle()
        {
            _dictionary = new Dictionary<StyleProperty, object>();
        }

        public C1TextElementStyle(C1TextElementStyle style)
        {
            // Copies the stored values as they are, so nothing is encoded a second time.
            _dictionary = new Dictionary<StyleProperty, object>(style._dictionary);
        }

        /// <summary>
        /// Exposes the stored encoded values, not decoded ones.
        /// </summary>
        internal Dictionary<StyleProperty, object> CodedDictionary
        {
            get { return _dictionary; }
        }

        private static object Encode(StyleProperty prop, object value)
        {
            if (prop.Encode == null) return value;
            return prop.Encode(value);
        }

        private static object Decode(StyleProperty prop, object value)
        {
            if (prop.Decode == null) return value;
            return prop.Decode(value);
        }

        public void Add(C1TextElementStyle style)
        {
            // Values are already encoded, so they are copied without Encode; a setting present in
            // both styles takes the incoming value.
            foreach (var kv in style._dictionary)
            {
                _dictionary[kv.Key] = kv.Value;
            }
        }

        public void Add(StyleProperty key, object value)
        {
            // Throws if the key is already present, unlike the indexer, which overwrites.
            _dictionary.Add(key, Encode(key, value));
        }

        public bool ContainsKey(StyleProperty key)
        {
            return _dictionary.ContainsKey(key);
        }

        public ICollection<StyleProperty> Keys
        {
            get { return _dictionary.Keys; }
        }

        public bool Remove(StyleProperty key)
        {
            return _dictionary.Remove(key);
        }

        public bool TryGetValue(StyleProperty key, out object value)
        {
            object v;
            if (_dictionary.TryGetValue(key, out v))
            {
                value = Decode(key, v);
                return true;
            }
            value = null;
            return false;
        }

        public ICollection<object> Values
        {
            // Builds a new decoded list on each call; changes to it do not reach the style.
            get { return _dictionary.Select(kv => Decode(kv.Key, kv.Value)).ToList(); }
        }

        public object this[StyleProperty key]
        {
            get { return Decode(key, _dictionary[key]); }
            set { _dictionary[key] = Encode(key, value); }
        }

        public void Add(KeyValuePair<StyleProperty, object> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            _dictionary.Clear();
        }

        public bool Contains(KeyValuePair<StyleProperty, object> item)
        {
            // Encodes the probe value so it can be compared with the stored encoded value.
            return _dictionary.Contains(new KeyValuePair<StyleProperty, object>(item.Key, Encode(item.Key, item.Value)));
        }

        public void CopyTo(KeyValuePair<StyleProperty, object>[] array, int arrayIndex)
        {
            var enumerator = GetEnumerator();
            // Count bounds the loop, so no more than Count entries are written from arrayIndex on.
            for (int i = 0; i < Count && enumerator.MoveNext(); i++)
            {
                array.SetValue(enumerator.Current, arrayIndex + i);
            }
        }

        public int Count
        {
            get { return _dictionary.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(KeyValuePair<StyleProperty, object> item)
        {
            // Removes by key alone; the value in the pair is not compared.
            return _dictionary.Remove(item.Key);
        }

        public IEnumerator<KeyValuePair<StyleProperty, object>> GetEnumerator()
        {
            return Enumerate().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Enumerate().GetEnumerator();
        }

        public void CopyTo(Array array, int index)
        {
            var enumerator = GetEnumerator();
            for (int i = 0; i < Count && enumerator.MoveNext(); i++)
            {
                array.SetValue(enumerator.Current, index + i);
            }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return null; }
        }

        void IDictionary.Add(object key, object value)
        {
            Add((StyleProperty)key, value);
        }

        public bool Contains(object key)
        {
            return ((IDictionary)_dictionary).Contains(key);
        }

        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            // Copies the decoded entries into a new dictionary, so the enumerator sees a snapshot.
            return Enumerate().ToDictionary(kv => kv.Key, kv => kv.Value).GetEnumerator();
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        ICollection IDictionary.Keys
        {
            get { return _dictionary.Keys; }
        }

        public void Remove(object key)
        {
            ((IDictionary)_dictionary).Remove(key);
        }

        ICollection IDictionary.Values
        {
            get { return _dictionary.Select(kv => Decode(kv.Key, kv.Value)).ToList(); }
        }

        public object this[object key]
        {
            get { return Decode((StyleProperty)key, _dictionary[(StyleProperty)key]); }
            set { _dictionary[(StyleProperty)key] = Encode((StyleProperty)key, value); }
        }

        /// <summary>
        /// Compares raw encoded values with Object.Equals, so a decoded form never takes part.
        /// </summary>
        public override bool Equals(object obj)
        {
            var style = obj as C1TextElementStyle;
            if (style == null || style.Count != this.Count) return false;
            foreach (var kv in _dictionary)
            {
                object value;
                if (!style._dictionary.TryGetValue(kv.Key, out value) || !Object.Equals(value, kv.Value)) return false;
            }
            return true;
        }

        /// <summary>
        /// A constant hash keeps equal styles consistent with Equals, but all styles fall into one
        /// bucket when hashed.
        /// </summary>
        public override int GetHashCode()
        {
            // NOTE: this is much faster than hashing the dictionary entries
            return 0;
        }

        public static bool operator ==(C1TextElementStyle style1, C1TextElementStyle style2)
        {
            // Object.Equals handles null on either side before calling the overridden Equals.
            return Object.Equals(style1, style2);
        }

        public static bool operator !=(C1TextElementStyle style1, C1TextElementStyle style2)
        {
            return !(style1 == style2);
        }

        private IEnumerable<KeyValuePair<StyleProperty, object>> Enumerate()
        {
            // Decoding is deferred, so each enumeration decodes again.
            return _dictionary.Select(kv => new KeyValuePair<StyleProperty, object>(kv.Key, Decode(kv.Key, kv.Value)));
        }
    }
}
