/*
 * Runs binary arithmetic over two stored columns. The first column always holds char values; the
 * second holds int, short, sbyte or byte values; the result column has a chosen element type. Each
 * private process overload walks the result rows in chunks of at most 100,000. For each chunk it
 * fills col1 from _columns[0] and col2 from _columns[1], hands both to the Op overload with the
 * same three array types, and writes res to _resultColumn at the same chunk position. The reading
 * mode for each column is fixed once per call from the shared fields _filterOids, _range and that
 * column's Count. The Op overloads here have empty bodies, so unless Op is overridden, res is
 * written as it already was.
 */
using System;

namespace C1.DataEngine
{
    /// <summary>
    /// BinaryOperation provides the methods of the binary arithmetic operators.
    /// It is derived from BaseOperation.
    /// </summary>
    internal class BinaryOperation : BaseOperation
    {
        #region methods for 2nd column int
        /// <summary>
        /// Computes the char-by-int operation into a char result. The caller supplies the three
        /// buffers, and every chunk reuses them with a count of up to 100,000. If _resLength is 0,
        /// the loop body never runs, so nothing is read or written.
        /// </summary>
        private void process(char[] col1, int[] col2, char[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            // This parses as (filtered || Count == _range.Length) ? 0 : _range.StartPosition. A
            // column whose Count equals the range length is read from 0; a column of any other
            // length is shifted by the range start. Example: StartPosition 500, Length 200 and
            // Count 1000 give 500, so chunk i = 0 reads from stored position 500. With Count 200
            // the offset is 0.
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            // The second column gets its own offset, so one column may be range-sized while the
            // other is full length, and the two reads start at different stored positions.
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            // The || operator short-circuits, so _filterOids.Count is evaluated only when a filter
            // exists and never on null. Example: a filter of 300 oids and a column of Count 300
            // give direct reads from position i, with offset 0 because filtered is true. A column
            // of Count 10,000 is read through the oids instead.
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                // The chunk size is capped at 100,000. The minimum can never exceed that cap, so
                // the cast to int cannot overflow even for a large _resLength. Example: _resLength
                // 250,000 gives chunks of 100,000, 100,000 and 50,000 at i = 0, 100,000 and
                // 200,000.
                int num = (int)Math.Min(_resLength - i, 100000L);
                // A direct read starts at i plus the column's offset. The oid read receives i as a
                // position within _filterOids, not as a stored row number.
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                // Both buffers are filled before this call. Overload resolution on the static
                // types char[], int[] and char[] picks the matching Op, so changing any buffer
                // type here would route to a different Op.
                this.Op(col1, col2, res, num);
                // The result is written at i with no offset, so result positions run from 0 to
                // _resLength whatever offsets the inputs used.
                _resultColumn.WriteArray(i, res, num);
                // Advancing by num rather than by 100,000 makes the loop stop exactly at
                // _resLength after a short last chunk.
                i += num;
            }
        }
        /// <summary>
        /// Per-chunk hook for char and int inputs with a char result. The count argument is the
        /// chunk's num, at most 100,000. This body does nothing, so res goes to WriteArray
        /// unchanged.
        /// </summary>
        internal virtual void Op(char[] col1, int[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Char and int inputs with a double result. The offsets and direct flags are set before
        /// the first chunk and reused on every pass, so all chunks of one call read in the same
        /// mode.
        /// </summary>
        private void process(char[] col1, int[] col2, double[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            // With no filter and a StartPosition of 0, the offset is 0 on either branch. Only a
            // nonzero range start on a column whose Count differs from the range length shifts the
            // reads.
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                // Exactly 100,000 rows take one pass with num 100,000; 100,001 rows take a second
                // pass with num 1.
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                // The double[] argument binds the double-result Op for char and int inputs.
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and int inputs producing doubles; count is the current chunk's num. The
        /// empty body leaves res as it was.
        /// </summary>
        internal virtual void Op(char[] col1, int[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Char and int inputs with a float result. Each pass runs in the order read col1, read
        /// col2, Op, write. Moving WriteArray ahead of Op would store the buffer contents from
        /// before the computation.
        /// </summary>
        private void process(char[] col1, int[] col2, float[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            // When filtered is true, both offsets are 0. A filtered read either starts at position
            // i of a filter-sized column or goes through _filterOids.
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            // The two flags are independent. Under a filter, one column can be read directly while
            // the other goes through the oids in the same chunk.
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                // Writing at i places chunk two of a 150,000-row result at positions 100,000 to
                // 149,999.
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and int inputs producing floats; the base body leaves res unchanged.
        /// </summary>
        internal virtual void Op(char[] col1, int[] col2, float[] res, int count)
        {
        }

        /// <summary>
        /// Char and int inputs with a decimal result. If _resLength is 0 or negative, the loop
        /// condition fails at once and _resultColumn is not written.
        /// </summary>
        private void process(char[] col1, int[] col2, decimal[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                // The same cap applies to the decimal buffer, so each Op call is given at most
                // 100,000 decimals.
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and int inputs producing decimals; count is how many entries the current
        /// chunk read.
        /// </summary>
        internal virtual void Op(char[] col1, int[] col2, decimal[] res, int count)
        {
        }
        #endregion methods for 2nd column int

        #region methods for 2nd column short
        /// <summary>
        /// Char and short inputs with a long result. Because col2 is a short[] buffer, _columns[1]
        /// is read through the ReadArray overload that takes short[].
        /// </summary>
        private void process(char[] col1, short[] col2, long[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            // Example: a 1,000-row first column with range StartPosition 300 and Length 400 gets
            // offset 300, so chunk i = 0 starts reading at stored position 300.
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                // Resolves to the Op taking char, short and long arrays.
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and short inputs producing longs. It is empty here, so res is written
        /// unchanged.
        /// </summary>
        internal virtual void Op(char[] col1, short[] col2, long[] res, int count)
        {
        }

        /// <summary>
        /// Char and short inputs with an int result. Both inputs for a chunk are read from the same
        /// i before Op runs, so Op receives the two chunks together.
        /// </summary>
        private void process(char[] col1, short[] col2, int[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            // When _filterOids is null, the right operand is skipped and the flag is true, so the
            // unfiltered path never touches the filter.
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                // The subtraction _resLength - i is done in long, so the remaining count stays
                // exact before it is clamped and cast.
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and short inputs producing ints; the empty body does nothing to res.
        /// </summary>
        internal virtual void Op(char[] col1, short[] col2, int[] res, int count)
        {
        }

        /// <summary>
        /// Char and short inputs with a short result. Example: a filtered call with 250 oids, where
        /// _columns[0] holds 250 values and _columns[1] holds 5,000, reads col1 directly from
        /// position i and col2 through the oids.
        /// </summary>
        private void process(char[] col1, short[] col2, short[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                // The oid overload receives i as an index into _filterOids, not as a row number of
                // the stored column.
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and short inputs with a short result; nothing is computed in this body.
        /// </summary>
        internal virtual void Op(char[] col1, short[] col2, short[] res, int count)
        {
        }

        /// <summary>
        /// Char and short inputs with an sbyte result. The loop and read rules match the other
        /// overloads; only the buffer types change which ReadArray, Op and WriteArray overloads are
        /// bound.
        /// </summary>
        private void process(char[] col1, short[] col2, sbyte[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                // The chunk length is recomputed each pass, so only the final pass can be shorter
                // than 100,000.
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and short inputs producing sbytes; the empty body leaves res untouched.
        /// </summary>
        internal virtual void Op(char[] col1, short[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Char and short inputs with a byte result. With _resLength 1, a single pass reads one
        /// value from each column and writes one byte at position 0.
        /// </summary>
        private void process(char[] col1, short[] col2, byte[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            // A column exactly as long as the range is read from 0. Example: Length 50, Count 50
            // and StartPosition 10 start the reads at 0, not 10.
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and short inputs producing bytes; res is passed on as it was.
        /// </summary>
        internal virtual void Op(char[] col1, short[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Char and short inputs with a char result. Reads finish before Op and WriteArray runs
        /// after it, so each pass writes the values Op left in res for that chunk.
        /// </summary>
        private void process(char[] col1, short[] col2, char[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                // For 300,000 rows the loop runs three times with num 100,000 each, and i ends at
                // 300,000.
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and short inputs with a char result; the base version is empty.
        /// </summary>
        internal virtual void Op(char[] col1, short[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Char and short inputs with a double result. With no filter and both offsets 0, chunk k
        /// reads both columns from stored position k times 100,000.
        /// </summary>
        private void process(char[] col1, short[] col2, double[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                // This branch and the col1 branch above use separate flags, so each column's mode
                // is chosen only from its own Count.
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and short inputs producing doubles; the empty body leaves res unchanged.
        /// </summary>
        internal virtual void Op(char[] col1, short[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Char and short inputs with a float result. Both direct flags are true whenever
        /// _filterOids is null, so the oid overload of ReadArray is reached only in a filtered
        /// call.
        /// </summary>
        private void process(char[] col1, short[] col2, float[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and short inputs producing floats; nothing happens in this body.
        /// </summary>
        internal virtual void Op(char[] col1, short[] col2, float[] res, int count)
        {
        }

        /// <summary>
        /// Char and short inputs with a decimal result. Example: a filter of 120,000 oids and both
        /// columns of Count 120,000 make both reads direct, in two passes of 100,000 and 20,000
        /// starting at positions 0 and 100,000.
        /// </summary>
        private void process(char[] col1, short[] col2, decimal[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and short inputs producing decimals; count is the chunk's num.
        /// </summary>
        internal virtual void Op(char[] col1, short[] col2, decimal[] res, int count)
        {
        }
        #endregion methods for 2nd column short

        #region methods for 2nd column sbyte
        /// <summary>
        /// Char and sbyte inputs with a long result. Because col2 is sbyte[], the sbyte overload of
        /// ReadArray is bound for _columns[1].
        /// </summary>
        private void process(char[] col1, sbyte[] col2, long[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            // When a filter exists, the offset is 0 whatever the range holds.
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                // Resolves to the Op taking char, sbyte and long arrays.
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and sbyte inputs producing longs; the empty body leaves res as it was.
        /// </summary>
        internal virtual void Op(char[] col1, sbyte[] col2, long[] res, int count)
        {
        }

        /// <summary>
        /// Char and sbyte inputs with an int result. If only one column's Count equals
        /// _range.Length, that column is read from 0 and the other from StartPosition within the
        /// same pass.
        /// </summary>
        private void process(char[] col1, sbyte[] col2, int[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and sbyte inputs producing ints; nothing is written into res here.
        /// </summary>
        internal virtual void Op(char[] col1, sbyte[] col2, int[] res, int count)
        {
        }

        /// <summary>
        /// Char and sbyte inputs with a short result. The loop variable i counts result rows, not
        /// stored rows, and both reads and the write use it.
        /// </summary>
        private void process(char[] col1, sbyte[] col2, short[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and sbyte inputs producing shorts; the base body is empty.
        /// </summary>
        internal virtual void Op(char[] col1, sbyte[] col2, short[] res, int count)
        {
        }

        /// <summary>
        /// Char and sbyte inputs with an sbyte result. With 99,999 rows, a single pass of num
        /// 99,999 covers everything.
        /// </summary>
        private void process(char[] col1, sbyte[] col2, sbyte[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and sbyte inputs with an sbyte result; res stays unchanged here.
        /// </summary>
        internal virtual void Op(char[] col1, sbyte[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Char and sbyte inputs with a byte result. A column is read through the oids when a
        /// filter exists and its Count differs from _filterOids.Count, whether it is larger or
        /// smaller.
        /// </summary>
        private void process(char[] col1, sbyte[] col2, byte[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and sbyte inputs producing bytes; the empty body computes nothing.
        /// </summary>
        internal virtual void Op(char[] col1, sbyte[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Char and sbyte inputs with a char result. A zero-row call skips the loop, so none of the
        /// three buffers is touched.
        /// </summary>
        private void process(char[] col1, sbyte[] col2, char[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and sbyte inputs producing chars; res is written as it already stood.
        /// </summary>
        internal virtual void Op(char[] col1, sbyte[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Char and sbyte inputs with a double result. Example: 180,000 rows run two passes, num
        /// 100,000 at i = 0 and num 80,000 at i = 100,000.
        /// </summary>
        private void process(char[] col1, sbyte[] col2, double[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and sbyte inputs producing doubles; the base body is empty.
        /// </summary>
        internal virtual void Op(char[] col1, sbyte[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Char and sbyte inputs with a float result. The float[] buffer decides which WriteArray
        /// overload stores the chunk.
        /// </summary>
        private void process(char[] col1, sbyte[] col2, float[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and sbyte inputs producing floats; nothing is computed here.
        /// </summary>
        internal virtual void Op(char[] col1, sbyte[] col2, float[] res, int count)
        {
        }

        /// <summary>
        /// Char and sbyte inputs with a decimal result. If no filter applies and the range starts
        /// at 0, both columns are read from position i directly.
        /// </summary>
        private void process(char[] col1, sbyte[] col2, decimal[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and sbyte inputs producing decimals; the empty body leaves res untouched.
        /// </summary>
        internal virtual void Op(char[] col1, sbyte[] col2, decimal[] res, int count)
        {
        }
        #endregion methods for 2nd column sbyte

        #region methods for 2nd column byte
        /// <summary>
        /// Char and byte inputs with a long result. Because col2 is byte[], the byte overload of
        /// ReadArray is bound for _columns[1].
        /// </summary>
        private void process(char[] col1, byte[] col2, long[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                // Resolves to the Op taking char, byte and long arrays.
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and byte inputs producing longs; the base body does nothing.
        /// </summary>
        internal virtual void Op(char[] col1, byte[] col2, long[] res, int count)
        {
        }

        /// <summary>
        /// Char and byte inputs with an int result. Example: unfiltered, StartPosition 20, Length
        /// 5, with _columns[0] of Count 5 and _columns[1] of Count 100, gives offsets 0 and 20.
        /// </summary>
        private void process(char[] col1, byte[] col2, int[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and byte inputs producing ints; res passes through unchanged.
        /// </summary>
        internal virtual void Op(char[] col1, byte[] col2, int[] res, int count)
        {
        }

        /// <summary>
        /// Char and byte inputs with a short result. The same buffers are refilled on every pass,
        /// so they carry no state from one call to Op into the next.
        /// </summary>
        private void process(char[] col1, byte[] col2, short[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and byte inputs producing shorts; the empty body leaves res as it was.
        /// </summary>
        internal virtual void Op(char[] col1, byte[] col2, short[] res, int count)
        {
        }

        /// <summary>
        /// Char and byte inputs with an sbyte result. Under a filter whose Count matches neither
        /// column, both columns go through the oid overload with the same i.
        /// </summary>
        private void process(char[] col1, byte[] col2, sbyte[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and byte inputs producing sbytes; nothing is computed here.
        /// </summary>
        internal virtual void Op(char[] col1, byte[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Char and byte inputs with a byte result. The short-circuit on filtered keeps a null
        /// _filterOids from being read in an unfiltered call.
        /// </summary>
        private void process(char[] col1, byte[] col2, byte[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and byte inputs with a byte result; the base body is empty.
        /// </summary>
        internal virtual void Op(char[] col1, byte[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Char and byte inputs with a char result. Each pass writes num values, so the passes
        /// together cover positions 0 to _resLength minus 1 exactly once.
        /// </summary>
        private void process(char[] col1, byte[] col2, char[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and byte inputs producing chars; the empty body leaves res untouched.
        /// </summary>
        internal virtual void Op(char[] col1, byte[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Char and byte inputs with a double result. With _resLength 200,000, i takes the values 0
        /// and 100,000 and the loop stops when i reaches 200,000.
        /// </summary>
        private void process(char[] col1, byte[] col2, double[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and byte inputs producing doubles; nothing happens in this body.
        /// </summary>
        internal virtual void Op(char[] col1, byte[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Char and byte inputs with a float result. The read modes and offsets come from the same
        /// shared fields as in every other overload here, so changing those fields' meaning affects
        /// all of them.
        /// </summary>
        private void process(char[] col1, byte[] col2, float[] res)
        {
            //a column already holding only the filtered rows is read directly,
            //otherwise it is read through the filter oids
            bool filtered = _filterOids != null;
            long adjustStart1 = filtered || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long adjustStart2 = filtered || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            bool direct1 = !filtered || _columns[0].Count == _filterOids.Count;
            bool direct2 = !filtered || _columns[1].Count == _filterOids.Count;

            //calculate only for rows(columns) in the range
            for (long i = 0; i < _resLength; )
            {
                int num = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + adjustStart1, col1, num);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, num);
                if (direct2)
                    _columns[1].ReadArray(i + adjustStart2, col2, num);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, num);
                this.Op(col1, col2, res, num);
                _resultColumn.WriteArray(i, res, num);
                i += num;
            }
        }
        /// <summary>
        /// Hook for char and byte inputs producing floats. The base body is empty, so res is
        /// written as it already held.
        /// </summary>
        internal virtual void Op(char[] col1, byte[] col2, float[] res, int count)
        {
        }
        #endregion methods for 2nd column byte
    }//class BinaryOperation
}//namespace C1.DataEngine
