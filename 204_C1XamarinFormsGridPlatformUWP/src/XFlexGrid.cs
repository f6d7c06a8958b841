/*
 * Translates settings and values between the cross-platform grid types (qualified as Grid.) and
 * the UWP grid control's own types (unqualified, from C1.UWP.Grid), in both directions. Each
 * method is a stateless extension method, so callers convert a value at the point where it crosses
 * the boundary, with ToNative going towards the UWP control and FromNative coming back. Most are
 * one-to-one switch mappings whose default branch returns a fixed fallback, which also catches any
 * value cast from an integer outside the enum's named members.
 */
using System.Linq.Expressions;

namespace C1.Xamarin.Forms.Grid.Platform.UWP
{
    using C1.UWP.Grid;

    internal static class XFlexGrid
    {
        /// <summary>
        /// Any value other than Horizontal, Vertical or All, including an undefined integer cast to
        /// the enum, falls through to None, so lines are hidden rather than an error being raised.
        /// </summary>
        public static GridLinesVisibility ToNative(this Grid.GridLinesVisibility gridLinesVisibility)
        {
            switch (gridLinesVisibility)
            {
                case Grid.GridLinesVisibility.Horizontal:
                    return GridLinesVisibility.Horizontal;
                case Grid.GridLinesVisibility.Vertical:
                    return GridLinesVisibility.Vertical;
                case Grid.GridLinesVisibility.All:
                    return GridLinesVisibility.All;
                default:
                    return GridLinesVisibility.None;
            }
        }

        /// <summary>
        /// The fallback here is RowRange rather than None, so RowRange itself and any unlisted or
        /// undefined value all yield RowRange.
        /// </summary>
        public static GridSelectionMode ToNative(this Grid.GridSelectionMode gridSelectionMode)
        {
            switch (gridSelectionMode)
            {
                case Grid.GridSelectionMode.None:
                    return GridSelectionMode.None;
                case Grid.GridSelectionMode.Row:
                    return GridSelectionMode.Row;
                case Grid.GridSelectionMode.Cell:
                    return GridSelectionMode.Cell;
                case Grid.GridSelectionMode.CellRange:
                    return GridSelectionMode.CellRange;
                default:
                    return GridSelectionMode.RowRange;
            }
        }

        /// <summary>
        /// Lossy: every native state other than None collapses to Selected, so a converted value
        /// cannot tell which non-None native state it came from.
        /// </summary>
        public static Grid.GridSelectedState FromNative(this GridSelectedState selectedState)
        {
            if (selectedState == GridSelectedState.None)
            {
                return Grid.GridSelectedState.None;
            }

            return Grid.GridSelectedState.Selected;
        }

        /// <summary>
        /// Pixel becomes Absolute; Auto and Star keep their names, and Value is copied unchanged,
        /// so a UWP Star of 2 becomes a Forms Star of 2.
        /// </summary>
        public static global::Xamarin.Forms.GridLength FromNative(this Windows.UI.Xaml.GridLength lenght)
        {
            switch (lenght.GridUnitType)
            {
                case Windows.UI.Xaml.GridUnitType.Auto:
                    return new global::Xamarin.Forms.GridLength(lenght.Value, global::Xamarin.Forms.GridUnitType.Auto);
                case Windows.UI.Xaml.GridUnitType.Pixel:
                    return new global::Xamarin.Forms.GridLength(lenght.Value, global::Xamarin.Forms.GridUnitType.Absolute);
                case Windows.UI.Xaml.GridUnitType.Star:
                    return new global::Xamarin.Forms.GridLength(lenght.Value, global::Xamarin.Forms.GridUnitType.Star);
                // Reached only for a unit value outside the three listed ones, and the
                // single-argument constructor then supplies its default unit.
                default:
                    return new global::Xamarin.Forms.GridLength(lenght.Value);
            }
        }
        /// <summary>
        /// Mirror of the FromNative overload above: Absolute maps back to Pixel, so a Forms
        /// Absolute of 40 becomes a UWP Pixel length of 40.
        /// </summary>
        public static Windows.UI.Xaml.GridLength ToNative(this global::Xamarin.Forms.GridLength lenght)
        {
            switch (lenght.GridUnitType)
            {
                case global::Xamarin.Forms.GridUnitType.Auto:
                    return new Windows.UI.Xaml.GridLength(lenght.Value, Windows.UI.Xaml.GridUnitType.Auto);
                case global::Xamarin.Forms.GridUnitType.Absolute:
                    return new Windows.UI.Xaml.GridLength(lenght.Value, Windows.UI.Xaml.GridUnitType.Pixel);
                case global::Xamarin.Forms.GridUnitType.Star:
                    return new Windows.UI.Xaml.GridLength(lenght.Value, Windows.UI.Xaml.GridUnitType.Star);
                default:
                    return new Windows.UI.Xaml.GridLength(lenght.Value);
            }
        }

        /// <summary>
        /// A null range passes through as null instead of throwing, so an absent selection stays
        /// absent on the native side.
        /// </summary>
        public static GridCellRange ToNative(this Grid.GridCellRange range)
        {
            if (range == null)
            {
                return null;
            }
            // The four coordinates are copied in constructor order without reordering, so a range
            // whose Row2 is less than Row keeps that order after conversion.
            return new GridCellRange(range.Row, range.Column, range.Row2, range.Column2);
        }

        /// <summary>
        /// Same null passthrough and field-by-field copy as ToNative, so converting a range there
        /// and back yields equal coordinates in a new object.
        /// </summary>
        public static Grid.GridCellRange FromNative(this GridCellRange range)
        {
            if (range == null)
            {
                return null;
            }
            return new Grid.GridCellRange(range.Row, range.Column, range.Row2, range.Column2);
        }

