/*
 * Evaluates a two-operand column operation in chunks. Each process overload reads up to 100000
 * values from _columns[0] and _columns[1] into buffers the caller supplies, passes them to the
 * matching virtual Op overload to fill the result buffer, and writes that buffer into
 * _resultColumn at the same position. The overloads differ only in the element types of the two
 * operands and of the result, so the types of the buffers decide both which loop runs and which Op
 * it calls. They all read the instance fields _filterOids, _range, _resLength, _cancelled and
 * _resultColumn, and none of them assigns to these fields. Every Op body here is empty, so the
 * per-element arithmetic has to come from overrides in derived classes.
 */
using System;

namespace C1.DataEngine
{
    internal partial class BinaryOperation : BaseOperation
    {
        /// <summary>
        /// Runs the loop for long and double operands with decimal results. Every other process
        /// overload in this file repeats these steps exactly, so the comments inside this one apply
        /// to all of them. It reads, computes and writes one chunk at a time and reuses col1, col2
        /// and res for every chunk instead of allocating new arrays.
        /// </summary>
        void process(long[] col1, double[] col2, decimal[] res)
        {
            // A non-null _filterOids means the result rows follow a list of selected row ids, not
            // a contiguous range. Both the start offsets and the read mode below depend on this
            // flag.
            bool hasFilter = _filterOids != null;
            // With no filter, a column whose Count differs from _range.Length is read as a full
            // column, so every read is shifted by _range.StartPosition. A column already sized to
            // the range is read from 0. Example: Count 1000000, StartPosition 200 and Length 500
            // give an offset of 200, so the chunk at resPosition 0 reads rows 200 onward. When a
            // filter is present the offset is always 0.
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            // This offset is worked out separately from column 0's. One operand can therefore be
            // range-sized and the other full-length in the same call.
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            // True when the column can be read by position: either there is no filter, or the
            // column's Count equals the number of filter ids, so it already holds one value per
            // selected row. False sends the read through the id list instead.
            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            // Same test for the second operand. Because each side picks its own read path, one
            // pre-filtered column and one unfiltered column can be combined in the same call.
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            // This index points into the result column and, for positional reads, into the operand
            // columns as well. It advances by one chunk per pass.
            long resPosition = 0;

            // If _resLength is zero the loop never runs, so nothing is read and nothing is written
            // to _resultColumn.
            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                // The chunk size is the remaining length capped at 100000, so the cast to int
                // cannot overflow. Example: _resLength 250000 gives chunks of 100000, 100000 and
                // 50000. On the last pass only the first 50000 elements of each buffer are
                // refreshed.
                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                // The positional read copies count values starting at resPosition plus the offset.
                // When a filter is present, this branch runs only for a column whose length
                // already matches the id list, and its offset is then 0. The other branch uses the
                // ids from index resPosition onward to pick which rows to copy.
                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                // The second operand follows the same rule with its own offset and flag. After
                // both reads, element i of col1 and element i of col2 belong to the same result
                // row, resPosition + i.
                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                // The call goes to the Op overload with the same three element types. Only the
                // first count elements of each buffer belong to the current chunk; later elements
                // can still hold values from an earlier, larger chunk.
                Op(col1, col2, res, count);

                // Writes the chunk back at resPosition, so the result column fills in order. If
                // cancellation stops the loop, chunks already written stay in place and later
                // positions are not touched.
                _resultColumn.WriteArray(resPosition, res, count);

                // Advancing only after the write keeps resPosition equal to the number of result
                // rows stored so far. That is also the point where a cancelled run stops.
                resPosition += count;
            }
        }

