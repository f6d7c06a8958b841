/*
 * Evaluates a two-input column operation in batches for type combinations whose first input is
 * long or int. Each private process overload reads matching slices of _columns[0] and _columns[1]
 * into arrays supplied by the caller. It then hands those arrays to the virtual Op with the same
 * parameter types, and writes Op's output into _resultColumn at the same result position. The
 * array types passed in decide which overload runs. Inputs are read by position, shifted by
 * _range.StartPosition when a column is longer than the range, or through the _filterOids id list
 * when a filter is set and the column does not already hold only filtered rows. The fields used
 * here (_columns, _range, _filterOids, _resLength, _resultColumn) are only read, so they have to
 * be set before any process call.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// Every process/Op pair below repeats the same read, compute and write cycle, and only the
	/// element types differ. Any change to the batching, offset or filter rules has to be made in
	/// every pair to keep them consistent.
	/// </summary>
	class BinaryOperation : BaseOperation
	{
		#region Code gen begin
		// long col1, *, * :
		private void process(long[] col1, double[] col2, double[] res)
		{
			// A non-null _filterOids lets either input be read through the row-id list instead of
			// contiguously. The same flag also forces both offsets below to zero.
			bool filtering = _filterOids != null;
			// Offset for the first input. With no filter, and a column whose Count differs from
			// _range.Length, reading starts at _range.StartPosition. Example: Count 1000,
			// StartPosition 200 and Length 300 give offset 200, so result position 0 reads source
			// row 200. If Count already equals Length, the column holds just the range and the
			// offset is 0.
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			// Computed separately from the first offset because the two inputs can differ in
			// length, for instance one spanning the whole table and one already cut to the range.
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			// Positional reads are used when there is no filter, or when the column's Count equals
			// the number of filter ids, meaning it already holds only the filtered rows. The ||
			// short-circuit keeps _filterOids.Count from being read while _filterOids is null.
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			// Same decision for the second input. One column may be read positionally while the
			// other goes through _filterOids within the same batch.
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			// pos counts result rows from 0 and is a long, so results longer than the int range
			// can be walked. With _resLength 0 the body never runs, and nothing is read or
			// written.
			for (long pos = 0; pos < _resLength; )
			{
				// Caps each batch at 100000 rows, which also keeps the int cast in range. Example:
				// _resLength 250000 gives batches of 100000, 100000 and 50000. col1, col2 and res
				// must each hold at least min(_resLength, 100000) elements.
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				// Positional branch: reads batchLen values starting at pos plus the offset. The
				// other branch indexes _filterOids from pos, so the filter list is walked in step
				// with the result.
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				// Both inputs are filled before Op runs. Only the first batchLen entries are
				// fresh; entries past that keep values from an earlier, larger batch.
				Op(col1, col2, res, batchLen);
				// Written at pos and not pos plus an offset, so the result column is numbered from
				// 0 whatever range or filter the inputs were read through.
				_resultColumn.WriteArray(pos, res, batchLen);
				// Advancing by batchLen makes the last, shorter batch end exactly at _resLength.
				pos += batchLen;
			}
		}
		/// <summary>
		/// Per-batch hook for long and double inputs with a double result, called with count equal
		/// to the batch length. The base body leaves res unchanged, so process then writes back
		/// whatever res already held.
		/// </summary>
		internal virtual void Op(long[] col1, double[] col2, double[] res, int count)
		{

		}

		// long col1, double col2, * :
		private void process(long[] col1, double[] col2, float[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			// Same loop as the double-result version above. Only the type of res handed to Op and
			// WriteArray differs.
			for (long pos = 0; pos < _resLength; )
			{
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				// The float[] res decides which Op overload is called, here the one with a float
				// result.
				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with long and double inputs and a float result. Only the first count entries of
		/// each array belong to the current batch.
		/// </summary>
		internal virtual void Op(long[] col1, double[] col2, float[] res, int count)
		{

		}

		// long col1, double col2, decimal col3 :
		private void process(long[] col1, double[] col2, decimal[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			// With 16-byte decimal elements, a full 100000-row batch of res occupies 1,600,000
			// bytes, yet the cap is the same as for the floating types.
			for (long pos = 0; pos < _resLength; )
			{
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				// Any rounding or conversion into decimal happens inside Op; this loop only moves
				// values between the columns and the arrays.
				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with long and double inputs and a decimal result. The base body writes nothing into
		/// res.
		/// </summary>
		internal virtual void Op(long[] col1, double[] col2, decimal[] res, int count)
		{

		}

		/// <summary>
		/// From here on the second input is float. The reading, batching and writing steps stay the
		/// same.
		/// </summary>
		private void process(long[] col1, float[] col2, long[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			// Example: with 40 filter ids, a second column of Count 40 is read positionally from
			// pos, while one of Count 1000 is read through the ids.
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				// res is long here, so turning the float operand into an integer result is left to
				// Op and is not done in this loop.
				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with long and float inputs and a long result; count is at most 100000.
		/// </summary>
		internal virtual void Op(long[] col1, float[] col2, long[] res, int count)
		{

		}

		private void process(long[] col1, float[] col2, int[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			// While filtering, both offsets are 0 by construction, so a filter-sized column is
			// read from pos directly with no range shift.
			for (long pos = 0; pos < _resLength; )
			{
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				// Op runs once per batch, not once per row, so an override handles count elements
				// per call.
				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with long and float inputs and an int result.
		/// </summary>
		internal virtual void Op(long[] col1, float[] col2, int[] res, int count)
		{

		}

		private void process(long[] col1, float[] col2, short[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				// Example of a short final batch: _resLength 100001 gives one full batch, then a
				// batch of 1, since Math.Min(1, 100000) is 1.
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				// The short[] res selects the short-result Op below.
				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with long and float inputs and a short result. The base body leaves res as it was.
		/// </summary>
		internal virtual void Op(long[] col1, float[] col2, short[] res, int count)
		{

		}

		private void process(long[] col1, float[] col2, sbyte[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				// The per-batch count, not the array length, tells ReadArray, Op and WriteArray
				// how many entries to use. Arrays longer than batchLen are therefore accepted.
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				// The sbyte[] res selects the sbyte-result Op below.
				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with long and float inputs and an sbyte result.
		/// </summary>
		internal virtual void Op(long[] col1, float[] col2, sbyte[] res, int count)
		{

		}

		private void process(long[] col1, float[] col2, byte[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				// Same 100000-row cap as every other overload, so buffer sizing is the same
				// whichever overload runs.
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				// Each batch's result is written before the next batch's reads refill col1 and
				// col2, so the same three arrays serve every iteration.
				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with long and float inputs and a byte result.
		/// </summary>
		internal virtual void Op(long[] col1, float[] col2, byte[] res, int count)
		{

		}

		private void process(long[] col1, float[] col2, char[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				// Nothing here depends on the char result type; only Op and WriteArray see it.
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				// Op gets long and float inputs for this batch and is the only step that produces
				// char values.
				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with long and float inputs and a char result.
		/// </summary>
		internal virtual void Op(long[] col1, float[] col2, char[] res, int count)
		{

		}

		private void process(long[] col1, float[] col2, double[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				// Batch length for the long, float and double case, worked out as in the other
				// overloads.
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				// The double[] res selects the double-result Op below.
				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with long and float inputs and a double result.
		/// </summary>
		internal virtual void Op(long[] col1, float[] col2, double[] res, int count)
		{

		}

		private void process(long[] col1, float[] col2, float[] res)
		{
			// Recomputed on each call, so a _filterOids set or cleared between two process calls
			// affects the next call.
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				// The float[] res selects the Op below, where the second input and the result have
				// the same element type.
				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with long and float inputs and a float result.
		/// </summary>
		internal virtual void Op(long[] col1, float[] col2, float[] res, int count)
		{

		}

		private void process(long[] col1, float[] col2, decimal[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			// When the first column has as many rows as the filter list, it is read by position
			// even while filtering, with offset 0.
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				// The decimal[] res selects the decimal-result Op below.
				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with long and float inputs and a decimal result.
		/// </summary>
		internal virtual void Op(long[] col1, float[] col2, decimal[] res, int count)
		{

		}

		// *, decimal col2, long col3 :
		private void process(long[] col1, decimal[] col2, long[] res)
		{
			// The second input is decimal from here on. Its reads follow the same offset and
			// filter rules as the numeric inputs.
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				// ReadArray receives the decimal[] buffer directly; nothing in this loop converts
				// the values.
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with long and decimal inputs and a long result.
		/// </summary>
		internal virtual void Op(long[] col1, decimal[] col2, long[] res, int count)
		{

		}

		// *, decimal col2, int col3 :
		private void process(long[] col1, decimal[] col2, int[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				// For _resLength below 100000 the loop runs once, with batchLen equal to
				// _resLength.
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				// The int[] res selects the int-result Op below.
				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with long and decimal inputs and an int result.
		/// </summary>
		internal virtual void Op(long[] col1, decimal[] col2, int[] res, int count)
		{

		}

		// *, decimal col2, short col3 :
		private void process(long[] col1, decimal[] col2, short[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				// Batch length for the long, decimal and short case.
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with long and decimal inputs and a short result.
		/// </summary>
		internal virtual void Op(long[] col1, decimal[] col2, short[] res, int count)
		{

		}

		// *, decimal col2, sbyte col3 :
		private void process(long[] col1, decimal[] col2, sbyte[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			// With no filter this is true whatever the column's Count, so only the offset reflects
			// the range.
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with long and decimal inputs and an sbyte result.
		/// </summary>
		internal virtual void Op(long[] col1, decimal[] col2, sbyte[] res, int count)
		{

		}

		// *, decimal col2, byte col3 :
		private void process(long[] col1, decimal[] col2, byte[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				// A full batch is 100000 decimal values in col2, so that array takes the same
				// 1,600,000 bytes as a decimal result buffer.
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with long and decimal inputs and a byte result.
		/// </summary>
		internal virtual void Op(long[] col1, decimal[] col2, byte[] res, int count)
		{

		}

		// *, decimal col2, char col3 :
		private void process(long[] col1, decimal[] col2, char[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				// The char[] res selects the char-result Op below.
				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with long and decimal inputs and a char result.
		/// </summary>
		internal virtual void Op(long[] col1, decimal[] col2, char[] res, int count)
		{

		}

		private void process(long[] col1, decimal[] col2, double[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				// Batch length for the long, decimal and double case.
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with long and decimal inputs and a double result.
		/// </summary>
		internal virtual void Op(long[] col1, decimal[] col2, double[] res, int count)
		{

		}

		private void process(long[] col1, decimal[] col2, float[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				// Batch length for the long, decimal and float case.
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with long and decimal inputs and a float result.
		/// </summary>
		internal virtual void Op(long[] col1, decimal[] col2, float[] res, int count)
		{

		}

		/// <summary>
		/// Here the second input and the result share the decimal type, so col2 and res are
		/// separate arrays of the same type.
		/// </summary>
		private void process(long[] col1, decimal[] col2, decimal[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				// The decimal[] res selects the decimal-result Op below.
				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with long and decimal inputs and a decimal result.
		/// </summary>
		internal virtual void Op(long[] col1, decimal[] col2, decimal[] res, int count)
		{

		}

		// int col1, long col2, * :
		private void process(int[] col1, long[] col2, long[] res)
		{
			bool filtering = _filterOids != null;
			// _columns[0] is now the int column, so its offset comes from the int column's Count,
			// not the long one's.
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				// The long[] res selects the Op below, whose result matches the second input's
				// type.
				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with int and long inputs and a long result.
		/// </summary>
		internal virtual void Op(int[] col1, long[] col2, long[] res, int count)
		{

		}

		// int col1, long col2, int col3 :
		private void process(int[] col1, long[] col2, int[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				// Batch length for the int, long and int case.
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with int and long inputs and an int result.
		/// </summary>
		internal virtual void Op(int[] col1, long[] col2, int[] res, int count)
		{

		}

		// int col1, long col2, short col3 :
		private void process(int[] col1, long[] col2, short[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				// Batch length for the int, long and short case.
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with int and long inputs and a short result.
		/// </summary>
		internal virtual void Op(int[] col1, long[] col2, short[] res, int count)
		{

		}

		// int col1, long col2, sbyte col3 :
		private void process(int[] col1, long[] col2, sbyte[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with int and long inputs and an sbyte result.
		/// </summary>
		internal virtual void Op(int[] col1, long[] col2, sbyte[] res, int count)
		{

		}

		// int col1, long col2, byte col3 :
		private void process(int[] col1, long[] col2, byte[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				// Batch length for the int, long and byte case.
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with int and long inputs and a byte result.
		/// </summary>
		internal virtual void Op(int[] col1, long[] col2, byte[] res, int count)
		{

		}

		// int col1, long col2, char col3 :
		private void process(int[] col1, long[] col2, char[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				// The char[] res selects the char-result Op below.
				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with int and long inputs and a char result.
		/// </summary>
		internal virtual void Op(int[] col1, long[] col2, char[] res, int count)
		{

		}

		// int col1, long col2, double col3 :
		private void process(int[] col1, long[] col2, double[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				// Batch length for the int, long and double case.
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with int and long inputs and a double result.
		/// </summary>
		internal virtual void Op(int[] col1, long[] col2, double[] res, int count)
		{

		}

		// int col1, long col2, float col3 :
		private void process(int[] col1, long[] col2, float[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				// The float[] res selects the float-result Op below.
				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with int and long inputs and a float result.
		/// </summary>
		internal virtual void Op(int[] col1, long[] col2, float[] res, int count)
		{

		}

		// int col1, long col2, decimal col3 :
		private void process(int[] col1, long[] col2, decimal[] res)
		{
			bool filtering = _filterOids != null;
			long offset1 = !filtering && _columns[0].Count != _range.Length ? _range.StartPosition : 0;
			long offset2 = !filtering && _columns[1].Count != _range.Length ? _range.StartPosition : 0;
			bool useStartPosition1 = !filtering || _columns[0].Count == _filterOids.Count;
			bool useStartPosition2 = !filtering || _columns[1].Count == _filterOids.Count;
			for (long pos = 0; pos < _resLength; )
			{
				// Last overload, for the int, long and decimal case, with the same 100000-row cap
				// as all the others.
				int batchLen = (int)Math.Min(_resLength - pos, 100000L);
				if (useStartPosition1)
					_columns[0].ReadArray(pos + offset1, col1, batchLen);
				else
					_columns[0].ReadArray(_filterOids, pos, col1, batchLen);
				if (useStartPosition2)
					_columns[1].ReadArray(pos + offset2, col2, batchLen);
				else
					_columns[1].ReadArray(_filterOids, pos, col2, batchLen);

				// The decimal[] res selects the decimal-result Op below.
				Op(col1, col2, res, batchLen);
				_resultColumn.WriteArray(pos, res, batchLen);
				pos += batchLen;
			}
		}
		/// <summary>
		/// Hook with int and long inputs and a decimal result. Like every Op here, the base body
		/// does nothing, so process writes res back unchanged.
		/// </summary>
		internal virtual void Op(int[] col1, long[] col2, decimal[] res, int count)
		{

		}
		#endregion

	}
}
