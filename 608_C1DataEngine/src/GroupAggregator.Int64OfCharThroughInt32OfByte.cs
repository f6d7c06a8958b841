/*
 * Computes one aggregate per group, or one over a whole range, for source columns of char, double,
 * float and decimal values into long results, and of long, int, short, sbyte and byte values into
 * int results. Each element type gets the same set of routines: a pointer walk over a column of
 * group end positions, a single aggregate over a whole range, one large group read in chunks of at
 * most 100000 rows, and several groups read in one batch and then sliced. They share baseOffset as
 * the start position of the next group and _rootStart as the next slot in the tree buffer. They
 * also share _currentBlockLength and _blockNullCount, which ResultAccumulator compares to decide
 * whether a group yields the result column's null value. The arithmetic itself comes from
 * overrides of the virtual Accumulate overloads, since the base versions return the accumulator
 * unchanged, and a non-null _filterOids makes rows be reached through its entries instead of by
 * contiguous position.
 */
using System;
using C1.DataEngine;

internal partial class GroupAggregator : BaseGroupOperation
{
	/// <summary>
	/// Walks the entries of column from resultRange.StartPosition to resultRange.EndPosition
	/// inclusive; each entry is a group's end position, and the group runs from baseOffset up to
	/// it. One long result per group is written straight into _resultColumn's memory, in order. The
	/// caller must have set baseOffset to the first group's start. On return, baseOffset holds the
	/// last end position read, unless the walk was cancelled first.
	/// </summary>
	private unsafe void AccumulateCharGroupsFromColumn(ColumnImpl column, char[] buffer, long[] treeBuffer)
	{
		bool hasFilter = _filterOids != null;
		long* filterBuffer = hasFilter ? (long*)_filterOids.PtrRead: (long*) null;
		// The +1 makes EndPosition inclusive. For StartPosition 2 and EndPosition 4, entries 2, 3
		// and 4 are visited and three results are written.
		long* columnEndPtr = (long*)column.PtrRead + resultRange.EndPosition + 1;
		// Results are written from the first element of _resultColumn onward, so result 0 belongs
		// to the group ending at column entry resultRange.StartPosition.
		long* treeDestPtr = (long*)_resultColumn.PtrRead;
		long accu;
		// The raw bytes of the source are reinterpreted as chars, so pointer arithmetic below
		// counts elements, not bytes.
		char* columnPtr = (char*)sourceColumn.PtrRead;
		for (long* columnSrcPtr = (long*)column.PtrRead + resultRange.StartPosition; columnSrcPtr < columnEndPtr && !_cancelled; columnSrcPtr++)
		{
			// Group length is the end position minus the previous end. With baseOffset 0 and
			// entries 3 then 7, the groups have lengths 3 and 4.
			_currentBlockLength = *columnSrcPtr - baseOffset;
			// Resetting here keeps ResultAccumulator's null test limited to this group's rows.
			_blockNullCount = 0L;
			InitAccumulator(out accu);
			if (hasFilter)
			{
				for (int i = 0; i < _currentBlockLength && !_cancelled; i++)
				{
					// With a filter, entries baseOffset through baseOffset+length-1 of the filter
					// buffer hold the source row positions of this group's rows. Each row is fed
					// separately with a count of 1.
					accu = Accumulate(accu, columnPtr + *(filterBuffer + (baseOffset + i)), 1L);
				}
			}
			else
			{
				// Without a filter the group's rows are contiguous in the source. Subtracting
				// startOffset turns the row position into an element offset from the source
				// pointer.
				accu = Accumulate(accu, columnPtr + baseOffset - startOffset, _currentBlockLength);
			}
			*treeDestPtr++ = ResultAccumulator(accu);
			baseOffset = *columnSrcPtr;
		}
		// The count is set once after the walk. It is set even when the loop stopped early on
		// cancellation.
		_resultColumn.Count = resultRange.Length;
	}

	/// <summary>
	/// Base behaviour adds nothing. An override folds buffer[startIndex] through
	/// buffer[startIndex+count-1] into accu and returns the new value.
	/// </summary>
	internal virtual long Accumulate(long accu, char[] buffer, int startIndex, int count)
	{
		return accu;
	}

