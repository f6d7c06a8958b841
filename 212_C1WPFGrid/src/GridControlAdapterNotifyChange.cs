using System;
using System.Windows;
using C1.WPF.Core;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Identifies how the source data has changed and provides change specification
    /// in terms of the index and number of values affected.
    /// </summary>
    /// <seealso cref="GridControlAdapter.RowsChanged"/>
    public class GridControlAdapterNotifyChange
    {
        /// <summary>
        /// The constructor is private, so every instance comes from one of the static Create
        /// methods, and each sets only the fields its action uses.
        /// </summary>
        private GridControlAdapterNotifyChange()
        {
        }

        /// <summary>
        /// Gets the action that led to this change.
        /// </summary>
        public GridControlAdapterNotifyChangeAction Action { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the affected range(s) become visible or invisible.
        /// </summary>
        public bool IsVisible { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the change operation should render animated.
        /// </summary>
        public bool IsAnimated { get; private set; }

        /// <summary>
        /// Gets the number of new items after the change.
        /// </summary>
        public int NewItemsCount { get; private set; }

        /// <summary>
        /// Gets the new index at which the change occurred.
        /// </summary>
        public int NewStartingIndex { get; private set; }

        /// <summary>
        /// Gets the number of old items before the change.
        /// </summary>
        public int OldItemsCount { get; private set; }

        /// <summary>
        /// Gets the old index at which the change occurred.
        /// </summary>
        public int OldStartingIndex { get; private set; }

        /// <summary>
        /// Creates a new <see cref="GridControlAdapterNotifyChange"/> with information about adding items to source data.
        /// </summary>
        /// <param name="newStartingIndex">Index at which the consecutive items were added.</param>
        /// <param name="count">Number of consecutive items that were added.</param>
        /// <param name="isAnimated">Indicates whether the change operation should render animated.</param>
        public static GridControlAdapterNotifyChange CreateAddChange(int newStartingIndex, int count, bool isAnimated)
        {
            // An add sets only the New fields, so OldStartingIndex and OldItemsCount stay 0 and
            // IsVisible stays false.
            return new GridControlAdapterNotifyChange
            {
                Action = GridControlAdapterNotifyChangeAction.Add,
                IsAnimated = isAnimated,
                NewStartingIndex = newStartingIndex,
                NewItemsCount = count,
            };
        }

        /// <summary>
        /// Creates a new <see cref="GridControlAdapterNotifyChange"/> with information about removing items from source data.
        /// </summary>
        /// <param name="oldStartingIndex">Index from which the consecutive items were removed.</param>
        /// <param name="count">Number of consecutive items that were removed.</param>
        /// <param name="isAnimated">Indicates whether the change operation should render animated.</param>
        public static GridControlAdapterNotifyChange CreateRemoveChange(int oldStartingIndex, int count, bool isAnimated)
        {
            // A remove sets only the Old fields, so NewStartingIndex and NewItemsCount stay 0.
            return new GridControlAdapterNotifyChange
            {
                Action = GridControlAdapterNotifyChangeAction.Remove,
                IsAnimated = isAnimated,
                OldStartingIndex = oldStartingIndex,
                OldItemsCount = count,
            };
        }

        /// <summary>
        /// Creates a new <see cref="GridControlAdapterNotifyChange"/> with information about the number of
        /// items at a given index in the source data, unchanging.
        /// </summary>
        /// <param name="startingIndex">Index at which consecutive items were replaced.</param>
        /// <param name="oldItemsCount">Number of consecutive items that were replaced.</param>
        /// <param name="newItemsCount">Number of consecutive items that replaced old items.</param>
        public static GridControlAdapterNotifyChange CreateReplaceChange(int startingIndex, int oldItemsCount, int newItemsCount)
        {
            // A replace takes no animation flag, so IsAnimated is always false for this action.
            var change = new GridControlAdapterNotifyChange
            {
                Action = GridControlAdapterNotifyChangeAction.Replace,
            };
            // Old and new start at the same index, and only the counts may differ. For example, 2
            // items replaced by 3 at index 5 gives Old 5/2 and New 5/3.
            change.OldStartingIndex = change.NewStartingIndex = startingIndex;
            change.OldItemsCount = oldItemsCount;
            change.NewItemsCount = newItemsCount;
            return change;
        }

        /// <summary>
        /// Creates a new <see cref="GridControlAdapterNotifyChange"/> with information about moving consecutive items in source data.
        /// </summary>
        /// <param name="oldStartingIndex">Old index at which the consecutive items were.</param>
        /// <param name="newStartingIndex">New index at which the consecutive items are now.</param>
        /// <param name="count">Number of consecutive items that were moved.</param>
        /// <param name="isAnimated">Indicates whether the change operation should render animated.</param>
        public static GridControlAdapterNotifyChange CreateMoveChange(int oldStartingIndex, int newStartingIndex, int count, bool isAnimated)
        {
            var change = new GridControlAdapterNotifyChange
            {
                Action = GridControlAdapterNotifyChangeAction.Move,
                IsAnimated = isAnimated,
                OldStartingIndex = oldStartingIndex,
                NewStartingIndex = newStartingIndex,
            };
            // A move keeps the item count, so both counts are equal and only the start indices
            // differ. For example, 2 items moved from index 4 to index 1 gives Old 4/2 and New
            // 1/2.
            change.OldItemsCount = change.NewItemsCount = count;
            return change;
        }

        /// <summary>
        /// Creates a new <see cref="GridControlAdapterNotifyChange"/> with information that substantial changes have been made to source data.
        /// </summary>
        public static GridControlAdapterNotifyChange CreateResetChange()
        {
            // A reset carries no indices or counts, and every numeric field stays 0.
            return new GridControlAdapterNotifyChange
            {
                Action = GridControlAdapterNotifyChangeAction.Reset,
            };
        }

        /// <summary>
        /// Creates a new <see cref="GridControlAdapterNotifyChange"/> with information about changing the visibility of consecutive ranges in the source data.
        /// </summary>
        /// <param name="startingIndex">Index at which the consecutive items whose visibility changed.</param>
        /// <param name="count">Number of consecutive items whose visibility changed.</param>
        /// <param name="isVisible">Indicates whether the item becomes visible or invisible.</param>
        /// <param name="isAnimated">Indicates whether the change operation should animated.</param>
        public static GridControlAdapterNotifyChange CreateVisibilityChange(int startingIndex, int count, bool isVisible, bool isAnimated)
        {
            // A visibility change records its range in the New fields only, and the Old fields
            // stay 0.
            return new GridControlAdapterNotifyChange
            {
                Action = GridControlAdapterNotifyChangeAction.Visibility,
                IsAnimated = isAnimated,
                IsVisible = isVisible,
                NewStartingIndex = startingIndex,
                NewItemsCount = count,
            };
        }

        /// <summary>
        /// Creates a new <see cref="GridControlAdapterNotifyChange"/> with information about changing the size of a row or column.
        /// </summary>
        public static GridControlAdapterNotifyChange CreateDimensionChange(int index)
        {
            // A dimension change always covers exactly one row or column at the given index, and
            // it is never animated.
            return new GridControlAdapterNotifyChange
            {
                Action = GridControlAdapterNotifyChangeAction.Dimension,
                NewStartingIndex = index,
                NewItemsCount = 1,
            };
        }
    }
}
