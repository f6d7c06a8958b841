using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Reflection;


namespace C1.DataEngine
{
    /// <summary>
    /// Catalogue of column entries plus weak references to live column objects; all access to the
    /// entry list goes through the lock on the short reference map.
    /// </summary>
    internal partial class Metadata : IDisposable
    {
        List<ColumnInfo> _info = new List<ColumnInfo>();
#if REPEATED_MEMBER
        string _dataPath;
#endif
#if REPEATED_MEMBER
        bool _autosave = true;
#endif

        /// <summary>
        /// Weak references let column objects be collected while the catalogue still knows about
        /// them.
        /// </summary>
#if REPEATED_MEMBER
        Dictionary<string, WeakReference> _columns = new Dictionary<string, WeakReference>();
#endif
#if REPEATED_MEMBER
        internal Dictionary<string, WeakReference> ShortRefs
        {
            get { return _columns; }
        }
#endif
#if REPEATED_MEMBER
        Dictionary<string, WeakReference> _columns2 = new Dictionary<string, WeakReference>();
#endif
#if REPEATED_MEMBER
        internal Dictionary<string, WeakReference> LongRefs
        {
            get { return _columns2; }
        }
#endif

#if REPEATED_MEMBER
        public Metadata(string path)
        {
            _dataPath = path;
        }
#endif

#if REPEATED_MEMBER
        public string DataPath
        {
            get { return _dataPath; }
        }
#endif

#if REPEATED_MEMBER
        public List<ColumnInfo> Columns
        {
            get { return _info; }
        }
#endif

#if REPEATED_MEMBER
        public bool Autosave
        {
            get { return _autosave; }
            set { _autosave = value; }
        }
#endif

