/*
 * Computes a binary operation column by column, with a left column of doubles and a right column
 * of int, short, sbyte or byte values, and writes the results into a column of one of several
 * numeric or char types. Each private process overload walks the result length in chunks of at
 * most 100000 rows. For each chunk it reads from both input columns into caller-supplied buffers,
 * passes the three buffers to the Op overload with the same array types, and then writes the
 * result chunk at the same position. State shared across calls comes from the operation object:
 * the two input columns, an optional list of filter row ids, the row range, the result length, the
 * result column and a cancel flag. The Op overloads here have empty bodies, so any computation
 * comes from an override of the overload whose array types match.
 */
using System;
using System.Linq;

namespace C1.DataEngine
{
    #region Operators

    /// <summary>
    /// Base class for Binary Operation, which is the parent class of all the Binary Operate Classes.
    /// </summary>
    internal partial class BinaryOperation : BaseOperation
    {
        /// <summary>
        /// Runs the loop for a double left column, an int right column and an int result. The col1,
        /// col2 and res buffers are reused for every chunk. Each one therefore has to hold at least
        /// min(_resLength, 100000) elements, since up to that many are read or written per chunk.
        /// </summary>
        private void process(double[] col1, int[] col2, int[] res)
        {
            // A non-null _filterOids means only the listed rows take part. It also changes how the
            // start offsets and read modes are chosen below.
            bool hasFilter = _filterOids != null;

            // Start offset into each input column. It stays 0 when a filter is set, or when the
            // column already holds exactly the range's rows. Otherwise reads begin at the range
            // start. Example: a range starting at 500 with length 1000 over a 10000-row column,
            // with _resLength 1000, gives s1 = 500, so the only chunk reads rows 500 to 1499.
            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            // f1 and f2 choose a contiguous read. Without a filter, every read is contiguous. With
            // a filter of 3000 ids, a 3000-row column counts as already filtered and is read
            // contiguously from offset 0. A 10000-row column is read through the ids in
            // _filterOids instead.
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count);
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count);

