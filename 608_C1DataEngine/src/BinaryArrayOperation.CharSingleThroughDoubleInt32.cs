/*
 * Runs element-wise binary operations over two typed inputs, one block at a time, for
 * left/right/result type combinations running from char-with-float through double-with-int. Each
 * Process method reads up to 100000 elements from f[0] and f[1] into caller-supplied buffers. It
 * passes the filled buffers to the Combine overload with matching parameter types, then writes the
 * result buffer to g at the same position. The shared fields set the addressing: a non-null k
 * sends a side's read through the k overload of ReadArray unless that side's Count equals k.Count.
 * Without k, a side is offset by i.StartPosition unless its Count equals i.Length. Every Combine
 * overload here has an empty body, so any per-element arithmetic comes from overrides, and the
 * loop checks akk before each block.
 */
using System;

internal partial class BinaryArrayOperation : OperationBase
{
    /// <summary>
    /// Reads char and float blocks and writes char results. The three arrays are reused as buffers
    /// for every block, and each Combine call is handed blockSize, so it covers only the current
    /// block's entries.
    /// </summary>
    private void ProcessCharFloatToChar(char[] left, float[] right, char[] result)
    {
        // A non-null k turns on indexed mode. It also forces both start offsets below to zero,
        // because in that mode a side is read either at plain position or through k, never at an
        // offset.
        bool indexed = this.k != null;
        // Offset for direct left reads. When f[0].Count equals i.Length, reads start at 0;
        // otherwise they start at i.StartPosition. Example: with StartPosition 500 and a Count
        // that differs from i.Length, the second block (position 100000) reads from 100500.
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        // Even with k set, a side whose Count equals k.Count is read directly at position. Its
        // offset is 0 here, because indexed mode forced it to 0, so the k overload is skipped for
        // that side.
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        // position counts processed elements and is also the write offset into g, so output is
        // packed from 0 whatever offset the inputs use.
        long position = 0L;
        // The loop ends once j elements are done or akk is true. akk is only tested here, so it
        // takes effect between blocks, and blocks already written stay in g. If j is 0 or
        // negative, nothing is read or written.
        while (position < this.j && !this.akk)
        {
            // Blocks hold at most 100000 elements and the last one takes the remainder. Example: j
            // = 250000 gives blocks of 100000, 100000, then 50000. The min keeps the value within
            // int range, so the cast cannot overflow.
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            // Combine runs after both reads and before the write, so result holds this block's
            // values when it is handed to g.
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Hook for char with float giving char; the base body leaves result as it was.
    /// </summary>
    internal virtual void Combine(char[] left, float[] right, char[] result, int count)
    {
    }

    /// <summary>
    /// Same block loop, yielding double results from char and float inputs; buffers, offsets and
    /// the stop test follow the same rules.
    /// </summary>
    private void ProcessCharFloatToDouble(char[] left, float[] right, double[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        // The right side gets its own check against f[1].Count, so the two inputs can be offset
        // differently: one may start at 0 while the other starts at i.StartPosition.
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            // Advancing by blockSize keeps both reads and the write to g on the same element range
            // in the next pass.
            position += blockSize;
        }
    }

    /// <summary>
    /// Overload picked for char, float and double buffers; derived classes supply the arithmetic,
    /// and the base version writes nothing.
    /// </summary>
    internal virtual void Combine(char[] left, float[] right, double[] result, int count)
    {
    }

    /// <summary>
    /// Float-result variant for char and float inputs, using the same blockwise read, Combine and
    /// write order.
    /// </summary>
    private void ProcessCharFloatToFloat(char[] left, float[] right, float[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        // rightDirect is always true when k is null. With k set, it needs f[1].Count to equal
        // k.Count. Example: k.Count 40 with f[1].Count 40 reads right at position directly, while
        // f[1].Count 90 reads through k.
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            // count equals blockSize, so only the first blockSize entries of each buffer belong to
            // this block.
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Empty base hook for char with float giving float.
    /// </summary>
    internal virtual void Combine(char[] left, float[] right, float[] result, int count)
    {
    }

    /// <summary>
    /// Decimal-result variant for char and float inputs.
    /// </summary>
    private void ProcessCharFloatToDecimal(char[] left, float[] right, decimal[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        // akk is part of the loop condition, so a block that has started always finishes its write
        // before the flag stops further blocks.
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            this.Combine(left, right, result, blockSize);
            // The write uses position alone, with no leftStart or rightStart, so the output index
            // matches the block index rather than any input offset.
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Char with float into decimal; the base body is empty.
    /// </summary>
    internal virtual void Combine(char[] left, float[] right, decimal[] result, int count)
    {
    }

    /// <summary>
    /// Char and decimal inputs producing long results, block by block.
    /// </summary>
    private void ProcessCharDecimalToLong(char[] left, decimal[] right, long[] result)
    {
        bool indexed = this.k != null;
        // If f[0].Count equals i.Length, leftStart is 0 even when i.StartPosition is nonzero, so a
        // full-length left input is read from its first element.
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            // With j exactly 100000 a single block covers everything; with j = 100001 a second
            // block of 1 element follows.
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Char with decimal giving long; base hook with no body.
    /// </summary>
    internal virtual void Combine(char[] left, decimal[] right, long[] result, int count)
    {
    }

    /// <summary>
    /// Int-result variant for char and decimal inputs.
    /// </summary>
    private void ProcessCharDecimalToInt(char[] left, decimal[] right, int[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        // When k is null this is true without reading k.Count, because the || short-circuits;
        // k.Count is only touched in indexed mode.
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                // Indexed read: position and blockSize go to the k overload of ReadArray together
                // with k instead of an offset sum.
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Char with decimal giving int; the base version does nothing.
    /// </summary>
    internal virtual void Combine(char[] left, decimal[] right, int[] result, int count)
    {
    }

    /// <summary>
    /// Short-result variant for char and decimal inputs.
    /// </summary>
    private void ProcessCharDecimalToShort(char[] left, decimal[] right, short[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        // Starts at 0 on every call; no progress is kept between calls, so a run stopped by akk
        // restarts from the first block if called again.
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            // The left buffer holds char values and the right one decimal values; both cover the
            // same block positions when Combine receives them.
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Empty base hook for char with decimal giving short.
    /// </summary>
    internal virtual void Combine(char[] left, decimal[] right, short[] result, int count)
    {
    }

    /// <summary>
    /// Sbyte-result variant for char and decimal inputs.
    /// </summary>
    private void ProcessCharDecimalToSByte(char[] left, decimal[] right, sbyte[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        // leftDirect and rightDirect are fixed once before the loop, so every block of a side uses
        // the same read path.
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            // Combine is given both buffers filled for this block; result is handed to g right
            // after.
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Char with decimal giving sbyte; overrides supply the work.
    /// </summary>
    internal virtual void Combine(char[] left, decimal[] right, sbyte[] result, int count)
    {
    }

    /// <summary>
    /// Byte-result variant for char and decimal inputs.
    /// </summary>
    private void ProcessCharDecimalToByte(char[] left, decimal[] right, byte[] result)
    {
        bool indexed = this.k != null;
        // Computed once per call; the offset is added to position for every direct left read, so
        // it shifts all blocks alike.
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            // Example: j = 300000 gives three full blocks of 100000 and no partial block.
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Char with decimal giving byte; the base body is empty.
    /// </summary>
    internal virtual void Combine(char[] left, decimal[] right, byte[] result, int count)
    {
    }

    /// <summary>
    /// Char-result variant for char and decimal inputs.
    /// </summary>
    private void ProcessCharDecimalToChar(char[] left, decimal[] right, char[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        // In indexed mode a side whose Count differs from k.Count is read through k, and one whose
        // Count matches is read at plain position.
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            this.Combine(left, right, result, blockSize);
            // The result block goes to g at the same position used to read, so input and output
            // elements line up one to one.
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Char with decimal giving char; base hook with no body.
    /// </summary>
    internal virtual void Combine(char[] left, decimal[] right, char[] result, int count)
    {
    }

    /// <summary>
    /// Double-result variant for char and decimal inputs.
    /// </summary>
    private void ProcessCharDecimalToDouble(char[] left, decimal[] right, double[] result)
    {
        bool indexed = this.k != null;
        // Without k, a left input shorter or longer than i.Length is read from i.StartPosition
        // onward; one whose Count equals i.Length is read from 0.
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            // The last block is smaller whenever j is not a multiple of 100000; example: j =
            // 123456 gives 100000 then 23456.
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Char with decimal giving double; the base version leaves result untouched.
    /// </summary>
    internal virtual void Combine(char[] left, decimal[] right, double[] result, int count)
    {
    }

    /// <summary>
    /// Float-result variant for char and decimal inputs.
    /// </summary>
    private void ProcessCharDecimalToFloat(char[] left, decimal[] right, float[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        // The loop condition is the only exit; there is no other early return, so all work between
        // blocks is done inside the loop body.
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Empty base hook for char with decimal giving float.
    /// </summary>
    internal virtual void Combine(char[] left, decimal[] right, float[] result, int count)
    {
    }

    /// <summary>
    /// Decimal-result variant for char and decimal inputs.
    /// </summary>
    private void ProcessCharDecimalToDecimal(char[] left, decimal[] right, decimal[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        // Example: with k.Count 1000, f[0].Count 1000 and f[1].Count 5000, left is read at
        // position and right through k.
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            // Combine may write decimal values here; whatever result holds afterwards is what g
            // receives.
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Char with decimal giving decimal; overrides supply the arithmetic.
    /// </summary>
    internal virtual void Combine(char[] left, decimal[] right, decimal[] result, int count)
    {
    }

    /// <summary>
    /// Double and long inputs producing long results, using the same blockwise loop.
    /// </summary>
    private void ProcessDoubleLongToLong(double[] left, long[] right, long[] result)
    {
        bool indexed = this.k != null;
        // Indexed mode always yields 0 here, whatever the counts, because indexed is checked first
        // in the condition.
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            // j - position is positive inside the loop, so blockSize is at least 1 and every pass
            // advances.
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Double with long giving long; the base body is empty.
    /// </summary>
    internal virtual void Combine(double[] left, long[] right, long[] result, int count)
    {
    }

    /// <summary>
    /// Int-result variant for double and long inputs.
    /// </summary>
    private void ProcessDoubleLongToInt(double[] left, long[] right, int[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        // leftDirect depends on k.Count only when k is set; without k both sides are read directly
        // with their own offsets.
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            // Buffers are passed in the order left, right, result, and the overload is picked from
            // their element types double, long and int.
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Double with long giving int; base hook with no body.
    /// </summary>
    internal virtual void Combine(double[] left, long[] right, int[] result, int count)
    {
    }

    /// <summary>
    /// Short-result variant for double and long inputs.
    /// </summary>
    private void ProcessDoubleLongToShort(double[] left, long[] right, short[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        // Element counter and write offset, starting at 0 for each call.
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            // Only blockSize entries are meaningful in each buffer for this call; entries past
            // that belong to no current element.
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Double with long giving short; the base version does nothing.
    /// </summary>
    internal virtual void Combine(double[] left, long[] right, short[] result, int count)
    {
    }

    /// <summary>
    /// Sbyte-result variant for double and long inputs.
    /// </summary>
    private void ProcessDoubleLongToSByte(double[] left, long[] right, sbyte[] result)
    {
        bool indexed = this.k != null;
        // Example: i.StartPosition 2000 with f[0].Count not equal to i.Length makes the first left
        // read start at 2000.
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            // Runs once per block, after both inputs for that block are read.
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Empty base hook for double with long giving sbyte.
    /// </summary>
    internal virtual void Combine(double[] left, long[] right, sbyte[] result, int count)
    {
    }

    /// <summary>
    /// Byte-result variant for double and long inputs.
    /// </summary>
    private void ProcessDoubleLongToByte(double[] left, long[] right, byte[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        // A true akk before the first pass means no reads or writes at all.
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Double with long giving byte; overrides supply the work.
    /// </summary>
    internal virtual void Combine(double[] left, long[] right, byte[] result, int count)
    {
    }

    /// <summary>
    /// Char-result variant for double and long inputs.
    /// </summary>
    private void ProcessDoubleLongToChar(double[] left, long[] right, char[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        // With k set, each side chooses its path separately, so left may go through k while right
        // is read directly, or the reverse.
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            // Converts the double and long blocks into char results only as far as an override
            // does so; the base Combine here changes nothing.
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Double with long giving char; the base body is empty.
    /// </summary>
    internal virtual void Combine(double[] left, long[] right, char[] result, int count)
    {
    }

    /// <summary>
    /// Double-result variant for double and long inputs.
    /// </summary>
    private void ProcessDoubleLongToDouble(double[] left, long[] right, double[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        // position grows by blockSize each pass, so at loop end it equals j unless akk stopped the
        // loop early.
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Double with long giving double; base hook with no body.
    /// </summary>
    internal virtual void Combine(double[] left, long[] right, double[] result, int count)
    {
    }

    /// <summary>
    /// Float-result variant for double and long inputs.
    /// </summary>
    private void ProcessDoubleLongToFloat(double[] left, long[] right, float[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        // The right offset is tested against f[1].Count separately from the left, so only the side
        // whose Count differs from i.Length is shifted.
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            // The result buffer is float here; g receives it at the same position the inputs were
            // read from.
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Double with long giving float; the base version leaves result as it was.
    /// </summary>
    internal virtual void Combine(double[] left, long[] right, float[] result, int count)
    {
    }

    /// <summary>
    /// Decimal-result variant for double and long inputs.
    /// </summary>
    private void ProcessDoubleLongToDecimal(double[] left, long[] right, decimal[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            // Example: j = 100 gives one block of 100 elements and the loop then ends.
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Empty base hook for double with long giving decimal.
    /// </summary>
    internal virtual void Combine(double[] left, long[] right, decimal[] result, int count)
    {
    }

    /// <summary>
    /// Double and int inputs producing long results, same block structure.
    /// </summary>
    private void ProcessDoubleIntToLong(double[] left, int[] right, long[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        // Example: k set with k.Count 10 and f[0].Count 10 makes leftDirect true, and left is read
        // at position with offset 0.
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            // Combine sees double and int blocks of equal length blockSize.
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Double with int giving long; overrides supply the arithmetic.
    /// </summary>
    internal virtual void Combine(double[] left, int[] right, long[] result, int count)
    {
    }

    /// <summary>
    /// Int-result variant for double and int inputs.
    /// </summary>
    private void ProcessDoubleIntToInt(double[] left, int[] right, int[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        // Each pass handles one block; akk is rechecked before the next block starts.
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Double with int giving int; the base body is empty.
    /// </summary>
    internal virtual void Combine(double[] left, int[] right, int[] result, int count)
    {
    }

    /// <summary>
    /// Short-result variant for double and int inputs.
    /// </summary>
    private void ProcessDoubleIntToShort(double[] left, int[] right, short[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        // Offset for direct right reads, 0 in indexed mode or when f[1].Count equals i.Length.
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            // The result buffer is short here; its first blockSize entries are written to g next.
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Double with int giving short; base hook with no body.
    /// </summary>
    internal virtual void Combine(double[] left, int[] right, short[] result, int count)
    {
    }

    /// <summary>
    /// Sbyte-result variant for double and int inputs.
    /// </summary>
    private void ProcessDoubleIntToSByte(double[] left, int[] right, sbyte[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            // Never larger than 100000, so each buffer only needs room for one block regardless of
            // how large j is.
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Double with int giving sbyte; the base version does nothing.
    /// </summary>
    internal virtual void Combine(double[] left, int[] right, sbyte[] result, int count)
    {
    }

    /// <summary>
    /// Byte-result variant for double and int inputs.
    /// </summary>
    private void ProcessDoubleIntToByte(double[] left, int[] right, byte[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        // In indexed mode this compares f[0].Count with k.Count; a match skips the k overload of
        // ReadArray for the left side.
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            this.Combine(left, right, result, blockSize);
            // Written at position, so the result block goes to the same element range that was
            // just read.
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Empty base hook for double with int giving byte.
    /// </summary>
    internal virtual void Combine(double[] left, int[] right, byte[] result, int count)
    {
    }

    /// <summary>
    /// Char-result variant for double and int inputs.
    /// </summary>
    private void ProcessDoubleIntToChar(double[] left, int[] right, char[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        // Stops after j elements or when akk is true, whichever comes first.
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Double with int giving char; overrides supply the work.
    /// </summary>
    internal virtual void Combine(double[] left, int[] right, char[] result, int count)
    {
    }

    /// <summary>
    /// Double-result variant for double and int inputs.
    /// </summary>
    private void ProcessDoubleIntToDouble(double[] left, int[] right, double[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        // Example: i.Length 5000, f[1].Count 5000 gives rightStart 0 even if i.StartPosition is
        // 700.
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Double with int giving double; the base body is empty.
    /// </summary>
    internal virtual void Combine(double[] left, int[] right, double[] result, int count)
    {
    }

    /// <summary>
    /// Float-result variant for double and int inputs, following the same read, Combine and write
    /// order as every other method here.
    /// </summary>
    private void ProcessDoubleIntToFloat(double[] left, int[] right, float[] result)
    {
        bool indexed = this.k != null;
        long leftStart = ((indexed || this.f[0].Count == this.i.Length) ? 0L : this.i.StartPosition);
        long rightStart = ((indexed || this.f[1].Count == this.i.Length) ? 0L : this.i.StartPosition);
        bool leftDirect = !indexed || this.f[0].Count == this.k.Count;
        bool rightDirect = !indexed || this.f[1].Count == this.k.Count;
        long position = 0L;
        while (position < this.j && !this.akk)
        {
            // Example: j = 150000 gives 100000 then 50000, and position ends at 150000.
            int blockSize = (int)Math.Min(this.j - position, 100000L);
            if (leftDirect)
            {
                this.f[0].ReadArray(position + leftStart, left, blockSize);
            }
            else
            {
                this.f[0].ReadArray(this.k, position, left, blockSize);
            }
            if (rightDirect)
            {
                this.f[1].ReadArray(position + rightStart, right, blockSize);
            }
            else
            {
                this.f[1].ReadArray(this.k, position, right, blockSize);
            }
            // Combine runs between the two reads and the write, the same order as in every other
            // method in this file.
            this.Combine(left, right, result, blockSize);
            this.g.WriteArray(position, result, blockSize);
            position += blockSize;
        }
    }

    /// <summary>
    /// Double with int giving float; the base hook leaves result untouched.
    /// </summary>
    internal virtual void Combine(double[] left, int[] right, float[] result, int count)
    {
    }
}
