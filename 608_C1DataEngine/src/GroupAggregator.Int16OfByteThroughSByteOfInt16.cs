/*
 * Aggregates grouped source values into one result per group: short results for sbyte, byte, char,
 * double, float and decimal sources, and sbyte results for long, int and short sources. Each
 * source type uses up to four strategies. Column walks a column of group end positions with raw
 * pointers. Pointer folds a whole range into one value. Chunked folds one group in batches.
 * ByIndex reads several groups in one batch and then splits them at positionBuffer ends. All of
 * them share baseOffset (absolute start of the current group), startOffset (subtracted to get a
 * position inside the source), _tableGroupIndex, _iterationLength, _missingCountInGroup and
 * _cancelled. Every group runs InitAccumulator, then the virtual Accumulate, then
 * ResultAccumulator, in that order.
 */
using System;

namespace C1.DataEngine
{
	internal partial class GroupAggregator : BaseGroupOperation
	{
		#region Aggregation procedures

		// SByte.

		void AggregateSByteByIndex(sbyte[] arrayRead, int level, short[] resultArray)
		{
			// FindEndIndex(level) gives the last group index covered by this call, inclusive.
			// positionBuffer holds each group's exclusive end position, so the span from
			// baseOffset to that group's end is read in one batch.
			int tableIndexEnd = FindEndIndex(level);
			long remainingCount = positionBuffer[tableIndexEnd] - baseOffset;
			// startOffset is subtracted so the absolute baseOffset becomes a position within
			// sourceColumn. arrayRead must hold at least remainingCount values, and that count is
			// narrowed to int.
			sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, arrayRead, (int)remainingCount);

			// arrayPos marks where the current group's values begin inside arrayRead. Example:
			// baseOffset 10, _tableGroupIndex 3, tableIndexEnd 4, positionBuffer[3] 14 and
			// positionBuffer[4] 20 read 10 values. Group 3 then covers arrayRead[0..4) and group 4
			// covers [4..10), and the call ends with baseOffset 20 and _tableGroupIndex 5.
			long arrayPos = 0;
			// Cancellation is checked between groups, leaving _tableGroupIndex at the first group
			// not written and baseOffset at that group's start.
			while (_tableGroupIndex <= tableIndexEnd && !_cancelled)
			{
				// A group's length is its end minus the current start. ResultAccumulator reads
				// _iterationLength and the zeroed _missingCountInGroup to decide whether the whole
				// group was missing.
				_iterationLength = positionBuffer[_tableGroupIndex] - baseOffset;
				_missingCountInGroup = 0;
				short result;
				InitAccumulator(out result);
				result = Accumulate(result, arrayRead, (int)arrayPos, (int)_iterationLength);
				arrayPos += _iterationLength;
				// The result goes to the group's own index, not to a slot relative to this call,
				// so resultArray must be sized for every group.
				resultArray[_tableGroupIndex] = ResultAccumulator(result);
				// The new baseOffset must be taken only after the length above is computed,
				// because this group's end becomes the next group's start.
				baseOffset = positionBuffer[_tableGroupIndex];
				_tableGroupIndex++;
			}
		}

		// Byte.

		unsafe void AggregateByteColumn(ColumnImpl columnIndexes, byte[] arrayRead, short[] resultArray)
		{
			// A non-null _filterOids switches every group to indirect reads. Each filter entry is
			// an element index into the source data, and values are accumulated one at a time.
			bool sorted = _filterOids != null;
			long* _filterDataPtr = sorted ? (long*)_filterOids.PtrRead : null;
			// columnIndexes stores one 8-byte end position per group, and indexEnd points one
			// entry past resultRange.EndPosition, so EndPosition is inclusive. Example:
			// StartPosition 2 and EndPosition 4 visit entries 2, 3 and 4.
			long* indexEnd = (long*)(columnIndexes.PtrRead + resultRange.EndPosition * 8 + 8);
			// Results are written in order from the start of _resultColumn, so slot 0 holds the
			// group at resultRange.StartPosition.
			short* resultPtr = (short*)_resultColumn.PtrRead;
			short result;
			// Byte data needs no scaling because one element is one byte of PtrRead. Unlike the
			// Pointer variant, this method makes no BeginRead or BeginWrite call around its
			// pointer use.
			byte* readData = sourceColumn.PtrRead;
			long* groupIndexPtr = (long*)(columnIndexes.PtrRead + resultRange.StartPosition * 8);

			// _cancelled is tested per group, and per element in the filtered path. A cancel
			// therefore leaves baseOffset at the start of the first group whose result was not
			// stored.
			while (groupIndexPtr < indexEnd && !_cancelled)
			{
				// The group end read from columnIndexes minus the current start gives this group's
				// element count.
				_iterationLength = *groupIndexPtr - baseOffset;
				_missingCountInGroup = 0;
				InitAccumulator(out result);

				if (sorted)
				{
					for (int i = 0; i < _iterationLength && !_cancelled; i++)
					{
						// Filter entry baseOffset + i is taken at the absolute group position,
						// without subtracting startOffset. Its value is used as the element offset
						// from the start of readData.
						result = Accumulate(result, readData + *(long*)(_filterDataPtr + baseOffset + i), 1);
					}
				}
				else
				{
					// Without a filter, the group is one contiguous run starting baseOffset -
					// startOffset elements into the source, passed with its full long length in
					// one call.
					result = Accumulate(result, readData + baseOffset - startOffset, _iterationLength);
				}

				*resultPtr = ResultAccumulator(result);
				// Moving the pointer gives the next group the next result slot.
				resultPtr++;

				// This group's end becomes the next group's start, matching how the length is
				// computed at the top of the loop.
				baseOffset = *groupIndexPtr;
				groupIndexPtr++;
			}

			// Count is set from resultRange.Length after the loop, whether or not cancellation
			// stopped it early.
			_resultColumn.Count = resultRange.Length;
		}

		/// <summary>
        /// Must be overridden.
        /// </summary>
        /// <param name="current">Current accumulated value.</param>
        /// <param name="array">Value array to be accumulated.</param>
        /// <param name="index">Starting position in array.</param>
        /// <param name="length">Length to be accumulated starting from index.</param>
		internal virtual short Accumulate(short current, byte[] array, int index, int length)
		{
			// The base returns current unchanged, so without an override every group keeps its
			// InitAccumulator value. An override must consume length values starting at index.
			return current;
		}

