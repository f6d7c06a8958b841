/*
 * Turns the values an index exposes into group boundaries over runs of equal adjacent values. A
 * scan over a range records each row whose value differs from the first row of the current group,
 * as an offset from the range start, and Exec appends the range length, so values [5,5,7,7,7,9]
 * give [2,5,6]. Single-column indexes use a per-type pointer scan and multi-column indexes use a
 * row scan. Exec locks the columns and skips the scan when the stored result already ends with the
 * range length. Unless the grouping is temporary, the result column is registered in the metadata
 * so Deserialize can rebuild the operation.
 */
using System;
using System.Collections.Generic;

namespace C1.DataEngine
{
	internal class Grouping : BaseGroupOperation
	{
		// write buffer
		private long[] _writeBuf = new long[100000];

		// index on values in column
		private IIndex _iIndex;

		// for alphabetical sorting
		private bool _useAlphabeticalSort;
		/// <summary>
		/// Compares string-column references by their text on the single-column path. It is set
		/// only inside Exec while the string column is open for reading, and is reset to null
		/// afterwards.
		/// </summary>
		private TableValueComparer _comparer;
		/// <summary>
		/// Per-column comparers for the multi-column path. Exec fills them for each column that has
		/// a string source and clears them again after the scan.
		/// </summary>
		private TableValueComparer[] _comparers;
		/// <summary>
		/// String source of a single-column index, or null when the values are not backed by one.
		/// The multi-column constructor never sets it, so it stays null there.
		/// </summary>
		private StringColumn _stringColumn;
		private StringColumn[] _stringColumns;
		/// <summary>
		/// Running row position for the buffered processBulk scans, also written as the closing
		/// entry. The pointer scans set it to the range length when they finish.
		/// </summary>
		private long _cnt;
		/// <summary>
		/// Number of filled slots in _writeBuf. When it reaches the buffer length the buffer is
		/// flushed to the result column and the count restarts at zero.
		/// </summary>
		private int _writeI;
		/// <summary>
		/// Per-column flag for the multi-column path. It is true only for string display columns
		/// backed by an unindexed StringColumn, and any true entry also turns on
		/// _useAlphabeticalSort.
		/// </summary>
		private bool[] _useAlphabeticalSorts;
		/// <summary>
		/// Storage types of the index's current value columns. The multi-column scans use them to
		/// pick the comparison for each column.
		/// </summary>
		private Type[] types;

		// Column as parameter for calculations
		public Grouping(BaseIndex index, bool tempGrouping = false)
		{
			_name = "Grouping";
			_iIndex = index;

			// check index
			if (index.Values == null)
				throw new Exception("Index must be built before creating Grouping");

			// find or create result column with column name and "Grouping" operation
			var cols = new string[] { index.Values.FullName };
			var meta = index.Values.Meta;
			// A column already registered for Grouping over the same values column is reused, so
			// repeated groupings of one column share one result.
			_resultColumn = meta.Find(_name, cols);
			if (_resultColumn == null)
			{
				// Prefers the index's own Groups column; otherwise a new long column is created in
				// the values' table with their capacity. A temporary grouping is not added to the
				// metadata, so a later Find will not return it.
				_resultColumn = index.Groups ?? ColumnImpl.Get(meta, null, typeof(long), index.Values.Table, index.Values.Capacity);
				if (!tempGrouping)
					meta.Add(_resultColumn, _name, cols);
			}

			// get string column and determine alphabetical sorting
			_stringColumn = index.Values.Source as StringColumn;
			// Only an unindexed string source gets the text comparer. Other types, and indexed
			// string columns, are grouped by raw value equality alone.
			_useAlphabeticalSort = index.Values.DisplayType == typeof(string) && _stringColumn != null && !_stringColumn.IsIndexed;
		}

		// multicolumn as a parameter for calculations
		public Grouping(BaseIndex2 index)
			: this(index, null, index.CurrentValues.Columns[0].Table)
		{

		}

