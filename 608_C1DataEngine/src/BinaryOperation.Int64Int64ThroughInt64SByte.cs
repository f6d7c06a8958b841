/*
 * Evaluates a two-operand operation column by column for every pairing of a long first operand
 * with a long, int, short or sbyte second operand, streaming rows in chunks of at most 100000 into
 * _resultColumn. Each private process overload decides, for each input column separately, whether
 * to read it contiguously from an offset or through _filterOids. It then fills the caller's
 * buffers one chunk at a time, passes them to the Op overload with the same three element types,
 * and writes res back at the chunk's offset. Op is an empty virtual method here, so the
 * per-element work comes from an override of the overload whose types match. The overloads read
 * _columns, _filterOids, _range, _resLength and _cancelled without changing them, and cancellation
 * is noticed only between chunks.
 */
using System;

namespace C1.DataEngine
{
    internal partial class BinaryOperation : BaseOperation
    {
        #region Long
        /// <summary>
        /// Long and long operands with long results. This is the pattern every overload below
        /// repeats; they differ only in buffer element types, which select the Op overload at
        /// compile time. col1, col2 and res are scratch buffers supplied by the caller and reused
        /// for every chunk. Each is handed step items at a time, so each must hold at least
        /// min(_resLength, 100000) items.
        /// </summary>
        private void process(long[] col1, long[] col2, long[] res)
        {

            // v only records whether a filter list exists. The prefiltered flags below test it
            // first, so _filterOids.Count is never read when the filter is null.
            bool v = _filterOids != null;
            // Start offset for a contiguous read of the first column. When the column holds
            // exactly as many rows as the filter list, but a different number than the range, its
            // rows count from position 0, so reading starts at 0; otherwise it starts at
            // _range.StartPosition. With no filter, _filterOids?.Count is null, the lifted
            // comparison is false, and StartPosition is used. Example: a filter of 300 ids, a
            // column of 300 rows and a range length of 1000 give 0; a range length of 300 gives
            // StartPosition.
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            // Same rule for the second column, worked out on its own, since the two inputs can be
            // stored differently.
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            // A column is read contiguously when there is no filter or when its Count equals the
            // filter's Count; only a column whose Count differs is read through _filterOids.
            // Example: with a filter of 300 ids, a first column of 300 rows is read contiguously,
            // while a second column of 5000 rows is read through the filter.
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            // Walks result rows in chunks, advancing k at the end of the body rather than in the
            // header. _cancelled is checked only before each chunk. A chunk already started still
            // reads, computes and writes, so after a cancellation _resultColumn holds rows 0 to k
            // - 1 and nothing beyond.
            for (long k = 0; k < _resLength && !_cancelled;)
            {
                // The chunk size is the remaining row count capped at 100000, so the int cast
                // cannot overflow even when _resLength exceeds int range. Example: _resLength
                // 250000 gives steps of 100000, 100000 and 50000 at k = 0, 100000 and 200000.
                int step = (int)Math.Min(_resLength - k, 100000);
                // A contiguous read starts at column position k + c1_start. The filtered read
                // passes the filter list and the chunk offset k, so there k counts positions in
                // the filter list rather than in the column. Example: with no filter and
                // StartPosition 40, the second chunk reads column positions 100040 to 200039.
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                // The second operand uses its own flag and offset, so within one chunk the two
                // reads can take different paths.
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                // Only the first step slots of each buffer are refreshed. On a final, shorter
                // chunk the tail still holds values from the previous chunk, so an override must
                // loop to count, not to the array length.
                Op(col1, col2, res, step);
                // Results are written from position k, counted from 0, not from
                // _range.StartPosition. Row i of the result therefore matches the i-th row of the
                // range or filter.
                _resultColumn.WriteArray(k, res, step);
                // k moves only after the write, so the write above uses the chunk's own start.
                k += step;
            }
        }

        /// <summary>
        /// Empty in this class: without an override, res keeps whatever the caller's buffer held
        /// and those values are written out. An override must fill the first count slots of res
        /// from the same slots of col1 and col2, since process writes exactly count values.
        /// </summary>
        internal virtual void Op(long[] col1, long[] col2, long[] res, int count) { }

