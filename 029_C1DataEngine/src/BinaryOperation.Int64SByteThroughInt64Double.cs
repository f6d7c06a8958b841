/*
 * Evaluates a two-input column operation in batches for a long left column paired with an sbyte,
 * byte, char or double right column, across several result element types. Each private process
 * overload reads up to 100000 values from _columns[0] and _columns[1] into buffers it is given,
 * then passes them to the matching virtual Op overload. It then writes the filled result buffer to
 * _resultColumn at the running result offset. Each column is read either sequentially, shifted by
 * _range.StartPosition when needed, or through the row ids in _filterOids, and the choice is made
 * per column. For every batch the order is read, read, Op, write; the base Op bodies are empty, so
 * the values written come from overrides.
 */
using System;

namespace C1.DataEngine
{
  /// <summary>
  /// Each type combination has one process method and one Op method. process is private, so the
  /// overload that runs depends on the array types passed by callers inside BinaryOperation.
  /// Derived operations supply the per-element work by overriding the matching Op.
  /// </summary>
  internal class BinaryOperation : BaseOperation
  {

    /// <summary>
    /// Fills _resultColumn positions 0 to _resLength-1 for a long left column, an sbyte right
    /// column and an sbyte result. col1, col2 and res are reused as batch buffers, so each must
    /// hold at least min(_resLength, 100000) elements. If _resLength is zero or negative, the loop
    /// body never runs and nothing is read or written.
    /// </summary>
    void process(long[] col1, sbyte[] col2, sbyte[] res)
    {
      // A non-null _filterOids switches to filtered mode, where the rows to read are chosen by id
      // rather than taken as one contiguous stretch.
      bool filter = _filterOids != null;
      // Without a filter, a column whose Count differs from _range.Length is read from
      // _range.StartPosition onward. A column already exactly as long as the range is read from 0.
      // Example: StartPosition 500 and Length 1000 with a 10000-row column give range1pos 500, but
      // a 1000-row column gives 0. In filtered mode the offset is always 0.
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      // Sequential reading is used when there is no filter, or when this column already has
      // exactly one value per filter id. Only otherwise is the column read through _filterOids, so
      // in one call the two columns can take different paths.
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      // resPos is both the result offset and the batch's index into the filtered or ranged input,
      // which keeps the input and output positions aligned.
      long resPos = 0;
      while (resPos < _resLength)
      {
        // Batches are capped at 100000 rows, so the cast to int cannot overflow. Example:
        // _resLength 250000 gives batches of 100000, 100000 and 50000, and resPos takes the values
        // 0, 100000 and 200000.
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          // Reads count values starting at the physical position resPos + range1pos into the start
          // of col1.
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          // Reads the values for filter ids resPos through resPos + count - 1, so the filter list
          // must have at least _resLength entries.
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        // Op runs after both reads and before the write; moving the write earlier would store the
        // previous batch's res contents.
        Op(col1, col2, res, count);
        // Only the first count entries of res are written. Leftover entries from a larger earlier
        // batch are ignored, and the result column starts at 0 whatever range offset the inputs
        // used.
        _resultColumn.WriteArray(resPos, res, count);
        // Advancing by count makes the loop end exactly at _resLength, with no overlap between
        // batches.
        resPos += count;
      }
    }

    /// <summary>
    /// Per-batch hook for long op sbyte giving sbyte. Only indices below count in each array belong
    /// to the current batch. The base body does nothing, so res keeps whatever it held before.
    /// </summary>
    internal virtual void Op(long[] col1, sbyte[] col2, sbyte[] res, int count)
    {
    }

