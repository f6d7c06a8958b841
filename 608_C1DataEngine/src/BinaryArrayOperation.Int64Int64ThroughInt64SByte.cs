/*
 * Runs element-wise binary operations over two source columns, producing a result column of one of
 * several numeric or char types. The first column is always long-typed, and the second is long,
 * int, short or sbyte. Each Combine method walks this.Count rows in chunks of at most 100000 and
 * fills the caller-supplied buffers x1 and x2 from SourceColumns[0] and SourceColumns[1]. It then
 * hands them to its matching virtual Kernel method and writes the result buffer to ResultColumn at
 * the same logical row index. Every Combine method uses the same reading rules, driven by
 * _filteringBy, Rows.StartPosition and Rows.Length, and checks Canceled before each chunk. The
 * Kernel methods have empty bodies here, so the per-element computation comes from an override.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace C1.DataEngine
{
    internal partial class BinaryArrayOperation : OperationBase
    {
        #region first two arrays: long[],long[]; the third array: Long[]
        /// <summary>
        /// Processes this.Count rows in chunks and reuses the same three buffers for every chunk,
        /// so each must hold at least min(this.Count, 100000) elements. A buffer shorter than a
        /// full chunk cannot receive length values. The buffers belong to the caller and are
        /// overwritten chunk after chunk, so after return they hold only the data of the last chunk
        /// processed.
        /// </summary>
        private void CombineLongLongToLong(long[] x1, long[] x2, long[] result)
        {
            // A non-null _filteringBy means only a subset of rows takes part. This one flag
            // switches both the start offsets and the choice of ReadArray overload below.
            var filteringBySimpleHashSet = this._filteringBy != null;
            // Start offset into the first column. It stays 0 when filtering is active or when the
            // column holds exactly Rows.Length values, because then it already lines up with the
            // row range. Otherwise reads begin at Rows.StartPosition. Example: StartPosition 500,
            // Length 1000 and a column Count of 5000 give start1 = 500, so the first chunk reads
            // from position 500.
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // The second column's offset follows the same rule but is computed independently. One
            // column may therefore be read from 0 while the other is shifted, as when only one of
            // them already matches the row range in length.
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // True selects plain positional reading for the first column. That happens when there
            // is no filter, or when the column's Count equals the filter's Count, meaning it
            // already holds exactly the filtered values. In that case start1 is 0, so row index
            // and position coincide. Otherwise the filter-aware ReadArray overload is used.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            // The negated flag is tested first, so the short-circuit keeps _filteringBy.Count from
            // being read while _filteringBy is null.
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            // count is both the number of rows already produced and the write position in
            // ResultColumn. Canceled is checked only between chunks, so a chunk that has started
            // always reaches its write, and later chunks are simply skipped. A Count of 0 or less
            // never enters the body, so nothing is written.
            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // The chunk is the remaining row count capped at 100000, so the cast to int cannot
                // overflow. Example: Count 250000 gives chunks of 100000, 100000 and 50000, read
                // at count 0, 100000 and 200000.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    // Positional read of length values starting at count + start1. With start1 =
                    // 500, the second chunk (count 100000) covers positions 100500 through 200499.
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    // Filter-aware read: passes the filter set together with the logical row index
                    // count. No start offset is added, since start1 is always 0 whenever a filter
                    // exists.
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                // Each column is tested separately because the two columns may differ in length,
                // so one can be read positionally while the other goes through the filter.
                if (sameCount2)
                {
                    // Uses start2, not start1, so the second column keeps its own alignment even
                    // when the two columns differ in length.
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    // Same filter-aware overload as for the first column, indexed by the same
                    // logical count, so x1[i] and x2[i] always refer to the same row.
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongLongToLong(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // Advancing only after the write keeps the output contiguous. Results are written
                // at count with no start offset, so ResultColumn is filled from 0 regardless of
                // where the inputs were read.
                count += length;
            }
        }
        /// <summary>
        /// Called once per chunk after both input buffers are filled. Only the first length
        /// elements of x1, x2 and result belong to the current chunk; entries past length still
        /// hold data from an earlier, longer chunk. This body is empty, so without an override the
        /// result buffer is written out unchanged.
        /// </summary>
        internal virtual void KernelLongLongToLong(long[] x1, long[] x2, long[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],long[]; the third array: Int[]
        /// <summary>
        /// Runs the same read, kernel and write cycle as CombineLongLongToLong, with an int[]
        /// result buffer. Only the result element type and the kernel called differ.
        /// </summary>
        private void CombineLongLongToInt(long[] x1, long[] x2, int[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            // When a filter is set, the offset is forced to 0 even if the column is longer than
            // Rows.Length. Rows are then located either through the filter or by a column that
            // already matches the filter's size.
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // If the filter's Count differs from the column's Count, the column holds unfiltered
            // data and must be read through the filter, not by position.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            // Each pass advances count by exactly length, so count never passes this.Count and the
            // loop ends with count equal to this.Count unless it was canceled.
            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: a Count of exactly 100000 yields a single chunk of 100000, after which
                // count equals Count and the loop exits.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    // When neither a filter nor a range mismatch applies, start1 is 0 and this
                    // simply reads rows count to count + length - 1.
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongLongToInt(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // The write of this chunk has already happened at the old count. Moving count
                // afterwards sets the next chunk's read and write positions together.
                count += length;
            }
        }
        /// <summary>
        /// Each result must fit an int, from -2147483648 to 2147483647. A long does not convert to
        /// int implicitly, so an override needs an explicit cast, and an unchecked cast wraps
        /// out-of-range values.
        /// </summary>
        internal virtual void KernelLongLongToInt(long[] x1, long[] x2, int[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],long[]; the third array: Short[]
        /// <summary>
        /// Same chunked cycle as the methods above, with a short[] result buffer; both inputs are
        /// long.
        /// </summary>
        private void CombineLongLongToShort(long[] x1, long[] x2, short[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            // Offset rule for the first column, identical to the other Combine methods: 0 under a
            // filter or an exact range match, otherwise Rows.StartPosition.
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            // Because each flag depends only on its own column's Count, a filtered operation may
            // read the first column positionally and the second through the filter, or the
            // reverse.
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: Count 100001 gives a chunk of 100000 followed by a chunk of 1. In the
                // second chunk only index 0 of each buffer is fresh.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongLongToShort(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // The loop advances by rows actually handled, so the last, shorter chunk leaves
                // count exactly at this.Count.
                count += length;
            }
        }
        /// <summary>
        /// The result elements are short, ranging from -32768 to 32767. Storing a long there takes
        /// an explicit cast, which in an unchecked context keeps only the low 16 bits.
        /// </summary>
        internal virtual void KernelLongLongToShort(long[] x1, long[] x2, short[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],long[]; the third array: Sbyte[]
        /// <summary>
        /// Same chunked cycle with an sbyte[] result buffer; it follows the same offset and filter
        /// rules as CombineLongLongToLong.
        /// </summary>
        private void CombineLongLongToSByte(long[] x1, long[] x2, sbyte[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // The filter path and the positional path index differently. Positional reads use
            // count + start1, while the filter path passes count as a logical index into the
            // filtered rows.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            // Example: if Canceled turns true while the second of three chunks is being handled,
            // that chunk is still written and the third is never read.
            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // The cap of 100000 bounds the work between cancel checks as well as the buffer
                // size the caller must provide.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongLongToSByte(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                count += length;
            }
        }
        /// <summary>
        /// sbyte holds only -128 to 127, so an override must narrow each long result explicitly.
        /// Any wider value wraps in an unchecked context or throws in a checked one.
        /// </summary>
        internal virtual void KernelLongLongToSByte(long[] x1, long[] x2, sbyte[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],long[]; the third array: Byte[]
        /// <summary>
        /// Same chunked cycle with a byte[] result buffer and two long inputs.
        /// </summary>
        private void CombineLongLongToByte(long[] x1, long[] x2, byte[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // As in every Combine method here, this is true whenever there is no filter at all.
            // The filter-aware read is used only for a filtered operation whose column is not
            // already cut to the filter's size.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            // The loop bound is this.Count, the number of output rows, not either column's Count.
            // A longer column is read only as far as this.Count rows require.
            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongLongToByte(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // Advancing here after the write keeps the next chunk's reads and its output
                // position aligned.
                count += length;
            }
        }
        /// <summary>
        /// byte is unsigned, from 0 to 255, so negative long values cannot be stored without an
        /// explicit conversion. Narrowing keeps only the low 8 bits when unchecked.
        /// </summary>
        internal virtual void KernelLongLongToByte(long[] x1, long[] x2, byte[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],long[]; the third array: Char[]
        /// <summary>
        /// Same chunked cycle, but the result buffer holds char values, so ResultColumn receives
        /// characters, not numbers.
        /// </summary>
        private void CombineLongLongToChar(long[] x1, long[] x2, char[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // The comparison uses the column's own Count against the filter's Count, not
            // Rows.Length; a column already trimmed to the filter is read by position from 0.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: with Count 30, a single chunk of 30 is processed, and only x1[0..29],
                // x2[0..29] and result[0..29] are used.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongLongToChar(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // count after the final pass equals this.Count, which ends the loop without
                // another cancel check.
                count += length;
            }
        }
        /// <summary>
        /// char is an unsigned 16-bit value from 0 to 65535. Producing it from a long needs an
        /// explicit cast, and negative inputs wrap to large code units in an unchecked context.
        /// </summary>
        internal virtual void KernelLongLongToChar(long[] x1, long[] x2, char[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],long[]; the third array: Double[]
        /// <summary>
        /// Same chunked cycle with a double[] result buffer.
        /// </summary>
        private void CombineLongLongToDouble(long[] x1, long[] x2, double[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            // A first column longer than the row range is read from Rows.StartPosition only when
            // no filter is set. Under a filter the start is 0 whatever the column's length.
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            // Rows written before a cancellation stay in ResultColumn; later rows are left as they
            // were.
            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongLongToDouble(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // The output index advances in step with the input index, so row count of the
                // inputs always lands at row count of the result.
                count += length;
            }
        }
        /// <summary>
        /// Long converts to double implicitly, but double represents integers exactly only up to
        /// 2^53. For example, 9007199254740993 becomes 9007199254740992 when converted.
        /// </summary>
        internal virtual void KernelLongLongToDouble(long[] x1, long[] x2, double[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],long[]; the third array: Single[]
        /// <summary>
        /// Same chunked cycle with a float[] result buffer.
        /// </summary>
        private void CombineLongLongToFloat(long[] x1, long[] x2, float[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // If this is false, the first column is read through the filter and start1 plays no
            // part.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // The Math.Min is done in long arithmetic before the cast, so even a Count far
                // above int.MaxValue yields a valid chunk length.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongLongToFloat(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // count stays a long, so the total row count may exceed int.MaxValue even though
                // each chunk fits an int.
                count += length;
            }
        }
        /// <summary>
        /// Long converts to float implicitly, but float represents integers exactly only up to
        /// 2^24. For example, 16777217 becomes 16777216, so large long inputs lose precision in the
        /// result.
        /// </summary>
        internal virtual void KernelLongLongToFloat(long[] x1, long[] x2, float[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],long[]; the third array: Decimal[]
        /// <summary>
        /// Same chunked cycle with a decimal[] result buffer.
        /// </summary>
        private void CombineLongLongToDecimal(long[] x1, long[] x2, decimal[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // The first column is still addressed through the filter whenever its Count differs
            // from the filter's Count.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Decimal values are larger than the primitive types, so a full 100000-element
                // result buffer needs more memory here than in the other variants.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongLongToDecimal(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // Every chunk's result is written before count moves, so a cancellation never
                // leaves a gap inside the written range.
                count += length;
            }
        }
        /// <summary>
        /// Every long converts to decimal implicitly and exactly, so the inputs themselves lose
        /// nothing. Decimal arithmetic in an override throws OverflowException rather than
        /// wrapping.
        /// </summary>
        internal virtual void KernelLongLongToDecimal(long[] x1, long[] x2, decimal[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],int[]; the third array: Long[]
        /// <summary>
        /// First of the variants whose second input is an int[] buffer. The reading, chunking and
        /// writing follow CombineLongLongToLong; only the buffer types differ.
        /// </summary>
        private void CombineLongIntToLong(long[] x1, int[] x2, long[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            // The offset for the long column is decided on its own Count. The int column's Count
            // may differ, and so may its offset.
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            // Compares the int column's Count with the filter's Count, independently of the long
            // column.
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // The same 100000 cap applies to both buffers, even though the int buffer uses
                // half the memory per element of the long one.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    // The int column uses start2, its own offset, so the two inputs stay aligned
                    // by row even when they start at different physical positions.
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongIntToLong(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // Each chunk's writes advance the output by length rows, keeping the int and long
                // inputs in lockstep.
                count += length;
            }
        }
        /// <summary>
        /// int converts implicitly to long, so an override can combine x1[i] and x2[i] as longs and
        /// store the result without a cast.
        /// </summary>
        internal virtual void KernelLongIntToLong(long[] x1, int[] x2, long[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],int[]; the third array: Int[]
        /// <summary>
        /// Same chunked cycle with a long and an int input and an int[] result buffer.
        /// </summary>
        private void CombineLongIntToInt(long[] x1, int[] x2, int[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // True for the first column also when a filter exists but the column already holds
            // exactly the filtered rows.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: Count 200000 gives exactly two full chunks, at count 0 and 100000.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongIntToInt(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // No bytes or elements are skipped between chunks; the next read begins where this
                // one ended.
                count += length;
            }
        }
        /// <summary>
        /// The int input fits the result directly, but any value derived from the long input needs
        /// an explicit cast to int.
        /// </summary>
        internal virtual void KernelLongIntToInt(long[] x1, int[] x2, int[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],int[]; the third array: Short[]
        /// <summary>
        /// Same chunked cycle with a long input, an int input and a short[] result buffer.
        /// </summary>
        private void CombineLongIntToShort(long[] x1, int[] x2, short[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // When there is no filter this is true regardless of the column's Count, and start1
            // then chooses between 0 and Rows.StartPosition.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: Count 5 makes one chunk of 5, so even a small operation passes through
                // one ReadArray per column and one write.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongIntToShort(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // count is shared by the two reads and the write, which is what keeps the three
                // columns row-aligned.
                count += length;
            }
        }
        /// <summary>
        /// short is narrower than both inputs, so an override must cast explicitly from either int
        /// or long to produce each element.
        /// </summary>
        internal virtual void KernelLongIntToShort(long[] x1, int[] x2, short[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],int[]; the third array: Sbyte[]
        /// <summary>
        /// Same chunked cycle with long and int inputs and an sbyte[] result buffer.
        /// </summary>
        private void CombineLongIntToSByte(long[] x1, int[] x2, sbyte[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // Under a filter, a first column already matching the filter's Count is read
            // positionally from 0; otherwise it is read through the filter.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: Count 100000 plus one more row gives a trailing chunk of length 1; the
                // kernel must then ignore the rest of the buffers.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongIntToSByte(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // The loop leaves count equal to this.Count after the last chunk, or at a chunk
                // boundary if Canceled stopped it.
                count += length;
            }
        }
        /// <summary>
        /// The result range is -128 to 127, much narrower than either input type, so an explicit
        /// narrowing cast is needed for each element.
        /// </summary>
        internal virtual void KernelLongIntToSByte(long[] x1, int[] x2, sbyte[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],int[]; the third array: Byte[]
        /// <summary>
        /// Same chunked cycle with long and int inputs and a byte[] result buffer.
        /// </summary>
        private void CombineLongIntToByte(long[] x1, int[] x2, byte[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // Only the Count comparison decides between the two read paths; the column's values
            // play no part.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: Count 150000 gives chunks of 100000 and 50000; in the second chunk
                // indexes 50000 to 99999 are stale and must not be used.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongIntToByte(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // Advancing after the write means the write position for a chunk is always the row
                // index of its first input element.
                count += length;
            }
        }
        /// <summary>
        /// byte is unsigned, 0 to 255, so negative int or long inputs need an explicit conversion,
        /// which wraps when unchecked.
        /// </summary>
        internal virtual void KernelLongIntToByte(long[] x1, int[] x2, byte[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],int[]; the third array: Char[]
        /// <summary>
        /// Same chunked cycle with long and int inputs and a char[] result buffer.
        /// </summary>
        private void CombineLongIntToChar(long[] x1, int[] x2, char[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // With no filter this is true, and reads use the offset start1 computed above.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Rows are handled in the order of count only, so any per-row state an override
                // keeps sees rows in ascending order.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongIntToChar(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // count advances by rows produced, not rows read, so a filter-aware read still
                // advances one output row per input row.
                count += length;
            }
        }
        /// <summary>
        /// Both int and long need an explicit cast to char, whose range is 0 to 65535.
        /// </summary>
        internal virtual void KernelLongIntToChar(long[] x1, int[] x2, char[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],int[]; the third array: Double[]
        /// <summary>
        /// Same chunked cycle with long and int inputs and a double[] result buffer.
        /// </summary>
        private void CombineLongIntToDouble(long[] x1, int[] x2, double[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // The flag for the long column, decided separately from sameCount2 for the int column.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: Count 300000 needs three full chunks, and each reads 100000 longs and
                // 100000 ints.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongIntToDouble(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // The three arrays are refilled on the next pass, so a value the kernel left in
                // result is overwritten before it can be written twice.
                count += length;
            }
        }
        /// <summary>
        /// int converts to double exactly; long converts exactly only up to 2^53 in magnitude, so
        /// precision can be lost on very large first-column values.
        /// </summary>
        internal virtual void KernelLongIntToDouble(long[] x1, int[] x2, double[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],int[]; the third array: Single[]
        /// <summary>
        /// Same chunked cycle with long and int inputs and a float[] result buffer.
        /// </summary>
        private void CombineLongIntToFloat(long[] x1, int[] x2, float[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // When the filter exists and the first column's Count equals its Count, start1 is
            // already 0, so this positional path reads from row 0.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Each chunk costs one read per column and one write, whatever its length.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongIntToFloat(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // The next iteration re-checks Canceled before reading, so a cancel request is
                // honored at this boundary.
                count += length;
            }
        }
        /// <summary>
        /// float holds integers exactly only up to 2^24, so both int and long inputs above 16777216
        /// in magnitude may be rounded. For example, 16777217 becomes 16777216.
        /// </summary>
        internal virtual void KernelLongIntToFloat(long[] x1, int[] x2, float[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],int[]; the third array: Decimal[]
        /// <summary>
        /// Same chunked cycle with long and int inputs and a decimal[] result buffer.
        /// </summary>
        private void CombineLongIntToDecimal(long[] x1, int[] x2, decimal[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // A mismatch between the first column's Count and the filter's Count sends the long
            // column through the filter-aware read.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: Count 1 processes a single row and writes result[0] at position 0.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongIntToDecimal(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // After the final chunk count equals this.Count, so the loop ends without another
                // read.
                count += length;
            }
        }
        /// <summary>
        /// int and long both convert to decimal implicitly and exactly, so no input value is
        /// rounded before the kernel computes.
        /// </summary>
        internal virtual void KernelLongIntToDecimal(long[] x1, int[] x2, decimal[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],short[]; the third array: Long[]
        /// <summary>
        /// First of the variants whose second input is a short[] buffer. The cycle matches
        /// CombineLongLongToLong except for the buffer types.
        /// </summary>
        private void CombineLongShortToLong(long[] x1, short[] x2, long[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            // The long column's offset is chosen from its own Count and Rows.Length only.
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            // The short column may be trimmed differently from the long column, so its read path
            // is chosen on its own.
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: Count 120000 gives chunks of 100000 and 20000, so the short buffer must
                // hold at least 100000 elements.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    // Positional read of short values from count + start2, aligned by row index
                    // with the long values read for the same chunk.
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongShortToLong(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // The output stays contiguous from 0 even when both inputs were read from
                // Rows.StartPosition.
                count += length;
            }
        }
        /// <summary>
        /// short converts implicitly to long, so an override can combine both inputs as long
        /// without a cast.
        /// </summary>
        internal virtual void KernelLongShortToLong(long[] x1, short[] x2, long[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],short[]; the third array: Int[]
        /// <summary>
        /// Same chunked cycle with long and short inputs and an int[] result buffer.
        /// </summary>
        private void CombineLongShortToInt(long[] x1, short[] x2, int[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // True when there is no filter or when the long column already holds exactly the
            // filtered rows.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: Count 99999 is below the cap, so one chunk of 99999 handles every row.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongShortToInt(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // count reaches this.Count after the last chunk; there is no separate completion
                // step here.
                count += length;
            }
        }
        /// <summary>
        /// short fits an int implicitly, but any value derived from the long input needs an
        /// explicit cast to int.
        /// </summary>
        internal virtual void KernelLongShortToInt(long[] x1, short[] x2, int[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],short[]; the third array: Short[]
        /// <summary>
        /// Same chunked cycle with long and short inputs and a short[] result buffer.
        /// </summary>
        private void CombineLongShortToShort(long[] x1, short[] x2, short[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // A column with as many entries as the filter is read by plain position from 0.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: Count 210000 gives chunks of 100000, 100000 and 10000.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongShortToShort(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // The write and the two reads for a chunk all use the count value from before this
                // increment.
                count += length;
            }
        }
        /// <summary>
        /// The short input fits the result directly, but a value derived from the long input, or
        /// from arithmetic on shorts (which C# performs as int), needs an explicit cast back to
        /// short.
        /// </summary>
        internal virtual void KernelLongShortToShort(long[] x1, short[] x2, short[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],short[]; the third array: Sbyte[]
        /// <summary>
        /// Same chunked cycle with long and short inputs and an sbyte[] result buffer.
        /// </summary>
        private void CombineLongShortToSByte(long[] x1, short[] x2, sbyte[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // For the long column, a mismatch between its Count and the filter's Count forces the
            // filter-aware read.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: Count 100000 gives one chunk, and the loop ends after it with count
                // 100000.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongShortToSByte(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // Rows already written remain valid if a later check of Canceled stops the loop.
                count += length;
            }
        }
        /// <summary>
        /// sbyte, -128 to 127, is narrower than both long and short, so each result needs an
        /// explicit narrowing cast.
        /// </summary>
        internal virtual void KernelLongShortToSByte(long[] x1, short[] x2, sbyte[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],short[]; the third array: Byte[]
        /// <summary>
        /// Same chunked cycle with long and short inputs and a byte[] result buffer.
        /// </summary>
        private void CombineLongShortToByte(long[] x1, short[] x2, byte[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // Decided once before the loop, so the read path stays fixed for every chunk of this
            // run.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: Count 100002 gives a full chunk and then a chunk of 2, in which only
                // the first two buffer entries are current.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongShortToByte(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // Moving count by length keeps the output in step with the inputs across chunks of
                // different sizes.
                count += length;
            }
        }
        /// <summary>
        /// byte cannot hold negative values, so negative short or long inputs need an explicit
        /// conversion, which wraps when unchecked.
        /// </summary>
        internal virtual void KernelLongShortToByte(long[] x1, short[] x2, byte[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],short[]; the third array: Char[]
        /// <summary>
        /// Same chunked cycle with long and short inputs and a char[] result buffer.
        /// </summary>
        private void CombineLongShortToChar(long[] x1, short[] x2, char[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // Like the other Combine methods, positional reading is used whenever there is no
            // filter.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: Count 0 skips the body, so neither input column is read and
                // ResultColumn is not written.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongShortToChar(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // The result column receives exactly this.Count chars when the loop completes
                // without cancellation.
                count += length;
            }
        }
        /// <summary>
        /// Neither short nor long converts to char implicitly, so an explicit cast is needed, and
        /// negative shorts map to code units above 32767 when unchecked.
        /// </summary>
        internal virtual void KernelLongShortToChar(long[] x1, short[] x2, char[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],short[]; the third array: Double[]
        /// <summary>
        /// Same chunked cycle with long and short inputs and a double[] result buffer.
        /// </summary>
        private void CombineLongShortToDouble(long[] x1, short[] x2, double[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // The first column's read path is independent of the short column's, so the two may
            // use different ReadArray overloads in the same chunk.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: Count 400000 needs four full chunks and therefore four cancel checks
                // that can stop the run.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongShortToDouble(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // After each write the next read continues at the following row, so no row is
                // processed twice.
                count += length;
            }
        }
        /// <summary>
        /// short converts to double exactly, and long exactly only up to 2^53 in magnitude, so only
        /// the first input can lose precision.
        /// </summary>
        internal virtual void KernelLongShortToDouble(long[] x1, short[] x2, double[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],short[]; the third array: Single[]
        /// <summary>
        /// Same chunked cycle with long and short inputs and a float[] result buffer.
        /// </summary>
        private void CombineLongShortToFloat(long[] x1, short[] x2, float[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // Under a filter, start1 is 0, so both the positional and the filter-aware reads start
            // from logical row 0.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: Count 100000 times 2 plus 7 gives chunks of 100000, 100000 and 7.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongShortToFloat(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // count stays a long across iterations, so very large row counts remain
                // addressable even though each chunk is an int.
                count += length;
            }
        }
        /// <summary>
        /// Every short fits a float exactly, but long values above 2^24 in magnitude may round. For
        /// example, 16777217 becomes 16777216.
        /// </summary>
        internal virtual void KernelLongShortToFloat(long[] x1, short[] x2, float[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],short[]; the third array: Decimal[]
        /// <summary>
        /// Same chunked cycle with long and short inputs and a decimal[] result buffer.
        /// </summary>
        private void CombineLongShortToDecimal(long[] x1, short[] x2, decimal[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // When this is false, the long column's values come through the filter-aware ReadArray
            // with the logical row index count.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: Count 50000 fits in one chunk, so only half of a 100000-element decimal
                // buffer is used.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongShortToDecimal(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // The loop can stop after any full chunk on cancel, leaving the earlier decimal
                // results written.
                count += length;
            }
        }
        /// <summary>
        /// Both long and short convert implicitly and exactly to decimal, so the inputs are
        /// represented without rounding.
        /// </summary>
        internal virtual void KernelLongShortToDecimal(long[] x1, short[] x2, decimal[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],sbyte[]; the third array: Long[]
        /// <summary>
        /// First of the variants whose second input is an sbyte[] buffer. The cycle is the one used
        /// by CombineLongLongToLong with different buffer types.
        /// </summary>
        private void CombineLongSByteToLong(long[] x1, sbyte[] x2, long[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            // The long column's offset follows the shared rule: 0 under a filter or when its Count
            // equals Rows.Length, else Rows.StartPosition.
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            // The sbyte column's read path is decided by comparing its own Count with the filter's
            // Count.
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: Count 175000 gives chunks of 100000 and 75000.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    // Positional read of sbyte values from count + start2, row-aligned with the
                    // long values in x1.
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongSByteToLong(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // The sbyte and long reads for the next chunk begin at the updated count.
                count += length;
            }
        }
        /// <summary>
        /// sbyte converts implicitly to long, so both inputs can be combined as long and stored
        /// without a cast.
        /// </summary>
        internal virtual void KernelLongSByteToLong(long[] x1, sbyte[] x2, long[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],sbyte[]; the third array: Int[]
        /// <summary>
        /// Same chunked cycle with long and sbyte inputs and an int[] result buffer.
        /// </summary>
        private void CombineLongSByteToInt(long[] x1, sbyte[] x2, int[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // A filtered first column is read positionally only if it already has exactly as many
            // entries as the filter.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: Count 100000 plus 100000 gives two full chunks and no partial one.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongSByteToInt(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // After the last pass count equals this.Count, ending the loop.
                count += length;
            }
        }
        /// <summary>
        /// sbyte fits an int implicitly; anything derived from the long input needs an explicit
        /// cast to int.
        /// </summary>
        internal virtual void KernelLongSByteToInt(long[] x1, sbyte[] x2, int[] result, int length)
        {
        }
        #endregion

        #region first two arrays: long[],sbyte[]; the third array: Short[]
        /// <summary>
        /// Same chunked cycle with long and sbyte inputs and a short[] result buffer.
        /// </summary>
        private void CombineLongSByteToShort(long[] x1, sbyte[] x2, short[] result)
        {
            var filteringBySimpleHashSet = this._filteringBy != null;
            var start1 = (filteringBySimpleHashSet || this.SourceColumns[0].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            var start2 = (filteringBySimpleHashSet || this.SourceColumns[1].Count == this.Rows.Length) ? 0 : this.Rows.StartPosition;
            // Like the other variants, this is fixed before the loop and applies to every chunk.
            var sameCount1 = !filteringBySimpleHashSet || this.SourceColumns[0].Count == this._filteringBy.Count;
            var sameCount2 = !filteringBySimpleHashSet || this.SourceColumns[1].Count == this._filteringBy.Count;

            for (long count = 0; count < this.Count && !this.Canceled; )
            {
                // Example: Count 3 gives one chunk of 3, using result[0] to result[2] and writing
                // them at positions 0 to 2.
                int length = (int)Math.Min(this.Count - count, 100000);

                // read
                if (sameCount1)
                {
                    this.SourceColumns[0].ReadArray(count + start1, x1, length);
                }
                else
                {
                    this.SourceColumns[0].ReadArray(this._filteringBy, count, x1, length);
                }
                if (sameCount2)
                {
                    this.SourceColumns[1].ReadArray(count + start2, x2, length);
                }
                else
                {
                    this.SourceColumns[1].ReadArray(this._filteringBy, count, x2, length);
                }

                // handle
                KernelLongSByteToShort(x1, x2, result, length);

                // write
                this.ResultColumn.WriteArray(count, result, length);

                // Rows handled so far are already in ResultColumn when count advances.
                count += length;
            }
        }
        /// <summary>
        /// sbyte fits a short, but C# arithmetic on sbyte or short yields int, and long inputs need
        /// narrowing, so the override needs an explicit cast to short.
        /// </summary>
        internal virtual void KernelLongSByteToShort(long[] x1, sbyte[] x2, short[] result, int length)
        {
        }
        #endregion
    }
}
