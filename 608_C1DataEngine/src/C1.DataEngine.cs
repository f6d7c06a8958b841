/*
 * Evaluates a two-input column operation in blocks. Each private Apply method pulls up to 100000
 * rows from InputColumns[0] and InputColumns[1] into caller-supplied typed buffers, hands them to
 * the matching Combine overload, and writes the result buffer to OutputColumn at the same row
 * index. A column is read directly by position, shifted by SourceRange.StartPosition when it is
 * longer than the range, unless a RowSelection exists and the column does not already hold one
 * value per selected row; then it is read through the selection. The Combine overloads here are
 * empty virtual hooks, and the loop stops between blocks once IsCanceled is true.
 */
using System;

internal partial class BinaryArrayOperation : OperationBase {
    /// <summary>
    /// Streams RowCount rows of an int column and a float column through Combine into a char output
    /// column. The three arrays are scratch buffers owned by the caller and overwritten on every
    /// block. Each must take a full block, because min(RowCount, 100000) is passed as the element
    /// count.
    /// </summary>
    private void ApplyIntFloatChar(int[] first, float[] second, char[] result)
    {
      // A non-null RowSelection forces both offsets below to zero and may route reads through the
      // selection instead of by position.
      bool hasSelection = this.RowSelection != null;
      // Offset for direct reads of the first column. If the column holds exactly
      // SourceRange.Length values, it already starts at the range, so the offset is 0. Otherwise
      // the range is a window into a longer column. Example: StartPosition 500, Length 1000, Count
      // 5000 gives offset 500, so block row 0 comes from position 500. Count 1000 gives offset 0.
      // With a selection the offset is always 0.
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      // Under a selection, direct reading is kept only when the column's Count equals
      // RowSelection.Count, meaning it already holds one value per selected row. Example: a
      // 300-row selection with Count 300 reads directly, while Count 5000 reads through
      // RowSelection.
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      // Block start, used both as the output position and as the position within the selection. It
      // is a long, matching RowCount.
      long ctIndex = 0L;
      // Cancellation is checked only between blocks, so a block already begun is read, combined
      // and written in full. Output rows after the last finished block are not written. A RowCount
      // of 0 skips the loop and writes nothing.
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        // Full 100000-row blocks, with the remainder last: RowCount 250000 yields 100000, 100000
        // and 50000. The int cast cannot overflow because the value is at most 100000.
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        // A direct read begins at the block start plus this column's offset. With offset 500, the
        // block at ctIndex 100000 begins at position 100500.
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        // The second column picks its read mode independently, so one input can be read by
        // position while the other goes through RowSelection.
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        // Both input buffers are filled before Combine runs, and blockSize tells it how many
        // entries belong to this block. In a shorter last block, the entries beyond blockSize were
        // not part of this block's reads.
        this.Combine(first, second, result, blockSize);
        // The output is written at ctIndex with no offset, so it is indexed 0 to RowCount-1
        // whatever the source range or selection. The write must come before the next pass,
        // because the next Combine reuses the same result buffer.
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        // Advancing by the actual block size ends the loop exactly at RowCount.
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Empty in this class. Without an override, the char buffer reaches WriteArray with whatever
    /// it already held. count is the number of valid entries in each array for the current block.
    /// </summary>
    internal virtual void Combine(int[] first, float[] second, char[] result, int count)
    {
    }

    /// <summary>
    /// Runs the same read, combine and write loop as ApplyIntFloatChar, with a double result buffer
    /// sized for a full block.
    /// </summary>
    private void ApplyIntFloatDouble(int[] first, float[] second, double[] result)
    {
      bool hasSelection = this.RowSelection != null;
      // When StartPosition is 0, both outcomes of the condition are 0, so a range at the start of
      // the column reads from position ctIndex either way.
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      // With no selection, the left operand of || is true and RowSelection.Count is never
      // evaluated, so a null selection is not dereferenced. The offset lines are guarded the same
      // way by hasSelection.
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        // RowCount 100000 gives exactly one block. RowCount 100001 gives a block of 100000 and
        // then a block of 1.
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Hook for ApplyIntFloatDouble. It does nothing here, so the double buffer is written as it
    /// stands unless a derived operation overrides it.
    /// </summary>
    internal virtual void Combine(int[] first, float[] second, double[] result, int count)
    {
    }

    /// <summary>
    /// Same block loop with a float result buffer; each of the three buffers must take
    /// min(RowCount, 100000) entries.
    /// </summary>
    private void ApplyIntFloatFloat(int[] first, float[] second, float[] result)
    {
      bool hasSelection = this.RowSelection != null;
      // Example where the column length matches the range but the start does not: StartPosition
      // 200, Length 50, Count 50 gives offset 0. Direct reads then start at position 0, not 200.
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      // RowCount is read again on every pass, so the loop bound is evaluated fresh before each
      // block.
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Float-result hook. It is empty here and receives the block's valid count.
    /// </summary>
    internal virtual void Combine(int[] first, float[] second, float[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for int and float inputs with a Decimal result buffer, which is written to
    /// OutputColumn once per block.
    /// </summary>
    private void ApplyIntFloatDecimal(int[] first, float[] second, Decimal[] result)
    {
      bool hasSelection = this.RowSelection != null;
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      // Example: a 300-row selection, with the second column's Count 300 and the first's Count
      // 5000. The second column is read by position from ctIndex, and the first goes through
      // RowSelection.
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        // Called once per block, so a run of 250000 rows calls it three times, with counts 100000,
        // 100000 and 50000.
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Decimal-result hook for int and float inputs. It does nothing in this class.
    /// </summary>
    internal virtual void Combine(int[] first, float[] second, Decimal[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for an int column and a Decimal column producing a long output; the Decimal
    /// buffer is filled by the second input's reads.
    /// </summary>
    private void ApplyIntDecimalLong(int[] first, Decimal[] second, long[] result)
    {
      bool hasSelection = this.RowSelection != null;
      // Under a selection this is 0 even when the column is longer than the range, since selection
      // reads do not use the offset. A directly read column under a selection starts at position
      // ctIndex.
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      // If cancellation is seen before the first pass, no block is read and OutputColumn is not
      // written.
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Long-result hook for int and Decimal inputs. It is empty here.
    /// </summary>
    internal virtual void Combine(int[] first, Decimal[] second, long[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for int and Decimal inputs with an int result buffer; same sizing and read-mode
    /// rules as the other Apply methods.
    /// </summary>
    private void ApplyIntDecimalInt(int[] first, Decimal[] second, int[] result)
    {
      bool hasSelection = this.RowSelection != null;
      // Example where both columns are longer than the range: StartPosition 1000, Length 2000, and
      // both Counts 10000 give both offsets 1000. Block rows 0 to 1999 then come from positions
      // 1000 to 2999 of each column.
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        // The result buffer is overwritten in place. The caller's array therefore holds the last
        // block's values after the method returns.
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Int-result hook for int and Decimal inputs. It does nothing in this class.
    /// </summary>
    internal virtual void Combine(int[] first, Decimal[] second, int[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for int and Decimal inputs with a short result buffer.
    /// </summary>
    private void ApplyIntDecimalShort(int[] first, Decimal[] second, short[] result)
    {
      bool hasSelection = this.RowSelection != null;
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      // Compared separately from the first column, because the two inputs may differ in length
      // under the same selection.
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        // RowCount 123456 gives blocks of 100000 and then 23456. The last block's size is the
        // remainder left after the full blocks.
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Short-result hook for int and Decimal inputs. It is empty here.
    /// </summary>
    internal virtual void Combine(int[] first, Decimal[] second, short[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for int and Decimal inputs with an sbyte result buffer.
    /// </summary>
    private void ApplyIntDecimalSByte(int[] first, Decimal[] second, sbyte[] result)
    {
      bool hasSelection = this.RowSelection != null;
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      // When a selection exists and the Counts differ, the selection read receives ctIndex as the
      // position within the selection. No offset is added, because offsets are zero whenever a
      // selection is present.
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        this.Combine(first, second, result, blockSize);
        // Writing happens before ctIndex advances, so each block lands at its own start position
        // in the output.
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Sbyte-result hook for int and Decimal inputs. It does nothing in this class.
    /// </summary>
    internal virtual void Combine(int[] first, Decimal[] second, sbyte[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for int and Decimal inputs with a byte result buffer.
    /// </summary>
    private void ApplyIntDecimalByte(int[] first, Decimal[] second, byte[] result)
    {
      bool hasSelection = this.RowSelection != null;
      // Same rule as the other offset lines. Count 1000 against a range Length of 1000 gives 0,
      // and any other Count without a selection gives StartPosition.
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      // A cancellation raised during a block takes effect only at the next check, after that block
      // has been written.
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Byte-result hook for int and Decimal inputs. It is empty here.
    /// </summary>
    internal virtual void Combine(int[] first, Decimal[] second, byte[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for int and Decimal inputs with a char result buffer.
    /// </summary>
    private void ApplyIntDecimalChar(int[] first, Decimal[] second, char[] result)
    {
      bool hasSelection = this.RowSelection != null;
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      // Without a selection this is true regardless of the column's length, so the column is read
      // by position plus its offset.
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        // Combine runs after both reads for the block, and before the write that sends this
        // block's result buffer to OutputColumn.
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Char-result hook for int and Decimal inputs. It does nothing in this class.
    /// </summary>
    internal virtual void Combine(int[] first, Decimal[] second, char[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for int and Decimal inputs with a double result buffer.
    /// </summary>
    private void ApplyIntDecimalDouble(int[] first, Decimal[] second, double[] result)
    {
      bool hasSelection = this.RowSelection != null;
      // The comparison against SourceRange.Length is skipped when a selection exists, because the
      // left operand of || already decides the result.
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        // The 100000 cap bounds how many rows are read per ReadArray call, independent of the
        // total RowCount.
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Double-result hook for int and Decimal inputs. It is empty here.
    /// </summary>
    internal virtual void Combine(int[] first, Decimal[] second, double[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for int and Decimal inputs with a float result buffer.
    /// </summary>
    private void ApplyIntDecimalFloat(int[] first, Decimal[] second, float[] result)
    {
      bool hasSelection = this.RowSelection != null;
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      // Example: with no selection, the second column is read directly even if its Count differs
      // from RowCount. Which positions are read is governed only by the offset.
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        // count is blockSize, so Combine sees the valid length of the current block rather than
        // the buffer's full capacity.
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Float-result hook for int and Decimal inputs. It does nothing in this class.
    /// </summary>
    internal virtual void Combine(int[] first, Decimal[] second, float[] result, int count)
    {
    }

    /// <summary>
    /// Block loop where the second input and the result are both Decimal, held in separate buffers.
    /// </summary>
    private void ApplyIntDecimalDecimal(int[] first, Decimal[] second, Decimal[] result)
    {
      bool hasSelection = this.RowSelection != null;
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      // The two direct flags are computed once before the loop, so each column keeps one read mode
      // for the whole run.
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        // The second input and the result are distinct arrays here, so the result buffer is filled
        // independently of the inputs read for this block.
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Decimal-result hook for int and Decimal inputs. It is empty here.
    /// </summary>
    internal virtual void Combine(int[] first, Decimal[] second, Decimal[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for a short column and a long column producing a long output, following the same
    /// read-mode and offset rules.
    /// </summary>
    private void ApplyShortLongLong(short[] first, long[] second, long[] result)
    {
      bool hasSelection = this.RowSelection != null;
      // Example: StartPosition 0, Length 400, Count 800 gives offset 0, because StartPosition is 0
      // even though the lengths differ.
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        // Each pass hands Combine buffers that hold up to 100000 entries of the current block.
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Long-result hook for short and long inputs. It does nothing in this class.
    /// </summary>
    internal virtual void Combine(short[] first, long[] second, long[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for short and long inputs with an int result buffer.
    /// </summary>
    private void ApplyShortLongInt(short[] first, long[] second, int[] result)
    {
      bool hasSelection = this.RowSelection != null;
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      // Example: a 1000-row selection where the second column's Count is 999 reads through
      // RowSelection. An exact match of Counts is needed for direct reads.
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        // Only these blockSize entries are written back by the next line, whatever the buffer's
        // length.
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Int-result hook for short and long inputs. It is empty here.
    /// </summary>
    internal virtual void Combine(short[] first, long[] second, int[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for short and long inputs with a short result buffer.
    /// </summary>
    private void ApplyShortLongShort(short[] first, long[] second, short[] result)
    {
      bool hasSelection = this.RowSelection != null;
      // Offsets are fixed before the loop and added to each block start, so a run over
      // StartPosition 300 reads positions 300 onward block after block.
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        // Because inputs and result are refilled each block, no values carry from one block's
        // Combine call to the next through these arguments, except what remains past blockSize.
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Short-result hook for short and long inputs. It does nothing in this class.
    /// </summary>
    internal virtual void Combine(short[] first, long[] second, short[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for short and long inputs with an sbyte result buffer.
    /// </summary>
    private void ApplyShortLongSByte(short[] first, long[] second, sbyte[] result)
    {
      bool hasSelection = this.RowSelection != null;
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      // True with no selection, or when the second column holds exactly one value per selected
      // row.
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        this.Combine(first, second, result, blockSize);
        // The output write position ignores SourceRange. Output row 0 corresponds to the first row
        // of the range or selection.
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Sbyte-result hook for short and long inputs. It is empty here.
    /// </summary>
    internal virtual void Combine(short[] first, long[] second, sbyte[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for short and long inputs with a byte result buffer.
    /// </summary>
    private void ApplyShortLongByte(short[] first, long[] second, byte[] result)
    {
      bool hasSelection = this.RowSelection != null;
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        // At ctIndex 200000 with RowCount 250000, this gives 50000, which is less than the cap.
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Byte-result hook for short and long inputs. It does nothing in this class.
    /// </summary>
    internal virtual void Combine(short[] first, long[] second, byte[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for short and long inputs with a char result buffer.
    /// </summary>
    private void ApplyShortLongChar(short[] first, long[] second, char[] result)
    {
      bool hasSelection = this.RowSelection != null;
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      // The first column is checked alone. It may be read directly while the second, with a
      // different Count, goes through RowSelection.
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        // Combine may only assume the first blockSize entries of each buffer come from this block.
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Char-result hook for short and long inputs. It is empty here.
    /// </summary>
    internal virtual void Combine(short[] first, long[] second, char[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for short and long inputs with a double result buffer.
    /// </summary>
    private void ApplyShortLongDouble(short[] first, long[] second, double[] result)
    {
      bool hasSelection = this.RowSelection != null;
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        // The min takes the smaller of the rows left and the cap, so the loop never reads past
        // RowCount.
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Double-result hook for short and long inputs. It does nothing in this class.
    /// </summary>
    internal virtual void Combine(short[] first, long[] second, double[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for short and long inputs with a float result buffer.
    /// </summary>
    private void ApplyShortLongFloat(short[] first, long[] second, float[] result)
    {
      bool hasSelection = this.RowSelection != null;
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        // One Combine call per block. When RowCount is at most 100000, the run is a single call
        // with count equal to RowCount.
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Float-result hook for short and long inputs. It is empty here.
    /// </summary>
    internal virtual void Combine(short[] first, long[] second, float[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for short and long inputs with a Decimal result buffer.
    /// </summary>
    private void ApplyShortLongDecimal(short[] first, long[] second, Decimal[] result)
    {
      bool hasSelection = this.RowSelection != null;
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      // The loop condition checks rows first, so a finished run exits without reading IsCanceled
      // again.
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Decimal-result hook for short and long inputs. It does nothing in this class.
    /// </summary>
    internal virtual void Combine(short[] first, long[] second, Decimal[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for a short column and an int column producing a long output.
    /// </summary>
    private void ApplyShortIntLong(short[] first, int[] second, long[] result)
    {
      bool hasSelection = this.RowSelection != null;
      // The first column's offset is 0 when its Count equals the range length, such as Count 750
      // against Length 750. Otherwise, without a selection, it is StartPosition.
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        // Inputs are read for the whole block before Combine, so Combine works on complete short
        // and int buffers rather than partial ones.
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Long-result hook for short and int inputs. It is empty here.
    /// </summary>
    internal virtual void Combine(short[] first, int[] second, long[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for short and int inputs with an int result buffer.
    /// </summary>
    private void ApplyShortIntInt(short[] first, int[] second, int[] result)
    {
      bool hasSelection = this.RowSelection != null;
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      // Under a selection, a second column whose Count equals the selection length is read at
      // ctIndex directly. A shorter or longer one goes through RowSelection.
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Int-result hook for short and int inputs. It does nothing in this class.
    /// </summary>
    internal virtual void Combine(short[] first, int[] second, int[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for short and int inputs with a short result buffer.
    /// </summary>
    private void ApplyShortIntShort(short[] first, int[] second, short[] result)
    {
      bool hasSelection = this.RowSelection != null;
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        // RowCount 200000 splits into two full blocks of 100000, with no remainder block.
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Short-result hook for short and int inputs. It is empty here.
    /// </summary>
    internal virtual void Combine(short[] first, int[] second, short[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for short and int inputs with an sbyte result buffer.
    /// </summary>
    private void ApplyShortIntSByte(short[] first, int[] second, sbyte[] result)
    {
      bool hasSelection = this.RowSelection != null;
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        this.Combine(first, second, result, blockSize);
        // Writes blockSize entries at ctIndex. After all blocks, output rows 0 to RowCount-1 have
        // each been written once unless cancellation stopped the loop.
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Sbyte-result hook for short and int inputs. It does nothing in this class.
    /// </summary>
    internal virtual void Combine(short[] first, int[] second, sbyte[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for short and int inputs with a byte result buffer.
    /// </summary>
    private void ApplyShortIntByte(short[] first, int[] second, byte[] result)
    {
      bool hasSelection = this.RowSelection != null;
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      // With a selection, the second column's offset is 0 whether it is read directly or through
      // RowSelection.
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Byte-result hook for short and int inputs. It is empty here.
    /// </summary>
    internal virtual void Combine(short[] first, int[] second, byte[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for short and int inputs with a char result buffer.
    /// </summary>
    private void ApplyShortIntChar(short[] first, int[] second, char[] result)
    {
      bool hasSelection = this.RowSelection != null;
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        // Runs once per block, between the two reads and the write of the same block.
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Char-result hook for short and int inputs. It does nothing in this class.
    /// </summary>
    internal virtual void Combine(short[] first, int[] second, char[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for short and int inputs with a double result buffer.
    /// </summary>
    private void ApplyShortIntDouble(short[] first, int[] second, double[] result)
    {
      bool hasSelection = this.RowSelection != null;
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      // A run canceled after its first block leaves output rows 0 to 99999 written and the rest
      // unwritten.
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Double-result hook for short and int inputs. It is empty here.
    /// </summary>
    internal virtual void Combine(short[] first, int[] second, double[] result, int count)
    {
    }

    /// <summary>
    /// Block loop for short and int inputs with a float result buffer; the three buffers must each
    /// take a full block.
    /// </summary>
    private void ApplyShortIntFloat(short[] first, int[] second, float[] result)
    {
      bool hasSelection = this.RowSelection != null;
      long firstOffset = hasSelection || this.InputColumns[0].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      long secondOffset = hasSelection || this.InputColumns[1].Count == this.SourceRange.Length ? 0L : this.SourceRange.StartPosition;
      bool firstDirect = !hasSelection || this.InputColumns[0].Count == this.RowSelection.Count;
      bool secondDirect = !hasSelection || this.InputColumns[1].Count == this.RowSelection.Count;
      long ctIndex = 0L;
      while (ctIndex < this.RowCount && !this.IsCanceled)
      {
        int blockSize = (int) Math.Min(this.RowCount - ctIndex, 100000L);
        if (firstDirect)
          this.InputColumns[0].ReadArray(ctIndex + firstOffset, first, blockSize);
        else
          this.InputColumns[0].ReadArray(this.RowSelection, ctIndex, first, blockSize);
        if (secondDirect)
          this.InputColumns[1].ReadArray(ctIndex + secondOffset, second, blockSize);
        else
          this.InputColumns[1].ReadArray(this.RowSelection, ctIndex, second, blockSize);
        this.Combine(first, second, result, blockSize);
        this.OutputColumn.WriteArray(ctIndex, result, blockSize);
        // ctIndex reaches exactly RowCount on normal completion, since every block size is taken
        // from the remaining row count.
        ctIndex += (long) blockSize;
      }
    }

    /// <summary>
    /// Float-result hook for short and int inputs. It does nothing in this class, so without an
    /// override the float buffer is written unchanged.
    /// </summary>
    internal virtual void Combine(short[] first, int[] second, float[] result, int count)
    {
    }
}
