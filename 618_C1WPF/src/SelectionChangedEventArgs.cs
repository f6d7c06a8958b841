using System;

namespace C1.WPF
{
    /// <summary>
    /// Defines the data associated with the <see cref="C1TreeViewGroup.SelectionChanged"/> event.
    /// </summary>
    public class SelectionChangedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Both sets are stored as given, with no copy and no null check, so the handler sees
        /// exactly what the raiser passed.
        /// </summary>
        public SelectionChangedEventArgs(IOrderedSet<T> addedItems, IOrderedSet<T> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }

        /// <summary>
        /// Gets the items that were added to the <see cref="C1TreeViewGroup"/> selection.
        /// </summary>
        public IOrderedSet<T> AddedItems { get; private set; }

        /// <summary>
        /// Gets the items that were removed from the <see cref="C1TreeViewGroup"/> selection.
        /// </summary>
        public IOrderedSet<T> RemovedItems { get; private set; }
    }
}
