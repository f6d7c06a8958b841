using System;
using System.Linq;

namespace C1.DataEngine
{
internal partial class GroupOperation : BaseGroupOperation
{
  /// <summary>
  /// Same chunked group fold as the overloads below, for decimal values and short results.
  /// </summary>
  private void ProcessGroup(decimal[] indexBuf, short[] res)
  {
    short acc; 
    InitAccumulator(out acc);
    var count = (long)0;
    while (count < _curGroupLen)
    {
      var cnt = (int)Math.Min(_curGroupLen - count, 100000L);
      _column.ReadArray(_filterOids, _prevGroupValue + count - _startGroupValue, indexBuf, cnt);
      acc = Accumulate(acc, indexBuf, 0, cnt);
      count += cnt;
    }
    res[_curGroupIndex] = ResultAccumulator(acc);
    _prevGroupValue = _groupBuf[_curGroupIndex];
    _curGroupIndex++;
  }

  /// <summary>
  /// Same batched multi-group fold as the overloads below, for decimal values and short results.
  /// </summary>
  private void ProcessGroups(decimal[] indexBuf, int count, short[] res)
  {
    var indLast = findGroupNum(count);
    var cnt = (int)(_groupBuf[indLast] - _prevGroupValue);
    _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);
    long pos = 0;
    while (_curGroupIndex <= indLast)
    {
      _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
      _curGroupNullsCount = 0;
      short acc;
      InitAccumulator(out acc);
      acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
      pos += _curGroupLen;
      res[_curGroupIndex] = ResultAccumulator(acc);
      _prevGroupValue = _groupBuf[_curGroupIndex];
      _curGroupIndex++;
    }
  }
  #region optimized run operations
  /// <summary>
  /// Starting value for every group. Overrides set the identity of their own fold.
  /// </summary>
  internal virtual void InitAccumulator(out sbyte acc)
  {
    acc = 0;
  }

