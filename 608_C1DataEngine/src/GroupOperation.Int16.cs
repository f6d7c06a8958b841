/*
 * Aggregates a short column into char results by copying rows into a buffer through ReadArray.
 * ProcessGroup reads one group in chunks of at most 100000 rows, while ProcessGroups reads every
 * group through index n in one call and folds each group from its own offset. Both advance
 * _prevGroupValue to each group's end, so the next call starts where this one stopped.
 */
using System;
using System.Linq;

namespace C1.DataEngine
{
	partial class GroupOperation
	{
		#region Int16Column
		unsafe void ProcessGroup(short[] indexBuf, char[] res)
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

		unsafe void ProcessGroups(short[] indexBuf, int count, char[] res)
		{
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
		#endregion
	}
}
