/*
 * Runs element-by-element binary operations over two inputs in chunks. Each Process method reads
 * up to 100000 values per chunk from base.f[0] and base.f[1] into caller-supplied buffers, hands
 * those buffers to a typed virtual hook, and then writes the hook's result buffer to base.g at the
 * same chunk position. For each input, the method chooses before the loop between a contiguous
 * read at the chunk position plus an offset and a read through base.k. That choice depends on how
 * the input's Count compares with base.i.Length or base.k.Count. The loop ends once base.j values
 * are handled, or earlier if akk is true when a chunk is about to start. The hook bodies here are
 * empty and virtual, so the per-element computation is left to overrides.
 */
using System;
using System.Linq;

internal partial class BinaryArrayOperation : OperationBase
{
    /// <summary>
    /// Streams base.j element pairs through Combine, with sbyte values from base.f[0], double
    /// values from base.f[1], and long results written to base.g. The three buffers are reused for
    /// every chunk. Only their first count entries belong to the current chunk, so each buffer
    /// needs room for at most 100000 entries.
    /// </summary>
    private void ProcessSbyteDoubleToLong(sbyte[] first, double[] second, long[] result)
    {
        // A non-null base.k changes both the offset and the read-mode decisions below. When it is
        // null, every read is contiguous.
        var hasIndex = base.k != null;
        // The offset is nonzero only when base.k is null and the input's Count differs from
        // base.i.Length. For example, Count 1000000, Length 2000 and StartPosition 500 make the
        // chunk at position 0 read from 500. If Count equals Length, reads start at 0.
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        // When base.k is null this is true, and the short-circuit keeps base.k.Count from being
        // evaluated on a null reference. When base.k is set, an input is read contiguously only if
        // its Count equals base.k.Count. Otherwise every chunk of that input goes through base.k.
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        // position is a long so totals past int range can still advance. akk is tested only before
        // each chunk, so a chunk in progress is always finished and written before the loop stops.
        // If base.j is zero or negative, nothing is read or written.
        for (var position = 0L; position < base.j && !akk; )
        {
            // The chunk size is capped at 100000, so the int cast cannot overflow. For example,
            // base.j 250000 gives chunks of 100000, 100000 and 50000 at positions 0, 100000 and
            // 200000.
            var count = (int)Math.Min(base.j - position, 100000);
            // Contiguous reads add the precomputed offset to position. Indexed reads pass base.k
            // with position unshifted.
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            // The second input picks its mode independently, so one input can be read contiguously
            // while the other goes through base.k in the same chunk.
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            // Both buffers are filled before the hook runs. count is passed so the hook can limit
            // itself to this chunk's entries, because in a short final chunk the entries past
            // count still hold values from the previous chunk.
            Combine(first, second, result, count);
            // Output goes to the unshifted position, so base.g receives results from index 0
            // upward even when the inputs were read starting at StartPosition.
            base.g.WriteArray(position, result, count);
            // Advancing by count instead of a fixed 100000 makes the last partial chunk land
            // exactly on base.j.
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and double inputs with long output, called once per chunk after both reads
    /// and before the write. length is between 1 and 100000. The body here leaves result as it is.
    /// </summary>
    internal virtual void Combine(sbyte[] first, double[] second, long[] result, int length)
    {
    }

    /// <summary>
    /// Same read, combine and write cycle as the long variant, but with int results. The offsets
    /// and read modes are recomputed at the start of every call from the current base.k, base.f and
    /// base.i.
    /// </summary>
    private void ProcessSbyteDoubleToInt(sbyte[] first, double[] second, int[] result)
    {
        var hasIndex = base.k != null;
        // Offsets are kept in locals before the loop, so a change to base.i.StartPosition during
        // the run does not shift later chunks.
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            // For example, base.j 100000 gives a single chunk, while base.j 100001 gives a chunk
            // of 100000 followed by a chunk of 1.
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            // Overload resolution picks the int-result Combine from the result buffer's element
            // type.
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and double inputs with int output. Only result[0] through result[length - 1]
    /// are written to base.g for this chunk.
    /// </summary>
    internal virtual void Combine(sbyte[] first, double[] second, int[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and double pairs with short results, using the same offset and read-mode rules
    /// as the variants above.
    /// </summary>
    private void ProcessSbyteDoubleToShort(sbyte[] first, double[] second, short[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        // For example, with base.k.Count 300 and base.f[0].Count 300, reads are contiguous from
        // offset 0. With base.f[0].Count 5000, every chunk is read through base.k.
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and double inputs with short output. It runs with the same length that is
    /// passed to base.g.WriteArray for the chunk.
    /// </summary>
    internal virtual void Combine(sbyte[] first, double[] second, short[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and double pairs with sbyte results. The first input and the result share an
    /// element type, but they are still separate buffers.
    /// </summary>
    private void ProcessSbyteDoubleToSbyte(sbyte[] first, double[] second, sbyte[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        // The loop exits as soon as position reaches base.j or akk is true at a chunk boundary.
        // Partial output written before the stop remains in base.g.
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            // The hook must run between the reads and the write. Writing first would send the
            // previous chunk's results to the new position.
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and double inputs with sbyte output. The body here changes nothing.
    /// </summary>
    internal virtual void Combine(sbyte[] first, double[] second, sbyte[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and double pairs with byte results.
    /// </summary>
    private void ProcessSbyteDoubleToByte(sbyte[] first, double[] second, byte[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        // This flag never reads base.k.Count when hasIndex is false, so a null base.k is allowed
        // as long as Count is not needed.
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            // The last chunk's count is base.j minus position. For example, base.j 120000 ends
            // with a chunk of 20000 at position 100000.
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and double inputs with byte output, called with the chunk length.
    /// </summary>
    internal virtual void Combine(sbyte[] first, double[] second, byte[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and double pairs with char results, following the same offset and base.k
    /// rules.
    /// </summary>
    private void ProcessSbyteDoubleToChar(sbyte[] first, double[] second, char[] result)
    {
        var hasIndex = base.k != null;
        // If both base.f[0].Count and base.f[1].Count equal base.i.Length, neither input is
        // offset, even when StartPosition is nonzero.
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and double inputs with char output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, double[] second, char[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and double pairs with double results. Here the second input and the result
    /// share an element type in separate buffers.
    /// </summary>
    private void ProcessSbyteDoubleToDouble(sbyte[] first, double[] second, double[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            // A full chunk of 100000 fills every buffer. Shorter chunks leave the tail of each
            // buffer as it was.
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and double inputs with double output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, double[] second, double[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and double pairs with float results.
    /// </summary>
    private void ProcessSbyteDoubleToFloat(sbyte[] first, double[] second, float[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            // base.j minus position is computed in long, so the subtraction does not wrap before
            // Math.Min caps it.
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and double inputs with float output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, double[] second, float[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and double pairs with decimal results. This is the last result type for the
    /// double second input.
    /// </summary>
    private void ProcessSbyteDoubleToDecimal(sbyte[] first, double[] second, decimal[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            // Each write covers positions position through position + count - 1 of base.g, so
            // consecutive chunks neither overlap nor leave gaps.
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and double inputs with decimal output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, double[] second, decimal[] result, int length)
    {
    }

    /// <summary>
    /// Chunked pairs of sbyte from base.f[0] and float from base.f[1], with long results. Only the
    /// second buffer's element type differs from the double group.
    /// </summary>
    private void ProcessSbyteFloatToLong(sbyte[] first, float[] second, long[] result)
    {
        var hasIndex = base.k != null;
        // A nonzero offset is added to every contiguous read of this input. With StartPosition
        // 500, the chunk at position 100000 reads from 100500.
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and float inputs with long output. length never exceeds 100000.
    /// </summary>
    internal virtual void Combine(sbyte[] first, float[] second, long[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and float pairs with int results.
    /// </summary>
    private void ProcessSbyteFloatToInt(sbyte[] first, float[] second, int[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        // akk is evaluated before the first chunk too, so if it is already true no read or write
        // happens.
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and float inputs with int output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, float[] second, int[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and float pairs with short results.
    /// </summary>
    private void ProcessSbyteFloatToShort(sbyte[] first, float[] second, short[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        // With base.k set, the offset locals are always 0, so contiguous reads start at position
        // itself.
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and float inputs with short output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, float[] second, short[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and float pairs with sbyte results.
    /// </summary>
    private void ProcessSbyteFloatToSbyte(sbyte[] first, float[] second, sbyte[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            // The hook sees the same count that bounds both reads, so all three buffers agree on
            // how many entries are live.
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and float inputs with sbyte output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, float[] second, sbyte[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and float pairs with byte results.
    /// </summary>
    private void ProcessSbyteFloatToByte(sbyte[] first, float[] second, byte[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            // The second input is read through base.k with the same position as the first, so both
            // inputs stay aligned chunk by chunk.
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and float inputs with byte output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, float[] second, byte[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and float pairs with char results.
    /// </summary>
    private void ProcessSbyteFloatToChar(sbyte[] first, float[] second, char[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            // Results land in base.g at position, independent of how the inputs were read.
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and float inputs with char output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, float[] second, char[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and float pairs with double results.
    /// </summary>
    private void ProcessSbyteFloatToDouble(sbyte[] first, float[] second, double[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            // For example, base.j 300000 needs three full chunks, and position ends at exactly
            // 300000.
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and float inputs with double output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, float[] second, double[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and float pairs with float results. The second input and the result share an
    /// element type in separate buffers.
    /// </summary>
    private void ProcessSbyteFloatToFloat(sbyte[] first, float[] second, float[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and float inputs with float output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, float[] second, float[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and float pairs with decimal results, closing the float group.
    /// </summary>
    private void ProcessSbyteFloatToDecimal(sbyte[] first, float[] second, decimal[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and float inputs with decimal output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, float[] second, decimal[] result, int length)
    {
    }

    /// <summary>
    /// Chunked pairs of sbyte from base.f[0] and decimal from base.f[1], with long results.
    /// </summary>
    private void ProcessSbyteDecimalToLong(sbyte[] first, decimal[] second, long[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        // Stopping through akk leaves base.g filled only up to the last completed position, not up
        // to base.j.
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and decimal inputs with long output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, decimal[] second, long[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and decimal pairs with int results.
    /// </summary>
    private void ProcessSbyteDecimalToInt(sbyte[] first, decimal[] second, int[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        // If base.j equals 0, the condition fails immediately and base.g is not touched.
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and decimal inputs with int output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, decimal[] second, int[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and decimal pairs with short results.
    /// </summary>
    private void ProcessSbyteDecimalToShort(sbyte[] first, decimal[] second, short[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        // A Count mismatch with base.k.Count on only one input makes that input indexed while the
        // other stays contiguous.
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and decimal inputs with short output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, decimal[] second, short[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and decimal pairs with sbyte results.
    /// </summary>
    private void ProcessSbyteDecimalToSbyte(sbyte[] first, decimal[] second, sbyte[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            // The typed buffers pick this sbyte-result overload at compile time. Passing a buffer
            // of another type would select a different hook.
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and decimal inputs with sbyte output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, decimal[] second, sbyte[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and decimal pairs with byte results.
    /// </summary>
    private void ProcessSbyteDecimalToByte(sbyte[] first, decimal[] second, byte[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            // The chunk limit of 100000 also bounds how many decimal values are read from
            // base.f[1] per call.
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and decimal inputs with byte output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, decimal[] second, byte[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and decimal pairs with char results.
    /// </summary>
    private void ProcessSbyteDecimalToChar(sbyte[] first, decimal[] second, char[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            // After this call, the first count entries of result are sent to base.g unchanged by
            // this method.
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and decimal inputs with char output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, decimal[] second, char[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and decimal pairs with double results.
    /// </summary>
    private void ProcessSbyteDecimalToDouble(sbyte[] first, decimal[] second, double[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and decimal inputs with double output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, decimal[] second, double[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and decimal pairs with float results.
    /// </summary>
    private void ProcessSbyteDecimalToFloat(sbyte[] first, decimal[] second, float[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            // position moves forward by exactly the entries written, so the next chunk starts
            // right after them.
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and decimal inputs with float output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, decimal[] second, float[] result, int length)
    {
    }

    /// <summary>
    /// Chunked sbyte and decimal pairs with decimal results, the last sbyte-first combination.
    /// </summary>
    private void ProcessSbyteDecimalToDecimal(sbyte[] first, decimal[] second, decimal[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            Combine(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for sbyte and decimal inputs with decimal output.
    /// </summary>
    internal virtual void Combine(sbyte[] first, decimal[] second, decimal[] result, int length)
    {
    }

    /// <summary>
    /// Chunked pairs of byte from base.f[0] and long from base.f[1], with long results. The
    /// chunking, offsets and base.k rules are unchanged, but the per-chunk hook is named Process
    /// instead of Combine.
    /// </summary>
    private void ProcessByteLongToLong(byte[] first, long[] second, long[] result)
    {
        var hasIndex = base.k != null;
        // For example, with base.k null, base.f[0].Count 10 and base.i.Length 10, the offset is 0
        // whatever StartPosition holds.
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            // These byte and long variants call Process, so an override named Combine with these
            // parameter types would not be invoked from this loop.
            Process(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for byte and long inputs with long output, called once per chunk with length at most
    /// 100000. The body here leaves result unchanged.
    /// </summary>
    internal virtual void Process(byte[] first, long[] second, long[] result, int length)
    {
    }

    /// <summary>
    /// Chunked byte and long pairs with int results, using Process as the per-chunk hook.
    /// </summary>
    private void ProcessByteLongToInt(byte[] first, long[] second, int[] result)
    {
        var hasIndex = base.k != null;
        var firstOffset = hasIndex || base.f[0].Count == base.i.Length ? 0 : base.i.StartPosition;
        var secondOffset = hasIndex || base.f[1].Count == base.i.Length ? 0 : base.i.StartPosition;
        var firstDirect = !hasIndex || base.f[0].Count == base.k.Count;
        var secondDirect = !hasIndex || base.f[1].Count == base.k.Count;
        for (var position = 0L; position < base.j && !akk; )
        {
            // For example, base.j 150000 gives chunks of 100000 and 50000 at positions 0 and
            // 100000.
            var count = (int)Math.Min(base.j - position, 100000);
            if (firstDirect)
                base.f[0].ReadArray(position + firstOffset, first, count);
            else
                base.f[0].ReadArray(base.k, position, first, count);
            if (secondDirect)
                base.f[1].ReadArray(position + secondOffset, second, count);
            else
                base.f[1].ReadArray(base.k, position, second, count);
            // Overload resolution on the int result buffer picks the int-output Process hook.
            Process(first, second, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for byte and long inputs with int output. Only result[0] through result[length - 1]
    /// reach base.g.
    /// </summary>
    internal virtual void Process(byte[] first, long[] second, int[] result, int length)
    {
    }
}
