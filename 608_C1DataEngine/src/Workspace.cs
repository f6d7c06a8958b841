using System;
using System.Collections.Generic;
using C1.DataEngine;
using System.Runtime.Serialization;
using System.Data;
using System.Linq;
using System.IO;
using System.Dynamic;
using System.Runtime.Serialization.Json;

namespace C1.DataEngine
{
  /// <summary>
  /// Serialized through DataContract JSON; only the three definition dictionaries are members, so
  /// Tables must be rebuilt from them after loading.
  /// </summary>
#if REPEATED_MEMBER
  [DataContract]
#endif
  public sealed partial class Workspace : IDisposable
  {
    private string _path;
    private Metadata _meta;

    private bool _autosave = true;
    private bool _reuse_joins = true;
    private KeepFileType _keep = KeepFileType.Results;
    private int _fiscalYearFirstMonth = 1;
    private bool _inited = false;
    private bool _update = false;
    private List<string> _changed = new List<string>();
    private List<string> _computed = new List<string>();

    [DataMember]
    internal Dictionary<string, BaseTable> BaseTables;
    [DataMember]
    internal Dictionary<string, Query> Queries;
    [DataMember]
    internal Dictionary<string, JoinQuery> JoinQueries;
    /// <summary>
    /// Holds every named table, query and join together, so a name is shared across all three
    /// kinds.
    /// </summary>
    internal Dictionary<string, Table> Tables;

#if REPEATED_MEMBER
    public Workspace()
    {
      BaseTables = new Dictionary<string, BaseTable>();
      Queries = new Dictionary<string, Query>();
      JoinQueries = new Dictionary<string, JoinQuery>();
      Tables = new Dictionary<string, Table>();
      LicenseManager.Validate();
    }
#endif

    /// <summary>
    /// Must run before any other public member, since CheckInit throws until this sets _inited;
    /// options set earlier are copied into the metadata before it loads.
    /// </summary>
#if REPEATED_MEMBER
    public void Init(string path)
    {
      _path = path;
      _meta = new Metadata(path);
      _meta.Autosave = AutoSave;
      _meta.KeepFiles = KeepFiles;
      _meta.ReuseJoins = ReuseJoins;
      _meta.FiscalYearFirstMonth = FiscalYearFirstMonth;
      _meta.Load();
      _inited = true;
      OperationTracker.Path = System.IO.Path.Combine(path, "log.txt");
    }
#endif

#if REPEATED_MEMBER
    public IDataList GetTableData(string tableName, int limit = 0)
    {
      CheckInit();
      TableImpl t = null;
      if (!String.IsNullOrEmpty(tableName))
      {
        t = _meta.FindTable(tableName);
      }
      if (t == null)
      {
        return null;
      }
      return new TableView(t, limit);
    }
#endif

#if REPEATED_MEMBER
    public IDataList GetQueryData(string queryName, int limit = 0)
    {
      CheckInit();
      TableImpl t = null;
      if (!String.IsNullOrEmpty(queryName))
      {
        t = _meta.FindQuery(queryName);
      }
      if (t == null)
      {
        return null;
      }
      return new TableView(t, limit);
    }
#endif

    /// <summary>
    /// Any type other than All removes only the chosen kind of files and keeps the definitions.
    /// </summary>
#if REPEATED_MEMBER
    public void Clear(ClearFileType type = ClearFileType.All)
    {
      CheckInit();
      if (type != ClearFileType.All)
      {
        ClearFiles(null, type);
        return;
      }
      // Metadata is cleared and saved before files are deleted, so the stored metadata never lists
      // columns whose files are already gone.
      _meta.Clear();
      _meta.Save();
      Utils.DeleteColumns(_path, true);
      BaseTables.Clear();
      Queries.Clear();
      JoinQueries.Clear();
      Tables.Clear();
    }
#endif

#if REPEATED_MEMBER
    public void Clear(string tableName, ClearFileType type = ClearFileType.All)
    {
      CheckInit();
      if (type != ClearFileType.All)
      {
        ClearFiles(tableName, type);
        return;
      }
      // Stored metadata and column files are removed even when the name was never defined in this
      // session.
      _meta.RemoveTable(tableName);
      _meta.Save();
      Utils.DeleteColumns(System.IO.Path.Combine(_path, tableName), false);
      // A name unknown here ends the call, leaving the per-kind dictionaries untouched.
      if (!Tables.ContainsKey(tableName))
      {
        return;
      }
      Tables.Remove(tableName);
      if (BaseTables.ContainsKey(tableName))
      {
        BaseTables.Remove(tableName);
      }
      if (Queries.ContainsKey(tableName))
      {
        Queries.Remove(tableName);
      }
      if (JoinQueries.ContainsKey(tableName))
      {
        JoinQueries.Remove(tableName);
      }
    }
#endif

#if REPEATED_MEMBER
    public void Save()
    {
      CheckInit();
      _meta.Save();
    }
#endif

#if REPEATED_MEMBER
    internal Metadata Meta
    {
      get { return _meta; }
    }
#endif

#if REPEATED_MEMBER
    internal bool Initialized
    {
      get { return _inited; }
    }
#endif

#if REPEATED_MEMBER
    public string Path
    {
      get { return _path; }
    }
#endif

