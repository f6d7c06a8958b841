/*
 * Computes one aggregate value per group of rows in a column and writes the results to a result
 * column or array, with one overload of each routine per element type. Most overloads produce
 * Int16 results; the final overloads read Int64 values and produce SByte results. Group boundaries
 * are running end positions: each group runs from `_prevGroupValue` up to its end value, and
 * `_prevGroupValue` then advances to that end. `ProcessGroup` and `ProcessGroups` copy rows into a
 * managed buffer through `ReadArray`, while `process` and `ProcessWithNoGrouping` read the column
 * memory directly through pointers, optionally through the row indexes in `_filterOids`. The
 * actual aggregation lives in overrides of `InitAccumulator`, `Accumulate` and
 * `ResultAccumulator`, and every loop stops early once `_cancelled` is set.
 */
using System;

namespace C1.DataEngine
{
	internal partial class GroupOperation : BaseGroupOperation
	{
		/// <summary>
		/// Aggregates one group, the one at `_curGroupIndex`, which may be too long to read at
		/// once. The caller must already have set `_curGroupLen`, which this method reads but does
		/// not assign. The method stores the result and moves `_curGroupIndex` and
		/// `_prevGroupValue` forward to the next group.
		/// </summary>
		private void ProcessGroup(short[] indexBuf, short[] res)
		{
			short acc;
			InitAccumulator(out acc);
			long pos = 0;
			while (pos < _curGroupLen && !_cancelled)
			{
				// Reads at most 100000 rows per pass, so a long group never needs a buffer larger
				// than that. For example, a group of 250000 rows is read as 100000, then 100000,
				// then 50000, all folded into the same accumulator.
				int count = (int)Math.Min(_curGroupLen - pos, 100000L);
				// Positions in `_groupBuf` and `_prevGroupValue` are absolute, so
				// `_startGroupValue` is subtracted to get the column offset; `pos` then moves to
				// the next chunk within the group.
				_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
				acc = Accumulate(acc, indexBuf, 0, count);
				pos += count;
			}
			// The result is stored before `_prevGroupValue` moves, so that the next group starts
			// exactly where this one ended.
			res[_curGroupIndex] = ResultAccumulator(acc);
			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}

		/// <summary>
		/// Handles a run of short groups, from `_curGroupIndex` through the index returned by
		/// `findGroupNum(count)`, with one `ReadArray` call instead of one call per group. Each
		/// group is then aggregated from its own slice of `indexBuf`.
		/// </summary>
		private void ProcessGroups(short[] indexBuf, int count, short[] res)
		{
			int curEnd = findGroupNum(count);
			// The run covers rows from the current group start up to the end of the last group in
			// it. For example, with `_prevGroupValue` 10 and group ends 14 and 20, `curLen` is 10.
			int curLen = (int)(_groupBuf[curEnd] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, curLen);
			long pos = 0;
			for (; _curGroupIndex <= curEnd && !_cancelled; _curGroupIndex++)
			{
				// Continuing that example, the first group has length 4 and uses `indexBuf[0..4]`,
				// then `pos` becomes 4 and the second group, of length 6, uses `indexBuf[4..10]`.
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				// The null count is reset per group because `ResultAccumulator` compares it with
				// this group's length.
				_curGroupNullsCount = 0;
				InitAccumulator(out var acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);
				_prevGroupValue = _groupBuf[_curGroupIndex];
			}
		}

		#region unsafe

		/// <summary>
		/// Aggregates groups straight from column memory for SByte input and Int16 output. The
		/// `groups` column holds Int64 group end positions, and this overload handles the entries
		/// from `_rangeGroups.StartPosition` through `EndPosition`. Results are written one after
		/// another from the start of the result column.
		/// </summary>
		private unsafe void process(ColumnImpl groups, sbyte[] indexBuf, short[] res)
		{
			var filterOidsPtr = _filterOids != null ? (long*)_filterOids.PtrRead : null;
			// Points one element past `EndPosition`, so the loop includes the last group. For
			// example, an `EndPosition` of 5 gives a byte offset of 5*8+8 = 48, which is element
			// 6.
			var nenGroup = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition * sizeof(long) + sizeof(long)));
			var pres = (short*)_resultColumn.PtrRead;
			var col = (sbyte*)_column.PtrRead;

