/*
 * Keeps word ranges in a list and maps a character position back to the range that covers it, as
 * the range or as its index. Two lists are equal when they have the same count and each pair of
 * elements at the same index is equal.
 */
using System;
using System.Collections.Generic;
namespace C1.Win.LandeRoChecker
{
    /// <summary>
    /// Provides a list of CharRange objects with helper functions.
    /// </summary>
    public class CharRangeList : List<CharRange>
    {
		public void Add(string word, int start, bool duplicate)
        {
            this.Add(new CharRange(word, start, duplicate));
        }

        public CharRange GetRangeFromPosition(int charPosition)
        {
            int index = this.GetRangeIndexFromPosition(charPosition);
            if (index >= 0)
                return this[index];
            return null;
        }

        /// <summary>
        /// The scan stops at the first range that starts past the position, so ranges must be in
        /// ascending Start order. The end is inclusive: for "word" at 10, positions 10 through 14
        /// match, so a caret just after a word still finds it. Returns -1 when nothing covers the
        /// position.
        /// </summary>
        public int GetRangeIndexFromPosition(int charPosition)
        {
            for (int i = 0; i < this.Count; i++ )
            {
                CharRange r = (CharRange)this[i];
                
                if (r.Start > charPosition)
                    break;

                if (charPosition <= r.Start + r.Text.Length)
                    return i;
            }

            return -1;
        }

        public override bool Equals(object obj)
        {
            CharRangeList l = obj as CharRangeList;
            if (l == null || l.Count != this.Count )
            {
                return false;
            }
            for (int i=0; i< this.Count; i++)
            {
                if (!l[i].Equals(this[i]))
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
