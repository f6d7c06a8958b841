using System;

namespace C1.DataEngine
{
  internal partial class GroupOperation : BaseGroupOperation
  {
    #region with no grouping

    /// <summary>
    /// Computes one result over the whole column or filtered set and writes it at index 0 of the
    /// result column. The read scope is nested inside the write scope: BeginWrite, BeginRead, then
    /// EndRead, EndWrite.
    /// </summary>
#if REPEATED_MEMBER
    private unsafe void ProcessWithNoGrouping(short[] buf, int[] a)
    {
      int acc;
      InitAccumulator(out acc);

      _resultColumn.BeginWrite();
      _column.BeginRead();

      // ResultAccumulator compares the null count against _curGroupLen, so both must be set before
      // accumulating. Otherwise the values left over from the last group would decide whether the
      // result becomes the null value.
      _curGroupLen = _column.Count;
      _curGroupNullsCount = 0;

      // With a filter, each entry of _filterOids is a row position, and each selected row is
      // accumulated one at a time, in filter order. Without a filter, one contiguous run of
      // _range.Length values is accumulated.
      bool hasFilter = _filterOids != null;
      if (hasFilter)
      {
        // Filter entries are used as offsets straight from the column start. The unfiltered branch
        // below subtracts _startGroupValue.
        long* pFilter = (long*)_filterOids.PtrRead;
        short* pSource = (short*)_column.PtrRead;
        for (long i = 0; i < _filterOids.Count; i++)
          acc = Accumulate(acc, pSource + pFilter[i], 1);
      }
      else
        acc = Accumulate(acc, (short*)_column.PtrRead + (_range.StartPosition - _startGroupValue), _range.Length);

      // Apply ResultAccumulator before writing, so an all-null input under _allowNull stores the
      // column's null value instead of the raw accumulator.
      _resultColumn.Write(0, ResultAccumulator(acc));
      _column.EndRead();
      _resultColumn.EndWrite();
    }
#endif

    // reads and processes section [prevGroupValue..groupBuf[CurrentGroupIndex])
#if REPEATED_MEMBER
    private void ProcessGroup(short[] indexBuf, int[] res)
    {
      int acc;
      InitAccumulator(out acc);

      // If _curGroupLen is 0, the loop never runs and the untouched accumulator goes to
      // ResultAccumulator. Under _allowNull this gives the null value, because 0 nulls equals
      // length 0.
      long rest = 0;
      while (rest < _curGroupLen)
      {
        // Reads the group in slices of at most 100000 values, so indexBuf never needs more room
        // than that. For example, a group of 250000 rows is read as 100000, 100000 and 50000.
        int cnt = (int)Math.Min(_curGroupLen - rest, 100000L);
        // Each slice starts where the previous one ended. _prevGroupValue is an absolute row
        // position, rebased by _startGroupValue into the column's own positions.
        _column.ReadArray(_filterOids, _prevGroupValue + rest - _startGroupValue, indexBuf, cnt);

        acc = Accumulate(acc, indexBuf, 0, cnt);
        rest += cnt;
      }

      res[_curGroupIndex] = ResultAccumulator(acc);

      // Group boundaries are exclusive end positions, so this group's end becomes the next group's
      // start. The order matters: store the result first, then advance the index.
      _prevGroupValue = _groupBuf[_curGroupIndex];
      _curGroupIndex++;
    }
#endif

    // _curGroupIndex is global, tracks where we are in _groupBuf
    // reads and processes section [prevGroupValue..groupBuf[endGroupIndex])
#if REPEATED_MEMBER
    private void ProcessGroups(short[] indexBuf, int count, int[] res)
    {
      // Reads every group up to lastGroupNum in a single ReadArray call, so indexBuf must hold the
      // combined length of those groups. The length is cast to int, so it must fit in an int.
      int lastGroupNum = findGroupNum(count);
      int length = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);
      _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, length);

