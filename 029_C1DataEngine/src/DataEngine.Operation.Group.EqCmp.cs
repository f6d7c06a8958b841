/*
 * Computes one aggregate per group of rows, or one for the whole column, over float or decimal
 * column values, always producing decimal results. Group boundaries are cumulative end row
 * positions stored as longs, so each group's length is its end minus the previous end kept in
 * _prevGroupValue. When _filterOids is set, rows are reached through that list of row ids instead
 * of as a contiguous slice. Each group resets the accumulator with InitAccumulator, feeds values
 * through an overridable Accumulate and stores the value from ResultAccumulator. The float and
 * decimal members mirror each other line for line.
 */
#pragma warning disable 0675
#pragma warning disable 0728
#pragma warning disable 1030
#pragma warning disable 1591

using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace C1.DataEngine
{
    /// <summary>
    /// Each method updates the shared cursors _prevGroupValue and _curGroupIndex, so callers must
    /// run them in group order.
    /// </summary>
    internal class GroupOperation : BaseGroupOperation
    {
         private unsafe void process(ColumnImpl groups, float[] indexBuf, decimal[] res)
         {
            _ = _filterOids == null ? IntPtr.Zero : (IntPtr)_filterOids.PtrRead;
            // Stop pointer sits one long past the entry at EndPosition, so the group at
            // EndPosition is processed too.
            long*	pGroups = (long*)((IntPtr)groups.PtrRead + (int)(_rangeGroups.EndPosition * sizeof(long)) + sizeof(long));
            decimal*	pRes = (decimal*)_resultColumn.PtrRead;
         
            decimal tmpRes;
            float* valuePtr = (float*)_column.PtrRead;
            long* pGroup = (long*)((IntPtr)groups.PtrRead + (int)(_rangeGroups.StartPosition * sizeof(long)));

            while (pGroup < pGroups)
            {
                // Ends are cumulative: with _prevGroupValue 0 and ends 3, 5, 9, the groups hold 3,
                // 2 and 4 rows.
                _curGroupLen = *pGroup - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out tmpRes);

				// With a filter, the long at position _prevGroupValue + n in _filterOids is a row
				// id, and each value is accumulated one at a time through that id. Without a
				// filter, the whole group is one contiguous slice shifted by _startGroupValue.
				if (_filterOids != null)
				{ 
			        for (int n = 0; n < _curGroupLen; n++)
			        {
						tmpRes = Accumulate(tmpRes, &valuePtr[*((long*)((IntPtr)_filterOids.PtrRead + (int)((_prevGroupValue + n) * sizeof(long))))], 1);
			        }
				}
				else
					tmpRes = Accumulate(tmpRes, &valuePtr[_prevGroupValue - _startGroupValue], _curGroupLen);

                *(pRes++) = ResultAccumulator(tmpRes);

                // Moving the previous end forward here gives the next group its starting row.
                _prevGroupValue = *(pGroup++);
            }

            // Results were written through a raw pointer, so the count is set afterwards to the
            // number of groups in the range.
            _resultColumn.Count = _rangeGroups.Length;
        }


		internal virtual decimal Accumulate(decimal acc, float[] values, int offset, int count)
		{
			// Base versions only assert in debug builds and otherwise return the accumulator
			// unchanged.
			Debug.Assert(false);
			return acc;
		}

		internal virtual unsafe decimal Accumulate(decimal acc, float* values, long count)
		{
			Debug.Assert(false);
			return acc;
		}

		private unsafe void ProcessWithNoGrouping(float[] buf, decimal[] res)
        {
            decimal tmpRes;
            InitAccumulator(out tmpRes);
            // Raw pointers from PtrRead are only used between these Begin calls and the matching
            // End calls below.
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;
			
            // The whole column is treated as one group, whose single result goes to position 0.
            bool bAll = _filterOids == null;
            long offset = bAll ? _range.EndPosition : _filterOids.Count;

			// Filtered rows are accumulated one id at a time. Unfiltered rows are accumulated as
			// one slice of _range.Length values starting at _range.StartPosition -
			// _startGroupValue.
			if (!bAll)
			{
				float* aPtr = (float*)_column.PtrRead;
				long* oPtr = (long*)(_filterOids.PtrRead);

				for (long i = 0; i < _filterOids.Count; i++)
					tmpRes = Accumulate(tmpRes, &aPtr[oPtr[i]], 1);
			}
			else
				tmpRes = Accumulate(tmpRes, &((float*)_column.PtrRead)[_range.StartPosition - _startGroupValue], _range.Length);

            _resultColumn.Write(0, ResultAccumulator(tmpRes));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        private void ProcessGroup(float[] indexBuf, decimal[] res)
        {
            decimal tmpRes;
            InitAccumulator(out tmpRes);
            long offset = 0;
		
            while (offset < _curGroupLen)
            {
                // A group can be larger than the buffer, so it is read in passes of at most 100000
                // values into one running accumulator. A group of 250000 rows is read as 100000,
                // 100000 and 50000.
                int count = (int)Math.Min(_curGroupLen - offset, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, count);
                tmpRes = Accumulate(tmpRes, indexBuf, 0, count);
                offset += count;
            }
			
            res[_curGroupIndex] = ResultAccumulator(tmpRes);
            // Relies on the caller having set _curGroupLen for the group at _curGroupIndex before
            // the call.
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
		
        private void ProcessGroups(float[] indexBuf, int count, decimal[] res)
        {
            decimal tmpRes;

            // All rows of the groups up to endGroupIndex are read with a single ReadArray call.
            // Each group is then taken as a slice of that buffer.
            int endGroupIndex = findGroupNum(count);
            long lastOIDCount = _groupBuf[endGroupIndex] - _prevGroupValue;
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, (int)lastOIDCount);
            long offset = 0;
			

            while (_curGroupIndex <= endGroupIndex)
            {
                // With _prevGroupValue 10 and ends 13, 15, 20, the buffer holds 10 values, and the
                // groups take 3, 2 and 5 of them at offsets 0, 3 and 5.
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
				InitAccumulator(out tmpRes);
				tmpRes = Accumulate(tmpRes, indexBuf, (int)offset, (int)_curGroupLen);

                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(tmpRes);
                    _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }

        /// <summary>
        /// Decimal counterpart of the float pointer walk above, with the same boundary and filter
        /// rules.
        /// </summary>
        private unsafe void process(ColumnImpl groups, decimal[] indexBuf, decimal[] res)
        {
            _ = _filterOids == null ? IntPtr.Zero : (IntPtr)_filterOids.PtrRead;
            long*	pGroups = (long*)((IntPtr)groups.PtrRead + (int)(_rangeGroups.EndPosition * sizeof(long)) + sizeof(long));
            decimal*	pRes = (decimal*)_resultColumn.PtrRead;
         
            decimal tmpRes;
            decimal* valuePtr = (decimal*)_column.PtrRead;
            long* pGroup = (long*)((IntPtr)groups.PtrRead + (int)(_rangeGroups.StartPosition * sizeof(long)));

            while (pGroup < pGroups)
            {
                _curGroupLen = *pGroup - _prevGroupValue;
                _curGroupNullsCount = 0;
                InitAccumulator(out tmpRes);

				if (_filterOids != null)
				{ 
			        for (int n = 0; n < _curGroupLen; n++)
			        {
						// Each filtered row id is looked up and accumulated as a single decimal
						// value.
						tmpRes = Accumulate(tmpRes, &valuePtr[*((long*)((IntPtr)_filterOids.PtrRead + (int)((_prevGroupValue + n) * sizeof(long))))], 1);
			        }
				}
				else
					tmpRes = Accumulate(tmpRes, &valuePtr[_prevGroupValue - _startGroupValue], _curGroupLen);

                *(pRes++) = ResultAccumulator(tmpRes);

                _prevGroupValue = *(pGroup++);
            }

            _resultColumn.Count = _rangeGroups.Length;
        }


		internal virtual decimal Accumulate(decimal acc, decimal[] values, int offset, int count)
		{
			Debug.Assert(false);
			return acc;
		}

		/// <summary>
		/// Base versions only assert in debug builds and otherwise return the accumulator
		/// unchanged.
		/// </summary>
		internal virtual unsafe decimal Accumulate(decimal acc, decimal* values, long count)
		{
			Debug.Assert(false);
			return acc;
		}

		private unsafe void ProcessWithNoGrouping(decimal[] buf, decimal[] res)
        {
            decimal tmpRes;
            InitAccumulator(out tmpRes);
            _resultColumn.BeginWrite();
            _column.BeginRead();
            _curGroupLen = _column.Count;
            _curGroupNullsCount = 0;
			
            bool bAll = _filterOids == null;
            long offset = bAll ? _range.EndPosition : _filterOids.Count;

			// As in the float version, filtered ids are accumulated one by one, and an unfiltered
			// range is accumulated as one slice.
			if (!bAll)
			{
				decimal* aPtr = (decimal*)_column.PtrRead;
				long* oPtr = (long*)(_filterOids.PtrRead);

				for (long i = 0; i < _filterOids.Count; i++)
					tmpRes = Accumulate(tmpRes, &aPtr[oPtr[i]], 1);
			}
			else
				tmpRes = Accumulate(tmpRes, &((decimal*)_column.PtrRead)[_range.StartPosition - _startGroupValue], _range.Length);

            _resultColumn.Write(0, ResultAccumulator(tmpRes));
            _column.EndRead();
            _resultColumn.EndWrite();
        }

        private void ProcessGroup(decimal[] indexBuf, decimal[] res)
        {
            decimal tmpRes;
            InitAccumulator(out tmpRes);
            long offset = 0;
		
            while (offset < _curGroupLen)
            {
                // Passes are capped at 100000 values, as in the float version.
                int count = (int)Math.Min(_curGroupLen - offset, 100000L);
                _column.ReadArray(_filterOids, _prevGroupValue + offset - _startGroupValue, indexBuf, count);
                tmpRes = Accumulate(tmpRes, indexBuf, 0, count);
                offset += count;
            }
			
            res[_curGroupIndex] = ResultAccumulator(tmpRes);
            _prevGroupValue = _groupBuf[_curGroupIndex];
            _curGroupIndex++;
        }
		
        private void ProcessGroups(decimal[] indexBuf, int count, decimal[] res)
        {
            decimal tmpRes;

            // The last group's end minus _prevGroupValue gives how many values the single read
            // must bring in.
            int endGroupIndex = findGroupNum(count);
            long lastOIDCount = _groupBuf[endGroupIndex] - _prevGroupValue;
            _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, (int)lastOIDCount);
            long offset = 0;
			

            while (_curGroupIndex <= endGroupIndex)
            {
                _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
                _curGroupNullsCount = 0;
				InitAccumulator(out tmpRes);
				tmpRes = Accumulate(tmpRes, indexBuf, (int)offset, (int)_curGroupLen);

                // The offset moves past this group's values so that the next group starts right
                // after them in the buffer.
                offset += _curGroupLen;
                res[_curGroupIndex] = ResultAccumulator(tmpRes);
                    _prevGroupValue = _groupBuf[_curGroupIndex];
                _curGroupIndex++;
            }
        }
    }
}