		/// <summary>
		/// Special case of Index2 -- name and table are specifed
		/// </summary>
		public Grouping(BaseIndex2 index, string name, string table, bool tempGrouping = false)
		{
			_name = "Grouping";
			_iIndex = index;

			// check index
			if (index.CurrentValues == null || index.CurrentValues.Columns.Length == 0)
				throw new Exception("Index must be built before creating Grouping");

			// find or create result column with column name and "Grouping" operation
			var names = Utils.GetColumnNames(index.CurrentValues);
			var meta = index.CurrentValues.Meta;
			// The lookup uses the current value column names. A match that lives in a different
			// table from the one requested is replaced by a new column in that table.
			_resultColumn = meta.Find(_name, names);
			if (_resultColumn == null || _resultColumn.Table != table)
			{
				_resultColumn = index.Groups ?? ColumnImpl.Get(meta, name, typeof(long), table, index.CurrentValues.Count * 8);
				if (!tempGrouping)
					meta.Add(_resultColumn, _name, Utils.GetColumnNames(index.Values));
			}

			// get types of columns
			this.types = new Type[index.CurrentValues.Columns.Length];
			_stringColumns = new StringColumn[index.CurrentValues.Columns.Length];
			_useAlphabeticalSorts = new bool[_stringColumns.Length];
			_comparers = new TableValueComparer[_stringColumns.Length];
			// Captures each column's type, string source and comparison mode once, so the row
			// scans only index into these arrays.
			for (int i = 0; i < this.types.Length; i++)
			{
				this.types[i] = index.CurrentValues.Columns[i].Type;
				_stringColumns[i] = index.CurrentValues.Columns[i].Source as StringColumn;
				_useAlphabeticalSorts[i] = index.CurrentValues.Columns[i].DisplayType == typeof(string) 
					&& _stringColumns[i] != null && !_stringColumns[i].IsIndexed;
				if (_useAlphabeticalSorts[i])
					_useAlphabeticalSort = true;
			}
		}

		#region IOperation members

		/// <summary>
		/// This is the same column Exec returns; it exists before Exec but holds boundaries only
		/// after a run.
		/// </summary>
		public ColumnImpl Groups
		{
			get { return _resultColumn; }
		}

		/// <summary>
		/// Builds or reuses the boundary column for the given range, which defaults to the whole
		/// index; filterOids is not supported and must be null. The body holds a lock on this
		/// instance, so concurrent Exec calls on one Grouping run one after another.
		/// </summary>
		public override ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
		{
			lock (this)
			{
				// Clears a cancel left over from an earlier run. A Cancel that arrives during this
				// run still stops the scan.
				_cancelled = false;

				// check arguments
				if (filterOids != null)
					throw new ArgumentException("Argument 'filterOids' must be null");

				// let debug windows know we're running
				OperationTracker.Begin(this);

				// empty index: nothing to group
				if (_iIndex != null && _iIndex.Count == 0)
				{
					// An empty index returns the result column untouched, without locking or
					// resizing it.
					OperationTracker.End(this);
					return _resultColumn;
				}

				// determine range
				_range = range ?? new Range(0, _iIndex.Count - 1);
				// The range length is also the last value a finished run writes, and the reuse
				// check below compares against it.
				long distinctRange = _range.Length;

				// use column for calculations
				try
				{
					// Locks the set returned by GetColumnsForLock; the finally block unlocks it
					// even if the scan throws.
					LockColumns();

					// Leaves room for one eight-byte offset per row. The scan writes at most
					// Length - 1 boundaries plus the closing count; six rows that all differ give
					// 1,2,3,4,5,6.
					_resultColumn.Resize(_range.Length * 8);

					// lock source column, preparing for usage
					IColumn values = _iIndex is BaseIndex2 ? (IColumn)((BaseIndex2)_iIndex).CurrentValues : ((BaseIndex)_iIndex).Values;
					values.BeginRead();

					// check if re-evaluation is required
					bool update = true;
					_resultColumn.BeginWrite();
					// A finished result for a range of this length ends with that length, so a
					// stored [2,5,6] with a six-row range is kept as it is.
					if (_resultColumn.Count > 0)
					{
						// only check last value--repeats will exist all over...
						long lastValue;
						lastValue = _resultColumn.Read(_resultColumn.Count - 1, out lastValue);
						if (lastValue == distinctRange)
							update = false;
					}
					if (update)
					{
						// updating column!
						OperationTracker.Status("Updating...");

						// protect for alphabetical sorting
						if (_useAlphabeticalSort)
                            if (_stringColumn != null)
                            {
                                // Opens the string column and builds a comparer that knows whether
                                // nulls are allowed and which long stands for null, so scans can
                                // match references with equal text.
                                _stringColumn.BeginRead();
                                var baseIndex = (BaseIndex)_iIndex;
                                _comparer = new TableValueComparer(_stringColumn, baseIndex.Values.AllowNull, baseIndex.Values.NullValue.LongValue);
                            }
                            else if (_stringColumns != null)
                            {
                                var baseIndex = (BaseIndex2)_iIndex;
                                // Comparers are made for every column with a string source, even
                                // where that column's flag is off; the scans consult them only
                                // where the per-column flag is set.
                                for (int i = 0; i < _stringColumns.Length; i++)
                                    if (_stringColumns[i] != null)
                                    {
                                        _stringColumns[i].BeginRead();
                                        _comparers[i] = new TableValueComparer(_stringColumns[i], baseIndex.Values.Columns[i].AllowNull, baseIndex.Values.Columns[i].NullValue.LongValue);
                                    }
                            }

                        // reset column
                        _resultColumn.Count = 0;
						// These counters feed the buffered path and the closing write; the pointer
						// scans overwrite _cnt with the range length.
						_cnt = 1;
						_writeI = 0;

						// build groups
                        if (_iIndex != null && _iIndex is BaseIndex)
                        {
                            // A single-column index dispatches on the storage type of its values
                            // column.
                            process();
                        }
                        else
                        {
                            // The array passed here selects the multi-column overload.
                            process(new CellValue[100000][]);
                        }
                        // write the last item
                        _writeBuf[_writeI] = _cnt;
                        _resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeI + 1);

                        // unprotect alphabetical sort handling
                        if (_useAlphabeticalSort)
                            if (_stringColumn != null)
                            {
                                // Each comparer is dropped before its string column's read is
                                // ended, mirroring the order in which they were set up.
                                _comparer = null;
                                _stringColumn.EndRead();
                            }
                            else if (_stringColumns != null)
                            {
                                for (int i = 0; i < _stringColumns.Length; i++)
                                    if (_stringColumns[i] != null)
                                    {
                                        _stringColumns[i].EndRead();
                                        _comparers[i] = null;
                                    }
                            }
                    }
                    // A cancelled run leaves an empty result, so the next Exec sees Count 0 and
                    // rebuilds instead of reusing a partial column.
                    if (_cancelled)
                    {
                        // operation is cancellled midway into it!
                        _resultColumn.Count = 0;
                    }
                    _resultColumn.EndWrite();
					values.EndRead();

					// unlock
					OperationTracker.End(this);
				}
				finally
				{
					UnlockColumns();
				}

                return _resultColumn;
			}
		}

