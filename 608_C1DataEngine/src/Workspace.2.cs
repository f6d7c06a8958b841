using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;
using System.Dynamic;
using System.Diagnostics.CodeAnalysis;

namespace C1.DataEngine
{
	/// <summary>
	/// Workspace is the container for all data tables.
	/// </summary>
	/// <remarks>
	/// A Workspace is a handle to a directory where DataEngine stores the data that it works with.
	/// The directory contains an <b>index</b> file and one directory for each table loaded into the workspace.
	/// The index file has information about <b>tables, queries</b> and <b>joins</b> in the workspace.
	/// </remarks>
#if REPEATED_MEMBER
	[DataContract]
#endif
	public sealed partial class Workspace: IDisposable
	{
		/// <summary>
		/// Creates a new instance of the <see cref="Workspace"/> class.
		/// </summary>
		/// <example>
		/// Creating a new workspace and setting some of its properties, then initializing it:
		/// <code>
		/// Workspace workspace = new Workspace();
		/// workspace.AutoSave = true;
		/// workspace.KeepFiles = KeepFileType.Source;
		/// workspace.Init(directory);
		/// </code>
		/// </example>
#if REPEATED_MEMBER
		public Workspace()
		{
			_dataPath = null;
			_autosave = true;
			_reuseJoins = true;
			_initialized = false;
			_keepFiles = KeepFileType.Results;
			_fiscalMonth = 1;

			BaseTables = new Dictionary<string, BaseTable>();
			Queries = new Dictionary<string, Query>();
			JoinQueries = new Dictionary<string, JoinQuery>();
			// All four dictionaries are case sensitive, so tables named "Sales" and "sales" are
			// two separate entries.
			AllTables = new Dictionary<string, Table>();				// accessed via dynamic, keys are case sensitive

			_changedTables = new List<string>();
			_newTables = new List<string>();
			// A failed license check throws here, so the workspace is never created.
			LicenseManager.Validate();
		}
#endif

		/// <summary>
		/// Initializes the workspace with a directory path.
		/// </summary>
		/// <param name="path">Physical location of the workspace.</param>
#if REPEATED_MEMBER
		public void Init(string path)
		{
			_dataPath = path;

			// The metadata picks up the options set before Init. Setting them after Init updates
			// it through the property setters.
			_meta = new Metadata(path);
			_meta.Autosave = AutoSave;
			_meta.KeepFiles = KeepFiles;
			_meta.ReuseJoins = ReuseJoins;
			_meta.FiscalYearFirstMonth = FiscalYearFirstMonth;
			_meta.Load();

			_initialized = true;
			Log.Filename = System.IO.Path.Combine(path, "log.txt");
		}
#endif

		#region Access to table/query data


		/// <summary>
		/// Returns an enumerator for the given table.
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <param name="limit">Number of rows to get.  Use zero to get all rows.</param>
		/// <returns>An enumerator over a collection of objects of dynamic type.</returns>
#if REPEATED_MEMBER
		public IDataList GetTableData(string tableName, int limit = 0)
		{
			CheckInit();

			TableImpl ti = null;
			// A null or empty name returns null, the same as a missing table, with no exception.
			if (!string.IsNullOrEmpty(tableName))
				ti = _meta.FindTable(tableName);

			if (ti == null)
				return null;

			return new TableView(ti, limit);
		}
#endif

		/// <summary>
		/// Returns an enumerator for the given query.
		/// </summary>
		/// <param name="queryName">Query name.</param>
		/// <param name="limit">Number of rows to get.  Use zero to get all rows.</param>
		/// <returns>An enumerator over a collection of objects of dynamic type.</returns>
#if REPEATED_MEMBER
		public IDataList GetQueryData(string queryName, int limit = 0)
		{
			CheckInit();

			TableImpl ti = null;
			if (!string.IsNullOrEmpty(queryName))
				ti = _meta.FindQuery(queryName);

			if (ti == null)
				return null;

			return new TableView(ti, limit);
		}
#endif

		#endregion

