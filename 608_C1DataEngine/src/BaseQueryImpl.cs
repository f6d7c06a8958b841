using System;
using System.Collections.Generic;

namespace C1.DataEngine
{
    partial class BaseQueryImpl
    {
        internal Metadata Meta { get => _meta; set => _meta = value; }

        /// <summary>
        /// Constructs a query object to execute the operations against the specified table.
        /// </summary>
        /// <param name="table">The metadata of an existing dataset.</param>
        public BaseQueryImpl(TableImpl table) : this(table, null) { }

        /// <summary>
        /// Constructs a query object to execute the operations against the output from a previous query.
        /// </summary>
        public BaseQueryImpl(BaseQueryImpl previous) : this(previous, null) { }

        /// <summary>
        /// Constructs a query object to execute the operations against the specified table.
        /// </summary>
        /// <param name="table">The metadata of an existing dataset.</param>
        public BaseQueryImpl(TableImpl table, string name)
        {
            // The source table is wrapped in an unnamed-parent root query named after the table,
            // so Previous is never null for queries built on a table and column lookups can scope
            // to it.
            BaseQueryImpl pq = null;
            BaseQueryImpl q = new BaseQueryImpl(pq, table.Name);
            // The table is dereferenced here before the null check below, so a null table throws
            // at this line.
            q._initialColumns.AddRange(table.Columns);
            if (table != null) _meta = table.Meta;
            q.Meta = _meta;
            _previous = q;
            // An empty or null name gets a new GUID, so two unnamed queries never share a result
            // scope.
            _name = string.IsNullOrEmpty(name) ? Guid.NewGuid().ToString() : name;
            _initialColumns.AddRange(table.Columns);
        }

        /// <summary>
        /// Constructs a query object to execute the operations against the output from a previous query.
        /// </summary>
        public BaseQueryImpl(BaseQueryImpl previous, string name)
        {
            if (previous != null) _meta = previous.Meta;
            _name = string.IsNullOrEmpty(name) ? Guid.NewGuid().ToString() : name;
            _previous = previous;
        }

        public string Name { get => _name; }

        public BaseQueryImpl Previous { get => _previous; }

        /// <summary>
        /// Each call re-runs the whole chain of previous queries; the output list is only filled
        /// from the inputs the first time, so columns chosen earlier are kept.
        /// </summary>
        public virtual ColumnImpl[] Execute()
        {
            if(_previous != null) _initialColumns = new List<ColumnImpl>(_previous.Execute());
            if(_columns == null){
                _columns = new List<ColumnImpl>();
                _columns.AddRange(_initialColumns);
            }
            return _columns.ToArray();
        }

        /// <summary>
        /// Define which columns to copy to the output. Pass no columns to copy all columns from the output of the previous operation.
        /// </summary>
        public void AddColumns(params string [] columns)
        {
            // Names that match no input column are skipped silently, and a column named twice is
            // added once.
            foreach(string n in columns){
                ColumnImpl c = GetColumn(_initialColumns, n);
                if(c != null){
                    if(_columns == null) _columns = new List<ColumnImpl>();
                    if(!_columns.Contains(c)) _columns.Add(c);
                }
            }
        }

        public void RemoveColumns(params string [] columns)
        {
            // Calling this before anything was defined first copies all inputs, then removes the
            // names passed from that copy.
            if(_columns == null){
                if(_previous != null && _initialColumns.Count == 0) _initialColumns = new List<ColumnImpl>(_previous.Execute());
                _columns = new List<ColumnImpl>();
                // Compute only if nothing was defined yet
                _columns.AddRange(_initialColumns);
            }
            foreach(string n in columns){
                ColumnImpl c = GetColumn(_columns, n);
                if(c != null) _columns.Remove(c);
            }
        }
        
        public ColumnImpl GetColumn(string name)
        {
            if(_columns != null) return GetColumn(_columns, name);
            else return GetColumn(_initialColumns, name);
        }

        /// <summary>
        /// A name like "T.Col" matches only a column of table T; a bare name returns the first
        /// column with that name from any table.
        /// </summary>
        private static ColumnImpl GetColumn(List<ColumnImpl> columns, string name)
        {
            string [] c = name.Split('.');
            string table = c.Length > 1 ? c[0] : null;
            string namePart = c.Length > 1 ? c[1] : c[0];
            foreach(ColumnImpl i in columns){
                if(!string.IsNullOrEmpty(table)){
                    if(i.Table != null && i.Table == table && i.Name == namePart) return i;
                }else{
                    if(i.Name == namePart) return i;
                }
            }
            return null;
        }
    }
}
