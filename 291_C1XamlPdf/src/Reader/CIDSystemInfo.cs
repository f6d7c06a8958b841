/*
 * Holds the Registry, Ordering and Supplement of a CID system read from a PDF dictionary, and
 * compares instances by all three values. Keys missing from the dictionary leave the defaults of
 * null and 0.
 */
using System.Collections.Generic;

namespace C1.Xaml.Pdf.Reader
{
    internal class CIDSystemInfo
    {
        public string Registry;
        public string Ordering;
        public int Supplement;

        public void Init(Dictionary<string, object> dictionary)
        {
            object val;

            if (dictionary.TryGetValue("/Registry", out val))
                Registry = Util.ParseString(val);

            if (dictionary.TryGetValue("/Ordering", out val))
                Ordering = Util.ParseString(val);

            if (dictionary.TryGetValue("/Supplement", out val))
                Supplement = Util.ParseInt(val);
        }

        public override bool Equals(object obj)
        {
            var ci = obj as CIDSystemInfo;

            if (ci == null)
                return false;

            return Registry == ci.Registry && Ordering == ci.Ordering && Supplement == ci.Supplement;

        }
        public override int GetHashCode()
        {
            // Combines the same three fields that Equals compares, so equal instances always
            // produce equal hash codes.
            var hashCode = Supplement;

            if (Registry != null)
                hashCode ^= Registry.GetHashCode();

            if (Ordering != null)
                hashCode ^= Ordering.GetHashCode();

            return hashCode;
        }
    }
}