		#region Memory management facilities

		/// <summary>
		/// Clears the workspace of all data (tables, queries etc.).
		/// </summary>
		/// <param name="type">Specifies the type of temporary files to delete.</param>
#if REPEATED_MEMBER
		public void Clear(ClearFileType type = ClearFileType.All)
		{
			CheckInit();

			if(type != ClearFileType.All)
			{
				ClearByType(null, type);
				return;
			}

			// The metadata is saved and GC.Collect runs before files are deleted, so deletion
			// happens once references to the data are dropped.
			_meta.Clear();
			_meta.Save();

			GC.Collect();

			Utils.DeleteColumns(_dataPath, true);

			BaseTables.Clear();
			Queries.Clear();
			JoinQueries.Clear();
			AllTables.Clear();
		}
#endif

		/// <summary>
		/// Clears the given table from workspace.
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <param name="type">Specifies the type of temporary files to delete.</param>
#if REPEATED_MEMBER
		public void Clear(string tableName, ClearFileType type = ClearFileType.All)
		{
			CheckInit();

			if(type != ClearFileType.All)
			{
				ClearByType(tableName, type);
				return;
			}

			_meta.RemoveTable(tableName);
			_meta.Save();

			GC.Collect();

			Utils.DeleteColumns(System.IO.Path.Combine(_dataPath, tableName), false);

			// The disk files and metadata are cleared even when this object never loaded the
			// table.
			if (!AllTables.ContainsKey(tableName))
				return;

			AllTables.Remove(tableName);
			if (BaseTables.ContainsKey(tableName))
				BaseTables.Remove(tableName);
			if (Queries.ContainsKey(tableName))
				Queries.Remove(tableName);
			if (JoinQueries.ContainsKey(tableName))
				JoinQueries.Remove(tableName);
		}
#endif

		/// <summary>
		/// Saves the workspace.
		/// </summary>
#if REPEATED_MEMBER
		public void Save()
		{
			CheckInit();

			_meta.Save();
		}
#endif

		#endregion

		#region Public properties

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

		/// <summary>
		/// Gets the directory where the workspace is located.
		/// </summary>
#if REPEATED_MEMBER
		public string Path
		{
			get 
			{
				return _dataPath;
			}
		}
#endif

		/// <summary>
		/// Specifies what file types to keep after a query execution.
		/// </summary>
#if REPEATED_MEMBER
		public KeepFileType KeepFiles
		{
			get
			{
				return _keepFiles;
			}
			set
			{
				_keepFiles = value;
				if (Meta != null)
					Meta.KeepFiles = value;
			}
		}
#endif

		/// <summary>
		/// Automatically save workspace metadata on each query or table update
		/// </summary>
#if REPEATED_MEMBER
		public bool AutoSave
		{
			get
			{
				return _autosave;
			}
            set
            {
                _autosave = value;
                if (_meta != null)
                    _meta.Autosave = value;
            }
		}
#endif

		/// <summary>
		/// Automatically compares join settings to existing joins in the workspace.
		/// If a match is found, re-uses the existing join.
		/// </summary>
#if REPEATED_MEMBER
		public bool ReuseJoins
		{
			get
			{
				return _reuseJoins;
			}
			set
			{
                _reuseJoins = value;
                if (_meta != null)
                    _meta.ReuseJoins = value;
			}
		}
#endif

		/// <summary>
		/// Specifies what month a fiscal year begins. A valid value is an number between 1 and 12.
		/// </summary>
		public int FiscalYearFirstMonth
		{
			get
			{
				return _fiscalMonth;
			}
			set
			{
                // Months outside 1 to 12 are refused, because range parsing builds new
                // DateTime(year, month, 1) from this value.
                if (value < 1 || value > 12)
                    throw new System.ArgumentException("Value must be between 1 and 12.");
				_fiscalMonth = value;
                if (_meta != null)
				    _meta.FiscalYearFirstMonth = value;
			}
		}

		#endregion

