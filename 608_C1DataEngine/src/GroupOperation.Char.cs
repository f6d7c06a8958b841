/*
 * Aggregates a char column into char results, per group or over the whole range. A group's rows
 * lie between _prevGroupValue, the previous end, and the group's own end in the group buffer or
 * groups column. Buffered paths copy rows with ReadArray, pointer paths read column memory
 * directly, and a filter routes row positions through _filterOids. Each group resets its length
 * and null count, starts from InitAccumulator and finishes through ResultAccumulator.
 */
using System;
using System.Linq;

namespace C1.DataEngine
{
	partial class GroupOperation
	{
		#region CharColumn
		/// <summary>
		/// Reads one group in chunks of at most 100000 rows so that a long group fits the buffer,
		/// folding every chunk into the same accumulator. _curGroupLen must be set beforehand.
		/// </summary>
		unsafe void ProcessGroup(char[] indexBuf, char[] res)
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

		unsafe void ProcessGroups(char[] indexBuf, int count, char[] res)
		{
			// One ReadArray call covers every group through index n. indxOffset then steps through
			// the buffer by each group's length.
			var n = findGroupNum(count);
			var total = (int)(_groupBuf[n] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, total);
			long indxOffset = 0;
			// With a previous end of 0 and ends of 3 and 7, the first group folds buffer entries 0
			// to 2 and the second folds entries 3 to 6.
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
		unsafe void process(ColumnImpl groups, char[] indexBuf, char[] res)
		{
			if (_filterOids == null)
			{
				long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
				sbyte* __pData = (sbyte*)_column.PtrRead;
				char* pRes = (char*)_resultColumn.PtrRead;
				// The loop bound is EndPosition + 1, so the last group of _rangeGroups is
				// included.
				while (pGroup < (long*)groups.PtrRead + _rangeGroups.EndPosition + 1 && !_cancelled)
				{
					_curGroupLen = *pGroup - _prevGroupValue;
					_curGroupNullsCount = 0;
					InitAccumulator(out char acc);
					acc = Accumulate(acc, (char*)__pData + _prevGroupValue - _startGroupValue, _curGroupLen);
					*pRes++ = ResultAccumulator(acc);
					_prevGroupValue = *pGroup;
					++pGroup;
				}
			}
			else
			{
				long* __pOids = (long*)_filterOids.PtrRead;
				long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
				sbyte* __pData = (sbyte*)_column.PtrRead;
				char* pRes = (char*)_resultColumn.PtrRead;
				while (pGroup < (long*)groups.PtrRead + _rangeGroups.EndPosition + 1 && !_cancelled)
				{
					_curGroupLen = *pGroup - _prevGroupValue;
					_curGroupNullsCount = 0;
					InitAccumulator(out char acc);
					// Filtered rows are folded one at a time, each reached through its entry in
					// _filterOids.
					for (int i = 0; i < _curGroupLen && !_cancelled; i++)
						acc = Accumulate(acc, (char*)__pData + *(long*)((long*)__pOids + (_prevGroupValue + i)), 1);
					*pRes++ = ResultAccumulator(acc);
					_prevGroupValue = *pGroup;
					++pGroup;
				}
			}

			_resultColumn.Count = _rangeGroups.Length;
		}

		internal virtual char Accumulate(char acc, char[] values, int offset, int count)
		{
			return acc;
		}

		internal virtual unsafe char Accumulate(char acc, char* values, long count)
		{
			return acc;
		}

		/// <summary>
		/// Treats the whole range, or every filtered row, as a single group. Its one result is
		/// written at index 0, between the Begin calls and the matching End calls.
		/// </summary>
		unsafe void ProcessWithNoGrouping(char[] buf, char[] a)
		{
			InitAccumulator(out char acc);
			_resultColumn.BeginWrite();
			_column.BeginRead();
			// _curGroupLen is the count of aggregated rows. ResultAccumulator compares the null
			// count against it.
			_curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
			_curGroupNullsCount = 0;
			if (_filterOids != null)
			{
				long* pOids = (long*)_filterOids.PtrRead;
				char* __pData = (char*)_column.PtrRead;
				for (long i = 0; i < _filterOids.Count && !_cancelled; i++)
					acc = Accumulate(acc, (char*)__pData + pOids[i], 1);
			}
			else
				acc = Accumulate(acc, (char*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
			_resultColumn.Write(0, ResultAccumulator(acc));
			_column.EndRead();
			_resultColumn.EndWrite();
		}
		#endregion
	}
}
