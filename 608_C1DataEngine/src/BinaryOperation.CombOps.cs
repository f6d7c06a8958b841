/*
 * Evaluates a two-operand column operation in chunks, one private process overload per combination
 * of operand and result element types. Each overload reads up to 100000 values from _columns[0]
 * into col1 and from _columns[1] into col2, passes them to the Op overload with the same
 * signature, and writes res into _resultColumn at the same result position. Before the loop, each
 * column separately chooses between reading by position and reading through _filterOids. Position
 * reads are shifted by _range.StartPosition when the column holds more rows than the range. The
 * loop stops between chunks once _cancelled is set, and chunks already written are kept. Every Op
 * overload here has an empty body, so any per-element computation must come from an override.
 */
using System;

namespace C1.DataEngine
{
  internal partial class BinaryOperation : BaseOperation
  {
    /// <summary>
    /// Reads int values from the first column and decimal values from the second, and produces
    /// short results. col1, col2 and res are reused for every chunk. Each must hold at least
    /// min(_resLength, 100000) elements, and only the first read entries matter on each pass.
    /// </summary>
    private void process(int[] col1, decimal[] col2, short[] res)
    {
      // A non-null _filterOids means rows are taken through the filter list. Both the offsets and
      // the read mode chosen below depend on this flag.
      bool filtered = this._filterOids != null;
      // Offset into column 0 for position reads. It is zero when filtering, or when the column
      // already holds exactly _range.Length rows; otherwise the range starts inside a larger
      // column. Example: StartPosition 500, Length 1000 and Count 5000 give offset 500, so result
      // row 0 reads column position 500.
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      // Column 1 applies the same rule on its own Count, so one operand can be sized to the range
      // while the other is a full column.
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      // Position reading is used when there is no filter, or when column 0 has exactly as many
      // rows as _filterOids. In that case filter index i and column position i line up. Example:
      // 300 filter ids with a 300-row column read in sequence from i, while a 10000-row column
      // goes through the filter list instead.
      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      // Column 1 makes the same choice from its own row count.
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      // i is the result row where the current chunk starts. _cancelled is checked before each
      // chunk, so cancellation takes effect between chunks, not inside one. With _resLength 0
      // nothing is read, computed or written.
      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        // The chunk is capped at 100000, so the cast to int cannot overflow. Example: _resLength
        // 250000 gives chunks of 100000, 100000 and 50000, starting at i = 0, 100000 and 200000.
        int read = (int)Math.Min(this._resLength - i, 100000L);

        // A position read starts at i plus this column's offset. The other branch passes the
        // filter list and i, so the column is read through _filterOids starting at filter index i.
        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        // After this read, both buffers hold values for result rows i through i + read - 1, each
        // column having used its own mode and offset.
        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        // Op gets the chunk length rather than the buffer length, because the final chunk is
        // usually shorter and the buffers keep values from the previous chunk past read.
        this.Op(col1, col2, res, read);
        // Results go to position i with no range offset. The result column is indexed from zero by
        // result row, unlike the source columns.
        this._resultColumn.WriteArray(i, res, read);

        // i advances only after the write, so every chunk is computed and stored before the next
        // cancellation check.
        i += read;
      }
    }

    /// <summary>
    /// Per-chunk hook for int and decimal operands with short results. It is expected to fill
    /// res[0..count), since process writes exactly those entries. The body here does nothing, so
    /// without an override the written chunk is whatever res already held.
    /// </summary>
    internal virtual void Op(int[] col1, decimal[] col2, short[] res, int count)
    {
    }

