/*
 * Evaluates a two-input column operation block by block for many combinations of element types.
 * Each private process overload reads up to 100000 rows at a time from _columns[0] and _columns[1]
 * into caller-supplied buffers. It then calls the matching virtual Op overload to fill the result
 * buffer and writes that block to _resultColumn at the same offset. Rows are read either
 * contiguously, from the block offset plus a start taken from _range, or through the row ids in
 * _filterOids. The two fields _filterOids and _range are read once at the top of each process
 * call. The Op bodies shown here are empty, so a derived type supplies the actual computation.
 */
using System;

namespace C1.DataEngine
{
    /// <summary>
    /// Holds one process/Op pair per combination of first-column, second-column and result element
    /// types, so the loop runs on typed arrays with no boxing. process owns the reading, the
    /// blocking and the writing. Op owns only the per-element work on one block.
    /// </summary>
    internal class BinaryOperation : BaseOperation
    {
        /// <summary>
        /// Fills _resultColumn with _resLength values computed from a double column and a char
        /// column into decimals. col1, col2 and res are reused as scratch buffers for every block,
        /// and only their first count entries are read, computed and written per pass. The two
        /// input columns are handled independently, so one can be read contiguously while the other
        /// is read through the filter.
        /// </summary>
        private void process(System.Double[] col1, System.Char[] col2, System.Decimal[] res)
        {
            // A non-null _filterOids means the result rows are a selection of source rows rather
            // than a contiguous span.
            bool filter = _filterOids != null;
            // The start offset for the first column is 0 when a filter is present, or when the
            // column already holds exactly the range's rows; otherwise it is _range.StartPosition.
            // For example, with StartPosition 500 and Length 1000, a 5000-row column gets pos0 =
            // 500, so block offset 0 reads rows 500 onward. A 1000-row column gets pos0 = 0.
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            // Same choice for the second column, made on its own Count, so the two inputs may
            // start at different positions.
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            // f0 is true when there is no filter, or when the first column's Count equals the
            // number of filter ids, meaning it already holds only the selected rows. In that
            // filtered case pos0 is 0, so the read starts at the block offset.
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            // Same test for the second column. A column whose Count differs from the filter id
            // count must be read row by row through _filterOids.
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            // offset advances by count inside the body, not in the header. When _resLength is 0
            // the loop never runs, and nothing is read or written.
            for (long offset = 0; offset < _resLength;)
            {
                // Caps each block at 100000 rows; the cast to int holds because the value never
                // exceeds that cap. For example, _resLength 250000 gives blocks of 100000, 100000
                // and 50000 at offsets 0, 100000 and 200000.
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    // Contiguous read of count values starting at the block offset shifted by
                    // pos0.
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    // Indexed read: passes the filter ids together with the block offset, so
                    // ReadArray picks the rows named by the ids from that offset on.
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                // Called only after both buffers hold the current block. In a short final block
                // the entries past count still hold values from the previous block, so Op must
                // look only at the first count entries.
                Op(col1, col2, res, count);
                // Written at the same offset the inputs were read for, so result row i lines up
                // with input row i of the filtered or ranged view.
                _resultColumn.WriteArray(offset, res, count);
                // The final block ends exactly at _resLength because count was clamped to the
                // remaining length.
                offset += count;
            }
        }
        /// <summary>
        /// Hook for a derived type: it fills res[0..count) from col1 and col2. The base body is
        /// empty and leaves res unchanged, so the write that follows stores whatever res already
        /// held.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Char[] col2, System.Decimal[] res, int count)
        {
            
        }


