/*
 * Runs an aggregate callback once per group. Exec resolves the group-by index, either from stored
 * names or from a set index, then builds or reuses the result column and maps the requested row
 * range onto a range of groups. It locks the involved columns and calls ProcessBlocks, which walks
 * the group edge list and calls the GroupOpCallback with each group's row offset, row count and
 * result index. Without a group-by index, all rows form one group. The Columns and Index setters
 * keep _multiColumn and _groupByNames consistent with what Exec reads.
 */
using System;
using C1.DataEngine;

internal partial class GroupOperation : BaseGroupOperation
{
    public GroupOperation(string op, Type type, GroupOpCallback callback)
    {
        Construct(op, type, callback);
    }

    /// <summary>
    /// column may be a single ColumnImpl or a MultiColumn. groupby may be null, in which case Exec
    /// treats all rows as one group.
    /// </summary>
    public GroupOperation(string op, IColumn column, IColumn groupby, string resultColumn, Type type, GroupOpCallback callback)
    {
        Construct(op, type, callback);
        var m = column is MultiColumn ? column as MultiColumn : new MultiColumn(column as ColumnImpl);
        _multiColumn = m;
        _columns = m.Columns;
        _groupby = groupby == null ? null : groupby.IIndex;
        _resultColumnName = resultColumn;
    }

    void Construct(string op, Type type, GroupOpCallback callback)
    {
        _name = op;
        this._type = type;
        this._op = callback;
    }

    public override ColumnImpl[] Columns
    {
        get
        {
            return _columns;
        }
        // Rebuilds _multiColumn so that the counts and reads in Exec use the new columns.
        set
        {
            _columns = value;
            _multiColumn = new MultiColumn(_columns);
        }
    }

    internal IIndex Index
    {
        get
        {
            return _groupby;
        }
        set
        {
            // Clearing the stored names stops Exec from replacing this index with one rebuilt from
            // names.
            _groupby = value;
            _groupByNames = null;
        }
    }

    public override Type GetResultDisplayType()
    {
        return _type;
    }

    /// <summary>
    /// Returns "" when there are no source columns; Exec passes this table only when result files
    /// are kept.
    /// </summary>
    public override String GetResultTable()
    {
        if (_columns == null || _columns.Length == 0)
        {
            return "";
        }
        return _columns[0].Table;
    }

