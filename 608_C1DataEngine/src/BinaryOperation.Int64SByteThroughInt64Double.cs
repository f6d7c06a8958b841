/*
 * Runs a binary column operation in chunks, for a first operand of long values paired with several
 * second-operand and result element types. Each process overload reads up to 100000 rows from
 * _columns[0] and _columns[1] into buffers supplied by its caller. It hands them to the Op
 * overload with the same array types, then writes res into _resultColumn at the same row position.
 * Rows are read either contiguously, shifted by _range.StartPosition when a column is longer than
 * the range, or through the row ids in _filterOids. The Op overloads here have empty virtual
 * bodies, so the element-wise work comes from derived classes, and _cancelled is checked only
 * between chunks.
 */
using System;

namespace C1.DataEngine
{
internal partial class BinaryOperation : BaseOperation
{
        /// <summary>
        /// Chunked driver for long and sbyte operands with a byte result. The three arrays are
        /// reused for every chunk, so they are filled again on each pass rather than allocated.
        /// Because they are not cleared, entries past count on a short final chunk keep values from
        /// the previous chunk. Op receives count, which limits how many entries it should use.
        /// </summary>
        private void process(long[] col1, sbyte[] col2, byte[] res)
        {
            // A non-null _filterOids means the result covers only the rows it lists, and
            // _resLength rows are produced in that filtered space.
            var hasFilter = _filterOids != null;
            // Without a filter, a column whose Count differs from _range.Length is read from the
            // range start. Example: StartPosition 500, Length 1000, Count 5000 gives offset0 =
            // 500, so the first chunk reads rows 500 onward. A column whose Count is exactly 1000
            // gets offset 0, because it is read from its own first row. With a filter the offset
            // is always 0.
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            // Worked out separately from offset0, so one operand can be range-sized while the
            // other is shifted into a longer column.
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // True when there is no filter, or when the column's Count equals the number of filter
            // ids. In that case its rows already line up with the filtered positions and can be
            // read sequentially from position with a zero offset. Example: 300 ids and Count 300
            // reads directly, while Count 10000 must go through _filterOids.
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            // Chosen independently of isOrdered0, so within one chunk the first column may be read
            // directly while the second is gathered through the filter ids, or the other way
            // round.
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            // Counts result rows produced so far, and is used both as the write index into
            // _resultColumn and as the read index or filter-id index for the inputs.
            long position = 0;
            // With _resLength of zero or less, nothing is read or written. Cancellation is seen
            // only between chunks, so a chunk already started is read, computed and written in
            // full before the loop stops, and rows written earlier stay in _resultColumn.
            while (position < _resLength && !_cancelled)
            {
                // Caps each chunk at 100000 rows. Example: _resLength 250000 gives chunks of
                // 100000 at 0, 100000 at 100000 and 50000 at 200000. The cast to int cannot
                // overflow because the value never exceeds 100000.
                var count = (int)Math.Min(_resLength - position, 100000L);
                // The direct path reads count rows starting at position plus offset0; the other
                // path passes _filterOids with position as the index of the first filter id to use
                // for this chunk.
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                // Same choice for the second operand; both buffers must be filled for the same
                // count rows before Op runs, or Op would pair values from different rows.
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                // Op fills res from the first count entries of both inputs; it runs after both
                // reads and before the write, and that order is what keeps each chunk consistent.
                Op(col1, col2, res, count);
                // Writes at position, not position plus an offset, so the result column is dense
                // from row 0 to _resLength regardless of range start or filtering.
                _resultColumn.WriteArray(position, res, count);
                // Advancing by the chunk size makes the final chunk exactly the remainder, so the
                // loop ends with position equal to _resLength unless cancelled.
                position += count;
            }
        }
        /// <summary>
        /// Element-wise hook for long with sbyte into byte. The base body does nothing, so res
        /// keeps whatever it already holds unless a derived class overrides this overload.
        /// </summary>
        internal virtual void Op(long[] col1, sbyte[] col2, byte[] res, int count)
        {
        }
        /// <summary>
        /// Same chunked read, compute and write sequence as the byte-result overload above, with a
        /// char result buffer. The offset and ordering rules are applied per column before the loop
        /// and stay fixed for the whole run.
        /// </summary>
        private void process(long[] col1, sbyte[] col2, char[] res)
        {
            // Filtering is decided once here; _filterOids is not re-read as a null check inside
            // the loop.
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            // A cancellation set during a chunk takes effect only after that chunk's WriteArray,
            // so at most one more chunk of up to 100000 rows is written.
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                // Only the first count entries of col1, col2 and res belong to this chunk.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with sbyte into char; the empty base body leaves res untouched.
        /// </summary>
        internal virtual void Op(long[] col1, sbyte[] col2, char[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and sbyte operands with a double result. For _resLength 100001,
        /// it runs two passes of 100000 and 1 rows.
        /// </summary>
        private void process(long[] col1, sbyte[] col2, double[] res)
        {
            // Without a filter, each column is read by position and may be shifted by
            // _range.StartPosition; with one, by filter id or sequentially from 0.
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                // Op sees the same row from each operand at the same buffer index, which the
                // shared position and count guarantee.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with sbyte into double; it does nothing here and is meant to be
        /// overridden.
        /// </summary>
        internal virtual void Op(long[] col1, sbyte[] col2, double[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and sbyte operands with a float result, following the same
        /// offset, filter and cancellation rules as the overloads above.
        /// </summary>
        private void process(long[] col1, sbyte[] col2, float[] res)
        {
            var hasFilter = _filterOids != null;
            // Example: with no filter, a range starting at 0 gives offset 0 even when Count
            // differs from _range.Length, since the start position itself is 0.
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with sbyte into float; the base leaves the res buffer unchanged.
        /// </summary>
        internal virtual void Op(long[] col1, sbyte[] col2, float[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and sbyte operands with a decimal result. The chunk loop does
        /// not depend on the element type, so only the buffers and the Op overload differ.
        /// </summary>
        private void process(long[] col1, sbyte[] col2, decimal[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            // Exactly _resLength divided by 100000, rounded up, passes run when nothing cancels.
            // Example: 300000 rows take three full passes.
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with sbyte into decimal; empty in the base class.
        /// </summary>
        internal virtual void Op(long[] col1, sbyte[] col2, decimal[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and byte operands with a long result. Buffers are overwritten
        /// per chunk, so Op must not rely on values from an earlier chunk.
        /// </summary>
        private void process(long[] col1, byte[] col2, long[] res)
        {
            var hasFilter = _filterOids != null;
            // When the first column holds exactly the range, its row 0 is the range's first row,
            // which is why the offset drops to 0 in that case.
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                // The final chunk may be shorter than 100000; count, not the buffer length, bounds
                // every read, Op call and write.
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with byte into long; does nothing unless a derived class overrides it.
        /// </summary>
        internal virtual void Op(long[] col1, byte[] col2, long[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and byte operands with an int result, repeating the read, Op and
        /// write cycle until _resLength rows are done or _cancelled is set.
        /// </summary>
        private void process(long[] col1, byte[] col2, int[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // With a filter of 50 ids and a column Count of 50, the column is read sequentially
            // from 0; any other Count routes its reads through _filterOids.
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with byte into int; the base body is empty.
        /// </summary>
        internal virtual void Op(long[] col1, byte[] col2, int[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and byte operands with a short result; rows written stay in
        /// _resultColumn even if a later chunk is cancelled.
        /// </summary>
        private void process(long[] col1, byte[] col2, short[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                // Op is called once per chunk with that chunk's count, never per row, so per-call
                // setup in an override runs once per 100000 rows at most.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with byte into short; empty here.
        /// </summary>
        internal virtual void Op(long[] col1, byte[] col2, short[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and byte operands with an sbyte result, using the same
        /// per-column offset and ordering choice.
        /// </summary>
        private void process(long[] col1, byte[] col2, sbyte[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                // Example: _resLength 100000 yields a single chunk of exactly 100000, after which
                // position equals _resLength and the loop ends.
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with byte into sbyte; leaves res as it is in the base class.
        /// </summary>
        internal virtual void Op(long[] col1, byte[] col2, sbyte[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver where both the second operand and the result are byte arrays. They are
        /// separate buffers, so Op reads col2 and writes res independently.
        /// </summary>
        private void process(long[] col1, byte[] col2, byte[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                // Op must fill res before WriteArray, because the write copies whatever res holds
                // for the first count entries.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with byte into byte; empty base body.
        /// </summary>
        internal virtual void Op(long[] col1, byte[] col2, byte[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and byte operands with a char result, following the same pattern
        /// as the overloads above.
        /// </summary>
        private void process(long[] col1, byte[] col2, char[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            // Cancellation is not checked between the two reads or before the write, so each chunk
            // is all-or-nothing with respect to _cancelled.
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with byte into char; does nothing in the base class.
        /// </summary>
        internal virtual void Op(long[] col1, byte[] col2, char[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and byte operands with a double result.
        /// </summary>
        private void process(long[] col1, byte[] col2, double[] res)
        {
            var hasFilter = _filterOids != null;
            // Example: no filter, StartPosition 200, Length 100, Count 1000 gives offset0 200, so
            // chunk one reads rows 200 to 299 of the column.
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with byte into double; the base leaves res untouched.
        /// </summary>
        internal virtual void Op(long[] col1, byte[] col2, double[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and byte operands with a float result.
        /// </summary>
        private void process(long[] col1, byte[] col2, float[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                // Remaining rows are computed in long arithmetic before the cap, so a very large
                // remainder still clamps to 100000 before the int cast.
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with byte into float; empty in the base.
        /// </summary>
        internal virtual void Op(long[] col1, byte[] col2, float[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and byte operands with a decimal result.
        /// </summary>
        private void process(long[] col1, byte[] col2, decimal[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                // Op receives the same count used for both reads, keeping the operand buffers
                // aligned row by row.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with byte into decimal; does nothing here.
        /// </summary>
        internal virtual void Op(long[] col1, byte[] col2, decimal[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and char operands with a long result. The char column is read
        /// with the same offset and filter rules as numeric columns.
        /// </summary>
        private void process(long[] col1, char[] col2, long[] res)
        {
            var hasFilter = _filterOids != null;
            // Offsets are fixed before the loop, so each chunk's direct read starts at position
            // plus the same shift.
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with char into long; empty base body.
        /// </summary>
        internal virtual void Op(long[] col1, char[] col2, long[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and char operands with an int result.
        /// </summary>
        private void process(long[] col1, char[] col2, int[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            // Example: _resLength 150000 with _cancelled set during the first chunk writes rows 0
            // to 99999 and skips the remaining 50000.
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with char into int; the base class leaves res unchanged.
        /// </summary>
        internal virtual void Op(long[] col1, char[] col2, int[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and char operands with a short result.
        /// </summary>
        private void process(long[] col1, char[] col2, short[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // Equal Count and filter-id count is the only case in which a filtered column is read
            // directly; anything else goes through the id list.
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with char into short; empty here.
        /// </summary>
        internal virtual void Op(long[] col1, char[] col2, short[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and char operands with an sbyte result.
        /// </summary>
        private void process(long[] col1, char[] col2, sbyte[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                // Derived overrides decide how each long and char pair maps to an sbyte; this loop
                // only moves data in and out.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with char into sbyte; does nothing in the base class.
        /// </summary>
        internal virtual void Op(long[] col1, char[] col2, sbyte[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and char operands with a byte result.
        /// </summary>
        private void process(long[] col1, char[] col2, byte[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                // Example: _resLength 1 gives one chunk of count 1, so only the first entry of
                // each buffer is used.
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with char into byte; empty base body.
        /// </summary>
        internal virtual void Op(long[] col1, char[] col2, byte[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver where the second operand and the result are both char arrays held in
        /// separate buffers.
        /// </summary>
        private void process(long[] col1, char[] col2, char[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                Op(col1, col2, res, count);
                // Written at position, which equals the number of rows already produced, so chunks
                // land back to back without gaps or overlap.
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with char into char; the base body leaves res as is.
        /// </summary>
        internal virtual void Op(long[] col1, char[] col2, char[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and char operands with a double result.
        /// </summary>
        private void process(long[] col1, char[] col2, double[] res)
        {
            var hasFilter = _filterOids != null;
            // Offsets apply only to the direct path; filtered reads index _filterOids by position
            // and ignore the range start.
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with char into double; empty in the base class.
        /// </summary>
        internal virtual void Op(long[] col1, char[] col2, double[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and char operands with a float result.
        /// </summary>
        private void process(long[] col1, char[] col2, float[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                // Op sees only this chunk, so any result that depends on rows from another chunk
                // cannot be produced through this loop.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with char into float; does nothing here.
        /// </summary>
        internal virtual void Op(long[] col1, char[] col2, float[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and char operands with a decimal result.
        /// </summary>
        private void process(long[] col1, char[] col2, decimal[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            // Example: _resLength 200000 runs exactly two full chunks, with no short final chunk.
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with char into decimal; the base leaves res unchanged.
        /// </summary>
        internal virtual void Op(long[] col1, char[] col2, decimal[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and double operands with a long result, using the same chunking
        /// and column-reading rules as the integer-operand overloads.
        /// </summary>
        private void process(long[] col1, double[] col2, long[] res)
        {
            var hasFilter = _filterOids != null;
            // Example: no filter and a first column Count equal to _range.Length give offset 0,
            // while the second column, if longer, may still be shifted.
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with double into long; empty base body.
        /// </summary>
        internal virtual void Op(long[] col1, double[] col2, long[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and double operands with an int result.
        /// </summary>
        private void process(long[] col1, double[] col2, int[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                // Each chunk moves at most 100000 elements per buffer, which also limits how many
                // rows are lost to an ignored cancellation.
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with double into int; does nothing in the base class.
        /// </summary>
        internal virtual void Op(long[] col1, double[] col2, int[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and double operands with a short result.
        /// </summary>
        private void process(long[] col1, double[] col2, short[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // Like the other overloads, the filtered check compares Count with _filterOids.Count,
            // which is only read when hasFilter is true.
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with double into short; empty here.
        /// </summary>
        internal virtual void Op(long[] col1, double[] col2, short[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and double operands with an sbyte result.
        /// </summary>
        private void process(long[] col1, double[] col2, sbyte[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                // Any narrowing from the long and double inputs to sbyte is up to the overriding
                // Op; this loop performs no conversion.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with double into sbyte; the base leaves res untouched.
        /// </summary>
        internal virtual void Op(long[] col1, double[] col2, sbyte[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and double operands with a byte result.
        /// </summary>
        private void process(long[] col1, double[] col2, byte[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                // Example: _resLength 100001 takes two chunks, of 100000 and then 1 rows, and the
                // second reuses the same buffers.
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with double into byte; empty base body.
        /// </summary>
        internal virtual void Op(long[] col1, double[] col2, byte[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and double operands with a char result.
        /// </summary>
        private void process(long[] col1, double[] col2, char[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                // Op runs only after both columns are read for this chunk, so it never sees a mix
                // of new and stale values from one operand.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with double into char; does nothing here.
        /// </summary>
        internal virtual void Op(long[] col1, double[] col2, char[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and double operands with a double result.
        /// </summary>
        private void process(long[] col1, double[] col2, double[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                // Subtracting position from _resLength yields only what is left, so the loop never
                // writes past row _resLength.
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with double into double; empty in the base class.
        /// </summary>
        internal virtual void Op(long[] col1, double[] col2, double[] res, int count)
        {
        }
        /// <summary>
        /// Chunked driver for long and double operands with a float result, the last pairing
        /// defined here.
        /// </summary>
        private void process(long[] col1, double[] col2, float[] res)
        {
            var hasFilter = _filterOids != null;
            var offset0 = !hasFilter && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var offset1 = !hasFilter && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var isOrdered0 = !hasFilter || _columns[0].Count == _filterOids.Count;
            var isOrdered1 = !hasFilter  || _columns[1].Count == _filterOids.Count;

            long position = 0;
            while (position < _resLength && !_cancelled)
            {
                var count = (int)Math.Min(_resLength - position, 100000L);
                if (isOrdered0)
                    _columns[0].ReadArray(position + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, position, col1, count);
                if (isOrdered1)
                    _columns[1].ReadArray(position + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, position, col2, count);

                // Results are produced in float buffers and written per chunk; any rounding from
                // long or double is decided by the overriding Op.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(position, res, count);
                position += count;
            }
        }
        /// <summary>
        /// Overload for long with double into float; the base body leaves res unchanged.
        /// </summary>
        internal virtual void Op(long[] col1, double[] col2, float[] res, int count)
        {
        }
}
}
