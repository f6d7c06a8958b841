/*
 * Stores a set of integers as a list of inclusive ranges, merging adjacent ranges so few entries
 * are kept. Values are read by position through the indexer, and the enumerator, CopyTo and
 * ToString all build on it. They see values in range-list order, which Coalesce keeps sorted.
 * Values can be added or removed singly or as ranges. Shift opens a gap of positions and Shrink
 * closes one, moving the values after it up or down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C1.Xaml
{
    public class C1OrderedSet : IOrderedSet<int>
    {
        /// <summary>
        /// Inclusive ranges. The Add overloads, AddRange and Shrink re-sort and merge them after
        /// each change.
        /// </summary>
        List<Range<int>> ranges;

        public C1OrderedSet()
        {
            ranges = new List<Range<int>>();
        }

        /// <summary>
        /// Copies the bounds into new Range objects, so the two sets never share a range instance.
        /// </summary>
        public C1OrderedSet(C1OrderedSet set)
            :this()
        {
            foreach(var range in set.ranges)
                ranges.Add(new Range<int>(range.LowerBound, range.UpperBound));
        }

        /// <summary>
        /// Finds the value at position index by skipping whole ranges until reaching the one that
        /// holds that position, then offsetting from its LowerBound. Returns -1 when index is past
        /// the end. Each call rescans the range list from the start.
        /// </summary>
        public int this[int index]
        {
            get
            {
                int totalLength = 0;
                foreach(var range in ranges)
                {
                    var length = range.Length;
                    if ((length + totalLength) > index)
                    {
                        return index - totalLength + range.LowerBound;
                    }
                    totalLength += length;
                }

                return -1;
            }
        }

        public void Add(int item)
        {
            Add(new Range<int>(item, item));
        }

        /// <summary>
        /// Appends the range. Coalesce then sorts and merges contiguous ranges, and JoinRanges
        /// merges ranges that merely touch, such as [1,3] and [4,6] becoming [1,6].
        /// </summary>
        internal void Add(Range<int> range)
        {
            ranges.Add(range);
            Coalesce();
            JoinRanges();
        }

        public void Add(C1OrderedSet set)
        {
            foreach (var range in set.ranges)
            {
                this.Add(range);
            }
        }

        public void AddRange(int from, int to)
        {
            // Bounds may be given in either order: AddRange(9, 3) stores [3, 9].
            if (@from >= to)
            {
                ranges.Add(new Range<int>(to, from));
            }
            else
            {
                ranges.Add(new Range<int>(@from, to));
            }
            // JoinRanges ends with Coalesce, so the new range is both merged and sorted.
            JoinRanges();
        }

        public void Clear()
        {
            ranges.Clear();
        }

        public bool Contains(int item)
        {
            foreach(var range in ranges)
            {
                if ((item >= range.LowerBound) && (item <= range.UpperBound))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Fills the array from arrayIndex and stops silently when the array runs out of room,
        /// without throwing.
        /// </summary>
        public void CopyTo(int[] array, int arrayIndex)
        {
            var index = arrayIndex;
            foreach (var i in this)
            {
                if (index < array.Length)
                    array[index++] = i;
            }
        }

        public int Count
        {
            get {
                var result = 0;
                foreach(var range in ranges)
                {
                    // Counts inclusive sizes, so [3,5] adds 3; overlapping ranges would be counted
                    // twice.
                    result += (range.UpperBound - range.LowerBound + 1);
                }

                return result;
            }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(int item)
        {
            return Remove(new Range<int>(item, item));
        }

        public bool RemoveRange(int from, int to)
        {
            return Remove(new Range<int>(@from, to));
        }

        /// <summary>
        /// Replaces each stored range in place with what is left after subtracting the given range,
        /// using +1 and -1 as successor and predecessor. The index advances past the inserted
        /// pieces, so they are not processed again. Returns true whether or not anything was
        /// removed.
        /// </summary>
        internal bool Remove(Range<int> addedRange)
        {
            int i = 0;
            while(i < ranges.Count)
            {
                var list = ranges[i].Substract(addedRange, n => n + 1, n => n - 1).ToArray();

                ranges.RemoveAt(i);
                foreach(var range in list)
                {
                    ranges.Insert(i, range);
                    i++;
                }
            }

            return true;
        }

        /// <summary>
        /// Removes each range of the other set in turn and always returns true.
        /// </summary>
        public bool Remove(C1OrderedSet removedItems)
        {
            if(removedItems.ranges.Count > 0)
            {
                foreach (var range in removedItems.ranges)
                {
                    Remove(range);
                }
            }

            return true;
        }

        /// <summary>
        /// Opens a gap at positions from to to. Ranges wholly below from stay put, ranges at or
        /// above from move up by change.Length, and a range straddling from is split. Example:
        /// [2,8] with Shift(5,7) becomes [2,4] and [8,11], so values 5 to 8 move to 8 to 11. The
        /// result is not re-merged.
        /// </summary>
        internal void Shift(int from, int to)
        {
            var change = new Range<int>(from, to);

            int i = 0;
            while (i < ranges.Count)
            {
                var range = ranges[i];
                if (range.UpperBound >= change.LowerBound)
                { 
                    ranges.RemoveAt(i);
                    Range<int>[] newRange;
                    if (range.LowerBound < change.LowerBound)
                    {
                        newRange = new []
                        {
                            new Range<int>(range.LowerBound, change.LowerBound - 1),
                            new Range<int>(change.UpperBound + 1, change.UpperBound + 1 + (range.UpperBound - change.LowerBound))
                        };

                    }
                    else
                    {
                        newRange = new[]
                        {
                            new Range<int>(range.LowerBound + change.Length, range.UpperBound + change.Length)
                        };
                    }
                    foreach(var r in newRange)
                    {
                        ranges.Insert(i, r);
                        i++;
                    }

                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Deletes positions from to to and pulls later values down. A range ending before from is
        /// untouched. One starting before from is cut to end at from-1, or, if it runs past to,
        /// loses change.Length from its upper end. One starting inside the gap is dropped if it
        /// also ends inside; otherwise its tail is renumbered from from, so [6,9] with Shrink(5,7)
        /// becomes [5,6].
        /// </summary>
        internal void Shrink(int from, int to)
        {
            var change = new Range<int>(from, to);

            int i = 0;
            while (i < ranges.Count)
            {
                var range = ranges[i];
                if (range.UpperBound >= change.LowerBound)
                {
                    ranges.RemoveAt(i);
                    Range<int>[] newRange;
                    if (range.LowerBound < change.LowerBound)
                    {
                        if (range.UpperBound <= change.UpperBound)
                        {
                            newRange = new[]
                            {
                                new Range<int>(range.LowerBound, change.LowerBound - 1)
                            };
                        }
                        else
                        {
                            newRange = new[]
                            {
                                new Range<int>(range.LowerBound, range.UpperBound - change.Length),
                            };
                        }

                    }
                    else if (range.LowerBound <= change.UpperBound)
                    {
                        if (range.UpperBound <= change.UpperBound)
                        {
                            newRange = new Range<int>[0];
                        }
                        else
                        {
                            newRange = new[]
                            {
                                new Range<int>(change.LowerBound, change.LowerBound + (range.UpperBound - change.UpperBound - 1)),
                            };
                        }

                    } else { 
                        newRange = new[]
                        {
                            new Range<int>(range.LowerBound - change.Length, range.UpperBound - change.Length)
                        };
                    }
                    foreach (var r in newRange)
                    {
                        ranges.Insert(i, r);
                        i++;
                    }
                }
                else
                {
                    i++;
                }
            }

            // Closing the gap can leave neighbouring ranges touching, so they are merged here.
            this.JoinRanges();
        }

        public IEnumerator<int> GetEnumerator()
        {
            return new OrderedSetEnumerator(this);
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Sorts the ranges, then walks a snapshot so the live list can be edited. Each range
        /// contiguous with the previous one is replaced, together with it, by their union at the
        /// earlier position, and that union becomes the new previous.
        /// </summary>
        private void Coalesce()
        {
            Range<int> previous = null;
            ranges.Sort();
            var list = ranges.ToArray();
            foreach (var range in list)
            {
                if(previous == null)
                {
                    previous = range;
                }
                else if(previous.IsContiguousWith(range))
                {
                    var item = previous | range;
                    var first = ranges.IndexOf(previous);
                    ranges.Remove(previous);
                    ranges.Remove(range);
                    ranges.Insert(first, item);
                    previous = item;
                }
                else
                {
                    previous = range;
                }
            }
        }

        /// <summary>
        /// Expects the two ranges to touch. If range1 ends right before range2, the union starts at
        /// range1; otherwise range2 is taken to come first, so [5,7] and [1,4] give [1,7].
        /// </summary>
        private static Range<int> Join(Range<int> range1, Range<int> range2)
        {
            if ((range1.UpperBound + 1) == range2.LowerBound)
            {
                return new Range<int>(range1.LowerBound, range2.UpperBound);
            }
            return new Range<int>(range2.LowerBound, range1.UpperBound);
        }

        private static bool IsJoinableWith(Range<int> range1, Range<int> range2)
        {
            return ((range1.UpperBound + 1) == range2.LowerBound || (range2.UpperBound + 1) == range1.LowerBound);
        }

        /// <summary>
        /// Compares each range with every later one. After a merge j is not advanced, because the
        /// removal shifts the next candidate into position j. Finishes with Coalesce to sort and
        /// merge the result.
        /// </summary>
        private void JoinRanges()
        {
            for(int i = 0; i < ranges.Count; i++)
            {
                var range1 = ranges[i];
                var j = i + 1;
                while(j < ranges.Count)
                {
                    var range2 = ranges[j];
                    if(IsJoinableWith(range1, range2))
                    {
                        var index1 = ranges.IndexOf(range1);
                        var index2 = ranges.IndexOf(range2);

                        var newRange = Join(range1, range2);
                        
                        // Removing the higher index first keeps index1 valid for the second
                        // removal.
                        ranges.RemoveAt(index2);
                        ranges.RemoveAt(index1);
                        ranges.Insert(index1, newRange);
                        range1 = newRange;
                    }
                    else
                    {
                        j++;
                    }
                }
            }
            this.Coalesce();
        }

        public override string ToString()
        {
            // Lists individual values rather than ranges; after eleven values it adds a comma and
            // an ellipsis, then stops.
            string ans = "[";
            int index = 0;
            foreach(var range in this)
            {
                if (index > 0)
                    ans += ",";

                if (index > 10)
                {
                    ans += "...";
                    break;
                }

                ans += range.ToString();
                index++;
            }
            ans += "]";
            return ans;
        }
    }

    /// <summary>
    /// Steps through positions 0 to Count-1 using the set's indexer, so each step rescans the range
    /// list and MoveNext recomputes Count. Current is -1 before the first MoveNext and after Reset.
    /// </summary>
    class OrderedSetEnumerator : IEnumerator<int>
    {
        C1OrderedSet _set;
        int _current = -1;
        public OrderedSetEnumerator(C1OrderedSet set)
        {
            _set = set;
        }

        public int Current
        {
            get { return _current < 0 ? -1 : _set[_current]; }
        }

        public void Dispose()
        {
        }

        object IEnumerator.Current
        {
            get { return this.Current; }
        }

        public bool MoveNext()
        {
            if (_current + 1 < _set.Count)
            {
                _current++;
                return true;
            }
            else
            {
                return false;
            }
        }

        public void Reset()
        {
            _current = -1;
        }
    }
}