	/// <summary>
	/// Pointer form of the same hook: folds count consecutive chars starting at ptr. Callers pass a
	/// count of 1 for each filtered row.
	/// </summary>
	internal virtual unsafe long Accumulate(long accu, char* ptr, long count)
	{
		return accu;
	}
	/// <summary>
	/// Produces a single aggregate in slot 0 of _resultColumn, covering either every filter entry
	/// or the contiguous _range. Both columns are opened for access around the pointer work and
	/// closed again in reverse order.
	/// </summary>
	private unsafe void AccumulateCharWhole(char[] buffer, long[] treeBuffer)
	{
		long accu;
		InitAccumulator(out accu);
		_resultColumn.BeginWrite();
		sourceColumn.BeginRead();
		// The whole source count serves as the block length, so the null test in ResultAccumulator
		// compares against all rows.
		_currentBlockLength = sourceColumn.Count;
		_blockNullCount = 0L;
		bool hasFilter = _filterOids != null;
		if (hasFilter)
		{
			long* filterPtr = (long*)_filterOids.PtrRead;
			char* columnPtr = (char*)sourceColumn.PtrRead;
			// Every filter entry is visited, each naming one source row position.
			for (long i = 0L; i < _filterOids.Count && !_cancelled; i++)
			{
				accu = Accumulate(accu, columnPtr + *(filterPtr + i), 1L);
			}
		}
		else
		{
			// _range.StartPosition is shifted by startOffset to locate the first element, and
			// _range.Length elements are folded in one call.
			accu = Accumulate(accu, (char*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
		}
		// With no grouping there is exactly one result, so it goes to position 0.
		_resultColumn.Write(0L, ResultAccumulator(accu));
		sourceColumn.EndRead();
		_resultColumn.EndWrite();
	}
	/// <summary>
	/// Aggregates the one group of _currentBlockLength rows starting at baseOffset, without needing
	/// a buffer as large as the group. The caller must set _currentBlockLength, baseOffset and
	/// _rootStart beforehand, and the buffer must hold at least 100000 elements. Afterwards the
	/// group's result is in treeBuffer[_rootStart], baseOffset is moved to that group's end, and
	/// _rootStart points at the next group.
	/// </summary>
	private void AccumulateCharChunked(char[] buffer, long[] treeBuffer)
	{
		long accu;
		InitAccumulator(out accu);
		for (long i = 0L; i < _currentBlockLength && !_cancelled;)
		{
			// Caps each read at 100000, which also keeps the int cast in range. For a block of
			// 250000 rows the reads are 100000, 100000 and 50000.
			int nrToRead = (int)Math.Min(_currentBlockLength - i, 100000L);
			// Every chunk lands at buffer index 0, so the accumulator carries the running value
			// across chunks. The start is the group start plus rows already read, shifted by
			// startOffset.
			sourceColumn.ReadArray(_filterOids, baseOffset + i - startOffset, buffer, nrToRead);
			accu = Accumulate(accu, buffer, 0, nrToRead);
			i += nrToRead;
		}
		treeBuffer[_rootStart] = ResultAccumulator(accu);
		// positionBuffer[_rootStart] is this group's end position and becomes the next group's
		// start.
		baseOffset = positionBuffer[_rootStart];
		_rootStart++;
	}
	/// <summary>
	/// Reads all rows from baseOffset through the end position that FindEndIndex picks in one
	/// ReadArray call, then aggregates each group as a slice of that buffer. The buffer must hold
	/// all those rows.
	/// </summary>
	private void AccumulateCharGroupSegments(char[] buffer, int lastChangedColumnIdx, long[] treeBuffer)
	{
		int lastAccessColumnIdx = FindEndIndex(lastChangedColumnIdx);
		// Example: baseOffset 10 and positionBuffer entries 12, 15, 20 from _rootStart up to
		// lastAccessColumnIdx give cnt 10.
		int cnt = (int)(positionBuffer[lastAccessColumnIdx] - baseOffset);
		sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, cnt);
		long bufferIndex = 0L;
		while (_rootStart <= lastAccessColumnIdx && !_cancelled)
		{
			// Continuing the example, the groups have lengths 2, 3 and 5 and start at buffer
			// indexes 0, 2 and 5.
			_currentBlockLength = positionBuffer[_rootStart] - baseOffset;
			_blockNullCount = 0L;
			long accu;
			InitAccumulator(out accu);
			accu = Accumulate(accu, buffer, (int)bufferIndex, (int)_currentBlockLength);
			// bufferIndex tracks where the next group begins inside the batch, in step with
			// baseOffset in source positions.
			bufferIndex += _currentBlockLength;
			treeBuffer[_rootStart] = ResultAccumulator(accu);
			baseOffset = positionBuffer[_rootStart];
			_rootStart++;
		}
	}

	/// <summary>
	/// Same group walk as the char version, over double elements with long results.
	/// </summary>
	private unsafe void AccumulateDoubleGroupsFromColumn(ColumnImpl column, double[] buffer, long[] treeBuffer)
	{
		bool hasFilter = _filterOids != null;
		long* filterBuffer = hasFilter ? (long*)_filterOids.PtrRead: (long*) null;
		long* columnEndPtr = (long*)column.PtrRead + resultRange.EndPosition + 1;
		long* treeDestPtr = (long*)_resultColumn.PtrRead;
		long accu;
		// Source bytes are viewed as doubles so offsets count doubles.
		double* columnPtr = (double*)sourceColumn.PtrRead;
		for (long* columnSrcPtr = (long*)column.PtrRead + resultRange.StartPosition; columnSrcPtr < columnEndPtr && !_cancelled; columnSrcPtr++)
		{
			_currentBlockLength = *columnSrcPtr - baseOffset;
			_blockNullCount = 0L;
			InitAccumulator(out accu);
			if (hasFilter)
			{
				for (int i = 0; i < _currentBlockLength && !_cancelled; i++)
				{
					// Filtered rows are located through the filter buffer, one row per call.
					accu = Accumulate(accu, columnPtr + *(filterBuffer + (baseOffset + i)), 1L);
				}
			}
			else
			{
				accu = Accumulate(accu, columnPtr + baseOffset - startOffset, _currentBlockLength);
			}
			*treeDestPtr++ = ResultAccumulator(accu);
			// Each group starts at the previous group's end position.
			baseOffset = *columnSrcPtr;
		}
		_resultColumn.Count = resultRange.Length;
	}

	/// <summary>
	/// Hook for the double aggregate over buffer[startIndex] through buffer[startIndex+count-1];
	/// the base returns accu as is.
	/// </summary>
	internal virtual long Accumulate(long accu, double[] buffer, int startIndex, int count)
	{
		return accu;
	}

	/// <summary>
	/// Pointer hook over count consecutive doubles; the base returns accu as is.
	/// </summary>
	internal virtual unsafe long Accumulate(long accu, double* ptr, long count)
	{
		return accu;
	}
	/// <summary>
	/// Single double aggregate over the filtered rows or _range, written to position 0.
	/// </summary>
	private unsafe void AccumulateDoubleWhole(double[] buffer, long[] treeBuffer)
	{
		long accu;
		InitAccumulator(out accu);
		_resultColumn.BeginWrite();
		sourceColumn.BeginRead();
		_currentBlockLength = sourceColumn.Count;
		_blockNullCount = 0L;
		bool hasFilter = _filterOids != null;
		if (hasFilter)
		{
			long* filterPtr = (long*)_filterOids.PtrRead;
			double* columnPtr = (double*)sourceColumn.PtrRead;
			for (long i = 0L; i < _filterOids.Count && !_cancelled; i++)
			{
				accu = Accumulate(accu, columnPtr + *(filterPtr + i), 1L);
			}
		}
		else
		{
			accu = Accumulate(accu, (double*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
		}
		_resultColumn.Write(0L, ResultAccumulator(accu));
		sourceColumn.EndRead();
		_resultColumn.EndWrite();
	}
	/// <summary>
	/// Chunked double version: reads at most 100000 rows at a time into the start of buffer and
	/// keeps one running accumulator for the group.
	/// </summary>
	private void AccumulateDoubleChunked(double[] buffer, long[] treeBuffer)
	{
		long accu;
		InitAccumulator(out accu);
		for (long i = 0L; i < _currentBlockLength && !_cancelled;)
		{
			int nrToRead = (int)Math.Min(_currentBlockLength - i, 100000L);
			sourceColumn.ReadArray(_filterOids, baseOffset + i - startOffset, buffer, nrToRead);
			accu = Accumulate(accu, buffer, 0, nrToRead);
			i += nrToRead;
		}
		treeBuffer[_rootStart] = ResultAccumulator(accu);
		baseOffset = positionBuffer[_rootStart];
		_rootStart++;
	}
	/// <summary>
	/// Batched double version: one read covers all groups up to the index FindEndIndex returns,
	/// then each group is a slice.
	/// </summary>
	private void AccumulateDoubleGroupSegments(double[] buffer, int lastChangedColumnIdx, long[] treeBuffer)
	{
		int lastAccessColumnIdx = FindEndIndex(lastChangedColumnIdx);
		int cnt = (int)(positionBuffer[lastAccessColumnIdx] - baseOffset);
		sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, cnt);
		long bufferIndex = 0L;
		while (_rootStart <= lastAccessColumnIdx && !_cancelled)
		{
			_currentBlockLength = positionBuffer[_rootStart] - baseOffset;
			_blockNullCount = 0L;
			long accu;
			InitAccumulator(out accu);
			// The int casts assume the batch fits in an int-indexed array.
			accu = Accumulate(accu, buffer, (int)bufferIndex, (int)_currentBlockLength);
			bufferIndex += _currentBlockLength;
			treeBuffer[_rootStart] = ResultAccumulator(accu);
			baseOffset = positionBuffer[_rootStart];
			_rootStart++;
		}
	}

	/// <summary>
	/// Same group walk over float elements with long results.
	/// </summary>
	private unsafe void AccumulateFloatGroupsFromColumn(ColumnImpl column, float[] buffer, long[] treeBuffer)
	{
		bool hasFilter = _filterOids != null;
		long* filterBuffer = hasFilter ? (long*)_filterOids.PtrRead: (long*) null;
		long* columnEndPtr = (long*)column.PtrRead + resultRange.EndPosition + 1;
		long* treeDestPtr = (long*)_resultColumn.PtrRead;
		long accu;
		// Source bytes are viewed as floats.
		float* columnPtr = (float*)sourceColumn.PtrRead;
		for (long* columnSrcPtr = (long*)column.PtrRead + resultRange.StartPosition; columnSrcPtr < columnEndPtr && !_cancelled; columnSrcPtr++)
		{
			_currentBlockLength = *columnSrcPtr - baseOffset;
			_blockNullCount = 0L;
			InitAccumulator(out accu);
			if (hasFilter)
			{
				for (int i = 0; i < _currentBlockLength && !_cancelled; i++)
				{
					accu = Accumulate(accu, columnPtr + *(filterBuffer + (baseOffset + i)), 1L);
				}
			}
			else
			{
				// startOffset maps the source row position to an element offset.
				accu = Accumulate(accu, columnPtr + baseOffset - startOffset, _currentBlockLength);
			}
			*treeDestPtr++ = ResultAccumulator(accu);
			baseOffset = *columnSrcPtr;
		}
		_resultColumn.Count = resultRange.Length;
	}

	/// <summary>
	/// Float array hook; the base returns accu unchanged.
	/// </summary>
	internal virtual long Accumulate(long accu, float[] buffer, int startIndex, int count)
	{
		return accu;
	}

	/// <summary>
	/// Float pointer hook; the base returns accu unchanged.
	/// </summary>
	internal virtual unsafe long Accumulate(long accu, float* ptr, long count)
	{
		return accu;
	}
	/// <summary>
	/// Single float aggregate written to position 0, bracketed by BeginWrite/BeginRead and
	/// EndRead/EndWrite.
	/// </summary>
	private unsafe void AccumulateFloatWhole(float[] buffer, long[] treeBuffer)
	{
		long accu;
		InitAccumulator(out accu);
		_resultColumn.BeginWrite();
		sourceColumn.BeginRead();
		_currentBlockLength = sourceColumn.Count;
		_blockNullCount = 0L;
		bool hasFilter = _filterOids != null;
		if (hasFilter)
		{
			long* filterPtr = (long*)_filterOids.PtrRead;
			float* columnPtr = (float*)sourceColumn.PtrRead;
			for (long i = 0L; i < _filterOids.Count && !_cancelled; i++)
			{
				accu = Accumulate(accu, columnPtr + *(filterPtr + i), 1L);
			}
		}
		else
		{
			accu = Accumulate(accu, (float*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
		}
		_resultColumn.Write(0L, ResultAccumulator(accu));
		sourceColumn.EndRead();
		_resultColumn.EndWrite();
	}
	/// <summary>
	/// Chunked float version for one long group; advances baseOffset and _rootStart afterwards.
	/// </summary>
	private void AccumulateFloatChunked(float[] buffer, long[] treeBuffer)
	{
		long accu;
		InitAccumulator(out accu);
		for (long i = 0L; i < _currentBlockLength && !_cancelled;)
		{
			int nrToRead = (int)Math.Min(_currentBlockLength - i, 100000L);
			sourceColumn.ReadArray(_filterOids, baseOffset + i - startOffset, buffer, nrToRead);
			accu = Accumulate(accu, buffer, 0, nrToRead);
			i += nrToRead;
		}
		treeBuffer[_rootStart] = ResultAccumulator(accu);
		baseOffset = positionBuffer[_rootStart];
		_rootStart++;
	}
	/// <summary>
	/// Batched float version; the buffer must hold every row up to the chosen end index.
	/// </summary>
	private void AccumulateFloatGroupSegments(float[] buffer, int lastChangedColumnIdx, long[] treeBuffer)
	{
		int lastAccessColumnIdx = FindEndIndex(lastChangedColumnIdx);
		int cnt = (int)(positionBuffer[lastAccessColumnIdx] - baseOffset);
		sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, cnt);
		long bufferIndex = 0L;
		while (_rootStart <= lastAccessColumnIdx && !_cancelled)
		{
			_currentBlockLength = positionBuffer[_rootStart] - baseOffset;
			_blockNullCount = 0L;
			long accu;
			InitAccumulator(out accu);
			accu = Accumulate(accu, buffer, (int)bufferIndex, (int)_currentBlockLength);
			bufferIndex += _currentBlockLength;
			treeBuffer[_rootStart] = ResultAccumulator(accu);
			baseOffset = positionBuffer[_rootStart];
			_rootStart++;
		}
	}

	/// <summary>
	/// Same group walk over decimal elements with long results.
	/// </summary>
	private unsafe void AccumulateDecimalGroupsFromColumn(ColumnImpl column, decimal[] buffer, long[] treeBuffer)
	{
		bool hasFilter = _filterOids != null;
		long* filterBuffer = hasFilter ? (long*)_filterOids.PtrRead: (long*) null;
		long* columnEndPtr = (long*)column.PtrRead + resultRange.EndPosition + 1;
		long* treeDestPtr = (long*)_resultColumn.PtrRead;
		long accu;
		// Source bytes are viewed as decimals, sixteen bytes each.
		decimal* columnPtr = (decimal*)sourceColumn.PtrRead;
		for (long* columnSrcPtr = (long*)column.PtrRead + resultRange.StartPosition; columnSrcPtr < columnEndPtr && !_cancelled; columnSrcPtr++)
		{
			_currentBlockLength = *columnSrcPtr - baseOffset;
			_blockNullCount = 0L;
			InitAccumulator(out accu);
			if (hasFilter)
			{
				for (int i = 0; i < _currentBlockLength && !_cancelled; i++)
				{
					// One decimal row per call through the filter buffer.
					accu = Accumulate(accu, columnPtr + *(filterBuffer + (baseOffset + i)), 1L);
				}
			}
			else
			{
				accu = Accumulate(accu, columnPtr + baseOffset - startOffset, _currentBlockLength);
			}
			*treeDestPtr++ = ResultAccumulator(accu);
			baseOffset = *columnSrcPtr;
		}
		_resultColumn.Count = resultRange.Length;
	}

	/// <summary>
	/// Decimal array hook; the base returns accu unchanged.
	/// </summary>
	internal virtual long Accumulate(long accu, decimal[] buffer, int startIndex, int count)
	{
		return accu;
	}

	/// <summary>
	/// Decimal pointer hook; the base returns accu unchanged.
	/// </summary>
	internal virtual unsafe long Accumulate(long accu, decimal* ptr, long count)
	{
		return accu;
	}
	/// <summary>
	/// Single decimal aggregate over the filtered rows or _range, written to position 0.
	/// </summary>
	private unsafe void AccumulateDecimalWhole(decimal[] buffer, long[] treeBuffer)
	{
		long accu;
		InitAccumulator(out accu);
		_resultColumn.BeginWrite();
		sourceColumn.BeginRead();
		_currentBlockLength = sourceColumn.Count;
		_blockNullCount = 0L;
		bool hasFilter = _filterOids != null;
		if (hasFilter)
		{
			long* filterPtr = (long*)_filterOids.PtrRead;
			decimal* columnPtr = (decimal*)sourceColumn.PtrRead;
			for (long i = 0L; i < _filterOids.Count && !_cancelled; i++)
			{
				accu = Accumulate(accu, columnPtr + *(filterPtr + i), 1L);
			}
		}
		else
		{
			accu = Accumulate(accu, (decimal*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
		}
		_resultColumn.Write(0L, ResultAccumulator(accu));
		sourceColumn.EndRead();
		_resultColumn.EndWrite();
	}
	/// <summary>
	/// Chunked decimal version, in reads of at most 100000 rows.
	/// </summary>
	private void AccumulateDecimalChunked(decimal[] buffer, long[] treeBuffer)
	{
		long accu;
		InitAccumulator(out accu);
		for (long i = 0L; i < _currentBlockLength && !_cancelled;)
		{
			int nrToRead = (int)Math.Min(_currentBlockLength - i, 100000L);
			sourceColumn.ReadArray(_filterOids, baseOffset + i - startOffset, buffer, nrToRead);
			accu = Accumulate(accu, buffer, 0, nrToRead);
			i += nrToRead;
		}
		treeBuffer[_rootStart] = ResultAccumulator(accu);
		baseOffset = positionBuffer[_rootStart];
		_rootStart++;
	}
	/// <summary>
	/// Batched decimal version, slicing one read into consecutive groups.
	/// </summary>
	private void AccumulateDecimalGroupSegments(decimal[] buffer, int lastChangedColumnIdx, long[] treeBuffer)
	{
		int lastAccessColumnIdx = FindEndIndex(lastChangedColumnIdx);
		int cnt = (int)(positionBuffer[lastAccessColumnIdx] - baseOffset);
		sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, cnt);
		long bufferIndex = 0L;
		while (_rootStart <= lastAccessColumnIdx && !_cancelled)
		{
			_currentBlockLength = positionBuffer[_rootStart] - baseOffset;
			_blockNullCount = 0L;
			long accu;
			InitAccumulator(out accu);
			accu = Accumulate(accu, buffer, (int)bufferIndex, (int)_currentBlockLength);
			bufferIndex += _currentBlockLength;
			treeBuffer[_rootStart] = ResultAccumulator(accu);
			baseOffset = positionBuffer[_rootStart];
			_rootStart++;
		}
	}

	/// <summary>
	/// Starting value for the int-accumulator routines below is 0.
	/// </summary>
	internal virtual void InitAccumulator(out int accu)
	{
		accu = 0;
	}

	/// <summary>
	/// Turns a finished int accumulator into the stored result. It relies on _currentBlockLength
	/// and _blockNullCount, both set for the current group by the caller.
	/// </summary>
	internal virtual int ResultAccumulator(int accu)
	{
		// When nulls are allowed and the null count equals the block length, every row counted as
		// null and the column's null value is returned. An empty group with a null count of 0 also
		// matches, so it yields the null value too.
		if (_allowNull && _blockNullCount == _currentBlockLength)
		{
			return _resultColumn.NullValue.IntValue;
		}
		return accu;
	}

	/// <summary>
	/// Group walk over long elements with int results. The destination is written as 32-bit slots.
	/// </summary>
	private unsafe void AccumulateLongGroupsFromColumn(ColumnImpl column, long[] buffer, int[] treeBuffer)
	{
		bool hasFilter = _filterOids != null;
		long* filterBuffer = hasFilter ? (long*)_filterOids.PtrRead: (long*) null;
		long* columnEndPtr = (long*)column.PtrRead + resultRange.EndPosition + 1;
		// Results are stored as ints, so each write advances the destination by four bytes.
		int* treeDestPtr = (int*)_resultColumn.PtrRead;
		int accu;
		long* columnPtr = (long*)sourceColumn.PtrRead;
		for (long* columnSrcPtr = (long*)column.PtrRead + resultRange.StartPosition; columnSrcPtr < columnEndPtr && !_cancelled; columnSrcPtr++)
		{
			_currentBlockLength = *columnSrcPtr - baseOffset;
			_blockNullCount = 0L;
			InitAccumulator(out accu);
			if (hasFilter)
			{
				for (int i = 0; i < _currentBlockLength && !_cancelled; i++)
				{
					// Each filtered row is fed separately using its position from the filter
					// buffer.
					accu = Accumulate(accu, columnPtr + *(filterBuffer + (baseOffset + i)), 1L);
				}
			}
			else
			{
				accu = Accumulate(accu, columnPtr + baseOffset - startOffset, _currentBlockLength);
			}
			*treeDestPtr++ = ResultAccumulator(accu);
			// The next group starts at this group's end position.
			baseOffset = *columnSrcPtr;
		}
		_resultColumn.Count = resultRange.Length;
	}

	/// <summary>
	/// Long array hook with an int accumulator; the base returns accu unchanged.
	/// </summary>
	internal virtual int Accumulate(int accu, long[] buffer, int startIndex, int count)
	{
		return accu;
	}

	/// <summary>
	/// Long pointer hook with an int accumulator; the base returns accu unchanged.
	/// </summary>
	internal virtual unsafe int Accumulate(int accu, long* ptr, long count)
	{
		return accu;
	}
	/// <summary>
	/// Single int-result aggregate over long values, written to position 0.
	/// </summary>
	private unsafe void AccumulateLongWhole(long[] buffer, int[] treeBuffer)
	{
		int accu;
		InitAccumulator(out accu);
		_resultColumn.BeginWrite();
		sourceColumn.BeginRead();
		_currentBlockLength = sourceColumn.Count;
		_blockNullCount = 0L;
		bool hasFilter = _filterOids != null;
		if (hasFilter)
		{
			long* filterPtr = (long*)_filterOids.PtrRead;
			long* columnPtr = (long*)sourceColumn.PtrRead;
			for (long i = 0L; i < _filterOids.Count && !_cancelled; i++)
			{
				accu = Accumulate(accu, columnPtr + *(filterPtr + i), 1L);
			}
		}
		else
		{
			accu = Accumulate(accu, (long*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
		}
		_resultColumn.Write(0L, ResultAccumulator(accu));
		sourceColumn.EndRead();
		_resultColumn.EndWrite();
	}
	/// <summary>
	/// Chunked long version; the caller must set _currentBlockLength and baseOffset for the group
	/// first.
	/// </summary>
	private void AccumulateLongChunked(long[] buffer, int[] treeBuffer)
	{
		int accu;
		InitAccumulator(out accu);
		for (long i = 0L; i < _currentBlockLength && !_cancelled;)
		{
			int nrToRead = (int)Math.Min(_currentBlockLength - i, 100000L);
			sourceColumn.ReadArray(_filterOids, baseOffset + i - startOffset, buffer, nrToRead);
			accu = Accumulate(accu, buffer, 0, nrToRead);
			i += nrToRead;
		}
		treeBuffer[_rootStart] = ResultAccumulator(accu);
		baseOffset = positionBuffer[_rootStart];
		_rootStart++;
	}
	/// <summary>
	/// Batched long version; one ReadArray covers every group up to the index from FindEndIndex.
	/// </summary>
	private void AccumulateLongGroupSegments(long[] buffer, int lastChangedColumnIdx, int[] treeBuffer)
	{
		int lastAccessColumnIdx = FindEndIndex(lastChangedColumnIdx);
		int cnt = (int)(positionBuffer[lastAccessColumnIdx] - baseOffset);
		sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, cnt);
		long bufferIndex = 0L;
		while (_rootStart <= lastAccessColumnIdx && !_cancelled)
		{
			_currentBlockLength = positionBuffer[_rootStart] - baseOffset;
			_blockNullCount = 0L;
			int accu;
			InitAccumulator(out accu);
			accu = Accumulate(accu, buffer, (int)bufferIndex, (int)_currentBlockLength);
			bufferIndex += _currentBlockLength;
			treeBuffer[_rootStart] = ResultAccumulator(accu);
			baseOffset = positionBuffer[_rootStart];
			_rootStart++;
		}
	}

	/// <summary>
	/// Group walk over int elements with int results.
	/// </summary>
	private unsafe void AccumulateIntGroupsFromColumn(ColumnImpl column, int[] buffer, int[] treeBuffer)
	{
		bool hasFilter = _filterOids != null;
		long* filterBuffer = hasFilter ? (long*)_filterOids.PtrRead: (long*) null;
		long* columnEndPtr = (long*)column.PtrRead + resultRange.EndPosition + 1;
		int* treeDestPtr = (int*)_resultColumn.PtrRead;
		int accu;
		// Source bytes are viewed as ints.
		int* columnPtr = (int*)sourceColumn.PtrRead;
		for (long* columnSrcPtr = (long*)column.PtrRead + resultRange.StartPosition; columnSrcPtr < columnEndPtr && !_cancelled; columnSrcPtr++)
		{
			_currentBlockLength = *columnSrcPtr - baseOffset;
			_blockNullCount = 0L;
			InitAccumulator(out accu);
			if (hasFilter)
			{
				for (int i = 0; i < _currentBlockLength && !_cancelled; i++)
				{
					accu = Accumulate(accu, columnPtr + *(filterBuffer + (baseOffset + i)), 1L);
				}
			}
			else
			{
				// Contiguous case: one call covers the whole group.
				accu = Accumulate(accu, columnPtr + baseOffset - startOffset, _currentBlockLength);
			}
			*treeDestPtr++ = ResultAccumulator(accu);
			baseOffset = *columnSrcPtr;
		}
		_resultColumn.Count = resultRange.Length;
	}

	/// <summary>
	/// Int array hook; the base returns accu unchanged.
	/// </summary>
	internal virtual int Accumulate(int accu, int[] buffer, int startIndex, int count)
	{
		return accu;
	}

	/// <summary>
	/// Int pointer hook; the base returns accu unchanged.
	/// </summary>
	internal virtual unsafe int Accumulate(int accu, int* ptr, long count)
	{
		return accu;
	}
	/// <summary>
	/// Single aggregate over int values, written to position 0.
	/// </summary>
	private unsafe void AccumulateIntWhole(int[] buffer, int[] treeBuffer)
	{
		int accu;
		InitAccumulator(out accu);
		_resultColumn.BeginWrite();
		sourceColumn.BeginRead();
		_currentBlockLength = sourceColumn.Count;
		_blockNullCount = 0L;
		bool hasFilter = _filterOids != null;
		if (hasFilter)
		{
			long* filterPtr = (long*)_filterOids.PtrRead;
			int* columnPtr = (int*)sourceColumn.PtrRead;
			for (long i = 0L; i < _filterOids.Count && !_cancelled; i++)
			{
				accu = Accumulate(accu, columnPtr + *(filterPtr + i), 1L);
			}
		}
		else
		{
			accu = Accumulate(accu, (int*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
		}
		_resultColumn.Write(0L, ResultAccumulator(accu));
		sourceColumn.EndRead();
		_resultColumn.EndWrite();
	}
	/// <summary>
	/// Chunked int version, in reads of at most 100000 rows.
	/// </summary>
	private void AccumulateIntChunked(int[] buffer, int[] treeBuffer)
	{
		int accu;
		InitAccumulator(out accu);
		for (long i = 0L; i < _currentBlockLength && !_cancelled;)
		{
			int nrToRead = (int)Math.Min(_currentBlockLength - i, 100000L);
			sourceColumn.ReadArray(_filterOids, baseOffset + i - startOffset, buffer, nrToRead);
			accu = Accumulate(accu, buffer, 0, nrToRead);
			i += nrToRead;
		}
		treeBuffer[_rootStart] = ResultAccumulator(accu);
		baseOffset = positionBuffer[_rootStart];
		_rootStart++;
	}
	/// <summary>
	/// Batched int version, slicing one read into consecutive groups.
	/// </summary>
	private void AccumulateIntGroupSegments(int[] buffer, int lastChangedColumnIdx, int[] treeBuffer)
	{
		int lastAccessColumnIdx = FindEndIndex(lastChangedColumnIdx);
		int cnt = (int)(positionBuffer[lastAccessColumnIdx] - baseOffset);
		sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, cnt);
		long bufferIndex = 0L;
		while (_rootStart <= lastAccessColumnIdx && !_cancelled)
		{
			_currentBlockLength = positionBuffer[_rootStart] - baseOffset;
			_blockNullCount = 0L;
			int accu;
			InitAccumulator(out accu);
			accu = Accumulate(accu, buffer, (int)bufferIndex, (int)_currentBlockLength);
			bufferIndex += _currentBlockLength;
			treeBuffer[_rootStart] = ResultAccumulator(accu);
			baseOffset = positionBuffer[_rootStart];
			_rootStart++;
		}
	}

	/// <summary>
	/// Group walk over short elements with int results.
	/// </summary>
	private unsafe void AccumulateShortGroupsFromColumn(ColumnImpl column, short[] buffer, int[] treeBuffer)
	{
		bool hasFilter = _filterOids != null;
		long* filterBuffer = hasFilter ? (long*)_filterOids.PtrRead: (long*) null;
		long* columnEndPtr = (long*)column.PtrRead + resultRange.EndPosition + 1;
		int* treeDestPtr = (int*)_resultColumn.PtrRead;
		int accu;
		// Source bytes are viewed as shorts, two bytes each.
		short* columnPtr = (short*)sourceColumn.PtrRead;
		for (long* columnSrcPtr = (long*)column.PtrRead + resultRange.StartPosition; columnSrcPtr < columnEndPtr && !_cancelled; columnSrcPtr++)
		{
			_currentBlockLength = *columnSrcPtr - baseOffset;
			_blockNullCount = 0L;
			InitAccumulator(out accu);
			if (hasFilter)
			{
				for (int i = 0; i < _currentBlockLength && !_cancelled; i++)
				{
					accu = Accumulate(accu, columnPtr + *(filterBuffer + (baseOffset + i)), 1L);
				}
			}
			else
			{
				accu = Accumulate(accu, columnPtr + baseOffset - startOffset, _currentBlockLength);
			}
			*treeDestPtr++ = ResultAccumulator(accu);
			baseOffset = *columnSrcPtr;
		}
		_resultColumn.Count = resultRange.Length;
	}

	/// <summary>
	/// Short array hook; the base returns accu unchanged.
	/// </summary>
	internal virtual int Accumulate(int accu, short[] buffer, int startIndex, int count)
	{
		return accu;
	}

	/// <summary>
	/// Short pointer hook; the base returns accu unchanged.
	/// </summary>
	internal virtual unsafe int Accumulate(int accu, short* ptr, long count)
	{
		return accu;
	}
	/// <summary>
	/// Single aggregate over short values, written to position 0.
	/// </summary>
	private unsafe void AccumulateShortWhole(short[] buffer, int[] treeBuffer)
	{
		int accu;
		InitAccumulator(out accu);
		_resultColumn.BeginWrite();
		sourceColumn.BeginRead();
		_currentBlockLength = sourceColumn.Count;
		_blockNullCount = 0L;
		bool hasFilter = _filterOids != null;
		if (hasFilter)
		{
			long* filterPtr = (long*)_filterOids.PtrRead;
			short* columnPtr = (short*)sourceColumn.PtrRead;
			for (long i = 0L; i < _filterOids.Count && !_cancelled; i++)
			{
				accu = Accumulate(accu, columnPtr + *(filterPtr + i), 1L);
			}
		}
		else
		{
			accu = Accumulate(accu, (short*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
		}
		_resultColumn.Write(0L, ResultAccumulator(accu));
		sourceColumn.EndRead();
		_resultColumn.EndWrite();
	}
	/// <summary>
	/// Chunked short version for one group larger than a single read.
	/// </summary>
	private void AccumulateShortChunked(short[] buffer, int[] treeBuffer)
	{
		int accu;
		InitAccumulator(out accu);
		for (long i = 0L; i < _currentBlockLength && !_cancelled;)
		{
			int nrToRead = (int)Math.Min(_currentBlockLength - i, 100000L);
			sourceColumn.ReadArray(_filterOids, baseOffset + i - startOffset, buffer, nrToRead);
			accu = Accumulate(accu, buffer, 0, nrToRead);
			i += nrToRead;
		}
		treeBuffer[_rootStart] = ResultAccumulator(accu);
		baseOffset = positionBuffer[_rootStart];
		_rootStart++;
	}
	/// <summary>
	/// Batched short version; the group lengths from positionBuffer decide each slice.
	/// </summary>
	private void AccumulateShortGroupSegments(short[] buffer, int lastChangedColumnIdx, int[] treeBuffer)
	{
		int lastAccessColumnIdx = FindEndIndex(lastChangedColumnIdx);
		int cnt = (int)(positionBuffer[lastAccessColumnIdx] - baseOffset);
		sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, cnt);
		long bufferIndex = 0L;
		while (_rootStart <= lastAccessColumnIdx && !_cancelled)
		{
			_currentBlockLength = positionBuffer[_rootStart] - baseOffset;
			_blockNullCount = 0L;
			int accu;
			InitAccumulator(out accu);
			accu = Accumulate(accu, buffer, (int)bufferIndex, (int)_currentBlockLength);
			bufferIndex += _currentBlockLength;
			treeBuffer[_rootStart] = ResultAccumulator(accu);
			baseOffset = positionBuffer[_rootStart];
			_rootStart++;
		}
	}

	/// <summary>
	/// Group walk over sbyte elements with int results.
	/// </summary>
	private unsafe void AccumulateSByteGroupsFromColumn(ColumnImpl column, sbyte[] buffer, int[] treeBuffer)
	{
		bool hasFilter = _filterOids != null;
		long* filterBuffer = hasFilter ? (long*)_filterOids.PtrRead: (long*) null;
		long* columnEndPtr = (long*)column.PtrRead + resultRange.EndPosition + 1;
		int* treeDestPtr = (int*)_resultColumn.PtrRead;
		int accu;
		// Source bytes are viewed as signed bytes.
		sbyte* columnPtr = (sbyte*)sourceColumn.PtrRead;
		for (long* columnSrcPtr = (long*)column.PtrRead + resultRange.StartPosition; columnSrcPtr < columnEndPtr && !_cancelled; columnSrcPtr++)
		{
			_currentBlockLength = *columnSrcPtr - baseOffset;
			_blockNullCount = 0L;
			InitAccumulator(out accu);
			if (hasFilter)
			{
				for (int i = 0; i < _currentBlockLength && !_cancelled; i++)
				{
					accu = Accumulate(accu, columnPtr + *(filterBuffer + (baseOffset + i)), 1L);
				}
			}
			else
			{
				accu = Accumulate(accu, columnPtr + baseOffset - startOffset, _currentBlockLength);
			}
			*treeDestPtr++ = ResultAccumulator(accu);
			baseOffset = *columnSrcPtr;
		}
		_resultColumn.Count = resultRange.Length;
	}

	/// <summary>
	/// Sbyte array hook; the base returns accu unchanged.
	/// </summary>
	internal virtual int Accumulate(int accu, sbyte[] buffer, int startIndex, int count)
	{
		return accu;
	}

	/// <summary>
	/// Sbyte pointer hook; the base returns accu unchanged.
	/// </summary>
	internal virtual unsafe int Accumulate(int accu, sbyte* ptr, long count)
	{
		return accu;
	}
	/// <summary>
	/// Single aggregate over sbyte values, written to position 0.
	/// </summary>
	private unsafe void AccumulateSByteWhole(sbyte[] buffer, int[] treeBuffer)
	{
		int accu;
		InitAccumulator(out accu);
		_resultColumn.BeginWrite();
		sourceColumn.BeginRead();
		_currentBlockLength = sourceColumn.Count;
		_blockNullCount = 0L;
		bool hasFilter = _filterOids != null;
		if (hasFilter)
		{
			long* filterPtr = (long*)_filterOids.PtrRead;
			sbyte* columnPtr = (sbyte*)sourceColumn.PtrRead;
			for (long i = 0L; i < _filterOids.Count && !_cancelled; i++)
			{
				accu = Accumulate(accu, columnPtr + *(filterPtr + i), 1L);
			}
		}
		else
		{
			accu = Accumulate(accu, (sbyte*)sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
		}
		_resultColumn.Write(0L, ResultAccumulator(accu));
		sourceColumn.EndRead();
		_resultColumn.EndWrite();
	}
	/// <summary>
	/// Chunked sbyte version, in reads of at most 100000 rows.
	/// </summary>
	private void AccumulateSByteChunked(sbyte[] buffer, int[] treeBuffer)
	{
		int accu;
		InitAccumulator(out accu);
		for (long i = 0L; i < _currentBlockLength && !_cancelled;)
		{
			int nrToRead = (int)Math.Min(_currentBlockLength - i, 100000L);
			sourceColumn.ReadArray(_filterOids, baseOffset + i - startOffset, buffer, nrToRead);
			accu = Accumulate(accu, buffer, 0, nrToRead);
			i += nrToRead;
		}
		treeBuffer[_rootStart] = ResultAccumulator(accu);
		baseOffset = positionBuffer[_rootStart];
		_rootStart++;
	}
	/// <summary>
	/// Batched sbyte version, slicing one read into consecutive groups.
	/// </summary>
	private void AccumulateSByteGroupSegments(sbyte[] buffer, int lastChangedColumnIdx, int[] treeBuffer)
	{
		int lastAccessColumnIdx = FindEndIndex(lastChangedColumnIdx);
		int cnt = (int)(positionBuffer[lastAccessColumnIdx] - baseOffset);
		sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, buffer, cnt);
		long bufferIndex = 0L;
		while (_rootStart <= lastAccessColumnIdx && !_cancelled)
		{
			_currentBlockLength = positionBuffer[_rootStart] - baseOffset;
			_blockNullCount = 0L;
			int accu;
			InitAccumulator(out accu);
			accu = Accumulate(accu, buffer, (int)bufferIndex, (int)_currentBlockLength);
			bufferIndex += _currentBlockLength;
			treeBuffer[_rootStart] = ResultAccumulator(accu);
			baseOffset = positionBuffer[_rootStart];
			_rootStart++;
		}
	}

	/// <summary>
	/// Group walk over byte elements with int results.
	/// </summary>
	private unsafe void AccumulateByteGroupsFromColumn(ColumnImpl column, byte[] buffer, int[] treeBuffer)
	{
		bool hasFilter = _filterOids != null;
		long* filterBuffer = hasFilter ? (long*)_filterOids.PtrRead: (long*) null;
		long* columnEndPtr = (long*)column.PtrRead + resultRange.EndPosition + 1;
		int* treeDestPtr = (int*)_resultColumn.PtrRead;
		int accu;
		// PtrRead is already a byte pointer, so no cast is needed and offsets count single bytes.
		byte* columnPtr = sourceColumn.PtrRead;
		for (long* columnSrcPtr = (long*)column.PtrRead + resultRange.StartPosition; columnSrcPtr < columnEndPtr && !_cancelled; columnSrcPtr++)
		{
			_currentBlockLength = *columnSrcPtr - baseOffset;
			_blockNullCount = 0L;
			InitAccumulator(out accu);
			if (hasFilter)
			{
				for (int i = 0; i < _currentBlockLength && !_cancelled; i++)
				{
					accu = Accumulate(accu, columnPtr + *(filterBuffer + (baseOffset + i)), 1L);
				}
			}
			else
			{
				accu = Accumulate(accu, columnPtr + baseOffset - startOffset, _currentBlockLength);
			}
			*treeDestPtr++ = ResultAccumulator(accu);
			baseOffset = *columnSrcPtr;
		}
		_resultColumn.Count = resultRange.Length;
	}

	/// <summary>
	/// Byte array hook; the base returns accu unchanged.
	/// </summary>
	internal virtual int Accumulate(int accu, byte[] buffer, int startIndex, int count)
	{
		return accu;
	}

	/// <summary>
	/// Byte pointer hook; the base returns accu unchanged.
	/// </summary>
	internal virtual unsafe int Accumulate(int accu, byte* ptr, long count)
	{
		return accu;
	}
}
