#pragma warning disable 1591
using System;
using C1.DataEngine.OLE;

namespace C1.DataEngine
{
	internal partial class GroupOperation
	{
		/// <summary>
		/// Walks the group end offsets in groups from _rangeGroups.StartPosition through
		/// EndPosition and stores one result per group. The element types of indexBuf and res pick
		/// this overload (decimal source, char result). _prevGroupValue must already hold the first
		/// group's start, because each length is an end minus that value.
		/// </summary>
		private unsafe void process(Column groups, decimal[] indexBuf, char[]res)
		{
			// A non-null _filterOids makes every group read its rows one at a time through the row
			// offsets stored in the filter.
			bool filter = _filterOids != null;
			long* pidx = filter ? (long*)_filterOids.PtrRead : null;
			// EndPosition is inclusive, so one is added to get an exclusive stop; with
			// StartPosition 3 and EndPosition 5 the loop visits entries 3, 4 and 5.
			long* pGroupEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			// Results go into the result column's buffer from its first element, one per group in
			// loop order, wherever the group range starts.
			char* pRes = (char*)_resultColumn.PtrRead;
			char acc;
			// PtrRead is a byte pointer (the byte overload uses it without a cast), so it is cast
			// to decimal* and pData + 2 then lands 32 bytes in, on the third element.
			decimal* pData = (decimal*)_column.PtrRead;

			for (long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
					pGroup < pGroupEnd; pGroup++)
			{
				// With _prevGroupValue 10 and an entry of 14, the group covers positions 10 to 13
				// and has length 4.
				_curGroupLen = *pGroup - _prevGroupValue;
				// The accumulator restarts for every group, so no value carries from one group
				// into the next.
				InitAccumulator(out acc);
				// Filtered groups feed one row per Accumulate call, taking row offsets from filter
				// entries _prevGroupValue + i; unfiltered groups are contiguous and go in as one
				// block at _prevGroupValue - _startGroupValue, e.g. 10 - 8 gives element 2.
				if (filter)
				{
					for (int i = 0; i < _curGroupLen; ++i)
						acc = Accumulate(acc, (pData + *(pidx + (_prevGroupValue + i))), 1);
				}
				else
					acc = Accumulate(acc, (pData + _prevGroupValue - _startGroupValue), _curGroupLen);

				*pRes++ = ResultAccumulator(acc);
				// This runs only after the result is stored, because both branches index from the
				// old start; the new end becomes the next group's start.
				_prevGroupValue = *pGroup;
			}
			// The count is set from _rangeGroups.Length, not from a counter kept by the loop.
			_resultColumn.Count = _rangeGroups.Length;
		}
		/// <summary>
		/// Array form: folds values[offset] through values[offset + count - 1] into acc. With this
		/// body every group's result is simply its initial accumulator.
		/// </summary>
		internal virtual char Accumulate(char acc, decimal[] values, int offset, int count)
		{
			return acc;
		}
		/// <summary>
		/// Pointer form, used by process and ProcessWithNoGrouping; count is a long, so a whole
		/// unfiltered group or range goes in one call without chunking.
		/// </summary>
		internal virtual unsafe char Accumulate(char acc, decimal* values, long count)
		{
			return acc;
		}

