/*
 * Finds runs of equal consecutive values in an index's value order and records where each run
 * ends. The result is a column of longs holding each group's exclusive end offset, relative to the
 * range start. The constructors either reuse a result column already registered in Metadata under
 * this operation name and its column names, or take or create one and register it. Exec opens the
 * values for reading and skips the work if the stored result already ends with the range length.
 * Otherwise it runs a process overload chosen by index kind and element type, then appends the
 * range length as the last entry.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// Works over either a single-column BaseIndex or a multi-column BaseIndex2, held in _iIndex;
	/// which constructor ran decides which of the per-column fields are filled.
	/// </summary>
	internal class Grouping : BaseGroupOperation
	{
		/// <summary>
		/// Single-column form; with tempGrouping true, a newly made result column is not added to
		/// Metadata, so later Metadata.Find calls for this value column will not return it.
		/// </summary>
		public Grouping (BaseIndex index, bool tempGrouping = false)
		{
			_name = "Grouping";			

			_iIndex = index;
			// The constructor reads Values for its name, source, display type, table and capacity,
			// so an index whose values are not built is rejected here.
			if (index.Values == null)
			{
				throw new Exception("Index must be built before creating Grouping");
			}
			string[] cols = new string[] { index.Values.FullName };
			// Looking up by operation name plus value column name lets repeated groupings of the
			// same index share one column, which is what lets Exec see that it is already filled.
			_resultColumn = Metadata.Find(_name, cols, false);
			if (_resultColumn == null)
			{
				// If no column is registered, the index's own Groups column is used when present;
				// otherwise a new long column is made in the values' table with the values'
				// capacity.
				_resultColumn = index.Groups == null ? Column.Get(null, typeof(long), index.Values.Table, index.Values.Capacity, null) : index.Groups;
				if (!tempGrouping)
					Metadata.Add(_resultColumn, _name, cols, "", "");
			}
			_stringColumn = index.Values.Source as StringColumn;
			// Alphabetical comparison applies only to string data whose source is a StringColumn
			// with Unique false; the comparer itself is built later in Exec, only while an update
			// runs.
			_useAlphabeticalSort = index.Values.DisplayType == typeof(string) && _stringColumn != null && !_stringColumn.Unique;
		}

		/// <summary>
		/// Short form for a multi-column index: the result column has no name and lives in the
		/// table of the first current column.
		/// </summary>
		public Grouping (BaseIndex2 index) : this(index, null, index.CurrentValues.Columns[0].Table)
		{
		}

		/// <summary>
		/// Multi-column form, in which two rows belong to the same group only when every current
		/// column matches.
		/// </summary>
		public Grouping(BaseIndex2 index, string name, string table, bool tempGrouping = false)
		{
			_name = "Grouping";

			_iIndex = index;
			if (index.CurrentValues == null || index.CurrentValues.Columns.Length == 0)
			{
				throw new Exception("Index must be built before creating Grouping");
			}
			string[] cols = Utils.GetColumnNames(index.CurrentValues);
			_resultColumn = Metadata.Find(_name, cols, false);
			// A registered column is reused only if it lives in the requested table; otherwise the
			// index's Groups column or a new one is taken instead.
			if (_resultColumn == null || _resultColumn.Table != table)
			{
				// The size passed is the current row count times 8.
				_resultColumn = index.Groups == null ? Column.Get(name, typeof(long), table, index.CurrentValues.Count * 8, null) : index.Groups;
				if (!tempGrouping)
					Metadata.Add(_resultColumn, _name, Utils.GetColumnNames(index.Values), "", "");
			}
			// These arrays are filled in column order and read by position in process(any[][]), so
			// types[j], _stringColumns[j], _useAlphabeticalSorts[j] and _comparers[j] all describe
			// current column j.
			types = new Type[index.CurrentValues.Columns.Length];
			_stringColumns = new C1.DataEngine.StringColumn[index.CurrentValues.Columns.Length];
			_useAlphabeticalSorts = new bool[_stringColumns.Length];
			_comparers = new C1.DataEngine.StringIndexComparer[_stringColumns.Length];
			for (int i = 0; i < types.Length; i++)
			{
				types[i] = index.CurrentValues.Columns[i].Type;
				_stringColumns[i] = index.CurrentValues.Columns[i].Source as StringColumn;
				_useAlphabeticalSorts[i] = index.CurrentValues.Columns[i].DisplayType == typeof(string) && _stringColumns[i] != null && !_stringColumns[i].Unique;
				// The single flag is set when any column needs alphabetical comparison; Exec reads
				// it to decide whether to open string columns and build comparers.
				if (_useAlphabeticalSorts[i])
					_useAlphabeticalSort = true;
			}
		}

		public Column Groups
		{
			get { return _resultColumn; }
		}

		/// <summary>
		/// Only a range restriction is supported; a non-null filterOids throws before anything is
		/// logged or read.
		/// </summary>
		public override Column Exec(Range range = null, Column filterOids = null)
		{
			if (filterOids != null)
			{
				throw new ArgumentException("Argument 'filterOids' must be null");
			}

			Log.StartOperation(this);

			// An empty index returns the result column as it is, without opening any column.
			if (_iIndex != null && _iIndex.Count == 0)
			{
				Log.EndOperation(this);
				return _resultColumn;
			}
			// A null range covers the whole index, from 0 to Count - 1 inclusive.
			_range = range == null ? new Range(0, _iIndex.Count - 1) : range;

			long length = _range.Length;
			// process writes boundaries straight through PtrRead, so the column is resized first
			// from the range length, up to one long per row.
			_resultColumn.Resize(_range.Length * 8);

			// Values come from the current MultiColumn for a BaseIndex2 and from Values otherwise;
			// this read session stays open until the end of Exec.
			IColumn col = _iIndex is BaseIndex2 ? (_iIndex as BaseIndex2).CurrentValues : (_iIndex as BaseIndex).Values;
			col.BeginRead(true);

			bool needUpdate = true;

			_resultColumn.BeginWrite(true);
			// A finished result always ends with the range length, so a last entry equal to length
			// means an earlier run already filled the column and the scan is skipped.
			if (_resultColumn.Count > 0)
			{
				long last;
				last = _resultColumn.Read(_resultColumn.Count - 1, out last);
				if (last == length)
					needUpdate = false;
			}

			if (needUpdate)
			{
				Log.WriteLine("Updating...");
				// Each string column is opened for reading and wrapped in a comparer only for the
				// duration of the update; both are released below in the same branch layout.
				if (_useAlphabeticalSort)
				{
					if (_stringColumn != null)
					{
						_stringColumn.BeginRead(true);
						_comparer = new StringIndexComparer(_stringColumn);
					}
					else if (_stringColumns != null)
					{
						for (int i = 0; i < _stringColumns.Length; i++)
						{
							if (_stringColumns[i] != null)
							{
								_stringColumns[i].BeginRead(true);
								_comparers[i] = new StringIndexComparer(_stringColumns[i]);
							}
						}
					}
				}

				// Count is reset so that earlier entries are overwritten; _cnt and _writeI are
				// reset to the state used for the trailing entry written after process.
				_resultColumn.Count = 0;
				_cnt = 1;
				_writeI = 0;
				// A BaseIndex goes through the element type switch in process(); any other index
				// is scanned as multiple columns.
				if (_iIndex != null && _iIndex is BaseIndex)
					process();
				else
					process(new any[100000][]);
				// After process, _writeI is 0 and _cnt is the range length, so one entry equal to
				// the length is appended after the boundaries. For example, values 3,3,4,4,4,8
				// over range 0..5 give boundaries 2 and 5, then 6, so the column holds 2,5,6:
				// groups [0,2), [2,5) and [5,6).
				_writeBuf[_writeI] = _cnt;
				_resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeI + 1);

				if (_useAlphabeticalSort)
				{
					if (_stringColumn != null)
					{
						_comparer = null;
						_stringColumn.EndRead(true);
					}
					else if (_stringColumns != null)
					{
						for (int i = 0; i < _stringColumns.Length; i++)
						{
							if (_stringColumns[i] != null)
							{
								_stringColumns[i].EndRead(true);
								_comparers[i] = null;
							}
						}
					}
				}
			}
			// The write and read sessions are closed whether or not an update ran, in reverse
			// order of opening.
			_resultColumn.EndWrite(true);
			col.EndRead(true);

			Log.EndOperation(this);

			return _resultColumn;
		}

		public override String[] GetColumns()
		{
			return Utils.GetColumnNames(_iIndex);
		}

		public override Type GetResultDisplayType()
		{
			return typeof(long);
		}

		/// <summary>
		/// Rebuilds a grouping from stored metadata. With one operation column, that column's own
		/// info names the source column, found by full name, whose index is grouped. Otherwise, the
		/// first operation column's info lists the source columns, which are wrapped in a new
		/// MultiColumn whose index is grouped.
		/// </summary>
		public static Grouping Deserialize(Metadata.ColumnInfo info)
		{
			Grouping grouping = null;
			if (info.OperationColumns.Length == 1)
			{
				Metadata.ColumnInfo c1Info = Metadata.GetColumnInfo(info.OperationColumns[0]);
				Column c = Metadata.FindByFullname(c1Info.OperationColumns[0]);
				grouping = new Grouping(c.Index, false);
			}
			else
			{
				Metadata.ColumnInfo linqInfo = Metadata.GetColumnInfo(info.OperationColumns[0]);
				Column[] cols = new Column[linqInfo.OperationColumns.Length];
				for (int i = 0; i < cols.Length; i++)
				{
					cols[i] = Metadata.FindByFullname(linqInfo.OperationColumns[i]);
				}
				MultiColumn mc = new MultiColumn(cols);
				grouping = new Grouping(mc.Index);
			}
			return grouping;
		}

		/// <summary>
		/// Chooses the typed scan by the element type of the index values; each overload reads the
		/// values through a pointer of that type.
		/// </summary>
		private void process()
		{
			Column c = (_iIndex as BaseIndex).Values;

			if (c.Type == typeof(long))
				process(new long[100000]);
			else if (c.Type == typeof(int))
				process(new int[100000]);
			else if (c.Type == typeof(short))
				process(new short[100000]);
			else if (c.Type == typeof(byte))
				process(new byte[100000]);
			else if (c.Type == typeof(char))
				process(new char[100000]);
			else if (c.Type == typeof(double))
				process(new double[100000]);
			else if (c.Type == typeof(float))
				process(new float[100000]);
			else if (c.Type == typeof(decimal))
				process(new decimal[100000]);
		}

		/// <summary>
		/// Scans the range from left to right. prev stays on the first row of the current group, so
		/// each row is compared with that row. The first row that differs starts a new group, and
		/// its offset from the range start is written.
		/// </summary>
		unsafe private void process(long[] buf)
		{
			Column c = (_iIndex as BaseIndex).Values;
			long* pRes = (long*)_resultColumn.PtrRead;
			long* oids = (long*)c.PtrRead + _range.StartPosition;
			long* pMaxoids = oids + _range.Length;

			long* prev = oids;
			for (long* p = oids + 1; p < pMaxoids; p++)
			{
				if (*p == *prev)
					continue;
				// For non-unique string codes, two different codes whose strings the comparer
				// reports as equal stay in one group.
				if (_useAlphabeticalSort)
				{
					if (_comparer.Compare(*p, *prev) == 0)
						continue;
				}
				*(pRes++) = (long)(p - oids);
				prev = p;
			}

			// _cnt becomes the range row count, which Exec appends as the final end offset; Count
			// is how far pRes advanced, the number of boundaries written.
			_cnt = pMaxoids - oids;
			_resultColumn.Count = (long*)pRes - (long*)_resultColumn.PtrRead;
		}

		private void processBulk(long[] a, int count, ref long prev)
		{
			for (int i = 0; i < count; i++)
			{
				if (a[i] != prev)
				{
					if (!_useAlphabeticalSort || _comparer.Compare(a[i], prev) != 0)
					{
						_writeBuf[_writeI] = _cnt;
						prev = a[i];
						_writeI++;
						if (_writeI == _writeBuf.Length)
						{
							_resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
							_writeI = 0;
						}
					}
				}
				_cnt++;
			}
		}

		/// <summary>
		/// Same scan as the long overload, for int values and without string comparison.
		/// </summary>
		unsafe private void process(int[] buf)
		{
			Column c = (_iIndex as BaseIndex).Values;
			long* pRes = (long*)_resultColumn.PtrRead;
			int* oids = (int*)c.PtrRead + _range.StartPosition;
			int* pMaxoids = oids + _range.Length;

			int* p = oids;
			int* prev = p;
			for (p = oids + 1; p < pMaxoids; p++)
			{
				if (*p == *prev)
					continue;
				*(pRes++) = (long)(p - oids);
				prev = p;
			}

			_cnt = pMaxoids - oids;
			_resultColumn.Count = (long*)pRes - (long*)_resultColumn.PtrRead;
		}

		private void processBulk(int[] a, int count, ref int prev)
		{
			for (int i = 0; i < count; i++)
			{
				if (a[i] != prev)
				{
					_writeBuf[_writeI] = _cnt;
					prev = a[i];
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
		/// Same scan for short values.
		/// </summary>
		unsafe private void process(short[] buf)
		{
			Column c = (_iIndex as BaseIndex).Values;
			long* pRes = (long*)_resultColumn.PtrRead;
			short* oids = (short*)c.PtrRead + _range.StartPosition;
			short* pMaxoids = oids + _range.Length;

			short* p = oids;
			short* prev = p;
			for (p = oids + 1; p < pMaxoids; p++)
			{
				if (*p == *prev)
					continue;
				*(pRes++) = (long)(p - oids);
				prev = p;
			}

			_cnt = pMaxoids - oids;
			_resultColumn.Count = (long*)pRes - (long*)_resultColumn.PtrRead;
		}

		private void processBulk(short[] a, int count, ref short prev)
		{
			for (int i = 0; i < count; i++)
			{
				if (a[i] != prev)
				{
					_writeBuf[_writeI] = _cnt;
					prev = a[i];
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
		/// Same scan for byte values.
		/// </summary>
		unsafe private void process(byte[] buf)
		{
			Column c = (_iIndex as BaseIndex).Values;
			long* pRes = (long*)_resultColumn.PtrRead;
			byte* oids = (byte*)c.PtrRead + _range.StartPosition;
			byte* pMaxoids = oids + _range.Length;

			byte* p = oids;
			byte* prev = p;
			for (p = oids + 1; p < pMaxoids; p++)
			{
				if (*p == *prev)
					continue;
				*(pRes++) = (long)(p - oids);
				prev = p;
			}

			_cnt = pMaxoids - oids;
			_resultColumn.Count = (long*)pRes - (long*)_resultColumn.PtrRead;
		}

		private void processBulk(byte[] a, int count, ref byte prev)
		{
			for (int i = 0; i < count; i++)
			{
				if (a[i] != prev)
				{
					_writeBuf[_writeI] = _cnt;
					prev = a[i];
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
		/// Same scan for char values.
		/// </summary>
		unsafe private void process(char[] buf)
		{
			Column c = (_iIndex as BaseIndex).Values;
			long* pRes = (long*)_resultColumn.PtrRead;
			char* oids = (char*)c.PtrRead + _range.StartPosition;
			char* pMaxoids = oids + _range.Length;

			char* p = oids;
			char* prev = p;
			for (p = oids + 1; p < pMaxoids; p++)
			{
				if (*p == *prev)
					continue;
				*(pRes++) = (long)(p - oids);
				prev = p;
			}

			_cnt = pMaxoids - oids;
			_resultColumn.Count = (long*)pRes - (long*)_resultColumn.PtrRead;
		}

		private void processBulk(char[] a, int count, ref char prev)
		{
			for (int i = 0; i < count; i++)
			{
				if (a[i] != prev)
				{
					_writeBuf[_writeI] = _cnt;
					prev = a[i];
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
		/// Same scan for double values; since NaN never equals itself under ==, each NaN row starts
		/// a new group.
		/// </summary>
		unsafe private void process(double[] buf)
		{
			Column c = (_iIndex as BaseIndex).Values;
			long* pRes = (long*)_resultColumn.PtrRead;
			double* oids = (double*)c.PtrRead + _range.StartPosition;
			double* pMaxoids = oids + _range.Length;

			double* p = oids;
			double* prev = p;
			for (p = oids + 1; p < pMaxoids; p++)
			{
				if (*p == *prev)
					continue;
				*(pRes++) = (long)(p - oids);
				prev = p;
			}

			_cnt = pMaxoids - oids;
			_resultColumn.Count = (long*)pRes - (long*)_resultColumn.PtrRead;
		}

		private void processBulk(double[] a, int count, ref double prev)
		{
			for (int i = 0; i < count; i++)
			{
				if (a[i] != prev)
				{
					_writeBuf[_writeI] = _cnt;
					prev = a[i];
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
		/// Same scan for float values; NaN rows each start a new group for the same reason as with
		/// doubles.
		/// </summary>
		unsafe private void process(float[] buf)
		{
			Column c = (_iIndex as BaseIndex).Values;
			long* pRes = (long*)_resultColumn.PtrRead;
			float* oids = (float*)c.PtrRead + _range.StartPosition;
			float* pMaxoids = oids + _range.Length;

			float* p = oids;
			float* prev = p;
			for (p = oids + 1; p < pMaxoids; p++)
			{
				if (*p == *prev)
					continue;
				*(pRes++) = (long)(p - oids);
				prev = p;
			}

			_cnt = pMaxoids - oids;
			_resultColumn.Count = (long*)pRes - (long*)_resultColumn.PtrRead;
		}

		private void processBulk(float[] a, int count, ref float prev)
		{
			for (int i = 0; i < count; i++)
			{
				if (a[i] != prev)
				{
					_writeBuf[_writeI] = _cnt;
					prev = a[i];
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
		/// Same scan for decimal values.
		/// </summary>
		unsafe private void process(decimal[] buf)
		{
			Column c = (_iIndex as BaseIndex).Values;
			long* pRes = (long*)_resultColumn.PtrRead;
			decimal* oids = (decimal*)c.PtrRead + _range.StartPosition;
			decimal* pMaxoids = oids + _range.Length;

			decimal* p = oids;
			decimal* prev = p;
			for (p = oids + 1; p < pMaxoids; p++)
			{
				if (*p == *prev)
					continue;
				*(pRes++) = (long)(p - oids);
				prev = p;
			}

			_cnt = pMaxoids - oids;
			_resultColumn.Count = (long*)pRes - (long*)_resultColumn.PtrRead;
		}

		private void processBulk(decimal[] a, int count, ref decimal prev)
		{
			for (int i = 0; i < count; i++)
			{
				if (a[i] != prev)
				{
					_writeBuf[_writeI] = _cnt;
					prev = a[i];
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
		/// Multi-column scan over positions StartPosition+1 to EndPosition. Each row is compared
		/// with the first row of the current group, column by column, and comparison stops at the
		/// first column that differs. oids holds each column's base pointer, which is cast per
		/// column according to types.
		/// </summary>
		private unsafe void process(any[][] a)
		{
			MultiColumn col = (_iIndex as BaseIndex2).CurrentValues;
			int n = col.Columns.Length;
			byte*[] oids = new byte*[n];
			for (int i = 0; i < n; i++)
				oids[i] = col.Columns[i].PtrRead;

			long prev = _range.StartPosition;
			long* pRes = (long*)_resultColumn.PtrRead;
			for (long cur = _range.StartPosition + 1; cur <= _range.EndPosition; cur++)
			{
				bool eq = true;
				for (int j = 0; j < n && eq; j++)
				{
					if (types[j] == typeof(long))
					{
						if (*((long*)oids[j] + cur) != *((long*)oids[j] + prev))
						{
							// A long column may hold string codes; a code difference is ignored
							// when that column's comparer reports the strings as equal.
							if (!_useAlphabeticalSorts[j] || _comparers[j].Compare(*((long*)oids[j] + cur), *((long*)oids[j] + prev)) != 0)
								eq = false;
						}
					}
					else if (types[j] == typeof(int))
					{
						if (*((int*)oids[j] + cur) != *((int*)oids[j] + prev))
						{
							eq = false;
						}
					}
					else if (types[j] == typeof(short))
					{
						if (*((short*)oids[j] + cur) != *((short*)oids[j] + prev))
						{
							eq = false;
						}
					}
					else if (types[j] == typeof(byte))
					{
						if (*((byte*)oids[j] + cur) != *((byte*)oids[j] + prev))
						{
							eq = false;
						}
					}
					else if (types[j] == typeof(char))
					{
						if (*((char*)oids[j] + cur) != *((char*)oids[j] + prev))
						{
							eq = false;
						}
					}
					else if (types[j] == typeof(double))
					{
						if (*((double*)oids[j] + cur) != *((double*)oids[j] + prev))
						{
							eq = false;
						}
					}
					else if (types[j] == typeof(float))
					{
						if (*((float*)oids[j] + cur) != *((float*)oids[j] + prev))
						{
							eq = false;
						}
					}
					else if (types[j] == typeof(decimal))
					{
						if (*((decimal*)oids[j] + cur) != *((decimal*)oids[j] + prev))
						{
							eq = false;
						}
					}
				}
				if (!eq)
				{
					*(pRes++) = cur - _range.StartPosition;
					prev = cur;
				}
			}
			// Range row count, appended by Exec as the final end offset.
			_cnt = _range.Length;
			_resultColumn.Count = (long*)pRes - (long*)_resultColumn.PtrRead;
		}

		private void processBulk(any[][] a, int count, ref any[] prev)
		{
			int n = prev.Length;
			for (int j = 0; j < count; j++)
			{
				bool eq = true;
				for (int i = 0; i < n && eq != false; i++)
				{
					if (types[i] == typeof(long))
					{
						if (a[j][i].longValue != prev[i].longValue)
						{
							if (!_useAlphabeticalSorts[i] || _comparers[i].Compare(a[j][i].longValue, prev[i].longValue) != 0)
								eq = false;
						}
					}
					else if (types[i] == typeof(int))
					{
						if (a[j][i].intValue != prev[i].intValue)
						{
							eq = false;
						}
					}
					else if (types[i] == typeof(short))
					{
						if (a[j][i].shortValue != prev[i].shortValue)
						{
							eq = false;
						}
					}
					else if (types[i] == typeof(byte))
					{
						if (a[j][i].byteValue != prev[i].byteValue)
						{
							eq = false;
						}
					}
					else if (types[i] == typeof(char))
					{
						if (a[j][i].charValue != prev[i].charValue)
						{
							eq = false;
						}
					}
					else if (types[i] == typeof(double))
					{
						if (a[j][i].doubleValue != prev[i].doubleValue)
						{
							eq = false;
						}
					}
					else if (types[i] == typeof(float))
					{
						if (a[j][i].floatValue != prev[i].floatValue)
						{
							eq = false;
						}
					}
					else if (types[i] == typeof(decimal))
					{
						if (a[j][i].decimalValue != prev[i].decimalValue)
						{
							eq = false;
						}
					}
				}
				if (!eq)
				{
					_writeBuf[_writeI] = _cnt;
					prev = a[j];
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
		/// Staging buffer that Exec flushes through WriteArray; after process it holds only the
		/// trailing length entry.
		/// </summary>
		private long[] _writeBuf = new long[100000];
		/// <summary>
		/// Position in _writeBuf of the next entry; 0 after each process overload.
		/// </summary>
		private int _writeI;
		/// <summary>
		/// Value Exec appends last; each process overload sets it to the range length.
		/// </summary>
		private long _cnt;

		/// <summary>
		/// Holds either a BaseIndex or a BaseIndex2; members cast it according to which constructor
		/// ran.
		/// </summary>
		private IIndex _iIndex;
		/// <summary>
		/// Element types of the current columns, set only by the multi-column constructor.
		/// </summary>
		private Type[] types;
		/// <summary>
		/// String source of a single-column index, or null when the source is not a StringColumn.
		/// </summary>
		private StringColumn _stringColumn;
		private StringColumn[] _stringColumns;
		private StringIndexComparer _comparer;
		private StringIndexComparer[] _comparers;
		private bool _useAlphabeticalSort = false;
		private bool[] _useAlphabeticalSorts;
	}
}
