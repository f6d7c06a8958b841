/*
 * Splits the sorted values of a built index into runs of equal values and stores, in a long result
 * column, the offset where each run ends. Exec locks the columns and checks whether the stored
 * result already ends with the range length. Otherwise it rebuilds the result by dispatching on
 * the index kind and element type to a pointer scan that writes run boundaries straight into the
 * result column's memory. A single-column index uses one typed scan; a multi-column index compares
 * each row across all key columns. For non-unique string columns, long keys that differ are also
 * checked with a string comparer, and the result column is looked up or registered in metadata
 * under "Grouping" so later instances reuse it.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Reflection;
using System.Security;
using C1.DataEngine;
using C1.Util;
using SmartAssembly.Attributes;
namespace C1.DataEngine
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class Grouping : BaseGroupOperation
    {
        /// <summary>
        /// Capacity of the staging buffer that the bulk scanners fill before flushing to the result
        /// column: 100000 long entries per flush.
        /// </summary>
        private const int WRITE_BUF_SIZE = 100000;

        /// <summary>
        /// Staging buffer for group boundaries; Exec uses it to append the closing total after
        /// every scan, and the bulk scanners flush it each time it fills.
        /// </summary>
        private long[] _writeBuf = new long[WRITE_BUF_SIZE];
        /// <summary>
        /// Either a BaseIndex (one column) or a BaseIndex2 (several columns); its kind decides
        /// which scan Exec runs and which columns are locked.
        /// </summary>
        private IIndex _iIndex = null;
        /// <summary>
        /// Element type of each key column for the multi-column scan, read once in the constructor
        /// so the per-row loop only compares Type objects.
        /// </summary>
        private Type[] types = null;
        private StringColumn _stringColumn = null;
        private StringColumn[] _stringColumns = null;
        private StringIndexComparer _comparer = null;
        private StringIndexComparer[] _comparers = null;
        private bool _useAlphabeticalSort = false;
        private bool[] _useAlphabeticalSorts = null;
        /// <summary>
        /// Running row count: after a pointer scan it holds the range length, which Exec appends as
        /// the last entry; the bulk scanners advance it once per element and record it at each
        /// value change.
        /// </summary>
        private long _cnt;
        /// <summary>
        /// Next free slot in _writeBuf; Exec writes the closing total at this slot and then writes
        /// _writeI + 1 entries.
        /// </summary>
        private int _writeI;

        /// <summary>
        /// Requires a built index and throws if its Values column is null. It reuses a result
        /// column already registered as "Grouping" for these values; otherwise it takes the index's
        /// own Groups column or allocates a new long column with the capacity of the values column.
        /// The new column is registered only when tempGrouping is false, so a temporary grouping
        /// leaves metadata unchanged.
        /// </summary>
        public Grouping(BaseIndex index, bool tempGrouping = false)
        {
            _name = "Grouping";
            _iIndex = index;

            if (index.Values == null)
                throw new Exception("Index must be built before creating Grouping");

            var colNms = new string[] { index.Values.FullName };
            var meta = index.Values.Meta;

            _resultColumn = meta.Find("Grouping", colNms, false);
            if (_resultColumn == null)
            {
                _resultColumn = (index.Groups != null)
                    ? index.Groups
                    : (ColumnImpl)ColumnImpl.Get(meta, null, typeof(long), index.Values.Table, index.Values.Capacity);
                if (!tempGrouping)
                    meta.Add(_resultColumn, "Grouping", colNms);
            }

            _stringColumn = index.Values.Source as StringColumn;
            // Alphabetical comparison is switched on only when the values are keys into a
            // non-unique string column, where the comparer rather than the raw keys decides
            // whether two rows are equal.
            _useAlphabeticalSort = index.Values.DisplayType == typeof(string) && _stringColumn != null && !_stringColumn.Unique;
        }

        /// <summary>
        /// Uses the table of the first current key column as the result table, with no explicit
        /// result name.
        /// </summary>
        public Grouping(BaseIndex2 index) : this(index, null, index.CurrentValues.Columns[0].Table) { }

        /// <summary>
        /// Same lookup as the single-column constructor, except that a registered result column is
        /// also replaced when it belongs to a different table from the one requested. A new column
        /// is sized at CurrentValues.Count times eight bytes.
        /// </summary>
        public Grouping(BaseIndex2 index, string name, string table, bool tempGrouping = false)
        {
            _name = "Grouping";
            _iIndex = index;

            if (index.CurrentValues == null || index.CurrentValues.Columns.Length == 0)
                throw new Exception("Index must be built before creating Grouping");

            var colNms = Utils.GetColumnNames(index.CurrentValues);
            var meta = index.CurrentValues.Meta;

            _resultColumn = meta.Find("Grouping", colNms, false);
            if (_resultColumn == null || _resultColumn.Table != table)
            {
                _resultColumn = (index.Groups != null)
                    ? index.Groups
                    : (ColumnImpl)ColumnImpl.Get(meta, name, typeof(long), table, index.CurrentValues.Count * sizeof(long));
                if (!tempGrouping)
                    meta.Add(_resultColumn, "Grouping", Utils.GetColumnNames(index.Values));
            }


            // Per-column arrays parallel to CurrentValues.Columns: the element type, the string
            // source, whether alphabetical comparison applies, and a comparer slot that is filled
            // only while Exec runs.
            types = new Type[index.CurrentValues.Columns.Length];
            _stringColumns = new StringColumn[index.CurrentValues.Columns.Length];
            _useAlphabeticalSorts = new bool[_stringColumns.Length];
            _comparers = new StringIndexComparer[_stringColumns.Length];

            for (int i = 0; i < types.Length; i++)
            {
                types[i] = index.CurrentValues.Columns[i].Type;
                _stringColumns[i] = index.CurrentValues.Columns[i].Source as StringColumn;
                _useAlphabeticalSorts[i] = index.CurrentValues.Columns[i].DisplayType == typeof(string) && _stringColumns[i] != null && !_stringColumns[i].Unique;
                // A single alphabetical column is enough to turn on comparer setup and teardown in
                // Exec.
                if (_useAlphabeticalSorts[i])
                    _useAlphabeticalSort = true;
            }
        }

        public ColumnImpl Groups
        {
            get { return _resultColumn; }
        }

        /// <summary>
        /// Builds the group boundaries for the given range, or for the whole index when range is
        /// null, and returns the result column. Locking on the instance stops two Exec calls on the
        /// same grouping from filling its result column at the same time. A non-null filterOids
        /// throws before anything is logged or locked.
        /// </summary>
        public override ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
        {
            lock (this)
            {
                _cancelled = false;

                if (filterOids != null)
                    throw new ArgumentException("Argument 'filterOids' must be null");

                Log.StartOperation(this);

                // An empty index returns the result column unchanged, with nothing locked or
                // written.
                if (_iIndex != null && _iIndex.Count == 0)
                {
                    Log.EndOperation(this);
                    return _resultColumn;
                }

                // The default range covers index rows 0 to Count − 1, so destLen is the row count.
                _range = range ?? new Range(0, _iIndex.Count - 1);
                var destLen = _range.Length;

                try
                {
                    LockColumns();

                    // A range of n rows holds at most n groups, so n longs are enough for
                    // boundaries written directly through PtrRead. For example, 6 rows need 48
                    // bytes.
                    _resultColumn.Resize(_range.Length * sizeof(long)); // max size

                    // The index's value column or columns stay open for reading during the whole
                    // scan and are closed after EndWrite.
                    IColumn col = (_iIndex is BaseIndex2)
                            ? ((_iIndex as BaseIndex2).CurrentValues as IColumn)
                            : ((_iIndex as BaseIndex).Values as IColumn);
                    col.BeginRead();

                    // Every fill made by Exec ends with the range length as its last entry. A last
                    // entry equal to destLen is therefore taken to mean the groups are already
                    // built for this length, and the scan is skipped.
                    var update = true;
                    _resultColumn.BeginWrite();
                    if (_resultColumn.Count > 0)
                    {
                        long groupCount = 0;
                        groupCount = _resultColumn.Read(_resultColumn.Count - 1, out groupCount);
                        if (groupCount == destLen)
                            update = false;    // правильная длина - не перезаполняем
                    }

                    if (update)
                    {
                        Log.WriteLine("Updating...");

                        // настраиваем сравнитель строк
                        if (_useAlphabeticalSort)
                        {
                            if (_stringColumn != null)
                            {
                                _stringColumn.BeginRead();
                                var bi = _iIndex as BaseIndex;
                                // The comparer receives the values column's null settings together
                                // with the string column it resolves keys against.
                                _comparer = new StringIndexComparer(_stringColumn, bi.Values.AllowNull, bi.Values.NullValue.longValue);
                            }
                            else if (_stringColumns != null)
                            {
                                var bi = _iIndex as BaseIndex2;
                                for (int i = 0; i < _stringColumns.Length; i++)
                                {
                                    if (_stringColumns[i] != null)
                                    {
                                        _stringColumns[i].BeginRead();
                                        _comparers[i] = new StringIndexComparer(_stringColumns[i], bi.Values.Columns[i].AllowNull, bi.Values.Columns[i].NullValue.longValue);
                                    }
                                }
                            }
                        }

                        // Output restarts at position 0. _cnt and _writeI are set for the bulk
                        // scanners, and the pointer scans overwrite _cnt with the range length.
                        _resultColumn.Count = 0;
                        _cnt = 1;
                        _writeI = 0;

                        // A single-column index picks a scan by element type; a multi-column index
                        // compares every key column for each row.
                        if (_iIndex != null && _iIndex is BaseIndex)
                            process();
                        else
                            process(new any[WRITE_BUF_SIZE][]);

                        // Appends the total as the closing boundary. Example: values 5,5,7,7,7,9
                        // make the scan write 2 and 5, then 6 is appended, giving [2,5,6]. Each
                        // entry is the exclusive end offset of one group, so the entry count
                        // equals the group count.
                        _writeBuf[_writeI] = _cnt;
                        _resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeI + 1);

                        // чистим после сравнения строк
                        if (_useAlphabeticalSort)
                        {
                            if (_stringColumn != null)
                            {
                                _comparer = null;
                                _stringColumn.EndRead();
                            }
                            else if (_stringColumns != null)
                            {
                                for (int i = 0; i < _stringColumns.Length; i++)
                                {
                                    if (_stringColumns[i] != null)
                                    {
                                        _stringColumns[i].EndRead();
                                        _comparers[i] = null;
                                    }
                                }
                            }
                        }
                    }

                    // A cancelled scan leaves a partial list, so the count is cleared. The next
                    // Exec then rebuilds it, because the last-entry check needs Count > 0.
                    if (_cancelled)
                        _resultColumn.Count = 0;

                    _resultColumn.EndWrite();
                    col.EndRead();

                    Log.EndOperation(this);
                }
                finally
                {
                    // Unlocking sits in finally, so the columns locked above are released even
                    // when the scan throws.
                    UnlockColumns();
                }

                return _resultColumn;
            }
        }

        public override string[] GetColumns()
        {
            // Reports the index's columns as the inputs of the grouping.
            return Utils.GetColumnNames(_iIndex);
        }

        public override Type GetResultDisplayType()
        {
            return typeof(long);
        }

        /// <summary>
        /// Rebuilds a grouping from stored metadata. The grouping's first operation column names
        /// the index column, and that column's own operation columns name the indexed value
        /// columns. When the grouping lists one operation column, the first value column's index is
        /// used. Otherwise every value column listed by the index column is wrapped in a
        /// MultiColumn, and that MultiColumn's index is used.
        /// </summary>
        public static Grouping Deserialize(Metadata.ColumnInfo info)
        {
            Grouping grouping = null;

            if (info.OperationColumns.Length == 1)
            {
                var indexInfo = info.Meta.GetColumnInfo(info.OperationColumns[0]);
                var index = info.Meta.FindByFullname(indexInfo.OperationColumns[0]);
                grouping = new Grouping(index.Index);
            }
            else
            {
                var indexInfo = info.Meta.GetColumnInfo(info.OperationColumns[0]);
                var indexItems = new ColumnImpl[indexInfo.OperationColumns.Length];
                for (int i = 0; i < indexItems.Length; i++)
                    indexItems[i] = info.Meta.FindByFullname(indexInfo.OperationColumns[i]);
                var indexCols = new MultiColumn(indexItems);
                grouping = new Grouping(indexCols.Index);
            }

            return grouping;
        }

        /// <summary>
        /// Locks the result column, the indexed value columns and, when alphabetical comparison is
        /// on, their string sources, because Exec reads or writes all of them.
        /// </summary>
        protected override ColumnImpl[] GetColumnsForLock()
        {
            var cols = new List<ColumnImpl>();
            cols.Add(_resultColumn);
            if (_iIndex is BaseIndex)
            {
                cols.Add((_iIndex as BaseIndex).Values);
                if (_useAlphabeticalSort && _stringColumn != null)
                    cols.Add(_stringColumn);
            }
            else if (_iIndex is BaseIndex2)
            {
                cols.AddRange((_iIndex as BaseIndex2).Values.Columns);
                if (_useAlphabeticalSort && _stringColumns != null)
                    cols.AddRange(_stringColumns);
            }
            return cols.ToArray();
        }

        /// <summary>
        /// Dispatches on the element type of the single index column; the element type of the new
        /// array selects the matching typed overload.
        /// </summary>
        unsafe private void process()
        {
            ColumnImpl col = (_iIndex as BaseIndex).Values;
            if (col.Type == typeof(long))
                process(new long[WRITE_BUF_SIZE]);
            else if (col.Type == typeof(int))
                process(new int[WRITE_BUF_SIZE]);
            else if (col.Type == typeof(short))
                process(new short[WRITE_BUF_SIZE]);
            else if (col.Type == typeof(sbyte))
                process(new sbyte[WRITE_BUF_SIZE]);
            else if (col.Type == typeof(byte))
                process(new byte[WRITE_BUF_SIZE]);
            else if (col.Type == typeof(char))
                process(new char[WRITE_BUF_SIZE]);
            else if (col.Type == typeof(double))
                process(new double[WRITE_BUF_SIZE]);
            else if (col.Type == typeof(float))
                process(new float[WRITE_BUF_SIZE]);
            else if (col.Type == typeof(decimal))
                process(new decimal[WRITE_BUF_SIZE]);
        }

        /// <summary>
        /// Scans the sorted long keys of the range and writes, straight into the result column's
        /// memory, the offset from the range start of every row whose key starts a new group. pPrev
        /// stays on the first row of the current group, so with alphabetical comparison each row is
        /// compared with that row's text. The cancel flag is checked before each row.
        /// </summary>
        unsafe private void process(long[] buf)
        {
            var col = (_iIndex as BaseIndex).Values;

            // pGr starts at the beginning of the result buffer, and pStart and pEnd bound the
            // range inside the values column. The first row of the range is never written, because
            // it cannot end a group.
            var pGr = (long*)_resultColumn.PtrRead;
            var pStart = (long*)col.PtrRead + _range.StartPosition;
            var pEnd = pStart + _range.Length;

            var pPrev = pStart;
            for (var p = pStart + 1; p < pEnd && !_cancelled; p++)
            {
                // Keys that differ still belong to the same group when the string comparer finds
                // their texts equal; identical keys never reach the comparer.
                if (*p != *pPrev && (!_useAlphabeticalSort || _comparer.Compare(*p, *pPrev) != 0))
                {
                    *pGr = p - pStart;
                    pGr++;
                    pPrev = p;
                }
            }
            // Total number of rows in the range, which Exec appends as the closing boundary.
            _cnt = pEnd - pStart;
            // Entries written equal the bytes pGr has advanced, divided by eight.
            _resultColumn.Count = ((long)pGr - (long)_resultColumn.PtrRead) / sizeof(long);
        }

        /// <summary>
        /// Chunked variant. At each value change it records the running counter _cnt in the staging
        /// buffer, and it flushes the buffer to the end of the result column when all 100000 slots
        /// are full. prev carries the current group's value across chunks, and _cnt advances once
        /// per element whether or not a group starts.
        /// </summary>
        unsafe private void processBulk(long[] buf, int count, ref long prev)
        {
            for (var p = 0; p < count; p++)
            {
                if (buf[p] != prev && (!_useAlphabeticalSort || _comparer.Compare(buf[p], prev) != 0))
                {
                    _writeBuf[_writeI] = _cnt;
                    prev = buf[p];
                    _writeI++;
                    if (_writeI == _writeBuf.Length)
                    {
                        _resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
                        _writeI = 0;
                    }
                }
                _cnt++;
            }
        }

        /// <summary>
        /// Same boundary scan as the long version for int keys, comparing raw values only, with no
        /// string comparer.
        /// </summary>
        unsafe private void process(int[] buf)
        {
            var col = (_iIndex as BaseIndex).Values;

            var pGr = (long*)_resultColumn.PtrRead;
            var pStart = (int*)col.PtrRead + _range.StartPosition;
            var pEnd = pStart + _range.Length;

            var pPrev = pStart;
            for (var p = pStart + 1; p < pEnd && !_cancelled; p++)
            {
                if (*p != *pPrev)
                {
                    *pGr = p - pStart;
                    pGr++;
                    pPrev = p;
                }
            }
            _cnt = pEnd - pStart;
            _resultColumn.Count = ((long)pGr - (long)_resultColumn.PtrRead) / sizeof(long);
        }

        /// <summary>
        /// Chunked int variant; staging and flushing work as in the long version.
        /// </summary>
        unsafe private void processBulk(int[] buf, int count, ref int prev)
        {
            for (var p = 0; p < count; p++)
            {
                if (buf[p] != prev)
                {
                    _writeBuf[_writeI] = _cnt;
                    prev = buf[p];
                    _writeI++;
                    if (_writeI == _writeBuf.Length)
                    {
                        _resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
                        _writeI = 0;
                    }
                }
                _cnt++;
            }
        }

        /// <summary>
        /// Same boundary scan for short keys, with offsets counted in elements relative to the
        /// range start.
        /// </summary>
        unsafe private void process(short[] buf)
        {
            var col = (_iIndex as BaseIndex).Values;

            var pGr = (long*)_resultColumn.PtrRead;
            var pStart = (short*)col.PtrRead + _range.StartPosition;
            var pEnd = pStart + _range.Length;

            var pPrev = pStart;
            for (var p = pStart + 1; p < pEnd && !_cancelled; p++)
            {
                if (*p != *pPrev)
                {
                    *pGr = p - pStart;
                    pGr++;
                    pPrev = p;
                }
            }
            _cnt = pEnd - pStart;
            _resultColumn.Count = ((long)pGr - (long)_resultColumn.PtrRead) / sizeof(long);
        }

        /// <summary>
        /// Chunked short variant; staging and flushing work as in the long version.
        /// </summary>
        unsafe private void processBulk(short[] buf, int count, ref short prev)
        {
            for (var p = 0; p < count; p++)
            {
                if (buf[p] != prev)
                {
                    _writeBuf[_writeI] = _cnt;
                    prev = buf[p];
                    _writeI++;
                    if (_writeI == _writeBuf.Length)
                    {
                        _resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
                        _writeI = 0;
                    }
                }
                _cnt++;
            }
        }

        /// <summary>
        /// Same boundary scan for sbyte keys, with one byte per element.
        /// </summary>
        unsafe private void process(sbyte[] buf)
        {
            var col = (_iIndex as BaseIndex).Values;

            var pGr = (long*)_resultColumn.PtrRead;
            var pStart = (sbyte*)col.PtrRead + _range.StartPosition;
            var pEnd = pStart + _range.Length;

            var pPrev = pStart;
            for (var p = pStart + 1; p < pEnd && !_cancelled; p++)
            {
                if (*p != *pPrev)
                {
                    *pGr = p - pStart;
                    pGr++;
                    pPrev = p;
                }
            }
            _cnt = pEnd - pStart;
            _resultColumn.Count = ((long)pGr - (long)_resultColumn.PtrRead) / sizeof(long);
        }

        /// <summary>
        /// Chunked sbyte variant; staging and flushing work as in the long version.
        /// </summary>
        unsafe private void processBulk(sbyte[] buf, int count, ref sbyte prev)
        {
            for (var p = 0; p < count; p++)
            {
                if (buf[p] != prev)
                {
                    _writeBuf[_writeI] = _cnt;
                    prev = buf[p];
                    _writeI++;
                    if (_writeI == _writeBuf.Length)
                    {
                        _resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
                        _writeI = 0;
                    }
                }
                _cnt++;
            }
        }

        /// <summary>
        /// Same boundary scan for byte keys, with one byte per element.
        /// </summary>
        unsafe private void process(byte[] buf)
        {
            var col = (_iIndex as BaseIndex).Values;

            var pGr = (long*)_resultColumn.PtrRead;
            var pStart = (byte*)col.PtrRead + _range.StartPosition;
            var pEnd = pStart + _range.Length;

            var pPrev = pStart;
            for (var p = pStart + 1; p < pEnd && !_cancelled; p++)
            {
                if (*p != *pPrev)
                {
                    *pGr = p - pStart;
                    pGr++;
                    pPrev = p;
                }
            }
            _cnt = pEnd - pStart;
            _resultColumn.Count = ((long)pGr - (long)_resultColumn.PtrRead) / sizeof(long);
        }

        /// <summary>
        /// Chunked byte variant; staging and flushing work as in the long version.
        /// </summary>
        unsafe private void processBulk(byte[] buf, int count, ref byte prev)
        {
            for (var p = 0; p < count; p++)
            {
                if (buf[p] != prev)
                {
                    _writeBuf[_writeI] = _cnt;
                    prev = buf[p];
                    _writeI++;
                    if (_writeI == _writeBuf.Length)
                    {
                        _resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
                        _writeI = 0;
                    }
                }
                _cnt++;
            }
        }

        /// <summary>
        /// Same boundary scan for char keys, comparing code units directly.
        /// </summary>
        unsafe private void process(char[] buf)
        {
            var col = (_iIndex as BaseIndex).Values;

            var pGr = (long*)_resultColumn.PtrRead;
            var pStart = (char*)col.PtrRead + _range.StartPosition;
            var pEnd = pStart + _range.Length;

            var pPrev = pStart;
            for (var p = pStart + 1; p < pEnd && !_cancelled; p++)
            {
                if (*p != *pPrev)
                {
                    *pGr = p - pStart;
                    pGr++;
                    pPrev = p;
                }
            }
            _cnt = pEnd - pStart;
            _resultColumn.Count = ((long)pGr - (long)_resultColumn.PtrRead) / sizeof(long);
        }

        /// <summary>
        /// Chunked char variant; staging and flushing work as in the long version.
        /// </summary>
        unsafe private void processBulk(char[] buf, int count, ref char prev)
        {
            for (var p = 0; p < count; p++)
            {
                if (buf[p] != prev)
                {
                    _writeBuf[_writeI] = _cnt;
                    prev = buf[p];
                    _writeI++;
                    if (_writeI == _writeBuf.Length)
                    {
                        _resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
                        _writeI = 0;
                    }
                }
                _cnt++;
            }
        }

        /// <summary>
        /// Same boundary scan for double keys using !=. A NaN never equals anything, so consecutive
        /// NaN rows each start their own group.
        /// </summary>
        unsafe private void process(double[] buf)
        {
            var col = (_iIndex as BaseIndex).Values;

            var pGr = (long*)_resultColumn.PtrRead;
            var pStart = (double*)col.PtrRead + _range.StartPosition;
            var pEnd = pStart + _range.Length;

            var pPrev = pStart;
            for (var p = pStart + 1; p < pEnd && !_cancelled; p++)
            {
                if (*p != *pPrev)
                {
                    *pGr = p - pStart;
                    pGr++;
                    pPrev = p;
                }
            }
            _cnt = pEnd - pStart;
            _resultColumn.Count = ((long)pGr - (long)_resultColumn.PtrRead) / sizeof(long);
        }

        /// <summary>
        /// Chunked double variant; the same != comparison applies to NaN.
        /// </summary>
        unsafe private void processBulk(double[] buf, int count, ref double prev)
        {
            for (var p = 0; p < count; p++)
            {
                if (buf[p] != prev)
                {
                    _writeBuf[_writeI] = _cnt;
                    prev = buf[p];
                    _writeI++;
                    if (_writeI == _writeBuf.Length)
                    {
                        _resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
                        _writeI = 0;
                    }
                }
                _cnt++;
            }
        }

        /// <summary>
        /// Same boundary scan for float keys; NaN behaves as in the double scan.
        /// </summary>
        unsafe private void process(float[] buf)
        {
            var col = (_iIndex as BaseIndex).Values;

            var pGr = (long*)_resultColumn.PtrRead;
            var pStart = (float*)col.PtrRead + _range.StartPosition;
            var pEnd = pStart + _range.Length;

            var pPrev = pStart;
            for (var p = pStart + 1; p < pEnd && !_cancelled; p++)
            {
                if (*p != *pPrev)
                {
                    *pGr = p - pStart;
                    pGr++;
                    pPrev = p;
                }
            }
            _cnt = pEnd - pStart;
            _resultColumn.Count = ((long)pGr - (long)_resultColumn.PtrRead) / sizeof(long);
        }

        /// <summary>
        /// Chunked float variant; staging and flushing work as in the long version.
        /// </summary>
        unsafe private void processBulk(float[] buf, int count, ref float prev)
        {
            for (var p = 0; p < count; p++)
            {
                if (buf[p] != prev)
                {
                    _writeBuf[_writeI] = _cnt;
                    prev = buf[p];
                    _writeI++;
                    if (_writeI == _writeBuf.Length)
                    {
                        _resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
                        _writeI = 0;
                    }
                }
                _cnt++;
            }
        }

        /// <summary>
        /// Decimal scan. pEnd and the offsets are computed in bytes and divided by sizeof(decimal),
        /// which is 16, giving the same element offsets as the other scans. Example: a row 32 bytes
        /// after pStart is written as offset 2.
        /// </summary>
        unsafe private void process(decimal[] buf)
        {
            var col = (_iIndex as BaseIndex).Values;

            var pGr = (long*)_resultColumn.PtrRead;
            var pStart = (decimal*)col.PtrRead + _range.StartPosition;
            var pEnd = (decimal*)( (sbyte*)pStart + _range.Length * sizeof(decimal) );

            var pPrev = pStart;
            for (var p = pStart + 1; p < pEnd && !_cancelled; p++)
            {
                if (*p != *pPrev)
                {
                    *pGr = ((long)p - (long)pStart) / sizeof(decimal);
                    pGr++;
                    pPrev = p;
                }
            }
            // Byte distance divided by 16 equals the range length, so the closing boundary matches
            // the other scans.
            _cnt = ((long)pEnd - (long)pStart) / sizeof(decimal);
            _resultColumn.Count = ((long)pGr - (long)_resultColumn.PtrRead) / sizeof(long);
        }

        /// <summary>
        /// Chunked decimal variant; staging and flushing work as in the long version.
        /// </summary>
        unsafe private void processBulk(decimal[] buf, int count, ref decimal prev)
        {
            for (var p = 0; p < count; p++)
            {
                if (buf[p] != prev)
                {
                    _writeBuf[_writeI] = _cnt;
                    prev = buf[p];
                    _writeI++;
                    if (_writeI == _writeBuf.Length)
                    {
                        _resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
                        _writeI = 0;
                    }
                }
                _cnt++;
            }
        }

        /// <summary>
        /// Multi-column scan over the absolute positions StartPosition through EndPosition. Each
        /// column's base pointer is indexed by the position times a fixed element width for its
        /// type. A row starts a new group as soon as any key column differs from the group's first
        /// row. The offsets written are relative to the range start, matching the single-column
        /// scans.
        /// </summary>
        unsafe private void process(any[][] buf)
        {
            var col = (_iIndex as BaseIndex2).CurrentValues;
            var colCnt = col.Columns.Length;

            var pPages = new byte*[colCnt];
            for (int i = 0; i < colCnt; i++)
                pPages[i] = col.Columns[i].PtrRead;

            var pPrev = _range.StartPosition;
            var pGr = (long*)_resultColumn.PtrRead;

            // neq starts true for each row and turns false at the first differing column, which
            // also stops the column loop early.
            for (var p = _range.StartPosition + 1; p <= _range.EndPosition && !_cancelled; p++)
            {
                bool neq = true;
                for (int i = 0; i < colCnt && neq; i++)
                {
                    if (types[i] == typeof(long))
                    {
                        // For long columns with alphabetical comparison, keys that differ but
                        // whose texts compare equal do not count as a difference.
                        if (*(long*)(pPages[i] + p * sizeof(long)) != *(long*)(pPages[i] + pPrev * sizeof(long)) && (!_useAlphabeticalSorts[i] || _comparers[i].Compare(*(long*)(pPages[i] + p * sizeof(long)), *(long*)(pPages[i] + pPrev * sizeof(long))) != 0))
                            neq = false;
                    }
                    else if (types[i] == typeof(int))
                    {
                        if (*(int*)(pPages[i] + p * 4) != *(int*)(pPages[i] + pPrev * 4))
                            neq = false;
                    }
                    else if (types[i] == typeof(short))
                    {
                        if (*(short*)(pPages[i] + p * 2) != *(short*)(pPages[i] + pPrev * 2))
                            neq = false;
                    }
                    else if (types[i] == typeof(sbyte))
                    {
                        if (*(sbyte*)(pPages[i] + p) != *(sbyte*)(pPages[i] + pPrev))
                            neq = false;
                    }
                    else if (types[i] == typeof(byte))
                    {
                        if (*(byte*)(pPages[i] + p) != *(byte*)(pPages[i] + pPrev))
                            neq = false;
                    }
                    else if (types[i] == typeof(char))
                    {
                        if (*(char*)(pPages[i] + p * 2) != *(char*)(pPages[i] + pPrev * 2))
                            neq = false;
                    }
                    else if (types[i] == typeof(double))
                    {
                        if (*(double*)(pPages[i] + p * 8) != *(double*)(pPages[i] + pPrev * 8))
                            neq = false;
                    }
                    else if (types[i] == typeof(float))
                    {
                        if (*(float*)(pPages[i] + p * 4) != *(float*)(pPages[i] + pPrev * 4))
                            neq = false;
                    }
                    else if (types[i] == typeof(decimal))
                    {
                        if (*(decimal*)(pPages[i] + p * 16) != *(decimal*)(pPages[i] + pPrev * 16))
                            neq = false;
                    }
                }

                // A row with any differing column becomes the first row of the next group and the
                // new comparison base.
                if (!neq)
                {
                    *pGr = p - _range.StartPosition;
                    pGr++;
                    pPrev = p;
                }
            }

            // The closing boundary is the range length, as in the single-column scans.
            _cnt = _range.Length;
            _resultColumn.Count = ((long)pGr - (long)_resultColumn.PtrRead) / sizeof(long);
        }

        /// <summary>
        /// Chunked multi-column variant: rows arrive as any[] tuples and are compared column by
        /// column against prev, which becomes the first row of each new group. Boundaries are the
        /// running _cnt, staged and flushed as in the single-column bulk scanners, and the cancel
        /// flag stops the chunk early.
        /// </summary>
        unsafe private void processBulk(any[][] buf, int count, ref any[] prev)
        {
            var colCnt = prev.Length;

            for (var p = 0; p < count && !_cancelled; p++)
            {
                bool neq = true;
                for (int i = 0; i < colCnt && neq; i++)
                {
                    if (types[i] == typeof(long))
                    {
                        if (buf[p][i].longValue != prev[i].longValue && (!_useAlphabeticalSorts[i] || _comparers[i].Compare(buf[p][i].longValue, prev[i].longValue) != 0))
                            neq = false;
                    }
                    else if (types[i] == typeof(int))
                    {
                        if (buf[p][i].intValue != prev[i].intValue)
                            neq = false;
                    }
                    else if (types[i] == typeof(short))
                    {
                        if (buf[p][i].shortValue != prev[i].shortValue)
                            neq = false;
                    }
                    else if (types[i] == typeof(sbyte))
                    {
                        if (buf[p][i].sbyteValue != prev[i].sbyteValue)
                            neq = false;
                    }
                    else if (types[i] == typeof(byte))
                    {
                        if (buf[p][i].byteValue != prev[i].byteValue)
                            neq = false;
                    }
                    else if (types[i] == typeof(char))
                    {
                        if (buf[p][i].charValue != prev[i].charValue)
                            neq = false;
                    }
                    else if (types[i] == typeof(double))
                    {
                        if (buf[p][i].doubleValue != prev[i].doubleValue)
                            neq = false;
                    }
                    else if (types[i] == typeof(float))
                    {
                        if (buf[p][i].floatValue != prev[i].floatValue)
                            neq = false;
                    }
                    else if (types[i] == typeof(decimal))
                    {
                        if (buf[p][i].decimalValue != prev[i].decimalValue)
                            neq = false;
                    }
                }

                if (!neq)
                {
                    // The value recorded is the running row counter at this row, not an index into
                    // the chunk, so boundaries stay correct across chunks.
                    _writeBuf[_writeI] = _cnt;
                    prev = buf[p];
                    _writeI++;
                    if (_writeI == _writeBuf.Length)
                    {
                        // A full buffer is written at the current end of the result column before
                        // its slots are reused from 0.
                        _resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
                        _writeI = 0;
                    }
                }
                _cnt++;
            }
        }
    }
}
