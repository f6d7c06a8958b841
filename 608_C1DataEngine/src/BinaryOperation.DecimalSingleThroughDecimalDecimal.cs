/*
 * Runs a binary operation in fixed chunks. The left operand is a decimal column and the right
 * operand is a float or decimal column, and there are several result element types. Each private
 * process overload reads up to 100000 rows of both operand columns into caller-supplied buffers,
 * passes them to the virtual Op with the same three element types, and writes the filled result
 * buffer into the result column at the same row offset. All overloads share the instance's operand
 * columns, optional filter row list, range, result length and cancel flag. The C# compiler picks
 * an overload from the static element types of the three buffers passed in. Every base Op body is
 * empty, so unless a derived class overrides the matching Op, the result buffer is written back
 * unchanged.
 */
using System;

namespace C1.DataEngine
{
    internal partial class BinaryOperation : BaseOperation
    {
        /// <summary>
        /// Handles decimal by float into short. The same three arrays are reused for every chunk,
        /// so each must be able to hold min(_resLength, 100000) elements.
        /// </summary>
        private void process(decimal[] col1, float[] col2, short[] res)
        {
            // With no filter list, every column is read in order. With a list, each column is
            // either read in order or read through the list, and the lines below decide this per
            // column.
            bool hasFilterOids = _filterOids != null;
            // Sets the row where the first column's in-order reads begin. It is 0 when a filter
            // list exists, or when the column holds exactly the range's length of rows and is
            // therefore already cut to the range; otherwise it is the range start. Example: a
            // 1000-row column with a range starting at 200 of length 300 gives 200, so chunk i
            // reads rows 200+i. A 300-row column gives 0.
            long start1 = (hasFilterOids || (_columns[0].Count == _range.Length)) ? 0 : _range.StartPosition;
            // Applies the same test to the second column on its own. One operand may be a full
            // column while the other is already cut to the range.
            long start2 = (hasFilterOids || (_columns[1].Count == _range.Length)) ? 0 : _range.StartPosition;
            // Reads a column in order when its row count equals the filter list's count, because
            // it is taken as already filtered. Any other column is read through the list. Without
            // a list, the right side of || is never evaluated, so _filterOids.Count is not touched
            // on null.
            bool useSequentialRead1 = (!hasFilterOids || (_columns[0].Count == _filterOids.Count));
            bool useSequentialRead2 = (!hasFilterOids || (_columns[1].Count == _filterOids.Count));
            // i is the offset in the result column. It is also the offset past start1 or start2
            // for in-order reads, and the position in the filter list for indexed reads.
            long i = 0;
            // Checks _cancelled only between chunks, so a chunk that has started is computed and
            // written in full, and later rows stay unwritten. A _resLength of 0 or less skips the
            // loop and writes nothing.
            while (i < _resLength && !_cancelled)
            {
                // Takes the rows left, capped at 100000, so the int cast cannot overflow. Example:
                // a _resLength of 250000 gives chunks of 100000, 100000 and 50000 at i = 0, 100000
                // and 200000.
                int count = (int)Math.Min(_resLength - i, 100000);
                // Reads in order from row i + start1, or otherwise takes count entries of
                // _filterOids from position i and reads the rows they name into col1.
                if (useSequentialRead1) _columns[0].ReadArray(i + start1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (useSequentialRead2) _columns[1].ReadArray(i + start2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                // Gives Op only count meaningful entries. In a short last chunk, the rest of each
                // buffer still holds values from the previous chunk.
                Op(col1, col2, res, count);
                // Writes at i with no start offset, because the result column is indexed from 0
                // across the result length whatever range the operands came from.
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// This hook for decimal by float into short must fill res[0..count) from col1[k] and
        /// col2[k]. Because the base body does nothing, process would otherwise write back whatever
        /// res already held.
        /// </summary>
        internal virtual void Op(decimal[] col1, float[] col2, short[] res, int count)
        {
        }
        /// <summary>
        /// Handles decimal by float into sbyte. The loop only moves values, so how Op fits a
        /// decimal result into sbyte is left entirely to the override.
        /// </summary>
        private void process(decimal[] col1, float[] col2, sbyte[] res)
        {
            bool hasFilterOids = _filterOids != null;
            long start1 = (hasFilterOids || (_columns[0].Count == _range.Length)) ? 0 : _range.StartPosition;
            long start2 = (hasFilterOids || (_columns[1].Count == _range.Length)) ? 0 : _range.StartPosition;
            bool useSequentialRead1 = (!hasFilterOids || (_columns[0].Count == _filterOids.Count));
            bool useSequentialRead2 = (!hasFilterOids || (_columns[1].Count == _filterOids.Count));
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int count = (int)Math.Min(_resLength - i, 100000);
                if (useSequentialRead1) _columns[0].ReadArray(i + start1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (useSequentialRead2) _columns[1].ReadArray(i + start2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Override this to fill res for decimal by float into sbyte. The result column receives
        /// exactly res[0..count) as it stands when Op returns.
        /// </summary>
        internal virtual void Op(decimal[] col1, float[] col2, sbyte[] res, int count)
        {
        }
        /// <summary>
        /// Handles decimal by float into byte. The start offsets and read modes are chosen once
        /// before the loop and then kept for every chunk.
        /// </summary>
        private void process(decimal[] col1, float[] col2, byte[] res)
        {
            bool hasFilterOids = _filterOids != null;
            long start1 = (hasFilterOids || (_columns[0].Count == _range.Length)) ? 0 : _range.StartPosition;
            long start2 = (hasFilterOids || (_columns[1].Count == _range.Length)) ? 0 : _range.StartPosition;
            bool useSequentialRead1 = (!hasFilterOids || (_columns[0].Count == _filterOids.Count));
            bool useSequentialRead2 = (!hasFilterOids || (_columns[1].Count == _filterOids.Count));
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int count = (int)Math.Min(_resLength - i, 100000);
                if (useSequentialRead1) _columns[0].ReadArray(i + start1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (useSequentialRead2) _columns[1].ReadArray(i + start2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Op for decimal by float into byte is called once per chunk, and count is always between
        /// 1 and 100000 because the loop runs only while rows remain.
        /// </summary>
        internal virtual void Op(decimal[] col1, float[] col2, byte[] res, int count)
        {
        }
        /// <summary>
        /// Handles decimal by float into char. The read and write logic matches the other
        /// overloads, and only the buffer element types select this one.
        /// </summary>
        private void process(decimal[] col1, float[] col2, char[] res)
        {
            bool hasFilterOids = _filterOids != null;
            long start1 = (hasFilterOids || (_columns[0].Count == _range.Length)) ? 0 : _range.StartPosition;
            long start2 = (hasFilterOids || (_columns[1].Count == _range.Length)) ? 0 : _range.StartPosition;
            bool useSequentialRead1 = (!hasFilterOids || (_columns[0].Count == _filterOids.Count));
            bool useSequentialRead2 = (!hasFilterOids || (_columns[1].Count == _filterOids.Count));
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int count = (int)Math.Min(_resLength - i, 100000);
                if (useSequentialRead1) _columns[0].ReadArray(i + start1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (useSequentialRead2) _columns[1].ReadArray(i + start2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// In Op for decimal by float into char, entries of res at or beyond count are never
        /// written out, so the override need not set them.
        /// </summary>
        internal virtual void Op(decimal[] col1, float[] col2, char[] res, int count)
        {
        }
        /// <summary>
        /// Handles decimal by float into double. _columns[0] always fills the decimal buffer and
        /// _columns[1] always fills the float buffer, so the operand order comes from _columns.
        /// </summary>
        private void process(decimal[] col1, float[] col2, double[] res)
        {
            bool hasFilterOids = _filterOids != null;
            long start1 = (hasFilterOids || (_columns[0].Count == _range.Length)) ? 0 : _range.StartPosition;
            long start2 = (hasFilterOids || (_columns[1].Count == _range.Length)) ? 0 : _range.StartPosition;
            bool useSequentialRead1 = (!hasFilterOids || (_columns[0].Count == _filterOids.Count));
            bool useSequentialRead2 = (!hasFilterOids || (_columns[1].Count == _filterOids.Count));
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int count = (int)Math.Min(_resLength - i, 100000);
                if (useSequentialRead1) _columns[0].ReadArray(i + start1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (useSequentialRead2) _columns[1].ReadArray(i + start2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// In Op for decimal by float into double, entry k of each buffer corresponds to result row
        /// i+k of the chunk being processed.
        /// </summary>
        internal virtual void Op(decimal[] col1, float[] col2, double[] res, int count)
        {
        }
        /// <summary>
        /// Handles decimal by float into float. Example with a filter list: if the list has 500
        /// entries and a column has 500 rows, that column is read directly from row i, while a
        /// 2000-row column is read through the list.
        /// </summary>
        private void process(decimal[] col1, float[] col2, float[] res)
        {
            bool hasFilterOids = _filterOids != null;
            long start1 = (hasFilterOids || (_columns[0].Count == _range.Length)) ? 0 : _range.StartPosition;
            long start2 = (hasFilterOids || (_columns[1].Count == _range.Length)) ? 0 : _range.StartPosition;
            bool useSequentialRead1 = (!hasFilterOids || (_columns[0].Count == _filterOids.Count));
            bool useSequentialRead2 = (!hasFilterOids || (_columns[1].Count == _filterOids.Count));
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int count = (int)Math.Min(_resLength - i, 100000);
                if (useSequentialRead1) _columns[0].ReadArray(i + start1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (useSequentialRead2) _columns[1].ReadArray(i + start2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Op for decimal by float into float must rewrite res on every call, because res carries
        /// the previous chunk's values into the next call.
        /// </summary>
        internal virtual void Op(decimal[] col1, float[] col2, float[] res, int count)
        {
        }
        /// <summary>
        /// Handles decimal by float into decimal, using the same chunking, start offsets and
        /// read-mode choice as the float overloads above.
        /// </summary>
        private void process(decimal[] col1, float[] col2, decimal[] res)
        {
            bool hasFilterOids = _filterOids != null;
            long start1 = (hasFilterOids || (_columns[0].Count == _range.Length)) ? 0 : _range.StartPosition;
            long start2 = (hasFilterOids || (_columns[1].Count == _range.Length)) ? 0 : _range.StartPosition;
            bool useSequentialRead1 = (!hasFilterOids || (_columns[0].Count == _filterOids.Count));
            bool useSequentialRead2 = (!hasFilterOids || (_columns[1].Count == _filterOids.Count));
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int count = (int)Math.Min(_resLength - i, 100000);
                if (useSequentialRead1) _columns[0].ReadArray(i + start1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (useSequentialRead2) _columns[1].ReadArray(i + start2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Op for decimal by float into decimal is the last hook in this group that takes a float
        /// second operand.
        /// </summary>
        internal virtual void Op(decimal[] col1, float[] col2, decimal[] res, int count)
        {
        }
        /// <summary>
        /// From here on, the second operand is also decimal, so col2 receives decimal values. This
        /// overload handles decimal by decimal into long.
        /// </summary>
        private void process(decimal[] col1, decimal[] col2, long[] res)
        {
            bool hasFilterOids = _filterOids != null;
            long start1 = (hasFilterOids || (_columns[0].Count == _range.Length)) ? 0 : _range.StartPosition;
            long start2 = (hasFilterOids || (_columns[1].Count == _range.Length)) ? 0 : _range.StartPosition;
            bool useSequentialRead1 = (!hasFilterOids || (_columns[0].Count == _filterOids.Count));
            bool useSequentialRead2 = (!hasFilterOids || (_columns[1].Count == _filterOids.Count));
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int count = (int)Math.Min(_resLength - i, 100000);
                if (useSequentialRead1) _columns[0].ReadArray(i + start1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (useSequentialRead2) _columns[1].ReadArray(i + start2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// In Op for decimal by decimal into long, both operands arrive as decimal, and the
        /// override alone decides how the result becomes a long.
        /// </summary>
        internal virtual void Op(decimal[] col1, decimal[] col2, long[] res, int count)
        {
        }
        /// <summary>
        /// Handles decimal by decimal into int. Example with a filter list of 150000 entries,
        /// _resLength 150000 and a first column not cut to the list: chunk one reads list positions
        /// 0 to 99999 and chunk two reads positions 100000 to 149999.
        /// </summary>
        private void process(decimal[] col1, decimal[] col2, int[] res)
        {
            bool hasFilterOids = _filterOids != null;
            long start1 = (hasFilterOids || (_columns[0].Count == _range.Length)) ? 0 : _range.StartPosition;
            long start2 = (hasFilterOids || (_columns[1].Count == _range.Length)) ? 0 : _range.StartPosition;
            bool useSequentialRead1 = (!hasFilterOids || (_columns[0].Count == _filterOids.Count));
            bool useSequentialRead2 = (!hasFilterOids || (_columns[1].Count == _filterOids.Count));
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int count = (int)Math.Min(_resLength - i, 100000);
                if (useSequentialRead1) _columns[0].ReadArray(i + start1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (useSequentialRead2) _columns[1].ReadArray(i + start2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Op for decimal by decimal into int is never called when the loop is skipped, either
        /// because the length is 0 or because a cancel was set before the first chunk.
        /// </summary>
        internal virtual void Op(decimal[] col1, decimal[] col2, int[] res, int count)
        {
        }
        /// <summary>
        /// Handles decimal by decimal into short. A cancel seen after the first full chunk leaves
        /// result rows from 100000 onward as they were.
        /// </summary>
        private void process(decimal[] col1, decimal[] col2, short[] res)
        {
            bool hasFilterOids = _filterOids != null;
            long start1 = (hasFilterOids || (_columns[0].Count == _range.Length)) ? 0 : _range.StartPosition;
            long start2 = (hasFilterOids || (_columns[1].Count == _range.Length)) ? 0 : _range.StartPosition;
            bool useSequentialRead1 = (!hasFilterOids || (_columns[0].Count == _filterOids.Count));
            bool useSequentialRead2 = (!hasFilterOids || (_columns[1].Count == _filterOids.Count));
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int count = (int)Math.Min(_resLength - i, 100000);
                if (useSequentialRead1) _columns[0].ReadArray(i + start1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (useSequentialRead2) _columns[1].ReadArray(i + start2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Op for decimal by decimal into short receives buffers already filled for this chunk, and
        /// its result is written straight afterward, so the override need not touch the columns
        /// itself.
        /// </summary>
        internal virtual void Op(decimal[] col1, decimal[] col2, short[] res, int count)
        {
        }
        /// <summary>
        /// Handles decimal by decimal into sbyte, with the same loop. Only the element type written
        /// to the result column differs.
        /// </summary>
        private void process(decimal[] col1, decimal[] col2, sbyte[] res)
        {
            bool hasFilterOids = _filterOids != null;
            long start1 = (hasFilterOids || (_columns[0].Count == _range.Length)) ? 0 : _range.StartPosition;
            long start2 = (hasFilterOids || (_columns[1].Count == _range.Length)) ? 0 : _range.StartPosition;
            bool useSequentialRead1 = (!hasFilterOids || (_columns[0].Count == _filterOids.Count));
            bool useSequentialRead2 = (!hasFilterOids || (_columns[1].Count == _filterOids.Count));
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int count = (int)Math.Min(_resLength - i, 100000);
                if (useSequentialRead1) _columns[0].ReadArray(i + start1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (useSequentialRead2) _columns[1].ReadArray(i + start2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Op for decimal by decimal into sbyte leaves the result column receiving whatever sbyte
        /// values res holds after the call.
        /// </summary>
        internal virtual void Op(decimal[] col1, decimal[] col2, sbyte[] res, int count)
        {
        }
        /// <summary>
        /// Handles decimal by decimal into byte. The two operand columns may mix read modes, for
        /// example the first read in order and the second read through the filter list.
        /// </summary>
        private void process(decimal[] col1, decimal[] col2, byte[] res)
        {
            bool hasFilterOids = _filterOids != null;
            long start1 = (hasFilterOids || (_columns[0].Count == _range.Length)) ? 0 : _range.StartPosition;
            long start2 = (hasFilterOids || (_columns[1].Count == _range.Length)) ? 0 : _range.StartPosition;
            bool useSequentialRead1 = (!hasFilterOids || (_columns[0].Count == _filterOids.Count));
            bool useSequentialRead2 = (!hasFilterOids || (_columns[1].Count == _filterOids.Count));
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int count = (int)Math.Min(_resLength - i, 100000);
                if (useSequentialRead1) _columns[0].ReadArray(i + start1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (useSequentialRead2) _columns[1].ReadArray(i + start2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Op for decimal by decimal into byte has the same contract as the other hooks: fill
        /// res[0..count) from the two operand buffers.
        /// </summary>
        internal virtual void Op(decimal[] col1, decimal[] col2, byte[] res, int count)
        {
        }
        /// <summary>
        /// Handles decimal by decimal into char, chosen because the caller passed a char result
        /// buffer.
        /// </summary>
        private void process(decimal[] col1, decimal[] col2, char[] res)
        {
            bool hasFilterOids = _filterOids != null;
            long start1 = (hasFilterOids || (_columns[0].Count == _range.Length)) ? 0 : _range.StartPosition;
            long start2 = (hasFilterOids || (_columns[1].Count == _range.Length)) ? 0 : _range.StartPosition;
            bool useSequentialRead1 = (!hasFilterOids || (_columns[0].Count == _filterOids.Count));
            bool useSequentialRead2 = (!hasFilterOids || (_columns[1].Count == _filterOids.Count));
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int count = (int)Math.Min(_resLength - i, 100000);
                if (useSequentialRead1) _columns[0].ReadArray(i + start1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (useSequentialRead2) _columns[1].ReadArray(i + start2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// In Op for decimal by decimal into char, each res[k] must be set from col1[k] and
        /// col2[k], or the result keeps a stale or default char.
        /// </summary>
        internal virtual void Op(decimal[] col1, decimal[] col2, char[] res, int count)
        {
        }
        /// <summary>
        /// Handles decimal by decimal into double, following the same read, compute and write order
        /// in each chunk: both reads first, then Op, then the write.
        /// </summary>
        private void process(decimal[] col1, decimal[] col2, double[] res)
        {
            bool hasFilterOids = _filterOids != null;
            long start1 = (hasFilterOids || (_columns[0].Count == _range.Length)) ? 0 : _range.StartPosition;
            long start2 = (hasFilterOids || (_columns[1].Count == _range.Length)) ? 0 : _range.StartPosition;
            bool useSequentialRead1 = (!hasFilterOids || (_columns[0].Count == _filterOids.Count));
            bool useSequentialRead2 = (!hasFilterOids || (_columns[1].Count == _filterOids.Count));
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int count = (int)Math.Min(_resLength - i, 100000);
                if (useSequentialRead1) _columns[0].ReadArray(i + start1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (useSequentialRead2) _columns[1].ReadArray(i + start2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Op for decimal by decimal into double decides the conversion from decimal to double
        /// itself, since the loop only transfers values.
        /// </summary>
        internal virtual void Op(decimal[] col1, decimal[] col2, double[] res, int count)
        {
        }
        /// <summary>
        /// Handles decimal by decimal into float. Both operands are decimal here, while the result
        /// is float.
        /// </summary>
        private void process(decimal[] col1, decimal[] col2, float[] res)
        {
            bool hasFilterOids = _filterOids != null;
            long start1 = (hasFilterOids || (_columns[0].Count == _range.Length)) ? 0 : _range.StartPosition;
            long start2 = (hasFilterOids || (_columns[1].Count == _range.Length)) ? 0 : _range.StartPosition;
            bool useSequentialRead1 = (!hasFilterOids || (_columns[0].Count == _filterOids.Count));
            bool useSequentialRead2 = (!hasFilterOids || (_columns[1].Count == _filterOids.Count));
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int count = (int)Math.Min(_resLength - i, 100000);
                if (useSequentialRead1) _columns[0].ReadArray(i + start1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (useSequentialRead2) _columns[1].ReadArray(i + start2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Op for decimal by decimal into float has an empty base body that leaves res untouched.
        /// </summary>
        internal virtual void Op(decimal[] col1, decimal[] col2, float[] res, int count)
        {
        }
        /// <summary>
        /// Handles decimal by decimal into decimal, where operands and result share one type. The
        /// chunking and offsets are still the same as in every other overload.
        /// </summary>
        private void process(decimal[] col1, decimal[] col2, decimal[] res)
        {
            bool hasFilterOids = _filterOids != null;
            long start1 = (hasFilterOids || (_columns[0].Count == _range.Length)) ? 0 : _range.StartPosition;
            long start2 = (hasFilterOids || (_columns[1].Count == _range.Length)) ? 0 : _range.StartPosition;
            bool useSequentialRead1 = (!hasFilterOids || (_columns[0].Count == _filterOids.Count));
            bool useSequentialRead2 = (!hasFilterOids || (_columns[1].Count == _filterOids.Count));
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int count = (int)Math.Min(_resLength - i, 100000);
                if (useSequentialRead1) _columns[0].ReadArray(i + start1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (useSequentialRead2) _columns[1].ReadArray(i + start2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Op for decimal by decimal into decimal is the last hook in this file, and like every
        /// other Op here it must be overridden to produce results.
        /// </summary>
        internal virtual void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
        {
        }
    }
}