		public override string[] GetColumns()
		{
			return Utils.GetColumnNames(_iIndex);
		}
		#endregion

		#region IOperation utility functions

		/// <summary>
		/// Always long, because entries are row offsets and a closing row count rather than values
		/// of the source column.
		/// </summary>
		public override Type GetResultDisplayType()
		{
			// is column count long or row count?
			// same as ordering.
			return typeof(long);
		}

		#endregion

		/// <summary>
		/// Rebuilds a grouping from a metadata entry: one operation column means a single-column
		/// index, and any other count means a multi-column index. In both branches the first
		/// operation column's own entry lists the source columns whose index is used. Both
		/// construct a non-temporary grouping, so the constructor's Find picks up the registered
		/// result column.
		/// </summary>
		public static Grouping Deserialize(Metadata.ColumnInfo info)
		{
			Grouping group = null;
			if (info.OperationColumns.Length == 1)
			{
				Metadata.ColumnInfo cinfo = info.Meta.GetColumnInfo(info.OperationColumns[0]);
				BaseIndex idx = info.Meta.FindByFullname(cinfo.OperationColumns[0]).Index;
				group = new Grouping(idx);
			}
			else
			{
				Metadata.ColumnInfo cinfo = info.Meta.GetColumnInfo(info.OperationColumns[0]);
				var columns = new ColumnImpl[cinfo.OperationColumns.Length];
				for (int i = 0; i < columns.Length; i++)
				{
					columns[i] = info.Meta.FindByFullname(cinfo.OperationColumns[i]);
				}
				MultiColumn multiColumn = new MultiColumn(columns);
				BaseIndex2 idx = multiColumn.Index;
				group = new Grouping(idx);
			}
			return group;
		}

