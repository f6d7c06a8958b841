partial class BinaryArrayOperation : OperationBase {
    /// <summary>
    /// Virtual per-chunk hook for double and decimal inputs with a byte result. The base body is
    /// empty, so an instance that does not override it leaves the result buffer exactly as it was
    /// handed in.
    /// </summary>
    virtual internal void Apply (double[] left, decimal[] right, byte[] result, int count)
    {
    }

    /// <summary>
    /// Runs one pass over both operands in chunks. For each chunk it fills left from f[0] and right
    /// from f[1], calls the matching Apply overload, and writes the char results to g at the
    /// chunk's own position. The loop runs until position reaches j, or stops before a chunk once
    /// akk is true.
    /// </summary>
    void RunDoubleDecimalChar (double[] left, decimal[] right, char[] result)
    {
        // A non-null k can route a side's read through the ReadArray overload that also takes k.
        // It does so only for a side whose Count differs from k.Count (see leftDirect and
        // rightDirect).
        bool useIndex = k != null;
        // This is the start offset for plain left reads. It is 0 when k is set or when f[0].Count
        // equals i.Length; otherwise it is i.StartPosition. Example: with no k, f[0].Count 1000,
        // i.Length 200 and i.StartPosition 300, the offset is 300. Chunk 0 then reads from element
        // 300, while its results still go to position 0 of g.
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        // The right side gets its own offset by the same rule, so one operand can be read shifted
        // by i.StartPosition while the other is read from 0.
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        // The short-circuit matters here: when useIndex is false, k.Count is never evaluated, so a
        // null k is not dereferenced. When k is set, a side whose Count already equals k.Count is
        // read plainly from position, because its offset is 0 in that case.
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        // position counts elements already processed and is also the write position in g,
        // independent of any read offset.
        long position = 0L;
        // akk is tested only before each chunk, so a chunk already started is read, applied and
        // written in full before the loop ends. When j is 0 or negative, nothing is read or
        // written.
        while (position < j && !akk)
        {
            // The chunk is capped at 100000, so the cast to int cannot overflow even when j
            // exceeds int.MaxValue. Example: j = 250000 gives counts 100000, 100000 and 50000 at
            // positions 0, 100000 and 200000.
            int count = (int)System.Math.Min(j - position, 100000L);
            // A direct read takes count elements starting at position plus the side's offset. An
            // indexed read passes k together with the unshifted position.
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            // Apply runs only after both sides hold this chunk's values. Because g is written
            // before position advances, the write lands at the chunk's start.
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for double and decimal inputs with char results, called once per chunk by
    /// RunDoubleDecimalChar. count is always between 1 there, since position is below j, and
    /// 100000. The base body does nothing.
    /// </summary>
    virtual internal void Apply (double[] left, decimal[] right, char[] result, int count)
    {
    }

    /// <summary>
    /// Runs the same chunked read, apply and write pass as RunDoubleDecimalChar, but the results
    /// are double. The same three buffers are passed to every chunk, so only the current chunk's
    /// count matters on each call.
    /// </summary>
    void RunDoubleDecimalDouble (double[] left, decimal[] right, double[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            // With j = 100000 exactly, one full chunk of 100000 runs and position then equals j,
            // so the loop ends without an empty call.
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for double and decimal inputs producing double results, invoked per chunk by
    /// RunDoubleDecimalDouble. Without an override, the result buffer written to g is left
    /// untouched.
    /// </summary>
    virtual internal void Apply (double[] left, decimal[] right, double[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over double and decimal inputs that writes float results. The left and
    /// right reads are chosen independently, so one side may go through k while the other reads
    /// directly.
    /// </summary>
    void RunDoubleDecimalSingle (double[] left, decimal[] right, float[] result)
    {
        bool useIndex = k != null;
        // Example: with no k, i.Length 50 and i.StartPosition 10, a left source whose Count is 50
        // reads from 0. A longer left source reads from 10.
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Per-chunk hook for double and decimal inputs with float results, called by
    /// RunDoubleDecimalSingle after both buffers are filled for the chunk.
    /// </summary>
    virtual internal void Apply (double[] left, decimal[] right, float[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over double and decimal inputs that writes decimal results to g. The
    /// reads, Apply and the write happen strictly in that order for each chunk.
    /// </summary>
    void RunDoubleDecimalDecimal (double[] left, decimal[] right, decimal[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        // Example with k set and k.Count 500: f[1].Count 500 reads plainly from position, while
        // f[1].Count 2000 reads through k at position.
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for double and decimal inputs with decimal results, driven chunk by chunk from
    /// RunDoubleDecimalDecimal. The base body is empty.
    /// </summary>
    virtual internal void Apply (double[] left, decimal[] right, decimal[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass with float left values and long right values, producing long results. It
    /// follows the same offset and k rules as the double and decimal runs above.
    /// </summary>
    void RunSingleLongLong (float[] left, long[] right, long[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        // When akk becomes true midway, positions from the stop point up to j are never written to
        // g by this pass.
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Per-chunk hook for float and long inputs with long results, called from RunSingleLongLong.
    /// count never exceeds 100000.
    /// </summary>
    virtual internal void Apply (float[] left, long[] right, long[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and long inputs that narrows to int results through Apply.
    /// Each chunk's results are written at the same position the chunk was read from, before any
    /// offset is added.
    /// </summary>
    void RunSingleLongInt (float[] left, long[] right, int[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            // The final chunk is the remainder. For j = 100001, the counts are 100000 and then 1.
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for float and long inputs with int results, invoked once per chunk by RunSingleLongInt.
    /// The base body leaves the result as it is.
    /// </summary>
    virtual internal void Apply (float[] left, long[] right, int[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and long inputs that writes short results. When k is null,
    /// both sides always read directly, because k.Count is never reached.
    /// </summary>
    void RunSingleLongShort (float[] left, long[] right, short[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            // Only j and position decide the chunk size; the lengths of the buffers passed in are
            // not consulted here.
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Per-chunk hook for float and long inputs with short results, used by RunSingleLongShort.
    /// </summary>
    virtual internal void Apply (float[] left, long[] right, short[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and long inputs with sbyte results. The offsets are fixed
    /// once before the loop, so they do not change between chunks.
    /// </summary>
    void RunSingleLongSByte (float[] left, long[] right, sbyte[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            // Apply receives the same buffer instances on every iteration, so any state left in
            // them from the previous chunk is still present unless the reads overwrite it.
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for float and long inputs with sbyte results, called per chunk from RunSingleLongSByte.
    /// </summary>
    virtual internal void Apply (float[] left, long[] right, sbyte[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and long inputs with byte results, using the same read
    /// selection as the other Run methods.
    /// </summary>
    void RunSingleLongByte (float[] left, long[] right, byte[] result)
    {
        bool useIndex = k != null;
        // Comparing against i.Length decides whether the left source is read from 0 or shifted by
        // i.StartPosition. With k set, the shift is always 0.
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Per-chunk hook for float and long inputs with byte results, driven by RunSingleLongByte.
    /// </summary>
    virtual internal void Apply (float[] left, long[] right, byte[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and long inputs with char results. g receives one write per
    /// chunk, so a pass over j elements makes ceil(j / 100000) writes unless akk stops it.
    /// </summary>
    void RunSingleLongChar (float[] left, long[] right, char[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for float and long inputs with char results, invoked once per chunk by
    /// RunSingleLongChar. The base body is empty.
    /// </summary>
    virtual internal void Apply (float[] left, long[] right, char[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and long inputs with double results. The choice between a
    /// direct and an indexed read depends only on Count comparisons, not on the values read.
    /// </summary>
    void RunSingleLongDouble (float[] left, long[] right, double[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            // Example: j = 300000 gives three calls to Apply with count 100000 each, at positions
            // 0, 100000 and 200000.
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Per-chunk hook for float and long inputs with double results, used by RunSingleLongDouble.
    /// </summary>
    virtual internal void Apply (float[] left, long[] right, double[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and long inputs that writes float results, reading both sides
    /// before each call to Apply.
    /// </summary>
    void RunSingleLongSingle (float[] left, long[] right, float[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for float and long inputs with float results, called per chunk from
    /// RunSingleLongSingle.
    /// </summary>
    virtual internal void Apply (float[] left, long[] right, float[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and long inputs with decimal results. The loop advances
    /// position by count only after g has been written.
    /// </summary>
    void RunSingleLongDecimal (float[] left, long[] right, decimal[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Per-chunk hook for float and long inputs with decimal results, invoked from
    /// RunSingleLongDecimal.
    /// </summary>
    virtual internal void Apply (float[] left, long[] right, decimal[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass with float left values and int right values, writing long results.
    /// </summary>
    void RunSingleIntLong (float[] left, int[] right, long[] result)
    {
        bool useIndex = k != null;
        // Example: with no k, i.Length 100, f[0].Count 100 and f[1].Count 400, the left side reads
        // from 0 and the right from i.StartPosition.
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for float and int inputs with long results, called once per chunk by RunSingleIntLong.
    /// </summary>
    virtual internal void Apply (float[] left, int[] right, long[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and int inputs with int results, using the same offset and k
    /// rules as every Run method in this class.
    /// </summary>
    void RunSingleIntInt (float[] left, int[] right, int[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Per-chunk hook for float and int inputs with int results, driven by RunSingleIntInt.
    /// </summary>
    virtual internal void Apply (float[] left, int[] right, int[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and int inputs that writes short results at each chunk's
    /// position in g.
    /// </summary>
    void RunSingleIntShort (float[] left, int[] right, short[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for float and int inputs with short results, invoked by RunSingleIntShort.
    /// </summary>
    virtual internal void Apply (float[] left, int[] right, short[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and int inputs with sbyte results. With k set, an operand
    /// whose Count differs from k.Count is read through k.
    /// </summary>
    void RunSingleIntSByte (float[] left, int[] right, sbyte[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Per-chunk hook for float and int inputs with sbyte results, called from RunSingleIntSByte.
    /// </summary>
    virtual internal void Apply (float[] left, int[] right, sbyte[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and int inputs with byte results. akk is checked again before
    /// every chunk, not only once at the start.
    /// </summary>
    void RunSingleIntByte (float[] left, int[] right, byte[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for float and int inputs with byte results, used per chunk by RunSingleIntByte.
    /// </summary>
    virtual internal void Apply (float[] left, int[] right, byte[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and int inputs with char results, writing each chunk before
    /// the next read.
    /// </summary>
    void RunSingleIntChar (float[] left, int[] right, char[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Per-chunk hook for float and int inputs with char results, invoked by RunSingleIntChar.
    /// </summary>
    virtual internal void Apply (float[] left, int[] right, char[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and int inputs with double results. The read offset applies
    /// only to the reads; g is always addressed by the unshifted position.
    /// </summary>
    void RunSingleIntDouble (float[] left, int[] right, double[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for float and int inputs with double results, called per chunk by RunSingleIntDouble.
    /// </summary>
    virtual internal void Apply (float[] left, int[] right, double[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and int inputs that produces float results through Apply.
    /// </summary>
    void RunSingleIntSingle (float[] left, int[] right, float[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Per-chunk hook for float and int inputs with float results, driven by RunSingleIntSingle.
    /// </summary>
    virtual internal void Apply (float[] left, int[] right, float[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and int inputs with decimal results, one chunk of up to
    /// 100000 elements at a time.
    /// </summary>
    void RunSingleIntDecimal (float[] left, int[] right, decimal[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for float and int inputs with decimal results, invoked from RunSingleIntDecimal.
    /// </summary>
    virtual internal void Apply (float[] left, int[] right, decimal[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass with float left values and short right values, writing long results.
    /// </summary>
    void RunSingleShortLong (float[] left, short[] right, long[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Per-chunk hook for float and short inputs with long results, called by RunSingleShortLong.
    /// </summary>
    virtual internal void Apply (float[] left, short[] right, long[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and short inputs with int results, applying the same
    /// direct-or-indexed choice to each side separately.
    /// </summary>
    void RunSingleShortInt (float[] left, short[] right, int[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for float and short inputs with int results, used by RunSingleShortInt.
    /// </summary>
    virtual internal void Apply (float[] left, short[] right, int[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and short inputs with short results. With j = 1, a single
    /// chunk of count 1 is processed.
    /// </summary>
    void RunSingleShortShort (float[] left, short[] right, short[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Per-chunk hook for float and short inputs with short results, invoked by
    /// RunSingleShortShort.
    /// </summary>
    virtual internal void Apply (float[] left, short[] right, short[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and short inputs with sbyte results, stopping between chunks
    /// once akk is true.
    /// </summary>
    void RunSingleShortSByte (float[] left, short[] right, sbyte[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for float and short inputs with sbyte results, called per chunk from
    /// RunSingleShortSByte.
    /// </summary>
    virtual internal void Apply (float[] left, short[] right, sbyte[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and short inputs with byte results. Both reads finish before
    /// Apply sees the chunk.
    /// </summary>
    void RunSingleShortByte (float[] left, short[] right, byte[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Per-chunk hook for float and short inputs with byte results, driven by RunSingleShortByte.
    /// </summary>
    virtual internal void Apply (float[] left, short[] right, byte[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and short inputs with char results, writing to g at position
    /// 0, 100000, 200000 and so on.
    /// </summary>
    void RunSingleShortChar (float[] left, short[] right, char[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for float and short inputs with char results, invoked by RunSingleShortChar.
    /// </summary>
    virtual internal void Apply (float[] left, short[] right, char[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and short inputs with double results. The offsets and direct
    /// flags are computed once, before the first chunk.
    /// </summary>
    void RunSingleShortDouble (float[] left, short[] right, double[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Per-chunk hook for float and short inputs with double results, called from
    /// RunSingleShortDouble.
    /// </summary>
    virtual internal void Apply (float[] left, short[] right, double[] result, int count)
    {
    }

    /// <summary>
    /// Runs a chunked pass over float and short inputs with float results, ending when position
    /// reaches j or akk is true.
    /// </summary>
    void RunSingleShortSingle (float[] left, short[] right, float[] result)
    {
        bool useIndex = k != null;
        long leftOffset = (useIndex || f[0].Count == i.Length) ? 0L : i.StartPosition;
        long rightOffset = (useIndex || f[1].Count == i.Length) ? 0L : i.StartPosition;
        bool leftDirect = !useIndex || f[0].Count == k.Count;
        bool rightDirect = !useIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j && !akk)
        {
            int count = (int)System.Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftOffset, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightOffset, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            Apply(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook for float and short inputs with float results, used per chunk by RunSingleShortSingle.
    /// count is between 1 and 100000, and the base body is empty.
    /// </summary>
    virtual internal void Apply (float[] left, short[] right, float[] result, int count)
    {
    }
}
