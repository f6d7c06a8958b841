/*
 * Runs element-wise operations over two input sequences in blocks, for a char left operand paired
 * with an int, short, sbyte or byte right operand and several result types. Each Run method first
 * works out, once, where each input starts and whether it is read by plain position or through k.
 * It then loops in blocks of at most 100000 entries: it reads f[0] into the left buffer and f[1]
 * into the right buffer, calls the matching Apply method, and passes the result buffer to
 * g.WriteArray at the same position. The loop covers j entries and checks akk before each block.
 * The Apply methods are internal virtual with empty bodies here, so any per-element work has to
 * come from an override.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices; 

internal partial class BinaryArrayOperation : OperationBase
{
    /// <summary>
    /// Hook with char left values, long right values and decimal results, taking count as the
    /// number of valid entries. The base body is empty and leaves result unchanged.
    /// </summary>
    internal virtual void ApplyCharLongDecimal(char[] left,
    long[] right,
    decimal[] result,
    int count)
    { }

    /// <summary>
    /// Fills long results block by block from the two sources and writes each block at the matching
    /// output position. left, right and result are reused for every block, so after the call they
    /// hold the last block's data. If j is zero or negative, or akk is already true, nothing is
    /// read or written.
    /// </summary>
    private void RunCharIntLong(char[] left,
    int[] right,
    long[] result)
    {
        // When k is non-null, both start offsets below are forced to 0. Whether each source is
        // read directly then depends on comparing its Count with k.Count.
        bool hasIndex = k != null;
        // Offset added to position for a direct read of f[0]. It is 0 when k is set or f[0].Count
        // equals i.Length, and i.StartPosition otherwise. Example: with k null, f[0].Count 500 and
        // i.Length 200, the block at position 0 reads f[0] from i.StartPosition. If f[0].Count
        // were 200, it would read from 0.
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        // True when k is null, or when k is set and f[0].Count equals k.Count; otherwise f[0] is
        // read through k. Example: k set, k.Count 300 and f[0].Count 300 gives a direct read at
        // position plus 0.
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        // akk is checked only at the top of each block. Once a block starts, it is read, processed
        // and written in full before the loop can stop.
        while (position < j &&
        !akk)
        {
            // Block size is the remaining count capped at 100000, and the cap keeps the int cast
            // in range. Example: j = 250000 gives blocks of 100000, 100000 and 50000 at positions
            // 0, 100000 and 200000. Since position < j, count is at least 1.
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            // f[1] has its own offset and mode, so one source can be read directly while the other
            // goes through k.
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            // Both reads finish before this call, so the hook sees the left and right values of
            // the same block. Only the first count entries are current; on a shorter last block,
            // the tail still holds earlier data.
            ApplyCharIntLong(left, right, result, count);
            // The output is written at position with neither start offset added, so results always
            // begin at 0 wherever the inputs were read from.
            g.WriteArray(position, result, count);
            // The last block is trimmed to the remainder, so advancing by count ends the loop
            // exactly at j.
            position += count;
        }
    }

    /// <summary>
    /// Called once per block with count from 1 to 100000. The base body is empty, so result keeps
    /// its prior contents, and RunCharIntLong writes those.
    /// </summary>
    internal virtual void ApplyCharIntLong(char[] left,
    int[] right,
    long[] result,
    int count)
    { }

    /// <summary>
    /// Same block loop with int results. Example: j = 100001 runs two blocks, 100000 entries at
    /// position 0 and a single entry at position 100000.
    /// </summary>
    private void RunCharIntInt(char[] left,
    int[] right,
    int[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        // Example of the indexed path: k set, k.Count 300 and f[0].Count 800 make leftDirect
        // false, so f[0] is read with ReadArray(k, position, left, count).
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharIntInt(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Int-result hook. It gets the same left and right buffers the Run method just filled, and
    /// only indices below count are meaningful.
    /// </summary>
    internal virtual void ApplyCharIntInt(char[] left,
    int[] right,
    int[] result,
    int count)
    { }

    /// <summary>
    /// Short-result variant of the block loop. With j = 0 the while condition fails at once: no
    /// source is read, result is not touched and g receives no write.
    /// </summary>
    private void RunCharIntShort(char[] left, int[] right, short[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        // Example: j = 250000 and akk becoming true during the first block. The first 100000
        // results are still written, then the loop exits before reading the second block.
        while (position < j &&
        !akk)
        {
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharIntShort(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Short-result hook. The base body does nothing, so a block's output is whatever the short
    /// buffer already held.
    /// </summary>
    internal virtual void ApplyCharIntShort(char[] left,
    int[] right,
    short[] result,
    int count)
    { }

    /// <summary>
    /// Sbyte-result variant of the block loop. The two offsets are decided separately. Example:
    /// with k null, f[0].Count equal to i.Length and f[1].Count different, left reads from position
    /// and right from position plus i.StartPosition.
    /// </summary>
    private void RunCharIntSbyte(char[] left, int[] right, sbyte[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        // position is a long, so j can exceed int.MaxValue. Only the per-block count is narrowed
        // to int.
        long position = 0L;
        while (position < j &&
        !akk)
        {
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharIntSbyte(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Sbyte-result hook, invoked after both buffers hold the current block and before g.WriteArray
    /// sees result.
    /// </summary>
    internal virtual void ApplyCharIntSbyte(char[] left,
    int[] right,
    sbyte[] result,
    int count)
    { }

    /// <summary>
    /// Byte-result variant of the block loop. Example: j = 300000 divides evenly into three full
    /// blocks at positions 0, 100000 and 200000, with no short final block.
    /// </summary>
    private void RunCharIntByte(char[] left, int[] right, byte[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        // If k is set and every Count equals k.Count, both reads are direct from position with
        // offset 0. k is then not passed to either read.
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharIntByte(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Byte-result hook. count equals the number of entries read into each input buffer for this
    /// block.
    /// </summary>
    internal virtual void ApplyCharIntByte(char[] left,
    int[] right,
    byte[] result,
    int count)
    { }

    /// <summary>
    /// Char-result variant of the block loop. Example: j = 99999 fits in one block, so there is a
    /// single read per source, one hook call and one write at position 0.
    /// </summary>
    private void RunCharIntChar(char[] left,
    int[] right,
    char[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        // Each block's write position equals the read position before offsets, so output index n
        // lines up with the nth entry processed.
        long position = 0L;
        while (position < j &&
        !akk)
        {
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharIntChar(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Char-result hook. The left input and the result are both char buffers, and the hook is given
    /// them as separate parameters.
    /// </summary>
    internal virtual void ApplyCharIntChar(char[] left,
    int[] right,
    char[] result,
    int count)
    { }

    /// <summary>
    /// Double-result variant of the block loop. Results go to g in the same order and at the same
    /// positions as the blocks are read.
    /// </summary>
    private void RunCharIntDouble(char[] left,
    int[] right,
    double[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        // Starting at 0 and stepping by count, the positions visited are 0, 100000, 200000 and so
        // on, up to the last multiple below j.
        long position = 0L;
        while (position < j &&
        !akk)
        {
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharIntDouble(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Double-result hook, with count valid entries in left, right and result for the current
    /// block.
    /// </summary>
    internal virtual void ApplyCharIntDouble(char[] left,
    int[] right,
    double[] result,
    int count)
    { }

    /// <summary>
    /// Float-result variant of the block loop. leftStart, rightStart, leftDirect and rightDirect
    /// are computed once before the loop. Later changes to the counts of f, i or k do not alter
    /// them during this run.
    /// </summary>
    private void RunCharIntFloat(char[] left,
    int[] right,
    float[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        // Each block does exactly two reads, one hook call and one write, in that order.
        long position = 0L;
        while (position < j &&
        !akk)
        {
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharIntFloat(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Float-result hook. The base body is empty, so without an override g receives the float
    /// buffer's existing values.
    /// </summary>
    internal virtual void ApplyCharIntFloat(char[] left,
    int[] right,
    float[] result,
    int count)
    { }

    /// <summary>
    /// Decimal-result variant of the block loop. Example: k null, i.Length 1000, f[1].Count 1000,
    /// f[0].Count 5000 and i.StartPosition 40. For the block at position 100000, left is read from
    /// 100040 and right from 100000.
    /// </summary>
    private void RunCharIntDecimal(char[] left,
    int[] right,
    decimal[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        // The block counter starts at 0 on every call, so calling the method again repeats the
        // whole range instead of continuing.
        long position = 0L;
        while (position < j &&
        !akk)
        {
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharIntDecimal(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Decimal-result hook, run once per block after both inputs are loaded for that block.
    /// </summary>
    internal virtual void ApplyCharIntDecimal(char[] left,
    int[] right,
    decimal[] result,
    int count)
    { }

    /// <summary>
    /// Long-result loop for char left and short right values, with the same offset, indexing and
    /// blocking rules as RunCharIntLong. Example: j = 150000 gives blocks of 100000 and 50000.
    /// </summary>
    private void RunCharShortLong(char[] left,
    short[] right,
    long[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        // If akk is true on entry, the method returns with no reads or writes.
        long position = 0L;
        while (position < j &&
        !akk)
        {
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharShortLong(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook with char and short inputs and long results; count limits which entries belong to the
    /// current block.
    /// </summary>
    internal virtual void ApplyCharShortLong(char[] left,
    short[] right,
    long[] result,
    int count)
    { }

    /// <summary>
    /// Int-result loop for char and short inputs. Example: k set, k.Count 400, f[0].Count 400 and
    /// f[1].Count 900. Left is read directly from position, and right through k.
    /// </summary>
    private void RunCharShortInt(char[] left,
    short[] right,
    int[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            // When exactly 100000 entries remain, a full block is taken and position reaches j, so
            // no empty extra block runs.
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharShortInt(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook with char and short inputs and int results. The base body is empty and changes nothing.
    /// </summary>
    internal virtual void ApplyCharShortInt(char[] left,
    short[] right,
    int[] result,
    int count)
    { }

    /// <summary>
    /// Short-result loop where the right input and the result share the short type but arrive as
    /// separate parameters. The same block sequence applies: read, hook, write.
    /// </summary>
    private void RunCharShortShort(char[] left,
    short[] right,
    short[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            // Example: j = 5 gives a single block of 5 entries, and only indices 0 to 4 of each
            // buffer are used.
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharShortShort(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook whose right and result parameters are both short arrays, called with the block length
    /// in count.
    /// </summary>
    internal virtual void ApplyCharShortShort(char[] left,
    short[] right,
    short[] result,
    int count)
    { }

    /// <summary>
    /// Sbyte-result loop for char and short inputs, using the same start and direct/indexed rules
    /// decided before the loop.
    /// </summary>
    private void RunCharShortSbyte(char[] left,
    short[] right,
    sbyte[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            // Math.Min works on long values before the cast, so a remainder above int.MaxValue is
            // capped to 100000 rather than wrapping.
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharShortSbyte(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook with char and short inputs and sbyte results; entries past count are not part of the
    /// block.
    /// </summary>
    internal virtual void ApplyCharShortSbyte(char[] left,
    short[] right,
    sbyte[] result,
    int count)
    { }

    /// <summary>
    /// Byte-result loop for char and short inputs. Example: j = 200001 runs three blocks, and the
    /// last one holds 1 entry at position 200000.
    /// </summary>
    private void RunCharShortByte(char[] left,
    short[] right,
    byte[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            // count is computed fresh for each block from what remains of j.
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharShortByte(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook with char and short inputs and byte results, invoked between the reads and
    /// g.WriteArray.
    /// </summary>
    internal virtual void ApplyCharShortByte(char[] left,
    short[] right,
    byte[] result,
    int count)
    { }

    /// <summary>
    /// Char-result loop for char and short inputs. A true akk stops it only between blocks, never
    /// partway through one.
    /// </summary>
    private void RunCharShortChar(char[] left,
    short[] right,
    char[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            // Blocks never overlap. Each starts where the previous one ended, so every position
            // below j is visited once unless akk stops the loop early.
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharShortChar(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook with char and short inputs and char results. The base body leaves result unchanged.
    /// </summary>
    internal virtual void ApplyCharShortChar(char[] left,
    short[] right,
    char[] result,
    int count)
    { }

    /// <summary>
    /// Double-result loop for char and short inputs. Example: k null and both Counts equal to
    /// i.Length. Both sources are read from position with offset 0.
    /// </summary>
    private void RunCharShortDouble(char[] left,
    short[] right,
    double[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            // The same count is used for both reads, the hook and the write, so all four cover the
            // same entries.
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharShortDouble(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook with char and short inputs and double results, called once per block.
    /// </summary>
    internal virtual void ApplyCharShortDouble(char[] left,
    short[] right,
    double[] result,
    int count)
    { }

    /// <summary>
    /// Float-result loop for char and short inputs. Example: j = 400000 gives four full blocks, and
    /// akk is checked four times, before each one.
    /// </summary>
    private void RunCharShortFloat(char[] left,
    short[] right,
    float[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            // The last block is trimmed to j minus position, so nothing beyond j is requested from
            // either source.
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharShortFloat(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook with char and short inputs and float results; count valid entries per block.
    /// </summary>
    internal virtual void ApplyCharShortFloat(char[] left,
    short[] right,
    float[] result,
    int count)
    { }

    /// <summary>
    /// Decimal-result loop for char and short inputs. Example: k set with k.Count 50, f[0].Count 50
    /// and f[1].Count 50. Both reads are direct from position with offset 0.
    /// </summary>
    private void RunCharShortDecimal(char[] left,
    short[] right,
    decimal[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            // Block sizes are independent of buffer lengths. A run with j above 100000 passes
            // count up to 100000 to each read.
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharShortDecimal(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook with char and short inputs and decimal results; the base body is empty.
    /// </summary>
    internal virtual void ApplyCharShortDecimal(char[] left,
    short[] right,
    decimal[] result,
    int count)
    { }

    /// <summary>
    /// Long-result loop for char and sbyte inputs, using the same two-read, hook, write sequence
    /// per block.
    /// </summary>
    private void RunCharSbyteLong(char[] left,
    sbyte[] right,
    long[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            // Example: j = 100000 gives exactly one block of 100000 entries, after which position
            // equals j and the loop ends.
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharSbyteLong(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook with char and sbyte inputs and long results; count gives the block length.
    /// </summary>
    internal virtual void ApplyCharSbyteLong(char[] left,
    sbyte[] right,
    long[] result,
    int count)
    { }

    /// <summary>
    /// Int-result loop for char and sbyte inputs. Example: k null, f[0].Count not equal to i.Length
    /// and f[1].Count equal to it. Left reads start at i.StartPosition and right reads start at 0.
    /// </summary>
    private void RunCharSbyteInt(char[] left,
    sbyte[] right,
    int[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            // The cap applies to each block and not to the whole run, so large j is handled
            // through many blocks.
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharSbyteInt(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook with char and sbyte inputs and int results, invoked once per block.
    /// </summary>
    internal virtual void ApplyCharSbyteInt(char[] left,
    sbyte[] right,
    int[] result,
    int count)
    { }

    /// <summary>
    /// Short-result loop for char and sbyte inputs. Output positions follow position alone,
    /// starting at 0.
    /// </summary>
    private void RunCharSbyteShort(char[] left,
    sbyte[] right,
    short[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            // On the first block position is 0, so count is j itself when j is 100000 or less.
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharSbyteShort(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook with char and sbyte inputs and short results. The base body leaves result unchanged.
    /// </summary>
    internal virtual void ApplyCharSbyteShort(char[] left,
    sbyte[] right,
    short[] result,
    int count)
    { }

    /// <summary>
    /// Sbyte-result loop where the right input and the result share the sbyte type but are separate
    /// parameters. Blocks still follow the read, hook, write order.
    /// </summary>
    private void RunCharSbyteSbyte(char[] left,
    sbyte[] right,
    sbyte[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            // Example: j = 1 gives a single block with count 1.
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharSbyteSbyte(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook whose right and result parameters are both sbyte arrays; count valid entries.
    /// </summary>
    internal virtual void ApplyCharSbyteSbyte(char[] left,
    sbyte[] right,
    sbyte[] result,
    int count)
    { }

    /// <summary>
    /// Byte-result loop for char and sbyte inputs. If k is set and f[1].Count differs from k.Count,
    /// f[1] is read through k with offset 0.
    /// </summary>
    private void RunCharSbyteByte(char[] left,
    sbyte[] right,
    byte[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            // After a block is written, its buffers are overwritten by the next block's reads, so
            // only the final block's data remains in them.
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharSbyteByte(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook with char and sbyte inputs and byte results, called after both reads for a block.
    /// </summary>
    internal virtual void ApplyCharSbyteByte(char[] left,
    sbyte[] right,
    byte[] result,
    int count)
    { }

    /// <summary>
    /// Char-result loop for char and sbyte inputs. Example: j = 120000 gives blocks of 100000 and
    /// 20000.
    /// </summary>
    private void RunCharSbyteChar(char[] left,
    sbyte[] right,
    char[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            // The remainder check uses j directly each time, so the run length is whatever j holds
            // when each block begins.
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharSbyteChar(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook with char and sbyte inputs and char results; count valid entries.
    /// </summary>
    internal virtual void ApplyCharSbyteChar(char[] left,
    sbyte[] right,
    char[] result,
    int count)
    { }

    /// <summary>
    /// Double-result loop for char and sbyte inputs. A source is read through k only when k is
    /// non-null and its Count differs from k.Count.
    /// </summary>
    private void RunCharSbyteDouble(char[] left,
    sbyte[] right,
    double[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            // count is at least 1 in every block, because the loop runs only while position is
            // below j.
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharSbyteDouble(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook with char and sbyte inputs and double results; the base body is empty.
    /// </summary>
    internal virtual void ApplyCharSbyteDouble(char[] left,
    sbyte[] right,
    double[] result,
    int count)
    { }

    /// <summary>
    /// Float-result loop for char and sbyte inputs. Example: j = 350000 and akk set during the
    /// third block. Blocks at 0, 100000 and 200000 are written, and the one at 300000 is not.
    /// </summary>
    private void RunCharSbyteFloat(char[] left,
    sbyte[] right,
    float[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            // Each block's read position for a direct source is position plus that source's fixed
            // start offset.
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharSbyteFloat(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook with char and sbyte inputs and float results, once per block.
    /// </summary>
    internal virtual void ApplyCharSbyteFloat(char[] left,
    sbyte[] right,
    float[] result,
    int count)
    { }

    /// <summary>
    /// Decimal-result loop for char and sbyte inputs, with the same start and direct/indexed
    /// decisions made before the first block.
    /// </summary>
    private void RunCharSbyteDecimal(char[] left,
    sbyte[] right,
    decimal[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            // Example: with position 300000 and j 350000, count is 50000, and the write covers
            // output positions 300000 to 349999.
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharSbyteDecimal(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook with char and sbyte inputs and decimal results; count valid entries.
    /// </summary>
    internal virtual void ApplyCharSbyteDecimal(char[] left,
    sbyte[] right,
    decimal[] result,
    int count)
    { }

    /// <summary>
    /// Long-result loop for char and byte inputs. Example: k null, f[0].Count and f[1].Count both
    /// equal to i.Length. Both sources are read from position with no offset.
    /// </summary>
    private void RunCharByteLong(char[] left,
    byte[] right,
    long[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            // The same block size is used whether a read is direct or goes through k.
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharByteLong(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook with char and byte inputs and long results. The base body leaves result unchanged.
    /// </summary>
    internal virtual void ApplyCharByteLong(char[] left,
    byte[] right,
    long[] result,
    int count)
    { }

    /// <summary>
    /// Int-result loop for char and byte inputs. Example: j = 210000 gives blocks of 100000, 100000
    /// and 10000, each written at its starting position.
    /// </summary>
    private void RunCharByteInt(char[] left,
    byte[] right,
    int[] result)
    {
        bool hasIndex = k != null;
        long leftStart = hasIndex || f[0].Count == i.Length ? 0L : i.StartPosition;
        long rightStart = hasIndex || f[1].Count == i.Length ? 0L : i.StartPosition;
        bool leftDirect = !hasIndex || f[0].Count == k.Count;
        bool rightDirect = !hasIndex || f[1].Count == k.Count;
        long position = 0L;
        while (position < j &&
        !akk)
        {
            // Reads, hook and write all use this count, so the sizes stay matched within a block.
            int count = (int)Math.Min(j - position, 100000L);
            if (leftDirect)
                f[0].ReadArray(position + leftStart, left, count);
            else
                f[0].ReadArray(k, position, left, count);
            if (rightDirect)
                f[1].ReadArray(position + rightStart, right, count);
            else
                f[1].ReadArray(k, position, right, count);
            ApplyCharByteInt(left, right, result, count);
            g.WriteArray(position, result, count);
            position += count;
        }
    }

    /// <summary>
    /// Hook with char and byte inputs and int results, called once per block with count between 1
    /// and 100000.
    /// </summary>
    internal virtual void ApplyCharByteInt(char[] left,
    byte[] right,
    int[] result,
    int count)
    { }
}