        // Find methods
#if REPEATED_MEMBER
        private int FindInfo(string fullname, string operation, string[] operationColumns)
        {
            // Every lookup locks the same object, which also guards the entry list; the lock is
            // re-entrant, so nested lookups on one thread do not block.
            lock (_columns)
            {
                for (int i = 0; i < _info.Count; i++)
                {
                    // Matches on full name, ignoring case; only when no full name is given does it
                    // fall back to operation plus ordered operation columns. Operation properties
                    // are not compared here.
                    if (string.Compare(_info[i].FullName, fullname, true) == 0 ||
                        (string.IsNullOrEmpty(fullname) &&
                         string.Compare(_info[i].Operation, operation, true) == 0 &&
                         equalArray(_info[i].OperationColumns, operationColumns)))
                        return i;
                }
                return -1;
            }
        }
#endif

#if REPEATED_MEMBER
        private int FindInfo(string operation, string[] operationColumns, string operationProperties)
        {
            lock (_columns)
            {
                for (int i = 0; i < _info.Count; i++)
                {
                    if (string.Compare(_info[i].Operation, operation, true) == 0 &&
                        equalArray(_info[i].OperationColumns, operationColumns) &&
                        stringCompare(_info[i].OperationProperties, operationProperties, true) == 0)
                        return i;
                }
                return -1;
            }
        }
#endif
#if REPEATED_MEMBER
        private int FindInfo(string operation, string[] operationColumns)
        {
            lock (_columns)
            {
                for (int i = 0; i < _info.Count; i++)
                {
                    if (string.Compare(_info[i].Operation, operation, true) == 0 &&
                        equalArray(_info[i].OperationColumns, operationColumns))
                        return i;
                }
                return -1;
            }
        }
#endif
#if REPEATED_MEMBER
        private int FindInfo(string fullname)
        {
            lock (_columns)
            {
                for (int i = 0; i < _info.Count; i++)
                {
                    if (string.Compare(_info[i].FullName, fullname, true) == 0)
                        return i;
                }
                return -1;
            }
        }
#endif
#if REPEATED_MEMBER
        public ColumnInfo GetColumnInfo(string fullname)
        {
            lock (_columns)
            {
                int index = FindInfo(fullname);
                return (index != -1) ? _info[index] : null;
            }
        }
#endif
#if REPEATED_MEMBER
        public ColumnInfo GetColumnInfo(string operation, string[] operationColumns)
        {
            lock (_columns)
            {
                int index = FindInfo(operation, operationColumns);
                return (index != -1) ? _info[index] : null;
            }
        }
#endif
#if REPEATED_MEMBER
        public ColumnInfo GetColumnInfo(string operation, string[] operationColumns, string operationProperties)
        {
            lock (_columns)
            {
                int index = FindInfo(operation, operationColumns, operationProperties);
                return (index != -1) ? _info[index] : null;
            }
        }
#endif
#if REPEATED_MEMBER
        public ColumnInfo GetColumnInfo(IOperation operation)
        {
            return GetColumnInfo(operation.GetName(), operation.GetColumns(), operation.GetProperties());
        }
#endif
#if REPEATED_MEMBER
        public ColumnInfo[] GetColumnInfoByFilename(string filename)
        {
            lock (_columns)
            {
                var list = new List<ColumnInfo>();
                for (int i = 0; i < _info.Count; i++)
                {
                    if (string.Compare(_info[i].Filename, filename, true) == 0)
                        list.Add(_info[i]);
                }
                return list.ToArray();
            }
        }
#endif
        /// <summary>
        /// A null column adds nothing and yields null.
        /// </summary>
#if REPEATED_MEMBER
        public ColumnInfo Add(ColumnImpl column, string operation, string[] operationColumns, string operationProperties, string source)
        {
            if (column == null)
                return null;
            return Add(column.Name, column.Table, operation, operationColumns, operationProperties, column.DisplayType.FullName, source);
        }
#endif
        /// <summary>
        /// The entry is built up front so its qualified full name can be used for the search.
        /// </summary>
#if REPEATED_MEMBER
        public ColumnInfo Add(string name, string parent, string operation, string[] operationColumns, string operationProperties, string displayType, string source)
        {
            // this is needed to search by full name
            ColumnInfo info = new ColumnInfo(this, name, parent, null, operation, operationColumns, operationProperties, displayType, source);

            lock (_columns)
            {
                // search by full-name / operations
                int index = FindInfo(info.FullName, operation, operationColumns);
                if (index == -1)
                {
                    // this is new column, just add it to the list
                    _info.Add(info);
                }
                else
                {
                    // this is not a new column
                    if (string.IsNullOrEmpty(_info[index].Operation) || string.IsNullOrEmpty(operation) ||
                        ((stringCompare(_info[index].Operation, operation, true) == 0 &&
                         equalArray(_info[index].OperationColumns, operationColumns)) ||
                         FindByFullname(_info[index].FullName) == null))
                    {
                        // there is no conflict
                        info = _info[index].Update(info);
                    }
                    else
                    {
                        // The existing entry already stands for a different live derivation under
                        // this name, so the new result gets a generated name and its own file
                        // instead of overwriting the existing entry's metadata.
                        info = AddVirtual(ColumnImpl.GenerateName(), parent,
                            null, operation, operationColumns,
                            operationProperties, displayType, source);
                    }
                }
                return info;
            }
        }
#endif
#if REPEATED_MEMBER
        public ColumnInfo Add(IOperation operation)
        {
            // Derived columns are added with no parent; OperationFullName is set afterwards
            // because Add does not carry it.
            ColumnInfo info = Add(operation.GetResultColumn(), null, operation.GetName(), operation.GetColumns(), operation.GetProperties(),
                operation.GetResultDisplayType().FullName, 
                operation.GetSource());
            info.OperationFullName = operation.GetType().FullName;
            return info; 
        }
#endif
        /// <summary>
        /// A missing name is replaced by a generated one; an entry with the same full name is
        /// updated in place instead of duplicated.
        /// </summary>
#if REPEATED_MEMBER
        public ColumnInfo AddVirtual(string name, string parent, string filename, string operation, string[] operationColumns, string operationProperties, string displayType, string source)
        {
            if (string.IsNullOrEmpty(name))
                name = ColumnImpl.GenerateName(); // autogenerate name

            // create new info
            ColumnInfo info = new ColumnInfo(this, name, parent, filename, operation, operationColumns, operationProperties, displayType, source);

            lock (_columns)
            {
                // search by full-name / operations
                int index = FindInfo(info.FullName, operation, operationColumns);
                if (index == -1)
                {
                    // this is a new column
                    _info.Add(info);
                }
                else
                {
                    // this column is already here
                    info = _info[index].Update(info);
                }
                return info;
            }
        }
#endif
#if REPEATED_MEMBER
        public ColumnImpl PrepareOperation(IOperation operation)
        {
            // When the operation result already exists under another object with the requested
            // name, the data is copied into that object so callers keep one instance per name.
            ColumnImpl original = Find(operation);
            if (original != null)
            {
                // check that there is no column with the same name already
                ColumnImpl result = FindByFullname(operation.GetResultColumn());
                if (result != null && original != result)
                {
                    original.CopyTo(result);
                    return result;
                }
                // Otherwise the result name is registered as a virtual column pointing at the
                // existing column's file.
                if (!String.IsNullOrEmpty(operation.GetResultColumn()))
                {
                    AddVirtual(operation.GetResultColumn(), null, original.Filename,
                        operation.GetName(), operation.GetColumns(), operation.GetProperties(),
                        operation.GetResultDisplayType().FullName, original.Info.Source);
                }
            }
            return original;
        }
#endif
        /// <summary>
        /// Rewrites the array in place.
        /// </summary>
#if REPEATED_MEMBER
        static internal void EnsureFullName(string[] names, string parent)
        {
            for (int i = 0; i < names.Length; i++)
                names[i] = EnsureFullName(names[i], parent);
        }
#endif

