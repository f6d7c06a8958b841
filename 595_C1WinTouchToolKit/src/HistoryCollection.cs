/*
 * Fixed ring buffer of at most ten items: start marks the oldest slot, logical index 0 is the
 * oldest, and enqueuing into a full buffer drops the oldest first. Out-of-range indexes and
 * dequeuing when empty throw.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.TouchToolKit
{
    internal class HistoryCollection<T>
    {
        internal const int maxCount = 10;
        private int start;
        private int count;
        private List<T> list = new List<T>(maxCount);

        public HistoryCollection()
        {
            // Pre-fills all ten slots with default values so Enqueue can assign by index.
            list.AddRange(new T[maxCount]);
        }

        public T this[int index] => list[GetActualIndex(index)];

        public T Last => this[Count - 1];

        public virtual void Enqueue(T snap)
        {
            if (count == maxCount)
            {
                Dequeue();
            }
            count++;
            list[GetActualIndex(count - 1)] = snap;
        }

        public virtual void Dequeue()
        {
            if (count == 0)
            {
                throw new Exception();
            }

            start++;
            if (start == maxCount)
            {
                start = 0;
            }

            count--;
        }

        public int Count => count;
       private int GetActualIndex(int index)
        {
            if (index < 0  || index >= count)
            {
                throw new Exception();
            }

            // E.g. start 8 and index 3 map to slot 1.
            return (start + index) % maxCount;
        }

        internal void Clear()
        {
            count = 0;
        }
    }
}
