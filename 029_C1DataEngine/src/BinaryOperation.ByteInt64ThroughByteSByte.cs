/*
 * Computes a two-column operation in fixed-size chunks. Each process overload reads up to 100000
 * rows from _columns[0] as bytes and from _columns[1] as long, int, short or sbyte values into
 * buffers the caller supplies. It then passes them to the Op overload with the same parameter
 * types, which fills a result buffer, and writes that buffer to _resultColumn at the same result
 * position. Which source rows are read depends on state shared through the base class:
 * _filterOids, _range and _resLength. Within each chunk the order is fixed: read both inputs, then
 * call Op, then write.
 */
using System;

namespace C1.DataEngine
{
    /// <summary>
    /// Pairs each process loop with an Op hook for one combination of input and result types. The
    /// Op bodies here are empty, so the values written to _resultColumn come only from what an
    /// override of the matching Op puts into res.
    /// </summary>
    internal class BinaryOperation : BaseOperation
    {
        /// <summary>
        /// Runs the operation for byte and long inputs with a char result. col1, col2 and res are
        /// reused as scratch buffers for every chunk and the loop never allocates, so each must
        /// hold at least min(_resLength, 100000) elements.
        /// </summary>
        private void process(byte[] col1, long[] col2, char[] res)
        {
            // A non-null _filterOids forces both start offsets below to zero. Each column then
            // chooses between a positional read and a read through the filter.
            bool hasFilter = _filterOids != null;
            // Start row for _columns[0]. It is zero when filtering or when the column's Count
            // equals _range.Length, and _range.StartPosition otherwise. Example: with a range
            // starting at 500 of length 1000, a 1000-row column reads from row 0, while a 5000-row
            // column reads from row 500, so its chunk at io 100000 begins at row 100500.
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            // Same rule for _columns[1], decided on its own Count, so one column can be offset
            // while the other starts at zero.
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            // True when there is no filter, or when the column has exactly as many rows as
            // _filterOids. The || short-circuits, so _filterOids.Count is only evaluated when the
            // filter exists. Example: 300 filter entries with a 300-row column give a positional
            // read, while a 5000-row column goes through the filter.
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            // Decided separately for _columns[1], so the two inputs can take different read paths
            // in the same loop.
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            // io is the zero-based position in the result. The same value drives the source
            // offset, the position passed with the filter, and the write position.
            long io = 0;
            // When _resLength is zero or negative the body never runs and nothing is written.
            while (io < _resLength)
            {
                // Caps each chunk at 100000 rows, which also keeps the cast to int in range.
                // Example: a _resLength of 250000 gives chunks of 100000, 100000 and 50000 at io
                // 0, 100000 and 200000.
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    // Positional read of read rows starting at row o1 + io, placed at the front of
                    // col1.
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    // Filtered read. It passes _filterOids with io instead of o1 + io, so the
                    // offset given is a result position rather than an absolute row number.
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                // Both buffers are filled for this chunk before Op runs. Only the first read
                // entries of col1, col2 and res belong to this chunk; on a short last chunk, the
                // later entries still hold data from the previous one.
                Op(col1, col2, res, read);
                // Writes at io, not at o1 + io, so the result column is always zero-based and
                // covers positions 0 to _resLength - 1, whatever the range start.
                _resultColumn.WriteArray(io, res, read);
                // Advanced only after the write, so both reads, Op and the write in this pass all
                // use the same io.
                io += read;
            }
        }

