/*
 * Runs element-wise binary operations in which the first operand column holds decimal values and
 * the second holds long, int, short or sbyte values, with results of several numeric types or
 * char. Each Run method reads both operand columns from _dataColumns in blocks of up to 100000
 * elements and passes each block to the Combine overload whose array types match. It then writes
 * the results to _outputBuffer at the block's starting index. The Run methods share the fields
 * _varBuffers, _buffer, _dataColumns, _length, _canceling and _outputBuffer, and the caller
 * supplies the scratch arrays that are reused across blocks. Each Combine overload here is virtual
 * with an empty body, so the per-element work comes from an overriding class.
 */
using System;

internal partial class BinaryArrayOperation : OperationBase
{
    /// <summary>
    /// Copies decimal column 0 and long column 1 block by block into a and b, combines them into c,
    /// and streams c to the output. The caller owns a, b and c and they are reused for every block,
    /// so each needs room for min(_length, 100000) elements.
    /// </summary>
    private void RunDecimalLongByte(decimal[] a, long[] b, byte[] c)
    {
        // A non-null _varBuffers selects the compact layout, which changes both the start offset
        // and the read overload chosen below.
        bool compactBuffer = _varBuffers != null;
        // Column 0 is read from index 0 when the layout is compact or when its Count equals
        // _buffer.Length; otherwise every read is shifted by _buffer.StartPosition. Example: with
        // StartPosition 500 and a Count that differs from _buffer.Length, the block at i = 100000
        // is read from position 100500.
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        // The same offset rule is applied to column 1 independently, so one operand can be shifted
        // while the other is read from zero.
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        // Column 0 is read by plain position unless the layout is compact and its Count differs
        // from _varBuffers.Count. In that case the _varBuffers overload maps block index i
        // instead.
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        // This is decided per column, so the two operands may take different read paths within the
        // same block.
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        // _canceling is checked only between blocks. A block that has started is read, combined
        // and written in full, and blocks written before cancellation stay in the output. A
        // _length of zero or less skips the loop entirely.
        while (i < _length && !_canceling)
        {
            // The block size is the remaining count capped at 100000, so the int cast cannot
            // overflow. Example: _length 250000 gives blocks of 100000, 100000 and 50000 at i = 0,
            // 100000 and 200000.
            int blk = (int)Math.Min(_length - i, 100000L);
            // The positional read is at i + posA. Because posA is 0 on the compact path, a compact
            // column with a matching count also reads at i.
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            // Both operands must be loaded before this call, since Combine works only on the first
            // blk entries of a and b. Entries past blk still hold values from the previous block
            // and are not passed on.
            Combine(a, b, c, blk);
            // Output is written at i with no offset, so results start at index 0 even when an
            // operand was read from StartPosition onward.
            _outputBuffer.WriteArray(i, c, blk);
            // Advancing by blk rather than by 100000 makes the loop end exactly at _length after a
            // short last block.
            i += blk;
        }
    }

    /// <summary>
    /// RunDecimalLongByte calls this once per block with d set to the block length. The loop then
    /// writes only the first d entries of c, so an override has to fill c[0..d-1] from the same
    /// positions of a and b.
    /// </summary>
    internal virtual void Combine(decimal[] a, long[] b, byte[] c, int d)
    {
    }

