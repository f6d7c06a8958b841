/*
 * Builds and extends a sorted single-column index: a value column holding source values in
 * ascending order, and a parallel oid column holding the row number each value came from. Exec
 * reads the rows not yet indexed in chunks of at most 10,000,000, sorts each chunk together with
 * its row numbers, and merges the chunk backwards into the already sorted index in place. It then
 * rebuilds the grouping if one is stored. Each of eight value types has its own copy of the read,
 * sort and merge routine, chosen by the value column's type. On the long path, string columns can
 * be ordered alphabetically through StringIndexComparer, which resolves two keys to text and
 * compares them by the column's case sensitivity and culture.
 */
using System;
using System.Collections.Generic;

namespace C1.DataEngine
{
    internal class Index : BaseIndex
    {
        // Source column.
        private Column _column;

        // The same as _column if this is a string column.
        private StringColumn _stringColumn;

        // Used to sort indices alphabetically (case sensitive or not, depending on the source column),
        // if the column is a string column and _useAlphabeticalSort==true.
        private StringIndexComparer _comparer;

        // Specifies whether alphabetical order should be used for sorting.
        private bool _useAlphabeticalSort;

        /// <summary>
        /// Load runs here so that an index stored earlier under this column's full name is picked
        /// up without running Exec again. Alphabetical sorting needs both a string display type and
        /// a StringColumn source.
        /// </summary>
        public Index(Column column)
        {
            _name = column.FullName;
            _column = column;
            _stringColumn = _column.Source as StringColumn;
            _useAlphabeticalSort = _column.DisplayType == typeof(string) && _stringColumn != null;
            Load();
        }

        /// <summary>
        /// Each lookup returns null when nothing is registered under the column's full name, and
        /// Exec relies on a null _values to know it must create new columns.
        /// </summary>
        internal override void Load()
        {
            _values = Metadata.Find("IndexValues", new string[] { _column.FullName }, false);
            _oids = Metadata.Find("IndexOids", new string[] { _column.FullName }, false);
            _groups = Metadata.Find("Grouping", new string[] { _column.FullName }, false);
        }

        #region IIndex