		/// <summary>
		/// Checks whether a table exists in the workspace or not.
		/// </summary>
		/// <param name="tableName">Table name.</param>
		/// <returns>True if the table exists; otherwise false.</returns>
#if REPEATED_MEMBER
		public bool TableExists(string tableName)
		{
			CheckInit();
			return _meta.FindTable(tableName) != null;
		}
#endif

		/// <summary>
		/// Checks whether a query exists in the workspace or not.
		/// </summary>
		/// <param name="queryName">Query name.</param>
		/// <returns>True if the query exists; otherwise false.</returns>
#if REPEATED_MEMBER
		public bool QueryExists(string queryName)
		{
			CheckInit();
			return _meta.FindQuery(queryName) != null;
		}
#endif

		/// <summary>
		/// Gets a list of table names.
		/// </summary>
		/// <returns>All names of tables defined in the workspace.</returns>
#if REPEATED_MEMBER
		public string[] GetTableNames()
		{
			CheckInit();
			// Table names come from stored columns with no operation, so query-derived columns are
			// left out; the names are sorted and each appears once.
			var d = from c in _meta.Columns where string.IsNullOrEmpty(c.Operation) orderby c.Parent select c.Parent;
			return d.Distinct().ToArray();
		}
#endif

		/// <summary>
		/// Gets a table by its name.
		/// </summary>
		/// <param name="name">Table name.</param>
		/// <returns>Table with the given name, if it exists in the Workspace.</returns>
#if REPEATED_MEMBER
		public ExpandoObject table(string name)
		{
			CheckInit();
			var ti = _meta.FindTable(name);
			if (ti == null)
				throw new ArgumentOutOfRangeException();

			var settings = new Dictionary<string, object>();
			foreach (var col in ti.Columns)
				settings[col.Name] = col.DisplayType;

			var t = new BaseTable(name);
			t.Workspace = this;
			t.Init(settings);

			AllTables[name] = t;
			BaseTables[name] = t;

			return t.Settings;
		}
#endif

		/// <summary>
		/// Separately processes data for a specified query.
		/// </summary>
		/// <param name="name">Query name.</param>
		/// <param name="settings">Query settings.</param>
		/// <returns>The query object.</returns>
#if REPEATED_MEMBER
		public ExpandoObject query(string name, object settings)
		{
			CheckInit();

			var query = new Query(name);
			query.Workspace = this;
			query.Init(settings);
			// A query with an empty name is parsed and returned but never registered, so other
			// queries cannot refer to it by name.
			if (!string.IsNullOrEmpty(name)) // support empty name
			{
				AllTables[name] = query;
				Queries[name] = query;
			}
			return query.Settings;
		}
#endif

		/// <summary>
		/// Handles anonymous query declaration.
		/// </summary>
		/// <param name="settings">Query settings.</param>
		/// <returns>The query object.</returns>
#if REPEATED_MEMBER
		public ExpandoObject query(object settings)
		{
			CheckInit();
			return query("", settings);
		}
#endif

		/// <summary>
		/// Processes data for a specified join query.
		/// </summary>
		/// <param name="name">Query name.</param>
		/// <param name="mainTable">Main table or query for join.</param>
		/// <param name="settings">Query settings.</param>
		/// <returns>The join query object.</returns>
#if REPEATED_MEMBER
		public ExpandoObject join(string name, ExpandoObject mainTable, object settings)
		{
			CheckInit();

			IDictionary<string, object> dict = mainTable;
			// The main table can be a table or a query; its expando must hold a "Table" key or a
			// "Query" key, otherwise the indexer throws.
			var join = new JoinQuery(name, (Table)(dict.ContainsKey("Table") ? dict["Table"] : dict["Query"]));
			join.Workspace = this;
			join.Init(settings);

			if (!string.IsNullOrEmpty(name)) // support empty name
			{
				AllTables[name] = join;
				JoinQueries[name] = join;
			}
			return join.Settings;
		}
#endif