        /// <summary>
        /// A name containing any dot is taken as already qualified and returned unchanged.
        /// </summary>
#if REPEATED_MEMBER
        static internal string EnsureFullName(string name, string parent)
        {
            if (name.IndexOf(".") == -1)
                name = string.Format("{0}.{1}", parent, name);
            return name;
        }
#endif

#if REPEATED_MEMBER
        static private bool MatchStrings(string info, string template)
        {
            return string.IsNullOrEmpty(template) || (info == template);
        }
#endif
#if REPEATED_MEMBER
        static bool Match(ColumnInfo info, ColumnInfo template)
        {
            return MatchStrings(info.Name, template.Name);
        }
#endif
#if REPEATED_MEMBER
        static bool equalArray(string[] x, string[] y)
        {
            // Two null arrays are equal; null never equals a non-null array, and elements are
            // compared in order and case-sensitively.
            if (x == null && y == null)
                return true;
            if (x == null || y == null || x.Length != y.Length)
                return false;
            for (int i = 0; i < x.Length; i++)
            {
                if (x[i] != y[i]) return false;
            }
            return true;
        }
#endif
        // x contains all members of y
#if REPEATED_MEMBER
        static bool subArray(string[] x, string[] y)
        {
            if (x == null && y == null)
                return true;
            if (x == null || y == null || x.Length < y.Length)
                return false;
            for (int i = 0; i < y.Length; i++)
            {
                if (x[i] != y[i]) return false;
            }
            return true;
        }
#endif

        /// <summary>
        /// Null and empty strings compare as equal, so a missing property string matches an empty
        /// one.
        /// </summary>
#if REPEATED_MEMBER
        static int stringCompare(string x, string y, bool ignoreCase = false)
        {
            if (String.IsNullOrEmpty(x) && String.IsNullOrEmpty(y))
                return 0;
            return String.Compare(x, y, ignoreCase);
        }
#endif

