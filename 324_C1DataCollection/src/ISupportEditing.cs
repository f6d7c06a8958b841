using System.Threading.Tasks;

namespace C1.DataCollection
{
    /// <summary>
    /// Provides methods indicating whether and how objects can be added, removed or replaced in a data collection.
    /// </summary>
    public interface ISupportEditing
    {
        /// <summary>
        /// Determines whether a new item can be inserted at the specified index.
        /// </summary>
        /// <param name="index">The index to operate on.</param>
        /// <returns>True if a new item can be inserted at this index, otherwise false.</returns>
        bool CanInsert(int index);
        /// <summary>
        /// Determines whether an item at the specified index can be removed.
        /// </summary>
        /// <param name="index">The index to operate on.</param>
        /// <returns>True if an item at this index can be removed, otherwise false.</returns>
        bool CanRemove(int index);
        /// <summary>
        /// Determines whether an item at the specified index can be replaced.
        /// </summary>
        /// <param name="index">The index to operate on.</param>
        /// <returns>True if an item at this index can be replaced, otherwise false.</returns>
        bool CanReplace(int index);
        /// <summary>
        /// Determines whether the collection can be rearranged moving an item from one index to another.
        /// </summary>
        /// <param name="fromIndex">The original index for the item to move.</param>
        /// <param name="toIndex">The destination index for the item.</param>
        /// <returns>True if rearranging moving an item from <paramref name="fromIndex"/> to <paramref name="toIndex"/> is supported, otherwise false.</returns>
        bool CanMove(int fromIndex, int toIndex);
        /// <summary>
        /// Inserts a new item at the specified index.
        /// </summary>
        /// <param name="index">The index to operate on.</param>
        /// <param name="item">The item to insert.</param>
        /// <returns>The index of the new item. The index may not coincide with the input argument.</returns>
        Task<int> InsertAsync(int index, object item);
        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">The index to operate on.</param>
        Task RemoveAsync(int index);
        /// <summary>
        /// Replaces the existing item at the specified index with a new item.
        /// </summary>
        /// <param name="index">The index to operate on.</param>
        /// <param name="item">The item to add.</param>
        Task ReplaceAsync(int index, object item);
        /// <summary>
        /// Moves an item from one index to another.
        /// </summary>
        /// <param name="fromIndex">The original index of the item to move.</param>
        /// <param name="toIndex">The destination index for the item.</param>
        Task MoveAsync(int fromIndex, int toIndex);
    }
}