    public override ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
    {
        OperationTracker.Log(this);

        // A filter overrides any range, and a filter with as many oids as there are source rows is
        // treated as no filter.
        if (filterOids != null)
            range = null;
        if (filterOids != null && _multiColumn.Count == filterOids.Count)
            filterOids = null;

        _filterOids = filterOids;
        _range = range;

        // Stored group-by names take precedence over the current index: one name uses that
        // column's index, and several build an index over a MultiColumn.
        if (_groupByNames != null && _groupByNames.Length == 1)
        {
            _groupby = Meta.FindByFullname(_groupByNames[0]).Index;
        }
        else if (_groupByNames != null && _groupByNames.Length > 1)
        {
            ColumnImpl[] groupByCols = new ColumnImpl[_groupByNames.Length];
            for (int i = 0; i < _groupByNames.Length; i++)
            {
                groupByCols[i] = Meta.FindByFullname(_groupByNames[i]);
            }
            _groupby = new MultiColumn(groupByCols).Index;
        }
        if (_groupby != null)
        {
            // The index is executed and grouped first so that Count and Groups are ready for the
            // range and edge reads below.
            _groupby.Exec();
            _groupby.CreateGrouping();
        }
        // The default range covers every group-by row, or every source row when there is no index;
        // Range(0, n - 1) ends on the last position, so 10 rows give 0..9.
        _range = range ?? new Range(0, (_groupby != null ? _groupby.Count : _multiColumn.Count) - 1);

        // A non-null return is an existing result column, which is reused instead of creating a
        // new one.
        ColumnImpl res = Meta.PrepareOperation(this);

        if (res != null)
            _resultColumn = res;
        if (_resultColumn == null)
        {
            // Create result column
            bool create = Meta.KeepFiles == KeepFileType.Results;
            string name = string.IsNullOrEmpty(_resultColumnName) ? ColumnImpl.GenerateName(create ? GetResultTable() : null) : _resultColumnName;
            _resultColumn = ColumnImpl.Get(Meta, name, _type);
        }

        try
        {
            LockColumns();

            long count = _groupby == null ? _multiColumn.Count : _groupby.Count;
            // Without an index, a single group spanning all rows is used.
            ColumnImpl groups = _groupby == null ? Utils.CreateOneGroup(_multiColumn.Meta, _multiColumn.Count) : _groupby.Groups;
            // A partial row range is mapped to the groups it touches. Positions are shifted by one
            // because each group entry holds the row just after that group's last row, as
            // ProcessBlocks reads it.
            if (_range.Length < count)
            {
                long start = _range.StartPosition + 1;
                long end = _range.EndPosition + 1;
                _groupbyRange = Range.GetRange(groups, start, end);
            }
            else
            {
                _groupbyRange = new Range(0, groups.Count - 1);
            }

            // A reused result that already holds one value per group in range is returned as is,
            // and the finally block still unlocks the columns.
            if (res != null && res.Count == _groupbyRange.Length)
            {
                OperationTracker.Exit(this);
                return res;
            }

            Meta.Add(this);

            // The size is in bytes: ItemSize times the number of groups in range.
            _resultColumn.Resize(_resultColumn.ItemSize * _groupbyRange.Length);

            _multiColumn.BeginRead();
            groups.BeginRead();
            _resultColumn.BeginWrite();

            if (_filterOids != null)
            {
                _filterOids.BeginRead();
            }

            ProcessBlocks(groups);

            if (_filterOids != null)
            {
                _filterOids.EndRead();
            }

            _multiColumn.EndRead();
            groups.EndRead();
            _resultColumn.EndWrite();
            OperationTracker.Exit(this);
            return _resultColumn;
        }
        finally
        {
            UnlockColumns();
        }
    }

    unsafe void ProcessBlocks(ColumnImpl groups)
    {
        if (_filterOids != null)
        {
            long* ptrOids = (long*)_filterOids.PtrRead;
        }

        // Points just past the last group edge in range; each edge is an 8-byte long, hence
        // EndPosition * 8 + 8.
        long* grp = (long*)(groups.PtrRead + _groupbyRange.EndPosition * 8 + 8);
        long prevGroupEdge;
        // Start row of the first group: 0 when the range starts at the first group, otherwise the
        // edge of the group before it.
        prevGroupEdge = _groupbyRange.StartPosition == 0 ? 0 : groups.Read(_groupbyRange.StartPosition - 1, out prevGroupEdge);

        // When the range length equals the source row count and starts after 0, row offsets are
        // rebased so that the first group starts at 0. For example, with prevGroupEdge 100 the
        // first call gets offset 0, not 100.
        long offsetResult = _multiColumn.Count == _range.Length && _range.StartPosition > 0 ? prevGroupEdge : 0;

        Values[] cols = new Values[_multiColumn.Columns.Length];
        Values res = new Values(_resultColumn);

        for (int i = 0; i < cols.Length; i++)
        {
            cols[i] = new Values(_multiColumn.Columns[i]);
        }
        long groupCount = 0;

        // Edges [3, 5, 9] over the full range give calls (offset 0, count 3, index 0), (3, 2, 1)
        // and (5, 4, 2).
        for (long* ptrGroup = (long*)(groups.PtrRead + _groupbyRange.StartPosition * 8); ptrGroup < grp; ptrGroup++)
        {
            long count = *ptrGroup - prevGroupEdge;
            _op(cols, prevGroupEdge - offsetResult, count, res, groupCount);
            groupCount++;
            prevGroupEdge = *ptrGroup;
        }
        // One result value is written per group in range.
        _resultColumn.Count = _groupbyRange.Length;
    }

