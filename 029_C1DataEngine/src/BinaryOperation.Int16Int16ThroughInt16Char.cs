/*
 * Evaluates a binary operation element by element over two columns whose left operand is short,
 * with a right operand of type short, sbyte, byte or char and a result of one of several numeric
 * or char types. Each private process overload reads both input columns in batches of at most
 * 100000 rows into buffers the caller supplies. It passes each batch to the matching virtual Op
 * overload, then writes the result buffer to _resultColumn at the same row offset. Input rows are
 * read either from a contiguous position, shifted by _range.StartPosition where needed, or through
 * the row list _filterOids. C# overload resolution on the buffer element types picks which
 * process/Op pair runs, and every Op here is virtual with an empty body.
 */
using System;

namespace C1.DataEngine
{
    /// <summary>
    /// The shared state _columns, _range, _filterOids, _resLength and _resultColumn is only read by
    /// the process methods here, never assigned, so repeated calls see the same mapping and
    /// offsets.
    /// </summary>
    internal class BinaryOperation : BaseOperation
    {       
        /// <summary>
        /// Long-result variant, and the pattern every process overload below follows. col1, col2
        /// and res are scratch buffers reused for every batch, and each batch holds up to 100000
        /// rows.
        /// </summary>
        private void process(short [] col1, short [] col2, long [] res)
        {
            // A non-null _filterOids switches reading from plain positions to positions looked up
            // through the filter list.
            bool indirectMapping = _filterOids != null;
            // The range offset applies only when there is no filter and the column's Count differs
            // from _range.Length. Example: StartPosition 500, Length 1000 and column Count 5000
            // give start1 = 500, while a column with Count 1000 gives 0. With a filter the offset
            // is always 0.
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            // Computed separately for the second column, so the two operands can use different
            // offsets.
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            // A column is read contiguously when there is no filter, or when its Count equals
            // _filterOids.Count; otherwise its rows are fetched through _filterOids. The ||
            // short-circuit means _filterOids.Count is read only when _filterOids is non-null.
            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            // The loop advances by count in the body rather than in the header. If _resLength is 0
            // or negative, the body never runs and nothing is written.
            for (long i = 0; i < _resLength; )
            {
                // Capping the batch at 100000 keeps the cast to int from overflowing even though
                // _resLength is long. Example: _resLength 250000 gives batches of 100000, 100000
                // and 50000 at i = 0, 100000 and 200000.
                int count = (int)Math.Min(_resLength - i, 100000);

                // Under a filter whose count matches this column, start1 is 0, so the contiguous
                // read begins at i itself.
                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                // The second operand follows the same rule using its own chunked2 and start2.
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // In a final short batch, only the first count entries of each buffer belong to
                // this batch; the rest still hold values from the previous one.
                Op(col1, col2, res, count);
                // The result is written at i with no start offset, so result rows are numbered
                // from 0 whatever the source offset or filter.
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Called by process once per batch with both operand buffers filled and the batch length.
        /// Its body is empty, so res is left as it was.
        /// </summary>
        virtual internal void Op(short[] col1, short[] col2, long[] res, int count)
        {

        }
        /// <summary>
        /// Int-result variant with the same control flow; the int res buffer selects Op(short[],
        /// short[], int[], int) and the int WriteArray overload.
        /// </summary>
        private void process(short [] col1, short [] col2, int[] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            // Under a filter, a column whose Count equals _filterOids.Count is read from position
            // i directly. Any other column is indexed through _filterOids.
            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                // Example: _resLength 100001 gives one batch of 100000 and then a batch of 1.
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Both operand buffers are filled for the batch before Op runs, which is why both
                // reads come first.
                Op(col1, col2, res, count);
                // Reads and write share the same i, so result row i lines up with input row i of
                // the mapped sequence.
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Int-result hook, invoked with count valid elements per buffer; empty in this class.
        /// </summary>
        virtual internal void Op(short[] col1, short[] col2, int[] res, int count)
        {

        }
        /// <summary>
        /// Short-result variant, with the same type as the operands; batching and mapping follow
        /// the long-result version.
        /// </summary>
        private void process(short [] col1, short [] col2, short[] res)
        {
            bool indirectMapping = _filterOids != null;
            // Example: with no filter and a column Count equal to _range.Length of 1000, the
            // condition is false and reading starts at i.
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            // When _filterOids is non-null and a column's Count differs from _filterOids.Count,
            // the flag is false and that column is read through the filter.
            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                // Inside the loop i is below _resLength, so count is at least 1.
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // process does not touch res between Op and WriteArray, so whatever Op leaves in
                // the first count entries is what gets written.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Short-result hook with an empty body.
        /// </summary>
        virtual internal void Op(short[] col1, short[] col2, short[] res, int count)
        {

        }
        /// <summary>
        /// Sbyte-result variant; reads and writes follow the same batching and mapping rules.
        /// </summary>
        private void process(short [] col1, short [] col2, sbyte [] res)
        {
            bool indirectMapping = _filterOids != null;
            // The offsets are fixed for the whole call because _range and the column counts are
            // read once, before the loop.
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            // The flags are also computed once, so each column is read the same way in every
            // batch.
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                // The 100000-row cap bounds the work per batch no matter how large _resLength is.
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // WriteArray runs only after Op returns, so Op has to fill the first count entries
                // of res before the write.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Sbyte-result hook for two short operands; does nothing here.
        /// </summary>
        virtual internal void Op(short[] col1, short[] col2, sbyte[] res, int count)
        {

        }
        /// <summary>
        /// Byte-result variant. The result column receives _resLength rows in increasing order of
        /// i.
        /// </summary>
        private void process(short [] col1, short [] col2, byte [] res)
        {
            bool indirectMapping = _filterOids != null;
            // Example without a filter: StartPosition 200, Length 50 and column Count 400 give
            // start1 = 200, so the first batch reads from position 200.
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            // The comparison with _filterOids.Count is reached only when _filterOids is non-null.
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Op receives the same count given to both reads, so operands and result stay
                // aligned row for row.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Byte-result hook, called once per batch; empty.
        /// </summary>
        virtual internal void Op(short[] col1, short[] col2, byte[] res, int count)
        {

        }
        /// <summary>
        /// Char-result variant for two short operands.
        /// </summary>
        private void process(short [] col1, short [] col2, char [] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            // Each flag is tested on its own, so one column can be read directly while its partner
            // goes through _filterOids.
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                // After full 100000-row batches, the last batch takes whatever rows remain.
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // res goes from Op to WriteArray without any change by process.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Char-result hook; its base body is empty.
        /// </summary>
        virtual internal void Op(short[] col1, short[] col2, char[] res, int count)
        {

        }
        /// <summary>
        /// Double-result variant; the reading logic does not depend on the result type.
        /// </summary>
        private void process(short [] col1, short [] col2, double[] res)
        {
            bool indirectMapping = _filterOids != null;
            // With a filter present this offset is 0 whatever the column counts are.
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                int count = (int)Math.Min(_resLength - i, 100000);

                // Requests count values of the first column starting at position i + start1.
                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // count can be smaller than the buffer length, so Op has to honour count rather
                // than the array length.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Double-result hook; no work is done here.
        /// </summary>
        virtual internal void Op(short[] col1, short[] col2, double[] res, int count)
        {

        }
        /// <summary>
        /// Float-result variant of the same batch loop.
        /// </summary>
        private void process(short [] col1, short [] col2, float[] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                // Example: _resLength 30000 gives a single batch with count 30000 and one Op call.
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Op and WriteArray run once per batch, in that order.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Float-result hook with an empty body.
        /// </summary>
        virtual internal void Op(short[] col1, short[] col2, float[] res, int count)
        {

        }
        /// <summary>
        /// Decimal-result variant of the same batch loop.
        /// </summary>
        private void process(short [] col1, short [] col2, decimal[] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            // The second offset uses the second column's own Count, so it can differ from start1
            // when the columns differ in size.
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Decimal results are written at offset i after Op returns.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Decimal-result hook, empty here.
        /// </summary>
        virtual internal void Op(short[] col1, short[] col2, decimal[] res, int count)
        {

        }
        /// <summary>
        /// First overload with an sbyte right operand. col2 holds sbyte values, and the rest of the
        /// logic is unchanged.
        /// </summary>
        private void process(short [] col1, sbyte [] col2, long[] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            // chunked2 decides how the sbyte column is read, independently of the short column.
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                // The sbyte buffer type selects the matching ReadArray overload; the choice of
                // position or filter is the same as for the first column.
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // The static buffer types route this call to Op(short[], sbyte[], long[], int).
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and sbyte operands with a long result; empty.
        /// </summary>
        virtual internal void Op(short[] col1, sbyte[] col2, long[] res, int count)
        {

        }
        /// <summary>
        /// Int-result variant for short and sbyte operands.
        /// </summary>
        private void process(short [] col1, sbyte [] col2, int[] res)
        {
            bool indirectMapping = _filterOids != null;
            // With no filter and the column Count equal to _range.Length, start1 is 0 and reading
            // begins at i.
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                // Same 100000-row cap; the long remainder is narrowed to int only after the
                // minimum is taken.
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Op is given the batch length, not _resLength.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and sbyte operands producing int; empty.
        /// </summary>
        virtual internal void Op(short[] col1, sbyte[] col2, int[] res, int count)
        {

        }
        /// <summary>
        /// Short-result variant for short and sbyte operands.
        /// </summary>
        private void process(short [] col1, sbyte [] col2, short[] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            // A second column sized like the filter is read from position i rather than through
            // the filter.
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // The short result buffer is overwritten by Op in each batch and then written out.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and sbyte operands producing short; empty.
        /// </summary>
        virtual internal void Op(short[] col1, sbyte[] col2, short[] res, int count)
        {

        }
        /// <summary>
        /// Sbyte-result variant for short and sbyte operands.
        /// </summary>
        private void process(short [] col1, sbyte [] col2, sbyte [] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                // Each pass covers rows i through i + count - 1 of the result.
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Op sees only this batch; results from earlier batches are already written to
                // _resultColumn.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and sbyte operands producing sbyte; empty.
        /// </summary>
        virtual internal void Op(short[] col1, sbyte[] col2, sbyte[] res, int count)
        {

        }
        /// <summary>
        /// Byte-result variant for short and sbyte operands.
        /// </summary>
        private void process(short [] col1, sbyte [] col2, byte [] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            // If _filterOids is null both flags are true, since the first operand of || already
            // holds.
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Called once per batch, after both reads have completed.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and sbyte operands producing byte; empty.
        /// </summary>
        virtual internal void Op(short[] col1, sbyte[] col2, byte[] res, int count)
        {

        }
        /// <summary>
        /// Char-result variant for short and sbyte operands.
        /// </summary>
        private void process(short [] col1, sbyte [] col2, char [] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                // Example: _resLength 200000 gives exactly two full batches.
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // The char buffer passed to Op is the one then written at offset i.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and sbyte operands producing char; empty.
        /// </summary>
        virtual internal void Op(short[] col1, sbyte[] col2, char[] res, int count)
        {

        }
        /// <summary>
        /// Double-result variant for short and sbyte operands.
        /// </summary>
        private void process(short [] col1, sbyte [] col2, double[] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                // The batch size is at most 100000 and never more than the rows remaining.
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Only the first count entries of res are meaningful for this batch.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and sbyte operands producing double; empty.
        /// </summary>
        virtual internal void Op(short[] col1, sbyte[] col2, double[] res, int count)
        {

        }
        /// <summary>
        /// Float-result variant for short and sbyte operands.
        /// </summary>
        private void process(short [] col1, sbyte [] col2, float[] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Op fills res, then WriteArray stores it at the current offset.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and sbyte operands producing float; empty.
        /// </summary>
        virtual internal void Op(short[] col1, sbyte[] col2, float[] res, int count)
        {

        }
        /// <summary>
        /// Decimal-result variant for short and sbyte operands.
        /// </summary>
        private void process(short [] col1, sbyte [] col2, decimal[] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Same order as every overload: read both columns, call Op, then write.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and sbyte operands producing decimal; empty.
        /// </summary>
        virtual internal void Op(short[] col1, sbyte[] col2, decimal[] res, int count)
        {

        }
        /// <summary>
        /// First overload with a byte right operand; only the col2 element type differs from the
        /// sbyte versions.
        /// </summary>
        private void process(short [] col1, byte [] col2, long[] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            // The byte column gets its own offset, based on its own Count.
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                // The byte buffer selects the matching ReadArray overload; positions or filter are
                // chosen by chunked2.
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Routed to Op(short[], byte[], long[], int) by the buffer types.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and byte operands producing long; empty.
        /// </summary>
        virtual internal void Op(short[] col1, byte[] col2, long[] res, int count)
        {

        }
        /// <summary>
        /// Int-result variant for short and byte operands.
        /// </summary>
        private void process(short [] col1, byte [] col2, int[] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                // Example: _resLength 150000 gives batches of 100000 and 50000.
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // In the 50000-row batch only the first 50000 buffer entries are current.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and byte operands producing int; empty.
        /// </summary>
        virtual internal void Op(short[] col1, byte[] col2, int[] res, int count)
        {

        }
        /// <summary>
        /// Short-result variant for short and byte operands.
        /// </summary>
        private void process(short [] col1, byte [] col2, short[] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            // Under a filter whose count differs from this column's Count, the byte column is
            // indexed through _filterOids.
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // The result is computed per batch and written before the next read overwrites the
                // buffers.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and byte operands producing short; empty.
        /// </summary>
        virtual internal void Op(short[] col1, byte[] col2, short[] res, int count)
        {

        }
        /// <summary>
        /// Sbyte-result variant for short and byte operands.
        /// </summary>
        private void process(short [] col1, byte [] col2, sbyte [] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Dispatches on the sbyte result buffer.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and byte operands producing sbyte; empty.
        /// </summary>
        virtual internal void Op(short[] col1, byte[] col2, sbyte[] res, int count)
        {

        }
        /// <summary>
        /// Byte-result variant for short and byte operands.
        /// </summary>
        private void process(short [] col1, byte [] col2, byte [] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                // The cap bounds how much of each buffer is used in one pass.
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Both reads use the same count, so Op gets equally long operand runs.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and byte operands producing byte; empty.
        /// </summary>
        virtual internal void Op(short[] col1, byte[] col2, byte[] res, int count)
        {

        }
        /// <summary>
        /// Char-result variant for short and byte operands.
        /// </summary>
        private void process(short [] col1, byte [] col2, char [] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // WriteArray follows Op at the same offset i.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and byte operands producing char; empty.
        /// </summary>
        virtual internal void Op(short[] col1, byte[] col2, char[] res, int count)
        {

        }
        /// <summary>
        /// Double-result variant for short and byte operands.
        /// </summary>
        private void process(short [] col1, byte [] col2, double[] res)
        {
            bool indirectMapping = _filterOids != null;
            // With a filter this is 0, so reads for a filter-sized column begin at i.
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Op receives the batch length rather than the full result length.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and byte operands producing double; empty.
        /// </summary>
        virtual internal void Op(short[] col1, byte[] col2, double[] res, int count)
        {

        }
        /// <summary>
        /// Float-result variant for short and byte operands.
        /// </summary>
        private void process(short [] col1, byte [] col2, float[] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Called once per batch, after both operands are loaded.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and byte operands producing float; empty.
        /// </summary>
        virtual internal void Op(short[] col1, byte[] col2, float[] res, int count)
        {

        }
        /// <summary>
        /// Decimal-result variant for short and byte operands.
        /// </summary>
        private void process(short [] col1, byte [] col2, decimal[] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // The decimal result buffer moves from Op to WriteArray at offset i.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and byte operands producing decimal; empty.
        /// </summary>
        virtual internal void Op(short[] col1, byte[] col2, decimal[] res, int count)
        {

        }
        /// <summary>
        /// First overload with a char right operand; with a short left operand only long, int and
        /// short results exist for it.
        /// </summary>
        private void process(short [] col1, char [] col2, long[] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            // chunked2 picks direct or filtered reading for the char column.
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                // The char buffer selects the matching ReadArray overload.
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Routed to Op(short[], char[], long[], int) by the buffer types.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and char operands producing long; empty.
        /// </summary>
        virtual internal void Op(short[] col1, char[] col2, long[] res, int count)
        {

        }
        /// <summary>
        /// Int-result variant for short and char operands.
        /// </summary>
        private void process(short [] col1, char [] col2, int[] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                // The cap again keeps the int cast in range.
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Called once per batch after both reads.
                Op(col1, col2, res, count);
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and char operands producing int; empty.
        /// </summary>
        virtual internal void Op(short[] col1, char[] col2, int[] res, int count)
        {

        }
        /// <summary>
        /// Short-result variant for short and char operands, the last overload.
        /// </summary>
        private void process(short [] col1, char [] col2, short[] res)
        {
            bool indirectMapping = _filterOids != null;
            long start1 = !indirectMapping && (_columns[0].Count != _range.Length) ? _range.StartPosition : 0; 
            long start2 = !indirectMapping && (_columns[1].Count != _range.Length) ? _range.StartPosition : 0; 

            bool chunked1 = !indirectMapping || _columns[0].Count == _filterOids.Count;
            // Even here each column's flag is set independently of the other's.
            bool chunked2 = !indirectMapping || _columns[1].Count == _filterOids.Count;

            for (long i = 0; i < _resLength; )
            {
                int count = (int)Math.Min(_resLength - i, 100000);

                if (chunked1)
                    _columns[0].ReadArray(i + start1, col1, count);
                else
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                if (chunked2)
                    _columns[1].ReadArray(i + start2, col2, count);
                else
                    _columns[1].ReadArray(_filterOids, i, col2, count);

                // Op fills the short result buffer for this batch before it is written.
                Op(col1, col2, res, count);
                // Written at i, so the final batch ends at row _resLength - 1 of the result
                // column.
                _resultColumn.WriteArray(i, res, count);

                i += count;
            }
        }

        /// <summary>
        /// Hook for short and char operands producing short; empty in this class.
        /// </summary>
        virtual internal void Op(short[] col1, char[] col2, short[] res, int count)
        {

        }
    }
}
