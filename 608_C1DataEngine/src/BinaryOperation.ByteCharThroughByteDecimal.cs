/*
 * Runs an element-wise two-column operation in chunks, pairing a byte left column with a char,
 * double, float or decimal right column and writing one result column whose element type, together
 * with the inputs, picks the overload. Each private process overload reads up to 100000 rows from
 * both input columns into caller-supplied buffers, passes them to the matching virtual Op hook,
 * and writes the result buffer back at the same row position. Each column is read either by
 * position, shifted by the range start when the column is longer than the range, or through the
 * shared _filterOids list. A shared cancel flag is checked once per chunk. The base Op hooks are
 * empty, so any per-element arithmetic has to come from an override.
 */
using System;

namespace C1.DataEngine
{
    #region BinaryOperation

    /// <summary>
    /// Binary operation. Only accepts 2 IDataColumn (data or result) (binary operations).
    /// </summary>
    internal partial class BinaryOperation : BaseOperation
    {
        /// <summary>
        /// Handles a byte left column and a char right column with an sbyte result. The three
        /// arrays are caller-owned scratch buffers reused for every chunk, so each needs room for
        /// 100000 elements, or for _resLength if that is smaller. Every process overload below has
        /// this same body and differs only in array element types. Those types decide, by overload
        /// resolution, which process runs and which Op it calls.
        /// </summary>
        private void process(byte[] col1, char[] col2, sbyte[] res)
        {
            // A non-null _filterOids means rows may be picked through that list instead of by
            // position. It also forces both offsets below to zero.
            var hasFilterOids = _filterOids != null;
            // The read is shifted into the range only when reading by position and the column is
            // longer than the range. Example: Count 1000, _range.Length 200 and StartPosition 800
            // give offset1 = 800, so chunk row 0 reads column row 800. A column whose Count
            // already equals 200 gets offset 0 and is read from its start.
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            // A column goes through the filter list only when a filter exists and the column's
            // Count differs from the filter's Count. A column with exactly as many rows as the
            // filter is read by position from row i, because its offset is zero whenever a filter
            // is set.
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            // i is a long, so column positions past int.MaxValue can be addressed. Cancellation is
            // checked only between chunks, so a chunk that has started is read, computed and
            // written in full. After a cancel, result rows from i onward stay unwritten. With
            // _resLength 0 the body never runs and nothing is written.
            for (long i = 0; i < _resLength && !_cancelled; )
            {
                // Chunks hold at most 100000 rows, so the int cast cannot overflow. Example:
                // _resLength 230000 gives counts 100000, 100000 and 30000 at i = 0, 100000 and
                // 200000, and the loop ends when i reaches 230000.
                int count = (int)Math.Min(_resLength - i, 100000L);

                // Both inputs are loaded for the same chunk before Op runs, so col1[k] and col2[k]
                // belong to the same result row i + k.
                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                // Only the first count elements of each buffer belong to this chunk. On a short
                // last chunk, elements past count are not part of it.
                Op(col1, col2, res, count);
                // The result is written at i, not at i plus an offset, so the result column is
                // indexed from zero whatever the range start. The write comes before i advances so
                // that it lands at the chunk's first row.
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and char to sbyte, called once per chunk with count valid elements. The
        /// base body is empty and leaves res as it was, so process writes back whatever the buffer
        /// already held. sbyte holds -128 to 127.
        /// </summary>
        internal virtual void Op(byte[] col1, char[] col2, sbyte[] res, int count) { }
        /// <summary>
        /// Handles byte and char inputs with a byte result. For a full chunk the char buffer takes
        /// 200000 bytes and each byte buffer takes 100000.
        /// </summary>
        private void process(byte[] col1, char[] col2, byte[] res)
        {
            var hasFilterOids = _filterOids != null;
            // When no filter is set and both columns are exactly the range length, both offsets
            // are 0 and positions run from 0 to _resLength - 1 in each column.
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and char to byte. It receives the chunk's count, which is never more than
        /// 100000.
        /// </summary>
        internal virtual void Op(byte[] col1, char[] col2, byte[] res, int count) { }
        /// <summary>
        /// Handles byte and char inputs with a char result. The filter choice is made per column:
        /// col1 may follow _filterOids while col2 is read by position, when only column 1 already
        /// has the filter's row count.
        /// </summary>
        private void process(byte[] col1, char[] col2, char[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and char to char. A char result holds UTF-16 code units from 0 to 65535.
        /// </summary>
        internal virtual void Op(byte[] col1, char[] col2, char[] res, int count) { }
        /// <summary>
        /// Handles byte and char inputs with a double result. Each chunk is read, computed and
        /// written in that order, so the result column receives rows in steps of at most 100000.
        /// </summary>
        private void process(byte[] col1, char[] col2, double[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and char to double. Like each Op hook above, the base body is empty.
        /// </summary>
        internal virtual void Op(byte[] col1, char[] col2, double[] res, int count) { }
        /// <summary>
        /// Handles byte and char inputs with a float result. Example with a filter of 5000 row ids:
        /// a column with Count 5000 is read by position from row 0, a column with Count 80000 is
        /// read through the ids, and both use offset 0.
        /// </summary>
        private void process(byte[] col1, char[] col2, float[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and char to float. It is called only after both input buffers are loaded
        /// for the chunk.
        /// </summary>
        internal virtual void Op(byte[] col1, char[] col2, float[] res, int count) { }
        /// <summary>
        /// Handles byte and char inputs with a decimal result. A decimal takes 16 bytes, so the
        /// result buffer for a full chunk of 100000 takes 1600000 bytes.
        /// </summary>
        private void process(byte[] col1, char[] col2, decimal[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and char to decimal. Only its first count elements of res are written
        /// back.
        /// </summary>
        internal virtual void Op(byte[] col1, char[] col2, decimal[] res, int count) { }
        /// <summary>
        /// Starts the byte-by-double pairings, here with a long result. A double takes 8 bytes, so
        /// the right-hand buffer for a full chunk takes 800000 bytes.
        /// </summary>
        private void process(byte[] col1, double[] col2, long[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            // A filter with the same row count as column 0 makes that column's read positional
            // from row i.
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and double to long. long holds 64-bit signed values.
        /// </summary>
        internal virtual void Op(byte[] col1, double[] col2, long[] res, int count) { }
        /// <summary>
        /// Handles byte and double inputs with an int result. A last chunk cut short by _resLength
        /// passes the smaller count to both Op and WriteArray, so the final write covers only the
        /// remaining rows.
        /// </summary>
        private void process(byte[] col1, double[] col2, int[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and double to int. The count it gets matches the count that WriteArray
        /// then writes.
        /// </summary>
        internal virtual void Op(byte[] col1, double[] col2, int[] res, int count) { }
        /// <summary>
        /// Handles byte and double inputs with a short result. The offsets and the per-column
        /// filter choices are computed once before the loop and are not recomputed per chunk.
        /// </summary>
        private void process(byte[] col1, double[] col2, short[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and double to short. short holds -32768 to 32767.
        /// </summary>
        internal virtual void Op(byte[] col1, double[] col2, short[] res, int count) { }
        /// <summary>
        /// Handles byte and double inputs with an sbyte result. Example without a filter:
        /// StartPosition 50 and _range.Length 100, with column 0 Count 500 and column 1 Count 100,
        /// give offset1 = 50 and offset2 = 0. Result row 0 then pairs column-0 row 50 with column-1
        /// row 0.
        /// </summary>
        private void process(byte[] col1, double[] col2, sbyte[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and double to sbyte. It is reached once per loop pass.
        /// </summary>
        internal virtual void Op(byte[] col1, double[] col2, sbyte[] res, int count) { }
        /// <summary>
        /// Handles byte and double inputs with a byte result. The left input and the result share
        /// an element type but are separate arguments: the loop reads only into col1 and writes
        /// only from res.
        /// </summary>
        private void process(byte[] col1, double[] col2, byte[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and double to byte.
        /// </summary>
        internal virtual void Op(byte[] col1, double[] col2, byte[] res, int count) { }
        /// <summary>
        /// Handles byte and double inputs with a char result. If _cancelled is already true on
        /// entry, no chunk is read and the result column is left untouched.
        /// </summary>
        private void process(byte[] col1, double[] col2, char[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and double to char.
        /// </summary>
        internal virtual void Op(byte[] col1, double[] col2, char[] res, int count) { }
        /// <summary>
        /// Handles byte and double inputs with a double result. Only the element types differ from
        /// the first process overload.
        /// </summary>
        private void process(byte[] col1, double[] col2, double[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and double to double.
        /// </summary>
        internal virtual void Op(byte[] col1, double[] col2, double[] res, int count) { }
        /// <summary>
        /// Handles byte and double inputs with a float result. Positional reads use i + offset, so
        /// the last row touched in a column is _resLength - 1 + offset. With offset 800 and
        /// _resLength 200, that is row 999.
        /// </summary>
        private void process(byte[] col1, double[] col2, float[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and double to float.
        /// </summary>
        internal virtual void Op(byte[] col1, double[] col2, float[] res, int count) { }
        /// <summary>
        /// Handles byte and double inputs with a decimal result. Full-chunk buffers take 100000 +
        /// 800000 + 1600000 = 2500000 bytes.
        /// </summary>
        private void process(byte[] col1, double[] col2, decimal[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and double to decimal.
        /// </summary>
        internal virtual void Op(byte[] col1, double[] col2, decimal[] res, int count) { }
        /// <summary>
        /// Starts the byte-by-float pairings, here with a long result. A float takes 4 bytes, so
        /// the right-hand buffer for a full chunk takes 400000 bytes.
        /// </summary>
        private void process(byte[] col1, float[] col2, long[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and float to long.
        /// </summary>
        internal virtual void Op(byte[] col1, float[] col2, long[] res, int count) { }
        /// <summary>
        /// Handles byte and float inputs with an int result. Each pass makes four calls in a fixed
        /// order: two reads, Op, then one write. Nothing is written for a chunk until both reads
        /// have returned.
        /// </summary>
        private void process(byte[] col1, float[] col2, int[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and float to int.
        /// </summary>
        internal virtual void Op(byte[] col1, float[] col2, int[] res, int count) { }
        /// <summary>
        /// Handles byte and float inputs with a short result. When both columns already match the
        /// filter's Count, neither read goes through _filterOids, and the filter's only effect is
        /// the zeroed offsets.
        /// </summary>
        private void process(byte[] col1, float[] col2, short[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and float to short.
        /// </summary>
        internal virtual void Op(byte[] col1, float[] col2, short[] res, int count) { }
        /// <summary>
        /// Handles byte and float inputs with an sbyte result. A filter-path read receives the same
        /// i and count as the result write, so it advances in the same 100000-row chunks as the
        /// result.
        /// </summary>
        private void process(byte[] col1, float[] col2, sbyte[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and float to sbyte.
        /// </summary>
        internal virtual void Op(byte[] col1, float[] col2, sbyte[] res, int count) { }
        /// <summary>
        /// Handles byte and float inputs with a byte result. Example: _resLength 100000 gives a
        /// single full chunk, after which i equals _resLength and the loop ends.
        /// </summary>
        private void process(byte[] col1, float[] col2, byte[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and float to byte.
        /// </summary>
        internal virtual void Op(byte[] col1, float[] col2, byte[] res, int count) { }
        /// <summary>
        /// Handles byte and float inputs with a char result. A result column shorter than
        /// _resLength is not checked here; the loop relies on _resLength alone.
        /// </summary>
        private void process(byte[] col1, float[] col2, char[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and float to char.
        /// </summary>
        internal virtual void Op(byte[] col1, float[] col2, char[] res, int count) { }
        /// <summary>
        /// Handles byte and float inputs with a double result. Example: _resLength 100001 gives a
        /// full chunk and then a chunk of count 1 at i = 100000.
        /// </summary>
        private void process(byte[] col1, float[] col2, double[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                // The remainder _resLength - i is positive inside the loop, so count is at least
                // 1.
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and float to double.
        /// </summary>
        internal virtual void Op(byte[] col1, float[] col2, double[] res, int count) { }
        /// <summary>
        /// Handles byte and float inputs with a float result, where the right input and the result
        /// share an element type but use separate buffers.
        /// </summary>
        private void process(byte[] col1, float[] col2, float[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and float to float.
        /// </summary>
        internal virtual void Op(byte[] col1, float[] col2, float[] res, int count) { }
        /// <summary>
        /// Handles byte and float inputs with a decimal result. The right-hand and result buffers
        /// take 400000 and 1600000 bytes for a full chunk.
        /// </summary>
        private void process(byte[] col1, float[] col2, decimal[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and float to decimal.
        /// </summary>
        internal virtual void Op(byte[] col1, float[] col2, decimal[] res, int count) { }
        /// <summary>
        /// Starts the byte-by-decimal pairings, here with a long result. The decimal input buffer
        /// takes 1600000 bytes for a full chunk.
        /// </summary>
        private void process(byte[] col1, decimal[] col2, long[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and decimal to long.
        /// </summary>
        internal virtual void Op(byte[] col1, decimal[] col2, long[] res, int count) { }
        /// <summary>
        /// Handles byte and decimal inputs with an int result. With a filter set, offset1 and
        /// offset2 are both zero, whatever the range start.
        /// </summary>
        private void process(byte[] col1, decimal[] col2, int[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and decimal to int.
        /// </summary>
        internal virtual void Op(byte[] col1, decimal[] col2, int[] res, int count) { }
        /// <summary>
        /// Handles byte and decimal inputs with a short result.
        /// </summary>
        private void process(byte[] col1, decimal[] col2, short[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                // The same 100000 cap applies here, so a 1000000-row result takes ten passes.
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and decimal to short.
        /// </summary>
        internal virtual void Op(byte[] col1, decimal[] col2, short[] res, int count) { }
        /// <summary>
        /// Handles byte and decimal inputs with an sbyte result. Columns are read only through
        /// _columns[0] and _columns[1], matching the two-column rule on the class.
        /// </summary>
        private void process(byte[] col1, decimal[] col2, sbyte[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and decimal to sbyte.
        /// </summary>
        internal virtual void Op(byte[] col1, decimal[] col2, sbyte[] res, int count) { }
        /// <summary>
        /// Handles byte and decimal inputs with a byte result.
        /// </summary>
        private void process(byte[] col1, decimal[] col2, byte[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                // Op gets the chunk's count, not the buffer length, so oversized buffers are fine.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and decimal to byte.
        /// </summary>
        internal virtual void Op(byte[] col1, decimal[] col2, byte[] res, int count) { }
        /// <summary>
        /// Handles byte and decimal inputs with a char result.
        /// </summary>
        private void process(byte[] col1, decimal[] col2, char[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and decimal to char.
        /// </summary>
        internal virtual void Op(byte[] col1, decimal[] col2, char[] res, int count) { }
        /// <summary>
        /// Handles byte and decimal inputs with a double result, the last pairing here. Its loop,
        /// offsets and filter choice match the first overload.
        /// </summary>
        private void process(byte[] col1, decimal[] col2, double[] res)
        {
            var hasFilterOids = _filterOids != null;
            var offset1 = (!hasFilterOids && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var offset2 = (!hasFilterOids && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var validFilterOids1 = !hasFilterOids || (_columns[0].Count == _filterOids.Count);
            var validFilterOids2 = !hasFilterOids || (_columns[1].Count == _filterOids.Count);

            for (long i = 0; i < _resLength && !_cancelled; )
            {
                int count = (int)Math.Min(_resLength - i, 100000L);

                if (validFilterOids1) _columns[0].ReadArray(i + offset1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);
                if (validFilterOids2) _columns[1].ReadArray(i + offset2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);
                Op(col1, col2, res, count);
                // The result row matches the chunk row, so result row i + k comes from input row i
                // + k plus the column's offset, or from the filter path.
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }
        /// <summary>
        /// Hook for byte and decimal to double. Like every other hook above, the base body leaves
        /// res unchanged.
        /// </summary>
        internal virtual void Op(byte[] col1, decimal[] col2, double[] res, int count) { }
    }
    #endregion
}
