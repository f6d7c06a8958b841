/*
 * Computes one float aggregate per group, or one for a whole column range, over column values of
 * type int, short, sbyte, byte, char, double, float or decimal, with the same routines repeated
 * for most of these element types. Group boundaries are cumulative end positions (longs). A
 * group's length is its end minus _prevGroupValue, and that field moves to the group's end once
 * its result is stored. Values are read either contiguously, offset by _startGroupValue, or one
 * row at a time through the row ids in _filterOids when a filter is set. Every result follows the
 * sequence InitAccumulator, then one or more virtual Accumulate calls that fold values into a
 * float state, then ResultAccumulator. Before any group routine runs, _prevGroupValue must already
 * hold the start of the first group.
 */
using System;

namespace C1.DataEngine
{
    /// <summary>
    /// The Accumulate overloads here return the state unchanged. They are virtual so a derived type
    /// can supply the actual fold while reusing the group walking below.
    /// </summary>
    internal class GroupOperation : BaseGroupOperation
    {
	/// <summary>
	/// Walks the group end entries from _rangeGroups.StartPosition through _rangeGroups.EndPosition
	/// inclusive. It folds each group's int values and writes one float per group straight into the
	/// result column's memory.
	/// </summary>
	unsafe private void process(ColumnImpl groups, int[] indexBuf, float[] res)
	{
	    long* oids = _filterOids == null ? null : (long*)_filterOids.PtrRead;
	    // EndPosition * 8 is a byte offset, so the cast to long* gives the address of the last
	    // group entry, and + 1 moves one past it. The loop therefore includes that entry. For
	    // example, StartPosition 2 and EndPosition 4 visit entries 2, 3 and 4.
	    long* pGroupValues = (long*)(groups.PtrRead + _rangeGroups.EndPosition * 8L) + 1;
	    int* uColPtr = (int*)_column.PtrRead;
	    float* pResult = (float*)_resultColumn.PtrRead;
	    long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
	    while (pGroup < pGroupValues)
	    {
		// Group ends are cumulative. If _prevGroupValue is 10 and the entry is 15, the group spans
		// positions 10 to 14, so its length is 5.
		_curGroupLen = *pGroup - _prevGroupValue;
		_curGroupNullsCount = 0;
		float acc;
		InitAccumulator(out acc);
		// With a filter, the group's positions index into the row id list, and each id points at a
		// value anywhere in the column. The values are not adjacent, so each one is folded on its
		// own with count 1.
		if (oids != null)
		{
		    for (int i = 0; i < _curGroupLen; i++)
		    {
			int* srcPtr = uColPtr + oids[_prevGroupValue + i];
			acc = Accumulate(acc, srcPtr, 1);
		    }
		}
		else
		{
		    // Without a filter, the rows are adjacent, but the column's buffer starts at
		    // _startGroupValue. For example, with _startGroupValue 1000 and _prevGroupValue 1010,
		    // the group starts at element 10. The whole run is then folded in one call.
		    int* srcPtr = uColPtr + _prevGroupValue - _startGroupValue;
		    acc = Accumulate(acc, srcPtr, _curGroupLen);
		}
		*pResult++ = ResultAccumulator(acc);
		// Moving _prevGroupValue to this group's end after the result is written is what makes the
		// next group's length come out right.
		_prevGroupValue = *pGroup;
		pGroup++;
	    }
	    // Sets the result count directly, because the loop wrote through a raw pointer rather than
	    // through Write.
	    _resultColumn.Count = _rangeGroups.Length;
	}

	/// <summary>
	/// Array fold hook for values[offset] to values[offset + count - 1]. In this type it adds
	/// nothing and returns acc as given.
	/// </summary>
	internal virtual float Accumulate(float acc, int[] values, int offset, int count)
	{
	    return acc;
	}

	/// <summary>
	/// Pointer fold hook over count consecutive ints starting at values. In this type it returns
	/// acc unchanged.
	/// </summary>
	unsafe internal virtual float Accumulate(float acc, int* values, long count)
	{
	    return acc;
	}

