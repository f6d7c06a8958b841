/*
 * Turns a sorted index of one column, or of several columns taken together, into a column of long
 * group boundaries. For each run of equal values it stores the offset, counted from the start of
 * the range, where the next run begins, and it ends the list with the range length. A constructor
 * finds or creates the result column in the index's metadata and decides whether string values are
 * compared through a StringIndexComparer. Exec then locks the columns and skips the work when the
 * last stored entry already equals the row count; otherwise it fills the column with a typed
 * pointer scan chosen by element type, or with a row scan across several columns. The fields
 * _range, _cnt, _writeI and the comparers carry state between Exec and the scan methods, and the
 * processBulk overloads apply the same rule to values handed over in chunks through _writeBuf.
 */
using System;

using System.Collections.Generic;
using C1.DataEngine.Internal;

namespace C1.DataEngine
{
	// Represents an index for all unique values in an index.
	// We can avoid doubled code creating two abstract classess that implement IIndex and IIndex2 using Index2.
	// But in this case operation Exec will contain either Index or Index2,
	// each call of Index.Get or Index.IndexValues will produce additional actions with two input/output streams, that is worse than doubled code.
	// So we use doubled code for class Index (that is less time-critical and doesn't have input/output streams).
	class Grouping : BaseGroupOperation
	{
		/// <summary>
		/// Single-column form: it reuses a grouping column already registered in metadata for the
		/// index's values, or else takes index.Groups or a new long column sized to the values'
		/// capacity. With tempGrouping set, a new column is kept out of metadata.
		/// </summary>
		public Grouping(BaseIndex index, bool tempGrouping = false)
		{
			// Staging buffer of 100000 offsets, filled by the processBulk overloads and by the
			// closing entry that Exec writes.
			_writeBuf = new long[100000];
			_name = "Grouping";
			_iIndex = index;
			// The values must exist, because the metadata lookup, the element type and the string
			// source all come from them.
			if (index.Values == null)
				throw new Exception("Index must be built before creating Grouping");

			string[] name = new string[] { index.Values.FullName };
			Metadata meta = index.Values.Meta;
			// The lookup is keyed on the kind "Grouping" plus the full name of the values column,
			// so later instances over the same values can find and reuse this column.
			_resultColumn = (ColumnImpl)meta.Find("Grouping", name, false);
			if (_resultColumn == null)
			{
				_resultColumn = index.Groups == null
								? ColumnImpl.Get(meta, null, typeof(long), index.Values.Table, index.Values.Capacity)
								: index.Groups;
				// A temporary grouping is not registered, so a later lookup will not find it and
				// will build its own column.
				if (!tempGrouping) meta.Add(_resultColumn, "Grouping", name, "", "");
			}
			_stringColumn = index.Values.Source as StringColumn;
			// String-displayed values use a StringIndexComparer only when the source StringColumn
			// is not Unique; otherwise plain inequality of the stored values decides a boundary.
			_useAlphabeticalSort = index.Values.DisplayType == typeof(string) && _stringColumn != null && !_stringColumn.Unique;
		}

