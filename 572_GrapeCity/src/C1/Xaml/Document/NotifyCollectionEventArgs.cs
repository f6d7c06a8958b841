using System;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Provides data for the event that is raised when a collection is changed.
    /// </summary>
    public class NotifyCollectionEventArgs : EventArgs
    {
        /// <summary>
        /// Represents a value indicating that entire collection is cleared.
        /// </summary>
        public static readonly NotifyCollectionEventArgs Clear = new NotifyCollectionEventArgs(CollectionAction.Clear, -1);

        /// <summary>
        /// The shared Clear instance uses index -1, since no single item applies.
        /// </summary>
        CollectionAction _action;
        int _index;

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyCollectionEventArgs"/> class.
        /// </summary>
        /// <param name="action">Action that has been performed with the collection.</param>
        /// <param name="index">Index of the item that has been changed in the collection.</param>
        public NotifyCollectionEventArgs(CollectionAction action, int index)
        {
            _action = action;
            _index = index;
        }

        /// <summary>
        /// Gets the action that has been performed with the collection.
        /// </summary>
        public CollectionAction Action
        {
            get { return _action; }
        }
        /// <summary>
        /// Gets the index of the item that has been changed in the collection.
        /// </summary>
        public int Index
        {
            get { return _index; }
        }
    }

}
