/*
 * Describes positions and ranges in a page text map. MapPos addresses a character on a line and
 * whether the caret sits after it, TextLineFragment is a character range on one line with value
 * equality, and TextMapFragment is a list of such ranges compared element by element.
 */
namespace GrapeCity.Documents.Pdf.TextMap
{
    using System;
    using System.Collections.Generic;

    internal struct MapPos
    {
        public int LineIndex;
        public int CharIndex;

        public bool IsTrailing;

        /// <summary>
        /// Returns the caret offset within the line: a trailing position sits after its character,
        /// so CharIndex 3 gives 3, or 4 when trailing.
        /// </summary>
        public int PosInLine
        {
            get
            {
                if (!this.IsTrailing)
                {
                    return this.CharIndex;
                }
                else
                {
                    return this.CharIndex + 1;
                }
            }
        }
    }

    internal struct TextLineFragment : IEquatable<TextLineFragment>
    {
        public int LineIndex;
        public int StartIndex;
        public int Length;

        public bool Equals(TextLineFragment other)
        {
            return this.LineIndex == other.LineIndex &&
                        this.StartIndex == other.StartIndex &&
                        this.Length == other.Length;
        }

        public override int GetHashCode()
        {
            // Equal fragments always hash alike, but the XOR lets different ones share a hash, for
            // example (1,2,3) and (2,1,3).
            return this.LineIndex ^ this.StartIndex ^ this.Length;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is TextLineFragment))
                return false;
            return this.Equals((TextLineFragment)obj);
        }

        public static bool operator ==(TextLineFragment v1, TextLineFragment v2)
        {
            return v1.Equals(v2);
        }
        public static bool operator !=(TextLineFragment v1, TextLineFragment v2)
        {
            return !v1.Equals(v2);
        }
    }

    internal class TextMapFragment : List<TextLineFragment>
    {
        public TextMapFragment()
        {
        }

        public TextMapFragment(TextLineFragment tlf)
        {
            this.Add(tlf);
        }

        /// <summary>
        /// Null counts as empty, so a null list and an empty list are the same; the ranges must
        /// match in both value and order.
        /// </summary>
        public static bool AreSame(TextMapFragment tlf1, TextMapFragment tlf2)
        {
            int c1 = tlf1 == null ? 0 : tlf1.Count;
            int c2 = tlf2 == null ? 0 : tlf2.Count;
            if (c1 != c2)
                return false;
            for (int i = 0; i < c1; i++)
            {
                if (tlf1[i] != tlf2[i])
                    return false;
            }
            return true;
        }
    }
}
