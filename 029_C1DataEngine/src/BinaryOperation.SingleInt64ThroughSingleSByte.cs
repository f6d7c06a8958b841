/*
 * Evaluates an element-wise two-input operation in fixed-size batches, where the left input column
 * holds float values and the right holds long, int, short or sbyte values. Each private process
 * overload first decides, separately for each column, whether to read a contiguous run offset by
 * the range start or to gather rows through the filter oid list. It then fills the caller's
 * buffers up to 100000 items at a time, passes them to the matching virtual Op, and writes the
 * result buffer to the result column at the same index. The Op bodies here are empty, so the
 * arithmetic has to come from an override, while process only fixes read and write positions. All
 * overloads work from the inherited fields _columns, _range, _filterOids, _resLength and
 * _resultColumn.
 */
using System;
using System.Linq;

namespace C1.DataEngine
{
	/// <summary>
	/// Pairs each process overload with an Op overload of identical array types; process owns
	/// batching and column access, while Op only sees the filled buffers and a count.
	/// </summary>
	internal class BinaryOperation : BaseOperation
	{
		#region INT64

		/// <summary>
		/// Streams the float left column and the long right column through Op and stores short
		/// results. col1, col2 and res are caller-supplied buffers reused for every batch, so each
		/// must hold at least min(_resLength, 100000) items.
		/// </summary>
		private void process(float[] col1, long[] col2, short[] res)
		{
			// A non-null _filterOids means only listed rows take part; both the offsets and the
			// read mode below switch on it.
			bool filter = _filterOids != null;
			// Reads start at 0 when a filter is active or the column holds exactly the range's
			// rows; otherwise they start at the range start. Example: a 1000000-row column with a
			// range starting at 500 and of length 2000 gives pos1 = 500.
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			// test1 is true when the left column can be read contiguously: there is no filter, or
			// the column already holds one entry per filtered oid. The || short-circuits, so
			// _filterOids.Count is only read when a filter exists.
			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				// Batches are capped at 100000 items. With _resLength 250000 the loop reads
				// 100000, 100000 and then 50000 items, at idx 0, 100000 and 200000. The Min keeps
				// the value within int range, so the cast cannot truncate.
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				// A contiguous read starts at idx + pos1. Otherwise idx is an index into
				// _filterOids, and the column is gathered at the oids listed from that entry, so
				// both inputs stay row-aligned.
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				// Both buffers must be filled before Op runs, and Op must finish before WriteArray
				// copies res out, because the next batch overwrites all three arrays.
				this.Op(col1, col2, res, itemsToRead);
				// Results land at idx, so the written positions run from 0 to _resLength - 1
				// whatever the range start or filter was.
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and long inputs with short output. Only the first count entries of each
		/// array belong to the current batch; this base body leaves res as it was.
		/// </summary>
		internal virtual void Op(float[] col1, long[] col2, short[] res, int count)
		{ }

		/// <summary>
		/// Overload resolution selects this loop when the result buffer is sbyte[]. Its body
		/// matches the short-result loop, and only the Op overload it calls differs.
		/// </summary>
		private void process(float[] col1, long[] col2, sbyte[] res)
		{
			bool filter = _filterOids != null;
			// Without a filter: if _columns[0].Count and _range.Length are both 2000, pos1 is 0;
			// if the column has 10000 rows, pos1 is _range.StartPosition.
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				// On the last batch itemsToRead is the remainder. If _resLength is exactly 100000,
				// one full batch runs and idx then equals _resLength, which ends the loop.
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				// Op receives count = itemsToRead, not the buffer length. On a short final batch
				// the entries past count still hold the previous batch's values and are not
				// current.
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and long inputs with sbyte output; the empty base body puts nothing into
		/// res.
		/// </summary>
		internal virtual void Op(float[] col1, long[] col2, sbyte[] res, int count)
		{ }

		/// <summary>
		/// Runs the float-by-long operation into byte results. Each column is handled on its own,
		/// so one input can be read contiguously while the other is gathered through the filter.
		/// </summary>
		private void process(float[] col1, long[] col2, byte[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			// Example with a filter of 300 oids: a 300-row column gives true and is read from idx,
			// while a 5000-row column gives false and is gathered by oid.
			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			// If _resLength is zero or negative the loop is skipped: nothing is read, Op is not
			// called and the result column is not written.
			while (idx < _resLength)
			{
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				this.Op(col1, col2, res, itemsToRead);
				// The write offset equals the read index idx, which keeps batch k of the result
				// aligned with batch k of both inputs.
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and long inputs with byte output.
		/// </summary>
		internal virtual void Op(float[] col1, long[] col2, byte[] res, int count)
		{ }

		/// <summary>
		/// Fills a char result buffer from float and long inputs through the same read, Op and
		/// write sequence.
		/// </summary>
		private void process(float[] col1, long[] col2, char[] res)
		{
			bool filter = _filterOids != null;
			// While a filter is active the right column is never offset by the range start; its
			// positions come either from the oid list or from 0.
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			// idx is a long so row counts beyond int range can be tracked; only the per-batch
			// count is narrowed to int.
			long idx = 0;
			while (idx < _resLength)
			{
				// A _resLength of 100001 gives two batches: 100000 items, then a single item at
				// idx 100000.
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and long inputs with char output.
		/// </summary>
		internal virtual void Op(float[] col1, long[] col2, char[] res, int count)
		{ }

		/// <summary>
		/// Produces double results from float and long inputs. This loop only moves values, so any
		/// conversion to double happens inside Op.
		/// </summary>
		private void process(float[] col1, long[] col2, double[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			// Both flags are computed once, before the loop, from column and filter sizes that
			// nothing in the loop assigns.
			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				// Op returns nothing and writes into res in place, so the caller-owned res array
				// is the only route for results into WriteArray.
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and long inputs with double output.
		/// </summary>
		internal virtual void Op(float[] col1, long[] col2, double[] res, int count)
		{ }

		/// <summary>
		/// Float-by-long loop whose result buffer is float[].
		/// </summary>
		private void process(float[] col1, long[] col2, float[] res)
		{
			bool filter = _filterOids != null;
			// The right column's offset is chosen independently of the left's, so columns of
			// different lengths within one operation can use different starting points.
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				// idx - the amount already processed - is subtracted from _resLength, so each
				// batch covers only the rows still unprocessed.
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and long inputs with float output.
		/// </summary>
		internal virtual void Op(float[] col1, long[] col2, float[] res, int count)
		{ }

		/// <summary>
		/// Float-by-long loop with decimal results. The decimal buffer must be as large as the
		/// other two, since the same itemsToRead bounds every array.
		/// </summary>
		private void process(float[] col1, long[] col2, decimal[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				// Example: _resLength 30 gives a single batch of 30, and the loop exits after one
				// pass.
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				// The same col1, col2 and res instances are passed on every pass; Op must not keep
				// references to them beyond the call if it expects stable contents.
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and long inputs with decimal output.
		/// </summary>
		internal virtual void Op(float[] col1, long[] col2, decimal[] res, int count)
		{ }
		#endregion

		#region INT32

		/// <summary>
		/// Starts the int right-column group. It mirrors the long group with int[] as the second
		/// buffer, here producing long results.
		/// </summary>
		private void process(float[] col1, int[] col2, long[] res)
		{
			bool filter = _filterOids != null;
			// Without a filter, a column longer than the range is read from _range.StartPosition.
			// Example: StartPosition 500 and idx 100000 read from position 100500.
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				// Each pass requests at most 100000 items, which bounds the buffer size the caller
				// must provide.
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				// The Op overload is bound at compile time by the three array types, so changing a
				// buffer's element type here selects a different hook.
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and int inputs with long output.
		/// </summary>
		internal virtual void Op(float[] col1, int[] col2, long[] res, int count)
		{ }

		/// <summary>
		/// Float-by-int loop with int results; reads, Op call and write follow the same order as
		/// the other overloads.
		/// </summary>
		private void process(float[] col1, int[] col2, int[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			// With a filter and a column whose Count equals _filterOids.Count, pos1 is 0, so the
			// column is read contiguously from idx rather than gathered.
			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				// Op runs once per batch rather than once per row, so its count parameter is
				// between 1 and 100000 whenever the loop body runs.
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and int inputs with int output.
		/// </summary>
		internal virtual void Op(float[] col1, int[] col2, int[] res, int count)
		{ }

		/// <summary>
		/// Float-by-int loop with short results.
		/// </summary>
		private void process(float[] col1, int[] col2, short[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			// When filtered and a column's Count differs from the oid count, that column is
			// gathered; whichever of the two reads is a gather, both receive the same idx and
			// itemsToRead.
			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				this.Op(col1, col2, res, itemsToRead);
				// Results are written batch by batch, so after a batch the result column holds
				// rows 0 to idx + itemsToRead - 1.
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and int inputs with short output.
		/// </summary>
		internal virtual void Op(float[] col1, int[] col2, short[] res, int count)
		{ }

		/// <summary>
		/// Float-by-int loop with sbyte results.
		/// </summary>
		private void process(float[] col1, int[] col2, sbyte[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				// For _resLength 300000 the loop runs exactly three full batches, and the cap
				// never produces a zero-length batch while idx < _resLength.
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and int inputs with sbyte output.
		/// </summary>
		internal virtual void Op(float[] col1, int[] col2, sbyte[] res, int count)
		{ }

		/// <summary>
		/// Float-by-int loop with byte results.
		/// </summary>
		private void process(float[] col1, int[] col2, byte[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				// The left column's read mode is fixed before the loop, so all its batches use the
				// same mode and offset.
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and int inputs with byte output.
		/// </summary>
		internal virtual void Op(float[] col1, int[] col2, byte[] res, int count)
		{ }

		/// <summary>
		/// Float-by-int loop with char results.
		/// </summary>
		private void process(float[] col1, int[] col2, char[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				// The left and right batches passed here cover the same rows, idx to idx +
				// itemsToRead - 1, of the logical result.
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and int inputs with char output.
		/// </summary>
		internal virtual void Op(float[] col1, int[] col2, char[] res, int count)
		{ }

		/// <summary>
		/// Float-by-int loop with double results.
		/// </summary>
		private void process(float[] col1, int[] col2, double[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				// The right column is read after the left within each batch; the two reads touch
				// separate buffers, so their order does not change the data Op sees.
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and int inputs with double output.
		/// </summary>
		internal virtual void Op(float[] col1, int[] col2, double[] res, int count)
		{ }

		/// <summary>
		/// Float-by-int loop with float results.
		/// </summary>
		private void process(float[] col1, int[] col2, float[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				// Advancing by the actual batch size, not a fixed 100000, makes idx stop exactly
				// at _resLength.
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and int inputs with float output.
		/// </summary>
		internal virtual void Op(float[] col1, int[] col2, float[] res, int count)
		{ }

		/// <summary>
		/// Float-by-int loop with decimal results.
		/// </summary>
		private void process(float[] col1, int[] col2, decimal[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				// If only Op is changed, the read and write positions stay correct, because they
				// depend on nothing Op produces.
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and int inputs with decimal output.
		/// </summary>
		internal virtual void Op(float[] col1, int[] col2, decimal[] res, int count)
		{ }
		#endregion

		#region INT16

		/// <summary>
		/// Starts the short right-column group, here with long results; the batching logic repeats
		/// the other groups.
		/// </summary>
		private void process(float[] col1, short[] col2, long[] res)
		{
			bool filter = _filterOids != null;
			// A column whose Count equals _range.Length is treated as already cut to the range and
			// read from 0.
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				// The short right-column buffer is passed to Op unchanged; any widening is left to
				// the hook.
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and short inputs with long output.
		/// </summary>
		internal virtual void Op(float[] col1, short[] col2, long[] res, int count)
		{ }

		/// <summary>
		/// Float-by-short loop with int results.
		/// </summary>
		private void process(float[] col1, short[] col2, int[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				// Example: _resLength 120000 gives batches of 100000 and 20000 items.
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and short inputs with int output.
		/// </summary>
		internal virtual void Op(float[] col1, short[] col2, int[] res, int count)
		{ }

		/// <summary>
		/// Float-by-short loop with short results.
		/// </summary>
		private void process(float[] col1, short[] col2, short[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			// Unfiltered runs always leave both flags true, so both columns are read contiguously
			// from their offsets.
			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and short inputs with short output.
		/// </summary>
		internal virtual void Op(float[] col1, short[] col2, short[] res, int count)
		{ }

		/// <summary>
		/// Float-by-short loop with sbyte results.
		/// </summary>
		private void process(float[] col1, short[] col2, sbyte[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				// The result buffer is read back by WriteArray immediately after Op, so Op must
				// fill the first count entries of res.
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and short inputs with sbyte output.
		/// </summary>
		internal virtual void Op(float[] col1, short[] col2, sbyte[] res, int count)
		{ }

		/// <summary>
		/// Float-by-short loop with byte results.
		/// </summary>
		private void process(float[] col1, short[] col2, byte[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				// The subtraction is done in long arithmetic before the cast, so large remainders
				// are clamped to 100000 first.
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and short inputs with byte output.
		/// </summary>
		internal virtual void Op(float[] col1, short[] col2, byte[] res, int count)
		{ }

		/// <summary>
		/// Float-by-short loop with char results.
		/// </summary>
		private void process(float[] col1, short[] col2, char[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				// In gather mode the idx passed in is a position in the oid list, not a row number
				// in the column.
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and short inputs with char output.
		/// </summary>
		internal virtual void Op(float[] col1, short[] col2, char[] res, int count)
		{ }

		/// <summary>
		/// Float-by-short loop with double results.
		/// </summary>
		private void process(float[] col1, short[] col2, double[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				this.Op(col1, col2, res, itemsToRead);
				// Both the source positions and this destination position come from the same idx,
				// so changing one without the other misaligns rows.
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and short inputs with double output.
		/// </summary>
		internal virtual void Op(float[] col1, short[] col2, double[] res, int count)
		{ }

		/// <summary>
		/// Float-by-short loop with float results.
		/// </summary>
		private void process(float[] col1, short[] col2, float[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				// Example: no filter, a 5000-row left column and a range of length 2000 starting
				// at 100; the first batch reads from position 100.
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and short inputs with float output.
		/// </summary>
		internal virtual void Op(float[] col1, short[] col2, float[] res, int count)
		{ }

		/// <summary>
		/// Float-by-short loop with decimal results.
		/// </summary>
		private void process(float[] col1, short[] col2, decimal[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				// The per-batch count keeps Op's work bounded to 100000 rows at a time, whatever
				// _resLength is.
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and short inputs with decimal output.
		/// </summary>
		internal virtual void Op(float[] col1, short[] col2, decimal[] res, int count)
		{ }
		#endregion

		#region SBYTE

		/// <summary>
		/// Starts the sbyte right-column group, here with long results; positions and batching
		/// match the other groups.
		/// </summary>
		private void process(float[] col1, sbyte[] col2, long[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			// The right column's offset rule is the same as the left's but uses _columns[1].Count,
			// so the two can differ.
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				// Each batch's sbyte values reach Op as read from the column; nothing in this loop
				// converts them.
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and sbyte inputs with long output.
		/// </summary>
		internal virtual void Op(float[] col1, sbyte[] col2, long[] res, int count)
		{ }

		/// <summary>
		/// Float-by-sbyte loop with int results.
		/// </summary>
		private void process(float[] col1, sbyte[] col2, int[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				// With _resLength 1 a single one-item batch runs, so the buffers need room for
				// just one entry.
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and sbyte inputs with int output.
		/// </summary>
		internal virtual void Op(float[] col1, sbyte[] col2, int[] res, int count)
		{ }

		/// <summary>
		/// Float-by-sbyte loop with short results.
		/// </summary>
		private void process(float[] col1, sbyte[] col2, short[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				// Contiguous mode uses idx + pos1 directly; when a filter is active, pos1 is 0 in
				// this branch.
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and sbyte inputs with short output.
		/// </summary>
		internal virtual void Op(float[] col1, sbyte[] col2, short[] res, int count)
		{ }

		/// <summary>
		/// Float-by-sbyte loop with sbyte results.
		/// </summary>
		private void process(float[] col1, sbyte[] col2, sbyte[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				this.Op(col1, col2, res, itemsToRead);
				// WriteArray gets the same itemsToRead as the reads, so stale entries beyond it in
				// res are never written out.
				_resultColumn.WriteArray(idx, res, itemsToRead);
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and sbyte inputs with sbyte output.
		/// </summary>
		internal virtual void Op(float[] col1, sbyte[] col2, sbyte[] res, int count)
		{ }

		/// <summary>
		/// Float-by-sbyte loop with byte results, the last combination in this class.
		/// </summary>
		private void process(float[] col1, sbyte[] col2, byte[] res)
		{
			bool filter = _filterOids != null;
			long pos1 = (filter || _columns[0].Count == _range.Length) ? 0 : _range.StartPosition;
			long pos2 = (filter || _columns[1].Count == _range.Length) ? 0 : _range.StartPosition;

			bool test1 = !filter || _columns[0].Count == _filterOids.Count;
			bool test2 = !filter || _columns[1].Count == _filterOids.Count;

			long idx = 0;
			while (idx < _resLength)
			{
				int itemsToRead = (int)Math.Min(_resLength - idx, 100000L);
				if (test1)
					_columns[0].ReadArray((idx + pos1), col1, itemsToRead);
				else
					_columns[0].ReadArray(_filterOids, idx, col1, itemsToRead);
				if (test2)
					_columns[1].ReadArray((idx + pos2), col2, itemsToRead);
				else
					_columns[1].ReadArray(_filterOids, idx, col2, itemsToRead);
				this.Op(col1, col2, res, itemsToRead);
				_resultColumn.WriteArray(idx, res, itemsToRead);
				// The loop exits once idx reaches _resLength, leaving the result column written
				// for every index from 0 upward.
				idx += itemsToRead;
			}
		}

		/// <summary>
		/// Hook for float and sbyte inputs with byte output; like the other hooks here, its base
		/// body does nothing.
		/// </summary>
		internal virtual void Op(float[] col1, sbyte[] col2, byte[] res, int count)
		{ }
		#endregion
	}
}
