/*
 * Evaluates a two-column operation in fixed-size blocks, pairing a first column of Int16 values
 * with a second column of Char, Double, Single or Decimal values and producing one of several
 * numeric or Char result types. Each private process overload reads up to 100000 values from each
 * operand column into buffers supplied by the caller. It passes those buffers to the virtual Op
 * overload whose parameter types match, then writes the buffer Op filled into the result column at
 * the same position. The _range and _filterOids fields decide where each read starts and whether
 * the filtered ReadArray overload is used. Op has an empty body here, so a derived class supplies
 * the per-element work by overriding the overloads for the type combinations it supports.
 */
using System;

namespace C1.DataEngine
{
    /// <summary>
    /// The _columns, _range, _filterOids, _resLength and _resultColumn fields drive every process
    /// overload shown. _columns[0] is read as the Int16 operand and _columns[1] as the second
    /// operand.
    /// </summary>
    internal class BinaryOperation : BaseOperation
    {
        /// <summary>
        /// Streams the Int16 and Char columns through Op into an SByte result. col1, col2 and res
        /// are working buffers reused for every block, and each call asks them to hold blockSize
        /// elements, which is at most 100000.
        /// </summary>
        private void process(Int16[] col1, Char[] col2, SByte[] res)
        {
            // A non-null _filterOids changes both the start offsets and the read mode below. With
            // a filter, reads are positioned by the block start i alone and not by the range.
            bool usefill = _filterOids != null;
            // The first column's start offset is 0 when filtering or when the column has exactly
            // _range.Length rows, and _range.StartPosition otherwise. Example: StartPosition 500
            // with a range of 1000 and a column of 5000 rows gives offset 500, so the first read
            // starts at row 500. A column of exactly 1000 rows starts at 0.
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            // This is computed separately from offset1 because each column's Count is checked on
            // its own, so one operand can be read from StartPosition while the other starts at 0.
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            // True when no filter is set, or when the first column has exactly as many rows as
            // _filterOids; in either case the column is read sequentially. The || short-circuits,
            // so _filterOids.Count is evaluated only when _filterOids is non-null.
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            // i counts result rows already written and grows by each block's size. If _resLength
            // is 0 or negative, the body never runs and nothing is read or written.
            for (long i = 0; i < _resLength;)
            {
                // Caps each block at 100000 rows. The cast to int cannot overflow because the
                // minimum never exceeds 100000. Example: _resLength 250000 gives blocks of 100000,
                // 100000 and 50000.
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                // Takes the sequential read from row i + offset1 when direct1 holds, and otherwise
                // calls the overload that takes _filterOids together with the block start i.
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                // The second column makes the same choice independently, so one operand can be
                // read directly while the other goes through the filtered overload.
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                // Op must run after both reads because it uses the freshly loaded col1 and col2
                // and is expected to fill res. On the last, shorter block, only the first
                // blockSize elements of each buffer belong to that block.
                Op(col1, col2, res, blockSize);
                // The result is written at i, not i + offset, so the result column is indexed from
                // 0 over the processed rows wherever the inputs were read.
                _resultColumn.WriteArray(i, res, blockSize);
                // Advancing by blockSize instead of 100000 keeps the loop exact on the final
                // partial block and ends it with i equal to _resLength.
                i += blockSize;
            }
        }

        /// <summary>
        /// Per-block hook for Int16 and Char operands with an SByte result, called with count equal
        /// to the block size. The body here is empty, so unless a derived class overrides it, res
        /// keeps whatever it held and WriteArray stores that.
        /// </summary>
        internal virtual void Op(short[] col1, char[] col2, sbyte[] res, int count) { }

