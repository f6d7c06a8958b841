using System;
using System.Collections.Generic;
using C1.DataCollection;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Represents a change to the data in the grid 
    /// </summary>
    public class GridControlAdapterNotifyChange
    {
        /// <summary>
        /// Instances come only from the static Create methods, which fill just the properties that
        /// their action uses.
        /// </summary>
        private GridControlAdapterNotifyChange() { }

        /// <summary>
        /// Gets the action taken due to the change.
        /// </summary>
        public GridControlAdapterNotifyChangeAction Action { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the change made the data visible or invisible.
        /// </summary>
        public bool IsVisible { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the change should have an animated effect.
        /// </summary>
        public bool IsAnimated { get; private set; }

        /// <summary>
        /// Gets the number of items added by the change.
        /// </summary>
        public int NewItemsCount { get; private set; }

        /// <summary>
        /// Gets the position of the inserted data.
        /// </summary>
        public int NewStartingIndex { get; private set; }

        /// <summary>
        /// Gets the number of items removed by the change.
        /// </summary>
        public int OldItemsCount { get; private set; }

        /// <summary>
        /// Gets the existing position of the data changed.
        /// </summary>
        public int OldStartingIndex { get; private set; }

        /// <summary>
        /// Creates <see cref="GridControlAdapterNotifyChange"/> that represents an addition of cells.
        /// </summary>
        /// <param name="newStartingIndex">The index where the cells are added.</param>
        /// <param name="count">The count of the cells added.</param>
        /// <param name="isAnimated">Whether added cells should be animated or not.</param>
        /// <returns>The created <see cref="GridControlAdapterNotifyChange"/> object.</returns>
        public static GridControlAdapterNotifyChange CreateAddChange(int newStartingIndex, int count, bool isAnimated)
        {
            // An Add change leaves the old index and count at zero. For example, adding 3 at index
            // 5 gives NewStartingIndex 5 and NewItemsCount 3.
            return new GridControlAdapterNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Add,
                IsAnimated = isAnimated,
                NewStartingIndex = newStartingIndex,
                NewItemsCount = count
            };
        }

        /// <summary>
        /// Creates <see cref="GridControlAdapterNotifyChange"/> that represents an removal of cells.
        /// </summary>
        /// <param name="oldStartingIndex">The index where the cells are removed.</param>
        /// <param name="count">The count of the cells removed.</param>
        /// <param name="isAnimated">Whether removed cells should be animated or not.</param>
        /// <returns>The created <see cref="GridControlAdapterNotifyChange"/> object.</returns>
        public static GridControlAdapterNotifyChange CreateRemoveChange(int oldStartingIndex, int count, bool isAnimated)
        {
            return new GridControlAdapterNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Remove,
                IsAnimated = isAnimated,
                OldStartingIndex = oldStartingIndex,
                OldItemsCount = count
            };
        }

        /// <summary>
        /// Creates <see cref="GridControlAdapterNotifyChange"/> that represents a replacement of consecutive cells.
        /// </summary>
        /// <param name="startingIndex">The starting index of the cells replaced.</param>
        /// <param name="oldItemsCount">The count of the cells replaced.</param>
        /// <param name="newItemsCount">The count of the cells that replaced old ones.</param>
        /// <returns>The created <see cref="GridControlAdapterNotifyChange"/> object.</returns>
        public static GridControlAdapterNotifyChange CreateReplaceChange(int startingIndex, int oldItemsCount, int newItemsCount)
        {
            // Both indices are the same because a replacement stays in place, while the counts may
            // differ. For example, replacing 2 cells with 4 at index 7 gives Old 7/2 and New 7/4.
            return new GridControlAdapterNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Replace,

                OldStartingIndex = startingIndex,
                NewStartingIndex = startingIndex,
                OldItemsCount = oldItemsCount,
                NewItemsCount = newItemsCount
            };
        }

        /// <summary>
        /// Creates <see cref="GridControlAdapterNotifyChange"/> that represents a moving of consecutive cells.
        /// </summary>
        /// <param name="oldStartingIndex">The index where the moving cells originate.</param>
        /// <param name="newStartingIndex">The target index of the moving cells.</param>
        /// <param name="count">The count of the moving cells.</param>
        /// <param name="isAnimated">Whether cells are moved with animation or not.</param>
        /// <returns>The created <see cref="GridControlAdapterNotifyChange"/> object.</returns>
        public static GridControlAdapterNotifyChange CreateMoveChange(int oldStartingIndex, int newStartingIndex, int count, bool isAnimated)
        {
            // A move keeps its count, so the old and new counts are equal. Moving 2 cells from 3
            // to 8 gives Old 3/2 and New 8/2.
            return new GridControlAdapterNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Move,
                IsAnimated = isAnimated,
                OldStartingIndex = oldStartingIndex,
                NewStartingIndex = newStartingIndex,
                OldItemsCount = count,
                NewItemsCount = count
            };
        }

        /// <summary>
        /// Creates <see cref="GridControlAdapterNotifyChange"/> that represents a full reset of the grid.
        /// </summary>
        /// <returns>The created <see cref="GridControlAdapterNotifyChange"/> object.</returns>
        public static GridControlAdapterNotifyChange CreateResetChange()
        {
            // A reset carries no index or count, so every numeric property stays zero.
            return new GridControlAdapterNotifyChange() { Action = GridControlAdapterNotifyChangeAction.Reset };
        }

        /// <summary>
        /// Creates <see cref="GridControlAdapterNotifyChange"/> that represents a change of visibility of consecutive cells.
        /// </summary>
        /// <param name="startingIndex">The starting index of the cells which visibility changes.</param>
        /// <param name="count">The count of the cells whose visibility changes.</param>
        /// <param name="isVisible">Whether the cell visibility is changed to visible or invisible.</param>
        /// <param name="isAnimated">Whether cells are animated on visibility change or not.</param>
        /// <returns>The created <see cref="GridControlAdapterNotifyChange"/> object.</returns>
        public static GridControlAdapterNotifyChange CreateVisibilityChange(int startingIndex, int count, bool isVisible, bool isAnimated)
        {
            // Showing and hiding share this one action, and IsVisible tells which one it is.
            return new GridControlAdapterNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Visibility,
                IsAnimated = isAnimated,
                IsVisible = isVisible,
                NewStartingIndex = startingIndex,
                NewItemsCount = count
            };
        }

        /// <summary>
        /// Creates <see cref="GridControlAdapterNotifyChange"/> that represents a change in size of consecutive cells.
        /// </summary>
        /// <param name="index">The starting index of the dimensions with change in size.</param>
        /// <param name="count">The count of the dimensions with change in size.</param>
        /// <returns>The created <see cref="GridControlAdapterNotifyChange"/> object.</returns>
        public static GridControlAdapterNotifyChange CreateDimensionChange(int index, int count = 1)
        {
            // The count defaults to 1, so the call made after an edit marks only the edited row.
            return new GridControlAdapterNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Dimension,
                NewStartingIndex = index,
                NewItemsCount = count
            };
        }
    }
}