        /// <summary>
        /// Reports this index as writable, since Exec adds rows to it.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return false;
            }
        }
        #endregion

        internal Column Column
        {
            get
            {
                return _column;
            }
        }

        /// <summary>
        /// Indexes every row the column currently reports as unindexed.
        /// </summary>
        public override void Exec()
        {
            Exec(_column.UnindexedValues);
        }
        /// <summary>
        /// The order of steps matters. Load refreshes the columns from Metadata, missing columns
        /// are created and registered, and both columns are resized so the merge has room. The
        /// source, plus the string column for alphabetical sorts, stays open for reading during the
        /// whole run and is closed in reverse order afterwards.
        /// </summary>
        public override void Exec(long count)
        {
            Log.StartOperation(this);
            Load();
            if (_values == null)
            {
                // The new value column takes the display type, capacity and source of the indexed
                // column; the oid column stores long row numbers.
                _values = Column.Get(null, _column.DisplayType, _column.Table, _column.Capacity, _column.Source);
                _oids = Column.Get(null, typeof(long), _column.Table, _column.Count * 8, null);
                // Registering under the same names that Load searches lets the next Load, here or
                // in a new Index, find these columns again.
                Metadata.Add(_values, "IndexValues", new string[] { _column.FullName }, null, _column.Info.Source);
                Metadata.Add(_oids, "IndexOids", new string[] { _column.FullName }, "", "");
            }
            // Resizing must happen before any merge, because Merge writes up to Count + len slots
            // past the start of the column memory through raw pointers.
            _values.Resize(_column.Capacity);
            _oids.Resize(_column.Count * 8);

            //if count is default -> we will process all rows
            long total = Math.Min(count, _column.UnindexedValues);
            // total caps the work at the rows still unindexed, and reading starts at row
            // _values.Count, taking all rows before it as already indexed. For example, with 1,000
            // rows indexed, count 500 and 800 unindexed rows, rows 1,000 to 1,499 are read.
            long index = _values.Count;

            _column.BeginRead(true);
            if (_stringColumn != null && _useAlphabeticalSort)
            {
                _stringColumn.BeginRead(true);
                // The comparer reads text from _stringColumn, so it is created only after
                // BeginRead and is dropped before EndRead.
                _comparer = new StringIndexComparer(_stringColumn);
            }

            // Initial buffer size. When total is 0, the buffer is empty and the chunk loops below
            // never run.
            int bufIndexLen = (int)Math.Min(total, 10000000L);

            Exec(total, index, bufIndexLen);

            if (_stringColumn != null && _useAlphabeticalSort)
            {
                _comparer = null;
                _stringColumn.EndRead(true);
            }
            _column.EndRead(true);
            // The merge has made any stored grouping out of date, so it is rebuilt; when no
            // grouping is stored, none is created.
            if (_groups != null)
            {
                CreateGrouping();
            }

            Log.EndOperation(this);
        }

        /// <summary>
        /// Each branch tests a different type, so at most one runs. Any other value type leaves the
        /// index unchanged, while Exec still closes its reads and regroups.
        /// </summary>
        private void Exec(long total, long index, int bufIndexLen)
        {
            if (_values.Type == typeof(long))
            {
                process(total, index, bufIndexLen, new long[bufIndexLen]);
            }
            if (_values.Type == typeof(int))
            {
                process(total, index, bufIndexLen, new int[bufIndexLen]);
            }
            if (_values.Type == typeof(short))
            {
                process(total, index, bufIndexLen, new short[bufIndexLen]);
            }
            if (_values.Type == typeof(byte))
            {
                process(total, index, bufIndexLen, new byte[bufIndexLen]);
            }
            if (_values.Type == typeof(char))
            {
                process(total, index, bufIndexLen, new char[bufIndexLen]);
            }
            if (_values.Type == typeof(double))
            {
                process(total, index, bufIndexLen, new double[bufIndexLen]);
            }
            if (_values.Type == typeof(float))
            {
                process(total, index, bufIndexLen, new float[bufIndexLen]);
            }
            if (_values.Type == typeof(decimal))
            {
                process(total, index, bufIndexLen, new decimal[bufIndexLen]);
            }
        }

        #region Long
        /// <summary>
        /// Each pass reads up to bufIndexLen values starting at row index, records their row
        /// numbers as oids, and sorts values and oids together so each oid stays paired with its
        /// value. It then merges the pair into the index. A total of 25,000,000 gives chunks of
        /// 10,000,000, 10,000,000 and 5,000,000.
        /// </summary>
        private void process(long total, long index, int bufIndexLen, long[] bufIndexV)
        {
            long[] oids = new long[bufIndexLen];
            while (total > 0)
            {
                bufIndexLen = (int)Math.Min(total, 10000000L);
                // if we reached end of array
                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new long[bufIndexLen];
                    oids = new long[bufIndexLen];
                }
                _column.ReadArray(index, bufIndexV, bufIndexLen);
                for (long i = 0; i < bufIndexLen; i++)
                {
                    // index advances with every row, so oids are absolute row numbers and the next
                    // chunk starts right after this one.
                    oids[i] = index++;
                }

                // Alphabetical mode sorts the long keys through the comparer instead of
                // numerically. Merge must then compare through the same comparer, so the chunk and
                // the index agree on order.
                if (_stringColumn == null || !_useAlphabeticalSort)
                {
                    Array.Sort(bufIndexV, oids);
                    Merge(bufIndexV, oids, false);
                }
                else
                {
                    Array.Sort(bufIndexV, oids, _comparer);
                    Merge(bufIndexV, oids, true);
                }

                total -= bufIndexLen;
            }
        }
        private int find(long[] a, int i, long x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
                j--;
            return i - j;
        }
        /// <summary>
        /// fixed pins both managed buffers so the raw pointers stay valid during the merge, and
        /// BeginWrite and EndWrite bracket the writes to both index columns.
        /// </summary>
        private unsafe void Merge(long[] values, long[] oids, bool isString)
        {
            _values.BeginWrite(true);
            _oids.BeginWrite(true);
            fixed (long* oidsPtr = oids)
            fixed (long* valuesPtr = values)
            {
                Merge(valuesPtr, oidsPtr, values.Length, isString);
            }
            _values.EndWrite(true);
            _oids.EndWrite(true);
        }

        /// <summary>
        /// Merges a sorted batch into the sorted index from the ends backwards. d1 walks down the
        /// existing entries, values walks down the batch, and d2 writes from the new end, so no
        /// existing entry is overwritten before it has moved. The larger head is written each step;
        /// on a tie the batch value is written first and so lands after the existing one, keeping
        /// earlier rows first.
        /// </summary>
        private unsafe void Merge(long* values, long* oids, int len, bool isString)
        {
            long* v1 = (long*)_values.PtrRead; // index column
            long* v2 = values; //new values
            values += len - 1; //move to the end
            oids += len - 1;

            long* d1 = v1 + _values.Count - 1; //last element of the index
            long* o1 = (long*)_oids.PtrRead + _values.Count - 1; //last oid of the index
            long* d2 = v1 + _values.Count + len - 1; //end of index
            long* o2 = (long*)_oids.PtrRead + _values.Count + len - 1; //end of result column of oids
            // Stops once d2 meets d1, since the remaining prefix is already in place. Example:
            // index [2,5,9] with batch [3,9] writes the batch 9, then 9 and 5 from the index, then
            // the batch 3, then stops at 2, giving [2,3,5,9,9]. With an empty index the whole
            // batch is copied.
            while (d2 > d1 && (d1 >= v1 || values >= v2))
            {
                if (values < v2 || d1 >= v1 && (!isString && *d1 > *values || isString && _comparer.Compare(*d1, *values) > 0))
                {
                    *d2-- = *d1--;
                    *o2-- = *o1--;
                }
                else
                {
                    *d2-- = *values--;
                    *o2-- = *oids--;
                }
            }

            // Counts grow only after the loop, because every pointer above was computed from the
            // old Count.
            _values.Count += len;
            _oids.Count += len;
        }
        #endregion
        #region Int
        /// <summary>
        /// Same chunked read, sort and merge as the long overload, with numeric ordering only; the
        /// alphabetical comparer is used only on the long path.
        /// </summary>
        private void process(long total, long index, int bufIndexLen, int[] bufIndexV)
        {
            long[] oids = new long[bufIndexLen];
            while (total > 0)
            {
                bufIndexLen = (int)Math.Min(total, 10000000L);
                // if we reached end of array
                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new int[bufIndexLen];
                    oids = new long[bufIndexLen];
                }
                _column.ReadArray(index, bufIndexV, bufIndexLen);
                for (long i = 0; i < bufIndexLen; i++)
                {
                    oids[i] = index++;
                }
                Array.Sort(bufIndexV, oids);
                Merge(bufIndexV, oids, false);

                total -= bufIndexLen;
            }
        }
        private int find(int[] a, int i, int x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
                j--;
            return i - j;
        }
        /// <summary>
        /// Pins the int buffer and the oid buffer while the pointer merge runs.
        /// </summary>
        private unsafe void Merge(int[] values, long[] oids, bool isString)
        {
            _values.BeginWrite(true);
            _oids.BeginWrite(true);
            fixed (long* oidsPtr = oids)
            fixed (int* valuesPtr = values)
            {
                Merge(valuesPtr, oidsPtr, values.Length, isString);
            }
            _values.EndWrite(true);
            _oids.EndWrite(true);
        }

        /// <summary>
        /// Same backward merge as the long version, with values compared by &gt; only; the caller
        /// here passes false for isString.
        /// </summary>
        private unsafe void Merge(int* values, long* oids, int len, bool isString)
        {
            int* v1 = (int*)_values.PtrRead; // index column
            int* v2 = values; //new values
            values += len - 1; //move to the end
            oids += len - 1;

            int* d1 = v1 + _values.Count - 1; //last element of the index
            long* o1 = (long*)_oids.PtrRead + _values.Count - 1; //last oid of the index
            int* d2 = v1 + _values.Count + len - 1; //end of index
            long* o2 = (long*)_oids.PtrRead + _values.Count + len - 1; //end of result column of oids
            while (d2 > d1 && (d1 >= v1 || values >= v2))
            {
                if (values < v2 || d1 >= v1 && (!isString && *d1 > *values))
                {
                    *d2-- = *d1--;
                    *o2-- = *o1--;
                }
                else
                {
                    *d2-- = *values--;
                    *o2-- = *oids--;
                }
            }

            _values.Count += len;
            _oids.Count += len;
        }
        #endregion
        #region Short
        /// <summary>
        /// Same chunked read, sort and merge as the long overload, using short buffers and numeric
        /// order.
        /// </summary>
        private void process(long total, long index, int bufIndexLen, short[] bufIndexV)
        {
            long[] oids = new long[bufIndexLen];
            while (total > 0)
            {
                bufIndexLen = (int)Math.Min(total, 10000000L);
                // if we reached end of array
                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new short[bufIndexLen];
                    oids = new long[bufIndexLen];
                }
                _column.ReadArray(index, bufIndexV, bufIndexLen);
                for (long i = 0; i < bufIndexLen; i++)
                {
                    oids[i] = index++;
                }
                Array.Sort(bufIndexV, oids);
                Merge(bufIndexV, oids, false);

                total -= bufIndexLen;
            }
        }
        private int find(short[] a, int i, short x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
                j--;
            return i - j;
        }
        private unsafe void Merge(short[] values, long[] oids, bool isString)
        {
            _values.BeginWrite(true);
            _oids.BeginWrite(true);
            fixed (long* oidsPtr = oids)
            fixed (short* valuesPtr = values)
            {
                Merge(valuesPtr, oidsPtr, values.Length, isString);
            }
            _values.EndWrite(true);
            _oids.EndWrite(true);
        }

        /// <summary>
        /// Same backward merge over short values; ties still place batch values after existing
        /// ones.
        /// </summary>
        private unsafe void Merge(short* values, long* oids, int len, bool isString)
        {
            short* v1 = (short*)_values.PtrRead; // index column
            short* v2 = values; //new values
            values += len - 1; //move to the end
            oids += len - 1;

            short* d1 = v1 + _values.Count - 1; //last element of the index
            long* o1 = (long*)_oids.PtrRead + _values.Count - 1; //last oid of the index
            short* d2 = v1 + _values.Count + len - 1; //end of index
            long* o2 = (long*)_oids.PtrRead + _values.Count + len - 1; //end of result column of oids
            while (d2 > d1 && (d1 >= v1 || values >= v2))
            {
                if (values < v2 || d1 >= v1 && (!isString && *d1 > *values))
                {
                    *d2-- = *d1--;
                    *o2-- = *o1--;
                }
                else
                {
                    *d2-- = *values--;
                    *o2-- = *oids--;
                }
            }

            _values.Count += len;
            _oids.Count += len;
        }
        #endregion
        #region Byte
        /// <summary>
        /// Same chunked read, sort and merge, using byte buffers; the oid buffers stay long
        /// regardless of the value width.
        /// </summary>
        private void process(long total, long index, int bufIndexLen, byte[] bufIndexV)
        {
            long[] oids = new long[bufIndexLen];
            while (total > 0)
            {
                bufIndexLen = (int)Math.Min(total, 10000000L);
                // if we reached end of array
                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new byte[bufIndexLen];
                    oids = new long[bufIndexLen];
                }
                _column.ReadArray(index, bufIndexV, bufIndexLen);
                for (long i = 0; i < bufIndexLen; i++)
                {
                    oids[i] = index++;
                }
                Array.Sort(bufIndexV, oids);
                Merge(bufIndexV, oids, false);

                total -= bufIndexLen;
            }
        }
        private int find(byte[] a, int i, byte x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
                j--;
            return i - j;
        }
        private unsafe void Merge(byte[] values, long[] oids, bool isString)
        {
            _values.BeginWrite(true);
            _oids.BeginWrite(true);
            fixed (long* oidsPtr = oids)
            fixed (byte* valuesPtr = values)
            {
                Merge(valuesPtr, oidsPtr, values.Length, isString);
            }
            _values.EndWrite(true);
            _oids.EndWrite(true);
        }

        /// <summary>
        /// Same backward merge over byte values; the oid pointers still step over long slots.
        /// </summary>
        private unsafe void Merge(byte* values, long* oids, int len, bool isString)
        {
            byte* v1 = (byte*)_values.PtrRead; // index column
            byte* v2 = values; //new values
            values += len - 1; //move to the end
            oids += len - 1;

            byte* d1 = v1 + _values.Count - 1; //last element of the index
            long* o1 = (long*)_oids.PtrRead + _values.Count - 1; //last oid of the index
            byte* d2 = v1 + _values.Count + len - 1; //end of index
            long* o2 = (long*)_oids.PtrRead + _values.Count + len - 1; //end of result column of oids
            while (d2 > d1 && (d1 >= v1 || values >= v2))
            {
                if (values < v2 || d1 >= v1 && (!isString && *d1 > *values))
                {
                    *d2-- = *d1--;
                    *o2-- = *o1--;
                }
                else
                {
                    *d2-- = *values--;
                    *o2-- = *oids--;
                }
            }

            _values.Count += len;
            _oids.Count += len;
        }
        #endregion

        #region Char
        /// <summary>
        /// Same chunked read, sort and merge, with char values ordered by their numeric code.
        /// </summary>
        private void process(long total, long index, int bufIndexLen, char[] bufIndexV)
        {
            long[] oids = new long[bufIndexLen];
            while (total > 0)
            {
                bufIndexLen = (int)Math.Min(total, 10000000L);
                // if we reached end of array
                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new char[bufIndexLen];
                    oids = new long[bufIndexLen];
                }
                _column.ReadArray(index, bufIndexV, bufIndexLen);
                for (long i = 0; i < bufIndexLen; i++)
                {
                    oids[i] = index++;
                }
                Array.Sort(bufIndexV, oids);
                Merge(bufIndexV, oids, false);

                total -= bufIndexLen;
            }
        }
        private int find(char[] a, int i, char x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
                j--;
            return i - j;
        }
        private unsafe void Merge(char[] values, long[] oids, bool isString)
        {
            _values.BeginWrite(true);
            _oids.BeginWrite(true);
            fixed (long* oidsPtr = oids)
            fixed (char* valuesPtr = values)
            {
                Merge(valuesPtr, oidsPtr, values.Length, isString);
            }
            _values.EndWrite(true);
            _oids.EndWrite(true);
        }

        /// <summary>
        /// Same backward merge over char values, with the oid column written in step with the
        /// values.
        /// </summary>
        private unsafe void Merge(char* values, long* oids, int len, bool isString)
        {
            char* v1 = (char*)_values.PtrRead; // index column
            char* v2 = values; //new values
            values += len - 1; //move to the end
            oids += len - 1;

            char* d1 = v1 + _values.Count - 1; //last element of the index
            long* o1 = (long*)_oids.PtrRead + _values.Count - 1; //last oid of the index
            char* d2 = v1 + _values.Count + len - 1; //end of index
            long* o2 = (long*)_oids.PtrRead + _values.Count + len - 1; //end of result column of oids
            while (d2 > d1 && (d1 >= v1 || values >= v2))
            {
                if (values < v2 || d1 >= v1 && (!isString && *d1 > *values))
                {
                    *d2-- = *d1--;
                    *o2-- = *o1--;
                }
                else
                {
                    *d2-- = *values--;
                    *o2-- = *oids--;
                }
            }

            _values.Count += len;
            _oids.Count += len;
        }
        #endregion
        #region Double

        /// <summary>
        /// Same chunked read, sort and merge, using double buffers.
        /// </summary>
        private void process(long total, long index, int bufIndexLen, double[] bufIndexV)
        {
            long[] oids = new long[bufIndexLen];
            while (total > 0)
            {
                bufIndexLen = (int)Math.Min(total, 10000000L);
                // if we reached end of array
                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new double[bufIndexLen];
                    oids = new long[bufIndexLen];
                }
                _column.ReadArray(index, bufIndexV, bufIndexLen);
                for (long i = 0; i < bufIndexLen; i++)
                {
                    oids[i] = index++;
                }
                Array.Sort(bufIndexV, oids);
                Merge(bufIndexV, oids, false);

                total -= bufIndexLen;
            }
        }
        private int find(double[] a, int i, double x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
                j--;
            return i - j;
        }
        private unsafe void Merge(double[] values, long[] oids, bool isString)
        {
            _values.BeginWrite(true);
            _oids.BeginWrite(true);
            fixed (long* oidsPtr = oids)
            fixed (double* valuesPtr = values)
            {
                Merge(valuesPtr, oidsPtr, values.Length, isString);
            }
            _values.EndWrite(true);
            _oids.EndWrite(true);
        }

        /// <summary>
        /// Same backward merge over double values using the &gt; operator.
        /// </summary>
        private unsafe void Merge(double* values, long* oids, int len, bool isString)
        {
            double* v1 = (double*)_values.PtrRead; // index column
            double* v2 = values; //new values
            values += len - 1; //move to the end
            oids += len - 1;

            double* d1 = v1 + _values.Count - 1; //last element of the index
            long* o1 = (long*)_oids.PtrRead + _values.Count - 1; //last oid of the index
            double* d2 = v1 + _values.Count + len - 1; //end of index
            long* o2 = (long*)_oids.PtrRead + _values.Count + len - 1; //end of result column of oids
            while (d2 > d1 && (d1 >= v1 || values >= v2))
            {
                if (values < v2 || d1 >= v1 && (!isString && *d1 > *values))
                {
                    *d2-- = *d1--;
                    *o2-- = *o1--;
                }
                else
                {
                    *d2-- = *values--;
                    *o2-- = *oids--;
                }
            }

            _values.Count += len;
            _oids.Count += len;
        }
        #endregion
        #region Float
        /// <summary>
        /// Same chunked read, sort and merge, using float buffers.
        /// </summary>
        private void process(long total, long index, int bufIndexLen, float[] bufIndexV)
        {
            long[] oids = new long[bufIndexLen];
            while (total > 0)
            {
                bufIndexLen = (int)Math.Min(total, 10000000L);
                // if we reached end of array
                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new float[bufIndexLen];
                    oids = new long[bufIndexLen];
                }
                _column.ReadArray(index, bufIndexV, bufIndexLen);
                for (long i = 0; i < bufIndexLen; i++)
                {
                    oids[i] = index++;
                }
                Array.Sort(bufIndexV, oids);
                Merge(bufIndexV, oids, false);

                total -= bufIndexLen;
            }
        }
        private int find(float[] a, int i, float x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
                j--;
            return i - j;
        }
        private unsafe void Merge(float[] values, long[] oids, bool isString)
        {
            _values.BeginWrite(true);
            _oids.BeginWrite(true);
            fixed (long* oidsPtr = oids)
            fixed (float* valuesPtr = values)
            {
                Merge(valuesPtr, oidsPtr, values.Length, isString);
            }
            _values.EndWrite(true);
            _oids.EndWrite(true);
        }

        /// <summary>
        /// Same backward merge over float values; counts grow by the batch length afterwards.
        /// </summary>
        private unsafe void Merge(float* values, long* oids, int len, bool isString)
        {
            float* v1 = (float*)_values.PtrRead; // index column
            float* v2 = values; //new values
            values += len - 1; //move to the end
            oids += len - 1;

            float* d1 = v1 + _values.Count - 1; //last element of the index
            long* o1 = (long*)_oids.PtrRead + _values.Count - 1; //last oid of the index
            float* d2 = v1 + _values.Count + len - 1; //end of index
            long* o2 = (long*)_oids.PtrRead + _values.Count + len - 1; //end of result column of oids
            while (d2 > d1 && (d1 >= v1 || values >= v2))
            {
                if (values < v2 || d1 >= v1 && (!isString && *d1 > *values))
                {
                    *d2-- = *d1--;
                    *o2-- = *o1--;
                }
                else
                {
                    *d2-- = *values--;
                    *o2-- = *oids--;
                }
            }
            _values.Count += len;
            _oids.Count += len;
        }
        #endregion

        #region Decimals
        /// <summary>
        /// Same chunked read, sort and merge, using decimal buffers of the same 10,000,000 maximum
        /// length.
        /// </summary>
        private void process(long total, long index, int bufIndexLen, decimal[] bufIndexV)
        {
            long[] oids = new long[bufIndexLen];
            while (total > 0)
            {
                bufIndexLen = (int)Math.Min(total, 10000000L);
                // if we reached end of array
                if (bufIndexLen != bufIndexV.Length)
                {
                    bufIndexV = new decimal[bufIndexLen];
                    oids = new long[bufIndexLen];
                }
                _column.ReadArray(index, bufIndexV, bufIndexLen);
                for (long i = 0; i < bufIndexLen; i++)
                {
                    oids[i] = index++;
                }
                Array.Sort(bufIndexV, oids);
                Merge(bufIndexV, oids, false);

                total -= bufIndexLen;
            }
        }
        private int find(decimal[] a, int i, decimal x)
        {
            int j = i;
            while (j >= 0 && a[j] >= x)
                j--;
            return i - j;
        }
        private unsafe void Merge(decimal[] values, long[] oids, bool isString)
        {
            _values.BeginWrite(true);
            _oids.BeginWrite(true);
            fixed (long* oidsPtr = oids)
            fixed (decimal* valuesPtr = values)
            {
                Merge(valuesPtr, oidsPtr, values.Length, isString);
            }
            _values.EndWrite(true);
            _oids.EndWrite(true);
        }

        /// <summary>
        /// Same backward merge, with decimal values moved through pointers since decimal is an
        /// unmanaged struct.
        /// </summary>
        private unsafe void Merge(decimal* values, long* oids, int len, bool isString)
        {
            decimal* v1 = (decimal*)_values.PtrRead; // index column
            decimal* v2 = values; //new values
            values += len - 1; //move to the end
            oids += len - 1;

            decimal* d1 = v1 + _values.Count - 1; //last element of the index
            long* o1 = (long*)_oids.PtrRead + _values.Count - 1; //last oid of the index
            decimal* d2 = v1 + _values.Count + len - 1; //end of index
            long* o2 = (long*)_oids.PtrRead + _values.Count + len - 1; //end of result column of oids
            while (d2 > d1 && (d1 >= v1 || values >= v2))
            {
                if (values < v2 || d1 >= v1 && (!isString && *d1 > *values))
                {
                    *d2-- = *d1--;
                    *o2-- = *o1--;
                }
                else
                {
                    *d2-- = *values--;
                    *o2-- = *oids--;
                }
            }
            _values.Count += len;
            _oids.Count += len;
        }
        #endregion
    }

    /// <summary>
    /// Compares rows by alphabetical order of source column values.
    /// </summary>
    internal class StringIndexComparer : Comparer<long>
    {
        private StringColumn _column;
        private bool _caseSensitive;
        private System.Globalization.CultureInfo _culture;

        public StringIndexComparer(StringColumn column)
        {
            _column = column;
            _caseSensitive = column.CaseSensitive;
            // A column without a culture is compared with the invariant culture.
            _culture = column.Culture ?? System.Globalization.CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// x and y are long keys taken from the indexed column, which the string column's Read
        /// turns into text. The comparison ignores case whenever the column is not case sensitive.
        /// </summary>
        public override int Compare(long x, long y)
        {
            // Identical keys are equal without reading any text.
            if (x == y)
                return 0;

            string a, b;
            a = _column.Read(x, out a); // does not allocate new string, reads from buffer
            b = _column.Read(y, out b); // does not allocate new string, reads from buffer

            return string.Compare(a, b, !_caseSensitive, _culture);
        }
    }
}
