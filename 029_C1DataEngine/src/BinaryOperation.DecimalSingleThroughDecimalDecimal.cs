/*
 * Runs element-wise binary operations over two columns whose first operand is decimal, writing the
 * results to a result column. Each process overload walks the _resLength result rows in blocks of
 * at most 100000. For each block it reads both inputs into the caller's buffers, calls the Op
 * overload that has the same element types, and writes the block to _resultColumn at the same row
 * offset. The overloads differ only in the second operand's type and the result type. They share
 * _columns, _filterOids, _range, _resLength and _resultColumn, which must be set before process
 * runs. The Op overloads are virtual and have empty bodies here.
 */
using System;

namespace C1.DataEngine
{
  internal partial class BinaryOperation : BaseOperation
  {
    /// <summary>
    /// Handles a decimal first operand with a float second operand and decimal results; the
    /// overloads below repeat its steps exactly, with other element types.
    /// </summary>
    private void process(decimal[] col1, float[] col2, Decimal[] res)
    {
      // A null _filterOids means rows are taken by position rather than through an oid list.
      var no_filter = _filterOids == null;
      // Positional reads start at _range.StartPosition only when there is no filter and the column
      // is not already range-sized. For example, with a range starting at 500 of length 1000, a
      // 5000-row column is read from row 500, while a 1000-row column is read from row 0. Whenever
      // a filter is present, the offset is 0.
      var startIndex1 = !no_filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      // Computed separately from startIndex1 because the two columns may have different counts, so
      // one can be range-sized while the other is not.
      var startIndex2 = !no_filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      // True when there is no filter, or when the column's count already equals the number of
      // filter oids. Such a column is read by position instead of through the oid list.
      var col1_wo_filter = no_filter || _columns[0].Count == _filterOids.Count;
      var col2_wo_filter = no_filter || _columns[1].Count == _filterOids.Count;

      // When _resLength is 0 the loop body never runs and nothing is read or written; i only moves
      // forward by count at the end of each pass.
      for (long i = 0; i < _resLength; )
      {
        // Block size is the smaller of the rows left and 100000, so it always fits the int cast.
        // For example, 250000 rows give blocks of 100000, 100000 and 50000. The same buffers are
        // reused for every block.
        var count = (int)Math.Min(_resLength - i, 100000L);

        if (col1_wo_filter)
        {
          // A positional read: result row i maps to column row i plus the range offset.
          _columns[0].ReadArray(i + startIndex1, col1, count);
        }
        else
        {
          // A filtered read: entries starting at position i of _filterOids pick which column rows
          // fill the block.
          _columns[0].ReadArray(_filterOids, i, col1, count);
        }

        if (col2_wo_filter)
        {
          _columns[1].ReadArray(i + startIndex2, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, i, col2, count);
        }

        // Op sees only the first count entries of each buffer as valid for this block; on the
        // last, shorter block the entries beyond count are left over from the previous block.
        Op(col1, col2, res, count);
        // Results are written at result row i, not shifted by startIndex, so the result column is
        // always filled from row 0.
        _resultColumn.WriteArray(i, res, count);

        i += count;
      }
    }

   
    /// <summary>
    /// The hook for decimal and float inputs with decimal results; it is virtual with an empty body
    /// here, so nothing is put into res at this level.
    /// </summary>
    internal virtual void Op(decimal[] col1, float[] col2, decimal[] res, int count)
    {
    }

    /// <summary>
    /// The same block loop for two decimal columns, producing Int64 results.
    /// </summary>
    private void process(decimal[] col1, decimal[] col2, Int64[] res)
    {
      var no_filter = _filterOids == null;
      var startIndex1 = !no_filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      var startIndex2 = !no_filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      var col1_wo_filter = no_filter || _columns[0].Count == _filterOids.Count;
      var col2_wo_filter = no_filter || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < _resLength; )
      {
        // Same 100000-row block limit as the other overloads.
        var count = (int)Math.Min(_resLength - i, 100000L);

        if (col1_wo_filter)
        {
          _columns[0].ReadArray(i + startIndex1, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, i, col1, count);
        }

        if (col2_wo_filter)
        {
          _columns[1].ReadArray(i + startIndex2, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, i, col2, count);
        }

        // Results of the block become the Int64 rows i to i+count-1 of the result column.
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(i, res, count);

        i += count;
      }
    }

   
    /// <summary>
    /// The hook for decimal inputs with Int64 results; its body is empty here.
    /// </summary>
    internal virtual void Op(decimal[] col1, decimal[] col2, Int64[] res, int count)
    {
    }

