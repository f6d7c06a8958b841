namespace C1.Util
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using System;

    /// <summary>
    /// Represents collection of CodeRange instances.
    /// </summary>
    internal class CodeRanges : List<CodeRange>
    {
        /// <summary>
        /// Finds a range containing certain characters.
        /// </summary>
        /// <param name="c"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        bool FindCodeRangeIndex(ushort c, out int index)
        {
            // Requires the list to be sorted and its ranges disjoint, since this is a binary
            // search. It returns true when c is already covered, or when c was absorbed by growing
            // a neighbouring range by one. In that case the list is changed and index points at
            // that range. It returns false with index set to the insertion point that keeps the
            // order. For example, with 65–67 and 69–70, adding 68 extends the first range to 65–68
            // and then merges the two into 65–70.
            if (this.Count == 0)
            {
                index = 0;
                return false;
            }

            // Do binary search on set of CodeRanges
            index = 0;
            int start = 0;
            int end = this.Count - 1;

            do
            {
                index = (end - start) / 2 + start;
                CodeRange tmp = this[index];
                if (c >= tmp._first && c <= tmp._last)
                {
                    // Dupe entry, so it's there already
                    return true;
                }
                // Check for Possible boundary merge or extension
                if (tmp._first - 1 == c)
                {
                    // Extend left side
                    tmp._first = c;
                    // Check for possible merge on the left side
                    if (index > 0 && this[index]._first - this[index - 1]._last <= 1)
                    {
                        // Extend 
                        this[index - 1]._last = this[index]._last;
                        // Remove next
                        this.RemoveAt(index);
                        // After the left merge, the surviving range is the previous one, so index
                        // moves back to it.
                        index--;
                    }
                    return true;
                }
                if (tmp._last + 1 == c)
                {
                    tmp._last = c;
                    // Check for possible merge on the right side
                    if (index < this.Count - 1 && this[index + 1]._first - this[index]._last <= 1)
                    {
                        this[index + 1]._first = this[index]._first;
                        // The next range takes over this range's start and the current one is
                        // removed, so index now refers to the merged range.
                        this.RemoveAt(index);
                    }
                    return true;
                }

                // Not matching - narrow down the search span
                if (tmp._last < c)
                {
                    // Greater than end of the range
                    start = index + 1;
                }
                else
                {
                    end = index - 1;
                }
            } while (start <= end);

            // start is where a new range must be inserted to keep the list sorted.
            index = start;
            return false;
        }

        /// <summary>
        /// Adds a code range.
        /// </summary>
        /// <param name="first"></param>
        /// <param name="last"></param>
        void AddCodeRange(ushort first, ushort last)
        {
            int startIndex;
            // Both lookups can extend or merge ranges, so endIndex reflects the list as it stands
            // after the first lookup.
            bool startMatched = FindCodeRangeIndex(first, out startIndex);
            int endIndex;
            bool endMatched = FindCodeRangeIndex(last, out endIndex);

            // The range holding first absorbs everything up to last, and the ranges in between are
            // removed. When last also lies in a range, that range's end becomes the new end.
            if (startMatched)
            {
                if (endMatched)
                {
                    last = this[endIndex]._last;
                }
                else
                {
                    // An unmatched endIndex is an insertion point, so the last overlapped range is
                    // the one before it.
                    endIndex--;
                }
                for (int i = 0; i < endIndex - startIndex; i++)
                {
                    this.RemoveAt(startIndex + 1);
                }
                this[startIndex]._last = last;
                return;
            }

            // Only the end fell in a range, so that range is widened down to first and the ranges
            // before it, from startIndex on, are removed.
            if (endMatched)
            {
                this[endIndex]._first = first;
                for (int i = 0; i < endIndex - startIndex; i++)
                {
                    this.RemoveAt(startIndex);
                }
                return;
            }


            // Neither end hit a range and both share one insertion point, so no existing range is
            // covered.
            if (startIndex == endIndex)
            {
                this.Insert(startIndex, new CodeRange(first, last));
                return;
            }

            // We overlapped some codepoints
            if (endIndex == this.Count)
            {
                endIndex--;
            }
            for (int i = 0; i < endIndex - startIndex; i++)
            {
                this.RemoveAt(startIndex + 1);
            }
            // The range at startIndex is rewritten to hold the whole span first..last.
            this[startIndex]._first = first;
            this[startIndex]._last = last;
        }

        /// <summary>
        /// Add a collection of characters to this character map.
        /// </summary>
        /// <param name="chars"></param>
        public void Add(char[] chars)
        {
            for (int i = 0; i < chars.Length; i++)
            {
                Add(chars[i]);
            }
        }

        /// <summary>
        /// Add a string to the character map
        /// </summary>
        /// <param name="s"></param>
        public void Add(string s)
        {
            for (int i = 0; i < s.Length; i++)
            {
                Add(s[i]);
            }
        }

        /// <summary>
        /// Insert a single character in this character map.
        /// </summary>
        /// <param name="c"></param>
        public void Add(char c)
        {
            int index;
            if (!FindCodeRangeIndex(c, out index))
            {
                // Duplicates and characters adjacent to an existing range were already handled by
                // FindCodeRangeIndex. Only an isolated character is inserted, as a one-character
                // range.
                this.Insert(index, new CodeRange(c));
            }
        }

        /// <summary>
        /// Add a character range in this map.
        /// </summary>
        /// <param name="cr"></param>
        public void Add(CodeRange cr)
        {
            AddCodeRange(cr._first, cr._last);
        }

        /// <summary>
        /// Add a range of characters in this map.
        /// </summary>
        /// <param name="first"></param>
        /// <param name="last"></param>
        public void Add(char first, char last)
        {
            AddCodeRange(first, last);
        }

        /// <summary>
        /// Add a range of characters without any checks for it being sequential or append it to the end of the list
        /// </summary>
        /// <param name="cr"></param>
        public void AddNoCheck(CodeRange cr)
        {
            // This skips sorting and merging. The caller must append ranges in ascending, disjoint
            // order, otherwise the binary search in FindCodeRangeIndex gives wrong answers.
            base.Add(cr);
        }

        /// <summary>
        /// Add entire contents of this character map to this character map.
        /// </summary>
        /// <param name="crs">Any sort of enumerable or array of code ranges.</param>
        public void Add(IEnumerable<CodeRange> crs)
        {
            foreach (CodeRange cr in crs)
            {
                Add(cr);
            }
        }
        
        /// <summary>
        /// Returns a list of glyphs in the subset.
        /// </summary>
        /// <returns></returns>
        public char[] GetGlyphs()
        {
            List<char> letters = new List<char>();
            foreach (CodeRange cr in this)
            {
                // The loop variable is an int, because a ushort counter would wrap when _last is
                // 65535 and the loop would never end.
                for (int i = cr._first; i <= cr._last; ++i)
                {
                    char c = (char)i;
                    letters.Add(c);
                }
            }
            return letters.ToArray();
        }

        public CodeRanges Clone()
        {
            CodeRanges crs = new CodeRanges();
            foreach (CodeRange cr in this)
            {
                // Each range is cloned because bounds are changed in place when ranges are
                // extended or merged.
                crs.AddNoCheck(cr.Clone());
            }
            return crs;
        }

        /// <summary>
        /// Assigns ranges from source CodeRanges object.
        /// </summary>
        /// <param name="source"></param>
        public void AssignFrom(CodeRanges source)
        {
            this.Clear();
            foreach (CodeRange cr in source)
            {
                AddNoCheck(cr.Clone());
            }
        }

        /// <summary>
        /// Determines whether contains all Unicode Basic Multilingual Plane characters. 
        /// </summary>
        /// <returns>True if contains all characters; otherwise false.</returns>
        public bool ContainsAllChars()
        {
            int count = 0;
            foreach (CodeRange range in this)
            {
                count += range.Last - range.First + 1;
            }
            // This assumes disjoint ranges. A single range 0–65535 gives 65535 - 0 + 1 = 65536.
            return count == ushort.MaxValue + 1;
        }
    }
}
