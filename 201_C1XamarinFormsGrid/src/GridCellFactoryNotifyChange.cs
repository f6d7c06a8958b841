using System;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// A Description for a given change to be applied to the source collection of items in <see cref="IGridCellFactory"/>.
    /// </summary>
    /// <remarks>
    /// This class is required to provide enough information of the collection changes for the GridCellFactory,
    /// as well as to other parts of the FlexGrid in order to apply grid updates accordingly to the source collection changes.
    /// </remarks>
    internal class GridCellFactoryNotifyChange
    {
        // ctor. Not supposed to be used by a client.
        private GridCellFactoryNotifyChange()
        {
        }

        /// <summary>
        /// Indicates the type of change of the collection that fired the event.
        /// </summary>
        public GridCellFactoryNotifyChangeAction Action { get; private set; }

        /// <summary>
        /// Determines if the indicated new index for the rows or columns to be changed are referred to row or column headers instead of regular row or column.
        /// </summary>
        public bool IsHeader { get; private set; }

        /// <summary>
        /// Indicates that the change will make several rows or columns visible or invisible and they where not visible or visible before the change.
        /// </summary>
        /// <remarks>
        /// This flag does not apply when the change also indicates that there were visible rows or columns in the NewStaringIndex property,
        /// since the visibility of rows or column is a presentation concern, not data source concern, it may happen that some rows or columns
        /// are already visible and there is no need to insert them or animate. This flag is true if and only if the effect of this operation is
        /// that columns or rows hat were not visible before this operation, will be visible after the operation and viceversa.
        /// </remarks>
        public bool IsVisible { get; private set; }

        /// <summary>
        /// Indicates whether the observer should animate the change.
        /// </summary>
        public bool IsAnimated { get; private set; }

        /// <summary>
        /// Indicates the number of columns or rows added in the new index.
        /// </summary>
        public int NewItemsCount { get; private set; }

        /// <summary>
        /// Indicates the zero based new index to apply the change to.
        /// </summary>
        /// <remarks>
        /// If the row or column represented by the given indes is marked as non visible, it may happend that the change may not be applicable,
        ///  (for instance if the change is adding items). In this case, the client must look for next visible rows or columns on the same criteria
        /// as the <see cref="IGridCellFactory.FindNextVisible"/> method.
        /// </remarks>
        public int NewStartingIndex { get; private set; }

        /// <summary>
        /// Indicates the number of columns or rows removed in the old index.
        /// </summary>
        public int OldItemsCount { get; private set; }

        /// <summary>
        /// Indicates the zero based old index to apply the change to.
        /// </summary>
        /// <remarks>
        /// If the row or column represented by the given indes is marked as non visible, it may happend that the change may not be applicable,
        ///  (for instance if the change is adding items). In this case, the client must look for next visible rows or columns on the same criteria
        /// as the <see cref="IGridCellFactory.FindNextVisible"/> method.
        /// </remarks>
        public int OldStartingIndex { get; private set; }

        /// <summary>
        /// Creates a description of an add operation.
        /// </summary>
        /// <param name="isHeader">True if this is a change of rows in column headers or columns in rows headers.</param>
        /// <param name="newStartingIndex">The zero-based index indicating the new index.</param>
        /// <param name="count">The number of rows or columns added at the new index.</param>
        /// <param name="isAnimated">True if the grid must animate the insertion on screen.</param>
        /// <returns></returns>
        internal static GridCellFactoryNotifyChange CreateAddChange(bool isHeader, int newStartingIndex, int count, bool isAnimated)
        {
            // Only the Add fields are set; the Old index and count stay at 0 and IsVisible stays
            // false.
            var ret = new GridCellFactoryNotifyChange();
            ret.Action = GridCellFactoryNotifyChangeAction.Add;
            ret.IsAnimated = isAnimated;
            ret.IsHeader = isHeader;
            ret.NewStartingIndex = newStartingIndex;
            ret.NewItemsCount = count;
            return ret;
        }

        /// <summary>
        /// Creates a description of a remove operation.
        /// </summary>
        /// <param name="isHeader">True if this is a change of rows in column headers or columns in rows headers.</param>
        /// <param name="oldStartingIndex">The zero-based index indicating the removed index.</param>
        /// <param name="count">The number of rows or columns removed from the the old index.</param>
        /// <param name="isAnimated">True if the grid must animate the removal from the screen.</param>
        /// <returns></returns>
        internal static GridCellFactoryNotifyChange CreateRemoveChange(bool isHeader, int oldStartingIndex, int count, bool isAnimated)
        {
            // Only the Old fields are set for a removal; the New index and count stay at 0.
            var ret = new GridCellFactoryNotifyChange();
            ret.Action = GridCellFactoryNotifyChangeAction.Remove;
            ret.IsAnimated = isAnimated;
            ret.IsHeader = isHeader;
            ret.OldStartingIndex = oldStartingIndex;
            ret.OldItemsCount = count;
            return ret;
        }

        /// <summary>
        /// Creates a description of a replace operation.
        /// </summary>
        /// <param name="isHeader">True if this is a change of rows in column headers or columns in rows headers.</param>
        /// <param name="startingIndex">The starting point of replace.</param>
        /// <param name="oldItemsCount">The number of rows or columns replaced from the old collection.</param>
        /// <param name="newItemsCount">The number of new columns or rows used to replace the old.</param>
        /// <returns></returns>
        internal static GridCellFactoryNotifyChange CreateReplaceChange(bool isHeader, int startingIndex, int oldItemsCount, int newItemsCount)
        {
            // Replace is never animated, since IsAnimated is left false. Both starting indices
            // share the same value, while the two counts may differ, for example 3 old items
            // replaced by 5 new.
            var ret = new GridCellFactoryNotifyChange();
            ret.Action = GridCellFactoryNotifyChangeAction.Replace;
            ret.IsHeader = isHeader;
            ret.OldStartingIndex = ret.NewStartingIndex = startingIndex;
            ret.OldItemsCount = oldItemsCount;
            ret.NewItemsCount = newItemsCount;
            return ret;
        }

        /// <summary>
        /// Creates the description for a move operation.
        /// </summary>
        /// <param name="isHeader">True if this is a change of rows in column headers or columns in rows headers.</param>
        /// <param name="oldStartingIndex">Zero-based index indicating the original index where the rows or columns where.</param>
        /// <param name="newStartingIndex">Zero-based index indicating the new location of the rows or columns.</param>
        /// <param name="count">The number of moved rows or columns.</param>
        /// <param name="isAnimated">True if the grid should animate the move operation.</param>
        /// <returns></returns>
        internal static GridCellFactoryNotifyChange CreateMoveChange(bool isHeader, int oldStartingIndex, int newStartingIndex, int count, bool isAnimated)
        {
            // A move keeps its size, so the same count goes into both Old and New.
            var ret = new GridCellFactoryNotifyChange();
            ret.Action = GridCellFactoryNotifyChangeAction.Move;
            ret.IsAnimated = isAnimated;
            ret.IsHeader = isHeader;
            ret.OldStartingIndex = oldStartingIndex;
            ret.NewStartingIndex = newStartingIndex;
            ret.OldItemsCount = ret.NewItemsCount = count;
            return ret;
        }

        /// <summary>
        /// Creates the description for a reset operation.
        /// </summary>
        /// <param name="isHeader">True if this is a change of rows in column headers or columns in rows headers.</param>
        /// <returns>The change description for the reset.</returns>
        internal static GridCellFactoryNotifyChange CreateResetChange(bool isHeader)
        {
            // A reset carries no index or count; every numeric field stays 0, so observers must
            // rebuild the whole area.
            var ret = new GridCellFactoryNotifyChange();
            ret.Action = GridCellFactoryNotifyChangeAction.Reset;
            ret.IsHeader = isHeader;
            return ret;
        }

        /// <summary>
        /// Creates the description for a visibility operation.
        /// </summary>
        /// <param name="isHeader">True if this is a change of rows in column headers or columns in rows headers.</param>
        /// <param name="startingIndex">The zero-based index of the first visibility change.</param>
        /// <param name="count">The total number of rows or columns affected by the visibility change.</param>
        /// <param name="isVisible">True if the new state is visible, false if the new state is hidden.</param>
        /// <param name="isAnimated">True if the grid should animate the move operation.</param>
        /// <returns>The change description for the visibility change.</returns>
        internal static GridCellFactoryNotifyChange CreateVisibilityChange(bool isHeader, int startingIndex, int count, bool isVisible, bool isAnimated)
        {
            // The visibility range is stored in the New fields, the same place where Add stores
            // its range.
            var ret = new GridCellFactoryNotifyChange();
            ret.Action = GridCellFactoryNotifyChangeAction.Visibility;
            ret.IsAnimated = isAnimated;
            ret.IsHeader = isHeader;
            ret.IsVisible = isVisible;
            ret.NewStartingIndex = startingIndex;
            ret.NewItemsCount = count;
            return ret;
        }

        /// <summary>
        /// Creates the description for a row or column height change.
        /// </summary>
        /// <param name="isHeader">True if it is a row or column from header area.</param>
        /// <param name="index">The row or column index of the change.</param>
        /// <returns></returns>
        internal static GridCellFactoryNotifyChange CreateDimensionChange(bool isHeader, int index)
        {
            // A size change always concerns exactly one row or column, so the count is fixed at 1.
            var ret = new GridCellFactoryNotifyChange();
            ret.Action = GridCellFactoryNotifyChangeAction.Dimension;
            ret.IsHeader = isHeader;
            ret.NewStartingIndex = index;
            ret.NewItemsCount = 1;
            return ret;
        }
    }
}
