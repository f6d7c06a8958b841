/*
 * Matches strings by case-insensitive ordinal containment rather than equality, so one string
 * counts as equal when it occurs inside the other.
 */
using System.Collections.Generic;

namespace C1.Xaml.PdfViewer
{
    internal class StringEqualityComparer : IEqualityComparer<string>
    {
        private bool _reverse;

        public StringEqualityComparer(bool reverse)
        {
            _reverse = reverse;
        }

        public bool Equals(string s1, string s2)
        {
            // Reverse looks for s1 inside s2; otherwise s2 is sought in s1, so "Page" matches
            // "page 3" there.
            if (_reverse)
                return s2.IndexOf(s1, System.StringComparison.OrdinalIgnoreCase) != -1;
            return s1.IndexOf(s2, System.StringComparison.OrdinalIgnoreCase) != -1;
        }

        public int GetHashCode(string s)
        {
            return s.GetHashCode();
        }
    }
}
