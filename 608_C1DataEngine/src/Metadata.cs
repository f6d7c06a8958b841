/*
 * Keeps the registry of column descriptions (ColumnInfo) for a data folder: base table columns and
 * columns derived by operations. Entries are found case-insensitively by full name or by operation
 * signature (name, input columns, properties), optionally filtered by FindScope. Live columns are
 * resolved through ColumnImpl.Get and tracked in weak-reference maps. The _columns map also serves
 * as the lock around every read and write of the entry list. Any add or remove sets Changed. Save
 * writes the list to metadata.xml under the data path with relative filenames, and Load reads it
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;

namespace C1.DataEngine
{
  /// <summary>
  /// Carries the name of the deleted table. The name is null when Clear drops everything.
  /// </summary>
  internal class TableDeletedEventArgs : EventArgs
  {
    public string TableName { get; private set; }
    public TableDeletedEventArgs(string tableName)
    {
      TableName = tableName;
    }
  }

  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  [SmartAssembly.Attributes.DoNotObfuscateType]
  internal partial class Metadata : IDisposable
  {
    string _dataPath;

    bool _autosave;

    bool _reuseJoins;

    int _fiscalMonth;

    int _fiscalShift;

    KeepFileType _fileTypes;

    /// <summary>
    /// Weak references to live columns keyed by full name (RemoveFile looks them up by FullName).
    /// This map is also the lock object for all entry-list access. Dispose closes its live targets.
    /// </summary>
    Dictionary<string, WeakReference> _columns;

    /// <summary>
    /// Clear disposes the live columns held in this map.
    /// </summary>
    Dictionary<string, WeakReference> _columns2;

    internal Dictionary<string, WeakReference> LongRefs { get { return _columns2; } }

    internal Dictionary<string, WeakReference> ShortRefs { get { return _columns; } }

    /// <summary>
    /// Raised by every add or remove. Save writes nothing while it is false, and both Save and Load
    /// reset it.
    /// </summary>
    internal bool Changed { get; set; }

    /// <summary>
    /// The path is stored as given. Save and Load later replace it with the absolute directory that
    /// holds metadata.xml.
    /// </summary>
    public Metadata(string path)
    {
      _info = new List<ColumnInfo>();
      _dataPath = null;
      _autosave = true;
      _reuseJoins = true;
      _fiscalMonth = 1;
      _fiscalShift = 0;
      _fileTypes = KeepFileType.Results;
      _columns = new Dictionary<string, WeakReference>();
      _columns2 = new Dictionary<string, WeakReference>();
      _findScope = null;
      _dataPath = path;
    }

    internal KeepFileType KeepFiles
    {
      get { return _fileTypes; }
      set { _fileTypes = value; }
    }

    public string DataPath { get { return _dataPath; } }

    public List<ColumnInfo> Columns { get { return _info; } }

    public bool Autosave
    {
      get { return _autosave; }
      set { _autosave = value; }
    }

    public bool ReuseJoins
    {
      get { return _reuseJoins; }
      set { _reuseJoins = value; }
    }

    internal int FiscalYearFirstMonth
    {
      get { return _fiscalMonth; }
      set { _fiscalMonth = value; }
    }

    /// <summary>
    /// Predicate applied by every FindInfo overload to a candidate entry. A rejected entry is
    /// skipped and the search continues; null accepts all.
    /// </summary>
    internal Func<ColumnInfo, bool> FindScope
    {
      get { return _findScope; }
      set { _findScope = value; }
    }

    /// <summary>
    /// Matches by full name ignoring case. When fullname is null or empty, it matches instead by
    /// operation name (case-insensitive) plus an element-wise equal column array. Returns the first
    /// index accepted by FindScope, or -1.
    /// </summary>
    int FindInfo(string fullname, string operation, string[] operationColumns)
    {
      lock (_columns)
      {
        for (int n = 0; n < _info.Count; n++)
        {
          if (string.Compare(_info[n].FullName, fullname, true) == 0 || 
            (string.IsNullOrEmpty(fullname) && 
             string.Compare(_info[n].Operation, operation, true) == 0 && 
             equalArray(_info[n].OperationColumns, operationColumns)))
          {
            if (_findScope == null || _findScope(_info[n])) return n;
          }
        }
      }
      return -1;
    }

    /// <summary>
    /// All three parts must match. Properties go through stringCompare, so null and "" count as
    /// equal.
    /// </summary>
    int FindInfo(string operation, string[] operationColumns, string operationProperties)
    {
      lock (_columns)
      {
        for (int n = 0; n < _info.Count; n++)
        {
          if (string.Compare(_info[n].Operation, operation, true) == 0 && 
            equalArray(_info[n].OperationColumns, operationColumns) && 
            stringCompare(_info[n].OperationProperties, operationProperties, true) == 0)
          {
            if (_findScope == null || _findScope(_info[n])) return n;
          }
        }
      }
      return -1;
    }

    /// <summary>
    /// Ignores operation properties, so the first entry with the same operation and columns wins
    /// regardless of properties.
    /// </summary>
    int FindInfo(string operation, string[] operationColumns)
    {
      lock (_columns)
      {
        for (int n = 0; n < _info.Count; n++)
        {
          if (string.Compare(_info[n].Operation, operation, true) == 0 && 
            equalArray(_info[n].OperationColumns, operationColumns))
          {
            if (_findScope == null || _findScope(_info[n])) return n;
          }
        }
      }
      return -1;
    }

    int FindInfo(string fullname)
    {
      lock (_columns)
      {
        for (int n = 0; n < _info.Count; n++)
        {
          if (string.Compare(_info[n].FullName, fullname, true) == 0)
          {
            if (_findScope == null || _findScope(_info[n])) return n;
          }
        }
      }
      return -1;
    }

    /// <summary>
    /// gets the column info by its full name (ex. Parent.Name)
    /// </summary>
    public ColumnInfo GetColumnInfo(string fullname)
    {
      // The nested lock taken inside FindInfo is the same monitor, and monitors are reentrant, so
      // this does not deadlock.
      lock (_columns)
      {
        int n = FindInfo(fullname);
        return (n != -1) ? _info[n] : null;
      }
    }

    public ColumnInfo GetColumnInfo(string operation, string[] operationColumns)
    {
      lock (_columns)
      {
        int n = FindInfo(operation, operationColumns);
        return (n != -1) ? _info[n] : null;
      }
    }

    public ColumnInfo GetColumnInfo(string operation, string[] operationColumns, string operationProperties)
    {
      lock (_columns)
      {
        int n = FindInfo(operation, operationColumns, operationProperties);
        return (n != -1) ? _info[n] : null;
      }
    }

    public ColumnInfo GetColumnInfo(IOperation operation)
    {
      return GetColumnInfo(operation.GetName(), operation.GetColumns(), operation.GetProperties());
    }

    /// <summary>
    /// Compares filenames ignoring case and ignores FindScope. Returns an empty array when nothing
    /// matches.
    /// </summary>
    public ColumnInfo[] GetColumnInfoByFilename(string filename)
    {
      lock (_columns)
      {
        var list = new List<ColumnInfo>();
        for (int n = 0; n < _info.Count; n++)
        {
          if (string.Compare(_info[n].Filename, filename, true) == 0)
            list.Add(_info[n]);
        }
        return list.ToArray();
      }
    }

    public ColumnInfo Add(ColumnImpl column, string operation = null, string[] operationColumns = null, string operationProperties = null, string source = null)
    {
      // A null column yields null and registers nothing. Otherwise the column's table becomes the
      // parent and its display type's full name is stored.
      if (column == null) return null;
      return Add(column.Name, column.Table, operation, operationColumns, operationProperties, column.DisplayType.FullName, source);
    }

    /// <summary>
    /// If no entry matches, the new one is appended. If an entry with an operation exists, the new
    /// operation or columns differ, and a live column still answers to that full name, a separate
    /// entry with a generated name is registered instead of overwriting it. In every other case the
    /// existing entry is updated from the new one and returned.
    /// </summary>
    public ColumnInfo Add(string name, string parent, string operation, string[] operationColumns, string operationProperties, string displayType, string source)
    {
      var newInfo = new ColumnInfo(this, name, parent, null, operation, operationColumns, operationProperties, displayType, source);
      lock (_columns)
      {
        int index = FindInfo(newInfo.FullName, operation, operationColumns);
        if (index == -1)
        {
          _info.Add(newInfo);
          Changed = true;
        }
        else if (!string.IsNullOrEmpty(_info[index].Operation) && 
          !string.IsNullOrEmpty(operation) && 
          (stringCompare(_info[index].Operation, operation, true) != 0 || 
            !equalArray(_info[index].OperationColumns, operationColumns)) && FindByFullname(_info[index].FullName) != null)
        {
          // The generated name keeps the existing live column's description intact while still
          // recording the new operation.
          newInfo = AddVirtual(ColumnImpl.GenerateName(), parent, null, operation, operationColumns, operationProperties, displayType, source); 
        }
        else newInfo = _info[index].Update(newInfo);
      }
      return newInfo;
    }

    public ColumnInfo Add(IOperation operation)
    {
      var info = Add(operation.GetResultColumn(), null, operation.GetName(), operation.GetColumns(), operation.GetProperties(), operation.GetResultDisplayType().FullName, operation.GetSource());
      // The operation's type name is recorded on the returned entry, whichever branch of Add
      // produced it.
      info.OperationFullName = operation.GetType().FullName;
      return info;
    }

    /// <summary>
    /// Unlike Add, a matching entry is always updated in place and never forked. A null or empty
    /// name is replaced by a generated one, and a filename can be supplied.
    /// </summary>
    public ColumnInfo AddVirtual(string name, string parent, string filename, string operation, string[] operationColumns, string operationProperties, string displayType, string source)
    {
      if (string.IsNullOrEmpty(name)) name = ColumnImpl.GenerateName();
      var newInfo = new ColumnInfo(this, name, parent, filename, operation, operationColumns, operationProperties, displayType, source);
      lock (_columns)
      {
        int index = FindInfo(newInfo.FullName, operation, operationColumns);
        if (index == -1)
        {
          _info.Add(newInfo);
          Changed = true;
        }
        else newInfo = _info[index].Update(newInfo);
        return newInfo;
      }
    }

    /// <summary>
    /// Looks for a column already computed with the same operation signature. If a different column
    /// already holds the requested result name, the computed data is copied into it and that column
    /// is returned. Otherwise the result name is registered as an extra entry pointing at the same
    /// file. Returns null when no earlier result exists.
    /// </summary>
    public ColumnImpl PrepareOperation(IOperation operation)
    {
      var column = Find(operation);
      if (column != null)
      {
        var column2 = FindByFullname(operation.GetResultColumn());
        if ((column2 != null) && (column != column2))
        {
          column.CopyTo(column2);
          return column2;
        }
        if (!string.IsNullOrEmpty(operation.GetResultColumn()))
          AddVirtual(operation.GetResultColumn(), null, column.Filename, operation.GetName(), operation.GetColumns(), operation.GetProperties(), operation.GetResultDisplayType().FullName, column.Info.Source);
      }
      return column;
    }

    /// <summary>
    /// Rewrites the array in place, element by element.
    /// </summary>
    internal static void EnsureFullName(string[] names, string parent)
    {
      for (var n = 0; n < names.Length; n++)
        names[n] = EnsureFullName(names[n], parent);
    }

    /// <summary>
    /// Qualifies only names without a dot. For example, "Price" with parent "Orders" becomes
    /// "Orders.Price", while "Orders.Price", or any name with an empty parent, is returned
    /// unchanged.
    /// </summary>
    internal static string EnsureFullName(string name, string parent)
    {
      if ((name.IndexOf(".") == -1) && !string.IsNullOrEmpty(parent))
        name = string.Format("{0}.{1}", parent, name);
      return name;
    }

    static bool MatchStrings(string info, string template)
    {
      return string.IsNullOrEmpty(template) || info == template;
    }

    /// <summary>
    /// Only the Name is compared, and an empty template name matches any entry.
    /// </summary>
    static bool Match(ColumnInfo info, ColumnInfo template)
    {
      return MatchStrings(info.Name, template.Name);
    }

    /// <summary>
    /// Elements are compared ordinally and case-sensitively. Two nulls are equal, but null and an
    /// empty array are not.
    /// </summary>
    static bool equalArray(string[] x, string[] y)
    {
      if ((x == null) && (y == null)) return true;
      if ((x == null) || (y == null) || (x.Length != y.Length)) return false;
      for (int n = 0; n < x.Length; n++)
      {
        if (x[n] != y[n])
          return false;
      }
      return true;
    }

    /// <summary>
    /// True when y is a prefix of x, for example {"a","b","c"} against {"a","b"}. False when x is
    /// not null and y is null.
    /// </summary>
    static bool subArray(string[] x, string[] y)
    {
      if ((x == null) && (y == null)) return true;
      if ((x == null) || (y == null) || (x.Length < y.Length)) return false;
      for (int n = 0; n < y.Length; n++)
      {
        if (x[n] != y[n])
          return false;
      }
      return true;
    }

    /// <summary>
    /// Treats null and "" as equal (0), whereas string.Compare alone orders null before "".
    /// </summary>
    static int stringCompare(string x, String y, bool ignoreCase = false)
    {
      if (string.IsNullOrEmpty(x) && string.IsNullOrEmpty(y)) return 0;
      return string.Compare(x, y, ignoreCase); 
    }

    /// <summary>
    /// gets a column using its name or its full name and a query as a starting point for name resolution.
    /// </summary>
    /// <param name="name">the column name or full name</param>
    /// <param name="query">a query as a starting point for name resolution</param>
    /// <param name="lookInPrevious">if query is specified, then this will look into the previous queries of the query</param>
    public ColumnImpl Find(string name, BaseQueryImpl query = null, bool lookInPrevious = true)
    {
      // When ColumnId finds a table part in the name, the name is used as written. Otherwise it is
      // qualified with the query's name.
      var fullname = new ColumnId(name); 
      var addedTable = !string.IsNullOrEmpty(fullname.Table);
      if (!addedTable && (query != null)) fullname = new ColumnId(name, query.Name);
      lock (_columns)
      {
        // first TRY the full name search
        var column = FindByFullname(fullname.FullName);
        if (column != null) return column;

        // then try for columns from the previous query
        if (!addedTable && lookInPrevious && (query != null) && (query.Previous != null))
        {
          // The recursion keeps lookInPrevious at its default, so the search walks back through
          // the whole chain of previous queries. For a join, the inner query of its link is tried
          // if that fails.
          column = Find(fullname.Name, query.Previous);
          if ((column == null) && (query is JoinQueryImpl)) return Find(fullname.Name, ((JoinQueryImpl)query).Link.InnerQuery);
          return column;
        }
      }
      return null;
    }

    /// <summary>
    /// Exact signature lookup, including properties and FindScope. It yields null when no entry
    /// matches.
    /// </summary>
    public ColumnImpl Find(string operation, string[] operationColumns, string operationProperties)
    {
      lock (_columns)
      {
        var info = GetColumnInfo(operation, operationColumns, operationProperties);
        return (info != null) ? ColumnImpl.Get(info) : null;
      }
    }

    /// <summary>
    /// Returns the first entry in list order. The operation name is compared case-sensitively, and
    /// FindScope is not applied. With subOperation, the requested columns only need to be a prefix
    /// of the entry's columns, for example an entry with {"a","b","c"} matches a request for
    /// {"a","b"}.
    /// </summary>
    public ColumnImpl Find(string operation, string[] operationColumns, bool subOperation = false)
    {
      ColumnInfo info = null;
      lock (_columns)
      {
        for (int n = 0; n < _info.Count; n++)
        {
          var item = _info[n];
          if ((operation == item.Operation) && (subOperation ? subArray(item.OperationColumns, operationColumns) : equalArray(operationColumns, item.OperationColumns)))
          {
            info = item;
            break;
          }
        }
        if (info != null) return ColumnImpl.Get(info);
      }
      return null;
    }

    /// <summary>
    /// gets a column using its full name
    /// </summary>
    public ColumnImpl FindByFullname(string fullname)
    {
      lock (_columns)
      {
        var info = GetColumnInfo(fullname);
        return (info != null) ? ColumnImpl.Get(info) : null;
      }
    }

    /// <summary>
    /// finds a column based on an operation parameter set provided as a template.
    /// </summary>
    public ColumnImpl Find(IOperation operation)
    {
      return Find(operation.GetName(), operation.GetColumns(), operation.GetProperties());
    }

    /// <summary>
    /// Gathers base columns, those with no operation, whose parent matches ignoring case. Returns
    /// null unless at least one of them resolves to a live column.
    /// </summary>
    internal TableImpl FindTable(string name)
    {
      lock (_columns)
      {
        TableImpl table = null;
        for (int n = 0; n < _info.Count; n++)
        {
          if (string.IsNullOrEmpty(_info[n].Operation) && (stringCompare(_info[n].Parent, name, true) == 0))
          {
            var column = ColumnImpl.Get(_info[n]);
            if (column != null)
            {
              if (table == null) table = new TableImpl(this, name);
              table.AddColumn(column);
            }
          }
        }
        return table;
      }
    }

    /// <summary>
    /// Returns the derived columns, those with an operation, whose parent matches the name ignoring
    /// case.
    /// </summary>
    internal ColumnInfo[] FindQueryColumns(string name)
    {
      lock (_columns)
      {
        var list = new List<ColumnInfo>();
        for (int n = 0; n < _info.Count; n++)
        {
          if (!string.IsNullOrEmpty(_info[n].Operation) && (stringCompare(_info[n].Parent, name, true) == 0))
            list.Add(_info[n]);
        }
        return list.ToArray();
      }
    }

    internal TableImpl FindQuery(string name)
    {
      lock (_columns)
      {
        var columns = FindQueryColumns(name);

        // filter for the last sort or restart projection that occur in the chain
        var list = new List<ColumnInfo>();
        bool sortfound = false;
        var internalOps = new List<string>(Const.Operations.Internal);
        var aggregateOps = new List<string>(Const.Operations.Aggregate);
        // Columns are taken in registration order. Before the first aggregate, every non-internal
        // column is kept. The first aggregate clears the list, and from then on only aggregate
        // columns are added. For example, with x(F), y(A), z(B), w(F), where A and B are
        // aggregates and F is in neither list, the result is [y, z].
        for (int n = 0; n < columns.Length; n++)
        {
          // internal columns like zero and null are excluded
          if (Guid.TryParse(columns[n].Name, out _))
          {
            continue;
          }

          if (!sortfound && !internalOps.Contains(columns[n].Operation))
            list.Add(columns[n]);
          if (aggregateOps.Contains(columns[n].Operation))
          {
            if (!sortfound)
            {
              list.Clear();
              sortfound = true;
            }
            list.Add(columns[n]);
          }
        }

        TableImpl table = null;
        for (int n = 0; n < list.Count; n++)
        {
          var column = ColumnImpl.Get(list[n]);
          if (column != null)
          {
            if (table == null) table = new TableImpl(this, name);
            table.AddColumn(column);
          }
        }
        return table;
      }
    }

    /// <summary>
    /// Only the first matching entry (scope applied) is removed. The live column object itself is
    /// not touched.
    /// </summary>
    public void Remove(ColumnImpl column)
    {
      lock (_columns)
      {
        int index = FindInfo(column.FullName);
        if (index != -1)
        {
          _info.RemoveAt(index);
          Changed = true;
        }
      }
    }

    public void RemoveTable(string table)
    {
      lock (_columns)
      {
        var waitObjects = new List<WeakReference>();
        // Live columns are gathered first, so the ColumnImpl.Remove calls happen outside the
        // enumeration of _columns.Values.
        foreach (var value in _columns.Values)
        {
          if (value.IsAlive)
          {
            var column = value.Target as ColumnImpl;
            if (string.Compare(column.Table, table, true) == 0) waitObjects.Add(value);
          }
        }
        for (int n = waitObjects.Count - 1; n >= 0; n--)
        {
          var col = waitObjects[n].Target as ColumnImpl;
          waitObjects.RemoveAt(n);
          ColumnImpl.Remove(col);
        }
        // Entries are removed from the end so that earlier indices stay valid while the list
        // shrinks.
        for (int n = _info.Count - 1; n >= 0; n--)
        {
          // The parent is matched ignoring case, like the live columns above.
          if (stringCompare(_info[n].Parent, table, true) == 0)
          {
            _info.RemoveAt(n);
            Changed = true;
          }
        }
      }
      // The event is raised after the lock is released, so handlers run without holding _columns.
      OnTableDeleted(table);
    }

    /// <summary>
    /// Removes any live column registered under this full name, then drops this exact entry from
    /// the list.
    /// </summary>
    internal void RemoveFile(ColumnInfo info)
    {
      lock (_columns)
      {
        var wo = _columns.ContainsKey(info.FullName) ? _columns[info.FullName] : null;
        if (wo != null && wo.IsAlive)
        {
          var col = wo.Target as ColumnImpl;
          wo = null;
          ColumnImpl.Remove(col);
        }
        if (_info.Contains(info))
        {
          _info.Remove(info);
          Changed = true;
        }
      }
    }

    /// <summary>
    /// A null or empty table selects every entry. Otherwise the parent is compared
    /// case-sensitively, unlike the other lookups. Base columns with no operation are never
    /// returned.
    /// </summary>
    internal ColumnInfo[] GetFiles(string table, ClearFileType type)
    {
      // first obtain files to tell the operations to clear themselves up
      var files = new List<ColumnInfo>();
      lock (_columns)
      {
        for (int n = 0; n < _info.Count; n++)
        {
          var file = _info[n];
          if ((file.Parent == table) || string.IsNullOrEmpty(table))
          {
            var isIndex = (string.Compare(file.Operation, "IndexOids", true) == 0) || (string.Compare(file.Operation, "IndexValues", true) == 0) || (string.Compare(file.Operation, "Grouping", true) == 0);
            var isJoin = (string.Compare(file.Operation, "Join", true) == 0);
            var isProjection = (string.Compare(file.Operation, "Projection", true) == 0);
            // Results covers any operation that is not an index, join or projection operation. For
            // example, a type of Index|Results returns index and result files but not joins.
            var isResults = !isIndex && !isJoin && !isProjection && !string.IsNullOrEmpty(file.Operation);

            // Because of the else chain, each entry is added at most once even when several flags
            // are set.
            if ((type & ClearFileType.Index) == ClearFileType.Index && isIndex)
              files.Add(file);
            else
            if ((type & ClearFileType.Join) == ClearFileType.Join && isJoin)
              files.Add(file);
            else
            if ((type & ClearFileType.Projection) == ClearFileType.Projection && isProjection)
              files.Add(file);
            else
            if ((type & ClearFileType.Results) == ClearFileType.Results && isResults)
              files.Add(file);
          }
        }
      }
      return files.ToArray();
    }

    static XmlElement CreateXmlElement(XmlDocument doc, XmlElement parent, string name, string text)
    {
      var el = doc.CreateElement(name);
      parent.AppendChild(el);
      el.InnerText = text;
      return el;
    }

    /// <summary>
    /// The log is flushed even when the metadata is unchanged.
    /// </summary>
    public void Save()
    {
      Log.Save();
      if (!Changed) return;

      string rel;
      var path = "metadata.xml";
      if (!string.IsNullOrEmpty(_dataPath)) path = Path.Combine(_dataPath, path);
      // This avoids creating a file for an empty registry. If the file already exists, an empty
      // list still rewrites it with an empty root.
      if ((_info.Count == 0) && !File.Exists(path)) return;
      // From here on, _dataPath is absolute. Filenames are written relative to it, and Load
      // resolves them against it.
      _dataPath = Path.GetDirectoryName(Path.GetFullPath(path));
      var doc = new XmlDocument();
      var root = doc.CreateElement("columns");
      doc.AppendChild(root);
      lock (_columns)
      {
        for (var n = 0; n < _info.Count; n++)
        {
          // must filter internal queries, don't save them
          if (string.IsNullOrEmpty(_info[n].Parent)) continue;

          var item = CreateXmlElement(doc, root, "column", "");
          CreateXmlElement(doc, item, "name", _info[n].Name);
          CreateXmlElement(doc, item, "parent", _info[n].Parent);
          rel = Utils.GetRelativePath(_info[n].Filename, _dataPath);
          CreateXmlElement(doc, item, "filename", rel);
          CreateXmlElement(doc, item, "displayName", _info[n].DisplayName);
          CreateXmlElement(doc, item, "displayType", _info[n].DisplayType);
          CreateXmlElement(doc, item, "operation", _info[n].Operation);
          // The operationColumns element is written only when columns exist. On load, its absence
          // gives a null array, which keeps equalArray comparisons consistent.
          if (_info[n].OperationColumns != null)
          {
            var cols = CreateXmlElement(doc, item, "operationColumns", "");
            for (int p = 0; p < _info[n].OperationColumns.Length; p++)
              CreateXmlElement(doc, cols, "column", _info[n].OperationColumns[p]);
          }
          CreateXmlElement(doc, item, "operationProperties", _info[n].OperationProperties);
          CreateXmlElement(doc, item, "source", _info[n].Source);
        }
        // FileMode.Create truncates any existing file.
        var stream = new FileStream(path, FileMode.Create);
        doc.Save(stream);
        stream.Dispose();
        // Cleared only after a successful write, so a failed save leaves the registry marked as
        // changed.
        Changed = false;
      }
    }

    public void Load()
    {
      string rel;
      var path = "metadata.xml";
      if (!string.IsNullOrEmpty(_dataPath)) path = Path.Combine(_dataPath, path);
      _dataPath = Path.GetDirectoryName(Path.GetFullPath(path));
      if (File.Exists(path))
      {
        var dir = Path.GetDirectoryName(path);
        var doc = new XmlDocument();
        // A null resolver stops XmlDocument from fetching external resources referenced by the
        // file.
        doc.XmlResolver = null;
        var stream = new FileStream(path, FileMode.Open);
        doc.Load(stream);
        stream.Dispose();
        lock (_columns)
        {
          // Entries are appended to the current list. Each column element needs name, parent,
          // filename, operation, operationProperties, displayType and source children, because
          // their InnerText is read directly.
          foreach (XmlElement node in doc.DocumentElement.ChildNodes)
          {
            string[] cols = null;
            var sub = node["operationColumns"];
            if (sub != null)
            {
              cols = new string[sub.ChildNodes.Count];
              for (int n = 0; n < sub.ChildNodes.Count; n++)
                cols[n] = sub.ChildNodes[n].InnerText;
            }
            // Rooted filenames are kept as they are. Relative ones are resolved against the data
            // directory, which undoes the relative paths that Save writes.
            var localized = Path.IsPathRooted(node["filename"].InnerText) ? node["filename"].InnerText : Path.GetFullPath(Path.Combine(_dataPath, node["filename"].InnerText));

            var info = new ColumnInfo(this, node["name"].InnerText, node["parent"].InnerText, localized, node["operation"].InnerText, cols, node["operationProperties"].InnerText, node["displayType"].InnerText, node["source"].InnerText);
            _info.Add(info);
          }
        }
      }
      Changed = false;
    }

    /// <summary>
    /// Disposes every live column in LongRefs and empties the entry list. It sets Changed so the
    /// next Save rewrites the file, then raises TableDeleted with a null name.
    /// </summary>
    public void Clear()
    {
      lock (_columns)
      {
        var wos = new WeakReference[_columns2.Count];
        // Copying the values to an array lets the Dispose calls run without enumerating the
        // dictionary.
        _columns2.Values.CopyTo(wos, 0);
        foreach (var wo in wos)
        {
          if (wo.IsAlive) ((ColumnImpl)wo.Target).Dispose();
        }
        wos = null;
        _info.Clear();
        Changed = true;
      }
      OnTableDeleted();
    }

    public event TableDeletedEventHandler TableDeleted;

    private void OnTableDeleted(string name = null)
    {
      // The sender is the Metadata type, not this instance.
      if (TableDeleted != null) TableDeleted(typeof(Metadata), new TableDeletedEventArgs(name));
    }

    /// <summary>
    /// dispose all columns managed by this metadata
    /// </summary>
    public void Dispose()
    {
      lock (_columns)
      {
        foreach (var item in _columns.Values)
        {
          if (item.IsAlive) ((ColumnImpl)item.Target).Close();
        }
        _columns.Clear();
        _columns2.Clear();
      }
    }
  }
}
