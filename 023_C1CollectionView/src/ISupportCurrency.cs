using System;
using System.ComponentModel;

namespace C1.CollectionView
{
    /// <summary>
    /// Represents the ability to support selection of a current item in a collection view.
    /// </summary>
    public interface ISupportCurrency
    {
        /// <summary>
        /// Gets the ordinal position of the current item in the collection view.
        /// </summary>
        int CurrentPosition { get; }

        /// <summary>
        /// Moves the current item to the given index.
        /// </summary>
        /// <returns><c>true</c> if the move succeeded.</returns>
        bool MoveCurrentToPosition(int index);

        /// <summary>
        /// Occurs before the current item changes.
        /// </summary>
        event EventHandler<CancelEventArgs> CurrentChanging;

        /// <summary>
        /// Occurs after the current item has changed.
        /// </summary>
        event EventHandler CurrentChanged;
    }
}
