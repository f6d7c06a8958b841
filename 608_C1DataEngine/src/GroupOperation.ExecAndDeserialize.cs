/*
 * Computes one aggregate of a source column and writes it into a result column registered with the
 * metadata, either over a row range or once per group of an index. Exec first settles the grouping
 * index, from stored group-by names or the constructor's column, then builds that index and its
 * grouping and picks a row range. It then reuses a result column the metadata already holds, or
 * creates one. The columns stay locked for the whole run, and the typed work happens in process or
 * ProcessWithNoGrouping, which choose buffer element types from the source and result column
 * types. Deserialize rebuilds an operation from stored column info, and GetColumns and
 * GetColumnsForLock report the columns it depends on.
 */
using System;
using System.Collections.Generic;

#pragma warning disable
namespace C1.DataEngine
{
  partial class GroupOperation : BaseGroupOperation
  {
    /// <summary>
    /// A null groupBy leaves the index null, so Exec aggregates without grouping unless
    /// _groupByNames is set. _stringColumn is null when the source is not a StringColumn, while
    /// _isString only checks the display type.
    /// </summary>
    public GroupOperation(ColumnImpl column, IColumn groupBy, string resultColumn)
    {
      _resultColumnName = resultColumn;
      _iIndex = (groupBy != null) ? groupBy.IIndex : null;
      _column = column;
      _columns = new ColumnImpl[1] { column };
      _resName = column.Name;
      _stringColumn = column.Source as StringColumn;
      _isString = column.DisplayType == typeof(string);
    }

    /// <summary>
    /// Sets nothing itself, so _column and _columns stay null until the Columns setter assigns
    /// them.
    /// </summary>
    public GroupOperation() { }

    public override ColumnImpl[] Columns
    {
      get { return _columns; }
      // Keeps _column equal to the first entry, because the rest of the class reads _column. A
      // null or empty array sets it to null.
      set
      {
        _columns = value;
        _column = (_columns == null || _columns.Length == 0) ? null : _columns[0];
      }
    }

    /// <summary>
    /// The result shares the source column's display type, and Exec uses this type when it creates
    /// a new result column.
    /// </summary>
    public override Type GetResultDisplayType()
    {
      return _column.DisplayType;
    }

    internal IIndex Index
    {
      get { return _iIndex; }
      // Clearing the names makes Exec use this index as assigned instead of rebuilding one from
      // _groupByNames.
      set {
        _iIndex = value;
        _groupByNames = null;
      }
    }

    public override String GetResultTable()
    {
      return (_column != null) ? _column.Table : "";
    }