  /// <summary>
  /// A group counts as all-null when its null count equals its length, and then the column's null
  /// value is returned. An empty group has length 0 and null count 0, so it also yields null when
  /// nulls are allowed. When nulls are not allowed, the folded value is returned as is.
  /// </summary>
  internal virtual sbyte ResultAccumulator(sbyte acc)
  {
    return _allowNull && _curGroupNullsCount == _curGroupLen ? _resultColumn.NullValue.sbyteValue : acc;
  }
  /// <summary>
  /// Walks the group boundary column over _rangeGroups and writes one result per group straight
  /// into the result column's memory. Each boundary entry is the exclusive end row of its group, so
  /// a group's length is its entry minus the previous one. For example, ends 3, 7, 7 with
  /// _prevGroupValue 0 give lengths 3, 4 and 0.
  /// </summary>
  private unsafe void process(ColumnImpl groups, long[] indexBuf, sbyte[] res)
  {
    var updateFromFilter = _filterOids != null;

    var filterPtr = updateFromFilter ? (long*)_filterOids.PtrRead : default(long*);
    var groupsPtr = (long*)groups.PtrRead;
    // EndPosition is inclusive, so one is added to get the stop pointer. Groups from StartPosition
    // to EndPosition are all visited.
    var groupsEndPtr = groupsPtr + _rangeGroups.EndPosition + 1;
    groupsPtr += _rangeGroups.StartPosition;

    var resultPtr = (sbyte*)_resultColumn.PtrRead;
    var curColumnPtr = (long*)_column.PtrRead;
    while (groupsPtr < groupsEndPtr)
    {
      // _prevGroupValue must still hold the end of the previous group at this point. It is
      // advanced only after the result is written.
      _curGroupLen = *groupsPtr - _prevGroupValue;
      // ResultAccumulator compares this count with _curGroupLen, so it has to be reset before
      // every group. Otherwise nulls from the previous group would count toward this one.
      _curGroupNullsCount = 0;

        sbyte acc;
        InitAccumulator(out acc);

        if (updateFromFilter)
        {
            // With a filter, group positions index into the filter column, which holds the row
            // numbers. Each filtered row is folded on its own because the rows need not be
            // adjacent.
            for (int j = 0; j < _curGroupLen; j++)
            {
                acc = Accumulate(acc, curColumnPtr + *(filterPtr + _prevGroupValue + j), 1);
            }
        }
        else
        {
            // Without a filter, rows are stored contiguously from _startGroupValue, so the whole
            // group is folded in one call at its offset from that start.
            acc = Accumulate(acc, curColumnPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
        }
        *resultPtr++ = ResultAccumulator(acc);
      // Advancing after the write keeps the length of the next group correct. Moving this above
      // the result write would make the current group read as empty.
      _prevGroupValue = *groupsPtr;
      groupsPtr++;
    }
    // One result is written per group in the range, so the count equals the range length.
    _resultColumn.Count = _rangeGroups.Length;
  }

  /// <summary>
  /// The base fold returns the accumulator unchanged. Derived operations override these per element
  /// type to do the actual folding.
  /// </summary>
  internal virtual sbyte Accumulate(sbyte acc, long[] values, int offset, int count)
  { return acc; }

  /// <summary>
  /// Pointer form for contiguous memory. count is a long, so a whole column can be folded in one
  /// call.
  /// </summary>
  internal virtual unsafe sbyte Accumulate(sbyte acc, long* values, long count)
  { return acc; }

  /// <summary>
  /// Folds the whole column, or only the filtered rows, into a single result written at index 0.
  /// </summary>
#if REPEATED_MEMBER
  private unsafe void ProcessWithNoGrouping(long[] buf, sbyte[] res)
  {
    sbyte acc;
    InitAccumulator(out acc);
    // Begin and end calls are paired, and the ends run in reverse order. The pointers taken below
    // are only used between them.
    _resultColumn.BeginWrite();
    _column.BeginRead();
    // The null check in ResultAccumulator compares against the full column count, not against the
    // filtered or ranged count.
    _curGroupLen = _column.Count;
    _curGroupNullsCount = 0;

    var updateFromFilter = _filterOids != null;
    if (updateFromFilter)
    {
      var filterPtr = (long*)_filterOids.PtrRead;
      var valPtr = (long*)_column.PtrRead;
      var filterVal = _filterOids.Count;
      // Each filter entry is a row number into the value column, so values are read through one
      // level of indirection.
      for (long i = 0; i < filterVal; i++)
      {
        acc = Accumulate(acc, valPtr + *(filterPtr + i), 1);
      }
    }
    else
    {
      // The range start is made relative to _startGroupValue because the column memory begins at
      // that row.
      acc = Accumulate(acc, (long*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
    }
    _resultColumn.Write(0, ResultAccumulator(acc));
    _column.EndRead();
    _resultColumn.EndWrite();
  }
#endif
  #endregion
  /// <summary>
  /// Handles one group through a managed buffer. The group is read in chunks of at most 100000
  /// rows, so indexBuf needs only that size whatever the group length. For example, 250000 rows are
  /// read as 100000, 100000 and 50000.
  /// </summary>
#if REPEATED_MEMBER
  private void ProcessGroup(long[] indexBuf, sbyte[] res)
  {
    sbyte acc; 
    InitAccumulator(out acc);
    var count = (long)0;
    while (count < _curGroupLen)
    {
      // The minimum is taken in long before the cast, so the cast to int cannot overflow.
      var cnt = (int)Math.Min(_curGroupLen - count, 100000L);
      // The read offset is the group start plus the rows already consumed, made relative to
      // _startGroupValue. ReadArray receives the filter so it can resolve row numbers.
      _column.ReadArray(_filterOids, _prevGroupValue + count - _startGroupValue, indexBuf, cnt);
      acc = Accumulate(acc, indexBuf, 0, cnt);
      count += cnt;
    }
    // The result slot is the group's index in _groupBuf. The cursor moves on only after the result
    // is stored.
    res[_curGroupIndex] = ResultAccumulator(acc);
    _prevGroupValue = _groupBuf[_curGroupIndex];
    _curGroupIndex++;
  }
#endif

  /// <summary>
  /// Handles every group up to the one that findGroupNum returns for count, using a single read.
  /// The read covers rows from _prevGroupValue to the end of the last group. Each group is then
  /// folded from its own slice of the buffer. For example, ends 10, 15 and 22 with _prevGroupValue
  /// 4 give one read of 18 rows, sliced 6, 5 and 7.
  /// </summary>
#if REPEATED_MEMBER
  private void ProcessGroups(long[] indexBuf, int count, sbyte[] res)
  {
    var indLast = findGroupNum(count);
    // The span is cast to int, so the rows of all groups handled in one call must fit in the
    // buffer.
    var cnt = (int)(_groupBuf[indLast] - _prevGroupValue);
    _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);
    // pos is the offset of the current group inside the shared buffer. It grows by each group's
    // length.
    long pos = 0;
    while (_curGroupIndex <= indLast)
    {
      _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
      // Reset per group so that the all-null test in ResultAccumulator sees only this group.
      _curGroupNullsCount = 0;
      sbyte acc;
      InitAccumulator(out acc);
      // The group length is cast to int, because the array overload takes int offsets and counts.
      acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
      pos += _curGroupLen;
      res[_curGroupIndex] = ResultAccumulator(acc);
      // This must follow the result write, for the same reason as in the other loops. Otherwise
      // the next group's length would be computed from a stale start.
      _prevGroupValue = _groupBuf[_curGroupIndex];
      _curGroupIndex++;
    }
  }
#endif
  #region optimized run operations
  /// <summary>
  /// Same grouped fold as the long overload, with values read as int.
  /// </summary>
#if REPEATED_MEMBER
  private unsafe void process(ColumnImpl groups, int[] indexBuf, sbyte[] res)
  {
    var updateFromFilter = _filterOids != null;

    var filterPtr = updateFromFilter ? (long*)_filterOids.PtrRead : default(long*);
    var groupsPtr = (long*)groups.PtrRead;
    var groupsEndPtr = groupsPtr + _rangeGroups.EndPosition + 1;
    groupsPtr += _rangeGroups.StartPosition;

    var resultPtr = (sbyte*)_resultColumn.PtrRead;
    var curColumnPtr = (int*)_column.PtrRead;
    while (groupsPtr < groupsEndPtr)
    {
      _curGroupLen = *groupsPtr - _prevGroupValue;
      _curGroupNullsCount = 0;

        sbyte acc;
        InitAccumulator(out acc);

        if (updateFromFilter)
        {
            for (int j = 0; j < _curGroupLen; j++)
            {
                acc = Accumulate(acc, curColumnPtr + *(filterPtr + _prevGroupValue + j), 1);
            }
        }
        else
        {
            acc = Accumulate(acc, curColumnPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
        }
        *resultPtr++ = ResultAccumulator(acc);
      _prevGroupValue = *groupsPtr;
      groupsPtr++;
    }
    _resultColumn.Count = _rangeGroups.Length;
  }
#endif

#if REPEATED_MEMBER
  internal virtual sbyte Accumulate(sbyte acc, int[] values, int offset, int count)
  { return acc; }
#endif

#if REPEATED_MEMBER
  internal virtual unsafe sbyte Accumulate(sbyte acc, int* values, long count)
  { return acc; }
#endif

  /// <summary>
  /// Same single-result fold as the long overload, for int values.
  /// </summary>
#if REPEATED_MEMBER
  private unsafe void ProcessWithNoGrouping(int[] buf, sbyte[] res)
  {
    sbyte acc;
    InitAccumulator(out acc);
    _resultColumn.BeginWrite();
    _column.BeginRead();
    _curGroupLen = _column.Count;
    _curGroupNullsCount = 0;

    var updateFromFilter = _filterOids != null;
    if (updateFromFilter)
    {
      var filterPtr = (long*)_filterOids.PtrRead;
      var valPtr = (int*)_column.PtrRead;
      var filterVal = _filterOids.Count;
      for (long i = 0; i < filterVal; i++)
      {
        acc = Accumulate(acc, valPtr + *(filterPtr + i), 1);
      }
    }
    else
    {
      acc = Accumulate(acc, (int*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
    }
    _resultColumn.Write(0, ResultAccumulator(acc));
    _column.EndRead();
    _resultColumn.EndWrite();
  }
#endif
  #endregion
#if REPEATED_MEMBER
  private void ProcessGroup(int[] indexBuf, sbyte[] res)
  {
    sbyte acc; 
    InitAccumulator(out acc);
    var count = (long)0;
    while (count < _curGroupLen)
    {
      var cnt = (int)Math.Min(_curGroupLen - count, 100000L);
      _column.ReadArray(_filterOids, _prevGroupValue + count - _startGroupValue, indexBuf, cnt);
      acc = Accumulate(acc, indexBuf, 0, cnt);
      count += cnt;
    }
    res[_curGroupIndex] = ResultAccumulator(acc);
    _prevGroupValue = _groupBuf[_curGroupIndex];
    _curGroupIndex++;
  }
#endif

#if REPEATED_MEMBER
  private void ProcessGroups(int[] indexBuf, int count, sbyte[] res)
  {
    var indLast = findGroupNum(count);
    var cnt = (int)(_groupBuf[indLast] - _prevGroupValue);
    _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);
    long pos = 0;
    while (_curGroupIndex <= indLast)
    {
      _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
      _curGroupNullsCount = 0;
      sbyte acc;
      InitAccumulator(out acc);
      acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
      pos += _curGroupLen;
      res[_curGroupIndex] = ResultAccumulator(acc);
      _prevGroupValue = _groupBuf[_curGroupIndex];
      _curGroupIndex++;
    }
  }
#endif
  #region optimized run operations
  /// <summary>
  /// Same grouped fold as the long overload, with values read as short.
  /// </summary>
#if REPEATED_MEMBER
  private unsafe void process(ColumnImpl groups, short[] indexBuf, sbyte[] res)
  {
    var updateFromFilter = _filterOids != null;

    var filterPtr = updateFromFilter ? (long*)_filterOids.PtrRead : default(long*);
    var groupsPtr = (long*)groups.PtrRead;
    var groupsEndPtr = groupsPtr + _rangeGroups.EndPosition + 1;
    groupsPtr += _rangeGroups.StartPosition;

    var resultPtr = (sbyte*)_resultColumn.PtrRead;
    var curColumnPtr = (short*)_column.PtrRead;
    while (groupsPtr < groupsEndPtr)
    {
      _curGroupLen = *groupsPtr - _prevGroupValue;
      _curGroupNullsCount = 0;

        sbyte acc;
        InitAccumulator(out acc);

        if (updateFromFilter)
        {
            for (int j = 0; j < _curGroupLen; j++)
            {
                acc = Accumulate(acc, curColumnPtr + *(filterPtr + _prevGroupValue + j), 1);
            }
        }
        else
        {
            acc = Accumulate(acc, curColumnPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
        }
        *resultPtr++ = ResultAccumulator(acc);
      _prevGroupValue = *groupsPtr;
      groupsPtr++;
    }
    _resultColumn.Count = _rangeGroups.Length;
  }
#endif

#if REPEATED_MEMBER
  internal virtual sbyte Accumulate(sbyte acc, short[] values, int offset, int count)
  { return acc; }
#endif

#if REPEATED_MEMBER
  internal virtual unsafe sbyte Accumulate(sbyte acc, short* values, long count)
  { return acc; }
#endif

  /// <summary>
  /// Same single-result fold as the long overload, for short values.
  /// </summary>
#if REPEATED_MEMBER
  private unsafe void ProcessWithNoGrouping(short[] buf, sbyte[] res)
  {
    sbyte acc;
    InitAccumulator(out acc);
    _resultColumn.BeginWrite();
    _column.BeginRead();
    _curGroupLen = _column.Count;
    _curGroupNullsCount = 0;

    var updateFromFilter = _filterOids != null;
    if (updateFromFilter)
    {
      var filterPtr = (long*)_filterOids.PtrRead;
      var valPtr = (short*)_column.PtrRead;
      var filterVal = _filterOids.Count;
      for (long i = 0; i < filterVal; i++)
      {
        acc = Accumulate(acc, valPtr + *(filterPtr + i), 1);
      }
    }
    else
    {
      acc = Accumulate(acc, (short*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
    }
    _resultColumn.Write(0, ResultAccumulator(acc));
    _column.EndRead();
    _resultColumn.EndWrite();
  }
#endif
  #endregion
#if REPEATED_MEMBER
  private void ProcessGroup(short[] indexBuf, sbyte[] res)
  {
    sbyte acc; 
    InitAccumulator(out acc);
    var count = (long)0;
    while (count < _curGroupLen)
    {
      var cnt = (int)Math.Min(_curGroupLen - count, 100000L);
      _column.ReadArray(_filterOids, _prevGroupValue + count - _startGroupValue, indexBuf, cnt);
      acc = Accumulate(acc, indexBuf, 0, cnt);
      count += cnt;
    }
    res[_curGroupIndex] = ResultAccumulator(acc);
    _prevGroupValue = _groupBuf[_curGroupIndex];
    _curGroupIndex++;
  }
#endif

#if REPEATED_MEMBER
  private void ProcessGroups(short[] indexBuf, int count, sbyte[] res)
  {
    var indLast = findGroupNum(count);
    var cnt = (int)(_groupBuf[indLast] - _prevGroupValue);
    _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);
    long pos = 0;
    while (_curGroupIndex <= indLast)
    {
      _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
      _curGroupNullsCount = 0;
      sbyte acc;
      InitAccumulator(out acc);
      acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
      pos += _curGroupLen;
      res[_curGroupIndex] = ResultAccumulator(acc);
      _prevGroupValue = _groupBuf[_curGroupIndex];
      _curGroupIndex++;
    }
  }
#endif
  #region optimized run operations
  /// <summary>
  /// Same grouped fold as the long overload, with values read as sbyte.
  /// </summary>
#if REPEATED_MEMBER
  private unsafe void process(ColumnImpl groups, sbyte[] indexBuf, sbyte[] res)
  {
    var updateFromFilter = _filterOids != null;

    var filterPtr = updateFromFilter ? (long*)_filterOids.PtrRead : default(long*);
    var groupsPtr = (long*)groups.PtrRead;
    var groupsEndPtr = groupsPtr + _rangeGroups.EndPosition + 1;
    groupsPtr += _rangeGroups.StartPosition;

    var resultPtr = (sbyte*)_resultColumn.PtrRead;
    var curColumnPtr = (sbyte*)_column.PtrRead;
    while (groupsPtr < groupsEndPtr)
    {
      _curGroupLen = *groupsPtr - _prevGroupValue;
      _curGroupNullsCount = 0;
        
        sbyte acc;
        InitAccumulator(out acc);
        
        if (updateFromFilter)
        {
            for (int j = 0; j < _curGroupLen; j++)
            {
                acc = Accumulate(acc, curColumnPtr + *(filterPtr + _prevGroupValue + j), 1);
            }
        }
        else
        {
            acc = Accumulate(acc, curColumnPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
        }
        *resultPtr++ = ResultAccumulator(acc);
      _prevGroupValue = *groupsPtr;
      groupsPtr++;
    }
    _resultColumn.Count = _rangeGroups.Length;
  }
#endif

#if REPEATED_MEMBER
  internal virtual sbyte Accumulate(sbyte acc, sbyte[] values, int offset, int count)
  { return acc; }
#endif

#if REPEATED_MEMBER
  internal virtual unsafe sbyte Accumulate(sbyte acc, sbyte* values, long count)
  { return acc; }
#endif

  /// <summary>
  /// Same single-result fold as the long overload, for sbyte values.
  /// </summary>
#if REPEATED_MEMBER
  private unsafe void ProcessWithNoGrouping(sbyte[] buf, sbyte[] res)
  {
    sbyte acc;
    InitAccumulator(out acc);
    _resultColumn.BeginWrite();
    _column.BeginRead();
    _curGroupLen = _column.Count;
    _curGroupNullsCount = 0;

    var updateFromFilter = _filterOids != null;
    if (updateFromFilter)
    {
      var filterPtr = (long*)_filterOids.PtrRead;
      var valPtr = (sbyte*)_column.PtrRead;
      var filterVal = _filterOids.Count;
      for (long i = 0; i < filterVal; i++)
      {
        acc = Accumulate(acc, valPtr + *(filterPtr + i), 1);
      }
    }
    else
    {
      acc = Accumulate(acc, (sbyte*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
    }
    _resultColumn.Write(0, ResultAccumulator(acc));
    _column.EndRead();
    _resultColumn.EndWrite();
  }
#endif
  #endregion
#if REPEATED_MEMBER
  private void ProcessGroup(sbyte[] indexBuf, sbyte[] res)
  {
    sbyte acc; 
    InitAccumulator(out acc);
    var count = (long)0;
    while (count < _curGroupLen)
    {
      var cnt = (int)Math.Min(_curGroupLen - count, 100000L);
      _column.ReadArray(_filterOids, _prevGroupValue + count - _startGroupValue, indexBuf, cnt);
      acc = Accumulate(acc, indexBuf, 0, cnt);
      count += cnt;
    }
    res[_curGroupIndex] = ResultAccumulator(acc);
    _prevGroupValue = _groupBuf[_curGroupIndex];
    _curGroupIndex++;
  }
#endif

#if REPEATED_MEMBER
  private void ProcessGroups(sbyte[] indexBuf, int count, sbyte[] res)
  {
    var indLast = findGroupNum(count);
    var cnt = (int)(_groupBuf[indLast] - _prevGroupValue);
    _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);
    long pos = 0;
    while (_curGroupIndex <= indLast)
    {
      _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
      _curGroupNullsCount = 0;
      sbyte acc;
      InitAccumulator(out acc);
      acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
      pos += _curGroupLen;
      res[_curGroupIndex] = ResultAccumulator(acc);
      _prevGroupValue = _groupBuf[_curGroupIndex];
      _curGroupIndex++;
    }
  }
#endif
  #region optimized run operations
  /// <summary>
  /// Same grouped fold as the long overload, with values read as byte. Here the raw column pointer
  /// is used without a cast.
  /// </summary>
#if REPEATED_MEMBER
  private unsafe void process(ColumnImpl groups, byte[] indexBuf, sbyte[] res)
  {
    var updateFromFilter = _filterOids != null;

    var filterPtr = updateFromFilter ? (long*)_filterOids.PtrRead : default(long*);
    var groupsPtr = (long*)groups.PtrRead;
    var groupsEndPtr = groupsPtr + _rangeGroups.EndPosition + 1;
    groupsPtr += _rangeGroups.StartPosition;

    var resultPtr = (sbyte*)_resultColumn.PtrRead;
    var curColumnPtr = _column.PtrRead;
    while (groupsPtr < groupsEndPtr)
    {
      _curGroupLen = *groupsPtr - _prevGroupValue;
      _curGroupNullsCount = 0;
        
        sbyte acc;
        InitAccumulator(out acc);
        
        if (updateFromFilter)
        {
            for (int j = 0; j < _curGroupLen; j++)
            {
                acc = Accumulate(acc, curColumnPtr + *(filterPtr + _prevGroupValue + j), 1);
            }
        }
        else
        {
            acc = Accumulate(acc, curColumnPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
        }
        *resultPtr++ = ResultAccumulator(acc);
      _prevGroupValue = *groupsPtr;
      groupsPtr++;
    }
    _resultColumn.Count = _rangeGroups.Length;
  }
#endif

#if REPEATED_MEMBER
  internal virtual sbyte Accumulate(sbyte acc, byte[] values, int offset, int count)
  { return acc; }
#endif

#if REPEATED_MEMBER
  internal virtual unsafe sbyte Accumulate(sbyte acc, byte* values, long count)
  { return acc; }
#endif

  /// <summary>
  /// Same single-result fold as the long overload, for byte values.
  /// </summary>
#if REPEATED_MEMBER
  private unsafe void ProcessWithNoGrouping(byte[] buf, sbyte[] res)
  {
    sbyte acc;
    InitAccumulator(out acc);
    _resultColumn.BeginWrite();
    _column.BeginRead();
    _curGroupLen = _column.Count;
    _curGroupNullsCount = 0;

    var updateFromFilter = _filterOids != null;
    if (updateFromFilter)
    {
      var filterPtr = (long*)_filterOids.PtrRead;
      var valPtr = _column.PtrRead;
      var filterVal = _filterOids.Count;
      for (long i = 0; i < filterVal; i++)
      {
        acc = Accumulate(acc, valPtr + *(filterPtr + i), 1);
      }
    }
    else
    {
      acc = Accumulate(acc, _column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
    }
    _resultColumn.Write(0, ResultAccumulator(acc));
    _column.EndRead();
    _resultColumn.EndWrite();
  }
#endif
  #endregion
#if REPEATED_MEMBER
  private void ProcessGroup(byte[] indexBuf, sbyte[] res)
  {
    sbyte acc; 
    InitAccumulator(out acc);
    var count = (long)0;
    while (count < _curGroupLen)
    {
      var cnt = (int)Math.Min(_curGroupLen - count, 100000L);
      _column.ReadArray(_filterOids, _prevGroupValue + count - _startGroupValue, indexBuf, cnt);
      acc = Accumulate(acc, indexBuf, 0, cnt);
      count += cnt;
    }
    res[_curGroupIndex] = ResultAccumulator(acc);
    _prevGroupValue = _groupBuf[_curGroupIndex];
    _curGroupIndex++;
  }
#endif

#if REPEATED_MEMBER
  private void ProcessGroups(byte[] indexBuf, int count, sbyte[] res)
  {
    var indLast = findGroupNum(count);
    var cnt = (int)(_groupBuf[indLast] - _prevGroupValue);
    _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);
    long pos = 0;
    while (_curGroupIndex <= indLast)
    {
      _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
      _curGroupNullsCount = 0;
      sbyte acc;
      InitAccumulator(out acc);
      acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
      pos += _curGroupLen;
      res[_curGroupIndex] = ResultAccumulator(acc);
      _prevGroupValue = _groupBuf[_curGroupIndex];
      _curGroupIndex++;
    }
  }
#endif
  #region optimized run operations
  /// <summary>
  /// Same grouped fold as the long overload, with values read as char.
  /// </summary>
#if REPEATED_MEMBER
  private unsafe void process(ColumnImpl groups, char[] indexBuf, sbyte[] res)
  {
    var updateFromFilter = _filterOids != null;

    var filterPtr = updateFromFilter ? (long*)_filterOids.PtrRead : default(long*);
    var groupsPtr = (long*)groups.PtrRead;
    var groupsEndPtr = groupsPtr + _rangeGroups.EndPosition + 1;
    groupsPtr += _rangeGroups.StartPosition;

    var resultPtr = (sbyte*)_resultColumn.PtrRead;
    var curColumnPtr = (char*)_column.PtrRead;
    while (groupsPtr < groupsEndPtr)
    {
      _curGroupLen = *groupsPtr - _prevGroupValue;
      _curGroupNullsCount = 0;

        sbyte acc;
        InitAccumulator(out acc);

        if (updateFromFilter)
        {
            for (int j = 0; j < _curGroupLen; j++)
            {
                acc = Accumulate(acc, curColumnPtr + *(filterPtr + _prevGroupValue + j), 1);
            }
        }
        else
        {
            acc = Accumulate(acc, curColumnPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
        }
        *resultPtr++ = ResultAccumulator(acc);
      _prevGroupValue = *groupsPtr;
      groupsPtr++;
    }
    _resultColumn.Count = _rangeGroups.Length;
  }
#endif

#if REPEATED_MEMBER
  internal virtual sbyte Accumulate(sbyte acc, char[] values, int offset, int count)
  { return acc; }
#endif

#if REPEATED_MEMBER
  internal virtual unsafe sbyte Accumulate(sbyte acc, char* values, long count)
  { return acc; }
#endif

  /// <summary>
  /// Same single-result fold as the long overload, for char values.
  /// </summary>
#if REPEATED_MEMBER
  private unsafe void ProcessWithNoGrouping(char[] buf, sbyte[] res)
  {
    sbyte acc;
    InitAccumulator(out acc);
    _resultColumn.BeginWrite();
    _column.BeginRead();
    _curGroupLen = _column.Count;
    _curGroupNullsCount = 0;

    var updateFromFilter = _filterOids != null;
    if (updateFromFilter)
    {
      var filterPtr = (long*)_filterOids.PtrRead;
      var valPtr = (char*)_column.PtrRead;
      var filterVal = _filterOids.Count;
      for (long i = 0; i < filterVal; i++)
      {
        acc = Accumulate(acc, valPtr + *(filterPtr + i), 1);
      }
    }
    else
    {
      acc = Accumulate(acc, (char*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
    }
    _resultColumn.Write(0, ResultAccumulator(acc));
    _column.EndRead();
    _resultColumn.EndWrite();
  }
#endif
  #endregion
#if REPEATED_MEMBER
  private void ProcessGroup(char[] indexBuf, sbyte[] res)
  {
    sbyte acc; 
    InitAccumulator(out acc);
    var count = (long)0;
    while (count < _curGroupLen)
    {
      var cnt = (int)Math.Min(_curGroupLen - count, 100000L);
      _column.ReadArray(_filterOids, _prevGroupValue + count - _startGroupValue, indexBuf, cnt);
      acc = Accumulate(acc, indexBuf, 0, cnt);
      count += cnt;
    }
    res[_curGroupIndex] = ResultAccumulator(acc);
    _prevGroupValue = _groupBuf[_curGroupIndex];
    _curGroupIndex++;
  }
#endif

#if REPEATED_MEMBER
  private void ProcessGroups(char[] indexBuf, int count, sbyte[] res)
  {
    var indLast = findGroupNum(count);
    var cnt = (int)(_groupBuf[indLast] - _prevGroupValue);
    _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);
    long pos = 0;
    while (_curGroupIndex <= indLast)
    {
      _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
      _curGroupNullsCount = 0;
      sbyte acc;
      InitAccumulator(out acc);
      acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
      pos += _curGroupLen;
      res[_curGroupIndex] = ResultAccumulator(acc);
      _prevGroupValue = _groupBuf[_curGroupIndex];
      _curGroupIndex++;
    }
  }
#endif
  #region optimized run operations
  /// <summary>
  /// Same grouped fold as the long overload, with values read as double. Results are still stored
  /// as sbyte.
  /// </summary>
#if REPEATED_MEMBER
  private unsafe void process(ColumnImpl groups, double[] indexBuf, sbyte[] res)
  {
    var updateFromFilter = _filterOids != null;

    var filterPtr = updateFromFilter ? (long*)_filterOids.PtrRead : default(long*);
    var groupsPtr = (long*)groups.PtrRead;
    var groupsEndPtr = groupsPtr + _rangeGroups.EndPosition + 1;
    groupsPtr += _rangeGroups.StartPosition;

    var resultPtr = (sbyte*)_resultColumn.PtrRead;
    var curColumnPtr = (double*)_column.PtrRead;
    while (groupsPtr < groupsEndPtr)
    {
      _curGroupLen = *groupsPtr - _prevGroupValue;
      _curGroupNullsCount = 0;

        sbyte acc;
        InitAccumulator(out acc);

        if (updateFromFilter)
        {
            for (int j = 0; j < _curGroupLen; j++)
            {
                acc = Accumulate(acc, curColumnPtr + *(filterPtr + _prevGroupValue + j), 1);
            }
        }
        else
        {
            acc = Accumulate(acc, curColumnPtr + _prevGroupValue - _startGroupValue, _curGroupLen);
        }
        *resultPtr++ = ResultAccumulator(acc);
      _prevGroupValue = *groupsPtr;
      groupsPtr++;
    }
    _resultColumn.Count = _rangeGroups.Length;
  }
#endif

#if REPEATED_MEMBER
  internal virtual sbyte Accumulate(sbyte acc, double[] values, int offset, int count)
  { return acc; }
#endif

#if REPEATED_MEMBER
  internal virtual unsafe sbyte Accumulate(sbyte acc, double* values, long count)
  { return acc; }
#endif

  /// <summary>
  /// Same single-result fold as the long overload, for double values.
  /// </summary>
#if REPEATED_MEMBER
  private unsafe void ProcessWithNoGrouping(double[] buf, sbyte[] res)
  {
    sbyte acc;
    InitAccumulator(out acc);
    _resultColumn.BeginWrite();
    _column.BeginRead();
    _curGroupLen = _column.Count;
    _curGroupNullsCount = 0;

    var updateFromFilter = _filterOids != null;
    if (updateFromFilter)
    {
      var filterPtr = (long*)_filterOids.PtrRead;
      var valPtr = (double*)_column.PtrRead;
      var filterVal = _filterOids.Count;
      for (long i = 0; i < filterVal; i++)
      {
        acc = Accumulate(acc, valPtr + *(filterPtr + i), 1);
      }
    }
    else
    {
      acc = Accumulate(acc, (double*)_column.PtrRead + _range.StartPosition - _startGroupValue, _range.Length);
    }
    _resultColumn.Write(0, ResultAccumulator(acc));
    _column.EndRead();
    _resultColumn.EndWrite();
  }
#endif
  #endregion
#if REPEATED_MEMBER
  private void ProcessGroup(double[] indexBuf, sbyte[] res)
  {
    sbyte acc; 
    InitAccumulator(out acc);
    var count = (long)0;
    while (count < _curGroupLen)
    {
      var cnt = (int)Math.Min(_curGroupLen - count, 100000L);
      _column.ReadArray(_filterOids, _prevGroupValue + count - _startGroupValue, indexBuf, cnt);
      acc = Accumulate(acc, indexBuf, 0, cnt);
      count += cnt;
    }
    res[_curGroupIndex] = ResultAccumulator(acc);
    _prevGroupValue = _groupBuf[_curGroupIndex];
    _curGroupIndex++;
  }
#endif

#if REPEATED_MEMBER
  private void ProcessGroups(double[] indexBuf, int count, sbyte[] res)
  {
    var indLast = findGroupNum(count);
    var cnt = (int)(_groupBuf[indLast] - _prevGroupValue);
    _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, cnt);
    long pos = 0;
    while (_curGroupIndex <= indLast)
    {
      _curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
      _curGroupNullsCount = 0;
      sbyte acc;
      InitAccumulator(out acc);
      acc = Accumulate(acc, indexBuf, (int)pos, (int)_curGroupLen);
      pos += _curGroupLen;
      res[_curGroupIndex] = ResultAccumulator(acc);
      _prevGroupValue = _groupBuf[_curGroupIndex];
      _curGroupIndex++;
    }
  }
#endif

}
}