            // count holds the size of the chunk just handled. The for statement adds it to i after
            // each pass, so it has to be set inside the body before that increment runs.
            int count = 0;
            // i is both the result position of the current chunk and the index into _filterOids
            // for filtered reads. With _resLength 250000, the passes run at i = 0, 100000 and
            // 200000, with counts 100000, 100000 and 50000. A zero _resLength skips the loop and
            // writes nothing.
            for (long i = 0; i < _resLength; i += count)
            {
                // Cancellation is checked once per chunk, before any read. Chunks already written
                // stay in the result column, and the method returns without any other signal.
                // Example: with _resLength 350000 and a cancel noticed before the third pass, rows
                // 0 to 199999 are written.
                if (_cancelled) break;

                // The chunk size is capped at 100000 rows, which also keeps the cast to int in
                // range. Only the last chunk can be smaller.
                count = (int)Math.Min(_resLength - i, 100000L);

                // A contiguous read adds the start offset to i. A filtered read passes i as a
                // position within the id list and leaves the mapping to stored rows to ReadArray.
                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                // The right column is placed independently through s2 and f2. So one operand can
                // be range-sliced or already filtered while the other is not.
                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                // Only the first count elements of each buffer are valid here. Entries past count
                // can still hold values from an earlier, larger chunk.
                this.Op(col1, col2, res, count);

                // The result is written at i and not at i plus an offset. The output is indexed
                // from 0 up to _resLength whatever the input offsets are.
                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Hook for one chunk: it reads the first count values of col1 and col2 and fills the first
        /// count values of res. The base body does nothing, so without an override res keeps
        /// whatever it already held, and that is what gets written.
        /// </summary>
        internal virtual void Op(double[] col1, int[] col2, int[] res, int count)
        {
        }
        /// <summary>
        /// Same chunked read, compute and write loop as the int-result overload above, here
        /// producing short values. Offsets, filter handling and 100000-row chunks behave the same
        /// way.
        /// </summary>
        private void process(double[] col1, int[] col2, short[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count);
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count);

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Override point for double and int operands with a short result. A short holds -32768 to
        /// 32767, so the stored value depends on how the override brings a computed double into
        /// that range.
        /// </summary>
        internal virtual void Op(double[] col1, int[] col2, short[] res, int count)
        {
        }
        /// <summary>
        /// Loop for a double left column, an int right column and an sbyte result. When a filter is
        /// set and the right column holds exactly as many rows as the filter, that column is read
        /// straight from position i.
        /// </summary>
        private void process(double[] col1, int[] col2, sbyte[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count);
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count);

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Empty unless overridden. sbyte spans -128 to 127, and any narrowing of a computed value
        /// into that range happens in the override.
        /// </summary>
        internal virtual void Op(double[] col1, int[] col2, sbyte[] res, int count)
        {
        }
        /// <summary>
        /// Byte-result version of the loop. Because the buffers are reused, res carries values from
        /// the previous chunk until Op overwrites its first count entries.
        /// </summary>
        private void process(double[] col1, int[] col2, byte[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count);
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count);

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// A byte holds 0 to 255 and no negative values. With the base body empty, res reaches
        /// WriteArray unchanged.
        /// </summary>
        internal virtual void Op(double[] col1, int[] col2, byte[] res, int count)
        {
        }
        /// <summary>
        /// Char-result version. The result column receives the UTF-16 code units produced by Op, at
        /// the same chunk positions as the numeric versions.
        /// </summary>
        private void process(double[] col1, int[] col2, char[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count);
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count);

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Override point for a char result from double and int inputs. res[k] pairs with col1[k]
        /// and col2[k] for each k below count.
        /// </summary>
        internal virtual void Op(double[] col1, int[] col2, char[] res, int count)
        {
        }
        /// <summary>
        /// Double-result version. When no filter is set and both columns hold exactly the range's
        /// rows, s1 and s2 are 0, and row i of each column feeds result row i.
        /// </summary>
        private void process(double[] col1, int[] col2, double[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count);
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count);

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Hook for double and int operands that gives a double. Only indices 0 to count - 1 are
        /// meaningful in any of the three arrays.
        /// </summary>
        internal virtual void Op(double[] col1, int[] col2, double[] res, int count)
        {
        }
        /// <summary>
        /// Float-result version of the loop. If a cancel is requested during a run, the float
        /// result column is filled only up to the last finished chunk.
        /// </summary>
        private void process(double[] col1, int[] col2, float[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count);
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count);

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Float result from double and int inputs. The base body leaves res untouched.
        /// </summary>
        internal virtual void Op(double[] col1, int[] col2, float[] res, int count)
        {
        }
        /// <summary>
        /// Decimal-result version. The loop, offsets and positions match the other overloads; only
        /// the element type of res and the Op signature differ.
        /// </summary>
        private void process(double[] col1, int[] col2, decimal[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count);
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count);

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Decimal result hook. decimal cannot represent NaN or infinity, so the stored value for
        /// such doubles in col1 depends on the override.
        /// </summary>
        internal virtual void Op(double[] col1, int[] col2, decimal[] res, int count)
        {
        }
        /// <summary>
        /// First of the overloads with a short right column, here with a long result. col2 receives
        /// 16-bit values read under the same offset and filter rules as the int versions.
        /// </summary>
        private void process(double[] col1, short[] col2, long[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            // With a filter, a left column whose count matches the filter is read as already
            // filtered, starting from offset 0.
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Long result hook for double and short inputs. res covers the 64-bit signed range.
        /// </summary>
        internal virtual void Op(double[] col1, short[] col2, long[] res, int count)
        {
        }
        /// <summary>
        /// Short right column with an int result. The chunk loop is identical, so a 100001-row
        /// result takes two passes, of 100000 rows and then 1 row.
        /// </summary>
        private void process(double[] col1, short[] col2, int[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Override point pairing double and short values into an int. The base body does nothing.
        /// </summary>
        internal virtual void Op(double[] col1, short[] col2, int[] res, int count)
        {
        }
        /// <summary>
        /// Short right column with a short result. Each chunk reads both inputs before Op runs, so
        /// Op always sees the left and right values for the same result rows.
        /// </summary>
        private void process(double[] col1, short[] col2, short[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Hook whose result shares the right operand's type. res is a separate buffer and not
        /// col2, so the input is not overwritten unless the caller passes the same array.
        /// </summary>
        internal virtual void Op(double[] col1, short[] col2, short[] res, int count)
        {
        }
        /// <summary>
        /// Short right column with an sbyte result. The range offset is worked out separately for
        /// each column, so columns of different lengths can be mixed.
        /// </summary>
        private void process(double[] col1, short[] col2, sbyte[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Hook narrowing to sbyte from double and short inputs. The base body leaves res as it
        /// was.
        /// </summary>
        internal virtual void Op(double[] col1, short[] col2, sbyte[] res, int count)
        {
        }
        /// <summary>
        /// Short right column with a byte result. Reads go through the filter ids only for a column
        /// whose count differs from the filter count.
        /// </summary>
        private void process(double[] col1, short[] col2, byte[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Byte result from double and short operands. Only the first count entries of res are
        /// written out.
        /// </summary>
        internal virtual void Op(double[] col1, short[] col2, byte[] res, int count)
        {
        }
        /// <summary>
        /// Short right column with a char result. Cancellation is checked before each 100000-row
        /// chunk, not between single rows.
        /// </summary>
        private void process(double[] col1, short[] col2, char[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Char result hook for double and short inputs. The base body does nothing.
        /// </summary>
        internal virtual void Op(double[] col1, short[] col2, char[] res, int count)
        {
        }
        /// <summary>
        /// Short right column with a double result. When no filter is set, a column longer than the
        /// range is read from _range.StartPosition plus i.
        /// </summary>
        private void process(double[] col1, short[] col2, double[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Double result from double and short operands. The values in res at indices count and
        /// above are not written.
        /// </summary>
        internal virtual void Op(double[] col1, short[] col2, double[] res, int count)
        {
        }
        /// <summary>
        /// Short right column with a float result. The result column is written chunk by chunk at
        /// positions 0, 100000, 200000 and so on.
        /// </summary>
        private void process(double[] col1, short[] col2, float[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Float result hook for double and short inputs. The base body is empty.
        /// </summary>
        internal virtual void Op(double[] col1, short[] col2, float[] res, int count)
        {
        }
        /// <summary>
        /// Short right column with a decimal result. The buffer sizes must cover the largest chunk,
        /// which is at most 100000 elements.
        /// </summary>
        private void process(double[] col1, short[] col2, decimal[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Decimal result from double and short operands. Any handling of NaN or infinite doubles
        /// lies with the override.
        /// </summary>
        internal virtual void Op(double[] col1, short[] col2, decimal[] res, int count)
        {
        }
        /// <summary>
        /// First of the overloads with an sbyte right column, here with a long result. col2 holds
        /// values from -128 to 127, read under the same chunk and offset rules.
        /// </summary>
        private void process(double[] col1, sbyte[] col2, long[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Long result hook for double and sbyte inputs. The base body does nothing.
        /// </summary>
        internal virtual void Op(double[] col1, sbyte[] col2, long[] res, int count)
        {
        }
        /// <summary>
        /// Sbyte right column with an int result. Example: with the range starting at 20 and length
        /// 50 over a 50-row left column, s1 is 0, since that column already matches the range.
        /// </summary>
        private void process(double[] col1, sbyte[] col2, int[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Int result from double and sbyte operands. Only indices below count are valid.
        /// </summary>
        internal virtual void Op(double[] col1, sbyte[] col2, int[] res, int count)
        {
        }
        /// <summary>
        /// Sbyte right column with a short result. A zero _resLength writes nothing to the result
        /// column.
        /// </summary>
        private void process(double[] col1, sbyte[] col2, short[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Short result hook for double and sbyte inputs. The base body leaves res untouched.
        /// </summary>
        internal virtual void Op(double[] col1, sbyte[] col2, short[] res, int count)
        {
        }
        /// <summary>
        /// Sbyte right column with an sbyte result. Each pass reads, computes and writes before the
        /// next cancel check.
        /// </summary>
        private void process(double[] col1, sbyte[] col2, sbyte[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Hook whose result has the right operand's element type. res stays a separate buffer from
        /// col2.
        /// </summary>
        internal virtual void Op(double[] col1, sbyte[] col2, sbyte[] res, int count)
        {
        }
        /// <summary>
        /// Sbyte right column with a byte result. Filtered reads index _filterOids from i, so the
        /// id list has to cover _resLength positions.
        /// </summary>
        private void process(double[] col1, sbyte[] col2, byte[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Byte result from double and sbyte operands. Negative values have no byte form, and any
        /// mapping for them lies with the override.
        /// </summary>
        internal virtual void Op(double[] col1, sbyte[] col2, byte[] res, int count)
        {
        }
        /// <summary>
        /// Sbyte right column with a char result. The loop is the same as for the numeric result
        /// types.
        /// </summary>
        private void process(double[] col1, sbyte[] col2, char[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Char result hook for double and sbyte inputs. The base body is empty.
        /// </summary>
        internal virtual void Op(double[] col1, sbyte[] col2, char[] res, int count)
        {
        }
        /// <summary>
        /// Sbyte right column with a double result. With _resLength 100000, exactly one full chunk
        /// is processed.
        /// </summary>
        private void process(double[] col1, sbyte[] col2, double[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Double result from double and sbyte operands. res[k] pairs with col1[k] and col2[k].
        /// </summary>
        internal virtual void Op(double[] col1, sbyte[] col2, double[] res, int count)
        {
        }
        /// <summary>
        /// Sbyte right column with a float result. Chunks are written in increasing order of
        /// position.
        /// </summary>
        private void process(double[] col1, sbyte[] col2, float[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Float result hook for double and sbyte inputs. The base body does nothing.
        /// </summary>
        internal virtual void Op(double[] col1, sbyte[] col2, float[] res, int count)
        {
        }
        /// <summary>
        /// Sbyte right column with a decimal result. The offsets are fixed once before the loop and
        /// do not change between chunks.
        /// </summary>
        private void process(double[] col1, sbyte[] col2, decimal[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Decimal result from double and sbyte operands. The base body leaves res as it was.
        /// </summary>
        internal virtual void Op(double[] col1, sbyte[] col2, decimal[] res, int count)
        {
        }
        /// <summary>
        /// First of the overloads with a byte right column, here with a long result. col2 holds
        /// unsigned values from 0 to 255.
        /// </summary>
        private void process(double[] col1, byte[] col2, long[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Long result hook for double and byte inputs. The base body is empty.
        /// </summary>
        internal virtual void Op(double[] col1, byte[] col2, long[] res, int count)
        {
        }
        /// <summary>
        /// Byte right column with an int result. The start offsets, read modes and chunk sizes
        /// follow the rules of the first overload.
        /// </summary>
        private void process(double[] col1, byte[] col2, int[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Int result from double and byte operands. Only the first count entries of res reach the
        /// result column.
        /// </summary>
        internal virtual void Op(double[] col1, byte[] col2, int[] res, int count)
        {
        }
        /// <summary>
        /// Byte right column with a short result. Work already written stays in place after a
        /// cancel.
        /// </summary>
        private void process(double[] col1, byte[] col2, short[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Short result hook for double and byte inputs. The base body does nothing.
        /// </summary>
        internal virtual void Op(double[] col1, byte[] col2, short[] res, int count)
        {
        }
        /// <summary>
        /// Byte right column with an sbyte result. Each chunk is up to 100000 rows, and the final
        /// chunk is whatever remains.
        /// </summary>
        private void process(double[] col1, byte[] col2, sbyte[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Sbyte result from double and byte operands. The narrowing to -128 to 127 depends on the
        /// override.
        /// </summary>
        internal virtual void Op(double[] col1, byte[] col2, sbyte[] res, int count)
        {
        }
        /// <summary>
        /// Byte right column with a byte result, the last overload in this set. Its loop matches
        /// every other process method here.
        /// </summary>
        private void process(double[] col1, byte[] col2, byte[] res)
        {
            bool hasFilter = _filterOids != null;

            long s1 = hasFilter || (_columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long s2 = hasFilter || (_columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool f1 = !hasFilter || (_columns[0].Count == _filterOids.Count); ;
            bool f2 = !hasFilter || (_columns[1].Count == _filterOids.Count); ;

            int count = 0;
            for (long i = 0; i < _resLength; i += count)
            {
                if (_cancelled) break;

                count = (int)Math.Min(_resLength - i, 100000L);

                if (f1) _columns[0].ReadArray(i + s1, col1, count);
                else _columns[0].ReadArray(_filterOids, i, col1, count);

                if (f2) _columns[1].ReadArray(i + s2, col2, count);
                else _columns[1].ReadArray(_filterOids, i, col2, count);

                this.Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
            }
        }
        /// <summary>
        /// Hook whose result has the byte type of the right operand. The base body leaves res
        /// untouched, so its earlier contents are what get written.
        /// </summary>
        internal virtual void Op(double[] col1, byte[] col2, byte[] res, int count)
        {
        }
    }

    #endregion
}
