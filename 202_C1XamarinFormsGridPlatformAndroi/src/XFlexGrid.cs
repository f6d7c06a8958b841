/*
 * Provides extension methods that convert grid settings between the Xamarin.Forms grid types and
 * the native Android grid types: ToNative goes from Forms to native, and FromNative goes back.
 * Most enum conversions use explicit switches whose default arm returns a fallback member, so an
 * unmatched value never throws. Grid-lines visibility and headers visibility are cast by numeric
 * value instead. Cell ranges let null through, and nullable cell types are unwrapped and handed to
 * the non-nullable overloads. Menu items and cell-factory change notices are rebuilt as new native
 * objects.
 */
using System;
using Android.Content;
using Android.Graphics;
using C1.Android.Core;
using C1.Android.Grid;
namespace C1.Xamarin.Forms.Grid.Platform.Android
{
    internal static class XFlexGrid
    {
        /// <summary>
        /// A plain enum cast keeps the underlying number, not the member name. Each Forms value
        /// therefore becomes whichever native member has the same numeric value.
        /// </summary>
        public static C1.Android.Grid.GridLinesVisibility ToNative(this C1.Xamarin.Forms.Grid.GridLinesVisibility gridLinesVisibility) => (C1.Android.Grid.GridLinesVisibility)gridLinesVisibility;
        public static C1.Android.Grid.GridSelectionMode ToNative(this C1.Xamarin.Forms.Grid.GridSelectionMode gridSelectionMode)
        {
            // RowRange shares the default arm, so any value not listed also maps to RowRange. For
            // example, an out-of-range (GridSelectionMode)99 becomes native RowRange.
            switch (gridSelectionMode)
            {
                case Xamarin.Forms.Grid.GridSelectionMode.None:
                    return C1.Android.Grid.GridSelectionMode.None;
                case Xamarin.Forms.Grid.GridSelectionMode.Row:
                    return C1.Android.Grid.GridSelectionMode.Row;
                case Xamarin.Forms.Grid.GridSelectionMode.Cell:
                    return C1.Android.Grid.GridSelectionMode.Cell;
                case Xamarin.Forms.Grid.GridSelectionMode.CellRange:
                    return C1.Android.Grid.GridSelectionMode.CellRange;
                case Xamarin.Forms.Grid.GridSelectionMode.RowRange:
                default:
                    return C1.Android.Grid.GridSelectionMode.RowRange;
            }
        }

