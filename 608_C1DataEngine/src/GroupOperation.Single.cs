/*
 * Aggregates a float column into char results, per group or over the whole range. Groups are
 * cumulative ends: each group begins at _prevGroupValue and ends at its boundary, and
 * _startGroupValue is subtracted to index the column. The buffered methods read through ReadArray,
 * while the pointer methods fold values in place, using _filterOids to find rows when a filter is
 * set. Every group goes through InitAccumulator, Accumulate and ResultAccumulator in that order.
 */
using System;
using System.Linq;

namespace C1.DataEngine
{
	partial class GroupOperation
	{
		#region SingleColumn
		/// <summary>
		/// Reads one group in chunks capped at 100000 rows, keeping a single accumulator across
		/// chunks. _curGroupLen must be set first.
		/// </summary>
		unsafe void ProcessGroup(float[] indexBuf, char[] res)
		{
			InitAccumulator(out char acc);
			long i = 0;
			while (i < _curGroupLen && !_cancelled)
			{
				int cnt = (int)Math.Min(_curGroupLen - i, 100000L);
				_column.ReadArray(_filterOids, _prevGroupValue + i - _startGroupValue, indexBuf, cnt);
				acc = Accumulate(acc, indexBuf, 0, cnt);
				i += cnt;
			}
			res[_curGroupIndex] = ResultAccumulator(acc);
			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}

		unsafe void ProcessGroups(float[] indexBuf, int count, char[] res)
		{
			// One read covers groups _curGroupIndex through n, and each group is then folded from
			// its slice at indxOffset.
			var n = findGroupNum(count);
			var total = (int)(_groupBuf[n] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, total);
			long indxOffset = 0;
			for (; _curGroupIndex <= n && !_cancelled; _curGroupIndex++)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				_curGroupNullsCount = 0;

				InitAccumulator(out char acc);
				acc = Accumulate(acc, indexBuf, (int)indxOffset, (int)_curGroupLen);
				indxOffset += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);
				_prevGroupValue = _groupBuf[_curGroupIndex];
			}
		}
		unsafe void process(ColumnImpl groups, float[] indexBuf, char[] res)
		{
			if (_filterOids == null)
			{
				// Without a filter, each group is one contiguous run, folded by a single
				// Accumulate call.
				long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
				float* __pData = (float*)_column.PtrRead;
				char* pRes = (char*)_resultColumn.PtrRead;
				while (pGroup < (long*)groups.PtrRead + _rangeGroups.EndPosition + 1 && !_cancelled)
				{
					_curGroupLen = *pGroup - _prevGroupValue;
					_curGroupNullsCount = 0;
					InitAccumulator(out char acc);
					acc = Accumulate(acc, (float*)__pData + _prevGroupValue - _startGroupValue, _curGroupLen);
					*pRes++ = ResultAccumulator(acc);
					_prevGroupValue = *pGroup;
					++pGroup;
				}
			}
			else
			{
				// With a filter, a previous end of 2 and a group end of 4 read filter entries 2
				// and 3 and fold each referenced value singly.
				long* __pOids = (long*)_filterOids.PtrRead;
				long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
				float* __pData = (float*)_column.PtrRead;
				char* pRes = (char*)_resultColumn.PtrRead;
				while (pGroup < (long*)groups.PtrRead + _rangeGroups.EndPosition + 1 && !_cancelled)
				{
					_curGroupLen = *pGroup - _prevGroupValue;
					_curGroupNullsCount = 0;
					InitAccumulator(out char acc);
					for (int i = 0; i < _curGroupLen && !_cancelled; i++)
						acc = Accumulate(acc, (float*)__pData + *(long*)((long*)__pOids + (_prevGroupValue + i)), 1);
					*pRes++ = ResultAccumulator(acc);
					_prevGroupValue = *pGroup;
					++pGroup;
				}
			}

			_resultColumn.Count = _rangeGroups.Length;
		}

		internal virtual char Accumulate(char acc, float[] values, int offset, int count)
		{
			return acc;
		}

		/// <summary>
		/// The base version returns the accumulator unchanged.
		/// </summary>
		internal virtual unsafe char Accumulate(char acc, float* values, long count)
		{
			return acc;
		}

		unsafe void ProcessWithNoGrouping(float[] buf, char[] a)
		{
			InitAccumulator(out char acc);
			_resultColumn.BeginWrite();
			_column.BeginRead();
			// The count of aggregated rows is used. ResultAccumulator checks nulls against it.
			_curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
			_curGroupNullsCount = 0;
			if (_filterOids != null)
			{
				long* pOids = (long*)_filterOids.PtrRead;
				float* __pData = (float*)_column.PtrRead;
				for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
					acc = Accumulate(acc, (float*)__pData + pOids[i], 1);
			}
			else
				acc = Accumulate(acc, (float*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
			// The single result is written at index 0, after which the read and write sessions are
			// closed.
			_resultColumn.Write(0, ResultAccumulator(acc));
			_column.EndRead();
			_resultColumn.EndWrite();
		}
		#endregion
	}
}
