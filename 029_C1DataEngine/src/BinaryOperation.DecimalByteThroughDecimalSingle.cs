/*
 * Runs a two-operand operation over columns in fixed-size chunks, with a Decimal left operand
 * paired with a byte, char, double or float right operand and one of several result element types.
 * Each private process overload reads up to 100000 values from both input columns into
 * caller-supplied buffers, passes them to the Op overload with the same signature, and writes the
 * output to the result column at the same row offset. All overloads read the same instance state:
 * the two input columns, the row range, the optional filter oid list, the result length and the
 * result column. Within each chunk both reads must finish before Op runs, and Op must finish
 * before the write, because every buffer is overwritten on the next pass.
 */
using System;

namespace C1.DataEngine
{
	/// <summary>
	/// Holds one read–combine–write loop per operand and result type combination. The Op overloads
	/// are empty here, so whatever per-element work happens comes from an override of the matching
	/// virtual Op.
	/// </summary>
	internal class BinaryOperation : BaseOperation
	{
		/// <summary>
		/// Combines Decimal column 0 with byte column 1 into char results. col1, col2 and res are
		/// scratch buffers refilled on every chunk, so their earlier contents do not survive the
		/// call.
		/// </summary>
		private void process(Decimal[] col1, byte[] col2, char[] res)
		{
			// A non-null oid list means input rows are chosen through the filter rather than by
			// plain position.
			bool _hasFilter = _filterOids != null;
			// The ?: operator binds more loosely than ||, so this is true only when there is no
			// filter and column 0's Count differs from the range length. Example: no filter, Count
			// 1000, range Length 200 starting at 300 gives true and a start of 300; with Count 200
			// it gives false and a start of 0.
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			// Same test for column 1, evaluated separately because one column may match the range
			// length while the other does not.
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			// With a filter both starts are 0, because the filtered path indexes by position in
			// the oid list rather than by row.
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			// True without a filter, or when the column holds exactly one value per filter oid;
			// only otherwise are values gathered through _filterOids. Short-circuit || means
			// _filterOids.Count is read only when the list is non-null.
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			// i is the next result row to produce and bc is the total. A zero or negative
			// _resLength skips the loop, so nothing is written.
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				// The chunk size is capped at 100000, so the int cast cannot overflow. Example: bc
				// = 250000 gives chunks of 100000, 100000 and 50000, with i at 0, 100000 and
				// 200000.
				int count = (int)Math.Min(bc - i, 100000L);
				// Either a positional read of count values from row i + _start1, or a gather of
				// count values addressed by the filter oids from index i onward.
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				// Column 1 chooses its read path independently, so one operand can be read by
				// position while the other is gathered.
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				// Op receives only the first count entries, which matters on the last, shorter
				// chunk, where the buffers still hold stale values beyond count.
				Op(col1, col2, res, count);
				// Output is written at i without adding any start offset, so result rows are
				// numbered from 0 whatever the range's StartPosition is.
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Empty in this class, so without an override process still writes the existing contents
		/// of res to the result column.
		/// </summary>
		internal virtual void Op(Decimal[] col1, byte[] col2, char[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with byte into double results. Example with a filter of 7 oids: a column whose
		/// Count is 7 is read by position from i, while a column of 5000 rows is gathered through
		/// the oids.
		/// </summary>
		private void process(Decimal[] col1, byte[] col2, double[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// This body does nothing; the element-wise double results must be produced by an override,
		/// or res is written as it stands.
		/// </summary>
		internal virtual void Op(Decimal[] col1, byte[] col2, double[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with byte into float results. The same start-offset and read-path flags are
		/// recomputed on each call, so changes to the columns or the filter between calls take
		/// effect.
		/// </summary>
		private void process(Decimal[] col1, byte[] col2, float[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				// Example: _resLength = 100000 produces exactly one chunk with count 100000 and no
				// second pass, because i then equals bc.
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Empty base body; process relies on an override to fill res with count float values per
		/// chunk.
		/// </summary>
		internal virtual void Op(Decimal[] col1, byte[] col2, float[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with byte into Decimal results, read and written in the same chunk order as the
		/// other overloads.
		/// </summary>
		private void process(Decimal[] col1, byte[] col2, Decimal[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				// Example: with no filter, range StartPosition 40 and Length 10, a column 1 of
				// Count 10 is read from i, while one of Count 90 is read from i + 40.
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// No work happens here, so the Decimal output buffer passes to WriteArray unchanged unless
		/// this is overridden.
		/// </summary>
		internal virtual void Op(Decimal[] col1, byte[] col2, Decimal[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with char into long results. The result column receives exactly _resLength
		/// values overall, split across chunks of at most 100000.
		/// </summary>
		private void process(Decimal[] col1, char[] col2, long[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			// bc is taken from _resLength once, so the loop length does not depend on either input
			// column's Count.
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Empty; an override must fill only the first count positions of res, since only those are
		/// written.
		/// </summary>
		internal virtual void Op(Decimal[] col1, char[] col2, long[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with char into int results; the buffers are reused on each pass, so they only
		/// need to hold one chunk.
		/// </summary>
		private void process(Decimal[] col1, char[] col2, int[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				// Example: bc = 100001 gives chunks of 100000 and then 1, with the second chunk
				// written at row 100000.
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// The base version leaves res untouched; the int results come from an override, if any.
		/// </summary>
		internal virtual void Op(Decimal[] col1, char[] col2, int[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with char into short results. When a filter is present, the start offsets are
		/// ignored on both read paths.
		/// </summary>
		private void process(Decimal[] col1, char[] col2, short[] res)
		{
			// For example, any non-null oid list, even an empty one, selects the filtered branches
			// and zeroes both starts.
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				// count stays positive inside the loop because i < bc guarantees at least one
				// remaining row.
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Does nothing here; process writes whatever res holds after this call.
		/// </summary>
		internal virtual void Op(Decimal[] col1, char[] col2, short[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with char into sbyte results, following the same read, Op and write order per
		/// chunk.
		/// </summary>
		private void process(Decimal[] col1, char[] col2, sbyte[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			// Example with a filter of 3 oids and _resLength 3: one chunk of 3, with each column
			// read from index 0, either by position or through the oids.
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Empty; an override supplies the sbyte output for the first count elements.
		/// </summary>
		internal virtual void Op(Decimal[] col1, char[] col2, sbyte[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with char into byte results; column 0 and column 1 are always read before Op for
		/// the same i and count.
		/// </summary>
		private void process(Decimal[] col1, char[] col2, byte[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				// Example: bc = 300000 gives three full chunks of 100000, with i advancing 0,
				// 100000, 200000, 300000.
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// No computation in this class; res reaches WriteArray as it stands unless overridden.
		/// </summary>
		internal virtual void Op(Decimal[] col1, char[] col2, byte[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with char into char results. The result column is written at increasing offsets
		/// i, one chunk after another.
		/// </summary>
		private void process(Decimal[] col1, char[] col2, char[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				// The long-to-int cast is exact because the value has already been limited to
				// 100000.
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Empty body; char results are filled only by an override.
		/// </summary>
		internal virtual void Op(Decimal[] col1, char[] col2, char[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with double into long results. The read path for each column is decided once per
		/// call, not per chunk.
		/// </summary>
		private void process(Decimal[] col1, char[] col2, double[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			// If _resLength is larger than the filtered oid count, gathers are requested past the
			// list; the loop itself does not compare bc with either size.
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Nothing happens here; process forwards res to the result column afterward.
		/// </summary>
		internal virtual void Op(Decimal[] col1, char[] col2, double[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with char into float results, chunked at 100000 elements like every overload in
		/// this class.
		/// </summary>
		private void process(Decimal[] col1, char[] col2, float[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				// Example: bc = 5 gives a single chunk of count 5, so Op and WriteArray each see
				// exactly 5 elements.
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Empty; float values in res are produced only by an override.
		/// </summary>
		internal virtual void Op(Decimal[] col1, char[] col2, float[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with char into Decimal results; both operands and the result share the same
		/// chunk index i.
		/// </summary>
		private void process(Decimal[] col1, char[] col2, Decimal[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			// i is a long so row positions beyond int range can be addressed, while count per
			// chunk stays within int.
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// The base body is empty, so the Decimal output is left as supplied.
		/// </summary>
		internal virtual void Op(Decimal[] col1, char[] col2, Decimal[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with double into long results. The column-1 start offset is the range start only
		/// in the unfiltered case where its Count differs from the range Length.
		/// </summary>
		private void process(Decimal[] col1, double[] col2, long[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			// Example: no filter, range Length 500 at StartPosition 1000, column 0 Count 500 and
			// column 1 Count 8000 give _start1 = 0 and _start2 = 1000.
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Empty; an override must write long results into the first count slots.
		/// </summary>
		internal virtual void Op(Decimal[] col1, double[] col2, long[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with double into int results, using the same per-chunk sequence of two reads, Op
		/// and one write.
		/// </summary>
		private void process(Decimal[] col1, double[] col2, int[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				// Example: bc = 199999 gives chunks of 100000 and 99999.
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Does nothing; process writes res regardless of whether anything filled it.
		/// </summary>
		internal virtual void Op(Decimal[] col1, double[] col2, int[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with double into short results. Filtered gathers index the oid list by the
		/// result row i, so result row i corresponds to the i-th oid.
		/// </summary>
		private void process(Decimal[] col1, double[] col2, short[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			// With a filter and a column Count equal to the oid count, that column is read by
			// position from i, because its rows already line up with the oids.
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Empty base implementation for the short result case.
		/// </summary>
		internal virtual void Op(Decimal[] col1, double[] col2, short[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with double into sbyte results; the caller owns all three buffers, and this
		/// method only fills them.
		/// </summary>
		private void process(Decimal[] col1, double[] col2, sbyte[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				// The final chunk is usually shorter, for instance 42 when bc = 100042.
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// No body; sbyte output depends entirely on an override.
		/// </summary>
		internal virtual void Op(Decimal[] col1, double[] col2, sbyte[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with double into byte results, processed in ascending row order from 0 to
		/// _resLength.
		/// </summary>
		private void process(Decimal[] col1, double[] col2, byte[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				// Each pass handles rows i through i + count - 1 and then advances i by exactly
				// count, so no row is skipped or repeated.
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Empty; res is written without change unless overridden.
		/// </summary>
		internal virtual void Op(Decimal[] col1, double[] col2, byte[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with double into char results. Both input reads use the same count, so the
		/// operands stay aligned element by element.
		/// </summary>
		private void process(Decimal[] col1, double[] col2, char[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			// An empty range with _resLength 0 makes this method return at once without touching
			// the buffers.
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// The base class supplies no char computation here.
		/// </summary>
		internal virtual void Op(Decimal[] col1, double[] col2, char[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with double into double results, using the same start and read-path rules as the
		/// other overloads.
		/// </summary>
		private void process(Decimal[] col1, double[] col2, double[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				// Example: bc = 1 gives one chunk of count 1 at i = 0.
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Empty; double results come only from an override.
		/// </summary>
		internal virtual void Op(Decimal[] col1, double[] col2, double[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with double into float results; the write at i always follows this chunk's Op.
		/// </summary>
		private void process(Decimal[] col1, double[] col2, float[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			// The loop writes result rows sequentially, so after a normal return rows 0 to bc - 1
			// have each been written once.
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Nothing is computed here for float output.
		/// </summary>
		internal virtual void Op(Decimal[] col1, double[] col2, float[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with double into Decimal results. The filter check short-circuits, so a null oid
		/// list never has its Count read.
		/// </summary>
		private void process(Decimal[] col1, double[] col2, Decimal[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			// Example: filtered, 4 oids, column 0 Count 4 and column 1 Count 60: column 0 is read
			// by position from i and column 1 is gathered through the oids.
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Empty base body for the Decimal result case.
		/// </summary>
		internal virtual void Op(Decimal[] col1, double[] col2, Decimal[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with float into long results, following the same flow as the byte, char and
		/// double operand overloads above.
		/// </summary>
		private void process(Decimal[] col1, float[] col2, long[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				// Example: bc = 123456 gives chunks of 100000 and 23456.
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Does nothing; long results are left to an override.
		/// </summary>
		internal virtual void Op(Decimal[] col1, float[] col2, long[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with float into int results. Starts are computed per column, so the two operands
		/// can be offset by different amounts.
		/// </summary>
		private void process(Decimal[] col1, float[] col2, int[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			// bc is fixed at entry; a change to _resLength during the loop would not alter the
			// number of chunks.
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Empty; int output in res is produced only by overriding this.
		/// </summary>
		internal virtual void Op(Decimal[] col1, float[] col2, int[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with float into short results, with the read path for each column chosen by
		/// comparing its Count against the filter oid count.
		/// </summary>
		private void process(Decimal[] col1, float[] col2, short[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				// count is recomputed each pass from the remaining rows, bc - i.
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// No computation in the base for short output.
		/// </summary>
		internal virtual void Op(Decimal[] col1, float[] col2, short[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with float into sbyte results; Op sees only this chunk's count and receives no
		/// row offset.
		/// </summary>
		private void process(Decimal[] col1, float[] col2, sbyte[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			// Because Op is given no i, any per-row position it needs must come from elsewhere; it
			// works only on buffer indices 0 to count - 1.
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Empty; an override fills the sbyte buffer.
		/// </summary>
		internal virtual void Op(Decimal[] col1, float[] col2, sbyte[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with float into byte results, written to the result column chunk by chunk at
		/// offset i.
		/// </summary>
		private void process(Decimal[] col1, float[] col2, byte[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				// Example: bc = 400000 gives four chunks, the last written at row 300000.
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// The base leaves res unchanged for byte output.
		/// </summary>
		internal virtual void Op(Decimal[] col1, float[] col2, byte[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with float into char results. Without a filter, a column whose Count equals the
		/// range Length is read from row i directly.
		/// </summary>
		private void process(Decimal[] col1, float[] col2, char[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			// The total number of rows written equals bc, the sum of all chunk counts.
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Empty; char output must come from an override.
		/// </summary>
		internal virtual void Op(Decimal[] col1, float[] col2, char[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with float into double results, sharing the chunked read, Op and write pattern
		/// with every other overload.
		/// </summary>
		private void process(Decimal[] col1, float[] col2, double[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				// Example: bc = 100000 plus 7 leaves a final chunk of 7 after the first full
				// chunk.
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// No body here, so double results are not computed in this class.
		/// </summary>
		internal virtual void Op(Decimal[] col1, float[] col2, double[] res, int count)
		{
		}

		/// <summary>
		/// Decimal with float into float results, the last combination here, with the same
		/// start-offset and filter rules as the rest.
		/// </summary>
		private void process(Decimal[] col1, float[] col2, float[] res)
		{
			bool _hasFilter = _filterOids != null;
			bool _ignoreStart1 = _hasFilter ||
				_columns[0].Count == _range.Length ? false : true;
			bool _ignoreStart2 = _hasFilter ||
				_columns[1].Count == _range.Length ? false : true;
			long _start1 = _ignoreStart1 ? _range.StartPosition : 0;
			long _start2 = _ignoreStart2 ? _range.StartPosition : 0;
			bool _arrayRead1 = !_hasFilter ||
				_columns[0].Count == _filterOids.Count;
			bool _arrayRead2 = !_hasFilter ||
				_columns[1].Count == _filterOids.Count;
			// With a filter, both start offsets are 0 and each column is either read by position
			// from i or gathered through the oids from i.
			long i = 0, bc = _resLength;
			while (i < bc)
			{
				int count = (int)Math.Min(bc - i, 100000L);
				if (_arrayRead1)
					_columns[0].ReadArray(i + _start1, col1, count);
				else
					_columns[0].ReadArray(_filterOids, i, col1, count);
				if (_arrayRead2)
					_columns[1].ReadArray(i + _start2, col2, count);
				else
					_columns[1].ReadArray(_filterOids, i, col2, count);
				Op(col1, col2, res, count);
				_resultColumn.WriteArray(i, res, count);
				i += count;
			}
		}

		/// <summary>
		/// Empty base implementation; float results come only from an override, or res is written
		/// as it stands.
		/// </summary>
		internal virtual void Op(Decimal[] col1, float[] col2, float[] res, int count)
		{
		}
	}
}
