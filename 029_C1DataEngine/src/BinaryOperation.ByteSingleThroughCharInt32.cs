/*
 * Evaluates a two-operand column expression in blocks. Each process overload reads matching slices
 * of the two source columns into typed buffers supplied by the caller, passes them to the Op
 * overload with the same parameter types, and writes the filled result buffer into the result
 * column at the same offset. The overloads cover byte paired with float or decimal, and char
 * paired with long or int, each combined with several result element types. Every overload reads
 * the inherited _columns, _range, _filterOids, _resLength and _resultColumn state, so that state
 * must be set before process runs. Op does nothing here; a derived operation overrides the
 * overload for its types to compute values.
 */
namespace C1.DataEngine
{
  using System;

  


  /// <summary>
  /// Operation on two columns: _columns[0] supplies the first operand and _columns[1] the second,
  /// and each process overload writes _resLength rows to _resultColumn.
  /// </summary>
  internal class BinaryOperation : BaseOperation
  {
    /// <summary>
    /// Computes byte by float into a short result. col1, col2 and res are scratch buffers reused
    /// for every block, so each must hold at least min(_resLength, 100000) elements. After a read,
    /// only the first size entries of a buffer belong to the current block.
    /// </summary>
    private void process(byte[] col1, float[] col2, short[] res)
    {
      // A non-null oid list selects rows by row id rather than by a contiguous range, so the range
      // start is ignored in the offsets below.
      bool useOids = (_filterOids != null);
      // A column whose Count equals the range length already holds just the range and is read from
      // 0; otherwise reads are shifted by the range start. Example: StartPosition 10, Length 5,
      // Count 100 gives offset 10, so result rows 0..4 come from source rows 10..14.
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      // Column 1 gets its own offset, so one operand may already be sliced to the range while the
      // other is not.
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      // True with no filter, or when column 0 already has one entry per oid (Count equals
      // _filterOids.Count) and can be read in order from 0; false routes reads through the oid
      // list.
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      // Decided separately from column 0, so one operand can be gathered by oid while the other is
      // read in sequence.
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      // i is both the result row where the current block starts and the position in the oid list
      // that the gathering reads start from.
      long i = 0;
      // Blocks hold at most 100000 rows, so the cast to int cannot overflow. For example, a
      // _resLength of 250000 gives blocks of 100000, 100000 and 50000. A zero or negative
      // _resLength skips the loop, and nothing is read or written.
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        // A sequential read starts at i plus the offset chosen above. Otherwise the overload
        // taking _filterOids reads the rows listed from position i of the oid list.
        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        // Both operands are loaded for the same block before Op runs, so Op always sees aligned
        // rows.
        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        // Op must fill the first size entries of res before the write that follows, because the
        // write copies whatever res holds.
        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        // Advancing by size after the write keeps the result offsets contiguous, and the last
        // block ends exactly at _resLength.
        i += size;
      }
    }