    /// <summary>
    /// Same batch loop as the long/sbyte/sbyte case, but with a byte result. The two input reads
    /// must both finish before Op, because Op sees col1[i] and col2[i] as values from the same row.
    /// </summary>
    void process(long[] col1, sbyte[] col2, byte[] res)
    {
      // Filtered mode is decided once, before the loop, so _filterOids is expected to stay
      // unchanged for the whole run.
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        // Only the first count elements of res are meaningful here, because the buffer may be
        // larger than the final batch.
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Base hook for long and sbyte inputs with a byte result. It is empty, so an operation that
    /// does not override it writes the res buffer unchanged.
    /// </summary>
    internal virtual void Op(long[] col1, sbyte[] col2, byte[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and sbyte inputs with a char result. When neither column is read through
    /// the filter, both are read from offset resPos plus their own range offsets, which can differ
    /// from each other.
    /// </summary>
    void process(long[] col1, sbyte[] col2, char[] res)
    {
      bool filter = _filterOids != null;
      // Each column gets its own offset, so a range-length column and a full-length column can be
      // combined correctly in one pass.
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook called once per batch of up to 100000 rows for long op sbyte giving char. The base
    /// version is empty.
    /// </summary>
    internal virtual void Op(long[] col1, sbyte[] col2, char[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and sbyte inputs with a double result. Example: with a filter of 300
    /// ids, a 300-row left column is read sequentially, while a longer right column is read by id.
    /// </summary>
    void process(long[] col1, sbyte[] col2, double[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      // A Count equal to _filterOids.Count is taken to mean the column has already been reduced to
      // the filtered rows.
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op sbyte giving double. The result array has the same length as the input
    /// buffers the caller supplied, and only its first count entries are written out.
    /// </summary>
    internal virtual void Op(long[] col1, sbyte[] col2, double[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and sbyte inputs with a float result. Its structure matches the other
    /// overloads; only the buffer element types differ.
    /// </summary>
    void process(long[] col1, sbyte[] col2, float[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        // The same three buffers are passed to Op on every batch, so Op must overwrite
        // res[0..count) rather than accumulate into it.
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op sbyte giving float. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, sbyte[] col2, float[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and sbyte inputs with a decimal result. This is the last sbyte-right
    /// overload in this file.
    /// </summary>
    void process(long[] col1, sbyte[] col2, decimal[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        // For a result column of 100000 rows or fewer, this runs exactly once with count equal to
        // _resLength.
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op sbyte giving decimal. The base body is empty, so overrides provide the
    /// values.
    /// </summary>
    internal virtual void Op(long[] col1, sbyte[] col2, decimal[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for a long left column and a byte right column with a long result. It is the
    /// first of nine byte-right overloads, one per result element type.
    /// </summary>
    void process(long[] col1, byte[] col2, long[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          // For an unfiltered run, reads rows StartPosition + resPos onward when the left column
          // is longer than the range. Example: StartPosition 20 on the second batch reads from
          // 100020.
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        // col1 and col2 hold row-aligned values for this batch, and res receives the results at
        // the same indices.
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op byte giving long. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, byte[] col2, long[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and byte inputs with an int result. Reading, combining and writing
    /// happen in fixed 100000-row steps, so memory use depends on buffer size rather than on
    /// _resLength.
    /// </summary>
    void process(long[] col1, byte[] col2, int[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op byte giving int. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, byte[] col2, int[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and byte inputs with a short result. The buffers provided must be at
    /// least as long as the first batch.
    /// </summary>
    void process(long[] col1, byte[] col2, short[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op byte giving short. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, byte[] col2, short[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and byte inputs with an sbyte result.
    /// </summary>
    void process(long[] col1, byte[] col2, sbyte[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op byte giving sbyte. The base body is empty, so res is written unchanged
    /// unless it is overridden.
    /// </summary>
    internal virtual void Op(long[] col1, byte[] col2, sbyte[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and byte inputs with a byte result.
    /// </summary>
    void process(long[] col1, byte[] col2, byte[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op byte giving byte. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, byte[] col2, byte[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and byte inputs with a char result.
    /// </summary>
    void process(long[] col1, byte[] col2, char[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op byte giving char. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, byte[] col2, char[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and byte inputs with a double result.
    /// </summary>
    void process(long[] col1, byte[] col2, double[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op byte giving double. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, byte[] col2, double[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and byte inputs with a float result.
    /// </summary>
    void process(long[] col1, byte[] col2, float[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op byte giving float. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, byte[] col2, float[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and byte inputs with a decimal result. This is the last byte-right
    /// overload.
    /// </summary>
    void process(long[] col1, byte[] col2, decimal[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op byte giving decimal. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, byte[] col2, decimal[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for a long left column and a char right column with a long result. It is the
    /// first of nine char-right overloads.
    /// </summary>
    void process(long[] col1, char[] col2, long[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          // In this branch the left column is read by id: the filter entries at positions resPos
          // to resPos + count - 1 select the rows.
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op char giving long. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, char[] col2, long[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and char inputs with an int result.
    /// </summary>
    void process(long[] col1, char[] col2, int[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op char giving int. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, char[] col2, int[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and char inputs with a short result.
    /// </summary>
    void process(long[] col1, char[] col2, short[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op char giving short. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, char[] col2, short[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and char inputs with an sbyte result.
    /// </summary>
    void process(long[] col1, char[] col2, sbyte[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op char giving sbyte. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, char[] col2, sbyte[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and char inputs with a byte result.
    /// </summary>
    void process(long[] col1, char[] col2, byte[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op char giving byte. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, char[] col2, byte[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and char inputs with a char result.
    /// </summary>
    void process(long[] col1, char[] col2, char[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op char giving char. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, char[] col2, char[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and char inputs with a double result.
    /// </summary>
    void process(long[] col1, char[] col2, double[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op char giving double. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, char[] col2, double[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and char inputs with a float result.
    /// </summary>
    void process(long[] col1, char[] col2, float[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op char giving float. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, char[] col2, float[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and char inputs with a decimal result. This is the last char-right
    /// overload.
    /// </summary>
    void process(long[] col1, char[] col2, decimal[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op char giving decimal. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, char[] col2, decimal[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for a long left column and a double right column with a long result. It is the
    /// first of six double-right overloads, ending with a char result.
    /// </summary>
    void process(long[] col1, double[] col2, long[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          // With a filter, a double column whose Count differs from the number of filter ids is
          // read by id instead of sequentially.
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op double giving long. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, double[] col2, long[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and double inputs with an int result.
    /// </summary>
    void process(long[] col1, double[] col2, int[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op double giving int. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, double[] col2, int[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and double inputs with a short result.
    /// </summary>
    void process(long[] col1, double[] col2, short[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op double giving short. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, double[] col2, short[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and double inputs with an sbyte result.
    /// </summary>
    void process(long[] col1, double[] col2, sbyte[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op double giving sbyte. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, double[] col2, sbyte[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and double inputs with a byte result.
    /// </summary>
    void process(long[] col1, double[] col2, byte[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op double giving byte. The base body is empty.
    /// </summary>
    internal virtual void Op(long[] col1, double[] col2, byte[] res, int count)
    {
    }

    /// <summary>
    /// Batch loop for long and double inputs with a char result. This is the last overload in this
    /// file.
    /// </summary>
    void process(long[] col1, double[] col2, char[] res)
    {
      bool filter = _filterOids != null;
      long range1pos = !filter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
      long range2pos = !filter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
      bool col1ReadAll = !filter || _columns[0].Count == _filterOids.Count;
      bool col2ReadAll = !filter || _columns[1].Count == _filterOids.Count;
      long resPos = 0;
      while (resPos < _resLength)
      {
        int count = (int)Math.Min(_resLength - resPos, 100000L);
        if (col1ReadAll)
        {
          _columns[0].ReadArray(resPos + range1pos, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, resPos, col1, count);
        }
        if (col2ReadAll)
        {
          _columns[1].ReadArray(resPos + range2pos, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, resPos, col2, count);
        }
        // As in every overload, Op fills res for this batch before it is written to _resultColumn
        // at resPos.
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(resPos, res, count);
        resPos += count;
      }
    }

    /// <summary>
    /// Hook for long op double giving char. The base body is empty, so results come only from an
    /// override.
    /// </summary>
    internal virtual void Op(long[] col1, double[] col2, char[] res, int count)
    {
    }
  }
}
