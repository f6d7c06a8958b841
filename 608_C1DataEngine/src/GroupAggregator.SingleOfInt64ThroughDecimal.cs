/*
 * Computes one Single aggregate per group of a source column whose elements are Int64, Int32,
 * Int16, SByte, Byte, Char, Double, Single or Decimal, with one overload set per element type that
 * repeats the same logic. Group ends are cumulative positions, read from a boundary column or from
 * positionBuffer. The shared fields baseOffset, _currentGroupIndex and _currentGroupLength carry
 * the walk from one group to the next, so each call resumes where the previous one stopped.
 * AccumulateForward reads raw column memory for a range of groups, AccumulateColumn folds the
 * whole selection into one value, and AccumulateBlock and AccumulateBlockRandom fill a managed
 * buffer through ReadArray and split it by group. The virtual Accumulate hooks return the
 * accumulator unchanged here, so any real fold comes from an override, seeded by InitAccumulator
 * and finished by ResultAccumulator. When _filterOids is set it maps logical positions to source
 * row indices, and each loop stops early once _cancelled is true.
 */
using System;

namespace C1.DataEngine
{
	internal partial class GroupAggregator : BaseGroupOperation
	{
		/// <summary>
		/// Writes one aggregate for each group from resultRange.StartPosition through EndPosition,
		/// reading group end positions from valueColumn memory and source values from sourceColumn
		/// memory. On entry baseOffset must hold the start position of the first group; on exit it
		/// holds the end of the last group handled.
		/// </summary>
		private unsafe void AccumulateForward(ColumnImpl valueColumn, Int64[] valueBlock, Single[] result)
		{
			bool hasFilter = _filterOids != null;
			Int64* longFilterOidsPtr = hasFilter ? (Int64*)_filterOids.PtrRead : (Int64*)0;
			// Points one past the EndPosition boundary, so the loop includes the boundary at
			// EndPosition itself.
			Int64* lastBoundaryPtr = (Int64*)valueColumn.PtrRead + resultRange.EndPosition + 1;
			// Results are written from the first slot of _resultColumn whatever StartPosition is,
			// so slot k holds group StartPosition + k.
			Single* resultPtr = (Single*)_resultColumn.PtrRead;
			Single acc;
			Int64* valuesPtr = (Int64*)sourceColumn.PtrRead;

			// Each boundary is a cumulative end position. With baseOffset 0 and boundaries 3, 7
			// and 10, the groups cover positions 0–2, 3–6 and 7–9, with lengths 3, 4 and 3.
			for (Int64* groupBoundaryPtr = (Int64*)valueColumn.PtrRead + resultRange.StartPosition;
				groupBoundaryPtr < lastBoundaryPtr && !_cancelled; groupBoundaryPtr++)
			{
				// The length goes into a shared field rather than a local, so other members see
				// the current group's size during the Accumulate call; _restLength is reset for
				// every group.
				_currentGroupLength = *groupBoundaryPtr - baseOffset;
				_restLength = 0;

				InitAccumulator(out acc);
				// With a filter, a group's rows are not contiguous: position baseOffset + i is
				// looked up in the filter column and the value at that row is folded one element
				// at a time. Without a filter, the group is one contiguous run starting at element
				// baseOffset - startOffset, passed in a single pointer call.
				if (hasFilter)
				{
					for (Int32 i = 0; i < _currentGroupLength && !_cancelled; i++)
						acc = Accumulate(acc, valuesPtr + longFilterOidsPtr[baseOffset + i], 1L);
				}
				else
					acc = Accumulate(acc, valuesPtr + (baseOffset - startOffset), _currentGroupLength);

				*resultPtr++ = ResultAccumulator(acc);
				// Making this group's end the next group's start is what turns the cumulative
				// boundaries into lengths; without this step every later length would be measured
				// from the first start.
				baseOffset = *groupBoundaryPtr;
			}

			// Count is set to the full range length even when _cancelled ended the loop early, in
			// which case the trailing slots were not written by this call.
			_resultColumn.Count = resultRange.Length;
		}

		/// <summary>
		/// Buffered paths pass the slice array[start] through array[start + length - 1] for one
		/// group or chunk. This base version ignores it and returns acc unchanged, so without an
		/// override each result is the InitAccumulator value.
		/// </summary>
		internal virtual Single Accumulate(Single acc, Int64[] array, Int32 start, Int32 length)
		{
			return acc;
		}

		/// <summary>
		/// Raw-memory hook: length is Int64 so a whole unfiltered range fits in one call, while
		/// filtered paths pass length 1 per element. The base version returns acc unchanged.
		/// </summary>
		internal virtual unsafe Single Accumulate(Single acc, Int64* ptr, Int64 length)
		{
			return acc;
		}

		/// <summary>
		/// Folds the whole selection into one aggregate. Both columns are opened for access before
		/// any pointer is taken and closed in reverse order after the single write.
		/// </summary>
		private unsafe void AccumulateColumn(Int64[] valueBlock, Single[] result)
		{
			Single acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite();
			sourceColumn.BeginRead();
			// The whole source count becomes the group length, so the column is treated as one
			// group even when a filter narrows the rows actually folded.
			_currentGroupLength = sourceColumn.Count;
			_restLength = 0;

			// Filtered: each filter entry is a source row index, folded in filter order, and
			// _range is not consulted. Unfiltered: _range.Length contiguous elements starting at
			// _range.StartPosition - startOffset; for example, StartPosition 100 and startOffset
			// 40 start at element 60.
			if (_filterOids != null)
			{
				Int64* longFilterOidsPtr = (Int64*)_filterOids.PtrRead;
				Int64* ptr2 = (Int64*)sourceColumn.PtrRead;
				for (Int64 i = 0; i < _filterOids.Count && !_cancelled; i++)
					acc = Accumulate(acc, ptr2 + longFilterOidsPtr[i], 1L);
			}
			else
				acc = Accumulate(acc, (Int64*)sourceColumn.PtrRead + (_range.StartPosition - startOffset), _range.Length);

			// The single result always lands at index 0 of the result column.
			_resultColumn.Write(0, ResultAccumulator(acc));

			sourceColumn.EndRead();
			_resultColumn.EndWrite();
		}