        /// <summary>
        /// Per-chunk hook for long and double operands with decimal results. The base body is
        /// empty, so unless a derived class overrides it, the loop writes res exactly as it was
        /// passed in.
        /// </summary>
        virtual internal void Op(long[] col1, double[] col2, decimal[] res, int count) { }
        /// <summary>
        /// The same chunked loop for long and float operands with long results. Only the buffer
        /// types differ from the long-by-double overload above.
        /// </summary>
        void process(long[] col1, float[] col2, long[] res)
        {
            bool hasFilter = _filterOids != null;
            // Example with a filter present: because _filterOids is non-null, this offset is 0
            // even when Count differs from _range.Length. The filter ids, not the range, then
            // decide which rows are read.
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            // Example: with 300 filter ids, a column of 300 values gives true, so its rows 0 to
            // 299 are read directly. A column of 10000 values gives false and is read through the
            // ids.
            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                // Example: a _resLength of exactly 100000 gives a single pass. A _resLength of
                // 100001 gives a pass of 100000 and then a pass of 1.
                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for long and float operands with long results; the base body does nothing.
        /// </summary>
        virtual internal void Op(long[] col1, float[] col2, long[] res, int count) { }
        /// <summary>
        /// Chunked loop for long and float operands with int results. The filter and offset rules
        /// are the same as in the first overload.
        /// </summary>
        void process(long[] col1, float[] col2, int[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            // _cancelled is checked only at the top of each pass. A chunk that has already started
            // still runs Op and its write, so at most one more chunk of up to 100000 rows is
            // stored after cancellation is requested.
            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for long and float operands with int results. Overrides are handed count so they
        /// can limit themselves to the current chunk.
        /// </summary>
        virtual internal void Op(long[] col1, float[] col2, int[] res, int count) { }
        /// <summary>
        /// Chunked loop for long and float operands with short results, the 16-bit signed type.
        /// </summary>
        void process(long[] col1, float[] col2, short[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                // Example: with _resLength 100 the single pass has count 100, so each buffer needs
                // at least 100 elements for that call.
                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for long and float operands with short results. Any narrowing from the operand
        /// types to short happens only inside an override.
        /// </summary>
        virtual internal void Op(long[] col1, float[] col2, short[] res, int count) { }
        /// <summary>
        /// Chunked loop for long and float operands with sbyte results, whose range is -128 to 127.
        /// </summary>
        void process(long[] col1, float[] col2, sbyte[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                // The cap keeps each pass within the reused buffers however long _resLength is. A
                // result of 1000000 rows takes ten passes of 100000.
                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for long and float operands with sbyte results; the base body leaves res untouched.
        /// </summary>
        virtual internal void Op(long[] col1, float[] col2, sbyte[] res, int count) { }
        /// <summary>
        /// Chunked loop for long and float operands with byte results, whose range is 0 to 255.
        /// </summary>
        void process(long[] col1, float[] col2, byte[] res)
        {
            bool hasFilter = _filterOids != null;
            // This is the same range shift as in the first overload. Both operand offsets are
            // fixed before the loop and stay the same for every chunk.
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for long and float operands with byte results.
        /// </summary>
        virtual internal void Op(long[] col1, float[] col2, byte[] res, int count) { }
        /// <summary>
        /// Chunked loop for long and float operands with char results. Char is C#'s 16-bit unsigned
        /// UTF-16 code unit.
        /// </summary>
        void process(long[] col1, float[] col2, char[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            // The flag is computed once, so a column's read mode cannot change between chunks
            // within a single call.
            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for long and float operands with char results.
        /// </summary>
        virtual internal void Op(long[] col1, float[] col2, char[] res, int count) { }
        /// <summary>
        /// Chunked loop for long and float operands with double results.
        /// </summary>
        void process(long[] col1, float[] col2, double[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                // Example with a filter: 150000 filter ids and _resLength 150000 give two passes.
                // The second pass reads ids from index 100000 for the 50000 remaining rows.
                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for long and float operands with double results; the base body is empty.
        /// </summary>
        virtual internal void Op(long[] col1, float[] col2, double[] res, int count) { }
        /// <summary>
        /// Chunked loop for long and float operands with float results.
        /// </summary>
        void process(long[] col1, float[] col2, float[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                // resPosition only ever grows in steps of count, so the difference here is always
                // positive while the loop runs.
                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for long and float operands with float results.
        /// </summary>
        virtual internal void Op(long[] col1, float[] col2, float[] res, int count) { }
        /// <summary>
        /// Chunked loop for long and float operands with decimal results.
        /// </summary>
        void process(long[] col1, float[] col2, decimal[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for long and float operands with decimal results. Only res[0] to res[count - 1] are
        /// written back for the chunk.
        /// </summary>
        virtual internal void Op(long[] col1, float[] col2, decimal[] res, int count) { }
        /// <summary>
        /// Chunked loop for long and decimal operands with long results. From this point the second
        /// buffer holds decimal values.
        /// </summary>
        void process(long[] col1, decimal[] col2, long[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                // Example: _resLength 350000 gives passes at resPosition 0, 100000, 200000 and
                // 300000, and the last pass has count 50000.
                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for long and decimal operands with long results.
        /// </summary>
        virtual internal void Op(long[] col1, decimal[] col2, long[] res, int count) { }
        /// <summary>
        /// Chunked loop for long and decimal operands with int results.
        /// </summary>
        void process(long[] col1, decimal[] col2, int[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            // A run that is not cancelled stops once resPosition reaches _resLength, after exactly
            // ceil(_resLength / 100000) passes.
            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for long and decimal operands with int results; the base body does nothing.
        /// </summary>
        virtual internal void Op(long[] col1, decimal[] col2, int[] res, int count) { }
        /// <summary>
        /// Chunked loop for long and decimal operands with short results.
        /// </summary>
        void process(long[] col1, decimal[] col2, short[] res)
        {
            bool hasFilter = _filterOids != null;
            // Example: a range-sized column of Count 500 with _range.Length 500 gives offset 0,
            // even when _range.StartPosition is 200.
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for long and decimal operands with short results.
        /// </summary>
        virtual internal void Op(long[] col1, decimal[] col2, short[] res, int count) { }
        /// <summary>
        /// Chunked loop for long and decimal operands with sbyte results.
        /// </summary>
        void process(long[] col1, decimal[] col2, sbyte[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for long and decimal operands with sbyte results. Whatever it places in res is what
        /// WriteArray stores for the chunk.
        /// </summary>
        virtual internal void Op(long[] col1, decimal[] col2, sbyte[] res, int count) { }
        /// <summary>
        /// Chunked loop for long and decimal operands with byte results.
        /// </summary>
        void process(long[] col1, decimal[] col2, byte[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                // For one chunk, reading both operands, computing and writing always happen in
                // that order. The result for a chunk is written only after both of its operand
                // reads are done.
                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for long and decimal operands with byte results.
        /// </summary>
        virtual internal void Op(long[] col1, decimal[] col2, byte[] res, int count) { }
        /// <summary>
        /// Chunked loop for long and decimal operands with char results.
        /// </summary>
        void process(long[] col1, decimal[] col2, char[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for long and decimal operands with char results.
        /// </summary>
        virtual internal void Op(long[] col1, decimal[] col2, char[] res, int count) { }
        /// <summary>
        /// Chunked loop for long and decimal operands with double results.
        /// </summary>
        void process(long[] col1, decimal[] col2, double[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            // Example: cancellation requested while the pass at resPosition 200000 is running lets
            // that pass finish. The loop then breaks with resPosition 300000, so 300000 rows are
            // stored.
            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for long and decimal operands with double results.
        /// </summary>
        virtual internal void Op(long[] col1, decimal[] col2, double[] res, int count) { }
        /// <summary>
        /// Chunked loop for long and decimal operands with float results.
        /// </summary>
        void process(long[] col1, decimal[] col2, float[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for long and decimal operands with float results; the base body is empty.
        /// </summary>
        virtual internal void Op(long[] col1, decimal[] col2, float[] res, int count) { }
        /// <summary>
        /// Chunked loop for long and decimal operands with decimal results.
        /// </summary>
        void process(long[] col1, decimal[] col2, decimal[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for long and decimal operands with decimal results.
        /// </summary>
        virtual internal void Op(long[] col1, decimal[] col2, decimal[] res, int count) { }
        /// <summary>
        /// Chunked loop for int and long operands with long results. Here the first operand buffer
        /// holds int values and the second holds long values.
        /// </summary>
        void process(int[] col1, long[] col2, long[] res)
        {
            bool hasFilter = _filterOids != null;
            // Example without a filter: Count 800 with _range.Length 800 reads from 0, while Count
            // 5000 with StartPosition 4000 and Length 800 reads rows 4000 to 4799.
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for int and long operands with long results.
        /// </summary>
        virtual internal void Op(int[] col1, long[] col2, long[] res, int count) { }
        /// <summary>
        /// Chunked loop for int and long operands with int results.
        /// </summary>
        void process(int[] col1, long[] col2, int[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for int and long operands with int results; the base body leaves res as passed.
        /// </summary>
        virtual internal void Op(int[] col1, long[] col2, int[] res, int count) { }
        /// <summary>
        /// Chunked loop for int and long operands with short results.
        /// </summary>
        void process(int[] col1, long[] col2, short[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for int and long operands with short results.
        /// </summary>
        virtual internal void Op(int[] col1, long[] col2, short[] res, int count) { }
        /// <summary>
        /// Chunked loop for int and long operands with sbyte results.
        /// </summary>
        void process(int[] col1, long[] col2, sbyte[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for int and long operands with sbyte results.
        /// </summary>
        virtual internal void Op(int[] col1, long[] col2, sbyte[] res, int count) { }
        /// <summary>
        /// Chunked loop for int and long operands with byte results.
        /// </summary>
        void process(int[] col1, long[] col2, byte[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for int and long operands with byte results.
        /// </summary>
        virtual internal void Op(int[] col1, long[] col2, byte[] res, int count) { }
        /// <summary>
        /// Chunked loop for int and long operands with char results.
        /// </summary>
        void process(int[] col1, long[] col2, char[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for int and long operands with char results.
        /// </summary>
        virtual internal void Op(int[] col1, long[] col2, char[] res, int count) { }
        /// <summary>
        /// Chunked loop for int and long operands with double results.
        /// </summary>
        void process(int[] col1, long[] col2, double[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for int and long operands with double results.
        /// </summary>
        virtual internal void Op(int[] col1, long[] col2, double[] res, int count) { }
        /// <summary>
        /// Chunked loop for int and long operands with float results.
        /// </summary>
        void process(int[] col1, long[] col2, float[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for int and long operands with float results.
        /// </summary>
        virtual internal void Op(int[] col1, long[] col2, float[] res, int count) { }
        /// <summary>
        /// Chunked loop for int and long operands with decimal results.
        /// </summary>
        void process(int[] col1, long[] col2, decimal[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for int and long operands with decimal results.
        /// </summary>
        virtual internal void Op(int[] col1, long[] col2, decimal[] res, int count) { }
        /// <summary>
        /// Chunked loop for int and int operands with long results. Both operand buffers have the
        /// same type, but each still uses its own column, offset and read mode.
        /// </summary>
        void process(int[] col1, int[] col2, long[] res)
        {
            bool hasFilter = _filterOids != null;
            // The offsets for the two columns are still worked out separately, even when both
            // operand buffers have the same type.
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for int and int operands with long results.
        /// </summary>
        virtual internal void Op(int[] col1, int[] col2, long[] res, int count) { }
        /// <summary>
        /// Chunked loop for int and int operands with int results.
        /// </summary>
        void process(int[] col1, int[] col2, int[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for int and int operands with int results. The same array type is used for the
        /// operands and the result, but col1, col2 and res are separate parameters.
        /// </summary>
        virtual internal void Op(int[] col1, int[] col2, int[] res, int count) { }
        /// <summary>
        /// Chunked loop for int and int operands with short results, the last overload in this
        /// file.
        /// </summary>
        void process(int[] col1, int[] col2, short[] res)
        {
            bool hasFilter = _filterOids != null;
            long startPosition1 = (!hasFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long startPosition2 = (!hasFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;

            bool filterOids1 = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool filterOids2 = !hasFilter || _columns[1].Count == _filterOids.Count;

            long resPosition = 0;

            while (resPosition < _resLength)
            {
                //  handle cancellation
                if (_cancelled)
                    break;

                int count = (int)Math.Min(_resLength - resPosition, 100000L);

                if (filterOids1)
                    _columns[0].ReadArray(resPosition + startPosition1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, resPosition, col1, count);

                if (filterOids2)
                    _columns[1].ReadArray(resPosition + startPosition2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, resPosition, col2, count);

                Op(col1, col2, res, count);

                _resultColumn.WriteArray(resPosition, res, count);

                resPosition += count;
            }
        }

        /// <summary>
        /// Hook for int and int operands with short results. Like every Op here, it does nothing
        /// unless a derived class overrides it.
        /// </summary>
        virtual internal void Op(int[] col1, int[] col2, short[] res, int count) { }
    }
}
