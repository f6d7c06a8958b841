/*
 * Computes one long aggregate per group, or one for the whole range, from a column of long, int,
 * short or sbyte values. The no-grouping path sums the whole range or the filtered rows into a
 * single result at index 0. The pointer path `process` walks a groups column of cumulative end
 * positions and writes one result per group straight into the result column's memory. The buffered
 * path copies rows through `ReadArray` into array buffers, either one large group in chunks
 * (`ProcessGroup`) or several small groups at once (`ProcessGroups`). All paths share
 * `_prevGroupValue`, `_curGroupLen`, `_curGroupNullsCount` and `_curGroupIndex`, so groups must be
 * handled in ascending order.
 */
using System;

namespace C1.DataEngine
{
	internal partial class GroupOperation : BaseGroupOperation
	{
		//Performs calculaton when no grouping is defined.
		unsafe private void ProcessWithNoGrouping()
		{
            // With either column missing there is nothing to read from or write to, so the call
            // does nothing.
            if (_column == null || _resultColumn == null)
            {
                return;
            }

			// Exact `Type` equality picks the typed overload from 81 input/result pairs of nine
			// types each; a column of any other type matches no branch and no work is done. Each
			// call gets a 100000-element value buffer and a one-element result buffer.
			if (_column.Type == typeof(long) && _resultColumn.Type == typeof(long))
				ProcessWithNoGrouping(new long[100000], new long[1]);
			else if (_column.Type == typeof(long) && _resultColumn.Type == typeof(int))
				ProcessWithNoGrouping(new long[100000], new int[1]);
			else if (_column.Type == typeof(long) && _resultColumn.Type == typeof(short))
				ProcessWithNoGrouping(new long[100000], new short[1]);
			else if (_column.Type == typeof(long) && _resultColumn.Type == typeof(sbyte))
				ProcessWithNoGrouping(new long[100000], new sbyte[1]);
			else if (_column.Type == typeof(long) && _resultColumn.Type == typeof(byte))
				ProcessWithNoGrouping(new long[100000], new byte[1]);
			else if (_column.Type == typeof(long) && _resultColumn.Type == typeof(char))
				ProcessWithNoGrouping(new long[100000], new char[1]);
			else if (_column.Type == typeof(long) && _resultColumn.Type == typeof(double))
				ProcessWithNoGrouping(new long[100000], new double[1]);
			else if (_column.Type == typeof(long) && _resultColumn.Type == typeof(float))
				ProcessWithNoGrouping(new long[100000], new float[1]);
			else if (_column.Type == typeof(long) && _resultColumn.Type == typeof(decimal))
				ProcessWithNoGrouping(new long[100000], new decimal[1]);
			else if (_column.Type == typeof(int) && _resultColumn.Type == typeof(long))
				ProcessWithNoGrouping(new int[100000], new long[1]);
			else if (_column.Type == typeof(int) && _resultColumn.Type == typeof(int))
				ProcessWithNoGrouping(new int[100000], new int[1]);
			else if (_column.Type == typeof(int) && _resultColumn.Type == typeof(short))
				ProcessWithNoGrouping(new int[100000], new short[1]);
			else if (_column.Type == typeof(int) && _resultColumn.Type == typeof(sbyte))
				ProcessWithNoGrouping(new int[100000], new sbyte[1]);
			else if (_column.Type == typeof(int) && _resultColumn.Type == typeof(byte))
				ProcessWithNoGrouping(new int[100000], new byte[1]);
			else if (_column.Type == typeof(int) && _resultColumn.Type == typeof(char))
				ProcessWithNoGrouping(new int[100000], new char[1]);
			else if (_column.Type == typeof(int) && _resultColumn.Type == typeof(double))
				ProcessWithNoGrouping(new int[100000], new double[1]);
			else if (_column.Type == typeof(int) && _resultColumn.Type == typeof(float))
				ProcessWithNoGrouping(new int[100000], new float[1]);
			else if (_column.Type == typeof(int) && _resultColumn.Type == typeof(decimal))
				ProcessWithNoGrouping(new int[100000], new decimal[1]);
			else if (_column.Type == typeof(short) && _resultColumn.Type == typeof(long))
				ProcessWithNoGrouping(new short[100000], new long[1]);
			else if (_column.Type == typeof(short) && _resultColumn.Type == typeof(int))
				ProcessWithNoGrouping(new short[100000], new int[1]);
			else if (_column.Type == typeof(short) && _resultColumn.Type == typeof(short))
				ProcessWithNoGrouping(new short[100000], new short[1]);
			else if (_column.Type == typeof(short) && _resultColumn.Type == typeof(sbyte))
				ProcessWithNoGrouping(new short[100000], new sbyte[1]);
			else if (_column.Type == typeof(short) && _resultColumn.Type == typeof(byte))
				ProcessWithNoGrouping(new short[100000], new byte[1]);
			else if (_column.Type == typeof(short) && _resultColumn.Type == typeof(char))
				ProcessWithNoGrouping(new short[100000], new char[1]);
			else if (_column.Type == typeof(short) && _resultColumn.Type == typeof(double))
				ProcessWithNoGrouping(new short[100000], new double[1]);
			else if (_column.Type == typeof(short) && _resultColumn.Type == typeof(float))
				ProcessWithNoGrouping(new short[100000], new float[1]);
			else if (_column.Type == typeof(short) && _resultColumn.Type == typeof(decimal))
				ProcessWithNoGrouping(new short[100000], new decimal[1]);
			else if (_column.Type == typeof(sbyte) && _resultColumn.Type == typeof(long))
				ProcessWithNoGrouping(new sbyte[100000], new long[1]);
			else if (_column.Type == typeof(sbyte) && _resultColumn.Type == typeof(int))
				ProcessWithNoGrouping(new sbyte[100000], new int[1]);
			else if (_column.Type == typeof(sbyte) && _resultColumn.Type == typeof(short))
				ProcessWithNoGrouping(new sbyte[100000], new short[1]);
			else if (_column.Type == typeof(sbyte) && _resultColumn.Type == typeof(sbyte))
				ProcessWithNoGrouping(new sbyte[100000], new sbyte[1]);
			else if (_column.Type == typeof(sbyte) && _resultColumn.Type == typeof(byte))
				ProcessWithNoGrouping(new sbyte[100000], new byte[1]);
			else if (_column.Type == typeof(sbyte) && _resultColumn.Type == typeof(char))
				ProcessWithNoGrouping(new sbyte[100000], new char[1]);
			else if (_column.Type == typeof(sbyte) && _resultColumn.Type == typeof(double))
				ProcessWithNoGrouping(new sbyte[100000], new double[1]);
			else if (_column.Type == typeof(sbyte) && _resultColumn.Type == typeof(float))
				ProcessWithNoGrouping(new sbyte[100000], new float[1]);
			else if (_column.Type == typeof(sbyte) && _resultColumn.Type == typeof(decimal))
				ProcessWithNoGrouping(new sbyte[100000], new decimal[1]);
			else if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(long))
				ProcessWithNoGrouping(new byte[100000], new long[1]);
			else if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(int))
				ProcessWithNoGrouping(new byte[100000], new int[1]);
			else if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(short))
				ProcessWithNoGrouping(new byte[100000], new short[1]);
			else if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(sbyte))
				ProcessWithNoGrouping(new byte[100000], new sbyte[1]);
			else if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(byte))
				ProcessWithNoGrouping(new byte[100000], new byte[1]);
			else if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(char))
				ProcessWithNoGrouping(new byte[100000], new char[1]);
			else if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(double))
				ProcessWithNoGrouping(new byte[100000], new double[1]);
			else if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(float))
				ProcessWithNoGrouping(new byte[100000], new float[1]);
			else if (_column.Type == typeof(byte) && _resultColumn.Type == typeof(decimal))
				ProcessWithNoGrouping(new byte[100000], new decimal[1]);
			else if (_column.Type == typeof(char) && _resultColumn.Type == typeof(long))
				ProcessWithNoGrouping(new char[100000], new long[1]);
			else if (_column.Type == typeof(char) && _resultColumn.Type == typeof(int))
				ProcessWithNoGrouping(new char[100000], new int[1]);
			else if (_column.Type == typeof(char) && _resultColumn.Type == typeof(short))
				ProcessWithNoGrouping(new char[100000], new short[1]);
			else if (_column.Type == typeof(char) && _resultColumn.Type == typeof(sbyte))
				ProcessWithNoGrouping(new char[100000], new sbyte[1]);
			else if (_column.Type == typeof(char) && _resultColumn.Type == typeof(byte))
				ProcessWithNoGrouping(new char[100000], new byte[1]);
			else if (_column.Type == typeof(char) && _resultColumn.Type == typeof(char))
				ProcessWithNoGrouping(new char[100000], new char[1]);
			else if (_column.Type == typeof(char) && _resultColumn.Type == typeof(double))
				ProcessWithNoGrouping(new char[100000], new double[1]);
			else if (_column.Type == typeof(char) && _resultColumn.Type == typeof(float))
				ProcessWithNoGrouping(new char[100000], new float[1]);
			else if (_column.Type == typeof(char) && _resultColumn.Type == typeof(decimal))
				ProcessWithNoGrouping(new char[100000], new decimal[1]);
			else if (_column.Type == typeof(double) && _resultColumn.Type == typeof(long))
				ProcessWithNoGrouping(new double[100000], new long[1]);
			else if (_column.Type == typeof(double) && _resultColumn.Type == typeof(int))
				ProcessWithNoGrouping(new double[100000], new int[1]);
			else if (_column.Type == typeof(double) && _resultColumn.Type == typeof(short))
				ProcessWithNoGrouping(new double[100000], new short[1]);
			else if (_column.Type == typeof(double) && _resultColumn.Type == typeof(sbyte))
				ProcessWithNoGrouping(new double[100000], new sbyte[1]);
			else if (_column.Type == typeof(double) && _resultColumn.Type == typeof(byte))
				ProcessWithNoGrouping(new double[100000], new byte[1]);
			else if (_column.Type == typeof(double) && _resultColumn.Type == typeof(char))
				ProcessWithNoGrouping(new double[100000], new char[1]);
			else if (_column.Type == typeof(double) && _resultColumn.Type == typeof(double))
				ProcessWithNoGrouping(new double[100000], new double[1]);
			else if (_column.Type == typeof(double) && _resultColumn.Type == typeof(float))
				ProcessWithNoGrouping(new double[100000], new float[1]);
			else if (_column.Type == typeof(double) && _resultColumn.Type == typeof(decimal))
				ProcessWithNoGrouping(new double[100000], new decimal[1]);
			else if (_column.Type == typeof(float) && _resultColumn.Type == typeof(long))
				ProcessWithNoGrouping(new float[100000], new long[1]);
			else if (_column.Type == typeof(float) && _resultColumn.Type == typeof(int))
				ProcessWithNoGrouping(new float[100000], new int[1]);
			else if (_column.Type == typeof(float) && _resultColumn.Type == typeof(short))
				ProcessWithNoGrouping(new float[100000], new short[1]);
			else if (_column.Type == typeof(float) && _resultColumn.Type == typeof(sbyte))
				ProcessWithNoGrouping(new float[100000], new sbyte[1]);
			else if (_column.Type == typeof(float) && _resultColumn.Type == typeof(byte))
				ProcessWithNoGrouping(new float[100000], new byte[1]);
			else if (_column.Type == typeof(float) && _resultColumn.Type == typeof(char))
				ProcessWithNoGrouping(new float[100000], new char[1]);
			else if (_column.Type == typeof(float) && _resultColumn.Type == typeof(double))
				ProcessWithNoGrouping(new float[100000], new double[1]);
			else if (_column.Type == typeof(float) && _resultColumn.Type == typeof(float))
				ProcessWithNoGrouping(new float[100000], new float[1]);
			else if (_column.Type == typeof(float) && _resultColumn.Type == typeof(decimal))
				ProcessWithNoGrouping(new float[100000], new decimal[1]);
			else if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(long))
				ProcessWithNoGrouping(new decimal[100000], new long[1]);
			else if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(int))
				ProcessWithNoGrouping(new decimal[100000], new int[1]);
			else if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(short))
				ProcessWithNoGrouping(new decimal[100000], new short[1]);
			else if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(sbyte))
				ProcessWithNoGrouping(new decimal[100000], new sbyte[1]);
			else if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(byte))
				ProcessWithNoGrouping(new decimal[100000], new byte[1]);
			else if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(char))
				ProcessWithNoGrouping(new decimal[100000], new char[1]);
			else if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(double))
				ProcessWithNoGrouping(new decimal[100000], new double[1]);
			else if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(float))
				ProcessWithNoGrouping(new decimal[100000], new float[1]);
			else if (_column.Type == typeof(decimal) && _resultColumn.Type == typeof(decimal))
				ProcessWithNoGrouping(new decimal[100000], new decimal[1]);
		}

		/// <summary>
		/// Sets the starting value of every accumulation, including each group and the no-grouping
		/// total; overrides can seed a different start value.
		/// </summary>
		internal virtual void InitAccumulator(out long acc)
		{
			acc = 0;
		}

		internal virtual long ResultAccumulator(long acc)
		{
			// Callers reset `_curGroupNullsCount` to zero before each group, so this test depends
			// on what `Accumulate` counts. An empty group with nulls allowed has 0 == 0 and yields
			// the result column's null marker rather than the initial accumulator.
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.longValue;
			else
				return acc;
		}

		/// <summary>
		/// Writes results through raw pointers, so both columns and the groups column must already
		/// expose readable memory via `PtrRead` for the whole call. The result buffer gets one slot
		/// per group in `_rangeGroups`, filled from its start.
		/// </summary>
		unsafe private void process(ColumnImpl groups, long[] indexBuf, long[] res)
		{
			bool lf_FilterOids = _filterOids != null;

			// Holds a null pointer when no filter is set; it is only dereferenced inside the
			// filtered branch.
			long* filterOidsPtr = lf_FilterOids ? (long*)_filterOids.PtrRead : (long*)0;
			// Exclusive end of the loop: `EndPosition` is inclusive, so the loop covers
			// `StartPosition` through `EndPosition`. For a range of 2 to 4 it visits three group
			// entries.
			long* groupsPtr = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			long* resPtr = (long*)_resultColumn.PtrRead;

			long accumulator;
			// Pointer arithmetic on `long*` steps 8 bytes per element, so an offset of n selects
			// the n-th long value.
			long* valuesPtr = (long*)_column.PtrRead;
			long* curGroupPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition;
			for (; curGroupPtr < groupsPtr; curGroupPtr++)
			{
				// The groups column stores cumulative end positions. With ends 3, 7, 10 and
				// `_prevGroupValue` 0, the group lengths are 3, 4 and 3.
				_curGroupLen = *curGroupPtr - _prevGroupValue;
				_curGroupNullsCount = 0;

				InitAccumulator(out accumulator);

				if (lf_FilterOids)
				{
					for (int i = 0; i < _curGroupLen; i++)
					{
						// With a filter, the group covers filter slots `_prevGroupValue` onward.
						// Each slot holds a row index that is added to the column start, and that
						// single value is passed with a count of 1.
						accumulator = Accumulate(accumulator, valuesPtr + (long)*(filterOidsPtr + _prevGroupValue + i), 1);
					}
				}
				else
				{
					// Without a filter the group's rows are contiguous. The column memory begins
					// at row `_startGroupValue`, so subtracting it converts a row number into an
					// element offset. For example, with `_startGroupValue` 1000 and
					// `_prevGroupValue` 1200, reading starts at element 200.
					accumulator = Accumulate(accumulator, valuesPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
				}

				*resPtr = ResultAccumulator(accumulator);
				// Results are packed in group order, so the k-th group in the range lands in slot
				// k of the result column.
				resPtr++;
				
				// The current end becomes the next group's start; skipping this would make every
				// later length and offset wrong.
				_prevGroupValue = *curGroupPtr;
			}

			// Marks exactly as many results valid as there are groups in the range.
			_resultColumn.Count = _rangeGroups.Length;
		}

		/// <summary>
		/// Array form of the per-value hook, reading `count` values starting at `offset`. The base
		/// version returns `acc` unchanged, so the result stays at the initial accumulator unless
		/// an override folds the values in.
		/// </summary>
		internal virtual long Accumulate(long acc, long[] values, int offset, int count)
		{
			return acc;
		}
				
		/// <summary>
		/// Pointer form of the same hook, used by `process` and the no-grouping path; the base
		/// version also returns `acc` unchanged.
		/// </summary>
		internal virtual unsafe long Accumulate(long acc, long* values, long count)
		{
			return acc;
		}

		/// <summary>
		/// Treats the whole selection as one group: either every filtered row, or the rows of
		/// `_range`. The single result is written to index 0.
		/// </summary>
		unsafe private void ProcessWithNoGrouping(long[] buf, long[] res)
		{
			long acc;

			InitAccumulator(out acc);

			// Write and read sessions are opened here and closed in reverse order at the end,
			// nesting the read inside the write.
			_resultColumn.BeginWrite();

			_column.BeginRead();

			// The all-null test in `ResultAccumulator` compares against the full column count, not
			// the number of filtered rows.
			_curGroupLen = _column.Count;
			_curGroupNullsCount = 0;

			bool lf_FilterOids = _filterOids != null;

			long count = lf_FilterOids ? _filterOids.Count : _range.EndPosition;

			if (lf_FilterOids)
			{
				long* filterOidsPtr = (long*)_filterOids.PtrRead;
				long* valuesPtr = (long*)_column.PtrRead;
				// Each filter entry is a row index used directly as an element offset from the
				// column start, one value per call.
				for (long i = 0; i < _filterOids.Count; i++)
				{
					acc = Accumulate(acc, valuesPtr + *(filterOidsPtr + i), 1);
				}
			}
			else
			{
				// Reads `_range.Length` contiguous values starting at `_range.StartPosition`,
				// shifted by `_startGroupValue` as in the grouped path.
				acc = Accumulate(acc, (long*)_column.PtrRead + _range.StartPosition  - _startGroupValue, _range.Length);
			}

			// One slot holds the total for the whole selection.
			_resultColumn.Write(0, ResultAccumulator(acc));
			
			// Closing the read before the write mirrors the opening order, so the sessions nest.
			_column.EndRead();

			_resultColumn.EndWrite();
		}

		/// <summary>
		/// Handles a single group too large for one buffer fill. It expects `_curGroupLen` and the
		/// null count for group `_curGroupIndex` to be set beforehand, and `indexBuf` to hold at
		/// least 100000 elements.
		/// </summary>
		private void ProcessGroup(long[] indexBuf, long[] res)
		{
			long acc;
			InitAccumulator(out acc);

			long readcount = 0;
			while (readcount < _curGroupLen)
			{
				// Reads at most 100000 values per pass, matching the buffer size allocated by the
				// dispatcher. A 250000-row group is read as 100000, 100000 and 50000.
				int toread = (int)Math.Min(_curGroupLen - readcount, 100000L);
				// The start row moves forward by the amount already read, and the accumulator
				// carries over from chunk to chunk, so the group is folded as one run.
				_column.ReadArray(_filterOids, _prevGroupValue + readcount - _startGroupValue, indexBuf, toread);
				acc = Accumulate(acc, indexBuf, 0, toread);

				readcount += toread;
			}

			// The result for this group goes to its own index in `res`, not to the result column.
			res[_curGroupIndex] = ResultAccumulator(acc);

			// Advances the start to this group's end and moves to the next group, ready for the
			// following call.
			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}

		/// <summary>
		/// Handles several consecutive groups whose rows fit in one buffer fill, splitting a single
		/// `ReadArray` result into per-group slices.
		/// </summary>
		private void ProcessGroups(long[] indexBuf, int count, long[] res)
		{
			// The returned index is the last group handled in this call; the code reads all rows
			// up to that group's end.
			int groupnum = findGroupNum(count);

			// Row count from the current start to the end of group `groupnum`; it is cast to
			// `int`, so the span must fit both an `int` and `indexBuf`.
			int totalread = (int)(_groupBuf[groupnum] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, totalread);

			long startInd = 0;
			// For example, with `_prevGroupValue` 10, ends 14 and 20, and `groupnum` 1, the 10
			// buffered rows split into groups of 4 and 6, whose slices start at 0 and 4.
			while (_curGroupIndex <= groupnum)
			{

				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;

				long acc;

				InitAccumulator(out acc);

				// Each group takes the next `_curGroupLen` values from the shared buffer, starting
				// where the previous group ended.
				acc = Accumulate(acc, indexBuf, (int)startInd, (int)_curGroupLen);

				// Moves the slice start past this group so the next group reads the following
				// rows.
				startInd += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);

				// Updating the start and index inside the loop lets the loop condition stop after
				// `groupnum`, and the next call resumes at the following group.
				_prevGroupValue = _groupBuf[_curGroupIndex];
				_curGroupIndex++;
			}
		}



		/// <summary>
		/// Same pointer walk as the long version, for columns stored as `int`; results are still
		/// written as long.
		/// </summary>
		unsafe private void process(ColumnImpl groups, int[] indexBuf, long[] res)
		{
			bool lf_FilterOids = _filterOids != null;

			long* filterOidsPtr = lf_FilterOids ? (long*)_filterOids.PtrRead : (long*)0;
			long* groupsPtr = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			long* resPtr = (long*)_resultColumn.PtrRead;

			long accumulator;
			// `int*` steps 4 bytes per element, so the same row offsets address 4-byte values.
			int* valuesPtr = (int*)_column.PtrRead;
			long* curGroupPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition;
			for (; curGroupPtr < groupsPtr; curGroupPtr++)
			{
				_curGroupLen = *curGroupPtr - _prevGroupValue;
				_curGroupNullsCount = 0;

				InitAccumulator(out accumulator);

				if (lf_FilterOids)
				{
					for (int i = 0; i < _curGroupLen; i++)
					{
						accumulator = Accumulate(accumulator, valuesPtr + (long)*(filterOidsPtr + _prevGroupValue + i), 1);
					}
				}
				else
				{
					// Contiguous rows of the group, with the offset converted from a row number
					// using `_startGroupValue`.
					accumulator = Accumulate(accumulator, valuesPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
				}

				*resPtr = ResultAccumulator(accumulator);
				resPtr++;
				
				_prevGroupValue = *curGroupPtr;
			}

			_resultColumn.Count = _rangeGroups.Length;
		}

		/// <summary>
		/// Array hook for `int` values folded into a long accumulator; the base version leaves
		/// `acc` unchanged.
		/// </summary>
		internal virtual long Accumulate(long acc, int[] values, int offset, int count)
		{
			return acc;
		}
				
		internal virtual unsafe long Accumulate(long acc, int* values, long count)
		{
			return acc;
		}

		/// <summary>
		/// No-grouping total over an `int` column, following the same session order and single-slot
		/// write as the long version.
		/// </summary>
		unsafe private void ProcessWithNoGrouping(int[] buf, long[] res)
		{
			long acc;

			InitAccumulator(out acc);

			_resultColumn.BeginWrite();

			_column.BeginRead();

			// Compared against the column count by `ResultAccumulator`, even when a filter limits
			// the rows.
			_curGroupLen = _column.Count;
			_curGroupNullsCount = 0;

			bool lf_FilterOids = _filterOids != null;

			long count = lf_FilterOids ? _filterOids.Count : _range.EndPosition;

			if (lf_FilterOids)
			{
				long* filterOidsPtr = (long*)_filterOids.PtrRead;
				int* valuesPtr = (int*)_column.PtrRead;
				for (long i = 0; i < _filterOids.Count; i++)
				{
					acc = Accumulate(acc, valuesPtr + *(filterOidsPtr + i), 1);
				}
			}
			else
			{
				// Contiguous read of `_range.Length` `int` values starting at the range start,
				// shifted by `_startGroupValue`.
				acc = Accumulate(acc, (int*)_column.PtrRead + _range.StartPosition  - _startGroupValue, _range.Length);
			}

			_resultColumn.Write(0, ResultAccumulator(acc));
			
			_column.EndRead();

			_resultColumn.EndWrite();
		}

		/// <summary>
		/// Chunked single-group pass over an `int` buffer, carrying the accumulator across fills.
		/// </summary>
		private void ProcessGroup(int[] indexBuf, long[] res)
		{
			long acc;
			InitAccumulator(out acc);

			long readcount = 0;
			while (readcount < _curGroupLen)
			{
				// Caps each fill at the 100000-element buffer size; a 150000-row group takes two
				// reads of 100000 and 50000.
				int toread = (int)Math.Min(_curGroupLen - readcount, 100000L);
				_column.ReadArray(_filterOids, _prevGroupValue + readcount - _startGroupValue, indexBuf, toread);
				acc = Accumulate(acc, indexBuf, 0, toread);

				readcount += toread;
			}

			res[_curGroupIndex] = ResultAccumulator(acc);

			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}

		/// <summary>
		/// Multi-group pass over one `int` buffer fill; the slices follow each other in group
		/// order.
		/// </summary>
		private void ProcessGroups(int[] indexBuf, int count, long[] res)
		{
			int groupnum = findGroupNum(count);

			// All rows from the current start through the end of group `groupnum` are copied in
			// one read.
			int totalread = (int)(_groupBuf[groupnum] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, totalread);

			long startInd = 0;
			while (_curGroupIndex <= groupnum)
			{

				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;

				long acc;

				InitAccumulator(out acc);

				acc = Accumulate(acc, indexBuf, (int)startInd, (int)_curGroupLen);

				startInd += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);

				_prevGroupValue = _groupBuf[_curGroupIndex];
				_curGroupIndex++;
			}
		}



		/// <summary>
		/// Same pointer walk for `short` columns, with long results.
		/// </summary>
		unsafe private void process(ColumnImpl groups, short[] indexBuf, long[] res)
		{
			bool lf_FilterOids = _filterOids != null;

			long* filterOidsPtr = lf_FilterOids ? (long*)_filterOids.PtrRead : (long*)0;
			long* groupsPtr = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			long* resPtr = (long*)_resultColumn.PtrRead;

			long accumulator;
			// `short*` steps 2 bytes per element.
			short* valuesPtr = (short*)_column.PtrRead;
			long* curGroupPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition;
			for (; curGroupPtr < groupsPtr; curGroupPtr++)
			{
				_curGroupLen = *curGroupPtr - _prevGroupValue;
				_curGroupNullsCount = 0;

				InitAccumulator(out accumulator);

				if (lf_FilterOids)
				{
					for (int i = 0; i < _curGroupLen; i++)
					{
						accumulator = Accumulate(accumulator, valuesPtr + (long)*(filterOidsPtr + _prevGroupValue + i), 1);
					}
				}
				else
				{
					// Contiguous group rows, offset from the column start by `_startGroupValue`.
					accumulator = Accumulate(accumulator, valuesPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
				}

				*resPtr = ResultAccumulator(accumulator);
				resPtr++;
				
				_prevGroupValue = *curGroupPtr;
			}

			_resultColumn.Count = _rangeGroups.Length;
		}

		/// <summary>
		/// Array hook for `short` values; the base version returns `acc` as given.
		/// </summary>
		internal virtual long Accumulate(long acc, short[] values, int offset, int count)
		{
			return acc;
		}
				
		internal virtual unsafe long Accumulate(long acc, short* values, long count)
		{
			return acc;
		}

		/// <summary>
		/// Single total over a `short` column, written to index 0 of the result column.
		/// </summary>
		unsafe private void ProcessWithNoGrouping(short[] buf, long[] res)
		{
			long acc;

			InitAccumulator(out acc);

			_resultColumn.BeginWrite();

			_column.BeginRead();

			_curGroupLen = _column.Count;
			_curGroupNullsCount = 0;

			bool lf_FilterOids = _filterOids != null;

			long count = lf_FilterOids ? _filterOids.Count : _range.EndPosition;

			if (lf_FilterOids)
			{
				long* filterOidsPtr = (long*)_filterOids.PtrRead;
				short* valuesPtr = (short*)_column.PtrRead;
				for (long i = 0; i < _filterOids.Count; i++)
				{
					acc = Accumulate(acc, valuesPtr + *(filterOidsPtr + i), 1);
				}
			}
			else
			{
				// Reads the range's `short` values in one pointer call.
				acc = Accumulate(acc, (short*)_column.PtrRead + _range.StartPosition  - _startGroupValue, _range.Length);
			}

			_resultColumn.Write(0, ResultAccumulator(acc));
			
			_column.EndRead();

			_resultColumn.EndWrite();
		}

		/// <summary>
		/// Chunked single-group pass over a `short` buffer.
		/// </summary>
		private void ProcessGroup(short[] indexBuf, long[] res)
		{
			long acc;
			InitAccumulator(out acc);

			long readcount = 0;
			while (readcount < _curGroupLen)
			{
				int toread = (int)Math.Min(_curGroupLen - readcount, 100000L);
				_column.ReadArray(_filterOids, _prevGroupValue + readcount - _startGroupValue, indexBuf, toread);
				acc = Accumulate(acc, indexBuf, 0, toread);

				readcount += toread;
			}

			res[_curGroupIndex] = ResultAccumulator(acc);

			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}

		/// <summary>
		/// Multi-group pass over one `short` buffer fill.
		/// </summary>
		private void ProcessGroups(short[] indexBuf, int count, long[] res)
		{
			int groupnum = findGroupNum(count);

			int totalread = (int)(_groupBuf[groupnum] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, totalread);

			long startInd = 0;
			while (_curGroupIndex <= groupnum)
			{

				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;

				long acc;

				InitAccumulator(out acc);

				// Slice of `_curGroupLen` values starting at `startInd`; both are cast to `int`
				// for the array hook.
				acc = Accumulate(acc, indexBuf, (int)startInd, (int)_curGroupLen);

				startInd += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);

				_prevGroupValue = _groupBuf[_curGroupIndex];
				_curGroupIndex++;
			}
		}



		/// <summary>
		/// Same pointer walk for `sbyte` columns, with long results.
		/// </summary>
		unsafe private void process(ColumnImpl groups, sbyte[] indexBuf, long[] res)
		{
			bool lf_FilterOids = _filterOids != null;

			long* filterOidsPtr = lf_FilterOids ? (long*)_filterOids.PtrRead : (long*)0;
			long* groupsPtr = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			long* resPtr = (long*)_resultColumn.PtrRead;

			long accumulator;
			// `sbyte*` steps 1 byte per element, so an offset equals a byte distance.
			sbyte* valuesPtr = (sbyte*)_column.PtrRead;
			long* curGroupPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition;
			for (; curGroupPtr < groupsPtr; curGroupPtr++)
			{
				_curGroupLen = *curGroupPtr - _prevGroupValue;
				_curGroupNullsCount = 0;

				InitAccumulator(out accumulator);

				if (lf_FilterOids)
				{
					for (int i = 0; i < _curGroupLen; i++)
					{
						// Filtered rows are looked up one at a time through the filter's row
						// indices.
						accumulator = Accumulate(accumulator, valuesPtr + (long)*(filterOidsPtr + _prevGroupValue + i), 1);
					}
				}
				else
				{
					accumulator = Accumulate(accumulator, valuesPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
				}

				*resPtr = ResultAccumulator(accumulator);
				resPtr++;
				
				_prevGroupValue = *curGroupPtr;
			}

			_resultColumn.Count = _rangeGroups.Length;
		}

		/// <summary>
		/// Array hook for `sbyte` values; the base version returns `acc` unchanged.
		/// </summary>
		internal virtual long Accumulate(long acc, sbyte[] values, int offset, int count)
		{
			return acc;
		}
				
		internal virtual unsafe long Accumulate(long acc, sbyte* values, long count)
		{
			return acc;
		}

		/// <summary>
		/// Single total over an `sbyte` column, using the same nesting of read and write sessions.
		/// </summary>
		unsafe private void ProcessWithNoGrouping(sbyte[] buf, long[] res)
		{
			long acc;

			InitAccumulator(out acc);

			_resultColumn.BeginWrite();

			_column.BeginRead();

			_curGroupLen = _column.Count;
			_curGroupNullsCount = 0;

			bool lf_FilterOids = _filterOids != null;

			long count = lf_FilterOids ? _filterOids.Count : _range.EndPosition;

			if (lf_FilterOids)
			{
				long* filterOidsPtr = (long*)_filterOids.PtrRead;
				sbyte* valuesPtr = (sbyte*)_column.PtrRead;
				for (long i = 0; i < _filterOids.Count; i++)
				{
					acc = Accumulate(acc, valuesPtr + *(filterOidsPtr + i), 1);
				}
			}
			else
			{
				// Reads the range's `sbyte` values in one pointer call.
				acc = Accumulate(acc, (sbyte*)_column.PtrRead + _range.StartPosition  - _startGroupValue, _range.Length);
			}

			_resultColumn.Write(0, ResultAccumulator(acc));
			
			_column.EndRead();

			_resultColumn.EndWrite();
		}

		/// <summary>
		/// Chunked single-group pass over an `sbyte` buffer.
		/// </summary>
		private void ProcessGroup(sbyte[] indexBuf, long[] res)
		{
			long acc;
			InitAccumulator(out acc);

			long readcount = 0;
			while (readcount < _curGroupLen)
			{
				// At most 100000 values per fill, the size of the buffer from the dispatcher.
				int toread = (int)Math.Min(_curGroupLen - readcount, 100000L);
				_column.ReadArray(_filterOids, _prevGroupValue + readcount - _startGroupValue, indexBuf, toread);
				acc = Accumulate(acc, indexBuf, 0, toread);

				readcount += toread;
			}

			res[_curGroupIndex] = ResultAccumulator(acc);

			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}

		/// <summary>
		/// Multi-group pass over one `sbyte` buffer fill.
		/// </summary>
		private void ProcessGroups(sbyte[] indexBuf, int count, long[] res)
		{
			int groupnum = findGroupNum(count);

			int totalread = (int)(_groupBuf[groupnum] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, totalread);

			long startInd = 0;
			while (_curGroupIndex <= groupnum)
			{

				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;

				long acc;

				InitAccumulator(out acc);

				// Each group folds its own slice, starting from a fresh accumulator.
				acc = Accumulate(acc, indexBuf, (int)startInd, (int)_curGroupLen);

				startInd += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);

				// Moves to the next group; the loop ends once group `groupnum` is done.
				_prevGroupValue = _groupBuf[_curGroupIndex];
				_curGroupIndex++;
			}
		}
	}
}