		/// <summary>
		/// Collects the result column, the index's value columns and, when text comparison is on,
		/// the string sources. LockColumns holds this set for the whole of Exec.
		/// </summary>
		protected override ColumnImpl[] GetColumnsForLock()
		{
			var columns = new List<ColumnImpl>();
			columns.Add(_resultColumn);
			if (_iIndex is BaseIndex)
			{
				columns.Add(((BaseIndex)_iIndex).Values);
				if (_useAlphabeticalSort && _stringColumn != null)
					columns.Add(_stringColumn);
			}
			else if (_iIndex is BaseIndex2)
			{
				columns.AddRange(((BaseIndex2)_iIndex).Values.Columns);
				if (_useAlphabeticalSort && _stringColumns != null)
					columns.AddRange(_stringColumns);
			}
			return columns.ToArray();
		}
		/// <summary>
		/// Picks the pointer scan that matches the values column's storage type. Any other type
		/// runs no scan, so Exec writes only the closing entry _cnt.
		/// </summary>
		private void process()
		{
			// jump into routine with appropriate type
			ColumnImpl col = ((BaseIndex) _iIndex).Values;
			if (col.Type == typeof(long))
				process(new long[100000]);
			else if (col.Type == typeof(int))
				process(new int[100000]);
			else if (col.Type == typeof(Int16))
				process(new Int16[100000]);
			else if (col.Type == typeof(sbyte))
				process(new sbyte[100000]);
			else if (col.Type == typeof(byte))
				process(new byte[100000]);
            else if (col.Type == typeof(char))
                process(new char[100000]);
            else if (col.Type == typeof(double))
				process(new double[100000]);
			else if (col.Type == typeof(Single))
				process(new Single[100000]);
			else if (col.Type == typeof(decimal))
				process(new decimal[100000]);
		}
		/// <summary>
		/// Walks the raw longs of the range with ptrNext on the first row of the current group.
		/// Each row that differs is written as its offset from the range start; for unindexed
		/// strings the text must differ too. Entries go straight through PtrRead, relying on the
		/// Resize in Exec for room.
		/// </summary>
		private unsafe void process(long[] buf)
		{
			// go by columns
            ColumnImpl col = ((BaseIndex) _iIndex).Values;
			long* ptrResult = (long*)_resultColumn.PtrRead;
			long* ptrCur = ((long*) col.PtrRead) + _range.StartPosition;
			long* ptrLast = ptrCur + _range.Length;
			long* ptrNext = ptrCur;
			long* ptrStart = ptrCur;
			// Starts at the second row, because the first row opens the first group and is never
			// written. A range holding one distinct value therefore produces no boundaries here.
			ptrCur++;
			for (; ptrCur < ptrLast && !_cancelled; ptrCur++)
			{
				if (ptrCur[0] == ptrNext[0])
					continue;
				// Different references whose strings compare equal stay in the current group.
				if (_useAlphabeticalSort && _comparer.Compare(ptrCur[0], ptrNext[0]) == 0)
					continue;

				// Stores an offset from the range start, not an absolute row: with StartPosition
				// 10, a change at row 12 is stored as 2.
				ptrResult[0] = ptrCur - ptrStart;
				ptrResult++;
				ptrNext = ptrCur;
			}

			// required for public interface below
			_cnt = ptrLast - ptrStart;

			// distincts is resized, since not all valules are distincts
			_resultColumn.Count = ((byte*) ptrResult - _resultColumn.PtrRead)/8;
        }

		/// <summary>
		/// Buffered variant of the scan. It writes _cnt into _writeBuf for each value change and
		/// flushes full buffers, while _cnt advances once per element. prev changes only on a new
		/// group, so each element is compared with the first value of its run.
		/// </summary>
		private void processBulk(long[] a, int count, ref long prev)
		{
			for (int i = 0; i < count; i++)
			{
				//check new value with previous
				if (a[i] != prev)
				{
					// With text comparison on, a raw difference counts as a new group only if the
					// strings differ as well.
					if (!_useAlphabeticalSort || _comparer.Compare(a[i], prev) != 0)
					{
						// create write buffer and write once full
						_writeBuf[_writeI] = _cnt;
						prev = a[i];
						_writeI++;
						if (_writeI == _writeBuf.Length)
						{
							// A full buffer is written at the column's current Count, and _writeI
							// restarts at zero so the buffer is reused.
							_resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
							_writeI = 0;
						}
					}
				}

				// store increment
				_cnt++;
			}
		}

