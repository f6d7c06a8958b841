using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataEngine
{
#if REPEATED_MEMBER
  internal partial class BaseQueryImpl
  {
    internal Metadata Meta
    {
      get
      {
        return _meta;
      }
      set
      {
        _meta = value;
      }
    }

    public BaseQueryImpl(TableImpl table) : this(table, (string)null) { }

    public BaseQueryImpl(BaseQueryImpl previous) : this(previous, (string)null) { }

    public BaseQueryImpl(TableImpl table, string name)
    {
      _initialColumns = new List<ColumnImpl>();

      // The table is wrapped in a query named after the table, so that Execute walks the chain the
      // same way for tables and for chained queries.
      BaseQueryImpl tableAsQuery = new BaseQueryImpl((BaseQueryImpl)null, table.Name);
      tableAsQuery._initialColumns.AddRange(table.Columns);

      // This check follows table.Name and table.Columns, which have already been read, so a null
      // table fails before it is reached.
      if (table != null)
      {
        _meta = table.Meta;
      }

      tableAsQuery.Meta = _meta;
      _previous = tableAsQuery;

      _name = string.IsNullOrEmpty(name) ? Guid.NewGuid().ToString() : name;
      _initialColumns.AddRange(table.Columns);
    }

    public BaseQueryImpl(BaseQueryImpl previous, string name)
    {
      _initialColumns = new List<ColumnImpl>();
      if (previous != null)
      {
        _meta = previous.Meta;
      }
      _name = string.IsNullOrEmpty(name) ? Guid.NewGuid().ToString() : name;
      _previous = previous;
    }

    public string Name
    {
      get
      {
        return _name;
      }
    }

    public BaseQueryImpl Previous
    {
      get
      {
        return _previous;
      }
    }

    public virtual ColumnImpl[] Execute()
    {
      if (_previous != null)
      {
        // The input columns are refreshed from the previous query on every run; the selection in
        // _columns is only built the first time.
        _initialColumns = new List<ColumnImpl>(_previous.Execute());
      }
      if (_columns == null)
      {
        _columns = new List<ColumnImpl>();
        _columns.AddRange(_initialColumns);
      }
      return _columns.ToArray();
    }

    public void AddColumns(params string[] columns)
    {
      foreach (string column in columns)
      {
        ColumnImpl c = GetColumn(_initialColumns, column);
        if (c != null)
        {
          if (_columns == null)
          {
            _columns = new List<ColumnImpl>();
          }
          if (!_columns.Contains(c))
          {
            _columns.Add(c);
          }
        }
      }
    }

    public void RemoveColumns(params string[] columns)
    {
      // When no selection exists yet, every initial column is copied first and the names passed in
      // are then removed from that copy.
      if (_columns == null)
      {
        if (_previous != null && _initialColumns.Count == 0) _initialColumns = new List<ColumnImpl>(_previous.Execute());
        _columns = new List<ColumnImpl>();
        _columns.AddRange(_initialColumns);
      }
      foreach (string column in columns)
      {
        ColumnImpl c = GetColumn(_columns, column);
        if (c != null)
        {
          _columns.Remove(c);
        }
      }
    }

    public ColumnImpl GetColumn(string name)
    {
      if (_columns != null)
      {
        return GetColumn(_columns, name);
      }
      return GetColumn(_initialColumns, name);
    }

    private static ColumnImpl GetColumn(List<ColumnImpl> columns, string name)
    {
      // A name of the form "table.column" matches on both parts; a bare name matches the first
      // column with that name from any table.
      string[] fullName = name.Split('.');
      string tableName = fullName.Length > 1 ? fullName[0] : null; 
      string columnName = fullName.Length > 1 ? fullName[1] : fullName[0]; 
      foreach (ColumnImpl column in columns)
      {
        if (!string.IsNullOrEmpty(tableName))
        {
          if (column.Table != null && column.Table == tableName && column.Name == columnName)
          {
            return column;
          }
        }
        else if (column.Name == columnName)
        {
          return column;
        }
      }
      return null;
    }
  }
#endif

#if REPEATED_MEMBER
  internal partial class QueryImpl : BaseQueryImpl
  {
    public QueryImpl(TableImpl table) : base(table) { _projections = new Dictionary<string, string>(); _opCols = new Dictionary<IOperation, string[]>(); }
    public QueryImpl(BaseQueryImpl previous) : base(previous) { _projections = new Dictionary<string, string>(); _opCols = new Dictionary<IOperation, string[]>(); }
    public QueryImpl(TableImpl table, string name) : base(table, name) { _projections = new Dictionary<string, string>(); _opCols = new Dictionary<IOperation, string[]>(); }
    public QueryImpl(BaseQueryImpl previous, string name) : base(previous, name) { _projections = new Dictionary<string, string>(); _opCols = new Dictionary<IOperation, string[]>(); }

    // The column selection made before the first run, kept apart from the output columns.
    private List<ColumnImpl> _selection;

    public override ColumnImpl[] Execute()
    {
      // Rebuilt on every run from the selection and the previous query's output, so columns
      // added by an earlier run's operations or aggregation are discarded before the steps replay.
      _columns = _selection ?? _columns;
      ColumnImpl[] selected = base.Execute();
      _selection = _columns;
      _columns = new List<ColumnImpl>(selected);
      // The order matters: the range must exist before filters, operations and aggregation run,
      // since each of them reads _range, and Fixup relies on the projections they record.
      CreateRange();
      ApplyFilters();
      ExecuteOperations();
      ExecuteAggregation();
      Fixup();

      if (Meta.Autosave)
      {
        Meta.Save();
      }

      return _columns.ToArray();
    }

    public QueryRange Range
    {
      get
      {
        return _queryRange;
      }

      set
      {
        _queryRange = value;
      }
    }

    public void AddFilter(Filter2 filter, string column)
    {
      if (_filters == null)
      {
        _filters = new List<Filter2>();
      }
      // An explicit column is used only when the filter carries no column of its own; otherwise
      // the filter's own column wins.
      if (column != null && filter.Columns[0] == null)
      {
        _opCols[filter] = new string[] { column };
      }
      else
      {
        _opCols[filter] = new string[] { filter.Columns[0].FullName };
      }
      _filters.Add(filter);
    }

    public void AddOperation(BaseOperation operation, string[] columns, string result)
    {
      if (_operations == null)
      {
        _operations = new List<BaseOperation>();
      }

      _opCols[operation] = columns;
      operation.ResultColumnName = result;
      _operations.Add(operation);
    }

    public Aggregation Aggregation
    {
      get
      {
        return _aggregation;
      }
      set
      {
        _aggregation = value;
      }
    }

    private void CreateRange()
    {
      if (_queryRange == null)
      {
        return;
      }
      if (_queryRange.Columns.Length == 1)
      {
        ColumnImpl column = Meta.Find(_queryRange.Columns[0], Previous, true);
        column.Index.Exec();
        _range = C1.DataEngine.Range.GetRange(column.Index, _queryRange.Start[0], _queryRange.End[0]);
        return;
      }
      ColumnImpl[] columns = new ColumnImpl[_queryRange.Columns.Length];
      for (int i = 0; i < _queryRange.Columns.Length; i++)
      {
        columns[i] = Meta.Find(_queryRange.Columns[i], Previous, true);
      }
      BaseIndex2 index = new MultiColumn(columns).Index;
      index.Exec();
      _range = C1.DataEngine.Range.GetRange(index, _queryRange.Start, _queryRange.End);
    }

    private void ResolveColumns(IOperation operation, Dictionary<IOperation, string[]> opCols)
    {
      string[] cols = operation != null && opCols.ContainsKey(operation) ? opCols[operation] : new string[] { };
      for (int i = 0; i < cols.Length; i++)
      {
        // Filter inputs are resolved against the previous query, while operation inputs are
        // resolved against this query, so an operation can read a column produced earlier in the
        // same query.
        cols[i] = Meta.Find(cols[i], operation is Filter2 ? Previous : this, true).FullName;
      }
      // A result name without a table prefix is qualified with this query's name, e.g. "Total"
      // becomes the full name of Total under this query.
      operation.ResultColumnName = ResolveColumn(operation.ResultColumnName, Name);
    }

    private string ResolveColumn(string columnName, string parent)
    {
      if (string.IsNullOrEmpty(columnName))
      {
        return null;
      }
      ColumnId id = new ColumnId(columnName);
      if (string.IsNullOrEmpty(id.Table))
      {
        id = new ColumnId(id.Name, parent);
      }
      return id.FullName;
    }

    private void UpdateColumnNames()
    {
      string[] columnNames = new string[_columns.Count];
      for (int i = 0; i < _columns.Count; i++)
      {
        columnNames[i] = _columns[i].FullName;
      }
      UpdateProjections(columnNames);
    }

    private void UpdateColumnNames(IOperation operation, Dictionary<IOperation, string[]> opCols = null)
    {
      if (opCols == null)
      {
        opCols = _opCols;
      }
      ResolveColumns(operation, opCols);

      if (!opCols.ContainsKey(operation) || opCols[operation] == null)
      {
        return;
      }
      UpdateProjections(opCols[operation]);
      string[] columnNames = opCols[operation];
      ColumnImpl[] columns = new ColumnImpl[columnNames.Length];
      for (int i = 0; i < columnNames.Length; i++)
      {
        string columnName = columnNames[i];
        // Inputs that have a projection are replaced by it, so operations read values in the order
        // of the range or grouping index and not the base table's rows.
        if (_projections.ContainsKey(columnName))
        {
          columnNames[i] = _projections[columnName];
        }
        columns[i] = Meta.FindByFullname(columnNames[i]);
      }
      operation.Columns = columns;
    }

    private void UpdateProjections(string[] columnNames)
    {
      if (columnNames == null || columnNames.Length == 0)
      {
        return;
      }
      IIndex index = null;
      // The grouping index takes precedence over the range index when both exist.
      if (_aggregation != null)
      {
        index = _aggregation.GetIndex(this);
      }
      if (index == null && _range != null)
      {
        IIndex rangeIndex = _range.Index;
        if (rangeIndex == null)
        {
          rangeIndex = _range.Index2;
        }
        index = rangeIndex;
      }
      // Without a range or grouping index there is nothing to project through, and names map to
      // themselves.
      if (index == null)
      {
        return;
      }
      for (int i = 0; i < columnNames.Length; i++)
      {
        string columnName = columnNames[i];
        // Each name is projected at most once; later calls reuse the stored mapping.
        if (!_projections.ContainsKey(columnName))
        {
          ColumnImpl column = Meta.Find(columnName, null, true);
          ColumnImpl projection = index.GetProjection(column, null);
          _projections[columnName] = new ColumnId(projection).FullName;
        }
      }
    }

    private void ApplyFilters()
    {
      if (_filters == null)
      {
        return;
      }
      // A filter that keeps every row (oid count equal to the row count) is left out of the AND,
      // so _filterOids stays null when no filter narrows anything.
      long count = _columns[0].Count;
      foreach (Filter2 filter in _filters)
      {
        UpdateColumnNames(filter);
        filter.Exec(_range, null);
        if (filter.OidsColumn.Count != count)
        {
          // The first narrowing filter seeds the oid set; later ones are intersected with it, so
          // the result is the AND of all narrowing filters.
          _filterOids = _filterOids == null ? filter.OidsColumn : filter.ApplyAnd(_filterOids);
        }
      }
    }

    private void ExecuteOperations()
    {
      if (_operations == null)
      {
        return;
      }
      foreach (BaseOperation operation in _operations)
      {
        UpdateColumnNames(operation);
        ColumnImpl result = operation.Exec(_range, _filterOids);
        _columns.Add(result);
        string fullName = new ColumnId(result).FullName;
        // A result computed over a range or grouping is already in index order, so it is mapped to
        // itself to keep Fixup from projecting it again.
        if (_range != null || HasAggregation)
        {
          _projections[fullName] = fullName;
        }
      }
    }

    private void ExecuteAggregation()
    {
      if (_aggregation == null)
      {
        return;
      }
      var operations = _aggregation.Operations;
      for (var i = 0; i < operations.Length; i++)
        UpdateColumnNames(operations[i], _aggregation.OpCols);
      var columns = _aggregation.Execute(this, _range, _filterOids);

      if (columns == null)
      {
        return;
      }
      // Once aggregation yields results, they replace the whole column set; the ungrouped columns
      // are no longer returned.
      _columns = columns;
      for (int i = 0; i < _columns.Count; i++)
      {
        string columnFullName = new ColumnId(_columns[i]).FullName;
        _projections[columnFullName] = columnFullName;
      }
    }

    private void Fixup()
    {
      // Aggregated columns already have one row per group, so they are not trimmed to the range or
      // the filter.
      if (HasAggregation)
      {
        return;
      }
      if (_range != null && _filterOids == null)
      {
        UpdateColumnNames();
        for (int i = 0; i < _columns.Count; i++)
        {
          // Only columns longer than the range are copied down to it; columns already range-sized,
          // such as operation results, stay as they are.
          if (_columns[i].Count > _range.Length)
          {
            string columnFullName = new ColumnId(_columns[i]).FullName;
            ColumnImpl source = Meta.Find(_projections[columnFullName], null, true);
            _columns[i] = new Copy(source, new ColumnId(_columns[i].Name, _name).FullName).Exec(_range, null);
          }
        }
      }
      if (_filterOids != null)
      {
        UpdateColumnNames();
        for (int i = 0; i < _columns.Count; i++)
        {
          string columnFullName = new ColumnId(_columns[i].Name, _name).FullName;
          if (_projections.ContainsKey(_columns[i].FullName))
          {
            _columns[i] = Meta.Find(_projections[_columns[i].FullName], null, true);
          }
          // Columns longer than the filtered row count are copied through the oid set under this
          // query's name, so every returned column has the same length.
          if (_columns[i].Count > _filterOids.Count)
          {
            _columns[i] = new Copy(_filterOids.Meta.FindByFullname(_columns[i].FullName), columnFullName).Exec(null, _filterOids);
          }
        }
      }
    }

    private bool HasAggregation
    {
      get
      {
        return _aggregation != null && _aggregation.Operations != null && _aggregation.Operations.Length > 0;
      }
    }
  }
#endif

#if REPEATED_MEMBER
  internal partial class JoinLink
  {
    public JoinLink(TableImpl table, string outerColumn, string innerColumn, Dictionary<string, string> innerAliases = null) : this(new BaseQueryImpl(table), outerColumn, innerColumn, innerAliases) { }
    public JoinLink(TableImpl table, string[] outerColumns, string[] innerColumns, Dictionary<string, string> innerAliases = null) : this(new BaseQueryImpl(table), outerColumns, innerColumns, innerAliases) { }
    public JoinLink(BaseQueryImpl innerQuery, string[] outerColumns, string[] innerColumns, Dictionary<string, string> innerAliases = null)
    {
      InnerQuery = innerQuery;
      OuterColumns = outerColumns;
      InnerColumns = innerColumns;
      InnerAliases = innerAliases;
    }
  }
#endif

  internal partial class Aggregation
  {
#if REPEATED_MEMBER
    public Aggregation(params string[] groupBy)
    {
      _opCols = new Dictionary<IOperation, string[]>();
      _groupBy = groupBy;
    }
#endif

    public void AddOperation(GroupOperation operation, string column, string result)
    {
      // Every operation shares this aggregation's group-by array, so resolving names later updates
      // it for all of them.
      operation.GroupBy = _groupBy;
      if (_operations == null)
      {
        _operations = new List<BaseGroupOperation>();
      }
      _opCols[operation] = new string[] { column };
      operation.ResultColumnName = result;
      _operations.Add(operation);
    }

#if REPEATED_MEMBER
    public List<ColumnImpl> Execute(BaseQueryImpl query, Range range = null, ColumnImpl filter = null)
    {
      if (_operations == null)
      {
        return null;
      }
      List<ColumnImpl> results = new List<ColumnImpl>();

      // With a filter, the grouping index is rebuilt over only the filtered rows, so groups and
      // aggregates count only rows that pass.
      if (filter != null && GetIndex(query) != null)
      {
        IIndex index = null;
        if (_index is BaseIndex)
        {
          BaseIndex old = (BaseIndex)_index;
          // A new GUID name for each copy keeps these temporary columns from clashing with
          // existing names in the query.
          string columnFullName = new ColumnId(Guid.NewGuid().ToString(), query.Name).FullName;
          ColumnImpl column = new Copy(old.Values, columnFullName).Exec(null, filter);
          index = new BaseIndex(string.Empty, column, filter);
        }
        else
        {
          BaseIndex2 old = (BaseIndex2)_index;
          ColumnImpl[] columns = new ColumnImpl[old.Values.Columns.Length];
          for (var i = 0; i < columns.Length; i++)
          {
            string columnFullName = new ColumnId(Guid.NewGuid().ToString(), query.Name).FullName;
            columns[i] = new Copy(old.Values.Columns[i], columnFullName).Exec(null, filter);
          }
          index = new BaseIndex2(null, new MultiColumn(columns), filter, null);
        }
        index.CreateGrouping();
        foreach (GroupOperation operation in _operations)
        {
          operation.Index = index;
        }
      }

      foreach (GroupOperation operation in _operations)
      {
        results.Add(operation.Exec(range, filter));
      }
      return results;
    }
#endif

#if REPEATED_MEMBER
    private void ResolveGroupByNames(BaseQueryImpl query)
    {
      for (int i = 0; i < _groupBy.Length; i++)
      {
        // Group-by names are resolved in place against the previous query and stay fully qualified
        // after the first call.
        _groupBy[i] = query.Meta.Find(_groupBy[i], query.Previous, true).FullName;
      }
    }
#endif

#if REPEATED_MEMBER
    public GroupOperation[] Operations
    {
      get
      {
        if (_operations == null)
        {
          return new GroupOperation[] { };
        }
        return _operations.ToArray();
      }
    }
#endif

#if REPEATED_MEMBER
    internal Dictionary<IOperation, string[]> OpCols
    {
      get
      {
        return _opCols;
      }
    }
#endif

#if REPEATED_MEMBER
    public IIndex GetIndex(BaseQueryImpl query)
    {
      // The index is built once and cached; a later change to the group-by or the source data does
      // not rebuild it.
      if (_index != null)
      {
        return _index;
      }
      // With no group-by columns there is no index, and callers fall back to the range index or to
      // no projection at all.
      if (_groupBy == null || _groupBy.Length == 0)
      {
        return null;
      }
      ResolveGroupByNames(query);

      if (_groupBy.Length == 1)
      {
        _index = query.Meta.Find(_groupBy[0], null, true).Index;
      }
      else
      {
        ColumnImpl[] columns = new ColumnImpl[_groupBy.Length];
        for (int i = 0; i < _groupBy.Length; i++)
        {
          columns[i] = query.Meta.Find(_groupBy[i], null, true);
        }
        _index = new MultiColumn(columns).Index;
      }
      // The index must be executed before grouping is created on it.
      _index.Exec();
      _index.CreateGrouping();
      return _index;
    }
#endif
  }

#if REPEATED_MEMBER
  internal partial class QueryRange
  {
    public QueryRange(string column, object start, object end)
    {
      // Single-column form: each key becomes a one-element array, so both forms share one layout.
      Columns = new string[] { column };
      Start = new object[] { start };
      End = new object[] { end };
    }

    /// <summary>
    /// The three arrays are matched by position, one start and one end value for each column.
    /// </summary>
    public QueryRange(string[] columns, object[] start, object[] end)
    {
      Columns = columns;
      Start = start;
      End = end;
    }
  }
#endif
}
