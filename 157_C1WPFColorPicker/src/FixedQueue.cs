// Joined into C1.WPF.ColorPicker from 528_C1XamlExtended/src/FixedQueue.cs (namespace C1.Xaml.Extended): no WPF part
// holds it. The picker's namespace.
using System;
using System.Collections.Generic;
using System.Linq;



namespace C1.WPF.ColorPicker
{
    /// <summary>
    /// A list capped at Capacity that drops its oldest item when full; Contains and Remove use
    /// default equality.
    /// </summary>
    internal class FixedQueue<T>
    {
        private List<T> _queue = new List<T>();

        public int Capacity { get; private set; }

        public FixedQueue(int capacity)
        {
            this.Capacity = capacity;
        }

        public void Enqueue(T item)
        {
            // Checks only for equality, so a capacity of zero or less never evicts and the list
            // grows without limit.
            if (_queue.Count == this.Capacity)
            {
                _queue.RemoveAt(0);
            }
            _queue.Add(item);
        }

        public void Clear()
        {
            _queue.Clear();
        }

        public bool Contains(T item)
        {
            return _queue.Contains(item);
        }

        /// <summary>
        /// Moves the item to the end of the queue if it is already in the queue
        /// </summary>
        /// <param name="item"></param>
        public void ForceEnqueue(T item)
        {
            // Does nothing for an item not already queued; only the first equal occurrence moves
            // to the end.
            if (_queue.Contains(item))
            {
                _queue.Remove(item);
                _queue.Add(item);
            }
        }

        public IList<T> ToList()
        {
            // Returns a copy, oldest item first, so callers cannot change the queue through it.
            return new List<T>(_queue);
        }

        public int Count
        {
            get { return _queue.Count; }
        }
    }
}
