using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Collections;
using System.Collections.Specialized;

namespace C1.DataEngine
{
    /// <summary>
    /// Table made of named columns in insertion order. Rows can be added one by one with chunked
    /// buffering, or in bulk for two-column tables.
    /// </summary>
    internal partial class TableImpl : IListSource
    {
#if REPEATED_MEMBER
        public TableImpl(Metadata meta, string name)
        {
            _meta = meta;
            _name = name;

            _columns = new OrderedDictionary();
            
            _rows = 0;
            _buf = new long[0];
            _bufd = new double[0];
        }
#endif

#if REPEATED_MEMBER
        internal Metadata Meta { get { return _meta; } }
#endif
#if REPEATED_MEMBER
        public string Name { get { return _name; } }
#endif

#if REPEATED_MEMBER
        public void Clear()
        {
            _rows = 0;
            _columns.Clear();
            
            // Forces collection so that memory held by the dropped columns is released now.
            GC.Collect();
            GC.WaitForPendingFinalizers();            
        }
#endif
                
        /// <summary>
        /// The row count is taken from the first column, and is 0 when there are no columns.
        /// </summary>
#if REPEATED_MEMBER
        public Int64 Count
        {
            get
            {
                if (_columns.Count > 0)
                    return GetColumn(0).Count;
                else
                    return 0;
            }
        }
#endif

#if REPEATED_MEMBER
        public ColumnImpl AddColumn(string name, Type displayType)
        {
            // Every new column gets a fixed capacity of 800000000 rows. _rows follows the new
            // column's existing count.
            var column = ColumnImpl.Get(_meta, name, displayType, _name, 800000000L, null);
            _rows = column.Count;
            return AddColumn(column);
        }
#endif

#if REPEATED_MEMBER
        public ColumnImpl AddColumn(ColumnImpl column)
        {
            _columns.Add(column.Name, column);           
            // The get-row buffers are reallocated to one slot per column, so arrays returned
            // earlier no longer reflect later reads.
            _buf = new long[_columns.Count];
            _bufd = new double[_columns.Count];
            return column;
        }
#endif

#if REPEATED_MEMBER
        public ColumnImpl GetColumn(Int32 i)
        {
            return (ColumnImpl)_columns[i];
        }
#endif

#if REPEATED_MEMBER
        public ColumnImpl GetColumn(string name)
        {
            return (ColumnImpl)_columns[name];
        }
#endif

#if REPEATED_MEMBER
        public IEnumerable<ColumnImpl> Columns
        {
            get
            {
                return _columns.Values.Cast<ColumnImpl>();
            }
        }
#endif

        /// <summary>
        /// Buffer for adding rows.
        /// </summary>
#if REPEATED_MEMBER
        List<long[]> _bufs = new List<long[]>();
#endif
        /// <summary>
        /// Buffer for adding rows.
        /// </summary>
#if REPEATED_MEMBER
        List<double[]> _bufsd = new List<double[]>();
#endif

        /// <summary>
        /// Notify that adding rows (AddRow()) will take place and enable buffering.
        /// </summary>
#if REPEATED_MEMBER
        public void BeginWrite()
        {
            for (int i = 0; i < _columns.Count; i++)
            {
                GetColumn(i).BeginWrite();
                // Buffers are only ever appended, so a buffer list stays index-aligned with the
                // columns only while all columns share one type.
                if (GetColumn(i).Type == typeof(Int64) && i >= _bufs.Count)
                {
                    _bufs.Add(new long[ADD_CHUNK_LEN]);
                }
                else if (GetColumn(i).Type == typeof(double) && i >= _bufsd.Count)
                {
                    _bufsd.Add(new double[ADD_CHUNK_LEN]);
                }
            }


            _bufsCount = 0;
            _useBuf = true;
        }
#endif

        /// <summary>
        /// Notify that adding rows completed, disable buffering and flush it.
        /// </summary>
#if REPEATED_MEMBER
        public void EndWrite()
        {
            // Pending buffered rows are flushed before the columns end writing.
            FlushBuf(_rows);
            for (int i = 0; i < _columns.Count; i++)
            {
                GetColumn(i).EndWrite();
            }
            _useBuf = false;
        }
#endif

        /// <summary>
        /// Notify that reading will take place.
        /// </summary>
#if REPEATED_MEMBER
        public void BeginRead()
        {
            for (int i = 0; i < _columns.Count; i++)
            {
                GetColumn(i).BeginRead();
            }
        }
#endif

        /// <summary>
        /// Notify that reading completed.
        /// </summary>
#if REPEATED_MEMBER
        public void EndRead()
        {
            for (int i = 0; i < _columns.Count; i++)
            {
                GetColumn(i).EndRead();
            }
        }
#endif

