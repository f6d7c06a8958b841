/*
 * Fills a result column from two input columns in chunks, for overloads where the first input is
 * int and the second is int, short, sbyte or byte, each paired with one result element type. Each
 * process overload reads up to 100000 rows at a time from _columns[0] and _columns[1] into
 * caller-supplied buffers. It passes them to the Op overload with the same parameter types and
 * writes the result buffer to _resultColumn at the same offset. A column is read either by
 * contiguous position, possibly shifted by _range.StartPosition, or through _filterOids when it
 * has not already been reduced to the filtered rows. The fields _filterOids, _range, _columns,
 * _resLength, _cancelled and _resultColumn must be set before a process call, and _cancelled is
 * polled once per chunk.
 */
using System;

namespace C1.DataEngine
{
	internal partial class BinaryOperation : BaseOperation
	{
        /// <summary>
        /// Reads matching slices of the two input columns, runs the int,int to sbyte Op on each
        /// slice and stores its output in _resultColumn. col1, col2 and res are scratch buffers
        /// reused for every chunk, and each receives c values per pass, so each needs room for the
        /// largest chunk: 100000 elements, or _resLength if that is smaller. With _resLength of 0
        /// the loop body never runs and nothing is written.
        /// </summary>
        private void process(int[] col1, int[] col2, sbyte[] res)
        {
            // A non-null _filterOids means output rows follow the filter's entries rather than a
            // plain run of positions.
            bool iterFil = _filterOids != null;
            // Without a filter, a column whose Count already equals _range.Length is read from 0,
            // because it holds just the range's rows, and a column of any other size is read from
            // _range.StartPosition. Example: a range starting at 500 with length 1000 gives start1
            // = 500 for a 10000-row column and 0 for a 1000-row column. With a filter the offset
            // is always 0.
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            // True means column 0 is read by position, either because there is no filter or
            // because its Count equals the filter's Count, so it already lines up with the
            // filtered rows. The || short-circuits, so _filterOids.Count is never evaluated when
            // the filter is null.
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            // cp is both the read offset into the inputs and the write offset into _resultColumn.
            // Cancellation is checked only between chunks, so a cancel keeps the chunks already
            // written and stops before the next read.
            while (cp < _resLength && !_cancelled)
            {
                // A chunk never exceeds 100000, so the cast to int cannot overflow. Example:
                // _resLength 250000 gives chunks of 100000, 100000 and 50000, which add up to
                // exactly _resLength.
                int c = (int)Math.Min(_resLength - cp, 100000L);
                // A positional read takes c values from cp + start1. Otherwise the filter list and
                // cp are passed, so the column selects its rows through the filter entries from
                // that point on and no start offset is applied.
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                // Column 1 makes the same choice independently, so one input can be read
                // positionally while the other goes through the filter.
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                // Op is given c, and only the first c entries are fresh. On a short final chunk
                // the buffers still hold the previous pass's values beyond index c.
                Op(col1, col2, res, c);
                // The write goes to cp, not cp + start, so the result column is indexed from 0 no
                // matter where the inputs were read from.
                _resultColumn.WriteArray(cp, res, c);
                // Advancing after the write keeps the read and write offsets equal for the next
                // chunk.
                cp += c;
            }
        }