        /// <summary>
        /// Char-result hook, called once per chunk with count at most 100000. The body is empty, so
        /// unless it is overridden, res keeps whatever it already held and process writes that.
        /// </summary>
        internal virtual void Op(byte[] col1, long[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Byte and long inputs with a double result, using the same chunk loop. Example: a filter
        /// of 120000 entries with both columns at 120000 rows gives o1 = o2 = 0 and positional
        /// reads for both, in passes of 100000 and 20000.
        /// </summary>
        private void process(byte[] col1, long[] col2, double[] res)
        {
            bool hasFilter = _filterOids != null;
            // Zero here whenever a filter exists, even when the column is longer than the filter,
            // because that column is then read through _filterOids instead.
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                // col2 holds 64-bit values and res holds doubles; only the first read entries are
                // meaningful for this chunk.
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Double-result hook for byte and long inputs. count equals the size of the chunk just
        /// read.
        /// </summary>
        internal virtual void Op(byte[] col1, long[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Byte and long inputs with a float result. Example: with no filter, a first column of
        /// exactly _range.Length rows and a longer second column, o1 is 0 but o2 is
        /// _range.StartPosition, so result row k pairs first-column row k with second-column row
        /// StartPosition + k.
        /// </summary>
        private void process(byte[] col1, long[] col2, float[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Float-result hook for byte and long inputs; it receives the same col1 and col2 arrays
        /// that process just filled.
        /// </summary>
        internal virtual void Op(byte[] col1, long[] col2, float[] res, int count)
        {
        }

        /// <summary>
        /// Byte and long inputs with a decimal result. Example: a 50-entry filter, a 50-row first
        /// column and a 9000-row second column give a positional read of the first from 0, a
        /// filtered read of the second, and one 50-row pass.
        /// </summary>
        private void process(byte[] col1, long[] col2, decimal[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                // Entries of res past read are left over from earlier work and are not passed on,
                // because WriteArray is given read as its length.
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Decimal-result hook for byte and long inputs; res slots past count are not written by
        /// this chunk.
        /// </summary>
        internal virtual void Op(byte[] col1, long[] col2, decimal[] res, int count)
        {
        }

        /// <summary>
        /// Byte and int inputs with a long result. Example: a _resLength of exactly 100000 gives
        /// one pass with read = 100000, after which io equals _resLength and the loop stops.
        /// </summary>
        private void process(byte[] col1, int[] col2, long[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                // With 100000 rows left, Math.Min returns 100000, so a result length that is a
                // multiple of the cap ends without an empty final pass.
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Long-result hook for byte and int inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, int[] col2, long[] res, int count)
        {
        }

        /// <summary>
        /// Byte and int inputs with an int result. Example: a _resLength of 100001 gives two
        /// passes, the second reading one row at io 100000 and writing it at result position
        /// 100000.
        /// </summary>
        private void process(byte[] col1, int[] col2, int[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                // On that second pass read is 1, so only col1[0], col2[0] and res[0] take part.
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Int-result hook for byte and int inputs; it is handed one chunk at a time, never the
        /// whole column.
        /// </summary>
        internal virtual void Op(byte[] col1, int[] col2, int[] res, int count)
        {
        }

        /// <summary>
        /// Byte and int inputs with a short result. With no filter both flags below are true and
        /// the loop is purely positional, reading from o1 + io and o2 + io.
        /// </summary>
        private void process(byte[] col1, int[] col2, short[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            // When _filterOids is null this expression is true without touching _filterOids.Count.
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Short-result hook for byte and int inputs; col2 carries 32-bit values while res holds
        /// 16-bit ones.
        /// </summary>
        internal virtual void Op(byte[] col1, int[] col2, short[] res, int count)
        {
        }

        /// <summary>
        /// Byte and int inputs with an sbyte result. Example: a range starting at 10 of length 20,
        /// both columns at 100 rows and a _resLength of 20 give o1 = o2 = 10, and one pass reads
        /// rows 10 to 29 of each and writes result rows 0 to 19.
        /// </summary>
        private void process(byte[] col1, int[] col2, sbyte[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Sbyte-result hook for byte and int inputs; res elements range from -128 to 127.
        /// </summary>
        internal virtual void Op(byte[] col1, int[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Byte and int inputs with a byte result, so col1 and res share an element type but are
        /// separate buffers here.
        /// </summary>
        private void process(byte[] col1, int[] col2, byte[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            // A filter of 1000 entries against a 1000-row column keeps this read positional,
            // starting at io because o1 is zero under a filter.
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    // If neither column's Count matches the filter length, both inputs come
                    // through _filterOids with the same io.
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Byte-result hook for byte and int inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, int[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Byte and int inputs with a char result. The loop calls Op and WriteArray with the same
        /// res array, so anything that replaces res between calls would break the hand-off.
        /// </summary>
        private void process(byte[] col1, int[] col2, char[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                // read never exceeds the remaining count, so the last chunk stops exactly at
                // _resLength.
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Char-result hook for byte and int inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, int[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Byte and int inputs with a double result. Example: with no filter, _range.Length 400 and
        /// a 400-row first column, o1 is 0; the same column at 401 rows would instead start at
        /// _range.StartPosition.
        /// </summary>
        private void process(byte[] col1, int[] col2, double[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Double-result hook for byte and int inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, int[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Byte and int inputs with a float result. The result is written chunk by chunk, so with a
        /// _resLength of 300000 _resultColumn receives three writes at 0, 100000 and 200000.
        /// </summary>
        private void process(byte[] col1, int[] col2, float[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Float-result hook for byte and int inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, int[] col2, float[] res, int count)
        {
        }

        /// <summary>
        /// Byte and int inputs with a decimal result. The three buffers must each fit
        /// min(_resLength, 100000) elements; for a _resLength of 40 that is 40.
        /// </summary>
        private void process(byte[] col1, int[] col2, decimal[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Decimal-result hook for byte and int inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, int[] col2, decimal[] res, int count)
        {
        }

        /// <summary>
        /// Byte and short inputs with a long result. Example: a 10-entry filter with a 10-row
        /// second column and a 2000-row first column reads the second positionally and the first
        /// through _filterOids.
        /// </summary>
        private void process(byte[] col1, short[] col2, long[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                // The remaining count is a long; the min caps it before the cast, so a _resLength
                // above int.MaxValue still yields valid chunk sizes.
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Long-result hook for byte and short inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, short[] col2, long[] res, int count)
        {
        }

        /// <summary>
        /// Byte and short inputs with an int result, following the same read, Op, write order per
        /// chunk.
        /// </summary>
        private void process(byte[] col1, short[] col2, int[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                // A _resLength of 1 gives one pass with read = 1.
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Int-result hook for byte and short inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, short[] col2, int[] res, int count)
        {
        }

        /// <summary>
        /// Byte and short inputs with a short result. Example: with no filter and both columns
        /// longer than _range.Length, both start at _range.StartPosition and stay in step row for
        /// row.
        /// </summary>
        private void process(byte[] col1, short[] col2, short[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Short-result hook for byte and short inputs; col2 and res share an element type but are
        /// different arrays here.
        /// </summary>
        internal virtual void Op(byte[] col1, short[] col2, short[] res, int count)
        {
        }

        /// <summary>
        /// Byte and short inputs with an sbyte result.
        /// </summary>
        private void process(byte[] col1, short[] col2, sbyte[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                // Example: after two full chunks of a 230000-row result, io is 200000 and this
                // pass reads 30000.
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Sbyte-result hook for byte and short inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, short[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Byte and short inputs with a byte result.
        /// </summary>
        private void process(byte[] col1, short[] col2, byte[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            // Compared with _filterOids.Count, not _range.Length, so under a filter the range
            // plays no part in where rows come from.
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Byte-result hook for byte and short inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, short[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Byte and short inputs with a char result; char elements are 16-bit unsigned values from
        /// 0 to 65535.
        /// </summary>
        private void process(byte[] col1, short[] col2, char[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                // By now both inputs hold this chunk; calling Op before either read would hand it
                // values from the previous chunk.
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Char-result hook for byte and short inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, short[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Byte and short inputs with a double result. Example: with no filter, _range.Length 0 and
        /// empty columns, o1 and o2 are 0, and the loop runs only if _resLength is positive.
        /// </summary>
        private void process(byte[] col1, short[] col2, double[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Double-result hook for byte and short inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, short[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Byte and short inputs with a float result.
        /// </summary>
        private void process(byte[] col1, short[] col2, float[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                // Only after this call does res hold the chunk that the next line writes at io.
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Float-result hook for byte and short inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, short[] col2, float[] res, int count)
        {
        }

        /// <summary>
        /// Byte and short inputs with a decimal result. A 100000-element res buffer is enough for
        /// any _resLength, because no chunk is larger.
        /// </summary>
        private void process(byte[] col1, short[] col2, decimal[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Decimal-result hook for byte and short inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, short[] col2, decimal[] res, int count)
        {
        }

        /// <summary>
        /// Byte and sbyte inputs with a long result; col2 elements range from -128 to 127.
        /// </summary>
        private void process(byte[] col1, sbyte[] col2, long[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                // A _resLength of 99999 gives a single pass of 99999 rows.
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Long-result hook for byte and sbyte inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, sbyte[] col2, long[] res, int count)
        {
        }

        /// <summary>
        /// Byte and sbyte inputs with an int result. Example: with no filter and a first column
        /// exactly as long as the range, the first starts at row 0 even when _range.StartPosition
        /// is large.
        /// </summary>
        private void process(byte[] col1, sbyte[] col2, int[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Int-result hook for byte and sbyte inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, sbyte[] col2, int[] res, int count)
        {
        }

        /// <summary>
        /// Byte and sbyte inputs with a short result.
        /// </summary>
        private void process(byte[] col1, sbyte[] col2, short[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                // Recomputed each pass from the remaining count, so only the final chunk can be
                // shorter than 100000.
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Short-result hook for byte and sbyte inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, sbyte[] col2, short[] res, int count)
        {
        }

        /// <summary>
        /// Byte and sbyte inputs with an sbyte result, so col2 and res share an element type.
        /// </summary>
        private void process(byte[] col1, sbyte[] col2, sbyte[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            // Example: a filter of 5 entries and a 5-row first column give true, so the first
            // column reads rows io onward, which is rows 0 to 4.
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Sbyte-result hook for byte and sbyte inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, sbyte[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Byte and sbyte inputs with a byte result, so col1 and res share an element type.
        /// </summary>
        private void process(byte[] col1, sbyte[] col2, byte[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                // The length passed is read, not res.Length, so a buffer larger than the chunk
                // does not spill extra entries into the result.
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Byte-result hook for byte and sbyte inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, sbyte[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Byte and sbyte inputs with a char result.
        /// </summary>
        private void process(byte[] col1, sbyte[] col2, char[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    // io here is the same value used for the write below, so filtered and
                    // positional columns line up at the same result position.
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Char-result hook for byte and sbyte inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, sbyte[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Byte and sbyte inputs with a double result. Example: a _resLength of 200000 gives
        /// exactly two full passes, with io ending at 200000.
        /// </summary>
        private void process(byte[] col1, sbyte[] col2, double[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                io += read;
            }
        }

        /// <summary>
        /// Double-result hook for byte and sbyte inputs.
        /// </summary>
        internal virtual void Op(byte[] col1, sbyte[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Byte and sbyte inputs with a float result, using the same offsets, filter checks and
        /// 100000-row chunks as the overloads above.
        /// </summary>
        private void process(byte[] col1, sbyte[] col2, float[] res)
        {
            bool hasFilter = _filterOids != null;
            long o1 = hasFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long o2 = hasFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool hasFilter1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool hasFilter2 = !hasFilter || _columns[1].Count == _filterOids.Count;
            long io = 0;
            while (io < _resLength)
            {
                int read = (int)Math.Min(_resLength - io, 100000L);
                if (hasFilter1)
                {
                    _columns[0].ReadArray(o1 + io, col1, read);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, io, col1, read);
                }
                if (hasFilter2)
                {
                    _columns[1].ReadArray(o2 + io, col2, read);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, io, col2, read);
                }
                Op(col1, col2, res, read);
                _resultColumn.WriteArray(io, res, read);
                // io increases by at least 1 on every pass while rows remain, so the loop always
                // ends.
                io += read;
            }
        }

        /// <summary>
        /// Float-result hook for byte and sbyte inputs; like the other Op overloads, its body here
        /// leaves res unchanged.
        /// </summary>
        internal virtual void Op(byte[] col1, sbyte[] col2, float[] res, int count)
        {
        }
    }
}