        /// <summary>
        /// An unqualified name is first qualified with the query's name; if not found, the previous
        /// query is searched, and for a join the inner query of its link after that.
        /// </summary>
#if REPEATED_MEMBER
        public ColumnImpl Find(string name, BaseQueryImpl query = null, bool lookInPrevious = true)
        {
            lock (_columns)
            {
                // 1. try fullname
                ColumnId id = new ColumnId(name);
                bool full = !string.IsNullOrEmpty(id.Table);
                if (!full && query != null)
                    id = new ColumnId(name, query.Name);

                // found in metadata
                ColumnImpl res = FindByFullname(id.FullName);
                if (res != null)
                    return res;

                if (!full)
                {
                    if (lookInPrevious && query != null && query.Previous != null)
                    {
                        res = Find(id.Name, query.Previous, true);
                        if (res == null && query is JoinQueryImpl)
                            return Find(id.Name, ((JoinQueryImpl)query).Link.InnerQuery, true);
                        else
                            return res;
                    }
                }
            }
            return null;
        }
#endif
#if REPEATED_MEMBER
        public ColumnImpl Find(string operation, string[] operationColumns, string operationProperties)
        {
            lock (_columns)
            {
                var info = GetColumnInfo(operation, operationColumns, operationProperties);
                return (info != null) ? ColumnImpl.Get(info) : null;
            }
        }
#endif
#if REPEATED_MEMBER
        public ColumnImpl Find(string operation, string[] operationColumns, bool subOperation = false)
        {
            lock (_columns)
            {
                ColumnInfo r1 = null;
                for (int i = 0; i < _info.Count; i++)
                {
                    ColumnInfo r2 = _info[i];
                    // Operation names are compared exactly and case-sensitively here, unlike the
                    // other lookups, and the first matching entry wins.
                    if (operation == r2.Operation)
                    {
                        if (subOperation ?
                                subArray(r2.OperationColumns, operationColumns) : // contains the specified columns
                                equalArray(operationColumns, r2.OperationColumns)) // equals to the specified columns
                        {
                            r1 = r2;
                            break;
                        }
                    }
                }
                return (r1 != null) ? ColumnImpl.Get(r1) : null;
            }
        }
#endif

#if REPEATED_MEMBER
        public ColumnImpl FindByFullname(string fullname)
        {
            lock (_columns)
            {
                ColumnInfo info = GetColumnInfo(fullname);
                // for predefined ColumnImpl object
                return (info != null) ? ColumnImpl.Get(info) : null;
            }
        }
#endif
#if REPEATED_MEMBER
        public ColumnImpl Find(IOperation operation)
        {
            return Find(operation.GetName(), operation.GetColumns(), operation.GetProperties());
        }
#endif

#if REPEATED_MEMBER
        internal TableImpl FindTable(string name)
        {
            lock (_columns)
            {
                TableImpl table = null;
                for (int i = 0; i < _info.Count; i++)
                {
                    // Only plain stored columns belong to a table; derived columns are returned by
                    // FindQueryColumns instead. Null is returned when no column object can be
                    // obtained.
                    if (string.IsNullOrEmpty(_info[i].Operation) && stringCompare(_info[i].Parent, name, true) == 0)
                    {
                        ColumnImpl col = ColumnImpl.Get(_info[i]);
                        if (col != null)
                        {
                            if (table == null)
                                table = new TableImpl(this, name);
                            table.AddColumn(col);
                        }
                    }
                }
                return table;
            }
        }
#endif
#if REPEATED_MEMBER
        internal ColumnInfo[] FindQueryColumns(string name)
        {
            lock (_columns)
            {
                var list = new List<ColumnInfo>();
                for (int i = 0; i < _info.Count; i++)
                {
                    if (!string.IsNullOrEmpty(_info[i].Operation) && stringCompare(_info[i].Parent, name, true) == 0)
                    {
                        list.Add(_info[i]);
                    }
                }
                return list.ToArray();
            }
        }
#endif
#if REPEATED_MEMBER
        internal TableImpl FindQuery(string name)
        {
            lock (_columns)
            {
                ColumnInfo[] columnInfos = FindQueryColumns(name);

                // find aggregate operations
                List<ColumnInfo> infos = new List<ColumnInfo>();
                bool agg = false;
                var internalOperations = new List<string>(Const.Operations.Internal);
                var aggOperations = new List<string>(Const.Operations.Aggregate);
                // Entries whose name parses as a Guid are skipped. Non-aggregate, non-internal
                // columns are collected until the first aggregate is met; from then on the list
                // holds aggregate columns only, dropping what came before.
                for (int i = 0; i < columnInfos.Length; i++)
                {
                    Guid guid;
                    if (!Guid.TryParse(columnInfos[i].Name, out guid))
                    {
                        if (!agg && !internalOperations.Contains(columnInfos[i].Operation))
                            infos.Add(columnInfos[i]);
                        if (aggOperations.Contains(columnInfos[i].Operation))
                        {
                            if (!agg)
                            {
                                infos.Clear();
                                agg = true;
                            }
                            infos.Add(columnInfos[i]);
                        }
                    }
                }

                TableImpl table = null;
                for (int i = 0; i < infos.Count; i++)
                {
                    ColumnImpl col = ColumnImpl.Get(infos[i]);
                    if (col != null)
                    {
                        if (table == null)
                            table = new TableImpl(this, name);
                        table.AddColumn(col);
                    }
                }
                return table;
            }
        }
#endif
#if REPEATED_MEMBER
        public void Remove(ColumnImpl column)
        {
            lock (_columns)
            {
                int index = FindInfo(column.FullName);
                if (index != -1)
                    _info.RemoveAt(index);
            }
        }
#endif
#if REPEATED_MEMBER
        public void RemoveTable(string table)
        {
            lock (_columns)
            {
                // remove all objects
                List<WeakReference> del = new List<WeakReference>();
                foreach (WeakReference weak in _columns.Values)
                {
                    // Only columns still alive are considered; collected ones have nothing to
                    // remove.
                    if (weak.IsAlive)
                    {
                        ColumnImpl col = weak.Target as ColumnImpl;
                        if (string.Compare(col.Table, table, true) == 0)
                        {
                            del.Add(weak);
                        }
                    }
                }
                // Walking backwards lets each item be dropped from the list as it is handled.
                for (int i = del.Count - 1; i >= 0; i--)
                {
                    ColumnImpl col = del[i].Target as ColumnImpl;
                    del.RemoveAt(i);

                    ColumnImpl.Remove(col);
                }

                // remove all meta information
                for (int i = _info.Count - 1; i >= 0 ; i--)
                {
                    // This ignores case on the parent, like the live-object pass above.
                    if (string.Compare(_info[i].Parent, table, true) == 0)
                        _info.RemoveAt(i);
                }
            }
            // Raised outside the lock so handlers can call back into the catalogue without holding
            // it.
            OnTableDeleted(table);
        }
#endif
        internal class ColumnInfo
        {
            Metadata _meta;
            string _name;
            string _parent;
            string _fullname;
            string _filename;
            string _displayName;
            string _displayType;
            string _operation;
            string _operationFullName;