        /// <summary>
        /// Buffered AddRow
        /// </summary>
        /// <param name="values">Variables to add as one row</param>
#if REPEATED_MEMBER
        public void AddRow(Int64[] values)
        {
            long pos = _rows;

            for (int i = 0; i < values.Length; i++)
            {
                // While buffering, values go to chunk arrays and reach the columns only on flush.
                if (_useBuf)
                {
                    _bufs[i][_bufsCount] = values[i];
                }
                else
                {
                    GetColumn(i).Write(pos, values[i]);
                }
            }

            _rows++;
            _bufsCount++;

            // After 100000 buffered rows the chunk is written out and reuse starts from index 0.
            if (_useBuf && _bufsCount == ADD_CHUNK_LEN)
            {
                FlushBuf(_rows);
            }

            return;
        }
#endif

        /// <summary>
        /// Buffered AddRow
        /// </summary>
        /// <param name="values">Variables to add as one row</param>
#if REPEATED_MEMBER
        public void AddRow(double[] values)
        {
            long pos = _rows;

            for (int i = 0; i < values.Length; i++)
            {
                if (_useBuf)
                {
                    _bufsd[i][_bufsCount] = values[i];
                }
                else
                {
                    GetColumn(i).Write(pos, values[i]);
                }
            }

            _rows++;
            _bufsCount++;

            if (_useBuf && _bufsCount == ADD_CHUNK_LEN)
            {
                FlushBuf(_rows);
            }

            return;
        }
#endif

        /// <summary>
        /// Writes one row at pos, converting each value to its column's display type. Columns of
        /// any other type are skipped.
        /// </summary>
#if REPEATED_MEMBER
        public void AddRow(long pos, object[] values)
        {
            for (int i = 0; i < _columns.Count; i++)
            {
                var column = GetColumn(i);
                Type type = column.DisplayType;
                object val = values[i];
                if (type == typeof(Int64))
                    column.Write(pos, Convert.ToInt64(val));
                else if (type == typeof(Int32))
                    column.Write(pos, Convert.ToInt32(val));
                else if (type == typeof(Int16))
                    column.Write(pos, Convert.ToInt16(val));
                else if (type == typeof(byte))
                    column.Write(pos, Convert.ToByte(val));
                else if (type == typeof(char))
                    column.Write(pos, Convert.ToChar(val));
                else if (type == typeof(float))
                    column.Write(pos, Convert.ToSingle(val));
                else if (type == typeof(double))
                    column.Write(pos, Convert.ToDouble(val));
                else if (type == typeof(Decimal))
                    column.Write(pos, Convert.ToDecimal(val));
                else if (type == typeof(bool))
                    column.Write(pos, Convert.ToBoolean(val));
                else if (type == typeof(string))
                    column.Write(pos, Convert.ToString(val));
                else if (type == typeof(DateTime))
                    column.Write(pos, Convert.ToDateTime(val));
                else if (type == typeof(Guid))
                    column.Write(pos, Guid.Parse(Convert.ToString(val)));
            }
        }
#endif

        /// <summary>
        /// The buffered rows occupy the positions just before pos. For example, with pos 250000 and
        /// 50000 buffered, they are written from row 200000.
        /// </summary>
#if REPEATED_MEMBER
        private void FlushBuf(Int64 pos)
        {
            if (_useBuf && _bufsCount > 0)
            {
                for (int i = 0; i < _columns.Count; i++)
                {
                    if (GetColumn(i).Type == typeof(Int64))
                    {
                        GetColumn(i).WriteArray(pos - _bufsCount, _bufs[i], _bufsCount);
                    }
                    else
                    {
                        GetColumn(i).WriteArray(pos - _bufsCount, _bufsd[i], _bufsCount);
                    }
                }
                _bufsCount = 0;
            }
        }
#endif

        /// <summary>
        /// Bulk write for the first two columns only. _rows grows by count regardless of offset.
        /// </summary>
#if REPEATED_MEMBER
        public void AddRows(long offset, Int64[] col1, Int64[] col2, int count)
        {
            GetColumn(0).WriteArray(offset, col1, count);
            GetColumn(1).WriteArray(offset, col2, count);
            _rows += count;
        }
#endif


#if REPEATED_MEMBER
        public void AddRows(long offset, double[] col1, double[] col2, int count)
        {
            GetColumn(0).WriteArray(offset, col1, count);
            GetColumn(1).WriteArray(offset, col2, count);
            _rows += count;
        }
#endif

        /// <summary>
        /// Returns the shared buffer, which the next call overwrites.
        /// </summary>
#if REPEATED_MEMBER
        public Int64[] GetRow(Int64 pos)
        {
            // Buffer is shared for get-rows functions. Copy if need to keep.

            for (int i = 0; i < _columns.Count; i++)
            {
                GetColumn(i).Read(pos, out _buf[i]);
            }

            return _buf;
        }
#endif

#if REPEATED_MEMBER
        public double[] GetRowD(Int64 pos)
        {
            // Buffer is shared for get-rows functions. Copy if need to keep.

            for (int i = 0; i < _columns.Count; i++)
            {
                GetColumn(i).Read(pos, out _bufd[i]);
            }

            return _bufd;
        }
#endif