		/// <summary>
		/// Same pointer scan as the long overload, over four-byte ints with plain equality only.
		/// </summary>
		private unsafe void process(int[] buf)
		{
			// go by columns
			ColumnImpl col = ((BaseIndex) _iIndex).Values;
			long* ptrResult = (long*)_resultColumn.PtrRead;
			int* ptrCur = ((int*)col.PtrRead) + _range.StartPosition;
			int* ptrLast = ptrCur + _range.Length;
			int* ptrNext = ptrCur;
			int* ptrStart = ptrCur;
			ptrCur++;
			for (; ptrCur < ptrLast && !_cancelled; ptrCur++)
			{
				if (ptrCur[0] == ptrNext[0])
					continue;

				ptrResult[0] = ptrCur - ptrStart;
				ptrResult++;
				ptrNext = ptrCur;
			}

			// required for public interface below
			_cnt = ptrLast - ptrStart;

			// distincts is resized, since not all valules are distincts
			_resultColumn.Count = ((byte*)ptrResult - _resultColumn.PtrRead) / 8;
        }
		
		/// <summary>
		/// Same buffered scan as the long overload, without the text comparer.
		/// </summary>
		private void processBulk(int[] a, int count, ref int prev)
		{
			for (int i = 0; i < count; i++)
			{
				//check new value with previous
				if (a[i] != prev)
				{
					// create write buffer and write once full
					_writeBuf[_writeI] = _cnt;
					prev = a[i];
					_writeI++;
					if (_writeI == _writeBuf.Length)
					{
						_resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
						_writeI = 0;
					}
				}

				// store increment
				_cnt++;
			}
		}

		/// <summary>
		/// Same pointer scan over 16-bit values.
		/// </summary>
		private unsafe void process(Int16[] buf)
		{
			// go by columns
			ColumnImpl col = ((BaseIndex) _iIndex).Values;
			long* ptrResult = (long*)_resultColumn.PtrRead;
			Int16* ptrCur = ((Int16*)col.PtrRead) + _range.StartPosition;
			Int16* ptrLast = ptrCur + _range.Length;
			Int16* ptrNext = ptrCur;
			Int16* ptrStart = ptrCur;
			ptrCur++;
			for (; ptrCur < ptrLast && !_cancelled; ptrCur++)
			{
				if (ptrCur[0] == ptrNext[0])
					continue;

				ptrResult[0] = ptrCur - ptrStart;
				ptrResult++;
				ptrNext = ptrCur;
			}

			// required for public interface below
			_cnt = ptrLast - ptrStart;

			// distincts is resized, since not all valules are distincts
			_resultColumn.Count = ((byte*)ptrResult - _resultColumn.PtrRead) / 8;
        }
		
		private void processBulk(Int16[] a, int count, ref Int16 prev)
		{
			for (int i = 0; i < count; i++)
			{
				//check new value with previous
				if (a[i] != prev)
				{
					// create write buffer and write once full
					_writeBuf[_writeI] = _cnt;
					prev = a[i];
					_writeI++;
					if (_writeI == _writeBuf.Length)
					{
						_resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
						_writeI = 0;
					}
				}

				// store increment
				_cnt++;
			}
		}

		/// <summary>
		/// Same pointer scan over signed bytes.
		/// </summary>
		private unsafe void process(sbyte[] buf)
		{
			// go by columns
            ColumnImpl col = ((BaseIndex) _iIndex).Values;
			long* ptrResult = (long*)_resultColumn.PtrRead;
			sbyte* ptrCur = ((sbyte*) col.PtrRead) + _range.StartPosition;
			sbyte* ptrLast = ptrCur + _range.Length;
			sbyte* ptrNext = ptrCur;
			sbyte* ptrStart = ptrCur;
			ptrCur++;
			for (; ptrCur < ptrLast && !_cancelled; ptrCur++)
			{
				if (ptrCur[0] == ptrNext[0])
					continue;

				ptrResult[0] = ptrCur - ptrStart;
				ptrResult++;
				ptrNext = ptrCur;
			}

			// required for public interface below
			_cnt = ptrLast - ptrStart;

			// distincts is resized, since not all valules are distincts
			_resultColumn.Count = ((byte*)ptrResult - _resultColumn.PtrRead)/ 8;
        }
		private void processBulk(sbyte[] a, int count, ref sbyte prev)
		{
			for (int i = 0; i < count; i++)
			{
				//check new value with previous
				if (a[i] != prev)
				{
					// create write buffer and write once full
					_writeBuf[_writeI] = _cnt;
					prev = a[i];
					_writeI++;
					if (_writeI == _writeBuf.Length)
					{
						_resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
						_writeI = 0;
					}
				}

				// store increment
				_cnt++;
			}
		}

