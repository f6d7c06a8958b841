/*
 * Stores a list of item lengths together with group totals, so that offsets can be found without
 * summing the whole list. The raw values fill the front of one array. Each later level holds the
 * aggregate of every run of up to _factor entries from the level below, and the last level is a
 * single total. FindByIndex turns an index into a start offset, FindByLength turns an offset into
 * an index, and Update rewrites one value along with its ancestor totals.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SmartAssembly.Attributes;

namespace C1.WPF
{
    [DoNotObfuscateType]
    internal class AggregatingTable<T, Aggregator> where Aggregator : struct, IAggregator<T>
    {
        private int       _count;
        private T[]       _array;
        private int       _factor;
        private T         _zero;
        private Aggregator _agr;

        public AggregatingTable(IEnumerable<T> lengths)
        {
            Init(10, lengths);
        }

        /// <summary>
        /// lengths is enumerated twice, once by Count and once by Copy, so it must yield the same
        /// items both times. An empty sequence leaves _array null, and TotalLength reports that as
        /// zero.
        /// </summary>
        private void Init(int factor, IEnumerable<T> lengths)
        {
            Debug.Assert(factor > 1);
            _agr = new Aggregator();
            _factor = factor;
            _zero = _agr.Zero();
            _count = lengths.Count();
            if (_count > 0)
            {
                _array = new T[ArrayLength(_count)];
                Copy(lengths);
                Aggregate();
            }
        }

        public int Count { get { return _count; } }

        public T TotalLength()
        {
            return _array == null
                ? _zero
                : _array[_array.Length - 1];
        }

        public T GetLength(int index)
        {
            Debug.Assert(index < _count);
            return _array[index];
        }

        /// <summary>
        /// Adds the entries that come before the index inside its group, then moves to the group's
        /// parent one level up. With factor 10 and index 23: level 0 adds items 20–22, then level 1
        /// adds group totals 0 and 1, which cover items 0–19. index may equal Count, which gives
        /// the full total.
        /// </summary>
        public IndexOffset<T> FindByIndex(int index)
        {
            Debug.Assert(0 <= index); Debug.Assert(index <= _count);
            var offset = _zero;
            int levelBegin = 0;
            int levelIndex = index;
            int levelCount = _count;
            for (; levelIndex > 0; levelIndex /= _factor)
            {
                int rem = levelIndex % _factor;
                int levelEnd = levelIndex / _factor * _factor;
                for (int i = levelEnd; i < levelEnd + rem; i++)
                {
                    offset = _agr.Sum(offset, _array[levelBegin + i]);
                }
                levelBegin += levelCount;
                levelCount = (levelCount + _factor - 1) / _factor;
            }
            return new IndexOffset<T> { Index = index, Offset = offset };
        }

        /// <summary>
        /// Picks the item whose start offset is at most length and whose end is greater, so a
        /// length on a boundary maps to the next item. With 25 items and factor 10, a length past
        /// the end scans level 1 to group 3. That scales to index 30, which is then clamped to 25.
        /// </summary>
        public IndexOffset<T> FindByLength(T length)
        {
            var result = FindByLength(length, 0, _count);
            if (result.Index > _count)
            {
                result.Index = _count;
            }
            return result;
        }

        /// <summary>
        /// Recurses to the first level that has at most _factor entries and scans it. It then
        /// multiplies the found group index by _factor, so the level below scans only that group's
        /// children. Offset carries the sum of everything skipped.
        /// </summary>
        private IndexOffset<T> FindByLength(T length, int levelBegin, int levelCount)
        {
            var result = new IndexOffset<T>();
            if (levelCount > _factor)
            {
                result = FindByLength(length, levelBegin + levelCount, (levelCount + _factor - 1) / _factor);
            }
            result.Index *= _factor;
            for ( ; result.Index < levelCount; result.Index++)
            {
                var currentOffset = _agr.Sum(result.Offset, _array[levelBegin + result.Index]);
                if (_agr.Compare(currentOffset, length) > 0)
                {
                    break;
                }
                result.Offset = currentOffset;
            }
            return result;
        }

        /// <summary>
        /// After writing the value, each level re-adds the group that contains it, cut short at the
        /// level's end, and stores that sum in the parent slot. This repeats until the one-entry
        /// top level is reached.
        /// </summary>
        public void Update(int index, T newLength)
        {
            Debug.Assert(0 <= index);
            Debug.Assert(index < _count);
            int levelBegin = 0;
            int levelIndex = index;
            int levelCount = _count;
            T levelLength = newLength;
            while (true)
            {
                _array[levelBegin + levelIndex] = levelLength;
                if (levelCount == 1)
                {
                    break;
                }
                var rem = levelIndex % _factor;
                var next = levelIndex / _factor;
                levelLength = _zero;
                var levelEnd = Math.Min(
                    levelIndex - rem + _factor,
                    levelCount
                    );
                for (int idx = levelIndex - rem; idx < levelEnd; idx++)
                {
                    levelLength = _agr.Sum(levelLength, _array[levelBegin + idx]);
                }
                levelBegin += levelCount;
                levelCount = (levelCount + _factor - 1) / _factor;
                levelIndex = next;
            }
        }

        /// <summary>
        /// 25 items with factor 10 need 25 + 3 + 1 = 29 slots; 1 item needs 1.
        /// </summary>
        private int ArrayLength(int levelCount)
        {
            int length = 0;
            while (true)
            {
                length += levelCount;
                if (levelCount == 1)
                {
                    break;
                }
                levelCount = (levelCount + _factor - 1) / _factor;
            }
            return length;
        }
        private void Copy(IEnumerable<T> lengths)
        {
            int index = 0;
            foreach (var length in lengths)
            {
                _array[index] = length;
                index++;
            }
        }

        /// <summary>
        /// levelBegin reads the current level while levelEnd appends group sums. When a level is
        /// finished, levelBegin sits at the start of the new level and levelEnd - levelBegin is
        /// that level's size.
        /// </summary>
        private void Aggregate()
        {
            int levelCount = _count;
            int levelBegin = 0;
            int levelEnd = levelCount;
            while (levelCount > 1)
            {
                int levelStop = levelEnd;
                do
                {
                    var levelNext = Math.Min(levelBegin + _factor, levelStop); 
                    T levelSum = _zero;
                    for (; levelBegin < levelNext; levelBegin++)
                    {
                        levelSum = _agr.Sum(levelSum, _array[levelBegin]);
                    }
                    _array[levelEnd++] = levelSum;
                } while (levelBegin < levelStop);
                levelCount = levelEnd - levelBegin;
            }
        }
    }
}
