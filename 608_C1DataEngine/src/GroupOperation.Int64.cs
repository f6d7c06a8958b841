/*
 * Aggregates a long column into double results per group, reading column memory through pointers.
 * Group ends come from the groups column over _rangeGroups, inclusive of EndPosition, and each
 * group's length is its end minus the previous end.
 */
namespace C1.DataEngine
{
	partial class GroupOperation
	{
		#region Int64Column
		unsafe void process(ColumnImpl groups, long[] indexBuf, double[] res)
		{
			if (_filterOids == null)
			{
				long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
				long* __pData = (long*)_column.PtrRead;
				double* pRes = (double*)_resultColumn.PtrRead;
				while (pGroup < (long*)groups.PtrRead + _rangeGroups.EndPosition + 1 && !_cancelled)
				{
					_curGroupLen = *pGroup - _prevGroupValue;
					_curGroupNullsCount = 0;
					InitAccumulator(out double acc);
					acc = Accumulate(acc, (long*)__pData + _prevGroupValue - _startGroupValue, _curGroupLen);
					*pRes++ = ResultAccumulator(acc);
					_prevGroupValue = *pGroup;
					++pGroup;
				}
			}
			else
			{
				// Filtered rows are scattered, so each position is looked up in _filterOids and
				// folded singly. A previous end of 5 and a group end of 8 read filter entries 5, 6
				// and 7.
				long* __pOids = (long*)_filterOids.PtrRead;
				long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
				long* __pData = (long*)_column.PtrRead;
				double* pRes = (double*)_resultColumn.PtrRead;
				while (pGroup < (long*)groups.PtrRead + _rangeGroups.EndPosition + 1 && !_cancelled)
				{
					_curGroupLen = *pGroup - _prevGroupValue;
					_curGroupNullsCount = 0;
					InitAccumulator(out double acc);
					for (int i = 0; i < _curGroupLen && !_cancelled; i++)
						acc = Accumulate(acc, (long*)__pData + *(long*)((long*)__pOids + (_prevGroupValue + i)), 1);
					*pRes++ = ResultAccumulator(acc);
					_prevGroupValue = *pGroup;
					++pGroup;
				}
			}

			_resultColumn.Count = _rangeGroups.Length;
		}

		/// <summary>
		/// The base versions leave the double accumulator unchanged.
		/// </summary>
		internal virtual double Accumulate(double acc, long[] values, int offset, int count)
		{
			return acc;
		}

		internal virtual unsafe double Accumulate(double acc, long* values, long count)
		{
			return acc;
		}
		#endregion
	}
}