		/// <summary>
		/// Uses the table of the first current column as the result table, with no column name.
		/// </summary>
		public Grouping(BaseIndex2 index) : this(index, null, index.CurrentValues.Columns[0].Table, false)
		{ }
		/// <summary>
		/// Multi-column form over a BaseIndex2; it groups rows whose values are equal in every
		/// column.
		/// </summary>
		public Grouping(BaseIndex2 index, string name, string table, bool tempGrouping = false)
		{
			_writeBuf = new long[100000];
			_name = "Grouping";
			_iIndex = index;
			if (index.CurrentValues == null || index.CurrentValues.Columns.Length == 0)
				throw new Exception("Index must be built before creating Grouping");

			string[] columnNames = Utils.GetColumnNames(index.CurrentValues);
			Metadata meta = index.CurrentValues.Meta;
			_resultColumn = (ColumnImpl)meta.Find("Grouping", columnNames, false);
			// An existing column is reused only when it lives in the requested table; otherwise a
			// fresh one is taken.
			if (_resultColumn == null || _resultColumn.Table != table)
			{
				// A new column gets room for CurrentValues.Count longs, at ColumnImpl.LongSize
				// each.
				_resultColumn = index.Groups == null
								? ColumnImpl.Get(meta, name, typeof(long), table, 
												 index.CurrentValues.Count * ColumnImpl.LongSize)
								: index.Groups;
				if (!tempGrouping) meta.Add(_resultColumn, "Grouping", Utils.GetColumnNames(index.Values), "", "");
			}
			
			// init other data
			types = new Type[index.CurrentValues.Columns.Length];
			// Per-column arrays, all as long as the column count, which process(any[][]) and
			// processBulk(any[][]) read at column index i.
			_stringColumns = new StringColumn[index.CurrentValues.Columns.Length];
			_useAlphabeticalSorts = new bool[_stringColumns.Length];
			_comparers = new StringIndexComparer[_stringColumns.Length];
			for (int i = 0; i < types.Length; ++i)
			{
				types[i] = index.CurrentValues.Columns[i].Type;
				_stringColumns[i] = index.CurrentValues.Columns[i].Source as StringColumn;
				_useAlphabeticalSorts[i] = index.CurrentValues.Columns[i].DisplayType == typeof(string) && _stringColumns[i] != null &&
										   !_stringColumns[i].Unique;
				// One alphabetical column is enough to turn on the shared flag, which Exec checks
				// before creating or freeing the per-column comparers.
				if (_useAlphabeticalSorts[i])
					_useAlphabeticalSort = true;
			}
		}

		/// <summary>
		/// The boundary column that Exec fills and returns.
		/// </summary>
		public ColumnImpl Groups { get { return _resultColumn; } }

