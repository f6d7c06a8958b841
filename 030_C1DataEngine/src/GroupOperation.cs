/*
 * Computes one aggregate value per group of a source column, or a single value over the whole
 * column when no grouping index is set. Exec first resolves the source column and the grouping
 * index. The index can come from one column, from several columns combined into a MultiColumn, or
 * from direct assignment. Exec then asks Metadata for an already computed result and otherwise
 * creates and registers a result column. The grouped path walks the index's groups column, whose
 * entries are cumulative end positions, and passes each group's rows to the Accumulate hooks; the
 * ungrouped path passes the whole range at once. The dispatch methods pick a typed overload from
 * the source and result element types, while the virtual InitAccumulator, Accumulate and
 * ResultAccumulator methods define the aggregate, which in this class leaves the starting 0
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataEngine
{
  // Групповая операция для группы одного столбца по другому столбцу - суммирование и подобные способы агрегации
  internal partial class GroupOperation : BaseGroupOperation, IColumnNameContainer
  {
    //! Столбец, сгруппированный по саомому себе
    internal Column _column;
    //! Индекс группы
    internal IIndex _iIndex;
    //! Буфер групп
    internal long[] _groupBuf = new long[100000];
    //! Столбец oid
    internal Column _oids;
    //! Позиция в столбце, с которого начинается группа
    internal long _startGroupValue;
    //! Предыдущее значение сгруппированного столбца
    internal long _prevGroupValue;
    //! Номер текущей страницы
    internal int _curGroupIndex;
    //! длина страницы
    internal long _curGroupLen;
    //! имена столбцов
    private string[] _columnNames;
    //! столбцы по которым идет группировка
    private string[] _groupByNames;

    // range по всем группам
    private Range _rangeGroups;
    // имя результата
    private string _resName;

    /// <summary>
    /// Takes the grouping index from the group-by column; a null groupBy leaves the index null,
    /// which makes Exec reduce the whole column to one value.
    /// </summary>
    public GroupOperation(Column column, Column groupBy, Column resultColumn)
    {
      _name = "group_noop";
      _resultColumn = resultColumn;
      _iIndex = (groupBy != null ? groupBy.Index : null);
      _column = column;
      _resName = column.Name;
    }
    /// <summary>
    /// Same as the single-column form, but the grouping index comes from a MultiColumn built over
    /// several group-by columns.
    /// </summary>
    public GroupOperation(Column column, MultiColumn groupBy, Column resultColumn)
    {
      _name = "group_noop";
      _resultColumn = resultColumn;
      _iIndex = (groupBy != null ? groupBy.Index : null);
      _column = column;
      _resName = column.Name;
    }

    /// <summary>
    /// Name-only form, used by Deserialize for a single operation column: the source column is
    /// looked up by full name inside Exec, and there is no grouping unless GroupBy or Index is
    /// assigned before Exec runs.
    /// </summary>
    public GroupOperation(string column, string resultColumn)
    {
      _name = "group_noop";
      _columnNames = new string[] { column };
      _resName = column;      
      _resultColumnName = resultColumn;
    }

    /// <summary>
    /// Names of the source columns; Exec reads only the first entry, and only when no Column object
    /// was given to the constructor.
    /// </summary>
    public string[] ColumnNames
    {
      get
      {
        return _columnNames;
      }
      set
      {
        _columnNames = value;
      }
    }

    /// <summary>
    /// Requested name of the result column; when it is null or empty, Exec generates a name from
    /// the source column's table instead.
    /// </summary>
    public string ResultColumnName
    {
      get
      {
        return _resultColumnName;
      }
      set
      {
        _resultColumnName = value;
      }
    }

    /// <summary>
    /// Full names of the group-by columns; on each Exec one name is turned into that column's index
    /// and two or more into the index of a MultiColumn over them, replacing any index set before.
    /// </summary>
    internal string[] GroupBy
    {
      get
      {
        return _groupByNames;
      }
      set
      {
        _groupByNames = value;
      }
    }
    /// <summary>
    /// Result values use the source column's display type, so the source column must already be
    /// resolved; Exec resolves it before calling this.
    /// </summary>
    public override Type GetResultDisplayType()
    {
      return _column.DisplayType;
    }
    /// <summary>
    /// Assigning an index clears the group-by names so that Exec keeps this index rather than
    /// rebuilding one from names.
    /// </summary>
    internal IIndex Index
    {
      get
      {
        return _iIndex;
      }
      set
      {
        _iIndex = value;
        _groupByNames = null;
      }
    }
    /// <summary>
    /// Returns an empty string while the source column is still unresolved, as it is for the
    /// name-only constructor before Exec.
    /// </summary>
    public override string GetResultTable()
    {
      if (_column == null)
        return "";
      return _column.Table;
    }
    /// <summary>
    /// Runs the aggregation and returns the result column, which may be an existing one handed back
    /// by Metadata.PrepareOperation. A non-null filterOids replaces range, and a filter with as
    /// many entries as the column has rows is dropped. For example, with no index and a 10-row
    /// column the range becomes 0..9 and one value is written; with an index, one value is written
    /// per selected group.
    /// </summary>
    public override Column Exec(Range range = null, Column filterOids = null)
    {
      Log.StartOperation(this);

      // A filter and a range are never combined: when both are given, the filter wins and the
      // range is discarded.
      if (filterOids != null)
        range = null;

      // Lazy lookup needed by the name-only constructor, which stores only the column's full name.
      if (_column == null)
        _column = Metadata.FindByFullname(_columnNames[0]);

      // A filter as long as the column is treated as selecting every row, so the contiguous block
      // path is used instead of per-row lookups.
      if (filterOids != null && _column.Count == filterOids.Count)
        filterOids = null;

      _filterOids = filterOids;
      _range = range;

      // Group-by names, when present, replace the current index on every run.
      if (_groupByNames != null && _groupByNames.Length == 1)
        _iIndex = Metadata.FindByFullname(_groupByNames[0]).Index;
      else if (_groupByNames != null && _groupByNames.Length > 1)
      {
        // Each named column is looked up by full name, and they are combined so the index groups
        // by all of them together.
        Column[] columns = new Column[_groupByNames.Length];
        for (int i = 0; i < _groupByNames.Length; i++)
          columns[i] = Metadata.FindByFullname(_groupByNames[i]);
        _iIndex = new MultiColumn(columns).Index;
      }

      // The index has to be executed and its grouping built before its Count, Oids and Groups are
      // read further down.
      if (_iIndex != null)
      {
        _iIndex.Exec();

        _iIndex.CreateGrouping();
      }

      // Default range spans every position of the index or, with no index, every row of the
      // column.
      _range = range ?? new Range(0, (_iIndex != null ? _iIndex.Count : _column.Count) - 1);

      // A non-null result means Metadata already holds this operation's output, so the method
      // returns it without computing anything.
      Column res = Metadata.PrepareOperation(this);
      if (res != null)
      {
        Log.EndOperation(this);
        return res;
      }
      // A result column is created only when the caller supplied none; its item size and source
      // are taken from the source column, and its count starts at 0.
      if (_resultColumn == null)
      {
        string resName = (String.IsNullOrEmpty(_resultColumnName) ? Column.GenerateName(GetResultTable()) : _resultColumnName);
        _resultColumn = Column.Get(resName, GetResultDisplayType(),
          _column.ItemSize, _column.Source);
        _resultColumn.Count = 0;
      }
      // Ungrouped path: registers the result under the operation name with the source column as
      // its only input, then writes a single aggregate.
      if (_iIndex == null)
      {
        Metadata.Add(_resultColumn, this._name, new string[] { _column.FullName }, "", "");

        // Recomputes the default from the column's own row count, since there is no index to size
        // it.
        _range = range ?? new Range(0, _column.Count - 1);
        ProcessWithNoGrouping();
        Log.EndOperation(this);
        return _resultColumn;
      }
      string[] columnNames = new string[_iIndex.ColumnsCount + 1];
      columnNames[0] = _column.FullName;
      Utils.GetColumnNames(_iIndex).CopyTo(columnNames, 1);

      // Registers the grouped operation itself with Metadata before processing.
      Metadata.Add(this);

      // Oids and groups are read from the index after CreateGrouping; each groups entry holds the
      // exclusive end position of its group, as the length arithmetic in process relies on.
      long countOids = _iIndex.Count;
      _oids = _iIndex.Oids;
      Column groups = _iIndex.Groups;

      // When the range covers only part of the index, only the groups found for the range's start
      // and end are processed; positions are passed plus one because group entries are exclusive
      // ends. Otherwise every group is processed.
      if (_range.Length < countOids)
      {
        long sp = _range.StartPosition + 1;
        long ep = _range.EndPosition + 1;
        _rangeGroups = Range.GetRange(groups, sp, ep);

      }
      else
        _rangeGroups = new Range(0, groups.Count - 1);

      // Sized to one result item per selected group; for example three groups with 8-byte items
      // give 24.
      _resultColumn.Resize(_resultColumn.ItemSize * _rangeGroups.Length);

      // All column buffers are opened before the pointer-based loop and closed in the same set
      // afterwards; the filter is opened only when present.
      _column.BeginRead(true);
      groups.BeginRead(true);
      _resultColumn.BeginWrite(true);
      _oids.BeginRead(true);

      if (_filterOids != null)
        _filterOids.BeginRead(true);

      // The entry just before the first selected group gives that group's start position. For
      // example, with groups [3, 5, 9] and selection starting at index 1 this reads 3, so the
      // first processed group spans positions 3 and 4.
      _prevGroupValue = _rangeGroups.StartPosition == 0 ? 0 : groups.Read(_rangeGroups.StartPosition - 1, out _prevGroupValue);
      // When the column holds exactly as many rows as the range and the range does not start at 0,
      // positions are shifted down by the first group's start, so that group is read from column
      // position 0; in every other case no shift is applied.
      _startGroupValue = _column.Count == _range.Length && _range.StartPosition > 0 ? _prevGroupValue : 0;
      process(groups);

      if (_filterOids != null)
        _filterOids.EndRead(true);

      // Buffers are released only after process returns, so process must not close them itself.
      _column.EndRead(true);
      groups.EndRead(true);
      _resultColumn.EndWrite(true);
      _oids.EndRead(true);
      Log.EndOperation(this);
      return _resultColumn;
    }


    /// <summary>
    /// Scans _groupBuf from _curGroupIndex and returns the index of the last entry lying within
    /// 100000 positions of _prevGroupValue, or count - 1 when no entry goes past that distance.
    /// Example: _prevGroupValue 0, entries [40000, 90000, 150000], start 0 and count 3 give 1. If
    /// the first scanned entry already exceeds the limit, the result is _curGroupIndex - 1.
    /// </summary>
    private int findGroupNum(int count)
    {
      int j = _curGroupIndex;
      for (; j < count; j++)
      {
        if (_groupBuf[j] - _prevGroupValue > 100000)
          break;
      }

      j = j - 1;
      return j;
    }
    /// <summary>
    /// Lists the source column first, then the grouping columns. The length comes from the index's
    /// column count when an index is set, otherwise from the group-by names. Names copied from
    /// _groupByNames are overwritten when the index is a BaseIndex, which puts its own name in slot
    /// 1, or a BaseIndex2, which supplies the names of its value columns.
    /// </summary>
    public override string[] GetColumns()
    {
      int length = 1;
      if (_groupByNames != null)
        length = _groupByNames.Length + 1;

      if (_iIndex != null)
        length = _iIndex.ColumnsCount + 1;

      string[] columns = new string[length];
      columns[0] = _column != null ? _column.FullName : _columnNames[0];
      if (length > 1)
      {
        if (_groupByNames != null)
          _groupByNames.CopyTo(columns, 1);

        if (_iIndex is BaseIndex)
          columns[1] = _iIndex.Name;
        else if (_iIndex is BaseIndex2)
          Utils.GetColumnNames((_iIndex as BaseIndex2).Values).CopyTo(columns, 1);
      }
      return columns;
    }
    /// <summary>
    /// Source comes from the resolved column, else from the metadata entry of the first column
    /// name; an empty string is returned when neither is available.
    /// </summary>
    public override string GetSource()
    {
      if (_column != null)
        return _column.Info.Source;
      else if (_columnNames.Length > 0)
      {
        Metadata.ColumnInfo col = Metadata.GetColumnInfo(_columnNames[0]);
        if (col != null)
          return col.Source;
      }
      return "";
    }
    /// <summary>
    /// Rebuilds the operation from stored metadata, choosing argument types from the number of
    /// operation columns. One name gives the two-string form. Two names give three Columns: source,
    /// group-by and result. More names give the source, a MultiColumn over the rest, and the
    /// result; for example operation columns [src, a, b] give a MultiColumn over a and b. The
    /// result column is the entry's own full name.
    /// </summary>
    public static IOperation Deserialize(Metadata.ColumnInfo info)
    {
      // Two parameters for the name-only form, three for the Column-based forms.
      Type[] types = new Type[info.OperationColumns.Length == 1 ? 2 : 3];
      object[] parameters = new object[types.Length];
      if (info.OperationColumns.Length == 1)
      {
        types[0] = typeof(string);
        types[1] = typeof(string);
        parameters[0] = info.OperationColumns[0];
        parameters[1] = info.FullName;
      }
      else if (info.OperationColumns.Length == 2)
      {
        types[0] = typeof(Column);
        types[1] = typeof(Column);
        types[2] = typeof(Column);

        parameters[0] = Metadata.FindByFullname(info.OperationColumns[0]);
        parameters[1] = Metadata.FindByFullname(info.OperationColumns[1]);
        parameters[2] = Metadata.FindByFullname(info.FullName);
      }
      else
      {
        types[0] = typeof(Column);
        types[1] = typeof(MultiColumn);
        types[2] = typeof(Column);

        parameters[0] = Metadata.FindByFullname(info.OperationColumns[0]);
        Column[] columns = new Column[info.OperationColumns.Length - 1];
        for (int i = 1; i < info.OperationColumns.Length; i++)
          columns[i - 1] = Metadata.FindByFullname(info.OperationColumns[i]);
        parameters[1] = new MultiColumn(columns);
        parameters[2] = Metadata.FindByFullname(info.FullName);
      }

      return Utils.GetOperation(info, types, parameters);
    }
    /// <summary>
    /// Selects the typed overload from the pair of element types of the source and result columns,
    /// passing new 100000-item buffers whose element types pick the overload. The 64 pairs cover
    /// long, int, short, byte, char, double, float and decimal; any other pair, or a null groups
    /// column, returns without writing anything.
    /// </summary>
    private void process(Column groups)
    {
 
      if (groups == null)
        return;

      // long source column, tried against each of the eight result types in turn.
      if (_column.Type == typeof(long) && _resultColumn.Type == typeof(long))
      {
        process(groups, new long[100000], new long[100000]);
        return;
      }

      if (_column.Type == typeof(long) && _resultColumn.Type == typeof(int))
      {
        process(groups, new long[100000], new Int32[100000]);
        return;
      }

      if (_column.Type == typeof(long) && _resultColumn.Type == typeof(Int16))
      {
        process(groups, new long[100000], new Int16[100000]);
        return;
      }

      if (_column.Type == typeof(long) && _resultColumn.Type == typeof(byte))
      {
        process(groups, new long[100000], new byte[100000]);
        return;
      }

      if (_column.Type == typeof(long) && _resultColumn.Type == typeof(char))
      {
        process(groups, new long[100000], new char[100000]);
        return;
      }

      if (_column.Type == typeof(long) && _resultColumn.Type == typeof(double))
      {
        process(groups, new long[100000], new double[100000]);
        return;
      }

      if (_column.Type == typeof(long) && _resultColumn.Type == typeof(float))
      {
        process(groups, new long[100000], new float[100000]);
        return;
      }

      if (_column.Type == typeof(long) && _resultColumn.Type == typeof(decimal))
      {
        process(groups, new long[100000], new decimal[100000]);
        return;
      }


      // Int32 source column with each result type.
      if (_column.Type == typeof(Int32) && _resultColumn.Type == typeof(long))
      {
        process(groups, new Int32[100000], new long[100000]);
        return;
      }

      if (_column.Type == typeof(Int32) && _resultColumn.Type == typeof(int))
      {
        process(groups, new Int32[100000], new Int32[100000]);
        return;
      }

      if (_column.Type == typeof(Int32) && _resultColumn.Type == typeof(Int16))
      {
        process(groups, new Int32[100000], new Int16[100000]);
        return;
      }

      if (_column.Type == typeof(Int32) && _resultColumn.Type == typeof(byte))
      {
        process(groups, new Int32[100000], new byte[100000]);
        return;
      }

      if (_column.Type == typeof(Int32) && _resultColumn.Type == typeof(char))
      {
        process(groups, new Int32[100000], new char[100000]);
        return;
      }

      if (_column.Type == typeof(Int32) && _resultColumn.Type == typeof(double))
      {
        process(groups, new Int32[100000], new double[100000]);
        return;
      }

      if (_column.Type == typeof(Int32) && _resultColumn.Type == typeof(float))
      {
        process(groups, new Int32[100000], new float[100000]);
        return;
      }

      if (_column.Type == typeof(Int32) && _resultColumn.Type == typeof(decimal))
      {
        process(groups, new Int32[100000], new decimal[100000]);
        return;
      }

      // Int16 source column with each result type.
      if (_column.Type == typeof(Int16) && _resultColumn.Type == typeof(long))
      {
        process(groups, new Int16[100000], new long[100000]);
        return;
      }

      if (_column.Type == typeof(Int16) && _resultColumn.Type == typeof(int))
      {
        process(groups, new Int16[100000], new Int32[100000]);
        return;
      }

      if (_column.Type == typeof(Int16) && _resultColumn.Type == typeof(Int16))
      {
        process(groups, new Int16[100000], new Int16[100000]);
        return;
      }

      if (_column.Type == typeof(Int16) && _resultColumn.Type == typeof(byte))
      {
        process(groups, new Int16[100000], new byte[100000]);
        return;
      }

      if (_column.Type == typeof(Int16) && _resultColumn.Type == typeof(char))
      {
        process(groups, new Int16[100000], new char[100000]);
        return;
      }

      if (_column.Type == typeof(Int16) && _resultColumn.Type == typeof(double))
      {
        process(groups, new Int16[100000], new double[100000]);
        return;
      }

      if (_column.Type == typeof(Int16) && _resultColumn.Type == typeof(float))
      {
        process(groups, new Int16[100000], new float[100000]);
        return;
      }

      if (_column.Type == typeof(Int16) && _resultColumn.Type == typeof(decimal))
      {
        process(groups, new Int16[100000], new decimal[100000]);
        return;
      }

      // byte source column with each result type.
      if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(long))
      {
        process(groups, new byte[100000], new long[100000]);
        return;
      }

      if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(int))
      {
        process(groups, new byte[100000], new Int32[100000]);
        return;
      }

      if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(Int16))
      {
        process(groups, new byte[100000], new Int16[100000]);
        return;
      }

      if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(byte))
      {
        process(groups, new byte[100000], new byte[100000]);
        return;
      }

      if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(char))
      {
        process(groups, new byte[100000], new char[100000]);
        return;
      }

      if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(double))
      {
        process(groups, new byte[100000], new double[100000]);
        return;
      }

      if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(float))
      {
        process(groups, new byte[100000], new float[100000]);
        return;
      }

      if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(decimal))
      {
        process(groups, new byte[100000], new decimal[100000]);
        return;
      }


      // char source column with each result type.
      if (_column.Type == typeof(char) && _resultColumn.Type == typeof(long))
      {
        process(groups, new char[100000], new long[100000]);
        return;
      }

      if (_column.Type == typeof(char) && _resultColumn.Type == typeof(int))
      {
        process(groups, new char[100000], new Int32[100000]);
        return;
      }

      if (_column.Type == typeof(char) && _resultColumn.Type == typeof(Int16))
      {
        process(groups, new char[100000], new Int16[100000]);
        return;
      }

      if (_column.Type == typeof(char) && _resultColumn.Type == typeof(byte))
      {
        process(groups, new char[100000], new byte[100000]);
        return;
      }

      if (_column.Type == typeof(char) && _resultColumn.Type == typeof(char))
      {
        process(groups, new char[100000], new char[100000]);
        return;
      }

      if (_column.Type == typeof(char) && _resultColumn.Type == typeof(double))
      {
        process(groups, new char[100000], new double[100000]);
        return;
      }

      if (_column.Type == typeof(char) && _resultColumn.Type == typeof(float))
      {
        process(groups, new char[100000], new float[100000]);
        return;
      }

      if (_column.Type == typeof(char) && _resultColumn.Type == typeof(decimal))
      {
        process(groups, new char[100000], new decimal[100000]);
        return;
      }

      // double source column with each result type.
      if (_column.Type == typeof(double) && _resultColumn.Type == typeof(long))
      {
        process(groups, new double[100000], new long[100000]);
        return;
      }

      if (_column.Type == typeof(double) && _resultColumn.Type == typeof(int))
      {
        process(groups, new double[100000], new Int32[100000]);
        return;
      }

      if (_column.Type == typeof(double) && _resultColumn.Type == typeof(Int16))
      {
        process(groups, new double[100000], new Int16[100000]);
        return;
      }

      if (_column.Type == typeof(double) && _resultColumn.Type == typeof(byte))
      {
        process(groups, new double[100000], new byte[100000]);
        return;
      }

      if (_column.Type == typeof(double) && _resultColumn.Type == typeof(char))
      {
        process(groups, new double[100000], new char[100000]);
        return;
      }

      if (_column.Type == typeof(double) && _resultColumn.Type == typeof(double))
      {
        process(groups, new double[100000], new double[100000]);
        return;
      }

      if (_column.Type == typeof(double) && _resultColumn.Type == typeof(float))
      {
        process(groups, new double[100000], new float[100000]);
        return;
      }

      if (_column.Type == typeof(double) && _resultColumn.Type == typeof(decimal))
      {
        process(groups, new double[100000], new decimal[100000]);
        return;
      }

      // float source column with each result type.
      if (_column.Type == typeof(float) && _resultColumn.Type == typeof(long))
      {
        process(groups, new float[100000], new long[100000]);
        return;
      }

      if (_column.Type == typeof(float) && _resultColumn.Type == typeof(int))
      {
        process(groups, new float[100000], new Int32[100000]);
        return;
      }

      if (_column.Type == typeof(float) && _resultColumn.Type == typeof(Int16))
      {
        process(groups, new float[100000], new Int16[100000]);
        return;
      }

      if (_column.Type == typeof(float) && _resultColumn.Type == typeof(byte))
      {
        process(groups, new float[100000], new byte[100000]);
        return;
      }

      if (_column.Type == typeof(float) && _resultColumn.Type == typeof(char))
      {
        process(groups, new float[100000], new char[100000]);
        return;
      }

      if (_column.Type == typeof(float) && _resultColumn.Type == typeof(double))
      {
        process(groups, new float[100000], new double[100000]);
        return;
      }

      if (_column.Type == typeof(float) && _resultColumn.Type == typeof(float))
      {
        process(groups, new float[100000], new float[100000]);
        return;
      }

      if (_column.Type == typeof(float) && _resultColumn.Type == typeof(decimal))
      {
        process(groups, new float[100000], new decimal[100000]);
        return;
      }

      // decimal source column with each result type.
      if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(long))
      {
        process(groups, new decimal[100000], new long[100000]);
        return;
      }

      if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(int))
      {
        process(groups, new decimal[100000], new Int32[100000]);
        return;
      }

      if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(Int16))
      {
        process(groups, new decimal[100000], new Int16[100000]);
        return;
      }

      if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(byte))
      {
        process(groups, new decimal[100000], new byte[100000]);
        return;
      }

      if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(char))
      {
        process(groups, new decimal[100000], new char[100000]);
        return;
      }

      if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(double))
      {
        process(groups, new decimal[100000], new double[100000]);
        return;
      }

      if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(float))
      {
        process(groups, new decimal[100000], new float[100000]);
        return;
      }

      if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(decimal))
      {
        process(groups, new decimal[100000], new decimal[100000]);
        return;
      }
    }

    /// <summary>
    /// Same type dispatch for the ungrouped case, but with a one-element result buffer because only
    /// a single aggregate is produced. It returns at once when either column is missing and does
    /// nothing for a type pair outside the list.
    /// </summary>
    private void ProcessWithNoGrouping()
    {
      if (_column == null || _resultColumn == null)
        return;

      if (_column.Type == typeof(long) && _resultColumn.Type == typeof(long))
      {
        ProcessWithNoGrouping(new long[100000], new long[1]);
        return;
      }

      if (_column.Type == typeof(long) && _resultColumn.Type == typeof(int))
      {
        ProcessWithNoGrouping(new long[100000], new int[1]);
        return;
      }

      if (_column.Type == typeof(long) && _resultColumn.Type == typeof(Int16))
      {
        ProcessWithNoGrouping(new long[100000], new Int16[1]);
        return;
      }

      if (_column.Type == typeof(long) && _resultColumn.Type == typeof(byte))
      {
        ProcessWithNoGrouping(new long[100000], new byte[1]);
        return;
      }

      if (_column.Type == typeof(long) && _resultColumn.Type == typeof(char))
      {
        ProcessWithNoGrouping(new long[100000], new char[1]);
        return;
      }

      if (_column.Type == typeof(long) && _resultColumn.Type == typeof(double))
      {
        ProcessWithNoGrouping(new long[100000], new double[1]);
        return;
      }

      if (_column.Type == typeof(long) && _resultColumn.Type == typeof(float))
      {
        ProcessWithNoGrouping(new long[100000], new float[1]);
        return;
      }

      if (_column.Type == typeof(long) && _resultColumn.Type == typeof(decimal))
      {
        ProcessWithNoGrouping(new long[100000], new decimal[1]);
        return;
      }


      if (_column.Type == typeof(Int32) && _resultColumn.Type == typeof(long))
      {
        ProcessWithNoGrouping(new Int32[100000], new long[1]);
        return;
      }

      if (_column.Type == typeof(Int32) && _resultColumn.Type == typeof(int))
      {
        ProcessWithNoGrouping(new Int32[100000], new Int32[1]);
        return;
      }

      if (_column.Type == typeof(Int32) && _resultColumn.Type == typeof(Int16))
      {
        ProcessWithNoGrouping(new Int32[100000], new Int16[1]);
        return;
      }

      if (_column.Type == typeof(Int32) && _resultColumn.Type == typeof(byte))
      {
        ProcessWithNoGrouping(new Int32[100000], new byte[1]);
        return;
      }

      if (_column.Type == typeof(Int32) && _resultColumn.Type == typeof(char))
      {
        ProcessWithNoGrouping(new Int32[100000], new char[1]);
        return;
      }

      if (_column.Type == typeof(Int32) && _resultColumn.Type == typeof(double))
      {
        ProcessWithNoGrouping(new Int32[100000], new double[1]);
        return;
      }

      if (_column.Type == typeof(Int32) && _resultColumn.Type == typeof(float))
      {
        ProcessWithNoGrouping(new Int32[100000], new float[1]);
        return;
      }

      if (_column.Type == typeof(Int32) && _resultColumn.Type == typeof(decimal))
      {
        ProcessWithNoGrouping(new Int32[100000], new decimal[1]);
        return;
      }

      if (_column.Type == typeof(Int16) && _resultColumn.Type == typeof(long))
      {
        ProcessWithNoGrouping(new Int16[100000], new long[1]);
        return;
      }

      if (_column.Type == typeof(Int16) && _resultColumn.Type == typeof(int))
      {
        ProcessWithNoGrouping(new Int16[100000], new Int32[1]);
        return;
      }

      if (_column.Type == typeof(Int16) && _resultColumn.Type == typeof(Int16))
      {
        ProcessWithNoGrouping(new Int16[100000], new Int16[1]);
        return;
      }

      if (_column.Type == typeof(Int16) && _resultColumn.Type == typeof(byte))
      {
        ProcessWithNoGrouping(new Int16[100000], new byte[1]);
        return;
      }

      if (_column.Type == typeof(Int16) && _resultColumn.Type == typeof(char))
      {
        ProcessWithNoGrouping(new Int16[100000], new char[1]);
        return;
      }

      if (_column.Type == typeof(Int16) && _resultColumn.Type == typeof(double))
      {
        ProcessWithNoGrouping(new Int16[100000], new double[1]);
        return;
      }

      if (_column.Type == typeof(Int16) && _resultColumn.Type == typeof(float))
      {
        ProcessWithNoGrouping(new Int16[100000], new float[1]);
        return;
      }

      if (_column.Type == typeof(Int16) && _resultColumn.Type == typeof(decimal))
      {
        ProcessWithNoGrouping(new Int16[100000], new decimal[1]);
        return;
      }

      if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(long))
      {
        ProcessWithNoGrouping(new byte[100000], new long[1]);
        return;
      }

      if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(int))
      {
        ProcessWithNoGrouping(new byte[100000], new int[1]);
        return;
      }

      if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(Int16))
      {
        ProcessWithNoGrouping(new byte[100000], new Int16[1]);
        return;
      }

      if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(byte))
      {
        ProcessWithNoGrouping(new byte[100000], new byte[1]);
        return;
      }

      if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(char))
      {
        ProcessWithNoGrouping(new byte[100000], new char[1]);
        return;
      }

      if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(double))
      {
        ProcessWithNoGrouping(new byte[100000], new double[1]);
        return;
      }

      if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(float))
      {
        ProcessWithNoGrouping(new byte[100000], new float[1]);
        return;
      }

      if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(decimal))
      {
        ProcessWithNoGrouping(new byte[100000], new decimal[1]);
        return;
      }


      if (_column.Type == typeof(char) && _resultColumn.Type == typeof(long))
      {
        ProcessWithNoGrouping(new char[100000], new long[1]);
        return;
      }

      if (_column.Type == typeof(char) && _resultColumn.Type == typeof(int))
      {
        ProcessWithNoGrouping(new char[100000], new int[1]);
        return;
      }

      if (_column.Type == typeof(char) && _resultColumn.Type == typeof(Int16))
      {
        ProcessWithNoGrouping(new char[100000], new Int16[1]);
        return;
      }

      if (_column.Type == typeof(char) && _resultColumn.Type == typeof(byte))
      {
        ProcessWithNoGrouping(new char[100000], new byte[1]);
        return;
      }

      if (_column.Type == typeof(char) && _resultColumn.Type == typeof(char))
      {
        ProcessWithNoGrouping(new char[100000], new char[1]);
        return;
      }

      if (_column.Type == typeof(char) && _resultColumn.Type == typeof(double))
      {
        ProcessWithNoGrouping(new char[100000], new double[1]);
        return;
      }

      if (_column.Type == typeof(char) && _resultColumn.Type == typeof(float))
      {
        ProcessWithNoGrouping(new char[100000], new float[1]);
        return;
      }

      if (_column.Type == typeof(char) && _resultColumn.Type == typeof(decimal))
      {
        ProcessWithNoGrouping(new char[100000], new decimal[1]);
        return;
      }

      if (_column.Type == typeof(double) && _resultColumn.Type == typeof(long))
      {
        ProcessWithNoGrouping(new double[100000], new long[1]);
        return;
      }

      if (_column.Type == typeof(double) && _resultColumn.Type == typeof(int))
      {
        ProcessWithNoGrouping(new double[100000], new int[1]);
        return;
      }

      if (_column.Type == typeof(double) && _resultColumn.Type == typeof(Int16))
      {
        ProcessWithNoGrouping(new double[100000], new Int16[1]);
        return;
      }

      if (_column.Type == typeof(double) && _resultColumn.Type == typeof(byte))
      {
        ProcessWithNoGrouping(new double[100000], new byte[1]);
        return;
      }

      if (_column.Type == typeof(double) && _resultColumn.Type == typeof(char))
      {
        ProcessWithNoGrouping(new double[100000], new char[1]);
        return;
      }

      if (_column.Type == typeof(double) && _resultColumn.Type == typeof(double))
      {
        ProcessWithNoGrouping(new double[100000], new double[1]);
        return;
      }

      if (_column.Type == typeof(double) && _resultColumn.Type == typeof(float))
      {
        ProcessWithNoGrouping(new double[100000], new float[1]);
        return;
      }

      if (_column.Type == typeof(double) && _resultColumn.Type == typeof(decimal))
      {
        ProcessWithNoGrouping(new double[100000], new decimal[1]);
        return;
      }

      if (_column.Type == typeof(float) && _resultColumn.Type == typeof(long))
      {
        ProcessWithNoGrouping(new float[100000], new long[1]);
        return;
      }

      if (_column.Type == typeof(float) && _resultColumn.Type == typeof(int))
      {
        ProcessWithNoGrouping(new float[100000], new int[1]);
        return;
      }

      if (_column.Type == typeof(float) && _resultColumn.Type == typeof(Int16))
      {
        ProcessWithNoGrouping(new float[100000], new Int16[1]);
        return;
      }

      if (_column.Type == typeof(float) && _resultColumn.Type == typeof(byte))
      {
        ProcessWithNoGrouping(new float[100000], new byte[1]);
        return;
      }

      if (_column.Type == typeof(float) && _resultColumn.Type == typeof(char))
      {
        ProcessWithNoGrouping(new float[100000], new char[1]);
        return;
      }

      if (_column.Type == typeof(float) && _resultColumn.Type == typeof(double))
      {
        ProcessWithNoGrouping(new float[100000], new double[1]);
        return;
      }

      if (_column.Type == typeof(float) && _resultColumn.Type == typeof(float))
      {
        ProcessWithNoGrouping(new float[100000], new float[1]);
        return;
      }
      
      if (_column.Type == typeof(float) && _resultColumn.Type == typeof(decimal))
      {
        ProcessWithNoGrouping(new float[100000], new decimal[1]);
        return;
      }

      if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(long))
      {
        ProcessWithNoGrouping(new decimal[100000], new long[1]);
        return;
      }

      if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(int))
      {
        ProcessWithNoGrouping(new decimal[100000], new int[1]);
        return;
      }

      if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(Int16))
      {
        ProcessWithNoGrouping(new decimal[100000], new Int16[1]);
        return;
      }

      if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(byte))
      {
        ProcessWithNoGrouping(new decimal[100000], new byte[1]);
        return;
      }

      if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(char))
      {
        ProcessWithNoGrouping(new decimal[100000], new char[1]);
        return;
      }

      if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(double))
      {
        ProcessWithNoGrouping(new decimal[100000], new double[1]);
        return;
      }

      if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(float))
      {
        ProcessWithNoGrouping(new decimal[100000], new float[1]);
        return;
      }

      if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(decimal))
      {
        ProcessWithNoGrouping(new decimal[100000], new decimal[1]);
        return;
      }
    }
    /// <summary>
    /// Grouped loop for a long source and a long result. It walks the selected entries of the
    /// groups column, turns each entry into a group length by subtracting the previous end,
    /// accumulates that group's rows and writes one long per group. Example: groups [3, 5, 9], all
    /// selected, no filter, give lengths 3, 2 and 4 over rows 0–2, 3–4 and 5–8. Exec must already
    /// have opened the columns and set _prevGroupValue and _startGroupValue.
    /// </summary>
    private unsafe void process(Column groups, long[] indexBuf, long[] res)
    {

      bool isFltrOid = (_filterOids != null);
      // Filter positions are read as raw 64-bit values straight from the filter column's buffer.
      long oidAdr = isFltrOid ? _filterOids.PtrRead : 0;

      // Loop bound is one 8-byte entry past the last selected group, so the last group is
      // included.
      long endAdr = groups.PtrRead + (_rangeGroups.EndPosition * 8) + 8;
      long* pres = (long*)_resultColumn.PtrRead;
      long searchRes;
      long* pthis_col = (long*)_column.PtrRead;
      // First selected group entry; entries are 8 bytes apart.
      long* pgr = (long*)(groups.PtrRead + (_rangeGroups.StartPosition * 8));
      long* oid;
      for (; (long)pgr < endAdr; pgr++)
      {
        // Length of the current group, from two consecutive exclusive ends.
        _curGroupLen = *pgr - _prevGroupValue;
        InitAccumulator(out searchRes);

        // With a filter, each row of the group is read individually through the filter's positions
        // starting at the group's start, so rows need not be adjacent in the column. Without one,
        // the rows are adjacent and are passed as one block starting at the group start minus
        // _startGroupValue.
        if (isFltrOid)
        {
          oid = (long*)oidAdr;
          for (int i = 0; i < _curGroupLen; i++)
            searchRes = Accumulate(searchRes, pthis_col + *(oid + _prevGroupValue + i), 1);
        }
        else
          searchRes = Accumulate(searchRes, pthis_col + (_prevGroupValue) - _startGroupValue, _curGroupLen);

        *pres++ = ResultAccumulator(searchRes);
        // The current end becomes the start of the next group.
        _prevGroupValue = *pgr;
      }

      // Result count equals the number of groups processed, matching the size set in Exec.
      _resultColumn.Count = _rangeGroups.Length;
    }




    /// <summary>
    /// Starting value of each group's accumulator; 0 in this class.
    /// </summary>
    internal virtual void InitAccumulator(out long acc)
    {
      acc = 0;
    }
    /// <summary>
    /// Converts the finished accumulator into the stored value; here it is returned unchanged.
    /// </summary>
    internal virtual long ResultAccumulator(long acc)
    {
      return acc;
    }
    /// <summary>
    /// Array form of the accumulation hook, taking count values from offset; here it returns the
    /// accumulator unchanged.
    /// </summary>
    internal virtual long Accumulate(long acc, long[] values, int offset, int count)
    {
      return acc;
    }
    /// <summary>
    /// Pointer form used by both processing paths, receiving count consecutive values from values.
    /// Here it returns acc unchanged, so unless these hooks are overridden, every written value is
    /// 0.
    /// </summary>
    internal virtual unsafe long Accumulate(long acc, long* values, long count)
    {
      return acc;
    }
    /// <summary>
    /// Ungrouped aggregate for a long source and a long result: one accumulator runs over either
    /// the filter's listed positions, one value each, or the contiguous range, and the single
    /// result is written at position 0. Unlike the grouped path, it opens and closes its own column
    /// buffers.
    /// </summary>
    private unsafe void ProcessWithNoGrouping(long[] buf, long[] a)
    {
      long searchRes;
      InitAccumulator(out searchRes);

      _resultColumn.BeginWrite(true);
      _column.BeginRead(true);
      // The whole column is treated as one group, so its row count becomes the current group
      // length.
      _curGroupLen = _column.Count;

      bool isFltrOid = (_filterOids != null);

      long oidAdr = isFltrOid ? _filterOids.PtrRead : 0;
      // Filter path: every listed position is read on its own; for example positions [7, 2]
      // accumulate column item 7 and then item 2.
      if (isFltrOid)
      {
        long* oid = (long*)oidAdr;
        long* pthis_col = (long*)_column.PtrRead;
        for (long i = 0; i < _filterOids.Count; i++)
          searchRes = Accumulate(searchRes, pthis_col + (*(oid + i)), 1);
      }
      else
      {
        // Contiguous path over the range, shifted by _startGroupValue in the same way as the
        // grouped loop.
        searchRes = Accumulate(searchRes, (long*)(_column.PtrRead) + _range.StartPosition - _startGroupValue, _range.Length);
      }
      // The single aggregate is stored as item 0 of the result column.
      _resultColumn.Write(0, ResultAccumulator(searchRes));
      _column.EndRead(true);
      _resultColumn.EndWrite(true);
    }
  }
}