    /// <summary>
    /// Two decimal columns producing Int32 results, with the same read, Op and write order per
    /// block.
    /// </summary>
    private void process(decimal[] col1, decimal[] col2, Int32[] res)
    {
      var no_filter = _filterOids == null;
      var startIndex1 = !no_filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      var startIndex2 = !no_filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      var col1_wo_filter = no_filter || _columns[0].Count == _filterOids.Count;
      var col2_wo_filter = no_filter || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < _resLength; )
      {
        var count = (int)Math.Min(_resLength - i, 100000L);

        if (col1_wo_filter)
        {
          _columns[0].ReadArray(i + startIndex1, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, i, col1, count);
        }

        if (col2_wo_filter)
        {
          _columns[1].ReadArray(i + startIndex2, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, i, col2, count);
        }

        Op(col1, col2, res, count);
        _resultColumn.WriteArray(i, res, count);

        i += count;
      }
    }

    
    /// <summary>
    /// The hook for decimal inputs with Int32 results; its body is empty here.
    /// </summary>
    internal virtual void Op(decimal[] col1, decimal[] col2, Int32[] res, int count)
    {
    }

    /// <summary>
    /// Two decimal columns producing Int16 results.
    /// </summary>
    private void process(decimal[] col1, decimal[] col2, Int16[] res)
    {
      var no_filter = _filterOids == null;
      var startIndex1 = !no_filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      var startIndex2 = !no_filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      var col1_wo_filter = no_filter || _columns[0].Count == _filterOids.Count;
      var col2_wo_filter = no_filter || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < _resLength; )
      {
        var count = (int)Math.Min(_resLength - i, 100000L);

        if (col1_wo_filter)
        {
          _columns[0].ReadArray(i + startIndex1, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, i, col1, count);
        }

        if (col2_wo_filter)
        {
          _columns[1].ReadArray(i + startIndex2, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, i, col2, count);
        }

        Op(col1, col2, res, count);
        _resultColumn.WriteArray(i, res, count);

        i += count;
      }
    }

    
    /// <summary>
    /// The hook for decimal inputs with Int16 results; its body is empty here.
    /// </summary>
    internal virtual void Op(decimal[] col1, decimal[] col2, Int16[] res, int count)
    {
    }

    /// <summary>
    /// Two decimal columns producing SByte results.
    /// </summary>
    private void process(decimal[] col1, decimal[] col2, SByte[] res)
    {
      var no_filter = _filterOids == null;
      var startIndex1 = !no_filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      var startIndex2 = !no_filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      var col1_wo_filter = no_filter || _columns[0].Count == _filterOids.Count;
      var col2_wo_filter = no_filter || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < _resLength; )
      {
        var count = (int)Math.Min(_resLength - i, 100000L);

        if (col1_wo_filter)
        {
          _columns[0].ReadArray(i + startIndex1, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, i, col1, count);
        }

        if (col2_wo_filter)
        {
          _columns[1].ReadArray(i + startIndex2, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, i, col2, count);
        }

        Op(col1, col2, res, count);
        _resultColumn.WriteArray(i, res, count);

        i += count;
      }
    }

    
    /// <summary>
    /// The hook for decimal inputs with SByte results; its body is empty here.
    /// </summary>
    internal virtual void Op(decimal[] col1, decimal[] col2, SByte[] res, int count)
    {
    }

    /// <summary>
    /// Two decimal columns producing Byte results.
    /// </summary>
    private void process(decimal[] col1, decimal[] col2, Byte[] res)
    {
      var no_filter = _filterOids == null;
      var startIndex1 = !no_filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      var startIndex2 = !no_filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      var col1_wo_filter = no_filter || _columns[0].Count == _filterOids.Count;
      var col2_wo_filter = no_filter || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < _resLength; )
      {
        var count = (int)Math.Min(_resLength - i, 100000L);

        if (col1_wo_filter)
        {
          _columns[0].ReadArray(i + startIndex1, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, i, col1, count);
        }

        if (col2_wo_filter)
        {
          _columns[1].ReadArray(i + startIndex2, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, i, col2, count);
        }

        Op(col1, col2, res, count);
        _resultColumn.WriteArray(i, res, count);

        i += count;
      }
    }

    
    /// <summary>
    /// The hook for decimal inputs with Byte results; its body is empty here.
    /// </summary>
    internal virtual void Op(decimal[] col1, decimal[] col2, Byte[] res, int count)
    {
    }

    /// <summary>
    /// Two decimal columns producing Char results.
    /// </summary>
    private void process(decimal[] col1, decimal[] col2, Char[] res)
    {
      var no_filter = _filterOids == null;
      var startIndex1 = !no_filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      var startIndex2 = !no_filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      var col1_wo_filter = no_filter || _columns[0].Count == _filterOids.Count;
      var col2_wo_filter = no_filter || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < _resLength; )
      {
        var count = (int)Math.Min(_resLength - i, 100000L);

        if (col1_wo_filter)
        {
          _columns[0].ReadArray(i + startIndex1, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, i, col1, count);
        }

        if (col2_wo_filter)
        {
          _columns[1].ReadArray(i + startIndex2, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, i, col2, count);
        }

        Op(col1, col2, res, count);
        _resultColumn.WriteArray(i, res, count);

        i += count;
      }
    }

    
    /// <summary>
    /// The hook for decimal inputs with Char results; its body is empty here.
    /// </summary>
    internal virtual void Op(decimal[] col1, decimal[] col2, Char[] res, int count)
    {
    }

    /// <summary>
    /// Two decimal columns producing Double results.
    /// </summary>
    private void process(decimal[] col1, decimal[] col2, Double[] res)
    {
      var no_filter = _filterOids == null;
      var startIndex1 = !no_filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      var startIndex2 = !no_filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      var col1_wo_filter = no_filter || _columns[0].Count == _filterOids.Count;
      var col2_wo_filter = no_filter || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < _resLength; )
      {
        var count = (int)Math.Min(_resLength - i, 100000L);

        if (col1_wo_filter)
        {
          _columns[0].ReadArray(i + startIndex1, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, i, col1, count);
        }

        if (col2_wo_filter)
        {
          _columns[1].ReadArray(i + startIndex2, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, i, col2, count);
        }

        Op(col1, col2, res, count);
        _resultColumn.WriteArray(i, res, count);

        i += count;
      }
    }

    
    /// <summary>
    /// The hook for decimal inputs with Double results; its body is empty here.
    /// </summary>
    internal virtual void Op(decimal[] col1, decimal[] col2, Double[] res, int count)
    {
    }

    /// <summary>
    /// Two decimal columns producing Single results.
    /// </summary>
    private void process(decimal[] col1, decimal[] col2, Single[] res)
    {
      var no_filter = _filterOids == null;
      var startIndex1 = !no_filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      var startIndex2 = !no_filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      var col1_wo_filter = no_filter || _columns[0].Count == _filterOids.Count;
      var col2_wo_filter = no_filter || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < _resLength; )
      {
        var count = (int)Math.Min(_resLength - i, 100000L);

        if (col1_wo_filter)
        {
          _columns[0].ReadArray(i + startIndex1, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, i, col1, count);
        }

        if (col2_wo_filter)
        {
          _columns[1].ReadArray(i + startIndex2, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, i, col2, count);
        }

        Op(col1, col2, res, count);
        _resultColumn.WriteArray(i, res, count);

        i += count;
      }
    }

    
    /// <summary>
    /// The hook for decimal inputs with Single results; its body is empty here.
    /// </summary>
    internal virtual void Op(decimal[] col1, decimal[] col2, Single[] res, int count)
    {
    }

    /// <summary>
    /// Two decimal columns producing decimal results. Its parameter types match the Op overload at
    /// the end, which differs from the first overload's Op only in its second operand type.
    /// </summary>
    private void process(decimal[] col1, decimal[] col2, Decimal[] res)
    {
      var no_filter = _filterOids == null;
      var startIndex1 = !no_filter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
      var startIndex2 = !no_filter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
      var col1_wo_filter = no_filter || _columns[0].Count == _filterOids.Count;
      var col2_wo_filter = no_filter || _columns[1].Count == _filterOids.Count;

      for (long i = 0; i < _resLength; )
      {
        var count = (int)Math.Min(_resLength - i, 100000L);

        // Each column picks its read mode on its own, so one operand can be read through the oids
        // while the other is read by position.
        if (col1_wo_filter)
        {
          _columns[0].ReadArray(i + startIndex1, col1, count);
        }
        else
        {
          _columns[0].ReadArray(_filterOids, i, col1, count);
        }

        if (col2_wo_filter)
        {
          _columns[1].ReadArray(i + startIndex2, col2, count);
        }
        else
        {
          _columns[1].ReadArray(_filterOids, i, col2, count);
        }

        // Both buffers must be filled for this block before Op runs; reordering the reads after
        // this call would feed Op the previous block's values.
        Op(col1, col2, res, count);
        _resultColumn.WriteArray(i, res, count);

        i += count;
      }
    }

    
    /// <summary>
    /// The hook for two decimal inputs with decimal results; its body is empty here.
    /// </summary>
    internal virtual void Op(decimal[] col1, decimal[] col2, Decimal[] res, int count)
    {
    }
  }
}