        /// <summary>
        /// Allocates a new array on every call. A DateTime becomes its short date string, and any
        /// unlisted type is read as double.
        /// </summary>
#if REPEATED_MEMBER
        public object[] GetRowO(Int64 pos)
        {
            var buf = new object[_columns.Count];

            for (int i = 0; i < _columns.Count; i++)
            {
                if (GetColumn(i).DisplayType == typeof(Int64))
                {
                    Int64 values;
                    buf[i] = GetColumn(i).Read(pos, out values);
                }
                else if (GetColumn(i).DisplayType == typeof(int))
                {
                    int values;
                    buf[i] = GetColumn(i).Read(pos, out values);
                }
                else if (GetColumn(i).DisplayType == typeof(short))
                {
                    short values;
                    buf[i] = GetColumn(i).Read(pos, out values);
                }
                else if (GetColumn(i).DisplayType == typeof(byte))
                {
                    byte values;
                    buf[i] = GetColumn(i).Read(pos, out values);
                }
                else if (GetColumn(i).DisplayType == typeof(char))
                {
                    char values;
                    buf[i] = GetColumn(i).Read(pos, out values);
                }
                else if (GetColumn(i).DisplayType == typeof(float))
                {
                    float values;
                    buf[i] = GetColumn(i).Read(pos, out values);
                }
                else if (GetColumn(i).DisplayType == typeof(decimal))
                {
                    decimal values;
                    buf[i] = GetColumn(i).Read(pos, out values);
                }
                else if (GetColumn(i).DisplayType == typeof(bool))
                {
                    bool values;
                    buf[i] = GetColumn(i).Read(pos, out values);
                }
                else if (GetColumn(i).DisplayType == typeof(Guid))
                {
                    Guid values;
                    buf[i] = GetColumn(i).Read(pos, out values);
                }
                else if (GetColumn(i).DisplayType == typeof(DateTime))
                {
                    DateTime values;
                    buf[i] = GetColumn(i).Read(pos, out values);
                    buf[i] = values.ToShortDateString();
                }
                else if (GetColumn(i).DisplayType == typeof(String))
                {
                    String values;
                    buf[i] = GetColumn(i).Read(pos, out values);
                    buf[i] = values;
                }
                else
                {
                    double values;
                    buf[i] = GetColumn(i).Read(pos, out values);
                }
            }

            return buf;
        }
#endif

#if REPEATED_MEMBER
        public void GetRows(long offset, Int64[] col1, Int64[] col2, int count)
        {
            GetColumn(0).ReadArray(offset, col1, count);
            GetColumn(1).ReadArray(offset, col2, count);
        }
#endif

#if REPEATED_MEMBER
        public void GetRows(long offset, double[] col1, double[] col2, int count)
        {
            GetColumn(0).ReadArray(offset, col1, count);
            GetColumn(1).ReadArray(offset, col2, count);
        }
#endif

#if REPEATED_MEMBER
        bool IListSource.ContainsListCollection
        {
            get { return false; }
        }
#endif

#if REPEATED_MEMBER
        IList IListSource.GetList()
        {
            // Data binding gets a view starting at row 0.
            return new TableView(this, 0);
        }
#endif

        #region private members

#if REPEATED_MEMBER
        Metadata _meta;
#endif
#if REPEATED_MEMBER
        string _name;
#endif

        /// <summary>
        /// Table consists of column engines. Each engine is a data storage.
        /// </summary>
#if REPEATED_MEMBER
        private OrderedDictionary _columns;
#endif

        /// <summary>
        /// Number of rows added to the table.
        /// </summary>
#if REPEATED_MEMBER
        private long _rows;
#endif

        /// <summary>
        /// Buffer for get-rows functions. Shared. Copy if need to keep.
        /// </summary>
        /// <remarks>
        /// Not thread-safe at all.
        /// </remarks>
#if REPEATED_MEMBER
        private Int64[] _buf = new Int64[0];
#endif
#if REPEATED_MEMBER
        private double[] _bufd = new double[0];
#endif

        /// <summary>
        /// When AddRows takes place, data is buffered in memory and flushed
        /// when buffer is full or when EndWrrite is called. _bufCount indicates how much rows in buffer when it is flushed.
        /// </summary>
#if REPEATED_MEMBER
        private int _bufsCount = 0;
#endif

        /// <summary>
        /// Indicates if there is a done BeginWrite but no EndWrite call.
        /// </summary>
#if REPEATED_MEMBER
        private bool _useBuf = false;
#endif

        /// <summary>
        /// Length of AddBuf.
        /// </summary>
        private const int ADD_CHUNK_LEN = 100000;

        #endregion

    }
}
