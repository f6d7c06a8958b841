/*
 * Manages a data directory through a Metadata object and runs column operations over its data.
 * Most public Workspace methods call CheckInit, so Init must run first, and Dispose makes them
 * throw again. The table, query and join methods build BaseTable, Query and JoinQuery objects and
 * register named ones both in AllTables and in a per-kind dictionary. TableChanged collects new
 * and changed table names, which FireUpdate reports through the Update event unless BeginUpdate
 * has suppressed it. BaseOperation.Exec sizes a result column from a range or a filter column,
 * reuses a cached result when Metadata supplies one of full length, and otherwise locks the
 * columns around the subclass's process step.
 */
#pragma warning disable 1591

namespace C1.DataEngine
{
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization.Json;
    using System.Runtime.Serialization;
    using Converters = System.Collections.Generic.Dictionary<string, object>;

    [DataContract]
    public sealed partial class Workspace : IDisposable
    {
        /// <summary>
        /// The defaults are autosave on, join reuse on, result files kept and a fiscal year
        /// starting in month 1. Setting properties before Init changes only these fields, and Init
        /// copies them into the Metadata it creates.
        /// </summary>
        public Workspace()
        {
            _autosave = true;
            _reuseJoins = true;
            _keepFiles = KeepFileType.Results;
            _fiscalMonth = 1;
            BaseTables = new Dictionary<string, BaseTable>();
            Queries = new Dictionary<string, Query>();
            JoinQueries = new Dictionary<string, JoinQuery>();
            AllTables = new Dictionary<string, Table>();
            _changedTables = new List<string>();
            _newTables = new List<string>();

            LicenseManager.Validate();
        }

        /// <summary>
        /// Creates a fresh Metadata for the path and copies the current settings into it before
        /// Load runs. The log then goes to log.txt inside the same directory.
        /// </summary>
        public void Init(string path)
        {
            _dataPath = path;
            _meta = new Metadata(path);
            _meta.Autosave = AutoSave;
            _meta.KeepFiles = KeepFiles;
            _meta.ReuseJoins = ReuseJoins;
            _meta.FiscalYearFirstMonth = FiscalYearFirstMonth;
            _meta.Load();
            _initialized = true;

            Log.Filename = System.IO.Path.Combine(path, "log.txt");
        }

        internal Metadata Meta { get { return _meta; } }

        internal bool Initialized { get { return _initialized; } }

        public string Path { get { return _dataPath; } }

        public KeepFileType KeepFiles
        {
            get { return _keepFiles; }
            // Before Init there is no Metadata, so only the field is stored and Init forwards it
            // later.
            set
            {
                _keepFiles = value;
                if (Meta != null) Meta.KeepFiles = value;
            }
        }

        public bool AutoSave
        {
            get { return _autosave; }
            set
            {
                _autosave = value;
                if (_meta != null) _meta.Autosave = value;
            }
        }

        public bool ReuseJoins
        {
            get { return _reuseJoins; }
            set
            {
                _reuseJoins = value;
                if (_meta != null) _meta.ReuseJoins = value;
            }
        }

        public event EventHandler Initialize;

        internal event EventHandler Update;

        /// <summary>
        /// Returns null rather than throwing when the name is empty or no table has it.
        /// </summary>
        public IDataList GetTableData(string tableName, int limit = 0)
        {
            CheckInit();
            TableImpl table = null;
            if (!string.IsNullOrEmpty(tableName))
            {
                table = _meta.FindTable(tableName);
            }
            if (table == null)
                return null;

            return new TableView(table, limit);
        }

        public IDataList GetQueryData(string queryName, int limit = 0)
        {
            CheckInit();
            TableImpl table = null;
            if (!string.IsNullOrEmpty(queryName))
            {
                table = _meta.FindQuery(queryName);
            }
            if (table == null)
                return null;

            return new TableView(table, limit);
        }

