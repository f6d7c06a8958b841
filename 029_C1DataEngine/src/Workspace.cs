using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;
using System.Dynamic;

namespace C1.DataEngine
{
#if REPEATED_MEMBER
    [DataContract]
#endif
    [LicenseProvider()]
    public partial class Workspace : IDisposable
    {
        private string _dataPath;
#if REPEATED_MEMBER
        [DataMember]
        internal Dictionary<string, BaseTable> BaseTables;
#endif
#if REPEATED_MEMBER
        private Metadata _meta;
#endif
        /// <summary>
        /// Represents a workspace.
        /// </summary>
#if REPEATED_MEMBER
        public Workspace()
        {
            _autosave = true;
            BaseTables = new Dictionary<string, BaseTable>();
            Queries = new Dictionary<string, Query>();
            JoinQueries = new Dictionary<string, JoinQuery>();
            AllTables = new Dictionary<string, Table>();
            _changedTables = new List<string>();
            _newTables = new List<string>();

            // Validation runs last, after every collection exists, so the instance passed in is
            // fully constructed.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(Workspace), this);
        }
#endif

        /// <summary>
        /// Initialize the workspace with the work directory
        /// </summary>
        /// <param name="path">The work directory</param>
#if REPEATED_MEMBER
        public void Init(string path)
        {
            // Every later call depends on these fields; CheckInit rejects all public operations
            // until _initialized is set.
            _dataPath = path;
            _meta = new Metadata(path);
            // Copied before Load so the metadata honours an AutoSave value set before Init.
            _meta.Autosave = this.AutoSave;
            _meta.Load();
            _initialized = true;

            // The log file lives in the work directory, so each workspace path keeps its own log.
            Log.Filename = System.IO.Path.Combine(path, "log.txt");
        }
#endif
        /// <summary>
        /// Get the list of data from the specified table.
        /// </summary>
        /// <param name="tableName">the table name.</param>
        /// <param name="limit">the maximum number of records to return.</param>
        /// <returns></returns>
#if REPEATED_MEMBER
        public IDataList GetTableData(string tableName, int limit = 0)
        {
            // Returns null, not an exception, for a null, empty or unknown table name; a limit of
            // 0 is passed through unchanged.
            CheckInit();
            TableImpl table = null;
            if (!String.IsNullOrEmpty(tableName))
            {
                table = _meta.FindTable(tableName);
            }
            if (table == null)
            {
                return null;
            }
            return new TableView(table, limit);
        }
#endif
        /// <summary>
        /// Gets the list of data from the specified query.
        /// </summary>
        /// <param name="queryName">The query name.</param>
        /// <param name="limit">The maximum number of records to return.</param>
        /// <returns></returns>
#if REPEATED_MEMBER
        public IDataList GetQueryData(string queryName, int limit = 0)
        {
            CheckInit();
            TableImpl table = null;
            if (!String.IsNullOrEmpty(queryName))
            {
                table = _meta.FindQuery(queryName);
            }
            if (table == null)
            {
                return null;
            }
            return new TableView(table, limit);
        }
#endif
        /// <summary>
        /// Clear the whole workspace.
        /// </summary>
        public void Clear()
        {
            // Metadata is cleared and saved before the column files are deleted, so the saved
            // state never refers to files that are gone.
            CheckInit();
            _meta.Clear();
            _meta.Save();
            // Collects before deleting so that unreachable objects still holding column files can
            // release them first.
            GC.Collect();
            Utils.DeleteColumns(_dataPath, true);

            BaseTables.Clear();
            Queries.Clear();
            JoinQueries.Clear();
            AllTables.Clear();
        }
        /// <summary>
        /// Clear the specified table.
        /// </summary>
        /// <param name="tableName">The table name.</param>
        public void Clear(string tableName)
        {
            // An unknown name still goes through metadata removal and file deletion; the in-memory
            // dictionaries change only if AllTables holds the name.
            CheckInit();
            _meta.RemoveTable(tableName);
            _meta.Save();
            GC.Collect();
            Utils.DeleteColumns(System.IO.Path.Combine(_dataPath, tableName), false);

            // AllTables holds every defined name, so a miss there means none of the typed
            // dictionaries holds it either.
            if (AllTables.ContainsKey(tableName))
            {
                AllTables.Remove(tableName);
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
        }
        /// <summary>
        /// Save the workspace.
        /// </summary>
        /// <remarks>This method is available only when autosave is false.</remarks>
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
            get
            {
                return _meta;
            }
        }
#endif
#if REPEATED_MEMBER
        internal bool Initialized
        {
            get
            {
                return _initialized;
            }
        }
#endif
        private bool _initialized;
#if REPEATED_MEMBER
        private bool _autosave;
#endif
        /// <summary>
        /// Gets or sets a value indicating whether the engine saves the operation results.
        /// </summary>
#if REPEATED_MEMBER
        public bool AutoSave
        {
            get
            {
                return _autosave;
            }
            // Kept in step with the metadata once it exists; before Init the value is held here
            // and copied in by Init.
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
        /// <summary>
        /// Gets a value indicating whether a table exists in the workspace.
        /// </summary>
        /// <param name="tableName">the table name.</param>
        /// <returns></returns>
#if REPEATED_MEMBER
        public bool TableExists(string tableName)
        {
            CheckInit();
            return _meta.FindTable(tableName) != null;
        }
#endif
        /// <summary>
        /// Gets a value indicating whether a query exists in the workspace.
        /// </summary>
        /// <param name="queryName">the query name.</param>
        /// <returns></returns>
#if REPEATED_MEMBER
        public bool QueryExists(string queryName)
        {
            CheckInit();
            return _meta.FindQuery(queryName) != null;
        }
#endif
        /// <summary>
        /// Defines a table based on the data in the built-in database.
        /// </summary>
        /// <param name="name">the table name.</param>
        /// <returns></returns>
#if REPEATED_MEMBER
        public ExpandoObject table(string name)
        {
            // The table must already exist in the metadata; an unknown name throws
            // ArgumentOutOfRangeException.
            CheckInit();
            var restoredTable = _meta.FindTable(name);
            if (restoredTable == null)
            {
                throw new ArgumentOutOfRangeException();
            }

            // Maps each stored column name to its display type, which is what BaseTable.Init
            // receives.
            var h = new Dictionary<string, object>();
            foreach (var c in restoredTable.Columns)
            {
                h[c.Name] = c.DisplayType;
            }
            var t = new BaseTable(name);
            t.Workspace = this;
            t.Init(h);

            // Redefining an existing name replaces the earlier entry rather than throwing.
            AllTables[name] = t;
            BaseTables[name] = t;
            return t.Settings;
        }
#endif
        /// <summary>
        /// Defines a query based on another table or query.
        /// </summary>
        /// <param name="name">the query name.</param>
        /// <param name="settings">the settings.</param>
        /// <returns></returns>
#if REPEATED_MEMBER
        public ExpandoObject query(string name, object settings)
        {
            CheckInit();
            Query query = new Query(name);
            query.Init(settings);

            // A query with no name is built and returned but not registered, so it cannot be found
            // by name later.
            if (!String.IsNullOrEmpty(name))
            {
                AllTables[name] = query;
                Queries[name] = query;
            }

            return query.Settings;
        }
#endif
        /// <summary>
        /// Defines a query based on another table or query.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
#if REPEATED_MEMBER
        public ExpandoObject query(object settings)
        {
            CheckInit();
            return query("", settings);
        }
#endif
        /// <summary>
        /// Join a table with another table or query.
        /// </summary>
        /// <param name="name">the query name.</param>
        /// <param name="mainTable">the main table.</param>
        /// <param name="settings">the settings.</param>
        /// <returns></returns>

#if REPEATED_MEMBER
        public ExpandoObject join(string name, ExpandoObject mainTable, object settings)
        {
            CheckInit();
            // The main table's settings must carry a "Table" or "Query" entry; with neither, the
            // dictionary lookup throws KeyNotFoundException.
            IDictionary<string, object> dict = mainTable as IDictionary<string, object>;
            JoinQuery query = new JoinQuery(name, (Table)(dict.ContainsKey("Table") ? dict["Table"] : dict["Query"]));
            query.Init(settings);

            if (!String.IsNullOrEmpty(name))
            {
                AllTables[name] = query;
                JoinQueries[name] = query;
            }

            return query.Settings;
        }
#endif
        /// <summary>
        /// Join a table with another table or query.
        /// </summary>
        /// <param name="mainTable">The main table.</param>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
#if REPEATED_MEMBER
        public ExpandoObject join(ExpandoObject mainTable, object settings)
        {
            CheckInit();
            return join("", mainTable, settings);
        }
#endif

#if REPEATED_MEMBER
        internal void Write(Stream stream)
        {
            CheckInit();
            var s = new DataContractJsonSerializer(typeof(Workspace));
            s.WriteObject(stream, this);
        }
#endif
        /// <summary>
        /// Returns a new workspace and leaves this one untouched; AllTables is rebuilt from the
        /// three typed dictionaries.
        /// </summary>
#if REPEATED_MEMBER
        internal Workspace Read(Stream stream)
        {
            CheckInit();
            var s = new DataContractJsonSerializer(typeof(Workspace));
            var res = s.ReadObject(stream) as Workspace;
            // Add, not indexer: a name present in two typed dictionaries throws ArgumentException
            // here.
            foreach (var b in res.BaseTables.Values)
            {
                res.AllTables.Add(b.Name, b);
            }
            foreach (var b in res.Queries.Values)
            {
                res.AllTables.Add(b.Name, b);
            }
            foreach (var b in res.JoinQueries.Values)
            {
                res.AllTables.Add(b.Name, b);
            }
            // AfterRestore runs only after AllTables is complete, so each table can resolve
            // references to any other.
            foreach (Table t in res.AllTables.Values)
            {
                t.AfterRestore(res);
            }
            return res;                                
        }
#endif
        internal Dictionary<string, Table> AllTables;
        private List<string> _changedTables;
        private List<string> _newTables;

        private bool _suppressUpdate;
        /// <summary>
        /// Suppress Update event from being fired.
        /// </summary>
#if REPEATED_MEMBER
        public void BeginUpdate()
        {
            _suppressUpdate = true;
        }
#endif
        /// <summary>
        /// Resume firing Update event.
        /// </summary>
#if REPEATED_MEMBER
        public void EndUpdate()
        {
            // Changes recorded while suppressed are reported at once by this single event.
            _suppressUpdate = false;
            FireUpdate();
        }
#endif
#if REPEATED_MEMBER
        internal void TableChanged(string tableName, bool newTable)
        {
            // A table reported as new is never also reported as changed, even if it was changed
            // earlier in the same batch.
            if (newTable)
            {
                _newTables.Add(tableName);
            }
            else
            {
                _changedTables.Add(tableName);
            }

            if (_newTables.Contains(tableName))
            {
                _changedTables.Remove(tableName);
            }
            FireUpdate();
        }
#endif
        /// <summary>
        /// Invoked before querying/joining records.
        /// </summary>
#if REPEATED_MEMBER
        public event EventHandler Initialize;
#endif
#if REPEATED_MEMBER
        internal event EventHandler Update;
#endif
#if REPEATED_MEMBER
        internal IEnumerable<string> NewTables
        {
            get
            {
                return _newTables;
            }
        }
#endif
#if REPEATED_MEMBER
        internal IEnumerable<string> ChangedTables
        {
            get
            {
                return _changedTables;
            }
        }
#endif

        /// <summary>
        /// The lists are cleared only after the event fires, so handlers can read NewTables and
        /// ChangedTables; nothing fires when both are empty.
        /// </summary>
#if REPEATED_MEMBER
        private void FireUpdate()
        {
            if (Update != null && !_suppressUpdate)
            {
                if (_newTables.Count > 0 || _changedTables.Count > 0)
                {
                    // The sender is the Workspace type, not this instance.
                    Update(typeof(Workspace), new EventArgs());
                    _changedTables.Clear();
                    _newTables.Clear();
                }
            }
        }
#endif

#if REPEATED_MEMBER
        private void FireInitialize()
        {
            if (Initialize != null)
            {
                Initialize(this, EventArgs.Empty);
            }
        }
#endif

        #region IDisposable Members

        /// <summary>
        /// Guards every public operation that touches metadata; throws until Init has been called.
        /// </summary>
#if REPEATED_MEMBER
        internal void CheckInit()
        {
            if (!Initialized)
            {
                throw new InvalidOperationException("Workspace is not initialized. Init method must be called first.");
            }
        }
#endif

        /// <summary>
        /// Safe before Init: with no metadata there is nothing to release.
        /// </summary>
#if REPEATED_MEMBER
        public void Dispose()
        {
            if (_meta != null)
            {
                _meta.Dispose();
            }
        }
#endif

        #endregion
    }
}
