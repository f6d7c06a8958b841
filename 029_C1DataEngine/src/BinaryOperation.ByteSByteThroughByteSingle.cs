/*
 * Applies a two-input, element-by-element step over column data, with one overload for each pair
 * of input element types and each result type. Each private process method walks the result length
 * in blocks of at most 100000 rows. For each block it reads the matching slice of both input
 * columns into buffers the caller supplies, passes them to the Op overload with the same three
 * element types, and writes the filled result buffer back at the same block position. The fields
 * _columns, _filterOids, _range, _resLength and _resultColumn are only read here, so they must be
 * set before any process call. Every Op here has an empty body.
 */
using System;

namespace C1.DataEngine
{
    /// <summary>
    /// An instance works on exactly two input columns, because every process reads only _columns[0]
    /// and _columns[1] and writes to the single _resultColumn.
    /// </summary>
    internal class BinaryOperation : BaseOperation
    {
        /// <summary>
        /// Reads byte values from the first column and sbyte values from the second, and fills
        /// decimal results. The three arrays are working buffers refilled for every block, so each
        /// needs room for up to min(_resLength, 100000) entries.
        /// </summary>
        private void process(byte[] col1, sbyte[] col2, decimal[] res)
        {
            // A non-null oid list means rows are chosen through a filter rather than taken from
            // one contiguous range.
            bool theresaMask = _filterOids != null;
            // The offset is zero when a filter exists or when the column already holds only the
            // range's rows. Otherwise result row i maps to column row StartPosition + i. Example:
            // a range starting at 500 with length 1000 reads a 10000-row column from 500, but
            // reads a 1000-row column from 0.
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            // True when the column can be read by position. That holds when there is no filter, or
            // when the column's count equals the number of filter oids, so it already holds only
            // the selected rows. With a filter the offset above is zero, so such a column is read
            // from i.
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            // i is the next result row to produce, and also the write position in the result
            // column.
            long i = 0;
            // When _resLength is zero or negative the body never runs, and nothing is read or
            // written.
            while (i < _resLength)
            {
                // The cast to int cannot overflow because the value is at most 100000. Example: a
                // _resLength of 250000 gives blocks of 100000, 100000 and 50000 rows.
                int count = (int)Math.Min(_resLength - i, 100000L);
                // When the flag is false, the column is gathered through the oid list starting at
                // oid entry i, so the buffer rows follow the filter order rather than column
                // positions.
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                // Both inputs are loaded before Op runs, so Op sees aligned pairs at each index
                // below count. It must use only those first count entries, because the same
                // buffers carry over from block to block.
                Op(col1, col2, res, count);
                // The write position is i, not i plus an offset, so the result column is indexed
                // from zero across the whole range or filter.
                _resultColumn.WriteArray(i, res, count);
                // i advances only after the write, so one block's reads and its write share the
                // same row window.
                i += count;
            }
        }
        /// <summary>
        /// Called once per block by the matching process, with both inputs filled up to count. This
        /// empty body leaves res untouched, so without an override the write step stores whatever
        /// the buffer already held.
        /// </summary>
        internal virtual void Op(byte[] col1, sbyte[] col2, decimal[] res, int count)
        {
        }
        /// <summary>
        /// Same block loop for two byte inputs with a long result. The argument array types pick
        /// the Op overload at compile time, so changing a buffer's type here changes which hook
        /// receives the block.
        /// </summary>
        private void process(byte[] col1, byte[] col2, long[] res)
        {
            bool theresaMask = _filterOids != null;
            // Each column gets its own offset, so a column sized to the range can pair with a
            // full-length column: the first is read from 0 and the second from StartPosition.
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            // The two flags are independent. Under a filter, one input that already matches the
            // oid count is read by position, while the other is gathered through the oids.
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                // The 100000-row cap limits how much each ReadArray and WriteArray call moves,
                // whatever the total length.
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Byte inputs lie in 0 to 255, so the long slots in res have far more range than any one
        /// input pair.
        /// </summary>
        internal virtual void Op(byte[] col1, byte[] col2, long[] res, int count)
        {
        }
        /// <summary>
        /// Byte inputs with an int result, processed in the same offset, filter and block order as
        /// the other overloads.
        /// </summary>
        private void process(byte[] col1, byte[] col2, int[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                // Example: a _resLength of 100000 gives a single block of exactly 100000 rows and
                // one pass through the loop.
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// In C#, arithmetic on two byte operands already yields int, so an override can store such
        /// results in res without a cast.
        /// </summary>
        internal virtual void Op(byte[] col1, byte[] col2, int[] res, int count)
        {
        }
        /// <summary>
        /// Byte inputs with a short result. The short range is -32768 to 32767.
        /// </summary>
        private void process(byte[] col1, byte[] col2, short[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            // The flags and offsets are computed once before the loop, so column counts and the
            // oid list must stay fixed while the blocks run.
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Storing an int expression built from byte operands into a short slot needs an explicit
        /// cast, because C# byte arithmetic produces int.
        /// </summary>
        internal virtual void Op(byte[] col1, byte[] col2, short[] res, int count)
        {
        }
        /// <summary>
        /// Byte inputs with an sbyte result, whose range is -128 to 127.
        /// </summary>
        private void process(byte[] col1, byte[] col2, sbyte[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            // Under a filter, if neither column matches the oid count, both are gathered through
            // the same oid entries, so row k of each buffer comes from the same selected row.
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Byte inputs range up to 255, which is beyond the sbyte maximum of 127, so storing into
        /// res needs an explicit conversion.
        /// </summary>
        internal virtual void Op(byte[] col1, byte[] col2, sbyte[] res, int count)
        {
        }
        /// <summary>
        /// Byte inputs with a byte result.
        /// </summary>
        private void process(byte[] col1, byte[] col2, byte[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                // Each block writes exactly count entries, so across all blocks the result column
                // receives _resLength rows from position 0 upward.
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// The result range is 0 to 255. A byte expression computed as int needs an explicit
        /// narrowing cast, which wraps or throws depending on checked context.
        /// </summary>
        internal virtual void Op(byte[] col1, byte[] col2, byte[] res, int count)
        {
        }
        /// <summary>
        /// Byte inputs with a char result, which is an unsigned 16-bit value from 0 to 65535.
        /// </summary>
        private void process(byte[] col1, byte[] col2, char[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Byte converts implicitly to char only through an explicit cast in C#, so an override
        /// writing into res must convert each value.
        /// </summary>
        internal virtual void Op(byte[] col1, byte[] col2, char[] res, int count)
        {
        }
        /// <summary>
        /// Byte inputs with a double result.
        /// </summary>
        private void process(byte[] col1, byte[] col2, double[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Every byte value converts to double exactly.
        /// </summary>
        internal virtual void Op(byte[] col1, byte[] col2, double[] res, int count)
        {
        }
        /// <summary>
        /// Byte inputs with a float result.
        /// </summary>
        private void process(byte[] col1, byte[] col2, float[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                // On the last block count is the remainder, for example 30000 when 230000 rows are
                // already done out of 260000.
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Every byte value converts to float exactly.
        /// </summary>
        internal virtual void Op(byte[] col1, byte[] col2, float[] res, int count)
        {
        }
        /// <summary>
        /// Byte inputs with a decimal result.
        /// </summary>
        private void process(byte[] col1, byte[] col2, decimal[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Byte converts implicitly and exactly to decimal.
        /// </summary>
        internal virtual void Op(byte[] col1, byte[] col2, decimal[] res, int count)
        {
        }
        /// <summary>
        /// A byte first input, a char second input and a long result.
        /// </summary>
        private void process(byte[] col1, char[] col2, long[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Char values are unsigned 16-bit, from 0 to 65535, and convert implicitly to long.
        /// </summary>
        internal virtual void Op(byte[] col1, char[] col2, long[] res, int count)
        {
        }
        /// <summary>
        /// A byte first input, a char second input and an int result.
        /// </summary>
        private void process(byte[] col1, char[] col2, int[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                // A block never reaches past _resLength, because count is clamped to the rows that
                // remain.
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Char converts implicitly to int, so char values can be combined with byte values as int
        /// arithmetic.
        /// </summary>
        internal virtual void Op(byte[] col1, char[] col2, int[] res, int count)
        {
        }
        /// <summary>
        /// A byte first input, a char second input and a short result.
        /// </summary>
        private void process(byte[] col1, char[] col2, short[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Char values above 32767 do not fit in short, so storing into res needs an explicit
        /// conversion.
        /// </summary>
        internal virtual void Op(byte[] col1, char[] col2, short[] res, int count)
        {
        }
        /// <summary>
        /// A byte first input, a char second input and an sbyte result.
        /// </summary>
        private void process(byte[] col1, char[] col2, sbyte[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// The sbyte result holds only -128 to 127, which is narrower than either input type.
        /// </summary>
        internal virtual void Op(byte[] col1, char[] col2, sbyte[] res, int count)
        {
        }
        /// <summary>
        /// A byte first input, a char second input and a byte result.
        /// </summary>
        private void process(byte[] col1, char[] col2, byte[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// A char wider than 255 does not fit in a byte slot, so an explicit conversion is needed
        /// to store it.
        /// </summary>
        internal virtual void Op(byte[] col1, char[] col2, byte[] res, int count)
        {
        }
        /// <summary>
        /// A byte first input, a char second input and a char result.
        /// </summary>
        private void process(byte[] col1, char[] col2, char[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// C# arithmetic on char and byte yields int, so writing into res needs a cast back to
        /// char.
        /// </summary>
        internal virtual void Op(byte[] col1, char[] col2, char[] res, int count)
        {
        }
        /// <summary>
        /// A byte first input, a char second input and a double result.
        /// </summary>
        private void process(byte[] col1, char[] col2, double[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Both byte and char convert implicitly and exactly to double.
        /// </summary>
        internal virtual void Op(byte[] col1, char[] col2, double[] res, int count)
        {
        }
        /// <summary>
        /// A byte first input, a char second input and a float result.
        /// </summary>
        private void process(byte[] col1, char[] col2, float[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Every value in 0 to 65535 fits exactly in float.
        /// </summary>
        internal virtual void Op(byte[] col1, char[] col2, float[] res, int count)
        {
        }
        /// <summary>
        /// A byte first input, a char second input and a decimal result.
        /// </summary>
        private void process(byte[] col1, char[] col2, decimal[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                // The result block is written before i moves on, so an exception from WriteArray
                // leaves later rows unwritten.
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Byte and char both convert implicitly and exactly to decimal.
        /// </summary>
        internal virtual void Op(byte[] col1, char[] col2, decimal[] res, int count)
        {
        }
        /// <summary>
        /// A byte first input, a double second input and a long result.
        /// </summary>
        private void process(byte[] col1, double[] col2, long[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                // The block size does not depend on the element types, so this overload uses the
                // same 100000-row windows as the integer ones.
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Storing a double into a long slot needs an explicit cast, which truncates toward zero.
        /// Out-of-range or NaN values throw in a checked context and give unspecified results in an
        /// unchecked one.
        /// </summary>
        internal virtual void Op(byte[] col1, double[] col2, long[] res, int count)
        {
        }
        /// <summary>
        /// A byte first input, a double second input and an int result.
        /// </summary>
        private void process(byte[] col1, double[] col2, int[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Double to int needs an explicit cast, which truncates, so 2.9 becomes 2 and -2.9 becomes
        /// -2.
        /// </summary>
        internal virtual void Op(byte[] col1, double[] col2, int[] res, int count)
        {
        }
        /// <summary>
        /// A byte first input, a double second input and a short result.
        /// </summary>
        private void process(byte[] col1, double[] col2, short[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// The short result covers only -32768 to 32767, while a double input can be far outside
        /// that range.
        /// </summary>
        internal virtual void Op(byte[] col1, double[] col2, short[] res, int count)
        {
        }
        /// <summary>
        /// A byte first input, a double second input and an sbyte result.
        /// </summary>
        private void process(byte[] col1, double[] col2, sbyte[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Double to sbyte is an explicit narrowing conversion that drops any fractional part.
        /// </summary>
        internal virtual void Op(byte[] col1, double[] col2, sbyte[] res, int count)
        {
        }
        /// <summary>
        /// A byte first input, a double second input and a byte result.
        /// </summary>
        private void process(byte[] col1, double[] col2, byte[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Only values from 0 to 255 fit in a byte slot, so converting a double needs an explicit
        /// cast.
        /// </summary>
        internal virtual void Op(byte[] col1, double[] col2, byte[] res, int count)
        {
        }
        /// <summary>
        /// A byte first input, a double second input and a char result.
        /// </summary>
        private void process(byte[] col1, double[] col2, char[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Double to char is explicit, and values from 0 to 65535 map to their code units after
        /// truncation.
        /// </summary>
        internal virtual void Op(byte[] col1, double[] col2, char[] res, int count)
        {
        }
        /// <summary>
        /// A byte first input, a double second input and a double result.
        /// </summary>
        private void process(byte[] col1, double[] col2, double[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// The byte input converts to double exactly, so a mixed expression is evaluated entirely
        /// in double.
        /// </summary>
        internal virtual void Op(byte[] col1, double[] col2, double[] res, int count)
        {
        }
        /// <summary>
        /// A byte first input, a double second input and a float result.
        /// </summary>
        private void process(byte[] col1, double[] col2, float[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Double to float is an explicit conversion that rounds to the nearest float and may lose
        /// precision.
        /// </summary>
        internal virtual void Op(byte[] col1, double[] col2, float[] res, int count)
        {
        }
        /// <summary>
        /// A byte first input, a double second input and a decimal result.
        /// </summary>
        private void process(byte[] col1, double[] col2, decimal[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                // The second column is read as doubles whatever path is taken, by position at i +
                // offCol2 or through the oids at entry i.
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// An explicit double to decimal conversion throws OverflowException for NaN, infinities or
        /// magnitudes beyond the decimal range.
        /// </summary>
        internal virtual void Op(byte[] col1, double[] col2, decimal[] res, int count)
        {
        }
        /// <summary>
        /// A byte first input, a float second input and a long result.
        /// </summary>
        private void process(byte[] col1, float[] col2, long[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Float to long needs an explicit cast, which truncates toward zero.
        /// </summary>
        internal virtual void Op(byte[] col1, float[] col2, long[] res, int count)
        {
        }
        /// <summary>
        /// A byte first input, a float second input and an int result, using the same offset,
        /// filter and block handling as every overload above.
        /// </summary>
        private void process(byte[] col1, float[] col2, int[] res)
        {
            bool theresaMask = _filterOids != null;
            long offCol1 = theresaMask || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long offCol2 = theresaMask || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool no1 = !theresaMask || _columns[0].Count == _filterOids.Count;
            bool no2 = !theresaMask || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength)
            {
                int count = (int)Math.Min(_resLength - i, 100000L);
                // When no1 holds under a filter, offCol1 is zero, so the first column is read from
                // i, the same position as the oid entry used for a gathered second column.
                if (no1) _columns[0].ReadArray(i + offCol1, col1, count); else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (no2) _columns[1].ReadArray(i + offCol2, col2, count); else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Float to int needs an explicit cast, which truncates, so 7.8f becomes 7.
        /// </summary>
        internal virtual void Op(byte[] col1, float[] col2, int[] res, int count)
        {
        }
    }
}