		/// <summary>
		/// Folds the group at _currentGroupIndex through a managed buffer in chunks, so a group
		/// larger than the buffer can still be handled. Neither _currentGroupLength nor baseOffset
		/// is set before the loop, so both must already describe this group. Afterwards baseOffset
		/// and _currentGroupIndex move on to the next group.
		/// </summary>
		private void AccumulateBlockRandom(Int64[] valueBlock, Single[] result)
		{
			Single accum;
			InitAccumulator(out accum);

			// accumulate the values
			Int64 i = 0;
			while (i < _currentGroupLength && !_cancelled)
			{
				// Each chunk holds at most 100000 elements, so valueBlock needs at least min(group
				// length, 100000) slots. A group of 250000 is read as 100000, 100000 and 50000.
				// The cap keeps the Int32 cast in range.
				Int32 numberOfElementsToTransfer = (Int32)Math.Min(_currentGroupLength - i, 100000L);
				// The filter column goes straight to ReadArray, so filtered and unfiltered reads
				// share this call. The read position advances by i for each chunk and is shifted
				// by startOffset, as in the other reads.
				sourceColumn.ReadArray(_filterOids, baseOffset + i - startOffset, valueBlock, numberOfElementsToTransfer);
				// Every chunk overwrites the buffer from index 0, so only the accumulator carries
				// state from one chunk to the next.
				accum = Accumulate(accum, valueBlock, 0, numberOfElementsToTransfer);
				i += numberOfElementsToTransfer;
			}

			// The value is stored even if cancellation stopped the chunk loop partway, in which
			// case it reflects only the chunks already read.
			result[_currentGroupIndex] = ResultAccumulator(accum);
			baseOffset = positionBuffer[_currentGroupIndex];
			_currentGroupIndex++;
		}

		/// <summary>
		/// Reads the values of every group from _currentGroupIndex through the end index returned
		/// by FindEndIndex in a single ReadArray, then folds each group from its own slice. For
		/// example, with baseOffset 10, positionBuffer[2] = 14, positionBuffer[3] = 20 and
		/// _currentGroupIndex 2 with end 3, it reads 10 values; group 2 uses slice 0–3 and group 3
		/// uses slice 4–9.
		/// </summary>
		private void AccumulateBlock(Int64[] valueBlock, Int32 startIndex, Single[] results)
		{
			Int32 end = FindEndIndex(startIndex);
			// Total span from the current start to the last boundary in the block; it is cast to
			// Int32 for the read, so it must fit in valueBlock.
			Int64 currentGroupLength = positionBuffer[end] - baseOffset;
			sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, valueBlock, (Int32)currentGroupLength);

			// Offset in the buffer where the current group's slice begins, which is the sum of the
			// lengths already folded in this block.
			Int64 valuesProcessed = 0;

			while (_currentGroupIndex <= end && !_cancelled)
			{
				// Because baseOffset is moved to each boundary below, this difference is exactly
				// the gap since the previous boundary.
				_currentGroupLength = positionBuffer[_currentGroupIndex] - baseOffset;
				_restLength = 0;

				Single sum;
				InitAccumulator(out sum);
				sum = Accumulate(sum, valueBlock, (Int32)valuesProcessed, (Int32)_currentGroupLength);
				valuesProcessed += _currentGroupLength;

				// Results are indexed by the global group index, not by position within this
				// block.
				results[_currentGroupIndex] = ResultAccumulator(sum);
				baseOffset = positionBuffer[_currentGroupIndex];
				_currentGroupIndex++;
			}
		}

		/// <summary>
		/// Int32 version of the forward pass. Adding n to an Int32* advances 4n bytes, so boundary
		/// and filter offsets are counted in elements, not bytes.
		/// </summary>
		private unsafe void AccumulateForward(ColumnImpl valueColumn, Int32[] valueBlock, Single[] result)
		{
			bool hasFilter = _filterOids != null;
			Int64* longFilterOidsPtr = hasFilter ? (Int64*)_filterOids.PtrRead : (Int64*)0;
			// Boundaries are Int64 positions for every value type; only the source element type
			// changes between overloads.
			Int64* lastBoundaryPtr = (Int64*)valueColumn.PtrRead + resultRange.EndPosition + 1;
			Single* resultPtr = (Single*)_resultColumn.PtrRead;
			Single acc;
			Int32* valuesPtr = (Int32*)sourceColumn.PtrRead;

			for (Int64* groupBoundaryPtr = (Int64*)valueColumn.PtrRead + resultRange.StartPosition;
				groupBoundaryPtr < lastBoundaryPtr && !_cancelled; groupBoundaryPtr++)
			{
				// The length is measured from baseOffset before that field advances at the end of
				// the iteration.
				_currentGroupLength = *groupBoundaryPtr - baseOffset;
				_restLength = 0;

				InitAccumulator(out acc);
				if (hasFilter)
				{
					for (Int32 i = 0; i < _currentGroupLength && !_cancelled; i++)
						acc = Accumulate(acc, valuesPtr + longFilterOidsPtr[baseOffset + i], 1L);
				}
				else
					acc = Accumulate(acc, valuesPtr + (baseOffset - startOffset), _currentGroupLength);

				*resultPtr++ = ResultAccumulator(acc);
				// Leaves baseOffset at this group's end, ready for the next boundary or a later
				// call.
				baseOffset = *groupBoundaryPtr;
			}

			_resultColumn.Count = resultRange.Length;
		}

		/// <summary>
		/// Int32 array hook; the base returns acc unchanged.
		/// </summary>
		internal virtual Single Accumulate(Single acc, Int32[] array, Int32 start, Int32 length)
		{
			return acc;
		}

		/// <summary>
		/// Int32 pointer hook; the base returns acc unchanged.
		/// </summary>
		internal virtual unsafe Single Accumulate(Single acc, Int32* ptr, Int64 length)
		{
			return acc;
		}

