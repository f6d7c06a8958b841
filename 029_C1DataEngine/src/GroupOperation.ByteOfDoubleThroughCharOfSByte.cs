/*
 * Aggregates a source column into a result column for each pairing of value type and result type
 * covered here: char, double, float and decimal values fold into byte results, and long, int,
 * short and sbyte values fold into char results. For each pairing, ProcessWithNoGrouping folds a
 * whole range into one value written at index 0, ProcessGroup folds one group in chunks,
 * ProcessGroups folds several groups from one buffered read, and process walks a column of group
 * boundaries through raw pointers. They share the fields _prevGroupValue, _curGroupIndex,
 * _curGroupLen and _curGroupNullsCount, which carry the previous group's end and the current
 * group's size from call to call. Group boundaries are cumulative end positions, so a group's
 * length is its boundary minus the one before it. The virtual Accumulate overloads here return the
 * accumulator unchanged, so any folding depends on an override, and ResultAccumulator turns the
 * final accumulator into the stored value.
 */
using System;

namespace C1.DataEngine
{
	internal partial class GroupOperation : BaseGroupOperation
	{
		/// <summary>
		/// Folds every selected row into one accumulator and writes it as the only result, at index
		/// 0. With a filter, each row id listed in _filterOids is folded on its own; without one,
		/// the rows of _range are folded in a single call. The result column is opened for writing
		/// and the source for reading before any pointer is taken, and they are closed in the
		/// reverse order.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(char[] buf, byte[] res)
		{
			byte acc;
			// InitAccumulator supplies the starting value, so with no rows the stored result is
			// that value after ResultAccumulator.
			InitAccumulator(out acc);

			_resultColumn.BeginWrite();
			_column.BeginRead();
			// ResultAccumulator compares the null count with _curGroupLen, so the whole column
			// counts as one group here; zeroing _curGroupNullsCount keeps an earlier group's count
			// out of that test.
			_curGroupLen = _column.Count;
			_curGroupNullsCount = 0;

			bool filter = _filterOids != null;
			// With a filter the loop bound is the number of row ids; otherwise it is the length of
			// _range.
			long filterEnd = filter ? _filterOids.Count : _range.Length;

			// The unfiltered branch scales the row offset to bytes: PtrRead is advanced by
			// (StartPosition - _startGroupValue) times the 2-byte char size, so StartPosition 10
			// and _startGroupValue 4 give 12 bytes, the seventh char.
			if (filter)
			{
				long* oidsPtr = (long*)_filterOids.PtrRead;
				char* ptr = (char*)_column.PtrRead;

				// Row ids are visited in stored order and each is folded as a run of length 1, so
				// they need not be contiguous.
				for (long i = 0; i < filterEnd; i++)
				{
					// The id is used as an element index from the column start, with no
					// _startGroupValue subtracted.
					long oid = *(oidsPtr + i);
					acc = Accumulate(acc, ptr + oid, 1);
				}
			}
			else

				acc = Accumulate(acc, (char*)(_column.PtrRead + _range.StartPosition * 2 - _startGroupValue * 2), _range.Length);

			// The folded value passes through ResultAccumulator before it is stored, so any
			// all-null handling applies to this single result too.
			_resultColumn.Write(0, ResultAccumulator(acc));

			// Closes the source, then the result column, the reverse of the order they were
			// opened.
			_column.EndRead();
			_resultColumn.EndWrite();
		}

		/// <summary>
		/// Folds the single current group, whose length the caller must already have stored in
		/// _curGroupLen; _curGroupNullsCount is not reset here either. Rows are read in chunks of
		/// at most 100000 into indexBuf from index 0, starting at _prevGroupValue + pos relative to
		/// _startGroupValue: a 250000-row group at boundary 500 with _startGroupValue 0 is read as
		/// 100000 rows from 500, 100000 from 100500 and 50000 from 200500. It then stores the
		/// result, moves _prevGroupValue to this group's end and advances _curGroupIndex.
		/// </summary>
		private void ProcessGroup(char[] indexBuf, byte[] res)
		{
			byte acc;
			InitAccumulator(out acc);

			long pos = 0;
			// A zero-length group skips the loop and stores the result of the initial accumulator.
			while (pos < _curGroupLen)
			{
				// Min caps count at 100000, so the int cast holds even when the group length would
				// not fit.
				int count = (int)Math.Min(_curGroupLen - pos, 100000);
				_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
				acc = Accumulate(acc, indexBuf, 0, count);
				pos += count;
			}

			// Results are indexed by group number, so res needs room at _curGroupIndex.
			res[_curGroupIndex] = ResultAccumulator(acc);
			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}

