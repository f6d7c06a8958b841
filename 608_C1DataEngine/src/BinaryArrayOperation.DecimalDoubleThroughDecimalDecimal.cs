/*
 * Runs element-wise binary operations over two input columns where the left side is decimal and
 * the right side is double, float or decimal, with one Apply and Compute pair for each combination
 * and result type. Each Apply method walks the j rows in chunks of at most 100000. For each chunk
 * it fills the left and right buffers from f[0] and f[1], passes them to the matching virtual
 * Compute hook, and writes the result buffer to g at the same position. Whether an input is read
 * by plain offset or through k's ReadArray overload is decided once per call from k, i and the
 * inputs' Counts. The loop checks akk before each chunk, so work stops between chunks and rows
 * already written stay in g.
 */
using System;
using C1.DataEngine;
using C1.DataEngine.Metadata;

internal partial class BinaryArrayOperation : OperationBase
{
    /// <summary>
    /// The caller supplies all three buffers, and they are reused for every chunk, so each must
    /// hold at least min(j, 100000) elements. A j of zero or less skips the loop and writes
    /// nothing.
    /// </summary>
    private void ApplyDecimalDoubleToDecimal(decimal[] left, double[] right, decimal[] result)
    {
        // When k is null, every input is read by offset. When k is set, each input's Count decides
        // below whether k's overload is needed.
        bool filtered = base.k != null;
        // The start offset is used only without k and only when the left input's Count differs
        // from i.Length. For example, Count 1000 against Length 400 with StartPosition 600 makes
        // row 0 read from 600, while equal counts read from 0.
        long leftStart = (filtered || base.f[0].Count == base.i.Length) ? 0 : base.i.StartPosition;
        // The right offset is worked out on its own, so one input can be offset while the other is
        // read from 0.
        long rightStart = (filtered || base.f[1].Count == base.i.Length) ? 0 : base.i.StartPosition;
        // Direct reading also covers the case where k is set but the input already holds exactly
        // k.Count rows, so its rows line up one for one with output positions.
        bool leftDirect = !filtered || base.f[0].Count == base.k.Count;
        bool rightDirect = !filtered || base.f[1].Count == base.k.Count;
        // The position counts output rows, and it is also the row index passed to k's overload.
        long position = 0;
        // akk is read only before each chunk, so a chunk that has started is read, computed and
        // written in full.
        while (position < base.j && !akk)
        {
            // The 100000 cap keeps the int cast in range. For example, j = 250000 gives chunks of
            // 100000, 100000 and 50000 at positions 0, 100000 and 200000.
            int count = (int)System.Math.Min(base.j - position, 100000);
            if (leftDirect)
            {
                // Reads count values starting at position plus leftStart into the front of left,
                // overwriting the previous chunk's values.
                base.f[0].ReadArray(position + leftStart, left, count);
            }
            else
            {
                // Passes k together with the output position, so the read goes through k's
                // overload instead of a plain offset.
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightDirect)
            {
                base.f[1].ReadArray(position + rightStart, right, count);
            }
            else
            {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // On a short last chunk only the first count entries are fresh; entries past count
            // still hold the previous chunk's values.
            ComputeDecimalDoubleToDecimal(left, right, result, count);
            // The write uses position with no start offset, so output rows run from 0 to j-1
            // whatever offset the inputs were read from.
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// The base body does nothing, so result keeps its prior contents unless a derived class
    /// overrides this to work on entries 0 to count-1.
    /// </summary>
    virtual internal void ComputeDecimalDoubleToDecimal(decimal[] left, double[] right, decimal[] result, int count)
    {

    }

    /// <summary>
    /// Follows the same chunked walk with a float right buffer and a long result buffer; all three
    /// arrays must be sized for the largest chunk.
    /// </summary>
    private void ApplyDecimalFloatToLong(decimal[] left, float[] right, long[] result)
    {
        bool filtered = base.k != null;
        long leftStart = (filtered || base.f[0].Count == base.i.Length) ? 0 : base.i.StartPosition;
        long rightStart = (filtered || base.f[1].Count == base.i.Length) ? 0 : base.i.StartPosition;
        bool leftDirect = !filtered || base.f[0].Count == base.k.Count;
        bool rightDirect = !filtered || base.f[1].Count == base.k.Count;
        long position = 0;
        while (position < base.j && !akk)
        {
            // With j = 100000 the loop runs once with count 100000; with j = 100001 it runs twice,
            // and the second chunk holds a single row.
            int count = (int)System.Math.Min(base.j - position, 100000);
            if (leftDirect)
            {
                base.f[0].ReadArray(position + leftStart, left, count);
            }
            else
            {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightDirect)
            {
                base.f[1].ReadArray(position + rightStart, right, count);
            }
            else
            {
                // When k is set and the right input's Count differs from k.Count, the right input
                // goes through k even if the left input was read directly.
                base.f[1].ReadArray(base.k, position, right, count);
            }
            ComputeDecimalFloatToLong(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Empty here, so g receives whatever entries 0 to count-1 of result already held.
    /// </summary>
    virtual internal void ComputeDecimalFloatToLong(decimal[] left, float[] right, long[] result, int count)
    {

    }

    /// <summary>
    /// The int result variant; its control flow matches the other Apply methods and only the
    /// element types differ.
    /// </summary>
    private void ApplyDecimalFloatToInt(decimal[] left, float[] right, int[] result)
    {
        bool filtered = base.k != null;
        // Without k, an f[0].Count of 400 equal to an i.Length of 400 reads from 0, while a Count
        // of 1000 with StartPosition 200 reads rows from 200 onward.
        long leftStart = (filtered || base.f[0].Count == base.i.Length) ? 0 : base.i.StartPosition;
        long rightStart = (filtered || base.f[1].Count == base.i.Length) ? 0 : base.i.StartPosition;
        bool leftDirect = !filtered || base.f[0].Count == base.k.Count;
        bool rightDirect = !filtered || base.f[1].Count == base.k.Count;
        long position = 0;
        while (position < base.j && !akk)
        {
            int count = (int)System.Math.Min(base.j - position, 100000);
            if (leftDirect)
            {
                base.f[0].ReadArray(position + leftStart, left, count);
            }
            else
            {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightDirect)
            {
                base.f[1].ReadArray(position + rightStart, right, count);
            }
            else
            {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            ComputeDecimalFloatToInt(left, right, result, count);
            // Writes exactly count values per chunk, so g receives j values in total when akk
            // stays false.
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// No work in the base class; the int entries written to g come from result as it stands.
    /// </summary>
    virtual internal void ComputeDecimalFloatToInt(decimal[] left, float[] right, int[] result, int count)
    {

    }

    /// <summary>
    /// Short result variant; the left and right reads are independent of each other, so each may
    /// take a different path.
    /// </summary>
    private void ApplyDecimalFloatToShort(decimal[] left, float[] right, short[] result)
    {
        bool filtered = base.k != null;
        long leftStart = (filtered || base.f[0].Count == base.i.Length) ? 0 : base.i.StartPosition;
        long rightStart = (filtered || base.f[1].Count == base.i.Length) ? 0 : base.i.StartPosition;
        bool leftDirect = !filtered || base.f[0].Count == base.k.Count;
        bool rightDirect = !filtered || base.f[1].Count == base.k.Count;
        long position = 0;
        while (position < base.j && !akk)
        {
            // When position reaches j exactly, the loop ends without an empty chunk, because the
            // condition is a strict less-than.
            int count = (int)System.Math.Min(base.j - position, 100000);
            if (leftDirect)
            {
                base.f[0].ReadArray(position + leftStart, left, count);
            }
            else
            {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightDirect)
            {
                base.f[1].ReadArray(position + rightStart, right, count);
            }
            else
            {
                // Without offset, k and the same position are passed to both inputs, keeping their
                // rows aligned with each other.
                base.f[1].ReadArray(base.k, position, right, count);
            }
            ComputeDecimalFloatToShort(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// The base body is empty; count limits the entries that matter to 0 to count-1.
    /// </summary>
    virtual internal void ComputeDecimalFloatToShort(decimal[] left, float[] right, short[] result, int count)
    {

    }

    /// <summary>
    /// The sbyte result variant, which runs the same read, compute and write cycle per chunk.
    /// </summary>
    private void ApplyDecimalFloatToSByte(decimal[] left, float[] right, sbyte[] result)
    {
        bool filtered = base.k != null;
        // Because filtered forces a start of 0, StartPosition only matters when k is null.
        long leftStart = (filtered || base.f[0].Count == base.i.Length) ? 0 : base.i.StartPosition;
        long rightStart = (filtered || base.f[1].Count == base.i.Length) ? 0 : base.i.StartPosition;
        bool leftDirect = !filtered || base.f[0].Count == base.k.Count;
        bool rightDirect = !filtered || base.f[1].Count == base.k.Count;
        long position = 0;
        while (position < base.j && !akk)
        {
            int count = (int)System.Math.Min(base.j - position, 100000);
            if (leftDirect)
            {
                base.f[0].ReadArray(position + leftStart, left, count);
            }
            else
            {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightDirect)
            {
                base.f[1].ReadArray(position + rightStart, right, count);
            }
            else
            {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // The hook sees only the current chunk, so any per-row result depends on entries 0 to
            // count-1 of left and right at matching indexes.
            ComputeDecimalFloatToSByte(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Empty in this class; sbyte entries in result stay unchanged.
    /// </summary>
    virtual internal void ComputeDecimalFloatToSByte(decimal[] left, float[] right, sbyte[] result, int count)
    {

    }

    /// <summary>
    /// The byte result variant; the position advances by count, so the chunks never overlap.
    /// </summary>
    private void ApplyDecimalFloatToByte(decimal[] left, float[] right, byte[] result)
    {
        bool filtered = base.k != null;
        long leftStart = (filtered || base.f[0].Count == base.i.Length) ? 0 : base.i.StartPosition;
        long rightStart = (filtered || base.f[1].Count == base.i.Length) ? 0 : base.i.StartPosition;
        // The left input is read directly when there is no k, or when its row count already equals
        // k.Count.
        bool leftDirect = !filtered || base.f[0].Count == base.k.Count;
        bool rightDirect = !filtered || base.f[1].Count == base.k.Count;
        long position = 0;
        while (position < base.j && !akk)
        {
            int count = (int)System.Math.Min(base.j - position, 100000);
            if (leftDirect)
            {
                base.f[0].ReadArray(position + leftStart, left, count);
            }
            else
            {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightDirect)
            {
                base.f[1].ReadArray(position + rightStart, right, count);
            }
            else
            {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // The result buffer is handed over before each write and then written from index 0 up
            // to count.
            ComputeDecimalFloatToByte(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Does nothing here; any byte conversion from the decimal and float entries has to come from
    /// an override.
    /// </summary>
    virtual internal void ComputeDecimalFloatToByte(decimal[] left, float[] right, byte[] result, int count)
    {

    }

    /// <summary>
    /// The char result variant, sharing the chunked loop and the offset rules with the other
    /// methods.
    /// </summary>
    private void ApplyDecimalFloatToChar(decimal[] left, float[] right, char[] result)
    {
        bool filtered = base.k != null;
        long leftStart = (filtered || base.f[0].Count == base.i.Length) ? 0 : base.i.StartPosition;
        long rightStart = (filtered || base.f[1].Count == base.i.Length) ? 0 : base.i.StartPosition;
        bool leftDirect = !filtered || base.f[0].Count == base.k.Count;
        bool rightDirect = !filtered || base.f[1].Count == base.k.Count;
        long position = 0;
        while (position < base.j && !akk)
        {
            // Example: j = 5 gives a single chunk of count 5, and g receives five char values at
            // positions 0 to 4.
            int count = (int)System.Math.Min(base.j - position, 100000);
            if (leftDirect)
            {
                base.f[0].ReadArray(position + leftStart, left, count);
            }
            else
            {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightDirect)
            {
                base.f[1].ReadArray(position + rightStart, right, count);
            }
            else
            {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Left and right here hold values of different types, so entry i of each buffer is the
            // pair for output row position + i.
            ComputeDecimalFloatToChar(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// The base body is empty, so the char buffer keeps its previous contents.
    /// </summary>
    virtual internal void ComputeDecimalFloatToChar(decimal[] left, float[] right, char[] result, int count)
    {

    }

    /// <summary>
    /// The double result variant; the decimal left input and the float right input are read into
    /// separately typed buffers.
    /// </summary>
    private void ApplyDecimalFloatToDouble(decimal[] left, float[] right, double[] result)
    {
        bool filtered = base.k != null;
        // Example: when k is set, leftStart is 0 even if f[0].Count differs from i.Length.
        long leftStart = (filtered || base.f[0].Count == base.i.Length) ? 0 : base.i.StartPosition;
        long rightStart = (filtered || base.f[1].Count == base.i.Length) ? 0 : base.i.StartPosition;
        bool leftDirect = !filtered || base.f[0].Count == base.k.Count;
        bool rightDirect = !filtered || base.f[1].Count == base.k.Count;
        long position = 0;
        while (position < base.j && !akk)
        {
            int count = (int)System.Math.Min(base.j - position, 100000);
            if (leftDirect)
            {
                base.f[0].ReadArray(position + leftStart, left, count);
            }
            else
            {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightDirect)
            {
                base.f[1].ReadArray(position + rightStart, right, count);
            }
            else
            {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Compute runs after both reads for the chunk have finished and before the write to g.
            ComputeDecimalFloatToDouble(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// No work in this base version; the double entries written are whatever result held.
    /// </summary>
    virtual internal void ComputeDecimalFloatToDouble(decimal[] left, float[] right, double[] result, int count)
    {

    }

    /// <summary>
    /// The float result variant, following the same chunked read, compute and write cycle.
    /// </summary>
    private void ApplyDecimalFloatToFloat(decimal[] left, float[] right, float[] result)
    {
        bool filtered = base.k != null;
        long leftStart = (filtered || base.f[0].Count == base.i.Length) ? 0 : base.i.StartPosition;
        long rightStart = (filtered || base.f[1].Count == base.i.Length) ? 0 : base.i.StartPosition;
        bool leftDirect = !filtered || base.f[0].Count == base.k.Count;
        bool rightDirect = !filtered || base.f[1].Count == base.k.Count;
        long position = 0;
        // Stopping through akk leaves g filled up to the last finished chunk boundary, for example
        // rows 0 to 199999 after two full chunks.
        while (position < base.j && !akk)
        {
            int count = (int)System.Math.Min(base.j - position, 100000);
            if (leftDirect)
            {
                base.f[0].ReadArray(position + leftStart, left, count);
            }
            else
            {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightDirect)
            {
                base.f[1].ReadArray(position + rightStart, right, count);
            }
            else
            {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // The float right buffer and the float result buffer are separate arrays passed in by
            // the caller.
            ComputeDecimalFloatToFloat(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Empty base hook for float results.
    /// </summary>
    virtual internal void ComputeDecimalFloatToFloat(decimal[] left, float[] right, float[] result, int count)
    {

    }

    /// <summary>
    /// The decimal result variant with a float right input.
    /// </summary>
    private void ApplyDecimalFloatToDecimal(decimal[] left, float[] right, decimal[] result)
    {
        bool filtered = base.k != null;
        long leftStart = (filtered || base.f[0].Count == base.i.Length) ? 0 : base.i.StartPosition;
        long rightStart = (filtered || base.f[1].Count == base.i.Length) ? 0 : base.i.StartPosition;
        bool leftDirect = !filtered || base.f[0].Count == base.k.Count;
        bool rightDirect = !filtered || base.f[1].Count == base.k.Count;
        long position = 0;
        // The loop stops at j or at akk, whichever comes first.
        while (position < base.j && !akk)
        {
            int count = (int)System.Math.Min(base.j - position, 100000);
            if (leftDirect)
            {
                base.f[0].ReadArray(position + leftStart, left, count);
            }
            else
            {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightDirect)
            {
                base.f[1].ReadArray(position + rightStart, right, count);
            }
            else
            {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Left and result share the decimal type but are still separate arguments.
            ComputeDecimalFloatToDecimal(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Does nothing here, so the decimal entries in result are unchanged.
    /// </summary>
    virtual internal void ComputeDecimalFloatToDecimal(decimal[] left, float[] right, decimal[] result, int count)
    {

    }

    /// <summary>
    /// First of the decimal-and-decimal pairings, here producing long; both input buffers are
    /// decimal.
    /// </summary>
    private void ApplyDecimalDecimalToLong(decimal[] left, decimal[] right, long[] result)
    {
        bool filtered = base.k != null;
        long leftStart = (filtered || base.f[0].Count == base.i.Length) ? 0 : base.i.StartPosition;
        long rightStart = (filtered || base.f[1].Count == base.i.Length) ? 0 : base.i.StartPosition;
        // With both inputs holding k.Count rows, both are read directly even though k is set.
        bool leftDirect = !filtered || base.f[0].Count == base.k.Count;
        bool rightDirect = !filtered || base.f[1].Count == base.k.Count;
        long position = 0;
        while (position < base.j && !akk)
        {
            int count = (int)System.Math.Min(base.j - position, 100000);
            if (leftDirect)
            {
                base.f[0].ReadArray(position + leftStart, left, count);
            }
            else
            {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightDirect)
            {
                base.f[1].ReadArray(position + rightStart, right, count);
            }
            else
            {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Entries past count in the buffers are left over from earlier chunks and must be
            // ignored by the hook.
            ComputeDecimalDecimalToLong(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Empty base hook for decimal-and-decimal to long.
    /// </summary>
    virtual internal void ComputeDecimalDecimalToLong(decimal[] left, decimal[] right, long[] result, int count)
    {

    }

    /// <summary>
    /// The int result variant for two decimal inputs.
    /// </summary>
    private void ApplyDecimalDecimalToInt(decimal[] left, decimal[] right, int[] result)
    {
        bool filtered = base.k != null;
        long leftStart = (filtered || base.f[0].Count == base.i.Length) ? 0 : base.i.StartPosition;
        long rightStart = (filtered || base.f[1].Count == base.i.Length) ? 0 : base.i.StartPosition;
        bool leftDirect = !filtered || base.f[0].Count == base.k.Count;
        bool rightDirect = !filtered || base.f[1].Count == base.k.Count;
        long position = 0;
        while (position < base.j && !akk)
        {
            // The count is recomputed every pass, so only the last chunk can be smaller than
            // 100000.
            int count = (int)System.Math.Min(base.j - position, 100000);
            if (leftDirect)
            {
                base.f[0].ReadArray(position + leftStart, left, count);
            }
            else
            {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightDirect)
            {
                base.f[1].ReadArray(position + rightStart, right, count);
            }
            else
            {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Both buffers are decimal here, so the hook receives two arrays of the same element
            // type for rows position to position + count - 1.
            ComputeDecimalDecimalToInt(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// No body; the int results come from result unchanged.
    /// </summary>
    virtual internal void ComputeDecimalDecimalToInt(decimal[] left, decimal[] right, int[] result, int count)
    {

    }

    /// <summary>
    /// The short result variant for two decimal inputs.
    /// </summary>
    private void ApplyDecimalDecimalToShort(decimal[] left, decimal[] right, short[] result)
    {
        bool filtered = base.k != null;
        // Example: with no k, StartPosition 50 and a left Count that differs from i.Length, the
        // chunk at position 100000 reads from row 100050.
        long leftStart = (filtered || base.f[0].Count == base.i.Length) ? 0 : base.i.StartPosition;
        long rightStart = (filtered || base.f[1].Count == base.i.Length) ? 0 : base.i.StartPosition;
        bool leftDirect = !filtered || base.f[0].Count == base.k.Count;
        bool rightDirect = !filtered || base.f[1].Count == base.k.Count;
        long position = 0;
        while (position < base.j && !akk)
        {
            int count = (int)System.Math.Min(base.j - position, 100000);
            if (leftDirect)
            {
                base.f[0].ReadArray(position + leftStart, left, count);
            }
            else
            {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightDirect)
            {
                base.f[1].ReadArray(position + rightStart, right, count);
            }
            else
            {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // The hook runs once per chunk rather than once per row.
            ComputeDecimalDecimalToShort(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Empty base hook for short results.
    /// </summary>
    virtual internal void ComputeDecimalDecimalToShort(decimal[] left, decimal[] right, short[] result, int count)
    {

    }

    /// <summary>
    /// The sbyte result variant for two decimal inputs.
    /// </summary>
    private void ApplyDecimalDecimalToSByte(decimal[] left, decimal[] right, sbyte[] result)
    {
        bool filtered = base.k != null;
        long leftStart = (filtered || base.f[0].Count == base.i.Length) ? 0 : base.i.StartPosition;
        long rightStart = (filtered || base.f[1].Count == base.i.Length) ? 0 : base.i.StartPosition;
        bool leftDirect = !filtered || base.f[0].Count == base.k.Count;
        bool rightDirect = !filtered || base.f[1].Count == base.k.Count;
        long position = 0;
        while (position < base.j && !akk)
        {
            int count = (int)System.Math.Min(base.j - position, 100000);
            if (leftDirect)
            {
                base.f[0].ReadArray(position + leftStart, left, count);
            }
            else
            {
                // The k overload takes the output position rather than an input row, so that
                // mapping happens inside ReadArray.
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightDirect)
            {
                base.f[1].ReadArray(position + rightStart, right, count);
            }
            else
            {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Only entries 0 to count-1 of result reach g on this pass.
            ComputeDecimalDecimalToSByte(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Does nothing in the base class.
    /// </summary>
    virtual internal void ComputeDecimalDecimalToSByte(decimal[] left, decimal[] right, sbyte[] result, int count)
    {

    }

    /// <summary>
    /// The byte result variant for two decimal inputs.
    /// </summary>
    private void ApplyDecimalDecimalToByte(decimal[] left, decimal[] right, byte[] result)
    {
        bool filtered = base.k != null;
        long leftStart = (filtered || base.f[0].Count == base.i.Length) ? 0 : base.i.StartPosition;
        long rightStart = (filtered || base.f[1].Count == base.i.Length) ? 0 : base.i.StartPosition;
        bool leftDirect = !filtered || base.f[0].Count == base.k.Count;
        bool rightDirect = !filtered || base.f[1].Count == base.k.Count;
        long position = 0;
        while (position < base.j && !akk)
        {
            // The subtraction j - position is done in long before the cap, so j values above the
            // int range still give valid chunk sizes.
            int count = (int)System.Math.Min(base.j - position, 100000);
            if (leftDirect)
            {
                base.f[0].ReadArray(position + leftStart, left, count);
            }
            else
            {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightDirect)
            {
                base.f[1].ReadArray(position + rightStart, right, count);
            }
            else
            {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Called with the buffers filled for this chunk only.
            ComputeDecimalDecimalToByte(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Empty base hook for byte results.
    /// </summary>
    virtual internal void ComputeDecimalDecimalToByte(decimal[] left, decimal[] right, byte[] result, int count)
    {

    }

    /// <summary>
    /// The char result variant for two decimal inputs.
    /// </summary>
    private void ApplyDecimalDecimalToChar(decimal[] left, decimal[] right, char[] result)
    {
        bool filtered = base.k != null;
        long leftStart = (filtered || base.f[0].Count == base.i.Length) ? 0 : base.i.StartPosition;
        long rightStart = (filtered || base.f[1].Count == base.i.Length) ? 0 : base.i.StartPosition;
        bool leftDirect = !filtered || base.f[0].Count == base.k.Count;
        bool rightDirect = !filtered || base.f[1].Count == base.k.Count;
        long position = 0;
        while (position < base.j && !akk)
        {
            int count = (int)System.Math.Min(base.j - position, 100000);
            if (leftDirect)
            {
                base.f[0].ReadArray(position + leftStart, left, count);
            }
            else
            {
                // Reading through k fills left from index 0, as in the direct path.
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightDirect)
            {
                base.f[1].ReadArray(position + rightStart, right, count);
            }
            else
            {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // The result is produced in place in the caller's buffer rather than returned.
            ComputeDecimalDecimalToChar(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// No body in this class.
    /// </summary>
    virtual internal void ComputeDecimalDecimalToChar(decimal[] left, decimal[] right, char[] result, int count)
    {

    }

    /// <summary>
    /// The double result variant for two decimal inputs.
    /// </summary>
    private void ApplyDecimalDecimalToDouble(decimal[] left, decimal[] right, double[] result)
    {
        bool filtered = base.k != null;
        long leftStart = (filtered || base.f[0].Count == base.i.Length) ? 0 : base.i.StartPosition;
        long rightStart = (filtered || base.f[1].Count == base.i.Length) ? 0 : base.i.StartPosition;
        bool leftDirect = !filtered || base.f[0].Count == base.k.Count;
        bool rightDirect = !filtered || base.f[1].Count == base.k.Count;
        long position = 0;
        while (position < base.j && !akk)
        {
            // Example: j = 300000 runs three full chunks of 100000 each, and the fourth check
            // stops because position equals j.
            int count = (int)System.Math.Min(base.j - position, 100000);
            if (leftDirect)
            {
                base.f[0].ReadArray(position + leftStart, left, count);
            }
            else
            {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightDirect)
            {
                base.f[1].ReadArray(position + rightStart, right, count);
            }
            else
            {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Both inputs are read before the hook runs, so the hook never sees a half-filled
            // chunk.
            ComputeDecimalDecimalToDouble(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Empty base hook for double results.
    /// </summary>
    virtual internal void ComputeDecimalDecimalToDouble(decimal[] left, decimal[] right, double[] result, int count)
    {

    }

    /// <summary>
    /// The float result variant for two decimal inputs.
    /// </summary>
    private void ApplyDecimalDecimalToFloat(decimal[] left, decimal[] right, float[] result)
    {
        bool filtered = base.k != null;
        long leftStart = (filtered || base.f[0].Count == base.i.Length) ? 0 : base.i.StartPosition;
        long rightStart = (filtered || base.f[1].Count == base.i.Length) ? 0 : base.i.StartPosition;
        bool leftDirect = !filtered || base.f[0].Count == base.k.Count;
        bool rightDirect = !filtered || base.f[1].Count == base.k.Count;
        long position = 0;
        while (position < base.j && !akk)
        {
            int count = (int)System.Math.Min(base.j - position, 100000);
            if (leftDirect)
            {
                base.f[0].ReadArray(position + leftStart, left, count);
            }
            else
            {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightDirect)
            {
                base.f[1].ReadArray(position + rightStart, right, count);
            }
            else
            {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // Entry i of left and of right form the pair for output row position + i.
            ComputeDecimalDecimalToFloat(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Does nothing here; float entries in result are left as they were.
    /// </summary>
    virtual internal void ComputeDecimalDecimalToFloat(decimal[] left, decimal[] right, float[] result, int count)
    {

    }

    /// <summary>
    /// The decimal result variant for two decimal inputs, the last pairing here.
    /// </summary>
    private void ApplyDecimalDecimalToDecimal(decimal[] left, decimal[] right, decimal[] result)
    {
        bool filtered = base.k != null;
        long leftStart = (filtered || base.f[0].Count == base.i.Length) ? 0 : base.i.StartPosition;
        long rightStart = (filtered || base.f[1].Count == base.i.Length) ? 0 : base.i.StartPosition;
        bool leftDirect = !filtered || base.f[0].Count == base.k.Count;
        bool rightDirect = !filtered || base.f[1].Count == base.k.Count;
        long position = 0;
        while (position < base.j && !akk)
        {
            // The same 100000 cap applies, so the three decimal buffers need at least that many
            // entries once j reaches it.
            int count = (int)System.Math.Min(base.j - position, 100000);
            if (leftDirect)
            {
                base.f[0].ReadArray(position + leftStart, left, count);
            }
            else
            {
                base.f[0].ReadArray(base.k, position, left, count);
            }
            if (rightDirect)
            {
                base.f[1].ReadArray(position + rightStart, right, count);
            }
            else
            {
                base.f[1].ReadArray(base.k, position, right, count);
            }
            // All three buffers are decimal, but they are still passed as separate arrays.
            ComputeDecimalDecimalToDecimal(left, right, result, count);
            base.g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Empty base hook for decimal-and-decimal to decimal.
    /// </summary>
    virtual internal void ComputeDecimalDecimalToDecimal(decimal[] left, decimal[] right, decimal[] result, int count)
    {

    }
}
