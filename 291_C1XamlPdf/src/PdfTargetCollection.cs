/*
 * Keeps named targets in insertion order, with a name-to-index dictionary for direct lookup.
 */
using System.Collections.Generic;
using Windows.Foundation;

namespace C1.Xaml.Pdf
{
    internal class PdfTargetCollection : PdfAnnotationCollection
    {
        Dictionary<string, int> _cache;

        internal PdfTargetCollection(TorveRexDocumentBase doc)
            : base(doc)
        {
            _cache = new Dictionary<string, int>();
        }

        public void Add(PdfTarget item)
        {
            // A repeated name is skipped silently, so the first target under a name is kept.
            if (!_cache.ContainsKey(item._name))
            {
                // Count before the add is the new item's index; for example, the third target gets
                // 2.
                _cache.Add(item._name, Count);
                base.Add(item);
            }
        }

        internal PdfTarget GetByName(string name)
        {
            if (_cache.ContainsKey(name))
            {
                int i = _cache[name];
                // Returns null for an unknown name or for a cached index outside the list.
                if (i >= 0 && i < Count)
                {
                    return (PdfTarget)this[i];
                }
            }

            return null;
        }
    }
}