		/// <summary>
		/// Single-result fold over Int32 values, written to index 0 between the paired begin and
		/// end calls.
		/// </summary>
		private unsafe void AccumulateColumn(Int32[] valueBlock, Single[] result)
		{
			Single acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite();
			sourceColumn.BeginRead();
			_currentGroupLength = sourceColumn.Count;
			_restLength = 0;

			if (_filterOids != null)
			{
				Int64* longFilterOidsPtr = (Int64*)_filterOids.PtrRead;
				Int32* ptr2 = (Int32*)sourceColumn.PtrRead;
				// Visits filter entries in stored order; a row index that appears twice is folded
				// twice.
				for (Int64 i = 0; i < _filterOids.Count && !_cancelled; i++)
					acc = Accumulate(acc, ptr2 + longFilterOidsPtr[i], 1L);
			}
			else
				acc = Accumulate(acc, (Int32*)sourceColumn.PtrRead + (_range.StartPosition - startOffset), _range.Length);

			_resultColumn.Write(0, ResultAccumulator(acc));

			sourceColumn.EndRead();
			_resultColumn.EndWrite();
		}

		/// <summary>
		/// Chunked fold of one Int32 group, with the same preconditions on _currentGroupLength and
		/// baseOffset as the other element types.
		/// </summary>
		private void AccumulateBlockRandom(Int32[] valueBlock, Single[] result)
		{
			Single accum;
			InitAccumulator(out accum);

			// accumulate the values
			Int64 i = 0;
			while (i < _currentGroupLength && !_cancelled)
			{
				// Ends at 100000 or at the group's remaining size, whichever is smaller; an empty
				// group skips the loop and stores the initial accumulator.
				Int32 numberOfElementsToTransfer = (Int32)Math.Min(_currentGroupLength - i, 100000L);
				sourceColumn.ReadArray(_filterOids, baseOffset + i - startOffset, valueBlock, numberOfElementsToTransfer);
				accum = Accumulate(accum, valueBlock, 0, numberOfElementsToTransfer);
				i += numberOfElementsToTransfer;
			}

			result[_currentGroupIndex] = ResultAccumulator(accum);
			baseOffset = positionBuffer[_currentGroupIndex];
			_currentGroupIndex++;
		}

		/// <summary>
		/// Block read for Int32 values; valueBlock must hold the span of every group up to the end
		/// index.
		/// </summary>
		private void AccumulateBlock(Int32[] valueBlock, Int32 startIndex, Single[] results)
		{
			Int32 end = FindEndIndex(startIndex);
			Int64 currentGroupLength = positionBuffer[end] - baseOffset;
			sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, valueBlock, (Int32)currentGroupLength);

			Int64 valuesProcessed = 0;

