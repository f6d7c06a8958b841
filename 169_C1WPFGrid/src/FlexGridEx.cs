/*
 * Handles a tap on any grid cell after the base control reports it. The tapped range is converted
 * to a panel cell type and range, and a cancellable GridInputEventArgs is raised. The cell type
 * then picks the action: select all, open a column or summary options menu, cycle column sorting,
 * select whole rows, or move the cursor and extend or replace the selection. GroupHeaderConverter
 * builds group row header text from the grid's GroupHeaderFormat by turning named tags into
 * positional string.Format placeholders.
 */
using C1.DataCollection;
using C1.WPF.Core;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace C1.WPF.Grid
{
    /// <summary>
    /// Defines a columnar data grid with functions to add, remove, resize, reorder, 
    /// freeze, merge, group, sort, and style both columns and rows.
    /// </summary>
    public partial class FlexGrid : C1GridControl, IGridPrintFactory
    {
        #region override tap functions

        async internal override void OnCellTapped(GridControlTapEventArgs e)
        {
            // ConvertToPanelRange yields a nullable cell type and a range, and .Value requires the
            // cell type to be present for every tapped range.
            var panelRange = CellFactory.ConvertToPanelRange(e.CellRange);
            var args = new GridInputEventArgs(true, panelRange.Item1.Value, panelRange.Item2, e.Event);
            // The public tap event is raised first, and a handler that sets Cancel suppresses all
            // default handling below.
            OnCellTapped(args);
            if (args.Cancel)
            {
                return;
            }
            // Select-all happens only after a pending row edit is committed; if FinishRowEditing
            // returns false the tap does nothing else.
            if (args.CellType == GridCellType.TopLeft)
            {
                // define action when user clicks on top-left cell:
                if (await FinishRowEditing(false, true))
                {
                    // select entire grid
                    SelectAll();
                    // move cursor to the selection
                    if (Selection != null)
                        SetCursor(Selection.Row, Selection.Column);
                }
                return;
            }

            if (args.CellType == GridCellType.ColumnHeader)
            {
                // Column2 is used, so for a header spanning several columns the rightmost column
                // is the one acted on.
                var col = Columns[args.CellRange.Column2];
                #region show ColumnMenu
                // A right tap opens the options menu instead of sorting; when the menu visibility
                // is Collapsed, a right tap falls through to the sort branch below.
                if (e.Event.IsRightTapped && ColumnOptionsMenuVisibility != GridColumnOptionsMenuVisibility.Collapsed)
                {
                    // The column is scrolled into view before its header cell view is looked up.
                    ScrollIntoView(-1, col.Index, 8f, true);
                    // When no C1Border view with a GridColumnHeaderCell content is found, no menu
                    // opens.
                    GridColumnHeaderCell gridColumnHeaderCell = ((C1Border)GetCellView(e.CellRange))?.Content as GridColumnHeaderCell;
                    if (gridColumnHeaderCell != null)
                    {
                        gridColumnHeaderCell.IsOptionsDropDownOpen = true;
                    }
                }
                #endregion
                else if (col.ActualAllowSorting && await FinishRowEditing(false, true))
                {
                    var sortPath = (col).ActualSortMemberPath;
                    // A tap on a column whose path the collection cannot sort changes nothing.
                    if (DataCollection.CanSort(sortPath))
                    {
                        List<SortDescription> sorts = DataCollection.GetSortDescriptions().ToList();
                        var ost = sorts.FirstOrDefault(sd => sd.SortPath == sortPath);
                        // Each tap cycles the column through none, Ascending, Descending and back
                        // to none; a null sd means the column's sort is dropped.
                        var sd = ost == null ? SortDirection.Ascending : ost.Direction == SortDirection.Ascending ?
                            SortDirection.Descending : (SortDirection?)null;

                        // Replace all sorts on a plain mouse click;
                        // allow sorting and modifying sorting multiple columns with Ctrl key
                        if (!(args.Event.PointerDeviceType != C1PointerDeviceType.Mouse || args.Event.IsCtrlPressed || args.Event.IsShiftPressed || args.Event.IsCommandPressed))
                        {
                            sorts.Clear();
                        }
                        else if (ost != null)
                        {
                            sorts.Remove(ost);
                        }
                        if (sd != null)
                        {
                            sorts.Add(new SortDescription(sortPath, (SortDirection)sd));
                        }

                        // Sort failures are swallowed, and the selection menu is then left as it
                        // was because the call after SortAsync is skipped.
                        try
                        {
                            await DataCollection.SortAsync(sorts.ToArray());
                            this.ShowGridSelectionMenu(false);
                        }
                        catch { }
                    }
                }
            }
            else if (args.CellType == GridCellType.ColumnFooter)
            {
                #region show summary menu
                // Uses the same right-tap rule as column headers, but opens the footer summary
                // menu; left taps on footers do nothing.
                if (e.Event.IsRightTapped && ColumnOptionsMenuVisibility != GridColumnOptionsMenuVisibility.Collapsed)
                {
                    ((C1GridControl)this).ScrollIntoView(e.CellRange, 8f, true);
                    GridSummaryCell gridSummaryCell = ((C1Border)GetCellView(e.CellRange))?.Content as GridSummaryCell;
                    if (gridSummaryCell != null)
                    {
                        gridSummaryCell.IsOptionsDropDownOpen = true;
                    }
                }
                #endregion
            }
            else if (args.CellType is GridCellType.RowHeader)
            {
                #region show GridSelectionMenu
                // Row-header taps act only in cell or row selection modes; column modes and any
                // other mode ignore them.
                if (GridSelectionModeEx.IsCellSelection(SelectionMode) || GridSelectionModeEx.IsRowSelection(SelectionMode))
                {
                    // Needs at least one visible column and a committed edit.
                    if (Cells.VisibleColumnsCount > 0 && FinishEditing(false, true))
                    {
                        // The cursor keeps its current column, or column 0 when there is no
                        // cursor, and only moves to the tapped row.
                        int cell = CursorRange == null ? 0 : CursorRange.Column;
                        if (SetCursor(args.CellRange.Row, cell))
                        {
                            // extend the selection to the entire row
                            var cr = new GridCellRange(CursorRange.Row, -1, CursorRange.Row2, -1);

                            // scroll the cursor into view:
                            ScrollIntoView(cr, 8f, false);

                            // select full row by default:
                            List<GridCellRange> ranges = new List<GridCellRange>();

                            // with Ctrl pressed, keep the current selection
                            if (SelectedRanges != null)
                            {
                                // Existing ranges survive only for Ctrl or Command in a
                                // multi-range mode; otherwise the tapped row replaces the
                                // selection.
                                if (args.Event.IsCtrlPressed || args.Event.IsCommandPressed)
                                {
                                    // and multi-row selection is allowed
                                    if (GridSelectionModeEx.IsMultiRange(SelectionMode))
                                    {
                                        ranges.AddRange(SelectedRanges);
                                    }
                                }
                            }

                            // cr1 covers every column of the cursor rows, from 0 to
                            // DisplayRange.ColumnsCount - 1; with 5 columns and the cursor on row
                            // 3 it is (3,0)-(3,4).
                            var cr1 = new GridCellRange(
                                CursorRange.Row, 0,
                                CursorRange.Row2, Cells.DisplayRange.ColumnsCount - 1);
                            if (GridSelectionModeEx.IsMultiple(SelectionMode))
                            {
                                // In multiple-selection modes cr1 is replaced by the range
                                // ExpandToMergedRanges returns for data-cell merging.
                                cr1 = ExpandToMergedRanges(GridCellType.Cell, cr1).Item2;
                            }
                            ranges.Add(cr1);

                            // finish with a single select call
                            Select(ranges, false, false);

                            // A right tap on a row header also opens the selection menu for the
                            // cell view found under the pointer.
                            if (args.Event.IsRightTapped)
                            {
                                GridControlCellView cellFromContextMenu = null; 
                                    cellFromContextMenu = (e.Event).HitTest<GridControlCellView>();
                                ShowGridSelectionMenu(true, cellFromContextMenu);
                            }
                        }
                    }
                }
                #endregion
            }
            else if (args.CellType == GridCellType.Cell)
            {
                #region show GridSelectionMenu
                // The cursor from before this tap serves as the anchor for Shift-extension and is
                // also passed to IsTapToShowMenu.
                GridCellRange prevCursor = CursorRange;
                // Shift-extension never calls SetCursor, so the anchor stays in place for the next
                // Shift-tap.
                if (args.Event.IsShiftPressed && prevCursor != null && GridSelectionModeEx.IsMultiple(SelectionMode))
                {
                    if (FinishEditing(false, true))
                    {
                        var ranges = new List<GridCellRange>();
                        if (SelectedRanges != null)
                        {
                            // Ranges that overlap the old cursor are dropped because the new
                            // bounding range replaces them; other ranges, such as ones added with
                            // Ctrl, are kept.
                            ranges.AddRange(SelectedRanges.Where(r => !r.Intersects(prevCursor)));
                        }
                        // The new range is the bounding box of anchor and tapped range: anchor
                        // (2,1) and a tap at (5,3) give (2,1)-(5,3), while a tap at (0,4) gives
                        // (0,1)-(2,4).
                        var cr = new GridCellRange(
                                 Math.Min(prevCursor.Row, args.CellRange.Row), Math.Min(prevCursor.Column, args.CellRange.Column),
                          Math.Max(prevCursor.Row2, args.CellRange.Row2), Math.Max(prevCursor.Column2, args.CellRange.Column2));
                        ranges.Add(cr);
                        Select(ranges, false, false);

                        // scroll the cursor into view:
                        ScrollIntoView(args.CellRange, 8f, false);
                    }
                }
                else if (SetCursor(args.CellRange.Row, args.CellRange.Column) && CursorRange != null)
                {
                    var gr = Rows[CursorRange.Row] as GridGroupRow;
                    // On touch, a tap on an expandable group row toggles it instead of selecting;
                    // a mouse tap on the same row falls through to selection.
                    if (gr != null && gr.IsExpandable && e.Event.PointerDeviceType == C1PointerDeviceType.Touch)
                    {
                        gr.IsCollapsed = !gr.IsCollapsed;
                    }
                    else
                    {
                        // The selection is rebuilt unless this is a right tap inside an existing
                        // multi-cell selection that contains the cursor, so such a context tap
                        // keeps the selection it lands on.
                        if (Selection == null || Selection.IsSingleCell || !Selection.Contains(CursorRange) || !args.Event.IsRightTapped)
                        {
                            List<GridCellRange> ranges = new List<GridCellRange>();

                            // with Ctrl pressed, keep the current selection
                            if (SelectedRanges != null)
                            {
                                if (args.Event.IsCtrlPressed || args.Event.IsCommandPressed)
                                {
                                    // and multi-row selection is allowed
                                    if (GridSelectionModeEx.IsMultiRange(SelectionMode))
                                    {
                                        ranges.AddRange(SelectedRanges);
                                    }
                                }
                            }

                            ranges.Add(CursorRange);
                            Select(ranges, true, false);
                        }

                        // Runs for every tap that did not toggle a group row, including right taps
                        // that kept the selection.
                        this.ShowGridSelectionMenu(this.IsTapToShowMenu(args, prevCursor));

                        #endregion
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Formats group row headers. The group row arrives as the converter parameter, not as the
    /// bound value, and the grid's GroupHeaderFormat is read on each call, so a changed format
    /// applies at the next conversion.
    /// </summary>
    internal class GroupHeaderConverter : IValueConverter
    {
        public GroupHeaderConverter(FlexGrid grid)
        {
            this.Grid = grid;
        }

        public FlexGrid Grid
        {
            get;
            set;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is GridGroupRow gr)
            {
                // Named tags in the format are rewritten to indexes by the evaluator, so "{count}
                // items" becomes "{3} items".
                var text = FlexGrid.GROUP_HEADER_REGEX.ReplaceGroup(this.Grid.GroupHeaderFormat, "tag", _GroupRowHeaderRegexEvaluator);
                try
                {
                    // Argument order matches the values list: 0 name is GroupName, 1 value is
                    // GroupText, 2 level is Level and 3 count is ItemsCount.
                    return string.Format(text, gr.GroupName, gr.GroupText, gr.Level, gr.ItemsCount);
                }
                catch
                {
                    // Any format error, such as an unknown tag rewritten to {-1}, yields an empty
                    // header instead of an exception.
                    return "";
                }
            }
            else
            {
                // Any parameter that is not a group row passes the value through unchanged.
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        private string _GroupRowHeaderRegexEvaluator(string capture)
        {
            // The part after the first colon is kept as a format specifier: "{count:N0}" splits
            // into ["count","N0"] and becomes "{3:N0}".
            string[] names = capture.TrimStart('{').TrimEnd('}').Split(':');
            // An unknown tag name gives index -1.
            var tagIndex = values.IndexOf(names[0]).ToString();
            string extendedFormatString = "";
            if (names.Length > 1)
            {
                extendedFormatString = ":" + names[1];
            }
            return "{" + tagIndex + extendedFormatString + "}";
        }

        /// <summary>
        /// The order of these names fixes the placeholder indexes used by string.Format.
        /// </summary>
        private static List<string> values = "name|value|level|count".Split('|').ToList();
    }
}