			for (var p = (long*)((byte*)groups.PtrRead + (_rangeGroups.StartPosition * sizeof(long))); p < nenGroup && !_cancelled; p++)
			{
				// Each entry is an absolute end position, so the group length is the difference
				// from the previous end. For example, an end of 120 after 100 gives 20 rows.
				_curGroupLen = *p - _prevGroupValue;
				_curGroupNullsCount = 0;
				InitAccumulator(out var acc);
				// When filtering, the group positions index into the filter list, and each filter
				// entry gives the column offset of one row, which is accumulated one at a time.
				// Without a filter, the rows are contiguous, so one call covers the whole group
				// from its start minus `_startGroupValue`.
				if (filterOidsPtr != default)
				{
					for (var p2 = 0L; p2 < _curGroupLen && !_cancelled; p2++)
						acc = Accumulate(acc, col + *(filterOidsPtr + _prevGroupValue + p2), 1);
				}
				else
					acc = Accumulate(acc, col + _prevGroupValue - _startGroupValue, _curGroupLen);
				*pres++ = ResultAccumulator(acc);
				_prevGroupValue = *p;
			}

			// Sets the count to the number of groups in the range, matching the number of results
			// written through `pres`.
			_resultColumn.Count = _rangeGroups.Length;
		}

		/// <summary>
		/// By default these do nothing and return the accumulator unchanged; derived operations
		/// override them for real aggregation. The array form covers `count` items starting at
		/// `offset`, and the pointer form covers `count` consecutive values.
		/// </summary>
		internal virtual short Accumulate(short acc, sbyte[] values, int offset, int count) => acc;
		internal virtual unsafe short Accumulate(short acc, sbyte* values, long count) => acc;

		#endregion unsafe
	}

	internal partial class GroupOperation
	{
		/// <summary>
		/// Folds the whole range, or every filtered row, into a single accumulator and writes that
		/// one value at index 0 of the result column. Begin and End calls bracket the direct
		/// pointer access to both columns.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(sbyte[] buf, short[] a)
		{
			short acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite();
			_column.BeginRead();
			// `_curGroupLen` is set to the full column count even when filtering, and
			// `ResultAccumulator` compares the null count with this value.
			_curGroupLen = _column.Count;
			_curGroupNullsCount = 0;
			// Each filter entry is used directly as a column offset, without subtracting
			// `_startGroupValue`, whereas the unfiltered branch does subtract it from the range
			// start.
			if (_filterOids != null)
			{
				var filterOidsPtr = (long*)_filterOids.PtrRead;
				var col = (sbyte*)_column.PtrRead;
				for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
					acc = Accumulate(acc, col + *(filterOidsPtr + i), 1);
			}
			else
				acc = Accumulate(acc, (sbyte*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
			_resultColumn.Write(0, ResultAccumulator(acc));
			// Releases the columns in the reverse order of the Begin calls.
			_column.EndRead();
			_resultColumn.EndWrite();
		}
		#region unsafe

		/// <summary>
		/// Chunked single-group path for SByte input. It works like the Int16 buffer overload, with
		/// reads of at most 100000 rows, and relies on `_curGroupLen` being set beforehand.
		/// </summary>
		private unsafe void ProcessGroup(sbyte[] indexBuf, short[] res)
		{
			short acc;
			InitAccumulator(out acc);
			long pos = 0;
			while (pos < _curGroupLen && !_cancelled)
			{
				int count = (int)Math.Min(_curGroupLen - pos, 100000L);
				_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
				acc = Accumulate(acc, indexBuf, 0, count);
				pos += count;
			}
			res[_curGroupIndex] = ResultAccumulator(acc);
			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}

		/// <summary>
		/// Batched multi-group path for SByte input: a single `ReadArray` call fills `indexBuf` for
		/// every group up to `findGroupNum(count)`, and each group then reads its slice at `pos`.
		/// </summary>
		private void ProcessGroups(sbyte[] indexBuf, int count, short[] res)
		{
			int curEnd = findGroupNum(count);
			int curLen = (int)(_groupBuf[curEnd] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, curLen);
			long pos = 0;
			for (; _curGroupIndex <= curEnd && !_cancelled; _curGroupIndex++)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;
				InitAccumulator(out var acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);
				_prevGroupValue = _groupBuf[_curGroupIndex];
			}
		}

		/// <summary>
		/// Pointer-based grouped path for Byte input. Unlike the other overloads, `col` is not cast
		/// here, so the `Accumulate` overload that receives it is chosen by the type of `PtrRead`.
		/// </summary>
		private unsafe void process(ColumnImpl groups, byte[] indexBuf, short[] res)
		{
			var filterOidsPtr = _filterOids != null ? (long*)_filterOids.PtrRead : null;
			var nenGroup = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition * sizeof(long) + sizeof(long)));
			var pres = (short*)_resultColumn.PtrRead;
			var col = _column.PtrRead;

			for (var p = (long*)((byte*)groups.PtrRead + (_rangeGroups.StartPosition * sizeof(long))); p < nenGroup && !_cancelled; p++)
			{
				_curGroupLen = *p - _prevGroupValue;
				_curGroupNullsCount = 0;
				InitAccumulator(out var acc);
				// With a filter, offsets come from the filter list, one row per call; otherwise
				// the whole group is accumulated contiguously.
				if (filterOidsPtr != default)
				{
					for (var p2 = 0L; p2 < _curGroupLen && !_cancelled; p2++)
						acc = Accumulate(acc, col + *(filterOidsPtr + _prevGroupValue + p2), 1);
				}
				else
					acc = Accumulate(acc, col + _prevGroupValue - _startGroupValue, _curGroupLen);
				*pres++ = ResultAccumulator(acc);
				_prevGroupValue = *p;
			}

			// The result count equals the number of group entries in `_rangeGroups`.
			_resultColumn.Count = _rangeGroups.Length;
		}

		/// <summary>
		/// These are no-op defaults for Byte input, to be overridden by concrete operations.
		/// </summary>
		internal virtual short Accumulate(short acc, byte[] values, int offset, int count) => acc;
		internal virtual unsafe short Accumulate(short acc, byte* values, long count) => acc;

		#endregion unsafe
	}

	internal partial class GroupOperation
	{
		/// <summary>
		/// Aggregates all Byte rows into the single result at index 0. The read is filtered when
		/// `_filterOids` is present; otherwise it covers `_range` shifted by `_startGroupValue`.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(byte[] buf, short[] a)
		{
			short acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite();
			_column.BeginRead();
			_curGroupLen = _column.Count;
			_curGroupNullsCount = 0;
			if (_filterOids != null)
			{
				var filterOidsPtr = (long*)_filterOids.PtrRead;
				var col = (byte*)_column.PtrRead;
				for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
					acc = Accumulate(acc, col + *(filterOidsPtr + i), 1);
			}
			else
				acc = Accumulate(acc, (byte*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
			_resultColumn.Write(0, ResultAccumulator(acc));
			_column.EndRead();
			_resultColumn.EndWrite();
		}
		#region unsafe

		/// <summary>
		/// Chunked path for one Byte group: 100000-row pieces are read until `_curGroupLen` rows
		/// are covered, then the result is stored and the group state advances.
		/// </summary>
		private unsafe void ProcessGroup(byte[] indexBuf, short[] res)
		{
			short acc;
			InitAccumulator(out acc);
			long pos = 0;
			while (pos < _curGroupLen && !_cancelled)
			{
				int count = (int)Math.Min(_curGroupLen - pos, 100000L);
				_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
				acc = Accumulate(acc, indexBuf, 0, count);
				pos += count;
			}
			res[_curGroupIndex] = ResultAccumulator(acc);
			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}

		/// <summary>
		/// Batched Byte path: one read covers all groups through `curEnd`, and each group's length
		/// is its end minus the previous end.
		/// </summary>
		private void ProcessGroups(byte[] indexBuf, int count, short[] res)
		{
			int curEnd = findGroupNum(count);
			int curLen = (int)(_groupBuf[curEnd] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, curLen);
			long pos = 0;
			for (; _curGroupIndex <= curEnd && !_cancelled; _curGroupIndex++)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;
				InitAccumulator(out var acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);
				_prevGroupValue = _groupBuf[_curGroupIndex];
			}
		}

		/// <summary>
		/// Pointer-based grouped aggregation for Char input into Int16 results, with `pres`
		/// advancing once per group entry.
		/// </summary>
		private unsafe void process(ColumnImpl groups, char[] indexBuf, short[] res)
		{
			var filterOidsPtr = _filterOids != null ? (long*)_filterOids.PtrRead : null;
			var nenGroup = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition * sizeof(long) + sizeof(long)));
			var pres = (short*)_resultColumn.PtrRead;
			var col = (char*)_column.PtrRead;

			for (var p = (long*)((byte*)groups.PtrRead + (_rangeGroups.StartPosition * sizeof(long))); p < nenGroup && !_cancelled; p++)
			{
				_curGroupLen = *p - _prevGroupValue;
				_curGroupNullsCount = 0;
				InitAccumulator(out var acc);
				if (filterOidsPtr != default)
				{
					for (var p2 = 0L; p2 < _curGroupLen && !_cancelled; p2++)
						acc = Accumulate(acc, col + *(filterOidsPtr + _prevGroupValue + p2), 1);
				}
				else
					acc = Accumulate(acc, col + _prevGroupValue - _startGroupValue, _curGroupLen);
				*pres++ = ResultAccumulator(acc);
				_prevGroupValue = *p;
			}

			_resultColumn.Count = _rangeGroups.Length;
		}

		/// <summary>
		/// No-op defaults for Char input, returning the accumulator unchanged.
		/// </summary>
		internal virtual short Accumulate(short acc, char[] values, int offset, int count) => acc;
		internal virtual unsafe short Accumulate(short acc, char* values, long count) => acc;

		#endregion unsafe
	}

	internal partial class GroupOperation
	{
		/// <summary>
		/// Single-result aggregation over Char rows; as in the other overloads, the filtered path
		/// uses filter entries as direct offsets.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(char[] buf, short[] a)
		{
			short acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite();
			_column.BeginRead();
			_curGroupLen = _column.Count;
			_curGroupNullsCount = 0;
			if (_filterOids != null)
			{
				var filterOidsPtr = (long*)_filterOids.PtrRead;
				var col = (char*)_column.PtrRead;
				for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
					acc = Accumulate(acc, col + *(filterOidsPtr + i), 1);
			}
			else
				acc = Accumulate(acc, (char*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
			_resultColumn.Write(0, ResultAccumulator(acc));
			_column.EndRead();
			_resultColumn.EndWrite();
		}
		#region unsafe

		/// <summary>
		/// Chunked aggregation of one Char group, using the 100000-row read cap.
		/// </summary>
		private unsafe void ProcessGroup(char[] indexBuf, short[] res)
		{
			short acc;
			InitAccumulator(out acc);
			long pos = 0;
			while (pos < _curGroupLen && !_cancelled)
			{
				int count = (int)Math.Min(_curGroupLen - pos, 100000L);
				_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
				acc = Accumulate(acc, indexBuf, 0, count);
				pos += count;
			}
			res[_curGroupIndex] = ResultAccumulator(acc);
			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}

		/// <summary>
		/// Batched aggregation of several Char groups from one buffer fill.
		/// </summary>
		private void ProcessGroups(char[] indexBuf, int count, short[] res)
		{
			int curEnd = findGroupNum(count);
			int curLen = (int)(_groupBuf[curEnd] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, curLen);
			long pos = 0;
			for (; _curGroupIndex <= curEnd && !_cancelled; _curGroupIndex++)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;
				InitAccumulator(out var acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);
				_prevGroupValue = _groupBuf[_curGroupIndex];
			}
		}

		/// <summary>
		/// Pointer-based grouped aggregation for Double input; `nenGroup` marks one past
		/// `EndPosition`, so the last group is included.
		/// </summary>
		private unsafe void process(ColumnImpl groups, double[] indexBuf, short[] res)
		{
			var filterOidsPtr = _filterOids != null ? (long*)_filterOids.PtrRead : null;
			var nenGroup = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition * sizeof(long) + sizeof(long)));
			var pres = (short*)_resultColumn.PtrRead;
			var col = (double*)_column.PtrRead;

			for (var p = (long*)((byte*)groups.PtrRead + (_rangeGroups.StartPosition * sizeof(long))); p < nenGroup && !_cancelled; p++)
			{
				_curGroupLen = *p - _prevGroupValue;
				_curGroupNullsCount = 0;
				InitAccumulator(out var acc);
				if (filterOidsPtr != default)
				{
					for (var p2 = 0L; p2 < _curGroupLen && !_cancelled; p2++)
						acc = Accumulate(acc, col + *(filterOidsPtr + _prevGroupValue + p2), 1);
				}
				else
					acc = Accumulate(acc, col + _prevGroupValue - _startGroupValue, _curGroupLen);
				*pres++ = ResultAccumulator(acc);
				_prevGroupValue = *p;
			}

			_resultColumn.Count = _rangeGroups.Length;
		}

		/// <summary>
		/// No-op defaults for Double input.
		/// </summary>
		internal virtual short Accumulate(short acc, double[] values, int offset, int count) => acc;
		internal virtual unsafe short Accumulate(short acc, double* values, long count) => acc;

		#endregion unsafe
	}

	internal partial class GroupOperation
	{
		/// <summary>
		/// Single-result aggregation over Double rows, written at index 0.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(double[] buf, short[] a)
		{
			short acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite();
			_column.BeginRead();
			_curGroupLen = _column.Count;
			_curGroupNullsCount = 0;
			if (_filterOids != null)
			{
				var filterOidsPtr = (long*)_filterOids.PtrRead;
				var col = (double*)_column.PtrRead;
				for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
					acc = Accumulate(acc, col + *(filterOidsPtr + i), 1);
			}
			else
				acc = Accumulate(acc, (double*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
			_resultColumn.Write(0, ResultAccumulator(acc));
			_column.EndRead();
			_resultColumn.EndWrite();
		}
		#region unsafe

		/// <summary>
		/// Chunked aggregation of one Double group.
		/// </summary>
		private unsafe void ProcessGroup(double[] indexBuf, short[] res)
		{
			short acc;
			InitAccumulator(out acc);
			long pos = 0;
			while (pos < _curGroupLen && !_cancelled)
			{
				int count = (int)Math.Min(_curGroupLen - pos, 100000L);
				_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
				acc = Accumulate(acc, indexBuf, 0, count);
				pos += count;
			}
			res[_curGroupIndex] = ResultAccumulator(acc);
			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}

		/// <summary>
		/// Batched aggregation of several Double groups; `pos` tracks where each group's slice
		/// begins in `indexBuf`.
		/// </summary>
		private void ProcessGroups(double[] indexBuf, int count, short[] res)
		{
			int curEnd = findGroupNum(count);
			int curLen = (int)(_groupBuf[curEnd] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, curLen);
			long pos = 0;
			for (; _curGroupIndex <= curEnd && !_cancelled; _curGroupIndex++)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;
				InitAccumulator(out var acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);
				_prevGroupValue = _groupBuf[_curGroupIndex];
			}
		}

		/// <summary>
		/// Pointer-based grouped aggregation for Single input into Int16 results.
		/// </summary>
		private unsafe void process(ColumnImpl groups, float[] indexBuf, short[] res)
		{
			var filterOidsPtr = _filterOids != null ? (long*)_filterOids.PtrRead : null;
			var nenGroup = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition * sizeof(long) + sizeof(long)));
			var pres = (short*)_resultColumn.PtrRead;
			var col = (float*)_column.PtrRead;

			for (var p = (long*)((byte*)groups.PtrRead + (_rangeGroups.StartPosition * sizeof(long))); p < nenGroup && !_cancelled; p++)
			{
				_curGroupLen = *p - _prevGroupValue;
				_curGroupNullsCount = 0;
				InitAccumulator(out var acc);
				if (filterOidsPtr != default)
				{
					for (var p2 = 0L; p2 < _curGroupLen && !_cancelled; p2++)
						acc = Accumulate(acc, col + *(filterOidsPtr + _prevGroupValue + p2), 1);
				}
				else
					acc = Accumulate(acc, col + _prevGroupValue - _startGroupValue, _curGroupLen);
				*pres++ = ResultAccumulator(acc);
				_prevGroupValue = *p;
			}

			_resultColumn.Count = _rangeGroups.Length;
		}

		/// <summary>
		/// No-op defaults for Single input.
		/// </summary>
		internal virtual short Accumulate(short acc, float[] values, int offset, int count) => acc;
		internal virtual unsafe short Accumulate(short acc, float* values, long count) => acc;

		#endregion unsafe
	}

	internal partial class GroupOperation
	{
		/// <summary>
		/// Single-result aggregation over Single rows.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(float[] buf, short[] a)
		{
			short acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite();
			_column.BeginRead();
			_curGroupLen = _column.Count;
			_curGroupNullsCount = 0;
			if (_filterOids != null)
			{
				var filterOidsPtr = (long*)_filterOids.PtrRead;
				var col = (float*)_column.PtrRead;
				for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
					acc = Accumulate(acc, col + *(filterOidsPtr + i), 1);
			}
			else
				acc = Accumulate(acc, (float*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
			_resultColumn.Write(0, ResultAccumulator(acc));
			_column.EndRead();
			_resultColumn.EndWrite();
		}
		#region unsafe

		/// <summary>
		/// Chunked aggregation of one Single group.
		/// </summary>
		private unsafe void ProcessGroup(float[] indexBuf, short[] res)
		{
			short acc;
			InitAccumulator(out acc);
			long pos = 0;
			while (pos < _curGroupLen && !_cancelled)
			{
				int count = (int)Math.Min(_curGroupLen - pos, 100000L);
				_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
				acc = Accumulate(acc, indexBuf, 0, count);
				pos += count;
			}
			res[_curGroupIndex] = ResultAccumulator(acc);
			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}

		/// <summary>
		/// Batched aggregation of several Single groups.
		/// </summary>
		private void ProcessGroups(float[] indexBuf, int count, short[] res)
		{
			int curEnd = findGroupNum(count);
			int curLen = (int)(_groupBuf[curEnd] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, curLen);
			long pos = 0;
			for (; _curGroupIndex <= curEnd && !_cancelled; _curGroupIndex++)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;
				InitAccumulator(out var acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);
				_prevGroupValue = _groupBuf[_curGroupIndex];
			}
		}

		/// <summary>
		/// Pointer-based grouped aggregation for Decimal input; each pointer step moves by the size
		/// of a Decimal.
		/// </summary>
		private unsafe void process(ColumnImpl groups, decimal[] indexBuf, short[] res)
		{
			var filterOidsPtr = _filterOids != null ? (long*)_filterOids.PtrRead : null;
			var nenGroup = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition * sizeof(long) + sizeof(long)));
			var pres = (short*)_resultColumn.PtrRead;
			var col = (decimal*)_column.PtrRead;

			for (var p = (long*)((byte*)groups.PtrRead + (_rangeGroups.StartPosition * sizeof(long))); p < nenGroup && !_cancelled; p++)
			{
				_curGroupLen = *p - _prevGroupValue;
				_curGroupNullsCount = 0;
				InitAccumulator(out var acc);
				if (filterOidsPtr != default)
				{
					for (var p2 = 0L; p2 < _curGroupLen && !_cancelled; p2++)
						acc = Accumulate(acc, col + *(filterOidsPtr + _prevGroupValue + p2), 1);
				}
				else
					acc = Accumulate(acc, col + _prevGroupValue - _startGroupValue, _curGroupLen);
				*pres++ = ResultAccumulator(acc);
				_prevGroupValue = *p;
			}

			_resultColumn.Count = _rangeGroups.Length;
		}

		/// <summary>
		/// No-op defaults for Decimal input.
		/// </summary>
		internal virtual short Accumulate(short acc, decimal[] values, int offset, int count) => acc;
		internal virtual unsafe short Accumulate(short acc, decimal* values, long count) => acc;

		#endregion unsafe
	}

	internal partial class GroupOperation
	{
		/// <summary>
		/// Single-result aggregation over Decimal rows.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(decimal[] buf, short[] a)
		{
			short acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite();
			_column.BeginRead();
			_curGroupLen = _column.Count;
			_curGroupNullsCount = 0;
			if (_filterOids != null)
			{
				var filterOidsPtr = (long*)_filterOids.PtrRead;
				var col = (decimal*)_column.PtrRead;
				for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
					acc = Accumulate(acc, col + *(filterOidsPtr + i), 1);
			}
			else
				acc = Accumulate(acc, (decimal*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
			_resultColumn.Write(0, ResultAccumulator(acc));
			_column.EndRead();
			_resultColumn.EndWrite();
		}
		#region unsafe

		/// <summary>
		/// Chunked aggregation of one Decimal group.
		/// </summary>
		private unsafe void ProcessGroup(decimal[] indexBuf, short[] res)
		{
			short acc;
			InitAccumulator(out acc);
			long pos = 0;
			while (pos < _curGroupLen && !_cancelled)
			{
				int count = (int)Math.Min(_curGroupLen - pos, 100000L);
				_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
				acc = Accumulate(acc, indexBuf, 0, count);
				pos += count;
			}
			res[_curGroupIndex] = ResultAccumulator(acc);
			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}

		/// <summary>
		/// Batched aggregation of several Decimal groups.
		/// </summary>
		private void ProcessGroups(decimal[] indexBuf, int count, short[] res)
		{
			int curEnd = findGroupNum(count);
			int curLen = (int)(_groupBuf[curEnd] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, curLen);
			long pos = 0;
			for (; _curGroupIndex <= curEnd && !_cancelled; _curGroupIndex++)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;
				InitAccumulator(out var acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);
				_prevGroupValue = _groupBuf[_curGroupIndex];
			}
		}

		#endregion unsafe
	}

	internal partial class GroupOperation
	{
		/// <summary>
		/// The SByte accumulator starts at zero unless a derived operation overrides this.
		/// </summary>
		internal virtual void InitAccumulator(out sbyte acc) => acc = default;

		/// <summary>
		/// Returns the result column's null value only when nulls are allowed and the group's null
		/// count equals its length. For example, a group of 3 rows with 3 nulls gives the null
		/// value, and with 2 nulls gives `acc`. An empty group with `_allowNull` set also gives the
		/// null value, because 0 equals 0.
		/// </summary>
		internal virtual sbyte ResultAccumulator(sbyte acc) =>
			_allowNull && _curGroupNullsCount == _curGroupLen ? _resultColumn.NullValue.sbyteValue : acc;

		#region unsafe

		/// <summary>
		/// Pointer-based grouped aggregation reading Int64 column values and writing SByte results,
		/// following the same group-walking steps as the Int16-result overloads.
		/// </summary>
		private unsafe void process(ColumnImpl groups, long[] indexBuf, sbyte[] res)
		{
			var filterOidsPtr = _filterOids != null ? (long*)_filterOids.PtrRead : null;
			var nenGroup = (long*)((byte*)groups.PtrRead + (_rangeGroups.EndPosition * sizeof(long) + sizeof(long)));
			var pres = (sbyte*)_resultColumn.PtrRead;
			var col = (long*)_column.PtrRead;

			for (var p = (long*)((byte*)groups.PtrRead + (_rangeGroups.StartPosition * sizeof(long))); p < nenGroup && !_cancelled; p++)
			{
				_curGroupLen = *p - _prevGroupValue;
				_curGroupNullsCount = 0;
				InitAccumulator(out var acc);
				if (filterOidsPtr != default)
				{
					for (var p2 = 0L; p2 < _curGroupLen && !_cancelled; p2++)
					{
						// The filter entry at the group start plus `p2` gives the column offset of
						// the row.
						acc = Accumulate(acc, col + *(filterOidsPtr + _prevGroupValue + p2), 1);
					}
				}
				else
				{
					// The unfiltered group is contiguous, starting at its absolute start minus
					// `_startGroupValue`.
					acc = Accumulate(acc, col + _prevGroupValue - _startGroupValue, _curGroupLen);
				}
				*pres++ = ResultAccumulator(acc);
				_prevGroupValue = *p;
			}

			_resultColumn.Count = _rangeGroups.Length;
		}

		/// <summary>
		/// No-op defaults for Int64 input with SByte results, to be overridden by concrete
		/// operations.
		/// </summary>
		internal virtual sbyte Accumulate(sbyte acc, long[] values, int offset, int count) => acc;
		internal virtual unsafe sbyte Accumulate(sbyte acc, long* values, long count) => acc;

		#endregion unsafe
	}
}
