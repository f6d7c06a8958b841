/*
 * Compares byte lists by length and then element by element, and hashes them so they can serve as
 * dictionary or set keys through the single shared Instance. AreEqual is the null-tolerant entry
 * point: it treats null and empty lists as equal to each other before handing non-empty lists to
 * Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GrapeCity.Documents.Pdf.Util
{
    class BytesComparer : IEqualityComparer<IList<byte>>
    {
        public static readonly BytesComparer Instance = new BytesComparer();
        BytesComparer() { }

        public static bool AreEqual(IList<byte> x, IList<byte> y)
        {
            bool xNull = x == null || x.Count <= 0;
            bool yNull = y == null || y.Count <= 0;
            if (xNull && yNull) return true;
            if (xNull ^ yNull) return false;
            return Instance.Equals(x, y);
        }

        /// <summary>
        /// Expects both arguments non-null; null checks happen only in AreEqual.
        /// </summary>
        public bool Equals(IList<byte> x, IList<byte> y)
        {
            if (x.Count != y.Count)
            {
                return false;
            }
            for (int i = 0; i < x.Count; i++)
            {
                if (x[i] != y[i])
                {
                    return false;
                }
            }
            return true;
        }

        public int GetHashCode(IList<byte> obj)
        {
            int c = 0;
            foreach (var b in obj)
            {
                // Each byte is folded in by multiplying by 31 and XOR-ing, so equal lists always
                // hash alike; e.g. {1, 2} gives (0*31)^1 = 1, then (1*31)^2 = 29.
                c = (c * 31) ^ b;
            }
            return c;
        }
    }
}
