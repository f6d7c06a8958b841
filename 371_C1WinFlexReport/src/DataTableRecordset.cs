// Written from the caller (a Windows Forms report's data source takes a System.Data.DataTable as its recordset, as
// the report's DataSource.Recordset says; 476's data source reads records through IBraneLiaRecordset): a DataTable's
// rows behind a cursor, its columns as the fields, a row's index as its bookmark. Rows deleted or detached when the
// recordset is made are left out.
using System;
using System.Collections.Generic;
using System.Data;

namespace C1.Win.FlexReport
{
    internal sealed class DataTableRecordset : IBraneLiaRecordset
    {
        readonly DataTable _table;
        readonly List<DataRow> _rows = new List<DataRow>();
        int _pos;

        public DataTableRecordset(DataTable table)
        {
            if (table == null)
                throw new ArgumentNullException("table");
            _table = table;
            foreach (DataRow r in table.Rows)
                if (r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached)
                    _rows.Add(r);
        }

        public string[] GetFieldNames()
        {
            var names = new string[_table.Columns.Count];
            for (int i = 0; i < names.Length; i++)
                names[i] = _table.Columns[i].ColumnName;
            return names;
        }

        public Type[] GetFieldTypes()
        {
            var types = new Type[_table.Columns.Count];
            for (int i = 0; i < types.Length; i++)
                types[i] = _table.Columns[i].DataType;
            return types;
        }

        /// <summary>The current row's value; DBNull reads as null.</summary>
        public object GetFieldValue(int fieldIndex)
        {
            if (_pos < 0 || _pos >= _rows.Count)
                throw new InvalidOperationException();
            object v = _rows[_pos][fieldIndex];
            return v is DBNull ? null : v;
        }

        public bool BOF() { return _pos < 0 || _rows.Count == 0; }
        public bool EOF() { return _pos >= _rows.Count; }
        public void MoveFirst() { _pos = 0; }
        public void MoveLast() { _pos = _rows.Count - 1; }
        public void MovePrevious() { if (_pos >= 0) _pos--; }
        public void MoveNext() { if (_pos < _rows.Count) _pos++; }
        public int GetBookmark() { return _pos; }
        public void SetBookmark(int bookmark) { _pos = bookmark; }
        public int Count { get { return _rows.Count; } }
    }
}
