using System;

namespace C1.DataEngine
{
    #region Binary operation
    /// <summary>
    /// Represent Binary operation that requires 2 columns or table + another operation.
    /// This class is not design for use, but designed for extends by another class to implement
    /// specific kind of operation.
    /// </summary>
    internal partial class BinaryOperation : BaseOperation
    {
        #region input not array, input output array
        /// <summary>
        /// Reads an int left column and a byte right column in blocks, lets Op combine them into
        /// float results, and writes those to _resultColumn. The caller supplies all three buffers,
        /// each sized for one block.
        /// </summary>
        void process(int[] col1, byte[] col2, float[] res)
        {
            bool hasFilter = _filterOids != null;
            // With a filter, the range offset is never applied. Without one, a column whose Count
            // differs from _range.Length is taken to hold more rows than the range, so reads start
            // at _range.StartPosition. A column whose Count equals the length already holds just
            // the range and is read from 0. Example: StartPosition 500, length 1000 and Count
            // 10000 give offset 500; Count 1000 gives offset 0.
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            // Decided separately from the left column, so one operand can be range-sized while the
            // other is full-length.
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            // The short-circuit keeps _filterOids.Count from being read when there is no filter.
            // With a filter, a column whose Count equals the filter count is treated as already
            // filtered and read contiguously from i; its offset is 0 here. Otherwise rows are
            // gathered through _filterOids starting at entry i. Example: with 300 filter ids,
            // Count 300 reads positions i onward, while Count 10000 reads the rows listed in
            // _filterOids[i .. i+pg).
            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            // Cancellation is checked only between blocks. A cancelled run leaves the earlier
            // blocks written and the remaining rows of the result column unwritten. With
            // _resLength 0 or less, the loop never runs and Op is never called.
            while (i < _resLength && !_cancelled)
            {
                // The cast cannot overflow because the value is at most 100000. Example:
                // _resLength 250000 gives blocks of 100000, 100000 and 50000. Every buffer must
                // hold at least min(_resLength, 100000) elements. The buffers are reused, so
                // entries past pg keep values from an earlier block.
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                // Both operand blocks must be read before Op, and Op must finish before the write.
                // Op should only use the first pg entries of each buffer.
                Op(col1, col2, res, pg);

                // The result is written at i with no offset, so output rows start at 0 in filtered
                // or ranged order, one per input position.
                _resultColumn.WriteArray(i, res, pg);

                // i advances by the same pg that was read and written, so blocks never overlap or
                // leave gaps.
                i += pg;
            }
        }
        /// <summary>
        /// Subclasses override this to fill res[0..count) from int and byte operands. The base body
        /// does nothing, leaving res as passed.
        /// </summary>
        internal virtual void Op(int[] col1, byte[] col2, float[] res, int count) { }
        #endregion