      // process these groups
      long curPos = 0;
      // The groups lie back to back in indexBuf. curPos is the offset where each one starts. For
      // example, with _prevGroupValue 10 and boundaries 13 and 18, group lengths are 3 and 5, at
      // offsets 0 and 3.
      while (_curGroupIndex <= lastGroupNum)
      {
        // _curGroupLen and the null counter are per group. They are reset before InitAccumulator,
        // because ResultAccumulator reads them.
        _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
        _curGroupNullsCount = 0;

        int acc;
        InitAccumulator(out acc);

        acc = Accumulate(acc, indexBuf, (int)curPos, (int)_curGroupLen);
        curPos += _curGroupLen;

        res[_curGroupIndex] = ResultAccumulator(acc);

        // _curGroupIndex and _prevGroupValue persist across calls, so the next call continues from
        // the first group not yet processed.
        _prevGroupValue = _groupBuf[_curGroupIndex];
        _curGroupIndex++;
      }
    }
#endif
    #endregion

    #region with no grouping

#if REPEATED_MEMBER
    private unsafe void ProcessWithNoGrouping(sbyte[] buf, int[] a)
    {
      int acc;
      InitAccumulator(out acc);

      _resultColumn.BeginWrite();
      _column.BeginRead();

      _curGroupLen = _column.Count;
      _curGroupNullsCount = 0;

      bool hasFilter = _filterOids != null;
      if (hasFilter)
      {
        long* pFilter = (long*)_filterOids.PtrRead;
        sbyte* pSource = (sbyte*)_column.PtrRead;
        for (long i = 0; i < _filterOids.Count; i++)
          acc = Accumulate(acc, pSource + pFilter[i], 1);
      }
      else
        acc = Accumulate(acc, (sbyte*)_column.PtrRead + (_range.StartPosition - _startGroupValue), _range.Length);

      _resultColumn.Write(0, ResultAccumulator(acc));
      _column.EndRead();
      _resultColumn.EndWrite();
    }
#endif

    // reads and processes section [prevGroupValue..groupBuf[CurrentGroupIndex])
#if REPEATED_MEMBER
    private void ProcessGroup(sbyte[] indexBuf, int[] res)
    {
      int acc;
      InitAccumulator(out acc);

      long rest = 0;
      while (rest < _curGroupLen)
      {
        int cnt = (int)Math.Min(_curGroupLen - rest, 100000L);
        _column.ReadArray(_filterOids, _prevGroupValue + rest - _startGroupValue, indexBuf, cnt);

        acc = Accumulate(acc, indexBuf, 0, cnt);
        rest += cnt;
      }

      res[_curGroupIndex] = ResultAccumulator(acc);

      _prevGroupValue = _groupBuf[_curGroupIndex];
      _curGroupIndex++;
    }
#endif

    // _curGroupIndex is global, tracks where we are in _groupBuf
    // reads and processes section [prevGroupValue..groupBuf[endGroupIndex])
#if REPEATED_MEMBER
    private void ProcessGroups(sbyte[] indexBuf, int count, int[] res)
    {
      int lastGroupNum = findGroupNum(count);
      int length = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);
      _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, length);

      // process these groups
      long curPos = 0;
      while (_curGroupIndex <= lastGroupNum)
      {
        _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
        _curGroupNullsCount = 0;

        int acc;
        InitAccumulator(out acc);

        acc = Accumulate(acc, indexBuf, (int)curPos, (int)_curGroupLen);
        curPos += _curGroupLen;

        res[_curGroupIndex] = ResultAccumulator(acc);

        _prevGroupValue = _groupBuf[_curGroupIndex];
        _curGroupIndex++;
      }
    }
#endif

    /// <summary>
    /// Walks the group boundaries in _rangeGroups directly in memory and writes one result per
    /// group, in order, into the result column.
    /// </summary>
#if REPEATED_MEMBER
    private unsafe void process(ColumnImpl groups, sbyte[] indexBuf, int[] res)
    {
      bool hasFilter = _filterOids != null;
      long* pFilter = !hasFilter ? null : (long*)_filterOids.PtrRead;
      long* p = (long*)groups.PtrRead + _rangeGroups.StartPosition;
      // EndPosition is inclusive, hence the + 1. For example, StartPosition 2 and EndPosition 4
      // visit three boundaries.
      long* lim = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;

      // pDest advances once per group, so the output position follows the boundary order rather
      // than any group index.
      int* pDest = (int*)_resultColumn.PtrRead;
      sbyte* pSource = (sbyte*)_column.PtrRead;

      while (p < lim)
      {
        // Each boundary is the exclusive end of its group, so the length is the difference from
        // the previous boundary. Equal boundaries give an empty group.
        _curGroupLen = *p - _prevGroupValue;
        _curGroupNullsCount = 0;
        int acc;
        InitAccumulator(out acc);
        // With a filter, the group's rows are located through _filterOids at positions
        // _prevGroupValue + i. Each row is accumulated on its own.
        if (hasFilter)
          for (int i = 0; i < _curGroupLen; i++)
            acc = Accumulate(acc, pSource + pFilter[_prevGroupValue + i], 1);
        else
          acc = Accumulate(acc, pSource + _prevGroupValue - _startGroupValue, _curGroupLen);

        *(pDest++) = ResultAccumulator(acc);
        // Must follow the write, since the next group's length is measured from this boundary.
        _prevGroupValue = *p;

        p++;
      }
      // The count is set only after all writes, and equals the number of boundaries visited.
      _resultColumn.Count = _rangeGroups.Length;
    }
