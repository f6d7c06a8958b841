/*
 * Computes a result column from two source columns, chunk by chunk. Each process overload reads
 * slices of up to 100000 rows from _columns[0] (decimal values) and _columns[1] (long, int, short
 * or sbyte values) into buffers the caller supplies. It then calls the Op overload with the same
 * three array types and writes the result buffer to _resultColumn at the same chunk position. Rows
 * are read by position, optionally shifted to _range.StartPosition, or through _filterOids, and
 * each column chooses its read mode separately. The loop checks _cancelled between chunks. Every
 * Op here is virtual with an empty body, so the per-element results come only from an override.
 */
using System;

namespace C1.DataEngine
{
    internal partial class BinaryOperation : BaseOperation
    {
        /// <summary>
        /// Fills _resultColumn for decimal and long inputs with an sbyte result. The caller selects
        /// this overload by the element types of the three buffers it passes. Each buffer must hold
        /// at least min(_resLength, 100000) elements, because the reads and Op fill them up to
        /// count. The buffers are reused for every chunk, so on a short final chunk the slots past
        /// count still hold values from the previous chunk.
        /// </summary>
        private void process(decimal[] col1, long[] col2, sbyte[] res)
        {
            // Chunk size in rows. It bounds the buffer length each call needs and guarantees that
            // count below fits in an int.
            int bufSize = 100000;
            // With a filter list, rows can be gathered through _filterOids and no range offset is
            // applied. Without one, rows are addressed by position only.
            bool hasFilterOids = _filterOids != null;
            // A column whose Count differs from _range.Length is read from _range.StartPosition. A
            // column whose Count equals the range length already holds just the range and is read
            // from 0. Example: StartPosition 500, Length 1000 and Count 5000 give offset0 = 500,
            // so the chunk at i = 0 starts reading at row 500.
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            // Computed separately from offset0, so one column can be full length while the other
            // is already cut to the range.
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            // True when there is no filter list, or when the column's Count equals the number of
            // filter oids, meaning the column already holds only the filtered rows. In both cases
            // it is read by position. Otherwise its values are gathered through _filterOids. When
            // a filter list exists offset0 is 0, so a positional read then starts at i.
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            // Steps through the result in strides of bufSize. A _resLength of 250000 gives chunks
            // at i = 0, 100000 and 200000 with counts 100000, 100000 and 50000. A _resLength of 0
            // or less skips the loop, so nothing is written.
            for (long i = 0; i < _resLength; i += bufSize)
            {
                // Cancellation is checked only before a chunk starts. A chunk already being read
                // or written runs to its end, and chunks written earlier stay in _resultColumn.
                if (_cancelled)
                    break;

                // Rows left for this chunk. Math.Min never returns more than bufSize, so the cast
                // to int cannot overflow even when _resLength is beyond int range.
                int count = (int)Math.Min(_resLength - i, bufSize);
                // Both buffers are filled for the same chunk start i, so index k in col1 and in
                // col2 belongs to the same result row i + k. Both reads must complete before Op
                // runs.
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                // The second column picks its own read mode. A filtered run can therefore read one
                // column by position and the other through _filterOids.
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Runs after both reads and before the write, with count telling Op how many
                // leading entries of each buffer are valid for this chunk.
                Op(col1, col2, res, count);
                // Writes at i with no offset, so the result column is indexed from 0 over the
                // processed rows wherever the source rows came from. The write must happen before
                // the next pass refills res.
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Per-chunk hook for decimal and long inputs with an sbyte result. The base body does
        /// nothing, so without an override res is written out with whatever it already holds. An
        /// override should set only the first count entries, each within the sbyte range -128 to
        /// 127.
        /// </summary>
        internal virtual void Op(decimal[] col1, long[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Same read, Op and write sequence as the sbyte version, with a byte result buffer. The
        /// caller selects it only by passing a byte[] as res.
        /// </summary>
        private void process(decimal[] col1, long[] col2, byte[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            // When a filter list is present, offset0 is 0 whatever the column length, because
            // _range.StartPosition is used only when there are no filter oids.
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and long inputs with a byte result, whose entries hold 0 to 255. The
        /// base body is empty, so computed values come only from an override.
        /// </summary>
        internal virtual void Op(decimal[] col1, long[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Builds a char result from decimal and long inputs through the same chunked loop. res is
        /// reused across chunks, so it must be as long as the largest chunk.
        /// </summary>
        private void process(decimal[] col1, long[] col2, char[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                // For _resLength 100001 the second pass has i = 100000 and count 1, so only the
                // first entry of each buffer is refreshed on that pass.
                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and long inputs that writes 16-bit char values (0 to 65535) into res.
        /// The base body does nothing.
        /// </summary>
        internal virtual void Op(decimal[] col1, long[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and long inputs with a double result. Its structure matches every other overload
        /// in this file, so a change to chunking or offsets has to be made in each one to keep them
        /// consistent.
        /// </summary>
        private void process(decimal[] col1, long[] col2, double[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            // If _filterOids is set but column 0 has exactly as many rows as the list, that column
            // is read by position from i, because its rows already line up with the result rows.
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and long inputs with a double result. Only res[0..count-1] is
        /// meaningful for the write that follows.
        /// </summary>
        internal virtual void Op(decimal[] col1, long[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and long inputs with a float result, chunked and addressed in the same way as
        /// the overloads above.
        /// </summary>
        private void process(decimal[] col1, long[] col2, float[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                // Breaking here leaves _resultColumn holding only the chunks before i. Rows from i
                // onward are not written by this call.
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and long inputs with a float result. The base body is empty.
        /// </summary>
        internal virtual void Op(decimal[] col1, long[] col2, float[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and long inputs with a decimal result. All three buffers are owned by the caller
        /// and reused for every chunk; the method creates no arrays of its own.
        /// </summary>
        private void process(decimal[] col1, long[] col2, decimal[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                // With _resLength 300000 there are exactly three full chunks of 100000, and the
                // loop exits when i reaches 300000.
                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and long inputs with a decimal result. Without an override the chunk is
        /// written unchanged from res.
        /// </summary>
        internal virtual void Op(decimal[] col1, long[] col2, decimal[] res, int count)
        {
        }

        /// <summary>
        /// First of the overloads whose second column is int. The flow is unchanged; col2 is now an
        /// int buffer and the result is long.
        /// </summary>
        private void process(decimal[] col1, int[] col2, long[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            // offset0 and offset1 can differ. With _range.Length 1000, a column of Count 1000 gets
            // 0, while a column of Count 8000 gets _range.StartPosition.
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and int inputs with a long result. The base body is empty.
        /// </summary>
        internal virtual void Op(decimal[] col1, int[] col2, long[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and int inputs with an int result, using the same chunk, read, Op and write
        /// order.
        /// </summary>
        private void process(decimal[] col1, int[] col2, int[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                // The flag is read once per chunk, so the latest a cancellation can take effect is
                // after up to 100000 rows of reading and writing.
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and int inputs with an int result. Only the first count entries are
        /// written out.
        /// </summary>
        internal virtual void Op(decimal[] col1, int[] col2, int[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and int inputs with a short result. The short buffer must still be at least
        /// chunk-sized, even though its elements are narrower than the inputs.
        /// </summary>
        private void process(decimal[] col1, int[] col2, short[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                // On the last pass count is the remainder, for example 20000 when _resLength is
                // 120000.
                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and int inputs with a short result, whose entries hold -32768 to 32767.
        /// The base body does nothing.
        /// </summary>
        internal virtual void Op(decimal[] col1, int[] col2, short[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and int inputs with an sbyte result, chunked in the same way.
        /// </summary>
        private void process(decimal[] col1, int[] col2, sbyte[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            // Either column can be gathered through _filterOids, as long as its Count differs from
            // the filter list's count.
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and int inputs with an sbyte result, whose entries hold -128 to 127.
        /// The base body is empty.
        /// </summary>
        internal virtual void Op(decimal[] col1, int[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and int inputs with a byte result.
        /// </summary>
        private void process(decimal[] col1, int[] col2, byte[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                // The gathered read passes i as the position within the filter sequence, not a row
                // number, so no range offset is added on that path.
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and int inputs with a byte result. Without an override res keeps the
        /// values it held before the call.
        /// </summary>
        internal virtual void Op(decimal[] col1, int[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and int inputs with a char result, following the same per-chunk sequence.
        /// </summary>
        private void process(decimal[] col1, int[] col2, char[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Op sees only the current chunk, so it cannot refer to rows of earlier chunks
                // through these buffers.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and int inputs with a char result. The base body is empty.
        /// </summary>
        internal virtual void Op(decimal[] col1, int[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and int inputs with a double result.
        /// </summary>
        private void process(decimal[] col1, int[] col2, double[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                // count never exceeds 100000, so a double buffer of 100000 elements is always long
                // enough for this call.
                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and int inputs with a double result. Only res[0..count-1] reaches the
        /// result column.
        /// </summary>
        internal virtual void Op(decimal[] col1, int[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and int inputs with a float result.
        /// </summary>
        private void process(decimal[] col1, int[] col2, float[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                // The filtered read is kept for column 1 whenever its Count differs from
                // _filterOids.Count, even if column 0 was read by position.
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and int inputs with a float result. The base body does nothing.
        /// </summary>
        internal virtual void Op(decimal[] col1, int[] col2, float[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and int inputs with a decimal result, the last of the int-column overloads.
        /// </summary>
        private void process(decimal[] col1, int[] col2, decimal[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                // The result goes to position i even when the sources were read at i + offset,
                // keeping the output aligned from row 0.
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and int inputs with a decimal result. The base body is empty.
        /// </summary>
        internal virtual void Op(decimal[] col1, int[] col2, decimal[] res, int count)
        {
        }

        /// <summary>
        /// First of the overloads whose second column is short; the result is long.
        /// </summary>
        private void process(decimal[] col1, short[] col2, long[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            // Without a filter list, a column that matches _range.Length in Count is treated as
            // already sliced, and offset0 is 0.
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and short inputs with a long result. Without an override the chunk is
        /// written from whatever res holds.
        /// </summary>
        internal virtual void Op(decimal[] col1, short[] col2, long[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and short inputs with an int result.
        /// </summary>
        private void process(decimal[] col1, short[] col2, int[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                // Nothing is undone on cancellation: the rows already written by earlier passes
                // remain in _resultColumn.
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and short inputs with an int result. The base body is empty.
        /// </summary>
        internal virtual void Op(decimal[] col1, short[] col2, int[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and short inputs with a short result.
        /// </summary>
        private void process(decimal[] col1, short[] col2, short[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                // A _resLength of exactly 100000 runs one pass with count 100000; 100001 runs two
                // passes.
                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and short inputs with a short result, whose entries hold -32768 to
        /// 32767. The base body does nothing.
        /// </summary>
        internal virtual void Op(decimal[] col1, short[] col2, short[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and short inputs with an sbyte result.
        /// </summary>
        private void process(decimal[] col1, short[] col2, sbyte[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                // Reading column 1 after column 0 is not required for correctness, but both must
                // be in place before the Op call.
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and short inputs with an sbyte result. Only the first count entries are
        /// used.
        /// </summary>
        internal virtual void Op(decimal[] col1, short[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and short inputs with a byte result.
        /// </summary>
        private void process(decimal[] col1, short[] col2, byte[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            // A filter list with zero entries makes a column positional only if the column's Count
            // is also 0.
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and short inputs with a byte result, whose entries hold 0 to 255. The
        /// base body is empty.
        /// </summary>
        internal virtual void Op(decimal[] col1, short[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and short inputs with a char result.
        /// </summary>
        private void process(decimal[] col1, short[] col2, char[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                // Because res is shared across passes, writing before the next iteration is what
                // keeps earlier chunk results from being overwritten unseen.
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and short inputs with a char result. The base body does nothing.
        /// </summary>
        internal virtual void Op(decimal[] col1, short[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and short inputs with a double result.
        /// </summary>
        private void process(decimal[] col1, short[] col2, double[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                // i is a long, so row positions past int range are handled by the loop; only the
                // per-chunk count is narrowed to int.
                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and short inputs with a double result. The base body is empty.
        /// </summary>
        internal virtual void Op(decimal[] col1, short[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and short inputs with a float result.
        /// </summary>
        private void process(decimal[] col1, short[] col2, float[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // count is passed on so Op can ignore stale buffer entries left from a longer
                // previous chunk.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and short inputs with a float result. Without an override res is
        /// written unchanged.
        /// </summary>
        internal virtual void Op(decimal[] col1, short[] col2, float[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and short inputs with a decimal result, the last of the short-column overloads.
        /// </summary>
        private void process(decimal[] col1, short[] col2, decimal[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            // Each offset is fixed once before the loop. Column counts or _range changing during
            // the call would not be reflected.
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and short inputs with a decimal result. The base body does nothing.
        /// </summary>
        internal virtual void Op(decimal[] col1, short[] col2, decimal[] res, int count)
        {
        }

        /// <summary>
        /// First of the overloads whose second column is sbyte; the result is long.
        /// </summary>
        private void process(decimal[] col1, sbyte[] col2, long[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            // The loop bound is _resLength, not either column's Count, so the result length is set
            // by the caller's state, not by the sources.
            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and sbyte inputs with a long result. The base body is empty.
        /// </summary>
        internal virtual void Op(decimal[] col1, sbyte[] col2, long[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and sbyte inputs with an int result.
        /// </summary>
        private void process(decimal[] col1, sbyte[] col2, int[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                // With _resLength 50, one pass runs with count 50, so only 50 entries of each
                // buffer are filled.
                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and sbyte inputs with an int result. Only res[0..count-1] is written
        /// afterwards.
        /// </summary>
        internal virtual void Op(decimal[] col1, sbyte[] col2, int[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and sbyte inputs with a short result.
        /// </summary>
        private void process(decimal[] col1, sbyte[] col2, short[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                // A cancellation set before the call starts stops the loop before any read, so
                // nothing is written.
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and sbyte inputs with a short result. The base body does nothing.
        /// </summary>
        internal virtual void Op(decimal[] col1, sbyte[] col2, short[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and sbyte inputs with an sbyte result.
        /// </summary>
        private void process(decimal[] col1, sbyte[] col2, sbyte[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                // On this positional path, the row read for the chunk at i is i + offset0 in
                // column 0. For example, offset0 200 and i 100000 give row 100200.
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and sbyte inputs with an sbyte result, whose entries hold -128 to 127.
        /// The base body is empty.
        /// </summary>
        internal virtual void Op(decimal[] col1, sbyte[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and sbyte inputs with a byte result.
        /// </summary>
        private void process(decimal[] col1, sbyte[] col2, byte[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Op gets the same arrays on every pass, so any state it keeps per call sees one
                // chunk at a time.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and sbyte inputs with a byte result. Without an override the chunk is
        /// written from res as it stands.
        /// </summary>
        internal virtual void Op(decimal[] col1, sbyte[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and sbyte inputs with a char result.
        /// </summary>
        private void process(decimal[] col1, sbyte[] col2, char[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                // Column 1 falls back to the gathered read whenever a filter list exists and its
                // Count does not match the list's count.
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and sbyte inputs with a char result. The base body does nothing.
        /// </summary>
        internal virtual void Op(decimal[] col1, sbyte[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Decimal and sbyte inputs with a double result, the last combination in this file, built
        /// the same way as the rest.
        /// </summary>
        private void process(decimal[] col1, sbyte[] col2, double[] res)
        {
            int bufSize = 100000;
            bool hasFilterOids = _filterOids != null;
            long offset0 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset1 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool hasNoFilterOids0 = !hasFilterOids || _columns[0].Count == _filterOids.Count;
            bool hasNoFilterOids1 = !hasFilterOids || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; i += bufSize)
            {
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - i, bufSize);
                if (hasNoFilterOids0)
                    _columns[0].ReadArray(i + offset0, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (hasNoFilterOids1)
                    _columns[1].ReadArray(i + offset1, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                Op(col1, col2, res, count);
                // The final pass writes only count entries, so the result column receives exactly
                // _resLength values unless cancelled.
                _resultColumn.WriteArray(i, res, count);
            }
        }

        /// <summary>
        /// Hook for decimal and sbyte inputs with a double result. The base body is empty, so
        /// computed values come only from an override.
        /// </summary>
        internal virtual void Op(decimal[] col1, sbyte[] col2, double[] res, int count)
        {
        }
    }
}
