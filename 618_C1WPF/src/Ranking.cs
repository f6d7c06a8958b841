using System.Collections.Generic;

namespace C1.WPF
{
    /// <summary>
    /// The order in which the tab control shows its items: rank r shows the item at index IndexFromRank(r). A
    /// virtual move reorders the ranks without touching the items, and a virtual remove takes an item out of the
    /// ranks (it stays in Items but no longer shows). No part holds this class; it is written from its caller,
    /// C1TabControl.
    /// </summary>
    internal class Ranking
    {
        private readonly List<int> _indexes = new List<int>();

        /// <summary>Gets the number of items that have a rank.</summary>
        public int RankedCount => _indexes.Count;

        /// <summary>Gets the number of items that have a rank.</summary>
        public int Count => _indexes.Count;

        /// <summary>Gets the index of the item shown at a rank.</summary>
        public int IndexFromRank(int rank) => _indexes[rank];

        /// <summary>Gets the rank of the item at an index, or -1 when it has none.</summary>
        public int RankFromIndex(int index) => _indexes.IndexOf(index);

        /// <summary>Ranks all the items in their own order.</summary>
        public void OnReset(int count)
        {
            _indexes.Clear();
            for (int i = 0; i < count; i++)
                _indexes.Add(i);
        }

        /// <summary>Items were inserted at an index: later indexes shift, and the new items are ranked where
        /// their index falls among the ranked ones.</summary>
        public void OnAdded(int startIndex, int count, int totalCount)
        {
            for (int r = 0; r < _indexes.Count; r++)
                if (_indexes[r] >= startIndex)
                    _indexes[r] += count;
            int rank = 0;
            while (rank < _indexes.Count && _indexes[rank] < startIndex)
                rank++;
            for (int i = 0; i < count; i++)
                _indexes.Insert(rank + i, startIndex + i);
        }

        /// <summary>Items were removed from an index: they lose their ranks, and later indexes shift.</summary>
        public void OnRemoved(int startIndex, int count)
        {
            _indexes.RemoveAll(i => i >= startIndex && i < startIndex + count);
            for (int r = 0; r < _indexes.Count; r++)
                if (_indexes[r] >= startIndex + count)
                    _indexes[r] -= count;
        }

        /// <summary>Shows the item at oldIndex at the rank of the item at newIndex.</summary>
        public void VirtualMove(int oldIndex, int newIndex)
        {
            int newRank = RankFromIndex(newIndex);
            if (newRank < 0 || !_indexes.Remove(oldIndex))
                return;
            _indexes.Insert(newRank, oldIndex);
        }

        /// <summary>Takes the item at an index out of the ranks.</summary>
        public void VirtualRemove(int index)
        {
            _indexes.Remove(index);
        }
    }
}