		/// <summary>
		/// Same pointer scan over bytes.
		/// </summary>
		private unsafe void process(byte[] buf)
		{
			// go by columns
            ColumnImpl col = ((BaseIndex) _iIndex).Values;
			long* ptrResult = (long*)_resultColumn.PtrRead;
			byte* ptrCur = ((byte*) col.PtrRead) + _range.StartPosition;
			byte* ptrLast = ptrCur + _range.Length;
			byte* ptrNext = ptrCur;
			byte* ptrStart = ptrCur;
			ptrCur++;
			for (; ptrCur < ptrLast && !_cancelled; ptrCur++)
			{
				if (ptrCur[0] == ptrNext[0])
					continue;

				ptrResult[0] = ptrCur - ptrStart;
				ptrResult++;
				ptrNext = ptrCur;
			}

			// required for public interface below
			_cnt = ptrLast - ptrStart;

			// distincts is resized, since not all valules are distincts
			_resultColumn.Count = ((byte*)ptrResult - _resultColumn.PtrRead) / 8;
        }

		private void processBulk(byte[] a, int count, ref byte prev)
		{
			for (int i = 0; i < count; i++)
			{
				//check new value with previous
				if (a[i] != prev)
				{
					// create write buffer and write once full
					_writeBuf[_writeI] = _cnt;
					prev = a[i];
					_writeI++;
					if (_writeI == _writeBuf.Length)
					{
						_resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
						_writeI = 0;
					}
				}

				// store increment
				_cnt++;
			}
		}

		/// <summary>
		/// Same pointer scan over chars, which compare by UTF-16 code unit.
		/// </summary>
		private unsafe void process(char[] buf)
		{
			// go by columns
			ColumnImpl col = ((BaseIndex)_iIndex).Values;
			long* ptrResult = (long*)_resultColumn.PtrRead;
			var ptrCur = ((char*)col.PtrRead) + _range.StartPosition;
			var ptrLast = ptrCur + _range.Length;
			var ptrNext = ptrCur;
			var ptrStart = ptrCur;
			ptrCur++;
			for (; ptrCur < ptrLast && !_cancelled; ptrCur++)
			{
				if (ptrCur[0] == ptrNext[0])
					continue;

				ptrResult[0] = ptrCur - ptrStart;
				ptrResult++;
				ptrNext = ptrCur;
			}

			// required for public interface below
			_cnt = ptrLast - ptrStart;

			// distincts is resized, since not all valules are distincts
			_resultColumn.Count = ((byte*)ptrResult - _resultColumn.PtrRead) / 8;
		}

		private void processBulk(char[] a, int count, ref char prev)
		{
			for (int i = 0; i < count; i++)
			{
				//check new value with previous
				if (a[i] != prev)
				{
					// create write buffer and write once full
					_writeBuf[_writeI] = _cnt;
					prev = a[i];
					_writeI++;
					if (_writeI == _writeBuf.Length)
					{
						_resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
						_writeI = 0;
					}
				}

				// store increment
				_cnt++;
			}
		}

		private unsafe void process(double[] buf)
		{
			// go by columns
            ColumnImpl col = ((BaseIndex) _iIndex).Values;
			long* ptrResult = (long*) _resultColumn.PtrRead;
			double* ptrCur = ((double*) col.PtrRead) + _range.StartPosition;
			double* ptrLast = ptrCur + _range.Length;
			double* ptrNext = ptrCur;
			double* ptrStart = ptrCur;
			ptrCur++;
			for (; ptrCur < ptrLast && !_cancelled; ptrCur++)
			{
				// Plain == on doubles: NaN never equals anything, itself included, so each NaN row
				// starts its own group.
				if (ptrCur[0] == ptrNext[0])
					continue;

				ptrResult[0] = ptrCur - ptrStart;
				ptrResult++;
				ptrNext = ptrCur;
			}

			// required for public interface below
			_cnt = ptrLast - ptrStart;

			// distincts is resized, since not all valules are distincts
			_resultColumn.Count = ((byte*)ptrResult - _resultColumn.PtrRead) / 8;
        }
		
		private void processBulk(double[] a, int count, ref double prev)
		{
			for (int i = 0; i < count; i++)
			{
				//check new value with previous
				if (a[i] != prev)
				{
					// create write buffer and write once full
					_writeBuf[_writeI] = _cnt;
					prev = a[i];
					_writeI++;
					if (_writeI == _writeBuf.Length)
					{
						_resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
						_writeI = 0;
					}
				}

				// store increment
				_cnt++;
			}
		}

