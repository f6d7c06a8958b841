namespace C1.DataEngine
{
    using System;

    /// <summary>
    /// Applies a two-input calculation to _columns[0] and _columns[1] and writes the outcome to
    /// _resultColumn, one chunk at a time. Each Process overload covers one pairing of input and
    /// result element types and calls the Op overload with the same signature. All overloads follow
    /// identical steps, so a change to one usually has to be made in every one of them.
    /// </summary>
    internal partial class BinaryOperation : BaseOperation
    {
        /// <summary>
        /// Reads both inputs in chunks of up to 100000 rows, lets Op combine each chunk pair into
        /// res, and writes res to the result column at the same offset. With _resLength of 0 the
        /// loop never runs, so nothing is read or written. col1, col2 and res are reused on every
        /// pass, and only their first count entries take part.
        /// </summary>
        private void Process(char[] col1, byte[] col2, decimal[] res)
        {
            // A non-null _filterOids means only the filter-selected rows take part. Otherwise the
            // work covers _range.
            var useFilter = _filterOids != null;
            // A column whose Count equals the range length already holds only the range's rows, so
            // it is read from 0. A longer column is read from _range.StartPosition. Under a filter
            // the offset is always 0. Example: with StartPosition 500 and Length 1000, a 1000-row
            // column is read from i, and a 5000-row column from 500 + i.
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            // Worked out separately from the first column because the two inputs need not have the
            // same length. One may be sliced to the range while the other is not.
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            // Without a filter, reads are always positional. With a filter, a column whose Count
            // equals the number of selected rows is taken to hold only those rows, so it is read
            // in place from 0. Any other column is read through the row list. Example: with 300
            // selected rows, a 300-row column is read directly, and a 10000-row column is read
            // through _filterOids.
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            // Decided per column, so one input can be read in place while the other goes through
            // the row list. Both paths still line up entry by entry for each chunk.
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            // i counts result rows, not source rows. It is the position in the range or in the
            // filter list, and it is also where the chunk lands in the result column.
            for (var i = 0L; i < _resLength;)
            {
                // The chunk never exceeds 100000, so the cast to int cannot overflow even though
                // _resLength is a long. Example: _resLength 250000 gives passes of 100000, 100000
                // and 50000.
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    // The source position is the result position shifted by this column's start
                    // offset.
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    // Here i is an index into _filterOids, the i-th selected row, and not a row
                    // number in the column.
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
                }
                else
                {
                    _columns[1].ReadArray(_filterOids, i, col2, count);
                }

                // Both inputs must be fully read for this chunk before Op runs. Op has to fill all
                // count entries of res, because res still holds the previous chunk's values and
                // those would otherwise be written again.
                Op(col1, col2, res, count);
                // Written at i with no range offset, so the result column starts at 0 whatever
                // part of the source was read.
                _resultColumn.WriteArray(i, res, count);

                // Advancing by the actual chunk size makes the last, shorter chunk end exactly at
                // _resLength.
                i += count;
            }
        }

        /// <summary>
        /// Does nothing in this class and leaves res unchanged. A derived operation supplies the
        /// per-row calculation for char and byte inputs with a decimal result, over the first count
        /// entries.
        /// </summary>
#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, byte[] col2, decimal[] res, int count)
        { }
#endif
        /// <summary>
        /// Same chunked read, combine and write as the char/byte overload, for two char inputs with
        /// a long result.
        /// </summary>
        private void Process(char[] col1, char[] col2, long[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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
        /// Empty here. Overloads differ only in element types, so a derived class must override the
        /// one that matches the column types it is given.
        /// </summary>
#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, char[] col2, long[] res, int count)
        { }
#endif
        /// <summary>
        /// Two char inputs with an int result. Chunking, offsets and filter handling match the
        /// other overloads.
        /// </summary>
        private void Process(char[] col1, char[] col2, int[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, char[] col2, int[] res, int count)
        { }
#endif
        /// <summary>
        /// Two char inputs with a short result.
        /// </summary>
        private void Process(char[] col1, char[] col2, short[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, char[] col2, short[] res, int count)
        { }
#endif
        /// <summary>
        /// Two char inputs with an sbyte result.
        /// </summary>
        private void Process(char[] col1, char[] col2, sbyte[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, char[] col2, sbyte[] res, int count)
        { }
#endif
        /// <summary>
        /// Two char inputs with a byte result.
        /// </summary>
        private void Process(char[] col1, char[] col2, byte[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, char[] col2, byte[] res, int count)
        { }
#endif
        /// <summary>
        /// Two char inputs with a char result.
        /// </summary>
        private void Process(char[] col1, char[] col2, char[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, char[] col2, char[] res, int count)
        { }
#endif
        /// <summary>
        /// Two char inputs with a double result.
        /// </summary>
        private void Process(char[] col1, char[] col2, double[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, char[] col2, double[] res, int count)
        { }
#endif
        /// <summary>
        /// Two char inputs with a float result.
        /// </summary>
        private void Process(char[] col1, char[] col2, float[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, char[] col2, float[] res, int count)
        { }
#endif
        /// <summary>
        /// Two char inputs with a decimal result.
        /// </summary>
        private void Process(char[] col1, char[] col2, decimal[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, char[] col2, decimal[] res, int count)
        { }
#endif
        /// <summary>
        /// A char input paired with a double input and a long result. The two columns may still
        /// differ in length, so each keeps its own offset and read mode.
        /// </summary>
        private void Process(char[] col1, double[] col2, long[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, double[] col2, long[] res, int count)
        { }
#endif
        /// <summary>
        /// char and double inputs with an int result.
        /// </summary>
        private void Process(char[] col1, double[] col2, int[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, double[] col2, int[] res, int count)
        { }
#endif
        /// <summary>
        /// char and double inputs with a short result.
        /// </summary>
        private void Process(char[] col1, double[] col2, short[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, double[] col2, short[] res, int count)
        { }
#endif
        /// <summary>
        /// char and double inputs with an sbyte result.
        /// </summary>
        private void Process(char[] col1, double[] col2, sbyte[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, double[] col2, sbyte[] res, int count)
        { }
#endif
        /// <summary>
        /// char and double inputs with a byte result.
        /// </summary>
        private void Process(char[] col1, double[] col2, byte[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, double[] col2, byte[] res, int count)
        { }
#endif
        /// <summary>
        /// char and double inputs with a char result.
        /// </summary>
        private void Process(char[] col1, double[] col2, char[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, double[] col2, char[] res, int count)
        { }
#endif
        /// <summary>
        /// char and double inputs with a double result.
        /// </summary>
        private void Process(char[] col1, double[] col2, double[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, double[] col2, double[] res, int count)
        { }
#endif
        /// <summary>
        /// char and double inputs with a float result.
        /// </summary>
        private void Process(char[] col1, double[] col2, float[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, double[] col2, float[] res, int count)
        { }
#endif
        /// <summary>
        /// char and double inputs with a decimal result.
        /// </summary>
        private void Process(char[] col1, double[] col2, decimal[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, double[] col2, decimal[] res, int count)
        { }
#endif
        /// <summary>
        /// A char input paired with a float input and a long result. The steps are unchanged from
        /// the other overloads.
        /// </summary>
        private void Process(char[] col1, float[] col2, long[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, float[] col2, long[] res, int count)
        { }
#endif
        /// <summary>
        /// char and float inputs with an int result.
        /// </summary>
        private void Process(char[] col1, float[] col2, int[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, float[] col2, int[] res, int count)
        { }
#endif
        /// <summary>
        /// char and float inputs with a short result.
        /// </summary>
        private void Process(char[] col1, float[] col2, short[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, float[] col2, short[] res, int count)
        { }
#endif
        /// <summary>
        /// char and float inputs with an sbyte result.
        /// </summary>
        private void Process(char[] col1, float[] col2, sbyte[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, float[] col2, sbyte[] res, int count)
        { }
#endif
        /// <summary>
        /// char and float inputs with a byte result.
        /// </summary>
        private void Process(char[] col1, float[] col2, byte[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, float[] col2, byte[] res, int count)
        { }
#endif
        /// <summary>
        /// char and float inputs with a char result.
        /// </summary>
        private void Process(char[] col1, float[] col2, char[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, float[] col2, char[] res, int count)
        { }
#endif
        /// <summary>
        /// char and float inputs with a double result.
        /// </summary>
        private void Process(char[] col1, float[] col2, double[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, float[] col2, double[] res, int count)
        { }
#endif
        /// <summary>
        /// char and float inputs with a float result.
        /// </summary>
        private void Process(char[] col1, float[] col2, float[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, float[] col2, float[] res, int count)
        { }
#endif
        /// <summary>
        /// char and float inputs with a decimal result.
        /// </summary>
        private void Process(char[] col1, float[] col2, decimal[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, float[] col2, decimal[] res, int count)
        { }
#endif
        /// <summary>
        /// A char input paired with a decimal input and a long result.
        /// </summary>
        private void Process(char[] col1, decimal[] col2, long[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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

#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, decimal[] col2, long[] res, int count)
        { }
#endif
        /// <summary>
        /// char and decimal inputs with an int result.
        /// </summary>
        private void Process(char[] col1, decimal[] col2, int[] res)
        {
            var useFilter = _filterOids != null;
            var startPosition1 = useFilter || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
            var startPosition2 = useFilter || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;
            var directRead1 = !useFilter || _columns[0].Count == _filterOids.Count;
            var directRead2 = !useFilter || _columns[1].Count == _filterOids.Count;

            for (var i = 0L; i < _resLength;)
            {
                var count = (int)Math.Min(_resLength - i, 100000L);

                if (directRead1)
                {
                    _columns[0].ReadArray(i + startPosition1, col1, count);
                }
                else
                {
                    _columns[0].ReadArray(_filterOids, i, col1, count);
                }

                if (directRead2)
                {
                    _columns[1].ReadArray(i + startPosition2, col2, count);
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
        /// Empty like every Op here. Without an override, each chunk writes whatever res already
        /// held.
        /// </summary>
#if REPEATED_MEMBER
        internal virtual void Op(char[] col1, decimal[] col2, int[] res, int count)
        { }
#endif
    }
}