    /// <summary>
    /// Uses the same block pipeline as RunDecimalLongByte but produces a char result array. With
    /// _length 150000 it runs two blocks, 100000 then 50000, and writes each at its starting index
    /// i.
    /// </summary>
    private void RunDecimalLongChar(decimal[] a, long[] b, char[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Receives decimal and long operands for d positions and must leave char results in c[0..d-1],
    /// which the caller writes to _outputBuffer at the block start.
    /// </summary>
    internal virtual void Combine(decimal[] a, long[] b, char[] c, int d)
    {
    }

    /// <summary>
    /// Pairs decimal column 0 with long column 1 to produce double results. With _length 99999 the
    /// loop runs once with blk = 99999, so c needs at least that many slots.
    /// </summary>
    private void RunDecimalLongDouble(decimal[] a, long[] b, double[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Called with d no larger than 100000. The following WriteArray ignores whatever c holds at
    /// positions d and beyond.
    /// </summary>
    internal virtual void Combine(decimal[] a, long[] b, double[] c, int d)
    {
    }

    /// <summary>
    /// Produces float results. If _canceling becomes true after the first of three blocks, only
    /// output indexes 0 to 99999 are written by this call.
    /// </summary>
    private void RunDecimalLongFloat(decimal[] a, long[] b, float[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and long operands into float results. It sees a and b already loaded for
    /// the current block, read through either the positional path or the _varBuffers path.
    /// </summary>
    internal virtual void Combine(decimal[] a, long[] b, float[] c, int d)
    {
    }

    /// <summary>
    /// Produces decimal results. An operand column whose Count equals _buffer.Length is read from 0
    /// even on the non-compact path, while the other column may still be offset by StartPosition.
    /// </summary>
    private void RunDecimalLongDecimal(decimal[] a, long[] b, decimal[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and long operands into decimal results. It runs before WriteArray, so
    /// whatever it leaves in c[0..d-1] is what reaches the output.
    /// </summary>
    internal virtual void Combine(decimal[] a, long[] b, decimal[] c, int d)
    {
    }

    /// <summary>
    /// First of the int-operand runs: column 1 fills an int[] scratch array and results go to
    /// long[]. Example: _length 100001 gives a block of 100000, then a block of 1 at i = 100000.
    /// </summary>
    private void RunDecimalIntLong(decimal[] a, int[] b, long[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Receives a decimal block and an int block of equal length d and places long results in
    /// c[0..d-1].
    /// </summary>
    internal virtual void Combine(decimal[] a, int[] b, long[] c, int d)
    {
    }

    /// <summary>
    /// Reads both columns for the same i range on each pass, so entry k of a and of b both belong
    /// to block position i + k before each column's own offset is applied.
    /// </summary>
    private void RunDecimalIntInt(decimal[] a, int[] b, int[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and int operands into int results. d equals the blk value of the calling
    /// loop, which lies between 1 and 100000.
    /// </summary>
    internal virtual void Combine(decimal[] a, int[] b, int[] c, int d)
    {
    }

    /// <summary>
    /// Produces short results. On the compact path, when column 0's Count equals _varBuffers.Count,
    /// column 0 is read positionally at i while column 1 may still go through _varBuffers.
    /// </summary>
    private void RunDecimalIntShort(decimal[] a, int[] b, short[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Fills short results for positions 0 to d-1. The run loop reuses c for the next block, and
    /// values left past d from a longer earlier block are not written.
    /// </summary>
    internal virtual void Combine(decimal[] a, int[] b, short[] c, int d)
    {
    }

    /// <summary>
    /// Produces sbyte results. a, b and c come from the caller and are never resized here, so each
    /// must already hold the first block's length.
    /// </summary>
    private void RunDecimalIntSByte(decimal[] a, int[] b, sbyte[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and int operands into sbyte results, once per block, after both operand
    /// reads.
    /// </summary>
    internal virtual void Combine(decimal[] a, int[] b, sbyte[] c, int d)
    {
    }

    /// <summary>
    /// Produces byte results. With _length 300000 the loop makes three full blocks of 100000 and
    /// writes them at 0, 100000 and 200000.
    /// </summary>
    private void RunDecimalIntByte(decimal[] a, int[] b, byte[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and int operands into byte results. c[k] must be derived from a[k] and
    /// b[k], because WriteArray places c[k] at output index i + k.
    /// </summary>
    internal virtual void Combine(decimal[] a, int[] b, byte[] c, int d)
    {
    }

    /// <summary>
    /// Produces char results. StartPosition applies only to reads, so with StartPosition 200 and an
    /// offset column, input positions 200 to 100199 feed output positions 0 to 99999.
    /// </summary>
    private void RunDecimalIntChar(decimal[] a, int[] b, char[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and int operands into char results. It receives the same d that the loop
    /// then passes to WriteArray.
    /// </summary>
    internal virtual void Combine(decimal[] a, int[] b, char[] c, int d)
    {
    }

    /// <summary>
    /// Produces double results. The loop counter i is a long, so _length may exceed the int range
    /// while each block length stays at most 100000.
    /// </summary>
    private void RunDecimalIntDouble(decimal[] a, int[] b, double[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and int operands into double results. At this point a and b hold exactly d
    /// entries belonging to the current block.
    /// </summary>
    internal virtual void Combine(decimal[] a, int[] b, double[] c, int d)
    {
    }

    /// <summary>
    /// Produces float results. _canceling is re-read before every block, so a cancel set during the
    /// second block still lets that block reach the output.
    /// </summary>
    private void RunDecimalIntFloat(decimal[] a, int[] b, float[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Runs between the operand reads and WriteArray for each block of d decimal and int elements,
    /// producing float results in c.
    /// </summary>
    internal virtual void Combine(decimal[] a, int[] b, float[] c, int d)
    {
    }

    /// <summary>
    /// Produces decimal results. The compact flag and both read paths are computed once per call
    /// into locals, so they stay fixed for the whole loop.
    /// </summary>
    private void RunDecimalIntDecimal(decimal[] a, int[] b, decimal[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and int operands into decimal results, placing them in c starting at index
    /// 0 for d positions.
    /// </summary>
    internal virtual void Combine(decimal[] a, int[] b, decimal[] c, int d)
    {
    }

    /// <summary>
    /// First of the short-operand runs: column 1 is read into a short[] array and results are long.
    /// Example: _length 1 gives one block with blk = 1 at i = 0.
    /// </summary>
    private void RunDecimalShortLong(decimal[] a, short[] b, long[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and short operands into long results over the first d entries of each
    /// array.
    /// </summary>
    internal virtual void Combine(decimal[] a, short[] b, long[] c, int d)
    {
    }

    /// <summary>
    /// Produces int results. isAGeneric and isBGeneric are both true whenever _varBuffers is null,
    /// so the non-compact layout always reads positionally.
    /// </summary>
    private void RunDecimalShortInt(decimal[] a, short[] b, int[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and short operands into int results. The loop passes d ≥ 1, because it runs
    /// only while i &lt; _length.
    /// </summary>
    internal virtual void Combine(decimal[] a, short[] b, int[] c, int d)
    {
    }

    /// <summary>
    /// Produces short results. posA and posB are fixed before the loop and added to each block's i,
    /// so block n of a non-compact offset column starts at StartPosition + 100000n.
    /// </summary>
    private void RunDecimalShortShort(decimal[] a, short[] b, short[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and short operands into short results, reading a and b and writing c only
    /// over indexes 0 to d-1.
    /// </summary>
    internal virtual void Combine(decimal[] a, short[] b, short[] c, int d)
    {
    }

    /// <summary>
    /// Produces sbyte results. When _length is 0 the loop body never runs and nothing is read or
    /// written.
    /// </summary>
    private void RunDecimalShortSByte(decimal[] a, short[] b, sbyte[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and short operands into sbyte results, called once per block after both
    /// columns have been read into a and b.
    /// </summary>
    internal virtual void Combine(decimal[] a, short[] b, sbyte[] c, int d)
    {
    }

    /// <summary>
    /// Produces byte results. A compact column whose Count differs from _varBuffers.Count is read
    /// through _varBuffers at index i with no StartPosition offset.
    /// </summary>
    private void RunDecimalShortByte(decimal[] a, short[] b, byte[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and short operands into byte results, fed by blocks of at most 100000
    /// entries.
    /// </summary>
    internal virtual void Combine(decimal[] a, short[] b, byte[] c, int d)
    {
    }

    /// <summary>
    /// Produces char results. With _length 200000 both blocks are full, and the loop ends when i
    /// reaches exactly 200000.
    /// </summary>
    private void RunDecimalShortChar(decimal[] a, short[] b, char[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and short operands into char results. It must not depend on entries of a or
    /// b past d, since those hold leftovers from an earlier block.
    /// </summary>
    internal virtual void Combine(decimal[] a, short[] b, char[] c, int d)
    {
    }

    /// <summary>
    /// Produces double results. Both reads finish before Combine, so Combine always sees operands
    /// from the same block.
    /// </summary>
    private void RunDecimalShortDouble(decimal[] a, short[] b, double[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and short operands into double results. The output index of c[k] is i + k
    /// in _outputBuffer.
    /// </summary>
    internal virtual void Combine(decimal[] a, short[] b, double[] c, int d)
    {
    }

    /// <summary>
    /// Produces float results. The two columns may use different offsets, for example posA 0 and
    /// posB StartPosition when only column 0's Count equals _buffer.Length.
    /// </summary>
    private void RunDecimalShortFloat(decimal[] a, short[] b, float[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and short operands into float results, with d between 1 and 100000.
    /// </summary>
    internal virtual void Combine(decimal[] a, short[] b, float[] c, int d)
    {
    }

    /// <summary>
    /// Produces decimal results. The scratch arrays are reused across blocks, so for _length 120000
    /// the second block of 20000 leaves entries 20000 onward of a, b and c holding first-block
    /// values, which are neither combined nor written.
    /// </summary>
    private void RunDecimalShortDecimal(decimal[] a, short[] b, decimal[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and short operands into decimal results. The WriteArray of d entries that
    /// follows sends them to the output.
    /// </summary>
    internal virtual void Combine(decimal[] a, short[] b, decimal[] c, int d)
    {
    }

    /// <summary>
    /// First of the sbyte-operand runs: column 1 fills an sbyte[] array and results are long.
    /// Offsets and read paths are chosen as in the other runs.
    /// </summary>
    private void RunDecimalSByteLong(decimal[] a, sbyte[] b, long[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and sbyte operands into long results over d entries.
    /// </summary>
    internal virtual void Combine(decimal[] a, sbyte[] b, long[] c, int d)
    {
    }

    /// <summary>
    /// Produces int results. With _length 100000, exactly one full block runs, i becomes 100000,
    /// and the loop ends.
    /// </summary>
    private void RunDecimalSByteInt(decimal[] a, sbyte[] b, int[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and sbyte operands into int results, filling c[0..d-1].
    /// </summary>
    internal virtual void Combine(decimal[] a, sbyte[] b, int[] c, int d)
    {
    }

    /// <summary>
    /// Produces short results. Output is written per block, so a cancel after two of five blocks
    /// leaves output indexes 200000 and up unwritten by this call.
    /// </summary>
    private void RunDecimalSByteShort(decimal[] a, sbyte[] b, short[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and sbyte operands into short results. The next block overwrites c, so
    /// results must be complete before returning.
    /// </summary>
    internal virtual void Combine(decimal[] a, sbyte[] b, short[] c, int d)
    {
    }

    /// <summary>
    /// Produces sbyte results. On the compact path both operand columns are read at index i,
    /// through either the positional overload or the _varBuffers overload.
    /// </summary>
    private void RunDecimalSByteSByte(decimal[] a, sbyte[] b, sbyte[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and sbyte operands into sbyte results. The caller owns c and reuses it
    /// between blocks.
    /// </summary>
    internal virtual void Combine(decimal[] a, sbyte[] b, sbyte[] c, int d)
    {
    }

    /// <summary>
    /// Produces byte results. The 100000 cap bounds each read and write call regardless of _length;
    /// for example, _length 1000000 takes ten calls to each.
    /// </summary>
    private void RunDecimalSByteByte(decimal[] a, sbyte[] b, byte[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and sbyte operands into byte results, called after both reads of the block.
    /// </summary>
    internal virtual void Combine(decimal[] a, sbyte[] b, byte[] c, int d)
    {
    }

    /// <summary>
    /// Produces char results, the last of the decimal-by-sbyte runs. Offsets and read paths are
    /// fixed up front, then each block is read, combined and written until _length is reached or
    /// cancellation is seen.
    /// </summary>
    private void RunDecimalSByteChar(decimal[] a, sbyte[] b, char[] c)
    {
        bool compactBuffer = _varBuffers != null;
        long posA = compactBuffer || _dataColumns[0].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        long posB = compactBuffer || _dataColumns[1].Count == _buffer.Length ? 0 : _buffer.StartPosition;
        bool isAGeneric = !compactBuffer || _dataColumns[0].Count == _varBuffers.Count;
        bool isBGeneric = !compactBuffer || _dataColumns[1].Count == _varBuffers.Count;
        long i = 0;
        while (i < _length && !_canceling)
        {
            int blk = (int)Math.Min(_length - i, 100000L);
            if (isAGeneric)	_dataColumns[0].ReadArray(i + posA, a, blk);
            else			_dataColumns[0].ReadArray(_varBuffers, i, a, blk);
            if (isBGeneric)	_dataColumns[1].ReadArray(i + posB, b, blk);
            else			_dataColumns[1].ReadArray(_varBuffers, i, b, blk);
            Combine(a, b, c, blk);
            _outputBuffer.WriteArray(i, c, blk);
            i += blk;
        }
    }

    /// <summary>
    /// Combines decimal and sbyte operands into char results. What it leaves in c[0..d-1] becomes
    /// output positions i to i + d - 1.
    /// </summary>
    internal virtual void Combine(decimal[] a, sbyte[] b, char[] c, int d)
    {
    }
}