        /// <summary>
        /// Must be overridden.
        /// </summary>
        /// <param name="current">Current accumulated value.</param>
        /// <param name="ptr">Data pointer to accumulate values from.</param>
        /// <param name="count">Element count to accumulate.</param>
		internal virtual unsafe short Accumulate(short current, byte* ptr, long count)
		{
			// The pointer overload has the same pass-through base behaviour. Its count is a long,
			// and the filtered paths call it with a count of 1 per row.
			return current;
		}

		unsafe void AggregateBytePointer(byte[] arrayRead, short[] resultArray)
		{
			short result;
			// Produces a single aggregate over the whole source: the accumulator is seeded once
			// and only slot 0 of the result column is written.
			InitAccumulator(out result);
			// The Begin calls open the result and source before their raw pointers are used; the
			// matching End calls at the bottom close them in reverse order.
			_resultColumn.BeginWrite();
			sourceColumn.BeginRead();
			// _iterationLength and _missingCountInGroup are reset before any Accumulate call
			// because the result step reads them.
			_iterationLength = sourceColumn.Count;
			_missingCountInGroup = 0;

			var sorted = _filterOids != null;

			if (sorted)
			{
				long* _filterDataPtr = (long*)_filterOids.PtrRead;
				byte* readData = sourceColumn.PtrRead;
				// With a filter, every _filterOids entry is visited, each holding an element index
				// into the source read as one value. The filter count, not _range, decides how
				// many rows are folded.
				for (long d = 0; d < _filterOids.Count && !_cancelled; d++)
				{
					result = Accumulate(result, readData + *(long*)(_filterDataPtr + d), 1);
				}
			}
			else
			{
				// Without a filter, the run starts _range.StartPosition - startOffset bytes in,
				// which equals elements for byte data, and spans _range.Length values.
				result = Accumulate(result, sourceColumn.PtrRead + _range.StartPosition - startOffset, _range.Length);
			}

			// The single result is written while the write opened by BeginWrite is still active.
			_resultColumn.Write(0, ResultAccumulator(result));

			sourceColumn.EndRead();
			_resultColumn.EndWrite();
		}

		void AggregateByteChunked(byte[] arrayRead, short[] resultArray)
		{
			short result;
			InitAccumulator(out result);
			// Folds only the group at _tableGroupIndex, whose length must already be in
			// _iterationLength. The accumulator carries across chunks, so the result matches one
			// pass over the whole group.
			long remaining = _iterationLength;

			// Minimalistic memory footprint optimization: read array chunks of no more than 100,000 elements per iteration.
			long offset = 0;
			while (offset < remaining && !_cancelled)
			{
				// arrayRead needs at least min(_iterationLength, 100000) slots. Example: 250000
				// values are read as 100000, 100000 and 50000 at offsets 0, 100000 and 200000.
				int length = (int)Math.Min(remaining - offset, 100000L);
				// Each chunk starts at the group's start plus the values already read, shifted by
				// startOffset into source coordinates.
				sourceColumn.ReadArray(_filterOids, baseOffset + offset - startOffset, arrayRead, length);
				result = Accumulate(result, arrayRead, 0, length);
				offset += length;
			}

			// A cancel in the middle of a group still stores the partial result and advances to
			// the next group.
			resultArray[_tableGroupIndex] = ResultAccumulator(result);
			baseOffset = positionBuffer[_tableGroupIndex];
			_tableGroupIndex++;
		}

		void AggregateByteByIndex(byte[] arrayRead, int level, short[] resultArray)
		{
			// Uses the same batch-then-split scheme as AggregateSByteByIndex over byte values; the
			// worked example there applies unchanged.
			int tableIndexEnd = FindEndIndex(level);
			long remainingCount = positionBuffer[tableIndexEnd] - baseOffset;
			sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, arrayRead, (int)remainingCount);

