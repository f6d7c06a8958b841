/*
 * Runs element-wise binary operations over two sources in blocks, pairing a long left operand with
 * sbyte, byte, char or double right operands and one result type per method. Each Process method
 * first works out a start offset and a read mode for f[0] and for f[1], using the fields i and k.
 * It then walks j elements in blocks of at most 100000, filling the left and right buffers from
 * the two sources. It passes them to the Combine overload whose three array types match, and
 * writes the result block to g at the block start. The field akk is tested before every block, and
 * the same three buffers are reused for every block. The Combine overloads declared here are
 * virtual with empty bodies.
 */
using System;

internal partial class BinaryArrayOperation : OperationBase
{
    /// <summary>
    /// Reads long values from f[0] and sbyte values from f[1], and writes sbyte results to g, one
    /// block at a time. The three arrays are scratch buffers reused for every block. Every read,
    /// combine and write uses the block length as its count, so each buffer needs room for min(j,
    /// 100000) elements.
    /// </summary>
    private void ProcessLongSbyteSbyte(long[] left, sbyte[] right, sbyte[] result)
    {
        // hasIndex is true when k is set. It decides whether both start offsets are forced to zero
        // and whether either read may go through k.
        var hasIndex = this.k != null;
        // firstOffset is 0 when k is set or when f[0] has exactly i.Length elements; otherwise
        // reads from f[0] are shifted by i.StartPosition. Example: f[0].Count 1000, i.Length 200
        // and i.StartPosition 300 give firstOffset 300, so the block at local i = 0 reads f[0]
        // from element 300.
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        // Same rule applied to f[1] with its own Count, so the two sources can end up with
        // different offsets, one 0 and the other i.StartPosition.
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        // True when there is no k, or when f[0] holds exactly k.Count elements; f[0] is then read
        // by plain position. Otherwise the read passes k to the other ReadArray overload. Example:
        // k.Count 50 with f[0].Count 50 reads directly, while f[0].Count 1000 reads through k.
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        // Same test for f[1], made independently, so one source can be read directly while the
        // other goes through k.
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        // value holds the current block length and is declared outside the loop because the
        // for-iterator adds it to i after each body.
        long value;
        // The local i is the block start and hides the field this.i inside the loop, so the
        // offsets above used the field and the reads below use the local. akk is read only before
        // each block, so a true value stops later blocks but not one already started. A j of 0 or
        // less runs no block.
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            // Blocks are capped at 100000 elements, so the int casts below cannot overflow.
            // Example: j = 250000 gives blocks at i = 0, 100000 and 200000 with lengths 100000,
            // 100000 and 50000.
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                // Direct read from the block start plus firstOffset. Because firstOffset is 0
                // whenever k is set, the position is just i in that case.
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                // Read through k starting at block position i; no offset is applied on this path.
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                // Same direct read for the second source, shifted by secondOffset instead of
                // firstOffset.
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                // Read through k for the second source, using the same block start as the first,
                // so both buffers describe the same block.
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // On the last, shorter block only the first value entries of each buffer are current,
            // and later entries still hold data from the previous block. The count is what tells
            // Combine where the current data ends.
            this.Combine(left, right, result, (int)value);
            // Writes to g at the block start i with no offset, so output positions run densely
            // from 0 to j even when inputs were read from i.StartPosition onward.
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// Chosen by the long[], sbyte[], sbyte[] argument types in the method above, with count equal
    /// to the block length, at most 100000. The base body is empty and leaves result as it was.
    /// </summary>
    internal virtual void Combine(long[] left, sbyte[] right, sbyte[] result, int count)
    {
    }
    /// <summary>
    /// Same block loop as the sbyte-result method, but results are byte. Example: j = 100000
    /// exactly gives one full block, while j = 100001 gives a block of 100000 and then a block of
    /// 1.
    /// </summary>
    private void ProcessLongSbyteByte(long[] left, sbyte[] right, byte[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The byte[] result argument selects the Combine overload taking long[], sbyte[],
            // byte[].
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// Receives one block of long and sbyte inputs and a byte buffer; the base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, sbyte[] right, byte[] result, int count)
    {
    }
    /// <summary>
    /// Block loop for long and sbyte inputs producing char results, which are written to g at
    /// positions 0 through j - 1.
    /// </summary>
    private void ProcessLongSbyteChar(long[] left, sbyte[] right, char[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The char[] result selects the long, sbyte, char Combine overload; count never
            // exceeds 100000.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty, so result keeps whatever it held before this call.
    /// </summary>
    internal virtual void Combine(long[] left, sbyte[] right, char[] result, int count)
    {
    }
    /// <summary>
    /// Block loop for long and sbyte inputs producing double results. Example: if akk becomes true
    /// while the first of three blocks is processed for j = 300000, only elements 0 to 99999 are
    /// written.
    /// </summary>
    private void ProcessLongSbyteDouble(long[] left, sbyte[] right, double[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // Overload resolution on double[] picks the long, sbyte, double Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// Takes the block's long and sbyte inputs and a double buffer of at least count entries; the
    /// base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, sbyte[] right, double[] result, int count)
    {
    }
    /// <summary>
    /// Block loop for long and sbyte inputs producing float results.
    /// </summary>
    private void ProcessLongSbyteFloat(long[] left, sbyte[] right, float[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The float[] result picks the long, sbyte, float Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, sbyte[] right, float[] result, int count)
    {
    }
    /// <summary>
    /// Block loop for long and sbyte inputs producing decimal results.
    /// </summary>
    private void ProcessLongSbyteDecimal(long[] left, sbyte[] right, decimal[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The decimal[] result picks the long, sbyte, decimal Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty and does not touch result.
    /// </summary>
    internal virtual void Combine(long[] left, sbyte[] right, decimal[] result, int count)
    {
    }
    /// <summary>
    /// Block loop whose right source is byte and whose results are long. Example: with k set,
    /// f[0].Count equal to k.Count and f[1].Count not equal, f[0] is read directly at i while f[1]
    /// is read through k.
    /// </summary>
    private void ProcessLongByteLong(long[] left, byte[] right, long[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The byte[] right and long[] result select the long, byte, long Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// Receives count entries of long and byte input per block; the base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, byte[] right, long[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with byte right values and int results.
    /// </summary>
    private void ProcessLongByteInt(long[] left, byte[] right, int[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The int[] result selects the long, byte, int Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, byte[] right, int[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with byte right values and short results. Example: without k, with both
    /// f[0].Count and f[1].Count equal to i.Length, both offsets are 0 and reads start at the block
    /// start.
    /// </summary>
    private void ProcessLongByteShort(long[] left, byte[] right, short[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The short[] result picks the long, byte, short Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty; count is the current block length.
    /// </summary>
    internal virtual void Combine(long[] left, byte[] right, short[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with byte right values and sbyte results.
    /// </summary>
    private void ProcessLongByteSbyte(long[] left, byte[] right, sbyte[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The sbyte[] result picks the long, byte, sbyte Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, byte[] right, sbyte[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with byte right values and byte results. The right and result buffers share a
    /// type but are separate parameters, so reads into right never go to result.
    /// </summary>
    private void ProcessLongByteByte(long[] left, byte[] right, byte[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // Both byte arrays are passed in order, right then result, to the long, byte, byte
            // Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, byte[] right, byte[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with byte right values and char results.
    /// </summary>
    private void ProcessLongByteChar(long[] left, byte[] right, char[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The char[] result picks the long, byte, char Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, byte[] right, char[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with byte right values and double results.
    /// </summary>
    private void ProcessLongByteDouble(long[] left, byte[] right, double[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The double[] result picks the long, byte, double Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, byte[] right, double[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with byte right values and float results.
    /// </summary>
    private void ProcessLongByteFloat(long[] left, byte[] right, float[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The float[] result picks the long, byte, float Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, byte[] right, float[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with byte right values and decimal results. Example: for j = 150000 the buffers
    /// are filled with 100000 entries and then with 50000, and the second write starts at g
    /// position 100000.
    /// </summary>
    private void ProcessLongByteDecimal(long[] left, byte[] right, decimal[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The decimal[] result picks the long, byte, decimal Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, byte[] right, decimal[] result, int count)
    {
    }
    /// <summary>
    /// Block loop whose right source is char and whose results are long.
    /// </summary>
    private void ProcessLongCharLong(long[] left, char[] right, long[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The char[] right and long[] result select the long, char, long Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, char[] right, long[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with char right values and int results.
    /// </summary>
    private void ProcessLongCharInt(long[] left, char[] right, int[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The int[] result picks the long, char, int Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, char[] right, int[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with char right values and short results.
    /// </summary>
    private void ProcessLongCharShort(long[] left, char[] right, short[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The short[] result picks the long, char, short Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, char[] right, short[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with char right values and sbyte results.
    /// </summary>
    private void ProcessLongCharSbyte(long[] left, char[] right, sbyte[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The sbyte[] result picks the long, char, sbyte Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, char[] right, sbyte[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with char right values and byte results.
    /// </summary>
    private void ProcessLongCharByte(long[] left, char[] right, byte[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The byte[] result picks the long, char, byte Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, char[] right, byte[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with char right values and char results, kept in separate right and result
    /// buffers.
    /// </summary>
    private void ProcessLongCharChar(long[] left, char[] right, char[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // Right and result are both char[] and are passed in that order to the long, char,
            // char Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, char[] right, char[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with char right values and double results.
    /// </summary>
    private void ProcessLongCharDouble(long[] left, char[] right, double[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The double[] result picks the long, char, double Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, char[] right, double[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with char right values and float results.
    /// </summary>
    private void ProcessLongCharFloat(long[] left, char[] right, float[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The float[] result picks the long, char, float Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, char[] right, float[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with char right values and decimal results.
    /// </summary>
    private void ProcessLongCharDecimal(long[] left, char[] right, decimal[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The decimal[] result picks the long, char, decimal Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, char[] right, decimal[] result, int count)
    {
    }
    /// <summary>
    /// Block loop whose right source is double and whose results are long.
    /// </summary>
    private void ProcessLongDoubleLong(long[] left, double[] right, long[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The double[] right and long[] result select the long, double, long Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, double[] right, long[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with double right values and int results.
    /// </summary>
    private void ProcessLongDoubleInt(long[] left, double[] right, int[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The int[] result picks the long, double, int Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, double[] right, int[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with double right values and short results.
    /// </summary>
    private void ProcessLongDoubleShort(long[] left, double[] right, short[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The short[] result picks the long, double, short Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, double[] right, short[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with double right values and sbyte results.
    /// </summary>
    private void ProcessLongDoubleSbyte(long[] left, double[] right, sbyte[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The sbyte[] result picks the long, double, sbyte Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, double[] right, sbyte[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with double right values and byte results.
    /// </summary>
    private void ProcessLongDoubleByte(long[] left, double[] right, byte[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            // The byte[] result picks the long, double, byte Combine overload.
            this.Combine(left, right, result, (int)value);
            this.g.WriteArray(i, result, (int)value);
        }
    }

    /// <summary>
    /// The base body is empty.
    /// </summary>
    internal virtual void Combine(long[] left, double[] right, byte[] result, int count)
    {
    }
    /// <summary>
    /// Block loop with double right values and char results. It uses the same offsets, read modes
    /// and block size as the other methods here.
    /// </summary>
    private void ProcessLongDoubleChar(long[] left, double[] right, char[] result)
    {
        var hasIndex = this.k != null;
        var firstOffset = hasIndex || this.f[0].Count == this.i.Length ? 0L : this.i.StartPosition;
        var secondOffset = hasIndex || this.f[1].Count == this.i.Length ? 0L : this.i.StartPosition;
        var isIndexOrdered = !hasIndex || this.f[0].Count == this.k.Count;
        var readSecondDirectly = !hasIndex || this.f[1].Count == this.k.Count;

        long value;
        for (var i = 0L; i < this.j && !this.akk; i += value)
        {
            value = Math.Min(this.j - i, 100000L);
            if (isIndexOrdered)
            {
                this.f[0].ReadArray(i + firstOffset, left, (int)value);
            }
            else
            {
                this.f[0].ReadArray(k, i, left, (int)value);
            }

            if (readSecondDirectly)
            {
                this.f[1].ReadArray(i + secondOffset, right, (int)value);
            }
            else
            {
                this.f[1].ReadArray(k, i, right, (int)value);
            }

            this.Compute(left, right, result, (int)value);
            // Writes the char block to g at the block start, as the other methods do, before the
            // next block begins.
            this.g.WriteArray(i, result, (int)value);
        }
    }
}
