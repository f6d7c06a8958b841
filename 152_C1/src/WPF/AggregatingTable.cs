/*
 * Keeps a fixed list of lengths together with precomputed group sums, so prefix sums, position
 * lookups and single-value updates cost a few steps per level instead of a full scan. One array
 * holds the leaves first and then each higher level, where every entry sums up to _factor
 * consecutive entries of the level below; the last slot holds the total. Zero, addition and
 * comparison come from the struct Aggregator. The constructor fills and aggregates the array,
 * Update keeps every level consistent afterwards, and the count never changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.WPF
{
    internal class AggregatingTable<T, Aggregator>
        where Aggregator : struct, IAggregator<T>
    {
        private const int DefaultFactor = 10;

        private int _count;
        private T[] _array;
        private int _factor;

        private static Aggregator DefaultAggregator
        {
            get { return default(Aggregator); }
        }

        public AggregatingTable(IEnumerable<T> lengths)
        {
            Init(DefaultFactor, lengths); 
        }

        [Obsolete]
        public AggregatingTable(int factor, IEnumerable<T> lengths)
        {
            Init(factor, lengths); 
        }

        private void Init(int factor, IEnumerable<T> lengths)
        {
            _factor = factor;
            // An empty sequence leaves _array null, so TotalLength falls back to the aggregator's
            // zero.
            _count = lengths.Count();
            if (_count > 0)
            {
                // Example: 25 leaves with factor 10 need 25 + 3 + 1 = 29 slots.
                _array = new T[ArrayLength(_count)];
                Copy(lengths);
                // Must follow Copy, since each level is summed from the one below it.
                Aggregate();
            }
        }

        public int Count
        {
            get { return _count; }
        }

        public T TotalLength()
        {
            if (_array == null)
            {
                return DefaultAggregator.Zero();
            }
            return _array[_array.Length - 1];
        }

        public T GetLength(int index)
        {
            return _array[index];
        }

        /// <summary>
        /// Adds the full groups before index at each level. Example: with factor 10, index 23 adds
        /// leaves 20 to 22, then the group sums for leaves 0 to 9 and 10 to 19.
        /// </summary>
        public IndexOffset<T> FindByIndex(int index)
        {
            T offset = DefaultAggregator.Zero();
            int j = 0;
            int i = index;
            int levelCount = _count;

            while (i > 0)
            {
                int lo = i % _factor;
                int hi = i / _factor;

                for (int k = i - lo; k < i; ++k)
                {
                    offset = DefaultAggregator.Sum(offset, _array[j + k]);
                }

                j += levelCount;
                levelCount = (levelCount + _factor - 1) / _factor;
                i = hi;
            }

            return new IndexOffset<T>() { Index = index, Offset = offset };
        }

        public IndexOffset<T> FindByLength(T length)
        {
            var result = FindByLength(length, 0, _count);
            // If length reaches the total, the top level walks past every group, and index times
            // factor can exceed the leaf count (3 groups times 10 = 30 for 25 leaves), so the
            // index is clamped.
            if (result.Index > _count)
            {
                result.Index = _count;
            }
            return result;
        }

        // Применяем деление на части
        // используя метод "разделяй и властвуй"
        private IndexOffset<T> FindByLength(T length, int levelBegin, int levelCount)
        {
            var result = new IndexOffset<T>();
            // A level larger than one group first finds the group holding length at the level
            // above, then scans only that group's entries, starting from its offset.
            if (levelCount > _factor)
            {
                result = FindByLength(length, levelBegin + levelCount, (levelCount + _factor - 1) / _factor);
            }
            result.Index = result.Index * _factor;
            while (result.Index < levelCount)
            {
                T sum = DefaultAggregator.Sum(result.Offset, _array[levelBegin + result.Index]);
                // A sum equal to length does not stop the scan, so a boundary belongs to the
                // following item; Index is the item containing length and Offset is the total
                // before it.
                if (DefaultAggregator.Compare(sum, length) > 0)
                {
                    break;
                }
                result.Offset = sum;
                ++result.Index;
            }
            return result;
        }

        public void Update(int index, T newLength)
        {
            int parentBegin = 0;
            int i = index;
            int upLevelBegin;
            int levelCount = _count;
            T length = newLength;

            while (true)
            {
                _array[parentBegin + i] = length;
                if (levelCount == 1)
                {
                    return;
                }

                int lo = i % _factor;
                int hi = i / _factor;

                upLevelBegin = parentBegin + levelCount;

                length = DefaultAggregator.Zero();
                // Recomputes the sum of the group containing i; the last group of a level may be
                // shorter than _factor.
                for (int k = i - lo; k < Math.Min(i - lo + _factor, levelCount); ++k)
                {
                    length = DefaultAggregator.Sum(length, _array[parentBegin + k]);
                }

                parentBegin = upLevelBegin;
                levelCount = (levelCount + _factor - 1) / _factor;
                i = hi;
            }
        }

        private int ArrayLength(int levelCount)
        {
            int count = 0;
            for (;;)
            {
                count += levelCount;
                if (levelCount == 1)
                {
                    break;
                }
                levelCount = (levelCount + _factor - 1) / _factor;
            }
            return count;
        }

        private void Copy(IEnumerable<T> lengths)
        {
            int count = 0;
            foreach (var length in lengths)
            {
                _array[count] = length;
                ++count;
            }
        }

        private void Aggregate()
        {
            int levelCount = _count;
            int begin = 0;
            int end = levelCount;
            while (levelCount > 1)
            {
                int last = end;
                do
                {
                    // Each group's sum is written right after the current level, so the next level
                    // is built contiguously.
                    int count = Math.Min(begin + _factor, last);
                    T sum = DefaultAggregator.Zero();
                    for (; begin < count; ++begin)
                    {
                        sum = DefaultAggregator.Sum(sum, _array[begin]);
                    }
                    _array[end] = sum;
                    ++end;
                }
                while (begin < last);
                // After the pass, begin marks the start of the level just written and end marks
                // its end.
                levelCount = end - begin;
            }
        }
    }
}
