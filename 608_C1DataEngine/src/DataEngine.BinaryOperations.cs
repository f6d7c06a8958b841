/*
 * Evaluates a two-operand operation over columns in chunks of up to 100000 rows, where the first
 * operand is double and the second is byte, char, double or float. Each process overload reads the
 * matching rows of both input columns into caller-supplied buffers, passes them to the Op overload
 * with the same element types, and writes the filled result buffer to the result column at the
 * same row offset. Each input column is read either sequentially (from position zero or from the
 * range start) or through the filter row-id list, chosen from the shared fields _filterOids,
 * _range and _columns. _resLength bounds the loop and _cancelled can stop it between chunks. Op
 * does nothing here, so a derived operation supplies the arithmetic by overriding the overload for
 * its type triple.
 */
using System;
using System.Linq;

namespace C1.DataEngine
{
    #region Binary operations

    #region Operation framework

    internal partial class BinaryOperation : BaseOperation
    {
        /// <summary>
        /// Computes a char result from a double and a byte column. The three buffers are reused for
        /// every chunk, so each must hold at least min(_resLength, 100000) elements, because step
        /// slots are read into and written from them. Result row i is built from input row i of
        /// both operands after the range or filter mapping below.
        /// </summary>
        void process(double[] col1, byte[] col2, char[] res)
        {
            // A non-null filter list means result rows follow the listed row ids rather than a
            // contiguous range, so range start offsets stop applying.
            bool readOidsColumn1 = _filterOids != null;

            // A column is read from position 0 when a filter is in effect, or when its length
            // already equals the range length because it holds only the range. Otherwise reads
            // start at the range start. Example: range start 500 and length 1000 over a 10000-row
            // column give readStart1 = 500, so chunk offset 0 reads row 500 onward. A 1000-row
            // column gives 0.
            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            // Same rule, computed separately for the second operand, so one operand can be a
            // full-length column and the other a range-sized one.
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            // True selects a plain sequential read: either no filter exists, or the column's
            // length equals the filter count because it was already filtered. Only a filtered run
            // over a longer column picks rows through the id list. Example: 300 filter ids over a
            // 10000-row column give false; over a 300-row column they give true, with readStart 0.
            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            // Decided independently for the second operand, so the two columns can take different
            // read paths in the same chunk.
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            // offset counts result rows, not source rows. The same index is used for the filter
            // list position and for WriteArray.
            long offset = 0;
            // Cancellation is checked once per chunk, so it takes effect only between chunks.
            // Chunks already written stay in the result column and the rest stay unwritten. A
            // _resLength of zero or less skips the loop and writes nothing.
            while (offset < _resLength && !_cancelled)
            {
                // The 100000-row cap also keeps the cast to int in range. Example: _resLength
                // 250000 gives steps of 100000, 100000 and 50000.
                int step = (int)Math.Min(_resLength - offset, 100000L);
                // The sequential path reads step values starting at offset plus the column's
                // start. The other path reads the values at the row ids stored in the filter list
                // from position offset onward.
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                // Op must fill res[0..step) from col1[0..step) and col2[0..step). In the last
                // chunk the buffers can hold stale values past step, but those are never written
                // because WriteArray is given only step elements.
                this.Op(col1, col2, res, step);
                // The result is written at offset, not at a range-adjusted position, so it stays
                // dense and in the same order as the range or filter list.
                _resultColumn.WriteArray(offset, res, step);
                // offset advances only after the write, so a cancelled run leaves the result
                // filled exactly up to the last completed chunk.
                offset += step;
            }
        }

        /// <summary>
        /// Hook called once per chunk with count equal to step. The body here is empty, so unless a
        /// derived operation overrides it, res keeps whatever the buffer already held and process
        /// writes that.
        /// </summary>
        internal virtual void Op(double[] col1, byte[] col2, char[] res, int count)
        { }

