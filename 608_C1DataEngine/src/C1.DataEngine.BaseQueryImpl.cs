using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataEngine
{
    // In the new design there are multiple query paths; this class encapsulates the
    // functionality they have in common.
    internal partial class BaseQueryImpl
    {
#if REPEATED_MEMBER
        public BaseQueryImpl(TableImpl table) : this(table, null) { }
#endif
#if REPEATED_MEMBER
        public BaseQueryImpl(BaseQueryImpl previous) : this(previous, null) { }
#endif

#if REPEATED_MEMBER
        public BaseQueryImpl(TableImpl table, string name)
        {
            // The table becomes a synthetic previous query named after the table, so Execute
            // always has a previous step to read columns from.
            BaseQueryImpl baseQuery = new BaseQueryImpl((BaseQueryImpl)null, table.Name);
            baseQuery._initialColumns.AddRange(table.Columns);
            // The null check comes after table.Name and table.Columns are already read, so a null
            // table throws before reaching it.
            if (table != null) _meta = table.Meta;
            baseQuery.Meta = _meta;
            _previous = baseQuery;
            // An empty or null name gets a fresh Guid, so two unnamed queries never share a name.
            _name =  string.IsNullOrEmpty(name) ? Guid.NewGuid().ToString() : name;
            _initialColumns.AddRange(table.Columns);
        }
#endif

#if REPEATED_MEMBER
        public BaseQueryImpl(BaseQueryImpl previous, string name)
        {
            if (previous != null) _meta = previous.Meta;
            _name = string.IsNullOrEmpty(name) ? Guid.NewGuid().ToString() : name;
            _previous = previous;
        }
#endif
#if REPEATED_MEMBER
        public string Name
        {
            get { return _name; }
        }
#endif

        protected List<ColumnImpl> _initialColumns = new List<ColumnImpl>();
#if REPEATED_MEMBER
        internal Metadata Meta
        {
            get { return _meta; }
            set { _meta = value; }
        }
#endif
        
#if REPEATED_MEMBER
        public BaseQueryImpl Previous
        {
            get { return _previous; }
        }
#endif

#if REPEATED_MEMBER
        public virtual ColumnImpl[] Execute()
        {
            // Every Execute re-runs the whole chain of previous queries and replaces the initial
            // columns with their result.
            if (_previous != null) _initialColumns = new List<ColumnImpl>(_previous.Execute());
            // Columns picked by AddColumns or RemoveColumns before Execute are kept; otherwise
            // every initial column passes through.
            if (_columns == null)
            {
                _columns = new List<ColumnImpl>();
                _columns.AddRange(_initialColumns);
            }
            return _columns.ToArray();
        }
#endif

        /// <summary>
        /// Names that match no initial column are ignored, and a column already kept is not added
        /// twice.
        /// </summary>
#if REPEATED_MEMBER
        public void AddColumns(params string[] columns)
        {
            foreach (var column in columns)
            {
                ColumnImpl col = GetColumn(_initialColumns, column);
                if (col != null)
                {
                    if (_columns == null) _columns = new List<ColumnImpl>();
                    if (!_columns.Contains(col)) _columns.Add(col);
                }
            }
        }
#endif

#if REPEATED_MEMBER
        public void RemoveColumns(params string[] columns)
        {
            // Removing starts from the full initial list, so RemoveColumns alone means "all but
            // these".
            if (_columns == null)
            {
                if (_previous != null && _initialColumns.Count == 0) _initialColumns = new List<ColumnImpl>(_previous.Execute());
                _columns = new List<ColumnImpl>();
                _columns.AddRange(_initialColumns);
            }
            foreach (var column in columns)
            {
                ColumnImpl col = GetColumn(_columns, column);
                if (col != null) _columns.Remove(col);
            }
            
        }
#endif

#if REPEATED_MEMBER
        public ColumnImpl GetColumn(string name)
        {
            if (_columns != null) return GetColumn(_columns, name);
            return GetColumn(_initialColumns, name);
        }
#endif

        /// <summary>
        /// A name of the form "table.column" must match both parts; a plain name matches the first
        /// column with that name in any table. Only the first two dot-separated parts are used.
        /// </summary>
#if REPEATED_MEMBER
        private static ColumnImpl GetColumn(List<ColumnImpl> columns, string name)
        {
            string[] tokens = name.Split('.');
            string tableName = tokens.Length > 1 ? tokens[0] : null;
            string col = tokens.Length > 1 ? tokens[1] : tokens[0];

            foreach (ColumnImpl c in columns)
            {
                if (!string.IsNullOrEmpty(tableName))
                {
                    if ((c.Table != null) && (c.Table == tableName) && (c.Name == col)) return c;
                }
                else
                {
                    if (c.Name == col) return c;
                }
            }
            return null;
        }
#endif
    }
}