        /// <summary>
        /// Any type other than All only removes files of that type, with a null table name. A full
        /// clear saves the emptied metadata and runs a garbage collection before deleting column
        /// files, then empties the in-memory dictionaries.
        /// </summary>
        public void Clear(ClearFileType type = ClearFileType.All)
        {
            CheckInit();
            if (type != ClearFileType.All)
            {
                ClearByType(null, type);
                return;
            }

            _meta.Clear();
            _meta.Save();
            GC.Collect();
            Utils.DeleteColumns(_dataPath, true);

            BaseTables.Clear();
            Queries.Clear();
            JoinQueries.Clear();
            AllTables.Clear();

        }
        /// <summary>
        /// Metadata and files for the name are removed even when the name is not in AllTables. The
        /// early return skips only the in-memory cleanup.
        /// </summary>
        public void Clear(string tableName, ClearFileType type = ClearFileType.All)
        {
            CheckInit();
            if (type != ClearFileType.All)
            {
                ClearByType(tableName, type);
                return;
            }

            _meta.RemoveTable(tableName);
            _meta.Save();
            GC.Collect();
            Utils.DeleteColumns(System.IO.Path.Combine(_dataPath, tableName), false);

            if (!AllTables.ContainsKey(tableName)) return;
            AllTables.Remove(tableName);
            if (BaseTables.ContainsKey(tableName))
                BaseTables.Remove(tableName);
            if (Queries.ContainsKey(tableName))
                Queries.Remove(tableName);
            if (JoinQueries.ContainsKey(tableName))
                JoinQueries.Remove(tableName);
        }

        public void Save()
        {
            CheckInit();
            _meta.Save();
        }

        public bool TableExists(string tableName)
        {
            CheckInit();
            var table = _meta.FindTable(tableName);
            return table != null;
        }

        public bool QueryExists(string queryName)
        {
            CheckInit();
            var query = _meta.FindQuery(queryName);
            return query != null;
        }