		/// <summary>
		/// Computes one aggregate over the column and writes it at position 0 of the result column.
		/// BeginWrite and BeginRead open access before any pointer is taken, and the End calls
		/// close it in reverse order.
		/// </summary>
		unsafe void ProcessWithNoGrouping(decimal[]buf, char[] a)
		{
			char acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite(true);
			_column.BeginRead(true);
			// The whole column is treated as one group, so _curGroupLen holds the column's row
			// count while Accumulate runs.
			_curGroupLen = _column.Count;
			if (_filterOids != null)
			{
				// Every filter entry is a row offset into the column, so the aggregate covers just
				// the filtered rows, in filter order.
				long count = _filterOids.Count;
				long* pidx = (long*)_filterOids.PtrRead;
				decimal* pVals = (decimal*)_column.PtrRead;
				for (long i = 0; i < count; i++)
				{
					acc = Accumulate(acc, pVals + *(pidx + i), 1);
				}
			}
			else
			{
				// Without a filter only _range is aggregated; with StartPosition 100,
				// _startGroupValue 96 and Length 4, elements 4 to 7 are read.
				long count = _range.Length;
				acc = Accumulate(acc, (decimal*)_column.PtrRead + _range.StartPosition - _startGroupValue, count);
			}

			// ResultAccumulator runs once on the finished accumulator, not once per row.
			_resultColumn.Write(0, ResultAccumulator(acc));

			_column.EndRead(true);
			_resultColumn.EndWrite(true);
		}		
		/// <summary>
		/// Aggregates the single group at _curGroupIndex through indexBuf. The caller must set
		/// _curGroupLen first, since it is read, not computed, here; indexBuf needs at least
		/// min(_curGroupLen, 100000) slots.
		/// </summary>
		private void ProcessGroup(decimal[] indexBuf, char[] res)
		{
			char acc;
			InitAccumulator(out acc);
			long left = _curGroupLen;
			while (left > 0)
			{
				// Caps each pass at 100000 values: a group of 250000 is read as 100000, 100000,
				// then 50000. A group of length 0 skips the loop and yields the initial
				// accumulator.
				int cnt = (int)Math.Min(left, 100000L);
				// The source offset is the group start plus the values already consumed
				// (_curGroupLen - left), shifted by _startGroupValue.
				_column.ReadArray(_filterOids, _prevGroupValue + (_curGroupLen - left) - _startGroupValue, indexBuf, cnt);
				acc = Accumulate(acc, indexBuf, 0, cnt);
				left -= cnt;
			}
			// _curGroupIndex is used before it is incremented, so res is indexed by group number.
			res[_curGroupIndex] = ResultAccumulator(acc);

			// _groupBuf holds each group's end offset; as the new _prevGroupValue it becomes the
			// next group's start, and only then does the group index advance.
			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}
		/// <summary>
		/// Aggregates a run of consecutive groups from one ReadArray call. findGroupNum(count)
		/// gives the index of the run's last group, and every value from _prevGroupValue to that
		/// group's end is read at once, so indexBuf needs readCount slots.
		/// </summary>
		private void ProcessGroups(decimal[] indexBuf, int count, char[] res)
		{
			int curGroupNum = findGroupNum(count);
			// Example: _prevGroupValue 10, _groupBuf[cur] 14, _groupBuf[cur + 1] 20 and
			// curGroupNum cur + 1 give readCount 10; the first group uses slots 0 to 3, the second
			// slots 4 to 9.
			int readCount = (int)(_groupBuf[curGroupNum] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, readCount);
			long pos = 0;
			// Each pass consumes the next _curGroupLen buffered values from pos, in _groupBuf
			// order; the loop leaves _curGroupIndex at curGroupNum + 1.
			while (_curGroupIndex <= curGroupNum)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				char acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);