		/// <summary>
		/// Computes the boundaries for the range, or for the whole index when no range is given,
		/// and returns the result column.
		/// </summary>
		public override ColumnImpl Exec(Range range = null, ColumnImpl filterOids = null)
		{
			// The lock covers _range, _cnt, _writeI and the comparers, which the scan methods read
			// and change as instance fields.
			lock (this)
			{
				// Filtering by row ids is not supported by this operation.
				if (filterOids != null)
					throw new ArgumentException("Argument 'filterOids' must be null");
				
				Log.StartOperation(this);
				
				// An empty index returns the result column untouched, without resizing it or
				// locking any columns.
				if (_iIndex != null && _iIndex.Count == 0)
				{
					Log.EndOperation(this);
					return _resultColumn;
				}

				// Without a range the whole index is scanned; for a Count of 5 that is Range(0,
				// 4).
				_range = range ?? new Range(0, _iIndex.Count - 1);
				long count = _range.Length;
				try
				{
					// LockColumns takes its columns from GetColumnsForLock, and the finally block
					// releases them even when the scan throws.
					LockColumns();

					// Makes room for one long per row in the range, which is the most the scan can
					// write: at most one boundary per row after the first, plus the closing entry.
					_resultColumn.Resize(_range.Length * ColumnImpl.LongSize);
					// The scans read the values straight through PtrRead, so this column is kept
					// open for reading for the whole update.
					IColumn matrixColumn = _iIndex is BaseIndex2 ? (IColumn)((BaseIndex2)_iIndex).CurrentValues : ((BaseIndex)_iIndex).Values;
					matrixColumn.BeginRead();
					bool needUpdate = true;

					_resultColumn.BeginWrite();

					// Checking (if matrix has been changed)
					if (_resultColumn.Count > 0)
					{
						long val;
						// Every scan ends the column with the range length. A last entry that
						// matches the count is therefore taken as a current result, and the scan
						// is skipped.
						val = _resultColumn.Read(_resultColumn.Count - 1, out val);
						if (val == count)
							needUpdate = false;
					}

					if (needUpdate)
					{
						Log.WriteLine("Updating...");
						#region Create comparers
						if (_useAlphabeticalSort)
						{
							// _stringColumn is set only by the single-column constructor and
							// _stringColumns only by the multi-column one, so only one branch can
							// apply.
							if (_stringColumn != null)
							{
								_stringColumn.BeginRead();
								var tIndex = _iIndex as BaseIndex;
								// The comparer receives whether the values allow null, and their
								// null marker as a long.
								_comparer = new StringIndexComparer(_stringColumn, tIndex.Values.AllowNull, tIndex.Values.NullValue.longValue);
							}
							else if (_stringColumns != null)
							{
								var t2Index = _iIndex as BaseIndex2;
								for (int j = 0; j < _stringColumns.Length; j++)
								{
									// Only string columns get a comparer. The other entries stay
									// null and are not consulted, because their alphabetical flag
									// is false.
									if (_stringColumns[j] != null)
									{
										_stringColumns[j].BeginRead();
										_comparers[j] = new StringIndexComparer(_stringColumns[j], t2Index.Values.Columns[j].AllowNull, t2Index.Values.Columns[j].NullValue.longValue);
									}
								}
							}
						}
						#endregion Create comparers



						// Resets the output: the scan rewrites the column from position 0, _cnt
						// starts at 1 for processBulk's row counting, and the staging buffer
						// starts empty.
						_resultColumn.Count = 0;
						_cnt = 1;
						_writeI = 0;
						// A BaseIndex goes to the switch on element type; anything else goes to
						// the multi-column row scan, where the array argument only selects the
						// overload.
						if (_iIndex != null && _iIndex is BaseIndex)
							process();
						else
							process(new any[100000][]);
						// The typed scans leave _cnt equal to the range length and _writeI at 0,
						// so this adds one closing entry after the boundaries. Example: values
						// 1,1,2,3,3 give boundaries 2 and 3, then 5, so group k runs from the
						// previous entry (or 0) up to entry k.
						_writeBuf[_writeI] = _cnt;	// write last
                        // Writes the staged entries plus the closing one at the current end of the
                        // column.
                        _resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeI + 1);

						#region Freeing comparers
						// Drops the comparers and closes the string columns in the same branches
						// that opened them.
						if (_useAlphabeticalSort)
						{
							if (_stringColumn != null)
							{
								_comparer = null;
								_stringColumn.EndRead();
							}
							else if (_stringColumns != null)
							{
								for (int j = 0; j < _stringColumns.Length; j++)
								{
									if (_stringColumns[j] != null)
									{
										_stringColumns[j].EndRead();
										_comparers[j] = null;
									}
								}
							}
						}
						#endregion
					}

					// Ends the write and read begun above; column locks are released separately in
					// finally.
					_resultColumn.EndWrite();
					matrixColumn.EndRead();

					Log.EndOperation(this);
				}
				finally
				{
					UnlockColumns();
				}
				// The same column object is returned whether it was recomputed, reused or left
				// empty.
				return _resultColumn;
			}
		}

		public override string[] GetColumns() { return Utils.GetColumnNames(_iIndex); }

		/// <summary>
		/// Offsets are longs whatever the type of the source values.
		/// </summary>
		public override Type GetResultDisplayType() { return typeof(long); }