        /// <summary>
        /// Columns with no Operation belong to source tables, so their parent names are returned
        /// sorted and without repeats, e.g. parents B, A, B give [A, B].
        /// </summary>
        public string[] GetTableNames()
        {
            CheckInit();

            return _meta.Columns.
                Where(c => string.IsNullOrEmpty(c.Operation)).
                OrderBy(c => c.Parent).
                Select(c => c.Parent).
                Distinct().
                ToArray();
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for an unknown table. The new BaseTable gets a
        /// column-name to display-type map and replaces any entry of the same name. The caller
        /// receives its Settings expando rather than the table.
        /// </summary>
        public ExpandoObject table(string name)
        {
            CheckInit();
            TableImpl t = _meta.FindTable(name);
            if (t == null)
                throw new ArgumentOutOfRangeException();
            var settings = new Converters();
            foreach (ColumnImpl column in t.Columns)
            {
                settings[column.Name] = column.DisplayType;
            }

            var bt = new BaseTable(name);
            bt.Workspace = this;
            bt.Init(settings);
            AllTables[name] = bt;
            BaseTables[name] = bt;
            return bt.Settings;
        }

        /// <summary>
        /// With an empty name the query is built and its settings are returned, but it is not
        /// registered in any dictionary; the one-argument overload always takes this path.
        /// </summary>
        public ExpandoObject query(string name, object settings)
        {
            CheckInit();
            var q = new Query(name);
            q.Workspace = this;
            q.Init(settings);
            if (!string.IsNullOrEmpty(name))
            {
                AllTables[name] = q;
                Queries[name] = q;
            }
            return q.Settings;
        }

        public ExpandoObject query(object settings)
        {
            CheckInit();
            return query("", settings);
        }

        /// <summary>
        /// mainTable is a Settings expando as returned by table, query or join. Its "Table" entry
        /// is used when present, otherwise its "Query" entry, and the lookup fails if neither
        /// exists.
        /// </summary>
        public ExpandoObject join(string name, ExpandoObject mainTable, object settings)
        {
            CheckInit();

            IDictionary<string, object> table = mainTable;
            var q = new JoinQuery(name, table.ContainsKey("Table") ? (Table)table["Table"] : (Table)table["Query"]);
            q.Workspace = this;
            q.Init(settings);
            if (!string.IsNullOrEmpty(name))
            {
                AllTables[name] = q;
                JoinQueries[name] = q;
            }
            return q.Settings;
        }

        public ExpandoObject join(ExpandoObject mainTable, object settings)
        {
            CheckInit();
            return join("", mainTable, settings);
        }

        internal void Write(Stream stream)
        {
            CheckInit();
            var serializer
                = new DataContractJsonSerializer(typeof(Workspace));
            serializer.WriteObject(stream, this);

        }

        /// <summary>
        /// Returns a new Workspace and leaves this one unchanged. AllTables is rebuilt from the
        /// three dictionaries, so a name repeated across them makes Add throw. AfterRestore runs
        /// only after every table is registered.
        /// </summary>
        internal Workspace Read(Stream stream)
        {
            CheckInit();
            var serializer
                = new DataContractJsonSerializer(typeof(Workspace));

            var ws = serializer.ReadObject(stream) as Workspace;
            ws.AllTables = new Dictionary<string, Table>();

            foreach (var t in ws.BaseTables.Values)
            {
                ws.AllTables.Add(t.Name, t);
            }
            foreach (var t in ws.Queries.Values)
            {
                ws.AllTables.Add(t.Name, t);
            }
            foreach (var t in ws.JoinQueries.Values)
            {
                ws.AllTables.Add(t.Name, t);
            }
            foreach (var t in ws.AllTables.Values)
            {
                t.AfterRestore(ws);
            }
            return ws;
        }

        /// <summary>
        /// Entries are removed from metadata and saved before any file is deleted. A failed delete
        /// is ignored, so the file can stay on disk while metadata no longer lists it.
        /// </summary>
        private void ClearByType(string tableName, ClearFileType type)
        {
            var files = Meta.GetFiles(tableName, type);
            for (int i = 0; i < files.Length; i++)
            {
                Meta.RemoveFile(files[i]);
            }
            _meta.Save();
            GC.Collect();
            for (int i = 0; i < files.Length; i++)
            {
                try
                {
                    if (!string.IsNullOrEmpty(files[i].Filename))
                        File.Delete(files[i].Filename);
                }
                catch
                { }
            }
        }

        /// <summary>
        /// While suppressed, TableChanged still collects names, and EndUpdate then fires a single
        /// Update covering all of them.
        /// </summary>
        public void BeginUpdate()
        {
            _suppressUpdate = true;
        }

        public void EndUpdate()
        {
            _suppressUpdate = false;
            FireUpdate();
        }

        /// <summary>
        /// A name recorded as new is dropped from the changed list, e.g. ("A", true) then ("A",
        /// false) leaves A only among the new tables.
        /// </summary>
        internal void TableChanged(string tableName, bool newTable)
        {
            if (newTable)
                _newTables.Add(tableName);
            else _changedTables.Add(tableName);

            if (_newTables.Contains(tableName))
                _changedTables.Remove(tableName);

            FireUpdate();
        }

        internal IEnumerable<string> NewTables { get { return _newTables; } }

        internal IEnumerable<string> ChangedTables { get { return _changedTables; } }

        /// <summary>
        /// Fires only with a handler attached, no suppression and something pending. The lists are
        /// cleared after the handlers return, so handlers can read NewTables and ChangedTables. The
        /// sender is the Workspace type, not the instance.
        /// </summary>
        private void FireUpdate()
        {
            if (Update != null && !_suppressUpdate)
            {
                if (_newTables.Count > 0 || _changedTables.Count > 0)
                {
                    Update(typeof(Workspace), new EventArgs());
                    _changedTables.Clear();
                    _newTables.Clear();
                }
            }
        }

        private void FireInitialize()
        {
            if (Initialize != null)
                Initialize(this, EventArgs.Empty);
        }

        internal void CheckInit()
        {
            if (!Initialized)
            {
                throw new InvalidOperationException("Workspace is not initialized. Init method must be called first.");
            }
        }

        /// <summary>
        /// After Dispose, CheckInit throws until Init is called again. The table dictionaries are
        /// left as they are.
        /// </summary>
        public void Dispose()
        {
            if (_meta != null)
            {
                _meta.Dispose();
                _meta = null;
            }
            _dataPath = null;
            _initialized = false;
        }
    }