	/// <summary>
	/// Treats the selected rows as a single group and produces one result at index 0. The column
	/// read and the result write are both bracketed by Begin/End calls, in that order.
	/// </summary>
	unsafe private void ProcessWithNoGrouping(int[] buf, float[] a)
	{
	    float state;
	    InitAccumulator(out state);
	    _resultColumn.BeginWrite();
	    _column.BeginRead();
	    // _curGroupLen is set to the full column count, not to the filter count or the range
	    // length.
	    _curGroupLen = _column.Count;
	    _curGroupNullsCount = 0;
	    bool isIndexed = (_filterOids != null);
	    long endPosition = isIndexed ? _filterOids.Count : _range.EndPosition;
	    // Filtered case: each row id in _filterOids is used directly as an element index into the
	    // column. One value is folded per call.
	    if (isIndexed)
	    {
		long* oids = (long*)_filterOids.PtrRead;
		int* vals = (int*)_column.PtrRead;
		for (long rowId = 0; rowId < _filterOids.Count; rowId++)
		    state = Accumulate(state, vals + oids[rowId], 1);
	    }
	    else
	    {
		// Unfiltered case: the range start is absolute, so _startGroupValue is subtracted to find
		// the element within the column's buffer.
		int* vals = (int*)_column.PtrRead + (_range.StartPosition - _startGroupValue);
		state = Accumulate(state, vals, _range.Length);
	    }
	    // ResultAccumulator turns the folded state into the single value stored at index 0.
	    _resultColumn.Write(0, (float)ResultAccumulator(state));
	    _column.EndRead();
	    _resultColumn.EndWrite();
	}

	/// <summary>
	/// Folds the current group, indexed by _curGroupIndex, by reading it through ReadArray in
	/// chunks of at most 100000 values into indexBuf from index 0. This way a group longer than the
	/// buffer still yields one result. For example, a length of 250000 is read as 100000, 100000
	/// and 50000.
	/// </summary>
	private void ProcessGroup(int[] indexBuf, float[] res)
	{
	    float state;
	    InitAccumulator(out state);
	    long pos = 0;
	    while (pos < _curGroupLen)
	    {
		int count = (int)Math.Min(_curGroupLen - pos, 100000L);
		// The read position is the group start plus the rows already consumed, made relative to
		// _startGroupValue. _filterOids is passed through to ReadArray along with it.
		_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
		state = Accumulate(state, indexBuf, 0, count);
		pos += count;
	    }
	    // After storing the result, the group end from _groupBuf becomes the new start, and the
	    // group index moves on for the next call.
	    res[_curGroupIndex] = (float)ResultAccumulator(state);
	    _prevGroupValue = _groupBuf[_curGroupIndex];
	    _curGroupIndex++;
	}

	/// <summary>
	/// Batches several consecutive groups into one ReadArray call. findGroupNum(count) gives num,
	/// the last group handled here. count is then recomputed as the rows from _prevGroupValue up to
	/// that group's end, and each group gets its slice of indexBuf.
	/// </summary>
	private void ProcessGroups(int[] indexBuf, int count, float[] res)
	{
	    int num = findGroupNum(count);
	    // For example, with _prevGroupValue 100 and group ends 103 and 110 for indexes cur and
	    // num, count becomes 10.
	    count = (int)(_groupBuf[num] - _prevGroupValue);
	    _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, count);
	    long pos = 0;
	    // Continuing that example, the first group folds indexBuf[0..3) and the second folds
	    // indexBuf[3..10). pos tracks where each slice starts.
	    while (_curGroupIndex <= num)
	    {
		_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
		_curGroupNullsCount = 0;
		float state;
		InitAccumulator(out state);
		// The long group length and offset are cast to int here, so the groups in a batch must fit
		// within int range.
		state = Accumulate(state, indexBuf, (int)pos, (int)_curGroupLen);
		pos += _curGroupLen;
		res[_curGroupIndex] = (float)ResultAccumulator(state);
		_prevGroupValue = _groupBuf[_curGroupIndex];
		_curGroupIndex++;
	    }
	}
	/// <summary>
	/// Same per-group walk as the int version, but over short elements. Pointer arithmetic steps
	/// two bytes per element, so offsets stay element counts.
	/// </summary>
	unsafe private void process(ColumnImpl groups, short[] indexBuf, float[] res)
	{
	    long* oids = _filterOids == null ? null : (long*)_filterOids.PtrRead;
	    long* pGroupValues = (long*)(groups.PtrRead + _rangeGroups.EndPosition * 8L) + 1;
	    short* uColPtr = (short*)_column.PtrRead;
	    float* pResult = (float*)_resultColumn.PtrRead;
	    long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
	    while (pGroup < pGroupValues)
	    {
		_curGroupLen = *pGroup - _prevGroupValue;
		_curGroupNullsCount = 0;
		float acc;
		InitAccumulator(out acc);
		if (oids != null)
		{
		    for (int i = 0; i < _curGroupLen; i++)
		    {
			short* srcPtr = uColPtr + oids[_prevGroupValue + i];
			acc = Accumulate(acc, srcPtr, 1);
		    }
		}
		else
		{
		    // The same _startGroupValue adjustment as the int case. It is counted in shorts, not
		    // bytes.
		    short* srcPtr = uColPtr + _prevGroupValue - _startGroupValue;
		    acc = Accumulate(acc, srcPtr, _curGroupLen);
		}
		*pResult++ = ResultAccumulator(acc);
		_prevGroupValue = *pGroup;
		pGroup++;
	    }
	    _resultColumn.Count = _rangeGroups.Length;
	}