		/// <summary>
		/// Rebuilds a Grouping from stored metadata. The info of the first operation column names
		/// the source columns, which are looked up by full name. One operation column yields a
		/// grouping over its first source's index; more yield a MultiColumn grouping over all the
		/// named sources.
		/// </summary>
		public static Grouping Deserialize(Metadata.ColumnInfo info)
		{
			Grouping grouping = null;
			if (info.OperationColumns.Length == 1)
			{
				var column = info.Meta.GetColumnInfo(info.OperationColumns[0]);
				var col1 = (ColumnImpl)info.Meta.FindByFullname(column.OperationColumns[0]);
				grouping = new Grouping(col1.Index);
			}
			else // MultiColumn
			{
                var column = info.Meta.GetColumnInfo(info.OperationColumns[0]);
                var cols = new ColumnImpl[column.OperationColumns.Length];
                for (int i = 0; i < cols.Length; i++)
					cols[i] = (ColumnImpl)info.Meta.FindByFullname(column.OperationColumns[i]);
                var mult = new MultiColumn(cols);
                grouping = new Grouping(mult.Index);
			}
			return grouping;
		}
		#region Utils
		/// <summary>
		/// Hands LockColumns the result column, the source value columns and, when alphabetical
		/// comparison is on, the string columns that the comparers read.
		/// </summary>
		protected override ColumnImpl[] GetColumnsForLock()
		{
			var columns = new List<ColumnImpl>();
			columns.Add(_resultColumn);
			if (_iIndex is BaseIndex)
			{
				columns.Add(((BaseIndex) _iIndex).Values);
				if (_useAlphabeticalSort && _stringColumn != null)
					columns.Add(_stringColumn);
			}
			else if (_iIndex is BaseIndex2)
			{
				columns.AddRange(((BaseIndex2) _iIndex).Values.Columns);
				if (_useAlphabeticalSort && _stringColumns != null)
					columns.AddRange(_stringColumns);
			}
			return columns.ToArray();
		}

		/// <summary>
		/// Picks the typed pointer scan that matches the element type of the values. Each array is
		/// allocated only to choose an overload and is never read.
		/// </summary>
		private void process()
		{
			ColumnImpl col = ((BaseIndex) _iIndex).Values;
			if (col.Type == typeof(long)) process(new long[100000]);
			else if (col.Type == typeof(int)) process(new int[100000]);
			else if (col.Type == typeof(short)) process(new short[100000]);
			else if (col.Type == typeof(sbyte)) process(new sbyte[100000]);
			else if (col.Type == typeof(byte)) process(new byte[100000]);
			else if (col.Type == typeof(char)) process(new char[100000]);
			else if (col.Type == typeof(double)) process(new double[100000]);
			else if (col.Type == typeof(float)) process(new float[100000]);
			else if (col.Type == typeof(decimal)) process(new decimal[100000]);
		}

		/// <summary>
		/// Long values: a single pass that compares each row with the first row of the current
		/// group, and writes each offset where a new group starts directly into the result column's
		/// memory.
		/// </summary>
		private unsafe void process(long[] buf)
		{
			ColumnImpl column = ((BaseIndex) _iIndex).Values; //column's type is long
			// Writes go through the result column's PtrRead and rely on the Resize done in Exec
			// for room.
			long* pResult = (long*)_resultColumn.PtrRead;
			// posInp points at the start of the range, so the offsets written are relative to the
			// range, not to the column.
			long* posInp = (long*)column.PtrRead + _range.StartPosition;
			long* endInp = posInp + _range.Length;	//	-- pointer to element AFTER end

			// prevInp marks the first row of the current group, not merely the row before.
			long* prevInp = posInp; //	-- set prev position equal to begin
			for (long* curInp = posInp + 1; curInp < endInp; curInp++)
			{
				if (*curInp != *prevInp)
				{
					// Two different raw values that the comparer rates equal stay in one group,
					// and prevInp does not move, so later rows are still compared with the group's
					// first value. Example: raw 4 then 7 with Compare(7,4)==0 produce no boundary.
					if (!_useAlphabeticalSort || _comparer.Compare(*curInp, *prevInp) != 0) // write only if not union or not equal by alphabetical sort
					{
						*pResult++ = curInp - posInp; // write distance from begin
						prevInp = curInp;
					}
				}
			}

			// _cnt becomes the range length so that Exec can write it as the closing entry; Count
			// becomes the number of boundaries written.
			_cnt = (endInp - posInp);
			_resultColumn.Count = (pResult - (long*)_resultColumn.PtrRead);
		}