    /// <summary>
    /// Returns the source column names followed by the group-by names.
    /// </summary>
    public override String[] GetColumns()
    {
        int s1 = _multiColumn.Columns.Length;
        int s2 = s1;

        if (_groupByNames != null)
        {
            s2 = _groupByNames.Length + s1;
        }

        // A live index decides the size over any stored names, and its names are written from
        // position s1, over any stored names copied there.
        if (_groupby != null)
        {
            s2 = _groupby.ColumnsCount + s1;
        }
        string[] res = new string[s2];

        Utils.GetColumnNames(_multiColumn).CopyTo(res, 0);
        if (s2 > s1)
        {
            if (_groupByNames != null)
            {
                _groupByNames.CopyTo(res, s1);
            }
            if (_groupby is BaseIndex)
            {
                res[s1] = _groupby.Name;
            }
            else if (_groupby is BaseIndex2)
            {
                Utils.GetColumnNames(((BaseIndex2)_groupby).Values).CopyTo(res, s1);
            }
        }
        return res;
    }

    public override String GetSource()
    {
        if (_columns != null && _columns.Length != 0)
        {
            return _columns[0].Info.Source;
        }
        return "";
    }

    /// <summary>
    /// The constructor signature is (ColumnImpl, ColumnImpl or MultiColumn, string). One name gives
    /// a value column with no group-by, two names add a group-by column, and more put names 1
    /// onward into a MultiColumn, so four names group by names 1 to 3.
    /// </summary>
    public static IOperation CreateGroupOperation(Metadata.ColumnInfo colInfo)
    {
        Type[] types = new Type[3];
        object[] args = new object[types.Length];
        if (colInfo.OperationColumns.Length == 1)
        {
            types[0] = typeof(ColumnImpl);
            types[1] = typeof(ColumnImpl);
            types[2] = typeof(string);
            args[0] = colInfo.Meta.FindByFullname(colInfo.OperationColumns[0]);
            args[1] = null;
            args[2] = colInfo.FullName;
        }
        else if (colInfo.OperationColumns.Length == 2)
        {
            types[0] = typeof(ColumnImpl);
            types[1] = typeof(ColumnImpl);
            types[2] = typeof(string);
            args[0] = colInfo.Meta.FindByFullname(colInfo.OperationColumns[0]);
            args[1] = colInfo.Meta.FindByFullname(colInfo.OperationColumns[1]);
            args[2] = colInfo.FullName;
        }
        else
        {
            types[0] = typeof(ColumnImpl);
            types[1] = typeof(MultiColumn);
            types[2] = typeof(string);
            args[0] = colInfo.Meta.FindByFullname(colInfo.OperationColumns[0]);
            var cols = new ColumnImpl[colInfo.OperationColumns.Length - 1];
            for (int i = 1; i < colInfo.OperationColumns.Length; i++)
            {
                cols[i - 1] = colInfo.Meta.FindByFullname(colInfo.OperationColumns[i]);
            }
            args[1] = new MultiColumn(cols);
            args[2] = colInfo.FullName;

        }

        return Utils.GetOperation(colInfo, types, args);
    }

    /// <summary>
    /// Lists every column Exec touches: the sources, the result, the filter, and the index's oids,
    /// groups and value columns. Any index that is not a BaseIndex is cast to BaseIndex2.
    /// </summary>
    protected override ColumnImpl[] GetColumnsForLock()
    {
        System.Collections.Generic.List<C1.DataEngine.ColumnImpl> list = new System.Collections.Generic.List<C1.DataEngine.ColumnImpl>();
        list.AddRange(_columns);
        list.Add(_resultColumn);
        if (_filterOids != null)
        {
            list.Add(_filterOids);
        }
        if (_groupby != null)
        {
            list.Add(_groupby.Oids);
            if (_groupby.Groups != null)
            {
                list.Add(_groupby.Groups);
            }
            if (_groupby is BaseIndex)
            {
                list.Add(((BaseIndex)_groupby).Values);
            }
            else
            {
                list.AddRange(((BaseIndex2)_groupby).Values.Columns);
            }
        }
        return list.ToArray();
    }
}