    /// <summary>
    /// Element-wise hook for byte and float operands producing short. It handles only the first
    /// count entries, and the base body does nothing, so a derived operation overrides this
    /// overload to give it values.
    /// </summary>
    internal virtual void Op(byte[] col1, float[] col2, short[] res, int count)
    {
    }
    /// <summary>
    /// Same block loop as the other overloads, with a byte and float input and an sbyte result. res
    /// must be at least as long as the largest block, and the result column receives rows 0 to
    /// _resLength - 1 no matter which source rows were read.
    /// </summary>
    private void process(byte[] col1, float[] col2, sbyte[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      // With an oid filter and Count 300 against 300 oids, column 0 is treated as already filtered
      // and read from i; with Count 1000, its rows are gathered through the oids.
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        // Op receives the block length rather than the buffer length, because buffers can be
        // longer than the final short block.
        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Override point for the byte by float to sbyte calculation over count rows; the base body
    /// leaves res as it was.
    /// </summary>
    internal virtual void Op(byte[] col1, float[] col2, sbyte[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for byte and float operands written as a byte result column. The offsets and read
    /// modes are fixed once before the loop and stay the same for every block.
    /// </summary>
    private void process(byte[] col1, float[] col2, byte[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      // When there is no filter, this is always true, so the oid-gathering read is used only when
      // a filter is present and the sizes differ.
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        // The index passed to the sequential read is absolute within the column: block start plus
        // either 0 or the range start.
        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Per-row hook for byte and float to byte; the base does nothing, so the result column gets
    /// the values an override writes into res.
    /// </summary>
    internal virtual void Op(byte[] col1, float[] col2, byte[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for byte and float operands with a char result. It has the same preconditions as
    /// the other overloads: operands at _columns[0] and _columns[1], and buffers sized for a full
    /// block.
    /// </summary>
    private void process(byte[] col1, float[] col2, char[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      // Compares against the number of oids, not the range length, because a filter replaces the
      // range as the row selector.
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        // The same res buffer is reused for every block, so Op must set each of the count entries
        // it is given.
        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Byte and float to char hook over the first count elements; empty in the base.
    /// </summary>
    internal virtual void Op(byte[] col1, float[] col2, char[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for byte and float into a double result. The read and write offsets both use i,
    /// so a block starting at row 100000 writes result rows 100000 and up.
    /// </summary>
    private void process(byte[] col1, float[] col2, double[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      // A column with no filter or a matching oid count is read by position; any other column is
      // read by oid.
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        // Calculation step between the two reads and the write; this order is required because res
        // depends on both operand buffers.
        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Byte and float to double hook over count rows; the base leaves res unchanged.
    /// </summary>
    internal virtual void Op(byte[] col1, float[] col2, double[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for byte and float with a float result, processing _resLength rows in chunks of
    /// up to 100000.
    /// </summary>
    private void process(byte[] col1, float[] col2, float[] res)
    {
      bool useOids = (_filterOids != null);
      // The range start is applied only without a filter and only to a column that is longer or
      // shorter than the range.
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        // The loop ends when i reaches _resLength, which it always does exactly because the final
        // block is trimmed to the remaining rows.
        i += size;
      }
    }

    /// <summary>
    /// Byte and float to float hook for count elements; the base body does nothing.
    /// </summary>
    internal virtual void Op(byte[] col1, float[] col2, float[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for byte and float into a decimal result; col1 and col2 are filled from the two
    /// operand columns on each pass before Op.
    /// </summary>
    private void process(byte[] col1, float[] col2, decimal[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        // Column 1 is read with its own mode and offset, which can differ from column 0.
        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Byte and float to decimal hook; an override fills the first count entries of res.
    /// </summary>
    internal virtual void Op(byte[] col1, float[] col2, decimal[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for byte and decimal operands with a long result. It reads, computes and writes
    /// one block at a time, so memory use is set by the buffer sizes, not by _resLength.
    /// </summary>
    private void process(byte[] col1, decimal[] col2, long[] res)
    {
      bool useOids = (_filterOids != null);
      // With no filter and column Count 50 against a range of Length 50 starting at 200, reads
      // start at 0, because the column is treated as holding only the range.
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        // Op gets both operand blocks and the block length; it must not use entries at or beyond
        // count.
        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Byte and decimal to long hook over count rows; the base does nothing.
    /// </summary>
    internal virtual void Op(byte[] col1, decimal[] col2, long[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for byte and decimal into an int result, using the shared offset and read-mode
    /// rules.
    /// </summary>
    private void process(byte[] col1, decimal[] col2, int[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        // Gathered reads take _filterOids and the oid-list position i instead of a column offset,
        // so startInd is 0 whenever a filter exists.
        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Byte and decimal to int hook; left empty in the base.
    /// </summary>
    internal virtual void Op(byte[] col1, decimal[] col2, int[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for byte and decimal into a short result. Its offsets and read modes follow the
    /// same rules as every other overload.
    /// </summary>
    private void process(byte[] col1, decimal[] col2, short[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      // A column of 40 rows with 40 oids is read directly, and one of 500 rows with 40 oids is
      // read through the oids.
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        // i moves past the block just written; the next block's reads and write both start at the
        // new i.
        i += size;
      }
    }

    /// <summary>
    /// Byte and decimal to short hook for count elements; empty in the base.
    /// </summary>
    internal virtual void Op(byte[] col1, decimal[] col2, short[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for byte and decimal with an sbyte result; the two operand reads always happen
    /// before Op for each block.
    /// </summary>
    private void process(byte[] col1, decimal[] col2, sbyte[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        // Results of this block exist only in res until the following write, so nothing else may
        // reuse res between Op and the write.
        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Byte and decimal to sbyte hook; the base leaves res untouched.
    /// </summary>
    internal virtual void Op(byte[] col1, decimal[] col2, sbyte[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for byte and decimal into a byte result column.
    /// </summary>
    private void process(byte[] col1, decimal[] col2, byte[] res)
    {
      bool useOids = (_filterOids != null);
      // The offset comes from _range.StartPosition only when there is no filter and the column
      // length differs from _range.Length.
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Byte and decimal to byte hook over count elements; empty in the base.
    /// </summary>
    internal virtual void Op(byte[] col1, decimal[] col2, byte[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for byte and decimal operands producing a char result column.
    /// </summary>
    private void process(byte[] col1, decimal[] col2, char[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        // Reading column 1 uses the same block position i as column 0, so entry k of both buffers
        // belongs to result row i + k.
        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Byte and decimal to char hook; an override defines the per-row value.
    /// </summary>
    internal virtual void Op(byte[] col1, decimal[] col2, char[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for byte and decimal into a double result, in chunks of at most 100000 rows.
    /// </summary>
    private void process(byte[] col1, decimal[] col2, double[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        // Computed values for rows i to i + size - 1 land in res indices 0 to size - 1.
        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Byte and decimal to double hook over count rows; empty in the base.
    /// </summary>
    internal virtual void Op(byte[] col1, decimal[] col2, double[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for byte and decimal with a float result, following the same read, compute and
    /// write order.
    /// </summary>
    private void process(byte[] col1, decimal[] col2, float[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      // No filter makes this true by short-circuit, so _filterOids.Count is only read when the
      // list exists.
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Byte and decimal to float hook; the base body does nothing.
    /// </summary>
    internal virtual void Op(byte[] col1, decimal[] col2, float[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for byte and decimal into a decimal result column.
    /// </summary>
    private void process(byte[] col1, decimal[] col2, decimal[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        // Once i reaches _resLength, every result row from 0 up has been written exactly once.
        i += size;
      }
    }

    /// <summary>
    /// Byte and decimal to decimal hook over count entries; empty in the base.
    /// </summary>
    internal virtual void Op(byte[] col1, decimal[] col2, decimal[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for char and long operands with a long result. Buffers are reused across blocks,
    /// and the operand columns are fixed at indices 0 and 1 of _columns.
    /// </summary>
    private void process(char[] col1, long[] col2, long[] res)
    {
      bool useOids = (_filterOids != null);
      // Example without a filter: range StartPosition 0 gives offset 0 whether or not the column
      // matches the range length.
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        // The long result can be computed from the char and long blocks only after both reads for
        // this block finish.
        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Char and long to long hook for the first count elements; empty in the base.
    /// </summary>
    internal virtual void Op(char[] col1, long[] col2, long[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for char and long into an int result column.
    /// </summary>
    private void process(char[] col1, long[] col2, int[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        // Sequential and gathered reads both fill col1 from index 0, so Op sees the same buffer
        // layout in either mode.
        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Char and long to int hook; the base leaves res unchanged.
    /// </summary>
    internal virtual void Op(char[] col1, long[] col2, int[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for char and long with a short result; read modes are chosen once, before the
    /// first block.
    /// </summary>
    private void process(char[] col1, long[] col2, short[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        // The step equals the block size, so with _resLength 100001 the second and last block has
        // one row.
        i += size;
      }
    }

    /// <summary>
    /// Char and long to short hook over count rows; empty in the base.
    /// </summary>
    internal virtual void Op(char[] col1, long[] col2, short[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for char and long into an sbyte result.
    /// </summary>
    private void process(char[] col1, long[] col2, sbyte[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      // When this is false, each block reads column 0 through oid-list entries i to i + size - 1.
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Char and long to sbyte hook; an override fills res for count rows.
    /// </summary>
    internal virtual void Op(char[] col1, long[] col2, sbyte[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for char and long with a byte result column.
    /// </summary>
    private void process(char[] col1, long[] col2, byte[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        // The write uses the same size as the reads, so res beyond size is never persisted for
        // this block.
        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Char and long to byte hook; empty in the base.
    /// </summary>
    internal virtual void Op(char[] col1, long[] col2, byte[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for char and long into a char result column.
    /// </summary>
    private void process(char[] col1, long[] col2, char[] res)
    {
      bool useOids = (_filterOids != null);
      // For a filter, the offset is 0 regardless of column length, because position comes from the
      // oid list or from i directly.
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Char and long to char hook over count elements; the base body does nothing.
    /// </summary>
    internal virtual void Op(char[] col1, long[] col2, char[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for char and long operands producing a double result.
    /// </summary>
    private void process(char[] col1, long[] col2, double[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        // Op is the only step that changes res; the reads change only col1 and col2.
        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Char and long to double hook; empty in the base.
    /// </summary>
    internal virtual void Op(char[] col1, long[] col2, double[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for char and long with a float result, in blocks of at most 100000 rows.
    /// </summary>
    private void process(char[] col1, long[] col2, float[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      // The check is against the oid count, so a column already reduced to the filtered rows skips
      // the gather.
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Char and long to float hook over count rows; left empty in the base.
    /// </summary>
    internal virtual void Op(char[] col1, long[] col2, float[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for char and long into a decimal result column.
    /// </summary>
    private void process(char[] col1, long[] col2, decimal[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        // Aligned operand blocks go to the overload matching char, long and decimal.
        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Char and long to decimal hook; an override supplies the values.
    /// </summary>
    internal virtual void Op(char[] col1, long[] col2, decimal[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for char and int operands with a long result, using the same offset and filter
    /// rules as the other overloads.
    /// </summary>
    private void process(char[] col1, int[] col2, long[] res)
    {
      bool useOids = (_filterOids != null);
      // With no filter, Count 10 against a range of Length 3 starting at 7 reads column 0 from row
      // 7.
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Char and int to long hook over count entries; empty in the base.
    /// </summary>
    internal virtual void Op(char[] col1, int[] col2, long[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for char and int into an int result column.
    /// </summary>
    private void process(char[] col1, int[] col2, int[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        // Column 1 is read right after column 0 and before the calculation, so both buffers cover
        // result rows i to i + size - 1.
        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Char and int to int hook; the base leaves res unchanged.
    /// </summary>
    internal virtual void Op(char[] col1, int[] col2, int[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for char and int with a short result.
    /// </summary>
    private void process(char[] col1, int[] col2, short[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        // The block just written is never revisited; the next pass overwrites the buffers with the
        // following rows.
        i += size;
      }
    }

    /// <summary>
    /// Char and int to short hook for count elements; empty in the base.
    /// </summary>
    internal virtual void Op(char[] col1, int[] col2, short[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for char and int into an sbyte result column.
    /// </summary>
    private void process(char[] col1, int[] col2, sbyte[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      // Without a filter, this stays true and the oid list is never consulted.
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Char and int to sbyte hook; an override computes each of the count rows.
    /// </summary>
    internal virtual void Op(char[] col1, int[] col2, sbyte[] res, int count)
    {
    }
    /// <summary>
    /// Block loop for char and int producing a byte result, with the same buffer-size precondition
    /// of at least one full block.
    /// </summary>
    private void process(char[] col1, int[] col2, byte[] res)
    {
      bool useOids = (_filterOids != null);
      long startInd1 = useOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long startInd2 = useOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      bool sameSize1 = !useOids || _columns[0].Count == _filterOids.Count;
      bool sameSize2 = !useOids || _columns[1].Count == _filterOids.Count;

      long i = 0;
      while (i < _resLength)
      {
        // reading by blocks
        int size = (int)Math.Min(_resLength - i, 100000L);

        if (sameSize1) _columns[0].ReadArray(i + startInd1, col1, size);
        else _columns[0].ReadArray(_filterOids, i, col1, size);

        if (sameSize2) _columns[1].ReadArray(i + startInd2, col2, size);
        else _columns[1].ReadArray(_filterOids, i, col2, size);

        // The byte results of this block are produced here and persisted by the write that
        // follows.
        Op(col1, col2, res, size);

        // write results
        _resultColumn.WriteArray(i, res, size);

        i += size;
      }
    }

    /// <summary>
    /// Char and int to byte hook over count rows; the base body does nothing.
    /// </summary>
    internal virtual void Op(char[] col1, int[] col2, byte[] res, int count)
    {
    }
  }
}
