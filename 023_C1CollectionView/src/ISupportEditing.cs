using System.Linq;
using System.Threading.Tasks;

namespace C1.CollectionView
{
    /// <summary>
    /// Represents a collection view that supports asynchronous item editing operations (insert, replace, remove, move).
    /// </summary>
    public interface ISupportEditing
    {
        /// <summary>
        /// Gets a value indicating whether it is possible to insert an item at the specified index of this collection view.
        /// </summary>
        bool CanInsert(int index);

        /// <summary>
        /// Gets a value indicating whether it is possible to remove an item at the specified index of this collection view.
        /// </summary>
        bool CanRemove(int index);

        /// <summary>
        /// Gets a value indicating whether it is possible to replace an item at the specified index of this collection view.
        /// </summary>
        bool CanReplace(int index);

        /// <summary>
        /// Gets a value indicating whether item at the specified index can be moved to another index.
        /// </summary>
        bool CanMove(int fromIndex, int toIndex);

        /// <summary>
        /// Inserts item in the source collection.
        /// This change must be immediately reflected in this collection view,
        /// the client should not need to invoke a refresh or anything of the sort.
        /// </summary>
        Task<int> InsertAsync(int index, object item);

        /// <summary>
        /// Removes item at the specified index from the source collection.
        /// This change must be immediately reflected in this collection view,
        /// the client should not need to invoke a refresh or anything of the sort.
        /// </summary>
        Task RemoveAsync(int index);

        /// <summary>
        /// Replaces item at the specified index from the source collection.
        /// This change must be immediately reflected in this collection view,
        /// the client should not need to invoke a refresh or anything of the sort.
        /// </summary>
        Task ReplaceAsync(int index, object item);

        /// <summary>
        /// Moves item at the specified index to another index in the source collection.
        /// This change must be immediately reflected in this collection view,
        /// the client should not need to invoke a refresh or anything of the sort.
        /// </summary>
        Task MoveAsync(int fromIndex, int toIndex);
    }
}
