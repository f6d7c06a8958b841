/*
 * Records a set of DataRow objects, each at most once, along with the source it was built for:
 * either a ViewRowSet or a single DataRow.
 */
using System.Collections.Generic;
using System.Data;

internal class RowChangeTracker2
{
    /// <summary>
    /// Used as a set: each key maps to itself, so Track on a row already held changes nothing.
    /// </summary>
    private readonly Dictionary<DataRow, DataRow> _changedRows;
    private readonly object _source;

    internal RowChangeTracker2(ViewRowSet rowSet)
    {
        // The initial capacity is the row set's slot count.
        this._changedRows = new Dictionary<DataRow, DataRow>(rowSet.RowCount);
        _source = rowSet;
    }

    internal RowChangeTracker2(DataRow source)
    {
        this._changedRows = new Dictionary<DataRow, DataRow>();
        _source = source;
    }

    public ICollection<DataRow> ChangedRows
    {
        get
        {
            return _changedRows.Keys;
        }
    }

    public object Source
    {
        get
        {
            return _source;
        }
    }

    internal void Track(DataRow row)
    {
        this._changedRows[row] = row;
    }

    internal bool Contains(DataRow row)
    {
        return _changedRows.ContainsKey(row);
    }

    internal void Clear()
    {
        _changedRows.Clear();
    }
}