        /// <summary>
        /// Reduces the native state to two outcomes. Native None stays None, and every other native
        /// state becomes Selected.
        /// </summary>
        public static GridSelectedState FromNative(this C1.Android.Grid.GridSelectedState selectedState)
        {
            return (selectedState == C1.Android.Grid.GridSelectedState.None) ? GridSelectedState.None : GridSelectedState.Selected;
        }
        /// <summary>
        /// The Value is carried over unchanged and only the unit is translated. For example, a
        /// native Star length of 2 becomes a Forms 2* length, and Auto keeps its value the same
        /// way.
        /// </summary>
        public static global::Xamarin.Forms.GridLength FromNative(this C1.Android.Grid.GridLength lenght)
        {
            switch (lenght.GridUnitType)
            {
                case C1.Android.Grid.GridUnitType.Star:
                    return new global::Xamarin.Forms.GridLength(lenght.Value, global::Xamarin.Forms.GridUnitType.Star);
                case C1.Android.Grid.GridUnitType.Auto:
                    return new global::Xamarin.Forms.GridLength(lenght.Value, global::Xamarin.Forms.GridUnitType.Auto);
                // Absolute and any unknown unit become an absolute length with the same value, with
                // no unit scaling.
                case C1.Android.Grid.GridUnitType.Absolute:
                default:
                    return new global::Xamarin.Forms.GridLength(lenght.Value);
            }
        }
        /// <summary>
        /// Mirrors FromNative. Star and Auto keep their unit, while Absolute and any unlisted unit
        /// are built from the value alone. For example, a Forms absolute width of 40 becomes a
        /// native length of 40.
        /// </summary>
        public static C1.Android.Grid.GridLength ToNative(this global::Xamarin.Forms.GridLength lenght)
        {
            switch (lenght.GridUnitType)
            {
                case global::Xamarin.Forms.GridUnitType.Star:
                    return new C1.Android.Grid.GridLength(lenght.Value, C1.Android.Grid.GridUnitType.Star);
                case global::Xamarin.Forms.GridUnitType.Auto:
                    return new C1.Android.Grid.GridLength(lenght.Value, C1.Android.Grid.GridUnitType.Auto);
                case global::Xamarin.Forms.GridUnitType.Absolute:
                default:
                    return new C1.Android.Grid.GridLength(lenght.Value);
            }
        }
        /// <summary>
        /// Copies both corners in the order Row, Column, Row2, Column2. A null range maps to null
        /// instead of throwing, so an absent selection passes straight across.
        /// </summary>
        public static C1.Android.Grid.GridCellRange ToNative(this C1.Xamarin.Forms.Grid.GridCellRange range)
        {
            return range == null ? null : new C1.Android.Grid.GridCellRange(range.Row, range.Column, range.Row2, range.Column2);
        }
        public static C1.Xamarin.Forms.Grid.GridCellRange FromNative(this C1.Android.Grid.GridCellRange range)
        {
            return range == null ? null : new Xamarin.Forms.Grid.GridCellRange(range.Row, range.Column, range.Row2, range.Column2);
        }
        /// <summary>
        /// Null stays null. Otherwise the wrapped value goes through the non-nullable ToNative
        /// overload below.
        /// </summary>
        public static C1.Android.Grid.GridCellType? ToNative(this C1.Xamarin.Forms.Grid.GridCellType? cellType)
        {
            return cellType == null ? (C1.Android.Grid.GridCellType?)null : cellType.Value.ToNative();
        }
        /// <summary>
        /// Null stays null. Otherwise the wrapped value goes through the non-nullable FromNative
        /// overload below.
        /// </summary>
        public static C1.Xamarin.Forms.Grid.GridCellType? FromNative(this C1.Android.Grid.GridCellType? cellType)
        {
            return cellType == null ? (C1.Xamarin.Forms.Grid.GridCellType?)null : cellType.Value.FromNative();
        }
        public static C1.Android.Grid.GridCellType ToNative(this C1.Xamarin.Forms.Grid.GridCellType cellType)
        {
            switch (cellType)
            {
                case Xamarin.Forms.Grid.GridCellType.ColumnHeader:
                    return C1.Android.Grid.GridCellType.ColumnHeader;
                case Xamarin.Forms.Grid.GridCellType.RowHeader:
                    return C1.Android.Grid.GridCellType.RowHeader;
                case Xamarin.Forms.Grid.GridCellType.TopLeft:
                    return C1.Android.Grid.GridCellType.TopLeft;
                case Xamarin.Forms.Grid.GridCellType.Cell:
                // Cell shares the default arm, so any unlisted cell type is treated as a plain
                // data cell.
                default:
                    return C1.Android.Grid.GridCellType.Cell;
            }
        }
        public static C1.Xamarin.Forms.Grid.GridCellType FromNative(this C1.Android.Grid.GridCellType cellType)
        {
            switch (cellType)
            {
                case C1.Android.Grid.GridCellType.ColumnHeader:
                    return C1.Xamarin.Forms.Grid.GridCellType.ColumnHeader;
                case C1.Android.Grid.GridCellType.RowHeader:
                    return C1.Xamarin.Forms.Grid.GridCellType.RowHeader;
                case C1.Android.Grid.GridCellType.TopLeft:
                    return C1.Xamarin.Forms.Grid.GridCellType.TopLeft;
                case C1.Android.Grid.GridCellType.Cell:
                // Mirrors ToNative. An unlisted native cell type falls back to a plain Cell.
                default:
                    return C1.Xamarin.Forms.Grid.GridCellType.Cell;
            }
        }
        /// <summary>
        /// Converts by numeric value in the same way as GridLinesVisibility above.
        /// </summary>
        public static C1.Android.Grid.GridHeadersVisibility ToNative(this C1.Xamarin.Forms.Grid.GridHeadersVisibility headersVisibility) => (C1.Android.Grid.GridHeadersVisibility)headersVisibility;
        public static C1.Android.Grid.GridAllowMerging ToNative(this C1.Xamarin.Forms.Grid.GridAllowMerging allowMerging)
        {
            // The five listed values map one to one. Any value not listed here ends up as native
            // None.
            switch (allowMerging)
            {
                case Xamarin.Forms.Grid.GridAllowMerging.Cells:
                    return C1.Android.Grid.GridAllowMerging.Cells;
                case C1.Xamarin.Forms.Grid.GridAllowMerging.ColumnHeaders:
                    return C1.Android.Grid.GridAllowMerging.ColumnHeaders;
                case Xamarin.Forms.Grid.GridAllowMerging.RowHeaders:
                    return C1.Android.Grid.GridAllowMerging.RowHeaders;
                case Xamarin.Forms.Grid.GridAllowMerging.AllHeaders:
                    return C1.Android.Grid.GridAllowMerging.AllHeaders;
                case Xamarin.Forms.Grid.GridAllowMerging.All:
                    return C1.Android.Grid.GridAllowMerging.All;
                default:
                    return C1.Android.Grid.GridAllowMerging.None;
            }
        }

        public static C1.Android.Grid.GridAllowDragging ToNative(this C1.Xamarin.Forms.Grid.GridAllowDragging allowDragging)
        {
            switch (allowDragging)
            {
                case Xamarin.Forms.Grid.GridAllowDragging.Columns:
                    return C1.Android.Grid.GridAllowDragging.Columns;
                case Xamarin.Forms.Grid.GridAllowDragging.Rows:
                    return C1.Android.Grid.GridAllowDragging.Rows;
                case Xamarin.Forms.Grid.GridAllowDragging.Both:
                    return C1.Android.Grid.GridAllowDragging.Both;
                case Xamarin.Forms.Grid.GridAllowDragging.None:
                // None shares the default arm, so any unlisted value turns dragging off.
                default:
                    return C1.Android.Grid.GridAllowDragging.None;
            }
        }

