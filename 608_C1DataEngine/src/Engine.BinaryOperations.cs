/*
 * Applies a two-input, element-wise operation over typed columns in chunks and writes each chunk
 * into a result column. Each process overload reads up to 100000 values from each of the two
 * source columns into caller-supplied buffers, passes them to the Op overload with the same
 * element types, then writes the result buffer at the same running position. Once per call, each
 * source column is set to be read either by position, shifted by the range start when unfiltered,
 * or through _filterOids. This choice depends on _filterOids, _range and that column's Count. The
 * Op bodies here are empty, so an override supplies the arithmetic, and _cancelled is checked only
 * between chunks.
 */
namespace C1.DataEngine
{
    internal partial class BinaryOperation : BaseOperation
    {
        /// <summary>
        /// Runs the chunked loop for a float and a char input with a decimal result. col1, col2 and
        /// res are scratch buffers reused on every pass, so each must hold at least min(_resLength,
        /// 100000) elements. With _resLength 250000 the passes use count 100000, 100000 and 50000,
        /// and on the last pass only the first 50000 slots are handed to Op and written out.
        /// </summary>
        void process(float[] col1, char[] col2, decimal[] res)
        {
            // A non-null _filterOids puts the call in filtered mode; both the offsets and the read
            // choice below depend on it.
            bool filterExists = _filterOids != null;
            // The first column's offset for reads by position is the range start only when there
            // is no filter and the column's Count differs from the range length. For example, with
            // StartPosition 500 and Length 1000, a column with Count 10000 gets offset 500, so
            // chunk i reads from 500 + i. A column with Count 1000 already matches the range and
            // gets offset 0.
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            // The second column's offset is worked out separately because the two input columns
            // can have different Counts.
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            // True when the first column is read by position: either no filter exists, or the
            // column's Count equals the number of filtered ids, so row i of the column lines up
            // with row i of the result. With 300 filtered ids, Count 300 gives true; Count 10000
            // gives false, and reads go through _filterOids.
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            // The running position in the result also indexes the source columns and the filter
            // list. It is a long, so results longer than int range can be addressed.
            long i = 0;
            // Cancellation is tested only before each chunk, so a chunk already started is read,
            // computed and written in full. After cancellation the result column holds only the
            // completed chunks. If _resLength is zero or negative, no chunk runs and nothing is
            // written.
            while (i < _resLength && !_cancelled) {
                // The 100000 cap bounds the buffer size needed and keeps the cast to int in range
                // even when _resLength is beyond int.
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    // Read by position: count values from i + offset1. offset1 is always 0 when a
                    // filter exists.
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    // Filtered read: this overload gets the filter list and the running position i
                    // instead of a column position.
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                // The second column makes its own choice, so one input can be read by position
                // while the other goes through the filter.
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                // Both buffers are filled for this chunk before Op runs. count tells Op how many
                // leading elements are valid, because the buffers are sized for a full chunk.
                Op(col1, col2, res, count);

                // The result is written at i with no offset, so the result column is indexed from
                // 0 whatever the range start.
                _resultColumn.WriteArray(i, res, count);
                // Advancing by count keeps reads and write in step. The last chunk ends exactly at
                // _resLength, because count never exceeds what remains.
                i += count;
            }
        }

