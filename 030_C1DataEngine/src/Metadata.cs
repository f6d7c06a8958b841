/*
 * Keeps one process-wide list of records, each describing a stored column: its table, its storage
 * file and, for derived columns, the operation, source columns and properties that produced it.
 * Add and AddVirtual register or merge records, the Find methods turn records into Column objects
 * through Column.Get, and UpdateColumns replays recorded operations to rebuild a column from its
 * sources. Save writes the list to metadata.xml with filenames relative to that folder, and Load
 * reads them back by appending. Most access locks the list; the lock is reentrant, so the public
 * helpers call one another while holding it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.DataEngine;
using C1.DataEngine.Interfaces;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Reflection;

namespace C1.DataEngine
{
    static class Metadata
    {
        /// <summary>
        /// One column record; derived columns point at source columns through full names in
        /// OperationColumns.
        /// </summary>
        internal class ColumnInfo
        {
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

            public ColumnInfo(string name, string parent, string filename = null, string operation = null, string[] operationColumns = null, string operationProperties = null, string displayType = null, string source = null)
            {
                // ColumnId splits or qualifies the name, so Name, Parent and FullName all come
                // from it rather than from the raw arguments.
                var id = new ColumnId(name, parent);
                _name = id.Name;
                _parent = id.Table;
                _fullname = id.FullName;
                // With no filename given, the storage file is derived from name and table;
                // AddVirtual passes another column's file to share it.
                _filename = string.IsNullOrEmpty(filename) ? Column.GetFileName(_name, _parent) : filename;
                _displayName = _name;
                _displayType = displayType;
                _operation = operation;
                _operationColumns = operationColumns;
                if (_operationColumns != null)
                {
                    // Qualifies bare source names with this column's table, and does it in place,
                    // so the caller's array is changed too.
                    EnsureFullName(_operationColumns, _parent);
                }
                _operationProperties = operationProperties;
                _source = source;
            }

            public string Name { get { return _name; } }
            public string FullName { get { return _fullname; } }
            public string Filename { get { return _filename; } }
            public string DisplayName { get { return _displayName; } }
            public string Parent { get { return _parent; } }
            public string DisplayType { get { return _displayType; } set { _displayType = value; } }
            public string Operation { get { return _operation; } set { _operation = value; } }
            public string[] OperationColumns { get { return _operationColumns; } }
            public string OperationProperties { get { return _operationProperties; } set { _operationProperties = value; } }
            public string Source { get { return _source; } set { _source = value; } }
            public string OperationFullName
            {
                get
                {
                    // An explicitly set value (Add(IOperation) sets the runtime type name) wins
                    // over the derived one.
                    if (!string.IsNullOrEmpty(_operationFullName))
                    {
                        return _operationFullName;
                    }

                    if (!string.IsNullOrEmpty(_operation))
                    {
                        // Temporary hack to resolve operations in ExcelAddIn
                        if(!_operation.StartsWith("C1.DataEngine."))
                            return "C1.DataEngine." + _operation;
                        return _operation;
                    }

                    return "";
                }

                set { _operationFullName = value; }
            }

            /// <summary>
            /// Recursive check over the chain of source records: raw columns say yes, Projection
            /// and IndexValues say no, and any other operation says yes only if every other source
            /// exists and supports it too.
            /// </summary>
            public bool IncrementalSupport()
            {
                if (string.IsNullOrEmpty(_operation))
                {
                    return true;
                }

                if (string.Compare(_operation, "Projection", true) == 0 ||
                    string.Compare(_operation, "IndexValues", true) == 0)
                    return false;

                bool result = true;

                if (_operationColumns != null)
                {
                    for (int i = 0; i < _operationColumns.Length; i++)
                    {
                        // A column listed as its own source is skipped, so it does not recurse
                        // into itself.
                        if(string.Compare(FullName, _operationColumns[i], true) != 0)
                        {
                            var source = GetColumnInfo(_operationColumns[i]);
                            if (source == null || !source.IncrementalSupport())
                                result = false;
                        }
                    }
                }

                return result;
            }

            /// <summary>
            /// Rebuilds this column by first rebuilding each source record and then running this
            /// record's operation again.
            /// </summary>
            public Column UpdateColumns()
            {
                if (string.IsNullOrEmpty(_operation))
                {
                    // A raw column has nothing to replay; it is just opened from its record.
                    return Column.Get(this);
                }

                // A derived record with no source list is not replayed and yields null.
                if (_operationColumns != null)
                {
                    var newColumns = new Column[_operationColumns.Length];
                    for (int i = 0; i < _operationColumns.Length; i++)
                    {
                        // Don't update this column if it is the parent
                        if (string.Compare(FullName, _operationColumns[i], true) != 0)
                        {
                            var source = GetColumnInfo(_operationColumns[i]);
                            if (source != null)
                            {
                                newColumns[i] = source.UpdateColumns();
                            }
                        }
                    }

                    // find corresponding constructor
                    if (string.Compare(_operation, "Projection", true) == 0)
                    {
                        // Projection and Grouping are deserialized directly; Grouping reads its
                        // Range from the properties text.
                        return Projection.Deserialize(this).Exec(null, null);
                    }
                    else if (string.Compare(_operation, "Grouping", true) == 0)
                    {
                        return Grouping.Deserialize(this).Exec(Range.Parse(_operationProperties), null);
                    }
                    else
                    {
                        if (string.Compare(_operation, "IndexValues", true) == 0 || string.Compare(_operation, "IndexOids", true) == 0)
                        {
                            // Index operations rebuild their index but return no column, so the
                            // method ends with null for them.
                            BaseIndex.Deserialize(this).Exec();
                        }
                        else
                        {
                            // Any other operation is found by reflection through OperationFullName
                            // and its static Deserialize method is called with this record.
                            var result = Utils.GetDeserializeMethod(OperationFullName).Invoke(null, new object[]{ this });
                            var op = result as IOperation;
                            if (op == null)
                                throw new Exception("Cannot restore operation: " + _operation);

                            // The same properties text is parsed for both an optional range and an
                            // optional filter; the filter is run first and its result column is
                            // passed to the operation.
                            var range = Range.Parse(_operationProperties);
                            var filter = Filter2.Parse(_operationProperties);
                            var filterCol = filter == null ? null : filter.Exec(null, null);

                            return op.Exec(range, filterCol);
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Overwrites this record's fields in place and returns this, so the instance already
            /// in the list keeps its place and references to it stay valid; OperationFullName is
            /// not copied.
            /// </summary>
            public Metadata.ColumnInfo Update(Metadata.ColumnInfo info)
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

        /// <summary>
        /// Shared by the whole process and guarded by locking on the list itself.
        /// </summary>
        static List<ColumnInfo> _info = new List<ColumnInfo>();

        public static List<ColumnInfo> Columns { get { return _info; } }

        /// <summary>
        /// Matches by full name ignoring case; only when fullname is empty does it fall back to the
        /// same operation and exactly the same source list. Returns -1 when nothing matches.
        /// </summary>
        static int FindInfo(string fullname, string operation, string[] operationColumns)
        {
            lock (_info)
            {
                for (int i = 0; i < _info.Count; i++)
                {
                    if (string.Compare(_info[i].FullName, fullname, true) == 0 ||
                        string.IsNullOrEmpty(fullname) &&
                        string.Compare(_info[i].Operation, operation, true) == 0 &&
                        equalArray(_info[i].OperationColumns, operationColumns))
                        return i;
                }
            }
            return -1;
        }

        static int FindInfo(string operation, string[] operationColumns, string operationProperties)
        {
            lock (_info)
            {
                for (int i = 0; i < _info.Count; i++)
                {
                    // Operation and properties compare ignoring case, source names compare
                    // exactly; null and empty properties count as equal.
                    if (string.Compare(_info[i].Operation, operation, true) == 0 &&
                        equalArray(_info[i].OperationColumns, operationColumns) &&
                        stringCompare(_info[i].OperationProperties, operationProperties, true) == 0)
                        return i;
                }
            }
            return -1;
        }

        static int FindInfo(string operation, string[] operationColumns)
        {
            lock (_info)
            {
                for (int i = 0; i < _info.Count; i++)
                {
                    if (string.Compare(_info[i].Operation, operation, true) == 0 &&
                        equalArray(_info[i].OperationColumns, operationColumns))
                        return i;
                }
            }
            return -1;
        }

        static int FindInfo(string fullname)
        {
            lock (_info)
            {
                for (int i = 0; i < _info.Count; i++)
                {
                    if (string.Compare(_info[i].FullName, fullname, true) == 0)
                        return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Each lookup returns the first record in list order that matches, or null.
        /// </summary>
        public static ColumnInfo GetColumnInfo(string fullname)
        {
            lock (_info)
            {
                var index = FindInfo(fullname);
                return index != -1 ? _info[index] : null;
            }
        }

        public static ColumnInfo GetColumnInfo(string operation, string[] operationColumns)
        {
            lock (_info)
            {
                var index = FindInfo(operation, operationColumns);
                return index != -1 ? _info[index] : null;
            }
        }

        public static ColumnInfo GetColumnInfo(string operation, string[] operationColumns, string operationProperties)
        {
            lock (_info)
            {
                var index = FindInfo(operation, operationColumns, operationProperties);
                return index != -1 ? _info[index] : null;
            }
        }

        /// <summary>
        /// Looks up by the operation's name, its source columns and its properties together.
        /// </summary>
        public static ColumnInfo GetColumnInfo(IOperation operation)
        {
            return GetColumnInfo(operation.GetName(), operation.GetColumns(), operation.GetProperties());
        }

        public static ColumnInfo[] GetColumnInfoByFilename(string filename)
        {
            lock (_info)
            {
                // Find all Columns with the given filename.  Could be more than one; e.g. AddMissingColumn + AddEmptyColumn + AppendRow(Empty).
                var result = new List<ColumnInfo>();
                for (int i = 0; i < _info.Count; i++)
                {
                    if (string.Compare(_info[i].Filename, filename, true) == 0)
                        result.Add(_info[i]);
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// A null column registers nothing and returns null.
        /// </summary>
        public static ColumnInfo Add(Column column, string operation, string[] operationColumns, string operationProperties, string source)
        {
            if(column == null)
            {
                return null;
            }

            return Add(column.Name, column.Table, operation, operationColumns, operationProperties, column.DisplayType.FullName, source);
        }
        public static ColumnInfo Add(string name, string parent, string operation, string[] operationColumns, string operationProperties, string displayType, string source)
        {
            // Built first so the name is qualified and the lookup uses the same full name that
            // would be stored.
            var info = new ColumnInfo(name, parent, null, operation, operationColumns, operationProperties, displayType, source);

            lock (_info)
            {
                var index = FindInfo(info.FullName, operation, operationColumns);
                // No record with this full name yet, so the new one is stored as is.
                if (index == -1)
                {
                    // Create a new column
                    _info.Add(info);
                    return info;
                }

                // Check if this is a candidate for incremental update
                if (string.IsNullOrEmpty(_info[index].Operation) || // Virtual column
                    string.IsNullOrEmpty(operation) || // Raw column
                    ((stringCompare(_info[index].Operation, operation, true) == 0) && equalArray(_info[index].OperationColumns, operationColumns)) ||
                    FindByFullname(_info[index].FullName) == null)
                {
                    // Update Metadata
                    return _info[index].Update(info);
                }

                // This is an incremental update: create a temporary virtual column
                return AddVirtual(Column.GenerateName(), parent, _info[index].Filename, operation, operationColumns, operationProperties, displayType, source);
            }
        }

        public static ColumnInfo Add(IOperation operation)
        {
            // The result column name is passed with a null table, so ColumnId decides the table
            // from the name itself.
            var info = Add(operation.GetResultColumn(), null, operation.GetName(), operation.GetColumns(), operation.GetProperties(), 
                operation.GetResultDisplayType().FullName, operation.GetSource());

            // Lets OperationFullName resolve the exact type later when UpdateColumns replays this
            // operation.
            info.OperationFullName = operation.GetType().FullName;
            return info;
        }

        /// <summary>
        /// Registers a record that points at an existing storage file, usually one owned by another
        /// column. Unlike Add it does not check whether an existing record can be extended.
        /// </summary>
        public static ColumnInfo AddVirtual(string name, string parent, string filename, string operation, string[] operationColumns, string operationProperties, string displayType, string source)
        {
            if (string.IsNullOrEmpty(name))
            {
                // A blank name gets a generated one so each record has its own full name.
                name = Column.GenerateName();
            }

            var info = new ColumnInfo(name, parent, filename, operation, operationColumns, operationProperties, displayType, source);

            lock (_info)
            {
                // A record with the same full name is merged in place; otherwise the new one is
                // appended.
                var index = FindInfo(info.FullName, operation, operationColumns);
                if (index == -1)
                {
                    _info.Add(info);
                }
                else
                {
                    // Update Metadata
                    info = _info[index].Update(info);
                }
            }

            return info;
        }

        // The source of a Join can be a column whose Metadata has been replaced (Filename), so
        // we need to update Column.Source (InfoIndex). This situation may also happen with other
        // operations with multiple source columns.
        public static Column PrepareOperation(IOperation operation)
        {
            // Looks for an earlier column made by the same operation with the same sources and
            // properties; null means it must be computed.
            var source = Find(operation);
            if (source != null)
            {
                // If the operation returns an existing column, then just copy over
                var existing = FindByFullname(operation.GetResultColumn());
                // When the result name already belongs to a different column, the cached data is
                // copied into it and that column is returned instead.
                if (existing != null && source != existing)
                {
                    source.CopyTo(existing);
                    return existing;
                }

                // We need a virtual column as in incremental operations
                if (!string.IsNullOrEmpty(operation.GetResultColumn()))
                {
                    AddVirtual(operation.GetResultColumn(), null, source.Filename, operation.GetName(), operation.GetColumns(), 
                        operation.GetProperties(), operation.GetResultDisplayType().FullName, source.Info.Source);
                }
            }
            return source;
        }

        // Helpers
        internal static void EnsureFullName(string[] names, string parent)
        {
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = EnsureFullName(names[i], parent);
            }
        }

        internal static string EnsureFullName(string name, string parent)
        {
            // A name with no dot gets the table in front, e.g. "Price" with parent "Sales" becomes
            // "Sales.Price"; a name with a dot is left as is.
            if (name.IndexOf(".") == -1)
            {
                name = string.Format("{0}.{1}", parent, name);
            }
            return name;
        }

        static bool MatchStrings(string info, string template)
        {
            // An empty template matches any value; otherwise the match is exact and
            // case-sensitive.
            return string.IsNullOrEmpty(template) || info == template;
        }

        static bool Match(ColumnInfo info, ColumnInfo template)
        {
            // template of null matches everything
            return MatchStrings(info.Name, template.Name);
        }

        static bool equalArray(string[] x, string[] y)
        {
            // Two null arrays are equal; elements compare ordinally and in order, so {"A","B"}
            // does not equal {"B","A"}.
            if (x == null && y == null)
                return true;

            if (x == null || y == null || x.Length != y.Length)
                return false;

            for (int i = 0; i < x.Length; i++)
                if (x[i] != y[i])
                    return false;

            return true;
        }

        /// <summary>
        /// True when y is a prefix of x, e.g. {"A","B","C"} against {"A","B"}. False when x is not
        /// null and y is null.
        /// </summary>
        static bool subArray(string[] x, string[] y)
        {
            if (x == null && y == null)
                return true;

            if (x == null || y == null || x.Length < y.Length)
                return false;

            for (int i = 0; i < y.Length; i++)
                if (x[i] != y[i])
                    return false;

            return true;
        }

        /// <summary>
        /// Null and empty count as the same value, which lines up records read back by Load, where
        /// empty elements give empty strings, with records built in memory.
        /// </summary>
        static int stringCompare(string x, string y, bool ignoreCase = false)
        {
            if (string.IsNullOrEmpty(x) && string.IsNullOrEmpty(y))
                return 0;

            return string.Compare(x, y, ignoreCase);
        }

        /// <summary>
        /// Resolves a column name against a query: a qualified name "T.C" is looked up as is, a
        /// bare name is qualified with the query's name (or an empty table without a query).
        /// </summary>
        public static Column Find(string name, BaseQuery query = null, bool lookInPrevious = true)
        {
            var table = query != null ? query.Name : "";
            var id = new ColumnId(name);
            var hasTable = !string.IsNullOrEmpty(id.Table);
            // hasTable is taken from the unqualified parse, so a name that names its own table
            // keeps it and the query name is ignored.
            id = new ColumnId(name, table);
            if (hasTable)
            {
                table = id.Table;
                name = id.Name;
            }

            lock (_info)
            {
                var column = FindByFullname(id.FullName);
                if (column != null)
                {
                    return column;
                }

                if (!hasTable)
                {
                    // A bare name not found here is searched again in the previous query, and in
                    // that call further back again, since the recursive call keeps lookInPrevious
                    // at its default.
                    if (lookInPrevious && query != null && query.Previous != null)
                    {
                        column = Find(name, query.Previous);
                        // For a join, a name not found through Previous is looked up in the inner
                        // query of the join link.
                        if (column == null && query is JoinQuery)
                        {
                            // This is the best we can do: the column exists in a nested query (Join)
                            return Find(name, ((JoinQuery)query).Link.InnerQuery);
                        }
                        return column;
                    }
                }

                // Failed
                return null;
            }
        }

        /// <summary>
        /// Exact lookup by operation, sources and properties, turned into a Column through
        /// Column.Get.
        /// </summary>
        public static Column Find(string operation, string[] operationColumns, string operationProperties)
        {
            lock (_info)
            {
                var info = GetColumnInfo(operation, operationColumns, operationProperties);
                return info != null ? Column.Get(info) : null;
            }
        }

        // Search in Metadata for columns created with the same operation and same operationColumns (not mutually exclusive),
        // but possibly different operationProperties.  If found, Column Update should be incremental.
        public static Column Find(string operation, string[] operationColumns, bool subOperation = false)
        {
            lock (_info)
            {
                ColumnInfo info = null;
                for (int i = 0; i < _info.Count; i++)
                {
                    var item = _info[i];
                    // Unlike the other lookups, the operation name here compares case-sensitively,
                    // and the first record in list order wins.
                    if (operation == item.Operation)
                    {
                        // If the sub operation optimization is enabled then we require only that
                        // operationColumns of the new operation be a contained in the cached operation,
                        // otherwise operationColumns must match exactly.
                        if (subOperation ? subArray(item.OperationColumns, operationColumns) : equalArray(operationColumns, item.OperationColumns))
                        {
                            info = item;
                            break;
                        }
                    }
                }
                return info != null ? Column.Get(info) : null;
            }
        }

        public static Column FindByFullname(string fullname)
        {
            lock (_info)
            {
                var info = GetColumnInfo(fullname);
                return info != null ? Column.Get(info) : null;
            }
        }

        public static Column Find(IOperation operation)
        {
            return Find(operation.GetName(), operation.GetColumns(), operation.GetProperties());
        }

        /// <summary>
        /// Builds a table from the raw records (no operation) whose Parent equals name ignoring
        /// case, skipping any record Column.Get cannot open.
        /// </summary>
        internal static Table FindTable(string name)
        {
            lock (_info)
            {
                var table = new Table(name);
                for (int i = 0; i < _info.Count; i++)
                {
                    if (string.IsNullOrEmpty(_info[i].Operation) && stringCompare(_info[i].Parent, name, true) == 0)
                    {
                        var col = Column.Get(_info[i]);
                        if (col != null)
                        {
                            table.AddColumn(col);
                        }
                    }

                }
                return table;
            }
        }

        // Remove single Column from Metadata.
        public static void Remove(Column column)
        {
            lock (_info)
            {
                // Only the first record with this full name is removed.
                var index = FindInfo(column.FullName);
                if (index != -1)
                {
                    _info.RemoveAt(index);
                }
            }
        }

        // Remove all Columns from the given Table from Metadata.
        public static void RemoveTable(string table)
        {
            lock (_info)
            {
                // Walks backwards so RemoveAt does not shift records not yet checked; Parent is
                // compared case-sensitively here.
                for (int i = _info.Count - 1; i >= 0; i--)
                {
                    if (_info[i].Parent == table)
                    {
                        _info.RemoveAt(i);
                    }
                }
            }
        }

        static XmlElement CreateXmlElement(XmlDocument doc, XmlElement parent, string name, string text)
        {
            var result = doc.CreateElement(name);
            parent.AppendChild(result);
            result.InnerText = text;
            return result;
        }

        public static void Save()
        {
            Save(null);
        }
        public static void Save(string path)
        {
            // The log is flushed first, even when there is no metadata to write.
            Log.Save();

            // With an empty list nothing is written, so an existing metadata.xml is left as it
            // was.
            if (_info.Count == 0)
            {
                return;
            }

            // The file is always metadata.xml, in path or in the current directory; path becomes
            // the absolute folder that stored filenames are made relative to.
            var filename = "metadata.xml";
            if (string.IsNullOrEmpty(path))
            {
                path = Path.GetDirectoryName(Path.GetFullPath(filename));
            }
            else
            {
                filename = Path.Combine(path, filename);
                path = Path.GetDirectoryName(Path.GetFullPath(filename));
            }

            var doc = new XmlDocument();
            var columns = doc.CreateElement("columns");
            doc.AppendChild(columns);
            lock (_info)
            {
                for (int i = 0; i < _info.Count; i++)
                {
                    // Records without a parent table are not saved.
                    if (!string.IsNullOrEmpty(_info[i].Parent))
                    {
                        var c = CreateXmlElement(doc, columns, "column", "");
                        CreateXmlElement(doc, c, "name", _info[i].Name);
                        CreateXmlElement(doc, c, "parent", _info[i].Parent);
                        // Storage files are written relative to the metadata folder, so the folder
                        // can be moved along with its data files.
                        var filename2 = Utils.GetRelativePath(_info[i].Filename, path);
                        CreateXmlElement(doc, c, "filename", filename2);
                        CreateXmlElement(doc, c, "displayName", _info[i].DisplayName);
                        CreateXmlElement(doc, c, "displayType", _info[i].DisplayType);
                        CreateXmlElement(doc, c, "operation", _info[i].Operation);
                        if (_info[i].OperationColumns != null)
                        {
                            // Source names are nested as one column element each, in order;
                            // records with no sources get no operationColumns element, which Load
                            // reads back as null.
                            var opColumns = CreateXmlElement(doc, c, "operationColumns", "");
                            for (int j = 0; j < _info[i].OperationColumns.Length; j++)
                            {
                                CreateXmlElement(doc, opColumns, "column", _info[i].OperationColumns[j]);
                            }
                        }
                        CreateXmlElement(doc, c, "operationProperties", _info[i].OperationProperties);
                        CreateXmlElement(doc, c, "source", _info[i].Source);
                    }
                }
            }
            doc.Save(filename);
        }
        public static void Load()
        {
            Load(null);
        }
        public static void Load(string path)
        {
            string filename = "metadata.xml";
            if (string.IsNullOrEmpty(path))
            {
                path = Path.GetDirectoryName(Path.GetFullPath(filename));
            }
            else
            {
                filename = Path.Combine(path, filename);
                path = Path.GetDirectoryName(Path.GetFullPath(filename));
            }
            // A missing file loads nothing and leaves the list unchanged.
            if (File.Exists(filename))
            {
                var doc = new XmlDocument();
                // With no resolver, external entities and DTDs are not fetched while parsing.
                doc.XmlResolver = null;
                doc.Load(filename);
                lock (_info)
                {
                    foreach (XmlElement columnNode in doc.DocumentElement.ChildNodes)
                    {
                        // Stays null when the element is absent, matching a record saved without
                        // sources.
                        string[] opargs = null;
                        var opcolumns = columnNode["operationColumns"];
                        if (opcolumns != null)
                        {
                            opargs = new string[opcolumns.ChildNodes.Count];
                            for (int i = 0; i < opcolumns.ChildNodes.Count; i++)
                            {
                                opargs[i] = opcolumns.ChildNodes[i].InnerText;
                            }
                        }
                        // Relative filenames are resolved against the folder of metadata.xml,
                        // undoing what Save wrote; rooted paths are kept.
                        var filename2 = Path.IsPathRooted(columnNode["filename"].InnerText) ? columnNode["filename"].InnerText : Path.GetFullPath(Path.Combine(path, columnNode["filename"].InnerText));
                        // Every column element needs name, parent, filename, operation,
                        // operationProperties, displayType and source children; empty ones come
                        // back as empty strings rather than null.
                        var info = new ColumnInfo(
                            columnNode["name"].InnerText,
                            columnNode["parent"].InnerText,
                            filename2,
                            columnNode["operation"].InnerText,
                            opargs,
                            columnNode["operationProperties"].InnerText,
                            columnNode["displayType"].InnerText,
                            columnNode["source"].InnerText
                            );
                        // Records are appended without a duplicate check, so loading twice without
                        // Clear repeats every record.
                        _info.Add(info);
                    }
                }
            }
        }

        public static void Clear()
        {
            // Drops all records; storage files on disk are not touched.
            _info.Clear();
        } 

    }
}
