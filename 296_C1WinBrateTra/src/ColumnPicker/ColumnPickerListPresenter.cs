/*
 * Keeps the column picker list in step with the grid. Initialize fills parallel column and item
 * lists from the grid, skipping index 0, passes each column to the view, and adds a search panel
 * unless search is off. Checking an item toggles its column's visibility, and searching selects
 * the visible items whose caption contains the term. Initialize must run first, since it creates
 * the lists the other members read.
 */
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.BrateTra.ColumnPicker
{
    internal class ColumnPickerListPresenter
    {
        private IColumnPickerListView _view;
        private BrateTraBase _flexGrid;

        internal List<Column> Columns { get; private set; }
        internal List<ColumnPickerItemBase> ColumnItems { get; private set; }
        /// <summary>
        /// Built from each item's own Visible flag, not from Column.Visible, and re-evaluated on
        /// every enumeration. The cast holds because Initialize adds only ColumnPickerItem entries.
        /// </summary>
        internal IEnumerable<Column> HiddenColumns => ColumnItems
            .Where(x => !x.Visible)
            .Select(x => ((ColumnPickerItem)x).Column);
        internal ColumnPickerListPresenter(IColumnPickerListView view, BrateTraBase flexGrid)
        {
            _view = view;
            _flexGrid = flexGrid;
        }
        internal void Initialize()
        {
            if (_flexGrid.ColumnPickerInfo.SearchMode != ColumnPickerSearchMode.None)
            {
                _view.CreateSearchPanel();
            }

            Columns = new List<Column>();
            ColumnItems = new List<ColumnPickerItemBase>();

            // Count - 1 matches the items added below, since the column at index 0 is skipped.
            _view.CreateGrid(_flexGrid.Cols.Count - 1);

            foreach (Column item in _flexGrid.Cols)
            {
                if (item.Index != 0)
                {
                    Columns.Add(item);
                    ColumnItems.Add(new ColumnPickerItem(item));
                    _view.AddItem(item);
                }
            }
        }
        internal void OnItemChecked(Column column)
        {
            column.Visible = !column.Visible;
        }
        /// <summary>
        /// Items listed in HiddenColumns are left untouched. A blank or whitespace term deselects
        /// every other item. Otherwise the trimmed term is matched case-insensitively anywhere in
        /// the caption, so " id " selects "ID" and "Paid", and only the first match in column order
        /// is scrolled into view.
        /// </summary>
        internal void OnSearchColumns(string value)
        {
            bool scrolled = false;
            foreach (var column in Columns)
            {
                if (!HiddenColumns.Contains(column))
                {
                    if (value.Trim().Length == 0)
                    {
                        _view.SetItemSelected(column, false);
                    }
                    else if (column.Caption.IndexOf(value.Trim(), System.StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        _view.SetItemSelected(column, true);
                        if (!scrolled)
                        {
                            _view.ScrollToElement(column);
                            scrolled = true;
                        }
                    }
                    else
                    {
                        _view.SetItemSelected(column, false);
                    }
                }
            }
        }
    }
}