	/// <summary>
	/// Short array fold hook. In this type it returns acc unchanged.
	/// </summary>
	internal virtual float Accumulate(float acc, short[] values, int offset, int count)
	{
	    return acc;
	}

	unsafe internal virtual float Accumulate(float acc, short* values, long count)
	{
	    return acc;
	}

	/// <summary>
	/// Whole-range single result over short values. It follows the same filtered and unfiltered
	/// split and writes at index 0.
	/// </summary>
	unsafe private void ProcessWithNoGrouping(short[] buf, float[] a)
	{
	    float state;
	    InitAccumulator(out state);
	    _resultColumn.BeginWrite();
	    _column.BeginRead();
	    _curGroupLen = _column.Count;
	    _curGroupNullsCount = 0;
	    bool isIndexed = (_filterOids != null);
	    long endPosition = isIndexed ? _filterOids.Count : _range.EndPosition;
	    if (isIndexed)
	    {
		long* oids = (long*)_filterOids.PtrRead;
		short* vals = (short*)_column.PtrRead;
		for (long rowId = 0; rowId < _filterOids.Count; rowId++)
		    state = Accumulate(state, vals + oids[rowId], 1);
	    }
	    else
	    {
		short* vals = (short*)_column.PtrRead + (_range.StartPosition - _startGroupValue);
		state = Accumulate(state, vals, _range.Length);
	    }
	    _resultColumn.Write(0, (float)ResultAccumulator(state));
	    _column.EndRead();
	    _resultColumn.EndWrite();
	}

	/// <summary>
	/// Chunked fold of one large group of shorts, reading at most 100000 values per ReadArray call.
	/// </summary>
	private void ProcessGroup(short[] indexBuf, float[] res)
	{
	    float state;
	    InitAccumulator(out state);
	    long pos = 0;
	    while (pos < _curGroupLen)
	    {
		int count = (int)Math.Min(_curGroupLen - pos, 100000L);
		_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
		state = Accumulate(state, indexBuf, 0, count);
		pos += count;
	    }
	    res[_curGroupIndex] = (float)ResultAccumulator(state);
	    _prevGroupValue = _groupBuf[_curGroupIndex];
	    _curGroupIndex++;
	}

