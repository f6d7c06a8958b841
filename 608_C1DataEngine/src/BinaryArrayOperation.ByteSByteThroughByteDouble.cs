/*
 * Runs a two-operand element-wise operation in fixed-size chunks, with one private driver for each
 * pairing of operand and result element types. In every driver here the left operand is a byte
 * array and the right is an sbyte, byte, char or double array. Each driver first works out where
 * each operand starts reading. It then repeatedly fills the caller's left and right buffers from
 * _left[0] and _left[1], passes them to the matching virtual Combine overload, and writes the
 * filled result buffer to _resultRegion at the same position. All drivers share the fields _left,
 * _range, _result, _count, _stop and _resultRegion. The Combine overloads are empty here, so the
 * per-element arithmetic comes only from an overriding class.
 */
using System;

internal partial class BinaryArrayOperation : OperationBase
{
    /// <summary>
    /// Processes _count elements in chunks of at most 100000, so each of the three buffers must
    /// hold at least min(_count, 100000) elements. For example, _count 250000 gives chunks of
    /// 100000, 100000 and 50000 at positions 0, 100000 and 200000. The loop tests _stop only
    /// between chunks, so a stop request lets the current chunk finish its write before the method
    /// returns.
    /// </summary>
    private void ApplyBytesSbytesToBytes(byte[] left, sbyte[] right, byte[] result)
    {
        // When _result is null, each operand is read at a plain offset. When it is set, both
        // offsets are zero, and an operand whose Count differs from _result.Count is read through
        // the ReadArray overload that takes _result.
        bool useFullArrays = _result != null;
        // An operand exactly as long as the range is read from its own index 0, and any other is
        // read from the range start. With _range.StartPosition 500 and _range.Length 1000, an
        // operand of Count 1000 is read at position+0, and one of Count 5000 is read at
        // position+500.
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        // The !useFullArrays test comes first, so _result.Count is never evaluated while _result
        // is null. In that case this flag is always true.
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            // The minimum is at most 100000, so the cast to int cannot overflow even when _count
            // is larger than int.MaxValue. Because position < _count, the value is also at least
            // 1.
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            // Both operand chunks are loaded before Combine runs, because Combine sees only the
            // buffers for the current chunk.
            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            // Only the first buffEnd entries are fresh. On a shorter final chunk the remaining
            // entries still hold values from the previous chunk, so an override has to stop at
            // count rather than at the array length.
            Combine(left, right, result, buffEnd);

            // The result is written at the bare chunk position, without the range start offset
            // that may apply to the operand reads.
            _resultRegion.WriteArray(position, result, buffEnd);

            // Advancing by buffEnd makes the final chunk end exactly at _count.
            position += buffEnd;
        }
    }

    /// <summary>
    /// Element-wise step for a byte left operand, an sbyte right operand and a byte result. The
    /// base body leaves result untouched, so the driver writes whatever an override placed in its
    /// first count entries.
    /// </summary>
    internal virtual void Combine(byte[] left, sbyte[] right, byte[] result, int count) { }

    /// <summary>
    /// Follows the same read, combine and write cycle as the byte-result driver above for the byte
    /// and sbyte pair, but with a char result buffer.
    /// </summary>
    private void ApplyBytesSbytesToChars(byte[] left, sbyte[] right, char[] result)
    {
        bool useFullArrays = _result != null;
        // The left and right start offsets are chosen independently. If only one operand's Count
        // equals _range.Length, that operand is read from 0 and the other is offset by
        // _range.StartPosition.
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            // Overload resolution selects the char-result Combine from the static types of the
            // three buffers, so passing a differently typed buffer would call a different
            // overload.
            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Char-result step for the byte and sbyte pair; the base body does nothing.
    /// </summary>
    internal virtual void Combine(byte[] left, sbyte[] right, char[] result, int count) { }

    /// <summary>
    /// Produces double results from byte and sbyte operands. When _count is 0, the loop body never
    /// runs, so nothing is read, combined or written.
    /// </summary>
    private void ApplyBytesSbytesToDoubles(byte[] left, sbyte[] right, double[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        // _stop is read at the top of each chunk, so a stop set during a read or a Combine takes
        // effect only after that chunk has been written.
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Double-result step for the byte and sbyte pair; an override supplies the arithmetic.
    /// </summary>
    internal virtual void Combine(byte[] left, sbyte[] right, double[] result, int count) { }

    /// <summary>
    /// Float-result driver for the byte and sbyte pair. Each pass reads up to 100000 left and right
    /// values, so the float buffer must be at least as long as the largest chunk.
    /// </summary>
    private void ApplyBytesSbytesToFloats(byte[] left, sbyte[] right, float[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        // When _result is set, an operand whose Count matches _result.Count is read by chunk
        // position alone, because useFullArrays has already forced its start offset to 0.
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Float-result step for the byte and sbyte pair; empty in this class.
    /// </summary>
    internal virtual void Combine(byte[] left, sbyte[] right, float[] result, int count) { }

    /// <summary>
    /// Decimal-result driver for the byte and sbyte pair. The same three buffers are reused for
    /// every chunk, so no buffer is allocated inside the loop.
    /// </summary>
    private void ApplyBytesSbytesToDecimals(byte[] left, sbyte[] right, decimal[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            // Combine runs between the two reads and the write, so an override can rely on both
            // operand chunks for this position being loaded.
            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Decimal-result step for the byte and sbyte pair; the base body leaves result as it was.
    /// </summary>
    internal virtual void Combine(byte[] left, sbyte[] right, decimal[] result, int count) { }

    /// <summary>
    /// Starts the byte-and-byte family with long results. Both operands come from _left, at index 0
    /// for the left side and index 1 for the right side.
    /// </summary>
    private void ApplyBytesBytesToLongs(byte[] left, byte[] right, long[] result)
    {
        bool useFullArrays = _result != null;
        // With _result null, _range.Length 1000 and a left operand of Count 1000, leftStart is 0,
        // so the chunk at position 100000 reads left elements from 100000 onward.
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            // The long-result Combine receives buffEnd, which is 100000 for every chunk except
            // possibly the last.
            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Long-result step for two byte operands; empty here.
    /// </summary>
    internal virtual void Combine(byte[] left, byte[] right, long[] result, int count) { }

    /// <summary>
    /// Int-result driver for two byte operands. When _result is null, readWholeLeft and
    /// readWholeRight are both true, so both reads use the offset overload.
    /// </summary>
    private void ApplyBytesBytesToInts(byte[] left, byte[] right, int[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        // The position counter is a long, so inputs longer than int.MaxValue elements are
        // addressed correctly, while each chunk size stays within int.
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Int-result step for two byte operands; the base body does nothing.
    /// </summary>
    internal virtual void Combine(byte[] left, byte[] right, int[] result, int count) { }

    /// <summary>
    /// Short-result driver for two byte operands, following the same chunk cycle.
    /// </summary>
    private void ApplyBytesBytesToShorts(byte[] left, byte[] right, short[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        // For example, with _result.Count 800 and a left operand of Count 800, the left side is
        // read by position. With a left Count of 1000, it goes through the overload that is given
        // _result.
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Short-result step for two byte operands; empty in this class.
    /// </summary>
    internal virtual void Combine(byte[] left, byte[] right, short[] result, int count) { }

    /// <summary>
    /// Sbyte-result driver for two byte operands. The result buffer must be at least min(_count,
    /// 100000) long, or the write would cover entries Combine never filled.
    /// </summary>
    private void ApplyBytesBytesToSbytes(byte[] left, byte[] right, sbyte[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            // The sbyte-result overload is chosen here; a subclass that does not override it
            // leaves the result buffer unchanged.
            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Sbyte-result step for two byte operands.
    /// </summary>
    internal virtual void Combine(byte[] left, byte[] right, sbyte[] result, int count) { }

    /// <summary>
    /// Byte-result driver for two byte operands. The left, right and result buffers are distinct
    /// parameters, but nothing here stops a caller from passing the same array for more than one of
    /// them.
    /// </summary>
    private void ApplyBytesBytesToBytes(byte[] left, byte[] right, byte[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            // Both operand chunks are complete before this call, so Combine sees matching elements
            // at equal indices of left and right.
            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Byte-result step for two byte operands; the base body leaves result untouched.
    /// </summary>
    internal virtual void Combine(byte[] left, byte[] right, byte[] result, int count) { }

    /// <summary>
    /// Char-result driver for two byte operands.
    /// </summary>
    private void ApplyBytesBytesToChars(byte[] left, byte[] right, char[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        // A short-circuit on !useFullArrays keeps _result.Count from being read when _result is
        // null.
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Char-result step for two byte operands; empty here.
    /// </summary>
    internal virtual void Combine(byte[] left, byte[] right, char[] result, int count) { }

    /// <summary>
    /// Double-result driver for two byte operands. With _count 100001, it runs two chunks: 100000
    /// elements at position 0, then 1 element at position 100000.
    /// </summary>
    private void ApplyBytesBytesToDoubles(byte[] left, byte[] right, double[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            // On that one-element final chunk, Combine receives count 1, and only index 0 of each
            // buffer is new.
            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Double-result step for two byte operands.
    /// </summary>
    internal virtual void Combine(byte[] left, byte[] right, double[] result, int count) { }

    /// <summary>
    /// Float-result driver for two byte operands.
    /// </summary>
    private void ApplyBytesBytesToFloats(byte[] left, byte[] right, float[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            // Math.Min keeps the last chunk from reading past _count when the remainder is below
            // 100000.
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Float-result step for two byte operands; the base body does nothing.
    /// </summary>
    internal virtual void Combine(byte[] left, byte[] right, float[] result, int count) { }

    /// <summary>
    /// Decimal-result driver for two byte operands.
    /// </summary>
    private void ApplyBytesBytesToDecimals(byte[] left, byte[] right, decimal[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            Combine(left, right, result, buffEnd);

            // The write position matches the chunk position used for the reads, so result index i
            // of this chunk lands at position + i in _resultRegion.
            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Decimal-result step for two byte operands; empty in this class.
    /// </summary>
    internal virtual void Combine(byte[] left, byte[] right, decimal[] result, int count) { }

    /// <summary>
    /// Starts the byte-and-char family with long results. The char operand is read from _left[1]
    /// into the char buffer.
    /// </summary>
    private void ApplyBytesCharsToLongs(byte[] left, char[] right, long[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        // The right operand's start offset depends only on _left[1].Count, so a char operand
        // spanning exactly the range is read from index 0 whatever the left operand's length.
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Long-result step for a byte left and a char right operand.
    /// </summary>
    internal virtual void Combine(byte[] left, char[] right, long[] result, int count) { }

    /// <summary>
    /// Int-result driver for byte and char operands.
    /// </summary>
    private void ApplyBytesCharsToInts(byte[] left, char[] right, int[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            // The right side is read after the left side and before Combine in every chunk.
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Int-result step for byte and char operands; empty here.
    /// </summary>
    internal virtual void Combine(byte[] left, char[] right, int[] result, int count) { }

    /// <summary>
    /// Short-result driver for byte and char operands.
    /// </summary>
    private void ApplyBytesCharsToShorts(byte[] left, char[] right, short[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        // The loop ends either when position reaches _count or when _stop is true at a chunk
        // boundary. In the second case, _resultRegion holds only the chunks written so far.
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Short-result step for byte and char operands.
    /// </summary>
    internal virtual void Combine(byte[] left, char[] right, short[] result, int count) { }

    /// <summary>
    /// Sbyte-result driver for byte and char operands.
    /// </summary>
    private void ApplyBytesCharsToSbytes(byte[] left, char[] right, sbyte[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            // For _count 30, this yields a single chunk of 30, so a buffer of 30 elements is
            // enough.
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Sbyte-result step for byte and char operands; the base body does nothing.
    /// </summary>
    internal virtual void Combine(byte[] left, char[] right, sbyte[] result, int count) { }

    /// <summary>
    /// Byte-result driver for byte and char operands.
    /// </summary>
    private void ApplyBytesCharsToBytes(byte[] left, char[] right, byte[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            // The byte-result overload is chosen here because the result buffer is byte[].
            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Byte-result step for byte and char operands.
    /// </summary>
    internal virtual void Combine(byte[] left, char[] right, byte[] result, int count) { }

    /// <summary>
    /// Char-result driver for byte and char operands.
    /// </summary>
    private void ApplyBytesCharsToChars(byte[] left, char[] right, char[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            // The chunk length is recomputed on every pass from what remains of _count.
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Char-result step for byte and char operands; empty in this class.
    /// </summary>
    internal virtual void Combine(byte[] left, char[] right, char[] result, int count) { }

    /// <summary>
    /// Double-result driver for byte and char operands.
    /// </summary>
    private void ApplyBytesCharsToDoubles(byte[] left, char[] right, double[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            // With _count 200000, both chunks are a full 100000, and the loop ends with position
            // exactly 200000.
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Double-result step for byte and char operands.
    /// </summary>
    internal virtual void Combine(byte[] left, char[] right, double[] result, int count) { }

    /// <summary>
    /// Float-result driver for byte and char operands.
    /// </summary>
    private void ApplyBytesCharsToFloats(byte[] left, char[] right, float[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            Combine(left, right, result, buffEnd);

            // _resultRegion receives buffEnd elements per chunk, so the total written equals
            // _count unless _stop interrupts the loop.
            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Float-result step for byte and char operands; the base body leaves result untouched.
    /// </summary>
    internal virtual void Combine(byte[] left, char[] right, float[] result, int count) { }

    /// <summary>
    /// Decimal-result driver for byte and char operands.
    /// </summary>
    private void ApplyBytesCharsToDecimals(byte[] left, char[] right, decimal[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        // When _result is set, this compares the left operand's Count with _result.Count to choose
        // between the two read overloads.
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Decimal-result step for byte and char operands.
    /// </summary>
    internal virtual void Combine(byte[] left, char[] right, decimal[] result, int count) { }

    /// <summary>
    /// Starts the byte-and-double family with long results. The double operand comes from _left[1].
    /// </summary>
    private void ApplyBytesDoublesToLongs(byte[] left, double[] right, long[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        // With _range.StartPosition 200 and a right operand longer than _range.Length, the first
        // chunk reads right elements starting at 200.
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Long-result step for a byte left and a double right operand; empty here.
    /// </summary>
    internal virtual void Combine(byte[] left, double[] right, long[] result, int count) { }

    /// <summary>
    /// Int-result driver for byte and double operands.
    /// </summary>
    private void ApplyBytesDoublesToInts(byte[] left, double[] right, int[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            // The int-result overload receives double right values; any conversion to int belongs
            // to an override.
            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Int-result step for byte and double operands.
    /// </summary>
    internal virtual void Combine(byte[] left, double[] right, int[] result, int count) { }

    /// <summary>
    /// Short-result driver for byte and double operands.
    /// </summary>
    private void ApplyBytesDoublesToShorts(byte[] left, double[] right, short[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            // When _result is set and the right operand's Count differs from _result.Count, the
            // right side is read through the overload that takes _result, while the left side may
            // still use the offset overload.
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Short-result step for byte and double operands; the base body does nothing.
    /// </summary>
    internal virtual void Combine(byte[] left, double[] right, short[] result, int count) { }

    /// <summary>
    /// Sbyte-result driver for byte and double operands.
    /// </summary>
    private void ApplyBytesDoublesToSbytes(byte[] left, double[] right, sbyte[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            // Combine is called once per chunk, not once per element, so an override loops over
            // count itself.
            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Sbyte-result step for byte and double operands.
    /// </summary>
    internal virtual void Combine(byte[] left, double[] right, sbyte[] result, int count) { }

    /// <summary>
    /// Byte-result driver for byte and double operands.
    /// </summary>
    private void ApplyBytesDoublesToBytes(byte[] left, double[] right, byte[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            Combine(left, right, result, buffEnd);

            // Each write covers only the current chunk, so an earlier chunk is never rewritten.
            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Byte-result step for byte and double operands; empty in this class.
    /// </summary>
    internal virtual void Combine(byte[] left, double[] right, byte[] result, int count) { }

    /// <summary>
    /// Char-result driver for byte and double operands, using the same chunk cycle as every other
    /// driver here.
    /// </summary>
    private void ApplyBytesDoublesToChars(byte[] left, double[] right, char[] result)
    {
        bool useFullArrays = _result != null;
        long leftStart = useFullArrays || _left[0].Count == _range.Length ? 0 : _range.StartPosition;
        long rightStart = useFullArrays || _left[1].Count == _range.Length ? 0 : _range.StartPosition;
        bool readWholeLeft = !useFullArrays || _left[0].Count == _result.Count;
        bool readWholeRight = !useFullArrays || _left[1].Count == _result.Count;
        for (long position = 0; position < _count && !_stop; )
        {
            const int buffLength = 100000;
            // For _count 150000, the chunks are 100000 and then 50000.
            int buffEnd = (int)Math.Min(_count - position, buffLength);

            if (readWholeLeft)
                _left[0].ReadArray(position + leftStart, left, buffEnd);
            else
                _left[0].ReadArray(_result, position, left, buffEnd);
            if (readWholeRight)
                _left[1].ReadArray(position + rightStart, right, buffEnd);
            else
                _left[1].ReadArray(_result, position, right, buffEnd);

            Combine(left, right, result, buffEnd);

            _resultRegion.WriteArray(position, result, buffEnd);

            position += buffEnd;
        }
    }

    /// <summary>
    /// Char-result step for byte and double operands; an override provides the per-element result.
    /// </summary>
    internal virtual void Combine(byte[] left, double[] right, char[] result, int count) { }
}