#endif

    /// <summary>
    /// The base implementation leaves the accumulator unchanged. Derived operations override this
    /// to combine values[offset]..values[offset + count - 1].
    /// </summary>
#if REPEATED_MEMBER
    internal virtual int Accumulate(int acc, sbyte[] values, int offset, int count)
    {
      return acc;
    }
#endif
    /// <summary>
    /// The pointer form is used by the in-memory paths. count is a long, so a single call can cover
    /// a run longer than an int.
    /// </summary>
#if REPEATED_MEMBER
    internal virtual unsafe int Accumulate(int acc, sbyte* values, long count)
    {
      return acc;
    }
#endif
    #endregion

    #region with no grouping

#if REPEATED_MEMBER
    private unsafe void ProcessWithNoGrouping(byte[] buf, int[] a)
    {
      int acc;
      InitAccumulator(out acc);

      _resultColumn.BeginWrite();
      _column.BeginRead();

      _curGroupLen = _column.Count;
      _curGroupNullsCount = 0;

      bool hasFilter = _filterOids != null;
      if (hasFilter)
      {
        long* pFilter = (long*)_filterOids.PtrRead;
        byte* pSource = (byte*)_column.PtrRead;
        for (long i = 0; i < _filterOids.Count; i++)
          acc = Accumulate(acc, pSource + pFilter[i], 1);
      }
      else
        acc = Accumulate(acc, (byte*)_column.PtrRead + (_range.StartPosition - _startGroupValue), _range.Length);

      _resultColumn.Write(0, ResultAccumulator(acc));
      _column.EndRead();
      _resultColumn.EndWrite();
    }
#endif

    // reads and processes section [prevGroupValue..groupBuf[CurrentGroupIndex])
#if REPEATED_MEMBER
    private void ProcessGroup(byte[] indexBuf, int[] res)
    {
      int acc;
      InitAccumulator(out acc);

      long rest = 0;
      while (rest < _curGroupLen)
      {
        int cnt = (int)Math.Min(_curGroupLen - rest, 100000L);
        _column.ReadArray(_filterOids, _prevGroupValue + rest - _startGroupValue, indexBuf, cnt);

        acc = Accumulate(acc, indexBuf, 0, cnt);
        rest += cnt;
      }

      res[_curGroupIndex] = ResultAccumulator(acc);

      _prevGroupValue = _groupBuf[_curGroupIndex];
      _curGroupIndex++;
    }
#endif

    // _curGroupIndex is global, tracks where we are in _groupBuf
    // reads and processes section [prevGroupValue..groupBuf[endGroupIndex])
    private void ProcessGroups(byte[] indexBuf, int count, int[] res)
    {
      int lastGroupNum = findGroupNum(count);
      int length = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);
      _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, length);

      // process these groups
      long curPos = 0;
      while (_curGroupIndex <= lastGroupNum)
      {
        _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
        _curGroupNullsCount = 0;

        int acc;
        InitAccumulator(out acc);

        acc = Accumulate(acc, indexBuf, (int)curPos, (int)_curGroupLen);
        curPos += _curGroupLen;

        res[_curGroupIndex] = ResultAccumulator(acc);

        _prevGroupValue = _groupBuf[_curGroupIndex];
        _curGroupIndex++;
      }
    }

