using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataEngine
{
    /// <summary>
    /// Non-destructive column-based pipeline
    /// </summary>
    internal class TableView2
    {

        #region Properties

        /// <summary>
        /// Each view is identified by this string, and its own output columns are qualified with it
        /// as their table name.
        /// </summary>
        public string Name { get { return _guid; } }
        internal Metadata Metadata { get { return this._meta; } set { this._meta = value; } }

        public TableView2 Parent { get { return _parent; } }
        #endregion

        #region Constructors

        /// <summary>
        /// Creates relation with a table
        /// </summary>
        /// <param name="table">Table</param>
        public TableView2(TableImpl table) : this(table, null) { }

        /// <summary>
        /// Cretates relation with another pipeline
        /// </summary>
        /// <param name="pipeline">Other pipeline</param>
        public TableView2(TableView2 pipeline) : this(pipeline, null) { }


        /// <summary>
        /// Creates relation with a table and explicit guid. Used in serialization
        /// </summary>
        /// <param name="table">table</param>
        /// <param name="guid">pipeline guid</param>
        public TableView2(TableImpl table, string guid)
        {
            // The table is wrapped in an unparented root view named after the table, so
            // Metadata.Find can resolve column names against it as this view's Parent.
            TableView2 tablePipeline = new TableView2((TableView2)null, table.Name);
            tablePipeline._parentColumns.AddRange(table.Columns);
            // table has already been dereferenced above, so a null table fails before this check
            // is reached.
            if (table != null)
            {
                this._meta = table.Meta;
            }
            tablePipeline._meta = this._meta;
            _parent = tablePipeline;
            // A null or empty guid gets a fresh one, so every view has a distinct name unless one
            // is passed in for serialization.
            _guid = string.IsNullOrEmpty(guid) ? System.Guid.NewGuid().ToString() : guid;
            _parentColumns.AddRange(table.Columns);
        }



        /// <summary>
        /// Creates relation with another pipeline and explicit guid. Used in serialization
        /// </summary>
        /// <param name="pipeline">table</param>
        /// <param name="guid">pipeline guid</param>
        public TableView2(TableView2 pipeline, string guid)
        {
            if (pipeline != null)
            {
                this._meta = pipeline._meta;
            }
            // Passing a null pipeline leaves _meta unset and makes this a root view with no parent
            // to resolve.
            _guid = string.IsNullOrEmpty(guid) ? System.Guid.NewGuid().ToString() : guid;
            _parent = pipeline;
        }


        #endregion

        /// <summary>
        /// Resolution runs from the root down: each call re-reads the parent's columns and then
        /// applies this view's own choice of columns.
        /// </summary>
        public virtual ColumnImpl[] Resolve()
        {
            if (_parent != null)
            {
                _parentColumns = new List<ColumnImpl>(_parent.Resolve());
            }

            //Applied thurough Include/Exclude only
            if (_selectedColumns == null)
            {
                // No Include or Exclude was made, so every parent column passes through.
                return _parentColumns.ToArray();
            }

            return _selectedColumns.ToArray();
        }

        /// <summary>
        /// Names not found among the parent columns are skipped without error, and repeated names
        /// are added only once. The columns keep the order in which they were included.
        /// </summary>
        public void Include(params string[] names)
        {
            if (_parent != null)
            {
                _parentColumns = new List<ColumnImpl>(_parent.Resolve());
            }
            foreach (string name in names)
            {
                ColumnImpl column = FindByName(_parentColumns, name);
                if (column != null)
                {
                    if (_selectedColumns == null)
                    {
                        _selectedColumns = new List<ColumnImpl>();
                    }

                    if (!_selectedColumns.Contains(column))
                    {
                        _selectedColumns.Add(column);
                    }
                }
            }
        }


        /// <summary>
        /// Exclude starts from all parent columns when nothing has been selected yet, so Exclude
        /// alone means "everything except these".
        /// </summary>
        public void Exclude(params string[] names)
        {
            if (_selectedColumns == null)
            {
                _selectedColumns = new List<ColumnImpl>();
                _selectedColumns.AddRange(_parentColumns);
            }

            foreach (string name in names)
            {
                ColumnImpl column = FindByName(_selectedColumns, name);
                if (column != null)
                {
                    _selectedColumns.Remove(column);
                }
            }
        }

        /// <summary>
        /// Before any Include or Exclude this looks in the parent columns; afterwards it looks only
        /// in the selected ones.
        /// </summary>
        public ColumnImpl Find(string name)
        {
            if (_selectedColumns != null)
            {
                return FindByName(_selectedColumns, name);
            }
            return FindByName(_parentColumns, name);
        }


        /// <summary>
        /// Looks in columns for the column by name. Returns the first match or null
        /// </summary>
        /// <param name="columns"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        private static ColumnImpl FindByName(List<ColumnImpl> columns, string name)
        {
            // "T.C" matches only column C of table T, and a plain "C" matches the first column
            // named C in any table. Anything after a second dot is ignored, so "a.b.c" looks for
            // column b of table a.
            string[] parts = name.Split('.');
            string tableName = parts.Length > 1 ? parts[0] : null;
            string columnName = parts.Length > 1 ? parts[1] : parts[0];
            foreach (ColumnImpl column in columns)
            {
                if (!string.IsNullOrEmpty(tableName))
                {
                    if (column.Table != null && column.Table == tableName && column.Name == columnName)
                        return column;
                }
                else
                {
                    if (column.Name == columnName)
                        return column;
                }
            }
            return null;
        }


        #region Privates

        /// <summary>
        /// Arbitrary pipeline identifier
        /// </summary>
        protected string _guid;

        /// <summary>
        /// Parent parineline that produces the data
        /// </summary>
        private TableView2 _parent;

        /// <summary>
        /// Metadata - to find existing columns
        /// </summary>
        private Metadata _meta;

        /// <summary>
        /// Columns from which we select to define a new pipeline
        /// </summary>
        private List<ColumnImpl> _parentColumns = new List<ColumnImpl>();

        /// <summary>
        /// Columns selected for this pipeline
        /// </summary>
        protected List<ColumnImpl> _selectedColumns;

        #endregion
    }
}