        /// <summary>
        /// Long and long operands with int results. Op receives the long values as read, so any
        /// narrowing to int happens inside the override.
        /// </summary>
        private void process(long[] col1, long[] col2, int[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                // Example: with a filter of 50 ids and a first column of 200 rows, the counts
                // differ, so the first column is read through _filterOids at offset k. A second
                // column of 50 rows matches the filter and is read contiguously.
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override writes count int slots. Because res is reused, a slot it skips would carry
        /// the previous chunk's int into the result column.
        /// </summary>
        internal virtual void Op(long[] col1, long[] col2, int[] res, int count) { }

        /// <summary>
        /// Long and long operands with short results. Only the result buffer type differs from the
        /// overloads above.
        /// </summary>
        private void process(long[] col1, long[] col2, short[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                // With _resLength exactly 100000 there is a single chunk: step is 100000, k
                // becomes 100000, and the loop ends without an empty second pass.
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// Narrowing the long operands to short, and any handling of values out of short range, is
        /// left entirely to the override.
        /// </summary>
        internal virtual void Op(long[] col1, long[] col2, short[] res, int count) { }

        /// <summary>
        /// Long and long operands with sbyte results.
        /// </summary>
        private void process(long[] col1, long[] col2, sbyte[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                // With _resLength 100001 the chunks are 100000 and then 1. On the second pass only
                // slot 0 of each buffer is refreshed, and Op is called with count 1.
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override fills count sbyte slots. Slots past count are never passed to WriteArray,
        /// so leftover values there do not reach the result.
        /// </summary>
        internal virtual void Op(long[] col1, long[] col2, sbyte[] res, int count) { }

        /// <summary>
        /// Long and long operands with byte results.
        /// </summary>
        private void process(long[] col1, long[] col2, byte[] res)
        {

            bool v = _filterOids != null;
            // Example: a filter of 50 ids, a first column of 50 rows, and _range.Length also 50
            // with StartPosition 10. The range-length test fails, so c1_start is 10 and the read
            // starts at position 10 + k, not 0.
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override receives the long operands unchanged and decides how each result becomes a
        /// byte.
        /// </summary>
        internal virtual void Op(long[] col1, long[] col2, byte[] res, int count) { }

        /// <summary>
        /// Long and long operands with char results, written to the result column from a char
        /// buffer that the override fills.
        /// </summary>
        private void process(long[] col1, long[] col2, char[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                // When _resLength is 0 or less, no chunk runs: no column is read, Op is never
                // called, and the result column gets no writes.
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// An override produces char values, which are UTF-16 code units, from the two long inputs
        /// for the first count slots.
        /// </summary>
        internal virtual void Op(long[] col1, long[] col2, char[] res, int count) { }

        /// <summary>
        /// Long and long operands with double results.
        /// </summary>
        private void process(long[] col1, long[] col2, double[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            // Example: _resLength is 250000 and _cancelled turns true during the second chunk.
            // That chunk still writes rows 100000 to 199999, then the check fails and rows from
            // 200000 on are never written.
            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// Conversion of the long operands to double happens in the override; process only supplies
        /// the buffers and the count.
        /// </summary>
        internal virtual void Op(long[] col1, long[] col2, double[] res, int count) { }

        /// <summary>
        /// Long and long operands with float results.
        /// </summary>
        private void process(long[] col1, long[] col2, float[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                // Inside the loop step is between 1 and 100000, because the body runs only while k
                // is below _resLength.
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override fills count float slots from the long pairs. Precision decisions belong to
        /// it, not to process.
        /// </summary>
        internal virtual void Op(long[] col1, long[] col2, float[] res, int count) { }

        /// <summary>
        /// Long and long operands with decimal results, the last result type in the long-by-long
        /// section.
        /// </summary>
        private void process(long[] col1, long[] col2, decimal[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                // Op runs only after both reads for the chunk, so it sees the operands for rows k
                // to k + step - 1 at indexes 0 to step - 1 of its arrays.
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override fills count decimal slots. Decimal buffers take more memory per item than
        /// long ones, yet the chunk cap is still 100000 items.
        /// </summary>
        internal virtual void Op(long[] col1, long[] col2, decimal[] res, int count) { }
        #endregion

        #region Int
        /// <summary>
        /// The second operand is now an int column read into an int buffer, while the first stays
        /// long. Op receives mixed widths, and any widening of the int values is up to the
        /// override.
        /// </summary>
        private void process(long[] col1, int[] col2, long[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            // The second column's offset depends only on its own Count. An int column whose Count
            // equals the filter's can start at 0 while the long column starts at
            // _range.StartPosition.
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override combines long and int inputs slot by slot into long results for the first
        /// count positions.
        /// </summary>
        internal virtual void Op(long[] col1, int[] col2, long[] res, int count) { }

        /// <summary>
        /// Long and int operands with int results.
        /// </summary>
        private void process(long[] col1, int[] col2, int[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                // Both buffers are filled from slot 0 for step items, so a column read through the
                // filter and one read contiguously still pair up by index within the chunk.
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// An override writes count int results; the long operand reaches it unnarrowed.
        /// </summary>
        internal virtual void Op(long[] col1, int[] col2, int[] res, int count) { }

        /// <summary>
        /// Long and int operands with short results.
        /// </summary>
        private void process(long[] col1, int[] col2, short[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                // Example: _resLength 7 gives one chunk of 7, so only slots 0 to 6 of each buffer
                // are read, computed and written.
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override produces short values from each long and int pair.
        /// </summary>
        internal virtual void Op(long[] col1, int[] col2, short[] res, int count) { }

        /// <summary>
        /// Long and int operands with sbyte results.
        /// </summary>
        private void process(long[] col1, int[] col2, sbyte[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                // A filter that exists but matches neither column's Count sends both reads through
                // _filterOids. The same offset k is used for each, so both operands come from the
                // same filter positions.
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override fills count sbyte slots from the long and int inputs.
        /// </summary>
        internal virtual void Op(long[] col1, int[] col2, sbyte[] res, int count) { }

        /// <summary>
        /// Long and int operands with byte results.
        /// </summary>
        private void process(long[] col1, int[] col2, byte[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override decides how each long and int pair maps to a byte.
        /// </summary>
        internal virtual void Op(long[] col1, int[] col2, byte[] res, int count) { }

        /// <summary>
        /// Long and int operands with char results.
        /// </summary>
        private void process(long[] col1, int[] col2, char[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override fills count char slots from the long and int pairs.
        /// </summary>
        internal virtual void Op(long[] col1, int[] col2, char[] res, int count) { }

        /// <summary>
        /// Long and int operands with double results.
        /// </summary>
        private void process(long[] col1, int[] col2, double[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                // Example: _resLength 300000 gives three full chunks of 100000 at k = 0, 100000
                // and 200000, and then k equals _resLength.
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override converts and combines long and int inputs into count doubles.
        /// </summary>
        internal virtual void Op(long[] col1, int[] col2, double[] res, int count) { }

        /// <summary>
        /// Long and int operands with float results.
        /// </summary>
        private void process(long[] col1, int[] col2, float[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override fills count float slots from the long and int inputs.
        /// </summary>
        internal virtual void Op(long[] col1, int[] col2, float[] res, int count) { }

        /// <summary>
        /// Long and int operands with decimal results, ending the int section.
        /// </summary>
        private void process(long[] col1, int[] col2, decimal[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override fills count decimal slots; process writes them at offset k.
        /// </summary>
        internal virtual void Op(long[] col1, int[] col2, decimal[] res, int count) { }
        #endregion

        #region Short
        /// <summary>
        /// The second operand is now a short column read into a short buffer, paired with the long
        /// first column and long results.
        /// </summary>
        private void process(long[] col1, short[] col2, long[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            // As with the other widths, a short column whose Count equals the filter's is treated
            // as already filtered, independent of the long column.
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override combines long and short inputs into count long results.
        /// </summary>
        internal virtual void Op(long[] col1, short[] col2, long[] res, int count) { }

        /// <summary>
        /// Long and short operands with int results.
        /// </summary>
        private void process(long[] col1, short[] col2, int[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                // Example: with no filter and StartPosition 0, chunk k = 100000 reads positions
                // 100000 to 199999 of both columns.
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override maps each long and short pair to an int.
        /// </summary>
        internal virtual void Op(long[] col1, short[] col2, int[] res, int count) { }

        /// <summary>
        /// Long and short operands with short results.
        /// </summary>
        private void process(long[] col1, short[] col2, short[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override writes count short slots; narrowing of the long operand happens there.
        /// </summary>
        internal virtual void Op(long[] col1, short[] col2, short[] res, int count) { }

        /// <summary>
        /// Long and short operands with sbyte results.
        /// </summary>
        private void process(long[] col1, short[] col2, sbyte[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override fills count sbyte slots from the long and short inputs.
        /// </summary>
        internal virtual void Op(long[] col1, short[] col2, sbyte[] res, int count) { }

        /// <summary>
        /// Long and short operands with byte results.
        /// </summary>
        private void process(long[] col1, short[] col2, byte[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override decides how each long and short pair becomes a byte.
        /// </summary>
        internal virtual void Op(long[] col1, short[] col2, byte[] res, int count) { }

        /// <summary>
        /// Long and short operands with char results.
        /// </summary>
        private void process(long[] col1, short[] col2, char[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override fills count char slots from the long and short pairs.
        /// </summary>
        internal virtual void Op(long[] col1, short[] col2, char[] res, int count) { }

        /// <summary>
        /// Long and short operands with double results.
        /// </summary>
        private void process(long[] col1, short[] col2, double[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override converts the long and short inputs into count doubles.
        /// </summary>
        internal virtual void Op(long[] col1, short[] col2, double[] res, int count) { }

        /// <summary>
        /// Long and short operands with float results.
        /// </summary>
        private void process(long[] col1, short[] col2, float[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override fills count float slots from the long and short inputs.
        /// </summary>
        internal virtual void Op(long[] col1, short[] col2, float[] res, int count) { }

        /// <summary>
        /// Long and short operands with decimal results, ending the short section.
        /// </summary>
        private void process(long[] col1, short[] col2, decimal[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override fills count decimal slots from the long and short pairs.
        /// </summary>
        internal virtual void Op(long[] col1, short[] col2, decimal[] res, int count) { }
        #endregion

        #region Sbyte
        /// <summary>
        /// The second operand is now an sbyte column read into an sbyte buffer, with long results.
        /// This section pairs the sbyte operand only with long, int, short and sbyte results.
        /// </summary>
        private void process(long[] col1, sbyte[] col2, long[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            // Each column's offset is computed from its own Count. An sbyte column stored as
            // filtered rows starts at 0 when its Count differs from the range length.
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override combines long and sbyte inputs into count long results.
        /// </summary>
        internal virtual void Op(long[] col1, sbyte[] col2, long[] res, int count) { }

        /// <summary>
        /// Long and sbyte operands with int results.
        /// </summary>
        private void process(long[] col1, sbyte[] col2, int[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                // The sbyte buffer and the long buffer are each filled for step items per chunk,
                // so both must hold at least min(_resLength, 100000) items.
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override maps each long and sbyte pair to an int.
        /// </summary>
        internal virtual void Op(long[] col1, sbyte[] col2, int[] res, int count) { }

        /// <summary>
        /// Long and sbyte operands with short results.
        /// </summary>
        private void process(long[] col1, sbyte[] col2, short[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override fills count short slots from the long and sbyte inputs.
        /// </summary>
        internal virtual void Op(long[] col1, sbyte[] col2, short[] res, int count) { }

        /// <summary>
        /// Long and sbyte operands with sbyte results, the last overload in this class part.
        /// </summary>
        private void process(long[] col1, sbyte[] col2, sbyte[] res)
        {

            bool v = _filterOids != null;
            long c1_start = _columns[0].Count == _filterOids?.Count && _columns[0].Count != _range.Length ? 0 : _range.StartPosition;
            long c2_start = _columns[1].Count == _filterOids?.Count && _columns[1].Count != _range.Length ? 0 : _range.StartPosition;
            bool col1_prefiltered = !v || _columns[0].Count == _filterOids.Count;
            bool col2_prefiltered = !v || _columns[1].Count == _filterOids.Count;

            for (long k = 0; k < _resLength && !_cancelled;)
            {
                // Example: _resLength 150000 gives chunks of 100000 and 50000; the second call to
                // Op gets count 50000.
                int step = (int)Math.Min(_resLength - k, 100000);
                if (col1_prefiltered) _columns[0].ReadArray(k + c1_start, col1, step); else _columns[0].ReadArray(_filterOids, k, col1, step);
                if (col2_prefiltered) _columns[1].ReadArray(k + c2_start, col2, step); else _columns[1].ReadArray(_filterOids, k, col2, step);
                Op(col1, col2, res, step);
                _resultColumn.WriteArray(k, res, step);
                k += step;
            }
        }

        /// <summary>
        /// The override writes count sbyte results from the long and sbyte operands; process then
        /// writes them at offset k.
        /// </summary>
        internal virtual void Op(long[] col1, sbyte[] col2, sbyte[] res, int count) { }

        #endregion
    }
}