    /// <summary>
    /// Setters store the value and also push it to the metadata once Init has created it, so they
    /// work before or after Init.
    /// </summary>
#if REPEATED_MEMBER
    public KeepFileType KeepFiles
    {
      get { return _keep; }
      set
      {
        _keep = value;
        if (Meta != null)
        {
          Meta.KeepFiles = value;
        }
      }
    }
#endif

#if REPEATED_MEMBER
    public bool AutoSave
    {
      get { return _autosave; }
      set
      {
        _autosave = value;
        if (_meta != null)
        {
          _meta.Autosave = value;
        }
      }
    }
#endif

#if REPEATED_MEMBER
    public bool ReuseJoins
    {
      get { return _reuse_joins; }
      set
      {
        _reuse_joins = value;
        if (_meta != null)
        {
          _meta.ReuseJoins = value;
        }
      }
    }
#endif

#if REPEATED_MEMBER
    public int FiscalYearFirstMonth
    {
      get { return _fiscalYearFirstMonth; }
      set
      {
        // Only months 1 to 12 are accepted; anything else throws and leaves the old value.
        if (value < 1 || value > 12)
        {
          throw new ArgumentException("Value must be between 1 and 12.");
        }
        _fiscalYearFirstMonth = value;
        if (_meta != null)
        {
          _meta.FiscalYearFirstMonth = value;
        }
      }
    }
#endif

#if REPEATED_MEMBER
    public bool TableExists(string tableName)
    {
      CheckInit();
      return _meta.FindTable(tableName) != null;
    }
#endif

#if REPEATED_MEMBER
    public bool QueryExists(string queryName)
    {
      CheckInit();
      return _meta.FindQuery(queryName) != null;
    }
#endif

#if REPEATED_MEMBER
    public string[] GetTableNames()
    {
      CheckInit();
      // Base columns have no operation; their parent names, sorted and made distinct, are the
      // table names.
      return _meta.Columns.Where(c => string.IsNullOrEmpty(c.Operation)).OrderBy(c => c.Parent).Select(c => c.Parent).Distinct().ToArray();
    }
#endif

#if REPEATED_MEMBER
    public ExpandoObject table(string name)
    {
      CheckInit();
      TableImpl t = _meta.FindTable(name);
      if (t == null)
      {
        // An unknown table name throws, unlike GetTableData, which returns null.
        throw new ArgumentOutOfRangeException();
      }
      Dictionary<string, object> d = new Dictionary<string, object>();
      foreach (ColumnImpl c in t.Columns)
      {
        d[c.Name] = c.DisplayType;
      }
      BaseTable bt = new BaseTable(name);
      bt.Workspace = this;
      bt.Initialize(d);
      Tables[name] = bt;
      BaseTables[name] = bt;
      return bt.Expando;
    }
#endif

#if REPEATED_MEMBER
    public ExpandoObject query(string name, object settings)
    {
      CheckInit();
      Query t = new Query(name);
      t.Bind(settings);
      // An empty name makes an unnamed query that is returned but not kept in the workspace.
      if (!String.IsNullOrEmpty(name))
      {
        Tables[name] = t;
        Queries[name] = t;
      }
      return t.Expando;
    }
#endif

#if REPEATED_MEMBER
    public ExpandoObject query(object settings)
    {
      CheckInit();
      return query("", settings);
    }
#endif

#if REPEATED_MEMBER
    public ExpandoObject CreateJoin(string name, ExpandoObject mainTable, object settings)
    {
      CheckInit();
      var dict = (IDictionary<string, object>)mainTable;
      // The main table is read from the expando's "Table" entry, falling back to "Query".
      JoinQuery t = new JoinQuery(name, (Table)(dict.ContainsKey("Table") ? dict["Table"] : dict["Query"]));
      t.Workspace = this;
      t.Bind(settings);
      if (!String.IsNullOrEmpty(name))
      {
        Tables[name] = t;
        JoinQueries[name] = t;
      }
      return t.Expando;
    }
#endif

#if REPEATED_MEMBER
    public ExpandoObject CreateJoin(ExpandoObject mainTable, object settings)
    {
      CheckInit();
      return CreateJoin("", mainTable, settings);
    }
#endif