		private unsafe void process(float[] buf)
		{
			// go by columns
            ColumnImpl col = ((BaseIndex) _iIndex).Values;
			long* ptrResult = (long*)_resultColumn.PtrRead;
			float* ptrCur = ((float*) col.PtrRead) + _range.StartPosition;
			float* ptrLast = ptrCur + _range.Length;
			float* ptrNext = ptrCur;
			float* ptrStart = ptrCur;
			ptrCur++;
			for (; ptrCur < ptrLast && !_cancelled; ptrCur++)
			{
				// Float equality behaves like double here, so each NaN row is its own group.
				if (ptrCur[0] == ptrNext[0])
					continue;

				ptrResult[0] = ptrCur - ptrStart;
				ptrResult++;
				ptrNext = ptrCur;
			}

			// required for public interface below
			_cnt = ptrLast - ptrStart;

			// distincts is resized, since not all valules are distincts
			_resultColumn.Count = ((byte*)ptrResult - _resultColumn.PtrRead) / 8;
		}
		
		private void processBulk(float[] a, int count, ref float prev)
		{
			for (int i = 0; i < count; i++)
			{
				//check new value with previous
				if (a[i] != prev)
				{
					// create write buffer and write once full
					_writeBuf[_writeI] = _cnt;
					prev = a[i];
					_writeI++;
					if (_writeI == _writeBuf.Length)
					{
						_resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
						_writeI = 0;
					}
				}

				// store increment
				_cnt++;
			}
		}

		private unsafe void process(decimal[] buf)
		{
			// go by columns
            ColumnImpl col = ((BaseIndex) _iIndex).Values;
			long* ptrResult = (long*)_resultColumn.PtrRead;
			decimal* ptrCur = ((decimal*) col.PtrRead) + _range.StartPosition;
			decimal* ptrLast = ptrCur + _range.Length;
			decimal* ptrNext = ptrCur;
			decimal* ptrStart = ptrCur;
			ptrCur++;
			for (; ptrCur < ptrLast && !_cancelled; ptrCur++)
			{
				// Decimal equality ignores trailing zeros, so 1.0 and 1.00 fall into one group.
				if (ptrCur[0] == ptrNext[0])
					continue;

				ptrResult[0] = ptrCur - ptrStart;
				ptrResult++;
				ptrNext = ptrCur;
			}

			// required for public interface below
			_cnt = ptrLast - ptrStart;

			// distincts is resized, since not all valules are distincts
			_resultColumn.Count = ((byte*)ptrResult - _resultColumn.PtrRead) / 8;
        }

		private void processBulk(decimal[] a, int count, ref decimal prev)
		{
			for (int i = 0; i < count; i++)
			{
				//check new value with previous
				if (a[i] != prev)
				{
					// create write buffer and write once full
					_writeBuf[_writeI] = _cnt;
					prev = a[i];
					_writeI++;
					if (_writeI == _writeBuf.Length)
					{
						_resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
						_writeI = 0;
					}
				}

				// store increment
				_cnt++;
			}
		}