    public override ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
    {
      Log.StartOperation(this);
      _cancelled = false;
      // A filter overrides any range, and the rows then come from filterOids instead.
      if (filterOids != null)
        range = null;

      // A filter with as many entries as the column has rows is dropped, so the run proceeds
      // unfiltered over the full range.
      if (filterOids != null && _column.Count == filterOids.Count)
        filterOids = null;

      _filterOids = filterOids;
      _range = range;

      ColumnImpl res;
      bool isNew;

      // Stored group-by names replace any index passed to the constructor. One name uses that
      // column's own index, and several names build a MultiColumn over all of them.
      if(_groupByNames != null && _groupByNames.Length == 1)
      {
        _iIndex = Meta.FindByFullname(_groupByNames[0]).Index;
      }
      else if(_groupByNames != null && _groupByNames.Length > 1)
      {
        ColumnImpl[] arr = new ColumnImpl[_groupByNames.Length];
        for (int i = 0; i < _groupByNames.Length; i++)
          arr[i] = Meta.FindByFullname(_groupByNames[i]);

        _iIndex = new MultiColumn(arr).Index;
      }

      if (_iIndex != null)
      {
        // The index must be built and grouped before its Count is read for the default range
        // below.
        _iIndex.Exec();
        _iIndex.CreateGrouping();
      }

      // With no range given, every position is covered: an index of 10 entries gives Range(0, 9),
      // and without an index the column's row count is used instead.
      _range = (range != null) ? range : new Range(0, ((_iIndex != null) ? _iIndex.Count : _column.Count) - 1);

      // PrepareOperation may hand back a result column the metadata already holds. That column
      // then replaces _resultColumn and can be returned below without recomputation.
      res = Meta.PrepareOperation(this);
      if (res != null)
        _resultColumn = res;

      isNew = _resultColumn == null;
      if (isNew)
      {
        String resName = _resultColumnName;
        // Unless results are kept as files, the requested name is replaced by a generated one
        // built from the name part of the requested column id.
        if (Meta.KeepFiles != KeepFileType.Results)
        {
          ColumnId cif = new ColumnId(_resultColumnName);
          resName = ColumnImpl.GenerateName(null, cif.Name);
        }
        // The new result column takes the source column's item size and source.
        _resultColumn = ColumnImpl.Get(Meta, resName, GetResultDisplayType(), _column.ItemSize, _column.Source);
      }

      try
      {
        // Locking happens inside the try, so the finally block unlocks the columns even when
        // locking or the computation throws.
        LockColumns();
        _cancelled = false;

        // A fresh result column starts empty, and its storage is sized further down.
        if (isNew)
          _resultColumn.Count = 0;

        // A nullable source makes the result nullable, using its type's default value as the null
        // marker. A string Count over a column produced by no operation turns the null check off.
        // Projections, and non-string Counts over IndexValues when there is no GroupBy, are
        // flagged through _isProjection.
        _allowNull = _column.AllowNull;
        if (_allowNull)
        {
          _resultColumn.AllowNull = true;
          _resultColumn.NullValue = Utils.GetDefaultValue(_resultColumn);
          if (_isString && _name == "Count" && String.IsNullOrEmpty(_column.Info.Operation))
            _allowNull = false;
          else if(_column.Info.Operation == "Projection")
            _isProjection = true;
          else if (!_isString && _name == "Count" && _column.Info.Operation == "IndexValues")
            _isProjection = GroupBy == null;
        }

        // String sources are compared through a StringIndexComparer that is given the column's
        // null value. The read session opened here is closed again on every return path below.
        if (_isString)
        {
          _stringColumn.BeginRead();
          _comparer = new StringIndexComparer(_stringColumn, _column.AllowNull, _column.NullValue.longValue);
        }

        // Without an index the whole range forms a single group. A cached result holding exactly
        // one value is returned as it is; otherwise the result is registered with the metadata and
        // computed.
        if (_iIndex == null)
        {
          if (res == null || res.Count != 1)
          {
            _range = (range != null) ? range : new Range(0, _column.Count - 1);
            Meta.Add(_resultColumn, _name, new String[] { _column.FullName }, GetProperties(), GetSource());
            ProcessWithNoGrouping();
          }

          if (_isString)
            _stringColumn.EndRead();
          Log.EndOperation(this);
          return _resultColumn;
        }

        // _oids and groups come from the index that Exec built above. The groups column has one
        // entry per group, so its Count bounds the group range.
        long indexCount = _iIndex.Count;
        _oids = _iIndex.Oids;
        ColumnImpl groups = _iIndex.Groups;
        // A partial row range becomes the range of groups it spans, with both bounds shifted by
        // one before being passed to Range.GetRange. A full range takes every group.
        if (_range.Length < indexCount)
        {
          long startPos = _range.StartPosition + 1;
          long lastPos = _range.EndPosition + 1;
          _rangeGroups = Range.GetRange(groups, startPos, lastPos);
        }
        else
          _rangeGroups = new Range(0, groups.Count - 1);

        // A cached result that already holds one value per group in the range is reused as it is.
        if (res != null && res.Count == _rangeGroups.Length)
        {
          if (_isString)
            _stringColumn.EndRead();
          Log.EndOperation(this);
          return res;
        }

        string[] arrColumns = new string[_iIndex.ColumnsCount + 1];
        arrColumns[0] = _column.FullName;
        Utils.GetColumnNames(_iIndex).CopyTo(arrColumns, 1);
        // Registers this operation with the metadata before the result is filled.
        Meta.Add(this);

        // The requested size is the item size times the number of groups, so an item size of 8
        // with 5 groups in range requests 40.
        _resultColumn.Resize(_resultColumn.ItemSize * _rangeGroups.Length);

        // Every input is opened for reading and the result for writing before process walks them,
        // and each is closed again after process returns.
        _column.BeginRead();
        groups.BeginRead();
        _resultColumn.BeginWrite();
        _oids.BeginRead();

        if (_filterOids != null)
          _filterOids.BeginRead();

        // _prevGroupValue holds the group value just before the first group in range, or 0 when
        // the range starts at group 0. groups.Read both returns this value and writes it to the
        // out argument.
        _prevGroupValue = (_rangeGroups.StartPosition == 0) ? 0 : groups.Read(_rangeGroups.StartPosition - 1, out _prevGroupValue);
        // _startGroupValue takes that value only when the row range is as long as the column but
        // does not start at 0; otherwise it is 0.
        _startGroupValue = (_column.Count == _range.Length && _range.StartPosition > 0) ? _prevGroupValue : 0;

        process(groups);

        if (_isString)
          _stringColumn.EndRead();

        if (_filterOids != null)
          _filterOids.EndRead();

        _column.EndRead();
        groups.EndRead();

        // A cancelled run keeps no partial results, because the count is reset to 0 before writing
        // ends.
        if (_cancelled)
          _resultColumn.Count = 0;
        _resultColumn.EndWrite();
        _oids.EndRead();
        Log.EndOperation(this);

        return _resultColumn;
      }
      finally
      {
        UnlockColumns();
      }
    }