				_prevGroupValue = _groupBuf[_curGroupIndex];
				_curGroupIndex++;
			}

		}
		/// <summary>
		/// Double accumulators start at 0, which is what an empty group reports with these bodies.
		/// </summary>
		internal virtual void InitAccumulator(out double acc)
		{
			acc = 0;
		}
		/// <summary>
		/// Identity finish: the stored result is the accumulator itself.
		/// </summary>
		internal virtual double ResultAccumulator(double acc)
		{
			return acc;
		}
		/// <summary>
		/// Same group walk as the decimal overload, reading long values and storing doubles.
		/// </summary>
		private unsafe void process(Column groups, long[] indexBuf, double[]res)
		{
			bool filter = _filterOids != null;
			long* pidx = filter ? (long*)_filterOids.PtrRead : null;
			long* pGroupEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			double* pRes = (double*)_resultColumn.PtrRead;
			double acc;
			// The cast makes pData + k address the k-th long (8 bytes each) rather than the k-th
			// byte.
			long* pData = (long*)_column.PtrRead;

			for (long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
					pGroup < pGroupEnd; pGroup++)
			{
				// A group whose end equals the previous end has length 0; it feeds no values, and
				// ResultAccumulator of the initial 0 is stored.
				_curGroupLen = *pGroup - _prevGroupValue;
				InitAccumulator(out acc);
				if (filter)
				{
					for (int i = 0; i < _curGroupLen; ++i)
						acc = Accumulate(acc, (pData + *(pidx + (_prevGroupValue + i))), 1);
				}
				else
					acc = Accumulate(acc, (pData + _prevGroupValue - _startGroupValue), _curGroupLen);

				*pRes++ = ResultAccumulator(acc);
				// pRes has already moved past this group's slot; this sets the next group's start.
				_prevGroupValue = *pGroup;
			}
			_resultColumn.Count = _rangeGroups.Length;
		}
		/// <summary>
		/// ProcessGroup always passes offset 0 here, while ProcessGroups passes the running buffer
		/// position.
		/// </summary>
		internal virtual double Accumulate(double acc, long[] values, int offset, int count)
		{
			return acc;
		}
		internal virtual unsafe double Accumulate(double acc, long* values, long count)
		{
			return acc;
		}

		/// <summary>
		/// Whole-column aggregate for long data, with the same Begin, accumulate, Write(0), End
		/// order as the decimal overload.
		/// </summary>
		unsafe void ProcessWithNoGrouping(long[]buf, double[] a)
		{
			double acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite(true);
			_column.BeginRead(true);
			_curGroupLen = _column.Count;
			if (_filterOids != null)
			{
				long count = _filterOids.Count;
				long* pidx = (long*)_filterOids.PtrRead;
				long* pVals = (long*)_column.PtrRead;
				for (long i = 0; i < count; i++)
				{
					acc = Accumulate(acc, pVals + *(pidx + i), 1);
				}
			}
			else
			{
				long count = _range.Length;
				// The cast to long* comes before the offset is added, so StartPosition -
				// _startGroupValue counts elements, not bytes.
				acc = Accumulate(acc, (long*)_column.PtrRead + _range.StartPosition - _startGroupValue, count);
			}

			_resultColumn.Write(0, ResultAccumulator(acc));

			_column.EndRead(true);
			_resultColumn.EndWrite(true);
		}		
		/// <summary>
		/// Chunked single-group aggregate for long data; each chunk overwrites indexBuf only after
		/// the previous chunk was folded into acc.
		/// </summary>
		private void ProcessGroup(long[] indexBuf, double[] res)
		{
			double acc;
			InitAccumulator(out acc);
			long left = _curGroupLen;
			while (left > 0)
			{
				// Math.Min works on longs, and the 100000 cap makes the cast to int lossless.
				int cnt = (int)Math.Min(left, 100000L);
				_column.ReadArray(_filterOids, _prevGroupValue + (_curGroupLen - left) - _startGroupValue, indexBuf, cnt);
				acc = Accumulate(acc, indexBuf, 0, cnt);
				left -= cnt;
			}
			res[_curGroupIndex] = ResultAccumulator(acc);

			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}
		private void ProcessGroups(long[] indexBuf, int count, double[] res)
		{
			// The count argument goes only to findGroupNum; the read length comes from _groupBuf.
			int curGroupNum = findGroupNum(count);
			int readCount = (int)(_groupBuf[curGroupNum] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, readCount);
			long pos = 0;
			while (_curGroupIndex <= curGroupNum)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				double acc;
				InitAccumulator(out acc);
				// pos and _curGroupLen stay within readCount, itself an int, so these casts keep
				// their values.
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);

				_prevGroupValue = _groupBuf[_curGroupIndex];
				_curGroupIndex++;
			}

		}
		/// <summary>
		/// Group walk for int data with double results; the int values reach Accumulate as int*
		/// with no conversion.
		/// </summary>
		private unsafe void process(Column groups, int[] indexBuf, double[]res)
		{
			bool filter = _filterOids != null;
			long* pidx = filter ? (long*)_filterOids.PtrRead : null;
			long* pGroupEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			double* pRes = (double*)_resultColumn.PtrRead;
			double acc;
			int* pData = (int*)_column.PtrRead;

			for (long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
					pGroup < pGroupEnd; pGroup++)
			{
				_curGroupLen = *pGroup - _prevGroupValue;
				InitAccumulator(out acc);
				if (filter)
				{
					// Filter entries _prevGroupValue through _prevGroupValue + _curGroupLen - 1
					// give the rows, e.g. entries 10 to 13 for a group ending at 14.
					for (int i = 0; i < _curGroupLen; ++i)
						acc = Accumulate(acc, (pData + *(pidx + (_prevGroupValue + i))), 1);
				}
				else
					acc = Accumulate(acc, (pData + _prevGroupValue - _startGroupValue), _curGroupLen);

				*pRes++ = ResultAccumulator(acc);
				_prevGroupValue = *pGroup;
			}
			_resultColumn.Count = _rangeGroups.Length;
		}
		internal virtual double Accumulate(double acc, int[] values, int offset, int count)
		{
			return acc;
		}
		internal virtual unsafe double Accumulate(double acc, int* values, long count)
		{
			return acc;
		}

		/// <summary>
		/// Filtered: one Accumulate call per filter entry; unfiltered: a single call over the whole
		/// range.
		/// </summary>
		unsafe void ProcessWithNoGrouping(int[]buf, double[] a)
		{
			double acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite(true);
			_column.BeginRead(true);
			_curGroupLen = _column.Count;
			if (_filterOids != null)
			{
				long count = _filterOids.Count;
				long* pidx = (long*)_filterOids.PtrRead;
				int* pVals = (int*)_column.PtrRead;
				for (long i = 0; i < count; i++)
				{
					acc = Accumulate(acc, pVals + *(pidx + i), 1);
				}
			}
			else
			{
				long count = _range.Length;
				acc = Accumulate(acc, (int*)_column.PtrRead + _range.StartPosition - _startGroupValue, count);
			}

			_resultColumn.Write(0, ResultAccumulator(acc));

			_column.EndRead(true);
			_resultColumn.EndWrite(true);
		}		
		private void ProcessGroup(int[] indexBuf, double[] res)
		{
			double acc;
			InitAccumulator(out acc);
			long left = _curGroupLen;
			while (left > 0)
			{
				// Each pass reads min(left, 100000) values, so the final pass may be shorter than
				// the rest.
				int cnt = (int)Math.Min(left, 100000L);
				_column.ReadArray(_filterOids, _prevGroupValue + (_curGroupLen - left) - _startGroupValue, indexBuf, cnt);
				acc = Accumulate(acc, indexBuf, 0, cnt);
				left -= cnt;
			}
			res[_curGroupIndex] = ResultAccumulator(acc);

			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}
		private void ProcessGroups(int[] indexBuf, int count, double[] res)
		{
			int curGroupNum = findGroupNum(count);
			int readCount = (int)(_groupBuf[curGroupNum] - _prevGroupValue);
			// One read covers every group up to curGroupNum, with _filterOids passed as in
			// ProcessGroup.
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, readCount);
			long pos = 0;
			while (_curGroupIndex <= curGroupNum)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				double acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				// pos is the start of the next group inside indexBuf.
				pos += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);

				_prevGroupValue = _groupBuf[_curGroupIndex];
				_curGroupIndex++;
			}

		}
		/// <summary>
		/// Group walk for short data with double results.
		/// </summary>
		private unsafe void process(Column groups, short[] indexBuf, double[]res)
		{
			bool filter = _filterOids != null;
			long* pidx = filter ? (long*)_filterOids.PtrRead : null;
			long* pGroupEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			double* pRes = (double*)_resultColumn.PtrRead;
			double acc;
			// With short*, pData + 5 addresses the value 10 bytes past the start.
			short* pData = (short*)_column.PtrRead;

			for (long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
					pGroup < pGroupEnd; pGroup++)
			{
				_curGroupLen = *pGroup - _prevGroupValue;
				InitAccumulator(out acc);
				if (filter)
				{
					for (int i = 0; i < _curGroupLen; ++i)
						acc = Accumulate(acc, (pData + *(pidx + (_prevGroupValue + i))), 1);
				}
				else
					acc = Accumulate(acc, (pData + _prevGroupValue - _startGroupValue), _curGroupLen);

				*pRes++ = ResultAccumulator(acc);
				// The new end becomes the start for the next group, including one handled by a
				// later call.
				_prevGroupValue = *pGroup;
			}
			_resultColumn.Count = _rangeGroups.Length;
		}
		internal virtual double Accumulate(double acc, short[] values, int offset, int count)
		{
			return acc;
		}
		/// <summary>
		/// This body ignores values and count and returns acc.
		/// </summary>
		internal virtual unsafe double Accumulate(double acc, short* values, long count)
		{
			return acc;
		}

		unsafe void ProcessWithNoGrouping(short[]buf, double[] a)
		{
			double acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite(true);
			_column.BeginRead(true);
			_curGroupLen = _column.Count;
			if (_filterOids != null)
			{
				long count = _filterOids.Count;
				long* pidx = (long*)_filterOids.PtrRead;
				// Filter entries are element offsets, so they are added to the short* after the
				// cast.
				short* pVals = (short*)_column.PtrRead;
				for (long i = 0; i < count; i++)
				{
					acc = Accumulate(acc, pVals + *(pidx + i), 1);
				}
			}
			else
			{
				long count = _range.Length;
				acc = Accumulate(acc, (short*)_column.PtrRead + _range.StartPosition - _startGroupValue, count);
			}

			_resultColumn.Write(0, ResultAccumulator(acc));

			_column.EndRead(true);
			_resultColumn.EndWrite(true);
		}		
		private void ProcessGroup(short[] indexBuf, double[] res)
		{
			double acc;
			InitAccumulator(out acc);
			long left = _curGroupLen;
			while (left > 0)
			{
				// A group of exactly 100000 values is read in one pass; 100001 needs two, the
				// second of 1 value.
				int cnt = (int)Math.Min(left, 100000L);
				_column.ReadArray(_filterOids, _prevGroupValue + (_curGroupLen - left) - _startGroupValue, indexBuf, cnt);
				acc = Accumulate(acc, indexBuf, 0, cnt);
				left -= cnt;
			}
			res[_curGroupIndex] = ResultAccumulator(acc);

			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}
		private void ProcessGroups(short[] indexBuf, int count, double[] res)
		{
			// The run's last group fixes readCount, so every group in the run must already have
			// its end in _groupBuf.
			int curGroupNum = findGroupNum(count);
			int readCount = (int)(_groupBuf[curGroupNum] - _prevGroupValue);
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, readCount);
			long pos = 0;
			while (_curGroupIndex <= curGroupNum)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				double acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);

				_prevGroupValue = _groupBuf[_curGroupIndex];
				_curGroupIndex++;
			}

		}
		/// <summary>
		/// Group walk for byte data with double results.
		/// </summary>
		private unsafe void process(Column groups, byte[] indexBuf, double[]res)
		{
			bool filter = _filterOids != null;
			long* pidx = filter ? (long*)_filterOids.PtrRead : null;
			long* pGroupEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			double* pRes = (double*)_resultColumn.PtrRead;
			double acc;
			// No cast is needed because PtrRead already yields byte*, whose step is one byte per
			// element.
			byte* pData = _column.PtrRead;

			for (long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
					pGroup < pGroupEnd; pGroup++)
			{
				_curGroupLen = *pGroup - _prevGroupValue;
				InitAccumulator(out acc);
				if (filter)
				{
					for (int i = 0; i < _curGroupLen; ++i)
						acc = Accumulate(acc, (pData + *(pidx + (_prevGroupValue + i))), 1);
				}
				else
					acc = Accumulate(acc, (pData + _prevGroupValue - _startGroupValue), _curGroupLen);

				*pRes++ = ResultAccumulator(acc);
				// Updating here, after the result is stored, keeps the two branches above reading
				// from the group's own start.
				_prevGroupValue = *pGroup;
			}
			_resultColumn.Count = _rangeGroups.Length;
		}
		internal virtual double Accumulate(double acc, byte[] values, int offset, int count)
		{
			return acc;
		}
		internal virtual unsafe double Accumulate(double acc, byte* values, long count)
		{
			return acc;
		}

		/// <summary>
		/// Whole-column aggregate for byte data, written at result position 0.
		/// </summary>
		unsafe void ProcessWithNoGrouping(byte[]buf, double[] a)
		{
			double acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite(true);
			_column.BeginRead(true);
			_curGroupLen = _column.Count;
			if (_filterOids != null)
			{
				long count = _filterOids.Count;
				long* pidx = (long*)_filterOids.PtrRead;
				// pVals takes PtrRead as is, since it is already a byte pointer.
				byte* pVals = _column.PtrRead;
				for (long i = 0; i < count; i++)
				{
					acc = Accumulate(acc, pVals + *(pidx + i), 1);
				}
			}
			else
			{
				long count = _range.Length;
				acc = Accumulate(acc, (byte*)_column.PtrRead + _range.StartPosition - _startGroupValue, count);
			}

			_resultColumn.Write(0, ResultAccumulator(acc));

			_column.EndRead(true);
			_resultColumn.EndWrite(true);
		}		
		private void ProcessGroup(byte[] indexBuf, double[] res)
		{
			double acc;
			InitAccumulator(out acc);
			long left = _curGroupLen;
			while (left > 0)
			{
				// Offsets into the group advance by cnt each pass through left.
				int cnt = (int)Math.Min(left, 100000L);
				_column.ReadArray(_filterOids, _prevGroupValue + (_curGroupLen - left) - _startGroupValue, indexBuf, cnt);
				acc = Accumulate(acc, indexBuf, 0, cnt);
				left -= cnt;
			}
			res[_curGroupIndex] = ResultAccumulator(acc);

			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}
		private void ProcessGroups(byte[] indexBuf, int count, double[] res)
		{
			int curGroupNum = findGroupNum(count);
			int readCount = (int)(_groupBuf[curGroupNum] - _prevGroupValue);
			// Reads readCount bytes starting at the run's first row, shifted by _startGroupValue.
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, readCount);
			long pos = 0;
			while (_curGroupIndex <= curGroupNum)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				double acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);

				_prevGroupValue = _groupBuf[_curGroupIndex];
				_curGroupIndex++;
			}

		}
		/// <summary>
		/// Group walk for char data with double results; char values reach Accumulate as char*, two
		/// bytes per element.
		/// </summary>
		private unsafe void process(Column groups, char[] indexBuf, double[]res)
		{
			bool filter = _filterOids != null;
			long* pidx = filter ? (long*)_filterOids.PtrRead : null;
			long* pGroupEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			double* pRes = (double*)_resultColumn.PtrRead;
			double acc;
			char* pData = (char*)_column.PtrRead;

			for (long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
					pGroup < pGroupEnd; pGroup++)
			{
				_curGroupLen = *pGroup - _prevGroupValue;
				InitAccumulator(out acc);
				if (filter)
				{
					for (int i = 0; i < _curGroupLen; ++i)
						acc = Accumulate(acc, (pData + *(pidx + (_prevGroupValue + i))), 1);
				}
				else
					acc = Accumulate(acc, (pData + _prevGroupValue - _startGroupValue), _curGroupLen);

				*pRes++ = ResultAccumulator(acc);
				// _prevGroupValue must stay in step with the group entries, since lengths come
				// from consecutive differences.
				_prevGroupValue = *pGroup;
			}
			_resultColumn.Count = _rangeGroups.Length;
		}
		internal virtual double Accumulate(double acc, char[] values, int offset, int count)
		{
			return acc;
		}
		internal virtual unsafe double Accumulate(double acc, char* values, long count)
		{
			return acc;
		}

		/// <summary>
		/// Whole-column aggregate for char data; the result lands in result slot 0.
		/// </summary>
		unsafe void ProcessWithNoGrouping(char[]buf, double[] a)
		{
			double acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite(true);
			_column.BeginRead(true);
			_curGroupLen = _column.Count;
			if (_filterOids != null)
			{
				long count = _filterOids.Count;
				long* pidx = (long*)_filterOids.PtrRead;
				char* pVals = (char*)_column.PtrRead;
				for (long i = 0; i < count; i++)
				{
					acc = Accumulate(acc, pVals + *(pidx + i), 1);
				}
			}
			else
			{
				long count = _range.Length;
				acc = Accumulate(acc, (char*)_column.PtrRead + _range.StartPosition - _startGroupValue, count);
			}

			_resultColumn.Write(0, ResultAccumulator(acc));

			_column.EndRead(true);
			_resultColumn.EndWrite(true);
		}		
		private void ProcessGroup(char[] indexBuf, double[] res)
		{
			double acc;
			InitAccumulator(out acc);
			long left = _curGroupLen;
			while (left > 0)
			{
				// The starting offset moves by the amount already read, as _curGroupLen - left
				// grows by cnt each pass.
				int cnt = (int)Math.Min(left, 100000L);
				_column.ReadArray(_filterOids, _prevGroupValue + (_curGroupLen - left) - _startGroupValue, indexBuf, cnt);
				acc = Accumulate(acc, indexBuf, 0, cnt);
				left -= cnt;
			}
			res[_curGroupIndex] = ResultAccumulator(acc);

			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}
		private void ProcessGroups(char[] indexBuf, int count, double[] res)
		{
			int curGroupNum = findGroupNum(count);
			int readCount = (int)(_groupBuf[curGroupNum] - _prevGroupValue);
			// The whole run is read once; the loop below only slices indexBuf.
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, readCount);
			long pos = 0;
			while (_curGroupIndex <= curGroupNum)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				double acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);

				_prevGroupValue = _groupBuf[_curGroupIndex];
				_curGroupIndex++;
			}

		}
		/// <summary>
		/// Group walk for double data, storing the double results unchanged in type.
		/// </summary>
		private unsafe void process(Column groups, double[] indexBuf, double[]res)
		{
			bool filter = _filterOids != null;
			long* pidx = filter ? (long*)_filterOids.PtrRead : null;
			long* pGroupEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			double* pRes = (double*)_resultColumn.PtrRead;
			double acc;
			// The double* cast makes pData + k step 8 bytes per element.
			double* pData = (double*)_column.PtrRead;

			for (long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
					pGroup < pGroupEnd; pGroup++)
			{
				_curGroupLen = *pGroup - _prevGroupValue;
				InitAccumulator(out acc);
				if (filter)
				{
					for (int i = 0; i < _curGroupLen; ++i)
						acc = Accumulate(acc, (pData + *(pidx + (_prevGroupValue + i))), 1);
				}
				else
					acc = Accumulate(acc, (pData + _prevGroupValue - _startGroupValue), _curGroupLen);

				*pRes++ = ResultAccumulator(acc);
				// After the last group, _prevGroupValue holds the end of the range's final group.
				_prevGroupValue = *pGroup;
			}
			_resultColumn.Count = _rangeGroups.Length;
		}
		internal virtual double Accumulate(double acc, double[] values, int offset, int count)
		{
			return acc;
		}
		internal virtual unsafe double Accumulate(double acc, double* values, long count)
		{
			return acc;
		}

		/// <summary>
		/// Whole-column aggregate for double data.
		/// </summary>
		unsafe void ProcessWithNoGrouping(double[]buf, double[] a)
		{
			double acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite(true);
			_column.BeginRead(true);
			_curGroupLen = _column.Count;
			if (_filterOids != null)
			{
				long count = _filterOids.Count;
				long* pidx = (long*)_filterOids.PtrRead;
				double* pVals = (double*)_column.PtrRead;
				for (long i = 0; i < count; i++)
				{
					acc = Accumulate(acc, pVals + *(pidx + i), 1);
				}
			}
			else
			{
				long count = _range.Length;
				// Unfiltered input is one contiguous block of _range.Length values.
				acc = Accumulate(acc, (double*)_column.PtrRead + _range.StartPosition - _startGroupValue, count);
			}

			_resultColumn.Write(0, ResultAccumulator(acc));

			_column.EndRead(true);
			_resultColumn.EndWrite(true);
		}		
		/// <summary>
		/// Single-group aggregate for double data, read in chunks of at most 100000 values.
		/// </summary>
		private void ProcessGroup(double[] indexBuf, double[] res)
		{
			double acc;
			InitAccumulator(out acc);
			long left = _curGroupLen;
			while (left > 0)
			{
				int cnt = (int)Math.Min(left, 100000L);
				_column.ReadArray(_filterOids, _prevGroupValue + (_curGroupLen - left) - _startGroupValue, indexBuf, cnt);
				acc = Accumulate(acc, indexBuf, 0, cnt);
				left -= cnt;
			}
			res[_curGroupIndex] = ResultAccumulator(acc);

			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}
		private void ProcessGroups(double[] indexBuf, int count, double[] res)
		{
			int curGroupNum = findGroupNum(count);
			int readCount = (int)(_groupBuf[curGroupNum] - _prevGroupValue);
			// For a run of groups of lengths 4 and 6, a single read of 10 values feeds both.
			_column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, readCount);
			long pos = 0;
			while (_curGroupIndex <= curGroupNum)
			{
				_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
				double acc;
				InitAccumulator(out acc);
				acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
				pos += _curGroupLen;
				res[_curGroupIndex] = ResultAccumulator(acc);

				_prevGroupValue = _groupBuf[_curGroupIndex];
				_curGroupIndex++;
			}

		}
		/// <summary>
		/// Group walk for float data with double results; the float values reach Accumulate as
		/// float*.
		/// </summary>
		private unsafe void process(Column groups, float[] indexBuf, double[]res)
		{
			bool filter = _filterOids != null;
			long* pidx = filter ? (long*)_filterOids.PtrRead : null;
			long* pGroupEnd = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;
			double* pRes = (double*)_resultColumn.PtrRead;
			double acc;
			// The float* cast makes pointer steps 4 bytes per element.
			float* pData = (float*)_column.PtrRead;

			for (long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
					pGroup < pGroupEnd; pGroup++)
			{
				_curGroupLen = *pGroup - _prevGroupValue;
				InitAccumulator(out acc);
				if (filter)
				{
					for (int i = 0; i < _curGroupLen; ++i)
						acc = Accumulate(acc, (pData + *(pidx + (_prevGroupValue + i))), 1);
				}
				else
					acc = Accumulate(acc, (pData + _prevGroupValue - _startGroupValue), _curGroupLen);

				*pRes++ = ResultAccumulator(acc);
				_prevGroupValue = *pGroup;
			}
			_resultColumn.Count = _rangeGroups.Length;
		}
		internal virtual double Accumulate(double acc, float[] values, int offset, int count)
		{
			return acc;
		}
		internal virtual unsafe double Accumulate(double acc, float* values, long count)
		{
			return acc;
		}

		/// <summary>
		/// Whole-column aggregate for float data with a double result.
		/// </summary>
		unsafe void ProcessWithNoGrouping(float[]buf, double[] a)
		{
			double acc;
			InitAccumulator(out acc);
			_resultColumn.BeginWrite(true);
			_column.BeginRead(true);
			_curGroupLen = _column.Count;
			if (_filterOids != null)
			{
				long count = _filterOids.Count;
				long* pidx = (long*)_filterOids.PtrRead;
				float* pVals = (float*)_column.PtrRead;
				for (long i = 0; i < count; i++)
				{
					acc = Accumulate(acc, pVals + *(pidx + i), 1);
				}
			}
			else
			{
				long count = _range.Length;
				// The offset is applied after the cast, so it counts floats.
				acc = Accumulate(acc, (float*)_column.PtrRead + _range.StartPosition - _startGroupValue, count);
			}

			_resultColumn.Write(0, ResultAccumulator(acc));

			_column.EndRead(true);
			_resultColumn.EndWrite(true);
		}		
		/// <summary>
		/// Chunked single-group aggregate for float data, in the same order as the others: init,
		/// chunked reads, store at _curGroupIndex, then advance _prevGroupValue and _curGroupIndex.
		/// </summary>
		private void ProcessGroup(float[] indexBuf, double[] res)
		{
			double acc;
			InitAccumulator(out acc);
			long left = _curGroupLen;
			while (left > 0)
			{
				// The 100000 cap bounds each read into indexBuf.
				int cnt = (int)Math.Min(left, 100000L);
				_column.ReadArray(_filterOids, _prevGroupValue + (_curGroupLen - left) - _startGroupValue, indexBuf, cnt);
				acc = Accumulate(acc, indexBuf, 0, cnt);
				left -= cnt;
			}
			res[_curGroupIndex] = ResultAccumulator(acc);

			// Updating _prevGroupValue before _curGroupIndex lets the next call read the following
			// group's end from _groupBuf.
			_prevGroupValue = _groupBuf[_curGroupIndex];
			_curGroupIndex++;
		}	
	}
}
#pragma warning restore 1591
