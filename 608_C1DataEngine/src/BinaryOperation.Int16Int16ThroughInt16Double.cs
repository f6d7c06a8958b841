/*
 * Computes a binary operation over two stored columns. The first column holds short values, and
 * the second holds short, sbyte, byte, char or double values. Each process method walks the result
 * length in batches of at most 100000 rows. For each batch it fills the col1 and col2 buffers from
 * _columns[0] and _columns[1], passes them to the matching virtual Op, and writes res into
 * _resultColumn at the batch's start row. Source rows come either from a position range or through
 * _filterOids, chosen separately for each column. The base Op bodies are empty, so result values
 * come only from overrides.
 */
using System;

namespace C1.DataEngine
{
	internal partial class BinaryOperation : BaseOperation
	{
		#region process
		/// <summary>
		/// Fills the result column for two short operands and a double result. Both columns are
		/// read in lockstep batches, and result row k pairs row k of each operand as selected by
		/// range or filter. The col1, col2 and res buffers are reused for every batch, and only
		/// their first left elements are used each time. Each buffer needs room for min(_resLength,
		/// 100000) elements, which is the largest batch passed to ReadArray, Op and WriteArray.
		/// </summary>
		private void process(short[] col1, short[] col2, double[] res)
		{
			// A non-null _filterOids means rows are picked through it rather than by a contiguous
			// position range.
			var filtering = _filterOids != null;
			// Column 0's start offset is zero when filtering, or when the column already holds
			// exactly _range.Length rows; otherwise it is _range.StartPosition. Example: a
			// 1000-row column with range start 200 and length 300 gives st1 = 200, so reads start
			// at 200 + count. A column of exactly 300 rows gives st1 = 0.
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			// True when column 0 can be read by position. That is the case with no filter at all,
			// or under a filter when the column's Count equals _filterOids.Count; in that case st1
			// is 0 and reads start at count. The || short-circuits, so _filterOids.Count is never
			// evaluated while _filterOids is null.
			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			// Batch cap. A 250000-row result is processed as batches of 100000, 100000 and 50000,
			// written at offsets 0, 100000 and 200000.
			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			// _cancelled is checked only between batches, so a running batch still finishes and is
			// written, and the rows after it are left unwritten. With _resLength at zero or below,
			// the loop never runs and nothing is written.
			while (count < length && !_cancelled)
			{
				// The minimum is at most 100000, so the cast to int cannot lose value.
				left = (int)Math.Min(length - count, maxBatch);
				// The positional read starts at count plus this column's offset. Otherwise the
				// overload taking _filterOids is called, with count as the batch start.
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				// Op runs only after both buffers hold the batch and before WriteArray, since res
				// is what gets written. Elements of col1, col2 and res line up by index for the
				// first left entries.
				Op(col1, col2, res, left);
				// The write goes to count, not count plus an offset, so the result column fills
				// from row 0 whatever the source range start is.
				_resultColumn.WriteArray(count, res, left);
				// count advances only after the write, so the next batch's reads and write start
				// where this one ended.
				count += left;
			}
		}
		/// <summary>
		/// Per-batch hook for two short operands and a double result. The base body does nothing,
		/// so without an override each batch writes res as it already stood. count is the number of
		/// valid leading elements, from 1 to 100000.
		/// </summary>
		internal virtual void Op(short[] col1, short[] col2, double[] res, Int32 count) { }
		/// <summary>
		/// Float-result form of the batch loop for two short columns. It uses the same offsets, the
		/// same per-column filter choice and the same read, Op, write order.
		/// </summary>
		private void process(short[] col1, short[] col2, float[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				// Example: _resLength = 100000 gives one batch with left = 100000. count then
				// equals length, and the loop ends without an empty second pass.
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for two short operands into float. count never exceeds the 100000 cap set in
		/// process.
		/// </summary>
		internal virtual void Op(short[] col1, short[] col2, float[] res, Int32 count) { }
		/// <summary>
		/// Decimal-result form for two short columns, with the same per-batch order of both reads,
		/// then Op, then the write.
		/// </summary>
		private void process(short[] col1, short[] col2, decimal[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				// With _resLength = 1, the single batch has left = 1, so only the first element of
				// each buffer is read, computed and written.
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for two short operands into decimal. Like every Op here it is virtual with an empty
		/// body.
		/// </summary>
		internal virtual void Op(short[] col1, short[] col2, decimal[] res, Int32 count) { }
		/// <summary>
		/// Pairs short values from _columns[0] with sbyte values from _columns[1] into a long
		/// result. The buffers differ in element type but are indexed by the same batch position.
		/// </summary>
		private void process(short[] col1, sbyte[] col2, long[] res)
		{
			var filtering = _filterOids != null;
			// Offsets are chosen per column. If column 0 has exactly _range.Length rows and column
			// 1 has more, st1 is 0 while st2 is _range.StartPosition, and each column is read from
			// its own base for the same count.
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and sbyte operands into long. The base leaves res unchanged.
		/// </summary>
		internal virtual void Op(short[] col1, sbyte[] col2, long[] res, Int32 count) { }
		/// <summary>
		/// Short and sbyte operands into an int result, using the same batching.
		/// </summary>
		private void process(short[] col1, sbyte[] col2, Int32[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			// Under a filter the two flags can differ. If column 0 has _filterOids.Count rows and
			// column 1 does not, column 0 is read by position from count, while column 1 is read
			// through _filterOids.
			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and sbyte operands into int. The buffers it receives are already filled
		/// for the current batch.
		/// </summary>
		internal virtual void Op(short[] col1, sbyte[] col2, Int32[] res, Int32 count) { }
		/// <summary>
		/// Short and sbyte operands into a short result.
		/// </summary>
		private void process(short[] col1, sbyte[] col2, Int16[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			// Example: for a 300000-row result cancelled during the second batch, that batch still
			// completes. Rows 0 to 199999 are written and the rest are not.
			while (count < length && !_cancelled)
			{
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and sbyte operands into short.
		/// </summary>
		internal virtual void Op(short[] col1, sbyte[] col2, Int16[] res, Int32 count) { }
		/// <summary>
		/// Short and sbyte operands into an sbyte result.
		/// </summary>
		private void process(short[] col1, sbyte[] col2, sbyte[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				// For _resLength = 100001 the batches are 100000 rows and then 1 row.
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and sbyte operands into sbyte. With no override, res is written as it
		/// already stood.
		/// </summary>
		internal virtual void Op(short[] col1, sbyte[] col2, sbyte[] res, Int32 count) { }
		/// <summary>
		/// Short and sbyte operands into a byte result.
		/// </summary>
		private void process(short[] col1, sbyte[] col2, byte[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			// When _filterOids is null both flags are true, so only the positional ReadArray
			// overload is called.
			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and sbyte operands into byte.
		/// </summary>
		internal virtual void Op(short[] col1, sbyte[] col2, byte[] res, Int32 count) { }
		/// <summary>
		/// Short and sbyte operands into a char result column.
		/// </summary>
		private void process(short[] col1, sbyte[] col2, char[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				// left is recomputed on each pass from what remains, so only the last batch can be
				// shorter than 100000.
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and sbyte operands into char.
		/// </summary>
		internal virtual void Op(short[] col1, sbyte[] col2, char[] res, Int32 count) { }
		/// <summary>
		/// Short and sbyte operands into a double result.
		/// </summary>
		private void process(short[] col1, sbyte[] col2, double[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			// Under a filter st2 is 0 even when column 1 is larger than the range. A filtered
			// column whose Count matches _filterOids.Count is then read directly from count.
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and sbyte operands into double.
		/// </summary>
		internal virtual void Op(short[] col1, sbyte[] col2, double[] res, Int32 count) { }
		/// <summary>
		/// Short and sbyte operands into a float result.
		/// </summary>
		private void process(short[] col1, sbyte[] col2, float[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				// The write offset is the batch start, so batch n, counting from zero, lands at n
				// × 100000 in _resultColumn.
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and sbyte operands into float.
		/// </summary>
		internal virtual void Op(short[] col1, sbyte[] col2, float[] res, Int32 count) { }
		/// <summary>
		/// Short and sbyte operands into a decimal result.
		/// </summary>
		private void process(short[] col1, sbyte[] col2, decimal[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			// _resLength is copied into length once before the loop, so the batch plan is fixed
			// when the loop starts.
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and sbyte operands into decimal.
		/// </summary>
		internal virtual void Op(short[] col1, sbyte[] col2, decimal[] res, Int32 count) { }
		/// <summary>
		/// Short values with byte values from _columns[1] into a long result.
		/// </summary>
		private void process(short[] col1, byte[] col2, long[] res)
		{
			var filtering = _filterOids != null;
			// Example: with range start 50 and length 10, a 10-row column 0 gives st1 = 0. A
			// 60-row column 0 gives st1 = 50, so its first read starts at row 50.
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and byte operands into long.
		/// </summary>
		internal virtual void Op(short[] col1, byte[] col2, long[] res, Int32 count) { }
		/// <summary>
		/// Short and byte operands into an int result.
		/// </summary>
		private void process(short[] col1, byte[] col2, Int32[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				// With a result length of 0 the loop is skipped, so none of ReadArray, Op or
				// WriteArray is called.
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and byte operands into int.
		/// </summary>
		internal virtual void Op(short[] col1, byte[] col2, Int32[] res, Int32 count) { }
		/// <summary>
		/// Short and byte operands into a short result.
		/// </summary>
		private void process(short[] col1, byte[] col2, Int16[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				left = (int)Math.Min(length - count, maxBatch);
				// Column 0 is read before column 1 in each batch. Both must be complete before Op
				// sees them.
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and byte operands into short.
		/// </summary>
		internal virtual void Op(short[] col1, byte[] col2, Int16[] res, Int32 count) { }
		/// <summary>
		/// Short and byte operands into an sbyte result.
		/// </summary>
		private void process(short[] col1, byte[] col2, sbyte[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			// Example: with 500 entries in _filterOids, a 500-row column 0 gives rfil1 = true and
			// is read by position from count. A 2000-row column 0 gives rfil1 = false and is read
			// through _filterOids.
			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and byte operands into sbyte.
		/// </summary>
		internal virtual void Op(short[] col1, byte[] col2, sbyte[] res, Int32 count) { }
		/// <summary>
		/// Short and byte operands into a byte result.
		/// </summary>
		private void process(short[] col1, byte[] col2, byte[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				// Example: _resLength = 350000 takes four passes of 100000, 100000, 100000 and
				// 50000.
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and byte operands into byte.
		/// </summary>
		internal virtual void Op(short[] col1, byte[] col2, byte[] res, Int32 count) { }
		/// <summary>
		/// Short and byte operands into a char result.
		/// </summary>
		private void process(short[] col1, byte[] col2, char[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				// left fits in an int and is the same count passed to Op and WriteArray.
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and byte operands into char.
		/// </summary>
		internal virtual void Op(short[] col1, byte[] col2, char[] res, Int32 count) { }
		/// <summary>
		/// Short and byte operands into a double result.
		/// </summary>
		private void process(short[] col1, byte[] col2, double[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			// rfil2 is decided from column 1's own Count, independently of rfil1.
			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and byte operands into double.
		/// </summary>
		internal virtual void Op(short[] col1, byte[] col2, double[] res, Int32 count) { }
		/// <summary>
		/// Short and byte operands into a float result.
		/// </summary>
		private void process(short[] col1, byte[] col2, float[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				// Op overwrites the shared res buffer on every pass, so WriteArray must run before
				// the next batch, or this batch's results are lost.
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and byte operands into float.
		/// </summary>
		internal virtual void Op(short[] col1, byte[] col2, float[] res, Int32 count) { }
		/// <summary>
		/// Short and byte operands into a decimal result.
		/// </summary>
		private void process(short[] col1, byte[] col2, decimal[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				// The final batch takes just the remainder. For 120000 rows, the second pass has
				// left = 20000.
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and byte operands into decimal.
		/// </summary>
		internal virtual void Op(short[] col1, byte[] col2, decimal[] res, Int32 count) { }
		/// <summary>
		/// Short values with char values from _columns[1] into a long result.
		/// </summary>
		private void process(short[] col1, char[] col2, long[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			// Column 1 gets a nonzero offset only with no filter and a Count different from
			// _range.Length.
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and char operands into long.
		/// </summary>
		internal virtual void Op(short[] col1, char[] col2, long[] res, Int32 count) { }
		/// <summary>
		/// Short and char operands into an int result.
		/// </summary>
		private void process(short[] col1, char[] col2, Int32[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				// Each pass handles rows count through count + left − 1 of the result.
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and char operands into int.
		/// </summary>
		internal virtual void Op(short[] col1, char[] col2, Int32[] res, Int32 count) { }
		/// <summary>
		/// Short and char operands into a short result.
		/// </summary>
		private void process(short[] col1, char[] col2, Int16[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			// The loop ends as soon as count reaches length or _cancelled is set, whichever comes
			// first.
			while (count < length && !_cancelled)
			{
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and char operands into short.
		/// </summary>
		internal virtual void Op(short[] col1, char[] col2, Int16[] res, Int32 count) { }
		/// <summary>
		/// Short and char operands into an sbyte result.
		/// </summary>
		private void process(short[] col1, char[] col2, sbyte[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				left = (int)Math.Min(length - count, maxBatch);
				// A positional read uses count + st1, so with st1 = 200 the second batch starts at
				// source row 100200.
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and char operands into sbyte.
		/// </summary>
		internal virtual void Op(short[] col1, char[] col2, sbyte[] res, Int32 count) { }
		/// <summary>
		/// Short and char operands into a byte result.
		/// </summary>
		private void process(short[] col1, char[] col2, byte[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				// Column 1 follows the same choice as column 0: positional when rfil2 is true,
				// otherwise through _filterOids from count.
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and char operands into byte.
		/// </summary>
		internal virtual void Op(short[] col1, char[] col2, byte[] res, Int32 count) { }
		/// <summary>
		/// Short and char operands into a char result.
		/// </summary>
		private void process(short[] col1, char[] col2, char[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				// Op gets left rather than the buffer length, so elements beyond left in a reused
				// buffer are ignored.
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and char operands into char.
		/// </summary>
		internal virtual void Op(short[] col1, char[] col2, char[] res, Int32 count) { }
		/// <summary>
		/// Short and char operands into a double result.
		/// </summary>
		private void process(short[] col1, char[] col2, double[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			// When filtering is false the flag is true without checking column sizes.
			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and char operands into double.
		/// </summary>
		internal virtual void Op(short[] col1, char[] col2, double[] res, Int32 count) { }
		/// <summary>
		/// Short and char operands into a float result.
		/// </summary>
		private void process(short[] col1, char[] col2, float[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				// Example: _resLength = 99999 fits in one batch of 99999 rows.
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and char operands into float.
		/// </summary>
		internal virtual void Op(short[] col1, char[] col2, float[] res, Int32 count) { }
		/// <summary>
		/// Short and char operands into a decimal result.
		/// </summary>
		private void process(short[] col1, char[] col2, decimal[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				// length − count is always positive inside the loop, so left is at least 1.
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and char operands into decimal.
		/// </summary>
		internal virtual void Op(short[] col1, char[] col2, decimal[] res, Int32 count) { }
		/// <summary>
		/// Short values with double values from _columns[1] into a long result, using the same
		/// batched read, Op and write.
		/// </summary>
		private void process(short[] col1, double[] col2, long[] res)
		{
			var filtering = _filterOids != null;
			var st1 = filtering || _columns[0].Count == _range.Length ? 0 : _range.StartPosition;
			var st2 = filtering || _columns[1].Count == _range.Length ? 0 : _range.StartPosition;

			var rfil1 = !filtering || _columns[0].Count == _filterOids.Count;
			var rfil2 = !filtering || _columns[1].Count == _filterOids.Count;

			const long maxBatch = 100000;
			long count = 0;
			long length = _resLength;
			int left;
			while (count < length && !_cancelled)
			{
				left = (int)Math.Min(length - count, maxBatch);
				if (rfil1)
					_columns[0].ReadArray(count + st1, col1, left);
				else
					_columns[0].ReadArray(this._filterOids, count, col1, left);
				if (rfil2)
					_columns[1].ReadArray(count + st2, col2, left);
				else
					_columns[1].ReadArray(this._filterOids, count, col2, left);
				// Both buffers are filled for this batch before Op combines them into res.
				Op(col1, col2, res, left);
				_resultColumn.WriteArray(count, res, left);
				count += left;
			}
		}
		/// <summary>
		/// Hook for short and double operands into long. The base body is empty.
		/// </summary>
		internal virtual void Op(short[] col1, double[] col2, long[] res, Int32 count) { }
		#endregion process
	}
}
