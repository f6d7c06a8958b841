using System.Collections.Generic;

namespace C1.FenleVel.Serialization
{
    // Written from its caller (DocumentInfo's SerializeUserData, the element its user data is stored under): a view of
    // a text dictionary that is handed to the serializer and copied back from it.

    /// <summary>Holds the entries of a text dictionary for its serialization.</summary>
    internal class StringDictionarySerilizer
    {
        private readonly Dictionary<string, string> _items;

        public StringDictionarySerilizer(Dictionary<string, string> items)
        {
            _items = items;
        }

        /// <summary>Adds the held entries to the target (an entry under a key the target holds replaces its value).</summary>
        public void CopyTo(Dictionary<string, string> target)
        {
            foreach (KeyValuePair<string, string> item in _items)
                target[item.Key] = item.Value;
        }
    }
}
