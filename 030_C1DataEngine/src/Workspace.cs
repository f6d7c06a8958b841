/*
 * Keeps a workspace's named base tables, queries and joins, each created from a settings object
 * whose dynamic counterpart is returned to the caller. Only the three dictionaries marked
 * DataMember are serialized, and the table-name lookup is rebuilt from BaseTables after
 * deserialization. A static notification part records new and changed table names. It raises
 * Update for them unless BeginUpdate has suppressed it until EndUpdate.
 */
using System;
using Sys = System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace C1.DataEngine
{
    [DataContract]
    public class Workspace
    {
        private static bool _suppressUpdate = false;
        /// <summary>
        /// Used only for the duplicate-name check in table; queries and joins are kept out of it.
        /// </summary>
        private Dictionary<string, TableDef> _tables = new Dictionary<string, TableDef>();
        [DataMember]
        internal Dictionary<string, BaseTable> BaseTables = new Dictionary<string, BaseTable>();
        [DataMember]
        internal Dictionary<string, QueryDef> Queries = new Dictionary<string, QueryDef>();
        [DataMember]
        internal Dictionary<string, JoinQueryDef> JoinQueries = new Dictionary<string, JoinQueryDef>();

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            _tables = new Dictionary<string, TableDef>();
            if (BaseTables != null)
                foreach (var kv in BaseTables)
                    _tables.Add(kv.Key, kv.Value);
        }

        /// <summary>
        /// Associates the workspace for static methods with a path.
        /// </summary>
        public static void Init(string path)
        {
            // These settings are static, so the path applies to every workspace in the process.
            Column.DataFullPath = path;
            Metadata.Load(path);
            Log.Filename = Sys.IO.Path.Combine(path, "log.txt");
        }

        internal ExpandoObject table(string name, object settings)
        {
            // The table is built before its name is checked, so a duplicate name throws only after
            // construction.
            BaseTable t = new BaseTable(name, settings);
            if (_tables.ContainsKey(name))
                throw new Exception();
            _tables.Add(name, t);
            BaseTables.Add(name, t);
            return t.Settings;
        }

        internal ExpandoObject query(string name, object settings)
        {
            QueryDef q = new QueryDef(name, settings);
            // An unnamed query is still returned but not stored; a repeated name makes
            // Dictionary.Add throw.
            if (!string.IsNullOrEmpty(name))
                Queries.Add(name, q);
            return q.Settings;
        }

        internal ExpandoObject query(object settings)
        {
            return query("", settings);
        }

        internal ExpandoObject join(string name, ExpandoObject mainTable, object settings)
        {
            // The main table must be a dynamic object whose _obj entry holds a TableDef, as
            // QueryDef.FillExpando supplies.
            JoinQueryDef q = new JoinQueryDef(name, settings, (TableDef)((IDictionary<string, object>)mainTable)["_obj"]);
            if (!string.IsNullOrEmpty(name))
                JoinQueries.Add(name, q);
            return q.Settings;
        }

        internal ExpandoObject join(ExpandoObject mainTable, object settings)
        {
            return join("", mainTable, settings);
        }

        #region event notification

        public static void BeginUpdate()
        {
            _suppressUpdate = true;
        }

        public static void EndUpdate()
        {
            _suppressUpdate = false;
            FireUpdate();
        }

        private static List<string> _changedTables = new List<string>();
        private static List<string> _newTables = new List<string>();

        /// <summary>
        /// While updates are suppressed, TableChanged("A", true) followed by TableChanged("A",
        /// false) reports A only as new, because a name recorded as new is dropped from the changed
        /// list. Repeated calls add repeated entries.
        /// </summary>
        internal static void TableChanged(string tableName, bool newTable)
        {
            if (newTable)
            {
                _newTables.Add(tableName);
            }
            else
            {
                _changedTables.Add(tableName);
            }
            if (_newTables.Contains(tableName))
                _changedTables.Remove(tableName);
            FireUpdate();
        }

        internal static event EventHandler Update;

        internal static IEnumerable<string> NewTables { get { return _newTables; } }
        internal static IEnumerable<string> ChangedTables { get { return _changedTables; } }

        private static void FireUpdate()
        {
            if (Update != null)
            {
                // With no subscriber, or while updates are suppressed, both lists keep growing.
                // Handlers read NewTables and ChangedTables during the event, and the lists are
                // cleared only afterwards.
                if (!_suppressUpdate && (_newTables.Count > 0 || _changedTables.Count > 0))
                {
                    Update(typeof(Workspace), new EventArgs());
                    _changedTables.Clear();
                    _newTables.Clear();
                }
            }
        }
        #endregion
    }
}