        public static C1.Android.Grid.GridAllowResizing ToNative(this C1.Xamarin.Forms.Grid.GridAllowResizing allowResizing)
        {
            switch (allowResizing)
            {
                case Xamarin.Forms.Grid.GridAllowResizing.Columns:
                    return C1.Android.Grid.GridAllowResizing.Columns;
                case Xamarin.Forms.Grid.GridAllowResizing.Rows:
                    return C1.Android.Grid.GridAllowResizing.Rows;
                case Xamarin.Forms.Grid.GridAllowResizing.Both:
                    return C1.Android.Grid.GridAllowResizing.Both;
                case Xamarin.Forms.Grid.GridAllowResizing.None:
                // None shares the default arm, so any unlisted value turns resizing off.
                default:
                    return C1.Android.Grid.GridAllowResizing.None;
            }
        }

        /// <summary>
        /// Disabled stays Disabled; every other mode is sent as native Enabled zoom.
        /// </summary>
        public static C1.Android.Grid.GridZoomMode ToNative(this C1.Xamarin.Forms.Grid.GridZoomMode zoomMode) => zoomMode == Xamarin.Forms.Grid.GridZoomMode.Disabled ? C1.Android.Grid.GridZoomMode.Disabled : C1.Android.Grid.GridZoomMode.Enabled;


        /// <summary>
        /// The native item copies the Text once. Its callback reads the Forms item's Clicking
        /// delegate only when the item is clicked, so it runs whatever handler is assigned at that
        /// moment.
        /// </summary>
        public static C1.Android.Grid.GridMenuItem ToNative(this C1.Xamarin.Forms.Grid.GridMenuItem menuItem) => new C1.Android.Grid.GridMenuItem(menuItem.Text, () => menuItem?.Clicking?.Invoke());


        public static C1.Android.Grid.GridCellFactoryNotifyChange ToNative(this C1.Xamarin.Forms.Grid.GridCellFactoryNotifyChange change)
        {
            // Each action calls the native factory with only the fields that action needs. Add and
            // Visibility pass the new start index and count. Remove passes the old start index and
            // count. Move passes both start indexes plus NewItemsCount. Replace passes the old
            // start with both counts. Dimension needs only the new start. For example, removing 2
            // items at old index 3 calls CreateRemoveChange(IsHeader, 3, 2, IsAnimated).
            switch (change.Action)
            {
                case C1.Xamarin.Forms.Grid.GridCellFactoryNotifyChangeAction.Add:
                    return C1.Android.Grid.GridCellFactoryNotifyChange.CreateAddChange(change.IsHeader, change.NewStartingIndex, change.NewItemsCount, change.IsAnimated);

                case Xamarin.Forms.Grid.GridCellFactoryNotifyChangeAction.Remove:
                    return C1.Android.Grid.GridCellFactoryNotifyChange.CreateRemoveChange(change.IsHeader, change.OldStartingIndex, change.OldItemsCount, change.IsAnimated);

                case C1.Xamarin.Forms.Grid.GridCellFactoryNotifyChangeAction.Replace:
                    // Replace passes no IsAnimated flag, unlike Add, Remove, Move and Visibility.
                    return C1.Android.Grid.GridCellFactoryNotifyChange.CreateReplaceChange(change.IsHeader, change.OldStartingIndex, change.OldItemsCount, change.NewItemsCount);

                case C1.Xamarin.Forms.Grid.GridCellFactoryNotifyChangeAction.Move:
                    return C1.Android.Grid.GridCellFactoryNotifyChange.CreateMoveChange(change.IsHeader, change.OldStartingIndex, change.NewStartingIndex, change.NewItemsCount, change.IsAnimated);

                case C1.Xamarin.Forms.Grid.GridCellFactoryNotifyChangeAction.Visibility:
                    return C1.Android.Grid.GridCellFactoryNotifyChange.CreateVisibilityChange(change.IsHeader, change.NewStartingIndex, change.NewItemsCount, change.IsVisible, change.IsAnimated);

                case C1.Xamarin.Forms.Grid.GridCellFactoryNotifyChangeAction.Dimension:
                    return C1.Android.Grid.GridCellFactoryNotifyChange.CreateDimensionChange(change.IsHeader, change.NewStartingIndex);

                case Xamarin.Forms.Grid.GridCellFactoryNotifyChangeAction.Reset:
                // Reset and any unlisted action only carry IsHeader.
                default:
                    return C1.Android.Grid.GridCellFactoryNotifyChange.CreateResetChange(change.IsHeader);
            }
        }
    }
}
