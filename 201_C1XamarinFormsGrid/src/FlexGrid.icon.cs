/*
 * Handles taps, double taps and long presses, the selection menu, pull-to-refresh and design-time
 * sample data. The menu is built from what the range allows and passed to OnCreatingSelectionMenu
 * before it is returned. Taps are routed by cell type: the top-left corner selects everything, a
 * column header cycles the sort, a row header selects whole rows, and a cell moves the cursor or,
 * on touch, toggles a group row. Each gesture first raises the base event, and setting Cancel
 * there skips the grid's own handling. Select-all and sorting first commit any open row edit, and
 * a vetoed commit stops them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Threading.Tasks;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;
using C1.CollectionView;
using C1.Xamarin.Forms.Grid.Resources;

namespace C1.Xamarin.Forms.Grid
{
    partial class FlexGrid
    {
        #region Selection menu

        /// <summary>
        /// Cut is offered under the same CanPaste check as paste, and paste also needs text on the
        /// clipboard. Copy is always added, and undo appears only while a row edit is open.
        /// </summary>
        protected internal override GridSelectionMenu CreateSelectionMenu(GridCellRange range)
        {
            var selectionMenu = new GridSelectionMenu();
            if (ShouldShowSelectAllMenu())
            {
                selectionMenu.Items.Add(CreateSelectAllMenuItem());
            }
            if (CanPaste(range))
            {
                selectionMenu.Items.Add(CreateCutMenuItem());
            }
            selectionMenu.Items.Add(CreateCopyMenuItem());
            if (CanPaste(range) && ClipboardEx.HasText())
            {
                selectionMenu.Items.Add(CreatePasteMenuItem());
            }
            if (CanDelete(range))
            {
                selectionMenu.Items.Add(CreateDeleteMenuItem(range));
            }
            if (_editingRow >= 0)
            {
                selectionMenu.Items.Add(CreateUndoMenuItem());
            }

            // The event receives the same menu object that is returned, so changes made by its
            // handlers apply to it.
            var e = new GridSelectionMenuEventArgs(selectionMenu, GridCellType.Cell, range);
            OnCreatingSelectionMenu(e);
            return selectionMenu;
        }

        /// <summary>
        /// Undo cancels the open row edit through the public cancellable FinishRowEditing, so a
        /// RowEditEnding handler can still refuse it.
        /// </summary>
        private GridMenuItem CreateUndoMenuItem()
        {
            var btn = new GridMenuItem(GridResource.Undo, () =>
            {
                return FinishRowEditing(true);
            });
            btn.Icon = GridMenuItemIcon.Undo;

            return btn;
        }

        /// <summary>
        /// The lambda captures the range, so the item deletes whatever was selected when the menu
        /// was built.
        /// </summary>
        private GridMenuItem CreateDeleteMenuItem(GridCellRange range)
        {
            var deleteMenuItem = new GridMenuItem(GridResource.Delete, () =>
            {
                return Delete(range);
            });
            deleteMenuItem.Icon = GridMenuItemIcon.Delete;

            return deleteMenuItem;
        }

        #endregion

        #region Gesture handler

        protected internal override async void OnCellTapped(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
        {
            var e = new GridInputEventArgs(true, cellType, range, te);
            base.OnCellTapped(e);
            if (!e.Cancel)
            {
                if (e.CellType == GridCellType.TopLeft)
                {
                    // Select-all happens only after the open row edit commits. A veto leaves the
                    // selection unchanged.
                    var retVal = await FinishRowEditing(false);
                    if (retVal)
                    {
                        SelectAll();
                        if (Selection != null)
                        {
                            SetCursor(Selection.Row, Selection.Column);
                        }
                    }
                }
                else if (e.CellType == GridCellType.ColumnHeader)
                {
                    var col = Columns[e.CellRange.Column];
                    var sort = col.ActualAllowSorting;
                    if (sort)
                    {
                        // A sortable column still needs the open row edit to commit before
                        // sorting. A veto cancels the sort.
                        sort = await FinishRowEditing(false);
                    }
                    if (sort)
                    {
                        var sortPath = col.ActualSortMemberPath;
                        if (CollectionView.CanSort(sortPath))
                        {
                            var sds = CollectionView.GetSortDescriptions().ToList();
                            var sd = sds.FirstOrDefault(s => s.SortPath == sortPath);
                            // Each tap cycles this column's direction: unsorted becomes Ascending,
                            // Ascending becomes Descending, and Descending removes the column's
                            // sort.
                            var dir = sd != null ? sd.Direction == SortDirection.Descending ? (SortDirection?)null : SortDirection.Descending : SortDirection.Ascending;
                            // Any non-mouse pointer, or a mouse click with Ctrl held, adds to the
                            // existing sort list. A plain mouse click replaces the list with this
                            // column alone.
                            var keepSorts = e.Event.PointerDeviceType != C1PointerDeviceType.Mouse || KeyboardEx.IsCtrlPressed(null);
                            if (!keepSorts)
                            {
                                sds.Clear();
                            }
                            else if (sd != null)
                            {
                                // The column's old entry is removed and, unless the sort is being
                                // cleared, added again at the end, so it becomes the last sort
                                // key.
                                sds.Remove(sd);
                            }
                            if (dir.HasValue)
                            {
                                sds.Add(new SortDescription(sortPath, dir.Value));
                            }
                            // Sort failures are ignored. Headers are only redrawn after a
                            // successful sort.
                            try
                            {
                                await CollectionView.SortAsync(sds.ToArray());
                                Refresh(GridCellType.ColumnHeader, null);
                                ShowGridSelectionMenu(false);
                            }
                            catch { }
                        }
                    }
                }
                // Row header
                else if (e.CellType == GridCellType.RowHeader)
                {
                    if (CellFactory.CellsColumnsCount > 0)
                    {
                        // Keeps the cursor's current column when there is one, so a row-header tap
                        // does not change the cursor column.
                        var c = CursorRange != null ? CursorRange.Column : 0;
                        if (SetCursor(e.CellRange.Row, c))
                        {
                            if (EditorRange != null)
                            {
                                FinishEditing(false);
                            }
                            var rhsr = new GridCellRange(e.CellRange.Row, -1, e.CellRange.Row2, -1);
                            ScrollIntoView(rhsr, 8, false);
                            // The selection covers every data column of the tapped rows. In the
                            // range modes it is widened to include merged cells.
                            var sr = new GridCellRange(e.CellRange.Row, 0, e.CellRange.Row2, CellFactory.CellsColumnsCount - 1);
                            if (SelectionMode == GridSelectionMode.CellRange || SelectionMode == GridSelectionMode.RowRange)
                            {
                                sr = ExpandToMergedRanges(GridCellType.Cell, sr).Item2;
                            }
                            Select(sr, false, false);
                            ShowGridSelectionMenu(true);
                        }
                    }
                }
                // Cell
                else if (e.CellType == GridCellType.Cell)
                {
                    var old = CursorRange;
                    if (SetCursor(e.CellRange.Row, e.CellRange.Column))
                    {
                        // On touch, tapping a group row toggles its collapsed state instead of
                        // selecting it. With a mouse, group rows are selected like any other row.
                        if (Rows[e.CellRange.Row] is GridGroupRow gr && te.PointerDeviceType == C1PointerDeviceType.Touch)
                        {
                            gr.IsCollapsed = !gr.IsCollapsed;
                        }
                        else
                        {
                            // A right tap inside an existing multi-cell selection keeps that
                            // selection. Any other tap selects the tapped range.
                            var isFocused = Selection == null || Selection.IsSingleCell || !Selection.Contains(range) || !te.IsRightTapped;
                            if (isFocused)
                            {
                                Select(e.CellRange, true, false);
                            }
                            ShowGridSelectionMenu(IsTapToShowMenu(e, old));
                        }
                    }
                }
            }
        }

        protected internal override async void OnCellDoubleTapped(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
        {
            var e = new GridInputEventArgs(true, cellType, range, te);
            base.OnCellDoubleTapped(e);
            if (!e.Cancel)
            {
                if (e.CellType == GridCellType.Cell)
                {
                    // A double tap opens the editor with fullEdit set to false, and the menu is
                    // hidden only if editing began.
                    bool retVal = await StartEditingAsync(e.CellRange.Row, e.CellRange.Column, false);
                    if (retVal)
                    {
                        ShowGridSelectionMenu(false);
                    }
                }
            }
        }

        protected internal override void OnCellLongPressed(GridCellType cellType, GridCellRange range, C1TappedEventArgs te)
        {
            var e = new GridInputEventArgs(true, cellType, range, te);
            base.OnCellLongPressed(e);
            if (!e.Cancel)
            {
                // Long presses that are not right taps select the cell unless it is already
                // selected. The menu is shown only for touch input.
                if (e.CellType == GridCellType.Cell && !te.IsRightTapped)
                {
                    if (GetSelectedState(e.CellRange) != GridSelectedState.Selected)
                    {
                        if (SetCursor(e.CellRange.Row, e.CellRange.Column))
                        {
                            Select(e.CellRange, false, false);
                        }
                    }
                    if (e.Event.PointerDeviceType == C1PointerDeviceType.Touch)
                    {
                        ShowGridSelectionMenu(true);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Refreshing is allowed only when the grid permits it and the view can refresh.
        /// </summary>
        protected internal override bool CanRefresh()
        {
            return AllowRefreshing && CollectionView.CanRefresh();
        }

        /// <summary>
        /// The base raises the refresh event first, and a handler that sets Cancel stops the view
        /// from reloading.
        /// </summary>
        protected internal override async Task OnRefreshAsync(GridRefreshEventArgs e)
        {
            await base.OnRefreshAsync(e);
            if (!e.Cancel && CollectionView.CanRefresh())
            {
                await CollectionView.RefreshAsync();
            }
        }

        /// <summary>
        /// Fills an empty grid with three placeholder columns. If no source is bound, it also adds
        /// ten rows of sample text keyed by column index and gives them directly to the rows, so
        /// CollectionView stays null.
        /// </summary>
        protected override void LoadDesignTimeData()
        {
            if (Columns.Count == 0)
            {
                Columns.Add(new GridColumn() { Header = "Column 1" });
                Columns.Add(new GridColumn() { Header = "Column 2" });
                Columns.Add(new GridColumn() { Header = "Column 3" });
            }

            if (CollectionView == null)
            {
                var lcv = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<int, object>>();
                for (int r = 0; r < 10; r++)
                {
                    var dict = new System.Collections.Generic.Dictionary<int, object>();
                    for (int c = 0; c < Columns.Count; c++)
                    {
                        dict[c] = "Lorem ipsum";
                    }
                    lcv.Add(dict);
                }
                _rows.SetItemsSource(lcv.ToCollectionView());
            }
        }

        internal bool IsInitializing { get; set; }
    }
}