        /// <summary>
        /// Hook called once per chunk by the matching process overload. This body is empty and
        /// leaves res unchanged, so without an override the chunk written holds whatever res
        /// already contained.
        /// </summary>
        internal virtual void Op(int[] col1, int[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Runs the same chunked read, Op and write loop as the sbyte-result version but with a
        /// byte result buffer. The start offsets and the positional-or-filtered choice are computed
        /// once per call and apply to every chunk.
        /// </summary>
        private void process(int[] col1, int[] col2, byte[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            // If _cancelled is already set on entry, nothing is read or written.
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Byte-result hook for two int inputs. Only the first count entries of each buffer belong
        /// to the current chunk.
        /// </summary>
        internal virtual void Op(int[] col1, int[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Handles two int inputs with a char result. The result column receives the buffer through
        /// the char overload of WriteArray, chosen by res's static type.
        /// </summary>
        private void process(int[] col1, int[] col2, char[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            // The filter comparison uses the filter's Count, not _resLength, to decide whether
            // column 0 is already filtered.
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Char-result hook, called with count between 1 and 100000.
        /// </summary>
        internal virtual void Op(int[] col1, int[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Handles two int inputs with a double result buffer, using the same offset and filter
        /// rules as the sbyte version.
        /// </summary>
        private void process(int[] col1, int[] col2, double[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            // The loop ends once cp reaches _resLength or after any chunk during which _cancelled
            // was set.
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Double-result hook. The base body writes nothing into res.
        /// </summary>
        internal virtual void Op(int[] col1, int[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Handles two int inputs with a float result. Input buffers are overwritten on every pass,
        /// so their contents after return are those of the last chunk read.
        /// </summary>
        private void process(int[] col1, int[] col2, float[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                // For _resLength 100000 exactly, a single chunk of 100000 is processed.
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Float-result hook for two int inputs.
        /// </summary>
        internal virtual void Op(int[] col1, int[] col2, float[] res, int count)
        {
        }

        /// <summary>
        /// Handles two int inputs with a decimal result, following the same chunked read, compute
        /// and write order.
        /// </summary>
        private void process(int[] col1, int[] col2, decimal[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                // Column 0 is read before column 1 and both reads finish before Op runs, so Op
                // always sees aligned slices at the same cp.
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Decimal-result hook. As with the other hooks, the count passed never exceeds the buffer
        /// fill for the chunk.
        /// </summary>
        internal virtual void Op(int[] col1, int[] col2, decimal[] res, int count)
        {
        }

        /// <summary>
        /// First of the int, short pairings: column 0 is read into an int buffer, column 1 into a
        /// short buffer, and the result is a long buffer.
        /// </summary>
        private void process(int[] col1, short[] col2, long[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                // The read into col2 binds to the short overload of ReadArray because of the
                // buffer's static type.
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and short inputs with a long result.
        /// </summary>
        internal virtual void Op(int[] col1, short[] col2, long[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and short inputs with an int result, using the same start and filter rules
        /// as the all-int variants.
        /// </summary>
        private void process(int[] col1, short[] col2, int[] res)
        {
            bool iterFil = _filterOids != null;
            // When the range covers the whole column, Count equals _range.Length and reading
            // begins at 0 even if _range.StartPosition is non-zero.
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and short inputs with an int result.
        /// </summary>
        internal virtual void Op(int[] col1, short[] col2, int[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and short inputs with a short result buffer.
        /// </summary>
        private void process(int[] col1, short[] col2, short[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            // Each pass writes exactly c values, so after an uncancelled run the result column
            // holds _resLength values starting at 0.
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and short inputs with a short result.
        /// </summary>
        internal virtual void Op(int[] col1, short[] col2, short[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and short inputs with an sbyte result buffer.
        /// </summary>
        private void process(int[] col1, short[] col2, sbyte[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            // A filtered column of a different Count than the filter is gathered through
            // _filterOids, and its start offset is 0 in that case.
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and short inputs with an sbyte result.
        /// </summary>
        internal virtual void Op(int[] col1, short[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and short inputs with a byte result buffer.
        /// </summary>
        private void process(int[] col1, short[] col2, byte[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                // For _resLength 150001 the chunks are 100000 and 50001.
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and short inputs with a byte result.
        /// </summary>
        internal virtual void Op(int[] col1, short[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and short inputs with a char result buffer.
        /// </summary>
        private void process(int[] col1, short[] col2, char[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                // The result buffer is written only after both inputs for the chunk are loaded and
                // Op has returned.
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and short inputs with a char result.
        /// </summary>
        internal virtual void Op(int[] col1, short[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and short inputs with a double result buffer.
        /// </summary>
        private void process(int[] col1, short[] col2, double[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            // With no filter both flags are true, so both inputs take the positional path.
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and short inputs with a double result.
        /// </summary>
        internal virtual void Op(int[] col1, short[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and short inputs with a float result buffer.
        /// </summary>
        private void process(int[] col1, short[] col2, float[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and short inputs with a float result.
        /// </summary>
        internal virtual void Op(int[] col1, short[] col2, float[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and short inputs with a decimal result buffer.
        /// </summary>
        private void process(int[] col1, short[] col2, decimal[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            // Cancellation leaves a prefix of the result column written, always ending on a chunk
            // boundary that is a multiple of 100000.
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and short inputs with a decimal result.
        /// </summary>
        internal virtual void Op(int[] col1, short[] col2, decimal[] res, int count)
        {
        }

        /// <summary>
        /// First of the int, sbyte pairings: column 1 fills an sbyte buffer and the result is a
        /// long buffer.
        /// </summary>
        private void process(int[] col1, sbyte[] col2, long[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                // Column 1's path is chosen by its own flag, so a short or pre-filtered second
                // column does not affect how column 0 is read.
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and sbyte inputs with a long result.
        /// </summary>
        internal virtual void Op(int[] col1, sbyte[] col2, long[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and sbyte inputs with an int result buffer.
        /// </summary>
        private void process(int[] col1, sbyte[] col2, int[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and sbyte inputs with an int result.
        /// </summary>
        internal virtual void Op(int[] col1, sbyte[] col2, int[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and sbyte inputs with a short result buffer.
        /// </summary>
        private void process(int[] col1, sbyte[] col2, short[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and sbyte inputs with a short result.
        /// </summary>
        internal virtual void Op(int[] col1, sbyte[] col2, short[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and sbyte inputs with an sbyte result buffer.
        /// </summary>
        private void process(int[] col1, sbyte[] col2, sbyte[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                // The chunk size is recomputed each pass from the remaining rows, so only the last
                // chunk can be smaller than 100000.
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and sbyte inputs with an sbyte result.
        /// </summary>
        internal virtual void Op(int[] col1, sbyte[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and sbyte inputs with a byte result buffer.
        /// </summary>
        private void process(int[] col1, sbyte[] col2, byte[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and sbyte inputs with a byte result.
        /// </summary>
        internal virtual void Op(int[] col1, sbyte[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and sbyte inputs with a char result buffer.
        /// </summary>
        private void process(int[] col1, sbyte[] col2, char[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and sbyte inputs with a char result.
        /// </summary>
        internal virtual void Op(int[] col1, sbyte[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and sbyte inputs with a double result buffer.
        /// </summary>
        private void process(int[] col1, sbyte[] col2, double[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                // Op is resolved by the static types of the three buffers, here int, sbyte and
                // double.
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and sbyte inputs with a double result.
        /// </summary>
        internal virtual void Op(int[] col1, sbyte[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and sbyte inputs with a float result buffer.
        /// </summary>
        private void process(int[] col1, sbyte[] col2, float[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and sbyte inputs with a float result.
        /// </summary>
        internal virtual void Op(int[] col1, sbyte[] col2, float[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and sbyte inputs with a decimal result buffer.
        /// </summary>
        private void process(int[] col1, sbyte[] col2, decimal[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and sbyte inputs with a decimal result.
        /// </summary>
        internal virtual void Op(int[] col1, sbyte[] col2, decimal[] res, int count)
        {
        }

        /// <summary>
        /// First of the int, byte pairings: column 1 fills a byte buffer and the result is a long
        /// buffer.
        /// </summary>
        private void process(int[] col1, byte[] col2, long[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            // Column 1 gets its own start offset, since its Count may match the range length while
            // column 0's does not.
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and byte inputs with a long result.
        /// </summary>
        internal virtual void Op(int[] col1, byte[] col2, long[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and byte inputs with an int result buffer.
        /// </summary>
        private void process(int[] col1, byte[] col2, int[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and byte inputs with an int result.
        /// </summary>
        internal virtual void Op(int[] col1, byte[] col2, int[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and byte inputs with a short result buffer.
        /// </summary>
        private void process(int[] col1, byte[] col2, short[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and byte inputs with a short result.
        /// </summary>
        internal virtual void Op(int[] col1, byte[] col2, short[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and byte inputs with an sbyte result buffer.
        /// </summary>
        private void process(int[] col1, byte[] col2, sbyte[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and byte inputs with an sbyte result.
        /// </summary>
        internal virtual void Op(int[] col1, byte[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and byte inputs with a byte result buffer.
        /// </summary>
        private void process(int[] col1, byte[] col2, byte[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and byte inputs with a byte result.
        /// </summary>
        internal virtual void Op(int[] col1, byte[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and byte inputs with a char result buffer.
        /// </summary>
        private void process(int[] col1, byte[] col2, char[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and byte inputs with a char result.
        /// </summary>
        internal virtual void Op(int[] col1, byte[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Handles int and byte inputs with a double result buffer, following the same chunking,
        /// offset and filter rules as every other overload here.
        /// </summary>
        private void process(int[] col1, byte[] col2, double[] res)
        {
            bool iterFil = _filterOids != null;
            long start1 = (!iterFil && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long start2 = (!iterFil && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool niter1 = !iterFil || _columns[0].Count == _filterOids.Count;
            bool niter2 = !iterFil || _columns[1].Count == _filterOids.Count;
            long cp = 0;
            while (cp < _resLength && !_cancelled)
            {
                int c = (int)Math.Min(_resLength - cp, 100000L);
                if (niter1)
                    _columns[0].ReadArray(cp + start1, col1, c);
                else
                    _columns[0].ReadArray(_filterOids, cp, col1, c);
                if (niter2)
                    _columns[1].ReadArray(cp + start2, col2, c);
                else
                    _columns[1].ReadArray(_filterOids, cp, col2, c);
                // Each chunk's output goes straight to _resultColumn, so only one chunk of results
                // is held in memory at a time.
                Op(col1, col2, res, c);
                _resultColumn.WriteArray(cp, res, c);
                cp += c;
            }
        }

        /// <summary>
        /// Hook for int and byte inputs with a double result. The base body leaves res unchanged.
        /// </summary>
        internal virtual void Op(int[] col1, byte[] col2, double[] res, int count)
        {
        }
    }
}
