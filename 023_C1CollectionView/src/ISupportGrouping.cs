using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace C1.CollectionView
{
    /// <summary>
    /// Represents the ability to support asynchronous grouping of a collection view.
    /// </summary>
    public interface ISupportGrouping
    {
        /// <summary>
        /// Gets a value indicating whether the collection can be grouped by the specified grouping expressions.
        /// </summary>
        /// <param name="groupDescriptions">The grouping expressions.</param>
        /// <returns><c>true</c> if the collection can be grouped by the specified grouping expressions; <c>false</c> otherwise.</returns>
        bool CanGroup(params GroupDescription[] groupDescriptions);

        /// <summary>
        /// Gets the grouping descriptions currently used on this collection view.
        /// </summary>
        IReadOnlyList<GroupDescription> GroupDescriptions { get; }

        /// <summary>
        /// Groups this collection view by the specified grouping description and by default sort the implicit sort
        /// expression created for each <see cref="GroupDescription"/>.
        /// This change must be immediately reflected in this collection view,
        /// the client should not need to invoke a refresh or anything of the sort.
        /// </summary>
        Task GroupAsync(params GroupDescription[] groupDescriptions);

        /// <summary>
        /// Gets a value indicating whether this collection view is viewed as a "flat" list of items.
        /// E.g. the collection view is part of a non-grouped list, or it's a leaf of the group tree.
        /// </summary>
        bool IsPlain { get; }

        /// <summary>
        /// Occurs when <see cref="GroupDescriptions"/> property changes.
        /// </summary>
        event EventHandler GroupChanged;
    }
}