    internal abstract partial class BaseOperation : IOperation, ICancelable
    {
        public BaseOperation()
        {
        }

        /// <summary>
        /// Deserialize looks up this constructor signature by reflection, so every concrete
        /// operation needs one.
        /// </summary>
        public BaseOperation(ColumnImpl[] columns, string resultColumn)
        {
            if (columns == null) throw new Exception("Parameter columns cannot be null");
            _name = "noop";
            _columns = columns;
            _resultColumnName = resultColumn;
        }

        /// <summary>
        /// Metadata comes from the first input column, so an operation with no columns has none and
        /// Exec cannot run.
        /// </summary>
        public Metadata Meta
        {
            get
            {
                if (_columns != null && _columns.Length > 0)
                    return _columns[0].Meta;
                return null;
            }
        }

        public ColumnImpl[] Columns
        {
            get { return _columns; }
            set { _columns = value; }
        }

        public string ResultColumnName
        {
            get { return _resultColumnName; }
            set { _resultColumnName = value; }
        }

        /// <summary>
        /// Decimal outranks floating point, which outranks integers, e.g. Int32 plus Double inputs
        /// give Double, and adding a decimal input gives decimal.
        /// </summary>
        public virtual Type GetResultDisplayType()
        {
            for (int i = 0; i < _columns.Length; i++)
            {
                if (_columns[i].DisplayType == typeof(decimal))
                    return typeof(decimal);
            }

            for (int i = 0; i < _columns.Length; i++)
            {
                if (_columns[i].IsFloatType)
                    return typeof(Double);
            }

            return typeof(Int64);

        }

        internal virtual void process()
        {
        }

        internal virtual void preprocess()
        {
        }

        /// <summary>
        /// Takes the table of the first input column that has one, or an empty string when none
        /// does.
        /// </summary>
        public string GetResultTable()
        {
            for (int i = 0; i < _columns.Length; i++)
            {
                if (!string.IsNullOrEmpty(_columns[i].Table))
                    return _columns[i].Table;
            }
            return "";
        }

        /// <summary>
        /// Runs the operation over a row range or over the rows listed in a filter column. The
        /// result column is locked together with the inputs while process fills it.
        /// </summary>
        public virtual ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
        {
            Log.StartOperation(this);
            _cancelled = false;
            // A filter column takes precedence, so any passed range is discarded.
            if (filterOids != null)
            {
                range = null;
            }
            // Without a range the whole first column is used, from row 0 to Count - 1, and the
            // result length follows the filter's count or the range's length.
            _range = range == null ? new Range(0, _columns[0].Count - 1) : range;
            _filterOids = filterOids;
            _resLength = _filterOids != null ? _filterOids.Count : _range.Length;

            // A cached column of the full length is returned at once. A shorter one becomes the
            // result column and is recomputed below.
            var cachedColumn = Meta.PrepareOperation(this);
            if (cachedColumn != null)
            {
                _resultColumn = cachedColumn;
                if (cachedColumn.Count == _resLength)
                {
                    Log.EndOperation(this);
                    return cachedColumn;
                }
            }

            bool newResultColumn = _resultColumn == null;
            if (newResultColumn)
            {
                // A generated name is tied to the result table only when result files are kept.
                // Initial capacity is the result length times the size of the result type.
                bool saveToFile = Meta.KeepFiles == KeepFileType.Results;
                string name = string.IsNullOrEmpty(_resultColumnName) ?
                                    ColumnImpl.GenerateName(saveToFile ? GetResultTable() : null) : _resultColumnName;
                _resultColumn = ColumnImpl.Get(Meta,
                    name,
                    GetResultDisplayType(),
                    _resLength * Utils.GetTypeSize(GetResultDisplayType()),
                    _columns[0].Source);
                // preprocess runs only when a new result column was created, not for a reused
                // cached one.
                preprocess();
            }

            Meta.Add(this);

            try
            {
                // Locking precedes all reads and writes, and the finally block releases the locks
                // even when process throws.
                LockColumns();
                if (newResultColumn)
                {
                    // A new column starts empty. A reused one keeps its count but grows when its
                    // capacity cannot hold the result length.
                    _resultColumn.Count = 0;
                }
                else if (_resultColumn.Capacity < _resultColumn.ItemSize * _resLength)
                {
                    _resultColumn.Resize(_resultColumn.ItemSize * _resLength);
                }
                // If any input allows nulls, the result column allows them too and gets a default
                // null value.
                for (int i = 0; i < _columns.Length; i++)
                {
                    if (_columns[i].AllowNull)
                        _allowNull = true;
                    _columns[i].BeginRead();
                }
                if (_allowNull)
                {
                    _resultColumn.AllowNull = true;
                    _resultColumn.NullValue = Utils.GetDefaultValue(_resultColumn);
                }
                _resultColumn.BeginWrite();
                if (_filterOids != null)
                    _filterOids.BeginRead();
                process();
                if (_filterOids != null)
                    _filterOids.EndRead();
                for (int i = 0; i < _columns.Length; i++)
                {
                    _columns[i].EndRead();
                }

                // A cancelled run leaves an empty result column, which is still returned.
                if (_cancelled)
                {
                    _resultColumn.Count = 0;
                }

                _resultColumn.EndWrite();
                Log.EndOperation(this);
            }
            finally
            {
                UnlockColumns();
            }

            return _resultColumn;
        }

