/*
 * Holds each pressed pointer's state in press order, found by ID with a linear search; IDs stay
 * unique within the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Win.TouchToolKit
{
    internal class ManipulatorCollection : IEnumerable<ManipulatorState>
    {
        private List<ManipulatorState> list = new List<ManipulatorState>();

        public bool Contains(uint id)
        {
            foreach (var item in list)
            {
                if (item.ID == id)
                {
                    return true;
                }
            }
            return false;
        }

        public void Add(ManipulatorState state)
        {
            // A duplicate ID throws InvalidOperationException instead of adding a second entry.
            if (Contains(state.ID))
            {
                throw new InvalidOperationException("不允许加已经存在的ID");
            }
            list.Add(state);
        }

        /// <summary>
        /// Removing an unknown ID does nothing.
        /// </summary>
        public void Remove(uint id)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].ID == id)
                {
                    list.RemoveAt(i);
                    return;
                }
            }
        }

        public int Count => list.Count;

        /// <summary>
        /// Returns null for an unknown ID, so callers check Contains first, as PointerMove does.
        /// </summary>
        public ManipulatorState this[uint id]
        {
            get
            {
                foreach (var item in list)
                {
                    if (item.ID == id)
                    {
                        return item;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Index 0 is the earliest pointer still down; an index out of range throws.
        /// </summary>
        public ManipulatorState ItemAt(int index)
        {
            return list[index];
        }

        /// <summary>
        /// Enumerates the live list, so adding or removing during a foreach throws.
        /// </summary>
        public IEnumerator<ManipulatorState> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }

        internal void Clear()
        {
            list.Clear();
        }
    }
}