        #region input decimal array, output array
        /// <summary>
        /// Same block loop as the int, byte, float version, producing decimal results. The offset,
        /// filter and cancellation rules described there apply unchanged.
        /// </summary>
        void process(int[] col1, byte[] col2, decimal[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to fill res[0..count) with decimal results from int and byte operands; the base
        /// does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, byte[] col2, decimal[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for an int left column and a char right column with long results; same
        /// offset, filter and cancellation rules as the first version.
        /// </summary>
        void process(int[] col1, char[] col2, long[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to produce long results from int and char operands for the first count entries;
        /// the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, char[] col2, long[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and char operands with int results; same offset and filter rules as
        /// the first version.
        /// </summary>
        void process(int[] col1, char[] col2, int[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to fill res[0..count) with int results; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, char[] col2, int[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and char operands with short results. The loop passes res straight to
        /// WriteArray, so any narrowing is left to Op.
        /// </summary>
        void process(int[] col1, char[] col2, short[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to produce short results for the first count entries; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, char[] col2, short[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and char operands with sbyte results. Values reach WriteArray
        /// unchecked, so Op decides how out-of-range results are stored.
        /// </summary>
        void process(int[] col1, char[] col2, sbyte[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to fill res[0..count) with sbyte results; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, char[] col2, sbyte[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and char operands with byte results; same rules as the first version,
        /// and no range check before WriteArray.
        /// </summary>
        void process(int[] col1, char[] col2, byte[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to produce byte results for the first count entries; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, char[] col2, byte[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and char operands with char results; same offset and filter rules as
        /// the first version.
        /// </summary>
        void process(int[] col1, char[] col2, char[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to fill res[0..count) with char results; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, char[] col2, char[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and char operands with double results; same block size and
        /// cancellation rules as the first version.
        /// </summary>
        void process(int[] col1, char[] col2, double[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to produce double results from int and char operands; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, char[] col2, double[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and char operands with float results; same rules as the first
        /// version.
        /// </summary>
        void process(int[] col1, char[] col2, float[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to fill res[0..count) with float results; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, char[] col2, float[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and char operands with decimal results; same rules as the first
        /// version.
        /// </summary>
        void process(int[] col1, char[] col2, decimal[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to produce decimal results from int and char operands; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, char[] col2, decimal[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for an int left column and a double right column with long results; same
        /// offset, filter and cancellation rules as the first version.
        /// </summary>
        void process(int[] col1, double[] col2, long[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to fill res[0..count) with long results from int and double operands; the base
        /// does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, double[] col2, long[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and double operands with int results; same rules as the first
        /// version.
        /// </summary>
        void process(int[] col1, double[] col2, int[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to produce int results for the first count entries; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, double[] col2, int[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and double operands with short results. Narrowing is left to Op,
        /// since the loop writes res unchanged.
        /// </summary>
        void process(int[] col1, double[] col2, short[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to fill res[0..count) with short results; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, double[] col2, short[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and double operands with sbyte results; same rules as the first
        /// version, and no range check before WriteArray.
        /// </summary>
        void process(int[] col1, double[] col2, sbyte[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to produce sbyte results from int and double operands; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, double[] col2, sbyte[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and double operands with byte results; same rules as the first
        /// version.
        /// </summary>
        void process(int[] col1, double[] col2, byte[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to fill res[0..count) with byte results; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, double[] col2, byte[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and double operands with char results; same rules as the first
        /// version.
        /// </summary>
        void process(int[] col1, double[] col2, char[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to produce char results for the first count entries; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, double[] col2, char[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and double operands with double results; same offset and filter rules
        /// as the first version.
        /// </summary>
        void process(int[] col1, double[] col2, double[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to fill res[0..count) with double results; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, double[] col2, double[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and double operands with float results; same rules as the first
        /// version.
        /// </summary>
        void process(int[] col1, double[] col2, float[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to produce float results from int and double operands; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, double[] col2, float[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and double operands with decimal results; same rules as the first
        /// version.
        /// </summary>
        void process(int[] col1, double[] col2, decimal[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to fill res[0..count) with decimal results; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, double[] col2, decimal[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for an int left column and a float right column with long results; same
        /// offset, filter and cancellation rules as the first version.
        /// </summary>
        void process(int[] col1, float[] col2, long[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to produce long results from int and float operands; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, float[] col2, long[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and float operands with int results; same rules as the first version.
        /// </summary>
        void process(int[] col1, float[] col2, int[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to fill res[0..count) with int results; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, float[] col2, int[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and float operands with short results. Narrowing is left to Op.
        /// </summary>
        void process(int[] col1, float[] col2, short[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to produce short results for the first count entries; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, float[] col2, short[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and float operands with sbyte results; same rules as the first
        /// version, and no range check before WriteArray.
        /// </summary>
        void process(int[] col1, float[] col2, sbyte[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to fill res[0..count) with sbyte results; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, float[] col2, sbyte[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and float operands with byte results; same rules as the first
        /// version.
        /// </summary>
        void process(int[] col1, float[] col2, byte[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to produce byte results from int and float operands; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, float[] col2, byte[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and float operands with char results; same rules as the first
        /// version.
        /// </summary>
        void process(int[] col1, float[] col2, char[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to fill res[0..count) with char results; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, float[] col2, char[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and float operands with double results; same rules as the first
        /// version.
        /// </summary>
        void process(int[] col1, float[] col2, double[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to produce double results from int and float operands; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, float[] col2, double[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and float operands with float results; same block size and
        /// cancellation rules as the first version.
        /// </summary>
        void process(int[] col1, float[] col2, float[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to fill res[0..count) with float results; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, float[] col2, float[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and float operands with decimal results; same rules as the first
        /// version.
        /// </summary>
        void process(int[] col1, float[] col2, decimal[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to produce decimal results from int and float operands; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, float[] col2, decimal[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for an int left column and a decimal right column with long results; same
        /// offset, filter and cancellation rules as the first version.
        /// </summary>
        void process(int[] col1, decimal[] col2, long[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to fill res[0..count) with long results from int and decimal operands; the base
        /// does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, decimal[] col2, long[] res, int count) { }
        #endregion

        #region input not array, input output array
        /// <summary>
        /// Block loop for int and decimal operands with int results; same rules as the first
        /// version.
        /// </summary>
        void process(int[] col1, decimal[] col2, int[] res)
        {
            bool hasFilter = _filterOids != null;
            bool diffRange = !hasFilter && _columns[0].Count != _range.Length;
            long offset0 = diffRange ? _range.StartPosition : 0;
            bool diffRange2 = !hasFilter && _columns[1].Count != _range.Length;
            long offset1 = diffRange2 ? _range.StartPosition : 0;

            bool read0All = !hasFilter || _columns[0].Count == _filterOids.Count;
            bool read1All = !hasFilter || _columns[1].Count == _filterOids.Count;

            long i = 0;
            while (i < _resLength && !_cancelled)
            {
                int pg = (int)Math.Min(_resLength - i, 100000L);

                if (read0All)
                    _columns[0].ReadArray(i + offset0, col1, pg); // lhs.Data[i]
                else
                    _columns[0].ReadArray(_filterOids, i, col1, pg);

                if (read1All)
                    _columns[1].ReadArray(i + offset1, col2, pg); // rhs.Data[i]
                else
                    _columns[1].ReadArray(_filterOids, i, col2, pg);

                Op(col1, col2, res, pg);

                _resultColumn.WriteArray(i, res, pg);

                i += pg;
            }
        }
        /// <summary>
        /// Override to produce int results for the first count entries; the base does nothing.
        /// </summary>
        internal virtual void Op(int[] col1, decimal[] col2, int[] res, int count) { }
        #endregion
    }
    #endregion
}
