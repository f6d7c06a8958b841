/*
 * Extension methods that translate Xamarin.Forms grid enums, lengths, cell ranges and cell types
 * into their native iOS grid counterparts (ToNative) and, for some of them, back again
 * (FromNative). Each enum mapping is a switch or an if/else, and any value it does not list falls
 * to a fixed result instead of throwing. Null ranges and null nullable cell types pass through as
 * null, and the nullable cell-type overloads hand any value to the non-nullable ones. The methods
 * share no state, and each call builds or picks a fresh result from its argument alone.
 */
using System.Runtime.CompilerServices;
using C1.iOS.Grid;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid.Platform.iOS
{
    internal static class XFlexGrid
    {
        /// <summary>
        /// Horizontal, Vertical and All map by name, and both None and any unlisted value give
        /// native None.
        /// </summary>
        public static C1.iOS.Grid.GridLinesVisibility ToNative(this GridLinesVisibility gridLinesVisibility)
        {
            switch (gridLinesVisibility)
            {
                case GridLinesVisibility.Horizontal:
                    return C1.iOS.Grid.GridLinesVisibility.Horizontal;
                case GridLinesVisibility.Vertical:
                    return C1.iOS.Grid.GridLinesVisibility.Vertical;
                case GridLinesVisibility.All:
                    return C1.iOS.Grid.GridLinesVisibility.All;
                case GridLinesVisibility.None:
                default:
                    return C1.iOS.Grid.GridLinesVisibility.None;
            }
        }

        /// <summary>
        /// None, Row, Cell and CellRange map by name, and RowRange shares its branch with the
        /// fallback.
        /// </summary>
        public static C1.iOS.Grid.GridSelectionMode ToNative(this GridSelectionMode gridSelectionMode)
        {
            switch (gridSelectionMode)
            {
                case GridSelectionMode.None:
                    return C1.iOS.Grid.GridSelectionMode.None;
                case GridSelectionMode.Row:
                    return C1.iOS.Grid.GridSelectionMode.Row;
                case GridSelectionMode.Cell:
                    return C1.iOS.Grid.GridSelectionMode.Cell;
                case GridSelectionMode.CellRange:
                    return C1.iOS.Grid.GridSelectionMode.CellRange;
                case GridSelectionMode.RowRange:
                default:
                    // Any value not matched above ends up as RowRange, not None.
                    return C1.iOS.Grid.GridSelectionMode.RowRange;
            }
        }

        /// <summary>
        /// Only two Forms states come out: any native state other than None becomes Selected, so
        /// differences between non-None native states are not kept.
        /// </summary>
        public static GridSelectedState FromNative(this C1.iOS.Grid.GridSelectedState selectedState)
        {
            if (selectedState != C1.iOS.Grid.GridSelectedState.None)
                return GridSelectedState.Selected;
            else
                return GridSelectedState.None;
        }

        /// <summary>
        /// Value is copied unchanged with the unit carried across. Absolute and any unlisted unit
        /// use the one-argument Xamarin.Forms constructor, which makes an Absolute length. For
        /// example, a native Star length of 2 becomes GridLength(2, Star).
        /// </summary>
        public static global::Xamarin.Forms.GridLength FromNative(this C1.iOS.Grid.GridLength lenght)
        {
            switch (lenght.GridUnitType)
            {
                case C1.iOS.Grid.GridUnitType.Auto:
                    return new global::Xamarin.Forms.GridLength(lenght.Value, global::Xamarin.Forms.GridUnitType.Auto);
                case C1.iOS.Grid.GridUnitType.Star:
                    return new global::Xamarin.Forms.GridLength(lenght.Value, global::Xamarin.Forms.GridUnitType.Star);
                case C1.iOS.Grid.GridUnitType.Absolute:
                default:
                    return new global::Xamarin.Forms.GridLength(lenght.Value);
            }
        }

        /// <summary>
        /// Mirrors FromNative: Auto and Star keep their unit and value, while Absolute and any
        /// unlisted unit go through the one-argument native constructor with the same value.
        /// </summary>
        public static C1.iOS.Grid.GridLength ToNative(this global::Xamarin.Forms.GridLength lenght)
        {
            switch (lenght.GridUnitType)
            {
                case global::Xamarin.Forms.GridUnitType.Auto:
                    return new C1.iOS.Grid.GridLength(lenght.Value, C1.iOS.Grid.GridUnitType.Auto);
                case global::Xamarin.Forms.GridUnitType.Star:
                    return new C1.iOS.Grid.GridLength(lenght.Value, C1.iOS.Grid.GridUnitType.Star);
                case global::Xamarin.Forms.GridUnitType.Absolute:
                default:
                    return new C1.iOS.Grid.GridLength(lenght.Value);
            }
        }

        /// <summary>
        /// A null range gives null, so callers can pass no range without checking. Otherwise a new
        /// native range is built from Row, Column, Row2 and Column2 in that order. For example,
        /// rows 1 to 3 of column 0 become GridCellRange(1, 0, 3, 0).
        /// </summary>
        public static C1.iOS.Grid.GridCellRange ToNative(this GridCellRange range)
        {
            if (range == null)
                return null;
            return new C1.iOS.Grid.GridCellRange(range.Row, range.Column, range.Row2, range.Column2);
        }

        /// <summary>
        /// The reverse of ToNative for ranges. Null stays null, and otherwise a new Forms range
        /// gets the same four coordinates, so changes to one object do not reach the other.
        /// </summary>
        public static GridCellRange FromNative(this C1.iOS.Grid.GridCellRange range)
        {
            if (range == null)
                return null;

            return new GridCellRange(range.Row, range.Column, range.Row2, range.Column2);
        }

        /// <summary>
        /// Only the null case is handled here. A value is passed to the non-nullable ToNative, so
        /// both overloads share one mapping.
        /// </summary>
        public static C1.iOS.Grid.GridCellType? ToNative(this GridCellType? cellType)
        {
            if (cellType.HasValue)
                return cellType.Value.ToNative();

            return null;
        }

        /// <summary>
        /// Null maps to null. Any value goes to the non-nullable FromNative, so the nullable and
        /// plain overloads cannot disagree.
        /// </summary>
        public static GridCellType? FromNative(this C1.iOS.Grid.GridCellType? cellType)
        {
            if (cellType.HasValue)
                return cellType.Value.FromNative();

            return null;
        }

        /// <summary>
        /// ColumnHeader, RowHeader and TopLeft map by name. Cell and any unlisted type become
        /// native Cell.
        /// </summary>
        public static C1.iOS.Grid.GridCellType ToNative(this GridCellType cellType)
        {
            switch (cellType)
            {
                case GridCellType.ColumnHeader:
                    return C1.iOS.Grid.GridCellType.ColumnHeader;
                case GridCellType.RowHeader:
                    return C1.iOS.Grid.GridCellType.RowHeader;
                case GridCellType.TopLeft:
                    return C1.iOS.Grid.GridCellType.TopLeft;
                case GridCellType.Cell:
                default:
                    return C1.iOS.Grid.GridCellType.Cell;
            }
        }

        /// <summary>
        /// The exact inverse of the mapping above for the four listed types. An unlisted native
        /// type becomes Cell.
        /// </summary>
        public static GridCellType FromNative(this C1.iOS.Grid.GridCellType cellType)
        {
            switch (cellType)
            {
                case C1.iOS.Grid.GridCellType.ColumnHeader:
                    return GridCellType.ColumnHeader;
                case C1.iOS.Grid.GridCellType.RowHeader:
                    return GridCellType.RowHeader;
                case C1.iOS.Grid.GridCellType.TopLeft:
                    return GridCellType.TopLeft;
                case C1.iOS.Grid.GridCellType.Cell:
                default:
                    return GridCellType.Cell;
            }
        }

        /// <summary>
        /// Column, Row and All map by name. None and any unlisted value give native None, so no
        /// headers are shown.
        /// </summary>
        public static C1.iOS.Grid.GridHeadersVisibility ToNative(this GridHeadersVisibility headersVisibility)
        {
            switch (headersVisibility)
            {
                case GridHeadersVisibility.Column:
                    return C1.iOS.Grid.GridHeadersVisibility.Column;
                case GridHeadersVisibility.Row:
                    return C1.iOS.Grid.GridHeadersVisibility.Row;
                case GridHeadersVisibility.All:
                    return C1.iOS.Grid.GridHeadersVisibility.All;
                case GridHeadersVisibility.None:
                default:
                    return C1.iOS.Grid.GridHeadersVisibility.None;
            }
        }

        /// <summary>
        /// Each of the five merge settings maps to the native member of the same name, and None and
        /// any unlisted value fall to native None.
        /// </summary>
        public static C1.iOS.Grid.GridAllowMerging ToNative(this GridAllowMerging allowMerging)
        {
            switch (allowMerging)
            {
                case GridAllowMerging.Cells:
                    return C1.iOS.Grid.GridAllowMerging.Cells;
                case GridAllowMerging.ColumnHeaders:
                    return C1.iOS.Grid.GridAllowMerging.ColumnHeaders;
                case GridAllowMerging.RowHeaders:
                    return C1.iOS.Grid.GridAllowMerging.RowHeaders;
                case GridAllowMerging.AllHeaders:
                    return C1.iOS.Grid.GridAllowMerging.AllHeaders;
                case GridAllowMerging.All:
                    return C1.iOS.Grid.GridAllowMerging.All;
                case GridAllowMerging.None:
                default:
                    return C1.iOS.Grid.GridAllowMerging.None;
            }
        }

        /// <summary>
        /// Rows, Columns and Both map by name. None and any unlisted value give native None.
        /// </summary>
        public static C1.iOS.Grid.GridAllowDragging ToNative(this GridAllowDragging allowDragging)
        {
            switch (allowDragging)
            {
                case GridAllowDragging.Rows:
                    return C1.iOS.Grid.GridAllowDragging.Rows;
                case GridAllowDragging.Columns:
                    return C1.iOS.Grid.GridAllowDragging.Columns;
                case GridAllowDragging.Both:
                    return C1.iOS.Grid.GridAllowDragging.Both;
                case GridAllowDragging.None:
                default:
                    return C1.iOS.Grid.GridAllowDragging.None;
            }
        }

        /// <summary>
        /// Columns, Rows and Both keep their meaning. None and any unlisted value give native None.
        /// </summary>
        public static C1.iOS.Grid.GridAllowResizing ToNative(this GridAllowResizing allowResizing)
        {
            switch (allowResizing)
            {
                case GridAllowResizing.Columns:
                    return C1.iOS.Grid.GridAllowResizing.Columns;
                case GridAllowResizing.Rows:
                    return C1.iOS.Grid.GridAllowResizing.Rows;
                case GridAllowResizing.Both:
                    return C1.iOS.Grid.GridAllowResizing.Both;
                case GridAllowResizing.None:
                default:
                    return C1.iOS.Grid.GridAllowResizing.None;
            }
        }

        /// <summary>
        /// Headers, Cells and Both map by name. None and any unlisted value fall to native None.
        /// </summary>
        public static C1.iOS.Grid.GridAutoSizeMode ToNative(this GridAutoSizeMode autoSizeMode)
        {
            switch (autoSizeMode)
            {
                case GridAutoSizeMode.Headers:
                    return C1.iOS.Grid.GridAutoSizeMode.Headers;
                case GridAutoSizeMode.Cells:
                    return C1.iOS.Grid.GridAutoSizeMode.Cells;
                case GridAutoSizeMode.Both:
                    return C1.iOS.Grid.GridAutoSizeMode.Both;
                case GridAutoSizeMode.None:
                default:
                    return C1.iOS.Grid.GridAutoSizeMode.None;
            }
        }

        /// <summary>
        /// Unlike the switch mappings, this uses one equality test with two outcomes.
        /// </summary>
        public static C1.iOS.Grid.GridZoomMode ToNative(this GridZoomMode zoomMode)
        {
            // Only Enabled maps to itself; every other zoom mode becomes Disabled.
            if (zoomMode == GridZoomMode.Enabled)
                return C1.iOS.Grid.GridZoomMode.Enabled;
            else
                return C1.iOS.Grid.GridZoomMode.Disabled;
        }
    }
}