        /// <summary>
        /// Same read–compute–write loop for two double inputs and a long result. It differs from
        /// the first overload only in the buffer types.
        /// </summary>
        private void process(System.Double[] col1, System.Double[] col2, System.Int64[] res)
        {
            bool filter = _filterOids != null;
            // pos0 is nonzero only with no filter and a first column larger or smaller than
            // _range.Length. In that case reading begins at _range.StartPosition.
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                // Same 100000-row clamp; a 100001-row result takes two passes, of 100000 and 1
                // rows.
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                // res is passed by reference; Op writes into it in place, and that same array is
                // then written out.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, double to long. An override should fill exactly count entries
        /// of res.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Double[] col2, System.Int64[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for two double inputs producing int results. Buffers are shared across blocks, so
        /// they must not be handed to anything that keeps them after the call.
        /// </summary>
        private void process(System.Double[] col1, System.Double[] col2, System.Int32[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            // When a filter exists and this column's Count matches the id count, pos0 has already
            // been forced to 0, so offset alone indexes the column.
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    // Row selection for this column goes through _filterOids, starting at the
                    // current block offset rather than at 0.
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, double to int; the base leaves res untouched.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Double[] col2, System.Int32[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for two double inputs producing short results.
        /// </summary>
        private void process(System.Double[] col1, System.Double[] col2, System.Int16[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            // f0 and f1 are fixed before the loop, so one block cannot switch between contiguous
            // and indexed reads partway through.
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                // With _resLength 100000 exactly, this runs once with count 100000.
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, double to short.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Double[] col2, System.Int16[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for two double inputs producing sbyte results.
        /// </summary>
        private void process(System.Double[] col1, System.Double[] col2, System.SByte[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                // count is the only length passed to ReadArray, Op and WriteArray, so all three
                // work on the same number of entries in each block.
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                // Both input blocks for this offset are complete when Op runs; Op is not called on
                // a partially filled block.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, double to sbyte.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Double[] col2, System.SByte[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for two double inputs producing byte results.
        /// </summary>
        private void process(System.Double[] col1, System.Double[] col2, System.Byte[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            // The left side of the test short-circuits, so _filterOids.Count is read only when a
            // filter is present.
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                // Each block overwrites its own span of the result column; spans do not overlap
                // because offset grows by count.
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, double to byte.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Double[] col2, System.Byte[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for two double inputs producing char results.
        /// </summary>
        private void process(System.Double[] col1, System.Double[] col2, System.Char[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            // A column whose Count matches neither the range length nor the filter id count is
            // still read through the ids when a filter is present.
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                // Writes count chars at offset; later entries of res are not written in a short
                // final block.
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, double to char.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Double[] col2, System.Char[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop where both inputs and the result are double.
        /// </summary>
        private void process(System.Double[] col1, System.Double[] col2, System.Double[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            // The loop uses long offsets, so result lengths beyond int range are stepped through
            // in int-sized blocks.
            for (long offset = 0; offset < _resLength;)
            {
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                // col1 and col2 are passed as filled; the base Op neither reads nor changes them.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, double to double.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Double[] col2, System.Double[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for two double inputs producing float results.
        /// </summary>
        private void process(System.Double[] col1, System.Double[] col2, System.Single[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                // For _resLength 30, a single pass with count 30 covers the whole result.
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, double to float.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Double[] col2, System.Single[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for two double inputs producing decimal results.
        /// </summary>
        private void process(System.Double[] col1, System.Double[] col2, System.Decimal[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            // With no filter, f0 is true regardless of Count, and pos0 alone decides where reading
            // starts.
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, double to decimal.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Double[] col2, System.Decimal[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for a double first column, a float second column and a long result. col2 is typed
        /// float, so the second column is read into single-precision values.
        /// </summary>
        private void process(System.Double[] col1, System.Single[] col2, System.Int64[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            // f0 and f1 are decided separately, so for example the double column may match the
            // filter length while the float column is read through the ids.
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, float to long.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Single[] col2, System.Int64[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for double and float inputs producing int results.
        /// </summary>
        private void process(System.Double[] col1, System.Single[] col2, System.Int32[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                // Remaining rows are computed in long arithmetic before the clamp, so the
                // subtraction cannot overflow int.
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, float to int.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Single[] col2, System.Int32[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for double and float inputs producing short results.
        /// </summary>
        private void process(System.Double[] col1, System.Single[] col2, System.Int16[] res)
        {
            bool filter = _filterOids != null;
            // Example: no filter, StartPosition 200, Length 50, column Count 1000. pos0 = 200, so
            // the block at offset 0 reads rows 200 to 249.
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, float to short.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Single[] col2, System.Int16[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for double and float inputs producing sbyte results.
        /// </summary>
        private void process(System.Double[] col1, System.Single[] col2, System.SByte[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                // All blocks except the last hold exactly 100000 rows.
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, float to sbyte.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Single[] col2, System.SByte[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for double and float inputs producing byte results.
        /// </summary>
        private void process(System.Double[] col1, System.Single[] col2, System.Byte[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                // Op runs once per block, not once per row; the per-row loop belongs inside the
                // override.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, float to byte.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Single[] col2, System.Byte[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for double and float inputs producing char results.
        /// </summary>
        private void process(System.Double[] col1, System.Single[] col2, System.Char[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            // When the filter id count equals the column Count, the column is treated as already
            // filtered and read in order.
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, float to char.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Single[] col2, System.Char[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for double and float inputs producing double results.
        /// </summary>
        private void process(System.Double[] col1, System.Single[] col2, System.Double[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                // Block results go to _resultColumn at the same offset used for the input reads,
                // keeping rows aligned.
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, float to double.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Single[] col2, System.Double[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for double and float inputs producing float results.
        /// </summary>
        private void process(System.Double[] col1, System.Single[] col2, System.Single[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                // Example: _resLength 100050 runs a first block of 100000 and a second of 50 at
                // offset 100000.
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, float to float.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Single[] col2, System.Single[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for double and float inputs producing decimal results.
        /// </summary>
        private void process(System.Double[] col1, System.Single[] col2, System.Decimal[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, float to decimal.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Single[] col2, System.Decimal[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for a double first column, a decimal second column and a long result.
        /// </summary>
        private void process(System.Double[] col1, System.Decimal[] col2, System.Int64[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            // A filtered column whose Count equals the id count is read contiguously from offset,
            // because pos0 is 0 under a filter.
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    // Indexed read of decimals: the ids from the block offset onward choose which
                    // rows of the second column fill col2.
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, decimal to long.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Decimal[] col2, System.Int64[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for double and decimal inputs producing int results.
        /// </summary>
        private void process(System.Double[] col1, System.Decimal[] col2, System.Int32[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                // _resLength, not the column lengths, sets how many rows are produced.
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, decimal to int.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Decimal[] col2, System.Int32[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for double and decimal inputs producing short results.
        /// </summary>
        private void process(System.Double[] col1, System.Decimal[] col2, System.Int16[] res)
        {
            bool filter = _filterOids != null;
            // A column whose Count equals _range.Length is taken as already cut to the range and
            // read from 0.
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, decimal to short.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Decimal[] col2, System.Int16[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for double and decimal inputs producing sbyte results.
        /// </summary>
        private void process(System.Double[] col1, System.Decimal[] col2, System.SByte[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                // res holds the previous block's values until Op overwrites them.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, decimal to sbyte.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Decimal[] col2, System.SByte[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for double and decimal inputs producing byte results.
        /// </summary>
        private void process(System.Double[] col1, System.Decimal[] col2, System.Byte[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            // Under a filter, a column of matching length is read contiguously and any other
            // column is read through the ids.
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, decimal to byte.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Decimal[] col2, System.Byte[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for double and decimal inputs producing char results.
        /// </summary>
        private void process(System.Double[] col1, System.Decimal[] col2, System.Char[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                // The same block size is used for every type combination, whatever the element
                // size.
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, decimal to char.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Decimal[] col2, System.Char[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for double and decimal inputs producing double results.
        /// </summary>
        private void process(System.Double[] col1, System.Decimal[] col2, System.Double[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            // An empty result, with _resLength 0, skips both reads and the write.
            for (long offset = 0; offset < _resLength;)
            {
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, decimal to double.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Decimal[] col2, System.Double[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for double and decimal inputs producing float results.
        /// </summary>
        private void process(System.Double[] col1, System.Decimal[] col2, System.Single[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, decimal to float.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Decimal[] col2, System.Single[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for double and decimal inputs producing decimal results.
        /// </summary>
        private void process(System.Double[] col1, System.Decimal[] col2, System.Decimal[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                // Reads for both columns finish before Op runs, and the write happens after it.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for double, decimal to decimal.
        /// </summary>
        internal virtual void Op(System.Double[] col1, System.Decimal[] col2, System.Decimal[] res, int count)
        {
            
        }




        /// <summary>
        /// Loop for a float first column, a long second column and a long result. It is the same
        /// blocked read–compute–write pattern, with col1 now single precision.
        /// </summary>
        private void process(System.Single[] col1, System.Int64[] col2, System.Int64[] res)
        {
            bool filter = _filterOids != null;
            // Example: a filter is present, so pos0 is 0 whatever the range; rows come either from
            // offset directly or through the ids.
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                // Example: _resLength 200000 yields exactly two full blocks, at offsets 0 and
                // 100000.
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for float, long to long; the base leaves res as it was.
        /// </summary>
        internal virtual void Op(System.Single[] col1, System.Int64[] col2, System.Int64[] res, int count)
        {
            
        }


        /// <summary>
        /// Loop for float and long inputs producing int results.
        /// </summary>
        private void process(System.Single[] col1, System.Int64[] col2, System.Int32[] res)
        {
            bool filter = _filterOids != null;
            long pos0 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long pos1 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            // f0 depends only on the first column and f1 only on the second, so a mismatch in one
            // column does not change how the other is read.
            bool f0 = !filter || _columns[0].Count == _filterOids.Count;
            bool f1 = !filter || _columns[1].Count == _filterOids.Count;
            for (long offset = 0; offset < _resLength;)
            {
                int count = (int)Math.Min(_resLength - offset, 100000L);
                if (f0)
                {
                    _columns[0].ReadArray(offset + pos0, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, offset, col1, count);
                }
                if (f1)
                {
                    _columns[1].ReadArray(offset + pos1, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, offset, col2, count);
                }
                Op(col1, col2, res, count);
                // After the last block, every position from 0 to _resLength - 1 of _resultColumn
                // has been written once.
                _resultColumn.WriteArray(offset, res, count);
                offset += count;
            }
        }
        /// <summary>
        /// Per-block hook for float, long to int; an override fills the first count entries of res.
        /// </summary>
        internal virtual void Op(System.Single[] col1, System.Int64[] col2, System.Int32[] res, int count)
        {
            
        }
    }
}
