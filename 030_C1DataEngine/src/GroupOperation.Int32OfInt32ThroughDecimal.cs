/*
 * Computes one int aggregate per group, or one for a whole range, over a column whose elements may
 * be long, int, short, byte, char, double, float or decimal. Each element type gets the same set
 * of routines. ProcessWithNoGrouping folds a whole range into result slot 0. ProcessGroup and
 * ProcessGroups fold buffered groups, reading values through _column.ReadArray. process walks a
 * column of group end positions with raw pointers. Every routine runs the same cycle of
 * InitAccumulator, Accumulate and ResultAccumulator. They share the cursor fields _prevGroupValue,
 * _curGroupIndex and _curGroupLen. As written here, the hooks leave the accumulator at 0 unless
 * they are overridden.
 */
using System;
using System.Linq;

using C1.DataEngine.DataAccessPrivate.Expressions;
using C1.DataEngine.DataAccessPrivate.Persistance;
using DataEngineEventsLib;

namespace C1.DataEngine
{
    internal partial class GroupOperation : BaseGroupOperation, IColumnNameContainer
    {
        /// <summary>
        /// Aggregates every selected long value into a single result. When _filterOids is set, only
        /// the positions it lists are visited. Otherwise it covers the contiguous _range. Unlike
        /// process, it opens and closes the result and source columns itself.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(long[] buf, int[] a)
        {
			int acc;
			// The accumulator is seeded before any value is read, so an empty filter or a
			// zero-length range still yields ResultAccumulator of the initial value.
			InitAccumulator(out acc);

            // The result column is opened for writing before the source is opened for reading, and
            // they are closed in the reverse order at the end.
            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            // Records the whole column length as the current group length, because the whole
            // column is treated as one group here.
            _curGroupLen = _column.Count;

            bool useFilter = _filterOids != null;

			if (useFilter)
			{
				// In filtered mode, each filter entry is a long offset into the column's element
				// array, counted in elements rather than bytes, because the pointer is typed as
				// long*.
				long* pOffsets = (long*)_filterOids.PtrRead;
				long* ptrColumn = (long*)_column.PtrRead;

				for (long i = 0; i < _filterOids.Count; i++)
				{
					long curOffset = pOffsets[i];
					// Each filtered position is folded in on its own with a count of 1, because
					// filtered offsets need not be contiguous.
					acc = Accumulate(acc, ptrColumn + curOffset, 1);
				}
			}
			else
			{
				// The pointer is cast to long* before the offsets are added, so the offsets count
				// elements. Column data begins at position _startGroupValue. For example,
				// StartPosition 100 with _startGroupValue 40 starts the fold at element 60 and
				// runs for _range.Length values.
				acc = Accumulate(acc, (long*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
			}

            // The only result is written at index 0.
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead(true);

            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Folds one group of length _curGroupLen, which the caller must set beforehand. The group
        /// starts at _prevGroupValue. Values are read through ReadArray in chunks, and one
        /// accumulator is carried across all chunks, so each group produces exactly one result in
        /// res.
        /// </summary>
        private void ProcessGroup(long[] indexBuf, int[] res)
        {
			int acc;
			InitAccumulator(out acc);
            long cnt = 0;
            while (cnt < _curGroupLen)
            {
                // Chunks are capped at 100000 values, so indexBuf needs at least that many slots,
                // or the group length if that is smaller. For example, a group of 250000 is read
                // as 100000, 100000 and 50000.
                int cntOnce = (int)Math.Min((long)_curGroupLen - cnt, 100000);
                // The start is relative to _startGroupValue, matching the column's local
                // positions. _filterOids is passed on so that ReadArray can map positions through
                // the filter.
                _column.ReadArray(_filterOids, _prevGroupValue + cnt - _startGroupValue, indexBuf, cntOnce);
				acc = Accumulate(acc, indexBuf, 0, cntOnce);

                cnt += cntOnce;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);

            // Advances the cursor to this group's end position, which is the next group's start,
            // then moves to the next group slot.
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
		
        /// <summary>
        /// Folds a run of consecutive groups from a single bulk read. findGroupNum(count) chooses
        /// the last group index to finish in this call. All values from _prevGroupValue up to that
        /// group's end are read once, and then each group is sliced out of indexBuf in order.
        /// </summary>
        private void ProcessGroups(long[] indexBuf, int count, int[] res)
        {
            int endGroupIndex = findGroupNum(count);


            // The read size is the distance from the current cursor to the end of the last group.
            // For example, with _prevGroupValue 10 and group ends 13 and 17, 7 values are read.
            int num = (int)(_groupBuf[endGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, num);

            long l = 0;


            // The loop is inclusive of endGroupIndex. Continuing the example, the group ending at
            // 13 folds indexBuf[0..2], l moves to 3, and the group ending at 17 folds
            // indexBuf[3..6].
            while (_curGroupIndex <= endGroupIndex)
            {
                _curGroupLen = (_groupBuf[_curGroupIndex] - _prevGroupValue);

				int acc;
				InitAccumulator(out acc);
				// Each group gets a fresh accumulator, because groups here never span two reads.
				acc = Accumulate(acc, indexBuf, (int)l, (int)_curGroupLen);

                l += _curGroupLen;

				res[_curGroupIndex] = ResultAccumulator(acc);

                // _prevGroupValue always ends at the last group's end position, which leaves the
                // cursor ready for the next call.
                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Pointer-driven group pass over int values. groups holds long end positions, and the
        /// entries from _rangeGroups.StartPosition to EndPosition inclusive are visited. Results
        /// are written as ints straight through the result column's pointer, one per group. It
        /// makes no BeginRead or BeginWrite calls itself. _prevGroupValue must hold the first
        /// group's start when it is called.
        /// </summary>
        private unsafe void process(Column groups, int[] indexBuf, int[] res)//регулярный
        {
            bool useFilter = _filterOids != null;
            // With no filter the pointer is null and is never dereferenced, because every use sits
            // under useFilter.
            long* ptrFilter = useFilter ? (long*)_filterOids.PtrRead : (long*)null;

            // PtrRead is stepped in bytes, so entries are scaled by 8, the size of a long. For
            // example, StartPosition 2 and EndPosition 4 give a start at byte 16 and a stop at
            // byte 40, which visits entries 2, 3 and 4.
            long* lastPosition = (long*)(groups.PtrRead + _rangeGroups.EndPosition * 8 + 8);
            int* ptrResultColumn = (int*)_resultColumn.PtrRead;

            int acc;
            int* ptrColumn = (int*)_column.PtrRead;

            long* ptrCurPosition = (long*)(groups.PtrRead + _rangeGroups.StartPosition * 8);
            for (; ptrCurPosition < lastPosition; ptrCurPosition++)
            {
                // The group length is the end position minus the previous end. A zero length folds
                // nothing and yields the initial accumulator's result.
                _curGroupLen = *ptrCurPosition - _prevGroupValue;
                InitAccumulator(out acc);

                if (useFilter)
                {
                    for (int j = 0; j < _curGroupLen; ++j)
                    {
                        // The filter is indexed by the raw group position, without subtracting
                        // _startGroupValue. The offset read from it addresses the column array
                        // directly.
                        long curOffset = ptrFilter[_prevGroupValue + j];

                        acc = Accumulate(acc, ptrColumn + curOffset, 1);
                    }
                }
                else
                {
                    // Without a filter, a group's values are contiguous, so the whole group is
                    // folded in a single call starting at its position relative to
                    // _startGroupValue.
                    acc = Accumulate(acc, ptrColumn + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
				*ptrResultColumn++= ResultAccumulator(acc);
                // The current end becomes the next group's start, so the group ends must be
                // non-decreasing.
                _prevGroupValue = *ptrCurPosition;
            }
            // there is always starts with 0, therefore need declare the count items
            _resultColumn.Count = _rangeGroups.Length;
        }

		/// <summary>
		/// Hook for folding count values from a managed buffer starting at offset. As written it
		/// returns acc unchanged.
		/// </summary>
		internal virtual int Accumulate(int acc, int[] values, int offset, int count)
		{
			return acc;
		}

		/// <summary>
		/// Pointer form of the same hook, used by the unsafe paths. As written it also returns acc
		/// unchanged.
		/// </summary>
		internal virtual unsafe int Accumulate(int acc, int* values, long count)
		{
			return acc;
		}

        /// <summary>
        /// Same single-result pass as the long variant, but over int values. The pointer is cast to
        /// int* before offsets are added, so the offsets count 4-byte elements.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(int[] buf, int[] a)
        {
			int acc;
			InitAccumulator(out acc);

            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;

            bool useFilter = _filterOids != null;

			if (useFilter)
			{
				long* pOffsets = (long*)_filterOids.PtrRead;
				int* ptrColumn = (int*)_column.PtrRead;

				for (long i = 0; i < _filterOids.Count; i++)
				{
					long curOffset = pOffsets[i];
					acc = Accumulate(acc, ptrColumn + curOffset, 1);
				}
			}
			else
			{
				acc = Accumulate(acc, (int*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
			}

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead(true);

            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Int-buffer form of ProcessGroup. It reads in chunks of at most 100000 and carries one
        /// accumulator per group. The caller must set _curGroupLen first.
        /// </summary>
        private void ProcessGroup(int[] indexBuf, int[] res)
        {
			int acc;
			InitAccumulator(out acc);

            long cnt = 0;
            while (cnt < _curGroupLen)
            {
                int cntOnce = (int)Math.Min((long)_curGroupLen - cnt, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + cnt - _startGroupValue, indexBuf, cntOnce);
				acc = Accumulate(acc, indexBuf, 0, cntOnce);

                cnt += cntOnce;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Int-buffer form of ProcessGroups. It does one bulk ReadArray up to the end of group
        /// findGroupNum(count), then slices each group out of indexBuf by a running offset.
        /// </summary>
        private void ProcessGroups(int[] indexBuf, int count, int[] res)
        {
            int endGroupIndex = findGroupNum(count);


            int num = (int)(_groupBuf[endGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, num);

            long l = 0;


            while (_curGroupIndex <= endGroupIndex)
            {
                _curGroupLen = (_groupBuf[_curGroupIndex] - _prevGroupValue);

				int acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)l, (int)_curGroupLen);

                l += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Pointer group pass reading short values. The group ends are still 8-byte longs, and the
        /// results are still written as ints.
        /// </summary>
        private unsafe void process(Column groups, short[] indexBuf, int[] res)//регулярный
        {
            bool useFilter = _filterOids != null;
            long* ptrFilter = useFilter ? (long*)_filterOids.PtrRead : (long*)null;

            long* lastPosition = (long*)(groups.PtrRead + _rangeGroups.EndPosition * 8 + 8);
			int* ptrResultColumn = (int*)_resultColumn.PtrRead;


			int acc;
            // Typing the pointer as short* scales the filter offsets and relative positions by 2
            // bytes.
            short* ptrColumn = (short*)_column.PtrRead;
            long* ptrCurPosition = (long*)(groups.PtrRead + _rangeGroups.StartPosition * 8);
            for (; ptrCurPosition < lastPosition; ptrCurPosition++)
            {
                _curGroupLen = *ptrCurPosition - _prevGroupValue;
				InitAccumulator(out acc);

                if (useFilter)
                {
                    for (int j = 0; j < _curGroupLen; ++j)
                    {
                        long curOffset = ptrFilter[_prevGroupValue + j];

						acc = Accumulate(acc, ptrColumn + curOffset, 1);
                    }
                }
                else
                {
					acc = Accumulate(acc, ptrColumn + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
				*ptrResultColumn++= ResultAccumulator(acc);
                _prevGroupValue = *ptrCurPosition;
            }
            // there is always starts with 0, therefore need declare the count items
            _resultColumn.Count = _rangeGroups.Length;
        }

		/// <summary>
		/// Hook for folding short values from a managed buffer. As written it returns acc
		/// unchanged.
		/// </summary>
		internal virtual int Accumulate(int acc, short[] values, int offset, int count)
		{
			return acc;
		}

		/// <summary>
		/// Pointer form of the short hook. As written it returns acc unchanged.
		/// </summary>
		internal virtual unsafe int Accumulate(int acc, short* values, long count)
		{
			return acc;
		}

        /// <summary>
        /// Single-result pass over short values. Filtered offsets are folded one at a time, and an
        /// unfiltered range is folded in a single call.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(short[] buf, int[] a)
        {
			int acc;
			InitAccumulator(out acc);

            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;

            bool useFilter = _filterOids != null;

			if (useFilter)
			{
				long* pOffsets = (long*)_filterOids.PtrRead;
				short* ptrColumn = (short*)_column.PtrRead;

				for (long i = 0; i < _filterOids.Count; i++)
				{
					long curOffset = pOffsets[i];
					acc = Accumulate(acc, ptrColumn + curOffset, 1);
				}
			}
			else
			{
				// The cast comes before adding the offsets, so StartPosition minus
				// _startGroupValue is counted in shorts.
				acc = Accumulate(acc, (short*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
			}

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead(true);

            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Short-buffer form of ProcessGroup. Reads are chunked at 100000 values, with one result
        /// per group written to res[_curGroupIndex].
        /// </summary>
        private void ProcessGroup(short[] indexBuf, int[] res)
        {
			int acc;
			InitAccumulator(out acc);
            long cnt = 0;
            while (cnt < _curGroupLen)
            {
                int cntOnce = (int)Math.Min((long)_curGroupLen - cnt, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + cnt - _startGroupValue, indexBuf, cntOnce);
				acc = Accumulate(acc, indexBuf, 0, cntOnce);

                cnt += cntOnce;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Short-buffer form of ProcessGroups. The indexBuf must hold every value from
        /// _prevGroupValue to the end of the chosen last group.
        /// </summary>
        private void ProcessGroups(short[] indexBuf, int count, int[] res)
        {
            int endGroupIndex = findGroupNum(count);


            int num = (int)(_groupBuf[endGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, num);

            long l = 0;


            while (_curGroupIndex <= endGroupIndex)
            {
                _curGroupLen = (_groupBuf[_curGroupIndex] - _prevGroupValue);

				int acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)l, (int)_curGroupLen);

                l += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Pointer group pass reading byte values. It walks the same long end positions and writes
        /// one int result per group.
        /// </summary>
        private unsafe void process(Column groups, byte[] indexBuf, int[] res)//регулярный
        {
            bool useFilter = _filterOids != null;
            long* ptrFilter = useFilter ? (long*)_filterOids.PtrRead : (long*)null;

            long* lastPosition = (long*)(groups.PtrRead + _rangeGroups.EndPosition * 8 + 8);
			int* ptrResultColumn = (int*)_resultColumn.PtrRead;


			int acc;
            // PtrRead is used as it stands, with no cast, which here means one byte per element.
            byte* ptrColumn = _column.PtrRead;
            long* ptrCurPosition = (long*)(groups.PtrRead + _rangeGroups.StartPosition * 8);
            for (; ptrCurPosition < lastPosition; ptrCurPosition++)
            {
                _curGroupLen = *ptrCurPosition - _prevGroupValue;
				InitAccumulator(out acc);

                if (useFilter)
                {
                    for (int j = 0; j < _curGroupLen; ++j)
                    {
                        long curOffset = ptrFilter[_prevGroupValue + j];

						acc = Accumulate(acc, ptrColumn + curOffset, 1);
                    }
                }
                else
                {
					acc = Accumulate(acc, ptrColumn + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
				*ptrResultColumn++= ResultAccumulator(acc);
                _prevGroupValue = *ptrCurPosition;
            }
            // there is always starts with 0, therefore need declare the count items
            _resultColumn.Count = _rangeGroups.Length;
        }

		/// <summary>
		/// Hook for folding byte values from a managed buffer. As written it returns acc unchanged.
		/// </summary>
		internal virtual int Accumulate(int acc, byte[] values, int offset, int count)
		{
			return acc;
		}

		/// <summary>
		/// Pointer form of the byte hook. As written it returns acc unchanged.
		/// </summary>
		internal virtual unsafe int Accumulate(int acc, byte* values, long count)
		{
			return acc;
		}

        /// <summary>
        /// Single-result pass over byte values. When _filterOids is set, each listed offset is
        /// folded singly.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(byte[] buf, int[] a)
        {
			int acc;
			InitAccumulator(out acc);

            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;

            bool useFilter = _filterOids != null;

			if (useFilter)				
			{
				long* pOffsets = (long*)_filterOids.PtrRead;
				byte* ptrColumn = _column.PtrRead;

				for (long i = 0; i < _filterOids.Count; i++)
				{
					long curOffset = pOffsets[i];
					acc = Accumulate(acc, ptrColumn + curOffset, 1);
				}
			}
			else
			{
				// The offset is added before the cast here. That gives the same address as the
				// other variants only because each element is one byte.
				acc = Accumulate(acc, (byte*)(_column.PtrRead + _range.StartPosition - _startGroupValue), _range.Length);
			}

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead(true);

            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Byte-buffer form of ProcessGroup. It carries one accumulator across chunks of at most
        /// 100000 values.
        /// </summary>
        private void ProcessGroup(byte[] indexBuf, int[] res)
        {
			int acc;
			InitAccumulator(out acc);
            long cnt = 0;
            while (cnt < _curGroupLen)
            {
                int cntOnce = (int)Math.Min((long)_curGroupLen - cnt, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + cnt - _startGroupValue, indexBuf, cntOnce);
				acc = Accumulate(acc, indexBuf, 0, cntOnce);

                cnt += cntOnce;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Byte-buffer form of ProcessGroups. One bulk read is made, then a fresh accumulator is
        /// started per group.
        /// </summary>
        private void ProcessGroups(byte[] indexBuf, int count, int[] res)
        {
            int endGroupIndex = findGroupNum(count);


            int num = (int)(_groupBuf[endGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, num);

            long l = 0;


            while (_curGroupIndex <= endGroupIndex)
            {
                _curGroupLen = (_groupBuf[_curGroupIndex] - _prevGroupValue);

				int acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)l, (int)_curGroupLen);

                l += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Pointer group pass reading char values. It advances _prevGroupValue group by group and
        /// writes ints in sequence.
        /// </summary>
        private unsafe void process(Column groups, char[] indexBuf, int[] res)//регулярный
        {
            bool useFilter = _filterOids != null;
            long* ptrFilter = useFilter ? (long*)_filterOids.PtrRead : (long*)null;

            long* lastPosition = (long*)(groups.PtrRead + _rangeGroups.EndPosition * 8 + 8);
			int* ptrResultColumn = (int*)_resultColumn.PtrRead;


			int acc;
            // Typing the pointer as char* scales positions by 2 bytes.
            char* ptrColumn = (char*)_column.PtrRead;
            long* ptrCurPosition = (long*)(groups.PtrRead + _rangeGroups.StartPosition * 8);
            for (; ptrCurPosition < lastPosition; ptrCurPosition++)
            {
                _curGroupLen = *ptrCurPosition - _prevGroupValue;
				InitAccumulator(out acc);

                if (useFilter)
                {
                    for (int j = 0; j < _curGroupLen; ++j)
                    {
                        long curOffset = ptrFilter[_prevGroupValue + j];

						acc = Accumulate(acc, ptrColumn + curOffset, 1);
                    }
                }
                else
                {
					acc = Accumulate(acc, ptrColumn + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
				*ptrResultColumn++= ResultAccumulator(acc);
                _prevGroupValue = *ptrCurPosition;
            }
            // there is always starts with 0, therefore need declare the count items
            _resultColumn.Count = _rangeGroups.Length;
        }

		/// <summary>
		/// Hook for folding char values from a managed buffer. As written it returns acc unchanged.
		/// </summary>
		internal virtual int Accumulate(int acc, char[] values, int offset, int count)
		{
			return acc;
		}

		/// <summary>
		/// Pointer form of the char hook. As written it returns acc unchanged.
		/// </summary>
		internal virtual unsafe int Accumulate(int acc, char* values, long count)
		{
			return acc;
		}

        /// <summary>
        /// Single-result pass over char values. Its result goes to slot 0 between BeginWrite and
        /// EndWrite.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(char[] buf, int[] a)
        {
			int acc;
			InitAccumulator(out acc);

            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;

            bool useFilter = _filterOids != null;

			if (useFilter)
			{
				long* pOffsets = (long*)_filterOids.PtrRead;
				char* ptrColumn = (char*)_column.PtrRead;

				for (long i = 0; i < _filterOids.Count; i++)
				{
					long curOffset = pOffsets[i];
					acc = Accumulate(acc, ptrColumn + curOffset, 1);
				}
			}
			else
			{
				// The pointer is cast to char* first, so the start is counted in chars.
				acc = Accumulate(acc, (char*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
			}
            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead(true);

            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Char-buffer form of ProcessGroup. The caller must set _curGroupLen, and the method
        /// advances the cursor and the group index.
        /// </summary>
        private void ProcessGroup(char[] indexBuf, int[] res)
        {
			int acc;
			InitAccumulator(out acc);
            long cnt = 0;
            while (cnt < _curGroupLen)
            {
                int cntOnce = (int)Math.Min((long)_curGroupLen - cnt, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + cnt - _startGroupValue, indexBuf, cntOnce);
				acc = Accumulate(acc, indexBuf, 0, cntOnce);

                cnt += cntOnce;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Char-buffer form of ProcessGroups. The running offset l selects each group's slice of
        /// the bulk buffer.
        /// </summary>
        private void ProcessGroups(char[] indexBuf, int count, int[] res)
        {
            int endGroupIndex = findGroupNum(count);


            int num = (int)(_groupBuf[endGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, num);

            long l = 0;


            while (_curGroupIndex <= endGroupIndex)
            {
                _curGroupLen = (_groupBuf[_curGroupIndex] - _prevGroupValue);

				int acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)l, (int)_curGroupLen);

                l += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Pointer group pass over double values. Results are folded into an int accumulator and
        /// written as ints.
        /// </summary>
        private unsafe void process(Column groups, double[] indexBuf, int[] res)//регулярный
        {
            bool useFilter = _filterOids != null;
            long* ptrFilter = useFilter ? (long*)_filterOids.PtrRead : (long*)null;

            long* lastPosition = (long*)(groups.PtrRead + _rangeGroups.EndPosition * 8 + 8);
			int* ptrResultColumn = (int*)_resultColumn.PtrRead;


			int acc;
            // Typing the pointer as double* scales positions by 8 bytes.
            double* ptrColumn = (double*)_column.PtrRead;
            long* ptrCurPosition = (long*)(groups.PtrRead + _rangeGroups.StartPosition * 8);
            for (; ptrCurPosition < lastPosition; ptrCurPosition++)
            {
                _curGroupLen = *ptrCurPosition - _prevGroupValue;
				InitAccumulator(out acc);

                if (useFilter)
                {
                    for (int j = 0; j < _curGroupLen; ++j)
                    {
                        long curOffset = ptrFilter[_prevGroupValue + j];

						acc = Accumulate(acc, ptrColumn + curOffset, 1);
                    }
                }
                else
                {
					acc = Accumulate(acc, ptrColumn + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
                *ptrResultColumn++ = ResultAccumulator(acc);
                _prevGroupValue = *ptrCurPosition;
            }
            // there is always starts with 0, therefore need declare the count items
            _resultColumn.Count = _rangeGroups.Length;
        }

		/// <summary>
		/// Hook for folding double values from a managed buffer into an int accumulator. As written
		/// it returns acc unchanged.
		/// </summary>
		internal virtual int Accumulate(int acc, double[] values, int offset, int count)
		{
			return acc;
		}

		/// <summary>
		/// Pointer form of the double hook. As written it returns acc unchanged.
		/// </summary>
		internal virtual unsafe int Accumulate(int acc, double* values, long count)
		{
			return acc;
		}

        /// <summary>
        /// Single-result pass over double values. Each filtered offset is folded with a count of 1.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(double[] buf, int[] a)
        {
			int acc;
			InitAccumulator(out acc);

            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;

            bool useFilter = _filterOids != null;

			if (useFilter)
			{
				long* pOffsets = (long*)_filterOids.PtrRead;
				double* ptrColumn = (double*)_column.PtrRead;

				for (long i = 0; i < _filterOids.Count; i++)
				{
					long curOffset = pOffsets[i];
					acc = Accumulate(acc, ptrColumn + curOffset, 1);
				}
			}
			else
			{
				acc = Accumulate(acc, (double*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
			}

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead(true);

            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Double-buffer form of ProcessGroup. Reads are chunked at 100000 values, so large groups
        /// need no full-size buffer.
        /// </summary>
        private void ProcessGroup(double[] indexBuf, int[] res)
        {
			int acc;
			InitAccumulator(out acc);
            long cnt = 0;
            while (cnt < _curGroupLen)
            {
                int cntOnce = (int)Math.Min((long)_curGroupLen - cnt, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + cnt - _startGroupValue, indexBuf, cntOnce);
				acc = Accumulate(acc, indexBuf, 0, cntOnce);

                cnt += cntOnce;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Double-buffer form of ProcessGroups. The single read size is cast to int, so the values
        /// spanning the chosen groups must fit both int and indexBuf.
        /// </summary>
        private void ProcessGroups(double[] indexBuf, int count, int[] res)
        {
            int endGroupIndex = findGroupNum(count);


            int num = (int)(_groupBuf[endGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, num);

            long l = 0;


            while (_curGroupIndex <= endGroupIndex)
            {
                _curGroupLen = (_groupBuf[_curGroupIndex] - _prevGroupValue);

				int acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)l, (int)_curGroupLen);

                l += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Pointer group pass over float values. It relies on the result column's Count being set
        /// after the loop.
        /// </summary>
        private unsafe void process(Column groups, float[] indexBuf, int[] res)//регулярный
        {
            bool useFilter = _filterOids != null;
            long* ptrFilter = useFilter ? (long*)_filterOids.PtrRead : (long*)null;

            long* lastPosition = (long*)(groups.PtrRead + _rangeGroups.EndPosition * 8 + 8);
			int* ptrResultColumn = (int*)_resultColumn.PtrRead;


			int acc;
            // Typing the pointer as float* scales positions by 4 bytes.
            float* ptrColumn = (float*)_column.PtrRead;
            long* ptrCurPosition = (long*)(groups.PtrRead + _rangeGroups.StartPosition * 8);
            for (; ptrCurPosition < lastPosition; ptrCurPosition++)
            {
                _curGroupLen = *ptrCurPosition - _prevGroupValue;
				InitAccumulator(out acc);

                if (useFilter)
                {
                    for (int j = 0; j < _curGroupLen; ++j)
                    {
                        long curOffset = ptrFilter[_prevGroupValue + j];

						acc = Accumulate(acc, ptrColumn + curOffset, 1);
                    }
                }
                else
                {
					acc = Accumulate(acc, ptrColumn + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
				*ptrResultColumn++= ResultAccumulator(acc);
                _prevGroupValue = *ptrCurPosition;
            }
            // there is always starts with 0, therefore need declare the count items
            _resultColumn.Count = _rangeGroups.Length;
        }

		/// <summary>
		/// Hook for folding float values from a managed buffer. As written it returns acc
		/// unchanged.
		/// </summary>
		internal virtual int Accumulate(int acc, float[] values, int offset, int count)
		{
			return acc;
		}

		/// <summary>
		/// Pointer form of the float hook. As written it returns acc unchanged.
		/// </summary>
		internal virtual unsafe int Accumulate(int acc, float* values, long count)
		{
			return acc;
		}

        /// <summary>
        /// Single-result pass over float values. An unfiltered range is folded in one contiguous
        /// call.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(float[] buf, int[] a)
        {
			int acc;
			InitAccumulator(out acc);

            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;

            bool useFilter = _filterOids != null;

			if (useFilter)
			{
				long* pOffsets = (long*)_filterOids.PtrRead;
				float* ptrColumn = (float*)_column.PtrRead;

				for (long i = 0; i < _filterOids.Count; i++)
				{
					long curOffset = pOffsets[i];
					acc = Accumulate(acc, ptrColumn + curOffset, 1);
				}
			}
			else
			{
				acc = Accumulate(acc, (float*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
			}

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead(true);

            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Float-buffer form of ProcessGroup. A chunked read feeds one accumulator for the whole
        /// group.
        /// </summary>
        private void ProcessGroup(float[] indexBuf, int[] res)
        {
			int acc;
			InitAccumulator(out acc);
            long cnt = 0;
            while (cnt < _curGroupLen)
            {
                int cntOnce = (int)Math.Min((long)_curGroupLen - cnt, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + cnt - _startGroupValue, indexBuf, cntOnce);
				acc = Accumulate(acc, indexBuf, 0, cntOnce);

                cnt += cntOnce;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Float-buffer form of ProcessGroups. It finishes every group up to findGroupNum(count) in
        /// one pass.
        /// </summary>
        private void ProcessGroups(float[] indexBuf, int count, int[] res)
        {
            int endGroupIndex = findGroupNum(count);


            int num = (int)(_groupBuf[endGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, num);

            long l = 0;


            while (_curGroupIndex <= endGroupIndex)
            {
                _curGroupLen = (_groupBuf[_curGroupIndex] - _prevGroupValue);

				int acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)l, (int)_curGroupLen);

                l += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Pointer group pass over decimal values. Each group's int result goes to the next slot of
        /// the result column.
        /// </summary>
        private unsafe void process(Column groups, decimal[] indexBuf, int[] res)//регулярный
        {
            bool useFilter = _filterOids != null;
            long* ptrFilter = useFilter ? (long*)_filterOids.PtrRead : (long*)null;

            long* lastPosition = (long*)(groups.PtrRead + _rangeGroups.EndPosition * 8 + 8);
			int* ptrResultColumn = (int*)_resultColumn.PtrRead;


			int acc;
            // Typing the pointer as decimal* scales positions by 16 bytes, the size of a decimal.
            decimal* ptrColumn = (decimal*)_column.PtrRead;
            long* ptrCurPosition = (long*)(groups.PtrRead + _rangeGroups.StartPosition * 8);
            for (; ptrCurPosition < lastPosition; ptrCurPosition++)
            {
                _curGroupLen = *ptrCurPosition - _prevGroupValue;
				InitAccumulator(out acc);

                if (useFilter)
                {
                    for (int j = 0; j < _curGroupLen; ++j)
                    {
                        long curOffset = ptrFilter[_prevGroupValue + j];

						acc = Accumulate(acc, ptrColumn + curOffset, 1);
                    }
                }
                else
                {
					acc = Accumulate(acc, ptrColumn + _prevGroupValue - _startGroupValue, _curGroupLen);
                }
				*ptrResultColumn++= ResultAccumulator(acc);
                _prevGroupValue = *ptrCurPosition;
            }
            // there is always starts with 0, therefore need declare the count items
            _resultColumn.Count = _rangeGroups.Length;
        }

		/// <summary>
		/// Hook for folding decimal values from a managed buffer. As written it returns acc
		/// unchanged.
		/// </summary>
		internal virtual int Accumulate(int acc, decimal[] values, int offset, int count)
		{
			return acc;
		}

		/// <summary>
		/// Pointer form of the decimal hook. As written it returns acc unchanged.
		/// </summary>
		internal virtual unsafe int Accumulate(int acc, decimal* values, long count)
		{
			return acc;
		}

        /// <summary>
        /// Single-result pass over decimal values. The columns are opened in the same order as the
        /// other variants and closed in reverse.
        /// </summary>
        unsafe private void ProcessWithNoGrouping(decimal[] buf, int[] a)
        {
			int acc;
			InitAccumulator(out acc);

            _resultColumn.BeginWrite(true);
            _column.BeginRead(true);
            _curGroupLen = _column.Count;

            bool useFilter = _filterOids != null;

			if (useFilter)
			{
				long* pOffsets = (long*)_filterOids.PtrRead;
				decimal* ptrColumn = (decimal*)_column.PtrRead;

				for (long i = 0; i < _filterOids.Count; i++)
				{
					long curOffset = pOffsets[i];
					acc = Accumulate(acc, ptrColumn + curOffset, 1);
				}
			}
			else
			{
				acc = Accumulate(acc, (decimal*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
			}

            _resultColumn.Write(0, ResultAccumulator(acc));

            _column.EndRead(true);

            _resultColumn.EndWrite(true);
        }

        /// <summary>
        /// Decimal-buffer form of ProcessGroup. Reads are chunked at 100000 values, and the cursor
        /// moves to the group's end afterwards.
        /// </summary>
        private void ProcessGroup(decimal[] indexBuf, int[] res)
        {
			int acc;
			InitAccumulator(out acc);
            long cnt = 0;
            while (cnt < _curGroupLen)
            {
                int cntOnce = (int)Math.Min((long)_curGroupLen - cnt, 100000);
                _column.ReadArray(_filterOids, _prevGroupValue + cnt - _startGroupValue, indexBuf, cntOnce);
				acc = Accumulate(acc, indexBuf, 0, cntOnce);

                cnt += cntOnce;
            }
            res[_curGroupIndex] = ResultAccumulator(acc);

            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }

        /// <summary>
        /// Decimal-buffer form of ProcessGroups. One bulk read is followed by slicing out each
        /// group in turn.
        /// </summary>
        private void ProcessGroups(decimal[] indexBuf, int count, int[] res)
        {
            int endGroupIndex = findGroupNum(count);


            int num = (int)(_groupBuf[endGroupIndex] - _prevGroupValue);
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, num);

            long l = 0;


            while (_curGroupIndex <= endGroupIndex)
            {
                _curGroupLen = (_groupBuf[_curGroupIndex] - _prevGroupValue);

				int acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)l, (int)_curGroupLen);

                l += _curGroupLen;

                res[_curGroupIndex] = ResultAccumulator(acc);

                _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

		/// <summary>
		/// Seeds every accumulator. Every routine here calls it before its first Accumulate for a
		/// group or range, so an override sets the starting value for all of them.
		/// </summary>
		internal virtual void InitAccumulator(out int acc)
		{
			acc = 0;
		}

		/// <summary>
		/// Turns the final accumulator into the stored int. It is called once per group, or once
		/// per range. As written it returns the value unchanged.
		/// </summary>
		internal virtual int ResultAccumulator(int acc)
		{
			return acc;
		}
    }
}
