/*
 * Evaluates a binary operation whose first operand is a char column, one block of rows at a time.
 * The second operand can be sbyte, byte, char or double, and the result array takes one of several
 * element types. Each private process overload reads up to 100000 rows from _columns[0] and
 * _columns[1] and passes the two blocks to the Op overload that matches its array types. It then
 * writes the result block to _resultColumn at the same row position. Rows are read either as a
 * contiguous run, shifted by _range.StartPosition when a column is longer than the range, or
 * gathered through _filterOids when a column is not already aligned with the filter. The Op bodies
 * here are empty and derived classes fill them in, while process only moves data and stops between
 * blocks once _cancelled is set.
 */
using System;

namespace C1.DataEngine
{
    internal partial class BinaryOperation : BaseOperation
    {
        /// <summary>
        /// Reads char values from _columns[0] and sbyte values from _columns[1], combines them
        /// through the short-result Op overload, and stores the shorts in _resultColumn, one block
        /// of at most 100000 rows per pass.
        /// </summary>
        private void process(char[] col1, sbyte[] col2, short[] res)
        {
            // A non-null _filterOids means the rows to process are a selected subset rather than a
            // contiguous range, and that changes how each column is read below.
            var useOids = _filterOids != null;
            // With no filter, a column whose Count differs from _range.Length is treated as
            // holding more rows than the range, so reads are shifted by _range.StartPosition. A
            // column that is already the range's length is read from 0. Example: Count 1000 with a
            // range starting at 200 and length 300 gives firstStart 200, so result row 0 comes
            // from column row 200.
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // True when no filter is set or the column already has exactly one row per filtered
            // oid. In that case the column is read sequentially; only otherwise is it gathered
            // through _filterOids.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            // i is both the next row to read in the aligned sequence and the write position in the
            // result column, which keeps input and output in step.
            long i = 0;
            // _cancelled is checked only between blocks, so a cancel takes effect after the
            // current block is written. Blocks already written stay in _resultColumn and later
            // rows are never filled.
            while (i < _resLength && !_cancelled)
            {
                // blockEnd is a row count, not an end index. For _resLength 250000 the blocks are
                // 100000, 100000 and 50000. The Min keeps the value small enough for the int cast.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                // Sequential read starting at i plus the offset. When a filter exists and the
                // column is aligned with it, firstStart is 0, so i indexes the column directly.
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                // The same buffers serve every block, and blockEnd tells Op how many leading
                // entries belong to the current block.
                Op(col1, col2, res, blockEnd);                
                // Written at offset i, so results occupy positions 0 to _resLength in order, no
                // matter where the inputs were read from.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Empty in this class. A derived operation overrides this overload to fill the first count
        /// entries of res from the char and sbyte inputs. Without an override, process writes res
        /// out with whatever it already held.
        /// </summary>
        internal virtual void Op(char[] col1, sbyte[] col2, short[] res, int count) { return; }
        /// <summary>
        /// Same block loop as the short-result version, but char and sbyte inputs feed the Op
        /// overload with an sbyte result buffer, and that buffer is what WriteArray receives.
        /// </summary>
        private void process(char[] col1, sbyte[] col2, sbyte[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // Example with a filter of 50 oids: a second column with Count 50 is read sequentially
            // from i. A column with Count 1000 is gathered, with positions taken from _filterOids.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            // When _resLength is 0 the loop body never runs, so nothing is read or written.
            while (i < _resLength && !_cancelled)
            {
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                // Op runs before WriteArray in each pass, so the block written is always the one
                // computed from this pass's reads.
                Op(col1, col2, res, blockEnd);                
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Empty sbyte-result overload; an override has to set res[0] through res[count-1] from
        /// col1 and col2.
        /// </summary>
        internal virtual void Op(char[] col1, sbyte[] col2, sbyte[] res, int count) { return; }
        /// <summary>
        /// Char and sbyte operands with a byte result buffer, processed through the same read, Op
        /// and write sequence.
        /// </summary>
        private void process(char[] col1, sbyte[] col2, byte[] res)
        {
            var useOids = _filterOids != null;
            // Both offsets are fixed before the loop, so a column is shifted by
            // _range.StartPosition in every block or in none.
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // With _resLength exactly 100000 there is one block of 100000 rows; 100001 gives
                // blocks of 100000 and 1.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // The count limits how many entries of res are written at position i, so a short
                // final block writes only its own rows.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Override point for byte results from char and sbyte inputs; it does nothing here.
        /// </summary>
        internal virtual void Op(char[] col1, sbyte[] col2, byte[] res, int count) { return; }
        /// <summary>
        /// Char and sbyte operands producing a char result block per pass.
        /// </summary>
        private void process(char[] col1, sbyte[] col2, char[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // The alignment test reads _filterOids.Count only when a filter exists. Without one,
            // the short-circuit makes the flag true and never touches _filterOids.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // i grows by blockEnd each pass, so after the last block it equals _resLength and
                // the loop ends.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                // col1 and col2 hold matching rows at matching indexes for this block, because
                // both reads used the same i and blockEnd.
                Op(col1, col2, res, blockEnd);                
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Char-result overload for char and sbyte operands, left empty so derived classes supply
        /// the computation.
        /// </summary>
        internal virtual void Op(char[] col1, sbyte[] col2, char[] res, int count) { return; }
        /// <summary>
        /// Char and sbyte operands with a double result array; the reading and block logic match
        /// the other overloads.
        /// </summary>
        private void process(char[] col1, sbyte[] col2, double[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // Each column is judged on its own, so one operand can be read sequentially while the
            // other is gathered through _filterOids in the same pass.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // Even when _resLength exceeds int range, each block stays at or below 100000, so
                // only the long counter i needs 64 bits.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // The double buffer is handed to WriteArray unchanged after Op has filled it.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Double-result overload for char and sbyte inputs; empty unless overridden.
        /// </summary>
        internal virtual void Op(char[] col1, sbyte[] col2, double[] res, int count) { return; }
        /// <summary>
        /// Char and sbyte operands with a float result array.
        /// </summary>
        private void process(char[] col1, sbyte[] col2, float[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // Aligned columns skip the oid lookup. A column with Count equal to _filterOids.Count
            // is read as a plain run from i.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // Example: _resLength 30 gives a single block of 30 rows, because Min picks the
                // remaining count over 100000.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                // Op gets the block length rather than the buffer length, since the buffers can be
                // longer than the rows read in a pass.
                Op(col1, col2, res, blockEnd);                
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Float-result overload for char and sbyte operands, with no body here.
        /// </summary>
        internal virtual void Op(char[] col1, sbyte[] col2, float[] res, int count) { return; }
        /// <summary>
        /// Char and sbyte operands combined into a decimal result buffer.
        /// </summary>
        private void process(char[] col1, sbyte[] col2, decimal[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // When _filterOids is null, this flag is true, and secondStart alone decides where the
            // sbyte column is read from.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // The block size caps each read, Op call and write at 100000 elements, whatever
                // the total length.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // Results are stored at i rather than at i plus an offset, because the offsets
                // apply only to reading the inputs.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Decimal-result overload for char and sbyte inputs; empty in this class.
        /// </summary>
        internal virtual void Op(char[] col1, sbyte[] col2, decimal[] res, int count) { return; }
        /// <summary>
        /// First of the byte second-operand overloads: char from _columns[0], byte from
        /// _columns[1], long results.
        /// </summary>
        private void process(char[] col1, byte[] col2, long[] res)
        {
            var useOids = _filterOids != null;
            // Unlike the filtered case, a range whose length equals the column Count means the
            // column already covers just the range, so no StartPosition shift is applied.
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            // The cancel flag is read once per block, before any reading, so a cancel set before
            // the first pass leaves the result column untouched.
            while (i < _resLength && !_cancelled)
            {
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                // The byte column follows the same sequential or gathered choice as the char
                // column, decided by its own Count.
                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // Long results for rows i to i+blockEnd-1 are written in one call.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Long-result overload for char and byte operands; derived classes override it.
        /// </summary>
        internal virtual void Op(char[] col1, byte[] col2, long[] res, int count) { return; }
        /// <summary>
        /// Char and byte operands with an int result buffer.
        /// </summary>
        private void process(char[] col1, byte[] col2, int[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // Example without a filter: a column of Count 300 with a range of length 300 gets a
            // start of 0 and is read from its first row.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // The remaining count _resLength - i is positive inside the loop, so blockEnd is
                // between 1 and 100000.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                // Op must fill res for indexes below count before returning, because WriteArray
                // runs directly after it.
                Op(col1, col2, res, blockEnd);                
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Int-result overload for char and byte inputs, empty by default.
        /// </summary>
        internal virtual void Op(char[] col1, byte[] col2, int[] res, int count) { return; }
        /// <summary>
        /// Char and byte operands producing short results.
        /// </summary>
        private void process(char[] col1, byte[] col2, short[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // An aligned first column with a filter has firstStart 0, since the offset is applied
            // only when no filter exists.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // Rows after the last full 100000 go into a final short block, so a length of
                // 200005 takes three passes.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // Output position i matches the index used for both reads, so each result row
                // lines up with its two input rows.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Short-result overload for char and byte operands; empty.
        /// </summary>
        internal virtual void Op(char[] col1, byte[] col2, short[] res, int count) { return; }
        /// <summary>
        /// Char and byte operands with sbyte results.
        /// </summary>
        private void process(char[] col1, byte[] col2, sbyte[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // A filter whose Count matches neither column sends both reads through _filterOids.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // Block size never depends on the element type, so byte and sbyte buffers are
                // filled 100000 entries at a time like the wider types.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // The sbyte result block is stored at i before i advances.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Sbyte-result overload for char and byte inputs; no body here.
        /// </summary>
        internal virtual void Op(char[] col1, byte[] col2, sbyte[] res, int count) { return; }
        /// <summary>
        /// Char and byte operands with a byte result array.
        /// </summary>
        private void process(char[] col1, byte[] col2, byte[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // Computed once, so the choice between sequential and gathered reads holds for the
            // whole run.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // Example: _resLength 100000 and i 0 give blockEnd 100000 and one pass.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // Only this call stores data, so if Op is not overridden the byte buffer's
                // existing contents reach the column.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Byte-result overload for char and byte operands, empty unless a derived class fills it.
        /// </summary>
        internal virtual void Op(char[] col1, byte[] col2, byte[] res, int count) { return; }
        /// <summary>
        /// Char and byte operands with char results.
        /// </summary>
        private void process(char[] col1, byte[] col2, char[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // Both flags are independent, so a filtered first column can be paired with an already
            // aligned second column.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // Each pass reads, computes and writes exactly blockEnd rows.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // Char results go to _resultColumn at offset i.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Char-result overload for char and byte inputs; empty here.
        /// </summary>
        internal virtual void Op(char[] col1, byte[] col2, char[] res, int count) { return; }
        /// <summary>
        /// Char and byte operands with a double result array.
        /// </summary>
        private void process(char[] col1, byte[] col2, double[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // With no filter the flag is true whatever the Count, and the offset decides the read
            // position.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // For _resLength 1 there is one block of one row.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // Writing after each block keeps only one block of results in memory at a time,
                // rather than the whole column.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Double-result overload for char and byte operands; does nothing here.
        /// </summary>
        internal virtual void Op(char[] col1, byte[] col2, double[] res, int count) { return; }
        /// <summary>
        /// Char and byte operands with float results.
        /// </summary>
        private void process(char[] col1, byte[] col2, float[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // Gathered reads index the column through _filterOids entries i to i+blockEnd-1.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // The long arithmetic in Min avoids int overflow when _resLength is large.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // The float block is stored at i once Op returns.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Float-result overload for char and byte inputs; empty.
        /// </summary>
        internal virtual void Op(char[] col1, byte[] col2, float[] res, int count) { return; }
        /// <summary>
        /// Char and byte operands with decimal results.
        /// </summary>
        private void process(char[] col1, byte[] col2, decimal[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // Count equal to _filterOids.Count marks the column as already filtered, so no oid
            // lookup is done.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // A block of up to 100000 decimal values is read, computed and written per pass.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // Decimal results are stored at offset i.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Decimal-result overload for char and byte operands; empty here.
        /// </summary>
        internal virtual void Op(char[] col1, byte[] col2, decimal[] res, int count) { return; }
        /// <summary>
        /// First of the char second-operand overloads: both inputs are char arrays, and results are
        /// long.
        /// </summary>
        private void process(char[] col1, char[] col2, long[] res)
        {
            var useOids = _filterOids != null;
            // Both columns use the same rule, so two char columns of different Count can get
            // different start offsets.
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            // Cancellation between blocks leaves a prefix of the result column written and the
            // rest unset.
            while (i < _resLength && !_cancelled)
            {
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                // Both operands are char, but each is read from its own column with its own flags.
                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // Long results stored at i.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Long-result overload for two char operands, empty by default.
        /// </summary>
        internal virtual void Op(char[] col1, char[] col2, long[] res, int count) { return; }
        /// <summary>
        /// Two char operands with int results.
        /// </summary>
        private void process(char[] col1, char[] col2, int[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // Example: with a filter of 80 oids and a first column of Count 80, firstSameOids is
            // true and reads start at i with no offset.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // Three blocks cover 250000 rows: 100000, 100000, 50000.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // The int block goes to position i.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Int-result overload for two char inputs; empty.
        /// </summary>
        internal virtual void Op(char[] col1, char[] col2, int[] res, int count) { return; }
        /// <summary>
        /// Two char operands with short results.
        /// </summary>
        private void process(char[] col1, char[] col2, short[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // If the filter Count differs from the column Count, the column is gathered by oid.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // blockEnd also bounds the gather, so only blockEnd oids are consumed per pass.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // Short results are written at i.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Short-result overload for two char operands; empty here.
        /// </summary>
        internal virtual void Op(char[] col1, char[] col2, short[] res, int count) { return; }
        /// <summary>
        /// Two char operands with sbyte results.
        /// </summary>
        private void process(char[] col1, char[] col2, sbyte[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // An aligned column is read sequentially even when a filter is present.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // Each pass handles at most 100000 rows.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // The sbyte block is written at i.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Sbyte-result overload for two char inputs; no body.
        /// </summary>
        internal virtual void Op(char[] col1, char[] col2, sbyte[] res, int count) { return; }
        /// <summary>
        /// Two char operands with byte results.
        /// </summary>
        private void process(char[] col1, char[] col2, byte[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // Flags and offsets depend only on fields read before the loop.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // The remaining rows shrink by blockEnd each pass until none are left.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // Byte results are stored at offset i.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Byte-result overload for two char operands; empty.
        /// </summary>
        internal virtual void Op(char[] col1, char[] col2, byte[] res, int count) { return; }
        /// <summary>
        /// All three arrays are char: two char inputs and a char result buffer.
        /// </summary>
        private void process(char[] col1, char[] col2, char[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // Aligned second column: sequential read from i plus secondStart.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // For _resLength 150000, the blocks are 100000 and 50000.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // Char results are written at i.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Char-result overload for two char inputs, empty in this class.
        /// </summary>
        internal virtual void Op(char[] col1, char[] col2, char[] res, int count) { return; }
        /// <summary>
        /// Two char operands with double results.
        /// </summary>
        private void process(char[] col1, char[] col2, double[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // Gathering happens only when a filter exists and the Counts differ.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // Each block is at most 100000 rows.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // Double results are stored at offset i.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Double-result overload for two char operands; empty.
        /// </summary>
        internal virtual void Op(char[] col1, char[] col2, double[] res, int count) { return; }
        /// <summary>
        /// Two char operands with float results.
        /// </summary>
        private void process(char[] col1, char[] col2, float[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // No filter means sequential reads for both columns.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // Example: 100001 rows take two passes of 100000 and 1.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // Float results are written at i.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Float-result overload for two char inputs; empty.
        /// </summary>
        internal virtual void Op(char[] col1, char[] col2, float[] res, int count) { return; }
        /// <summary>
        /// Two char operands with decimal results.
        /// </summary>
        private void process(char[] col1, char[] col2, decimal[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // Independent alignment flags for each column.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // Block size is capped at 100000.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // Decimal results are stored at i.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Decimal-result overload for two char operands; empty here.
        /// </summary>
        internal virtual void Op(char[] col1, char[] col2, decimal[] res, int count) { return; }
        /// <summary>
        /// First of the double second-operand overloads: char and double inputs, long results.
        /// </summary>
        private void process(char[] col1, double[] col2, long[] res)
        {
            var useOids = _filterOids != null;
            // The range offset applies only without a filter and when the Count differs from the
            // range length.
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            // Cancellation is checked before each block.
            while (i < _resLength && !_cancelled)
            {
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                // The double column is read sequentially or by oid, depending on its own flag.
                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // Long results are written at i.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Long-result overload for char and double operands; empty.
        /// </summary>
        internal virtual void Op(char[] col1, double[] col2, long[] res, int count) { return; }
        /// <summary>
        /// Char and double operands with int results.
        /// </summary>
        private void process(char[] col1, double[] col2, int[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // A matching filter Count means no oid lookup for this column.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // Blocks hold at most 100000 rows each.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // Int results are stored at offset i.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Int-result overload for char and double inputs; empty.
        /// </summary>
        internal virtual void Op(char[] col1, double[] col2, int[] res, int count) { return; }
        /// <summary>
        /// Char and double operands with short results.
        /// </summary>
        private void process(char[] col1, double[] col2, short[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // An unaligned column under a filter is gathered.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // For 50 rows there is a single block of 50.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // Short results are written at i.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Short-result overload for char and double operands; empty.
        /// </summary>
        internal virtual void Op(char[] col1, double[] col2, short[] res, int count) { return; }
        /// <summary>
        /// Char and double operands with sbyte results.
        /// </summary>
        private void process(char[] col1, double[] col2, sbyte[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // The alignment flag is true when no filter exists.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // Each pass takes up to 100000 rows.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // The sbyte block is stored at i.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Sbyte-result overload for char and double inputs; no body.
        /// </summary>
        internal virtual void Op(char[] col1, double[] col2, sbyte[] res, int count) { return; }
        /// <summary>
        /// Char and double operands with byte results.
        /// </summary>
        private void process(char[] col1, double[] col2, byte[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // Alignment is checked once, before the loop.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // The final block may be shorter than 100000.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // Byte results are written at offset i.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Byte-result overload for char and double operands; empty.
        /// </summary>
        internal virtual void Op(char[] col1, double[] col2, byte[] res, int count) { return; }
        /// <summary>
        /// Char and double operands with char results, the last overload in this part of the class.
        /// </summary>
        private void process(char[] col1, double[] col2, char[] res)
        {
            var useOids = _filterOids != null;
            var firstStart = !useOids && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
            var secondStart = !useOids && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
            // The flag chooses between a sequential read and an oid-gathered read.
            var firstSameOids = !useOids || _columns[0].Count == _filterOids.Count;
            var secondSameOids = !useOids || _columns[1].Count == _filterOids.Count;
            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                // Blocks are capped at 100000 rows.
                var blockEnd = (int)Math.Min(_resLength - i, 100000L);
                if (firstSameOids)
                    _columns[0].ReadArray(i + firstStart, col1, blockEnd);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockEnd);

                if (secondSameOids)
                    _columns[1].ReadArray(i + secondStart, col2, blockEnd);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockEnd);

                Op(col1, col2, res, blockEnd);                
                // Char results are stored at i.
                _resultColumn.WriteArray(i, res, blockEnd);
                i += blockEnd;
            }
        }
        /// <summary>
        /// Char-result overload for char and double operands; empty here, so a derived class
        /// supplies the computation.
        /// </summary>
        internal virtual void Op(char[] col1, double[] col2, char[] res, int count) { return; }
    }
}