        /// <summary>
        /// The HasValue check comes first because reading Value on an empty nullable throws
        /// InvalidOperationException; null maps to null.
        /// </summary>
        public static GridCellType? ToNative(this Grid.GridCellType? cellType)
        {
            if (cellType.HasValue)
            {
                // Value is the non-nullable Forms enum, so overload resolution picks the
                // switch-based ToNative defined below rather than recursing into this method.
                return cellType.Value.ToNative();
            }
            return null;
        }

        public static Grid.GridCellType? FromNative(this GridCellType? cellType)
        {
            if (cellType.HasValue)
            {
                // Likewise resolves to the non-nullable FromNative overload, which takes the UWP
                // enum.
                return cellType.Value.FromNative();
            }
            return null;
        }

        /// <summary>
        /// TopLeft is the fallback, so TopLeft and any undefined value both map to TopLeft.
        /// </summary>
        public static GridCellType ToNative(this Grid.GridCellType cellType)
        {
            switch (cellType)
            {
                case Grid.GridCellType.Cell:
                    return GridCellType.Cell;
                case Grid.GridCellType.ColumnHeader:
                    return GridCellType.ColumnHeader;
                case Grid.GridCellType.RowHeader:
                    return GridCellType.RowHeader;
                default:
                    return GridCellType.TopLeft;
            }
        }

        /// <summary>
        /// Mirrors ToNative with the same TopLeft fallback, so each of the four listed kinds keeps
        /// its identity in both directions.
        /// </summary>
        public static Grid.GridCellType FromNative(this GridCellType cellType)
        {
            switch (cellType)
            {
                case GridCellType.Cell:
                    return Grid.GridCellType.Cell;
                case GridCellType.ColumnHeader:
                    return Grid.GridCellType.ColumnHeader;
                case GridCellType.RowHeader:
                    return Grid.GridCellType.RowHeader;
                default:
                    return Grid.GridCellType.TopLeft;
            }
        }

        /// <summary>
        /// Column, Row and All map by name; anything else, including None, yields None.
        /// </summary>
        public static GridHeadersVisibility ToNative(this Grid.GridHeadersVisibility headersVisibility)
        {
            switch (headersVisibility)
            {
                case Grid.GridHeadersVisibility.Column:
                    return GridHeadersVisibility.Column;
                case Grid.GridHeadersVisibility.Row:
                    return GridHeadersVisibility.Row;
                case Grid.GridHeadersVisibility.All:
                    return GridHeadersVisibility.All;
                default:
                    return GridHeadersVisibility.None;
            }
        }

        /// <summary>
        /// Each of the five named merge options maps to its native twin, and None or any undefined
        /// value disables merging.
        /// </summary>
        public static GridAllowMerging ToNative(this Grid.GridAllowMerging allowMerging)
        {
            switch (allowMerging)
            {
                case Grid.GridAllowMerging.Cells:
                    return GridAllowMerging.Cells;
                case Grid.GridAllowMerging.ColumnHeaders:
                    return GridAllowMerging.ColumnHeaders;
                case Grid.GridAllowMerging.RowHeaders:
                    return GridAllowMerging.RowHeaders;
                case Grid.GridAllowMerging.AllHeaders:
                    return GridAllowMerging.AllHeaders;
                case Grid.GridAllowMerging.All:
                    return GridAllowMerging.All;
                default:
                    return GridAllowMerging.None;
            }
        }
        /// <summary>
        /// Columns, Rows and Both map by name; any other value turns dragging off.
        /// </summary>
        public static GridAllowDragging ToNative(this Grid.GridAllowDragging allowDragging)
        {
            switch (allowDragging)
            {
                case Grid.GridAllowDragging.Columns:
                    return GridAllowDragging.Columns;
                case Grid.GridAllowDragging.Rows:
                    return GridAllowDragging.Rows;
                case Grid.GridAllowDragging.Both:
                    return GridAllowDragging.Both;
                default:
                    return GridAllowDragging.None;
            }
        }

        /// <summary>
        /// Same shape as the dragging conversion: Columns, Rows and Both map by name, everything
        /// else becomes None.
        /// </summary>
        public static GridAllowResizing ToNative(this Grid.GridAllowResizing allowResizing)
        {
            switch (allowResizing)
            {
                case Grid.GridAllowResizing.Columns:
                    return GridAllowResizing.Columns;
                case Grid.GridAllowResizing.Rows:
                    return GridAllowResizing.Rows;
                case Grid.GridAllowResizing.Both:
                    return GridAllowResizing.Both;
                default:
                    return GridAllowResizing.None;
            }
        }

        /// <summary>
        /// Cells, Headers and Both map by name; unlisted values yield None, so nothing is
        /// auto-sized.
        /// </summary>
        public static GridAutoSizeMode ToNative(this Grid.GridAutoSizeMode autoSizeMode)
        {
            switch (autoSizeMode)
            {
                case Grid.GridAutoSizeMode.Cells:
                    return GridAutoSizeMode.Cells;
                case Grid.GridAutoSizeMode.Headers:
                    return GridAutoSizeMode.Headers;
                case Grid.GridAutoSizeMode.Both:
                    return GridAutoSizeMode.Both;
                default:
                    return GridAutoSizeMode.None;
            }
        }

        /// <summary>
        /// Only Enabled maps to Enabled; every other value, including any undefined one, turns
        /// zooming off.
        /// </summary>
        public static GridZoomMode ToNative(this Grid.GridZoomMode zoomMode)
        {
            if (zoomMode == Grid.GridZoomMode.Enabled)
            {
                return GridZoomMode.Enabled;
            }

            return GridZoomMode.Disabled;
        }
    }
}
