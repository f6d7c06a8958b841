// Written from their callers: members the grid's classes call that no part holds (KeyNavigator, MouseHandler and
// RowCollection call them on the grid and its add-new handler).
using System;
using System.Drawing;

namespace C1.Win.BrateTra
{
    public abstract partial class BrateTraBase
    {
        /// <summary>Whether the grid handles keys itself (not while it is designed).</summary>
        internal bool AcceptsKey()
        {
            return Enabled && !IsInDesignMode();
        }

        /// <summary>Repaints the cell (column X, row Y) that showed the auto-search highlight.</summary>
        internal void InvalidateAutoSearch(Point cell)
        {
            if (cell.Y >= 0 && cell.X >= 0 && cell.Y < Rows.Count && cell.X < Cols.Count)
                Invalidate(cell.Y, cell.X);
        }

        /// <summary>
        /// Whether the right edge of the column lies inside a cell merged across the fixed rows, where it
        /// can't be dragged.
        /// </summary>
        internal bool ColInTouchCell(int col)
        {
            BrateTra flex = this as BrateTra;
            if (flex == null || flex.AllowMerging == AllowMergingEnum.None)
                return false;
            for (int r = 0; r < Rows.Fixed; r++)
            {
                CellRange rg = flex.GetMergedRange(r, col, false);
                if (rg.c2 > col)
                    return true;
            }
            return false;
        }

        /// <summary>The error text the GetCellErrorInfo handlers give for a cell (null when none).</summary>
        internal string GetErrorInfo(int row, int col)
        {
            if (!ShowErrors || row < 0 || col < 0)
                return null;
            GetErrorInfoEventArgs e = new GetErrorInfoEventArgs(row, col);
            OnGetCellErrorInfo(e);
            return string.IsNullOrEmpty(e.ErrorText) ? null : e.ErrorText;
        }
    }

    internal partial class NewRowManager
    {
        /// <summary>After the rows were laid out anew: finds the placeholder row again.</summary>
        internal void ClearCache()
        {
            RowCollection rows = this.Owner.Rows;
            int last = rows != null ? rows.Count - 1 : -1;
            this.NewRowIndex = last >= rows.Fixed && this.AddAllowed && rows[last].IsNew ? last : -1;
        }
    }
}

namespace C1.Win.BrateTra
{
    internal partial class GridSelection
    {
        /// <summary>The range of the focus (cursor) cell of the selection.</summary>
        internal CellRange GetFocusRange()
        {
            return new CellRange(Grid, Selection.r1, Selection.c1);
        }
    }
}

namespace C1.Win.BrateTra
{
    public partial class Row
    {
        internal int SortIndex;         // the row's place before a sort, so equal rows keep their order
        internal object dataItem;       // the list item a new row was added for
    }

    public abstract partial class RowColCollection
    {
        internal bool VisibleChanged;   // a row or column was shown or hidden since the last selection events
    }
}

namespace C1.Win.BrateTra
{
    internal partial class GridComboBoxEditor
    {
        /// <summary>Whether the mouse is over the open (or just closed) drop-down list below the editor.</summary>
        bool IsMouseInDropDown()
        {
            Point pt = PointToClient(MousePosition);
            Rectangle list = new Rectangle(0, Height, Math.Max(Width, DropDownWidth), DropDownHeight);
            return list.Contains(pt);
        }
    }
}

namespace C1.Win.BrateTra
{
    public partial class CellRangeCollection
    {
        /// <summary>Adds the range of cells between two corners (the Word add-in's table import merges cells so).</summary>
        public int Add(int topRow, int leftCol, int bottomRow, int rightCol)
        {
            return Add(this.parent.GetCellRange(topRow, leftCol, bottomRow, rightCol));
        }
    }
}

namespace C1.Win.BrateTra
{
    public abstract partial class BrateTraBase
    {
        string _searchText;         // the text the search panel looks for (null: no search)
        bool _searchHighlight;      // whether the cells that hold it are drawn in the Search style

        /// <summary>
        /// Searches the grid's cells for a text (written from its caller, the search panel): the cells that hold it
        /// are drawn in the Search style when asked, and the rows without it are hidden when asked; an empty text
        /// ends the search and shows the rows the column filters let through.
        /// </summary>
        public void ApplySearch(string search, bool highlight, bool filter, bool onlyVisibleColumns)
        {
            // the newer version's events (joined from 087's BrateTraBase): a handler may cancel the search
            var highlightMode = highlight ? SearchHighlightMode.All : SearchHighlightMode.None;
            var applying = new SearchApplyingEventArgs(search, highlightMode, filter, onlyVisibleColumns, false);
            OnSearchApplying(applying);
            if (applying.Cancel)
                return;
            _searchText = string.IsNullOrEmpty(search) || search.Trim().Length == 0 ? null : search.Trim();
            _searchHighlight = highlight && _searchText != null;
            ApplyFilters();
            if (filter && _searchText != null)
            {
                bool changed = false;
                for (int r = Rows.Fixed; r < Rows.Count; r++)
                {
                    Row row = Rows[r];
                    if (row.IsNew || row.IsNode || !row.Visible)
                        continue;
                    bool match = false;
                    for (int c = Cols.Fixed; c < Cols.Count && !match; c++)
                        match = (!onlyVisibleColumns || Cols[c].Visible) && CellHoldsSearch(r, c);
                    if (!match)
                        changed |= row.SetFlag(RowFlags.Hidden, true);
                }
                if (changed)
                {
                    Rows.MarkDirty();
                    Core.NotifyChangedType(GridChangedTypeEnum.GridChanged);
                }
            }
            OnSearchApplied(new SearchAppliedEventArgs(search, highlightMode, filter, onlyVisibleColumns, false));
            Invalidate();
        }

        /// <summary>
        /// Fires before the search operation.
        /// </summary>
        [C1Description("SearchApplying", "Fires before the search operation.")]
        public event EventHandler<SearchApplyingEventArgs> SearchApplying;
        protected virtual void OnSearchApplying(SearchApplyingEventArgs e)
        {
            if (this.SearchApplying != null) this.SearchApplying(this, e);
        }

        /// <summary>
        /// Fires after the search operation.
        /// </summary>
        [C1Description("SearchApplied", "Fires after the search operation.")]
        public event EventHandler<SearchAppliedEventArgs> SearchApplied;
        protected virtual void OnSearchApplied(SearchAppliedEventArgs e)
        {
            if (this.SearchApplied != null) this.SearchApplied(this, e);
        }

        /// <summary>Whether the cell is drawn as a search match.</summary>
        internal bool IsSearchMatch(int row, int col)
        {
            return _searchHighlight && row >= Rows.Fixed && col >= Cols.Fixed && !Core.IsCellOutOfRange(row, col) && CellHoldsSearch(row, col);
        }

        bool CellHoldsSearch(int row, int col)
        {
            string text = GetDataDisplay(row, col);
            return text != null && text.IndexOf(_searchText, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }
    }
}
