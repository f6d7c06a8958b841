/*
 * Describes a join rooted at a main table. ParseSettings reads each property of the settings
 * object. A lone ColumnDef must belong to the main table. A Columns collection goes either to the
 * main-table columns or to the list of linked tables, decided by its first column's table. Each
 * accepted column is then exposed as a ColumnCopy in the query's column list.
 */
using System;
using Sys = System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Dynamic;

namespace C1.DataEngine
{
    class JoinQueryDef : TableDef
    {
        private TableDef _mainTable;

        internal JoinQueryDef(object settings, TableDef mainTable) : this("", settings, mainTable) { }

        private Columns _mainTableCols = new Columns();
        private List<Columns> _linkedTables = new List<Columns>();

        internal JoinQueryDef(string name, object settings, TableDef mainTable) : base(name, settings)
        {
            _mainTable = mainTable;
        }

        /// <summary>
        /// Parses the settings and sets up the column collection.
        /// </summary>
        /// <param name="settings">Dynamic object passed for the query.</param>
        internal override void ParseSettings(object settings)
        {
            foreach (var prop in settings.GetType().GetProperties())
            {
                string key = prop.Name;
                object item = prop.GetValue(settings, null);
                // Only an exact ColumnDef passes this test; an instance of any subclass falls
                // through to the final throw.
                if (item is ColumnDef && item.GetType() == typeof(ColumnDef))
                {
                    ColumnDef cd = item as ColumnDef;
                    if (cd.Table != _mainTable)
                        throw new Exception();
                    _mainTableCols.Add(cd);
                    _columns.Add(new ColumnCopy(this, key, cd));
                }
                else if (item is Columns)
                {
                    Columns cols = item as Columns;
                    // An empty collection has no table and is rejected.
                    if (cols.Table == null)
                        throw new Exception();
                    if (cols.Table == _mainTable)
                        _mainTableCols.ColumnList.AddRange(cols.ColumnList);
                    else
                        _linkedTables.Add(cols);
                    foreach (var col in cols.ColumnList)
                    {
                        // A column's alias, when set, names the copy; otherwise the column's own
                        // name is used.
                        _columns.Add(new ColumnCopy(this, col.Alias ?? col.Name, col));
                    }
                }
                else
                    throw new Exception();
            }
        }
    }
}
