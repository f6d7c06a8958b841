// Joined from the WPF copy (618_C1WPF, C1.WPF.SelectionChangedEventArgs<T>).
using System;

namespace C1.Xaml
{
    /// <summary>
    /// Defines the data associated with a selection change: the items added to and removed from the selection.
    /// </summary>
    public class SelectionChangedEventArgs<T> : EventArgs
    {
        public SelectionChangedEventArgs(IOrderedSet<T> addedItems, IOrderedSet<T> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }

        /// <summary>
        /// Gets the items that were added to the selection.
        /// </summary>
        public IOrderedSet<T> AddedItems { get; private set; }

        /// <summary>
        /// Gets the items that were removed from the selection.
        /// </summary>
        public IOrderedSet<T> RemovedItems { get; private set; }
    }
}