        public virtual string GetName()
        {
            return _name;
        }

        /// <summary>
        /// Returns the full names of the inputs in their order in Columns.
        /// </summary>
        public virtual string[] GetColumns()
        {
            var cols = new string[_columns.Length];
            for (int i = 0; i < cols.Length; i++)
            {
                cols[i] = _columns[i].FullName;
            }
            return cols;
        }

        public virtual string GetSource()
        {
            return _columns.Length > 0 ? _columns[0].Info.Source : "";
        }

        public virtual string GetResultColumn()
        {
            return _resultColumn == null ? _resultColumnName : _resultColumn.FullName;
        }

        /// <summary>
        /// Describes the input rows: the filter column's stored operation properties, or the range
        /// as a string.
        /// </summary>
        public virtual string GetProperties()
        {
            string prop = null;
            if (_filterOids != null)
            {
                var info = _filterOids.Info;
                if (info != null) prop = info.OperationProperties;
            }
            else
            {
                if (_range != null)
                    prop = _range.ToString();
            }
            return prop;
        }

        public static IOperation Deserialize(Metadata.ColumnInfo info)
        {
            // The operation type is resolved by name under this class's namespace and must have
            // a (ColumnImpl[], string) constructor.
            return Type.GetType(typeof(BaseOperation).Namespace + "." +
                info.Operation).GetConstructor(new[] { typeof(ColumnImpl[]), typeof(string) }).
                Invoke(new object[] { Utils.GetColumns(info.Meta, info.OperationColumns), info.FullName }) as IOperation;
        }

        /// <summary>
        /// Collects the filter column first, then the inputs, then the result column, and
        /// LockColumns passes them to the locker in that order.
        /// </summary>
        protected virtual ColumnImpl[] GetColumnsForLock()
        {
            var list = new List<ColumnImpl>();
            if (_filterOids != null)
            {
                list.Add(_filterOids);
            }
            for (int i = 0; i < _columns.Length; i++)
            {
                list.Add(_columns[i]);
            }
            list.Add(_resultColumn);
            return list.ToArray();
        }

        protected void LockColumns()
        {
            _lockColumns = GetColumnsForLock();
            Locker.LockColumns(_lockColumns);
        }

        protected void UnlockColumns()
        {
            Locker.UnlockColumns(_lockColumns);
            _lockColumns = null;
        }

        /// <summary>
        /// Exec resets this flag on each call and checks it after process returns.
        /// </summary>
        public void Cancel()
        {
            _cancelled = true;
        }

    }



}