    internal void SaveToStream(Stream output)
    {
      CheckInit();
      DataContractJsonSerializer sz = new DataContractJsonSerializer(typeof(Workspace));
      sz.WriteObject(output, this);
    }

    /// <summary>
    /// Returns a new workspace; this instance is unchanged and is only checked for Init.
    /// </summary>
#if REPEATED_MEMBER
    internal Workspace LoadFromStream(Stream input)
    {
      CheckInit();
      DataContractJsonSerializer sz = new DataContractJsonSerializer(typeof(Workspace));
      Workspace w = sz.ReadObject(input) as Workspace;
      w.Tables = new Dictionary<string, Table>();
      //load tables
      foreach (BaseTable t in w.BaseTables.Values)
      {
        // Add throws on a duplicate name, so a name used by two kinds of definition fails the
        // load.
        w.Tables.Add(t.Name, t);
      }
      foreach (Query q in w.Queries.Values)
      {
        w.Tables.Add(q.Name, q);
      }
      foreach (JoinQuery q in w.JoinQueries.Values)
      {
        w.Tables.Add(q.Name, q);
      }
      // Tables are resolved only after all of them are registered, so references between tables
      // can be found.
      foreach (Table table in w.Tables.Values)
      {
        table.InitTables(w);
      }
      return w;
    }
#endif

    private void ClearFiles(string tableName, ClearFileType type)
    {
      var cols = Meta.GetFiles(tableName, type);
      for (int i = 0; i < cols.Length; i++)
      {
        Meta.RemoveFile(cols[i]);
      }
      // Files are deleted only after the saved metadata no longer refers to them; a failed delete
      // is ignored and leaves a stray file.
      _meta.Save();
      for (int i = 0; i < cols.Length; i++)
      {
        try
        {
          if (!string.IsNullOrEmpty(cols[i].Filename))
          {
            File.Delete(cols[i].Filename);
          }
        }
        catch { }
      }
    }

    /// <summary>
    /// While an update is open, change notices gather and fire once from EndUpdate.
    /// </summary>
#if REPEATED_MEMBER
    public void BeginUpdate()
    {
      _update = true;
    }
#endif

#if REPEATED_MEMBER
    public void EndUpdate()
    {
      _update = false;
      CallUpdated();
    }
#endif

    internal void MarkChanged(string name, bool computed)
    {
      if (computed)
      {
        _computed.Add(name);
      }
      else
      {
        _changed.Add(name);
      }
      // A name marked as computed is dropped from the changed list, so it is reported only as
      // added.
      if (_computed.Contains(name))
      {
        _changed.Remove(name);
      }
      CallUpdated();
    }

#if REPEATED_MEMBER
    public event EventHandler Initialize;
#endif
#if REPEATED_MEMBER
    internal event EventHandler Update;
#endif

    internal IEnumerable<string> AddedTables
    {
      get
      {
        return _computed;
      }
    }

#if REPEATED_MEMBER
    internal IEnumerable<string> ChangedTables
    {
      get
      {
        return _changed;
      }
    }
#endif

    /// <summary>
    /// The lists are cleared only after handlers run, so handlers can still read AddedTables and
    /// ChangedTables.
    /// </summary>
    private void CallUpdated()
    {
      if (Update != null && !_update)
      {
        if ((_computed.Count > 0) || (_changed.Count > 0))
        {
          Update(typeof(Workspace), new EventArgs());
          _changed.Clear();
          _computed.Clear();
        }
      }
    }

    private void CallInitialize()
    {
      if (Initialize != null)
      {
        Initialize(this, EventArgs.Empty);
      }
    }

#if REPEATED_MEMBER
    internal void CheckInit()
    {
      if (!Initialized)
      {
        throw new InvalidOperationException("Workspace is not initialized. Init method must be called first.");
      }
    }
#endif

    #region IDisposable Members

#if REPEATED_MEMBER
    public void Dispose()
    {
      if (_meta != null)
      {
        _meta.Dispose();
        _meta = null;
      }
      _path = null;
      _inited = false;
    }
#endif

    #endregion
  }
}