        /// <summary>
        /// Per-chunk hook for float and char into decimal. The body is empty, so without an
        /// override res keeps whatever it held and process writes that out.
        /// </summary>
        internal virtual void Op (float[] col1, char[] col2, decimal[] res, int count)
        { }
        /// <summary>
        /// Same read, compute and write loop for float and double inputs with a long result. Only
        /// the buffer element types differ between overloads, so a change to the chunk size,
        /// offsets or read choice must be repeated in every one.
        /// </summary>
        void process(float[] col1, double[] col2, long[] res)
        {
            bool filterExists = _filterOids != null;
            // Example with no filter, StartPosition 2000 and Length 5000: a first column with
            // Count 5000 is read from i, and one with Count 80000 from 2000 + i.
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            // When a filter exists both offsets are 0. A column whose Count equals
            // _filterOids.Count is therefore read straight from position i.
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                // Op fills the first count entries of res. With count 40000 on a final chunk,
                // entries past 40000 are neither computed nor written.
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and double into long; an override provides the element-wise rule
        /// for this combination.
        /// </summary>
        internal virtual void Op (float[] col1, double[] col2, long[] res, int count)
        { }
        /// <summary>
        /// Float and double inputs with an int result, using the same loop. res goes to
        /// _resultColumn after every chunk, not once at the end, so an interrupted run leaves a
        /// partly filled result.
        /// </summary>
        void process(float[] col1, double[] col2, int[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                // Example: _resLength 100001 gives one chunk of 100000 followed by a chunk of 1.
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and double into int. process calls it once per chunk with count
        /// between 1 and 100000.
        /// </summary>
        internal virtual void Op (float[] col1, double[] col2, int[] res, int count)
        { }
        /// <summary>
        /// Float and double inputs with a short result; the loop matches the overloads above.
        /// </summary>
        void process(float[] col1, double[] col2, short[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    // The filtered path for the first column is taken only when a filter exists
                    // and the column's Count differs from the number of filtered ids.
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and double into short. Its body leaves res unchanged, so computed
        /// values need an override.
        /// </summary>
        internal virtual void Op (float[] col1, double[] col2, short[] res, int count)
        { }
        /// <summary>
        /// Float and double inputs with an sbyte result, read, computed and written chunk by chunk.
        /// </summary>
        void process(float[] col1, double[] col2, sbyte[] res)
        {
            bool filterExists = _filterOids != null;
            // The first column's offset ignores the second column; each input is compared with the
            // range length on its own.
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and double into sbyte; process relies on it to fill res before each
        /// write.
        /// </summary>
        internal virtual void Op (float[] col1, double[] col2, sbyte[] res, int count)
        { }
        /// <summary>
        /// Float and double inputs with a byte result, following the same chunked loop.
        /// </summary>
        void process(float[] col1, double[] col2, byte[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                // Op is called even for a one-element chunk; count, not the buffer length, bounds
                // the work.
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and double into byte; an override must keep to the first count
        /// elements.
        /// </summary>
        internal virtual void Op (float[] col1, double[] col2, byte[] res, int count)
        { }
        /// <summary>
        /// Float and double inputs with a char result, using the same loop.
        /// </summary>
        void process(float[] col1, double[] col2, char[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            // If _cancelled is already true on entry, the loop body never runs and the result
            // column is left untouched.
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and double into char.
        /// </summary>
        internal virtual void Op (float[] col1, double[] col2, char[] res, int count)
        { }
        /// <summary>
        /// Float and double inputs with a double result through the same chunked loop.
        /// </summary>
        void process(float[] col1, double[] col2, double[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                // For _resLength 300000 the count goes 100000, 100000, 100000, and the loop stops
                // when i reaches 300000.
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and double into double; res is written as it stands after the call.
        /// </summary>
        internal virtual void Op (float[] col1, double[] col2, double[] res, int count)
        { }
        /// <summary>
        /// Float and double inputs with a float result, processed chunk by chunk.
        /// </summary>
        void process(float[] col1, double[] col2, float[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            // offset2 is the range start only when there is no filter, so a filtered call never
            // shifts reads by position.
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and double into float.
        /// </summary>
        internal virtual void Op (float[] col1, double[] col2, float[] res, int count)
        { }
        /// <summary>
        /// Float and double inputs with a decimal result, using the same loop and buffer rules.
        /// </summary>
        void process(float[] col1, double[] col2, decimal[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    // With 700 filtered ids and a second column of Count 20000, this filtered read
                    // is used for the second column.
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and double into decimal.
        /// </summary>
        internal virtual void Op (float[] col1, double[] col2, decimal[] res, int count)
        { }
        /// <summary>
        /// Two float inputs with a long result through the same chunked loop.
        /// </summary>
        void process(float[] col1, float[] col2, long[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            // Example with 1200 filtered ids: a second column with Count 1200 is read from row i
            // directly, while Count 1199 or 50000 is read through the filter list.
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and float into long; an override computes res from col1 and col2
        /// for the first count entries.
        /// </summary>
        internal virtual void Op (float[] col1, float[] col2, long[] res, int count)
        { }
        /// <summary>
        /// Two float inputs with an int result; chunks of at most 100000 are read, combined and
        /// written in order.
        /// </summary>
        void process(float[] col1, float[] col2, int[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    // This is read by position for the second column, at i + offset2.
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and float into int.
        /// </summary>
        internal virtual void Op (float[] col1, float[] col2, int[] res, int count)
        { }
        /// <summary>
        /// Two float inputs with a short result through the same loop.
        /// </summary>
        void process(float[] col1, float[] col2, short[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            // The loop also stops at _resLength, so a zero-length result performs no reads.
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and float into short.
        /// </summary>
        internal virtual void Op (float[] col1, float[] col2, short[] res, int count)
        { }
        /// <summary>
        /// Two float inputs with an sbyte result, using the same chunked loop.
        /// </summary>
        void process(float[] col1, float[] col2, sbyte[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    // Filtered read for the first column, driven by the running position i into
                    // _filterOids.
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and float into sbyte.
        /// </summary>
        internal virtual void Op (float[] col1, float[] col2, sbyte[] res, int count)
        { }
        /// <summary>
        /// Two float inputs with a byte result; the loop and the offset rules match the other
        /// overloads.
        /// </summary>
        void process(float[] col1, float[] col2, byte[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                // Writes are sequential and non-overlapping: chunk k covers result rows k*100000
                // up to k*100000 + count.
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and float into byte.
        /// </summary>
        internal virtual void Op (float[] col1, float[] col2, byte[] res, int count)
        { }
        /// <summary>
        /// Two float inputs with a char result through the same loop.
        /// </summary>
        void process(float[] col1, float[] col2, char[] res)
        {
            bool filterExists = _filterOids != null;
            // When neither a filter exists nor the Count differs from the range length, reads
            // start at 0.
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and float into char.
        /// </summary>
        internal virtual void Op (float[] col1, float[] col2, char[] res, int count)
        { }
        /// <summary>
        /// Two float inputs with a double result, processed in chunks.
        /// </summary>
        void process(float[] col1, float[] col2, double[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                // i grows by at most 100000 per pass, so it never passes _resLength.
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and float into double.
        /// </summary>
        internal virtual void Op (float[] col1, float[] col2, double[] res, int count)
        { }
        /// <summary>
        /// Two float inputs with a float result; the same buffers can serve as inputs and output
        /// only if an override allows it.
        /// </summary>
        void process(float[] col1, float[] col2, float[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and float into float.
        /// </summary>
        internal virtual void Op (float[] col1, float[] col2, float[] res, int count)
        { }
        /// <summary>
        /// Two float inputs with a decimal result through the same chunked loop.
        /// </summary>
        void process(float[] col1, float[] col2, decimal[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                // Each chunk's result lands at the same running position used for reading, so
                // source row i maps to result row i.
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and float into decimal.
        /// </summary>
        internal virtual void Op (float[] col1, float[] col2, decimal[] res, int count)
        { }
        /// <summary>
        /// Float and decimal inputs with a long result, using the same loop.
        /// </summary>
        void process(float[] col1, decimal[] col2, long[] res)
        {
            bool filterExists = _filterOids != null;
            // Example: with no filter, StartPosition 0 and a longer column, the offset is 0
            // anyway, so reads start at i.
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and decimal into long.
        /// </summary>
        internal virtual void Op (float[] col1, decimal[] col2, long[] res, int count)
        { }
        /// <summary>
        /// Float and decimal inputs with an int result, processed chunk by chunk.
        /// </summary>
        void process(float[] col1, decimal[] col2, int[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    // The filtered read for the second column uses the same filter list and
                    // position as the first, which keeps both inputs row-aligned.
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and decimal into int.
        /// </summary>
        internal virtual void Op (float[] col1, decimal[] col2, int[] res, int count)
        { }
        /// <summary>
        /// Float and decimal inputs with a short result through the same loop.
        /// </summary>
        void process(float[] col1, decimal[] col2, short[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                // A _resLength of 99999 gives a single chunk of 99999.
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and decimal into short.
        /// </summary>
        internal virtual void Op (float[] col1, decimal[] col2, short[] res, int count)
        { }
        /// <summary>
        /// Float and decimal inputs with an sbyte result, using the same chunked loop.
        /// </summary>
        void process(float[] col1, decimal[] col2, sbyte[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                // A chunk is written only after Op returns, so a cancel flag set during Op still
                // lets this chunk be written.
                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and decimal into sbyte.
        /// </summary>
        internal virtual void Op (float[] col1, decimal[] col2, sbyte[] res, int count)
        { }
        /// <summary>
        /// Float and decimal inputs with a byte result through the same loop.
        /// </summary>
        void process(float[] col1, decimal[] col2, byte[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and decimal into byte.
        /// </summary>
        internal virtual void Op (float[] col1, decimal[] col2, byte[] res, int count)
        { }
        /// <summary>
        /// Float and decimal inputs with a char result, processed in chunks.
        /// </summary>
        void process(float[] col1, decimal[] col2, char[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and decimal into char.
        /// </summary>
        internal virtual void Op (float[] col1, decimal[] col2, char[] res, int count)
        { }
        /// <summary>
        /// Float and decimal inputs with a double result, using the same loop.
        /// </summary>
        void process(float[] col1, decimal[] col2, double[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and decimal into double.
        /// </summary>
        internal virtual void Op (float[] col1, decimal[] col2, double[] res, int count)
        { }
        /// <summary>
        /// Float and decimal inputs with a float result through the same chunked loop.
        /// </summary>
        void process(float[] col1, decimal[] col2, float[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and decimal into float.
        /// </summary>
        internal virtual void Op (float[] col1, decimal[] col2, float[] res, int count)
        { }
        /// <summary>
        /// Float and decimal inputs with a decimal result, read, computed and written per chunk.
        /// </summary>
        void process(float[] col1, decimal[] col2, decimal[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for float and decimal into decimal; without an override, process writes res
        /// unchanged.
        /// </summary>
        internal virtual void Op (float[] col1, decimal[] col2, decimal[] res, int count)
        {
        }
        /// <summary>
        /// Decimal and long inputs with a long result. The first buffer now holds decimals, but the
        /// offsets, read choice and chunking are the same.
        /// </summary>
        void process(decimal[] col1, long[] col2, long[] res)
        {
            bool filterExists = _filterOids != null;
            // Example: with no filter, StartPosition 10 and Length 90, a first column with Count
            // 100 gets offset 10, so the first chunk reads from 10.
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for decimal and long into long.
        /// </summary>
        internal virtual void Op (decimal[] col1, long[] col2, long[] res, int count)
        {
        }
        /// <summary>
        /// Decimal and long inputs with an int result through the same loop.
        /// </summary>
        void process(decimal[] col1, long[] col2, int[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                // The next pass starts where this chunk ended, so no result row is written twice.
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for decimal and long into int.
        /// </summary>
        internal virtual void Op (decimal[] col1, long[] col2, int[] res, int count)
        {
        }
        /// <summary>
        /// Decimal and long inputs with a short result, using the same chunked loop.
        /// </summary>
        void process(decimal[] col1, long[] col2, short[] res)
        {
            bool filterExists = _filterOids != null;
            long offset1 = (!filterExists && _columns[0].Count != _range.Length) ? _range.StartPosition : 0;
            long offset2 = (!filterExists && _columns[1].Count != _range.Length) ? _range.StartPosition : 0;
            bool filterCol1 = (!filterExists || _columns[0].Count == _filterOids.Count);
            bool filterCol2 = (!filterExists || _columns[1].Count == _filterOids.Count);
            long i = 0;
            while (i < _resLength && !_cancelled) {
                int count = (int)System.Math.Min(_resLength - i, 100000);
                if (filterCol1)
                {
                    _columns[0].ReadArray(i + offset1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }
                if (filterCol2)
                {
                    _columns[1].ReadArray(i + offset2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }
                
                Op(col1, col2, res, count);

                _resultColumn.WriteArray(i, res, count);
                i += count;
            }
        }

        /// <summary>
        /// Empty hook for decimal and long into short; an override supplies the element-wise result
        /// for the first count entries.
        /// </summary>
        internal virtual void Op (decimal[] col1, long[] col2, short[] res, int count)
        { }
        }
}