    /// <summary>
    /// Same chunked flow for int and decimal operands with sbyte results. Overload resolution on
    /// the three buffer array types selects this version.
    /// </summary>
    private void process(int[] col1, decimal[] col2, sbyte[] res)
    {
      bool filtered = this._filterOids != null;
      // When column 0 has exactly _range.Length rows, the offset is 0 even if StartPosition is,
      // say, 500. Its position 0 is read for result row 0.
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for int and decimal operands with sbyte results. count equals the chunk just read and
    /// is never above 100000.
    /// </summary>
    internal virtual void Op(int[] col1, decimal[] col2, sbyte[] res, int count)
    {
    }

    /// <summary>
    /// Chunked int and decimal evaluation that produces byte results.
    /// </summary>
    private void process(int[] col1, decimal[] col2, byte[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      // When a filter is present, offset1 was already forced to 0, so the position branch reads
      // column 0 starting directly at i.
      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for int and decimal operands with byte results. Only the first count entries of each
    /// array belong to the current chunk.
    /// </summary>
    internal virtual void Op(int[] col1, decimal[] col2, byte[] res, int count)
    {
    }

    /// <summary>
    /// Chunked int and decimal evaluation that produces char results.
    /// </summary>
    private void process(int[] col1, decimal[] col2, char[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      // On cancellation the loop simply ends and the method returns normally. Only _cancelled
      // shows that _resultColumn may be partly filled.
      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for int and decimal operands with char results. It receives the same buffers on every
    /// call, refilled by process before each one.
    /// </summary>
    internal virtual void Op(int[] col1, decimal[] col2, char[] res, int count)
    {
    }

    /// <summary>
    /// Chunked int and decimal evaluation that produces double results.
    /// </summary>
    private void process(int[] col1, decimal[] col2, double[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        // Final-chunk example: _resLength 100001 gives one chunk of 100000, then a chunk of 1
        // starting at i = 100000.
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for int and decimal operands with double results. It is called once per chunk, in
    /// ascending order of i.
    /// </summary>
    internal virtual void Op(int[] col1, decimal[] col2, double[] res, int count)
    {
    }

    /// <summary>
    /// Chunked int and decimal evaluation that produces float results.
    /// </summary>
    private void process(int[] col1, decimal[] col2, float[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      // The two columns can use different modes. With 300 filter ids, a 300-row column 1 is read
      // in sequence while a 5000-row column 0 is read through the filter list.
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for int and decimal operands with float results. col1 and col2 hold aligned values for
    /// the same result rows.
    /// </summary>
    internal virtual void Op(int[] col1, decimal[] col2, float[] res, int count)
    {
    }

    /// <summary>
    /// Chunked int and decimal evaluation in which the result has the same decimal type as the
    /// second operand.
    /// </summary>
    private void process(int[] col1, decimal[] col2, decimal[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        // The chunk is written only after both reads and Op complete. An exception from any of
        // them leaves this chunk unwritten, while earlier chunks stay in _resultColumn.
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for int and decimal operands with decimal results. It is called only when read is at
    /// least 1, because the loop does not run once i reaches _resLength.
    /// </summary>
    internal virtual void Op(int[] col1, decimal[] col2, decimal[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of short and long operands that produces long results.
    /// </summary>
    private void process(short[] col1, long[] col2, long[] res)
    {
      bool filtered = this._filterOids != null;
      // If the range starts at position 0, this offset is 0 on both branches of the condition. The
      // choice only changes reads when StartPosition is greater than zero.
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for short and long operands with long results. res must have room for at least count
    /// entries.
    /// </summary>
    internal virtual void Op(short[] col1, long[] col2, long[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of short and long operands that produces int results.
    /// </summary>
    private void process(short[] col1, long[] col2, int[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        // Reads never pass _resLength: _resLength - i is the number of rows left, and the chunk
        // takes the smaller of that and 100000.
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        // Because i starts at 0 and grows by read, the result positions written over the whole
        // loop cover 0 through _resLength - 1 in order when nothing is cancelled.
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for short and long operands with int results. The write of res happens immediately
    /// after this returns.
    /// </summary>
    internal virtual void Op(short[] col1, long[] col2, int[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of short and long operands that produces short results.
    /// </summary>
    private void process(short[] col1, long[] col2, short[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for short and long operands with short results. Entries of res beyond count are not
    /// written by process.
    /// </summary>
    internal virtual void Op(short[] col1, long[] col2, short[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of short and long operands that produces sbyte results.
    /// </summary>
    private void process(short[] col1, long[] col2, sbyte[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      // Column 1 takes the filtered path only when a filter exists and its Count differs from
      // _filterOids.Count. Unfiltered columns always use the position branch.
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for short and long operands with sbyte results. It is invoked between the two reads and
    /// the result write of each chunk.
    /// </summary>
    internal virtual void Op(short[] col1, long[] col2, sbyte[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of short and long operands that produces byte results.
    /// </summary>
    private void process(short[] col1, long[] col2, byte[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        // With a filter, result row i corresponds to filter index i. The position branch depends
        // on this, because a column sized to the filter list is already in filter order.
        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for short and long operands with byte results. Values at index k of col1 and col2
    /// belong to result row i + k.
    /// </summary>
    internal virtual void Op(short[] col1, long[] col2, byte[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of short and long operands that produces char results.
    /// </summary>
    private void process(short[] col1, long[] col2, char[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        // Two-chunk example: _resLength 150000 reads 100000 at i = 0, then 50000 at i = 100000.
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for short and long operands with char results. count equals the value used for the
    /// matching WriteArray.
    /// </summary>
    internal virtual void Op(short[] col1, long[] col2, char[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of short and long operands that produces double results.
    /// </summary>
    private void process(short[] col1, long[] col2, double[] res)
    {
      // The filter test happens once before the loop. Swapping _filterOids during the loop would
      // not change the chosen offsets or modes.
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for short and long operands with double results. Buffers passed in are not reallocated
    /// between chunks.
    /// </summary>
    internal virtual void Op(short[] col1, long[] col2, double[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of short and long operands that produces float results.
    /// </summary>
    private void process(short[] col1, long[] col2, float[] res)
    {
      bool filtered = this._filterOids != null;
      // Example for column 0 unfiltered with Count 8000, range StartPosition 2000 and Length 3000:
      // offset 2000, so the second chunk, at i = 100000, would read from position 102000.
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for short and long operands with float results. A chunk is one call, so work here is
    /// batched over up to 100000 rows.
    /// </summary>
    internal virtual void Op(short[] col1, long[] col2, float[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of short and long operands that produces decimal results.
    /// </summary>
    private void process(short[] col1, long[] col2, decimal[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        // Op runs only after both columns have been read for this chunk, so an override can
        // combine col1[k] and col2[k] directly.
        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for short and long operands with decimal results. The body here leaves res unchanged.
    /// </summary>
    internal virtual void Op(short[] col1, long[] col2, decimal[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of short and int operands that produces long results.
    /// </summary>
    private void process(short[] col1, int[] col2, long[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      // When filtered, column 0 counts as already filtered only if its Count equals the number of
      // filter ids exactly. Any other Count routes the read through the filter list.
      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for short and int operands with long results. count is at least 1 and at most 100000.
    /// </summary>
    internal virtual void Op(short[] col1, int[] col2, long[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of short and int operands that produces int results.
    /// </summary>
    private void process(short[] col1, int[] col2, int[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        // Casting back to int is done after Math.Min on long values, so a _resLength above
        // int.MaxValue still yields a chunk of at most 100000.
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for short and int operands with int results. Each call covers result rows i to i +
    /// count - 1 of the enclosing loop.
    /// </summary>
    internal virtual void Op(short[] col1, int[] col2, int[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of short and int operands that produces short results.
    /// </summary>
    private void process(short[] col1, int[] col2, short[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        // WriteArray uses the same count as the reads, so the number of result rows written equals
        // the number of source rows consumed.
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for short and int operands with short results. Any values it leaves in res past count
    /// are ignored by the write.
    /// </summary>
    internal virtual void Op(short[] col1, int[] col2, short[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of short and int operands that produces sbyte results.
    /// </summary>
    private void process(short[] col1, int[] col2, sbyte[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        // Example for a range-sized, unfiltered column 0 with Count equal to _range.Length:
        // useRange1 is true and offset1 is 0, so the column is read from i directly.
        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for short and int operands with sbyte results. It is invoked once for each chunk that
    /// is not skipped by cancellation.
    /// </summary>
    internal virtual void Op(short[] col1, int[] col2, sbyte[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of short and int operands that produces byte results.
    /// </summary>
    private void process(short[] col1, int[] col2, byte[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        // Each pass reads a chunk of 100000 rows except the last, whose size is the remainder of
        // _resLength divided by 100000 when that remainder is not zero.
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for short and int operands with byte results. The buffers hold only this chunk's
    /// values.
    /// </summary>
    internal virtual void Op(short[] col1, int[] col2, byte[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of short and int operands that produces char results.
    /// </summary>
    private void process(short[] col1, int[] col2, char[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        // The result column receives chunks in ascending order of i. A later chunk never
        // overwrites an earlier one because the positions do not overlap.
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for short and int operands with char results. res is the same array on every call in
    /// one process run.
    /// </summary>
    internal virtual void Op(short[] col1, int[] col2, char[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of short and int operands that produces double results.
    /// </summary>
    private void process(short[] col1, int[] col2, double[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      // The filter decision for column 1 is independent of column 0. A filtered run can read
      // column 1 by position while column 0 uses the filter list, or the other way round.
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for short and int operands with double results. The base version does no work.
    /// </summary>
    internal virtual void Op(short[] col1, int[] col2, double[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of short and int operands that produces float results.
    /// </summary>
    private void process(short[] col1, int[] col2, float[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        // If _cancelled is set during this chunk, the chunk still completes and is written. The
        // loop test only stops the next one.
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for short and int operands with float results. col2 holds int values read from
    /// _columns[1].
    /// </summary>
    internal virtual void Op(short[] col1, int[] col2, float[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of short and int operands that produces decimal results.
    /// </summary>
    private void process(short[] col1, int[] col2, decimal[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        // Like the first read, this fills exactly read entries of col2, starting at index 0 of the
        // buffer whatever i is.
        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for short and int operands with decimal results. The loop calls it after each pair of
    /// reads.
    /// </summary>
    internal virtual void Op(short[] col1, int[] col2, decimal[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of two short operands that produces long results.
    /// </summary>
    private void process(short[] col1, short[] col2, long[] res)
    {
      bool filtered = this._filterOids != null;
      // For a filtered run the offset is 0 without looking at Count. Filtered position reads start
      // at filter index i, not at a range position.
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for two short operands with long results. Both inputs are short arrays filled from
    /// separate columns.
    /// </summary>
    internal virtual void Op(short[] col1, short[] col2, long[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of two short operands that produces int results.
    /// </summary>
    private void process(short[] col1, short[] col2, int[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        // Example for exactly 100000 rows: one chunk of 100000, after which i equals _resLength
        // and the loop ends without an empty pass.
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for two short operands with int results. count matches the rows just read from both
    /// columns.
    /// </summary>
    internal virtual void Op(short[] col1, short[] col2, int[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation in which both operands and the result are short arrays.
    /// </summary>
    private void process(short[] col1, short[] col2, short[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        // Position i here is the same index used to read through _filterOids, so with a filter the
        // result row order follows filter order.
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for two short operands with short results. res is a separate buffer from col1 and col2,
    /// as supplied by the caller.
    /// </summary>
    internal virtual void Op(short[] col1, short[] col2, short[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of two short operands that produces sbyte results.
    /// </summary>
    private void process(short[] col1, short[] col2, sbyte[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      // Unfiltered example: useRange1 is true whatever column 0's Count is, and _filterOids.Count
      // is not read because the || short-circuits.
      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for two short operands with sbyte results. It is called only from the matching process
    /// loop shown here.
    /// </summary>
    internal virtual void Op(short[] col1, short[] col2, sbyte[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of two short operands that produces byte results.
    /// </summary>
    private void process(short[] col1, short[] col2, byte[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        // The remaining row count _resLength - i is positive inside the loop, so read is always at
        // least 1.
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for two short operands with byte results. The values it puts in res[0..count) are
    /// written back at result position i.
    /// </summary>
    internal virtual void Op(short[] col1, short[] col2, byte[] res, int count)
    {
    }

    /// <summary>
    /// Chunked evaluation of two short operands that produces char results.
    /// </summary>
    private void process(short[] col1, short[] col2, char[] res)
    {
      bool filtered = this._filterOids != null;
      long offset1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      long offset2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

      var useRange1 = !filtered || _columns[0].Count == _filterOids.Count;
      var useRange2 = !filtered || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < this._resLength && !_cancelled; )
      {
        int read = (int)Math.Min(this._resLength - i, 100000L);

        if (useRange1)
          this._columns[0].ReadArray(i + offset1, col1, read);
        else
          this._columns[0].ReadArray(this._filterOids, i, col1, read);

        if (useRange2)
          this._columns[1].ReadArray(i + offset2, col2, read);
        else
          this._columns[1].ReadArray(this._filterOids, i, col2, read);

        this.Op(col1, col2, res, read);
        // The write is the last step of a chunk. If cancellation is seen at the next check, this
        // chunk stays written and the rest of the result column is not touched.
        this._resultColumn.WriteArray(i, res, read);

        i += read;
      }
    }

    /// <summary>
    /// Hook for two short operands with char results. Like every Op overload in this file, its body
    /// is empty.
    /// </summary>
    internal virtual void Op(short[] col1, short[] col2, char[] res, int count)
    {
    }

  }
}