		/// <summary>
		/// Handles anonymous join declaration.
		/// </summary>
		/// <param name="mainTable">Main table or query for join.</param>
		/// <param name="settings">Query settings.</param>
		/// <returns>The join query object.</returns>
#if REPEATED_MEMBER
		public ExpandoObject join(ExpandoObject mainTable, object settings)
		{
			CheckInit();
			return join("", mainTable, settings);
		}
#endif

		#region Serialization and deserialization

#if REPEATED_MEMBER
		internal void Write(Stream stream)
		{
			CheckInit();

			DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(Workspace));
			js.WriteObject(stream, this);
		}
#endif

#if REPEATED_MEMBER
		internal Workspace Read(Stream stream)
		{
			CheckInit();

			DataContractJsonSerializer js = new DataContractJsonSerializer(typeof(Workspace));
			Workspace res = js.ReadObject(stream) as Workspace;
			// Add throws on a name used in two collections. All names are registered before any
			// AfterRestore, so references between tables resolve whatever their order.
			foreach (var t in res.BaseTables.Values)
				res.AllTables.Add(t.Name, t);
			foreach (var t in res.Queries.Values)
				res.AllTables.Add(t.Name, t);
			foreach (JoinQuery t in res.JoinQueries.Values)
				res.AllTables.Add(t.Name, t);
			foreach (Table t in res.AllTables.Values)
				t.AfterRestore(res);
			return res;
		}
#endif

		#endregion

#if REPEATED_MEMBER
		private void ClearByType(string tableName, ClearFileType type)
		{
			var files = Meta.GetFiles(tableName, type);
			for (int i = 0; i < files.Length; i++)
				Meta.RemoveFile(files[i]);

			_meta.Save();

			GC.Collect();

			for(int i = 0; i < files.Length; i++)
				try { if (!string.IsNullOrEmpty(files[i].Filename)) File.Delete(files[i].Filename); } catch { } // ignore any errors
		}
#endif

		#region Event handling

		/// <summary>
		/// While updates are suppressed, changes keep building up in the lists and are reported
		/// together by EndUpdate.
		/// </summary>
#if REPEATED_MEMBER
		public void BeginUpdate()
		{
			_suppressUpdate = true;
		}
#endif

#if REPEATED_MEMBER
		public void EndUpdate()
		{
			_suppressUpdate = false;
			FireUpdate();
		}
#endif

#if REPEATED_MEMBER
		internal void TableChanged(string tableName, bool newTable)
		{
			if (newTable)
				_newTables.Add(tableName);
			else
				_changedTables.Add(tableName);

			// clear from other lists
			if (_newTables.Contains(tableName))
				_changedTables.Remove(tableName);

			FireUpdate();
		}
#endif

#if REPEATED_MEMBER
		[SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
        public event EventHandler Initialize;
#endif

#if REPEATED_MEMBER
        [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances")]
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

#if REPEATED_MEMBER
		private void FireUpdate()
		{
			if (Update != null && !_suppressUpdate && (_newTables.Count > 0 || _changedTables.Count > 0))
			{
				Update(typeof(Workspace), new EventArgs());
				// The lists are emptied only after handlers run, so handlers can read NewTables
				// and ChangedTables.
				_changedTables.Clear();
				_newTables.Clear();
			}
		}
#endif

#if REPEATED_MEMBER
		private void FireInitialize()
		{
			if (Initialize != null)
				Initialize(this, EventArgs.Empty);
		}
#endif

		#endregion

#if REPEATED_MEMBER
		internal void CheckInit()
		{
			if (!Initialized)
				throw new InvalidOperationException("Workspace is not initialized. Init method must be called first.");
		}
#endif

		#region IDisposable Members

		/// <summary>
		/// Cleans up.
		/// </summary>
#if REPEATED_MEMBER
		public void Dispose()
		{
			// After Dispose the workspace counts as uninitialised, and Init must be called again
			// before any use.
			if (_meta != null)
			{
				_meta.Dispose();
				_meta = null;
			}

			_dataPath = null;
			_initialized = false;
		}
#endif

		#endregion
	}
}