		/// <summary>
		/// Folds every group from _curGroupIndex up to the index findGroupNum returns for count,
		/// with one ReadArray call for all their rows. With _prevGroupValue 100 and boundaries 130,
		/// 160 and 190 up to toIndex, 90 rows are read and the loop folds the slices [0,30),
		/// [30,60) and [60,90) of indexBuf.
		/// </summary>
		private void ProcessGroups(char[] indexBuf, int count, byte[] res)
		{
			int toIndex = findGroupNum(count);
			// The span of the chosen groups is cast to int, and indexBuf must hold toRead
			// elements.
			int toRead = (int)(_groupBuf[toIndex] - _prevGroupValue);

			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, toRead);

			long pos = 0;
			while (_curGroupIndex <= toIndex)
			{
				// Each length is the boundary minus the previous end, and pos marks where that
				// group's slice starts in the shared buffer, keeping the slices aligned with the
				// single read.
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;
				byte acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);

				// Moving _prevGroupValue here gives the next iteration its length and the next
				// call its read start.
				_prevGroupValue = _groupBuf[_curGroupIndex];
				_curGroupIndex++;
			}
		}

		/// <summary>
		/// Same flow as the char variant, with 8-byte doubles: the unfiltered byte offset is
		/// (StartPosition - _startGroupValue) * 8, so StartPosition 3 and _startGroupValue 1 start
		/// at byte 16, the third double.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(double[] buf, byte[] res)
		{
			byte acc;
			InitAccumulator(out acc);

			_resultColumn.BeginWrite();
			_column.BeginRead();
			_curGroupLen = _column.Count;
			_curGroupNullsCount = 0;

			bool filter = _filterOids != null;
			long filterEnd = filter ? _filterOids.Count : _range.Length;

			if (filter)
			{
				long* oidsPtr = (long*)_filterOids.PtrRead;
				double* ptr = (double*)_column.PtrRead;

				for (long i = 0; i < filterEnd; i++)
				{
					long oid = *(oidsPtr + i);
					acc = Accumulate(acc, ptr + oid, 1);
				}
			}
			else

				acc = Accumulate(acc, (double*)(_column.PtrRead + _range.StartPosition * 8 - _startGroupValue * 8), _range.Length);

			_resultColumn.Write(0, ResultAccumulator(acc));

			_column.EndRead();
			_resultColumn.EndWrite();
		}

		/// <summary>
		/// Double counterpart of ProcessGroup; the result goes through an unchecked byte conversion
		/// before it is stored in res.
		/// </summary>
		private void ProcessGroup(double[] indexBuf, byte[] res)
		{
			byte acc;
			InitAccumulator(out acc);

			long pos = 0;
			while (pos < _curGroupLen)
			{
				int count = (int)Math.Min(_curGroupLen - pos, 100000);
				_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
				acc = Accumulate(acc, indexBuf, 0, count);
				pos += count;
			}

			res[_curGroupIndex] = unchecked((byte)ResultAccumulator(acc));
			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}

		/// <summary>
		/// Double counterpart of ProcessGroups; boundaries in _groupBuf are row positions,
		/// independent of element size, so only the buffer type differs.
		/// </summary>
		private void ProcessGroups(double[] indexBuf, int count, byte[] res)
		{
			int toIndex = findGroupNum(count);
			int toRead = (int)(_groupBuf[toIndex] - _prevGroupValue);

			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, toRead);

			long pos = 0;
			while (_curGroupIndex <= toIndex)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;
				byte acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = unchecked((byte)ResultAccumulator(acc));

				_prevGroupValue = _groupBuf[_curGroupIndex];
				_curGroupIndex++;
			}
		}

		/// <summary>
		/// Folds a contiguous run of groups straight from the groups column without copying rows
		/// into indexBuf: groupPtr walks the boundaries from _rangeGroups.StartPosition to
		/// EndPosition inclusive, and each group spans from _prevGroupValue to its boundary. The
		/// caller must set _prevGroupValue to the first group's start beforehand. Results are
		/// written one after another from the start of the result column, whose Count then becomes
		/// the number of groups in _rangeGroups.
		/// </summary>
		private unsafe void process(ColumnImpl groups, double[] indexBuf, byte[] res)
		{
			bool filter = _filterOids != null;
			long* filterPtr = filter ? (long*)_filterOids.PtrRead : null;

			byte* resPtr = _resultColumn.PtrRead;

			// Adding 1 makes groupEnd an exclusive bound so the boundary at EndPosition is still
			// processed; StartPosition 2 and EndPosition 4 visit three boundaries.
			long* groupEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			long* groupPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition;

			double* colPtr = (double*)_column.PtrRead;

			for (; groupPtr < groupEnd; groupPtr++)
			{
				_curGroupLen = *groupPtr - _prevGroupValue;
				_curGroupNullsCount = 0;
				byte acc;
				InitAccumulator(out acc);

				// With a filter, _prevGroupValue indexes the row-id list and each id found is
				// folded alone; without one, the group's rows are contiguous and folded in one
				// call from _prevGroupValue - _startGroupValue elements in, with double*
				// arithmetic scaling by 8 bytes.
				if (filter)
				{
					for (int i = 0; i < _curGroupLen; i++)
					{
						long oid = *(filterPtr + _prevGroupValue + i);
						acc = Accumulate(acc, colPtr + oid, 1);
					}
				}
				else
					acc = Accumulate(acc, colPtr + _prevGroupValue - _startGroupValue, _curGroupLen);

				*resPtr++ = unchecked((byte)ResultAccumulator(acc));

				_prevGroupValue = *groupPtr;
			}
			// Count is set after the loop, once every result has been written.
			_resultColumn.Count = _rangeGroups.Length;
		}
		/// <summary>
		/// Base fold over values[offset, offset + count): returns acc unchanged, so without an
		/// override each group's result is the initial accumulator passed through
		/// ResultAccumulator.
		/// </summary>
		internal virtual byte Accumulate(byte acc, double[] values, int offset, int count)
		{
			return acc;
		}
		/// <summary>
		/// Pointer form of the fold used by ProcessWithNoGrouping and process; the base also
		/// returns acc unchanged.
		/// </summary>
		internal virtual unsafe byte Accumulate(byte acc, double* values, long count)
		{
			return acc;
		}
		/// <summary>
		/// Float variant of ProcessWithNoGrouping; the unfiltered offset uses the 4-byte float
		/// size, so a row offset of 5 becomes 20 bytes.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(float[] buf, byte[] res)
		{
			byte acc;
			InitAccumulator(out acc);

			_resultColumn.BeginWrite();
			_column.BeginRead();
			_curGroupLen = _column.Count;
			_curGroupNullsCount = 0;

			bool filter = _filterOids != null;
			long filterEnd = filter ? _filterOids.Count : _range.Length;

			if (filter)
			{
				long* oidsPtr = (long*)_filterOids.PtrRead;
				float* ptr = (float*)_column.PtrRead;

				for (long i = 0; i < filterEnd; i++)
				{
					long oid = *(oidsPtr + i);
					acc = Accumulate(acc, ptr + oid, 1);
				}
			}
			else

				acc = Accumulate(acc, (float*)(_column.PtrRead + _range.StartPosition * 4 - _startGroupValue * 4), _range.Length);

			_resultColumn.Write(0, ResultAccumulator(acc));

			_column.EndRead();
			_resultColumn.EndWrite();
		}

		/// <summary>
		/// Float counterpart of ProcessGroup; each chunk overwrites indexBuf from index 0, so only
		/// the running accumulator carries data between chunks.
		/// </summary>
		private void ProcessGroup(float[] indexBuf, byte[] res)
		{
			byte acc;
			InitAccumulator(out acc);

			long pos = 0;
			while (pos < _curGroupLen)
			{
				int count = (int)Math.Min(_curGroupLen - pos, 100000);
				_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
				acc = Accumulate(acc, indexBuf, 0, count);
				pos += count;
			}

			res[_curGroupIndex] = unchecked((byte)ResultAccumulator(acc));
			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}

		/// <summary>
		/// Float counterpart of ProcessGroups; one read covers all groups up to toIndex, and
		/// _curGroupNullsCount is zeroed for every group folded.
		/// </summary>
		private void ProcessGroups(float[] indexBuf, int count, byte[] res)
		{
			int toIndex = findGroupNum(count);
			int toRead = (int)(_groupBuf[toIndex] - _prevGroupValue);

			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, toRead);

			long pos = 0;
			while (_curGroupIndex <= toIndex)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;
				byte acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = unchecked((byte)ResultAccumulator(acc));

				_prevGroupValue = _groupBuf[_curGroupIndex];
				_curGroupIndex++;
			}
		}

		/// <summary>
		/// Float counterpart of process; on return _prevGroupValue holds the last boundary
		/// processed, ready for a following range.
		/// </summary>
		private unsafe void process(ColumnImpl groups, float[] indexBuf, byte[] res)
		{
			bool filter = _filterOids != null;
			long* filterPtr = filter ? (long*)_filterOids.PtrRead : null;

			byte* resPtr = _resultColumn.PtrRead;

			long* groupEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			long* groupPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition;

			float* colPtr = (float*)_column.PtrRead;

			for (; groupPtr < groupEnd; groupPtr++)
			{
				_curGroupLen = *groupPtr - _prevGroupValue;
				_curGroupNullsCount = 0;
				byte acc;
				InitAccumulator(out acc);

				if (filter)
				{
					for (int i = 0; i < _curGroupLen; i++)
					{
						long oid = *(filterPtr + _prevGroupValue + i);
						acc = Accumulate(acc, colPtr + oid, 1);
					}
				}
				else
					acc = Accumulate(acc, colPtr + _prevGroupValue - _startGroupValue, _curGroupLen);

				*resPtr++ = unchecked((byte)ResultAccumulator(acc));

				_prevGroupValue = *groupPtr;
			}
			_resultColumn.Count = _rangeGroups.Length;
		}
		/// <summary>
		/// Base float array fold; returns acc unchanged.
		/// </summary>
		internal virtual byte Accumulate(byte acc, float[] values, int offset, int count)
		{
			return acc;
		}
		/// <summary>
		/// Base float pointer fold; returns acc unchanged.
		/// </summary>
		internal virtual unsafe byte Accumulate(byte acc, float* values, long count)
		{
			return acc;
		}
		/// <summary>
		/// Decimal variant; decimals take 16 bytes, so a row offset of 2 becomes 32 bytes in the
		/// unfiltered branch.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(decimal[] buf, byte[] res)
		{
			byte acc;
			InitAccumulator(out acc);

			_resultColumn.BeginWrite();
			_column.BeginRead();
			_curGroupLen = _column.Count;
			_curGroupNullsCount = 0;

			bool filter = _filterOids != null;
			long filterEnd = filter ? _filterOids.Count : _range.Length;

			if (filter)
			{
				long* oidsPtr = (long*)_filterOids.PtrRead;
				decimal* ptr = (decimal*)_column.PtrRead;

				for (long i = 0; i < filterEnd; i++)
				{
					long oid = *(oidsPtr + i);
					acc = Accumulate(acc, ptr + oid, 1);
				}
			}
			else

				acc = Accumulate(acc, (decimal*)(_column.PtrRead + _range.StartPosition * 16 - _startGroupValue * 16), _range.Length);

			_resultColumn.Write(0, ResultAccumulator(acc));

			_column.EndRead();
			_resultColumn.EndWrite();
		}

		/// <summary>
		/// Decimal counterpart of ProcessGroup, reading at most 100000 decimals per chunk.
		/// </summary>
		private void ProcessGroup(decimal[] indexBuf, byte[] res)
		{
			byte acc;
			InitAccumulator(out acc);

			long pos = 0;
			while (pos < _curGroupLen)
			{
				int count = (int)Math.Min(_curGroupLen - pos, 100000);
				_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
				acc = Accumulate(acc, indexBuf, 0, count);
				pos += count;
			}

			res[_curGroupIndex] = unchecked((byte)ResultAccumulator(acc));
			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}

		/// <summary>
		/// Decimal counterpart of ProcessGroups, sharing one read across the groups up to toIndex.
		/// </summary>
		private void ProcessGroups(decimal[] indexBuf, int count, byte[] res)
		{
			int toIndex = findGroupNum(count);
			int toRead = (int)(_groupBuf[toIndex] - _prevGroupValue);

			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, toRead);

			long pos = 0;
			while (_curGroupIndex <= toIndex)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;
				byte acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = unchecked((byte)ResultAccumulator(acc));

				_prevGroupValue = _groupBuf[_curGroupIndex];
				_curGroupIndex++;
			}
		}

		/// <summary>
		/// Decimal counterpart of process; decimal* arithmetic steps 16 bytes per row id or offset.
		/// </summary>
		private unsafe void process(ColumnImpl groups, decimal[] indexBuf, byte[] res)
		{
			bool filter = _filterOids != null;
			long* filterPtr = filter ? (long*)_filterOids.PtrRead : null;

			byte* resPtr = _resultColumn.PtrRead;

			long* groupEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			long* groupPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition;

			decimal* colPtr = (decimal*)_column.PtrRead;

			for (; groupPtr < groupEnd; groupPtr++)
			{
				_curGroupLen = *groupPtr - _prevGroupValue;
				_curGroupNullsCount = 0;
				byte acc;
				InitAccumulator(out acc);

				if (filter)
				{
					for (int i = 0; i < _curGroupLen; i++)
					{
						long oid = *(filterPtr + _prevGroupValue + i);
						acc = Accumulate(acc, colPtr + oid, 1);
					}
				}
				else
					acc = Accumulate(acc, colPtr + _prevGroupValue - _startGroupValue, _curGroupLen);

				*resPtr++ = unchecked((byte)ResultAccumulator(acc));

				_prevGroupValue = *groupPtr;
			}
			_resultColumn.Count = _rangeGroups.Length;
		}
		/// <summary>
		/// Base decimal array fold; returns acc unchanged.
		/// </summary>
		internal virtual byte Accumulate(byte acc, decimal[] values, int offset, int count)
		{
			return acc;
		}
		/// <summary>
		/// Base decimal pointer fold; returns acc unchanged.
		/// </summary>
		internal virtual unsafe byte Accumulate(byte acc, decimal* values, long count)
		{
			return acc;
		}
		/// <summary>
		/// Char results start from default(char), the zero character, unless an override seeds
		/// another value.
		/// </summary>
		internal virtual void InitAccumulator(out char acc)
		{
			acc = default(char);
		}
		/// <summary>
		/// When nulls are allowed and every row of the current group was counted as null, returns
		/// the result column's null char instead of the accumulator. An empty group also meets this
		/// test, since 0 equals 0, so with _allowNull it yields the null value rather than the
		/// initial accumulator.
		/// </summary>
		internal virtual char ResultAccumulator(char acc)
		{
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.charValue;
			return acc;
		}
		/// <summary>
		/// First char-result pairing: 8-byte long values fold into a char accumulator, with the
		/// unfiltered offset scaled by 8.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(long[] buf, char[] res)
		{
			char acc;
			InitAccumulator(out acc);

			_resultColumn.BeginWrite();
			_column.BeginRead();
			_curGroupLen = _column.Count;
			_curGroupNullsCount = 0;

			bool filter = _filterOids != null;
			long filterEnd = filter ? _filterOids.Count : _range.Length;

			if (filter)
			{
				long* oidsPtr = (long*)_filterOids.PtrRead;
				long* ptr = (long*)_column.PtrRead;

				for (long i = 0; i < filterEnd; i++)
				{
					long oid = *(oidsPtr + i);
					acc = Accumulate(acc, ptr + oid, 1);
				}
			}
			else

				acc = Accumulate(acc, (long*)(_column.PtrRead + _range.StartPosition * 8 - _startGroupValue * 8), _range.Length);

			_resultColumn.Write(0, ResultAccumulator(acc));

			_column.EndRead();
			_resultColumn.EndWrite();
		}

		/// <summary>
		/// Long counterpart of ProcessGroup; the char result is stored without conversion since
		/// ResultAccumulator already returns char.
		/// </summary>
		private void ProcessGroup(long[] indexBuf, char[] res)
		{
			char acc;
			InitAccumulator(out acc);

			long pos = 0;
			while (pos < _curGroupLen)
			{
				int count = (int)Math.Min(_curGroupLen - pos, 100000);
				_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
				acc = Accumulate(acc, indexBuf, 0, count);
				pos += count;
			}

			res[_curGroupIndex] = ResultAccumulator(acc);
			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}

		/// <summary>
		/// Long counterpart of ProcessGroups over one buffered read.
		/// </summary>
		private void ProcessGroups(long[] indexBuf, int count, char[] res)
		{
			int toIndex = findGroupNum(count);
			int toRead = (int)(_groupBuf[toIndex] - _prevGroupValue);

			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, toRead);

			long pos = 0;
			while (_curGroupIndex <= toIndex)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;
				char acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);

				_prevGroupValue = _groupBuf[_curGroupIndex];
				_curGroupIndex++;
			}
		}

		/// <summary>
		/// Long counterpart of process, writing char results.
		/// </summary>
		private unsafe void process(ColumnImpl groups, long[] indexBuf, char[] res)
		{
			bool filter = _filterOids != null;
			long* filterPtr = filter ? (long*)_filterOids.PtrRead : null;

			// The result pointer is cast to char*, so each stored result advances it by 2 bytes.
			char* resPtr = (char*)_resultColumn.PtrRead;

			long* groupEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			long* groupPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition;

			long* colPtr = (long*)_column.PtrRead;

			for (; groupPtr < groupEnd; groupPtr++)
			{
				_curGroupLen = *groupPtr - _prevGroupValue;
				_curGroupNullsCount = 0;
				char acc;
				InitAccumulator(out acc);

				if (filter)
				{
					for (int i = 0; i < _curGroupLen; i++)
					{
						long oid = *(filterPtr + _prevGroupValue + i);
						acc = Accumulate(acc, colPtr + oid, 1);
					}
				}
				else
					acc = Accumulate(acc, colPtr + _prevGroupValue - _startGroupValue, _curGroupLen);

				*resPtr++ = ResultAccumulator(acc);

				_prevGroupValue = *groupPtr;
			}
			_resultColumn.Count = _rangeGroups.Length;
		}
		/// <summary>
		/// Base long array fold; returns acc unchanged.
		/// </summary>
		internal virtual char Accumulate(char acc, long[] values, int offset, int count)
		{
			return acc;
		}
		/// <summary>
		/// Base long pointer fold; returns acc unchanged.
		/// </summary>
		internal virtual unsafe char Accumulate(char acc, long* values, long count)
		{
			return acc;
		}
		/// <summary>
		/// Int variant; 4-byte ints, so a row offset of 3 becomes 12 bytes in the unfiltered
		/// branch.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(int[] buf, char[] res)
		{
			char acc;
			InitAccumulator(out acc);

			_resultColumn.BeginWrite();
			_column.BeginRead();
			_curGroupLen = _column.Count;
			_curGroupNullsCount = 0;

			bool filter = _filterOids != null;
			long filterEnd = filter ? _filterOids.Count : _range.Length;

			if (filter)
			{
				long* oidsPtr = (long*)_filterOids.PtrRead;
				int* ptr = (int*)_column.PtrRead;

				for (long i = 0; i < filterEnd; i++)
				{
					long oid = *(oidsPtr + i);
					acc = Accumulate(acc, ptr + oid, 1);
				}
			}
			else

				acc = Accumulate(acc, (int*)(_column.PtrRead + _range.StartPosition * 4 - _startGroupValue * 4), _range.Length);

			_resultColumn.Write(0, ResultAccumulator(acc));

			_column.EndRead();
			_resultColumn.EndWrite();
		}

		/// <summary>
		/// Int counterpart of ProcessGroup.
		/// </summary>
		private void ProcessGroup(int[] indexBuf, char[] res)
		{
			char acc;
			InitAccumulator(out acc);

			long pos = 0;
			while (pos < _curGroupLen)
			{
				int count = (int)Math.Min(_curGroupLen - pos, 100000);
				_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
				acc = Accumulate(acc, indexBuf, 0, count);
				pos += count;
			}

			res[_curGroupIndex] = ResultAccumulator(acc);
			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}

		/// <summary>
		/// Int counterpart of ProcessGroups.
		/// </summary>
		private void ProcessGroups(int[] indexBuf, int count, char[] res)
		{
			int toIndex = findGroupNum(count);
			int toRead = (int)(_groupBuf[toIndex] - _prevGroupValue);

			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, toRead);

			long pos = 0;
			while (_curGroupIndex <= toIndex)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;
				char acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);

				_prevGroupValue = _groupBuf[_curGroupIndex];
				_curGroupIndex++;
			}
		}

		/// <summary>
		/// Int counterpart of process; results go through the char* result pointer in group order.
		/// </summary>
		private unsafe void process(ColumnImpl groups, int[] indexBuf, char[] res)
		{
			bool filter = _filterOids != null;
			long* filterPtr = filter ? (long*)_filterOids.PtrRead : null;

			char* resPtr = (char*)_resultColumn.PtrRead;

			long* groupEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			long* groupPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition;

			int* colPtr = (int*)_column.PtrRead;

			for (; groupPtr < groupEnd; groupPtr++)
			{
				_curGroupLen = *groupPtr - _prevGroupValue;
				_curGroupNullsCount = 0;
				char acc;
				InitAccumulator(out acc);

				if (filter)
				{
					for (int i = 0; i < _curGroupLen; i++)
					{
						long oid = *(filterPtr + _prevGroupValue + i);
						acc = Accumulate(acc, colPtr + oid, 1);
					}
				}
				else
					acc = Accumulate(acc, colPtr + _prevGroupValue - _startGroupValue, _curGroupLen);

				*resPtr++ = ResultAccumulator(acc);

				_prevGroupValue = *groupPtr;
			}
			_resultColumn.Count = _rangeGroups.Length;
		}
		/// <summary>
		/// Base int array fold; returns acc unchanged.
		/// </summary>
		internal virtual char Accumulate(char acc, int[] values, int offset, int count)
		{
			return acc;
		}
		/// <summary>
		/// Base int pointer fold; returns acc unchanged.
		/// </summary>
		internal virtual unsafe char Accumulate(char acc, int* values, long count)
		{
			return acc;
		}
		/// <summary>
		/// Short variant; 2-byte shorts, so a row offset of 7 becomes 14 bytes.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(short[] buf, char[] res)
		{
			char acc;
			InitAccumulator(out acc);

			_resultColumn.BeginWrite();
			_column.BeginRead();
			_curGroupLen = _column.Count;
			_curGroupNullsCount = 0;

			bool filter = _filterOids != null;
			long filterEnd = filter ? _filterOids.Count : _range.Length;

			if (filter)
			{
				long* oidsPtr = (long*)_filterOids.PtrRead;
				short* ptr = (short*)_column.PtrRead;

				for (long i = 0; i < filterEnd; i++)
				{
					long oid = *(oidsPtr + i);
					acc = Accumulate(acc, ptr + oid, 1);
				}
			}
			else

				acc = Accumulate(acc, (short*)(_column.PtrRead + _range.StartPosition * 2 - _startGroupValue * 2), _range.Length);

			_resultColumn.Write(0, ResultAccumulator(acc));

			_column.EndRead();
			_resultColumn.EndWrite();
		}

		/// <summary>
		/// Short counterpart of ProcessGroup.
		/// </summary>
		private void ProcessGroup(short[] indexBuf, char[] res)
		{
			char acc;
			InitAccumulator(out acc);

			long pos = 0;
			while (pos < _curGroupLen)
			{
				int count = (int)Math.Min(_curGroupLen - pos, 100000);
				_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
				acc = Accumulate(acc, indexBuf, 0, count);
				pos += count;
			}

			res[_curGroupIndex] = ResultAccumulator(acc);
			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}

		/// <summary>
		/// Short counterpart of ProcessGroups.
		/// </summary>
		private void ProcessGroups(short[] indexBuf, int count, char[] res)
		{
			int toIndex = findGroupNum(count);
			int toRead = (int)(_groupBuf[toIndex] - _prevGroupValue);

			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, toRead);

			long pos = 0;
			while (_curGroupIndex <= toIndex)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;
				char acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);

				_prevGroupValue = _groupBuf[_curGroupIndex];
				_curGroupIndex++;
			}
		}

		/// <summary>
		/// Short counterpart of process.
		/// </summary>
		private unsafe void process(ColumnImpl groups, short[] indexBuf, char[] res)
		{
			bool filter = _filterOids != null;
			long* filterPtr = filter ? (long*)_filterOids.PtrRead : null;

			char* resPtr = (char*)_resultColumn.PtrRead;

			long* groupEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			long* groupPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition;

			short* colPtr = (short*)_column.PtrRead;

			for (; groupPtr < groupEnd; groupPtr++)
			{
				_curGroupLen = *groupPtr - _prevGroupValue;
				_curGroupNullsCount = 0;
				char acc;
				InitAccumulator(out acc);

				if (filter)
				{
					for (int i = 0; i < _curGroupLen; i++)
					{
						long oid = *(filterPtr + _prevGroupValue + i);
						acc = Accumulate(acc, colPtr + oid, 1);
					}
				}
				else
					acc = Accumulate(acc, colPtr + _prevGroupValue - _startGroupValue, _curGroupLen);

				*resPtr++ = ResultAccumulator(acc);

				_prevGroupValue = *groupPtr;
			}
			_resultColumn.Count = _rangeGroups.Length;
		}
		/// <summary>
		/// Base short array fold; returns acc unchanged.
		/// </summary>
		internal virtual char Accumulate(char acc, short[] values, int offset, int count)
		{
			return acc;
		}
		/// <summary>
		/// Base short pointer fold; returns acc unchanged.
		/// </summary>
		internal virtual unsafe char Accumulate(char acc, short* values, long count)
		{
			return acc;
		}
		/// <summary>
		/// Sbyte variant; one byte per element, so the unfiltered offset needs no scaling:
		/// StartPosition 10 and _startGroupValue 4 start at byte 6.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(sbyte[] buf, char[] res)
		{
			char acc;
			InitAccumulator(out acc);

			_resultColumn.BeginWrite();
			_column.BeginRead();
			_curGroupLen = _column.Count;
			_curGroupNullsCount = 0;

			bool filter = _filterOids != null;
			long filterEnd = filter ? _filterOids.Count : _range.Length;

			if (filter)
			{
				long* oidsPtr = (long*)_filterOids.PtrRead;
				sbyte* ptr = (sbyte*)_column.PtrRead;

				for (long i = 0; i < filterEnd; i++)
				{
					long oid = *(oidsPtr + i);
					acc = Accumulate(acc, ptr + oid, 1);
				}
			}
			else

				acc = Accumulate(acc, (sbyte*)(_column.PtrRead + _range.StartPosition - _startGroupValue), _range.Length);

			_resultColumn.Write(0, ResultAccumulator(acc));

			_column.EndRead();
			_resultColumn.EndWrite();
		}

		/// <summary>
		/// Sbyte counterpart of ProcessGroup.
		/// </summary>
		private void ProcessGroup(sbyte[] indexBuf, char[] res)
		{
			char acc;
			InitAccumulator(out acc);

			long pos = 0;
			while (pos < _curGroupLen)
			{
				int count = (int)Math.Min(_curGroupLen - pos, 100000);
				_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
				acc = Accumulate(acc, indexBuf, 0, count);
				pos += count;
			}

			res[_curGroupIndex] = ResultAccumulator(acc);
			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}

		/// <summary>
		/// Sbyte counterpart of ProcessGroups.
		/// </summary>
		private void ProcessGroups(sbyte[] indexBuf, int count, char[] res)
		{
			int toIndex = findGroupNum(count);
			int toRead = (int)(_groupBuf[toIndex] - _prevGroupValue);

			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, toRead);

			long pos = 0;
			while (_curGroupIndex <= toIndex)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;
				char acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);

				_prevGroupValue = _groupBuf[_curGroupIndex];
				_curGroupIndex++;
			}
		}

		/// <summary>
		/// Sbyte counterpart of process; column offsets are bytes and rows alike.
		/// </summary>
		private unsafe void process(ColumnImpl groups, sbyte[] indexBuf, char[] res)
		{
			bool filter = _filterOids != null;
			long* filterPtr = filter ? (long*)_filterOids.PtrRead : null;

			char* resPtr = (char*)_resultColumn.PtrRead;

			long* groupEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			long* groupPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition;

			sbyte* colPtr = (sbyte*)_column.PtrRead;

			for (; groupPtr < groupEnd; groupPtr++)
			{
				_curGroupLen = *groupPtr - _prevGroupValue;
				_curGroupNullsCount = 0;
				char acc;
				InitAccumulator(out acc);

				if (filter)
				{
					for (int i = 0; i < _curGroupLen; i++)
					{
						long oid = *(filterPtr + _prevGroupValue + i);
						acc = Accumulate(acc, colPtr + oid, 1);
					}
				}
				else
					acc = Accumulate(acc, colPtr + _prevGroupValue - _startGroupValue, _curGroupLen);

				*resPtr++ = ResultAccumulator(acc);

				_prevGroupValue = *groupPtr;
			}
			_resultColumn.Count = _rangeGroups.Length;
		}
		/// <summary>
		/// Base sbyte array fold; returns acc unchanged.
		/// </summary>
		internal virtual char Accumulate(char acc, sbyte[] values, int offset, int count)
		{
			return acc;
		}
		/// <summary>
		/// Base sbyte pointer fold; returns acc unchanged.
		/// </summary>
		internal virtual unsafe char Accumulate(char acc, sbyte* values, long count)
		{
			return acc;
		}
	}
}
