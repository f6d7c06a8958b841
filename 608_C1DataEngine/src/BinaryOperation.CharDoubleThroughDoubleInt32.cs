/*
 * Applies a two-column operation in bounded chunks for one group of element-type combinations: the
 * first column holds char or double values, the second holds double, float, decimal, long or int
 * values, and the result is one of several numeric or char types. Each private process overload
 * reads matching slices of _columns[0] and _columns[1] into buffers the caller supplies. It passes
 * them to the Op overload with the same three array types, then writes the produced slice to
 * _resultColumn at the same index. Rows come from a contiguous window of each column or, when
 * _filterOids is set, through that oid list. The loop stops early once _cancelled is true, and
 * only the chunks already written remain.
 */
using System;

namespace C1.DataEngine
{
    internal partial class BinaryOperation : BaseOperation
    {
        /// <summary>
        /// Processes char and double inputs into double results. The three arrays are reused as
        /// scratch buffers for every chunk, so only their first currentLength entries belong to the
        /// chunk being handled. Results land in _resultColumn at positions 0 to _resLength - 1,
        /// whichever window of the source columns was read.
        /// </summary>
        private void process(char[] col1, double[] col2, double[] res)
        {
            // A non-null _filterOids means the result rows are the filtered rows, not a plain
            // slice of the range.
            var useFilter = _filterOids != null;
            // Without a filter, a column whose Count differs from _range.Length is read from an
            // offset. With Count 1,000,000, _range.StartPosition 500 and _range.Length 2,000,
            // result row 0 comes from column row 500. A column whose Count equals the range length
            // is taken to hold only the range, so it is read from 0. With a filter the offset is
            // always 0.
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            // Worked out separately from startPos1 because the two columns can differ in length:
            // one may span the whole source while the other is already cut down to the range,
            // giving offsets of 500 and 0 in the same pass.
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            // True when there is no filter, or when the column already holds one value per
            // filtered row (Count equals _filterOids.Count). In that case the column is read
            // contiguously from readIndex, since startPos1 is 0 whenever a filter exists.
            // Otherwise each value is looked up through the oid list.
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            // With 300 filter oids, a column of 300 values is read directly and a column of 10,000
            // values is read through the oids, so in one pass one input can be direct and the
            // other indirect.
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            // _cancelled is checked only before each chunk, so a cancel takes effect after the
            // current chunk is written. Earlier chunks stay in _resultColumn and later rows are
            // never written. A _resLength of zero or less skips the loop entirely, so nothing is
            // read or written.
            while (readIndex < _resLength && !_cancelled)
            {
                // At most 100,000 rows are handled per pass, which also keeps the cast to int in
                // range. For _resLength 250,000 the passes cover 100,000, 100,000 and 50,000 rows,
                // at readIndex 0, 100,000 and 200,000.
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                // Direct case: a contiguous read of the first column starting at readIndex +
                // startPos1. Filtered case: the oids from position readIndex onward pick which
                // rows are read.
                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                // The second column follows its own rule, independent of the first, so both
                // buffers line up row for row with the current result slice before Op runs.
                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                // Both buffers must be filled before this call. Op receives the count so it works
                // only on the current chunk; a short final chunk leaves stale entries from the
                // previous chunk beyond count.
                Op(col1, col2, res, currentLength);
                // Written at readIndex rather than at readIndex plus a start offset, because the
                // result column is indexed by result row and not by source row.
                _resultColumn.WriteArray(readIndex, res, currentLength);

                // Advancing by exactly currentLength makes the next read, Op and write pick up
                // where this chunk ended, with no gap or overlap.
                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Per-chunk hook for char and double inputs with double results. The base body does
        /// nothing, so unless a derived class overrides this overload, res keeps whatever it
        /// already held and process writes that.
        /// </summary>
        internal virtual void Op(char[] col1, double[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Same read, compute and write cycle as the char and double case above, producing float
        /// results. Only the buffer types and the chosen Op overload differ.
        /// </summary>
        private void process(char[] col1, double[] col2, float[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                // For _resLength 100,001 this gives two passes: 100,000 rows, then a single row at
                // readIndex 100,000.
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Char and double to float hook. The empty base body leaves res untouched for every chunk.
        /// </summary>
        internal virtual void Op(char[] col1, double[] col2, float[] res, int count)
        {
        }

        /// <summary>
        /// Char and double inputs with a decimal result buffer. The column offsets and the
        /// direct-or-filtered choice are fixed once before the loop and reused for every chunk.
        /// </summary>
        private void process(char[] col1, double[] col2, decimal[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                // When _resLength is below 100,000 the whole result is produced in one pass, and
                // the loop ends after it.
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Overridable hook for char with double giving decimal. count marks the valid part of all
        /// three arrays for the current chunk.
        /// </summary>
        internal virtual void Op(char[] col1, double[] col2, decimal[] res, int count)
        {
        }

        /// <summary>
        /// First of the char and float overloads, here writing long results. Data takes the same
        /// path through the columns as in the double-input versions.
        /// </summary>
        private void process(char[] col1, float[] col2, long[] res)
        {
            var useFilter = _filterOids != null;
            // With no filter and _range.StartPosition 0, the offset is 0 whichever branch is
            // taken, so direct reads begin at readIndex.
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                // Op runs after both reads complete and before the write, so a chunk is never
                // written half computed.
                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Char and float to long hook. The base version does nothing with its arrays.
        /// </summary>
        internal virtual void Op(char[] col1, float[] col2, long[] res, int count)
        {
        }

        /// <summary>
        /// Char and float inputs with int results, read and written chunk by chunk as in the other
        /// overloads.
        /// </summary>
        private void process(char[] col1, float[] col2, int[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            // Under a filter, a first column with exactly _filterOids.Count values skips the oid
            // lookup and is read by readIndex alone.
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                // A 100,000-row chunk, or the shorter remainder on the last pass, is handed to Op
                // as count.
                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Char and float to int hook, with an empty base body.
        /// </summary>
        internal virtual void Op(char[] col1, float[] col2, int[] res, int count)
        {
        }

        /// <summary>
        /// Char and float inputs with short results. The chunk size and cancellation behaviour
        /// match the other overloads.
        /// </summary>
        private void process(char[] col1, float[] col2, short[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            // If _cancelled is already true on entry, no column is read and nothing is written.
            while (readIndex < _resLength && !_cancelled)
            {
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                // The first write starts at result row 0; each later write continues at the row
                // after the previous chunk.
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Char and float to short hook. The base leaves res as it is.
        /// </summary>
        internal virtual void Op(char[] col1, float[] col2, short[] res, int count)
        {
        }

        /// <summary>
        /// Char and float inputs with sbyte results.
        /// </summary>
        private void process(char[] col1, float[] col2, sbyte[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            // Decided once for the whole call: changing _filterOids during the loop would not
            // change how the second column is read.
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                // Whatever Op leaves in the sbyte buffer for the first count entries is exactly
                // what gets written.
                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Char and float to sbyte hook, with an empty base body.
        /// </summary>
        internal virtual void Op(char[] col1, float[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Char and float inputs with byte results, processed in the same bounded chunks.
        /// </summary>
        private void process(char[] col1, float[] col2, byte[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                // Three passes for 200,001 rows: 100,000, 100,000, then 1.
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Char and float to byte hook. Nothing is done in the base.
        /// </summary>
        internal virtual void Op(char[] col1, float[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Char and float inputs with a char result buffer, a separate array from col1 even though
        /// it has the same element type.
        /// </summary>
        private void process(char[] col1, float[] col2, char[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                // As elsewhere, the filtered read indexes the oid list by readIndex, not the
                // column itself.
                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Char and float to char hook. The base leaves res unchanged.
        /// </summary>
        internal virtual void Op(char[] col1, float[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Char and float inputs with double results.
        /// </summary>
        private void process(char[] col1, float[] col2, double[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            // The loop condition is re-evaluated after each write, so cancellation between chunks
            // stops the next read.
            while (readIndex < _resLength && !_cancelled)
            {
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Char and float to double hook, with an empty base body.
        /// </summary>
        internal virtual void Op(char[] col1, float[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Char and float inputs with float results, the same element type as the second input but
        /// held in its own buffer.
        /// </summary>
        private void process(char[] col1, float[] col2, float[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Char and float to float hook. No work is done in the base.
        /// </summary>
        internal virtual void Op(char[] col1, float[] col2, float[] res, int count)
        {
        }

        /// <summary>
        /// Char and float inputs with decimal results, completing the float-input group.
        /// </summary>
        private void process(char[] col1, float[] col2, decimal[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Char and float to decimal hook, with an empty base body.
        /// </summary>
        internal virtual void Op(char[] col1, float[] col2, decimal[] res, int count)
        {
        }

        /// <summary>
        /// First of the char and decimal overloads, with long results. Both input columns are
        /// sliced and filtered exactly as in the float and double variants.
        /// </summary>
        private void process(char[] col1, decimal[] col2, long[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                // Chunks never exceed 100,000 rows however large _resLength is, so the buffers
                // need to hold no more than min(_resLength, 100,000) entries.
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                // The decimal column may be read directly while the char column goes through the
                // oids, or the other way round, depending on each column's Count.
                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Char and decimal to long hook. The base leaves res untouched.
        /// </summary>
        internal virtual void Op(char[] col1, decimal[] col2, long[] res, int count)
        {
        }

        /// <summary>
        /// Char and decimal inputs with int results.
        /// </summary>
        private void process(char[] col1, decimal[] col2, int[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            // Example: with 50 oids and a second column of 50 values this is true, so that column
            // is read contiguously.
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Char and decimal to int hook, with an empty base body.
        /// </summary>
        internal virtual void Op(char[] col1, decimal[] col2, int[] res, int count)
        {
        }

        /// <summary>
        /// Char and decimal inputs with short results.
        /// </summary>
        private void process(char[] col1, decimal[] col2, short[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                // Op works on the buffers in place and returns nothing; its output reaches the
                // column only through the following write.
                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Char and decimal to short hook. Nothing happens in the base.
        /// </summary>
        internal virtual void Op(char[] col1, decimal[] col2, short[] res, int count)
        {
        }

        /// <summary>
        /// Char and decimal inputs with sbyte results.
        /// </summary>
        private void process(char[] col1, decimal[] col2, sbyte[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                // currentLength is always positive here because the loop runs only while readIndex
                // is below _resLength.
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Char and decimal to sbyte hook, with an empty base body.
        /// </summary>
        internal virtual void Op(char[] col1, decimal[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Char and decimal inputs with byte results.
        /// </summary>
        private void process(char[] col1, decimal[] col2, byte[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                // Rows already written by earlier chunks are not revisited; each result row is
                // written once.
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Char and decimal to byte hook. The base does nothing.
        /// </summary>
        internal virtual void Op(char[] col1, decimal[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Char and decimal inputs with char results.
        /// </summary>
        private void process(char[] col1, decimal[] col2, char[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                // A result of exactly 100,000 rows takes one full pass, and the loop then ends
                // with readIndex equal to _resLength.
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Char and decimal to char hook, with an empty base body.
        /// </summary>
        internal virtual void Op(char[] col1, decimal[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Char and decimal inputs with double results.
        /// </summary>
        private void process(char[] col1, decimal[] col2, double[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                // Both reads fill the first currentLength entries of their buffers for the same
                // result rows, keeping col1[i], col2[i] and res[i] aligned.
                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Char and decimal to double hook. The base leaves res as it is.
        /// </summary>
        internal virtual void Op(char[] col1, decimal[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Char and decimal inputs with float results.
        /// </summary>
        private void process(char[] col1, decimal[] col2, float[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                // Each pass uses the remaining row count when it is under 100,000, so the last
                // chunk never reads past _resLength.
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Char and decimal to float hook, with an empty base body.
        /// </summary>
        internal virtual void Op(char[] col1, decimal[] col2, float[] res, int count)
        {
        }

        /// <summary>
        /// Char and decimal inputs with decimal results, the last char-input overload in this part
        /// of the class.
        /// </summary>
        private void process(char[] col1, decimal[] col2, decimal[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Char and decimal to decimal hook. Nothing is done in the base.
        /// </summary>
        internal virtual void Op(char[] col1, decimal[] col2, decimal[] res, int count)
        {
        }

        /// <summary>
        /// First overload with a double first column, paired here with long values and long
        /// results. The chunking, offset and filter rules are unchanged.
        /// </summary>
        private void process(double[] col1, long[] col2, long[] res)
        {
            var useFilter = _filterOids != null;
            // With no filter, a first column of Count 5,000 and a range of length 5,000 starting
            // at 1,000, the offset is 0, because the column is taken to hold just the range.
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Double and long to long hook. The base leaves res untouched.
        /// </summary>
        internal virtual void Op(double[] col1, long[] col2, long[] res, int count)
        {
        }

        /// <summary>
        /// Double and long inputs with int results.
        /// </summary>
        private void process(double[] col1, long[] col2, int[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            // Under a filter, a long column whose Count differs from the oid count is always read
            // through the oids.
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Double and long to int hook, with an empty base body.
        /// </summary>
        internal virtual void Op(double[] col1, long[] col2, int[] res, int count)
        {
        }

        /// <summary>
        /// Double and long inputs with short results.
        /// </summary>
        private void process(double[] col1, long[] col2, short[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                // As in every overload, Op is called once per chunk rather than once per row.
                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Double and long to short hook. The base does nothing.
        /// </summary>
        internal virtual void Op(double[] col1, long[] col2, short[] res, int count)
        {
        }

        /// <summary>
        /// Double and long inputs with sbyte results.
        /// </summary>
        private void process(double[] col1, long[] col2, sbyte[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                // For _resLength 40,000 the single pass has currentLength 40,000.
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Double and long to sbyte hook, with an empty base body.
        /// </summary>
        internal virtual void Op(double[] col1, long[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Double and long inputs with byte results.
        /// </summary>
        private void process(double[] col1, long[] col2, byte[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                // Result rows are written in ascending order, one chunk at a time.
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Double and long to byte hook. The base leaves res unchanged.
        /// </summary>
        internal virtual void Op(double[] col1, long[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Double and long inputs with char results.
        /// </summary>
        private void process(double[] col1, long[] col2, char[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                // The offset startPos2 applies only on the direct branch; the filtered branch
                // ignores it.
                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Double and long to char hook, with an empty base body.
        /// </summary>
        internal virtual void Op(double[] col1, long[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Double and long inputs with double results.
        /// </summary>
        private void process(double[] col1, long[] col2, double[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                // col1 and res share an element type but are distinct buffers, so Op reads one and
                // fills the other.
                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Double and long to double hook. The base does nothing.
        /// </summary>
        internal virtual void Op(double[] col1, long[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Double and long inputs with float results.
        /// </summary>
        private void process(double[] col1, long[] col2, float[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                // A cancel raised during the pass over rows 100,000 to 199,999 still lets that
                // chunk finish, so 200,000 rows are written.
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Double and long to float hook, with an empty base body.
        /// </summary>
        internal virtual void Op(double[] col1, long[] col2, float[] res, int count)
        {
        }

        /// <summary>
        /// Double and long inputs with decimal results, completing the long-input group.
        /// </summary>
        private void process(double[] col1, long[] col2, decimal[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                // The long column is read by the same direct-or-filtered rule that was fixed
                // before the loop.
                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Double and long to decimal hook. The base leaves res as it is.
        /// </summary>
        internal virtual void Op(double[] col1, long[] col2, decimal[] res, int count)
        {
        }

        /// <summary>
        /// Double and int inputs with long results, the last overload here. It follows the same
        /// chunked cycle as all the others.
        /// </summary>
        private void process(double[] col1, int[] col2, long[] res)
        {
            var useFilter = _filterOids != null;
            var startPos1 = (!useFilter && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            var startPos2 = (!useFilter && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            var col1HasAllData = !useFilter || _columns[0].Count == _filterOids.Count;
            var col2HasAllData = !useFilter || _columns[1].Count == _filterOids.Count;

            // read data in small chuncks in order to save memory
            long readIndex = 0;
            while (readIndex < _resLength && !_cancelled)
            {
                // As before, no pass exceeds 100,000 rows, and the final pass takes what remains.
                var currentLength = (int)Math.Min(_resLength - readIndex, 100000L);

                if (col1HasAllData)
                    _columns[0].ReadArray(readIndex + startPos1, col1, currentLength);
                else
                    _columns[0].ReadArray(_filterOids, readIndex, col1, currentLength);

                if (col2HasAllData)
                    _columns[1].ReadArray(readIndex + startPos2, col2, currentLength);
                else
                    _columns[1].ReadArray(_filterOids, readIndex, col2, currentLength);

                // Op receives count so it does not touch buffer entries past the current chunk.
                Op(col1, col2, res, currentLength);
                _resultColumn.WriteArray(readIndex, res, currentLength);

                readIndex += currentLength;
            }
        }

        /// <summary>
        /// Double and int to long hook, with an empty base body; whatever res holds is written as
        /// the result.
        /// </summary>
        internal virtual void Op(double[] col1, int[] col2, long[] res, int count)
        {
        }
    }
}