			long arrayPos = 0;
			while (_tableGroupIndex <= tableIndexEnd && !_cancelled)
			{
				_iterationLength = positionBuffer[_tableGroupIndex] - baseOffset;
				_missingCountInGroup = 0;
				short result;
				InitAccumulator(out result);
				result = Accumulate(result, arrayRead, (int)arrayPos, (int)_iterationLength);
				arrayPos += _iterationLength;
				resultArray[_tableGroupIndex] = ResultAccumulator(result);
				baseOffset = positionBuffer[_tableGroupIndex];
				_tableGroupIndex++;
			}
		}

		// Char.

		unsafe void AggregateCharColumn(ColumnImpl columnIndexes, char[] arrayRead, short[] resultArray)
		{
			bool sorted = _filterOids != null;
			long* _filterDataPtr = sorted ? (long*)_filterOids.PtrRead : null;
			long* indexEnd = (long*)(columnIndexes.PtrRead + resultRange.EndPosition * 8 + 8);
			short* resultPtr = (short*)_resultColumn.PtrRead;
			short result;
			// Char data is 2 bytes per element. readData is typed char*, so offsets added to it
			// below count elements, not bytes.
			char* readData = (char*)sourceColumn.PtrRead;
			long* groupIndexPtr = (long*)(columnIndexes.PtrRead + resultRange.StartPosition * 8);

			while (groupIndexPtr < indexEnd && !_cancelled)
			{
				_iterationLength = *groupIndexPtr - baseOffset;
				_missingCountInGroup = 0;
				InitAccumulator(out result);

				if (sorted)
				{
					for (int i = 0; i < _iterationLength && !_cancelled; i++)
					{
						// The byte* round-trip keeps the address at readData plus the filter value
						// in chars. As with bytes, the filter is indexed at the absolute position
						// baseOffset + i.
						result = Accumulate(result, (char*)((byte*)(readData + *(long*)(_filterDataPtr + baseOffset + i))), 1);
					}
				}
				else
				{
					// Unfiltered groups are one contiguous run of chars starting at element
					// baseOffset - startOffset.
					result = Accumulate(result, readData + baseOffset - startOffset, _iterationLength);
				}

				*resultPtr = ResultAccumulator(result);
				resultPtr++;

				baseOffset = *groupIndexPtr;
				groupIndexPtr++;
			}

			_resultColumn.Count = resultRange.Length;
		}

		/// <summary>
        /// Must be overridden.
        /// </summary>
        /// <param name="current">Current accumulated value.</param>
        /// <param name="array">Value array to be accumulated.</param>
        /// <param name="index">Starting position in array.</param>
        /// <param name="length">Length to be accumulated starting from index.</param>
		internal virtual short Accumulate(short current, char[] array, int index, int length)
		{
			// The base leaves the accumulator unchanged for char arrays.
			return current;
		}

        /// <summary>
        /// Must be overridden.
        /// </summary>
        /// <param name="current">Current accumulated value.</param>
        /// <param name="ptr">Data pointer to accumulate values from.</param>
        /// <param name="count">Element count to accumulate.</param>
		internal virtual unsafe short Accumulate(short current, char* ptr, long count)
		{
			// The base leaves the accumulator unchanged for char pointers.
			return current;
		}

		unsafe void AggregateCharPointer(char[] arrayRead, short[] resultArray)
		{
			short result;
			InitAccumulator(out result);
			_resultColumn.BeginWrite();
			sourceColumn.BeginRead();
			// The full source count is stored for the result step before accumulating.
			_iterationLength = sourceColumn.Count;
			_missingCountInGroup = 0;

			var sorted = _filterOids != null;

			if (sorted)
			{
				long* _filterDataPtr = (long*)_filterOids.PtrRead;
				char* readData = (char*)sourceColumn.PtrRead;
				for (long d = 0; d < _filterOids.Count && !_cancelled; d++)
				{
					result = Accumulate(result, readData + *(long*)(_filterDataPtr + d), 1);
				}
			}
			else
			{
				// PtrRead is a byte pointer, so both positions are scaled by 2 bytes per char
				// before the cast. Example: StartPosition 10 and startOffset 4 start 12 bytes in,
				// at element 6.
				result = Accumulate(result, (char*)(sourceColumn.PtrRead + _range.StartPosition * 2 - startOffset * 2), _range.Length);
			}

			_resultColumn.Write(0, ResultAccumulator(result));

			sourceColumn.EndRead();
			_resultColumn.EndWrite();
		}

		void AggregateCharChunked(char[] arrayRead, short[] resultArray)
		{
			short result;
			InitAccumulator(out result);
			long remaining = _iterationLength;

			// Minimalistic memory footprint optimization: read array chunks of no more than 100,000 elements per iteration.
			long offset = 0;
			while (offset < remaining && !_cancelled)
			{
				// Chunk offsets are element counts, and ReadArray receives them unscaled.
				int length = (int)Math.Min(remaining - offset, 100000L);
				sourceColumn.ReadArray(_filterOids, baseOffset + offset - startOffset, arrayRead, length);
				result = Accumulate(result, arrayRead, 0, length);
				offset += length;
			}

			resultArray[_tableGroupIndex] = ResultAccumulator(result);
			baseOffset = positionBuffer[_tableGroupIndex];
			_tableGroupIndex++;
		}

		void AggregateCharByIndex(char[] arrayRead, int level, short[] resultArray)
		{
			// Same batch-then-split scheme as AggregateSByteByIndex, over char values.
			int tableIndexEnd = FindEndIndex(level);
			long remainingCount = positionBuffer[tableIndexEnd] - baseOffset;
			sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, arrayRead, (int)remainingCount);

			long arrayPos = 0;
			while (_tableGroupIndex <= tableIndexEnd && !_cancelled)
			{
				_iterationLength = positionBuffer[_tableGroupIndex] - baseOffset;
				_missingCountInGroup = 0;
				short result;
				InitAccumulator(out result);
				result = Accumulate(result, arrayRead, (int)arrayPos, (int)_iterationLength);
				arrayPos += _iterationLength;
				resultArray[_tableGroupIndex] = ResultAccumulator(result);
				baseOffset = positionBuffer[_tableGroupIndex];
				_tableGroupIndex++;
			}
		}

		// Double.

		unsafe void AggregateDoubleColumn(ColumnImpl columnIndexes, double[] arrayRead, short[] resultArray)
		{
			bool sorted = _filterOids != null;
			long* _filterDataPtr = sorted ? (long*)_filterOids.PtrRead : null;
			long* indexEnd = (long*)(columnIndexes.PtrRead + resultRange.EndPosition * 8 + 8);
			short* resultPtr = (short*)_resultColumn.PtrRead;
			short result;
			// Double data is 8 bytes per element; offsets added to readData below are in elements.
			double* readData = (double*)sourceColumn.PtrRead;
			long* groupIndexPtr = (long*)(columnIndexes.PtrRead + resultRange.StartPosition * 8);

			while (groupIndexPtr < indexEnd && !_cancelled)
			{
				_iterationLength = *groupIndexPtr - baseOffset;
				_missingCountInGroup = 0;
				InitAccumulator(out result);

				if (sorted)
				{
					for (int i = 0; i < _iterationLength && !_cancelled; i++)
					{
						// Each filtered row reads one double at readData plus the filter value
						// from entry baseOffset + i.
						result = Accumulate(result, (double*)((byte*)(readData + *(long*)(_filterDataPtr + baseOffset + i))), 1);
					}
				}
				else
				{
					// Unfiltered groups are a contiguous run starting at element baseOffset -
					// startOffset.
					result = Accumulate(result, readData + baseOffset - startOffset, _iterationLength);
				}

				*resultPtr = ResultAccumulator(result);
				resultPtr++;

				baseOffset = *groupIndexPtr;
				groupIndexPtr++;
			}

			_resultColumn.Count = resultRange.Length;
		}

		/// <summary>
        /// Must be overridden.
        /// </summary>
        /// <param name="current">Current accumulated value.</param>
        /// <param name="array">Value array to be accumulated.</param>
        /// <param name="index">Starting position in array.</param>
        /// <param name="length">Length to be accumulated starting from index.</param>
		internal virtual short Accumulate(short current, double[] array, int index, int length)
		{
			return current;
		}

        /// <summary>
        /// Must be overridden.
        /// </summary>
        /// <param name="current">Current accumulated value.</param>
        /// <param name="ptr">Data pointer to accumulate values from.</param>
        /// <param name="count">Element count to accumulate.</param>
		internal virtual unsafe short Accumulate(short current, double* ptr, long count)
		{
			return current;
		}

		unsafe void AggregateDoublePointer(double[] arrayRead, short[] resultArray)
		{
			short result;
			InitAccumulator(out result);
			_resultColumn.BeginWrite();
			sourceColumn.BeginRead();
			// The full source count is stored for the result step before accumulating.
			_iterationLength = sourceColumn.Count;
			_missingCountInGroup = 0;

			var sorted = _filterOids != null;

			if (sorted)
			{
				long* _filterDataPtr = (long*)_filterOids.PtrRead;
				double* readData = (double*)sourceColumn.PtrRead;
				for (long d = 0; d < _filterOids.Count && !_cancelled; d++)
				{
					result = Accumulate(result, readData + *(long*)(_filterDataPtr + d), 1);
				}
			}
			else
			{
				// Both positions are scaled by 8 bytes per double on the byte pointer. Example:
				// StartPosition 10 and startOffset 4 start at byte 48, which is element 6.
				result = Accumulate(result, (double*)(sourceColumn.PtrRead + _range.StartPosition * 8 - startOffset * 8), _range.Length);
			}

			_resultColumn.Write(0, ResultAccumulator(result));

			sourceColumn.EndRead();
			_resultColumn.EndWrite();
		}

		void AggregateDoubleChunked(double[] arrayRead, short[] resultArray)
		{
			short result;
			InitAccumulator(out result);
			long remaining = _iterationLength;

			// Minimalistic memory footprint optimization: read array chunks of no more than 100,000 elements per iteration.
			long offset = 0;
			while (offset < remaining && !_cancelled)
			{
				// Each chunk length fits in int because it never exceeds 100000, even when
				// _iterationLength is a large long.
				int length = (int)Math.Min(remaining - offset, 100000L);
				sourceColumn.ReadArray(_filterOids, baseOffset + offset - startOffset, arrayRead, length);
				result = Accumulate(result, arrayRead, 0, length);
				offset += length;
			}

			resultArray[_tableGroupIndex] = ResultAccumulator(result);
			baseOffset = positionBuffer[_tableGroupIndex];
			_tableGroupIndex++;
		}

		void AggregateDoubleByIndex(double[] arrayRead, int level, short[] resultArray)
		{
			int tableIndexEnd = FindEndIndex(level);
			long remainingCount = positionBuffer[tableIndexEnd] - baseOffset;
			// Reads the whole span up to tableIndexEnd's end at once, so arrayRead must hold every
			// double in that span.
			sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, arrayRead, (int)remainingCount);

			long arrayPos = 0;
			while (_tableGroupIndex <= tableIndexEnd && !_cancelled)
			{
				_iterationLength = positionBuffer[_tableGroupIndex] - baseOffset;
				_missingCountInGroup = 0;
				short result;
				InitAccumulator(out result);
				result = Accumulate(result, arrayRead, (int)arrayPos, (int)_iterationLength);
				arrayPos += _iterationLength;
				resultArray[_tableGroupIndex] = ResultAccumulator(result);
				baseOffset = positionBuffer[_tableGroupIndex];
				_tableGroupIndex++;
			}
		}

		// Float.

		unsafe void AggregateFloatColumn(ColumnImpl columnIndexes, float[] arrayRead, short[] resultArray)
		{
			bool sorted = _filterOids != null;
			long* _filterDataPtr = sorted ? (long*)_filterOids.PtrRead : null;
			long* indexEnd = (long*)(columnIndexes.PtrRead + resultRange.EndPosition * 8 + 8);
			short* resultPtr = (short*)_resultColumn.PtrRead;
			short result;
			// Float data is 4 bytes per element; offsets added to readData below are in elements.
			float* readData = (float*)sourceColumn.PtrRead;
			long* groupIndexPtr = (long*)(columnIndexes.PtrRead + resultRange.StartPosition * 8);

			while (groupIndexPtr < indexEnd && !_cancelled)
			{
				_iterationLength = *groupIndexPtr - baseOffset;
				_missingCountInGroup = 0;
				InitAccumulator(out result);

				if (sorted)
				{
					for (int i = 0; i < _iterationLength && !_cancelled; i++)
					{
						// Each filtered row reads one float at readData plus the filter value from
						// entry baseOffset + i.
						result = Accumulate(result, (float*)((byte*)(readData + *(long*)(_filterDataPtr + baseOffset + i))), 1);
					}
				}
				else
				{
					result = Accumulate(result, readData + baseOffset - startOffset, _iterationLength);
				}

				*resultPtr = ResultAccumulator(result);
				resultPtr++;

				baseOffset = *groupIndexPtr;
				groupIndexPtr++;
			}

			_resultColumn.Count = resultRange.Length;
		}

		/// <summary>
        /// Must be overridden.
        /// </summary>
        /// <param name="current">Current accumulated value.</param>
        /// <param name="array">Value array to be accumulated.</param>
        /// <param name="index">Starting position in array.</param>
        /// <param name="length">Length to be accumulated starting from index.</param>
		internal virtual short Accumulate(short current, float[] array, int index, int length)
		{
			return current;
		}

        /// <summary>
        /// Must be overridden.
        /// </summary>
        /// <param name="current">Current accumulated value.</param>
        /// <param name="ptr">Data pointer to accumulate values from.</param>
        /// <param name="count">Element count to accumulate.</param>
		internal virtual unsafe short Accumulate(short current, float* ptr, long count)
		{
			return current;
		}

		unsafe void AggregateFloatPointer(float[] arrayRead, short[] resultArray)
		{
			short result;
			InitAccumulator(out result);
			_resultColumn.BeginWrite();
			sourceColumn.BeginRead();
			// The full source count is stored for the result step before accumulating.
			_iterationLength = sourceColumn.Count;
			_missingCountInGroup = 0;

			var sorted = _filterOids != null;

			if (sorted)
			{
				long* _filterDataPtr = (long*)_filterOids.PtrRead;
				float* readData = (float*)sourceColumn.PtrRead;
				for (long d = 0; d < _filterOids.Count && !_cancelled; d++)
				{
					result = Accumulate(result, readData + *(long*)(_filterDataPtr + d), 1);
				}
			}
			else
			{
				// Both positions are scaled by 4 bytes per float. Example: StartPosition 10 and
				// startOffset 4 start at byte 24, which is element 6.
				result = Accumulate(result, (float*)(sourceColumn.PtrRead + _range.StartPosition * 4 - startOffset * 4), _range.Length);
			}

			_resultColumn.Write(0, ResultAccumulator(result));

			sourceColumn.EndRead();
			_resultColumn.EndWrite();
		}

		void AggregateFloatChunked(float[] arrayRead, short[] resultArray)
		{
			short result;
			InitAccumulator(out result);
			long remaining = _iterationLength;

			// Minimalistic memory footprint optimization: read array chunks of no more than 100,000 elements per iteration.
			long offset = 0;
			while (offset < remaining && !_cancelled)
			{
				// The chunk length is the smaller of what remains and 100000.
				int length = (int)Math.Min(remaining - offset, 100000L);
				sourceColumn.ReadArray(_filterOids, baseOffset + offset - startOffset, arrayRead, length);
				result = Accumulate(result, arrayRead, 0, length);
				offset += length;
			}

			resultArray[_tableGroupIndex] = ResultAccumulator(result);
			baseOffset = positionBuffer[_tableGroupIndex];
			_tableGroupIndex++;
		}

		void AggregateFloatByIndex(float[] arrayRead, int level, short[] resultArray)
		{
			int tableIndexEnd = FindEndIndex(level);
			long remainingCount = positionBuffer[tableIndexEnd] - baseOffset;
			// The batch covers every group through tableIndexEnd, with the count narrowed to int.
			sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, arrayRead, (int)remainingCount);

			long arrayPos = 0;
			while (_tableGroupIndex <= tableIndexEnd && !_cancelled)
			{
				_iterationLength = positionBuffer[_tableGroupIndex] - baseOffset;
				_missingCountInGroup = 0;
				short result;
				InitAccumulator(out result);
				result = Accumulate(result, arrayRead, (int)arrayPos, (int)_iterationLength);
				arrayPos += _iterationLength;
				resultArray[_tableGroupIndex] = ResultAccumulator(result);
				baseOffset = positionBuffer[_tableGroupIndex];
				_tableGroupIndex++;
			}
		}

		// Decimal.

		unsafe void AggregateDecimalColumn(ColumnImpl columnIndexes, decimal[] arrayRead, short[] resultArray)
		{
			bool sorted = _filterOids != null;
			long* _filterDataPtr = sorted ? (long*)_filterOids.PtrRead : null;
			long* indexEnd = (long*)(columnIndexes.PtrRead + resultRange.EndPosition * 8 + 8);
			short* resultPtr = (short*)_resultColumn.PtrRead;
			short result;
			// Decimal data is 16 bytes per element; offsets added to readData below are in
			// elements.
			decimal* readData = (decimal*)sourceColumn.PtrRead;
			long* groupIndexPtr = (long*)(columnIndexes.PtrRead + resultRange.StartPosition * 8);

			while (groupIndexPtr < indexEnd && !_cancelled)
			{
				_iterationLength = *groupIndexPtr - baseOffset;
				_missingCountInGroup = 0;
				InitAccumulator(out result);

				if (sorted)
				{
					for (int i = 0; i < _iterationLength && !_cancelled; i++)
					{
						// Each filtered row reads one decimal at readData plus the filter value
						// from entry baseOffset + i.
						result = Accumulate(result, (decimal*)((byte*)(readData + *(long*)(_filterDataPtr + baseOffset + i))), 1);
					}
				}
				else
				{
					result = Accumulate(result, readData + baseOffset - startOffset, _iterationLength);
				}

				*resultPtr = ResultAccumulator(result);
				resultPtr++;

				baseOffset = *groupIndexPtr;
				groupIndexPtr++;
			}

			_resultColumn.Count = resultRange.Length;
		}

		/// <summary>
        /// Must be overridden.
        /// </summary>
        /// <param name="current">Current accumulated value.</param>
        /// <param name="array">Value array to be accumulated.</param>
        /// <param name="index">Starting position in array.</param>
        /// <param name="length">Length to be accumulated starting from index.</param>
		internal virtual short Accumulate(short current, decimal[] array, int index, int length)
		{
			return current;
		}

        /// <summary>
        /// Must be overridden.
        /// </summary>
        /// <param name="current">Current accumulated value.</param>
        /// <param name="ptr">Data pointer to accumulate values from.</param>
        /// <param name="count">Element count to accumulate.</param>
		internal virtual unsafe short Accumulate(short current, decimal* ptr, long count)
		{
			return current;
		}

		unsafe void AggregateDecimalPointer(decimal[] arrayRead, short[] resultArray)
		{
			short result;
			InitAccumulator(out result);
			_resultColumn.BeginWrite();
			sourceColumn.BeginRead();
			// The full source count is stored for the result step before accumulating.
			_iterationLength = sourceColumn.Count;
			_missingCountInGroup = 0;

			var sorted = _filterOids != null;

			if (sorted)
			{
				long* _filterDataPtr = (long*)_filterOids.PtrRead;
				decimal* readData = (decimal*)sourceColumn.PtrRead;
				for (long d = 0; d < _filterOids.Count && !_cancelled; d++)
				{
					result = Accumulate(result, readData + *(long*)(_filterDataPtr + d), 1);
				}
			}
			else
			{
				// Both positions are scaled by 16 bytes per decimal. Example: StartPosition 3 and
				// startOffset 1 start at byte 32, which is element 2.
				result = Accumulate(result, (decimal*)(sourceColumn.PtrRead + _range.StartPosition * 16 - startOffset * 16), _range.Length);
			}

			_resultColumn.Write(0, ResultAccumulator(result));

			sourceColumn.EndRead();
			_resultColumn.EndWrite();
		}

		void AggregateDecimalChunked(decimal[] arrayRead, short[] resultArray)
		{
			short result;
			InitAccumulator(out result);
			long remaining = _iterationLength;

			// Minimalistic memory footprint optimization: read array chunks of no more than 100,000 elements per iteration.
			long offset = 0;
			while (offset < remaining && !_cancelled)
			{
				// The chunk length is the smaller of what remains and 100000, so the last chunk
				// may be short.
				int length = (int)Math.Min(remaining - offset, 100000L);
				sourceColumn.ReadArray(_filterOids, baseOffset + offset - startOffset, arrayRead, length);
				result = Accumulate(result, arrayRead, 0, length);
				offset += length;
			}

			resultArray[_tableGroupIndex] = ResultAccumulator(result);
			baseOffset = positionBuffer[_tableGroupIndex];
			_tableGroupIndex++;
		}

		void AggregateDecimalByIndex(decimal[] arrayRead, int level, short[] resultArray)
		{
			int tableIndexEnd = FindEndIndex(level);
			long remainingCount = positionBuffer[tableIndexEnd] - baseOffset;
			// The whole span of groups up to tableIndexEnd is read at once, so arrayRead must hold
			// that many decimals.
			sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, arrayRead, (int)remainingCount);

			long arrayPos = 0;
			while (_tableGroupIndex <= tableIndexEnd && !_cancelled)
			{
				_iterationLength = positionBuffer[_tableGroupIndex] - baseOffset;
				_missingCountInGroup = 0;
				short result;
				InitAccumulator(out result);
				result = Accumulate(result, arrayRead, (int)arrayPos, (int)_iterationLength);
				arrayPos += _iterationLength;
				resultArray[_tableGroupIndex] = ResultAccumulator(result);
				baseOffset = positionBuffer[_tableGroupIndex];
				_tableGroupIndex++;
			}
		}

		#region SByte result accumulators

		internal virtual void InitAccumulator(out sbyte result)
		{
			// This is the seed for sbyte results, which every loop below sets before its first
			// Accumulate. An override may choose another seed.
			result = 0;
		}

		internal virtual sbyte ResultAccumulator(sbyte result)
		{
			// A group reports the column's null value only when nulls are allowed and every one of
			// its _iterationLength values was counted missing. Example: 5 values with 5 missing
			// give NullValue.v_sbyte, while 4 missing gives result. A zero-length group with no
			// missing values also matches, since 0 equals 0.
			if (_allowNull && _missingCountInGroup == _iterationLength)
				return _resultColumn.NullValue.v_sbyte;

			return result;
		}

		// Int64.

		unsafe void AggregateLongColumn(ColumnImpl arrayRawOids, long[] arrayRead, sbyte[] resultArray)
		{
			bool sorted = _filterOids != null;
			long* _filterDataPtr = sorted ? (long*)_filterOids.PtrRead : null;
			// arrayRawOids holds one 8-byte end position per group, with EndPosition inclusive as
			// in the byte variant. Results here are sbyte, written through an sbyte pointer over
			// the result column.
			long* indexEnd = (long*)(arrayRawOids.PtrRead + resultRange.EndPosition * 8 + 8);
			sbyte* resultPtr = (sbyte*)_resultColumn.PtrRead;
			sbyte result;
			long* readData = (long*)sourceColumn.PtrRead;
			// tableGroupLast is the current group's start inside the source (baseOffset -
			// startOffset). It is kept in step with baseOffset after each group instead of being
			// recomputed inline.
			var tableGroupLast = baseOffset - startOffset;
			long* groupIndexPtr = (long*)(arrayRawOids.PtrRead + resultRange.StartPosition * 8);

			while (groupIndexPtr < indexEnd && !_cancelled)
			{
				_iterationLength = *groupIndexPtr - baseOffset;
				_missingCountInGroup = 0;
				InitAccumulator(out result);

				if (sorted)
				{
					for (int i = 0; i < _iterationLength && !_cancelled; i++)
					{
						// Each filtered row reads one long at readData plus the filter value from
						// entry baseOffset + i.
						result = Accumulate(result, (long*)((byte*)(readData + *(long*)(_filterDataPtr + baseOffset + i))), 1);
					}
				}
				else
				{
					// Unfiltered groups are a contiguous run of longs from tableGroupLast.
					result = Accumulate(result, readData + tableGroupLast, _iterationLength);
				}

				*resultPtr = ResultAccumulator(result);
				resultPtr++;

				baseOffset = *groupIndexPtr;
				// tableGroupLast must be recomputed after baseOffset moves, or the next unfiltered
				// group would start at the old position.
				tableGroupLast = baseOffset - startOffset;
				groupIndexPtr++;
			}

			_resultColumn.Count = resultRange.Length;
		}

		/// <summary>
        /// Must be overridden.
        /// </summary>
        /// <param name="current">Current accumulated value.</param>
        /// <param name="array">Value array to be accumulated.</param>
        /// <param name="index">Starting position in array.</param>
        /// <param name="length">Length to be accumulated starting from index.</param>
		internal virtual sbyte Accumulate(sbyte current, long[] array, int index, int length)
		{
			// The base leaves the sbyte accumulator unchanged for long arrays.
			return current;
		}

        /// <summary>
        /// Must be overridden.
        /// </summary>
        /// <param name="current">Current accumulated value.</param>
        /// <param name="ptr">Data pointer to accumulate values from.</param>
        /// <param name="count">Element count to accumulate.</param>
		internal virtual unsafe sbyte Accumulate(sbyte current, long* ptr, long count)
		{
			// The base leaves the sbyte accumulator unchanged for long pointers.
			return current;
		}

		unsafe void AggregateLongPointer(long[] arrayRead, sbyte[] resultArray)
		{
			sbyte result;
			InitAccumulator(out result);
			_resultColumn.BeginWrite();
			sourceColumn.BeginRead();
			// The full source count stored here is what ResultAccumulator compares with
			// _missingCountInGroup. With nulls allowed, the single result is null only when that
			// many values were missing.
			_iterationLength = sourceColumn.Count;
			_missingCountInGroup = 0;

			var sorted = _filterOids != null;

			if (sorted)
			{
				long* _filterDataPtr = (long*)_filterOids.PtrRead;
				long* readData = (long*)sourceColumn.PtrRead;
				for (long d = 0; d < _filterOids.Count && !_cancelled; d++)
				{
					result = Accumulate(result, readData + *(long*)(_filterDataPtr + d), 1);
				}
			}
			else
			{
				// Both positions are scaled by 8 bytes per long on the byte pointer before the
				// cast.
				result = Accumulate(result, (long*)(sourceColumn.PtrRead + _range.StartPosition * 8 - startOffset * 8), _range.Length);
			}

			_resultColumn.Write(0, ResultAccumulator(result));

			sourceColumn.EndRead();
			_resultColumn.EndWrite();
		}

		void AggregateLongChunked(long[] arrayRead, sbyte[] resultArray)
		{
			sbyte result;
			InitAccumulator(out result);
			long remaining = _iterationLength;

			// Minimalistic memory footprint optimization: read array chunks of no more than 100,000 elements per iteration.
			long offset = 0;
			while (offset < remaining && !_cancelled)
			{
				// Chunks of at most 100000 longs; arrayRead must hold at least that many or the
				// group's full length, whichever is smaller.
				int length = (int)Math.Min(remaining - offset, 100000L);
				sourceColumn.ReadArray(_filterOids, baseOffset + offset - startOffset, arrayRead, length);
				result = Accumulate(result, arrayRead, 0, length);
				offset += length;
			}

			resultArray[_tableGroupIndex] = ResultAccumulator(result);
			baseOffset = positionBuffer[_tableGroupIndex];
			_tableGroupIndex++;
		}

		void AggregateLongByIndex(long[] arrayRead, int level, sbyte[] resultArray)
		{
			int tableIndexEnd = FindEndIndex(level);
			long remainingCount = positionBuffer[tableIndexEnd] - baseOffset;
			// Same batch-then-split scheme as AggregateSByteByIndex, producing sbyte results from
			// long values.
			sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, arrayRead, (int)remainingCount);

			long arrayPos = 0;
			while (_tableGroupIndex <= tableIndexEnd && !_cancelled)
			{
				_iterationLength = positionBuffer[_tableGroupIndex] - baseOffset;
				_missingCountInGroup = 0;
				sbyte result;
				InitAccumulator(out result);
				result = Accumulate(result, arrayRead, (int)arrayPos, (int)_iterationLength);
				arrayPos += _iterationLength;
				resultArray[_tableGroupIndex] = ResultAccumulator(result);
				baseOffset = positionBuffer[_tableGroupIndex];
				_tableGroupIndex++;
			}
		}

		// Int32.

		unsafe void AggregateIntColumn(ColumnImpl arrayRawOids, int[] arrayRead, sbyte[] resultArray)
		{
			bool sorted = _filterOids != null;
			long* _filterDataPtr = sorted ? (long*)_filterOids.PtrRead : null;
			long* indexEnd = (long*)(arrayRawOids.PtrRead + resultRange.EndPosition * 8 + 8);
			sbyte* resultPtr = (sbyte*)_resultColumn.PtrRead;
			sbyte result;
			int* readData = (int*)sourceColumn.PtrRead;
			// Tracks the current group's start in source coordinates, as in the long variant.
			var tableGroupLast = baseOffset - startOffset;
			long* groupIndexPtr = (long*)(arrayRawOids.PtrRead + resultRange.StartPosition * 8);

			while (groupIndexPtr < indexEnd && !_cancelled)
			{
				_iterationLength = *groupIndexPtr - baseOffset;
				_missingCountInGroup = 0;
				InitAccumulator(out result);

				if (sorted)
				{
					for (int i = 0; i < _iterationLength && !_cancelled; i++)
					{
						// Each filtered row reads one int at readData plus the filter value from
						// entry baseOffset + i.
						result = Accumulate(result, (int*)((byte*)(readData + *(long*)(_filterDataPtr + baseOffset + i))), 1);
					}
				}
				else
				{
					result = Accumulate(result, readData + tableGroupLast, _iterationLength);
				}

				*resultPtr = ResultAccumulator(result);
				resultPtr++;

				baseOffset = *groupIndexPtr;
				// This keeps the unfiltered start in step with the new baseOffset.
				tableGroupLast = baseOffset - startOffset;
				groupIndexPtr++;
			}

			_resultColumn.Count = resultRange.Length;
		}

		/// <summary>
        /// Must be overridden.
        /// </summary>
        /// <param name="current">Current accumulated value.</param>
        /// <param name="array">Value array to be accumulated.</param>
        /// <param name="index">Starting position in array.</param>
        /// <param name="length">Length to be accumulated starting from index.</param>
		internal virtual sbyte Accumulate(sbyte current, int[] array, int index, int length)
		{
			return current;
		}

        /// <summary>
        /// Must be overridden.
        /// </summary>
        /// <param name="current">Current accumulated value.</param>
        /// <param name="ptr">Data pointer to accumulate values from.</param>
        /// <param name="count">Element count to accumulate.</param>
		internal virtual unsafe sbyte Accumulate(sbyte current, int* ptr, long count)
		{
			return current;
		}

		unsafe void AggregateIntPointer(int[] arrayRead, sbyte[] resultArray)
		{
			sbyte result;
			InitAccumulator(out result);
			_resultColumn.BeginWrite();
			sourceColumn.BeginRead();
			// The full source count is stored for ResultAccumulator's all-missing check.
			_iterationLength = sourceColumn.Count;
			_missingCountInGroup = 0;

			var sorted = _filterOids != null;

			if (sorted)
			{
				long* _filterDataPtr = (long*)_filterOids.PtrRead;
				int* readData = (int*)sourceColumn.PtrRead;
				for (long d = 0; d < _filterOids.Count && !_cancelled; d++)
				{
					result = Accumulate(result, readData + *(long*)(_filterDataPtr + d), 1);
				}
			}
			else
			{
				// Both positions are scaled by 4 bytes per int. Example: StartPosition 10 and
				// startOffset 4 start at byte 24, which is element 6.
				result = Accumulate(result, (int*)(sourceColumn.PtrRead + _range.StartPosition * 4 - startOffset * 4), _range.Length);
			}

			_resultColumn.Write(0, ResultAccumulator(result));

			sourceColumn.EndRead();
			_resultColumn.EndWrite();
		}

		void AggregateIntChunked(int[] arrayRead, sbyte[] resultArray)
		{
			sbyte result;
			InitAccumulator(out result);
			long remaining = _iterationLength;

			// Minimalistic memory footprint optimization: read array chunks of no more than 100,000 elements per iteration.
			long offset = 0;
			while (offset < remaining && !_cancelled)
			{
				// The chunk length is capped at 100000 ints.
				int length = (int)Math.Min(remaining - offset, 100000L);
				sourceColumn.ReadArray(_filterOids, baseOffset + offset - startOffset, arrayRead, length);
				result = Accumulate(result, arrayRead, 0, length);
				offset += length;
			}

			resultArray[_tableGroupIndex] = ResultAccumulator(result);
			baseOffset = positionBuffer[_tableGroupIndex];
			_tableGroupIndex++;
		}

		void AggregateIntByIndex(int[] arrayRead, int level, sbyte[] resultArray)
		{
			int tableIndexEnd = FindEndIndex(level);
			long remainingCount = positionBuffer[tableIndexEnd] - baseOffset;
			// Batch-then-split over int values into sbyte results; arrayRead must hold the whole
			// span.
			sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, arrayRead, (int)remainingCount);

			long arrayPos = 0;
			while (_tableGroupIndex <= tableIndexEnd && !_cancelled)
			{
				_iterationLength = positionBuffer[_tableGroupIndex] - baseOffset;
				_missingCountInGroup = 0;
				sbyte result;
				InitAccumulator(out result);
				result = Accumulate(result, arrayRead, (int)arrayPos, (int)_iterationLength);
				arrayPos += _iterationLength;
				resultArray[_tableGroupIndex] = ResultAccumulator(result);
				baseOffset = positionBuffer[_tableGroupIndex];
				_tableGroupIndex++;
			}
		}

		// Int16.

		unsafe void AggregateShortColumn(ColumnImpl arrayRawOids, short[] arrayRead, sbyte[] resultArray)
		{
			bool sorted = _filterOids != null;
			long* _filterDataPtr = sorted ? (long*)_filterOids.PtrRead : null;
			long* indexEnd = (long*)(arrayRawOids.PtrRead + resultRange.EndPosition * 8 + 8);
			sbyte* resultPtr = (sbyte*)_resultColumn.PtrRead;
			sbyte result;
			short* readData = (short*)sourceColumn.PtrRead;
			// Tracks the current group's start in source coordinates, as in the long variant.
			var tableGroupLast = baseOffset - startOffset;
			long* groupIndexPtr = (long*)(arrayRawOids.PtrRead + resultRange.StartPosition * 8);

			while (groupIndexPtr < indexEnd && !_cancelled)
			{
				_iterationLength = *groupIndexPtr - baseOffset;
				_missingCountInGroup = 0;
				InitAccumulator(out result);

				if (sorted)
				{
					for (int i = 0; i < _iterationLength && !_cancelled; i++)
					{
						// Each filtered row reads one short at readData plus the filter value from
						// entry baseOffset + i.
						result = Accumulate(result, (short*)((byte*)(readData + *(long*)(_filterDataPtr + baseOffset + i))), 1);
					}
				}
				else
				{
					result = Accumulate(result, readData + tableGroupLast, _iterationLength);
				}

				*resultPtr = ResultAccumulator(result);
				resultPtr++;

				baseOffset = *groupIndexPtr;
				// This keeps the unfiltered start in step with the new baseOffset.
				tableGroupLast = baseOffset - startOffset;
				groupIndexPtr++;
			}

			_resultColumn.Count = resultRange.Length;
		}

		/// <summary>
        /// Must be overridden.
        /// </summary>
        /// <param name="current">Current accumulated value.</param>
        /// <param name="array">Value array to be accumulated.</param>
        /// <param name="index">Starting position in array.</param>
        /// <param name="length">Length to be accumulated starting from index.</param>
		internal virtual sbyte Accumulate(sbyte current, short[] array, int index, int length)
		{
			return current;
		}

        /// <summary>
        /// Must be overridden.
        /// </summary>
        /// <param name="current">Current accumulated value.</param>
        /// <param name="ptr">Data pointer to accumulate values from.</param>
        /// <param name="count">Element count to accumulate.</param>
		internal virtual unsafe sbyte Accumulate(sbyte current, short* ptr, long count)
		{
			return current;
		}

		unsafe void AggregateShortPointer(short[] arrayRead, sbyte[] resultArray)
		{
			sbyte result;
			InitAccumulator(out result);
			_resultColumn.BeginWrite();
			sourceColumn.BeginRead();
			// The full source count is stored for ResultAccumulator's all-missing check.
			_iterationLength = sourceColumn.Count;
			_missingCountInGroup = 0;

			var sorted = _filterOids != null;

			if (sorted)
			{
				long* _filterDataPtr = (long*)_filterOids.PtrRead;
				short* readData = (short*)sourceColumn.PtrRead;
				for (long d = 0; d < _filterOids.Count && !_cancelled; d++)
				{
					result = Accumulate(result, readData + *(long*)(_filterDataPtr + d), 1);
				}
			}
			else
			{
				// Both positions are scaled by 2 bytes per short. Example: StartPosition 10 and
				// startOffset 4 start at byte 12, which is element 6.
				result = Accumulate(result, (short*)(sourceColumn.PtrRead + _range.StartPosition * 2 - startOffset * 2), _range.Length);
			}

			_resultColumn.Write(0, ResultAccumulator(result));

			sourceColumn.EndRead();
			_resultColumn.EndWrite();
		}

		void AggregateShortChunked(short[] arrayRead, sbyte[] resultArray)
		{
			sbyte result;
			InitAccumulator(out result);
			long remaining = _iterationLength;

			// Minimalistic memory footprint optimization: read array chunks of no more than 100,000 elements per iteration.
			long offset = 0;
			while (offset < remaining && !_cancelled)
			{
				// The chunk length is capped at 100000 shorts.
				int length = (int)Math.Min(remaining - offset, 100000L);
				sourceColumn.ReadArray(_filterOids, baseOffset + offset - startOffset, arrayRead, length);
				result = Accumulate(result, arrayRead, 0, length);
				offset += length;
			}

			resultArray[_tableGroupIndex] = ResultAccumulator(result);
			baseOffset = positionBuffer[_tableGroupIndex];
			_tableGroupIndex++;
		}

		void AggregateShortByIndex(short[] arrayRead, int level, sbyte[] resultArray)
		{
			int tableIndexEnd = FindEndIndex(level);
			long remainingCount = positionBuffer[tableIndexEnd] - baseOffset;
			// Batch-then-split over short values into sbyte results; arrayRead must hold the whole
			// span.
			sourceColumn.ReadArray(_filterOids, baseOffset - startOffset, arrayRead, (int)remainingCount);

			long arrayPos = 0;
			while (_tableGroupIndex <= tableIndexEnd && !_cancelled)
			{
				_iterationLength = positionBuffer[_tableGroupIndex] - baseOffset;
				_missingCountInGroup = 0;
				sbyte result;
				InitAccumulator(out result);
				result = Accumulate(result, arrayRead, (int)arrayPos, (int)_iterationLength);
				arrayPos += _iterationLength;
				// Each group's sbyte result passes through ResultAccumulator, so a fully missing
				// group stores the null value when nulls are allowed.
				resultArray[_tableGroupIndex] = ResultAccumulator(result);
				baseOffset = positionBuffer[_tableGroupIndex];
				_tableGroupIndex++;
			}
		}
        #endregion

		#endregion
	}
}
