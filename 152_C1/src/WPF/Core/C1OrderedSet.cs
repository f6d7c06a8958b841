using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.WPF.Core
{
    /// <summary>
    /// An ordered set that can contain a unique set of numbers
    /// </summary>
    public class C1OrderedSet : IOrderedSet<int>
    {
        /// <summary>
        /// Disjoint inclusive ranges; Add keeps them sorted and merged, while the methods that
        /// rewrite ranges in place depend on that order.
        /// </summary>
        private List<Range<int>> ranges;

        /// <summary>
        /// Initialized a new instance of the Ordered set
        /// </summary>
        public C1OrderedSet()
        {
            this.ranges = new List<Range<int>>();
        }

        /// <summary>
        /// Initializes a Ordered Set from another ordered set
        /// </summary>
        /// <param name="set"></param>
        public C1OrderedSet(C1OrderedSet set)
            : this()
        {
            foreach (Range<int> range in set.ranges)
            {
                ranges.Add(new Range<int>(range.LowerBound, range.UpperBound));
            }
        }



        #region Indexer
        /// <summary>
        /// Gets the item with the given index
        /// </summary>
        public int this[int index]
        {
            // Walks the ranges and adds up their lengths, e.g. ranges [2-4],[8-9], index 3 gives
            // 8. Returns -1 when index is past the end.
            get
            {
                int offset = 0;
                foreach (Range<int> range in this.ranges)
                {
                    int length = range.Length;
                    if (offset + length > index)
                    {
                        return index - offset + range.LowerBound;
                    }
                    offset += length;
                }
                return -1; 
            }
        }
        #endregion

        #region Add 

        /// <summary>
        /// Adds a new value to the list. If the value is already in the list, don't add it again.
        /// </summary>
        /// <param name="item">Indice of the added item</param>
        public void Add(int item)
        {
            Add(new Range<int>(item, item));
        }

        /// <summary>
        /// Adds a range of values
        /// </summary>
        /// <param name="range"></param>
        internal void Add(Range<int> range)
        {
            // The new range is added unsorted, then sorted and merged, so overlapping or adjacent
            // values never produce duplicates.
            this.ranges.Add(range);
            this.Coalesce();
            this.JoinRanges();
        }

        /// <summary>
        /// Adds all values from another ordered set
        /// </summary>
        /// <param name="set"></param>
        public void Add(C1OrderedSet set)
        {
            foreach (Range<int> range in set.ranges)
            {
                this.Add(range);
            }
        }

        /// <summary>
        /// Adds a range of values, doesn't care about orders of values
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        public void AddRange(int from, int to)
        {
            // The bounds are swapped when from > to, so AddRange(5, 2) adds 2..5.
            this.ranges.Add(from < to ? new Range<int>(from, to) : new Range<int>(to, from));
            this.JoinRanges();
        }
        #endregion

        #region Count

        /// <summary>
        /// Gets the number of occurences of the values in the Ordered set
        /// </summary>
        public int Count
        {
            get
            {
                int count = 0;
                foreach (Range<int> range in this.ranges)
                {
                    // Bounds are inclusive, so [3-5] counts 3.
                    count += range.UpperBound - range.LowerBound + 1;
                }
                return count;
            }
        }
        #endregion

        #region Clear
        /// <summary>
        /// Removes all items of the Ordered set
        /// </summary>
        public void Clear()
        {
            this.ranges.Clear();
        }
        #endregion

        #region Contains
        /// <summary>
        /// Returns true if the value is contained in the Ordered set
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Contains(int item)
        {
            foreach (Range<int> subrange in this.ranges)
            {
                if (item.CompareTo(subrange.LowerBound) >= 0 && item.CompareTo(subrange.UpperBound) <= 0)
                {
                    return true;
                }
            }
            return false;
        } 
        #endregion

        #region CopyTo
        /// <summary>
        /// Copies the Ordered Set inside a flat array
        /// </summary>
        /// <param name="array"></param>
        /// <param name="arrayIndex"></param>
        public void CopyTo(int[] array, int arrayIndex)
        {
            // Values that do not fit past the end of the array are silently dropped.
            int index = arrayIndex;
            foreach (int item in this)
            {
                if (index < array.Length)
                {
                    array[index++] = item;
                }
            }
        }
        #endregion


        #region IsReadOnly
        /// <summary>
        /// Gets wether the Ordered set can be modified or not
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }
        #endregion

        #region Remove
        /// <summary>
        /// Removes the value from the Ordered set.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Remove(int item)
        {
            return this.Remove(new Range<int>(item,item));
        }

        /// <summary>
        /// Removes a range of values from the Ordered set.
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public bool RemoveRange(int from, int to)
        {
            return this.Remove(new Range<int>(from, to));
        }

        /// <summary>
        /// Removes all values in the range given
        /// </summary>
        /// <param name="addedRange"></param>
        internal bool Remove(Range<int> addedRange)
        {
            // Each range is replaced in place by what remains after subtraction; index moves past
            // the inserted pieces, so an empty result simply shrinks the list.
            int index = 0;
            while (index < this.ranges.Count)
            {
                Range<int> target = this.ranges[index];
                Range<int>[] subranges = target.Substract(addedRange, (number) => number + 1, (number) => number - 1).ToArray();

                this.ranges.RemoveAt(index);
                foreach (Range<int> range in subranges)
                {
                    this.ranges.Insert(index, range);
                    index++;
                }
            }
            // Returns true even when no value was present.
            return true;
        }

        /// <summary>
        /// Removes several values of the set
        /// </summary>
        /// <param name="removedItems"></param>
        public bool Remove(C1OrderedSet removedItems)
        {
            if (removedItems.ranges.Count > 0)
            {
                foreach (Range<int> range in removedItems.ranges)
                {
                    this.Remove(range);
                }
            }
            return true;
        }
        #endregion

        #region Shift
        /// <summary>
        /// Shifts all the set to greater values only
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        internal void Shift(int from, int to)
        {
            // Opens a gap of range.Length values at from: values from 'from' upward move up by
            // that length, e.g. Shift(3,4) on [1-5] gives [1-2],[5-7].
            Range<int> range = new Range<int>(from, to);
            int index = 0;
            while (index < this.ranges.Count)
            {
                Range<int> target = this.ranges[index];
                if (target.UpperBound >= range.LowerBound)
                {
                    this.ranges.RemoveAt(index);
                    Range<int>[] subranges;
                    // A range straddling 'from' is split: the low part stays and the rest is
                    // shifted past to.
                    if (target.LowerBound < range.LowerBound)
                    {
                        subranges = new Range<int>[]
                            {
                                new Range<int>(target.LowerBound, range.LowerBound-1),
                                new Range<int>(range.UpperBound+1,range.UpperBound+1+(target.UpperBound-range.LowerBound))
                            };
                    }
                    else
                    {
                        subranges = new Range<int>[]
                            {
                                new Range<int>(target.LowerBound + range.Length, target.UpperBound + range.Length)
                            };
                    }
                    foreach (Range<int> subrange in subranges)
                    {
                        this.ranges.Insert(index, subrange);
                        index++;
                    }
                }
                else
                {
                    index++;
                }
            }
        } 
        #endregion

        #region Shrink
        /// <summary>
        /// Shrinks all the set to lower values
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        internal void Shrink(int from, int to)
        {
            // Deletes the values from..to and moves everything above down by range.Length, e.g.
            // Shrink(3,4) on [1-6] gives [1-4].
            Range<int> range = new Range<int>(from, to);
            int index = 0;
            while (index < this.ranges.Count)
            {
                Range<int> target = this.ranges[index];
                if (target.UpperBound >= range.LowerBound)
                {
                    this.ranges.RemoveAt(index);
                    Range<int>[] subranges;
                    // A range starting below 'from' keeps its start and loses either its tail or
                    // the number of removed values.
                    if (target.LowerBound < range.LowerBound)
                    {
                        if (target.UpperBound <= range.UpperBound)
                        {
                            subranges = new Range<int>[]
                            {
                                new Range<int>(target.LowerBound, range.LowerBound-1)
                            };
                        }
                        else
                        {
                            subranges = new Range<int>[]
                            {
                                new Range<int>(target.LowerBound, target.UpperBound-range.Length)
                            };
                        }
                    }
                    else if (target.LowerBound <= range.UpperBound)
                    {
                        if (target.UpperBound <= range.UpperBound)
                        {
                            subranges = new Range<int>[]{} ;
                        }
                        else
                        {
                            subranges = new Range<int>[]
                                {
                                    new Range<int>(range.LowerBound, range.LowerBound + (target.UpperBound - range.UpperBound-1))
                                };
                        }
                    }
                    else
                    {
                        subranges = new Range<int>[]
                            {
                                new Range<int>(target.LowerBound - range.Length, target.UpperBound - range.Length)
                            };
                    }
                    foreach (Range<int> subrange in subranges)
                    {
                        this.ranges.Insert(index, subrange);
                        index++;
                    }
                }
                else
                {
                    index++;
                }
            }
            // Moving values down can make neighbors adjacent, so they are merged again.
            this.JoinRanges();
        } 
        #endregion

        #region GetEnumerator
        /// <summary>
        /// Gets the enumerator of the Ordered set
        /// </summary>
        /// <returns></returns>
        public IEnumerator<int> GetEnumerator()
        {
            return new OrderedSetEnumerator(this);
        }

        /// <summary>
        /// Gets the enumerator of the Ordered set
        /// </summary>
        /// <returns></returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// join the contiguous ranges inside the list
        /// </summary>
        private void Coalesce()
        {
            Range<int> previous = null;
            // Sorting first ensures only neighbors need checking; iterating over a copy lets the
            // live list be edited.
            this.ranges.Sort();
            foreach (var range in this.ranges.ToArray())
            {
                if (previous == null)
                {
                    previous = range;
                }
                else if (previous.IsContiguousWith(range))
                {
                    var joinedRange = previous | range;
                    int index = this.ranges.IndexOf(previous);
                    this.ranges.Remove(previous);
                    this.ranges.Remove(range);
                    this.ranges.Insert(index, joinedRange);
                    previous = joinedRange;
                }
                else
                {
                    previous = range;
                }
            }
        }

        /// <summary>
        /// Only valid for adjacent ranges: if range1 ends just before range2, range1 comes first,
        /// otherwise range2 does.
        /// </summary>
        static Range<int> Join(Range<int> range1, Range<int> range2)
        {
            if (range1.UpperBound + 1 == range2.LowerBound)
            {
                return new Range<int>(range1.LowerBound, range2.UpperBound);
            }
            else
            {
                return new Range<int>(range2.LowerBound, range1.UpperBound);
            }
        }

        /// <summary>
        /// True only for exact adjacency such as [1-3] and [4-6]; overlap is left to Coalesce.
        /// </summary>
        static bool IsJoinableWith(Range<int> range1, Range<int> range2)
        {
            return range1.UpperBound + 1 == range2.LowerBound || range2.UpperBound + 1 == range1.LowerBound;
        }

        /// <summary>
        /// join all of the ranges between them
        /// </summary>
        private void JoinRanges()
        {
            for (int i = 0; i < this.ranges.Count; i++)
            {
                var range1 = this.ranges[i];
                int j = i + 1;
                while (j < this.ranges.Count)
                {
                    var range2 = this.ranges[j];
                    if (IsJoinableWith(range1, range2))
                    {
                        // The positions are looked up again because earlier merges can move items
                        // in the list.
                        var position1 = this.ranges.IndexOf(range1);
                        var position2 = this.ranges.IndexOf(range2);
                        var range12 = Join(range1, range2);
                        this.ranges.RemoveAt(position2);
                        // The higher position is removed first so the lower one is still valid.
                        this.ranges.RemoveAt(position1);
                        this.ranges.Insert(position1, range12);

                        range1 = range12;
                    }
                    else
                    {
                        j++;
                    }
                }
            }
            this.Coalesce();
        }

        /// <summary>
        /// Creates the string representation of the set
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            var result = "[";
            int count = 0;
            foreach (var item in this)
            {
                if (count > 0)
                {
                    result += ",";
                }
                // Output stops after 11 values, e.g. "[0,1,...,10,...]".
                if (count > 10)
                {
                    result += "...";
                    break;
                }
                result += item.ToString();
                count++;
            }
            result += "]";
            return result;
        }
    }
}
