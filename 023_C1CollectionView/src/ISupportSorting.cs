using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace C1.CollectionView
{
    /// <summary>
    /// Provides methods for sorting the items in a collection view.
    /// </summary>
    public interface ISupportSorting
    {
        /// <summary>
        /// Gets a value indicating whether the collection can be sorted according to the given expressions.
        /// </summary>
        bool CanSort(params SortDescription[] sortDescriptions);

        /// <summary>
        /// Gets the sorting expressions currently used by this collection view.
        /// </summary>
        IReadOnlyList<SortDescription> SortDescriptions { get; }

        /// <summary>
        /// Sorts this collection view according to the given sorting expressions.
        /// This change must be immediately reflected in this collection view,
        /// the client should not need to invoke a refresh or anything of the sort.
        /// </summary>
        Task SortAsync(params SortDescription[] sortDescriptions);

        /// <summary>
        /// Occurs when <see cref="SortDescriptions"/> property changes.
        /// </summary>
        event EventHandler SortChanged;
    }

    /// <summary>
    /// Direction of a sort. Automatic is the first member, so it is the value 0, and any field or
    /// default of this type is Ascending until set otherwise.
    /// </summary>
    public enum SortDirection
    {
        /// <summary>
        /// Members rely on declaration order for their numeric values, so adding one above
        /// Descending would change the stored meaning of existing values.
        /// </summary>
        Ascending,
        Descending
    }
}
