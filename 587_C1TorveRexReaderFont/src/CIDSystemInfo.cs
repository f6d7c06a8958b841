/*
 * Holds the registry, ordering and supplement read from a CIDSystemInfo dictionary. Init sets only
 * the keys that are present, so fields from an earlier call or their defaults remain. Two
 * instances are equal when all three values match, and the hash XORs the supplement with the
 * hashes of the non-null strings, so equal instances hash alike.
 */
using System.Collections.Generic;

namespace C1.TorveRex.Reader.Font
{
    class CIDSystemInfo
    {
        public string Registry;
        public string Ordering;
        public int Supplement;

        public void Init(Dictionary<string, object> dictionary)
        {
            object obj;
            if (dictionary.TryGetValue("/Registry", out obj))
                Registry = Util.ParseString(obj);
            if (dictionary.TryGetValue("/Ordering", out obj))
                Ordering = Util.ParseString(obj);
            if (dictionary.TryGetValue("/Supplement", out obj))
                Supplement = Util.ParseInt(obj);
        }

        public override bool Equals(object obj)
        {
            CIDSystemInfo other = obj as CIDSystemInfo;
            if (other == null)
                return false;
            return Registry == other.Registry && Ordering == other.Ordering && Supplement == other.Supplement;
        }

        public override int GetHashCode()
        {
            int v = Supplement;
            if (Registry != null)
                v ^= Registry.GetHashCode();
            if (Ordering != null)
                v ^= Ordering.GetHashCode();
            return v;
        }
    }
}