            string[] _operationColumns;
            string _operationProperties;
            string _source;

            /// <summary>
            /// The parent given here is only used when the name itself is not already qualified.
            /// </summary>
            public ColumnInfo(Metadata meta, string name, string parent, string filename = null,
                string operation = null, string[] operationColumns = null, string operationProperties = null,
                string displayType = null, string source = null)
            {
                _meta = meta;

                var id = new ColumnId(name, parent);
                _name = id.Name;
                _parent = id.Table;
                _fullname = id.FullName;

                // Without an explicit file name, one is derived from the column and table names.
                _filename = string.IsNullOrEmpty(filename) ?
                    ColumnImpl.GetFileName(Meta, _name, _parent) : filename;

                _displayName = _name;
                _displayType = displayType;
                _operation = operation;
                // The caller's array is copied so later changes to it do not alter this entry; an
                // empty array is stored as null, which the equality checks treat as "no columns".
                if (operationColumns != null && operationColumns.Length > 0)
                {
                    _operationColumns = new string[operationColumns.Length];
                    operationColumns.CopyTo(_operationColumns, 0);
                }
                else
                    _operationColumns = null;
                // Unqualified source names are qualified with this column's table: "a" with parent
                // "t" becomes "t.a".
                if (_operationColumns != null)
                    EnsureFullName(_operationColumns, _parent);
                _operationProperties = operationProperties;
                _source = source;
            }