			while (_currentGroupIndex <= end && !_cancelled)
			{
				_currentGroupLength = positionBuffer[_currentGroupIndex] - baseOffset;
				_restLength = 0;

				Single sum;
				InitAccumulator(out sum);
				// The slice starts at valuesProcessed, so the groups must be taken in order for
				// the offsets to line up.
				sum = Accumulate(sum, valueBlock, (Int32)valuesProcessed, (Int32)_currentGroupLength);
				valuesProcessed += _currentGroupLength;

				results[_currentGroupIndex] = ResultAccumulator(sum);
				baseOffset = positionBuffer[_currentGroupIndex];
				_currentGroupIndex++;
			}
		}

		/// <summary>
		/// Int16 version of the forward pass; each pointer step advances 2 bytes.
		/// </summary>
		private unsafe void AccumulateForward(ColumnImpl valueColumn, Int16[] valueBlock, Single[] result)
		{
			bool hasFilter = _filterOids != null;
			Int64* longFilterOidsPtr = hasFilter ? (Int64*)_filterOids.PtrRead : (Int64*)0;
			Int64* lastBoundaryPtr = (Int64*)valueColumn.PtrRead + resultRange.EndPosition + 1;
			Single* resultPtr = (Single*)_resultColumn.PtrRead;
			Single acc;
			// The source is read as 16-bit values while the accumulator and results stay Single.
			Int16* valuesPtr = (Int16*)sourceColumn.PtrRead;

			for (Int64* groupBoundaryPtr = (Int64*)valueColumn.PtrRead + resultRange.StartPosition;
				groupBoundaryPtr < lastBoundaryPtr && !_cancelled; groupBoundaryPtr++)
			{
				_currentGroupLength = *groupBoundaryPtr - baseOffset;
				_restLength = 0;

				InitAccumulator(out acc);
				if (hasFilter)
				{
					for (Int32 i = 0; i < _currentGroupLength && !_cancelled; i++)
						acc = Accumulate(acc, valuesPtr + longFilterOidsPtr[baseOffset + i], 1L);
				}
				else
					acc = Accumulate(acc, valuesPtr + (baseOffset - startOffset), _currentGroupLength);

				*resultPtr++ = ResultAccumulator(acc);
				// Advances baseOffset so the next boundary yields the next group's length.
				baseOffset = *groupBoundaryPtr;
			}

			_resultColumn.Count = resultRange.Length;
		}

		/// <summary>
		/// Int16 array hook; the base returns acc unchanged.
		/// </summary>
		internal virtual Single Accumulate(Single acc, Int16[] array, Int32 start, Int32 length)
		{
			return acc;
		}

		/// <summary>
		/// Int16 pointer hook; the base returns acc unchanged.
		/// </summary>
		internal virtual unsafe Single Accumulate(Single acc, Int16* ptr, Int64 length)
		{
			return acc;
		}

		/// <summary>
		/// Whole-selection fold over Int16 values into a single result at index 0.
		/// </summary>
		private unsafe void AccumulateColumn(Int16[] valueBlock, Single[] result)
		{
			Single acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite();
			sourceColumn.BeginRead();
			_currentGroupLength = sourceColumn.Count;
			_restLength = 0;

			if (_filterOids != null)
			{
				Int64* longFilterOidsPtr = (Int64*)_filterOids.PtrRead;
				Int16* ptr2 = (Int16*)sourceColumn.PtrRead;
				for (Int64 i = 0; i < _filterOids.Count && !_cancelled; i++)
					acc = Accumulate(acc, ptr2 + longFilterOidsPtr[i], 1L);
			}
			else
				acc = Accumulate(acc, (Int16*)sourceColumn.PtrRead + (_range.StartPosition - startOffset), _range.Length);

			_resultColumn.Write(0, ResultAccumulator(acc));

			sourceColumn.EndRead();
			_resultColumn.EndWrite();
		}

		/// <summary>
		/// Chunked fold of one Int16 group; it stores the result and moves _currentGroupIndex
		/// forward by one.
		/// </summary>
		private void AccumulateBlockRandom(Int16[] valueBlock, Single[] result)
		{
			Single accum;
			InitAccumulator(out accum);

			// accumulate the values
			Int64 i = 0;
			while (i < _currentGroupLength && !_cancelled)
			{
				Int32 numberOfElementsToTransfer = (Int32)Math.Min(_currentGroupLength - i, 100000L);
				sourceColumn.ReadArray(_filterOids, baseOffset + i - startOffset, valueBlock, numberOfElementsToTransfer);
				accum = Accumulate(accum, valueBlock, 0, numberOfElementsToTransfer);
				i += numberOfElementsToTransfer;
			}

			result[_currentGroupIndex] = ResultAccumulator(accum);
			baseOffset = positionBuffer[_currentGroupIndex];
			_currentGroupIndex++;
		}

		/// <summary>
		/// Block read for Int16 values, sliced per group by running offset.
		/// </summary>
		private void AccumulateBlock(Int16[] valueBlock, Int32 startIndex, Single[] results)
		{
			Int32 end = FindEndIndex(startIndex);
			Int64 currentGroupLength = positionBuffer[end] - baseOffset;
			sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, valueBlock, (Int32)currentGroupLength);

			Int64 valuesProcessed = 0;

			while (_currentGroupIndex <= end && !_cancelled)
			{
				_currentGroupLength = positionBuffer[_currentGroupIndex] - baseOffset;
				_restLength = 0;

				Single sum;
				InitAccumulator(out sum);
				sum = Accumulate(sum, valueBlock, (Int32)valuesProcessed, (Int32)_currentGroupLength);
				valuesProcessed += _currentGroupLength;

				results[_currentGroupIndex] = ResultAccumulator(sum);
				baseOffset = positionBuffer[_currentGroupIndex];
				_currentGroupIndex++;
			}
		}

		/// <summary>
		/// SByte version of the forward pass; values are signed 8-bit, one byte per pointer step.
		/// </summary>
		private unsafe void AccumulateForward(ColumnImpl valueColumn, SByte[] valueBlock, Single[] result)
		{
			bool hasFilter = _filterOids != null;
			Int64* longFilterOidsPtr = hasFilter ? (Int64*)_filterOids.PtrRead : (Int64*)0;
			Int64* lastBoundaryPtr = (Int64*)valueColumn.PtrRead + resultRange.EndPosition + 1;
			Single* resultPtr = (Single*)_resultColumn.PtrRead;
			Single acc;
			SByte* valuesPtr = (SByte*)sourceColumn.PtrRead;

			for (Int64* groupBoundaryPtr = (Int64*)valueColumn.PtrRead + resultRange.StartPosition;
				groupBoundaryPtr < lastBoundaryPtr && !_cancelled; groupBoundaryPtr++)
			{
				// A boundary equal to baseOffset gives length 0, so the group is stored with its
				// initial accumulator.
				_currentGroupLength = *groupBoundaryPtr - baseOffset;
				_restLength = 0;

				InitAccumulator(out acc);
				if (hasFilter)
				{
					for (Int32 i = 0; i < _currentGroupLength && !_cancelled; i++)
						acc = Accumulate(acc, valuesPtr + longFilterOidsPtr[baseOffset + i], 1L);
				}
				else
					acc = Accumulate(acc, valuesPtr + (baseOffset - startOffset), _currentGroupLength);

				*resultPtr++ = ResultAccumulator(acc);
				baseOffset = *groupBoundaryPtr;
			}

			_resultColumn.Count = resultRange.Length;
		}

		/// <summary>
		/// SByte array hook; the base returns acc unchanged.
		/// </summary>
		internal virtual Single Accumulate(Single acc, SByte[] array, Int32 start, Int32 length)
		{
			return acc;
		}

		/// <summary>
		/// SByte pointer hook; the base returns acc unchanged.
		/// </summary>
		internal virtual unsafe Single Accumulate(Single acc, SByte* ptr, Int64 length)
		{
			return acc;
		}

		/// <summary>
		/// Whole-selection fold over SByte values into index 0 of the result column.
		/// </summary>
		private unsafe void AccumulateColumn(SByte[] valueBlock, Single[] result)
		{
			Single acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite();
			sourceColumn.BeginRead();
			_currentGroupLength = sourceColumn.Count;
			_restLength = 0;

			if (_filterOids != null)
			{
				Int64* longFilterOidsPtr = (Int64*)_filterOids.PtrRead;
				SByte* ptr2 = (SByte*)sourceColumn.PtrRead;
				for (Int64 i = 0; i < _filterOids.Count && !_cancelled; i++)
					acc = Accumulate(acc, ptr2 + longFilterOidsPtr[i], 1L);
			}
			else
				acc = Accumulate(acc, (SByte*)sourceColumn.PtrRead + (_range.StartPosition - startOffset), _range.Length);

			_resultColumn.Write(0, ResultAccumulator(acc));

			sourceColumn.EndRead();
			_resultColumn.EndWrite();
		}

		/// <summary>
		/// Chunked fold of one SByte group, in chunks of at most 100000 elements.
		/// </summary>
		private void AccumulateBlockRandom(SByte[] valueBlock, Single[] result)
		{
			Single accum;
			InitAccumulator(out accum);

			// accumulate the values
			Int64 i = 0;
			while (i < _currentGroupLength && !_cancelled)
			{
				Int32 numberOfElementsToTransfer = (Int32)Math.Min(_currentGroupLength - i, 100000L);
				sourceColumn.ReadArray(_filterOids, baseOffset + i - startOffset, valueBlock, numberOfElementsToTransfer);
				accum = Accumulate(accum, valueBlock, 0, numberOfElementsToTransfer);
				i += numberOfElementsToTransfer;
			}

			result[_currentGroupIndex] = ResultAccumulator(accum);
			baseOffset = positionBuffer[_currentGroupIndex];
			_currentGroupIndex++;
		}

		/// <summary>
		/// Block read for SByte values; the loop runs from _currentGroupIndex through the end
		/// index.
		/// </summary>
		private void AccumulateBlock(SByte[] valueBlock, Int32 startIndex, Single[] results)
		{
			Int32 end = FindEndIndex(startIndex);
			Int64 currentGroupLength = positionBuffer[end] - baseOffset;
			sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, valueBlock, (Int32)currentGroupLength);

			Int64 valuesProcessed = 0;

			while (_currentGroupIndex <= end && !_cancelled)
			{
				_currentGroupLength = positionBuffer[_currentGroupIndex] - baseOffset;
				_restLength = 0;

				Single sum;
				InitAccumulator(out sum);
				sum = Accumulate(sum, valueBlock, (Int32)valuesProcessed, (Int32)_currentGroupLength);
				valuesProcessed += _currentGroupLength;

				results[_currentGroupIndex] = ResultAccumulator(sum);
				baseOffset = positionBuffer[_currentGroupIndex];
				_currentGroupIndex++;
			}
		}

		/// <summary>
		/// Byte version of the forward pass; values are unsigned 8-bit, one byte per pointer step.
		/// </summary>
		private unsafe void AccumulateForward(ColumnImpl valueColumn, Byte[] valueBlock, Single[] result)
		{
			bool hasFilter = _filterOids != null;
			Int64* longFilterOidsPtr = hasFilter ? (Int64*)_filterOids.PtrRead : (Int64*)0;
			Int64* lastBoundaryPtr = (Int64*)valueColumn.PtrRead + resultRange.EndPosition + 1;
			Single* resultPtr = (Single*)_resultColumn.PtrRead;
			Single acc;
			Byte* valuesPtr = (Byte*)sourceColumn.PtrRead;

			for (Int64* groupBoundaryPtr = (Int64*)valueColumn.PtrRead + resultRange.StartPosition;
				groupBoundaryPtr < lastBoundaryPtr && !_cancelled; groupBoundaryPtr++)
			{
				_currentGroupLength = *groupBoundaryPtr - baseOffset;
				_restLength = 0;

				InitAccumulator(out acc);
				if (hasFilter)
				{
					// Filtered lookup is by logical position baseOffset + i, and unlike the
					// unfiltered branch it is not shifted by startOffset.
					for (Int32 i = 0; i < _currentGroupLength && !_cancelled; i++)
						acc = Accumulate(acc, valuesPtr + longFilterOidsPtr[baseOffset + i], 1L);
				}
				else
					acc = Accumulate(acc, valuesPtr + (baseOffset - startOffset), _currentGroupLength);

				*resultPtr++ = ResultAccumulator(acc);
				baseOffset = *groupBoundaryPtr;
			}

			_resultColumn.Count = resultRange.Length;
		}

		/// <summary>
		/// Byte array hook; the base returns acc unchanged.
		/// </summary>
		internal virtual Single Accumulate(Single acc, Byte[] array, Int32 start, Int32 length)
		{
			return acc;
		}

		/// <summary>
		/// Byte pointer hook; the base returns acc unchanged.
		/// </summary>
		internal virtual unsafe Single Accumulate(Single acc, Byte* ptr, Int64 length)
		{
			return acc;
		}

		/// <summary>
		/// Whole-selection fold over Byte values into a single result.
		/// </summary>
		private unsafe void AccumulateColumn(Byte[] valueBlock, Single[] result)
		{
			Single acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite();
			sourceColumn.BeginRead();
			_currentGroupLength = sourceColumn.Count;
			_restLength = 0;

			if (_filterOids != null)
			{
				Int64* longFilterOidsPtr = (Int64*)_filterOids.PtrRead;
				Byte* ptr2 = (Byte*)sourceColumn.PtrRead;
				for (Int64 i = 0; i < _filterOids.Count && !_cancelled; i++)
					acc = Accumulate(acc, ptr2 + longFilterOidsPtr[i], 1L);
			}
			else
				acc = Accumulate(acc, (Byte*)sourceColumn.PtrRead + (_range.StartPosition - startOffset), _range.Length);

			_resultColumn.Write(0, ResultAccumulator(acc));

			sourceColumn.EndRead();
			_resultColumn.EndWrite();
		}

		/// <summary>
		/// Chunked fold of one Byte group, reusing valueBlock for each chunk.
		/// </summary>
		private void AccumulateBlockRandom(Byte[] valueBlock, Single[] result)
		{
			Single accum;
			InitAccumulator(out accum);

			// accumulate the values
			Int64 i = 0;
			while (i < _currentGroupLength && !_cancelled)
			{
				Int32 numberOfElementsToTransfer = (Int32)Math.Min(_currentGroupLength - i, 100000L);
				sourceColumn.ReadArray(_filterOids, baseOffset + i - startOffset, valueBlock, numberOfElementsToTransfer);
				accum = Accumulate(accum, valueBlock, 0, numberOfElementsToTransfer);
				i += numberOfElementsToTransfer;
			}

			result[_currentGroupIndex] = ResultAccumulator(accum);
			baseOffset = positionBuffer[_currentGroupIndex];
			_currentGroupIndex++;
		}

		/// <summary>
		/// Block read for Byte values, followed by one fold per group.
		/// </summary>
		private void AccumulateBlock(Byte[] valueBlock, Int32 startIndex, Single[] results)
		{
			Int32 end = FindEndIndex(startIndex);
			Int64 currentGroupLength = positionBuffer[end] - baseOffset;
			sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, valueBlock, (Int32)currentGroupLength);

			Int64 valuesProcessed = 0;

			while (_currentGroupIndex <= end && !_cancelled)
			{
				_currentGroupLength = positionBuffer[_currentGroupIndex] - baseOffset;
				_restLength = 0;

				Single sum;
				InitAccumulator(out sum);
				sum = Accumulate(sum, valueBlock, (Int32)valuesProcessed, (Int32)_currentGroupLength);
				valuesProcessed += _currentGroupLength;

				results[_currentGroupIndex] = ResultAccumulator(sum);
				baseOffset = positionBuffer[_currentGroupIndex];
				_currentGroupIndex++;
			}
		}

		/// <summary>
		/// Char version of the forward pass; each element is a 2-byte UTF-16 code unit, read as a
		/// raw value.
		/// </summary>
		private unsafe void AccumulateForward(ColumnImpl valueColumn, Char[] valueBlock, Single[] result)
		{
			bool hasFilter = _filterOids != null;
			Int64* longFilterOidsPtr = hasFilter ? (Int64*)_filterOids.PtrRead : (Int64*)0;
			Int64* lastBoundaryPtr = (Int64*)valueColumn.PtrRead + resultRange.EndPosition + 1;
			Single* resultPtr = (Single*)_resultColumn.PtrRead;
			Single acc;
			Char* valuesPtr = (Char*)sourceColumn.PtrRead;

			for (Int64* groupBoundaryPtr = (Int64*)valueColumn.PtrRead + resultRange.StartPosition;
				groupBoundaryPtr < lastBoundaryPtr && !_cancelled; groupBoundaryPtr++)
			{
				_currentGroupLength = *groupBoundaryPtr - baseOffset;
				_restLength = 0;

				InitAccumulator(out acc);
				if (hasFilter)
				{
					for (Int32 i = 0; i < _currentGroupLength && !_cancelled; i++)
						acc = Accumulate(acc, valuesPtr + longFilterOidsPtr[baseOffset + i], 1L);
				}
				else
					acc = Accumulate(acc, valuesPtr + (baseOffset - startOffset), _currentGroupLength);

				*resultPtr++ = ResultAccumulator(acc);
				baseOffset = *groupBoundaryPtr;
			}

			_resultColumn.Count = resultRange.Length;
		}

		/// <summary>
		/// Char array hook; the base returns acc unchanged.
		/// </summary>
		internal virtual Single Accumulate(Single acc, Char[] array, Int32 start, Int32 length)
		{
			return acc;
		}

		/// <summary>
		/// Char pointer hook; the base returns acc unchanged.
		/// </summary>
		internal virtual unsafe Single Accumulate(Single acc, Char* ptr, Int64 length)
		{
			return acc;
		}

		/// <summary>
		/// Whole-selection fold over Char values into index 0.
		/// </summary>
		private unsafe void AccumulateColumn(Char[] valueBlock, Single[] result)
		{
			Single acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite();
			sourceColumn.BeginRead();
			_currentGroupLength = sourceColumn.Count;
			_restLength = 0;

			if (_filterOids != null)
			{
				Int64* longFilterOidsPtr = (Int64*)_filterOids.PtrRead;
				Char* ptr2 = (Char*)sourceColumn.PtrRead;
				for (Int64 i = 0; i < _filterOids.Count && !_cancelled; i++)
					acc = Accumulate(acc, ptr2 + longFilterOidsPtr[i], 1L);
			}
			else
				acc = Accumulate(acc, (Char*)sourceColumn.PtrRead + (_range.StartPosition - startOffset), _range.Length);

			_resultColumn.Write(0, ResultAccumulator(acc));

			sourceColumn.EndRead();
			_resultColumn.EndWrite();
		}

		/// <summary>
		/// Chunked fold of one Char group.
		/// </summary>
		private void AccumulateBlockRandom(Char[] valueBlock, Single[] result)
		{
			Single accum;
			InitAccumulator(out accum);

			// accumulate the values
			Int64 i = 0;
			while (i < _currentGroupLength && !_cancelled)
			{
				Int32 numberOfElementsToTransfer = (Int32)Math.Min(_currentGroupLength - i, 100000L);
				sourceColumn.ReadArray(_filterOids, baseOffset + i - startOffset, valueBlock, numberOfElementsToTransfer);
				accum = Accumulate(accum, valueBlock, 0, numberOfElementsToTransfer);
				i += numberOfElementsToTransfer;
			}

			result[_currentGroupIndex] = ResultAccumulator(accum);
			baseOffset = positionBuffer[_currentGroupIndex];
			_currentGroupIndex++;
		}

		/// <summary>
		/// Block read for Char values; groups are sliced in boundary order.
		/// </summary>
		private void AccumulateBlock(Char[] valueBlock, Int32 startIndex, Single[] results)
		{
			Int32 end = FindEndIndex(startIndex);
			Int64 currentGroupLength = positionBuffer[end] - baseOffset;
			sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, valueBlock, (Int32)currentGroupLength);

			Int64 valuesProcessed = 0;

			while (_currentGroupIndex <= end && !_cancelled)
			{
				_currentGroupLength = positionBuffer[_currentGroupIndex] - baseOffset;
				_restLength = 0;

				Single sum;
				InitAccumulator(out sum);
				sum = Accumulate(sum, valueBlock, (Int32)valuesProcessed, (Int32)_currentGroupLength);
				valuesProcessed += _currentGroupLength;

				results[_currentGroupIndex] = ResultAccumulator(sum);
				baseOffset = positionBuffer[_currentGroupIndex];
				_currentGroupIndex++;
			}
		}

		/// <summary>
		/// Double version of the forward pass; each pointer step advances 8 bytes. Values are
		/// Double, but the accumulator and stored results are Single.
		/// </summary>
		private unsafe void AccumulateForward(ColumnImpl valueColumn, Double[] valueBlock, Single[] result)
		{
			bool hasFilter = _filterOids != null;
			Int64* longFilterOidsPtr = hasFilter ? (Int64*)_filterOids.PtrRead : (Int64*)0;
			Int64* lastBoundaryPtr = (Int64*)valueColumn.PtrRead + resultRange.EndPosition + 1;
			Single* resultPtr = (Single*)_resultColumn.PtrRead;
			Single acc;
			Double* valuesPtr = (Double*)sourceColumn.PtrRead;

			for (Int64* groupBoundaryPtr = (Int64*)valueColumn.PtrRead + resultRange.StartPosition;
				groupBoundaryPtr < lastBoundaryPtr && !_cancelled; groupBoundaryPtr++)
			{
				_currentGroupLength = *groupBoundaryPtr - baseOffset;
				_restLength = 0;

				InitAccumulator(out acc);
				if (hasFilter)
				{
					for (Int32 i = 0; i < _currentGroupLength && !_cancelled; i++)
						acc = Accumulate(acc, valuesPtr + longFilterOidsPtr[baseOffset + i], 1L);
				}
				else
					acc = Accumulate(acc, valuesPtr + (baseOffset - startOffset), _currentGroupLength);

				*resultPtr++ = ResultAccumulator(acc);
				// Advances baseOffset to this group's end.
				baseOffset = *groupBoundaryPtr;
			}

			_resultColumn.Count = resultRange.Length;
		}

		/// <summary>
		/// Double array hook; the base returns acc unchanged.
		/// </summary>
		internal virtual Single Accumulate(Single acc, Double[] array, Int32 start, Int32 length)
		{
			return acc;
		}

		/// <summary>
		/// Double pointer hook; the base returns acc unchanged.
		/// </summary>
		internal virtual unsafe Single Accumulate(Single acc, Double* ptr, Int64 length)
		{
			return acc;
		}

		/// <summary>
		/// Whole-selection fold over Double values into one Single result.
		/// </summary>
		private unsafe void AccumulateColumn(Double[] valueBlock, Single[] result)
		{
			Single acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite();
			sourceColumn.BeginRead();
			_currentGroupLength = sourceColumn.Count;
			_restLength = 0;

			if (_filterOids != null)
			{
				Int64* longFilterOidsPtr = (Int64*)_filterOids.PtrRead;
				Double* ptr2 = (Double*)sourceColumn.PtrRead;
				for (Int64 i = 0; i < _filterOids.Count && !_cancelled; i++)
					acc = Accumulate(acc, ptr2 + longFilterOidsPtr[i], 1L);
			}
			else
				acc = Accumulate(acc, (Double*)sourceColumn.PtrRead + (_range.StartPosition - startOffset), _range.Length);

			_resultColumn.Write(0, ResultAccumulator(acc));

			sourceColumn.EndRead();
			_resultColumn.EndWrite();
		}

		/// <summary>
		/// Chunked fold of one Double group.
		/// </summary>
		private void AccumulateBlockRandom(Double[] valueBlock, Single[] result)
		{
			Single accum;
			InitAccumulator(out accum);

			// accumulate the values
			Int64 i = 0;
			while (i < _currentGroupLength && !_cancelled)
			{
				Int32 numberOfElementsToTransfer = (Int32)Math.Min(_currentGroupLength - i, 100000L);
				sourceColumn.ReadArray(_filterOids, baseOffset + i - startOffset, valueBlock, numberOfElementsToTransfer);
				accum = Accumulate(accum, valueBlock, 0, numberOfElementsToTransfer);
				i += numberOfElementsToTransfer;
			}

			result[_currentGroupIndex] = ResultAccumulator(accum);
			baseOffset = positionBuffer[_currentGroupIndex];
			_currentGroupIndex++;
		}

		/// <summary>
		/// Block read for Double values, then a per-group fold into results.
		/// </summary>
		private void AccumulateBlock(Double[] valueBlock, Int32 startIndex, Single[] results)
		{
			Int32 end = FindEndIndex(startIndex);
			Int64 currentGroupLength = positionBuffer[end] - baseOffset;
			sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, valueBlock, (Int32)currentGroupLength);

			Int64 valuesProcessed = 0;

			while (_currentGroupIndex <= end && !_cancelled)
			{
				_currentGroupLength = positionBuffer[_currentGroupIndex] - baseOffset;
				_restLength = 0;

				Single sum;
				InitAccumulator(out sum);
				sum = Accumulate(sum, valueBlock, (Int32)valuesProcessed, (Int32)_currentGroupLength);
				valuesProcessed += _currentGroupLength;

				results[_currentGroupIndex] = ResultAccumulator(sum);
				baseOffset = positionBuffer[_currentGroupIndex];
				_currentGroupIndex++;
			}
		}

		/// <summary>
		/// Single version of the forward pass, where source, accumulator and result share one type.
		/// </summary>
		private unsafe void AccumulateForward(ColumnImpl valueColumn, Single[] valueBlock, Single[] result)
		{
			bool hasFilter = _filterOids != null;
			Int64* longFilterOidsPtr = hasFilter ? (Int64*)_filterOids.PtrRead : (Int64*)0;
			Int64* lastBoundaryPtr = (Int64*)valueColumn.PtrRead + resultRange.EndPosition + 1;
			Single* resultPtr = (Single*)_resultColumn.PtrRead;
			Single acc;
			Single* valuesPtr = (Single*)sourceColumn.PtrRead;

			for (Int64* groupBoundaryPtr = (Int64*)valueColumn.PtrRead + resultRange.StartPosition;
				groupBoundaryPtr < lastBoundaryPtr && !_cancelled; groupBoundaryPtr++)
			{
				_currentGroupLength = *groupBoundaryPtr - baseOffset;
				_restLength = 0;

				InitAccumulator(out acc);
				if (hasFilter)
				{
					for (Int32 i = 0; i < _currentGroupLength && !_cancelled; i++)
						acc = Accumulate(acc, valuesPtr + longFilterOidsPtr[baseOffset + i], 1L);
				}
				else
					acc = Accumulate(acc, valuesPtr + (baseOffset - startOffset), _currentGroupLength);

				*resultPtr++ = ResultAccumulator(acc);
				baseOffset = *groupBoundaryPtr;
			}

			_resultColumn.Count = resultRange.Length;
		}

		/// <summary>
		/// Single array hook; the base returns acc unchanged.
		/// </summary>
		internal virtual Single Accumulate(Single acc, Single[] array, Int32 start, Int32 length)
		{
			return acc;
		}

		/// <summary>
		/// Single pointer hook; the base returns acc unchanged.
		/// </summary>
		internal virtual unsafe Single Accumulate(Single acc, Single* ptr, Int64 length)
		{
			return acc;
		}

		/// <summary>
		/// Whole-selection fold over Single values into index 0.
		/// </summary>
		private unsafe void AccumulateColumn(Single[] valueBlock, Single[] result)
		{
			Single acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite();
			sourceColumn.BeginRead();
			_currentGroupLength = sourceColumn.Count;
			_restLength = 0;

			if (_filterOids != null)
			{
				Int64* longFilterOidsPtr = (Int64*)_filterOids.PtrRead;
				Single* ptr2 = (Single*)sourceColumn.PtrRead;
				for (Int64 i = 0; i < _filterOids.Count && !_cancelled; i++)
					acc = Accumulate(acc, ptr2 + longFilterOidsPtr[i], 1L);
			}
			else
				acc = Accumulate(acc, (Single*)sourceColumn.PtrRead + (_range.StartPosition - startOffset), _range.Length);

			_resultColumn.Write(0, ResultAccumulator(acc));

			sourceColumn.EndRead();
			_resultColumn.EndWrite();
		}

		/// <summary>
		/// Chunked fold of one Single group.
		/// </summary>
		private void AccumulateBlockRandom(Single[] valueBlock, Single[] result)
		{
			Single accum;
			InitAccumulator(out accum);

			// accumulate the values
			Int64 i = 0;
			while (i < _currentGroupLength && !_cancelled)
			{
				Int32 numberOfElementsToTransfer = (Int32)Math.Min(_currentGroupLength - i, 100000L);
				sourceColumn.ReadArray(_filterOids, baseOffset + i - startOffset, valueBlock, numberOfElementsToTransfer);
				accum = Accumulate(accum, valueBlock, 0, numberOfElementsToTransfer);
				i += numberOfElementsToTransfer;
			}

			result[_currentGroupIndex] = ResultAccumulator(accum);
			baseOffset = positionBuffer[_currentGroupIndex];
			_currentGroupIndex++;
		}

		/// <summary>
		/// Block read for Single values, folded group by group.
		/// </summary>
		private void AccumulateBlock(Single[] valueBlock, Int32 startIndex, Single[] results)
		{
			Int32 end = FindEndIndex(startIndex);
			Int64 currentGroupLength = positionBuffer[end] - baseOffset;
			sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, valueBlock, (Int32)currentGroupLength);

			Int64 valuesProcessed = 0;

			while (_currentGroupIndex <= end && !_cancelled)
			{
				_currentGroupLength = positionBuffer[_currentGroupIndex] - baseOffset;
				_restLength = 0;

				Single sum;
				InitAccumulator(out sum);
				sum = Accumulate(sum, valueBlock, (Int32)valuesProcessed, (Int32)_currentGroupLength);
				valuesProcessed += _currentGroupLength;

				results[_currentGroupIndex] = ResultAccumulator(sum);
				baseOffset = positionBuffer[_currentGroupIndex];
				_currentGroupIndex++;
			}
		}

		/// <summary>
		/// Decimal version of the forward pass; each Decimal is 16 bytes, so one pointer step
		/// advances 16 bytes.
		/// </summary>
		private unsafe void AccumulateForward(ColumnImpl valueColumn, Decimal[] valueBlock, Single[] result)
		{
			bool hasFilter = _filterOids != null;
			Int64* longFilterOidsPtr = hasFilter ? (Int64*)_filterOids.PtrRead : (Int64*)0;
			Int64* lastBoundaryPtr = (Int64*)valueColumn.PtrRead + resultRange.EndPosition + 1;
			Single* resultPtr = (Single*)_resultColumn.PtrRead;
			Single acc;
			Decimal* valuesPtr = (Decimal*)sourceColumn.PtrRead;

			for (Int64* groupBoundaryPtr = (Int64*)valueColumn.PtrRead + resultRange.StartPosition;
				groupBoundaryPtr < lastBoundaryPtr && !_cancelled; groupBoundaryPtr++)
			{
				_currentGroupLength = *groupBoundaryPtr - baseOffset;
				_restLength = 0;

				InitAccumulator(out acc);
				if (hasFilter)
				{
					for (Int32 i = 0; i < _currentGroupLength && !_cancelled; i++)
						acc = Accumulate(acc, valuesPtr + longFilterOidsPtr[baseOffset + i], 1L);
				}
				else
					acc = Accumulate(acc, valuesPtr + (baseOffset - startOffset), _currentGroupLength);

				*resultPtr++ = ResultAccumulator(acc);
				// Makes this group's end the next group's start.
				baseOffset = *groupBoundaryPtr;
			}

			// Count is set to resultRange.Length here as well.
			_resultColumn.Count = resultRange.Length;
		}

		/// <summary>
		/// Decimal array hook; the base returns acc unchanged.
		/// </summary>
		internal virtual Single Accumulate(Single acc, Decimal[] array, Int32 start, Int32 length)
		{
			return acc;
		}

		/// <summary>
		/// Decimal pointer hook; the base returns acc unchanged.
		/// </summary>
		internal virtual unsafe Single Accumulate(Single acc, Decimal* ptr, Int64 length)
		{
			return acc;
		}
	}
}