	/// <summary>
	/// Batched fold of several short groups from one ReadArray call, slicing indexBuf by cumulative
	/// group lengths.
	/// </summary>
	private void ProcessGroups(short[] indexBuf, int count, float[] res)
	{
	    int num = findGroupNum(count);
	    count = (int)(_groupBuf[num] - _prevGroupValue);
	    _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, count);
	    long pos = 0;
	    while (_curGroupIndex <= num)
	    {
		_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
		_curGroupNullsCount = 0;
		float state;
		InitAccumulator(out state);
		state = Accumulate(state, indexBuf, (int)pos, (int)_curGroupLen);
		pos += _curGroupLen;
		res[_curGroupIndex] = (float)ResultAccumulator(state);
		_prevGroupValue = _groupBuf[_curGroupIndex];
		_curGroupIndex++;
	    }
	}
	/// <summary>
	/// Per-group walk over sbyte elements. Each element is one byte, so the pointer offsets equal
	/// byte offsets.
	/// </summary>
	unsafe private void process(ColumnImpl groups, sbyte[] indexBuf, float[] res)
	{
	    long* oids = _filterOids == null ? null : (long*)_filterOids.PtrRead;
	    long* pGroupValues = (long*)(groups.PtrRead + _rangeGroups.EndPosition * 8L) + 1;
	    sbyte* uColPtr = (sbyte*)_column.PtrRead;
	    float* pResult = (float*)_resultColumn.PtrRead;
	    long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
	    while (pGroup < pGroupValues)
	    {
		_curGroupLen = *pGroup - _prevGroupValue;
		_curGroupNullsCount = 0;
		float acc;
		InitAccumulator(out acc);
		if (oids != null)
		{
		    for (int i = 0; i < _curGroupLen; i++)
		    {
			sbyte* srcPtr = uColPtr + oids[_prevGroupValue + i];
			acc = Accumulate(acc, srcPtr, 1);
		    }
		}
		else
		{
		    // Unfiltered groups start _prevGroupValue - _startGroupValue elements into the
		    // column's buffer.
		    sbyte* srcPtr = uColPtr + _prevGroupValue - _startGroupValue;
		    acc = Accumulate(acc, srcPtr, _curGroupLen);
		}
		*pResult++ = ResultAccumulator(acc);
		_prevGroupValue = *pGroup;
		pGroup++;
	    }
	    _resultColumn.Count = _rangeGroups.Length;
	}

	/// <summary>
	/// Sbyte array fold hook. In this type it returns acc unchanged.
	/// </summary>
	internal virtual float Accumulate(float acc, sbyte[] values, int offset, int count)
	{
	    return acc;
	}

	unsafe internal virtual float Accumulate(float acc, sbyte* values, long count)
	{
	    return acc;
	}

	/// <summary>
	/// Single result over the sbyte range or the filtered rows, written at index 0 between
	/// BeginWrite and EndWrite.
	/// </summary>
	unsafe private void ProcessWithNoGrouping(sbyte[] buf, float[] a)
	{
	    float state;
	    InitAccumulator(out state);
	    _resultColumn.BeginWrite();
	    _column.BeginRead();
	    _curGroupLen = _column.Count;
	    _curGroupNullsCount = 0;
	    bool isIndexed = (_filterOids != null);
	    long endPosition = isIndexed ? _filterOids.Count : _range.EndPosition;
	    if (isIndexed)
	    {
		long* oids = (long*)_filterOids.PtrRead;
		sbyte* vals = (sbyte*)_column.PtrRead;
		for (long rowId = 0; rowId < _filterOids.Count; rowId++)
		    state = Accumulate(state, vals + oids[rowId], 1);
	    }
	    else
	    {
		sbyte* vals = (sbyte*)_column.PtrRead + (_range.StartPosition - _startGroupValue);
		state = Accumulate(state, vals, _range.Length);
	    }
	    _resultColumn.Write(0, (float)ResultAccumulator(state));
	    _column.EndRead();
	    _resultColumn.EndWrite();
	}

	/// <summary>
	/// Chunked fold of one sbyte group in pieces of at most 100000, combined into one state.
	/// </summary>
	private void ProcessGroup(sbyte[] indexBuf, float[] res)
	{
	    float state;
	    InitAccumulator(out state);
	    long pos = 0;
	    while (pos < _curGroupLen)
	    {
		int count = (int)Math.Min(_curGroupLen - pos, 100000L);
		_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
		state = Accumulate(state, indexBuf, 0, count);
		pos += count;
	    }
	    res[_curGroupIndex] = (float)ResultAccumulator(state);
	    _prevGroupValue = _groupBuf[_curGroupIndex];
	    _curGroupIndex++;
	}

	/// <summary>
	/// Batched sbyte groups: one read, then one slice of indexBuf per group up to index num.
	/// </summary>
	private void ProcessGroups(sbyte[] indexBuf, int count, float[] res)
	{
	    int num = findGroupNum(count);
	    count = (int)(_groupBuf[num] - _prevGroupValue);
	    _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, count);
	    long pos = 0;
	    while (_curGroupIndex <= num)
	    {
		_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
		_curGroupNullsCount = 0;
		float state;
		InitAccumulator(out state);
		state = Accumulate(state, indexBuf, (int)pos, (int)_curGroupLen);
		pos += _curGroupLen;
		res[_curGroupIndex] = (float)ResultAccumulator(state);
		_prevGroupValue = _groupBuf[_curGroupIndex];
		_curGroupIndex++;
	    }
	}
	/// <summary>
	/// Per-group walk over byte elements, with the same pointer layout as the other element types.
	/// </summary>
	unsafe private void process(ColumnImpl groups, byte[] indexBuf, float[] res)
	{
	    long* oids = _filterOids == null ? null : (long*)_filterOids.PtrRead;
	    long* pGroupValues = (long*)(groups.PtrRead + _rangeGroups.EndPosition * 8L) + 1;
	    byte* uColPtr = (byte*)_column.PtrRead;
	    float* pResult = (float*)_resultColumn.PtrRead;
	    long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
	    while (pGroup < pGroupValues)
	    {
		_curGroupLen = *pGroup - _prevGroupValue;
		_curGroupNullsCount = 0;
		float acc;
		InitAccumulator(out acc);
		if (oids != null)
		{
		    for (int i = 0; i < _curGroupLen; i++)
		    {
			byte* srcPtr = uColPtr + oids[_prevGroupValue + i];
			acc = Accumulate(acc, srcPtr, 1);
		    }
		}
		else
		{
		    // Adjacent group rows are folded in one call of length _curGroupLen.
		    byte* srcPtr = uColPtr + _prevGroupValue - _startGroupValue;
		    acc = Accumulate(acc, srcPtr, _curGroupLen);
		}
		*pResult++ = ResultAccumulator(acc);
		_prevGroupValue = *pGroup;
		pGroup++;
	    }
	    _resultColumn.Count = _rangeGroups.Length;
	}

	/// <summary>
	/// Byte array fold hook. In this type it returns acc unchanged.
	/// </summary>
	internal virtual float Accumulate(float acc, byte[] values, int offset, int count)
	{
	    return acc;
	}

	unsafe internal virtual float Accumulate(float acc, byte* values, long count)
	{
	    return acc;
	}

	/// <summary>
	/// Single result over byte values. In the filtered case each row id is dereferenced on its own.
	/// </summary>
	unsafe private void ProcessWithNoGrouping(byte[] buf, float[] a)
	{
	    float state;
	    InitAccumulator(out state);
	    _resultColumn.BeginWrite();
	    _column.BeginRead();
	    _curGroupLen = _column.Count;
	    _curGroupNullsCount = 0;
	    bool isIndexed = (_filterOids != null);
	    long endPosition = isIndexed ? _filterOids.Count : _range.EndPosition;
	    if (isIndexed)
	    {
		long* oids = (long*)_filterOids.PtrRead;
		byte* vals = (byte*)_column.PtrRead;
		for (long rowId = 0; rowId < _filterOids.Count; rowId++)
		    state = Accumulate(state, vals + oids[rowId], 1);
	    }
	    else
	    {
		byte* vals = (byte*)_column.PtrRead + (_range.StartPosition - _startGroupValue);
		state = Accumulate(state, vals, _range.Length);
	    }
	    _resultColumn.Write(0, (float)ResultAccumulator(state));
	    _column.EndRead();
	    _resultColumn.EndWrite();
	}

	/// <summary>
	/// Chunked fold of one byte group, at most 100000 values per read.
	/// </summary>
	private void ProcessGroup(byte[] indexBuf, float[] res)
	{
	    float state;
	    InitAccumulator(out state);
	    long pos = 0;
	    while (pos < _curGroupLen)
	    {
		int count = (int)Math.Min(_curGroupLen - pos, 100000L);
		_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
		state = Accumulate(state, indexBuf, 0, count);
		pos += count;
	    }
	    res[_curGroupIndex] = (float)ResultAccumulator(state);
	    _prevGroupValue = _groupBuf[_curGroupIndex];
	    _curGroupIndex++;
	}

	/// <summary>
	/// Batched byte groups, with pos moving by each group's length through the shared buffer.
	/// </summary>
	private void ProcessGroups(byte[] indexBuf, int count, float[] res)
	{
	    int num = findGroupNum(count);
	    count = (int)(_groupBuf[num] - _prevGroupValue);
	    _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, count);
	    long pos = 0;
	    while (_curGroupIndex <= num)
	    {
		_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
		_curGroupNullsCount = 0;
		float state;
		InitAccumulator(out state);
		state = Accumulate(state, indexBuf, (int)pos, (int)_curGroupLen);
		pos += _curGroupLen;
		res[_curGroupIndex] = (float)ResultAccumulator(state);
		_prevGroupValue = _groupBuf[_curGroupIndex];
		_curGroupIndex++;
	    }
	}
	/// <summary>
	/// Per-group walk over char elements, which are two bytes each. The fold receives them as char,
	/// not as numbers.
	/// </summary>
	unsafe private void process(ColumnImpl groups, char[] indexBuf, float[] res)
	{
	    long* oids = _filterOids == null ? null : (long*)_filterOids.PtrRead;
	    long* pGroupValues = (long*)(groups.PtrRead + _rangeGroups.EndPosition * 8L) + 1;
	    char* uColPtr = (char*)_column.PtrRead;
	    float* pResult = (float*)_resultColumn.PtrRead;
	    long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
	    while (pGroup < pGroupValues)
	    {
		_curGroupLen = *pGroup - _prevGroupValue;
		_curGroupNullsCount = 0;
		float acc;
		InitAccumulator(out acc);
		if (oids != null)
		{
		    for (int i = 0; i < _curGroupLen; i++)
		    {
			char* srcPtr = uColPtr + oids[_prevGroupValue + i];
			acc = Accumulate(acc, srcPtr, 1);
		    }
		}
		else
		{
		    // Element offset for the unfiltered case, relative to _startGroupValue.
		    char* srcPtr = uColPtr + _prevGroupValue - _startGroupValue;
		    acc = Accumulate(acc, srcPtr, _curGroupLen);
		}
		*pResult++ = ResultAccumulator(acc);
		_prevGroupValue = *pGroup;
		pGroup++;
	    }
	    _resultColumn.Count = _rangeGroups.Length;
	}

	/// <summary>
	/// Char array fold hook. In this type it returns acc unchanged.
	/// </summary>
	internal virtual float Accumulate(float acc, char[] values, int offset, int count)
	{
	    return acc;
	}

	unsafe internal virtual float Accumulate(float acc, char* values, long count)
	{
	    return acc;
	}

	/// <summary>
	/// Single result over char values for the range or the filter, written at index 0.
	/// </summary>
	unsafe private void ProcessWithNoGrouping(char[] buf, float[] a)
	{
	    float state;
	    InitAccumulator(out state);
	    _resultColumn.BeginWrite();
	    _column.BeginRead();
	    _curGroupLen = _column.Count;
	    _curGroupNullsCount = 0;
	    bool isIndexed = (_filterOids != null);
	    long endPosition = isIndexed ? _filterOids.Count : _range.EndPosition;
	    if (isIndexed)
	    {
		long* oids = (long*)_filterOids.PtrRead;
		char* vals = (char*)_column.PtrRead;
		for (long rowId = 0; rowId < _filterOids.Count; rowId++)
		    state = Accumulate(state, vals + oids[rowId], 1);
	    }
	    else
	    {
		char* vals = (char*)_column.PtrRead + (_range.StartPosition - _startGroupValue);
		state = Accumulate(state, vals, _range.Length);
	    }
	    _resultColumn.Write(0, (float)ResultAccumulator(state));
	    _column.EndRead();
	    _resultColumn.EndWrite();
	}

	/// <summary>
	/// Chunked fold of one char group, at most 100000 values per read.
	/// </summary>
	private void ProcessGroup(char[] indexBuf, float[] res)
	{
	    float state;
	    InitAccumulator(out state);
	    long pos = 0;
	    while (pos < _curGroupLen)
	    {
		int count = (int)Math.Min(_curGroupLen - pos, 100000L);
		_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
		state = Accumulate(state, indexBuf, 0, count);
		pos += count;
	    }
	    res[_curGroupIndex] = (float)ResultAccumulator(state);
	    _prevGroupValue = _groupBuf[_curGroupIndex];
	    _curGroupIndex++;
	}

	/// <summary>
	/// Batched char groups, one slice of indexBuf per group from _curGroupIndex through num.
	/// </summary>
	private void ProcessGroups(char[] indexBuf, int count, float[] res)
	{
	    int num = findGroupNum(count);
	    count = (int)(_groupBuf[num] - _prevGroupValue);
	    _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, count);
	    long pos = 0;
	    while (_curGroupIndex <= num)
	    {
		_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
		_curGroupNullsCount = 0;
		float state;
		InitAccumulator(out state);
		state = Accumulate(state, indexBuf, (int)pos, (int)_curGroupLen);
		pos += _curGroupLen;
		res[_curGroupIndex] = (float)ResultAccumulator(state);
		_prevGroupValue = _groupBuf[_curGroupIndex];
		_curGroupIndex++;
	    }
	}
	/// <summary>
	/// Per-group walk over double elements, which are eight bytes each. The float accumulator
	/// receives the double values through the fold overloads.
	/// </summary>
	unsafe private void process(ColumnImpl groups, double[] indexBuf, float[] res)
	{
	    long* oids = _filterOids == null ? null : (long*)_filterOids.PtrRead;
	    long* pGroupValues = (long*)(groups.PtrRead + _rangeGroups.EndPosition * 8L) + 1;
	    double* uColPtr = (double*)_column.PtrRead;
	    float* pResult = (float*)_resultColumn.PtrRead;
	    long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
	    while (pGroup < pGroupValues)
	    {
		_curGroupLen = *pGroup - _prevGroupValue;
		_curGroupNullsCount = 0;
		float acc;
		InitAccumulator(out acc);
		if (oids != null)
		{
		    for (int i = 0; i < _curGroupLen; i++)
		    {
			double* srcPtr = uColPtr + oids[_prevGroupValue + i];
			acc = Accumulate(acc, srcPtr, 1);
		    }
		}
		else
		{
		    // Unfiltered double groups are located by element offset from _startGroupValue.
		    double* srcPtr = uColPtr + _prevGroupValue - _startGroupValue;
		    acc = Accumulate(acc, srcPtr, _curGroupLen);
		}
		*pResult++ = ResultAccumulator(acc);
		_prevGroupValue = *pGroup;
		pGroup++;
	    }
	    _resultColumn.Count = _rangeGroups.Length;
	}

	/// <summary>
	/// Double array fold hook. In this type it returns acc unchanged.
	/// </summary>
	internal virtual float Accumulate(float acc, double[] values, int offset, int count)
	{
	    return acc;
	}

	unsafe internal virtual float Accumulate(float acc, double* values, long count)
	{
	    return acc;
	}

	/// <summary>
	/// Single result over double values. The filtered case indexes the column by raw row id.
	/// </summary>
	unsafe private void ProcessWithNoGrouping(double[] buf, float[] a)
	{
	    float state;
	    InitAccumulator(out state);
	    _resultColumn.BeginWrite();
	    _column.BeginRead();
	    _curGroupLen = _column.Count;
	    _curGroupNullsCount = 0;
	    bool isIndexed = (_filterOids != null);
	    long endPosition = isIndexed ? _filterOids.Count : _range.EndPosition;
	    if (isIndexed)
	    {
		long* oids = (long*)_filterOids.PtrRead;
		double* vals = (double*)_column.PtrRead;
		for (long rowId = 0; rowId < _filterOids.Count; rowId++)
		    state = Accumulate(state, vals + oids[rowId], 1);
	    }
	    else
	    {
		double* vals = (double*)_column.PtrRead + (_range.StartPosition - _startGroupValue);
		state = Accumulate(state, vals, _range.Length);
	    }
	    _resultColumn.Write(0, (float)ResultAccumulator(state));
	    _column.EndRead();
	    _resultColumn.EndWrite();
	}

	/// <summary>
	/// Chunked fold of one double group, at most 100000 values per read.
	/// </summary>
	private void ProcessGroup(double[] indexBuf, float[] res)
	{
	    float state;
	    InitAccumulator(out state);
	    long pos = 0;
	    while (pos < _curGroupLen)
	    {
		int count = (int)Math.Min(_curGroupLen - pos, 100000L);
		_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
		state = Accumulate(state, indexBuf, 0, count);
		pos += count;
	    }
	    res[_curGroupIndex] = (float)ResultAccumulator(state);
	    _prevGroupValue = _groupBuf[_curGroupIndex];
	    _curGroupIndex++;
	}

	/// <summary>
	/// Batched double groups folded from one ReadArray result.
	/// </summary>
	private void ProcessGroups(double[] indexBuf, int count, float[] res)
	{
	    int num = findGroupNum(count);
	    count = (int)(_groupBuf[num] - _prevGroupValue);
	    _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, count);
	    long pos = 0;
	    while (_curGroupIndex <= num)
	    {
		_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
		_curGroupNullsCount = 0;
		float state;
		InitAccumulator(out state);
		state = Accumulate(state, indexBuf, (int)pos, (int)_curGroupLen);
		pos += _curGroupLen;
		res[_curGroupIndex] = (float)ResultAccumulator(state);
		_prevGroupValue = _groupBuf[_curGroupIndex];
		_curGroupIndex++;
	    }
	}
	/// <summary>
	/// Per-group walk over float elements. Here the input, the accumulator and the result all share
	/// the float type.
	/// </summary>
	unsafe private void process(ColumnImpl groups, float[] indexBuf, float[] res)
	{
	    long* oids = _filterOids == null ? null : (long*)_filterOids.PtrRead;
	    long* pGroupValues = (long*)(groups.PtrRead + _rangeGroups.EndPosition * 8L) + 1;
	    float* uColPtr = (float*)_column.PtrRead;
	    float* pResult = (float*)_resultColumn.PtrRead;
	    long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
	    while (pGroup < pGroupValues)
	    {
		_curGroupLen = *pGroup - _prevGroupValue;
		_curGroupNullsCount = 0;
		float acc;
		InitAccumulator(out acc);
		if (oids != null)
		{
		    for (int i = 0; i < _curGroupLen; i++)
		    {
			float* srcPtr = uColPtr + oids[_prevGroupValue + i];
			acc = Accumulate(acc, srcPtr, 1);
		    }
		}
		else
		{
		    // Unfiltered float groups start at this element offset.
		    float* srcPtr = uColPtr + _prevGroupValue - _startGroupValue;
		    acc = Accumulate(acc, srcPtr, _curGroupLen);
		}
		*pResult++ = ResultAccumulator(acc);
		_prevGroupValue = *pGroup;
		pGroup++;
	    }
	    _resultColumn.Count = _rangeGroups.Length;
	}

	/// <summary>
	/// Float array fold hook. In this type it returns acc unchanged.
	/// </summary>
	internal virtual float Accumulate(float acc, float[] values, int offset, int count)
	{
	    return acc;
	}

	unsafe internal virtual float Accumulate(float acc, float* values, long count)
	{
	    return acc;
	}

	/// <summary>
	/// Single result over float values for the range or the filtered rows.
	/// </summary>
	unsafe private void ProcessWithNoGrouping(float[] buf, float[] a)
	{
	    float state;
	    InitAccumulator(out state);
	    _resultColumn.BeginWrite();
	    _column.BeginRead();
	    _curGroupLen = _column.Count;
	    _curGroupNullsCount = 0;
	    bool isIndexed = (_filterOids != null);
	    long endPosition = isIndexed ? _filterOids.Count : _range.EndPosition;
	    if (isIndexed)
	    {
		long* oids = (long*)_filterOids.PtrRead;
		float* vals = (float*)_column.PtrRead;
		for (long rowId = 0; rowId < _filterOids.Count; rowId++)
		    state = Accumulate(state, vals + oids[rowId], 1);
	    }
	    else
	    {
		float* vals = (float*)_column.PtrRead + (_range.StartPosition - _startGroupValue);
		state = Accumulate(state, vals, _range.Length);
	    }
	    _resultColumn.Write(0, (float)ResultAccumulator(state));
	    _column.EndRead();
	    _resultColumn.EndWrite();
	}

	/// <summary>
	/// Chunked fold of one float group, at most 100000 values per read.
	/// </summary>
	private void ProcessGroup(float[] indexBuf, float[] res)
	{
	    float state;
	    InitAccumulator(out state);
	    long pos = 0;
	    while (pos < _curGroupLen)
	    {
		int count = (int)Math.Min(_curGroupLen - pos, 100000L);
		_column.ReadArray(_filterOids, _prevGroupValue + pos - _startGroupValue, indexBuf, count);
		state = Accumulate(state, indexBuf, 0, count);
		pos += count;
	    }
	    res[_curGroupIndex] = (float)ResultAccumulator(state);
	    _prevGroupValue = _groupBuf[_curGroupIndex];
	    _curGroupIndex++;
	}

	/// <summary>
	/// Batched float groups, with slices of indexBuf taken by cumulative group length.
	/// </summary>
	private void ProcessGroups(float[] indexBuf, int count, float[] res)
	{
	    int num = findGroupNum(count);
	    count = (int)(_groupBuf[num] - _prevGroupValue);
	    _column.ReadArray(_filterOids, _prevGroupValue - _startGroupValue, indexBuf, count);
	    long pos = 0;
	    while (_curGroupIndex <= num)
	    {
		_curGroupLen = _groupBuf[_curGroupIndex] - _prevGroupValue;
		_curGroupNullsCount = 0;
		float state;
		InitAccumulator(out state);
		state = Accumulate(state, indexBuf, (int)pos, (int)_curGroupLen);
		pos += _curGroupLen;
		res[_curGroupIndex] = (float)ResultAccumulator(state);
		_prevGroupValue = _groupBuf[_curGroupIndex];
		_curGroupIndex++;
	    }
	}
	/// <summary>
	/// Per-group walk over decimal elements, which are sixteen bytes each, so pointer steps cover
	/// sixteen bytes per row.
	/// </summary>
	unsafe private void process(ColumnImpl groups, decimal[] indexBuf, float[] res)
	{
	    long* oids = _filterOids == null ? null : (long*)_filterOids.PtrRead;
	    long* pGroupValues = (long*)(groups.PtrRead + _rangeGroups.EndPosition * 8L) + 1;
	    decimal* uColPtr = (decimal*)_column.PtrRead;
	    float* pResult = (float*)_resultColumn.PtrRead;
	    long* pGroup = (long*)groups.PtrRead + _rangeGroups.StartPosition;
	    while (pGroup < pGroupValues)
	    {
		_curGroupLen = *pGroup - _prevGroupValue;
		_curGroupNullsCount = 0;
		float acc;
		InitAccumulator(out acc);
		if (oids != null)
		{
		    for (int i = 0; i < _curGroupLen; i++)
		    {
			decimal* srcPtr = uColPtr + oids[_prevGroupValue + i];
			acc = Accumulate(acc, srcPtr, 1);
		    }
		}
		else
		{
		    // Unfiltered decimal groups start at this element offset from _startGroupValue.
		    decimal* srcPtr = uColPtr + _prevGroupValue - _startGroupValue;
		    acc = Accumulate(acc, srcPtr, _curGroupLen);
		}
		*pResult++ = ResultAccumulator(acc);
		_prevGroupValue = *pGroup;
		pGroup++;
	    }
	    _resultColumn.Count = _rangeGroups.Length;
	}

	/// <summary>
	/// Decimal array fold hook. In this type it returns acc unchanged.
	/// </summary>
	internal virtual float Accumulate(float acc, decimal[] values, int offset, int count)
	{
	    return acc;
	}

	/// <summary>
	/// Decimal pointer fold hook over count consecutive values. In this type it returns acc
	/// unchanged.
	/// </summary>
	unsafe internal virtual float Accumulate(float acc, decimal* values, long count)
	{
	    return acc;
	}

	/// <summary>
	/// Single result over decimal values, following the same filtered and unfiltered split as the
	/// other element types.
	/// </summary>
	unsafe private void ProcessWithNoGrouping(decimal[] buf, float[] a)
	{
	    float state;
	    InitAccumulator(out state);
	    _resultColumn.BeginWrite();
	    _column.BeginRead();
	    _curGroupLen = _column.Count;
	    _curGroupNullsCount = 0;
	    bool isIndexed = (_filterOids != null);
	    long endPosition = isIndexed ? _filterOids.Count : _range.EndPosition;
	    if (isIndexed)
	    {
		long* oids = (long*)_filterOids.PtrRead;
		decimal* vals = (decimal*)_column.PtrRead;
		for (long rowId = 0; rowId < _filterOids.Count; rowId++)
		    state = Accumulate(state, vals + oids[rowId], 1);
	    }
	    else
	    {
		decimal* vals = (decimal*)_column.PtrRead + (_range.StartPosition - _startGroupValue);
		state = Accumulate(state, vals, _range.Length);
	    }
	    // The read is ended before the write, the reverse of the order they were begun in.
	    _resultColumn.Write(0, (float)ResultAccumulator(state));
	    _column.EndRead();
	    _resultColumn.EndWrite();
	}

    }
}
