/*
 * Builds the column picker's list from the grid's columns and applies search filtering and
 * visibility toggles. RefreshColumns must run first: it creates the matching Columns and
 * PickerItems lists, skipping column 0, and tells the host how many columns there are and each
 * column's visibility. FilterColumns then goes through those columns and leaves alone any whose
 * picker item has Visible false. For the rest it passes the host true when the caption contains
 * the trimmed search text (case-insensitively) and false otherwise, and syncs the selection to the
 * first match.
 */
using C1.Win.BrateTra;
using C1.Win.BrateTra.ColumnPicker;
using System;
using System.Collections.Generic;
using System.Linq;

class ColumnPickerController
{
    ColumnPickerHost _columnPickerHost;
    BrateTraBase _grid;

    private List<Column> _sourceList;
    internal List<Column> Columns
    {
        get 
        { 
            return _sourceList; 
        }
        private set 
        { 
            _sourceList = value; 
        }
    }

    private List<ColumnPickerItemBase> _list;
    internal List<ColumnPickerItemBase> PickerItems
    {
        get 
        { 
            return _list; 
        }
        private set 
        { 
            _list = value; 
        }
    }

    internal IEnumerable<Column> HiddenColumns
    {
        get
        {
            // Casts every item to ColumnPickerItem; RefreshColumns adds only that type.
            return PickerItems.Where(x => x.Visible == false).Select(x => ((ColumnPickerItem)x).Column);
        }
    }

    internal ColumnPickerController(ColumnPickerHost columnPickerHost, BrateTraBase grid)
    {
        _columnPickerHost = columnPickerHost;
        _grid = grid;
    }

    internal void RefreshColumns()
    {
        // The search region is refreshed only when a search mode is active.
        if(_grid.ColumnPickerInfo.SearchMode != ColumnPickerSearchMode.None)
        {
            _columnPickerHost.UpdateSearchRegion();
        }

        Columns = new List<Column>();
        PickerItems = new List<ColumnPickerItemBase>();

        // Count minus one matches the columns added below, since the column with index 0 is
        // skipped.
        _columnPickerHost.OccupyColumnInfo(_grid.Cols.Count - 1);

        foreach (Column c in _grid.Cols)
        {
            if (c.Index != 0)
            {
                Columns.Add(c);
                PickerItems.Add(new ColumnPickerItem(c));          
                _columnPickerHost.OccupyColumnVisibility(c);
            }
        }
    }

    internal void ToggleColumnVisibility(Column column)
    {
        // Flips the grid column itself; the Visible flags of the picker items are not changed.
        column.Visible = !column.Visible;
    }

    internal void FilterColumns(string searchString)
    {
        bool first = false;

        foreach (Column c in _sourceList)
        {
            // HiddenColumns is evaluated again for each column, and columns whose item is not
            // Visible get no call to the host.
            if (!this.HiddenColumns.Contains(c))
            {
                // Blank or whitespace-only search text sends false for every remaining column.
                if(searchString.Trim().Length==0)
                {
                    _columnPickerHost.RestoreColumnVisibility(c, false);
                }

                else if (c.Caption.IndexOf(searchString.Trim(), StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    _columnPickerHost.RestoreColumnVisibility(c, true);

                    // Only the first matching column becomes the selected item.
                    if (!first)
                    {
                        _columnPickerHost.SyncSelectedItemTo(c);
                        first = true;
                    }
                }

                else
                {
                    _columnPickerHost.RestoreColumnVisibility(c, false);
                }
            }
        }
    }
}
