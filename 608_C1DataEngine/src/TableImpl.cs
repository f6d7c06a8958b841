/*
 * Stores a named table as an ordered set of column objects and moves rows in and out of them as
 * long, double or boxed values. Columns stay in insertion order, keyed by their own Name, and a
 * second map holds each column's table-level name. Bulk loading runs BeginWrite, then AddRow calls
 * that fill per-column staging arrays, which are flushed to the columns every 100000 rows and at
 * EndWrite. _rows tracks the next write position throughout. Reads go straight to the columns, and
 * the table can be bound as a list source through a view over itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.Specialized;

namespace C1.DataEngine
{
    internal partial class TableImpl : IListSource
    {
        /// <summary>
        /// Starts with no columns, zero rows and zero-length row buffers; staging arrays are only
        /// created by BeginWrite.
        /// </summary>
        public TableImpl(Metadata meta, string name)
        {
            _bufs = new List<long[]>();
            _bufsd = new List<double[]>();
            _meta = meta;
            _name = name;
            _columns = new OrderedDictionary();
            _names = new OrderedDictionary();
            _rows = 0;
            _buf = new long[0];
            _bufd = new double[0];
        }

        internal Metadata Meta { get { return _meta; } }

        public string Name { get { return _name; } }

        /// <summary>
        /// Drops all columns and resets the row count, but keeps the staging arrays, which
        /// BeginWrite reuses.
        /// </summary>
        public void Clear()
        {
            _rows = 0;
            _columns.Clear();
            _names.Clear();
        }

        /// <summary>
        /// Counts rows from the last-added column rather than from _rows, so it reflects what that
        /// column actually holds; an empty table reports 0.
        /// </summary>
        public long Count { get { return _columns.Count > 0 ? GetColumn(_columns.Count - 1).Count : 0; } }

        public ColumnImpl AddColumn(string name, Type displayType)
        {
            var col = ColumnImpl.Get(Meta, name, displayType, Name, 800000000L, null);
            // The write position is taken from the new column, so adding a column that already
            // holds data moves _rows to its length.
            _rows = col.Count;
            return AddColumn(col);
        }

        public ColumnImpl AddColumn(ColumnImpl column)
        {
            return AddColumn(column.Name, column);
        }

        public ColumnImpl AddColumn(string name, ColumnImpl column)
        {
            // Both maps are keyed by the column's own Name, so a second column with the same Name
            // makes OrderedDictionary.Add throw; name is only the label that GetColumnName
            // returns.
            _names.Add(column.Name, name);
            _columns.Add(column.Name, column);
            // The single-row read buffers are resized to the column count, so arrays returned
            // earlier by GetRow or GetRowD are no longer filled.
            _buf = new long[_columns.Count];
            _bufd = new double[_columns.Count];
            return column;
        }

        public string GetColumnName(ColumnImpl column)
        {
            // Gives null for a column whose Name was never added, because the OrderedDictionary
            // indexer yields null for a missing key.
            return (string)_names[column.Name];
        }

        public ColumnImpl GetColumn(int i)
        {
            // An index outside the column count throws ArgumentOutOfRangeException.
            return (ColumnImpl)_columns[i];
        }

        public ColumnImpl GetColumn(string name)
        {
            // Returns null rather than throwing for an unknown name.
            return (ColumnImpl)_columns[name];
        }
        public IEnumerable<ColumnImpl> Columns
        {
            get { return _columns.Values.Cast<ColumnImpl>(); }
        }

        public void BeginWrite()
        {
            for (int i = 0; i < _columns.Count; i++)
            {
                GetColumn(i).BeginWrite();
                // Staging arrays are indexed by column position, so the while loop pads the list
                // up to index i. With columns [double, long], _bufsd gets one array at i=0 and
                // _bufs gets two at i=1. Arrays from an earlier BeginWrite are reused.
                if (GetColumn(i).Type == typeof(long))
                {
                    if (i >= _bufs.Count)
                        while (i >= _bufs.Count)
                            _bufs.Add(new long[100000]);
                    else
                        continue;
                }
                else if (GetColumn(i).Type == typeof(Double))
                {
                    if (i >= _bufsd.Count)
                        while (i >= _bufsd.Count)
                            _bufsd.Add(new double[100000]);
                    else
                        continue;
                }

            }
            // Writing resumes at the current _rows, after any existing rows.
            _bufsCount = 0;
            _useBuf = true;
        }

        public void EndWrite()
        {
            // The flush has to run before the columns' EndWrite and while _useBuf is still true,
            // because FlushBuf does nothing once staging is off.
            FlushBuf(_rows);
            for (int i = 0; i < _columns.Count; i++)
                GetColumn(i).EndWrite();
            _useBuf = false;
        }

        public void BeginRead()
        {
            for (int i = 0; i < _columns.Count; i++)
                GetColumn(i).BeginRead();
        }

        public void EndRead()
        {
            for (int i = 0; i < _columns.Count; i++)
                GetColumn(i).EndRead();
        }

        /// <summary>
        /// Values map to columns by position from column 0. While staging is on, each value goes
        /// into slot _bufsCount of that column's long array instead of the column.
        /// </summary>
        public void AddRow(long[] values)
        {
            long pos = _rows;

            // write values to columns at pos
            for (int i = 0; i < values.Length; i++)
            {
                // use buf to avoid writes?
                if (_useBuf)
                    _bufs[i][_bufsCount] = values[i];
                else
                    GetColumn(i).Write(pos, values[i]);
            }

            // adjust _rows
            _rows++;

            // flush if needed
            _bufsCount++;
            // A full block is written out at once. Starting from 0 rows, the 100000th row makes
            // _rows 100000, so FlushBuf writes the block at 100000 - 100000 = 0.
            if (_useBuf && _bufsCount == 100000)
                FlushBuf(_rows);
        }

        public void AddRow(double[] values)
        {
            long pos = _rows;

            // write values to columns at pos
            for (int i = 0; i < values.Length; i++)
            {
                // use buf to avoid writes?
                if (_useBuf)
                    _bufsd[i][_bufsCount] = values[i];
                else
                    GetColumn(i).Write(pos, values[i]);
            }
            // adjust _rows
            _rows++;

            // flush if needed
            _bufsCount++;
            // Same flush rule as the long overload, applied to the double staging arrays.
            if (_useBuf && _bufsCount == 100000)
                FlushBuf(_rows);
        }

        /// <summary>
        /// Writes at a caller-given position without staging and without moving _rows. Each value
        /// is converted to its column's DisplayType, and Guids are parsed from their string form.
        /// Columns of any other type are left unwritten. values needs an entry for every column.
        /// </summary>
        public void AddRow(long pos, object[] values)
        {
            for (int i = 0; i < _columns.Count; i++)
            {
                var col = GetColumn(i);

                // write value based on column type
                var type = col.DisplayType;
                var value = values[i];
                if (type == typeof(long))
                    col.Write(pos, Convert.ToInt64(value));
                else if (type == typeof(int))
                    col.Write(pos, Convert.ToInt32(value));
                else if (type == typeof(Int16))
                    col.Write(pos, Convert.ToInt16(value));
                else if (type == typeof(byte))
                    col.Write(pos, Convert.ToByte(value));
                else if (type == typeof(char))
                    col.Write(pos, Convert.ToChar(value));
                else if (type == typeof(float))
                    col.Write(pos, Convert.ToSingle(value));
                else if (type == typeof(double))
                    col.Write(pos, Convert.ToDouble(value));
                else if (type == typeof(decimal))
                    col.Write(pos, Convert.ToDecimal(value));
                else if (type == typeof(bool))
                    col.Write(pos, Convert.ToBoolean(value));
                else if (type == typeof(string))
                    col.Write(pos, Convert.ToString(value));
                else if (type == typeof(DateTime))
                    col.Write(pos, Convert.ToDateTime(value));
                else if (type == typeof(Guid))
                    col.Write(pos, Guid.Parse(Convert.ToString(value)));
            }
        }

        /// <summary>
        /// Writes each column's staged rows so that they end just before pos. For example, pos
        /// 250000 with 50000 staged writes rows 200000 through 249999. Int64 columns flush from the
        /// long arrays and all other columns from the double arrays. Resetting the count keeps a
        /// later call from writing the same block again.
        /// </summary>
        void FlushBuf(Int64 pos)
        {
            if (_useBuf && _bufsCount > 0)
            {
                for (int i = 0; i < _columns.Count; i++)
                {
                    if (GetColumn(i).Type == typeof(Int64))
                        GetColumn(i).WriteArray(pos - _bufsCount, _bufs[i], (int)_bufsCount);
                    else
                        GetColumn(i).WriteArray(pos - _bufsCount, _bufsd[i], (int)_bufsCount);
                }
                _bufsCount = 0;
            }
        }

        /// <summary>
        /// Writes directly to the first two columns, bypassing staging, and advances _rows by
        /// count; offset is not checked against _rows.
        /// </summary>
        public void AddRows(long offset, long[] col1, long[] col2, int count)
        {
            GetColumn(0).WriteArray(offset, col1, count);
            GetColumn(1).WriteArray(offset, col2, count);
            _rows += count;
        }
        public void AddRows(long offset, double[] col1, double[] col2, int count)
        {
            GetColumn(0).WriteArray(offset, col1, count);
            GetColumn(1).WriteArray(offset, col2, count);
            _rows += count;
        }

        /// <summary>
        /// Returns the shared _buf, so each call overwrites the previous row; copy it to keep the
        /// values.
        /// </summary>
        public long[] GetRow(long pos)
        {
            for (int i = 0; i < _columns.Count; i++)
                GetColumn(i).Read(pos, out _buf[i]);
            return _buf;
        }
        public double[] GetRowD(long pos)
        {
            for (int i = 0; i < _columns.Count; i++)
                GetColumn(i).Read(pos, out _bufd[i]);
            return _bufd;
        }
        /// <summary>
        /// Builds a new array on every call. DateTime values come back as short-date strings in the
        /// current culture. Types not listed, including double, are read as double.
        /// </summary>
        public object[] GetRowO(long pos)
        {
            var row = new object[_columns.Count];
            for (int i = 0; i < _columns.Count; i++)
            {
                if (GetColumn(i).DisplayType == typeof(long))
                { Int64 o; row[i] = GetColumn(i).Read(pos, out o); }
                else if (GetColumn(i).DisplayType == typeof(int))
                { Int32 o; row[i] = GetColumn(i).Read(pos, out o); }
                else if (GetColumn(i).DisplayType == typeof(Int16))
                { Int16 o; row[i] = GetColumn(i).Read(pos, out o); }
                else if (GetColumn(i).DisplayType == typeof(byte))
                { byte o; row[i] = GetColumn(i).Read(pos, out o); }
                else if (GetColumn(i).DisplayType == typeof(char))
                { char o; row[i] = GetColumn(i).Read(pos, out o); }
                else if (GetColumn(i).DisplayType == typeof(float))
                { float o; row[i] = GetColumn(i).Read(pos, out o); }
                else if (GetColumn(i).DisplayType == typeof(decimal))
                { decimal o; row[i] = GetColumn(i).Read(pos, out o); }
                else if (GetColumn(i).DisplayType == typeof(bool))
                { bool o; row[i] = GetColumn(i).Read(pos, out o); }
                else if (GetColumn(i).DisplayType == typeof(Guid))
                { Guid o; row[i] = GetColumn(i).Read(pos, out o); }
                else if (GetColumn(i).DisplayType == typeof(DateTime))
                { DateTime o; row[i] = GetColumn(i).Read(pos, out o); row[i] = o.ToString("d"); }
                else if (GetColumn(i).DisplayType == typeof(string))
                { string o; row[i] = GetColumn(i).Read(pos, out o); row[i] = o; }
                else { double o; row[i] = GetColumn(i).Read(pos, out o); }
            }
            return row;
        }
        /// <summary>
        /// Fills the caller's arrays with count values from the first two columns, starting at
        /// offset.
        /// </summary>
        public void GetRows(long offset, long[] col1, long[] col2, int count)
        {
            GetColumn(0).ReadArray(offset, col1, count);
            GetColumn(1).ReadArray(offset, col2, count);
        }
        public void GetRows(long offset, double[] col1, double[] col2, int count)
        {
            GetColumn(0).ReadArray(offset, col1, count);
            GetColumn(1).ReadArray(offset, col2, count);
        }
        bool IListSource.ContainsListCollection
        {
            // False means GetList returns the rows themselves rather than a list of lists.
            get { return false; }
        }
        System.Collections.IList IListSource.GetList()
        {
            // A new TableView over this table is built on every call.
            return new TableView(this, 0);
        }
    }
}