            internal bool IsUpdating
            {
                get;
                private set;
            }

            internal Metadata Meta
            {
                get { return _meta; }
            }

            public string Name
            {
                get { return _name; }
            }

            public string FullName
            {
                get { return _fullname; }
            }

            public string Filename
            {
                get { return _filename; }
            }

            public string DisplayName
            {
                get { return _displayName; }
            }

            public string Parent
            {
                get { return _parent; }
            }

            public string DisplayType
            {
                get { return _displayType; }
                set { _displayType = value; }
            }

            public string Operation
            {
                get { return _operation; }
                set { _operation = value; }
            }
            public string[] OperationColumns
            {
                get { return _operationColumns; }
            }
            public string OperationProperties
            {
                get { return _operationProperties; }
                set { _operationProperties = value; }
            }
            public string Source
            {
                get { return _source; }
                set { _source = value; }
            }
            public string OperationFullName
            {
                get
                {
                    if (!string.IsNullOrEmpty(_operationFullName))
                        return _operationFullName;

                    // Without an explicit full name, a bare operation is assumed to live in the
                    // C1.DataEngine namespace: "Grouping" becomes "C1.DataEngine.Grouping"; a name
                    // already carrying the prefix is left as is.
                    if (!string.IsNullOrEmpty(_operation))
                        return _operation.StartsWith("C1.DataEngine.") ? _operation :
                            "C1.DataEngine." + _operation;

                    return "";
                }
                set { _operationFullName = value; }
            }

            public bool IncrementalSupport()
            {
                if (string.IsNullOrEmpty(_operation))
                    return true;

                // These two operations never support incremental update, whatever their sources.
                if (string.Compare(_operation, "Projection", true) == 0 ||
                    string.Compare(_operation, "IndexValues", true) == 0)
                    return false;

                bool support = true;

                if (_operationColumns != null)
                {
                    for (int i = 0; i < _operationColumns.Length; i++)
                    {
                        // A column that lists itself among its sources is skipped to avoid endless
                        // recursion. A source with no catalogue entry makes the whole column
                        // non-incremental.
                        if (string.Compare(this.FullName, _operationColumns[i], true) != 0)
                        {
                            var info = _meta.GetColumnInfo(_operationColumns[i]);
                            if (info == null || !info.IncrementalSupport())
                                support = false;
                        }
                    }
                }

                return support;
            }

            public ColumnImpl UpdateColumns()
            {
                // Stays true while this column and its sources are being rebuilt.
                IsUpdating = true;
                ColumnImpl res = null;
                if (string.IsNullOrEmpty(this.Operation))
                    res = ColumnImpl.Get(this);
                else if (_operationColumns != null)
                {
                    ColumnImpl[] columns = new ColumnImpl[_operationColumns.Length];
                    for (int i = 0; i < _operationColumns.Length; i++)
                    {
                        // Sources are rebuilt depth-first before this column, so every operation
                        // runs over restored inputs; self-references are skipped.
                        if (string.Compare(this.FullName, _operationColumns[i], true) != 0)
                        {
                            ColumnInfo info = _meta.GetColumnInfo(_operationColumns[i]);
                            if (info != null)
                                columns[i] = info.UpdateColumns();
                        }
                    }

                    if (string.Compare(this.Operation, "Projection", true) == 0)
                    {
                        res = Projection.Deserialize(this).Exec(null, null);
                    }
                    else if (string.Compare(this.Operation, "Grouping", true) == 0)
                    {
                        res = Grouping.Deserialize(this).Exec(Range.Parse(_operationProperties), null);
                    }
                    else if (string.Compare(this.Operation, "IndexValues", true) == 0 ||
                        string.Compare(this.Operation, "IndexOids", true) == 0)
                    {
                        BaseIndex.Deserialize(this).Exec();
                    }
                    else
                    {
                        // Any other operation type is resolved by reflection from
                        // OperationFullName and must deserialize into an IOperation, otherwise
                        // restoring fails with an exception.
                        var method = Utils.GetDeserializeMethod(this.OperationFullName);
                        var operationObj = method.Invoke(null, new object[] { this });
                        IOperation operation = operationObj as IOperation;
                        if (operation == null)
                            throw new Exception("Cannot restore operation: " + Operation);
                        Range range = Range.Parse(_operationProperties);
                        // The properties string carries both an optional range and an optional
                        // filter; the filter is executed first and its result passed to the
                        // operation.
                        Filter2 filter = Filter2.Parse(_meta, _operationProperties);
                        ColumnImpl result = (filter != null) ? filter.Exec(null, null) : null;
                        res = operation.Exec(range, result);
                    }
                }
                IsUpdating = false;
                return res;
            }