    /// <summary>
    /// Scans the group buffer from _curGroupIndex for the last group whose value lies at most
    /// 100000 above _prevGroupValue. Example: with _prevGroupValue 0, _curGroupIndex 0 and buffer
    /// values 40000, 90000 and 130000, the scan stops at index 2 and returns 1. If the first value
    /// already exceeds the limit, the result is _curGroupIndex - 1.
    /// </summary>
    private int findGroupNum(int count)
    {
      int i = _curGroupIndex;
      while (i < count && (_groupBuf[i] - _prevGroupValue) <= 100000)
        i++;
      i--;
      return i;
    }

    /// <summary>
    /// Returns the source column's full name first and the grouping column names after it. When an
    /// index is set it decides the length and overwrites the names copied from _groupByNames. A
    /// BaseIndex puts its own name at position 1, and a BaseIndex2 puts the names of its value
    /// columns from position 1 on.
    /// </summary>
    public override string[] GetColumns()
    {
      int n = 1;
      
      if (_groupByNames != null)
        n = _groupByNames.Length + 1;

      if (_iIndex != null)
        n = _iIndex.ColumnsCount + 1;

      String[] arr = new String[n];
      arr[0] = _column.FullName;

      if (n > 1)
      {
        if (_groupByNames != null)
          _groupByNames.CopyTo(arr, 1);

        if (_iIndex is BaseIndex)
          arr[1] = _iIndex.Name;
        else if (_iIndex is BaseIndex2)
          Utils.GetColumnNames((_iIndex as BaseIndex2).Values).CopyTo(arr, 1);
      }

      return arr;
    }

    public override String GetSource()
    {
      if (_column != null)
        return _column.Info.Source;

      return "";
    }

    /// <summary>
    /// Rebuilds an operation from stored column info, where the first operation column is the
    /// aggregated source and the rest are grouping columns. One name gives no grouping and two give
    /// a single grouping column. More names are wrapped in a MultiColumn, so a, b and c yield
    /// source a grouped by MultiColumn(b, c). The info's full name becomes the result name, and
    /// Utils.GetOperation builds the instance from these argument types and values.
    /// </summary>
    public static IOperation Deserialize(Metadata.ColumnInfo info)
    {
      Type[] argTypes = new Type[3];
      Object[] args = new Object[argTypes.Length];
      if (info.OperationColumns.Length == 1)
      {
        argTypes[0] = typeof(ColumnImpl);
        argTypes[1] = typeof(ColumnImpl);
        argTypes[2] = typeof(String);

        args[0] = info.Meta.FindByFullname(info.OperationColumns[0]);
        args[1] = null;
        args[2] = info.FullName;
      }
      else if (info.OperationColumns.Length == 2)
      {
        argTypes[0] = typeof(ColumnImpl);
        argTypes[1] = typeof(ColumnImpl);
        argTypes[2] = typeof(String);

        args[0] = info.Meta.FindByFullname(info.OperationColumns[0]);
        args[1] = info.Meta.FindByFullname(info.OperationColumns[1]);
        args[2] = info.FullName;
      }
      else
      {
        argTypes[0] = typeof(ColumnImpl);
        argTypes[1] = typeof(MultiColumn);
        argTypes[2] = typeof(String);

        args[0] = info.Meta.FindByFullname(info.OperationColumns[0]);

        ColumnImpl[] operationColumns = new ColumnImpl[info.OperationColumns.Length - 1];
        for (int i = 1; i < info.OperationColumns.Length; i++)
          operationColumns[i - 1] = info.Meta.FindByFullname(info.OperationColumns[i]);

        args[1] = new MultiColumn(operationColumns);
        args[2] = info.FullName;
      }
      return Utils.GetOperation(info, argTypes, args);
    }