#if REPEATED_MEMBER
    private unsafe void process(ColumnImpl groups, byte[] indexBuf, int[] res)
    {
      bool hasFilter = _filterOids != null;
      long* pFilter = !hasFilter ? null : (long*)_filterOids.PtrRead;
      long* p = (long*)groups.PtrRead + _rangeGroups.StartPosition;
      long* lim = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;

      int* pDest = (int*)_resultColumn.PtrRead;
      byte* pSource = (byte*)_column.PtrRead;

      while (p < lim)
      {
        _curGroupLen = *p - _prevGroupValue;
        _curGroupNullsCount = 0;
        int acc;
        InitAccumulator(out acc);
        if (hasFilter)
          for (int i = 0; i < _curGroupLen; i++)
            acc = Accumulate(acc, pSource + pFilter[_prevGroupValue + i], 1);
        else
          acc = Accumulate(acc, pSource + _prevGroupValue - _startGroupValue, _curGroupLen);

        *(pDest++) = ResultAccumulator(acc);
        _prevGroupValue = *p;

        p++;
      }
      _resultColumn.Count = _rangeGroups.Length;
    }
#endif

#if REPEATED_MEMBER
    internal virtual int Accumulate(int acc, byte[] values, int offset, int count)
    {
      return acc;
    }
#endif
#if REPEATED_MEMBER
    internal virtual unsafe int Accumulate(int acc, byte* values, long count)
    {
      return acc;
    }
