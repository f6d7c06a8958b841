/*
 * Streams two typed input sources through an element-wise step in chunks of at most 100000 and
 * writes each chunk of results to g. There is one private method for each combination of a float
 * left input with a right input type and a result type. Each method decides, separately for each
 * input, between a positional read and a read routed through k. It then hands the two filled
 * buffers to the Combine overload that matches the three array types, and writes the result buffer
 * at the chunk's own position. The Combine overloads shown are virtual with empty bodies, so the
 * values written depend on what an override stores in the result buffer. The loop ends after j
 * elements, or between chunks once akk is true.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

using C1.Streaming;
using C1.Native;


internal partial class BinaryArrayOperation : OperationBase
{
    /// <summary>
    /// Produces decimal results from float and Int16 inputs, chunk by chunk. The two inputs are
    /// positioned independently, so one can be read positionally while the other is read through k.
    /// </summary>
    private void ProcessFloatShortDecimal(float[] arr0, Int16[] arr1, decimal[] arr2)
    {
        // Whether k is set drives both the start offsets and the choice of read overload below.
        bool flag = this.k != null;
        // The offset is nonzero only when k is null and the first input's Count differs from
        // i.Length; reads then begin at i.StartPosition. Example: Count 1000, Length 400 and
        // StartPosition 300 give startPos 300, so the chunk at num 0 reads from element 300.
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        // The second input gets its own offset because its Count is compared with i.Length on its
        // own; the two offsets can differ within one run.
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        // A positional read is used when k is null, or when the first input's Count equals
        // k.Count. The leading !flag test short-circuits, so k.Count is not evaluated when k is
        // null.
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        // The same decision for the second input, which may go the other way from the first.
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        // num counts the elements already produced. akk is tested only before each chunk, so a
        // true value stops the loop between chunks, and chunks already written stay written. When
        // j is zero or negative, nothing is read or written.
        for (long num = 0; num < this.j && !this.akk; )
        {
            // The 100000 cap also keeps the int cast lossless, and size is at least 1 because num
            // is below j. Example: j = 250000 gives chunks of 100000, 100000 and 50000 at num 0,
            // 100000 and 200000.
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                // Reads size elements into arr0, starting at num shifted by the offset computed
                // above.
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                // This overload receives k together with the unshifted num; whenever k is set,
                // startPos is 0 anyway.
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                // Reads the second input at its own offset, which can differ from the first
                // input's.
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                // This is the k-based read for the second input, taken when its Count differs from
                // k.Count.
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            // Overload resolution on the array types picks the float, Int16, decimal Combine, and
            // because the method is virtual an override on the runtime type runs instead if there
            // is one. On a short final chunk, only the first size entries of each buffer belong to
            // this chunk.
            this.Combine(arr0, arr1, arr2, size);
            // The output is written at num, never shifted by startPos. Output positions therefore
            // start at 0 whatever the input offsets were.
            this.g.WriteArray(num, arr2, size);
            // Advancing by the actual size keeps num exact on the short last chunk, so the loop
            // ends with num equal to j.
            num += size;
        }
    }

    /// <summary>
    /// Per-chunk hook for float and Int16 inputs with decimal results; count is the chunk size,
    /// from 1 to 100000. The base body leaves result untouched, so without an override the buffer's
    /// existing contents are written.
    /// </summary>
    internal virtual void Combine(float[] left, Int16[] right, decimal[] result, int count)
    {
    }

    /// <summary>
    /// Float and SByte inputs feed long results through the same chunked read, combine and write
    /// sequence. j = 100000 runs one full chunk, and j = 100001 adds a second chunk of size 1.
    /// </summary>
    private void ProcessFloatSByteLong(float[] arr0, SByte[] arr1, long[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            // Example: j = 100001 gives size 100000 at num 0, then Math.Min(1, 100000) = 1 at num
            // 100000.
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// The same three arrays are reused for every chunk, so entries at or past count still hold
    /// values from an earlier chunk.
    /// </summary>
    internal virtual void Combine(float[] left, SByte[] right, long[] result, int count)
    {
    }

    /// <summary>
    /// Float and SByte inputs feed int results. If k is set, and the first input's Count matches
    /// k.Count while the second's does not, arr0 is read positionally and arr1 through k in the
    /// same chunk.
    /// </summary>
    private void ProcessFloatSByteInt(float[] arr0, SByte[] arr1, int[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Called once per chunk, after both input buffers for that chunk are filled and before the
    /// result buffer is written.
    /// </summary>
    internal virtual void Combine(float[] left, SByte[] right, int[] result, int count)
    {
    }

    /// <summary>
    /// Float and SByte inputs feed Int16 results. Example with k null: if the first input's Count
    /// equals i.Length and the second's does not, the first is read from num and the second from
    /// num plus i.StartPosition.
    /// </summary>
    private void ProcessFloatSByteShort(float[] arr0, SByte[] arr1, Int16[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Chosen at compile time because the result buffer is Int16[]; virtual dispatch then runs any
    /// override.
    /// </summary>
    internal virtual void Combine(float[] left, SByte[] right, Int16[] result, int count)
    {
    }

    /// <summary>
    /// Float and SByte inputs feed SByte results. Example: with j = 300000, if akk becomes true
    /// while the chunk at num 100000 is processed, the chunk at 200000 is never read and this call
    /// leaves that output range unwritten.
    /// </summary>
    private void ProcessFloatSByteSByte(float[] arr0, SByte[] arr1, SByte[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        // akk is read afresh on each iteration, so a change made during a chunk takes effect at
        // the next check.
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// When called from the loop, count is always at least 1, because the loop exits before a chunk
    /// of size 0 could form.
    /// </summary>
    internal virtual void Combine(float[] left, SByte[] right, SByte[] result, int count)
    {
    }

    /// <summary>
    /// Float and SByte inputs feed byte results. When k is set, both offsets are 0 whatever i
    /// holds, so i affects reads only when k is null.
    /// </summary>
    private void ProcessFloatSByteByte(float[] arr0, SByte[] arr1, byte[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// The base body is empty. Right after it returns, entries 0 through count-1 of the byte buffer
    /// are passed to g.WriteArray.
    /// </summary>
    internal virtual void Combine(float[] left, SByte[] right, byte[] result, int count)
    {
    }

    /// <summary>
    /// Float and SByte inputs feed char results, with the same choice for each input between
    /// positional and k-based reads.
    /// </summary>
    private void ProcessFloatSByteChar(float[] arr0, SByte[] arr1, char[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            // Example: j = 5 gives a single chunk of size 5 at num 0, after which num equals j and
            // the loop ends.
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Hook for char results. Arguments are positional: left comes from the first input, right from
    /// the second.
    /// </summary>
    internal virtual void Combine(float[] left, SByte[] right, char[] result, int count)
    {
    }

    /// <summary>
    /// Float and SByte inputs feed double results. Both reads finish before Combine, so the hook
    /// always sees a matched pair of chunks covering num through num+size-1.
    /// </summary>
    private void ProcessFloatSByteDouble(float[] arr0, SByte[] arr1, double[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// result is the caller's arr2, so whatever an override stores is exactly what the following
    /// WriteArray receives.
    /// </summary>
    internal virtual void Combine(float[] left, SByte[] right, double[] result, int count)
    {
    }

    /// <summary>
    /// Float and SByte inputs feed float results. The four flags and offsets are computed once
    /// before the loop and are not recomputed for each chunk.
    /// </summary>
    private void ProcessFloatSByteFloat(float[] arr0, SByte[] arr1, float[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// When called from ProcessFloatSByteFloat, left and result have the same element type but are
    /// distinct buffers, arr0 and arr2.
    /// </summary>
    internal virtual void Combine(float[] left, SByte[] right, float[] result, int count)
    {
    }

    /// <summary>
    /// Float and SByte inputs feed decimal results. Example: j = 150000 and startPos2 = 10 read the
    /// second input at 10 and then 100010, while output is written at 0 and 100000.
    /// </summary>
    private void ProcessFloatSByteDecimal(float[] arr0, SByte[] arr1, decimal[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Decimal-result hook for an SByte right input; its parameter shape matches the Int16
    /// right-input overload except for the right array type.
    /// </summary>
    internal virtual void Combine(float[] left, SByte[] right, decimal[] result, int count)
    {
    }

    /// <summary>
    /// The byte right-input group starts here: float and byte inputs feed long results with the
    /// same loop shape.
    /// </summary>
    private void ProcessFloatByteLong(float[] arr0, byte[] arr1, long[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            // With j = 200000, exactly two full chunks run and the loop exits when num reaches
            // 200000.
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Hook for byte right values and long results; count bounds the entries that belong to the
    /// current chunk.
    /// </summary>
    internal virtual void Combine(float[] left, byte[] right, long[] result, int count)
    {
    }

    /// <summary>
    /// Float and byte inputs feed int results. With k null and both Counts equal to i.Length, both
    /// offsets are 0 and both inputs are read from num.
    /// </summary>
    private void ProcessFloatByteInt(float[] arr0, byte[] arr1, int[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Called with the same buffer instances on every iteration of the caller's loop.
    /// </summary>
    internal virtual void Combine(float[] left, byte[] right, int[] result, int count)
    {
    }

    /// <summary>
    /// Float and byte inputs feed Int16 results. The read mode for each input depends only on its
    /// own Count, so the two inputs need not agree.
    /// </summary>
    private void ProcessFloatByteShort(float[] arr0, byte[] arr1, Int16[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Hook for byte right values with Int16 results; the base body stores nothing.
    /// </summary>
    internal virtual void Combine(float[] left, byte[] right, Int16[] result, int count)
    {
    }

    /// <summary>
    /// Float and byte inputs feed SByte results. Writing each chunk before advancing keeps output
    /// chunks in ascending num order.
    /// </summary>
    private void ProcessFloatByteSByte(float[] arr0, byte[] arr1, SByte[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Overload for an SByte result buffer paired with byte right values.
    /// </summary>
    internal virtual void Combine(float[] left, byte[] right, SByte[] result, int count)
    {
    }

    /// <summary>
    /// Float and byte inputs feed byte results, using separate buffers arr1 and arr2 even though
    /// their element types match.
    /// </summary>
    private void ProcessFloatByteByte(float[] arr0, byte[] arr1, byte[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            // Example: j = 99999 gives a single chunk of 99999, because the cap is not reached.
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// When called from ProcessFloatByteByte, right and result have the same element type but are
    /// the caller's two different arrays.
    /// </summary>
    internal virtual void Combine(float[] left, byte[] right, byte[] result, int count)
    {
    }

    /// <summary>
    /// Float and byte inputs feed char results. A stop through akk is observed only at chunk
    /// boundaries, never partway through a chunk.
    /// </summary>
    private void ProcessFloatByteChar(float[] arr0, byte[] arr1, char[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Hook for byte right values with char results; only indices below count belong to the current
    /// chunk.
    /// </summary>
    internal virtual void Combine(float[] left, byte[] right, char[] result, int count)
    {
    }

    /// <summary>
    /// Float and byte inputs feed double results. With k set, every positional read uses num
    /// directly, because both offsets are 0.
    /// </summary>
    private void ProcessFloatByteDouble(float[] arr0, byte[] arr1, double[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Hook for byte right values with double results; it runs once per chunk of at most 100000
    /// elements.
    /// </summary>
    internal virtual void Combine(float[] left, byte[] right, double[] result, int count)
    {
    }

    /// <summary>
    /// Float and byte inputs feed float results, using the same offset and read-mode rules as the
    /// methods above.
    /// </summary>
    private void ProcessFloatByteFloat(float[] arr0, byte[] arr1, float[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Hook for byte right values with float results; the base body leaves the float buffer as it
    /// was.
    /// </summary>
    internal virtual void Combine(float[] left, byte[] right, float[] result, int count)
    {
    }

    /// <summary>
    /// Float and byte inputs feed decimal results. Example: j = 300000 gives three chunks of
    /// 100000, written at 0, 100000 and 200000.
    /// </summary>
    private void ProcessFloatByteDecimal(float[] arr0, byte[] arr1, decimal[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Hook for byte right values with decimal results; count equals the caller's size for this
    /// chunk.
    /// </summary>
    internal virtual void Combine(float[] left, byte[] right, decimal[] result, int count)
    {
    }

    /// <summary>
    /// The char right-input group starts here: float and char inputs feed long results.
    /// </summary>
    private void ProcessFloatCharLong(float[] arr0, char[] arr1, long[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            // Example: j = 7 gives one chunk of size 7.
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Hook for char right values with long results, chosen by the static types of the three
    /// arrays.
    /// </summary>
    internal virtual void Combine(float[] left, char[] right, long[] result, int count)
    {
    }

    /// <summary>
    /// Float and char inputs feed int results. If k is set and neither Count matches k.Count, both
    /// inputs are read through k at num.
    /// </summary>
    private void ProcessFloatCharInt(float[] arr0, char[] arr1, int[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Hook for char right values with int results.
    /// </summary>
    internal virtual void Combine(float[] left, char[] right, int[] result, int count)
    {
    }

    /// <summary>
    /// Float and char inputs feed Int16 results. Each iteration reads the first input, then the
    /// second, then combines and writes.
    /// </summary>
    private void ProcessFloatCharShort(float[] arr0, char[] arr1, Int16[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Hook for char right values with Int16 results; the same buffers come back on each call.
    /// </summary>
    internal virtual void Combine(float[] left, char[] right, Int16[] result, int count)
    {
    }

    /// <summary>
    /// Float and char inputs feed SByte results, with the offsets fixed before the loop begins.
    /// </summary>
    private void ProcessFloatCharSByte(float[] arr0, char[] arr1, SByte[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Hook for char right values with SByte results.
    /// </summary>
    internal virtual void Combine(float[] left, char[] right, SByte[] result, int count)
    {
    }

    /// <summary>
    /// Float and char inputs feed byte results. When akk is already true on entry, the loop body
    /// never runs.
    /// </summary>
    private void ProcessFloatCharByte(float[] arr0, char[] arr1, byte[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Hook for char right values with byte results; entries from count onward are left over from
    /// earlier use.
    /// </summary>
    internal virtual void Combine(float[] left, char[] right, byte[] result, int count)
    {
    }

    /// <summary>
    /// Float and char inputs feed char results, kept in separate buffers arr1 and arr2.
    /// </summary>
    private void ProcessFloatCharChar(float[] arr0, char[] arr1, char[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// When called from ProcessFloatCharChar, right and result share the char type but are distinct
    /// arrays.
    /// </summary>
    internal virtual void Combine(float[] left, char[] right, char[] result, int count)
    {
    }

    /// <summary>
    /// Float and char inputs feed double results. Example: startPos 200 with j = 100 gives one read
    /// of 100 elements from 200 and one write of 100 elements at 0.
    /// </summary>
    private void ProcessFloatCharDouble(float[] arr0, char[] arr1, double[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Hook for char right values with double results.
    /// </summary>
    internal virtual void Combine(float[] left, char[] right, double[] result, int count)
    {
    }

    /// <summary>
    /// Float and char inputs feed float results; each chunk covers the same range num through
    /// num+size-1 on both inputs.
    /// </summary>
    private void ProcessFloatCharFloat(float[] arr0, char[] arr1, float[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Hook for char right values with float results; left and result are both float arrays.
    /// </summary>
    internal virtual void Combine(float[] left, char[] right, float[] result, int count)
    {
    }

    /// <summary>
    /// Float and char inputs feed decimal results, using the shared chunk size cap of 100000.
    /// </summary>
    private void ProcessFloatCharDecimal(float[] arr0, char[] arr1, decimal[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Hook for char right values with decimal results.
    /// </summary>
    internal virtual void Combine(float[] left, char[] right, decimal[] result, int count)
    {
    }

    /// <summary>
    /// The double right-input group starts here: float and double inputs feed long results.
    /// </summary>
    private void ProcessFloatDoubleLong(float[] arr0, double[] arr1, long[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            // Example: j = 100000 gives one chunk of 100000, and num then equals j.
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            this.Combine(arr0, arr1, arr2, size);
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }

    /// <summary>
    /// Hook for double right values with long results; count is between 1 and 100000.
    /// </summary>
    internal virtual void Combine(float[] left, double[] right, long[] result, int count)
    {
    }

    /// <summary>
    /// Float and double inputs feed int results. The reads follow the same pattern, but the
    /// per-chunk step calls ComputeFloatDoubleToInt instead of a Combine overload.
    /// </summary>
    private void ProcessFloatDoubleInt(float[] arr0, double[] arr1, int[] arr2)
    {
        bool flag = this.k != null;
        long startPos = (flag || this.f[0].Count == this.i.Length) ? 0 : this.i.StartPosition;
        long startPos2 = (flag || this.f[1].Count == this.i.Length) ? 0 : this.i.StartPosition;
        bool flag2 = !flag || this.f[0].Count == this.k.Count;
        bool flag3 = !flag || this.f[1].Count == this.k.Count;
        for (long num = 0; num < this.j && !this.akk; )
        {
            // Example: j = 100002 gives chunks of 100000 and 2.
            int size = (int)Math.Min(this.j - num, 100000);
            if (flag2)
            {
                this.f[0].ReadArray(num + startPos, arr0, size);
            }
            else
            {
                this.f[0].ReadArray(this.k, num, arr0, size);
            }
            if (flag3)
            {
                this.f[1].ReadArray(num + startPos2, arr1, size);
            }
            else
            {
                this.f[1].ReadArray(this.k, num, arr1, size);
            }
            // Whatever ComputeFloatDoubleToInt leaves in the first size entries of arr2 is what
            // the next line writes for this chunk.
            this.ComputeFloatDoubleToInt(arr0, arr1, arr2, size);
            // As in the other methods, the write position is num, unaffected by the input offsets.
            this.g.WriteArray(num, arr2, size);
            num += size;
        }
    }
}