		/// <summary>
		/// Row scan for multi-column indexes. iLast is the first row of the current group, and rows
		/// from StartPosition + 1 through EndPosition inclusive are compared with it, one column at
		/// a time, at absolute positions.
		/// </summary>
		private unsafe void process(CellValue[][] a)
		{
			MultiColumn baseIndex = ((BaseIndex2) _iIndex).CurrentValues;
			long i;
			int count = baseIndex.Columns.Length;
			byte*[] coldPtr = new byte*[count];
			for (i = 0; i < count; i++)
				coldPtr[i] = baseIndex.Columns[i].PtrRead;

			long iLast = _range.StartPosition;
			long* writePtr = (long*) _resultColumn.PtrRead;
			for (i = _range.StartPosition + 1; i <= _range.EndPosition && !_cancelled; i++)
			{
				// change stays true while the columns match. It turns false at the first column
				// that differs, which ends the inner loop and marks a new group.
				bool change = true;
				for (int j = 0; j < count && change; j++)
				{
					if (types[j] == typeof(long))
					{
						// For long columns holding string references, a raw difference still
						// counts as equal when the comparer finds the same text.
						if (((long*)coldPtr[j])[i] != ((long*)coldPtr[j])[iLast]
							&& (!_useAlphabeticalSorts[j] || _comparers[j].Compare(((long*)coldPtr[j])[i], ((long*)coldPtr[j])[iLast]) != 0))
							change = false;
					}
					else if (types[j] == typeof(int))
					{
						if (((int*)coldPtr[j])[i] != ((int*)coldPtr[j])[iLast])
							change = false;
					}
					else if (types[j] == typeof(short))
					{
						if (((short*)coldPtr[j])[i] != ((short*)coldPtr[j])[iLast])
							change = false;
					}
					else if (types[j] == typeof(sbyte))
					{
						if (((sbyte*)coldPtr[j])[i] != ((sbyte*)coldPtr[j])[iLast])
							change = false;
					}
					else if (types[j] == typeof(byte))
					{
						if (((byte*)coldPtr[j])[i] != ((byte*)coldPtr[j])[iLast])
							change = false;
					}
                    else if (types[j] == typeof(char))
                    {
                        // char columns are read as ushort, the same 16 bits.
                        if (((ushort*)coldPtr[j])[i] != ((ushort*)coldPtr[j])[iLast])
                            change = false;
                    }
                    else if (types[j] == typeof(double))
					{
						if (((double*)coldPtr[j])[i] != ((double*)coldPtr[j])[iLast])
							change = false;
					}
					else if (types[j] == typeof(float))
					{
						if (((float*)coldPtr[j])[i] != ((float*)coldPtr[j])[iLast])
							change = false;
					}
					else if (types[j] == typeof(decimal))
					{
						if (((decimal*)coldPtr[j])[i] != ((decimal*)coldPtr[j])[iLast])
							change = false;
					}
				}
				if (!change)
				{
					// Stored relative to StartPosition like the single-column scans: for rows 10
					// to 15 with a change at row 13, the value 3 is stored.
					writePtr[0] = i - _range.StartPosition;
					writePtr++;
					iLast = i;
				}
			}

			// required for public interface below
			_cnt = _range.Length;

			// distincts is resized, since not all valules are distincts
			_resultColumn.Count = ((byte*) writePtr - _resultColumn.PtrRead)/ 8;
        }
		/// <summary>
		/// Buffered row variant. prev holds the cells of the current group's first row and is
		/// replaced by each row that starts a new group. colCount comes from prev, so every row in
		/// a needs at least that many cells.
		/// </summary>
		private void processBulk(CellValue[][] a, int count, ref CellValue[] prev)
		{
			int colCount = prev.Length;
			for (int i = 0; i < count && !_cancelled; i++)
			{
				//check new value with previous
				bool change = true;
				for (int j = 0; j < colCount && change; j++)
				{
					if (this.types[j] == typeof(long))
					{
						// Same text rule as the pointer scan: equal strings behind different
						// references do not split a group.
						if (a[i][j].LongValue != prev[j].LongValue
							&& (!_useAlphabeticalSorts[j] || _comparers[j].Compare(a[i][j].LongValue, prev[j].LongValue) != 0))
							change = false;
					}
					else if (this.types[j] == typeof(int))
					{
						if (a[i][j].IntValue != prev[j].IntValue)
							change = false;
					}
					else if (this.types[j] == typeof(short))
					{
						if (a[i][j].ShortValue != prev[j].ShortValue)
							change = false;
					}
					else if (this.types[j] == typeof(sbyte))
					{
						if (a[i][j].SByteValue != prev[j].SByteValue)
							change = false;
					}
					else if (this.types[j] == typeof(byte))
					{
						if (a[i][j].ByteValue != prev[j].ByteValue)
							change = false;
					}
                    else if (this.types[j] == typeof(char))
                    {
                        if (a[i][j].CharValue != prev[j].CharValue)
                            change = false;
                    }
                    else if (this.types[j] == typeof(double))
					{
						if (a[i][j].DoubleValue != prev[j].DoubleValue)
							change = false;
					}
					else if (this.types[j] == typeof(float))
					{
						if (a[i][j].FloatValue != prev[j].FloatValue)
							change = false;
					}
					else if (this.types[j] == typeof(decimal))
					{
						if (a[i][j].DecimalValue != prev[j].DecimalValue)
							change = false;
					}
				}
				if (!change)
				{
					// create write buffer and write once full
					_writeBuf[_writeI] = _cnt;
					prev = a[i];
					_writeI++;
					if (_writeI == _writeBuf.Length)
					{
						_resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
						_writeI = 0;
					}
				}

				// store increment
				_cnt++;
			}
		}
	}
}