#endif
    #endregion

    #region with no grouping

    private unsafe void ProcessWithNoGrouping(char[] buf, int[] a)
    {
      int acc;
      InitAccumulator(out acc);

      _resultColumn.BeginWrite();
      _column.BeginRead();

      _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
      _curGroupNullsCount = 0;

      bool hasFilter = _filterOids != null;
      if (hasFilter)
      {
        long* pFilter = (long*)_filterOids.PtrRead;
        char* pSource = (char*)_column.PtrRead;
        for (long i = 0; i < _filterOids.Count; i++)
          acc = Accumulate(acc, pSource + pFilter[i], 1);
      }
      else
        acc = Accumulate(acc, (char*)_column.PtrRead + (_range.StartPosition - _startGroupValue), _range.Length);

      _resultColumn.Write(0, ResultAccumulator(acc));
      _column.EndRead();
      _resultColumn.EndWrite();
    }

    // reads and processes section [prevGroupValue..groupBuf[CurrentGroupIndex])
    private void ProcessGroup(char[] indexBuf, int[] res)
    {
      int acc;
      InitAccumulator(out acc);

      long rest = 0;
      while (rest < _curGroupLen)
      {
        int cnt = (int)Math.Min(_curGroupLen - rest, 100000L);
        _column.ReadArray(_filterOids, _prevGroupValue + rest - _startGroupValue, indexBuf, cnt);

        acc = Accumulate(acc, indexBuf, 0, cnt);
        rest += cnt;
      }

      res[_curGroupIndex] = ResultAccumulator(acc);

      _prevGroupValue = _groupBuf[_curGroupIndex];
      _curGroupIndex++;
    }

    // _curGroupIndex is global, tracks where we are in _groupBuf
    // reads and processes section [prevGroupValue..groupBuf[endGroupIndex])
    private void ProcessGroups(char[] indexBuf, int count, int[] res)
    {
      int lastGroupNum = findGroupNum(count);
      int length = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);
      _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, length);

      // process these groups
      long curPos = 0;
      while (_curGroupIndex <= lastGroupNum)
      {
        _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
        _curGroupNullsCount = 0;

        int acc;
        InitAccumulator(out acc);

        acc = Accumulate(acc, indexBuf, (int)curPos, (int)_curGroupLen);
        curPos += _curGroupLen;

        res[_curGroupIndex] = ResultAccumulator(acc);

        _prevGroupValue = _groupBuf[_curGroupIndex];
        _curGroupIndex++;
      }
    }

    private unsafe void process(ColumnImpl groups, char[] indexBuf, int[] res)
    {
      bool hasFilter = _filterOids != null;
      long* pFilter = !hasFilter ? null : (long*)_filterOids.PtrRead;
      long* p = (long*)groups.PtrRead + _rangeGroups.StartPosition;
      long* lim = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;

      int* pDest = (int*)_resultColumn.PtrRead;
      char* pSource = (char*)_column.PtrRead;

      while (p < lim)
      {
        _curGroupLen = *p - _prevGroupValue;
        _curGroupNullsCount = 0;
        int acc;
        InitAccumulator(out acc);
        if (hasFilter)
          for (int i = 0; i < _curGroupLen; i++)
            acc = Accumulate(acc, pSource + pFilter[_prevGroupValue + i], 1);
        else
          acc = Accumulate(acc, pSource + _prevGroupValue - _startGroupValue, _curGroupLen);

        *(pDest++) = ResultAccumulator(acc);
        _prevGroupValue = *p;

        p++;
      }
      _resultColumn.Count = _rangeGroups.Length;
    }

    internal virtual int Accumulate(int acc, char[] values, int offset, int count)
    {
      return acc;
    }
    internal virtual unsafe int Accumulate(int acc, char* values, long count)
    {
      return acc;
    }
    #endregion

    #region with no grouping

    private unsafe void ProcessWithNoGrouping(double[] buf, int[] a)
    {
      int acc;
      InitAccumulator(out acc);

      _resultColumn.BeginWrite();
      _column.BeginRead();

      _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
      _curGroupNullsCount = 0;

      bool hasFilter = _filterOids != null;
      if (hasFilter)
      {
        long* pFilter = (long*)_filterOids.PtrRead;
        double* pSource = (double*)_column.PtrRead;
        for (long i = 0; i < _filterOids.Count; i++)
          acc = Accumulate(acc, pSource + pFilter[i], 1);
      }
      else
        acc = Accumulate(acc, (double*)_column.PtrRead + (_range.StartPosition - _startGroupValue), _range.Length);

      _resultColumn.Write(0, ResultAccumulator(acc));
      _column.EndRead();
      _resultColumn.EndWrite();
    }

    // reads and processes section [prevGroupValue..groupBuf[CurrentGroupIndex])
    private void ProcessGroup(double[] indexBuf, int[] res)
    {
      int acc;
      InitAccumulator(out acc);

      long rest = 0;
      while (rest < _curGroupLen)
      {
        int cnt = (int)Math.Min(_curGroupLen - rest, 100000L);
        _column.ReadArray(_filterOids, _prevGroupValue + rest - _startGroupValue, indexBuf, cnt);

        acc = Accumulate(acc, indexBuf, 0, cnt);
        rest += cnt;
      }

      res[_curGroupIndex] = ResultAccumulator(acc);

      _prevGroupValue = _groupBuf[_curGroupIndex];
      _curGroupIndex++;
    }

    // _curGroupIndex is global, tracks where we are in _groupBuf
    // reads and processes section [prevGroupValue..groupBuf[endGroupIndex])
    private void ProcessGroups(double[] indexBuf, int count, int[] res)
    {
      int lastGroupNum = findGroupNum(count);
      int length = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);
      _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, length);

      // process these groups
      long curPos = 0;
      while (_curGroupIndex <= lastGroupNum)
      {
        _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
        _curGroupNullsCount = 0;

        int acc;
        InitAccumulator(out acc);

        acc = Accumulate(acc, indexBuf, (int)curPos, (int)_curGroupLen);
        curPos += _curGroupLen;

        res[_curGroupIndex] = ResultAccumulator(acc);

        _prevGroupValue = _groupBuf[_curGroupIndex];
        _curGroupIndex++;
      }
    }

    private unsafe void process(ColumnImpl groups, double[] indexBuf, int[] res)
    {
      bool hasFilter = _filterOids != null;
      long* pFilter = !hasFilter ? null : (long*)_filterOids.PtrRead;
      long* p = (long*)groups.PtrRead + _rangeGroups.StartPosition;
      long* lim = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;

      int* pDest = (int*)_resultColumn.PtrRead;
      double* pSource = (double*)_column.PtrRead;

      while (p < lim)
      {
        _curGroupLen = *p - _prevGroupValue;
        _curGroupNullsCount = 0;
        int acc;
        InitAccumulator(out acc);
        if (hasFilter)
          for (int i = 0; i < _curGroupLen; i++)
            acc = Accumulate(acc, pSource + pFilter[_prevGroupValue + i], 1);
        else
          acc = Accumulate(acc, pSource + _prevGroupValue - _startGroupValue, _curGroupLen);

        *(pDest++) = ResultAccumulator(acc);
        _prevGroupValue = *p;

        p++;
      }
      _resultColumn.Count = _rangeGroups.Length;
    }

    internal virtual int Accumulate(int acc, double[] values, int offset, int count)
    {
      return acc;
    }
    internal virtual unsafe int Accumulate(int acc, double* values, long count)
    {
      return acc;
    }
    #endregion

    #region with no grouping

    private unsafe void ProcessWithNoGrouping(float[] buf, int[] a)
    {
      int acc;
      InitAccumulator(out acc);

      _resultColumn.BeginWrite();
      _column.BeginRead();

      _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
      _curGroupNullsCount = 0;

      bool hasFilter = _filterOids != null;
      if (hasFilter)
      {
        long* pFilter = (long*)_filterOids.PtrRead;
        float* pSource = (float*)_column.PtrRead;
        for (long i = 0; i < _filterOids.Count; i++)
          acc = Accumulate(acc, pSource + pFilter[i], 1);
      }
      else
        acc = Accumulate(acc, (float*)_column.PtrRead + (_range.StartPosition - _startGroupValue), _range.Length);

      _resultColumn.Write(0, ResultAccumulator(acc));
      _column.EndRead();
      _resultColumn.EndWrite();
    }

    // reads and processes section [prevGroupValue..groupBuf[CurrentGroupIndex])
    private void ProcessGroup(float[] indexBuf, int[] res)
    {
      int acc;
      InitAccumulator(out acc);

      long rest = 0;
      while (rest < _curGroupLen)
      {
        int cnt = (int)Math.Min(_curGroupLen - rest, 100000L);
        _column.ReadArray(_filterOids, _prevGroupValue + rest - _startGroupValue, indexBuf, cnt);

        acc = Accumulate(acc, indexBuf, 0, cnt);
        rest += cnt;
      }

      res[_curGroupIndex] = ResultAccumulator(acc);

      _prevGroupValue = _groupBuf[_curGroupIndex];
      _curGroupIndex++;
    }

    // _curGroupIndex is global, tracks where we are in _groupBuf
    // reads and processes section [prevGroupValue..groupBuf[endGroupIndex])
    private void ProcessGroups(float[] indexBuf, int count, int[] res)
    {
      int lastGroupNum = findGroupNum(count);
      int length = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);
      _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, length);

      // process these groups
      long curPos = 0;
      while (_curGroupIndex <= lastGroupNum)
      {
        _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
        _curGroupNullsCount = 0;

        int acc;
        InitAccumulator(out acc);

        acc = Accumulate(acc, indexBuf, (int)curPos, (int)_curGroupLen);
        curPos += _curGroupLen;

        res[_curGroupIndex] = ResultAccumulator(acc);

        _prevGroupValue = _groupBuf[_curGroupIndex];
        _curGroupIndex++;
      }
    }

    private unsafe void process(ColumnImpl groups, float[] indexBuf, int[] res)
    {
      bool hasFilter = _filterOids != null;
      long* pFilter = !hasFilter ? null : (long*)_filterOids.PtrRead;
      long* p = (long*)groups.PtrRead + _rangeGroups.StartPosition;
      long* lim = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;

      int* pDest = (int*)_resultColumn.PtrRead;
      float* pSource = (float*)_column.PtrRead;

      while (p < lim)
      {
        _curGroupLen = *p - _prevGroupValue;
        _curGroupNullsCount = 0;
        int acc;
        InitAccumulator(out acc);
        if (hasFilter)
          for (int i = 0; i < _curGroupLen; i++)
            acc = Accumulate(acc, pSource + pFilter[_prevGroupValue + i], 1);
        else
          acc = Accumulate(acc, pSource + _prevGroupValue - _startGroupValue, _curGroupLen);

        *(pDest++) = ResultAccumulator(acc);
        _prevGroupValue = *p;

        p++;
      }
      _resultColumn.Count = _rangeGroups.Length;
    }

    internal virtual int Accumulate(int acc, float[] values, int offset, int count)
    {
      return acc;
    }
    internal virtual unsafe int Accumulate(int acc, float* values, long count)
    {
      return acc;
    }
    #endregion

    #region with no grouping

    private unsafe void ProcessWithNoGrouping(decimal[] buf, int[] a)
    {
      int acc;
      InitAccumulator(out acc);

      _resultColumn.BeginWrite();
      _column.BeginRead();

      _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
      _curGroupNullsCount = 0;

      bool hasFilter = _filterOids != null;
      if (hasFilter)
      {
        long* pFilter = (long*)_filterOids.PtrRead;
        decimal* pSource = (decimal*)_column.PtrRead;
        for (long i = 0; i < _filterOids.Count; i++)
          acc = Accumulate(acc, pSource + pFilter[i], 1);
      }
      else
        acc = Accumulate(acc, (decimal*)_column.PtrRead + (_range.StartPosition - _startGroupValue), _range.Length);

      _resultColumn.Write(0, ResultAccumulator(acc));
      _column.EndRead();
      _resultColumn.EndWrite();
    }

    // reads and processes section [prevGroupValue..groupBuf[CurrentGroupIndex])
    private void ProcessGroup(decimal[] indexBuf, int[] res)
    {
      int acc;
      InitAccumulator(out acc);

      long rest = 0;
      while (rest < _curGroupLen)
      {
        int cnt = (int)Math.Min(_curGroupLen - rest, 100000L);
        _column.ReadArray(_filterOids, _prevGroupValue + rest - _startGroupValue, indexBuf, cnt);

        acc = Accumulate(acc, indexBuf, 0, cnt);
        rest += cnt;
      }

      res[_curGroupIndex] = ResultAccumulator(acc);

      _prevGroupValue = _groupBuf[_curGroupIndex];
      _curGroupIndex++;
    }

    // _curGroupIndex is global, tracks where we are in _groupBuf
    // reads and processes section [prevGroupValue..groupBuf[endGroupIndex])
    private void ProcessGroups(decimal[] indexBuf, int count, int[] res)
    {
      int lastGroupNum = findGroupNum(count);
      int length = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);
      _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, length);

      // process these groups
      long curPos = 0;
      while (_curGroupIndex <= lastGroupNum)
      {
        _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
        _curGroupNullsCount = 0;

        int acc;
        InitAccumulator(out acc);

        acc = Accumulate(acc, indexBuf, (int)curPos, (int)_curGroupLen);
        curPos += _curGroupLen;

        res[_curGroupIndex] = ResultAccumulator(acc);

        _prevGroupValue = _groupBuf[_curGroupIndex];
        _curGroupIndex++;
      }
    }

    private unsafe void process(ColumnImpl groups, decimal[] indexBuf, int[] res)
    {
      bool hasFilter = _filterOids != null;
      long* pFilter = !hasFilter ? null : (long*)_filterOids.PtrRead;
      long* p = (long*)groups.PtrRead + _rangeGroups.StartPosition;
      long* lim = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;

      int* pDest = (int*)_resultColumn.PtrRead;
      decimal* pSource = (decimal*)_column.PtrRead;

      while (p < lim)
      {
        _curGroupLen = *p - _prevGroupValue;
        _curGroupNullsCount = 0;
        int acc;
        InitAccumulator(out acc);
        if (hasFilter)
          for (int i = 0; i < _curGroupLen; i++)
            acc = Accumulate(acc, pSource + pFilter[_prevGroupValue + i], 1);
        else
          acc = Accumulate(acc, pSource + _prevGroupValue - _startGroupValue, _curGroupLen);

        *(pDest++) = ResultAccumulator(acc);
        _prevGroupValue = *p;

        p++;
      }
      _resultColumn.Count = _rangeGroups.Length;
    }

    internal virtual int Accumulate(int acc, decimal[] values, int offset, int count)
    {
      return acc;
    }
    internal virtual unsafe int Accumulate(int acc, decimal* values, long count)
    {
      return acc;
    }
    #endregion

    #region Initialisation

    /// <summary>
    /// The starting value for every group. It is reset before each group, so results never carry
    /// across groups.
    /// </summary>
    internal virtual void InitAccumulator(out short acc)
    {
      acc = 0;
    }

    /// <summary>
    /// Returns the null value only when nulls are allowed and every row in the group was null,
    /// which includes an empty group. Otherwise it returns the accumulated value, even if some rows
    /// were null.
    /// </summary>
    internal virtual short ResultAccumulator(short acc)
    {
      if (_allowNull && _curGroupNullsCount == _curGroupLen)
        return _resultColumn.NullValue.shortValue;
      else
        return acc;
    }
    #endregion

    #region process

    /// <summary>
    /// Same boundary walk as the other process overloads, but over long source values producing
    /// short results.
    /// </summary>
    private unsafe void process(ColumnImpl groups, long[] indexBuf, short[] res)
    {
      bool hasFilter = _filterOids != null;
      long* pFilter = !hasFilter ? null : (long*)_filterOids.PtrRead;
      long* p = (long*)groups.PtrRead + _rangeGroups.StartPosition;
      long* lim = (long*)groups.PtrRead + _rangeGroups.EndPosition + 1;

      short* pDest = (short*)_resultColumn.PtrRead;
      long* pSource = (long*)_column.PtrRead;

      while (p < lim)
      {
        _curGroupLen = *p - _prevGroupValue;
        _curGroupNullsCount = 0;
        short acc;
        InitAccumulator(out acc);
        if (hasFilter)
          for (int i = 0; i < _curGroupLen; i++)
            acc = Accumulate(acc, pSource + pFilter[_prevGroupValue + i], 1);
        else
          acc = Accumulate(acc, pSource + _prevGroupValue - _startGroupValue, _curGroupLen);

        *(pDest++) = ResultAccumulator(acc);
        _prevGroupValue = *p;

        p++;
      }
      _resultColumn.Count = _rangeGroups.Length;
    }

    /// <summary>
    /// The base versions return the accumulator unchanged. Overrides define the aggregation for
    /// long input with a short result.
    /// </summary>
    internal virtual short Accumulate(short acc, long[] values, int offset, int count)
    {
      return acc;
    }

    internal virtual unsafe short Accumulate(short acc, long* values, long count)
    {
      return acc;
    }
    #endregion

    #region with no grouping

    /// <summary>
    /// Single result over long values. The same scope nesting and null rules apply as in the other
    /// overloads.
    /// </summary>
    private unsafe void ProcessWithNoGrouping(long[] buf, short[] a)
    {
      short acc;
      InitAccumulator(out acc);

      _resultColumn.BeginWrite();
      _column.BeginRead();

      _curGroupLen = _filterOids != null ? _filterOids.Count : _range.Length;
      _curGroupNullsCount = 0;

      bool hasFilter = _filterOids != null;
      if (hasFilter)
      {
        long* pFilter = (long*)_filterOids.PtrRead;
        long* pSource = (long*)_column.PtrRead;
        for (long i = 0; i < _filterOids.Count; i++)
          acc = Accumulate(acc, pSource + pFilter[i], 1);
      }
      else
        acc = Accumulate(acc, (long*)_column.PtrRead + (_range.StartPosition - _startGroupValue), _range.Length);

      _resultColumn.Write(0, ResultAccumulator(acc));
      _column.EndRead();
      _resultColumn.EndWrite();
    }

    // reads and processes section [prevGroupValue..groupBuf[CurrentGroupIndex])
    private void ProcessGroup(long[] indexBuf, short[] res)
    {
      short acc;
      InitAccumulator(out acc);

      long rest = 0;
      while (rest < _curGroupLen)
      {
        // Slice size caps each read at 100000 values, so the buffer size is fixed regardless of
        // group size.
        int cnt = (int)Math.Min(_curGroupLen - rest, 100000L);
        _column.ReadArray(_filterOids, _prevGroupValue + rest - _startGroupValue, indexBuf, cnt);

        acc = Accumulate(acc, indexBuf, 0, cnt);
        rest += cnt;
      }

      res[_curGroupIndex] = ResultAccumulator(acc);

      _prevGroupValue = _groupBuf[_curGroupIndex];
      _curGroupIndex++;
    }

    // _curGroupIndex is global, tracks where we are in _groupBuf
    // reads and processes section [prevGroupValue..groupBuf[endGroupIndex])
    private void ProcessGroups(long[] indexBuf, int count, short[] res)
    {
      // lastGroupNum comes from findGroupNum(count). The groups from _curGroupIndex through it are
      // read together in one pass.
      int lastGroupNum = findGroupNum(count);
      int length = (int)(_groupBuf[lastGroupNum] - _prevGroupValue);
      _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, length);

      // process these groups
      long curPos = 0;
      while (_curGroupIndex <= lastGroupNum)
      {
        _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
        _curGroupNullsCount = 0;

        short acc;
        InitAccumulator(out acc);

        // curPos and _curGroupLen are cast to int, so offsets within one batch must stay within
        // int range.
        acc = Accumulate(acc, indexBuf, (int)curPos, (int)_curGroupLen);
        curPos += _curGroupLen;

        res[_curGroupIndex] = ResultAccumulator(acc);

        _prevGroupValue = _groupBuf[_curGroupIndex];
        _curGroupIndex++;
      }
    }
    #endregion
  }
}
