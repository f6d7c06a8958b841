/*
 * Handles lookups for the BrateTra grid, reaching its columns and rows through dynamic calls.
 * Lookup setup is posted through _synced to run later instead of immediately. Each column's
 * property name is resolved, and a lookup map is assigned as that column's DataMap. Visible rows
 * come from the grid's top and bottom row indices.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using C1.Win.Data;

using _Util = C1.Data.Util;

internal class FlexGridLookupHandler : ControlHandler
{
    internal const string FlexGridTypeName = "C1.Win.BrateTra.BrateTra";

    public override object GetColumns(object control)
    {
        return ((dynamic)control).Cols;
    }

    public override void ApplyToLookupColumns(object columns)
    {
        var c = columns;
        // The columns are captured in a local so the deferred call uses the value passed in here.
        _synced.Post(new Action(() => base.ApplyToLookupColumns(c)), false);
    }

    public override bool ApplyToLookupColumn(object columns, int i)
    {
        if (Source == null)
            return false;

        var col = ((dynamic)columns)[i];

        // ignore member editors and columns bound to objects
        if (col.DataMap != null)
            return false;

        var columnName = (string)col.Name;
        var dataIndex = (int)col.DataIndex;

        var dataView = Source.View as ITypedList;
        // An unnamed column takes its name from the view's property at its data index, so
        // DataIndex 2 gives the third property's name. An index past the end leaves the name
        // empty, and the column is rejected.
        if (string.IsNullOrEmpty(columnName) && dataIndex >= 0 && dataView != null)
        {
            var list = dataView.GetItemProperties(null).Cast<PropertyDescriptor>();
            var prop = list.ElementAtOrDefault(dataIndex);
            if (prop != null)
                columnName = prop.Name;
        }

        // Dotted names, such as nested paths, are not treated as lookup columns.
        if (string.IsNullOrEmpty(columnName) || columnName.Contains("."))
            return false;

        // The column counts as handled only when lookup info is found. The callback stores the map
        // on the column.
        var handled = GetLookupInfo(columnName, dataMap => 
                    // set DataMap to prevent BrateTra from editing bound properties
                    col.DataMap = dataMap) != null;
        return handled;
    }

    public override bool SupportsVirtualMode
    {
        get
        {
            return true;
        }
    }

    public override bool GetVisibleRows(out int firstRow, out int count)
    {
        dynamic grid = Control;
        firstRow = grid.TopRow;
        int lastRow = grid.BottomRow;
        // The range includes both ends, so TopRow 5 and BottomRow 14 give a count of 10.
        count = (lastRow - firstRow) + 1;
        return firstRow >= 0 && count > 0;
    }
}