		/// <summary>
		/// Chunked form of the long scan: prev carries the group's value across calls and _cnt the
		/// running row number, so each change of value stages that row number in _writeBuf. A full
		/// buffer is written at _resultColumn.Count and refilled from 0.
		/// </summary>
		private void processBulk(long[] a, int count, ref long prev)
		{
			for (int i = 0; i < count; ++i)
			{
				if (a[i] != prev)
				{
					if (!_useAlphabeticalSort || _comparer.Compare(a[i], prev) != 0)
					{
						// At this point _cnt is the row number of a[i], since it is incremented
						// only after each element.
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
		/// Same pointer scan as the long overload for int values, with no alphabetical comparer.
		/// </summary>
		private unsafe void process(int[] buf)
		{
			ColumnImpl column = ((BaseIndex) _iIndex).Values; //column's type is int
			long* pResult = (long*)_resultColumn.PtrRead;
			int* posInp = (int*)column.PtrRead + _range.StartPosition;
			int* endInp = posInp + _range.Length;	//	-- pointer to element AFTER end

			int* prevInp = posInp; //	-- set prev position equal to begin
			for (int* curInp = posInp + 1; curInp < endInp; curInp++)
			{
				if (*curInp != *prevInp)
				{
					*pResult++ = curInp - posInp; // write distance from begin
					prevInp = curInp;
				}
			}

			_cnt = (endInp - posInp);
			_resultColumn.Count = (pResult - (long*)_resultColumn.PtrRead);
		}

		/// <summary>
		/// Chunked int form, following the rules of the long processBulk without the comparer.
		/// </summary>
		private void processBulk(int[] a, int count, ref int prev)
		{
			for (int i = 0; i < count; ++i)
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
		/// Pointer scan for short values; offsets are still written as longs.
		/// </summary>
		private unsafe void process(short[] buf)
		{
			ColumnImpl column = ((BaseIndex) _iIndex).Values; //column's type is short
			long* pResult = (long*)_resultColumn.PtrRead;
			short* posInp = (short*)column.PtrRead + _range.StartPosition;
			short* endInp = posInp + _range.Length;	//	-- pointer to element AFTER end

			short* prevInp = posInp; //	-- set prev position equal to begin
			for (short* curInp = posInp + 1; curInp < endInp; curInp++)
			{
				if (*curInp != *prevInp)
				{
					*pResult++ = curInp - posInp; // write distance from begin
					prevInp = curInp;
				}
			}

			_cnt = (endInp - posInp);
			_resultColumn.Count = (pResult - (long*)_resultColumn.PtrRead);
		}

		/// <summary>
		/// Chunked short form; prev is updated only on a boundary, so it holds the group's value.
		/// </summary>
		private void processBulk(short[] a, int count, ref short prev)
		{
			for (int i = 0; i < count; ++i)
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
		/// Pointer scan for sbyte values.
		/// </summary>
		private unsafe void process(sbyte[] buf)
		{
			ColumnImpl column = ((BaseIndex) _iIndex).Values; //column's type is sbyte
			long* pResult = (long*)_resultColumn.PtrRead;
			sbyte* posInp = (sbyte*)column.PtrRead + _range.StartPosition;
			sbyte* endInp = posInp + _range.Length;	//	-- pointer to element AFTER end

			sbyte* prevInp = posInp; //	-- set prev position equal to begin
			for (sbyte* curInp = posInp + 1; curInp < endInp; curInp++)
			{
				if (*curInp != *prevInp)
				{
					*pResult++ = curInp - posInp; // write distance from begin
					prevInp = curInp;
				}
			}

			_cnt = (endInp - posInp);
			_resultColumn.Count = (pResult - (long*)_resultColumn.PtrRead);
		}

		/// <summary>
		/// Chunked sbyte form with the same buffering and flushing as the other overloads.
		/// </summary>
		private void processBulk(sbyte[] a, int count, ref sbyte prev)
		{
			for (int i = 0; i < count; ++i)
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
		/// Pointer scan for byte values.
		/// </summary>
		private unsafe void process(byte[] buf)
		{
			ColumnImpl column = ((BaseIndex) _iIndex).Values; //column's type is byte
			long* pResult = (long*)_resultColumn.PtrRead;
			byte* posInp = (byte*)column.PtrRead + _range.StartPosition;
			byte* endInp = posInp + _range.Length;	//	-- pointer to element AFTER end

			byte* prevInp = posInp; //	-- set prev position equal to begin
			for (byte* curInp = posInp + 1; curInp < endInp; curInp++)
			{
				if (*curInp != *prevInp)
				{
					*pResult++ = curInp - posInp; // write distance from begin
					prevInp = curInp;
				}
			}

			_cnt = (endInp - posInp);
			_resultColumn.Count = (pResult - (long*)_resultColumn.PtrRead);
		}

		/// <summary>
		/// Chunked byte form.
		/// </summary>
		private void processBulk(byte[] a, int count, ref byte prev)
		{
			for (int i = 0; i < count; ++i)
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
		/// Pointer scan for char values, comparing UTF-16 code units, so 'a' and 'A' fall into
		/// different groups.
		/// </summary>
		private unsafe void process(char[] buf)
		{
			ColumnImpl column = ((BaseIndex) _iIndex).Values; //column's type is char
			long* pResult = (long*)_resultColumn.PtrRead;
			char* posInp = (char*)column.PtrRead + _range.StartPosition;
			char* endInp = posInp + _range.Length;	//	-- pointer to element AFTER end

			char* prevInp = posInp; //	-- set prev position equal to begin
			for (char* curInp = posInp + 1; curInp < endInp; curInp++)
			{
				if (*curInp != *prevInp)
				{
					*pResult++ = curInp - posInp; // write distance from begin
					prevInp = curInp;
				}
			}

			_cnt = (endInp - posInp);
			_resultColumn.Count = (pResult - (long*)_resultColumn.PtrRead);
		}

		/// <summary>
		/// Chunked char form.
		/// </summary>
		private void processBulk(char[] a, int count, ref char prev)
		{
			for (int i = 0; i < count; ++i)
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
		/// Pointer scan for double values. With IEEE comparison, NaN differs even from NaN, so each
		/// NaN row starts a new group, while 0.0 and -0.0 stay in one group.
		/// </summary>
		private unsafe void process(double[] buf)
		{
			ColumnImpl column = ((BaseIndex) _iIndex).Values; //column's type is double
			long* pResult = (long*)_resultColumn.PtrRead;
			double* posInp = (double*)column.PtrRead + _range.StartPosition;
			double* endInp = posInp + _range.Length;	//	-- pointer to element AFTER end

			double* prevInp = posInp; //	-- set prev position equal to begin
			for (double* curInp = posInp + 1; curInp < endInp; curInp++)
			{
				if (*curInp != *prevInp)
				{
					*pResult++ = curInp - posInp; // write distance from begin
					prevInp = curInp;
				}
			}

			_cnt = (endInp - posInp);
			_resultColumn.Count = (pResult - (long*)_resultColumn.PtrRead);
		}

		/// <summary>
		/// Chunked double form, with the same NaN and signed-zero behaviour as the pointer scan.
		/// </summary>
		private void processBulk(double[] a, int count, ref double prev)
		{
			for (int i = 0; i < count; ++i)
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
		/// Pointer scan for float values, with the same IEEE equality rules as the double overload.
		/// </summary>
		private unsafe void process(float[] buf)
		{
			ColumnImpl column = ((BaseIndex) _iIndex).Values; //column's type is float
			long* pResult = (long*)_resultColumn.PtrRead;
			float* posInp = (float*)column.PtrRead + _range.StartPosition;
			float* endInp = posInp + _range.Length;	//	-- pointer to element AFTER end

			float* prevInp = posInp; //	-- set prev position equal to begin
			for (float* curInp = posInp + 1; curInp < endInp; curInp++)
			{
				if (*curInp != *prevInp)
				{
					*pResult++ = curInp - posInp; // write distance from begin
					prevInp = curInp;
				}
			}

			_cnt = (endInp - posInp);
			_resultColumn.Count = (pResult - (long*)_resultColumn.PtrRead);
		}

		/// <summary>
		/// Chunked float form.
		/// </summary>
		private void processBulk(float[] a, int count, ref float prev)
		{
			for (int i = 0; i < count; ++i)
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
		/// Pointer scan for decimal values; decimal equality is by value, so 1.0m and 1.00m stay in
		/// one group.
		/// </summary>
		private unsafe void process(decimal[] buf)
		{
			ColumnImpl column = ((BaseIndex) _iIndex).Values; //column's type is decimal
			long* pResult = (long*)_resultColumn.PtrRead;
			decimal* posInp = (decimal*)column.PtrRead + _range.StartPosition;
			decimal* endInp = posInp + _range.Length;	//	-- pointer to element AFTER end

			decimal* prevInp = posInp; //	-- set prev position equal to begin
			for (decimal* curInp = posInp + 1; curInp < endInp; curInp++)
			{
				if (*curInp != *prevInp)
				{
					*pResult++ = curInp - posInp; // write distance from begin
					prevInp = curInp;
				}
			}

			_cnt = (endInp - posInp);
			_resultColumn.Count = (pResult - (long*)_resultColumn.PtrRead);
		}

		/// <summary>
		/// Chunked decimal form.
		/// </summary>
		private void processBulk(decimal[] a, int count, ref decimal prev)
		{
			for (int i = 0; i < count; ++i)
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
		/// Multi-column scan: a row starts a new group when any column differs from the group's
		/// first row, each column being compared by its stored type.
		/// </summary>
		private unsafe void process(any[][] a)
		{
			MultiColumn column = ((BaseIndex2)_iIndex).CurrentValues; //column's type is any
			int colCount = column.Columns.Length;
			// Raw byte pointers, cast per column to the stored type and indexed by absolute row
			// number.
			byte*[] pos = new byte*[colCount];
			for (int j = 0; j < colCount; j++)
				pos[j] = column.Columns[j].PtrRead;

			// prev and cur are absolute positions, and the loop runs up to EndPosition inclusive.
			long prev = _range.StartPosition;
			long* pResult = (long*)_resultColumn.PtrRead;
			for (long cur = _range.StartPosition + 1; cur <= _range.EndPosition; cur++)
			{
				bool isEqual = true;
				// Stops checking columns at the first difference.
				for (int i = 0; i < colCount && isEqual; i++)
				{
					if (types[i] == typeof(long))
					{
						if (*((long*)pos[i] + cur) != *((long*)pos[i] + prev))
						{
							// Only long columns can use the alphabetical comparer, as in the
							// single-column case.
							if (!_useAlphabeticalSorts[i] || _comparers[i].Compare(*((long*)pos[i] + cur), *((long*)pos[i] + prev)) != 0)
								isEqual = false;
						}
					}
					else if (types[i] == typeof(int))
					{
						if (*((int*)pos[i] + cur) != *((int*)pos[i] + prev))
							isEqual = false;
					}
					else if (types[i] == typeof(short))
					{
						if (*((short*)pos[i] + cur) != *((short*)pos[i] + prev))
							isEqual = false;
					}
					else if (types[i] == typeof(sbyte))
					{
						if (*((sbyte*)pos[i] + cur) != *((sbyte*)pos[i] + prev))
							isEqual = false;
					}
					else if (types[i] == typeof(byte))
					{
						if (*((byte*)pos[i] + cur) != *((byte*)pos[i] + prev))
							isEqual = false;
					}
					else if (types[i] == typeof(char))
					{
						if (*((char*)pos[i] + cur) != *((char*)pos[i] + prev))
							isEqual = false;
					}
					else if (types[i] == typeof(double))
					{
						if (*((double*)pos[i] + cur) != *((double*)pos[i] + prev))
							isEqual = false;
					}
					else if (types[i] == typeof(float))
					{
						if (*((float*)pos[i] + cur) != *((float*)pos[i] + prev))
							isEqual = false;
					}
					else if (types[i] == typeof(decimal))
					{
						if (*((decimal*)pos[i] + cur) != *((decimal*)pos[i] + prev))
							isEqual = false;
					}
				}
				if (!isEqual)
				{
					*pResult++ = cur - _range.StartPosition; //	-- write distance from begin
					// prev moves only on a boundary, so it stays on the group's first row.
					prev = cur;
				}
			}
			// The range length becomes the closing entry that Exec writes.
			_cnt = _range.Length;
			_resultColumn.Count = (pResult - (long*)_resultColumn.PtrRead);
		}

		/// <summary>
		/// Chunked multi-column form: each a[j] is one row of any values, one per column. prev
		/// holds the group's first row and is replaced by reference on a boundary.
		/// </summary>
		private void processBulk(any[][] a, int count, ref any[] prev)
		{
			// The column count comes from prev, so every row in a needs at least that many
			// entries.
			int colCount = prev.Length;
			for (int j = 0; j < count; ++j)
			{
				bool isEqual = true;
				for (int i = 0; i < colCount && isEqual != false; i++)
				{
					if (types[i] == typeof(long))
					{
						if (a[j][i].longValue != prev[i].longValue)
						{
							// As in the pointer scan, a raw difference in a long column is a
							// boundary only if the comparer also reports a difference.
							if (!_useAlphabeticalSorts[i] || _comparers[i].Compare(a[j][i].longValue, prev[i].longValue) != 0)
								isEqual = false;
						}
					}
					else if (types[i] == typeof(int))
					{
						if (a[j][i].intValue != prev[i].intValue)
							isEqual = false;
					}
					else if (types[i] == typeof(short))
					{
						if (a[j][i].shortValue != prev[i].shortValue)
							isEqual = false;
					}
					else if (types[i] == typeof(sbyte))
					{
						if (a[j][i].sbyteValue != prev[i].sbyteValue)
							isEqual = false;
					}
					else if (types[i] == typeof(byte))
					{
						if (a[j][i].byteValue != prev[i].byteValue)
							isEqual = false;
					}
					else if (types[i] == typeof(char))
					{
						if (a[j][i].charValue != prev[i].charValue)
							isEqual = false;
					}
					else if (types[i] == typeof(double))
					{
						if (a[j][i].doubleValue != prev[i].doubleValue)
							isEqual = false;
					}
					else if (types[i] == typeof(float))
					{
						if (a[j][i].floatValue != prev[i].floatValue)
							isEqual = false;
					}
					else if (types[i] == typeof(decimal))
					{
						if (a[j][i].decimalValue != prev[i].decimalValue)
							isEqual = false;
					}
				}
				if (!isEqual)
				{
					// Stages the row number of a[j] as a boundary, flushing the buffer when it
					// reaches 100000 entries.
					_writeBuf[_writeI] = _cnt;
					prev = a[j];
					_writeI++;
					if (_writeI == _writeBuf.Length)
                    {
                        _resultColumn.WriteArray(_resultColumn.Count, _writeBuf, _writeBuf.Length);
						_writeI = 0;
					}
				}
				// _cnt advances for every row, whether or not a boundary was written.
				_cnt++;
			}
		}
		#endregion
	}
}
