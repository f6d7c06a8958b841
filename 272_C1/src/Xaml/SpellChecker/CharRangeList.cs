using System;
using System.Collections.Generic;

namespace C1.Xaml.SpellChecker
{
    /// <summary>
    /// Represents a list of <see cref="CharRange"/> objects.
    /// </summary>
    public class CharRangeList : List<CharRange>
    {
        /// <summary>
        /// Adds a new <see cref="CharRange"/> object to this list.
        /// </summary>
        /// <param name="word"></param>
        /// <param name="start"></param>
        /// <param name="duplicate"></param>
        public void Add(string word, int start, bool duplicate)
        {
            Add(new CharRange(word, start, duplicate));
        }

        /// <summary>
        /// Find <see cref="CharRange"/> object which covers input char position.
        /// </summary>
        /// <param name="charPosition">Char position.</param>
        /// <returns>Bounded <see cref="CharRange"/> object.</returns>
        public CharRange GetRangeFromPosition(int charPosition)
        {
            int i = GetRangeIndexFromPosition(charPosition);
            if (i >= 0)
            {
                return this[i];
            }
            return null;
        }

        /// <summary>
        /// Find <see cref="CharRange"/> object index which covers input char position.
        /// </summary>
        /// <param name="charPosition">Char position.</param>
        /// <returns><see cref="CharRange"/> object index.</returns>
        public int GetRangeIndexFromPosition(int charPosition)
        {
            // find bad word
            for (int i = 0; i < this.Count; i++)
            {
                CharRange range = this[i];

                // if the word starts after the position, it's not there
                if (range.Start > charPosition)
                    break;

                // found it
                if (charPosition <= range.Start + range.Text.Length)
                {
                    return i;
                }
            }

            return -1; // not found
        }

        public override bool Equals(object obj)
        {
            CharRangeList r = obj as CharRangeList;
            if (r == null || r.Count != this.Count) return false;
            for (int i = 0; i < Count; i++)
            {
                // Lists are equal only if they hold equal ranges in the same order.
                if (!r[i].Equals(this[i])) return false;
            }
            return true;
        }

        public override int GetHashCode() 
        {
            return base.GetHashCode();
        }
    }
}