    /// <summary>
    /// Collects every column Exec reads or writes: the source, the result, the optional filter, and
    /// the index's oids, groups and value columns. The value columns come from Values for a
    /// BaseIndex and from the Values columns of a BaseIndex2.
    /// </summary>
    protected override ColumnImpl[] GetColumnsForLock() 
    {
      List<ColumnImpl> arr = new List<ColumnImpl>();
      arr.Add(_column);
      arr.Add(_resultColumn);
      if (_filterOids != null)
        arr.Add(_filterOids);
      if (_iIndex != null)
      {
        arr.Add(_iIndex.Oids);
        if (_iIndex.Groups != null)
          arr.Add(_iIndex.Groups);
        if (_iIndex is BaseIndex)
          arr.Add(((BaseIndex)_iIndex).Values);
        else
          arr.AddRange((_iIndex as BaseIndex2).Values.Columns);
      }

      return arr.ToArray();
    }

 #pragma warning restore 168,642
    
    
    /// <summary>
    /// Chooses buffer element types from the source and result column types and runs the grouped
    /// aggregation through the matching overload, with 100000 elements in each buffer. Nine types
    /// give 81 pairs, and a pair outside them returns without processing.
    /// </summary>
    private void process(ColumnImpl groups)
    {
      if (groups == null)
        return;

      // Equals the limit findGroupNum uses when deciding how many groups fit into one source
      // buffer.
      const int size = 100000;
      Type srcType = _column.Type;
      Type resType = _resultColumn.Type;

      // Type, not DisplayType, selects the branch. For example, a long source with an int result
      // gets a long[100000] of 800000 bytes and an int[100000] of 400000 bytes.
      if (srcType == typeof(long))
      {
        if (resType == typeof(long))
          process(groups, new long[size], new long[size]);
        else if (resType == typeof(int))
          process(groups, new long[size], new int[size]);
        else if (resType == typeof(short))
          process(groups, new long[size], new short[size]);
        else if (resType == typeof(sbyte))
          process(groups, new long[size], new sbyte[size]);
        else if (resType == typeof(byte))
          process(groups, new long[size], new byte[size]);
        else if (resType == typeof(char))
          process(groups, new long[size], new char[size]);
        else if (resType == typeof(double))
          process(groups, new long[size], new double[size]);
        else if (resType == typeof(float))
          process(groups, new long[size], new float[size]);
        else if (resType == typeof(decimal))
          process(groups, new long[size], new decimal[size]);
      }
      else if (srcType == typeof(int))
      {
        if (resType == typeof(long))
          process(groups, new int[size], new long[size]);
        else if (resType == typeof(int))
          process(groups, new int[size], new int[size]);
        else if (resType == typeof(short))
          process(groups, new int[size], new short[size]);
        else if (resType == typeof(sbyte))
          process(groups, new int[size], new sbyte[size]);
        else if (resType == typeof(byte))
          process(groups, new int[size], new byte[size]);
        else if (resType == typeof(char))
          process(groups, new int[size], new char[size]);
        else if (resType == typeof(double))
          process(groups, new int[size], new double[size]);
        else if (resType == typeof(float))
          process(groups, new int[size], new float[size]);
        else if (resType == typeof(decimal))
          process(groups, new int[size], new decimal[size]);
      }
      else if (srcType == typeof(short))
      {
        if (resType == typeof(long))
          process(groups, new short[size], new long[size]);
        else if (resType == typeof(int))
          process(groups, new short[size], new int[size]);
        else if (resType == typeof(short))
          process(groups, new short[size], new short[size]);
        else if (resType == typeof(sbyte))
          process(groups, new short[size], new sbyte[size]);
        else if (resType == typeof(byte))
          process(groups, new short[size], new byte[size]);
        else if (resType == typeof(char))
          process(groups, new short[size], new char[size]);
        else if (resType == typeof(double))
          process(groups, new short[size], new double[size]);
        else if (resType == typeof(float))
          process(groups, new short[size], new float[size]);
        else if (resType == typeof(decimal))
          process(groups, new short[size], new decimal[size]);
      }
      else if (srcType == typeof(sbyte))
      {
        if (resType == typeof(long))
          process(groups, new sbyte[size], new long[size]);
        else if (resType == typeof(int))
          process(groups, new sbyte[size], new int[size]);
        else if (resType == typeof(short))
          process(groups, new sbyte[size], new short[size]);
        else if (resType == typeof(sbyte))
          process(groups, new sbyte[size], new sbyte[size]);
        else if (resType == typeof(byte))
          process(groups, new sbyte[size], new byte[size]);
        else if (resType == typeof(char))
          process(groups, new sbyte[size], new char[size]);
        else if (resType == typeof(double))
          process(groups, new sbyte[size], new double[size]);
        else if (resType == typeof(float))
          process(groups, new sbyte[size], new float[size]);
        else if (resType == typeof(decimal))
          process(groups, new sbyte[size], new decimal[size]);
      }
      else if (srcType == typeof(byte))
      {
        if (resType == typeof(long))
          process(groups, new byte[size], new long[size]);
        else if (resType == typeof(int))
          process(groups, new byte[size], new int[size]);
        else if (resType == typeof(short))
          process(groups, new byte[size], new short[size]);
        else if (resType == typeof(sbyte))
          process(groups, new byte[size], new sbyte[size]);
        else if (resType == typeof(byte))
          process(groups, new byte[size], new byte[size]);
        else if (resType == typeof(char))
          process(groups, new byte[size], new char[size]);
        else if (resType == typeof(double))
          process(groups, new byte[size], new double[size]);
        else if (resType == typeof(float))
          process(groups, new byte[size], new float[size]);
        else if (resType == typeof(decimal))
          process(groups, new byte[size], new decimal[size]);
      }
      else if (srcType == typeof(char))
      {
        if (resType == typeof(long))
          process(groups, new char[size], new long[size]);
        else if (resType == typeof(int))
          process(groups, new char[size], new int[size]);
        else if (resType == typeof(short))
          process(groups, new char[size], new short[size]);
        else if (resType == typeof(sbyte))
          process(groups, new char[size], new sbyte[size]);
        else if (resType == typeof(byte))
          process(groups, new char[size], new byte[size]);
        else if (resType == typeof(char))
          process(groups, new char[size], new char[size]);
        else if (resType == typeof(double))
          process(groups, new char[size], new double[size]);
        else if (resType == typeof(float))
          process(groups, new char[size], new float[size]);
        else if (resType == typeof(decimal))
          process(groups, new char[size], new decimal[size]);
      }
      else if (srcType == typeof(double))
      {
        if (resType == typeof(long))
          process(groups, new double[size], new long[size]);
        else if (resType == typeof(int))
          process(groups, new double[size], new int[size]);
        else if (resType == typeof(short))
          process(groups, new double[size], new short[size]);
        else if (resType == typeof(sbyte))
          process(groups, new double[size], new sbyte[size]);
        else if (resType == typeof(byte))
          process(groups, new double[size], new byte[size]);
        else if (resType == typeof(char))
          process(groups, new double[size], new char[size]);
        else if (resType == typeof(double))
          process(groups, new double[size], new double[size]);
        else if (resType == typeof(float))
          process(groups, new double[size], new float[size]);
        else if (resType == typeof(decimal))
          process(groups, new double[size], new decimal[size]);
      }
      else if (srcType == typeof(float))
      {
        if (resType == typeof(long))
          process(groups, new float[size], new long[size]);
        else if (resType == typeof(int))
          process(groups, new float[size], new int[size]);
        else if (resType == typeof(short))
          process(groups, new float[size], new short[size]);
        else if (resType == typeof(sbyte))
          process(groups, new float[size], new sbyte[size]);
        else if (resType == typeof(byte))
          process(groups, new float[size], new byte[size]);
        else if (resType == typeof(char))
          process(groups, new float[size], new char[size]);
        else if (resType == typeof(double))
          process(groups, new float[size], new double[size]);
        else if (resType == typeof(float))
          process(groups, new float[size], new float[size]);
        else if (resType == typeof(decimal))
          process(groups, new float[size], new decimal[size]);
      }
      else if (srcType == typeof(decimal))
      {
        // A decimal source with a decimal result is the largest pair, with two buffers of 1600000
        // bytes each.
        if (resType == typeof(long))
          process(groups, new decimal[size], new long[size]);
        else if (resType == typeof(int))
          process(groups, new decimal[size], new int[size]);
        else if (resType == typeof(short))
          process(groups, new decimal[size], new short[size]);
        else if (resType == typeof(sbyte))
          process(groups, new decimal[size], new sbyte[size]);
        else if (resType == typeof(byte))
          process(groups, new decimal[size], new byte[size]);
        else if (resType == typeof(char))
          process(groups, new decimal[size], new char[size]);
        else if (resType == typeof(double))
          process(groups, new decimal[size], new double[size]);
        else if (resType == typeof(float))
          process(groups, new decimal[size], new float[size]);
        else if (resType == typeof(decimal))
          process(groups, new decimal[size], new decimal[size]);
      }
    }

  }
}