        /// <summary>
        /// Double result from double and byte operands, using the same chunked read, compute and
        /// write loop. The read rules are repeated in every overload, so they stay consistent only
        /// if each copy is changed together.
        /// </summary>
        void process(double[] col1, byte[] col2, double[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            // With no filter, both flags are true and both columns are read sequentially from
            // their own readStart. The flags differ only when a filter is present.
            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                // Example: _resLength 100001 gives a full chunk of 100000 and then a final chunk
                // of 1. The buffers still need 100000 slots.
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Overridden per operation. count never exceeds 100000 or the buffer length the caller
        /// chose.
        /// </summary>
        internal virtual void Op(double[] col1, byte[] col2, double[] res, int count)
        { }

        /// <summary>
        /// Float result from double and byte operands. The result column receives exactly
        /// _resLength values unless cancelled.
        /// </summary>
        void process(double[] col1, byte[] col2, float[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            // Example with the filter absent and a 2000-row range starting at 100: a 2000-row
            // column reads from 0, while a 50000-row column reads from 100 plus offset.
            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                // step is at least 1 inside the loop because the loop only runs while offset is
                // below _resLength.
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Receives the first count entries of each buffer as valid input.
        /// </summary>
        internal virtual void Op(double[] col1, byte[] col2, float[] res, int count)
        { }

        /// <summary>
        /// Decimal result from double and byte operands. Because the loop reads both operands
        /// before calling Op, an exception from a read leaves earlier chunks written and later ones
        /// not.
        /// </summary>
        void process(double[] col1, byte[] col2, decimal[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            // When the filter count equals the column length, the column is taken as already
            // filtered and is read in order, so its row k matches filter entry k.
            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                // Op runs after both reads for the chunk, so it always sees operands for the same
                // rows.
                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Default body leaves res unchanged.
        /// </summary>
        internal virtual void Op(double[] col1, byte[] col2, decimal[] res, int count)
        { }

        /// <summary>
        /// Long result from double and char operands.
        /// </summary>
        void process(double[] col1, char[] col2, long[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            // readStart1 is ignored when readFilteredColumn0 is false, since the filtered read is
            // positioned by offset into the filter list.
            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                // Example: the third chunk of a 250000-row result starts at offset 200000 and
                // covers 50000 rows.
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Must fill res[0..count) for a long result.
        /// </summary>
        internal virtual void Op(double[] col1, char[] col2, long[] res, int count)
        { }

        /// <summary>
        /// Int result from double and char operands, using the same per-chunk path as the other
        /// overloads.
        /// </summary>
        void process(double[] col1, char[] col2, int[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            // Example: a filter of 10 ids with a 10-row first column and a 500-row second column
            // reads the first column sequentially and the second through the ids.
            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                // Same offset for reading and writing, so result row offset+k pairs with input
                // position offset+k, or with filter entry offset+k.
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Short-result hook. An empty base body means the buffer contents pass through unchanged.
        /// </summary>
        internal virtual void Op(double[] col1, char[] col2, int[] res, int count)
        { }

        /// <summary>
        /// Short result from double and char operands.
        /// </summary>
        void process(double[] col1, char[] col2, short[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            // The loop ends either when all _resLength rows are done or when _cancelled is seen at
            // the top of a chunk.
            while (offset < _resLength && !_cancelled)
            {
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                // Writes only step elements, so a longer buffer's tail is never copied.
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Called with count at most 100000.
        /// </summary>
        internal virtual void Op(double[] col1, char[] col2, short[] res, int count)
        { }

        /// <summary>
        /// Sbyte result from double and char operands.
        /// </summary>
        void process(double[] col1, char[] col2, sbyte[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                // The Math.Min is done in long, because _resLength and offset are long, and only
                // then cast.
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Sbyte-result hook for the double and char pairing.
        /// </summary>
        internal virtual void Op(double[] col1, char[] col2, sbyte[] res, int count)
        { }

        /// <summary>
        /// Byte result from double and char operands.
        /// </summary>
        void process(double[] col1, char[] col2, byte[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            // Example: no filter, range length 1000, and column counts 1000 and 5000 at range
            // start 300 give readStart1 = 0 and readStart2 = 300.
            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                // With readFilteredColumn1 true, the second operand's row is offset plus
                // readStart2. Otherwise it is the id at filter position offset.
                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Byte-result hook. count matches the number of values process then writes.
        /// </summary>
        internal virtual void Op(double[] col1, char[] col2, byte[] res, int count)
        { }

        /// <summary>
        /// Char result from double and char operands.
        /// </summary>
        void process(double[] col1, char[] col2, char[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                // Chunking keeps the scratch buffers at no more than 100000 elements, whatever the
                // total length.
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                // Op is responsible for every res slot below step. Slots it skips keep the
                // previous chunk's values and are written.
                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Char-result hook, empty in this class.
        /// </summary>
        internal virtual void Op(double[] col1, char[] col2, char[] res, int count)
        { }

        /// <summary>
        /// Double result from double and char operands.
        /// </summary>
        void process(double[] col1, char[] col2, double[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            // Example: filter count 40 and a second column of 40 rows gives true, read from 0 plus
            // offset.
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                // Input buffers hold exactly this chunk's rows in positions 0 to step-1.
                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Double-result hook for the char second operand.
        /// </summary>
        internal virtual void Op(double[] col1, char[] col2, double[] res, int count)
        { }

        /// <summary>
        /// Float result from double and char operands.
        /// </summary>
        void process(double[] col1, char[] col2, float[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            // Zero-length results and early cancellation both leave the result column untouched by
            // this call.
            while (offset < _resLength && !_cancelled)
            {
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Float-result hook.
        /// </summary>
        internal virtual void Op(double[] col1, char[] col2, float[] res, int count)
        { }

        /// <summary>
        /// Decimal result from double and char operands.
        /// </summary>
        void process(double[] col1, char[] col2, decimal[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            // Both readFiltered flags are false only when a filter exists and both columns are
            // longer than the filter list.
            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Decimal-result hook, with count limited to the current chunk.
        /// </summary>
        internal virtual void Op(double[] col1, char[] col2, decimal[] res, int count)
        { }

        /// <summary>
        /// Long result from two double operands. From here on both input buffers have the same
        /// element type, but the columns are still located independently.
        /// </summary>
        void process(double[] col1, double[] col2, long[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            // Example: range start 0 makes both branches read from 0, so the count check then has
            // no effect on where reading begins.
            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                // Example: _resLength 99999 runs one chunk of 99999 rows.
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Long-result hook for two double operands.
        /// </summary>
        internal virtual void Op(double[] col1, double[] col2, long[] res, int count)
        { }

        /// <summary>
        /// Int result from two double operands.
        /// </summary>
        void process(double[] col1, double[] col2, int[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                // The cast to int cannot overflow, because the value is at most 100000.
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Int-result hook.
        /// </summary>
        internal virtual void Op(double[] col1, double[] col2, int[] res, int count)
        { }

        /// <summary>
        /// Short result from two double operands.
        /// </summary>
        void process(double[] col1, double[] col2, short[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                // Second-operand read mirrors the first, with its own flag and start.
                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Short-result hook.
        /// </summary>
        internal virtual void Op(double[] col1, double[] col2, short[] res, int count)
        { }

        /// <summary>
        /// Sbyte result from two double operands.
        /// </summary>
        void process(double[] col1, double[] col2, sbyte[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                // Example: offset 300000 of a 350000-row result gives a final step of 50000.
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Sbyte-result hook.
        /// </summary>
        internal virtual void Op(double[] col1, double[] col2, sbyte[] res, int count)
        { }

        /// <summary>
        /// Byte result from two double operands.
        /// </summary>
        void process(double[] col1, double[] col2, byte[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            // Same decision rule as for the first column, applied to _columns[1].
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Byte-result hook.
        /// </summary>
        internal virtual void Op(double[] col1, double[] col2, byte[] res, int count)
        { }

        /// <summary>
        /// Char result from two double operands.
        /// </summary>
        void process(double[] col1, double[] col2, char[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                // Results land at the same row indices as the chunk's offset, whichever read path
                // each operand took.
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Char-result hook.
        /// </summary>
        internal virtual void Op(double[] col1, double[] col2, char[] res, int count)
        { }

        /// <summary>
        /// Double result from two double operands.
        /// </summary>
        void process(double[] col1, double[] col2, double[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            // Checking _cancelled before the read means no partial chunk is ever written after a
            // cancel is seen.
            while (offset < _resLength && !_cancelled)
            {
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Double-result hook for two double operands.
        /// </summary>
        internal virtual void Op(double[] col1, double[] col2, double[] res, int count)
        { }

        /// <summary>
        /// Float result from two double operands.
        /// </summary>
        void process(double[] col1, double[] col2, float[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                // Example: _resLength 1 runs a single chunk with step 1.
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Float-result hook.
        /// </summary>
        internal virtual void Op(double[] col1, double[] col2, float[] res, int count)
        { }

        /// <summary>
        /// Decimal result from two double operands.
        /// </summary>
        void process(double[] col1, double[] col2, decimal[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                // Example: _resLength 200000 runs exactly two full chunks and then exits with
                // offset equal to _resLength.
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Decimal-result hook.
        /// </summary>
        internal virtual void Op(double[] col1, double[] col2, decimal[] res, int count)
        { }

        /// <summary>
        /// Long result from a double and a float operand.
        /// </summary>
        void process(double[] col1, float[] col2, long[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            // Example: with a filter present, readStart1 is 0 even when the column count differs
            // from the range length.
            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Long-result hook for the float second operand.
        /// </summary>
        internal virtual void Op(double[] col1, float[] col2, long[] res, int count)
        { }

        /// <summary>
        /// Int result from a double and a float operand.
        /// </summary>
        void process(double[] col1, float[] col2, int[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                // Example: the final chunk of a 123456-row result is 23456 rows.
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Int-result hook.
        /// </summary>
        internal virtual void Op(double[] col1, float[] col2, int[] res, int count)
        { }

        /// <summary>
        /// Short result from a double and a float operand.
        /// </summary>
        void process(double[] col1, float[] col2, short[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            // A filtered read is needed only when a filter exists and the column still holds more
            // rows than the filter lists.
            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Short-result hook.
        /// </summary>
        internal virtual void Op(double[] col1, float[] col2, short[] res, int count)
        { }

        /// <summary>
        /// Sbyte result from a double and a float operand.
        /// </summary>
        void process(double[] col1, float[] col2, sbyte[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                // offset reaches _resLength exactly on normal completion, since the last step is
                // the remainder.
                offset += step;
            }
        }

        /// <summary>
        /// Sbyte-result hook.
        /// </summary>
        internal virtual void Op(double[] col1, float[] col2, sbyte[] res, int count)
        { }

        /// <summary>
        /// Byte result from a double and a float operand.
        /// </summary>
        void process(double[] col1, float[] col2, byte[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                // The filtered read takes step ids starting at position offset in _filterOids.
                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Byte-result hook.
        /// </summary>
        internal virtual void Op(double[] col1, float[] col2, byte[] res, int count)
        { }

        /// <summary>
        /// Char result from a double and a float operand.
        /// </summary>
        void process(double[] col1, float[] col2, char[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                // Op is called even when step is smaller than the buffer length, and it must
                // respect count.
                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Char-result hook.
        /// </summary>
        internal virtual void Op(double[] col1, float[] col2, char[] res, int count)
        { }

        /// <summary>
        /// Double result from a double and a float operand.
        /// </summary>
        void process(double[] col1, float[] col2, double[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            // Cancellation only stops further chunks; the result column keeps rows 0 to offset-1.
            while (offset < _resLength && !_cancelled)
            {
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Double-result hook.
        /// </summary>
        internal virtual void Op(double[] col1, float[] col2, double[] res, int count)
        { }

        /// <summary>
        /// Float result from a double and a float operand.
        /// </summary>
        void process(double[] col1, float[] col2, float[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            // Example: no filter gives true for both columns regardless of their counts.
            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Float-result hook.
        /// </summary>
        internal virtual void Op(double[] col1, float[] col2, float[] res, int count)
        { }

        /// <summary>
        /// Decimal result from a double and a float operand, the last type triple handled here.
        /// </summary>
        void process(double[] col1, float[] col2, decimal[] res)
        {
            bool readOidsColumn1 = _filterOids != null;

            long readStart1 = readOidsColumn1 || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long readStart2 = readOidsColumn1 || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool readFilteredColumn0 = !readOidsColumn1 || _columns[0].Count == _filterOids.Count;
            bool readFilteredColumn1 = !readOidsColumn1 || _columns[1].Count == _filterOids.Count;

            long offset = 0;
            while (offset < _resLength && !_cancelled)
            {
                // Example: a 100000-row result takes one chunk, and the loop then ends with offset
                // at 100000.
                int step = (int)Math.Min(_resLength - offset, 100000L);
                if (readFilteredColumn0)
                    _columns[0].ReadArray(offset + readStart1, col1, step);
                else
                    _columns[0].ReadArray(_filterOids, offset, col1, step);

                if (readFilteredColumn1)
                    _columns[1].ReadArray(offset + readStart2, col2, step);
                else
                    _columns[1].ReadArray(_filterOids, offset, col2, step);

                this.Op(col1, col2, res, step);
                _resultColumn.WriteArray(offset, res, step);
                offset += step;
            }
        }

        /// <summary>
        /// Decimal-result hook for the double and float pairing. Its empty body writes back the
        /// unchanged buffer.
        /// </summary>
        internal virtual void Op(double[] col1, float[] col2, decimal[] res, int count)
        { }
    }

    #endregion

    #endregion
}
