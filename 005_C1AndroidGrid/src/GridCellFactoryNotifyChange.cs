using System;

namespace C1.Android.Grid
{
    /// <summary>
    /// Encapsulates the changes made to the underlying <see cref="IGridPanel"/> managed by the <see cref="GridCellFactoryBase"/> class.
    /// This object is used by the <see cref="GridCellFactoryBase"/> to notify the listeners about the changes that occurred in the cell factory.
    /// </summary>
    internal class GridCellFactoryNotifyChange
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridCellFactoryNotifyChange"/> class.
        /// </summary>
        GridCellFactoryNotifyChange()
        {
        }

        /// <summary>
        /// Gets or sets the action that caused the change (such as Add, Reset, etc.) as a value of the <see cref="GridCellFactoryNotifyChangeAction"/> enumeration.
        /// </summary>
        public GridCellFactoryNotifyChangeAction Action { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the change is applied to the row/columns headers (true) or to the grid's body (false).
        /// </summary>
        public bool IsHeader { get; private set; }

        /// <summary>
        /// Gets the visible state of the changed row(s)/column(s) when the action is <see cref="GridCellFactoryNotifyChangeAction.Visibility"/>.
        /// </summary>
        public bool IsVisible { get; private set; }

        /// <summary>
        /// Gets or sets whether to animate the operation.
        /// </summary>
        public bool IsAnimated { get; private set; }

        /// <summary>
        /// Gets the number of columns/rows that were added or changed by this operation.
        /// </summary>
        public int NewItemsCount { get; private set; }

        /// <summary>
        /// Gets the zero-based index where the new column(s)/row(s) are added or changed.
        /// </summary>
        public int NewStartingIndex { get; private set; }

        /// <summary>
        /// Gets the number of columns/rows that were removed or changed by this operation.
        /// </summary>
        public int OldItemsCount { get; private set; }

        /// <summary>
        /// Gets the zero-based index where the old column(s)/row(s) are removed or changed.
        /// </summary>
        public int OldStartingIndex { get; private set; }
        
        /// <summary>
        /// Returns a <see cref="GridCellFactoryNotifyChange"/> object that corresponds to an 'insert' operation.
        /// <para>In this operation, new <paramref name="count"/> row(s)/column(s) are inserted at position <paramref name="newStartingIndex"/>.</para>
        /// </summary>
        /// <param name="isHeader">Indicates whether this operation is related to row headers or column headers.</param>
        /// <param name="newStartingIndex">The index in the grid where the new rows/columns are inserted.</param>
        /// <param name="count">The total number of rows/columns that were inserted.</param>
        /// <param name="isAnimated">Indicates whether to animate the change when returned object is sent to the cell factory for processing.</param>
        /// <returns>A new instance of <see cref="GridCellFactoryNotifyChange"/> for the given parameters.</returns>
        internal static GridCellFactoryNotifyChange CreateAddChange(bool isHeader, int newStartingIndex, int count, bool isAnimated)
        {
            // Only the New fields are set for an insert; the Old index and count stay zero.
            return new GridCellFactoryNotifyChange
            {
                Action = GridCellFactoryNotifyChangeAction.Add,
                IsAnimated = isAnimated,
                IsHeader = isHeader,
                NewStartingIndex = newStartingIndex,
                NewItemsCount = count
            };
        }

        /// <summary>
        /// Returns a <see cref="GridCellFactoryNotifyChange"/> object that corresponds to a 'remove' operation.
        /// <para>In this operation, <paramref name="count"/> row(s)/column(s) are removed from position <paramref name="oldStartingIndex"/>.</para>
        /// </summary>
        /// <param name="isHeader">Indicates whether this operation is related to row headers or column headers.</param>
        /// <param name="oldStartingIndex">The index in the grid where the rows/columns were removed.</param>
        /// <param name="count">The total number of rows/columns that were removed.</param>
        /// <param name="isAnimated">Indicates whether to animate the change when returned object is sent to the cell factory for processing.</param>
        /// <returns>A new instance of <see cref="GridCellFactoryNotifyChange"/> for the given parameters.</returns>
        internal static GridCellFactoryNotifyChange CreateRemoveChange(bool isHeader, int oldStartingIndex, int count, bool isAnimated)
        {
            // A removal fills only the Old fields; the New index and count stay zero.
            return new GridCellFactoryNotifyChange
            {
                Action = GridCellFactoryNotifyChangeAction.Remove,
                IsAnimated = isAnimated,
                IsHeader = isHeader,
                OldStartingIndex = oldStartingIndex,
                OldItemsCount = count
            };
        }

        /// <summary>
        /// Returns a <see cref="GridCellFactoryNotifyChange"/> object that corresponds to a 'replace' operation.
        /// <para>In this operation, <paramref name="oldItemsCount"/> row(s)/column(s) are replaced with <paramref name="newItemsCount"/> row(s)/column(s) at position 
        /// <paramref name="startingIndex"/>.</para>
        /// </summary>
        /// <param name="isHeader">Indicates whether this operation is related to row headers or column headers.</param>
        /// <param name="startingIndex">The index in the grid where the rows/columns were replaced.</param>
        /// <param name="oldItemsCount">The total number of row/columns headers that were replaced.</param>
        /// <param name="newItemsCount">The total number of new row/columns headers that were inserted at the position specified by <paramref name="startingIndex"/>.</param>
        /// <returns>A new instance of <see cref="GridCellFactoryNotifyChange"/> for the given parameters.</returns>
        internal static GridCellFactoryNotifyChange CreateReplaceChange(bool isHeader, int startingIndex, int oldItemsCount, int newItemsCount)
        {
            // A replace keeps one position for old and new items, but the two counts can differ;
            // it is never animated.
            return new GridCellFactoryNotifyChange
            {
                Action = GridCellFactoryNotifyChangeAction.Replace,
                IsHeader = isHeader,
                OldStartingIndex = startingIndex,
                NewStartingIndex = startingIndex,
                OldItemsCount = oldItemsCount,
                NewItemsCount = newItemsCount
            };
        }

        /// <summary>
        /// Returns a <see cref="GridCellFactoryNotifyChange"/> object that corresponds to a 'move' operation.
        /// <para>In this operation, <paramref name="count"/> row(s)/column(s) are moved from position <paramref name="oldStartingIndex"/> to position <paramref name="newStartingIndex"/>.</para>
        /// </summary>
        /// <param name="isHeader">Indicates whether this operation is related to row headers or column headers.</param>
        /// <param name="oldStartingIndex">The index of the previous position where the rows/columns were deleted.</param>
        /// <param name="newStartingIndex">The index where the hrows/columns were moved.</param>
        /// <param name="count">The total number of row/columns headers that were moved.</param>
        /// <param name="isAnimated">Indicates whether to animate the change when returned object is sent to the cell factory for processing.</param>
        /// <returns>A new instance of <see cref="GridCellFactoryNotifyChange"/> for the given parameters.</returns>
        internal static GridCellFactoryNotifyChange CreateMoveChange(bool isHeader, int oldStartingIndex, int newStartingIndex, int count, bool isAnimated)
        {
            // A move keeps its count, so OldItemsCount and NewItemsCount are always equal, for
            // example moving 2 rows from 5 to 1 gives old 5, new 1, count 2 each.
            return new GridCellFactoryNotifyChange
            {
                Action = GridCellFactoryNotifyChangeAction.Move,
                IsAnimated = isAnimated,
                IsHeader = isHeader,
                OldStartingIndex = oldStartingIndex,
                NewStartingIndex = newStartingIndex,
                OldItemsCount = count,
                NewItemsCount = count
            };
        }

        /// <summary>
        /// Returns a <see cref="GridCellFactoryNotifyChange"/> object that corresponds to an 'reset' operation.
        /// </summary>
        /// <param name="isHeader">Indicates whether this operation is related to row headers or column headers.</param>
        /// <returns>A new instance of <see cref="GridCellFactoryNotifyChange"/> for the given parameters.</returns>
        internal static GridCellFactoryNotifyChange CreateResetChange(bool isHeader)
        {
            // A reset carries no indexes or counts; listeners must rebuild the whole header or
            // body panel.
            return new GridCellFactoryNotifyChange
            {
                Action = GridCellFactoryNotifyChangeAction.Reset,
                IsHeader = isHeader,
            };
        }

        /// <summary>
        /// Returns a <see cref="GridCellFactoryNotifyChange"/> object that corresponds to a 'visibility reset' operation.
        /// <para>In this operation, <paramref name="count"/> row(s)/column(s) changed the visibility status beginning at <paramref name="startingIndex"/>.</para>
        /// </summary>
        /// <param name="isHeader">Indicates whether this operation is related to row headers or column headers.</param>
        /// <param name="startingIndex">The index where the visibility change started.</param>
        /// <param name="count">The total number of row/columns headers that changed visibility.</param>
        /// <param name="isVisible">The visibility of each column.</param>
        /// <param name="isAnimated">Indicates whether to animate the change when returned object is sent to the cell factory for processing.</param>
        /// <returns>A new instance of <see cref="GridCellFactoryNotifyChange"/> for the given parameters.</returns>
        internal static GridCellFactoryNotifyChange CreateVisibilityChange(bool isHeader, int startingIndex, int count, bool isVisible, bool isAnimated)
        {
            // Visibility changes reuse the New fields for the affected span, and IsVisible applies
            // to every item in it.
            return new GridCellFactoryNotifyChange
            {
                Action = GridCellFactoryNotifyChangeAction.Visibility,
                IsAnimated = isAnimated,
                IsHeader = isHeader,
                IsVisible = isVisible,
                NewStartingIndex = startingIndex,
                NewItemsCount = count
            };
        }

        /// <summary>
        /// A dimension change always covers exactly one row or column, at the given index, and is
        /// never animated.
        /// </summary>
        internal static GridCellFactoryNotifyChange CreateDimensionChange(bool isHeader, int index)
        {
            return new GridCellFactoryNotifyChange
            {
                Action = GridCellFactoryNotifyChangeAction.Dimension,
                IsHeader = isHeader,
                NewStartingIndex = index,
                NewItemsCount = 1,
            };
        }
	}
}
