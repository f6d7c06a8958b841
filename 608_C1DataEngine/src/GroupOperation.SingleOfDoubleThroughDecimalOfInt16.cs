/*
 * Aggregates a column into one result or one result per group, for value types that fold into a
 * float (char, double, float, decimal) or a decimal (long, int, short). Each value type has
 * virtual Accumulate hooks that return the accumulator unchanged here and are overridable, plus
 * drivers that feed them values. ProcessWithNoGrouping folds the whole range or filtered row list
 * into one result. ProcessGroup and ProcessGroups copy values into a buffer through
 * _column.ReadArray, and process walks a column of group end positions with raw pointers. The
 * drivers share state: _prevGroupValue is where the next group starts, _curGroupLen and
 * _curGroupNullsCount describe the current group for ResultAccumulator, _curGroupIndex picks the
 * output slot, and _cancelled stops every loop early.
 */
using System;
using System.Linq;

namespace C1.DataEngine
{
	internal partial class GroupOperation : BaseGroupOperation
	{
		#region Char
		/// <summary>
		/// Pointer hook for char values: an override folds count contiguous values starting at
		/// values into acc. This base returns acc unchanged, so without an override every result is
		/// the InitAccumulator start value passed through ResultAccumulator.
		/// </summary>
		internal virtual unsafe float Accumulate(float acc, char* values, long count)
		{
			return acc;
		}
		/// <summary>
		/// Produces a single result for all rows in scope, written to slot 0 of _resultColumn. The
		/// array parameters only pick this overload by value and result type; values are read
		/// straight from the column memory.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(char[] buf, float[] a)
		{
			var accumulator = new float();
			InitAccumulator(out accumulator);
			// Write and read access are opened before any PtrRead is taken and closed in reverse
			// order after the result is written.
			_resultColumn.BeginWrite();
			_column.BeginRead();
			// The group length is set to the aggregated rows so ResultAccumulator can compare it with
			// the null count. Zeroing the null count lets the Accumulate overrides add to it from
			// a clean state.
			_curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
			_curGroupNullsCount = 0;
			bool mask = _filterOids != null;
			long len = mask ? _filterOids.Count : _range.EndPosition + 1;
			// With a filter, each _filterOids entry is a row position, and rows go to the hook one
			// per call. Without one, a single call covers _range.Length values from element
			// _range.StartPosition, shifted back by _startGroupValue elements; e.g. StartPosition
			// 100 with _startGroupValue 40 starts at element 60.
			if (mask)
			{
				long* maskBuf = (long*)_filterOids.PtrRead;
				char* b = (char*)_column.PtrRead;
				for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
					accumulator = Accumulate(accumulator, &b[maskBuf[i]], 1);
			}
			else
				accumulator = Accumulate(accumulator, &((char*)_column.PtrRead)[_range.StartPosition] - _startGroupValue, _range.Length);
			// ResultAccumulator reads the _curGroupLen and _curGroupNullsCount set above, plus any
			// nulls the overrides counted.
			_resultColumn.Write(0, ResultAccumulator(accumulator));
			_column.EndRead();
			_resultColumn.EndWrite();
		}
		/// <summary>
		/// Folds one group of _curGroupLen rows, which must be set before the call, into
		/// res[_curGroupIndex]. _curGroupNullsCount is not reset here, so ResultAccumulator sees
		/// the value it held on entry plus whatever the overrides add.
		/// </summary>
		private void ProcessGroup(char[] indexBuf, float[] res)
		{
			var acc = new float();
			InitAccumulator(out acc);

			long count = 0;
			while (count < _curGroupLen && !_cancelled)
			{
				// Reads at most 100000 values per pass, so indexBuf needs only that much room; a
				// 250000-row group is read as 100000, 100000 and 50000.
				var realCount = (int)Math.Min(_curGroupLen - count, 100000);
				// The read starts at the group start plus rows already consumed, made relative to
				// _startGroupValue; e.g. _prevGroupValue 500, count 100000, _startGroupValue 500
				// reads from position 100000.
				_column.ReadArray(_filterOids, _prevGroupValue + count - _startGroupValue, indexBuf, realCount);

				acc = Accumulate(acc, indexBuf, 0, realCount);

				count += realCount;
			}
			// The result is stored at the current index before the index moves on, so res slots
			// line up with _groupBuf entries.
			res[_curGroupIndex] = ResultAccumulator(acc);

			// _groupBuf holds group end positions, so this group's end becomes the start of the
			// next one.
			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}
		/// <summary>
		/// Finishes several groups with one bulk read: findGroupNum(count) gives the last _groupBuf
		/// index to handle, and every group from _curGroupIndex through it is sliced out of
		/// indexBuf.
		/// </summary>
		private void ProcessGroups(char[] indexBuf, int count, float[] res)
		{
			int group = findGroupNum(count);
			// The span is cast to int, so the rows from _prevGroupValue to the last group's end
			// must fit in an int and in indexBuf.
			int len = (int)(_groupBuf[group] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
			long offset = 0;

			// Example: _prevGroupValue 10, _groupBuf {15, 18}, _curGroupIndex 0, group 1 reads 8
			// values and gives groups of 5 and 3 at offsets 0 and 5. The for step leaves
			// _curGroupIndex at group + 1 unless cancelled.
			for (; _curGroupIndex <= group && !_cancelled; _curGroupIndex++)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				// Nulls are counted per group, so the count restarts before each group's hook
				// call.
				_curGroupNullsCount = 0;

				var acc = new float();
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
				// offset tracks where the next group's values begin inside the shared buffer.
				offset += _curGroupLen;

				res[_curGroupIndex] = ResultAccumulator(acc);

				_prevGroupValue = _groupBuf[_curGroupIndex];
			}

		}
		/// <summary>
		/// Walks a column of long group end positions over _rangeGroups, inclusive, and writes one
		/// float per group straight into _resultColumn memory, reading double values.
		/// </summary>
		private unsafe void process(ColumnImpl groups, double[] indexBuf, float[] res)
		{
			bool mask = _filterOids != null;
			long* maskBuf = mask ? (long*)_filterOids.PtrRead : null;

			// One past the entry at EndPosition, so the group at EndPosition is processed too.
			long* groupsEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			// Results are written from slot 0 onward, whatever _rangeGroups.StartPosition is.
			float* resPtr = (float*)_resultColumn.PtrRead;

			float acc;
			double* valuesPtr = (double*)_column.PtrRead;
			long* groupsPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition;
			while (groupsPtr < groupsEnd && !_cancelled)
			{
				// Group length is its end position minus the previous end; e.g. ends 4 then 9 give
				// lengths 4 and 5 when _prevGroupValue starts at 0.
				_curGroupLen = *groupsPtr - _prevGroupValue;
				_curGroupNullsCount = 0;

				InitAccumulator(out acc);
				// With a filter, _prevGroupValue + i indexes _filterOids, so group ends count
				// filtered rows, and each row's value is gathered by position one call at a time.
				if (mask)
					for (int i = 0; i < _curGroupLen && !_cancelled; i++)
						acc = Accumulate(acc, &valuesPtr[maskBuf[_prevGroupValue + i]], 1);
				else
					acc = Accumulate(acc, &((double*)_column.PtrRead)[_prevGroupValue] - _startGroupValue, _curGroupLen);
				*resPtr++ = ResultAccumulator(acc);

				// The current end is read before the pointer advances, so it becomes the next
				// group's start.
				_prevGroupValue = *groupsPtr++;
			}

			// The result column count is one entry per boundary in _rangeGroups.
			_resultColumn.Count = _rangeGroups.Length;
		}
		#endregion
		#region Double
		/// <summary>
		/// Array hook for double values: an override folds values[offset] up to values[offset +
		/// count - 1] into acc. ProcessGroup passes offset 0, and ProcessGroups passes each group's
		/// slice.
		/// </summary>
		internal virtual float Accumulate(float acc, double[] values, int offset, int count)
		{
			return acc;
		}
		/// <summary>
		/// Pointer hook for double values, used by the unbuffered paths with count contiguous
		/// values or single gathered rows.
		/// </summary>
		internal virtual unsafe float Accumulate(float acc, double* values, long count)
		{
			return acc;
		}
		/// <summary>
		/// Folds every double row in scope into one float result in slot 0, using the same filtered
		/// or contiguous split as the other value types.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(double[] buf, float[] a)
		{
			var accumulator = new float();
			InitAccumulator(out accumulator);
			_resultColumn.BeginWrite();
			_column.BeginRead();
			// Group length is the filtered row count or the range length, so ResultAccumulator's
			// all-null test compares against the rows actually fed.
			_curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
			_curGroupNullsCount = 0;
			bool mask = _filterOids != null;
			long len = mask ? _filterOids.Count : _range.EndPosition + 1;
			if (mask)
			{
				long* maskBuf = (long*)_filterOids.PtrRead;
				double* b = (double*)_column.PtrRead;
				for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
					accumulator = Accumulate(accumulator, &b[maskBuf[i]], 1);
			}
			else
				accumulator = Accumulate(accumulator, &((double*)_column.PtrRead)[_range.StartPosition] - _startGroupValue, _range.Length);
			_resultColumn.Write(0, ResultAccumulator(accumulator));
			_column.EndRead();
			_resultColumn.EndWrite();
		}
		/// <summary>
		/// Buffered single-group path for double values. It relies on _curGroupLen being set
		/// beforehand and advances _prevGroupValue and _curGroupIndex past the group.
		/// </summary>
		private void ProcessGroup(double[] indexBuf, float[] res)
		{
			var acc = new float();
			InitAccumulator(out acc);

			long count = 0;
			while (count < _curGroupLen && !_cancelled)
			{
				var realCount = (int)Math.Min(_curGroupLen - count, 100000);
				_column.ReadArray(_filterOids, _prevGroupValue + count - _startGroupValue, indexBuf, realCount);

				acc = Accumulate(acc, indexBuf, 0, realCount);

				count += realCount;
			}
			res[_curGroupIndex] = ResultAccumulator(acc);

			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}
		/// <summary>
		/// Batched path for double values. Each group gets a fresh accumulator and a zeroed null
		/// count before its slice of indexBuf is folded.
		/// </summary>
		private void ProcessGroups(double[] indexBuf, int count, float[] res)
		{
			int group = findGroupNum(count);
			int len = (int)(_groupBuf[group] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
			long offset = 0;

			// Stops between groups when _cancelled is set, leaving _curGroupIndex and
			// _prevGroupValue at the first group not yet done.
			for (; _curGroupIndex <= group && !_cancelled; _curGroupIndex++)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;

				var acc = new float();
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
				offset += _curGroupLen;

				res[_curGroupIndex] = ResultAccumulator(acc);

				_prevGroupValue = _groupBuf[_curGroupIndex];
			}

		}
		/// <summary>
		/// Pointer walk over group ends for float values, writing float results; it keeps the same
		/// boundary and mask handling as the double variant.
		/// </summary>
		private unsafe void process(ColumnImpl groups, float[] indexBuf, float[] res)
		{
			bool mask = _filterOids != null;
			long* maskBuf = mask ? (long*)_filterOids.PtrRead : null;

			// groupsEnd and groupsPtr are both offset from the groups column base, so the loop
			// runs _rangeGroups.Length times unless cancelled.
			long* groupsEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			float* resPtr = (float*)_resultColumn.PtrRead;

			float acc;
			float* valuesPtr = (float*)_column.PtrRead;
			long* groupsPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition;
			while (groupsPtr < groupsEnd && !_cancelled)
			{
				_curGroupLen = *groupsPtr - _prevGroupValue;
				_curGroupNullsCount = 0;

				InitAccumulator(out acc);
				if (mask)
					for (int i = 0; i < _curGroupLen && !_cancelled; i++)
						acc = Accumulate(acc, &valuesPtr[maskBuf[_prevGroupValue + i]], 1);
				else
					acc = Accumulate(acc, &((float*)_column.PtrRead)[_prevGroupValue] - _startGroupValue, _curGroupLen);
				*resPtr++ = ResultAccumulator(acc);

				_prevGroupValue = *groupsPtr++;
			}

			_resultColumn.Count = _rangeGroups.Length;
		}
		#endregion
		#region Float
		/// <summary>
		/// Array hook for float values, folding a slice of the buffer into a float accumulator.
		/// </summary>
		internal virtual float Accumulate(float acc, float[] values, int offset, int count)
		{
			return acc;
		}
		/// <summary>
		/// Pointer hook for float values; the base returns acc unchanged.
		/// </summary>
		internal virtual unsafe float Accumulate(float acc, float* values, long count)
		{
			return acc;
		}
		/// <summary>
		/// Single-result path for float values: one hook call per filtered row, or one call over
		/// the whole range.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(float[] buf, float[] a)
		{
			var accumulator = new float();
			InitAccumulator(out accumulator);
			_resultColumn.BeginWrite();
			_column.BeginRead();
			_curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
			_curGroupNullsCount = 0;
			bool mask = _filterOids != null;
			long len = mask ? _filterOids.Count : _range.EndPosition + 1;
			if (mask)
			{
				long* maskBuf = (long*)_filterOids.PtrRead;
				float* b = (float*)_column.PtrRead;
				for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
					accumulator = Accumulate(accumulator, &b[maskBuf[i]], 1);
			}
			else
				accumulator = Accumulate(accumulator, &((float*)_column.PtrRead)[_range.StartPosition] - _startGroupValue, _range.Length);
			_resultColumn.Write(0, ResultAccumulator(accumulator));
			_column.EndRead();
			_resultColumn.EndWrite();
		}
		/// <summary>
		/// Buffered single-group path for float values, reading at most 100000 values at a time.
		/// </summary>
		private void ProcessGroup(float[] indexBuf, float[] res)
		{
			var acc = new float();
			InitAccumulator(out acc);

			long count = 0;
			while (count < _curGroupLen && !_cancelled)
			{
				var realCount = (int)Math.Min(_curGroupLen - count, 100000);
				_column.ReadArray(_filterOids, _prevGroupValue + count - _startGroupValue, indexBuf, realCount);

				acc = Accumulate(acc, indexBuf, 0, realCount);

				count += realCount;
			}
			res[_curGroupIndex] = ResultAccumulator(acc);

			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}
		/// <summary>
		/// Batched path for float values: one ReadArray for all groups up to findGroupNum(count),
		/// then per-group slices.
		/// </summary>
		private void ProcessGroups(float[] indexBuf, int count, float[] res)
		{
			int group = findGroupNum(count);
			int len = (int)(_groupBuf[group] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
			long offset = 0;

			for (; _curGroupIndex <= group && !_cancelled; _curGroupIndex++)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;

				var acc = new float();
				InitAccumulator(out acc);
				// The slice length is cast to int, since each group within one batch fits in the
				// buffer.
				acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
				offset += _curGroupLen;

				res[_curGroupIndex] = ResultAccumulator(acc);

				_prevGroupValue = _groupBuf[_curGroupIndex];
			}

		}
		/// <summary>
		/// Pointer walk over group ends that reads decimal values and writes float results.
		/// </summary>
		private unsafe void process(ColumnImpl groups, decimal[] indexBuf, float[] res)
		{
			bool mask = _filterOids != null;
			long* maskBuf = mask ? (long*)_filterOids.PtrRead : null;

			long* groupsEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			float* resPtr = (float*)_resultColumn.PtrRead;

			float acc;
			decimal* valuesPtr = (decimal*)_column.PtrRead;
			long* groupsPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition;
			while (groupsPtr < groupsEnd && !_cancelled)
			{
				_curGroupLen = *groupsPtr - _prevGroupValue;
				_curGroupNullsCount = 0;

				InitAccumulator(out acc);
				if (mask)
					for (int i = 0; i < _curGroupLen && !_cancelled; i++)
						acc = Accumulate(acc, &valuesPtr[maskBuf[_prevGroupValue + i]], 1);
				else
					acc = Accumulate(acc, &((decimal*)_column.PtrRead)[_prevGroupValue] - _startGroupValue, _curGroupLen);
				*resPtr++ = ResultAccumulator(acc);

				_prevGroupValue = *groupsPtr++;
			}

			_resultColumn.Count = _rangeGroups.Length;
		}
		#endregion
		#region Decimal
		/// <summary>
		/// Array hook for decimal values folding into a float accumulator.
		/// </summary>
		internal virtual float Accumulate(float acc, decimal[] values, int offset, int count)
		{
			return acc;
		}
		/// <summary>
		/// Pointer hook for decimal values; count is a long because the unfiltered paths can pass
		/// whole ranges.
		/// </summary>
		internal virtual unsafe float Accumulate(float acc, decimal* values, long count)
		{
			return acc;
		}
		/// <summary>
		/// Single-result path for decimal values with a float result.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(decimal[] buf, float[] a)
		{
			var accumulator = new float();
			InitAccumulator(out accumulator);
			_resultColumn.BeginWrite();
			_column.BeginRead();
			_curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
			_curGroupNullsCount = 0;
			bool mask = _filterOids != null;
			long len = mask ? _filterOids.Count : _range.EndPosition + 1;
			if (mask)
			{
				long* maskBuf = (long*)_filterOids.PtrRead;
				decimal* b = (decimal*)_column.PtrRead;
				for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
					accumulator = Accumulate(accumulator, &b[maskBuf[i]], 1);
			}
			else
				accumulator = Accumulate(accumulator, &((decimal*)_column.PtrRead)[_range.StartPosition] - _startGroupValue, _range.Length);
			_resultColumn.Write(0, ResultAccumulator(accumulator));
			_column.EndRead();
			_resultColumn.EndWrite();
		}
		/// <summary>
		/// Buffered single-group path for decimal values.
		/// </summary>
		private void ProcessGroup(decimal[] indexBuf, float[] res)
		{
			var acc = new float();
			InitAccumulator(out acc);

			long count = 0;
			while (count < _curGroupLen && !_cancelled)
			{
				var realCount = (int)Math.Min(_curGroupLen - count, 100000);
				_column.ReadArray(_filterOids, _prevGroupValue + count - _startGroupValue, indexBuf, realCount);

				acc = Accumulate(acc, indexBuf, 0, realCount);

				count += realCount;
			}
			res[_curGroupIndex] = ResultAccumulator(acc);

			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}
		/// <summary>
		/// Batched path for decimal values.
		/// </summary>
		private void ProcessGroups(decimal[] indexBuf, int count, float[] res)
		{
			int group = findGroupNum(count);
			int len = (int)(_groupBuf[group] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
			long offset = 0;

			for (; _curGroupIndex <= group && !_cancelled; _curGroupIndex++)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;

				var acc = new float();
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
				offset += _curGroupLen;

				res[_curGroupIndex] = ResultAccumulator(acc);

				_prevGroupValue = _groupBuf[_curGroupIndex];
			}

		}
		/// <summary>
		/// Start value for decimal accumulators; the base starts at zero and overrides can choose
		/// another start.
		/// </summary>
		internal virtual void InitAccumulator(out decimal acc)
		{
			acc = default;
		}
		/// <summary>
		/// Turns a decimal accumulator into the stored result. When nulls are allowed and every row
		/// of the group was null, the column's null value is returned instead; e.g. 3 rows with 3
		/// nulls give the null value, 3 rows with 2 nulls give acc. An empty group (0 rows, 0
		/// nulls) also gives the null value when nulls are allowed.
		/// </summary>
		internal virtual decimal ResultAccumulator(decimal acc)
		{
			if (_allowNull && _curGroupNullsCount == _curGroupLen)
				return _resultColumn.NullValue.decimalValue;
			return acc;
		}
		/// <summary>
		/// Pointer walk over group ends that reads long values and writes decimal results.
		/// </summary>
		private unsafe void process(ColumnImpl groups, long[] indexBuf, decimal[] res)
		{
			bool mask = _filterOids != null;
			long* maskBuf = mask ? (long*)_filterOids.PtrRead : null;

			long* groupsEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			decimal* resPtr = (decimal*)_resultColumn.PtrRead;

			decimal acc;
			long* valuesPtr = (long*)_column.PtrRead;
			long* groupsPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition;
			while (groupsPtr < groupsEnd && !_cancelled)
			{
				_curGroupLen = *groupsPtr - _prevGroupValue;
				_curGroupNullsCount = 0;

				// A decimal accumulator is started fresh for every group, so groups never share
				// partial results.
				InitAccumulator(out acc);
				if (mask)
					for (int i = 0; i < _curGroupLen && !_cancelled; i++)
						acc = Accumulate(acc, &valuesPtr[maskBuf[_prevGroupValue + i]], 1);
				else
					acc = Accumulate(acc, &((long*)_column.PtrRead)[_prevGroupValue] - _startGroupValue, _curGroupLen);
				*resPtr++ = ResultAccumulator(acc);

				_prevGroupValue = *groupsPtr++;
			}

			_resultColumn.Count = _rangeGroups.Length;
		}
		#endregion
		#region Long
		/// <summary>
		/// Array hook for long values folding into a decimal accumulator.
		/// </summary>
		internal virtual decimal Accumulate(decimal acc, long[] values, int offset, int count)
		{
			return acc;
		}
		/// <summary>
		/// Pointer hook for long values; the base returns acc unchanged.
		/// </summary>
		internal virtual unsafe decimal Accumulate(decimal acc, long* values, long count)
		{
			return acc;
		}
		/// <summary>
		/// Single-result path for long values: decimal accumulator, null test through the decimal
		/// ResultAccumulator.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(long[] buf, decimal[] a)
		{
			var accumulator = new decimal();
			InitAccumulator(out accumulator);
			_resultColumn.BeginWrite();
			_column.BeginRead();
			_curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
			_curGroupNullsCount = 0;
			bool mask = _filterOids != null;
			long len = mask ? _filterOids.Count : _range.EndPosition + 1;
			if (mask)
			{
				long* maskBuf = (long*)_filterOids.PtrRead;
				long* b = (long*)_column.PtrRead;
				for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
					accumulator = Accumulate(accumulator, &b[maskBuf[i]], 1);
			}
			else
				accumulator = Accumulate(accumulator, &((long*)_column.PtrRead)[_range.StartPosition] - _startGroupValue, _range.Length);
			// With nulls allowed, an input whose rows the overrides all counted as null is written
			// as the column's null value.
			_resultColumn.Write(0, ResultAccumulator(accumulator));
			_column.EndRead();
			_resultColumn.EndWrite();
		}
		/// <summary>
		/// Buffered single-group path for long values into decimal results.
		/// </summary>
		private void ProcessGroup(long[] indexBuf, decimal[] res)
		{
			var acc = new decimal();
			InitAccumulator(out acc);

			long count = 0;
			while (count < _curGroupLen && !_cancelled)
			{
				var realCount = (int)Math.Min(_curGroupLen - count, 100000);
				_column.ReadArray(_filterOids, _prevGroupValue + count - _startGroupValue, indexBuf, realCount);

				acc = Accumulate(acc, indexBuf, 0, realCount);

				count += realCount;
			}
			res[_curGroupIndex] = ResultAccumulator(acc);

			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}
		/// <summary>
		/// Batched path for long values into decimal results.
		/// </summary>
		private void ProcessGroups(long[] indexBuf, int count, decimal[] res)
		{
			int group = findGroupNum(count);
			int len = (int)(_groupBuf[group] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
			long offset = 0;

			for (; _curGroupIndex <= group && !_cancelled; _curGroupIndex++)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;

				var acc = new decimal();
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
				offset += _curGroupLen;

				res[_curGroupIndex] = ResultAccumulator(acc);

				_prevGroupValue = _groupBuf[_curGroupIndex];
			}

		}
		/// <summary>
		/// Pointer walk over group ends that reads int values and writes decimal results.
		/// </summary>
		private unsafe void process(ColumnImpl groups, int[] indexBuf, decimal[] res)
		{
			bool mask = _filterOids != null;
			long* maskBuf = mask ? (long*)_filterOids.PtrRead : null;

			long* groupsEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			decimal* resPtr = (decimal*)_resultColumn.PtrRead;

			decimal acc;
			int* valuesPtr = (int*)_column.PtrRead;
			long* groupsPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition;
			while (groupsPtr < groupsEnd && !_cancelled)
			{
				_curGroupLen = *groupsPtr - _prevGroupValue;
				_curGroupNullsCount = 0;

				// The decimal InitAccumulator resets acc to its start value for each group.
				InitAccumulator(out acc);
				if (mask)
					for (int i = 0; i < _curGroupLen && !_cancelled; i++)
						acc = Accumulate(acc, &valuesPtr[maskBuf[_prevGroupValue + i]], 1);
				else
					acc = Accumulate(acc, &((int*)_column.PtrRead)[_prevGroupValue] - _startGroupValue, _curGroupLen);
				*resPtr++ = ResultAccumulator(acc);

				_prevGroupValue = *groupsPtr++;
			}

			_resultColumn.Count = _rangeGroups.Length;
		}
		#endregion
		#region Int
		/// <summary>
		/// Array hook for int values folding into a decimal accumulator.
		/// </summary>
		internal virtual decimal Accumulate(decimal acc, int[] values, int offset, int count)
		{
			return acc;
		}
		/// <summary>
		/// Pointer hook for int values.
		/// </summary>
		internal virtual unsafe decimal Accumulate(decimal acc, int* values, long count)
		{
			return acc;
		}
		/// <summary>
		/// Single-result path for int values with a decimal result.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(int[] buf, decimal[] a)
		{
			var accumulator = new decimal();
			InitAccumulator(out accumulator);
			_resultColumn.BeginWrite();
			_column.BeginRead();
			_curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
			_curGroupNullsCount = 0;
			bool mask = _filterOids != null;
			long len = mask ? _filterOids.Count : _range.EndPosition + 1;
			if (mask)
			{
				long* maskBuf = (long*)_filterOids.PtrRead;
				int* b = (int*)_column.PtrRead;
				for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
					accumulator = Accumulate(accumulator, &b[maskBuf[i]], 1);
			}
			else
				accumulator = Accumulate(accumulator, &((int*)_column.PtrRead)[_range.StartPosition] - _startGroupValue, _range.Length);
			_resultColumn.Write(0, ResultAccumulator(accumulator));
			_column.EndRead();
			_resultColumn.EndWrite();
		}
		/// <summary>
		/// Buffered single-group path for int values.
		/// </summary>
		private void ProcessGroup(int[] indexBuf, decimal[] res)
		{
			var acc = new decimal();
			InitAccumulator(out acc);

			long count = 0;
			while (count < _curGroupLen && !_cancelled)
			{
				var realCount = (int)Math.Min(_curGroupLen - count, 100000);
				_column.ReadArray(_filterOids, _prevGroupValue + count - _startGroupValue, indexBuf, realCount);

				acc = Accumulate(acc, indexBuf, 0, realCount);

				count += realCount;
			}
			res[_curGroupIndex] = ResultAccumulator(acc);

			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}
		/// <summary>
		/// Batched path for int values.
		/// </summary>
		private void ProcessGroups(int[] indexBuf, int count, decimal[] res)
		{
			int group = findGroupNum(count);
			int len = (int)(_groupBuf[group] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
			long offset = 0;

			for (; _curGroupIndex <= group && !_cancelled; _curGroupIndex++)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;

				var acc = new decimal();
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
				offset += _curGroupLen;

				res[_curGroupIndex] = ResultAccumulator(acc);

				_prevGroupValue = _groupBuf[_curGroupIndex];
			}

		}
		/// <summary>
		/// Pointer walk over group ends that reads short values and writes decimal results.
		/// </summary>
		private unsafe void process(ColumnImpl groups, short[] indexBuf, decimal[] res)
		{
			bool mask = _filterOids != null;
			long* maskBuf = mask ? (long*)_filterOids.PtrRead : null;

			long* groupsEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			decimal* resPtr = (decimal*)_resultColumn.PtrRead;

			decimal acc;
			short* valuesPtr = (short*)_column.PtrRead;
			long* groupsPtr = (long*)groups.PtrRead + _rangeGroups.StartPosition;
			while (groupsPtr < groupsEnd && !_cancelled)
			{
				_curGroupLen = *groupsPtr - _prevGroupValue;
				_curGroupNullsCount = 0;

				InitAccumulator(out acc);
				if (mask)
					for (int i = 0; i < _curGroupLen && !_cancelled; i++)
						acc = Accumulate(acc, &valuesPtr[maskBuf[_prevGroupValue + i]], 1);
				else
					acc = Accumulate(acc, &((short*)_column.PtrRead)[_prevGroupValue] - _startGroupValue, _curGroupLen);
				*resPtr++ = ResultAccumulator(acc);

				_prevGroupValue = *groupsPtr++;
			}

			// The count is set even when the walk stops early on cancellation.
			_resultColumn.Count = _rangeGroups.Length;
		}
		#endregion
		#region Short
		/// <summary>
		/// Array hook for short values folding into a decimal accumulator.
		/// </summary>
		internal virtual decimal Accumulate(decimal acc, short[] values, int offset, int count)
		{
			return acc;
		}
		/// <summary>
		/// Pointer hook for short values.
		/// </summary>
		internal virtual unsafe decimal Accumulate(decimal acc, short* values, long count)
		{
			return acc;
		}
		/// <summary>
		/// Single-result path for short values with a decimal result.
		/// </summary>
		private unsafe void ProcessWithNoGrouping(short[] buf, decimal[] a)
		{
			var accumulator = new decimal();
			InitAccumulator(out accumulator);
			_resultColumn.BeginWrite();
			_column.BeginRead();
			_curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
			_curGroupNullsCount = 0;
			bool mask = _filterOids != null;
			long len = mask ? _filterOids.Count : _range.EndPosition + 1;
			if (mask)
			{
				long* maskBuf = (long*)_filterOids.PtrRead;
				short* b = (short*)_column.PtrRead;
				for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
					accumulator = Accumulate(accumulator, &b[maskBuf[i]], 1);
			}
			else
				accumulator = Accumulate(accumulator, &((short*)_column.PtrRead)[_range.StartPosition] - _startGroupValue, _range.Length);
			_resultColumn.Write(0, ResultAccumulator(accumulator));
			_column.EndRead();
			_resultColumn.EndWrite();
		}
		/// <summary>
		/// Buffered single-group path for short values.
		/// </summary>
		private void ProcessGroup(short[] indexBuf, decimal[] res)
		{
			var acc = new decimal();
			InitAccumulator(out acc);

			long count = 0;
			while (count < _curGroupLen && !_cancelled)
			{
				var realCount = (int)Math.Min(_curGroupLen - count, 100000);
				_column.ReadArray(_filterOids, _prevGroupValue + count - _startGroupValue, indexBuf, realCount);

				acc = Accumulate(acc, indexBuf, 0, realCount);

				count += realCount;
			}
			res[_curGroupIndex] = ResultAccumulator(acc);

			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}
		/// <summary>
		/// Batched path for short values, ending with _curGroupIndex past the last group handled.
		/// </summary>
		private void ProcessGroups(short[] indexBuf, int count, decimal[] res)
		{
			int group = findGroupNum(count);
			int len = (int)(_groupBuf[group] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, len);
			long offset = 0;

			for (; _curGroupIndex <= group && !_cancelled; _curGroupIndex++)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;

				var acc = new decimal();
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)offset, (int)_curGroupLen);
				offset += _curGroupLen;

				res[_curGroupIndex] = ResultAccumulator(acc);

				_prevGroupValue = _groupBuf[_curGroupIndex];
			}

		}
		#endregion
	}
}