        /// <summary>
        /// Same block loop for Int16 and Char operands with a Byte result. Only the buffer types,
        /// and so the Op overload selected at compile time, differ from the SByte version.
        /// </summary>
        private void process(Int16[] col1, Char[] col2, Byte[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                // Overload resolution on the byte[] res argument picks the matching Op below, so
                // changing a buffer type here routes the block to a different hook.
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Char into Byte, receiving up to 100000 elements per call. It is empty
        /// unless overridden.
        /// </summary>
        internal virtual void Op(short[] col1, char[] col2, byte[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Char into a Char result. Each Char is a 16-bit UTF-16 code
        /// unit, so a full 100000-element result buffer holds 200000 bytes.
        /// </summary>
        private void process(Int16[] col1, Char[] col2, Char[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Char into Char. char is the C# keyword for System.Char, so this
        /// signature matches the call in process above.
        /// </summary>
        internal virtual void Op(short[] col1, char[] col2, char[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Char into Double. A full block's double result buffer holds
        /// 800000 bytes of data.
        /// </summary>
        private void process(Int16[] col1, Char[] col2, Double[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            // With a filter whose count matches neither column's Count, both columns take the
            // filtered read path on every block of this loop.
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Char into Double. Overriding it is the only way this path writes
        /// computed values.
        /// </summary>
        internal virtual void Op(short[] col1, char[] col2, double[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Char into Single. Offsets and read modes are unchanged; only
        /// the 4-byte float result buffer differs.
        /// </summary>
        private void process(Int16[] col1, Char[] col2, Single[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Char into Single, called once per block. count is between 1 and
        /// 100000 because the loop runs only while i is below _resLength.
        /// </summary>
        internal virtual void Op(short[] col1, char[] col2, float[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Char into Decimal, the widest result type here at 16 bytes per
        /// element. A full block buffer therefore holds 1600000 bytes.
        /// </summary>
        private void process(Int16[] col1, Char[] col2, Decimal[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Char into Decimal. The last block of a run may pass a count smaller
        /// than the buffer length.
        /// </summary>
        internal virtual void Op(short[] col1, char[] col2, decimal[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Double operands into an Int64 result. col2 now holds 8-byte
        /// doubles, so each full block loads 800000 bytes of the second operand.
        /// </summary>
        private void process(Int16[] col1, Double[] col2, Int64[] res)
        {
            bool usefill = _filterOids != null;
            // With _filterOids set, both offsets are 0 even when _range.StartPosition is nonzero,
            // since filtered reads are positioned by i alone.
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Double into Int64. long and Int64 name the same type, as do short and
        /// Int16.
        /// </summary>
        internal virtual void Op(short[] col1, double[] col2, long[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Double into Int32, with the same offset and filter handling as
        /// the loops above.
        /// </summary>
        private void process(Int16[] col1, Double[] col2, Int32[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            // Example with a 4000-entry filter: a first column of 4000 rows is read directly from
            // row i, while a 10000-row second column goes through the filtered read.
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Double into Int32, invoked only after both operand buffers are filled
        /// for the block.
        /// </summary>
        internal virtual void Op(short[] col1, double[] col2, int[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Double into Int16. The result has the first operand's element
        /// type but is passed as its own buffer.
        /// </summary>
        private void process(Int16[] col1, Double[] col2, Int16[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Double into Int16. It receives the block's count rather than relying
        /// on the buffer lengths.
        /// </summary>
        internal virtual void Op(short[] col1, double[] col2, short[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Double into SByte, an 8-bit signed result.
        /// </summary>
        private void process(Int16[] col1, Double[] col2, SByte[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                // Example: _resLength 100000 gives one full block, after which the loop exits with
                // i at 100000. A _resLength of 100001 adds a second block of 1.
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Double into SByte, empty unless overridden.
        /// </summary>
        internal virtual void Op(short[] col1, double[] col2, sbyte[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Double into Byte. With no filter, direct1 and direct2 are both
        /// true and each block reads rows starting at i + offset from both columns.
        /// </summary>
        private void process(Int16[] col1, Double[] col2, Byte[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Double into Byte, called with col1 and col2 holding the same block of
        /// rows.
        /// </summary>
        internal virtual void Op(short[] col1, double[] col2, byte[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Double into Char, with a 16-bit result buffer.
        /// </summary>
        private void process(Int16[] col1, Double[] col2, Char[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                // The write happens after Op and before i advances, so its position matches the
                // rows just read.
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Double into Char, empty unless overridden.
        /// </summary>
        internal virtual void Op(short[] col1, double[] col2, char[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Double into Double, so the result buffer has the same 8-byte
        /// element type as col2.
        /// </summary>
        private void process(Int16[] col1, Double[] col2, Double[] res)
        {
            bool usefill = _filterOids != null;
            // A range StartPosition of 0 gives offset 0 either way, so the Count comparison
            // matters only for a nonzero start.
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Double into Double. res is a separate parameter from col2 even though
        /// they share an element type.
        /// </summary>
        internal virtual void Op(short[] col1, double[] col2, double[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Double into Single, with a 4-byte result buffer.
        /// </summary>
        private void process(Int16[] col1, Double[] col2, Single[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Double into Single, once per block.
        /// </summary>
        internal virtual void Op(short[] col1, double[] col2, float[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Double into Decimal. A full block needs 800000 bytes for col2
        /// and 1600000 bytes for res.
        /// </summary>
        private void process(Int16[] col1, Double[] col2, Decimal[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Double into Decimal, empty unless overridden.
        /// </summary>
        internal virtual void Op(short[] col1, double[] col2, decimal[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Single operands into Int64. col2 now holds 4-byte floats,
        /// 400000 bytes per full block.
        /// </summary>
        private void process(Int16[] col1, Single[] col2, Int64[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Single into Int64. float is the C# keyword for Single.
        /// </summary>
        internal virtual void Op(short[] col1, float[] col2, long[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Single into Int32.
        /// </summary>
        private void process(Int16[] col1, Single[] col2, Int32[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            // With a filter, the first column is read directly only if its Count equals
            // _filterOids.Count. This decision is made once, before the loop, and holds for every
            // block.
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Single into Int32, empty unless overridden.
        /// </summary>
        internal virtual void Op(short[] col1, float[] col2, int[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Single into Int16.
        /// </summary>
        private void process(Int16[] col1, Single[] col2, Int16[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Single into Int16, called with count at most 100000.
        /// </summary>
        internal virtual void Op(short[] col1, float[] col2, short[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Single into SByte.
        /// </summary>
        private void process(Int16[] col1, Single[] col2, SByte[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Single into SByte, empty unless overridden.
        /// </summary>
        internal virtual void Op(short[] col1, float[] col2, sbyte[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Single into Byte.
        /// </summary>
        private void process(Int16[] col1, Single[] col2, Byte[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Single into Byte, once per block.
        /// </summary>
        internal virtual void Op(short[] col1, float[] col2, byte[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Single into Char.
        /// </summary>
        private void process(Int16[] col1, Single[] col2, Char[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Single into Char, empty unless overridden.
        /// </summary>
        internal virtual void Op(short[] col1, float[] col2, char[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Single into Double, where the result element is twice the width
        /// of col2's.
        /// </summary>
        private void process(Int16[] col1, Single[] col2, Double[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Single into Double, once per block.
        /// </summary>
        internal virtual void Op(short[] col1, float[] col2, double[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Single into Single, so res shares col2's 4-byte element type.
        /// </summary>
        private void process(Int16[] col1, Single[] col2, Single[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Single into Single, empty unless overridden.
        /// </summary>
        internal virtual void Op(short[] col1, float[] col2, float[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Single into Decimal.
        /// </summary>
        private void process(Int16[] col1, Single[] col2, Decimal[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Single into Decimal, once per block.
        /// </summary>
        internal virtual void Op(short[] col1, float[] col2, decimal[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Decimal operands into Int64. col2 holds 16-byte decimals, so a
        /// full block of the second operand is 1600000 bytes, the largest input buffer in this
        /// file.
        /// </summary>
        private void process(Int16[] col1, Decimal[] col2, Int64[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Decimal into Int64. decimal is the C# keyword for Decimal.
        /// </summary>
        internal virtual void Op(short[] col1, decimal[] col2, long[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Decimal into Int32.
        /// </summary>
        private void process(Int16[] col1, Decimal[] col2, Int32[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Decimal into Int32, empty unless overridden.
        /// </summary>
        internal virtual void Op(short[] col1, decimal[] col2, int[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Decimal into Int16.
        /// </summary>
        private void process(Int16[] col1, Decimal[] col2, Int16[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Decimal into Int16, once per block.
        /// </summary>
        internal virtual void Op(short[] col1, decimal[] col2, short[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Decimal into SByte.
        /// </summary>
        private void process(Int16[] col1, Decimal[] col2, SByte[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Decimal into SByte, empty unless overridden.
        /// </summary>
        internal virtual void Op(short[] col1, decimal[] col2, sbyte[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Decimal into Byte.
        /// </summary>
        private void process(Int16[] col1, Decimal[] col2, Byte[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Decimal into Byte, once per block.
        /// </summary>
        internal virtual void Op(short[] col1, decimal[] col2, byte[] res, int count) { }

        /// <summary>
        /// Block loop for Int16 and Decimal into Char, the last type combination here. Its offsets,
        /// read modes and block sizes match every loop above.
        /// </summary>
        private void process(Int16[] col1, Decimal[] col2, Char[] res)
        {
            bool usefill = _filterOids != null;
            long offset1 = (usefill || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long offset2 = (usefill || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool direct1 = !usefill || _columns[0].Count == _filterOids.Count;
            bool direct2 = !usefill || _columns[1].Count == _filterOids.Count;
            for (long i = 0; i < _resLength;)
            {
                int blockSize = (int)Math.Min(_resLength - i, 100000L);
                if (direct1)
                    _columns[0].ReadArray(i + offset1, col1, blockSize);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, blockSize);
                if (direct2)
                    _columns[1].ReadArray(i + offset2, col2, blockSize);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, blockSize);
                Op(col1, col2, res, blockSize);
                _resultColumn.WriteArray(i, res, blockSize);
                i += blockSize;
            }
        }

        /// <summary>
        /// Hook for Int16 and Decimal into Char. Like the other Op overloads here, it has an empty
        /// body, so the result depends on an override.
        /// </summary>
        internal virtual void Op(short[] col1, decimal[] col2, char[] res, int count) { }
    }
}
