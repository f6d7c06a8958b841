/*
 * Applies a two-input operation element by element over two decimal columns and writes the results
 * to a result column, in one variant with float results and one with decimal results. Each process
 * method walks the result in chunks, reads the matching rows of both inputs into caller-supplied
 * buffers, hands them to the virtual Op, and writes the chunk back at the same position. Op is
 * empty here, so subclasses supply the arithmetic.
 */
using System;
using System.Linq;

namespace C1.DataEngine
{
    internal partial class BinaryOperation : BaseOperation
    {
        #region Math Function
        private void process(decimal[] col1, decimal[] col2, float[] res)
        {
            // these two blocks must match
            bool bHasOids = (_filterOids != null);

            // The read offset is 0 when filtering by object ids or when the column already holds
            // exactly the range; otherwise it is the range start. For example, with a range
            // starting at 500 of length 100 over a 1000-row column, reads begin at 500 + resPos.
            long c1s = bHasOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long c2s = bHasOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            // Under a filter, a column whose count equals the id count is read sequentially as
            // already filtered; otherwise its rows are picked through the ids.
            bool read1 = !bHasOids || _columns[0].Count == _filterOids.Count;
            bool read2 = !bHasOids || _columns[1].Count == _filterOids.Count;

            long resPos = 0;
            while (resPos < _resLength)
            {
                // For example, a _resLength of 250000 gives chunks of 100000, 100000 and 50000, so
                // each buffer must hold at least the first chunk.
                int cnt = (int)Math.Min(_resLength - resPos, 100000L);

                if (read1)
                    _columns[0].ReadArray(resPos + c1s, col1, cnt);
                else
                    _columns[0].ReadArray(_filterOids, resPos, col1, cnt);

                if (read2)
                    _columns[1].ReadArray(resPos + c2s, col2, cnt);
                else
                    _columns[1].ReadArray(_filterOids, resPos, col2, cnt);

                // Only the first cnt entries of each buffer belong to this chunk.
                Op(col1, col2, res, cnt);

                _resultColumn.WriteArray(resPos, res, cnt);
                resPos += cnt;
            }
        }

        /// <summary>
        /// Does nothing, so res is written back unchanged unless a subclass overrides this.
        /// </summary>
        internal virtual void Op(decimal[] col1, decimal[] col2, float[] res, int count)
        {
        }
        #endregion

        #region Math Function
        private void process(decimal[] col1, decimal[] col2, decimal[] res)
        {
            // these two blocks must match
            bool bHasOids = (_filterOids != null);

            long c1s = bHasOids || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            long c2s = bHasOids || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

            bool read1 = !bHasOids || _columns[0].Count == _filterOids.Count;
            bool read2 = !bHasOids || _columns[1].Count == _filterOids.Count;

            long resPos = 0;
            while (resPos < _resLength)
            {
                int cnt = (int)Math.Min(_resLength - resPos, 100000L);

                if (read1)
                    _columns[0].ReadArray(resPos + c1s, col1, cnt);
                else
                    _columns[0].ReadArray(_filterOids, resPos, col1, cnt);

                if (read2)
                    _columns[1].ReadArray(resPos + c2s, col2, cnt);
                else
                    _columns[1].ReadArray(_filterOids, resPos, col2, cnt);

                Op(col1, col2, res, cnt);

                _resultColumn.WriteArray(resPos, res, cnt);
                resPos += cnt;
            }
        }

        internal virtual void Op(decimal[] col1, decimal[] col2, decimal[] res, int count)
        {
        }
        #endregion
    }
}