            /// <summary>
            /// Copies every field except the owning catalogue and OperationFullName onto this
            /// instance and returns it, so references to the existing entry stay valid. The
            /// operation column array is shared with the given entry, not copied.
            /// </summary>
            public ColumnInfo Update(ColumnInfo info)
            {
                _displayName = info.DisplayName;
                _displayType = info.DisplayType;
                _filename = info.Filename;
                _fullname = info.FullName;
                _name = info.Name;
                _operation = info.Operation;
                _operationColumns = info.OperationColumns;
                _operationProperties = info.OperationProperties;
                _parent = info.Parent;
                _source = info.Source;
                return this;
            }
        }

#region XmlHelpers
#if REPEATED_MEMBER
        private static XmlElement CreateXmlElement(XmlDocument doc, XmlElement parent, string name, string text)
        {
            var res = doc.CreateElement(name);
            parent.AppendChild(res);
            res.InnerText = text;
            return res;
        }
#endif
#endregion

#region Save & Load

#if REPEATED_MEMBER
        public void Save()
        {
            // The log is saved before the catalogue.
            Log.Save();

            // The catalogue file lives in the data directory, or the working directory when none
            // is set.
            string fileName = "metadata.xml";
            if (!string.IsNullOrEmpty(_dataPath))
                fileName = Path.Combine(_dataPath, fileName);

            // avoid creating empty file
            if (_info.Count == 0 && !File.Exists(fileName))
                return;

            // The data path becomes the absolute directory of the file, so stored file names can
            // be written relative to it.
            _dataPath = Path.GetDirectoryName(Path.GetFullPath(fileName));

            XmlDocument doc = new XmlDocument();
            XmlElement columnsElem = doc.CreateElement("columns");
            doc.AppendChild(columnsElem);

            lock (_columns)
            {
                for (int i = 0; i < _info.Count; i++)
                {
                    // Entries without a parent table are not persisted.
                    if (!string.IsNullOrEmpty(_info[i].Parent))
                    {
                        XmlElement columnElem = CreateXmlElement(doc, columnsElem, "column", "");
                        CreateXmlElement(doc, columnElem, "name", _info[i].Name);
                        CreateXmlElement(doc, columnElem, "parent", _info[i].Parent);
                        string rfn = Utils.GetRelativePath(_info[i].Filename, _dataPath);
                        CreateXmlElement(doc, columnElem, "filename", rfn);
                        CreateXmlElement(doc, columnElem, "displayName", _info[i].DisplayName);
                        CreateXmlElement(doc, columnElem, "displayType", _info[i].DisplayType);
                        CreateXmlElement(doc, columnElem, "operation", _info[i].Operation);
                        if (_info[i].OperationColumns != null)
                        {
                            XmlElement operationColumnsElem = CreateXmlElement(doc, columnElem, "operationColumns", "");
                            for (int j = 0; j < _info[i].OperationColumns.Length; j++)
                                CreateXmlElement(doc, operationColumnsElem, "column", _info[i].OperationColumns[j]);
                        }
                        CreateXmlElement(doc, columnElem, "operationProperties", _info[i].OperationProperties);
                        CreateXmlElement(doc, columnElem, "source", _info[i].Source);
                    }
                }
                // The file is written while the lock is held, so the saved catalogue matches one
                // consistent state.
                doc.Save(fileName);
            }
        }
#endif

#if REPEATED_MEMBER
        public void Load()
        {
            string fileName = "metadata.xml";
            if (!string.IsNullOrEmpty(_dataPath))
                fileName = Path.Combine(_dataPath, fileName);

            _dataPath = Path.GetDirectoryName(Path.GetFullPath(fileName));

            if (File.Exists(fileName))
            {
                XmlDocument doc = new XmlDocument();
                // No resolver is set, so the document loads without fetching any external
                // entities.
                doc.XmlResolver = null;
                doc.Load(fileName);

                lock (_columns)
                {
                    foreach (XmlElement colElem in doc.DocumentElement.ChildNodes)
                    {
                        string[] operationColumns = null;
                        XmlElement operationColumnsElem = colElem["operationColumns"];
                        if (operationColumnsElem != null)
                        {
                            operationColumns = new string[operationColumnsElem.ChildNodes.Count];
                            for (int j = 0; j < operationColumnsElem.ChildNodes.Count; j++)
                                operationColumns[j] = operationColumnsElem.ChildNodes[j].InnerText;
                        }
                        // Rooted file names are kept; relative ones are resolved against the data
                        // directory, mirroring Save.
                        string fn = Path.IsPathRooted(colElem["filename"].InnerText) ?
                            colElem["filename"].InnerText :
                            Path.GetFullPath(Path.Combine(_dataPath, colElem["filename"].InnerText));
                        // Missing values load as empty strings rather than null; the empty checks
                        // elsewhere treat both alike.
                        ColumnInfo info = new ColumnInfo(this, colElem["name"].InnerText, colElem["parent"].InnerText, fn,
                            colElem["operation"].InnerText, operationColumns, colElem["operationProperties"].InnerText,
                            colElem["displayType"].InnerText, colElem["source"].InnerText);
                        // Entries are appended without checking for duplicates, so loading into a
                        // non-empty catalogue adds to it.
                        _info.Add(info);
                    }
                }
            }
        }
#endif

#if REPEATED_MEMBER
        public void Clear()
        {
            lock (_columns)
            {
                // remove all object
                WeakReference[] wref = new WeakReference[_columns2.Count];
                // A snapshot of the references is iterated so disposing columns does not enumerate
                // the live dictionary.
                _columns2.Values.CopyTo(wref, 0);
                foreach (WeakReference weak in wref)
                {
                    if (weak.IsAlive)
                    {
                        (weak.Target as ColumnImpl).Dispose();
                    }
                }
                wref = null;
                // remove all meta information
                _info.Clear();
            }
            // A null table name signals that every table was removed.
            OnTableDeleted(null);
        }
#endif

#if REPEATED_MEMBER
        public event TableDeletedEventHandler TableDeleted;
#endif

#if REPEATED_MEMBER
        private void OnTableDeleted(string name)
        {
            // The handler is copied to a local so an unsubscribe between the check and the call
            // cannot leave it null.
            TableDeletedEventHandler handler = this.TableDeleted;
            if (handler != null)
            {
                // The sender is the Metadata type rather than this instance.
                handler(typeof(Metadata), new TableDeletedEventArgs(name));
            }
        }
#endif
#endregion

        #region IDisposable Members

#if REPEATED_MEMBER
        public void Dispose()
        {
            lock (_columns)
            {
                // Live columns are closed rather than disposed, and both reference maps are
                // emptied; the catalogue entries themselves are kept.
                foreach (WeakReference weak in _columns.Values)
                {
                    if (weak.IsAlive)
                    {
                        (weak.Target as ColumnImpl).Close();
                    }
                }
                _columns.Clear();
                _columns2.Clear();
            }
        }
#endif

        #endregion
    }
}
