/*
 * Evaluates a binary operation column by column, pairing an sbyte left operand with a byte, char,
 * double or float right operand and writing one of several result types (the float pairing here
 * reaches long, int, short and sbyte results). Each private process overload streams both input
 * columns in chunks of at most 100000 rows into caller-supplied buffers, hands each chunk to the
 * matching virtual Op overload, then writes that chunk into _resultColumn at the same position.
 * The Op bodies here are empty, so the per-element arithmetic comes from overrides. All overloads
 * read, and never assign, the shared state _columns, _filterOids, _range, _resLength, _cancelled
 * and _resultColumn.
 */
using System;

namespace C1.DataEngine{
internal partial class BinaryOperation : BaseOperation
{
	
/// <summary>
/// Override point for two sbyte operands with a decimal result; the base body does nothing, and
/// none of the process loops below calls it, since none of them reads two sbyte columns.
/// </summary>
internal virtual void Op(sbyte[] col1, sbyte[] col2, decimal[] res, int count) { }

/// <summary>
/// Drives the sbyte-by-byte operation to a long result. col1, col2 and res are reusable scratch
/// buffers, not the data: every chunk overwrites their leading count entries, and only those
/// entries reach the result column.
/// </summary>
private void process(sbyte[] col1, byte[] col2, long[] res)
{
	// A non-null _filterOids means only selected rows take part; it decides both whether positions
	// are shifted and how each column is read.
	bool use_filter = _filterOids != null;
	// Without a filter, a column whose Count differs from _range.Length is read from the full
	// source, so positions shift by _range.StartPosition. Example: range start 500, length 1000,
	// column Count 10000 gives offset 500, so result row 0 comes from column row 500; with Count
	// 1000 the offset is 0.
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	// Computed separately because the operands need not share a layout: one may already be cut to
	// the range while the other is full-sized.
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	// True when reads can be positional: there is no filter, or the column already holds exactly
	// one row per filter entry, so column row pos lines up with result row pos. Otherwise the
	// column is read through the filter list.
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	// Under a filter both offsets are forced to 0, so a column that is already filtered is read
	// straight from pos.
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	// _cancelled is checked only before each chunk, so a cancel lets the current chunk finish and
	// leaves the result column written up to the last completed chunk. With _resLength 0 the body
	// never runs and nothing is read or written.
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		// Capped at 100000, so the cast to int cannot overflow. Example: _resLength 250000 gives
		// chunks of 100000, 100000 and 50000 at pos 0, 100000 and 200000.
		int count = (int)Math.Min(_resLength - pos, 100000L);
		// Both operand buffers must be filled for this chunk before Op runs; the left is read
		// first, then the right.
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		// The filtered branch passes pos as a position within _filterOids rather than a row
		// number, so the column fetches the rows the filter list names from that entry on.
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		// Op receives count so it works only on the leading entries; on the last, shorter chunk
		// the buffer tails still hold values from the previous chunk.
		Op(col1, col2, res, count);
		// Written at pos with no offset: result rows are numbered from 0 whatever the range or
		// filter.
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Per-element hook for sbyte and byte operands producing long; the base body is empty, so unless
/// overridden, res reaches WriteArray with whatever it already held.
/// </summary>
internal virtual void Op(sbyte[] col1, byte[] col2, long[] res, int count) { }

/// <summary>
/// Same chunked loop with an int result buffer. The three buffer element types alone pick both this
/// process overload and the Op overload it calls.
/// </summary>
private void process(sbyte[] col1, byte[] col2, int[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	// Example: with 300 filter entries, a column Count of 300 gives positional reads from pos,
	// while a Count of 5000 sends reads through the filter list.
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		// Resolves to the int-result Op below at compile time, not at run time by the column
		// types.
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and byte operands to int; the loop above relies on it filling res for
/// the first count entries of each chunk.
/// </summary>
internal virtual void Op(sbyte[] col1, byte[] col2, int[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-byte evaluation into a short result buffer.
/// </summary>
private void process(sbyte[] col1, byte[] col2, short[] res)
{
	bool use_filter = _filterOids != null;
	// A column whose Count equals _range.Length gets offset 0 even when the range starts at, say,
	// 500, because it is taken to hold just that range.
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		// Example: _resLength 100001 gives a full chunk of 100000 followed by a final chunk of 1.
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and byte operands to short; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, byte[] col2, short[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-byte evaluation into an sbyte result buffer.
/// </summary>
private void process(sbyte[] col1, byte[] col2, sbyte[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	// Because cancellation is polled per chunk, at most one chunk of up to 100000 rows is still
	// computed and written after _cancelled turns true.
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		// This chunk is in _resultColumn before the next read starts, so a cancelled run leaves
		// rows 0 to pos plus count minus 1 written.
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and byte operands to sbyte; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, byte[] col2, sbyte[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-byte evaluation into a byte result buffer.
/// </summary>
private void process(sbyte[] col1, byte[] col2, byte[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	// The flags and offsets are fixed once for the whole loop; filter and column counts are not
	// re-read per chunk.
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and byte operands to byte; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, byte[] col2, byte[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-byte evaluation into a char result buffer.
/// </summary>
private void process(sbyte[] col1, byte[] col2, char[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	// Ends when pos reaches _resLength, so the result column receives exactly _resLength rows
	// unless the run is cancelled.
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and byte operands to char; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, byte[] col2, char[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-byte evaluation into a double result buffer.
/// </summary>
private void process(sbyte[] col1, byte[] col2, double[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		// Example: _resLength exactly 100000 gives a single chunk with count 100000, after which
		// pos equals _resLength and the loop stops.
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and byte operands to double; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, byte[] col2, double[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-byte evaluation into a float result buffer.
/// </summary>
private void process(sbyte[] col1, byte[] col2, float[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and byte operands to float; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, byte[] col2, float[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-byte evaluation into a decimal result buffer, the last byte-operand variant.
/// </summary>
private void process(sbyte[] col1, byte[] col2, decimal[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and byte operands to decimal; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, byte[] col2, decimal[] res, int count) { }

/// <summary>
/// First of the sbyte-by-char loops, here with a long result; it differs from the byte variants
/// only in the right-hand buffer type.
/// </summary>
private void process(sbyte[] col1, char[] col2, long[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	// Each flag is decided per column. Example: left Count equal to the filter count and right
	// Count larger gives a positional left read and a filtered right read in the same chunk.
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and char operands to long; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, char[] col2, long[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-char evaluation into an int result buffer.
/// </summary>
private void process(sbyte[] col1, char[] col2, int[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and char operands to int; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, char[] col2, int[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-char evaluation into a short result buffer.
/// </summary>
private void process(sbyte[] col1, char[] col2, short[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and char operands to short; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, char[] col2, short[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-char evaluation into an sbyte result buffer.
/// </summary>
private void process(sbyte[] col1, char[] col2, sbyte[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and char operands to sbyte; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, char[] col2, sbyte[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-char evaluation into a byte result buffer.
/// </summary>
private void process(sbyte[] col1, char[] col2, byte[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and char operands to byte; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, char[] col2, byte[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-char evaluation into a char result buffer.
/// </summary>
private void process(sbyte[] col1, char[] col2, char[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and char operands to char; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, char[] col2, char[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-char evaluation into a double result buffer.
/// </summary>
private void process(sbyte[] col1, char[] col2, double[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and char operands to double; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, char[] col2, double[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-char evaluation into a float result buffer.
/// </summary>
private void process(sbyte[] col1, char[] col2, float[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and char operands to float; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, char[] col2, float[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-char evaluation into a decimal result buffer.
/// </summary>
private void process(sbyte[] col1, char[] col2, decimal[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and char operands to decimal; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, char[] col2, decimal[] res, int count) { }

/// <summary>
/// First of the sbyte-by-double loops, here with a long result.
/// </summary>
private void process(sbyte[] col1, double[] col2, long[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		// Example: _resLength 350000 gives four chunks at pos 0, 100000, 200000 and 300000, the
		// last with count 50000.
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and double operands to long; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, double[] col2, long[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-double evaluation into an int result buffer.
/// </summary>
private void process(sbyte[] col1, double[] col2, int[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and double operands to int; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, double[] col2, int[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-double evaluation into a short result buffer.
/// </summary>
private void process(sbyte[] col1, double[] col2, short[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and double operands to short; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, double[] col2, short[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-double evaluation into an sbyte result buffer.
/// </summary>
private void process(sbyte[] col1, double[] col2, sbyte[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and double operands to sbyte; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, double[] col2, sbyte[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-double evaluation into a byte result buffer.
/// </summary>
private void process(sbyte[] col1, double[] col2, byte[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and double operands to byte; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, double[] col2, byte[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-double evaluation into a char result buffer.
/// </summary>
private void process(sbyte[] col1, double[] col2, char[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and double operands to char; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, double[] col2, char[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-double evaluation into a double result buffer.
/// </summary>
private void process(sbyte[] col1, double[] col2, double[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and double operands to double; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, double[] col2, double[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-double evaluation into a float result buffer.
/// </summary>
private void process(sbyte[] col1, double[] col2, float[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and double operands to float; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, double[] col2, float[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-double evaluation into a decimal result buffer.
/// </summary>
private void process(sbyte[] col1, double[] col2, decimal[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and double operands to decimal; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, double[] col2, decimal[] res, int count) { }

/// <summary>
/// First of the sbyte-by-float loops, here with a long result.
/// </summary>
private void process(sbyte[] col1, float[] col2, long[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and float operands to long; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, float[] col2, long[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-float evaluation into an int result buffer.
/// </summary>
private void process(sbyte[] col1, float[] col2, int[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and float operands to int; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, float[] col2, int[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-float evaluation into a short result buffer.
/// </summary>
private void process(sbyte[] col1, float[] col2, short[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}

/// <summary>
/// Override point for sbyte and float operands to short; empty in the base.
/// </summary>
internal virtual void Op(sbyte[] col1, float[] col2, short[] res, int count) { }

/// <summary>
/// Chunked sbyte-by-float evaluation into an sbyte result buffer; no Op overload for sbyte and
/// float operands with an sbyte result is declared alongside it, so this call binds to one declared
/// in another part of the class.
/// </summary>
private void process(sbyte[] col1, float[] col2, sbyte[] res)
{
	bool use_filter = _filterOids != null;
	long offset1 = !use_filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
	long offset2 = !use_filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
	bool flag1 = !use_filter || _columns[0].Count == _filterOids.Count;
	bool flag2 = !use_filter || _columns[1].Count == _filterOids.Count;
	for(long pos = 0; pos < _resLength && !_cancelled; )
	{
		// As in every variant, the chunk size is bounded by both the 100000 cap and the rows still
		// remaining.
		int count = (int)Math.Min(_resLength - pos, 100000L);
		if(flag1)
			_columns[0].ReadArray(pos + offset1, col1, count);
		else
			_columns[0].ReadArray(_filterOids, pos, col1, count);
		if(flag2)
			_columns[1].ReadArray(pos + offset2, col2, count);
		else
			_columns[1].ReadArray(_filterOids, pos, col2, count);
		// The call binds by the types of col1, col2 and res, so it targets an sbyte-float-sbyte Op
		// overload.
		Op(col1, col2, res, count);
		_resultColumn.WriteArray(pos, res, count);
		pos += count;
	}
}
}
}
