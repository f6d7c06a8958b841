/*
 * Combines two source columns element by element into a result column. There is one overload for
 * each pairing of input and output array types: sbyte with float or decimal, and byte with long or
 * int. Each private process method walks the output in chunks of up to 100000 rows. For each chunk
 * it reads the same row positions from _columns[0] and _columns[1], either by position or through
 * _filterOids, passes the chunk to the matching Op overload, and writes the result buffer to
 * _resultColumn at the same offset. The Op overloads are virtual with empty bodies, so any
 * computation happens only in an override. The loops share _range, _filterOids, _resLength and
 * _cancelled with the rest of the class, and stop between chunks once _cancelled is set.
 */
using System;

namespace C1.DataEngine
{
    internal partial class BinaryOperation : BaseOperation
    {
        /// <summary>
        /// Per-chunk hook for sbyte and float inputs with an sbyte result. It works on the first
        /// count entries of each array. Its body is empty, so unless it is overridden, res keeps
        /// its prior contents.
        /// </summary>
        internal virtual void Op(sbyte[] col1, float[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Fills _resultColumn with byte results from an sbyte column and a float column. The three
        /// arrays are scratch buffers reused on every pass, so each must take delta elements, which
        /// can be up to 100000. Only the first delta entries carry data for the current chunk.
        /// </summary>
        private void process(sbyte[] col1, float[] col2, byte[] res)
        {
            // A non-null _filterOids means the rows to combine are picked by that oid list rather
            // than taken as one contiguous range.
            bool filter = _filterOids != null;
            // A column whose Count equals _range.Length already holds only the range, so reading
            // starts at 0; otherwise reads are offset by _range.StartPosition. For example, a
            // 1,000,000-row column with StartPosition 500 and Length 200 is read from row 500,
            // while a 200-row column is read from 0. Under a filter the offset is always 0.
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            // The second column gets its own offset decision, so the two inputs may start at
            // different positions and still line up row for row.
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            // Without a filter the column is read by position. With a filter, a column whose Count
            // equals the oid count is read by position from 0, as if it already held just the
            // filtered rows. Any other column is read through _filterOids.
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            // Made separately for the second column, so one input can go through the oid list
            // while the other is read directly.
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            // remain counts the rows already handled and is the offset for both reads and the
            // write. It only grows, by delta on each pass.
            long remain = 0;

            // With _resLength zero the loop never runs and nothing is written. _cancelled is
            // checked only between chunks, so a chunk already started is finished and written.
            // Chunks written before cancellation stay in _resultColumn.
            while (remain < _resLength && !_cancelled)
            {
                // Chunks are capped at 100000 rows: a _resLength of 250000 gives passes of 100000,
                // 100000 and 50000. The cast to int cannot overflow, because the value never
                // exceeds 100000.
                int delta = (int)Math.Min(_resLength - remain, 100000);

                // Direct reads start at remain plus the column offset. Filtered reads pass the oid
                // list together with remain, so both modes advance through the same chunk
                // position.
                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                // Both columns are read for the same delta rows before Op runs, so element i of
                // col1 and element i of col2 belong to the same result row.
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                // Op should use only the first delta entries. Entries past delta may still hold
                // values from an earlier, larger chunk.
                Op(col1, col2, res, delta);
                // Results are written at remain with no range offset, so _resultColumn is filled
                // densely from 0 up to _resLength - 1.
                _resultColumn.WriteArray(remain, res, delta);

                // Advancing by delta makes the next pass start right after this chunk. On the last
                // pass remain reaches _resLength, which ends the loop.
                remain += delta;
            }
        }

        /// <summary>
        /// Called once per chunk by the byte-result loop for sbyte and float inputs. The loop
        /// writes res[0..count) right after this returns, so whatever is left there becomes the
        /// stored result. The body here is empty.
        /// </summary>
        internal virtual void Op(sbyte[] col1, float[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Same chunked walk, producing char results from sbyte and float inputs. Offsets, filtered
        /// reads and cancellation behave as in the byte-result loop, with char buffers reused
        /// across passes.
        /// </summary>
        private void process(sbyte[] col1, float[] col2, char[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                // For a _resLength of 100001 this gives one full chunk of 100000 and a final chunk
                // of a single row.
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Char-result hook called per chunk. Any res entries it leaves untouched are written to
        /// _resultColumn as they are, and the base body touches none.
        /// </summary>
        internal virtual void Op(sbyte[] col1, float[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Produces double results from an sbyte column and a float column. The offset is chosen
        /// per column. With no filter, a first column holding exactly _range.Length rows is read
        /// from 0, while a longer second column is read from _range.StartPosition.
        /// </summary>
        private void process(sbyte[] col1, float[] col2, double[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Double-result hook for sbyte and float chunks. count is at most 100000 and equals the
        /// number of rows just read.
        /// </summary>
        internal virtual void Op(sbyte[] col1, float[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Float-result variant for sbyte and float inputs. If _cancelled is already set on entry,
        /// no chunk is read and _resultColumn is left untouched.
        /// </summary>
        private void process(sbyte[] col1, float[] col2, float[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                // delta is the smaller of the rows still to do and 100000. It is never zero inside
                // the loop, because the loop condition keeps _resLength - remain positive, so
                // every pass makes progress.
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Float-result hook. It receives buffers just filled for the first count rows of the
        /// chunk. The base version is empty.
        /// </summary>
        internal virtual void Op(sbyte[] col1, float[] col2, float[] res, int count)
        {
        }

        /// <summary>
        /// Decimal-result variant for sbyte and float inputs. With a filter active and the first
        /// column's Count equal to the oid count, that column is read by position starting at
        /// remain, because startPos1 is 0 under a filter.
        /// </summary>
        private void process(sbyte[] col1, float[] col2, decimal[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Decimal-result hook for sbyte and float chunks; empty in this class.
        /// </summary>
        internal virtual void Op(sbyte[] col1, float[] col2, decimal[] res, int count)
        {
        }
		
        /// <summary>
        /// Begins the overloads with sbyte and decimal inputs, here with long results. Each pass
        /// reads up to 100000 decimal values from _columns[1] into col2 before Op combines them
        /// with col1.
        /// </summary>
        private void process(sbyte[] col1, decimal[] col2, long[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Long-result hook for sbyte and decimal chunks. Whatever it writes to res[0..count) is
        /// stored at the chunk's offset.
        /// </summary>
        internal virtual void Op(sbyte[] col1, decimal[] col2, long[] res, int count)
        {
        }

        /// <summary>
        /// Int-result loop for sbyte and decimal inputs. Filtered reading is decided per column.
        /// For example, with 300 oids and a 300-row first column, col1 is read directly, while a
        /// larger second column goes through the oid list.
        /// </summary>
        private void process(sbyte[] col1, decimal[] col2, int[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Int-result hook for sbyte and decimal inputs. The empty body leaves res unchanged.
        /// </summary>
        internal virtual void Op(sbyte[] col1, decimal[] col2, int[] res, int count)
        {
        }

        /// <summary>
        /// Short-result loop for sbyte and decimal inputs. The write offset is remain alone, so
        /// even when reads start at _range.StartPosition, the first result lands at position 0.
        /// </summary>
        private void process(sbyte[] col1, decimal[] col2, short[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                // Trace with a _resLength of 120000: the first pass has delta 100000 at remain 0,
                // and the second has delta 20000 at remain 100000. remain then equals 120000 and
                // the loop stops.
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Short-result hook for sbyte and decimal chunks. count tells how many leading entries are
        /// valid.
        /// </summary>
        internal virtual void Op(sbyte[] col1, decimal[] col2, short[] res, int count)
        {
        }

        /// <summary>
        /// Sbyte-result loop for sbyte and decimal inputs. Each pass runs in a fixed order: read
        /// both columns, then Op, then WriteArray. This order means the written buffer always
        /// reflects the rows read in that same pass.
        /// </summary>
        private void process(sbyte[] col1, decimal[] col2, sbyte[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Sbyte-result hook for sbyte and decimal inputs; empty in the base class.
        /// </summary>
        internal virtual void Op(sbyte[] col1, decimal[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Byte-result loop for sbyte and decimal inputs. Cancellation is polled once per pass, so
        /// up to one 100000-row chunk of work can follow a cancel request before the loop exits.
        /// </summary>
        private void process(sbyte[] col1, decimal[] col2, byte[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Byte-result hook for sbyte and decimal chunks. It leaves res as it is unless overridden.
        /// </summary>
        internal virtual void Op(sbyte[] col1, decimal[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Char-result loop for sbyte and decimal inputs. Only the last chunk can be shorter than
        /// 100000, and on every pass ReadArray, Op and WriteArray all receive the same delta.
        /// </summary>
        private void process(sbyte[] col1, decimal[] col2, char[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Char-result hook for sbyte and decimal chunks. count matches the delta of the current
        /// pass.
        /// </summary>
        internal virtual void Op(sbyte[] col1, decimal[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Double-result loop for sbyte and decimal inputs. When there is no filter and both
        /// columns hold more rows than the range, both reads begin at remain plus
        /// _range.StartPosition. For example, with StartPosition 1000 the second pass reads from
        /// row 101000.
        /// </summary>
        private void process(sbyte[] col1, decimal[] col2, double[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Double-result hook for sbyte and decimal inputs, with an empty body.
        /// </summary>
        internal virtual void Op(sbyte[] col1, decimal[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Float-result loop for sbyte and decimal inputs. Offsets and read modes are fixed once
        /// before the loop, so a column Count that changes during the walk does not move where
        /// reads start.
        /// </summary>
        private void process(sbyte[] col1, decimal[] col2, float[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Float-result hook for sbyte and decimal chunks. count is always between 1 and 100000.
        /// </summary>
        internal virtual void Op(sbyte[] col1, decimal[] col2, float[] res, int count)
        {
        }

        /// <summary>
        /// Decimal-result loop for sbyte and decimal inputs. Both inputs are read at identical
        /// positions on each pass, which keeps the rows aligned for Op.
        /// </summary>
        private void process(sbyte[] col1, decimal[] col2, decimal[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Decimal-result hook for sbyte and decimal chunks. The base version does nothing with
        /// res.
        /// </summary>
        internal virtual void Op(sbyte[] col1, decimal[] col2, decimal[] res, int count)
        {
        }
		
        /// <summary>
        /// First of the byte-column overloads, combining a byte column with a long column into long
        /// results. The control flow matches the sbyte loops. Only the buffer element types differ,
        /// and those types select this overload and its Op.
        /// </summary>
        private void process(byte[] col1, long[] col2, long[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                // remain is a long and is compared with _resLength before any narrowing, so result
                // lengths beyond int range keep working. Only the per-pass count is cast to int.
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Long-result hook for byte and long inputs. res goes to _resultColumn right after this
        /// returns.
        /// </summary>
        internal virtual void Op(byte[] col1, long[] col2, long[] res, int count)
        {
        }
		
        /// <summary>
        /// Int-result loop for byte and long inputs. With no filter and a first column of exactly
        /// _range.Length rows, fullReadRange1 is true and startPos1 is 0, so that column is read
        /// starting at remain.
        /// </summary>
        private void process(byte[] col1, long[] col2, int[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Int-result hook for byte and long chunks; its body is empty.
        /// </summary>
        internal virtual void Op(byte[] col1, long[] col2, int[] res, int count)
        {
        }
		
        /// <summary>
        /// Short-result loop for byte and long inputs. When a filter is present, a column whose
        /// Count differs from _filterOids.Count is read through the oid list on every pass.
        /// </summary>
        private void process(byte[] col1, long[] col2, short[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Short-result hook for byte and long inputs. It receives count aligned rows in col1 and
        /// col2.
        /// </summary>
        internal virtual void Op(byte[] col1, long[] col2, short[] res, int count)
        {
        }

        /// <summary>
        /// Sbyte-result loop for byte and long inputs. A _resLength of 7 makes a single pass of 7
        /// rows, after which remain equals _resLength.
        /// </summary>
        private void process(byte[] col1, long[] col2, sbyte[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }
        
        /// <summary>
        /// Sbyte-result hook for byte and long chunks; empty here.
        /// </summary>
        internal virtual void Op(byte[] col1, long[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Byte-result loop for byte and long inputs. The same col1, col2 and res arrays are
        /// refilled on each pass rather than allocated per chunk.
        /// </summary>
        private void process(byte[] col1, long[] col2, byte[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Byte-result hook for byte and long chunks. Entries from count onward are not written
        /// out.
        /// </summary>
        internal virtual void Op(byte[] col1, long[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Char-result loop for byte and long inputs. The first column may be read by position
        /// while the second is read through _filterOids, depending on each column's Count.
        /// </summary>
        private void process(byte[] col1, long[] col2, char[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Char-result hook for byte and long inputs, left empty in the base class.
        /// </summary>
        internal virtual void Op(byte[] col1, long[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Double-result loop for byte and long inputs. A cancel observed after the second of three
        /// chunks leaves rows 0 through 199999 written and the rest unwritten.
        /// </summary>
        private void process(byte[] col1, long[] col2, double[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Double-result hook for byte and long chunks. The first count entries of res are what
        /// gets stored.
        /// </summary>
        internal virtual void Op(byte[] col1, long[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Float-result loop for byte and long inputs. startPos values are 0 whenever a filter
        /// exists, so filtered direct reads begin at remain itself.
        /// </summary>
        private void process(byte[] col1, long[] col2, float[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Float-result hook for byte and long inputs; does nothing in this class.
        /// </summary>
        internal virtual void Op(byte[] col1, long[] col2, float[] res, int count)
        {
        }

        /// <summary>
        /// Decimal-result loop for byte and long inputs, the last of that input pairing. Reads, Op
        /// and write follow the same chunk order as the other loops.
        /// </summary>
        private void process(byte[] col1, long[] col2, decimal[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Decimal-result hook for byte and long chunks. count never exceeds the 100000-row chunk
        /// cap.
        /// </summary>
        internal virtual void Op(byte[] col1, long[] col2, decimal[] res, int count)
        {
        }

        /// <summary>
        /// Begins the overloads with byte and int inputs, here producing long results. Each pass
        /// fills col2 with up to 100000 int values from _columns[1].
        /// </summary>
        private void process(byte[] col1, int[] col2, long[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Long-result hook for byte and int chunks, with an empty body.
        /// </summary>
        internal virtual void Op(byte[] col1, int[] col2, long[] res, int count)
        {
        }
		
        /// <summary>
        /// Int-result loop for byte and int inputs. A column of exactly _range.Length rows is read
        /// from position remain, while a longer column is read from remain plus
        /// _range.StartPosition.
        /// </summary>
        private void process(byte[] col1, int[] col2, int[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Int-result hook for byte and int inputs. Its output is written at the same offset the
        /// inputs were read for.
        /// </summary>
        internal virtual void Op(byte[] col1, int[] col2, int[] res, int count)
        {
        }
		
        /// <summary>
        /// Short-result loop for byte and int inputs. The loop ends either when remain reaches
        /// _resLength or when _cancelled is seen at the top of a pass.
        /// </summary>
        private void process(byte[] col1, int[] col2, short[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Short-result hook for byte and int chunks; empty in the base class.
        /// </summary>
        internal virtual void Op(byte[] col1, int[] col2, short[] res, int count)
        {
        }

        /// <summary>
        /// Sbyte-result loop for byte and int inputs. For a _resLength of 300000 it makes exactly
        /// three full passes of 100000.
        /// </summary>
        private void process(byte[] col1, int[] col2, sbyte[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }
        
        /// <summary>
        /// Sbyte-result hook for byte and int chunks. Only res[0..count) is written out.
        /// </summary>
        internal virtual void Op(byte[] col1, int[] col2, sbyte[] res, int count)
        {
        }

        /// <summary>
        /// Byte-result loop for byte and int inputs. Writing uses remain without startPos, so the
        /// result positions are independent of where the inputs were read.
        /// </summary>
        private void process(byte[] col1, int[] col2, byte[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Byte-result hook for byte and int inputs; the body does nothing.
        /// </summary>
        internal virtual void Op(byte[] col1, int[] col2, byte[] res, int count)
        {
        }

        /// <summary>
        /// Char-result loop for byte and int inputs. The oid-based read is used only when a filter
        /// exists and the column's Count differs from the oid count.
        /// </summary>
        private void process(byte[] col1, int[] col2, char[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Char-result hook for byte and int chunks. count equals the number of rows just read into
        /// col1 and col2.
        /// </summary>
        internal virtual void Op(byte[] col1, int[] col2, char[] res, int count)
        {
        }

        /// <summary>
        /// Double-result loop for byte and int inputs. Each of the two columns keeps its own read
        /// mode and offset for the whole walk.
        /// </summary>
        private void process(byte[] col1, int[] col2, double[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Double-result hook for byte and int inputs, empty here.
        /// </summary>
        internal virtual void Op(byte[] col1, int[] col2, double[] res, int count)
        {
        }

        /// <summary>
        /// Float-result loop for byte and int inputs. With _resLength zero it returns without
        /// reading or writing anything.
        /// </summary>
        private void process(byte[] col1, int[] col2, float[] res)
        {
            bool filter = _filterOids != null;
            long startPos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
            long startPos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;
            bool fullReadRange1 = !filter || _columns[0].Count == _filterOids.Count;
            bool fullReadRange2 = !filter || _columns[1].Count == _filterOids.Count;

            long remain = 0;

            while (remain < _resLength && !_cancelled)
            {
                // As in the other loops, the remaining count 100000 or below becomes the final
                // chunk size unchanged.
                int delta = (int)Math.Min(_resLength - remain, 100000);

                if (fullReadRange1)
                    _columns[0].ReadArray(remain + startPos1, col1, delta);
                else
                    _columns[0].ReadArray(_filterOids, remain, col1, delta);
                if (fullReadRange2)
                    _columns[1].ReadArray(remain + startPos2, col2, delta);
                else
                    _columns[1].ReadArray(_filterOids, remain, col2, delta);

                Op(col1, col2, res, delta);
                _resultColumn.WriteArray(remain, res, delta);

                remain += delta;
            }
        }

        /// <summary>
        /// Float-result hook for byte and int chunks. Unless it is overridden, res is passed to
        /// WriteArray as it was.
        /// </summary>
        internal virtual void Op(byte[] col1, int[] col2, float[] res, int count)
        {
        }
    }
}
